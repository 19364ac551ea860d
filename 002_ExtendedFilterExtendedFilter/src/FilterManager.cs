using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace ExtendedFilter.ExtendedFilter
{
    /// <summary>
    /// The extended filter (its class was not shipped; written from CmdExtendedFilter, which makes it and
    /// calls ExtendedFilter, and TreeListViewEditor): the selected elements (or, with nothing selected,
    /// those picked) are listed by category and type with their counts, and the selection becomes the
    /// elements of the types left checked.
    /// </summary>
    public class FilterManager
    {
        private ExternalCommandData m_cmdData;

        public FilterManager(ExternalCommandData cmdData)
        {
            m_cmdData = cmdData;
        }

        public void ExtendedFilter()
        {
            UIDocument uiDoc = m_cmdData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;
            List<Element> elements = uiDoc.Selection.GetElementIds().Select(id => doc.GetElement(id)).ToList();
            if (elements.Count == 0)
                elements = uiDoc.Selection.PickObjects(ObjectType.Element, "请选择要过滤的图元").Select(r => doc.GetElement(r)).ToList();
            elements = elements.Where(e => e != null && e.Category != null).ToList();

            using (Form form = new Form())
            {
                form.Text = "扩展过滤";
                form.Size = new Size(420, 480);
                form.StartPosition = FormStartPosition.CenterScreen;
                TreeListView tree = new TreeListView { Dock = DockStyle.Fill, CheckBoxes = true };
                tree.Columns.Add("名称", 280);
                tree.Columns.Add("数量", 80);
                Dictionary<TreeListViewItem, List<Element>> groups = FillTree(tree, doc, elements);
                Button ok = new Button { Text = "确定", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(tree);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog() != DialogResult.OK)
                    return;
                uiDoc.Selection.SetElementIds(CheckedElements(groups).Select(e => e.Id).ToList());
            }
        }

        /// <summary>A root row for each category, a row for each type in it; each row shows its count.</summary>
        public static Dictionary<TreeListViewItem, List<Element>> FillTree(TreeListView tree, Document doc, List<Element> elements)
        {
            Dictionary<TreeListViewItem, List<Element>> groups = new Dictionary<TreeListViewItem, List<Element>>();
            foreach (IGrouping<string, Element> category in elements.GroupBy(e => e.Category.Name))
            {
                TreeListViewItem root = TreeListViewEditor.AddRootItem(category.Key, 0, true, tree);
                TreeListViewEditor.AddColumnItem(category.Count().ToString(), root);
                // By type and the row's name, so elements with no type (rooms) are told apart by their names.
                foreach (var type in category.GroupBy(e => new { Type = e.GetTypeId(), Name = TypeName(doc, e) }))
                {
                    TreeListViewItem item = TreeListViewEditor.AddItem(TypeName(doc, type.First()), 0, true, root);
                    TreeListViewEditor.AddColumnItem(type.Count().ToString(), item);
                    groups.Add(item, type.ToList());
                }
            }
            return groups;
        }

        /// <summary>The elements of the type rows checked under a checked category.</summary>
        public static List<Element> CheckedElements(Dictionary<TreeListViewItem, List<Element>> groups)
        {
            return groups.Where(g => g.Key.Checked && g.Key.Parent.Checked).SelectMany(g => g.Value).ToList();
        }

        private static string TypeName(Document doc, Element element)
        {
            Element type = doc.GetElement(element.GetTypeId());
            return type != null ? type.Name : element.Name;
        }
    }
}
