/*
 * Shows a small floating toolbar over Revit where the user picks one drawing or selection mode,
 * then hands keyboard focus back to the Revit window. Each mode button stores its mode in opType,
 * checks only its own button through seeCurrentSelectCondition and sets PickButton. It enables the
 * continuous-draw checkbox only for line and three-point arc, then calls mouseInWndOpearate. That
 * method moves the cursor just below the form, sends WM_SETFOCUS to the Revit window and injects
 * an Esc keystroke. The caller reads CurrentOperateType, IsContinuous, PickButton, IfOk, IfClose
 * and IfWinFormClose to decide what to do next.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Architecture;
using System.Runtime.InteropServices;
using WelviVio.LIB;

namespace LanviLia
{
    /// <summary>
    /// 选择辅助区的工具条
    /// </summary>
    public partial class DlgAreaSelToolbar : System.Windows.Forms.Form
    {
        /// <summary>
        /// bisClose sets ControlBox, so with false the title bar shows no close button and the form
        /// ends through OK or through the caller.
        /// </summary>
        public DlgAreaSelToolbar(bool bisClose)
        {
            InitializeComponent();
            this.ControlBox = bisClose;
        }

        /// <summary>
        /// Every mode button and every checkbox toggle set this to true, and nothing in this class
        /// sets it back to false, so the reader has to clear it after handling a pick.
        /// </summary>
        public bool PickButton /* 是否按了选择的button */
        {
            get;set;
        }


        /// <summary>
        /// Read live from the checkbox, so it keeps its last value even while the box is disabled;
        /// a rectangle or selection mode can still report true here.
        /// </summary>
        public bool IsContinuous /* 是否连续绘制 */
        {
            get { return this.CB_IsContinuousDraw.Checked; }
        }


        #region variable

        /// <summary>
        /// Set only by the OK button; DlgAreaSelToolbar_FormClosed checks it to skip the extra Esc.
        /// </summary>
        private bool m_bOk = false; // 是否点了OK

        public bool IfOk
        {
            get { return m_bOk; }
        }

        public bool IfClose
        {
            get { return m_bClose; }
        }

        /// <summary>
        /// Set in FormClosing, which runs for every way the form closes, including Close() from
        /// code, unlike IfWinFormClose.
        /// </summary>
        private bool m_bClose = false;

        /// <summary>
        /// True only when WndProc saw the system close command before the form closed.
        /// </summary>
        public bool IfWinFormClose { get; private set; } = false;

        #endregion


        /// <summary>
        /// Starts as OT_DrawLine, which matches LineToolStripButton1 being checked at design time,
        /// so the state and the buttons agree before any click.
        /// </summary>
        private OperateType opType = OperateType.OT_DrawLine; // 当前操作类型

        public OperateType CurrentOperateType
        {
            get { return opType; }
        }

        ////////////////////////////////////////////////////////////////////////// 操作类型
        public enum OperateType
        { 
            OT_DrawLine = 1,            // 画线
            OT_DrawRect = 2,            // 画方框
            OT_DrawArc3Pt = 3,          // 画弧： 三点
            /// <summary>
            /// Set by ArcG2PToolStripButton, the button captioned as a two-point arc.
            /// </summary>
            OT_DrawArcCenter = 4,       // 画弧： 中心
            OT_SelectRefCurve = 5,      // 点选参考控件，选择的是参考的边缘
            OT_SelectRef = 6,           // 点选参考控件，选择的是参考
            OT_Delete = 7,              // 删除

        };

        // in {user32.dll}

        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        public static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        /// <summary>
        /// Used here only to send WM_SETFOCUS (0x0007) with zero parameters to the Revit window
        /// handle.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessageA")]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        #region event_note

        // 加载和关闭窗口
        private void DlgAreaSelToolbar_Load(object sender, EventArgs e)
        {
            this.Icon = Resource.WelviVioIcon;
        }

        private void DlgAreaSelToolbar_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.m_bClose = true;
        }

        /// <summary>
        /// MouseLeave also fires when the cursor moves onto a child control such as the tool strip
        /// or checkbox; the client-rectangle test catches that case and keeps focus on this form
        /// instead of giving it to Revit.
        /// </summary>
        private void DlgAreaSelToolbar_mouse_leave(object sender, EventArgs e)
        {
            // 鼠标仍在窗口内时保持焦点
            if (this.ClientRectangle.Contains(this.PointToClient(Cursor.Position)))
            {
                this.Focus();
                return;
            }

            outPutEsc();
            return;
        }

        protected override void WndProc(ref Message msg)
        {
            // 0x0112 is WM_SYSCOMMAND and 0xF060 is SC_CLOSE, from the close box or the system
            // menu; the flag is set before base.WndProc so it is already true when FormClosing and
            // FormClosed run.
            if( msg.Msg == 0x0112 && ( (int)msg.WParam == 0xF060 ))// 右上角关闭
            {
                this.IfWinFormClose = true;
            }
            base.WndProc(ref msg);
          
        }

        /// <summary>
        /// The order matters: the cursor first goes one pixel below the form's bottom edge in
        /// screen coordinates with X unchanged, then Revit gets focus, and only then is Esc
        /// injected, so Revit rather than this form receives the key.
        /// </summary>
        private void mouseInWndOpearate()
        {
            // 把鼠标强制放到绘制的界面框边缘
            Cursor.Position = new System.Drawing.Point(Cursor.Position.X, this.Bottom + 1);

            outPutEsc();

            // 主动取消
            ActiveEsc();
        }

        #endregion event_note

        #region function_note

        /// <summary>
        /// Line的选择处理
        /// </summary>
        private void LineToolStripButton1_Click(object sender, EventArgs e)
        {
            opType = OperateType.OT_DrawLine;

            // The exclusive check is needed because CheckOnClick alone would let several buttons
            // stay checked or let a second click uncheck the active mode.
            seeCurrentSelectCondition(opType);

            PickButton = true;

            // 强制设定
            this.CB_IsContinuousDraw.Enabled = true;

            mouseInWndOpearate();
        }

        private void ArcG3PToolStripButton_Click(object sender, EventArgs e)
        {
            opType = OperateType.OT_DrawArc3Pt;

            seeCurrentSelectCondition(opType);

            PickButton = true;

            // 强制设定
            this.CB_IsContinuousDraw.Enabled = true;

            mouseInWndOpearate();
        }

        private void RectToolStripButton1_Click(object sender, EventArgs e)
        {
            opType = OperateType.OT_DrawRect;

            seeCurrentSelectCondition(opType);

            PickButton = true;

            //强制设定
            this.CB_IsContinuousDraw.Enabled = false;

            mouseInWndOpearate();

        }

        private void ArcG2PToolStripButton_Click(object sender, EventArgs e)
        {
            opType = OperateType.OT_DrawArcCenter;

            seeCurrentSelectCondition(opType);

            PickButton = true;

            ///强制设定
            this.CB_IsContinuousDraw.Enabled = false;

            mouseInWndOpearate();
        }

        /// <summary>
        /// Like the other non-line modes, this disables the checkbox without clearing it.
        /// </summary>
        private void SelectRefCurveToolStripButton2_Click(object sender, EventArgs e)
        {
            opType = OperateType.OT_SelectRefCurve;

            seeCurrentSelectCondition(opType);

            PickButton = true;

            //强制设定
            this.CB_IsContinuousDraw.Enabled = false;

            mouseInWndOpearate();
        }

        private void SelectRefToolStripButton3_Click(object sender, EventArgs e)
        {
            opType = OperateType.OT_SelectRef;

            seeCurrentSelectCondition(opType);

            PickButton = true;

            // 强制设定
            this.CB_IsContinuousDraw.Enabled = false;

            mouseInWndOpearate();
        }

        private void DeleteSelRefToolStripButton4_Click(object sender, EventArgs e)
        {
            opType = OperateType.OT_Delete;

            seeCurrentSelectCondition(opType);

            PickButton = true;

            // 强制设定
            this.CB_IsContinuousDraw.Enabled = false;

            mouseInWndOpearate();
        }
        private void OKToolStripButton5_Click(object sender, EventArgs e)
        {
            // OK does not close the form; it only records the flag and passes focus plus an Esc to
            // Revit.
            this.m_bOk = true;

            keepOutOperateEsc();
        }

        private void DlgAreaSelToolbar_FormClosed(object sender, FormClosedEventArgs e)
        {
            // An Esc is sent only when the user closed from the title bar without having pressed
            // OK; a close from code, or one after OK, sends nothing here.
            if (m_bOk || !IfWinFormClose )
                return;

            ActiveEsc();
        }

        /// <summary>
        /// 主动发送Esc键
        /// </summary>
        private void ActiveEsc()
        {
            // 0x1B is the Win32 virtual-key code for Esc; flag 0 is key down and 2 is
            // KEYEVENTF_KEYUP, so the two calls make one full press.
            const byte vk_ESC = (byte)0x1B;

            const byte KEYEVENTF_KEYDOWN = 0x0000;
            const byte keyeventfKeyUp = 0x0002;

            keybd_event(vk_ESC, 0, KEYEVENTF_KEYDOWN, 0);
            keybd_event(vk_ESC, 0, keyeventfKeyUp, 0);
        }

        private void outPutEsc()
        {
            // It sends no key; it only gives focus to the Revit window, and SendMessage waits
            // until that window has handled the message.
            const byte WM_SETFOCUS = 0x0007;

            SendMessage(SelectAreaManager._hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// Does the same as outPutEsc followed by ActiveEsc, in one method.
        /// </summary>
        private void keepOutOperateEsc()
        {
            // 发送ESC键
            const byte vk_ESC = (byte)0x1B;

            const byte KEYEVENTF_KEYDOWN = 0x0000;
            const byte keyeventfKeyUp = 0x0002;

            const byte WM_SETFOCUS = 0x0007;

            SendMessage(SelectAreaManager._hWndRevit.Handle, WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);

            keybd_event(vk_ESC, 0, KEYEVENTF_KEYDOWN, 0);
            keybd_event(vk_ESC, 0, keyeventfKeyUp, 0);
        }

        /// <summary>
        /// Exactly one of the seven buttons ends up checked for any defined OperateType; an
        /// undefined value leaves all of them unchecked.
        /// </summary>
        private void seeCurrentSelectCondition(OperateType o )
        {
            if( o == OperateType.OT_DrawLine )  // 直线
                LineToolStripButton1.CheckState = CheckState.Checked;
            else
                LineToolStripButton1.CheckState = CheckState.Unchecked;

            if (o == OperateType.OT_DrawRect)// 矩形
                RectToolStripButton1.CheckState = CheckState.Checked;
            else
                RectToolStripButton1.CheckState = CheckState.Unchecked;

            if( o == OperateType.OT_DrawArc3Pt ) // 三点弧线
                ArcG3PToolStripButton.CheckState = CheckState.Checked;
            else
                ArcG3PToolStripButton.CheckState = CheckState.Unchecked;

            if( o == OperateType.OT_DrawArcCenter )// 两点弧线
                ArcG2PToolStripButton.CheckState = CheckState.Checked;
            else
                ArcG2PToolStripButton.CheckState = CheckState.Unchecked;

            if( o == OperateType.OT_SelectRefCurve) // 找边缘
                SelectRefCurveToolStripButton2.CheckState = CheckState.Checked;
            else
                SelectRefCurveToolStripButton2.CheckState = CheckState.Unchecked;

            if (o == OperateType.OT_SelectRef)// 找控件
                SelectRefToolStripButton3.CheckState = CheckState.Checked;
            else
                SelectRefToolStripButton3.CheckState = CheckState.Unchecked;

            if (o == OperateType.OT_Delete)// 删除
                DeleteSelRefToolStripButton4.CheckState = CheckState.Checked;
            else
                DeleteSelRefToolStripButton4.CheckState = CheckState.Unchecked;
        }

        #endregion function_note





        #region Cb_event_note

        private void CB_IsContinuousDraw_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling the checkbox also counts as a pick, so the caller sees the unchanged opType
            // together with the new IsContinuous value.
            PickButton = true;

            mouseInWndOpearate();
        }

        #endregion Cb_event_note

        #region MouseEnterEvent

        //////////////////////////////////////////////////////////////////////////   Mouse Enter 

        private void LineToolStripButton1_MouseEnter(object sender, EventArgs e ) { this.Focus(); }

        /// <summary>
        /// The rectangle and three-point arc handlers leave focus alone, while the other mode
        /// buttons call Focus when the cursor enters them.
        /// </summary>
        private void RectToolStripButton1_MouseEnter(object sender, EventArgs e ) { }

        private void ArcG3PToolStripButton_MouseEnter( object sender, EventArgs e ) { }

        private void ArcG2PToolStripButton_MouseEnter(object sender, EventArgs e) { this.Focus(); }

        private void SelectRefCurveToolStripButton2_MouseEnter(object sender, EventArgs e) { this.Focus(); }

        private void SelectRefToolStripButton3_MouseEnter(object sender, EventArgs e) { this.Focus(); }

        private void DeleteSelRefToolStripButton4_MouseEnter(object sender, EventArgs e) { this.Focus(); }

        /// <summary>
        /// Wired to ItemClicked but empty; each button's behavior lives in its own Click handler.
        /// </summary>
        private void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e) { }

        #endregion MouseEnterEvent


    }



}
