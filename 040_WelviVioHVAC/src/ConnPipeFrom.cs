/*
 * A fixed-size dialog in which the user picks a pipe connection style from five image buttons and
 * toggles whether the buttonThree120 style may be used. On Load it restores the window layout
 * through ControlInfoManager, then the checkbox and the style from HVACUserSetting. Each style
 * button goes through btnPipe_Click, which sets PipeConn and moves the highlight. On closing it
 * saves the layout and PipeConn. After it closes it sends WM_SETFOCUS to the window in _hWndRevit
 * and simulates an Escape key press and release.
 */
using WelviVio.DataModel;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using PipeConnClass;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VelbeNex;
using VelbeNex.FormUtility;

namespace WelviVio.HVAC
{
    public class ConnPipeFrom
    : Form
    {
        /// <summary>
        /// The last chosen style. It keeps its default enum value until a button whose name matches
        /// one of the known names is clicked.
        /// </summary>
        private ConnectPipeStyle _PipeConn;

        #region 用户设置
        private HVACUserSetting userSetting = new HVACUserSetting();
        #endregion
        #region 状态标志
        /// <summary>
        /// Mirrors checkBoxEnable: it is true while the checkbox is ticked and buttonThree120 is
        /// disabled.
        /// </summary>
        private bool flag = false;
        #endregion
        #region 窗口相关
        private ControlInfoManager mForm;
        private HYWindowHandle _hWndRevit;
        #endregion

        public ConnectPipeStyle PipeConn
        {
            get { return this._PipeConn; }
            set { this._PipeConn = value; }
        }
        public bool Flag
        { get { return flag; } set { this.flag = value; } }
        public ConnPipeFrom()
        {
            _hWndRevit = HYPipeFittingConn.hWndRevit;
            this.InitializeComponent();
            HYProcessTools tools = new HYProcessTools();
            tools.ShowInTaskbarChange(this);

            List<KeyValuePair<Control, bool>> DynamicProp = new List<KeyValuePair<Control, bool>>();

            // An empty dynamic-property list is passed. The manager is tied to the form-name
            // string and is used again on Load and on FormClosing.
            this.mForm = new ControlInfoManager(this, DynamicProp, Strings.FormName_ConnPipeFrom, null);
            Icon = Resource.WelviVioIcon;
        }
        public ConnPipeFrom(HYWindowHandle hWndRevit)
        {
            _hWndRevit = HYPipeFittingConn.hWndRevit;
            this.InitializeComponent();
            HYProcessTools tools = new HYProcessTools();
            tools.ShowInTaskbarChange(this);

            List<KeyValuePair<Control, bool>> DynamicProp = new List<KeyValuePair<Control, bool>>();

            this.mForm = new ControlInfoManager(this, DynamicProp, Strings.FormName_ConnPipeFrom, null);
            Icon = Resource.WelviVioIcon;
            // The handle passed in replaces the static one assigned at the top of this
            // constructor.
            _hWndRevit = hWndRevit;
        }
        private void ConnPipeFrom_Load(object o, EventArgs s)
        {
            if (this.mForm != null)
            {
                // When no saved control info can be applied, the form falls back to a fixed screen
                // position. StartPosition is Manual, so this location is used as given.
                if (this.mForm.SetControlInfoToForm() == false)
                {
                    this.Location = new System.Drawing.Point(230, 170);
                }
            }

            // The checkbox is restored before the style buttons. If it becomes ticked, its handler
            // has already disabled buttonThree120 and written Enable back to the settings before
            // the saved style is applied.
            if (userSetting.GetRevitPeizhi() == Strings.Disable)
            {
                this.checkBoxEnable.Checked = false;
            }
            else
            {
                this.checkBoxEnable.Checked = true;
            }
            LoadRadioButtonFromUserSetting();
        }

        #region 控件事件
        private void LoadRadioButtonFromUserSetting()
        {
            string radioButtonName = userSetting.GetPipeConnStyle();

            // The saved value is matched against the Style_* strings. Any other value, including
            // an empty one, selects no button and leaves PipeConn unchanged.
            switch (radioButtonName)
            {
                case Strings.Style_CChuanSan120:
                    SetRadioButton(this.buttonCChuanSan120);
                    break;

                case Strings.Style_CHLei120:
                    SetRadioButton(this.buttonCHLei120);
                    break;

                case Strings.Style_Straight:
                    SetRadioButton(this.buttonStraight);
                    break;

                case Strings.Style_Reducing:
                    SetRadioButton(this.buttonReducing);
                    break;

                case Strings.Style_Three120:
                    SetRadioButton(this.buttonThree120);
                    break;

                default:
                    break;
            }
        }

        private void SetRadioButton(Button btn)
        {
            // PerformClick routes the choice through btnPipe_Click, so PipeConn and the highlight
            // are set the same way as for a user click.
            btn.PerformClick();
            btn.Select();
            btn.Focus();
        }

        private void btnPipe_Click(object sender, EventArgs e)
        {
            // The group box colour serves as the unselected colour. Every button in the group is
            // reset to it, and only the sender gets LightSkyBlue, which
            // checkBoxEnable_CheckedChanged later reads as the selection marker.
            Color BtnSelectColor = this.groupBoxRadioBtn.BackColor;
            Button sendButton = sender as Button;

            if (sendButton == null)
            {
                return;
            }

            string buttonName = sendButton.Name;
            // The button's Name, not its reference, picks the enum value. A name outside these
            // five cases still moves the highlight but keeps the previous PipeConn.
            switch (buttonName)
            {
                case Strings.ButtonStraight_Name:
                    PipeConn = ConnectPipeStyle.Elbow;
                    break;

                case Strings.ButtonCChangeSan120_Name:
                    PipeConn = ConnectPipeStyle.Tee;
                    break;

                case Strings.ButtonCHSan120_Name:
                    PipeConn = ConnectPipeStyle.Cross;
                    break;

                case Strings.ButtonReducing_Name:
                    PipeConn = ConnectPipeStyle.Reduce;
                    break;

                case Strings.ButtonThree120_Name:
                    PipeConn = ConnectPipeStyle.Back;
                    break;

                default:
                    break;
            }

            foreach (var item in this.groupBoxRadioBtn.Controls)
            {
                Button radioBtn = item as Button;
                if (radioBtn != null)
                {
                    radioBtn.BackColor = BtnSelectColor;

                    if (radioBtn == sendButton)
                    {
                        radioBtn.BackColor = Color.LightSkyBlue;
                    }
                }
            }
        }

        private void PipeBranchForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // 0x1B is the virtual-key code for Escape, 0 and 2 are the key-down and key-up flags
            // of keybd_event, and 7 is WM_SETFOCUS.
            int ESC = 0x1B;
            int KEYUP = 2;
            int KEYDOWN = 0;
            int WM_SETFOCUS = 7;

            // WM_SETFOCUS is sent to the window in _hWndRevit first, and only then is a full
            // Escape press and release simulated.
            SendMessage(_hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            keybd_event((byte)ESC, 0, KEYDOWN, 0);
            keybd_event((byte)ESC, 0, KEYUP, 0);
        }

        private void ConnPipeFrom_Leave(object sender, EventArgs e)
        {
            // If the cursor is still over the client area, the form takes focus again; otherwise
            // WM_SETFOCUS is sent to the window in _hWndRevit. ConnPipeFrom_MouseLeave repeats the
            // same test.
            if (this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                this.Focus();
            }
            else
            {
                int WM_SETFOCUS = 7;
                SendMessage(this._hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private void ConnPipeFrom_MouseLeave(object sender, EventArgs e)
        {
            if (this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                this.Focus();
            }
            else
            {
                int WM_SETFOCUS = 7;
                SendMessage(this._hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
            }
        }

        private void ConnPipeFrom_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void ConnPipeFrom_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.mForm != null)
            {
                // Saves the control info that SetControlInfoToForm restores on the next Load.
                this.mForm.GetControlInfoToXml();
            }

            // PipeConn is saved by its enum number on every close, even if the user never picked a
            // style.
            userSetting.WritePipeConnStyle(((int)this.PipeConn).ToString());
        }

        private void checkBoxEnable_CheckedChanged(object sender, EventArgs e)
        {
            if (this.checkBoxEnable.Checked)
            {
                this.Flag = true;
                // Ticking disables buttonThree120. If that button was the highlighted style, the
                // selection moves to buttonCChuanSan120 by calling the click handler directly,
                // which sets PipeConn to the value mapped to that button's name.
                this.buttonThree120.Enabled = false;

                userSetting.WriteRevitPeizhi(Strings.Enable);
                if (this.buttonThree120.BackColor == Color.LightSkyBlue)
                {
                    btnPipe_Click(this.buttonCChuanSan120, null);
                }
            }
            else
            {
                this.Flag = false;
                this.buttonThree120.Enabled = true;
                userSetting.WriteRevitPeizhi(Strings.Disable);
            }
        }
        #endregion

        #region 窗口设计代码
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// All five style buttons share btnPipe_Click, and the form's Load, KeyDown, Leave,
        /// MouseLeave, FormClosing and FormClosed events are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnPipeFrom));
            this.groupBoxRadioBtn = new HYGroupBoxBlackSide();
            this.buttonThree120 = new System.Windows.Forms.Button();
            this.buttonReducing = new System.Windows.Forms.Button();
            this.buttonCHLei120 = new System.Windows.Forms.Button();
            this.buttonCChuanSan120 = new System.Windows.Forms.Button();
            this.buttonStraight = new System.Windows.Forms.Button();
            this.checkBoxEnable = new System.Windows.Forms.CheckBox();
            this.groupBoxSet = new HYGroupBoxBlackSide();
            this.labelTip = new System.Windows.Forms.Label();
            this.groupBoxRadioBtn.SuspendLayout();
            this.groupBoxSet.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxRadioBtn
            // 
            this.groupBoxRadioBtn.Controls.Add(this.buttonThree120);
            this.groupBoxRadioBtn.Controls.Add(this.buttonReducing);
            this.groupBoxRadioBtn.Controls.Add(this.buttonCHLei120);
            this.groupBoxRadioBtn.Controls.Add(this.buttonCChuanSan120);
            this.groupBoxRadioBtn.Controls.Add(this.buttonStraight);
            this.groupBoxRadioBtn.Location = new System.Drawing.Point(7, 94);
            this.groupBoxRadioBtn.Name = "groupBoxRadioBtn";
            this.groupBoxRadioBtn.Size = new System.Drawing.Size(200, 337);
            this.groupBoxRadioBtn.TabIndex = 0;
            this.groupBoxRadioBtn.TabStop = false;
            this.groupBoxRadioBtn.Text = "连接样式";
            // 
            // buttonThree120
            // 
            this.buttonThree120.BackColor = System.Drawing.Color.White;
            this.buttonThree120.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonThree120.Image = ((System.Drawing.Image)(resources.GetObject("buttonThree120.Image")));
            this.buttonThree120.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonThree120.Location = new System.Drawing.Point(8, 231);
            this.buttonThree120.Name = "buttonThree120";
            this.buttonThree120.Size = new System.Drawing.Size(90, 100);
            this.buttonThree120.TabIndex = 4;
            this.buttonThree120.Text = "三通-120°";
            this.buttonThree120.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonThree120.UseVisualStyleBackColor = false;
            this.buttonThree120.Click += new System.EventHandler(this.btnPipe_Click);
            // 
            // buttonReducing
            // 
            this.buttonReducing.BackColor = System.Drawing.Color.White;
            this.buttonReducing.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonReducing.Image = ((System.Drawing.Image)(resources.GetObject("buttonReducing.Image")));
            this.buttonReducing.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonReducing.Location = new System.Drawing.Point(102, 126);
            this.buttonReducing.Name = "buttonReducing";
            this.buttonReducing.Size = new System.Drawing.Size(90, 100);
            this.buttonReducing.TabIndex = 3;
            this.buttonReducing.Text = "偏移弯头";
            this.buttonReducing.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonReducing.UseVisualStyleBackColor = false;
            this.buttonReducing.Click += new System.EventHandler(this.btnPipe_Click);
            // 
            // buttonCHLei120
            // 
            this.buttonCHLei120.BackColor = System.Drawing.Color.White;
            this.buttonCHLei120.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCHLei120.Image = ((System.Drawing.Image)(resources.GetObject("buttonCHLei120.Image")));
            this.buttonCHLei120.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonCHLei120.Location = new System.Drawing.Point(6, 125);
            this.buttonCHLei120.Name = "buttonCHLei120";
            this.buttonCHLei120.Size = new System.Drawing.Size(90, 100);
            this.buttonCHLei120.TabIndex = 2;
            this.buttonCHLei120.Text = "C型连接-C雷";
            this.buttonCHLei120.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonCHLei120.UseVisualStyleBackColor = false;
            this.buttonCHLei120.Click += new System.EventHandler(this.btnPipe_Click);
            // 
            // buttonCChuanSan120
            // 
            this.buttonCChuanSan120.BackColor = System.Drawing.Color.White;
            this.buttonCChuanSan120.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonCChuanSan120.Image = ((System.Drawing.Image)(resources.GetObject("buttonCChuanSan120.Image")));
            this.buttonCChuanSan120.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonCChuanSan120.Location = new System.Drawing.Point(104, 20);
            this.buttonCChuanSan120.Name = "buttonCChuanSan120";
            this.buttonCChuanSan120.Size = new System.Drawing.Size(90, 100);
            this.buttonCChuanSan120.TabIndex = 1;
            this.buttonCChuanSan120.Text = "C窜三通-120°";
            this.buttonCChuanSan120.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonCChuanSan120.UseVisualStyleBackColor = false;
            this.buttonCChuanSan120.Click += new System.EventHandler(this.btnPipe_Click);
            // 
            // buttonStraight
            // 
            this.buttonStraight.BackColor = System.Drawing.Color.White;
            this.buttonStraight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonStraight.Image = ((System.Drawing.Image)(resources.GetObject("buttonStraight.Image")));
            this.buttonStraight.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonStraight.Location = new System.Drawing.Point(8, 19);
            this.buttonStraight.Name = "buttonStraight";
            this.buttonStraight.Size = new System.Drawing.Size(90, 100);
            this.buttonStraight.TabIndex = 0;
            this.buttonStraight.Text = "箭头三通";
            this.buttonStraight.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.buttonStraight.UseVisualStyleBackColor = false;
            this.buttonStraight.Click += new System.EventHandler(this.btnPipe_Click);
            // 
            // checkBoxIGor
            // 
            this.checkBoxEnable.AutoSize = true;
            this.checkBoxEnable.Location = new System.Drawing.Point(6, 20);
            this.checkBoxEnable.Name = "checkBoxIGor";
            this.checkBoxEnable.Size = new System.Drawing.Size(162, 16);
            this.checkBoxEnable.TabIndex = 2;
            this.checkBoxEnable.Text = "禁用三通-120°和偏移弯头";
            this.checkBoxEnable.UseVisualStyleBackColor = true;
            this.checkBoxEnable.CheckedChanged += new System.EventHandler(this.checkBoxEnable_CheckedChanged);
            // 
            // groupBoxSet
            // 
            this.groupBoxSet.Controls.Add(this.labelTip);
            this.groupBoxSet.Controls.Add(this.checkBoxEnable);
            this.groupBoxSet.Location = new System.Drawing.Point(7, 6);
            this.groupBoxSet.Name = "groupBoxSet";
            this.groupBoxSet.Size = new System.Drawing.Size(200, 79);
            this.groupBoxSet.TabIndex = 3;
            this.groupBoxSet.TabStop = false;
            // 
            // labelTip
            // 
            this.labelTip.AutoSize = true;
            this.labelTip.Location = new System.Drawing.Point(24, 46);
            this.labelTip.Name = "labelTip";
            this.labelTip.Size = new System.Drawing.Size(149, 24);
            this.labelTip.TabIndex = 3;
            this.labelTip.Text = "因含三通-120°和\r\n偏移弯头自动识别功能";
            // 
            // ConnPipeFrom
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(213, 440);
            this.Controls.Add(this.groupBoxSet);
            this.Controls.Add(this.groupBoxRadioBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnPipeFrom";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "管道连接状态";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConnPipeFrom_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PipeBranchForm_FormClosed);
            this.Load += new System.EventHandler(this.ConnPipeFrom_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConnPipeFrom_KeyDown);
            this.Leave += new System.EventHandler(this.ConnPipeFrom_Leave);
            this.MouseLeave += new System.EventHandler(this.ConnPipeFrom_MouseLeave);
            this.groupBoxRadioBtn.ResumeLayout(false);
            this.groupBoxSet.ResumeLayout(false);
            this.groupBoxSet.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        //模拟键盘退出
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        //模拟激活消息
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Only Button controls placed directly in this group box are reset and highlighted by
        /// btnPipe_Click.
        /// </summary>
        private HYGroupBoxBlackSide groupBoxRadioBtn;
        private HYGroupBoxBlackSide groupBoxSet;
        private Button buttonStraight;
        private Button buttonCHLei120;
        private Button buttonCChuanSan120;
        private Button buttonReducing;
        private Button buttonThree120;
        private CheckBox checkBoxEnable;
        private Label labelTip;
    }
}
