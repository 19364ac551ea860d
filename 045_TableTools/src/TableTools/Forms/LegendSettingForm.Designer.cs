using System;
using TableTools.Utilities;

namespace TableTools.Forms
{
    partial class LegendSettingForm
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox cmbViewType;
        private System.Windows.Forms.Label lblViewType;
        private System.Windows.Forms.GroupBox grpFamily;
        private System.Windows.Forms.Label lblSymbol;
        private System.Windows.Forms.Label lblFamily;
        private System.Windows.Forms.ComboBox cmbSymbol;
        private System.Windows.Forms.ComboBox cmbFamily;
        private System.Windows.Forms.RadioButton rbtnWindow;
        private System.Windows.Forms.RadioButton rbtnDoor;
        private System.Windows.Forms.PictureBox picPreview;
        private System.Windows.Forms.Label lblZoom;
        private System.Windows.Forms.TextBox txtZoom;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LegendSettingForm));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cmbViewType = new System.Windows.Forms.ComboBox();
            this.lblViewType = new System.Windows.Forms.Label();
            this.grpFamily = new System.Windows.Forms.GroupBox();
            this.picPreview = new System.Windows.Forms.PictureBox();
            this.lblSymbol = new System.Windows.Forms.Label();
            this.lblFamily = new System.Windows.Forms.Label();
            this.cmbSymbol = new System.Windows.Forms.ComboBox();
            this.cmbFamily = new System.Windows.Forms.ComboBox();
            this.rbtnWindow = new System.Windows.Forms.RadioButton();
            this.rbtnDoor = new System.Windows.Forms.RadioButton();
            this.lblZoom = new System.Windows.Forms.Label();
            this.txtZoom = new System.Windows.Forms.TextBox();
            this.grpFamily.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).BeginInit();
            this.SuspendLayout();
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(220, 157);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(313, 157);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.cmbViewType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbViewType.FormattingEnabled = true;
            this.cmbViewType.Items.AddRange(new object[] {
            "实例图例",
            "材质图例",
            "方向图例",
            "尺寸图例",
            "数据图例"});
            this.cmbViewType.Location = new System.Drawing.Point(70, 132);
            this.cmbViewType.Name = "cmbViewType";
            this.cmbViewType.Size = new System.Drawing.Size(116, 20);
            this.cmbViewType.TabIndex = 2;
            this.cmbViewType.SelectedIndexChanged += new System.EventHandler(this.cmbViewType_SelectedIndexChanged);
            this.lblViewType.AutoSize = true;
            this.lblViewType.Location = new System.Drawing.Point(11, 135);
            this.lblViewType.Name = "lblViewType";
            this.lblViewType.Size = new System.Drawing.Size(53, 12);
            this.lblViewType.TabIndex = 3;
            this.lblViewType.Text = "视图类型";
            this.grpFamily.Controls.Add(this.picPreview);
            this.grpFamily.Controls.Add(this.lblSymbol);
            this.grpFamily.Controls.Add(this.lblFamily);
            this.grpFamily.Controls.Add(this.cmbSymbol);
            this.grpFamily.Controls.Add(this.cmbFamily);
            this.grpFamily.Controls.Add(this.rbtnWindow);
            this.grpFamily.Controls.Add(this.rbtnDoor);
            this.grpFamily.Location = new System.Drawing.Point(12, 0);
            this.grpFamily.Name = "grpFamily";
            this.grpFamily.Size = new System.Drawing.Size(376, 123);
            this.grpFamily.TabIndex = 8;
            this.grpFamily.TabStop = false;
            this.picPreview.Location = new System.Drawing.Point(264, 15);
            this.picPreview.Name = "picPreview";
            this.picPreview.Size = new System.Drawing.Size(100, 100);
            this.picPreview.TabIndex = 12;
            this.picPreview.TabStop = false;
            this.lblSymbol.AutoSize = true;
            this.lblSymbol.Location = new System.Drawing.Point(17, 90);
            this.lblSymbol.Name = "lblSymbol";
            this.lblSymbol.Size = new System.Drawing.Size(29, 12);
            this.lblSymbol.TabIndex = 11;
            this.lblSymbol.Text = "类型";
            this.lblFamily.AutoSize = true;
            this.lblFamily.Location = new System.Drawing.Point(17, 56);
            this.lblFamily.Name = "lblFamily";
            this.lblFamily.Size = new System.Drawing.Size(17, 12);
            this.lblFamily.TabIndex = 10;
            this.lblFamily.Text = "族";
            this.cmbSymbol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSymbol.FormattingEnabled = true;
            this.cmbSymbol.Location = new System.Drawing.Point(59, 87);
            this.cmbSymbol.Name = "cmbSymbol";
            this.cmbSymbol.Size = new System.Drawing.Size(188, 20);
            this.cmbSymbol.TabIndex = 9;
            this.cmbSymbol.SelectedIndexChanged += new System.EventHandler(this.cmbSymbol_SelectedIndexChanged);
            this.cmbFamily.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbFamily.FormattingEnabled = true;
            this.cmbFamily.Location = new System.Drawing.Point(59, 52);
            this.cmbFamily.Name = "cmbFamily";
            this.cmbFamily.Size = new System.Drawing.Size(188, 20);
            this.cmbFamily.TabIndex = 8;
            this.cmbFamily.SelectedIndexChanged += new System.EventHandler(this.cmbFamily_SelectedIndexChanged);
            this.rbtnWindow.AutoSize = true;
            this.rbtnWindow.Location = new System.Drawing.Point(110, 17);
            this.rbtnWindow.Name = "rbtnManual";
            this.rbtnWindow.Size = new System.Drawing.Size(35, 16);
            this.rbtnWindow.TabIndex = 1;
            this.rbtnWindow.TabStop = true;
            this.rbtnWindow.Text = "窗";
            this.rbtnWindow.UseVisualStyleBackColor = true;
            this.rbtnWindow.CheckedChanged += new System.EventHandler(this.rbtnWindow_CheckedChanged);
            this.rbtnDoor.AutoSize = true;
            this.rbtnDoor.Location = new System.Drawing.Point(19, 17);
            this.rbtnDoor.Name = "rbtnDoor";
            this.rbtnDoor.Size = new System.Drawing.Size(35, 16);
            this.rbtnDoor.TabIndex = 0;
            this.rbtnDoor.TabStop = true;
            this.rbtnDoor.Text = "门";
            this.rbtnDoor.UseVisualStyleBackColor = true;
            this.rbtnDoor.CheckedChanged += new System.EventHandler(this.rbtnDoor_CheckedChanged);
            this.lblZoom.AutoSize = true;
            this.lblZoom.Location = new System.Drawing.Point(13, 164);
            this.lblZoom.Name = "lblZoom";
            this.lblZoom.Size = new System.Drawing.Size(29, 12);
            this.lblZoom.TabIndex = 9;
            this.lblZoom.Text = "缩放";
            this.txtZoom.Location = new System.Drawing.Point(70, 159);
            this.txtZoom.Name = "txtZoom";
            this.txtZoom.Size = new System.Drawing.Size(116, 21);
            this.txtZoom.TabIndex = 10;
            this.txtZoom.Validating += new System.ComponentModel.CancelEventHandler(this.txtZoom_Validating);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(399, 188);
            this.Controls.Add(this.txtZoom);
            this.Controls.Add(this.lblZoom);
            this.Controls.Add(this.grpFamily);
            this.Controls.Add(this.lblViewType);
            this.Controls.Add(this.cmbViewType);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LegendSettingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "创建视图图例";
            this.Load += new System.EventHandler(this.LegendSettingForm_Load);
            this.grpFamily.ResumeLayout(false);
            this.grpFamily.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
