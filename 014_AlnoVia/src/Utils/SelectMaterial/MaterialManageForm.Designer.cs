namespace AlnoVia.Utils.SelectMaterial
{
    partial class MaterialManageForm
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
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaterialManageForm));
            this.listBoxMaterial = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.buttonNew = new System.Windows.Forms.Button();
            this.buttonDup = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonBackgroundColor = new System.Windows.Forms.Button();
            this.buttonSurfacePatternColor = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonCutPatternColor = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.pictureBoxFillPattern = new System.Windows.Forms.PictureBox();
            this.pictureBoxCutPattern = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFillPattern)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCutPattern)).BeginInit();
            this.SuspendLayout();
            // 
            // listBoxMaterial
            // 
            this.listBoxMaterial.AllowColumnReorder = true;
            this.listBoxMaterial.AutoArrange = false;
            this.listBoxMaterial.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listBoxMaterial.FullRowSelect = true;
            this.listBoxMaterial.GridLines = true;
            this.listBoxMaterial.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3});
            this.listBoxMaterial.Location = new System.Drawing.Point(15, 19);
            this.listBoxMaterial.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.listBoxMaterial.Name = "listBoxMaterial";
            this.listBoxMaterial.Size = new System.Drawing.Size(215, 464);
            this.listBoxMaterial.TabIndex = 0;
            this.listBoxMaterial.UseCompatibleStateImageBehavior = false;
            this.listBoxMaterial.View = System.Windows.Forms.View.List;
            this.listBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.listBoxMaterial_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Width = 160;
            // 
            // buttonNew
            // 
            this.buttonNew.Location = new System.Drawing.Point(251, 335);
            this.buttonNew.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonNew.Name = "buttonNew";
            this.buttonNew.Size = new System.Drawing.Size(107, 29);
            this.buttonNew.TabIndex = 1;
            this.buttonNew.Text = "新建";
            this.buttonNew.UseVisualStyleBackColor = true;
            this.buttonNew.Visible = false;
            this.buttonNew.Click += new System.EventHandler(this.buttonNew_Click);
            // 
            // buttonDup
            // 
            this.buttonDup.Location = new System.Drawing.Point(251, 371);
            this.buttonDup.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonDup.Name = "buttonDup";
            this.buttonDup.Size = new System.Drawing.Size(107, 29);
            this.buttonDup.TabIndex = 2;
            this.buttonDup.Text = "复制";
            this.buttonDup.UseVisualStyleBackColor = true;
            this.buttonDup.Visible = false;
            this.buttonDup.Click += new System.EventHandler(this.buttonDup_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(251, 419);
            this.buttonOK.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(107, 29);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "确定";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(251, 455);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(107, 29);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(249, 20);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(37, 15);
            this.label1.TabIndex = 5;
            this.label1.Text = "颜色";
            // 
            // buttonBackgroundColor
            // 
            this.buttonBackgroundColor.Location = new System.Drawing.Point(251, 41);
            this.buttonBackgroundColor.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonBackgroundColor.Name = "buttonBackgroundColor";
            this.buttonBackgroundColor.Size = new System.Drawing.Size(107, 29);
            this.buttonBackgroundColor.TabIndex = 6;
            this.buttonBackgroundColor.UseVisualStyleBackColor = true;
            this.buttonBackgroundColor.Click += new System.EventHandler(this.buttonBackgroundColor_Click);
            // 
            // buttonSurfacePatternColor
            // 
            this.buttonSurfacePatternColor.Location = new System.Drawing.Point(251, 99);
            this.buttonSurfacePatternColor.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonSurfacePatternColor.Name = "buttonSurfacePatternColor";
            this.buttonSurfacePatternColor.Size = new System.Drawing.Size(107, 29);
            this.buttonSurfacePatternColor.TabIndex = 8;
            this.buttonSurfacePatternColor.UseVisualStyleBackColor = true;
            this.buttonSurfacePatternColor.Click += new System.EventHandler(this.buttonSurfacePatternColor_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(249, 78);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 15);
            this.label2.TabIndex = 7;
            this.label2.Text = "表面填充图案";
            // 
            // buttonCutPatternColor
            // 
            this.buttonCutPatternColor.Location = new System.Drawing.Point(251, 214);
            this.buttonCutPatternColor.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.buttonCutPatternColor.Name = "buttonCutPatternColor";
            this.buttonCutPatternColor.Size = new System.Drawing.Size(107, 29);
            this.buttonCutPatternColor.TabIndex = 10;
            this.buttonCutPatternColor.UseVisualStyleBackColor = true;
            this.buttonCutPatternColor.Click += new System.EventHandler(this.buttonCutPatternColor_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(249, 192);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(97, 15);
            this.label3.TabIndex = 9;
            this.label3.Text = "截面填充图案";
            // 
            // pictureBoxFillPattern
            // 
            this.pictureBoxFillPattern.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxFillPattern.Location = new System.Drawing.Point(251, 135);
            this.pictureBoxFillPattern.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pictureBoxFillPattern.Name = "pictureBoxFillPattern";
            this.pictureBoxFillPattern.Size = new System.Drawing.Size(106, 50);
            this.pictureBoxFillPattern.TabIndex = 11;
            this.pictureBoxFillPattern.TabStop = false;
            this.pictureBoxFillPattern.Click += new System.EventHandler(this.pictureBoxOn_Click);
            // 
            // pictureBoxCutPattern
            // 
            this.pictureBoxCutPattern.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxCutPattern.Location = new System.Drawing.Point(251, 250);
            this.pictureBoxCutPattern.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pictureBoxCutPattern.Name = "pictureBoxCutPattern";
            this.pictureBoxCutPattern.Size = new System.Drawing.Size(106, 50);
            this.pictureBoxCutPattern.TabIndex = 12;
            this.pictureBoxCutPattern.TabStop = false;
            this.pictureBoxCutPattern.Click += new System.EventHandler(this.pictureBoxCutPattern_Click);
            // 
            // MaterialManageForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(376, 499);
            this.Controls.Add(this.pictureBoxCutPattern);
            this.Controls.Add(this.pictureBoxFillPattern);
            this.Controls.Add(this.buttonCutPatternColor);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonSurfacePatternColor);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonBackgroundColor);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonDup);
            this.Controls.Add(this.buttonNew);
            this.Controls.Add(this.listBoxMaterial);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MaterialManageForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "材质管理";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MaterialManageForm_FormClosing);
            this.Load += new System.EventHandler(this.MaterialManageForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxFillPattern)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxCutPattern)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListView listBoxMaterial;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Button buttonNew;
        private System.Windows.Forms.Button buttonDup;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonBackgroundColor;
        private System.Windows.Forms.Button buttonSurfacePatternColor;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonCutPatternColor;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pictureBoxFillPattern;
        private System.Windows.Forms.PictureBox pictureBoxCutPattern;
    }
}
