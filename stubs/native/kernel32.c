/* Stand-in for the kernel32 loader functions that V3DFace calls through DllImport:
 * LoadLibrary/LoadLibraryEx/GetProcAddress/FreeLibrary on top of dlopen/dlsym/dlclose. */
#include <dlfcn.h>

void *LoadLibrary(const char *file)
{
    return dlopen(file, RTLD_NOW | RTLD_LOCAL);
}

void *LoadLibraryEx(const char *file, void *reserved, unsigned int flags)
{
    (void)reserved;
    (void)flags;
    return dlopen(file, RTLD_NOW | RTLD_LOCAL);
}

void *GetProcAddress(void *module, const char *name)
{
    return module ? dlsym(module, name) : 0;
}

void *FreeLibrary(void *module)
{
    return (void *)(long)(module && dlclose(module) == 0);
}
