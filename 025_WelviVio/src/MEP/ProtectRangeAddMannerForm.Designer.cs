namespace WelviVio.MEP
{
    partial class ProtectRangeAddMannerForm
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectRangeAddMannerForm));
            this.groupBox = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.btnAllAddAcManner = new System.Windows.Forms.RadioButton();
            this.btnHCAddAcManner = new System.Windows.Forms.RadioButton();
            this.btnMAddAcManner = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox.Controls.Add(this.btnAllAddAcManner);
            this.groupBox.Controls.Add(this.btnHCAddAcManner);
            this.groupBox.Controls.Add(this.btnMAddAcManner);
            this.groupBox.Location = new System.Drawing.Point(12, 12);
            this.groupBox.Name = "groupBox1";
            this.groupBox.Size = new System.Drawing.Size(208, 141);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "保护区域筛选方式";
            // 
            // btnAllAddAcManner
            // 
            this.btnAllAddAcManner.AutoSize = true;
            this.btnAllAddAcManner.Location = new System.Drawing.Point(38, 102);
            this.btnAllAddAcManner.Name = "btnAllAddAcManner";
            this.btnAllAddAcManner.Size = new System.Drawing.Size(107, 16);
            this.btnAllAddAcManner.TabIndex = 2;
            this.btnAllAddAcManner.TabStop = true;
            this.btnAllAddAcManner.Text = "整模型尺寸筛选";
            this.btnAllAddAcManner.UseVisualStyleBackColor = true;
            this.btnAllAddAcManner.CheckedChanged += new System.EventHandler(this.btnAddAcManner_CheckedChanged);
            // 
            // btnHCAddAcManner
            // 
            this.btnHCAddAcManner.AutoSize = true;
            this.btnHCAddAcManner.Location = new System.Drawing.Point(38, 70);
            this.btnHCAddAcManner.Name = "btnHCAddAcManner";
            this.btnHCAddAcManner.Size = new System.Drawing.Size(119, 16);
            this.btnHCAddAcManner.TabIndex = 1;
            this.btnHCAddAcManner.TabStop = true;
            this.btnHCAddAcManner.Text = "当前视图尺寸筛选";
            this.btnHCAddAcManner.UseVisualStyleBackColor = true;
            this.btnHCAddAcManner.CheckedChanged += new System.EventHandler(this.btnAddAcManner_CheckedChanged);
            // 
            // btnMAddAcManner
            // 
            this.btnMAddAcManner.AutoSize = true;
            this.btnMAddAcManner.Location = new System.Drawing.Point(38, 38);
            this.btnMAddAcManner.Name = "btnMAddAcManner";
            this.btnMAddAcManner.Size = new System.Drawing.Size(71, 16);
            this.btnMAddAcManner.TabIndex = 0;
            this.btnMAddAcManner.TabStop = true;
            this.btnMAddAcManner.Text = "选择管段";
            this.btnMAddAcManner.UseVisualStyleBackColor = true;
            this.btnMAddAcManner.CheckedChanged += new System.EventHandler(this.btnAddAcManner_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(31, 167);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定(&O)";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOk_Clicked);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(126, 167);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消(&C)";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Clicked);
            // 
            // SettingAddAccessoryManner
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(233, 204);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingAddAccessoryManner";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "添加管件-添加方式设置";
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private LIB.HYControls.HYGroupBoxBlackSide groupBox;
        private System.Windows.Forms.RadioButton btnAllAddAcManner;
        private System.Windows.Forms.RadioButton btnHCAddAcManner;
        private System.Windows.Forms.RadioButton btnMAddAcManner;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
