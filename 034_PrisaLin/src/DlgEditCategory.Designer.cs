namespace PrisaLin
{
    partial class DlgEditCategory
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 设计器生成的代码

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgEditCategory));
            this.Level4ParentComboBox = new System.Windows.Forms.ComboBox();
            this.Level5ParentComboBoxLabel = new System.Windows.Forms.Label();
            this.Level4ParentComboBoxLabel = new System.Windows.Forms.Label();
            this.BtnOk = new System.Windows.Forms.Button();
            this.BTCancel = new System.Windows.Forms.Button();
            this.Level3CategoryParentComboBoxLabel = new System.Windows.Forms.Label();
            this.Level3CategoryParentComboBox = new System.Windows.Forms.ComboBox();
            this.LBResult = new System.Windows.Forms.ListBox();
            this.PGParameters = new System.Windows.Forms.PropertyGrid();
            this.expression = new System.Windows.Forms.TextBox();
            this.BTConvert = new System.Windows.Forms.Button();
            this.Level5CategoryParentComboBox = new System.Windows.Forms.ComboBox();
            this.BtnResult = new System.Windows.Forms.Button();
            this.Level5PropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // Level4ParentComboBox
            // 
            this.Level4ParentComboBox.DisplayMember = "Name";
            this.Level4ParentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Level4ParentComboBox.Enabled = false;
            this.Level4ParentComboBox.FormattingEnabled = true;
            this.Level4ParentComboBox.Location = new System.Drawing.Point(45, 7);
            this.Level4ParentComboBox.Name = "Level4ParentComboBox";
            this.Level4ParentComboBox.Size = new System.Drawing.Size(79, 20);
            this.Level4ParentComboBox.TabIndex = 0;
            this.Level4ParentComboBox.SelectedIndexChanged += new System.EventHandler(this.Comspecialty_SelectedIndexChanged);
            // 
            // Level5ParentComboBoxLabel
            // 
            this.Level5ParentComboBoxLabel.AutoSize = true;
            this.Level5ParentComboBoxLabel.Location = new System.Drawing.Point(322, 11);
            this.Level5ParentComboBoxLabel.Name = "Level5ParentComboBoxLabel";
            this.Level5ParentComboBoxLabel.Size = new System.Drawing.Size(41, 12);
            this.Level5ParentComboBoxLabel.TabIndex = 2;
            this.Level5ParentComboBoxLabel.Text = "级别5：";
            this.Level5ParentComboBoxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Level4ParentComboBoxLabel
            // 
            this.Level4ParentComboBoxLabel.AutoSize = true;
            this.Level4ParentComboBoxLabel.Location = new System.Drawing.Point(136, 11);
            this.Level4ParentComboBoxLabel.Name = "Level4ParentComboBoxLabel";
            this.Level4ParentComboBoxLabel.Size = new System.Drawing.Size(53, 12);
            this.Level4ParentComboBoxLabel.TabIndex = 3;
            this.Level4ParentComboBoxLabel.Text = "学科视图";
            this.Level4ParentComboBoxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BtnOk
            // 
            this.BtnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnOk.Location = new System.Drawing.Point(337, 209);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Size = new System.Drawing.Size(75, 25);
            this.BtnOk.TabIndex = 4;
            this.BtnOk.Text = "确定(&O)";
            this.BtnOk.UseVisualStyleBackColor = true;
            this.BtnOk.Click += new System.EventHandler(this.BtnOk_Click);
            // 
            // BTCancel
            // 
            this.BTCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.BTCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTCancel.Location = new System.Drawing.Point(418, 209);
            this.BTCancel.Name = "BTCancel";
            this.BTCancel.Size = new System.Drawing.Size(75, 25);
            this.BTCancel.TabIndex = 5;
            this.BTCancel.Text = "取消(&C)";
            this.BTCancel.UseVisualStyleBackColor = true;
            this.BTCancel.Click += new System.EventHandler(this.BTCancel_Click);
            // 
            // Level3CategoryParentComboBoxLabel
            // 
            this.Level3CategoryParentComboBoxLabel.AutoSize = true;
            this.Level3CategoryParentComboBoxLabel.Location = new System.Drawing.Point(16, 11);
            this.Level3CategoryParentComboBoxLabel.Name = "Level3CategoryParentComboBoxLabel";
            this.Level3CategoryParentComboBoxLabel.Size = new System.Drawing.Size(29, 12);
            this.Level3CategoryParentComboBoxLabel.TabIndex = 7;
            this.Level3CategoryParentComboBoxLabel.Text = "专业";
            this.Level3CategoryParentComboBoxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Level3CategoryParentComboBox
            // 
            this.Level3CategoryParentComboBox.DisplayMember = "Name";
            this.Level3CategoryParentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Level3CategoryParentComboBox.Enabled = false;
            this.Level3CategoryParentComboBox.FormattingEnabled = true;
            this.Level3CategoryParentComboBox.Location = new System.Drawing.Point(191, 7);
            this.Level3CategoryParentComboBox.Name = "Level3CategoryParentComboBox";
            this.Level3CategoryParentComboBox.Size = new System.Drawing.Size(122, 20);
            this.Level3CategoryParentComboBox.TabIndex = 8;
            // 
            // LBResult
            // 
            this.LBResult.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.LBResult.FormattingEnabled = true;
            this.LBResult.ItemHeight = 12;
            this.LBResult.Location = new System.Drawing.Point(7, 236);
            this.LBResult.Name = "LBResult";
            this.LBResult.Size = new System.Drawing.Size(227, 148);
            this.LBResult.TabIndex = 10;
            this.LBResult.Visible = false;
            this.LBResult.SelectedIndexChanged += new System.EventHandler(this.LBParametrics_SelectedIndexChanged);
            // 
            // PGParameters
            // 
            this.PGParameters.Location = new System.Drawing.Point(243, 207);
            this.PGParameters.Name = "PGParameters";
            this.PGParameters.Size = new System.Drawing.Size(250, 177);
            this.PGParameters.TabIndex = 54;
            this.PGParameters.ToolbarVisible = false;
            this.PGParameters.Visible = false;
            // 
            // expression
            // 
            this.expression.Location = new System.Drawing.Point(7, 209);
            this.expression.Name = "expression";
            this.expression.Size = new System.Drawing.Size(132, 21);
            this.expression.TabIndex = 56;
            this.expression.Visible = false;
            this.expression.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            // 
            // BTConvert
            // 
            this.BTConvert.Enabled = false;
            this.BTConvert.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTConvert.Location = new System.Drawing.Point(145, 207);
            this.BTConvert.Name = "BTConvert";
            this.BTConvert.Size = new System.Drawing.Size(44, 25);
            this.BTConvert.TabIndex = 55;
            this.BTConvert.Text = "转换";
            this.BTConvert.UseVisualStyleBackColor = true;
            this.BTConvert.Visible = false;
            this.BTConvert.Click += new System.EventHandler(this.BTConvert_Click);
            // 
            // Level5CategoryParentComboBox
            // 
            this.Level5CategoryParentComboBox.DisplayMember = "Name";
            this.Level5CategoryParentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Level5CategoryParentComboBox.Enabled = false;
            this.Level5CategoryParentComboBox.FormattingEnabled = true;
            this.Level5CategoryParentComboBox.Location = new System.Drawing.Point(366, 7);
            this.Level5CategoryParentComboBox.Name = "Level5CategoryParentComboBox";
            this.Level5CategoryParentComboBox.Size = new System.Drawing.Size(127, 20);
            this.Level5CategoryParentComboBox.TabIndex = 57;
            this.Level5CategoryParentComboBox.SelectedIndexChanged += new System.EventHandler(this.Diylvl1SingSel_SelectedIndexChanged);
            // 
            // BtnResult
            // 
            this.BtnResult.Enabled = false;
            this.BtnResult.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnResult.Location = new System.Drawing.Point(190, 207);
            this.BtnResult.Name = "BtnResult";
            this.BtnResult.Size = new System.Drawing.Size(44, 25);
            this.BtnResult.TabIndex = 58;
            this.BtnResult.Text = "历史";
            this.BtnResult.UseVisualStyleBackColor = true;
            this.BtnResult.Visible = false;
            this.BtnResult.Click += new System.EventHandler(this.BtnResult_Click);
            // 
            // Level5PropertyGrid
            // 
            this.Level5PropertyGrid.Location = new System.Drawing.Point(8, 36);
            this.Level5PropertyGrid.Name = "Level5PropertyGrid";
            this.Level5PropertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
            this.Level5PropertyGrid.Size = new System.Drawing.Size(485, 166);
            this.Level5PropertyGrid.TabIndex = 59;
            this.Level5PropertyGrid.ToolbarVisible = false;
            this.Level5PropertyGrid.SelectedGridItemChanged += new System.Windows.Forms.SelectedGridItemChangedEventHandler(this.Level5PropertyGrid_SelectedGridItemChanged);
            // 
            // DlgEditCategory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(499, 239);
            this.Controls.Add(this.Level5PropertyGrid);
            this.Controls.Add(this.BtnResult);
            this.Controls.Add(this.Level5CategoryParentComboBox);
            this.Controls.Add(this.expression);
            this.Controls.Add(this.BTConvert);
            this.Controls.Add(this.LBResult);
            this.Controls.Add(this.Level3CategoryParentComboBox);
            this.Controls.Add(this.BTCancel);
            this.Controls.Add(this.BtnOk);
            this.Controls.Add(this.Level4ParentComboBoxLabel);
            this.Controls.Add(this.Level5ParentComboBoxLabel);
            this.Controls.Add(this.Level4ParentComboBox);
            this.Controls.Add(this.Level3CategoryParentComboBoxLabel);
            this.Controls.Add(this.PGParameters);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgEditCategory";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "编辑公共属性";
            this.Load += new System.EventHandler(this.Diylvl4SingleOut_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox Level4ParentComboBox;//学科视图
        private System.Windows.Forms.Label Level5ParentComboBoxLabel;//级别5：
        private System.Windows.Forms.Label Level4ParentComboBoxLabel;//学科视图
        private System.Windows.Forms.Button BtnOk; //确定按钮
        private System.Windows.Forms.Button BTCancel;//取消按钮
        private System.Windows.Forms.Label Level3CategoryParentComboBoxLabel;//专业
        private System.Windows.Forms.ComboBox Level3CategoryParentComboBox;//级别3父类
        private System.Windows.Forms.ListBox LBResult;//结果列表
        private System.Windows.Forms.PropertyGrid PGParameters;//参数列表
        private System.Windows.Forms.TextBox expression;//表达式
        private System.Windows.Forms.Button BTConvert;//转换按钮
        private System.Windows.Forms.ComboBox Level5CategoryParentComboBox;//级别5父类
        private System.Windows.Forms.Button BtnResult;//历史按钮
        private System.Windows.Forms.PropertyGrid Level5PropertyGrid;//级别5属性
    }
}
