namespace Kies.Locale.Resources {
    public partial class Res {
        
        public static string MSG_TaskMessageLoadingStop {
            get {
                return ResourceManager.GetString("MSG_TaskMessageLoadingStop", resourceCulture);
            }
        }
        
        public static string MSG_TaskMessageSaving {
            get {
                return ResourceManager.GetString("MSG_TaskMessageSaving", resourceCulture);
            }
        }
        
        public static string MSG_TaskMessageSavingCanceled {
            get {
                return ResourceManager.GetString("MSG_TaskMessageSavingCanceled", resourceCulture);
            }
        }
        
        public static string MSG_TaskMessageSavingCompleted {
            get {
                return ResourceManager.GetString("MSG_TaskMessageSavingCompleted", resourceCulture);
            }
        }
        
        public static string MSG_TaskMessageSavingStop {
            get {
                return ResourceManager.GetString("MSG_TaskMessageSavingStop", resourceCulture);
            }
        }
        
        public static string MSG_temporaryEula {
            get {
                return ResourceManager.GetString("MSG_temporaryEula", resourceCulture);
            }
        }
        
        public static string MSG_TextMemo {
            get {
                return ResourceManager.GetString("MSG_TextMemo", resourceCulture);
            }
        }
        
        public static string MSG_TextMessages {
            get {
                return ResourceManager.GetString("MSG_TextMessages", resourceCulture);
            }
        }
        
        public static string MSG_ThankyouPurchasing {
            get {
                return ResourceManager.GetString("MSG_ThankyouPurchasing", resourceCulture);
            }
        }
        
        public static string MSG_TheLatestHistory_And_Settings {
            get {
                return ResourceManager.GetString("MSG_TheLatestHistory_And_Settings", resourceCulture);
            }
        }
        
        public static string MSG_ThereAreSomeAccount {
            get {
                return ResourceManager.GetString("MSG_ThereAreSomeAccount", resourceCulture);
            }
        }
        
        public static string MSG_ThereAreSomeAccountAndACellPhoneSyncAccount {
            get {
                return ResourceManager.GetString("MSG_ThereAreSomeAccountAndACellPhoneSyncAccount", resourceCulture);
            }
        }
        
        public static string MSG_ThereAreSomethingsMoreInFile {
            get {
                return ResourceManager.GetString("MSG_ThereAreSomethingsMoreInFile", resourceCulture);
            }
        }
        
        public static string MSG_ThereIsNoSelectedItem {
            get {
                return ResourceManager.GetString("MSG_ThereIsNoSelectedItem", resourceCulture);
            }
        }
        
        public static string MSG_ThirdpartyBackupDataDeviceTransfer {
            get {
                return ResourceManager.GetString("MSG_ThirdpartyBackupDataDeviceTransfer", resourceCulture);
            }
        }
        
        public static string MSG_ThirdpartyDeviceBackupData {
            get {
                return ResourceManager.GetString("MSG_ThirdpartyDeviceBackupData", resourceCulture);
            }
        }
        
        public static string MSG_ThirdpartyDeviceExistingAdd {
            get {
                return ResourceManager.GetString("MSG_ThirdpartyDeviceExistingAdd", resourceCulture);
            }
        }
        
        public static string MSG_ThirdpartyDevicePersonalinformationContent {
            get {
                return ResourceManager.GetString("MSG_ThirdpartyDevicePersonalinformationContent", resourceCulture);
            }
        }
        
        public static string MSG_ThirdpartyDevicesBackupDataTransfer {
            get {
                return ResourceManager.GetString("MSG_ThirdpartyDevicesBackupDataTransfer", resourceCulture);
            }
        }
        
        public static string MSG_ThirdpartyDevicesDataConversion {
            get {
                return ResourceManager.GetString("MSG_ThirdpartyDevicesDataConversion", resourceCulture);
            }
        }
        
        public static string MSG_ThirdpartyDevicesDataConversionGuideText {
            get {
                return ResourceManager.GetString("MSG_ThirdpartyDevicesDataConversionGuideText", resourceCulture);
            }
        }
        
        public static string MSG_ThirdpartyDevicesDataConversionGuideText1 {
            get {
                return ResourceManager.GetString("MSG_ThirdpartyDevicesDataConversionGuideText1", resourceCulture);
            }
        }
        
        public static string MSG_ThirdpartyDevicesPIMSMultimediaataTransfer {
            get {
                return ResourceManager.GetString("MSG_ThirdpartyDevicesPIMSMultimediaataTransfer", resourceCulture);
            }
        }
        
        public static string MSG_ThirdpartyDevicesTransferredCurrentDevice {
            get {
                return ResourceManager.GetString("MSG_ThirdpartyDevicesTransferredCurrentDevice", resourceCulture);
            }
        }
        
        public static string MSG_ThirdpartyDeviceTransferredPClibrary {
            get {
                return ResourceManager.GetString("MSG_ThirdpartyDeviceTransferredPClibrary", resourceCulture);
            }
        }
        
        public static string MSG_ThisDeviceIsNotSupportContatctPhoto {
            get {
                return ResourceManager.GetString("MSG_ThisDeviceIsNotSupportContatctPhoto", resourceCulture);
            }
        }
        
        public static string MSG_ThumbnailInterrupted {
            get {
                return ResourceManager.GetString("MSG_ThumbnailInterrupted", resourceCulture);
            }
        }
        
        public static string MSG_ToDoBackUp {
            get {
                return ResourceManager.GetString("MSG_ToDoBackUp", resourceCulture);
            }
        }
        
        public static string MSG_TodoBackupIncludePhotoSMemo {
            get {
                return ResourceManager.GetString("MSG_TodoBackupIncludePhotoSMemo", resourceCulture);
            }
        }
        
        public static string MSG_ToDoNotice {
            get {
                return ResourceManager.GetString("MSG_ToDoNotice", resourceCulture);
            }
        }
        
        public static string MSG_TodoRestoreIncludePhotoSMemo {
            get {
                return ResourceManager.GetString("MSG_TodoRestoreIncludePhotoSMemo", resourceCulture);
            }
        }
        
        public static string MSG_TOOHIGHIOSVERSION {
            get {
                return ResourceManager.GetString("MSG_TOOHIGHIOSVERSION", resourceCulture);
            }
        }
        
        public static string MSG_TooltipNoTransferByDevice {
            get {
                return ResourceManager.GetString("MSG_TooltipNoTransferByDevice", resourceCulture);
            }
        }
        
        public static string MSG_TooltipRestoreFail {
            get {
                return ResourceManager.GetString("MSG_TooltipRestoreFail", resourceCulture);
            }
        }
        
        public static string MSG_Total {
            get {
                return ResourceManager.GetString("MSG_Total", resourceCulture);
            }
        }
        
        public static string MSG_TotalNumberExecution {
            get {
                return ResourceManager.GetString("MSG_TotalNumberExecution", resourceCulture);
            }
        }
        
        public static string MSG_TotalTransferCount {
            get {
                return ResourceManager.GetString("MSG_TotalTransferCount", resourceCulture);
            }
        }
        
        public static string MSG_TotalTransItemsCount {
            get {
                return ResourceManager.GetString("MSG_TotalTransItemsCount", resourceCulture);
            }
        }
        
        public static string MSG_ToWebAdd {
            get {
                return ResourceManager.GetString("MSG_ToWebAdd", resourceCulture);
            }
        }
        
        public static string MSG_TowebByLinkageAccount {
            get {
                return ResourceManager.GetString("MSG_TowebByLinkageAccount", resourceCulture);
            }
        }
        
        public static string MSG_ToWebCancel {
            get {
                return ResourceManager.GetString("MSG_ToWebCancel", resourceCulture);
            }
        }
        
        public static string MSG_ToWebComplete {
            get {
                return ResourceManager.GetString("MSG_ToWebComplete", resourceCulture);
            }
        }
        
        public static string MSG_ToWebConnect {
            get {
                return ResourceManager.GetString("MSG_ToWebConnect", resourceCulture);
            }
        }
        
        public static string MSG_ToWebDisagree {
            get {
                return ResourceManager.GetString("MSG_ToWebDisagree", resourceCulture);
            }
        }
        
        public static string MSG_ToWebExcessCapacity {
            get {
                return ResourceManager.GetString("MSG_ToWebExcessCapacity", resourceCulture);
            }
        }
        
        public static string MSG_ToWebExcessCapacity2 {
            get {
                return ResourceManager.GetString("MSG_ToWebExcessCapacity2", resourceCulture);
            }
        }
        
        public static string MSG_ToWebInputText {
            get {
                return ResourceManager.GetString("MSG_ToWebInputText", resourceCulture);
            }
        }
        
        public static string MSG_ToWebPasswordError1 {
            get {
                return ResourceManager.GetString("MSG_ToWebPasswordError1", resourceCulture);
            }
        }
        
        public static string MSG_ToWebPasswordError2 {
            get {
                return ResourceManager.GetString("MSG_ToWebPasswordError2", resourceCulture);
            }
        }
        
        public static string MSG_ToWebPrepare {
            get {
                return ResourceManager.GetString("MSG_ToWebPrepare", resourceCulture);
            }
        }
        
        public static string MSG_ToWebSelectComplete {
            get {
                return ResourceManager.GetString("MSG_ToWebSelectComplete", resourceCulture);
            }
        }
        
        public static string MSG_ToWebSelectComplete2 {
            get {
                return ResourceManager.GetString("MSG_ToWebSelectComplete2", resourceCulture);
            }
        }
        
        public static string MSG_ToWebVideo {
            get {
                return ResourceManager.GetString("MSG_ToWebVideo", resourceCulture);
            }
        }
        
        public static string MSG_TransferAccountFromTo {
            get {
                return ResourceManager.GetString("MSG_TransferAccountFromTo", resourceCulture);
            }
        }
        
        public static string MSG_TransferAfterConversion {
            get {
                return ResourceManager.GetString("MSG_TransferAfterConversion", resourceCulture);
            }
        }
        
        public static string MSG_TransferBeforeDisconnect {
            get {
                return ResourceManager.GetString("MSG_TransferBeforeDisconnect", resourceCulture);
            }
        }
        
        public static string MSG_TransferBetweenMultiDevices {
            get {
                return ResourceManager.GetString("MSG_TransferBetweenMultiDevices", resourceCulture);
            }
        }
        
        public static string MSG_TransferComplete {
            get {
                return ResourceManager.GetString("MSG_TransferComplete", resourceCulture);
            }
        }
        
        public static string MSG_TransferCompletedDataFile {
            get {
                return ResourceManager.GetString("MSG_TransferCompletedDataFile", resourceCulture);
            }
        }
        
        public static string MSG_TransferCompleteUntilCancel {
            get {
                return ResourceManager.GetString("MSG_TransferCompleteUntilCancel", resourceCulture);
            }
        }
        
        public static string MSG_TransferDescription {
            get {
                return ResourceManager.GetString("MSG_TransferDescription", resourceCulture);
            }
        }
        
        public static string MSG_TransferDevice {
            get {
                return ResourceManager.GetString("MSG_TransferDevice", resourceCulture);
            }
        }
        
        public static string MSG_TransferDisconnect {
            get {
                return ResourceManager.GetString("MSG_TransferDisconnect", resourceCulture);
            }
        }
        
        public static string MSG_TransferDRMFile {
            get {
                return ResourceManager.GetString("MSG_TransferDRMFile", resourceCulture);
            }
        }
        
        public static string MSG_TransferEbookFromDeviceToDevice {
            get {
                return ResourceManager.GetString("MSG_TransferEbookFromDeviceToDevice", resourceCulture);
            }
        }
        
        public static string MSG_TransferExceptVideo {
            get {
                return ResourceManager.GetString("MSG_TransferExceptVideo", resourceCulture);
            }
        }
        
        public static string MSG_TransferexcludeSuccess {
            get {
                return ResourceManager.GetString("MSG_TransferexcludeSuccess", resourceCulture);
            }
        }
        
        public static string MSG_TransferFail2 {
            get {
                return ResourceManager.GetString("MSG_TransferFail2", resourceCulture);
            }
        }
        
        public static string MSG_TransferFileToDevice {
            get {
                return ResourceManager.GetString("MSG_TransferFileToDevice", resourceCulture);
            }
        }
        
        public static string MSG_TransferFileToDevice2 {
            get {
                return ResourceManager.GetString("MSG_TransferFileToDevice2", resourceCulture);
            }
        }
        
        public static string MSG_TransferFunctionDeviceSelectClick {
            get {
                return ResourceManager.GetString("MSG_TransferFunctionDeviceSelectClick", resourceCulture);
            }
        }
        
        public static string MSG_TransferItemsSelected {
            get {
                return ResourceManager.GetString("MSG_TransferItemsSelected", resourceCulture);
            }
        }
        
        public static string MSG_TransferMenuToolTip {
            get {
                return ResourceManager.GetString("MSG_TransferMenuToolTip", resourceCulture);
            }
        }
        
        public static string MSG_TransferMusicFromDeviceToDevice {
            get {
                return ResourceManager.GetString("MSG_TransferMusicFromDeviceToDevice", resourceCulture);
            }
        }
        
        public static string MSG_TransferMusicFromDeviceToPc {
            get {
                return ResourceManager.GetString("MSG_TransferMusicFromDeviceToPc", resourceCulture);
            }
        }
        
        public static string MSG_TransferOKButton {
            get {
                return ResourceManager.GetString("MSG_TransferOKButton", resourceCulture);
            }
        }
        
        public static string MSG_TransferPhotoFromDeviceToDevice {
            get {
                return ResourceManager.GetString("MSG_TransferPhotoFromDeviceToDevice", resourceCulture);
            }
        }
        
        public static string MSG_TransferPhotoFromDevicToPc {
            get {
                return ResourceManager.GetString("MSG_TransferPhotoFromDevicToPc", resourceCulture);
            }
        }
        
        public static string MSG_TransferPodcastFromDeviceToDevice {
            get {
                return ResourceManager.GetString("MSG_TransferPodcastFromDeviceToDevice", resourceCulture);
            }
        }
        
        public static string MSG_TransferPodcastFromDevicToPc {
            get {
                return ResourceManager.GetString("MSG_TransferPodcastFromDevicToPc", resourceCulture);
            }
        }
        
        public static string MSG_TransferSmartSwitchInstall {
            get {
                return ResourceManager.GetString("MSG_TransferSmartSwitchInstall", resourceCulture);
            }
        }
        
        public static string MSG_TransferSmartSwitchKiesExit {
            get {
                return ResourceManager.GetString("MSG_TransferSmartSwitchKiesExit", resourceCulture);
            }
        }
        
        public static string MSG_TransferSmartSwitchRun {
            get {
                return ResourceManager.GetString("MSG_TransferSmartSwitchRun", resourceCulture);
            }
        }
        
        public static string MSG_TransferStop {
            get {
                return ResourceManager.GetString("MSG_TransferStop", resourceCulture);
            }
        }
        
        public static string MSG_TransferStop2 {
            get {
                return ResourceManager.GetString("MSG_TransferStop2", resourceCulture);
            }
        }
        
        public static string MSG_TransferToAccount {
            get {
                return ResourceManager.GetString("MSG_TransferToAccount", resourceCulture);
            }
        }
        
        public static string MSG_TransferToAccount1 {
            get {
                return ResourceManager.GetString("MSG_TransferToAccount1", resourceCulture);
            }
        }
        
        public static string MSG_TransferToDeviceAccount {
            get {
                return ResourceManager.GetString("MSG_TransferToDeviceAccount", resourceCulture);
            }
        }
        
        public static string MSG_TransferToOtherDevice {
            get {
                return ResourceManager.GetString("MSG_TransferToOtherDevice", resourceCulture);
            }
        }
        
        public static string MSG_TransferToPC {
            get {
                return ResourceManager.GetString("MSG_TransferToPC", resourceCulture);
            }
        }
        
        public static string MSG_TransferToPC2 {
            get {
                return ResourceManager.GetString("MSG_TransferToPC2", resourceCulture);
            }
        }
        
        public static string MSG_TransferToPCCancel {
            get {
                return ResourceManager.GetString("MSG_TransferToPCCancel", resourceCulture);
            }
        }
        
        public static string MSG_TransferToPCCancel2 {
            get {
                return ResourceManager.GetString("MSG_TransferToPCCancel2", resourceCulture);
            }
        }
        
        public static string MSG_TransferToPCComplete {
            get {
                return ResourceManager.GetString("MSG_TransferToPCComplete", resourceCulture);
            }
        }
        
        public static string MSG_TransferToPCComplete2 {
            get {
                return ResourceManager.GetString("MSG_TransferToPCComplete2", resourceCulture);
            }
        }
        
        public static string MSG_TransferToPCFail {
            get {
                return ResourceManager.GetString("MSG_TransferToPCFail", resourceCulture);
            }
        }
        
        public static string MSG_TransferToPCFail2 {
            get {
                return ResourceManager.GetString("MSG_TransferToPCFail2", resourceCulture);
            }
        }
        
        public static string MSG_TransferVideo {
            get {
                return ResourceManager.GetString("MSG_TransferVideo", resourceCulture);
            }
        }
        
        public static string MSG_TransferVideoAfterConvert {
            get {
                return ResourceManager.GetString("MSG_TransferVideoAfterConvert", resourceCulture);
            }
        }
        
        public static string MSG_TransferVideoFromDeviceToDevice {
            get {
                return ResourceManager.GetString("MSG_TransferVideoFromDeviceToDevice", resourceCulture);
            }
        }
        
        public static string MSG_TransferVideoFromDevicToPc {
            get {
                return ResourceManager.GetString("MSG_TransferVideoFromDevicToPc", resourceCulture);
            }
        }
        
        public static string MSG_TransmissionDataThirdpartyDevices {
            get {
                return ResourceManager.GetString("MSG_TransmissionDataThirdpartyDevices", resourceCulture);
            }
        }
        
        public static string MSG_TransmissionList {
            get {
                return ResourceManager.GetString("MSG_TransmissionList", resourceCulture);
            }
        }
        
        public static string MSG_TransmissionSize {
            get {
                return ResourceManager.GetString("MSG_TransmissionSize", resourceCulture);
            }
        }
        
        public static string MSG_TransmitAddExistingData {
            get {
                return ResourceManager.GetString("MSG_TransmitAddExistingData", resourceCulture);
            }
        }
        
        public static string MSG_TransmitAllContacts {
            get {
                return ResourceManager.GetString("MSG_TransmitAllContacts", resourceCulture);
            }
        }
        
        public static string MSG_TransmitCalendar {
            get {
                return ResourceManager.GetString("MSG_TransmitCalendar", resourceCulture);
            }
        }
        
        public static string MSG_TransmitContacts {
            get {
                return ResourceManager.GetString("MSG_TransmitContacts", resourceCulture);
            }
        }
        
        public static string MSG_TransmitDataFileSelect {
            get {
                return ResourceManager.GetString("MSG_TransmitDataFileSelect", resourceCulture);
            }
        }
        
        public static string MSG_TransmitDataToDevice {
            get {
                return ResourceManager.GetString("MSG_TransmitDataToDevice", resourceCulture);
            }
        }
        
        public static string MSG_TransmitMemo {
            get {
                return ResourceManager.GetString("MSG_TransmitMemo", resourceCulture);
            }
        }
        
        public static string MSG_TransmitMMS {
            get {
                return ResourceManager.GetString("MSG_TransmitMMS", resourceCulture);
            }
        }
        
        public static string MSG_TransmitMusic {
            get {
                return ResourceManager.GetString("MSG_TransmitMusic", resourceCulture);
            }
        }
        
        public static string MSG_TransmitPhoto {
            get {
                return ResourceManager.GetString("MSG_TransmitPhoto", resourceCulture);
            }
        }
        
        public static string MSG_TransmitSelectedContacts {
            get {
                return ResourceManager.GetString("MSG_TransmitSelectedContacts", resourceCulture);
            }
        }
        
        public static string MSG_TransmitSMS {
            get {
                return ResourceManager.GetString("MSG_TransmitSMS", resourceCulture);
            }
        }
        
        public static string MSG_TransmitVideo {
            get {
                return ResourceManager.GetString("MSG_TransmitVideo", resourceCulture);
            }
        }
        
        public static string MSG_TransportTargetDevice {
            get {
                return ResourceManager.GetString("MSG_TransportTargetDevice", resourceCulture);
            }
        }
        
        public static string MSG_TryAgain {
            get {
                return ResourceManager.GetString("MSG_TryAgain", resourceCulture);
            }
        }
        
        public static string MSG_TryBackAgain {
            get {
                return ResourceManager.GetString("MSG_TryBackAgain", resourceCulture);
            }
        }
        
        public static string MSG_TryBackAgainFailedItem {
            get {
                return ResourceManager.GetString("MSG_TryBackAgainFailedItem", resourceCulture);
            }
        }
        
        public static string MSG_TurnOnNetworkDiscovery {
            get {
                return ResourceManager.GetString("MSG_TurnOnNetworkDiscovery", resourceCulture);
            }
        }
        
        public static string MSG_TurnOnNetworkDiscovery1 {
            get {
                return ResourceManager.GetString("MSG_TurnOnNetworkDiscovery1", resourceCulture);
            }
        }
        
        public static string MSG_TurnOnNetworkDiscovery2 {
            get {
                return ResourceManager.GetString("MSG_TurnOnNetworkDiscovery2", resourceCulture);
            }
        }
        
        public static string MSG_TurnOnNetworkDiscovery2_1 {
            get {
                return ResourceManager.GetString("MSG_TurnOnNetworkDiscovery2_1", resourceCulture);
            }
        }
        
        public static string MSG_TurnOnNetworkDiscovery2_2 {
            get {
                return ResourceManager.GetString("MSG_TurnOnNetworkDiscovery2_2", resourceCulture);
            }
        }
        
        public static string MSG_TutorialDownload {
            get {
                return ResourceManager.GetString("MSG_TutorialDownload", resourceCulture);
            }
        }
        
        public static string MSG_TutorialDownloadFail {
            get {
                return ResourceManager.GetString("MSG_TutorialDownloadFail", resourceCulture);
            }
        }
        
        public static string MSG_TxtFileConverted {
            get {
                return ResourceManager.GetString("MSG_TxtFileConverted", resourceCulture);
            }
        }
        
        public static string MSG_Unauthorization {
            get {
                return ResourceManager.GetString("MSG_Unauthorization", resourceCulture);
            }
        }
        
        public static string MSG_UncompleteDownload {
            get {
                return ResourceManager.GetString("MSG_UncompleteDownload", resourceCulture);
            }
        }
        
        public static string MSG_UndoImage {
            get {
                return ResourceManager.GetString("MSG_UndoImage", resourceCulture);
            }
        }
        
        public static string MSG_UndoImageFinished {
            get {
                return ResourceManager.GetString("MSG_UndoImageFinished", resourceCulture);
            }
        }

        public static string MSG_UninstallKiesToExecuteAFT {
            get {
                return ResourceManager.GetString("MSG_UninstallKiesToExecuteAFT", resourceCulture);
            }
        }
        
        public static string MSG_Unit {
            get {
                return ResourceManager.GetString("MSG_Unit", resourceCulture);
            }
        }
        
        public static string MSG_Unit_Multi {
            get {
                return ResourceManager.GetString("MSG_Unit_Multi", resourceCulture);
            }
        }
        
        public static string MSG_Unknown {
            get {
                return ResourceManager.GetString("MSG_Unknown", resourceCulture);
            }
        }
        
        public static string MSG_UnknownSDKError {
            get {
                return ResourceManager.GetString("MSG_UnknownSDKError", resourceCulture);
            }
        }
        
        public static string MSG_UnlimitLicense {
            get {
                return ResourceManager.GetString("MSG_UnlimitLicense", resourceCulture);
            }
        }
        
        public static string MSG_UnRegistered {
            get {
                return ResourceManager.GetString("MSG_UnRegistered", resourceCulture);
            }
        }
        
        public static string MSG_UnsetInternetConnectionSharing {
            get {
                return ResourceManager.GetString("MSG_UnsetInternetConnectionSharing", resourceCulture);
            }
        }
        
        public static string MSG_UnsetInternetConnectionSharing1 {
            get {
                return ResourceManager.GetString("MSG_UnsetInternetConnectionSharing1", resourceCulture);
            }
        }
        
        public static string MSG_UnsetInternetConnectionSharing3 {
            get {
                return ResourceManager.GetString("MSG_UnsetInternetConnectionSharing3", resourceCulture);
            }
        }
        
        public static string MSG_UnstableConnection {
            get {
                return ResourceManager.GetString("MSG_UnstableConnection", resourceCulture);
            }
        }
        
        public static string MSG_UpdateAutoCheck {
            get {
                return ResourceManager.GetString("MSG_UpdateAutoCheck", resourceCulture);
            }
        }
        
        public static string MSG_UpdateCheckVerify {
            get {
                return ResourceManager.GetString("MSG_UpdateCheckVerify", resourceCulture);
            }
        }
        
        public static string MSG_UpdateDetailURL {
            get {
                return ResourceManager.GetString("MSG_UpdateDetailURL", resourceCulture);
            }
        }
        
        public static string MSG_UpdateExitKies {
            get {
                return ResourceManager.GetString("MSG_UpdateExitKies", resourceCulture);
            }
        }
        
        public static string MSG_UpdateExitKies2 {
            get {
                return ResourceManager.GetString("MSG_UpdateExitKies2", resourceCulture);
            }
        }
        
        public static string MSG_UpdateExitKies3 {
            get {
                return ResourceManager.GetString("MSG_UpdateExitKies3", resourceCulture);
            }
        }
        
        public static string MSG_UpdateFileInfo {
            get {
                return ResourceManager.GetString("MSG_UpdateFileInfo", resourceCulture);
            }
        }
        
        public static string MSG_UpdateInfo1 {
            get {
                return ResourceManager.GetString("MSG_UpdateInfo1", resourceCulture);
            }
        }
        
        public static string MSG_UpdateInfo2 {
            get {
                return ResourceManager.GetString("MSG_UpdateInfo2", resourceCulture);
            }
        }
        
        public static string MSG_UpdateLatestMusicInfo {
            get {
                return ResourceManager.GetString("MSG_UpdateLatestMusicInfo", resourceCulture);
            }
        }
        
        public static string MSG_UpdateLatestVersionNow {
            get {
                return ResourceManager.GetString("MSG_UpdateLatestVersionNow", resourceCulture);
            }
        }
        
        public static string MSG_UpdateList {
            get {
                return ResourceManager.GetString("MSG_UpdateList", resourceCulture);
            }
        }
        
        public static string MSG_UpdateList1 {
            get {
                return ResourceManager.GetString("MSG_UpdateList1", resourceCulture);
            }
        }
        
        public static string MSG_UpdateList2 {
            get {
                return ResourceManager.GetString("MSG_UpdateList2", resourceCulture);
            }
        }
        
        public static string MSG_UpdateList3 {
            get {
                return ResourceManager.GetString("MSG_UpdateList3", resourceCulture);
            }
        }
        
        public static string MSG_UpdateLyrics {
            get {
                return ResourceManager.GetString("MSG_UpdateLyrics", resourceCulture);
            }
        }
        
        public static string MSG_UpdateMusicInfo {
            get {
                return ResourceManager.GetString("MSG_UpdateMusicInfo", resourceCulture);
            }
        }
        
        public static string MSG_UpdateNeed {
            get {
                return ResourceManager.GetString("MSG_UpdateNeed", resourceCulture);
            }
        }
        
        public static string MSG_UpdateNewVersion {
            get {
                return ResourceManager.GetString("MSG_UpdateNewVersion", resourceCulture);
            }
        }
        
        public static string MSG_UpdateNotify1 {
            get {
                return ResourceManager.GetString("MSG_UpdateNotify1", resourceCulture);
            }
        }
        
        public static string MSG_UpdateNotify2 {
            get {
                return ResourceManager.GetString("MSG_UpdateNotify2", resourceCulture);
            }
        }
        
        public static string MSG_UpdateVersion {
            get {
                return ResourceManager.GetString("MSG_UpdateVersion", resourceCulture);
            }
        }
        
        public static string MSG_UpgradeCompleted {
            get {
                return ResourceManager.GetString("MSG_UpgradeCompleted", resourceCulture);
            }
        }
        
        public static string MSG_UpgradeCompletion {
            get {
                return ResourceManager.GetString("MSG_UpgradeCompletion", resourceCulture);
            }
        }
        
        public static string MSG_UpgradedDeviceSupport1 {
            get {
                return ResourceManager.GetString("MSG_UpgradedDeviceSupport1", resourceCulture);
            }
        }
        
        public static string MSG_UpgradedDeviceSupport2 {
            get {
                return ResourceManager.GetString("MSG_UpgradedDeviceSupport2", resourceCulture);
            }
        }
        
        public static string MSG_UpgradeFailureDate {
            get {
                return ResourceManager.GetString("MSG_UpgradeFailureDate", resourceCulture);
            }
        }
        
        public static string MSG_UpgradeNotice {
            get {
                return ResourceManager.GetString("MSG_UpgradeNotice", resourceCulture);
            }
        }
        
        public static string MSG_UpgradeProgress {
            get {
                return ResourceManager.GetString("MSG_UpgradeProgress", resourceCulture);
            }
        }
        
        public static string MSG_Upgrades {
            get {
                return ResourceManager.GetString("MSG_Upgrades", resourceCulture);
            }
        }
        
        public static string MSG_UploadForQuickStart {
            get {
                return ResourceManager.GetString("MSG_UploadForQuickStart", resourceCulture);
            }
        }
        
        public static string MSG_UplusMusicService {
            get {
                return ResourceManager.GetString("MSG_UplusMusicService", resourceCulture);
            }
        }
        
        public static string MSG_UPnPUserInterfaceServiceAdd {
            get {
                return ResourceManager.GetString("MSG_UPnPUserInterfaceServiceAdd", resourceCulture);
            }
        }
        
        public static string MSG_UPnPUserInterfaceServiceAdd1 {
            get {
                return ResourceManager.GetString("MSG_UPnPUserInterfaceServiceAdd1", resourceCulture);
            }
        }
        
        public static string MSG_UPnPUserInterfaceServiceAdd2 {
            get {
                return ResourceManager.GetString("MSG_UPnPUserInterfaceServiceAdd2", resourceCulture);
            }
        }
        
        public static string MSG_UPnPUserInterfaceServiceAdd3 {
            get {
                return ResourceManager.GetString("MSG_UPnPUserInterfaceServiceAdd3", resourceCulture);
            }
        }
        
        public static string MSG_UPnPUserInterfaceServiceAdd4 {
            get {
                return ResourceManager.GetString("MSG_UPnPUserInterfaceServiceAdd4", resourceCulture);
            }
        }
        
        public static string MSG_UPnPUserInterfaceServiceAdd4_1 {
            get {
                return ResourceManager.GetString("MSG_UPnPUserInterfaceServiceAdd4_1", resourceCulture);
            }
        }
        
        public static string MSG_UpperSDKVersionInfo {
            get {
                return ResourceManager.GetString("MSG_UpperSDKVersionInfo", resourceCulture);
            }
        }
        
        public static string MSG_URL {
            get {
                return ResourceManager.GetString("MSG_URL", resourceCulture);
            }
        }
        
        public static string MSG_USBCableConnected1 {
            get {
                return ResourceManager.GetString("MSG_USBCableConnected1", resourceCulture);
            }
        }
        
        public static string MSG_USBCableConnected2 {
            get {
                return ResourceManager.GetString("MSG_USBCableConnected2", resourceCulture);
            }
        }
        
        public static string MSG_USBCableConnected3 {
            get {
                return ResourceManager.GetString("MSG_USBCableConnected3", resourceCulture);
            }
        }
        
        public static string MSG_USBCableConnectionGuide {
            get {
                return ResourceManager.GetString("MSG_USBCableConnectionGuide", resourceCulture);
            }
        }
        
        public static string MSG_USBCableConnectionGuide1 {
            get {
                return ResourceManager.GetString("MSG_USBCableConnectionGuide1", resourceCulture);
            }
        }
        
        public static string MSG_USBCableConnectionGuide2 {
            get {
                return ResourceManager.GetString("MSG_USBCableConnectionGuide2", resourceCulture);
            }
        }
        
        public static string MSG_USBConnectDetail {
            get {
                return ResourceManager.GetString("MSG_USBConnectDetail", resourceCulture);
            }
        }
        
        public static string MSG_USBConnectionTitle {
            get {
                return ResourceManager.GetString("MSG_USBConnectionTitle", resourceCulture);
            }
        }
        
        public static string MSG_USBConnectMode {
            get {
                return ResourceManager.GetString("MSG_USBConnectMode", resourceCulture);
            }
        }
        
        public static string MSG_USBConnectModeDesc {
            get {
                return ResourceManager.GetString("MSG_USBConnectModeDesc", resourceCulture);
            }
        }
        
        public static string MSG_USBConnectUnlocking {
            get {
                return ResourceManager.GetString("MSG_USBConnectUnlocking", resourceCulture);
            }
        }
    }
}
