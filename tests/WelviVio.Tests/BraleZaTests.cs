/*
 * Tests the view commands: each test loads an XML model from tests/models into a fresh
 * ExternalCommandData, runs one command through VelbeNexJobs and checks the active view, its crop
 * box, the collected dialog texts or the printed output. Open can swap one piece of model text
 * before loading, which lets a test vary a shared model. Run gives back the command's text output.
 * RunClosingDialogs fills the given list with the dialogs' texts, which the tests then search.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>036 BraleZa: the view commands (crop a view to a picked box; zoom the open views onto picked elements).</summary>
    public class BraleZaTests
    {
        /// <summary>
        /// Two directories above StartTests.BinDir, then tests/models: the models are read from the
        /// source tree, not copied next to the binaries.
        /// </summary>
        private static readonly string Models = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models");

        private static ExternalCommandData Open(string model, string replace = null, string with = null)
        {
            string xml = File.ReadAllText(Path.Combine(Models, model));
            // Plain text replacement of every occurrence; if the text is not found, the model
            // loads unchanged and the test checks the wrong case without any error.
            if (replace != null) xml = xml.Replace(replace, with);
            // A GUID in "N" form (32 hex digits) keeps temp names from clashing when tests run
            // side by side.
            string path = Path.Combine(Path.GetTempPath(), "braleza-" + System.Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, xml);
            try
            {
                return new ExternalCommandData(new UIApplication(ModelFile.Load(path)));
            }
            finally
            {
                // Runs after ModelFile.Load has returned or thrown, so no temp model is left
                // behind either way.
                File.Delete(path);
            }
        }

        [Fact]
        public void CmdViewScopeCreationCropsTheActivePlanToThePickedBox()
        {
            ExternalCommandData data = Open("braleza-crop.xml");
            Assert.Equal(Result.Succeeded, VelbeNexJobs.Run(new BraleZa.CmdViewScopeCreation(), data, out string output));
            View plan = data.Application.ActiveUIDocument.ActiveView;
            // Revit lengths are in feet and a foot is 304.8 mm, so 1000 mm is 1000 / 304.8 ≈
            // 3.280840 ft; the asserts compare to 6 decimals.
            double mm = 1 / 304.8;
            Assert.Equal(1000 * mm, plan.CropBox.Min.X, 6);
            Assert.Equal(-500 * mm, plan.CropBox.Min.Y, 6);
            Assert.Equal(4000 * mm, plan.CropBox.Max.X, 6);
            Assert.Equal(1500 * mm, plan.CropBox.Max.Y, 6);
            // A value of 1 means the view's crop is switched on, not only sized.
            Assert.Equal(1, plan.get_Parameter(BuiltInParameter.VIEWER_CROP_REGION).AsInteger());
        }

        [Fact]
        public void CmdViewScopeCreationStopsWhereTheCropCannotBeEdited()
        {
            // Turns the self-closing Level 1 element into one carrying a read-only
            // VIEWER_CROP_REGION_VISIBLE of 0, so the command must stop with the "not editable"
            // dialog.
            ExternalCommandData data = Open("braleza-crop.xml",
                "name=\"Level 1\"/>", "name=\"Level 1\"><param name=\"VIEWER_CROP_REGION_VISIBLE\" storage=\"Integer\" value=\"0\" readOnly=\"true\"/></element>");
            List<string> dialogs = new List<string>();
            Assert.Equal(Result.Failed, VelbeNexJobs.RunClosingDialogs(new BraleZa.CmdViewScopeCreation(), data, dialogs));
            Assert.Contains(dialogs, d => d.Contains("当前视图裁剪区域不可编辑"));
        }

        [Fact]
        public void CmdAboveFloorViewActivatesThePlanOfTheNextLevelUp()
        {
            ExternalCommandData data = Open("braleza-levels.xml");
            List<string> dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, VelbeNexJobs.RunClosingDialogs(new BraleZa.CmdAboveFloorView(), data, dialogs));
            Assert.Equal("Level 2", data.Application.ActiveUIDocument.ActiveView.Name);
            Assert.Empty(dialogs);
        }

        [Fact]
        public void CmdAboveFloorViewSaysSoOnTheTopLevel()
        {
            // Making view 303 active puts the user on Level 3; with no level above it, the command
            // still reports Succeeded but shows string_NotFound and leaves the view as it was.
            ExternalCommandData data = Open("braleza-levels.xml", "<activeView id=\"301\"/>", "<activeView id=\"303\"/>");
            List<string> dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, VelbeNexJobs.RunClosingDialogs(new BraleZa.CmdAboveFloorView(), data, dialogs));
            Assert.Equal("Level 3", data.Application.ActiveUIDocument.ActiveView.Name);
            Assert.Contains(dialogs, d => d.Contains("string_NotFound"));
        }

        /// <summary>From a 3D view it offers the floor plans to switch to (views read without a type were all left out).</summary>
        [Fact]
        public void CmdAboveFloorViewFromA3DViewOffersTheFloorPlans()
        {
            // Inserts a 3D view element into the model and makes it the active view in place of
            // 301.
            ExternalCommandData data = Open("braleza-levels.xml", "<activeView id=\"301\"/>", "<element id=\"401\" class=\"View3D\" viewType=\"ThreeD\" name=\"{3D}\"/><activeView id=\"401\"/>");
            List<string> dialogs = new List<string>();
            VelbeNexJobs.RunClosingDialogs(new BraleZa.CmdAboveFloorView(), data, dialogs);
            Assert.Contains(dialogs, d => d.Contains("Floor Plan->Level 1"));
        }

        [Fact]
        public void CmdView3dShowsTheModelViewWindowInItsView()
        {
            ExternalCommandData data = Open("braleza-view3d.xml");
            List<string> dialogs = new List<string>();
            Assert.Equal(Result.Succeeded, VelbeNexJobs.RunClosingDialogs(new BraleZa.CmdView3d(), data, dialogs));
            Assert.Empty(dialogs);
            Assert.Equal("#Show Element", data.Application.ActiveUIDocument.ActiveView.Name);
            List<string> nodes = new List<string>();
            // Walks the tree depth first, so child nodes such as the per-instance rows are
            // collected too.
            void Collect(System.Windows.Forms.TreeNodeCollection level) { foreach (System.Windows.Forms.TreeNode node in level) { nodes.Add(node.Text); Collect(node.Nodes); } }
            Collect(BraleZa.ShowDlgApp.MyWindow.m_MyForm.tvByCategory.Nodes);
            // Revit's category names; an instance is named by its type.
            Assert.Contains("Walls", nodes);
            Assert.Contains("Pipes", nodes);
            Assert.Contains("名称: Sink 600 ID: 201", nodes);
            // Closes the static window the command left open, so it is not still shown when later
            // tests run.
            BraleZa.ShowDlgApp.MyWindow.CloseForm();
        }

        [Fact]
        public void CmdZoomViewToSlectedAreaFollowsPicksUntilEsc()
        {
            ExternalCommandData data = Open("braleza-zoom.xml");
            // The pick loop ends only on Esc, which the command reports as Cancelled.
            Assert.Equal(Result.Cancelled, VelbeNexJobs.Run(new BraleZa.CmdZoomViewToSlectedArea(), data, out string output));
            // Splitting on the prompt gives one more piece than there are prompts: two prompts
            // give three pieces, so 3 - 1 = 2.
            Assert.Equal(2, output.Split(new[] { "[Pick] 选取对象" }, System.StringSplitOptions.None).Length - 1);
            // The open view keeps the zoom onto the wall, (0, -100) to (6000, 100) (its window was made anew at each ask).
            Assert.Equal(6000 / 304.8, data.Application.ActiveUIDocument.GetOpenUIViews()[0].GetZoomCorners()[1].X, 6);
        }
    }
}
