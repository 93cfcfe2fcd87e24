/* Stand-in for the maker's Agent.dll, the firmware update agent that talks to the phone and the update
   server (101 FirmwareUpdateAgent; 010 loads 101 from External\FirmwareUpdate\). No phone is connected
   and no update server answers: set-up and release calls succeed, every query, update and check
   answers that it failed (no update information, nothing written to a phone), every popup is
   answered as cancelled, and text buffers come back empty. */
#include <stdint.h>

typedef uint16_t wchar16;

static void empty(wchar16 *s)
{
    if (s)
        s[0] = 0;
}

void SetCallerProgram_Exported(int nCallerProgram) { (void)nCallerProgram; }
void StartPredownloader_Exported(void) {}

int Initialize_Exported(const wchar16 *DeviceID, const wchar16 *ModelName, const wchar16 *DisplayName,
    const wchar16 *SwBinVersion, const wchar16 *HidBinVersion, const wchar16 *ProductCode, const wchar16 *NationCode,
    const wchar16 *DevicePlatform, const wchar16 *IsPhoneSave, const wchar16 *PhoneNumber, const wchar16 *SecurityID,
    const wchar16 *SecurityPassword, const wchar16 *EmergencyOTPCode, int type, const wchar16 *IMEI,
    int updateBinaryType, const wchar16 *MNC, const wchar16 *GALSAREN)
{
    return 1;
}

int SetupFUS_Exported(void) { return 1; }
void TerminateAllAgentAction_Exported(void) {}

/* No phone: no update information (the caller keeps its own defaults). */
int GetUpdateInfo_Exported(int binaryType, wchar16 *latest, wchar16 *mrLatest, wchar16 *current, int *bIsOSMRSupport,
    wchar16 *buttonType, int *bIsAlarmNotify, int *nErrorCode, wchar16 *displayModelName, int *nFactorySupport,
    int *nFactoryFileExist, int *nSupportObex, int *nRootingSupport, int *nMemorySizeCheck, wchar16 *memoryAnnounce,
    int *nBinarySize)
{
    return 0;
}

int GetUpdateInfo_Zlog_Exported(int binaryType, wchar16 *latest, wchar16 *mrLatest, wchar16 *current, int *bIsOSMRSupport,
    wchar16 *buttonType, int *bIsAlarmNotify, int *nErrorCode, wchar16 *displayModelName, int *nFactorySupport,
    int *nFactoryFileExist, int *nSupportObex, int *nRootingSupport, int *nMemorySizeCheck, wchar16 *memoryAnnounce,
    int *nBinarySize)
{
    return 0;
}

void GetDescriptionString_Exported(wchar16 *s) { empty(s); }
void GetAddDescriptionString_Exported(wchar16 *s) { empty(s); }

int StartFUS_Exported(int type, const wchar16 *strPhoneSave, int updateBinaryType) { return 0; }
int StartFUS_Obex_Exported(int type, const wchar16 *strPhoneSave, int updateBinaryType, const wchar16 *info) { return -1; }
int PostStartFUS_Obex_Exported(void) { return -1; }
int StartMP3PFus_Exported(const wchar16 *model, const wchar16 *platform, const wchar16 *version, const wchar16 *buyer,
    const wchar16 *product, const wchar16 *drive)
{
    return 0;
}

int QueryLatestMP3PVersionFromServer_Exported(const wchar16 *model, const wchar16 *platform, const wchar16 *version,
    const wchar16 *buyer, const wchar16 *product, wchar16 *recvDocument)
{
    empty(recvDocument);
    return 0;
}

int IsRecovertyList_Exported(void) { return 0; }
int IsAgentUpdate_Exported(void) { return 0; }
int StartUpdateAgent_Exported(void) { return 0; }
int Predownload_Exported(int bStartOrFinish) { return 0; }
int ContinueBackupFlgFromWeb_Exported(void) { return 0; }
int SendBackUpFailLog_Exported(int nBackupStatus) { return 0; }
void SendGLogAgent_Exported(void) {}
void TestInterface_Exported(const wchar16 *type, const wchar16 *text) {}

int ObexBatteryCheck_Exported(const wchar16 *s) { return 0; }
int ObexMemSizeCheck_Exported(int type, const wchar16 *s) { return 0; }
int ObexRootingCheck_Exported(const wchar16 *s) { return 0; }

/* Popups: none is shown; each is answered as cancelled (ShowCheckBackupView: CancelBackup). */
int ShowNormalCautionWindow_Exported(int *bIsSave) { return 0; }
int ShowRecoveryMessageBox_Exported(void) { return 0; }
int ShowAgentUpdateMessageBox_Exported(void) { return 0; }
int ShowCheckBackupView_Exported(int updateBinaryType) { return 2; }
int ShowSNCheckForFbUpgrade_Exported(void) { return 0; }
int ShowFactoryBinaryUpdateCautionView_Exported(const char *model) { return 0; }
int ShowFactoryCheckUpdateVersionPopup_Exported(const wchar16 *model, const wchar16 *current, const wchar16 *latest) { return 0; }
int ShowNoticeWindows_Exported(const wchar16 *model, const wchar16 *current, const wchar16 *latest, const wchar16 *latestMR,
    int *doNotNotify)
{
    return 0;
}
int ShowOSMRSelectPopup_Exported(const wchar16 *current, const wchar16 *latest) { return 0; }
int ShowOSMRSelectPopup2_Exported(const wchar16 *current, const wchar16 *latest, const wchar16 *add) { return 0; }
int ShowSizeCheckPopup_Exported(const wchar16 *dataMemory, int64_t internalFreeSize) { return 0; }
int ShowBatLevelCheckPopup_Exported(const wchar16 *batLevel) { return 0; }
void ShowSDCardCheckPopup_Exported(void) {}
void ShowFactoryNotSupportPopup1_Exported(const wchar16 *sn, const wchar16 *model) {}
void ShowFactoryNotSupportPopup2_Exported(const wchar16 *model) {}
void ShowFactoryNotSupportPopup3_Exported(const wchar16 *sn, const wchar16 *model, const wchar16 *info, const wchar16 *title) {}
int ShowFUSNotEnoughDisk_Exported(int nMode, int nNeedSize) { return 0; }
int ShowEmergencyRepairAndInitialize_Exported(void) { return 0; }
