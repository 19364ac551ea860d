/*
 * Exposes native user-manager calls and a native browser to managed code: each static method casts
 * a window handle to a native pointer and passes it, with the manager from GetUserMgr, to the
 * native call, returning its result; the browser forwards resizes to its native pointer and
 * releases itself through Dispose.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Welvivio.UsrBase;

namespace Welvivio.UsrBase
{
    public class UserClient
    {
        unsafe public static long UserLogin(IntPtr hParent)
        {
            // The handle's value is reinterpreted as the native window pointer type without any
            // check, so a zero handle becomes a null pointer.
            HWND__* hwnd = (HWND__*)hParent.ToPointer();
            return NativeMethods.UserLogin(NativeMethods.GetUserMgr(), hwnd);
        }

        unsafe public static long CheckUsable(IntPtr hParent, uint id)
        {
            HWND__* hwnd = (HWND__*)hParent.ToPointer();
            return NativeMethods.CheckUsable(NativeMethods.GetUserMgr(), hwnd, id);
        }
    }

    public partial class CefBrowser : IDisposable
    {
        private IBrowserDelegateMgd m_delegateMgd;
        unsafe private IBrowserDelegate* m_delegate;
        unsafe private CCefBrowser* m_pBrower;

        unsafe public void UpdateSize(int cx, int cy)
        {
            NativeMethods.UpdateBrowserSize(this.m_pBrower, cx, cy);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool This_fDisposing)
        {
            // Only the public Dispose passes true, so only an explicit Dispose call reaches
            // Delete; a false flag does nothing.
            if (This_fDisposing != false)
            {
                this.Delete();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
