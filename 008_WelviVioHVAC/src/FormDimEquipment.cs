/*
 * Keeps the equipment tag settings dialog and a DimEquipmentData object in step. The constructor
 * loads the saved settings and Init pushes them into the controls. From then on, each text or
 * check change calls ReadDataToClass to copy the controls back into dimEquipmentData, while
 * ReFresh shows the fields of the chosen style and RefreshPic swaps the preview image. On Esc or
 * close the data is written back through UserSetting, and ControlInfoManager restores the window
 * layout on load and stores it while closing.
 */
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using VelbeNex;
using VelbeNex.FormUtility;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using WelviVio.HVAC.Properties;

namespace WelviVio.HVAC
{
    using Resources = WelviVio.HVAC.Properties.Resources;
    public partial class FormDimEquipment : Form
    {
        #region "成员变量"

        /// <summary>
        /// Live settings, rewritten from the controls on every change, so they are current whenever
        /// the form saves them.
        /// </summary>
        public DimEquipmentData dimEquipmentData;

        private ControlInfoManager ctrlInfoManager;
        #endregion
        /// <summary>
        /// Win32 keyboard call, used after the form closes to send a synthetic Esc key press and
        /// release.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void keybd_event(
            byte bVk,//虚拟键值
            byte bScan,//一般为0，扫描码
            int dwFlags,//选项标志
            int dwExtraInfo//一般为0
        );
        public FormDimEquipment(bool bIsaPlan)
        {
            InitializeComponent();
            new HYProcessTools().ShowInTaskbarChange(this);

            var boundInfo2s = new List<KeyValuePair<Control, bool>>();
            ctrlInfoManager = new ControlInfoManager(this, boundInfo2s, "FormDimRoomTags", null);
            Icon = Resource.WelviVioIcon;
            // Lead tagging can only be toggled when the caller passes true; otherwise the box
            // still shows the value Init gives it but stays greyed out.
            this.cbIsLead.Enabled = bIsaPlan;

            var userSetting = new UserSetting();
            dimEquipmentData = userSetting.GetDimEquipmentSetting();

            // Init must run before RefreshPic, because the preview is picked from dimEquipmentData
            // as Init and the handlers it triggers leave it.
            Init();
            RefreshPic();
        }

        #region "内部方法"

        private void Init()
        {
            // Values are read from a separate object because setting Checked or Text below fires
            // handlers that call ReadDataToClass. That rewrites dimEquipmentData from controls
            // that are only partly filled, for example IsLead becomes false before cbIsLead is
            // set.
            var data = new DimEquipmentData(dimEquipmentData);
            // A DimStype of 1 selects style 1, and any other value falls to style 2.
            if (data.DimStype == 1)
            {
                rBtnMode1.Checked = true;
            }
            else
            {
                rBtnMode2.Checked = true;
            }
            txt1ShortName.Text = data.FloorName;
            txt2Content.Text = data.DimContent;

            if (data.NumberType == 1)
            {
                rBtnMode1_N1.Checked = true;
            }
            else
            {
                rBtnMode2_N2.Checked = true;
            }

            txtNContent.Text = data.NumberContent;
            this.cbIsLead.Checked = data.IsLead;
            // Called directly because checking rBtnMode2 while rBtnMode1 is already unchecked
            // raises no handler that would update visibility.
            ReFresh();
        }

        private void ReFresh()
        {
            // Style 1 shows the floor short name, both numbering options and the custom number
            // box. Style 2 hides those and shows only the content label and box.
            var status = rBtnMode1.Checked;
            txtNContent.Visible = status;

            lbl1ShortName.Visible = status;
            txt1ShortName.Visible = status;
            this.rBtnMode1_N1.Visible = status;
            this.rBtnMode2_N2.Visible = status;

            lblNContent.Visible = !status;
            txt2Content.Visible = !status;
        }

        /// <summary>
        /// Only rBtnMode1 and rBtnMode1_N1 are tested, so a pair with neither button checked still
        /// stores 2.
        /// </summary>
        private void ReadDataToClass()
        {
            if (this.rBtnMode1.Checked)
            {
                dimEquipmentData.DimStype = 1;
            }
            else
            {
                dimEquipmentData.DimStype = 2;
            }
            dimEquipmentData.FloorName = txt1ShortName.Text;
            dimEquipmentData.DimContent = txt2Content.Text;

            if (this.rBtnMode1_N1.Checked)
            {
                dimEquipmentData.NumberType = 1;
            }
            else
            {
                dimEquipmentData.NumberType = 2;
            }
            dimEquipmentData.NumberContent = txtNContent.Text;
            dimEquipmentData.IsLead = this.cbIsLead.Checked;
        }
        #endregion

        #region "事件方法"

        private void txt_TextChanged(object sender, EventArgs e)
        {
            ReadDataToClass();
        }

        private void FormDimEquipmentTag_FormClosed(object sender, FormClosedEventArgs e)
        {
            var userSetting = new UserSetting();
            userSetting.WriteDimEquipmentSetting(dimEquipmentData);

            // Esc
            int VK = 27;//虚拟键盘的代码，十进制

            // 0x0002 marks a key-up event and 0 a key-down, so the two calls below make one full
            // Esc keystroke.
            int up = 0x0002;

            int down = 0x0000;
            keybd_event((byte)VK, 0, down, 0);
            keybd_event((byte)VK, 0, up, 0);
        }

        private void rBtnMode_CheckedChanged(object sender, EventArgs e)
        {
            // Only rBtnMode1 has this handler, but rBtnMode2 shares its container, so checking
            // either button changes rBtnMode1 and raises this handler.
            ReadDataToClass();
            ReFresh();
            RefreshPic();
        }

        private void RBtnMode1_N1_CheckedChanged(object sender, EventArgs e)
        {
            ReadDataToClass();
            // The custom number box is enabled only for custom numbering. Because the two buttons
            // share grpSetting, choosing rBtnMode2_N2 also lands here.
            txtNContent.Enabled = rBtnMode2_N2.Checked;
        }

        private void CbIsLead_CheckedChanged(object sender, EventArgs e)
        {
            ReadDataToClass();
            RefreshPic();
        }

        private void RefreshPic()
        {
            // There are three images: style 1 with a lead, style 1 without one, and style 2
            // whatever IsLead holds. Each is rescaled to 180 by 120, the size of pictureBox1.
            if (dimEquipmentData.DimStype == 1)
            {
                if (dimEquipmentData.IsLead)
                {
                    var bitmap = Resources.DimEquipmentLink;
                    if (bitmap != null)
                        bitmap = new Bitmap(bitmap, new Size(180, 120));
                    this.pictureBox1.Image = bitmap;
                }
                else
                {
                    var bitmap = Resources.DimEquipment;
                    if (bitmap != null)
                        bitmap = new Bitmap(bitmap, new Size(180, 120));
                    this.pictureBox1.Image = bitmap;
                }
            }
            else
            {
                var bitmap = Resources.DimEquipment01;
                if (bitmap != null)
                    bitmap = new Bitmap(bitmap, new Size(180, 120));
                this.pictureBox1.Image = bitmap;
            }
        }
        #endregion

        private void FormDimEquipmentTag_Load(object sender, EventArgs e)
        {
            new HYProcessTools().ShowInTaskbarChange(this);
            if (ctrlInfoManager != null)
            {
                // If no saved control info is applied, the window opens at the fixed point 230,
                // 170.
                if (!ctrlInfoManager.SetControlInfoToForm())
                {
                    this.Location = new Point(230, 170);
                }
            }
            // KeyPreview lets the form see Esc before the focused text box does, so
            // FormDimEquipmentTag_KeyPress runs.
            KeyPreview = true;
        }

        /// <summary>
        /// 按Esc键保存设置并关闭窗体
        /// </summary>
        private void FormDimEquipmentTag_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 27)
            {
                var userSetting = new UserSetting();
                // Settings are written here and again in FormDimEquipmentTag_FormClosed, which
                // Close raises.
                userSetting.WriteDimEquipmentSetting(dimEquipmentData);
                this.Close();
            }
        }

        private void FormDimEquipmentTag_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ctrlInfoManager != null)
            {
                // Stores the window layout before the form goes away; FormDimEquipmentTag_Load
                // restores it.
                ctrlInfoManager.GetControlInfoToXml();
            }
        }
    }
}
