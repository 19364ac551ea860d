/*
 * Dialog that asks for one distance value before radiator window lines are drawn. On load the text
 * box is filled from the saved user setting, replacing the designer default of 600. On confirm the
 * trimmed text must parse as a double. The result is then copied into layWindowParameter for the
 * caller and written back to the setting, so the next opening shows it. Invalid text leaves the
 * dialog open with no message.
 */
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 绘制门窗线图表单
    /// </summary>
    public class LayRadiatorWindowForms : Form
    {
        /// <summary>
        /// Own settings instance, used both to read the remembered distance on load and to save it
        /// on confirm.
        /// </summary>
        HVACUserSetting userSetting = new HVACUserSetting();

        /// <summary>
        /// 获取门窗线图参数数据
        /// </summary>
        public LayWindowParameter layWindowParameter = new LayWindowParameter();

        private IContainer components;
        private Button buttonSelectAdd;
        private Button buttonSelectRemove;
        private Label label1;
        private HYTextBox textBoxDistance;

        /// <summary>
        /// 初始化
        /// </summary>
        public LayRadiatorWindowForms()
        {
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public LayRadiatorWindowForms(DataModel.UserSetting userSetting)
        {
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
        }

        /// <summary>
        /// 初始化界面信息
        /// </summary>
        private void LayRadiatorWindowForms_Load(object sender, EventArgs e)
        {
            InitializeUI();
        }

        /// <summary>
        /// 保存界面输入项记录
        /// </summary>
        private void SetUserSettingValue()
        {
            this.userSetting.WriteRadiatorText(this.textBoxDistance.Text.Trim());
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitializeUI()
        {
            this.textBoxDistance.Text = this.userSetting.GetRadiatorText();
        }

        /// <summary>
        /// 确认
        /// </summary>
        private void ok_Click(object sender, EventArgs e)
        {
            double distance;
            // Both the confirm and cancel buttons carry DialogResult.Cancel, which WinForms
            // assigns to the form before this handler runs, so every path here must overwrite it:
            // None keeps the dialog open when the text does not parse as a double.
            if (!double.TryParse(this.textBoxDistance.Text.Trim(), out distance))
            {
                this.DialogResult = DialogResult.None;
                return;
            }
            this.layWindowParameter.Distance = distance;

            // Saved only after a successful parse, so unparsable text is never remembered.
            SetUserSettingValue();
            this.DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 取消
        /// </summary>
        private void cance_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayRadiatorWindowForms));
            this.buttonSelectAdd = new System.Windows.Forms.Button();
            this.buttonSelectRemove = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxDistance = new WelviVio.Controls.HYTextBox();
            this.SuspendLayout();
            // 
            // buttonSelectAdd
            // 
            this.buttonSelectAdd.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonSelectAdd.Location = new System.Drawing.Point(157, 91);
            this.buttonSelectAdd.Name = "buttonSelectAdd";
            this.buttonSelectAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonSelectAdd.TabIndex = 10;
            this.buttonSelectAdd.Text = "取消";
            this.buttonSelectAdd.UseVisualStyleBackColor = true;
            this.buttonSelectAdd.Click += new System.EventHandler(this.cance_Click);
            // 
            // buttonSelectRemove
            // 
            this.buttonSelectRemove.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonSelectRemove.Location = new System.Drawing.Point(76, 91);
            this.buttonSelectRemove.Name = "buttonSelectRemove";
            this.buttonSelectRemove.Size = new System.Drawing.Size(75, 23);
            this.buttonSelectRemove.TabIndex = 9;
            this.buttonSelectRemove.Text = "确认";
            this.buttonSelectRemove.UseVisualStyleBackColor = true;
            this.buttonSelectRemove.Click += new System.EventHandler(this.ok_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 43);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 11;
            this.label1.Text = "绘制线图距离：";
            // 
            // textBoxDistance
            // 
            this.textBoxDistance.Efficacious = -1;
            this.textBoxDistance.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.textBoxDistance.IsEmpty = true;
            this.textBoxDistance.IsInputMinus = true;
            this.textBoxDistance.IsInputPlus = false;
            this.textBoxDistance.IsInt = WelviVio.Controls.NumberType.doubles;
            this.textBoxDistance.IsNumber = WelviVio.Controls.InputSelection.character;
            this.textBoxDistance.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.textBoxDistance.IsRecord = false;
            this.textBoxDistance.IsRemoveZero = false;
            this.textBoxDistance.Location = new System.Drawing.Point(107, 40);
            this.textBoxDistance.Name = "textBoxDistance";
            this.textBoxDistance.Prefix = null;
            this.textBoxDistance.Size = new System.Drawing.Size(100, 21);
            this.textBoxDistance.TabIndex = 13;
            this.textBoxDistance.Text = "600";
            // 
            // LayRadiatorWindowForms
            // 
            this.AcceptButton = this.buttonSelectRemove;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(257, 135);
            this.Controls.Add(this.textBoxDistance);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonSelectAdd);
            this.Controls.Add(this.buttonSelectRemove);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayRadiatorWindowForms";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "绘制散热器门窗线图";
            this.Load += new System.EventHandler(this.LayRadiatorWindowForms_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
