/* Stand-in for the maker's DCInterfaceMDG.dll (..\..\External\DeviceModules\DCInterfaceMDG.dll), the engine
   that Kies.Plugin.MDGLib calls to read other phones' backups (NBUInterface: .NBU files; AppleInterface: iPhone
   backup folders) and to read and write backup files (CommonForMDG.SBUInterface: SBUManagerMDG, SBUItems).
   It is an engine with nothing in it: set-up and release succeed; an opened or parsed file or folder holds
   nothing (counts 0, no device name, every content an item list with no items, nothing to import; the structs
   and blocks the caller hands in to be filled are left as given, empty); what the caller adds for a new file is
   dropped, and SBU_BuildSBU writes no file and answers so. It never reports progress. */
#include "SBUInterface.h"

/* The device name of a backup that holds none. */
static const uint16_t no_name[1] = { 0 };

void SBU_GetAllContentType(int32_t *contact, int32_t *cal, int32_t *sms, int32_t *mms, int32_t *memo,
    int32_t *system, int32_t *email, int32_t *bookmark, int32_t *etc, int32_t *contGroup, int32_t *task,
    int32_t *message, int32_t *account, int32_t *network, int32_t *call, int32_t *musicsetting,
    int32_t *photosetting, int32_t *videosetting, int32_t *minidiary, int32_t *penmemo, int32_t *ebooksetting,
    int32_t *addinfo, int32_t *smemo)
{
    *contact = *cal = *sms = *mms = *memo = *system = *email = *bookmark = *etc = *contGroup = *task =
        *message = *account = *network = *call = *musicsetting = *photosetting = *videosetting = *minidiary =
        *penmemo = *ebooksetting = *addinfo = *smemo = 0;
}
void SBU_SetAllContentType(int32_t contact, int32_t cal, int32_t sms, int32_t mms, int32_t memo,
    int32_t system, int32_t email, int32_t bookmark, int32_t etc, int32_t contGroup, int32_t task,
    int32_t message, int32_t account, int32_t network, int32_t call, int32_t musicsetting,
    int32_t photosetting, int32_t videosetting, int32_t minidiary, int32_t penmemo, int32_t ebooksetting,
    int32_t addinfo, int32_t smemo) { }
int NBU_OpenNbuFile(const uint16_t *strNbuFilePath) { return 1; }
void *NBU_GetDeviceName(void) { return (void *)no_name; }
void NBU_SetProgress(progress_notify importProgress, progress_notify exportProgress) { }
int32_t NBU_ImportPhonebooks(void) { return 0; }
int32_t NBU_ImportCalendars(void) { return 0; }
int32_t NBU_ImportMemos(void) { return 0; }
int32_t NBU_ImportSMS(void) { return 0; }
int32_t NBU_ImportFiles(void) { return 0; }
int iPhone_InitInterface(void) { return 1; }
int iPhone_DeleteInterface(void) { return 1; }
uint32_t iPhone_ClearDataManger(void) { return 0; }
void iPhone_SetProgress(progress_notify importProgress, progress_notify exportProgress, void *ptrUserData) { }
int32_t iPhone_GetBackupInfo(const uint16_t *striPhoneBackupFolder, void *info) { return 0; }
void iPhone_Cancel(void) { }
uint32_t iPhone_ExportData(const uint16_t *striPhoneBackupFolder, int64_t exportType) { return 0; }
void *iPhone_GetBackupInfoDeviceName(const uint16_t *striPhoneBackupFolder) { return (void *)no_name; }
