using Autodesk.Revit.DB;
using WelviVio.LIB;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using static WelviVio.LIB.HYProcessTools;

namespace BraleZa
{
    /// <summary>
    /// 族三维预览窗体
    /// </summary>
    public partial class FormFamily3DView : Form
    {
        /// <summary>
        /// Window1组件
        /// </summary>
        private Family3DViewHelper window1;
        /// <summary>
        /// 设置快捷键的时候用到
        /// </summary>
        /// <param name="bVk"></param>
        /// <param name="bScan"></param>
        /// <param name="dwFlags"></param>
        /// <param name="dwExtraInfo"></param>
        [DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="hwnd">窗体句柄</param>
        /// <param name="wMsg">发送的消息类型</param>
        /// <param name="wParam">32位参数</param>
        /// <param name="lParam">64位参数</param>
        /// <returns></returns>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);


        #region 构造
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FormFamily3DView()
        {
            InitializeComponent();
            //一定要显示任务栏
            HYProcessTools hyProcessTools = new HYProcessTools();
            // Makes this window show in the taskbar even when opened from inside Revit.
            hyProcessTools.ShowInTaskbarChange(this);
            //图标
            this.Icon = Resource.WelviVioIcon;
        }
        #endregion

        #region 方法
        /// <summary>
        /// 更新ElementHost
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="fs"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]

        public void UpdateElementHost(Document doc, FamilySymbol fs)
        {
            // The helper is kept across calls, so each update builds a fresh preview in
            // elementHost1 and closes the family document of the preview it replaces.
            if (this.window1 == null)
                this.window1 = new Family3DViewHelper();
            this.window1.InitPreviewControl(doc, fs, this.elementHost1);
            // The group box caption names the family of the given symbol; fs must not be null.
            this.gb_preview.Text = "预览(族）：" + fs.Family.Name;

        }

        #endregion

        #region 事件
        /// <summary>
        /// 离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormDetailFamily_MouseLeave(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormDetailFamily_Leave(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 窗体关闭后
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FormDetailFamily_FormClosed(object sender, FormClosedEventArgs e)
        {
        }
        /// <summary>
        /// 窗口关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnClose_Click(object sender, EventArgs e)
        {
            // btnClose has DialogResult Cancel and is the form's CancelButton, so Escape and this
            // click both end with Cancel.
            this.Close();
        }
        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult ends a modal dialog with Abort, so the caller can tell this
            // button apart from Close, which gives Cancel.
            this.DialogResult = System.Windows.Forms.DialogResult.Abort;
        }

        #endregion

    }
}
