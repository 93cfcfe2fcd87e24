namespace CalleVex.Common.Resources {
    public partial class Res {

        public static string PHB_RegisterCategory_TT1 {
            get {
                return ResourceManager.GetString("PHB_RegisterCategory_TT1", resourceCulture);
            }
        }
        
        public static string PHB_RegisterPhoto {
            get {
                return ResourceManager.GetString("PHB_RegisterPhoto", resourceCulture);
            }
        }
        
        public static string PHB_RegisterPhoto_TT1 {
            get {
                return ResourceManager.GetString("PHB_RegisterPhoto_TT1", resourceCulture);
            }
        }
        
        public static string PHB_RegisterShortcut {
            get {
                return ResourceManager.GetString("PHB_RegisterShortcut", resourceCulture);
            }
        }
        
        public static string PHB_RegisterShortcut_TT1 {
            get {
                return ResourceManager.GetString("PHB_RegisterShortcut_TT1", resourceCulture);
            }
        }
        
        public static string PHB_RegisterWrongImageFormat {
            get {
                return ResourceManager.GetString("PHB_RegisterWrongImageFormat", resourceCulture);
            }
        }
        
        public static string PHB_ReleaseConnectionNSaveData {
            get {
                return ResourceManager.GetString("PHB_ReleaseConnectionNSaveData", resourceCulture);
            }
        }
        
        public static string PHB_ReleaseDeviceAlert {
            get {
                return ResourceManager.GetString("PHB_ReleaseDeviceAlert", resourceCulture);
            }
        }
        
        public static string PHB_ReleasePassword {
            get {
                return ResourceManager.GetString("PHB_ReleasePassword", resourceCulture);
            }
        }

        public static string PHB_ReleasePasswordTitle {
            get {
                return ResourceManager.GetString("PHB_ReleasePasswordTitle", resourceCulture);
            }
        }
        
        public static string PHB_RenameGroup {
            get {
                return ResourceManager.GetString("PHB_RenameGroup", resourceCulture);
            }
        }

        public static string PHB_SaveAsFile {
            get {
                return ResourceManager.GetString("PHB_SaveAsFile", resourceCulture);
            }
        }
        
        public static string PHB_SaveAsFile_TT1 {
            get {
                return ResourceManager.GetString("PHB_SaveAsFile_TT1", resourceCulture);
            }
        }
        
        public static string PHB_SaveAsFile_TT2 {
            get {
                return ResourceManager.GetString("PHB_SaveAsFile_TT2", resourceCulture);
            }
        }
        
        public static string PHB_SaveFile_SaveSelected {
            get {
                return ResourceManager.GetString("PHB_SaveFile_SaveSelected", resourceCulture);
            }
        }

        public static string PHB_SaveModifiedPhonebook {
            get {
                return ResourceManager.GetString("PHB_SaveModifiedPhonebook", resourceCulture);
            }
        }
        
        public static string PHB_SearchCancel {
            get {
                return ResourceManager.GetString("PHB_SearchCancel", resourceCulture);
            }
        }
        
        public static string PHB_SearchPhonebook {
            get {
                return ResourceManager.GetString("PHB_SearchPhonebook", resourceCulture);
            }
        }
        
        public static string PHB_SearchPhonebook_TT1 {
            get {
                return ResourceManager.GetString("PHB_SearchPhonebook_TT1", resourceCulture);
            }
        }
        
        public static string PHB_SearchPhonebook_TT2 {
            get {
                return ResourceManager.GetString("PHB_SearchPhonebook_TT2", resourceCulture);
            }
        }
        
        public static string PHB_SelectedMemberCount {
            get {
                return ResourceManager.GetString("PHB_SelectedMemberCount", resourceCulture);
            }
        }
        
        public static string PHB_SelectMobileForTransfer {
            get {
                return ResourceManager.GetString("PHB_SelectMobileForTransfer", resourceCulture);
            }
        }
        
        public static string PHB_SelectOtherManufacturer {
            get {
                return ResourceManager.GetString("PHB_SelectOtherManufacturer", resourceCulture);
            }
        }
        
        public static string PHB_SelectOtherMobile {
            get {
                return ResourceManager.GetString("PHB_SelectOtherMobile", resourceCulture);
            }
        }
        
        public static string PHB_SelectSyncAccount {
            get {
                return ResourceManager.GetString("PHB_SelectSyncAccount", resourceCulture);
            }
        }

        public static string PHB_SelectSyncAccountMessage {
            get {
                return ResourceManager.GetString("PHB_SelectSyncAccountMessage", resourceCulture);
            }
        }
        
        public static string PHB_SelectTargetSync {
            get {
                return ResourceManager.GetString("PHB_SelectTargetSync", resourceCulture);
            }
        }

        public static string PHB_Set_Shortcut_No {
            get {
                return ResourceManager.GetString("PHB_Set_Shortcut_No", resourceCulture);
            }
        }
        
        public static string PHB_SET_SHORTCUT_NUMBER {
            get {
                return ResourceManager.GetString("PHB_SET_SHORTCUT_NUMBER", resourceCulture);
            }
        }
        
        public static string PHB_SetDuplicate {
            get {
                return ResourceManager.GetString("PHB_SetDuplicate", resourceCulture);
            }
        }
        
        public static string PHB_SetDuplicate_TT1 {
            get {
                return ResourceManager.GetString("PHB_SetDuplicate_TT1", resourceCulture);
            }
        }
        
        public static string PHB_SetPassword {
            get {
                return ResourceManager.GetString("PHB_SetPassword", resourceCulture);
            }
        }
        
        public static string PHB_SetPassword_TT1 {
            get {
                return ResourceManager.GetString("PHB_SetPassword_TT1", resourceCulture);
            }
        }
        
        public static string PHB_SetPassword_TT2 {
            get {
                return ResourceManager.GetString("PHB_SetPassword_TT2", resourceCulture);
            }
        }
        
        public static string PHB_SMART_MERGE {
            get {
                return ResourceManager.GetString("PHB_SMART_MERGE", resourceCulture);
            }
        }

        public static string PHB_SOLAR_LUNAR {
            get {
                return ResourceManager.GetString("PHB_SOLAR_LUNAR", resourceCulture);
            }
        }
        
        public static string PHB_SORTING {
            get {
                return ResourceManager.GetString("PHB_SORTING", resourceCulture);
            }
        }
        
        public static string PHB_SortingByName {
            get {
                return ResourceManager.GetString("PHB_SortingByName", resourceCulture);
            }
        }
        
        public static string PHB_SRC_NAME {
            get {
                return ResourceManager.GetString("PHB_SRC_NAME", resourceCulture);
            }
        }
        
        public static string PHB_StoreFile {
            get {
                return ResourceManager.GetString("PHB_StoreFile", resourceCulture);
            }
        }
        
        public static string PHB_StoreFile_TT1 {
            get {
                return ResourceManager.GetString("PHB_StoreFile_TT1", resourceCulture);
            }
        }
        
        public static string PHB_SupportField_Infinite {
            get {
                return ResourceManager.GetString("PHB_SupportField_Infinite", resourceCulture);
            }
        }
        
        public static string PHB_SupportField_Letters {
            get {
                return ResourceManager.GetString("PHB_SupportField_Letters", resourceCulture);
            }
        }
        
        public static string PHB_SupportField_NotSupport {
            get {
                return ResourceManager.GetString("PHB_SupportField_NotSupport", resourceCulture);
            }
        }
        
        public static string PHB_SupportField_Support {
            get {
                return ResourceManager.GetString("PHB_SupportField_Support", resourceCulture);
            }
        }
        
        public static string PHB_SyncAccount {
            get {
                return ResourceManager.GetString("PHB_SyncAccount", resourceCulture);
            }
        }
        
        public static string PHB_SyncTarget {
            get {
                return ResourceManager.GetString("PHB_SyncTarget", resourceCulture);
            }
        }
        
        public static string PHB_Telephone {
            get {
                return ResourceManager.GetString("PHB_Telephone", resourceCulture);
            }
        }
        
        public static string PHB_TitleInserPassword {
            get {
                return ResourceManager.GetString("PHB_TitleInserPassword", resourceCulture);
            }
        }
        
        public static string PHB_TITLENAME {
            get {
                return ResourceManager.GetString("PHB_TITLENAME", resourceCulture);
            }
        }
        
        public static string PHB_TitlePasswordSetting {
            get {
                return ResourceManager.GetString("PHB_TitlePasswordSetting", resourceCulture);
            }
        }
        
        public static string PHB_TotalMemberCount {
            get {
                return ResourceManager.GetString("PHB_TotalMemberCount", resourceCulture);
            }
        }
        
        public static string PHB_Transfer {
            get {
                return ResourceManager.GetString("PHB_Transfer", resourceCulture);
            }
        }
        
        public static string PHB_TransferAllItems {
            get {
                return ResourceManager.GetString("PHB_TransferAllItems", resourceCulture);
            }
        }
        
        public static string PHB_TransferMobile {
            get {
                return ResourceManager.GetString("PHB_TransferMobile", resourceCulture);
            }
        }

        public static string PHB_TransferMobile1 {
            get {
                return ResourceManager.GetString("PHB_TransferMobile1", resourceCulture);
            }
        }
        
        public static string PHB_TransferMobile2 {
            get {
                return ResourceManager.GetString("PHB_TransferMobile2", resourceCulture);
            }
        }
        
        public static string PHB_TransferSelectedItems {
            get {
                return ResourceManager.GetString("PHB_TransferSelectedItems", resourceCulture);
            }
        }
        
        public static string PHB_TT_SavePC {
            get {
                return ResourceManager.GetString("PHB_TT_SavePC", resourceCulture);
            }
        }
        
        public static string PHB_TuneColumnSize {
            get {
                return ResourceManager.GetString("PHB_TuneColumnSize", resourceCulture);
            }
        }
        
        public static string PHB_TWO_NotAddling {
            get {
                return ResourceManager.GetString("PHB_TWO_NotAddling", resourceCulture);
            }
        }

        public static string PHB_TWO_PHONE_MODE {
            get {
                return ResourceManager.GetString("PHB_TWO_PHONE_MODE", resourceCulture);
            }
        }
        
        public static string PHB_Unit {
            get {
                return ResourceManager.GetString("PHB_Unit", resourceCulture);
            }
        }
        
        public static string PHB_ViewAllMode {
            get {
                return ResourceManager.GetString("PHB_ViewAllMode", resourceCulture);
            }
        }
        
        public static string PHB_ViewExcepImage {
            get {
                return ResourceManager.GetString("PHB_ViewExcepImage", resourceCulture);
            }
        }
        
        public static string PHB_ViewGroupMode {
            get {
                return ResourceManager.GetString("PHB_ViewGroupMode", resourceCulture);
            }
        }

        public static string PHB_ViewIncludingImage {
            get {
                return ResourceManager.GetString("PHB_ViewIncludingImage", resourceCulture);
            }
        }
        
        public static string PHB_ViewSortByGroup {
            get {
                return ResourceManager.GetString("PHB_ViewSortByGroup", resourceCulture);
            }
        }
        
        public static string PHB_ViewSortByName {
            get {
                return ResourceManager.GetString("PHB_ViewSortByName", resourceCulture);
            }
        }
        
        public static string PHB_VOICE_RECOGNITION {
            get {
                return ResourceManager.GetString("PHB_VOICE_RECOGNITION", resourceCulture);
            }
        }

        public static string PMS_MainDescription {
            get {
                return ResourceManager.GetString("PMS_MainDescription", resourceCulture);
            }
        }
        
        public static string PMS_Starting_Ending_class {
            get {
                return ResourceManager.GetString("PMS_Starting_Ending_class", resourceCulture);
            }
        }
        
        public static string QCK_Contents_Backup {
            get {
                return ResourceManager.GetString("QCK_Contents_Backup", resourceCulture);
            }
        }

        public static string QCK_Contents_Backup_Complete {
            get {
                return ResourceManager.GetString("QCK_Contents_Backup_Complete", resourceCulture);
            }
        }
        
        public static string QCK_Contents_Backup_Saving {
            get {
                return ResourceManager.GetString("QCK_Contents_Backup_Saving", resourceCulture);
            }
        }
        
        public static string QCK_Contents_Restore {
            get {
                return ResourceManager.GetString("QCK_Contents_Restore", resourceCulture);
            }
        }
        
        public static string QCK_Contents_Restore_Date {
            get {
                return ResourceManager.GetString("QCK_Contents_Restore_Date", resourceCulture);
            }
        }
        
        public static string QCK_Data_Backup {
            get {
                return ResourceManager.GetString("QCK_Data_Backup", resourceCulture);
            }
        }
        
        public static string QCK_Data_Restore {
            get {
                return ResourceManager.GetString("QCK_Data_Restore", resourceCulture);
            }
        }
        
        public static string QCK_Data_Restore_Complete {
            get {
                return ResourceManager.GetString("QCK_Data_Restore_Complete", resourceCulture);
            }
        }
        
        public static string QCK_Data_Restore_ing {
            get {
                return ResourceManager.GetString("QCK_Data_Restore_ing", resourceCulture);
            }
        }
        
        public static string QCK_Phone_All_Data {
            get {
                return ResourceManager.GetString("QCK_Phone_All_Data", resourceCulture);
            }
        }
        
        public static string QCK_Save_To_PC {
            get {
                return ResourceManager.GetString("QCK_Save_To_PC", resourceCulture);
            }
        }
        
        public static string QCK_Sync_Music_Picture {
            get {
                return ResourceManager.GetString("QCK_Sync_Music_Picture", resourceCulture);
            }
        }
        
        public static string QCK_Title_Backup {
            get {
                return ResourceManager.GetString("QCK_Title_Backup", resourceCulture);
            }
        }
        
        public static string RAS_ALLDEVICESCONNECTED {
            get {
                return ResourceManager.GetString("RAS_ALLDEVICESCONNECTED", resourceCulture);
            }
        }
        
        public static string RAS_AUTHACK {
            get {
                return ResourceManager.GetString("RAS_AUTHACK", resourceCulture);
            }
        }
        
        public static string RAS_AUTHCALLBACK {
            get {
                return ResourceManager.GetString("RAS_AUTHCALLBACK", resourceCulture);
            }
        }
        
        public static string RAS_AUTHCHANGEPASSWORD {
            get {
                return ResourceManager.GetString("RAS_AUTHCHANGEPASSWORD", resourceCulture);
            }
        }
        
        public static string RAS_AUTHENTICATE {
            get {
                return ResourceManager.GetString("RAS_AUTHENTICATE", resourceCulture);
            }
        }
        
        public static string RAS_AUTHENTICATED {
            get {
                return ResourceManager.GetString("RAS_AUTHENTICATED", resourceCulture);
            }
        }
        
        public static string RAS_AUTHLINKSPEED {
            get {
                return ResourceManager.GetString("RAS_AUTHLINKSPEED", resourceCulture);
            }
        }
        
        public static string RAS_AUTHNOTIFY {
            get {
                return ResourceManager.GetString("RAS_AUTHNOTIFY", resourceCulture);
            }
        }
        
        public static string RAS_AUTHPROJECT {
            get {
                return ResourceManager.GetString("RAS_AUTHPROJECT", resourceCulture);
            }
        }
        
        public static string RAS_AUTHRETRY {
            get {
                return ResourceManager.GetString("RAS_AUTHRETRY", resourceCulture);
            }
        }
        
        public static string RAS_CALLBACKCOMLETE {
            get {
                return ResourceManager.GetString("RAS_CALLBACKCOMLETE", resourceCulture);
            }
        }
        
        public static string RAS_CALLBACKSETBYCALLER {
            get {
                return ResourceManager.GetString("RAS_CALLBACKSETBYCALLER", resourceCulture);
            }
        }
        
        public static string RAS_CONNECTDEVICE {
            get {
                return ResourceManager.GetString("RAS_CONNECTDEVICE", resourceCulture);
            }
        }
        
        public static string RAS_CONNECTED {
            get {
                return ResourceManager.GetString("RAS_CONNECTED", resourceCulture);
            }
        }
        
        public static string RAS_DEVICECONNECTED {
            get {
                return ResourceManager.GetString("RAS_DEVICECONNECTED", resourceCulture);
            }
        }
        
        public static string RAS_DISCONNECTED {
            get {
                return ResourceManager.GetString("RAS_DISCONNECTED", resourceCulture);
            }
        }

        public static string RAS_ERROR_OS {
            get {
                return ResourceManager.GetString("RAS_ERROR_OS", resourceCulture);
            }
        }
        
        public static string RAS_INTERACTIVE {
            get {
                return ResourceManager.GetString("RAS_INTERACTIVE", resourceCulture);
            }
        }
        
        public static string RAS_LOGONNETWORK {
            get {
                return ResourceManager.GetString("RAS_LOGONNETWORK", resourceCulture);
            }
        }
        
        public static string RAS_OPENPORT {
            get {
                return ResourceManager.GetString("RAS_OPENPORT", resourceCulture);
            }
        }
        
        public static string RAS_PASSWORD {
            get {
                return ResourceManager.GetString("RAS_PASSWORD", resourceCulture);
            }
        }
        
        public static string RAS_PHONECONNECTFAILED {
            get {
                return ResourceManager.GetString("RAS_PHONECONNECTFAILED", resourceCulture);
            }
        }
        
        public static string RAS_PHONECONNECTSUCCESS {
            get {
                return ResourceManager.GetString("RAS_PHONECONNECTSUCCESS", resourceCulture);
            }
        }
        
        public static string RAS_PHONEDISCONNECTED {
            get {
                return ResourceManager.GetString("RAS_PHONEDISCONNECTED", resourceCulture);
            }
        }
        
        public static string RAS_PORTOPENED {
            get {
                return ResourceManager.GetString("RAS_PORTOPENED", resourceCulture);
            }
        }
        
        public static string RAS_PREPAREFORCALLBACK {
            get {
                return ResourceManager.GetString("RAS_PREPAREFORCALLBACK", resourceCulture);
            }
        }
        
        public static string RAS_PROJECTED {
            get {
                return ResourceManager.GetString("RAS_PROJECTED", resourceCulture);
            }
        }
        
        public static string RAS_REAUTHENTICATE {
            get {
                return ResourceManager.GetString("RAS_REAUTHENTICATE", resourceCulture);
            }
        }
        
        public static string RAS_RETRYAUTHENTICATION {
            get {
                return ResourceManager.GetString("RAS_RETRYAUTHENTICATION", resourceCulture);
            }
        }
        
        public static string RAS_STARTAUTHENTICATION {
            get {
                return ResourceManager.GetString("RAS_STARTAUTHENTICATION", resourceCulture);
            }
        }
        
        public static string RAS_SUBENTRYCONNECTED {
            get {
                return ResourceManager.GetString("RAS_SUBENTRYCONNECTED", resourceCulture);
            }
        }
        
        public static string RAS_SUBENTRYDISCONNECTED {
            get {
                return ResourceManager.GetString("RAS_SUBENTRYDISCONNECTED", resourceCulture);
            }
        }
        
        public static string RAS_WAITFORCALLBACK {
            get {
                return ResourceManager.GetString("RAS_WAITFORCALLBACK", resourceCulture);
            }
        }
        
        public static string RAS_WAITFORMODEMRESET {
            get {
                return ResourceManager.GetString("RAS_WAITFORMODEMRESET", resourceCulture);
            }
        }
        
        public static string SBR_Attributes {
            get {
                return ResourceManager.GetString("SBR_Attributes", resourceCulture);
            }
        }
        
        public static string SBR_CreationTime {
            get {
                return ResourceManager.GetString("SBR_CreationTime", resourceCulture);
            }
        }

        public static string SBR_DeleteFile {
            get {
                return ResourceManager.GetString("SBR_DeleteFile", resourceCulture);
            }
        }
        
        public static string SBR_DeleteFiles {
            get {
                return ResourceManager.GetString("SBR_DeleteFiles", resourceCulture);
            }
        }
        
        public static string SBR_DeleteFolder {
            get {
                return ResourceManager.GetString("SBR_DeleteFolder", resourceCulture);
            }
        }
        
        public static string SBR_DelMsgBoxTitle {
            get {
                return ResourceManager.GetString("SBR_DelMsgBoxTitle", resourceCulture);
            }
        }
        
        public static string SBR_Desktop {
            get {
                return ResourceManager.GetString("SBR_Desktop", resourceCulture);
            }
        }
        
        public static string SBR_DriveInfo {
            get {
                return ResourceManager.GetString("SBR_DriveInfo", resourceCulture);
            }
        }

        public static string SBR_DriveName {
            get {
                return ResourceManager.GetString("SBR_DriveName", resourceCulture);
            }
        }
        
        public static string SBR_Extension {
            get {
                return ResourceManager.GetString("SBR_Extension", resourceCulture);
            }
        }
        
        public static string SBR_FileName {
            get {
                return ResourceManager.GetString("SBR_FileName", resourceCulture);
            }
        }
        
        public static string SBR_FilenameChangeAlert {
            get {
                return ResourceManager.GetString("SBR_FilenameChangeAlert", resourceCulture);
            }
        }
        
        public static string SBR_FileTransfering {
            get {
                return ResourceManager.GetString("SBR_FileTransfering", resourceCulture);
            }
        }
        
        public static string SBR_Folder {
            get {
                return ResourceManager.GetString("SBR_Folder", resourceCulture);
            }
        }
        
        public static string SBR_FolderrName {
            get {
                return ResourceManager.GetString("SBR_FolderrName", resourceCulture);
            }
        }
        
        public static string SBR_FolderString {
            get {
                return ResourceManager.GetString("SBR_FolderString", resourceCulture);
            }
        }
        
        public static string SBR_Hidden {
            get {
                return ResourceManager.GetString("SBR_Hidden", resourceCulture);
            }
        }
        
        public static string SBR_InvalidPathChar {
            get {
                return ResourceManager.GetString("SBR_InvalidPathChar", resourceCulture);
            }
        }
        
        public static string SBR_ItemsInfo {
            get {
                return ResourceManager.GetString("SBR_ItemsInfo", resourceCulture);
            }
        }
        
        public static string SBR_Last_AccessedTime {
            get {
                return ResourceManager.GetString("SBR_Last_AccessedTime", resourceCulture);
            }
        }

        public static string SBR_LastAccessTime {
            get {
                return ResourceManager.GetString("SBR_LastAccessTime", resourceCulture);
            }
        }
        
        public static string SBR_Location {
            get {
                return ResourceManager.GetString("SBR_Location", resourceCulture);
            }
        }
        
        public static string SBR_ModifiedTime {
            get {
                return ResourceManager.GetString("SBR_ModifiedTime", resourceCulture);
            }
        }
        
        public static string SBR_MyComputer {
            get {
                return ResourceManager.GetString("SBR_MyComputer", resourceCulture);
            }
        }
        
        public static string SBR_MyDocument {
            get {
                return ResourceManager.GetString("SBR_MyDocument", resourceCulture);
            }
        }
        
        public static string SBR_Name {
            get {
                return ResourceManager.GetString("SBR_Name", resourceCulture);
            }
        }
        
        public static string SBR_NewFolder {
            get {
                return ResourceManager.GetString("SBR_NewFolder", resourceCulture);
            }
        }
        
        public static string SBR_NewName {
            get {
                return ResourceManager.GetString("SBR_NewName", resourceCulture);
            }
        }
        
        public static string SBR_NotSupportedFile {
            get {
                return ResourceManager.GetString("SBR_NotSupportedFile", resourceCulture);
            }
        }

        public static string SBR_Property {
            get {
                return ResourceManager.GetString("SBR_Property", resourceCulture);
            }
        }
        
        public static string SBR_ReadOnly {
            get {
                return ResourceManager.GetString("SBR_ReadOnly", resourceCulture);
            }
        }
        
        public static string SBR_Refresh {
            get {
                return ResourceManager.GetString("SBR_Refresh", resourceCulture);
            }
        }
        
        public static string SBR_SameFileExist {
            get {
                return ResourceManager.GetString("SBR_SameFileExist", resourceCulture);
            }
        }
        
        public static string SBR_SelectAll {
            get {
                return ResourceManager.GetString("SBR_SelectAll", resourceCulture);
            }
        }
        
        public static string SBR_SelectedItemsInfo {
            get {
                return ResourceManager.GetString("SBR_SelectedItemsInfo", resourceCulture);
            }
        }
        
        public static string SBR_Size {
            get {
                return ResourceManager.GetString("SBR_Size", resourceCulture);
            }
        }
        
        public static string SBR_Tip_Backward {
            get {
                return ResourceManager.GetString("SBR_Tip_Backward", resourceCulture);
            }
        }
        
        public static string SBR_Tip_FolderView {
            get {
                return ResourceManager.GetString("SBR_Tip_FolderView", resourceCulture);
            }
        }

        public static string SBR_Tip_Forward {
            get {
                return ResourceManager.GetString("SBR_Tip_Forward", resourceCulture);
            }
        }
        
        public static string SBR_Tip_ListView {
            get {
                return ResourceManager.GetString("SBR_Tip_ListView", resourceCulture);
            }
        }
        
        public static string SBR_Tip_View {
            get {
                return ResourceManager.GetString("SBR_Tip_View", resourceCulture);
            }
        }

        public static string SBR_TT_Backward_1 {
            get {
                return ResourceManager.GetString("SBR_TT_Backward_1", resourceCulture);
            }
        }
        
        public static string SBR_TT_Backward_2 {
            get {
                return ResourceManager.GetString("SBR_TT_Backward_2", resourceCulture);
            }
        }
        
        public static string SBR_TT_DeviceProperty_1 {
            get {
                return ResourceManager.GetString("SBR_TT_DeviceProperty_1", resourceCulture);
            }
        }

        public static string SBR_TT_DeviceProperty_2 {
            get {
                return ResourceManager.GetString("SBR_TT_DeviceProperty_2", resourceCulture);
            }
        }
        
        public static string SBR_TT_DeviceProperty_3 {
            get {
                return ResourceManager.GetString("SBR_TT_DeviceProperty_3", resourceCulture);
            }
        }

        public static string SBR_TT_Forward_1 {
            get {
                return ResourceManager.GetString("SBR_TT_Forward_1", resourceCulture);
            }
        }
        
        public static string SBR_TT_Forward_2 {
            get {
                return ResourceManager.GetString("SBR_TT_Forward_2", resourceCulture);
            }
        }

        public static string SBR_TT_Header1 {
            get {
                return ResourceManager.GetString("SBR_TT_Header1", resourceCulture);
            }
        }
        
        public static string SBR_TT_Header2 {
            get {
                return ResourceManager.GetString("SBR_TT_Header2", resourceCulture);
            }
        }

        public static string SBR_TT_Header3 {
            get {
                return ResourceManager.GetString("SBR_TT_Header3", resourceCulture);
            }
        }
        
        public static string SBR_TT_Header4 {
            get {
                return ResourceManager.GetString("SBR_TT_Header4", resourceCulture);
            }
        }

        public static string SBR_TT_Header5 {
            get {
                return ResourceManager.GetString("SBR_TT_Header5", resourceCulture);
            }
        }
        
        public static string SBR_TT_Items_1 {
            get {
                return ResourceManager.GetString("SBR_TT_Items_1", resourceCulture);
            }
        }
        
        public static string SBR_TT_Items_2 {
            get {
                return ResourceManager.GetString("SBR_TT_Items_2", resourceCulture);
            }
        }

        public static string SBR_TT_MyComputerProperty_1 {
            get {
                return ResourceManager.GetString("SBR_TT_MyComputerProperty_1", resourceCulture);
            }
        }
        
        public static string SBR_TT_MyComputerProperty_2 {
            get {
                return ResourceManager.GetString("SBR_TT_MyComputerProperty_2", resourceCulture);
            }
        }
        
        public static string SBR_TT_MyComputerProperty_3 {
            get {
                return ResourceManager.GetString("SBR_TT_MyComputerProperty_3", resourceCulture);
            }
        }

        public static string SBR_TT_Storage_1 {
            get {
                return ResourceManager.GetString("SBR_TT_Storage_1", resourceCulture);
            }
        }
        
        public static string SBR_TT_Storage_2 {
            get {
                return ResourceManager.GetString("SBR_TT_Storage_2", resourceCulture);
            }
        }

        public static string SBR_TT_ViewSelect_1 {
            get {
                return ResourceManager.GetString("SBR_TT_ViewSelect_1", resourceCulture);
            }
        }
        
        public static string SBR_TT_ViewSelect_2 {
            get {
                return ResourceManager.GetString("SBR_TT_ViewSelect_2", resourceCulture);
            }
        }
        
        public static string SBR_TT_ViewSelect_3 {
            get {
                return ResourceManager.GetString("SBR_TT_ViewSelect_3", resourceCulture);
            }
        }
        
        public static string SBR_TT_ViewStyleToggle_1 {
            get {
                return ResourceManager.GetString("SBR_TT_ViewStyleToggle_1", resourceCulture);
            }
        }
        
        public static string SBR_TT_ViewStyleToggle_2 {
            get {
                return ResourceManager.GetString("SBR_TT_ViewStyleToggle_2", resourceCulture);
            }
        }

        public static string SBR_TT_ViewStyleToggle_3 {
            get {
                return ResourceManager.GetString("SBR_TT_ViewStyleToggle_3", resourceCulture);
            }
        }
        
        public static string SBR_UnselectAll {
            get {
                return ResourceManager.GetString("SBR_UnselectAll", resourceCulture);
            }
        }
        
        public static string SCH_AddSubjectContent {
            get {
                return ResourceManager.GetString("SCH_AddSubjectContent", resourceCulture);
            }
        }
        
        public static string SCH_Alam {
            get {
                return ResourceManager.GetString("SCH_Alam", resourceCulture);
            }
        }

        public static string SCH_Alarm_DayBefore {
            get {
                return ResourceManager.GetString("SCH_Alarm_DayBefore", resourceCulture);
            }
        }
        
        public static string SCH_Alarm_HourBefore {
            get {
                return ResourceManager.GetString("SCH_Alarm_HourBefore", resourceCulture);
            }
        }
        
        public static string SCH_Alarm_MinuteBefore {
            get {
                return ResourceManager.GetString("SCH_Alarm_MinuteBefore", resourceCulture);
            }
        }
        
        public static string SCH_Alarm_WeekBefore {
            get {
                return ResourceManager.GetString("SCH_Alarm_WeekBefore", resourceCulture);
            }
        }
        
        public static string SCH_All {
            get {
                return ResourceManager.GetString("SCH_All", resourceCulture);
            }
        }

        public static string SCH_All1 {
            get {
                return ResourceManager.GetString("SCH_All1", resourceCulture);
            }
        }
        
        public static string SCH_AllDay {
            get {
                return ResourceManager.GetString("SCH_AllDay", resourceCulture);
            }
        }

        public static string SCH_AllItems {
            get {
                return ResourceManager.GetString("SCH_AllItems", resourceCulture);
            }
        }
        
        public static string SCH_AM {
            get {
                return ResourceManager.GetString("SCH_AM", resourceCulture);
            }
        }

        public static string SCH_AM1 {
            get {
                return ResourceManager.GetString("SCH_AM1", resourceCulture);
            }
        }
        
        public static string SCH_ApplyEditContent {
            get {
                return ResourceManager.GetString("SCH_ApplyEditContent", resourceCulture);
            }
        }
        
        public static string SCH_ApplyToPC {
            get {
                return ResourceManager.GetString("SCH_ApplyToPC", resourceCulture);
            }
        }

        public static string SCH_APPOINTMENT_EndTime {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_EndTime", resourceCulture);
            }
        }
        
        public static string SCH_APPOINTMENT_EndTime1 {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_EndTime1", resourceCulture);
            }
        }
        
        public static string SCH_APPOINTMENT_Location {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_Location", resourceCulture);
            }
        }
        
        public static string SCH_APPOINTMENT_Location1 {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_Location1", resourceCulture);
            }
        }
        
        public static string SCH_APPOINTMENT_SaveTime {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_SaveTime", resourceCulture);
            }
        }
        
        public static string SCH_APPOINTMENT_SaveTime1 {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_SaveTime1", resourceCulture);
            }
        }

        public static string SCH_APPOINTMENT_StartTime {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_StartTime", resourceCulture);
            }
        }
        
        public static string SCH_APPOINTMENT_StartTime1 {
            get {
                return ResourceManager.GetString("SCH_APPOINTMENT_StartTime1", resourceCulture);
            }
        }
    }
}
