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

        /// <summary>Also: Esc ends the run, as its prompt says, in a session's first run too (the flag as it starts): the width
        /// across the ditch is asked for only when the form's pick button sends the Esc.</summary>
        [Fact]
        public void DitchDrawWSD_PlacesOneDitchPerSegmentInAGroup()
        {
            PlacesOneDitchPerSegmentInAGroup(new CmdDitchDrawWSD());
            DrainMakerApplication.UseMessageTag = false;
            Assert.DoesNotContain("轴网点", StartTests.RunThroughHost("CmdDitchDrawWSD", Model, "<picks><pick x=\"0\" y=\"0\" z=\"0\"/><pick x=\"6000\" y=\"0\" z=\"0\"/></picks>"));
        }

        [Fact]
        public void DitchDrawE_PlacesOneDitchPerSegmentInAGroup() => PlacesOneDitchPerSegmentInAGroup(new CmdDitchDrawE());

        [Fact]
        public void DitchDrawH_PlacesOneDitchPerSegmentInAGroup() => PlacesOneDitchPerSegmentInAGroup(new CmdDitchDrawH());

        /// <summary>Console output that picks the form's second kind when a point is asked for.</summary>
        private sealed class PicksTheSecondKind : System.IO.StringWriter
        {
            public override void WriteLine(string value) => System.Windows.Forms.Application.OpenForms.OfType<FormUse>().ToList()
                .ForEach(form => ((System.Windows.Forms.ComboBox)typeof(FormUse).GetField("comboBoxMajor", System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.Instance).GetValue(form)).SelectedIndex = 1);
        }

        /// <summary>H with its second kind asks for a family name past the six known: the command fails with the error's
        /// message (it said Succeeded), nothing placed.</summary>
        [Fact]
        public void AFailureWhilePlacingIsReportedAsFailed()
        {
            ExternalCommandData data = Open();
            string message = "";
            System.IO.TextWriter console = Console.Out;
            Console.SetOut(new PicksTheSecondKind());
            Result result;
            try { result = new CmdDitchDrawH().Execute(data, ref message, new ElementSet()); } finally { Console.SetOut(console); }
            Assert.Equal(Result.Failed, result);
            Assert.NotEmpty(message);
            Assert.Empty(new FilteredElementCollector(data.Application.ActiveUIDocument.Document).OfClass(typeof(FamilyInstance)));
        }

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

        [Fact]
        public void EndingTheRunRedrawsTheLastCornersOutlineInPlaceOfTheOldOne()
        {
            Document document = Open().Application.ActiveUIDocument.Document;
            var stack = new InputDataStack(document);
            stack.AddOnePoint(Point(0, 0));
            stack.AddOnePoint(Point(20, 0));
            stack.AddOnePoint(Point(20, 15));
            stack.SetEnd(true);
            // The ended corner runs on to the last point, so its outline is all the view shows.
            Assert.Equal(stack.GetResult()[0].GetLstBoundryCurvePacker().Sum(p => p.LstBoundryCurves.Count),
                new FilteredElementCollector(document).OfClass(typeof(DetailCurve)).Count());
        }

        /// <summary>Console output that ticks the form's slope tag box when a point is asked for, as a user does before the
        /// first pick (the stand-in's picks pump no messages, so no timer could; the first pick locks the box).</summary>
        private sealed class TicksTheSlopeTagBox : System.IO.StringWriter
        {
            public override void WriteLine(string value) => System.Windows.Forms.Application.OpenForms.OfType<FormUse>().ToList()
                .ForEach(form => form.Controls.OfType<System.Windows.Forms.CheckBox>().Single().Checked = true);
        }

        /// <summary>The slope tag (the form's check box) of a segment along Y: its guide line goes on along the ditch from
        /// the arrow's tip; through the command, with the box ticked, each segment's tag gets its slope text.</summary>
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
            ExternalCommandData data = Open();
            System.IO.TextWriter console = Console.Out;
            Console.SetOut(new TicksTheSlopeTagBox());
            try { Run(new CmdDitchDrawWSD(), data); } finally { Console.SetOut(console); }
            Assert.Equal(2, new FilteredElementCollector(data.Application.ActiveUIDocument.Document).OfClass(typeof(TextNote)).Count());
        }

        /// <summary>A second document whose text type (4020) has another id than in the first: its slope tag takes that
        /// type too.</summary>
        [Fact]
        public void ASlopeTagInASecondDocumentFindsThatDocumentsTextType()
        {
            string model = System.IO.File.ReadAllText(Model);
            foreach (string xml in new[] { model, model.Replace("id=\"28\" class=\"TextNoteType\"", "id=\"29\" class=\"TextNoteType\"") })
            {
                Document document = new UIApplication(ModelFile.Parse(xml)).ActiveUIDocument.Document;
                var stack = new InputDataStack(document);
                stack.AddOnePoint(Point(0, 0));
                stack.AddOnePoint(Point(0, 20));
                new SlopeTagMaker(document, stack.GetTwoInputDataPacker(0)).DrawTag();
                Assert.Single(new FilteredElementCollector(document).OfClass(typeof(TextNote)));
            }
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
