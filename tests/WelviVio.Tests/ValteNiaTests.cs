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

        [Fact]
        public void DitchDrawWSD_PlacesOneDitchPerSegmentInAGroup()
        {
            ExternalCommandData data = Open();
            Document document = data.Application.ActiveUIDocument.Document;
            Assert.Equal(Result.Succeeded, Run(new CmdDitchDrawWSD(), data));
            Assert.Equal(2, new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Count());
            Assert.Single(new FilteredElementCollector(document).OfClass(typeof(Group)));
        }
    }
}
