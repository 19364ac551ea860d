using System.Drawing;
using System.Windows.Forms;
using WelviVio.LIB.HYControls;
namespace WelviVio.HVAC
{
    partial class LayPipeFittingForms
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
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WelviVio.HVAC.LayPipeFittingForms));
            this.btnMoreParameter = new System.Windows.Forms.Button();
            this.groupBox2 = new HYGroupBoxBlackSide();
            this.cboFittingTyes = new System.Windows.Forms.ListBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.picBoxpreview = new System.Windows.Forms.PictureBox();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).BeginInit();
            this.SuspendLayout();
            // 
            // btnMoreParameter
            // 
            this.btnMoreParameter.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnMoreParameter.Location = new System.Drawing.Point(316, 289);
            this.btnMoreParameter.Name = "btnMoreParameter";
            this.btnMoreParameter.Size = new System.Drawing.Size(89, 23);
            this.btnMoreParameter.TabIndex = 8;
            this.btnMoreParameter.Text = "查看更多参数";
            this.btnMoreParameter.UseVisualStyleBackColor = true;
            this.btnMoreParameter.Click += new System.EventHandler(this.MoreParameter_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right));
            this.groupBox2.Controls.Add(this.cboFittingTyes);
            this.groupBox2.Location = new System.Drawing.Point(205, 179);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(197, 95);
            this.groupBox2.TabIndex = 13;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "附件";
            // 
            // cboFittingTyes
            // 
            this.cboFittingTyes.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Right));
            this.cboFittingTyes.FormattingEnabled = true;
            this.cboFittingTyes.HorizontalScrollbar = true;
            this.cboFittingTyes.ItemHeight = 12;
            this.cboFittingTyes.Location = new System.Drawing.Point(7, 20);
            this.cboFittingTyes.Name = "cboFittingTyes";
            this.cboFittingTyes.Size = new System.Drawing.Size(184, 64);
            this.cboFittingTyes.TabIndex = 9;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOk.Location = new System.Drawing.Point(152, 289);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "确 定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(235, 289);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "取 消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // picBoxpreview
            // 
            this.picBoxpreview.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.picBoxpreview.BackColor = System.Drawing.Color.White;
            this.picBoxpreview.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picBoxpreview.Location = new System.Drawing.Point(205, 12);
            this.picBoxpreview.Name = "picBoxpreview";
            this.picBoxpreview.Size = new System.Drawing.Size(200, 161);
            this.picBoxpreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBoxpreview.TabIndex = 11;
            this.picBoxpreview.TabStop = false;
            // 
            // LayPipeFittingForms
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(411, 329);
            this.Controls.Add(this.picBoxpreview);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnMoreParameter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LayPipeFittingForms";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "管件布置";
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxpreview)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
        protected Button btnOk;
        protected Button btnCancel;
        protected Button btnMoreParameter;
        protected PictureBox picBoxpreview;
        private GroupBox groupBox2;
        private ListBox cboFittingTyes;
    }
}
