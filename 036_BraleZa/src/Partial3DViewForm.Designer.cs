namespace BraleZa
{
    partial class Partial3DViewForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Partial3DViewForm));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpLevel = new System.Windows.Forms.GroupBox();
            this.lblBottomLevel = new System.Windows.Forms.Label();
            this.lblTopLevel = new System.Windows.Forms.Label();
            this.cmbBottomLevel = new Assist.HYComboBox();
            this.cmbTopLevel = new Assist.HYComboBox();
            this.rdoTwoLevels = new System.Windows.Forms.RadioButton();
            this.rdoOneLevel = new System.Windows.Forms.RadioButton();
            this.rdoViewLevel = new System.Windows.Forms.RadioButton();
            this.grpOffset = new System.Windows.Forms.GroupBox();
            this.lblBottomUnit = new System.Windows.Forms.Label();
            this.lblTopUnit = new System.Windows.Forms.Label();
            this.txtBottomOffset = new System.Windows.Forms.TextBox();
            this.lblBottomOffset = new System.Windows.Forms.Label();
            this.txtTopOffset = new System.Windows.Forms.TextBox();
            this.lblTopOffset = new System.Windows.Forms.Label();
            this.grpOptions = new System.Windows.Forms.GroupBox();
            this.chkNamePrefix = new System.Windows.Forms.CheckBox();
            this.chkSectionBox = new System.Windows.Forms.CheckBox();
            this.grpDisplay = new System.Windows.Forms.GroupBox();
            this.cmbDisplayStyle = new Assist.HYComboBox();
            this.cmbDetailLevel = new Assist.HYComboBox();
            this.lblDisplayStyle = new System.Windows.Forms.Label();
            this.lblDetailLevel = new System.Windows.Forms.Label();
            this.chkShowGrid = new System.Windows.Forms.CheckBox();
            this.grpLevel.SuspendLayout();
            this.grpOffset.SuspendLayout();
            this.grpOptions.SuspendLayout();
            this.grpDisplay.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(138, 393);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(55, 23);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(211, 393);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(55, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpLevel
            // 
            this.grpLevel.Controls.Add(this.lblBottomLevel);
            this.grpLevel.Controls.Add(this.lblTopLevel);
            this.grpLevel.Controls.Add(this.cmbBottomLevel);
            this.grpLevel.Controls.Add(this.cmbTopLevel);
            this.grpLevel.Controls.Add(this.rdoTwoLevels);
            this.grpLevel.Controls.Add(this.rdoOneLevel);
            this.grpLevel.Controls.Add(this.rdoViewLevel);
            this.grpLevel.Location = new System.Drawing.Point(9, 9);
            this.grpLevel.Name = "grpLevel";
            this.grpLevel.Size = new System.Drawing.Size(255, 108);
            this.grpLevel.TabIndex = 16;
            this.grpLevel.TabStop = false;
            this.grpLevel.Text = "标高范围";
            // 
            // lblBottomLevel
            // 
            this.lblBottomLevel.AutoSize = true;
            this.lblBottomLevel.Location = new System.Drawing.Point(14, 82);
            this.lblBottomLevel.Name = "lblBottomLevel";
            this.lblBottomLevel.Size = new System.Drawing.Size(53, 12);
            this.lblBottomLevel.TabIndex = 9;
            this.lblBottomLevel.Text = "下标高：";
            // 
            // lblTopLevel
            // 
            this.lblTopLevel.AutoSize = true;
            this.lblTopLevel.Location = new System.Drawing.Point(14, 56);
            this.lblTopLevel.Name = "lblTopLevel";
            this.lblTopLevel.Size = new System.Drawing.Size(53, 12);
            this.lblTopLevel.TabIndex = 8;
            this.lblTopLevel.Text = "使用偏移标高";
            // 
            // cmbBottomLevel
            // 
            this.cmbBottomLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBottomLevel.FormattingEnabled = true;
            this.cmbBottomLevel.Location = new System.Drawing.Point(99, 80);
            this.cmbBottomLevel.Name = "cmbBottomLevel";
            this.cmbBottomLevel.Size = new System.Drawing.Size(121, 20);
            this.cmbBottomLevel.TabIndex = 7;
            // 
            // cmbTopLevel
            // 
            this.cmbTopLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTopLevel.FormattingEnabled = true;
            this.cmbTopLevel.Location = new System.Drawing.Point(99, 51);
            this.cmbTopLevel.Name = "cmbTopLevel";
            this.cmbTopLevel.Size = new System.Drawing.Size(121, 20);
            this.cmbTopLevel.TabIndex = 6;
            // 
            // rdoTwoLevels
            // 
            this.rdoTwoLevels.AutoSize = true;
            this.rdoTwoLevels.Location = new System.Drawing.Point(169, 20);
            this.rdoTwoLevels.Name = "rdoTwoLevels";
            this.rdoTwoLevels.Size = new System.Drawing.Size(71, 16);
            this.rdoTwoLevels.TabIndex = 5;
            this.rdoTwoLevels.Text = "标高之间";
            this.rdoTwoLevels.UseVisualStyleBackColor = true;
            this.rdoTwoLevels.CheckedChanged += new System.EventHandler(this.rdoTwoLevels_CheckedChanged);
            // 
            // rdoOneLevel
            // 
            this.rdoOneLevel.AutoSize = true;
            this.rdoOneLevel.Location = new System.Drawing.Point(92, 20);
            this.rdoOneLevel.Name = "rdoOneLevel";
            this.rdoOneLevel.Size = new System.Drawing.Size(71, 16);
            this.rdoOneLevel.TabIndex = 3;
            this.rdoOneLevel.Text = "单个标高";
            this.rdoOneLevel.UseVisualStyleBackColor = true;
            this.rdoOneLevel.CheckedChanged += new System.EventHandler(this.rdoOneLevel_CheckedChanged);
            // 
            // rdoViewLevel
            // 
            this.rdoViewLevel.AutoSize = true;
            this.rdoViewLevel.Checked = true;
            this.rdoViewLevel.Location = new System.Drawing.Point(15, 20);
            this.rdoViewLevel.Name = "rdoViewLevel";
            this.rdoViewLevel.Size = new System.Drawing.Size(71, 16);
            this.rdoViewLevel.TabIndex = 2;
            this.rdoViewLevel.TabStop = true;
            this.rdoViewLevel.Text = "视图标高";
            this.rdoViewLevel.UseVisualStyleBackColor = true;
            this.rdoViewLevel.CheckedChanged += new System.EventHandler(this.rdoViewLevel_CheckedChanged);
            // 
            // grpOffset
            // 
            this.grpOffset.Controls.Add(this.lblBottomUnit);
            this.grpOffset.Controls.Add(this.lblTopUnit);
            this.grpOffset.Controls.Add(this.txtBottomOffset);
            this.grpOffset.Controls.Add(this.lblBottomOffset);
            this.grpOffset.Controls.Add(this.txtTopOffset);
            this.grpOffset.Controls.Add(this.lblTopOffset);
            this.grpOffset.Location = new System.Drawing.Point(9, 120);
            this.grpOffset.Name = "grpOffset";
            this.grpOffset.Size = new System.Drawing.Size(255, 77);
            this.grpOffset.TabIndex = 17;
            this.grpOffset.TabStop = false;
            this.grpOffset.Text = "偏移";
            // 
            // lblBottomUnit
            // 
            this.lblBottomUnit.AutoSize = true;
            this.lblBottomUnit.Location = new System.Drawing.Point(203, 50);
            this.lblBottomUnit.Name = "lblBottomUnit";
            this.lblBottomUnit.Size = new System.Drawing.Size(17, 12);
            this.lblBottomUnit.TabIndex = 21;
            this.lblBottomUnit.Text = "mm";
            // 
            // lblTopUnit
            // 
            this.lblTopUnit.AutoSize = true;
            this.lblTopUnit.Location = new System.Drawing.Point(203, 20);
            this.lblTopUnit.Name = "lblTopUnit";
            this.lblTopUnit.Size = new System.Drawing.Size(17, 12);
            this.lblTopUnit.TabIndex = 20;
            this.lblTopUnit.Text = "mm";
            // 
            // txtBottomOffset
            // 
            this.txtBottomOffset.Location = new System.Drawing.Point(130, 46);
            this.txtBottomOffset.Name = "txtBottomOffset";
            this.txtBottomOffset.Size = new System.Drawing.Size(55, 21);
            this.txtBottomOffset.TabIndex = 19;
            this.txtBottomOffset.Validating += new System.ComponentModel.CancelEventHandler(this.txtBottomOffset_Validating);
            // 
            // lblBottomOffset
            // 
            this.lblBottomOffset.AutoSize = true;
            this.lblBottomOffset.Location = new System.Drawing.Point(14, 50);
            this.lblBottomOffset.Name = "lblBottomOffset";
            this.lblBottomOffset.Size = new System.Drawing.Size(101, 12);
            this.lblBottomOffset.TabIndex = 18;
            this.lblBottomOffset.Text = "下标高偏移值：";
            // 
            // txtTopOffset
            // 
            this.txtTopOffset.Location = new System.Drawing.Point(130, 17);
            this.txtTopOffset.Name = "txtTopOffset";
            this.txtTopOffset.Size = new System.Drawing.Size(55, 21);
            this.txtTopOffset.TabIndex = 17;
            this.txtTopOffset.Validating += new System.ComponentModel.CancelEventHandler(this.txtTopOffset_Validating);
            // 
            // lblTopOffset
            // 
            this.lblTopOffset.AutoSize = true;
            this.lblTopOffset.Location = new System.Drawing.Point(14, 21);
            this.lblTopOffset.Name = "lblTopOffset";
            this.lblTopOffset.Size = new System.Drawing.Size(101, 12);
            this.lblTopOffset.TabIndex = 16;
            this.lblTopOffset.Text = "上标高偏移值：";
            // 
            // grpOptions
            // 
            this.grpOptions.Controls.Add(this.chkShowGrid);
            this.grpOptions.Controls.Add(this.chkNamePrefix);
            this.grpOptions.Controls.Add(this.chkSectionBox);
            this.grpOptions.Location = new System.Drawing.Point(9, 199);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.Size = new System.Drawing.Size(255, 101);
            this.grpOptions.TabIndex = 18;
            this.grpOptions.TabStop = false;
            this.grpOptions.Text = "选项";
            // 
            // chkNamePrefix
            // 
            this.chkNamePrefix.AutoSize = true;
            this.chkNamePrefix.Location = new System.Drawing.Point(14, 45);
            this.chkNamePrefix.Name = "chkNamePrefix";
            this.chkNamePrefix.Size = new System.Drawing.Size(216, 16);
            this.chkNamePrefix.TabIndex = 9;
            this.chkNamePrefix.Text = "视图名称添加前缀";
            this.chkNamePrefix.UseVisualStyleBackColor = true;
            // 
            // chkSectionBox
            // 
            this.chkSectionBox.AutoSize = true;
            this.chkSectionBox.Location = new System.Drawing.Point(14, 20);
            this.chkSectionBox.Name = "chkSectionBox";
            this.chkSectionBox.Size = new System.Drawing.Size(84, 16);
            this.chkSectionBox.TabIndex = 8;
            this.chkSectionBox.Text = "显示剖面框";
            this.chkSectionBox.UseVisualStyleBackColor = true;
            // 
            // grpDisplay
            // 
            this.grpDisplay.Controls.Add(this.cmbDisplayStyle);
            this.grpDisplay.Controls.Add(this.cmbDetailLevel);
            this.grpDisplay.Controls.Add(this.lblDisplayStyle);
            this.grpDisplay.Controls.Add(this.lblDetailLevel);
            this.grpDisplay.Location = new System.Drawing.Point(9, 304);
            this.grpDisplay.Name = "grpDisplay";
            this.grpDisplay.Size = new System.Drawing.Size(255, 82);
            this.grpDisplay.TabIndex = 19;
            this.grpDisplay.TabStop = false;
            this.grpDisplay.Text = "显示";
            // 
            // cmbDisplayStyle
            // 
            this.cmbDisplayStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDisplayStyle.FormattingEnabled = true;
            this.cmbDisplayStyle.Items.AddRange(new object[] {
            "线框",
            "隐藏线",
            "着色",
            "一致的颜色",
            "真实"});
            this.cmbDisplayStyle.Location = new System.Drawing.Point(99, 49);
            this.cmbDisplayStyle.Name = "cmbDisplayStyle";
            this.cmbDisplayStyle.Size = new System.Drawing.Size(121, 20);
            this.cmbDisplayStyle.TabIndex = 9;
            // 
            // cmbDetailLevel
            // 
            this.cmbDetailLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDetailLevel.FormattingEnabled = true;
            this.cmbDetailLevel.Items.AddRange(new object[] {
            "粗略",
            "中等",
            "精细"});
            this.cmbDetailLevel.Location = new System.Drawing.Point(99, 20);
            this.cmbDetailLevel.Name = "cmbDetailLevel";
            this.cmbDetailLevel.Size = new System.Drawing.Size(121, 20);
            this.cmbDetailLevel.TabIndex = 8;
            // 
            // lblDisplayStyle
            // 
            this.lblDisplayStyle.AutoSize = true;
            this.lblDisplayStyle.Location = new System.Drawing.Point(14, 52);
            this.lblDisplayStyle.Name = "lblDisplayStyle";
            this.lblDisplayStyle.Size = new System.Drawing.Size(53, 12);
            this.lblDisplayStyle.TabIndex = 1;
            this.lblDisplayStyle.Text = "视觉样式：";
            // 
            // lblDetailLevel
            // 
            this.lblDetailLevel.AutoSize = true;
            this.lblDetailLevel.Location = new System.Drawing.Point(14, 25);
            this.lblDetailLevel.Name = "lblDetailLevel";
            this.lblDetailLevel.Size = new System.Drawing.Size(77, 12);
            this.lblDetailLevel.TabIndex = 0;
            this.lblDetailLevel.Text = "详细程度：";
            // 
            // chkShowGrid
            // 
            this.chkShowGrid.AutoSize = true;
            this.chkShowGrid.Location = new System.Drawing.Point(14, 71);
            this.chkShowGrid.Name = "chkShowGrid";
            this.chkShowGrid.Size = new System.Drawing.Size(96, 16);
            this.chkShowGrid.TabIndex = 10;
            this.chkShowGrid.Text = "显示三维轴网";
            this.chkShowGrid.UseVisualStyleBackColor = true;
            // 
            // Partial3DViewForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(274, 424);
            this.Controls.Add(this.grpDisplay);
            this.Controls.Add(this.grpOptions);
            this.Controls.Add(this.grpOffset);
            this.Controls.Add(this.grpLevel);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Partial3DViewForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "局部隔离三维视图";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Partial3DViewForm_FormClosing);
            this.Load += new System.EventHandler(this.Partial3DViewForm_Load);
            this.grpLevel.ResumeLayout(false);
            this.grpLevel.PerformLayout();
            this.grpOffset.ResumeLayout(false);
            this.grpOffset.PerformLayout();
            this.grpOptions.ResumeLayout(false);
            this.grpOptions.PerformLayout();
            this.grpDisplay.ResumeLayout(false);
            this.grpDisplay.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox grpLevel;
        private System.Windows.Forms.Label lblBottomLevel;
        private System.Windows.Forms.Label lblTopLevel;
        private Assist.HYComboBox cmbBottomLevel;
        private Assist.HYComboBox cmbTopLevel;
        private System.Windows.Forms.RadioButton rdoTwoLevels;
        private System.Windows.Forms.RadioButton rdoOneLevel;
        private System.Windows.Forms.RadioButton rdoViewLevel;
        private System.Windows.Forms.GroupBox grpOffset;
        private System.Windows.Forms.Label lblBottomUnit;
        private System.Windows.Forms.Label lblTopUnit;
        private System.Windows.Forms.TextBox txtBottomOffset;
        private System.Windows.Forms.Label lblBottomOffset;
        private System.Windows.Forms.TextBox txtTopOffset;
        private System.Windows.Forms.Label lblTopOffset;
        private System.Windows.Forms.GroupBox grpOptions;
        private System.Windows.Forms.CheckBox chkNamePrefix;
        private System.Windows.Forms.CheckBox chkSectionBox;
        private System.Windows.Forms.GroupBox grpDisplay;
        private Assist.HYComboBox cmbDisplayStyle;
        private Assist.HYComboBox cmbDetailLevel;
        private System.Windows.Forms.Label lblDisplayStyle;
        private System.Windows.Forms.Label lblDetailLevel;
        private System.Windows.Forms.CheckBox chkShowGrid;
    }
}
