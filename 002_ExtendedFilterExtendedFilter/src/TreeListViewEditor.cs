/*
 * Static helpers that build a TreeListView hierarchy. Each helper creates a named item with an
 * image, sets its check state, expands it and attaches it to the control or to a parent item.
 * Callers pass an item returned by AddRootItem or AddItem as the parent for the next level, then
 * append its column texts.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ExtendedFilter.ExtendedFilter
{
    public class TreeListViewEditor
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TreeListViewItem AddRootItem(string name, int imageIndex, bool isChecked, TreeListView parent)
        {
            TreeListViewItem treeListViewItem = new TreeListViewItem(name, imageIndex);
            treeListViewItem.Checked = isChecked;
            treeListViewItem.Expand();
            parent.Items.Add(treeListViewItem);
            return treeListViewItem;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TreeListViewItem AddItem(string name, int imageIndex, bool isChecked, TreeListViewItem parent)
        {
            // Same steps as AddRootItem, but the item goes under another item rather than at the
            // top level.
            TreeListViewItem treeListViewItem = new TreeListViewItem(name, imageIndex);
            treeListViewItem.Checked = isChecked;
            treeListViewItem.Expand();
            parent.Items.Add(treeListViewItem);
            return treeListViewItem;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ListViewItem.ListViewSubItem AddColumnItem(string value, TreeListViewItem parent)
        {
            // The new sub-item is returned so the caller can adjust it.
            return ((ListViewItem)parent).SubItems.Add(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddColumnItems(List<string> values, int startIndex, TreeListViewItem parent)
        {
            // Values are appended in list order. With four values and startIndex 1, values 1 to 3
            // become three sub-items. A startIndex at or past Count adds nothing.
            for (int index = startIndex; index < values.Count; ++index)
                TreeListViewEditor.AddColumnItem(values[index], parent);
        }
    }
}
