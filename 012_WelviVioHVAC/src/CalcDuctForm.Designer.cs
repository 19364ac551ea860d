namespace WelviVio.HVAC
{
    partial class CalcDuctForm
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cboDuctType = new Assist.HYComboBox();
            this.groupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.lsvWidthSide = new System.Windows.Forms.ListView();
            this.lsvLengthSide = new System.Windows.Forms.ListView();
            this.wScreenButtonWidth = new System.Windows.Forms.Button();
            this.txtDuctHeight = new WelviVio.Controls.HYTextBox();
            this.txtDuctWidth = new WelviVio.Controls.HYTextBox();
            this.lblDuctSpeed = new System.Windows.Forms.Label();
            this.txtDuctFlow = new WelviVio.Controls.HYTextBox();
            this.hyTextBox1 = new WelviVio.Controls.HYTextBox();
            this.hyTextBox2 = new WelviVio.Controls.HYTextBox();
            this.hyTextBox3 = new WelviVio.Controls.HYTextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "风量(m3/h):";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(151, 12);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "风管类型:";
            // 
            // cboDuctType
            // 
            this.cboDuctType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDuctType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cboDuctType.FormattingEnabled = true;
            this.cboDuctType.Items.AddRange(new object[] {
            "矩形",
            "圆形"});
            this.cboDuctType.Location = new System.Drawing.Point(218, 8);
            this.cboDuctType.Name = "cboDuctType";
            this.cboDuctType.Size = new System.Drawing.Size(60, 20);
            this.cboDuctType.TabIndex = 3;
            this.cboDuctType.SelectedIndexChanged += new System.EventHandler(this.cboDuctType_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lsvWidthSide);
            this.groupBox1.Controls.Add(this.lsvLengthSide);
            this.groupBox1.Controls.Add(this.wScreenButtonWidth);
            this.groupBox1.Controls.Add(this.txtDuctHeight);
            this.groupBox1.Controls.Add(this.txtDuctWidth);
            this.groupBox1.Location = new System.Drawing.Point(7, 36);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(271, 190);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "风管尺寸(mm)";
            // 
            // lsvWidthSide
            // 
            this.lsvWidthSide.FullRowSelect = true;
            this.lsvWidthSide.HideSelection = false;
            this.lsvWidthSide.Location = new System.Drawing.Point(136, 49);
            this.lsvWidthSide.Name = "lsvWidthSide";
            this.lsvWidthSide.Size = new System.Drawing.Size(130, 135);
            this.lsvWidthSide.TabIndex = 4;
            this.lsvWidthSide.UseCompatibleStateImageBehavior = false;
            this.lsvWidthSide.SelectedIndexChanged += new System.EventHandler(this.lsvWidthSide_SelectedIndexChanged);
            // 
            // lsvLengthSide
            // 
            this.lsvLengthSide.FullRowSelect = true;
            this.lsvLengthSide.HideSelection = false;
            this.lsvLengthSide.Location = new System.Drawing.Point(6, 49);
            this.lsvLengthSide.Name = "lsvLengthSide";
            this.lsvLengthSide.Size = new System.Drawing.Size(130, 135);
            this.lsvLengthSide.TabIndex = 3;
            this.lsvLengthSide.UseCompatibleStateImageBehavior = false;
            this.lsvLengthSide.SelectedIndexChanged += new System.EventHandler(this.lsvLengthSide_SelectedIndexChanged);
            // 
            // wScreenButtonWidth
            // 
            this.wScreenButtonWidth.Location = new System.Drawing.Point(114, 20);
            this.wScreenButtonWidth.Name = "wScreenButtonWidth";
            this.wScreenButtonWidth.Size = new System.Drawing.Size(45, 23);
            this.wScreenButtonWidth.TabIndex = 2;
            this.wScreenButtonWidth.Text = "互换";
            this.wScreenButtonWidth.UseVisualStyleBackColor = true;
            this.wScreenButtonWidth.Click += new System.EventHandler(this.screenButton_Convert_Click);
            // 
            // txtDuctHeight
            // 
            this.txtDuctHeight.Efficacious = -1;
            this.txtDuctHeight.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtDuctHeight.IsEmpty = true;
            this.txtDuctHeight.IsInputMinus = true;
            this.txtDuctHeight.IsInputPlus = false;
            this.txtDuctHeight.IsInt = WelviVio.Controls.NumberType.integer;
            this.txtDuctHeight.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtDuctHeight.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtDuctHeight.IsRecord = true;
            this.txtDuctHeight.IsRemoveZero = true;
            this.txtDuctHeight.Location = new System.Drawing.Point(166, 20);
            this.txtDuctHeight.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.txtDuctHeight.Multiline = true;
            this.txtDuctHeight.Name = "txtDuctHeight";
            this.txtDuctHeight.Prefix = "";
            this.txtDuctHeight.Size = new System.Drawing.Size(100, 23);
            this.txtDuctHeight.TabIndex = 1;
            this.txtDuctHeight.Text = "320";
            this.txtDuctHeight.TextChanged += new System.EventHandler(this.txtDuctHeight_TextChanged);
            this.txtDuctHeight.Validating += new System.ComponentModel.CancelEventHandler(this.hYTextBoxSize_Validating);
            // 
            // txtDuctWidth
            // 
            this.txtDuctWidth.Efficacious = -1;
            this.txtDuctWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtDuctWidth.IsEmpty = true;
            this.txtDuctWidth.IsInputMinus = true;
            this.txtDuctWidth.IsInputPlus = false;
            this.txtDuctWidth.IsInt = WelviVio.Controls.NumberType.integer;
            this.txtDuctWidth.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtDuctWidth.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtDuctWidth.IsRecord = true;
            this.txtDuctWidth.IsRemoveZero = true;
            this.txtDuctWidth.Location = new System.Drawing.Point(6, 20);
            this.txtDuctWidth.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.txtDuctWidth.Multiline = true;
            this.txtDuctWidth.Name = "txtDuctWidth";
            this.txtDuctWidth.Prefix = "";
            this.txtDuctWidth.Size = new System.Drawing.Size(100, 23);
            this.txtDuctWidth.TabIndex = 0;
            this.txtDuctWidth.Text = "500";
            this.txtDuctWidth.TextChanged += new System.EventHandler(this.txtDuctWidth_TextChanged);
            this.txtDuctWidth.Validating += new System.ComponentModel.CancelEventHandler(this.hYTextBoxSize_Validating);
            // 
            // lblDuctSpeed
            // 
            this.lblDuctSpeed.AutoSize = true;
            this.lblDuctSpeed.Location = new System.Drawing.Point(19, 236);
            this.lblDuctSpeed.Name = "lblDuctSpeed";
            this.lblDuctSpeed.Size = new System.Drawing.Size(47, 12);
            this.lblDuctSpeed.TabIndex = 5;
            this.lblDuctSpeed.Text = "风速 = ";
            this.lblDuctSpeed.TextChanged += new System.EventHandler(this.lblDuctSpeed_TextChanged);
            // 
            // txtDuctFlow
            // 
            this.txtDuctFlow.Efficacious = -1;
            this.txtDuctFlow.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtDuctFlow.IsEmpty = true;
            this.txtDuctFlow.IsInputMinus = true;
            this.txtDuctFlow.IsInputPlus = false;
            this.txtDuctFlow.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtDuctFlow.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtDuctFlow.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtDuctFlow.IsRecord = true;
            this.txtDuctFlow.IsRemoveZero = true;
            this.txtDuctFlow.Location = new System.Drawing.Point(86, 7);
            this.txtDuctFlow.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.txtDuctFlow.Multiline = true;
            this.txtDuctFlow.Name = "txtDuctFlow";
            this.txtDuctFlow.Prefix = "";
            this.txtDuctFlow.Size = new System.Drawing.Size(60, 23);
            this.txtDuctFlow.TabIndex = 1;
            this.txtDuctFlow.Text = "1000";
            this.txtDuctFlow.TextChanged += new System.EventHandler(this.hYTextBox_ValueValidated);
            this.txtDuctFlow.Validating += new System.ComponentModel.CancelEventHandler(this.hYTextBox_Validating);
            // 
            // hyTextBox1
            // 
            this.hyTextBox1.Efficacious = -1;
            this.hyTextBox1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.hyTextBox1.IsEmpty = true;
            this.hyTextBox1.IsInputMinus = true;
            this.hyTextBox1.IsInputPlus = false;
            this.hyTextBox1.IsInt = WelviVio.Controls.NumberType.none;
            this.hyTextBox1.IsNumber = WelviVio.Controls.InputSelection.character;
            this.hyTextBox1.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.hyTextBox1.IsRecord = false;
            this.hyTextBox1.IsRemoveZero = false;
            this.hyTextBox1.Location = new System.Drawing.Point(6, 20);
            this.hyTextBox1.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.hyTextBox1.Multiline = true;
            this.hyTextBox1.Name = "hyTextBox1";
            this.hyTextBox1.Prefix = null;
            this.hyTextBox1.Size = new System.Drawing.Size(80, 23);
            this.hyTextBox1.TabIndex = 0;
            // 
            // hyTextBox2
            // 
            this.hyTextBox2.Efficacious = -1;
            this.hyTextBox2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.hyTextBox2.IsEmpty = true;
            this.hyTextBox2.IsInputMinus = true;
            this.hyTextBox2.IsInputPlus = false;
            this.hyTextBox2.IsInt = WelviVio.Controls.NumberType.none;
            this.hyTextBox2.IsNumber = WelviVio.Controls.InputSelection.character;
            this.hyTextBox2.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.hyTextBox2.IsRecord = false;
            this.hyTextBox2.IsRemoveZero = false;
            this.hyTextBox2.Location = new System.Drawing.Point(149, 20);
            this.hyTextBox2.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.hyTextBox2.Multiline = true;
            this.hyTextBox2.Name = "hyTextBox2";
            this.hyTextBox2.Prefix = null;
            this.hyTextBox2.Size = new System.Drawing.Size(80, 23);
            this.hyTextBox2.TabIndex = 1;
            // 
            // hyTextBox3
            // 
            this.hyTextBox3.Efficacious = -1;
            this.hyTextBox3.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.hyTextBox3.IsEmpty = true;
            this.hyTextBox3.IsInputMinus = true;
            this.hyTextBox3.IsInputPlus = false;
            this.hyTextBox3.IsInt = WelviVio.Controls.NumberType.doubles;
            this.hyTextBox3.IsNumber = WelviVio.Controls.InputSelection.number;
            this.hyTextBox3.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.hyTextBox3.IsRecord = true;
            this.hyTextBox3.IsRemoveZero = true;
            this.hyTextBox3.Location = new System.Drawing.Point(95, 8);
            this.hyTextBox3.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.hyTextBox3.Multiline = true;
            this.hyTextBox3.Name = "hyTextBox3";
            this.hyTextBox3.Prefix = "";
            this.hyTextBox3.Size = new System.Drawing.Size(152, 23);
            this.hyTextBox3.TabIndex = 1;
            // 
            // CalcDuctForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(285, 258);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtDuctFlow);
            this.Controls.Add(this.lblDuctSpeed);
            this.Controls.Add(this.cboDuctType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalcDuctForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "风管风速计算";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CalcDuctForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CalcDuctForm_FormClosed);
            this.Load += new System.EventHandler(this.CalcDuctForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CalcDuctForm_KeyDown);
            this.Leave += new System.EventHandler(this.CalcDuctForm_Leave);
            this.MouseLeave += new System.EventHandler(this.CalcDuctForm_Leave);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private WelviVio.Controls.HYTextBox txtDuctFlow;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboDuctType;
        private System.Windows.Forms.GroupBox groupBox1;
        private WelviVio.Controls.HYTextBox txtDuctWidth;
        private System.Windows.Forms.Button wScreenButtonWidth;
        private WelviVio.Controls.HYTextBox txtDuctHeight;
        private System.Windows.Forms.ListView lsvLengthSide;
        private System.Windows.Forms.ListView lsvWidthSide;
        private System.Windows.Forms.Label lblDuctSpeed;
        private WelviVio.Controls.HYTextBox hyTextBox1;
        private WelviVio.Controls.HYTextBox hyTextBox2;
        private WelviVio.Controls.HYTextBox hyTextBox3;
    }
}
