using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using SolsaTo;
using WelviVio.Revit.MEP.Opening;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>033 WelviVio opening commands (WelviVio.Revit.MEP.Opening, SolsaTo) on a wall that a pipe, a duct and a tray cross and a floor a riser crosses.</summary>
    public class OpeningTests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "opening-walls.xml");

        private static ExternalCommandData Open() => new ExternalCommandData(new UIApplication(ModelFile.Load(Model)));

        /// <summary>Runs the command in-process; its file dialog is answered OK with the given file, other modal dialogs are closed.</summary>
        private static Result Run(IExternalCommand command, ExternalCommandData data, string file, out string output)
        {
            string text = null;
            Result result = Answered(file, () => VelbeNexJobs.Run(command, data, out text));
            output = text;
            return result;
        }

        private static T Answered<T>(string file, Func<T> action)
        {
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                    {
                        if (form is ConfigDataXMLSelectForm select)
                        {
                            select.FileName = file;
                            form.DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            form.Close();
                        }
                    }
                };
                timer.Start();
                return action();
            }
        }

        [Fact]
        public void CmdOpeningToDbFindsTheOpeningsWhereThePipeDuctAndTrayCrossTheWallAndTheRiserTheFloor()
        {
            var app = new ShowDlgApp();
            app.OnStartup(new UIControlledApplication());
            string file = Path.Combine(Path.GetTempPath(), "opening-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // Also a round duct of 300 through the floor: its opening is round, of its diameter, 300.
                string roundDuct = "<element id=\"23\" class=\"DuctType\" name=\"Round\" shape=\"Round\"/><element id=\"107\" class=\"Duct\" type=\"23\" level=\"11\" diameter=\"300\"><curve x1=\"1000\" y1=\"4000\" z1=\"1500\" x2=\"1000\" y2=\"4000\" z2=\"5500\"/></element>";
                var data = new ExternalCommandData(new UIApplication(ModelFile.Parse(File.ReadAllText(Model).Replace("<activeView", roundDuct + "<activeView"))));
                var result = Run(new CmdOpeningToDb(), data, file, out _);
                Assert.Equal(Result.Succeeded, result);
                var openings = app.OpeningDetectDialog.OpiningList.OfType<DbWallToBeOpened>().ToList();
                Assert.Equal(new[] { CutType.ePipe, CutType.eDuct, CutType.eBridge }.OrderBy(c => c), openings.Select(o => o.CutType).OrderBy(c => c));
                var floorOpenings = app.OpeningDetectDialog.OpiningList.OfType<DbFloorToBeOpened>().ToList();
                Assert.All(floorOpenings, o => Assert.Equal(105, o.HostId));
                Assert.Equal(new[] { 106, 107 }, floorOpenings.Select(o => o.PipeId).OrderBy(i => i));
                Assert.Equal(300, floorOpenings.Single(o => o.PipeId == 107).SectionParameter.Parameter1);
                // The create window's merge keeps an opening that has no other of its kind (it was dropped).
                Assert.Equal(2, DbOpeningBase.Combine(new DbOpeningBase[] { openings[0], floorOpenings[0] }.ToList(), data.Application, 300, 300, true).Count);
                // The window's edit opens DlgEdit on the selected row (its resources were missing) and then asks for the row's tag anew.
                app.OpeningDetectDialog.dgvOpeningList.Rows[0].Selected = true;
                Answered(file, () => typeof(DlgOpeningDetect).GetMethod("DgvOpeningListDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(app.OpeningDetectDialog, new object[] { null, EventArgs.Empty }));
                Assert.Equal(RequestId.ChangeOpeningStyle, app.OpeningDetectDialog.Request.Take());
            }
            finally
            {
                app.CloseDlgOpeningDetect();
                app.OnShutdown(new UIControlledApplication());
                File.Delete(file);
            }
        }

        /// <summary>Runs detection in-process on the model with the given elements added, then Revit's idling (the detection window's tags).</summary>
        private static ExternalCommandData Detect(ShowDlgApp app, string file, string elements)
        {
            var data = new ExternalCommandData(new UIApplication(ModelFile.Parse(File.ReadAllText(Model).Replace("<activeView", elements + "<activeView"))));
            Assert.Equal(Result.Succeeded, Run(new CmdOpeningToDb(), data, file, out _));
            data.Application.RaiseIdling();
            return data;
        }

        /// <summary>Whether a model line runs from (x1, y1) to (x2, y2) in plan, in millimetres.</summary>
        private static bool HasModelLine(Document doc, double x1, double y1, double x2, double y2) =>
            new FilteredElementCollector(doc).WhereElementIsNotElementType().OfType<ModelCurve>().Select(c => new[] { c.GeometryCurve.GetEndPoint(0) * 304.8, c.GeometryCurve.GetEndPoint(1) * 304.8 })
                .Any(p => Math.Abs(p[0].X - x1) + Math.Abs(p[0].Y - y1) + Math.Abs(p[1].X - x2) + Math.Abs(p[1].Y - y2) < 0.01);

        [Fact]
        public void CmdOpeningToDbTagsARectangularRiserAlongItsSectionAndMergesTwoClosePipesIntoOneOpeningCoveringBoth()
        {
            var app = new ShowDlgApp();
            app.OnStartup(new UIControlledApplication());
            string file = Path.Combine(Path.GetTempPath(), "opening-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // The offer settings as shipped: 50 mm clearance, merged within 300 mm and widened by 300.
                File.Delete(Path.Combine(WelviVio.LIB.Product.UserDataLocation, "自定义开洞配置默认配置.hyconfig"));
                // A 400x200 riser duct through the floor (its width along Y) and a second DN100 pipe 200 mm beside 102 in the wall.
                var data = Detect(app, file, "<element id=\"108\" class=\"Duct\" type=\"22\" level=\"11\" width=\"400\" height=\"200\"><curve x1=\"4000\" y1=\"4000\" z1=\"2000\" x2=\"4000\" y2=\"4000\" z2=\"6000\"/></element>"
                    + "<element id=\"109\" class=\"Pipe\" type=\"21\" level=\"11\" diameter=\"100\"><curve x1=\"1700\" y1=\"-2000\" z1=\"1500\" x2=\"1700\" y2=\"2000\" z2=\"1500\"/></element>"
                    // A second DN100 riser 200 mm beside 106, and the rectangular floor opening family.
                    + "<element id=\"110\" class=\"Pipe\" type=\"21\" level=\"11\" diameter=\"100\"><curve x1=\"2200\" y1=\"4500\" z1=\"1500\" x2=\"2200\" y2=\"4500\" z2=\"5500\"/></element>"
                    + "<element id=\"41\" class=\"FamilySymbol\" category=\"OST_GenericModel\" family=\"Model_RectFloorOpening\" name=\"Model_RectFloorOpening\"><instanceParam name=\"LValue(V)\"/></element>");
                Document doc = data.Application.ActiveUIDocument.Document;
                // The riser's tag is 300 across X and 500 along Y, square to the axes (its section turned 90 degrees, was 90 radians).
                Assert.True(HasModelLine(doc, 3850, 3750, 4150, 3750));
                // Merged: the pipes span 1450-1750 across, so the opening is 300 wide plus 300 each side (was 100 plus 300, 1250-1950).
                Answered(file, () => typeof(DlgOpeningDetect).GetMethod("BtnAutoMergeClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(app.OpeningDetectDialog, new object[] { null, EventArgs.Empty }));
                data.Application.RaiseIdling();
                Assert.True(HasModelLine(doc, 1150, -150, 2050, -150));
                // Submitted and read back, the two risers' merged floor opening is listed (it had no model file name: lost),
                // and placed, its size text is 900 across X (a 300 span plus 300 each side) by 700 (was 700 by 700).
                Answered(file, () => typeof(DlgOpeningDetect).GetMethod("BtnPlayOpeningPlanClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(app.OpeningDetectDialog, new object[] { null, EventArgs.Empty }));
                app.CloseDlgOpeningDetect();
                Run(new CmdCreateOpening(), data, file, out _);
                Assert.Equal("900w×700", app.mDlgCreate.OpiningList.Single(o => o.HostId == 105 && o.PipeId == -1).Create(data.Application).LookupParameter("开洞-尺寸标注").AsString());
                app.CloseDlgCreateOpening();
            }
            finally
            {
                app.CloseDlgOpeningDetect();
                app.OnShutdown(new UIControlledApplication());
                File.Delete(file);
            }
        }

        [Fact]
        public void CmdOpeningToDbFindsADuctThroughABeamsWebAndTheBeamsOpeningInTheWall()
        {
            var app = new ShowDlgApp();
            app.OnStartup(new UIControlledApplication());
            string file = Path.Combine(Path.GetTempPath(), "opening-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // A 200x500 beam along Y through the wall, its location line (its top) at 2800, and a duct through its web at 2600.
                Detect(app, file, "<element id=\"51\" class=\"FamilySymbol\" category=\"OST_StructuralFraming\" family=\"Beam\" name=\"200x500\"><box x1=\"0\" y1=\"-100\" z1=\"-500\" x2=\"2000\" y2=\"100\" z2=\"0\"/>"
                    + "<param name=\"b\" value=\"200\" storage=\"Double\" length=\"true\"/><param name=\"h\" value=\"500\" storage=\"Double\" length=\"true\"/></element>"
                    + "<element id=\"151\" class=\"FamilyInstance\" type=\"51\" level=\"11\"><curve x1=\"500\" y1=\"-1000\" z1=\"2800\" x2=\"500\" y2=\"1000\" z2=\"2800\"/></element>"
                    + "<element id=\"108\" class=\"Duct\" type=\"22\" level=\"11\" width=\"400\" height=\"200\"><curve x1=\"0\" y1=\"600\" z1=\"2600\" x2=\"1000\" y2=\"600\" z2=\"2600\"/></element>");
                var openings = app.OpeningDetectDialog.OpiningList;
                // The duct's beam opening at its own height (none was found: only the beam's underside was tried).
                Assert.Equal(2600, openings.OfType<DbBeamToBeOpened>().Single(o => o.PipeId == 108).Location.Z * 304.8, 3);
                // The beam's opening in the wall centred on the beam, 250 below its top (was on its top).
                Assert.Equal(2550, openings.OfType<DbWallToBeOpened>().Single(o => o.PipeId == 151).Location.Z * 304.8, 3);
                // Submitted, it is written to the plan file (it had no model file name, so its node was looked up by a null name and it was lost).
                Answered(file, () => typeof(DlgOpeningDetect).GetMethod("BtnPlayOpeningPlanClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(app.OpeningDetectDialog, new object[] { null, EventArgs.Empty }));
                Assert.Contains("PipeID=\"151\"", File.ReadAllText(file));
            }
            finally
            {
                app.CloseDlgOpeningDetect();
                app.OnShutdown(new UIControlledApplication());
                File.Delete(file);
            }
        }

        [Fact]
        public void CmdOpeningToDbEndsCancelledWhenTheDataFileIsNotChosen()
        {
            string output = StartTests.RunThroughHost("CmdOpeningToDb", Model);
            Assert.Contains("(WelviVio.Revit.MEP.Opening.ConfigDataXMLSelectForm) closed by the host", output);
            Assert.Contains("command WelviVio.Revit.MEP.Opening.CmdOpeningToDb: Cancelled", output);
        }

        [Fact]
        public void CmdOpeningToDbAnsweredOKTagsTheOpeningsAtIdling()
        {
            // The detection window asks for its tags when it loads; ShowDlgApp places them when Revit is idle. The
            // offer settings as shipped (50 mm clearance; a run answering their dialog OK saves them empty).
            File.Delete(Path.Combine(WelviVio.LIB.Product.UserDataLocation, "自定义开洞配置默认配置.hyconfig"));
            string output = StartTests.RunThroughHost("CmdOpeningToDb", Model, button: DialogResult.OK);
            Assert.Contains("CmdOpeningToDb: Succeeded", output);
            // The wall tags (their group names a hidden string) outlast the window's close; the floor tag is cleared with it.
            Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(output, "added Group ").Count);
            // The DN100 pipe's wall tag is its diameter plus the 50 mm clearance on each side, 200 across (was 150).
            Assert.Matches(@"added ModelArc \d+ \(1400, -150, 1500\) - \(1600, -150, 1500\)", output);
        }

        [Fact]
        public void CmdCreateOpeningListsTheSubmittedPlanAndPlacesTheFloorOpeningAndCmdCheckOpeningOpensItsWindow()
        {
            var app = new ShowDlgApp();
            app.OnStartup(new UIControlledApplication());
            string file = Path.Combine(Path.GetTempPath(), "opening-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // With the plan view the floor opening's plan mark is drawn in (its level's name and "RM"), and a line pattern.
                string markView = "<element id=\"203\" class=\"ViewPlan\" type=\"27\" viewType=\"FloorPlan\" level=\"12\" scale=\"100\" name=\"Level 2RM\"/><element id=\"204\" class=\"LinePatternElement\" name=\"Dash\"/>";
                var data = new ExternalCommandData(new UIApplication(ModelFile.Parse(File.ReadAllText(Model).Replace("<activeView", markView + "<activeView"))));
                File.Delete(Path.Combine(WelviVio.LIB.Product.UserDataLocation, "自定义开洞配置默认配置.hyconfig"));
                Run(new CmdOpeningToDb(), data, file, out _);
                // The detection window's submit writes the plan to the data file, and the casing settings (ConfigData.xml's).
                Answered(file, () => typeof(DlgOpeningDetect).GetMethod("BtnPlayOpeningPlanClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(app.OpeningDetectDialog, new object[] { null, EventArgs.Empty }));
                Assert.Contains("<CasingSetting AutoCreateCasing=\"False\" CasingType=\"1\" />", File.ReadAllText(file));
                app.CloseDlgOpeningDetect();
                Assert.Equal(Result.Succeeded, Run(new CmdCreateOpening(), data, file, out string output));
                Assert.Equal(4, app.mDlgCreate.OpiningList.Count);
                // All rows marked to open, then generated: the riser's floor opening is placed in the floor (the wall
                // openings' families are named by hidden strings and were not shipped).
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                typeof(DlgCreateOpening).GetMethod("SetAllStatus", flags).Invoke(app.mDlgCreate, new object[] { true });
                Answered(file, () => typeof(DlgCreateOpening).GetMethod("generate_Click", flags).Invoke(app.mDlgCreate, new object[] { null, EventArgs.Empty }));
                Document doc = data.Application.ActiveUIDocument.Document;
                FamilyInstance opening = new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single(fi => fi.Symbol.Family.Name == "Model_RoundFloorOpening");
                Assert.Equal(105, opening.Host.Id.IntegerValue);
                Assert.True(((LocationPoint)opening.Location).Point.IsAlmostEqualTo(new XYZ(2000 / 304.8, 4500 / 304.8, 4000 / 304.8)));
                // DN100 and 50 mm clearance on each side: the family's Diameter is 200 and its plan mark's radius 100 (were 100 and 75).
                Assert.Equal(200, opening.LookupParameter("Diameter").AsDouble() * 304.8, 1);
                FilledRegion mark = new FilteredElementCollector(doc).OfClass(typeof(FilledRegion)).Cast<FilledRegion>().Single(r => r.Id.IntegerValue != 132);
                Assert.Equal(100, ((Arc)mark.GetBoundaries()[0].First()).Radius * 304.8, 1);
                app.CloseDlgCreateOpening();

                Assert.Equal(Result.Succeeded, Run(new CmdCheckOpening(), data, file, out output));
                Assert.NotNull(app.OpeningCheckDialog);
                // Its tags are drawn at idling; closed, they go at idling: the riser's floor tag too (its group was named so none found it).
                data.Application.RaiseIdling();
                app.CloseDlgCheckOpening();
                data.Application.RaiseIdling();
                Assert.False(HasModelLine(doc, 2000, 4400, 2000, 4600));
            }
            finally
            {
                app.OnShutdown(new UIControlledApplication());
                File.Delete(file);
            }
        }

        [Fact]
        public void CmdClearOpeningTagDeletesTheOpeningMarksOnly()
        {
            ExternalCommandData data = Open();
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new CmdClearOpeningTag(), data, out _));
            Document doc = data.Application.ActiveUIDocument.Document;
            Assert.Null(doc.GetElement(new ElementId(111)));
            Assert.Null(doc.GetElement(new ElementId(112)));
            Assert.NotNull(doc.GetElement(new ElementId(113)));
        }

        [Fact]
        public void CmdWorkSetShowsTheActiveWorksetsOwner()
        {
            string output = StartTests.RunThroughHost("CmdWorkSet", Model);
            Assert.Contains("(System.Windows.Forms.MessageBox+MessageBoxForm) closed by the host", output);
            Assert.Contains("command WelviVio.Revit.MEP.Opening.CmdWorkSet: Succeeded", output);
        }

        [Theory]
        [InlineData("CmdCreateOpeningSetting", "WelviVio.Revit.MEP.Opening.OpeningSet")]
        [InlineData("CmdConfigOfferData", "WelviVio.Revit.MEP.Opening.OfferDataConfigForm")]
        [InlineData("CmdOpenHoleSet", "WelviVio.Revit.MEP.Opening.OpenHoleConfigForm")]
        public void SettingsCommandsOpenTheirDialogs(string command, string form)
        {
            string output = StartTests.RunThroughHost(command, Model);
            Assert.Contains("(" + form + ") closed by the host", output);
            Assert.Contains("command WelviVio.Revit.MEP.Opening." + command + ": Succeeded", output);
            Assert.DoesNotContain("Could not find", output);
        }

        [Fact]
        public void TheCheckWindowsPlanFileAndTheOfferSettingsLogFileDefaultToTheUserDataFolder()
        {
            string plan = Path.Combine(WelviVio.LIB.Product.UserDataLocation, "预留预埋", "Openings_预留预埋规则数据.xml");
            string log = Path.Combine(WelviVio.LIB.Product.UserDataLocation, "Revit_TPipeOpenning_LogDefData.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(plan));
            File.WriteAllText(plan, "<DocumentElement/>");
            File.Delete(log);
            // The offer settings as shipped (a saved log path would be used instead of the default).
            File.Delete(Path.Combine(WelviVio.LIB.Product.UserDataLocation, "自定义开洞配置默认配置.hyconfig"));
            string output = StartTests.RunThroughHost("CmdConfigOfferData CmdCheckOpening", Model, button: DialogResult.OK);
            File.Delete(plan);
            Assert.DoesNotContain("文件不存在", output);
            Assert.True(File.Exists(log));
        }

        [Fact]
        public void CmdOpeningDimNumbersThePickedMarksOpeningListsItInTheTableAndTagsIt()
        {
            // The settings' default is the table: a row of the number, size, elevation (centre) and discipline.
            string output = StartTests.RunThroughHost("CmdOpeningDim", Model, "<picks><pick ids=\"132\"/></picks>");
            Assert.Contains("command WelviVio.Revit.MEP.Opening.CmdOpeningDim: Succeeded", output);
            Assert.Contains("标记值=1.200 开洞-序号=开洞高度1", output);
            foreach (string cell in new[] { "开洞高度1", "DN100", "1.200", "给排水" })
                Assert.Contains("text \"" + cell + "\"", output);
            Assert.Matches(@"added IndependentTag \d+ at \(5500, 450, 1200\) ELEM_TYPE_PARAM=建筑专业-开洞引线_16", output);
            // Saved as the settings dialog saves them (labels, with a horizontal leader), they are read back: the mark is
            // tagged at the point picked right of it with the _16 symbol (a bool setting stopped the save and the read, so
            // the table's defaults held).
            string settings = ConfigDataOperate.InitOpenHoleDataConfigFile();
            Answered(null, () => { new ConfigDataOperate.OpenHoleConfigData(settings) { DimHoleStyle = ConfigDataOperate.EDimHoleStyle.eDimStyleByLabel, DimMajor = true }.WriteCfgData2Xml(); return 0; });
            output = StartTests.RunThroughHost("CmdOpeningDim", Model, "<picks><pick ids=\"132\"/><pick x=\"6000\" y=\"800\" z=\"0\"/></picks>");
            File.Delete(settings);
            Assert.Matches(@"added IndependentTag \d+ at \(6000, 800, 1200\) ELEM_TYPE_PARAM=建筑专业-开洞引线_16", output);
        }

        [Fact]
        public void CmdDrivepipeDimTagsThePickedRiserWithTheTagFacingAwayFromTheClick()
        {
            string output = StartTests.RunThroughHost("CmdDrivepipeDim", Model, "<picks><pick ids=\"121\"/><pick x=\"3000\" y=\"5000\" z=\"0\"/></picks>");
            Assert.Contains("command WelviVio.Revit.MEP.Opening.CmdDrivepipeDim: Succeeded", output);
            Assert.Matches(@"added IndependentTag \d+ at \(3000, 5000, 0\) ELEM_TYPE_PARAM=给排水专业矩形编组\(标注\)-左向", output);
        }

        [Fact]
        public void CmdTopBottomDimPutsSpotElevationsOnThePickedOpeningsTopAndBottom()
        {
            string output = StartTests.RunThroughHost("CmdTopBottomDim", Model, "<picks><pick ids=\"131\"/></picks>");
            Assert.Contains("command WelviVio.Revit.MEP.Opening.CmdTopBottomDim: Succeeded", output);
            Assert.Matches(@"added SpotDimension \d+ value 1300", output);
            Assert.Matches(@"added SpotDimension \d+ value 1100", output);
        }

        [Fact]
        public void CmdDrivepipeAddPlacesACasingWhereThePickedPipeCrossesTheWallSizedFromTheTable()
        {
            // The view switch is answered OK (to the 3D view); the DN100 pipe gets the table's D3 (the settings' default part).
            // Picked twice: the second casing replaces the first and gets the parameters the first bound to its category.
            string output = StartTests.RunThroughHost("CmdDrivepipeAdd", Model, "<picks><pick ids=\"102\"/><pick ids=\"102\"/></picks>", DialogResult.OK);
            Assert.Contains("command WelviVio.Revit.MEP.Opening.CmdDrivepipeAdd: Succeeded", output);
            Assert.Matches(@"added FamilyInstance \d+ ""DFS穿引管"" at \(1500, 0, 1500\) .*宽度=0.6562", output);
            Assert.Contains("ConfigFileDimType=DFS非柔性防水穿墙管180", output);
        }

        [Fact]
        public void CmdDrivepipeAddEndsFailedWhenTheViewSwitchIsCancelled()
        {
            string output = StartTests.RunThroughHost("CmdDrivepipeAdd", Model);
            Assert.Contains("(BraleZa.SwitchViewForm) closed by the host", output);
            Assert.Contains("command WelviVio.Revit.MEP.Opening.CmdDrivepipeAdd: Failed", output);
        }

        [Fact]
        public void AWallIsCrossedOnlyWithinItsLengthAndHeight()
        {
            Document doc = ModelFile.Load(Model);
            Wall wall = (Wall)doc.GetElement(new ElementId(101));
            Line Across(double x, double z) => Line.CreateBound(new XYZ(x, -5, z), new XYZ(x, 5, z));
            XYZ hit = RevitOpeningTools.RevitOpeningUtils.GetWallIntersections(Across(5, 5), wall).Single();
            Assert.True(hit.IsAlmostEqualTo(new XYZ(5, 0, 5)));
            Assert.Empty(RevitOpeningTools.RevitOpeningUtils.GetWallIntersections(Across(25, 5), wall));
            Assert.Empty(RevitOpeningTools.RevitOpeningUtils.GetWallIntersections(Across(5, 12), wall));
            Assert.Empty(RevitOpeningTools.RevitOpeningUtils.GetWallIntersections(Line.CreateBound(new XYZ(1, -1, 5), new XYZ(9, -1, 5)), wall));
        }

        [Fact]
        public void AProjectsFloorOpeningKeepsItsFourBoxMargins()
        {
            // The project's rows as the loader queries them, here in an SQLite file: a 400 × 200 opening, box margins 10, 20, 30, 40.
            using (var db = new WeldeRex.SqliteDatabase(Path.Combine(Path.GetTempPath(), "openings_" + Guid.NewGuid().ToString("N") + ".db")))
            {
                db.ExecuteCommand("CREATE TABLE mydbproject (Id INT, MyName TEXT, MyInfomation TEXT, MyRacFilePath TEXT, MyRstFilePath TEXT, MyRmeFilePath TEXT); INSERT INTO mydbproject VALUES (1, 'P', '', '', '', '')");
                db.ExecuteCommand("CREATE TABLE PrivoNoFloorAssistForRevit (HostId INT, Guid TEXT, PtX REAL, PtY REAL, PtZ REAL, SectionType INT, Par1 REAL, Par2 REAL, BoxType INT, Par3 REAL, Par4 REAL, Par5 REAL, Par6 REAL, CuttingType INT, HostType INT, Status INT, Date TEXT, Remark TEXT, Level TEXT, ProjectId INT, PipeId INT);"
                    + $" INSERT INTO PrivoNoFloorAssistForRevit VALUES (7, '{Guid.NewGuid()}', 0, 0, 0, 0, 400, 200, 0, 10, 20, 30, 40, 0, 0, 0, '', '', 'Level 1', 1, 8)");
                BoxParameter box = DbFloorToBeOpened.GetByProject(DBService.DbProject.GetFromDB(1, db)).Single().BoxParameter;
                Assert.Equal(new[] { 10.0, 20.0, 30.0, 40.0 }, new[] { box.Parameter1, box.Parameter2, box.Parameter3, box.Parameter4 });
            }
        }
    }
}
