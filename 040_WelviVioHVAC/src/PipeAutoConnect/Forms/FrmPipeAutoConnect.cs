/*
 * Shows a small dialog beside Revit where the user picks an angle preset or a custom angle, and
 * whether pipes connect at that angle or horizontally; callers read the choice through
 * ConnectStyle, GetStrAngle and GetComboAngle. On Load it creates the user-setting store and
 * restores the last choices from the section "FrmPipeMagicAngle", with mResetDataing raised so the
 * restore does not trigger the change handler. On close it writes the choices back to the same
 * keys, then focuses the Revit window and sends it an Escape key stroke. Switching the connection
 * type by hand also sends Escape and clears EscFlag, and moving the mouse out of the form hands
 * focus to Revit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using WelviVio.Controls;
using WelviVio;
using System.Runtime.InteropServices;

namespace WelviVio.HVAC.PipeAutoConnect.Forms
{
    /// <summary>
    /// 角度连接窗口
    /// </summary>
    public class FrmPipeAutoConnect : HYBaseForm
    {
        #region 按键模拟
        /// <summary>
        /// 模拟按下键盘上面的键...
        /// </summary>
        /// <param name="bVk">虚拟键值 ESC键对应的键值是27 </param>
        /// <param name="bScan">0 </param>
        /// <param name="dwFlags">0为按下，2为释放 </param>
        /// <param name="dwExtraInfo">0 </param>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// Used only with WM_SETFOCUS (0x0007) on the Revit handle, with both message parameters
        /// zero.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #endregion

        /// <summary>
        /// 用户设置
        /// </summary>
        private WelviVio.DataModel.HVACUserSetting mUserSetting;
        /// <summary>
        /// Revit主窗口句柄
        /// </summary>
        private HYWindowHandle mRevitHandle;
        /// <summary>
        /// ESC退出标记
        /// </summary>
        public Boolean EscFlag = true;

       /// <summary>
        /// 设置连接方式和角度
        /// </summary>
        public ConnectStyleEnum ConnectStyle
        {
            // The getter reads radioAngle directly, so the result always follows the current radio
            // state: checked gives spAngle, otherwise spNone.
            get
            {
                if (this.radioAngle.Checked)
                {
                    return ConnectStyleEnum.spAngle;
                }
                else
                {
                    return ConnectStyleEnum.spNone;
                }
            }

            set { }
        }

        /// <summary>
        /// True only while Load restores saved choices; radioMagic_CheckedChanged checks it so that
        /// these programmatic radio changes do not send Escape to Revit.
        /// </summary>
        private bool mResetDataing = false;
        private IContainer components;
        public HYTextBox hytbAngle;

        /// <summary>
        /// 初始化连接角度窗口
        /// </summary>
        /// <param name="hWndRevit">Revit主窗口</param>
        public FrmPipeAutoConnect(HYWindowHandle hWndRevit)
        {
            InitializeComponent();
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;
            // This handle is the target of WM_SETFOCUS in SendEscToRevit, SetRvtFocus and the
            // MouseLeave handler.
            this.mRevitHandle = hWndRevit;
        }

        /// <summary>
        /// 在关闭对话框的时候存储用户的选择
        /// </summary>
        private void SaveUserSelect()
        {
            string tConnected;
            if (this.radioAngle.Checked)
                tConnected = HVACDataStandard.mValueConnectedYes;
            else
                tConnected = HVACDataStandard.mValueConnectedNo;
            // Every value goes into the section FrmPipeMagicAngle, the same section ReadUserSelect
            // reads back.
            mUserSetting.WriteValue("FrmPipeMagicAngle", HVACDataStandard.mKeyPipeConnected, tConnected);
            // The stored direction is the checked radio's name, which ReadUserSelect matches by
            // string; if no preset or custom radio is checked, "radioUp15" is written as the
            // fallback.
            if (this.radioUp75.Checked)
            {
                mUserSetting.WriteValue("FrmPipeMagicAngle", HVACDataStandard.mKeyAngleDir, "radioUp75");
            }
            else if (this.radioUp60.Checked)
            {
                mUserSetting.WriteValue("FrmPipeMagicAngle", HVACDataStandard.mKeyAngleDir, "radioUp60");
            }
            else if (this.radioUp45.Checked)
            {
                mUserSetting.WriteValue("FrmPipeMagicAngle", HVACDataStandard.mKeyAngleDir, "radioUp45");
            }
            else if (this.radioUp30.Checked)
            {
                mUserSetting.WriteValue("FrmPipeMagicAngle", HVACDataStandard.mKeyAngleDir, "radioUp30");
            }
            else if (this.radioUp15.Checked)
            {
                mUserSetting.WriteValue("FrmPipeMagicAngle", HVACDataStandard.mKeyAngleDir, "radioUp15");
            }
            else if (this.radioCustom.Checked)
            {
                mUserSetting.WriteValue("FrmPipeMagicAngle", HVACDataStandard.mKeyAngleDir, "radioCustom");
            }
            else
            {
                mUserSetting.WriteValue("FrmPipeMagicAngle", HVACDataStandard.mKeyAngleDir, "radioUp15");
            }

            // The box text is saved whichever radio is checked, so a later custom selection can
            // restore it.
            mUserSetting.WriteValue("FrmPipeMagicAngle", "hytbAngle", this.hytbAngle.Text);
        }

        /// <summary>
        /// 读取用户上次的选择
        /// </summary>
        private void ReadUserSelect()
        {
            string tValue = mUserSetting.ReadValue("FrmPipeMagicAngle", HVACDataStandard.mKeyPipeConnected);
            // An empty, No or Auto value selects horizontal; any other stored value selects the
            // angle connection.
            if (tValue == "" || tValue == HVACDataStandard.mValueConnectedNo || tValue == HVACDataStandard.mValueConnectedAuto)
                this.radioHorizontal.Checked = true;
            else
                this.radioAngle.Checked = true;

            tValue = mUserSetting.ReadValue("FrmPipeMagicAngle", HVACDataStandard.mKeyAngleDir);
            string tAngle = mUserSetting.ReadValue("FrmPipeMagicAngle", "hytbAngle");
            // Each preset restores the saved text but disables the box, so only the custom choice
            // can edit it; for example "radioUp45" checks the 45 radio and greys out the box.
            if (tValue.Equals("radioUp75"))
            {
                this.radioUp75.Checked = true;
                this.hytbAngle.Text = tAngle;
                this.hytbAngle.Enabled = false;
            }
            else if (tValue.Equals("radioUp60"))
            {
                this.radioUp60.Checked = true;
                this.hytbAngle.Text = tAngle;
                this.hytbAngle.Enabled = false;
            }
            else if (tValue.Equals("radioUp45"))
            {
                this.radioUp45.Checked = true;
                this.hytbAngle.Text = tAngle;
                this.hytbAngle.Enabled = false;
            }
            else if (tValue.Equals("radioUp30"))
            {
                this.radioUp30.Checked = true;
                this.hytbAngle.Text = tAngle;
                this.hytbAngle.Enabled = false;
            }
            else if (tValue.Equals("radioUp15"))
            {
                this.radioUp15.Checked = true;
                this.hytbAngle.Text = tAngle;
                this.hytbAngle.Enabled = false;
            }
            else if (tValue.Equals("radioCustom"))
            {
                this.hytbAngle.Enabled = true;
                this.radioCustom.Checked = true;
                this.hytbAngle.Text = tAngle;
            }
            else
            {
                // An unknown or missing value falls back to radioUp15, the radio labelled 90, with
                // the box set to "0".
                this.radioUp15.Checked = true;
                this.hytbAngle.Text = "0";
                this.hytbAngle.Enabled = false;
            }
        }

        private void FrmPipeAutoConnect_Load(object sender, EventArgs e)
        {
            // Key preview lets FrmPipeAutoConnect_KeyDown see Escape even when a child control has
            // focus.
            this.KeyPreview = true;
            mUserSetting = new WelviVio.DataModel.HVACUserSetting();

            string tValue = mUserSetting.ReadValue("FrmPipeMagicAngle", HVACDataStandard.mKeyPipeConnected);
            if (tValue == "" || tValue == HVACDataStandard.mValueConnectedYes || tValue == HVACDataStandard.mValueConnectedAuto) //未知则用魔尺
                this.ConnectStyle = ConnectStyleEnum.spAngle;
            else
                this.ConnectStyle = ConnectStyleEnum.spNone;
            // The flag brackets ReadUserSelect so that checking radioAngle during the restore does
            // not reach SendEscToRevit.
            this.mResetDataing = true;
            ReadUserSelect();
            this.mResetDataing = false;
        }

        private void FrmPipeAutoConnect_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saving comes first, while the controls still hold the user's choices; Escape is sent
            // to Revit afterwards.
            SaveUserSelect();
            SendEscToRevit();
        }

        /// <summary>
        /// 将焦点交给Revit窗口并发送ESC键
        /// </summary>
        private void SendEscToRevit()
        {
            int WM_SETFOCUS = 0x0007;
            // Revit's window gets WM_SETFOCUS first; then virtual key 27 is pressed (flag 0) and
            // released (flag 2), giving a complete key stroke.
            SendMessage(this.mRevitHandle.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            keybd_event(27, 0, 0, 0);
            keybd_event(27, 0, 2, 0);
        }

        /// <summary>
        /// 设置Revit窗口焦点
        /// </summary>
        public void SetRvtFocus()
        {
            int WM_SETFOCUS = 0x0007;
            // Same focus message as SendEscToRevit but with no key stroke.
            SendMessage(this.mRevitHandle.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
        }

        private void radioAngle_CheckedChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 切换角度连接方式时退出Revit当前操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioMagic_CheckedChanged(object sender, EventArgs e)
        {
            // radioAngle raises this both when it gains and when it loses its check, so any switch
            // between angle and horizontal lands here once; outside the Load restore it clears
            // EscFlag and sends Escape.
            if (!this.mResetDataing)
            {
                EscFlag = false;
                SendEscToRevit();
            }
        }
        private void FrmPipeAutoConnect_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Closing runs the FormClosed handler, so Escape also saves the choices and sends
            // Escape to Revit.
            if (e.KeyCode == Keys.Escape)
            {
                //关闭对话框
                this.Close();
            }
        }
        private void FrmPipeMagicAngle_MouseLeave(object sender, EventArgs e)
        {
            GetStrAngle();
            //我们将鼠标移动到forms的范围外面的话，将焦点赋予Revit窗口  当我们将鼠标移动到界面里面得时候 将焦点设置到界面
            if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                // The cursor is tested against the client rectangle because MouseLeave also fires
                // when the pointer moves onto a child control while still inside the form; in that
                // case focus stays on the form.
                int WM_SETFOCUS = 0x0007;
                SendMessage(this.mRevitHandle.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            }
            else
            {
                this.Focus();//将焦点锁定在这里
            }
        }

        private void NumTextBox_TextChanged(object sender, EventArgs e)
        {
            double tvalue;
            // Text that does not parse, such as an empty box, is left as it is. Otherwise values
            // below 1 become "0" and values above 90 become "90": "0.5" gives "0", "120" gives
            // "90", "45" stays.
            if (!double.TryParse(this.hytbAngle.Text, out tvalue))
                return;
            if (tvalue<1)
            {
                this.hytbAngle.Text = "0";
                return;
            }
            if (tvalue>90)
            {
                this.hytbAngle.Text = "90";
            }
        }
        #region 获取数据
        /// <summary>
        /// Each preset maps to a fixed degree string, and radioUp15, labelled 90, returns "90". The
        /// custom choice returns the box text as typed, and with no radio checked the result is
        /// also "90".
        /// </summary>
        public string GetStrAngle()
        {
            string tText = string.Empty;
            if (this.radioUp75.Checked)
                tText = "75";
            else if (this.radioUp60.Checked)
                tText = "60";
            else if (this.radioUp45.Checked)
                tText = "45";
            else if (this.radioUp30.Checked)
                tText = "30";
            else if (this.radioUp15.Checked)
                tText = "90";
            else if (this.radioCustom.Checked)
                tText = this.hytbAngle.Text;
            else
                tText = "90";
            return tText;
        }

        /// <summary>
        /// 窗口获取对应的数值
        /// </summary>
        /// <returns></returns>
        public double GetComboAngle()
        {
            try
            {
                // Degrees become radians: "45" gives 45 × π / 180 ≈ 0.785. Text that cannot be
                // converted, such as an empty custom box, throws and is answered with π / 2, which
                // is 90 degrees.
                return Convert.ToDouble(GetStrAngle()) * Math.PI / 180;
            }
            catch (Exception)
            {
                return Math.PI / 2;
            }
        }
        #endregion
        #region 角度输入控件的事件
        private void RadioCustom_CheckedChanged(object sender, EventArgs e)
        {
            // The text box is editable only while the custom radio is checked, matching what
            // ReadUserSelect sets on restore.
            if (radioCustom.Checked)
            {
                this.hytbAngle.Enabled = true;
            }
            else
            {
                this.hytbAngle.Enabled = false;
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true, that is, from an explicit
            // Dispose call.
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
            groupBoxCreateType = new HYGroupBoxBlackSide();
            hytbAngle = new HYTextBox();
            radioCustom = new RadioButton();
            radioUp15 = new RadioButton();
            radioUp30 = new RadioButton();
            radioUp45 = new RadioButton();
            radioUp60 = new RadioButton();
            radioUp75 = new RadioButton();
            groupBoxConnectType = new HYGroupBoxBlackSide();
            radioHorizontal = new RadioButton();
            radioAngle = new RadioButton();
            groupBoxCreateType.SuspendLayout();
            groupBoxConnectType.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxCreateType
            // 
            groupBoxCreateType.Controls.Add(hytbAngle);
            groupBoxCreateType.Controls.Add(radioCustom);
            groupBoxCreateType.Controls.Add(radioUp15);
            groupBoxCreateType.Controls.Add(radioUp30);
            groupBoxCreateType.Controls.Add(radioUp45);
            groupBoxCreateType.Controls.Add(radioUp60);
            groupBoxCreateType.Controls.Add(radioUp75);
            groupBoxCreateType.Location = new Point(9, 12);
            groupBoxCreateType.Name = "JnkfwNMlR0v";
            groupBoxCreateType.Size = new Size(243, 80);
            groupBoxCreateType.TabIndex = 0;
            groupBoxCreateType.TabStop = false;
            groupBoxCreateType.Text = "几何创建方式";
            // 
            // hytbAngle
            // 
            hytbAngle.DecimalPlaces = -1;
            hytbAngle.Efficacious = -1;
            hytbAngle.ImeMode = ImeMode.Disable;
            hytbAngle.IsEmpty = true;
            hytbAngle.IsInputMinus = false;
            hytbAngle.IsInputPlus = false;
            hytbAngle.IsInt = WelviVio.Controls.NumberType.Float;
            hytbAngle.IsNumber = InputSelection.One;
            hytbAngle.IsPositive = SymbolSelect.Positive;
            hytbAngle.IsRecord = false;
            hytbAngle.IsRemoveZero = false;
            hytbAngle.Location = new Point(98, 49);
            hytbAngle.Name = "hytbAngle";
            hytbAngle.Prefix = "";
            hytbAngle.Size = new Size(59, 21);
            hytbAngle.TabIndex = 9;
            hytbAngle.TextChanged += NumTextBox_TextChanged;
            // 
            // radioCustom
            // 
            radioCustom.AutoSize = true;
            radioCustom.Location = new Point(15, 50);
            radioCustom.Name = "radioCustom";
            radioCustom.Size = new Size(71, 16);
            radioCustom.TabIndex = 8;
            radioCustom.Text = "自定";
            radioCustom.UseVisualStyleBackColor = true;
            radioCustom.CheckedChanged += RadioCustom_CheckedChanged;
            // 
            // radioUp15
            // 
            radioUp15.AutoSize = true;
            radioUp15.Location = new Point(199, 20);
            radioUp15.Name = "radioUp15";
            radioUp15.Size = new Size(35, 16);
            radioUp15.TabIndex = 7;
            radioUp15.Text = "90";
            radioUp15.UseVisualStyleBackColor = true;
            // 
            // radioUp30
            // 
            radioUp30.AutoSize = true;
            radioUp30.Location = new Point(153, 20);
            radioUp30.Name = "radioUp30";
            radioUp30.Size = new Size(35, 16);
            radioUp30.TabIndex = 6;
            radioUp30.Text = "30";
            radioUp30.UseVisualStyleBackColor = true;
            // 
            // radioUp45
            // 
            radioUp45.AutoSize = true;
            radioUp45.Location = new Point(107, 20);
            radioUp45.Name = "radioUp45";
            radioUp45.Size = new Size(35, 16);
            radioUp45.TabIndex = 5;
            radioUp45.Text = "45";
            radioUp45.UseVisualStyleBackColor = true;
            // 
            // radioUp60
            // 
            radioUp60.AutoSize = true;
            radioUp60.Location = new Point(61, 20);
            radioUp60.Name = "radioUp60";
            radioUp60.Size = new Size(35, 16);
            radioUp60.TabIndex = 4;
            radioUp60.Text = "60";
            radioUp60.UseVisualStyleBackColor = true;
            // 
            // radioUp75
            // 
            radioUp75.AutoSize = true;
            radioUp75.Location = new Point(15, 20);
            radioUp75.Name = "radioUp75";
            radioUp75.Size = new Size(35, 16);
            radioUp75.TabIndex = 3;
            radioUp75.Text = "75";
            radioUp75.UseVisualStyleBackColor = true;
            // 
            // groupBoxConnectType
            // 
            groupBoxConnectType.Controls.Add(radioHorizontal);
            groupBoxConnectType.Controls.Add(radioAngle);
            groupBoxConnectType.Location = new Point(9, 99);
            groupBoxConnectType.Name = "uK7Y8hNsiR5gDb9XK";
            groupBoxConnectType.Size = new Size(243, 46);
            groupBoxConnectType.TabIndex = 1;
            groupBoxConnectType.TabStop = false;
            groupBoxConnectType.Text = "角度穿线方式";
            // 
            // radioHorizontal
            // 
            radioHorizontal.AutoSize = true;
            radioHorizontal.Location = new Point(124, 21);
            radioHorizontal.Name = "radioHorizontal";
            radioHorizontal.Size = new Size(83, 16);
            radioHorizontal.TabIndex = 3;
            radioHorizontal.Text = "角度-水平";
            radioHorizontal.UseVisualStyleBackColor = true;
            radioHorizontal.CheckedChanged += radioAngle_CheckedChanged;
            // 
            // radioAngle
            // 
            radioAngle.AutoSize = true;
            radioAngle.Location = new Point(15, 21);
            radioAngle.Name = "radioAngle";
            radioAngle.Size = new Size(71, 16);
            radioAngle.TabIndex = 2;
            radioAngle.Text = "角度(A)";
            radioAngle.UseVisualStyleBackColor = true;
            radioAngle.CheckedChanged += radioMagic_CheckedChanged;
            // 
            // FrmPipeMagicAngle
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(263, 153);
            Controls.Add(groupBoxConnectType);
            Controls.Add(groupBoxCreateType);
            KeyPreview = true;
            Name = "FrmPipeMagicAngle";
            Text = "选择穿线方式";
            FormClosed += FrmPipeAutoConnect_FormClosed;
            Load += FrmPipeAutoConnect_Load;
            KeyDown += FrmPipeAutoConnect_KeyDown;
            MouseLeave += FrmPipeMagicAngle_MouseLeave;
            groupBoxCreateType.ResumeLayout(false);
            groupBoxCreateType.PerformLayout();
            groupBoxConnectType.ResumeLayout(false);
            groupBoxConnectType.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// radioUp75 to radioUp15 and radioCustom share groupBoxCreateType, so only one of them can
        /// be checked at a time; radioAngle and radioHorizontal form a second exclusive pair in
        /// groupBoxConnectType.
        /// </summary>
        private HYGroupBoxBlackSide groupBoxCreateType;
        private HYGroupBoxBlackSide groupBoxConnectType;
        private RadioButton radioHorizontal;
        private RadioButton radioAngle;
        private RadioButton radioCustom;
        private RadioButton radioUp15;
        private RadioButton radioUp30;
        private RadioButton radioUp45;
        private RadioButton radioUp60;
        private RadioButton radioUp75;
    }
}
