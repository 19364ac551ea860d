/*
 * A settings window for dimensioning pipe, duct and cable-tray systems. On Load it starts a mouse
 * hook, fills the font and arrow lists, and restores every control from a FormDataConfig. While it
 * is open, control values are copied into a MultipePipeDimData snapshot whenever the pointer
 * leaves the form, whenever a level-type combo changes, and whenever a caller reads
 * FormDataStruct. When the pointer is outside the client area, focus is handed to the host window
 * through its handle. On close the form hands focus back, sends an Esc keystroke, saves the
 * controls to the ini file, marks itself closed and stops the hook.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Assist;
using WelviVio.Controls;
using WelviVio.LIB.HYControls;
using ZalreNor.WinForm;
using ZalreNor.WinForm.HookSuit;

namespace WelviVio.HVAC.MultipePipeDim
{
    public class MultipePipeForm : Form
    {
        #region Windows函数构件
        [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
        public static extern IntPtr GetActiveWindow();

        /// <summary>
        /// SendMessage below is bound to the ANSI entry point and is used only to send WM_SETFOCUS
        /// to the host window handle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetActiveWindow")]
        public static extern IntPtr SetActiveWindow(IntPtr hwnd);

        /// <summary>
        /// 虚拟按键
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, Int32 dwFlags, Int32 dwExtraInfo);

        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        #endregion


        /// <summary>
        /// Receives every WM_SETFOCUS sent by ShowRevitInCursor and ActiveForm; set once in the
        /// constructor.
        /// </summary>
        private WindowHandle _hWndRevit;        // Revit Windows Handle
        /// <summary>
        /// Stays null until Load creates it for this form; FormClosed stops it only if Load ran.
        /// </summary>
        private MouseHook _mouseHook = null;
        /// <summary>
        /// Set to false by SetData during Load and to true at the end of FormClosed, after the
        /// settings have been written; read through IsFormClosed.
        /// </summary>
        private bool _isClosed;                 // 数据窗口是否关闭 
        /// <summary>
        /// Filled by WinDPIManager in the constructor and used only to scale the two window
        /// heights.
        /// </summary>
        private double _xScaleFactor;
        private double _yScaleFactor;
        /// <summary>
        /// In-memory copy of the control values for the caller; it is never written to the ini
        /// file.
        /// </summary>
        private MultipePipeDimData _FormDataStruct;

        private IContainer components = null;
        private HYGroupBoxBlackSide groupBoxStyle;
        private ComboBox cBArrows;
        private Label labelArrow;
        private HYGroupBoxBlackSide groupBoxContent;
        private CheckBox chkLevel;
        private CheckBox chkJing;
        private CheckBox chkSystemType;
        private Panel panelTextPosition;
        private RadioButton radBtnTextAbove;
        private RadioButton radBtnTextBelow;
        private Label labelTextPosition;
        private Panel panelLineType;
        private RadioButton radBtnSlash;
        private RadioButton radBtnNotSlash;
        private Label labelLineType;
        private Panel panelCableTray;
        private RadioButton radioButtonNoCableTray;
        private RadioButton radioButtonDefaultCableTray;
        private Label labelCableTray;
        private Panel panelDuct;
        private RadioButton radioButtonNoDuct;
        private RadioButton radioButtonDefaultDuct;
        private Label labelDuct;
        private Panel panelPipe;
        private RadioButton radioButtonNoPipe;
        private RadioButton radioButtonDefaultPipe;
        private Label labelPipe;
        private Button btnSet;
        private Label labelTextHeight;
        private ComboBox cbTextFont;
        private Label labelTextFont;
        private CheckBox chkLevelShow;
        private Assist.HYComboBox cmBoxCableTrayPrefix;
        private Label labelCableTrayPrefix;
        private Assist.HYComboBox cmBoxCableTrayLevelIsRelative;
        private Label labelCableTrayLevel;
        private Assist.HYComboBox cmBoxDuctLevelPrefix;
        private Label labelDuctPrefix;
        private Assist.HYComboBox cmBoxDuctLevelIsRelative;
        private Label labelDuctLevel;
        private Assist.HYComboBox cmBoxPipeLevelPrefix;
        private Label labelPipePrefix;
        private Assist.HYComboBox cmBoxPipeLevelIsRelative;
        private Label labelPipeLevel;
        private WelviVio.Controls.HYComboBox txtHeight;

        /// <summary>
        /// The scale factors are read before InitializeComponent, so they are already set when Load
        /// and btnSet_Click size the window.
        /// </summary>
        public MultipePipeForm(WindowHandle _hWndRevit)
        {
            _FormDataStruct = new MultipePipeDimData();
            WinDPIManager.GetWinFormXYDpi(ref _xScaleFactor, ref _yScaleFactor);
            this._hWndRevit = _hWndRevit;
            Icon = WelviVio.LIB.Resource.WelviVioIcon;
            this.InitializeComponent();
        }

        /// <summary>
        /// Calls CopyData before returning, so the caller gets the current control state even if
        /// the pointer never left the form.
        /// </summary>
        public MultipePipeDimData FormDataStruct
        {
            get
            {
                CopyData();
                return _FormDataStruct;
            }
        }

        public bool IsFormClosed
        {
            get { return _isClosed; }
        }
        #region 窗体事件
        /// <summary>
        /// SetData must run after both combos are filled, because it tests Items.Contains and falls
        /// back to Items[0].
        /// </summary>
        private void MultipePipeForm_Load(object sender, EventArgs e)
        {
            _mouseHook = new MouseHook(this);
            _mouseHook.HookStart();

            txtHeight.AddItem("排水");
            txtHeight.AddItem("废水");
            txtHeight.AddItem("废气");
            txtHeight.AddItem("消火栓");
            txtHeight.AddItem("消防炮炮箱");
            AddCombItems(DimDate.FontFamily, cbTextFont);
            AddCombItems(DimDate.ArrowType, cBArrows);
            SetData();
        }
        /// <summary>
        /// 从配置文件中把数据读取到窗口
        /// </summary>
        private void SetData()
        {
            FormDataConfig data = new FormDataConfig();
            this.Location = data.PointLocation;
            chkSystemType.Checked = data.SystemType;
            chkJing.Checked = data.PipeDiameter;
            chkLevel.Checked = data.Level;
            if (data.PipeSystem == "无")
                radioButtonNoPipe.Checked = true;
            else
                radioButtonDefaultPipe.Checked = true;
            if (data.DuctSystem == "无")
                radioButtonNoDuct.Checked = true;
            else
                radioButtonDefaultDuct.Checked = true;

            if (data.CableTraySystem == "无")
                radioButtonNoCableTray.Checked = true;
            else
                radioButtonDefaultCableTray.Checked = true;
            if (data.MoreSetting.Equals("更多设置"))
            {
                btnSet.Text = "更多设置";
                this.Height = Convert.ToInt32(513 * _yScaleFactor);
            }
            else
            {
                btnSet.Text = "更少设置";
                this.Height = Convert.ToInt32(213 * _yScaleFactor);
            }
            // The index matches the level combo items { "", "相对", "绝对" }: "绝对" gives 2, "相对" gives
            // 1, and any other value, empty included, gives 0.
            if (data.PipeLevelType == "绝对")
            {
                this.cmBoxPipeLevelIsRelative.SelectedIndex = 2;
            }
            else if (data.PipeLevelType == "相对")
            {
                this.cmBoxPipeLevelIsRelative.SelectedIndex = 1;
            }
            else
            {
                this.cmBoxPipeLevelIsRelative.SelectedIndex = 0;
            }
            if (data.DuctLevelType == "绝对")
            {
                this.cmBoxDuctLevelIsRelative.SelectedIndex = 2;
            }
            else if (data.DuctLevelType == "相对")
            {
                this.cmBoxDuctLevelIsRelative.SelectedIndex = 1;
            }
            else
            {
                this.cmBoxDuctLevelIsRelative.SelectedIndex = 0;
            }

            if (data.CableTrayLevelType == "绝对")
            {
                this.cmBoxCableTrayLevelIsRelative.SelectedIndex = 2;
            }
            else if (data.CableTrayLevelType == "相对")
            {
                this.cmBoxCableTrayLevelIsRelative.SelectedIndex = 1;
            }
            else
            {
                this.cmBoxCableTrayLevelIsRelative.SelectedIndex = 0;
            }

            // Each prefix combo is rebuilt from the stored list, and the stored prefix is
            // selected, or appended if it is missing; see SetPrefix.
            SetPrefix(this.cmBoxPipeLevelPrefix, data.LstPipeLevelPrefix, data.PipeLevelPrefix);
            SetPrefix(this.cmBoxDuctLevelPrefix, data.LstDuctLevelPrefix, data.DuctLevelPrefix);
            SetPrefix(this.cmBoxCableTrayPrefix, data.LstDuctLevelPrefix, data.CableTrayLevelPrefix);

            this.chkLevelShow.Checked = data.ChkLevelShow;

            // Both buttons are cleared before one is set. Only the exact text "斜线" selects slash;
            // anything else, an empty value included, selects the not-slash button.
            this.radBtnNotSlash.Checked = false;
            this.radBtnSlash.Checked = false;
            if (data.LineType == "斜线")
            {
                this.radBtnSlash.Checked = true;
            }
            else
            {
                this.radBtnNotSlash.Checked = true;
            }
            this.radBtnTextBelow.Checked = false;
            this.radBtnTextAbove.Checked = false;
            if (data.TextPosition == "文字上方")
            {
                this.radBtnTextAbove.Checked = true;
            }
            else
            {
                this.radBtnTextBelow.Checked = true;
            }
            // Both an empty stored style and a style that is not in the list fall back to an item
            // that exists. Items[0] requires DimDate.ArrowType to hold at least one entry, or this
            // line throws.
            if (data.ArrowStyle == "")
            {
                if (this.cBArrows.Items.Contains("45°箭头"))
                    cBArrows.Text = "45°箭头";
                else
                    cBArrows.Text = cBArrows.Items[0].ToString();
            }
            else
            {
                if (this.cBArrows.Items.Contains(data.ArrowStyle))
                    cBArrows.Text = data.ArrowStyle;
                else
                    cBArrows.Text = cBArrows.Items[0].ToString();
            }
            // The font uses the same fallback as the arrow, with "Tahoma" as the preferred default
            // when nothing is stored.
            if (data.strTextFont == "")
            {
                if (this.cbTextFont.Items.Contains("Tahoma"))
                    cbTextFont.Text = "Tahoma";
                else
                    cbTextFont.Text = cbTextFont.Items[0].ToString();
            }
            else
            {
                if (this.cbTextFont.Items.Contains(data.strTextFont))
                    cbTextFont.Text = data.strTextFont;
                else
                    cbTextFont.Text = cbTextFont.Items[0].ToString();
            }
            // An empty stored height becomes "3"; a stored value is shown as it stands, without
            // checking.
            if (data.strLTextHeight == "")
            {
                this.txtHeight.Text = "3";
            }
            else
            {
                this.txtHeight.Text = data.strLTextHeight;
            }
            _isClosed = false;
        }
        /// <summary>
        /// 窗口关闭时，保存数据
        /// </summary>
        private void WriteData()
        {
            FormDataConfig data = new FormDataConfig();
            data.PointLocation = this.Location;
            data.SystemType = chkSystemType.Checked;
            data.PipeDiameter = chkJing.Checked;
            data.Level = chkLevel.Checked;
            if (radioButtonDefaultPipe.Checked)
                data.PipeSystem = "有";
            else
                data.PipeSystem = "无";
            if (radioButtonDefaultDuct.Checked)
                data.DuctSystem = "有";
            else
                data.DuctSystem = "无";
            if (radioButtonDefaultCableTray.Checked)
                data.CableTraySystem = "有";
            else
                data.CableTraySystem = "无";

            if (this.btnSet.Text.Equals("更多设置"))
            {
                data.MoreSetting = "更多设置";
            }
            else
            {
                data.MoreSetting = "更少设置";
            }

            // The displayed text is stored, so the empty first item is saved as "" and reloads as
            // index 0.
            data.PipeLevelType = this.cmBoxPipeLevelIsRelative.Text;
            data.DuctLevelType = this.cmBoxDuctLevelIsRelative.Text;
            data.CableTrayLevelType = this.cmBoxCableTrayLevelIsRelative.Text;

            List<string> lstPipeLevelPrefix = new List<string>();
            // One variable is shared by all four GetPrefix calls; each call overwrites it with
            // that combo's Text before the value is copied out.
            string strPrefixToUse = "";
            GetPrefix(this.cmBoxPipeLevelPrefix, ref lstPipeLevelPrefix, ref strPrefixToUse);
            data.PipeLevelPrefix = strPrefixToUse;


            List<string> lstDuctLevelPrefix = new List<string>();
            GetPrefix(this.cmBoxDuctLevelPrefix, ref lstDuctLevelPrefix, ref strPrefixToUse);
            data.DuctLevelPrefix = strPrefixToUse;

            List<string> lstCableTrayPrefix = new List<string>();
            GetPrefix(this.cmBoxCableTrayPrefix, ref lstCableTrayPrefix, ref strPrefixToUse);
            data.CableTrayLevelPrefix = strPrefixToUse;

            data.ChkLevelShow = this.chkLevelShow.Checked;
            List<string> lstArrowStyle = new List<string>();
            // The arrow style is read through GetPrefix as well, so the value stored is
            // cBArrows.Text.
            GetPrefix(this.cBArrows, ref lstArrowStyle, ref strPrefixToUse);
            data.ArrowStyle = strPrefixToUse;

            // Only the not-slash button produces "不加斜线"; every other state is stored as "斜线".
            if (this.radBtnNotSlash.Checked)
            {
                data.LineType = "不加斜线";
            }
            else
            {
                data.LineType = "斜线";
            }
            if (this.radBtnTextBelow.Checked)
            {
                data.TextPosition = "文字下方";
            }
            else
            {
                data.TextPosition = "文字上方";
            }
            data.strTextFont = this.cbTextFont.Text;
            data.strLTextHeight = this.txtHeight.Text;
            data.WriteDataToIni();
        }
        /// <summary>
        /// 获取界面上的 cmbox 的所有取值，以及在配置文件中可以存储的值
        /// </summary>
        private void GetPrefix(ComboBox cmbox, ref List<string> lstPrefix, ref string valueUse)
        {
            lstPrefix.Clear();
            foreach (string val in cmbox.Items)
            {
                lstPrefix.Add(val);
            }
            valueUse = cmbox.Text.ToString();
        }
        /// <summary>
        /// Example with list {"A","B"}: "B" gives items A,B with index 1; "C" is appended, giving
        /// A,B,C with index 2. With duplicate matches the last one wins. An empty valueUse that is
        /// not in the list is appended as an item, but index 0 is selected whenever valueUse is
        /// empty.
        /// </summary>
        private void SetPrefix(ComboBox cmbox, List<string> lstPrefix, string valueUse)
        {
            cmbox.Items.Clear();
            int iIndex = 0;
            int i = 0;
            bool bFind = false;
            foreach (string val in lstPrefix)
            {
                if (val.CompareTo(valueUse) == 0)
                {
                    iIndex = i;
                    bFind = true;
                }
                cmbox.Items.Add(val);
                i++;
            }
            if (!bFind)
            {
                iIndex = i;
                cmbox.Items.Add(valueUse);
            }
            if (valueUse == "")
            {
                cmbox.SelectedIndex = 0;
                return;
            }
            cmbox.SelectedIndex = iIndex;
        }
        /// <summary>
        /// 在窗体在Revit窗口内移动时，使得窗体处于Revit的前台
        /// </summary>
        private void ProcessWndMSG()
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                ShowRevitInCursor();
                ActiveForm();
                return;
            }
            SetActiveWindow(this.Handle);
            Activate();
            base.Focus();
        }
        /// <summary>
        /// A message with id 0x465 is dropped here instead of reaching default processing; every
        /// other message goes to the base handler.
        /// </summary>
        protected override void DefWndProc(ref Message m)
        {
            const int WM_HOOK_MESSAGE = 0x465;

            switch (m.Msg)
            {
                case WM_HOOK_MESSAGE:
                    break;
                default:
                    base.DefWndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// SendMessage is synchronous, so this returns only after the host window has processed
        /// WM_SETFOCUS.
        /// </summary>
        private void ShowRevitInCursor()
        {
            const int WM_SETFOCUS = 0x0007;     //设置焦点

            SendMessage(_hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Sets focus on the host window, then injects an Esc press and release. keybd_event
        /// delivers to whichever window has keyboard focus, so the order of these calls matters.
        /// The key-up event is needed so Esc is not left held down.
        /// </summary>
        private void ActiveForm()
        {
            const int VK_ESCAPE = 0x1B;      // ESC键，虚拟按键
            // This constant is 0, so the key-down event is sent with no flags.
            const int KEYEVENTF_EXTENDEDKEY = 0x0;
            const int KEYEVENTF_KEYUP = 0x2;  //  当释放键时需要设置

            const int WM_SETFOCUS = 0x0007;     //设置焦点

            // Revit窗口激活
            SendMessage(_hWndRevit.Handle, WM_SETFOCUS,
                IntPtr.Zero, IntPtr.Zero);

            keybd_event(VK_ESCAPE, 0, KEYEVENTF_EXTENDEDKEY, 0); // VK_ESCAPE表示摁下Esc键

            // Escape键释放
            keybd_event(VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
        }

        /// <summary>
        /// Returning false does not consume the key. Because KeyPreview is set, this_KeyDown still
        /// sees Esc and calls Close.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            const int WM_KEYDOWN = 256;
            const int WM_SYSKEYDOWN = 260;
            if (msg.Msg == WM_KEYDOWN || msg.Msg == WM_SYSKEYDOWN)
            {
                if (keyData == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            return false;
        }
        /// <summary>
        /// Focus is handed back to the host window before saving. _isClosed is set only after
        /// WriteData returns, so a caller polling IsFormClosed sees true only once the ini has been
        /// written.
        /// </summary>
        private void this_FormClosed(object sender, FormClosedEventArgs e)
        {
            ShowRevitInCursor();
            ActiveForm();
            WriteData();
            _isClosed = true;
            if (null != _mouseHook)
            {
                _mouseHook.HookStop();
            }
        }
        /// <summary>
        /// Any exception thrown while closing on Esc is swallowed.
        /// </summary>
        private void this_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                Keys _key = e.KeyCode;
                if (_key == Keys.Escape)
                {
                    this.Close();
                }
            }
            catch { }
        }


        /// <summary>
        /// 活动Revit窗口，打开并保持Revit主界面中的输入状态
        /// </summary>
        private void this_MouseMove(object sender, MouseEventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                ShowRevitInCursor();
            }
            else
            {
                base.Focus();
            }
        }

        /// <summary>
        /// Applies the same focus rule as MouseMove, then refreshes the snapshot, so the caller's
        /// data follows each exit of the pointer.
        /// </summary>
        private void MultipePipeForm_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                ShowRevitInCursor();
            }
            else
            {
                base.Focus();
            }
            CopyData();
        }
        /// <summary>
        /// 保存界面的数据,不保存在配置文件中
        /// </summary>
        private void CopyData()
        {
            _FormDataStruct.SystemType = chkSystemType.Checked;
            _FormDataStruct.PipeDiameter = chkJing.Checked;
            _FormDataStruct.Level = chkLevel.Checked;
            if (radioButtonDefaultPipe.Checked)
                _FormDataStruct.PipeSystem = "有";
            else
                _FormDataStruct.PipeSystem = "无";
            if (radioButtonDefaultDuct.Checked)
                _FormDataStruct.DuctSystem = "有";
            else
                _FormDataStruct.DuctSystem = "无";

            if (radioButtonDefaultCableTray.Checked)
                _FormDataStruct.CableTraySystem = "有";
            else
                _FormDataStruct.CableTraySystem = "无";
            if (this.btnSet.Text.Equals("更多设置"))
            {
                _FormDataStruct.MoreSetting = "更多设置";
            }
            else
            {
                _FormDataStruct.MoreSetting = "更少设置";
            }
            _FormDataStruct.PipeLevelType = this.cmBoxPipeLevelIsRelative.Text;
            _FormDataStruct.DuctLevelType = this.cmBoxDuctLevelIsRelative.Text;
            _FormDataStruct.CableTrayLevelType = this.cmBoxCableTrayLevelIsRelative.Text;

            _FormDataStruct.PipeLevelPrefix = this.cmBoxPipeLevelPrefix.Text.ToString();
            _FormDataStruct.DuctLevelPrefix = this.cmBoxDuctLevelPrefix.Text.ToString();
            _FormDataStruct.CableTrayLevelPrefix = this.cmBoxCableTrayPrefix.Text.ToString();
            _FormDataStruct.ChkLevelShow = this.chkLevelShow.Checked;
            _FormDataStruct.ArrowStyle = this.cBArrows.Text.ToString();

            if (this.radBtnNotSlash.Checked)
            {
                _FormDataStruct.LineType = "不加斜线";
            }
            else
            {
                _FormDataStruct.LineType = "斜线";
            }
            if (this.radBtnTextBelow.Checked)
            {
                _FormDataStruct.TextPosition = "文字下方";
            }
            else
            {
                _FormDataStruct.TextPosition = "文字上方";
            }
            _FormDataStruct.strTextFont = this.cbTextFont.Text;
            _FormDataStruct.strLTextHeight = this.txtHeight.Text;
        }
        /// <summary>
        /// 增减设置调整窗体大小
        /// </summary>
        private void btnSet_Click(object sender, EventArgs e)
        {
            if (this.btnSet.Text.Equals("更多设置"))
            {
                this.btnSet.Text = "更少设置";
                this.Height = Convert.ToInt32(213 * _yScaleFactor);
            }
            else
            {
                this.btnSet.Text = "更多设置";
                this.Height = Convert.ToInt32(513 * _yScaleFactor);
            }
        }
        /// <summary>
        /// A null list leaves the combo untouched. Items are appended without clearing, so a second
        /// call adds duplicates. The first item is selected if any exist.
        /// </summary>
        public static void AddCombItems(List<string> levelList, ComboBox cb)
        {
            if (levelList != null)
            {
                foreach (string level in levelList)
                {
                    cb.Items.Add(level);
                }
                if (cb.Items.Count > 0)
                {
                    cb.SelectedIndex = 0;
                }
            }
        }
        /// <summary>
        /// Also fires when SetData assigns SelectedIndex during Load, so the snapshot gets the
        /// restored level type before any user input.
        /// </summary>
        private void cmBoxPipeLevelIsRelative_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._FormDataStruct.PipeLevelType = this.cmBoxPipeLevelIsRelative.Text;
        }

        private void cmBoxDuctLevelIsRelative_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._FormDataStruct.DuctLevelType = this.cmBoxDuctLevelIsRelative.Text;
        }

        private void cmBoxCableTrayLevelIsRelative_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._FormDataStruct.CableTrayLevelType = this.cmBoxCableTrayLevelIsRelative.Text;
        }
        #endregion

        /// <summary>
        /// Disposes the components container if one exists, then lets the base form release its own
        /// resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码
        /// <summary>
        /// The level group box is a local variable, reachable only through Controls. Its three
        /// level combos hold { "", "相对", "绝对" } in the order SetData's index mapping relies on. The
        /// content group, the toggle button, the level group and the style group are stacked top to
        /// bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkLevelShow = new CheckBox();
            this.cmBoxCableTrayPrefix = new Assist.HYComboBox();
            this.labelCableTrayPrefix = new Label();
            this.cmBoxCableTrayLevelIsRelative = new Assist.HYComboBox();
            this.labelCableTrayLevel = new Label();
            this.cmBoxDuctLevelPrefix = new Assist.HYComboBox();
            this.labelDuctPrefix = new Label();
            this.cmBoxDuctLevelIsRelative = new Assist.HYComboBox();
            this.labelDuctLevel = new Label();
            this.cmBoxPipeLevelPrefix = new Assist.HYComboBox();
            this.labelPipePrefix = new Label();
            this.cmBoxPipeLevelIsRelative = new Assist.HYComboBox();
            this.labelPipeLevel = new Label();
            this.groupBoxStyle = new HYGroupBoxBlackSide();
            this.txtHeight = new WelviVio.Controls.HYComboBox();
            this.labelTextHeight = new Label();
            this.cbTextFont = new ComboBox();
            this.labelTextFont = new Label();
            this.panelTextPosition = new Panel();
            this.radBtnTextAbove = new RadioButton();
            this.radBtnTextBelow = new RadioButton();
            this.labelTextPosition = new Label();
            this.panelLineType = new Panel();
            this.radBtnSlash = new RadioButton();
            this.radBtnNotSlash = new RadioButton();
            this.labelLineType = new Label();
            this.cBArrows = new ComboBox();
            this.labelArrow = new Label();
            this.groupBoxContent = new HYGroupBoxBlackSide();
            this.panelCableTray = new Panel();
            this.radioButtonNoCableTray = new RadioButton();
            this.radioButtonDefaultCableTray = new RadioButton();
            this.labelCableTray = new Label();
            this.panelDuct = new Panel();
            this.radioButtonNoDuct = new RadioButton();
            this.radioButtonDefaultDuct = new RadioButton();
            this.labelDuct = new Label();
            this.chkLevel = new CheckBox();
            this.panelPipe = new Panel();
            this.radioButtonNoPipe = new RadioButton();
            this.radioButtonDefaultPipe = new RadioButton();
            this.labelPipe = new Label();
            this.chkJing = new CheckBox();
            this.chkSystemType = new CheckBox();
            this.btnSet = new Button();
            HYGroupBoxBlackSide groupBoxLevel = new HYGroupBoxBlackSide();
            groupBoxLevel.SuspendLayout();
            this.groupBoxStyle.SuspendLayout();
            this.panelTextPosition.SuspendLayout();
            this.panelLineType.SuspendLayout();
            this.groupBoxContent.SuspendLayout();
            this.panelCableTray.SuspendLayout();
            this.panelDuct.SuspendLayout();
            this.panelPipe.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxLevel
            // 
            groupBoxLevel.Controls.Add(this.chkLevelShow);
            groupBoxLevel.Controls.Add(this.cmBoxCableTrayPrefix);
            groupBoxLevel.Controls.Add(this.labelCableTrayPrefix);
            groupBoxLevel.Controls.Add(this.cmBoxCableTrayLevelIsRelative);
            groupBoxLevel.Controls.Add(this.labelCableTrayLevel);
            groupBoxLevel.Controls.Add(this.cmBoxDuctLevelPrefix);
            groupBoxLevel.Controls.Add(this.labelDuctPrefix);
            groupBoxLevel.Controls.Add(this.cmBoxDuctLevelIsRelative);
            groupBoxLevel.Controls.Add(this.labelDuctLevel);
            groupBoxLevel.Controls.Add(this.cmBoxPipeLevelPrefix);
            groupBoxLevel.Controls.Add(this.labelPipePrefix);
            groupBoxLevel.Controls.Add(this.cmBoxPipeLevelIsRelative);
            groupBoxLevel.Controls.Add(this.labelPipeLevel);
            groupBoxLevel.Location = new Point(6, 175);
            groupBoxLevel.Name = "groupBoxLevel";
            groupBoxLevel.Size = new Size(282, 133);
            groupBoxLevel.TabIndex = 7;
            groupBoxLevel.TabStop = false;
            groupBoxLevel.Text = "";
            // 
            // chkLevelShow
            // 
            this.chkLevelShow.AutoSize = true;
            this.chkLevelShow.Location = new Point(14, 111);
            this.chkLevelShow.Name = "chkLevelShow";
            this.chkLevelShow.Size = new Size(102, 16);
            this.chkLevelShow.TabIndex = 47;
            this.chkLevelShow.Text = "";
            this.chkLevelShow.UseVisualStyleBackColor = true;
            // 
            // cmBoxCableTrayPrefix
            // 
            this.cmBoxCableTrayPrefix.FormattingEnabled = true;
            this.cmBoxCableTrayPrefix.Location = new Point(211, 81);
            this.cmBoxCableTrayPrefix.Name = "cmBoxCableTrayPrefix";
            this.cmBoxCableTrayPrefix.Size = new Size(60, 20);
            this.cmBoxCableTrayPrefix.TabIndex = 46;
            // 
            // labelCableTrayPrefix
            // 
            this.labelCableTrayPrefix.AutoSize = true;
            this.labelCableTrayPrefix.Location = new Point(176, 84);
            this.labelCableTrayPrefix.Name = "labelCableTrayPrefix";
            this.labelCableTrayPrefix.Size = new Size(29, 12);
            this.labelCableTrayPrefix.TabIndex = 45;
            this.labelCableTrayPrefix.Text = "";
            // 
            // cmBoxCableTrayLevelIsRelative
            // 
            this.cmBoxCableTrayLevelIsRelative.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmBoxCableTrayLevelIsRelative.FormattingEnabled = true;
            this.cmBoxCableTrayLevelIsRelative.Items.AddRange(new object[] { "", "相对", "绝对" });
            this.cmBoxCableTrayLevelIsRelative.Location = new Point(94, 81);
            this.cmBoxCableTrayLevelIsRelative.Name = "cmBoxCableTrayLevelIsRelative";
            this.cmBoxCableTrayLevelIsRelative.Size = new Size(60, 20);
            this.cmBoxCableTrayLevelIsRelative.TabIndex = 44;
            this.cmBoxCableTrayLevelIsRelative.SelectedIndexChanged += new EventHandler(this.cmBoxCableTrayLevelIsRelative_SelectedIndexChanged);
            // 
            // labelCableTrayLevel
            // 
            this.labelCableTrayLevel.AutoSize = true;
            this.labelCableTrayLevel.Location = new Point(11, 84);
            this.labelCableTrayLevel.Name = "labelCableTrayLevel";
            this.labelCableTrayLevel.Size = new Size(77, 12);
            this.labelCableTrayLevel.TabIndex = 43;
            this.labelCableTrayLevel.Text = "";
            // 
            // cmBoxDuctLevelPrefix
            // 
            this.cmBoxDuctLevelPrefix.FormattingEnabled = true;
            this.cmBoxDuctLevelPrefix.Location = new Point(211, 52);
            this.cmBoxDuctLevelPrefix.Name = "cmBoxDuctLevelPrefix";
            this.cmBoxDuctLevelPrefix.Size = new Size(60, 20);
            this.cmBoxDuctLevelPrefix.TabIndex = 42;
            // 
            // labelDuctPrefix
            // 
            this.labelDuctPrefix.AutoSize = true;
            this.labelDuctPrefix.Location = new Point(176, 55);
            this.labelDuctPrefix.Name = "labelDuctPrefix";
            this.labelDuctPrefix.Size = new Size(29, 12);
            this.labelDuctPrefix.TabIndex = 41;
            this.labelDuctPrefix.Text = "";
            // 
            // cmBoxDuctLevelIsRelative
            // 
            this.cmBoxDuctLevelIsRelative.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmBoxDuctLevelIsRelative.FormattingEnabled = true;
            this.cmBoxDuctLevelIsRelative.Items.AddRange(new object[] { "", "相对", "绝对" });
            this.cmBoxDuctLevelIsRelative.Location = new Point(94, 52);
            this.cmBoxDuctLevelIsRelative.Name = "cmBoxDuctLevelIsRelative";
            this.cmBoxDuctLevelIsRelative.Size = new Size(60, 20);
            this.cmBoxDuctLevelIsRelative.TabIndex = 40;
            this.cmBoxDuctLevelIsRelative.SelectedIndexChanged += new EventHandler(this.cmBoxDuctLevelIsRelative_SelectedIndexChanged);
            // 
            // labelDuctLevel
            // 
            this.labelDuctLevel.AutoSize = true;
            this.labelDuctLevel.Location = new Point(11, 55);
            this.labelDuctLevel.Name = "labelDuctLevel";
            this.labelDuctLevel.Size = new Size(77, 12);
            this.labelDuctLevel.TabIndex = 39;
            this.labelDuctLevel.Text = "";
            // 
            // cmBoxPipeLevelPrefix
            // 
            this.cmBoxPipeLevelPrefix.FormattingEnabled = true;
            this.cmBoxPipeLevelPrefix.Location = new Point(211, 23);
            this.cmBoxPipeLevelPrefix.Name = "cmBoxPipeLevelPrefix";
            this.cmBoxPipeLevelPrefix.Size = new Size(60, 20);
            this.cmBoxPipeLevelPrefix.TabIndex = 38;
            // 
            // labelPipePrefix
            // 
            this.labelPipePrefix.AutoSize = true;
            this.labelPipePrefix.Location = new Point(176, 26);
            this.labelPipePrefix.Name = "labelPipePrefix";
            this.labelPipePrefix.Size = new Size(29, 12);
            this.labelPipePrefix.TabIndex = 37;
            this.labelPipePrefix.Text = "";
            // 
            // cmBoxPipeLevelIsRelative
            // 
            this.cmBoxPipeLevelIsRelative.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmBoxPipeLevelIsRelative.FormattingEnabled = true;
            this.cmBoxPipeLevelIsRelative.Items.AddRange(new object[] { "", "相对", "绝对" });
            this.cmBoxPipeLevelIsRelative.Location = new Point(94, 23);
            this.cmBoxPipeLevelIsRelative.Name = "cmBoxPipeLevelIsRelative";
            this.cmBoxPipeLevelIsRelative.Size = new Size(60, 20);
            this.cmBoxPipeLevelIsRelative.TabIndex = 36;
            this.cmBoxPipeLevelIsRelative.SelectedIndexChanged += new EventHandler(this.cmBoxPipeLevelIsRelative_SelectedIndexChanged);
            // 
            // labelPipeLevel
            // 
            this.labelPipeLevel.AutoSize = true;
            this.labelPipeLevel.Location = new Point(11, 26);
            this.labelPipeLevel.Name = "labelPipeLevel";
            this.labelPipeLevel.Size = new Size(77, 12);
            this.labelPipeLevel.TabIndex = 35;
            this.labelPipeLevel.Text = "";
            // 
            // groupBoxStyle
            // 
            this.groupBoxStyle.Controls.Add(this.txtHeight);
            this.groupBoxStyle.Controls.Add(this.labelTextHeight);
            this.groupBoxStyle.Controls.Add(this.cbTextFont);
            this.groupBoxStyle.Controls.Add(this.labelTextFont);
            this.groupBoxStyle.Controls.Add(this.panelTextPosition);
            this.groupBoxStyle.Controls.Add(this.panelLineType);
            this.groupBoxStyle.Controls.Add(this.cBArrows);
            this.groupBoxStyle.Controls.Add(this.labelArrow);
            this.groupBoxStyle.Location = new Point(6, 314);
            this.groupBoxStyle.Name = "groupBoxStyle";
            this.groupBoxStyle.Size = new Size(282, 153);
            this.groupBoxStyle.TabIndex = 4;
            this.groupBoxStyle.TabStop = false;
            this.groupBoxStyle.Text = "";
            // 
            // txtHeight
            // 
            this.txtHeight.AllowEdit = true;
            this.txtHeight.BorderStyle = BorderStyle.FixedSingle;
            this.txtHeight.DataSource = null;
            this.txtHeight.DisplayMember = "";
            this.txtHeight.DropDownWidth = 166;
            this.txtHeight.IsInt = NumberType.Double;
            this.txtHeight.IsNumber = InputSelection.Number;
            this.txtHeight.IsPositive = SymbolSelect.Positive;
            this.txtHeight.Location = new Point(103, 126);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.SelectedIndex = -1;
            this.txtHeight.SelectedItem = null;
            this.txtHeight.Size = new Size(168, 20);
            this.txtHeight.TabIndex = 48;
            // 
            // labelTextHeight
            // 
            this.labelTextHeight.AutoSize = true;
            this.labelTextHeight.Location = new Point(9, 129);
            this.labelTextHeight.Name = "labelTextHeight";
            this.labelTextHeight.Size = new Size(53, 12);
            this.labelTextHeight.TabIndex = 36;
            this.labelTextHeight.Text = "";
            // 
            // cbTextFont
            // 
            this.cbTextFont.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbTextFont.FormattingEnabled = true;
            this.cbTextFont.Location = new Point(104, 100);
            this.cbTextFont.Name = "cbTextFont";
            this.cbTextFont.Size = new Size(167, 20);
            this.cbTextFont.TabIndex = 35;
            // 
            // labelTextFont
            // 
            this.labelTextFont.AutoSize = true;
            this.labelTextFont.Location = new Point(9, 103);
            this.labelTextFont.Name = "labelTextFont";
            this.labelTextFont.Size = new Size(53, 12);
            this.labelTextFont.TabIndex = 34;
            this.labelTextFont.Text = "";
            // 
            // panelTextPosition
            // 
            this.panelTextPosition.Controls.Add(this.radBtnTextAbove);
            this.panelTextPosition.Controls.Add(this.radBtnTextBelow);
            this.panelTextPosition.Controls.Add(this.labelTextPosition);
            this.panelTextPosition.Location = new Point(9, 44);
            this.panelTextPosition.Name = "panelTextPosition";
            this.panelTextPosition.Size = new Size(262, 26);
            this.panelTextPosition.TabIndex = 33;
            // 
            // radBtnTextAbove
            // 
            this.radBtnTextAbove.AutoSize = true;
            this.radBtnTextAbove.Location = new Point(183, 5);
            this.radBtnTextAbove.Name = "radBtnTextAbove";
            this.radBtnTextAbove.Size = new Size(47, 16);
            this.radBtnTextAbove.TabIndex = 34;
            this.radBtnTextAbove.TabStop = true;
            this.radBtnTextAbove.Text = "文字上方";
            this.radBtnTextAbove.UseVisualStyleBackColor = true;
            // 
            // radBtnTextBelow
            // 
            this.radBtnTextBelow.AutoSize = true;
            this.radBtnTextBelow.Location = new Point(94, 5);
            this.radBtnTextBelow.Name = "radBtnTextBelow";
            this.radBtnTextBelow.Size = new Size(47, 16);
            this.radBtnTextBelow.TabIndex = 33;
            this.radBtnTextBelow.TabStop = true;
            this.radBtnTextBelow.Text = "文字下方";
            this.radBtnTextBelow.UseVisualStyleBackColor = true;
            // 
            // labelTextPosition
            // 
            this.labelTextPosition.AutoSize = true;
            this.labelTextPosition.Location = new Point(1, 7);
            this.labelTextPosition.Name = "labelTextPosition";
            this.labelTextPosition.Size = new Size(53, 12);
            this.labelTextPosition.TabIndex = 32;
            this.labelTextPosition.Text = "";
            // 
            // panelLineType
            // 
            this.panelLineType.Controls.Add(this.radBtnSlash);
            this.panelLineType.Controls.Add(this.radBtnNotSlash);
            this.panelLineType.Controls.Add(this.labelLineType);
            this.panelLineType.Location = new Point(9, 15);
            this.panelLineType.Name = "panelLineType";
            this.panelLineType.Size = new Size(262, 30);
            this.panelLineType.TabIndex = 32;
            // 
            // radBtnSlash
            // 
            this.radBtnSlash.AutoSize = true;
            this.radBtnSlash.Location = new Point(183, 8);
            this.radBtnSlash.Name = "radBtnSlash";
            this.radBtnSlash.Size = new Size(47, 16);
            this.radBtnSlash.TabIndex = 32;
            this.radBtnSlash.TabStop = true;
            this.radBtnSlash.Text = "斜线";
            this.radBtnSlash.UseVisualStyleBackColor = true;
            // 
            // radBtnNotSlash
            // 
            this.radBtnNotSlash.AutoSize = true;
            this.radBtnNotSlash.Location = new Point(94, 9);
            this.radBtnNotSlash.Name = "radBtnNotSlash";
            this.radBtnNotSlash.Size = new Size(47, 16);
            this.radBtnNotSlash.TabIndex = 31;
            this.radBtnNotSlash.TabStop = true;
            this.radBtnNotSlash.Text = "不加斜线";
            this.radBtnNotSlash.UseVisualStyleBackColor = true;
            // 
            // labelLineType
            // 
            this.labelLineType.AutoSize = true;
            this.labelLineType.Location = new Point(2, 10);
            this.labelLineType.Name = "labelLineType";
            this.labelLineType.Size = new Size(53, 12);
            this.labelLineType.TabIndex = 30;
            this.labelLineType.Text = "";
            // 
            // cBArrows
            // 
            this.cBArrows.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cBArrows.FormattingEnabled = true;
            this.cBArrows.Location = new Point(104, 74);
            this.cBArrows.Name = "cBArrows";
            this.cBArrows.Size = new Size(167, 20);
            this.cBArrows.TabIndex = 21;
            // 
            // labelArrow
            // 
            this.labelArrow.AutoSize = true;
            this.labelArrow.Location = new Point(9, 77);
            this.labelArrow.Name = "labelArrow";
            this.labelArrow.Size = new Size(53, 12);
            this.labelArrow.TabIndex = 20;
            this.labelArrow.Text = "";
            // 
            // groupBoxContent
            // 
            this.groupBoxContent.Controls.Add(this.panelCableTray);
            this.groupBoxContent.Controls.Add(this.panelDuct);
            this.groupBoxContent.Controls.Add(this.chkLevel);
            this.groupBoxContent.Controls.Add(this.panelPipe);
            this.groupBoxContent.Controls.Add(this.chkJing);
            this.groupBoxContent.Controls.Add(this.chkSystemType);
            this.groupBoxContent.Location = new Point(6, 5);
            this.groupBoxContent.Name = "groupBoxContent";
            this.groupBoxContent.Size = new Size(282, 135);
            this.groupBoxContent.TabIndex = 5;
            this.groupBoxContent.TabStop = false;
            this.groupBoxContent.Text = "";
            // 
            // panelCableTray
            // 
            this.panelCableTray.Controls.Add(this.radioButtonNoCableTray);
            this.panelCableTray.Controls.Add(this.radioButtonDefaultCableTray);
            this.panelCableTray.Controls.Add(this.labelCableTray);
            this.panelCableTray.Location = new Point(6, 102);
            this.panelCableTray.Name = "panelCableTray";
            this.panelCableTray.Size = new Size(270, 27);
            this.panelCableTray.TabIndex = 38;
            // 
            // radioButtonNoCableTray
            // 
            this.radioButtonNoCableTray.AutoSize = true;
            this.radioButtonNoCableTray.Location = new Point(196, 7);
            this.radioButtonNoCableTray.Name = "radioButtonNoCableTray";
            this.radioButtonNoCableTray.Size = new Size(71, 16);
            this.radioButtonNoCableTray.TabIndex = 33;
            this.radioButtonNoCableTray.TabStop = true;
            this.radioButtonNoCableTray.Text = "";
            this.radioButtonNoCableTray.UseVisualStyleBackColor = true;
            // 
            // radioButtonDefaultCableTray
            // 
            this.radioButtonDefaultCableTray.AutoSize = true;
            this.radioButtonDefaultCableTray.Location = new Point(101, 7);
            this.radioButtonDefaultCableTray.Name = "radioButtonDefaultCableTray";
            this.radioButtonDefaultCableTray.Size = new Size(71, 16);
            this.radioButtonDefaultCableTray.TabIndex = 32;
            this.radioButtonDefaultCableTray.TabStop = true;
            this.radioButtonDefaultCableTray.Text = "";
            this.radioButtonDefaultCableTray.UseVisualStyleBackColor = true;
            // 
            // labelCableTray
            // 
            this.labelCableTray.AutoSize = true;
            this.labelCableTray.Location = new Point(6, 9);
            this.labelCableTray.Name = "labelCableTray";
            this.labelCableTray.Size = new Size(53, 12);
            this.labelCableTray.TabIndex = 31;
            this.labelCableTray.Text = "";
            // 
            // panelDuct
            // 
            this.panelDuct.Controls.Add(this.radioButtonNoDuct);
            this.panelDuct.Controls.Add(this.radioButtonDefaultDuct);
            this.panelDuct.Controls.Add(this.labelDuct);
            this.panelDuct.Location = new Point(6, 72);
            this.panelDuct.Name = "panelDuct";
            this.panelDuct.Size = new Size(270, 27);
            this.panelDuct.TabIndex = 37;
            // 
            // radioButtonNoDuct
            // 
            this.radioButtonNoDuct.AutoSize = true;
            this.radioButtonNoDuct.Location = new Point(196, 7);
            this.radioButtonNoDuct.Name = "radioButtonNoDuct";
            this.radioButtonNoDuct.Size = new Size(71, 16);
            this.radioButtonNoDuct.TabIndex = 33;
            this.radioButtonNoDuct.TabStop = true;
            this.radioButtonNoDuct.Text = "";
            this.radioButtonNoDuct.UseVisualStyleBackColor = true;
            // 
            // radioButtonDefaultDuct
            // 
            this.radioButtonDefaultDuct.AutoSize = true;
            this.radioButtonDefaultDuct.Location = new Point(101, 7);
            this.radioButtonDefaultDuct.Name = "radioButtonDefaultDuct";
            this.radioButtonDefaultDuct.Size = new Size(71, 16);
            this.radioButtonDefaultDuct.TabIndex = 32;
            this.radioButtonDefaultDuct.TabStop = true;
            this.radioButtonDefaultDuct.Text = "";
            this.radioButtonDefaultDuct.UseVisualStyleBackColor = true;
            // 
            // labelDuct
            // 
            this.labelDuct.AutoSize = true;
            this.labelDuct.Location = new Point(6, 9);
            this.labelDuct.Name = "labelDuct";
            this.labelDuct.Size = new Size(53, 12);
            this.labelDuct.TabIndex = 31;
            this.labelDuct.Text = "";
            // 
            // chkLevel
            // 
            this.chkLevel.AutoSize = true;
            this.chkLevel.Checked = true;
            this.chkLevel.CheckState = CheckState.Checked;
            this.chkLevel.Location = new Point(203, 19);
            this.chkLevel.Name = "chkLevel";
            this.chkLevel.Size = new Size(48, 16);
            this.chkLevel.TabIndex = 5;
            this.chkLevel.Text = "";
            this.chkLevel.UseVisualStyleBackColor = true;
            // 
            // panelPipe
            // 
            this.panelPipe.Controls.Add(this.radioButtonNoPipe);
            this.panelPipe.Controls.Add(this.radioButtonDefaultPipe);
            this.panelPipe.Controls.Add(this.labelPipe);
            this.panelPipe.Location = new Point(6, 42);
            this.panelPipe.Name = "panelPipe";
            this.panelPipe.Size = new Size(270, 27);
            this.panelPipe.TabIndex = 36;
            // 
            // radioButtonNoPipe
            // 
            this.radioButtonNoPipe.AutoSize = true;
            this.radioButtonNoPipe.Location = new Point(196, 7);
            this.radioButtonNoPipe.Name = "radioButtonNoPipe";
            this.radioButtonNoPipe.Size = new Size(71, 16);
            this.radioButtonNoPipe.TabIndex = 33;
            this.radioButtonNoPipe.TabStop = true;
            this.radioButtonNoPipe.Text = "";
            this.radioButtonNoPipe.UseVisualStyleBackColor = true;
            // 
            // radioButtonDefaultPipe
            // 
            this.radioButtonDefaultPipe.AutoSize = true;
            this.radioButtonDefaultPipe.Location = new Point(101, 7);
            this.radioButtonDefaultPipe.Name = "radioButtonDefaultPipe";
            this.radioButtonDefaultPipe.Size = new Size(71, 16);
            this.radioButtonDefaultPipe.TabIndex = 32;
            this.radioButtonDefaultPipe.TabStop = true;
            this.radioButtonDefaultPipe.Text = "";
            this.radioButtonDefaultPipe.UseVisualStyleBackColor = true;
            // 
            // labelPipe
            // 
            this.labelPipe.AutoSize = true;
            this.labelPipe.Location = new Point(6, 9);
            this.labelPipe.Name = "labelPipe";
            this.labelPipe.Size = new Size(53, 12);
            this.labelPipe.TabIndex = 31;
            this.labelPipe.Text = "";
            // 
            // chkJing
            // 
            this.chkJing.AutoSize = true;
            this.chkJing.Checked = true;
            this.chkJing.CheckState = CheckState.Checked;
            this.chkJing.Location = new Point(107, 19);
            this.chkJing.Name = "chkJing";
            this.chkJing.Size = new Size(84, 16);
            this.chkJing.TabIndex = 4;
            this.chkJing.Text = "";
            this.chkJing.UseVisualStyleBackColor = true;
            // 
            // chkSystemType
            // 
            this.chkSystemType.AutoSize = true;
            this.chkSystemType.Checked = true;
            this.chkSystemType.CheckState = CheckState.Checked;
            this.chkSystemType.Location = new Point(15, 19);
            this.chkSystemType.Name = "chkSystemType";
            this.chkSystemType.Size = new Size(72, 16);
            this.chkSystemType.TabIndex = 3;
            this.chkSystemType.Text = "";
            this.chkSystemType.UseVisualStyleBackColor = true;
            // 
            // btnSet
            // 
            this.btnSet.Location = new Point(6, 146);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new Size(282, 23);
            this.btnSet.TabIndex = 6;
            this.btnSet.Text = "更少设置";
            this.btnSet.UseVisualStyleBackColor = true;
            this.btnSet.Click += new EventHandler(this.btnSet_Click);
            // 
            // MultipePipeForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new Size(295, 475);
            this.Controls.Add(groupBoxLevel);
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.groupBoxContent);
            this.Controls.Add(this.groupBoxStyle);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MultipePipeForm";
            this.ShowInTaskbar = false;
            this.Text = "";
            this.FormClosed += new FormClosedEventHandler(this.this_FormClosed);
            this.Load += new EventHandler(this.MultipePipeForm_Load);
            this.KeyDown += new KeyEventHandler(this.this_KeyDown);
            this.MouseLeave += new EventHandler(this.MultipePipeForm_MouseLeave);
            this.MouseMove += new MouseEventHandler(this.this_MouseMove);
            groupBoxLevel.ResumeLayout(false);
            groupBoxLevel.PerformLayout();
            this.groupBoxStyle.ResumeLayout(false);
            this.groupBoxStyle.PerformLayout();
            this.panelTextPosition.ResumeLayout(false);
            this.panelTextPosition.PerformLayout();
            this.panelLineType.ResumeLayout(false);
            this.panelLineType.PerformLayout();
            this.groupBoxContent.ResumeLayout(false);
            this.groupBoxContent.PerformLayout();
            this.panelCableTray.ResumeLayout(false);
            this.panelCableTray.PerformLayout();
            this.panelDuct.ResumeLayout(false);
            this.panelDuct.PerformLayout();
            this.panelPipe.ResumeLayout(false);
            this.panelPipe.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
