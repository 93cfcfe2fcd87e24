namespace Kies.Locale.Resources {
    using System;
    
    
    /// <summary>
    ///   Klasse für stark typisierte Ressourcenzugriffsfunktion usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder
    // automatisch generiert über ein Tool wie ResGen oder Visual Studio.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der /str-Option erneut aus oder erstellen Ihr VS-Projekt erneut.
    public partial class Res {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please check you device and connection equipment again. ähnelt.
        /// </summary>
        public static string MSG_Err_AudioConfig4 {
            get {
                return ResourceManager.GetString("MSG_Err_AudioConfig4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die %1をローカルディスクに取得できませんでした。 ähnelt.
        /// </summary>
        public static string MSG_ErrFindFile {
            get {
                return ResourceManager.GetString("MSG_ErrFindFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Another transference is being implemented. Try after finish ähnelt.
        /// </summary>
        public static string MSG_ErrorAnotherRipping1 {
            get {
                return ResourceManager.GetString("MSG_ErrorAnotherRipping1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reencoding is failed because the same file is in the device. Please,. ähnelt.
        /// </summary>
        public static string MSG_ErrorAnotherRipping2 {
            get {
                return ResourceManager.GetString("MSG_ErrorAnotherRipping2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Device Manager failed to start. Please reconnect the device ähnelt.
        /// </summary>
        public static string MSG_ErrorDeviceManager {
            get {
                return ResourceManager.GetString("MSG_ErrorDeviceManager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Failed to play video because the device isn’t in a correct state ähnelt.
        /// </summary>
        public static string MSG_ErrorEmergencyMode {
            get {
                return ResourceManager.GetString("MSG_ErrorEmergencyMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not selected any device. Check again ähnelt.
        /// </summary>
        public static string MSG_ErrorNonSelected {
            get {
                return ResourceManager.GetString("MSG_ErrorNonSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die We cannot set the sound folder as a save folder for your security. ähnelt.
        /// </summary>
        public static string MSG_ErrorSaveFolder {
            get {
                return ResourceManager.GetString("MSG_ErrorSaveFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Canceled further transferring as it failed to back up some files ähnelt.
        /// </summary>
        public static string MSG_ErrorsBackupFailed {
            get {
                return ResourceManager.GetString("MSG_ErrorsBackupFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Device Manager is shutting down ähnelt.
        /// </summary>
        public static string MSG_ErrorStop {
            get {
                return ResourceManager.GetString("MSG_ErrorStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not enough memory for  %1. ähnelt.
        /// </summary>
        public static string MSG_ErrorStorageFull {
            get {
                return ResourceManager.GetString("MSG_ErrorStorageFull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not authorized. Unauthorized usage is restricted by the copyright law. ähnelt.
        /// </summary>
        public static string MSG_ErrUnauthority {
            get {
                return ResourceManager.GetString("MSG_ErrUnauthority", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You can decide whether to use a TTS music, set independently or use the TTS settings preset by Kies. ähnelt.
        /// </summary>
        public static string MSG_EtcConfiguration_Description1 {
            get {
                return ResourceManager.GetString("MSG_EtcConfiguration_Description1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You can silence the phone except the sound of camera and call. It is hard to   reproduce the sound of partial music. ähnelt.
        /// </summary>
        public static string MSG_EtcConfiguration_Description2 {
            get {
                return ResourceManager.GetString("MSG_EtcConfiguration_Description2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die It solves the noise that is played in the call by using encoder in the music transferring to the phone ähnelt.
        /// </summary>
        public static string MSG_EtcConfiguration_Description3 {
            get {
                return ResourceManager.GetString("MSG_EtcConfiguration_Description3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You can set the device as the music, which is selected, is automatically played on the background when battery runs out. ähnelt.
        /// </summary>
        public static string MSG_EtcConfiguration_Description4 {
            get {
                return ResourceManager.GetString("MSG_EtcConfiguration_Description4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die If you set the preference volume, the center volume gets louder so it can be distorted. ähnelt.
        /// </summary>
        public static string MSG_EtcConfiguration_Description5 {
            get {
                return ResourceManager.GetString("MSG_EtcConfiguration_Description5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This is the function that the music saves in the FOTA. ähnelt.
        /// </summary>
        public static string MSG_EtcConfiguration_Description6 {
            get {
                return ResourceManager.GetString("MSG_EtcConfiguration_Description6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Plural files are selected ähnelt.
        /// </summary>
        public static string MSG_ETCFileNotice {
            get {
                return ResourceManager.GetString("MSG_ETCFileNotice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allocate available memory for the device and try again. ähnelt.
        /// </summary>
        public static string MSG_ExceedDeviceMemory {
            get {
                return ResourceManager.GetString("MSG_ExceedDeviceMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You have reached the maximum number of attempts to connect. Please, unplug. ähnelt.
        /// </summary>
        public static string MSG_ExceededOperationNumber {
            get {
                return ResourceManager.GetString("MSG_ExceededOperationNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cannot transfer contacts with more than 1,000 entries. Try again after ähnelt.
        /// </summary>
        public static string MSG_ExceedingMaxToGetFromPC {
            get {
                return ResourceManager.GetString("MSG_ExceedingMaxToGetFromPC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die It is able to transfer the 1,000 entries at once, it can take some  seconds. ähnelt.
        /// </summary>
        public static string MSG_ExceedingMaxToSync {
            get {
                return ResourceManager.GetString("MSG_ExceedingMaxToSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You cannot manage more than 1,000 contacts at a time. Try again after. ähnelt.
        /// </summary>
        public static string MSG_ExceedingMaxTryAgainAfterChecking {
            get {
                return ResourceManager.GetString("MSG_ExceedingMaxTryAgainAfterChecking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You can&apos;t create more than %1 groups. ähnelt.
        /// </summary>
        public static string MSG_ExceedsNumberGroups1 {
            get {
                return ResourceManager.GetString("MSG_ExceedsNumberGroups1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You exceeded the number of groups in Device Manager. ähnelt.
        /// </summary>
        public static string MSG_ExceedsNumberGroups2 {
            get {
                return ResourceManager.GetString("MSG_ExceedsNumberGroups2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This contact cannot be transferred to your preferred contacts manager. ähnelt.
        /// </summary>
        public static string MSG_ExceptContactFromSaving {
            get {
                return ResourceManager.GetString("MSG_ExceptContactFromSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die These photos cannot be transferred to or managed on Device Manager. ähnelt.
        /// </summary>
        public static string MSG_ExceptContactsPictures {
            get {
                return ResourceManager.GetString("MSG_ExceptContactsPictures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Exception Information ähnelt.
        /// </summary>
        public static string MSG_ExceptionInformation {
            get {
                return ResourceManager.GetString("MSG_ExceptionInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This restricted function cannot be executed. ähnelt.
        /// </summary>
        public static string MSG_ExceptLockedFunction {
            get {
                return ResourceManager.GetString("MSG_ExceptLockedFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die These files cannot be transferred to or managed on Device Manager. ähnelt.
        /// </summary>
        public static string MSG_ExceptNotification {
            get {
                return ResourceManager.GetString("MSG_ExceptNotification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die All ähnelt.
        /// </summary>
        public static string MSG_Excess {
            get {
                return ResourceManager.GetString("MSG_Excess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Are you sure you want to exclude to import? ähnelt.
        /// </summary>
        public static string MSG_ExcludedImport {
            get {
                return ResourceManager.GetString("MSG_ExcludedImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not able to transfer %1 of %2 contacts. Some of your contacts are  ähnelt.
        /// </summary>
        public static string MSG_ExcludesItemsMessaege {
            get {
                return ResourceManager.GetString("MSG_ExcludesItemsMessaege", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Some of your contacts cannot be transferred. Please edit the the contacts&apos; memo. ähnelt.
        /// </summary>
        public static string MSG_EXCLUSION_EMPTYMEMO {
            get {
                return ResourceManager.GetString("MSG_EXCLUSION_EMPTYMEMO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Do you want to update? ähnelt.
        /// </summary>
        public static string MSG_ExcuteUpdate {
            get {
                return ResourceManager.GetString("MSG_ExcuteUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die There are some duplicated contacts ähnelt.
        /// </summary>
        public static string MSG_ExistDuplicatedItem {
            get {
                return ResourceManager.GetString("MSG_ExistDuplicatedItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die There are some duplicated contacts while these %1 contacts are transferred. ähnelt.
        /// </summary>
        public static string MSG_ExistDuplicatedItem_Multi {
            get {
                return ResourceManager.GetString("MSG_ExistDuplicatedItem_Multi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Another operation is running right now. Please, where it stopped and try again. ähnelt.
        /// </summary>
        public static string MSG_ExistWorkingTask {
            get {
                return ResourceManager.GetString("MSG_ExistWorkingTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The exported items ähnelt.
        /// </summary>
        public static string MSG_ExportedItems {
            get {
                return ResourceManager.GetString("MSG_ExportedItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die To export the whole device data, set backup folder for the phone in option. ähnelt.
        /// </summary>
        public static string MSG_ExportHave2SetBackUpFolder1 {
            get {
                return ResourceManager.GetString("MSG_ExportHave2SetBackUpFolder1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You can export the whole device data. The more back up files, the more resources to load ähnelt.
        /// </summary>
        public static string MSG_ExportHave2SetBackUpFolder2 {
            get {
                return ResourceManager.GetString("MSG_ExportHave2SetBackUpFolder2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Contacts are being exported from your selections. ähnelt.
        /// </summary>
        public static string MSG_ExportItemsSelected {
            get {
                return ResourceManager.GetString("MSG_ExportItemsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die To device ähnelt.
        /// </summary>
        public static string MSG_ExportToDevice {
            get {
                return ResourceManager.GetString("MSG_ExportToDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cancelled by user ähnelt.
        /// </summary>
        public static string MSG_ExportToDeviceCancel {
            get {
                return ResourceManager.GetString("MSG_ExportToDeviceCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Finished. ähnelt.
        /// </summary>
        public static string MSG_ExportToDeviceComplete {
            get {
                return ResourceManager.GetString("MSG_ExportToDeviceComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Some contact(s) failed and could not be transferred. ähnelt.
        /// </summary>
        public static string MSG_ExportToDeviceFail {
            get {
                return ResourceManager.GetString("MSG_ExportToDeviceFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die To PC ähnelt.
        /// </summary>
        public static string MSG_ExportToPC {
            get {
                return ResourceManager.GetString("MSG_ExportToPC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die To my PC ähnelt.
        /// </summary>
        public static string MSG_ExportToPC1 {
            get {
                return ResourceManager.GetString("MSG_ExportToPC1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cancelled by user ähnelt.
        /// </summary>
        public static string MSG_ExportToPC1Cancel {
            get {
                return ResourceManager.GetString("MSG_ExportToPC1Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Contacts have been exported. ähnelt.
        /// </summary>
        public static string MSG_ExportToPC1Complete {
            get {
                return ResourceManager.GetString("MSG_ExportToPC1Complete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Some contact(s) failed and could not be exported. ähnelt.
        /// </summary>
        public static string MSG_ExportToPC1Fail {
            get {
                return ResourceManager.GetString("MSG_ExportToPC1Fail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Extended Address ähnelt.
        /// </summary>
        public static string MSG_ExtendedAddress {
            get {
                return ResourceManager.GetString("MSG_ExtendedAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Failed to initialize library. ähnelt.
        /// </summary>
        public static string MSG_FailedInitLibrary {
            get {
                return ResourceManager.GetString("MSG_FailedInitLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Failed to verify Premium Suite License. Please try again to the device. ähnelt.
        /// </summary>
        public static string MSG_FailedLicense {
            get {
                return ResourceManager.GetString("MSG_FailedLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Couldn&apos;t delete items. Items in use cannot be deleted. ähnelt.
        /// </summary>
        public static string MSG_FailedToDelete {
            get {
                return ResourceManager.GetString("MSG_FailedToDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mood points aren’t enough. Please select more deeply ones.  ähnelt.
        /// </summary>
        public static string MSG_FailedToMakeMoodPlaylist {
            get {
                return ResourceManager.GetString("MSG_FailedToMakeMoodPlaylist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Couldn&apos;t update lyrics. Please check your internet connection and try again. ähnelt.
        /// </summary>
        public static string MSG_FailedUpdateLyrics {
            get {
                return ResourceManager.GetString("MSG_FailedUpdateLyrics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Failed to get music category. ähnelt.
        /// </summary>
        public static string MSG_FailGetAdditionalFileInfo {
            get {
                return ResourceManager.GetString("MSG_FailGetAdditionalFileInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Failed to install %1. ähnelt.
        /// </summary>
        public static string MSG_FailToDriverInstall {
            get {
                return ResourceManager.GetString("MSG_FailToDriverInstall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Transfer %1files. Unsupported device and network connection are failed ähnelt.
        /// </summary>
        public static string MSG_FailTransfer {
            get {
                return ResourceManager.GetString("MSG_FailTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Couldn&apos;t update albums. Please check your internet connection and try again. ähnelt.
        /// </summary>
        public static string MSG_FailUpdateMusicInfo {
            get {
                return ResourceManager.GetString("MSG_FailUpdateMusicInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Converting music for transferring. It may take a while. ähnelt.
        /// </summary>
        public static string MSG_FileConversion {
            get {
                return ResourceManager.GetString("MSG_FileConversion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die File downloading is failed, please close Kies&apos;s games tab. ähnelt.
        /// </summary>
        public static string MSG_FileDownloadFail {
            get {
                return ResourceManager.GetString("MSG_FileDownloadFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Converting a music file. It may take a while. ähnelt.
        /// </summary>
        public static string MSG_FileDuringConversion {
            get {
                return ResourceManager.GetString("MSG_FileDuringConversion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die File open failed. File open failed. File may be in use, invalid or moved from an original location. Try again after checking the file. ähnelt.
        /// </summary>
        public static string MSG_FileOpenError {
            get {
                return ResourceManager.GetString("MSG_FileOpenError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Files&apos; size is %1. ähnelt.
        /// </summary>
        public static string MSG_FileSize {
            get {
                return ResourceManager.GetString("MSG_FileSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The file size limit to transfer. The maximum for all files is %1 ähnelt.
        /// </summary>
        public static string MSG_FileSizeExceed {
            get {
                return ResourceManager.GetString("MSG_FileSizeExceed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Might change filenames to keep them compatible with the Windows file system ähnelt.
        /// </summary>
        public static string MSG_FileStoredMaintain {
            get {
                return ResourceManager.GetString("MSG_FileStoredMaintain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die File writing is failed. ähnelt.
        /// </summary>
        public static string MSG_FileWriteError {
            get {
                return ResourceManager.GetString("MSG_FileWriteError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You need to fill in the highlighted field. ähnelt.
        /// </summary>
        public static string MSG_FillAllBlankArea {
            get {
                return ResourceManager.GetString("MSG_FillAllBlankArea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This music does not exist or has been moved. ähnelt.
        /// </summary>
        public static string MSG_FindOtherPathFile {
            get {
                return ResourceManager.GetString("MSG_FindOtherPathFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mood playlist is made to display songs with similar mood point. ähnelt.
        /// </summary>
        public static string MSG_FindSimilarMood {
            get {
                return ResourceManager.GetString("MSG_FindSimilarMood", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Click the OK button to update. If the device display appears, click OK. ähnelt.
        /// </summary>
        public static string MSG_FinishedLanguageDownLoad {
            get {
                return ResourceManager.GetString("MSG_FinishedLanguageDownLoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kies requires permission for its communication through firewall or antivirus program. ähnelt.
        /// </summary>
        public static string MSG_FirewallExceptionSetting {
            get {
                return ResourceManager.GetString("MSG_FirewallExceptionSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Kies requirs firewall approval through your firewall or an antivirus program.\nKies will not be able to identify your device without this  setting ähnelt.
        /// </summary>
        public static string MSG_FirewallExceptionSetting1 {
            get {
                return ResourceManager.GetString("MSG_FirewallExceptionSetting1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die To allow Kies to connect to the device for normal operation, check your firewall and antivirus program. ähnelt.
        /// </summary>
        public static string MSG_FirewallExceptionSetting1_1 {
            get {
                return ResourceManager.GetString("MSG_FirewallExceptionSetting1_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nIf Kies has already been added to your exception list, it might have been   ähnelt.
        /// </summary>
        public static string MSG_FirewallExceptionSetting1_2 {
            get {
                return ResourceManager.GetString("MSG_FirewallExceptionSetting1_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nIf this is the case, please exclude the folders below.\nDefault program  ähnelt.
        /// </summary>
        public static string MSG_FirewallExceptionSetting1_3 {
            get {
                return ResourceManager.GetString("MSG_FirewallExceptionSetting1_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmware functions may be restricted depending on your device and service provider ähnelt.
        /// </summary>
        public static string MSG_FirmwareFunctions1 {
            get {
                return ResourceManager.GetString("MSG_FirmwareFunctions1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die But you must do them manually with the device. ähnelt.
        /// </summary>
        public static string MSG_FirmwareFunctions2 {
            get {
                return ResourceManager.GetString("MSG_FirmwareFunctions2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmware update is required for some updates, but others do not. ähnelt.
        /// </summary>
        public static string MSG_FirmwareFunctions3 {
            get {
                return ResourceManager.GetString("MSG_FirmwareFunctions3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmware recovery has been successfully completed ähnelt.
        /// </summary>
        public static string MSG_FirmwareRecoveryCompletion {
            get {
                return ResourceManager.GetString("MSG_FirmwareRecoveryCompletion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A firmware recovery is available. ähnelt.
        /// </summary>
        public static string MSG_FirmwareRecoveryPOPUP1 {
            get {
                return ResourceManager.GetString("MSG_FirmwareRecoveryPOPUP1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die A new version is available for updating ähnelt.
        /// </summary>
        public static string MSG_FirmwareRecoveryPOPUP2 {
            get {
                return ResourceManager.GetString("MSG_FirmwareRecoveryPOPUP2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Become available to upgrade firmware after backup up data ähnelt.
        /// </summary>
        public static string MSG_FirmwareUpgradeBackUpData {
            get {
                return ResourceManager.GetString("MSG_FirmwareUpgradeBackUpData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The firmware upgrade has been successfully completed. ähnelt.
        /// </summary>
        public static string MSG_FirmwareUpgradeCompletion {
            get {
                return ResourceManager.GetString("MSG_FirmwareUpgradeCompletion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmware upgrade functions may be restricted depending on your device  ähnelt.
        /// </summary>
        public static string MSG_FirmwareUpgradeDataBackup {
            get {
                return ResourceManager.GetString("MSG_FirmwareUpgradeDataBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die When the downloaded version is up-to-date, an upgrade request message appears. ähnelt.
        /// </summary>
        public static string MSG_FirmwareUpgradeGuide1 {
            get {
                return ResourceManager.GetString("MSG_FirmwareUpgradeGuide1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nAfter the update is complete, you need to perform a required download process on your device.  ähnelt.
        /// </summary>
        public static string MSG_FirmwareUpgradeGuide2 {
            get {
                return ResourceManager.GetString("MSG_FirmwareUpgradeGuide2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nFinally, click the OK button and it will perform a setting migration. ähnelt.
        /// </summary>
        public static string MSG_FirmwareUpgradeGuide3 {
            get {
                return ResourceManager.GetString("MSG_FirmwareUpgradeGuide3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The firmware upgrade is in progress ähnelt.
        /// </summary>
        public static string MSG_FirmwareUpgradeIsInProgress {
            get {
                return ResourceManager.GetString("MSG_FirmwareUpgradeIsInProgress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You cannot back up data during firmware upgrade. Please wait until the firmware  ähnelt.
        /// </summary>
        public static string MSG_FirmwareUpgradeIsInProgressWarningText {
            get {
                return ResourceManager.GetString("MSG_FirmwareUpgradeIsInProgressWarningText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die If the phone is still running after restoring, you may need  to repair it. ähnelt.
        /// </summary>
        public static string MSG_FixTheMessageRestoreIssue {
            get {
                return ResourceManager.GetString("MSG_FixTheMessageRestoreIssue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Canceled transferring the following files ähnelt.
        /// </summary>
        public static string MSG_FollowingCanceledTransfers {
            get {
                return ResourceManager.GetString("MSG_FollowingCanceledTransfers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Installing Kies agent ähnelt.
        /// </summary>
        public static string MSG_FWU_AgentSetup {
            get {
                return ResourceManager.GetString("MSG_FWU_AgentSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data cannot be backed up using auto update due to an installation problem of  ähnelt.
        /// </summary>
        public static string MSG_FWU_AgentUpdateGuide1 {
            get {
                return ResourceManager.GetString("MSG_FWU_AgentUpdateGuide1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nAfter you install the necessary file, one additional click ähnelt.
        /// </summary>
        public static string MSG_FWU_AgentUpdateGuide2 {
            get {
                return ResourceManager.GetString("MSG_FWU_AgentUpdateGuide2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nIf you choose to install manually, click the OK button. ähnelt.
        /// </summary>
        public static string MSG_FWU_AgentUpdateGuide3 {
            get {
                return ResourceManager.GetString("MSG_FWU_AgentUpdateGuide3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Access to messages and call history, and this info will be sent  ähnelt.
        /// </summary>
        public static string MSG_FWU_Agree_what_information1 {
            get {
                return ResourceManager.GetString("MSG_FWU_Agree_what_information1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rAccess to your phone’s memory card, if inserted.\n   ähnelt.
        /// </summary>
        public static string MSG_FWU_Agree_what_information2 {
            get {
                return ResourceManager.GetString("MSG_FWU_Agree_what_information2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Save current data ähnelt.
        /// </summary>
        public static string MSG_FWU_BACKUP {
            get {
                return ResourceManager.GetString("MSG_FWU_BACKUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Finished saving ähnelt.
        /// </summary>
        public static string MSG_FWU_BACKUP_COMPLETE {
            get {
                return ResourceManager.GetString("MSG_FWU_BACKUP_COMPLETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Saving ähnelt.
        /// </summary>
        public static string MSG_FWU_BACKUP_EXEC {
            get {
                return ResourceManager.GetString("MSG_FWU_BACKUP_EXEC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Saving ähnelt.
        /// </summary>
        public static string MSG_FWU_BACKUP_ING {
            get {
                return ResourceManager.GetString("MSG_FWU_BACKUP_ING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Back up contacts before update ähnelt.
        /// </summary>
        public static string MSG_FWU_BACKUP_PASS {
            get {
                return ResourceManager.GetString("MSG_FWU_BACKUP_PASS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The beta version is not supported. ähnelt.
        /// </summary>
        public static string MSG_FWU_BETA_NOT_SUPPORT {
            get {
                return ResourceManager.GetString("MSG_FWU_BETA_NOT_SUPPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Decrypting ähnelt.
        /// </summary>
        public static string MSG_FWU_BINARYDECRYPTING {
            get {
                return ResourceManager.GetString("MSG_FWU_BINARYDECRYPTING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Uncompressing ähnelt.
        /// </summary>
        public static string MSG_FWU_BINARYFILEUNCOMPRESSING {
            get {
                return ResourceManager.GetString("MSG_FWU_BINARYFILEUNCOMPRESSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die To update device firmware, Bluetooth must be switch off.\n Some devices  ähnelt.
        /// </summary>
        public static string MSG_FWU_Bluetooth {
            get {
                return ResourceManager.GetString("MSG_FWU_Bluetooth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nBlocking or disconnecting the cable during data  ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Blocking {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Blocking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nMake sure the device battery level is at least °a50%°`  ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Desc1 {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Desc1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nIf you are using software that administrates or controls the device,  ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Desc2 {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Desc2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nModifying the device in any way, such as rooting, could result in permanent damage to the phone and the loss of valuable data.  ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Desc3 {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Desc3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nSavings and local firmware storage:\r\nThose functions need  ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Desc4 {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Desc4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nIntialization: \nResets the device in order to prepare \r\n the device fo ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Desc5 {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Desc5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nVerifying updates  ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Desc6 {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Desc6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nData emitting the results of the update \r\nDevice reboots \ ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Desc7 {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Desc7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nIf the update fails or is interrupted, contact the Quavilor SErvice Centre. ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Intro1 {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Intro1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nYou can use this function on these devices: ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Intro2 {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Intro2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nStick network connection and the device’s USB cable \nduring the  ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Intro3 {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Intro3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nDo not disconnect the device’s USB cable.  \nAvoid modifying th ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Intro4 {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Intro4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nBack up valuable data before the device update. \r Quavilor will  ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Intro5 {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Intro5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This device has the latest firmware installed. ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Latest_Version {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Latest_Version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The firmware on this device is currently not on the latest version, but can be upgraded just over the air without requiring an upgrade. ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Latest_Version_Ex {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Latest_Version_Ex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The firmware update function for this device has been terminated. ähnelt.
        /// </summary>
        public static string MSG_FWU_Caution_Not_Support {
            get {
                return ResourceManager.GetString("MSG_FWU_Caution_Not_Support", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die To ensure normal update,\nfirst close all Quavilor phone software.\r\nClick OK ähnelt.
        /// </summary>
        public static string MSG_FWU_CloseFirmwareUpdate {
            get {
                return ResourceManager.GetString("MSG_FWU_CloseFirmwareUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nTo ensure normal update, close all Quavilor phone software before updating ähnelt.
        /// </summary>
        public static string MSG_FWU_CloseFirmwareUpdateForUAC {
            get {
                return ResourceManager.GetString("MSG_FWU_CloseFirmwareUpdateForUAC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Can be used after installing the firmware. The cannot be downgraded once change was made. ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Desc1 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Desc1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rClass 6: external search in Linux  ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Desc10 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Desc10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nClass 7: information security requirements \r\nDecentralized  ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Desc11 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Desc11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rClass 3: risk of wing and buildup  \r\nStacked louvers, excl ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Desc2 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Desc2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nClass 4: serious damages and the risk of complications \r\nCorre ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Desc3 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Desc3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nClass 0: non-compete, interoperability with competing products\r\nN ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Desc4 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Desc4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nClass 1: Harmonized Standards  \r\nn, no damage and no impact  ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Desc5 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Desc5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nClass 2: product information \r\nSearching for an alternative s ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Desc6 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Desc6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nClass 3: insert/use the manual, and then crashing  \r\nService t ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Desc7 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Desc7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nClass must be recorded during and shortly after terminating a s ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Desc8 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Desc8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nClass 5: other  \r\nMeasurements \r\nValues by upper code: 1A  ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Desc9 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Desc9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Use the Home button to return to the music player. ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Mp3_Desc2 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Mp3_Desc2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Click Restart to disconnt and reconnect.\n After Kies has checked  ähnelt.
        /// </summary>
        public static string MSG_FWU_Complete_Mp3_Desc3 {
            get {
                return ResourceManager.GetString("MSG_FWU_Complete_Mp3_Desc3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Installation of Kies agent has been completed ähnelt.
        /// </summary>
        public static string MSG_FWU_CompleteAgent {
            get {
                return ResourceManager.GetString("MSG_FWU_CompleteAgent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Download failed. ähnelt.
        /// </summary>
        public static string MSG_FWU_Download_Desc1 {
            get {
                return ResourceManager.GetString("MSG_FWU_Download_Desc1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check the internet connection is running and try again. ähnelt.
        /// </summary>
        public static string MSG_FWU_Download_Desc2 {
            get {
                return ResourceManager.GetString("MSG_FWU_Download_Desc2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rstable network connection and run  ähnelt.
        /// </summary>
        public static string MSG_FWU_Download_Desc3 {
            get {
                return ResourceManager.GetString("MSG_FWU_Download_Desc3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rDo not disconnect the network or close Kies  ähnelt.
        /// </summary>
        public static string MSG_FWU_Download_Desc4 {
            get {
                return ResourceManager.GetString("MSG_FWU_Download_Desc4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Download completed ähnelt.
        /// </summary>
        public static string MSG_FWU_DOWNLOADING_COMPLETE {
            get {
                return ResourceManager.GetString("MSG_FWU_DOWNLOADING_COMPLETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Press and hold the Volume Down, Click and hold the device USB cable.\ ähnelt.
        /// </summary>
        public static string MSG_FWU_EmergencyKeyStirngForBrooklyn {
            get {
                return ResourceManager.GetString("MSG_FWU_EmergencyKeyStirngForBrooklyn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rYou should leave the device  ähnelt.
        /// </summary>
        public static string MSG_FWU_EmergencyKeyStirngForDU {
            get {
                return ResourceManager.GetString("MSG_FWU_EmergencyKeyStirngForDU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rYou should leave the device alone until the  ähnelt.
        /// </summary>
        public static string MSG_FWU_EmergencyKeyStirngForHome {
            get {
                return ResourceManager.GetString("MSG_FWU_EmergencyKeyStirngForHome", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rYou should leave the device alone until the  ähnelt.
        /// </summary>
        public static string MSG_FWU_EmergencyKeyStirngForHomeTwoButton {
            get {
                return ResourceManager.GetString("MSG_FWU_EmergencyKeyStirngForHomeTwoButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rYou should leave the device alone until the a  ähnelt.
        /// </summary>
        public static string MSG_FWU_EmergencyKeyStirngForKorea {
            get {
                return ResourceManager.GetString("MSG_FWU_EmergencyKeyStirngForKorea", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rTo save the current device status, press \r\n and dont release the  ähnelt.
        /// </summary>
        public static string MSG_FWU_EmergencyKeyStirngForPowerOnly {
            get {
                return ResourceManager.GetString("MSG_FWU_EmergencyKeyStirngForPowerOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rYou should leave the device alone until the  ähnelt.
        /// </summary>
        public static string MSG_FWU_EmergencyKeyStirngForSaturn {
            get {
                return ResourceManager.GetString("MSG_FWU_EmergencyKeyStirngForSaturn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rTo save the current device status, press \r\nthe e buttons at lea ähnelt.
        /// </summary>
        public static string MSG_FWU_EmergencyKeyStirngForTwoButton {
            get {
                return ResourceManager.GetString("MSG_FWU_EmergencyKeyStirngForTwoButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rTo move to the device normal mode, press Volume Down and Home ähnelt.
        /// </summary>
        public static string MSG_FWU_EmergencyKeyStringForDownHoldCable {
            get {
                return ResourceManager.GetString("MSG_FWU_EmergencyKeyStringForDownHoldCable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rYou should leave the device alone until the a ähnelt.
        /// </summary>
        public static string MSG_FWU_EmergencyKeyStringForUpDownPWROff {
            get {
                return ResourceManager.GetString("MSG_FWU_EmergencyKeyStringForUpDownPWROff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rPress and hold the Volume Down, Home and the Power buttons for aproximately 30 seconds. ähnelt.
        /// </summary>
        public static string MSG_FWU_EmergencyKeyStringForUpHomePWR {
            get {
                return ResourceManager.GetString("MSG_FWU_EmergencyKeyStringForUpHomePWR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An installation file for the Quavilor Kies 2 component already exists.\nHowever, you  ähnelt.
        /// </summary>
        public static string MSG_FWU_ExistAgentFile {
            get {
                return ResourceManager.GetString("MSG_FWU_ExistAgentFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nIf this function is selected, you can check for new update notifications at the designated time. ähnelt.
        /// </summary>
        public static string MSG_FWU_ExistNewVersionPopup {
            get {
                return ResourceManager.GetString("MSG_FWU_ExistNewVersionPopup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Approximately %1 remaining. ähnelt.
        /// </summary>
        public static string MSG_FWU_ExpectedTime {
            get {
                return ResourceManager.GetString("MSG_FWU_ExpectedTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Current version: %1 ähnelt.
        /// </summary>
        public static string MSG_FWU_Info_CurrentVer {
            get {
                return ResourceManager.GetString("MSG_FWU_Info_CurrentVer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Latest version: ähnelt.
        /// </summary>
        public static string MSG_FWU_Info_LatestVer {
            get {
                return ResourceManager.GetString("MSG_FWU_Info_LatestVer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Device Model ähnelt.
        /// </summary>
        public static string MSG_FWU_Info_Model {
            get {
                return ResourceManager.GetString("MSG_FWU_Info_Model", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \r\nThe firmware's security, performance and policies, supported models  ähnelt.
        /// </summary>
        public static string MSG_FWU_Info_VersionDesc1 {
            get {
                return ResourceManager.GetString("MSG_FWU_Info_VersionDesc1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rChecks the firmware based on the device serial number and the device information. ähnelt.
        /// </summary>
        public static string MSG_FWU_Info_VersionDesc2 {
            get {
                return ResourceManager.GetString("MSG_FWU_Info_VersionDesc2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rSome firmware functions may be restricted.  \r\nSome Galaxy S ähnelt.
        /// </summary>
        public static string MSG_FWU_Info_VersionDesc3 {
            get {
                return ResourceManager.GetString("MSG_FWU_Info_VersionDesc3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Invalid file path, Please check file status on your PC  ähnelt.
        /// </summary>
        public static string MSG_FWU_InvalidAddress {
            get {
                return ResourceManager.GetString("MSG_FWU_InvalidAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Clear 50MB of device memory and try again. ähnelt.
        /// </summary>
        public static string MSG_FWU_LackOfMemory {
            get {
                return ResourceManager.GetString("MSG_FWU_LackOfMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmware update is not supported. Bin type%1 exceed limitation ähnelt.
        /// </summary>
        public static string MSG_FWU_LimitBinary {
            get {
                return ResourceManager.GetString("MSG_FWU_LimitBinary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Live update ähnelt.
        /// </summary>
        public static string MSG_FWU_LiveUpdate {
            get {
                return ResourceManager.GetString("MSG_FWU_LiveUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die This is non-upgradeable device. Available list: ähnelt.
        /// </summary>
        public static string MSG_FWU_NonUpgradeDevice {
            get {
                return ResourceManager.GetString("MSG_FWU_NonUpgradeDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmware update is not supported. The version %1to be downgraded ähnelt.
        /// </summary>
        public static string MSG_FWU_NonUpgradeVersion {
            get {
                return ResourceManager.GetString("MSG_FWU_NonUpgradeVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmware update is not supported model. Device Model : ähnelt.
        /// </summary>
        public static string MSG_FWU_NOT_SUPPORTED_DEVICE {
            get {
                return ResourceManager.GetString("MSG_FWU_NOT_SUPPORTED_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die You have temporarily reached the  device upgrade usage limit of 5 times or less per day.  ähnelt.
        /// </summary>
        public static string MSG_FWU_OverDownloadCount {
            get {
                return ResourceManager.GetString("MSG_FWU_OverDownloadCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rKeep the phone on and connected to Kies during the preparing process. ähnelt.
        /// </summary>
        public static string MSG_FWU_POPUP1 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nLatest version: %1. ähnelt.
        /// </summary>
        public static string MSG_FWU_POPUP10 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nYou're using the latest firmware version. ähnelt.
        /// </summary>
        public static string MSG_FWU_POPUP11 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP11", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nContinue? ähnelt.
        /// </summary>
        public static string MSG_FWU_POPUP12 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP12", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \nPress the OK button. ähnelt.
        /// </summary>
        public static string MSG_FWU_POPUP13 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP13", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rTo finish the upgrade, click the OK button. ähnelt.
        /// </summary>
        public static string MSG_FWU_POPUP14 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP14", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rPlease check to proceed with the next step ähnelt.
        /// </summary>
        public static string MSG_FWU_Popup15 {
            get {
                return ResourceManager.GetString("MSG_FWU_Popup15", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rTo resume upgrade, reconnect USB cable and start upgrade. ähnelt.
        /// </summary>
        public static string MSG_FWU_Popup16 {
            get {
                return ResourceManager.GetString("MSG_FWU_Popup16", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rPress the Home button for over 2 seconds. ähnelt.
        /// </summary>
        public static string MSG_FWU_POPUP2 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rPlease wait til Kies recognizes your device. ähnelt.
        /// </summary>
        public static string MSG_FWU_POPUP3 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, \rYou are about to upgrade the firmware. If music is played, the upgrade may stop. ähnelt.
        /// </summary>
        public static string MSG_FWU_POPUP4 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP4", resourceCulture);
            }
        }
    }
}
