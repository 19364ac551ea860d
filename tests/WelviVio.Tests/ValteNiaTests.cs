using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ValteNia;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 018 (ValteNia): the ditch commands on the plan model tests/models/valtenia-ditch.xml (queued picks stand for
    /// the clicks, an empty queue is Esc), and the rules the picked run rests on.
    /// </summary>
    public class ValteNiaTests : IDisposable
    {
        private static readonly string Model = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "valtenia-ditch.xml");

        public void Dispose() => System.Windows.Forms.Application.DoEvents();

        /// <summary>The model, and the form's settings file as one holding no node for the draw types (the form keeps its
        /// defaults): the file the form writes itself names its nodes by hidden strings, numbers XML refuses.</summary>
        private static ExternalCommandData Open()
        {
            string data = System.IO.Path.Combine(WelviVio.LIB.Product.UserDataLocation, "Data");
            System.IO.Directory.CreateDirectory(data);
            System.IO.File.WriteAllText(System.IO.Path.Combine(data, "OutPut" + StaticRescource.StrTempNameOfOutPut), "<?xml version=\"1.0\" encoding=\"utf-8\"?><Root/>");
            return new ExternalCommandData(new UIApplication(ModelFile.Load(Model)));
        }

        private static Result Run(IExternalCommand command, ExternalCommandData data)
        {
            string message = "";
            return command.Execute(data, ref message, new ElementSet());
        }

        /// <summary>Two segments picked: two ditch instances, one group, and the outline lines removed again.</summary>
        private static void PlacesOneDitchPerSegmentInAGroup(IExternalCommand command)
        {
            ExternalCommandData data = Open();
            Document document = data.Application.ActiveUIDocument.Document;
            Assert.Equal(Result.Succeeded, Run(command, data));
            Assert.Equal(2, new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Count());
            Assert.Single(new FilteredElementCollector(document).OfClass(typeof(Group)));
            Assert.Empty(new FilteredElementCollector(document).OfClass(typeof(DetailCurve)));
        }

        [Fact]
        public void DitchDrawWSD_PlacesOneDitchPerSegmentInAGroup() => PlacesOneDitchPerSegmentInAGroup(new CmdDitchDrawWSD());

        [Fact]
        public void DitchDrawE_PlacesOneDitchPerSegmentInAGroup() => PlacesOneDitchPerSegmentInAGroup(new CmdDitchDrawE());

        [Fact]
        public void DitchDrawH_PlacesOneDitchPerSegmentInAGroup() => PlacesOneDitchPerSegmentInAGroup(new CmdDitchDrawH());

        /// <summary>A picked point with the form's parameters (feet; index 3, the slope, as typed).</summary>
        private static OneInputDataPacker Point(double x, double y)
        {
            var parameters = new System.Collections.Generic.Dictionary<int, double>
            {
                { 0, 1.0 }, { 1, 1.0 }, { 2, 1.0 }, { 3, 0.01 }, { 4, 1.0 }, { 5, 0.2 }, { 6, 1.5 }, { 7, 0.0 }
            };
            return new OneInputDataPacker(new XYZ(x, y, 0), (int)CornerKindEnum.RightAngle, parameters, 0);
        }

        [Fact]
        public void ThreePointsMakeOneCornerWhoseOutlineIsDrawnUntilDeleted()
        {
            Document document = Open().Application.ActiveUIDocument.Document;
            var stack = new InputDataStack(document);
            stack.AddOnePoint(Point(0, 0));
            stack.AddOnePoint(Point(20, 0));
            stack.AddOnePoint(Point(20, 15));
            Assert.Single(stack.GetResult());
            Assert.True(new XYZ(20, 15, 0).IsAlmostEqualTo(stack.GetEndPoint()));
            Assert.NotEmpty(new FilteredElementCollector(document).OfClass(typeof(DetailCurve)));
            stack.DeleteAllDetailCurves();
            Assert.Empty(new FilteredElementCollector(document).OfClass(typeof(DetailCurve)));
        }

        /// <summary>The slope tag (the form's check box) of a segment along Y: its guide line goes on along the ditch from
        /// the arrow's tip.</summary>
        [Fact]
        public void ASlopeTagsGuideLineRunsAlongTheDitch()
        {
            Document document = Open().Application.ActiveUIDocument.Document;
            var stack = new InputDataStack(document);
            stack.AddOnePoint(Point(0, 0));
            stack.AddOnePoint(Point(0, 20));
            var tag = new SlopeTagMaker(document, stack.GetTwoInputDataPacker(0));
            tag.DrawTag();
            Assert.True(XYZ.BasisY.IsAlmostEqualTo(((Line)((DetailCurve)tag.ThislstElement[0]).GeometryCurve).Direction));
        }

        [Fact]
        public void ARepeatedPointIsIgnored()
        {
            var stack = new InputDataStack(Open().Application.ActiveUIDocument.Document);
            stack.AddOnePoint(Point(0, 0));
            stack.AddOnePoint(Point(0, 0));
            Assert.Null(stack.GetTwoInputDataPacker(0));
        }

        [Fact]
        public void AParameterNotAboveZeroIsRefused()
        {
            var parameters = new System.Collections.Generic.Dictionary<int, double> { { 0, 1.0 }, { 2, 0.0 } };
            Assert.Throws<CornerMakerException>(() => new OneInputDataPacker(XYZ.Zero, 0, parameters));
        }
    }
}
