/*
 * Installs a WH_MOUSE hook on the calling thread. For each mouse-move message seen while the hook
 * is installed, it converts the screen position to the owner form's client coordinates and raises
 * the form's protected OnMouseMove through reflection. HookStart and HookStop pair up, and the
 * hook id doubles as the installed flag.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ZalreNor.WinForm.HookSuit
{
    /// <summary>
    /// 线程鼠标钩子：钩子存续期间，本线程中任一窗口上的鼠标移动都以窗体客户区坐标
    /// 转发给所属窗体的 MouseMove，使窗体在子控件上方或移出时也能得知鼠标位置。
    /// </summary>
    public class MouseHook
    {
        private const int WH_MOUSE = 7;
        private const int WM_MOUSEMOVE = 0x0200;

        private delegate int HookProcedure(int nCode, int wParam, IntPtr lParam);

        /// <summary>
        /// Laid out like the Windows MOUSEHOOKSTRUCT so PtrToStructure can read it: screen point,
        /// target window, hit-test code and extra info.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct MouseHookStruct
        {
            public int X;
            public int Y;
            public IntPtr hwnd;
            public int wHitTestCode;
            public IntPtr dwExtraInfo;
        }

        [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx")]
        private static extern int SetWindowsHookEx(int idHook, HookProcedure lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx")]
        private static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
        private static extern int CallNextHookEx(int idHook, int nCode, int wParam, IntPtr lParam);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
        private static extern int GetCurrentThreadId();

        /// <summary>
        /// OnMouseMove is protected on Control, so it is fetched once by reflection and invoked on
        /// the form.
        /// </summary>
        private static readonly MethodInfo s_onMouseMove = typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance);

        private readonly Form m_ownerForm;

        /// <summary>
        /// Zero means no hook is installed; a failed SetWindowsHookEx also returns zero, so
        /// HookStart can simply be called again.
        /// </summary>
        private int m_hookId = 0;

        /// <summary>
        /// Held in a field so the delegate stays reachable while native code can call it.
        /// </summary>
        private HookProcedure m_hookProcedure;

        public MouseHook(Form ownerForm)
        {
            m_ownerForm = ownerForm;
        }

        /// <summary>
        /// 安装钩子（已安装时不重复安装）
        /// </summary>
        public void HookStart()
        {
            if (m_hookId == 0)
            {
                m_hookProcedure = new HookProcedure(MouseHookProc);
                // A null module handle together with the current thread id limits the hook to this
                // thread, so it only sees messages for windows of the thread that called
                // HookStart.
                m_hookId = SetWindowsHookEx(WH_MOUSE, m_hookProcedure, IntPtr.Zero, GetCurrentThreadId());
            }
        }

        /// <summary>
        /// 卸载钩子
        /// </summary>
        public void HookStop()
        {
            if (m_hookId != 0)
            {
                UnhookWindowsHookEx(m_hookId);
                m_hookId = 0;
            }
        }

        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // Negative codes must be passed on untouched, and a disposed form can no longer
            // convert points or take events.
            if (nCode >= 0 && wParam == WM_MOUSEMOVE && !m_ownerForm.IsDisposed)
            {
                var hookData = (MouseHookStruct)Marshal.PtrToStructure(lParam, typeof(MouseHookStruct));
                Point clientPoint = m_ownerForm.PointToClient(new Point(hookData.X, hookData.Y));
                s_onMouseMove.Invoke(m_ownerForm, new object[] { new MouseEventArgs(MouseButtons.None, 0, clientPoint.X, clientPoint.Y, 0) });
            }
            // The message is always handed on, so other hooks and the target control still get it.
            return CallNextHookEx(m_hookId, nCode, wParam, lParam);
        }
    }
}
