/* Stand-in for Windows' kernel32 GetVolumeInformationA, which Linux lacks:
   it reports the file system id of "/" (statvfs's f_fsid) as the volume serial.
   Built into libkernel32.so beside the assemblies, where Mono's DllImport of "kernel32" finds it. */
#include <sys/statvfs.h>

int GetVolumeInformationA(const char *root, char *volumeName, int volumeNameSize, unsigned int *serial,
                          unsigned int *maxComponentLength, unsigned int *flags, char *fileSystemName, int fileSystemNameSize)
{
    struct statvfs st;
    if (statvfs("/", &st) != 0)
        return 0;
    *serial = (unsigned int) st.f_fsid;
    *maxComponentLength = (unsigned int) st.f_namemax;
    *flags = 0;
    return 1;
}
