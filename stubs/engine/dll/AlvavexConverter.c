/*
 * Stand-in for the engine's converter library (AlvavexConverter64.dll), which BrewerUI's
 * AlvavexConverter wrapper calls. A plain stand-in, no renderer: it keeps the property tree of
 * the engine. Keys under "Job/" and pseudo keys holding ':' belong to one job; every other key
 * (Profiles/<id>/..., global settings) is global, loaded from the file that the environment
 * variable ALVAVEX_CONVERTER_CONFIG names (default $HOME/.alvavex-converter.cfg) when the first
 * job is created, written there by saveGlobalConfig, and dropped when the last job is freed.
 * Path suffixes: /.keys() lists the next segments (';'), /.size() counts array elements
 * "path[i]", /.isModified() says whether the job changed a key, /.isLocked() whether
 * "Locks/<path>" is "1"; setting /.clear() removes an array or subtree. The commands write the
 * output file of a job (a copy of a PDF input or a minimal PDF). The licence is never granted.
 */
#include "engine.h"
#include <time.h>
#include <unistd.h>

static job *global_store;
static int open_jobs;

static const char *config_path(void)
{
    static char path[4096];
    const char *set = getenv("ALVAVEX_CONVERTER_CONFIG");
    if (set && *set) return set;
    snprintf(path, sizeof path, "%s/.alvavex-converter.cfg", getenv("HOME") ? getenv("HOME") : ".");
    return path;
}

static int starts_with(const char *s, const char *prefix) { return strncmp(s, prefix, strlen(prefix)) == 0; }

static int ends_with(const char *s, const char *suffix)
{
    size_t n = strlen(s), k = strlen(suffix);
    return n >= k && strcmp(s + n - k, suffix) == 0;
}

static job *store_for(job *j, const char *key)
{
    return starts_with(key, "Job/") || strcmp(key, "Job") == 0 || strchr(key, ':') ? j : global_store;
}

/* Removes every key that starts with one of the prefixes. */
static void store_remove_prefixed(job *s, const char *a, const char *b)
{
    for (prop **p = &s->props; *p;) {
        if (starts_with((*p)->key, a) || (b && starts_with((*p)->key, b))) {
            prop *gone = *p;
            *p = gone->next;
            free(gone->key); free(gone->val); free(gone);
        } else p = &(*p)->next;
    }
}

static char *store_get(job *j, const char *key)
{
    return job_get(store_for(j, key), key);
}

/* One line a key: key TAB value, with backslash escapes for backslash, tab and newline. */
static void write_escaped(FILE *f, const char *s)
{
    for (; *s; s++) {
        if (*s == '\\') fputs("\\\\", f);
        else if (*s == '\t') fputs("\\t", f);
        else if (*s == '\n') fputs("\\n", f);
        else fputc(*s, f);
    }
}

static void unescape(char *s)
{
    char *o = s;
    for (; *s; s++) {
        if (*s == '\\' && s[1]) { s++; *o++ = *s == 't' ? '\t' : *s == 'n' ? '\n' : *s; }
        else *o++ = *s;
    }
    *o = 0;
}

static void load_global(void)
{
    global_store = job_new();
    FILE *f = fopen(config_path(), "r");
    if (!f) return;
    char *line = NULL;
    size_t cap = 0;
    ssize_t n;
    while ((n = getline(&line, &cap, f)) > 0) {
        if (line[n - 1] == '\n') line[n - 1] = 0;
        char *tab = strchr(line, '\t');
        if (!tab) continue;
        *tab = 0;
        unescape(line);
        unescape(tab + 1);
        job_set(global_store, line, tab + 1);
    }
    free(line);
    fclose(f);
}

static uint32_t save_global(void)
{
    FILE *f = fopen(config_path(), "w");
    if (!f) return E_WRITE_FAULT;
    for (prop *p = global_store->props; p; p = p->next) {
        char *v = to_utf8(p->val);
        write_escaped(f, p->key);
        fputc('\t', f);
        write_escaped(f, v);
        fputc('\n', f);
        free(v);
    }
    return fclose(f) == 0 ? E_OK : E_WRITE_FAULT;
}

/* The distinct next segments below prefix ("a/b/" gives c for "a/b/c/d" and "a/b/c[0]/e"). */
static char *list_keys(job *s, const char *prefix)
{
    size_t cap = 256, len = 0, k = strlen(prefix);
    char *out = calloc(cap, 1);
    for (prop *p = s->props; p; p = p->next) {
        if (!starts_with(p->key, prefix)) continue;
        const char *seg = p->key + k;
        size_t n = strcspn(seg, "/[");
        if (n == 0) continue;
        int seen = 0;
        for (const char *o = out; *o; o += strcspn(o, ";") + (o[strcspn(o, ";")] ? 1 : 0))
            if (strcspn(o, ";") == n && strncmp(o, seg, n) == 0) { seen = 1; break; }
        if (seen) continue;
        while (len + n + 2 > cap) out = realloc(out, cap *= 2);
        if (len) out[len++] = ';';
        memcpy(out + len, seg, n);
        out[len += n] = 0;
    }
    return out;
}

static long array_size(job *s, const char *path)
{
    size_t k = strlen(path);
    long size = 0;
    for (prop *p = s->props; p; p = p->next)
        if (strncmp(p->key, path, k) == 0 && p->key[k] == '[') {
            long i = strtol(p->key + k + 1, NULL, 10);
            if (i + 1 > size) size = i + 1;
        }
    return size;
}

static char *machine_id(void)
{
    char *id = job_get(global_store, "MachineId");
    if (id) return id;
    char made[40];
    srand((unsigned)time(NULL) ^ (unsigned)getpid());
    snprintf(made, sizeof made, "%08x%08x", (unsigned)rand(), (unsigned)rand());
    job_set(global_store, "MachineId", made);
    return strdup(made);
}

/* The value of a path, pseudo suffixes resolved; the caller frees it. */
static char *get_value(job *j, const char *path)
{
    char base[4096];
    if (ends_with(path, "/.keys()") || ends_with(path, "/.size()") || ends_with(path, "/.isModified()") || ends_with(path, "/.isLocked()")) {
        const char *slash = strrchr(path, '/');
        snprintf(base, sizeof base, "%.*s", (int)(slash - path), path);
        if (ends_with(path, "/.keys()")) {
            char prefix[4100];
            snprintf(prefix, sizeof prefix, "%s/", base);
            return list_keys(store_for(j, base), prefix);
        }
        if (ends_with(path, "/.size()")) {
            char n[32];
            snprintf(n, sizeof n, "%ld", array_size(store_for(j, base), base));
            return strdup(n);
        }
        if (ends_with(path, "/.isModified()")) {
            char *v = job_get(j, base);
            int modified = v != NULL;
            free(v);
            return strdup(modified ? "1" : "0");
        }
        char lock[4200];
        snprintf(lock, sizeof lock, "Locks/%s", base);
        char *v = job_get(global_store, lock);
        int locked = v && strcmp(v, "1") == 0;
        free(v);
        return strdup(locked ? "1" : "0");
    }
    if (strcmp(path, "other:MachineId") == 0) return machine_id();
    char *v = store_get(j, path);
    return v ? v : strdup("");
}

static void set_value(job *j, const char *path, const char *value)
{
    if (ends_with(path, "/.clear()")) {
        char a[4096], b[4096];
        int n = (int)(strlen(path) - strlen("/.clear()"));
        snprintf(a, sizeof a, "%.*s[", n, path);
        snprintf(b, sizeof b, "%.*s/", n, path);
        store_remove_prefixed(store_for(j, a), a, b);
        return;
    }
    job_set(store_for(j, path), path, value);
}

static char *get_or_empty(job *j, const char *key)
{
    char *v = store_get(j, key);
    return v ? v : strdup("");
}

/*
 * A file command: reads the input named by in_key, writes the output beside it under the name
 * in name_key (the input's name when empty) and stores the output's name in out_key, or the
 * error code 20011 when the input is missing.
 */
static int file_command(job *j, const char *in_key, const char *name_key, const char *out_key)
{
    char *in = get_or_empty(j, in_key), *name = get_or_empty(j, name_key);
    size_t in_len = 0, out_len = 0;
    unsigned char *data = *in ? read_file(in, &in_len) : NULL;
    int ok = 0;
    if (data) {
        const char *slash = strrchr(in, '/');
        const char *bslash = strrchr(in, '\\');
        if (bslash > slash) slash = bslash;
        const char *out_name = *name ? name : (slash ? slash + 1 : in);
        char out[8192];
        snprintf(out, sizeof out, "%.*s%s", slash ? (int)(slash - in + 1) : 0, in, out_name);
        unsigned char *doc = job_document(j, data, in_len, &out_len);
        ok = write_file(out, doc, out_len);
        free(doc);
        set_value(j, out_key, ok ? out_name : "20011");
        set_value(j, "Job/Status/Json", "{\"CurrentObject\":1,\"TotalObjects\":1}");
    } else {
        set_value(j, out_key, "20011");
        job_error(j, E_FILE_NOT_FOUND, "The input file cannot be read: ", in);
    }
    free(data); free(in); free(name);
    return ok;
}

/* The conversion: the job's input (or a minimal PDF) written to DestinationDirectory/DestinationFilename. */
static int convert(job *j)
{
    char *in = get_or_empty(j, "Job/InputFilename");
    char *dir = get_or_empty(j, "Job/Configuration/DestinationDirectory");
    char *name = get_or_empty(j, "Job/Configuration/DestinationFilename");
    size_t in_len = 0, out_len = 0;
    unsigned char *data = *in ? read_file(in, &in_len) : NULL;
    char out[8192];
    snprintf(out, sizeof out, "%s/%s", dir, name);
    int ok = 0;
    if (*name) {
        unsigned char *doc = job_document(j, data, in_len, &out_len);
        ok = write_file(out, doc, out_len);
        free(doc);
    }
    if (!ok) job_error(j, E_WRITE_FAULT, "The output file cannot be written: ", out);
    free(data); free(in); free(dir); free(name);
    return ok;
}

static int run_command(job *j, const char *verb)
{
    if (strcmp(verb, "conversion") == 0) return convert(j);
    if (strcmp(verb, "Core/RunJob") == 0)
        return file_command(j, "Settings/Compression/InputFile", "Settings/Compression/Format", "Job/Configuration/DestinationFilename");
    if (strcmp(verb, "Crypt/Encrypt") == 0 || strcmp(verb, "Crypt/Decrypt") == 0)
        return file_command(j, "Settings/Crypt/InputFile", "Settings/Crypt/Format", "Settings/Crypt/FinalFileName");
    if (strcmp(verb, "GUI_D&IALOGS:PDF_TEXTERKENNUNG:SAVE/call") == 0)
        return file_command(j, "pdfprocess_File_nm", "frmt_name2", "scop.context._context.data91");
    if (strcmp(verb, "detecthybridfile") == 0) {
        set_value(j, "other:HybridFiles", "");
        set_value(j, "other:MinHybridFile", "");
        set_value(j, "other:MinDistance", "100");
        return 1;
    }
    if (strcmp(verb, "autoupdatecheck") == 0) {
        set_value(j, "update:response:searched", "1");
        set_value(j, "update:response:shouldupdate", "0");
        return 1;
    }
    if (strcmp(verb, "resetprofile") == 0) {
        char *id = get_or_empty(j, "SelectedProfile"), prefix[4200];
        snprintf(prefix, sizeof prefix, "Profiles/%s/Configuration/", id);
        store_remove_prefixed(global_store, prefix, NULL);
        free(id);
        return 1;
    }
    if (strcmp(verb, "incstat") == 0) {
        char *name = get_or_empty(j, "other:Statistic"), key[4200], count[32];
        snprintf(key, sizeof key, "Statistics/All/%s", name);
        char *old = get_or_empty(j, key);
        snprintf(count, sizeof count, "%ld", strtol(old, NULL, 10) + 1);
        set_value(j, key, count);
        free(name); free(old);
        return 1;
    }
    if (strcmp(verb, "syncstats") == 0) return save_global() == E_OK;
    if (strcmp(verb, "Core/CancelJob") == 0 || strncmp(verb, "Crypt/Cancel", 12) == 0 || strcmp(verb, "C&IB:GUI&INTF/Cancel.Call") == 0) return 1;
    job_error(j, E_INVALID_PARAMETER, "Unknown command: ", verb);
    return 0;
}

/* Puts UTF-8 text into the caller's UTF-16 buffer with the 0 / 47 protocol. */
static uint32_t put_text(wch *buf, uintptr_t *len, const char *text)
{
    wch *w = from_utf8(text);
    uint32_t r = put_w(buf, len, w);
    free(w);
    return r;
}

EXPORT uint32_t WINAPI AlvavexConverterJobCreate(job **out, const wch *printer)
{
    if (!out) return E_INVALID_PARAMETER;
    if (open_jobs++ == 0 || !global_store) load_global();
    *out = job_new();
    if (printer) { char *p = to_utf8(printer); job_set(*out, "Job/Printer", p); free(p); }
    return E_OK;
}

EXPORT uint32_t WINAPI AlvavexConverterJobFree(job **j)
{
    if (!j || !*j) return E_INVALID_HANDLE;
    job_free(*j);
    *j = NULL;
    if (--open_jobs == 0 && global_store) { job_free(global_store); global_store = NULL; }
    return E_OK;
}

EXPORT uint32_t WINAPI AlvavexConverterJobGetPropertyW(job *j, const wch *name, wch *buf, uintptr_t *len)
{
    if (!j) return E_INVALID_HANDLE;
    char *key = to_utf8(name), *v = get_value(j, key);
    uint32_t r = put_text(buf, len, v);
    free(key); free(v);
    return r;
}

EXPORT uint32_t WINAPI AlvavexConverterJobSetPropertyW(job *j, const wch *name, const wch *value)
{
    if (!j) return E_INVALID_HANDLE;
    if (!name || !name[0]) return E_INVALID_PARAMETER;
    char *key = to_utf8(name), *v = to_utf8(value ? value : empty_w);
    set_value(j, key, v);
    free(key); free(v);
    return E_OK;
}

EXPORT uint32_t WINAPI AlvavexConverterJobCopyPropertiesW(job *j, const wch *to, const wch *from)
{
    if (!j) return E_INVALID_HANDLE;
    char *t = to_utf8(to), *f = to_utf8(from), prefix[4100];
    snprintf(prefix, sizeof prefix, "%s/", f);
    job *src = store_for(j, f), *dst = store_for(j, t);
    size_t k = strlen(prefix);
    for (prop *p = src->props; p; p = p->next)
        if (starts_with(p->key, prefix)) {
            char key[8300];
            snprintf(key, sizeof key, "%s/%s", t, p->key + k);
            job_set_w(dst, key, p->val, wlen(p->val));
        }
    free(t); free(f);
    return E_OK;
}

EXPORT uint32_t WINAPI AlvavexConverterSaveGlobalConfig(job *j)
{
    return j ? save_global() : E_INVALID_HANDLE;
}

EXPORT uint32_t WINAPI AlvavexConverterJobExecuteW(job *j, const wch *type)
{
    if (!j || !type) return 0;
    char *verb = to_utf8(type);
    int ok = run_command(j, verb);
    free(verb);
    return ok ? 1 : 0;
}

/* No licence is stored: the answer is empty, so the UI runs unlicensed. */
EXPORT uint32_t WINAPI AlvavexConverterGetLicenseW(job *j, const wch *unused, wch *buf, uintptr_t *len)
{
    return put_text(buf, len, "");
}

EXPORT uint32_t WINAPI AlvavexConverterCheckLicenseW(const wch *user, const wch *key) { return 0; }

EXPORT uint32_t WINAPI AlvavexConverterSetLicenseW(const wch *user, const wch *key, int for_all) { return 5; }

EXPORT uint32_t WINAPI AlvavexConverterVerifyCertificatePasswordW(const wch *file, const wch *password) { return 0; }

EXPORT uint32_t WINAPI AlvavexConverterGetVersionTextW(job *j, const wch *unused, wch *buf, uintptr_t *len)
{
    return put_text(buf, len, "Engine stand-in 1.0.0");
}

EXPORT uint32_t WINAPI AlvavexConverterGetPlainVersionW(job *j, const wch *unused, wch *buf, uintptr_t *len)
{
    return put_text(buf, len, "1.0.0");
}

static const char *macros = "<DocumentName>;<Date>;<Time>;<UserName>";

EXPORT uint32_t WINAPI AlvavexConverterGetMacrosW(job *j, const wch *unused, wch *buf, uintptr_t *len)
{
    return put_text(buf, len, macros);
}

/* Replaces each macro of getMacros with the job's document name, the date, the time or the user. */
EXPORT uint32_t WINAPI AlvavexConverterFillMacroW(job *j, const wch *text, wch *buf, uintptr_t *len)
{
    if (!j) return E_INVALID_HANDLE;
    char *in = to_utf8(text ? text : empty_w), *doc = get_or_empty(j, "Job/DocumentName");
    char date[16], clock[16];
    time_t now = time(NULL);
    strftime(date, sizeof date, "%Y-%m-%d", localtime(&now));
    strftime(clock, sizeof clock, "%H-%M-%S", localtime(&now));
    const char *names[] = { "<DocumentName>", "<Date>", "<Time>", "<UserName>" };
    const char *values[] = { *doc ? doc : "Untitled", date, clock, getenv("USER") ? getenv("USER") : "" };
    size_t cap = strlen(in) * 4 + 1024, o = 0;
    char *out = malloc(cap);
    for (const char *s = in; *s;) {
        int hit = 0;
        for (int m = 0; m < 4 && !hit; m++)
            if (starts_with(s, names[m])) {
                size_t n = strlen(values[m]);
                while (o + n + 1 > cap) out = realloc(out, cap *= 2);
                memcpy(out + o, values[m], n);
                o += n; s += strlen(names[m]); hit = 1;
            }
        if (!hit) { if (o + 2 > cap) out = realloc(out, cap *= 2); out[o++] = *s++; }
    }
    out[o] = 0;
    uint32_t r = put_text(buf, len, out);
    free(in); free(doc); free(out);
    return r;
}

/* No ICC profile is installed with the stand-in. */
EXPORT uint32_t WINAPI AlvavexConverterGetICCProfilesW(job *j, const wch *only_default, wch *buf, uintptr_t *len)
{
    return put_text(buf, len, "{\"CMYK\":[],\"RGB\":[]}");
}

/* The description of a profile file is its name without folder and extension. */
EXPORT uint32_t WINAPI AlvavexConverterGetICCProfileDescriptionW(job *j, const wch *path, wch *buf, uintptr_t *len)
{
    char *p = to_utf8(path ? path : empty_w);
    char *name = strrchr(p, '/');
    char *bs = strrchr(p, '\\');
    if (bs > name) name = bs;
    name = name ? name + 1 : p;
    char *dot = strrchr(name, '.');
    if (dot) *dot = 0;
    uint32_t r = put_text(buf, len, name);
    free(p);
    return r;
}
