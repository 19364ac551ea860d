/*
 * Shows a small settings window for a locate dimension command, where the user picks a text font,
 * a text height and whether locating uses two points or a pick box. On load it fills the font list
 * from the shared LocateDimDate.FontFamily list and adds five height presets, then restores the
 * last choices from HVACUserSetting; on close it writes them back. The dialog sits beside Revit,
 * so it reaches the Revit window through user32. WM_SETFOCUS hands keyboard focus over, and a
 * simulated Esc key press is sent both when the form closes and when the locate mode is switched.
 */
using WelviVio.Controls;
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    public class FormQuickLocate : HYBaseForm
    {
        private double dXsize = 0.0;
        private double dYsize = 0.0;
        HVACUserSetting UserSetting;
        /// <summary>
        /// True only while ReadUserSetting runs during load, so that setting the radio buttons
        /// there does not make rdoTwoPoint_CheckedChanged send Esc to Revit.
        /// </summary>
        private bool bNotAction = false;
        /// <summary>
        /// Starts true in the constructor and is cleared only by rdoTwoPoint_CheckedChanged, once
        /// the user switches locate mode after load.
        /// </summary>
        public bool EscFlag = true;

        #region 按键模拟相关
        [DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        HYWindowHandle hyWnd;
        #endregion 按键模拟相关

        public FormQuickLocate(HYWindowHandle hyWndRevit)
        {
            InitializeComponent();
            UserSetting = new HVACUserSetting();
            EscFlag = true;
            Icon = LIB.Resource.WelviVioIcon;//设置窗体图标
            hyWnd = hyWndRevit;
        }

        #region 窗体事件
        //当窗体完成装入时发生 在 SizeChanged 事件之前
        private void FormLevelDim_Load(object sender, EventArgs m)
        {
            // Fills dXsize and dYsize by reference with the X and Y DPI values reported by
            // WinDPIManager.
            WinDPIManager.GetWinFormXYDpi(ref dXsize, ref dYsize);

            // LocateDimDate.FontFamily must be set before the form loads; if it is null, the font
            // list stays empty.
            AddCombItems(LocateDimDate.FontFamily, cmbTextFont);

            cmbTextHeight.AddItem(LangPackageForHVAC.ApplicationStringSet.GetValueById(3166));
            cmbTextHeight.AddItem(LangPackageForHVAC.ApplicationStringSet.GetValueById(3172));
            cmbTextHeight.AddItem(LangPackageForHVAC.ApplicationStringSet.GetValueById(3178));
            cmbTextHeight.AddItem(LangPackageForHVAC.ApplicationStringSet.GetValueById(3184));
            cmbTextHeight.AddItem(LangPackageForHVAC.ApplicationStringSet.GetValueById(3190));
            bNotAction = true;
            // Runs after both combo boxes are filled, because it checks cmbTextFont.Items for the
            // saved font.
            ReadUserSetting();
            bNotAction = false;

        }
        /// <summary>
        /// Appends each string and then selects the first entry. A null list leaves the box
        /// untouched, and existing items are kept, so a second call adds duplicates.
        /// </summary>
        public static void AddCombItems(List<string> levelList, ComboBox cb)
        {
            if (levelList != null)
            {
                foreach (string strDim in levelList)
                {
                    cb.Items.Add(strDim);
                }
                if (cb.Items.Count > 0)
                {
                    cb.SelectedIndex = 0;
                }
            }
        }
        //窗体关闭之前发生
        private void FormLevelDim_FormClosing(object sender, FormClosingEventArgs e)
        {
            string str1;
            // ReadUserSetting treats an empty value or the string for id 3196 as two-point and
            // anything else as pick-box, so the pick-box value written here only has to differ
            // from that string.
            if (rdoTwoPoint.Checked == true)
            {
                str1 = LangPackageForHVAC.ApplicationStringSet.GetValueById(3196);
            }
            else
            {
                str1 = LangPackageForHVAC.ApplicationStringSet.GetValueById(3166);
            }
            UserSetting.WriteValue(NumSetting.UserSectionDim, UserSetting.LocateDimPoint, str1);

            UserSetting.WriteValue(NumSetting.UserSectionDim, UserSetting.LocateDimFontFamily, cmbTextFont.Text);

            UserSetting.WriteValue(NumSetting.UserSectionDim, UserSetting.LocateDim, cmbTextHeight.Text);

            SendEscToRevit();
        }
        private void SendEscToRevit()
        {
            // Focus moves to the Revit window first because keybd_event feeds the key to whichever
            // window has input focus; key-down and then key-up (flag 0x2) make one full Esc press.
            byte VK_ESCAPE = 0x1B;
            int KEYEVENTF_KEYDOWN = 0x0;
            int KEYEVENTF_KEYUP = 0x2;
            int WM_SETFOCUS = 0x7;
            IntPtr hRvt = hyWnd.Handle;
            SendMessage(hRvt, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            keybd_event(VK_ESCAPE, 0, KEYEVENTF_KEYDOWN, 0);
            keybd_event(VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
        }
        /// <summary>
        /// Hands focus back to Revit with the same WM_SETFOCUS message, but sends no key.
        /// </summary>
        public void SetRvtFocus()
        {
            int WM_SETFOCUS = 0x7;
            IntPtr hRvt = hyWnd.Handle;
            SendMessage(hRvt, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
        }
        #region ReadUserSetting 读取配置文件信息
        private void ReadUserSetting()
        {
            string read1 = UserSetting.ReadValue(NumSetting.UserSectionDim, UserSetting.LocateDimPoint);
            if (read1 == "" || read1 == LangPackageForHVAC.ApplicationStringSet.GetValueById(3196))
            {
                rdoTwoPoint.Checked = true;
            }
            else
            {
                rdoPickBox.Checked = true;
            }

            string read2 = UserSetting.ReadValue(NumSetting.UserSectionDim, UserSetting.LocateDimFontFamily);
            // An unsaved font falls back to the string for id 3252 when the list contains it, and
            // otherwise to the first item; a saved font missing from the list also falls back to
            // the first item.
            if (string.IsNullOrEmpty(read2))
            {
                if (cmbTextFont.Items.Contains(LangPackageForHVAC.ApplicationStringSet.GetValueById(3252)))
                {
                    cmbTextFont.Text = LangPackageForHVAC.ApplicationStringSet.GetValueById(3252);
                }
                else
                {
                    cmbTextFont.Text = cmbTextFont.Items[0].ToString();
                }
            }
            else
            {
                if (cmbTextFont.Items.Contains(read2))
                {
                    cmbTextFont.Text = read2;
                }
                else
                {
                    cmbTextFont.Text = cmbTextFont.Items[0].ToString();
                }
            }

            String strTempReadTextFontSize = UserSetting.ReadValue(NumSetting.UserSectionDim, UserSetting.LocateDim);
            // The saved height is used as stored, without checking the presets, because
            // cmbTextHeight allows editing; an empty value falls back to the third preset (id
            // 3178).
            if (strTempReadTextFontSize == "")
            {
                cmbTextHeight.Text = LangPackageForHVAC.ApplicationStringSet.GetValueById(3178);
            }
            else
            {
                cmbTextHeight.Text = strTempReadTextFontSize;
            }
        }
        #endregion ReadUserSetting 读取配置文件信息


        #endregion 窗体事件
        #region 功能事件
        /// <summary>
        /// Only rdoTwoPoint is wired to this handler, but its CheckedChanged fires on both check
        /// and uncheck, so switching to either mode clears EscFlag and sends Esc.
        /// </summary>
        private void rdoTwoPoint_CheckedChanged(object sender, EventArgs e)
        {
            if(bNotAction == false)
            {
                EscFlag = false;
                SendEscToRevit();
            }
        }
        private void FormLevelDim_MouseLeave(object sender, EventArgs e)
        {
            // MouseLeave also fires when the pointer moves onto a child control, so the cursor
            // test decides whether it really left the form.
            if (ClientRectangle.Contains(PointToClient(Cursor.Position)) == false) //如果在窗体外
            {
                int WM_SETFOCUS = 0x7;
                IntPtr hRvt = hyWnd.Handle;
                SendMessage(hRvt, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            }
            else
            {
                Focus();//避免后续需按2次esc的问题
            }
        }
        #endregion 功能事件

        private System.ComponentModel.IContainer components = null;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox1;
        public WelviVio.Controls.HYComboBox cmbTextHeight;
        private Label label4;
        public ComboBox cmbTextFont;
        private Label label5;
        private WelviVio.LIB.HYControls.HYGroupBoxBlackSide groupBox2;
        public RadioButton rdoPickBox;
        public RadioButton rdoTwoPoint;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the two group boxes, one holding the font and height combo boxes and one the two
        /// radio buttons, and attaches the Load, FormClosing, MouseLeave and rdoTwoPoint
        /// CheckedChanged handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.cmbTextHeight = new WelviVio.Controls.HYComboBox();
            this.label4 = new Label();
            this.cmbTextFont = new ComboBox();
            this.label5 = new Label();
            this.groupBox2 = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.rdoPickBox = new RadioButton();
            this.rdoTwoPoint = new RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            base.SuspendLayout();
            this.groupBox1.Controls.Add(this.cmbTextHeight);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.cmbTextFont);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Location = new System.Drawing.Point(8, 5);
            this.groupBox1.Name = "groupBoxCanSet";
            this.groupBox1.Size = new System.Drawing.Size(0xf1, 0x4c);
            this.groupBox1.TabIndex = 15;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "标注设置";
            this.cmbTextHeight.AllowEdit = true;
            this.cmbTextHeight.BorderStyle = BorderStyle.FixedSingle;
            this.cmbTextHeight.DataSource = null;
            this.cmbTextHeight.DisplayMember = "";
            this.cmbTextHeight.DropDownWidth = 0x7d;
            this.cmbTextHeight.IsInt = WelviVio.Controls.NumberType.Double;
            this.cmbTextHeight.IsNumber = WelviVio.Controls.InputSelection.Number;
            this.cmbTextHeight.IsPositive = WelviVio.Controls.SymbolSelect.Positive;
            this.cmbTextHeight.Location = new System.Drawing.Point(0x66, 0x2d);
            this.cmbTextHeight.Name = "cmbTextHeight";
            this.cmbTextHeight.SelectedIndex = -1;
            this.cmbTextHeight.SelectedItem = null;
            this.cmbTextHeight.Size = new System.Drawing.Size(0x7f, 20);
            this.cmbTextHeight.TabIndex = 0x30;
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 0x30);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(0x35, 12);
            this.label4.TabIndex = 0x24;
            this.label4.Text = "文字高度";
            this.cmbTextFont.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbTextFont.FormattingEnabled = true;
            this.cmbTextFont.Location = new System.Drawing.Point(0x66, 0x13);
            this.cmbTextFont.Name = "cmbTextFont";
            this.cmbTextFont.Size = new System.Drawing.Size(0x7f, 20);
            this.cmbTextFont.TabIndex = 0x23;
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 0x16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(0x35, 12);
            this.label5.TabIndex = 0x22;
            this.label5.Text = "文字字体";
            this.groupBox2.Controls.Add(this.rdoPickBox);
            this.groupBox2.Controls.Add(this.rdoTwoPoint);
            this.groupBox2.Location = new System.Drawing.Point(8, 0x59);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(0xf1, 0x31);
            this.groupBox2.TabIndex = 0x10;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "定位方式";
            this.rdoPickBox.AutoSize = true;
            this.rdoPickBox.Location = new System.Drawing.Point(0x7f, 0x16);
            this.rdoPickBox.Name = "rdoPickBox";
            this.rdoPickBox.Size = new System.Drawing.Size(0x47, 0x10);
            this.rdoPickBox.TabIndex = 3;
            this.rdoPickBox.Text = "框选定位";
            this.rdoPickBox.UseVisualStyleBackColor = true;
            this.rdoTwoPoint.AutoSize = true;
            this.rdoTwoPoint.Location = new System.Drawing.Point(0x13, 0x16);
            this.rdoTwoPoint.Name = "rdoTwoPoint";
            this.rdoTwoPoint.Size = new System.Drawing.Size(0x47, 0x10);
            this.rdoTwoPoint.TabIndex = 2;
            this.rdoTwoPoint.Text = "两点定位";
            this.rdoTwoPoint.UseVisualStyleBackColor = true;
            this.rdoTwoPoint.CheckedChanged += new EventHandler(this.rdoTwoPoint_CheckedChanged);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(0x102, 0x93);
            base.Controls.Add(this.groupBox2);
            base.Controls.Add(this.groupBox1);
            base.Name = "FormLevelDim";
            this.Text = "自动标注";
            this.FormClosing += new FormClosingEventHandler(this.FormLevelDim_FormClosing);
            this.Load += new EventHandler(this.FormLevelDim_Load);
            this.MouseLeave += new EventHandler(this.FormLevelDim_MouseLeave);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
