/* Stand-in for the maker's DCMPhotoDLL.dll, the photo analysis (size, colour, composition, date)
   behind 068 and 106 PhotoFileInfo. It reads no photo: set-up and release succeed, and GetPhotoInfo
   gives no information (a null string) with error 2, the module's read error. Strings are UTF-16
   (CharSet.Unicode). */
#include <stdint.h>
#include <stddef.h>

void CSPInit(void) { }
void CSPExit(void) { }

uint16_t *GetPhotoInfo(const uint16_t *filePath, int *nError)
{
    (void)filePath;
    if (nError)
        *nError = 2;
    return NULL;
}
