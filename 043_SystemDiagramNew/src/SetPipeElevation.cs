/*
 * Settings form for pipe elevation labels. On Load it copies the shared PipeElevationSettingData
 * singleton into the controls, and on FormClosed it copies the controls back, so values carry over
 * between openings. Choosing the inner or outer label location records it in labelLocation. It
 * then moves the pointer below the form, sends WM_SETFOCUS to the window handle held by
 * CmdSetPipeElevation and simulates an Esc press. The isPicking flag is public state that stays
 * true while the form is open and becomes false once it closes. The custom elevation box accepts
 * only non-negative numbers and clears anything else.
 */
using WelviVio.Controls;
using WelviVio.LIB;
using WelviVio.LIB.HYControls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SystemDiagramNew
{
    public partial class SetPipeElevation : Form
    {
        /// <summary>
        /// Set only by the radio button handlers. Because Load checks one of the buttons, this is
        /// already set once loading finishes.
        /// </summary>
        public ElevationLabelLocation labelLocation;
        public static readonly int offset = 2;

        /// <summary>
        /// Becomes false only in LabelText_FormClosed.
        /// </summary>
        public bool isPicking = true;
        public SetPipeElevation()
        {
            InitializeComponent();
            isPicking = true;
            new HYProcessTools().ShowInTaskbarChange(this);
        }
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern void keybd_event(byte bVk, byte bScan, Int32 dwFlags, Int32 dwExtraInfo);
        /// <summary>  
        /// ESC 27, 单击发送  
        /// </summary>  
        protected void PressESCKey()
        {
            // 27 is the Win32 virtual-key code for Escape.
            byte ESCkeyVal = 27;
            // Flag 0 sends a key-down and flag 2 sends a key-up, so the two calls below make one
            // complete press and release.
            int KEYEVENTF_KEYUP = 2;
            int KEYEVENTF_EXTENDEDKEY = 0;
            // ESC 键   
            keybd_event(ESCkeyVal, 0, KEYEVENTF_EXTENDEDKEY, 0);
            keybd_event(ESCkeyVal, 0, KEYEVENTF_KEYUP, 0);
        }
        //让主窗口获取焦点
        protected void SetFocusToMainWnd()
        {
            // 0x0007 is the Win32 WM_SETFOCUS message. SendMessage does not return until the
            // target window has handled it.
            int WM_SETFOCUS = 0x0007;
            SendMessage(CmdSetPipeElevation.hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
        }
        /// <summary>
        /// 切换状态
        /// </summary>
        protected void SwithStatus()
        {
            // Keeps X and places the pointer 10 pixels below the form's bottom edge; for example,
            // Bottom 400 gives Y 410. The focus message is sent before the Esc press.
            Cursor.Position = new Point(Cursor.Position.X, this.Bottom + 10);
            SetFocusToMainWnd();
            PressESCKey();
        }
        void LabelText_Load(object sender, EventArgs e)
        {
            Icon = Resource.WelviVioIcon;
            // Must be 0 or 1, because the combo box holds two items; any other value makes the
            // assignment throw.
            precisionValue.SelectedIndex = PipeElevationSettingData.Instance.Precision;
            prefixValue.Text = PipeElevationSettingData.Instance.Prefix;
            // CheckedChanged fires only when the value actually changes, so the explicit enable or
            // disable below is still needed when IsCustom matches the initial unchecked state.
            customElevationText.Checked = PipeElevationSettingData.Instance.IsCustom;
            if (customElevationText.Checked)
            {
                customElevationValue.Enabled = true;
            }
            else
            {
                customElevationValue.Enabled = false;
            }
            deleteOldGroups.Checked = PipeElevationSettingData.Instance.IsDelteOldElevations;
            // Assigning Text runs CustomElevationValue_TextChanged, so a stored non-numeric or
            // negative value is reported and cleared here.
            customElevationValue.Text = PipeElevationSettingData.Instance.CustomText;
            // Checking a radio button raises its CheckedChanged handler, which means SwithStatus
            // also runs while the form is loading.
            if (PipeElevationSettingData.Instance.MarkLocation == ElevationLabelLocation.OuterPipe)
            {
                outerPipe.Checked = true;
            }

            else
            {
                innerPipe.Checked = true;
            }
        }

        public string GetElevationText()
        {
            return string.Empty;
        }

        private void CustomElevationText_CheckedChanged(object sender, EventArgs e)
        {
            if (customElevationText.Checked)
            {
                customElevationValue.Enabled = true;
            }
            else
            {
                customElevationValue.Enabled = false;
            }
        }
        //只能输入数字
        private void CustomElevationValue_TextChanged(object sender, EventArgs e)
        {
            // Clear() below sets Text to empty, which re-enters this handler; this return stops
            // that second pass.
            if (string.IsNullOrEmpty(customElevationValue.Text)) return;
            try
            {
                // For example, "12.5" passes, "-3" is reported and cleared, and "abc" throws a
                // FormatException that the catch handles. The parse follows the current culture.
                if (Convert.ToDouble(customElevationValue.Text) < 0)
                {
                    BelbeTec.Error("请输入非负数值");
                    customElevationValue.Clear();
                    return;
                }
            }
            catch (Exception)
            {
                BelbeTec.Error("请输入数值");
                customElevationValue.Clear();
                return;
            }
        }

        /// <summary>
        /// Switching location raises CheckedChanged on both buttons. The Checked test lets only the
        /// newly selected button act.
        /// </summary>
        private void OuterPipe_CheckedChanged(object sender, EventArgs e)
        {
            if (outerPipe.Checked)
            {
                labelLocation = ElevationLabelLocation.OuterPipe;
                isPicking = true;
                SwithStatus();
                isPicking = true;
            }
        }

        private void InnerPipe_CheckedChanged(object sender, EventArgs e)
        {
            if (innerPipe.Checked)
            {
                labelLocation = ElevationLabelLocation.InnerPipe;
                isPicking = true;
                SwithStatus();
                isPicking = true;
            }

        }

        private void CustomElevationValue_Leave(object sender, EventArgs e)
        {

        }

        private void CustomElevationValue_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void CustomElevationValue_Validated(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Writes the settings first, then sends Esc, then clears isPicking.
        /// </summary>
        private void LabelText_FormClosed(object sender, FormClosedEventArgs e)
        {
            //保存设置
            PipeElevationSettingData.Instance.Precision = precisionValue.SelectedIndex;
            PipeElevationSettingData.Instance.Prefix = prefixValue.Text;
            PipeElevationSettingData.Instance.IsCustom = customElevationText.Checked;
            PipeElevationSettingData.Instance.CustomText = customElevationValue.Text;
            // Any state other than outerPipe checked is stored as InnerPipe.
            PipeElevationSettingData.Instance.MarkLocation = outerPipe.Checked ? ElevationLabelLocation.OuterPipe : ElevationLabelLocation.InnerPipe;
            PipeElevationSettingData.Instance.IsDelteOldElevations = deleteOldGroups.Checked;
            PressESCKey();
            isPicking = false;
        }

        private void CustomElevationValue_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
    }
    /// <summary>
    /// 管道高程设置数据
    /// </summary>
    public sealed class PipeElevationSettingData
    {
        /// <summary>
        /// One shared instance, so every SetPipeElevation form reads and writes the same values
        /// within the process.
        /// </summary>
        public static readonly PipeElevationSettingData Instance = new PipeElevationSettingData();
        /// <summary>
        /// Defaults used until a form first closes: precision index 0, custom elevation on with
        /// text "0", outer-pipe placement and removal of old elevations.
        /// </summary>
        private PipeElevationSettingData()
        {
            Precision = 0;
            Prefix = "H =";
            CustomText = "0";
            IsCustom = true;
            MarkLocation = ElevationLabelLocation.OuterPipe;
            IsDelteOldElevations = true;
        }
        /// <summary>
        /// 保留小数位数
        /// </summary>
        public int Precision { get; set; }
        /// <summary>
        /// 文字前缀
        /// </summary>
        public string Prefix { get; set; }
        /// <summary>
        /// 是否是自定义起点高程
        /// </summary>
        public bool IsCustom { get; set; }
        /// <summary>
        /// 自定义起点高程文字
        /// </summary>
        public string CustomText { get; set; }
        /// <summary>
        /// 标注位置
        /// </summary>
        public ElevationLabelLocation MarkLocation { get; set; }
        /// <summary>
        /// Bound to the deleteOldGroups check box on load and on close.
        /// </summary>
        public bool IsDelteOldElevations { get; set; }
    }


}
