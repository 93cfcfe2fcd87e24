namespace CalleVex.Common.Resources {
    public partial class Res {
        
        public static string CMN_PrivacylockUnlockFailed {
            get {
                return ResourceManager.GetString("CMN_PrivacylockUnlockFailed", resourceCulture);
            }
        }
        
        public static string CMN_ProgramInfo {
            get {
                return ResourceManager.GetString("CMN_ProgramInfo", resourceCulture);
            }
        }
        
        public static string CMN_Properties {
            get {
                return ResourceManager.GetString("CMN_Properties", resourceCulture);
            }
        }
        
        public static string CMN_Question {
            get {
                return ResourceManager.GetString("CMN_Question", resourceCulture);
            }
        }
        
        public static string CMN_QuestionDeleteSelected {
            get {
                return ResourceManager.GetString("CMN_QuestionDeleteSelected", resourceCulture);
            }
        }
        
        public static string CMN_Random {
            get {
                return ResourceManager.GetString("CMN_Random", resourceCulture);
            }
        }
        
        public static string CMN_RecentlyFolder {
            get {
                return ResourceManager.GetString("CMN_RecentlyFolder", resourceCulture);
            }
        }
        
        public static string CMN_RegisterAlbumArt {
            get {
                return ResourceManager.GetString("CMN_RegisterAlbumArt", resourceCulture);
            }
        }
        
        public static string CMN_RemainingTime {
            get {
                return ResourceManager.GetString("CMN_RemainingTime", resourceCulture);
            }
        }
        
        public static string CMN_RemovableDrive {
            get {
                return ResourceManager.GetString("CMN_RemovableDrive", resourceCulture);
            }
        }
        
        public static string CMN_Remove {
            get {
                return ResourceManager.GetString("CMN_Remove", resourceCulture);
            }
        }
        
        public static string CMN_Remove_File {
            get {
                return ResourceManager.GetString("CMN_Remove_File", resourceCulture);
            }
        }
        
        public static string CMN_RemoveFiles {
            get {
                return ResourceManager.GetString("CMN_RemoveFiles", resourceCulture);
            }
        }
        
        public static string CMN_Rename {
            get {
                return ResourceManager.GetString("CMN_Rename", resourceCulture);
            }
        }
        
        public static string CMN_Rename_Fail {
            get {
                return ResourceManager.GetString("CMN_Rename_Fail", resourceCulture);
            }
        }
        
        public static string CMN_RenameAlbum {
            get {
                return ResourceManager.GetString("CMN_RenameAlbum", resourceCulture);
            }
        }
        
        public static string CMN_Resize {
            get {
                return ResourceManager.GetString("CMN_Resize", resourceCulture);
            }
        }
        
        public static string CMN_Resolution {
            get {
                return ResourceManager.GetString("CMN_Resolution", resourceCulture);
            }
        }
        
        public static string CMN_Restart {
            get {
                return ResourceManager.GetString("CMN_Restart", resourceCulture);
            }
        }
        
        public static string CMN_Restore {
            get {
                return ResourceManager.GetString("CMN_Restore", resourceCulture);
            }
        }
        
        public static string CMN_Result {
            get {
                return ResourceManager.GetString("CMN_Result", resourceCulture);
            }
        }
        
        public static string CMN_Result_Confirm {
            get {
                return ResourceManager.GetString("CMN_Result_Confirm", resourceCulture);
            }
        }
        
        public static string CMN_Resume {
            get {
                return ResourceManager.GetString("CMN_Resume", resourceCulture);
            }
        }
        
        public static string CMN_RetryMsg {
            get {
                return ResourceManager.GetString("CMN_RetryMsg", resourceCulture);
            }
        }
        
        public static string CMN_SameAlbumNameExists {
            get {
                return ResourceManager.GetString("CMN_SameAlbumNameExists", resourceCulture);
            }
        }
        
        public static string CMN_Save {
            get {
                return ResourceManager.GetString("CMN_Save", resourceCulture);
            }
        }
        
        public static string CMN_SaveAs {
            get {
                return ResourceManager.GetString("CMN_SaveAs", resourceCulture);
            }
        }
        
        public static string CMN_SaveAs_File {
            get {
                return ResourceManager.GetString("CMN_SaveAs_File", resourceCulture);
            }
        }
        
        public static string CMN_SaveModifiedData2PC {
            get {
                return ResourceManager.GetString("CMN_SaveModifiedData2PC", resourceCulture);
            }
        }
        
        public static string CMN_SaveToPc {
            get {
                return ResourceManager.GetString("CMN_SaveToPc", resourceCulture);
            }
        }
        
        public static string CMN_Saving {
            get {
                return ResourceManager.GetString("CMN_Saving", resourceCulture);
            }
        }
        
        public static string CMN_Search {
            get {
                return ResourceManager.GetString("CMN_Search", resourceCulture);
            }
        }
        
        public static string CMN_Search_Result {
            get {
                return ResourceManager.GetString("CMN_Search_Result", resourceCulture);
            }
        }
        
        public static string CMN_SearchingDevice {
            get {
                return ResourceManager.GetString("CMN_SearchingDevice", resourceCulture);
            }
        }
        
        public static string CMN_SecondWeek {
            get {
                return ResourceManager.GetString("CMN_SecondWeek", resourceCulture);
            }
        }
        
        public static string CMN_Select {
            get {
                return ResourceManager.GetString("CMN_Select", resourceCulture);
            }
        }
        
        public static string CMN_Select_Album {
            get {
                return ResourceManager.GetString("CMN_Select_Album", resourceCulture);
            }
        }
        
        public static string CMN_Select_Device_Message {
            get {
                return ResourceManager.GetString("CMN_Select_Device_Message", resourceCulture);
            }
        }
        
        public static string CMN_SELECT_DEVICE_TITLE {
            get {
                return ResourceManager.GetString("CMN_SELECT_DEVICE_TITLE", resourceCulture);
            }
        }
        
        public static string CMN_Select_Message {
            get {
                return ResourceManager.GetString("CMN_Select_Message", resourceCulture);
            }
        }
        
        public static string CMN_SelectAll {
            get {
                return ResourceManager.GetString("CMN_SelectAll", resourceCulture);
            }
        }
        
        public static string CMN_SelectedFile {
            get {
                return ResourceManager.GetString("CMN_SelectedFile", resourceCulture);
            }
        }
        
        public static string CMN_SelectFolderRE {
            get {
                return ResourceManager.GetString("CMN_SelectFolderRE", resourceCulture);
            }
        }
        
        public static string CMN_SEND_TO_OTHER {
            get {
                return ResourceManager.GetString("CMN_SEND_TO_OTHER", resourceCulture);
            }
        }
        
        public static string CMN_Serial_Number {
            get {
                return ResourceManager.GetString("CMN_Serial_Number", resourceCulture);
            }
        }
        
        public static string CMN_ServicePack {
            get {
                return ResourceManager.GetString("CMN_ServicePack", resourceCulture);
            }
        }
        
        public static string CMN_Set_Default_Header_Size {
            get {
                return ResourceManager.GetString("CMN_Set_Default_Header_Size", resourceCulture);
            }
        }
        
        public static string CMN_Set_Period {
            get {
                return ResourceManager.GetString("CMN_Set_Period", resourceCulture);
            }
        }
        
        public static string CMN_SetAccount {
            get {
                return ResourceManager.GetString("CMN_SetAccount", resourceCulture);
            }
        }
        
        public static string CMN_Setting {
            get {
                return ResourceManager.GetString("CMN_Setting", resourceCulture);
            }
        }
        
        public static string CMN_Setting2 {
            get {
                return ResourceManager.GetString("CMN_Setting2", resourceCulture);
            }
        }
        
        public static string CMN_Settings {
            get {
                return ResourceManager.GetString("CMN_Settings", resourceCulture);
            }
        }
        
        public static string CMN_ShowAll {
            get {
                return ResourceManager.GetString("CMN_ShowAll", resourceCulture);
            }
        }
        
        public static string CMN_SixthWeek {
            get {
                return ResourceManager.GetString("CMN_SixthWeek", resourceCulture);
            }
        }
        
        public static string CMN_Size {
            get {
                return ResourceManager.GetString("CMN_Size", resourceCulture);
            }
        }
        
        public static string CMN_Skip {
            get {
                return ResourceManager.GetString("CMN_Skip", resourceCulture);
            }
        }
        
        public static string CMN_Sound {
            get {
                return ResourceManager.GetString("CMN_Sound", resourceCulture);
            }
        }
        
        public static string CMN_Stage {
            get {
                return ResourceManager.GetString("CMN_Stage", resourceCulture);
            }
        }
        
        public static string CMN_Stage_1 {
            get {
                return ResourceManager.GetString("CMN_Stage_1", resourceCulture);
            }
        }
        
        public static string CMN_Stage_2 {
            get {
                return ResourceManager.GetString("CMN_Stage_2", resourceCulture);
            }
        }
        
        public static string CMN_Stage_3 {
            get {
                return ResourceManager.GetString("CMN_Stage_3", resourceCulture);
            }
        }
        
        public static string CMN_Stop {
            get {
                return ResourceManager.GetString("CMN_Stop", resourceCulture);
            }
        }
        
        public static string CMN_Stopped {
            get {
                return ResourceManager.GetString("CMN_Stopped", resourceCulture);
            }
        }
        
        public static string CMN_Storage_Box {
            get {
                return ResourceManager.GetString("CMN_Storage_Box", resourceCulture);
            }
        }
        
        public static string CMN_Summary {
            get {
                return ResourceManager.GetString("CMN_Summary", resourceCulture);
            }
        }
        
        public static string CMN_SYNC_CANCEL_CONFIRM {
            get {
                return ResourceManager.GetString("CMN_SYNC_CANCEL_CONFIRM", resourceCulture);
            }
        }
        
        public static string CMN_SYNC_CANCEL_INFO {
            get {
                return ResourceManager.GetString("CMN_SYNC_CANCEL_INFO", resourceCulture);
            }
        }
        
        public static string CMN_SYNC_COMPLETED {
            get {
                return ResourceManager.GetString("CMN_SYNC_COMPLETED", resourceCulture);
            }
        }
        
        public static string CMN_TargetName {
            get {
                return ResourceManager.GetString("CMN_TargetName", resourceCulture);
            }
        }
        
        public static string CMN_Theme {
            get {
                return ResourceManager.GetString("CMN_Theme", resourceCulture);
            }
        }
        
        public static string CMN_ThirdWeek {
            get {
                return ResourceManager.GetString("CMN_ThirdWeek", resourceCulture);
            }
        }
        
        public static string CMN_Time {
            get {
                return ResourceManager.GetString("CMN_Time", resourceCulture);
            }
        }
        
        public static string CMN_Title {
            get {
                return ResourceManager.GetString("CMN_Title", resourceCulture);
            }
        }
        
        public static string CMN_TitleRequired {
            get {
                return ResourceManager.GetString("CMN_TitleRequired", resourceCulture);
            }
        }
        
        public static string CMN_TitleRequired1 {
            get {
                return ResourceManager.GetString("CMN_TitleRequired1", resourceCulture);
            }
        }
        
        public static string CMN_To_Web {
            get {
                return ResourceManager.GetString("CMN_To_Web", resourceCulture);
            }
        }
        
        public static string CMN_Toast_Burning_Complete {
            get {
                return ResourceManager.GetString("CMN_Toast_Burning_Complete", resourceCulture);
            }
        }
        
        public static string CMN_Toast_Burning_Failed {
            get {
                return ResourceManager.GetString("CMN_Toast_Burning_Failed", resourceCulture);
            }
        }
        
        public static string CMN_Toast_Ripping_Complete {
            get {
                return ResourceManager.GetString("CMN_Toast_Ripping_Complete", resourceCulture);
            }
        }
        
        public static string CMN_Toast_Ripping_Failed {
            get {
                return ResourceManager.GetString("CMN_Toast_Ripping_Failed", resourceCulture);
            }
        }
        
        public static string CMN_Toast_ServiceTransfer_Complete {
            get {
                return ResourceManager.GetString("CMN_Toast_ServiceTransfer_Complete", resourceCulture);
            }
        }
        
        public static string CMN_Toast_Transfer_Cancel {
            get {
                return ResourceManager.GetString("CMN_Toast_Transfer_Cancel", resourceCulture);
            }
        }
        
        public static string CMN_Toast_Transfer_Cancel_MultiFile {
            get {
                return ResourceManager.GetString("CMN_Toast_Transfer_Cancel_MultiFile", resourceCulture);
            }
        }
        
        public static string CMN_Toast_Transfer_Complete {
            get {
                return ResourceManager.GetString("CMN_Toast_Transfer_Complete", resourceCulture);
            }
        }
        
        public static string CMN_Toast_Transfer_Complete2 {
            get {
                return ResourceManager.GetString("CMN_Toast_Transfer_Complete2", resourceCulture);
            }
        }
        
        public static string CMN_Toast_Transfer_Failed_DeviceDisconnect {
            get {
                return ResourceManager.GetString("CMN_Toast_Transfer_Failed_DeviceDisconnect", resourceCulture);
            }
        }
        
        public static string CMN_Toast_Transfer_Failed_FullDisk {
            get {
                return ResourceManager.GetString("CMN_Toast_Transfer_Failed_FullDisk", resourceCulture);
            }
        }
        
        public static string CMN_Toast_Transfer_Failed_NetworkDisconnect {
            get {
                return ResourceManager.GetString("CMN_Toast_Transfer_Failed_NetworkDisconnect", resourceCulture);
            }
        }
        
        public static string CMN_Tooltip_Close_Text {
            get {
                return ResourceManager.GetString("CMN_Tooltip_Close_Text", resourceCulture);
            }
        }
        
        public static string CMN_Tooltip_Close_Title {
            get {
                return ResourceManager.GetString("CMN_Tooltip_Close_Title", resourceCulture);
            }
        }
        
        public static string CMN_Tooltip_FoldView_Text {
            get {
                return ResourceManager.GetString("CMN_Tooltip_FoldView_Text", resourceCulture);
            }
        }
        
        public static string CMN_Tooltip_FoldView_Title {
            get {
                return ResourceManager.GetString("CMN_Tooltip_FoldView_Title", resourceCulture);
            }
        }
        
        public static string CMN_Tooltip_Maxmize_Text {
            get {
                return ResourceManager.GetString("CMN_Tooltip_Maxmize_Text", resourceCulture);
            }
        }
        
        public static string CMN_Tooltip_Maxmize_Title {
            get {
                return ResourceManager.GetString("CMN_Tooltip_Maxmize_Title", resourceCulture);
            }
        }
        
        public static string CMN_Tooltip_Minimize_Text {
            get {
                return ResourceManager.GetString("CMN_Tooltip_Minimize_Text", resourceCulture);
            }
        }
        
        public static string CMN_Tooltip_Minimize_Title {
            get {
                return ResourceManager.GetString("CMN_Tooltip_Minimize_Title", resourceCulture);
            }
        }
        
        public static string CMN_Total_Progress {
            get {
                return ResourceManager.GetString("CMN_Total_Progress", resourceCulture);
            }
        }
        
        public static string CMN_TotalTrack {
            get {
                return ResourceManager.GetString("CMN_TotalTrack", resourceCulture);
            }
        }
        
        public static string CMN_Track {
            get {
                return ResourceManager.GetString("CMN_Track", resourceCulture);
            }
        }
        
        public static string CMN_TrackLength {
            get {
                return ResourceManager.GetString("CMN_TrackLength", resourceCulture);
            }
        }
        
        public static string CMN_TrackNo {
            get {
                return ResourceManager.GetString("CMN_TrackNo", resourceCulture);
            }
        }
        
        public static string CMN_Transfer_CancelResult {
            get {
                return ResourceManager.GetString("CMN_Transfer_CancelResult", resourceCulture);
            }
        }
        
        public static string CMN_Transfer_CompleteMsg2 {
            get {
                return ResourceManager.GetString("CMN_Transfer_CompleteMsg2", resourceCulture);
            }
        }
        
        public static string CMN_Transfer_Failed {
            get {
                return ResourceManager.GetString("CMN_Transfer_Failed", resourceCulture);
            }
        }
        
        public static string CMN_Transfer_LengthError {
            get {
                return ResourceManager.GetString("CMN_Transfer_LengthError", resourceCulture);
            }
        }
        
        public static string CMN_Transfer_Result {
            get {
                return ResourceManager.GetString("CMN_Transfer_Result", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Button_Cancel {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Button_Cancel", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Button_CheckLater {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Button_CheckLater", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Button_CheckNow {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Button_CheckNow", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Calendar_Delete {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Calendar_Delete", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Calendar_Device_Loading {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Calendar_Device_Loading", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Calendar_Device_Transferring {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Calendar_Device_Transferring", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Calendar_Device_Transferring_Completed {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Calendar_Device_Transferring_Completed", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Calendar_PC_Loading {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Calendar_PC_Loading", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Calendar_PC_Transferring {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Calendar_PC_Transferring", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Calendar_PC_Transferring_Completed {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Calendar_PC_Transferring_Completed", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Calendar_Transferring_Completed {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Calendar_Transferring_Completed", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_MSGViewr_Device_Transferring {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_MSGViewr_Device_Transferring", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_MSGViewr_Device_Transferring_Completed {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_MSGViewr_Device_Transferring_Completed", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_MSGViewr_PC_Transferring {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_MSGViewr_PC_Transferring", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_MSGViewr_PC_Transferring_Completed {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_MSGViewr_PC_Transferring_Completed", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_MyDiary_Device_Transferring_Completed {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_MyDiary_Device_Transferring_Completed", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_MyDiary_PC_Transferring_Completed {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_MyDiary_PC_Transferring_Completed", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_PB_AddedMsg {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_PB_AddedMsg", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_PB_CanceledMsg {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_PB_CanceledMsg", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_PB_Device_Transferring {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_PB_Device_Transferring", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_PB_Device_Transferring_Completed {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_PB_Device_Transferring_Completed", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_PB_InfoMsg {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_PB_InfoMsg", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_PB_PC_Transferring {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_PB_PC_Transferring", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_PB_PC_Transferring_Completed {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_PB_PC_Transferring_Completed", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_PB_ShowSupportedMsg {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_PB_ShowSupportedMsg", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Timetable_Device_Transferring_Completed {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Timetable_Device_Transferring_Completed", resourceCulture);
            }
        }
        
        public static string CMN_TransferDlg_Timetable_PC_Transferring_Completed {
            get {
                return ResourceManager.GetString("CMN_TransferDlg_Timetable_PC_Transferring_Completed", resourceCulture);
            }
        }
        
        public static string CMN_TransferToDevice {
            get {
                return ResourceManager.GetString("CMN_TransferToDevice", resourceCulture);
            }
        }
        
        public static string CMN_Uninstall {
            get {
                return ResourceManager.GetString("CMN_Uninstall", resourceCulture);
            }
        }
        
        public static string CMN_Unit {
            get {
                return ResourceManager.GetString("CMN_Unit", resourceCulture);
            }
        }
        
        public static string CMN_Unknown {
            get {
                return ResourceManager.GetString("CMN_Unknown", resourceCulture);
            }
        }
        
        public static string CMN_Unknown_media {
            get {
                return ResourceManager.GetString("CMN_Unknown_media", resourceCulture);
            }
        }
        
        public static string CMN_UnknownTitle {
            get {
                return ResourceManager.GetString("CMN_UnknownTitle", resourceCulture);
            }
        }
        
        public static string CMN_Untitled {
            get {
                return ResourceManager.GetString("CMN_Untitled", resourceCulture);
            }
        }
        
        public static string CMN_Untitled_Num {
            get {
                return ResourceManager.GetString("CMN_Untitled_Num", resourceCulture);
            }
        }
        
        public static string CMN_Update {
            get {
                return ResourceManager.GetString("CMN_Update", resourceCulture);
            }
        }
        
        public static string CMN_Usb_Search {
            get {
                return ResourceManager.GetString("CMN_Usb_Search", resourceCulture);
            }
        }
        
        public static string CMN_UserName {
            get {
                return ResourceManager.GetString("CMN_UserName", resourceCulture);
            }
        }
        
        public static string CMN_Version {
            get {
                return ResourceManager.GetString("CMN_Version", resourceCulture);
            }
        }
        
        public static string CMN_VersionInfo {
            get {
                return ResourceManager.GetString("CMN_VersionInfo", resourceCulture);
            }
        }
        
        public static string CMN_Video {
            get {
                return ResourceManager.GetString("CMN_Video", resourceCulture);
            }
        }
        
        public static string CMN_Video_Transform_Setting {
            get {
                return ResourceManager.GetString("CMN_Video_Transform_Setting", resourceCulture);
            }
        }
        
        public static string CMN_Videos {
            get {
                return ResourceManager.GetString("CMN_Videos", resourceCulture);
            }
        }
        
        public static string CMN_View {
            get {
                return ResourceManager.GetString("CMN_View", resourceCulture);
            }
        }
        
        public static string CMN_View100 {
            get {
                return ResourceManager.GetString("CMN_View100", resourceCulture);
            }
        }
        
        public static string CMN_View200 {
            get {
                return ResourceManager.GetString("CMN_View200", resourceCulture);
            }
        }
        
        public static string CMN_View50 {
            get {
                return ResourceManager.GetString("CMN_View50", resourceCulture);
            }
        }
        
        public static string CMN_Volume_Set {
            get {
                return ResourceManager.GetString("CMN_Volume_Set", resourceCulture);
            }
        }
        
        public static string CMN_WaitAMomnet {
            get {
                return ResourceManager.GetString("CMN_WaitAMomnet", resourceCulture);
            }
        }
        
        public static string CMN_Warning {
            get {
                return ResourceManager.GetString("CMN_Warning", resourceCulture);
            }
        }
        
        public static string CMN_Widget_Name {
            get {
                return ResourceManager.GetString("CMN_Widget_Name", resourceCulture);
            }
        }
        
        public static string CMN_widget_will_run {
            get {
                return ResourceManager.GetString("CMN_widget_will_run", resourceCulture);
            }
        }
        
        public static string CMN_WidgetUninstall {
            get {
                return ResourceManager.GetString("CMN_WidgetUninstall", resourceCulture);
            }
        }
        
        public static string CMN_WindowSwitch {
            get {
                return ResourceManager.GetString("CMN_WindowSwitch", resourceCulture);
            }
        }
        
        public static string CMN_WM_PHONEMODE {
            get {
                return ResourceManager.GetString("CMN_WM_PHONEMODE", resourceCulture);
            }
        }
        
        public static string CMN_WrongPassword {
            get {
                return ResourceManager.GetString("CMN_WrongPassword", resourceCulture);
            }
        }
        
        public static string CMN_WrongPath {
            get {
                return ResourceManager.GetString("CMN_WrongPath", resourceCulture);
            }
        }
        
        public static string CMN_Year {
            get {
                return ResourceManager.GetString("CMN_Year", resourceCulture);
            }
        }
        
        public static string CMN_Yes {
            get {
                return ResourceManager.GetString("CMN_Yes", resourceCulture);
            }
        }
        
        public static string CMN_Yes_To_All {
            get {
                return ResourceManager.GetString("CMN_Yes_To_All", resourceCulture);
            }
        }
        
        public static string CMT_DeleteComplete {
            get {
                return ResourceManager.GetString("CMT_DeleteComplete", resourceCulture);
            }
        }
        
        public static string CMT_DeleteComplete1 {
            get {
                return ResourceManager.GetString("CMT_DeleteComplete1", resourceCulture);
            }
        }
        
        public static string CMT_DeleteComplete2 {
            get {
                return ResourceManager.GetString("CMT_DeleteComplete2", resourceCulture);
            }
        }
        
        public static string CSV_EXPORT_MSG {
            get {
                return ResourceManager.GetString("CSV_EXPORT_MSG", resourceCulture);
            }
        }
        
        public static string CSV_EXPORT_Option {
            get {
                return ResourceManager.GetString("CSV_EXPORT_Option", resourceCulture);
            }
        }
        
        public static string CSV_Export_Option1 {
            get {
                return ResourceManager.GetString("CSV_Export_Option1", resourceCulture);
            }
        }
        
        public static string CSV_Export_Option2 {
            get {
                return ResourceManager.GetString("CSV_Export_Option2", resourceCulture);
            }
        }
        
        public static string CSV_Export_OptionDesc {
            get {
                return ResourceManager.GetString("CSV_Export_OptionDesc", resourceCulture);
            }
        }
        
        public static string CSV_EXPORT_TITLE {
            get {
                return ResourceManager.GetString("CSV_EXPORT_TITLE", resourceCulture);
            }
        }
        
        public static string CSV_IMPORT_MSG {
            get {
                return ResourceManager.GetString("CSV_IMPORT_MSG", resourceCulture);
            }
        }
        
        public static string CSV_Import_Option {
            get {
                return ResourceManager.GetString("CSV_Import_Option", resourceCulture);
            }
        }
        
        public static string CSV_Import_Option1 {
            get {
                return ResourceManager.GetString("CSV_Import_Option1", resourceCulture);
            }
        }
        
        public static string CSV_Import_Option2 {
            get {
                return ResourceManager.GetString("CSV_Import_Option2", resourceCulture);
            }
        }
        
        public static string CSV_Import_OptionDesc {
            get {
                return ResourceManager.GetString("CSV_Import_OptionDesc", resourceCulture);
            }
        }
        
        public static string CSV_IMPORT_TITLE {
            get {
                return ResourceManager.GetString("CSV_IMPORT_TITLE", resourceCulture);
            }
        }
        
        public static string CSV_InDetail {
            get {
                return ResourceManager.GetString("CSV_InDetail", resourceCulture);
            }
        }
        
        public static string CSV_MAP_COL_FILE {
            get {
                return ResourceManager.GetString("CSV_MAP_COL_FILE", resourceCulture);
            }
        }
        
        public static string CSV_MAP_COL_PHONEBOOK {
            get {
                return ResourceManager.GetString("CSV_MAP_COL_PHONEBOOK", resourceCulture);
            }
        }
        
        public static string CSV_MAP_SELECTTYPEBYUSER {
            get {
                return ResourceManager.GetString("CSV_MAP_SELECTTYPEBYUSER", resourceCulture);
            }
        }
        
        public static string CSV_MAP_TITLE {
            get {
                return ResourceManager.GetString("CSV_MAP_TITLE", resourceCulture);
            }
        }
        
        public static string CSV_Mapping_Message {
            get {
                return ResourceManager.GetString("CSV_Mapping_Message", resourceCulture);
            }
        }
        
        public static string CSV_SelectEncoding {
            get {
                return ResourceManager.GetString("CSV_SelectEncoding", resourceCulture);
            }
        }
        
        public static string CSV_SET_MSG {
            get {
                return ResourceManager.GetString("CSV_SET_MSG", resourceCulture);
            }
        }
        
        public static string CSV_SET_TITLE {
            get {
                return ResourceManager.GetString("CSV_SET_TITLE", resourceCulture);
            }
        }
        
        public static string CSV_WRONG_HEADER {
            get {
                return ResourceManager.GetString("CSV_WRONG_HEADER", resourceCulture);
            }
        }
        
        public static string CTM_AccessFail {
            get {
                return ResourceManager.GetString("CTM_AccessFail", resourceCulture);
            }
        }
        
        public static string CTM_ActionButton {
            get {
                return ResourceManager.GetString("CTM_ActionButton", resourceCulture);
            }
        }
        
        public static string CTM_ActiveYear {
            get {
                return ResourceManager.GetString("CTM_ActiveYear", resourceCulture);
            }
        }
        
        public static string CTM_ADD_schedule {
            get {
                return ResourceManager.GetString("CTM_ADD_schedule", resourceCulture);
            }
        }
        
        public static string CTM_AddCancelQ {
            get {
                return ResourceManager.GetString("CTM_AddCancelQ", resourceCulture);
            }
        }
        
        public static string CTM_AddCondition {
            get {
                return ResourceManager.GetString("CTM_AddCondition", resourceCulture);
            }
        }
        
        public static string CTM_AdditionalFunction {
            get {
                return ResourceManager.GetString("CTM_AdditionalFunction", resourceCulture);
            }
        }
        
        public static string CTM_AddMusic {
            get {
                return ResourceManager.GetString("CTM_AddMusic", resourceCulture);
            }
        }
        
        public static string CTM_AddMusicNonAutoUpdte {
            get {
                return ResourceManager.GetString("CTM_AddMusicNonAutoUpdte", resourceCulture);
            }
        }
        
        public static string CTM_AddMusicUpdateQ {
            get {
                return ResourceManager.GetString("CTM_AddMusicUpdateQ", resourceCulture);
            }
        }
        
        public static string CTM_AddNewPlayList {
            get {
                return ResourceManager.GetString("CTM_AddNewPlayList", resourceCulture);
            }
        }
        
        public static string CTM_AddRestriction {
            get {
                return ResourceManager.GetString("CTM_AddRestriction", resourceCulture);
            }
        }
        
        public static string CTM_AddTag {
            get {
                return ResourceManager.GetString("CTM_AddTag", resourceCulture);
            }
        }
        
        public static string CTM_AddToAlbum {
            get {
                return ResourceManager.GetString("CTM_AddToAlbum", resourceCulture);
            }
        }
        
        public static string CTM_AddToPlayList {
            get {
                return ResourceManager.GetString("CTM_AddToPlayList", resourceCulture);
            }
        }
        
        public static string CTM_AdjustSyncSongWord {
            get {
                return ResourceManager.GetString("CTM_AdjustSyncSongWord", resourceCulture);
            }
        }
        
    }
}
