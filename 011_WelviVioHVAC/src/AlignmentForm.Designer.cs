using System;
using System.Windows.Forms;
namespace WelviVio.HVAC
{
    partial class AlignmentForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.rbNoUserData = new System.Windows.Forms.RadioButton();
            this.btnConfirm = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.hyGpAlign = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.chbUserData = new System.Windows.Forms.CheckBox();
            this.tbHeight = new WelviVio.Controls.HYTextBox();
            this.rbTop = new System.Windows.Forms.RadioButton();
            this.rbMid = new System.Windows.Forms.RadioButton();
            this.rbBottom = new System.Windows.Forms.RadioButton();
            this.hyGpAlign.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbNoUserData
            // 
            this.rbNoUserData.AutoSize = true;
            this.rbNoUserData.Location = new System.Drawing.Point(12, 20);
            this.rbNoUserData.Name = "rbNoUserData";
            this.rbNoUserData.Size = new System.Drawing.Size(83, 16);
            this.rbNoUserData.TabIndex = 4;
            this.rbNoUserData.Text = "不使用对齐";
            this.rbNoUserData.UseVisualStyleBackColor = true;
            this.rbNoUserData.CheckedChanged += new System.EventHandler(this.rbNoUserData_CheckedChanged);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(15, 130);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 5;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.OnClicked_Confirm);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(96, 130);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 83);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 8;
            this.label1.Text = "相对中间标高：";
            // 
            // hyGpAlign
            // 
            this.hyGpAlign.Controls.Add(this.rbNoUserData);
            this.hyGpAlign.Controls.Add(this.chbUserData);
            this.hyGpAlign.Controls.Add(this.tbHeight);
            this.hyGpAlign.Controls.Add(this.label1);
            this.hyGpAlign.Controls.Add(this.rbTop);
            this.hyGpAlign.Controls.Add(this.rbMid);
            this.hyGpAlign.Controls.Add(this.rbBottom);
            this.hyGpAlign.Location = new System.Drawing.Point(7, 12);
            this.hyGpAlign.Name = "hyGpAlign";
            this.hyGpAlign.Size = new System.Drawing.Size(164, 112);
            this.hyGpAlign.TabIndex = 10;
            this.hyGpAlign.TabStop = false;
            this.hyGpAlign.Text = "请选择对齐方式";
            this.hyGpAlign.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // chbUserData
            // 
            this.chbUserData.AutoSize = true;
            this.chbUserData.Location = new System.Drawing.Point(12, 64);
            this.chbUserData.Name = "chbUserData";
            this.chbUserData.Size = new System.Drawing.Size(84, 16);
            this.chbUserData.TabIndex = 4;
            this.chbUserData.Text = "使用指定值";
            this.chbUserData.UseVisualStyleBackColor = true;
            this.chbUserData.CheckedChanged += new System.EventHandler(this.chbUserData_CheckedChanged);
            // 
            // tbHeight
            // 
            this.tbHeight.Efficacious = -1;
            this.tbHeight.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbHeight.IsEmpty = false;
            this.tbHeight.IsInputMinus = true;
            this.tbHeight.IsInputPlus = false;
            this.tbHeight.IsInt = WelviVio.Controls.NumberType.Decimal;
            this.tbHeight.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.tbHeight.IsPositive = WelviVio.Controls.SymbolSelect.InputAll;
            this.tbHeight.IsRecord = true;
            this.tbHeight.IsRemoveZero = true;
            this.tbHeight.Location = new System.Drawing.Point(101, 80);
            this.tbHeight.Name = "tbHeight";
            this.tbHeight.Prefix = "";
            this.tbHeight.Size = new System.Drawing.Size(51, 21);
            this.tbHeight.TabIndex = 9;
            // 
            // rbTop
            // 
            this.rbTop.AutoSize = true;
            this.rbTop.Location = new System.Drawing.Point(101, 42);
            this.rbTop.Name = "rbTop";
            this.rbTop.Size = new System.Drawing.Size(59, 16);
            this.rbTop.TabIndex = 3;
            this.rbTop.Text = "齐顶 -";
            this.rbTop.UseVisualStyleBackColor = true;
            this.rbTop.CheckedChanged += new System.EventHandler(this.rbTop_CheckedChanged);
            // 
            // rbMid
            // 
            this.rbMid.AutoSize = true;
            this.rbMid.Checked = true;
            this.rbMid.Location = new System.Drawing.Point(12, 42);
            this.rbMid.Name = "rbMid";
            this.rbMid.Size = new System.Drawing.Size(71, 16);
            this.rbMid.TabIndex = 0;
            this.rbMid.TabStop = true;
            this.rbMid.Text = "中心对齐";
            this.rbMid.UseVisualStyleBackColor = true;
            this.rbMid.CheckedChanged += new System.EventHandler(this.rbMid_CheckedChanged);
            // 
            // rbBottom
            // 
            this.rbBottom.AutoSize = true;
            this.rbBottom.Location = new System.Drawing.Point(101, 20);
            this.rbBottom.Name = "rbBottom";
            this.rbBottom.Size = new System.Drawing.Size(59, 16);
            this.rbBottom.TabIndex = 2;
            this.rbBottom.Text = "齐底 -";
            this.rbBottom.UseVisualStyleBackColor = true;
            this.rbBottom.CheckedChanged += new System.EventHandler(this.rbBottom_CheckedChanged);
            // 
            // AlignmentForm
            // 
            this.AcceptButton = this.btnConfirm;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(183, 162);
            this.Controls.Add(this.hyGpAlign);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlignmentForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "风管对齐设置";
            this.Load += new System.EventHandler(this.AlignmentForm_Load);
            this.hyGpAlign.ResumeLayout(false);
            this.hyGpAlign.PerformLayout();
            this.ResumeLayout(false);

        }
      
        #endregion
    }
}
