/*
 * A dialog that collects a beam offset in millimetres and a connection angle, either one of 30,
 * 45, 60 or 90 degrees or a typed value, and hands them to the caller through the public offSet
 * and angle fields. Load restores the last values from the RoundBeam section of UserSetting. OK
 * checks the values with ConnectHelper.CheckOffSet against the point list given to the constructor
 * and then writes them back. The free-angle box is enabled only while its radio button is checked,
 * and the OK handler reads it only in that case. DialogResult OK is set only after the checks
 * pass, so a failed check keeps the dialog open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using System.Text.RegularExpressions;
using WelviVio.LIB;
using WelviVio.DataModel;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    public class PipeRoundBeamForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton rdo30;
        private System.Windows.Forms.RadioButton rdo45;
        private System.Windows.Forms.RadioButton rdo60;
        private System.Windows.Forms.RadioButton rdo90;
        private HYTextBox txtOffSet;
        private HYTextBox txtOffSet1;
        private RadioButton rdoANY;
        /// <summary>
        /// Read in Load and written in the OK handler under section RoundBeam, keys OffSet and
        /// Angle, so choices carry over between openings.
        /// </summary>
        WelviVio.DataModel.UserSetting mySetting = new WelviVio.DataModel.UserSetting();
        /// <summary>
        /// The offset as typed, in millimetres; it is converted to feet only for CheckOffSet.
        /// </summary>
        public double offSet = 0;
        /// <summary>
        /// Angle in radians, defaulting to 60 degrees (about 1.047); the caller reads it after the
        /// dialog closes with OK.
        /// </summary>
        public double angle = Math.PI * 60 / 180;
        /// <summary>
        /// Points passed to CheckOffSet; the parameterless constructor leaves this as an empty
        /// list.
        /// </summary>
        private IList<XYZ> xyzs = new List<XYZ>();

        #region 窗体初始化设置
        public PipeRoundBeamForm()
        {
            InitializeComponent();

            new HYProcessTools().ShowInTaskbarChange(this);
        }
        public PipeRoundBeamForm(IList<XYZ> xyzs)
        {
            InitializeComponent();

            new HYProcessTools().ShowInTaskbarChange(this);

            this.xyzs = xyzs;
        }
        #endregion

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // A free angle below 0.1 degrees is refused before anything else is parsed, and the
            // dialog stays open.
            if (txtOffSet1.Enabled && Convert.ToDouble(txtOffSet1.Text.Trim()) < 0.1)
            {
                System.Windows.Forms.MessageBox.Show(Resources.MessageHelper.OffSetCheck.toStr(), "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // The degree text saved under Angle. For a free angle it is the typed text, so Load
            // can match one of the four fixed values or fall back to the free option.
            string str = "60";
            try
            {
                offSet = Convert.ToDouble(txtOffSet.Text.Trim());
                if (rdo30.Checked)
                {
                    angle = Math.PI * 30 / 180;
                    str = "30";
                }
                else if (rdo45.Checked)
                {
                    angle = Math.PI * 45 / 180;
                    str = "45";
                }
                else if (rdo60.Checked)
                {
                    angle = Math.PI * 60 / 180;
                    str = "60";
                }
                else if (rdo90.Checked)
                {
                    angle = Math.PI * 90 / 180;
                    str = "90";
                }
                else if (rdoANY.Checked)
                {
                    // Converts degrees to radians, e.g. 22.5 becomes 22.5 * PI / 180 ≈ 0.3927.
                    angle = Convert.ToDouble(txtOffSet1.Text.Trim()) * Math.PI / 180;
                    str = txtOffSet1.Text.Trim();
                }

                // The offset is converted from millimetres to feet before the check. A failed
                // check returns without setting DialogResult, which keeps the dialog open.
                if (!Revit.ConnectHelper.CheckOffSet(this.xyzs, NumbericTools.mmToFeet(offSet), angle))
                {
                    MessageBox.Show("横梁尺寸必须小于等于立管才可以横梁连接！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
            }
            catch (Exception)
            {
                // A parse failure resets both values to 0 mm and 60 degrees and skips CheckOffSet.
                // The save below still goes ahead with str as it stood when the exception was
                // thrown.
                offSet = 0;
                angle = Math.PI * 60 / 180;
            }
            mySetting.WriteValue("RoundBeam", "OffSet", offSet.ToString());
            mySetting.WriteValue("RoundBeam", "Angle", str);

            // Setting DialogResult closes a modally shown form and returns OK to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void PipeRoundBeamForm_Load(object sender, EventArgs e)
        {
            txtOffSet.Text = mySetting.GetValue("RoundBeam", "OffSet");
            string strAngle = mySetting.GetValue("RoundBeam", "Angle");
            txtOffSet1.Text = strAngle;
            // Any saved value other than the four fixed angles, such as a typed 22.5, selects the
            // free-angle option, whose box already holds that text.
            switch (strAngle)
            {
                case "30":
                    rdo30.Checked = true;
                    break;
                case "45":
                    rdo45.Checked = true;
                    break;
                case "60":
                    rdo60.Checked = true;
                    break;
                case "90":
                    rdo90.Checked = true;
                    break;
                default:
                    rdoANY.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Keeps the free-angle box usable only while its option is selected; it starts disabled in
        /// InitializeComponent.
        /// </summary>
        private void rdoANY_CheckedChanged(object sender, EventArgs e)
        {
            if (rdoANY.Checked)
            {

                txtOffSet1.Enabled = true;
            }
            else
            {
                txtOffSet1.Enabled = false;
            }

        }

        /// <summary>
        /// 输入框的值限制为数字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtOffSet_Validated(object sender, EventArgs e)
        {
            // Accepts an optional leading minus, digits and at most one dot, e.g. -12.5; text such
            // as 1e3 fails, and focus returns to the box with its text selected.
            Regex r = new Regex(@"^\-?[0-9]*\.?[0-9]*$");
            if (!r.IsMatch(txtOffSet.Text))
            {
                BelbeTec.Show("请输入实数！");
                this.txtOffSet.Focus();
                this.txtOffSet.SelectAll();
                return;
            }
        }

        #region
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer-owned components only on an explicit Dispose call, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PipeRoundBeamForm));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.rdo30 = new System.Windows.Forms.RadioButton();
            this.rdo45 = new System.Windows.Forms.RadioButton();
            this.rdo60 = new System.Windows.Forms.RadioButton();
            this.rdo90 = new System.Windows.Forms.RadioButton();
            this.txtOffSet = new WelviVio.Controls.HYTextBox();
            this.txtOffSet1 = new WelviVio.Controls.HYTextBox();
            this.rdoANY = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(64, 117);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(145, 117);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "横梁偏移量";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(203, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "mm";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 39);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "角       度";
            // 
            // rdo30
            // 
            this.rdo30.AutoSize = true;
            this.rdo30.Location = new System.Drawing.Point(79, 39);
            this.rdo30.Name = "rdo30";
            this.rdo30.Size = new System.Drawing.Size(47, 16);
            this.rdo30.TabIndex = 4;
            this.rdo30.Text = "30°";
            this.rdo30.UseVisualStyleBackColor = true;
            // 
            // rdo45
            // 
            this.rdo45.AutoSize = true;
            this.rdo45.Location = new System.Drawing.Point(145, 39);
            this.rdo45.Name = "rdo45";
            this.rdo45.Size = new System.Drawing.Size(47, 16);
            this.rdo45.TabIndex = 4;
            this.rdo45.Text = "45°";
            this.rdo45.UseVisualStyleBackColor = true;
            // 
            // rdo60
            // 
            this.rdo60.AutoSize = true;
            this.rdo60.Checked = true;
            this.rdo60.Location = new System.Drawing.Point(79, 61);
            this.rdo60.Name = "rdo60";
            this.rdo60.Size = new System.Drawing.Size(47, 16);
            this.rdo60.TabIndex = 4;
            this.rdo60.TabStop = true;
            this.rdo60.Text = "60°";
            this.rdo60.UseVisualStyleBackColor = true;
            // 
            // rdo90
            // 
            this.rdo90.AutoSize = true;
            this.rdo90.Location = new System.Drawing.Point(145, 61);
            this.rdo90.Name = "rdo90";
            this.rdo90.Size = new System.Drawing.Size(47, 16);
            this.rdo90.TabIndex = 4;
            this.rdo90.Text = "90°";
            this.rdo90.UseVisualStyleBackColor = true;
            // 
            // txtOffSet
            // 
            this.txtOffSet.Efficacious = -1;
            this.txtOffSet.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtOffSet.IsEmpty = false;
            this.txtOffSet.IsInt = WelviVio.Controls.NumberType.Real;
            this.txtOffSet.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.txtOffSet.IsPositive = WelviVio.Controls.SymbolSelect.Default;
            this.txtOffSet.IsRemoveZero = true;
            this.txtOffSet.Location = new System.Drawing.Point(79, 11);
            this.txtOffSet.MostValue = new WelviVio.Controls.MostValue(0D, 0D);
            this.txtOffSet.Name = "txtOffSet";
            this.txtOffSet.Prefix = "";
            this.txtOffSet.Size = new System.Drawing.Size(119, 21);
            this.txtOffSet.TabIndex = 5;
            this.txtOffSet.Text = "0";
            this.txtOffSet.Validated += new System.EventHandler(this.txtOffSet_Validated);
            // 
            // txtOffSet1
            // 
            this.txtOffSet1.Efficacious = -1;
            this.txtOffSet1.Enabled = false;
            this.txtOffSet1.ForeColor = System.Drawing.Color.Black;
            this.txtOffSet1.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtOffSet1.IsEmpty = false;
            this.txtOffSet1.IsInt = WelviVio.Controls.NumberType.Real;
            this.txtOffSet1.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.txtOffSet1.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.txtOffSet1.IsRemoveZero = true;
            this.txtOffSet1.Location = new System.Drawing.Point(108, 83);
            this.txtOffSet1.MostValue = new WelviVio.Controls.MostValue(0D, 90D);
            this.txtOffSet1.Name = "txtOffSet1";
            this.txtOffSet1.Prefix = "";
            this.txtOffSet1.Size = new System.Drawing.Size(89, 21);
            this.txtOffSet1.TabIndex = 9;
            this.txtOffSet1.Text = "60";
            // 
            // rdoANY
            // 
            this.rdoANY.AutoSize = true;
            this.rdoANY.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rdoANY.Location = new System.Drawing.Point(15, 85);
            this.rdoANY.Name = "rdoANY";
            this.rdoANY.Size = new System.Drawing.Size(77, 16);
            this.rdoANY.TabIndex = 8;
            this.rdoANY.Text = "任意角度：";
            this.rdoANY.UseVisualStyleBackColor = true;
            this.rdoANY.CheckedChanged += new System.EventHandler(this.rdoANY_CheckedChanged);
            // 
            // PipeRoundBeamForm
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(239, 154);
            this.Controls.Add(this.txtOffSet1);
            this.Controls.Add(this.rdoANY);
            this.Controls.Add(this.txtOffSet);
            this.Controls.Add(this.rdo90);
            this.Controls.Add(this.rdo60);
            this.Controls.Add(this.rdo45);
            this.Controls.Add(this.rdo30);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PipeRoundBeamForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "横梁偏移量";
            this.Load += new System.EventHandler(this.PipeRoundBeamForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
