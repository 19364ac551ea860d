/*
 * Subclasses two Revit windows by swapping in its own window procedures: the MDI client (or the
 * main window itself) and the editor child of the active view. It keeps a shared transparent
 * overlay form fitted to the area where those two windows overlap, so callers can draw dynamic
 * graphics on it. The constructor finds the windows, installs the hooks, creates the overlay and
 * pen, fits the overlay and then focuses the active child. Dispose restores the original
 * procedures and clears the overlay. Each hooked message first runs the original procedure, then
 * raises the public delegates for mouse movement, painting, key release, focus changes, and the
 * cursor crossing into or out of m_UserForm.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ZalreNor.WinForm;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using static Win32Interop.NativeMethods;
using Color = System.Drawing.Color;
using Form = System.Windows.Forms.Form;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using View = Autodesk.Revit.DB.View;

namespace TelviNex
{
    /// <summary>
    ///     Windows消息管理器：挂接Revit视图窗口消息，并在透明窗体上绘制动态图形
    /// </summary>
    public class WndMsgManager : IDisposable
    {
        /// <summary>
        /// Index for SetWindowLong that replaces a window's procedure; the call returns the
        /// previous procedure, which is kept for chaining and restoring.
        /// </summary>
        private const int GWL_WNDPROC = -4;

        /// <summary>
        ///     私有成员定义
        /// </summary>
        public event MouseEventHandler OnMouseActivity;

        /// <summary>
        /// Created again each time the overlay is enabled, in the color from
        /// RevitViewBackgroundReverseColor, and disposed when the overlay is disabled.
        /// </summary>
        protected Pen JigPen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get;
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set;
        }

        /// <summary>
        ///    受保护成员定义
        /// </summary>
        protected UIDocument m_uiDoc;

        /// <summary>
        /// Static, so every manager in the process draws on the same overlay; it is created only
        /// while still null, so later managers reuse the existing instance.
        /// </summary>
        private static JigTransparentForm JigTransparentForm;
        /// <summary>
        /// Its screen rectangle decides the enter and leave transitions; while it is null or
        /// disposed those checks are skipped, and every editor mouse move goes to the mouse and
        /// paint handlers.
        /// </summary>
        protected Form m_UserForm;

        /// <summary>
        /// Held in a field so the garbage collector cannot collect the delegate while native code
        /// still calls it as the MDI client's procedure.
        /// </summary>
        private WndProc m_FormMessageCallBack;
        /// <summary>
        /// Previous procedure of the MDI client, called first by HandleFormWindowProc and put back
        /// on disable.
        /// </summary>
        private nint m_FormWindowProc;
        /// <summary>
        /// Kept alive for the same reason as m_FormMessageCallBack, but for the editor child
        /// window.
        /// </summary>
        private WndProc m_TargetMessageCallBack;
        /// <summary>
        /// Previous procedure of the editor child, chained by HandleTargetProc and restored on
        /// disable.
        /// </summary>
        private nint m_TargetWindowProc;
        /// <summary>
        /// Set by GetRevitMainWindow; from version 2019 on it is the process main window itself.
        /// </summary>
        protected nint m_hMDIClientWnd;
        /// <summary>
        /// Active MDI child returned by WM_MDIGETACTIVE.
        /// </summary>
        protected nint m_hMDIActiveChildWnd;
        /// <summary>
        /// Descendant of the active MDI child whose class name contains "Editor"; it bounds the
        /// overlay, is hooked, and receives capture and focus when the cursor leaves the user form.
        /// </summary>
        protected nint m_hMDIActiveChildClientWnd;


        /// <summary>
        ///     公共成员定义
        /// </summary>
        public UIView UiViewActive
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                IList<UIView> uiViews;
                UIView uiView;
                // First throws when no open view matches the active view id, and any exception
                // here, including one from a null document, makes the property return null.
                try
                {
                    uiViews = m_uiDoc.GetOpenUIViews();
                    uiView = uiViews.First(uiViewTmp => uiViewTmp.ViewId == m_uiDoc.ActiveView.Id);
                }
                catch
                {
                    uiView = null;
                }

                return uiView;
            }
        }


        public View ViewActive
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_uiDoc.ActiveView;
            }
        }

        public SketchPlane SketchPlane
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // An exception from reading the active view's sketch plane gives null instead of
                // propagating.
                try
                {
                    return ViewActive.SketchPlane;
                }
                catch
                {
                    return null;
                }
            }
        }

        public UIDocument UiDoc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_uiDoc; }
        }

        public Document Doc
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return UiDoc.Document; }
        }

        /// <summary>
        ///     受保护属性
        /// </summary>
        protected Form JigForm
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return JigTransparentForm; }
        }


        protected Color RevitViewBackgroundReverseColor
        {
            // Color for JigPen, chosen by a version helper from the Revit application object.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return Assist.RevitVersionFuncs.GetViewBackgroundReverseColor(m_uiDoc.Application.Application); }
        }

        /// <summary>
        /// Raised with true on WM_SETFOCUS and false on WM_KILLFOCUS of the editor child.
        /// </summary>
        public delegate void FocusChangeEvent(object sender, bool bHadFocus);

        public FocusChangeEvent OnFocusEvent;
        /// <summary>
        /// Receives a Graphics for the overlay and a rectangle covering its full size each time the
        /// overlay is repainted.
        /// </summary>
        public PaintEventHandler OnPaintEvent;
        /// <summary>
        /// Invoked on WM_KEYUP of the editor child, not on key down.
        /// </summary>
        public KeyEventHandler OnKeyDownEvent;
        /// <summary>
        /// Fired from the MDI client's WM_SETCURSOR when the cursor leaves m_UserForm.
        /// </summary>
        public MouseLeaveFormClientEvnetHandler OnMouseLeaveFormClientEvent;
        public delegate void MouseLeaveFormClientEvnetHandler(object sender, EventArgs e);
        /// <summary>
        /// True while the cursor counts as outside m_UserForm; the two procedures flip it so enter
        /// and leave fire once per crossing rather than on every mouse move, and starting at true
        /// lets the first move inside fire enter.
        /// </summary>
        bool bCaStatisOut = true;
        /// <summary>
        /// Fired from the editor child's WM_MOUSEMOVE when the cursor enters m_UserForm.
        /// </summary>
        public MouseMoveIntoFormClientEvnetHandler OnMouseMoveIntoFormClientEvent;
        public delegate void MouseMoveIntoFormClientEvnetHandler(object sender, EventArgs e);

        /// <summary>
        ///     构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WndMsgManager(UIDocument uiDoc)
        {
            // Callbacks start null so the disable path in AddWndPro restores nothing that was
            // never installed.
            m_FormMessageCallBack = null;
            m_FormWindowProc = IntPtr.Zero;
            m_TargetMessageCallBack = null;
            m_TargetWindowProc = IntPtr.Zero;
            m_hMDIClientWnd = IntPtr.Zero;
            m_hMDIActiveChildWnd = IntPtr.Zero;
            m_hMDIActiveChildClientWnd = IntPtr.Zero;
            bCaStatisOut = true;
            m_uiDoc = uiDoc;

            // The order matters: the hooks and NarrowJigTransparentForm need the handles found
            // here, and NarrowJigTransparentForm also needs the overlay created by AddTranspForm.
            GetRevitMainWindow();

            AddWndPro(true);
            AddTranspForm(true);
            NarrowJigTransparentForm();
            SetFocus2MDIActiveChildClient();
        }

        /// <summary>
        ///     成员函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            // The original procedures are restored before the overlay is cleared, so no hooked
            // message repaints it afterwards; the overlay form itself stays open.
            AddWndPro(false);
            AddTranspForm(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddTranspForm(bool bEnable)
        {
            if (!bEnable)
            {
                if (JigTransparentForm != null && !JigTransparentForm.IsDisposed)
                {
                    // Only the pen is released and the overlay wiped to its background color; the
                    // static form stays in place for the next manager.
                    JigPen.Dispose();
                    using Graphics g = JigTransparentForm.CreateGraphics();
                    g.Clear(JigTransparentForm.BackColor);
                }
            }
            else
            {
                // When a main window exists it owns the overlay, which keeps the overlay above it.
                var proMain = Process.GetCurrentProcess();
                var windowHandle = new WindowHandle(proMain.MainWindowHandle);
                if (JigTransparentForm == null)
                {
                    JigTransparentForm = new JigTransparentForm();
                    // Mono's Show(owner) needs the owner to be one of its own windows, so a zero handle
                    // (no main window) shows the overlay without an owner.
                    if (windowHandle.Handle != IntPtr.Zero) JigTransparentForm.Show(windowHandle); else JigTransparentForm.Show();
                }

                // A new pen is made on every enable, after the form is sure to exist.
                JigPen = new Pen(RevitViewBackgroundReverseColor);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NarrowJigTransparentForm()
        {
            // The overlay goes on the intersection of the MDI client and editor screen rectangles.
            // Example: a client at (0,0)-(1000,800) and an editor at (100,50)-(1200,700) give
            // location (100,50) and size 900x650.
            var rect1 = new NativeRect();
            GetWindowRect(m_hMDIClientWnd, out rect1);
            var rect2 = new NativeRect();
            GetWindowRect(m_hMDIActiveChildClientWnd, out rect2);
            var x = Math.Max(rect1.Left, rect2.Left);
            var y = Math.Max(rect1.Top, rect2.Top);
            var r = Math.Min(rect1.Right, rect2.Right);
            var b = Math.Min(rect1.Bottom, rect2.Bottom);

            JigTransparentForm.Location = new Point(x, y);
            var size = new Size(r - x, b - y);
            JigTransparentForm.Size = size;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RaiseMouseEvents(nint hWnd, nint messageInfo)
        {
            if (OnMouseActivity != null)
            {
                // The cursor position is converted from screen to overlay client coordinates and
                // reported with no buttons, zero clicks and zero wheel delta.
                var mp = System.Windows.Forms.Cursor.Position;
                ScreenToClient(JigTransparentForm.Handle, ref mp);
                var eArg = new MouseEventArgs(MouseButtons.None, 0, mp.X, mp.Y, 0);
                OnMouseActivity(this, eArg);
            }
        }

        /// <summary>
        ///     成员函数：Revit窗体消息处理
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void HandleRevitFormPaint(nint windowRevitMainWindow, nint messageInfo)
        {
            // The whole overlay is cleared and redrawn by OnPaintEvent on each call; exceptions
            // from the handler are swallowed, and the Graphics is disposed in the finally block.
            if (OnPaintEvent != null)
            {
                var g = JigTransparentForm.CreateGraphics();
                g.Clear(JigForm.BackColor);
                try
                {
                    try
                    {
                        var rect = new Rectangle(0, 0, JigTransparentForm.Width, JigTransparentForm.Height);
                        var e = new PaintEventArgs(g, rect);
                        OnPaintEvent(this, e);
                    }
                    catch (Exception)
                    {
                    }
                }
                finally
                {
                    g.Dispose();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool GetRevitMainWindow()
        {
            // Before version 2019 the MDI client is the main window's child with class name
            // "DockSite140u"; otherwise the main window handle is used directly. Convert.ToInt32
            // throws if VersionNumber is not numeric.
            var revitWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
            var revit所有版本应该 = Convert.ToInt32(m_uiDoc.Application.Application.VersionNumber);
            if (revit所有版本应该 < 2019)
            {
                m_hMDIClientWnd = FindWindowEx(revitWindowHandle, IntPtr.Zero, "DockSite140u", "");
            }
            else
            {
                m_hMDIClientWnd = revitWindowHandle;
            }

            // Returns false as soon as a needed handle is missing, leaving the later fields unset.
            if (m_hMDIClientWnd == IntPtr.Zero)
            {
                return false;
            }

            // get the active child window, since the mdiclient can take various child window
            m_hMDIActiveChildWnd = (IntPtr)SendMessage((IntPtr)m_hMDIClientWnd, (uint)WindowMessage.WM_MDIGETACTIVE,
                IntPtr.Zero, IntPtr.Zero);
            if (m_hMDIActiveChildWnd == IntPtr.Zero)
            {
                return false;
            }

            // The search text reaches EnumChildProc through lParam as an unmanaged ANSI string and
            // is freed in finally even if enumeration throws. The method returns true even when no
            // child matched, and then m_hMDIActiveChildClientWnd keeps its previous value.
            var ptrStr = IntPtr.Zero;
            try
            {
                ptrStr = Marshal.StringToHGlobalAnsi("Editor");
                var bRes = EnumChildWindows(m_hMDIActiveChildWnd, EnumChildProc, ptrStr);
            }
            catch
            {
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(ptrStr);
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool EnumChildProc(IntPtr hwndChild, IntPtr lParam)
        {
            // Called for each descendant window. Returning false stops enumeration at the first
            // window whose class name contains the search text; exceptions are ignored and the
            // scan continues.
            try
            {
                var strParam = Marshal.PtrToStringAnsi(lParam);
                var buffer = new StringBuilder(512);
                GetClassName(hwndChild, buffer, buffer.Capacity);

                if (buffer.ToString().Contains(strParam))
                {
                    m_hMDIActiveChildClientWnd = hwndChild;
                    return false;
                }
            }
            catch
            {
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AddWndPro(bool bEnable)
        {
            // Both windows are hooked together, while restoring is guarded per window by its
            // callback, so a second disable restores nothing.
            if (bEnable)
            {
                m_FormMessageCallBack = HandleFormWindowProc;
                m_FormWindowProc = SetWindowLong(m_hMDIClientWnd, GWL_WNDPROC, m_FormMessageCallBack);
                m_TargetMessageCallBack = HandleTargetProc;
                m_TargetWindowProc = SetWindowLong(m_hMDIActiveChildClientWnd, GWL_WNDPROC, m_TargetMessageCallBack);
            }
            else
            {
                if (m_FormMessageCallBack != null)
                {
                    // The old procedure goes back before the callback reference is dropped, so
                    // native code no longer points at that delegate.
                    SetWindowLong(m_hMDIClientWnd, GWL_WNDPROC, m_FormWindowProc);
                    m_FormMessageCallBack = null;
                }

                if (m_TargetMessageCallBack != null)
                {
                    SetWindowLong(m_hMDIActiveChildClientWnd, GWL_WNDPROC, m_TargetWindowProc);
                    m_TargetMessageCallBack = null;
                }
            }

            return true;
        }

        // the editor-window's WNDPROC
        [MethodImpl(MethodImplOptions.NoInlining)]
        private nint HandleFormWindowProc(nint windowRevitMainWindow, int messageEvent,
            nint wParam, nint lParam)
        {
            // The original procedure runs first and its result is returned to Windows; the
            // handling below only reacts afterwards.
            var result = CallWindowProc(m_FormWindowProc, windowRevitMainWindow, messageEvent, wParam, lParam);
            var wndMsg = (WindowMessage)messageEvent;
            switch (wndMsg)
            {
                // Any move, resize or MDI activation of the client refits the overlay.
                case WindowMessage.WM_WINDOWPOSCHANGING:
                case WindowMessage.WM_WINDOWPOSCHANGED:
                case WindowMessage.WM_MDIACTIVATE:
                    NarrowJigTransparentForm();
                    break;
                // WM_SETCURSOR on the client catches mouse moves outside the editor. If the cursor
                // is outside m_UserForm after being inside, leave fires once, and capture and
                // focus return to the editor.
                case WindowMessage.WM_SETCURSOR:
                    // lParam高16位为触发该消息的鼠标消息
                    if (JigFuncs.HIWORD((int)lParam) == (int)WindowMessage.WM_MOUSEMOVE)
                    {
                        if (m_UserForm != null && !m_UserForm.IsDisposed)
                        {
                            var rectUser = new Rectangle(m_UserForm.Location, m_UserForm.Size);
                            if (!rectUser.Contains(Cursor.Position))
                            {
                                // 鼠标离开用户窗体
                                if (!bCaStatisOut && OnMouseLeaveFormClientEvent != null)
                                {
                                    var e = new EventArgs();
                                    OnMouseLeaveFormClientEvent(this, e);
                                    SetCapture(m_hMDIActiveChildClientWnd);
                                    SetFocus(m_hMDIActiveChildClientWnd);
                                }

                                bCaStatisOut = true;
                            }
                        }
                    }

                    break;
            }

            return result;
        }

        // The editor-window's client WNDPROC
        [MethodImpl(MethodImplOptions.NoInlining)]
        private nint HandleTargetProc(nint hWnd, int messageEvent, nint wParam, nint lParam)
        {
            // Calls the default window procedure
            var result = CallWindowProc(m_TargetWindowProc, hWnd, messageEvent, wParam, lParam);
            // When the cursor is over m_UserForm, a mouse move fires enter once per crossing,
            // releases capture and focuses that form, then breaks without mouse or paint events.
            switch ((WindowMessage)messageEvent)
            {
                case WindowMessage.WM_SIZE:
                case WindowMessage.WM_WINDOWPOSCHANGED:
                    NarrowJigTransparentForm();
                    break;
                case WindowMessage.WM_MOUSEMOVE:
                    // 鼠标移入用户窗体
                    if (m_UserForm != null && !m_UserForm.IsDisposed)
                    {
                        var rectUsr = new Rectangle(m_UserForm.Location, m_UserForm.Size);
                        if (rectUsr.Contains(Cursor.Position))
                        {
                            if (bCaStatisOut && OnMouseMoveIntoFormClientEvent != null)
                            {
                                var e = new EventArgs();
                                OnMouseMoveIntoFormClientEvent(this, e);
                                ReleaseCapture();
                                SetFocus(m_UserForm.Handle);
                            }

                            bCaStatisOut = false;
                            break;
                        }
                    }

                    // Outside the user form, each mouse move raises OnMouseActivity and then fully
                    // repaints the overlay.
                    RaiseMouseEvents(wParam, lParam);
                    HandleRevitFormPaint(wParam, lParam);
                    break;
                case WindowMessage.WM_PAINT:
                    // The repaint comes after the view has drawn itself, because the original
                    // procedure already ran.
                    HandleRevitFormPaint(wParam, lParam);
                    break;
                case WindowMessage.WM_KEYUP:
                    if (OnKeyDownEvent != null)
                    {
                        // For WM_KEYUP, wParam holds the virtual-key code; it is cast to Keys
                        // without modifier bits.
                        var kys = (Keys)(int)wParam;
                        var eVnet = new KeyEventArgs(kys);
                        OnKeyDownEvent(this, eVnet);
                    }

                    break;
                case WindowMessage.WM_SETFOCUS:
                    if (OnFocusEvent != null)
                    {
                        OnFocusEvent(this, true);
                    }

                    break;
                case WindowMessage.WM_KILLFOCUS:
                    if (OnFocusEvent != null)
                    {
                        OnFocusEvent(this, false);
                    }

                    break;
            }

            return result;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public int SetFocus2MDIActiveChildClient()
        {
            // Sends WM_SETFOCUS directly to the active MDI child rather than calling SetFocus, and
            // returns SendMessage's result.
            return SendMessage(m_hMDIActiveChildWnd, (uint)WindowMessage.WM_SETFOCUS, IntPtr.Zero, IntPtr.Zero);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Graphics CreateJigFormGraphics()
        {
            // Each call returns a new Graphics for the shared overlay, which the caller must
            // dispose.
            return JigTransparentForm.CreateGraphics();
        }
    }
}
