/* The backup-file (SBU) calls that the two backup engines' stand-ins, DCInterface.c and DCInterfaceMDG.c, both
   export under the same signature: one function serves both modules. An engine with nothing in it: set-up and
   release succeed; a parsed file holds nothing (header counts 0, no device name, every content an item list with
   no items; the structs and blocks the caller hands in to be filled are left as given, empty); what the caller
   adds for a new file is dropped, and SBU_BuildSBU writes no file and answers so. It never reports progress. */
#include <stddef.h>
#include <stdint.h>

typedef int32_t (*progress_notify)(void *pInfo);

/* The failure that SBUManager and SBUManagerMDG themselves give a build that went wrong: no file was written. */
#define SBU_NOT_WRITTEN 0x80400006u

int SBU_InitInterface(void) { return 1; }
int SBU_DeleteInterface(void) { return 1; }
uint32_t SBU_ParseSBUHeader(const uint16_t *FilePath, void *sbuHeader) { return 0; }
uint32_t SBU_ParseSBU(const uint16_t *targetFilePath, uint32_t fFileFlag) { return 0; }
uint32_t SBU_ParseSBU_AddInfo(const uint16_t *targetFilePath, uint32_t fFileFlag) { return 0; }
void SBU_ParseSBUClose(void) { }
uint32_t SBU_ClearDataManger(void) { return 0; }
void SBU_SetImportProgress(progress_notify Progress, void *ptrUserData) { }
int32_t SBU_GetContactCount(void) { return 0; }
int32_t SBU_GetContGrpCount(void) { return 0; }
int32_t SBU_GetFileCount(void) { return 0; }
int32_t SBU_GetCalendarCount(void) { return 0; }
int32_t SBU_GetMemoCount(void) { return 0; }
int32_t SBU_GetSMSCount(void) { return 0; }
int32_t SBU_GetMMSCount(void) { return 0; }
void *SBU_GetContact(int32_t index, int32_t *itemIndex) { return NULL; }
void SBU_GetContactField(void *pContact, void *contactField) { }
void SBU_GetContactBirthday(void *pContact, void *itemInfo) { }
int32_t SBU_GetContactXAnniversaryCnt(void *pContact) { return 0; }
void SBU_GetContactXAnniversary(void *pContact, int32_t index, void *itemInfo) { }
void SBU_GetContactPhoto(void *pContact, int32_t *eType, uint32_t *len) { *len = 0; }
void SBU_GetContactPhotoData(void *pContact, uint8_t *data, uint32_t len) { }
void SBU_GetContactORG(void *pContact, void *itemInfo) { }
int32_t SBU_GetContactTelephoneCnt(void *pContact) { return 0; }
void SBU_GetContactTelephone(void *pContact, int32_t index, void *itemInfo) { }
int32_t SBU_GetContactEmailCnt(void *pContact) { return 0; }
void SBU_GetContactEmail(void *pContact, int32_t index, void *itemInfo) { }
int32_t SBU_GetContactUrlCnt(void *pContact) { return 0; }
void SBU_GetContactUrl(void *pContact, int32_t index, void *itemInfo) { }
int32_t SBU_GetContactImCnt(void *pContact) { return 0; }
void SBU_GetContactIm(void *pContact, int32_t index, void *itemInfo) { }
int32_t SBU_GetContactAddressCnt(void *pContact) { return 0; }
void SBU_GetContactAddress(void *pContact, int32_t index, void *itemInfo) { }
int32_t SBU_GetContactShortCutCnt(void *pContact) { return 0; }
void SBU_GetContactShortCut(void *pContact, int32_t index, void *itemInfo) { }
int32_t SBU_GetContactRelationCnt(void *pContact) { return 0; }
void SBU_GetContactRelation(void *pContact, int32_t index, void *itemInfo) { }
void *SBU_GetContGrp(int32_t index, int32_t *itemIndex) { return NULL; }
void SBU_GetContGrpField(void *pContGrp, void *contGroupField) { }
void SBU_GetContGrpPhoto(void *pContact, int32_t *eType, uint32_t *len) { *len = 0; }
void SBU_GetContGrpPhotoData(void *pContact, uint8_t *data, uint32_t len) { }
int32_t SBU_GetContGrpContIndexesCnt(void *pContGrp) { return 0; }
void SBU_GetContGrpContIndexes(void *pContGrp, int32_t index, int32_t *contIndex) { }
void *SBU_GetCalendar(int32_t index, int32_t *itemIndex) { return NULL; }
void SBU_GetCalendarField(void *pCal, void *calendarField) { }
void SBU_GetCalendarRRule(void *pCal, void *itemInfo) { }
void SBU_GetCalendarAlarm(void *pCal, void *itemInfo) { }
void SBU_GetCalendarAttendee(void *pCal, void *itemInfo) { }
int32_t SBU_GetCalendarRDateCnt(void *pCal) { return 0; }
void SBU_GetCalendarRDate(void *pCal, int32_t index, uint16_t *rDate) { rDate[0] = 0; }
void *SBU_GetFile(int32_t index, int32_t *itemIndex) { return NULL; }
void SBU_GetFileDataItem(void *pFile, void *itemInfo) { }
void SBU_GetFileField(void *pFile, void *fileField) { }
void *SBU_GetSMS(int32_t index, int32_t *itemIndex) { return NULL; }
void SBU_GetSMSField(void *pMMS, void *smsField) { }
int32_t SBU_GetSMSPersonCnt(void *pSMS) { return 0; }
void SBU_GetSMSPerson(void *pSMS, int32_t index, void *itemInfo) { }
void *SBU_GetMMS(int32_t index, int32_t *itemIndex) { return NULL; }
void SBU_GetMMSField(void *pMMS, void *mmsField) { }
void SBU_GetMMSBinaryData(void *pMMS, uint8_t *data, uint32_t len) { }
int32_t SBU_GetMMSPersonCnt(void *pMMS) { return 0; }
void SBU_GetMMSPerson(void *pMMS, int32_t index, void *itemInfo) { }
void *SBU_GetMemo(int32_t index, int32_t *itemIndex) { return NULL; }
void SBU_GetMemoField(void *pMemo, void *memoField) { }
void SBU_GetContactBlock(void *block) { }
void SBU_GetCalendarBlock(void *block) { }
void SBU_GetSMSBlock(void *block) { }
void SBU_GetMMSBlock(void *block) { }
void SBU_GetMemoBlock(void *block) { }
void SBU_GetSystemBlock(void *block) { }
void SBU_GetEMailBlock(void *block) { }
void SBU_GetBookmarkBlock(void *block) { }
void SBU_GetEtcBlock(void *block) { }
void SBU_GetContGroupBlock(void *block) { }
void SBU_GetTaskBlock(void *block) { }
void SBU_GetMessageBlock(void *block) { }
void SBU_GetAccountBlock(void *block) { }
void SBU_GetNetWorkBlock(void *block) { }
void SBU_GetCallBlock(void *block) { }
void SBU_GetMusicSettingBlock(void *block) { }
void SBU_GetPhotoSettingBlock(void *block) { }
void SBU_GetVideoSettingBlock(void *block) { }
void SBU_GetMiniDiaryBlock(void *block) { }
void SBU_GetPenMemoBlock(void *block) { }
void SBU_GetEbookSettingBlock(void *block) { }
void SBU_GetAddInfoBlock(void *block) { }
void SBU_GetSmemoBlock(void *block) { }
void SBU_GetContactBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetCalendarBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetSMSBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetMMSBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetMemoBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetSystemBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetEMailBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetBookmarkBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetEtcBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetContGroupBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetTaskBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetMessageBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetAccountBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetNetWorkBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetCallBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetMusicSettingBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetPhotoSettingBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetVideoSettingBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetMiniDiaryBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetPenMemoBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetEbookSettingBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetAddInfoBlockBinary(uint8_t *blockData, uint64_t len) { }
void SBU_GetSmemoBlockBinary(uint8_t *blockData, uint64_t len) { }
uint32_t SBU_BuildSBU(const uint16_t *saveFile) { return SBU_NOT_WRITTEN; }
void SBU_SetExportProgress(progress_notify Progress, void *ptrUserData) { }
void *SBU_AddContact(int32_t index) { return NULL; }
void SBU_SetContactField(void *item, void *pContactField) { }
void SBU_SetContactBirthday(void *item, void *_birthday) { }
void SBU_SetContactXAnniversary(void *item, void *_xAnniversary) { }
void SBU_SetContactPhoto(void *item, int32_t eType, uint8_t *data, uint32_t len) { }
void SBU_SetContactORG(void *item, void *org) { }
void SBU_SetContactTelephone(void *item, void *_telephone) { }
void SBU_SetContactEmail(void *item, void *_email) { }
void SBU_SetContactUrl(void *item, void *_url) { }
void SBU_SetContactIm(void *item, void *_im) { }
void SBU_SetContactAddress(void *item, void *_address) { }
void SBU_SetContactShortCut(void *item, void *_shortCut) { }
void *SBU_AddContGrp(int32_t index) { return NULL; }
void SBU_SetContGrpField(void *item, void *pContGroupField) { }
void SBU_SetContGrpPhoto(void *item, int32_t eType, uint8_t *data, uint32_t len) { }
void SBU_SetContGrpContIndexes(void *item, int32_t contIndex) { }
void *SBU_AddCalendar(int32_t index) { return NULL; }
void SBU_SetCalendarField(void *item, void *pCalendarField) { }
void SBU_SetCalendarRRule(void *item, void *_pStructInfo) { }
void SBU_SetCalendarAlarm(void *item, void *_pStructInfo) { }
void SBU_SetCalendarAttendee(void *item, void *_pStructInfo) { }
void SBU_SetCalendarRDate(void *item, const uint16_t *rDate) { }
void *SBU_AddFile(int32_t index) { return NULL; }
void SBU_SetFileDataItem(void *item, void *_pStructInfo) { }
void SBU_SetFileField(void *item, void *pFileField) { }
void *SBU_AddSMS(int32_t index) { return NULL; }
void SBU_SetSMSField(void *item, void *pSMSField) { }
void SBU_SetSMSPerson(void *item, void *_pStructInfo) { }
void *SBU_AddMMS(int32_t index) { return NULL; }
void SBU_SetMMSField(void *item, void *pMMSField) { }
void SBU_SetMMSPerson(void *item, void *_pStructInfo) { }
void SBU_SetMMSPDU(void *item, uint8_t *data, uint64_t len) { }
void *SBU_AddMemo(int32_t index) { return NULL; }
void SBU_SetMemoField(void *item, void *pMemoField) { }
void SBU_SetBackupInfo(void *backupInfo) { }
void SBU_SetAddInfo(void *addinfo) { }
void SBU_SetContactBlock(void *block) { }
void SBU_SetContactBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetCalendarBlock(void *block) { }
void SBU_SetCalendarBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetSMSBlock(void *block) { }
void SBU_SetSMSBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetMMSBlock(void *block) { }
void SBU_SetMMSBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetMemoBlock(void *block) { }
void SBU_SetMemoBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetSystemBlock(void *block) { }
void SBU_SetSystemBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetEMailBlock(void *block) { }
void SBU_SetEMailBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetBookmarkBlock(void *block) { }
void SBU_SetBookmarkBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetEtcBlock(void *block) { }
void SBU_SetEtcBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetContGroupBlock(void *block) { }
void SBU_SetContGroupBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetTaskBlock(void *block) { }
void SBU_SetTaskBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetMessageBlock(void *block) { }
void SBU_SetMessageBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetAccountBlock(void *block) { }
void SBU_SetAccountBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetNetWorkBlock(void *block) { }
void SBU_SetNetWorkBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetCallBlock(void *block) { }
void SBU_SetCallBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetMusicSettingBlock(void *block) { }
void SBU_SetMusicSettingBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetPhotoSettingBlock(void *block) { }
void SBU_SetPhotoSettingBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetVideoSettingBlock(void *block) { }
void SBU_SetVideoSettingBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetMiniDiaryBlock(void *block) { }
void SBU_SetMiniDiaryBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetPenMemoBlock(void *block) { }
void SBU_SetPenMemoBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetEbookSettingBlock(void *block) { }
void SBU_SetEbookSettingBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetAddInfoBlock(void *block) { }
void SBU_SetAddInfoBlockBinary(uint8_t *data, uint64_t ulsize) { }
void SBU_SetSmemoBlock(void *block) { }
void SBU_SetSmemoBlockBinary(uint8_t *data, uint64_t ulsize) { }
