/*
 * Shows a tool window with seven join-kind buttons and two option boxes that stays open while the
 * command picks ducts in Revit. Each button opens the matching fitting dialog modally and records
 * the kind and fitting style in public fields. It then interrupts Revit's pick by focusing Revit's
 * window and synthesizing an Escape key. The command reads DuctConn, connStyle, Flag, isPicking
 * and the static ConnPointSel between picks. Esc pressed in this window closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using WelviVio.DataModel;
using WelviVio.LIB;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管连接: the modeless panel of HYDuctFittingConnect(Spider). A button chooses the kind of
    /// join (ConnectDucs builds its operation from DuctConn) and opens that kind's fitting form,
    /// whose choice becomes connStyle; a click while Revit is picking sends Escape to Revit and
    /// sets isPicking, so ConnectDucs starts a new pick instead of ending.
    /// </summary>
    public class ConnDuctFrom : System.Windows.Forms.Form
    {
        /// <summary>
        /// Win32 call that injects a key event into the input stream, so the key goes to whichever
        /// window has focus.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// 选择连接点
        /// </summary>
        public static bool ConnPointSel;

        /// <summary>
        /// 连接种类
        /// </summary>
        public ConnSelectStyle DuctConn = ConnSelectStyle.Elbow;

        /// <summary>
        /// 管件样式
        /// </summary>
        public ConnectDuctStyle connStyle;

        /// <summary>
        /// 按布管系统配置的管件连接
        /// </summary>
        public bool Flag;

        /// <summary>
        /// 取消由窗体发出
        /// </summary>
        public bool isPicking;

        /// <summary>
        /// Null when built through the one-argument constructor; button clicks then still record
        /// the choice but cannot interrupt the pick.
        /// </summary>
        private HYWindowHandle hWndRevit;
        private HVACUserSetting userSetting = new HVACUserSetting();

        public ConnDuctFrom(Document doc) : this(doc, null)
        {
        }

        public ConnDuctFrom(Document doc, HYWindowHandle hWndRevit)
        {
            this.hWndRevit = hWndRevit;
            // The saved elbow style is parsed ignoring case; if it does not parse, TryParse leaves
            // connStyle at the enum's zero value.
            Enum.TryParse(userSetting.GetDuctConnElbowStyle(), true, out connStyle);
            this.Text = "风管连接";
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.Manual;
            this.Location = new System.Drawing.Point(230, 170);
            this.ClientSize = new Size(392, 106);
            // Lets the form see keys before the focused button does, so the Escape handler below
            // works whichever control has focus.
            this.KeyPreview = true;
            this.ShowInTaskbar = false;
            string[] texts = { "弯头", "斜三通", "三通", "四通", "变径", "天圆地方", "来回弯" };
            // Paired by index with texts; each button keeps its kind in Tag for Style_Click.
            ConnSelectStyle[] styles = { ConnSelectStyle.Elbow, ConnSelectStyle.Lateral, ConnSelectStyle.Tee,
                ConnSelectStyle.Cross, ConnSelectStyle.Reduce, ConnSelectStyle.Round, ConnSelectStyle.Back };
            for (int i = 0; i < texts.Length; i++)
            {
                // Four buttons per row, 96 pixels apart, with rows 38 pixels apart. Button 5
                // (天圆地方) lands at x 102, y 44.
                Button btn = new Button
                {
                    Text = texts[i],
                    Tag = styles[i],
                    Bounds = new System.Drawing.Rectangle(6 + (i % 4) * 96, 6 + (i / 4) * 38, 92, 34)
                };
                btn.Click += Style_Click;
                this.Controls.Add(btn);
            }
            // ConnPointSel is static, so the box starts from the value an earlier window left, and
            // its changes are seen by any code reading the field.
            CheckBox pointBox = new CheckBox { Text = "选择连接点", Checked = ConnPointSel, Bounds = new System.Drawing.Rectangle(6, 82, 120, 20) };
            pointBox.CheckedChanged += (s, e) => ConnPointSel = pointBox.Checked;
            CheckBox flagBox = new CheckBox { Text = "按布管系统配置", Checked = Flag, Bounds = new System.Drawing.Rectangle(134, 82, 160, 20) };
            flagBox.CheckedChanged += (s, e) => Flag = flagBox.Checked;
            this.Controls.Add(pointBox);
            this.Controls.Add(flagBox);
            this.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) this.Close(); };
        }

        private void Style_Click(object sender, EventArgs e)
        {
            // The kind and style are written only after the fitting dialog returns, so the command
            // never sees a kind paired with the previous kind's style.
            ConnSelectStyle style = (ConnSelectStyle)((Button)sender).Tag;
            ConnectDuctStyle fitting;
            if (!SelectFitting(style, out fitting))
            {
                return;
            }
            DuctConn = style;
            connStyle = fitting;
            // The pick running in Revit is ended so the next one uses the new join.
            isPicking = true;
            // Message 0x0007 is WM_SETFOCUS. It gives Revit's window focus, so the Escape key down
            // (0x1B, flags 0) and key up (flags 2) that follow go to Revit and end its current
            // pick.
            if (hWndRevit != null && hWndRevit.Handle != IntPtr.Zero)
            {
                SendMessage(hWndRevit.Handle, 0x0007, IntPtr.Zero, IntPtr.Zero);
                keybd_event(0x1B, 0, 0, 0);
                keybd_event(0x1B, 0, 2, 0);
            }
        }

        /// <summary>
        /// Shows the kind's fitting form; its style is taken whenever it closes (the cross form closes only as cancelled).
        /// </summary>
        private bool SelectFitting(ConnSelectStyle style, out ConnectDuctStyle fitting)
        {
            // Starts from the current style, so a kind not handled below keeps it.
            fitting = connStyle;
            switch (style)
            {
                case ConnSelectStyle.Elbow:
                    // Each fitting form is shown modally and its ductConn read once it closes.
                    // Kinds with a saved user setting pass that setting in as the form's starting
                    // style.
                    var elbow = new SelectElbowFittingForm(false, "");
                    elbow.ShowDialog();
                    fitting = elbow.ductConn;
                    break;
                case ConnSelectStyle.Lateral:
                    var side = new SelectSideFittingForm(userSetting.GetDuctConnLateralStyle(), false, "");
                    side.ShowDialog();
                    fitting = side.ductConn;
                    break;
                case ConnSelectStyle.Tee:
                    var tee = new SelectTeeFittingForm(false, "");
                    tee.ShowDialog();
                    fitting = tee.ductConn;
                    break;
                case ConnSelectStyle.Cross:
                    var cross = new SelectCrossFittingForm(false, "");
                    cross.ShowDialog();
                    fitting = cross.ductConn;
                    break;
                case ConnSelectStyle.Reduce:
                    var reduce = new SelectReduceFittingForm(userSetting.GetDuctConnReduceStyle(), false, "");
                    reduce.ShowDialog();
                    fitting = reduce.ductConn;
                    break;
                case ConnSelectStyle.Round:
                    var round = new SelectRoundFittingForm(userSetting.GetDuctConnRoundStyle(), false, "");
                    round.ShowDialog();
                    fitting = round.ductConn;
                    break;
                case ConnSelectStyle.Back:
                    var back = new SelectBackFittingForm(userSetting.GetDuctConnBackStyle(), false, "");
                    back.ShowDialog();
                    fitting = back.ductConn;
                    break;
            }
            return true;
        }
    }
}
