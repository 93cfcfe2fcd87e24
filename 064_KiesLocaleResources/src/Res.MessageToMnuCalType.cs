#pragma warning disable 1591

namespace Kies.Locale.Resources {
    
    
    public partial class Res {
        
        public static string message_bad_credentials {
            get {
                return ResourceManager.GetString("message_bad_credentials", resourceCulture);
            }
        }
        
        public static string message_error_help_1 {
            get {
                return ResourceManager.GetString("message_error_help_1", resourceCulture);
            }
        }
        
        public static string message_error_help_2 {
            get {
                return ResourceManager.GetString("message_error_help_2", resourceCulture);
            }
        }
        
        public static string message_error_help_3 {
            get {
                return ResourceManager.GetString("message_error_help_3", resourceCulture);
            }
        }
        
        public static string message_goto_main_page {
            get {
                return ResourceManager.GetString("message_goto_main_page", resourceCulture);
            }
        }
        
        public static string message_locked_user {
            get {
                return ResourceManager.GetString("message_locked_user", resourceCulture);
            }
        }
        
        public static string message_login_error {
            get {
                return ResourceManager.GetString("message_login_error", resourceCulture);
            }
        }
        
        public static string message_login_input {
            get {
                return ResourceManager.GetString("message_login_input", resourceCulture);
            }
        }
        
        public static string message_manager_mail {
            get {
                return ResourceManager.GetString("message_manager_mail", resourceCulture);
            }
        }
        
        public static string message_over_password_change {
            get {
                return ResourceManager.GetString("message_over_password_change", resourceCulture);
            }
        }
        
        public static string MMU_DatePhotographed {
            get {
                return ResourceManager.GetString("MMU_DatePhotographed", resourceCulture);
            }
        }
        
        public static string MNU_1Album {
            get {
                return ResourceManager.GetString("MNU_1Album", resourceCulture);
            }
        }
        
        public static string MNU_1Song {
            get {
                return ResourceManager.GetString("MNU_1Song", resourceCulture);
            }
        }
        
        public static string MNU_1Track {
            get {
                return ResourceManager.GetString("MNU_1Track", resourceCulture);
            }
        }
        
        public static string MNU_AccordAllCondition {
            get {
                return ResourceManager.GetString("MNU_AccordAllCondition", resourceCulture);
            }
        }
        
        public static string MNU_AccordSomeCondition {
            get {
                return ResourceManager.GetString("MNU_AccordSomeCondition", resourceCulture);
            }
        }
        
        public static string MNU_Account {
            get {
                return ResourceManager.GetString("MNU_Account", resourceCulture);
            }
        }
        
        public static string MNU_AccountInfo {
            get {
                return ResourceManager.GetString("MNU_AccountInfo", resourceCulture);
            }
        }
        
        public static string MNU_AccountModify {
            get {
                return ResourceManager.GetString("MNU_AccountModify", resourceCulture);
            }
        }
        
        public static string MNU_AcountSyncContactsTo {
            get {
                return ResourceManager.GetString("MNU_AcountSyncContactsTo", resourceCulture);
            }
        }
        
        public static string MNU_ActiveYear {
            get {
                return ResourceManager.GetString("MNU_ActiveYear", resourceCulture);
            }
        }
        
        public static string MNU_AddAllToLibrary {
            get {
                return ResourceManager.GetString("MNU_AddAllToLibrary", resourceCulture);
            }
        }
        
        public static string MNU_AddAsNewCalendar {
            get {
                return ResourceManager.GetString("MNU_AddAsNewCalendar", resourceCulture);
            }
        }
        
        public static string MNU_AddCondition {
            get {
                return ResourceManager.GetString("MNU_AddCondition", resourceCulture);
            }
        }
        
        public static string MNU_AddContacts {
            get {
                return ResourceManager.GetString("MNU_AddContacts", resourceCulture);
            }
        }
        
        public static string MNU_AddDeviceMusicPlaylist {
            get {
                return ResourceManager.GetString("MNU_AddDeviceMusicPlaylist", resourceCulture);
            }
        }
        
        public static string MNU_AddedDate {
            get {
                return ResourceManager.GetString("MNU_AddedDate", resourceCulture);
            }
        }
        
        public static string MNU_AddedFolderOutlook {
            get {
                return ResourceManager.GetString("MNU_AddedFolderOutlook", resourceCulture);
            }
        }
        
        public static string MNU_AddFile {
            get {
                return ResourceManager.GetString("MNU_AddFile", resourceCulture);
            }
        }
        
        public static string MNU_AddFileDevice {
            get {
                return ResourceManager.GetString("MNU_AddFileDevice", resourceCulture);
            }
        }
        
        public static string MNU_AddFilePhoto {
            get {
                return ResourceManager.GetString("MNU_AddFilePhoto", resourceCulture);
            }
        }
        
        public static string MNU_AddFilesStoryAlbum {
            get {
                return ResourceManager.GetString("MNU_AddFilesStoryAlbum", resourceCulture);
            }
        }
        
        public static string MNU_AddFileToDeviceName {
            get {
                return ResourceManager.GetString("MNU_AddFileToDeviceName", resourceCulture);
            }
        }
        
        public static string MNU_AddFileVideo {
            get {
                return ResourceManager.GetString("MNU_AddFileVideo", resourceCulture);
            }
        }
        
        public static string MNU_AddFolder {
            get {
                return ResourceManager.GetString("MNU_AddFolder", resourceCulture);
            }
        }
        
        public static string MNU_AddFolderDevice {
            get {
                return ResourceManager.GetString("MNU_AddFolderDevice", resourceCulture);
            }
        }
        
        public static string MNU_AddFolderPhoto {
            get {
                return ResourceManager.GetString("MNU_AddFolderPhoto", resourceCulture);
            }
        }
        
        public static string MNU_AddFolderStoryAlbum {
            get {
                return ResourceManager.GetString("MNU_AddFolderStoryAlbum", resourceCulture);
            }
        }
        
        public static string MNU_AddFolderToDeviceName {
            get {
                return ResourceManager.GetString("MNU_AddFolderToDeviceName", resourceCulture);
            }
        }
        
        public static string MNU_AddFolderVideo {
            get {
                return ResourceManager.GetString("MNU_AddFolderVideo", resourceCulture);
            }
        }
        
        public static string MNU_AddFromMyPC {
            get {
                return ResourceManager.GetString("MNU_AddFromMyPC", resourceCulture);
            }
        }
        
        public static string MNU_AddGroup {
            get {
                return ResourceManager.GetString("MNU_AddGroup", resourceCulture);
            }
        }
        
        public static string MNU_AddImage {
            get {
                return ResourceManager.GetString("MNU_AddImage", resourceCulture);
            }
        }
        
        public static string MNU_AddImageEdit {
            get {
                return ResourceManager.GetString("MNU_AddImageEdit", resourceCulture);
            }
        }
        
        public static string MNU_AddLyrics {
            get {
                return ResourceManager.GetString("MNU_AddLyrics", resourceCulture);
            }
        }
        
        public static string MNU_AddMusic {
            get {
                return ResourceManager.GetString("MNU_AddMusic", resourceCulture);
            }
        }
        
        public static string MNU_AddMusicFiles {
            get {
                return ResourceManager.GetString("MNU_AddMusicFiles", resourceCulture);
            }
        }
        
        public static string MNU_AddMusicFolder {
            get {
                return ResourceManager.GetString("MNU_AddMusicFolder", resourceCulture);
            }
        }
        
        public static string MNU_AddNewContact {
            get {
                return ResourceManager.GetString("MNU_AddNewContact", resourceCulture);
            }
        }
        
        public static string MNU_AddNewFolder {
            get {
                return ResourceManager.GetString("MNU_AddNewFolder", resourceCulture);
            }
        }
        
        public static string MNU_AddNewStreamingPlaylist {
            get {
                return ResourceManager.GetString("MNU_AddNewStreamingPlaylist", resourceCulture);
            }
        }
        
        public static string MNU_AddPcMusicPlaylist {
            get {
                return ResourceManager.GetString("MNU_AddPcMusicPlaylist", resourceCulture);
            }
        }
        
        public static string MNU_AddPhoto {
            get {
                return ResourceManager.GetString("MNU_AddPhoto", resourceCulture);
            }
        }
        
        public static string MNU_AddPhotoAlbum {
            get {
                return ResourceManager.GetString("MNU_AddPhotoAlbum", resourceCulture);
            }
        }
        
        public static string MNU_AddPodcast {
            get {
                return ResourceManager.GetString("MNU_AddPodcast", resourceCulture);
            }
        }
        
        public static string MNU_Address {
            get {
                return ResourceManager.GetString("MNU_Address", resourceCulture);
            }
        }
        
        public static string MNU_AddRingtone {
            get {
                return ResourceManager.GetString("MNU_AddRingtone", resourceCulture);
            }
        }
        
        public static string MNU_AddrLocality {
            get {
                return ResourceManager.GetString("MNU_AddrLocality", resourceCulture);
            }
        }
        
        public static string MNU_AddrPOBox {
            get {
                return ResourceManager.GetString("MNU_AddrPOBox", resourceCulture);
            }
        }
        
        public static string MNU_AddrPostalAddress {
            get {
                return ResourceManager.GetString("MNU_AddrPostalAddress", resourceCulture);
            }
        }
        
        public static string MNU_AddrRegion {
            get {
                return ResourceManager.GetString("MNU_AddrRegion", resourceCulture);
            }
        }
        
        public static string MNU_AddrState {
            get {
                return ResourceManager.GetString("MNU_AddrState", resourceCulture);
            }
        }
        
        public static string MNU_AddrStreet {
            get {
                return ResourceManager.GetString("MNU_AddrStreet", resourceCulture);
            }
        }
        
        public static string MNU_AddrZip {
            get {
                return ResourceManager.GetString("MNU_AddrZip", resourceCulture);
            }
        }
        
        public static string MNU_AddStoryAlbum {
            get {
                return ResourceManager.GetString("MNU_AddStoryAlbum", resourceCulture);
            }
        }
        
        public static string MNU_AddTag {
            get {
                return ResourceManager.GetString("MNU_AddTag", resourceCulture);
            }
        }
        
        public static string MNU_AddThumnailMusicPlaylist {
            get {
                return ResourceManager.GetString("MNU_AddThumnailMusicPlaylist", resourceCulture);
            }
        }
        
        public static string MNU_AddToMusicPlaylist {
            get {
                return ResourceManager.GetString("MNU_AddToMusicPlaylist", resourceCulture);
            }
        }
        
        public static string MNU_AddToStreami {
            get {
                return ResourceManager.GetString("MNU_AddToStreami", resourceCulture);
            }
        }
        
        public static string MNU_AddToStreamingPlaylist {
            get {
                return ResourceManager.GetString("MNU_AddToStreamingPlaylist", resourceCulture);
            }
        }
        
        public static string MNU_AddVideo {
            get {
                return ResourceManager.GetString("MNU_AddVideo", resourceCulture);
            }
        }
        
        public static string MNU_AddVideoPlaylist {
            get {
                return ResourceManager.GetString("MNU_AddVideoPlaylist", resourceCulture);
            }
        }
        
        public static string MNU_Alarm {
            get {
                return ResourceManager.GetString("MNU_Alarm", resourceCulture);
            }
        }
        
        public static string MNU_AlarmDayBefore {
            get {
                return ResourceManager.GetString("MNU_AlarmDayBefore", resourceCulture);
            }
        }
        
        public static string MNU_AlarmHourBefore {
            get {
                return ResourceManager.GetString("MNU_AlarmHourBefore", resourceCulture);
            }
        }
        
        public static string MNU_AlarmMinuteBefore {
            get {
                return ResourceManager.GetString("MNU_AlarmMinuteBefore", resourceCulture);
            }
        }
        
        public static string MNU_AlarmWeekBefore {
            get {
                return ResourceManager.GetString("MNU_AlarmWeekBefore", resourceCulture);
            }
        }
        
        public static string MNU_Album {
            get {
                return ResourceManager.GetString("MNU_Album", resourceCulture);
            }
        }
        
        public static string MNU_AlbumArt {
            get {
                return ResourceManager.GetString("MNU_AlbumArt", resourceCulture);
            }
        }
        
        public static string MNU_AlbumArtist {
            get {
                return ResourceManager.GetString("MNU_AlbumArtist", resourceCulture);
            }
        }
        
        public static string MNU_AlbumImage {
            get {
                return ResourceManager.GetString("MNU_AlbumImage", resourceCulture);
            }
        }
        
        public static string MNU_AlbumName {
            get {
                return ResourceManager.GetString("MNU_AlbumName", resourceCulture);
            }
        }
        
        public static string MNU_AlbumReview {
            get {
                return ResourceManager.GetString("MNU_AlbumReview", resourceCulture);
            }
        }
        
        public static string MNU_All {
            get {
                return ResourceManager.GetString("MNU_All", resourceCulture);
            }
        }
        
        public static string MNU_AllDay {
            get {
                return ResourceManager.GetString("MNU_AllDay", resourceCulture);
            }
        }
        
        public static string MNU_AllDisplay {
            get {
                return ResourceManager.GetString("MNU_AllDisplay", resourceCulture);
            }
        }
        
        public static string MNU_AllDownload {
            get {
                return ResourceManager.GetString("MNU_AllDownload", resourceCulture);
            }
        }
        
        public static string MNU_AllFiles {
            get {
                return ResourceManager.GetString("MNU_AllFiles", resourceCulture);
            }
        }
        
        public static string MNU_AllFiles2 {
            get {
                return ResourceManager.GetString("MNU_AllFiles2", resourceCulture);
            }
        }
        
        public static string MNU_AllMusicInLibrary {
            get {
                return ResourceManager.GetString("MNU_AllMusicInLibrary", resourceCulture);
            }
        }
        
        public static string MNU_AllowSaving {
            get {
                return ResourceManager.GetString("MNU_AllowSaving", resourceCulture);
            }
        }
        
        public static string MNU_AllPhotoInLibrary {
            get {
                return ResourceManager.GetString("MNU_AllPhotoInLibrary", resourceCulture);
            }
        }
        
        public static string MNU_AllPodcastInLibrary {
            get {
                return ResourceManager.GetString("MNU_AllPodcastInLibrary", resourceCulture);
            }
        }
        
        public static string MNU_AllSelectSave {
            get {
                return ResourceManager.GetString("MNU_AllSelectSave", resourceCulture);
            }
        }
        
        public static string MNU_AllShare {
            get {
                return ResourceManager.GetString("MNU_AllShare", resourceCulture);
            }
        }
        
        public static string MNU_AllSharePCSW {
            get {
                return ResourceManager.GetString("MNU_AllSharePCSW", resourceCulture);
            }
        }
        
        public static string MNU_AllShareShortcut {
            get {
                return ResourceManager.GetString("MNU_AllShareShortcut", resourceCulture);
            }
        }
        
        public static string MNU_AllSuportMediaType {
            get {
                return ResourceManager.GetString("MNU_AllSuportMediaType", resourceCulture);
            }
        }
        
        public static string MNU_AllTrackCount {
            get {
                return ResourceManager.GetString("MNU_AllTrackCount", resourceCulture);
            }
        }
        
        public static string MNU_AllVideoInLibrary {
            get {
                return ResourceManager.GetString("MNU_AllVideoInLibrary", resourceCulture);
            }
        }
        
        public static string MNU_Always {
            get {
                return ResourceManager.GetString("MNU_Always", resourceCulture);
            }
        }
        
        public static string MNU_AmounthAfter {
            get {
                return ResourceManager.GetString("MNU_AmounthAfter", resourceCulture);
            }
        }
        
        public static string MNU_Animal {
            get {
                return ResourceManager.GetString("MNU_Animal", resourceCulture);
            }
        }
        
        public static string MNU_Anniversary {
            get {
                return ResourceManager.GetString("MNU_Anniversary", resourceCulture);
            }
        }
        
        public static string MNU_Anylog {
            get {
                return ResourceManager.GetString("MNU_Anylog", resourceCulture);
            }
        }
        
        public static string MNU_Apple {
            get {
                return ResourceManager.GetString("MNU_Apple", resourceCulture);
            }
        }
        
        public static string MNU_ApplicationSelect {
            get {
                return ResourceManager.GetString("MNU_ApplicationSelect", resourceCulture);
            }
        }
        
        public static string MNU_Apply {
            get {
                return ResourceManager.GetString("MNU_Apply", resourceCulture);
            }
        }
        
        public static string MNU_ApplyAllDuplicateData {
            get {
                return ResourceManager.GetString("MNU_ApplyAllDuplicateData", resourceCulture);
            }
        }
        
        public static string MNU_ApplyTagstoall {
            get {
                return ResourceManager.GetString("MNU_ApplyTagstoall", resourceCulture);
            }
        }
        
        public static string MNU_ApplyToAll {
            get {
                return ResourceManager.GetString("MNU_ApplyToAll", resourceCulture);
            }
        }
        
        public static string MNU_ApplyToAllFiles {
            get {
                return ResourceManager.GetString("MNU_ApplyToAllFiles", resourceCulture);
            }
        }
        
        public static string MNU_Artist {
            get {
                return ResourceManager.GetString("MNU_Artist", resourceCulture);
            }
        }
        
        public static string MNU_AssignFilePath {
            get {
                return ResourceManager.GetString("MNU_AssignFilePath", resourceCulture);
            }
        }
        
        public static string MNU_AssignTagList {
            get {
                return ResourceManager.GetString("MNU_AssignTagList", resourceCulture);
            }
        }
        
        public static string MNU_AssingPath {
            get {
                return ResourceManager.GetString("MNU_AssingPath", resourceCulture);
            }
        }
        
        public static string MNU_Assistant {
            get {
                return ResourceManager.GetString("MNU_Assistant", resourceCulture);
            }
        }
        
        public static string MNU_AssistantName {
            get {
                return ResourceManager.GetString("MNU_AssistantName", resourceCulture);
            }
        }
        
        public static string MNU_AssistantTelephone {
            get {
                return ResourceManager.GetString("MNU_AssistantTelephone", resourceCulture);
            }
        }
        
        public static string MNU_Audio {
            get {
                return ResourceManager.GetString("MNU_Audio", resourceCulture);
            }
        }
        
        public static string MNU_AudioCD {
            get {
                return ResourceManager.GetString("MNU_AudioCD", resourceCulture);
            }
        }
        
        public static string MNU_AuthoringSaved {
            get {
                return ResourceManager.GetString("MNU_AuthoringSaved", resourceCulture);
            }
        }
        
        public static string MNU_AutoAddMediaFile {
            get {
                return ResourceManager.GetString("MNU_AutoAddMediaFile", resourceCulture);
            }
        }
        
        public static string MNU_AutoAdjust {
            get {
                return ResourceManager.GetString("MNU_AutoAdjust", resourceCulture);
            }
        }
        
        public static string MNU_AutoBackupSetting {
            get {
                return ResourceManager.GetString("MNU_AutoBackupSetting", resourceCulture);
            }
        }
        
        public static string MNU_AutoExportToDataPC {
            get {
                return ResourceManager.GetString("MNU_AutoExportToDataPC", resourceCulture);
            }
        }
        
        public static string MNU_AutoImportMediaFile {
            get {
                return ResourceManager.GetString("MNU_AutoImportMediaFile", resourceCulture);
            }
        }
        
        public static string MNU_AutoLaunching {
            get {
                return ResourceManager.GetString("MNU_AutoLaunching", resourceCulture);
            }
        }
        
        public static string MNU_AutoLyricsRegister {
            get {
                return ResourceManager.GetString("MNU_AutoLyricsRegister", resourceCulture);
            }
        }
        
        public static string MNU_AutoRow {
            get {
                return ResourceManager.GetString("MNU_AutoRow", resourceCulture);
            }
        }
        
        public static string MNU_AutoRun {
            get {
                return ResourceManager.GetString("MNU_AutoRun", resourceCulture);
            }
        }
        
        public static string MNU_AutoRunDeviceConnect {
            get {
                return ResourceManager.GetString("MNU_AutoRunDeviceConnect", resourceCulture);
            }
        }
        
        public static string MNU_AutoSave {
            get {
                return ResourceManager.GetString("MNU_AutoSave", resourceCulture);
            }
        }
        
        public static string MNU_AutoSetSearchedInfo {
            get {
                return ResourceManager.GetString("MNU_AutoSetSearchedInfo", resourceCulture);
            }
        }
        
        public static string MNU_AutoUnLock {
            get {
                return ResourceManager.GetString("MNU_AutoUnLock", resourceCulture);
            }
        }
        
        public static string MNU_Back {
            get {
                return ResourceManager.GetString("MNU_Back", resourceCulture);
            }
        }
        
        public static string MNU_BackedUPItem {
            get {
                return ResourceManager.GetString("MNU_BackedUPItem", resourceCulture);
            }
        }
        
        public static string MNU_Backup {
            get {
                return ResourceManager.GetString("MNU_Backup", resourceCulture);
            }
        }
        
        public static string MNU_BackupCancel {
            get {
                return ResourceManager.GetString("MNU_BackupCancel", resourceCulture);
            }
        }
        
        public static string MNU_BackupCancelCaption {
            get {
                return ResourceManager.GetString("MNU_BackupCancelCaption", resourceCulture);
            }
        }
        
        public static string MNU_BackUpCompletion {
            get {
                return ResourceManager.GetString("MNU_BackUpCompletion", resourceCulture);
            }
        }
        
        public static string MNU_BackupFail {
            get {
                return ResourceManager.GetString("MNU_BackupFail", resourceCulture);
            }
        }
        
        public static string MNU_BackupFile {
            get {
                return ResourceManager.GetString("MNU_BackupFile", resourceCulture);
            }
        }
        
        public static string MNU_BackupFileName {
            get {
                return ResourceManager.GetString("MNU_BackupFileName", resourceCulture);
            }
        }
        
        public static string MNU_BackupInfomation {
            get {
                return ResourceManager.GetString("MNU_BackupInfomation", resourceCulture);
            }
        }
        
        public static string MNU_BackUpItemSelect {
            get {
                return ResourceManager.GetString("MNU_BackUpItemSelect", resourceCulture);
            }
        }
        
        public static string MNU_BackupPath {
            get {
                return ResourceManager.GetString("MNU_BackupPath", resourceCulture);
            }
        }
        
        public static string MNU_BackupRestore {
            get {
                return ResourceManager.GetString("MNU_BackupRestore", resourceCulture);
            }
        }
        
        public static string MNU_BackupTitle {
            get {
                return ResourceManager.GetString("MNU_BackupTitle", resourceCulture);
            }
        }
        
        public static string MNU_BackupTryAgain {
            get {
                return ResourceManager.GetString("MNU_BackupTryAgain", resourceCulture);
            }
        }
        
        public static string MNU_BakcupFileDate {
            get {
                return ResourceManager.GetString("MNU_BakcupFileDate", resourceCulture);
            }
        }
        
        public static string MNU_BakcupFileDelete {
            get {
                return ResourceManager.GetString("MNU_BakcupFileDelete", resourceCulture);
            }
        }
        
        public static string MNU_BakcupFileSize {
            get {
                return ResourceManager.GetString("MNU_BakcupFileSize", resourceCulture);
            }
        }
        
        public static string MNU_BakcupSelectAll {
            get {
                return ResourceManager.GetString("MNU_BakcupSelectAll", resourceCulture);
            }
        }
        
        public static string MNU_BakcupStart {
            get {
                return ResourceManager.GetString("MNU_BakcupStart", resourceCulture);
            }
        }
        
        public static string MNU_BaseUpdate {
            get {
                return ResourceManager.GetString("MNU_BaseUpdate", resourceCulture);
            }
        }
        
        public static string MNU_BasicColor {
            get {
                return ResourceManager.GetString("MNU_BasicColor", resourceCulture);
            }
        }
        
        public static string MNU_BasicInfo {
            get {
                return ResourceManager.GetString("MNU_BasicInfo", resourceCulture);
            }
        }
        
        public static string MNU_Basis {
            get {
                return ResourceManager.GetString("MNU_Basis", resourceCulture);
            }
        }
        
        public static string MNU_BATTERYWARNING_TITLE {
            get {
                return ResourceManager.GetString("MNU_BATTERYWARNING_TITLE", resourceCulture);
            }
        }
        
        public static string MNU_BBS {
            get {
                return ResourceManager.GetString("MNU_BBS", resourceCulture);
            }
        }
        
        public static string MNU_Before {
            get {
                return ResourceManager.GetString("MNU_Before", resourceCulture);
            }
        }
        
        public static string MNU_Birthday {
            get {
                return ResourceManager.GetString("MNU_Birthday", resourceCulture);
            }
        }
        
        public static string MNU_BitRate {
            get {
                return ResourceManager.GetString("MNU_BitRate", resourceCulture);
            }
        }
        
        public static string MNU_BlackberryDataFile {
            get {
                return ResourceManager.GetString("MNU_BlackberryDataFile", resourceCulture);
            }
        }
        
        public static string MNU_BloodType {
            get {
                return ResourceManager.GetString("MNU_BloodType", resourceCulture);
            }
        }
        
        public static string MNU_BloodTypeA {
            get {
                return ResourceManager.GetString("MNU_BloodTypeA", resourceCulture);
            }
        }
        
        public static string MNU_BloodTypeAB {
            get {
                return ResourceManager.GetString("MNU_BloodTypeAB", resourceCulture);
            }
        }
        
        public static string MNU_BloodTypeB {
            get {
                return ResourceManager.GetString("MNU_BloodTypeB", resourceCulture);
            }
        }
        
        public static string MNU_BloodTypeNone {
            get {
                return ResourceManager.GetString("MNU_BloodTypeNone", resourceCulture);
            }
        }
        
        public static string MNU_BloodTypeO {
            get {
                return ResourceManager.GetString("MNU_BloodTypeO", resourceCulture);
            }
        }
        
        public static string MNU_Bluetooth {
            get {
                return ResourceManager.GetString("MNU_Bluetooth", resourceCulture);
            }
        }
        
        public static string MNU_BluetoothConnection {
            get {
                return ResourceManager.GetString("MNU_BluetoothConnection", resourceCulture);
            }
        }
        
        public static string MNU_BluetoothFunction {
            get {
                return ResourceManager.GetString("MNU_BluetoothFunction", resourceCulture);
            }
        }
        
        public static string MNU_BothKiesCastAndPC {
            get {
                return ResourceManager.GetString("MNU_BothKiesCastAndPC", resourceCulture);
            }
        }
        
        public static string MNU_BriefInfo {
            get {
                return ResourceManager.GetString("MNU_BriefInfo", resourceCulture);
            }
        }
        
        public static string MNU_Bright {
            get {
                return ResourceManager.GetString("MNU_Bright", resourceCulture);
            }
        }
        
        public static string MNU_Brother {
            get {
                return ResourceManager.GetString("MNU_Brother", resourceCulture);
            }
        }
        
        public static string MNU_BurnAudioCD {
            get {
                return ResourceManager.GetString("MNU_BurnAudioCD", resourceCulture);
            }
        }
        
        public static string MNU_BurnCD {
            get {
                return ResourceManager.GetString("MNU_BurnCD", resourceCulture);
            }
        }
        
        public static string MNU_BurnDataCD {
            get {
                return ResourceManager.GetString("MNU_BurnDataCD", resourceCulture);
            }
        }
        
        public static string MNU_Business {
            get {
                return ResourceManager.GetString("MNU_Business", resourceCulture);
            }
        }
        
        public static string MNU_Buy {
            get {
                return ResourceManager.GetString("MNU_Buy", resourceCulture);
            }
        }
        
        public static string MNU_Calendar {
            get {
                return ResourceManager.GetString("MNU_Calendar", resourceCulture);
            }
        }
        
        public static string MNU_Callback {
            get {
                return ResourceManager.GetString("MNU_Callback", resourceCulture);
            }
        }
        
        public static string MNU_CallLog {
            get {
                return ResourceManager.GetString("MNU_CallLog", resourceCulture);
            }
        }
        
        public static string MNU_CalType_ {
            get {
                return ResourceManager.GetString("MNU_CalType_", resourceCulture);
            }
        }
        
        public static string MNU_CalType_1 {
            get {
                return ResourceManager.GetString("MNU_CalType_1", resourceCulture);
            }
        }
        
        public static string MNU_CalType_2 {
            get {
                return ResourceManager.GetString("MNU_CalType_2", resourceCulture);
            }
        }
        
        public static string MNU_CalType_All {
            get {
                return ResourceManager.GetString("MNU_CalType_All", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Anniversary {
            get {
                return ResourceManager.GetString("MNU_CalType_Anniversary", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Appointment {
            get {
                return ResourceManager.GetString("MNU_CalType_Appointment", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Arcademy {
            get {
                return ResourceManager.GetString("MNU_CalType_Arcademy", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Bet {
            get {
                return ResourceManager.GetString("MNU_CalType_Bet", resourceCulture);
            }
        }
        
        public static string MNU_CalType_BigFamily {
            get {
                return ResourceManager.GetString("MNU_CalType_BigFamily", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Birthday {
            get {
                return ResourceManager.GetString("MNU_CalType_Birthday", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Circle {
            get {
                return ResourceManager.GetString("MNU_CalType_Circle", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Dinner {
            get {
                return ResourceManager.GetString("MNU_CalType_Dinner", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Driver {
            get {
                return ResourceManager.GetString("MNU_CalType_Driver", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Event {
            get {
                return ResourceManager.GetString("MNU_CalType_Event", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Habit {
            get {
                return ResourceManager.GetString("MNU_CalType_Habit", resourceCulture);
            }
        }
        
        public static string MNU_CalType_HairBeautyShop {
            get {
                return ResourceManager.GetString("MNU_CalType_HairBeautyShop", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Hobby {
            get {
                return ResourceManager.GetString("MNU_CalType_Hobby", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Holiday {
            get {
                return ResourceManager.GetString("MNU_CalType_Holiday", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Hospital {
            get {
                return ResourceManager.GetString("MNU_CalType_Hospital", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Important {
            get {
                return ResourceManager.GetString("MNU_CalType_Important", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Individual {
            get {
                return ResourceManager.GetString("MNU_CalType_Individual", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Mess {
            get {
                return ResourceManager.GetString("MNU_CalType_Mess", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Metting {
            get {
                return ResourceManager.GetString("MNU_CalType_Metting", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Other {
            get {
                return ResourceManager.GetString("MNU_CalType_Other", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Private {
            get {
                return ResourceManager.GetString("MNU_CalType_Private", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Scheduler {
            get {
                return ResourceManager.GetString("MNU_CalType_Scheduler", resourceCulture);
            }
        }
        
        public static string MNU_CalType_School {
            get {
                return ResourceManager.GetString("MNU_CalType_School", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Shopping {
            get {
                return ResourceManager.GetString("MNU_CalType_Shopping", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Song {
            get {
                return ResourceManager.GetString("MNU_CalType_Song", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Special {
            get {
                return ResourceManager.GetString("MNU_CalType_Special", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Sports {
            get {
                return ResourceManager.GetString("MNU_CalType_Sports", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Test {
            get {
                return ResourceManager.GetString("MNU_CalType_Test", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Travel {
            get {
                return ResourceManager.GetString("MNU_CalType_Travel", resourceCulture);
            }
        }
        
        public static string MNU_CalType_TraverlForWork {
            get {
                return ResourceManager.GetString("MNU_CalType_TraverlForWork", resourceCulture);
            }
        }
        
        public static string MNU_CalType_Wedding {
            get {
                return ResourceManager.GetString("MNU_CalType_Wedding", resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
