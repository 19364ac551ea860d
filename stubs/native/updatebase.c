/*
 * Stands in for UpdateBase.dll, the vendor's update check (CheckAppUpdate, GetUpdateLastError).
 * There is no update server here: the check does not succeed, no update is offered, and the
 * last error says so (UTF-16, as the caller reads it with PtrToStringUni).
 */
#include "winstub.h"

#include <uchar.h>

typedef struct {
    uint32_t EncryptType;
    uint32_t LockType;
    const WCHAR *UpdateUrl;
    const WCHAR *AppName;
    const WCHAR *SetupVersion;
    const WCHAR *BuildVersion;
    const WCHAR *TimeStamp;
} UpdateArgs;

static const char16_t no_server[] = u"No update server is available: no update.";

WINAPI_EXPORT unsigned char CheckAppUpdate(HANDLE hwnd, UpdateArgs args, const WCHAR *install_dir)
{
    (void)hwnd; (void)args; (void)install_dir;
    return 0;
}

WINAPI_EXPORT const WCHAR *GetUpdateLastError(void) { return (const WCHAR *)no_server; }
