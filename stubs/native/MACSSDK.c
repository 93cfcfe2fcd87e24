/* Stand-in for the maker's MACSSDK.dll, the DRM client SDK of the bought music files (106 DRMManager,
   VideoPlayerMediaKitUtils). As stubs/CalleVex.Media.DRM answers: no file is protected, none opens
   through the SDK, there is no licence and no installed client; every licence, rights, domain and
   client update is refused. */
#include <stdint.h>
#include <stddef.h>

int __MA_IsClientInstalled(void) { return 0; }
int __MA_IsDrmFile(const uint16_t *path) { (void)path; return 0; }
int __MA_IsLicExist(const uint16_t *path) { (void)path; return 0; }

/* No content ID: a null string. */
uint16_t *__MA_GetCID(const uint16_t *path) { (void)path; return NULL; }

void *__MA_OpenFile(const uint16_t *path, const uint16_t *key)
{
    (void)path; (void)key;
    return NULL;
}

int __MA_ReadFile(void *file, uint8_t *buf, int len, int *read)
{
    (void)file; (void)buf; (void)len;
    if (read)
        *read = 0;
    return 0;
}

int __MA_SetFilePointer(void *file, int offset, int from) { (void)file; (void)offset; (void)from; return -1; }
int64_t __MA_GetFileSize(void *file) { (void)file; return -1; }
void __MA_CloseFile(void *file) { (void)file; }

/* Refused with error code -1; the error text is left as the caller gave it. */
int __MA_IssueLicense(const uint16_t *uid, const uint16_t *userNo, const uint16_t *path, uint16_t *errorDesc,
                      int *errorCode, int subscription, int regDevice)
{
    (void)uid; (void)userNo; (void)path; (void)errorDesc; (void)subscription; (void)regDevice;
    if (errorCode)
        *errorCode = -1;
    return 0;
}

int __MA_GetRights(const uint16_t *path, int *expired, int *playCount, int64_t *begin, int64_t *expire)
{
    (void)path;
    if (expired) *expired = 1;
    if (playCount) *playCount = 0;
    if (begin) *begin = 0;
    if (expire) *expire = 0;
    return 0;
}

int __MA_GetExpTime(const uint16_t *licensePath, int *expired, int64_t *begin, int64_t *end)
{
    (void)licensePath;
    if (expired) *expired = 1;
    if (begin) *begin = 0;
    if (end) *end = 0;
    return 0;
}

int __MA_UpdateDomainProfile(const uint16_t *domain) { (void)domain; return 0; }
int __MA_UpdateLicense(const uint16_t *domain, const uint16_t *userNo, int regDevice) { (void)domain; (void)userNo; (void)regDevice; return 0; }
void __MA_DRMClientUpdate(const uint16_t *domain) { (void)domain; }
int __MA_UpdateRegistry(void) { return 0; }
