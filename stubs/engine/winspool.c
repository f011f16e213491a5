/*
 * Stand-in for the one winspool.drv call PellaNor makes (Utils.Printers: EnumPrinters at level 2),
 * so that its printer list runs under Mono. Mono reaches it through the dllmap in PellaNor.dll.config.
 * No print spooler is rebuilt: the only printer installed here is the engine's PDF printer, and only
 * when ALVAVEX_BREWER_PRINTER names it (the name the brewer stand-in reports), on the engine's port
 * "AutoWFG:". The protocol is winspool's: with too small a buffer the call fails with
 * ERROR_INSUFFICIENT_BUFFER (122) and the size needed; with none installed it succeeds with 0.
 * Strings are char* (Mono marshals CharSet.Auto as UTF-8 on Linux).
 */
#include <errno.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

typedef struct {
    char *pServerName, *pPrinterName, *pShareName, *pPortName, *pDriverName, *pComment, *pLocation;
    void *pDevMode;
    char *pSepFile, *pPrintProcessor, *pDatatype, *pParameters;
    void *pSecurityDescriptor;
    uint32_t Attributes, Priority, DefaultPriority, StartTime, UntilTime, Status, cJobs, AveragePPM;
} PRINTER_INFO_2;

static const char port[] = "AutoWFG:";

EXPORT int EnumPrinters(uint32_t flags, const char *name, uint32_t level, unsigned char *buf, uint32_t size,
                        uint32_t *needed, uint32_t *returned)
{
    const char *printer = getenv("ALVAVEX_BREWER_PRINTER");
    (void)flags; (void)name;
    *returned = 0;
    if (level != 2 || !printer || !*printer) {
        *needed = 0;
        return level == 2;
    }
    *needed = (uint32_t)(sizeof(PRINTER_INFO_2) + strlen(printer) + 1 + sizeof port);
    if (size < *needed) {
        errno = 122;
        return 0;
    }
    PRINTER_INFO_2 *info = (PRINTER_INFO_2 *)buf;
    memset(info, 0, sizeof *info);
    info->pPrinterName = (char *)buf + sizeof *info;
    strcpy(info->pPrinterName, printer);
    info->pPortName = info->pPrinterName + strlen(printer) + 1;
    strcpy(info->pPortName, port);
    *returned = 1;
    return 1;
}
