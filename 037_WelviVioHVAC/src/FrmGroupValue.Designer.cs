namespace WelviVio.HVAC
{
    partial class FrmGroupValue
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lvAllFamily = new System.Windows.Forms.ListView();
            this.imgListLarge = new System.Windows.Forms.ImageList(this.components);
            this.imgListSmall = new System.Windows.Forms.ImageList(this.components);
            this.lvTerminal = new System.Windows.Forms.ListView();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpAllFamily = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.grpTerminal = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.label1 = new System.Windows.Forms.Label();
            this.lblScheme = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnRename = new System.Windows.Forms.Button();
            this.btnNewScheme = new System.Windows.Forms.Button();
            this.lvScheme = new System.Windows.Forms.ListView();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.rbByModel = new System.Windows.Forms.RadioButton();
            this.rbByMaxAirflow = new System.Windows.Forms.RadioButton();
            this.txtAirflow = new WelviVio.Controls.HYTextBox();
            this.imgListIcon = new System.Windows.Forms.ImageList(this.components);
            this.grpAllFamily.SuspendLayout();
            this.grpTerminal.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvAllFamily
            // 
            this.lvAllFamily.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvAllFamily.FullRowSelect = true;
            this.lvAllFamily.HideSelection = false;
            this.lvAllFamily.LargeImageList = this.imgListLarge;
            this.lvAllFamily.Location = new System.Drawing.Point(8, 19);
            this.lvAllFamily.MultiSelect = false;
            this.lvAllFamily.Name = "lvAllFamily";
            this.lvAllFamily.Size = new System.Drawing.Size(573, 262);
            this.lvAllFamily.SmallImageList = this.imgListSmall;
            this.lvAllFamily.TabIndex = 0;
            this.lvAllFamily.UseCompatibleStateImageBehavior = false;
            this.lvAllFamily.DoubleClick += new System.EventHandler(this.AddSelectedFamily);
            // 
            // imgListLarge
            // 
            this.imgListLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgListLarge.ImageSize = new System.Drawing.Size(80, 80);
            this.imgListLarge.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imgListSmall
            // 
            this.imgListSmall.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgListSmall.ImageSize = new System.Drawing.Size(70, 70);
            this.imgListSmall.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lvTerminal
            // 
            this.lvTerminal.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.lvTerminal.HideSelection = false;
            this.lvTerminal.LargeImageList = this.imgListSmall;
            this.lvTerminal.Location = new System.Drawing.Point(6, 49);
            this.lvTerminal.MultiSelect = false;
            this.lvTerminal.Name = "lvTerminal";
            this.lvTerminal.Size = new System.Drawing.Size(371, 104);
            this.lvTerminal.SmallImageList = this.imgListSmall;
            this.lvTerminal.TabIndex = 1;
            this.lvTerminal.UseCompatibleStateImageBehavior = false;
            this.lvTerminal.SelectedIndexChanged += new System.EventHandler(this.UpdateControlState);
            this.lvTerminal.DoubleClick += new System.EventHandler(this.RemoveTerminal);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(510, 458);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(65, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(426, 458);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(65, 25);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // grpAllFamily
            // 
            this.grpAllFamily.Controls.Add(this.lvAllFamily);
            this.grpAllFamily.Location = new System.Drawing.Point(6, 2);
            this.grpAllFamily.Name = "grpAllFamily";
            this.grpAllFamily.Size = new System.Drawing.Size(591, 287);
            this.grpAllFamily.TabIndex = 6;
            this.grpAllFamily.TabStop = false;
            this.grpAllFamily.Text = "所有族";
            // 
            // grpTerminal
            // 
            this.grpTerminal.BackColor = System.Drawing.SystemColors.Control;
            this.grpTerminal.Controls.Add(this.label1);
            this.grpTerminal.Controls.Add(this.lblScheme);
            this.grpTerminal.Controls.Add(this.btnApply);
            this.grpTerminal.Controls.Add(this.btnRename);
            this.grpTerminal.Controls.Add(this.btnNewScheme);
            this.grpTerminal.Controls.Add(this.lvScheme);
            this.grpTerminal.Controls.Add(this.btnClearAll);
            this.grpTerminal.Controls.Add(this.btnMoveDown);
            this.grpTerminal.Controls.Add(this.btnMoveUp);
            this.grpTerminal.Controls.Add(this.btnRemove);
            this.grpTerminal.Controls.Add(this.btnAdd);
            this.grpTerminal.Controls.Add(this.lvTerminal);
            this.grpTerminal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grpTerminal.Location = new System.Drawing.Point(6, 293);
            this.grpTerminal.Name = "grpTerminal";
            this.grpTerminal.Size = new System.Drawing.Size(591, 159);
            this.grpTerminal.TabIndex = 7;
            this.grpTerminal.TabStop = false;
            this.grpTerminal.Text = "风口管道";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.Red;
            this.label1.Location = new System.Drawing.Point(8, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 12;
            this.label1.Text = "label1";
            this.label1.Visible = false;
            // 
            // lblScheme
            // 
            this.lblScheme.AutoSize = true;
            this.lblScheme.Location = new System.Drawing.Point(447, 17);
            this.lblScheme.Name = "lblScheme";
            this.lblScheme.Size = new System.Drawing.Size(113, 24);
            this.lblScheme.TabIndex = 11;
            this.lblScheme.Text = "预 设 方 案 组";
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(380, 129);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(60, 23);
            this.btnApply.TabIndex = 10;
            this.btnApply.Text = "应用(&W)";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.ApplyScheme);
            // 
            // btnRename
            // 
            this.btnRename.Location = new System.Drawing.Point(380, 89);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(60, 23);
            this.btnRename.TabIndex = 9;
            this.btnRename.Text = "重命名";
            this.btnRename.UseVisualStyleBackColor = true;
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            // 
            // btnNewScheme
            // 
            this.btnNewScheme.Location = new System.Drawing.Point(380, 49);
            this.btnNewScheme.Name = "btnNewScheme";
            this.btnNewScheme.Size = new System.Drawing.Size(60, 23);
            this.btnNewScheme.TabIndex = 8;
            this.btnNewScheme.Text = "新建";
            this.btnNewScheme.UseVisualStyleBackColor = true;
            this.btnNewScheme.Click += new System.EventHandler(this.btnNewScheme_Click);
            // 
            // lvScheme
            // 
            this.lvScheme.HideSelection = false;
            this.lvScheme.LabelEdit = true;
            this.lvScheme.Location = new System.Drawing.Point(441, 49);
            this.lvScheme.MultiSelect = false;
            this.lvScheme.Name = "lvScheme";
            this.lvScheme.Size = new System.Drawing.Size(140, 104);
            this.lvScheme.TabIndex = 7;
            this.lvScheme.UseCompatibleStateImageBehavior = false;
            this.lvScheme.View = System.Windows.Forms.View.List;
            this.lvScheme.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.lvScheme_AfterLabelEdit);
            this.lvScheme.SelectedIndexChanged += new System.EventHandler(this.UpdateControlState);
            this.lvScheme.DoubleClick += new System.EventHandler(this.ApplyScheme);
            // 
            // btnClearAll
            // 
            this.btnClearAll.Location = new System.Drawing.Point(306, 20);
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Size = new System.Drawing.Size(55, 23);
            this.btnClearAll.TabIndex = 6;
            this.btnClearAll.Text = "清除";
            this.btnClearAll.UseVisualStyleBackColor = true;
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Location = new System.Drawing.Point(212, 20);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(60, 23);
            this.btnMoveDown.TabIndex = 5;
            this.btnMoveDown.Text = "下 移";
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Location = new System.Drawing.Point(150, 20);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(60, 23);
            this.btnMoveUp.TabIndex = 4;
            this.btnMoveUp.Text = "上 移";
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(64, 20);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(55, 23);
            this.btnRemove.TabIndex = 3;
            this.btnRemove.Text = "清除";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.RemoveTerminal);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(8, 20);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(55, 23);
            this.btnAdd.TabIndex = 2;
            this.btnAdd.Text = "添 加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.AddSelectedFamily);
            // 
            // rbByModel
            // 
            this.rbByModel.AutoSize = true;
            this.rbByModel.Checked = true;
            this.rbByModel.Location = new System.Drawing.Point(13, 462);
            this.rbByModel.Name = "rbByModel";
            this.rbByModel.Size = new System.Drawing.Size(95, 16);
            this.rbByModel.TabIndex = 8;
            this.rbByModel.TabStop = true;
            this.rbByModel.Text = "按模型管段放";
            this.rbByModel.UseVisualStyleBackColor = true;
            this.rbByModel.CheckedChanged += new System.EventHandler(this.LayType_CheckedChanged);
            // 
            // rbByMaxAirflow
            // 
            this.rbByMaxAirflow.AutoSize = true;
            this.rbByMaxAirflow.Location = new System.Drawing.Point(114, 462);
            this.rbByMaxAirflow.Name = "rbByMaxAirflow";
            this.rbByMaxAirflow.Size = new System.Drawing.Size(155, 16);
            this.rbByMaxAirflow.TabIndex = 9;
            this.rbByMaxAirflow.Text = "按最大风量放满，最小";
            this.rbByMaxAirflow.UseVisualStyleBackColor = true;
            this.rbByMaxAirflow.CheckedChanged += new System.EventHandler(this.LayType_CheckedChanged);
            // 
            // txtAirflow
            // 
            this.txtAirflow.Efficacious = -1;
            this.txtAirflow.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtAirflow.IsEmpty = false;
            this.txtAirflow.IsInputMinus = true;
            this.txtAirflow.IsInputPlus = false;
            this.txtAirflow.IsInt = WelviVio.Controls.NumberType.integer;
            this.txtAirflow.IsNumber = WelviVio.Controls.InputSelection.number;
            this.txtAirflow.IsPositive = WelviVio.Controls.SymbolSelect.none;
            this.txtAirflow.IsRecord = true;
            this.txtAirflow.IsRemoveZero = true;
            this.txtAirflow.Location = new System.Drawing.Point(272, 460);
            this.txtAirflow.MostValue = new WelviVio.Controls.MostValue(100D, 100000D);
            this.txtAirflow.Name = "txtAirflow";
            this.txtAirflow.Prefix = "";
            this.txtAirflow.Size = new System.Drawing.Size(61, 21);
            this.txtAirflow.TabIndex = 1;
            this.txtAirflow.Text = "4000";
            // 
            // imgListIcon
            // 
            this.imgListIcon.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imgListIcon.ImageSize = new System.Drawing.Size(16, 16);
            this.imgListIcon.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // FrmGroupValue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(617, 485);
            this.Controls.Add(this.rbByMaxAirflow);
            this.Controls.Add(this.rbByModel);
            this.Controls.Add(this.txtAirflow);
            this.Controls.Add(this.grpTerminal);
            this.Controls.Add(this.grpAllFamily);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmGroupValue";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "组合族放置";
            this.Load += new System.EventHandler(this.FrmGroupValue_Load);
            this.grpAllFamily.ResumeLayout(false);
            this.grpTerminal.ResumeLayout(false);
            this.grpTerminal.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.ListView lvAllFamily;
        private System.Windows.Forms.ImageList imgListLarge;
        private System.Windows.Forms.ImageList imgListSmall;
        private System.Windows.Forms.ListView lvTerminal;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private Controls.HYTextBox txtAirflow;
        private System.Windows.Forms.GroupBox grpAllFamily;
        private System.Windows.Forms.GroupBox grpTerminal;
        private System.Windows.Forms.Button btnClearAll;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ListView lvScheme;
        private System.Windows.Forms.Label lblScheme;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnRename;
        private System.Windows.Forms.Button btnNewScheme;
        private System.Windows.Forms.RadioButton rbByModel;
        private System.Windows.Forms.RadioButton rbByMaxAirflow;
        private System.Windows.Forms.ImageList imgListIcon;
        private System.Windows.Forms.Label label1;
    }
}
