using System.Runtime.InteropServices;

namespace Welvivio.UsrBase
{
    /// <summary>
    /// The native half of this C++/CLI assembly (the user manager and the embedded browser), which was not
    /// shipped: its functions are reached as "WelvivioUsrBase.dll" (stubs/native/usrbase.c on Linux).
    /// </summary>
    internal static unsafe class NativeMethods
    {
        [DllImport("WelvivioUsrBase.dll", EntryPoint = "UsrBase_GetUserMgr")]
        internal static extern CUsrHelper* GetUserMgr();

        [DllImport("WelvivioUsrBase.dll", EntryPoint = "UsrBase_UserLogin")]
        internal static extern long UserLogin(CUsrHelper* userMgr, HWND__* hParent);

        [DllImport("WelvivioUsrBase.dll", EntryPoint = "UsrBase_CheckUsable")]
        internal static extern long CheckUsable(CUsrHelper* userMgr, HWND__* hParent, uint id);

        [DllImport("WelvivioUsrBase.dll", EntryPoint = "UsrBase_UpdateBrowserSize")]
        internal static extern void UpdateBrowserSize(CCefBrowser* browser, int cx, int cy);

        [DllImport("WelvivioUsrBase.dll", EntryPoint = "UsrBase_DeleteBrowser")]
        internal static extern void DeleteBrowser(CCefBrowser* browser);
    }

    public partial class CefBrowser
    {
        /// <summary>The native teardown: the browser is deleted once, and the delegates are let go.</summary>
        unsafe private void Delete()
        {
            if (this.m_pBrower != null)
            {
                NativeMethods.DeleteBrowser(this.m_pBrower);
                this.m_pBrower = null;
            }
            this.m_delegate = null;
            this.m_delegateMgd = null;
        }
    }
}
