/* Stand-in for the maker's MelodyMFCLib.dll, the player of ring-tone melodies (MMF) with its
   Windows Media DRM licence calls (068 and 106 MelodyDecoder, 106 MelodyFileInfo, 060 PodCastUtil).
   There is no player here: no file opens, so nothing has a length or a position and nothing plays;
   a window or callback is taken. Licence and individualization calls are refused. */
#include <stdint.h>
#include <stddef.h>

int Melody_Init(const uint16_t *fileName) { (void)fileName; return 0; }
void Melody_SetHwnd(void *hWnd) { (void)hWnd; }
void Melody_SetCallBack(void *callback) { (void)callback; }
uint64_t Melody_GetCallBack(void) { return 0; }
void Melody_Close(void) { }
void Melody_SetVolume(int64_t volume) { (void)volume; }

void Melody_GetLength(int64_t *length)
{
    if (length)
        *length = 0;
}

int64_t Melody_GetPosition(int64_t *position)
{
    if (position)
        *position = 0;
    return 0;
}

int Melody_SetPosition(uint64_t position) { (void)position; return 0; }
int Melody_Play(void) { return 0; }
int Melody_Pause(void) { return 0; }
int Melody_Stop(void) { return 0; }

/* Refused: no licence, its fields null. */
int MSDRM_GetLicense(const uint16_t *filePath, uint16_t **licenseURL, uint16_t **distributor, uint16_t **contentID, uint16_t **keyID)
{
    (void)filePath;
    if (licenseURL) *licenseURL = NULL;
    if (distributor) *distributor = NULL;
    if (contentID) *contentID = NULL;
    if (keyID) *keyID = NULL;
    return 0;
}

/* Refused: E_FAIL. */
int64_t MSDRM_Individualize(const uint16_t *filePath, void *async, void *hWnd)
{
    (void)filePath; (void)async; (void)hWnd;
    return (int64_t)(int32_t)0x80004005;
}
