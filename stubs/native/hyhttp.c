/*
 * Stands in for hyhttp.dll, the usage-count push to the vendor's server (ordinals #1 BeginPush
 * and #2 EndPush, mapped by name in WelviVio.dll.config, plus OnTriggerStart/OnTriggerEnd).
 * There is no server here: nothing is sent and every call answers "not done" (FALSE / 0).
 */
#include "winstub.h"

/* The callers' UpdateArgs, passed by value. */
typedef struct {
    uint32_t EncryptType;
    uint32_t LockType;
    const WCHAR *UpdateUrl;
    const WCHAR *AppName;
    const WCHAR *SetupVersion;
    const WCHAR *BuildVersion;
    const WCHAR *TimeStamp;
} UpdateArgs;

WINAPI_EXPORT BOOL hyhttp_BeginPush(UpdateArgs args) { (void)args; return FALSE; }
WINAPI_EXPORT BOOL hyhttp_EndPush(void) { return FALSE; }
WINAPI_EXPORT unsigned char OnTriggerStart(const WCHAR *cmd) { (void)cmd; return 0; }
WINAPI_EXPORT unsigned char OnTriggerEnd(const WCHAR *cmd) { (void)cmd; return 0; }
