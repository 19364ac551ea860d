/*
 * Shared declarations for libwinstub.so, the Linux stand-in for the Windows DLLs that the
 * add-in's DllImports name (kernel32, user32, gdi32, hyhttp.dll, UpdateBase.dll, HyAuthPro.dll).
 * Mono maps those names onto this library through out/Bin/WelviVio.dll.config.
 */
#ifndef WINSTUB_H
#define WINSTUB_H

#include <stdint.h>
#include <stddef.h>

/* Only the stand-in entry points are exported; helpers stay hidden (built with -fvisibility=hidden). */
#define WINAPI_EXPORT __attribute__((visibility("default")))

typedef int BOOL;
typedef uint16_t WCHAR;
typedef void *HANDLE;
typedef intptr_t LRESULT;

#ifndef TRUE
#define TRUE 1
#endif
#ifndef FALSE
#define FALSE 0
#endif

/* Win32 POINT and RECT, as the callers lay them out (four-byte fields). */
typedef struct { int32_t x; int32_t y; } POINT;
typedef struct { int32_t left; int32_t top; int32_t right; int32_t bottom; } RECT;

#endif
