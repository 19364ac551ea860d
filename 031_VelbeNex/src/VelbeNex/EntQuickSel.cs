using System;
using System.Runtime.InteropServices;

namespace VelbeNex
{
    /// <summary>
    /// Quick selection: from its creation until HookStop, a right click in this thread ends the
    /// running pick ("右键完成选择") as Enter does; the click itself is swallowed. Used round
    /// PickObjects by the HVAC commands (008, 011, 040) and 035's tag alignment.
    /// </summary>
    public class EntQuickSel
    {
        private const int WH_MOUSE = 7;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;
        private const byte VK_RETURN = 0x0D;
        private const int KEYEVENTF_KEYUP = 2;

        private delegate int HookProcedure(int nCode, int wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx")]
        private static extern int SetWindowsHookEx(int idHook, HookProcedure lpfn, IntPtr hInstance, int threadId);

        [DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx")]
        private static extern bool UnhookWindowsHookEx(int idHook);

        [DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
        private static extern int CallNextHookEx(int idHook, int nCode, int wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "keybd_event")]
        private static extern void keybd_event(byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
        private static extern int GetCurrentThreadId();

        private int m_hookId;

        /// <summary>
        /// Held in a field so the delegate stays reachable while native code can call it.
        /// </summary>
        private readonly HookProcedure m_hookProcedure;

        public EntQuickSel()
        {
            m_hookProcedure = new HookProcedure(MouseHookProc);
            m_hookId = SetWindowsHookEx(WH_MOUSE, m_hookProcedure, IntPtr.Zero, GetCurrentThreadId());
        }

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
            if (nCode >= 0 && (wParam == WM_RBUTTONDOWN || wParam == WM_RBUTTONUP))
            {
                if (wParam == WM_RBUTTONUP)
                {
                    keybd_event(VK_RETURN, 0, 0, 0);
                    keybd_event(VK_RETURN, 0, KEYEVENTF_KEYUP, 0);
                }
                return 1;
            }
            return CallNextHookEx(m_hookId, nCode, wParam, lParam);
        }
    }
}
