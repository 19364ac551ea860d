// Stands in for the TreeListView WinForms control library (an outside control: a list view whose rows
// form a tree): a small working replacement with only what the add-in calls (a tree's and an item's
// Items.Add, an item made from a name and an image index, Expand, and the ListViewItem it is), written
// from the callers in 002_ExtendedFilterExtendedFilter.
namespace System.Windows.Forms
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// A details list view whose rows are the root items and, below each expanded item, its children,
    /// indented one step a level.
    /// </summary>
    public class TreeListView : ListView
    {
        public TreeListView()
        {
            this.View = View.Details;
            this.FullRowSelect = true;
            this.Items = new TreeListViewItemCollection(this, null);
        }

        public new TreeListViewItemCollection Items { get; }

        internal void Refill()
        {
            this.BeginUpdate();
            base.Items.Clear();
            foreach (TreeListViewItem item in this.Items)
                this.AddRows(item, 0);
            this.EndUpdate();
        }

        private void AddRows(TreeListViewItem item, int level)
        {
            item.IndentCount = level;
            base.Items.Add(item);
            if (!item.IsExpanded)
                return;
            foreach (TreeListViewItem child in item.Items)
                this.AddRows(child, level + 1);
        }
    }

    /// <summary>A row of a TreeListView that holds child rows.</summary>
    public class TreeListViewItem : ListViewItem
    {
        public TreeListViewItem(string text, int imageIndex) : base(text, imageIndex)
        {
            this.Items = new TreeListViewItemCollection(null, this);
        }

        public TreeListViewItemCollection Items { get; }

        public TreeListViewItem Parent { get; internal set; }

        public bool IsExpanded { get; private set; }

        internal TreeListView Tree { get; set; }

        public void Expand()
        {
            this.IsExpanded = true;
            this.FindTree()?.Refill();
        }

        public void Collapse()
        {
            this.IsExpanded = false;
            this.FindTree()?.Refill();
        }

        internal TreeListView FindTree()
        {
            TreeListViewItem item = this;
            while (item.Parent != null)
                item = item.Parent;
            return item.Tree;
        }
    }

    /// <summary>The root items of a tree, or the children of an item.</summary>
    public class TreeListViewItemCollection : Collection<TreeListViewItem>
    {
        private readonly TreeListView tree;
        private readonly TreeListViewItem owner;

        internal TreeListViewItemCollection(TreeListView tree, TreeListViewItem owner)
        {
            this.tree = tree;
            this.owner = owner;
        }

        public new TreeListViewItem Add(TreeListViewItem item)
        {
            base.Add(item);
            return item;
        }

        protected override void InsertItem(int index, TreeListViewItem item)
        {
            item.Parent = this.owner;
            item.Tree = this.tree;
            base.InsertItem(index, item);
            (this.tree ?? this.owner.FindTree())?.Refill();
        }
    }
}
