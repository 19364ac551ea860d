/*
 * Shows a fixed-size dialog listing the text of each given tree node and returns the node whose
 * row is selected when the dialog closes with OK or Cancel.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SystemDiagramNew.SystemDiagramLegend
{
    public class ListSearchLegendForm : Form
    {
        readonly List<TreeNode> treeNodes = new List<TreeNode>();

        public ListSearchLegendForm(List<TreeNode> treeNodeList)
        {
            treeNodes = new List<TreeNode>();
            // The caller's list is copied, so later changes to it do not shift the rows.
            treeNodes.AddRange(treeNodeList);

            InitializeComponent();

            foreach (TreeNode tmpNode in treeNodes)
            {
                listBoxNodes.Items.Add(tmpNode.Text);
            }
            // The list must hold at least one node, since selecting index 0 of an empty list box
            // throws.
            listBoxNodes.SelectedIndex = 0;
        }

        /// <summary>
        /// Rows were added in list order, so the row index maps directly to its node.
        /// </summary>
        public TreeNode SelectNode { get { return treeNodes[listBoxNodes.SelectedIndex]; } }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components;
        private ListBox listBoxNodes;
        private Button btnOK;
        private Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListSearchLegendForm));
            this.listBoxNodes = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxNodes
            // 
            this.listBoxNodes.FormattingEnabled = true;
            this.listBoxNodes.ItemHeight = 12;
            this.listBoxNodes.Location = new System.Drawing.Point(13, 13);
            this.listBoxNodes.Name = "listBoxNodes";
            this.listBoxNodes.ScrollAlwaysVisible = true;
            this.listBoxNodes.Size = new System.Drawing.Size(259, 148);
            this.listBoxNodes.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(55, 167);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(154, 167);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ListSearchLegendForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 197);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.listBoxNodes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ListSearchLegendForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "列表搜索";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
