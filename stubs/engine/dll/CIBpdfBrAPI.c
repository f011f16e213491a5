/*
 * Stand-in for the brewer (printer-driver) API DLL, CIBpdfBrAPI{64}_3.dll, that
 * Alvavex.Wrappers.AlvavexPdfBrewerApiLibrary loads. A plain stand-in, not the engine: a job keeps
 * its properties; start and print write the output (OutputFilename, else DestinationDirectory +
 * DestinationFilename) as a copy of the input PDF or a minimal PDF, and set OutputFilename and
 * PageCount. No printer, no conversion, no licence: LicenseValue always reads "0" (unlicensed).
 */
#include "engine.h"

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
    unsigned char *in = NULL;
    size_t in_len = 0;
    uint32_t result = E_OK;
    j->error = E_OK;
    j->error_text[0] = 0;
    if (input && input[0] && !(in = read_file(input, &in_len))) {
        job_error(j, E_FILE_NOT_FOUND, "Input file not found: ", input);
        result = j->error;
    } else if ((output && output[0]) || (name && name[0])) {
        char path[4096];
        if (output && output[0]) snprintf(path, sizeof path, "%s", output);
        else snprintf(path, sizeof path, "%s%s%s%s", dir && dir[0] ? dir : "", dir && dir[0] ? "/" : "", name,
                      strchr(name, '.') ? "" : ".pdf");
        size_t n;
        unsigned char *doc = job_document(j, in, in_len, &n);
        if (write_file(path, doc, n)) job_set(j, "OutputFilename", path);
        else { job_error(j, E_WRITE_FAULT, "Cannot write the output file: ", path); result = j->error; }
        free(doc);
    } else if (in && is_pdf(in, in_len)) {
        size_t n;
        free(job_document(j, in, in_len, &n));
    }
    free(in); free(input); free(output); free(dir); free(name);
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
    char *key = name ? to_utf8(name) : NULL;
    int licence = key && strcasecmp(key, "LicenseValue") == 0;
    free(key);
    if (licence) {
        static const wch unlicensed[2] = { '0', 0 };
        return put_w(buf, len, unlicensed);
    }
    return job_get_property(j, name, buf, len);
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

/* No printer is installed here: the name is empty. Success is 1 for this call. */
EXPORT uint32_t WINAPI AlvavexPdfBrAPIGetBrewerPrinternameW(wch *buf, uintptr_t *len)
{
    return put_w(buf, len, empty_w) == E_OK ? 1u : E_MORE_DATA;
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
