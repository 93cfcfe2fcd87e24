namespace Kies.Locale.Resources {
    public partial class Res {
        
        public static string MSG_NoSNSAndGroupwareContacts3 {
            get {
                return ResourceManager.GetString("MSG_NoSNSAndGroupwareContacts3", resourceCulture);
            }
        }
        
        public static string MSG_NoSNSAndGroupwareContacts4 {
            get {
                return ResourceManager.GetString("MSG_NoSNSAndGroupwareContacts4", resourceCulture);
            }
        }
        
        public static string MSG_NoSNSAndGroupwareContacts5 {
            get {
                return ResourceManager.GetString("MSG_NoSNSAndGroupwareContacts5", resourceCulture);
            }
        }
        
        public static string MSG_NoSNSAndGroupwareContacts6 {
            get {
                return ResourceManager.GetString("MSG_NoSNSAndGroupwareContacts6", resourceCulture);
            }
        }
        
        public static string MSG_NoSNSAndGroupwareContacts7 {
            get {
                return ResourceManager.GetString("MSG_NoSNSAndGroupwareContacts7", resourceCulture);
            }
        }
        
        public static string MSG_NoSNSAndGroupwareContacts8 {
            get {
                return ResourceManager.GetString("MSG_NoSNSAndGroupwareContacts8", resourceCulture);
            }
        }
        
        public static string MSG_NoSNSAndGroupwareContacts9 {
            get {
                return ResourceManager.GetString("MSG_NoSNSAndGroupwareContacts9", resourceCulture);
            }
        }
        
        public static string MSG_NoSNSCalendarRestore {
            get {
                return ResourceManager.GetString("MSG_NoSNSCalendarRestore", resourceCulture);
            }
        }
        
        public static string MSG_NoSNSRestore {
            get {
                return ResourceManager.GetString("MSG_NoSNSRestore", resourceCulture);
            }
        }
        
        public static string MSG_NoSNSRestore1 {
            get {
                return ResourceManager.GetString("MSG_NoSNSRestore1", resourceCulture);
            }
        }
        
        public static string MSG_NoSNSRestore2 {
            get {
                return ResourceManager.GetString("MSG_NoSNSRestore2", resourceCulture);
            }
        }
        
        public static string MSG_NoSoundDevice {
            get {
                return ResourceManager.GetString("MSG_NoSoundDevice", resourceCulture);
            }
        }
        
        public static string MSG_NoSoundDeviceCaption {
            get {
                return ResourceManager.GetString("MSG_NoSoundDeviceCaption", resourceCulture);
            }
        }
        
        public static string MSG_NoSpacememorry {
            get {
                return ResourceManager.GetString("MSG_NoSpacememorry", resourceCulture);
            }
        }
        
        public static string MSG_NoStoryAlbumOn {
            get {
                return ResourceManager.GetString("MSG_NoStoryAlbumOn", resourceCulture);
            }
        }
        
        public static string MSG_NOSversion {
            get {
                return ResourceManager.GetString("MSG_NOSversion", resourceCulture);
            }
        }
        
        public static string MSG_NOT_CONNECT_INTERNET_KIESAIRMESSAGE {
            get {
                return ResourceManager.GetString("MSG_NOT_CONNECT_INTERNET_KIESAIRMESSAGE", resourceCulture);
            }
        }
        
        public static string MSG_NOT_CONNECT_WLAN_KIESAIRMESSAGE {
            get {
                return ResourceManager.GetString("MSG_NOT_CONNECT_WLAN_KIESAIRMESSAGE", resourceCulture);
            }
        }
        
        public static string MSG_NotAccount {
            get {
                return ResourceManager.GetString("MSG_NotAccount", resourceCulture);
            }
        }
        
        public static string MSG_NotAuthorityDirectory {
            get {
                return ResourceManager.GetString("MSG_NotAuthorityDirectory", resourceCulture);
            }
        }
        
        public static string MSG_NotAvailableMDG {
            get {
                return ResourceManager.GetString("MSG_NotAvailableMDG", resourceCulture);
            }
        }
        
        public static string MSG_NotContactsSync {
            get {
                return ResourceManager.GetString("MSG_NotContactsSync", resourceCulture);
            }
        }
        
        public static string MSG_NotContactsSync2 {
            get {
                return ResourceManager.GetString("MSG_NotContactsSync2", resourceCulture);
            }
        }
        
        public static string MSG_NotDuplicateContacts {
            get {
                return ResourceManager.GetString("MSG_NotDuplicateContacts", resourceCulture);
            }
        }
        
        public static string MSG_NotEnoughPCSpace {
            get {
                return ResourceManager.GetString("MSG_NotEnoughPCSpace", resourceCulture);
            }
        }
        
        public static string MSG_NotEnoughPhoneMemory {
            get {
                return ResourceManager.GetString("MSG_NotEnoughPhoneMemory", resourceCulture);
            }
        }
        
        public static string MSG_NotEnoughPhoneMemory1 {
            get {
                return ResourceManager.GetString("MSG_NotEnoughPhoneMemory1", resourceCulture);
            }
        }
        
        public static string MSG_NotEnoughSpace {
            get {
                return ResourceManager.GetString("MSG_NotEnoughSpace", resourceCulture);
            }
        }
        
        public static string MSG_NotEnoughSpace_RetryBackup {
            get {
                return ResourceManager.GetString("MSG_NotEnoughSpace_RetryBackup", resourceCulture);
            }
        }
        
        public static string MSG_NotEnoughSpace_SelectOtherDrive {
            get {
                return ResourceManager.GetString("MSG_NotEnoughSpace_SelectOtherDrive", resourceCulture);
            }
        }
        
        public static string MSG_NoteSavedFileSelect {
            get {
                return ResourceManager.GetString("MSG_NoteSavedFileSelect", resourceCulture);
            }
        }
        
        public static string MSG_NotExistPimFile {
            get {
                return ResourceManager.GetString("MSG_NotExistPimFile", resourceCulture);
            }
        }
        
        public static string MSG_NotFoundBackupFile {
            get {
                return ResourceManager.GetString("MSG_NotFoundBackupFile", resourceCulture);
            }
        }
        
        public static string MSG_NotFoundDeviceBackupFile {
            get {
                return ResourceManager.GetString("MSG_NotFoundDeviceBackupFile", resourceCulture);
            }
        }
        
        public static string MSG_NotFoundItemTransmit1 {
            get {
                return ResourceManager.GetString("MSG_NotFoundItemTransmit1", resourceCulture);
            }
        }
        
        public static string MSG_NotFoundItemTransmit2 {
            get {
                return ResourceManager.GetString("MSG_NotFoundItemTransmit2", resourceCulture);
            }
        }
        
        public static string MSG_NotFoundMusicInfo {
            get {
                return ResourceManager.GetString("MSG_NotFoundMusicInfo", resourceCulture);
            }
        }
        
        public static string MSG_NotFoundTransmitMemory1 {
            get {
                return ResourceManager.GetString("MSG_NotFoundTransmitMemory1", resourceCulture);
            }
        }
        
        public static string MSG_NotFoundTransmitMemory2 {
            get {
                return ResourceManager.GetString("MSG_NotFoundTransmitMemory2", resourceCulture);
            }
        }
        
        public static string MSG_NoticeAboutDeletedItems {
            get {
                return ResourceManager.GetString("MSG_NoticeAboutDeletedItems", resourceCulture);
            }
        }
        
        public static string MSG_NoticeDuplicatedItemsCount {
            get {
                return ResourceManager.GetString("MSG_NoticeDuplicatedItemsCount", resourceCulture);
            }
        }
        
        public static string MSG_NoticeEditRequiredDuplicatedItems {
            get {
                return ResourceManager.GetString("MSG_NoticeEditRequiredDuplicatedItems", resourceCulture);
            }
        }
        
        public static string MSG_NoticeForForceUpdate {
            get {
                return ResourceManager.GetString("MSG_NoticeForForceUpdate", resourceCulture);
            }
        }
        
        public static string MSG_NoticeSelectMoreThanTwoMergeItems {
            get {
                return ResourceManager.GetString("MSG_NoticeSelectMoreThanTwoMergeItems", resourceCulture);
            }
        }
        
        public static string MSG_NoticeSomeDataWorng {
            get {
                return ResourceManager.GetString("MSG_NoticeSomeDataWorng", resourceCulture);
            }
        }
        
        public static string MSG_NotiForInstallCodec {
            get {
                return ResourceManager.GetString("MSG_NotiForInstallCodec", resourceCulture);
            }
        }
        
        public static string MSG_Notify_InvalidAccount {
            get {
                return ResourceManager.GetString("MSG_Notify_InvalidAccount", resourceCulture);
            }
        }
        
        public static string MSG_Notify_InvalidAccountReconnect {
            get {
                return ResourceManager.GetString("MSG_Notify_InvalidAccountReconnect", resourceCulture);
            }
        }
        
        public static string MSG_NotifyRestoreCancel {
            get {
                return ResourceManager.GetString("MSG_NotifyRestoreCancel", resourceCulture);
            }
        }
        
        public static string MSG_NotifyRestorePart {
            get {
                return ResourceManager.GetString("MSG_NotifyRestorePart", resourceCulture);
            }
        }
        
        public static string MSG_NotMatchedMusicInfo {
            get {
                return ResourceManager.GetString("MSG_NotMatchedMusicInfo", resourceCulture);
            }
        }
        
        public static string MSG_NotModifyCondition {
            get {
                return ResourceManager.GetString("MSG_NotModifyCondition", resourceCulture);
            }
        }
        
        public static string MSG_NotModifyExtension {
            get {
                return ResourceManager.GetString("MSG_NotModifyExtension", resourceCulture);
            }
        }
        
        public static string MSG_NotPlayingSong {
            get {
                return ResourceManager.GetString("MSG_NotPlayingSong", resourceCulture);
            }
        }
        
        public static string MSG_NotPodcastEpisodeError {
            get {
                return ResourceManager.GetString("MSG_NotPodcastEpisodeError", resourceCulture);
            }
        }
        
        public static string MSG_NotReadBackupData {
            get {
                return ResourceManager.GetString("MSG_NotReadBackupData", resourceCulture);
            }
        }
        
        public static string MSG_NotReadyDevice {
            get {
                return ResourceManager.GetString("MSG_NotReadyDevice", resourceCulture);
            }
        }
        
        public static string MSG_NotRegisterLyrics {
            get {
                return ResourceManager.GetString("MSG_NotRegisterLyrics", resourceCulture);
            }
        }
        
        public static string MSG_NotRestoreFile {
            get {
                return ResourceManager.GetString("MSG_NotRestoreFile", resourceCulture);
            }
        }
        
        public static string MSG_NotSaveExport {
            get {
                return ResourceManager.GetString("MSG_NotSaveExport", resourceCulture);
            }
        }
        
        public static string MSG_NotSDCard {
            get {
                return ResourceManager.GetString("MSG_NotSDCard", resourceCulture);
            }
        }
        
        public static string MSG_NotSelectedMemory {
            get {
                return ResourceManager.GetString("MSG_NotSelectedMemory", resourceCulture);
            }
        }
        
        public static string MSG_NotSelectedSongs {
            get {
                return ResourceManager.GetString("MSG_NotSelectedSongs", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportBluetooth {
            get {
                return ResourceManager.GetString("MSG_NotSupportBluetooth", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportBluetooth_OnlyChina {
            get {
                return ResourceManager.GetString("MSG_NotSupportBluetooth_OnlyChina", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportCSVAccount {
            get {
                return ResourceManager.GetString("MSG_NotSupportCSVAccount", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportDevice {
            get {
                return ResourceManager.GetString("MSG_NotSupportDevice", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportDevice2 {
            get {
                return ResourceManager.GetString("MSG_NotSupportDevice2", resourceCulture);
            }
        }
        
        public static string MSG_NotSupported {
            get {
                return ResourceManager.GetString("MSG_NotSupported", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportedConnection1 {
            get {
                return ResourceManager.GetString("MSG_NotSupportedConnection1", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportedConnection11 {
            get {
                return ResourceManager.GetString("MSG_NotSupportedConnection11", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportedConnectionMode {
            get {
                return ResourceManager.GetString("MSG_NotSupportedConnectionMode", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportedDevice1 {
            get {
                return ResourceManager.GetString("MSG_NotSupportedDevice1", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportedDevice2 {
            get {
                return ResourceManager.GetString("MSG_NotSupportedDevice2", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportedDeviceKies3 {
            get {
                return ResourceManager.GetString("MSG_NotSupportedDeviceKies3", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportedDTSCodec {
            get {
                return ResourceManager.GetString("MSG_NotSupportedDTSCodec", resourceCulture);
            }
        }
        
        public static string MSG_NotSupporteDevice {
            get {
                return ResourceManager.GetString("MSG_NotSupporteDevice", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportedFilePormat1 {
            get {
                return ResourceManager.GetString("MSG_NotSupportedFilePormat1", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportedFilePormat2 {
            get {
                return ResourceManager.GetString("MSG_NotSupportedFilePormat2", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportedTransfersItem {
            get {
                return ResourceManager.GetString("MSG_NotSupportedTransfersItem", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportFileFormat {
            get {
                return ResourceManager.GetString("MSG_NotSupportFileFormat", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportImport {
            get {
                return ResourceManager.GetString("MSG_NotSupportImport", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportMacBackupFile {
            get {
                return ResourceManager.GetString("MSG_NotSupportMacBackupFile", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportMacBackupFile2 {
            get {
                return ResourceManager.GetString("MSG_NotSupportMacBackupFile2", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportRestore {
            get {
                return ResourceManager.GetString("MSG_NotSupportRestore", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportUnlimitPackage {
            get {
                return ResourceManager.GetString("MSG_NotSupportUnlimitPackage", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportWindowBackupFile2 {
            get {
                return ResourceManager.GetString("MSG_NotSupportWindowBackupFile2", resourceCulture);
            }
        }
        
        public static string MSG_NotSupportWindowsBackupFile {
            get {
                return ResourceManager.GetString("MSG_NotSupportWindowsBackupFile", resourceCulture);
            }
        }
        
        public static string MSG_NotSupprotFileformat {
            get {
                return ResourceManager.GetString("MSG_NotSupprotFileformat", resourceCulture);
            }
        }
        
        public static string MSG_NotSupprtKiesOldVersion {
            get {
                return ResourceManager.GetString("MSG_NotSupprtKiesOldVersion", resourceCulture);
            }
        }
        
        public static string MSG_NotTerminateConnectingDevice {
            get {
                return ResourceManager.GetString("MSG_NotTerminateConnectingDevice", resourceCulture);
            }
        }
        
        public static string MSG_NotTorrent {
            get {
                return ResourceManager.GetString("MSG_NotTorrent", resourceCulture);
            }
        }
        
        public static string MSG_NoVideo {
            get {
                return ResourceManager.GetString("MSG_NoVideo", resourceCulture);
            }
        }
        
        public static string MSG_NoVideo2 {
            get {
                return ResourceManager.GetString("MSG_NoVideo2", resourceCulture);
            }
        }
        
        public static string MSG_NoVideo3 {
            get {
                return ResourceManager.GetString("MSG_NoVideo3", resourceCulture);
            }
        }
        
        public static string MSG_NoVideo4 {
            get {
                return ResourceManager.GetString("MSG_NoVideo4", resourceCulture);
            }
        }
        
        public static string MSG_NoVideoInfo {
            get {
                return ResourceManager.GetString("MSG_NoVideoInfo", resourceCulture);
            }
        }
        
        public static string MSG_NowDownload {
            get {
                return ResourceManager.GetString("MSG_NowDownload", resourceCulture);
            }
        }
        
        public static string MSG_OccurErrorAccessOutlook {
            get {
                return ResourceManager.GetString("MSG_OccurErrorAccessOutlook", resourceCulture);
            }
        }
        
        public static string MSG_OfObtaining {
            get {
                return ResourceManager.GetString("MSG_OfObtaining", resourceCulture);
            }
        }
        
        public static string MSG_OnlyCategoryBackup {
            get {
                return ResourceManager.GetString("MSG_OnlyCategoryBackup", resourceCulture);
            }
        }
        
        public static string MSG_OnlyIDXFile {
            get {
                return ResourceManager.GetString("MSG_OnlyIDXFile", resourceCulture);
            }
        }
        
        public static string MSG_OnlySyncDataMusic {
            get {
                return ResourceManager.GetString("MSG_OnlySyncDataMusic", resourceCulture);
            }
        }
        
        public static string MSG_OnlySyncDataPhoto {
            get {
                return ResourceManager.GetString("MSG_OnlySyncDataPhoto", resourceCulture);
            }
        }
        
        public static string MSG_OnlySyncDataPodcast {
            get {
                return ResourceManager.GetString("MSG_OnlySyncDataPodcast", resourceCulture);
            }
        }
        
        public static string MSG_OnlySyncDataVideo {
            get {
                return ResourceManager.GetString("MSG_OnlySyncDataVideo", resourceCulture);
            }
        }
        
        public static string MSG_OnlySyncLibraryMusic {
            get {
                return ResourceManager.GetString("MSG_OnlySyncLibraryMusic", resourceCulture);
            }
        }
        
        public static string MSG_OnlySyncTakenPhoto {
            get {
                return ResourceManager.GetString("MSG_OnlySyncTakenPhoto", resourceCulture);
            }
        }
        
        public static string MSG_OnlySyncTakenVideo {
            get {
                return ResourceManager.GetString("MSG_OnlySyncTakenVideo", resourceCulture);
            }
        }
        
        public static string MSG_OnlyTheOwnerOfTheDeviceCanBeConnectedToKies {
            get {
                return ResourceManager.GetString("MSG_OnlyTheOwnerOfTheDeviceCanBeConnectedToKies", resourceCulture);
            }
        }
        
        public static string MSG_OnlyTheOwnerOfTheDeviceCanBeConnectedToSmartSwitch {
            get {
                return ResourceManager.GetString("MSG_OnlyTheOwnerOfTheDeviceCanBeConnectedToSmartSwitch", resourceCulture);
            }
        }
        
        public static string MSG_OnlyTransferToAccount {
            get {
                return ResourceManager.GetString("MSG_OnlyTransferToAccount", resourceCulture);
            }
        }
        
        public static string MSG_OpenBackupFileIndex {
            get {
                return ResourceManager.GetString("MSG_OpenBackupFileIndex", resourceCulture);
            }
        }
        
        public static string MSG_OpenBackupFolder {
            get {
                return ResourceManager.GetString("MSG_OpenBackupFolder", resourceCulture);
            }
        }
        
        public static string MSG_OpenBnRFunctionDeviceCable {
            get {
                return ResourceManager.GetString("MSG_OpenBnRFunctionDeviceCable", resourceCulture);
            }
        }
        
        public static string MSG_OperatorNotSame {
            get {
                return ResourceManager.GetString("MSG_OperatorNotSame", resourceCulture);
            }
        }
        
        public static string MSG_Organization {
            get {
                return ResourceManager.GetString("MSG_Organization", resourceCulture);
            }
        }
        
        public static string MSG_OtherAccountInformationNotice {
            get {
                return ResourceManager.GetString("MSG_OtherAccountInformationNotice", resourceCulture);
            }
        }
        
        public static string MSG_OtherAlbum {
            get {
                return ResourceManager.GetString("MSG_OtherAlbum", resourceCulture);
            }
        }
        
        public static string MSG_OtherArtist {
            get {
                return ResourceManager.GetString("MSG_OtherArtist", resourceCulture);
            }
        }
        
        public static string MSG_OtherContentFiles {
            get {
                return ResourceManager.GetString("MSG_OtherContentFiles", resourceCulture);
            }
        }
        
        public static string MSG_OtherContentFilesNotice {
            get {
                return ResourceManager.GetString("MSG_OtherContentFilesNotice", resourceCulture);
            }
        }
        
        public static string MSG_OtherContentFilesNotice1 {
            get {
                return ResourceManager.GetString("MSG_OtherContentFilesNotice1", resourceCulture);
            }
        }
        
        public static string MSG_OtherDevicesRemote {
            get {
                return ResourceManager.GetString("MSG_OtherDevicesRemote", resourceCulture);
            }
        }
        
        public static string MSG_OtherDiagnosis {
            get {
                return ResourceManager.GetString("MSG_OtherDiagnosis", resourceCulture);
            }
        }
        
        public static string MSG_OtherOeratorMessage {
            get {
                return ResourceManager.GetString("MSG_OtherOeratorMessage", resourceCulture);
            }
        }
        
        public static string MSG_OutlookFolderIncludingSync {
            get {
                return ResourceManager.GetString("MSG_OutlookFolderIncludingSync", resourceCulture);
            }
        }
        
        public static string MSG_OutlookInUse {
            get {
                return ResourceManager.GetString("MSG_OutlookInUse", resourceCulture);
            }
        }
        
        public static string MSG_OutlookNotInstalled {
            get {
                return ResourceManager.GetString("MSG_OutlookNotInstalled", resourceCulture);
            }
        }
        
        public static string MSG_OutlookNotInstalled2 {
            get {
                return ResourceManager.GetString("MSG_OutlookNotInstalled2", resourceCulture);
            }
        }
        
        public static string MSG_OutlookOnly {
            get {
                return ResourceManager.GetString("MSG_OutlookOnly", resourceCulture);
            }
        }
        
        public static string MSG_OutlookschedulePath {
            get {
                return ResourceManager.GetString("MSG_OutlookschedulePath", resourceCulture);
            }
        }
        
        public static string MSG_OutOfMemoryPC {
            get {
                return ResourceManager.GetString("MSG_OutOfMemoryPC", resourceCulture);
            }
        }
        
        public static string MSG_OutputResolution {
            get {
                return ResourceManager.GetString("MSG_OutputResolution", resourceCulture);
            }
        }
        
        public static string MSG_OverflowCalendar {
            get {
                return ResourceManager.GetString("MSG_OverflowCalendar", resourceCulture);
            }
        }
        
        public static string MSG_OverNumberContacts1 {
            get {
                return ResourceManager.GetString("MSG_OverNumberContacts1", resourceCulture);
            }
        }
        
        public static string MSG_OverNumberGroup2 {
            get {
                return ResourceManager.GetString("MSG_OverNumberGroup2", resourceCulture);
            }
        }
        
        public static string MSG_OverTheGroupMax {
            get {
                return ResourceManager.GetString("MSG_OverTheGroupMax", resourceCulture);
            }
        }
        
        public static string MSG_OverWrite {
            get {
                return ResourceManager.GetString("MSG_OverWrite", resourceCulture);
            }
        }
        
        public static string MSG_OverWriteExisting {
            get {
                return ResourceManager.GetString("MSG_OverWriteExisting", resourceCulture);
            }
        }
        
        public static string MSG_OverWriteExistingContact {
            get {
                return ResourceManager.GetString("MSG_OverWriteExistingContact", resourceCulture);
            }
        }
        
        public static string MSG_OverWriteTitle {
            get {
                return ResourceManager.GetString("MSG_OverWriteTitle", resourceCulture);
            }
        }
        
        public static string MSG_OwnerRestoreItemTooltip {
            get {
                return ResourceManager.GetString("MSG_OwnerRestoreItemTooltip", resourceCulture);
            }
        }
        
        public static string MSG_PackageGuideMessage1 {
            get {
                return ResourceManager.GetString("MSG_PackageGuideMessage1", resourceCulture);
            }
        }
        
        public static string MSG_PackageGuideMessage2 {
            get {
                return ResourceManager.GetString("MSG_PackageGuideMessage2", resourceCulture);
            }
        }
        
        public static string MSG_PackageGuideMessage3 {
            get {
                return ResourceManager.GetString("MSG_PackageGuideMessage3", resourceCulture);
            }
        }
        
        public static string MSG_PasswordError1 {
            get {
                return ResourceManager.GetString("MSG_PasswordError1", resourceCulture);
            }
        }
        
        public static string MSG_PasswordError2 {
            get {
                return ResourceManager.GetString("MSG_PasswordError2", resourceCulture);
            }
        }
        
        public static string MSG_PasswordError3 {
            get {
                return ResourceManager.GetString("MSG_PasswordError3", resourceCulture);
            }
        }
        
        public static string MSG_PasswordError4 {
            get {
                return ResourceManager.GetString("MSG_PasswordError4", resourceCulture);
            }
        }
        
        public static string MSG_PasswordError5 {
            get {
                return ResourceManager.GetString("MSG_PasswordError5", resourceCulture);
            }
        }
        
        public static string MSG_PasswordError6 {
            get {
                return ResourceManager.GetString("MSG_PasswordError6", resourceCulture);
            }
        }
        
        public static string MSG_PasswordNotMatch {
            get {
                return ResourceManager.GetString("MSG_PasswordNotMatch", resourceCulture);
            }
        }
        
        public static string MSG_PatternError1 {
            get {
                return ResourceManager.GetString("MSG_PatternError1", resourceCulture);
            }
        }
        
        public static string MSG_PatternError2 {
            get {
                return ResourceManager.GetString("MSG_PatternError2", resourceCulture);
            }
        }
        
        public static string MSG_PatternSelectBackground {
            get {
                return ResourceManager.GetString("MSG_PatternSelectBackground", resourceCulture);
            }
        }
        
        public static string MSG_PC_TransferDelete {
            get {
                return ResourceManager.GetString("MSG_PC_TransferDelete", resourceCulture);
            }
        }
        
        public static string MSG_PC_TransferDelete2 {
            get {
                return ResourceManager.GetString("MSG_PC_TransferDelete2", resourceCulture);
            }
        }
        
        public static string MSG_PcNotAvailble {
            get {
                return ResourceManager.GetString("MSG_PcNotAvailble", resourceCulture);
            }
        }
        
        public static string MSG_PcSelectMyPictures {
            get {
                return ResourceManager.GetString("MSG_PcSelectMyPictures", resourceCulture);
            }
        }
        
        public static string MSG_PCToImportContactsCancel {
            get {
                return ResourceManager.GetString("MSG_PCToImportContactsCancel", resourceCulture);
            }
        }
        
        public static string MSG_PCToImportContactsComplete {
            get {
                return ResourceManager.GetString("MSG_PCToImportContactsComplete", resourceCulture);
            }
        }
        
        public static string MSG_PCToImportContactsStop {
            get {
                return ResourceManager.GetString("MSG_PCToImportContactsStop", resourceCulture);
            }
        }
        
        public static string MSG_PctoPodcast {
            get {
                return ResourceManager.GetString("MSG_PctoPodcast", resourceCulture);
            }
        }
        
        public static string MSG_PCToSave {
            get {
                return ResourceManager.GetString("MSG_PCToSave", resourceCulture);
            }
        }
        
        public static string MSG_PCToSaveCancel {
            get {
                return ResourceManager.GetString("MSG_PCToSaveCancel", resourceCulture);
            }
        }
        
        public static string MSG_PCToSaveComplete {
            get {
                return ResourceManager.GetString("MSG_PCToSaveComplete", resourceCulture);
            }
        }
        
        public static string MSG_PCToSaveStop {
            get {
                return ResourceManager.GetString("MSG_PCToSaveStop", resourceCulture);
            }
        }
        
        public static string MSG_PCTransfer {
            get {
                return ResourceManager.GetString("MSG_PCTransfer", resourceCulture);
            }
        }
        
        public static string MSG_PCTransferCancel {
            get {
                return ResourceManager.GetString("MSG_PCTransferCancel", resourceCulture);
            }
        }
        
        public static string MSG_PCTransferComplete {
            get {
                return ResourceManager.GetString("MSG_PCTransferComplete", resourceCulture);
            }
        }
        
        public static string MSG_PCTransferStop {
            get {
                return ResourceManager.GetString("MSG_PCTransferStop", resourceCulture);
            }
        }
        
        public static string MSG_PenMemoBackUp {
            get {
                return ResourceManager.GetString("MSG_PenMemoBackUp", resourceCulture);
            }
        }
        
        public static string MSG_Phone {
            get {
                return ResourceManager.GetString("MSG_Phone", resourceCulture);
            }
        }
        
        public static string MSG_Phone1 {
            get {
                return ResourceManager.GetString("MSG_Phone1", resourceCulture);
            }
        }
        
        public static string MSG_Phone2 {
            get {
                return ResourceManager.GetString("MSG_Phone2", resourceCulture);
            }
        }
        
        public static string MSG_Phone3 {
            get {
                return ResourceManager.GetString("MSG_Phone3", resourceCulture);
            }
        }
        
        public static string MSG_Phonebook {
            get {
                return ResourceManager.GetString("MSG_Phonebook", resourceCulture);
            }
        }
        
        public static string MSG_PhonebookImageSelectionOptionMessage {
            get {
                return ResourceManager.GetString("MSG_PhonebookImageSelectionOptionMessage", resourceCulture);
            }
        }
        
        public static string MSG_PhonebookImageSelectionOptionMessage1 {
            get {
                return ResourceManager.GetString("MSG_PhonebookImageSelectionOptionMessage1", resourceCulture);
            }
        }
        
        public static string MSG_PhoneConnectModeSelect {
            get {
                return ResourceManager.GetString("MSG_PhoneConnectModeSelect", resourceCulture);
            }
        }
        
        public static string MSG_PhoneContactsSync {
            get {
                return ResourceManager.GetString("MSG_PhoneContactsSync", resourceCulture);
            }
        }
        
        public static string MSG_PhoneContactsSync2 {
            get {
                return ResourceManager.GetString("MSG_PhoneContactsSync2", resourceCulture);
            }
        }
        
        public static string MSG_PhoneRecoveryInfo {
            get {
                return ResourceManager.GetString("MSG_PhoneRecoveryInfo", resourceCulture);
            }
        }
        
        public static string MSG_PhotoAuthoringCountLimit {
            get {
                return ResourceManager.GetString("MSG_PhotoAuthoringCountLimit", resourceCulture);
            }
        }
        
        public static string MSG_PhotoEditor {
            get {
                return ResourceManager.GetString("MSG_PhotoEditor", resourceCulture);
            }
        }
        
        public static string MSG_PhotoEditorInfo {
            get {
                return ResourceManager.GetString("MSG_PhotoEditorInfo", resourceCulture);
            }
        }
        
        public static string MSG_PhotoEditorInfo_2 {
            get {
                return ResourceManager.GetString("MSG_PhotoEditorInfo_2", resourceCulture);
            }
        }
        
        public static string MSG_PhotoNotice {
            get {
                return ResourceManager.GetString("MSG_PhotoNotice", resourceCulture);
            }
        }
        
        public static string MSG_PhotoNotice1 {
            get {
                return ResourceManager.GetString("MSG_PhotoNotice1", resourceCulture);
            }
        }
        
        public static string MSG_PhotoSizeModifyByLcdSize {
            get {
                return ResourceManager.GetString("MSG_PhotoSizeModifyByLcdSize", resourceCulture);
            }
        }
        
        public static string MSG_PhotoTagOverflow {
            get {
                return ResourceManager.GetString("MSG_PhotoTagOverflow", resourceCulture);
            }
        }
        
        public static string MSG_PhotoTransferNotSupported {
            get {
                return ResourceManager.GetString("MSG_PhotoTransferNotSupported", resourceCulture);
            }
        }
        
        public static string MSG_PhotoVideoTransmission {
            get {
                return ResourceManager.GetString("MSG_PhotoVideoTransmission", resourceCulture);
            }
        }
        
        public static string MSG_PIMS_Add {
            get {
                return ResourceManager.GetString("MSG_PIMS_Add", resourceCulture);
            }
        }
        
        public static string MSG_PIMS_AlaramDuplicate {
            get {
                return ResourceManager.GetString("MSG_PIMS_AlaramDuplicate", resourceCulture);
            }
        }
    }
}
