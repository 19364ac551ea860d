using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel.Design;
using WelviVio.LIB;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 设置通头连接参数的窗口
    /// </summary>
    partial class SetTeeFittingForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为真；否则为假。</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetTeeFittingForm));
            this.HYGroupTeeStyle = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.BtnRevolveY = new System.Windows.Forms.Button();
            this.BtnRevolveX = new System.Windows.Forms.Button();
            this.HYGroupBoxRadioButton = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rbConnStyleC = new System.Windows.Forms.RadioButton();
            this.rbConnStyleD = new System.Windows.Forms.RadioButton();
            this.rbConnStyleB = new System.Windows.Forms.RadioButton();
            this.rbConnStyleA = new System.Windows.Forms.RadioButton();
            this.HYGroupBoxTeeStyle = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.LblDiameterRange = new System.Windows.Forms.Label();
            this.TbDiameterName = new WelviVio.Controls.HYTextBox();
            this.HYGroupTeeStyle.SuspendLayout();
            this.HYGroupBoxRadioButton.SuspendLayout();
            this.HYGroupBoxTeeStyle.SuspendLayout();
            this.SuspendLayout();
            // 
            // HYGroupTeeStyle
            // 
            this.HYGroupTeeStyle.Controls.Add(this.BtnRevolveY);
            this.HYGroupTeeStyle.Controls.Add(this.BtnRevolveX);
            this.HYGroupTeeStyle.Location = new System.Drawing.Point(4, 172);
            this.HYGroupTeeStyle.Name = "HYGroupTeeStyle";
            this.HYGroupTeeStyle.Size = new System.Drawing.Size(219, 125);
            this.HYGroupTeeStyle.TabIndex = 0;
            this.HYGroupTeeStyle.TabStop = false;
            this.HYGroupTeeStyle.Text = "通头样式";
            // 
            // BtnRevolveY
            // 
            this.BtnRevolveY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnRevolveY.Image = ((System.Drawing.Image)(resources.GetObject("BtnRevolveY.Image")));
            this.BtnRevolveY.Location = new System.Drawing.Point(112, 15);
            this.BtnRevolveY.Name = "BtnRevolveY";
            this.BtnRevolveY.Size = new System.Drawing.Size(100, 105);
            this.BtnRevolveY.TabIndex = 1;
            this.BtnRevolveY.UseVisualStyleBackColor = true;
            this.BtnRevolveY.Click += new System.EventHandler(this.GroupBoxButton_Click);
            this.BtnRevolveY.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BtnRevolveX_Mouse_Double);
            // 
            // BtnRevolveX
            // 
            this.BtnRevolveX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnRevolveX.Image = ((System.Drawing.Image)(resources.GetObject("BtnRevolveX.Image")));
            this.BtnRevolveX.Location = new System.Drawing.Point(6, 15);
            this.BtnRevolveX.Name = "BtnRevolveX";
            this.BtnRevolveX.Size = new System.Drawing.Size(100, 105);
            this.BtnRevolveX.TabIndex = 0;
            this.BtnRevolveX.UseVisualStyleBackColor = true;
            this.BtnRevolveX.Click += new System.EventHandler(this.GroupBoxButton_Click);
            this.BtnRevolveX.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BtnRevolveX_Mouse_Double);
            // 
            // HYGroupBoxRadioButton
            // 
            this.HYGroupBoxRadioButton.Controls.Add(this.rbConnStyleC);
            this.HYGroupBoxRadioButton.Controls.Add(this.rbConnStyleD);
            this.HYGroupBoxRadioButton.Controls.Add(this.rbConnStyleB);
            this.HYGroupBoxRadioButton.Controls.Add(this.rbConnStyleA);
            this.HYGroupBoxRadioButton.Location = new System.Drawing.Point(4, 5);
            this.HYGroupBoxRadioButton.Name = "HYGroupBoxRadioButton";
            this.HYGroupBoxRadioButton.Size = new System.Drawing.Size(219, 112);
            this.HYGroupBoxRadioButton.TabIndex = 3;
            this.HYGroupBoxRadioButton.TabStop = false;
            this.HYGroupBoxRadioButton.Text = "定位方式";
            // 
            // rbConnStyleC
            // 
            this.rbConnStyleC.AutoSize = true;
            this.rbConnStyleC.Location = new System.Drawing.Point(8, 20);
            this.rbConnStyleC.Name = "rbConnStyleC";
            this.rbConnStyleC.Size = new System.Drawing.Size(143, 16);
            this.rbConnStyleC.TabIndex = 3;
            this.rbConnStyleC.TabStop = true;
            this.rbConnStyleC.Text = "左下对齐（风管右→左）";
            this.rbConnStyleC.UseVisualStyleBackColor = true;
            this.rbConnStyleC.CheckedChanged += new System.EventHandler(this.rbConnStyleC_CheckedChanged);
            // 
            // rbConnStyleD
            // 
            this.rbConnStyleD.AutoSize = true;
            this.rbConnStyleD.Location = new System.Drawing.Point(8, 89);
            this.rbConnStyleD.Name = "rbConnStyleD";
            this.rbConnStyleD.Size = new System.Drawing.Size(191, 16);
            this.rbConnStyleD.TabIndex = 2;
            this.rbConnStyleD.TabStop = true;
            this.rbConnStyleD.Text = "左下对齐（风管下→用户上选）";
            this.rbConnStyleD.UseVisualStyleBackColor = true;
            // 
            // rbConnStyleB
            // 
            this.rbConnStyleB.AutoSize = true;
            this.rbConnStyleB.Location = new System.Drawing.Point(8, 66);
            this.rbConnStyleB.Name = "rbConnStyleB";
            this.rbConnStyleB.Size = new System.Drawing.Size(143, 16);
            this.rbConnStyleB.TabIndex = 1;
            this.rbConnStyleB.TabStop = true;
            this.rbConnStyleB.Text = "居中对齐（风管左→右）";
            this.rbConnStyleB.UseVisualStyleBackColor = true;
            // 
            // rbConnStyleA
            // 
            this.rbConnStyleA.AutoSize = true;
            this.rbConnStyleA.Location = new System.Drawing.Point(8, 43);
            this.rbConnStyleA.Name = "rbConnStyleA";
            this.rbConnStyleA.Size = new System.Drawing.Size(143, 16);
            this.rbConnStyleA.TabIndex = 0;
            this.rbConnStyleA.TabStop = true;
            this.rbConnStyleA.Text = "居中对齐（风管中上）";
            this.rbConnStyleA.UseVisualStyleBackColor = true;
            // 
            // HYGroupBoxTeeStyle
            // 
            this.HYGroupBoxTeeStyle.Controls.Add(this.TbDiameterName);
            this.HYGroupBoxTeeStyle.Controls.Add(this.LblDiameterRange);
            this.HYGroupBoxTeeStyle.Location = new System.Drawing.Point(4, 123);
            this.HYGroupBoxTeeStyle.Name = "HYGroupBoxTeeStyle";
            this.HYGroupBoxTeeStyle.Size = new System.Drawing.Size(219, 43);
            this.HYGroupBoxTeeStyle.TabIndex = 4;
            this.HYGroupBoxTeeStyle.TabStop = false;
            this.HYGroupBoxTeeStyle.Text = "通头规格(直径,单位mm)";
            // 
            // LblDiameterRange
            // 
            this.LblDiameterRange.AutoSize = true;
            this.LblDiameterRange.Location = new System.Drawing.Point(8, 21);
            this.LblDiameterRange.Name = "LblDiameterRange";
            this.LblDiameterRange.Size = new System.Drawing.Size(89, 12);
            this.LblDiameterRange.TabIndex = 0;
            this.LblDiameterRange.Text = "通头直径不受限";
            // 
            // TbDiameterName
            // 
            this.TbDiameterName.Efficacious = -1;
            this.TbDiameterName.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.TbDiameterName.IsEmpty = true;
            this.TbDiameterName.IsInputMinus = true;
            this.TbDiameterName.IsInputPlus = false;
            this.TbDiameterName.IsInt = WelviVio.Controls.NumberType.Int;
            this.TbDiameterName.IsNumber = WelviVio.Controls.InputSelection.Natural;
            this.TbDiameterName.IsPositive = WelviVio.Controls.SymbolSelect.Underlying;
            this.TbDiameterName.IsRecord = false;
            this.TbDiameterName.IsRemoveZero = false;
            this.TbDiameterName.Location = new System.Drawing.Point(99, 16);
            this.TbDiameterName.Name = "TbDiameterName";
            this.TbDiameterName.Prefix = "";
            this.TbDiameterName.Size = new System.Drawing.Size(100, 21);
            this.TbDiameterName.TabIndex = 1;
            this.TbDiameterName.TextChanged += new System.EventHandler(this.TbDiameterName_TextChanged);
            this.TbDiameterName.Validating += new System.ComponentModel.CancelEventHandler(this.TbDiameterName_Validating);
            // 
            // SetTeeFittingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(228, 308);
            this.Controls.Add(this.HYGroupBoxTeeStyle);
            this.Controls.Add(this.HYGroupBoxRadioButton);
            this.Controls.Add(this.HYGroupTeeStyle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HVACSetTeeFitting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "设置四通连接参数";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HVACSetTeeFitting_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HVAC_FormClosed);
            this.Load += new System.EventHandler(this.HVACSetTeeFitting_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HVACSetTeeFittingForm_KeyDown);
            this.Leave += new System.EventHandler(this.HVACSetTeeFitting_Leave);
            this.MouseLeave += new System.EventHandler(this.HVACSetTeeFitting_MouseLeave);
            this.HYGroupTeeStyle.ResumeLayout(false);
            this.HYGroupBoxRadioButton.ResumeLayout(false);
            this.HYGroupBoxRadioButton.PerformLayout();
            this.HYGroupBoxTeeStyle.ResumeLayout(false);
            this.HYGroupBoxTeeStyle.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private LIB.HYControls.HYGroupBoxBlackSide HYGroupTeeStyle;
        private System.Windows.Forms.Button BtnRevolveY;
        private System.Windows.Forms.Button BtnRevolveX;
        private LIB.HYControls.HYGroupBoxBlackSide HYGroupBoxRadioButton;
        private System.Windows.Forms.RadioButton rbConnStyleD;
        private System.Windows.Forms.RadioButton rbConnStyleB;
        private System.Windows.Forms.RadioButton rbConnStyleA;
        private System.Windows.Forms.RadioButton rbConnStyleC;
        private LIB.HYControls.HYGroupBoxBlackSide HYGroupBoxTeeStyle;
        private WelviVio.Controls.HYTextBox TbDiameterName;
        private System.Windows.Forms.Label LblDiameterRange;
    }
}
