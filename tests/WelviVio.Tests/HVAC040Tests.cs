using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using WelviVio.HVAC;
using WelviVio.HVAC.Prefab;
using WelviVio.HVAC.Prefab.MachiningCount;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// 040_WelviVioHVAC: its commands through the host on a riser and a horizontal pipe.
    /// </summary>
    public class HVAC040Tests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "hvac040-riser.xml");
        private static readonly string Pipes = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "hvac040-pipes.xml");

        [Fact]
        public void HYPipeFittingConnJoinsTheMainAndTheBranchByTheStyleOfItsWindow()
        {
            // The window's first style (elbow) and the pipe type's first elbow rule.
            string output = StartTests.RunThroughHost("WelviVio.HVAC.HYPipeFittingConn", Pipes);
            Assert.Contains("HYPipeFittingConn: Succeeded", output);
            Assert.Contains("FamilyInstance: 1", output);
        }

        [Fact]
        public void HYPipeSomeConnectJoinsThePickedPipesByAnElbow()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.HYPipeSomeConnect", Pipes, "<picks><pick ids=\"201 202\"/></picks>");
            Assert.Contains("HYPipeSomeConnect: Succeeded", output);
            Assert.Contains("FamilyInstance: 1", output);
            // Four picked: unequal branches (the first and last) and a main in two pieces, made one: a cross where they meet (none was made).
            Assert.Contains("added FamilyInstance 100002 \"Standard\" at (0, 3000, 6000)", StartTests.RunThroughHost("WelviVio.HVAC.HYPipeSomeConnect", Model040("cross-unequal")));
        }

        [Fact]
        public void HYTakeOffFittingConnectTakesTheBranchOffTheMain()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.HYTakeOffFittingConnect", Pipes,
                "<picks><pick ids=\"201\" x=\"2500\" y=\"0\" z=\"3000\"/><pick ids=\"203\" x=\"2500\" y=\"2000\" z=\"3000\"/></picks>");
            Assert.Contains("HYTakeOffFittingConnect: Succeeded", output);
            Assert.Contains("at (2500, 0, 3000)", output);
            Assert.Contains("Pipe: 4", output);
            // A branch at 45° to the main: drawn on to where its line meets it, the tap there (it stopped 500 mm short).
            Assert.Matches("changed Pipe 202 \\(0, 5000, 6500\\) - \\(2000, 7000, 6500\\).*\n.*FamilyInstance 100001 \"Standard\" at \\(2000, 7000, 6500\\)",
                StartTests.RunThroughHost("WelviVio.HVAC.HYTakeOffFittingConnect", Model040("takeoff-angled")));
        }

        [Theory]
        [InlineData("HYPipeElbowConnect", "管件布置 - 弯头")]
        [InlineData("HYTeeFittingConnect", "管件布置 - 三通")]
        [InlineData("HYCrossFittingConnect", "管件布置 - 四通管件")]
        [InlineData("HYTransitionFittingConnect", "管件布置 - 过渡件")]
        [InlineData("HYLHWFittingConnect", "管件布置 - L型三通管件")]
        public void TheFittingJoinsAskForTheFittingAndStopWhenItsWindowIsClosed(string command, string title)
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC." + command, Pipes);
            Assert.Contains("dialog \"" + title + "\"", output);
            Assert.Contains(command + ": Cancelled", output);
            Assert.DoesNotContain("FamilyInstance", output);
        }

        [Fact]
        public void PipeRoundBeamAsksForItsOffsetAndChangesNothingWhenClosed()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.PipeRoundBeam", Pipes,
                "<picks><pick ids=\"201\" x=\"1000\" y=\"0\" z=\"3000\"/><pick x=\"1000\" y=\"0\" z=\"3000\"/><pick x=\"2000\" y=\"0\" z=\"3000\"/></picks>", System.Windows.Forms.DialogResult.OK);
            // The shipped settings have no custom angle: its OK throws.
            Assert.Contains("ThreadExceptionDialog) answered OK by the host: FormatException", output);
            Assert.Contains("(WelviVio.HVAC.PipeRoundBeamForm) closed by the host", output);
            Assert.Contains("Pipe: 4", output);
            Assert.DoesNotContain("FamilyInstance", output);

            // Behind its window, as its OK calls SoldeDex.PipeRoundBeam: pipe 202 (along Y), one point past its end, in either order:
            // the piece on the far side is kept, the rest lifted 500 (the sides were told by X alone: 202 was deleted, the piece under the lift kept).
            Func<bool, bool> keeps = reversed =>
            {
                Document doc = ModelFile.Load(Pipes);
                var pipe = (Pipe)doc.GetElement(new ElementId(202));
                var points = new List<XYZ> { new XYZ(6000, 6000, 3000) / 304.8, new XYZ(6000, 2000, 3000) / 304.8 };
                if (reversed) points.Reverse();
                new Transaction(doc, "beam").Start();
                new SoldeDex().PipeRoundBeam(new List<Pipe> { pipe, pipe }, points, 500 / 304.8, Math.PI / 4, new List<ElementId>());
                return doc.GetElement(new ElementId(202)) is Pipe kept && ((LocationCurve)kept.Location).Curve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(6000, 2000, 3000) / 304.8);
            };
            Assert.True(keeps(false) && keeps(true));
        }

        private static readonly string Sprinklers = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "hvac040-sprinklers.xml");

        [Fact]
        public void SoldeDexHSprinklersTeeDropsABranchFromATeeOnTheMainToTheSprinkler()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.SoldeDexHSprinklersTee", Sprinklers);
            Assert.Contains("SoldeDexHSprinklersTee: Succeeded", output);
            // The main split at the tee, and the drop down to the sprinkler's connector.
            Assert.Contains("added Pipe 100004 (2000, 0, 3000) - (2000, 0, 2600)", output);
            Assert.Contains("Pipe: 5", output);

            string beyond = StartTests.RunThroughHost("WelviVio.HVAC.SoldeDexHSprinklersTee", Sprinklers, "<picks><pick ids=\"201\"/><pick ids=\"403\"/></picks>");
            Assert.Contains("管管连接失败", beyond);
        }

        [Fact]
        public void SoldeDexHSprinklersTakeOffDropsABranchFromATakeOffOnTheMain()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.SoldeDexHSprinklersTakeOff", Sprinklers);
            Assert.Contains("SoldeDexHSprinklersTakeOff: Succeeded", output);
            Assert.Contains("added Pipe 100004 (2000, 0, 3000) - (2000, 0, 2600)", output);
            Assert.Contains("Pipe: 4", output);
        }

        [Fact]
        public void HYCheckAllSprinklersCountsTheSprinklersNotConnected()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.HYCheckAllSprinklers", Sprinklers);
            Assert.Contains("检查结果：共选中5个喷淋头需要处理", output);
            Assert.Contains("HYCheckAllSprinklers: Succeeded", output);
        }

        [Theory]
        [InlineData("SoldeDexFireHydrantBatch")]
        [InlineData("HYConnectBatchSpider")]
        [InlineData("HYPipeFittingConnSpider")]
        [InlineData("HYPipeSomeConnectSpider")]
        [InlineData("PipeAutoConnect.CmdPipeAutoConnect")]
        [InlineData("AutoNumber")]
        [InlineData("ConnectRadiatorBath")]
        [InlineData("SoldeDexEquipmentBatch")]
        [InlineData("SoldeDexHSprinklersByRectangle")]
        [InlineData("HengLianLiPipeNewSpider")]
        public void TheseStopAtTheirLicenceCheck(string command)
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC." + command, Pipes);
            Assert.Matches("(stopped: .*WPF does not run under Mono|: Failed)", output);
            Assert.DoesNotContain("FamilyInstance", output);
        }

        [Fact]
        public void HengLiXiuJianCutsRiserAndPipeBackToTheirMeetingAndJoinsThemByAnElbow()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.HengLiXiuJian", Model);
            Assert.Contains("HengLiXiuJian: Succeeded", output);
            Assert.Contains("changed Pipe 102 (4000, 0, 3000) - (0, 0, 3000)", output);
            Assert.Contains("Pipe: 2", output);
            Assert.Contains("FamilyInstance: 1", output);
        }

        [Fact]
        public void HengLianLiPipeNewSplitsTheRiserAndJoinsTheBranchByATee()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.HengLianLiPipeNew", Model);
            Assert.Contains("HengLianLiPipeNew: Succeeded", output);
            // The riser in two where the branch meets it, and the tee type the window names.
            Assert.Contains("Pipe: 3", output);
            Assert.Contains("FamilyInstance: 1", output);
        }

        [Fact]
        public void HengLiXiuJianSpiderStopsAtItsLicenceCheck()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.HengLiXiuJianSpider", Model);
            // Refused (Failed), or stopped by the check's WPF message box under Mono; nothing joined.
            Assert.Matches("HengLiXiuJianSpider( stopped|: Failed)", output);
            Assert.DoesNotContain("FamilyInstance", output);
        }

        [Fact]
        public void PumpValveSetOpensThePumpValveSettings()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.PumpValveSet", Model);
            Assert.Contains("(WelviVio.HVAC.PumpCoilSettingForm) closed by the host", output);
            Assert.Contains("PumpValveSet: Succeeded", output);
        }

        [Fact]
        public void CmdMachiningCountStopsAtItsLicenceCheck()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.Prefab.MachiningCount.CmdMachiningCount", Model);
            Assert.Matches("CmdMachiningCount( stopped|: Failed)", output);
        }

        private static string Model040(string name) => Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "hvac040-" + name + ".xml");

        /// <summary>A level pipe and one 1 m above rising away from it: both drawn to the corner (the sloped one on its slope), a riser between, an elbow at each end.</summary>
        [Theory]
        [InlineData("HYConnectSlop", "<picks><pick ids=\"201 202\"/></picks>")]
        [InlineData("HYConnectSlopSpider", "<picks><pick ids=\"201\"/><pick ids=\"202\"/></picks>")]
        public void TheSlopedJoinsRiseFromOnePipeToTheOtherWithAnElbowAtEachEnd(string command, string picks)
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC." + command, Model040("slope"), picks);
            Assert.Contains("added Pipe 100002 (6000, 0, 3000) - (6000, 0, 3975)", output);
            Assert.Contains("FamilyInstance: 2", output);

            // Falling away from the corner, it meets the riser at 88.6°: both drawn back from the corner, a piece across it.
            string falling = StartTests.RunThroughHost("WelviVio.HVAC." + command, Model040("slope-falling"), picks);
            Assert.Contains("added Pipe 100004 (6000, 0, 4025) - (6000, 100, 4122.5)", falling);
            // A pipe selected beforehand with an element of another kind (the level): that one is passed over (taken as a null pipe, it threw).
            string selected = StartTests.RunThroughHost("WelviVio.HVAC." + command, Model040("slope"), "<selection ids=\"201 11\"/>" + picks);
            Assert.DoesNotContain("Object reference", selected);
            Assert.Contains("added Pipe 100002 (6000, 0, 3000) - (6000, 0, 3975)", selected);
        }

        [Fact]
        public void SoldeDexSprinklersElbowDropsFromThePipesEndToTheSprinklerByAnElbow()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.SoldeDexSprinklersElbow", Sprinklers,
                "<picks><pick ids=\"201\" x=\"100\" y=\"0\" z=\"3000\"/><pick ids=\"403\"/></picks>");
            Assert.Contains("added Pipe 100004 (-500, 0, 2950) - (-500, 0, 2600)", output);
            Assert.Contains("added FamilyInstance 100005 \"Standard\" at (-500, 0, 3000)", output);
            Assert.DoesNotContain("管管连接失败", output);
        }

        /// <summary>Two sidewall heads facing the main from both sides get a cross; heads that don't both meet it are an error.</summary>
        [Fact]
        public void SoldeDexHSprinklersCrossJoinsTwoFacingHeadsByACrossOnTheMain()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.SoldeDexHSprinklersCross", Sprinklers,
                "<picks><pick ids=\"201\"/><pick ids=\"404\"/><pick ids=\"405\"/></picks>");
            Assert.Contains("added Pipe 100006 (3500, 0, 3000) - (5000, 0, 3000)", output);
            Assert.Contains("added FamilyInstance 100007 \"Standard\" at (3500, 0, 3000)", output);

            string apart = StartTests.RunThroughHost("WelviVio.HVAC.SoldeDexHSprinklersCross", Sprinklers,
                "<picks><pick ids=\"201\"/><pick ids=\"401\"/><pick ids=\"402\"/></picks>");
            Assert.Contains("操作失败", apart);
            Assert.DoesNotContain("added", apart);
        }

        [Fact]
        public void SoldeDexHSprinklersBranchLaysAMainOverTheHeadsAndDropsToEach()
        {
            // The main 1.5 ft over the highest head, whichever is picked last (402 is lower).
            string output = StartTests.RunThroughHost("WelviVio.HVAC.SoldeDexHSprinklersBranch", Sprinklers, "<picks><pick ids=\"401 403 402\"/></picks>");
            Assert.Contains("RBS_OFFSET_PARAM=2957.2 mm", output);
            Assert.Contains("RBS_PIPE_DIAMETER_PARAM=100 mm", output);
            Assert.Contains("Pipe: 8", output);
            Assert.DoesNotContain("操作失败", output);

            // Heads all below 0 (hvac040-sprinklers-low.xml): 1.5 ft over the highest, -1100.
            Assert.Contains("RBS_OFFSET_PARAM=-642.8 mm", StartTests.RunThroughHost("WelviVio.HVAC.SoldeDexHSprinklersBranch", Model040("sprinklers-low")));
        }

        [Fact]
        public void SoldeDexBranchPipeJoinsTheBranchToTheMainByATee()
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC.SoldeDexBranchPipe", Pipes, "<picks><pick ids=\"201\"/><pick ids=\"203\"/></picks>");
            Assert.Contains("changed Pipe 201 (0, 0, 3000) - (2500, 0, 3000)", output);
            Assert.Contains("FamilyInstance: 1", output);
            Assert.DoesNotContain("操作失败", output);

            // A branch below the main, whose line doesn't meet it: the main split at the foot across, a tee.
            string apart = StartTests.RunThroughHost("WelviVio.HVAC.SoldeDexBranchPipe", Pipes, "<picks><pick ids=\"201\"/><pick ids=\"204\"/></picks>");
            Assert.Contains("changed Pipe 201 (0, 0, 3000) - (3500, 0, 3000)", apart);
            Assert.Contains("FamilyInstance: 1", apart);
        }

        /// <summary>A box pick of a pipe and a pump whose inlet faces down 150 above its end: a stub up to the inlet and an elbow; above its middle, the pipe split there and a tee.</summary>
        [Theory]
        [InlineData("SoldeDexWaterPumpBatch")]
        [InlineData("SoldeDexWaterTanksBatch")]
        public void ThePumpAndTankBatchesJoinThePipeToTheEquipmentsInlet(string command)
        {
            string output = StartTests.RunThroughHost("WelviVio.HVAC." + command, Model040("pump"));
            Assert.Contains("added Pipe 100003 (2500, 0, 3000) - (2500, 0, 3150)", output);
            Assert.Contains("FamilyInstance: 3", output);
            Assert.DoesNotContain("请选择两个管道", output);

            string middle = StartTests.RunThroughHost("WelviVio.HVAC." + command, Model040("pump"), "<picks><pick ids=\"201 402\"/></picks>");
            Assert.Contains("changed Pipe 201 (0, 0, 3000) - (1250, 0, 3000)", middle);
            Assert.Contains("FamilyInstance: 3", middle);
        }

        /// <summary>Behind SoldeDexFireHydrantBatch's licence check: the hydrant's side inlet, facing a riser 500 mm behind it, joined to it (侧接).</summary>
        [Fact]
        public void TheHydrantsSideInletJoinsTheRiserBehindItByATee()
        {
            Document doc = ModelFile.Load(Model040("hydrant"));
            using (var t = new Transaction(doc, "hydrant"))
            {
                t.Start();
                Assert.True(new ConnFireHydrant((FamilyInstance)doc.GetElement(new ElementId(401)), new List<Pipe> { (Pipe)doc.GetElement(new ElementId(201)) }).ConnectHydrant("侧接"));
                t.Commit();
            }
            // The 65 mm stub from the inlet (1700, 500, 1100) reaches the riser, where it is split and teed.
            Curve stub = ((LocationCurve)new FilteredElementCollector(doc).OfClass(typeof(Pipe)).Cast<Pipe>().Single(p => Math.Abs(p.Diameter * 304.8 - 65) < 0.1).Location).Curve;
            Assert.True(stub.GetEndPoint(1).IsAlmostEqualTo(new XYZ(1700, 1000, 1100) / 304.8), (stub.GetEndPoint(1) * 304.8).ToString());
        }

        /// <summary>Behind CmdPipeAutoConnect's licence check, its pipe join (DealAutoConnectPipe → RiserAutoConnectUtil, 90°) on
        /// hvac040-riser-auto.xml: a branch meeting the riser at its middle splits it there, both pieces kept, a tee; a branch
        /// 300 mm beside it: the riser split at the branch's height, a link across to the branch's line, a tee and an elbow.</summary>
        [Fact]
        public void TheAutoConnectJoinsBranchesToTheRiser()
        {
            Func<int, Document> join = id =>
            {
                Document doc = ModelFile.Load(Model040("riser-auto"));
                new Transaction(doc, "auto").Start();
                Assert.True(new WelviVio.HVAC.RiserAutoConnectUtils.RiserAutoConnectUtil(new List<MEPCurve> { (MEPCurve)doc.GetElement(new ElementId(101)), (MEPCurve)doc.GetElement(new ElementId(id)) }).AutoConnectRiser());
                return doc;
            };
            // Split at its middle: the upper piece was lost (both pieces took the lower half).
            Assert.Contains(VelbeNexJobs.All<Pipe>(join(102)), p => ((LocationCurve)p.Location).Curve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(0, 0, 9000) / 304.8));
            // Beside it: the tee on the riser at 5000 (it took the branch's line for the riser's, the riser slanted to it).
            Assert.Contains(VelbeNexJobs.All<FamilyInstance>(join(103)), f => ((MechanicalFitting)f.MEPModel).PartType == PartType.Tee && ((LocationPoint)f.Location).Point.IsAlmostEqualTo(new XYZ(0, 0, 5000) / 304.8));
        }

        /// <summary>Behind AutoNumber's licence check: numbering a system by its pipe (201) tags each pipe with the pipe number tag type.</summary>
        [Fact]
        public void TheNumberingTagsThePipesWithTheirNumberTagType()
        {
            var data = new ExternalCommandData(new UIApplication(ModelFile.Load(Model040("numbering"))));
            Document doc = data.Application.ActiveUIDocument.Document;
            new SplitPipeOperation(doc, data.Application.ActiveUIDocument, data.Application, data).setNum(true);
            IndependentTag tag = new FilteredElementCollector(doc).OfClass(typeof(IndependentTag)).Cast<IndependentTag>().Single(t => t.TaggedLocalElementId.IntegerValue == 201);
            Assert.Equal(61, tag.GetTypeId().IntegerValue);
        }

        /// <summary>SplitPipeOperation's split (no command reaches it) of a 4 km pipe at the form's empty spacing (3 km: cut at its
        /// middle) with the union the form finds: the pipe type's union rule is the coupling again (the coupling's was removed).</summary>
        [Fact]
        public void SplittingAPipeLeavesItsTypesUnionRuleAsItWas()
        {
            var data = new ExternalCommandData(new UIApplication(ModelFile.Load(Model040("split"))));
            Document doc = data.Application.ActiveUIDocument.Document;
            var frm = new FrmSplitPipe(doc) { SectionType = SectionType.Project };
            new SplitPipeOperation(doc, data.Application.ActiveUIDocument, data.Application, data).SplitLinePipe(doc.GetElement(new ElementId(201)), frm, new Transaction(doc, "split"));
            Assert.Equal(2, VelbeNexJobs.All<Pipe>(doc).Count);
            RoutingPreferenceManager rules = ((PipeType)doc.GetElement(new ElementId(21))).RoutingPreferenceManager;
            Assert.Equal(new[] { 33 }, Enumerable.Range(0, rules.GetNumberOfRules(RoutingPreferenceRuleGroupType.Unions)).Select(i => rules.GetRule(RoutingPreferenceRuleGroupType.Unions, i).MEPPartId.IntegerValue));
        }

        /// <summary>Behind CmdMachiningCount's licence check: pipes 201 and 202 numbered L1-1 and L1-2 by statistics tags, the
        /// count window's pipe systems (all ticked) exported to its .xls: a row per number, with the pipe's length.</summary>
        [Fact]
        public void TheMachiningCountExportsARowPerNumber()
        {
            Document doc = ModelFile.Load(Pipes);
            var parts = new List<MachiningData>();
            foreach (int id in new[] { 201, 202 })
            {
                Element pipe = doc.GetElement(new ElementId(id));
                IndependentTag.Create(doc, doc.ActiveView.Id, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, XYZ.Zero).Name = "统计管道标记";
                pipe.get_Parameter(BuiltInParameter.ALL_MODEL_MARK).Set("L1-" + (id - 200));
                parts.Add(new MachiningData(pipe));
            }
            string file = Path.Combine(Path.GetTempPath(), "machining-" + Guid.NewGuid().ToString("N") + ".xls");
            var form = new FrmMachiningCount(new MachiningGroupData(parts));
            // Its 确定 pressed as it opens, as the command reads it after ShowDialog.
            form.Shown += (sender, e) => typeof(FrmMachiningCount).GetMethod("OnOKClicked", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
            Assert.Equal(System.Windows.Forms.DialogResult.OK, form.ShowDialog());
            new ExcelLibxlUtil(file).ExportToExcel("管道", "HVAC040", form.GetOutputExcelData());
            using (var stream = File.OpenRead(file))
            using (var book = new ClosedXML.Excel.XLWorkbook(stream))
            {
                Assert.Equal("L1-2 4000", book.Worksheet(1).Cell(6, 1).GetString() + " " + book.Worksheet(1).Cell(6, 5).GetString());
            }
            // A duct's area, its outside (011's 400 × 200 duct of 6 m: 7.2 m²; it read 0), and a tee's system type, its pipes' (it read 无).
            Assert.Equal(7.2, new MachiningData(ModelFile.Load(Path.Combine(Path.GetDirectoryName(Pipes), "hvac011-mep.xml")).GetElement(new ElementId(111))).Area);
            Assert.Equal("Hot Water Supply", new MachiningData(ModelFile.Load(Model040("numbering")).GetElement(new ElementId(501))).SytemType);
        }

        /// <summary>A combo box of FrmMachiningDrawing (005's HYComboBox), its scales' list, a text typed into its box.</summary>
        [Fact]
        public void TheMachiningDrawingsComboKeepsTextTypedWithAParenthesisOrAmpersand()
        {
            using (var combo = new WelviVio.Controls.HYComboBox())
            {
                combo.AddItem("1:200");
                combo.ComboBoxCtrl().SelectedIndex = 0;
                combo.Text = "1:25 (A&B)";
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // '(' and '&' have the key codes of Down and Up: they opened the list and put its text in the box.
                foreach (char typed in "(&")
                    typeof(System.Windows.Forms.Control).GetMethod("OnKeyPress", flags).Invoke(combo.ComboTextCtrl(), new object[] { new System.Windows.Forms.KeyPressEventArgs(typed) });
                Assert.Equal("1:25 (A&B)", combo.Text);
                // The Down key still does.
                typeof(System.Windows.Forms.Control).GetMethod("OnKeyDown", flags).Invoke(combo.ComboTextCtrl(), new object[] { new System.Windows.Forms.KeyEventArgs(System.Windows.Forms.Keys.Down) });
                Assert.Equal("1:200", combo.Text);
            }
        }

        /// <summary>005's HYComboBox bound by DataSource and DisplayMember, its drop-down button clicked with its box empty.</summary>
        [Fact]
        public void TheComboBoundToADataSourceShowsItsFirstItemsDisplayMember()
        {
            using (var combo = new WelviVio.Controls.HYComboBox())
            {
                combo.BindingContext = new System.Windows.Forms.BindingContext();
                combo.DisplayMember = "Key";
                combo.DataSource = new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>("1:100", 100) };
                combo.ComboTextCtrl().Text = "";
                typeof(WelviVio.Controls.HYComboBox).GetMethod("TextBox_TextChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(combo, new object[] { combo, EventArgs.Empty });
                // It showed the item's type name, "[1:100, 100]".
                Assert.Equal("1:100", combo.Text);
            }
        }

        /// <summary>FrmMachiningDrawing's view boxes, each checked alone: the elevation it names (左视图 gave a front one, 前视图 a back one …).</summary>
        [Fact]
        public void TheMachiningDrawingsViewBoxesGiveTheElevationsTheyName()
        {
            var views = new Dictionary<string, AssemblyDetailViewOrientation>
            {
                { "chkTop", AssemblyDetailViewOrientation.ElevationTop }, { "chkLeft", AssemblyDetailViewOrientation.ElevationLeft },
                { "chkFront", AssemblyDetailViewOrientation.ElevationFront }, { "chkRight", AssemblyDetailViewOrientation.ElevationRight },
                { "chkBack", AssemblyDetailViewOrientation.ElevationBack },
            };
            using (var form = new FrmMachiningDrawing())
            {
                foreach (var view in views)
                {
                    foreach (string box in views.Keys)
                        ((System.Windows.Forms.CheckBox)typeof(FrmMachiningDrawing).GetField(box, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form)).Checked = box == view.Key;
                    Assert.Equal(view.Value.ToString(), string.Join(", ", form.GetNeedCreateView()));
                }
            }
        }

        /// <summary>SoldeDexEquipmentBatch's pipe sift (behind its licence check) on hvac040-pump.xml: pump 401's inlet 150 mm above pipe 201.</summary>
        [Fact]
        public void TheEquipmentBatchDropsPipesFartherThanTheDialogsDistance()
        {
            Func<int, int> kept = distance =>
            {
                Document doc = ModelFile.Load(Model040("pump"));
                var args = new object[] { new List<FamilyInstance> { (FamilyInstance)doc.GetElement(new ElementId(401)) }, new List<Pipe> { (Pipe)doc.GetElement(new ElementId(201)) }, distance };
                typeof(SoldeDexEquipmentBatch).GetMethod("funcInitPipe", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(new SoldeDexEquipmentBatch(), args);
                return ((IList<Pipe>)args[1]).Count;
            };
            // 100 mm: out of range, dropped (it was kept and joined); 600 mm: kept.
            Assert.Equal(0, kept(100));
            Assert.Equal(1, kept(600));
        }
    }
}
