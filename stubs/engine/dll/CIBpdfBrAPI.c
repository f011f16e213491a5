/*
 * Stand-in for the brewer (printer-driver) API DLL, CIBpdfBrAPI{64}_3.dll, that
 * Alvavex.Wrappers.AlvavexPdfBrewerApiLibrary loads. A plain stand-in, not the engine: a job keeps
 * its properties; start and print write the output (OutputFilename, else DestinationDirectory +
 * DestinationFilename, else DestinationDirectory + the SourceDocument's base name + ".pdf") as a
 * copy of the input PDF or a minimal PDF, and set OutputFilename and PageCount. A property the job
 * has not set reads from the engine's default settings, CIBpdfBrAPI.defaults beside this library
 * (key=value lines); an array that was never set ("<key>.count" with no "<key>." element) has
 * count 0. No printer, no conversion, no licence: LicenseValue always reads "0" (unlicensed).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include "engine.h"

/* The default of a setting from CIBpdfBrAPI.defaults beside this library (the caller frees it), or NULL. */
static char *default_setting(const char *key)
{
    Dl_info self;
    char path[4096], line[4096], *value = NULL;
    if (!dladdr((void *)default_setting, &self) || !self.dli_fname) return NULL;
    const char *slash = strrchr(self.dli_fname, '/');
    snprintf(path, sizeof path, "%.*s/CIBpdfBrAPI.defaults", slash ? (int)(slash - self.dli_fname) : 0, self.dli_fname);
    FILE *f = fopen(path, "r");
    if (!f) return NULL;
    while (!value && fgets(line, sizeof line, f)) {
        char *eq = strchr(line, '=');
        if (line[0] == '#' || !eq) continue;
        *eq = 0;
        if (strcasecmp(line, key) == 0) value = strndup(eq + 1, strcspn(eq + 1, "\r\n"));
    }
    fclose(f);
    return value;
}

/* Whether any property of the job starts with prefix (compared without case). */
static int job_has_prefix(job *j, const char *prefix)
{
    for (prop *p = j->props; p; p = p->next)
        if (strncasecmp(p->key, prefix, strlen(prefix)) == 0) return 1;
    return 0;
}

EXPORT uint32_t WINAPI AlvavexPdfBrJobCreate(job **handle, int32_t type)
{
    *handle = job_new();
    (*handle)->type = type;
    return E_OK;
}

EXPORT uint32_t WINAPI AlvavexPdfBrJobFree(job **handle)
{
    if (!handle || !*handle) return E_INVALID_HANDLE;
    job_free(*handle);
    *handle = NULL;
    return E_OK;
}

/* Runs the job: reads the input, if any, and writes the output file when one is named. */
static uint32_t run(job *j)
{
    if (!j) return E_INVALID_HANDLE;
    char *input = job_get(j, "InputFilename");
    char *output = job_get(j, "OutputFilename");
    char *dir = job_get(j, "DestinationDirectory");
    char *name = job_get(j, "DestinationFilename");
    char *source = job_get(j, "SourceDocument");
    unsigned char *in = NULL;
    size_t in_len = 0;
    uint32_t result = E_OK;
    j->error = E_OK;
    j->error_text[0] = 0;
    if (input && input[0] && !(in = read_file(input, &in_len))) {
        job_error(j, E_FILE_NOT_FOUND, "Input file not found: ", input);
        result = j->error;
    } else if ((output && output[0]) || (name && name[0]) || (dir && dir[0] && source && source[0])) {
        char path[4096];
        if (output && output[0]) snprintf(path, sizeof path, "%s", output);
        else if (name && name[0])
            snprintf(path, sizeof path, "%s%s%s%s", dir && dir[0] ? dir : "", dir && dir[0] ? "/" : "", name,
                     strchr(name, '.') ? "" : ".pdf");
        else {
            /* The source document's base name: folder (either separator) and extension dropped. */
            const char *base = source;
            for (const char *p = source; *p; p++)
                if (*p == '/' || *p == '\\') base = p + 1;
            const char *dot = strrchr(base, '.');
            snprintf(path, sizeof path, "%s/%.*s.pdf", dir, dot && dot != base ? (int)(dot - base) : (int)strlen(base), base);
        }
        size_t n;
        unsigned char *doc = job_document(j, in, in_len, &n);
        if (write_file(path, doc, n)) job_set(j, "OutputFilename", path);
        else { job_error(j, E_WRITE_FAULT, "Cannot write the output file: ", path); result = j->error; }
        free(doc);
    } else if (in && is_pdf(in, in_len)) {
        size_t n;
        free(job_document(j, in, in_len, &n));
    }
    free(in); free(input); free(output); free(dir); free(name); free(source);
    return result;
}

EXPORT uint32_t WINAPI AlvavexPdfBrJobStart(job *j) { return run(j); }
EXPORT uint32_t WINAPI AlvavexPdfBrJobPrint(job *j) { return run(j); }
EXPORT uint32_t WINAPI AlvavexPdfBrJobWaitFor(job *j, uint32_t timeout) { return j ? E_OK : E_INVALID_HANDLE; }
EXPORT uint32_t WINAPI AlvavexPdfBrJobWaitForStarted(job *j, uint32_t timeout) { return j ? E_OK : E_INVALID_HANDLE; }

EXPORT uint32_t WINAPI AlvavexPdfBrJobSetPropertyW(job *j, const wch *name, const wch *value)
{
    return job_set_property(j, name, value, wlen(value));
}

EXPORT uint32_t WINAPI AlvavexPdfBrJobGetPropertyW(job *j, const wch *name, wch *buf, uintptr_t *len)
{
    char *key = name ? to_utf8(name) : NULL, *value = NULL;
    size_t n = key ? strlen(key) : 0;
    if (key && strcasecmp(key, "LicenseValue") == 0) value = strdup("0");
    else if (j && n && !job_find(j, key) && !(value = default_setting(key))
             && n > 6 && strcasecmp(key + n - 6, ".count") == 0) {
        key[n - 5] = 0;
        if (!job_has_prefix(j, key)) value = strdup("0");
    }
    free(key);
    if (!value) return job_get_property(j, name, buf, len);
    wch *text = from_utf8(value);
    uint32_t result = put_w(buf, len, text);
    free(text);
    free(value);
    return result;
}

EXPORT uint32_t WINAPI AlvavexPdfBrJobGetErrorTextW(job *j, wch *buf, uintptr_t *len)
{
    if (!j) return E_INVALID_HANDLE;
    wch *text = from_utf8(j->error_text);
    uint32_t result = put_w(buf, len, text);
    free(text);
    return result;
}

EXPORT uint32_t WINAPI AlvavexPdfBrJobGetError(job *j, int32_t *error)
{
    if (!j) return E_INVALID_HANDLE;
    *error = (int32_t)j->error;
    return E_OK;
}

/* No printer is installed here: the name is empty, unless ALVAVEX_BREWER_PRINTER names the printer
 * that a host plays. Success is 1 for this call. */
EXPORT uint32_t WINAPI AlvavexPdfBrAPIGetBrewerPrinternameW(wch *buf, uintptr_t *len)
{
    const char *printer = getenv("ALVAVEX_BREWER_PRINTER");
    wch *name = from_utf8(printer ? printer : "");
    uint32_t result = put_w(buf, len, name) == E_OK ? 1u : E_MORE_DATA;
    free(name);
    return result;
}

EXPORT uint32_t WINAPI AlvavexPdfBrJobSetPaperSize(job *j, unsigned char size)
{
    if (!j) return E_INVALID_HANDLE;
    j->paper = size;
    return E_OK;
}

EXPORT uint32_t WINAPI AlvavexPdfBrJobGetPaperSize(job *j, unsigned char *size)
{
    if (!j) return E_INVALID_HANDLE;
    *size = j->paper;
    return E_OK;
}
