/*
 * Stand-in for the native PDF engine: shared part of every stand-in DLL in dll/.
 * A plain stand-in (no renderer is rebuilt): a job is a map of named properties; running a job
 * counts the pages of the input PDF and writes the output file, as a copy of the input PDF or a
 * minimal one-page PDF when there is none. Strings cross the boundary as UTF-16 (LPWStr) or
 * ANSI; text is returned with the engine's protocol: 0 = ok, 47 = buffer too small, with the
 * needed length written back.
 */
#ifndef ENGINE_H
#define ENGINE_H

#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#if defined(__i386__)
#define WINAPI __attribute__((stdcall))
#else
#define WINAPI
#endif
#define EXPORT __attribute__((visibility("default")))

#define E_OK 0u
#define E_FILE_NOT_FOUND 2u
#define E_INVALID_HANDLE 6u
#define E_WRITE_FAULT 29u
#define E_MORE_DATA 47u
#define E_INVALID_PARAMETER 87u

typedef uint16_t wch;

static const wch empty_w[1] = { 0 };

typedef struct prop { char *key; wch *val; struct prop *next; } prop;

typedef struct job {
    prop *props;
    uint32_t error;
    char error_text[4200];
    unsigned char *memory;   /* output kept in memory (OutputInMemory) */
    size_t memory_len;
    int type;
    unsigned char paper;
} job;

static inline size_t wlen(const wch *s) { size_t n = 0; while (s && s[n]) n++; return n; }

static inline wch *wdup(const wch *s, size_t n)
{
    wch *d = malloc((n + 1) * sizeof(wch));
    memcpy(d, s, n * sizeof(wch));
    d[n] = 0;
    return d;
}

/* UTF-16 to UTF-8; the caller frees the result. */
static inline char *to_utf8(const wch *s)
{
    size_t n = wlen(s), o = 0;
    char *d = malloc(n * 3 + 1);
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) d[o++] = (char)c;
        else if (c < 0x800) { d[o++] = 0xC0 | (c >> 6); d[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { d[o++] = 0xE0 | (c >> 12); d[o++] = 0x80 | ((c >> 6) & 0x3F); d[o++] = 0x80 | (c & 0x3F); }
        else { d[o++] = 0xF0 | (c >> 18); d[o++] = 0x80 | ((c >> 12) & 0x3F); d[o++] = 0x80 | ((c >> 6) & 0x3F); d[o++] = 0x80 | (c & 0x3F); }
    }
    d[o] = 0;
    return d;
}

/* UTF-8 to UTF-16; the caller frees the result. */
static inline wch *from_utf8(const char *s)
{
    size_t n = strlen(s), o = 0;
    wch *d = malloc((n + 1) * sizeof(wch));
    for (size_t i = 0; i < n;) {
        unsigned char b = s[i];
        uint32_t c; int k;
        if (b < 0x80) { c = b; k = 0; } else if (b < 0xE0) { c = b & 0x1F; k = 1; } else if (b < 0xF0) { c = b & 0x0F; k = 2; } else { c = b & 0x07; k = 3; }
        i++;
        while (k-- > 0 && i < n) c = (c << 6) | (s[i++] & 0x3F);
        if (c >= 0x10000) { c -= 0x10000; d[o++] = 0xD800 + (c >> 10); d[o++] = 0xDC00 + (c & 0x3FF); }
        else d[o++] = (wch)c;
    }
    d[o] = 0;
    return d;
}

static inline job *job_new(void) { return calloc(1, sizeof(job)); }

static inline void job_free(job *j)
{
    for (prop *p = j->props, *n; p; p = n) { n = p->next; free(p->key); free(p->val); free(p); }
    free(j->memory);
    free(j);
}

static inline void job_error(job *j, uint32_t code, const char *text, const char *arg)
{
    j->error = code;
    snprintf(j->error_text, sizeof j->error_text, "%s%s", text, arg ? arg : "");
}

static inline prop *job_find(job *j, const char *key)
{
    for (prop *p = j->props; p; p = p->next)
        if (strcasecmp(p->key, key) == 0) return p;
    return NULL;
}

/* Stores a copy of value (n characters) under key, replacing an earlier value. */
static inline void job_set_w(job *j, const char *key, const wch *value, size_t n)
{
    prop *p = job_find(j, key);
    if (!p) {
        p = calloc(1, sizeof(prop));
        p->key = strdup(key);
        p->next = j->props;
        j->props = p;
    }
    free(p->val);
    p->val = wdup(value ? value : empty_w, value ? n : 0);
}

static inline void job_set(job *j, const char *key, const char *value)
{
    wch *w = from_utf8(value);
    job_set_w(j, key, w, wlen(w));
    free(w);
}

/* The value as UTF-8 (the caller frees it), or NULL when the key is not set. */
static inline char *job_get(job *j, const char *key)
{
    prop *p = job_find(j, key);
    return p ? to_utf8(p->val) : NULL;
}

/* Sets a property from the caller's UTF-16 name; an empty name is refused. */
static inline uint32_t job_set_property(job *j, const wch *name, const wch *value, size_t n)
{
    if (!j) return E_INVALID_HANDLE;
    if (!name || !name[0]) { job_error(j, E_INVALID_PARAMETER, "The property name is empty.", NULL); return j->error; }
    char *key = to_utf8(name);
    job_set_w(j, key, value, value ? n : 0);
    free(key);
    return E_OK;
}

/* Copies text into a caller's buffer of *len characters: 47 and the needed length if it does not fit. */
static inline uint32_t put_w(wch *buf, uintptr_t *len, const wch *text)
{
    size_t n = wlen(text);
    if (!buf || *len <= n) { *len = n; return E_MORE_DATA; }
    memcpy(buf, text, n * sizeof(wch));
    buf[n] = 0;
    *len = n;
    return E_OK;
}

static inline uint32_t put_a(char *buf, uintptr_t *len, const char *text)
{
    size_t n = strlen(text);
    if (!buf || *len <= n) { *len = n; return E_MORE_DATA; }
    memcpy(buf, text, n + 1);
    *len = n;
    return E_OK;
}

/* Reads a property into the caller's buffer; a property that is not set reads as empty. */
static inline uint32_t job_get_property(job *j, const wch *name, wch *buf, uintptr_t *len)
{
    if (!j) return E_INVALID_HANDLE;
    if (!name || !name[0]) { job_error(j, E_INVALID_PARAMETER, "The property name is empty.", NULL); return j->error; }
    char *key = to_utf8(name);
    prop *p = job_find(j, key);
    free(key);
    return put_w(buf, len, p ? p->val : empty_w);
}

/* Reads a whole file; NULL when it cannot be read. */
static inline unsigned char *read_file(const char *path, size_t *size)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    unsigned char *d = malloc(n > 0 ? n : 1);
    *size = fread(d, 1, n > 0 ? n : 0, f);
    fclose(f);
    return d;
}

static inline int is_pdf(const unsigned char *d, size_t n) { return n >= 5 && memcmp(d, "%PDF-", 5) == 0; }

/* Counts the page objects ("/Type /Page", not "/Pages") of a PDF. */
static inline long pdf_page_count(const unsigned char *d, size_t n)
{
    long pages = 0;
    for (size_t i = 0; i + 5 <= n; i++) {
        if (memcmp(d + i, "/Type", 5) != 0) continue;
        size_t k = i + 5;
        while (k < n && (d[k] == ' ' || d[k] == '\r' || d[k] == '\n' || d[k] == '\t')) k++;
        if (k + 5 <= n && memcmp(d + k, "/Page", 5) == 0 && (k + 5 == n || d[k + 5] != 's')) pages++;
    }
    return pages;
}

/* A minimal valid one-page PDF; the caller frees it. */
static inline unsigned char *minimal_pdf(size_t *size)
{
    const char *obj[] = {
        "1 0 obj\n<< /Type /Catalog /Pages 2 0 R >>\nendobj\n",
        "2 0 obj\n<< /Type /Pages /Kids [3 0 R] /Count 1 >>\nendobj\n",
        "3 0 obj\n<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >>\nendobj\n" };
    char *d = malloc(1024);
    size_t o = sprintf(d, "%%PDF-1.4\n"), off[3];
    for (int i = 0; i < 3; i++) { off[i] = o; o += sprintf(d + o, "%s", obj[i]); }
    size_t xref = o;
    o += sprintf(d + o, "xref\n0 4\n0000000000 65535 f \n");
    for (int i = 0; i < 3; i++) o += sprintf(d + o, "%010zu 00000 n \n", off[i]);
    o += sprintf(d + o, "trailer\n<< /Size 4 /Root 1 0 R >>\nstartxref\n%zu\n%%%%EOF\n", xref);
    *size = o;
    return (unsigned char *)d;
}

static inline int write_file(const char *path, const unsigned char *d, size_t n)
{
    FILE *f = fopen(path, "wb");
    if (!f) return 0;
    int ok = fwrite(d, 1, n, f) == n;
    return fclose(f) == 0 && ok;
}

/*
 * The document a job produces: a copy of the input when it is a PDF, else a minimal PDF.
 * Sets PageCount from the input PDF. The caller frees the result.
 */
static inline unsigned char *job_document(job *j, const unsigned char *in, size_t in_len, size_t *size)
{
    char count[32];
    if (in && is_pdf(in, in_len)) {
        snprintf(count, sizeof count, "%ld", pdf_page_count(in, in_len));
        job_set(j, "PageCount", count);
        unsigned char *d = malloc(in_len ? in_len : 1);
        memcpy(d, in, in_len);
        *size = in_len;
        return d;
    }
    return minimal_pdf(size);
}

#endif
