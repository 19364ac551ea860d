/*
 * Dialog that lets the user pick how openings are previewed (by bounding box, by level or for the
 * whole project) and remembers the choice in HVACUserSetting under one section and key. On load,
 * the stored value selects the matching radio button. Confirm, cancel and closing the form all
 * write the checked option back. The Is... properties let a caller read or set the buttons
 * directly.
 */
using System;
using System.Windows.Forms;
using WelviVio.DataModel;

namespace BraleTec.ConfigForm
{
    /// <summary>
    /// 洞口打开显示方式选择窗体
    /// </summary>
    public class OpeningSelectForm : Form
    {
        /// <summary>
        /// Created on load for reading and created again in RecordSelect, so writing works even if
        /// Load never ran.
        /// </summary>
        private HVACUserSetting userSetting;
        private string _strSelectModel;

        private System.ComponentModel.IContainer components = null;
        private RadioButton rb_SelectBox;
        private RadioButton rb_SelectLevel;
        private RadioButton rb_SelectAll;
        private Button btnConfirm;
        private Button btnCancel;

        public bool IsSelectBox
        {
            get { return this.rb_SelectBox.Checked; }
            set { this.rb_SelectBox.Checked = value; }
        }

        public bool IsSelectLevel
        {
            get { return this.rb_SelectLevel.Checked; }
            set { this.rb_SelectLevel.Checked = value; }
        }

        public bool IsSelectProject
        {
            get { return this.rb_SelectAll.Checked; }
            set { this.rb_SelectAll.Checked = value; }
        }

        public OpeningSelectForm(string strSelectModel)
        {
            this.InitializeComponent();
            _strSelectModel = strSelectModel;
        }

        /// <summary>
        /// Setting DialogResult closes a form shown with ShowDialog, which then raises FormClosed
        /// and records the choice a second time.
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.RecordSelect();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.RecordSelect();
        }

        private void OpeningSelectForm_Load(object sender, EventArgs e)
        {
            userSetting = new HVACUserSetting();
            ReadMemoryRecord();
        }

        /// <summary>
        /// KeyPreview is on, so Escape reaches the form whichever control has focus; Close on a
        /// modal form leaves DialogResult as Cancel.
        /// </summary>
        private void OpeningSelect_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                Keys key = e.KeyCode;
                switch (key)
                {
                    case Keys.Escape:
                        this.Close();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Maps the stored text to a button; any other stored value falls back to the bounding-box
        /// option.
        /// </summary>
        private void ReadMemoryRecord()
        {
            string strSelect = userSetting.ReadValue("洞口配置", "预览洞口方式");
            if (strSelect.Equals("边界框"))
            {
                this.rb_SelectBox.Checked = true;
            }
            else if (strSelect.Equals("标高"))
            {
                this.rb_SelectLevel.Checked = true;
            }
            else if (strSelect.Equals("全部"))
            {
                this.rb_SelectAll.Checked = true;
            }
            else
            {
                this.rb_SelectBox.Checked = true;
            }
        }

        /// <summary>
        /// Writes the text matching the checked button; with none checked it writes the
        /// bounding-box value, so the setting always holds one of the three values ReadMemoryRecord
        /// recognises.
        /// </summary>
        private void RecordSelect()
        {
            userSetting = new HVACUserSetting();
            if (this.rb_SelectBox.Checked)
            {
                userSetting.WriteValue("洞口配置", "预览洞口方式", "边界框");
            }
            else if (this.rb_SelectLevel.Checked)
            {
                userSetting.WriteValue("洞口配置", "预览洞口方式", "标高");
            }
            else if (this.rb_SelectAll.Checked)
            {
                userSetting.WriteValue("洞口配置", "预览洞口方式", "全部");
            }
            else
            {
                userSetting.WriteValue("洞口配置", "预览洞口方式", "边界框");
            }
        }

        private void OpeningSelectForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            RecordSelect();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpeningSelectForm));
            this.rb_SelectBox = new RadioButton();
            this.rb_SelectLevel = new RadioButton();
            this.rb_SelectAll = new RadioButton();
            this.btnConfirm = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // rb_SelectBox
            // 
            this.rb_SelectBox.AutoSize = true;
            this.rb_SelectBox.Location = new System.Drawing.Point(12, 21);
            this.rb_SelectBox.Name = "rb_SelectBox";
            this.rb_SelectBox.Size = new System.Drawing.Size(47, 16);
            this.rb_SelectBox.TabIndex = 0;
            this.rb_SelectBox.TabStop = true;
            this.rb_SelectBox.Text = "框选";
            this.rb_SelectBox.UseVisualStyleBackColor = true;
            // 
            // rb_SelectLevel
            // 
            this.rb_SelectLevel.AutoSize = true;
            this.rb_SelectLevel.Location = new System.Drawing.Point(101, 21);
            this.rb_SelectLevel.Name = "rb_SelectLevel";
            this.rb_SelectLevel.Size = new System.Drawing.Size(59, 16);
            this.rb_SelectLevel.TabIndex = 1;
            this.rb_SelectLevel.TabStop = true;
            this.rb_SelectLevel.Text = "标高";
            this.rb_SelectLevel.UseVisualStyleBackColor = true;
            // 
            // rb_SelectAll
            // 
            this.rb_SelectAll.AutoSize = true;
            this.rb_SelectAll.Location = new System.Drawing.Point(202, 21);
            this.rb_SelectAll.Name = "rb_SelectAll";
            this.rb_SelectAll.Size = new System.Drawing.Size(71, 16);
            this.rb_SelectAll.TabIndex = 2;
            this.rb_SelectAll.TabStop = true;
            this.rb_SelectAll.Text = "全部";
            this.rb_SelectAll.UseVisualStyleBackColor = true;
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(45, 58);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(75, 23);
            this.btnConfirm.TabIndex = 3;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new EventHandler(this.btnConfirm_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(165, 58);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // OpeningSelectForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(295, 96);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Controls.Add(this.rb_SelectAll);
            this.Controls.Add(this.rb_SelectLevel);
            this.Controls.Add(this.rb_SelectBox);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OpeningSelectForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "洞口显示方式";
            this.FormClosed += new FormClosedEventHandler(this.OpeningSelectForm_FormClosed);
            this.Load += new EventHandler(this.OpeningSelectForm_Load);
            this.KeyDown += new KeyEventHandler(this.OpeningSelect_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
