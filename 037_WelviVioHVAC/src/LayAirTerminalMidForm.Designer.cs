namespace WelviVio.HVAC
{
    partial class LayAirTerminalMidForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayAirTerminalMidForm));
            this.labelBottomDis = new System.Windows.Forms.Label();
            this.txtBottomDis = new WelviVio.Controls.HYTextBox();
            this.txtColCount = new WelviVio.Controls.HYTextBox();
            this.txtTopDis = new WelviVio.Controls.HYTextBox();
            this.labelTopDis = new System.Windows.Forms.Label();
            this.txtRightDis = new WelviVio.Controls.HYTextBox();
            this.labelRowCount = new System.Windows.Forms.Label();
            this.labelRightDis = new System.Windows.Forms.Label();
            this.txtLeftDis = new WelviVio.Controls.HYTextBox();
            this.txtRowCount = new WelviVio.Controls.HYTextBox();
            this.labelColCount = new System.Windows.Forms.Label();
            this.labelLeftDis = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabL = new System.Windows.Forms.TabControl();
            this.tabRowCol = new System.Windows.Forms.TabPage();
            this.pictureBoxRowCol = new System.Windows.Forms.PictureBox();
            this.labelNote4 = new System.Windows.Forms.Label();
            this.labelNote3 = new System.Windows.Forms.Label();
            this.labelNote2 = new System.Windows.Forms.Label();
            this.labelNote1 = new System.Windows.Forms.Label();
            this.labelColDistance = new System.Windows.Forms.Label();
            this.txtColDistance = new WelviVio.Controls.HYTextBox();
            this.txtRowDistance = new WelviVio.Controls.HYTextBox();
            this.labelRowDistance = new System.Windows.Forms.Label();
            this.tabColRow = new System.Windows.Forms.TabPage();
            this.pictureBoxColRow = new System.Windows.Forms.PictureBox();
            this.tabL.SuspendLayout();
            this.tabRowCol.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRowCol)).BeginInit();
            this.tabColRow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColRow)).BeginInit();
            this.SuspendLayout();
            // 
            // labelBottomDis
            // 
            this.labelBottomDis.AutoSize = true;
            this.labelBottomDis.Location = new System.Drawing.Point(170, 140);
            this.labelBottomDis.Name = "labelBottomDis";
            this.labelBottomDis.Size = new System.Drawing.Size(77, 12);
            this.labelBottomDis.TabIndex = 11;
            this.labelBottomDis.Text = "下边距(mm)：";
            // 
            // txtBottomDis
            // 
            this.txtBottomDis.DecimalPlaces = -1;
            this.txtBottomDis.Efficacious = -1;
            this.txtBottomDis.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtBottomDis.IsEmpty = false;
            this.txtBottomDis.IsInputMinus = true;
            this.txtBottomDis.IsInputPlus = false;
            this.txtBottomDis.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtBottomDis.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtBottomDis.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtBottomDis.IsRecord = false;
            this.txtBottomDis.IsRemoveZero = true;
            this.txtBottomDis.Location = new System.Drawing.Point(250, 140);
            this.txtBottomDis.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.txtBottomDis.Name = "txtBottomDis";
            this.txtBottomDis.Prefix = "";
            this.txtBottomDis.Size = new System.Drawing.Size(76, 21);
            this.txtBottomDis.TabIndex = 13;
            this.txtBottomDis.Text = "0";
            // 
            // txtColCount
            // 
            this.txtColCount.DecimalPlaces = -1;
            this.txtColCount.Efficacious = -1;
            this.txtColCount.ForeColor = System.Drawing.Color.Black;
            this.txtColCount.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtColCount.IsEmpty = false;
            this.txtColCount.IsInputMinus = true;
            this.txtColCount.IsInputPlus = false;
            this.txtColCount.IsInt = WelviVio.Controls.NumberType.integer;
            this.txtColCount.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtColCount.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtColCount.IsRecord = false;
            this.txtColCount.IsRemoveZero = true;
            this.txtColCount.Location = new System.Drawing.Point(250, 34);
            this.txtColCount.MostValue = new WelviVio.Controls.MostValue(1d, 100d);
            this.txtColCount.Name = "txtColCount";
            this.txtColCount.Prefix = "";
            this.txtColCount.Size = new System.Drawing.Size(76, 21);
            this.txtColCount.TabIndex = 1;
            this.txtColCount.Text = "2";
            // 
            // txtTopDis
            // 
            this.txtTopDis.DecimalPlaces = -1;
            this.txtTopDis.Efficacious = -1;
            this.txtTopDis.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtTopDis.IsEmpty = false;
            this.txtTopDis.IsInputMinus = true;
            this.txtTopDis.IsInputPlus = false;
            this.txtTopDis.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtTopDis.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtTopDis.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtTopDis.IsRecord = false;
            this.txtTopDis.IsRemoveZero = true;
            this.txtTopDis.Location = new System.Drawing.Point(250, 113);
            this.txtTopDis.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.txtTopDis.Name = "txtTopDis";
            this.txtTopDis.Prefix = "";
            this.txtTopDis.Size = new System.Drawing.Size(76, 21);
            this.txtTopDis.TabIndex = 12;
            this.txtTopDis.Text = "0";
            // 
            // labelTopDis
            // 
            this.labelTopDis.AutoSize = true;
            this.labelTopDis.Location = new System.Drawing.Point(170, 113);
            this.labelTopDis.Name = "labelTopDis";
            this.labelTopDis.Size = new System.Drawing.Size(77, 12);
            this.labelTopDis.TabIndex = 10;
            this.labelTopDis.Text = "上边距(mm)：";
            // 
            // txtRightDis
            // 
            this.txtRightDis.DecimalPlaces = -1;
            this.txtRightDis.Efficacious = -1;
            this.txtRightDis.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtRightDis.IsEmpty = false;
            this.txtRightDis.IsInputMinus = true;
            this.txtRightDis.IsInputPlus = false;
            this.txtRightDis.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtRightDis.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtRightDis.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtRightDis.IsRecord = false;
            this.txtRightDis.IsRemoveZero = true;
            this.txtRightDis.Location = new System.Drawing.Point(250, 86);
            this.txtRightDis.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.txtRightDis.Name = "txtRightDis";
            this.txtRightDis.Prefix = "";
            this.txtRightDis.Size = new System.Drawing.Size(76, 21);
            this.txtRightDis.TabIndex = 15;
            this.txtRightDis.Text = "500";
            // 
            // labelRowCount
            // 
            this.labelRowCount.AutoSize = true;
            this.labelRowCount.Location = new System.Drawing.Point(182, 11);
            this.labelRowCount.Name = "labelRowCount";
            this.labelRowCount.Size = new System.Drawing.Size(65, 12);
            this.labelRowCount.TabIndex = 0;
            this.labelRowCount.Text = "行数(个)：";
            // 
            // labelRightDis
            // 
            this.labelRightDis.AutoSize = true;
            this.labelRightDis.Location = new System.Drawing.Point(170, 86);
            this.labelRightDis.Name = "labelRightDis";
            this.labelRightDis.Size = new System.Drawing.Size(77, 12);
            this.labelRightDis.TabIndex = 17;
            this.labelRightDis.Text = "右边距(mm)：";
            // 
            // txtLeftDis
            // 
            this.txtLeftDis.DecimalPlaces = -1;
            this.txtLeftDis.Efficacious = -1;
            this.txtLeftDis.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtLeftDis.IsEmpty = false;
            this.txtLeftDis.IsInputMinus = true;
            this.txtLeftDis.IsInputPlus = false;
            this.txtLeftDis.IsInt = WelviVio.Controls.NumberType.doubles;
            this.txtLeftDis.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtLeftDis.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtLeftDis.IsRecord = false;
            this.txtLeftDis.IsRemoveZero = true;
            this.txtLeftDis.Location = new System.Drawing.Point(250, 59);
            this.txtLeftDis.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.txtLeftDis.Name = "txtLeftDis";
            this.txtLeftDis.Prefix = "";
            this.txtLeftDis.Size = new System.Drawing.Size(76, 21);
            this.txtLeftDis.TabIndex = 14;
            this.txtLeftDis.Text = "500";
            // 
            // txtRowCount
            // 
            this.txtRowCount.DecimalPlaces = -1;
            this.txtRowCount.Efficacious = -1;
            this.txtRowCount.ForeColor = System.Drawing.Color.Black;
            this.txtRowCount.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtRowCount.IsEmpty = false;
            this.txtRowCount.IsInputMinus = true;
            this.txtRowCount.IsInputPlus = false;
            this.txtRowCount.IsInt = WelviVio.Controls.NumberType.integer;
            this.txtRowCount.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtRowCount.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtRowCount.IsRecord = false;
            this.txtRowCount.IsRemoveZero = true;
            this.txtRowCount.Location = new System.Drawing.Point(250, 8);
            this.txtRowCount.MostValue = new WelviVio.Controls.MostValue(1d, 100d);
            this.txtRowCount.Name = "txtRowCount";
            this.txtRowCount.Prefix = "";
            this.txtRowCount.Size = new System.Drawing.Size(76, 21);
            this.txtRowCount.TabIndex = 0;
            this.txtRowCount.Text = "2";
            // 
            // labelColCount
            // 
            this.labelColCount.AutoSize = true;
            this.labelColCount.Location = new System.Drawing.Point(182, 35);
            this.labelColCount.Name = "labelColCount";
            this.labelColCount.Size = new System.Drawing.Size(65, 12);
            this.labelColCount.TabIndex = 0;
            this.labelColCount.Text = "列数(个)：";
            // 
            // labelLeftDis
            // 
            this.labelLeftDis.AutoSize = true;
            this.labelLeftDis.Location = new System.Drawing.Point(170, 59);
            this.labelLeftDis.Name = "labelLeftDis";
            this.labelLeftDis.Size = new System.Drawing.Size(77, 12);
            this.labelLeftDis.TabIndex = 16;
            this.labelLeftDis.Text = "左边距(mm)：";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(182, 214);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "布置";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(263, 214);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tabL
            // 
            this.tabL.Controls.Add(this.tabRowCol);
            this.tabL.Controls.Add(this.tabColRow);
            this.tabL.Location = new System.Drawing.Point(6, 10);
            this.tabL.Name = "tabL";
            this.tabL.SelectedIndex = 0;
            this.tabL.Size = new System.Drawing.Size(344, 192);
            this.tabL.TabIndex = 19;
            // 
            // tabRowCol
            // 
            this.tabRowCol.Controls.Add(this.pictureBoxRowCol);
            this.tabRowCol.Controls.Add(this.labelNote4);
            this.tabRowCol.Controls.Add(this.labelNote3);
            this.tabRowCol.Controls.Add(this.labelNote2);
            this.tabRowCol.Controls.Add(this.labelNote1);
            this.tabRowCol.Controls.Add(this.labelColDistance);
            this.tabRowCol.Controls.Add(this.txtColDistance);
            this.tabRowCol.Controls.Add(this.txtRowDistance);
            this.tabRowCol.Controls.Add(this.labelRowDistance);
            this.tabRowCol.Location = new System.Drawing.Point(4, 22);
            this.tabRowCol.Name = "tabRowCol";
            this.tabRowCol.Padding = new System.Windows.Forms.Padding(3);
            this.tabRowCol.Size = new System.Drawing.Size(336, 166);
            this.tabRowCol.TabIndex = 1;
            this.tabRowCol.Text = "按间距布置";
            this.tabRowCol.UseVisualStyleBackColor = true;
            // 
            // pictureBoxRowCol
            // 
            this.pictureBoxRowCol.Image = global::WelviVio.HVAC.Properties.Resources.LayAirTerminalRowCol;
            this.pictureBoxRowCol.Location = new System.Drawing.Point(7, 8);
            this.pictureBoxRowCol.Name = "pictureBoxRowCol";
            this.pictureBoxRowCol.Size = new System.Drawing.Size(150, 150);
            this.pictureBoxRowCol.TabIndex = 31;
            this.pictureBoxRowCol.TabStop = false;
            // 
            // labelNote4
            // 
            this.labelNote4.AutoSize = true;
            this.labelNote4.Location = new System.Drawing.Point(175, 141);
            this.labelNote4.Name = "labelNote4";
            this.labelNote4.Size = new System.Drawing.Size(77, 12);
            this.labelNote4.TabIndex = 19;
            this.labelNote4.Text = "自动计算。";
            // 
            // labelNote3
            // 
            this.labelNote3.AutoSize = true;
            this.labelNote3.Location = new System.Drawing.Point(175, 119);
            this.labelNote3.Name = "labelNote3";
            this.labelNote3.Size = new System.Drawing.Size(149, 12);
            this.labelNote3.TabIndex = 19;
            this.labelNote3.Text = "行数、列数由区域尺寸";
            // 
            // labelNote2
            // 
            this.labelNote2.AutoSize = true;
            this.labelNote2.Location = new System.Drawing.Point(175, 99);
            this.labelNote2.Name = "labelNote2";
            this.labelNote2.Size = new System.Drawing.Size(149, 12);
            this.labelNote2.TabIndex = 19;
            this.labelNote2.Text = "在所选区域中居中布置，";
            // 
            // labelNote1
            // 
            this.labelNote1.AutoSize = true;
            this.labelNote1.Location = new System.Drawing.Point(176, 78);
            this.labelNote1.Name = "labelNote1";
            this.labelNote1.Size = new System.Drawing.Size(149, 12);
            this.labelNote1.TabIndex = 19;
            this.labelNote1.Text = "说明：按行间距、列间距";
            // 
            // labelColDistance
            // 
            this.labelColDistance.AutoSize = true;
            this.labelColDistance.Location = new System.Drawing.Point(172, 44);
            this.labelColDistance.Name = "labelColDistance";
            this.labelColDistance.Size = new System.Drawing.Size(77, 12);
            this.labelColDistance.TabIndex = 19;
            this.labelColDistance.Text = "列间距(mm)：";
            // 
            // txtColDistance
            // 
            this.txtColDistance.DecimalPlaces = -1;
            this.txtColDistance.Efficacious = -1;
            this.txtColDistance.ForeColor = System.Drawing.Color.Black;
            this.txtColDistance.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtColDistance.IsEmpty = false;
            this.txtColDistance.IsInputMinus = true;
            this.txtColDistance.IsInputPlus = false;
            this.txtColDistance.IsInt = WelviVio.Controls.NumberType.integer;
            this.txtColDistance.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtColDistance.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtColDistance.IsRecord = false;
            this.txtColDistance.IsRemoveZero = true;
            this.txtColDistance.Location = new System.Drawing.Point(256, 41);
            this.txtColDistance.MostValue = new WelviVio.Controls.MostValue(1d, 10000d);
            this.txtColDistance.Name = "txtColDistance";
            this.txtColDistance.Prefix = "";
            this.txtColDistance.Size = new System.Drawing.Size(69, 21);
            this.txtColDistance.TabIndex = 22;
            this.txtColDistance.Text = "3000";
            // 
            // txtRowDistance
            // 
            this.txtRowDistance.DecimalPlaces = -1;
            this.txtRowDistance.Efficacious = -1;
            this.txtRowDistance.ForeColor = System.Drawing.Color.Black;
            this.txtRowDistance.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtRowDistance.IsEmpty = false;
            this.txtRowDistance.IsInputMinus = true;
            this.txtRowDistance.IsInputPlus = false;
            this.txtRowDistance.IsInt = WelviVio.Controls.NumberType.integer;
            this.txtRowDistance.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtRowDistance.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.txtRowDistance.IsRecord = false;
            this.txtRowDistance.IsRemoveZero = true;
            this.txtRowDistance.Location = new System.Drawing.Point(256, 14);
            this.txtRowDistance.MostValue = new WelviVio.Controls.MostValue(1d, 10000d);
            this.txtRowDistance.Name = "txtRowDistance";
            this.txtRowDistance.Prefix = "";
            this.txtRowDistance.Size = new System.Drawing.Size(69, 21);
            this.txtRowDistance.TabIndex = 20;
            this.txtRowDistance.Text = "3000";
            // 
            // labelRowDistance
            // 
            this.labelRowDistance.AutoSize = true;
            this.labelRowDistance.Location = new System.Drawing.Point(173, 17);
            this.labelRowDistance.Name = "labelRowDistance";
            this.labelRowDistance.Size = new System.Drawing.Size(77, 12);
            this.labelRowDistance.TabIndex = 21;
            this.labelRowDistance.Text = "行间距(mm)：";
            // 
            // tabColRow
            // 
            this.tabColRow.Controls.Add(this.pictureBoxColRow);
            this.tabColRow.Controls.Add(this.labelTopDis);
            this.tabColRow.Controls.Add(this.labelBottomDis);
            this.tabColRow.Controls.Add(this.labelLeftDis);
            this.tabColRow.Controls.Add(this.txtBottomDis);
            this.tabColRow.Controls.Add(this.labelColCount);
            this.tabColRow.Controls.Add(this.txtColCount);
            this.tabColRow.Controls.Add(this.txtRowCount);
            this.tabColRow.Controls.Add(this.txtTopDis);
            this.tabColRow.Controls.Add(this.txtLeftDis);
            this.tabColRow.Controls.Add(this.labelRightDis);
            this.tabColRow.Controls.Add(this.txtRightDis);
            this.tabColRow.Controls.Add(this.labelRowCount);
            this.tabColRow.Location = new System.Drawing.Point(4, 22);
            this.tabColRow.Name = "tabColRow";
            this.tabColRow.Padding = new System.Windows.Forms.Padding(3);
            this.tabColRow.Size = new System.Drawing.Size(336, 166);
            this.tabColRow.TabIndex = 0;
            this.tabColRow.Text = "按行列布置";
            this.tabColRow.UseVisualStyleBackColor = true;
            // 
            // pictureBoxColRow
            // 
            this.pictureBoxColRow.Image = global::WelviVio.HVAC.Properties.Resources.LayAirTerminalColRow;
            this.pictureBoxColRow.Location = new System.Drawing.Point(7, 8);
            this.pictureBoxColRow.Name = "pictureBoxColRow";
            this.pictureBoxColRow.Size = new System.Drawing.Size(150, 150);
            this.pictureBoxColRow.TabIndex = 18;
            this.pictureBoxColRow.TabStop = false;
            // 
            // LayAirTerminalMidForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(355, 252);
            this.Controls.Add(this.tabL);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayAirTerminalMidForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "散流器布置方式";
            this.Load += new System.EventHandler(this.LayAirTerminalMidForm_Load);
            this.tabL.ResumeLayout(false);
            this.tabRowCol.ResumeLayout(false);
            this.tabRowCol.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRowCol)).EndInit();
            this.tabColRow.ResumeLayout(false);
            this.tabColRow.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxColRow)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private WelviVio.Controls.HYTextBox txtColCount;
        private System.Windows.Forms.Label labelColCount;
        private System.Windows.Forms.Label labelRowCount;
        private WelviVio.Controls.HYTextBox txtRowCount;
        private WelviVio.Controls.HYTextBox txtBottomDis;
        private WelviVio.Controls.HYTextBox txtRightDis;
        private WelviVio.Controls.HYTextBox txtLeftDis;
        private WelviVio.Controls.HYTextBox txtTopDis;
        private System.Windows.Forms.Label labelLeftDis;
        private System.Windows.Forms.Label labelBottomDis;
        private System.Windows.Forms.Label labelRightDis;
        private System.Windows.Forms.Label labelTopDis;
        private System.Windows.Forms.PictureBox pictureBoxColRow;
        private System.Windows.Forms.TabControl tabL;
        private System.Windows.Forms.TabPage tabColRow;
        private System.Windows.Forms.TabPage tabRowCol;
        private System.Windows.Forms.PictureBox pictureBoxRowCol;
        private System.Windows.Forms.Label labelColDistance;
        private WelviVio.Controls.HYTextBox txtColDistance;
        private WelviVio.Controls.HYTextBox txtRowDistance;
        private System.Windows.Forms.Label labelRowDistance;
        private System.Windows.Forms.Label labelNote4;
        private System.Windows.Forms.Label labelNote3;
        private System.Windows.Forms.Label labelNote2;
        private System.Windows.Forms.Label labelNote1;
    }
}
