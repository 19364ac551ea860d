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
    /// <summary>033 WelviVio opening commands (WelviVio.Revit.MEP.Opening, SolsaTo) on a wall that a pipe, a duct and a tray cross.</summary>
    public class OpeningTests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "opening-walls.xml");

        private static ExternalCommandData Open() => new ExternalCommandData(new UIApplication(ModelFile.Load(Model)));

        /// <summary>Runs the command in-process; its file dialog is answered OK with the given file, other modal dialogs are closed (and named in the output).</summary>
        private static Result Run(IExternalCommand command, ExternalCommandData data, string file, out string output)
        {
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                    {
                        Console.WriteLine("dialog " + form.GetType().Name + " \"" + form.Text + "\"");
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
                return VelbeNexJobs.Run(command, data, out output);
            }
        }

        [Fact]
        public void CmdOpeningToDbFindsTheOpeningsWhereThePipeDuctAndTrayCrossTheWall()
        {
            var app = new ShowDlgApp();
            app.OnStartup(new UIControlledApplication());
            string file = Path.Combine(Path.GetTempPath(), "opening-" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                var result = Run(new CmdOpeningToDb(), Open(), file, out string output);
                Assert.Equal(Result.Succeeded, result);
                var openings = app.OpeningDetectDialog.OpiningList.OfType<DbWallToBeOpened>().ToList();
                Assert.Equal(new[] { CutType.ePipe, CutType.eDuct, CutType.eBridge }.OrderBy(c => c), openings.Select(o => o.CutType).OrderBy(c => c));
            }
            finally
            {
                app.CloseDlgOpeningDetect();
                app.OnShutdown(new UIControlledApplication());
                File.Delete(file);
            }
        }
    }
}
