/*
 * Shows a dialog where the user picks a cross-fitting style for either rectangular or round duct,
 * each on its own tab, and leaves the pick in the public ductConn for the caller. On Load it reads
 * the last shape and both per-shape styles from HVACUserSetting, then opens the matching tab and
 * highlights the remembered button. Each button click records the style for the visible tab's
 * shape. A double-click, Escape or cancel closes the dialog, and FormClosing writes both styles
 * and the visible shape back to the settings. Tabs are told apart by comparing their Name strings.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using WelviVio.DataModel;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 布管弹窗
    /// </summary>
    public partial class SelectCrossFittingForm : Form
    {
        /// <summary>
        /// 返回管件类型（枚举）
        /// </summary>
        public ConnectDuctStyle ductConn;
        /// <summary>
        /// 布管操作类
        /// </summary>
        ConnectDuctManage manage;
        /// <summary>
        /// 矩形横管件
        /// </summary>
        ConnectDuctStyle rectangleCrossDuctConn ;
        /// <summary>
        /// 圆形横管件
        /// </summary>
        ConnectDuctStyle circleCrossDuctConn ;       
        /// <summary>
        /// 风管样式（0-圆形 1-矩形）
        /// </summary>
        int ductStyle = -1;
 
        /// <summary>
        /// 布管最外层窗体
        /// </summary>
        /// <param name="pointSelect"></param>
        /// <param name="filePath"></param>
        public SelectCrossFittingForm(bool pointSelect, string filePath)
        {
            // All three styles start as TEskOneLine, so ductConn holds a value even if Load
            // matches no tab and the user never clicks a button.
            InitializeComponent();
            ductConn = ConnectDuctStyle.TEskOneLine;
            manage = new ConnectDuctManage();
            rectangleCrossDuctConn = ConnectDuctStyle.TEskOneLine;
            circleCrossDuctConn = ConnectDuctStyle.TEskOneLine;
            ductStyle = -1;
            HYProcessTools ps = new HYProcessTools();
            ps.ShowInTaskbarChange(this);
            // When pointSelect is true, the designer's resource images are replaced by PNGs read
            // from disk. filePath is prefixed with no separator added, so it must already end with
            // one. Image.FromFile throws if a file is absent, which aborts construction.
            if (pointSelect)
            {
                button_RectangleTEeLine.Image = System.Drawing.Image.FromFile(filePath + "用于布局器/管道布局器/十字管件对话框/点选1_1_35_2_矩形2管一体图标.png");
                button_RectangleTEeLine_Y.Image = System.Drawing.Image.FromFile(filePath + "用于布局器/管道布局器/十字管件对话框/点选1_1_35_2_矩形2管一体图标_Y.png");
                button_RectangleTEeLine_X.Image = System.Drawing.Image.FromFile(filePath + "用于布局器/管道布局器/十字管件对话框/点选1_1_35_2_矩形2管一体图标(1).png");
                button_RoundTEeLine_Y.Image = System.Drawing.Image.FromFile(filePath + "用于布局器/管道布局器/十字管件对话框/点选1_1_36_1_圆形2管一体图标.png");
                button_RoundTEeLine_X.Image = System.Drawing.Image.FromFile(filePath + "用于布局器/管道布局器/十字管件对话框/点选1_1_36_1_圆形2管一体图标_X.png");
                button_RoundTEeLine.Image = System.Drawing.Image.FromFile(filePath + "用于布局器/管道布局器/十字管件对话框/点选1_1_36_1_圆形2管一体图标(1).png");

            }
            this.Icon = Resource.WelviVioIcon;
        }
        /// <summary>
        /// 从缓存文件读取最近一次选取的样式
        /// </summary>
        private void SelectFormFromXmlDoc(object o, EventArgs s)
        {
            HVACUserSetting hVACUser = new HVACUserSetting();
            // ductStyle picks the tab: 0 for round, 1 for rectangle. Both per-shape styles are
            // read either way, so a later tab switch can restore the other shape's last pick.
            ductStyle = Convert.ToInt32(hVACUser.GetDuctShapeStyle());
            circleCrossDuctConn = manage.GetDuctConnStyle(hVACUser.GetDuctConnRoundCrossStyle());
            rectangleCrossDuctConn = manage.GetDuctConnStyle(hVACUser.GetDuctConnCrossStyle());
            GroupBox box = null;
            // For any other shape value, no tab is switched here and ductConn keeps the
            // constructor default.
            if (ductStyle == 0)
            {
                tabControl1.SelectTab("tabPageRound");
                ductConn = circleCrossDuctConn;
                box = groupBox_Round;
            }
            if (ductStyle == 1)
            {
                tabControl1.SelectTab("tabPageRectangle");
                ductConn = rectangleCrossDuctConn;
                box = groupBox_Rectangle;
            }
            Button btn = manage.GetButtonByConnStyle(ductConn, box);
            if (btn != null)
            {
                manage.SelectButton(btn);
            }
        }
        /// <summary>
        /// 窗口关闭事件，保存选中的管件信息
        /// </summary>
        private void SelectForm_FormClosing(object o, FormClosingEventArgs s)
        {
            HVACUserSetting hvacUser = new HVACUserSetting();
            // Both shapes' styles are saved on every close, including Escape and cancel. The shape
            // is saved from whichever tab is visible, so the next Load opens on that tab.
            hvacUser.WriteDuctConnCrossStyle(rectangleCrossDuctConn.ToString());
            hvacUser.WriteDuctConnRoundCrossStyle(circleCrossDuctConn.ToString());
            if (tabControl1.SelectedTab.Name == "tabPageRectangle")
            {
                hvacUser.WriteDuctShapeStyle("1");
            }
            if (tabControl1.SelectedTab.Name == "tabPageRound")
            {
                hvacUser.WriteDuctShapeStyle("0");
            }
        }
        /// <summary>
        /// 双击关闭对话框
        /// </summary>
        private void Btn_MouseDown(object o, MouseEventArgs e)
        {
            // The first press's Click has already stored the style, and MouseDown for the second
            // press arrives before its Click, so the choice is in place when Close runs.
            if (e.Clicks == 2)
            {
                Close();
            }
        }

        #region 快捷键支持
        //快捷键支持
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is caught here before key events reach the form. SelectForm_KeyDown is a
            // second path that only runs if the key gets that far.
            if (keyData == Keys.Escape)
            {
                Close();//press ESC
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }
        //快捷键支持2
        private void SelectForm_KeyDown(object o, KeyEventArgs s)
        {
            if (s.KeyCode == Keys.Escape)
            {
                Close();//press ESC
            }
        }
        #endregion

        /// <summary>
        /// 取消对话框
        /// </summary>
        private void Btn_Cancel_Click(object o, EventArgs s)
        {
            Close();
        }

        /// <summary>
        /// 切换tabControl时调用:选中最近的样式
        /// </summary>
        private void TabControl_Selected(object o, TabControlEventArgs s)
        {
            #region 重复利用方法
            // Highlights the shape's last chosen button when a tab is shown. GetButtonByConnStyle
            // may return null, and then nothing is highlighted.
            Button button = null;
            if (s.TabPage.Name == "tabPageRound")
            {
                button = manage.GetButtonByConnStyle(circleCrossDuctConn, groupBox_Round);
            }
            if (s.TabPage.Name == "tabPageRectangle")
            {
                button = manage.GetButtonByConnStyle(rectangleCrossDuctConn, groupBox_Rectangle);
            }
            if (button != null)
            {
                manage.SelectButton(button);
            }
            #endregion
        }
        private void TabControl_SelectedIndexChanged(object o, EventArgs s)
        {
            // Repeats the restoration done in TabControl_Selected, keyed on the control's current
            // tab rather than the event's page; both handlers run on a tab switch.
            Button button = null;
            TabControl tab = o as TabControl;
            if ((o as TabControl).SelectedTab.Name == "tabPageRound")
            {
                button = manage.GetButtonByConnStyle(circleCrossDuctConn, groupBox_Round);
            }
            if (tab.SelectedTab.Name == "tabPageRectangle")
            {
                button = manage.GetButtonByConnStyle(rectangleCrossDuctConn, groupBox_Rectangle);
            }
            if (button != null)
            {
                manage.SelectButton(button);
            }
        }
        //选择按钮时调用
        private void SelectForm_Button_Click(object o, EventArgs s)
        {
            Button button = o as Button;
            if (button == null) return;
            manage = new ConnectDuctManage();
            // Only the visible tab's style variable is updated, while ductConn always mirrors the
            // last clicked button. ductConn is the value the caller reads after the dialog closes.
            if (tabControl1.SelectedTab.Name == "tabPageRectangle")
            {
                manage.ChangeButtnBackColor(groupBox_Rectangle, button);
                rectangleCrossDuctConn = manage.GetConnectStyle(button);
                ductConn = rectangleCrossDuctConn;
            }
            if (tabControl1.SelectedTab.Name == "tabPageRound")
            {
                manage.ChangeButtnBackColor(groupBox_Round, button);
                circleCrossDuctConn = manage.GetConnectStyle(button);
                ductConn = circleCrossDuctConn;
            }
        }
    }
}
