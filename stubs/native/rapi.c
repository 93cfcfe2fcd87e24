/* Stand-in for rapi.dll, the link to a Windows Mobile handset (080 Rapi, the CalleVex firmware update's
   handset reads). No handset is connected: starting a session answers "device not connected", the
   handset's registry, disk and battery can't be read or written, and ending a session or closing a key
   succeeds. */
#include <stdint.h>

#define ERROR_DEVICE_NOT_CONNECTED 1167
#define HRESULT_DEVICE_NOT_CONNECTED ((int32_t)0x8007048F) /* HRESULT_FROM_WIN32(ERROR_DEVICE_NOT_CONNECTED) */

int32_t CeRapiInitEx(void *pRapiInit) { return HRESULT_DEVICE_NOT_CONNECTED; }
int32_t CeRapiInit(void) { return HRESULT_DEVICE_NOT_CONNECTED; }
int32_t CeRapiGetError(void) { return HRESULT_DEVICE_NOT_CONNECTED; }
int32_t CeRapiUninit(void) { return 0; }

int32_t CeGetSystemPowerStatusEx(void *pStatus, int32_t fUpdate) { return 0; }

int32_t CeGetDiskFreeSpaceEx(const uint16_t *name, int64_t *freeBytesAvailable, int64_t *totalBytes, int64_t *totalFreeBytes)
{
    return 0;
}

int32_t CeRegOpenKeyEx(uint32_t hKey, const uint16_t *subKey, int32_t options, int32_t sam, uint32_t *phkResult)
{
    return ERROR_DEVICE_NOT_CONNECTED;
}

int32_t CeRegQueryValueEx(uint32_t hKey, const uint16_t *name, int32_t reserved, int32_t *type, uint8_t *data, int32_t *cbData)
{
    return ERROR_DEVICE_NOT_CONNECTED;
}

int32_t CeRegSetValueEx(uint32_t hKey, const uint16_t *name, int32_t reserved, int32_t type, const uint8_t *data, int32_t cbData)
{
    return ERROR_DEVICE_NOT_CONNECTED;
}

int32_t CeRegCloseKey(uint32_t hKey) { return 0; }
