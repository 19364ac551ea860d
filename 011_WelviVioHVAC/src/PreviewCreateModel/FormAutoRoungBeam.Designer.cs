namespace WelviVio.HVAC.PreviewCreateModel
{
    partial class FormAutoRoungBeam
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
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxOpposite = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.chkInsulation = new System.Windows.Forms.CheckBox();
            this.lblInsulation = new System.Windows.Forms.Label();
            this.pictureBoxOpposite = new System.Windows.Forms.PictureBox();
            this.lblHori = new System.Windows.Forms.Label();
            this.lblVert = new System.Windows.Forms.Label();
            this.rbOpposite = new System.Windows.Forms.RadioButton();
            this.hyTextBoxHori = new WelviVio.Controls.HYTextBox();
            this.hyTextBoxVert = new WelviVio.Controls.HYTextBox();
            this.panelHidden = new System.Windows.Forms.Panel();
            this.rbUp = new System.Windows.Forms.RadioButton();
            this.rbDown = new System.Windows.Forms.RadioButton();
            this.groupBoxTotal = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.lblWidth = new System.Windows.Forms.Label();
            this.rbTotalSpace = new System.Windows.Forms.RadioButton();
            this.lblOffset = new System.Windows.Forms.Label();
            this.pictureBoxTotal = new System.Windows.Forms.PictureBox();
            this.lblTip2 = new System.Windows.Forms.Label();
            this.lblTip1 = new System.Windows.Forms.Label();
            this.hyTextBoxWidth = new WelviVio.Controls.HYTextBox();
            this.hyTextBoxOffset = new WelviVio.Controls.HYTextBox();
            this.groupBoxAngle = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rbCustom = new System.Windows.Forms.RadioButton();
            this.rb90 = new System.Windows.Forms.RadioButton();
            this.hyTextBoxAngle = new WelviVio.Controls.HYTextBox();
            this.rb15 = new System.Windows.Forms.RadioButton();
            this.rb60 = new System.Windows.Forms.RadioButton();
            this.rb30 = new System.Windows.Forms.RadioButton();
            this.rb45 = new System.Windows.Forms.RadioButton();
            this.groupBoxDirection = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rbRight = new System.Windows.Forms.RadioButton();
            this.rbLeft = new System.Windows.Forms.RadioButton();
            this.btnPreview = new System.Windows.Forms.Button();
            this.groupBoxOpposite.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOpposite)).BeginInit();
            this.groupBoxTotal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTotal)).BeginInit();
            this.groupBoxAngle.SuspendLayout();
            this.groupBoxDirection.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(153, 402);
            this.btnOk.Name = "";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(234, 402);
            this.btnCancel.Name = "";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(420, 12);
            this.label1.Name = "";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 25;
            this.label1.Text = "";
            this.label1.Visible = false;
            // 
            // groupBoxOpposite
            // 
            this.groupBoxOpposite.Controls.Add(this.chkInsulation);
            this.groupBoxOpposite.Controls.Add(this.lblInsulation);
            this.groupBoxOpposite.Controls.Add(this.pictureBoxOpposite);
            this.groupBoxOpposite.Controls.Add(this.lblHori);
            this.groupBoxOpposite.Controls.Add(this.lblVert);
            this.groupBoxOpposite.Controls.Add(this.rbOpposite);
            this.groupBoxOpposite.Controls.Add(this.hyTextBoxHori);
            this.groupBoxOpposite.Controls.Add(this.hyTextBoxVert);
            this.groupBoxOpposite.Location = new System.Drawing.Point(12, 118);
            this.groupBoxOpposite.Name = "";
            this.groupBoxOpposite.Size = new System.Drawing.Size(297, 121);
            this.groupBoxOpposite.TabIndex = 26;
            this.groupBoxOpposite.TabStop = false;
            // 
            // chkInsulation
            // 
            this.chkInsulation.AutoSize = true;
            this.chkInsulation.Checked = true;
            this.chkInsulation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkInsulation.Location = new System.Drawing.Point(113, 98);
            this.chkInsulation.Name = "";
            this.chkInsulation.Size = new System.Drawing.Size(15, 14);
            this.chkInsulation.TabIndex = 33;
            this.chkInsulation.UseVisualStyleBackColor = true;
            // 
            // lblInsulation
            // 
            this.lblInsulation.AutoSize = true;
            this.lblInsulation.Location = new System.Drawing.Point(21, 99);
            this.lblInsulation.Name = "";
            this.lblInsulation.Size = new System.Drawing.Size(89, 12);
            this.lblInsulation.TabIndex = 33;
            this.lblInsulation.Text = "";
            // 
            // pictureBoxOpposite
            // 
            this.pictureBoxOpposite.Location = new System.Drawing.Point(199, 30);
            this.pictureBoxOpposite.Name = "";
            this.pictureBoxOpposite.Size = new System.Drawing.Size(89, 82);
            this.pictureBoxOpposite.TabIndex = 26;
            this.pictureBoxOpposite.TabStop = false;
            // 
            // lblHori
            // 
            this.lblHori.AutoSize = true;
            this.lblHori.Location = new System.Drawing.Point(21, 66);
            this.lblHori.Name = "";
            this.lblHori.Size = new System.Drawing.Size(89, 12);
            this.lblHori.TabIndex = 29;
            this.lblHori.Text = "";
            // 
            // lblVert
            // 
            this.lblVert.AutoSize = true;
            this.lblVert.Location = new System.Drawing.Point(21, 33);
            this.lblVert.Name = "";
            this.lblVert.Size = new System.Drawing.Size(89, 12);
            this.lblVert.TabIndex = 26;
            this.lblVert.Text = "";
            // 
            // rbOpposite
            // 
            this.rbOpposite.AutoSize = true;
            this.rbOpposite.Checked = true;
            this.rbOpposite.Location = new System.Drawing.Point(6, 0);
            this.rbOpposite.Name = "";
            this.rbOpposite.Size = new System.Drawing.Size(95, 16);
            this.rbOpposite.TabIndex = 27;
            this.rbOpposite.TabStop = true;
            this.rbOpposite.Text = "";
            this.rbOpposite.UseVisualStyleBackColor = true;
            this.rbOpposite.CheckedChanged += new System.EventHandler(this.rbOpposite_CheckedChanged);
            // 
            // hyTextBoxHori
            // 
            this.hyTextBoxHori.DecimalPlaces = -1;
            this.hyTextBoxHori.Efficacious = -1;
            this.hyTextBoxHori.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.hyTextBoxHori.IsEmpty = false;
            this.hyTextBoxHori.IsInputMinus = false;
            this.hyTextBoxHori.IsInputPlus = false;
            this.hyTextBoxHori.IsInt = WelviVio.Controls.NumberType.Int;
            this.hyTextBoxHori.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.hyTextBoxHori.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.hyTextBoxHori.IsRecord = true;
            this.hyTextBoxHori.IsRemoveZero = true;
            this.hyTextBoxHori.Location = new System.Drawing.Point(113, 62);
            this.hyTextBoxHori.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.hyTextBoxHori.Name = "";
            this.hyTextBoxHori.Prefix = "";
            this.hyTextBoxHori.Size = new System.Drawing.Size(84, 21);
            this.hyTextBoxHori.TabIndex = 28;
            this.hyTextBoxHori.Text = "";
            this.hyTextBoxHori.TextChanged += new System.EventHandler(this.hyTextBoxHori_TextChanged);
            // 
            // hyTextBoxVert
            // 
            this.hyTextBoxVert.DecimalPlaces = -1;
            this.hyTextBoxVert.Efficacious = -1;
            this.hyTextBoxVert.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.hyTextBoxVert.IsEmpty = false;
            this.hyTextBoxVert.IsInputMinus = false;
            this.hyTextBoxVert.IsInputPlus = false;
            this.hyTextBoxVert.IsInt = WelviVio.Controls.NumberType.Int;
            this.hyTextBoxVert.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.hyTextBoxVert.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.hyTextBoxVert.IsRecord = true;
            this.hyTextBoxVert.IsRemoveZero = true;
            this.hyTextBoxVert.Location = new System.Drawing.Point(113, 30);
            this.hyTextBoxVert.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.hyTextBoxVert.Name = "";
            this.hyTextBoxVert.Prefix = "";
            this.hyTextBoxVert.Size = new System.Drawing.Size(84, 21);
            this.hyTextBoxVert.TabIndex = 27;
            this.hyTextBoxVert.Text = "";
            this.hyTextBoxVert.TextChanged += new System.EventHandler(this.hyTextBoxVert_TextChanged);
            // 
            // panelHidden
            // 
            this.panelHidden.BackColor = System.Drawing.Color.Transparent;
            this.panelHidden.Location = new System.Drawing.Point(23, 435);
            this.panelHidden.Name = "";
            this.panelHidden.Size = new System.Drawing.Size(170, 37);
            this.panelHidden.TabIndex = 32;
            this.panelHidden.Visible = false;
            // 
            // rbUp
            // 
            this.rbUp.AutoSize = true;
            this.rbUp.Checked = true;
            this.rbUp.Location = new System.Drawing.Point(11, 24);
            this.rbUp.Name = KeyUp;
            this.rbUp.Size = new System.Drawing.Size(47, 16);
            this.rbUp.TabIndex = 30;
            this.rbUp.TabStop = true;
            this.rbUp.Text = "";
            this.rbUp.UseVisualStyleBackColor = true;
            this.rbUp.CheckedChanged += new System.EventHandler(this.rbUp_CheckedChanged);
            // 
            // rbDown
            // 
            this.rbDown.AutoSize = true;
            this.rbDown.Location = new System.Drawing.Point(79, 24);
            this.rbDown.Name = KeyDown;
            this.rbDown.Size = new System.Drawing.Size(47, 16);
            this.rbDown.TabIndex = 31;
            this.rbDown.Text = "";
            this.rbDown.UseVisualStyleBackColor = true;
            this.rbDown.CheckedChanged += new System.EventHandler(this.rbDown_CheckedChanged);
            // 
            // groupBoxTotal
            // 
            this.groupBoxTotal.Controls.Add(this.lblWidth);
            this.groupBoxTotal.Controls.Add(this.rbTotalSpace);
            this.groupBoxTotal.Controls.Add(this.lblOffset);
            this.groupBoxTotal.Controls.Add(this.pictureBoxTotal);
            this.groupBoxTotal.Controls.Add(this.lblTip2);
            this.groupBoxTotal.Controls.Add(this.lblTip1);
            this.groupBoxTotal.Controls.Add(this.hyTextBoxWidth);
            this.groupBoxTotal.Controls.Add(this.hyTextBoxOffset);
            this.groupBoxTotal.Location = new System.Drawing.Point(12, 251);
            this.groupBoxTotal.Name = "";
            this.groupBoxTotal.Size = new System.Drawing.Size(297, 138);
            this.groupBoxTotal.TabIndex = 5;
            this.groupBoxTotal.TabStop = false;
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new System.Drawing.Point(21, 59);
            this.lblWidth.Name = "";
            this.lblWidth.Size = new System.Drawing.Size(89, 12);
            this.lblWidth.TabIndex = 24;
            this.lblWidth.Text = "";
            // 
            // rbTotalSpace
            // 
            this.rbTotalSpace.AutoSize = true;
            this.rbTotalSpace.Location = new System.Drawing.Point(6, -2);
            this.rbTotalSpace.Name = "";
            this.rbTotalSpace.Size = new System.Drawing.Size(107, 16);
            this.rbTotalSpace.TabIndex = 25;
            this.rbTotalSpace.Text = "";
            this.rbTotalSpace.UseVisualStyleBackColor = true;
            this.rbTotalSpace.CheckedChanged += new System.EventHandler(this.rbTotalSpace_CheckedChanged);
            // 
            // lblOffset
            // 
            this.lblOffset.AutoSize = true;
            this.lblOffset.Location = new System.Drawing.Point(21, 32);
            this.lblOffset.Name = "";
            this.lblOffset.Size = new System.Drawing.Size(89, 12);
            this.lblOffset.TabIndex = 2;
            this.lblOffset.Text = "";
            // 
            // pictureBoxTotal
            // 
            this.pictureBoxTotal.Location = new System.Drawing.Point(199, 28);
            this.pictureBoxTotal.Name = "";
            this.pictureBoxTotal.Size = new System.Drawing.Size(89, 92);
            this.pictureBoxTotal.TabIndex = 13;
            this.pictureBoxTotal.TabStop = false;
            // 
            // lblTip2
            // 
            this.lblTip2.AutoSize = true;
            this.lblTip2.Location = new System.Drawing.Point(44, 112);
            this.lblTip2.Name = "";
            this.lblTip2.Size = new System.Drawing.Size(137, 12);
            this.lblTip2.TabIndex = 12;
            this.lblTip2.Text = "";
            // 
            // lblTip1
            // 
            this.lblTip1.AutoSize = true;
            this.lblTip1.Location = new System.Drawing.Point(21, 89);
            this.lblTip1.Name = "";
            this.lblTip1.Size = new System.Drawing.Size(149, 12);
            this.lblTip1.TabIndex = 11;
            this.lblTip1.Text = "";
            // 
            // hyTextBoxWidth
            // 
            this.hyTextBoxWidth.DecimalPlaces = -1;
            this.hyTextBoxWidth.Efficacious = -1;
            this.hyTextBoxWidth.Enabled = false;
            this.hyTextBoxWidth.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.hyTextBoxWidth.IsEmpty = false;
            this.hyTextBoxWidth.IsInputMinus = false;
            this.hyTextBoxWidth.IsInputPlus = false;
            this.hyTextBoxWidth.IsInt = WelviVio.Controls.NumberType.Int;
            this.hyTextBoxWidth.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.hyTextBoxWidth.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.hyTextBoxWidth.IsRecord = true;
            this.hyTextBoxWidth.IsRemoveZero = true;
            this.hyTextBoxWidth.Location = new System.Drawing.Point(113, 56);
            this.hyTextBoxWidth.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.hyTextBoxWidth.Name = "";
            this.hyTextBoxWidth.Prefix = "";
            this.hyTextBoxWidth.Size = new System.Drawing.Size(84, 21);
            this.hyTextBoxWidth.TabIndex = 6;
            this.hyTextBoxWidth.TextChanged += new System.EventHandler(this.hyTextBoxWidth_TextChanged);
            this.hyTextBoxWidth.Validated += new System.EventHandler(this.hyTextBoxWidth_Validated);
            // 
            // hyTextBoxOffset
            // 
            this.hyTextBoxOffset.DecimalPlaces = -1;
            this.hyTextBoxOffset.Efficacious = -1;
            this.hyTextBoxOffset.Enabled = false;
            this.hyTextBoxOffset.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.hyTextBoxOffset.IsEmpty = false;
            this.hyTextBoxOffset.IsInputMinus = false;
            this.hyTextBoxOffset.IsInputPlus = false;
            this.hyTextBoxOffset.IsInt = WelviVio.Controls.NumberType.Int;
            this.hyTextBoxOffset.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.hyTextBoxOffset.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.hyTextBoxOffset.IsRecord = true;
            this.hyTextBoxOffset.IsRemoveZero = true;
            this.hyTextBoxOffset.Location = new System.Drawing.Point(113, 29);
            this.hyTextBoxOffset.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.hyTextBoxOffset.Name = "";
            this.hyTextBoxOffset.Prefix = "";
            this.hyTextBoxOffset.Size = new System.Drawing.Size(84, 21);
            this.hyTextBoxOffset.TabIndex = 4;
            this.hyTextBoxOffset.TextChanged += new System.EventHandler(this.hyTextBoxOffset_TextChanged);
            this.hyTextBoxOffset.Validated += new System.EventHandler(this.hyTextBoxOffset_Validated);
            // 
            // groupBoxAngle
            // 
            this.groupBoxAngle.Controls.Add(this.rbCustom);
            this.groupBoxAngle.Controls.Add(this.rb90);
            this.groupBoxAngle.Controls.Add(this.hyTextBoxAngle);
            this.groupBoxAngle.Controls.Add(this.rb15);
            this.groupBoxAngle.Controls.Add(this.rb60);
            this.groupBoxAngle.Controls.Add(this.rb30);
            this.groupBoxAngle.Controls.Add(this.rb45);
            this.groupBoxAngle.Location = new System.Drawing.Point(12, 12);
            this.groupBoxAngle.Name = "";
            this.groupBoxAngle.Size = new System.Drawing.Size(297, 50);
            this.groupBoxAngle.TabIndex = 6;
            this.groupBoxAngle.TabStop = false;
            this.groupBoxAngle.Text = "";
            // 
            // rbCustom
            // 
            this.rbCustom.AutoSize = true;
            this.rbCustom.Location = new System.Drawing.Point(216, 24);
            this.rbCustom.Name = AngleCustom;
            this.rbCustom.Size = new System.Drawing.Size(14, 13);
            this.rbCustom.TabIndex = 21;
            this.rbCustom.TabStop = true;
            this.rbCustom.UseVisualStyleBackColor = true;
            this.rbCustom.CheckedChanged += new System.EventHandler(this.rbCustom_CheckedChanged);
            // 
            // rb90
            // 
            this.rb90.AutoSize = true;
            this.rb90.Location = new System.Drawing.Point(175, 22);
            this.rb90.Name = "";
            this.rb90.Size = new System.Drawing.Size(35, 16);
            this.rb90.TabIndex = 20;
            this.rb90.TabStop = true;
            this.rb90.Text = Angle90;
            this.rb90.UseVisualStyleBackColor = true;
            this.rb90.CheckedChanged += new System.EventHandler(this.rb90_CheckedChanged);
            // 
            // hyTextBoxAngle
            // 
            this.hyTextBoxAngle.DecimalPlaces = -1;
            this.hyTextBoxAngle.Efficacious = -1;
            this.hyTextBoxAngle.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.hyTextBoxAngle.IsEmpty = true;
            this.hyTextBoxAngle.IsInputMinus = false;
            this.hyTextBoxAngle.IsInputPlus = false;
            this.hyTextBoxAngle.IsInt = WelviVio.Controls.NumberType.Int;
            this.hyTextBoxAngle.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.hyTextBoxAngle.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.hyTextBoxAngle.IsRecord = true;
            this.hyTextBoxAngle.IsRemoveZero = true;
            this.hyTextBoxAngle.Location = new System.Drawing.Point(236, 20);
            this.hyTextBoxAngle.MostValue = new WelviVio.Controls.MostValue(0d, 0d);
            this.hyTextBoxAngle.Name = "";
            this.hyTextBoxAngle.Prefix = "";
            this.hyTextBoxAngle.Size = new System.Drawing.Size(53, 21);
            this.hyTextBoxAngle.TabIndex = 17;
            this.hyTextBoxAngle.Validated += new System.EventHandler(this.hyTextBoxAngle_Validated);
            this.hyTextBoxAngle.Text = Angle90;
            // 
            // rb15
            // 
            this.rb15.AutoSize = true;
            this.rb15.Location = new System.Drawing.Point(11, 22);
            this.rb15.Name = "";
            this.rb15.Size = new System.Drawing.Size(35, 16);
            this.rb15.TabIndex = 15;
            this.rb15.TabStop = true;
            this.rb15.Text = Angle15;
            this.rb15.UseVisualStyleBackColor = true;
            this.rb15.CheckedChanged += new System.EventHandler(this.rb15_CheckedChanged);
            // 
            // rb60
            // 
            this.rb60.AutoSize = true;
            this.rb60.Location = new System.Drawing.Point(134, 22);
            this.rb60.Name = "";
            this.rb60.Size = new System.Drawing.Size(35, 16);
            this.rb60.TabIndex = 19;
            this.rb60.TabStop = true;
            this.rb60.Text = Angle60;
            this.rb60.UseVisualStyleBackColor = true;
            this.rb60.CheckedChanged += new System.EventHandler(this.rb60_CheckedChanged);
            // 
            // rb30
            // 
            this.rb30.AutoSize = true;
            this.rb30.Location = new System.Drawing.Point(52, 22);
            this.rb30.Name = "";
            this.rb30.Size = new System.Drawing.Size(35, 16);
            this.rb30.TabIndex = 16;
            this.rb30.TabStop = true;
            this.rb30.Text = Angle30;
            this.rb30.UseVisualStyleBackColor = true;
            this.rb30.CheckedChanged += new System.EventHandler(this.rb30_CheckedChanged);
            // 
            // rb45
            // 
            this.rb45.AutoSize = true;
            this.rb45.Location = new System.Drawing.Point(93, 22);
            this.rb45.Name = "";
            this.rb45.Size = new System.Drawing.Size(35, 16);
            this.rb45.TabIndex = 18;
            this.rb45.TabStop = true;
            this.rb45.Text = Angle45;
            this.rb45.UseVisualStyleBackColor = true;
            this.rb45.CheckedChanged += new System.EventHandler(this.rb45_CheckedChanged);
            // 
            // groupBoxDirection
            // 
            this.groupBoxDirection.Controls.Add(this.rbRight);
            this.groupBoxDirection.Controls.Add(this.rbLeft);
            this.groupBoxDirection.Controls.Add(this.rbUp);
            this.groupBoxDirection.Controls.Add(this.rbDown);
            this.groupBoxDirection.Location = new System.Drawing.Point(12, 66);
            this.groupBoxDirection.Name = "";
            this.groupBoxDirection.Size = new System.Drawing.Size(297, 46);
            this.groupBoxDirection.TabIndex = 27;
            this.groupBoxDirection.TabStop = false;
            this.groupBoxDirection.Text = "";
            // 
            // rbRight
            // 
            this.rbRight.AutoSize = true;
            this.rbRight.Location = new System.Drawing.Point(227, 24);
            this.rbRight.Name = KeyRight;
            this.rbRight.Size = new System.Drawing.Size(59, 16);
            this.rbRight.TabIndex = 33;
            this.rbRight.Text = "";
            this.rbRight.UseVisualStyleBackColor = true;
            // 
            // rbLeft
            // 
            this.rbLeft.AutoSize = true;
            this.rbLeft.Location = new System.Drawing.Point(147, 24);
            this.rbLeft.Name = KeyLeft;
            this.rbLeft.Size = new System.Drawing.Size(59, 16);
            this.rbLeft.TabIndex = 32;
            this.rbLeft.Text = "";
            this.rbLeft.UseVisualStyleBackColor = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(12, 402);
            this.btnPreview.Name = "";
            this.btnPreview.Size = new System.Drawing.Size(75, 23);
            this.btnPreview.TabIndex = 33;
            this.btnPreview.Text = "";
            this.btnPreview.UseVisualStyleBackColor = true;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // FormAutoRoungBeam
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(323, 435);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.panelHidden);
            this.Controls.Add(this.groupBoxDirection);
            this.Controls.Add(this.groupBoxOpposite);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBoxTotal);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.groupBoxAngle);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "";
            this.Text = "";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormAutoRoungBeam_FormClosed);
            this.Load += new System.EventHandler(this.FormAutoRoungBeam_Load);
            this.groupBoxOpposite.ResumeLayout(false);
            this.groupBoxOpposite.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOpposite)).EndInit();
            this.groupBoxTotal.ResumeLayout(false);
            this.groupBoxTotal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTotal)).EndInit();
            this.groupBoxAngle.ResumeLayout(false);
            this.groupBoxAngle.PerformLayout();
            this.groupBoxDirection.ResumeLayout(false);
            this.groupBoxDirection.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblOffset;
        private WelviVio.Controls.HYTextBox hyTextBoxWidth;
        private WelviVio.Controls.HYTextBox hyTextBoxOffset;
        private System.Windows.Forms.Label lblTip2;
        private System.Windows.Forms.Label lblTip1;
        private System.Windows.Forms.PictureBox pictureBoxTotal;
        private System.Windows.Forms.RadioButton rb90;
        private WelviVio.Controls.HYTextBox hyTextBoxAngle;
        private System.Windows.Forms.RadioButton rb60;
        private System.Windows.Forms.RadioButton rb45;
        private System.Windows.Forms.RadioButton rb30;
        private System.Windows.Forms.RadioButton rb15;
        private System.Windows.Forms.RadioButton rbCustom;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblWidth;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxTotal;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxAngle;
        private System.Windows.Forms.RadioButton rbTotalSpace;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxOpposite;
        private System.Windows.Forms.RadioButton rbOpposite;
        private System.Windows.Forms.PictureBox pictureBoxOpposite;
        private System.Windows.Forms.Label lblHori;
        private System.Windows.Forms.Label lblVert;
        private WelviVio.Controls.HYTextBox hyTextBoxHori;
        private WelviVio.Controls.HYTextBox hyTextBoxVert;
        private System.Windows.Forms.RadioButton rbDown;
        private System.Windows.Forms.RadioButton rbUp;
        private System.Windows.Forms.Panel panelHidden;
        private System.Windows.Forms.Label lblInsulation;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxDirection;
        private System.Windows.Forms.CheckBox chkInsulation;
        private System.Windows.Forms.RadioButton rbRight;
        private System.Windows.Forms.RadioButton rbLeft;
        private System.Windows.Forms.Button btnPreview;
    }
}
