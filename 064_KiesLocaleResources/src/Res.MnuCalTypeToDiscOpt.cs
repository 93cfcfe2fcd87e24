namespace Kies.Locale.Resources {
    public partial class Res {
        
        public static string MNU_CalType_Work {
            get {
                return ResourceManager.GetString("MNU_CalType_Work", resourceCulture);
            }
        }
        
        public static string MNU_CameraModel {
            get {
                return ResourceManager.GetString("MNU_CameraModel", resourceCulture);
            }
        }
        
        public static string MNU_CamTel {
            get {
                return ResourceManager.GetString("MNU_CamTel", resourceCulture);
            }
        }
        
        public static string MNU_Cancel {
            get {
                return ResourceManager.GetString("MNU_Cancel", resourceCulture);
            }
        }
        
        public static string MNU_CancelAll {
            get {
                return ResourceManager.GetString("MNU_CancelAll", resourceCulture);
            }
        }
        
        public static string MNU_CancelBackup {
            get {
                return ResourceManager.GetString("MNU_CancelBackup", resourceCulture);
            }
        }
        
        public static string MNU_CancelImport {
            get {
                return ResourceManager.GetString("MNU_CancelImport", resourceCulture);
            }
        }
        
        public static string MNU_CancelRestore {
            get {
                return ResourceManager.GetString("MNU_CancelRestore", resourceCulture);
            }
        }
        
        public static string MNU_CancelTransmit {
            get {
                return ResourceManager.GetString("MNU_CancelTransmit", resourceCulture);
            }
        }
        
        public static string MNU_CancleGetAll {
            get {
                return ResourceManager.GetString("MNU_CancleGetAll", resourceCulture);
            }
        }
        
        public static string MNU_CannotTransport {
            get {
                return ResourceManager.GetString("MNU_CannotTransport", resourceCulture);
            }
        }
        
        public static string MNU_CapacityExceed {
            get {
                return ResourceManager.GetString("MNU_CapacityExceed", resourceCulture);
            }
        }
        
        public static string MNU_CaptureType {
            get {
                return ResourceManager.GetString("MNU_CaptureType", resourceCulture);
            }
        }
        
        public static string MNU_CarPhone {
            get {
                return ResourceManager.GetString("MNU_CarPhone", resourceCulture);
            }
        }
        
        public static string MNU_CellPhoneAccount {
            get {
                return ResourceManager.GetString("MNU_CellPhoneAccount", resourceCulture);
            }
        }
        
        public static string MNU_Change_Photo {
            get {
                return ResourceManager.GetString("MNU_Change_Photo", resourceCulture);
            }
        }
        
        public static string MNU_ChangeDeviceName {
            get {
                return ResourceManager.GetString("MNU_ChangeDeviceName", resourceCulture);
            }
        }
        
        public static string MNU_ChangeImage {
            get {
                return ResourceManager.GetString("MNU_ChangeImage", resourceCulture);
            }
        }
        
        public static string MNU_ChangeImage2 {
            get {
                return ResourceManager.GetString("MNU_ChangeImage2", resourceCulture);
            }
        }
        
        public static string MNU_ChangeSavePath {
            get {
                return ResourceManager.GetString("MNU_ChangeSavePath", resourceCulture);
            }
        }
        
        public static string MNU_ChangeSetup {
            get {
                return ResourceManager.GetString("MNU_ChangeSetup", resourceCulture);
            }
        }
        
        public static string MNU_ChangeTemplate {
            get {
                return ResourceManager.GetString("MNU_ChangeTemplate", resourceCulture);
            }
        }
        
        public static string MNU_Channel {
            get {
                return ResourceManager.GetString("MNU_Channel", resourceCulture);
            }
        }
        
        public static string MNU_ChannelAddress {
            get {
                return ResourceManager.GetString("MNU_ChannelAddress", resourceCulture);
            }
        }
        
        public static string MNU_ChannelList {
            get {
                return ResourceManager.GetString("MNU_ChannelList", resourceCulture);
            }
        }
        
        public static string MNU_CheckAlbumInfo {
            get {
                return ResourceManager.GetString("MNU_CheckAlbumInfo", resourceCulture);
            }
        }
        
        public static string MNU_CheckboxText {
            get {
                return ResourceManager.GetString("MNU_CheckboxText", resourceCulture);
            }
        }
        
        public static string MNU_CheckContentAll {
            get {
                return ResourceManager.GetString("MNU_CheckContentAll", resourceCulture);
            }
        }
        
        public static string MNU_CheckDuplicateContacts {
            get {
                return ResourceManager.GetString("MNU_CheckDuplicateContacts", resourceCulture);
            }
        }
        
        public static string MNU_Checklist {
            get {
                return ResourceManager.GetString("MNU_Checklist", resourceCulture);
            }
        }
        
        public static string MNU_CheckLyrics {
            get {
                return ResourceManager.GetString("MNU_CheckLyrics", resourceCulture);
            }
        }
        
        public static string MNU_CheckPassword {
            get {
                return ResourceManager.GetString("MNU_CheckPassword", resourceCulture);
            }
        }
        
        public static string MNU_CheckSupportedDevice {
            get {
                return ResourceManager.GetString("MNU_CheckSupportedDevice", resourceCulture);
            }
        }
        
        public static string MNU_CheckUpdate {
            get {
                return ResourceManager.GetString("MNU_CheckUpdate", resourceCulture);
            }
        }
        
        public static string MNU_Child {
            get {
                return ResourceManager.GetString("MNU_Child", resourceCulture);
            }
        }
        
        public static string MNU_Children {
            get {
                return ResourceManager.GetString("MNU_Children", resourceCulture);
            }
        }
        
        public static string MNU_Clips {
            get {
                return ResourceManager.GetString("MNU_Clips", resourceCulture);
            }
        }
        
        public static string MNU_ClockwiseRotation {
            get {
                return ResourceManager.GetString("MNU_ClockwiseRotation", resourceCulture);
            }
        }
        
        public static string MNU_CnacelGetAll {
            get {
                return ResourceManager.GetString("MNU_CnacelGetAll", resourceCulture);
            }
        }
        
        public static string MNU_CnacelSubscriber {
            get {
                return ResourceManager.GetString("MNU_CnacelSubscriber", resourceCulture);
            }
        }
        
        public static string MNU_CnacelSyncContacts {
            get {
                return ResourceManager.GetString("MNU_CnacelSyncContacts", resourceCulture);
            }
        }
        
        public static string MNU_CnacelSyncMemo {
            get {
                return ResourceManager.GetString("MNU_CnacelSyncMemo", resourceCulture);
            }
        }
        
        public static string MNU_CnacelSyncMusic {
            get {
                return ResourceManager.GetString("MNU_CnacelSyncMusic", resourceCulture);
            }
        }
        
        public static string MNU_CnacelSyncPhoto {
            get {
                return ResourceManager.GetString("MNU_CnacelSyncPhoto", resourceCulture);
            }
        }
        
        public static string MNU_CnacelSyncPodcast {
            get {
                return ResourceManager.GetString("MNU_CnacelSyncPodcast", resourceCulture);
            }
        }
        
        public static string MNU_CnacelSyncSchedule {
            get {
                return ResourceManager.GetString("MNU_CnacelSyncSchedule", resourceCulture);
            }
        }
        
        public static string MNU_CnacelSyncVideo {
            get {
                return ResourceManager.GetString("MNU_CnacelSyncVideo", resourceCulture);
            }
        }
        
        public static string MNU_CodecInstallationGuide {
            get {
                return ResourceManager.GetString("MNU_CodecInstallationGuide", resourceCulture);
            }
        }
        
        public static string MNU_CollageAlbum {
            get {
                return ResourceManager.GetString("MNU_CollageAlbum", resourceCulture);
            }
        }
        
        public static string MNU_ColorSpace {
            get {
                return ResourceManager.GetString("MNU_ColorSpace", resourceCulture);
            }
        }
        
        public static string MNU_Company {
            get {
                return ResourceManager.GetString("MNU_Company", resourceCulture);
            }
        }
        
        public static string MNU_Company1 {
            get {
                return ResourceManager.GetString("MNU_Company1", resourceCulture);
            }
        }
        
        public static string MNU_Complete {
            get {
                return ResourceManager.GetString("MNU_Complete", resourceCulture);
            }
        }
        
        public static string MNU_CompleteInput {
            get {
                return ResourceManager.GetString("MNU_CompleteInput", resourceCulture);
            }
        }
        
        public static string MNU_CompletionTransmit {
            get {
                return ResourceManager.GetString("MNU_CompletionTransmit", resourceCulture);
            }
        }
        
        public static string MNU_Composer {
            get {
                return ResourceManager.GetString("MNU_Composer", resourceCulture);
            }
        }
        
        public static string MNU_Condition {
            get {
                return ResourceManager.GetString("MNU_Condition", resourceCulture);
            }
        }
        
        public static string MNU_ConditionSetting {
            get {
                return ResourceManager.GetString("MNU_ConditionSetting", resourceCulture);
            }
        }
        
        public static string MNU_ConfigRippingOption {
            get {
                return ResourceManager.GetString("MNU_ConfigRippingOption", resourceCulture);
            }
        }
        
        public static string MNU_Confirm {
            get {
                return ResourceManager.GetString("MNU_Confirm", resourceCulture);
            }
        }
        
        public static string MNU_ConnectedDevice {
            get {
                return ResourceManager.GetString("MNU_ConnectedDevice", resourceCulture);
            }
        }
        
        public static string MNU_Connection {
            get {
                return ResourceManager.GetString("MNU_Connection", resourceCulture);
            }
        }
        
        public static string MNU_ConnectionGuide {
            get {
                return ResourceManager.GetString("MNU_ConnectionGuide", resourceCulture);
            }
        }
        
        public static string MNU_ConnectOption {
            get {
                return ResourceManager.GetString("MNU_ConnectOption", resourceCulture);
            }
        }
        
        public static string MNU_Contact {
            get {
                return ResourceManager.GetString("MNU_Contact", resourceCulture);
            }
        }
        
        public static string MNU_ContactDeviceTo {
            get {
                return ResourceManager.GetString("MNU_ContactDeviceTo", resourceCulture);
            }
        }
        
        public static string MNU_ContactOpen {
            get {
                return ResourceManager.GetString("MNU_ContactOpen", resourceCulture);
            }
        }
        
        public static string MNU_ContactsOverFlow {
            get {
                return ResourceManager.GetString("MNU_ContactsOverFlow", resourceCulture);
            }
        }
        
        public static string MNU_ContactsSync {
            get {
                return ResourceManager.GetString("MNU_ContactsSync", resourceCulture);
            }
        }
        
        public static string MNU_ContactSyncSettings {
            get {
                return ResourceManager.GetString("MNU_ContactSyncSettings", resourceCulture);
            }
        }
        
        public static string MNU_ContainsSubtitles {
            get {
                return ResourceManager.GetString("MNU_ContainsSubtitles", resourceCulture);
            }
        }
        
        public static string MNU_Contents {
            get {
                return ResourceManager.GetString("MNU_Contents", resourceCulture);
            }
        }
        
        public static string MNU_Continue {
            get {
                return ResourceManager.GetString("MNU_Continue", resourceCulture);
            }
        }
        
        public static string MNU_CONTINUE1 {
            get {
                return ResourceManager.GetString("MNU_CONTINUE1", resourceCulture);
            }
        }
        
        public static string MNU_ConversionDestinationFile {
            get {
                return ResourceManager.GetString("MNU_ConversionDestinationFile", resourceCulture);
            }
        }
        
        public static string MNU_Convert {
            get {
                return ResourceManager.GetString("MNU_Convert", resourceCulture);
            }
        }
        
        public static string MNU_ConvertAndProgress {
            get {
                return ResourceManager.GetString("MNU_ConvertAndProgress", resourceCulture);
            }
        }
        
        public static string MNU_ConvertToLightMode {
            get {
                return ResourceManager.GetString("MNU_ConvertToLightMode", resourceCulture);
            }
        }
        
        public static string MNU_ConvertToNormalMode {
            get {
                return ResourceManager.GetString("MNU_ConvertToNormalMode", resourceCulture);
            }
        }
        
        public static string MNU_Coordinate_Inital {
            get {
                return ResourceManager.GetString("MNU_Coordinate_Inital", resourceCulture);
            }
        }
        
        public static string MNU_Copy {
            get {
                return ResourceManager.GetString("MNU_Copy", resourceCulture);
            }
        }
        
        public static string MNU_CopyPodcast {
            get {
                return ResourceManager.GetString("MNU_CopyPodcast", resourceCulture);
            }
        }
        
        public static string MNU_CounterclockwiseRotation {
            get {
                return ResourceManager.GetString("MNU_CounterclockwiseRotation", resourceCulture);
            }
        }
        
        public static string MNU_Country {
            get {
                return ResourceManager.GetString("MNU_Country", resourceCulture);
            }
        }
        
        public static string MNU_CountryOrRegion {
            get {
                return ResourceManager.GetString("MNU_CountryOrRegion", resourceCulture);
            }
        }
        
        public static string MNU_CreateDate {
            get {
                return ResourceManager.GetString("MNU_CreateDate", resourceCulture);
            }
        }
        
        public static string MNU_CreationDate {
            get {
                return ResourceManager.GetString("MNU_CreationDate", resourceCulture);
            }
        }
        
        public static string MNU_Crome {
            get {
                return ResourceManager.GetString("MNU_Crome", resourceCulture);
            }
        }
        
        public static string MNU_CroppingPhoto {
            get {
                return ResourceManager.GetString("MNU_CroppingPhoto", resourceCulture);
            }
        }
        
        public static string MNU_CSVFile {
            get {
                return ResourceManager.GetString("MNU_CSVFile", resourceCulture);
            }
        }
        
        public static string MNU_CurrentBakcupFileDate {
            get {
                return ResourceManager.GetString("MNU_CurrentBakcupFileDate", resourceCulture);
            }
        }
        
        public static string MNU_CurrentBakcupFileSize {
            get {
                return ResourceManager.GetString("MNU_CurrentBakcupFileSize", resourceCulture);
            }
        }
        
        public static string MNU_CurrentVersion {
            get {
                return ResourceManager.GetString("MNU_CurrentVersion", resourceCulture);
            }
        }
        
        public static string MNU_Custom {
            get {
                return ResourceManager.GetString("MNU_Custom", resourceCulture);
            }
        }
        
        public static string MNU_CustomerID {
            get {
                return ResourceManager.GetString("MNU_CustomerID", resourceCulture);
            }
        }
        
        public static string MNU_CustomSetting {
            get {
                return ResourceManager.GetString("MNU_CustomSetting", resourceCulture);
            }
        }
        
        public static string MNU_Cut {
            get {
                return ResourceManager.GetString("MNU_Cut", resourceCulture);
            }
        }
        
        public static string MNU_Dash {
            get {
                return ResourceManager.GetString("MNU_Dash", resourceCulture);
            }
        }
        
        public static string MNU_DataBackUp {
            get {
                return ResourceManager.GetString("MNU_DataBackUp", resourceCulture);
            }
        }
        
        public static string MNU_DataBackUpSkip {
            get {
                return ResourceManager.GetString("MNU_DataBackUpSkip", resourceCulture);
            }
        }
        
        public static string MNU_Date {
            get {
                return ResourceManager.GetString("MNU_Date", resourceCulture);
            }
        }
        
        public static string MNU_Date1 {
            get {
                return ResourceManager.GetString("MNU_Date1", resourceCulture);
            }
        }
        
        public static string MNU_DateOfBirth {
            get {
                return ResourceManager.GetString("MNU_DateOfBirth", resourceCulture);
            }
        }
        
        public static string MNU_DateOfCreate {
            get {
                return ResourceManager.GetString("MNU_DateOfCreate", resourceCulture);
            }
        }
        
        public static string MNU_DateOfDeath {
            get {
                return ResourceManager.GetString("MNU_DateOfDeath", resourceCulture);
            }
        }
        
        public static string MNU_DateOfLastPlay {
            get {
                return ResourceManager.GetString("MNU_DateOfLastPlay", resourceCulture);
            }
        }
        
        public static string MNU_DateOfModify {
            get {
                return ResourceManager.GetString("MNU_DateOfModify", resourceCulture);
            }
        }
        
        public static string MNU_DatePhotographed {
            get {
                return ResourceManager.GetString("MNU_DatePhotographed", resourceCulture);
            }
        }
        
        public static string MNU_DateTakePicture {
            get {
                return ResourceManager.GetString("MNU_DateTakePicture", resourceCulture);
            }
        }
        
        public static string MNU_Daum {
            get {
                return ResourceManager.GetString("MNU_Daum", resourceCulture);
            }
        }
        
        public static string MNU_Day {
            get {
                return ResourceManager.GetString("MNU_Day", resourceCulture);
            }
        }
        
        public static string MNU_DDayString {
            get {
                return ResourceManager.GetString("MNU_DDayString", resourceCulture);
            }
        }
        
        public static string MNU_Defalut {
            get {
                return ResourceManager.GetString("MNU_Defalut", resourceCulture);
            }
        }
        
        public static string MNU_DefaultFolder {
            get {
                return ResourceManager.GetString("MNU_DefaultFolder", resourceCulture);
            }
        }
        
        public static string MNU_Delete {
            get {
                return ResourceManager.GetString("MNU_Delete", resourceCulture);
            }
        }
        
        public static string MNU_DeleteContacts {
            get {
                return ResourceManager.GetString("MNU_DeleteContacts", resourceCulture);
            }
        }
        
        public static string MNU_DeleteGroup {
            get {
                return ResourceManager.GetString("MNU_DeleteGroup", resourceCulture);
            }
        }
        
        public static string MNU_DeleteImage {
            get {
                return ResourceManager.GetString("MNU_DeleteImage", resourceCulture);
            }
        }
        
        public static string MNU_DeletePodcast {
            get {
                return ResourceManager.GetString("MNU_DeletePodcast", resourceCulture);
            }
        }
        
        public static string MNU_DeleteStoryAlbum {
            get {
                return ResourceManager.GetString("MNU_DeleteStoryAlbum", resourceCulture);
            }
        }
        
        public static string MNU_DeleteTag {
            get {
                return ResourceManager.GetString("MNU_DeleteTag", resourceCulture);
            }
        }
        
        public static string MNU_Department {
            get {
                return ResourceManager.GetString("MNU_Department", resourceCulture);
            }
        }
        
        public static string MNU_Description {
            get {
                return ResourceManager.GetString("MNU_Description", resourceCulture);
            }
        }
        
        public static string MNU_Deselect {
            get {
                return ResourceManager.GetString("MNU_Deselect", resourceCulture);
            }
        }
        
        public static string MNU_DeselectAll {
            get {
                return ResourceManager.GetString("MNU_DeselectAll", resourceCulture);
            }
        }
        
        public static string MNU_DeselectedPodcast {
            get {
                return ResourceManager.GetString("MNU_DeselectedPodcast", resourceCulture);
            }
        }
        
        public static string MNU_DetailChoice {
            get {
                return ResourceManager.GetString("MNU_DetailChoice", resourceCulture);
            }
        }
        
        public static string MNU_DetailHomepageName {
            get {
                return ResourceManager.GetString("MNU_DetailHomepageName", resourceCulture);
            }
        }
        
        public static string MNU_DetailInfo {
            get {
                return ResourceManager.GetString("MNU_DetailInfo", resourceCulture);
            }
        }
        
        public static string MNU_DetailPhoneName {
            get {
                return ResourceManager.GetString("MNU_DetailPhoneName", resourceCulture);
            }
        }
        
        public static string MNU_DetailsView {
            get {
                return ResourceManager.GetString("MNU_DetailsView", resourceCulture);
            }
        }
        
        public static string MNU_DetailWindowDay {
            get {
                return ResourceManager.GetString("MNU_DetailWindowDay", resourceCulture);
            }
        }
        
        public static string MNU_DetailWindowMinute {
            get {
                return ResourceManager.GetString("MNU_DetailWindowMinute", resourceCulture);
            }
        }
        
        public static string MNU_DetailWindowTarget {
            get {
                return ResourceManager.GetString("MNU_DetailWindowTarget", resourceCulture);
            }
        }
        
        public static string MNU_DetailWindowWeek {
            get {
                return ResourceManager.GetString("MNU_DetailWindowWeek", resourceCulture);
            }
        }
        
        public static string MNU_Device {
            get {
                return ResourceManager.GetString("MNU_Device", resourceCulture);
            }
        }
        
        public static string MNU_Device_DefaultAlbum {
            get {
                return ResourceManager.GetString("MNU_Device_DefaultAlbum", resourceCulture);
            }
        }
        
        public static string MNU_Device_DefaultFolder {
            get {
                return ResourceManager.GetString("MNU_Device_DefaultFolder", resourceCulture);
            }
        }
        
        public static string MNU_DeviceCrashSendOption {
            get {
                return ResourceManager.GetString("MNU_DeviceCrashSendOption", resourceCulture);
            }
        }
        
        public static string MNU_DeviceCreateMusicPlayList {
            get {
                return ResourceManager.GetString("MNU_DeviceCreateMusicPlayList", resourceCulture);
            }
        }
        
        public static string MNU_DeviceCreatePhotoAlbum {
            get {
                return ResourceManager.GetString("MNU_DeviceCreatePhotoAlbum", resourceCulture);
            }
        }
        
        public static string MNU_DeviceCreateVideoPlayList {
            get {
                return ResourceManager.GetString("MNU_DeviceCreateVideoPlayList", resourceCulture);
            }
        }
        
        public static string MNU_DeviceFirmwareUpgrade {
            get {
                return ResourceManager.GetString("MNU_DeviceFirmwareUpgrade", resourceCulture);
            }
        }
        
        public static string MNU_DeviceFolderSelect {
            get {
                return ResourceManager.GetString("MNU_DeviceFolderSelect", resourceCulture);
            }
        }
        
        public static string MNU_DeviceImportContacts {
            get {
                return ResourceManager.GetString("MNU_DeviceImportContacts", resourceCulture);
            }
        }
        
        public static string MNU_DeviceImportContactsCancel {
            get {
                return ResourceManager.GetString("MNU_DeviceImportContactsCancel", resourceCulture);
            }
        }
        
        public static string MNU_DeviceInfomation {
            get {
                return ResourceManager.GetString("MNU_DeviceInfomation", resourceCulture);
            }
        }
        
        public static string MNU_DeviceLogSendOption {
            get {
                return ResourceManager.GetString("MNU_DeviceLogSendOption", resourceCulture);
            }
        }
        
        public static string MNU_DeviceMemorySize {
            get {
                return ResourceManager.GetString("MNU_DeviceMemorySize", resourceCulture);
            }
        }
        
        public static string MNU_DeviceModelName {
            get {
                return ResourceManager.GetString("MNU_DeviceModelName", resourceCulture);
            }
        }
        
        public static string MNU_DeviceName {
            get {
                return ResourceManager.GetString("MNU_DeviceName", resourceCulture);
            }
        }
        
        public static string MNU_DeviceNameBackup {
            get {
                return ResourceManager.GetString("MNU_DeviceNameBackup", resourceCulture);
            }
        }
        
        public static string MNU_DeviceNameRecovery {
            get {
                return ResourceManager.GetString("MNU_DeviceNameRecovery", resourceCulture);
            }
        }
        
        public static string MNU_DevicePluginRefresh {
            get {
                return ResourceManager.GetString("MNU_DevicePluginRefresh", resourceCulture);
            }
        }
        
        public static string MNU_DeviceSetup {
            get {
                return ResourceManager.GetString("MNU_DeviceSetup", resourceCulture);
            }
        }
        
        public static string MNU_DeviceSpecificSettings {
            get {
                return ResourceManager.GetString("MNU_DeviceSpecificSettings", resourceCulture);
            }
        }
        
        public static string MNU_DevicesSelection {
            get {
                return ResourceManager.GetString("MNU_DevicesSelection", resourceCulture);
            }
        }
        
        public static string MNU_Diary {
            get {
                return ResourceManager.GetString("MNU_Diary", resourceCulture);
            }
        }
        
        public static string MNU_Different {
            get {
                return ResourceManager.GetString("MNU_Different", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Composer {
            get {
                return ResourceManager.GetString("MNU_Disc_Composer", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Info_Comment {
            get {
                return ResourceManager.GetString("MNU_Disc_Info_Comment", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Info_DiscNum {
            get {
                return ResourceManager.GetString("MNU_Disc_Info_DiscNum", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Info_Eequalizer {
            get {
                return ResourceManager.GetString("MNU_Disc_Info_Eequalizer", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Info_FilePlace {
            get {
                return ResourceManager.GetString("MNU_Disc_Info_FilePlace", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Info_Music {
            get {
                return ResourceManager.GetString("MNU_Disc_Info_Music", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Info_Music_Artist {
            get {
                return ResourceManager.GetString("MNU_Disc_Info_Music_Artist", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Info_MusicTitle {
            get {
                return ResourceManager.GetString("MNU_Disc_Info_MusicTitle", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Info_PlayTime {
            get {
                return ResourceManager.GetString("MNU_Disc_Info_PlayTime", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Info_Sum {
            get {
                return ResourceManager.GetString("MNU_Disc_Info_Sum", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Info_TrackNum {
            get {
                return ResourceManager.GetString("MNU_Disc_Info_TrackNum", resourceCulture);
            }
        }
        
        public static string MNU_DIsc_ListHeader_Playtime {
            get {
                return ResourceManager.GetString("MNU_DIsc_ListHeader_Playtime", resourceCulture);
            }
        }
        
        public static string MNU_Disc_ListHeader_Track {
            get {
                return ResourceManager.GetString("MNU_Disc_ListHeader_Track", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_Bitrate {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_Bitrate", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_DevisionSign {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_DevisionSign", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_Down_Move {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_Down_Move", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_FileName_Preview {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_FileName_Preview", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_None {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_None", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_Point {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_Point", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_Sapce {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_Sapce", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_SaveFileFormat {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_SaveFileFormat", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_SaveFileNameRule {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_SaveFileNameRule", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_SaveFilePlace {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_SaveFilePlace", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_SavePlace {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_SavePlace", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_UnderLine {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_UnderLine", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Opt_Up_Move {
            get {
                return ResourceManager.GetString("MNU_Disc_Opt_Up_Move", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Option {
            get {
                return ResourceManager.GetString("MNU_Disc_Option", resourceCulture);
            }
        }
        
        public static string MNU_Disc_Ripping {
            get {
                return ResourceManager.GetString("MNU_Disc_Ripping", resourceCulture);
            }
        }
        
        public static string MNU_DiscComposer {
            get {
                return ResourceManager.GetString("MNU_DiscComposer", resourceCulture);
            }
        }
        
        public static string MNU_DiscInfoComment {
            get {
                return ResourceManager.GetString("MNU_DiscInfoComment", resourceCulture);
            }
        }
        
        public static string MNU_DiscInfoDiscNum {
            get {
                return ResourceManager.GetString("MNU_DiscInfoDiscNum", resourceCulture);
            }
        }
        
        public static string MNU_DiscInfoEequalizer {
            get {
                return ResourceManager.GetString("MNU_DiscInfoEequalizer", resourceCulture);
            }
        }
        
        public static string MNU_DiscInfoFilePlace {
            get {
                return ResourceManager.GetString("MNU_DiscInfoFilePlace", resourceCulture);
            }
        }
        
        public static string MNU_DiscInfoMusic {
            get {
                return ResourceManager.GetString("MNU_DiscInfoMusic", resourceCulture);
            }
        }
        
        public static string MNU_DiscInfoMusicArtist {
            get {
                return ResourceManager.GetString("MNU_DiscInfoMusicArtist", resourceCulture);
            }
        }
        
        public static string MNU_DiscInfoMusicTitle {
            get {
                return ResourceManager.GetString("MNU_DiscInfoMusicTitle", resourceCulture);
            }
        }
        
        public static string MNU_DiscInfoPlayTime {
            get {
                return ResourceManager.GetString("MNU_DiscInfoPlayTime", resourceCulture);
            }
        }
        
        public static string MNU_DiscInfoSum {
            get {
                return ResourceManager.GetString("MNU_DiscInfoSum", resourceCulture);
            }
        }
        
        public static string MNU_DiscInfoTrackNum {
            get {
                return ResourceManager.GetString("MNU_DiscInfoTrackNum", resourceCulture);
            }
        }
        
        public static string MNU_DIscListHeaderPlaytime {
            get {
                return ResourceManager.GetString("MNU_DIscListHeaderPlaytime", resourceCulture);
            }
        }
        
        public static string MNU_DiscListHeaderTrack {
            get {
                return ResourceManager.GetString("MNU_DiscListHeaderTrack", resourceCulture);
            }
        }
        
        public static string MNU_DisconnectDevice {
            get {
                return ResourceManager.GetString("MNU_DisconnectDevice", resourceCulture);
            }
        }
        
        public static string MNU_DiscOptBitrate {
            get {
                return ResourceManager.GetString("MNU_DiscOptBitrate", resourceCulture);
            }
        }
        
        public static string MNU_DiscOptDevisionSign {
            get {
                return ResourceManager.GetString("MNU_DiscOptDevisionSign", resourceCulture);
            }
        }
        
        public static string MNU_DiscOptDownMove {
            get {
                return ResourceManager.GetString("MNU_DiscOptDownMove", resourceCulture);
            }
        }
        
        public static string MNU_DiscOptFileNamePreview {
            get {
                return ResourceManager.GetString("MNU_DiscOptFileNamePreview", resourceCulture);
            }
        }
        
        public static string MNU_DiscOption {
            get {
                return ResourceManager.GetString("MNU_DiscOption", resourceCulture);
            }
        }
        
        public static string MNU_DiscOptNone {
            get {
                return ResourceManager.GetString("MNU_DiscOptNone", resourceCulture);
            }
        }
        
        public static string MNU_DiscOptPoint {
            get {
                return ResourceManager.GetString("MNU_DiscOptPoint", resourceCulture);
            }
        }
        
        public static string MNU_DiscOptSapce {
            get {
                return ResourceManager.GetString("MNU_DiscOptSapce", resourceCulture);
            }
        }
        
        public static string MNU_DiscOptSaveFileFormat {
            get {
                return ResourceManager.GetString("MNU_DiscOptSaveFileFormat", resourceCulture);
            }
        }
        
        public static string MNU_DiscOptSaveFileNameRule {
            get {
                return ResourceManager.GetString("MNU_DiscOptSaveFileNameRule", resourceCulture);
            }
        }
        
        public static string MNU_DiscOptSaveFilePlace {
            get {
                return ResourceManager.GetString("MNU_DiscOptSaveFilePlace", resourceCulture);
            }
        }
    }
}
