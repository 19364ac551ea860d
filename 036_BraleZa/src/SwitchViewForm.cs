/*
 * A modal picker that lists the caller's labels in the given order. After ShowDialog returns OK,
 * SelectIndex gives the chosen row, which matches the index in the caller's parallel view list. OK
 * can come from the confirm button or from a double-click on the list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BraleZa
{
    public class SwitchViewForm : Form
    {
        /// <summary>
        /// The caller's labels; their order defines the indices SelectIndex reports.
        /// </summary>
        private List<string> viewNames;
        /// <summary>
        /// Stays 0 until the confirm button or a double-click records the list selection.
        /// </summary>
        private int selectIndex;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ListBox listBox;
        private Button button1;
        private Button button2;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SwitchViewForm(List<string> viewNames)
        {
            InitializeComponent();
            this.viewNames = viewNames;
            this.InitControlInfo();
        }

        /// <summary>
        /// 初始化UI控件的信息项
        /// </summary>
        protected void InitControlInfo()
        {
            this.listBox.Items.Clear();
            for (int i = 0; i < this.viewNames.Count; i++)
            {
                this.listBox.Items.Add(this.viewNames[i]);
            }
            // Preselects the first row, so confirming without clicking returns index 0; an empty
            // list cannot take this index.
            this.listBox.SelectedIndex = 0;
        }

        public int SelectIndex
        {
            get
            {
                return this.selectIndex;
            }
        }

        /// <summary>
        /// The button's DialogResult is OK, so the dialog closes after this handler records the
        /// index.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.selectIndex = this.listBox.SelectedIndex;
        }

        private void listBox_DoubleClick(object sender, EventArgs e)
        {
            this.selectIndex = this.listBox.SelectedIndex;
            // Setting DialogResult on a modal form closes it, and ShowDialog returns OK.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private void SwitchViewForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                // Closing a modal dialog this way makes ShowDialog return Cancel.
                this.Close();
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SwitchViewForm));
            this.label1 = new System.Windows.Forms.Label();
            this.listBox = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(161, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "打选你想切换到的目标视图：";
            // 
            // listBox
            // 
            this.listBox.FormattingEnabled = true;
            this.listBox.ItemHeight = 12;
            this.listBox.Location = new System.Drawing.Point(12, 37);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(260, 172);
            this.listBox.TabIndex = 2;
            this.listBox.DoubleClick += new System.EventHandler(this.listBox_DoubleClick);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(109, 219);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 3;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(197, 219);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 4;
            this.button2.Text = "取消";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // SwitchViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 250);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SwitchViewForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "切换视图";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SwitchViewForm_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
