/*
 * Stands in for gdi32.dll on Linux (mapped by Mono's dllmap from "gdi32.dll" and "Gdi32.dll").
 * There are no Win32 device contexts or GDI objects here: each call gives Win32's answer for
 * an invalid handle.
 */
#include "winstub.h"

#include <string.h>

#define CLR_INVALID 0xFFFFFFFFu

typedef struct { int32_t cx; int32_t cy; } SIZE;

WINAPI_EXPORT BOOL DeleteObject(HANDLE obj) { (void)obj; return FALSE; }

WINAPI_EXPORT BOOL GetTextExtentPoint32(HANDLE hdc, const char *text, int len, SIZE *size)
{
    (void)hdc; (void)text; (void)len;
    if (size) memset(size, 0, sizeof *size);
    return FALSE;
}

WINAPI_EXPORT uintptr_t GetBkColor(HANDLE hdc) { (void)hdc; return CLR_INVALID; }
