using WelviVio.Controls;
using WelviVio.LIB.HYControls;

namespace WelviVio.HVAC
{
    partial class LaySprinklersMidForm
    {
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LaySprinklersMidForm));
            this.groupBoxParameter = new HYGroupBoxBlackSide();
            this.pictureBoxSketch = new System.Windows.Forms.PictureBox();
            this.lblBottomDistance = new System.Windows.Forms.Label();
            this.txtBottomDistance = new HYTextBox();
            this.txtColCount = new HYTextBox();
            this.txtTopDistance = new HYTextBox();
            this.lblTopDistance = new System.Windows.Forms.Label();
            this.txtRightDistance = new HYTextBox();
            this.lblRowCount = new System.Windows.Forms.Label();
            this.lblRightDistance = new System.Windows.Forms.Label();
            this.txtLeftDistance = new HYTextBox();
            this.txtRowCount = new HYTextBox();
            this.lblColCount = new System.Windows.Forms.Label();
            this.lblLeftDistance = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBoxParameter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSketch)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxParameter
            // 
            this.groupBoxParameter.Controls.Add(this.pictureBoxSketch);
            this.groupBoxParameter.Controls.Add(this.lblBottomDistance);
            this.groupBoxParameter.Controls.Add(this.txtBottomDistance);
            this.groupBoxParameter.Controls.Add(this.txtColCount);
            this.groupBoxParameter.Controls.Add(this.txtTopDistance);
            this.groupBoxParameter.Controls.Add(this.lblTopDistance);
            this.groupBoxParameter.Controls.Add(this.txtRightDistance);
            this.groupBoxParameter.Controls.Add(this.lblRowCount);
            this.groupBoxParameter.Controls.Add(this.lblRightDistance);
            this.groupBoxParameter.Controls.Add(this.txtLeftDistance);
            this.groupBoxParameter.Controls.Add(this.txtRowCount);
            this.groupBoxParameter.Controls.Add(this.lblColCount);
            this.groupBoxParameter.Controls.Add(this.lblLeftDistance);
            this.groupBoxParameter.Location = new System.Drawing.Point(6, 8);
            this.groupBoxParameter.Name = "groupBoxParameter";
            this.groupBoxParameter.Size = new System.Drawing.Size(328, 182);
            this.groupBoxParameter.TabIndex = 0;
            this.groupBoxParameter.TabStop = false;
            this.groupBoxParameter.Text = "布置中间层喷头";
            // 
            // pictureBoxSketch
            // 
            this.pictureBoxSketch.Image = global::WelviVio.HVAC.Properties.Resources.LaySprinklersMid;
            this.pictureBoxSketch.Location = new System.Drawing.Point(6, 20);
            this.pictureBoxSketch.Name = "pictureBoxSketch";
            this.pictureBoxSketch.Size = new System.Drawing.Size(150, 150);
            this.pictureBoxSketch.TabIndex = 18;
            this.pictureBoxSketch.TabStop = false;
            // 
            // lblBottomDistance
            // 
            this.lblBottomDistance.AutoSize = true;
            this.lblBottomDistance.BackColor = System.Drawing.Color.Transparent;
            this.lblBottomDistance.Location = new System.Drawing.Point(164, 149);
            this.lblBottomDistance.Name = "lblBottomDistance";
            this.lblBottomDistance.Size = new System.Drawing.Size(77, 12);
            this.lblBottomDistance.TabIndex = 11;
            this.lblBottomDistance.Text = "距下边距离：";
            // 
            // txtBottomDistance
            // 
            this.txtBottomDistance.Efficacious = -1;
            this.txtBottomDistance.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtBottomDistance.IsEmpty = false;
            this.txtBottomDistance.IsInt = NumberType.doubles;
            this.txtBottomDistance.IsNumber = InputSelection.number;
            this.txtBottomDistance.IsPositive = SymbolSelect.positive;
            this.txtBottomDistance.IsRemoveZero = true;
            this.txtBottomDistance.Location = new System.Drawing.Point(244, 146);
            this.txtBottomDistance.MostValue = new MostValue(0D, 0D);
            this.txtBottomDistance.Name = "txtBottomDistance";
            this.txtBottomDistance.Prefix = "";
            this.txtBottomDistance.Size = new System.Drawing.Size(76, 21);
            this.txtBottomDistance.TabIndex = 13;
            this.txtBottomDistance.Text = "0";
            // 
            // txtColCount
            // 
            this.txtColCount.Efficacious = -1;
            this.txtColCount.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtColCount.IsEmpty = false;
            this.txtColCount.IsInt = NumberType.integer;
            this.txtColCount.IsNumber = InputSelection.number;
            this.txtColCount.IsPositive = SymbolSelect.positive;
            this.txtColCount.IsRemoveZero = true;
            this.txtColCount.Location = new System.Drawing.Point(244, 44);
            this.txtColCount.MostValue = new MostValue(1D, 100D);
            this.txtColCount.Name = "txtColCount";
            this.txtColCount.Prefix = "";
            this.txtColCount.Size = new System.Drawing.Size(76, 21);
            this.txtColCount.TabIndex = 1;
            this.txtColCount.Text = "1";
            // 
            // txtTopDistance
            // 
            this.txtTopDistance.Efficacious = -1;
            this.txtTopDistance.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtTopDistance.IsEmpty = false;
            this.txtTopDistance.IsInt = NumberType.doubles;
            this.txtTopDistance.IsNumber = InputSelection.number;
            this.txtTopDistance.IsPositive = SymbolSelect.positive;
            this.txtTopDistance.IsRemoveZero = true;
            this.txtTopDistance.Location = new System.Drawing.Point(244, 122);
            this.txtTopDistance.MostValue = new MostValue(0D, 0D);
            this.txtTopDistance.Name = "txtTopDistance";
            this.txtTopDistance.Prefix = "";
            this.txtTopDistance.Size = new System.Drawing.Size(76, 21);
            this.txtTopDistance.TabIndex = 12;
            this.txtTopDistance.Text = "0";
            // 
            // lblTopDistance
            // 
            this.lblTopDistance.AutoSize = true;
            this.lblTopDistance.BackColor = System.Drawing.Color.Transparent;
            this.lblTopDistance.Location = new System.Drawing.Point(164, 122);
            this.lblTopDistance.Name = "lblTopDistance";
            this.lblTopDistance.Size = new System.Drawing.Size(77, 12);
            this.lblTopDistance.TabIndex = 10;
            this.lblTopDistance.Text = "距上边距离：";
            // 
            // txtRightDistance
            // 
            this.txtRightDistance.Efficacious = -1;
            this.txtRightDistance.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtRightDistance.IsEmpty = false;
            this.txtRightDistance.IsInt = NumberType.doubles;
            this.txtRightDistance.IsNumber = InputSelection.number;
            this.txtRightDistance.IsPositive = SymbolSelect.positive;
            this.txtRightDistance.IsRemoveZero = true;
            this.txtRightDistance.Location = new System.Drawing.Point(244, 95);
            this.txtRightDistance.MostValue = new MostValue(0D, 0D);
            this.txtRightDistance.Name = "txtRightDistance";
            this.txtRightDistance.Prefix = "";
            this.txtRightDistance.Size = new System.Drawing.Size(76, 21);
            this.txtRightDistance.TabIndex = 15;
            this.txtRightDistance.Text = "0";
            // 
            // lblRowCount
            // 
            this.lblRowCount.AutoSize = true;
            this.lblRowCount.BackColor = System.Drawing.Color.Transparent;
            this.lblRowCount.Location = new System.Drawing.Point(176, 20);
            this.lblRowCount.Name = "lblRowCount";
            this.lblRowCount.Size = new System.Drawing.Size(65, 12);
            this.lblRowCount.TabIndex = 0;
            this.lblRowCount.Text = "行数：";
            // 
            // lblRightDistance
            // 
            this.lblRightDistance.AutoSize = true;
            this.lblRightDistance.BackColor = System.Drawing.Color.Transparent;
            this.lblRightDistance.Location = new System.Drawing.Point(164, 95);
            this.lblRightDistance.Name = "lblRightDistance";
            this.lblRightDistance.Size = new System.Drawing.Size(77, 12);
            this.lblRightDistance.TabIndex = 17;
            this.lblRightDistance.Text = "距右边距离：";
            // 
            // txtLeftDistance
            // 
            this.txtLeftDistance.Efficacious = -1;
            this.txtLeftDistance.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtLeftDistance.IsEmpty = false;
            this.txtLeftDistance.IsInt = NumberType.doubles;
            this.txtLeftDistance.IsNumber = InputSelection.number;
            this.txtLeftDistance.IsPositive = SymbolSelect.positive;
            this.txtLeftDistance.IsRemoveZero = true;
            this.txtLeftDistance.Location = new System.Drawing.Point(244, 68);
            this.txtLeftDistance.MostValue = new MostValue(0D, 0D);
            this.txtLeftDistance.Name = "txtLeftDistance";
            this.txtLeftDistance.Prefix = "";
            this.txtLeftDistance.Size = new System.Drawing.Size(76, 21);
            this.txtLeftDistance.TabIndex = 14;
            this.txtLeftDistance.Text = "0";
            // 
            // txtRowCount
            // 
            this.txtRowCount.Efficacious = -1;
            this.txtRowCount.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtRowCount.IsEmpty = false;
            this.txtRowCount.IsInt = NumberType.integer;
            this.txtRowCount.IsNumber = InputSelection.number;
            this.txtRowCount.IsPositive = SymbolSelect.positive;
            this.txtRowCount.IsRemoveZero = true;
            this.txtRowCount.Location = new System.Drawing.Point(244, 17);
            this.txtRowCount.MostValue = new MostValue(1D, 100D);
            this.txtRowCount.Name = "txtRowCount";
            this.txtRowCount.Prefix = "";
            this.txtRowCount.Size = new System.Drawing.Size(76, 21);
            this.txtRowCount.TabIndex = 0;
            this.txtRowCount.Text = "1";
            // 
            // lblColCount
            // 
            this.lblColCount.AutoSize = true;
            this.lblColCount.BackColor = System.Drawing.Color.Transparent;
            this.lblColCount.Location = new System.Drawing.Point(176, 44);
            this.lblColCount.Name = "lblColCount";
            this.lblColCount.Size = new System.Drawing.Size(65, 12);
            this.lblColCount.TabIndex = 0;
            this.lblColCount.Text = "列数：";
            // 
            // lblLeftDistance
            // 
            this.lblLeftDistance.AutoSize = true;
            this.lblLeftDistance.BackColor = System.Drawing.Color.Transparent;
            this.lblLeftDistance.Location = new System.Drawing.Point(164, 68);
            this.lblLeftDistance.Name = "lblLeftDistance";
            this.lblLeftDistance.Size = new System.Drawing.Size(77, 12);
            this.lblLeftDistance.TabIndex = 16;
            this.lblLeftDistance.Text = "距左边距离：";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(178, 199);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(259, 199);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // LaySprinklersMidForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(339, 234);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBoxParameter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LaySprinklersMidForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "布置中间层喷头";
            this.Load += new System.EventHandler(this.LaySprinklersMidForm_Load);
            this.groupBoxParameter.ResumeLayout(false);
            this.groupBoxParameter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSketch)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBoxParameter;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private HYTextBox txtColCount;
        private System.Windows.Forms.Label lblColCount;
        private System.Windows.Forms.Label lblRowCount;
        private HYTextBox txtRowCount;
        private HYTextBox txtBottomDistance;
        private HYTextBox txtRightDistance;
        private HYTextBox txtLeftDistance;
        private HYTextBox txtTopDistance;
        private System.Windows.Forms.Label lblLeftDistance;
        private System.Windows.Forms.Label lblBottomDistance;
        private System.Windows.Forms.Label lblRightDistance;
        private System.Windows.Forms.Label lblTopDistance;
        private System.Windows.Forms.PictureBox pictureBoxSketch;
    }
}
