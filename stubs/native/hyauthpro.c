/*
 * Stands in for HyAuthPro.dll, the vendor's licence check (ordinals #1 Usable, #2 UserInfo,
 * #3 UnLoad, mapped by name in WelviVio.dll.config). It ALWAYS refuses: Usable answers 0,
 * which EMIAutorizeCheck treats as "not activated" (the product is not authorized);
 * UserInfo registers nothing and answers 0; UnLoad has nothing to release.
 */
#include "winstub.h"

WINAPI_EXPORT int HyAuthPro_Usable(HANDLE parent, uint32_t id) { (void)parent; (void)id; return 0; }
WINAPI_EXPORT int HyAuthPro_UserInfo(HANDLE parent) { (void)parent; return 0; }
WINAPI_EXPORT void HyAuthPro_UnLoad(void) { }
