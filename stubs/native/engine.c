/* Stand-in for the host's native data engine: a plain library that answers, from an SQLite
   database (made by stubs/engine.sql), the named commands that the program sends through
   NativeMethods (src/NativeMethods.cs) as EncryptedStreamWriter requests. Only the commands that
   some caller in src/ sends are answered; any other name gets an "unknown command" error reply.
   Every value in the built SQL is a bound parameter; names are quoted identifiers.
   Build: gcc -shared -fPIC -O2 -o libhostengine.so engine.c -lsqlite3 */
#include <ctype.h>
#include <sqlite3.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

typedef uintptr_t (*alloc_fn)(uintptr_t size);
typedef void (*free_fn)(uintptr_t address);

/* Wire tags (EncryptedStreamWriter.FieldType, then its two framing tags). */
enum { T_NULL, T_BOOL, T_INT, T_LONG, T_DEC, T_TEXT, T_DATE, T_TIME, T_DATETIME, T_BYTES, T_BYTE, T_UINT };
/* ColumnType, as ReadText describes a field. */
enum { K_BOOL = 1, K_DATETIME, K_DATE, K_TIME, K_MONEY, K_GUID, K_BIGINT, K_REAL, K_INT, K_STRING };
/* ConditionKind and ComparisonOperator values that matter here. */
enum { C_OPEN, C_CLOSE, C_AND, C_OR, C_COND };

#define TICKS_PER_SECOND 10000000LL
#define UNIX_EPOCH_TICKS 621355968000000000LL
#define ALL_COLUMNS "_2062137166"

static sqlite3 *db;
static alloc_fn host_alloc;
static free_fn host_free;
static unsigned char session[16];
static int session_len;
static char errmsg[512];

/* ---- memory kept for one call ---- */
static void **arena;
static size_t arena_n, arena_cap;

static void *keep(void *p)
{
    if (p && arena_n == arena_cap) {
        size_t cap = arena_cap ? arena_cap * 2 : 64;
        void **a = realloc(arena, cap * sizeof *a);
        if (!a) { free(p); return NULL; }
        arena = a; arena_cap = cap;
    }
    if (p) arena[arena_n++] = p;
    return p;
}

static void arena_free(void)
{
    while (arena_n) free(arena[--arena_n]);
}

static char *dupstr(const char *s)
{
    char *d = malloc(strlen(s) + 1);
    return d ? strcpy(d, s) : NULL;
}

static int fail(const char *msg)
{
    snprintf(errmsg, sizeof errmsg, "%s", msg);
    return -1;
}

static int fail_db(void)
{
    return fail(sqlite3_errmsg(db));
}

/* ---- growable byte buffer, always NUL-terminated so SQL text can be built in it ---- */
typedef struct { unsigned char *p; size_t n, cap; int oom; } buf;

static void put(buf *b, const void *d, size_t n)
{
    if (b->oom) return;
    if (b->n + n + 1 > b->cap) {
        size_t cap = b->cap ? b->cap : 256;
        unsigned char *q;
        while (cap < b->n + n + 1) cap *= 2;
        if (!(q = realloc(b->p, cap))) { b->oom = 1; return; }
        b->p = q; b->cap = cap;
    }
    memcpy(b->p + b->n, d, n);
    b->n += n;
    b->p[b->n] = 0;
}

static void puts_(buf *b, const char *s) { put(b, s, strlen(s)); }

static void put_le(buf *b, uint64_t v, int n)
{
    unsigned char q[8];
    int i;
    for (i = 0; i < n; i++) q[i] = (unsigned char)(v >> (8 * i));
    put(b, q, (size_t)n);
}

static void put_u8(buf *b, int v) { unsigned char c = (unsigned char)v; put(b, &c, 1); }
static void w_int(buf *b, int32_t v) { put_le(b, (uint32_t)v, 4); }
static void w_uint(buf *b, uint32_t v) { put_le(b, v, 4); }
static void w_long(buf *b, int64_t v) { put_le(b, (uint64_t)v, 8); }
static void w_bool(buf *b, int v) { put_u8(b, v != 0); }
static void w_byte(buf *b, int v) { put_u8(b, v); }
static void w_ticks(buf *b, int64_t t) { put_le(b, (uint64_t)t, 8); }

/* A length-prefixed block; NULL data is length -1. */
static void put_block(buf *b, const void *d, int n)
{
    put_le(b, (uint32_t)(d ? n : -1), 4);
    if (d) put(b, d, (size_t)n);
}

static void w_text(buf *b, const char *s)
{
    put_block(b, s, s ? (int)strlen(s) : 0);
}

/* ---- dates: .NET ticks <-> 'YYYY-MM-DD HH:MM:SS' ---- */
static int64_t days_from_civil(int64_t y, int m, int d)
{
    int64_t era, yoe, doy, doe;
    y -= m <= 2;
    era = (y >= 0 ? y : y - 399) / 400;
    yoe = y - era * 400;
    doy = (153 * (m > 2 ? m - 3 : m + 9) + 2) / 5 + d - 1;
    doe = yoe * 365 + yoe / 4 - yoe / 100 + doy;
    return era * 146097 + doe - 719468;
}

static void civil_from_days(int64_t z, int *y, int *m, int *d)
{
    int64_t era, doe, yoe, doy, mp;
    z += 719468;
    era = (z >= 0 ? z : z - 146096) / 146097;
    doe = z - era * 146097;
    yoe = (doe - doe / 1460 + doe / 36524 - doe / 146096) / 365;
    doy = doe - (365 * yoe + yoe / 4 - yoe / 100);
    mp = (5 * doy + 2) / 153;
    *d = (int)(doy - (153 * mp + 2) / 5 + 1);
    *m = (int)(mp < 10 ? mp + 3 : mp - 9);
    *y = (int)(yoe + era * 400 + (*m <= 2));
}

/* Parses a date, a date and time, or (for a Time column) a time of day; 0 when it is neither. */
static int parse_ticks(const char *s, int kind, int64_t *out)
{
    int y = 1, mo = 1, d = 1, h = 0, mi = 0, n = 0;
    double sec = 0;
    const char *t = s;
    if (!s) return 0;
    if (sscanf(s, "%4d-%2d-%2d%n", &y, &mo, &d, &n) == 3) {
        t = s + n;
        if (*t == ' ' || *t == 'T') t++;
        else if (*t) return 0;
    } else if (kind != K_TIME) return 0;
    if (*t && sscanf(t, "%2d:%2d:%lf", &h, &mi, &sec) < 2) return 0;
    if (kind == K_TIME) { y = 1; mo = 1; d = 1; }
    *out = (days_from_civil(y, mo, d) * 86400 + h * 3600 + mi * 60) * TICKS_PER_SECOND
        + (int64_t)(sec * TICKS_PER_SECOND + 0.5) + UNIX_EPOCH_TICKS;
    return 1;
}

static void format_ticks(char *out, size_t size, int tag, int64_t ticks)
{
    int64_t secs = (ticks - UNIX_EPOCH_TICKS) / TICKS_PER_SECOND, days, rem;
    int y, m, d;
    if ((ticks - UNIX_EPOCH_TICKS) % TICKS_PER_SECOND < 0) secs--;
    days = secs >= 0 ? secs / 86400 : -((-secs + 86399) / 86400);
    rem = secs - days * 86400;
    civil_from_days(days, &y, &m, &d);
    if (tag == T_DATE)
        snprintf(out, size, "%04d-%02d-%02d", y, m, d);
    else if (tag == T_TIME)
        snprintf(out, size, "%02d:%02d:%02d", (int)(rem / 3600), (int)(rem / 60 % 60), (int)(rem % 60));
    else
        snprintf(out, size, "%04d-%02d-%02d %02d:%02d:%02d", y, m, d,
                 (int)(rem / 3600), (int)(rem / 60 % 60), (int)(rem % 60));
}

/* ---- request reader ---- */
typedef struct { const unsigned char *p; size_t n, at; int bad; } rd;
typedef struct { int tag; int64_t i; double d; char *s; int n; } val;

static const unsigned char *take(rd *r, size_t n)
{
    if (r->bad || r->n - r->at < n) { r->bad = 1; return NULL; }
    r->at += n;
    return r->p + r->at - n;
}

static uint64_t get_le(rd *r, int n)
{
    const unsigned char *q = take(r, (size_t)n);
    uint64_t v = 0;
    while (q && n--) v = v << 8 | q[n];
    return v;
}

/* .NET decimal.GetBits: lo, mid, hi, then flags with the scale and the sign. */
static double decimal_value(rd *r)
{
    double lo = (double)(uint32_t)get_le(r, 4), mid = (double)(uint32_t)get_le(r, 4);
    double hi = (double)(uint32_t)get_le(r, 4), v = (hi * 4294967296.0 + mid) * 4294967296.0 + lo;
    uint32_t flags = (uint32_t)get_le(r, 4);
    int scale = (int)(flags >> 16 & 0xff);
    while (scale-- > 0) v /= 10;
    return flags >> 31 ? -v : v;
}

static void r_val(rd *r, val *v)
{
    int32_t len;
    const unsigned char *q;
    memset(v, 0, sizeof *v);
    v->tag = (int)get_le(r, 1);
    switch (v->tag) {
    case T_NULL: break;
    case T_BOOL: case T_BYTE: v->i = (int64_t)get_le(r, 1); break;
    case T_INT: v->i = (int32_t)get_le(r, 4); break;
    case T_UINT: v->i = (int64_t)get_le(r, 4); break;
    case T_LONG: case T_DATE: case T_TIME: case T_DATETIME: v->i = (int64_t)get_le(r, 8); break;
    case T_DEC: v->d = decimal_value(r); break;
    case T_TEXT: case T_BYTES:
        len = (int32_t)get_le(r, 4);
        if (len < 0 || r->bad) break;
        if (!(q = take(r, (size_t)len)) || !(v->s = keep(malloc((size_t)len + 1)))) { r->bad = 1; break; }
        memcpy(v->s, q, (size_t)len);
        v->s[len] = 0;
        v->n = len;
        break;
    default: r->bad = 1;
    }
}

static val r_expect(rd *r, int tag)
{
    val v;
    r_val(r, &v);
    if (v.tag != tag) r->bad = 1;
    return v;
}

static char *r_text(rd *r) { val v = r_expect(r, T_TEXT); return v.s ? v.s : ""; }
static int r_byte(rd *r) { return (int)r_expect(r, T_BYTE).i; }
static int32_t r_int(rd *r) { return (int32_t)r_expect(r, T_INT).i; }

/* A count that cannot be right for the bytes left marks the request bad. */
static uint32_t r_count(rd *r)
{
    uint32_t n = (uint32_t)r_expect(r, T_UINT).i;
    if (n > r->n - r->at) { r->bad = 1; n = 0; }
    return n;
}

/* ---- conditions, parameters, SQL text ---- */
typedef struct { int kind, cmp, nv; char *col; val *v; } cond;
typedef struct { cond *c; uint32_t n; } conds;
typedef struct { val *v; int n, cap; } params;

static void r_conds(rd *r, conds *cs)
{
    uint32_t i, j;
    cs->n = r_count(r);
    cs->c = keep(calloc(cs->n + 1, sizeof *cs->c));
    if (!cs->c) { r->bad = 1; cs->n = 0; return; }
    for (i = 0; i < cs->n && !r->bad; i++) {
        cond *c = &cs->c[i];
        c->kind = r_byte(r);
        if (c->kind != C_COND) continue;
        c->col = r_text(r);
        c->cmp = r_byte(r);
        c->nv = (int)r_count(r);
        c->v = keep(calloc((size_t)c->nv + 1, sizeof *c->v));
        if (!c->v) { r->bad = 1; return; }
        for (j = 0; j < (uint32_t)c->nv; j++) r_val(r, &c->v[j]);
    }
}

static int add_param(params *p, const val *v)
{
    if (p->n == p->cap) {
        int cap = p->cap ? p->cap * 2 : 16;
        val *a = realloc(p->v, (size_t)cap * sizeof *a);
        if (!a) return -1;
        p->v = a; p->cap = cap;
    }
    p->v[p->n++] = *v;
    return 0;
}

static void ident(buf *s, const char *name)
{
    put(s, "\"", 1);
    for (; *name; name++) {
        if (*name == '"') put(s, "\"", 1);
        put(s, name, 1);
    }
    put(s, "\"", 1);
}

static const val null_val;

static const val *value_at(const cond *c, int i) { return i < c->nv ? &c->v[i] : &null_val; }

static int is_null(const val *v) { return v->tag == T_NULL || ((v->tag == T_TEXT || v->tag == T_BYTES) && !v->s); }

static int cond_sql(buf *s, const cond *c, params *p)
{
    static const char *ops[] = { " = ?", " <> ?", " > ?", " >= ?", " < ?", " <= ?" };
    int i, cmp = c->cmp, neg = cmp & 1, e = 0;
    ident(s, c->col);
    if (cmp <= 1 && is_null(value_at(c, 0))) {
        puts_(s, cmp ? " IS NOT NULL" : " IS NULL");
        return 0;
    }
    if (cmp <= 5) {
        puts_(s, ops[cmp]);
        return add_param(p, value_at(c, 0));
    }
    if (neg) puts_(s, " NOT");
    if (cmp <= 11) {
        /* StartsWith ab%, EndsWith %ab, Contains %ab% (the value stays a parameter). */
        puts_(s, cmp >= 8 ? " LIKE '%' || ?" : " LIKE ?");
        if (cmp <= 7 || cmp >= 10) puts_(s, " || '%'");
        return add_param(p, value_at(c, 0));
    }
    if (cmp <= 13) {
        puts_(s, " IN (");
        for (i = 0; i < c->nv; i++) puts_(s, i ? ", ?" : "?"), e |= add_param(p, &c->v[i]);
        puts_(s, ")");
        return e;
    }
    if (cmp <= 15) {
        puts_(s, " BETWEEN ? AND ?");
        return add_param(p, value_at(c, 0)) | add_param(p, value_at(c, 1));
    }
    return fail("unknown comparison");
}

/* Entries in order; two operands side by side (as FieldReader sends them) are joined by AND. */
static int where_sql(buf *s, const conds *cs, params *p)
{
    uint32_t i;
    int operand = 0;
    for (i = 0; i < cs->n; i++) {
        const cond *c = &cs->c[i];
        if ((c->kind == C_OPEN || c->kind == C_COND) && operand) puts_(s, " AND ");
        switch (c->kind) {
        case C_OPEN: puts_(s, "("); operand = 0; break;
        case C_CLOSE: puts_(s, ")"); operand = 1; break;
        case C_AND: puts_(s, " AND "); operand = 0; break;
        case C_OR: puts_(s, " OR "); operand = 0; break;
        case C_COND: if (cond_sql(s, c, p)) return -1; operand = 1; break;
        default: return fail("unknown condition entry");
        }
    }
    return 0;
}

static int is_sql_text(const char *name) { return strpbrk(name, " \t\r\n") != NULL; }

/* The first value of the n-th comparison of the list, or NULL. */
static const val *nth_value(const conds *cs, long n)
{
    uint32_t i;
    for (i = 0; i < cs->n; i++)
        if (cs->c[i].kind == C_COND && n-- == 0) return value_at(&cs->c[i], 0);
    return &null_val;
}

/* A table name, or SQL text as a subquery with each {n} mark bound to the n-th condition's value
   (then the conditions are not added again); otherwise the conditions become the WHERE. */
static int from_sql(buf *s, const char *name, const conds *cs, params *p)
{
    int marks = 0, quoted = 0;
    if (!is_sql_text(name)) ident(s, name);
    else {
        put(s, "(", 1);
        for (; *name; name++) {
            size_t digits = strspn(name + 1, "0123456789");
            if (*name == '\'') quoted = !quoted;
            if (!quoted && *name == '{' && digits && name[1 + digits] == '}') {
                put(s, "?", 1);
                if (add_param(p, nth_value(cs, strtol(name + 1, NULL, 10)))) return -1;
                name += digits + 1;
                marks = 1;
            } else put(s, name, 1);
        }
        put(s, ")", 1);
    }
    if (marks || !cs->n) return 0;
    puts_(s, " WHERE ");
    return where_sql(s, cs, p);
}

/* ---- running SQL ---- */
static int bind_val(sqlite3_stmt *st, int i, const val *v)
{
    char t[64];
    switch (v->tag) {
    case T_BOOL: case T_INT: case T_LONG: case T_BYTE: case T_UINT: return sqlite3_bind_int64(st, i, v->i);
    case T_DEC: return sqlite3_bind_double(st, i, v->d);
    case T_TEXT: return v->s ? sqlite3_bind_text(st, i, v->s, v->n, SQLITE_TRANSIENT) : sqlite3_bind_null(st, i);
    case T_BYTES: return v->s ? sqlite3_bind_blob(st, i, v->s, v->n, SQLITE_TRANSIENT) : sqlite3_bind_null(st, i);
    case T_DATE: case T_TIME: case T_DATETIME:
        format_ticks(t, sizeof t, v->tag, v->i);
        return sqlite3_bind_text(st, i, t, -1, SQLITE_TRANSIENT);
    default: return sqlite3_bind_null(st, i);
    }
}

static sqlite3_stmt *prepare(buf *sql, const params *p)
{
    sqlite3_stmt *st = NULL;
    int i;
    if (sql->oom) { fail("out of memory"); return NULL; }
    if (sqlite3_prepare_v2(db, (const char *)sql->p, -1, &st, NULL) != SQLITE_OK) { fail_db(); return NULL; }
    for (i = 0; p && i < p->n; i++)
        if (bind_val(st, i + 1, &p->v[i]) != SQLITE_OK) { fail_db(); sqlite3_finalize(st); return NULL; }
    return st;
}

/* The ColumnType of a declared type; 0 when there is none (an expression). */
static int kind_of(const char *decl)
{
    char u[64];
    size_t i;
    if (!decl) return 0;
    for (i = 0; decl[i] && i < sizeof u - 1; i++) u[i] = (char)toupper((unsigned char)decl[i]);
    u[i] = 0;
    if (strstr(u, "BOOL") || strstr(u, "BIT")) return K_BOOL;
    if (strstr(u, "DATETIME") || strstr(u, "TIMESTAMP")) return K_DATETIME;
    if (strstr(u, "DATE")) return K_DATE;
    if (strstr(u, "TIME")) return K_TIME;
    if (strstr(u, "GUID") || strstr(u, "UNIQUEIDENTIFIER")) return K_GUID;
    if (strstr(u, "BIGINT")) return K_BIGINT;
    if (strstr(u, "INT")) return K_INT;
    if (strstr(u, "MONEY") || strstr(u, "DEC") || strstr(u, "NUMERIC")) return K_MONEY;
    if (strstr(u, "REAL") || strstr(u, "FLOA") || strstr(u, "DOUB")) return K_REAL;
    return K_STRING;
}

/* A number's text as a .NET decimal: 64-bit mantissa, scale and sign. */
static void put_decimal(buf *b, const char *s)
{
    uint64_t m = 0;
    int scale = 0, neg = 0, frac = 0, exp = 0;
    for (; *s == ' '; s++) {}
    if (*s == '-' || *s == '+') neg = *s++ == '-';
    for (; *s; s++) {
        if (*s == '.') frac = 1;
        else if (isdigit((unsigned char)*s)) {
            if (m > (UINT64_MAX - 9) / 10) { if (!frac) exp++; continue; }
            m = m * 10 + (uint64_t)(*s - '0');
            scale += frac;
        } else if (*s == 'e' || *s == 'E') { exp += atoi(s + 1); break; }
        else break;
    }
    scale -= exp;
    for (; scale < 0; scale++) m = m > UINT64_MAX / 10 ? m : m * 10;
    for (; scale > 28; scale--) m /= 10;
    while (scale > 0 && m % 10 == 0) m /= 10, scale--;
    put_le(b, (uint32_t)m, 4);
    put_le(b, (uint32_t)(m >> 32), 4);
    put_le(b, 0, 4);
    put_le(b, (uint32_t)scale << 16 | (neg && m ? 0x80000000u : 0), 4);
}

/* One table cell: its tag, then its payload without another tag. The declared type decides
   when the stored value fits it; otherwise the storage class does. */
static void put_cell(buf *b, sqlite3_stmt *st, int i)
{
    int type = sqlite3_column_type(st, i), kind = kind_of(sqlite3_column_decltype(st, i));
    const char *text = (const char *)sqlite3_column_text(st, i);
    int64_t n = sqlite3_column_int64(st, i), ticks;
    int numeric = type == SQLITE_INTEGER || type == SQLITE_FLOAT;
    if (type == SQLITE_NULL) { put_u8(b, T_NULL); return; }
    if (kind == K_BOOL && numeric) { put_u8(b, T_BOOL); w_bool(b, sqlite3_column_double(st, i) != 0); return; }
    if ((kind == K_DATETIME || kind == K_DATE || kind == K_TIME) && type == SQLITE_TEXT && parse_ticks(text, kind, &ticks)) {
        put_u8(b, kind == K_DATE ? T_DATE : kind == K_TIME ? T_TIME : T_DATETIME);
        w_ticks(b, ticks);
        return;
    }
    if (type == SQLITE_FLOAT || (numeric && (kind == K_MONEY || kind == K_REAL))) {
        put_u8(b, T_DEC); put_decimal(b, text); return;
    }
    if (type == SQLITE_INTEGER) {
        if (kind != K_BIGINT && n == (int32_t)n) { put_u8(b, T_INT); w_int(b, (int32_t)n); }
        else { put_u8(b, T_LONG); w_long(b, n); }
        return;
    }
    if (type == SQLITE_BLOB) {
        put_u8(b, T_BYTES);
        put_block(b, sqlite3_column_blob(st, i), sqlite3_column_bytes(st, i));
        return;
    }
    put_u8(b, T_TEXT);
    put_block(b, text, sqlite3_column_bytes(st, i));
}

/* ---- commands of RemoteClient ---- */

/* Query: Text name, UInt n + Text columns, conditions, UInt n + (Text key, Byte direction),
   Integer start, Integer count -> UInt rows [UInt columns, Text names, cells]. */
static int cmd_query(rd *r, buf *out)
{
    buf sql = { 0 }, cells = { 0 };
    params p = { 0 };
    conds cs;
    sqlite3_stmt *st;
    char *name = r_text(r), **cols;
    uint32_t ncols = r_count(r), i, norders, rows = 0;
    int all = ncols == 0, rc, c, ok = -1;
    val limit = { T_INT, 0, 0, NULL, 0 }, offset = { T_INT, 0, 0, NULL, 0 };
    cols = keep(calloc(ncols + 1, sizeof *cols));
    for (i = 0; cols && i < ncols; i++) if (!strcmp(cols[i] = r_text(r), ALL_COLUMNS)) all = 1;
    r_conds(r, &cs);
    puts_(&sql, "SELECT ");
    if (all) puts_(&sql, "*");
    for (i = 0; !all && i < ncols; i++) { if (i) puts_(&sql, ", "); ident(&sql, cols[i]); }
    puts_(&sql, " FROM ");
    if (!r->bad && from_sql(&sql, name, &cs, &p)) goto done;
    norders = r_count(r);
    for (i = 0; i < norders && !r->bad; i++) {
        puts_(&sql, i ? ", " : " ORDER BY ");
        ident(&sql, r_text(r));
        puts_(&sql, r_byte(r) == 1 ? " DESC" : " ASC");
    }
    offset.i = r_int(r);
    limit.i = r_int(r);
    if (r->bad || !cols) { fail("malformed request"); goto done; }
    if (limit.i < 0) limit.i = -1;
    if (offset.i < 0) offset.i = 0;
    puts_(&sql, " LIMIT ? OFFSET ?");
    if (add_param(&p, &limit) || add_param(&p, &offset) || !(st = prepare(&sql, &p))) goto done;
    c = sqlite3_column_count(st);
    while ((rc = sqlite3_step(st)) == SQLITE_ROW) {
        for (i = 0; i < (uint32_t)c; i++) put_cell(&cells, st, (int)i);
        rows++;
    }
    if (rc != SQLITE_DONE || cells.oom) { fail_db(); sqlite3_finalize(st); goto done; }
    w_int(out, 0);
    w_uint(out, rows);
    if (rows) {
        w_uint(out, (uint32_t)c);
        for (i = 0; i < (uint32_t)c; i++) w_text(out, sqlite3_column_name(st, (int)i));
        put(out, cells.p, cells.n);
    }
    sqlite3_finalize(st);
    ok = out->oom ? fail("out of memory") : 0;
done:
    free(sql.p); free(cells.p); free(p.v);
    return ok;
}

/* ReadText: Text name (a table or SQL text) -> UInt n + (Text name, Byte ColumnType, Long size). */
static int cmd_fields(rd *r, buf *out)
{
    buf sql = { 0 };
    params p = { 0 };
    conds none = { 0 };
    sqlite3_stmt *st = NULL;
    char *name = r_text(r);
    const char *decl, *size;
    int i, n, kind;
    puts_(&sql, "SELECT * FROM ");
    if (r->bad) fail("malformed request");
    else if (!from_sql(&sql, name, &none, &p)) st = prepare(&sql, &p);
    free(sql.p); free(p.v);
    if (!st) return -1;
    n = sqlite3_column_count(st);
    w_int(out, 0);
    w_uint(out, (uint32_t)n);
    for (i = 0; i < n; i++) {
        decl = sqlite3_column_decltype(st, i);
        kind = kind_of(decl);
        size = decl ? strchr(decl, '(') : NULL;
        w_text(out, sqlite3_column_name(st, i));
        w_byte(out, kind ? kind : K_STRING);
        w_long(out, size ? atol(size + 1) : 0);
    }
    sqlite3_finalize(st);
    return 0;
}

/* SendBool: Text name, conditions -> Boolean (a row matches). */
static int cmd_exists(rd *r, buf *out)
{
    buf sql = { 0 };
    params p = { 0 };
    conds cs;
    sqlite3_stmt *st = NULL;
    char *name = r_text(r);
    int ok = -1;
    r_conds(r, &cs);
    puts_(&sql, "SELECT EXISTS (SELECT 1 FROM ");
    if (r->bad) fail("malformed request");
    else if (!from_sql(&sql, name, &cs, &p) && (puts_(&sql, ")"), st = prepare(&sql, &p))) {
        if (sqlite3_step(st) == SQLITE_ROW) {
            w_int(out, 0);
            w_bool(out, sqlite3_column_int(st, 0));
            ok = 0;
        } else fail_db();
        sqlite3_finalize(st);
    }
    free(sql.p); free(p.v);
    return ok;
}

/* SendCount: Text table, UInt n + (Text key, value) -> Integer rows inserted.
   SendCountWith: the same, then conditions -> Integer rows updated. */
static int cmd_write(rd *r, buf *out, int update)
{
    buf sql = { 0 };
    params p = { 0 };
    conds cs = { 0 };
    sqlite3_stmt *st = NULL;
    char *name = r_text(r), **keys;
    uint32_t n = r_count(r), i;
    val *vals = keep(calloc(n + 1, sizeof *vals));
    int ok = -1;
    keys = keep(calloc(n + 1, sizeof *keys));
    for (i = 0; i < n && vals && keys && !r->bad; i++) { keys[i] = r_text(r); r_val(r, &vals[i]); }
    if (update) r_conds(r, &cs);
    if (r->bad || !vals || !keys) return fail("malformed request");
    if (update && !n) { w_int(out, 0); w_int(out, 0); return 0; }
    puts_(&sql, update ? "UPDATE " : "INSERT INTO ");
    ident(&sql, name);
    puts_(&sql, update ? " SET " : n ? " (" : " DEFAULT VALUES");
    for (i = 0; i < n; i++) {
        if (i) puts_(&sql, ", ");
        ident(&sql, keys[i]);
        if (update) puts_(&sql, " = ?");
        if (update && add_param(&p, &vals[i])) goto done;
    }
    if (!update && n) {
        puts_(&sql, ") VALUES (");
        for (i = 0; i < n; i++) { puts_(&sql, i ? ", ?" : "?"); if (add_param(&p, &vals[i])) goto done; }
        puts_(&sql, ")");
    }
    if (update && cs.n && (puts_(&sql, " WHERE "), where_sql(&sql, &cs, &p))) goto done;
    if (!(st = prepare(&sql, &p))) goto done;
    if (sqlite3_step(st) == SQLITE_DONE) {
        w_int(out, 0);
        w_int(out, sqlite3_changes(db));
        ok = 0;
    } else fail_db();
    sqlite3_finalize(st);
done:
    free(sql.p); free(p.v);
    return ok;
}

/* ---- commands of NativeWrapper and SchemaReader, over the engine's own tables ---- */

/* Runs fixed SQL and writes its rows by a format: i Integer, o Boolean, D DateTime, b Byte,
   t Text. With counted, a UInt row count goes first; without, exactly the first row is sent. */
static int fixed_reply(buf *out, const char *text, const char *fmt, int counted, const val *arg)
{
    buf sql = { 0 }, rows = { 0 };
    params p = { 0 };
    sqlite3_stmt *st;
    uint32_t n = 0;
    int rc, i;
    int64_t ticks;
    puts_(&sql, text);
    if (arg && add_param(&p, arg)) return fail("out of memory");
    st = prepare(&sql, &p);
    free(sql.p); free(p.v);
    if (!st) return -1;
    while ((rc = sqlite3_step(st)) == SQLITE_ROW && (counted || !n)) {
        for (i = 0; fmt[i]; i++) {
            const char *s = (const char *)sqlite3_column_text(st, i);
            switch (fmt[i]) {
            case 'i': w_int(&rows, sqlite3_column_int(st, i)); break;
            case 'o': w_bool(&rows, sqlite3_column_int(st, i)); break;
            case 'b': w_byte(&rows, sqlite3_column_int(st, i)); break;
            case 'D': w_ticks(&rows, parse_ticks(s, K_DATETIME, &ticks) ? ticks : 0); break;
            default: w_text(&rows, s); break;
            }
        }
        n++;
    }
    sqlite3_finalize(st);
    if (rc != SQLITE_DONE && rc != SQLITE_ROW) { free(rows.p); return fail_db(); }
    if (!counted && !n) { free(rows.p); return fail("no row"); }
    w_int(out, 0);
    if (counted) w_uint(out, n);
    put(out, rows.p, rows.n);
    free(rows.p);
    return 0;
}

static int dispatch(const char *name, rd *r, buf *out)
{
    val arg;
    if (!strcmp(name, "_2062138158")) return cmd_query(r, out);
    if (!strcmp(name, "_2062137522")) return cmd_fields(r, out);
    if (!strcmp(name, "_2062138133")) return cmd_exists(r, out);
    if (!strcmp(name, "_2062138315")) return cmd_write(r, out, 0);
    if (!strcmp(name, "_2062138364")) return cmd_write(r, out, 1);
    if (!strcmp(name, "_2062137850") || !strcmp(name, "_2062137537")) {
        /* SendText (Text key of the data folder) and Reset: the stand-in keeps one data set. */
        if (!strcmp(name, "_2062137850")) r_text(r);
        if (r->bad) return fail("malformed request");
        w_int(out, 0);
        return 0;
    }
    if (!strcmp(name, "_2062138223") || !strcmp(name, "_2062137583")) {
        /* Begin opens a transaction, Flush commits the open one; either does nothing else. */
        int begin = !strcmp(name, "_2062138223"), open = !sqlite3_get_autocommit(db);
        if (begin != open && sqlite3_exec(db, begin ? "BEGIN" : "COMMIT", NULL, NULL, NULL) != SQLITE_OK)
            return fail_db();
        w_int(out, 0);
        return 0;
    }
    if (!strcmp(name, "_2062136515")) {                             /* CheckExists: Text -> Boolean */
        arg = r_expect(r, T_TEXT);
        if (r->bad) return fail("malformed request");
        return fixed_reply(out, "SELECT EXISTS (SELECT 1 FROM engine_users WHERE name = ?)", "o", 0, &arg);
    }
    if (!strcmp(name, "_2062137777"))                               /* ReadColumns: the periods */
        return fixed_reply(out, "SELECT id, start_date, end_date, kind, description FROM engine_periods ORDER BY id", "iDDbt", 1, NULL);
    if (!strcmp(name, "_2062136470"))                               /* ReadPairs: option pairs */
        return fixed_reply(out, "SELECT name, value FROM engine_options ORDER BY rowid", "tt", 1, NULL);
    if (!strcmp(name, "_2062136552"))                               /* ReadInfo */
        return fixed_reply(out, "SELECT title, level, label, path, mode FROM engine_info ORDER BY rowid", "tittt", 0, NULL);
    return fail("unknown command");
}

/* ---- exports ---- */
int EngineOpen(const char *envFile, const char *password, int mode, alloc_fn alloc, free_fn release)
{
    char *path, *c;
    (void)password; (void)mode;
    if (!envFile || !alloc || !release || !(path = dupstr(envFile))) return 1;
    for (c = path; *c; c++) if (*c == '\\') *c = '/';
    if (db) sqlite3_close(db);
    db = NULL;
    if (sqlite3_open_v2(path, &db, SQLITE_OPEN_READWRITE, NULL) != SQLITE_OK) {
        sqlite3_close(db);
        db = NULL;
    }
    free(path);
    if (!db) return 1;
    sqlite3_busy_timeout(db, 2000);
    /* An unknown "name" is an error, not a string literal. */
    sqlite3_db_config(db, SQLITE_DBCONFIG_DQS_DML, 0, (int *)NULL);
    host_alloc = alloc;
    host_free = release;
    session_len = 0;
    return 0;
}

int EngineAttach(const char *folder, unsigned char *token, int size)
{
    FILE *f;
    size_t got = 0;
    int i;
    (void)folder;
    if (!db || !token || size < (int)sizeof session) return -1;
    if ((f = fopen("/dev/urandom", "rb"))) { got = fread(session, 1, sizeof session, f); fclose(f); }
    if (got != sizeof session) {
        srand((unsigned)time(NULL) ^ (unsigned)(uintptr_t)token);
        for (i = 0; i < (int)sizeof session; i++) session[i] = (unsigned char)rand();
    }
    session_len = (int)sizeof session;
    memcpy(token, session, sizeof session);
    return session_len;
}

int EngineCall(uintptr_t request, int length, uintptr_t *reply, int *replyLength)
{
    rd r = { (const unsigned char *)request, length > 0 ? (size_t)length : 0, 0, 0 };
    buf out = { 0 };
    val name, token;
    int rc = 0;
    uintptr_t mem;
    if (!request || !reply || !replyLength || !host_alloc || !host_free) return 1;
    errmsg[0] = 0;
    name = r_expect(&r, T_TEXT);
    token = r_expect(&r, T_BYTES);
    r_expect(&r, T_BOOL);
    if (r.bad || !name.s) rc = fail("malformed request");
    else if (!db) rc = fail("engine not open");
    else if (!session_len || token.n != session_len || !token.s || memcmp(token.s, session, (size_t)session_len))
        rc = fail("invalid session token");
    else rc = dispatch(name.s, &r, &out);
    if (!rc && r.bad) rc = fail("malformed request");
    if (rc) {
        out.n = 0;
        out.oom = 0;
        w_int(&out, 1);
        w_text(&out, errmsg);
    }
    arena_free();
    host_free(request);
    if (out.oom || !(mem = host_alloc(out.n))) { free(out.p); return 1; }
    memcpy((void *)mem, out.p, out.n);
    *reply = mem;
    *replyLength = (int)out.n;
    free(out.p);
    return 0;
}

void EngineClose(void)
{
    if (db) sqlite3_close(db);
    db = NULL;
    session_len = 0;
}
