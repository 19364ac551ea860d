using StringProtection;
namespace ValteNia
{
    partial class FormUse
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelLengthFH = new System.Windows.Forms.Label();
            this.labelLengthFHUnit = new System.Windows.Forms.Label();
            this.comBoxLengthFH = new System.Windows.Forms.ComboBox();
            this.btnLengthFH = new System.Windows.Forms.Button();
            this.btnSideDn = new System.Windows.Forms.Button();
            this.labelSideDnUnit = new System.Windows.Forms.Label();
            this.comBoxSideDn = new System.Windows.Forms.ComboBox();
            this.labelSideDn = new System.Windows.Forms.Label();
            this.labelThicknessUnit = new System.Windows.Forms.Label();
            this.comBoxThicknessFH = new System.Windows.Forms.ComboBox();
            this.labelThickness = new System.Windows.Forms.Label();
            this.labelFreeValue = new System.Windows.Forms.Label();
            this.comBoxFreeValue = new System.Windows.Forms.ComboBox();
            this.labelFreeValueUnit = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.groupbox2 = new System.Windows.Forms.GroupBox();
            this.labelPreview = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelHComponentUnit = new System.Windows.Forms.Label();
            this.comboboxHComponentPros = new System.Windows.Forms.ComboBox();
            this.labelHComponent = new System.Windows.Forms.Label();
            this.groupBoxCorner = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.comboBoxArrow = new System.Windows.Forms.ComboBox();
            this.comboBoxMajor = new System.Windows.Forms.ComboBox();
            this.labelArrow = new System.Windows.Forms.Label();
            this.labelMajor = new System.Windows.Forms.Label();
            this.comboBoxLength = new System.Windows.Forms.ComboBox();
            this.comboBoxTurnRadius = new System.Windows.Forms.ComboBox();
            this.labelLength = new System.Windows.Forms.Label();
            this.labelTurnRadius = new System.Windows.Forms.Label();
            this.labelLengthUnit = new System.Windows.Forms.Label();
            this.labelTurnRadiusUnit = new System.Windows.Forms.Label();
            this.groupBoxPreview = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.pictureBoxPreview = new System.Windows.Forms.PictureBox();
            this.groupBoxCorner.SuspendLayout();
            this.groupBoxPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // labelLengthFH
            // 
            this.labelLengthFH.AutoSize = true;
            this.labelLengthFH.Location = new System.Drawing.Point(16, 265);
            this.labelLengthFH.Name = StringTable.Get(1026);
            this.labelLengthFH.Size = new System.Drawing.Size(29, 12);
            this.labelLengthFH.TabIndex = 2;
            this.labelLengthFH.Text = StringTable.Get(1052);
            // 
            // labelLengthFHUnit
            // 
            this.labelLengthFHUnit.AutoSize = true;
            this.labelLengthFHUnit.Location = new System.Drawing.Point(145, 261);
            this.labelLengthFHUnit.Name = StringTable.Get(1060);
            this.labelLengthFHUnit.Size = new System.Drawing.Size(17, 12);
            this.labelLengthFHUnit.TabIndex = 13;
            this.labelLengthFHUnit.Text = StringTable.Get(1094);
            // 
            // comBoxLengthFH
            // 
            this.comBoxLengthFH.FormattingEnabled = true;
            this.comBoxLengthFH.Location = new System.Drawing.Point(53, 261);
            this.comBoxLengthFH.Name = StringTable.Get(878);
            this.comBoxLengthFH.Size = new System.Drawing.Size(86, 20);
            this.comBoxLengthFH.TabIndex = 12;
            this.comBoxLengthFH.Text = StringTable.Get(1102);
            this.comBoxLengthFH.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comBoxLengthFH_KeyPress);
            // 
            // btnLengthFH
            // 
            this.btnLengthFH.BackColor = System.Drawing.Color.Transparent;
            this.btnLengthFH.BackgroundImage = Properties.Resources.GetPickImage();
            this.btnLengthFH.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnLengthFH.Location = new System.Drawing.Point(168, 256);
            this.btnLengthFH.Name = StringTable.Get(1112);
            this.btnLengthFH.Size = new System.Drawing.Size(29, 29);
            this.btnLengthFH.TabIndex = 14;
            this.btnLengthFH.UseVisualStyleBackColor = false;
            this.btnLengthFH.Click += new System.EventHandler(this.btnChangeMainDn_Click);
            // 
            // btnSideDn
            // 
            this.btnSideDn.BackColor = System.Drawing.Color.Transparent;
            this.btnSideDn.BackgroundImage = Properties.Resources.GetPickImage();
            this.btnSideDn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSideDn.Location = new System.Drawing.Point(168, 292);
            this.btnSideDn.Name = StringTable.Get(1156);
            this.btnSideDn.Size = new System.Drawing.Size(29, 29);
            this.btnSideDn.TabIndex = 18;
            this.btnSideDn.UseVisualStyleBackColor = false;
            this.btnSideDn.Click += new System.EventHandler(this.btnChangeBranchDn_Click);
            // 
            // labelSideDnUnit
            // 
            this.labelSideDnUnit.AutoSize = true;
            this.labelSideDnUnit.Location = new System.Drawing.Point(145, 295);
            this.labelSideDnUnit.Name = StringTable.Get(1212);
            this.labelSideDnUnit.Size = new System.Drawing.Size(17, 12);
            this.labelSideDnUnit.TabIndex = 17;
            this.labelSideDnUnit.Text = StringTable.Get(1094);
            // 
            // comBoxSideDn
            // 
            this.comBoxSideDn.FormattingEnabled = true;
            this.comBoxSideDn.Location = new System.Drawing.Point(53, 291);
            this.comBoxSideDn.Name = StringTable.Get(1244);
            this.comBoxSideDn.Size = new System.Drawing.Size(86, 20);
            this.comBoxSideDn.TabIndex = 16;
            this.comBoxSideDn.Text = StringTable.Get(1274);
            this.comBoxSideDn.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxSideDn_KeyPress);
            // 
            // labelSideDn
            // 
            this.labelSideDn.AutoSize = true;
            this.labelSideDn.Location = new System.Drawing.Point(16, 295);
            this.labelSideDn.Name = StringTable.Get(1284);
            this.labelSideDn.Size = new System.Drawing.Size(29, 12);
            this.labelSideDn.TabIndex = 15;
            this.labelSideDn.Text = StringTable.Get(1308);
            // 
            // labelThicknessUnit
            // 
            this.labelThicknessUnit.AutoSize = true;
            this.labelThicknessUnit.Location = new System.Drawing.Point(145, 324);
            this.labelThicknessUnit.Name = StringTable.Get(1316);
            this.labelThicknessUnit.Size = new System.Drawing.Size(17, 12);
            this.labelThicknessUnit.TabIndex = 21;
            this.labelThicknessUnit.Text = StringTable.Get(1094);
            // 
            // comBoxThicknessFH
            // 
            this.comBoxThicknessFH.FormattingEnabled = true;
            this.comBoxThicknessFH.Location = new System.Drawing.Point(53, 321);
            this.comBoxThicknessFH.Name = StringTable.Get(942);
            this.comBoxThicknessFH.Size = new System.Drawing.Size(86, 20);
            this.comBoxThicknessFH.TabIndex = 20;
            this.comBoxThicknessFH.Text = StringTable.Get(1360);
            this.comBoxThicknessFH.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comBoxThicknessFH_KeyPress);
            // 
            // labelThickness
            // 
            this.labelThickness.AutoSize = true;
            this.labelThickness.Location = new System.Drawing.Point(16, 324);
            this.labelThickness.Name = StringTable.Get(1368);
            this.labelThickness.Size = new System.Drawing.Size(29, 12);
            this.labelThickness.TabIndex = 19;
            this.labelThickness.Text = StringTable.Get(1402);
            // 
            // labelFreeValue
            // 
            this.labelFreeValue.AutoSize = true;
            this.labelFreeValue.Location = new System.Drawing.Point(38, 390);
            this.labelFreeValue.Name = StringTable.Get(1410);
            this.labelFreeValue.Size = new System.Drawing.Size(53, 12);
            this.labelFreeValue.TabIndex = 23;
            this.labelFreeValue.Text = StringTable.Get(1438);
            // 
            // comBoxFreeValue
            // 
            this.comBoxFreeValue.FormattingEnabled = true;
            this.comBoxFreeValue.Location = new System.Drawing.Point(97, 387);
            this.comBoxFreeValue.Name = StringTable.Get(726);
            this.comBoxFreeValue.Size = new System.Drawing.Size(63, 20);
            this.comBoxFreeValue.TabIndex = 24;
            this.comBoxFreeValue.Text = StringTable.Get(1360);
            this.comBoxFreeValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comBoxFreeValue_KeyPress);
            // 
            // labelFreeValueUnit
            // 
            this.labelFreeValueUnit.AutoSize = true;
            this.labelFreeValueUnit.Location = new System.Drawing.Point(166, 390);
            this.labelFreeValueUnit.Name = StringTable.Get(1450);
            this.labelFreeValueUnit.Size = new System.Drawing.Size(11, 12);
            this.labelFreeValueUnit.TabIndex = 25;
            this.labelFreeValueUnit.Text = StringTable.Get(1486);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(18, 390);
            this.checkBox1.Name = StringTable.Get(1492);
            this.checkBox1.Size = new System.Drawing.Size(15, 14);
            this.checkBox1.TabIndex = 26;
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.ckbIsUseFreeSizeCheckedChanged);
            // 
            // groupbox2
            // 
            this.groupbox2.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.groupbox2.Location = new System.Drawing.Point(0, 378);
            this.groupbox2.Name = StringTable.Get(1528);
            this.groupbox2.Size = new System.Drawing.Size(210, 1);
            this.groupbox2.TabIndex = 27;
            this.groupbox2.TabStop = false;
            this.groupbox2.Enter += new System.EventHandler(this.groupbox2_Enter);
            // 
            // labelPreview
            // 
            this.labelPreview.AutoSize = true;
            this.labelPreview.Location = new System.Drawing.Point(29, 60);
            this.labelPreview.Name = StringTable.Get(1558);
            this.labelPreview.Size = new System.Drawing.Size(47, 12);
            this.labelPreview.TabIndex = 0;
            this.labelPreview.Text = StringTable.Get(1558);
            // 
            // labelHComponentUnit
            // 
            this.labelHComponentUnit.AutoSize = true;
            this.labelHComponentUnit.Location = new System.Drawing.Point(145, 354);
            this.labelHComponentUnit.Name = StringTable.Get(1576);
            this.labelHComponentUnit.Size = new System.Drawing.Size(17, 12);
            this.labelHComponentUnit.TabIndex = 32;
            this.labelHComponentUnit.Text = StringTable.Get(1094);
            // 
            // comboboxHComponentPros
            // 
            this.comboboxHComponentPros.FormattingEnabled = true;
            this.comboboxHComponentPros.Location = new System.Drawing.Point(53, 351);
            this.comboboxHComponentPros.Name = StringTable.Get(1004);
            this.comboboxHComponentPros.Size = new System.Drawing.Size(86, 20);
            this.comboboxHComponentPros.TabIndex = 31;
            this.comboboxHComponentPros.Text = StringTable.Get(1592);
            this.comboboxHComponentPros.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboboxHComponentPros_KeyPress);
            // 
            // labelHComponent
            // 
            this.labelHComponent.AutoSize = true;
            this.labelHComponent.Location = new System.Drawing.Point(4, 354);
            this.labelHComponent.Name = StringTable.Get(1598);
            this.labelHComponent.Size = new System.Drawing.Size(41, 12);
            this.labelHComponent.TabIndex = 30;
            this.labelHComponent.Text = StringTable.Get(1620);
            // 
            // groupBoxCorner
            // 
            this.groupBoxCorner.Controls.Add(this.comboBoxArrow);
            this.groupBoxCorner.Controls.Add(this.comboBoxMajor);
            this.groupBoxCorner.Controls.Add(this.labelArrow);
            this.groupBoxCorner.Controls.Add(this.labelMajor);
            this.groupBoxCorner.Controls.Add(this.comboBoxLength);
            this.groupBoxCorner.Controls.Add(this.comboBoxTurnRadius);
            this.groupBoxCorner.Controls.Add(this.labelLength);
            this.groupBoxCorner.Controls.Add(this.labelTurnRadius);
            this.groupBoxCorner.Controls.Add(this.labelLengthUnit);
            this.groupBoxCorner.Controls.Add(this.labelTurnRadiusUnit);
            this.groupBoxCorner.Location = new System.Drawing.Point(8, 120);
            this.groupBoxCorner.Name = StringTable.Get(1630);
            this.groupBoxCorner.Size = new System.Drawing.Size(188, 132);
            this.groupBoxCorner.TabIndex = 29;
            this.groupBoxCorner.TabStop = false;
            // 
            // comboBoxArrow
            // 
            this.comboBoxArrow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArrow.FormattingEnabled = true;
            this.comboBoxArrow.Items.AddRange(new object[] {
            StringTable.Get(1698),
            StringTable.Get(758),
            StringTable.Get(768),
            StringTable.Get(776)});
            this.comboBoxArrow.Location = new System.Drawing.Point(65, 44);
            this.comboBoxArrow.Name = StringTable.Get(1708);
            this.comboBoxArrow.Size = new System.Drawing.Size(117, 20);
            this.comboBoxArrow.TabIndex = 3;
            this.comboBoxArrow.SelectedIndexChanged += new System.EventHandler(this.CmbugsSelectIndexChanged);
            // 
            // comboBoxMajor
            // 
            this.comboBoxMajor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMajor.FormattingEnabled = true;
            this.comboBoxMajor.Location = new System.Drawing.Point(65, 14);
            this.comboBoxMajor.Name = StringTable.Get(1750);
            this.comboBoxMajor.Size = new System.Drawing.Size(117, 20);
            this.comboBoxMajor.TabIndex = 2;
            this.comboBoxMajor.SelectedIndexChanged += new System.EventHandler(this.comboBoxMajor_SelectedIndexChanged);
            // 
            // labelArrow
            // 
            this.labelArrow.AutoSize = true;
            this.labelArrow.Location = new System.Drawing.Point(6, 47);
            this.labelArrow.Name = StringTable.Get(1790);
            this.labelArrow.Size = new System.Drawing.Size(53, 12);
            this.labelArrow.TabIndex = 3;
            this.labelArrow.Text = StringTable.Get(1824);
            // 
            // labelMajor
            // 
            this.labelMajor.AutoSize = true;
            this.labelMajor.Location = new System.Drawing.Point(6, 17);
            this.labelMajor.Name = StringTable.Get(1836);
            this.labelMajor.Size = new System.Drawing.Size(53, 12);
            this.labelMajor.TabIndex = 1;
            this.labelMajor.Text = StringTable.Get(1870);
            // 
            // comboBoxLength
            // 
            this.comboBoxLength.FormattingEnabled = true;
            this.comboBoxLength.Location = new System.Drawing.Point(65, 74);
            this.comboBoxLength.Name = StringTable.Get(1882);
            this.comboBoxLength.Size = new System.Drawing.Size(98, 20);
            this.comboBoxLength.TabIndex = 8;
            this.comboBoxLength.Text = StringTable.Get(1916);
            this.comboBoxLength.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboboxLength_KeyPress);
            this.comboBoxLength.Leave += new System.EventHandler(this.comboBoxLength_Leave);
            // 
            // comboBoxTurnRadius
            // 
            this.comboBoxTurnRadius.FormattingEnabled = true;
            this.comboBoxTurnRadius.Location = new System.Drawing.Point(65, 104);
            this.comboBoxTurnRadius.Name = StringTable.Get(1926);
            this.comboBoxTurnRadius.Size = new System.Drawing.Size(98, 20);
            this.comboBoxTurnRadius.TabIndex = 9;
            this.comboBoxTurnRadius.Text = StringTable.Get(1916);
            this.comboBoxTurnRadius.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.comboBoxTurnRadius_KeyPress);
            // 
            // labelLength
            // 
            this.labelLength.AutoSize = true;
            this.labelLength.Location = new System.Drawing.Point(6, 77);
            this.labelLength.Name = StringTable.Get(1964);
            this.labelLength.Size = new System.Drawing.Size(53, 12);
            this.labelLength.TabIndex = 5;
            this.labelLength.Text = StringTable.Get(1992);
            // 
            // labelTurnRadius
            // 
            this.labelTurnRadius.AutoSize = true;
            this.labelTurnRadius.Location = new System.Drawing.Point(6, 104);
            this.labelTurnRadius.Name = StringTable.Get(2004);
            this.labelTurnRadius.Size = new System.Drawing.Size(53, 12);
            this.labelTurnRadius.TabIndex = 7;
            this.labelTurnRadius.Text = StringTable.Get(2036);
            // 
            // labelLengthUnit
            // 
            this.labelLengthUnit.AutoSize = true;
            this.labelLengthUnit.Location = new System.Drawing.Point(169, 77);
            this.labelLengthUnit.Name = StringTable.Get(2048);
            this.labelLengthUnit.Size = new System.Drawing.Size(17, 12);
            this.labelLengthUnit.TabIndex = 10;
            this.labelLengthUnit.Text = StringTable.Get(1094);
            // 
            // labelTurnRadiusUnit
            // 
            this.labelTurnRadiusUnit.AutoSize = true;
            this.labelTurnRadiusUnit.Location = new System.Drawing.Point(169, 107);
            this.labelTurnRadiusUnit.Name = StringTable.Get(2086);
            this.labelTurnRadiusUnit.Size = new System.Drawing.Size(17, 12);
            this.labelTurnRadiusUnit.TabIndex = 11;
            this.labelTurnRadiusUnit.Text = StringTable.Get(1094);
            // 
            // groupBoxPreview
            // 
            this.groupBoxPreview.Controls.Add(this.pictureBoxPreview);
            this.groupBoxPreview.Location = new System.Drawing.Point(8, 1);
            this.groupBoxPreview.Name = StringTable.Get(2126);
            this.groupBoxPreview.Size = new System.Drawing.Size(188, 116);
            this.groupBoxPreview.TabIndex = 28;
            this.groupBoxPreview.TabStop = false;
            this.groupBoxPreview.Enter += new System.EventHandler(this.groupBoxPreview_Enter);
            // 
            // pictureBoxPreview
            // 
            this.pictureBoxPreview.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBoxPreview.Location = new System.Drawing.Point(4, 12);
            this.pictureBoxPreview.Name = StringTable.Get(2184);
            this.pictureBoxPreview.Size = new System.Drawing.Size(180, 96);
            this.pictureBoxPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxPreview.TabIndex = 0;
            this.pictureBoxPreview.TabStop = false;
            this.pictureBoxPreview.Click += new System.EventHandler(this.pictureBoxPreview_Click);
            // 
            // FormUse
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(205, 426);
            this.Controls.Add(this.labelHComponentUnit);
            this.Controls.Add(this.comboboxHComponentPros);
            this.Controls.Add(this.labelHComponent);
            this.Controls.Add(this.groupBoxCorner);
            this.Controls.Add(this.groupBoxPreview);
            this.Controls.Add(this.groupbox2);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.labelFreeValueUnit);
            this.Controls.Add(this.comBoxFreeValue);
            this.Controls.Add(this.labelFreeValue);
            this.Controls.Add(this.labelThicknessUnit);
            this.Controls.Add(this.comBoxThicknessFH);
            this.Controls.Add(this.labelThickness);
            this.Controls.Add(this.btnSideDn);
            this.Controls.Add(this.labelSideDnUnit);
            this.Controls.Add(this.comBoxSideDn);
            this.Controls.Add(this.labelSideDn);
            this.Controls.Add(this.btnLengthFH);
            this.Controls.Add(this.labelLengthFHUnit);
            this.Controls.Add(this.comBoxLengthFH);
            this.Controls.Add(this.labelLengthFH);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.Get(2232);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = StringTable.Get(2232);
            this.Load += new System.EventHandler(this.FormUse_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Control_KeyPress);
            this.Leave += new System.EventHandler(this.FormUse_Leave);
            this.groupBoxCorner.ResumeLayout(false);
            this.groupBoxCorner.PerformLayout();
            this.groupBoxPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxPreview)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelTurnRadius;
        private System.Windows.Forms.Label labelLength;
        private System.Windows.Forms.ComboBox comboBoxArrow;
        private System.Windows.Forms.Label labelArrow;
        private System.Windows.Forms.ComboBox comboBoxMajor;
        private System.Windows.Forms.Label labelMajor;
        private System.Windows.Forms.ComboBox comboBoxLength;
        private System.Windows.Forms.ComboBox comboBoxTurnRadius;
        private System.Windows.Forms.Label labelLengthUnit;
        private System.Windows.Forms.Label labelTurnRadiusUnit;
        private System.Windows.Forms.Label labelLengthFH;
        private System.Windows.Forms.Label labelLengthFHUnit;
        private System.Windows.Forms.ComboBox comBoxLengthFH;
        private System.Windows.Forms.Button btnLengthFH;
        private System.Windows.Forms.Button btnSideDn;
        private System.Windows.Forms.Label labelSideDnUnit;
        private System.Windows.Forms.ComboBox comBoxSideDn;
        private System.Windows.Forms.Label labelSideDn;
        private System.Windows.Forms.Label labelThicknessUnit;
        private System.Windows.Forms.ComboBox comBoxThicknessFH;
        private System.Windows.Forms.Label labelThickness;
        private System.Windows.Forms.Label labelFreeValue;
        private System.Windows.Forms.ComboBox comBoxFreeValue;
        private System.Windows.Forms.Label labelFreeValueUnit;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.GroupBox groupbox2;
        private System.Windows.Forms.PictureBox pictureBoxPreview;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxPreview;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxCorner;
        private System.Windows.Forms.Label labelPreview;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelHComponentUnit;
        private System.Windows.Forms.ComboBox comboboxHComponentPros;
        private System.Windows.Forms.Label labelHComponent;
    }
}
