namespace BraleTec.ConfigForm
{
    partial class OpeningDesignPage
    {
        private System.ComponentModel.IContainer components = null;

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
            this.grpRule = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.cmbLevel = new Assist.HYComboBox();
            this.cmbCasingRule = new Assist.HYComboBox();
            this.cmbPipeRule = new Assist.HYComboBox();
            this.tbPipeValue = new WelviVio.Controls.HYTextBox();
            this.btnPipe = new System.Windows.Forms.Button();
            this.btnCasing = new System.Windows.Forms.Button();
            this.lblPipeValue = new System.Windows.Forms.Label();
            this.tbDiameterValue = new WelviVio.Controls.HYTextBox();
            this.chkCheck = new System.Windows.Forms.CheckBox();
            this.radCasingRule = new System.Windows.Forms.RadioButton();
            this.radPipeRule = new System.Windows.Forms.RadioButton();
            this.grpDuct = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tbDuctValue = new WelviVio.Controls.HYTextBox();
            this.lblDuctValue = new System.Windows.Forms.Label();
            this.grpCableTray = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.tbCableTrayValue = new WelviVio.Controls.HYTextBox();
            this.lblCableTrayValue = new System.Windows.Forms.Label();
            this.grpRule.SuspendLayout();
            this.grpDuct.SuspendLayout();
            this.grpCableTray.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpRule
            // 
            this.grpRule.Controls.Add(this.cmbLevel);
            this.grpRule.Controls.Add(this.cmbCasingRule);
            this.grpRule.Controls.Add(this.cmbPipeRule);
            this.grpRule.Controls.Add(this.tbPipeValue);
            this.grpRule.Controls.Add(this.btnPipe);
            this.grpRule.Controls.Add(this.btnCasing);
            this.grpRule.Controls.Add(this.lblPipeValue);
            this.grpRule.Controls.Add(this.tbDiameterValue);
            this.grpRule.Controls.Add(this.chkCheck);
            this.grpRule.Controls.Add(this.radCasingRule);
            this.grpRule.Controls.Add(this.radPipeRule);
            this.grpRule.Location = new System.Drawing.Point(4, 3);
            this.grpRule.Name = "grpRule";
            this.grpRule.Size = new System.Drawing.Size(456, 138);
            this.grpRule.TabIndex = 2;
            this.grpRule.TabStop = false;
            this.grpRule.Text = "Opening rules";
            // 
            // cmbLevel
            // 
            this.cmbLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLevel.FormattingEnabled = true;
            this.cmbLevel.Items.AddRange(new object[] {
            "Level 1",
            "Level 2",
            "Level 3"});
            this.cmbLevel.Location = new System.Drawing.Point(268, 29);
            this.cmbLevel.Name = "cmbLevel";
            this.cmbLevel.Size = new System.Drawing.Size(81, 20);
            this.cmbLevel.TabIndex = 17;
            // 
            // cmbCasingRule
            // 
            this.cmbCasingRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCasingRule.FormattingEnabled = true;
            this.cmbCasingRule.Location = new System.Drawing.Point(134, 64);
            this.cmbCasingRule.Name = "cmbCasingRule";
            this.cmbCasingRule.Size = new System.Drawing.Size(121, 20);
            this.cmbCasingRule.TabIndex = 16;
            // 
            // cmbPipeRule
            // 
            this.cmbPipeRule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPipeRule.FormattingEnabled = true;
            this.cmbPipeRule.Location = new System.Drawing.Point(134, 30);
            this.cmbPipeRule.Name = "cmbPipeRule";
            this.cmbPipeRule.Size = new System.Drawing.Size(121, 20);
            this.cmbPipeRule.TabIndex = 15;
            // 
            // tbPipeValue
            // 
            this.tbPipeValue.DecimalPlaces = -1;
            this.tbPipeValue.Efficacious = -1;
            this.tbPipeValue.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbPipeValue.IsEmpty = false;
            this.tbPipeValue.IsInputMinus = false;
            this.tbPipeValue.IsInputPlus = false;
            this.tbPipeValue.IsInt = WelviVio.Controls.NumberType.integer;
            this.tbPipeValue.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbPipeValue.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbPipeValue.IsRecord = false;
            this.tbPipeValue.IsRemoveZero = false;
            this.tbPipeValue.Location = new System.Drawing.Point(358, 105);
            this.tbPipeValue.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tbPipeValue.Name = "tbPipeValue";
            this.tbPipeValue.Prefix = "";
            this.tbPipeValue.Size = new System.Drawing.Size(81, 21);
            this.tbPipeValue.TabIndex = 11;
            this.tbPipeValue.TextChanged += new System.EventHandler(this.tbPipetValue_Enter);
            // 
            // btnPipe
            // 
            this.btnPipe.Location = new System.Drawing.Point(358, 27);
            this.btnPipe.Name = "btnPipe";
            this.btnPipe.Size = new System.Drawing.Size(81, 23);
            this.btnPipe.TabIndex = 10;
            this.btnPipe.Text = "Edit...";
            this.btnPipe.UseVisualStyleBackColor = true;
            this.btnPipe.Click += new System.EventHandler(this.btnPipe_Click);
            // 
            // btnCasing
            // 
            this.btnCasing.Location = new System.Drawing.Point(268, 62);
            this.btnCasing.Name = "btnCasing";
            this.btnCasing.Size = new System.Drawing.Size(81, 23);
            this.btnCasing.TabIndex = 9;
            this.btnCasing.Text = "Edit...";
            this.btnCasing.UseVisualStyleBackColor = true;
            this.btnCasing.Click += new System.EventHandler(this.btnCasing_Click);
            // 
            // lblPipeValue
            // 
            this.lblPipeValue.AutoSize = true;
            this.lblPipeValue.Location = new System.Drawing.Point(237, 110);
            this.lblPipeValue.Name = "lblPipeValue";
            this.lblPipeValue.Size = new System.Drawing.Size(113, 12);
            this.lblPipeValue.TabIndex = 2;
            this.lblPipeValue.Text = "Pipe clearance:";
            // 
            // tbDiameterValue
            // 
            this.tbDiameterValue.DecimalPlaces = -1;
            this.tbDiameterValue.Efficacious = -1;
            this.tbDiameterValue.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbDiameterValue.IsEmpty = false;
            this.tbDiameterValue.IsInputMinus = false;
            this.tbDiameterValue.IsInputPlus = false;
            this.tbDiameterValue.IsInt = WelviVio.Controls.NumberType.integer;
            this.tbDiameterValue.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbDiameterValue.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbDiameterValue.IsRecord = false;
            this.tbDiameterValue.IsRemoveZero = false;
            this.tbDiameterValue.Location = new System.Drawing.Point(134, 106);
            this.tbDiameterValue.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tbDiameterValue.Name = "tbDiameterValue";
            this.tbDiameterValue.Prefix = "";
            this.tbDiameterValue.Size = new System.Drawing.Size(81, 21);
            this.tbDiameterValue.TabIndex = 2;
            this.tbDiameterValue.TextChanged += new System.EventHandler(this.tbPipeRuleValue_Enter);
            // 
            // chkCheck
            // 
            this.chkCheck.AutoSize = true;
            this.chkCheck.Location = new System.Drawing.Point(23, 108);
            this.chkCheck.Name = "chkCheck";
            this.chkCheck.Size = new System.Drawing.Size(84, 16);
            this.chkCheck.TabIndex = 7;
            this.chkCheck.Text = "Diameter";
            this.chkCheck.UseVisualStyleBackColor = true;
            // 
            // radCasingRule
            // 
            this.radCasingRule.AutoSize = true;
            this.radCasingRule.Location = new System.Drawing.Point(21, 64);
            this.radCasingRule.Name = "radCasingRule";
            this.radCasingRule.Size = new System.Drawing.Size(107, 16);
            this.radCasingRule.TabIndex = 1;
            this.radCasingRule.TabStop = true;
            this.radCasingRule.Text = "Casing rule";
            this.radCasingRule.UseVisualStyleBackColor = true;
            // 
            // radPipeRule
            // 
            this.radPipeRule.AutoSize = true;
            this.radPipeRule.Location = new System.Drawing.Point(21, 30);
            this.radPipeRule.Name = "radPipeRule";
            this.radPipeRule.Size = new System.Drawing.Size(107, 16);
            this.radPipeRule.TabIndex = 0;
            this.radPipeRule.TabStop = true;
            this.radPipeRule.Text = "Pipe rule";
            this.radPipeRule.UseVisualStyleBackColor = true;
            // 
            // grpDuct
            // 
            this.grpDuct.Controls.Add(this.tbDuctValue);
            this.grpDuct.Controls.Add(this.lblDuctValue);
            this.grpDuct.Location = new System.Drawing.Point(4, 147);
            this.grpDuct.Name = "grpDuct";
            this.grpDuct.Size = new System.Drawing.Size(233, 66);
            this.grpDuct.TabIndex = 3;
            this.grpDuct.TabStop = false;
            this.grpDuct.Text = "Duct";
            // 
            // tbDuctValue
            // 
            this.tbDuctValue.DecimalPlaces = -1;
            this.tbDuctValue.Efficacious = -1;
            this.tbDuctValue.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbDuctValue.IsEmpty = false;
            this.tbDuctValue.IsInputMinus = false;
            this.tbDuctValue.IsInputPlus = false;
            this.tbDuctValue.IsInt = WelviVio.Controls.NumberType.integer;
            this.tbDuctValue.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbDuctValue.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbDuctValue.IsRecord = false;
            this.tbDuctValue.IsRemoveZero = false;
            this.tbDuctValue.Location = new System.Drawing.Point(134, 27);
            this.tbDuctValue.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tbDuctValue.Name = "tbDuctValue";
            this.tbDuctValue.Prefix = "";
            this.tbDuctValue.Size = new System.Drawing.Size(81, 21);
            this.tbDuctValue.TabIndex = 1;
            this.tbDuctValue.TextChanged += new System.EventHandler(this.tbDuctValue_Enter);
            // 
            // lblDuctValue
            // 
            this.lblDuctValue.AutoSize = true;
            this.lblDuctValue.Location = new System.Drawing.Point(23, 30);
            this.lblDuctValue.Name = "lblDuctValue";
            this.lblDuctValue.Size = new System.Drawing.Size(77, 12);
            this.lblDuctValue.TabIndex = 0;
            this.lblDuctValue.Text = "Clearance:";
            // 
            // grpCableTray
            // 
            this.grpCableTray.Controls.Add(this.tbCableTrayValue);
            this.grpCableTray.Controls.Add(this.lblCableTrayValue);
            this.grpCableTray.Location = new System.Drawing.Point(243, 147);
            this.grpCableTray.Name = "grpCableTray";
            this.grpCableTray.Size = new System.Drawing.Size(217, 66);
            this.grpCableTray.TabIndex = 4;
            this.grpCableTray.TabStop = false;
            this.grpCableTray.Text = "Cable tray";
            // 
            // tbCableTrayValue
            // 
            this.tbCableTrayValue.DecimalPlaces = -1;
            this.tbCableTrayValue.Efficacious = -1;
            this.tbCableTrayValue.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.tbCableTrayValue.IsEmpty = false;
            this.tbCableTrayValue.IsInputMinus = false;
            this.tbCableTrayValue.IsInputPlus = false;
            this.tbCableTrayValue.IsInt = WelviVio.Controls.NumberType.integer;
            this.tbCableTrayValue.IsNumber = WelviVio.Controls.InputSelection.number;
            this.tbCableTrayValue.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.tbCableTrayValue.IsRecord = false;
            this.tbCableTrayValue.IsRemoveZero = false;
            this.tbCableTrayValue.Location = new System.Drawing.Point(119, 27);
            this.tbCableTrayValue.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.tbCableTrayValue.Name = "tbCableTrayValue";
            this.tbCableTrayValue.Prefix = "";
            this.tbCableTrayValue.Size = new System.Drawing.Size(81, 21);
            this.tbCableTrayValue.TabIndex = 3;
            this.tbCableTrayValue.TextChanged += new System.EventHandler(this.tbCableTrayValue_Enter);
            // 
            // lblCableTrayValue
            // 
            this.lblCableTrayValue.AutoSize = true;
            this.lblCableTrayValue.Location = new System.Drawing.Point(28, 30);
            this.lblCableTrayValue.Name = "lblCableTrayValue";
            this.lblCableTrayValue.Size = new System.Drawing.Size(77, 12);
            this.lblCableTrayValue.TabIndex = 2;
            this.lblCableTrayValue.Text = "Clearance:";
            // 
            // OpeningDesignPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grpCableTray);
            this.Controls.Add(this.grpDuct);
            this.Controls.Add(this.grpRule);
            this.Name = "OpeningDesignPage";
            this.Size = new System.Drawing.Size(469, 222);
            this.grpRule.ResumeLayout(false);
            this.grpRule.PerformLayout();
            this.grpDuct.ResumeLayout(false);
            this.grpDuct.PerformLayout();
            this.grpCableTray.ResumeLayout(false);
            this.grpCableTray.PerformLayout();
            this.ResumeLayout(false);
        }

        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide grpRule;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide grpDuct;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide grpCableTray;
        private System.Windows.Forms.Label lblDuctValue;
        private System.Windows.Forms.Button btnPipe;
        private System.Windows.Forms.Button btnCasing;
        private System.Windows.Forms.Label lblPipeValue;
        private System.Windows.Forms.Label lblCableTrayValue;
        public Assist.HYComboBox cmbPipeRule;
        public Assist.HYComboBox cmbCasingRule;
        public Assist.HYComboBox cmbLevel;
        public WelviVio.Controls.HYTextBox tbPipeValue;
        public WelviVio.Controls.HYTextBox tbDiameterValue;
        public System.Windows.Forms.CheckBox chkCheck;
        public System.Windows.Forms.RadioButton radCasingRule;
        public System.Windows.Forms.RadioButton radPipeRule;
        public WelviVio.Controls.HYTextBox tbDuctValue;
        public WelviVio.Controls.HYTextBox tbCableTrayValue;
    }
}
