/*
 * Exercises the auto-save application and its settings command, selection inversion, model
 * upgrade, the preview control and the Navisworks export against a small pipe model. Some tests go
 * through an add-in host that loads the manifest and logs each startup, command and dialog, and
 * then check that log. Others call the application's handlers directly, reaching private members
 * by reflection. All tests share the static list of loaded external applications and the static
 * posted-command list, so tests that change them restore or clear them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>035 MelsaNor: auto-save (its application and settings command), invert selection, file upgrade and the Navisworks export.</summary>
    public class MelsaNorTests
    {
        /// <summary>
        /// The model file sits two folders above the test binaries' folder, under tests/models.
        /// </summary>
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "melsanor-pipes.xml");

        /// <summary>
        /// Each call loads the file again, so every test starts from the unedited model.
        /// </summary>
        private static ExternalCommandData Open() => new ExternalCommandData(new UIApplication(ModelFile.Load(Model)));

        [Fact]
        public void AutoSaveAppStartsFromTheManifestAndCmdAutoSaveShowsItsSettings()
        {
            // The host closes any dialog still open after the 500 given here, so the settings form
            // does not hold up the command.
            var host = new RevitHost.AddInHost { CloseDialogsAfter = 500 };
            var output = new StringWriter();
            // Starting from the manifest runs the OnStartup of the applications it lists and
            // writes each result to output.
            host.Start(StartTests.Manifest, output);
            var result = host.RunCommand("MelsaNor.CmdAutoSave", Model, output);
            // Shutdown comes before the log is read, so that the OnShutdown line is in it.
            host.Shutdown(output);
            Assert.Contains("OnStartup MelsaNor.AutoSaveApp: Succeeded", output.ToString());
            Assert.Equal(Result.Succeeded, result);
            Assert.Contains("(MelsaNor.AutoSaveForm) closed by the host", output.ToString());
            Assert.Contains("OnShutdown MelsaNor.AutoSaveApp: Succeeded", output.ToString());
        }

        [Fact]
        public void CmdAutoSaveFailsWhenAutoSaveAppIsNotLoaded()
        {
            // The list is static and shared; a copy is taken so the finally block can put back
            // every application, in its order, for later tests.
            List<IExternalApplication> loaded = UIControlledApplication.ExternalApplications.ToList();
            UIControlledApplication.ExternalApplications.RemoveAll(a => a is MelsaNor.AutoSaveApp);
            try
            {
                string message = string.Empty;
                // With no AutoSaveApp among the loaded applications, the command fails and sets
                // this exact message.
                Assert.Equal(Result.Failed, new MelsaNor.CmdAutoSave().Execute(Open(), ref message, new ElementSet()));
                Assert.Equal("未加载自定义应用程序，请重新启动软件并重试！", message);
            }
            finally
            {
                UIControlledApplication.ExternalApplications.Clear();
                UIControlledApplication.ExternalApplications.AddRange(loaded);
            }
        }

        [Fact]
        public void AutoSaveAppPostsSaveAtTheNextIdleAfterItsTimerFires()
        {
            var controlled = new UIControlledApplication();
            var app = new MelsaNor.AutoSaveApp();
            // Started directly, without the host; OnShutdown sits in finally so it runs even when
            // an assertion fails.
            app.OnStartup(controlled);
            try
            {
                // A short interval and the 400 wait let the timer fire before the idling event is
                // raised, and the mark turns saving on.
                app.SetTimerInterval(50);
                app.SetAutoSaveMark(true);
                System.Threading.Thread.Sleep(400);
                // The list is cleared just before idling, so only a command posted by this idling
                // counts.
                UIApplication.PostedCommands.Clear();
                controlled.RaiseIdling(new UIApplication(ModelFile.Load(Model)));
                Assert.Contains(UIApplication.PostedCommands, c => c.Name == "Save");
                // With the mark off, the same idling posts nothing.
                app.SetAutoSaveMark(false);
                UIApplication.PostedCommands.Clear();
                controlled.RaiseIdling(new UIApplication(ModelFile.Load(Model)));
                Assert.Empty(UIApplication.PostedCommands);
            }
            finally
            {
                app.OnShutdown(controlled);
            }
        }

        /// <summary>After an auto-save the newest backup of the model's folder is renamed with its time stamp (the
        /// paths are split at the platform's separators); another model whose name begins with the saved one's, saved
        /// since, is not taken for it.</summary>
        [Fact]
        public void AfterAnAutoSaveTheNewestBackupIsStamped()
        {
            // Each run gets its own folder, which is deleted with everything in it at the end.
            string dir = Path.Combine(Path.GetTempPath(), "autosave-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "M.rvt"), "<model title=\"M\"/>");
            // A numbered backup of M, with a fixed write time that becomes its stamp.
            File.WriteAllText(Path.Combine(dir, "M.0001.rvt"), "");
            File.SetLastWriteTime(Path.Combine(dir, "M.0001.rvt"), new System.DateTime(2026, 1, 2, 3, 4, 5));
            // MEP.rvt is written later than the backup and its name begins with M, so matching on
            // the name's start or on the newest file alone would pick it.
            File.WriteAllText(Path.Combine(dir, "MEP.rvt"), "<model title=\"MEP\"/>");
            File.SetLastWriteTime(Path.Combine(dir, "MEP.rvt"), new System.DateTime(2026, 1, 3, 3, 4, 5));
            var controlled = new UIControlledApplication();
            var app = new MelsaNor.AutoSaveApp();
            app.OnStartup(controlled);
            try
            {
                app.SetTimerInterval(50);
                app.SetAutoSaveMark(true);
                // Lets the timer fire with the mark on before the save handler is called.
                System.Threading.Thread.Sleep(400);
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // DocumentSavedEventArgs has no public constructor, so it is built by reflection
                // around the loaded M.rvt, and the private DocSavedHandler is invoked with a null
                // sender.
                object saved = System.Activator.CreateInstance(typeof(Autodesk.Revit.DB.Events.DocumentSavedEventArgs), flags, null, new object[] { ModelFile.Load(Path.Combine(dir, "M.rvt")) }, null);
                typeof(MelsaNor.AutoSaveApp).GetMethod("DocSavedHandler", flags).Invoke(app, new[] { null, saved });
                // The stamp is the backup's write time, field by field without zero padding,
                // between two @ signs, with the extension after the second.
                Assert.True(File.Exists(Path.Combine(dir, "M@2026.1.2.3.4.5@rvt")));
                Assert.True(File.Exists(Path.Combine(dir, "MEP.rvt")));
            }
            finally
            {
                app.OnShutdown(controlled);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AutoSaveSettingsAreWrittenAndReadBack()
        {
            string path = Path.Combine(Path.GetTempPath(), "melsanor-" + System.Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                // Writes the mark, interval and file count, then reads them back into variables
                // first set to other values.
                Assert.True(MelsaNor.AutoSaveSettingFileReadWriteKit.WriteMappingFile(path, true, 15, 3));
                bool autoSave = false;
                double interval = 0;
                int fileCount = 0;
                Assert.True(MelsaNor.AutoSaveSettingFileReadWriteKit.ReadMappingFile(path, ref autoSave, ref interval, ref fileCount));
                Assert.True(autoSave);
                Assert.Equal(15, interval);
                Assert.Equal(3, fileCount);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AutoSaveSettingsFromAMissingOrForeignFileAreNotRead()
        {
            // These start values differ from any default, so the checks at the end show that
            // failed reads leave them as they were.
            bool autoSave = true;
            double interval = 7;
            int fileCount = 2;
            Assert.False(MelsaNor.AutoSaveSettingFileReadWriteKit.ReadMappingFile(Path.Combine(Path.GetTempPath(), "melsanor-missing.xml"), ref autoSave, ref interval, ref fileCount));
            string path = Path.Combine(Path.GetTempPath(), "melsanor-" + System.Guid.NewGuid().ToString("N") + ".xml");
            // A readable XML file whose root is not the settings element is rejected too.
            File.WriteAllText(path, "<Other AutoSave=\"False\"/>");
            try
            {
                Assert.False(MelsaNor.AutoSaveSettingFileReadWriteKit.ReadMappingFile(path, ref autoSave, ref interval, ref fileCount));
            }
            finally
            {
                File.Delete(path);
            }
            Assert.True(autoSave);
            Assert.Equal(7, interval);
            Assert.Equal(2, fileCount);
        }

        [Fact]
        public void CmdInvertSelectionSelectsTheOtherElementsOfTheView()
        {
            ExternalCommandData data = Open();
            // Runs the command as a job and captures what it writes.
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new MelsaNor.CmdInvertSelection(), data, out string output));
            List<int> selected = data.Application.ActiveUIDocument.Selection.GetElementIds().Select(id => id.IntegerValue).ToList();
            // Element 101 drops out of the selection while 102 and 103 come into it.
            Assert.DoesNotContain(101, selected);
            Assert.Contains(102, selected);
            Assert.Contains(103, selected);
            // A plan shows no level (both levels were selected).
            Assert.DoesNotContain(11, selected);
            // A drafting view shows no model element (the levels and pipes were selected).
            data = new ExternalCommandData(new UIApplication(ModelFile.Parse(File.ReadAllText(Model).Replace("<activeView id=\"301\"/>", "<element id=\"302\" class=\"ViewDrafting\" viewType=\"DraftingView\" name=\"Detail\"/><activeView id=\"302\"/>"))));
            VelbeNexJobs.Run(new MelsaNor.CmdInvertSelection(), data, out output);
            Assert.Empty(data.Application.ActiveUIDocument.Selection.GetElementIds());
        }

        [Fact]
        public void CmdUpgradeFileAnsweredOKAsksForTheOldFolder()
        {
            // Its OK runs, not its 取消 (which also closes with OK).
            string output = StartTests.RunThroughHost("CmdUpgradeFile", Model, button: System.Windows.Forms.DialogResult.OK);
            // The host answers the upgrade form with OK; no old folder has been set, so the form
            // reports that none was chosen.
            Assert.Contains("(MelsaNor.UpgradeFileForm) answered OK by the host", output);
            Assert.Contains("未选择旧文件文件夹", output);
        }

        /// <summary>The form's last folders (its settings file) hold a model in a sub-folder; OK opens it and saves it in that sub-folder of the new folder.</summary>
        [Fact]
        public void UpgradingAFolderLeavesTheUpgradedModelInTheNewFolder()
        {
            string root = Path.Combine(Path.GetTempPath(), "upgrade-" + System.Guid.NewGuid().ToString("N"));
            // The new folder given to the form is root/new; sub is where the upgraded copy of
            // old/sub is expected.
            string oldDir = Path.Combine(root, "old"), newDir = Path.Combine(root, "new", "sub");
            Directory.CreateDirectory(Path.Combine(oldDir, "sub"));
            File.Copy(Model, Path.Combine(oldDir, "sub", "pipes.rvt"));
            // A second model, the upgrade fixture, goes straight into the old folder as
            // cabinet.rvt.
            File.Copy(Path.Combine(Path.GetDirectoryName(Model), "melsanor-upgrade.xml"), Path.Combine(oldDir, "cabinet.rvt"));
            string settings = Path.GetTempPath() + "WelneRia_UpgradeFileForm.txt";
            // The form reads its last folders from this file in the temp folder: old, then new,
            // then four flags.
            File.WriteAllLines(settings, new[] { oldDir, Path.GetDirectoryName(newDir), "True", "False", "False", "False" });
            try
            {
                using (var form = new MelsaNor.UpgradeFileForm(Open()))
                {
                    form.Show();
                    // Controls.Find searches nested controls; clicking OK runs the upgrade, after
                    // which the report box holds the success text.
                    form.Controls.Find("btnOK", true).OfType<System.Windows.Forms.Button>().Single().PerformClick();
                    Assert.Contains("升级成功", form.Controls.Find("tBoxReport", true).Single().Text);
                    form.Close();
                }
                // Only pipes.rvt lands in new/sub, keeping its place below the old folder.
                Assert.Equal("pipes.rvt", Path.GetFileName(Directory.GetFiles(newDir).Single()));
                Document upgraded = ModelFile.Load(Directory.GetFiles(newDir).Single());
                // Three pipes remain, and level 12 keeps its 3600 mm elevation, in feet.
                Assert.Equal(3, new FilteredElementCollector(upgraded).OfClass(typeof(Autodesk.Revit.DB.Plumbing.Pipe)).GetElementCount());
                Assert.Equal(3600 / 304.8, ((Level)upgraded.GetElement(new ElementId(12))).Elevation, 6);
                // The saved model reloads as the one saved: family and box, joins, note text, system classification, duct shape,
                // the room's outline and the floor's outline and thickness.
                upgraded = ModelFile.Load(Path.Combine(Path.GetDirectoryName(newDir), "cabinet.rvt"));
                var cabinet = (FamilyInstance)upgraded.GetElement(new ElementId(201));
                Assert.Equal("Cabinet", cabinet.Symbol.Family.Name);
                Assert.Equal(1800 / 304.8, cabinet.get_BoundingBox(null).Max.Z, 6);
                // Connector 1 of pipe 101 stays joined to connector 0 of 102.
                Assert.True(((MEPCurve)upgraded.GetElement(new ElementId(101))).ConnectorManager.Lookup(1).IsConnectedTo(((MEPCurve)upgraded.GetElement(new ElementId(102))).ConnectorManager.Lookup(0)));
                Assert.Equal("Cold water main", ((TextNote)upgraded.GetElement(new ElementId(401))).Text);
                Assert.Equal(MEPSystemClassification.DomesticColdWater, ((MEPSystemType)upgraded.GetElement(new ElementId(22))).SystemClassification);
                Assert.Equal(400 / 304.8, ((MEPCurve)upgraded.GetElement(new ElementId(111))).Width, 6);
                // 6000 by 4000 mm, divided by 304.8 twice, gives the room's area in square feet,
                // about 258.3.
                Assert.Equal(6000 * 4000 / 304.8 / 304.8, ((Autodesk.Revit.DB.Architecture.Room)upgraded.GetElement(new ElementId(501))).Area, 6);
                // The floor's box reaches down to -200 mm.
                Assert.Equal(-200 / 304.8, upgraded.GetElement(new ElementId(601)).get_BoundingBox(null).Min.Z, 6);
            }
            finally
            {
                File.Delete(settings);
            }
        }

        [Fact]
        public void ZoomedRepaintsLeaveThePreviewLineWidthsAsSet()
        {
            using (var form = new System.Windows.Forms.Form())
            {
                // A 400 by 300 preview at the form's origin; its drawing box becomes the form's
                // first control.
                var previewer = new MelsaNor.PublicPreViewer.Previewer(form, 0, 0, 400, 300, 0);
                var curves = new List<MelsaNor.PublicPreViewer.CurveInfo> { new MelsaNor.PublicPreViewer.CurveInfo(Line.CreateBound(XYZ.Zero, new XYZ(10, 0, 0)), MelsaNor.PublicPreViewer.PenColor.PC_Red, 2f) };
                previewer.Curves = curves;
                form.Show();
                System.Windows.Forms.Control box = form.Controls[0];
                box.Focus();
                // Four wheel steps in (scale 1.24), then two repaints.
                for (int step = 0; step < 4; step++)
                {
                    // Each event is one 120 notch forward at (200,150), the middle of the 400 by
                    // 300 box.
                    previewer.MouseWheel(box, new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 200, 150, 120));
                }
                previewer.Refresh();
                previewer.Refresh();
                // The curve's width is still the 2 it was given, after zooming and repainting
                // twice.
                Assert.Equal(2f, curves[0].LineWidth);
            }
        }

        [Fact]
        public void CmdExportNWCStopsWhereTheNavisworksExporterIsNotInstalled()
        {
            // Where the exporter cannot be found, the command cancels and writes its not-found
            // message.
            Assert.Equal(Result.Cancelled, VelbeNexJobs.Run(new MelsaNor.ExportNavisworks.CmdExportNWC(), Open(), out string output));
            Assert.Contains("没有找到相应的Navisworks导出插件", output);
        }
    }
}
