/*
 * Installs a keyboard hook that swallows one key while the foreground window's title contains a
 * given resource string, and passes every other key on to the next hook. HookStart registers
 * KeyboardHookProc through SetWindowsHookEx and keeps the returned handle in a static field, so a
 * single hook is shared by all instances. HookStop removes the hook and clears that field.
 * Failures in either method raise an exception whose message comes from the resource strings.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace TalreTor
{
    public class KeyboardHook
    {
        /// <summary>
        /// Zero means no hook is installed; because the field is static, any instance's HookStart
        /// does nothing while a hook from another instance is active.
        /// </summary>
        private static int hKeyboardHook = 0;

        /// <summary>
        /// Sequential layout lets Marshal.PtrToStructure read the native record at lParam field by
        /// field in this order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class KeyBoardHookStruct
        {
            public int vkCode;
            public int scanCode;
            public int flags;
            public int time;
            public int dwExtraInfo;
        }
        private delegate int HookProcedure(int nCode, int wParam, IntPtr lParam);
        /// <summary>
        /// Keeping the delegate in a field keeps it from being garbage-collected while native code
        /// still holds the callback.
        /// </summary>
        private HookProcedure keyboardHookProcedure;
        [DllImport("user32.dll", EntryPoint = "SetWindowsHookEx")]
        private static extern int SetWindowsHookEx(int idHook, HookProcedure lpfn, IntPtr hInstance, int threadId);
        [DllImport("user32.dll", EntryPoint = "UnhookWindowsHookEx")]
        private static extern bool UnhookWindowsHookEx(int idHook);
        [DllImport("user32.dll", EntryPoint = "CallNextHookEx")]
        private static extern int CallNextHookEx(int idHook, int nCode, int wParam, IntPtr lParam);
        [DllImport("kernel32.dll", EntryPoint = "GetModuleHandle")]
        public static extern IntPtr GetModuleHandle(string lpModuleName);
        [DllImport("kernel32.dll", EntryPoint = "GetCurrentThreadId")]
        public static extern int GetCurrentThreadId();
        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        private static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll", EntryPoint = "GetWindowText")]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder text, int maxCount);
        public void HookStart()
        {
            if (hKeyboardHook == 0)
            {
                keyboardHookProcedure = new HookProcedure(KeyboardHookProc);
                IntPtr instance = IntPtr.Zero;
                int threadId = 0;
                // Thread id 0 asks for the hook on all threads of the desktop rather than on one
                // thread; a zero handle signals failure.
                hKeyboardHook = SetWindowsHookEx(13, keyboardHookProcedure, instance, threadId);
                if (hKeyboardHook == 0)
                {
                    // The handle is already zero here, so HookStop returns without throwing, and
                    // the exception below reports the failure.
                    HookStop();
                    throw new Exception(ResourceStrings.ResourceStrings.GetString(444));
                }
            }
        }
        private string GetForegroundWindowTitle()
        {
            StringBuilder stringBuilder = new StringBuilder(256);
            // Reads at most 256 characters of the title; a zero result (no window, an empty title
            // or an error) yields null, which the hook treats as an empty title.
            if (GetWindowText(GetForegroundWindow(), stringBuilder, 256) > 0)
            {
                return stringBuilder.ToString();
            }
            return null;
        }
        private int KeyboardHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // A negative nCode goes straight to CallNextHookEx without being examined.
            if (nCode >= 0)
            {
                // Returning 1 for virtual-key code 32 while the title matches drops the key, so
                // later hooks and the target window never receive it; wParam is not checked, so
                // both press and release are dropped.
                if (((KeyBoardHookStruct)Marshal.PtrToStructure(lParam, typeof(KeyBoardHookStruct))).vkCode == 32 && (GetForegroundWindowTitle() ?? string.Empty).IndexOf(ResourceStrings.ResourceStrings.GetString(496)) != -1)
                {
                    return 1;
                }
            }
            return CallNextHookEx(hKeyboardHook, nCode, wParam, lParam);
        }
        /// <summary>
        /// Does nothing when no hook is installed; the handle is cleared even when unhooking fails,
        /// so a failed stop leaves the field at zero and then throws.
        /// </summary>
        public void HookStop()
        {
            bool unhooked = true;
            if (hKeyboardHook != 0)
            {
                unhooked = UnhookWindowsHookEx(hKeyboardHook);
                hKeyboardHook = 0;
            }
            if (!unhooked)
            {
                throw new Exception(ResourceStrings.ResourceStrings.GetString(510));
            }
        }
    }
}
