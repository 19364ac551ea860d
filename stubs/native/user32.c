/*
 * Stands in for user32.dll on Linux (mapped by Mono's dllmap from "user32.dll", "User32.dll",
 * "user32" and "user32 "). There are no Win32 windows, hooks or keyboard here, so each call
 * gives the plain answer Win32 gives when nothing is found: NULL windows, FALSE, zero results,
 * zeroed out-structs, empty text; enumerations find no window and never call back.
 * Only the names the add-in imports are given.
 */
#include "winstub.h"

#include <string.h>

/* ---- windows: none exist ---- */

WINAPI_EXPORT HANDLE FindWindow(const char *cls, const char *name) { (void)cls; (void)name; return NULL; }
WINAPI_EXPORT HANDLE FindWindowEx(HANDLE parent, HANDLE after, const char *cls, const char *name)
{ (void)parent; (void)after; (void)cls; (void)name; return NULL; }
WINAPI_EXPORT HANDLE GetActiveWindow(void) { return NULL; }
WINAPI_EXPORT HANDLE GetForegroundWindow(void) { return NULL; }
WINAPI_EXPORT HANDLE GetLastActivePopup(HANDLE hwnd) { (void)hwnd; return NULL; }
WINAPI_EXPORT HANDLE WindowFromPoint(POINT pt) { (void)pt; return NULL; }
WINAPI_EXPORT intptr_t AnyPopup(void) { return FALSE; }

WINAPI_EXPORT HANDLE SetActiveWindow(HANDLE hwnd) { (void)hwnd; return NULL; }
WINAPI_EXPORT HANDLE SetFocus(HANDLE hwnd) { (void)hwnd; return NULL; }
WINAPI_EXPORT HANDLE SetCapture(HANDLE hwnd) { (void)hwnd; return NULL; }
WINAPI_EXPORT intptr_t ReleaseCapture(void) { return FALSE; }
WINAPI_EXPORT BOOL SetForegroundWindow(HANDLE hwnd) { (void)hwnd; return FALSE; }
WINAPI_EXPORT BOOL ShowWindowAsync(HANDLE hwnd, int cmd) { (void)hwnd; (void)cmd; return FALSE; }
WINAPI_EXPORT HANDLE SetParent(HANDLE child, HANDLE parent) { (void)child; (void)parent; return NULL; }
WINAPI_EXPORT BOOL SetWindowPos(HANDLE hwnd, HANDLE after, int x, int y, int cx, int cy, uint32_t flags)
{ (void)hwnd; (void)after; (void)x; (void)y; (void)cx; (void)cy; (void)flags; return FALSE; }
WINAPI_EXPORT intptr_t UpdateWindow(HANDLE hwnd) { (void)hwnd; return FALSE; }
WINAPI_EXPORT BOOL RedrawWindow(HANDLE hwnd, const RECT *update, HANDLE rgn, int flags)
{ (void)hwnd; (void)update; (void)rgn; (void)flags; return FALSE; }
WINAPI_EXPORT int SetLayeredWindowAttributes(HANDLE hwnd, int key, int alpha, int flags)
{ (void)hwnd; (void)key; (void)alpha; (void)flags; return FALSE; }
WINAPI_EXPORT int SetWindowText(HANDLE hwnd, const char *text) { (void)hwnd; (void)text; return FALSE; }

/* Window longs: nothing stored, so the previous value is 0. */
WINAPI_EXPORT intptr_t GetWindowLong(HANDLE hwnd, int index) { (void)hwnd; (void)index; return 0; }
WINAPI_EXPORT intptr_t SetWindowLong(HANDLE hwnd, int index, intptr_t value)
{ (void)hwnd; (void)index; (void)value; return 0; }
WINAPI_EXPORT intptr_t SetWindowLongPtr(HANDLE hwnd, int index, intptr_t value)
{ (void)hwnd; (void)index; (void)value; return 0; }

/* Text of a window that does not exist: empty, length 0. */
static int empty_text(char *buf, int max)
{
    if (buf && max > 0) buf[0] = 0;
    return 0;
}
WINAPI_EXPORT int GetWindowText(HANDLE hwnd, char *buf, int max) { (void)hwnd; return empty_text(buf, max); }
WINAPI_EXPORT int GetClassName(HANDLE hwnd, char *buf, int max) { (void)hwnd; return empty_text(buf, max); }

/* Rectangles and points: zeroed, FALSE. */
WINAPI_EXPORT int GetWindowRect(HANDLE hwnd, RECT *r) { (void)hwnd; if (r) memset(r, 0, sizeof *r); return FALSE; }
WINAPI_EXPORT int GetClientRect(HANDLE hwnd, RECT *r) { (void)hwnd; if (r) memset(r, 0, sizeof *r); return FALSE; }
WINAPI_EXPORT int GetCursorPos(POINT *p) { if (p) memset(p, 0, sizeof *p); return FALSE; }
WINAPI_EXPORT int SetCursorPos(int x, int y) { (void)x; (void)y; return FALSE; }
WINAPI_EXPORT BOOL ClientToScreen(HANDLE hwnd, POINT *p) { (void)hwnd; (void)p; return FALSE; }
WINAPI_EXPORT BOOL ScreenToClient(HANDLE hwnd, POINT *p) { (void)hwnd; (void)p; return FALSE; }

WINAPI_EXPORT int GetWindowThreadProcessId(HANDLE hwnd, int32_t *pid)
{
    (void)hwnd;
    if (pid) *pid = 0;
    return 0;
}

/* Enumerations: no window to report, the callback is never called. */
WINAPI_EXPORT intptr_t EnumWindows(void *callback, intptr_t param) { (void)callback; (void)param; return FALSE; }
WINAPI_EXPORT intptr_t EnumChildWindows(HANDLE parent, void *callback, intptr_t param)
{ (void)parent; (void)callback; (void)param; return FALSE; }
WINAPI_EXPORT intptr_t EnumThreadWindows(intptr_t thread, void *callback, intptr_t param)
{ (void)thread; (void)callback; (void)param; return FALSE; }

/* ---- messages and painting ---- */

WINAPI_EXPORT LRESULT SendMessage(HANDLE hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{ (void)hwnd; (void)msg; (void)wparam; (void)lparam; return 0; }
WINAPI_EXPORT LRESULT SendMessageA(HANDLE hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{ (void)hwnd; (void)msg; (void)wparam; (void)lparam; return 0; }
WINAPI_EXPORT LRESULT CallWindowProc(void *proc, HANDLE hwnd, intptr_t msg, intptr_t wparam, intptr_t lparam)
{ (void)proc; (void)hwnd; (void)msg; (void)wparam; (void)lparam; return 0; }
WINAPI_EXPORT LRESULT DefWindowProc(HANDLE hwnd, int msg, intptr_t wparam, intptr_t lparam)
{ (void)hwnd; (void)msg; (void)wparam; (void)lparam; return 0; }

WINAPI_EXPORT HANDLE BeginPaint(HANDLE hwnd, void *paint) { (void)hwnd; (void)paint; return NULL; }
WINAPI_EXPORT BOOL EndPaint(HANDLE hwnd, const void *paint) { (void)hwnd; (void)paint; return TRUE; }   /* always nonzero */

WINAPI_EXPORT HANDLE GetDC(HANDLE hwnd) { (void)hwnd; return NULL; }
WINAPI_EXPORT int ReleaseDC(HANDLE hwnd, HANDLE hdc) { (void)hwnd; (void)hdc; return 0; }

/* ---- keyboard ---- */

/* No key is down. */
WINAPI_EXPORT int GetKeyboardState(unsigned char *state)
{
    if (!state) return FALSE;
    memset(state, 0, 256);
    return TRUE;
}

/* No translation to a character. */
WINAPI_EXPORT int ToAscii(int vk, int scan, const unsigned char *state, unsigned char *out, int flags)
{ (void)vk; (void)scan; (void)state; (void)out; (void)flags; return 0; }

/* There is no keyboard input to synthesize into. */
WINAPI_EXPORT void keybd_event(unsigned char vk, unsigned char scan, int flags, int extra)
{ (void)vk; (void)scan; (void)flags; (void)extra; }

/* Hooks: the hook is taken (a nonzero id, so callers go on) but no keyboard event ever reaches
 * it; unhooking that id succeeds, and there is no next hook to call. */
#define STUB_HOOK_ID 1
WINAPI_EXPORT int SetWindowsHookEx(int id, void *proc, HANDLE module, int thread)
{ (void)id; (void)module; (void)thread; return proc ? STUB_HOOK_ID : 0; }
WINAPI_EXPORT BOOL UnhookWindowsHookEx(int hook) { return hook == STUB_HOOK_ID; }
WINAPI_EXPORT int CallNextHookEx(int hook, int code, int wparam, intptr_t lparam)
{ (void)hook; (void)code; (void)wparam; (void)lparam; return 0; }
