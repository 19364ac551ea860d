/*
 * Wraps a raw window handle as an IWin32Window, the type WinForms accepts as a dialog owner, and
 * can build one for the current process's main window.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace ZalreNor.WinForm
{
    public class WindowHandle : IWin32Window
    {
        private IntPtr m_handle;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WindowHandle(IntPtr h)
        {
            this.m_handle = h;
        }

        //句柄
        public IntPtr Handle
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.m_handle;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static WindowHandle GetCurrentWindowHandle()
        {
            // MainWindowHandle is IntPtr.Zero when the process has no main window, and that zero
            // is wrapped unchanged.
            return new WindowHandle(Process.GetCurrentProcess().MainWindowHandle);
        }
    }
}
