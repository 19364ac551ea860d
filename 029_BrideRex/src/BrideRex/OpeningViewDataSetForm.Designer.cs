using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrideRex
{
    public partial class OpeningViewDataSetForm
    {
        private System.ComponentModel.IContainer components;
        private GroupBox groupBoxBeamDim;
        private Panel panelBeamDim;
        private GroupBox groupBoxSel;
        private Panel panelSel;
        private Button btnOk;
        private Button btnCancel;
        private RadioButton rbBeamDimTop;
        private RadioButton rbBeamDimBottom;
        private RadioButton rbSelWall;
        private RadioButton rbSelGrid;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            groupBoxBeamDim = new GroupBox();
            panelBeamDim = new Panel();
            rbBeamDimTop = new RadioButton();
            rbBeamDimBottom = new RadioButton();
            groupBoxSel = new GroupBox();
            panelSel = new Panel();
            rbSelWall = new RadioButton();
            rbSelGrid = new RadioButton();
            btnOk = new Button();
            btnCancel = new Button();
            groupBoxBeamDim.SuspendLayout();
            panelBeamDim.SuspendLayout();
            groupBoxSel.SuspendLayout();
            panelSel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxBeamDim
            // 
            groupBoxBeamDim.Controls.Add(panelBeamDim);
            groupBoxBeamDim.Location = new Point(12, 10);
            groupBoxBeamDim.Name = ResourceStrings.StringLookup.GetString(632);
            groupBoxBeamDim.Size = new Size(268, 145);
            groupBoxBeamDim.TabIndex = 0;
            groupBoxBeamDim.TabStop = false;
            groupBoxBeamDim.Text = ResourceStrings.StringLookup.GetString(656);
            // 
            // panelBeamDim
            // 
            panelBeamDim.Controls.Add(rbBeamDimTop);
            panelBeamDim.Controls.Add(rbBeamDimBottom);
            panelBeamDim.Location = new Point(14, 22);
            panelBeamDim.Name = ResourceStrings.StringLookup.GetString(668);
            panelBeamDim.Size = new Size(239, 101);
            panelBeamDim.TabIndex = 0;
            // 
            // rbBeamDimTop
            // 
            rbBeamDimTop.AutoSize = true;
            rbBeamDimTop.Location = new Point(10, 21);
            rbBeamDimTop.Name = ResourceStrings.StringLookup.GetString(692);
            rbBeamDimTop.Size = new Size(167, 16);
            rbBeamDimTop.TabIndex = 2;
            rbBeamDimTop.TabStop = true;
            rbBeamDimTop.Text = ResourceStrings.StringLookup.GetString(724);
            rbBeamDimTop.UseVisualStyleBackColor = true;
            // 
            // rbBeamDimBottom
            // 
            rbBeamDimBottom.AutoSize = true;
            rbBeamDimBottom.Location = new Point(10, 56);
            rbBeamDimBottom.Name = ResourceStrings.StringLookup.GetString(752);
            rbBeamDimBottom.Size = new Size(143, 16);
            rbBeamDimBottom.TabIndex = 0;
            rbBeamDimBottom.TabStop = true;
            rbBeamDimBottom.Text = ResourceStrings.StringLookup.GetString(790);
            rbBeamDimBottom.UseVisualStyleBackColor = true;
            // 
            // groupBoxSel
            // 
            groupBoxSel.Controls.Add(panelSel);
            groupBoxSel.Location = new Point(12, 170);
            groupBoxSel.Name = ResourceStrings.StringLookup.GetString(814);
            groupBoxSel.Size = new Size(268, 129);
            groupBoxSel.TabIndex = 1;
            groupBoxSel.TabStop = false;
            groupBoxSel.Text = ResourceStrings.StringLookup.GetString(836);
            // 
            // panelSel
            // 
            panelSel.Controls.Add(rbSelWall);
            panelSel.Controls.Add(rbSelGrid);
            panelSel.Location = new Point(14, 20);
            panelSel.Name = ResourceStrings.StringLookup.GetString(848);
            panelSel.Size = new Size(239, 92);
            panelSel.TabIndex = 1;
            // 
            // rbSelWall
            // 
            rbSelWall.AutoSize = true;
            rbSelWall.Location = new Point(10, 57);
            rbSelWall.Name = ResourceStrings.StringLookup.GetString(870);
            rbSelWall.Size = new Size(47, 16);
            rbSelWall.TabIndex = 5;
            rbSelWall.TabStop = true;
            rbSelWall.Text = ResourceStrings.StringLookup.GetString(894);
            rbSelWall.UseVisualStyleBackColor = true;
            // 
            // rbSelGrid
            // 
            rbSelGrid.AutoSize = true;
            rbSelGrid.Location = new Point(10, 22);
            rbSelGrid.Name = ResourceStrings.StringLookup.GetString(902);
            rbSelGrid.Size = new Size(47, 16);
            rbSelGrid.TabIndex = 4;
            rbSelGrid.TabStop = true;
            rbSelGrid.Text = ResourceStrings.StringLookup.GetString(926);
            rbSelGrid.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Location = new Point(36, 314);
            btnOk.Name = ResourceStrings.StringLookup.GetString(934);
            btnOk.Size = new Size(75, 23);
            btnOk.TabIndex = 6;
            btnOk.Text = ResourceStrings.StringLookup.GetString(948);
            btnOk.UseVisualStyleBackColor = true;
            btnOk.Click += new EventHandler(BtnSave);
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(182, 314);
            btnCancel.Name = ResourceStrings.StringLookup.GetString(956);
            btnCancel.Size = new Size(75, 23);
            btnCancel.TabIndex = 7;
            btnCancel.Text = ResourceStrings.StringLookup.GetString(978);
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new EventHandler(BtnCancel);
            // 
            // OpeningViewDataSetForm
            // 
            AcceptButton = btnOk;
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(292, 348);
            this.Controls.Add(btnCancel);
            this.Controls.Add(btnOk);
            this.Controls.Add(groupBoxSel);
            this.Controls.Add(groupBoxBeamDim);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = ResourceStrings.StringLookup.GetString(986);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            this.Text = ResourceStrings.StringLookup.GetString(1034);
            FormClosing += new FormClosingEventHandler(OpeningViewDataSetForm_Closing);
            Load += new EventHandler(OpeningViewDataSetForm_Load);
            groupBoxBeamDim.ResumeLayout(false);
            panelBeamDim.ResumeLayout(false);
            panelBeamDim.PerformLayout();
            groupBoxSel.ResumeLayout(false);
            panelSel.ResumeLayout(false);
            panelSel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
