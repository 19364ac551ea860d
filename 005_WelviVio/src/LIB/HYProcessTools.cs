/*
 * Windows process helpers. They wrap a raw handle as an IWin32Window, restore another process's
 * main window and bring it to the front through user32, open a file while ignoring missing paths,
 * and hide a form from the taskbar.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelviVio.LIB
{
    /// <summary>
    /// Lets a raw window handle be passed wherever WinForms APIs expect an IWin32Window.
    /// </summary>
    public class HYWindowHandle : IWin32Window
    {
        private IntPtr handle;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HYWindowHandle(IntPtr h)
        {
            handle = h;
        }
        /// <summary>
        /// 窗口获取句柄
        /// </summary> 
        public IntPtr Handle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return handle; }
        }
    }

    public class HYProcessTools
    {
        [DllImport("user32.dll")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void HandleRunningInstance(Process instance)
        {
            // nCmdShow 1 is SW_SHOWNORMAL, which restores a minimized window before
            // SetForegroundWindow raises it.
            ShowWindowAsync(instance.MainWindowHandle, 1);
            SetForegroundWindow(instance.MainWindowHandle);
        }


        /// <summary>
        /// 打开指定路径文件
        /// </summary>
        /// <param name="fileName">文件名</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void HandleRunningInstance(string fileName)
        {
            // Null, empty or nonexistent paths return silently without starting anything.
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return;
            Process culture = Process.Start(fileName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowInTaskbarChange(Form form)
        {
            form.ShowInTaskbar = false;
        }
    }
}
