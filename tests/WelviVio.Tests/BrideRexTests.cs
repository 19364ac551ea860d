using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using BrideRex;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 029 (BrideRex): the opening-detail command on tests/models/briderex-plan.xml, and the level order its floor
    /// selection rests on.
    /// </summary>
    public class BrideRexTests
    {
        /// <summary>
        /// The plan model sits two levels above the test binaries, under tests/models.
        /// </summary>
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "briderex-plan.xml");

        [Fact]
        public void OpeningDetailStopsAtItsLicenceCheck()
        {
            // Dialogs are closed automatically so the run cannot hang on one.
            var host = new RevitHost.AddInHost { CloseDialogsAfter = 500 };
            var output = new StringWriter();
            host.Start(StartTests.Manifest, output);
            host.RunCommand("CmdOpeningDetail", Model, output);
            host.Shutdown(output);
            Assert.Contains("command BrideRex.CmdOpeningDetail stopped", output.ToString());
            Assert.Contains("WPF does not run under Mono", output.ToString());
            // Past the check, its views chosen (the current one, as ticked), each is copied under its detail name; the
            // settings' grid choice measures the duct through the wall from the grid along it (grid 1), at its height.
            OpeningViewDataSetForm.BRadSelGrid = true;
            // The exporter is created by its type name from the command's assembly and run
            // directly. The licence check is never reached.
            var data = new Autodesk.Revit.UI.ExternalCommandData(new Autodesk.Revit.UI.UIApplication(ModelFile.Load(Model)));
            object exporter = System.Activator.CreateInstance(typeof(CmdOpeningDetail).Assembly.GetType("WallOpeningExport.OpeningDetailExporter"), data);
            // Execute blocks on the modal floor-selection form. The timer ticks every 200 ms on
            // the UI thread, through the modal loop, and answers OK.
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) => { foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<OpeningViewFloorSelectForm>().ToList()) form.DialogResult = System.Windows.Forms.DialogResult.OK; };
                timer.Start();
                exporter.GetType().GetMethod("Execute").Invoke(exporter, null);
            }
            Assert.Contains(new FilteredElementCollector(data.Application.ActiveUIDocument.Document).OfClass(typeof(ViewPlan)).ToElements(), v => v.Name == "1134Level 11122");
            // The static choice is reset before the next assertion, so a failure cannot leave it
            // set for other tests.
            OpeningViewDataSetForm.BRadSelGrid = false;
            // 2000 mm is the duct's height, in feet.
            Assert.Contains(new FilteredElementCollector(data.Application.ActiveUIDocument.Document).OfClass(typeof(CurveElement)).Cast<CurveElement>(), l => l.GeometryCurve.GetEndPoint(0).IsAlmostEqualTo(new XYZ(0, 0, 2000 / 304.8)));
        }

        [Fact]
        public void LevelsAreOrderedByElevationLowestFirst()
        {
            Document document = ModelFile.Parse("<model units=\"mm\"><element id=\"11\" class=\"Level\" name=\"2F\" elevation=\"3000\"/>" +
                "<element id=\"12\" class=\"Level\" name=\"B1\" elevation=\"-3000\"/><element id=\"13\" class=\"Level\" name=\"1F\" elevation=\"0\"/></model>");
            List<Level> levels = new FilteredElementCollector(document).OfClass(typeof(Level)).Cast<Level>().ToList();
            // The comparer orders by elevation, so a negative elevation (B1 at -3000) comes first.
            levels.Sort(new LevelComparer());
            Assert.Equal(new[] { "B1", "1F", "2F" }, levels.Select(l => l.Name));
        }
    }
}
