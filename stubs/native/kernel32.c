/*
 * Stands in for kernel32.dll on Linux (mapped by Mono's dllmap from "kernel32" / "kernel32.dll").
 * The profile (INI) functions really read and write the file; the plain name and the "A" name
 * take UTF-8 text (Mono marshals CharSet.Ansi and CharSet.Auto strings as UTF-8 on Linux), the
 * "W" name takes UTF-16 (CharSet.Unicode). _lopen/CloseHandle really open and close the file;
 * the process/module calls give the answers Win32 gives for "nothing found".
 */
#define _GNU_SOURCE
#include "winstub.h"

#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/syscall.h>
#include <unistd.h>

/* ---------- text helpers ---------- */

static int is_blank(char c)
{
    return c == ' ' || c == '\t' || c == '\r' || c == '\n' || c == '\v' || c == '\f';
}

/* Trims blanks on both sides of [*start, *end). */
static void trim(const char **start, const char **end)
{
    while (*start < *end && is_blank(**start)) (*start)++;
    while (*end > *start && is_blank((*end)[-1])) (*end)--;
}

/* Compares [a, a+alen) with the NUL-terminated b, ASCII case-insensitively, after trimming b. */
static int names_equal(const char *a, size_t alen, const char *b)
{
    const char *bs = b, *be = b + strlen(b);
    trim(&bs, &be);
    if ((size_t)(be - bs) != alen) return 0;
    for (size_t i = 0; i < alen; i++) {
        unsigned char x = (unsigned char)a[i], y = (unsigned char)bs[i];
        if (x >= 'A' && x <= 'Z') x = (unsigned char)(x + 32);
        if (y >= 'A' && y <= 'Z') y = (unsigned char)(y + 32);
        if (x != y) return 0;
    }
    return 1;
}

/* UTF-16 (NUL-terminated) to a new UTF-8 string; NULL stays NULL. */
static char *utf16_to_utf8(const WCHAR *w)
{
    if (!w) return NULL;
    size_t n = 0;
    while (w[n]) n++;
    char *out = malloc(n * 3 + 1), *o = out;
    if (!out) return NULL;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = w[i];
        if (c >= 0xD800 && c <= 0xDBFF && i + 1 < n && w[i + 1] >= 0xDC00 && w[i + 1] <= 0xDFFF) {
            c = 0x10000 + ((c - 0xD800) << 10) + (w[i + 1] - 0xDC00);
            i++;
        } else if (c >= 0xD800 && c <= 0xDFFF) {
            c = 0xFFFD;
        }
        if (c < 0x80) *o++ = (char)c;
        else if (c < 0x800) { *o++ = (char)(0xC0 | (c >> 6)); *o++ = (char)(0x80 | (c & 0x3F)); }
        else if (c < 0x10000) {
            *o++ = (char)(0xE0 | (c >> 12)); *o++ = (char)(0x80 | ((c >> 6) & 0x3F));
            *o++ = (char)(0x80 | (c & 0x3F));
        } else {
            *o++ = (char)(0xF0 | (c >> 18)); *o++ = (char)(0x80 | ((c >> 12) & 0x3F));
            *o++ = (char)(0x80 | ((c >> 6) & 0x3F)); *o++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *o = 0;
    return out;
}

/* UTF-8 bytes [s, s+len) to new UTF-16 units (NUL-terminated); *outlen gets the unit count. */
static WCHAR *utf8_to_utf16(const char *s, size_t len, size_t *outlen)
{
    WCHAR *out = malloc((len + 1) * sizeof(WCHAR)), *o = out;
    if (!out) return NULL;
    const unsigned char *p = (const unsigned char *)s, *e = p + len;
    while (p < e) {
        uint32_t c = *p;
        int more = 0;
        if (c < 0x80) more = 0;
        else if ((c & 0xE0) == 0xC0) { c &= 0x1F; more = 1; }
        else if ((c & 0xF0) == 0xE0) { c &= 0x0F; more = 2; }
        else if ((c & 0xF8) == 0xF0) { c &= 0x07; more = 3; }
        else { c = 0xFFFD; more = -1; }
        p++;
        for (int k = 0; k < more; k++) {
            if (p >= e || (*p & 0xC0) != 0x80) { c = 0xFFFD; break; }
            c = (c << 6) | (*p++ & 0x3F);
        }
        if (c >= 0x10000) {
            c -= 0x10000;
            *o++ = (WCHAR)(0xD800 + (c >> 10));
            *o++ = (WCHAR)(0xDC00 + (c & 0x3FF));
        } else {
            *o++ = (WCHAR)c;
        }
    }
    *o = 0;
    *outlen = (size_t)(o - out);
    return out;
}

/* ---------- the profile file in memory ---------- */

enum encoding { ENC_PLAIN, ENC_UTF8_BOM, ENC_UTF16LE };

typedef struct {
    char *text;           /* file content as UTF-8 (BOM removed), NUL-terminated */
    size_t len;
    enum encoding enc;
    const char *newline;  /* line ending used when lines are added */
} profile;

static pthread_mutex_t profile_lock = PTHREAD_MUTEX_INITIALIZER;

/* Opens a profile by its Windows path: backslashes separate folders, as on Windows. */
static FILE *profile_fopen(const char *path, const char *mode)
{
    char *p = strdup(path);
    if (!p) return NULL;
    for (char *c = p; *c; c++) if (*c == '\\') *c = '/';
    FILE *f = fopen(p, mode);
    free(p);
    return f;
}

/* Reads the file; a missing file gives an empty profile. Returns 0 on success, -1 if unreadable. */
static int profile_load(const char *path, profile *pf, int *exists)
{
    pf->text = NULL; pf->len = 0; pf->enc = ENC_PLAIN; pf->newline = "\r\n";
    *exists = 0;
    FILE *f = profile_fopen(path, "rb");
    if (!f) {
        pf->text = calloc(1, 1);
        return (errno == ENOENT && pf->text) ? 0 : -1;
    }
    *exists = 1;
    size_t cap = 4096, n = 0;
    char *buf = malloc(cap);
    size_t r;
    while (buf && (r = fread(buf + n, 1, cap - n, f)) > 0) {
        n += r;
        if (n == cap) { cap *= 2; char *nb = realloc(buf, cap); if (!nb) { free(buf); buf = NULL; } else buf = nb; }
    }
    fclose(f);
    if (!buf) return -1;
    if (n >= 2 && (unsigned char)buf[0] == 0xFF && (unsigned char)buf[1] == 0xFE) {
        size_t units = (n - 2) / 2;
        WCHAR *w = malloc((units + 1) * sizeof(WCHAR));
        if (!w) { free(buf); return -1; }
        for (size_t i = 0; i < units; i++)
            w[i] = (WCHAR)((unsigned char)buf[2 + 2 * i] | ((unsigned char)buf[3 + 2 * i] << 8));
        w[units] = 0;
        free(buf);
        pf->text = utf16_to_utf8(w);
        free(w);
        if (!pf->text) return -1;
        pf->len = strlen(pf->text);
        pf->enc = ENC_UTF16LE;
    } else {
        size_t skip = 0;
        if (n >= 3 && (unsigned char)buf[0] == 0xEF && (unsigned char)buf[1] == 0xBB && (unsigned char)buf[2] == 0xBF) {
            skip = 3;
            pf->enc = ENC_UTF8_BOM;
        }
        pf->text = malloc(n - skip + 1);
        if (!pf->text) { free(buf); return -1; }
        memcpy(pf->text, buf + skip, n - skip);
        pf->text[n - skip] = 0;
        pf->len = n - skip;
        free(buf);
    }
    char *nl = memchr(pf->text, '\n', pf->len);
    if (nl) pf->newline = (nl > pf->text && nl[-1] == '\r') ? "\r\n" : "\n";
    return 0;
}

static int profile_save(const char *path, const profile *pf)
{
    FILE *f = profile_fopen(path, "wb");
    if (!f) return -1;
    int ok = 1;
    if (pf->enc == ENC_UTF16LE) {
        size_t units;
        WCHAR *w = utf8_to_utf16(pf->text, pf->len, &units);
        if (!w) { fclose(f); return -1; }
        unsigned char bom[2] = { 0xFF, 0xFE };
        ok = fwrite(bom, 1, 2, f) == 2;
        for (size_t i = 0; ok && i < units; i++) {
            unsigned char b[2] = { (unsigned char)(w[i] & 0xFF), (unsigned char)(w[i] >> 8) };
            ok = fwrite(b, 1, 2, f) == 2;
        }
        free(w);
    } else {
        if (pf->enc == ENC_UTF8_BOM) ok = fwrite("\xEF\xBB\xBF", 1, 3, f) == 3;
        if (ok && pf->len) ok = fwrite(pf->text, 1, pf->len, f) == pf->len;
    }
    if (fclose(f) != 0) ok = 0;
    return ok ? 0 : -1;
}

/* One line of the file, as offsets into profile.text. */
typedef struct {
    size_t start, end;       /* the line without its line ending */
    size_t next;             /* where the following line starts */
} line_t;

static int next_line(const profile *pf, size_t pos, line_t *ln)
{
    if (pos >= pf->len) return 0;
    const char *nl = memchr(pf->text + pos, '\n', pf->len - pos);
    ln->start = pos;
    ln->next = nl ? (size_t)(nl - pf->text) + 1 : pf->len;
    ln->end = nl ? (size_t)(nl - pf->text) : pf->len;
    if (ln->end > ln->start && pf->text[ln->end - 1] == '\r') ln->end--;
    return 1;
}

/* If the line is a section header, sets the name span and returns 1. */
static int line_section(const profile *pf, const line_t *ln, const char **ns, const char **ne)
{
    const char *s = pf->text + ln->start, *e = pf->text + ln->end;
    trim(&s, &e);
    if (s >= e || *s != '[') return 0;
    const char *close = NULL;
    for (const char *p = e - 1; p > s; p--) if (*p == ']') { close = p; break; }
    if (!close) return 0;
    *ns = s + 1; *ne = close;
    trim(ns, ne);
    return 1;
}

/* Splits an entry line into key and value spans; returns 0 for blank lines and comments.
 * A line without '=' is a key without value (*vs == NULL). */
static int line_entry(const profile *pf, const line_t *ln, const char **ks, const char **ke,
                      const char **vs, const char **ve)
{
    const char *s = pf->text + ln->start, *e = pf->text + ln->end;
    trim(&s, &e);
    if (s >= e || *s == ';') return 0;
    const char *eq = memchr(s, '=', (size_t)(e - s));
    *ks = s;
    if (eq) {
        *ke = eq;
        *vs = eq + 1; *ve = e;
        trim(vs, ve);
    } else {
        *ke = e;
        *vs = *ve = NULL;
    }
    trim(ks, ke);
    return 1;
}

/* Finds the first section named so; sets header line and the end of its body (start of the
 * next section header, or end of text). Returns 1 if found. */
static int find_section(const profile *pf, const char *section, line_t *header, size_t *body_end)
{
    line_t ln;
    size_t pos = 0;
    int found = 0;
    while (next_line(pf, pos, &ln)) {
        const char *ns, *ne;
        if (line_section(pf, &ln, &ns, &ne)) {
            if (found) { *body_end = ln.start; return 1; }
            if (names_equal(ns, (size_t)(ne - ns), section)) { *header = ln; found = 1; }
        }
        pos = ln.next;
    }
    if (found) *body_end = pf->len;
    return found;
}

/* Finds the key's line within [from, to). */
static int find_key(const profile *pf, size_t from, size_t to, const char *key, line_t *out,
                    const char **vs, const char **ve)
{
    line_t ln;
    size_t pos = from;
    while (pos < to && next_line(pf, pos, &ln)) {
        const char *ks, *ke;
        if (line_entry(pf, &ln, &ks, &ke, vs, ve) && names_equal(ks, (size_t)(ke - ks), key)) {
            *out = ln;
            return 1;
        }
        pos = ln.next;
    }
    return 0;
}

/* ---------- reading ---------- */

/* What a read produces before it is copied to the caller's buffer: one string, or a list of
 * NUL-terminated names (section names or key names). Text is UTF-8. */
typedef struct {
    char *data;
    size_t len;   /* string length, or list length including every name's NUL */
    int is_list;
} profile_result;

static void list_add(profile_result *r, size_t *cap, const char *s, size_t n)
{
    if (!r->data) return;
    if (r->len + n + 1 > *cap) {
        while (r->len + n + 1 > *cap) *cap *= 2;
        char *nd = realloc(r->data, *cap);
        if (!nd) { free(r->data); r->data = NULL; return; }
        r->data = nd;
    }
    memcpy(r->data + r->len, s, n);
    r->data[r->len + n] = 0;
    r->len += n + 1;
}

static void profile_read(const char *section, const char *key, const char *def, const char *path,
                         profile_result *r)
{
    profile pf;
    int exists;
    r->data = NULL; r->len = 0; r->is_list = (section == NULL || key == NULL);
    if (profile_load(path, &pf, &exists) != 0) pf.text = NULL, pf.len = 0;

    if (r->is_list) {
        size_t cap = 256;
        r->data = malloc(cap);
        if (!r->data || !pf.text) goto done;
        line_t ln;
        size_t pos = 0, body_end = pf.len;
        line_t header;
        if (section == NULL) {
            while (next_line(&pf, pos, &ln)) {
                const char *ns, *ne;
                if (line_section(&pf, &ln, &ns, &ne) && ne > ns) list_add(r, &cap, ns, (size_t)(ne - ns));
                pos = ln.next;
            }
        } else if (find_section(&pf, section, &header, &body_end)) {
            pos = header.next;
            while (pos < body_end && next_line(&pf, pos, &ln)) {
                const char *ks, *ke, *vs, *ve;
                if (line_entry(&pf, &ln, &ks, &ke, &vs, &ve) && ke > ks) list_add(r, &cap, ks, (size_t)(ke - ks));
                pos = ln.next;
            }
        }
        goto done;
    }

    /* One value: the file's value (matching quotes around it removed), else the default with
     * its trailing blanks removed. */
    {
        const char *vs = NULL, *ve = NULL;
        line_t header, ln;
        size_t body_end;
        int found = pf.text && find_section(&pf, section, &header, &body_end)
                    && find_key(&pf, header.next, body_end, key, &ln, &vs, &ve) && vs != NULL;
        if (found) {
            if (ve - vs >= 2 && (*vs == '"' || *vs == '\'') && ve[-1] == *vs) { vs++; ve--; }
        } else {
            if (!def) def = "";
            vs = def; ve = def + strlen(def);
            while (ve > vs && (ve[-1] == ' ' || ve[-1] == '\t')) ve--;
        }
        r->len = (size_t)(ve - vs);
        r->data = malloc(r->len + 1);
        if (r->data) { memcpy(r->data, vs, r->len); r->data[r->len] = 0; }
        else r->len = 0;
    }
done:
    free(pf.text);
}

/* Copies a result to a buffer of `size` units (1 = byte of UTF-8, 2 = UTF-16 unit), with the
 * Win32 rules: a string is cut to size-1 units and NUL-terminated, returning the units copied;
 * a list ends with an extra NUL, and a list that does not fit is cut, ends with two NULs and
 * returns size-2. A cut never splits a character. */
static uint32_t copy_units(const void *src, size_t len, int is_list, void *dst, size_t size, int unit)
{
    const unsigned char *s8 = src; const WCHAR *s16 = src;
    unsigned char *d8 = dst; WCHAR *d16 = dst;
#define PUT(i, v) (unit == 1 ? (void)(d8[i] = (unsigned char)(v)) : (void)(d16[i] = (WCHAR)(v)))
#define GET(i) (unit == 1 ? (uint32_t)s8[i] : (uint32_t)s16[i])
#define CONT(i) (unit == 1 ? ((s8[i] & 0xC0) == 0x80) : (s16[i] >= 0xDC00 && s16[i] <= 0xDFFF))
    if (size == 0) return 0;
    if (!is_list) {
        size_t n = len;
        if (n > size - 1) {
            n = size - 1;
            while (n > 0 && CONT(n)) n--;
        }
        for (size_t i = 0; i < n; i++) PUT(i, GET(i));
        PUT(n, 0);
        return (uint32_t)n;
    }
    if (size == 1) { PUT(0, 0); return 0; }
    if (len + 1 <= size) {
        for (size_t i = 0; i < len; i++) PUT(i, GET(i));
        PUT(len, 0);
        return (uint32_t)len;
    }
    size_t n = size - 2;
    while (n > 0 && CONT(n)) n--;
    for (size_t i = 0; i < n; i++) PUT(i, GET(i));
    for (size_t i = n; i < size; i++) PUT(i, 0);
    return (uint32_t)(size - 2);
#undef PUT
#undef GET
#undef CONT
}

WINAPI_EXPORT uint32_t GetPrivateProfileStringA(const char *section, const char *key, const char *def,
                                                char *ret, uint32_t size, const char *path)
{
    if (!ret || size == 0) return 0;
    if (!path) { ret[0] = 0; return 0; }
    profile_result r;
    pthread_mutex_lock(&profile_lock);
    profile_read(section, key, def, path, &r);
    pthread_mutex_unlock(&profile_lock);
    uint32_t n = copy_units(r.data ? r.data : "", r.data ? r.len : 0, r.is_list, ret, size, 1);
    free(r.data);
    return n;
}

/* The plain name is what Mono binds first for CharSet.Ansi and CharSet.Auto: UTF-8 text. */
WINAPI_EXPORT uint32_t GetPrivateProfileString(const char *section, const char *key, const char *def,
                                               char *ret, uint32_t size, const char *path)
{
    return GetPrivateProfileStringA(section, key, def, ret, size, path);
}

WINAPI_EXPORT uint32_t GetPrivateProfileStringW(const WCHAR *section, const WCHAR *key, const WCHAR *def,
                                                WCHAR *ret, uint32_t size, const WCHAR *path)
{
    if (!ret || size == 0) return 0;
    if (!path) { ret[0] = 0; return 0; }
    char *s8 = utf16_to_utf8(section), *k8 = utf16_to_utf8(key), *d8 = utf16_to_utf8(def),
         *p8 = utf16_to_utf8(path);
    profile_result r = { NULL, 0, section == NULL || key == NULL };
    if (p8) {
        pthread_mutex_lock(&profile_lock);
        profile_read(s8, k8, d8, p8, &r);
        pthread_mutex_unlock(&profile_lock);
    }
    uint32_t n;
    size_t units = 0;
    WCHAR *w = r.data ? utf8_to_utf16(r.data, r.len, &units) : NULL;
    WCHAR empty = 0;
    n = copy_units(w ? w : &empty, w ? units : 0, r.is_list, ret, size, 2);
    free(w); free(r.data); free(s8); free(k8); free(d8); free(p8);
    return n;
}

/* ---------- writing ---------- */

/* Replaces [from, to) of the text with the given bytes. */
static int text_replace(profile *pf, size_t from, size_t to, const char *ins, size_t inslen)
{
    size_t newlen = pf->len - (to - from) + inslen;
    char *t = malloc(newlen + 1);
    if (!t) return -1;
    memcpy(t, pf->text, from);
    memcpy(t + from, ins, inslen);
    memcpy(t + from + inslen, pf->text + to, pf->len - to);
    t[newlen] = 0;
    free(pf->text);
    pf->text = t;
    pf->len = newlen;
    return 0;
}

/* Returns 1 on success, 0 on failure, as the Win32 call does. */
static int profile_write(const char *section, const char *key, const char *value, const char *path)
{
    if (!section || !path) return 0;   /* all-NULL only flushes the cache, and returns FALSE */
    profile pf;
    int exists;
    if (profile_load(path, &pf, &exists) != 0) { free(pf.text); return 0; }
    line_t header, ln;
    size_t body_end;
    int has_section = find_section(&pf, section, &header, &body_end);
    int changed = 0, rc = 0;
    const char *nl = pf.newline;

    if (key == NULL) {                          /* delete the whole section */
        if (has_section) { rc = text_replace(&pf, header.start, body_end, "", 0); changed = 1; }
    } else if (value == NULL) {                 /* delete the key */
        const char *vs, *ve;
        if (has_section && find_key(&pf, header.next, body_end, key, &ln, &vs, &ve)) {
            rc = text_replace(&pf, ln.start, ln.next, "", 0);
            changed = 1;
        }
    } else {
        const char *ks = key, *ke = key + strlen(key);
        trim(&ks, &ke);
        size_t klen = (size_t)(ke - ks), vlen = strlen(value), nllen = strlen(nl);
        const char *vs, *ve;
        if (has_section && find_key(&pf, header.next, body_end, key, &ln, &vs, &ve)) {
            /* Rewrite the line in place, keeping the key's spelling in the file. */
            const char *fks, *fke, *fvs, *fve;
            line_entry(&pf, &ln, &fks, &fke, &fvs, &fve);
            size_t fklen = (size_t)(fke - fks);
            char *entry = malloc(fklen + 1 + vlen);
            if (!entry) rc = -1;
            else {
                memcpy(entry, fks, fklen); entry[fklen] = '='; memcpy(entry + fklen + 1, value, vlen);
                rc = text_replace(&pf, ln.start, ln.end, entry, fklen + 1 + vlen);
                free(entry);
            }
            changed = 1;
        } else {
            /* A new key goes after the section's last non-blank line; a new section goes at the end. */
            char *entry = malloc(nllen + 2 + strlen(section) + nllen + klen + 1 + vlen + nllen + 1);
            if (!entry) rc = -1;
            else {
                size_t at, n = 0;
                int need_nl;
                if (has_section) {
                    at = header.next;
                    size_t pos = header.next;
                    while (pos < body_end && next_line(&pf, pos, &ln)) {
                        const char *s = pf.text + ln.start, *e = pf.text + ln.end;
                        trim(&s, &e);
                        if (s < e) at = ln.next;
                        pos = ln.next;
                    }
                    need_nl = at > 0 && pf.text[at - 1] != '\n';
                } else {
                    at = pf.len;
                    need_nl = at > 0 && pf.text[at - 1] != '\n';
                }
                if (need_nl) { memcpy(entry + n, nl, nllen); n += nllen; }
                if (!has_section) {
                    const char *ss = section, *se = section + strlen(section);
                    trim(&ss, &se);
                    entry[n++] = '[';
                    memcpy(entry + n, ss, (size_t)(se - ss)); n += (size_t)(se - ss);
                    entry[n++] = ']';
                    memcpy(entry + n, nl, nllen); n += nllen;
                }
                memcpy(entry + n, ks, klen); n += klen;
                entry[n++] = '=';
                memcpy(entry + n, value, vlen); n += vlen;
                memcpy(entry + n, nl, nllen); n += nllen;
                rc = text_replace(&pf, at, at, entry, n);
                free(entry);
                changed = 1;
            }
        }
    }
    int ok = rc == 0;
    if (ok && changed) ok = profile_save(path, &pf) == 0;
    free(pf.text);
    return ok;
}

/* Win32 returns BOOL; the callers declare the result as long, so it is returned 64 bits wide. */
WINAPI_EXPORT long WritePrivateProfileStringA(const char *section, const char *key, const char *value,
                                              const char *path)
{
    pthread_mutex_lock(&profile_lock);
    int ok = profile_write(section, key, value, path);
    pthread_mutex_unlock(&profile_lock);
    return ok;
}

WINAPI_EXPORT long WritePrivateProfileString(const char *section, const char *key, const char *value,
                                             const char *path)
{
    return WritePrivateProfileStringA(section, key, value, path);
}

WINAPI_EXPORT long WritePrivateProfileStringW(const WCHAR *section, const WCHAR *key, const WCHAR *value,
                                              const WCHAR *path)
{
    char *s8 = utf16_to_utf8(section), *k8 = utf16_to_utf8(key), *v8 = utf16_to_utf8(value),
         *p8 = utf16_to_utf8(path);
    pthread_mutex_lock(&profile_lock);
    int ok = profile_write(s8, k8, v8, p8);
    pthread_mutex_unlock(&profile_lock);
    free(s8); free(k8); free(v8); free(p8);
    return ok;
}

/* ---------- files, threads, processes, modules ---------- */

#define HFILE_ERROR ((intptr_t)-1)
#define OF_ACCESS_MASK 0x3    /* OF_READ 0, OF_WRITE 1, OF_READWRITE 2 */

/* Handles handed out by _lopen, so CloseHandle closes only those. */
static pthread_mutex_t handle_lock = PTHREAD_MUTEX_INITIALIZER;
static unsigned char lopen_fds[4096];

/* Opens the file with the access asked for; HFILE_ERROR when it is missing or not accessible. */
WINAPI_EXPORT intptr_t _lopen(const char *path, int mode)
{
    if (!path) return HFILE_ERROR;
    int flags = (mode & OF_ACCESS_MASK) == 2 ? O_RDWR : (mode & OF_ACCESS_MASK) == 1 ? O_WRONLY : O_RDONLY;
    int fd = open(path, flags | O_CLOEXEC);
    if (fd < 0) return HFILE_ERROR;
    if ((size_t)fd >= sizeof lopen_fds) { close(fd); return HFILE_ERROR; }
    pthread_mutex_lock(&handle_lock);
    lopen_fds[fd] = 1;
    pthread_mutex_unlock(&handle_lock);
    return fd;
}

WINAPI_EXPORT BOOL CloseHandle(HANDLE h)
{
    intptr_t fd = (intptr_t)h;
    int ok = 0;
    pthread_mutex_lock(&handle_lock);
    if (fd >= 0 && (size_t)fd < sizeof lopen_fds && lopen_fds[fd]) {
        lopen_fds[fd] = 0;
        ok = close((int)fd) == 0;
    }
    pthread_mutex_unlock(&handle_lock);
    return ok;
}

WINAPI_EXPORT uint32_t GetCurrentThreadId(void)
{
    return (uint32_t)syscall(SYS_gettid);
}

/* No Windows module is loaded here: NULL, as for a module that is not found. */
WINAPI_EXPORT HANDLE GetModuleHandle(const char *name) { (void)name; return NULL; }

/* No Win32 process handle can be given: NULL (failure). */
WINAPI_EXPORT HANDLE OpenProcess(uint32_t access, BOOL inherit, uint32_t pid)
{
    (void)access; (void)inherit; (void)pid;
    return NULL;
}
