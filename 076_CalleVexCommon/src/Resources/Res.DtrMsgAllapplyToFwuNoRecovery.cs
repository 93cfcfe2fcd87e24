namespace CalleVex.Common.Resources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Res {
        
        public static string DTR_MSG_Allapply {
            get {
                return ResourceManager.GetString("DTR_MSG_Allapply", resourceCulture);
            }
        }
        
        public static string DTR_MSG_Differentname {
            get {
                return ResourceManager.GetString("DTR_MSG_Differentname", resourceCulture);
            }
        }
        
        public static string DTR_MSG_Overwrite {
            get {
                return ResourceManager.GetString("DTR_MSG_Overwrite", resourceCulture);
            }
        }
        
        public static string DTR_MSG_Pass {
            get {
                return ResourceManager.GetString("DTR_MSG_Pass", resourceCulture);
            }
        }
        
        public static string DTR_MYFREE_DEFAULT {
            get {
                return ResourceManager.GetString("DTR_MYFREE_DEFAULT", resourceCulture);
            }
        }
        
        public static string DTR_MYFREE_INSTALL {
            get {
                return ResourceManager.GetString("DTR_MYFREE_INSTALL", resourceCulture);
            }
        }
        
        public static string DTR_MYFREE_INSTALL_UPDATEDVER {
            get {
                return ResourceManager.GetString("DTR_MYFREE_INSTALL_UPDATEDVER", resourceCulture);
            }
        }
        
        public static string DTR_MYFREE_TITLE {
            get {
                return ResourceManager.GetString("DTR_MYFREE_TITLE", resourceCulture);
            }
        }
        
        public static string DTR_NOT_ENOUGH_INTERNAL {
            get {
                return ResourceManager.GetString("DTR_NOT_ENOUGH_INTERNAL", resourceCulture);
            }
        }
        
        public static string DTR_NOT_SUPPORT_FILES {
            get {
                return ResourceManager.GetString("DTR_NOT_SUPPORT_FILES", resourceCulture);
            }
        }
        
        public static string DTR_NOT_SUPPORT_MODE_CHANGE {
            get {
                return ResourceManager.GetString("DTR_NOT_SUPPORT_MODE_CHANGE", resourceCulture);
            }
        }
        
        public static string DTR_NotReady_External {
            get {
                return ResourceManager.GetString("DTR_NotReady_External", resourceCulture);
            }
        }
        
        public static string DTR_NotReady_Transfer {
            get {
                return ResourceManager.GetString("DTR_NotReady_Transfer", resourceCulture);
            }
        }
        
        public static string DTR_NotSupport_MP3 {
            get {
                return ResourceManager.GetString("DTR_NotSupport_MP3", resourceCulture);
            }
        }
        
        public static string DTR_REGISTER_FAILED {
            get {
                return ResourceManager.GetString("DTR_REGISTER_FAILED", resourceCulture);
            }
        }
        
        public static string DTR_REGISTER_TITLE {
            get {
                return ResourceManager.GetString("DTR_REGISTER_TITLE", resourceCulture);
            }
        }
        
        public static string DTR_TRANSFER_CANCEL {
            get {
                return ResourceManager.GetString("DTR_TRANSFER_CANCEL", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_Cancel_Msg {
            get {
                return ResourceManager.GetString("DTR_Transfer_Cancel_Msg", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_Cannot_Msg {
            get {
                return ResourceManager.GetString("DTR_Transfer_Cannot_Msg", resourceCulture);
            }
        }
        
        public static string DTR_TRANSFER_COMPLETE {
            get {
                return ResourceManager.GetString("DTR_TRANSFER_COMPLETE", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_Complete_Msg {
            get {
                return ResourceManager.GetString("DTR_Transfer_Complete_Msg", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_Error_Msg {
            get {
                return ResourceManager.GetString("DTR_Transfer_Error_Msg", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_ETC {
            get {
                return ResourceManager.GetString("DTR_Transfer_ETC", resourceCulture);
            }
        }
        
        public static string DTR_TRANSFER_EXTERNAL {
            get {
                return ResourceManager.GetString("DTR_TRANSFER_EXTERNAL", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_Failed {
            get {
                return ResourceManager.GetString("DTR_Transfer_Failed", resourceCulture);
            }
        }
        
        public static string DTR_TRANSFER_INTERNAL {
            get {
                return ResourceManager.GetString("DTR_TRANSFER_INTERNAL", resourceCulture);
            }
        }
        
        public static string DTR_TRANSFER_INTERRUPT {
            get {
                return ResourceManager.GetString("DTR_TRANSFER_INTERRUPT", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_IsCancel {
            get {
                return ResourceManager.GetString("DTR_Transfer_IsCancel", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_IsCloseKies {
            get {
                return ResourceManager.GetString("DTR_Transfer_IsCloseKies", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_IsOverWrite {
            get {
                return ResourceManager.GetString("DTR_Transfer_IsOverWrite", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_Music {
            get {
                return ResourceManager.GetString("DTR_Transfer_Music", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_Not_Enough_Space {
            get {
                return ResourceManager.GetString("DTR_Transfer_Not_Enough_Space", resourceCulture);
            }
        }
        
        public static string DTR_TRANSFER_NOTENOUGHMEMEORY {
            get {
                return ResourceManager.GetString("DTR_TRANSFER_NOTENOUGHMEMEORY", resourceCulture);
            }
        }
        
        public static string DTR_TRANSFER_PATHNOTFOUND {
            get {
                return ResourceManager.GetString("DTR_TRANSFER_PATHNOTFOUND", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_Photo {
            get {
                return ResourceManager.GetString("DTR_Transfer_Photo", resourceCulture);
            }
        }
        
        public static string DTR_TRANSFER_PROTECTED {
            get {
                return ResourceManager.GetString("DTR_TRANSFER_PROTECTED", resourceCulture);
            }
        }
        
        public static string DTR_TRANSFER_RESULT {
            get {
                return ResourceManager.GetString("DTR_TRANSFER_RESULT", resourceCulture);
            }
        }
        
        public static string DTR_TRANSFER_RESULT2 {
            get {
                return ResourceManager.GetString("DTR_TRANSFER_RESULT2", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_Retry {
            get {
                return ResourceManager.GetString("DTR_Transfer_Retry", resourceCulture);
            }
        }
        
        public static string DTR_Transfer_Video {
            get {
                return ResourceManager.GetString("DTR_Transfer_Video", resourceCulture);
            }
        }
        
        public static string DTR_TRANSFER_WAITTING {
            get {
                return ResourceManager.GetString("DTR_TRANSFER_WAITTING", resourceCulture);
            }
        }
        
        public static string DTR_UPLOAD_TO_PC {
            get {
                return ResourceManager.GetString("DTR_UPLOAD_TO_PC", resourceCulture);
            }
        }
        
        public static string DWS_MSG_NOTSUPPORT_BT {
            get {
                return ResourceManager.GetString("DWS_MSG_NOTSUPPORT_BT", resourceCulture);
            }
        }
        
        public static string EMS_MainTitle {
            get {
                return ResourceManager.GetString("EMS_MainTitle", resourceCulture);
            }
        }
        
        public static string EMS_MainWnd_Open {
            get {
                return ResourceManager.GetString("EMS_MainWnd_Open", resourceCulture);
            }
        }
        
        public static string EMS_MainWnd_WidgetInfo {
            get {
                return ResourceManager.GetString("EMS_MainWnd_WidgetInfo", resourceCulture);
            }
        }
        
        public static string ESY_BNR_BackupCancel {
            get {
                return ResourceManager.GetString("ESY_BNR_BackupCancel", resourceCulture);
            }
        }
        
        public static string ESY_BNR_BackupComplete1 {
            get {
                return ResourceManager.GetString("ESY_BNR_BackupComplete1", resourceCulture);
            }
        }
        
        public static string ESY_BNR_BackupComplete2 {
            get {
                return ResourceManager.GetString("ESY_BNR_BackupComplete2", resourceCulture);
            }
        }
        
        public static string ESY_BNR_BackupData {
            get {
                return ResourceManager.GetString("ESY_BNR_BackupData", resourceCulture);
            }
        }
        
        public static string ESY_BNR_BackupRequest_1 {
            get {
                return ResourceManager.GetString("ESY_BNR_BackupRequest_1", resourceCulture);
            }
        }
        
        public static string ESY_BNR_BackupRequest_2 {
            get {
                return ResourceManager.GetString("ESY_BNR_BackupRequest_2", resourceCulture);
            }
        }
        
        public static string ESY_BNR_BackupSelectData {
            get {
                return ResourceManager.GetString("ESY_BNR_BackupSelectData", resourceCulture);
            }
        }
        
        public static string ESY_BNR_RestoreCancel {
            get {
                return ResourceManager.GetString("ESY_BNR_RestoreCancel", resourceCulture);
            }
        }
        
        public static string ESY_BNR_RestoreComplete1 {
            get {
                return ResourceManager.GetString("ESY_BNR_RestoreComplete1", resourceCulture);
            }
        }
        
        public static string ESY_BNR_RestoreComplete2 {
            get {
                return ResourceManager.GetString("ESY_BNR_RestoreComplete2", resourceCulture);
            }
        }
        
        public static string ESY_BNR_RestoreData {
            get {
                return ResourceManager.GetString("ESY_BNR_RestoreData", resourceCulture);
            }
        }
        
        public static string ESY_BNR_RestoreReboot_1 {
            get {
                return ResourceManager.GetString("ESY_BNR_RestoreReboot_1", resourceCulture);
            }
        }
        
        public static string ESY_BNR_RestoreReboot_2 {
            get {
                return ResourceManager.GetString("ESY_BNR_RestoreReboot_2", resourceCulture);
            }
        }
        
        public static string ESY_BNR_RestoreReboot_3 {
            get {
                return ResourceManager.GetString("ESY_BNR_RestoreReboot_3", resourceCulture);
            }
        }
        
        public static string ESY_BNR_RestoreRequest_1 {
            get {
                return ResourceManager.GetString("ESY_BNR_RestoreRequest_1", resourceCulture);
            }
        }
        
        public static string ESY_BNR_RestoreSelectData {
            get {
                return ResourceManager.GetString("ESY_BNR_RestoreSelectData", resourceCulture);
            }
        }
        
        public static string ESY_Button_Des {
            get {
                return ResourceManager.GetString("ESY_Button_Des", resourceCulture);
            }
        }
        
        public static string ESY_Contents_CancelSave {
            get {
                return ResourceManager.GetString("ESY_Contents_CancelSave", resourceCulture);
            }
        }
        
        public static string ESY_Contents_MusicResult {
            get {
                return ResourceManager.GetString("ESY_Contents_MusicResult", resourceCulture);
            }
        }
        
        public static string ESY_Contents_PhotoResult {
            get {
                return ResourceManager.GetString("ESY_Contents_PhotoResult", resourceCulture);
            }
        }
        
        public static string ESY_Contents_Request_1 {
            get {
                return ResourceManager.GetString("ESY_Contents_Request_1", resourceCulture);
            }
        }
        
        public static string ESY_Contents_SaveToPC {
            get {
                return ResourceManager.GetString("ESY_Contents_SaveToPC", resourceCulture);
            }
        }
        
        public static string ESY_Contents_VideoResult {
            get {
                return ResourceManager.GetString("ESY_Contents_VideoResult", resourceCulture);
            }
        }
        
        public static string ESY_DeleteDeviceFile {
            get {
                return ResourceManager.GetString("ESY_DeleteDeviceFile", resourceCulture);
            }
        }
        
        public static string ESY_DisconnectMessage {
            get {
                return ResourceManager.GetString("ESY_DisconnectMessage", resourceCulture);
            }
        }
        
        public static string ESY_GoSync {
            get {
                return ResourceManager.GetString("ESY_GoSync", resourceCulture);
            }
        }
        
        public static string ESY_Guidance_Des_1 {
            get {
                return ResourceManager.GetString("ESY_Guidance_Des_1", resourceCulture);
            }
        }
        
        public static string ESY_Guidance_Des_3 {
            get {
                return ResourceManager.GetString("ESY_Guidance_Des_3", resourceCulture);
            }
        }
        
        public static string ESY_LocationForSave {
            get {
                return ResourceManager.GetString("ESY_LocationForSave", resourceCulture);
            }
        }
        
        public static string ESY_MessageUnsupportedConnectionMode {
            get {
                return ResourceManager.GetString("ESY_MessageUnsupportedConnectionMode", resourceCulture);
            }
        }
        
        public static string ESY_MTPSync_Allmusic {
            get {
                return ResourceManager.GetString("ESY_MTPSync_Allmusic", resourceCulture);
            }
        }
        
        public static string ESY_MTPSync_Cancel {
            get {
                return ResourceManager.GetString("ESY_MTPSync_Cancel", resourceCulture);
            }
        }
        
        public static string ESY_MTPSync_ErrorDrive {
            get {
                return ResourceManager.GetString("ESY_MTPSync_ErrorDrive", resourceCulture);
            }
        }
        
        public static string ESY_MTPSync_Pairing {
            get {
                return ResourceManager.GetString("ESY_MTPSync_Pairing", resourceCulture);
            }
        }
        
        public static string ESY_MTPSync_PCStudio {
            get {
                return ResourceManager.GetString("ESY_MTPSync_PCStudio", resourceCulture);
            }
        }
        
        public static string ESY_MTPSync_Processing_1 {
            get {
                return ResourceManager.GetString("ESY_MTPSync_Processing_1", resourceCulture);
            }
        }
        
        public static string ESY_MTPSync_Processing_2 {
            get {
                return ResourceManager.GetString("ESY_MTPSync_Processing_2", resourceCulture);
            }
        }
        
        public static string ESY_MTPSync_Processing_3 {
            get {
                return ResourceManager.GetString("ESY_MTPSync_Processing_3", resourceCulture);
            }
        }
        
        public static string ESY_MTPSync_Processing_4 {
            get {
                return ResourceManager.GetString("ESY_MTPSync_Processing_4", resourceCulture);
            }
        }
        
        public static string ESY_MTPSync_RetryConnect {
            get {
                return ResourceManager.GetString("ESY_MTPSync_RetryConnect", resourceCulture);
            }
        }
        
        public static string ESY_MTPSync_SaveNewFile {
            get {
                return ResourceManager.GetString("ESY_MTPSync_SaveNewFile", resourceCulture);
            }
        }
        
        public static string ESY_MTPSync_SelectMusic {
            get {
                return ResourceManager.GetString("ESY_MTPSync_SelectMusic", resourceCulture);
            }
        }
        
        public static string ESY_MultiMedia {
            get {
                return ResourceManager.GetString("ESY_MultiMedia", resourceCulture);
            }
        }
        
        public static string ESY_OutlookSync_ContactSync {
            get {
                return ResourceManager.GetString("ESY_OutlookSync_ContactSync", resourceCulture);
            }
        }
        
        public static string ESY_OutlookSync_FieldInfo {
            get {
                return ResourceManager.GetString("ESY_OutlookSync_FieldInfo", resourceCulture);
            }
        }
        
        public static string ESY_OutlookSync_Progress {
            get {
                return ResourceManager.GetString("ESY_OutlookSync_Progress", resourceCulture);
            }
        }
        
        public static string ESY_OutlookSync_Request {
            get {
                return ResourceManager.GetString("ESY_OutlookSync_Request", resourceCulture);
            }
        }
        
        public static string ESY_OutlookSync_RequestSchedule {
            get {
                return ResourceManager.GetString("ESY_OutlookSync_RequestSchedule", resourceCulture);
            }
        }
        
        public static string ESY_OutlookSync_ScheduleSync {
            get {
                return ResourceManager.GetString("ESY_OutlookSync_ScheduleSync", resourceCulture);
            }
        }
        
        public static string ESY_OutlookSync_Syncronize {
            get {
                return ResourceManager.GetString("ESY_OutlookSync_Syncronize", resourceCulture);
            }
        }
        
        public static string ESY_OutlookSync_UpdateInfo {
            get {
                return ResourceManager.GetString("ESY_OutlookSync_UpdateInfo", resourceCulture);
            }
        }
        
        public static string ESY_OutlookSyncChoiceItems {
            get {
                return ResourceManager.GetString("ESY_OutlookSyncChoiceItems", resourceCulture);
            }
        }
        
        public static string ESY_OverlappingFileMsg1 {
            get {
                return ResourceManager.GetString("ESY_OverlappingFileMsg1", resourceCulture);
            }
        }
        
        public static string ESY_OverlappingFileMsg2 {
            get {
                return ResourceManager.GetString("ESY_OverlappingFileMsg2", resourceCulture);
            }
        }
        
        public static string ESY_OverlappingFileName {
            get {
                return ResourceManager.GetString("ESY_OverlappingFileName", resourceCulture);
            }
        }
        
        public static string ESY_PIMS_GuideText_0 {
            get {
                return ResourceManager.GetString("ESY_PIMS_GuideText_0", resourceCulture);
            }
        }
        
        public static string ESY_PwdMsg1 {
            get {
                return ResourceManager.GetString("ESY_PwdMsg1", resourceCulture);
            }
        }
        
        public static string ESY_RecconectPcManagerMode {
            get {
                return ResourceManager.GetString("ESY_RecconectPcManagerMode", resourceCulture);
            }
        }
        
        public static string ESY_RecconectPcStudioMode {
            get {
                return ResourceManager.GetString("ESY_RecconectPcStudioMode", resourceCulture);
            }
        }
        
        public static string ESY_RecconectQuavilorKiesMode {
            get {
                return ResourceManager.GetString("ESY_RecconectQuavilorKiesMode", resourceCulture);
            }
        }
        
        public static string ESY_ResetOutlookSyncMsg1 {
            get {
                return ResourceManager.GetString("ESY_ResetOutlookSyncMsg1", resourceCulture);
            }
        }
        
        public static string ESY_ResetOutlookSyncMsg2 {
            get {
                return ResourceManager.GetString("ESY_ResetOutlookSyncMsg2", resourceCulture);
            }
        }
        
        public static string ESY_ResetOutlookSyncMsg3 {
            get {
                return ResourceManager.GetString("ESY_ResetOutlookSyncMsg3", resourceCulture);
            }
        }
        
        public static string ESY_ResetOutlookSyncMsg4 {
            get {
                return ResourceManager.GetString("ESY_ResetOutlookSyncMsg4", resourceCulture);
            }
        }
        
        public static string ESY_ResetSync {
            get {
                return ResourceManager.GetString("ESY_ResetSync", resourceCulture);
            }
        }
        
        public static string ESY_Title_AllData {
            get {
                return ResourceManager.GetString("ESY_Title_AllData", resourceCulture);
            }
        }
        
        public static string ESY_Title_OutlookSync {
            get {
                return ResourceManager.GetString("ESY_Title_OutlookSync", resourceCulture);
            }
        }
        
        public static string ESY_Title_SaveToPC {
            get {
                return ResourceManager.GetString("ESY_Title_SaveToPC", resourceCulture);
            }
        }
        
        public static string ESY_Title_Sync {
            get {
                return ResourceManager.GetString("ESY_Title_Sync", resourceCulture);
            }
        }
        
        public static string FWD_MSG_ERROR_DL {
            get {
                return ResourceManager.GetString("FWD_MSG_ERROR_DL", resourceCulture);
            }
        }
        
        public static string FWD_MSG_ERROR_NOTSUPPLYDEVICE {
            get {
                return ResourceManager.GetString("FWD_MSG_ERROR_NOTSUPPLYDEVICE", resourceCulture);
            }
        }
        
        public static string FWU_Agree_information {
            get {
                return ResourceManager.GetString("FWU_Agree_information", resourceCulture);
            }
        }
        
        public static string FWU_Agree_what_information1 {
            get {
                return ResourceManager.GetString("FWU_Agree_what_information1", resourceCulture);
            }
        }
        
        public static string FWU_Agree_what_information2 {
            get {
                return ResourceManager.GetString("FWU_Agree_what_information2", resourceCulture);
            }
        }
        
        public static string FWU_AutoExcute {
            get {
                return ResourceManager.GetString("FWU_AutoExcute", resourceCulture);
            }
        }
        
        public static string FWU_BackupNotice {
            get {
                return ResourceManager.GetString("FWU_BackupNotice", resourceCulture);
            }
        }
        
        public static string FWU_BinaryDecrypting {
            get {
                return ResourceManager.GetString("FWU_BinaryDecrypting", resourceCulture);
            }
        }
        
        public static string FWU_BinaryDownloading {
            get {
                return ResourceManager.GetString("FWU_BinaryDownloading", resourceCulture);
            }
        }
        
        public static string FWU_BinaryFileUncompressing {
            get {
                return ResourceManager.GetString("FWU_BinaryFileUncompressing", resourceCulture);
            }
        }
        
        public static string FWU_Button_Backup {
            get {
                return ResourceManager.GetString("FWU_Button_Backup", resourceCulture);
            }
        }
        
        public static string FWU_Caution {
            get {
                return ResourceManager.GetString("FWU_Caution", resourceCulture);
            }
        }
        
        public static string FWU_Caution_Backup_Guide {
            get {
                return ResourceManager.GetString("FWU_Caution_Backup_Guide", resourceCulture);
            }
        }
        
        public static string FWU_Caution_CheckSum_Error {
            get {
                return ResourceManager.GetString("FWU_Caution_CheckSum_Error", resourceCulture);
            }
        }
        
        public static string FWU_Caution_DataBackup {
            get {
                return ResourceManager.GetString("FWU_Caution_DataBackup", resourceCulture);
            }
        }
        
        public static string FWU_Caution_Desc1 {
            get {
                return ResourceManager.GetString("FWU_Caution_Desc1", resourceCulture);
            }
        }
        
        public static string FWU_Caution_Desc2 {
            get {
                return ResourceManager.GetString("FWU_Caution_Desc2", resourceCulture);
            }
        }
        
        public static string FWU_Caution_Desc3 {
            get {
                return ResourceManager.GetString("FWU_Caution_Desc3", resourceCulture);
            }
        }
        
        public static string FWU_Caution_Desc4 {
            get {
                return ResourceManager.GetString("FWU_Caution_Desc4", resourceCulture);
            }
        }
        
        public static string FWU_Caution_DeviceConnect_Desc1 {
            get {
                return ResourceManager.GetString("FWU_Caution_DeviceConnect_Desc1", resourceCulture);
            }
        }
        
        public static string FWU_Caution_DeviceConnect_Desc2 {
            get {
                return ResourceManager.GetString("FWU_Caution_DeviceConnect_Desc2", resourceCulture);
            }
        }
        
        public static string FWU_Caution_End_Widgets {
            get {
                return ResourceManager.GetString("FWU_Caution_End_Widgets", resourceCulture);
            }
        }
        
        public static string FWU_Caution_Fail {
            get {
                return ResourceManager.GetString("FWU_Caution_Fail", resourceCulture);
            }
        }
        
        public static string FWU_Caution_Fail_To_Retry {
            get {
                return ResourceManager.GetString("FWU_Caution_Fail_To_Retry", resourceCulture);
            }
        }
        
        public static string FWU_Caution_Latest_Version {
            get {
                return ResourceManager.GetString("FWU_Caution_Latest_Version", resourceCulture);
            }
        }
        
        public static string FWU_Caution_MP3_Desc1 {
            get {
                return ResourceManager.GetString("FWU_Caution_MP3_Desc1", resourceCulture);
            }
        }
        
        public static string FWU_Caution_MP3_Desc2 {
            get {
                return ResourceManager.GetString("FWU_Caution_MP3_Desc2", resourceCulture);
            }
        }
        
        public static string FWU_Caution_MP3_Desc3 {
            get {
                return ResourceManager.GetString("FWU_Caution_MP3_Desc3", resourceCulture);
            }
        }
        
        public static string FWU_Caution_MP3_Desc4 {
            get {
                return ResourceManager.GetString("FWU_Caution_MP3_Desc4", resourceCulture);
            }
        }
        
        public static string FWU_Caution_No_Connection_Err {
            get {
                return ResourceManager.GetString("FWU_Caution_No_Connection_Err", resourceCulture);
            }
        }
        
        public static string FWU_Caution_Not_Enough_DiskSpace {
            get {
                return ResourceManager.GetString("FWU_Caution_Not_Enough_DiskSpace", resourceCulture);
            }
        }
        
        public static string FWU_Caution_Only_Connect_Device {
            get {
                return ResourceManager.GetString("FWU_Caution_Only_Connect_Device", resourceCulture);
            }
        }
        
        public static string FWU_Caution_OtherWidget_Execute {
            get {
                return ResourceManager.GetString("FWU_Caution_OtherWidget_Execute", resourceCulture);
            }
        }
        
        public static string FWU_Caution_PFS1 {
            get {
                return ResourceManager.GetString("FWU_Caution_PFS1", resourceCulture);
            }
        }
        
        public static string FWU_Caution_PFS2 {
            get {
                return ResourceManager.GetString("FWU_Caution_PFS2", resourceCulture);
            }
        }
        
        public static string FWU_Caution_PFS3 {
            get {
                return ResourceManager.GetString("FWU_Caution_PFS3", resourceCulture);
            }
        }
        
        public static string FWU_Caution_PFS4 {
            get {
                return ResourceManager.GetString("FWU_Caution_PFS4", resourceCulture);
            }
        }
        
        public static string FWU_Caution_Phonebook_Backup {
            get {
                return ResourceManager.GetString("FWU_Caution_Phonebook_Backup", resourceCulture);
            }
        }
        
        public static string FWU_Caution_Phonebook_Restore {
            get {
                return ResourceManager.GetString("FWU_Caution_Phonebook_Restore", resourceCulture);
            }
        }
        
        public static string FWU_Caution_SDCard {
            get {
                return ResourceManager.GetString("FWU_Caution_SDCard", resourceCulture);
            }
        }
        
        public static string FWU_CloseFirmwareUpdate {
            get {
                return ResourceManager.GetString("FWU_CloseFirmwareUpdate", resourceCulture);
            }
        }
        
        public static string FWU_CloseFirmwareUpdateForUAC {
            get {
                return ResourceManager.GetString("FWU_CloseFirmwareUpdateForUAC", resourceCulture);
            }
        }
        
        public static string FWU_Complete_Desc_For_Korea {
            get {
                return ResourceManager.GetString("FWU_Complete_Desc_For_Korea", resourceCulture);
            }
        }
        
        public static string FWU_Complete_Desc1 {
            get {
                return ResourceManager.GetString("FWU_Complete_Desc1", resourceCulture);
            }
        }
        
        public static string FWU_Complete_Desc2 {
            get {
                return ResourceManager.GetString("FWU_Complete_Desc2", resourceCulture);
            }
        }
        
        public static string FWU_Complete_Desc3 {
            get {
                return ResourceManager.GetString("FWU_Complete_Desc3", resourceCulture);
            }
        }
        
        public static string FWU_Complete_Desc4 {
            get {
                return ResourceManager.GetString("FWU_Complete_Desc4", resourceCulture);
            }
        }
        
        public static string FWU_Complete_Mp3_Desc2 {
            get {
                return ResourceManager.GetString("FWU_Complete_Mp3_Desc2", resourceCulture);
            }
        }
        
        public static string FWU_Complete_Mp3_Desc3 {
            get {
                return ResourceManager.GetString("FWU_Complete_Mp3_Desc3", resourceCulture);
            }
        }
        
        public static string FWU_CompleteContinueDesc {
            get {
                return ResourceManager.GetString("FWU_CompleteContinueDesc", resourceCulture);
            }
        }
        
        public static string FWU_Confirm {
            get {
                return ResourceManager.GetString("FWU_Confirm", resourceCulture);
            }
        }
        
        public static string FWU_ConnectDevice {
            get {
                return ResourceManager.GetString("FWU_ConnectDevice", resourceCulture);
            }
        }
        
        public static string FWU_ContinueDesc {
            get {
                return ResourceManager.GetString("FWU_ContinueDesc", resourceCulture);
            }
        }
        
        public static string FWU_Current_Version {
            get {
                return ResourceManager.GetString("FWU_Current_Version", resourceCulture);
            }
        }
        
        public static string FWU_Description {
            get {
                return ResourceManager.GetString("FWU_Description", resourceCulture);
            }
        }
        
        public static string FWU_DeviceList {
            get {
                return ResourceManager.GetString("FWU_DeviceList", resourceCulture);
            }
        }
        
        public static string FWU_Download_Desc1 {
            get {
                return ResourceManager.GetString("FWU_Download_Desc1", resourceCulture);
            }
        }
        
        public static string FWU_Download_Desc2 {
            get {
                return ResourceManager.GetString("FWU_Download_Desc2", resourceCulture);
            }
        }
        
        public static string FWU_Emergency_Notification {
            get {
                return ResourceManager.GetString("FWU_Emergency_Notification", resourceCulture);
            }
        }
        
        public static string FWU_EmergencyKeyStirngForBrooklyn {
            get {
                return ResourceManager.GetString("FWU_EmergencyKeyStirngForBrooklyn", resourceCulture);
            }
        }
        
        public static string FWU_EmergencyKeyStirngForDownNine {
            get {
                return ResourceManager.GetString("FWU_EmergencyKeyStirngForDownNine", resourceCulture);
            }
        }
        
        public static string FWU_EmergencyKeyStirngForDU {
            get {
                return ResourceManager.GetString("FWU_EmergencyKeyStirngForDU", resourceCulture);
            }
        }
        
        public static string FWU_EmergencyKeyStirngForHome {
            get {
                return ResourceManager.GetString("FWU_EmergencyKeyStirngForHome", resourceCulture);
            }
        }
        
        public static string FWU_EmergencyKeyStirngForHomeTwoButton {
            get {
                return ResourceManager.GetString("FWU_EmergencyKeyStirngForHomeTwoButton", resourceCulture);
            }
        }
        
        public static string FWU_EmergencyKeyStirngForPowerOnly {
            get {
                return ResourceManager.GetString("FWU_EmergencyKeyStirngForPowerOnly", resourceCulture);
            }
        }
        
        public static string FWU_EmergencyKeyStirngForSaturn {
            get {
                return ResourceManager.GetString("FWU_EmergencyKeyStirngForSaturn", resourceCulture);
            }
        }
        
        public static string FWU_EmergencyKeyStirngForTwoButton {
            get {
                return ResourceManager.GetString("FWU_EmergencyKeyStirngForTwoButton", resourceCulture);
            }
        }
        
        public static string FWU_EmergencyKeyStringForDownHoldCable {
            get {
                return ResourceManager.GetString("FWU_EmergencyKeyStringForDownHoldCable", resourceCulture);
            }
        }
        
        public static string FWU_EmergencyKeyStringForUpDownPWROff {
            get {
                return ResourceManager.GetString("FWU_EmergencyKeyStringForUpDownPWROff", resourceCulture);
            }
        }
        
        public static string FWU_EmergencyKeyStringForUpHomePWR {
            get {
                return ResourceManager.GetString("FWU_EmergencyKeyStringForUpHomePWR", resourceCulture);
            }
        }
        
        public static string FWU_FirmwareVersion {
            get {
                return ResourceManager.GetString("FWU_FirmwareVersion", resourceCulture);
            }
        }
        
        public static string FWU_Info {
            get {
                return ResourceManager.GetString("FWU_Info", resourceCulture);
            }
        }
        
        public static string FWU_Later_accepted {
            get {
                return ResourceManager.GetString("FWU_Later_accepted", resourceCulture);
            }
        }
        
        public static string FWU_Latest_Version {
            get {
                return ResourceManager.GetString("FWU_Latest_Version", resourceCulture);
            }
        }
        
        public static string FWU_Model {
            get {
                return ResourceManager.GetString("FWU_Model", resourceCulture);
            }
        }
        
        public static string FWU_NO {
            get {
                return ResourceManager.GetString("FWU_NO", resourceCulture);
            }
        }
        
        public static string FWU_NoConnectedDevice {
            get {
                return ResourceManager.GetString("FWU_NoConnectedDevice", resourceCulture);
            }
        }
        
        public static string FWU_NonUpgradeVersion {
            get {
                return ResourceManager.GetString("FWU_NonUpgradeVersion", resourceCulture);
            }
        }
        
        public static string FWU_NoRecoveryDevice {
            get {
                return ResourceManager.GetString("FWU_NoRecoveryDevice", resourceCulture);
            }
        }
    }
}
