/*
 * Runs the plumbing commands on model files loaded fresh for each test, then reads the changed
 * document to check the outcome. Commands run directly through Execute. When a command opens its
 * FamilyUpdate mode dialog, a Windows Forms timer answers it from the message loop that the modal
 * dialog keeps running. The FamilyUpdate tests all start from one model. Each test opens it again,
 * so one test's edits never reach the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Plumbing;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 013 (WelviVio.Plumbing): its three commands on small plan models whose queued picks stand for the
    /// user's clicks (an empty queue is Esc), and the rules they rest on.
    /// </summary>
    public class WelviVioPlumbingTests : IDisposable
    {
        /// <summary>Window events left by a test (the line-length window was closed) are handled before the next one, or
        /// Mono ends that test's modal dialog at once.</summary>
        public void Dispose() => System.Windows.Forms.Application.DoEvents();

        /// <summary>
        /// Two directory levels above the test binaries, then tests/models.
        /// </summary>
        private static readonly string Models = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models");

        /// <summary>
        /// Every call loads the file again and wraps it in a new UIApplication, so each test edits
        /// its own document.
        /// </summary>
        private static ExternalCommandData Open(string model) =>
            new ExternalCommandData(new UIApplication(ModelFile.Load(Path.Combine(Models, model))));

        private static Result Run(IExternalCommand command, ExternalCommandData data)
        {
            // Execute takes the message by ref; it starts empty and is not checked afterwards.
            string message = "";
            return command.Execute(data, ref message, new ElementSet());
        }

        /// <summary>Runs the command; the mode dialog is answered with the given choice (and check box) as a user would.</summary>
        private static Result RunAnswering(IExternalCommand command, ExternalCommandData data, System.Windows.Forms.DialogResult answer, bool replaces)
        {
            // A Windows Forms timer ticks on the UI thread, so it still fires while the command
            // blocks inside its modal dialog; every 100 ms it looks for a dialog to answer.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Only visible FamilyUpdate forms are answered. ToList takes a snapshot, so
                    // closing a form during the loop does not change the collection being
                    // enumerated.
                    foreach (FormFamilyUpdate form in System.Windows.Forms.Application.OpenForms.OfType<FormFamilyUpdate>().Where(f => f.Visible).ToList())
                    {
                        // The check box value is set before DialogResult, because setting
                        // DialogResult on a modal form closes it.
                        form.istrue = replaces;
                        form.DialogResult = answer;
                    }
                };
                timer.Start();
                return Run(command, data);
            }
        }

        /// <summary>
        /// Throws if the id is missing or is not a family instance: the null cast passes and Symbol
        /// then fails.
        /// </summary>
        private static string TypeOf(Document document, int id) => ((FamilyInstance)document.GetElement(new ElementId(id))).Symbol.Name;

        [Fact]
        public void FamilyUpdateGivesEachPickedInstanceTheFirstPicksType()
        {
            ExternalCommandData data = Open("plumbing-FamilyUpdate.xml");
            Assert.Equal(Result.Succeeded, RunAnswering(new FamilyUpdate(), data, System.Windows.Forms.DialogResult.Yes, false));
            Document document = data.Application.ActiveUIDocument.Document;
            // 203 keeping Basin 500 shows that only the picked instance changes.
            Assert.Equal("Sink 600", TypeOf(document, 202));
            Assert.Equal("Basin 500", TypeOf(document, 203));
        }

        [Fact]
        public void FamilyUpdateSpiderReplacesEveryInstanceOfThePickedType()
        {
            ExternalCommandData data = Open("plumbing-FamilyUpdate.xml");
            // The spider command is answered No and still changes every instance of the type, both
            // 202 and 203.
            Assert.Equal(Result.Succeeded, RunAnswering(new FamilyUpdateSpider(), data, System.Windows.Forms.DialogResult.No, false));
            Document document = data.Application.ActiveUIDocument.Document;
            Assert.Equal("Sink 600", TypeOf(document, 202));
            Assert.Equal("Sink 600", TypeOf(document, 203));
        }

        [Fact]
        public void FamilyUpdateWithReplacesDeletesTheOldInstanceAndPlacesTheNewFamilyThere()
        {
            ExternalCommandData data = Open("plumbing-FamilyUpdate.xml");
            Assert.Equal(Result.Succeeded, RunAnswering(new FamilyUpdate(), data, System.Windows.Forms.DialogResult.Yes, true));
            Document document = data.Application.ActiveUIDocument.Document;
            Assert.Null(document.GetElement(new ElementId(202)));
            // The new instance is found as the only one with an id above 1000. This relies on new
            // elements getting ids above every id in the model.
            FamilyInstance placed = new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single(f => f.Id.IntegerValue > 1000);
            Assert.Equal("Sink 600", placed.Symbol.Name);
            // 2000 mm is divided by 304.8 to give Revit's internal feet; the new family sits where
            // 202 stood.
            Assert.True(new XYZ(2000 / 304.8, 0, 0).IsAlmostEqualTo((placed.Location as LocationPoint).Point));
        }

        [Fact]
        public void FamilyUpdateClosedAtItsModeDialogReplacesNothing()
        {
            ExternalCommandData data = Open("plumbing-FamilyUpdate.xml");
            // Closing the dialog with Cancel still counts as success, but 202 keeps its type.
            Assert.Equal(Result.Succeeded, RunAnswering(new FamilyUpdate(), data, System.Windows.Forms.DialogResult.Cancel, false));
            Document document = data.Application.ActiveUIDocument.Document;
            Assert.Equal("Basin 500", TypeOf(document, 202));
        }

        [Fact]
        public void DrawLineAndWriteLengthDrawsTheOutlineAndWritesItsLengthAndArea()
        {
            ExternalCommandData data = Open("plumbing-DrawLineAndWriteLength.xml");
            Assert.Equal(Result.Succeeded, Run(new DrawLineAndWriteLength(), data));
            Document document = data.Application.ActiveUIDocument.Document;
            // Four detail lines with a total length of 10 m and an area of 6 m² fit, for example,
            // a 3 m by 2 m rectangle: 2·(3+2) = 10 and 3·2 = 6.
            Assert.Equal(4, new FilteredElementCollector(document).OfClass(typeof(DetailLine)).Count());
            TextNote note = new FilteredElementCollector(document).OfClass(typeof(TextNote)).Cast<TextNote>().Single();
            Assert.Equal("总长度=10m       总面积=6m²", note.Text);
        }
    }
}
