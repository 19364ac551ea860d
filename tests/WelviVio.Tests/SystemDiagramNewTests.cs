using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using SystemDiagramNew;
using SystemDiagramNew.SystemDiagramLegend;
using SystemDiagramNew.SystemDiagramLegend.DataDefine;
using SystemDiagramNew.TypeDefinition;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>043_SystemDiagramNew: the riser diagram, the legend dialogs, and the checks the label commands make.</summary>
    public class SystemDiagramNewTests
    {
        private static readonly string Models = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models");

        private static ExternalCommandData Open(string model) =>
            new ExternalCommandData(new UIApplication(ModelFile.Load(Path.Combine(Models, model))));

        [Fact]
        public void VerticalPipeIsoCmdDrawsThePickedRiserInANewDraftingView()
        {
            ExternalCommandData data = Open("systemdiagram-riser.xml");
            List<string> dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, VelbeNexJobs.RunClosingDialogs(new VerticalPipeIsoCmd(), data, dialogs));
            Document document = VelbeNexJobs.Doc(data);
            ViewDrafting view = new FilteredElementCollector(document).OfClass(typeof(ViewDrafting)).Cast<ViewDrafting>().Single();
            Assert.Equal("J - JL-1 (系统图)", view.Name);
            Assert.Same(view, data.Application.ActiveUIDocument.ActiveView);
            Assert.NotEmpty(VelbeNexJobs.All<DetailLine>(document).Where(l => l.OwnerViewId == view.Id));
            Assert.NotEmpty(VelbeNexJobs.All<TextNote>(document).Where(n => n.OwnerViewId == view.Id));
            Assert.Contains(dialogs, d => d.Contains("创建成功"));
        }

        [Fact]
        public void VerticalPipeIsoCmdReportsAPreselectionWithNoRiser()
        {
            ExternalCommandData data = Open("systemdiagram-riser.xml");
            Document document = VelbeNexJobs.Doc(data);
            Pipe horizontal = Pipe.Create(document, new ElementId(22), new ElementId(21), new ElementId(11), new XYZ(0, 0, 10), new XYZ(10, 0, 10));
            ElementSet preselection = new ElementSet();
            preselection.Insert(horizontal);
            var diagram = new VerticalPipeIsoDiagram(data, preselection);
            Assert.False(diagram.Run());
            Assert.Equal("未合规的对象", diagram.ErrorMessage);
            Assert.True(VerticalPipeIsoDiagram.IsVertical(document.GetElement(new ElementId(101))));
            Assert.False(VerticalPipeIsoDiagram.IsVertical(horizontal));
        }

        [Fact]
        public void FilterTheSelectedCommandSelectsTheWholeRiser()
        {
            ExternalCommandData data = Open("systemdiagram-riser.xml");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new FilterTheSelectedCommand(), data, out string output));
            Assert.Contains("请选择立管", output);
            List<int> selected = data.Application.ActiveUIDocument.Selection.GetElementIds().Select(id => id.IntegerValue).ToList();
            Assert.Contains(101, selected);
            Assert.Contains(102, selected);
        }

        [Fact]
        public void FilterTheSelectedCommandChangesNothingAndEscCancelsIt()
        {
            // The second run finds the pick queue empty: Esc, left uncaught.
            string output = StartTests.RunThroughHost("FilterTheSelectedCommand FilterTheSelectedCommand", Path.Combine(Models, "systemdiagram-riser.xml"));
            Assert.Contains("FilterTheSelectedCommand: Succeeded", output);
            Assert.DoesNotContain("changed ", output);
            Assert.DoesNotContain("added ", output);
            Assert.Contains("FilterTheSelectedCommand: Cancelled", output);
        }

        [Theory]
        [InlineData(typeof(CmdLegendMapping), "图例映射")]
        [InlineData(typeof(CmdLegendManage), "图例管理")]
        public void TheLegendCommandsOpenTheirDialogs(System.Type command, string title)
        {
            List<string> dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, VelbeNexJobs.RunClosingDialogs((IExternalCommand)System.Activator.CreateInstance(command), Open("systemdiagram-riser.xml"), dialogs));
            Assert.Contains(dialogs, d => d.StartsWith(title));
        }

        [Fact]
        public void CmdLegendMappingKeepsTheSavedMapping()
        {
            string file = Path.Combine(WelviVio.LIB.Product.WorkingLocation, "100移电系统图", "IMagcMAPD.data");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "<LegendMappingGroup><MappingItem FamilyName=\"闸阀\" LegendName=\"阀门\"/></LegendMappingGroup>");
            try
            {
                Assert.Contains("CmdLegendMapping: Succeeded", StartTests.RunThroughHost("CmdLegendMapping", Path.Combine(Models, "systemdiagram-riser.xml")));
                string saved = File.ReadAllText(file);
                Assert.StartsWith("<?xml", saved);
                Assert.Contains("FamilyName=\"闸阀\"", saved);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void CmdLegendManageDrawsTheChosenLegendAtThePickedPoint()
        {
            string file = Path.Combine(WelviVio.LIB.Product.WorkingLocation, "100移电系统图", "IMagcIFileMAI.data");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "<LegendGroup><legendGroup><Name>阀门</Name><RightLink><SubNode><CurveInfo><EndPoint><X>1</X></EndPoint></CurveInfo></SubNode></RightLink></legendGroup></LegendGroup>");
            File.WriteAllText(Path.Combine(Path.GetTempPath(), "SystemDiagramLegendManage.hy"), "阀门\n0\n1.0\n");
            try
            {
                string output = StartTests.RunThroughHost("CmdLegendManage", Path.Combine(Models, "systemdiagram-riser.xml"), "<picks><pick x=\"1000\" y=\"2000\" z=\"0\"/></picks>", System.Windows.Forms.DialogResult.OK);
                Assert.Contains("added DetailLine 100001 (1000, 2000, 0) - (1304.8, 2000, 0)", output);
                // A clockwise quarter arc (negative bulge), as a line and as a region's edge, drawn at (0, 0): it bulges 63.1 mm
                // to the left of its chord (it was drawn as the other three quarters of its circle, on the right).
                File.WriteAllText(file, "<LegendGroup><legendGroup><Name>阀门</Name><RightLink><SubNode>" + ClockwiseArc("CurveInfo") + "<FillRegion>" + ClockwiseArc("EdgeInfo") + "<EdgeInfo><StartPoint><X>1</X></StartPoint></EdgeInfo></FillRegion></SubNode></RightLink></legendGroup></LegendGroup>");
                Document document = VelbeNexJobs.Doc(RunPressing(new CmdLegendManage(), "systemdiagram-valves.xml", "<pick x=\"0\" y=\"0\" z=\"0\"/>", "m_DrawBtn"));
                Assert.Equal(63.1, VelbeNexJobs.Mm(VelbeNexJobs.All<DetailArc>(document).Single().GeometryCurve.Evaluate(0.5, true).Y), 1);
                Assert.Equal(63.1, VelbeNexJobs.Mm(VelbeNexJobs.All<FilledRegion>(document).Single().GetBoundaries()[0].OfType<Arc>().Single().Evaluate(0.5, true).Y), 1);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheDiagramCommandsWorkOnlyInADraftingView()
        {
            List<string> dialogs = new List<string>();
            Assert.Equal(Result.Cancelled, VelbeNexJobs.RunClosingDialogs(new CmdSetPipeElevation(), Open("systemdiagram-riser.xml"), dialogs));
            Assert.Contains(dialogs, d => d.StartsWith("选择视图"));
            dialogs.Clear();
            Assert.Equal(Result.Failed, VelbeNexJobs.RunClosingDialogs(new SystemDiagramAnnotate(), Open("systemdiagram-riser.xml"), dialogs));
            Assert.Contains(dialogs, d => d.Contains("只能在大样视图中使用本命令"));
        }

        /// <summary>The diagram of a fire main of two joined pipes (its dialog answered OK, the first pipe picked), then, in
        /// the same session, an elevation label near the low end of the sloped second pipe's line, drawn from that end: 2.9 m.</summary>
        [Fact]
        public void CmdSystemDiagramDrawsTheFireMainAndCmdLabelPipeElevationLabelsItsLine()
        {
            string output = StartTests.RunThroughHost("CmdSystemDiagram CmdLabelPipeElevation", Path.Combine(Models, "systemdiagram-firemain.xml"), button: System.Windows.Forms.DialogResult.OK);
            Assert.Contains("CmdSystemDiagram: Succeeded", output);
            Assert.Contains("added ViewDrafting", output);
            Assert.Contains("added DetailLine 100003 (16000, 5800, 0) - (12000, 5900, 0)", output);
            Assert.Contains("text \"2.900m\"", output);
        }

        /// <summary>As above with the second pipe steep along Y, (4000,0,3000)-(4000,2000,1000): the diagram draws it on the slant
        /// from its low end, and the label near that end reads 1.000m.</summary>
        [Fact]
        public void CmdLabelPipeElevationLabelsTheLowEndOfASteepPipeAlongY()
        {
            string model = Path.Combine(Path.GetTempPath(), "systemdiagram-" + System.Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(model, File.ReadAllText(Path.Combine(Models, "systemdiagram-firemain.xml")).Replace("x2=\"8000\" y2=\"0\" z2=\"2900\"", "x2=\"4000\" y2=\"2000\" z2=\"1000\""));
            string output = StartTests.RunThroughHost("CmdSystemDiagram CmdLabelPipeElevation", model, "<picks><pick ids=\"101\"/><pick ids=\"100003\" x=\"10500\" y=\"4964.3\" z=\"0\"/></picks>", System.Windows.Forms.DialogResult.OK);
            File.Delete(model);
            Assert.Contains("added DetailLine 100003 (10828.4, 4828.4, 0) - (9414.2, 5414.2, 0)", output);
            Assert.Contains("text \"1.000m\"", output);
        }

        /// <summary>The diagram of the valves' main, the first valve naming as its sanitary use a basin whose stored data holds
        /// only its type and short name (no legend name, as older data): the data is read, with no message (a missing field
        /// threw, and the read ended in "no custom data").</summary>
        [Fact]
        public void CmdSystemDiagramReadsSanitaryDataThatLacksAField()
        {
            string model = File.ReadAllText(Path.Combine(Models, "systemdiagram-valves.xml"))
                .Replace("<point x=\"2000\" y=\"0\" z=\"3000\" rotation=\"0\"/></element>", "<point x=\"2000\" y=\"0\" z=\"3000\" rotation=\"0\"/><param name=\"H-给排水专业用途\" value=\"洗脸盆\"/></element>")
                .Replace("  <connect from=\"101:1\"", "  <element id=\"35\" class=\"FamilySymbol\" category=\"OST_PlumbingFixtures\" family=\"洗脸盆\" name=\"Standard\"/>\n"
                    + "  <element id=\"501\" class=\"FamilyInstance\" type=\"35\" level=\"11\"><point x=\"0\" y=\"5000\" z=\"0\"/>"
                    + "<entity schema=\"213e7db1-ddad-4b0e-81e2-43c9aed9c350\" field=\"SanitaryType\" value=\"Type1\"/>"
                    + "<entity schema=\"213e7db1-ddad-4b0e-81e2-43c9aed9c350\" field=\"ShortName\" value=\"XL\"/></element>\n  <connect from=\"101:1\"");
            string path = Path.Combine(Path.GetTempPath(), "systemdiagram-sanitary-" + System.Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, model);
            string output = StartTests.RunThroughHost("CmdSystemDiagram", path, button: System.Windows.Forms.DialogResult.OK);
            Assert.Contains("CmdSystemDiagram: Succeeded", output);
            Assert.DoesNotContain("卫浴设备不存在自定义数据", output);
        }

        /// <summary>The diagram of a cold-water main with a gate valve, the valve's family mapped to a legend: the legend is
        /// drawn at the valve's node on the drafting view's plane (it took the node's height in the model as its Z).</summary>
        [Fact]
        public void CmdSystemDiagramDrawsAValvesLegendAtItsNodeOnTheViewsPlane()
        {
            string folder = Path.Combine(WelviVio.LIB.Product.WorkingLocation, "100移电系统图");
            string legends = Path.Combine(folder, "IMagcIFileMAI.data"), mapping = Path.Combine(folder, "IMagcMAPD.data");
            Directory.CreateDirectory(folder);
            string side(string link, int x, int y) => "<" + link + "><SubNode><CurveInfo><EndPoint><X>" + x + "</X><Y>" + y + "</Y></EndPoint></CurveInfo></SubNode></" + link + ">";
            File.WriteAllText(legends, "<LegendGroup><legendGroup><Name>阀门</Name>" + side("LeftLink", -1, 0) + side("RightLink", 1, 0) + side("TopLink", 0, 1) + side("BottomLink", 0, -1) + "</legendGroup></LegendGroup>");
            File.WriteAllText(mapping, "<LegendMappingGroup><MappingItem FamilyName=\"闸阀\" LegendName=\"阀门\"/></LegendMappingGroup>");
            try
            {
                string output = StartTests.RunThroughHost("CmdSystemDiagram", Path.Combine(Models, "systemdiagram-valves.xml"), button: System.Windows.Forms.DialogResult.OK);
                Assert.Contains("(2000, 6000, 0) - (1695.2, 6000, 0)", output);
                // A legend region edged by a clockwise quarter arc: at the first valve it bulges 126.3 mm to the left of its chord
                // (it was drawn as the other three quarters of its circle, on the right).
                string region(string link) => "<" + link + "><SubNode><FillRegion>" + ClockwiseArc("EdgeInfo", -1) + "<EdgeInfo><StartPoint><X>1</X></StartPoint><EndPoint><X>-1</X></EndPoint></EdgeInfo></FillRegion></SubNode></" + link + ">";
                File.WriteAllText(legends, "<LegendGroup><legendGroup><Name>阀门</Name>" + region("LeftLink") + region("RightLink") + region("TopLink") + region("BottomLink") + "</legendGroup></LegendGroup>");
                Document document = VelbeNexJobs.Doc(RunPressing(new CmdSystemDiagram(), "systemdiagram-valves.xml", "<pick ids=\"101\"/>", "OKButton"));
                Assert.Equal(6126.3, VelbeNexJobs.Mm(VelbeNexJobs.All<FilledRegion>(document).First().GetBoundaries()[0].OfType<Arc>().Single().Evaluate(0.5, true).Y), 1);
                // A legend's text 1 ft right of its base point, at the dialog's legend scale 2: 2 ft right of the first valve, as
                // its lines are scaled (it was left unscaled, at 2304.8).
                string note(string link) => "<" + link + "><SubNode><TextNoteInfo><Text>V</Text><Position><X>1</X></Position></TextNoteInfo></SubNode></" + link + ">";
                File.WriteAllText(legends, "<LegendGroup><legendGroup><Name>阀门</Name>" + note("LeftLink") + note("RightLink") + note("TopLink") + note("BottomLink") + "</legendGroup></LegendGroup>");
                SystemDiagramOption.Instance.ScaleLegend = 2;
                document = VelbeNexJobs.Doc(RunPressing(new CmdSystemDiagram(), "systemdiagram-valves.xml", "<pick ids=\"101\"/>", "OKButton"));
                Assert.Contains(VelbeNexJobs.All<TextNote>(document), n => n.Text == "V" && VelbeNexJobs.Mm(n.Coord.X) == 2609.6);
            }
            finally
            {
                SystemDiagramOption.Instance.ScaleLegend = 1;
                File.Delete(legends);
                File.Delete(mapping);
            }
        }

        /// <summary>The diagram of a drain run falling along X, then an elevation label near the low end of its line, which the
        /// diagram draws from the pipe's end: the label takes that end's offset (600 below level 2, not the start's 400). The
        /// number's format is a hidden string's key, so only the offset's sign shows (-0.4 rounds to no sign).</summary>
        [Fact]
        public void CmdSetPipeElevationLabelsALineDrawnFromThePipesEndWithThatEndsOffset()
        {
            PipeElevationSettingData.Instance.IsCustom = false;
            // The custom box, unused when unchecked, may be empty (its text was parsed anyway, and no label was drawn).
            PipeElevationSettingData.Instance.CustomText = "";
            try
            {
                string output = StartTests.RunThroughHost("CmdSystemDiagram CmdSetPipeElevation", Path.Combine(Models, "systemdiagram-drain.xml"),
                    "<picks><pick ids=\"102\"/><pick ids=\"100015\" x=\"19000\" y=\"3020\" z=\"0\"/><pick x=\"19000\" y=\"2900\" z=\"0\"/></picks>",
                    System.Windows.Forms.DialogResult.OK);
                Assert.Contains("added DetailLine 100015 (20000, 3000, 0) - (10000, 3200, 0)", output);
                Assert.Contains("text \"H =-13182\"", output);
                // The label's text runs along the line, which falls to the right (it was turned as if the line rose).
                ExternalCommandData data = RunPressing(new CmdSystemDiagram(), "systemdiagram-drain.xml", "<pick ids=\"102\"/><pick ids=\"100015\" x=\"19000\" y=\"3020\" z=\"0\"/><pick x=\"19000\" y=\"2900\" z=\"0\"/>", "OKButton");
                VelbeNexJobs.RunClosingDialogs(new CmdSetPipeElevation(), data, new List<string>());
                Assert.Equal(-0.02, VelbeNexJobs.All<TextNote>(VelbeNexJobs.Doc(data)).Single(n => n.Text.StartsWith("H =")).BaseDirection.Y, 3);
            }
            finally
            {
                PipeElevationSettingData.Instance.IsCustom = true;
                PipeElevationSettingData.Instance.CustomText = "0";
            }
        }

        /// <summary>The riser's diagram, then in the same session two elevation labels on its first line: the second
        /// replaces the first's detail group (its old labels are deleted, as the dialog's default asks).</summary>
        [Fact]
        public void CmdSetPipeElevationReplacesTheOldLabelOfTheDiagramLine()
        {
            const string label = "<pick ids=\"100002\" x=\"3414.2\" y=\"2000\" z=\"0\"/><pick x=\"3000\" y=\"2000\" z=\"0\"/>";
            string output = StartTests.RunThroughHost("VerticalPipeIsoCmd CmdSetPipeElevation", Path.Combine(Models, "systemdiagram-riser.xml"),
                "<picks><pick ids=\"101 102\"/>" + label + label + "</picks>", System.Windows.Forms.DialogResult.OK);
            string labels = output.Substring(output.IndexOf("CmdSetPipeElevation: Succeeded"));
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(labels, "added Group "));
            Assert.Single(System.Text.RegularExpressions.Regex.Matches(labels, "added TextNote .* text \"H ="));
        }

        [Theory]
        [InlineData(typeof(CmdLabelPipeDiameter))]
        [InlineData(typeof(CmdLabelPipeElevation))]
        public void TheLabelCommandsEndWhenNoHelperLineIsPicked(System.Type command)
        {
            ExternalCommandData data = Open("systemdiagram-riser.xml");
            int before = new FilteredElementCollector(VelbeNexJobs.Doc(data)).ToElements().Count;
            List<string> dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, VelbeNexJobs.RunClosingDialogs((IExternalCommand)System.Activator.CreateInstance(command), data, dialogs));
            Assert.Equal(before, new FilteredElementCollector(VelbeNexJobs.Doc(data)).ToElements().Count);
        }

        [Fact]
        public void ALegendGroupSavedUnderAnExistingNameReplacesIt()
        {
            string file = Path.Combine(Path.GetTempPath(), "legends-" + System.Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?><LegendGroup></LegendGroup>");
            try
            {
                Assert.True(XMLKit.AddLegendInfoToLegendFile(file, Valves()));
                Assert.True(XMLKit.AddLegendInfoToLegendFile(file, Valves()));
                Assert.Equal(new[] { "阀门" }, XMLKit.ReadLegendXMLFile(file).Select(g => g.TheName));
                Assert.True(XMLKit.DeleteLegendInfoFromLegendFile(file, Valves()));
                Assert.Empty(XMLKit.ReadLegendXMLFile(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>A diagram line's stored pipe data reads back the sloped pipe's offsets as written, in feet (they were
        /// scaled once more, to 914.4 and 883.92).</summary>
        [Fact]
        public void APipeLinesStoredElevationsReadBackAsWritten()
        {
            Document document = VelbeNexJobs.Doc(Open("systemdiagram-firemain.xml"));
            DetailCurve curve = document.Create.NewDetailCurve(document.ActiveView, Line.CreateBound(XYZ.Zero, XYZ.BasisX));
            ExtensibleStorageManager.WritePipeExtensibleStorageToDetailCurve((Pipe)document.GetElement(new ElementId(102)), curve, 1);
            int diameter = 0;
            double start = 0, end = 0, scale = 0;
            Assert.True(ExtensibleStorageManager.ReadPipeExtensibleStorageFromDetailCurve(curve, ref diameter, ref start, ref end, ref scale));
            Assert.Equal(3000, VelbeNexJobs.Mm(start));
            Assert.Equal(2900, VelbeNexJobs.Mm(end));
        }

        /// <summary>A 400 x 200 duct's info keeps its width as the width (it took the height, 200).</summary>
        [Fact]
        public void ARectangularDuctsInfoHasItsWidthAndHeight()
        {
            Document document = VelbeNexJobs.Doc(Open("public-DetermineTwoDuctsAlignment.xml"));
            PipeInfo info = PipeInfo.FromDuct((Autodesk.Revit.DB.Mechanical.Duct)document.GetElement(new ElementId(101)));
            Assert.Equal(400, info.Width);
            Assert.Equal(200, info.Height);
        }

        [Fact]
        public void SupplyPipingIsPressurePipingAndSanitaryDrainageIsNot()
        {
            Assert.True(SystemDiagramNew.Utils.RevitUtils.IsPressurePiping(new PipingSystem { SystemType = PipeSystemType.SupplyHydronic }));
            Assert.False(SystemDiagramNew.Utils.RevitUtils.IsPressurePiping(new PipingSystem { SystemType = PipeSystemType.Sanitary }));
        }

        /// <summary>The fire main's diagram by system, its system chosen in the dialog's tree and no pipe picked: the diagram is
        /// drawn (the dialog forced picking a pipe, and the search by system started from no element).</summary>
        [Fact]
        public void CmdSystemDiagramDrawsTheSystemChosenInTheDialog()
        {
            string path = Path.Combine(Path.GetTempPath(), "systemdiagram-" + System.Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(Path.Combine(Models, "systemdiagram-firemain.xml")), "<picks>.*</picks>", "<picks></picks>", System.Text.RegularExpressions.RegexOptions.Singleline));
            ExternalCommandData data = new ExternalCommandData(new UIApplication(ModelFile.Load(path)));
            File.Delete(path);
            Document document = VelbeNexJobs.Doc(data);
            MEPSystem system = ((MEPCurve)document.GetElement(new ElementId(101))).MEPSystem;
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList().ForEach(form => form.BeginInvoke((System.Action)(() =>
                {
                    if (!(form is SystemDiagramForm)) { form.Close(); return; }
                    ((System.Windows.Forms.RadioButton)form.Controls.Find("PipingSystemRadioButton", true).Single()).Checked = true;
                    var tree = (System.Windows.Forms.TreeView)form.Controls.Find("systemTreeView", true).Single();
                    tree.SelectedNode = tree.Nodes.Add(system.Name);
                    tree.SelectedNode.Tag = system;
                    ((System.Windows.Forms.Button)form.Controls.Find("OKButton", true).Single()).PerformClick();
                })));
                timer.Start();
                string message = string.Empty;
                new CmdSystemDiagram().Execute(data, ref message, new ElementSet());
            }
            ViewDrafting view = VelbeNexJobs.All<ViewDrafting>(document).Single();
            Assert.Equal(SelectionMothod.BySystem, SystemDiagramOption.Instance.SelectionMothod);
            Assert.NotEmpty(VelbeNexJobs.All<DetailLine>(document).Where(l => l.OwnerViewId == view.Id));
        }

        /// <summary>A legend edge from (start, 0) to (1, 0) ft, a clockwise quarter arc.</summary>
        private static string ClockwiseArc(string node, int start = 0) =>
            "<" + node + "><StartPoint><X>" + start + "</X></StartPoint><EndPoint><X>1</X></EndPoint><Bulge>-0.41421356</Bulge></" + node + ">";

        /// <summary>Runs the command on the model (its picks replaced), each dialog answered by the named button (else closed).</summary>
        private static ExternalCommandData RunPressing(IExternalCommand command, string model, string picks, string button)
        {
            string path = Path.Combine(Path.GetTempPath(), "systemdiagram-" + System.Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(Path.Combine(Models, model)), "<picks>.*</picks>", "<picks>" + picks + "</picks>", System.Text.RegularExpressions.RegexOptions.Singleline));
            ExternalCommandData data = new ExternalCommandData(new UIApplication(ModelFile.Load(path)));
            File.Delete(path);
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList().ForEach(form => form.BeginInvoke((System.Action)(() =>
                {
                    if (form.Controls.Find(button, true).FirstOrDefault() is System.Windows.Forms.Button pressed) pressed.PerformClick(); else form.Close();
                })));
                timer.Start();
                string message = string.Empty;
                command.Execute(data, ref message, new ElementSet());
            }
            return data;
        }

        private static LegendGroup Valves() =>
            new LegendGroup("阀门", LegendKind.LK_Valves, new Legend(), new Legend(), new Legend(), new Legend());

        [Fact]
        public void GeometryFoldsAnglesAndTurnsVectorsInPlan()
        {
            Assert.Equal(0.0, Geometry.IntersectionAngle(System.Math.PI / 2, 3 * System.Math.PI / 2), 9);
            Assert.Equal(System.Math.PI / 4, Geometry.IntersectionAngle(System.Math.PI / 2, 3 * System.Math.PI / 4), 9);
            Assert.True(Geometry.GetPerpendicularVector(XYZ.BasisX).IsAlmostEqualTo(XYZ.BasisY));
            Assert.Null(Geometry.CreateLine(XYZ.Zero, new XYZ(1e-6, 0, 0)));
        }

        [Fact]
        public void ZoomedRepaintsLeaveTheLegendPreviewLineWidthsAsSet()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                var previewer = new Previewer(form, 0, 0, 400, 300, 0);
                var curves = new List<CurveInfo> { new CurveInfo(new EdgeInfo(XYZ.Zero, new XYZ(10, 0, 0), 0), PenColor.PC_Red, 0.5f) };
                previewer.Curves = curves;
                form.Show();
                form.Controls[0].Focus();
                // Four wheel steps in (zoom 1.24), then two repaints.
                for (int step = 0; step < 4; step++)
                {
                    previewer.MouseWheel(form.Controls[0], new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 200, 150, 120));
                }
                form.Controls[0].Refresh();
                form.Controls[0].Refresh();
                Assert.Equal(0.5f, curves[0].LineWidth);
            }
        }
    }
}
