/* Stand-in for the maker's LDBCShGen.dll, the lyrics engine that reads, writes and marks the lyrics
   of music files (068 and 106 Lyrics, 018's Lyrics view). It holds no lyrics: no file or buffer has
   any, nothing is marked or deleted, and the lyrics buffers come back empty. The licence call
   refuses. Strings are UTF-16 (CharSet.Unicode); bool is a 4-byte int. */
#include <stdint.h>

static void empty(uint16_t *buffer) { if (buffer) buffer[0] = 0; }

int LDBCShInitPlayerInfoW(const uint16_t *filePath) { (void)filePath; return 1; }
int LDBCShSetLicenseW(const uint16_t *license, const uint16_t *sdk) { (void)license; (void)sdk; return 0; }
int LDBCShIsLyricsW(const uint16_t *filePath) { (void)filePath; return 0; }
int LDBCShIsLyricsBufW(const uint8_t *buffer, int bufSize, int fileType, const char *modelName)
{ (void)buffer; (void)bufSize; (void)fileType; (void)modelName; return 0; }
int LDBCShGetFullLyricsW(uint16_t *lyricsBuffer) { empty(lyricsBuffer); return 0; }
int LDBCShGetFullLyricsBufW(uint16_t *lyricsBuffer) { empty(lyricsBuffer); return 0; }
int LDBCShSetLyricsW(const uint16_t *filePath) { (void)filePath; return 0; }
int LDBCShSetLyricsBufferW(const uint8_t *buffer, int bufSize, int fileType) { (void)buffer; (void)bufSize; (void)fileType; return 0; }
int LDBCShGetFullLyricsLengthW(void) { return 0; }
int LDBCShDeleteLyricsW(const uint16_t *filePath) { (void)filePath; return 0; }
int LDBCShGetDataLength(void) { return 0; }
int LDBCShMarkLyricsByParamW(const uint16_t *fileName, const uint16_t *title, const uint16_t *artist, const uint16_t *saveFileName)
{ (void)fileName; (void)title; (void)artist; (void)saveFileName; return 0; }
int LDBCShLyricsDataMarkingW(const uint16_t *markFilePath, const uint16_t *buffer, int bufSize)
{ (void)markFilePath; (void)buffer; (void)bufSize; return 0; }
int LDBCShMarkLyricsOscW(const uint16_t *fileName, const uint16_t *title, const uint16_t *artist, const uint16_t *saveFileName, int nDuration, int nBitrate)
{ (void)fileName; (void)title; (void)artist; (void)saveFileName; (void)nDuration; (void)nBitrate; return 0; }
int LDBCShLyricsDataMarkingOscW(const uint16_t *markFilePath, const uint16_t *buffer, int bufSize, int nDuration, int nBitrate)
{ (void)markFilePath; (void)buffer; (void)bufSize; (void)nDuration; (void)nBitrate; return 0; }
int LDBCShGetData(uint16_t *lyricsBuffer, int bufSize) { if (bufSize > 0) empty(lyricsBuffer); return 0; }

/* No line at any position: the path-based call answers 0, the buffer-based one -1, as their callers read them. */
int LDBCShGetLyricsTwoLineW(int mediaPos, uint16_t *buffer, int *lyricsIndex, uint16_t *nextBuffer)
{ (void)mediaPos; (void)lyricsIndex; empty(buffer); empty(nextBuffer); return 0; }
int LDBCShGetLyricsTwoLineBufW(int mediaPos, uint16_t *buffer, int *lyricsIndex, uint16_t *nextBuffer)
{ (void)mediaPos; (void)lyricsIndex; empty(buffer); empty(nextBuffer); return -1; }
