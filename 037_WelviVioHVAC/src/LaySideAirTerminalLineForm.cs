/*
 * Dialog collecting the settings for drawing side air terminals along a line. On load it restores
 * the previous choices from the string array kept by HVACUserSetting, falling back to defaults
 * when anything fails. On confirm it validates the distance, fills layParameter for the caller and
 * writes the choices back in the same array layout. The check box enables or disables the count
 * spinner both on load and whenever its state changes.
 */
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 绘制侧送风系统的参数
    /// </summary>
    public class LaySideAirTerminalLineForm : Form
    {
        /// <summary>
        /// 用户
        /// </summary>
        HVACUserSetting userSetting;

        /// <summary>
        /// 侧送风沿线绘制参数
        /// </summary>
        public LaySideParameter layParameter = new LaySideParameter();

        private IContainer components;
        private HYGroupBoxBlackSide groupBoxBasePointSet;
        private HYGroupBoxBlackSide groupBox1;
        private RadioButton radioButtonDOWNPoint;
        private RadioButton radioButtonUPPoint;
        private Label label1;
        private Label label4;
        private HYTextBox textBoxParameter1;
        private HYTextBox textBoxParameter4;
        private CheckBox checkBoxUpDown;
        private NumericUpDown numericUpDownGreater;
        private NumericUpDown numericUpDownEqual;
        private Button buttonSelectAdd;
        private Button buttonSelectRemove;

        /// <summary>
        /// 窗口初始化
        /// </summary>
        public LaySideAirTerminalLineForm(HVACUserSetting uSetting)
        {
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            // The caller's settings object supplies the remembered values on load and receives
            // them again on confirm.
            this.userSetting = uSetting;
        }

        private void this_Load(object sender, EventArgs e)
        {
            InitializeUI();
        }

        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitializeUI()
        {
            try
            {
                // Array slots used: 1 holds the distance, 3 is non-empty when the check box was
                // on, and 4 holds the spinner value; ok_Click writes the same layout.
                string[] arrStrings = this.userSetting.GetSideAirTerminalLayInfo();

                if (string.IsNullOrEmpty(arrStrings[1]))
                {
                    this.textBoxParameter1.Text = "300";
                }
                else
                {
                    // Round-trips through int, so stored text that is not an integer throws and
                    // falls to the catch block.
                    this.textBoxParameter1.Text = Convert.ToInt32(arrStrings[1]).ToString();
                }

                if (string.IsNullOrEmpty(arrStrings[3]) || arrStrings[3] == string.Empty)
                {
                    this.checkBoxUpDown.Checked = false;
                }
                else
                {
                    this.checkBoxUpDown.Checked = true;
                }

                if (string.IsNullOrEmpty(arrStrings[4]))
                {
                    this.numericUpDownGreater.Value = 1;
                }
                else
                {
                    // A stored value below the spinner Minimum of 1, such as 0, makes this
                    // assignment throw, and the defaults are used instead.
                    this.numericUpDownGreater.Value = Convert.ToInt32(arrStrings[4]);
                }

                if (this.checkBoxUpDown.Checked)
                {
                    this.numericUpDownGreater.Enabled = true;
                }
                else
                {
                    this.numericUpDownGreater.Enabled = false;
                }
            }
            catch (Exception)
            {
                // Any failure, including an array shorter than five entries, resets all three
                // controls; changing Checked raises CheckedChanged, which makes checkBox_Click
                // disable the spinner if it was enabled.
                this.textBoxParameter1.Text = "300";
                this.checkBoxUpDown.Checked = false;
                this.numericUpDownGreater.Value = 1;
            }
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Wired to CheckedChanged, so it runs for changes made in code as well as for clicks.
        /// </summary>
        private void checkBox_Click(object sender, EventArgs e)
        {
            if (this.checkBoxUpDown.Checked)
            {
                this.numericUpDownGreater.Enabled = true;
            }
            else
            {
                this.numericUpDownGreater.Enabled = false;
            }
        }

        private void ok_Click(object sender, EventArgs e)
        {
            this.layParameter.BeBasePoint = true;
            // Empty or non-integer text is rejected with a message and the dialog stays open.
            int distance;
            // The confirm button has no DialogResult, so returning without setting one keeps the
            // dialog open for correction.
            if (!int.TryParse(this.textBoxParameter1.Text, out distance))
            {
                BelbeTec.Show("绘制距离应该大于200mm，请重新输入后确认。");
                return;
            }
            this.layParameter.Distance = distance;
            // The distance must be strictly above 200: 200 is rejected, 201 is accepted.
            if (this.layParameter.Distance <= 200)
            {
                BelbeTec.Show("绘制距离应该大于200mm，请重新输入后确认。");
                return;
            }

            this.layParameter.SideDistance = 0;
            this.layParameter.BeNum = this.checkBoxUpDown.Checked;
            this.layParameter.UpDownValue = Convert.ToInt32(this.numericUpDownGreater.Value);
            string[] arrString = new string[5];
            arrString[0] = string.Empty;
            arrString[1] = this.layParameter.Distance.ToString();
            arrString[2] = string.Empty;
            // Only whether this slot is empty matters when reading back; any non-empty text
            // restores the check box as checked.
            arrString[3] = this.layParameter.BeNum ? "左右排" : string.Empty;
            arrString[4] = this.layParameter.UpDownValue.ToString();
            try
            {
                // A failed write is ignored and the dialog still closes with OK, so the drawing
                // parameters reach the caller even when they are not remembered.
                this.userSetting.WriteSideAirTerminalInfo(arrString);
            }
            catch (Exception)
            {
            }

            this.DialogResult = DialogResult.OK;
        }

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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxBasePointSet = new HYGroupBoxBlackSide();
            this.radioButtonDOWNPoint = new System.Windows.Forms.RadioButton();
            this.radioButtonUPPoint = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new HYGroupBoxBlackSide();
            this.numericUpDownGreater = new System.Windows.Forms.NumericUpDown();
            this.checkBoxUpDown = new System.Windows.Forms.CheckBox();
            this.textBoxParameter1 = new WelviVio.Controls.HYTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxParameter4 = new WelviVio.Controls.HYTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.numericUpDownEqual = new System.Windows.Forms.NumericUpDown();
            this.buttonSelectAdd = new System.Windows.Forms.Button();
            this.buttonSelectRemove = new System.Windows.Forms.Button();
            this.groupBoxBasePointSet.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGreater)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEqual)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxBasePointSet
            // 
            this.groupBoxBasePointSet.Controls.Add(this.radioButtonDOWNPoint);
            this.groupBoxBasePointSet.Controls.Add(this.radioButtonUPPoint);
            this.groupBoxBasePointSet.Location = new System.Drawing.Point(259, 73);
            this.groupBoxBasePointSet.Name = "groupBoxBasePointSet";
            this.groupBoxBasePointSet.Size = new System.Drawing.Size(202, 55);
            this.groupBoxBasePointSet.TabIndex = 0;
            this.groupBoxBasePointSet.TabStop = false;
            this.groupBoxBasePointSet.Text = "基点设置";
            // 
            // radioButtonDOWNPoint
            // 
            this.radioButtonDOWNPoint.AutoSize = true;
            this.radioButtonDOWNPoint.Location = new System.Drawing.Point(117, 23);
            this.radioButtonDOWNPoint.Name = "radioButtonDOWNPoint";
            this.radioButtonDOWNPoint.Size = new System.Drawing.Size(59, 16);
            this.radioButtonDOWNPoint.TabIndex = 1;
            this.radioButtonDOWNPoint.TabStop = true;
            this.radioButtonDOWNPoint.Text = "气流下";
            this.radioButtonDOWNPoint.UseVisualStyleBackColor = true;
            this.radioButtonDOWNPoint.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // radioButtonUPPoint
            // 
            this.radioButtonUPPoint.AutoSize = true;
            this.radioButtonUPPoint.Location = new System.Drawing.Point(27, 23);
            this.radioButtonUPPoint.Name = "radioButtonUPPoint";
            this.radioButtonUPPoint.Size = new System.Drawing.Size(71, 16);
            this.radioButtonUPPoint.TabIndex = 0;
            this.radioButtonUPPoint.TabStop = true;
            this.radioButtonUPPoint.Text = "风管边线";
            this.radioButtonUPPoint.UseVisualStyleBackColor = true;
            this.radioButtonUPPoint.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.numericUpDownGreater);
            this.groupBox1.Controls.Add(this.checkBoxUpDown);
            this.groupBox1.Controls.Add(this.textBoxParameter1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(202, 75);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "参数设置";
            // 
            // numericUpDownGreater
            // 
            this.numericUpDownGreater.Location = new System.Drawing.Point(95, 43);
            this.numericUpDownGreater.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownGreater.Name = "numericUpDownGreater";
            this.numericUpDownGreater.Size = new System.Drawing.Size(100, 21);
            this.numericUpDownGreater.TabIndex = 5;
            this.numericUpDownGreater.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // checkBoxUpDown
            // 
            this.checkBoxUpDown.AutoSize = true;
            this.checkBoxUpDown.Location = new System.Drawing.Point(14, 45);
            this.checkBoxUpDown.Name = "checkBoxUpDown";
            this.checkBoxUpDown.Size = new System.Drawing.Size(84, 16);
            this.checkBoxUpDown.TabIndex = 4;
            this.checkBoxUpDown.Text = "左右排大于";
            this.checkBoxUpDown.UseVisualStyleBackColor = true;
            this.checkBoxUpDown.CheckedChanged += new System.EventHandler(this.checkBox_Click);
            // 
            // textBoxParameter1
            // 
            this.textBoxParameter1.Efficacious = -1;
            this.textBoxParameter1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxParameter1.IsEmpty = true;
            this.textBoxParameter1.IsInputMinus = true;
            this.textBoxParameter1.IsInputPlus = false;
            this.textBoxParameter1.IsInt = WelviVio.Controls.NumberType.integer;
            this.textBoxParameter1.IsNumber = WelviVio.Controls.InputSelection.number;
            this.textBoxParameter1.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.textBoxParameter1.IsRecord = true;
            this.textBoxParameter1.IsRemoveZero = false;
            this.textBoxParameter1.Location = new System.Drawing.Point(95, 19);
            this.textBoxParameter1.Name = "textBoxParameter1";
            this.textBoxParameter1.Prefix = "";
            this.textBoxParameter1.Size = new System.Drawing.Size(100, 21);
            this.textBoxParameter1.TabIndex = 2;
            this.textBoxParameter1.Text = "300";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "绘制距离位移：";
            // 
            // textBoxParameter4
            // 
            this.textBoxParameter4.Efficacious = -1;
            this.textBoxParameter4.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.textBoxParameter4.IsEmpty = true;
            this.textBoxParameter4.IsInputMinus = true;
            this.textBoxParameter4.IsInputPlus = false;
            this.textBoxParameter4.IsInt = WelviVio.Controls.NumberType.integer;
            this.textBoxParameter4.IsNumber = WelviVio.Controls.InputSelection.number;
            this.textBoxParameter4.IsPositive = WelviVio.Controls.SymbolSelect.positive;
            this.textBoxParameter4.IsRecord = true;
            this.textBoxParameter4.IsRemoveZero = false;
            this.textBoxParameter4.Location = new System.Drawing.Point(343, 127);
            this.textBoxParameter4.Name = "textBoxParameter4";
            this.textBoxParameter4.Prefix = "";
            this.textBoxParameter4.Size = new System.Drawing.Size(100, 21);
            this.textBoxParameter4.TabIndex = 3;
            this.textBoxParameter4.Text = "";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(257, 131);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 1;
            this.label4.Text = "侧送风向左位移：";
            // 
            // numericUpDownEqual
            // 
            this.numericUpDownEqual.Location = new System.Drawing.Point(95, 75);
            this.numericUpDownEqual.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownEqual.Name = "numericUpDownEqual";
            this.numericUpDownEqual.Size = new System.Drawing.Size(100, 21);
            this.numericUpDownEqual.TabIndex = 5;
            this.numericUpDownEqual.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // buttonSelectAdd
            // 
            this.buttonSelectAdd.Location = new System.Drawing.Point(41, 96);
            this.buttonSelectAdd.Name = "buttonSelectAdd";
            this.buttonSelectAdd.Size = new System.Drawing.Size(65, 25);
            this.buttonSelectAdd.TabIndex = 2;
            this.buttonSelectAdd.Text = "确认";
            this.buttonSelectAdd.UseVisualStyleBackColor = true;
            this.buttonSelectAdd.Click += new System.EventHandler(this.ok_Click);
            // 
            // buttonSelectRemove
            // 
            this.buttonSelectRemove.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonSelectRemove.Location = new System.Drawing.Point(129, 96);
            this.buttonSelectRemove.Name = "buttonSelectRemove";
            this.buttonSelectRemove.Size = new System.Drawing.Size(65, 25);
            this.buttonSelectRemove.TabIndex = 3;
            this.buttonSelectRemove.Text = "取消";
            this.buttonSelectRemove.UseVisualStyleBackColor = true;
            this.buttonSelectRemove.Click += new System.EventHandler(this.cance_Click);
            // 
            // LaySideAirTerminalLineForm
            // 
            this.AcceptButton = this.buttonSelectAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonSelectRemove;
            this.ClientSize = new System.Drawing.Size(225, 128);
            this.Controls.Add(this.buttonSelectRemove);
            this.Controls.Add(this.buttonSelectAdd);
            this.Controls.Add(this.textBoxParameter4);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxBasePointSet);
            this.Controls.Add(this.label4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LaySideAirTerminalLineForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "侧送风系统绘制";
            this.Load += new System.EventHandler(this.this_Load);
            this.groupBoxBasePointSet.ResumeLayout(false);
            this.groupBoxBasePointSet.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGreater)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEqual)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
