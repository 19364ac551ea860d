/*
 * Shows a small dialog where the user picks one of two connection styles with a pair of radio
 * buttons. The choice is kept both as ConnectStyleEnum and as a text value. On every switch and
 * when the dialog closes, the code gives focus to the window whose handle was passed in and
 * injects an Escape key press. The file also holds a GroupBox that draws its own black frame with
 * rounded corners, and two helpers that read display scale factors for WPF and WinForms.
 */
namespace WelviVio.LIB.HYControls
{
    public class ConnectStyleForm : WelviVio.Controls.HYBaseForm
    {
        /// <summary>
        /// True only while Load sets the starting radio button, so the CheckedChanged handler
        /// ignores that programmatic change and sends no Escape.
        /// </summary>
        private bool bFlagInitForm; // 窗体初始化
        public ConnectStyleEnum ConnectStyle; // 连接线类型
        private HYWindowHandle hWndNewRevit; // Revit窗口的句柄
        /// <summary>
        /// Set to false just before Escape is sent for a style switch, and stays true if the dialog
        /// is only opened and closed.
        /// </summary>
        public bool EscFlag = true; // Esc按键的标志
        /// <summary>
        /// At load, empty or "区域线" selects AreaSelection and any other text selects
        /// ConfirmAreaSelection; a later switch writes "区域线" or "路径线" back.
        /// </summary>
        public string ConnStyle = ""; // 连接样式
        private System.ComponentModel.IContainer components = null; // 必需的设计器变量。
        private System.Windows.Forms.RadioButton radioButtonAreaSelection;
        private System.Windows.Forms.RadioButton radioButtonConfirmSection;
        private HYGroupBoxBlackSide groupBoxSelectionModel;

        /// <summary>
        /// Win32 imports: keybd_event injects synthetic key strokes, and SendMessage delivers a
        /// message to a window and waits for it to be handled.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(System.IntPtr hwnd, int wMsg, System.IntPtr wParam, System.IntPtr lParam);

        public ConnectStyleForm()
        {
            InitializeComponent();
            this.Icon = Resource.WelviVioIcon;
        }

        /// <summary>
        /// Only this constructor stores a window handle; with the parameterless one the handle
        /// stays null and SendEscMsg sends nothing.
        /// </summary>
        public ConnectStyleForm(HYWindowHandle hWndRevit, string connStyle)
        {
            InitializeComponent();
            this.Icon = Resource.WelviVioIcon;
            this.hWndNewRevit = hWndRevit;
            this.ConnStyle = connStyle;
        }

        private void EstablishConnectionForm_Load(object sender, System.EventArgs e)
        {
            if (ConnStyle == "" || ConnStyle == "区域线") // 直线连接界面
            {
                ConnectStyle = ConnectStyleEnum.AreaSelection;
            }
            else // 路径线连接界面
            {
                ConnectStyle = ConnectStyleEnum.ConfirmAreaSelection;
            }

            // The guard must be raised before Checked is set, because setting Checked raises
            // CheckedChanged right away.
            bFlagInitForm = true;
            switch (ConnectStyle)
            {
                case ConnectStyleEnum.AreaSelection:
                    this.radioButtonAreaSelection.Checked = true;
                    break;
                case ConnectStyleEnum.ConfirmAreaSelection:
                    this.radioButtonConfirmSection.Checked = true;
                    break;
            }
            bFlagInitForm = false;
        }

        /// <summary>
        /// 发送Esc键消息
        /// </summary>
        private void SendEscMsg()
        {
            int VK_ESCAPE = 0x1B;
            int KEYEVENTF_KEYDOWN = 0;
            int KEYEVENTF_KEYUP = 0x2;
            int WM_SETFOCUS = 0x07;
            // Without a target window no focus message or key stroke is sent.
            if (hWndNewRevit == null)
            {
                return;
            }
            // Focus goes to the stored window first so that the Escape down/up pair that follows
            // is aimed at it rather than at this dialog.
            SendMessage(hWndNewRevit.Handle, WM_SETFOCUS, System.IntPtr.Zero, System.IntPtr.Zero);
            keybd_event((byte)VK_ESCAPE, 0, KEYEVENTF_KEYDOWN, 0);
            keybd_event((byte)VK_ESCAPE, 0, KEYEVENTF_KEYUP, 0);
        }

        /// <summary>
        /// 切换选取方式
        /// </summary>
        private void radioButtonAreaSelection_CheckedChanged(object sender, System.EventArgs e)
        {
            // Only the area button has a handler; the two buttons share one group box, so checking
            // either one changes this button's Checked and fires this handler for both directions.
            if (bFlagInitForm)
            {
                return;
            }
            if (this.radioButtonAreaSelection.Checked)
            {
                this.ConnectStyle = ConnectStyleEnum.AreaSelection;
                this.ConnStyle = "区域线";
            }
            else
            {
                this.ConnectStyle = ConnectStyleEnum.ConfirmAreaSelection;
                this.ConnStyle = "路径线";
            }
            EscFlag = false;
            SendEscMsg();
        }

        private void ConnectStyleForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            SendEscMsg();  // 关闭窗口时发送Esc消息
        }

        /// <summary>
        /// 按下Esc按键关闭窗口
        /// </summary>
        private void ConnectStyleForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // KeyPreview is enabled in InitializeComponent, so Escape reaches this handler even
            // when a radio button has focus; closing then runs FormClosed, which sends Escape.
            if (e.KeyCode == System.Windows.Forms.Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.radioButtonConfirmSection = new System.Windows.Forms.RadioButton();
            this.radioButtonAreaSelection = new System.Windows.Forms.RadioButton();
            this.groupBoxSelectionModel = new WelviVio.LIB.HYControls.HYGroupBoxBlackSide();
            this.groupBoxSelectionModel.SuspendLayout();
            this.SuspendLayout();
            this.radioButtonConfirmSection.AutoSize = true;
            this.radioButtonConfirmSection.Location = new System.Drawing.Point(120, 22);
            this.radioButtonConfirmSection.Name = "radioButtonConfirmSection";
            this.radioButtonConfirmSection.Size = new System.Drawing.Size(83, 16);
            this.radioButtonConfirmSection.TabIndex = 1;
            this.radioButtonConfirmSection.TabStop = true;
            this.radioButtonConfirmSection.Text = "确定区域线";
            this.radioButtonConfirmSection.UseVisualStyleBackColor = true;
            this.radioButtonAreaSelection.AutoSize = true;
            this.radioButtonAreaSelection.Location = new System.Drawing.Point(13, 23);
            this.radioButtonAreaSelection.Name = "radioButtonAreaSelection";
            this.radioButtonAreaSelection.Size = new System.Drawing.Size(47, 16);
            this.radioButtonAreaSelection.TabIndex = 0;
            this.radioButtonAreaSelection.TabStop = true;
            this.radioButtonAreaSelection.Text = "直线";
            this.radioButtonAreaSelection.UseVisualStyleBackColor = true;
            this.radioButtonAreaSelection.CheckedChanged += new System.EventHandler(this.radioButtonAreaSelection_CheckedChanged);
            this.groupBoxSelectionModel.Controls.Add(this.radioButtonConfirmSection);
            this.groupBoxSelectionModel.Controls.Add(this.radioButtonAreaSelection);
            this.groupBoxSelectionModel.Location = new System.Drawing.Point(12, 11);
            this.groupBoxSelectionModel.Name = "groupBoxSelectionModel";
            this.groupBoxSelectionModel.Size = new System.Drawing.Size(223, 53);
            this.groupBoxSelectionModel.TabIndex = 1;
            this.groupBoxSelectionModel.TabStop = false;
            this.groupBoxSelectionModel.Text = "选取方式";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(248, 77);
            this.Controls.Add(this.groupBoxSelectionModel);
            this.KeyPreview = true;
            this.Name = "ConnectStyleForm";
            this.Text = "连接方式选择";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ConnectStyleForm_FormClosed);
            this.Load += new System.EventHandler(this.EstablishConnectionForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ConnectStyleForm_KeyDown);
            this.groupBoxSelectionModel.ResumeLayout(false);
            this.groupBoxSelectionModel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }

    /// <summary>
    /// 黑色圆角边框的GroupBox
    /// </summary>
    public class HYGroupBoxBlackSide : System.Windows.Forms.GroupBox
    {
        /// <summary>
        /// Draws the caption at x = textLeft (8) and y = 1, then a frame on y = 7. The top edge
        /// runs from x 4 to 8, stops for the caption, and starts again at measured text width + 8 -
        /// 2. The side edges and bottom edge follow, with 6×6 quarter arcs at the corners.
        /// base.OnPaint is not called here.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            int offset = 1;
            int yoffset = 7;
            int x_appear = 0;
            int right = 4;
            int top = offset;
            int subY = 3;
            int left = subY + offset;
            int textLeft = left + right + x_appear;
            int width = (int)e.Graphics.MeasureString(this.Text, this.Font).Width;
            e.Graphics.DrawString(this.Text, this.Font, System.Drawing.Brushes.Black, textLeft, top);
            e.Graphics.DrawLine(System.Drawing.Pens.Black, left, yoffset, left + right, yoffset);
            e.Graphics.DrawLine(System.Drawing.Pens.Black, width + textLeft + x_appear - offset * 2, yoffset,
                this.Width - left, yoffset);
            e.Graphics.DrawLine(System.Drawing.Pens.Black, offset, yoffset + subY, offset, this.Height - subY);
            e.Graphics.DrawLine(System.Drawing.Pens.Black, this.Width - offset, yoffset + subY, this.Width - offset,
                this.Height - subY);
            e.Graphics.DrawLine(System.Drawing.Pens.Black, left, this.Height - offset, this.Width - left,
                this.Height - offset);
            int a = subY * 2;
            System.Drawing.Rectangle r1 = new System.Drawing.Rectangle(offset, yoffset, a, a);
            System.Drawing.Rectangle r2 = new System.Drawing.Rectangle(this.Width - offset - a, yoffset, a, a);
            System.Drawing.Rectangle r3 = new System.Drawing.Rectangle(offset, this.Height - offset - a, a, a);
            System.Drawing.Rectangle r4 = new System.Drawing.Rectangle(this.Width - offset - a, this.Height - offset - a,
                a, a);
            e.Graphics.DrawArc(System.Drawing.Pens.Black, r1, 180, 90);
            e.Graphics.DrawArc(System.Drawing.Pens.Black, r2, 270, 90);
            e.Graphics.DrawArc(System.Drawing.Pens.Black, r3, 90, 90);
            e.Graphics.DrawArc(System.Drawing.Pens.Black, r4, 0, 90);
        }
    }

    public class WinDPIManager
    {
        /// <summary>
        /// WPF方式获取窗体DPI系数
        /// </summary>
        /// <param name="fromThis"></param>
        /// <param name="xDPIScale"></param>
        /// <param name="yDPIScale"></param>
        // 使用Source.CompositionTarget.TransformToDevice获取WPF窗体的缩放系数
        public static void GetWpfXYDpiScale(System.Windows.Media.Visual fromThis, ref double xDPIScale,
            ref double yDPIScale)
        {
            // FromVisual returns null when the visual is not shown in a presentation source; then
            // both ref values keep whatever the caller passed in.
            System.Windows.PresentationSource source = System.Windows.PresentationSource.FromVisual(fromThis);
            if (source != null)
            {
                // M11 and M22 of the device transform are the horizontal and vertical scale
                // factors, for example 1.25 at 120 DPI.
                xDPIScale = source.CompositionTarget.TransformToDevice.M11;
                yDPIScale = source.CompositionTarget.TransformToDevice.M22;
            }
        }

        /// <summary>
        /// WinForms方式获取窗体DPI系数
        /// </summary>
        /// <param name="Xdpi"></param>
        /// <param name="Ydpi"></param>
        public static void GetWinFormXYDpi(ref double Xdpi, ref double Ydpi)
        {
            // A Graphics made from a zero window handle refers to the screen, so the DPI read here
            // is the screen's.
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(System.IntPtr.Zero))
            {
                Xdpi = graphics.DpiX;
                Ydpi = graphics.DpiY;
            }

            // Dividing by 96 turns DPI into a scale factor: 96 gives 1.0 and 144 gives 1.5.
            Xdpi = Xdpi / 96; //归一化到[1, +00]
            Ydpi = Ydpi / 96; //归一化到[1, +00]
        }
    }
}
