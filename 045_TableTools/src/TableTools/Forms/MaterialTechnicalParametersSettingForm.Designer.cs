namespace TableTools.Forms
{
    partial class MaterialTechnicalParametersSettingForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Bereinigung aller verwendeten Ressourcen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.DataGridView_AttributesSet = new System.Windows.Forms.DataGridView();
            this.buttonSure = new System.Windows.Forms.Button();
            this.ButtonCancel = new System.Windows.Forms.Button();
            this.Column_CategoryName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column_AttributesSet = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView_AttributesSet)).BeginInit();
            this.SuspendLayout();
            // 
            // DataGridView_AttributesSet
            // 
            this.DataGridView_AttributesSet.AllowUserToAddRows = false;
            this.DataGridView_AttributesSet.AllowUserToDeleteRows = false;
            this.DataGridView_AttributesSet.AllowUserToResizeColumns = false;
            this.DataGridView_AttributesSet.AllowUserToResizeRows = false;
            this.DataGridView_AttributesSet.BackgroundColor = System.Drawing.SystemColors.Window;
            this.DataGridView_AttributesSet.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridView_AttributesSet.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column_CategoryName,
            this.Column_AttributesSet});
            this.DataGridView_AttributesSet.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.DataGridView_AttributesSet.GridColor = System.Drawing.SystemColors.ControlLight;
            this.DataGridView_AttributesSet.Location = new System.Drawing.Point(12, 12);
            this.DataGridView_AttributesSet.MultiSelect = false;
            this.DataGridView_AttributesSet.Name = "DataGridView_AttributesSet";
            this.DataGridView_AttributesSet.RowHeadersVisible = false;
            this.DataGridView_AttributesSet.RowTemplate.Height = 20;
            this.DataGridView_AttributesSet.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DataGridView_AttributesSet.Size = new System.Drawing.Size(343, 262);
            this.DataGridView_AttributesSet.StandardTab = true;
            this.DataGridView_AttributesSet.TabIndex = 33;
            this.DataGridView_AttributesSet.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ModificationAttributesSetForEachCategory_CellDoubleClick);
            // 
            // buttonSure
            // 
            this.buttonSure.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSure.Location = new System.Drawing.Point(82, 280);
            this.buttonSure.Name = "buttonSure";
            this.buttonSure.Size = new System.Drawing.Size(75, 23);
            this.buttonSure.TabIndex = 35;
            this.buttonSure.Text = "确  定";
            this.buttonSure.UseVisualStyleBackColor = true;
            // 
            // ButtonCancel
            // 
            this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ButtonCancel.Location = new System.Drawing.Point(209, 280);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.ButtonCancel.TabIndex = 34;
            this.ButtonCancel.Text = "取 消";
            this.ButtonCancel.UseVisualStyleBackColor = true;
            // 
            // Column_CategoryName
            // 
            this.Column_CategoryName.HeaderText = "族类别";
            this.Column_CategoryName.Name = "Column_CategoryName";
            this.Column_CategoryName.ReadOnly = true;
            this.Column_CategoryName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

            // 
            // Column_AttributesSet
            // 
            this.Column_AttributesSet.HeaderText = "组合列";
            this.Column_AttributesSet.Name = "Column_AttributesSet";
            this.Column_AttributesSet.ReadOnly = true;
            this.Column_AttributesSet.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Column_AttributesSet.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column_AttributesSet.Width = 240;
            // 
            // MaterialTechnicalParametersSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new System.Drawing.Size(367, 312);
            this.Controls.Add(this.buttonSure);
            this.Controls.Add(this.ButtonCancel);
            this.Controls.Add(this.DataGridView_AttributesSet);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MaterialTechnicalParametersSettingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "材质出表信息设置";
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView_AttributesSet)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.DataGridView DataGridView_AttributesSet;
        private System.Windows.Forms.Button buttonSure;
        private System.Windows.Forms.Button ButtonCancel;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_CategoryName;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column_AttributesSet;
    }
}
