using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.HVAC;
using WelviVio.HVAC.SystemBranchUpDown;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 011 (WelviVio.HVAC): the commands through the host on tests/models/hvac011-mep.xml (pipes crossing, parallel
    /// ducts, a conduit, a cable tray and a wall on a floor plan); picks stand for the clicks, an empty queue is Esc, and
    /// the host closes each dialog unanswered.
    /// </summary>
    public class HVAC011Tests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "hvac011-mep.xml");

        private static int Count(string output, string text) => output.Split(new[] { text }, StringSplitOptions.None).Length - 1;

        /// <summary>
        /// The seven commands that check their licence first (EMIAutorizeCheck.IsEmiAuthorizeOk, whose code shows WPF
        /// message boxes): under Mono each stops there, before it shows a form or asks for a pick.
        /// </summary>
        [Theory]
        [InlineData("WelviVio.HVAC.AutoRoundBeamSpider")]
        [InlineData("WelviVio.HVAC.BranchUpHillCommand")]
        [InlineData("WelviVio.HVAC.BreakPipe")]
        [InlineData("WelviVio.HVAC.DuctAlignmentAndRoungBeam")]
        [InlineData("WelviVio.HVAC.OrderPipesBySpacingSpider")]
        [InlineData("WelviVio.HVAC.PipeAlign")]
        [InlineData("WelviVio.HVAC.PipingSJAndPYALLSpider")]
        public void LicensedCommandStopsAtItsLicenceCheck(string command)
        {
            string output = StartTests.RunThroughHost(command, Model, "<picks><pick ids=\"101\"/></picks>");
            Assert.Contains("command " + command + " stopped", output);
            Assert.Contains("WPF does not run under Mono", output);
            Assert.DoesNotContain("[Pick]", output);
        }

        /// <summary>Two ducts picked: the way they line up is shown in a message; nothing is changed.</summary>
        [Fact]
        public void DuctAlignModelShowsHowTwoDuctsLineUp()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.DuctAlignModel", Model, "<picks><pick ids=\"111\"/><pick ids=\"112\"/></picks>");
            Assert.Equal(2, Count(output, "[Pick]"));
            Assert.Contains("MessageBoxForm) closed by the host", output);
            Assert.Contains("command WelviVio.HVAC.DuctAlignModel: Succeeded", output);
            Assert.Contains("  Duct: 2", output);
        }

        /// <summary>
        /// The raise/lower and offset commands open 030's raise/lower form first; closed unanswered, they ask for no
        /// pick and change nothing (the form, given no window, sends its closing Esc to Revit's).
        /// </summary>
        [Theory]
        [InlineData("WelviVio.HVAC.PipingSJAndPYNew")]
        [InlineData("WelviVio.HVAC.DuctSJAndPYNew")]
        [InlineData("WelviVio.HVAC.ConduitSJAndPYNew")]
        [InlineData("WelviVio.HVAC.CableTraySJAndPYNew")]
        [InlineData("WelviVio.HVAC.PipingSJAndPYALL")]
        public void RaiseLowerCommandEndsWhenItsFormIsClosed(string command)
        {
            string output = StartTests.RunThroughHost(command, Model, "<picks><pick ids=\"101\"/></picks>");
            Assert.Contains("(WelviVio.HVAC.FormRoundBeamUseHand) closed by the host", output);
            Assert.DoesNotContain("[Pick]", output);
            Assert.Contains("command " + command + ": Succeeded", output);
            Assert.Contains("  Pipe: 3", output);
        }

        /// <summary>
        /// The two crossing pipes boxed: the bend-around form opens for them; closed unanswered, the next box is Esc
        /// and nothing is changed.
        /// </summary>
        [Fact]
        public void AutoRoundBeamAsksHowToBendAroundTheCrossingPipe()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.AutoRoundBeam", Model, "<picks><pick ids=\"101 102\"/></picks>");
            Assert.Equal(2, Count(output, "[Pick]"));
            Assert.Contains("(WelviVio.HVAC.FormAutoRoungBeam) closed by the host", output);
            Assert.Contains("command WelviVio.HVAC.AutoRoundBeam: Succeeded", output);
            Assert.Contains("  Pipe: 3", output);
        }

        /// <summary>Two crossing pipes (or the conduit and pipe 102) boxed: the jog fails (its mode is a hidden string), and its rollback leaves the run as it was, the piece its split made gone too.</summary>
        [Theory]
        [InlineData("101 102", "Pipe")]
        [InlineData("121 102", "Conduit")]
        public void DirectAutoRoundBeamLeavesTheRunAsItWasWhenTheJogFails(string ids, string kind)
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.DirectAutoRoundBeam", Model, "<picks><pick ids=\"" + ids + "\"/></picks>");
            Assert.Contains("command WelviVio.HVAC.DirectAutoRoundBeam: Succeeded", output);
            Assert.DoesNotContain("changed " + kind, output);
            Assert.DoesNotContain("added " + kind, output);
        }

        /// <summary>
        /// Its length form shown unowned beside the picks; one pipe picked alone is refused with a message. The next box,
        /// the cable tray (its type naming its bend) and a 2000 mm wide duct crossing it: the tray rises over the duct,
        /// its risers 2300 mm (the duct's width and three tray heights) either side of the crossing, clear of the duct.
        /// </summary>
        [Fact]
        public void DirectAutoRoundBeamRefusesASinglePipe()
        {
            string model = File.ReadAllText(Model).Replace("<element id=\"25\" class=\"CableTrayType\" name=\"Ladder Tray\" shape=\"Rectangular\">", "<element id=\"25\" class=\"CableTrayType\" name=\"Ladder Tray\" shape=\"Rectangular\"><param name=\"RBS_CURVETYPE_DEFAULT_HORIZONTAL_BEND_PARAM\" storage=\"ElementId\" value=\"34\"/>")
                .Replace("  <element id=\"301\"", "  <element id=\"115\" class=\"Duct\" type=\"23\" system=\"24\" level=\"11\" width=\"2000\" height=\"200\"><curve x1=\"3000\" y1=\"-4000\" z1=\"2800\" x2=\"3000\" y2=\"-1000\" z2=\"2800\"/></element>\n  <element id=\"301\"");
            string path = Path.Combine(Path.GetTempPath(), "hvac011-tray-duct-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, model);
            string output = StartTests.RunThroughHost("WelviVio.HVAC.DirectAutoRoundBeam", path, "<picks><pick ids=\"101\"/><pick ids=\"131 115\"/></picks>");
            Assert.Contains("(WelviVio.HVAC.FormAllLineLength) closed by the host", output);
            Assert.Contains("MessageBoxForm) closed by the host", output);
            Assert.Contains("command WelviVio.HVAC.DirectAutoRoundBeam: Succeeded", output);
            Assert.Contains("  Pipe: 3", output);
            Assert.Contains("(700, -2500, 2800) - (700, -2500, 3400)", output);
        }

        /// <summary>
        /// Behind AutoRoundBeamSpider's licence check: the clash extents of pipe 101 around pipe 102 are read from 102's
        /// edges and leave the model as it was (a debug step drew 102's lengthwise edges in the plan as detail lines).
        /// </summary>
        [Fact]
        public void RoundBeamClashExtentsDrawNothingInTheModel()
        {
            Document doc = ModelFile.Parse(File.ReadAllText(Model));
            int before = new FilteredElementCollector(doc).WhereElementIsNotElementType().GetElementCount();
            var manager = new WelviVio.HVAC.PreviewCreateModel.AutoRoungBeamManager(new System.Collections.Generic.List<Element> { doc.GetElement(new ElementId(101)) },
                new System.Collections.Generic.List<Element> { doc.GetElement(new ElementId(102)) });
            manager.GetMaxMinPoint(out XYZ min, out XYZ max);
            Assert.Equal(before, new FilteredElementCollector(doc).WhereElementIsNotElementType().GetElementCount());
        }
            /// <summary>
        /// Behind DuctAlignmentAndRoungBeam's licence check: duct 111 picked alone and aligned to a given height puts its
        /// centre there in centre mode, its top in top mode.
        /// </summary>
        [Theory]
        [InlineData("DuctCenter", 3000)]
        [InlineData("DuctTop", 2900)]
        public void DuctAlignmentToAGivenHeight(string mode, double centre)
        {
            UIDocument ui = new UIApplication(ModelFile.Parse(File.ReadAllText(Model).Replace("<picks>", "<picks><pick ids=\"111\" x=\"1000\" y=\"2000\" z=\"3200\"/>"))).ActiveUIDocument;
            using (var t = new Transaction(ui.Document, "align"))
            {
                t.Start();
                new AlignmentDucts(ui.Document, ui.Selection).AlignDuctSet(mode, true, 3000 / 304.8, 1);
                t.Commit();
            }
            Assert.Equal(centre, ((LocationCurve)ui.Document.GetElement(new ElementId(111)).Location).Curve.GetEndPoint(0).Z * 304.8, 6);
        }

        /// <summary>
        /// Behind DuctAlignmentAndRoungBeam's licence check, picked by area: duct 111, 2.2 m up on the plan's level and so
        /// within its view range (to 2.3 m), crosses the box and is centred at the given height.
        /// </summary>
        [Fact]
        public void DuctAlignmentOverAnAreaTakesTheDuctsInTheViewRange()
        {
            UIDocument ui = new UIApplication(ModelFile.Parse(File.ReadAllText(Model).Replace("z1=\"3200\" x2=\"6000\" y2=\"2000\" z2=\"3200\"", "z1=\"2200\" x2=\"6000\" y2=\"2000\" z2=\"2200\"")
                .Replace("<picks>", "<picks><pick x1=\"3000\" y1=\"1000\" z1=\"0\" x2=\"8000\" y2=\"2500\" z2=\"0\"/>"))).ActiveUIDocument;
            using (var t = new Transaction(ui.Document, "align"))
            {
                t.Start();
                new AlignmentDucts(ui.Document, ui.Selection).AlignDuctSet("DuctCenter", true, 2700 / 304.8, 2);
                t.Commit();
            }
            Assert.Equal(2700, ((LocationCurve)ui.Document.GetElement(new ElementId(111)).Location).Curve.GetEndPoint(0).Z * 304.8, 6);
        }

        /// <summary>
        /// Behind DuctAlignmentAndRoungBeam's licence check, to an eccentric edge: duct 111, elbowed to duct 113 along Y,
        /// picked on its side toward duct 112 after 112's near edge: 111's side moves onto that edge and 113 meets it there.
        /// </summary>
        [Fact]
        public void DuctAlignmentToAnEdgeMovesTheDuctsSideOntoIt()
        {
            UIDocument ui = new UIApplication(ModelFile.Parse(File.ReadAllText(Model).Replace("  <element id=\"301\"", "  <element id=\"113\" class=\"Duct\" type=\"23\" system=\"24\" level=\"11\" width=\"400\" height=\"200\"><curve x1=\"6000\" y1=\"2000\" z1=\"3200\" x2=\"6000\" y2=\"5000\" z2=\"3200\"/></element>"
                + "<element id=\"202\" class=\"FamilyInstance\" type=\"33\" level=\"11\"><point x=\"6000\" y=\"2000\" z=\"3200\"/></element><connect from=\"111:1\" to=\"202:0\"/><connect from=\"113:0\" to=\"202:1\"/>\n  <element id=\"301\"")
                .Replace("<picks>", "<picks><pick ids=\"112\" x=\"1000\" y=\"2800\" z=\"3500\"/><pick ids=\"111\" x=\"1000\" y=\"2200\" z=\"3200\"/>"))).ActiveUIDocument;
            using (var t = new Transaction(ui.Document, "align"))
            {
                t.Start();
                new AlignmentDucts(ui.Document, ui.Selection).AlignDuctSet("DuctLine", false, 0, 1);
                t.Commit();
            }
            Assert.Equal(2600, ((LocationCurve)ui.Document.GetElement(new ElementId(111)).Location).Curve.GetEndPoint(0).Y * 304.8, 6);
            Assert.True(((LocationCurve)ui.Document.GetElement(new ElementId(113)).Location).Curve.GetEndPoint(0).IsAlmostEqualTo(new XYZ(6000, 2600, 3200) / 304.8));
        }

        /// <summary>
        /// Behind BranchUpHillCommand's licence check: pipe 101, its end elbowed to a pipe along Y, raised 300 mm at the
        /// form's 90° bend: a vertical piece joins it down to the elbow.
        /// </summary>
        [Fact]
        public void BranchRaisedAtItsElbowGetsAVerticalPiece()
        {
            Document doc = ModelFile.Parse(File.ReadAllText(Model).Replace("  <element id=\"301\"", "  <element id=\"104\" class=\"Pipe\" type=\"21\" system=\"22\" level=\"11\" diameter=\"50\"><curve x1=\"6000\" y1=\"0\" z1=\"3000\" x2=\"6000\" y2=\"2000\" z2=\"3000\"/></element>"
                + "<element id=\"201\" class=\"FamilyInstance\" type=\"31\" level=\"11\"><point x=\"6000\" y=\"0\" z=\"3000\"/></element><connect from=\"101:1\" to=\"201:0\"/><connect from=\"104:0\" to=\"201:1\"/>\n  <element id=\"301\""));
            MEPCurve pipe = (MEPCurve)doc.GetElement(new ElementId(101));
            using (var form = new FormBranchUpHill(new WelviVio.LIB.HYWindowHandle(IntPtr.Zero)))
            using (var t = new Transaction(doc, "raise"))
            {
                form.cmbBendAngle.Text = "90°";
                t.Start();
                var manager = new SystemUpDownManager(pipe, new XYZ(3000 / 304.8, 0, 3000 / 304.8)) { UpDownValue = 300 / 304.8 };
                Assert.True(manager.DoUpDown(form, manager.GetUpDownElemId(form, new XYZ(1000 / 304.8, 0, 3000 / 304.8), doc).Select(doc.GetElement).ToList(), doc, pipe));
                t.Commit();
            }
            Curve piece = ((LocationCurve)new FilteredElementCollector(doc).OfClass(typeof(Autodesk.Revit.DB.Plumbing.Pipe)).Last().Location).Curve;
            Assert.True(piece.GetEndPoint(0).IsAlmostEqualTo(new XYZ(6000, 0, 3300) / 304.8), piece.GetEndPoint(0).ToString());
            Assert.True(piece.GetEndPoint(1).IsAlmostEqualTo(new XYZ(6000, 0, 3000) / 304.8));
        }

        /// <summary>
        /// Behind BranchUpHillCommand's licence check: the runs beyond a straight coupling (201, on pipe 101's end) are
        /// gathered through it, and the tee it meets (202), no straight fitting, stays in the model.
        /// </summary>
        [Fact]
        public void GatheringTheRunsBeyondACouplingKeepsTheTeeItMeets()
        {
            Document doc = ModelFile.Parse(File.ReadAllText(Model).Replace("  <element id=\"301\"", "  <element id=\"36\" class=\"FamilySymbol\" category=\"OST_PipeFitting\" family=\"Pipe Coupling\" name=\"Standard\"><connector domain=\"DomainPiping\" shape=\"Round\" x=\"0\" y=\"0\" z=\"0\" dx=\"-1\" dy=\"0\" dz=\"0\" radius=\"25\"/><connector domain=\"DomainPiping\" shape=\"Round\" x=\"0\" y=\"0\" z=\"0\" dx=\"1\" dy=\"0\" dz=\"0\" radius=\"25\"/></element>"
                + "<element id=\"201\" class=\"FamilyInstance\" type=\"36\" level=\"11\"><point x=\"6000\" y=\"0\" z=\"3000\"/></element><element id=\"202\" class=\"FamilyInstance\" type=\"32\" level=\"11\"><point x=\"6000\" y=\"0\" z=\"3000\"/></element>"
                + "<connect from=\"101:1\" to=\"201:0\"/><connect from=\"201:1\" to=\"202:0\"/>\n  <element id=\"301\""));
            using (var t = new Transaction(doc, "gather"))
            {
                t.Start();
                ((FamilyInstance)doc.GetElement(new ElementId(201))).MEPModel.ConnectorManager.Connectors.Cast<Connector>().First().GetFamConnectMepConnectors(doc);
                t.Commit();
            }
            Assert.NotNull(doc.GetElement(new ElementId(202)));
        }

        /// <summary>
        /// Behind AutoRoundBeamSpider's licence check: pipe 101 raised 500 mm, already clear of pipe 102 below it by more
        /// than the 100 mm asked, is refused with a message: the bend is not made and not committed.
        /// </summary>
        [Fact]
        public void BendingARunAlreadyClearOfTheObstacleIsRefused()
        {
            Document doc = ModelFile.Parse(File.ReadAllText(Model).Replace("x1=\"0\" y1=\"0\" z1=\"3000\" x2=\"6000\" y2=\"0\" z2=\"3000\"", "x1=\"0\" y1=\"0\" z1=\"3500\" x2=\"6000\" y2=\"0\" z2=\"3500\""));
            var manager = new WelviVio.HVAC.PreviewCreateModel.AutoRoungBeamManager(new[] { doc.GetElement(new ElementId(101)) }.ToList(), new[] { doc.GetElement(new ElementId(102)) }.ToList());
            using (var trans = new Transaction(doc, "bend"))
            using (var form = new WelviVio.HVAC.PreviewCreateModel.FormAutoRoungBeam(0, 10 / 304.8, "bend", false, false, manager, false, trans, null) { dOppositeVert = 100, dOppositeHori = 100 })
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                typeof(WelviVio.HVAC.PreviewCreateModel.FormAutoRoungBeam).GetField("m_IsUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, true);
                var shown = new System.Collections.Generic.List<string>();
                timer.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f != form).ToList().ForEach(f => { shown.Add(f.Text); f.Close(); });
                timer.Start();
                Assert.False(manager.MakePreviewModel(form, false, trans, null, true));
                Assert.Single(shown);
                Assert.NotEqual(TransactionStatus.Committed, trans.GetStatus());
            }
        }

        /// <summary>
        /// Behind BranchUpHillCommand's licence check: a rectangular duct's vertical size, half of which its bottom and top
        /// datums add or take off, is its height (duct 111, 400 × 200 mm: 200 mm; the width was read).
        /// </summary>
        [Fact]
        public void BranchUpHillMeasuresARectangularDuctByItsHeight()
        {
            Document doc = ModelFile.Parse(File.ReadAllText(Model));
            Assert.Equal(200, new BranchUpHillCommand().GetDiameterOrWidth(doc.GetElement(new ElementId(111))) * 304.8, 6);
        }
    }
}
