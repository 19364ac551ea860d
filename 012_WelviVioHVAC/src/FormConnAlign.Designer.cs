namespace WelviVio.HVAC
{
    partial class FormConnAlign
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxBlackSide1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rBtnLeft = new System.Windows.Forms.RadioButton();
            this.rBtnCenter = new System.Windows.Forms.RadioButton();
            this.rBtnRight = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBoxBlackSide1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxBlackSide1
            // 
            this.groupBoxBlackSide1.Controls.Add(this.rBtnRight);
            this.groupBoxBlackSide1.Controls.Add(this.rBtnCenter);
            this.groupBoxBlackSide1.Controls.Add(this.rBtnLeft);
            this.groupBoxBlackSide1.Location = new System.Drawing.Point(12, 12);
            this.groupBoxBlackSide1.Name = "groupBoxBlackSide1";
            this.groupBoxBlackSide1.Size = new System.Drawing.Size(141, 116);
            this.groupBoxBlackSide1.TabIndex = 0;
            this.groupBoxBlackSide1.TabStop = false;
            this.groupBoxBlackSide1.Text = "管径连接方式";
            // 
            // rBtnLeft
            // 
            this.rBtnLeft.AutoSize = true;
            this.rBtnLeft.Location = new System.Drawing.Point(20, 31);
            this.rBtnLeft.Name = "rBtnLeft";
            this.rBtnLeft.Size = new System.Drawing.Size(59, 16);
            this.rBtnLeft.TabIndex = 0;
            this.rBtnLeft.TabStop = true;
            this.rBtnLeft.Text = "左对齐";
            this.rBtnLeft.UseVisualStyleBackColor = true;
            // 
            // rBtnCenter
            // 
            this.rBtnCenter.AutoSize = true;
            this.rBtnCenter.Location = new System.Drawing.Point(20, 57);
            this.rBtnCenter.Name = "rBtnCenter";
            this.rBtnCenter.Size = new System.Drawing.Size(59, 16);
            this.rBtnCenter.TabIndex = 1;
            this.rBtnCenter.TabStop = true;
            this.rBtnCenter.Text = "中对齐";
            this.rBtnCenter.UseVisualStyleBackColor = true;
            // 
            // rBtnRight
            // 
            this.rBtnRight.AutoSize = true;
            this.rBtnRight.Location = new System.Drawing.Point(20, 83);
            this.rBtnRight.Name = "rBtnRight";
            this.rBtnRight.Size = new System.Drawing.Size(59, 16);
            this.rBtnRight.TabIndex = 2;
            this.rBtnRight.TabStop = true;
            this.rBtnRight.Text = "右对齐";
            this.rBtnRight.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(17, 134);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(65, 25);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(88, 134);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(65, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // DuctConnectIntelligence
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(162, 166);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.groupBoxBlackSide1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DuctConnectIntelligence";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "管尺寸连接";
            this.Load += new System.EventHandler(this.FormConnAlign_Load);
            this.groupBoxBlackSide1.ResumeLayout(false);
            this.groupBoxBlackSide1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBoxBlackSide1;
        private System.Windows.Forms.RadioButton rBtnRight;
        private System.Windows.Forms.RadioButton rBtnCenter;
        private System.Windows.Forms.RadioButton rBtnLeft;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
