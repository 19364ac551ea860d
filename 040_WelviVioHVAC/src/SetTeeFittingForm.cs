/*
 * Shows a small dialog where the user picks a tee fitting style with two image buttons, one of
 * four alignment options with radio buttons, and a positive whole-number diameter, and keeps those
 * choices in HVACUserSetting between openings. On Load, ControlInfoManager restores the saved
 * layout, and DataAssign then pushes the three stored settings into the controls, whose event
 * handlers copy them back into m_GTeeName, m_GTeeAlign and m_GTeeDiameter. Those three fields are
 * the shared state: button clicks, radio changes and diameter checks update them, FormClosing
 * writes all three back, and GetTeeName, GetConnStyle and GetConnDiameter expose them. Closing
 * also sends WM_ACTIVATE to the Revit handle and synthesizes an Escape key press.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using WelviVio.LIB;
using System.Text.RegularExpressions;
using WelviVio.Controls;
using WelviVio.LIB.HYControls;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 设置通头连接参数的窗口
    /// </summary>
    public partial class SetTeeFittingForm : Form
    {
        #region 按键模拟

        /// <summary>
        /// 模拟键盘按键
        /// </summary>
        /// <param name="bVk"></param>
        /// <param name="bScan"></param>
        /// <param name="dwFlags"></param>
        /// <param name="dwExtraInfo"></param>
        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// 发送WINDOW消息
        /// </summary>
        /// <param name="hwnd">接受消息的窗体句柄</param>
        /// <param name="wMsg">消息标识符</param>
        /// <param name="wParam">附加的消息特定信息</param>
        /// <param name="lParam">附加的消息特定信息</param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        #endregion

        #region 全局变量

        /// <summary>
        /// 通头放置方式
        /// </summary>
        string m_GTeeName;

        /// <summary>
        /// 支管到通头对齐方式
        /// </summary>
        string m_GTeeAlign;

        /// <summary>
        /// 存储按钮间的规格
        /// </summary>
        string m_GTeeDiameter;

        /// <summary>
        /// 用户设置读写类
        /// </summary>
        WelviVio.DataModel.HVACUserSetting welviVio = new WelviVio.DataModel.HVACUserSetting();

        /// <summary>
        /// 控件信息类
        /// </summary>
        private VelbeNex.FormUtility.ControlInfoManager _controlInfoManager = null;

        /// <summary>
        /// Revit窗体实例句柄
        /// </summary>
        HYWindowHandle _hWndRevit;

        /// <summary>
        /// 正则判断是否输入的是数字
        /// </summary>
        Regex regisDoub;

        #endregion

        #region 构造函数

        /// <summary>
        /// 设置通头连接参数的窗口构造函数
        /// </summary>
        public SetTeeFittingForm()
        {
            #region 读配置文件获得存储的信息，并给界面赋值

            // Start with empty strings so the fields are never null before DataAssign fills them
            // from the stored settings.
            m_GTeeName = "";
            m_GTeeAlign = "";
            m_GTeeDiameter = "";

            _hWndRevit = HengLianLiPipeNew.hWndRevit;
            // Accepts only positive whole numbers without a leading zero: "150" and "7" match,
            // while "0", "015", "1.5", "-3" and the empty string do not. Both diameter handlers
            // test the trimmed text against it.
            regisDoub = new Regex(@"^[1-9]{1}([0-9]{0,}){0,1}$");
            InitializeComponent();
            
            // These calls come after InitializeComponent so that the form and its controls exist
            // when they are handed over.
            new HYProcessTools().ShowInTaskbarChange(this);
            
            List<KeyValuePair<Control, bool>> extControlDic = new List<KeyValuePair<Control, bool>>();
            
            // No extra controls are registered. The manager is keyed by Define.HVACSetConnectStyle
            // and is used on Load to restore, and on FormClosing to save, the form's control
            // state.
            this._controlInfoManager = new VelbeNex.FormUtility.ControlInfoManager(this, extControlDic, Define.HVACSetConnectStyle, null);
            
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;

            #endregion
        }
        /// <summary>
        /// 设置通头连接参数的窗口构造函数
        /// </summary>
        public SetTeeFittingForm(WelviVio.LIB.HYWindowHandle hWndRevit)
        {
            #region 读配置文件获得存储的信息，并给界面赋值

            m_GTeeName = "";
            m_GTeeAlign = "";
            m_GTeeDiameter = "";

            // The static handle is taken first and then replaced below by the handle passed in, so
            // this overload always ends up using its argument.
            _hWndRevit = HengLianLiPipeNew.hWndRevit;
            regisDoub = new Regex(@"^[1-9]{1}([0-9]{0,}){0,1}$");
            InitializeComponent();
            
            new HYProcessTools().ShowInTaskbarChange(this);
            
            List<KeyValuePair<Control, bool>> extControlDic = new List<KeyValuePair<Control, bool>>();
            
            this._controlInfoManager = new VelbeNex.FormUtility.ControlInfoManager(this, extControlDic, Define.HVACSetConnectStyle, null);
            
            this.Icon = WelviVio.LIB.Resource.WelviVioIcon;

            //获取句柄
            this._hWndRevit = hWndRevit;

            #endregion
        }
        #endregion

        #region 内部函数
        /// <summary>
        /// 窗口加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HVACSetTeeFitting_Load(object sender, EventArgs e)
        {
            //未能恢复保存的界面信息时使用默认位置
            if (this._controlInfoManager != null && !this._controlInfoManager.SetControlInfoToForm())
            {
                // Used only when the saved layout could not be applied. StartPosition is Manual in
                // the designer, so this Location is honoured.
                this.Location = new Point(230, 170);
            }
            // DataAssign runs after the layout restore, so its values are the ones left in the
            // controls.
            DataAssign();
        }
        /// <summary>
        /// 界面赋值
        /// </summary>
        private void DataAssign()
        {
            // PerformClickSelectandFocus raises the button's Click, so GroupBoxButton_Click
            // highlights that button and overwrites m_GTeeName from the button's Name rather than
            // keeping the stored text.
            m_GTeeName = welviVio.GetHConnRPipeTee();

            if (m_GTeeName == Define.HVACHConGoLeft)
            {
                PerformClickSelectandFocus(BtnRevolveX);
            }
            else if (m_GTeeName == Define.HVACHConGoRight)
            {
                PerformClickSelectandFocus(BtnRevolveY);
            }
            else
            {
                // Any other stored text, including an empty string, falls back to BtnRevolveX.
                PerformClickSelectandFocus(BtnRevolveX);
            }

            //获取用户存储的参数
            m_GTeeAlign = welviVio.GetHConnRPipeAlign();

            // Checking one radio button unchecks the others in HYGroupBoxRadioButton, and any
            // unknown value selects rbConnStyleC. Checking or unchecking C raises
            // rbConnStyleC_CheckedChanged, which refreshes m_GTeeAlign.
            switch (m_GTeeAlign)
            {
                case Define.HVACHConRPHC:
                    rbConnStyleA.Checked = true;
                    break;
                case Define.HVACHConRPVC:
                    rbConnStyleB.Checked = true;
                    break;
                case Define.HVACHConRPTU:
                    rbConnStyleC.Checked = true;
                    break;
                case Define.HVACHConRPTD:
                    rbConnStyleD.Checked = true;
                    break;
                default:
                    rbConnStyleC.Checked = true;
                    break;
            }

            //获取用户存储的参数
            m_GTeeDiameter = welviVio.GetHConnRPipeDiameter();

            // An empty stored diameter is replaced by Define.HVACHConRPDiameterCommentDefault.
            // Setting Text raises TbDiameterName_TextChanged, which copies the text into
            // m_GTeeDiameter only if it passes the regex; otherwise that handler shows the message
            // and undoes the change.
            this.TbDiameterName.Text = m_GTeeDiameter == "" ?Define.HVACHConRPDiameterCommentDefault: m_GTeeDiameter;
            
        }
        /// <summary>
        /// 执行按钮按下
        /// </summary>
        /// <param name="btn"></param>
        private void PerformClickSelectandFocus(Button btn)
        {
            // PerformClick raises Click, which runs GroupBoxButton_Click. Select and Focus then
            // give that button keyboard focus.
            btn.PerformClick();
            btn.Select();
            btn.Focus();
        }
        /// <summary>
        /// 设置存储信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the tee style is written here. Setting DialogResult closes the form, and
            // FormClosing then writes all three settings.
            welviVio.WriteHConnRPipeTee(m_GTeeName);
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Reloading the stored value means FormClosing writes back what was already saved,
            // dropping the button choice made in this session.
            m_GTeeName = welviVio.GetHConnRPipeTee();
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// 按钮选中值变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GroupBoxButton_Click(object sender, EventArgs e)
        {
            Color colorBack;

            // Every button is first reset to the group box's background, so at most one keeps the
            // highlight.
            colorBack = HYGroupTeeStyle.BackColor;

            Button button = sender as Button;
            // A click from anything other than a Button changes nothing.
            if (button == null)
            {
                return;
            }

            foreach (object c in HYGroupTeeStyle.Controls)
            {
                Button b = c as Button;
                if (b != null)
                {
                    b.BackColor = colorBack;

                    // Only the clicked button is highlighted and sets m_GTeeName. A button whose
                    // Name matches neither constant is reset but sets nothing.
                    if (b != button) continue;

                    if (b.Name == Define.HVACRevolveX)
                    {
                        b.BackColor = Color.LightSkyBlue;
                        m_GTeeName = Define.HVACHConGoLeft;// 样式为支管与水平方向左侧方向
                    }

                    if (b.Name == Define.HVACRevolveY)
                    {
                        b.BackColor = Color.LightSkyBlue;
                        m_GTeeName = Define.HVACHConGoRight;   // 样式为支管与水平方向右侧方向
                    }
                }
            }
        }
        /// <summary>
        /// 鼠标双击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnRevolveX_Mouse_Double(object sender, MouseEventArgs e)
        {
            // Wired to MouseDown of both style buttons. The first click of a double-click has
            // already run GroupBoxButton_Click, so on the second press (Clicks == 2) m_GTeeName
            // holds this button's style, which is saved before the form closes with OK.
            if (e.Clicks == 2)
            {
                welviVio.WriteHConnRPipeTee(m_GTeeName);
                DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// 放置方式变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rbConnStyleC_CheckedChanged(object sender, EventArgs e)
        {
            
            // The designer wires only rbConnStyleC's CheckedChanged, so this runs whenever C
            // becomes checked or unchecked. It reads all four buttons, and the checked one sets
            // m_GTeeAlign.
            if (rbConnStyleA.Checked == true){
                m_GTeeAlign = Define.HVACHConRPHC;
            }
            if (rbConnStyleB.Checked == true)
            {
                m_GTeeAlign = Define.HVACHConRPVC;
            }
            if (rbConnStyleC.Checked == true)
            {
                m_GTeeAlign = Define.HVACHConRPTU;
            }
            if (rbConnStyleD.Checked == true)
            {
                m_GTeeAlign = Define.HVACHConRPTD;
            }
        }
        /// <summary>
        /// 主管名称返回
        /// </summary>
        /// <returns></returns>
        public string GetTeeName()
        {
            // Holds Define.HVACHConGoLeft or HVACHConGoRight once a style button has been clicked,
            // or the stored text before that.
            return m_GTeeName;
        }
        /// <summary>
        /// 连接放置方式
        /// </summary>
        /// <returns></returns>
        public int GetConnStyle()
        {
            // m_GTeeAlign is recomputed from the radio buttons first, because a switch among A, B
            // and D never touches rbConnStyleC and so never reaches rbConnStyleC_CheckedChanged.
            int ret = 0;
            if (rbConnStyleA.Checked == true)
            {
                m_GTeeAlign = Define.HVACHConRPHC;
            }
            if (rbConnStyleB.Checked == true)
            {
                m_GTeeAlign = Define.HVACHConRPVC;
            }
            if (rbConnStyleC.Checked == true)
            {
                m_GTeeAlign = Define.HVACHConRPTU;
            }
            if (rbConnStyleD.Checked == true)
            {
                m_GTeeAlign = Define.HVACHConRPTD;
            }

            // Maps the alignment to a code: A (HVACHConRPHC) gives 2, B (HVACHConRPVC) 1, C
            // (HVACHConRPTU) 0 and D (HVACHConRPTD) 3. With no button checked the previous
            // m_GTeeAlign is used, and an unknown value gives 0.
            switch (m_GTeeAlign)
            {
                case Define.HVACHConRPHC:
                    ret = 2;
                    break;
                case Define.HVACHConRPVC:
                    ret = 1;
                    break;
                case Define.HVACHConRPTU:
                    ret = 0;
                    break;
                case Define.HVACHConRPTD:
                    ret = 3;
                    break;
                default:
                    ret = 0;
                    break;
            }
            return ret;
        }
        /// <summary>
        /// 连接放置后的规格值
        /// </summary>
        /// <returns></returns>
        public int GetConnDiameter()
        {
            // m_GTeeDiameter only receives text that matched the regex, so it holds digits with no
            // leading zero. int.Parse still throws FormatException while it is empty, and
            // OverflowException above int.MaxValue, for example "3000000000".
            return int.Parse(m_GTeeDiameter);
        }
        /// <summary>
        /// 界面关闭，复原界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HVAC_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after the form has closed. WM_ACTIVATE (0x0007) is sent to the Revit handle,
            // and then an Escape key-down (flags 0) and key-up (flags 2) are injected through
            // keybd_event into the system input stream.
            const Byte VK_ESCAPE = 0x1B;//ESC键
            const int KEYEVENTF_EXTENDEDKEY = 0;//Key down flag
            const int KEYEVENTF_KEYUP = 2;//Key up flag
            const Int32 WM_ACTIVATE = 0x0007;
            //模拟器
            SendMessage(_hWndRevit.Handle, WM_ACTIVATE, IntPtr.Zero, IntPtr.Zero);//激活Revit窗口
            keybd_event(VK_ESCAPE, 0, KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
        }
        /// <summary>
        /// 离开窗口的事件
        /// </summary>
        /// <param name="sender">按钮事件</param>
        /// <param name="e">键盘事件</param>
        private void HVACSetTeeFitting_Leave(object sender, EventArgs e)
        {
            // When ClientRectangle does not contain Cursor.Position, WM_ACTIVATE is sent to the
            // Revit handle; otherwise the form takes focus back.
            if (!this.ClientRectangle.Contains(Cursor.Position))
            {
                int os_WM_ACTIVATE = 0x0007;
                SendMessage(_hWndRevit.Handle, wMsg: os_WM_ACTIVATE, wParam: IntPtr.Zero, lParam: IntPtr.Zero);
            }
            else
            {
                // 窗体获取焦点
                this.Focus();
            }
        }
        private void HVACSetTeeFitting_MouseLeave(object sender, EventArgs e)
        {
            // Same test and effect as HVACSetTeeFitting_Leave, but raised when the mouse leaves
            // the form rather than when focus does.
            if (!this.ClientRectangle.Contains(Cursor.Position))
            {
                int os_WM_ACTIVATE = 0x0007;
                SendMessage(_hWndRevit.Handle, wMsg: os_WM_ACTIVATE, wParam: IntPtr.Zero, lParam: IntPtr.Zero);
            }
            else
            {
                // 窗体获取焦点
                this.Focus();
            }
        }
        /// <summary>
        /// 程序关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HVACSetTeeFitting_FormClosing(object sender, FormClosingEventArgs e)
        {
            //完成配置文件的存储操作
            if (_controlInfoManager != null)
            {
                // Saves the control state that Load restores the next time the form opens.
                this._controlInfoManager.GetControlInfoToXml();
            }

            // All three fields are written on every close, whether the result is OK or Cancel.
            welviVio.WriteHConnRPipeTee(m_GTeeName);
            welviVio.WriteHConnRPipeAlign(m_GTeeAlign);
            welviVio.WriteHConnRPipeDiameter(m_GTeeDiameter);

            // The result is set to Cancel on every close that was not confirmed with OK, after the choices are saved.
            if (DialogResult != DialogResult.OK)
                DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// 设置界面键盘按下事件
        /// </summary>
        /// <param name="sender">按钮事件</param>
        /// <param name="e">键盘事件</param>
        private void HVACSetTeeFittingForm_KeyDown(object sender, KeyEventArgs e)
        {
            //窗体上点击ESC
            if (e.KeyCode == Keys.Escape)
            {
                // Close raises FormClosing, which saves the settings and sets DialogResult to
                // Cancel.
                this.Close();
            }
        }
        /// <summary>
        /// 检查修改后的内容
        /// </summary>
        /// <param name="sender">按钮事件</param>
        /// <param name="e">键盘事件</param>
        private void TbDiameterName_Validating(object sender, CancelEventArgs e)
        {
            // Runs when focus leaves the box. A failed match shows the message, cancels the focus
            // change so the user stays in the box, and undoes the last edit, leaving
            // m_GTeeDiameter at its earlier value.
            if (!regisDoub.IsMatch(this.TbDiameterName.Text.Trim()))
            {
                BelbeTec.Show("请输入不能包含空格，十进制，大于0的长度值");
                e.Cancel = true;
                this.TbDiameterName.Undo();
                return;
            }

            m_GTeeDiameter = this.TbDiameterName.Text.Trim();
        }
        /// <summary>
        /// 检查输入值是否是指定格式
        /// </summary>
        /// <param name="sender">按钮事件</param>
        /// <param name="e">键盘事件</param>
        private void TbDiameterName_TextChanged(object sender, EventArgs e)
        {
            // Checks every edit. For example, typing "0" into an empty box, or deleting the last
            // digit, fails the regex, shows the message and undoes that edit, so m_GTeeDiameter is
            // only updated with accepted text.
            if (!regisDoub.IsMatch(this.TbDiameterName.Text.Trim()))
            {
                BelbeTec.Show("请输入不能包含空格，十进制，大于0的长度值");
                this.TbDiameterName.Undo();
                return;
            }

            m_GTeeDiameter = this.TbDiameterName.Text.Trim();
        }

        #endregion
    }
}
