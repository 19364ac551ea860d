/*
 * xUnit tests that drive TableTools commands, creators, analysers and export kits against small
 * Revit models loaded from XML files. Whole commands run through StartTests.RunThroughHost, and
 * their text output is checked by substring. Other tests build ExternalCommandData over a loaded
 * model and call the creators and kits directly. ClosedXML writes the workbooks the Excel analyser
 * reads and reads back the workbooks the export writes. Where a command opens modal dialogs, a
 * Windows Forms timer on the test thread polls the open forms and answers them, so the command
 * call returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ClosedXML.Excel;
using TableTools;
using TableTools.Analyser;
using TableTools.Creator;
using TableTools.DataDefine;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>045_TableTools: its commands open their screens on a small model; the door/window schedule's
    /// rows, the Excel table head it reads and the cells it writes.</summary>
    public class TableToolsTests
    {
        /// <summary>
        /// The model file is found by going two folders up from the test binaries' folder and then
        /// into tests/models; the doors-and-windows model is shared by most tests here.
        /// </summary>
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "tabletools-doors-windows.xml");

        /// <summary>
        /// Runs one command against the shared model with no picks or dialog answer given, and
        /// returns the host's text output for substring checks.
        /// </summary>
        private static string Run(string command) => StartTests.RunThroughHost(command, Model);

        [Theory]
        [InlineData("CmdDrawDoorWindowDetailedStatement", "DoorWindowDetailedStatementForm", "Succeeded")]
        [InlineData("CmdDrawGraphPaperDirectory", "GraphPaperDirectoryForm", "Succeeded")]
        [InlineData("CmdImportExcelTable", "ImportExcelTableForm", "Succeeded")]
        [InlineData("CmdDrawSingleDoorWindowLegend", "LegendSettingForm", "Succeeded")]
        [InlineData("CmdDrawDoorWindowLegend", "ViewSelectionForm", "Failed")]
        [InlineData("CmdTestDrawingMaterialTable", "TestMaterialInterfaceForm", "Cancelled")]
        [InlineData("CmdTestExcelMaterialTable", "TestMaterialInterfaceForm", "Cancelled")]
        public void EachTableCommandOpensItsScreenAndClosingItEndsTheCommand(string command, string form, string result)
        {
            // Each case expects the host to close the command's own form and the command to end
            // with the stated result. Only CmdDrawDoorWindowLegend ends Failed, and the two
            // material commands end Cancelled.
            string output = Run(command);
            Assert.Contains("(TableTools.Forms." + form + ") closed by the host", output);
            Assert.Contains("TableTools." + command + ": " + result, output);
        }

        [Fact]
        public void TheImportOpensItsScreenInAModelWithoutItsTextType()
        {
            // A second model from the same folder as the shared one; only the opening and closing
            // of the import screen is checked.
            string output = StartTests.RunThroughHost("CmdImportExcelTable", Path.Combine(Path.GetDirectoryName(Model), "braleza-zoom.xml"));
            Assert.Contains("(TableTools.Forms.ImportExcelTableForm) closed by the host", output);
        }

        [Fact]
        public void RefreshingWithoutLegendGroupsSaysSoAndFails()
        {
            // The shared model holds no legend groups, so the refresh is expected to show a
            // message box and fail.
            string output = Run("CmdRefreshDoorWindowLegend");
            Assert.Contains("MessageBoxForm) closed by the host", output);
            Assert.Contains("CmdRefreshDoorWindowLegend: Failed", output);
        }

        [Fact]
        public void AddingAViewToASheetChangesNothing()
        {
            string output = Run("CmdAddViewToViewsheet");
            Assert.Contains("CmdAddViewToViewsheet: Succeeded", output);
            // The command succeeds, and the host's output is expected to still report 16 elements.
            Assert.Contains("16 elements", output);
        }

        [Theory]
        [InlineData("CmdDrawDoorWindowDetailedStatement")]
        [InlineData("CmdDrawGraphPaperDirectory")]
        public void OnOkATableHeadIsReadAndTheTableGoesToANewDraftingViewUntilThePlacementJig(string command)
        {
            // The shipped table style gives the head; the placement jig stops at its template path (hidden strings).
            string output = StartTests.RunThroughHost(command, Model, "<picks><pick x=\"0\" y=\"0\" z=\"0\"/></picks>", System.Windows.Forms.DialogResult.OK);
            // A message text that must not appear, since it would mean the creator found the table
            // to be empty.
            Assert.DoesNotContain("不能生成空表", output);
            Assert.Contains("(TableTools.Forms.ViewSelectionForm) answered OK", output);
            Assert.Contains("added ViewDrafting", output);
        }

        [Theory]
        [InlineData("table_门窗明细表.TTS", "M0921")]
        [InlineData("table_无表头宽边框宽底纹.TTS", "一层平面图")]
        public void TheShippedTableStylesHeadTablesThatDrawWithTheirRows(string style, string cellText)
        {
            // A UIApplication over the loaded model stands in for a running session, so creators
            // and kits can be called without the host.
            var cmdData = new ExternalCommandData(new UIApplication(ModelFile.Load(Model)));
            // Table styles are read from Resource/TableRes, one folder above the test binaries.
            // Both cases go through GraphPaperDirectoryCreator, because only its ReadTableSetting
            // is needed to get the head.
            TableInfos infos = new GraphPaperDirectoryCreator(cmdData).ReadTableSetting(Path.Combine(Path.GetDirectoryName(StartTests.BinDir), "Resource", "TableRes", style));
            Assert.False(infos.IsNull());
            // A style whose name contains the door/window text gets its body from the door/window
            // schedule creator; the other style gets its body from the sheet-directory creator,
            // fed with the model's sheets.
            infos.Body = style.Contains("门窗")
                ? new DoorWindowDetailedStatementCreator(cmdData).CreateTableBody(infos.EffectiveColumnParameterList())
                : new GraphPaperDirectoryCreator(cmdData).CreateTableBody(infos.EffectiveColumnParameterList(), GraphPaperDirectoryCreator.GetViewSheetList(cmdData));
            Document document = cmdData.Application.ActiveUIDocument.Document;
            // The false argument is passed to Drawing as it stands; the test only asks that the
            // drawing succeeds.
            Assert.Equal(Autodesk.Revit.UI.Result.Succeeded, new TableTools.Kits.TableDrawingToRevitKit(cmdData, infos).Drawing(false));
            // Centred on its cell's middle, as the drawing asks (TEF_ALIGN_LEFT is 0: every text was left-aligned there).
            Assert.Contains(new FilteredElementCollector(document).OfClass(typeof(TextNote)).Cast<TextNote>(), note => note.Text == cellText && note.HorizontalAlignment == HorizontalTextAlignment.Center);
            // A drawn table needs at least its four outer borders, so fewer than four detail lines
            // would mean the grid was not drawn.
            Assert.True(new FilteredElementCollector(document).OfClass(typeof(DetailLine)).GetElementCount() >= 4);
        }

        [Fact]
        public void TheSingleLegendDrawsTheDoorTypesBoxWithItsDimensionsAndName()
        {
            // One pick at the origin and an OK answer to every dialog, so the legend is placed and
            // not cancelled.
            string output = StartTests.RunThroughHost("CmdDrawSingleDoorWindowLegend", Model, "<picks><pick x=\"0\" y=\"0\" z=\"0\"/></picks>", System.Windows.Forms.DialogResult.OK);
            // The legend is expected to be added as a group.
            Assert.Contains("added Group", output);
            // The door's 900 × 2100 box, its width dimension's witness line and both dimensions' values; its label is a hidden string.
            Assert.Contains("(900, -2100, 0) - (800, -2100, 0)", output);
            Assert.Contains("value 2100", output);
            Assert.Contains("value 900", output);
        }

        [Fact]
        public void TheLegendIsDrawnThenRefreshedFromItsGroupsInOneSession()
        {
            // The model's picks: a box for each.
            string output = StartTests.RunThroughHost("CmdDrawDoorWindowLegend CmdRefreshDoorWindowLegend", Model, button: System.Windows.Forms.DialogResult.OK);
            // The two commands run in one host session, so the refresh sees the groups the draw
            // just made in the same document.
            Assert.Contains("CmdDrawDoorWindowLegend: Succeeded", output);
            Assert.Contains("CmdRefreshDoorWindowLegend: Succeeded", output);
            Assert.DoesNotContain("没有可刷新的图例组", output);
            // Only output after the refresh's success line is searched, so the type names must
            // come from the refresh and not from the draw. The success line was already asserted
            // present, so IndexOf cannot return −1 here.
            string refreshed = output.Substring(output.IndexOf("CmdRefreshDoorWindowLegend: Succeeded"));
            Assert.Contains("text \"M0921\"", refreshed);
            Assert.Contains("text \"C1515\"", refreshed);
        }

        [Fact]
        public void TheDoorWindowScheduleHasARowForEachTypeOnEachLevel()
        {
            // A fresh load of the shared model, so no earlier test's drawing changes the rows.
            var cmdData = new ExternalCommandData(new UIApplication(ModelFile.Load(Model)));
            // Columns by their (hidden) names: the type name, the level and the count.
            var keys = new List<TableHeadCellKey> { new TableHeadCellKey("1844"), new TableHeadCellKey("1868"), new TableHeadCellKey("1876") };
            // Only the three keyed columns are asked for, so each row holds three cells in key
            // order.
            TableBody body = new DoorWindowDetailedStatementCreator(cmdData).CreateTableBody(keys);
            // Each row is joined with "|" into one string, so the whole schedule compares as one
            // ordered array.
            List<string> rows = body.BodyData.Select(row => string.Join("|", row.RowData.Select(cell => cell.DataValue))).ToList();
            // Doors first, then windows.
            Assert.Equal(new[] { "M0921|Level 1|1", "C1515|Level 1|1" }, rows);
        }

        [Fact]
        public void AnExcelTableHeadIsReadWithItsMergedCellsAndKeys()
        {
            // A unique name under the temp folder, so parallel or repeated runs never share a
            // workbook.
            string path = Path.Combine(Path.GetTempPath(), "tabletools-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (var workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.Worksheets.Add("Head");
                sheet.Cell(1, 1).Value = "门窗";
                // A1:B1 becomes one merged cell, which the analyser must read once with two column
                // indexes.
                sheet.Range(1, 1, 1, 2).Merge();
                // The cell comment's text is expected to become that head cell's key name.
                sheet.Cell(1, 1).CreateComment().AddText("Name");
                sheet.Cell(1, 3).Value = "数量";
                sheet.Cell(2, 1).Value = "类型";
                sheet.Cell(2, 2).Value = "宽";
                // Row 3 is left blank, so this row lies below the first blank row and must not
                // join the head.
                sheet.Cell(4, 1).Value = "below the blank row";
                // Column A's Excel width, which the analyser turns into a drawing width in feet.
                sheet.Column(1).Width = 35;
                workbook.SaveAs(path);
            }
            var analyser = new ExcelTableAnalyser();
            // Init must succeed before ReadDoc. Sheet index 0 is the only sheet, named Head.
            Assert.True(analyser.Init(path));
            TableHead head = null;
            analyser.ReadDoc(path, 0, ref head);
            // The analyser is closed before the checks, so a failed assertion does not leave the
            // workbook held open.
            analyser.Close();

            // The head ends at the first blank row.
            Assert.Equal(2, head.RowSize);
            // Three columns: A and B under the merged cell, and C from row 1's third cell.
            Assert.Equal(3, head.ColumnSize);
            // The merged cell is found by its text; Single also proves it was read only once.
            TableHeadCell merged = head.TableHeadInfos.Single(cell => cell.Value == "门窗");
            Assert.Equal(new[] { 0, 1 }, merged.ColIndex);
            Assert.Equal("Name", merged.Key.KeyName);
            // The merged area's second cell is not read again; the empty third cell of row 2 is a cell.
            Assert.Equal(5, head.TableHeadInfos.Count);
            // Excel's width 35 is 80 mm, held in feet as the drawing reads it.
            Assert.Equal(80 / 304.8, head.GetCellWidthList()[0], 9);
        }

        /// <summary>CmdImportExcelTable: two files opened with 文件 (the file dialog answered with each), then the first chosen in
        /// the list: its sheets are listed again; a file then picked that is no workbook fails to open, and the dialog still closes.</summary>
        [Fact]
        public void ChoosingAnEarlierFileInTheListOpensIt()
        {
            // Two real workbooks, each with one sheet named after itself, and a third file of
            // plain text with the .xlsx extension that no workbook reader can open.
            string[] files = new[] { "First", "Second", "x" }.Select(name =>
            {
                string path = Path.Combine(Path.GetTempPath(), "tabletools-" + Guid.NewGuid().ToString("N") + ".xlsx");
                if (name == "x") { File.WriteAllText(path, "not a workbook"); return path; }
                using (var workbook = new XLWorkbook())
                {
                    workbook.Worksheets.Add(name).Cell(1, 1).Value = name;
                    workbook.SaveAs(path);
                }
                return path;
            }).ToArray();
            var data = new ExternalCommandData(new UIApplication(ModelFile.Load(Model)));
            // Counts file-dialog answers, so the dialogs take First, Second and then the text
            // file, in that order.
            int opened = 0;
            string sheets = null, message = string.Empty;
            Exception closing = null;
            // The timer ticks on this thread's message loop, which keeps running inside each modal
            // dialog, so every newly shown form is reached while the command is still blocked.
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // Only visible forms with no Tag are handled, and each is tagged straight
                    // away, so every dialog is answered once even though the timer keeps ticking.
                    foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Visible && f.Tag == null).ToList())
                    {
                        form.Tag = "seen";
                        // The work is posted with BeginInvoke so the tick returns first; the
                        // clicks below open further modal dialogs, and running them inside the
                        // tick would nest one tick within another.
                        form.BeginInvoke((Action)(() =>
                        {
                            // Walks all the form's nested controls, so buttons inside panels are
                            // found by their text.
                            var controls = HVAC012Tests.Controls(form).ToList();
                            // Any form other than the import screen is taken to be the file
                            // dialog.
                            if (!(form is TableTools.Forms.ImportExcelTableForm))
                            {
                                // The file dialog: the file's name typed, then Open.
                                controls.OfType<System.Windows.Forms.ComboBox>().First(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown).Text = files[opened++];
                                ((System.Windows.Forms.Button)form.AcceptButton).PerformClick();
                                return;
                            }
                            // Two clicks on the file button, each opening a file dialog that the
                            // timer answers with the next file, so the list holds First then
                            // Second.
                            for (int i = 0; i < 2; i++) controls.OfType<System.Windows.Forms.Button>().Single(b => b.Text == "文件").PerformClick();
                            ((System.Windows.Forms.ComboBox)form.Controls.Find("comboBoxExcelList", true).Single()).SelectedIndex = 0;
                            // The sheet names are joined with spaces; only "First" is expected,
                            // with no sheet left over from Second.
                            sheets = string.Join(" ", ((System.Windows.Forms.ComboBox)form.Controls.Find("comboBoxSheetName", true).Single()).Items.Cast<string>());
                            // A third click opens the text file, whose open must fail.
                            controls.OfType<System.Windows.Forms.Button>().Single(b => b.Text == "文件").PerformClick();
                            // Before the mend, the failed open put an analyser without Excel in place of the open one and closing the dialog threw.
                            try { controls.OfType<System.Windows.Forms.Button>().Single(b => b.DialogResult == System.Windows.Forms.DialogResult.Cancel).PerformClick(); }
                            catch (Exception ex) { closing = ex; form.Dispose(); }
                        }));
                    }
                };
                timer.Start();
                // Execute blocks in the import form's modal loop until the timer's cancel closes
                // it, and is still expected to report Succeeded.
                Assert.Equal(Result.Succeeded, new CmdImportExcelTable().Execute(data, ref message, new ElementSet()));
            }
            // The temp files are deleted before the checks, so a failed check does not leave them
            // behind.
            foreach (string file in files) File.Delete(file);
            Assert.Equal("First", sheets);
            // Closing the dialog after the failed open must not have thrown.
            Assert.Null(closing);
        }

        [Fact]
        public void AnExcelHeadOnAPrintedPageWithAHeadingMergedOverTheLastTwoColumnsKeepsBothColumns()
        {
            string path = Path.Combine(Path.GetTempPath(), "tabletools-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (var workbook = new XLWorkbook())
            {
                IXLWorksheet sheet = workbook.Worksheets.Add("Head");
                sheet.Cell(1, 1).Value = "编号";
                sheet.Cell(1, 2).Value = "备注";
                // B1:C1 merged, so column C has no value of its own and is reached only through
                // the merge.
                sheet.Range(1, 2, 1, 3).Merge();
                // A print area through row 20, which the analyser takes as the end of the table
                // body.
                sheet.PageSetup.PrintAreas.Add("A1:C20");
                workbook.SaveAs(path);
            }
            var analyser = new ExcelTableAnalyser();
            analyser.Init(path);
            TableHead head = null;
            analyser.ReadDoc(path, 0, ref head);
            analyser.Close();

            // Excel's used range takes the merged area's empty column C: the heading is two columns wide, not one.
            Assert.Equal(3, head.ColumnSize);
            // The body ends on the print area's last row ("$A$1:$C$20").
            Assert.Equal(20, head.TableSourceInfo.BadyEndRowNumber);
        }

        [Fact]
        public void TheScheduleExportedWithItsOwnFontIsSavedAsANewWorkbookInBlack()
        {
            var cmdData = new ExternalCommandData(new UIApplication(ModelFile.Load(Model)));
            TableInfos infos = new GraphPaperDirectoryCreator(cmdData).ReadTableSetting(Path.Combine(Path.GetDirectoryName(StartTests.BinDir), "Resource", "TableRes", "table_门窗明细表.TTS"));
            infos.Body = new DoorWindowDetailedStatementCreator(cmdData).CreateTableBody(infos.EffectiveColumnParameterList());
            // Export writes to Book1.xlsx in My Documents. The old file is deleted first, so the
            // check reads only this run's output; File.Delete does nothing when the file is
            // missing.
            string book = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Book1.xlsx");
            File.Delete(book);
            // The false flag and the font setting are passed to the kit as they stand; the test
            // only checks the saved workbook.
            new TableTools.Kits.TableExportKit(infos, false, new TableTools.Kits.TableExportKit.FontSetting { name = "SimSun", size = 9 }).ExportToExcel();

            using (var workbook = new XLWorkbook(book))
            {
                // As Excel saves a workbook never saved: Book1 in the default folder, the door's type under the head.
                IXLCell type = workbook.Worksheet(1).Cell(2, 2);
                Assert.Equal("M0921", type.GetString());
                // Not white on white.
                Assert.Equal(System.Drawing.Color.Black.ToArgb(), type.Style.Font.FontColor.Color.ToArgb());
            }
        }

        [Theory]
        [InlineData(36)]
        // A print area ending above the head's last row: the span was negative and no row was written.
        [InlineData(0)]
        public void ATableWithAnExcelHeadFromASecondSheetIsExportedUnderThatHeadInTheCopyChosen(int bodyEndRow)
        {
            // The source workbook, and a second path that the save dialog is given for the copy.
            string source = Path.Combine(Path.GetTempPath(), "tabletools-" + Guid.NewGuid().ToString("N") + ".xlsx");
            string copy = Path.Combine(Path.GetTempPath(), "tabletools-copy-" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (var workbook = new XLWorkbook())
            {
                workbook.Worksheets.Add("封面").Cell(1, 1).Value = "cover";
                // The head is on the second sheet, which holds one head row.
                workbook.Worksheets.Add("门窗表").Cell(1, 1).Value = "类型";
                workbook.SaveAs(source);
            }
            var analyser = new ExcelTableAnalyser();
            analyser.Init(source);
            TableHead head = null;
            // Sheet index 1 reads the second sheet, so the export must write back under that sheet
            // and not the cover.
            analyser.ReadDoc(source, 1, ref head);
            analyser.Close();
            // The theory value replaces the body end row read from the workbook; 0 lies above the
            // one-row head.
            head.TableSourceInfo.BadyEndRowNumber = bodyEndRow;
            // One body row with one text cell, the single value the copy is checked for.
            var row = new TableBodyRow(new List<TableBodyCell> { new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, "M0921") });
            var infos = new TableInfos(head, new TableBody(new List<TableBodyRow> { row }), null, 1, 1.5, false);

            // The user names the copy in the save dialog.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            // Polls until a form belonging to a save dialog shows, names the copy and saves.
            timer.Tick += (sender, e) =>
            {
                foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
                {
                    // Windows Forms keeps a non-public owner field on the dialog's form; a form is
                    // handled only when that field holds a FileDialog.
                    if (!(form.GetType().GetField("owner", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(form) is System.Windows.Forms.FileDialog dialog)) continue;
                    // Stopped first, so the dialog is answered once.
                    timer.Stop();
                    // Reads the dialog's non-public fields by name, to reach its file name box and
                    // its save button.
                    Func<string, object> field = name => typeof(System.Windows.Forms.FileDialog).GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(dialog);
                    ((System.Windows.Forms.ComboBox)field("fileNameComboBox")).Text = copy;
                    ((System.Windows.Forms.Button)field("openSaveButton")).PerformClick();
                    return;
                }
            };
            timer.Start();
            // The true flag leads to the save dialog that the timer answers.
            new TableTools.Kits.TableExportKit(infos, true, default(TableTools.Kits.TableExportKit.FontSetting)).ExportToExcel();
            timer.Dispose();

            using (var workbook = new XLWorkbook(copy))
                Assert.Equal("M0921", workbook.Worksheet(2).Cell(2, 1).GetString());
        }

        [Fact]
        public void AnExcelBlockIsAddressedByExcelsColumnLetters()
        {
            // The expected ends match reading the arguments as start row 2, start column 26, three
            // rows and two columns: the end row is 2+3−1=4, and the end column is 26+2−1=27, which
            // is AA.
            var range = new ExcelRange(2, 26, 3, 2, "x", "Normal", true, "", null, "");
            Assert.Equal("Z2", range.StartCell);
            Assert.Equal("AA4", range.EndCell);
        }

        [Fact]
        public void AWideTableGetsAWidthForEachColumnPastZ()
        {
            var analyser = new ExcelTableAnalyser();
            // A new empty workbook, so widths can be set with no file.
            analyser.CreateDoc();
            // The 27th width goes to column AA.
            Assert.Null(Record.Exception(() => analyser.SetWidthHeight(Enumerable.Repeat(10.0, 27).ToList(), new List<double>())));
            analyser.Close();
        }

        [Fact]
        public void AStoredManualWidthSettingIsKeptWhenTheFormIsSaved()
        {
            var cmdData = new ExternalCommandData(new UIApplication(ModelFile.Load(Model)));
            string style = Path.Combine(Path.GetDirectoryName(StartTests.BinDir), "Resource", "TableRes", "table_门窗明细表.TTS");
            string file = Path.Combine(Path.GetTempPath(), "tabletools-" + Guid.NewGuid().ToString("N") + ".TTS");
            var creator = new GraphPaperDirectoryCreator(cmdData);
            TableInfos infos = creator.ReadTableSetting(style);
            // The setting is switched to manual widths before it is written, so the stored file
            // differs from the shipped style.
            infos.AutoCellsSize = false;
            creator.WriteTableSetting(infos, file);
            string message = "";
            // The form is opened on the written file, with the shipped style passed as well, and
            // is disposed after saving.
            using (var form = new TableTools.Forms.TableCommonForm(cmdData, file, style, "门窗明细表", "门窗明细表", new List<string>(), new Dictionary<string, string>()))
                Assert.True(form.SaveData(ref message));
            // The form opened on automatic widths and saved them over the manual setting.
            Assert.False(creator.ReadTableSetting(file).AutoCellsSize);
            File.Delete(file);
        }

        [Fact]
        public void TheMappingOfASecondSheetKeepsTheFirstSheetsOfTheSameWorkbook()
        {
            // A bare file name with no folder; only its use as a mapping key matters here.
            string source = "tabletools-" + Guid.NewGuid().ToString("N") + ".xlsx";
            // Each sheet gets its own mapping of one pair, written in turn for sheets 0 and 1.
            foreach (int sheet in new[] { 0, 1 })
            {
                var scheme = new TableTools.Forms.HeadColumnMappingScheme(source, sheet);
                scheme.AddMappingItem(new KeyValuePair<string, string>("类型", "Sheet" + sheet));
                Assert.True(TableTools.Forms.TableHeadColumnMappingStorage.WriteColumnMappingInfo(scheme));
            }
            var first = new TableTools.Forms.HeadColumnMappingScheme(source, 0);
            // Reading back sheet 0 must find its own single pair, so writing sheet 1 did not
            // replace it.
            Assert.True(TableTools.Forms.TableHeadColumnMappingStorage.ReadColumnMappingInfo(ref first));
            Assert.Equal("Sheet0", first.MappingInfo.Single().Value);
        }

        [Fact]
        public void TheMaterialProgrammesStayOpenAfterEditAndEscapeCancelsThem()
        {
            var data = new ExternalCommandData(new UIApplication(ModelFile.Load(Model)));
            string afterEdit = null, afterEscape = null, message = string.Empty;
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    var form = System.Windows.Forms.Application.OpenForms.OfType<TableTools.Forms.TestMaterialInterfaceForm>().FirstOrDefault(f => f.Visible);
                    // The guard lets the steps below run on only one tick, since the form stays
                    // visible until it is closed.
                    if (form == null || afterEdit != null) return;
                    ((System.Windows.Forms.Button)form.Controls.Find("EditProgramBtn", true).Single()).PerformClick();
                    // Clicking edit must leave DialogResult at None, so the dialog stays open.
                    afterEdit = form.DialogResult.ToString();
                    // Escape pressed in the list: the edit ran and the dialog closed as cancelled.
                    System.Windows.Forms.Control list = form.Controls.Find("ProgramNameList", true).Single();
                    var key = System.Windows.Forms.Message.Create(list.Handle, 0x100, (IntPtr)System.Windows.Forms.Keys.Escape, IntPtr.Zero);
                    // The key message goes through the list's PreProcessMessage, the path that
                    // dialog key handling takes.
                    list.PreProcessMessage(ref key);
                    afterEscape = form.DialogResult.ToString();
                    // Closed by the timer, so the modal call returns once both results are taken.
                    form.Close();
                };
                timer.Start();
                // The command is expected to report Cancelled once its dialog closes.
                Assert.Equal(Result.Cancelled, new CmdTestDrawingMaterialTable().Execute(data, ref message, new ElementSet()));
            }
            Assert.Equal("None", afterEdit);
            Assert.Equal("Cancel", afterEscape);
        }

        [Fact]
        public void ZoomedRepaintsLeaveThePreviewLineWidthsAsSet()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                // The previewer is hosted on a plain form. The test uses its first child control,
                // so the previewer must have added one.
                var previewer = new TableTools.Kits.Previewer(form, form, 0, 0, 400, 300, 1u);
                // One 10-foot red line, drawn 2 wide.
                var curves = new List<TableTools.Kits.CurveInfo> { new TableTools.Kits.CurveInfo(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), TableTools.Kits.PenColor.PC_Red, 2f) };
                previewer.Curves = curves;
                form.Show();
                // Focus is set so the wheel events reach the preview control.
                form.Controls[0].Focus();
                // Four wheel steps in (scale 1.24), then two repaints.
                for (int step = 0; step < 4; step++)
                {
                    // One wheel notch of delta 120 at (200, 150), the middle of the 400 × 300
                    // area, for each step.
                    previewer.MouseWheel(form.Controls[0], new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 200, 150, 120));
                }
                // Each repaint draws the zoomed curves. A second repaint would show a width that
                // was scaled and kept during the first.
                form.Controls[0].Refresh();
                form.Controls[0].Refresh();
                // The stored width must still be 2 after zooming and repainting.
                Assert.Equal(2f, curves[0].LineWidth);
            }
        }

        [Fact]
        public void AFamilyTableWhoseLeftBorderIsDrawnInTwoOverlappingPiecesHasItsCell()
        {
            // A 10 × 4 box; its left border drawn as two pieces, the second starting inside the first.
            string[] ends = { "0 0 0 3", "0 2 0 4", "10 0 10 4", "0 0 10 0", "0 4 10 4" };
            // Each entry gives x1 y1 x2 y2 of one detail line in the drafting view with id 301.
            // The left pieces run from 0 to 3 and from 2 to 4, overlapping between 2 and 3.
            Document doc = ModelFile.Parse("<model><element id=\"301\" class=\"ViewDrafting\" name=\"Head\"/>" + string.Concat(ends.Select(e => e.Split(' ')).Select(p =>
                $"<element class=\"DetailLine\" view=\"301\"><curve x1=\"{p[0]}\" y1=\"{p[1]}\" z1=\"0\" x2=\"{p[2]}\" y2=\"{p[3]}\" z2=\"0\"/></element>")) + "</model>");
            // The lines take the style of the category the analyser reads (id -2000150).
            var style = new GraphicsStyle();
            // The style's category is set by reflection on its property, and the style is added
            // through the document's non-public AddElement, since the parsed model has no way to
            // declare it.
            typeof(GraphicsStyle).GetProperty("GraphicsStyleCategory").SetValue(style, doc.Settings.Categories.get_Item((BuiltInCategory)(-2000150)));
            typeof(Document).GetMethod("AddElement", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(doc, new object[] { style });
            List<DetailLine> lines = new FilteredElementCollector(doc).OfClass(typeof(DetailLine)).Cast<DetailLine>().ToList();
            // Every line gets the style, so all five take part in the analysis.
            lines.ForEach(line => line.LineStyle = style);
            var analyser = new FamilyTableAnalyser(new ExternalCommandData(new UIApplication(doc)), doc);
            string message = "";
            // No text elements are given, and the message comes back by ref.
            Assert.True(analyser.Analyse(lines, new List<TextElement>(), ref message));
            // The two left pieces must join into one border, so the box forms a single head cell.
            Assert.Single(analyser.TheTableHead.TableHeadInfos);
        }

        [Fact]
        public void AScheduleWithAnEmptyBodyAndNoRowSpanIsExportedWithItsHeadOnly()
        {
            var cmdData = new ExternalCommandData(new UIApplication(ModelFile.Load(Model)));
            TableInfos infos = new GraphPaperDirectoryCreator(cmdData).ReadTableSetting(Path.Combine(Path.GetDirectoryName(StartTests.BinDir), "Resource", "TableRes", "table_门窗明细表.TTS"));
            // An empty body, and a body end row equal to the head's row count, so no body rows are
            // spanned.
            infos.Body = new TableBody(new List<TableBodyRow>());
            infos.Head.TableSourceInfo.BadyEndRowNumber = infos.Head.RowSize;
            string book = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Book1.xlsx");
            File.Delete(book);
            new TableTools.Kits.TableExportKit(infos, true, default(TableTools.Kits.TableExportKit.FontSetting)).ExportToExcel();
            // Only the file's existence is checked, so the export must finish and save with the
            // head alone.
            Assert.True(File.Exists(book));
        }

        [Fact]
        public void TheLoopSearchAngleOrderHoldsAnEdgeAndItsTwinEqual()
        {
            // Ordering by angle around the origin.
            var comparer = new TableTools.Utilities.AngleComparer(XYZ.Zero, 0.0);
            // Two edges with the same ends and angles that differ only by element id.
            var edge = TableTools.Utilities.MapEdge.NewEdge(new ElementId(0), XYZ.Zero, new XYZ(10, 0, 0), 0.0, 0.0);
            var twin = TableTools.Utilities.MapEdge.NewEdge(new ElementId(1), XYZ.Zero, new XYZ(10, 0, 0), 0.0, 0.0);
            Assert.Equal(0, comparer.Compare(edge, edge));
            // The twin must compare equal to the edge, just as the edge does to itself.
            Assert.Equal(0, comparer.Compare(edge, twin));
        }
    }
}
