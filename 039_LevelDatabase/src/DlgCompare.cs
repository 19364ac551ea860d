/*
 * Builds a checkbox tree of the source library's categories and families so the user can choose
 * which families to copy into the target. The constructor stores both libraries before
 * InitializeComponent and FillTree, because FillTree reads them and the tree control. Each node's
 * Tag holds the CategoryForAdd or ObjectForAdd it shows, and OK writes the ticks back into those
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LevelDatabase
{
    /// <summary>
    /// UI: compares a source library with a target one before families are copied. The source's
    /// categories are listed with their families; a family is ticked unless the target already
    /// holds it (same Guid) at the same date or newer. OK gives the choice in CategoryList: every
    /// category, each with all its families and Add set to the tick.
    /// </summary>
    public class DlgCompare : Form
    {
        private readonly RelationDatabase target;
        private readonly RelationDatabase source;
        private TreeView trCompare;
        private Button btnOK;
        private Button btnCancel;
        private List<CategoryForAdd> categoryList = new List<CategoryForAdd>();

        public List<CategoryForAdd> CategoryList
        {
            get { return categoryList; }
        }

        public DlgCompare(RelationDatabase target, RelationDatabase source)
        {
            this.target = target;
            this.source = source;
            InitializeComponent();
            FillTree();
        }

        /// <summary>
        /// True when the target lacks the family or holds an older copy of it.
        /// </summary>
        public static bool NeedsCopy(RelationDatabase target, DbObject family)
        {
            // A null lookup means the target lacks this Guid. Otherwise the family is copied only
            // when the source's Date is later, so equal dates leave it unticked.
            DbObject existing = target.ObjectTable[family.Guid];
            return existing == null || existing.Date < family.Date;
        }

        private void FillTree()
        {
            trCompare.Nodes.Clear();
            foreach (DbCategory category in source.CategoryTable.GetAll())
            {
                CategoryForAdd cfa = new CategoryForAdd(category);
                TreeNode node = trCompare.Nodes.Add(category.Name);
                node.Tag = cfa;
                // The category is ticked whatever its families' ticks are. Only family ticks reach
                // CategoryList.
                node.Checked = true;
                foreach (DbObject family in source.ObjectTable[category])
                {
                    ObjectForAdd ofa = new ObjectForAdd(family);
                    ofa.Add = NeedsCopy(target, family);
                    cfa.FamilyList.Add(ofa);
                    TreeNode child = node.Nodes.Add(family.Name);
                    child.Tag = ofa;
                    child.Checked = ofa.Add;
                }
            }
            trCompare.ExpandAll();
        }

        private void trCompare_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Checks set from code arrive with Unknown, as in FillTree and the loop below.
            // Skipping them means only a user's click cascades down to the children.
            if (e.Action == TreeViewAction.Unknown)
                return;
            foreach (TreeNode child in e.Node.Nodes)
                child.Checked = e.Node.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The list is rebuilt on each OK, so a cancelled dialog keeps the list FillTree's
            // state never filled.
            categoryList = new List<CategoryForAdd>();
            foreach (TreeNode node in trCompare.Nodes)
            {
                CategoryForAdd cfa = (CategoryForAdd)node.Tag;
                foreach (TreeNode child in node.Nodes)
                    ((ObjectForAdd)child.Tag).Add = child.Checked;
                categoryList.Add(cfa);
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
