/*
 * Lists the families a source library has that the target lacks, and returns the user's choice.
 * FamilyLibDatabase.Compare fills the tree with category nodes tagged CategoryForSelect.
 * AddFamilyNodes then ticks every category and hangs one node per family under it. Ticking by hand
 * spreads to a node's children through trCompare_AfterCheck. On OK, Collect writes each family
 * node's tick back into FamilyForSelect.Selected and gathers the categories into CategoryList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace WeldeRex
{
    /// <summary>
    /// UI: before families are copied from a source library into a target one, shows the source's
    /// categories with the families the target lacks (FamilyLibDatabase.Compare), all ticked. OK
    /// gives every category in CategoryList, each family's Selected set to its tick.
    /// </summary>
    public class DlgCompare : Form
    {
        private TreeView trCompare;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// Empty until OK is pressed, so a cancelled dialog hands back no categories.
        /// </summary>
        private List<CategoryForSelect> categoryList = new List<CategoryForSelect>();

        public List<CategoryForSelect> CategoryList
        {
            get { return categoryList; }
        }

        public DlgCompare(FamilyLibDatabase target, FamilyLibDatabase source)
        {
            InitializeComponent();
            target.Compare(source, trCompare);
            foreach (TreeNode node in trCompare.Nodes)
            {
                AddFamilyNodes(node);
            }
        }

        /// <summary>
        /// Family nodes are added before the recursion, and the second loop only descends into
        /// nodes tagged CategoryForSelect, so the new family nodes are never walked.
        /// </summary>
        private static void AddFamilyNodes(TreeNode node)
        {
            node.Checked = true;
            CategoryForSelect cfs = node.Tag as CategoryForSelect;
            if (cfs != null)
            {
                foreach (FamilyForSelect ffs in cfs.FamilyList)
                {
                    TreeNode child = node.Nodes.Add(ffs.ToString());
                    child.Tag = ffs;
                    child.Checked = ffs.Selected;
                }
            }
            foreach (TreeNode child in node.Nodes)
            {
                if (child.Tag is CategoryForSelect)
                {
                    AddFamilyNodes(child);
                }
            }
        }

        private void trCompare_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Ticks set by code arrive as Unknown, including those set here and in AddFamilyNodes;
            // returning keeps them from re-entering this handler.
            if (e.Action == TreeViewAction.Unknown)
                return;
            foreach (TreeNode child in e.Node.Nodes)
                child.Checked = e.Node.Checked;
        }

        private void Collect(TreeNode node)
        {
            foreach (TreeNode child in node.Nodes)
            {
                if (child.Tag is FamilyForSelect)
                {
                    ((FamilyForSelect)child.Tag).Selected = child.Checked;
                }
                else if (child.Tag is CategoryForSelect)
                {
                    Collect(child);
                }
            }
            // The category is added after its subtree, so a sub-category comes before its parent:
            // root A holding B yields [B, A].
            if (node.Tag is CategoryForSelect)
            {
                categoryList.Add((CategoryForSelect)node.Tag);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            categoryList = new List<CategoryForSelect>();
            foreach (TreeNode node in trCompare.Nodes)
            {
                Collect(node);
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            this.trCompare = new TreeView();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.trCompare.CheckBoxes = true;
            this.trCompare.Location = new Point(12, 12);
            this.trCompare.Size = new Size(360, 380);
            this.trCompare.AfterCheck += new TreeViewEventHandler(this.trCompare_AfterCheck);
            this.btnOK.Location = new Point(216, 402);
            this.btnOK.Size = new Size(75, 23);
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(297, 402);
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.Text = "取消";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(384, 437);
            this.Controls.Add(this.trCompare);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "族库比较";
            this.ResumeLayout(false);
        }
    }
}
