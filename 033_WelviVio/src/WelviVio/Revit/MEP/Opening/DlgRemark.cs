/*
 * Lets the user view and edit the opened status and remark of one or more openings. The
 * single-opening constructor wraps its argument in a list, so both constructors feed the same
 * list. On load, the controls show the first opening's values only when the list holds one entry.
 * With several openings, the controls start unchecked and empty. The confirm button then copies
 * the checkbox state and text onto every opening in the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WelviVio.Revit.MEP.Opening
{
    public class DlgRemark : System.Windows.Forms.Form
    {
        /// <summary>
        /// Openings edited by this dialog. On confirm, every entry receives the same status and
        /// remark.
        /// </summary>
        private System.Collections.Generic.List<DbOpeningBase> dobList;

        public DlgRemark(DbOpeningBase opening)
        {
            this.dobList = new List<DbOpeningBase>();
            this.dobList.Add(opening);

            this.InitializeComponent();
        }

        public DlgRemark(List<DbOpeningBase> dobList)
        {
            this.dobList = new List<DbOpeningBase>();

            // Keeps the caller's list itself rather than a copy, so the caller sees the edits on
            // the same DbOpeningBase objects.
            this.dobList = dobList;

            this.InitializeComponent();
        }

        private void DlgRemark_Load(object sender, EventArgs e)
        {
            // Several openings may hold different values, so the controls are left at their
            // defaults instead of showing only one of them.
            if (this.dobList.Count <= 1)
            {
                this.CheckBox_Status.Checked = (this.dobList[0].Status == OpeningStatus.Opened);
                this.RichTextBox_Remark.Text = this.dobList[0].Remark;
            }
        }

        private void Button_ModRmk_Click(object sender, EventArgs e)
        {
            // Only this handler writes back. Both buttons close the dialog with DialogResult.OK,
            // but the other one leaves the openings unchanged.
            foreach (DbOpeningBase dob in this.dobList)
            {
                // Checked maps to Opened and unchecked to Unopen. Any other existing status is
                // replaced.
                dob.Status = (this.CheckBox_Status.Checked ? OpeningStatus.Opened : OpeningStatus.Unopen);
                dob.Remark = this.RichTextBox_Remark.Text;
            }
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgRemark));
            this.Button_OK = new System.Windows.Forms.Button();
            this.Label_Remark = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.RichTextBox_Remark = new System.Windows.Forms.RichTextBox();
            this.Button_ModRmk = new System.Windows.Forms.Button();
            this.OpenClass_cbb = new System.Windows.Forms.ComboBox();
            this.CheckBox_Status = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // Button_OK
            // 
            this.Button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Button_OK.Location = new System.Drawing.Point(133, 168);
            this.Button_OK.Name = "Button_OK";
            this.Button_OK.Size = new System.Drawing.Size(75, 23);
            this.Button_OK.TabIndex = 3;
            this.Button_OK.Text = "取消";
            this.Button_OK.UseVisualStyleBackColor = true;
            // 
            // Label_Remark
            // 
            this.Label_Remark.AutoSize = true;
            this.Label_Remark.Location = new System.Drawing.Point(8, 32);
            this.Label_Remark.Name = "Label_Remark";
            this.Label_Remark.Size = new System.Drawing.Size(29, 12);
            this.Label_Remark.TabIndex = 40;
            this.Label_Remark.Text = "备注";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 106);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 39;
            this.label3.Text = "开洞分类";
            this.label3.Visible = false;
            // 
            // RichTextBox_Remark
            // 
            this.RichTextBox_Remark.Location = new System.Drawing.Point(10, 50);
            this.RichTextBox_Remark.Name = "RichTextBox_Remark";
            this.RichTextBox_Remark.Size = new System.Drawing.Size(198, 112);
            this.RichTextBox_Remark.TabIndex = 1;
            this.RichTextBox_Remark.Text = "";
            // 
            // Button_ModRmk
            // 
            this.Button_ModRmk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Button_ModRmk.Location = new System.Drawing.Point(52, 168);
            this.Button_ModRmk.Name = "Button_ModRmk";
            this.Button_ModRmk.Size = new System.Drawing.Size(75, 23);
            this.Button_ModRmk.TabIndex = 2;
            this.Button_ModRmk.Text = "确定";
            this.Button_ModRmk.UseVisualStyleBackColor = true;
            this.Button_ModRmk.Click += new System.EventHandler(this.Button_ModRmk_Click);
            // 
            // OpenClass_cbb
            // 
            this.OpenClass_cbb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.OpenClass_cbb.FormattingEnabled = true;
            this.OpenClass_cbb.Items.AddRange(new object[] {
            "预留洞口",
            "封堵洞口"});
            this.OpenClass_cbb.Location = new System.Drawing.Point(69, 103);
            this.OpenClass_cbb.Name = "OpenClass_cbb";
            this.OpenClass_cbb.Size = new System.Drawing.Size(140, 20);
            this.OpenClass_cbb.TabIndex = 51;
            this.OpenClass_cbb.Visible = false;
            // 
            // CheckBox_Status
            // 
            this.CheckBox_Status.AutoSize = true;
            this.CheckBox_Status.Location = new System.Drawing.Point(11, 10);
            this.CheckBox_Status.Margin = new System.Windows.Forms.Padding(2);
            this.CheckBox_Status.Name = "CheckBox_Status";
            this.CheckBox_Status.Size = new System.Drawing.Size(72, 16);
            this.CheckBox_Status.TabIndex = 0;
            this.CheckBox_Status.Text = "是否开洞";
            this.CheckBox_Status.UseVisualStyleBackColor = true;
            // 
            // DlgRemark
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(217, 198);
            this.Controls.Add(this.CheckBox_Status);
            this.Controls.Add(this.OpenClass_cbb);
            this.Controls.Add(this.Button_OK);
            this.Controls.Add(this.Label_Remark);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.RichTextBox_Remark);
            this.Controls.Add(this.Button_ModRmk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgRemark";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "洞口备注";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.DlgRemark_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #region 窗体设计器生成的控件
        private System.Windows.Forms.Button Button_OK;
        private System.Windows.Forms.Label Label_Remark;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RichTextBox RichTextBox_Remark;
        private System.Windows.Forms.Button Button_ModRmk;
        private System.Windows.Forms.ComboBox OpenClass_cbb;
        private System.Windows.Forms.CheckBox CheckBox_Status;
        #endregion
    }
}
