/*
 * Checks the extended filter command end to end through the test host's text output, and checks
 * FilterManager's tree on its own. FillTree builds category rows with type rows under them and
 * returns each type row mapped to its elements. CheckedElements then gathers the elements of the
 * rows left checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using ExtendedFilter.ExtendedFilter;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>002_ExtendedFilterExtendedFilter: the extended filter command and the tree it filters by.</summary>
    public class ExtendedFilterTests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "extendedfilter-CmdExtendedFilter.xml");

        /// <summary>
        /// RunThroughHost gives back the host's printed log, which the tests search for dialog
        /// titles and the result line.
        /// </summary>
        private static string Run(string model) => StartTests.RunThroughHost("CmdExtendedFilter", model);

        [Fact]
        public void CmdExtendedFilterShowsTheSelectionByCategoryAndType()
        {
            string output = Run(Model);
            Assert.Contains("dialog \"扩展过滤\"", output);
            Assert.Contains("CmdExtendedFilter: Succeeded", output);
        }

        [Fact]
        public void InAScheduleWithNoOtherViewTheFilterDoesNotStart()
        {
            string model = Path.Combine(Path.GetTempPath(), "extendedfilter-" + Guid.NewGuid().ToString("N") + ".xml");
            // A model whose only view is an active schedule, so the command has no other view to
            // work in.
            File.WriteAllText(model, "<model title='Schedule only'><element id='301' class='ViewSchedule' name='Walls'/><activeView id='301'/></model>");
            string output = Run(model);
            Assert.Contains("CmdExtendedFilter: Cancelled", output);
            Assert.DoesNotContain("扩展过滤", output);
        }

        [Fact]
        public void TheSelectionKeepsTheTypesLeftChecked()
        {
            Document doc = ModelFile.Load(Model);
            // Walls, doors, lines and element 401 of the shared model, picked by id.
            List<Element> elements = new[] { 121, 122, 123, 131, 132, 401 }.Select(id => doc.GetElement(new ElementId(id))).ToList();
            var tree = new TreeListView();
            Dictionary<TreeListViewItem, List<Element>> groups = FilterManager.FillTree(tree, doc, elements);
            TreeListViewItem thin = groups.Keys.Single(item => item.Text == "Generic - 100mm");
            // Categories under Revit's names.
            Assert.Equal(new[] { "Doors", "Lines", "Walls" }, groups.Keys.Select(item => item.Parent.Text).Distinct().OrderBy(t => t));
            // SubItems[1] is the count column: two elements share that wall type.
            Assert.Equal("2", groups.Keys.Single(item => item.Text == "Generic - 200mm").SubItems[1].Text);
            // Same-named types of two families are two rows.
            Assert.Equal(2, groups.Keys.Count(item => item.Text == "900 x 2100"));
            thin.Checked = false;
            // Unchecking the 100mm row drops only element 123, its single member.
            Assert.Equal(new[] { 121, 122, 131, 132, 401 }, FilterManager.CheckedElements(groups).Select(e => e.Id.IntegerValue).OrderBy(i => i));
            // Unchecking a category drops all its types.
            thin.Parent.Checked = false;
            Assert.Equal(new[] { 131, 132, 401 }, FilterManager.CheckedElements(groups).Select(e => e.Id.IntegerValue).OrderBy(i => i));
            // Rooms have no type: two rooms of other names are two rows, not one under the first's name.
            Assert.Equal(2, FilterManager.FillTree(new TreeListView(), doc, new[] { 141, 142 }.Select(id => doc.GetElement(new ElementId(id))).ToList()).Count);
        }
    }
}
