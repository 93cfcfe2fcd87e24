/* Stand-in for the maker's LDBCShConv.dll, which converts a music file's lyrics into the form a
   player (device) shows (068 and 106 Lyrics, 087 DeviceManageMent, 033 Device). Setting up the
   players' list succeeds; there are no lyrics to convert, so each conversion answers false.
   Strings are UTF-16 (CharSet.Unicode); bool is a 4-byte int. */
#include <stdint.h>

typedef struct
{
    const uint16_t *szName;
    const uint16_t *szUnicodeInfoFile;
    int nWidthsDot, nDisplayLines, nTwoByteDot, nOneByteDot, nHiVersion, nLoVersion, nVBRSupport, nWmDrm;
    const uint16_t *szLDBMarkType;
} LDBPlayerInfo;

int PlayerInfoSetSizeW(int playerInfoCount) { (void)playerInfoCount; return 1; }
int PlayerInfoAddW(LDBPlayerInfo ldbPlayerInfo) { (void)ldbPlayerInfo; return 1; }
int PlayerInfoPartialAddW(const uint16_t *szName, const uint16_t *szUnicode, int nWidthsDot, int nDisplaylines, int nTwoByteDot,
                          int nOneByteDot, int nHiVer, int nLoVer, int nVBRSupport, int nWmDRM, const uint16_t *szLDBMarkType)
{
    (void)szName; (void)szUnicode; (void)nWidthsDot; (void)nDisplaylines; (void)nTwoByteDot;
    (void)nOneByteDot; (void)nHiVer; (void)nLoVer; (void)nVBRSupport; (void)nWmDRM; (void)szLDBMarkType;
    return 1;
}
int LyricsFileConvertToPlayerW(const uint16_t *lpcFile, const uint16_t *lpPlayerName) { (void)lpcFile; (void)lpPlayerName; return 0; }
int LyricsOggConvW(const uint16_t *lpcFile, const uint16_t *lpPlayerName, const uint16_t *lpDestFile)
{ (void)lpcFile; (void)lpPlayerName; (void)lpDestFile; return 0; }
