namespace Transfer.CrossFloor
{
    public partial class TransformTypeForm
    {

        /// <summary>
        /// 窗体重载
        /// </summary>
        /// <param name="disposing">指示是否释放</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// 初始化窗体界面
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TransformTypeForm));
            this.buttonSelectNone = new System.Windows.Forms.Button();
            this.buttonSelectAll = new System.Windows.Forms.Button();
            this.checkedListBoxTypes = new System.Windows.Forms.CheckedListBox();
            this.groupBoxTypes = new System.Windows.Forms.GroupBox();
            this.buttonInvert = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxSets = new System.Windows.Forms.GroupBox();
            this.textBoxTip = new System.Windows.Forms.TextBox();
            this.buttonAlign = new System.Windows.Forms.Button();
            this.listBoxSets = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxTolerance = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBoxTypes.SuspendLayout();
            this.groupBoxSets.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonSelectNone
            // 
            this.buttonSelectNone.Location = new System.Drawing.Point(219, 54);
            this.buttonSelectNone.Name = "buttonSelectNone";
            this.buttonSelectNone.Size = new System.Drawing.Size(60, 23);
            this.buttonSelectNone.TabIndex = 3;
            this.buttonSelectNone.Text = "取消全选";
            this.buttonSelectNone.UseVisualStyleBackColor = true;
            this.buttonSelectNone.Click += new System.EventHandler(this.buttonSelectNone_Click);
            // 
            // buttonSelectAll
            // 
            this.buttonSelectAll.Location = new System.Drawing.Point(219, 16);
            this.buttonSelectAll.Name = "buttonSelectAll";
            this.buttonSelectAll.Size = new System.Drawing.Size(60, 23);
            this.buttonSelectAll.TabIndex = 2;
            this.buttonSelectAll.Text = "全选";
            this.buttonSelectAll.UseVisualStyleBackColor = true;
            this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
            // 
            // checkedListBoxTypes
            // 
            this.checkedListBoxTypes.CheckOnClick = true;
            this.checkedListBoxTypes.FormattingEnabled = true;
            this.checkedListBoxTypes.HorizontalScrollbar = true;
            this.checkedListBoxTypes.Location = new System.Drawing.Point(7, 16);
            this.checkedListBoxTypes.Name = "checkedListBoxTypes";
            this.checkedListBoxTypes.Size = new System.Drawing.Size(201, 180);
            this.checkedListBoxTypes.TabIndex = 1;
            this.checkedListBoxTypes.SelectedIndexChanged += new System.EventHandler(this.checkedListBoxTypes_SelectedIndexChanged);
            this.checkedListBoxTypes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBoxTypes_ItemCheck);
            // 
            // groupBoxTypes
            // 
            this.groupBoxTypes.Controls.Add(this.buttonInvert);
            this.groupBoxTypes.Controls.Add(this.buttonSelectNone);
            this.groupBoxTypes.Controls.Add(this.buttonSelectAll);
            this.groupBoxTypes.Controls.Add(this.checkedListBoxTypes);
            this.groupBoxTypes.Location = new System.Drawing.Point(145, 2);
            this.groupBoxTypes.Name = "groupBoxTypes";
            this.groupBoxTypes.Size = new System.Drawing.Size(285, 207);
            this.groupBoxTypes.TabIndex = 7;
            this.groupBoxTypes.TabStop = false;
            this.groupBoxTypes.Text = "需要变换的族";
            // 
            // buttonInvert
            // 
            this.buttonInvert.Location = new System.Drawing.Point(219, 93);
            this.buttonInvert.Name = "buttonInvert";
            this.buttonInvert.Size = new System.Drawing.Size(60, 23);
            this.buttonInvert.TabIndex = 4;
            this.buttonInvert.Text = "反选";
            this.buttonInvert.UseVisualStyleBackColor = true;
            this.buttonInvert.Click += new System.EventHandler(this.buttonInvert_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(295, 213);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(60, 23);
            this.buttonOk.TabIndex = 10;
            this.buttonOk.Text = "确定";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(365, 213);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(60, 23);
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = "取消";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // groupBoxSets
            // 
            this.groupBoxSets.Controls.Add(this.textBoxTip);
            this.groupBoxSets.Controls.Add(this.buttonAlign);
            this.groupBoxSets.Controls.Add(this.listBoxSets);
            this.groupBoxSets.Location = new System.Drawing.Point(8, 2);
            this.groupBoxSets.Name = "groupBoxSets";
            this.groupBoxSets.Size = new System.Drawing.Size(127, 207);
            this.groupBoxSets.TabIndex = 12;
            this.groupBoxSets.TabStop = false;
            this.groupBoxSets.Text = "选择集";
            // 
            // textBoxTip
            // 
            this.textBoxTip.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxTip.Location = new System.Drawing.Point(7, 123);
            this.textBoxTip.Multiline = true;
            this.textBoxTip.Name = "textBoxTip";
            this.textBoxTip.ReadOnly = true;
            this.textBoxTip.Size = new System.Drawing.Size(112, 44);
            this.textBoxTip.TabIndex = 2;
            this.textBoxTip.Text = "提示：\r\n双击左键可以对选择集重命\r\n名";
            // 
            // buttonAlign
            // 
            this.buttonAlign.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonAlign.Location = new System.Drawing.Point(7, 174);
            this.buttonAlign.Name = "buttonAlign";
            this.buttonAlign.Size = new System.Drawing.Size(112, 23);
            this.buttonAlign.TabIndex = 1;
            this.buttonAlign.Text = "执行对齐";
            this.buttonAlign.UseVisualStyleBackColor = true;
            this.buttonAlign.Click += new System.EventHandler(this.buttonAlign_Click);
            // 
            // listBoxSets
            // 
            this.listBoxSets.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBoxSets.FormattingEnabled = true;
            this.listBoxSets.HorizontalScrollbar = true;
            this.listBoxSets.ItemHeight = 16;
            this.listBoxSets.Location = new System.Drawing.Point(7, 16);
            this.listBoxSets.Name = "listBoxSets";
            this.listBoxSets.Size = new System.Drawing.Size(112, 100);
            this.listBoxSets.TabIndex = 0;
            this.listBoxSets.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listBoxSets_MouseClick);
            this.listBoxSets.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBoxSets_DrawItem);
            this.listBoxSets.DoubleClick += new System.EventHandler(this.listBoxSets_DoubleClick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(13, 218);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(29, 12);
            this.label3.TabIndex = 13;
            this.label3.Text = "误差";
            this.label3.Visible = false;
            // 
            // textBoxTolerance
            // 
            this.textBoxTolerance.Location = new System.Drawing.Point(46, 215);
            this.textBoxTolerance.Name = "textBoxTolerance";
            this.textBoxTolerance.Size = new System.Drawing.Size(31, 21);
            this.textBoxTolerance.TabIndex = 14;
            this.textBoxTolerance.Visible = false;
            this.textBoxTolerance.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxTolerance_Validating);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(81, 218);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 12);
            this.label4.TabIndex = 15;
            this.label4.Text = "mm";
            this.label4.Visible = false;
            // 
            // TransformTypeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(438, 243);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxTolerance);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBoxSets);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.groupBoxTypes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TransformTypeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "转换族";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TransformTypeForm_FormClosing);
            this.Load += new System.EventHandler(this.TransformTypeForm_Load);
            this.groupBoxTypes.ResumeLayout(false);
            this.groupBoxSets.ResumeLayout(false);
            this.groupBoxSets.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        private System.Windows.Forms.Button buttonSelectNone;
        private System.Windows.Forms.Button buttonSelectAll;
        /// <summary>
        /// 族列表
        /// </summary>
        private System.Windows.Forms.CheckedListBox checkedListBoxTypes;
        private System.Windows.Forms.GroupBox groupBoxTypes;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonInvert;
        private System.Windows.Forms.GroupBox groupBoxSets;
        private System.Windows.Forms.Button buttonAlign;
        private System.Windows.Forms.ListBox listBoxSets;
        private System.Windows.Forms.TextBox textBoxTip;

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxTolerance;
        private System.Windows.Forms.Label label4;

        public bool DialogResultIsSelecteElement
        {
            get
            {
                return m_bSelectOriginFamilyInstance;
            }
        }
        private System.ComponentModel.IContainer components = null;
    }
}
