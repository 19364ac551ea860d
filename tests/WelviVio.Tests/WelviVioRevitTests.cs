/*
 * Checks the system search and the linked-document update. Open reads the SystemSearchCmd model as
 * text and edits it before parsing: it swaps in the picks, can remove the joint between the pipes,
 * can change pipe 102's system, and always adds a Sanitary system type 23. Searches run either
 * through the command, which saves to the product's working location, or through SearchSystem
 * saved to a temp file; the saved XML's Node ids give the traced run. The update tests write an
 * update file with HYUpdateLinkedDocXML, read it back, and apply it with ElementsUpdater or its
 * derived updaters.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>Part 048 (WelviVio.Revit): the system search, through its command and through SearchSystem.</summary>
    public class WelviVioRevitTests
    {
        private static readonly string Models = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models");

        /// <summary>The command's model (two pipes and a sink in one run); picks and the second pipe's system as given,
        /// and the pipes, when not joined, only touching end to end.</summary>
        private static ExternalCommandData Open(string picks, string secondSystem = "22", bool joined = true)
        {
            // Each edit is a plain text replace. If the model's text does not match exactly, the
            // replace leaves it unchanged without any error.
            string xml = File.ReadAllText(Path.Combine(Models, "revit-SystemSearchCmd.xml"));
            if (!joined) xml = xml.Replace("<connect from=\"101:1\" to=\"102:0\"/>", string.Empty);
            // Singleline lets .*? cross line breaks, so the whole existing picks block is
            // replaced, even an empty one.
            xml = Regex.Replace(xml, "<picks>.*?</picks>", "<picks>" + picks + "</picks>", RegexOptions.Singleline);
            xml = xml.Replace("<element id=\"102\" class=\"Pipe\" type=\"21\" system=\"22\"", "<element id=\"102\" class=\"Pipe\" type=\"21\" system=\"" + secondSystem + "\"");
            xml = xml.Replace("</model>", "<element id=\"23\" class=\"PipingSystemType\" name=\"Sanitary\" classification=\"Sanitary\" abbreviation=\"W\"/></model>");
            return new ExternalCommandData(new UIApplication(ModelFile.Parse(xml)));
        }

        /// <summary>
        /// One pick on pipe 101 at x = 500 mm, on its axis at 3000 mm.
        /// </summary>
        private const string PickPipe = "<pick ids=\"101\" x=\"500\" y=\"0\" z=\"3000\"/>";

        [Fact]
        public void SystemSearchCmdTracesThePickedRunAndSavesIt()
        {
            // Files already present are listed first, so Except below yields only the file this
            // run saved; Single requires exactly one.
            string[] before = Directory.GetFiles(WelviVio.LIB.Product.WorkingLocation, "WelviVio.*.xml");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new SystemSearchCmd(), Open(PickPipe), out string output));
            Assert.Contains("保存成功", output);
            string saved = Assert.Single(Directory.GetFiles(WelviVio.LIB.Product.WorkingLocation, "WelviVio.*.xml").Except(before));
            // Three nodes: the two pipes and the sink.
            Assert.Equal(3, XElement.Load(saved).Descendants("Node").Count());
            File.Delete(saved);
        }

        [Fact]
        public void UpdateLinkedDocumentClosedAtItsFileDialogIsCancelled()
        {
            // An empty picks block, so the command stops at its file dialog, which is closed.
            Assert.Equal(Result.Cancelled, VelbeNexJobs.RunClosingDialogs(new UpdateLinkedDocument(), Open(""), new System.Collections.Generic.List<string>()));
        }

        [Fact]
        public void SystemSearchCmdWithNoPickFails()
        {
            Assert.Equal(Result.Failed, VelbeNexJobs.Run(new SystemSearchCmd(), Open(""), out string output));
        }

        /// <summary>The search from pipe 101, saved to a file of the test's own; the saved ids in order of depth.</summary>
        private static (string rootClass, string[] ids) SearchAndSave(ExternalCommandData data)
        {
            // Run then Save: Save writes the result of the preceding Run.
            SearchSystem search = new SearchSystem(data.Application.ActiveUIDocument, SearchSystemFilter.ByType);
            Assert.True(search.Run(string.Empty));
            // A GUID in "N" format, 32 hex digits, keeps the temp file unique per call. The file
            // is deleted right after it is loaded.
            string path = Path.Combine(Path.GetTempPath(), "systemsearch-" + System.Guid.NewGuid().ToString("N") + ".xml");
            Assert.True(search.Save(path));
            XElement saved = XElement.Load(path);
            File.Delete(path);
            // RootClass comes from the root element; ids are the Node Id attributes in document
            // order.
            return ((string)saved.Attribute("RootClass"), saved.Descendants("Node").Select(n => (string)n.Attribute("Id")).ToArray());
        }

        [Fact]
        public void SearchFollowsTheRunToItsFixture()
        {
            var (rootClass, ids) = SearchAndSave(Open(PickPipe));
            Assert.Equal("DomesticColdWater", rootClass);
            Assert.Equal(new[] { "101", "102", "201" }, ids);
        }

        [Theory]
        [InlineData("22", new[] { "101", "102", "201" })]
        [InlineData("23", new[] { "101" })]
        public void SearchByTypeGoesOnToAnUnjoinedPipeOnlyOfTheSameSystemClass(string secondSystem, string[] expected)
        {
            // Without the joint, the search reaches 102 only when it is of system 22; with
            // Sanitary 23 it stops at 101. The root class is not checked here.
            var (rootClass, ids) = SearchAndSave(Open(PickPipe, secondSystem, joined: false));
            Assert.Equal(expected, ids);
        }

        [Fact]
        public void AnUpdateFileSetsThePipeSizeAndTheJoinedEnd()
        {
            ExternalCommandData data = Open("");
            Document document = data.Application.ActiveUIDocument.Document;
            string path = Path.Combine(Path.GetTempPath(), "linkedupdate-" + System.Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // The file gets its root and a file list with one document, "Revit", for the
                // plumbing system. The entry below goes under that document.
                Assert.True(HYUpdateLinkedDocXML.AddRootAndFileListNodes(path, MajorSystemType.PlumbingSystem, new System.Collections.Generic.List<string> { "Revit" }));
                HYUpdateElementInfo info = new HYUpdateElementInfo { DocumentTitle = "Revit", ElementID = 101, PipeDN = 100 };
                Assert.True(HYUpdateLinkedDocXML.AddElementListToXML(path, "Revit", new System.Collections.Generic.List<HYUpdateElementInfo> { info }));
                MajorSystemType type = MajorSystemType.UndefinedSystem;
                // The system type comes back from the file through the ref argument, so it starts
                // as UndefinedSystem.
                var loaded = HYUpdateLinkedDocXML.LoadXMLToElementList(path, "Revit", ref type);
                Assert.Equal(MajorSystemType.PlumbingSystem, type);
                Assert.True(new ElementsUpdater(document, loaded).UpdateElementInfo());
            }
            finally
            {
                File.Delete(path);
            }
            Element pipe = document.GetElement(new ElementId(101));
            // The diameter is read in feet; times 304.8 gives 100 mm, the DN written in the file.
            Assert.Equal(100.0, pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble() * 304.8, 6);
            Connector joined = ((MEPCurve)document.GetElement(new ElementId(102))).ConnectorManager.Connectors.Cast<Connector>().First(c => c.IsConnected && c.AllRefs.Cast<Connector>().Any(r => r.Owner.Id.IntegerValue == 101));
            // 102's end joined to 101 now has a radius of 50 mm, half of DN 100, so the joined end
            // follows the new size.
            Assert.Equal(50.0, joined.Radius * 304.8, 6);
        }

        /// <summary>An update file whose second entry is of another document: the update fails, and the pipe updaters
        /// that keep one transaction leave pipe 101 at its 50.</summary>
        [Theory]
        [InlineData(typeof(ElementsUpdater), true)]
        [InlineData(typeof(HVACPipeUpdater), true)]
        [InlineData(typeof(PlumbingSystemUpdater), false)]
        [InlineData(typeof(HVACDuctUpdater), false)]
        public void AnUpdateWithAnEntryOfAnotherDocumentFails(System.Type updaterType, bool rolledBack)
        {
            Document document = Open("").Application.ActiveUIDocument.Document;
            var nodes = new System.Collections.Generic.List<HYUpdateElementInfo>
            {
                new HYUpdateElementInfo { DocumentTitle = "Revit", ElementID = 101, PipeDN = 100 },
                new HYUpdateElementInfo { DocumentTitle = "Other", ElementID = 102, PipeDN = 100 }
            };
            // Each type is built with (Document, list) and cast to ElementsUpdater. The cast fails
            // for any type that does not derive from it.
            var updater = (ElementsUpdater)System.Activator.CreateInstance(updaterType, document, nodes);
            Assert.False(updater.UpdateElementInfo());
            // Only the rolled-back cases check that pipe 101 still has its 50 mm.
            if (rolledBack)
                Assert.Equal(50.0, document.GetElement(new ElementId(101)).get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble() * 304.8, 6);
        }
    }
}
