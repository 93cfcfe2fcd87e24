namespace Kies.Locale.Resources {
    public partial class Res {
        
        public static string MSG_SendMessage1 {
            get {
                return ResourceManager.GetString("MSG_SendMessage1", resourceCulture);
            }
        }
        
        public static string MSG_SendMessage2 {
            get {
                return ResourceManager.GetString("MSG_SendMessage2", resourceCulture);
            }
        }
        
        public static string MSG_SendMusic {
            get {
                return ResourceManager.GetString("MSG_SendMusic", resourceCulture);
            }
        }
        
        public static string MSG_SendToPC {
            get {
                return ResourceManager.GetString("MSG_SendToPC", resourceCulture);
            }
        }
        
        public static string MSG_SenttoCanceled {
            get {
                return ResourceManager.GetString("MSG_SenttoCanceled", resourceCulture);
            }
        }
        
        public static string MSG_ServerDownloaderProgress {
            get {
                return ResourceManager.GetString("MSG_ServerDownloaderProgress", resourceCulture);
            }
        }
        
        public static string MSG_ServeRichInfo {
            get {
                return ResourceManager.GetString("MSG_ServeRichInfo", resourceCulture);
            }
        }
        
        public static string MSG_ServerResponseError {
            get {
                return ResourceManager.GetString("MSG_ServerResponseError", resourceCulture);
            }
        }
        
        public static string MSG_ServiceEngineerUseBan {
            get {
                return ResourceManager.GetString("MSG_ServiceEngineerUseBan", resourceCulture);
            }
        }
        
        public static string MSG_ServicePreparedDevice {
            get {
                return ResourceManager.GetString("MSG_ServicePreparedDevice", resourceCulture);
            }
        }
        
        public static string MSG_ServiceUnavailable {
            get {
                return ResourceManager.GetString("MSG_ServiceUnavailable", resourceCulture);
            }
        }
        
        public static string MSG_Set_Speed_Dial {
            get {
                return ResourceManager.GetString("MSG_Set_Speed_Dial", resourceCulture);
            }
        }
        
        public static string MSG_SetOptionManySearched {
            get {
                return ResourceManager.GetString("MSG_SetOptionManySearched", resourceCulture);
            }
        }
        
        public static string MSG_SetPassword {
            get {
                return ResourceManager.GetString("MSG_SetPassword", resourceCulture);
            }
        }
        
        public static string MSG_SetPasswordFile {
            get {
                return ResourceManager.GetString("MSG_SetPasswordFile", resourceCulture);
            }
        }
        
        public static string MSG_SetSHealthInformation {
            get {
                return ResourceManager.GetString("MSG_SetSHealthInformation", resourceCulture);
            }
        }
        
        public static string MSG_SHealthBackupDescription {
            get {
                return ResourceManager.GetString("MSG_SHealthBackupDescription", resourceCulture);
            }
        }
        
        public static string MSG_SHealthBackupDescription1 {
            get {
                return ResourceManager.GetString("MSG_SHealthBackupDescription1", resourceCulture);
            }
        }
        
        public static string MSG_ShutdownKies {
            get {
                return ResourceManager.GetString("MSG_ShutdownKies", resourceCulture);
            }
        }
        
        public static string MSG_SIM1 {
            get {
                return ResourceManager.GetString("MSG_SIM1", resourceCulture);
            }
        }
        
        public static string MSG_SIM2 {
            get {
                return ResourceManager.GetString("MSG_SIM2", resourceCulture);
            }
        }
        
        public static string MSG_SmartMoveapplicationNotify1 {
            get {
                return ResourceManager.GetString("MSG_SmartMoveapplicationNotify1", resourceCulture);
            }
        }
        
        public static string MSG_SmartMoveapplicationNotify2 {
            get {
                return ResourceManager.GetString("MSG_SmartMoveapplicationNotify2", resourceCulture);
            }
        }
        
        public static string MSG_SmartMoveVerNotify {
            get {
                return ResourceManager.GetString("MSG_SmartMoveVerNotify", resourceCulture);
            }
        }
        
        public static string MSG_SmartPlayListAutoUpdate {
            get {
                return ResourceManager.GetString("MSG_SmartPlayListAutoUpdate", resourceCulture);
            }
        }
        
        public static string MSG_SMemoBackUp {
            get {
                return ResourceManager.GetString("MSG_SMemoBackUp", resourceCulture);
            }
        }
        
        public static string MSG_SMemoBackUpExcludeLockedMemo {
            get {
                return ResourceManager.GetString("MSG_SMemoBackUpExcludeLockedMemo", resourceCulture);
            }
        }
        
        public static string MSG_SMemoBackUpExcludeLockedMemo1 {
            get {
                return ResourceManager.GetString("MSG_SMemoBackUpExcludeLockedMemo1", resourceCulture);
            }
        }
        
        public static string MSG_SMemoBackUpExcludeLockedMemo2 {
            get {
                return ResourceManager.GetString("MSG_SMemoBackUpExcludeLockedMemo2", resourceCulture);
            }
        }
        
        public static string MSG_SMS {
            get {
                return ResourceManager.GetString("MSG_SMS", resourceCulture);
            }
        }
        
        public static string MSG_SMSandMMS {
            get {
                return ResourceManager.GetString("MSG_SMSandMMS", resourceCulture);
            }
        }
        
        public static string MSG_SNoteBackup {
            get {
                return ResourceManager.GetString("MSG_SNoteBackup", resourceCulture);
            }
        }
        
        public static string MSG_SNoteBackupNotice {
            get {
                return ResourceManager.GetString("MSG_SNoteBackupNotice", resourceCulture);
            }
        }
        
        public static string MSG_SNoteNotice {
            get {
                return ResourceManager.GetString("MSG_SNoteNotice", resourceCulture);
            }
        }
        
        public static string MSG_SNoteRestoreInclude1 {
            get {
                return ResourceManager.GetString("MSG_SNoteRestoreInclude1", resourceCulture);
            }
        }
        
        public static string MSG_SNoteRestoreInclude2 {
            get {
                return ResourceManager.GetString("MSG_SNoteRestoreInclude2", resourceCulture);
            }
        }
        
        public static string MSG_SNoteRestoreIncludeTodo1 {
            get {
                return ResourceManager.GetString("MSG_SNoteRestoreIncludeTodo1", resourceCulture);
            }
        }
        
        public static string MSG_SNotesBackupInclude1 {
            get {
                return ResourceManager.GetString("MSG_SNotesBackupInclude1", resourceCulture);
            }
        }
        
        public static string MSG_SNotesBackupInclude2 {
            get {
                return ResourceManager.GetString("MSG_SNotesBackupInclude2", resourceCulture);
            }
        }
        
        public static string MSG_SNotesBackupIncludeTodo1 {
            get {
                return ResourceManager.GetString("MSG_SNotesBackupIncludeTodo1", resourceCulture);
            }
        }
        
        public static string MSG_SomeDataConversionAgree {
            get {
                return ResourceManager.GetString("MSG_SomeDataConversionAgree", resourceCulture);
            }
        }
        
        public static string MSG_SomeDataConversionAgree1 {
            get {
                return ResourceManager.GetString("MSG_SomeDataConversionAgree1", resourceCulture);
            }
        }
        
        public static string MSG_SomeDataConversionAgree2 {
            get {
                return ResourceManager.GetString("MSG_SomeDataConversionAgree2", resourceCulture);
            }
        }
        
        public static string MSG_SongBeingLyricsDisplay {
            get {
                return ResourceManager.GetString("MSG_SongBeingLyricsDisplay", resourceCulture);
            }
        }
        
        public static string MSG_SoundAndShotPlayToolTip {
            get {
                return ResourceManager.GetString("MSG_SoundAndShotPlayToolTip", resourceCulture);
            }
        }
        
        public static string MSG_SoundAndShotStopToolTip {
            get {
                return ResourceManager.GetString("MSG_SoundAndShotStopToolTip", resourceCulture);
            }
        }
        
        public static string MSG_SpeedDialAlreadyStored1 {
            get {
                return ResourceManager.GetString("MSG_SpeedDialAlreadyStored1", resourceCulture);
            }
        }
        
        public static string MSG_SpeedDialAlreadyStored2 {
            get {
                return ResourceManager.GetString("MSG_SpeedDialAlreadyStored2", resourceCulture);
            }
        }
        
        public static string MSG_SPlanner_Description1 {
            get {
                return ResourceManager.GetString("MSG_SPlanner_Description1", resourceCulture);
            }
        }
        
        public static string MSG_SPlanner_Description2 {
            get {
                return ResourceManager.GetString("MSG_SPlanner_Description2", resourceCulture);
            }
        }
        
        public static string MSG_SPlanner_Description3 {
            get {
                return ResourceManager.GetString("MSG_SPlanner_Description3", resourceCulture);
            }
        }
        
        public static string MSG_SPlanner_Description4 {
            get {
                return ResourceManager.GetString("MSG_SPlanner_Description4", resourceCulture);
            }
        }
        
        public static string MSG_StarFirmwareRecoverytDevice {
            get {
                return ResourceManager.GetString("MSG_StarFirmwareRecoverytDevice", resourceCulture);
            }
        }
        
        public static string MSG_StartDataBackup {
            get {
                return ResourceManager.GetString("MSG_StartDataBackup", resourceCulture);
            }
        }
        
        public static string MSG_StopFileTransport {
            get {
                return ResourceManager.GetString("MSG_StopFileTransport", resourceCulture);
            }
        }
        
        public static string MSG_Stopped {
            get {
                return ResourceManager.GetString("MSG_Stopped", resourceCulture);
            }
        }
        
        public static string MSG_StopTransferByDisconnected1 {
            get {
                return ResourceManager.GetString("MSG_StopTransferByDisconnected1", resourceCulture);
            }
        }
        
        public static string MSG_StopTransferByDisconnected2 {
            get {
                return ResourceManager.GetString("MSG_StopTransferByDisconnected2", resourceCulture);
            }
        }
        
        public static string MSG_StopTransferByDisconnected3 {
            get {
                return ResourceManager.GetString("MSG_StopTransferByDisconnected3", resourceCulture);
            }
        }
        
        public static string MSG_StoreDllDOwnloadComplete {
            get {
                return ResourceManager.GetString("MSG_StoreDllDOwnloadComplete", resourceCulture);
            }
        }
        
        public static string MSG_StoryAlbumDescription {
            get {
                return ResourceManager.GetString("MSG_StoryAlbumDescription", resourceCulture);
            }
        }
        
        public static string MSG_StoryAlbumInstallstopbyError {
            get {
                return ResourceManager.GetString("MSG_StoryAlbumInstallstopbyError", resourceCulture);
            }
        }
        
        public static string MSG_Street {
            get {
                return ResourceManager.GetString("MSG_Street", resourceCulture);
            }
        }
        
        public static string MSG_Subscription {
            get {
                return ResourceManager.GetString("MSG_Subscription", resourceCulture);
            }
        }
        
        public static string MSG_SubwayUpgradeComplete {
            get {
                return ResourceManager.GetString("MSG_SubwayUpgradeComplete", resourceCulture);
            }
        }
        
        public static string MSG_SubwayUpgradeFailea {
            get {
                return ResourceManager.GetString("MSG_SubwayUpgradeFailea", resourceCulture);
            }
        }
        
        public static string MSG_SubwayUpgradeNotification1 {
            get {
                return ResourceManager.GetString("MSG_SubwayUpgradeNotification1", resourceCulture);
            }
        }
        
        public static string MSG_SubwayUpgradeNotification2 {
            get {
                return ResourceManager.GetString("MSG_SubwayUpgradeNotification2", resourceCulture);
            }
        }
        
        public static string MSG_SuccessBlootoothConnection {
            get {
                return ResourceManager.GetString("MSG_SuccessBlootoothConnection", resourceCulture);
            }
        }
        
        public static string MSG_SuccessfulBackupNormally {
            get {
                return ResourceManager.GetString("MSG_SuccessfulBackupNormally", resourceCulture);
            }
        }
        
        public static string MSG_SuccessTransfer {
            get {
                return ResourceManager.GetString("MSG_SuccessTransfer", resourceCulture);
            }
        }
        
        public static string MSG_SuccessWifiConnection {
            get {
                return ResourceManager.GetString("MSG_SuccessWifiConnection", resourceCulture);
            }
        }
        
        public static string MSG_Suffle {
            get {
                return ResourceManager.GetString("MSG_Suffle", resourceCulture);
            }
        }
        
        public static string MSG_SupportedAppleDevices {
            get {
                return ResourceManager.GetString("MSG_SupportedAppleDevices", resourceCulture);
            }
        }
        
        public static string MSG_SupportedDevices {
            get {
                return ResourceManager.GetString("MSG_SupportedDevices", resourceCulture);
            }
        }
        
        public static string MSG_SupportedItemsInMDG {
            get {
                return ResourceManager.GetString("MSG_SupportedItemsInMDG", resourceCulture);
            }
        }
        
        public static string MSG_SupportedItemsInMDG2 {
            get {
                return ResourceManager.GetString("MSG_SupportedItemsInMDG2", resourceCulture);
            }
        }
        
        public static string MSG_SupportedNokiaDevices {
            get {
                return ResourceManager.GetString("MSG_SupportedNokiaDevices", resourceCulture);
            }
        }
        
        public static string MSG_SupportedOS {
            get {
                return ResourceManager.GetString("MSG_SupportedOS", resourceCulture);
            }
        }
        
        public static string MSG_SupportFieldInfinite {
            get {
                return ResourceManager.GetString("MSG_SupportFieldInfinite", resourceCulture);
            }
        }
        
        public static string MSG_SupportFieldLetters {
            get {
                return ResourceManager.GetString("MSG_SupportFieldLetters", resourceCulture);
            }
        }
        
        public static string MSG_SupportFieldNotSupport {
            get {
                return ResourceManager.GetString("MSG_SupportFieldNotSupport", resourceCulture);
            }
        }
        
        public static string MSG_SupportFieldSupport {
            get {
                return ResourceManager.GetString("MSG_SupportFieldSupport", resourceCulture);
            }
        }
        
        public static string MSG_SurelyAccordCableUse {
            get {
                return ResourceManager.GetString("MSG_SurelyAccordCableUse", resourceCulture);
            }
        }
        
        public static string MSG_SyncAuto {
            get {
                return ResourceManager.GetString("MSG_SyncAuto", resourceCulture);
            }
        }
        
        public static string MSG_SyncAutoSyncFail {
            get {
                return ResourceManager.GetString("MSG_SyncAutoSyncFail", resourceCulture);
            }
        }
        
        public static string MSG_SyncAutoSyncFail1 {
            get {
                return ResourceManager.GetString("MSG_SyncAutoSyncFail1", resourceCulture);
            }
        }
        
        public static string MSG_SyncAutoSyncFail2 {
            get {
                return ResourceManager.GetString("MSG_SyncAutoSyncFail2", resourceCulture);
            }
        }
        
        public static string MSG_SyncBatchImportComplete {
            get {
                return ResourceManager.GetString("MSG_SyncBatchImportComplete", resourceCulture);
            }
        }
        
        public static string MSG_SyncCancleExport {
            get {
                return ResourceManager.GetString("MSG_SyncCancleExport", resourceCulture);
            }
        }
        
        public static string MSG_SyncCancleImport {
            get {
                return ResourceManager.GetString("MSG_SyncCancleImport", resourceCulture);
            }
        }
        
        public static string MSG_SyncCancleTransfer {
            get {
                return ResourceManager.GetString("MSG_SyncCancleTransfer", resourceCulture);
            }
        }
        
        public static string MSG_SyncCantDeleteSameItem {
            get {
                return ResourceManager.GetString("MSG_SyncCantDeleteSameItem", resourceCulture);
            }
        }
        
        public static string MSG_SyncCantGetPimsnDataFiletoPC {
            get {
                return ResourceManager.GetString("MSG_SyncCantGetPimsnDataFiletoPC", resourceCulture);
            }
        }
        
        public static string MSG_SyncCapacityofExport {
            get {
                return ResourceManager.GetString("MSG_SyncCapacityofExport", resourceCulture);
            }
        }
        
        public static string MSG_SyncCapacityofImport {
            get {
                return ResourceManager.GetString("MSG_SyncCapacityofImport", resourceCulture);
            }
        }
        
        public static string MSG_SyncCapacityofTransfer {
            get {
                return ResourceManager.GetString("MSG_SyncCapacityofTransfer", resourceCulture);
            }
        }
        
        public static string MSG_SyncCommandError {
            get {
                return ResourceManager.GetString("MSG_SyncCommandError", resourceCulture);
            }
        }
        
        public static string MSG_SyncContinue {
            get {
                return ResourceManager.GetString("MSG_SyncContinue", resourceCulture);
            }
        }
        
        public static string MSG_SyncDataimporting {
            get {
                return ResourceManager.GetString("MSG_SyncDataimporting", resourceCulture);
            }
        }
        
        public static string MSG_SyncDateofExport {
            get {
                return ResourceManager.GetString("MSG_SyncDateofExport", resourceCulture);
            }
        }
        
        public static string MSG_SyncDateofImport {
            get {
                return ResourceManager.GetString("MSG_SyncDateofImport", resourceCulture);
            }
        }
        
        public static string MSG_SyncDateofTransfer {
            get {
                return ResourceManager.GetString("MSG_SyncDateofTransfer", resourceCulture);
            }
        }
        
        public static string MSG_SyncDevicestoPC {
            get {
                return ResourceManager.GetString("MSG_SyncDevicestoPC", resourceCulture);
            }
        }
        
        public static string MSG_SyncDevicestoPC_ {
            get {
                return ResourceManager.GetString("MSG_SyncDevicestoPC.", resourceCulture);
            }
        }
        
        public static string MSG_SyncDoNotDisconnect {
            get {
                return ResourceManager.GetString("MSG_SyncDoNotDisconnect", resourceCulture);
            }
        }
        
        public static string MSG_SyncEbookDevice {
            get {
                return ResourceManager.GetString("MSG_SyncEbookDevice", resourceCulture);
            }
        }
        
        public static string MSG_SyncExmportCompleted {
            get {
                return ResourceManager.GetString("MSG_SyncExmportCompleted", resourceCulture);
            }
        }
        
        public static string MSG_SyncExmporting {
            get {
                return ResourceManager.GetString("MSG_SyncExmporting", resourceCulture);
            }
        }
        
        public static string MSG_SyncExportBatchesCompleted {
            get {
                return ResourceManager.GetString("MSG_SyncExportBatchesCompleted", resourceCulture);
            }
        }
        
        public static string MSG_SyncExporteditems {
            get {
                return ResourceManager.GetString("MSG_SyncExporteditems", resourceCulture);
            }
        }
        
        public static string MSG_SyncFailedStorage1 {
            get {
                return ResourceManager.GetString("MSG_SyncFailedStorage1", resourceCulture);
            }
        }
        
        public static string MSG_SyncFailedStorage2 {
            get {
                return ResourceManager.GetString("MSG_SyncFailedStorage2", resourceCulture);
            }
        }
        
        public static string MSG_SyncFolderLoadFail {
            get {
                return ResourceManager.GetString("MSG_SyncFolderLoadFail", resourceCulture);
            }
        }
        
        public static string MSG_SyncFolderSelectFail {
            get {
                return ResourceManager.GetString("MSG_SyncFolderSelectFail", resourceCulture);
            }
        }
        
        public static string MSG_SyncGuide1 {
            get {
                return ResourceManager.GetString("MSG_SyncGuide1", resourceCulture);
            }
        }
        
        public static string MSG_SyncGuide2 {
            get {
                return ResourceManager.GetString("MSG_SyncGuide2", resourceCulture);
            }
        }
        
        public static string MSG_SyncGuide3 {
            get {
                return ResourceManager.GetString("MSG_SyncGuide3", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp1 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp1", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp10 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp10", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp11 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp11", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp12 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp12", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp13 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp13", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp14 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp14", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp15 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp15", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp16 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp16", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp17 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp17", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp18 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp18", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp19 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp19", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp2 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp2", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp20 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp20", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp21 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp21", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp22 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp22", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp23 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp23", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp24 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp24", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp25 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp25", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp3 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp3", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp4 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp4", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp5 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp5", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp6 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp6", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp7 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp7", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp8 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp8", resourceCulture);
            }
        }
        
        public static string MSG_SyncHelp9 {
            get {
                return ResourceManager.GetString("MSG_SyncHelp9", resourceCulture);
            }
        }
        
        public static string MSG_SynchronizationDataDelete {
            get {
                return ResourceManager.GetString("MSG_SynchronizationDataDelete", resourceCulture);
            }
        }
        
        public static string MSG_SynchronizationOutlookContactsDelet {
            get {
                return ResourceManager.GetString("MSG_SynchronizationOutlookContactsDelet", resourceCulture);
            }
        }
        
        public static string MSG_SynchronizationOutlookDataDelete {
            get {
                return ResourceManager.GetString("MSG_SynchronizationOutlookDataDelete", resourceCulture);
            }
        }
        
        public static string MSG_Synchronized {
            get {
                return ResourceManager.GetString("MSG_Synchronized", resourceCulture);
            }
        }
        
        public static string MSG_SyncImportBatchesCompleted {
            get {
                return ResourceManager.GetString("MSG_SyncImportBatchesCompleted", resourceCulture);
            }
        }
        
        public static string MSG_SyncImportCompleted {
            get {
                return ResourceManager.GetString("MSG_SyncImportCompleted", resourceCulture);
            }
        }
        
        public static string MSG_SyncImporteditems {
            get {
                return ResourceManager.GetString("MSG_SyncImporteditems", resourceCulture);
            }
        }
        
        public static string MSG_SyncImportFiles {
            get {
                return ResourceManager.GetString("MSG_SyncImportFiles", resourceCulture);
            }
        }
        
        public static string MSG_SyncImportFolder {
            get {
                return ResourceManager.GetString("MSG_SyncImportFolder", resourceCulture);
            }
        }
        
        public static string MSG_SynciTunesMoreExcluded {
            get {
                return ResourceManager.GetString("MSG_SynciTunesMoreExcluded", resourceCulture);
            }
        }
        
        public static string MSG_SyncMultimediaFail {
            get {
                return ResourceManager.GetString("MSG_SyncMultimediaFail", resourceCulture);
            }
        }
        
        public static string MSG_SyncMusicDevice {
            get {
                return ResourceManager.GetString("MSG_SyncMusicDevice", resourceCulture);
            }
        }
        
        public static string MSG_SyncNetworkError {
            get {
                return ResourceManager.GetString("MSG_SyncNetworkError", resourceCulture);
            }
        }
        
        public static string MSG_SyncNotOutlook {
            get {
                return ResourceManager.GetString("MSG_SyncNotOutlook", resourceCulture);
            }
        }
        
        public static string MSG_SyncNotOutlookVersion {
            get {
                return ResourceManager.GetString("MSG_SyncNotOutlookVersion", resourceCulture);
            }
        }
        
        public static string MSG_SyncOnlyDevice {
            get {
                return ResourceManager.GetString("MSG_SyncOnlyDevice", resourceCulture);
            }
        }
        
        public static string MSG_SyncOutlookFolderLoadFail {
            get {
                return ResourceManager.GetString("MSG_SyncOutlookFolderLoadFail", resourceCulture);
            }
        }
        
        public static string MSG_SyncOutlookFolderWithDeviceCalendar {
            get {
                return ResourceManager.GetString("MSG_SyncOutlookFolderWithDeviceCalendar", resourceCulture);
            }
        }
        
        public static string MSG_SyncOutlookFolderWithDeviceTodo {
            get {
                return ResourceManager.GetString("MSG_SyncOutlookFolderWithDeviceTodo", resourceCulture);
            }
        }
        
        public static string MSG_SyncPhotoDevice {
            get {
                return ResourceManager.GetString("MSG_SyncPhotoDevice", resourceCulture);
            }
        }
        
        public static string MSG_SyncPodcastDevice {
            get {
                return ResourceManager.GetString("MSG_SyncPodcastDevice", resourceCulture);
            }
        }
        
        public static string MSG_SyncPrepareError {
            get {
                return ResourceManager.GetString("MSG_SyncPrepareError", resourceCulture);
            }
        }
        
        public static string MSG_SyncReady {
            get {
                return ResourceManager.GetString("MSG_SyncReady", resourceCulture);
            }
        }
        
        public static string MSG_SyncReset {
            get {
                return ResourceManager.GetString("MSG_SyncReset", resourceCulture);
            }
        }
        
        public static string MSG_SyncReset1 {
            get {
                return ResourceManager.GetString("MSG_SyncReset1", resourceCulture);
            }
        }
        
        public static string MSG_SyncRingtoneDevice {
            get {
                return ResourceManager.GetString("MSG_SyncRingtoneDevice", resourceCulture);
            }
        }
        
        public static string MSG_SyncSavePimsnMultimediaDatatoPC {
            get {
                return ResourceManager.GetString("MSG_SyncSavePimsnMultimediaDatatoPC", resourceCulture);
            }
        }
        
        public static string MSG_SyncSelecexportData {
            get {
                return ResourceManager.GetString("MSG_SyncSelecexportData", resourceCulture);
            }
        }
        
        public static string MSG_SyncSelecImpotData {
            get {
                return ResourceManager.GetString("MSG_SyncSelecImpotData", resourceCulture);
            }
        }
        
        public static string MSG_SyncSelectedImportItems {
            get {
                return ResourceManager.GetString("MSG_SyncSelectedImportItems", resourceCulture);
            }
        }
        
        public static string MSG_SyncSelectItemstoBeImported {
            get {
                return ResourceManager.GetString("MSG_SyncSelectItemstoBeImported", resourceCulture);
            }
        }
        
        public static string MSG_SyncSelectitemtoDevice {
            get {
                return ResourceManager.GetString("MSG_SyncSelectitemtoDevice", resourceCulture);
            }
        }
        
        public static string MSG_SyncServerError {
            get {
                return ResourceManager.GetString("MSG_SyncServerError", resourceCulture);
            }
        }
        
        public static string MSG_SyncSystemFolderFail {
            get {
                return ResourceManager.GetString("MSG_SyncSystemFolderFail", resourceCulture);
            }
        }
        
        public static string MSG_SyncTransferBatchesCompleted {
            get {
                return ResourceManager.GetString("MSG_SyncTransferBatchesCompleted", resourceCulture);
            }
        }
        
        public static string MSG_SyncTransferCompleted {
            get {
                return ResourceManager.GetString("MSG_SyncTransferCompleted", resourceCulture);
            }
        }
        
        public static string MSG_SyncTransferFailed {
            get {
                return ResourceManager.GetString("MSG_SyncTransferFailed", resourceCulture);
            }
        }
        
        public static string MSG_SyncTransferFailedDetail {
            get {
                return ResourceManager.GetString("MSG_SyncTransferFailedDetail", resourceCulture);
            }
        }
        
        public static string MSG_SyncTransfering {
            get {
                return ResourceManager.GetString("MSG_SyncTransfering", resourceCulture);
            }
        }
        
        public static string MSG_SyncTransferreditems {
            get {
                return ResourceManager.GetString("MSG_SyncTransferreditems", resourceCulture);
            }
        }
        
        public static string MSG_SyncUserCancle {
            get {
                return ResourceManager.GetString("MSG_SyncUserCancle", resourceCulture);
            }
        }
        
        public static string MSG_SyncVideoDevice {
            get {
                return ResourceManager.GetString("MSG_SyncVideoDevice", resourceCulture);
            }
        }
        
        public static string MSG_SystemCheckAndUpdate {
            get {
                return ResourceManager.GetString("MSG_SystemCheckAndUpdate", resourceCulture);
            }
        }
        
        public static string MSG_SystemChecking {
            get {
                return ResourceManager.GetString("MSG_SystemChecking", resourceCulture);
            }
        }
        
        public static string MSG_SystemCheckNotification {
            get {
                return ResourceManager.GetString("MSG_SystemCheckNotification", resourceCulture);
            }
        }
        
        public static string MSG_SystemCheckNotification1 {
            get {
                return ResourceManager.GetString("MSG_SystemCheckNotification1", resourceCulture);
            }
        }
        
        public static string MSG_SystemCheckNotification2 {
            get {
                return ResourceManager.GetString("MSG_SystemCheckNotification2", resourceCulture);
            }
        }
        
        public static string MSG_SystemMemoryExcluded {
            get {
                return ResourceManager.GetString("MSG_SystemMemoryExcluded", resourceCulture);
            }
        }
        
        public static string MSG_Tag {
            get {
                return ResourceManager.GetString("MSG_Tag", resourceCulture);
            }
        }
        
        public static string MSG_TaskMessageImporting {
            get {
                return ResourceManager.GetString("MSG_TaskMessageImporting", resourceCulture);
            }
        }
        
        public static string MSG_TaskMessageImportingCanceled {
            get {
                return ResourceManager.GetString("MSG_TaskMessageImportingCanceled", resourceCulture);
            }
        }
        
        public static string MSG_TaskMessageImportingCompleted {
            get {
                return ResourceManager.GetString("MSG_TaskMessageImportingCompleted", resourceCulture);
            }
        }
        
        public static string MSG_TaskMessageImportingStop {
            get {
                return ResourceManager.GetString("MSG_TaskMessageImportingStop", resourceCulture);
            }
        }
        
        public static string MSG_TaskMessageLoading {
            get {
                return ResourceManager.GetString("MSG_TaskMessageLoading", resourceCulture);
            }
        }
        
        public static string MSG_TaskMessageLoadingCanceled {
            get {
                return ResourceManager.GetString("MSG_TaskMessageLoadingCanceled", resourceCulture);
            }
        }
        
        public static string MSG_TaskMessageLoadingCompleted {
            get {
                return ResourceManager.GetString("MSG_TaskMessageLoadingCompleted", resourceCulture);
            }
        }
    }
}
