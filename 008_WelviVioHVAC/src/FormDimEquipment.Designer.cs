namespace WelviVio.HVAC
{
    partial class FormDimEquipment
    {
        private System.ComponentModel.IContainer components = null;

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
            this.rBtnMode1 = new System.Windows.Forms.RadioButton();
            this.rBtnMode2 = new System.Windows.Forms.RadioButton();
            this.cbIsLead = new System.Windows.Forms.CheckBox();
            this.grpSetting = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.lblNContent = new System.Windows.Forms.Label();
            this.rBtnMode2_N2 = new System.Windows.Forms.RadioButton();
            this.rBtnMode1_N1 = new System.Windows.Forms.RadioButton();
            this.lbl1ShortName = new System.Windows.Forms.Label();
            this.txtNContent = new System.Windows.Forms.TextBox();
            this.txt2Content = new System.Windows.Forms.TextBox();
            this.txt1ShortName = new System.Windows.Forms.TextBox();
            this.grpPreview = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.grpSetting.SuspendLayout();
            this.grpPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // rBtnMode1
            // 
            this.rBtnMode1.AutoSize = true;
            this.rBtnMode1.Location = new System.Drawing.Point(13, 156);
            this.rBtnMode1.Name = "rBtnMode1";
            this.rBtnMode1.Size = new System.Drawing.Size(47, 16);
            this.rBtnMode1.TabIndex = 1;
            this.rBtnMode1.TabStop = true;
            this.rBtnMode1.Text = "样式1";
            this.rBtnMode1.UseVisualStyleBackColor = true;
            this.rBtnMode1.CheckedChanged += new System.EventHandler(this.rBtnMode_CheckedChanged);
            // 
            // rBtnMode2
            // 
            this.rBtnMode2.AutoSize = true;
            this.rBtnMode2.Location = new System.Drawing.Point(118, 156);
            this.rBtnMode2.Name = "rBtnMode2";
            this.rBtnMode2.Size = new System.Drawing.Size(71, 16);
            this.rBtnMode2.TabIndex = 1;
            this.rBtnMode2.TabStop = true;
            this.rBtnMode2.Text = "样式2";
            this.rBtnMode2.UseVisualStyleBackColor = true;
            // 
            // cbIsLead
            // 
            this.cbIsLead.AutoSize = true;
            this.cbIsLead.Location = new System.Drawing.Point(14, 304);
            this.cbIsLead.Name = "cbIsLead";
            this.cbIsLead.Size = new System.Drawing.Size(72, 16);
            this.cbIsLead.TabIndex = 2;
            this.cbIsLead.Text = "引线标注";
            this.cbIsLead.UseVisualStyleBackColor = true;
            this.cbIsLead.CheckedChanged += new System.EventHandler(this.CbIsLead_CheckedChanged);
            // 
            // grpSetting
            // 
            this.grpSetting.Controls.Add(this.lblNContent);
            this.grpSetting.Controls.Add(this.rBtnMode2_N2);
            this.grpSetting.Controls.Add(this.rBtnMode1_N1);
            this.grpSetting.Controls.Add(this.lbl1ShortName);
            this.grpSetting.Controls.Add(this.txtNContent);
            this.grpSetting.Controls.Add(this.txt2Content);
            this.grpSetting.Controls.Add(this.txt1ShortName);
            this.grpSetting.Location = new System.Drawing.Point(5, 178);
            this.grpSetting.Name = "grpSetting";
            this.grpSetting.Size = new System.Drawing.Size(197, 120);
            this.grpSetting.TabIndex = 0;
            this.grpSetting.TabStop = false;
            this.grpSetting.Text = "标注设置";
            // 
            // lblNContent
            // 
            this.lblNContent.AutoSize = true;
            this.lblNContent.Location = new System.Drawing.Point(7, 46);
            this.lblNContent.Name = "lblNContent";
            this.lblNContent.Size = new System.Drawing.Size(89, 12);
            this.lblNContent.TabIndex = 1;
            this.lblNContent.Text = "标注内容：";
            // 
            // rBtnMode2_N2
            // 
            this.rBtnMode2_N2.AutoSize = true;
            this.rBtnMode2_N2.Location = new System.Drawing.Point(9, 92);
            this.rBtnMode2_N2.Name = "rBtnMode2_N2";
            this.rBtnMode2_N2.Size = new System.Drawing.Size(83, 16);
            this.rBtnMode2_N2.TabIndex = 1;
            this.rBtnMode2_N2.TabStop = true;
            this.rBtnMode2_N2.Text = "自定义编号";
            this.rBtnMode2_N2.UseVisualStyleBackColor = true;
            // 
            // rBtnMode1_N1
            // 
            this.rBtnMode1_N1.AutoSize = true;
            this.rBtnMode1_N1.Location = new System.Drawing.Point(9, 61);
            this.rBtnMode1_N1.Name = "rBtnMode1_N1";
            this.rBtnMode1_N1.Size = new System.Drawing.Size(143, 16);
            this.rBtnMode1_N1.TabIndex = 1;
            this.rBtnMode1_N1.TabStop = true;
            this.rBtnMode1_N1.Text = "按楼层自动编号";
            this.rBtnMode1_N1.UseVisualStyleBackColor = true;
            this.rBtnMode1_N1.CheckedChanged += new System.EventHandler(this.RBtnMode1_N1_CheckedChanged);
            // 
            // lbl1ShortName
            // 
            this.lbl1ShortName.AutoSize = true;
            this.lbl1ShortName.Location = new System.Drawing.Point(7, 28);
            this.lbl1ShortName.Name = "lbl1ShortName";
            this.lbl1ShortName.Size = new System.Drawing.Size(65, 12);
            this.lbl1ShortName.TabIndex = 1;
            this.lbl1ShortName.Text = "楼层简称：";
            // 
            // txtNContent
            // 
            this.txtNContent.Location = new System.Drawing.Point(98, 90);
            this.txtNContent.Name = "txtNContent";
            this.txtNContent.Size = new System.Drawing.Size(90, 21);
            this.txtNContent.TabIndex = 0;
            this.txtNContent.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // txt2Content
            // 
            this.txt2Content.Location = new System.Drawing.Point(98, 42);
            this.txt2Content.Name = "txt2Content";
            this.txt2Content.Size = new System.Drawing.Size(90, 21);
            this.txt2Content.TabIndex = 0;
            this.txt2Content.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // txt1ShortName
            // 
            this.txt1ShortName.Location = new System.Drawing.Point(98, 22);
            this.txt1ShortName.Name = "txt1ShortName";
            this.txt1ShortName.Size = new System.Drawing.Size(90, 21);
            this.txt1ShortName.TabIndex = 0;
            this.txt1ShortName.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // grpPreview
            // 
            this.grpPreview.Controls.Add(this.pictureBox1);
            this.grpPreview.Location = new System.Drawing.Point(5, 4);
            this.grpPreview.Name = "grpPreview";
            this.grpPreview.Size = new System.Drawing.Size(197, 144);
            this.grpPreview.TabIndex = 0;
            this.grpPreview.TabStop = false;
            this.grpPreview.Text = "预览";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(9, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(180, 120);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // FormDimEquipment
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(211, 326);
            this.Controls.Add(this.cbIsLead);
            this.Controls.Add(this.rBtnMode2);
            this.Controls.Add(this.rBtnMode1);
            this.Controls.Add(this.grpSetting);
            this.Controls.Add(this.grpPreview);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormDimEquipment";
            this.Text = "设备标注";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDimEquipmentTag_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormDimEquipmentTag_FormClosed);
            this.Load += new System.EventHandler(this.FormDimEquipmentTag_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormDimEquipmentTag_KeyPress);
            this.grpSetting.ResumeLayout(false);
            this.grpSetting.PerformLayout();
            this.grpPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide grpPreview;
        private System.Windows.Forms.RadioButton rBtnMode1;
        private System.Windows.Forms.RadioButton rBtnMode2;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide grpSetting;
        private System.Windows.Forms.Label lblNContent;
        private System.Windows.Forms.RadioButton rBtnMode2_N2;
        private System.Windows.Forms.RadioButton rBtnMode1_N1;
        private System.Windows.Forms.Label lbl1ShortName;
        private System.Windows.Forms.TextBox txtNContent;
        private System.Windows.Forms.TextBox txt2Content;
        private System.Windows.Forms.TextBox txt1ShortName;
        private System.Windows.Forms.CheckBox cbIsLead;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
