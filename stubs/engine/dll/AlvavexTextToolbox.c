/*
 * Stand-in for the Text Toolbox DLL, AlvavexTextToolbox{64|32}.dll, that
 * Alvavex.Wrappers.TextToolboxLibrary loads. A plain stand-in, not the engine: a job keeps its
 * properties; execute checks that the input file can be read. Address recognition and text
 * output, which the engine would compute, stay empty.
 */
#include "engine.h"

EXPORT uint32_t WINAPI AlvavexTextToolboxJobCreate(job **handle)
{
    *handle = job_new();
    return E_OK;
}

EXPORT uint32_t WINAPI AlvavexTextToolboxJobFree(job **handle)
{
    if (!handle || !*handle) return E_INVALID_HANDLE;
    job_free(*handle);
    *handle = NULL;
    return E_OK;
}

EXPORT uint32_t WINAPI AlvavexTextToolboxJobGetProperty(job *j, const wch *name, wch *buf, uintptr_t *len)
{
    return job_get_property(j, name, buf, len);
}

EXPORT uint32_t WINAPI AlvavexTextToolboxJobSetProperty(job *j, const wch *name, const wch *value, uintptr_t length)
{
    return job_set_property(j, name, value, value ? length : 0);
}

EXPORT uint32_t WINAPI AlvavexTextToolboxJobExecute(job *j)
{
    if (!j) return E_INVALID_HANDLE;
    char *input = job_get(j, "InputFilename");
    FILE *f = input && input[0] ? fopen(input, "rb") : NULL;
    j->error = E_OK;
    if (input && input[0] && !f) job_error(j, E_FILE_NOT_FOUND, "Input file not found: ", input);
    if (f) fclose(f);
    free(input);
    return j->error;
}
