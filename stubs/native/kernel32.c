/* Stand-in for the parts of Windows' kernel32 that the program calls, for running under Mono
   on Linux: INI reading and writing (GetPrivateProfileString / WritePrivateProfileString, the
   ANSI forms taking UTF-8 and the ...W forms taking UTF-16) and run-time library loading
   (LoadLibrary / GetProcAddress / FreeLibrary over dlopen / dlsym / dlclose).
   Build: gcc -shared -fPIC -O2 -o libkernel32.so kernel32.c -ldl */
#include <dlfcn.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef struct { const char *p; size_t n; } span;
enum { OTHER, SECTION, ENTRY };

static char *unix_path(const char *path)
{
    char *s = strdup(path), *c;
    for (c = s; s && *c; c++) if (*c == '\\') *c = '/';
    return s;
}

/* Whole file (without a UTF-8 BOM) or NULL when it cannot be read. */
static char *slurp(const char *file, size_t *n, int *bom)
{
    char *path = file ? unix_path(file) : NULL, *buf = NULL;
    FILE *f = path ? fopen(path, "rb") : NULL;
    size_t cap = 0, got;
    *n = 0; *bom = 0;
    free(path);
    if (!f) return NULL;
    do {
        char *nb = realloc(buf, cap += 65536);
        if (!nb) { free(buf); fclose(f); return NULL; }
        buf = nb;
        *n += got = fread(buf + *n, 1, cap - *n - 1, f);
    } while (got);
    fclose(f);
    buf[*n] = 0;
    if (*n >= 3 && !memcmp(buf, "\xEF\xBB\xBF", 3)) { *n -= 3; memmove(buf, buf + 3, *n + 1); *bom = 1; }
    return buf;
}

static int blank(char c) { return c == ' ' || c == '\t' || c == '\r' || c == '\n'; }

static span trim(const char *s, const char *e)
{
    while (s < e && blank(*s)) s++;
    while (e > s && blank(e[-1])) e--;
    return (span){ s, (size_t)(e - s) };
}

static int lower(int c) { return c >= 'A' && c <= 'Z' ? c + 32 : c; }

static int same(span a, const char *b)
{
    span t = trim(b, b + strlen(b));
    size_t i;
    if (a.n != t.n) return 0;
    for (i = 0; i < a.n; i++) if (lower((unsigned char)a.p[i]) != lower((unsigned char)t.p[i])) return 0;
    return 1;
}

/* Classifies the line [s, e): a section header (name), a key=value entry or anything else. */
static int parse(const char *s, const char *e, span *name, span *val)
{
    span t = trim(s, e);
    const char *c;
    if (!t.n || *t.p == ';' || *t.p == '#') return OTHER;
    if (*t.p == '[') {
        c = memchr(t.p, ']', t.n);
        *name = trim(t.p + 1, c ? c : t.p + t.n);
        return SECTION;
    }
    if (!(c = memchr(t.p, '=', t.n))) return OTHER;
    *name = trim(t.p, c);
    *val = trim(c + 1, t.p + t.n);
    return ENTRY;
}

static const char *next_line(const char *s, const char *end)
{
    const char *c = memchr(s, '\n', (size_t)(end - s));
    return c ? c + 1 : end;
}

/* The value of key in section as a new string, or NULL when the file, section or key is missing. */
static char *lookup(const char *section, const char *key, const char *file)
{
    size_t n; int bom, type, in = 0;
    char *text = section && key ? slurp(file, &n, &bom) : NULL, *out = NULL;
    const char *s, *e;
    span name, val;
    for (s = text; text && s < text + n && !out; s = e) {
        e = next_line(s, text + n);
        type = parse(s, e, &name, &val);
        if (type == SECTION) in = same(name, section);
        else if (type == ENTRY && in && same(name, key)) {
            if (val.n >= 2 && (*val.p == '"' || *val.p == '\'') && val.p[val.n - 1] == *val.p) { val.p++; val.n -= 2; }
            if ((out = malloc(val.n + 1))) { memcpy(out, val.p, val.n); out[val.n] = 0; }
        }
    }
    free(text);
    return out;
}

static int put(FILE *f, const char *s, size_t n) { return fwrite(s, 1, n, f) == n; }

/* Rewrites file so that key in section holds value; a NULL value deletes the key, a NULL key
   the section. */
static long profile_write(const char *section, const char *key, const char *value, const char *file)
{
    size_t n; int bom, type, in = 0, ok, lines = 0;
    char *text, *path;
    const char *s, *e, *end, *nl, *cut = NULL, *resume = NULL, *sec_end = NULL, *ins = NULL;
    span name, val;
    FILE *f;
    if (!section || !file) return !section && !key && !value;   /* all NULL only flushes */
    if (!(text = slurp(file, &n, &bom))) {
        if (!key || !value) return 1;                           /* nothing to delete */
        if (!(text = calloc(1, 1))) return 0;
    }
    end = text + n;
    for (s = text; s < end; s = e) {
        e = next_line(s, end);
        type = parse(s, e, &name, &val);
        if (type == SECTION) {
            if (in) { sec_end = s; in = 0; }
            else if (!sec_end && same(name, section)) { in = 1; ins = e; if (!key) cut = s; }
        } else if (in && key) {
            if (type == ENTRY && !cut && same(name, key)) { cut = s; resume = e; }
            if (trim(s, e).n) ins = e;
        }
    }
    if (in) sec_end = end;
    if (!key) resume = sec_end;
    if ((!key || !value) && !cut) { free(text); return 1; }
    if (!cut) cut = resume = ins ? ins : end;
    nl = memchr(text, '\r', n) ? "\r\n" : n ? "\n" : "\r\n";
    path = unix_path(file);
    f = path ? fopen(path, "wb") : NULL;
    free(path);
    if (!f) { free(text); return 0; }
    ok = (!bom || put(f, "\xEF\xBB\xBF", 3)) && put(f, text, (size_t)(cut - text));
    if (ok && key && value) {
        if (cut > text && cut[-1] != '\n') ok = put(f, nl, strlen(nl));
        if (ok && !ins) {   /* new section, after a blank line */
            for (s = end; s > text && blank(s[-1]); s--) lines += s[-1] == '\n';
            if (s > text && lines < 2) ok = put(f, nl, strlen(nl));
            ok = ok && put(f, "[", 1) && put(f, section, strlen(section)) && put(f, "]", 1) && put(f, nl, strlen(nl));
        }
        ok = ok && put(f, key, strlen(key)) && put(f, "=", 1) && put(f, value, strlen(value)) && put(f, nl, strlen(nl));
    }
    ok = ok && put(f, resume, (size_t)(end - resume));
    ok = (fclose(f) == 0) && ok;
    free(text);
    return ok;
}

/* Copies src (UTF-8) into buf of size bytes without splitting a character; returns bytes copied. */
static int copy_out(const char *src, char *buf, int size)
{
    size_t n = strlen(src);
    if (!buf || size <= 0) return 0;
    if (n > (size_t)size - 1) { n = (size_t)size - 1; while (n && ((unsigned char)src[n] & 0xC0) == 0x80) n--; }
    memcpy(buf, src, n);
    buf[n] = 0;
    return (int)n;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buf, int size, const char *file)
{
    char *v = lookup(section, key, file);
    int r = copy_out(v ? v : def ? def : "", buf, size);
    free(v);
    return r;
}

/* The program declares the result as a C# long: returned 64 bits wide. */
long WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
    return profile_write(section, key, value, file);
}

int GetPrivateProfileStringA(const char *s, const char *k, const char *d, char *b, int n, const char *f)
{
    return GetPrivateProfileString(s, k, d, b, n, f);
}

long WritePrivateProfileStringA(const char *s, const char *k, const char *v, const char *f)
{
    return profile_write(s, k, v, f);
}

/* UTF-16 -> new UTF-8 string (NULL stays NULL). */
static char *narrow(const uint16_t *w)
{
    size_t i, n = 0;
    char *s, *o;
    if (!w) return NULL;
    while (w[n]) n++;
    if (!(s = o = malloc(n * 3 + 1))) return NULL;
    for (i = 0; i < n; i++) {
        uint32_t c = w[i];
        if (c >= 0xD800 && c < 0xDC00 && w[i + 1] >= 0xDC00 && w[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (w[++i] - 0xDC00);
        if (c < 0x80) *o++ = (char)c;
        else if (c < 0x800) { *o++ = (char)(0xC0 | c >> 6); *o++ = (char)(0x80 | (c & 63)); }
        else if (c < 0x10000) { *o++ = (char)(0xE0 | c >> 12); *o++ = (char)(0x80 | (c >> 6 & 63)); *o++ = (char)(0x80 | (c & 63)); }
        else { *o++ = (char)(0xF0 | c >> 18); *o++ = (char)(0x80 | (c >> 12 & 63)); *o++ = (char)(0x80 | (c >> 6 & 63)); *o++ = (char)(0x80 | (c & 63)); }
    }
    *o = 0;
    return s;
}

int GetPrivateProfileStringW(const uint16_t *section, const uint16_t *key, const uint16_t *def, uint16_t *buf, int size, const uint16_t *file)
{
    char *s = narrow(section), *k = narrow(key), *d = narrow(def), *f = narrow(file), *v = lookup(s, k, f);
    const unsigned char *p = (const unsigned char *)(v ? v : d ? d : "");
    int n = 0;
    while (buf && size > 0 && *p) {
        uint32_t c = *p++;
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        if (more) c &= 0x3F >> more;
        for (; more && (*p & 0xC0) == 0x80; more--) c = c << 6 | (*p++ & 63);
        if (c >= 0x10000) {
            if (n + 2 > size - 1) break;
            buf[n++] = (uint16_t)(0xD800 + ((c - 0x10000) >> 10));
            buf[n++] = (uint16_t)(0xDC00 + (c & 0x3FF));
        } else {
            if (n + 1 > size - 1) break;
            buf[n++] = (uint16_t)c;
        }
    }
    if (buf && size > 0) buf[n] = 0;
    free(s); free(k); free(d); free(f); free(v);
    return n;
}

long WritePrivateProfileStringW(const uint16_t *section, const uint16_t *key, const uint16_t *value, const uint16_t *file)
{
    char *s = narrow(section), *k = narrow(key), *v = narrow(value), *f = narrow(file);
    long r = profile_write(s, k, v, f);
    free(s); free(k); free(v); free(f);
    return r;
}

void *LoadLibrary(const char *path)
{
    char *p = path ? unix_path(path) : NULL;
    void *h = p ? dlopen(p, RTLD_NOW) : NULL;
    free(p);
    return h;
}

void *LoadLibraryA(const char *path) { return LoadLibrary(path); }

void *GetProcAddress(void *module, const char *name) { return module && name ? dlsym(module, name) : NULL; }

int FreeLibrary(void *module) { return module && dlclose(module) == 0; }
