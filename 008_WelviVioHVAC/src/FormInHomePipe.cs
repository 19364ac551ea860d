/*
 * Edits and saves settings for an in-home pipe dimension: a style choice, a content choice with a
 * free-text value, and a lead flag. The constructor loads saved settings into fromData, and
 * DataToForm puts them onto the controls. From then on, every control change calls FormToData,
 * which copies the whole form back into fromData and refreshes whether the text box can be edited.
 * fromData is written back through UserSetting when the form closes. A ControlInfoManager restores
 * the form's placement on load and stores it while the form is closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using VelbeNex.FormUtility;

namespace WelviVio.HVAC
{
    public class FormInHomePipe : Form
    {
        /// <summary>
        /// Shared state between the controls and the saved settings; FormToData sets DimStype and
        /// DimContent only to 1 or 2.
        /// </summary>
        public InHomePipeData fromData;

        private ControlInfoManager m_ControlInfoManager;

        private IContainer components;
        private HYGroupBoxBlackSide hyGroupBox_DimStyle;
        private RadioButton radioButton_Ordinary;
        private RadioButton radioButton_Direct;
        private RadioButton radioButton_ContentSelect;
        private RadioButton radioButton_ContentDefault;
        private HYGroupBoxBlackSide hyGroupBox_DimContent;
        private HYTextBox txbox_FormedParameter;
        private CheckBox ckbx_IsLead;
        private PictureBox pictureBox_Ordinary;
        private PictureBox pictureBox_Direct;

        /// <summary>
        /// Win32 keyboard-input function, used by CancelButtonCommand to synthesize a key press.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        public FormInHomePipe()
        {
            fromData = new InHomePipeData();

            InitializeComponent();

            new HYProcessTools().ShowInTaskbarChange(this);

            List<KeyValuePair<Control, bool>> controlList = new List<KeyValuePair<Control, bool>>();

            m_ControlInfoManager = new ControlInfoManager(this, controlList, YeString.HVAC_HVACML2001, null);

            this.Icon = Resource.WelviVioIcon;
            UserSetting us = new UserSetting();
            // Replaces the placeholder created above with the stored settings before DataToForm
            // shows them.
            fromData = us.GetInHomePipeSetting();
            DataToForm();
        }

        private void DataToForm()
        {
            // Reads from a separate object built from fromData, because each Checked or Text
            // assignment below can fire a handler that runs FormToData and overwrites fromData
            // with the half-updated form.
            InHomePipeData inHomePipeData = new InHomePipeData(fromData);
            // Any value other than 1, such as 0 or 2, selects the ordinary button; DimContent
            // below follows the same rule.
            if (inHomePipeData.DimStype == 1)
            {
                radioButton_Direct.Checked = true;
            }
            else
            {
                radioButton_Ordinary.Checked = true;
            }
            if (inHomePipeData.DimContent == 1)
            {
                radioButton_ContentDefault.Checked = true;
            }
            else
            {
                radioButton_ContentSelect.Checked = true;
            }
            txbox_FormedParameter.Text = inHomePipeData.Content;
            // An empty stored content falls back to a default string, so the box is not left
            // blank.
            if (string.IsNullOrEmpty(txbox_FormedParameter.Text))
            {
                txbox_FormedParameter.Text = YeString.CommonHONGYEWENZI;
            }
            ckbx_IsLead.Checked = inHomePipeData.IsLead;
            SetControlEnable();
        }

        private void FormToData()
        {
            if (radioButton_Direct.Checked)
            {
                fromData.DimStype = 1;
            }
            else
            {
                fromData.DimStype = 2;
            }
            if (radioButton_ContentDefault.Checked)
            {
                fromData.DimContent = 1;
            }
            else
            {
                fromData.DimContent = 2;
            }
            fromData.Content = txbox_FormedParameter.Text;
            fromData.IsLead = ckbx_IsLead.Checked;
            SetControlEnable();
        }

        /// <summary>
        /// Handlers are wired to only one button per group. Checking the sibling unchecks this one,
        /// which still raises CheckedChanged, so both choices reach FormToData.
        /// </summary>
        private void radioButton_Direct_CheckedChanged(object sender, EventArgs e)
        {
            FormToData();
        }

        private void radioButton_ContentDefault_CheckedChanged(object sender, EventArgs e)
        {
            FormToData();
        }

        private void ckbx_IsLead_CheckedChanged(object sender, EventArgs e)
        {
            FormToData();
        }

        private void txbox_FormedParameter_TextChanged(object sender, EventArgs e)
        {
            FormToData();
            txbox_FormedParameter.Focus();
        }

        private void SetControlEnable()
        {
            // The free-text value is editable only while the select option is chosen; the default
            // option leaves it disabled.
            txbox_FormedParameter.Enabled = radioButton_ContentSelect.Checked;
        }

        private void FormInHomePipe_FormClosed(object sender, FormClosedEventArgs e)
        {
            UserSetting us = new UserSetting();
            us.WriteInHomePipeSetting(fromData);
            // After saving, synthesizes a key-down and then a key-up of code 27, the same code the
            // KeyPress handler treats as a request to close.
            CancelButtonCommand();
        }

        private void CancelButtonCommand()
        {
            byte keyCode = 27;
            int dwFlags_keydown = 0;
            int dwFlags_keyup = 2;
            keybd_event(keyCode, 0, dwFlags_keydown, 0);
            keybd_event(keyCode, 0, dwFlags_keyup, 0);
        }

        private void Form_Load(object sender, EventArgs e)
        {
            if (m_ControlInfoManager != null)
            {
                if (!m_ControlInfoManager.SetControlInfoToForm())
                {
                    // Fallback position, used when the manager reports that no stored placement
                    // was applied.
                    this.Location = new Point(230, 170);
                }
            }
            // Lets the form's KeyPress handler see keys before the focused child control does.
            this.KeyPreview = true;
        }

        private void FormInHomePipe_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Close also raises FormClosing and FormClosed, so FormClosed writes the settings a
            // second time.
            if (e.KeyChar == 27)
            {
                UserSetting us = new UserSetting();
                us.WriteInHomePipeSetting(fromData);
                Close();
            }
        }

        private void FormInHomePipe_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_ControlInfoManager != null)
            {
                // Runs before FormClosed saves the pipe settings, while the controls still exist.
                m_ControlInfoManager.GetControlInfoToXml();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormInHomePipe));
            this.hyGroupBox_DimStyle = new HYGroupBoxBlackSide();
            this.pictureBox_Ordinary = new PictureBox();
            this.pictureBox_Direct = new PictureBox();
            this.radioButton_Ordinary = new RadioButton();
            this.radioButton_Direct = new RadioButton();
            this.radioButton_ContentSelect = new RadioButton();
            this.radioButton_ContentDefault = new RadioButton();
            this.hyGroupBox_DimContent = new HYGroupBoxBlackSide();
            this.txbox_FormedParameter = new HYTextBox();
            this.ckbx_IsLead = new CheckBox();
            this.hyGroupBox_DimStyle.SuspendLayout();
            ((ISupportInitialize)this.pictureBox_Ordinary).BeginInit();
            ((ISupportInitialize)this.pictureBox_Direct).BeginInit();
            this.hyGroupBox_DimContent.SuspendLayout();
            this.SuspendLayout();
            // 
            // hyGroupBox_DimStyle
            // 
            this.hyGroupBox_DimStyle.Controls.Add(this.pictureBox_Ordinary);
            this.hyGroupBox_DimStyle.Controls.Add(this.pictureBox_Direct);
            this.hyGroupBox_DimStyle.Controls.Add(this.radioButton_Ordinary);
            this.hyGroupBox_DimStyle.Controls.Add(this.radioButton_Direct);
            this.hyGroupBox_DimStyle.Location = new Point(8, 5);
            this.hyGroupBox_DimStyle.Name = ResourceStrings.StringLookup.eCLVzwms7H(5458);
            this.hyGroupBox_DimStyle.Size = new Size(204, 108);
            this.hyGroupBox_DimStyle.TabIndex = 0;
            this.hyGroupBox_DimStyle.TabStop = false;
            this.hyGroupBox_DimStyle.Text = ResourceStrings.StringLookup.eCLVzwms7H(4348);
            // 
            // pictureBox_Ordinary
            // 
            this.pictureBox_Ordinary.Image = (Image)resources.GetObject(ResourceStrings.StringLookup.eCLVzwms7H(5654));
            this.pictureBox_Ordinary.Location = new Point(151, 60);
            this.pictureBox_Ordinary.Name = ResourceStrings.StringLookup.eCLVzwms7H(5692);
            this.pictureBox_Ordinary.Size = new Size(40, 40);
            this.pictureBox_Ordinary.TabIndex = 2;
            this.pictureBox_Ordinary.TabStop = false;
            // 
            // pictureBox_Direct
            // 
            this.pictureBox_Direct.Image = (Image)resources.GetObject(ResourceStrings.StringLookup.eCLVzwms7H(5718));
            this.pictureBox_Direct.Location = new Point(151, 15);
            this.pictureBox_Direct.Name = ResourceStrings.StringLookup.eCLVzwms7H(5512);
            this.pictureBox_Direct.Size = new Size(40, 40);
            this.pictureBox_Direct.TabIndex = 1;
            this.pictureBox_Direct.TabStop = false;
            // 
            // radioButton_Ordinary
            // 
            this.radioButton_Ordinary.AutoSize = true;
            this.radioButton_Ordinary.Location = new Point(14, 72);
            this.radioButton_Ordinary.Name = ResourceStrings.StringLookup.eCLVzwms7H(5756);
            this.radioButton_Ordinary.Size = new Size(125, 16);
            this.radioButton_Ordinary.TabIndex = 0;
            this.radioButton_Ordinary.TabStop = true;
            this.radioButton_Ordinary.Text = ResourceStrings.StringLookup.eCLVzwms7H(5778);
            this.radioButton_Ordinary.UseVisualStyleBackColor = true;
            // 
            // radioButton_Direct
            // 
            this.radioButton_Direct.AutoSize = true;
            this.radioButton_Direct.Location = new Point(14, 30);
            this.radioButton_Direct.Name = ResourceStrings.StringLookup.eCLVzwms7H(5800);
            this.radioButton_Direct.Size = new Size(125, 16);
            this.radioButton_Direct.TabIndex = 0;
            this.radioButton_Direct.TabStop = true;
            this.radioButton_Direct.Text = ResourceStrings.StringLookup.eCLVzwms7H(5822);
            this.radioButton_Direct.UseVisualStyleBackColor = true;
            this.radioButton_Direct.CheckedChanged += new EventHandler(this.radioButton_Direct_CheckedChanged);
            // 
            // radioButton_ContentSelect
            // 
            this.radioButton_ContentSelect.AutoSize = true;
            this.radioButton_ContentSelect.Location = new Point(14, 53);
            this.radioButton_ContentSelect.Name = ResourceStrings.StringLookup.eCLVzwms7H(5844);
            this.radioButton_ContentSelect.Size = new Size(71, 16);
            this.radioButton_ContentSelect.TabIndex = 0;
            this.radioButton_ContentSelect.TabStop = true;
            this.radioButton_ContentSelect.Text = ResourceStrings.StringLookup.eCLVzwms7H(5864);
            this.radioButton_ContentSelect.UseVisualStyleBackColor = true;
            // 
            // radioButton_ContentDefault
            // 
            this.radioButton_ContentDefault.AutoSize = true;
            this.radioButton_ContentDefault.Location = new Point(14, 22);
            this.radioButton_ContentDefault.Name = ResourceStrings.StringLookup.eCLVzwms7H(5876);
            this.radioButton_ContentDefault.Size = new Size(83, 16);
            this.radioButton_ContentDefault.TabIndex = 0;
            this.radioButton_ContentDefault.TabStop = true;
            this.radioButton_ContentDefault.Text = ResourceStrings.StringLookup.eCLVzwms7H(5896);
            this.radioButton_ContentDefault.UseVisualStyleBackColor = true;
            this.radioButton_ContentDefault.CheckedChanged += new EventHandler(this.radioButton_ContentDefault_CheckedChanged);
            // 
            // hyGroupBox_DimContent
            // 
            this.hyGroupBox_DimContent.Controls.Add(this.txbox_FormedParameter);
            this.hyGroupBox_DimContent.Controls.Add(this.radioButton_ContentSelect);
            this.hyGroupBox_DimContent.Controls.Add(this.radioButton_ContentDefault);
            this.hyGroupBox_DimContent.Location = new Point(6, 118);
            this.hyGroupBox_DimContent.Name = ResourceStrings.StringLookup.eCLVzwms7H(4892);
            this.hyGroupBox_DimContent.Size = new Size(204, 81);
            this.hyGroupBox_DimContent.TabIndex = 1;
            this.hyGroupBox_DimContent.TabStop = false;
            this.hyGroupBox_DimContent.Text = ResourceStrings.StringLookup.eCLVzwms7H(5910);
            // 
            // txbox_FormedParameter
            // 
            this.txbox_FormedParameter.Efficacious = -1;
            this.txbox_FormedParameter.ImeMode = ImeMode.NoControl;
            this.txbox_FormedParameter.IsEmpty = false;
            this.txbox_FormedParameter.IsInputMinus = true;
            this.txbox_FormedParameter.IsInputPlus = false;
            this.txbox_FormedParameter.IsInt = NumberType.integer;
            this.txbox_FormedParameter.IsNumber = InputSelection.character;
            this.txbox_FormedParameter.IsPositive = SymbolSelect.none;
            this.txbox_FormedParameter.IsRecord = true;
            this.txbox_FormedParameter.IsRemoveZero = false;
            this.txbox_FormedParameter.Location = new Point(127, 49);
            this.txbox_FormedParameter.Name = ResourceStrings.StringLookup.eCLVzwms7H(5922);
            this.txbox_FormedParameter.Prefix = null;
            this.txbox_FormedParameter.Size = new Size(66, 21);
            this.txbox_FormedParameter.TabIndex = 1;
            this.txbox_FormedParameter.TextChanged += new EventHandler(this.txbox_FormedParameter_TextChanged);
            // 
            // ckbx_IsLead
            // 
            this.ckbx_IsLead.AutoSize = true;
            this.ckbx_IsLead.Location = new Point(8, 210);
            this.ckbx_IsLead.Name = ResourceStrings.StringLookup.eCLVzwms7H(5180);
            this.ckbx_IsLead.Size = new Size(72, 16);
            this.ckbx_IsLead.TabIndex = 2;
            this.ckbx_IsLead.Text = ResourceStrings.StringLookup.eCLVzwms7H(5202);
            this.ckbx_IsLead.UseVisualStyleBackColor = true;
            this.ckbx_IsLead.CheckedChanged += new EventHandler(this.ckbx_IsLead_CheckedChanged);
            // 
            // FormInHomePipe
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(217, 235);
            this.Controls.Add(this.ckbx_IsLead);
            this.Controls.Add(this.hyGroupBox_DimContent);
            this.Controls.Add(this.hyGroupBox_DimStyle);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ResourceStrings.StringLookup.eCLVzwms7H(5942);
            this.Text = ResourceStrings.StringLookup.eCLVzwms7H(1988);
            this.FormClosing += new FormClosingEventHandler(this.FormInHomePipe_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FormInHomePipe_FormClosed);
            this.Load += new EventHandler(this.Form_Load);
            this.KeyPress += new KeyPressEventHandler(this.FormInHomePipe_KeyPress);
            this.hyGroupBox_DimStyle.ResumeLayout(false);
            this.hyGroupBox_DimStyle.PerformLayout();
            ((ISupportInitialize)this.pictureBox_Ordinary).EndInit();
            ((ISupportInitialize)this.pictureBox_Direct).EndInit();
            this.hyGroupBox_DimContent.ResumeLayout(false);
            this.hyGroupBox_DimContent.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
