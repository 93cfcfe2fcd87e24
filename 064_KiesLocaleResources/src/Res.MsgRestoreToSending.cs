namespace Kies.Locale.Resources {
    public partial class Res {
        
        public static string MSG_RestoreCautionDisconnect {
            get {
                return ResourceManager.GetString("MSG_RestoreCautionDisconnect", resourceCulture);
            }
        }
        
        public static string MSG_RestoreComplete {
            get {
                return ResourceManager.GetString("MSG_RestoreComplete", resourceCulture);
            }
        }
        
        public static string MSG_RestoreCompleteDeviceReboot {
            get {
                return ResourceManager.GetString("MSG_RestoreCompleteDeviceReboot", resourceCulture);
            }
        }
        
        public static string MSG_RestoreCompleteToDevice {
            get {
                return ResourceManager.GetString("MSG_RestoreCompleteToDevice", resourceCulture);
            }
        }
        
        public static string MSG_RestoreContentTransfer {
            get {
                return ResourceManager.GetString("MSG_RestoreContentTransfer", resourceCulture);
            }
        }
        
        public static string MSG_RestoreDataBackUp {
            get {
                return ResourceManager.GetString("MSG_RestoreDataBackUp", resourceCulture);
            }
        }
        
        public static string MSG_RestoreDataFromDevice {
            get {
                return ResourceManager.GetString("MSG_RestoreDataFromDevice", resourceCulture);
            }
        }
        
        public static string MSG_RestoreDataFromDeviceTryAgain {
            get {
                return ResourceManager.GetString("MSG_RestoreDataFromDeviceTryAgain", resourceCulture);
            }
        }
        
        public static string MSG_RestoreDescription {
            get {
                return ResourceManager.GetString("MSG_RestoreDescription", resourceCulture);
            }
        }
        
        public static string MSG_RestoreDescription1 {
            get {
                return ResourceManager.GetString("MSG_RestoreDescription1", resourceCulture);
            }
        }
        
        public static string MSG_RestoreDescription2 {
            get {
                return ResourceManager.GetString("MSG_RestoreDescription2", resourceCulture);
            }
        }
        
        public static string MSG_RestoreDescription3 {
            get {
                return ResourceManager.GetString("MSG_RestoreDescription3", resourceCulture);
            }
        }
        
        public static string MSG_RestoreDescription4 {
            get {
                return ResourceManager.GetString("MSG_RestoreDescription4", resourceCulture);
            }
        }
        
        public static string MSG_RestoreDescription5 {
            get {
                return ResourceManager.GetString("MSG_RestoreDescription5", resourceCulture);
            }
        }
        
        public static string MSG_RestoreDescriptionFindFile {
            get {
                return ResourceManager.GetString("MSG_RestoreDescriptionFindFile", resourceCulture);
            }
        }
        
        public static string MSG_RestoreDevice {
            get {
                return ResourceManager.GetString("MSG_RestoreDevice", resourceCulture);
            }
        }
        
        public static string MSG_RestoreDevice2 {
            get {
                return ResourceManager.GetString("MSG_RestoreDevice2", resourceCulture);
            }
        }
        
        public static string MSG_RestoreFailApplication {
            get {
                return ResourceManager.GetString("MSG_RestoreFailApplication", resourceCulture);
            }
        }
        
        public static string MSG_RestoreFailCallPartial {
            get {
                return ResourceManager.GetString("MSG_RestoreFailCallPartial", resourceCulture);
            }
        }
        
        public static string MSG_RestoreFailCancel {
            get {
                return ResourceManager.GetString("MSG_RestoreFailCancel", resourceCulture);
            }
        }
        
        public static string MSG_RestoreFailFileLoad {
            get {
                return ResourceManager.GetString("MSG_RestoreFailFileLoad", resourceCulture);
            }
        }
        
        public static string MSG_RestoreFailMaximum {
            get {
                return ResourceManager.GetString("MSG_RestoreFailMaximum", resourceCulture);
            }
        }
        
        public static string MSG_RestoreFailMultimedia {
            get {
                return ResourceManager.GetString("MSG_RestoreFailMultimedia", resourceCulture);
            }
        }
        
        public static string MSG_RestoreFailObexRsp {
            get {
                return ResourceManager.GetString("MSG_RestoreFailObexRsp", resourceCulture);
            }
        }
        
        public static string MSG_RestoreIncludePhoto1 {
            get {
                return ResourceManager.GetString("MSG_RestoreIncludePhoto1", resourceCulture);
            }
        }
        
        public static string MSG_RestoreIncludePhoto2 {
            get {
                return ResourceManager.GetString("MSG_RestoreIncludePhoto2", resourceCulture);
            }
        }
        
        public static string MSG_RestoreIncludePhotoSMemo1 {
            get {
                return ResourceManager.GetString("MSG_RestoreIncludePhotoSMemo1", resourceCulture);
            }
        }
        
        public static string MSG_RestoreIncludePhotoSMemo2 {
            get {
                return ResourceManager.GetString("MSG_RestoreIncludePhotoSMemo2", resourceCulture);
            }
        }
        
        public static string MSG_RestoreIncludePhotoSNote1 {
            get {
                return ResourceManager.GetString("MSG_RestoreIncludePhotoSNote1", resourceCulture);
            }
        }
        
        public static string MSG_RestoreIncludePhotoSNote2 {
            get {
                return ResourceManager.GetString("MSG_RestoreIncludePhotoSNote2", resourceCulture);
            }
        }
        
        public static string MSG_RestoreIncludePhotoSNoteTodo1 {
            get {
                return ResourceManager.GetString("MSG_RestoreIncludePhotoSNoteTodo1", resourceCulture);
            }
        }
        
        public static string MSG_RestoreIncludePhotoTodo1 {
            get {
                return ResourceManager.GetString("MSG_RestoreIncludePhotoTodo1", resourceCulture);
            }
        }
        
        public static string MSG_RestoreIncludeSNote1 {
            get {
                return ResourceManager.GetString("MSG_RestoreIncludeSNote1", resourceCulture);
            }
        }
        
        public static string MSG_RestoreIncludeSNote2 {
            get {
                return ResourceManager.GetString("MSG_RestoreIncludeSNote2", resourceCulture);
            }
        }
        
        public static string MSG_RestoreIncludeSNoteTodo1 {
            get {
                return ResourceManager.GetString("MSG_RestoreIncludeSNoteTodo1", resourceCulture);
            }
        }
        
        public static string MSG_RestoreNetworkAlert {
            get {
                return ResourceManager.GetString("MSG_RestoreNetworkAlert", resourceCulture);
            }
        }
        
        public static string MSG_RestoreNoApp {
            get {
                return ResourceManager.GetString("MSG_RestoreNoApp", resourceCulture);
            }
        }
        
        public static string MSG_RestoreNotEnoughPCSpace {
            get {
                return ResourceManager.GetString("MSG_RestoreNotEnoughPCSpace", resourceCulture);
            }
        }
        
        public static string MSG_RestoreOverwrite {
            get {
                return ResourceManager.GetString("MSG_RestoreOverwrite", resourceCulture);
            }
        }
        
        public static string MSG_RestoreOverwrite_Message {
            get {
                return ResourceManager.GetString("MSG_RestoreOverwrite_Message", resourceCulture);
            }
        }
        
        public static string MSG_RestorePreviousBackupData {
            get {
                return ResourceManager.GetString("MSG_RestorePreviousBackupData", resourceCulture);
            }
        }
        
        public static string MSG_RestoreSelectFile {
            get {
                return ResourceManager.GetString("MSG_RestoreSelectFile", resourceCulture);
            }
        }
        
        public static string MSG_RestoreSomeData {
            get {
                return ResourceManager.GetString("MSG_RestoreSomeData", resourceCulture);
            }
        }
        
        public static string MSG_RestoreStopToDevicebyError {
            get {
                return ResourceManager.GetString("MSG_RestoreStopToDevicebyError", resourceCulture);
            }
        }
        
        public static string MSG_RestoringCompleting {
            get {
                return ResourceManager.GetString("MSG_RestoringCompleting", resourceCulture);
            }
        }
        
        public static string MSG_RestoringContent {
            get {
                return ResourceManager.GetString("MSG_RestoringContent", resourceCulture);
            }
        }
        
        public static string MSG_RestoringReady {
            get {
                return ResourceManager.GetString("MSG_RestoringReady", resourceCulture);
            }
        }
        
        public static string MSG_RetryAfterCheckingMaxGroupCount {
            get {
                return ResourceManager.GetString("MSG_RetryAfterCheckingMaxGroupCount", resourceCulture);
            }
        }
        
        public static string MSG_RetryAfterDeviceOff {
            get {
                return ResourceManager.GetString("MSG_RetryAfterDeviceOff", resourceCulture);
            }
        }
        
        public static string MSG_RetryKiesAdminAccount {
            get {
                return ResourceManager.GetString("MSG_RetryKiesAdminAccount", resourceCulture);
            }
        }
        
        public static string MSG_RetryOutlookWithAdminRight {
            get {
                return ResourceManager.GetString("MSG_RetryOutlookWithAdminRight", resourceCulture);
            }
        }
        
        public static string MSG_RetryRestore1 {
            get {
                return ResourceManager.GetString("MSG_RetryRestore1", resourceCulture);
            }
        }
        
        public static string MSG_RetryRestore2 {
            get {
                return ResourceManager.GetString("MSG_RetryRestore2", resourceCulture);
            }
        }
        
        public static string MSG_ReturnSize {
            get {
                return ResourceManager.GetString("MSG_ReturnSize", resourceCulture);
            }
        }
        
        public static string MSG_RingToneAddRingtone {
            get {
                return ResourceManager.GetString("MSG_RingToneAddRingtone", resourceCulture);
            }
        }
        
        public static string MSG_RingtoneAndPreferences {
            get {
                return ResourceManager.GetString("MSG_RingtoneAndPreferences", resourceCulture);
            }
        }
        
        public static string MSG_RingToneDelete {
            get {
                return ResourceManager.GetString("MSG_RingToneDelete", resourceCulture);
            }
        }
        
        public static string MSG_RingToneHelp1 {
            get {
                return ResourceManager.GetString("MSG_RingToneHelp1", resourceCulture);
            }
        }
        
        public static string MSG_RingToneHelp2 {
            get {
                return ResourceManager.GetString("MSG_RingToneHelp2", resourceCulture);
            }
        }
        
        public static string MSG_RingToneHelp3 {
            get {
                return ResourceManager.GetString("MSG_RingToneHelp3", resourceCulture);
            }
        }
        
        public static string MSG_Ringtones_Description {
            get {
                return ResourceManager.GetString("MSG_Ringtones_Description", resourceCulture);
            }
        }
        
        public static string MSG_RingToneTransferDevice {
            get {
                return ResourceManager.GetString("MSG_RingToneTransferDevice", resourceCulture);
            }
        }
        
        public static string MSG_RippingCD {
            get {
                return ResourceManager.GetString("MSG_RippingCD", resourceCulture);
            }
        }
        
        public static string MSG_RotatingImage {
            get {
                return ResourceManager.GetString("MSG_RotatingImage", resourceCulture);
            }
        }
        
        public static string MSG_RotatingImageCanceled {
            get {
                return ResourceManager.GetString("MSG_RotatingImageCanceled", resourceCulture);
            }
        }
        
        public static string MSG_RotatingImageFinished {
            get {
                return ResourceManager.GetString("MSG_RotatingImageFinished", resourceCulture);
            }
        }
        
        public static string MSG_Rstoration {
            get {
                return ResourceManager.GetString("MSG_Rstoration", resourceCulture);
            }
        }
        
        public static string MSG_RxTimeout {
            get {
                return ResourceManager.GetString("MSG_RxTimeout", resourceCulture);
            }
        }
        
        public static string MSG_S2JBnotifyMessase {
            get {
                return ResourceManager.GetString("MSG_S2JBnotifyMessase", resourceCulture);
            }
        }
        
        public static string MSG_SameContact {
            get {
                return ResourceManager.GetString("MSG_SameContact", resourceCulture);
            }
        }
        
        public static string MSG_SameContactHasBeenAlread {
            get {
                return ResourceManager.GetString("MSG_SameContactHasBeenAlread", resourceCulture);
            }
        }
        
        public static string MSG_SamrtPlaylistRemoveNoti1 {
            get {
                return ResourceManager.GetString("MSG_SamrtPlaylistRemoveNoti1", resourceCulture);
            }
        }
        
        public static string MSG_SamrtPlaylistRemoveNoti11 {
            get {
                return ResourceManager.GetString("MSG_SamrtPlaylistRemoveNoti11", resourceCulture);
            }
        }
        
        public static string MSG_SamrtPlaylistRemoveNoti2 {
            get {
                return ResourceManager.GetString("MSG_SamrtPlaylistRemoveNoti2", resourceCulture);
            }
        }
        
        public static string MSG_QuavilorAppsUpdateInfo1 {
            get {
                return ResourceManager.GetString("MSG_QuavilorAppsUpdateInfo1", resourceCulture);
            }
        }
        
        public static string MSG_QuavilorAppsUpdateInfo2 {
            get {
                return ResourceManager.GetString("MSG_QuavilorAppsUpdateInfo2", resourceCulture);
            }
        }
        
        public static string MSG_QuavilorContentsViewerInstallDescription {
            get {
                return ResourceManager.GetString("MSG_QuavilorContentsViewerInstallDescription", resourceCulture);
            }
        }
        
        public static string MSG_QuavilorContentsViewerInstallstopbyError {
            get {
                return ResourceManager.GetString("MSG_QuavilorContentsViewerInstallstopbyError", resourceCulture);
            }
        }
        
        public static string MSG_QuavilorKies {
            get {
                return ResourceManager.GetString("MSG_QuavilorKies", resourceCulture);
            }
        }
        
        public static string MSG_QuavilorServiceEngineerMode {
            get {
                return ResourceManager.GetString("MSG_QuavilorServiceEngineerMode", resourceCulture);
            }
        }
        
        public static string MSG_SaveChangesToDevice {
            get {
                return ResourceManager.GetString("MSG_SaveChangesToDevice", resourceCulture);
            }
        }
        
        public static string MSG_SaveContact {
            get {
                return ResourceManager.GetString("MSG_SaveContact", resourceCulture);
            }
        }
        
        public static string MSG_SaveDay {
            get {
                return ResourceManager.GetString("MSG_SaveDay", resourceCulture);
            }
        }
        
        public static string MSG_SaveDeviceDataAtOnce {
            get {
                return ResourceManager.GetString("MSG_SaveDeviceDataAtOnce", resourceCulture);
            }
        }
        
        public static string MSG_SavedMyDiary {
            get {
                return ResourceManager.GetString("MSG_SavedMyDiary", resourceCulture);
            }
        }
        
        public static string MSG_SavedTimetable {
            get {
                return ResourceManager.GetString("MSG_SavedTimetable", resourceCulture);
            }
        }
        
        public static string MSG_SaveFileSetPassword {
            get {
                return ResourceManager.GetString("MSG_SaveFileSetPassword", resourceCulture);
            }
        }
        
        public static string MSG_SaveLocation {
            get {
                return ResourceManager.GetString("MSG_SaveLocation", resourceCulture);
            }
        }
        
        public static string MSG_SavePartialData {
            get {
                return ResourceManager.GetString("MSG_SavePartialData", resourceCulture);
            }
        }
        
        public static string MSG_SaveShortage {
            get {
                return ResourceManager.GetString("MSG_SaveShortage", resourceCulture);
            }
        }
        
        public static string MSG_SaveShortage2 {
            get {
                return ResourceManager.GetString("MSG_SaveShortage2", resourceCulture);
            }
        }
        
        public static string MSG_SaveShortage3 {
            get {
                return ResourceManager.GetString("MSG_SaveShortage3", resourceCulture);
            }
        }
        
        public static string MSG_SaveToDeviceCalendar {
            get {
                return ResourceManager.GetString("MSG_SaveToDeviceCalendar", resourceCulture);
            }
        }
        
        public static string MSG_SaveToDevicePhonebook {
            get {
                return ResourceManager.GetString("MSG_SaveToDevicePhonebook", resourceCulture);
            }
        }
        
        public static string MSG_SaveToPCCalendar {
            get {
                return ResourceManager.GetString("MSG_SaveToPCCalendar", resourceCulture);
            }
        }
        
        public static string MSG_SaveToPCPhonebook {
            get {
                return ResourceManager.GetString("MSG_SaveToPCPhonebook", resourceCulture);
            }
        }
        
        public static string MSG_SavingCollage {
            get {
                return ResourceManager.GetString("MSG_SavingCollage", resourceCulture);
            }
        }
        
        public static string MSG_SavingComplete {
            get {
                return ResourceManager.GetString("MSG_SavingComplete", resourceCulture);
            }
        }
        
        public static string MSG_SBUDataRestoringToDeivce {
            get {
                return ResourceManager.GetString("MSG_SBUDataRestoringToDeivce", resourceCulture);
            }
        }
        
        public static string MSG_SBUFileParseError {
            get {
                return ResourceManager.GetString("MSG_SBUFileParseError", resourceCulture);
            }
        }
        
        public static string MSG_ScheduleBackUp {
            get {
                return ResourceManager.GetString("MSG_ScheduleBackUp", resourceCulture);
            }
        }
        
        public static string MSG_ScheduleBackUp1 {
            get {
                return ResourceManager.GetString("MSG_ScheduleBackUp1", resourceCulture);
            }
        }
        
        public static string msg_search_error {
            get {
                return ResourceManager.GetString("msg_search_error", resourceCulture);
            }
        }
        
        public static string msg_search_error_daily {
            get {
                return ResourceManager.GetString("msg_search_error_daily", resourceCulture);
            }
        }
        
        public static string msg_search_error_monthly {
            get {
                return ResourceManager.GetString("msg_search_error_monthly", resourceCulture);
            }
        }
        
        public static string msg_search_error_weekly {
            get {
                return ResourceManager.GetString("msg_search_error_weekly", resourceCulture);
            }
        }
        
        public static string MSG_SearchedAlbum {
            get {
                return ResourceManager.GetString("MSG_SearchedAlbum", resourceCulture);
            }
        }
        
        public static string MSG_SearchingFile {
            get {
                return ResourceManager.GetString("MSG_SearchingFile", resourceCulture);
            }
        }
        
        public static string MSG_SearchItem {
            get {
                return ResourceManager.GetString("MSG_SearchItem", resourceCulture);
            }
        }
        
        public static string MSG_SearchLyrics {
            get {
                return ResourceManager.GetString("MSG_SearchLyrics", resourceCulture);
            }
        }
        
        public static string MSG_SearchNoMusic {
            get {
                return ResourceManager.GetString("MSG_SearchNoMusic", resourceCulture);
            }
        }
        
        public static string MSG_SearchOrAutoRegisterLyrics {
            get {
                return ResourceManager.GetString("MSG_SearchOrAutoRegisterLyrics", resourceCulture);
            }
        }
        
        public static string MSG_SecurityArea {
            get {
                return ResourceManager.GetString("MSG_SecurityArea", resourceCulture);
            }
        }
        
        public static string MSG_SelectAccount {
            get {
                return ResourceManager.GetString("MSG_SelectAccount", resourceCulture);
            }
        }
        
        public static string MSG_SelectAccount1 {
            get {
                return ResourceManager.GetString("MSG_SelectAccount1", resourceCulture);
            }
        }
        
        public static string MSG_SelectAccount2 {
            get {
                return ResourceManager.GetString("MSG_SelectAccount2", resourceCulture);
            }
        }
        
        public static string MSG_SelectAccountsYouWantToTransfer {
            get {
                return ResourceManager.GetString("MSG_SelectAccountsYouWantToTransfer", resourceCulture);
            }
        }
        
        public static string MSG_SelectAlbumWanted {
            get {
                return ResourceManager.GetString("MSG_SelectAlbumWanted", resourceCulture);
            }
        }
        
        public static string MSG_SelectAnotherConnectedDevice {
            get {
                return ResourceManager.GetString("MSG_SelectAnotherConnectedDevice", resourceCulture);
            }
        }
        
        public static string MSG_SelectAppleDeviceDataFolder {
            get {
                return ResourceManager.GetString("MSG_SelectAppleDeviceDataFolder", resourceCulture);
            }
        }
        
        public static string MSG_SelectApplyAlbum {
            get {
                return ResourceManager.GetString("MSG_SelectApplyAlbum", resourceCulture);
            }
        }
        
        public static string MSG_SelectBackupFile {
            get {
                return ResourceManager.GetString("MSG_SelectBackupFile", resourceCulture);
            }
        }
        
        public static string MSG_SelectBackupFileTransToDevice {
            get {
                return ResourceManager.GetString("MSG_SelectBackupFileTransToDevice", resourceCulture);
            }
        }
        
        public static string MSG_SelectContact {
            get {
                return ResourceManager.GetString("MSG_SelectContact", resourceCulture);
            }
        }
        
        public static string MSG_SelectContactsOutlookFolder {
            get {
                return ResourceManager.GetString("MSG_SelectContactsOutlookFolder", resourceCulture);
            }
        }
        
        public static string MSG_SelectDataFileNokia {
            get {
                return ResourceManager.GetString("MSG_SelectDataFileNokia", resourceCulture);
            }
        }
        
        public static string MSG_SelectDataFolderApple {
            get {
                return ResourceManager.GetString("MSG_SelectDataFolderApple", resourceCulture);
            }
        }
        
        public static string MSG_SelectDataStore {
            get {
                return ResourceManager.GetString("MSG_SelectDataStore", resourceCulture);
            }
        }
        
        public static string MSG_SelectDeviceMultimediaData {
            get {
                return ResourceManager.GetString("MSG_SelectDeviceMultimediaData", resourceCulture);
            }
        }
        
        public static string MSG_Selected {
            get {
                return ResourceManager.GetString("MSG_Selected", resourceCulture);
            }
        }
        
        public static string MSG_SelectedBackupItem {
            get {
                return ResourceManager.GetString("MSG_SelectedBackupItem", resourceCulture);
            }
        }
        
        public static string MSG_SelectedContacts {
            get {
                return ResourceManager.GetString("MSG_SelectedContacts", resourceCulture);
            }
        }
        
        public static string MSG_SelectedContacts_Multi {
            get {
                return ResourceManager.GetString("MSG_SelectedContacts_Multi", resourceCulture);
            }
        }
        
        public static string MSG_SelectedDataNotImport {
            get {
                return ResourceManager.GetString("MSG_SelectedDataNotImport", resourceCulture);
            }
        }
        
        public static string MSG_SelectedDataPasswordSet {
            get {
                return ResourceManager.GetString("MSG_SelectedDataPasswordSet", resourceCulture);
            }
        }
        
        public static string MSG_SelectedDeviceTransferred {
            get {
                return ResourceManager.GetString("MSG_SelectedDeviceTransferred", resourceCulture);
            }
        }
        
        public static string MSG_SelecteDeviceForLiteMode {
            get {
                return ResourceManager.GetString("MSG_SelecteDeviceForLiteMode", resourceCulture);
            }
        }
        
        public static string MSG_SelectedFolderNotAppleDevicesBackupFile {
            get {
                return ResourceManager.GetString("MSG_SelectedFolderNotAppleDevicesBackupFile", resourceCulture);
            }
        }
        
        public static string MSG_SelectedImportItem {
            get {
                return ResourceManager.GetString("MSG_SelectedImportItem", resourceCulture);
            }
        }
        
        public static string MSG_SelectedItem {
            get {
                return ResourceManager.GetString("MSG_SelectedItem", resourceCulture);
            }
        }
        
        public static string MSG_SelectedItemsNotFound {
            get {
                return ResourceManager.GetString("MSG_SelectedItemsNotFound", resourceCulture);
            }
        }
        
        public static string MSG_SelectedItemsNotFound1 {
            get {
                return ResourceManager.GetString("MSG_SelectedItemsNotFound1", resourceCulture);
            }
        }
        
        public static string MSG_SelectedItemsNotFound2 {
            get {
                return ResourceManager.GetString("MSG_SelectedItemsNotFound2", resourceCulture);
            }
        }
        
        public static string MSG_SelectedNotContacts {
            get {
                return ResourceManager.GetString("MSG_SelectedNotContacts", resourceCulture);
            }
        }
        
        public static string MSG_SelectedRestoreItem {
            get {
                return ResourceManager.GetString("MSG_SelectedRestoreItem", resourceCulture);
            }
        }
        
        public static string MSG_SelectedSonglyricsDisplay {
            get {
                return ResourceManager.GetString("MSG_SelectedSonglyricsDisplay", resourceCulture);
            }
        }
        
        public static string MSG_SelectedTransferItem {
            get {
                return ResourceManager.GetString("MSG_SelectedTransferItem", resourceCulture);
            }
        }
        
        public static string MSG_SelectFileStored {
            get {
                return ResourceManager.GetString("MSG_SelectFileStored", resourceCulture);
            }
        }
        
        public static string MSG_SelectFolder {
            get {
                return ResourceManager.GetString("MSG_SelectFolder", resourceCulture);
            }
        }
        
        public static string MSG_SelectIcon {
            get {
                return ResourceManager.GetString("MSG_SelectIcon", resourceCulture);
            }
        }
        
        public static string MSG_SelectItem {
            get {
                return ResourceManager.GetString("MSG_SelectItem", resourceCulture);
            }
        }
        
        public static string MSG_SelectItemSend {
            get {
                return ResourceManager.GetString("MSG_SelectItemSend", resourceCulture);
            }
        }
        
        public static string MSG_SelectItemsToExport {
            get {
                return ResourceManager.GetString("MSG_SelectItemsToExport", resourceCulture);
            }
        }
        
        public static string MSG_SelectItemsToExportFromDevice {
            get {
                return ResourceManager.GetString("MSG_SelectItemsToExportFromDevice", resourceCulture);
            }
        }
        
        public static string MSG_SelectItemToImport {
            get {
                return ResourceManager.GetString("MSG_SelectItemToImport", resourceCulture);
            }
        }
        
        public static string MSG_SelectItemToTransfer {
            get {
                return ResourceManager.GetString("MSG_SelectItemToTransfer", resourceCulture);
            }
        }
        
        public static string MSG_SelectItemToTransfer1 {
            get {
                return ResourceManager.GetString("MSG_SelectItemToTransfer1", resourceCulture);
            }
        }
        
        public static string MSG_SelectItemToTransfer2 {
            get {
                return ResourceManager.GetString("MSG_SelectItemToTransfer2", resourceCulture);
            }
        }
        
        public static string MSG_SelectItemToTransfer3 {
            get {
                return ResourceManager.GetString("MSG_SelectItemToTransfer3", resourceCulture);
            }
        }
        
        public static string MSG_SelectLanguage {
            get {
                return ResourceManager.GetString("MSG_SelectLanguage", resourceCulture);
            }
        }
        
        public static string MSG_SelectLanguageForKies {
            get {
                return ResourceManager.GetString("MSG_SelectLanguageForKies", resourceCulture);
            }
        }
        
        public static string MSG_SelectLocalPCFolder {
            get {
                return ResourceManager.GetString("MSG_SelectLocalPCFolder", resourceCulture);
            }
        }
        
        public static string MSG_SelectLyricsDelete {
            get {
                return ResourceManager.GetString("MSG_SelectLyricsDelete", resourceCulture);
            }
        }
        
        public static string MSG_SelectManufacture {
            get {
                return ResourceManager.GetString("MSG_SelectManufacture", resourceCulture);
            }
        }
        
        public static string MSG_SelectMDGDataFile {
            get {
                return ResourceManager.GetString("MSG_SelectMDGDataFile", resourceCulture);
            }
        }
        
        public static string MSG_SelectMemoryAtLeastOne {
            get {
                return ResourceManager.GetString("MSG_SelectMemoryAtLeastOne", resourceCulture);
            }
        }
        
        public static string MSG_SelectMergeItem {
            get {
                return ResourceManager.GetString("MSG_SelectMergeItem", resourceCulture);
            }
        }
        
        public static string MSG_SelectMusic {
            get {
                return ResourceManager.GetString("MSG_SelectMusic", resourceCulture);
            }
        }
        
        public static string MSG_SelectMusicInfo {
            get {
                return ResourceManager.GetString("MSG_SelectMusicInfo", resourceCulture);
            }
        }
        
        public static string MSG_SelectMusicTransferPC {
            get {
                return ResourceManager.GetString("MSG_SelectMusicTransferPC", resourceCulture);
            }
        }
        
        public static string MSG_SelectNokiaDeviceDataFile {
            get {
                return ResourceManager.GetString("MSG_SelectNokiaDeviceDataFile", resourceCulture);
            }
        }
        
        public static string MSG_SelectOutlookFolderForDeviceDefaultCalendar {
            get {
                return ResourceManager.GetString("MSG_SelectOutlookFolderForDeviceDefaultCalendar", resourceCulture);
            }
        }
        
        public static string MSG_SelectPeriodToSendData {
            get {
                return ResourceManager.GetString("MSG_SelectPeriodToSendData", resourceCulture);
            }
        }
        
        public static string MSG_SelectPhotoDelete {
            get {
                return ResourceManager.GetString("MSG_SelectPhotoDelete", resourceCulture);
            }
        }
        
        public static string MSG_SelectRange {
            get {
                return ResourceManager.GetString("MSG_SelectRange", resourceCulture);
            }
        }
        
        public static string MSG_SelectRestoreContents {
            get {
                return ResourceManager.GetString("MSG_SelectRestoreContents", resourceCulture);
            }
        }
        
        public static string MSG_SelectRestoreItemMemory1 {
            get {
                return ResourceManager.GetString("MSG_SelectRestoreItemMemory1", resourceCulture);
            }
        }
        
        public static string MSG_SelectRestoreItemMemory2 {
            get {
                return ResourceManager.GetString("MSG_SelectRestoreItemMemory2", resourceCulture);
            }
        }
        
        public static string MSG_SelectRightSBUFile {
            get {
                return ResourceManager.GetString("MSG_SelectRightSBUFile", resourceCulture);
            }
        }
        
        public static string MSG_SelectSaveFolder {
            get {
                return ResourceManager.GetString("MSG_SelectSaveFolder", resourceCulture);
            }
        }
        
        public static string MSG_SelectSongLyricsSeen {
            get {
                return ResourceManager.GetString("MSG_SelectSongLyricsSeen", resourceCulture);
            }
        }
        
        public static string MSG_SelectSyncAccountToTransfer {
            get {
                return ResourceManager.GetString("MSG_SelectSyncAccountToTransfer", resourceCulture);
            }
        }
        
        public static string MSG_SelectSyncAccountToTransferCellPhoneSyncAccount {
            get {
                return ResourceManager.GetString("MSG_SelectSyncAccountToTransferCellPhoneSyncAccount", resourceCulture);
            }
        }
        
        public static string MSG_SelectSyncTargetFolder {
            get {
                return ResourceManager.GetString("MSG_SelectSyncTargetFolder", resourceCulture);
            }
        }
        
        public static string MSG_SelectTheWayToDelete {
            get {
                return ResourceManager.GetString("MSG_SelectTheWayToDelete", resourceCulture);
            }
        }
        
        public static string MSG_SelectTogether {
            get {
                return ResourceManager.GetString("MSG_SelectTogether", resourceCulture);
            }
        }
        
        public static string MSG_SelectTransferDevice {
            get {
                return ResourceManager.GetString("MSG_SelectTransferDevice", resourceCulture);
            }
        }
        
        public static string MSG_SelectTransferDeviceMusic {
            get {
                return ResourceManager.GetString("MSG_SelectTransferDeviceMusic", resourceCulture);
            }
        }
        
        public static string MSG_SelectTransferDevicePodcast {
            get {
                return ResourceManager.GetString("MSG_SelectTransferDevicePodcast", resourceCulture);
            }
        }
        
        public static string MSG_SelectTransferDeviceStoryAlbum {
            get {
                return ResourceManager.GetString("MSG_SelectTransferDeviceStoryAlbum", resourceCulture);
            }
        }
        
        public static string MSG_SelectTransferDeviceVideo {
            get {
                return ResourceManager.GetString("MSG_SelectTransferDeviceVideo", resourceCulture);
            }
        }
        
        public static string MSG_SelectTransferPC {
            get {
                return ResourceManager.GetString("MSG_SelectTransferPC", resourceCulture);
            }
        }
        
        public static string MSG_SelectTransferPCVideo {
            get {
                return ResourceManager.GetString("MSG_SelectTransferPCVideo", resourceCulture);
            }
        }
        
        public static string MSG_SelectVideoDelete {
            get {
                return ResourceManager.GetString("MSG_SelectVideoDelete", resourceCulture);
            }
        }
        
        public static string MSG_SendFastestCalendar {
            get {
                return ResourceManager.GetString("MSG_SendFastestCalendar", resourceCulture);
            }
        }
        
        public static string MSG_SendFileToPc {
            get {
                return ResourceManager.GetString("MSG_SendFileToPc", resourceCulture);
            }
        }
        
        public static string MSG_SendingPhoto {
            get {
                return ResourceManager.GetString("MSG_SendingPhoto", resourceCulture);
            }
        }
    }
}
