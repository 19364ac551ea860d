/*
 * Stands in for the native half of WelvivioUsrBase.dll (a C++/CLI assembly whose native code was not
 * shipped; 049_WelvivioUsrBase/src/NativeMethods.cs reaches it as "WelvivioUsrBase.dll", mapped in
 * WelviVio.dll.config). It is the user login and usable check against the vendor's user server, so it
 * ALWAYS refuses: there is no user manager (GetUserMgr answers NULL), UserLogin and CheckUsable answer
 * 0 (not logged in, not usable). There is no embedded browser: resizing or deleting one does nothing.
 */
#include "winstub.h"

WINAPI_EXPORT void *UsrBase_GetUserMgr(void) { return NULL; }
WINAPI_EXPORT int64_t UsrBase_UserLogin(void *mgr, HANDLE parent) { (void)mgr; (void)parent; return 0; }
WINAPI_EXPORT int64_t UsrBase_CheckUsable(void *mgr, HANDLE parent, uint32_t id) { (void)mgr; (void)parent; (void)id; return 0; }
WINAPI_EXPORT void UsrBase_UpdateBrowserSize(void *browser, int cx, int cy) { (void)browser; (void)cx; (void)cy; }
WINAPI_EXPORT void UsrBase_DeleteBrowser(void *browser) { (void)browser; }
