/*
 * Stand-in for the three kernel32 calls the wrappers make (LoadLibrary, GetProcAddress,
 * FreeLibrary), over dlopen/dlsym, so that the wrappers run unchanged under Mono. Mono reaches it
 * through the dllmap in Alvavex.Wrappers.dll.config. A Windows DLL path is mapped by its base
 * name to a stand-in <Name>.so in this library's own folder: the folder and ".dll" are dropped,
 * then, if no such file exists, the text from the first '_' on, then a trailing "64" or "32"
 * ("...\CIBpdfBrAPI64_3.dll" -> CIBpdfBrAPI.so, "AlvavexPdfToolbox264.dll" -> AlvavexPdfToolbox2.so).
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

static void *open_in_own_folder(const char *name)
{
    Dl_info self;
    char path[4096];
    if (!dladdr((void *)open_in_own_folder, &self) || !self.dli_fname) return NULL;
    const char *slash = strrchr(self.dli_fname, '/');
    int dir = slash ? (int)(slash - self.dli_fname) : 0;
    snprintf(path, sizeof path, "%.*s/%s.so", dir, self.dli_fname, name);
    return access(path, R_OK) == 0 ? dlopen(path, RTLD_NOW | RTLD_LOCAL | RTLD_NODELETE) : NULL;
}

EXPORT void *LoadLibrary(const char *file)
{
    char name[1024];
    void *module;
    if (!file) return NULL;
    const char *base = file;
    for (const char *p = file; *p; p++)
        if (*p == '\\' || *p == '/') base = p + 1;
    snprintf(name, sizeof name, "%s", base);
    size_t n = strlen(name);
    if (n > 4 && strcasecmp(name + n - 4, ".dll") == 0) name[n -= 4] = 0;
    if ((module = open_in_own_folder(name))) return module;
    char *underscore = strchr(name, '_');
    if (underscore && underscore != name) *underscore = 0, n = strlen(name);
    if ((module = open_in_own_folder(name))) return module;
    if (n > 2 && (strcmp(name + n - 2, "64") == 0 || strcmp(name + n - 2, "32") == 0)) name[n - 2] = 0;
    return open_in_own_folder(name);
}

EXPORT void *LoadLibraryA(const char *file) { return LoadLibrary(file); }

EXPORT void *GetProcAddress(void *module, const char *name)
{
    return module && name ? dlsym(module, name) : NULL;
}

EXPORT int FreeLibrary(void *module)
{
    return module && dlclose(module) == 0;
}
