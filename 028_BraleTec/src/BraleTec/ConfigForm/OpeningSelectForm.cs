/*
 * Shows four radio buttons for choosing how objects are picked and remembers the last choice
 * between runs. On Load, ReadSetting checks the radio that matches the value stored under section
 * "其他", key "选择标识". SaveSetting writes the checked radio's value back under the same key. OK saves
 * and sets DialogResult, and FormClosed saves again, so every way of closing the form keeps the
 * current choice. Callers read the outcome through the four bool properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.DataModel;

namespace BraleTec.ConfigForm
{
    /// <summary>
    /// 选择所有穿板管线后，用于进入一级窗口的选择
    /// </summary>
    public  class OpeningSelectForm : Form
    {
        /// <summary>
        /// Created only in Selectform_Load. ReadSetting and SaveSetting use it without a null
        /// check, so calling them before Load would throw a NullReferenceException.
        /// </summary>
        private HVACUserSetting hVACUserSetting;

        /// <summary>
        /// 选择对象计算
        /// </summary>
        public bool IsSelectObjects
        {
            // Setting any of these properties to true unchecks the other radios, because all four
            // share the form as their container.
            get { return rdSelectObjects.Checked; }
            set { rdSelectObjects.Checked = value; }
        }
        /// <summary>
        /// 选择一个预留洞
        /// </summary>
        public bool IsSelectBox
        {
            get { return rdSelectBox.Checked; }
            set { rdSelectBox.Checked = value; }
        }

        /// <summary>
        /// 选择标高
        /// </summary>
        public bool IsSelectLevel
        {
            get { return rdSelectLevel.Checked; }
            set { rdSelectLevel.Checked = value; }
        }

        /// <summary>
        /// 选择整个项目
        /// </summary>
        public bool IsSelectProject
        {
            get { return rdSelectProject.Checked; }
            set { rdSelectProject.Checked = value; }
        }

        private IContainer components;
        private RadioButton rdSelectBox;
        private RadioButton rdSelectLevel;
        private RadioButton rdSelectProject;
        private Button btnOK;
        private Button btnCancel;
        private RadioButton rdSelectObjects;
        public OpeningSelectForm()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // On a modally shown form, setting DialogResult closes it, so FormClosed calls
            // SaveSetting a second time.
            DialogResult = DialogResult.OK;
            SaveSetting();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel does not undo the choice: FormClosed still saves whichever radio is checked.
            DialogResult = DialogResult.Cancel;
        }

        private void Selectform_KeyDown(object sender, KeyEventArgs e)
        {
            //esc结束
            try
            {
                // Escape reaches this handler even when a radio or button has focus, because
                // KeyPreview is set to true in InitializeComponent.
                Keys key = e.KeyCode;
                switch (key)
                {
                    case Keys.Escape:
                        Close();
                        break;
                }
            }
            catch
            {

            }
        }

        private void Selectform_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveSetting();
        }

        private void ReadSetting()
        {
            // Any stored value other than the four known ones falls through to the else branch and
            // selects object picking.
            string strSuspendedCeiling = hVACUserSetting.ReadValue("其他", "选择标识");
            if (strSuspendedCeiling.Equals("对象"))
            {
                rdSelectObjects.Checked = true;
            }
            else if (strSuspendedCeiling.Equals("一点"))
            {
                rdSelectBox.Checked = true;
            }
            else if (strSuspendedCeiling.Equals("标高"))
            {
                rdSelectLevel.Checked = true;
            }
            else if (strSuspendedCeiling.Equals("整个项目"))
            {
                rdSelectProject.Checked = true;
            }
            else//默认为选中对象
            {
                rdSelectObjects.Checked = true;
            }
        }

        private void SaveSetting()
        {
            if (rdSelectObjects.Checked)
            {
                hVACUserSetting.WriteValue("其他", "选择标识", "对象");
            }
            else if (rdSelectBox.Checked)
            {
                hVACUserSetting.WriteValue("其他", "选择标识", "一点");
            }
            else if (rdSelectLevel.Checked)
            {
                hVACUserSetting.WriteValue("其他", "选择标识", "标高");
            }
            else if (rdSelectProject.Checked)
            {
                hVACUserSetting.WriteValue("其他", "选择标识", "整个项目");
            }
            else
            {
                hVACUserSetting.WriteValue("其他", "选择标识", "对象");
            }
        }

        private void Selectform_Load(object sender, EventArgs e)
        {
            // Load runs before the form is shown, so the stored choice overrides any value the
            // caller set through the properties before showing it.
            hVACUserSetting = new HVACUserSetting();
            ReadSetting();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OpeningSelectForm));
            this.rdSelectBox = new System.Windows.Forms.RadioButton();
            this.rdSelectLevel = new System.Windows.Forms.RadioButton();
            this.rdSelectProject = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.rdSelectObjects = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // rdSelectBox
            // 
            this.rdSelectBox.AutoSize = true;
            this.rdSelectBox.Location = new System.Drawing.Point(88, 21);
            this.rdSelectBox.Name = "rdSelectBox";
            this.rdSelectBox.Size = new System.Drawing.Size(47, 16);
            this.rdSelectBox.TabIndex = 0;
            this.rdSelectBox.TabStop = true;
            this.rdSelectBox.Text = "一点";
            this.rdSelectBox.UseVisualStyleBackColor = true;
            // 
            // rdSelectLevel
            // 
            this.rdSelectLevel.AutoSize = true;
            this.rdSelectLevel.Location = new System.Drawing.Point(143, 21);
            this.rdSelectLevel.Name = "rdSelectLevel";
            this.rdSelectLevel.Size = new System.Drawing.Size(59, 16);
            this.rdSelectLevel.TabIndex = 1;
            this.rdSelectLevel.TabStop = true;
            this.rdSelectLevel.Text = "标高层";
            this.rdSelectLevel.UseVisualStyleBackColor = true;
            // 
            // rdSelectProject
            // 
            this.rdSelectProject.AutoSize = true;
            this.rdSelectProject.Location = new System.Drawing.Point(213, 21);
            this.rdSelectProject.Name = "rdSelectProject";
            this.rdSelectProject.Size = new System.Drawing.Size(71, 16);
            this.rdSelectProject.TabIndex = 2;
            this.rdSelectProject.TabStop = true;
            this.rdSelectProject.Text = "整个项目";
            this.rdSelectProject.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(45, 58);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(165, 58);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // rdSelectObjects
            // 
            this.rdSelectObjects.AutoSize = true;
            this.rdSelectObjects.Location = new System.Drawing.Point(11, 21);
            this.rdSelectObjects.Name = "rdSelectObjects";
            this.rdSelectObjects.Size = new System.Drawing.Size(71, 16);
            this.rdSelectObjects.TabIndex = 5;
            this.rdSelectObjects.TabStop = true;
            this.rdSelectObjects.Text = "选择对象";
            this.rdSelectObjects.UseVisualStyleBackColor = true;
            // 
            // OpeningSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(295, 96);
            this.Controls.Add(this.rdSelectObjects);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.rdSelectProject);
            this.Controls.Add(this.rdSelectLevel);
            this.Controls.Add(this.rdSelectBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpeningSelectForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择方式";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Selectform_FormClosed);
            this.Load += new System.EventHandler(this.Selectform_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Selectform_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
