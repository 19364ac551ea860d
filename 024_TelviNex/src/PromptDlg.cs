/*
 * Small borderless form over the host window showing a prompt label and a numeric text box while
 * keyboard and mouse input stay with the host. Keys reach it from outside through OnKeyDown, which
 * appends digits or removes the last character; each text change may resize the box and relay out
 * the form. SetDlgState picks which controls appear and thereby which methods act. Focus
 * notifications from outside hide or show the form, and showing it hands mouse capture and focus
 * back to the host.
 */
using WelviVio.LIB.HYControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using static WelviVio.LIB.HYControls.WinDPIManager;

namespace TelviNex
{
    public class PromptDlg : Form
    {
        public delegate void DoWhenMouseMove();

        private IContainer components = null;

        private Label lbTitle;
        private TextBox tbInput;

        /// <summary>
        /// When true, the next OnFocusChangeEvent call is ignored; it starts true and
        /// DlgVisible(true) sets it again.
        /// </summary>
        private bool m_bSetInputFocus = true;

        // prompt控制
        private bool m_bForPrompt = false;

        // input控制
        private bool m_bForInput = false;

        /// <summary>
        /// Host window handle: owner of the form and target of capture and focus in DlgVisible.
        /// </summary>
        private IntPtr m_hWndRevit;

        public DoWhenMouseMove MouseMoveArgs;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PromptDlg(IntPtr hWnd, Color bkColor)
        {
            m_bSetInputFocus = true;
            m_bForPrompt = false;
            m_bForInput = false;
            components = null;

            InitializeComponent();

            m_hWndRevit = hWnd;
            // StartPosition is Manual, so this location is used as given.
            Location = new Point(100, 100);
            BackColor = bkColor;

            // The form is shown modeless right away with the host window as owner, so it stays
            // above the host and can still coexist with its input.
            // Mono's Show(owner) needs the owner to be one of its own windows, so a zero handle shows
            // the box without an owner.
            if (m_hWndRevit != IntPtr.Zero) Show(new JigWindowHandle(m_hWndRevit)); else Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetInputValue()
        {
            // Returns null rather than the text while SetDlgState has the input box disabled.
            if (m_bForInput == true)
                return tbInput.Text;
            else
                return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetInputValue(string strText)
        {
            if (m_bForInput == true)
            {
                tbInput.Text = strText;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetDlgState(string strPrompt, bool bShowPrompt,
               string strInput, bool bShowInput)
        {
            lbTitle.Text = strPrompt;
            // Each flag is set together with its control's visibility, so a hidden control also
            // drops out of layout and key handling.
            lbTitle.Visible = m_bForPrompt = bShowPrompt;

            // Setting the text can raise TextChanged and resize the box before the final ShowCtrl
            // call lays out both controls.
            tbInput.Text = strInput;
            tbInput.Visible = m_bForInput = bShowInput;

            ShowCtrl();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnFocusChangeEvent(object sender, bool bHadFocus)
        {
            // Swallows one notification after construction and after each DlgVisible(true); later
            // ones make visibility follow bHadFocus.
            if (m_bSetInputFocus == true)
            {
                m_bSetInputFocus = false;
                return;
            }

            DlgVisible(bHadFocus);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DlgVisible(bool bVisible)
        {
            Visible = bVisible;
            if (bVisible)
            {
                // 设置标志位，表示不需要自动设置焦点，Prompt会自动设置其焦点
                m_bSetInputFocus = true;
                // Capture and focus go to the host window so mouse and keyboard input keep
                // reaching it while the form is shown.
                Win32Interop.NativeMethods.SetCapture(m_hWndRevit);
                Win32Interop.NativeMethods.SetFocus(m_hWndRevit);
            }
            else
            {
                Win32Interop.NativeMethods.ReleaseCapture();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnKeyDown(object sender, KeyEventArgs keyArg)
        {
            if (m_bForInput == true)
            {
                // Only digit keys and Backspace edit the text; example: "12" plus NumPad5 becomes
                // "125", and Backspace then gives "12".
                if ((keyArg.KeyCode >= Keys.D0 && keyArg.KeyCode <= Keys.D9) ||
                    (keyArg.KeyCode >= Keys.NumPad0 && keyArg.KeyCode <= Keys.NumPad9))
                {
                    string strNewVal = GetInputValue();
                    strNewVal += GetNumeric(keyArg);
                    SetInputValue(strNewVal);
                }
                else if (keyArg.KeyCode == Keys.Back)
                {
                    string strNewVal = GetInputValue();
                    // Backspace on empty text changes nothing.
                    if (!string.IsNullOrEmpty(strNewVal))
                    {
                        strNewVal = strNewVal.Substring(0, strNewVal.Length - 1);
                        SetInputValue(strNewVal);
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void tbInput_TextChanged(object sender, EventArgs e)
        {
            // Relayout runs only when CalTBWidth actually changed the width.
            if (CalTBWidth() == true)
                ShowCtrl();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetNumeric(KeyEventArgs e)
        {
            int iVal = 0;

            if (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9)
                iVal = (int)e.KeyCode - (int)Keys.D0;
            else if (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9)
                iVal = (int)e.KeyCode - (int)Keys.NumPad0;
            else
                return null;

            return iVal.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowCtrl()
        {
            // Scale factors stay 1.0 unless GetWinFormXYDpi updates them; only heights are scaled,
            // widths come from the text.
            double dpiX = 1.0, dpiY = 1.0;
            GetWinFormXYDpi(ref dpiX, ref dpiY);

            // Controls are packed left to right: label, a 2-pixel gap, then the text box; a
            // 40-pixel label and a 30-pixel box give x = 1, 43, 74 and a form 74 wide and 16*dpiY
            // high.
            int x = 1;
            if (m_bForPrompt == true)
            {
                int iWidth = (int)lbTitle.CreateGraphics().MeasureString(lbTitle.Text,
                    Font).Width;
                lbTitle.Location = new Point(x, 2);
                lbTitle.Size = new Size(iWidth, 12);
                x += iWidth + 2;
            }

            if (m_bForInput == true)
            {
                int iWidth = tbInput.Width;
                tbInput.Location = new Point(x, 1);
                tbInput.Size = new Size(Convert.ToInt32(iWidth), Convert.ToInt32(10 * dpiY));
                x += iWidth + 1;
            }

            Size = new Size(Convert.ToInt32(x), Convert.ToInt32(16 * dpiY));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CalTBWidth()
        {
            // Fits the box to the measured text with a floor of 30 pixels and reports whether the
            // width changed; in a 52-pixel box, 20-pixel text sets 30, 60-pixel text sets 60,
            // 52-pixel text returns false.
            int MIN_WIDTH = 30;
            int curWidth = (int)tbInput.CreateGraphics().MeasureString(tbInput.Text,
                Font).Width;

            if (curWidth > tbInput.Width)
                tbInput.Width = curWidth;
            else if (curWidth < tbInput.Width)
            {
                if (curWidth < MIN_WIDTH)
                    tbInput.Width = MIN_WIDTH;
                else
                    tbInput.Width = curWidth;
            }
            else
                return false;

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates both controls, hooks TextChanged to drive resizing, and makes the form
        /// borderless, absent from the taskbar and manually placed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            lbTitle = new Label();
            tbInput = new TextBox();
            SuspendLayout();
            // 
            // lbTitle
            // 
            lbTitle.AutoSize = true;
            lbTitle.Location = new Point(4, 3);
            lbTitle.Name = "lbTitle";
            lbTitle.Size = new Size(53, 12);
            lbTitle.TabIndex = 1;
            lbTitle.Text = "宽  度：";
            // 
            // tbInput
            //
            tbInput.BorderStyle = BorderStyle.None;
            tbInput.Location = new Point(58, 3);
            tbInput.Name = "tbInput";
            tbInput.Size = new Size(52, 14);
            tbInput.TabIndex = 0;
            tbInput.TextChanged += new EventHandler(tbInput_TextChanged);
            // 
            // PromptDlg
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(171, 50);
            ControlBox = false;
            Controls.Add(tbInput);
            Controls.Add(lbTitle);
            ShowIcon = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DialogPanel";
            DoubleBuffered = true;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.Manual;
            Text = "DialogPanel";
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
