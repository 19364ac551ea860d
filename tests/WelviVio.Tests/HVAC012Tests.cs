using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using WelviVio.HVAC;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// 012_WelviVioHVAC: the duct joins, run through the host (or in-process where a dialog must be answered) on
    /// small duct models (tests/models/hvac012-*.xml). Its seven joins that share their names with 040's pipe joins
    /// run from WelviVioHVACDuct.dll, as the menu data's class attribute names it.
    /// </summary>
    public class HVAC012Tests
    {
        private const string ElbowFamily = "数字化-ZHY-通风材料-通风管-管件-标准-导流90度弯头(无弧)-导流90度弯头(无弧)";

        private static string Model(string name) => Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", name);

        private static ExternalCommandData Open(string name, string picks = null) => VelbeNexJobs.Open(Path.Combine("..", "..", "models", name), picks);

        /// <summary>
        /// Runs the command in-process; each dialog it opens is recorded and closed as the host does, but those
        /// whose title is given are answered with their 确定 (OK) button, as a user who takes the offered choice,
        /// and a panel's choice of that text (option, tick box or button) is taken.
        /// </summary>
        private static Result Run(IExternalCommand command, ExternalCommandData data, List<string> dialogs, params string[] ok)
        {
            var seen = new HashSet<System.Windows.Forms.Form>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                System.EventHandler tick = null;
                tick = (sender, e) =>
                {
                    foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
                    {
                        if (!seen.Add(form)) { form.Close(); continue; }
                        dialogs.Add(form.Text);
                        Controls(form).OfType<System.Windows.Forms.RadioButton>().Where(b => ok.Contains(b.Text)).ToList().ForEach(b => b.Checked = true);
                        Controls(form).OfType<System.Windows.Forms.CheckBox>().Where(b => ok.Contains(b.Text)).ToList().ForEach(b => b.Checked = true);
                        // A panel's button is clicked as once the message box over it is answered (PerformClick skips it, disabled
                        // under the box); the form it opens is answered by another timer, as this one waits for its tick to end.
                        foreach (var choice in Controls(form).OfType<System.Windows.Forms.Button>().Where(b => ok.Contains(b.Text)).ToList())
                            using (var inner = new System.Windows.Forms.Timer { Interval = 200 }) { inner.Tick += tick; inner.Start(); typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(choice, new object[] { System.EventArgs.Empty }); }
                        var button = ok.Contains(form.Text) ? Controls(form).OfType<System.Windows.Forms.Button>().FirstOrDefault(b => b.Text == "确定") : null;
                        if (button != null) button.PerformClick(); else form.Close();
                    }
                };
                timer.Tick += tick;
                timer.Start();
                return VelbeNexJobs.Run(command, data, out string output);
            }
        }

        internal static IEnumerable<System.Windows.Forms.Control> Controls(System.Windows.Forms.Control control) =>
            control.Controls.Cast<System.Windows.Forms.Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));

        private static List<FamilyInstance> Fittings(Document doc) =>
            VelbeNexJobs.All<FamilyInstance>(doc).Where(f => f.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting).ToList();

        private static bool Joined(MEPCurve duct) => duct.ConnectorManager.Connectors.Cast<Connector>().Any(c => c.IsConnected);

        private static bool Joined(Document doc, int terminal) => ((FamilyInstance)doc.GetElement(new ElementId(terminal))).MEPModel.ConnectorManager.Connectors.Cast<Connector>().Any(c => c.IsConnected);

        // Duct to duct: two 400 x 200 ducts meeting at a corner (hvac012-elbow.xml).

        [Fact]
        public void HYDuctFittingConnectJoinsTheTwoBoxedDuctsWithTheChosenElbow()
        {
            // A new user's panel starts with the shipped elbow style.
            File.Delete(Path.Combine(WelviVio.LIB.Product.UserDataLocation, "HVACUserSetting.xml"));
            var data = Open("hvac012-elbow.xml");
            var dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, Run(new HYDuctFittingConnect(), data, dialogs));
            var doc = VelbeNexJobs.Doc(data);
            var elbow = Assert.Single(Fittings(doc));
            Assert.Equal(ElbowFamily, elbow.Symbol.Family.Name);
            Assert.All(VelbeNexJobs.All<Duct>(doc), d => Assert.True(Joined(d)));
            Assert.DoesNotContain(dialogs, d => d != "风管连接");
        }

        /// <summary>
        /// A new user's panel buttons open their fitting forms (art shipped blank), which offer the shipped styles; the
        /// elbow form saves its rectangular tab as rectangular (1), so the tee form opens on that tab too; the cross
        /// form, which closes only as cancelled, gives its style too.
        /// </summary>
        [Fact]
        public void HYDuctFittingConnectsPanelButtonsOpenTheirFittingForms()
        {
            File.Delete(Path.Combine(WelviVio.LIB.Product.UserDataLocation, "HVACUserSetting.xml"));
            var panel = new ConnDuctFrom(null);
            panel.Show();
            var styles = new List<string>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f != panel).ToList().ForEach(f => f.Close());
                timer.Start();
                foreach (var button in Controls(panel).OfType<System.Windows.Forms.Button>()) { button.PerformClick(); styles.Add(panel.connStyle.ToString()); }
                panel.Close();
            }
            Assert.Equal(new[] { "DiversionElbow", "Side", "TShapeTee", "RightAngleCross", "Variable", "CircleSquare", "BackForth" }, styles);
        }

        /// <summary>
        /// A rectangular duct running through the corner (hvac012-through.xml, along Y at Level 2) holds the meeting
        /// point within its size, so the side to join is picked: the part picked (beyond the corner) is kept, the
        /// elbow taking the duct's far end.
        /// </summary>
        [Fact]
        public void HYDuctFittingConnectAsksTheSideOfARectangularDuctRunningThroughTheCorner()
        {
            File.Delete(Path.Combine(WelviVio.LIB.Product.UserDataLocation, "HVACUserSetting.xml"));
            var data = Open("hvac012-through.xml");
            Assert.Equal(Result.Succeeded, Run(new HYDuctFittingConnect(), data, new List<string>()));
            var through = (Duct)VelbeNexJobs.Doc(data).GetElement(new ElementId(101));
            Assert.Equal(new[] { 3000.0, 4000.0 }, through.ConnectorManager.Connectors.Cast<Connector>().Select(c => VelbeNexJobs.Mm(c.Origin.Y)).OrderBy(y => y));
        }

        /// <summary>
        /// 变径 and 斜三通, chosen on the panel after a refused pick (hvac012-takeoff.xml), join the boxed pair: without
        /// 按布管系统配置 by their style's family (the transition, 支风管), with it 斜三通 by the duct type's junction whose
        /// family's part type is a tap; the branch is drawn to the tap on the main (it was left 800 mm off it).
        /// </summary>
        [Theory]
        [InlineData("变径", 104, 105)]
        [InlineData("斜三通", 101, 102)]
        [InlineData("斜三通 按布管系统配置", 101, 102)]
        public void HYDuctFittingConnectsReducerAndTakeOffJoinTheBoxedDucts(string choices, int first, int second)
        {
            File.Delete(Path.Combine(WelviVio.LIB.Product.UserDataLocation, "HVACUserSetting.xml"));
            var data = Open("hvac012-takeoff.xml", "<pick ids=\"101\"/><pick ids=\"" + first + " " + second + "\"/>");
            Run(new HYDuctFittingConnect(), data, new List<string>(), choices.Split(' '));
            var doc = VelbeNexJobs.Doc(data);
            Assert.True(Joined((Duct)doc.GetElement(new ElementId(first))) && Joined((Duct)doc.GetElement(new ElementId(second))));
            var main = (Line)((LocationCurve)doc.GetElement(new ElementId(first)).Location).Curve;
            var joined = ((Duct)doc.GetElement(new ElementId(second))).ConnectorManager.Connectors.Cast<Connector>().Single(c => c.IsConnected).Origin;
            Assert.Equal(0, VelbeNexJobs.Mm(main.Direction.CrossProduct(joined.Subtract(main.GetEndPoint(0))).GetLength()));
        }

        [Fact]
        public void HYDuctFittingConnectRefusesAStyleWithoutItsFamilyInTheModel()
        {
            new WelviVio.DataModel.HVACUserSetting().WriteDuctConnElbowStyle("SilencingElbow");
            var data = Open("hvac012-elbow.xml");
            var dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, Run(new HYDuctFittingConnect(), data, dialogs));
            Assert.Empty(Fittings(VelbeNexJobs.Doc(data)));
            Assert.Contains(dialogs, d => d != "风管连接");
        }

        [Theory]
        [InlineData("HYByRectangleFittingConnect")]
        [InlineData("HYDuctSomeConnect")]
        [InlineData("WelviVioHVACDuct.dll:WelviVio.HVAC.HYConnectBatch")]
        public void BoxedDuctsAreJoinedByAnElbow(string command)
        {
            string output = StartTests.RunThroughHost(command, Model("hvac012-elbow.xml"));
            Assert.Contains(": Succeeded", output);
            Assert.Contains("  FamilyInstance: 1", output);
        }

        /// <summary>Two rectangular ducts of other sizes in line (hvac012-sizes.xml) get a transition, not merged into one.</summary>
        [Theory]
        [InlineData("HYDuctSomeConnect")]
        [InlineData("WelviVioHVACDuct.dll:WelviVio.HVAC.HYConnectBatch")]
        public void BoxedDuctsOfOtherSizesAreJoinedByATransition(string command)
        {
            string output = StartTests.RunThroughHost(command, Model("hvac012-sizes.xml"));
            Assert.Contains("added FamilyInstance", output);
            Assert.DoesNotContain("deleted Duct", output);
            // A 400 x 200 and a Ø300 duct in line along Y on Level 2 (hvac012-tydf.xml): the type's rectangular-to-round transition.
            Assert.Contains("added FamilyInstance 100002 \"Rectangular to Round\" at (0, 2500, 7000)", StartTests.RunThroughHost(command, Model("hvac012-tydf.xml")));
        }

        /// <summary>Ducts side by side at two heights, their ends across from each other (hvac012-heights.xml): a link from 101's
        /// end across and down to 102's end, joined there by an elbow (a tee at a run's end failed, 生成三通失败).</summary>
        [Fact]
        public void DuctsAtTwoHeightsWithTheirEndsAcrossAreJoinedByElbows()
        {
            Assert.Contains("added FamilyInstance 100004 at (0, 1500, 2000)", StartTests.RunThroughHost("HYDuctSomeConnect", Model("hvac012-heights.xml")));
        }

        /// <summary>Round ducts side by side, their ends across from each other (hvac012-side.xml): a link across, joined
        /// to each duct's end by an elbow.</summary>
        [Fact]
        public void RoundDuctsSideBySideWithTheirEndsAcrossAreJoinedByElbows()
        {
            Assert.Contains("added FamilyInstance 100003 \"Standard\" at (0, 1500, 3000)", StartTests.RunThroughHost("HYDuctSomeConnect", Model("hvac012-side.xml")));
        }

        /// <summary>A run reducing across a crossing and a branch in two pieces, picked run, branch, branch, run
        /// (hvac012-cross.xml): the branch pieces are merged and a cross joins the run's two ducts and the branch.</summary>
        [Fact]
        public void ARunReducingAcrossACrossingAndABranchInTwoPiecesGetACross()
        {
            Assert.Contains("added FamilyInstance 100003 \"Standard\" at (0, 0, 3000)", StartTests.RunThroughHost("HYDuctSomeConnect", Model("hvac012-cross.xml")));
        }

        [Theory]
        [InlineData("HYElbowFittingConnect", "弯头")]
        [InlineData("HYTYDFFittingConnect", "同心渐缩管")]
        [InlineData("WelviVioHVACDuct.dll:WelviVio.HVAC.HYTeeFittingConnect", "三通")]
        [InlineData("WelviVioHVACDuct.dll:WelviVio.HVAC.HYCrossFittingConnect", "四通")]
        [InlineData("WelviVioHVACDuct.dll:WelviVio.HVAC.HYTakeOffFittingConnect", "斜接")]
        [InlineData("WelviVioHVACDuct.dll:WelviVio.HVAC.HYTransitionFittingConnect", "变径")]
        [InlineData("WelviVioHVACDuct.dll:WelviVio.HVAC.HYLHWFittingConnect", "弯头")]
        public void FittingJoinsAskTheFamilyLibraryForTheirFittingFirst(string command, string category)
        {
            string output = StartTests.RunThroughHost(command, Model("hvac012-elbow.xml"));
            Assert.Contains("dialog \"布置风管管件-" + category + "\" (WelviVio.HVAC.LayDuctFittingForms) closed by the host", output);
            Assert.Contains(": Cancelled", output);
            Assert.DoesNotContain("FamilyInstance", output);
        }

        [Theory]
        [InlineData("HYDuctFittingConnectSpider")]
        [InlineData("HYDuctSomeConnectSpider")]
        [InlineData("HYDuctConnectAirrTerminalSpider")]
        [InlineData("HYDuctConnectAirrTerminalByRectangle")]
        [InlineData("WelviVioHVACDuct.dll:WelviVio.HVAC.HYConnectBatchSpider")]
        public void LicensedJoinsStopAtTheirLicenceCheck(string command)
        {
            string output = StartTests.RunThroughHost(command, Model("hvac012-elbow.xml"));
            Assert.Contains("stopped: FileNotFoundException", output);
            Assert.Contains("(WPF does not run under Mono)", output);
        }

        [Fact]
        public void HYDuctConnectSetOpensTheFittingTypeDialog()
        {
            string output = StartTests.RunThroughHost("HYDuctConnectSet", Model("hvac012-elbow.xml"));
            Assert.Contains("(WelviVio.HVAC.DuctFittingSetForm) closed by the host", output);
            Assert.Contains("HYDuctConnectSet: Succeeded", output);
        }

        // Duct to terminal: a duct ending 500 mm short of an air terminal 600 mm below it (hvac012-terminal.xml).

        [Fact]
        public void HYDuctConnectAirrTerminalRunsADuctDownToTheTerminalThroughAnElbow()
        {
            var data = Open("hvac012-terminal.xml");
            var dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, Run(new HYDuctConnectAirrTerminal(), data, dialogs, "管尺寸连接"));
            var doc = VelbeNexJobs.Doc(data);
            Assert.Contains("管尺寸连接", dialogs);
            Assert.Equal(2, VelbeNexJobs.All<Duct>(doc).Count);
            Assert.Single(Fittings(doc));
        }

        [Fact]
        public void HYDuctConnectAirrTerminalRefusesARoundTerminalOnARectangularDuct()
        {
            var data = Open("hvac012-terminal.xml", "<pick ids=\"101\" x=\"2800\" y=\"0\" z=\"3000\"/><pick ids=\"202\"/>");
            var dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, Run(new HYDuctConnectAirrTerminal(), data, dialogs, "管尺寸连接"));
            var doc = VelbeNexJobs.Doc(data);
            Assert.DoesNotContain("管尺寸连接", dialogs);
            Assert.Single(VelbeNexJobs.All<Duct>(doc));
            Assert.Empty(Fittings(doc));
        }

        /// <summary>
        /// The panel's other ways take effect from the next pick (here after a refused one): the on-duct way (自身开口)
        /// with no take-off family in the model fails, and its pass is undone whole (hvac012-under.xml).
        /// </summary>
        [Fact]
        public void HYDuctConnectAirrTerminalOnDuctWayWithoutItsTakeOffFamilyLeavesTheDuctAsItWas()
        {
            var data = Open("hvac012-under.xml", "<pick ids=\"101\" x=\"0\" y=\"1000\" z=\"2800\"/><pick ids=\"202\"/><pick ids=\"102\" x=\"1000\" y=\"1000\" z=\"2800\"/><pick ids=\"202\"/>");
            Assert.Equal(Result.Failed, Run(new HYDuctConnectAirrTerminal(), data, new List<string>(), "自身开口"));
            var doc = VelbeNexJobs.Doc(data);
            Assert.Equal(2, ((Duct)doc.GetElement(new ElementId(102))).ConnectorManager.Connectors.Size);
            Assert.Empty(Fittings(doc));
        }

        /// <summary>The take-off way (侧接) runs a Ø250 duct from the round duct down to the round terminal under it (hvac012-under.xml);
        /// aligned left (左对齐), the riser is not moved along its own axis (its foot was left 75 mm over the terminal). To a
        /// terminal beside a Ø400 duct at 6300 on Level 2 (hvac012-beside.xml; picked twice, the way taking effect from the
        /// next pick), the leg back to the duct is on the duct's level, its top lined up with the duct's at 6500 (it was made
        /// with no level and ended at 2875). HYDuctConnectAirrTerminalByRectangle, past its licence check through its panel (btnFittingStyle), joins the
        /// boxed terminal nearest the duct's end (hvac012-boxed.xml; the duct's near and far ends were one end, so it joined none).</summary>
        [Fact]
        public void HYDuctConnectAirrTerminalTakeOffWayJoinsARoundTerminalUnderARoundDuct()
        {
            var data = Open("hvac012-under.xml", "<pick ids=\"101\" x=\"0\" y=\"1000\" z=\"2800\"/><pick ids=\"202\"/><pick ids=\"101\" x=\"0\" y=\"2000\" z=\"2800\"/><pick ids=\"201\"/>");
            Assert.Equal(Result.Succeeded, Run(new HYDuctConnectAirrTerminal(), data, new List<string>(), "侧接", "管尺寸连接", "左对齐"));
            var doc = VelbeNexJobs.Doc(data);
            var branch = VelbeNexJobs.All<Duct>(doc).Single(d => d.Id.IntegerValue > 200);
            var line = (Line)((LocationCurve)branch.Location).Curve;
            Assert.Equal(new[] { 0.0, 2500, 2800, 0, 2500, 2200, 250 }, new[] { line.GetEndPoint(0).X, line.GetEndPoint(0).Y, line.GetEndPoint(0).Z, line.GetEndPoint(1).X, line.GetEndPoint(1).Y, line.GetEndPoint(1).Z, branch.Diameter }.Select(VelbeNexJobs.Mm));
            Assert.True(Joined(branch));
            Assert.Single(Fittings(doc));
            data = Open("hvac012-beside.xml", "<pick ids=\"101\" x=\"0\" y=\"2500\" z=\"6300\"/><pick ids=\"201\"/><pick ids=\"101\" x=\"0\" y=\"2500\" z=\"6300\"/><pick ids=\"201\"/>");
            Run(new HYDuctConnectAirrTerminal(), data, new List<string>(), "侧接", "管尺寸连接", "左对齐");
            Assert.Contains(6375.0, VelbeNexJobs.All<Duct>(VelbeNexJobs.Doc(data)).Select(d => VelbeNexJobs.Mm(((LocationCurve)d.Location).Curve.GetEndPoint(1).Z)));
            Assert.True(Joined(doc = Boxed("btnFittingStyle", "<pick ids=\"101 201 202 203 204\"/><pick ids=\"101\" x=\"0\" y=\"0\" z=\"2800\"/>"), 204));
            // The end's elbow is for a terminal within a duct width (400) of it: 204, 300 mm from the far end, not 202, 1000 mm in
            // (metres were compared with feet, and the duct's first metre was cut away).
            Assert.Equal(new[] { 0.0, 4700 }, new[] { 0, 1 }.Select(i => VelbeNexJobs.Mm(((LocationCurve)doc.GetElement(new ElementId(101)).Location).Curve.GetEndPoint(i).Y)));
            // On-duct (自身开口): the box takes the rectangular duct and terminal (its filter compared their shapes with "矩形", taking none).
            Assert.True(Joined(Boxed("btnOnDuctStyle", "<pick ids=\"102 205\"/>"), 205));
            // Two flexible runs in one pass (外连外圈): the end terminal's and the one beside the duct's; the second type lookup read the
            // first flexible duct's type parameter (an element id) as a string and threw, shown in a message box.
            Assert.Equal(2, VelbeNexJobs.All<FlexDuct>(Boxed("btnFittingStyle", "<pick ids=\"101 204 206\"/><pick ids=\"101\" x=\"0\" y=\"0\" z=\"2800\"/>")).Count);
        }

        /// <summary>HYDuctConnectAirrTerminalByRectangle past its licence check, as its code goes on (hvac012-boxed.xml): its panel
        /// shown, a style clicked, one pass of its loop with the boxed picks.</summary>
        private static Document Boxed(string style, string picks)
        {
            if (HYDuctConnectAirrTerminalByRectangle.hWndRevit == null) HYDuctConnectAirrTerminalByRectangle.hWndRevit = new WelviVio.LIB.HYWindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
            var data = Open("hvac012-boxed.xml", picks);
            var doc = VelbeNexJobs.Doc(data);
            var sel = data.Application.ActiveUIDocument.Selection;
            var check = new RectangleConnTerminalCheck();
            using (var panel = new BatchConnTerminalForm())
            using (var pass = new Transaction(doc, "长方形管道批量连接风口"))
            using (var boxes = new System.Windows.Forms.Timer { Interval = 500 })
            {
                // A message box the pass shows is closed, as the host does.
                boxes.Tick += (sender, e) => System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f != panel).ToList().ForEach(f => f.Close());
                boxes.Start();
                panel.Show();
                ((System.Windows.Forms.Button)panel.Controls.Find(style, true)[0]).PerformClick();
                pass.Start();
                Duct duct = null; var ducts = new List<Duct>(); List<FamilyInstance> terminals = null; XYZ point = null; var noConn = new List<FamilyInstance>();
                if (panel.BatchConnStyle == BatchConnTerminalForm.ConnStyle.Fitting && check.SelectBatchConnElementSet(sel, ref duct, ref terminals, ref point, false) == "")
                    new HYDuctConnectUtil().BatchConnTerminalByFitting(duct, terminals, point, check.GetDuctConnectType(duct), panel.TerminalConnType, panel.AlignType);
                if (panel.BatchConnStyle == BatchConnTerminalForm.ConnStyle.OnDuct && check.SelectBatchConnElementSet(sel, ref ducts, ref terminals) == "")
                    foreach (var group in check.GroupDuctsAndTerminals(ducts, terminals, ref noConn, true)) check.BatchConnCloseTerminal(group.Key, group.Value);
                pass.Commit();
                panel.Close();
            }
            return doc;
        }

        [Fact]
        public void HYDuctConnectAirrTerminalElbowRunsADuctDownToTheTerminalThroughAnElbow()
        {
            string output = StartTests.RunThroughHost("HYDuctConnectAirrTerminalElbow", Model("hvac012-terminal.xml"));
            Assert.Contains("HYDuctConnectAirrTerminalElbow: Succeeded", output);
            Assert.Contains("  Duct: 2", output);
            Assert.Contains("  FamilyInstance: 3", output);
        }

        // Duct to equipment: an air handler's outlet and a duct 1 m from it (hvac012-equipment.xml).

        [Fact]
        public void HYDuctConnectEquimentBatchJoinsTheDuctToTheEquipmentOutlet()
        {
            var data = Open("hvac012-equipment.xml");
            var dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, Run(new HYDuctConnectEquimentBatch(), data, dialogs, "弹性接头"));
            var doc = VelbeNexJobs.Doc(data);
            Assert.True(Joined(VelbeNexJobs.All<Duct>(doc).Single()));
            var outlet = ((FamilyInstance)doc.GetElement(new ElementId(201))).MEPModel.ConnectorManager.Connectors.Cast<Connector>().Single();
            Assert.True(outlet.IsConnected);
        }

        [Fact]
        public void HYDuctConnectEquimentBatchEndsWhenTheFlexibleJointDialogIsClosed()
        {
            string output = StartTests.RunThroughHost("HYDuctConnectEquimentBatch", Model("hvac012-equipment.xml"));
            Assert.Contains("(WelviVio.HVAC.UseFlexConnect) closed by the host", output);
            Assert.Contains("HYDuctConnectEquimentBatch: Cancelled", output);
        }

        [Fact]
        public void HYDuctConnectEquimentBatchExtendsTheDuctToAnOutletOfItsSizeAndHeight()
        {
            string output = StartTests.RunThroughHost("HYDuctConnectEquimentBatch", Model("hvac012-sizes.xml"), "<picks><pick ids=\"201 103\"/></picks>", System.Windows.Forms.DialogResult.OK);
            Assert.Contains("changed Duct 103 (4000, 5000, 3000) - (500, 5000, 3000)", output);
            Assert.DoesNotContain("added", output);
        }

        /// <summary>022's elbow pair (L-shape), tee and cross joins place a probe fitting at the origin to read its connectors; a join
        /// failing after its sub-transaction started (here the two ducts of the pair one and the same; the tee's and cross's ducts
        /// not meeting as such joins need) leaves none behind (deleted inside the sub-transaction, the rollback put it back).</summary>
        [Fact]
        public void FailedElbowPairTeeAndCrossJoinsLeaveNoProbeFitting()
        {
            var doc = VelbeNexJobs.Doc(Open("hvac012-elbow.xml"));
            Duct run = (Duct)doc.GetElement(new ElementId(101)), branch = (Duct)doc.GetElement(new ElementId(102));
            var elbow = (FamilySymbol)doc.GetElement(new ElementId(31));
            var connect = new HYDuctConnect();
            XYZ a = new XYZ(1, 0, 10), b = new XYZ(10, 5, 10);
            using (var t = new Transaction(doc, "joins"))
            {
                t.Start();
                Assert.ThrowsAny<System.Exception>(() => connect.NewLHWFitting(new List<Duct> { run, run }, true, elbow));
                Assert.ThrowsAny<System.Exception>(() => connect.NewTeeFitting(new List<Duct> { run, branch, run }, new List<XYZ> { a, b, a }, elbow));
                Assert.ThrowsAny<System.Exception>(() => connect.NewCrossFitting(new List<Duct> { run, branch, branch, run }, new List<XYZ> { a, b, b, a }, elbow));
                Assert.Empty(Fittings(doc));
                t.Commit();
            }
        }
    }
}
