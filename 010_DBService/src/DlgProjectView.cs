/*
 * Shows a project's pending element changes in a two-pane dialog, with a tree of removed elements
 * and of modified elements grouped by kind on the left and a property grid on the right.
 * ProjectView rebuilds the tree from the DbProject and stores each element in its node's Tag, and
 * tv_AfterSelect reads that Tag back into the grid. The fixed category nodes built in
 * InitializeComponent must exist before ProjectView runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DBService
{
    public class DlgProjectView : Form
    {
        /// <summary>
        /// Source of every listed element; set once in the constructor and only read afterwards.
        /// </summary>
        DbProject m_project;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PropertyGrid propG;
        private System.Windows.Forms.TreeView tv;
        private System.Windows.Forms.SplitContainer splitContainer;

        public DlgProjectView(DbProject project)
        {
            InitializeComponent();
            m_project = project;

            // The tree is filled here and again on Load, and ClearTreeNode keeps the second pass
            // from duplicating entries.
            ProjectView();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two root categories. Index 0 holds removed elements, and index 1 has six child
        /// groups that ProjectView and ClearTreeNode address by position, so reordering these nodes
        /// changes where each element kind lands.
        /// </summary>
        void InitializeComponent()
        {
            TreeNode treeNode2 = new TreeNode("工程删除构件");
            TreeNode treeNode3 = new TreeNode("梁");
            TreeNode treeNode4 = new TreeNode("柱");
            TreeNode treeNode5 = new TreeNode("板");
            TreeNode treeNode6 = new TreeNode("墙");
            TreeNode treeNode7 = new TreeNode("洞口");
            TreeNode treeNode8 = new TreeNode("沟槽");
            TreeNode treeNode9 = new TreeNode("工程更改构件", new TreeNode[] {
            treeNode3,
            treeNode4,
            treeNode5,
            treeNode6,
            treeNode7,
            treeNode8});
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgProjectView));
            this.propG = new System.Windows.Forms.PropertyGrid();
            this.tv = new System.Windows.Forms.TreeView();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // propG
            // 
            this.propG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propG.Location = new System.Drawing.Point(0, 0);
            this.propG.Name = "propG";
            this.propG.Size = new System.Drawing.Size(411, 299);
            this.propG.TabIndex = 19;
            // 
            // tv
            // 
            this.tv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tv.Location = new System.Drawing.Point(0, 0);
            this.tv.Name = "tv";
            treeNode2.Name = "工程删除构件";
            treeNode2.Text = "工程删除构件";
            treeNode3.Name = "梁";
            treeNode3.Text = "梁";
            treeNode4.Name = "柱";
            treeNode4.Text = "柱";
            treeNode5.Name = "板";
            treeNode5.Text = "板";
            treeNode6.Name = "墙";
            treeNode6.Text = "墙";
            treeNode7.Name = "洞口";
            treeNode7.Text = "洞口";
            treeNode8.Name = "沟槽";
            treeNode8.Text = "沟槽";
            treeNode9.Name = "工程更改构件";
            treeNode9.Text = "工程更改构件";
            this.tv.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode2,
            treeNode9});
            this.tv.Size = new System.Drawing.Size(207, 299);
            this.tv.TabIndex = 18;
            this.tv.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tv_AfterSelect);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.tv);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.propG);
            this.splitContainer.Size = new System.Drawing.Size(622, 299);
            this.splitContainer.SplitterDistance = 207;
            this.splitContainer.TabIndex = 20;
            // 
            // DlgProjectView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 299);
            this.Controls.Add(this.splitContainer);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "DlgProjectView";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "工程预览";
            this.Load += new System.EventHandler(this.DlgProjectView_Load);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void DlgProjectView_Load(object sender, EventArgs e)
        {
            ProjectView();

        }

        /// <summary>
        /// Empties only the element leaves under each category and keeps the category nodes for the
        /// next fill.
        /// </summary>
        void ClearTreeNode()
        {
            tv.Nodes[0].Nodes.Clear();
            tv.Nodes[1].Nodes[0].Nodes.Clear();
            tv.Nodes[1].Nodes[1].Nodes.Clear();
            tv.Nodes[1].Nodes[2].Nodes.Clear();
            tv.Nodes[1].Nodes[3].Nodes.Clear();
            tv.Nodes[1].Nodes[4].Nodes.Clear();
            tv.Nodes[1].Nodes[5].Nodes.Clear();
        }
        void ProjectView()
        {
            ClearTreeNode();

            // Each element becomes a leaf labelled by its ToString, and the element object is kept
            // in Tag for the property grid.
            foreach (DbElementForRemove p in m_project.ElementForRemove())
            {
                TreeNode node = new TreeNode(p.ToString());
                node.Tag = p;
                tv.Nodes[0].Nodes.Add(node);
            }

            foreach (DbBeam p in m_project.BeamToModify())
            {
                TreeNode node = new TreeNode(p.ToString());
                node.Tag = p;
                tv.Nodes[1].Nodes[0].Nodes.Add(node);
            }

            foreach (DbColumn p in m_project.ColumnToModify())
            {
                TreeNode node = new TreeNode(p.ToString());
                node.Tag = p;
                tv.Nodes[1].Nodes[1].Nodes.Add(node);
            }

            foreach (DbSlab p in m_project.SlabToModify())
            {
                TreeNode node = new TreeNode(p.ToString());
                node.Tag = p;
                tv.Nodes[1].Nodes[2].Nodes.Add(node);
            }

            foreach (DbOpening p in m_project.OpeningToModify())
            {
                TreeNode node = new TreeNode(p.ToString());
                node.Tag = p;
                // Openings go to child index 4, and walls, though filled last, go to index 3,
                // matching the category order set in InitializeComponent.
                tv.Nodes[1].Nodes[4].Nodes.Add(node);
            }

            foreach (DbDitch p in m_project.DitchToModify())
            {
                TreeNode node = new TreeNode(p.ToString());
                node.Tag = p;
                tv.Nodes[1].Nodes[5].Nodes.Add(node);
            }

            foreach (DbWall p in m_project.WallToModify())
            {
                TreeNode node = new TreeNode(p.ToString());
                node.Tag = p;
                tv.Nodes[1].Nodes[3].Nodes.Add(node);
            }
        }
        private void tv_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Cleared first so that selecting a category node, whose Tag is null and matches none
            // of the checks, leaves the grid empty instead of showing the previous element.
            propG.SelectedObject = null;
            if (tv.SelectedNode != null)
            {
                if (tv.SelectedNode.Tag is DbBeam)
                {
                    propG.SelectedObject = (tv.SelectedNode.Tag as DbBeam);
                }
                else if (tv.SelectedNode.Tag is DbColumn)
                {
                    propG.SelectedObject = (tv.SelectedNode.Tag as DbColumn);
                }
                else if (tv.SelectedNode.Tag is DbDitch)
                {
                    propG.SelectedObject = (tv.SelectedNode.Tag as DbDitch);
                }
                else if (tv.SelectedNode.Tag is DbSlab)
                {
                    propG.SelectedObject = (tv.SelectedNode.Tag as DbSlab);
                }
                else if (tv.SelectedNode.Tag is DbOpening)
                {
                    propG.SelectedObject = (tv.SelectedNode.Tag as DbOpening);
                }
                else if (tv.SelectedNode.Tag is DbElementForRemove)
                {
                    propG.SelectedObject = (tv.SelectedNode.Tag as DbElementForRemove);
                }
                else if (tv.SelectedNode.Tag is DbWall)
                {
                    propG.SelectedObject = (tv.SelectedNode.Tag as DbWall);
                }
            }
        }
    }
}
