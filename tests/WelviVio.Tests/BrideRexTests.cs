/*
 * Runs the BrideRex opening-detail command through the add-in host until its licence check stops
 * it, and then drives the command's internal exporter and annotator directly. Those internal types
 * are looked up by name in the command's assembly and reached by reflection. The host run and the
 * exporter run load the same model file separately, so neither sees the other's changes. The
 * static grid flag is set before the exporter runs and reset before the last assertion. The level
 * test sorts levels of a small model parsed from text.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
        /// The model path is built from the folder two levels above StartTests.BinDir, so it
        /// depends on how deep the test binaries sit.
        /// </summary>
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "briderex-plan.xml");

        [Fact]
        public void OpeningDetailStopsAtItsLicenceCheck()
        {
            var host = new RevitHost.AddInHost { CloseDialogsAfter = 500 };
            // Start, RunCommand and Shutdown all write to this one writer, so both assertions
            // below search a single transcript of the whole run.
            var output = new StringWriter();
            host.Start(StartTests.Manifest, output);
            host.RunCommand("CmdOpeningDetail", Model, output);
            host.Shutdown(output);
            Assert.Contains("command BrideRex.CmdOpeningDetail stopped", output.ToString());
            Assert.Contains("WPF does not run under Mono", output.ToString());
            // Past the check, its views chosen (the current one, as ticked), each is copied under its detail name; the
            // settings' grid choice measures the duct through the wall from the grid along it (grid 1), at its height.
            OpeningViewDataSetForm.BRadSelGrid = true;
            // This fresh document is loaded from the same file and is unaffected by the host run
            // above.
            var data = new Autodesk.Revit.UI.ExternalCommandData(new Autodesk.Revit.UI.UIApplication(ModelFile.Load(Model)));
            // The exporter is built with the command data as its one constructor argument;
            // Assembly.GetType returns null if that full name is not found, and CreateInstance
            // then throws.
            object exporter = System.Activator.CreateInstance(typeof(CmdOpeningDetail).Assembly.GetType("WallOpeningExport.OpeningDetailExporter"), data);
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // ToList copies OpenForms first, so the loop does not enumerate the live
                // collection while confirmed forms close.
                timer.Tick += (sender, e) => { foreach (var form in System.Windows.Forms.Application.OpenForms.OfType<OpeningViewFloorSelectForm>().ToList()) form.DialogResult = System.Windows.Forms.DialogResult.OK; };
                timer.Start();
                // Execute takes no arguments and waits on the floor-selection dialog, which the
                // timer answers; the timer is disposed only after Execute returns.
                exporter.GetType().GetMethod("Execute").Invoke(exporter, null);
            }
            Assert.Contains(new FilteredElementCollector(data.Application.ActiveUIDocument.Document).OfClass(typeof(ViewPlan)).ToElements(), v => v.Name == "1134Level 11122");
            OpeningViewDataSetForm.BRadSelGrid = false;
            // 2000 / 304.8 turns 2000 mm into feet, the document's internal unit (about 6.562 ft);
            // IsAlmostEqualTo tolerates rounding.
            Assert.Contains(new FilteredElementCollector(data.Application.ActiveUIDocument.Document).OfClass(typeof(CurveElement)).Cast<CurveElement>(), l => l.GeometryCurve.GetEndPoint(0).IsAlmostEqualTo(new XYZ(0, 0, 2000 / 304.8)));
        }

        /// <summary>An opening whose family name has no size marker is labelled with its bottom level in millimetres (it was
        /// given in feet, rounded: 6).</summary>
        [Fact]
        public void OpeningLabelGivesTheBottomLevelInMillimetres()
        {
            // Family type 31 and instance 301 on level 11 are spliced in before the closing model
            // tag, and the result is parsed, so the file on disk is left unchanged.
            Document doc = ModelFile.Parse(File.ReadAllText(Model).Replace("</model>", "<element id=\"31\" class=\"FamilySymbol\" category=\"OST_GenericModel\" family=\"Opening\" name=\"Round\"/>"
                + "<element id=\"301\" class=\"FamilyInstance\" type=\"31\" level=\"11\"><point x=\"1500\" y=\"0\" z=\"1900\"/><param name=\"254\" storage=\"Double\" value=\"1900\" length=\"true\"/></element></model>"));
            System.Type type = typeof(CmdOpeningDetail).Assembly.GetType("OpeningAnnotation.OpeningAnnotator");
            object annotator = System.Activator.CreateInstance(type);
            BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            // Setting the private docs field directly gives the annotator this one document
            // without any other setup.
            type.GetField("docs", flags).SetValue(annotator, new List<Document> { doc });
            object link = System.Activator.CreateInstance(typeof(CmdOpeningDetail).Assembly.GetType("ElementModels.HostElementLink"));
            link.GetType().GetField("HostElement").SetValue(link, doc.GetElement(new ElementId(103)));
            // Invoke writes ref and out results back into this array, so the label computed by the
            // method is read from slot 4 after the call.
            object[] args = { link, doc.GetElement(new ElementId(301)), 0, doc.GetElement(new ElementId(201)), null, null };
            type.GetMethod("GetOpeningParValues", flags).Invoke(annotator, args);
            Assert.Equal("3101900318", args[4]);
        }

        [Fact]
        public void LevelsAreOrderedByElevationLowestFirst()
        {
            // Levels are listed in neither elevation, name nor id order, so only sorting by
            // elevation yields B1, 1F, 2F.
            Document document = ModelFile.Parse("<model units=\"mm\"><element id=\"11\" class=\"Level\" name=\"2F\" elevation=\"3000\"/>" +
                "<element id=\"12\" class=\"Level\" name=\"B1\" elevation=\"-3000\"/><element id=\"13\" class=\"Level\" name=\"1F\" elevation=\"0\"/></model>");
            List<Level> levels = new FilteredElementCollector(document).OfClass(typeof(Level)).Cast<Level>().ToList();
            levels.Sort(new LevelComparer());
            Assert.Equal(new[] { "B1", "1F", "2F" }, levels.Select(l => l.Name));
        }
    }
}
