/*
 * Shows a small dialog where the user picks one of four hydrant kinds and a pick-or-define style.
 * Both choices are restored from HVACUserSetting on load and written back on OK. The four kind
 * buttons sit in two group boxes, so the Select helpers clear the buttons in the other box by hand
 * to keep one kind checked across both. After OK the caller reads fireHdType and BePickStyle().
 */
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using PU6ef3QPUnPwE1C0FA4;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    public class FireHydrantTypeForm : Form
    {
        /// <summary>
        /// Holds the string KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9 returns for 3170, 3176, 3182 or 3188. It
        /// starts as the 3170 value and only btnOK_Click changes it.
        /// </summary>
        public string fireHdType;

        /// <summary>
        /// Settings store, read in the Load handler and written in btnOK_Click.
        /// </summary>
        private HVACUserSetting m_userSetting;

        private IContainer components;

        private Button btnOK;

        private Button btnCancel;

        private RadioButton rbRed;

        private RadioButton rbYellow;

        private HYGroupBoxBlackSide gbStyle;

        private HYGroupBoxBlackSide gbType;

        private RadioButton rbWell;

        private RadioButton rbGround;

        private HYGroupBoxBlackSide gbSort;

        private RadioButton rbDefine;

        private RadioButton rbPick;

        public FireHydrantTypeForm()
        {
            fireHdType = KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(3170);
            m_userSetting = new HVACUserSetting();
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);
            base.Icon = Resource.WelviVioIcon;
        }

        /// <summary>
        /// Maps the checked kind button to its string: red to 3170, yellow to 3176, ground to 3182,
        /// well to 3188. If none is checked, fireHdType keeps its earlier value. The style is
        /// stored as the text of a bool, "True" or "False".
        /// </summary>
        private void btnOK_Click(object o, EventArgs s)
        {
            if (rbRed.Checked)
            {
                fireHdType = KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(3170);
            }
            else if (rbYellow.Checked)
            {
                fireHdType = KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(3176);
            }
            else if (rbGround.Checked)
            {
                fireHdType = KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(3182);
            }
            else if (rbWell.Checked)
            {
                fireHdType = KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(3188);
            }
            m_userSetting.WriteFireHDType(fireHdType);
            m_userSetting.WriteFireHDStyle(rbPick.Checked.ToString());
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Reads rbPick live, so after the dialog closes it gives the same style that btnOK_Click
        /// wrote.
        /// </summary>
        public bool BePickStyle()
        {
            if (rbPick.Checked)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// btnCancel also has DialogResult.Cancel set in InitializeComponent and is the form's
        /// CancelButton, so Escape ends the dialog the same way.
        /// </summary>
        private void btnCancel_Click(object o, EventArgs s)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void FireHydrantTypeForm_Load(object o, EventArgs s)
        {
            // A stored value matching none of the first three strings, including an empty or
            // unknown one, falls through to SelectWell.
            string fireHDTypeValue = m_userSetting.GetFireHDTypeValue();
            if (!(fireHDTypeValue == KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(3170)))
            {
                if (!(fireHDTypeValue == KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(3176)))
                {
                    if (!(fireHDTypeValue == KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(3182)))
                    {
                        SelectWell();
                    }
                    else
                    {
                        SelectGround();
                    }
                }
                else
                {
                    SelectYellow();
                }
            }
            else
            {
                SelectRed();
            }
            // Both style buttons are set explicitly, so one of them is checked whatever the stored
            // value.
            if (m_userSetting.GetFireHDStyleValue())
            {
                rbPick.Checked = true;
                rbDefine.Checked = false;
            }
            else
            {
                rbPick.Checked = false;
                rbDefine.Checked = true;
            }
        }

        private void SelectRed()
        {
            rbRed.Checked = true;
            rbYellow.Checked = false;
            rbWell.Checked = false;
            rbGround.Checked = false;
        }

        private void SelectYellow()
        {
            rbRed.Checked = false;
            rbYellow.Checked = true;
            rbWell.Checked = false;
            rbGround.Checked = false;
        }

        private void SelectGround()
        {
            rbRed.Checked = false;
            rbYellow.Checked = false;
            rbWell.Checked = false;
            rbGround.Checked = true;
        }

        private void SelectWell()
        {
            rbRed.Checked = false;
            rbYellow.Checked = false;
            rbWell.Checked = true;
            rbGround.Checked = false;
        }

        /// <summary>
        /// The Checked guard stops a loop. Each Select helper unchecks the other buttons, which
        /// raises their CheckedChanged, and those calls see Checked false and return.
        /// </summary>
        private void rbWell_CheckedChanged(object o, EventArgs s)
        {
            if (o is RadioButton radioButton && radioButton.Checked)
            {
                SelectWell();
            }
        }

        private void rbGround_CheckedChanged(object o, EventArgs s)
        {
            if (o is RadioButton radioButton && radioButton.Checked)
            {
                SelectGround();
            }
        }

        private void rbYellow_CheckedChanged(object o, EventArgs s)
        {
            if (o is RadioButton radioButton && radioButton.Checked)
            {
                SelectYellow();
            }
        }

        private void rbRed_CheckedChanged(object o, EventArgs s)
        {
            if (o is RadioButton radioButton && radioButton.Checked)
            {
                SelectRed();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Red and yellow sit in gbSort, ground and well in gbType. WinForms groups radio buttons
        /// only by container, hence the manual clearing in the Select helpers.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbStyle = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rbDefine = new System.Windows.Forms.RadioButton();
            this.rbPick = new System.Windows.Forms.RadioButton();
            this.gbType = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rbWell = new System.Windows.Forms.RadioButton();
            this.rbGround = new System.Windows.Forms.RadioButton();
            this.gbSort = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rbYellow = new System.Windows.Forms.RadioButton();
            this.rbRed = new System.Windows.Forms.RadioButton();
            this.gbStyle.SuspendLayout();
            this.gbType.SuspendLayout();
            this.gbSort.SuspendLayout();
            base.SuspendLayout();
            this.btnOK.Location = new System.Drawing.Point(8, 179);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(50, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(btnOK_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(67, 179);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(50, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(btnCancel_Click);
            this.gbStyle.Controls.Add(this.rbDefine);
            this.gbStyle.Controls.Add(this.rbPick);
            this.gbStyle.Location = new System.Drawing.Point(8, 3);
            this.gbStyle.Name = "gbStyle";
            this.gbStyle.Size = new System.Drawing.Size(109, 40);
            this.gbStyle.TabIndex = 4;
            this.gbStyle.TabStop = false;
            this.gbStyle.Text = "样式";
            this.rbDefine.AutoSize = true;
            this.rbDefine.Location = new System.Drawing.Point(60, 17);
            this.rbDefine.Name = "rbDefine";
            this.rbDefine.Size = new System.Drawing.Size(47, 16);
            this.rbDefine.TabIndex = 1;
            this.rbDefine.TabStop = true;
            this.rbDefine.Text = "自定";
            this.rbDefine.UseVisualStyleBackColor = true;
            this.rbPick.AutoSize = true;
            this.rbPick.Location = new System.Drawing.Point(7, 17);
            this.rbPick.Name = "rbPick";
            this.rbPick.Size = new System.Drawing.Size(47, 16);
            this.rbPick.TabIndex = 0;
            this.rbPick.TabStop = true;
            this.rbPick.Text = "拾取";
            this.rbPick.UseVisualStyleBackColor = true;
            this.gbType.Controls.Add(this.rbWell);
            this.gbType.Controls.Add(this.rbGround);
            this.gbType.Location = new System.Drawing.Point(8, 109);
            this.gbType.Name = "gbType";
            this.gbType.Size = new System.Drawing.Size(109, 67);
            this.gbType.TabIndex = 3;
            this.gbType.TabStop = false;
            this.gbType.Text = "类型";
            this.rbWell.AutoSize = true;
            this.rbWell.Location = new System.Drawing.Point(22, 42);
            this.rbWell.Name = "rbWell";
            this.rbWell.Size = new System.Drawing.Size(71, 16);
            this.rbWell.TabIndex = 1;
            this.rbWell.TabStop = true;
            this.rbWell.Text = "地下式消防";
            this.rbWell.UseVisualStyleBackColor = true;
            this.rbWell.CheckedChanged += new System.EventHandler(rbWell_CheckedChanged);
            this.rbGround.AutoSize = true;
            this.rbGround.Location = new System.Drawing.Point(22, 20);
            this.rbGround.Name = "rbGround";
            this.rbGround.Size = new System.Drawing.Size(71, 16);
            this.rbGround.TabIndex = 0;
            this.rbGround.TabStop = true;
            this.rbGround.Text = "地上式消防";
            this.rbGround.UseVisualStyleBackColor = true;
            this.rbGround.CheckedChanged += new System.EventHandler(rbGround_CheckedChanged);
            this.gbSort.Controls.Add(this.rbYellow);
            this.gbSort.Controls.Add(this.rbRed);
            this.gbSort.Location = new System.Drawing.Point(8, 44);
            this.gbSort.Name = "gbSort";
            this.gbSort.Size = new System.Drawing.Size(109, 61);
            this.gbSort.TabIndex = 2;
            this.gbSort.TabStop = false;
            this.gbSort.Text = "种类";
            this.rbYellow.AutoSize = true;
            this.rbYellow.Location = new System.Drawing.Point(22, 39);
            this.rbYellow.Name = "rbYellow";
            this.rbYellow.Size = new System.Drawing.Size(71, 16);
            this.rbYellow.TabIndex = 1;
            this.rbYellow.TabStop = true;
            this.rbYellow.Text = "上水消火栓";
            this.rbYellow.UseVisualStyleBackColor = true;
            this.rbYellow.CheckedChanged += new System.EventHandler(rbYellow_CheckedChanged);
            this.rbRed.AutoSize = true;
            this.rbRed.Location = new System.Drawing.Point(22, 17);
            this.rbRed.Name = "rbRed";
            this.rbRed.Size = new System.Drawing.Size(71, 16);
            this.rbRed.TabIndex = 0;
            this.rbRed.TabStop = true;
            this.rbRed.Text = "市政消火栓";
            this.rbRed.UseVisualStyleBackColor = true;
            this.rbRed.CheckedChanged += new System.EventHandler(rbRed_CheckedChanged);
            base.AcceptButton = this.btnOK;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new System.Drawing.Size(124, 208);
            base.Controls.Add(this.gbStyle);
            base.Controls.Add(this.gbType);
            base.Controls.Add(this.gbSort);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FireHydrantTypeForm";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "消火栓";
            base.Load += new System.EventHandler(FireHydrantTypeForm_Load);
            this.gbStyle.ResumeLayout(false);
            this.gbStyle.PerformLayout();
            this.gbType.ResumeLayout(false);
            this.gbType.PerformLayout();
            this.gbSort.ResumeLayout(false);
            this.gbSort.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
