namespace Kies.Locale.Resources {
    /// <summary>
    ///   Class for resource management.
    /// </summary>
    public partial class Res {

        public static string MNU_Telephone {
            get {
                return ResourceManager.GetString("MNU_Telephone", resourceCulture);
            }
        }

        public static string MNU_TelephoneNumber {
            get {
                return ResourceManager.GetString("MNU_TelephoneNumber", resourceCulture);
            }
        }

        public static string MNU_TemplateByGrid {
            get {
                return ResourceManager.GetString("MNU_TemplateByGrid", resourceCulture);
            }
        }

        public static string MNU_TemplateByRandom {
            get {
                return ResourceManager.GetString("MNU_TemplateByRandom", resourceCulture);
            }
        }

        public static string MNU_TheDateOfIssue {
            get {
                return ResourceManager.GetString("MNU_TheDateOfIssue", resourceCulture);
            }
        }

        public static string MNU_Theme {
            get {
                return ResourceManager.GetString("MNU_Theme", resourceCulture);
            }
        }

        public static string MNU_ThreeDayAfter {
            get {
                return ResourceManager.GetString("MNU_ThreeDayAfter", resourceCulture);
            }
        }

        public static string MNU_ThumbnailSort {
            get {
                return ResourceManager.GetString("MNU_ThumbnailSort", resourceCulture);
            }
        }

        public static string MNU_ThumbnailView {
            get {
                return ResourceManager.GetString("MNU_ThumbnailView", resourceCulture);
            }
        }

        public static string MNU_Thursday {
            get {
                return ResourceManager.GetString("MNU_Thursday", resourceCulture);
            }
        }

        public static string MNU_Time {
            get {
                return ResourceManager.GetString("MNU_Time", resourceCulture);
            }
        }

        public static string MNU_TimeTable {
            get {
                return ResourceManager.GetString("MNU_TimeTable", resourceCulture);
            }
        }

        public static string MNU_Title {
            get {
                return ResourceManager.GetString("MNU_Title", resourceCulture);
            }
        }

        public static string MNU_TitleName {
            get {
                return ResourceManager.GetString("MNU_TitleName", resourceCulture);
            }
        }

        public static string MNU_ToDo {
            get {
                return ResourceManager.GetString("MNU_ToDo", resourceCulture);
            }
        }

        public static string MNU_TodoContidential {
            get {
                return ResourceManager.GetString("MNU_TodoContidential", resourceCulture);
            }
        }

        public static string MNU_TodosGroupSync {
            get {
                return ResourceManager.GetString("MNU_TodosGroupSync", resourceCulture);
            }
        }

        public static string MNU_TodoString {
            get {
                return ResourceManager.GetString("MNU_TodoString", resourceCulture);
            }
        }

        public static string MNU_Tool {
            get {
                return ResourceManager.GetString("MNU_Tool", resourceCulture);
            }
        }

        public static string MNU_TotalCount {
            get {
                return ResourceManager.GetString("MNU_TotalCount", resourceCulture);
            }
        }

        public static string MNU_TotalMemory {
            get {
                return ResourceManager.GetString("MNU_TotalMemory", resourceCulture);
            }
        }

        public static string MNU_TotalPlaytime {
            get {
                return ResourceManager.GetString("MNU_TotalPlaytime", resourceCulture);
            }
        }

        public static string MNU_ToWeb {
            get {
                return ResourceManager.GetString("MNU_ToWeb", resourceCulture);
            }
        }

        public static string MNU_ToWebID {
            get {
                return ResourceManager.GetString("MNU_ToWebID", resourceCulture);
            }
        }

        public static string MNU_ToWebLogin {
            get {
                return ResourceManager.GetString("MNU_ToWebLogin", resourceCulture);
            }
        }

        public static string MNU_ToWebLogout {
            get {
                return ResourceManager.GetString("MNU_ToWebLogout", resourceCulture);
            }
        }

        public static string MNU_ToWebMembership {
            get {
                return ResourceManager.GetString("MNU_ToWebMembership", resourceCulture);
            }
        }

        public static string MNU_ToWebOption {
            get {
                return ResourceManager.GetString("MNU_ToWebOption", resourceCulture);
            }
        }

        public static string MNU_ToWebPassWord {
            get {
                return ResourceManager.GetString("MNU_ToWebPassWord", resourceCulture);
            }
        }

        public static string MNU_ToWebProgress {
            get {
                return ResourceManager.GetString("MNU_ToWebProgress", resourceCulture);
            }
        }

        public static string MNU_Track {
            get {
                return ResourceManager.GetString("MNU_Track", resourceCulture);
            }
        }

        public static string MNU_TrackNo {
            get {
                return ResourceManager.GetString("MNU_TrackNo", resourceCulture);
            }
        }

        public static string MNU_Transfer {
            get {
                return ResourceManager.GetString("MNU_Transfer", resourceCulture);
            }
        }

        public static string MNU_TransferAnotherDevice {
            get {
                return ResourceManager.GetString("MNU_TransferAnotherDevice", resourceCulture);
            }
        }

        public static string MNU_TransferContactsToOtherDevice {
            get {
                return ResourceManager.GetString("MNU_TransferContactsToOtherDevice", resourceCulture);
            }
        }

        public static string MNU_TransferDevice {
            get {
                return ResourceManager.GetString("MNU_TransferDevice", resourceCulture);
            }
        }

        public static string MNU_TransferFormat {
            get {
                return ResourceManager.GetString("MNU_TransferFormat", resourceCulture);
            }
        }

        public static string MNU_TransferMDG {
            get {
                return ResourceManager.GetString("MNU_TransferMDG", resourceCulture);
            }
        }

        public static string MNU_TransferNotSupportedExceptItems {
            get {
                return ResourceManager.GetString("MNU_TransferNotSupportedExceptItems", resourceCulture);
            }
        }

        public static string MNU_TransferPhoto {
            get {
                return ResourceManager.GetString("MNU_TransferPhoto", resourceCulture);
            }
        }

        public static string MNU_TransferToDest {
            get {
                return ResourceManager.GetString("MNU_TransferToDest", resourceCulture);
            }
        }

        public static string MNU_TransferToOtherDevice {
            get {
                return ResourceManager.GetString("MNU_TransferToOtherDevice", resourceCulture);
            }
        }

        public static string MNU_TransformEffect {
            get {
                return ResourceManager.GetString("MNU_TransformEffect", resourceCulture);
            }
        }

        public static string MNU_TransmitBackUpData {
            get {
                return ResourceManager.GetString("MNU_TransmitBackUpData", resourceCulture);
            }
        }

        public static string MNU_TransmitData {
            get {
                return ResourceManager.GetString("MNU_TransmitData", resourceCulture);
            }
        }

        public static string MNU_TransmitDataFileSelect {
            get {
                return ResourceManager.GetString("MNU_TransmitDataFileSelect", resourceCulture);
            }
        }

        public static string MNU_TransmitFileSelect {
            get {
                return ResourceManager.GetString("MNU_TransmitFileSelect", resourceCulture);
            }
        }

        public static string MNU_TransmitItemSelect {
            get {
                return ResourceManager.GetString("MNU_TransmitItemSelect", resourceCulture);
            }
        }

        public static string MNU_TransmitStart {
            get {
                return ResourceManager.GetString("MNU_TransmitStart", resourceCulture);
            }
        }

        public static string MNU_TransmitTarget {
            get {
                return ResourceManager.GetString("MNU_TransmitTarget", resourceCulture);
            }
        }

        public static string MNU_Tuesday {
            get {
                return ResourceManager.GetString("MNU_Tuesday", resourceCulture);
            }
        }

        public static string MNU_TuneArtist {
            get {
                return ResourceManager.GetString("MNU_TuneArtist", resourceCulture);
            }
        }

        public static string MNU_TwoPhoneMode {
            get {
                return ResourceManager.GetString("MNU_TwoPhoneMode", resourceCulture);
            }
        }

        public static string MNU_Type {
            get {
                return ResourceManager.GetString("MNU_Type", resourceCulture);
            }
        }

        public static string MNU_UnderBar {
            get {
                return ResourceManager.GetString("MNU_UnderBar", resourceCulture);
            }
        }

        public static string MNU_UnDone {
            get {
                return ResourceManager.GetString("MNU_UnDone", resourceCulture);
            }
        }

        public static string MNU_Unknown {
            get {
                return ResourceManager.GetString("MNU_Unknown", resourceCulture);
            }
        }

        public static string MNU_UnknownInfo {
            get {
                return ResourceManager.GetString("MNU_UnknownInfo", resourceCulture);
            }
        }

        public static string MNU_Unlock {
            get {
                return ResourceManager.GetString("MNU_Unlock", resourceCulture);
            }
        }

        public static string MNU_Unset {
            get {
                return ResourceManager.GetString("MNU_Unset", resourceCulture);
            }
        }

        public static string MNU_UnstableComplete {
            get {
                return ResourceManager.GetString("MNU_UnstableComplete", resourceCulture);
            }
        }

        public static string MNU_UnstableRestore {
            get {
                return ResourceManager.GetString("MNU_UnstableRestore", resourceCulture);
            }
        }

        public static string MNU_Update {
            get {
                return ResourceManager.GetString("MNU_Update", resourceCulture);
            }
        }

        public static string MNU_UpdateAllMusicInfo {
            get {
                return ResourceManager.GetString("MNU_UpdateAllMusicInfo", resourceCulture);
            }
        }

        public static string MNU_UpdateDate {
            get {
                return ResourceManager.GetString("MNU_UpdateDate", resourceCulture);
            }
        }

        public static string MNU_UpdateMusicInfo {
            get {
                return ResourceManager.GetString("MNU_UpdateMusicInfo", resourceCulture);
            }
        }

        public static string MNU_UpdateMusicInfoAll {
            get {
                return ResourceManager.GetString("MNU_UpdateMusicInfoAll", resourceCulture);
            }
        }

        public static string MNU_UpdateMusicInfoSelect {
            get {
                return ResourceManager.GetString("MNU_UpdateMusicInfoSelect", resourceCulture);
            }
        }

        public static string MNU_UpdateNow {
            get {
                return ResourceManager.GetString("MNU_UpdateNow", resourceCulture);
            }
        }

        public static string MNU_UpdatePodcast {
            get {
                return ResourceManager.GetString("MNU_UpdatePodcast", resourceCulture);
            }
        }

        public static string MNU_UpdateSelectMusicInfo {
            get {
                return ResourceManager.GetString("MNU_UpdateSelectMusicInfo", resourceCulture);
            }
        }

        public static string MNU_UploadPhoto {
            get {
                return ResourceManager.GetString("MNU_UploadPhoto", resourceCulture);
            }
        }

        public static string MNU_UploadToweb {
            get {
                return ResourceManager.GetString("MNU_UploadToweb", resourceCulture);
            }
        }

        public static string MNU_USBCONNECTION {
            get {
                return ResourceManager.GetString("MNU_USBCONNECTION", resourceCulture);
            }
        }

        public static string MNU_Use {
            get {
                return ResourceManager.GetString("MNU_Use", resourceCulture);
            }
        }

        public static string MNU_UseDefault {
            get {
                return ResourceManager.GetString("MNU_UseDefault", resourceCulture);
            }
        }

        public static string MNU_UseDefaultDownloadSetting {
            get {
                return ResourceManager.GetString("MNU_UseDefaultDownloadSetting", resourceCulture);
            }
        }

        public static string MNU_UseDefaultSetting {
            get {
                return ResourceManager.GetString("MNU_UseDefaultSetting", resourceCulture);
            }
        }

        public static string MNU_UserSelection {
            get {
                return ResourceManager.GetString("MNU_UserSelection", resourceCulture);
            }
        }

        public static string MNU_UserSettings {
            get {
                return ResourceManager.GetString("MNU_UserSettings", resourceCulture);
            }
        }

        public static string MNU_UsingPhonebook {
            get {
                return ResourceManager.GetString("MNU_UsingPhonebook", resourceCulture);
            }
        }

        public static string MNU_VerticalBlind {
            get {
                return ResourceManager.GetString("MNU_VerticalBlind", resourceCulture);
            }
        }

        public static string MNU_VerticalIn {
            get {
                return ResourceManager.GetString("MNU_VerticalIn", resourceCulture);
            }
        }

        public static string MNU_VerticalOut {
            get {
                return ResourceManager.GetString("MNU_VerticalOut", resourceCulture);
            }
        }

        public static string MNU_VEW_QUALITY_MIDDLE {
            get {
                return ResourceManager.GetString("MNU_VEW_QUALITY_MIDDLE", resourceCulture);
            }
        }

        public static string MNU_ViaWifiAutoExportToDevice {
            get {
                return ResourceManager.GetString("MNU_ViaWifiAutoExportToDevice", resourceCulture);
            }
        }

        public static string MNU_Video {
            get {
                return ResourceManager.GetString("MNU_Video", resourceCulture);
            }
        }

        public static string MNU_Video1 {
            get {
                return ResourceManager.GetString("MNU_Video1", resourceCulture);
            }
        }

        public static string MNU_Video2 {
            get {
                return ResourceManager.GetString("MNU_Video2", resourceCulture);
            }
        }

        public static string MNU_VideoBitrateSetting {
            get {
                return ResourceManager.GetString("MNU_VideoBitrateSetting", resourceCulture);
            }
        }

        public static string MNU_VideoCapacity {
            get {
                return ResourceManager.GetString("MNU_VideoCapacity", resourceCulture);
            }
        }

        public static string MNU_VideoCodec {
            get {
                return ResourceManager.GetString("MNU_VideoCodec", resourceCulture);
            }
        }

        public static string MNU_VideoContentsInfo {
            get {
                return ResourceManager.GetString("MNU_VideoContentsInfo", resourceCulture);
            }
        }

        public static string MNU_VideoFolder {
            get {
                return ResourceManager.GetString("MNU_VideoFolder", resourceCulture);
            }
        }

        public static string MNU_VideoFrameRateSetting {
            get {
                return ResourceManager.GetString("MNU_VideoFrameRateSetting", resourceCulture);
            }
        }

        public static string MNU_VideoInfo {
            get {
                return ResourceManager.GetString("MNU_VideoInfo", resourceCulture);
            }
        }

        public static string MNU_VideoPlaylistName {
            get {
                return ResourceManager.GetString("MNU_VideoPlaylistName", resourceCulture);
            }
        }

        public static string MNU_VideoScreenDoubleSize {
            get {
                return ResourceManager.GetString("MNU_VideoScreenDoubleSize", resourceCulture);
            }
        }

        public static string MNU_VideoScreenFixedSize {
            get {
                return ResourceManager.GetString("MNU_VideoScreenFixedSize", resourceCulture);
            }
        }

        public static string MNU_VideoScreenFullSize {
            get {
                return ResourceManager.GetString("MNU_VideoScreenFullSize", resourceCulture);
            }
        }

        public static string MNU_VideoScreenHalfSize {
            get {
                return ResourceManager.GetString("MNU_VideoScreenHalfSize", resourceCulture);
            }
        }

        public static string MNU_VideoScreenRealSize {
            get {
                return ResourceManager.GetString("MNU_VideoScreenRealSize", resourceCulture);
            }
        }

        public static string MNU_VideoScreenSize {
            get {
                return ResourceManager.GetString("MNU_VideoScreenSize", resourceCulture);
            }
        }

        public static string MNU_VideoStore {
            get {
                return ResourceManager.GetString("MNU_VideoStore", resourceCulture);
            }
        }

        public static string MNU_View {
            get {
                return ResourceManager.GetString("MNU_View", resourceCulture);
            }
        }

        public static string MNU_ViewCaptionSetting {
            get {
                return ResourceManager.GetString("MNU_ViewCaptionSetting", resourceCulture);
            }
        }

        public static string MNU_ViewCard {
            get {
                return ResourceManager.GetString("MNU_ViewCard", resourceCulture);
            }
        }

        public static string MNU_ViewDetails {
            get {
                return ResourceManager.GetString("MNU_ViewDetails", resourceCulture);
            }
        }

        public static string MNU_ViewExplorer {
            get {
                return ResourceManager.GetString("MNU_ViewExplorer", resourceCulture);
            }
        }

        public static string MNU_ViewHelp {
            get {
                return ResourceManager.GetString("MNU_ViewHelp", resourceCulture);
            }
        }

        public static string MNU_ViewLastestFirmwareVersion {
            get {
                return ResourceManager.GetString("MNU_ViewLastestFirmwareVersion", resourceCulture);
            }
        }

        public static string MNU_ViewLyrics {
            get {
                return ResourceManager.GetString("MNU_ViewLyrics", resourceCulture);
            }
        }

        public static string MNU_ViewMode {
            get {
                return ResourceManager.GetString("MNU_ViewMode", resourceCulture);
            }
        }

        public static string MNU_ViewMore {
            get {
                return ResourceManager.GetString("MNU_ViewMore", resourceCulture);
            }
        }

        public static string MNU_ViewMusicListType {
            get {
                return ResourceManager.GetString("MNU_ViewMusicListType", resourceCulture);
            }
        }

        public static string MNU_ViewMusicThumnailType {
            get {
                return ResourceManager.GetString("MNU_ViewMusicThumnailType", resourceCulture);
            }
        }

        public static string MNU_ViewOriginalSize {
            get {
                return ResourceManager.GetString("MNU_ViewOriginalSize", resourceCulture);
            }
        }

        public static string MNU_ViewScreenSize {
            get {
                return ResourceManager.GetString("MNU_ViewScreenSize", resourceCulture);
            }
        }

        public static string MNU_ViewUpgradeInfo {
            get {
                return ResourceManager.GetString("MNU_ViewUpgradeInfo", resourceCulture);
            }
        }

        public static string MNU_VoiceMemo {
            get {
                return ResourceManager.GetString("MNU_VoiceMemo", resourceCulture);
            }
        }

        public static string MNU_VoiceMesssage {
            get {
                return ResourceManager.GetString("MNU_VoiceMesssage", resourceCulture);
            }
        }

        public static string MNU_VoiceRecognition {
            get {
                return ResourceManager.GetString("MNU_VoiceRecognition", resourceCulture);
            }
        }

        public static string MNU_WaitingEpisodNum {
            get {
                return ResourceManager.GetString("MNU_WaitingEpisodNum", resourceCulture);
            }
        }

        public static string MNU_WaitingEpisodNum_Multi {
            get {
                return ResourceManager.GetString("MNU_WaitingEpisodNum_Multi", resourceCulture);
            }
        }

        public static string MNU_Wallpaper {
            get {
                return ResourceManager.GetString("MNU_Wallpaper", resourceCulture);
            }
        }

        public static string MNU_WebServiceName {
            get {
                return ResourceManager.GetString("MNU_WebServiceName", resourceCulture);
            }
        }

        public static string MNU_WebSyncAlreadyLogin {
            get {
                return ResourceManager.GetString("MNU_WebSyncAlreadyLogin", resourceCulture);
            }
        }

        public static string MNU_WebSyncDisconnectNetwork {
            get {
                return ResourceManager.GetString("MNU_WebSyncDisconnectNetwork", resourceCulture);
            }
        }

        public static string MNU_WebSyncLogin {
            get {
                return ResourceManager.GetString("MNU_WebSyncLogin", resourceCulture);
            }
        }

        public static string MNU_WebSyncLoginCreateAccount {
            get {
                return ResourceManager.GetString("MNU_WebSyncLoginCreateAccount", resourceCulture);
            }
        }

        public static string MNU_WebSyncLoginYahooVerify {
            get {
                return ResourceManager.GetString("MNU_WebSyncLoginYahooVerify", resourceCulture);
            }
        }

        public static string MNU_WebSyncNeedConnectNetwork {
            get {
                return ResourceManager.GetString("MNU_WebSyncNeedConnectNetwork", resourceCulture);
            }
        }

        public static string MNU_WebSyncNeedLogin {
            get {
                return ResourceManager.GetString("MNU_WebSyncNeedLogin", resourceCulture);
            }
        }

        public static string MNU_Wednesday {
            get {
                return ResourceManager.GetString("MNU_Wednesday", resourceCulture);
            }
        }

        public static string MNU_Week {
            get {
                return ResourceManager.GetString("MNU_Week", resourceCulture);
            }
        }

        public static string MNU_WhiteBalance {
            get {
                return ResourceManager.GetString("MNU_WhiteBalance", resourceCulture);
            }
        }

        public static string MNU_Wide {
            get {
                return ResourceManager.GetString("MNU_Wide", resourceCulture);
            }
        }

        public static string MNU_WIFI_APPROVED {
            get {
                return ResourceManager.GetString("MNU_WIFI_APPROVED", resourceCulture);
            }
        }

        public static string MNU_WIFI_REJETED {
            get {
                return ResourceManager.GetString("MNU_WIFI_REJETED", resourceCulture);
            }
        }

        public static string MNU_WiFiConnectionAutomatic {
            get {
                return ResourceManager.GetString("MNU_WiFiConnectionAutomatic", resourceCulture);
            }
        }

        public static string MNU_WIFICONNECTIONPOPUP_BODY {
            get {
                return ResourceManager.GetString("MNU_WIFICONNECTIONPOPUP_BODY", resourceCulture);
            }
        }

        public static string MNU_WIFICONNECTIONPOPUP_BODY_OnlyChina {
            get {
                return ResourceManager.GetString("MNU_WIFICONNECTIONPOPUP_BODY_OnlyChina", resourceCulture);
            }
        }

        public static string MNU_WIFICONNECTIONPOPUP_TITLE {
            get {
                return ResourceManager.GetString("MNU_WIFICONNECTIONPOPUP_TITLE", resourceCulture);
            }
        }

        public static string MNU_WIFICONNECTIONPOPUP_TITLE_OnlyChina {
            get {
                return ResourceManager.GetString("MNU_WIFICONNECTIONPOPUP_TITLE_OnlyChina", resourceCulture);
            }
        }

        public static string MNU_WiFiConnectionSetupGuide {
            get {
                return ResourceManager.GetString("MNU_WiFiConnectionSetupGuide", resourceCulture);
            }
        }

        public static string MNU_WiFiSettingData {
            get {
                return ResourceManager.GetString("MNU_WiFiSettingData", resourceCulture);
            }
        }

        public static string MNU_WiFiSettings {
            get {
                return ResourceManager.GetString("MNU_WiFiSettings", resourceCulture);
            }
        }

        public static string MNU_WiFiViaAutoConnection {
            get {
                return ResourceManager.GetString("MNU_WiFiViaAutoConnection", resourceCulture);
            }
        }

        public static string MNU_Windows7 {
            get {
                return ResourceManager.GetString("MNU_Windows7", resourceCulture);
            }
        }

        public static string MNU_WindowsAddress {
            get {
                return ResourceManager.GetString("MNU_WindowsAddress", resourceCulture);
            }
        }

        public static string MNU_WindowsAddress7 {
            get {
                return ResourceManager.GetString("MNU_WindowsAddress7", resourceCulture);
            }
        }

        public static string MNU_WindowsAddressVista {
            get {
                return ResourceManager.GetString("MNU_WindowsAddressVista", resourceCulture);
            }
        }

        public static string MNU_WindowsExplorer {
            get {
                return ResourceManager.GetString("MNU_WindowsExplorer", resourceCulture);
            }
        }

        public static string MNU_WindowsMobile {
            get {
                return ResourceManager.GetString("MNU_WindowsMobile", resourceCulture);
            }
        }

        public static string MNU_WindowsXP {
            get {
                return ResourceManager.GetString("MNU_WindowsXP", resourceCulture);
            }
        }

        public static string MNU_WishList {
            get {
                return ResourceManager.GetString("MNU_WishList", resourceCulture);
            }
        }

        public static string MNU_Work {
            get {
                return ResourceManager.GetString("MNU_Work", resourceCulture);
            }
        }

        public static string MNU_WorkFax {
            get {
                return ResourceManager.GetString("MNU_WorkFax", resourceCulture);
            }
        }

        public static string MNU_WritingTitle {
            get {
                return ResourceManager.GetString("MNU_WritingTitle", resourceCulture);
            }
        }

        public static string MNU_Yahoo {
            get {
                return ResourceManager.GetString("MNU_Yahoo", resourceCulture);
            }
        }

        public static string MNU_Year {
            get {
                return ResourceManager.GetString("MNU_Year", resourceCulture);
            }
        }

        public static string MNU_Year1 {
            get {
                return ResourceManager.GetString("MNU_Year1", resourceCulture);
            }
        }

        public static string MNU_Year2 {
            get {
                return ResourceManager.GetString("MNU_Year2", resourceCulture);
            }
        }

        public static string MNU_Yes {
            get {
                return ResourceManager.GetString("MNU_Yes", resourceCulture);
            }
        }

        public static string MNU_YesToAll {
            get {
                return ResourceManager.GetString("MNU_YesToAll", resourceCulture);
            }
        }

        public static string MNU_YouTube {
            get {
                return ResourceManager.GetString("MNU_YouTube", resourceCulture);
            }
        }

        public static string MSG__RemoveLyricsComplete {
            get {
                return ResourceManager.GetString("MSG__RemoveLyricsComplete", resourceCulture);
            }
        }

        public static string MSG_3rdPartyDevice {
            get {
                return ResourceManager.GetString("MSG_3rdPartyDevice", resourceCulture);
            }
        }

        public static string MSG_AboutHour {
            get {
                return ResourceManager.GetString("MSG_AboutHour", resourceCulture);
            }
        }

        public static string MSG_AboutPodcast2 {
            get {
                return ResourceManager.GetString("MSG_AboutPodcast2", resourceCulture);
            }
        }

        public static string MSG_AboutPodcast3 {
            get {
                return ResourceManager.GetString("MSG_AboutPodcast3", resourceCulture);
            }
        }

        public static string msg_account_auth_global {
            get {
                return ResourceManager.GetString("msg_account_auth_global", resourceCulture);
            }
        }

        public static string msg_account_auth_local {
            get {
                return ResourceManager.GetString("msg_account_auth_local", resourceCulture);
            }
        }

        public static string msg_account_phone {
            get {
                return ResourceManager.GetString("msg_account_phone", resourceCulture);
            }
        }

        public static string MSG_AccountInformationAndSettings {
            get {
                return ResourceManager.GetString("MSG_AccountInformationAndSettings", resourceCulture);
            }
        }

        public static string MSG_AccountInformationAndSettingsNotice {
            get {
                return ResourceManager.GetString("MSG_AccountInformationAndSettingsNotice", resourceCulture);
            }
        }

        public static string msg_accout_error_id_check {
            get {
                return ResourceManager.GetString("msg_accout_error_id_check", resourceCulture);
            }
        }

        public static string msg_accout_error_name_check {
            get {
                return ResourceManager.GetString("msg_accout_error_name_check", resourceCulture);
            }
        }

        public static string msg_accout_error_password_check {
            get {
                return ResourceManager.GetString("msg_accout_error_password_check", resourceCulture);
            }
        }

        public static string msg_accout_error_use_id {
            get {
                return ResourceManager.GetString("msg_accout_error_use_id", resourceCulture);
            }
        }

        public static string MSG_Add {
            get {
                return ResourceManager.GetString("MSG_Add", resourceCulture);
            }
        }

        public static string MSG_AddAlbum {
            get {
                return ResourceManager.GetString("MSG_AddAlbum", resourceCulture);
            }
        }

        public static string MSG_AddCountToPC {
            get {
                return ResourceManager.GetString("MSG_AddCountToPC", resourceCulture);
            }
        }

        public static string MSG_AddDatatoDevice {
            get {
                return ResourceManager.GetString("MSG_AddDatatoDevice", resourceCulture);
            }
        }

        public static string MSG_AddFile {
            get {
                return ResourceManager.GetString("MSG_AddFile", resourceCulture);
            }
        }

        public static string MSG_AddFileCancel {
            get {
                return ResourceManager.GetString("MSG_AddFileCancel", resourceCulture);
            }
        }

        public static string MSG_AddFileComplete {
            get {
                return ResourceManager.GetString("MSG_AddFileComplete", resourceCulture);
            }
        }

        public static string MSG_AddingFile {
            get {
                return ResourceManager.GetString("MSG_AddingFile", resourceCulture);
            }
        }

        public static string MSG_AddingFile2 {
            get {
                return ResourceManager.GetString("MSG_AddingFile2", resourceCulture);
            }
        }

        public static string MSG_AddingFileToPC {
            get {
                return ResourceManager.GetString("MSG_AddingFileToPC", resourceCulture);
            }
        }

        public static string MSG_AddLyrics {
            get {
                return ResourceManager.GetString("MSG_AddLyrics", resourceCulture);
            }
        }

        public static string MSG_AddLyricsCancle {
            get {
                return ResourceManager.GetString("MSG_AddLyricsCancle", resourceCulture);
            }
        }

        public static string MSG_AddLyricsComplete {
            get {
                return ResourceManager.GetString("MSG_AddLyricsComplete", resourceCulture);
            }
        }

        public static string MSG_AddMusic {
            get {
                return ResourceManager.GetString("MSG_AddMusic", resourceCulture);
            }
        }

        public static string MSG_AddPhoto {
            get {
                return ResourceManager.GetString("MSG_AddPhoto", resourceCulture);
            }
        }

        public static string MSG_AddPodCastGuide1 {
            get {
                return ResourceManager.GetString("MSG_AddPodCastGuide1", resourceCulture);
            }
        }

        public static string MSG_AddPodCastGuide2 {
            get {
                return ResourceManager.GetString("MSG_AddPodCastGuide2", resourceCulture);
            }
        }

        public static string MSG_AddPodCastGuide3 {
            get {
                return ResourceManager.GetString("MSG_AddPodCastGuide3", resourceCulture);
            }
        }

        public static string MSG_AddPodCastGuide4 {
            get {
                return ResourceManager.GetString("MSG_AddPodCastGuide4", resourceCulture);
            }
        }

        public static string MSG_AddPodCastGuide5 {
            get {
                return ResourceManager.GetString("MSG_AddPodCastGuide5", resourceCulture);
            }
        }

        public static string MSG_AddPodCastGuide6 {
            get {
                return ResourceManager.GetString("MSG_AddPodCastGuide6", resourceCulture);
            }
        }

        public static string MSG_AddPodCastGuide7 {
            get {
                return ResourceManager.GetString("MSG_AddPodCastGuide7", resourceCulture);
            }
        }

        public static string MSG_AddStoryAlbumDescription {
            get {
                return ResourceManager.GetString("MSG_AddStoryAlbumDescription", resourceCulture);
            }
        }

        public static string MSG_AddToLibrary {
            get {
                return ResourceManager.GetString("MSG_AddToLibrary", resourceCulture);
            }
        }

        public static string MSG_AddToLibraryExceedItem {
            get {
                return ResourceManager.GetString("MSG_AddToLibraryExceedItem", resourceCulture);
            }
        }

        public static string MSG_AddToYourList {
            get {
                return ResourceManager.GetString("MSG_AddToYourList", resourceCulture);
            }
        }

        public static string MSG_AddVideo {
            get {
                return ResourceManager.GetString("MSG_AddVideo", resourceCulture);
            }
        }

        public static string MSG_AdjustImage {
            get {
                return ResourceManager.GetString("MSG_AdjustImage", resourceCulture);
            }
        }

        public static string MSG_AdjustImageFinished {
            get {
                return ResourceManager.GetString("MSG_AdjustImageFinished", resourceCulture);
            }
        }

        public static string MSG_AffectArtist {
            get {
                return ResourceManager.GetString("MSG_AffectArtist", resourceCulture);
            }
        }

        public static string MSG_AffectedArtist {
            get {
                return ResourceManager.GetString("MSG_AffectedArtist", resourceCulture);
            }
        }

        public static string MSG_AfterSwitchingToTheOwnerPleaseTryAgain {
            get {
                return ResourceManager.GetString("MSG_AfterSwitchingToTheOwnerPleaseTryAgain", resourceCulture);
            }
        }

        public static string MSG_AlertFileSaveState {
            get {
                return ResourceManager.GetString("MSG_AlertFileSaveState", resourceCulture);
            }
        }

        public static string MSG_AllContacts {
            get {
                return ResourceManager.GetString("MSG_AllContacts", resourceCulture);
            }
        }
    }
}
