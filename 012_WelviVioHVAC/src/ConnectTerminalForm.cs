using System;
using System.Drawing;
using System.Windows.Forms;
using WelviVio.LIB;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管连接风口: the modeless panel of HYDuctConnectAirrTerminal(Spider). Its buttons choose how
    /// the picked duct and terminal are joined; a click while Revit is picking sends Escape to
    /// Revit and sets BeAutoCancel, so the command starts a new pick with the new way.
    /// </summary>
    public class ConnectTerminalForm : WelviVio.Controls.HYBaseForm
    {
        /// <summary>
        /// 连接方式
        /// </summary>
        public enum ConnStyle
        {
            Elbow,
            TakeOff,
            Tee,
            Cross,
            OnDuct,
            DirectDuct
        }

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        private HYWindowHandle hWndRevit;

        /// <summary>
        /// 选择的连接方式
        /// </summary>
        public ConnStyle TerminalConn { get; set; } = ConnStyle.Elbow;

        /// <summary>
        /// 由窗体发出的取消
        /// </summary>
        public bool BeAutoCancel { get; set; }

        public ConnectTerminalForm() : this(null)
        {
        }

        public ConnectTerminalForm(HYWindowHandle hWndRevit)
        {
            this.hWndRevit = hWndRevit;
            this.Text = "风管连接风口";
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new Point(230, 170);
            this.ClientSize = new Size(300, 82);
            this.KeyPreview = true;
            this.ShowInTaskbar = false;
            string[] texts = { "弯头", "侧接", "三通", "四通", "自身开口", "直接连接" };
            for (int i = 0; i < texts.Length; i++)
            {
                RadioButton rb = new RadioButton
                {
                    Text = texts[i],
                    Tag = (ConnStyle)i,
                    Appearance = Appearance.Button,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Bounds = new Rectangle(6 + (i % 3) * 96, 6 + (i / 3) * 38, 92, 34),
                    Checked = i == 0
                };
                rb.CheckedChanged += Style_CheckedChanged;
                this.Controls.Add(rb);
            }
            this.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) this.Close(); };
        }

        private void Style_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = sender as RadioButton;
            if (rb == null || !rb.Checked)
            {
                return;
            }
            TerminalConn = (ConnStyle)rb.Tag;
            // The pick running in Revit is ended so the next one uses the new way.
            BeAutoCancel = true;
            if (hWndRevit != null && hWndRevit.Handle != IntPtr.Zero)
            {
                SendMessage(hWndRevit.Handle, 0x0007, IntPtr.Zero, IntPtr.Zero);
                keybd_event(0x1B, 0, 0, 0);
                keybd_event(0x1B, 0, 2, 0);
            }
        }
    }
}
