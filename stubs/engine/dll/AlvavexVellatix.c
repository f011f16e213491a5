/*
 * Stand-in for the Vellatix DLL, AlvavexVellatix{64|32}.dll, that Alvavex.Wrappers.VellatixLibrary
 * loads: the client of the remote sign-in and upload service. A plain stand-in, not the service,
 * which is not here: a job keeps its properties; execute grants nothing and refuses every
 * operation (Login included) with an error, written to ErrorCode and ErrorMessage. Nothing is sent
 * anywhere.
 */
#include "engine.h"

#define E_ACCESS_DENIED 5u

/* Nothing runs concurrently in the stand-in. */
EXPORT void WINAPI AlvavexVellatixSetMaxConcurrency(uint32_t threads) { (void)threads; }

EXPORT uint32_t WINAPI AlvavexVellatixJobCreate(job **handle)
{
    *handle = job_new();
    return E_OK;
}

EXPORT uint32_t WINAPI AlvavexVellatixJobFree(job **handle)
{
    if (!handle || !*handle) return E_INVALID_HANDLE;
    job_free(*handle);
    *handle = NULL;
    return E_OK;
}

EXPORT uint32_t WINAPI AlvavexVellatixJobGetPropertyW(job *j, const wch *name, wch *buf, uintptr_t *len)
{
    return job_get_property(j, name, buf, len);
}

EXPORT uint32_t WINAPI AlvavexVellatixJobSetPropertyWSimple(job *j, const wch *name, const wch *value, uintptr_t size)
{
    return job_set_property(j, name, value, value ? size : 0);
}

EXPORT uint32_t WINAPI AlvavexVellatixJobExecute(job *j)
{
    if (!j) return E_INVALID_HANDLE;
    char *operation = job_get(j, "Operation"), code[16];
    job_error(j, E_ACCESS_DENIED, "The Vellatix service is not available here: refused ", operation ? operation : "");
    free(operation);
    snprintf(code, sizeof code, "%u", j->error);
    job_set(j, "ErrorCode", code);
    job_set(j, "ErrorMessage", j->error_text);
    return j->error;
}
