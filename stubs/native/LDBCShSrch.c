/* Stand-in for the maker's LDBCShSrch.dll, the lyrics search on the lyrics server (068 and 106
   LyricsSearch). There is no server and the licence call refuses, so a search finds nothing (a null
   pointer) and marking a file answers ERROR_LICENSE (1), as the search module does without a
   licence. Strings are UTF-16 (CharSet.Unicode); bool is a 4-byte int. */
#include <stdint.h>
#include <stddef.h>

enum { ERROR_LICENSE = 1 };

int LDBCShInitPlayerInfoW(const uint16_t *filePath) { (void)filePath; return 1; }
int LDBCShSetLicenseW(const uint16_t *license, const uint16_t *sdk) { (void)license; (void)sdk; return 0; }

void *LDBCShSearchViewW(const uint16_t *artist, const uint16_t *title, const uint16_t *id, int *errCode)
{
    (void)artist; (void)title; (void)id;
    if (errCode)
        *errCode = ERROR_LICENSE;
    return NULL;
}

void *LDBCShSearchPtrW(const uint16_t *artist, const uint16_t *title, int *result)
{
    (void)artist; (void)title;
    if (result)
        *result = ERROR_LICENSE;
    return NULL;
}

void LDBCShReleasePtr(void *lpsz) { (void)lpsz; }

int LDBCShSearchMarkW(const uint16_t *artist, const uint16_t *title, const uint16_t *id, const uint16_t *fileName)
{ (void)artist; (void)title; (void)id; (void)fileName; return ERROR_LICENSE; }
int LDBCShSearchMarkOscW(const uint16_t *artist, const uint16_t *title, const uint16_t *id, const uint16_t *fileName, int nDuration, int nBitrate)
{ (void)artist; (void)title; (void)id; (void)fileName; (void)nDuration; (void)nBitrate; return ERROR_LICENSE; }

/* No search words: the caller's buffers stay as they are (empty). */
int LDBCShGetSearchWordUnitedW(const uint16_t *lpcSinger, const uint16_t *lpcTitle, const uint16_t *lpcFilePath,
                               uint16_t *lpcSearchWordSinger, int nBufferSizeSinger, uint16_t *lpcSearchWordTitle, int nBufferSizeTitle)
{
    (void)lpcSinger; (void)lpcTitle; (void)lpcFilePath;
    (void)lpcSearchWordSinger; (void)nBufferSizeSinger; (void)lpcSearchWordTitle; (void)nBufferSizeTitle;
    return 0;
}
