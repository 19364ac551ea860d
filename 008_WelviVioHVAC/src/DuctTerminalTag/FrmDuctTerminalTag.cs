/*
 * A Windows Forms dialog for choosing which fields a duct terminal tag shows, with a preview image
 * that follows those choices. On load it restores the window layout through ControlInfoManager,
 * reads the mark and font settings from UserSetting, restores both checkbox states and picks the
 * matching preview. Changing a checkbox, or getting OK back from the mark settings dialog,
 * rebuilds the preview key. Closing the form or pressing Escape saves the checkbox states and,
 * while contorProcess is set, gives focus back to the Revit window and sends it an Escape
 * keystroke.
 */
using Autodesk.Revit.UI;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using VelbeNex.FormUtility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelviVio.HVAC.DuctTerminalTag
{
    public class FrmDuctTerminalTag : Form
    {
        /// <summary>
        /// Settings store. A new instance replaces it after the mark settings dialog returns OK, so
        /// the newly saved values are read.
        /// </summary>
        private UserSetting regSetting;

        /// <summary>
        /// Must be assigned before ReadUserSetData runs. Setting Checked there raises
        /// chk_CheckedChanged, which reads DrawLineBox from this object.
        /// </summary>
        public TerminalMarkSet markSetting;

        /// <summary>
        /// Preview images keyed by composed field names. It is filled once, on load, because
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        private Dictionary<string, Image> displayImages;

        public CommonFont commFont;

        /// <summary>
        /// When true, the close, Escape, checkbox and font-dialog paths hand focus to Revit.
        /// SetFocus clears it. The close and Escape paths set it back to true afterwards.
        /// </summary>
        public bool contorProcess;

        private ControlInfoManager cIMDuctTerminalTag;

        private System.ComponentModel.IContainer components;

        private HYGroupBoxBlackSide GroupBoxSetting;

        private PictureBox pictureBoxMarkDisplay2;

        private HYGroupBoxBlackSide GroupBoxShowPercent;

        public CheckBox chkAirAmount;

        public CheckBox chkName;

        private Button btnContorFont;

        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        public FrmDuctTerminalTag()
        {
            displayImages = new Dictionary<string, Image>();
            new HYProcessTools().ShowInTaskbarChange(this);
            InitializeComponent();
            List<KeyValuePair<Control, bool>> exceptionsList = new List<KeyValuePair<Control, bool>>();
            // Takes an empty exception list and the form name as its key. It saves the control
            // layout on closing and restores it on load.
            cIMDuctTerminalTag = new ControlInfoManager(this, exceptionsList, "FrmDuctTerminalTag", (string)null);
            regSetting = new UserSetting();
            base.Icon = WelviVio.LIB.Resource.WelviVioIcon;
        }

        private void btnContorFont_Click(object sender, EventArgs e)
        {
            // The dialog is modal. Settings are re-read only on OK, so Cancel leaves the current
            // preview unchanged.
            Form form = new FormTotalMarkSetting(ShowMarkType.Terminal);
            form.ShowDialog();
            if (form.DialogResult == DialogResult.OK)
            {
                regSetting = new UserSetting();
                markSetting = regSetting.GetTerminalMarkSetting();
                ApplyMarkDisPlay();
            }
            if (contorProcess)
            {
                SetFocus();
            }
        }

        private void chk_CheckedChanged(object sender, EventArgs e)
        {
            ApplyMarkDisPlay();
            if (contorProcess)
            {
                SetFocus();
            }
        }

        private void FrmDuctTerminalTag_FormClosed(object sender, FormClosedEventArgs e)
        {
            WriteUserSetData();
            if (contorProcess)
            {
                SetFocus();
            }
            contorProcess = true;
        }

        private void InitializeMarkDisplayImage()
        {
            displayImages.Add("SizeQuantity", WelviVio.HVAC.Properties.Resources.SizeQuantity);
            displayImages.Add("NameSizeQuantity", WelviVio.HVAC.Properties.Resources.NameSizeQuantity);
            displayImages.Add("SizeQuantityAirAmount", WelviVio.HVAC.Properties.Resources.SizeQuantityAirAmount);
            displayImages.Add("NameSizeQuantityAirAmount", WelviVio.HVAC.Properties.Resources.NameSizeQuantityAirAmount);
            displayImages.Add("DrawLineBoxSizeQuantity", WelviVio.HVAC.Properties.Resources.DrawLineBoxSizeQuantity);
            displayImages.Add("DrawLineBoxNameSizeQuantity", WelviVio.HVAC.Properties.Resources.DrawLineBoxNameSizeQuantity);
            displayImages.Add("DrawLineBoxSizeQuantityAirAmount", WelviVio.HVAC.Properties.Resources.DrawLineBoxSizeQuantityAirAmount);
            displayImages.Add("DrawLineBoxNameSizeQuantityAirAmount", WelviVio.HVAC.Properties.Resources.DrawLineBoxNameSizeQuantityAirAmount);
        }

        /// <summary>
        /// Builds the key in a fixed order: optional DrawLineBox, optional Name, then SizeQuantity,
        /// then optional AirAmount. For example, with the frame setting matched, Name unchecked and
        /// AirAmount checked, the key is "DrawLineBoxSizeQuantityAirAmount". Each of the eight
        /// combinations has an entry in InitializeMarkDisplayImage.
        /// </summary>
        private void ApplyMarkDisPlay()
        {
            string imageKey = "";
            if (markSetting.DrawLineBox == "动态线框")
            {
                imageKey += "DrawLineBox";
            }
            if (chkName.Checked)
            {
                imageKey += "Name";
            }
            imageKey += "SizeQuantity";
            if (chkAirAmount.Checked)
            {
                imageKey += "AirAmount";
            }
            // For a missing key, FirstOrDefault returns a default pair whose Value is null. The
            // indexer is therefore used only for keys that exist.
            if (displayImages.FirstOrDefault((KeyValuePair<string, Image> a) => a.Key == imageKey).Value != null)
            {
                pictureBoxMarkDisplay2.Image = displayImages[imageKey];
            }
            else
            {
                pictureBoxMarkDisplay2.Image = null;
            }
        }

        private void SetFocus()
        {
            // 27 is the Escape virtual key and 7 is WM_SETFOCUS. Focus is sent to the Revit window
            // first, and then Escape is pressed (flag 0) and released (flag 2, key up).
            int wkeyUp = 27;
            int kEYEVENTF_EXTENDEDKEY = 0;
            int kEYEVENTF_KEYUP = 2;
            int wmSetFocus = 7;
            SendMessage(DuctTerminalTagCommand.wndRevit.Handle, wmSetFocus, IntPtr.Zero, IntPtr.Zero);
            keybd_event((byte)wkeyUp, 0, kEYEVENTF_EXTENDEDKEY, 0);
            keybd_event((byte)wkeyUp, 0, kEYEVENTF_KEYUP, 0);
            contorProcess = false;
        }

        private void GetRegistryKey()
        {
            markSetting = regSetting.GetTerminalMarkSetting();
            commFont = regSetting.GetFontSetting();
            InitializeMarkDisplayImage();
            ReadUserSetData();
            ApplyMarkDisPlay();
        }

        private void WriteUserSetData()
        {
            // Stores the name flag first and the air amount flag second, each as "1" or "0".
            // ReadUserSetData reads them back in that order.
            string[] values = new string[2]
            {
                (!chkName.Checked) ? "0" : "1",
                (!chkAirAmount.Checked) ? "0" : "1"
            };
            regSetting.WriteDuctTerminalTagData(values);
        }

        private void ReadUserSetData()
        {
            // Expects at least two entries. Any value other than "1" leaves the checkbox
            // unchecked.
            string[] datas = regSetting.ReadDuctTerminalTagData();
            chkName.Checked = (datas[0] == "1");
            chkAirAmount.Checked = (datas[1] == "1");
        }

        private void FrmDuctTerminalTag_Load(object sender, EventArgs e)
        {
            // If the saved layout cannot be applied, the form opens at a fixed position.
            if (cIMDuctTerminalTag != null && !cIMDuctTerminalTag.SetControlInfoToForm())
            {
                base.Location = new System.Drawing.Point(230, 170);
            }
            GetRegistryKey();
            // KeyPreview lets the form's KeyPress handler see Escape even when a child control has
            // focus.
            base.KeyPreview = true;
        }

        private void FrmDuct_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Escape saves the settings and returns focus the same way closing does. It does not
            // close the form itself.
            if (e.KeyChar == '\u001b')
            {
                WriteUserSetData();
                if (contorProcess)
                {
                    SetFocus();
                }
                contorProcess = true;
            }
        }

        private void FrmDuctTerminalTag_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs before FormClosed, so the layout is saved before the checkbox data is written.
            if (cIMDuctTerminalTag != null)
            {
                cIMDuctTerminalTag.GetControlInfoToXml();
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

        /// <summary>
        /// Both checkboxes share chk_CheckedChanged. AcceptButton is the mark adjustment button, so
        /// Enter opens the mark settings dialog.
        /// </summary>
        private void InitializeComponent()
        {
            btnContorFont = new Button();
            this.GroupBoxShowPercent = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.chkAirAmount = new CheckBox();
            this.chkName = new CheckBox();
            this.GroupBoxSetting = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.pictureBoxMarkDisplay2 = new PictureBox();
            this.GroupBoxShowPercent.SuspendLayout();
            this.GroupBoxSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxMarkDisplay2).BeginInit();
            SuspendLayout();
            btnContorFont.Location = new System.Drawing.Point(46, 212);
            btnContorFont.Name = "btnContorFont";
            btnContorFont.Size = new System.Drawing.Size(75, 23);
            btnContorFont.TabIndex = 3;
            btnContorFont.Text = "标记调整";
            btnContorFont.UseVisualStyleBackColor = true;
            btnContorFont.Click += new System.EventHandler(btnContorFont_Click);
            this.GroupBoxShowPercent.Controls.Add(this.chkAirAmount);
            this.GroupBoxShowPercent.Controls.Add(this.chkName);
            this.GroupBoxShowPercent.Location = new System.Drawing.Point(5, 137);
            this.GroupBoxShowPercent.Name = "GroupBoxShowPercent";
            this.GroupBoxShowPercent.Size = new System.Drawing.Size(152, 69);
            this.GroupBoxShowPercent.TabIndex = 2;
            this.GroupBoxShowPercent.TabStop = false;
            this.GroupBoxShowPercent.Text = "标记类型";
            this.chkAirAmount.AutoSize = true;
            this.chkAirAmount.Location = new System.Drawing.Point(38, 45);
            this.chkAirAmount.Name = "chkAirAmount";
            this.chkAirAmount.Size = new System.Drawing.Size(48, 16);
            this.chkAirAmount.TabIndex = 1;
            this.chkAirAmount.Text = "风量";
            this.chkAirAmount.UseVisualStyleBackColor = true;
            this.chkAirAmount.CheckedChanged += new System.EventHandler(chk_CheckedChanged);
            this.chkName.AutoSize = true;
            this.chkName.Location = new System.Drawing.Point(38, 23);
            this.chkName.Name = "chkName";
            this.chkName.Size = new System.Drawing.Size(72, 16);
            this.chkName.TabIndex = 0;
            this.chkName.Text = "系统名称";
            this.chkName.UseVisualStyleBackColor = true;
            this.chkName.CheckedChanged += new System.EventHandler(chk_CheckedChanged);
            this.GroupBoxSetting.Controls.Add(this.pictureBoxMarkDisplay2);
            this.GroupBoxSetting.Location = new System.Drawing.Point(5, 4);
            this.GroupBoxSetting.Name = "GroupBoxSetting";
            this.GroupBoxSetting.Size = new System.Drawing.Size(152, 127);
            this.GroupBoxSetting.TabIndex = 0;
            this.GroupBoxSetting.TabStop = false;
            this.GroupBoxSetting.Text = "标记样式";
            this.pictureBoxMarkDisplay2.BackColor = Color.White;
            this.pictureBoxMarkDisplay2.Location = new System.Drawing.Point(8, 19);
            this.pictureBoxMarkDisplay2.Name = "pictureBoxMarkDisplay2";
            this.pictureBoxMarkDisplay2.Size = new System.Drawing.Size(136, 100);
            this.pictureBoxMarkDisplay2.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pictureBoxMarkDisplay2.TabIndex = 1;
            this.pictureBoxMarkDisplay2.TabStop = false;
            base.AcceptButton = btnContorFont;
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(163, 240);
            base.Controls.Add(btnContorFont);
            base.Controls.Add(this.GroupBoxShowPercent);
            base.Controls.Add(this.GroupBoxSetting);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FrmDuctTerminalTag";
            base.Text = "风口标记";
            base.FormClosing += new FormClosingEventHandler(FrmDuctTerminalTag_FormClosing);
            base.FormClosed += new FormClosedEventHandler(FrmDuctTerminalTag_FormClosed);
            base.Load += new System.EventHandler(FrmDuctTerminalTag_Load);
            base.KeyPress += new KeyPressEventHandler(FrmDuct_KeyPress);
            this.GroupBoxShowPercent.ResumeLayout(false);
            this.GroupBoxShowPercent.PerformLayout();
            this.GroupBoxSetting.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.pictureBoxMarkDisplay2).EndInit();
            ResumeLayout(false);
        }
    }
}
