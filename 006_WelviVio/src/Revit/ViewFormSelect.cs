/*
 * A fixed dialog that lists the names of the given views in the list's own order, so a list-box
 * index maps straight back to views. Both the OK button and a double-click store the selected
 * view's Id in viewId. Cancel and Escape leave viewId as it was, so callers read it only after
 * ShowDialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;

namespace WelviVio.Revit
{
    /// <summary>
    /// Lets the user pick the view to switch to; after OK, viewId holds the chosen view's id.
    /// </summary>
    public class ViewFormSelect : System.Windows.Forms.Form
    {
        /// <summary>
        /// 选中视图的Id；未选择时为null
        /// </summary>
        public ElementId viewId;

        private List<View> views;
        private Label label1;
        private ListBox listBox;
        private Button button1;
        private Button button2;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ViewFormSelect(List<View> views)
        {
            InitializeComponent();
            // InitializeComponent must run first so that listBox exists, and views must be
            // assigned before InitControlInfo reads it.
            this.views = views;
            this.InitControlInfo();
        }

        /// <summary>
        /// 初始化UI控件的信息项
        /// </summary>
        protected void InitControlInfo()
        {
            this.listBox.Items.Clear();
            foreach (View view in this.views)
            {
                this.listBox.Items.Add(view.Name);
            }
            if (this.listBox.Items.Count > 0)
            {
                // Selecting the first entry lets OK pick a view without a click. With an empty
                // list SelectedIndex stays -1, and SetViewId then gives null.
                this.listBox.SelectedIndex = 0;
            }
        }

        private void SetViewId()
        {
            int index = this.listBox.SelectedIndex;
            this.viewId = index >= 0 ? this.views[index].Id : null;
        }

        /// <summary>
        /// button1 has DialogResult OK, so the form closes after this handler; the handler only
        /// records the choice.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.SetViewId();
        }

        private void listBox_DoubleClick(object sender, EventArgs e)
        {
            this.SetViewId();
            // A double-click has no button behind it to set the result, so setting DialogResult
            // here closes the modal dialog as OK does.
            this.DialogResult = DialogResult.OK;
        }

        private void ViewFormSelect_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is true, so Escape reaches the form even while the list box has focus.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.listBox = new ListBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.TabIndex = 0;
            this.label1.Text = "请选择要切换到的视图：";
            // 
            // listBox
            // 
            this.listBox.FormattingEnabled = true;
            this.listBox.ItemHeight = 12;
            this.listBox.Location = new System.Drawing.Point(12, 37);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(260, 172);
            this.listBox.TabIndex = 1;
            this.listBox.DoubleClick += new EventHandler(this.listBox_DoubleClick);
            // 
            // button1
            // 
            this.button1.DialogResult = DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(109, 219);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 2;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(197, 219);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 3;
            this.button2.Text = "取消";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // ViewFormSelect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 250);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewFormSelect";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "选择视图";
            this.KeyDown += new KeyEventHandler(this.ViewFormSelect_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
