using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WelviVio.HVAC;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 008 (WelviVio.HVAC marks): its four commands on tests/models/hvac008-pipes.xml, and how the
    /// quick-locate marks split a section at its boundaries.
    /// </summary>
    public class HVAC008Tests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "hvac008-pipes.xml");

        [Theory]
        [InlineData("CmdMultipePipeDim")]
        [InlineData("CmdQuickLocate")]
        [InlineData("PipeDiameterMark")]
        [InlineData("PipeIndepententTag")]
        public void MarkCommandStopsAtItsLicenceCheck(string command)
        {
            string output = StartTests.RunThroughHost(command, Model);
            // The check's code shows WPF message boxes, so under Mono the command stops there.
            Assert.Contains("command WelviVio.HVAC." + command + " stopped", output);
            Assert.Contains("WPF does not run under Mono", output);
        }

        /// <summary>Behind the licence check: the mark settings screen, a prefix added on its 材料前缀 screen (确定), then its own 确定.</summary>
        [Fact]
        public void PrefixesSavedOnThePrefixScreenOutliveTheMarkSettingsOK()
        {
            string file = Path.Combine(WelviVio.LIB.Product.UserDataLocation, "HYMarkSetting.xml");
            File.Delete(file);
            using (var form = new FormTotalMarkSetting(ShowMarkType.Diameter))
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form && !f.IsDisposed && f.Tag == null).ToList())
                    {
                        open.Tag = "seen";
                        // The prefix screen adds its default row and saves; each form is then closed.
                        open.BeginInvoke((Action)(() =>
                        {
                            try { if (open is FormPrefixSetting) foreach (string name in new[] { "btnAdd", "btnSure" }) open.Controls.Find(name, true).OfType<Button>().Single().PerformClick(); }
                            finally { open.Close(); }
                        }));
                    }
                };
                timer.Start();
                form.Show();
                form.Controls.OfType<TabControl>().Single().SelectedTab.Controls.OfType<Button>().Single().PerformClick();
                ((Button)form.AcceptButton).PerformClick();
            }
            Assert.Contains("Prefix=\"DN\"", File.ReadAllText(file));
        }

        [Fact]
        public void QuickLocateSectionsSplitAtBoundariesWhichEndOneRunAndStartTheNext()
        {
            OperatorType[] types = { OperatorType.Axis, OperatorType.Pipe, OperatorType.Pipe, OperatorType.Grid, OperatorType.Duct };
            List<SectionDimData> datas = types.Select(t => new SectionDimData { Type = t }).ToList();
            // SectionDimHelper is internal to the add-in.
            var split = typeof(SectionDimData).Assembly.GetType("SectionDimensioning.SectionDimHelper").GetMethod("SplitSectionsByBoundary");
            var runs = (List<List<SectionDimData>>)split.Invoke(null, new object[] { datas });
            Assert.Equal(new[] { "Axis Pipe Pipe Grid", "Grid Duct" }, runs.Select(r => string.Join(" ", r.Select(d => d.Type))));
            Assert.Empty((List<List<SectionDimData>>)split.Invoke(null, new object[] { datas.Take(1).ToList() }));
        }
    }
}
