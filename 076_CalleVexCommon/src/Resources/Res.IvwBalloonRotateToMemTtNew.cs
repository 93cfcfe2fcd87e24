namespace CalleVex.Common.Resources {
    public partial class Res {

        public static string IVW_Balloon_RotateCCW {
            get { return ResourceManager.GetString("IVW_Balloon_RotateCCW", resourceCulture); }
        }

        public static string IVW_Balloon_RotateCW {
            get { return ResourceManager.GetString("IVW_Balloon_RotateCW", resourceCulture); }
        }

        public static string IVW_Balloon_SaveFile {
            get { return ResourceManager.GetString("IVW_Balloon_SaveFile", resourceCulture); }
        }

        public static string IVW_Balloon_Setting {
            get { return ResourceManager.GetString("IVW_Balloon_Setting", resourceCulture); }
        }

        public static string IVW_Balloon_SlideShow {
            get { return ResourceManager.GetString("IVW_Balloon_SlideShow", resourceCulture); }
        }

        public static string IVW_Balloon_ZoomIn {
            get { return ResourceManager.GetString("IVW_Balloon_ZoomIn", resourceCulture); }
        }

        public static string IVW_Balloon_ZoomOut {
            get { return ResourceManager.GetString("IVW_Balloon_ZoomOut", resourceCulture); }
        }

        public static string IVW_ContainCantEditFile {
            get { return ResourceManager.GetString("IVW_ContainCantEditFile", resourceCulture); }
        }

        public static string IVW_CopyToClipBoard {
            get { return ResourceManager.GetString("IVW_CopyToClipBoard", resourceCulture); }
        }

        public static string IVW_CopyToClipBoardFail {
            get { return ResourceManager.GetString("IVW_CopyToClipBoardFail", resourceCulture); }
        }

        public static string IVW_DelFiles {
            get { return ResourceManager.GetString("IVW_DelFiles", resourceCulture); }
        }

        public static string IVW_DoNotRevert {
            get { return ResourceManager.GetString("IVW_DoNotRevert", resourceCulture); }
        }

        public static string IVW_DoRevert {
            get { return ResourceManager.GetString("IVW_DoRevert", resourceCulture); }
        }
        
        public static string IVW_FitImage1 {
            get { return ResourceManager.GetString("IVW_FitImage1", resourceCulture); }
        }

        public static string IVW_FitImage2 {
            get { return ResourceManager.GetString("IVW_FitImage2", resourceCulture); }
        }

        public static string IVW_FitImage3 {
            get { return ResourceManager.GetString("IVW_FitImage3", resourceCulture); }
        }

        public static string IVW_FitImageClose {
            get { return ResourceManager.GetString("IVW_FitImageClose", resourceCulture); }
        }

        public static string IVW_MainDescription {
            get { return ResourceManager.GetString("IVW_MainDescription", resourceCulture); }
        }

        public static string IVW_MainTitle {
            get { return ResourceManager.GetString("IVW_MainTitle", resourceCulture); }
        }

        public static string IVW_Message_DelAlbum {
            get { return ResourceManager.GetString("IVW_Message_DelAlbum", resourceCulture); }
        }

        public static string IVW_Message_ErrorAlbumGridView {
            get { return ResourceManager.GetString("IVW_Message_ErrorAlbumGridView", resourceCulture); }
        }

        public static string IVW_Message_ErrorAlbumKeyChange {
            get { return ResourceManager.GetString("IVW_Message_ErrorAlbumKeyChange", resourceCulture); }
        }

        public static string IVW_Message_ErrorAlbumName {
            get { return ResourceManager.GetString("IVW_Message_ErrorAlbumName", resourceCulture); }
        }

        public static string IVW_Message_ErrorImageSize {
            get { return ResourceManager.GetString("IVW_Message_ErrorImageSize", resourceCulture); }
        }

        public static string IVW_Message_ErrorLoadImageList {
            get { return ResourceManager.GetString("IVW_Message_ErrorLoadImageList", resourceCulture); }
        }

        public static string IVW_Message_ErrorOpenImage {
            get { return ResourceManager.GetString("IVW_Message_ErrorOpenImage", resourceCulture); }
        }

        public static string IVW_Message_ExitFullScreen {
            get { return ResourceManager.GetString("IVW_Message_ExitFullScreen", resourceCulture); }
        }

        public static string IVW_Message_NewAlbum {
            get { return ResourceManager.GetString("IVW_Message_NewAlbum", resourceCulture); }
        }

        public static string IVW_Message_NotFineFile {
            get { return ResourceManager.GetString("IVW_Message_NotFineFile", resourceCulture); }
        }

        public static string IVW_Message_NotSupportFormat {
            get { return ResourceManager.GetString("IVW_Message_NotSupportFormat", resourceCulture); }
        }

        public static string IVW_NoAlbumSelect {
            get { return ResourceManager.GetString("IVW_NoAlbumSelect", resourceCulture); }
        }

        public static string IVW_PasteFromClipBoard {
            get { return ResourceManager.GetString("IVW_PasteFromClipBoard", resourceCulture); }
        }

        public static string IVW_PasteFromClipBoardFail {
            get { return ResourceManager.GetString("IVW_PasteFromClipBoardFail", resourceCulture); }
        }

        public static string IVW_PlaySlideShow {
            get { return ResourceManager.GetString("IVW_PlaySlideShow", resourceCulture); }
        }

        public static string IVW_PleaseSelectImage {
            get { return ResourceManager.GetString("IVW_PleaseSelectImage", resourceCulture); }
        }

        public static string IVW_PrintFail {
            get { return ResourceManager.GetString("IVW_PrintFail", resourceCulture); }
        }

        public static string IVW_Revert {
            get { return ResourceManager.GetString("IVW_Revert", resourceCulture); }
        }
        
        public static string IVW_RotateCCW {
            get { return ResourceManager.GetString("IVW_RotateCCW", resourceCulture); }
        }

        public static string IVW_RotateCW {
            get { return ResourceManager.GetString("IVW_RotateCW", resourceCulture); }
        }

        public static string IVW_SaveImage {
            get { return ResourceManager.GetString("IVW_SaveImage", resourceCulture); }
        }

        public static string IVW_SlideShow {
            get { return ResourceManager.GetString("IVW_SlideShow", resourceCulture); }
        }

        public static string IVW_SlideShowAnimation {
            get { return ResourceManager.GetString("IVW_SlideShowAnimation", resourceCulture); }
        }

        public static string IVW_SlideShowAnimation1 {
            get { return ResourceManager.GetString("IVW_SlideShowAnimation1", resourceCulture); }
        }

        public static string IVW_SlideShowAnimation2 {
            get { return ResourceManager.GetString("IVW_SlideShowAnimation2", resourceCulture); }
        }

        public static string IVW_SlideShowAnimation3 {
            get { return ResourceManager.GetString("IVW_SlideShowAnimation3", resourceCulture); }
        }

        public static string IVW_SlideShowAnimation4 {
            get { return ResourceManager.GetString("IVW_SlideShowAnimation4", resourceCulture); }
        }

        public static string IVW_SlideShowAnimation5 {
            get { return ResourceManager.GetString("IVW_SlideShowAnimation5", resourceCulture); }
        }

        public static string IVW_SlideShowAnimation6 {
            get { return ResourceManager.GetString("IVW_SlideShowAnimation6", resourceCulture); }
        }

        public static string IVW_SlideShowAnimation7 {
            get { return ResourceManager.GetString("IVW_SlideShowAnimation7", resourceCulture); }
        }

        public static string IVW_SlideShowAnimation8 {
            get { return ResourceManager.GetString("IVW_SlideShowAnimation8", resourceCulture); }
        }

        public static string IVW_SlideShowAnimation9 {
            get { return ResourceManager.GetString("IVW_SlideShowAnimation9", resourceCulture); }
        }
        
        public static string IVW_SlideShowAutoRotate {
            get { return ResourceManager.GetString("IVW_SlideShowAutoRotate", resourceCulture); }
        }

        public static string IVW_SlideShowAutoRotate1 {
            get { return ResourceManager.GetString("IVW_SlideShowAutoRotate1", resourceCulture); }
        }

        public static string IVW_SlideShowAutoRotate2 {
            get { return ResourceManager.GetString("IVW_SlideShowAutoRotate2", resourceCulture); }
        }

        public static string IVW_SlideShowLength {
            get { return ResourceManager.GetString("IVW_SlideShowLength", resourceCulture); }
        }

        public static string IVW_SlideShowLength1 {
            get { return ResourceManager.GetString("IVW_SlideShowLength1", resourceCulture); }
        }

        public static string IVW_SlideShowLength2 {
            get { return ResourceManager.GetString("IVW_SlideShowLength2", resourceCulture); }
        }

        public static string IVW_SlideShowLength3 {
            get { return ResourceManager.GetString("IVW_SlideShowLength3", resourceCulture); }
        }

        public static string IVW_SlideShowLength4 {
            get { return ResourceManager.GetString("IVW_SlideShowLength4", resourceCulture); }
        }

        public static string IVW_SlideShowRepeat {
            get { return ResourceManager.GetString("IVW_SlideShowRepeat", resourceCulture); }
        }

        public static string IVW_SlideShowRepeat1 {
            get { return ResourceManager.GetString("IVW_SlideShowRepeat1", resourceCulture); }
        }

        public static string IVW_SlideShowRepeat2 {
            get { return ResourceManager.GetString("IVW_SlideShowRepeat2", resourceCulture); }
        }

        public static string IVW_SlideshowStart {
            get { return ResourceManager.GetString("IVW_SlideshowStart", resourceCulture); }
        }

        public static string IVW_SlideshowStop {
            get { return ResourceManager.GetString("IVW_SlideshowStop", resourceCulture); }
        }

        public static string IVW_StartUpGuide1 {
            get { return ResourceManager.GetString("IVW_StartUpGuide1", resourceCulture); }
        }
        
        public static string IVW_ViewPhoto {
            get { return ResourceManager.GetString("IVW_ViewPhoto", resourceCulture); }
        }

        public static string MDG_ADDED_SENT {
            get { return ResourceManager.GetString("MDG_ADDED_SENT", resourceCulture); }
        }

        public static string MDG_ADDED_SENT1 {
            get { return ResourceManager.GetString("MDG_ADDED_SENT1", resourceCulture); }
        }

        public static string MDG_BACK_FROM_FIRST {
            get { return ResourceManager.GetString("MDG_BACK_FROM_FIRST", resourceCulture); }
        }

        public static string MDG_BACKUP_AMOUNT {
            get { return ResourceManager.GetString("MDG_BACKUP_AMOUNT", resourceCulture); }
        }

        public static string MDG_BACKUP_DATES {
            get { return ResourceManager.GetString("MDG_BACKUP_DATES", resourceCulture); }
        }

        public static string MDG_BACKUP_FILE {
            get { return ResourceManager.GetString("MDG_BACKUP_FILE", resourceCulture); }
        }

        public static string MDG_BACKUPED_ITEMS {
            get { return ResourceManager.GetString("MDG_BACKUPED_ITEMS", resourceCulture); }
        }

        public static string MDG_COMPLETE_TRANSFER {
            get { return ResourceManager.GetString("MDG_COMPLETE_TRANSFER", resourceCulture); }
        }

        public static string MDG_DATA_TRANSFER {
            get { return ResourceManager.GetString("MDG_DATA_TRANSFER", resourceCulture); }
        }

        public static string MDG_DURINGDATA_DONOTDISCONNECT {
            get { return ResourceManager.GetString("MDG_DURINGDATA_DONOTDISCONNECT", resourceCulture); }
        }

        public static string MDG_EXTERNAL {
            get { return ResourceManager.GetString("MDG_EXTERNAL", resourceCulture); }
        }

        public static string MDG_FAIL {
            get { return ResourceManager.GetString("MDG_FAIL", resourceCulture); }
        }

        public static string MDG_FAIL_ITEMNUM {
            get { return ResourceManager.GetString("MDG_FAIL_ITEMNUM", resourceCulture); }
        }

        public static string MDG_FFAIL_FILESIZE {
            get { return ResourceManager.GetString("MDG_FFAIL_FILESIZE", resourceCulture); }
        }

        public static string MDG_FINDFILE {
            get { return ResourceManager.GetString("MDG_FINDFILE", resourceCulture); }
        }

        public static string MDG_INFOMATION_SELECTFILE {
            get { return ResourceManager.GetString("MDG_INFOMATION_SELECTFILE", resourceCulture); }
        }

        public static string MDG_INTERNAL {
            get { return ResourceManager.GetString("MDG_INTERNAL", resourceCulture); }
        }

        public static string MDG_MENU_TITLE {
            get { return ResourceManager.GetString("MDG_MENU_TITLE", resourceCulture); }
        }

        public static string MDG_MSG_CANCEL1 {
            get { return ResourceManager.GetString("MDG_MSG_CANCEL1", resourceCulture); }
        }

        public static string MDG_MSG_CANCEL2 {
            get { return ResourceManager.GetString("MDG_MSG_CANCEL2", resourceCulture); }
        }
        
        public static string MDG_MSG_CANCEL3 {
            get { return ResourceManager.GetString("MDG_MSG_CANCEL3", resourceCulture); }
        }

        public static string MDG_MSG_EXEC_FAIL {
            get { return ResourceManager.GetString("MDG_MSG_EXEC_FAIL", resourceCulture); }
        }

        public static string MDG_MSG_EXIT {
            get { return ResourceManager.GetString("MDG_MSG_EXIT", resourceCulture); }
        }

        public static string MDG_MSG_WRONGFILE {
            get { return ResourceManager.GetString("MDG_MSG_WRONGFILE", resourceCulture); }
        }

        public static string MDG_NoRestoreFileMessage1 {
            get { return ResourceManager.GetString("MDG_NoRestoreFileMessage1", resourceCulture); }
        }

        public static string MDG_NoRestoreFileMessage2 {
            get { return ResourceManager.GetString("MDG_NoRestoreFileMessage2", resourceCulture); }
        }

        public static string MDG_PHOTO_SENDING {
            get { return ResourceManager.GetString("MDG_PHOTO_SENDING", resourceCulture); }
        }

        public static string MDG_REFRESH {
            get { return ResourceManager.GetString("MDG_REFRESH", resourceCulture); }
        }

        public static string MDG_SELECT_MEMORY {
            get { return ResourceManager.GetString("MDG_SELECT_MEMORY", resourceCulture); }
        }

        public static string MDG_START_SEND {
            get { return ResourceManager.GetString("MDG_START_SEND", resourceCulture); }
        }

        public static string MDG_STEP {
            get { return ResourceManager.GetString("MDG_STEP", resourceCulture); }
        }

        public static string MDG_TITLE_STEP1 {
            get { return ResourceManager.GetString("MDG_TITLE_STEP1", resourceCulture); }
        }

        public static string MDG_TITLE_STEP2 {
            get { return ResourceManager.GetString("MDG_TITLE_STEP2", resourceCulture); }
        }

        public static string MDG_TRANSFER_BACKUP_DATA {
            get { return ResourceManager.GetString("MDG_TRANSFER_BACKUP_DATA", resourceCulture); }
        }

        public static string MDG_TRANSFER_DATAFILE {
            get { return ResourceManager.GetString("MDG_TRANSFER_DATAFILE", resourceCulture); }
        }

        public static string MDG_TRANSFER_TARGET {
            get { return ResourceManager.GetString("MDG_TRANSFER_TARGET", resourceCulture); }
        }

        public static string MDG_TRANSFERING_CALENDAR {
            get { return ResourceManager.GetString("MDG_TRANSFERING_CALENDAR", resourceCulture); }
        }

        public static string MDG_TRANSFERING_MEMO {
            get { return ResourceManager.GetString("MDG_TRANSFERING_MEMO", resourceCulture); }
        }

        public static string MDG_TRANSFERING_MMS {
            get { return ResourceManager.GetString("MDG_TRANSFERING_MMS", resourceCulture); }
        }

        public static string MDG_TRANSFERING_MUSIC {
            get { return ResourceManager.GetString("MDG_TRANSFERING_MUSIC", resourceCulture); }
        }

        public static string MDG_TRANSFERING_PHONEBOOK {
            get { return ResourceManager.GetString("MDG_TRANSFERING_PHONEBOOK", resourceCulture); }
        }

        public static string MDG_TRANSFERING_PHOTO {
            get { return ResourceManager.GetString("MDG_TRANSFERING_PHOTO", resourceCulture); }
        }

        public static string MDG_TRANSFERING_SMS {
            get { return ResourceManager.GetString("MDG_TRANSFERING_SMS", resourceCulture); }
        }

        public static string MDG_TRANSFERING_VIDEO {
            get { return ResourceManager.GetString("MDG_TRANSFERING_VIDEO", resourceCulture); }
        }

        public static string MDG_WARNING_CANCEL {
            get { return ResourceManager.GetString("MDG_WARNING_CANCEL", resourceCulture); }
        }

        public static string MDG_WARNING_DISCONNECT {
            get { return ResourceManager.GetString("MDG_WARNING_DISCONNECT", resourceCulture); }
        }

        public static string MDG_WARNING_DISCSIZE {
            get { return ResourceManager.GetString("MDG_WARNING_DISCSIZE", resourceCulture); }
        }

        public static string MDG_WARNING_NOITEM {
            get { return ResourceManager.GetString("MDG_WARNING_NOITEM", resourceCulture); }
        }

        public static string MEM_Alarm_EnterMemo {
            get { return ResourceManager.GetString("MEM_Alarm_EnterMemo", resourceCulture); }
        }

        public static string MEM_Color {
            get { return ResourceManager.GetString("MEM_Color", resourceCulture); }
        }
        
        public static string MEM_DetailWnd_EnterContents {
            get { return ResourceManager.GetString("MEM_DetailWnd_EnterContents", resourceCulture); }
        }

        public static string MEM_DetailWnd_EnterContentText {
            get { return ResourceManager.GetString("MEM_DetailWnd_EnterContentText", resourceCulture); }
        }
        
        public static string MEM_DevInfo_ImportData {
            get { return ResourceManager.GetString("MEM_DevInfo_ImportData", resourceCulture); }
        }
        
        public static string MEM_DevInfo_OpenTitle {
            get { return ResourceManager.GetString("MEM_DevInfo_OpenTitle", resourceCulture); }
        }
        
        public static string MEM_DevInfo_SaveTitle {
            get { return ResourceManager.GetString("MEM_DevInfo_SaveTitle", resourceCulture); }
        }
        
        public static string MEM_GuideText_ApplyingDataToPhone {
            get { return ResourceManager.GetString("MEM_GuideText_ApplyingDataToPhone", resourceCulture); }
        }
        
        public static string MEM_GuideText_CompleteSavingMemo {
            get { return ResourceManager.GetString("MEM_GuideText_CompleteSavingMemo", resourceCulture); }
        }

        public static string MEM_GuideText_CompleteSavingMemoToPc {
            get { return ResourceManager.GetString("MEM_GuideText_CompleteSavingMemoToPc", resourceCulture); }
        }

        public static string MEM_GuideText_LoadingMemo {
            get { return ResourceManager.GetString("MEM_GuideText_LoadingMemo", resourceCulture); }
        }

        public static string MEM_GuideText_OpenLocalFileWait {
            get { return ResourceManager.GetString("MEM_GuideText_OpenLocalFileWait", resourceCulture); }
        }

        public static string MEM_GuideText_ReConnectValid {
            get { return ResourceManager.GetString("MEM_GuideText_ReConnectValid", resourceCulture); }
        }

        public static string MEM_IsNotCopiedItems {
            get { return ResourceManager.GetString("MEM_IsNotCopiedItems", resourceCulture); }
        }
        
        public static string MEM_MainTitle {
            get { return ResourceManager.GetString("MEM_MainTitle", resourceCulture); }
        }
        
        public static string MEM_MainWnd_AddItem {
            get { return ResourceManager.GetString("MEM_MainWnd_AddItem", resourceCulture); }
        }

        public static string MEM_MainWnd_CannotPrint {
            get { return ResourceManager.GetString("MEM_MainWnd_CannotPrint", resourceCulture); }
        }
        
        public static string MEM_MainWnd_ColorBlue {
            get { return ResourceManager.GetString("MEM_MainWnd_ColorBlue", resourceCulture); }
        }

        public static string MEM_MainWnd_ColorGreen {
            get { return ResourceManager.GetString("MEM_MainWnd_ColorGreen", resourceCulture); }
        }

        public static string MEM_MainWnd_ColorLemon {
            get { return ResourceManager.GetString("MEM_MainWnd_ColorLemon", resourceCulture); }
        }

        public static string MEM_MainWnd_ColorPrussianBlue {
            get { return ResourceManager.GetString("MEM_MainWnd_ColorPrussianBlue", resourceCulture); }
        }

        public static string MEM_MainWnd_ColorPurple {
            get { return ResourceManager.GetString("MEM_MainWnd_ColorPurple", resourceCulture); }
        }

        public static string MEM_MainWnd_ColorRed {
            get { return ResourceManager.GetString("MEM_MainWnd_ColorRed", resourceCulture); }
        }

        public static string MEM_MainWnd_ColorWhite {
            get { return ResourceManager.GetString("MEM_MainWnd_ColorWhite", resourceCulture); }
        }

        public static string MEM_MainWnd_ColorYellow {
            get { return ResourceManager.GetString("MEM_MainWnd_ColorYellow", resourceCulture); }
        }

        public static string MEM_MainWnd_ColorYellowgreen {
            get { return ResourceManager.GetString("MEM_MainWnd_ColorYellowgreen", resourceCulture); }
        }

        public static string MEM_MainWnd_CountTitle {
            get { return ResourceManager.GetString("MEM_MainWnd_CountTitle", resourceCulture); }
        }

        public static string MEM_MainWnd_Cut {
            get { return ResourceManager.GetString("MEM_MainWnd_Cut", resourceCulture); }
        }

        public static string MEM_MainWnd_DeleteMemo {
            get { return ResourceManager.GetString("MEM_MainWnd_DeleteMemo", resourceCulture); }
        }

        public static string MEM_MainWnd_DeleteMemos {
            get { return ResourceManager.GetString("MEM_MainWnd_DeleteMemos", resourceCulture); }
        }

        public static string MEM_MainWnd_ExceedMemoDivide {
            get { return ResourceManager.GetString("MEM_MainWnd_ExceedMemoDivide", resourceCulture); }
        }

        public static string MEM_MainWnd_ExceedMemoLimit {
            get { return ResourceManager.GetString("MEM_MainWnd_ExceedMemoLimit", resourceCulture); }
        }

        public static string MEM_MainWnd_Help {
            get { return ResourceManager.GetString("MEM_MainWnd_Help", resourceCulture); }
        }

        public static string MEM_MainWnd_ItemAdd {
            get { return ResourceManager.GetString("MEM_MainWnd_ItemAdd", resourceCulture); }
        }

        public static string MEM_MainWnd_ItemDelete {
            get { return ResourceManager.GetString("MEM_MainWnd_ItemDelete", resourceCulture); }
        }

        public static string MEM_MainWnd_Locked {
            get { return ResourceManager.GetString("MEM_MainWnd_Locked", resourceCulture); }
        }

        public static string MEM_MainWnd_NoMemo {
            get { return ResourceManager.GetString("MEM_MainWnd_NoMemo", resourceCulture); }
        }

        public static string MEM_MainWnd_NotHelp {
            get { return ResourceManager.GetString("MEM_MainWnd_NotHelp", resourceCulture); }
        }

        public static string MEM_MainWnd_NotSupportModel {
            get { return ResourceManager.GetString("MEM_MainWnd_NotSupportModel", resourceCulture); }
        }

        public static string MEM_MainWnd_Open1 {
            get { return ResourceManager.GetString("MEM_MainWnd_Open1", resourceCulture); }
        }

        public static string MEM_MainWnd_OpenFile {
            get { return ResourceManager.GetString("MEM_MainWnd_OpenFile", resourceCulture); }
        }

        public static string MEM_MainWnd_PlayPause {
            get { return ResourceManager.GetString("MEM_MainWnd_PlayPause", resourceCulture); }
        }

        public static string MEM_MainWnd_Print {
            get { return ResourceManager.GetString("MEM_MainWnd_Print", resourceCulture); }
        }

        public static string MEM_MainWnd_PrintMemos {
            get { return ResourceManager.GetString("MEM_MainWnd_PrintMemos", resourceCulture); }
        }

        public static string MEM_MainWnd_Save_EditedItem {
            get { return ResourceManager.GetString("MEM_MainWnd_Save_EditedItem", resourceCulture); }
        }

        public static string MEM_MainWnd_SaveAsFile {
            get { return ResourceManager.GetString("MEM_MainWnd_SaveAsFile", resourceCulture); }
        }

        public static string MEM_MainWnd_SaveMemo {
            get { return ResourceManager.GetString("MEM_MainWnd_SaveMemo", resourceCulture); }
        }

        public static string MEM_MainWnd_SelectDeleteItem {
            get { return ResourceManager.GetString("MEM_MainWnd_SelectDeleteItem", resourceCulture); }
        }

        public static string MEM_MainWnd_SelectDeleteItemTitle {
            get { return ResourceManager.GetString("MEM_MainWnd_SelectDeleteItemTitle", resourceCulture); }
        }
        
        public static string MEM_MainWnd_SelectDevice {
            get { return ResourceManager.GetString("MEM_MainWnd_SelectDevice", resourceCulture); }
        }
        
        public static string MEM_MainWnd_SelectItem {
            get { return ResourceManager.GetString("MEM_MainWnd_SelectItem", resourceCulture); }
        }

        public static string MEM_MainWnd_SelectPrintItem {
            get { return ResourceManager.GetString("MEM_MainWnd_SelectPrintItem", resourceCulture); }
        }

        public static string MEM_MainWnd_SerializeFail {
            get { return ResourceManager.GetString("MEM_MainWnd_SerializeFail", resourceCulture); }
        }

        public static string MEM_MainWnd_Title {
            get { return ResourceManager.GetString("MEM_MainWnd_Title", resourceCulture); }
        }

        public static string MEM_MainWnd_TotalCount {
            get { return ResourceManager.GetString("MEM_MainWnd_TotalCount", resourceCulture); }
        }

        public static string MEM_MainWnd_TotalCount1 {
            get { return ResourceManager.GetString("MEM_MainWnd_TotalCount1", resourceCulture); }
        }

        public static string MEM_MainWnd_VersionInfo {
            get { return ResourceManager.GetString("MEM_MainWnd_VersionInfo", resourceCulture); }
        }

        public static string MEM_MainWnd_ViewEdit {
            get { return ResourceManager.GetString("MEM_MainWnd_ViewEdit", resourceCulture); }
        }

        public static string MEM_MainWnd_VoiceMemoNotPrint {
            get { return ResourceManager.GetString("MEM_MainWnd_VoiceMemoNotPrint", resourceCulture); }
        }

        public static string MEM_MainWnd_VolumeDown {
            get { return ResourceManager.GetString("MEM_MainWnd_VolumeDown", resourceCulture); }
        }

        public static string MEM_MainWnd_VolumeUp {
            get { return ResourceManager.GetString("MEM_MainWnd_VolumeUp", resourceCulture); }
        }

        public static string MEM_MainWnd_WannaDisconnect {
            get { return ResourceManager.GetString("MEM_MainWnd_WannaDisconnect", resourceCulture); }
        }

        public static string MEM_MainWnd_WannaSave {
            get { return ResourceManager.GetString("MEM_MainWnd_WannaSave", resourceCulture); }
        }

        public static string MEM_MainWnd_WannaSave_DataLoss {
            get { return ResourceManager.GetString("MEM_MainWnd_WannaSave_DataLoss", resourceCulture); }
        }

        public static string MEM_MainWnd_WannaSave_NotMatch {
            get { return ResourceManager.GetString("MEM_MainWnd_WannaSave_NotMatch", resourceCulture); }
        }

        public static string MEM_MainWnd_WidgetInfo {
            get { return ResourceManager.GetString("MEM_MainWnd_WidgetInfo", resourceCulture); }
        }

        public static string MEM_MainWnd_YesToAll {
            get { return ResourceManager.GetString("MEM_MainWnd_YesToAll", resourceCulture); }
        }

        public static string MEM_Message_Importing_Memo {
            get { return ResourceManager.GetString("MEM_Message_Importing_Memo", resourceCulture); }
        }

        public static string MEM_Message_Importing_Wait {
            get { return ResourceManager.GetString("MEM_Message_Importing_Wait", resourceCulture); }
        }

        public static string MEM_Message_Open_Memo {
            get { return ResourceManager.GetString("MEM_Message_Open_Memo", resourceCulture); }
        }
        
        public static string MEM_MSG_MaxCount {
            get { return ResourceManager.GetString("MEM_MSG_MaxCount", resourceCulture); }
        }
        
        public static string MEM_Print_CreatedOn {
            get { return ResourceManager.GetString("MEM_Print_CreatedOn", resourceCulture); }
        }

        public static string MEM_Print_Title {
            get { return ResourceManager.GetString("MEM_Print_Title", resourceCulture); }
        }
        
        public static string MEM_SavingData {
            get { return ResourceManager.GetString("MEM_SavingData", resourceCulture); }
        }
        
        public static string MEM_TT_Add1 {
            get { return ResourceManager.GetString("MEM_TT_Add1", resourceCulture); }
        }

        public static string MEM_TT_Add2 {
            get { return ResourceManager.GetString("MEM_TT_Add2", resourceCulture); }
        }

        public static string MEM_TT_Add3 {
            get { return ResourceManager.GetString("MEM_TT_Add3", resourceCulture); }
        }

        public static string MEM_TT_Clockwise1 {
            get { return ResourceManager.GetString("MEM_TT_Clockwise1", resourceCulture); }
        }

        public static string MEM_TT_Clockwise2 {
            get { return ResourceManager.GetString("MEM_TT_Clockwise2", resourceCulture); }
        }

        public static string MEM_TT_Delete1 {
            get { return ResourceManager.GetString("MEM_TT_Delete1", resourceCulture); }
        }

        public static string MEM_TT_Delete2 {
            get { return ResourceManager.GetString("MEM_TT_Delete2", resourceCulture); }
        }

        public static string MEM_TT_Emoticon {
            get { return ResourceManager.GetString("MEM_TT_Emoticon", resourceCulture); }
        }

        public static string MEM_TT_NewFile1 {
            get { return ResourceManager.GetString("MEM_TT_NewFile1", resourceCulture); }
        }
    }
}
