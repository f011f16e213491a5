/*
 * Stand-in for the PDF Toolbox2 DLL, AlvavexPdfToolbox2{64|32}.dll, that
 * Alvavex.Wrappers.AlvavexPdfToolbox2Library loads. A plain stand-in, not the engine: a job keeps
 * its properties; execute reads the inputs (files, or "#;address#length" memory, ';'-joined,
 * %3B/%26 escaped), sets PageCount (the pages of all input PDFs) and writes the output: to
 * OutputFilename, or into memory (MemoryOutput "#;address;length") when OutputInMemory is true,
 * as a copy of the first input PDF or a minimal PDF. What the engine would compute beyond that
 * (rendering, text, OCR, checks) stays empty; a text-in-regions query finds no text ("[]").
 */
#include "engine.h"

EXPORT uint32_t WINAPI ALVAVEX_PDF_TOOLBOX2_JOB_CREATE(job **handle)
{
    *handle = job_new();
    return E_OK;
}

EXPORT uint32_t WINAPI ALVAVEX_PDF_TOOLBOX2_JOB_FREE(job **handle)
{
    if (!handle || !*handle) return E_INVALID_HANDLE;
    job_free(*handle);
    *handle = NULL;
    return E_OK;
}

/* Undoes EscapeInputFilename in place. */
static void unescape(char *s)
{
    char *o = s;
    for (; *s; s++) {
        if (strncmp(s, "%3B", 3) == 0) { *o++ = ';'; s += 2; }
        else if (strncmp(s, "%26", 3) == 0) { *o++ = '&'; s += 2; }
        else *o++ = *s;
    }
    *o = 0;
}

EXPORT uint32_t WINAPI ALVAVEX_PDF_TOOLBOX2_JOB_EXECUTE(job *j)
{
    if (!j) return E_INVALID_HANDLE;
    char *input = job_get(j, "InputFilename");
    char *output = job_get(j, "OutputFilename");
    char *in_memory = job_get(j, "OutputInMemory");
    unsigned char *first = NULL;
    size_t first_len = 0;
    long pages = 0;
    int pdfs = 0;
    j->error = E_OK;
    j->error_text[0] = 0;
    for (char *save = NULL, *item = input ? strtok_r(input, ";", &save) : NULL; item; item = strtok_r(NULL, ";", &save)) {
        unsigned char *d;
        size_t n = 0;
        if (strcmp(item, "#") == 0) {
            /* memory input: "#;address#length" */
            char *mem = strtok_r(NULL, ";", &save), *hash = mem ? strchr(mem, '#') : NULL;
            if (!hash) { job_error(j, E_INVALID_PARAMETER, "Invalid memory input.", NULL); break; }
            n = strtoull(hash + 1, NULL, 10);
            d = malloc(n ? n : 1);
            memcpy(d, (const void *)(uintptr_t)strtoull(mem, NULL, 10), n);
        } else {
            unescape(item);
            if (!(d = read_file(item, &n))) { job_error(j, E_FILE_NOT_FOUND, "Input file not found: ", item); break; }
        }
        if (is_pdf(d, n)) { pages += pdf_page_count(d, n); pdfs++; }
        if (!first) { first = d; first_len = n; } else free(d);
    }
    if (!j->error && ((output && output[0]) || (in_memory && strcasecmp(in_memory, "true") == 0))) {
        size_t n;
        unsigned char *doc = job_document(j, first, first_len, &n);
        if (in_memory && strcasecmp(in_memory, "true") == 0) {
            char desc[64];
            free(j->memory);
            j->memory = doc;
            j->memory_len = n;
            snprintf(desc, sizeof desc, "#;%llu;%llu", (unsigned long long)(uintptr_t)doc, (unsigned long long)n);
            job_set(j, "MemoryOutput", desc);
            doc = NULL;
        } else if (!write_file(output, doc, n)) {
            job_error(j, E_WRITE_FAULT, "Cannot write the output file: ", output);
        }
        free(doc);
    }
    /* Text in regions (TextExtraction[Regions): the stand-in reads no text, so the JSON text
       output is the empty result list. */
    prop *regions = job_find(j, "TextExtraction[Regions");
    if (!j->error && regions && regions->val[0]) job_set(j, "TextOutput[Json", "[]");
    if (!j->error && pdfs) {
        char count[32];
        snprintf(count, sizeof count, "%ld", pages);
        job_set(j, "PageCount", count);
    }
    free(first); free(input); free(output); free(in_memory);
    return j->error;
}

EXPORT uint32_t WINAPI ALVAVEX_PDF_TOOLBOX2_JOB_EXECUTE_JOBTICKET_SETPROPERTY(job *j, const wch *name, const wch *value, uintptr_t length)
{
    return job_set_property(j, name, value, value ? length : 0);
}

EXPORT uint32_t WINAPI ALVAVEX_PDF_TOOLBOX2_JOB_EXECUTE_JOBTICKET_GETPROPERTY(job *j, const wch *name, wch *buf, uintptr_t *len)
{
    return job_get_property(j, name, buf, len);
}

EXPORT uint32_t WINAPI ALVAVEX_PDF_TOOLBOX2_JOB_ERROR_COMMENT(job *j, char *buf, uintptr_t *len)
{
    if (!j) return E_INVALID_HANDLE;
    return put_a(buf, len, j->error_text);
}

/* No engine version: the stand-in reports 0 and an empty text. */
EXPORT uint32_t WINAPI ALVAVEX_PDF_TOOLBOX2_GET_VERSION(void) { return 0; }

EXPORT uint32_t WINAPI ALVAVEX_PDF_TOOLBOX2_GET_VERSION_TEXT(char *buf, uintptr_t capacity)
{
    if (buf && capacity) buf[0] = 0;
    return E_OK;
}
