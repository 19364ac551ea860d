/*
 * Wraps a raw native window handle as an IWin32Window so WinForms calls that take an owner window
 * can accept the host window.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace TelviNex
{
    public class JigWindowHandle : IWin32Window
    {
        private IntPtr m_Handle;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public JigWindowHandle(IntPtr h)
        {
            m_Handle = h;
        }

        public IntPtr Handle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => m_Handle;
        }
    }
}
