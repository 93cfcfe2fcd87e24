/* Stand-in for the maker's "Trans Modules\TG_MOVIE.dll", the audio decoder behind 068 AudioDecoder
   (M4A, AAC, AMR, QCP and 3GA files, which BASS does not read itself). There is no decoder here: no
   file opens (a null handle), so nothing has a format, a length or audio data. */
#include <stdint.h>
#include <stddef.h>

void *Movie_OpenW(const uint8_t *fileName, int vFormat, int aFormat, int decodeMode, void *errCode)
{
    (void)fileName; (void)vFormat; (void)aFormat; (void)decodeMode; (void)errCode;
    return NULL;
}

int Movie_GetAudioFormat(void *movie, void *formatBuffer, int64_t formatBufferSize)
{
    (void)movie; (void)formatBuffer; (void)formatBufferSize;
    return 0;
}

int Movie_GetLength(void *movie) { (void)movie; return 0; }

/* No format, so no header: nothing written. */
int MakePcmWaveFileHeader(int formatId, uint8_t *buffer, int bufferSize, int bytesOfFileSize)
{
    (void)formatId; (void)buffer; (void)bufferSize; (void)bytesOfFileSize;
    return 0;
}

int Movie_GetAudioData(void *movie, uint8_t *buffer, int requestSize, void *stopOn, int maxDelayTime, void *loadedTime)
{
    (void)movie; (void)buffer; (void)requestSize; (void)stopOn; (void)maxDelayTime; (void)loadedTime;
    return 0;
}

int Movie_Seek(void *movie, int64_t position) { (void)movie; (void)position; return -1; }
void Movie_Close(void *movie) { (void)movie; }
