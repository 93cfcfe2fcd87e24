namespace Kies.Locale.Resources {
    using System;
    
    
    public partial class Res {

		public static string MNU_HomeScreen {
            get {
                return ResourceManager.GetString("MNU_HomeScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ??? ??.
        /// </summary>
        public static string MNU_HomeScreenSetting {
            get {
                return ResourceManager.GetString("MNU_HomeScreenSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Horizontal blind.
        /// </summary>
        public static string MNU_HorizontalBlind {
            get {
                return ResourceManager.GetString("MNU_HorizontalBlind", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hour.
        /// </summary>
        public static string MNU_Hour {
            get {
                return ResourceManager.GetString("MNU_Hour", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The HTML files are not deleted from your device,but links to those files have been removed..
        /// </summary>
        public static string MNU_HTMLNotSupportImport {
            get {
                return ResourceManager.GetString("MNU_HTMLNotSupportImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Human.
        /// </summary>
        public static string MNU_Human {
            get {
                return ResourceManager.GetString("MNU_Human", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Icon.
        /// </summary>
        public static string MNU_Icon {
            get {
                return ResourceManager.GetString("MNU_Icon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ID.
        /// </summary>
        public static string MNU_ID {
            get {
                return ResourceManager.GetString("MNU_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image.
        /// </summary>
        public static string MNU_Image {
            get {
                return ResourceManager.GetString("MNU_Image", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Image File.
        /// </summary>
        public static string MNU_ImageFile {
            get {
                return ResourceManager.GetString("MNU_ImageFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string MNU_Import {
            get {
                return ResourceManager.GetString("MNU_Import", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported Data.
        /// </summary>
        public static string MNU_Import2 {
            get {
                return ResourceManager.GetString("MNU_Import2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Contacts.
        /// </summary>
        public static string MNU_ImportContacts {
            get {
                return ResourceManager.GetString("MNU_ImportContacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported data will be added to the &quot;My contents&quot;.
        /// </summary>
        public static string MNU_ImportConvertedDatatoLibrary {
            get {
                return ResourceManager.GetString("MNU_ImportConvertedDatatoLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Data at Once.
        /// </summary>
        public static string MNU_ImportDataAtOnce {
            get {
                return ResourceManager.GetString("MNU_ImportDataAtOnce", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Data from Third-party Devices.
        /// </summary>
        public static string MNU_ImportDataThirdpartyDevices {
            get {
                return ResourceManager.GetString("MNU_ImportDataThirdpartyDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Date.
        /// </summary>
        public static string MNU_ImportDate {
            get {
                return ResourceManager.GetString("MNU_ImportDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imports iTunes Playlists.
        /// </summary>
        public static string MNU_ImportITunesPlayList {
            get {
                return ResourceManager.GetString("MNU_ImportITunesPlayList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imports iTunes Podcast.
        /// </summary>
        public static string MNU_ImportITunesPodcast {
            get {
                return ResourceManager.GetString("MNU_ImportITunesPodcast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import multimedia data.
        /// </summary>
        public static string MNU_ImportMultimedia {
            get {
                return ResourceManager.GetString("MNU_ImportMultimedia", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inbox.
        /// </summary>
        public static string MNU_Inbox {
            get {
                return ResourceManager.GetString("MNU_Inbox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Include Work Info.
        /// </summary>
        public static string MNU_IncludeWork {
            get {
                return ResourceManager.GetString("MNU_IncludeWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inclusion.
        /// </summary>
        public static string MNU_Inclusion {
            get {
                return ResourceManager.GetString("MNU_Inclusion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information.
        /// </summary>
        public static string MNU_Information {
            get {
                return ResourceManager.GetString("MNU_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information Update.
        /// </summary>
        public static string MNU_InformationUpdate {
            get {
                return ResourceManager.GetString("MNU_InformationUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        public static string MNU_InitializeColumn {
            get {
                return ResourceManager.GetString("MNU_InitializeColumn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Memory (when both are inserted, save to memory).
        /// </summary>
        public static string MNU_InnerMemoryFirst {
            get {
                return ResourceManager.GetString("MNU_InnerMemoryFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device memory &amp; Storage.
        /// </summary>
        public static string MNU_InnerMemoryStorageFirst {
            get {
                return ResourceManager.GetString("MNU_InnerMemoryStorageFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In previous versions of files that have been backed up can be restored..
        /// </summary>
        public static string MNU_InPreviousVersionsOfFilesThatHaveBeenBackedUpCanBeRestored_ {
            get {
                return ResourceManager.GetString("MNU_InPreviousVersionsOfFilesThatHaveBeenBackedUpCanBeRestored.", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No more than %{0} letters.
        /// </summary>
        public static string MNU_InputMessage {
            get {
                return ResourceManager.GetString("MNU_InputMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Input to web page.
        /// </summary>
        public static string MNU_InputToWebContents {
            get {
                return ResourceManager.GetString("MNU_InputToWebContents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to In Scope.
        /// </summary>
        public static string MNU_InScope {
            get {
                return ResourceManager.GetString("MNU_InScope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Install Kies3.
        /// </summary>
        public static string MNU_InstallKies3 {
            get {
                return ResourceManager.GetString("MNU_InstallKies3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not found this program on your PC.
        ///Please Install it..
        /// </summary>
        public static string MNU_InstallNotice {
            get {
                return ResourceManager.GetString("MNU_InstallNotice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instant Messenger.
        /// </summary>
        public static string MNU_InstantMessenger {
            get {
                return ResourceManager.GetString("MNU_InstantMessenger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal.
        /// </summary>
        public static string MNU_Internal {
            get {
                return ResourceManager.GetString("MNU_Internal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Memory.
        /// </summary>
        public static string MNU_InternalMemory {
            get {
                return ResourceManager.GetString("MNU_InternalMemory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device memory folder.
        /// </summary>
        public static string MNU_InternalMemoryFolder {
            get {
                return ResourceManager.GetString("MNU_InternalMemoryFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internet Call.
        /// </summary>
        public static string MNU_InternetCall {
            get {
                return ResourceManager.GetString("MNU_InternetCall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internet Explorer.
        /// </summary>
        public static string MNU_InternetExplorer {
            get {
                return ResourceManager.GetString("MNU_InternetExplorer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internet Phone.
        /// </summary>
        public static string MNU_InternetPhone {
            get {
                return ResourceManager.GetString("MNU_InternetPhone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Introduction to your albums.
        /// </summary>
        public static string MNU_IntroduceAlbum {
            get {
                return ResourceManager.GetString("MNU_IntroduceAlbum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Introduction to your music artists.
        /// </summary>
        public static string MNU_IntroduceArtist {
            get {
                return ResourceManager.GetString("MNU_IntroduceArtist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISDN.
        /// </summary>
        public static string MNU_ISDN {
            get {
                return ResourceManager.GetString("MNU_ISDN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ISO.
        /// </summary>
        public static string MNU_ISO {
            get {
                return ResourceManager.GetString("MNU_ISO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Repeat.
        /// </summary>
        public static string MNU_Isrepeat {
            get {
                return ResourceManager.GetString("MNU_Isrepeat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Issued.
        /// </summary>
        public static string MNU_IssueAlbum {
            get {
                return ResourceManager.GetString("MNU_IssueAlbum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected Device.
        /// </summary>
        public static string MNU_IsSupportDevice {
            get {
                return ResourceManager.GetString("MNU_IsSupportDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to item.
        /// </summary>
        public static string MNU_Item {
            get {
                return ResourceManager.GetString("MNU_Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application.
        /// </summary>
        public static string MNU_ItemApplication {
            get {
                return ResourceManager.GetString("MNU_ItemApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apps Data.
        /// </summary>
        public static string MNU_ItemApplication2 {
            get {
                return ResourceManager.GetString("MNU_ItemApplication2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bookmarks.
        /// </summary>
        public static string MNU_ItemBookmark {
            get {
                return ResourceManager.GetString("MNU_ItemBookmark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Call Logs.
        /// </summary>
        public static string MNU_ItemCall {
            get {
                return ResourceManager.GetString("MNU_ItemCall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configuration.
        /// </summary>
        public static string MNU_ItemConfig {
            get {
                return ResourceManager.GetString("MNU_ItemConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MMS.
        /// </summary>
        public static string MNU_ItemMMS {
            get {
                return ResourceManager.GetString("MNU_ItemMMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item Name.
        /// </summary>
        public static string MNU_ItemName {
            get {
                return ResourceManager.GetString("MNU_ItemName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Navigation.
        /// </summary>
        public static string MNU_ItemNavigation {
            get {
                return ResourceManager.GetString("MNU_ItemNavigation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network Setting.
        /// </summary>
        public static string MNU_ItemNetwork {
            get {
                return ResourceManager.GetString("MNU_ItemNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone Registry.
        /// </summary>
        public static string MNU_ItemPhonebook {
            get {
                return ResourceManager.GetString("MNU_ItemPhonebook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to items.
        /// </summary>
        public static string MNU_ItemsCount {
            get {
                return ResourceManager.GetString("MNU_ItemsCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Items Excluded.
        /// </summary>
        public static string MNU_ItemsExcluded {
            get {
                return ResourceManager.GetString("MNU_ItemsExcluded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SMS.
        /// </summary>
        public static string MNU_ItemSMS {
            get {
                return ResourceManager.GetString("MNU_ItemSMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item to transfer.
        /// </summary>
        public static string MNU_ItemToTransfer {
            get {
                return ResourceManager.GetString("MNU_ItemToTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to iTunes.
        /// </summary>
        public static string MNU_iTunesContents {
            get {
                return ResourceManager.GetString("MNU_iTunesContents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kaixin.
        /// </summary>
        public static string MNU_Kaixin {
            get {
                return ResourceManager.GetString("MNU_Kaixin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kbps.
        /// </summary>
        public static string MNU_Kbps {
            get {
                return ResourceManager.GetString("MNU_Kbps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kies.
        /// </summary>
        public static string MNU_Kies {
            get {
                return ResourceManager.GetString("MNU_Kies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to Kies3 Download Page.
        /// </summary>
        public static string MNU_Kies3Download {
            get {
                return ResourceManager.GetString("MNU_Kies3Download", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Go to Kies Download Page.
        /// </summary>
        public static string MNU_KiesDownload {
            get {
                return ResourceManager.GetString("MNU_KiesDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kies Help.
        /// </summary>
        public static string MNU_KiesHelp {
            get {
                return ResourceManager.GetString("MNU_KiesHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kies Information.
        /// </summary>
        public static string MNU_KiesInfo {
            get {
                return ResourceManager.GetString("MNU_KiesInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check for Kies updates.
        /// </summary>
        public static string MNU_KiesUpdate {
            get {
                return ResourceManager.GetString("MNU_KiesUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Kies 3.0 User Guide.
        ///Kies 3.0 guide to using Kies to connect your mobile phone to your computer..
        /// </summary>
        public static string MNU_KiesVideoGuide {
            get {
                return ResourceManager.GetString("MNU_KiesVideoGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Landscape.
        /// </summary>
        public static string MNU_Landscape {
            get {
                return ResourceManager.GetString("MNU_Landscape", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language.
        /// </summary>
        public static string MNU_Language {
            get {
                return ResourceManager.GetString("MNU_Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Batch Import Date.
        /// </summary>
        public static string MNU_LastBatchImportDate {
            get {
                return ResourceManager.GetString("MNU_LastBatchImportDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Latest Version.
        /// </summary>
        public static string MNU_LastestVersion {
            get {
                return ResourceManager.GetString("MNU_LastestVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Import Date.
        /// </summary>
        public static string MNU_LastImportDate {
            get {
                return ResourceManager.GetString("MNU_LastImportDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string MNU_LastName {
            get {
                return ResourceManager.GetString("MNU_LastName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last Played.
        /// </summary>
        public static string MNU_LastPlayDate {
            get {
                return ResourceManager.GetString("MNU_LastPlayDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Latitude.
        /// </summary>
        public static string MNU_Latitude {
            get {
                return ResourceManager.GetString("MNU_Latitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lattice.
        /// </summary>
        public static string MNU_Lattice {
            get {
                return ResourceManager.GetString("MNU_Lattice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Layout.
        /// </summary>
        public static string MNU_Layout {
            get {
                return ResourceManager.GetString("MNU_Layout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Leap month.
        /// </summary>
        public static string MNU_LeapMonth {
            get {
                return ResourceManager.GetString("MNU_LeapMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left slide.
        /// </summary>
        public static string MNU_LeftSlide {
            get {
                return ResourceManager.GetString("MNU_LeftSlide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LG mate(s).
        /// </summary>
        public static string MNU_LGDataFile {
            get {
                return ResourceManager.GetString("MNU_LGDataFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Library.
        /// </summary>
        public static string MNU_Library {
            get {
                return ResourceManager.GetString("MNU_Library", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All files (*.*)|*.*.
        /// </summary>
        public static string MNU_LibraryExtensionAll {
            get {
                return ResourceManager.GetString("MNU_LibraryExtensionAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Life Times.
        /// </summary>
        public static string MNU_LifeTimes {
            get {
                return ResourceManager.GetString("MNU_LifeTimes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linkage Account.
        /// </summary>
        public static string MNU_LinkageAccount {
            get {
                return ResourceManager.GetString("MNU_LinkageAccount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List view.
        /// </summary>
        public static string MNU_ListView {
            get {
                return ResourceManager.GetString("MNU_ListView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lite Mode.
        /// </summary>
        public static string MNU_LiteMode {
            get {
                return ResourceManager.GetString("MNU_LiteMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All backup files (*.zip; *.vmg; *.json)|*.zip;*.vmg;*.json.
        /// </summary>
        public static string MNU_LoadDiary_AllFile {
            get {
                return ResourceManager.GetString("MNU_LoadDiary_AllFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diary backup file (*.zip)|*.zip.
        /// </summary>
        public static string MNU_LoadDiary_DiaryFile {
            get {
                return ResourceManager.GetString("MNU_LoadDiary_DiaryFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Person backup file (*.vmg; *.json)|*.vmg;*.json.
        /// </summary>
        public static string MNU_LoadDiary_NPCFile {
            get {
                return ResourceManager.GetString("MNU_LoadDiary_NPCFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading...
        /// </summary>
        public static string MNU_Loading {
            get {
                return ResourceManager.GetString("MNU_Loading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string MNU_Location {
            get {
                return ResourceManager.GetString("MNU_Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location info.
        /// </summary>
        public static string MNU_LocationInfo {
            get {
                return ResourceManager.GetString("MNU_LocationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location name.
        /// </summary>
        public static string MNU_LocationName {
            get {
                return ResourceManager.GetString("MNU_LocationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location service.
        /// </summary>
        public static string MNU_LocationService {
            get {
                return ResourceManager.GetString("MNU_LocationService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device Lock.
        /// </summary>
        public static string MNU_LockDevice {
            get {
                return ResourceManager.GetString("MNU_LockDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locked Messages.
        /// </summary>
        public static string MNU_LockedMessages {
            get {
                return ResourceManager.GetString("MNU_LockedMessages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Features for Completion.
        /// </summary>
        public static string MNU_LockFunction {
            get {
                return ResourceManager.GetString("MNU_LockFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lock screen.
        /// </summary>
        public static string MNU_LockScreen {
            get {
                return ResourceManager.GetString("MNU_LockScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Longitude.
        /// </summary>
        public static string MNU_Longitude {
            get {
                return ResourceManager.GetString("MNU_Longitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lossless quality.
        /// </summary>
        public static string MNU_Lossless {
            get {
                return ResourceManager.GetString("MNU_Lossless", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lotus Notes.
        /// </summary>
        public static string MNU_LotusNotes {
            get {
                return ResourceManager.GetString("MNU_LotusNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lowest sound quality.
        /// </summary>
        public static string MNU_LowestSoundQuality {
            get {
                return ResourceManager.GetString("MNU_LowestSoundQuality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lunar.
        /// </summary>
        public static string MNU_Lunar {
            get {
                return ResourceManager.GetString("MNU_Lunar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lyrics input.
        /// </summary>
        public static string MNU_LyricInput {
            get {
                return ResourceManager.GetString("MNU_LyricInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lyrics.
        /// </summary>
        public static string MNU_Lyrics {
            get {
                return ResourceManager.GetString("MNU_Lyrics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lyrics for playing songs.
        /// </summary>
        public static string MNU_LyricsPlaySong {
            get {
                return ResourceManager.GetString("MNU_LyricsPlaySong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Lyrics.
        /// </summary>
        public static string MNU_LyricsSearch {
            get {
                return ResourceManager.GetString("MNU_LyricsSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sync Contacts to Address Book.
        /// </summary>
        public static string MNU_MAC_SyncContactsToAddressBook {
            get {
                return ResourceManager.GetString("MNU_MAC_SyncContactsToAddressBook", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Address, Fax number, IP, URL, etc.
        /// </summary>
        public static string MNU_MainSupportFieldButton {
            get {
                return ResourceManager.GetString("MNU_MainSupportFieldButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hide the Buttons.
        /// </summary>
        public static string MNU_MainSupportFieldButtonHide {
            get {
                return ResourceManager.GetString("MNU_MainSupportFieldButtonHide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SmartPhone Phone Number.
        /// </summary>
        public static string MNU_MainTelNum {
            get {
                return ResourceManager.GetString("MNU_MainTelNum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Always show the main window.
        /// </summary>
        public static string MNU_MainWndAtTheTime {
            get {
                return ResourceManager.GetString("MNU_MainWndAtTheTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make Video.
        /// </summary>
        public static string MNU_MakeVideo {
            get {
                return ResourceManager.GetString("MNU_MakeVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manage Lyrics.
        /// </summary>
        public static string MNU_ManageLyrics {
            get {
                return ResourceManager.GetString("MNU_ManageLyrics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manager.
        /// </summary>
        public static string MNU_Manager {
            get {
                return ResourceManager.GetString("MNU_Manager", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manually Set Search Information.
        /// </summary>
        public static string MNU_ManualSetSearchedInfo {
            get {
                return ResourceManager.GetString("MNU_ManualSetSearchedInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to manufacturer.
        /// </summary>
        public static string MNU_Manufacturer {
            get {
                return ResourceManager.GetString("MNU_Manufacturer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Marking lyrics.
        /// </summary>
        public static string MNU_MarkLyrics {
            get {
                return ResourceManager.GetString("MNU_MarkLyrics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max aperture value.
        /// </summary>
        public static string MNU_MaxApertureValue {
            get {
                return ResourceManager.GetString("MNU_MaxApertureValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You will lose your saved rating of audio files on computer if synchronizing.
        ///Please cancel the synchronize functionality..
        /// </summary>
        public static string MNU_MDGToDeviceTransfer {
            get {
                return ResourceManager.GetString("MNU_MDGToDeviceTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Transferring the files of rating synchronizing information.
        ///Please wait a little..
        /// </summary>
        public static string MNU_MDGTransferStart {
            get {
                return ResourceManager.GetString("MNU_MDGTransferStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media.
        /// </summary>
        public static string MNU_Media {
            get {
                return ResourceManager.GetString("MNU_Media", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Media file automatically savings.
        /// </summary>
        public static string MNU_MediaFileAutoAdd {
            get {
                return ResourceManager.GetString("MNU_MediaFileAutoAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Megabyte.
        /// </summary>
        public static string MNU_MegaByte {
            get {
                return ResourceManager.GetString("MNU_MegaByte", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All files (*.*)|*.*.
        /// </summary>
        public static string MNU_MEM_ExtensionAll {
            get {
                return ResourceManager.GetString("MNU_MEM_ExtensionAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DIF files (*.dif)|*.dif.
        /// </summary>
        public static string MNU_MEM_ExtensionDif {
            get {
                return ResourceManager.GetString("MNU_MEM_ExtensionDif", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NMF files (*.nmf)|*.nmf.
        /// </summary>
        public static string MNU_MEM_ExtensionNmf {
            get {
                return ResourceManager.GetString("MNU_MEM_ExtensionNmf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SPM files (*.smm)|*.smm.
        /// </summary>
        public static string MNU_MEM_ExtensionSmm {
            get {
                return ResourceManager.GetString("MNU_MEM_ExtensionSmm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Member.
        /// </summary>
        public static string MNU_Member {
            get {
                return ResourceManager.GetString("MNU_Member", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phone Memo.
        /// </summary>
        public static string MNU_Memo {
            get {
                return ResourceManager.GetString("MNU_Memo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can synchronize the memo item newly connected to Kies on your phone..
        /// </summary>
        public static string MNU_MemoNotice {
            get {
                return ResourceManager.GetString("MNU_MemoNotice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes app on your phone cannot be used in C630..
        /// </summary>
        public static string MNU_MemoNotice1 {
            get {
                return ResourceManager.GetString("MNU_MemoNotice1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes group will be updated with other data after connection to your phone. But general notes cannot be moved to the notes group on your phone since they cannot be used in C6303 device.
        ///.
        /// </summary>
        public static string MNU_MemoNotice2 {
            get {
                return ResourceManager.GetString("MNU_MemoNotice2", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sync Memo Groups.
        /// </summary>
        public static string MNU_MemosGroupSync {
            get {
                return ResourceManager.GetString("MNU_MemosGroupSync", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge Duplicate.
        /// </summary>
        public static string MNU_MergeDuplicate {
            get {
                return ResourceManager.GetString("MNU_MergeDuplicate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message.
        /// </summary>
        public static string MNU_Message {
            get {
                return ResourceManager.GetString("MNU_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Messenger.
        /// </summary>
        public static string MNU_Messenger {
            get {
                return ResourceManager.GetString("MNU_Messenger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Middle name.
        /// </summary>
        public static string MNU_MiddleName {
            get {
                return ResourceManager.GetString("MNU_MiddleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mini Diary.
        /// </summary>
        public static string MNU_MINIDIARY {
            get {
                return ResourceManager.GetString("MNU_MINIDIARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mission.
        /// </summary>
        public static string MNU_Mission {
            get {
                return ResourceManager.GetString("MNU_Mission", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mobile.
        /// </summary>
        public static string MNU_Mobile {
            get {
                return ResourceManager.GetString("MNU_Mobile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mobile2.
        /// </summary>
        public static string MNU_Mobile1 {
            get {
                return ResourceManager.GetString("MNU_Mobile1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mode change.
        /// </summary>
        public static string MNU_ModeChange {
            get {
                return ResourceManager.GetString("MNU_ModeChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model Name.
        /// </summary>
        public static string MNU_ModelName {
            get {
                return ResourceManager.GetString("MNU_ModelName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modem.
        /// </summary>
        public static string MNU_Modem {
            get {
                return ResourceManager.GetString("MNU_Modem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify.
        /// </summary>
        public static string MNU_Modify {
            get {
                return ResourceManager.GetString("MNU_Modify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit lyrics.
        /// </summary>
        public static string MNU_ModifyLyrics {
            get {
                return ResourceManager.GetString("MNU_ModifyLyrics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify name.
        /// </summary>
        public static string MNU_ModifyName {
            get {
                return ResourceManager.GetString("MNU_ModifyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Monday.
        /// </summary>
        public static string MNU_Monday {
            get {
                return ResourceManager.GetString("MNU_Monday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Month.
        /// </summary>
        public static string MNU_Month {
            get {
                return ResourceManager.GetString("MNU_Month", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Month.
        /// </summary>
        public static string MNU_Month1 {
            get {
                return ResourceManager.GetString("MNU_Month1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mood.
        /// </summary>
        public static string MNU_Mood {
            get {
                return ResourceManager.GetString("MNU_Mood", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More.
        /// </summary>
        public static string MNU_More {
            get {
                return ResourceManager.GetString("MNU_More", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More bigger.
        /// </summary>
        public static string MNU_MoreBigger {
            get {
                return ResourceManager.GetString("MNU_MoreBigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More view.
        /// </summary>
        public static string MNU_MoreLess {
            get {
                return ResourceManager.GetString("MNU_MoreLess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mosaic.
        /// </summary>
        public static string MNU_Mosaic {
            get {
                return ResourceManager.GetString("MNU_Mosaic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Highest played songs.
        /// </summary>
        public static string MNU_MostlyPlayed {
            get {
                return ResourceManager.GetString("MNU_MostlyPlayed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mother.
        /// </summary>
        public static string MNU_Mother {
            get {
                return ResourceManager.GetString("MNU_Mother", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move.
        /// </summary>
        public static string MNU_Move {
            get {
                return ResourceManager.GetString("MNU_Move", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move group.
        /// </summary>
        public static string MNU_MoveGroup {
            get {
                return ResourceManager.GetString("MNU_MoveGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Next move.
        /// </summary>
        public static string MNU_MoveNext {
            get {
                return ResourceManager.GetString("MNU_MoveNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Previous move.
        /// </summary>
        public static string MNU_MovePrev {
            get {
                return ResourceManager.GetString("MNU_MovePrev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move to the device.
        /// </summary>
        public static string MNU_MoveToDevice {
            get {
                return ResourceManager.GetString("MNU_MoveToDevice", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move to playing music.
        /// </summary>
        public static string MNU_MoveToPlayingMusic {
            get {
                return ResourceManager.GetString("MNU_MoveToPlayingMusic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move to playing podcast.
        /// </summary>
        public static string MNU_MoveToPlayingPodcast {
            get {
                return ResourceManager.GetString("MNU_MoveToPlayingPodcast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move to playing video.
        /// </summary>
        public static string MNU_MoveToPlayingVideo {
            get {
                return ResourceManager.GetString("MNU_MoveToPlayingVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Movie conversion.
        /// </summary>
        public static string MNU_MovieConverting {
            get {
                return ResourceManager.GetString("MNU_MovieConverting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only 600 people can be saved per one group..
        /// </summary>
        public static string MNU_MultiGroupLimitCount {
            get {
                return ResourceManager.GetString("MNU_MultiGroupLimitCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The person cannot be forged, and it is impossil to convert because the group allocated is more than 13..
        /// </summary>
        public static string MNU_MultiGroupLimitOver {
            get {
                return ResourceManager.GetString("MNU_MultiGroupLimitOver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multimedia.
        /// </summary>
        public static string MNU_Multimedia {
            get {
                return ResourceManager.GetString("MNU_Multimedia", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The multimedia data will be changed to be fitted with the device..
        /// </summary>
        public static string MNU_MultimediaDataConversion {
            get {
                return ResourceManager.GetString("MNU_MultimediaDataConversion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The multimedia data will be saved excluding the damaged files..
        /// </summary>
        public static string MNU_MultimediaDataNotIncludeConversion {
            get {
                return ResourceManager.GetString("MNU_MultimediaDataNotIncludeConversion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multimedia data saving option.
        /// </summary>
        public static string MNU_MultimediaSaveOption {
            get {
                return ResourceManager.GetString("MNU_MultimediaSaveOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Music.
        /// </summary>
        public static string MNU_Music {
            get {
                return ResourceManager.GetString("MNU_Music", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Music.
        /// </summary>
        public static string MNU_Music1 {
            get {
                return ResourceManager.GetString("MNU_Music1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Music Contents Info.
        /// </summary>
        public static string MNU_MusicContentsInfo {
            get {
                return ResourceManager.GetString("MNU_MusicContentsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Music Folder.
        /// </summary>
        public static string MNU_MusicFolder {
            get {
                return ResourceManager.GetString("MNU_MusicFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The entire album with out music stores.
        /// </summary>
        public static string MNU_MusicInAlbum {
            get {
                return ResourceManager.GetString("MNU_MusicInAlbum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Music information.
        /// </summary>
        public static string MNU_MusicInfo {
            get {
                return ResourceManager.GetString("MNU_MusicInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Music Info.
        /// </summary>
        public static string MNU_MusicInformation {
            get {
                return ResourceManager.GetString("MNU_MusicInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Music Playlist Name.
        /// </summary>
        public static string MNU_MusicPlaylistName {
            get {
                return ResourceManager.GetString("MNU_MusicPlaylistName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Music Store.
        /// </summary>
        public static string MNU_MusicStore {
            get {
                return ResourceManager.GetString("MNU_MusicStore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retry.
        /// </summary>
        public static string MNU_MusicStoreRetry {
            get {
                return ResourceManager.GetString("MNU_MusicStoreRetry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Music name.
        /// </summary>
        public static string MNU_MusicTitle {
            get {
                return ResourceManager.GetString("MNU_MusicTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Music Title.
        /// </summary>
        public static string MNU_MusicTitleName {
            get {
                return ResourceManager.GetString("MNU_MusicTitleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Computer.
        /// </summary>
        public static string MNU_MyComputer {
            get {
                return ResourceManager.GetString("MNU_MyComputer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Diary.
        /// </summary>
        public static string MNU_MyDiary {
            get {
                return ResourceManager.GetString("MNU_MyDiary", resourceCulture);
            }
        }

        public static string MNU_MyDiary1 {
            get {
                return ResourceManager.GetString("MNU_MyDiary1", resourceCulture);
            }
        }

        public static string MNU_MyDiary2 {
            get {
                return ResourceManager.GetString("MNU_MyDiary2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Documents.
        /// </summary>
        public static string MNU_MyDocuments {
            get {
                return ResourceManager.GetString("MNU_MyDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Folder.
        /// </summary>
        public static string MNU_MyFolder {
            get {
                return ResourceManager.GetString("MNU_MyFolder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multimedia/Video/Music.
        /// </summary>
        public static string MNU_MYFREE_TITLE {
            get {
                return ResourceManager.GetString("MNU_MYFREE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Ringtones.
        /// </summary>
        public static string MNU_MyRingtones {
            get {
                return ResourceManager.GetString("MNU_MyRingtones", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to My Space.
        /// </summary>
        public static string MNU_MySpace {
            get {
                return ResourceManager.GetString("MNU_MySpace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Albums.
        /// </summary>
        public static string MNU_NAlbums {
            get {
                return ResourceManager.GetString("MNU_NAlbums", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Namecard Sorting.
        /// </summary>
        public static string MNU_NamecardSort {
            get {
                return ResourceManager.GetString("MNU_NamecardSort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name of file.
        /// </summary>
        public static string MNU_NameOfFile {
            get {
                return ResourceManager.GetString("MNU_NameOfFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name prefix.
        /// </summary>
        public static string MNU_NamePrefix {
            get {
                return ResourceManager.GetString("MNU_NamePrefix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string MNU_NameSuffix {
            get {
                return ResourceManager.GetString("MNU_NameSuffix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name suffix.
        /// </summary>
        public static string MNU_NameSuffix1 {
            get {
                return ResourceManager.GetString("MNU_NameSuffix1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Naver.
        /// </summary>
        public static string MNU_Naver {
            get {
                return ResourceManager.GetString("MNU_Naver", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Navigation.
        /// </summary>
        public static string MNU_Navigation {
            get {
                return ResourceManager.GetString("MNU_Navigation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected contacts group is not possible due to be not modified.
        ///
        ///Please select specific group..
        /// </summary>
        public static string MNU_NeedToModifyContacts {
            get {
                return ResourceManager.GetString("MNU_NeedToModifyContacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please choose person or group to rename..
        /// </summary>
        public static string MNU_NeedToSelectContacts {
            get {
                return ResourceManager.GetString("MNU_NeedToSelectContacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to -.
        /// </summary>
        public static string MNU_NegativeItem {
            get {
                return ResourceManager.GetString("MNU_NegativeItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Neighbor.
        /// </summary>
        public static string MNU_Neighbor {
            get {
                return ResourceManager.GetString("MNU_Neighbor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Network bookmark and setting.
        /// </summary>
        public static string MNU_NetworkSettingAndBookMark {
            get {
                return ResourceManager.GetString("MNU_NetworkSettingAndBookMark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New people contacts list.
        /// </summary>
        public static string MNU_NewContacts {
            get {
                return ResourceManager.GetString("MNU_NewContacts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}newly arrived episode of update.
        /// </summary>
        public static string MNU_NewEpisodNum {
            get {
                return ResourceManager.GetString("MNU_NewEpisodNum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}newly arrived episode of {1} update.
        /// </summary>
        public static string MNU_NewEpisodNum_Multi {
            get {
                return ResourceManager.GetString("MNU_NewEpisodNum_Multi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create New Mood Playlist.
        /// </summary>
        public static string MNU_NewMoodPlaylist {
            get {
                return ResourceManager.GetString("MNU_NewMoodPlaylist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Music Playlist.
        /// </summary>
        public static string MNU_NewMusicPlaylist {
            get {
                return ResourceManager.GetString("MNU_NewMusicPlaylist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Playlist on PC.
        /// </summary>
        public static string MNU_NewMusicPlaylistOnPC {
            get {
                return ResourceManager.GetString("MNU_NewMusicPlaylistOnPC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Smart Playlist on PC.
        /// </summary>
        public static string MNU_NewMusicSmartPlaylistOnPC {
            get {
                return ResourceManager.GetString("MNU_NewMusicSmartPlaylistOnPC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Photo Album.
        /// </summary>
        public static string MNU_NewPhotoAlbum {
            get {
                return ResourceManager.GetString("MNU_NewPhotoAlbum", resourceCulture);
            }
        }
    }
}
