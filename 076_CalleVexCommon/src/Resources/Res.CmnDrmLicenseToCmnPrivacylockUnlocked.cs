namespace CalleVex.Common.Resources {
    public partial class Res {
        
        public static string CMN_DRM_LICENSE_STATE_COUNT_FROM {
            get {
                return ResourceManager.GetString("CMN_DRM_LICENSE_STATE_COUNT_FROM", resourceCulture);
            }
        }
        
        public static string CMN_DRM_LICENSE_STATE_COUNT_FROM_UNTIL {
            get {
                return ResourceManager.GetString("CMN_DRM_LICENSE_STATE_COUNT_FROM_UNTIL", resourceCulture);
            }
        }
        
        public static string CMN_DRM_LICENSE_STATE_COUNT_UNTIL {
            get {
                return ResourceManager.GetString("CMN_DRM_LICENSE_STATE_COUNT_UNTIL", resourceCulture);
            }
        }
        
        public static string CMN_DRM_LICENSE_STATE_EXPIRATION_AFTER_FIRSTUSE {
            get {
                return ResourceManager.GetString("CMN_DRM_LICENSE_STATE_EXPIRATION_AFTER_FIRSTUSE", resourceCulture);
            }
        }
        
        public static string CMN_DRM_LICENSE_STATE_FROM {
            get {
                return ResourceManager.GetString("CMN_DRM_LICENSE_STATE_FROM", resourceCulture);
            }
        }
        
        public static string CMN_DRM_LICENSE_STATE_FROM_UNTIL {
            get {
                return ResourceManager.GetString("CMN_DRM_LICENSE_STATE_FROM_UNTIL", resourceCulture);
            }
        }
        
        public static string CMN_DRM_LICENSE_STATE_NORIGHT {
            get {
                return ResourceManager.GetString("CMN_DRM_LICENSE_STATE_NORIGHT", resourceCulture);
            }
        }
        
        public static string CMN_DRM_LICENSE_STATE_UNLIM {
            get {
                return ResourceManager.GetString("CMN_DRM_LICENSE_STATE_UNLIM", resourceCulture);
            }
        }
        
        public static string CMN_DRM_LICENSE_STATE_UNTIL {
            get {
                return ResourceManager.GetString("CMN_DRM_LICENSE_STATE_UNTIL", resourceCulture);
            }
        }
        
        public static string CMN_DRM_Update {
            get {
                return ResourceManager.GetString("CMN_DRM_Update", resourceCulture);
            }
        }
        
        public static string CMN_DRM_UpdateNeeded {
            get {
                return ResourceManager.GetString("CMN_DRM_UpdateNeeded", resourceCulture);
            }
        }
        
        public static string CMN_DRM_Updating {
            get {
                return ResourceManager.GetString("CMN_DRM_Updating", resourceCulture);
            }
        }
        
        public static string CMN_Duration {
            get {
                return ResourceManager.GetString("CMN_Duration", resourceCulture);
            }
        }
        
        public static string CMN_Edit {
            get {
                return ResourceManager.GetString("CMN_Edit", resourceCulture);
            }
        }
        
        public static string CMN_EditName {
            get {
                return ResourceManager.GetString("CMN_EditName", resourceCulture);
            }
        }
        
        public static string CMN_ElapsedTime {
            get {
                return ResourceManager.GetString("CMN_ElapsedTime", resourceCulture);
            }
        }
        
        public static string CMN_EnterPasswordOrPattern {
            get {
                return ResourceManager.GetString("CMN_EnterPasswordOrPattern", resourceCulture);
            }
        }
        
        public static string CMN_Error {
            get {
                return ResourceManager.GetString("CMN_Error", resourceCulture);
            }
        }
        
        public static string CMN_ERROR_Device_No_response {
            get {
                return ResourceManager.GetString("CMN_ERROR_Device_No_response", resourceCulture);
            }
        }
        
        public static string CMN_ERROR_Loading_failed {
            get {
                return ResourceManager.GetString("CMN_ERROR_Loading_failed", resourceCulture);
            }
        }
        
        public static string CMN_ERROR_Unknown {
            get {
                return ResourceManager.GetString("CMN_ERROR_Unknown", resourceCulture);
            }
        }
        
        public static string CMN_ExceedFileLen {
            get {
                return ResourceManager.GetString("CMN_ExceedFileLen", resourceCulture);
            }
        }
        
        public static string CMN_Exec {
            get {
                return ResourceManager.GetString("CMN_Exec", resourceCulture);
            }
        }
        
        public static string CMN_Exit {
            get {
                return ResourceManager.GetString("CMN_Exit", resourceCulture);
            }
        }
        
        public static string CMN_ExportTo {
            get {
                return ResourceManager.GetString("CMN_ExportTo", resourceCulture);
            }
        }
        
        public static string CMN_Fail_play {
            get {
                return ResourceManager.GetString("CMN_Fail_play", resourceCulture);
            }
        }
        
        public static string CMN_FailAlbumFromDevice {
            get {
                return ResourceManager.GetString("CMN_FailAlbumFromDevice", resourceCulture);
            }
        }
        
        public static string CMN_FailAlbumNotLocal {
            get {
                return ResourceManager.GetString("CMN_FailAlbumNotLocal", resourceCulture);
            }
        }
        
        public static string CMN_FailedFunction {
            get {
                return ResourceManager.GetString("CMN_FailedFunction", resourceCulture);
            }
        }
        
        public static string CMN_FailToLoadDevInfo {
            get {
                return ResourceManager.GetString("CMN_FailToLoadDevInfo", resourceCulture);
            }
        }
        
        public static string CMN_FifthWeek {
            get {
                return ResourceManager.GetString("CMN_FifthWeek", resourceCulture);
            }
        }
        
        public static string CMN_File_Size {
            get {
                return ResourceManager.GetString("CMN_File_Size", resourceCulture);
            }
        }
        
        public static string CMN_File_Transfer_Progress {
            get {
                return ResourceManager.GetString("CMN_File_Transfer_Progress", resourceCulture);
            }
        }
        
        public static string CMN_FileAuthorizeFail {
            get {
                return ResourceManager.GetString("CMN_FileAuthorizeFail", resourceCulture);
            }
        }
        
        public static string CMN_FileDescription {
            get {
                return ResourceManager.GetString("CMN_FileDescription", resourceCulture);
            }
        }
        
        public static string CMN_FileName {
            get {
                return ResourceManager.GetString("CMN_FileName", resourceCulture);
            }
        }
        
        public static string CMN_FileNotExists {
            get {
                return ResourceManager.GetString("CMN_FileNotExists", resourceCulture);
            }
        }
        
        public static string CMN_FilePath {
            get {
                return ResourceManager.GetString("CMN_FilePath", resourceCulture);
            }
        }
        
        public static string CMN_FilePlayer {
            get {
                return ResourceManager.GetString("CMN_FilePlayer", resourceCulture);
            }
        }
        
        public static string CMN_Files {
            get {
                return ResourceManager.GetString("CMN_Files", resourceCulture);
            }
        }
        
        public static string CMN_FilesNotExists {
            get {
                return ResourceManager.GetString("CMN_FilesNotExists", resourceCulture);
            }
        }
        
        public static string CMN_FileType {
            get {
                return ResourceManager.GetString("CMN_FileType", resourceCulture);
            }
        }
        
        public static string CMN_FILETYPEALLFILES {
            get {
                return ResourceManager.GetString("CMN_FILETYPEALLFILES", resourceCulture);
            }
        }
        
        public static string CMN_FILETYPEMUSICFILES {
            get {
                return ResourceManager.GetString("CMN_FILETYPEMUSICFILES", resourceCulture);
            }
        }
        
        public static string CMN_Firmware {
            get {
                return ResourceManager.GetString("CMN_Firmware", resourceCulture);
            }
        }
        
        public static string CMN_FirstWeek {
            get {
                return ResourceManager.GetString("CMN_FirstWeek", resourceCulture);
            }
        }
        
        public static string CMN_FolderSorting {
            get {
                return ResourceManager.GetString("CMN_FolderSorting", resourceCulture);
            }
        }
        
        public static string CMN_Folding {
            get {
                return ResourceManager.GetString("CMN_Folding", resourceCulture);
            }
        }
        
        public static string CMN_Forbid {
            get {
                return ResourceManager.GetString("CMN_Forbid", resourceCulture);
            }
        }
        
        public static string CMN_Format {
            get {
                return ResourceManager.GetString("CMN_Format", resourceCulture);
            }
        }
        
        public static string CMN_FourthWeek {
            get {
                return ResourceManager.GetString("CMN_FourthWeek", resourceCulture);
            }
        }
        
        public static string CMN_Full_Screen {
            get {
                return ResourceManager.GetString("CMN_Full_Screen", resourceCulture);
            }
        }
        
        public static string CMN_FUTURESUPPORT {
            get {
                return ResourceManager.GetString("CMN_FUTURESUPPORT", resourceCulture);
            }
        }
        
        public static string CMN_Genre {
            get {
                return ResourceManager.GetString("CMN_Genre", resourceCulture);
            }
        }
        
        public static string CMN_Group {
            get {
                return ResourceManager.GetString("CMN_Group", resourceCulture);
            }
        }
        
        public static string CMN_Guide_NotSupport {
            get {
                return ResourceManager.GetString("CMN_Guide_NotSupport", resourceCulture);
            }
        }
        
        public static string CMN_Help {
            get {
                return ResourceManager.GetString("CMN_Help", resourceCulture);
            }
        }
        
        public static string CMN_HiddenDrive {
            get {
                return ResourceManager.GetString("CMN_HiddenDrive", resourceCulture);
            }
        }
        
        public static string CMN_HotKey_Ctrl_A {
            get {
                return ResourceManager.GetString("CMN_HotKey_Ctrl_A", resourceCulture);
            }
        }
        
        public static string CMN_HotKey_Ctrl_O {
            get {
                return ResourceManager.GetString("CMN_HotKey_Ctrl_O", resourceCulture);
            }
        }
        
        public static string CMN_HotKey_Delete {
            get {
                return ResourceManager.GetString("CMN_HotKey_Delete", resourceCulture);
            }
        }
        
        public static string CMN_HotKey_Enter {
            get {
                return ResourceManager.GetString("CMN_HotKey_Enter", resourceCulture);
            }
        }
        
        public static string CMN_HotKey_F1 {
            get {
                return ResourceManager.GetString("CMN_HotKey_F1", resourceCulture);
            }
        }
        
        public static string CMN_HotKey_F2 {
            get {
                return ResourceManager.GetString("CMN_HotKey_F2", resourceCulture);
            }
        }
        
        public static string CMN_HotKey_F9 {
            get {
                return ResourceManager.GetString("CMN_HotKey_F9", resourceCulture);
            }
        }
        
        public static string CMN_Ignore {
            get {
                return ResourceManager.GetString("CMN_Ignore", resourceCulture);
            }
        }
        
        public static string CMN_ImageEdit {
            get {
                return ResourceManager.GetString("CMN_ImageEdit", resourceCulture);
            }
        }
        
        public static string CMN_Information {
            get {
                return ResourceManager.GetString("CMN_Information", resourceCulture);
            }
        }
        
        public static string CMN_InputAddAlbumnName {
            get {
                return ResourceManager.GetString("CMN_InputAddAlbumnName", resourceCulture);
            }
        }
        
        public static string CMN_InsertAlbumName {
            get {
                return ResourceManager.GetString("CMN_InsertAlbumName", resourceCulture);
            }
        }
        
        public static string CMN_InsertNewPassword {
            get {
                return ResourceManager.GetString("CMN_InsertNewPassword", resourceCulture);
            }
        }
        
        public static string CMN_Install {
            get {
                return ResourceManager.GetString("CMN_Install", resourceCulture);
            }
        }
        
        public static string CMN_Install_MyfreeCodec {
            get {
                return ResourceManager.GetString("CMN_Install_MyfreeCodec", resourceCulture);
            }
        }
        
        public static string CMN_Install_Status {
            get {
                return ResourceManager.GetString("CMN_Install_Status", resourceCulture);
            }
        }
        
        public static string CMN_Installed {
            get {
                return ResourceManager.GetString("CMN_Installed", resourceCulture);
            }
        }
        
        public static string CMN_InvalidProfile {
            get {
                return ResourceManager.GetString("CMN_InvalidProfile", resourceCulture);
            }
        }
        
        public static string CMN_IPAddress {
            get {
                return ResourceManager.GetString("CMN_IPAddress", resourceCulture);
            }
        }
        
        public static string CMN_IsNotPorperty {
            get {
                return ResourceManager.GetString("CMN_IsNotPorperty", resourceCulture);
            }
        }
        
        public static string CMN_Kies {
            get {
                return ResourceManager.GetString("CMN_Kies", resourceCulture);
            }
        }
        
        public static string CMN_Ko_Id {
            get {
                return ResourceManager.GetString("CMN_Ko_Id", resourceCulture);
            }
        }
        
        public static string CMN_Ko_Login {
            get {
                return ResourceManager.GetString("CMN_Ko_Login", resourceCulture);
            }
        }
        
        public static string CMN_Ko_Pw {
            get {
                return ResourceManager.GetString("CMN_Ko_Pw", resourceCulture);
            }
        }
        
        public static string CMN_Ko_Sign_Up {
            get {
                return ResourceManager.GetString("CMN_Ko_Sign_Up", resourceCulture);
            }
        }
        
        public static string CMN_License {
            get {
                return ResourceManager.GetString("CMN_License", resourceCulture);
            }
        }
        
        public static string CMN_License_Required {
            get {
                return ResourceManager.GetString("CMN_License_Required", resourceCulture);
            }
        }
        
        public static string CMN_ListEmptyTitle {
            get {
                return ResourceManager.GetString("CMN_ListEmptyTitle", resourceCulture);
            }
        }
        
        public static string CMN_LocalDisk {
            get {
                return ResourceManager.GetString("CMN_LocalDisk", resourceCulture);
            }
        }
        
        public static string CMN_Location {
            get {
                return ResourceManager.GetString("CMN_Location", resourceCulture);
            }
        }
        
        public static string CMN_LockFunction {
            get {
                return ResourceManager.GetString("CMN_LockFunction", resourceCulture);
            }
        }
        
        public static string CMN_Login {
            get {
                return ResourceManager.GetString("CMN_Login", resourceCulture);
            }
        }
        
        public static string CMN_Logout {
            get {
                return ResourceManager.GetString("CMN_Logout", resourceCulture);
            }
        }
        
        public static string CMN_Lyrics {
            get {
                return ResourceManager.GetString("CMN_Lyrics", resourceCulture);
            }
        }
        
        public static string CMN_MachineName {
            get {
                return ResourceManager.GetString("CMN_MachineName", resourceCulture);
            }
        }
        
        public static string CMN_MainTitle {
            get {
                return ResourceManager.GetString("CMN_MainTitle", resourceCulture);
            }
        }
        
        public static string CMN_Max_Annivesary {
            get {
                return ResourceManager.GetString("CMN_Max_Annivesary", resourceCulture);
            }
        }
        
        public static string CMN_Max_Appointment {
            get {
                return ResourceManager.GetString("CMN_Max_Appointment", resourceCulture);
            }
        }
        
        public static string CMN_Max_DDay {
            get {
                return ResourceManager.GetString("CMN_Max_DDay", resourceCulture);
            }
        }
        
        public static string CMN_Max_Todo {
            get {
                return ResourceManager.GetString("CMN_Max_Todo", resourceCulture);
            }
        }
        
        public static string CMN_Maximize {
            get {
                return ResourceManager.GetString("CMN_Maximize", resourceCulture);
            }
        }
        
        public static string CMN_MaxPasswordCountMessage1 {
            get {
                return ResourceManager.GetString("CMN_MaxPasswordCountMessage1", resourceCulture);
            }
        }
        
        public static string CMN_MaxPasswordCountMessage2 {
            get {
                return ResourceManager.GetString("CMN_MaxPasswordCountMessage2", resourceCulture);
            }
        }
        
        public static string CMN_MaxPasswordCountMessage3 {
            get {
                return ResourceManager.GetString("CMN_MaxPasswordCountMessage3", resourceCulture);
            }
        }
        
        public static string CMN_Memory {
            get {
                return ResourceManager.GetString("CMN_Memory", resourceCulture);
            }
        }
        
        public static string CMN_MemoryFull {
            get {
                return ResourceManager.GetString("CMN_MemoryFull", resourceCulture);
            }
        }
        
        public static string CMN_Menu {
            get {
                return ResourceManager.GetString("CMN_Menu", resourceCulture);
            }
        }
        
        public static string CMN_Menu_Cut {
            get {
                return ResourceManager.GetString("CMN_Menu_Cut", resourceCulture);
            }
        }
        
        public static string CMN_Menu_Paste {
            get {
                return ResourceManager.GetString("CMN_Menu_Paste", resourceCulture);
            }
        }
        
        public static string CMN_Message {
            get {
                return ResourceManager.GetString("CMN_Message", resourceCulture);
            }
        }
        
        public static string CMN_Message_Connect_Device {
            get {
                return ResourceManager.GetString("CMN_Message_Connect_Device", resourceCulture);
            }
        }
        
        public static string CMN_Message_Delete {
            get {
                return ResourceManager.GetString("CMN_Message_Delete", resourceCulture);
            }
        }
        
        public static string CMN_Message_Not_Search_Device {
            get {
                return ResourceManager.GetString("CMN_Message_Not_Search_Device", resourceCulture);
            }
        }
        
        public static string CMN_Minimize {
            get {
                return ResourceManager.GetString("CMN_Minimize", resourceCulture);
            }
        }
        
        public static string CMN_Minute {
            get {
                return ResourceManager.GetString("CMN_Minute", resourceCulture);
            }
        }
        
        public static string CMN_Model_Name {
            get {
                return ResourceManager.GetString("CMN_Model_Name", resourceCulture);
            }
        }
        
        public static string CMN_Month {
            get {
                return ResourceManager.GetString("CMN_Month", resourceCulture);
            }
        }
        
        public static string CMN_More {
            get {
                return ResourceManager.GetString("CMN_More", resourceCulture);
            }
        }
        
        public static string CMN_Moved {
            get {
                return ResourceManager.GetString("CMN_Moved", resourceCulture);
            }
        }
        
        public static string CMN_Msg_cant_addFolder {
            get {
                return ResourceManager.GetString("CMN_Msg_cant_addFolder", resourceCulture);
            }
        }
        
        public static string CMN_Msg_cant_delFolder {
            get {
                return ResourceManager.GetString("CMN_Msg_cant_delFolder", resourceCulture);
            }
        }
        
        public static string CMN_Msg_cant_media_info {
            get {
                return ResourceManager.GetString("CMN_Msg_cant_media_info", resourceCulture);
            }
        }
        
        public static string CMN_MSG_CheckPopup {
            get {
                return ResourceManager.GetString("CMN_MSG_CheckPopup", resourceCulture);
            }
        }
        
        public static string CMN_MSG_Connecting {
            get {
                return ResourceManager.GetString("CMN_MSG_Connecting", resourceCulture);
            }
        }
        
        public static string CMN_Msg_exist_folder {
            get {
                return ResourceManager.GetString("CMN_Msg_exist_folder", resourceCulture);
            }
        }
        
        public static string CMN_MSG_ExistDosirak {
            get {
                return ResourceManager.GetString("CMN_MSG_ExistDosirak", resourceCulture);
            }
        }
        
        public static string CMN_MSG_ExistMelon {
            get {
                return ResourceManager.GetString("CMN_MSG_ExistMelon", resourceCulture);
            }
        }
        
        public static string CMN_MSG_ExistNPS {
            get {
                return ResourceManager.GetString("CMN_MSG_ExistNPS", resourceCulture);
            }
        }
        
        public static string CMN_MSG_ExistPMP {
            get {
                return ResourceManager.GetString("CMN_MSG_ExistPMP", resourceCulture);
            }
        }
        
        public static string CMN_MSG_FailLoadWidget {
            get {
                return ResourceManager.GetString("CMN_MSG_FailLoadWidget", resourceCulture);
            }
        }
        
        public static string CMN_MSG_FileLengthRestrict {
            get {
                return ResourceManager.GetString("CMN_MSG_FileLengthRestrict", resourceCulture);
            }
        }
        
        public static string CMN_MSG_FileOperationFail {
            get {
                return ResourceManager.GetString("CMN_MSG_FileOperationFail", resourceCulture);
            }
        }
        
        public static string CMN_MSG_IncludeUnauthFolder {
            get {
                return ResourceManager.GetString("CMN_MSG_IncludeUnauthFolder", resourceCulture);
            }
        }
        
        public static string CMN_MSG_KillDosirak {
            get {
                return ResourceManager.GetString("CMN_MSG_KillDosirak", resourceCulture);
            }
        }
        
        public static string CMN_MSG_KillMelon {
            get {
                return ResourceManager.GetString("CMN_MSG_KillMelon", resourceCulture);
            }
        }
        
        public static string CMN_MSG_KillNPS {
            get {
                return ResourceManager.GetString("CMN_MSG_KillNPS", resourceCulture);
            }
        }
        
        public static string CMN_MSG_KillPMP {
            get {
                return ResourceManager.GetString("CMN_MSG_KillPMP", resourceCulture);
            }
        }
        
        public static string CMN_MSG_MaxDeviceBrowser {
            get {
                return ResourceManager.GetString("CMN_MSG_MaxDeviceBrowser", resourceCulture);
            }
        }
        
        public static string CMN_MSG_MaxFileBroswer {
            get {
                return ResourceManager.GetString("CMN_MSG_MaxFileBroswer", resourceCulture);
            }
        }
        
        public static string CMN_MSG_MaxWidget {
            get {
                return ResourceManager.GetString("CMN_MSG_MaxWidget", resourceCulture);
            }
        }
        
        public static string CMN_MSG_MustSelectFile {
            get {
                return ResourceManager.GetString("CMN_MSG_MustSelectFile", resourceCulture);
            }
        }
        
        public static string CMN_MSG_NoFile {
            get {
                return ResourceManager.GetString("CMN_MSG_NoFile", resourceCulture);
            }
        }
        
        public static string CMN_MSG_NoFolder {
            get {
                return ResourceManager.GetString("CMN_MSG_NoFolder", resourceCulture);
            }
        }
        
        public static string CMN_MSG_NoWidget {
            get {
                return ResourceManager.GetString("CMN_MSG_NoWidget", resourceCulture);
            }
        }
        
        public static string CMN_MSG_PathTooLongException {
            get {
                return ResourceManager.GetString("CMN_MSG_PathTooLongException", resourceCulture);
            }
        }
        
        public static string CMN_MSG_RestrictDrive {
            get {
                return ResourceManager.GetString("CMN_MSG_RestrictDrive", resourceCulture);
            }
        }
        
        public static string CMN_MSG_RestrictFileName {
            get {
                return ResourceManager.GetString("CMN_MSG_RestrictFileName", resourceCulture);
            }
        }
        
        public static string CMN_MSG_UnAuthDrive {
            get {
                return ResourceManager.GetString("CMN_MSG_UnAuthDrive", resourceCulture);
            }
        }
        
        public static string CMN_MSG_UnauthFolder {
            get {
                return ResourceManager.GetString("CMN_MSG_UnauthFolder", resourceCulture);
            }
        }
        
        public static string CMN_MSG_UnauthPath {
            get {
                return ResourceManager.GetString("CMN_MSG_UnauthPath", resourceCulture);
            }
        }
        
        public static string CMN_Music {
            get {
                return ResourceManager.GetString("CMN_Music", resourceCulture);
            }
        }
        
        public static string CMN_My_Album {
            get {
                return ResourceManager.GetString("CMN_My_Album", resourceCulture);
            }
        }
        
        public static string CMN_My_Computer {
            get {
                return ResourceManager.GetString("CMN_My_Computer", resourceCulture);
            }
        }
        
        public static string CMN_My_Computer_File {
            get {
                return ResourceManager.GetString("CMN_My_Computer_File", resourceCulture);
            }
        }
        
        public static string CMN_MyDocument {
            get {
                return ResourceManager.GetString("CMN_MyDocument", resourceCulture);
            }
        }
        
        public static string CMN_MyKiesFile {
            get {
                return ResourceManager.GetString("CMN_MyKiesFile", resourceCulture);
            }
        }
        
        public static string CMN_MyWidgets {
            get {
                return ResourceManager.GetString("CMN_MyWidgets", resourceCulture);
            }
        }
        
        public static string CMN_Name {
            get {
                return ResourceManager.GetString("CMN_Name", resourceCulture);
            }
        }
        
        public static string CMN_NeedRestart {
            get {
                return ResourceManager.GetString("CMN_NeedRestart", resourceCulture);
            }
        }
        
        public static string CMN_NetworkDrive {
            get {
                return ResourceManager.GetString("CMN_NetworkDrive", resourceCulture);
            }
        }
        
        public static string CMN_New {
            get {
                return ResourceManager.GetString("CMN_New", resourceCulture);
            }
        }
        
        public static string CMN_NewFolder {
            get {
                return ResourceManager.GetString("CMN_NewFolder", resourceCulture);
            }
        }
        
        public static string CMN_NewPasswordSpecString {
            get {
                return ResourceManager.GetString("CMN_NewPasswordSpecString", resourceCulture);
            }
        }
        
        public static string CMN_Next {
            get {
                return ResourceManager.GetString("CMN_Next", resourceCulture);
            }
        }
        
        public static string CMN_NextItem {
            get {
                return ResourceManager.GetString("CMN_NextItem", resourceCulture);
            }
        }
        
        public static string CMN_No {
            get {
                return ResourceManager.GetString("CMN_No", resourceCulture);
            }
        }
        
        public static string CMN_NO_OTHER_DEVICE {
            get {
                return ResourceManager.GetString("CMN_NO_OTHER_DEVICE", resourceCulture);
            }
        }
        
        public static string CMN_NONE {
            get {
                return ResourceManager.GetString("CMN_NONE", resourceCulture);
            }
        }
        
        public static string CMN_NoQuestionLater {
            get {
                return ResourceManager.GetString("CMN_NoQuestionLater", resourceCulture);
            }
        }
        
        public static string CMN_NoSelected {
            get {
                return ResourceManager.GetString("CMN_NoSelected", resourceCulture);
            }
        }
        
        public static string CMN_NotEnoughDiskSpace1 {
            get {
                return ResourceManager.GetString("CMN_NotEnoughDiskSpace1", resourceCulture);
            }
        }
        
        public static string CMN_NotEnoughDiskSpace2 {
            get {
                return ResourceManager.GetString("CMN_NotEnoughDiskSpace2", resourceCulture);
            }
        }
        
        public static string CMN_Notice {
            get {
                return ResourceManager.GetString("CMN_Notice", resourceCulture);
            }
        }
        
        public static string CMN_NoTitle {
            get {
                return ResourceManager.GetString("CMN_NoTitle", resourceCulture);
            }
        }
        
        public static string CMN_NotReady_ExternalMemory {
            get {
                return ResourceManager.GetString("CMN_NotReady_ExternalMemory", resourceCulture);
            }
        }
        
        public static string CMN_NotSupport {
            get {
                return ResourceManager.GetString("CMN_NotSupport", resourceCulture);
            }
        }
        
        public static string CMN_NotSupport_Connect {
            get {
                return ResourceManager.GetString("CMN_NotSupport_Connect", resourceCulture);
            }
        }
        
        public static string CMN_NotSupport1 {
            get {
                return ResourceManager.GetString("CMN_NotSupport1", resourceCulture);
            }
        }
        
        public static string CMN_NotSupportDevice {
            get {
                return ResourceManager.GetString("CMN_NotSupportDevice", resourceCulture);
            }
        }
        
        public static string CMN_NotSupportedPrinter {
            get {
                return ResourceManager.GetString("CMN_NotSupportedPrinter", resourceCulture);
            }
        }
        
        public static string CMN_Off {
            get {
                return ResourceManager.GetString("CMN_Off", resourceCulture);
            }
        }
        
        public static string CMN_Ok {
            get {
                return ResourceManager.GetString("CMN_Ok", resourceCulture);
            }
        }
        
        public static string CMN_On {
            get {
                return ResourceManager.GetString("CMN_On", resourceCulture);
            }
        }
        
        public static string CMN_One {
            get {
                return ResourceManager.GetString("CMN_One", resourceCulture);
            }
        }
        
        public static string CMN_Open {
            get {
                return ResourceManager.GetString("CMN_Open", resourceCulture);
            }
        }
        
        public static string CMN_OpenFile {
            get {
                return ResourceManager.GetString("CMN_OpenFile", resourceCulture);
            }
        }
        
        public static string CMN_OpenFolder {
            get {
                return ResourceManager.GetString("CMN_OpenFolder", resourceCulture);
            }
        }
        
        public static string CMN_OpenSavedFile {
            get {
                return ResourceManager.GetString("CMN_OpenSavedFile", resourceCulture);
            }
        }
        
        public static string CMN_OSVersion {
            get {
                return ResourceManager.GetString("CMN_OSVersion", resourceCulture);
            }
        }
        
        public static string CMN_Overflow_Message1 {
            get {
                return ResourceManager.GetString("CMN_Overflow_Message1", resourceCulture);
            }
        }
        
        public static string CMN_Overflow_Message2 {
            get {
                return ResourceManager.GetString("CMN_Overflow_Message2", resourceCulture);
            }
        }
        
        public static string CMN_Overflow_Message3 {
            get {
                return ResourceManager.GetString("CMN_Overflow_Message3", resourceCulture);
            }
        }
        
        public static string CMN_Overwrite {
            get {
                return ResourceManager.GetString("CMN_Overwrite", resourceCulture);
            }
        }
        
        public static string CMN_Password {
            get {
                return ResourceManager.GetString("CMN_Password", resourceCulture);
            }
        }
        
        public static string CMN_PasswordApply {
            get {
                return ResourceManager.GetString("CMN_PasswordApply", resourceCulture);
            }
        }
        
        public static string CMN_PasswordRelease {
            get {
                return ResourceManager.GetString("CMN_PasswordRelease", resourceCulture);
            }
        }
        
        public static string CMN_Paste {
            get {
                return ResourceManager.GetString("CMN_Paste", resourceCulture);
            }
        }
        
        public static string CMN_Pause {
            get {
                return ResourceManager.GetString("CMN_Pause", resourceCulture);
            }
        }
        
        public static string CMN_PC_STUDIO {
            get {
                return ResourceManager.GetString("CMN_PC_STUDIO", resourceCulture);
            }
        }
        
        public static string CMN_Photo {
            get {
                return ResourceManager.GetString("CMN_Photo", resourceCulture);
            }
        }
        
        public static string CMN_Photos {
            get {
                return ResourceManager.GetString("CMN_Photos", resourceCulture);
            }
        }
        
        public static string CMN_PhotoSlideDeviceSetting00 {
            get {
                return ResourceManager.GetString("CMN_PhotoSlideDeviceSetting00", resourceCulture);
            }
        }
        
        public static string CMN_Platform {
            get {
                return ResourceManager.GetString("CMN_Platform", resourceCulture);
            }
        }
        
        public static string CMN_PlayBack {
            get {
                return ResourceManager.GetString("CMN_PlayBack", resourceCulture);
            }
        }
        
        public static string CMN_Playlist {
            get {
                return ResourceManager.GetString("CMN_Playlist", resourceCulture);
            }
        }
        
        public static string CMN_PlaylistClose {
            get {
                return ResourceManager.GetString("CMN_PlaylistClose", resourceCulture);
            }
        }
        
        public static string CMN_PlaylistOpen {
            get {
                return ResourceManager.GetString("CMN_PlaylistOpen", resourceCulture);
            }
        }
        
        public static string CMN_Playlists {
            get {
                return ResourceManager.GetString("CMN_Playlists", resourceCulture);
            }
        }
        
        public static string CMN_PleaseApplyChangedToDevice {
            get {
                return ResourceManager.GetString("CMN_PleaseApplyChangedToDevice", resourceCulture);
            }
        }
        
        public static string CMN_PrevItem {
            get {
                return ResourceManager.GetString("CMN_PrevItem", resourceCulture);
            }
        }
        
        public static string CMN_Print {
            get {
                return ResourceManager.GetString("CMN_Print", resourceCulture);
            }
        }
        
        public static string CMN_PrinterNotSupported {
            get {
                return ResourceManager.GetString("CMN_PrinterNotSupported", resourceCulture);
            }
        }
        
        public static string CMN_PrintPreview {
            get {
                return ResourceManager.GetString("CMN_PrintPreview", resourceCulture);
            }
        }
        
        public static string CMN_PrivacyLock_ReConnect {
            get {
                return ResourceManager.GetString("CMN_PrivacyLock_ReConnect", resourceCulture);
            }
        }
        
        public static string CMN_PrivacylockNotifyMsg {
            get {
                return ResourceManager.GetString("CMN_PrivacylockNotifyMsg", resourceCulture);
            }
        }
        
        public static string CMN_PrivacyLockUnlock {
            get {
                return ResourceManager.GetString("CMN_PrivacyLockUnlock", resourceCulture);
            }
        }
        
        public static string CMN_PrivacylockUnlocked {
            get {
                return ResourceManager.GetString("CMN_PrivacylockUnlocked", resourceCulture);
            }
        }
    }
}
