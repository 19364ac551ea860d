using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using WelviVio.HVAC;
using WelviVio.HVAC.LevelIndependentTag;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>
    /// Part 008 (WelviVio.HVAC marks): its four commands on tests/models/hvac008-pipes.xml, and how the
    /// quick-locate marks split a section at its boundaries; behind the licence check, the marks' own work on
    /// tests/models/hvac008-marks.xml (pipes and ducts on an upper level, the tag families loaded).
    /// </summary>
    public class HVAC008Tests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "hvac008-pipes.xml");

        private static readonly string Marks = Path.Combine(Path.GetDirectoryName(Model), "hvac008-marks.xml");

        /// <summary>The marks' model with the picks given, and its view of that id active.</summary>
        private static ExternalCommandData OpenMarks(string picks, int view = 301)
        {
            string path = Path.Combine(Path.GetTempPath(), "hvac008-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, Regex.Replace(File.ReadAllText(Marks), "<picks>.*?</picks>", "<picks>" + picks + "</picks>", RegexOptions.Singleline));
            try
            {
                var data = new ExternalCommandData(new UIApplication(ModelFile.Load(path)));
                data.Application.ActiveUIDocument.ActiveView = (Autodesk.Revit.DB.View)data.Application.ActiveUIDocument.Document.GetElement(new ElementId(view));
                return data;
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static List<IndependentTag> Tags(Document doc) => new FilteredElementCollector(doc).OfClass(typeof(IndependentTag)).Cast<IndependentTag>().ToList();

        private static XYZ Mm(IndependentTag tag) => tag.TagHeadPosition * 304.8;

        [Fact]
        public void DiameterMarkOfAPipeAlongYTakesTheLoadedMarkTypeAboveIt()
        {
            // PipeDiameterMark past its licence check: the pipe on Level 2 picked at its middle, then again, its form's default (single, up).
            ExternalCommandData data = OpenMarks("<pick ids=\"101\" x=\"1000\" y=\"3000\" z=\"7000\"/><pick ids=\"101\" x=\"1000\" y=\"5000\" z=\"7000\"/>");
            using (var form = new FormPipeDiameterMark())
            {
                new PipeDiameterMarkOperation(data, form).Execute(true);
            }
            // The second pick is marked too (each round ends reading the settings' tag family list, which the shipped settings
            // lacked: it threw, and the marking ended after the first).
            List<IndependentTag> tags = Tags(data.Application.ActiveUIDocument.Document);
            Assert.Equal(new[] { 3000.0, 5000.0 }, tags.Select(t => Math.Round(Mm(t).Y)));
            // The mark, of the loaded diameter mark's type (the lookup compared the family's name and "缺省" with "10658.rfa": none
            // found), left of the pipe, above it as its text reads along Y.
            IndependentTag tag = tags.First();
            Assert.Equal(31, tag.GetTypeId().IntegerValue);
            Assert.InRange(Mm(tag).X, 800, 950);
            Assert.Equal(3000, Mm(tag).Y, 3);
        }

        [Fact]
        public void LevelTagsOfPipesPickedByRectangleTakeTheLoadedTagOnTheLine()
        {
            // PipeIndepententTag past its licence check, on a plan: several pipes, no triangle, no leader, on the line.
            if (PipeIndepententTag.wndRevit == null) PipeIndepententTag.wndRevit = new ZalreNor.WinForm.WindowHandle(IntPtr.Zero);
            List<IndependentTag> TagsOn(int view, ViewDetailLevel detail = ViewDetailLevel.Medium)
            {
                ExternalCommandData data = OpenMarks("<pick ids=\"101 102\"/>", view);
                data.Application.ActiveUIDocument.ActiveView.DetailLevel = detail;
                using (var form = new FrmLevelIndependentTag(true))
                {
                    form.Show();
                    form.rdoNoTriangle.Checked = form.rdoMutliple.Checked = form.rdoNoLeadWire.Checked = form.rdoOnLine.Checked = true;
                    form.CommomFont.LeadDistance = MarkPipeLevelUtility.GetTansferDistance(form.CommomFont.LeadDistance, 30);
                    form.CommomFont.TubeDistance = MarkPipeLevelUtility.GetTansferDistance(form.CommomFont.TubeDistance, 30);
                    new LevelIndependentTagOperate(data, form).Execute(true);
                }
                return Tags(data.Application.ActiveUIDocument.Document);
            }
            // Each pipe gets the level tag family's type (its name was read as a file name: none found, no tag made), the sloped
            // pipe's above it at its middle.
            List<IndependentTag> tags = TagsOn(301);
            Assert.Equal(new[] { 32, 32 }, tags.Select(t => t.GetTypeId().IntegerValue));
            IndependentTag sloped = tags.Single(t => t.TaggedLocalElementId.IntegerValue == 102);
            Assert.Equal(5000, Mm(sloped).X, 3);
            Assert.InRange(Mm(sloped).Y, 2050, 2200);
            // On the 1:50 plan the tag keeps its gap on paper: half the 1:100 plan's in the model (the scale was divided as a whole
            // number, 50 / 100 = 0, so the tag sat on the pipe).
            Assert.Equal((Mm(sloped).Y - 2000) / 2, Mm(TagsOn(303).Single(t => t.TaggedLocalElementId.IntegerValue == 102)).Y - 2000, 3);
            // On a Fine plan (pipes drawn to their size) the DN80 pipe's tag clears it by its own radius, 40 (it took the first
            // picked pipe's, DN50's 25).
            Assert.Equal(40, Mm(TagsOn(301, ViewDetailLevel.Fine).Single(t => t.TaggedLocalElementId.IntegerValue == 102)).Y - Mm(sloped).Y, 3);
        }

        /// <summary>DuctIndependentCommond's mark of one duct, without a leader, above it: size and level.</summary>
        private static IndependentTag MarkDuct(int view, int duct)
        {
            ExternalCommandData data = OpenMarks("", view);
            UIDocument uiDoc = data.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;
            using (var form = new FrmDuctIndependent())
            {
                form.chbSize.Checked = form.chbLevel.Checked = true;
                form.chbCode.Checked = form.chbAir.Checked = form.chbSpeed.Checked = false;
                form.rboSingle.Checked = form.rboNoLine.Checked = form.rboUpLine.Checked = true;
                form.commFont.TubeDistance = MarkPipeLevelUtility.GetTansferDistance(form.commFont.TubeDistance, 30);
                var marks = new DuctIndependent(doc, uiDoc.Selection, data.Application, uiDoc, form, new XYZ(5000, 5000, 7000) / 304.8, new ElementSet(), 1, 1);
                using (Transaction t = new Transaction(doc, "HY-setduct"))
                {
                    t.Start();
                    marks.SetDuctTag((Duct)doc.GetElement(new ElementId(duct)), null);
                    t.Commit();
                }
            }
            return Tags(doc).Single();
        }

        [Fact]
        public void DuctMarkOfARoundDuctTakesTheLoadedMarkTypeHalfItsDiameterAndTheGapAboveIt()
        {
            IndependentTag tag = MarkDuct(301, 112);
            // The duct mark family's type (its name was read as a file name: none found, and the mark failed).
            Assert.Equal(33, tag.GetTypeId().IntegerValue);
            // 200 (radius) + 60 (gap) + a quarter of the text's height + 10, above the duct.
            Assert.InRange(Mm(tag).Y - 7000, 250, 400);
        }

        [Fact]
        public void DuctMarkInASectionClearsTheDuctByHalfItsHeight()
        {
            // The 400 x 200 duct in a section: the mark sits half its height (100), not half its width (200), and the gap
            // (60 + a quarter of the text's height + 10: 166) above its centre. A section has no associated level (it read
            // the view's PLAN_VIEW_LEVEL and threw).
            IndependentTag tag = MarkDuct(302, 111);
            Assert.InRange(Mm(tag).Z - 7000, 250, 300);
        }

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

        [Fact]
        public void QuickLocateSectionsSortAlongTheirCommonLine()
        {
            // Three references on one line along X, given last first (the sort never put a later one after an earlier one).
            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(XYZ.Zero, new XYZ(10, 0, 0));
            List<SectionDimData> datas = new[] { 5.0, 1.0, 3.0 }.Select(x => new SectionDimData { Line = line, PointPro = new XYZ(x, 0, 0) }).ToList();
            datas.Sort(new SectionDimDataSort());
            Assert.Equal(new[] { 1.0, 3.0, 5.0 }, datas.Select(d => d.PointPro.X));
        }
    }
}
