#pragma warning disable 1591

namespace Kies.Locale.Resources {
    
    
    public partial class Res {
        
        public static string MNU_DiscOptSavePlace {
            get {
                return ResourceManager.GetString("MNU_DiscOptSavePlace", resourceCulture);
            }
        }
        
        public static string MNU_DiscOptUnderLine {
            get {
                return ResourceManager.GetString("MNU_DiscOptUnderLine", resourceCulture);
            }
        }
        
        public static string MNU_DiscOptUpMove {
            get {
                return ResourceManager.GetString("MNU_DiscOptUpMove", resourceCulture);
            }
        }
        
        public static string MNU_DiscRipping {
            get {
                return ResourceManager.GetString("MNU_DiscRipping", resourceCulture);
            }
        }
        
        public static string MNU_DisplayName {
            get {
                return ResourceManager.GetString("MNU_DisplayName", resourceCulture);
            }
        }
        
        public static string MNU_Distributor {
            get {
                return ResourceManager.GetString("MNU_Distributor", resourceCulture);
            }
        }
        
        public static string MNU_DisViewStarredPhotos {
            get {
                return ResourceManager.GetString("MNU_DisViewStarredPhotos", resourceCulture);
            }
        }
        
        public static string MNU_DisViewStarredVideos {
            get {
                return ResourceManager.GetString("MNU_DisViewStarredVideos", resourceCulture);
            }
        }
        
        public static string MNU_DoAuthoring {
            get {
                return ResourceManager.GetString("MNU_DoAuthoring", resourceCulture);
            }
        }
        
        public static string MNU_Domestic {
            get {
                return ResourceManager.GetString("MNU_Domestic", resourceCulture);
            }
        }
        
        public static string MNU_DomesticPartner {
            get {
                return ResourceManager.GetString("MNU_DomesticPartner", resourceCulture);
            }
        }
        
        public static string MNU_DontShowAgain {
            get {
                return ResourceManager.GetString("MNU_DontShowAgain", resourceCulture);
            }
        }
        
        public static string MNU_DoRipping {
            get {
                return ResourceManager.GetString("MNU_DoRipping", resourceCulture);
            }
        }
        
        public static string MNU_Dot {
            get {
                return ResourceManager.GetString("MNU_Dot", resourceCulture);
            }
        }
        
        public static string MNU_Download {
            get {
                return ResourceManager.GetString("MNU_Download", resourceCulture);
            }
        }
        
        public static string MNU_DownloadedEpisodesImport {
            get {
                return ResourceManager.GetString("MNU_DownloadedEpisodesImport", resourceCulture);
            }
        }
        
        public static string MNU_DownloadedEpisodesImportCount {
            get {
                return ResourceManager.GetString("MNU_DownloadedEpisodesImportCount", resourceCulture);
            }
        }
        
        public static string MNU_DownloadInstallWindowsMediaPlayer {
            get {
                return ResourceManager.GetString("MNU_DownloadInstallWindowsMediaPlayer", resourceCulture);
            }
        }
        
        public static string MNU_DownloadLink {
            get {
                return ResourceManager.GetString("MNU_DownloadLink", resourceCulture);
            }
        }
        
        public static string MNU_DownloadPodcast {
            get {
                return ResourceManager.GetString("MNU_DownloadPodcast", resourceCulture);
            }
        }
        
        public static string MNU_Draft {
            get {
                return ResourceManager.GetString("MNU_Draft", resourceCulture);
            }
        }
        
        public static string MNU_Driver {
            get {
                return ResourceManager.GetString("MNU_Driver", resourceCulture);
            }
        }
        
        public static string MNU_DRM {
            get {
                return ResourceManager.GetString("MNU_DRM", resourceCulture);
            }
        }
        
        public static string MNU_DTMF {
            get {
                return ResourceManager.GetString("MNU_DTMF", resourceCulture);
            }
        }
        
        public static string MNU_Duplicate {
            get {
                return ResourceManager.GetString("MNU_Duplicate", resourceCulture);
            }
        }
        
        public static string MNU_DuplicateView {
            get {
                return ResourceManager.GetString("MNU_DuplicateView", resourceCulture);
            }
        }
        
        public static string MNU_DuplicationSMSTransmission {
            get {
                return ResourceManager.GetString("MNU_DuplicationSMSTransmission", resourceCulture);
            }
        }
        
        public static string MNU_EBOOK {
            get {
                return ResourceManager.GetString("MNU_EBOOK", resourceCulture);
            }
        }
        
        public static string MNU_Ebook_NoResults {
            get {
                return ResourceManager.GetString("MNU_Ebook_NoResults", resourceCulture);
            }
        }
        
        public static string MNU_Ebook_Sync {
            get {
                return ResourceManager.GetString("MNU_Ebook_Sync", resourceCulture);
            }
        }
        
        public static string MNU_EbookStore {
            get {
                return ResourceManager.GetString("MNU_EbookStore", resourceCulture);
            }
        }
        
        public static string MNU_Edit {
            get {
                return ResourceManager.GetString("MNU_Edit", resourceCulture);
            }
        }
        
        public static string MNU_EditDate {
            get {
                return ResourceManager.GetString("MNU_EditDate", resourceCulture);
            }
        }
        
        public static string MNU_EditGroupNames {
            get {
                return ResourceManager.GetString("MNU_EditGroupNames", resourceCulture);
            }
        }
        
        public static string MNU_EditInPhotoEditor {
            get {
                return ResourceManager.GetString("MNU_EditInPhotoEditor", resourceCulture);
            }
        }
        
        public static string MNU_EditName {
            get {
                return ResourceManager.GetString("MNU_EditName", resourceCulture);
            }
        }
        
        public static string MNU_EequalizerSetting {
            get {
                return ResourceManager.GetString("MNU_EequalizerSetting", resourceCulture);
            }
        }
        
        public static string MNU_Eject {
            get {
                return ResourceManager.GetString("MNU_Eject", resourceCulture);
            }
        }
        
        public static string MNU_EjectCD {
            get {
                return ResourceManager.GetString("MNU_EjectCD", resourceCulture);
            }
        }
        
        public static string MNU_Email {
            get {
                return ResourceManager.GetString("MNU_Email", resourceCulture);
            }
        }
        
        public static string MNU_EMailInfo {
            get {
                return ResourceManager.GetString("MNU_EMailInfo", resourceCulture);
            }
        }
        
        public static string MNU_EmergencyRecoveryFirmWare {
            get {
                return ResourceManager.GetString("MNU_EmergencyRecoveryFirmWare", resourceCulture);
            }
        }
        
        public static string MNU_Empty {
            get {
                return ResourceManager.GetString("MNU_Empty", resourceCulture);
            }
        }
        
        public static string MNU_End {
            get {
                return ResourceManager.GetString("MNU_End", resourceCulture);
            }
        }
        
        public static string MNU_EndTime {
            get {
                return ResourceManager.GetString("MNU_EndTime", resourceCulture);
            }
        }
        
        public static string MNU_EnterPassword {
            get {
                return ResourceManager.GetString("MNU_EnterPassword", resourceCulture);
            }
        }
        
        public static string MNU_EntireMyComputer {
            get {
                return ResourceManager.GetString("MNU_EntireMyComputer", resourceCulture);
            }
        }
        
        public static string MNU_EnViewStarredPhotos {
            get {
                return ResourceManager.GetString("MNU_EnViewStarredPhotos", resourceCulture);
            }
        }
        
        public static string MNU_EnViewStarredVideos {
            get {
                return ResourceManager.GetString("MNU_EnViewStarredVideos", resourceCulture);
            }
        }
        
        public static string MNU_Equal {
            get {
                return ResourceManager.GetString("MNU_Equal", resourceCulture);
            }
        }
        
        public static string MNU_EqualizeClassical {
            get {
                return ResourceManager.GetString("MNU_EqualizeClassical", resourceCulture);
            }
        }
        
        public static string MNU_EqualizeJazz {
            get {
                return ResourceManager.GetString("MNU_EqualizeJazz", resourceCulture);
            }
        }
        
        public static string MNU_EqualizerBalad {
            get {
                return ResourceManager.GetString("MNU_EqualizerBalad", resourceCulture);
            }
        }
        
        public static string MNU_EqualizerCafe {
            get {
                return ResourceManager.GetString("MNU_EqualizerCafe", resourceCulture);
            }
        }
        
        public static string MNU_EqualizerChurch {
            get {
                return ResourceManager.GetString("MNU_EqualizerChurch", resourceCulture);
            }
        }
        
        public static string MNU_EqualizerClub {
            get {
                return ResourceManager.GetString("MNU_EqualizerClub", resourceCulture);
            }
        }
        
        public static string MNU_EqualizerConcert {
            get {
                return ResourceManager.GetString("MNU_EqualizerConcert", resourceCulture);
            }
        }
        
        public static string MNU_EqualizerDance {
            get {
                return ResourceManager.GetString("MNU_EqualizerDance", resourceCulture);
            }
        }
        
        public static string MNU_EqualizerNormal {
            get {
                return ResourceManager.GetString("MNU_EqualizerNormal", resourceCulture);
            }
        }
        
        public static string MNU_EqualizerNormal2 {
            get {
                return ResourceManager.GetString("MNU_EqualizerNormal2", resourceCulture);
            }
        }
        
        public static string MNU_EqualizerRNB {
            get {
                return ResourceManager.GetString("MNU_EqualizerRNB", resourceCulture);
            }
        }
        
        public static string MNU_EqualizerRock {
            get {
                return ResourceManager.GetString("MNU_EqualizerRock", resourceCulture);
            }
        }
        
        public static string MNU_EqualizerStudio {
            get {
                return ResourceManager.GetString("MNU_EqualizerStudio", resourceCulture);
            }
        }
        
        public static string MNU_Error {
            get {
                return ResourceManager.GetString("MNU_Error", resourceCulture);
            }
        }
        
        public static string MNU_Etc {
            get {
                return ResourceManager.GetString("MNU_Etc", resourceCulture);
            }
        }
        
        public static string MNU_EtcConfiguration {
            get {
                return ResourceManager.GetString("MNU_EtcConfiguration", resourceCulture);
            }
        }
        
        public static string MNU_Event {
            get {
                return ResourceManager.GetString("MNU_Event", resourceCulture);
            }
        }
        
        public static string MNU_EveryHundred {
            get {
                return ResourceManager.GetString("MNU_EveryHundred", resourceCulture);
            }
        }
        
        public static string MNU_Everyone {
            get {
                return ResourceManager.GetString("MNU_Everyone", resourceCulture);
            }
        }
        
        public static string MNU_Exceed {
            get {
                return ResourceManager.GetString("MNU_Exceed", resourceCulture);
            }
        }
        
        public static string MNU_ExceptTransfer {
            get {
                return ResourceManager.GetString("MNU_ExceptTransfer", resourceCulture);
            }
        }
        
        public static string MNU_ExceptWeekend {
            get {
                return ResourceManager.GetString("MNU_ExceptWeekend", resourceCulture);
            }
        }
        
        public static string MNU_ExcludedDuplicates {
            get {
                return ResourceManager.GetString("MNU_ExcludedDuplicates", resourceCulture);
            }
        }
        
        public static string MNU_ExcludedItems {
            get {
                return ResourceManager.GetString("MNU_ExcludedItems", resourceCulture);
            }
        }
        
        public static string MNU_Execute {
            get {
                return ResourceManager.GetString("MNU_Execute", resourceCulture);
            }
        }
        
        public static string MNU_ExecuteAnyway {
            get {
                return ResourceManager.GetString("MNU_ExecuteAnyway", resourceCulture);
            }
        }
        
        public static string MNU_ExifInfo {
            get {
                return ResourceManager.GetString("MNU_ExifInfo", resourceCulture);
            }
        }
        
        public static string MNU_ExifVersion {
            get {
                return ResourceManager.GetString("MNU_ExifVersion", resourceCulture);
            }
        }
        
        public static string MNU_Export {
            get {
                return ResourceManager.GetString("MNU_Export", resourceCulture);
            }
        }
        
        public static string MNU_ExportDataAtOnce {
            get {
                return ResourceManager.GetString("MNU_ExportDataAtOnce", resourceCulture);
            }
        }
        
        public static string MNU_ExportFolderPathSet {
            get {
                return ResourceManager.GetString("MNU_ExportFolderPathSet", resourceCulture);
            }
        }
        
        public static string MNU_ExportToDevice {
            get {
                return ResourceManager.GetString("MNU_ExportToDevice", resourceCulture);
            }
        }
        
        public static string MNU_ExportToHTML {
            get {
                return ResourceManager.GetString("MNU_ExportToHTML", resourceCulture);
            }
        }
        
        public static string MNU_ExposureBias {
            get {
                return ResourceManager.GetString("MNU_ExposureBias", resourceCulture);
            }
        }
        
        public static string MNU_ExposureProgram {
            get {
                return ResourceManager.GetString("MNU_ExposureProgram", resourceCulture);
            }
        }
        
        public static string MNU_ExtendedAddress {
            get {
                return ResourceManager.GetString("MNU_ExtendedAddress", resourceCulture);
            }
        }
        
        public static string MNU_ExtensionAll {
            get {
                return ResourceManager.GetString("MNU_ExtensionAll", resourceCulture);
            }
        }
        
        public static string MNU_ExtensionCSV {
            get {
                return ResourceManager.GetString("MNU_ExtensionCSV", resourceCulture);
            }
        }
        
        public static string MNU_ExtensionLEF {
            get {
                return ResourceManager.GetString("MNU_ExtensionLEF", resourceCulture);
            }
        }
        
        public static string MNU_ExtensionMDB {
            get {
                return ResourceManager.GetString("MNU_ExtensionMDB", resourceCulture);
            }
        }
        
        public static string MNU_ExtensionNPS {
            get {
                return ResourceManager.GetString("MNU_ExtensionNPS", resourceCulture);
            }
        }
        
        public static string MNU_ExtensionSPB {
            get {
                return ResourceManager.GetString("MNU_ExtensionSPB", resourceCulture);
            }
        }
        
        public static string MNU_ExtensionVCF {
            get {
                return ResourceManager.GetString("MNU_ExtensionVCF", resourceCulture);
            }
        }
        
        public static string MNU_ExtentionCalendarAll {
            get {
                return ResourceManager.GetString("MNU_ExtentionCalendarAll", resourceCulture);
            }
        }
        
        public static string MNU_ExtentionCalendarDIF {
            get {
                return ResourceManager.GetString("MNU_ExtentionCalendarDIF", resourceCulture);
            }
        }
        
        public static string MNU_ExtentionCalendarNAT {
            get {
                return ResourceManager.GetString("MNU_ExtentionCalendarNAT", resourceCulture);
            }
        }
        
        public static string MNU_ExtentionCalendarNSF {
            get {
                return ResourceManager.GetString("MNU_ExtentionCalendarNSF", resourceCulture);
            }
        }
        
        public static string MNU_ExtentionCalendarNTF {
            get {
                return ResourceManager.GetString("MNU_ExtentionCalendarNTF", resourceCulture);
            }
        }
        
        public static string MNU_ExtentionCalendarSSC {
            get {
                return ResourceManager.GetString("MNU_ExtentionCalendarSSC", resourceCulture);
            }
        }
        
        public static string MNU_ExtentionTaskAll {
            get {
                return ResourceManager.GetString("MNU_ExtentionTaskAll", resourceCulture);
            }
        }
        
        public static string MNU_ExtentionTaskSTD {
            get {
                return ResourceManager.GetString("MNU_ExtentionTaskSTD", resourceCulture);
            }
        }
        
        public static string MNU_ExtentionTimetableAll {
            get {
                return ResourceManager.GetString("MNU_ExtentionTimetableAll", resourceCulture);
            }
        }
        
        public static string MNU_ExtentionTimetableDIF {
            get {
                return ResourceManager.GetString("MNU_ExtentionTimetableDIF", resourceCulture);
            }
        }
        
        public static string MNU_ExtentionTimetableNTF {
            get {
                return ResourceManager.GetString("MNU_ExtentionTimetableNTF", resourceCulture);
            }
        }
        
        public static string MNU_ExtentionTimetableSTT {
            get {
                return ResourceManager.GetString("MNU_ExtentionTimetableSTT", resourceCulture);
            }
        }
        
        public static string MNU_ExteriorMemory {
            get {
                return ResourceManager.GetString("MNU_ExteriorMemory", resourceCulture);
            }
        }
        
        public static string MNU_External {
            get {
                return ResourceManager.GetString("MNU_External", resourceCulture);
            }
        }
        
        public static string MNU_ExternalMemoryFirst {
            get {
                return ResourceManager.GetString("MNU_ExternalMemoryFirst", resourceCulture);
            }
        }
        
        public static string MNU_ExternalMemoryFolder {
            get {
                return ResourceManager.GetString("MNU_ExternalMemoryFolder", resourceCulture);
            }
        }
        
        public static string MNU_Facebook {
            get {
                return ResourceManager.GetString("MNU_Facebook", resourceCulture);
            }
        }
        
        public static string MNU_FailedInput {
            get {
                return ResourceManager.GetString("MNU_FailedInput", resourceCulture);
            }
        }
        
        public static string MNU_FailedTransmit {
            get {
                return ResourceManager.GetString("MNU_FailedTransmit", resourceCulture);
            }
        }
        
        public static string MNU_Father {
            get {
                return ResourceManager.GetString("MNU_Father", resourceCulture);
            }
        }
        
        public static string MNU_Favorite {
            get {
                return ResourceManager.GetString("MNU_Favorite", resourceCulture);
            }
        }
        
        public static string MNU_Fax {
            get {
                return ResourceManager.GetString("MNU_Fax", resourceCulture);
            }
        }
        
        public static string MNU_Field {
            get {
                return ResourceManager.GetString("MNU_Field", resourceCulture);
            }
        }
        
        public static string MNU_FiftenenDayAfter {
            get {
                return ResourceManager.GetString("MNU_FiftenenDayAfter", resourceCulture);
            }
        }
        
        public static string MNU_File {
            get {
                return ResourceManager.GetString("MNU_File", resourceCulture);
            }
        }
        
        public static string MNU_FileFormat {
            get {
                return ResourceManager.GetString("MNU_FileFormat", resourceCulture);
            }
        }
        
        public static string MNU_FileInfo {
            get {
                return ResourceManager.GetString("MNU_FileInfo", resourceCulture);
            }
        }
        
        public static string MNU_FileManagementTitle {
            get {
                return ResourceManager.GetString("MNU_FileManagementTitle", resourceCulture);
            }
        }
        
        public static string MNU_FileName {
            get {
                return ResourceManager.GetString("MNU_FileName", resourceCulture);
            }
        }
        
        public static string MNU_FileName2 {
            get {
                return ResourceManager.GetString("MNU_FileName2", resourceCulture);
            }
        }
        
        public static string MNU_FileSize {
            get {
                return ResourceManager.GetString("MNU_FileSize", resourceCulture);
            }
        }
        
        public static string MNU_FindBackupFolderButton {
            get {
                return ResourceManager.GetString("MNU_FindBackupFolderButton", resourceCulture);
            }
        }
        
        public static string MNU_FindMyComputer {
            get {
                return ResourceManager.GetString("MNU_FindMyComputer", resourceCulture);
            }
        }
        
        public static string MNU_FindPhotos {
            get {
                return ResourceManager.GetString("MNU_FindPhotos", resourceCulture);
            }
        }
        
        public static string MNU_FireFox {
            get {
                return ResourceManager.GetString("MNU_FireFox", resourceCulture);
            }
        }
        
        public static string MNU_Firmware {
            get {
                return ResourceManager.GetString("MNU_Firmware", resourceCulture);
            }
        }
        
        public static string MNU_FirmwareInfo {
            get {
                return ResourceManager.GetString("MNU_FirmwareInfo", resourceCulture);
            }
        }
        
        public static string MNU_FirmwareRecoveryListDevice {
            get {
                return ResourceManager.GetString("MNU_FirmwareRecoveryListDevice", resourceCulture);
            }
        }
        
        public static string MNU_FirmwareUpdateInitialization {
            get {
                return ResourceManager.GetString("MNU_FirmwareUpdateInitialization", resourceCulture);
            }
        }
        
        public static string MNU_FirmwareUpgrade {
            get {
                return ResourceManager.GetString("MNU_FirmwareUpgrade", resourceCulture);
            }
        }
        
        public static string MNU_FirmwareUpgrade1 {
            get {
                return ResourceManager.GetString("MNU_FirmwareUpgrade1", resourceCulture);
            }
        }
        
        public static string MNU_FirmwareUpgradeSetup {
            get {
                return ResourceManager.GetString("MNU_FirmwareUpgradeSetup", resourceCulture);
            }
        }
        
        public static string MNU_First {
            get {
                return ResourceManager.GetString("MNU_First", resourceCulture);
            }
        }
        
        public static string MNU_FirstName {
            get {
                return ResourceManager.GetString("MNU_FirstName", resourceCulture);
            }
        }
        
        public static string MNU_FirstName2 {
            get {
                return ResourceManager.GetString("MNU_FirstName2", resourceCulture);
            }
        }
        
        public static string MNU_FitOnlyLargeImage {
            get {
                return ResourceManager.GetString("MNU_FitOnlyLargeImage", resourceCulture);
            }
        }
        
        public static string MNU_FitScreen {
            get {
                return ResourceManager.GetString("MNU_FitScreen", resourceCulture);
            }
        }
        
        public static string MNU_Flash {
            get {
                return ResourceManager.GetString("MNU_Flash", resourceCulture);
            }
        }
        
        public static string MNU_FlashMode {
            get {
                return ResourceManager.GetString("MNU_FlashMode", resourceCulture);
            }
        }
        
        public static string MNU_Flickr {
            get {
                return ResourceManager.GetString("MNU_Flickr", resourceCulture);
            }
        }
        
        public static string MNU_FNumber {
            get {
                return ResourceManager.GetString("MNU_FNumber", resourceCulture);
            }
        }
        
        public static string MNU_FocalLength {
            get {
                return ResourceManager.GetString("MNU_FocalLength", resourceCulture);
            }
        }
        
        public static string MNU_Folder {
            get {
                return ResourceManager.GetString("MNU_Folder", resourceCulture);
            }
        }
        
        public static string MNU_FolderLocation {
            get {
                return ResourceManager.GetString("MNU_FolderLocation", resourceCulture);
            }
        }
        
        public static string MNU_FolderRefresh {
            get {
                return ResourceManager.GetString("MNU_FolderRefresh", resourceCulture);
            }
        }
        
        public static string MNU_FolderSelected {
            get {
                return ResourceManager.GetString("MNU_FolderSelected", resourceCulture);
            }
        }
        
        public static string MNU_Friday {
            get {
                return ResourceManager.GetString("MNU_Friday", resourceCulture);
            }
        }
        
        public static string MNU_Friend {
            get {
                return ResourceManager.GetString("MNU_Friend", resourceCulture);
            }
        }
        
        public static string MNU_FunctionLock {
            get {
                return ResourceManager.GetString("MNU_FunctionLock", resourceCulture);
            }
        }
        
        public static string MNU_FunctionLock1 {
            get {
                return ResourceManager.GetString("MNU_FunctionLock1", resourceCulture);
            }
        }
        
        public static string MNU_FWUProgress {
            get {
                return ResourceManager.GetString("MNU_FWUProgress", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry1 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry1", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry10 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry10", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry11 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry11", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry12 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry12", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry13 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry13", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry14 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry14", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry15 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry15", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry16 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry16", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry17 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry17", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry18 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry18", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry19 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry19", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry2 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry2", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry20 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry20", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry21 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry21", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry22 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry22", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry23 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry23", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry24 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry24", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry25 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry25", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry26 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry26", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry27 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry27", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry28 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry28", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry29 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry29", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry3 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry3", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry30 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry30", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry32 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry32", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry33 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry33", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry34 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry34", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry35 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry35", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry36 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry36", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry37 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry37", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry38 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry38", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry4 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry4", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry5 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry5", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry7 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry7", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry8 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry8", resourceCulture);
            }
        }
        
        public static string MNU_GeneralCountry9 {
            get {
                return ResourceManager.GetString("MNU_GeneralCountry9", resourceCulture);
            }
        }
        
        public static string MNU_GeneralInformation {
            get {
                return ResourceManager.GetString("MNU_GeneralInformation", resourceCulture);
            }
        }
        
        public static string MNU_GeneralRegion_MY {
            get {
                return ResourceManager.GetString("MNU_GeneralRegion_MY", resourceCulture);
            }
        }
        
        public static string MNU_Genre {
            get {
                return ResourceManager.GetString("MNU_Genre", resourceCulture);
            }
        }
        
        public static string MNU_GetAll {
            get {
                return ResourceManager.GetString("MNU_GetAll", resourceCulture);
            }
        }
        
        public static string MNU_GetMusicInfo {
            get {
                return ResourceManager.GetString("MNU_GetMusicInfo", resourceCulture);
            }
        }
        
        public static string MNU_GetRecurrenceExpireTypeString {
            get {
                return ResourceManager.GetString("MNU_GetRecurrenceExpireTypeString", resourceCulture);
            }
        }
        
        public static string MNU_GetRecurrenceTypeString {
            get {
                return ResourceManager.GetString("MNU_GetRecurrenceTypeString", resourceCulture);
            }
        }
        
        public static string MNU_Google {
            get {
                return ResourceManager.GetString("MNU_Google", resourceCulture);
            }
        }
        
        public static string MNU_GoogleTalk {
            get {
                return ResourceManager.GetString("MNU_GoogleTalk", resourceCulture);
            }
        }
        
        public static string MNU_GovernmentID {
            get {
                return ResourceManager.GetString("MNU_GovernmentID", resourceCulture);
            }
        }
        
        public static string MNU_GPSTagVersion {
            get {
                return ResourceManager.GetString("MNU_GPSTagVersion", resourceCulture);
            }
        }
        
        public static string MNU_Group {
            get {
                return ResourceManager.GetString("MNU_Group", resourceCulture);
            }
        }
        
        public static string MNU_GUIRenewal {
            get {
                return ResourceManager.GetString("MNU_GUIRenewal", resourceCulture);
            }
        }
        
        public static string MNU_Hangouts {
            get {
                return ResourceManager.GetString("MNU_Hangouts", resourceCulture);
            }
        }
        
        public static string MNU_HaveNoPhoto {
            get {
                return ResourceManager.GetString("MNU_HaveNoPhoto", resourceCulture);
            }
        }
        
        public static string MNU_Heart {
            get {
                return ResourceManager.GetString("MNU_Heart", resourceCulture);
            }
        }
        
        public static string MNU_Help {
            get {
                return ResourceManager.GetString("MNU_Help", resourceCulture);
            }
        }
        
        public static string MNU_HideCalendarSupportField {
            get {
                return ResourceManager.GetString("MNU_HideCalendarSupportField", resourceCulture);
            }
        }
        
        public static string MNU_HideDDaySupportField {
            get {
                return ResourceManager.GetString("MNU_HideDDaySupportField", resourceCulture);
            }
        }
        
        public static string MNU_HideDetails {
            get {
                return ResourceManager.GetString("MNU_HideDetails", resourceCulture);
            }
        }
        
        public static string MNU_HideSubtitles {
            get {
                return ResourceManager.GetString("MNU_HideSubtitles", resourceCulture);
            }
        }
        
        public static string MNU_HideTodoSupportField {
            get {
                return ResourceManager.GetString("MNU_HideTodoSupportField", resourceCulture);
            }
        }
        
        public static string MNU_HighestRated {
            get {
                return ResourceManager.GetString("MNU_HighestRated", resourceCulture);
            }
        }
        
        public static string MNU_HighestSoundQuality {
            get {
                return ResourceManager.GetString("MNU_HighestSoundQuality", resourceCulture);
            }
        }
        
        public static string MNU_HighRank {
            get {
                return ResourceManager.GetString("MNU_HighRank", resourceCulture);
            }
        }
        
        public static string MNU_Hobby {
            get {
                return ResourceManager.GetString("MNU_Hobby", resourceCulture);
            }
        }
        
        public static string MNU_Home {
            get {
                return ResourceManager.GetString("MNU_Home", resourceCulture);
            }
        }
        
        public static string MNU_HomeFax {
            get {
                return ResourceManager.GetString("MNU_HomeFax", resourceCulture);
            }
        }
    }
}
