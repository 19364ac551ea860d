using ResourceStrings;

namespace SystemDiagramNew
{
    partial class SetPipeElevation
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
            this.precisionText = new System.Windows.Forms.Label();
            this.prefixText = new System.Windows.Forms.Label();
            this.precisionValue = new System.Windows.Forms.ComboBox();
            this.prefixValue = new System.Windows.Forms.TextBox();
            this.customElevationText = new System.Windows.Forms.CheckBox();
            this.customElevationValue = new System.Windows.Forms.TextBox();
            this.locationGroup = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.innerPipe = new System.Windows.Forms.RadioButton();
            this.outerPipe = new System.Windows.Forms.RadioButton();
            this.deleteOldGroups = new System.Windows.Forms.CheckBox();
            this.locationGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // precisionText
            // 
            this.precisionText.AutoSize = true;
            this.precisionText.Location = new System.Drawing.Point(16, 13);
            this.precisionText.Name = StringTable.GetString(1458);
            this.precisionText.Size = new System.Drawing.Size(65, 12);
            this.precisionText.TabIndex = 0;
            this.precisionText.Text = StringTable.GetString(1488);
            // 
            // prefixText
            // 
            this.prefixText.AutoSize = true;
            this.prefixText.Location = new System.Drawing.Point(16, 45);
            this.prefixText.Name = StringTable.GetString(1502);
            this.prefixText.Size = new System.Drawing.Size(65, 12);
            this.prefixText.TabIndex = 1;
            this.prefixText.Text = StringTable.GetString(1526);
            // 
            // precisionValue
            // 
            this.precisionValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.precisionValue.FormattingEnabled = true;
            this.precisionValue.Items.AddRange(new object[] {
            StringTable.GetString(1540),
            StringTable.GetString(1552)});
            this.precisionValue.Location = new System.Drawing.Point(86, 10);
            this.precisionValue.Name = StringTable.GetString(1566);
            this.precisionValue.Size = new System.Drawing.Size(121, 20);
            this.precisionValue.TabIndex = 2;
            // 
            // prefixValue
            // 
            this.prefixValue.Location = new System.Drawing.Point(86, 41);
            this.prefixValue.Name = StringTable.GetString(1598);
            this.prefixValue.Size = new System.Drawing.Size(121, 21);
            this.prefixValue.TabIndex = 3;
            // 
            // customElevationText
            // 
            this.customElevationText.AutoSize = true;
            this.customElevationText.Location = new System.Drawing.Point(16, 77);
            this.customElevationText.Name = StringTable.GetString(1624);
            this.customElevationText.Size = new System.Drawing.Size(96, 16);
            this.customElevationText.TabIndex = 4;
            this.customElevationText.Text = StringTable.GetString(1666);
            this.customElevationText.UseVisualStyleBackColor = true;
            this.customElevationText.CheckedChanged += new System.EventHandler(this.CustomElevationText_CheckedChanged);
            // 
            // customElevationValue
            // 
            this.customElevationValue.Location = new System.Drawing.Point(115, 74);
            this.customElevationValue.Name = StringTable.GetString(1682);
            this.customElevationValue.Size = new System.Drawing.Size(92, 21);
            this.customElevationValue.TabIndex = 5;
            this.customElevationValue.TextChanged += new System.EventHandler(this.CustomElevationValue_TextChanged);
            this.customElevationValue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.CustomElevationValue_KeyPress);
            this.customElevationValue.Leave += new System.EventHandler(this.CustomElevationValue_Leave);
            this.customElevationValue.Validating += new System.ComponentModel.CancelEventHandler(this.CustomElevationValue_Validating);
            this.customElevationValue.Validated += new System.EventHandler(this.CustomElevationValue_Validated);
            // 
            // locationGroup
            // 
            this.locationGroup.Controls.Add(this.innerPipe);
            this.locationGroup.Controls.Add(this.outerPipe);
            this.locationGroup.Location = new System.Drawing.Point(16, 143);
            this.locationGroup.Name = StringTable.GetString(1726);
            this.locationGroup.Size = new System.Drawing.Size(190, 69);
            this.locationGroup.TabIndex = 6;
            this.locationGroup.TabStop = false;
            this.locationGroup.Text = StringTable.GetString(1746);
            // 
            // innerPipe
            // 
            this.innerPipe.AutoSize = true;
            this.innerPipe.Location = new System.Drawing.Point(110, 29);
            this.innerPipe.Name = StringTable.GetString(1758);
            this.innerPipe.Size = new System.Drawing.Size(59, 16);
            this.innerPipe.TabIndex = 1;
            this.innerPipe.TabStop = true;
            this.innerPipe.Text = StringTable.GetString(1780);
            this.innerPipe.UseVisualStyleBackColor = true;
            this.innerPipe.CheckedChanged += new System.EventHandler(this.InnerPipe_CheckedChanged);
            // 
            // outerPipe
            // 
            this.outerPipe.AutoSize = true;
            this.outerPipe.Location = new System.Drawing.Point(19, 29);
            this.outerPipe.Name = StringTable.GetString(1790);
            this.outerPipe.Size = new System.Drawing.Size(59, 16);
            this.outerPipe.TabIndex = 0;
            this.outerPipe.TabStop = true;
            this.outerPipe.Text = StringTable.GetString(1812);
            this.outerPipe.UseVisualStyleBackColor = true;
            this.outerPipe.CheckedChanged += new System.EventHandler(this.OuterPipe_CheckedChanged);
            // 
            // deleteOldGroups
            // 
            this.deleteOldGroups.AutoSize = true;
            this.deleteOldGroups.Location = new System.Drawing.Point(16, 113);
            this.deleteOldGroups.Name = StringTable.GetString(1822);
            this.deleteOldGroups.Size = new System.Drawing.Size(96, 16);
            this.deleteOldGroups.TabIndex = 7;
            this.deleteOldGroups.Text = StringTable.GetString(1856);
            this.deleteOldGroups.UseVisualStyleBackColor = true;
            // 
            // SetPipeElevation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(222, 224);
            this.Controls.Add(this.deleteOldGroups);
            this.Controls.Add(this.locationGroup);
            this.Controls.Add(this.customElevationValue);
            this.Controls.Add(this.customElevationText);
            this.Controls.Add(this.prefixValue);
            this.Controls.Add(this.precisionValue);
            this.Controls.Add(this.prefixText);
            this.Controls.Add(this.precisionText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = StringTable.GetString(1872);
            this.Text = StringTable.GetString(1908);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LabelText_FormClosed);
            this.Load += new System.EventHandler(this.LabelText_Load);
            this.locationGroup.ResumeLayout(false);
            this.locationGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label precisionText;
        public System.Windows.Forms.Label prefixText;
        public System.Windows.Forms.ComboBox precisionValue;
        public System.Windows.Forms.TextBox prefixValue;
        public System.Windows.Forms.CheckBox customElevationText;
        public System.Windows.Forms.TextBox customElevationValue;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide locationGroup;
        private System.Windows.Forms.RadioButton innerPipe;
        private System.Windows.Forms.RadioButton outerPipe;
        public System.Windows.Forms.CheckBox deleteOldGroups;
    }
}
