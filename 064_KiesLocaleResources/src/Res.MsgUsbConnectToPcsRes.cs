/*
 * Exposes localized message texts as static read-only properties of the partial class Res. Each
 * getter passes one fixed key, together with resourceCulture, to ResourceManager and returns the
 * text that lookup yields. No getter stores or caches anything, so every read repeats the lookup
 * and reflects whatever resourceCulture holds at that moment. Each key literal matches its
 * property name exactly, and the only state the properties share is those two members.
 */
namespace Kies.Locale.Resources {
    public partial class Res {
        
        /// <summary>
        /// Like every getter in this class, this one takes no input and returns the text stored
        /// under its literal key. The property name and the key are separate things: renaming the
        /// property leaves the lookup unchanged, while editing the literal changes which entry is
        /// read, so keep the two in step.
        /// </summary>
        public static string MSG_USBConnectUnlockingDesc {
            get {
                // The culture comes from resourceCulture at call time, so changing that member
                // switches all of these properties at once without touching them.
                return ResourceManager.GetString("MSG_USBConnectUnlockingDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// This base key stands apart from the numbered keys that follow. Each of the three is
        /// fetched by its own call, and nothing here joins them.
        /// </summary>
        public static string MSG_USBWiFiConnectionGuide {
            get {
                return ResourceManager.GetString("MSG_USBWiFiConnectionGuide", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing digit is part of the key text and is not computed, so asking for guide
        /// number 1 means reading this property by name. If the pieces form one message, the caller
        /// must combine them.
        /// </summary>
        public static string MSG_USBWiFiConnectionGuide1 {
            get {
                return ResourceManager.GetString("MSG_USBWiFiConnectionGuide1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property does not also fetch MSG_USBWiFiConnectionGuide1 or the base key,
        /// so a caller showing the full guide makes three separate reads.
        /// </summary>
        public static string MSG_USBWiFiConnectionGuide2 {
            get {
                return ResourceManager.GetString("MSG_USBWiFiConnectionGuide2", resourceCulture);
            }
        }
        
        public static string MSG_UseGroupNameImage {
            get {
                return ResourceManager.GetString("MSG_UseGroupNameImage", resourceCulture);
            }
        }
        
        public static string MSG_UseOtherImportMenu {
            get {
                return ResourceManager.GetString("MSG_UseOtherImportMenu", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is passed through unchanged, like every other key in this class. No formatting
        /// or argument substitution happens in this getter, so any placeholders in the stored text
        /// are filled in by whoever reads it.
        /// </summary>
        public static string MSG_UseThisValue {
            get {
                return ResourceManager.GetString("MSG_UseThisValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DRM count keys come as plain and _Multi pairs, each pair being two independent
        /// entries. This getter always returns the plain form; choosing between the two by count is
        /// left to the calling code.
        /// </summary>
        public static string MSG_ValidDrmCount {
            get {
                return ResourceManager.GetString("MSG_ValidDrmCount", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a separate entry from MSG_ValidDrmCount. Changing one text does not change the
        /// other, so edits to a pair must be made to both keys.
        /// </summary>
        public static string MSG_ValidDrmCount_Multi {
            get {
                return ResourceManager.GetString("MSG_ValidDrmCount_Multi", resourceCulture);
            }
        }
        
        /// <summary>
        /// The From, To and FromTo variants are distinct keys, and each has its own _Multi sibling
        /// except FromTo. The getter returns one stored text and builds nothing from the others.
        /// </summary>
        public static string MSG_ValidDrmCountFrom {
            get {
                return ResourceManager.GetString("MSG_ValidDrmCountFrom", resourceCulture);
            }
        }
        
        public static string MSG_ValidDrmCountFrom_Multi {
            get {
                return ResourceManager.GetString("MSG_ValidDrmCountFrom_Multi", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is not assembled from MSG_ValidDrmCountFrom and MSG_ValidDrmCountTo. It is a
        /// separate entry read by its own literal.
        /// </summary>
        public static string MSG_ValidDrmCountFromTo {
            get {
                return ResourceManager.GetString("MSG_ValidDrmCountFromTo", resourceCulture);
            }
        }
        
        public static string MSG_ValidDrmCountTo {
            get {
                return ResourceManager.GetString("MSG_ValidDrmCountTo", resourceCulture);
            }
        }
        
        public static string MSG_ValidDrmCountTo_Multi {
            get {
                return ResourceManager.GetString("MSG_ValidDrmCountTo_Multi", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the other _Multi keys, this pairs with a plain form and is looked up independently
        /// of it.
        /// </summary>
        public static string MSG_ValidDrmExpiredHour {
            get {
                return ResourceManager.GetString("MSG_ValidDrmExpiredHour", resourceCulture);
            }
        }
        
        public static string MSG_ValidDrmExpiredHour_Multi {
            get {
                return ResourceManager.GetString("MSG_ValidDrmExpiredHour_Multi", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_ValidDrmFrom and MSG_ValidDrmTo are separate from the count-based keys above.
        /// Reading one never falls back to another.
        /// </summary>
        public static string MSG_ValidDrmFrom {
            get {
                return ResourceManager.GetString("MSG_ValidDrmFrom", resourceCulture);
            }
        }
        
        public static string MSG_ValidDrmTo {
            get {
                return ResourceManager.GetString("MSG_ValidDrmTo", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal is spelled exactly as the property name. The lookup uses the literal as
        /// written, so any change of spelling here must also be made to the entry name in the
        /// resource data.
        /// </summary>
        public static string MSG_VarificationNeededToUseMusicService {
            get {
                return ResourceManager.GetString("MSG_VarificationNeededToUseMusicService", resourceCulture);
            }
        }
        
        public static string MSG_Version {
            get {
                return ResourceManager.GetString("MSG_Version", resourceCulture);
            }
        }
        
        public static string MSG_VideoAutoTranscoding {
            get {
                return ResourceManager.GetString("MSG_VideoAutoTranscoding", resourceCulture);
            }
        }
        
        public static string MSG_VideoAutoTranscodingNotices {
            get {
                return ResourceManager.GetString("MSG_VideoAutoTranscodingNotices", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numbered delay keys follow the same pattern as the guide keys: one entry per digit
        /// and one call per read.
        /// </summary>
        public static string MSG_VideoConvertDelay1 {
            get {
                return ResourceManager.GetString("MSG_VideoConvertDelay1", resourceCulture);
            }
        }
        
        public static string MSG_VideoConvertDelay2 {
            get {
                return ResourceManager.GetString("MSG_VideoConvertDelay2", resourceCulture);
            }
        }
        
        public static string MSG_VideoEditor {
            get {
                return ResourceManager.GetString("MSG_VideoEditor", resourceCulture);
            }
        }
        
        public static string MSG_VideoEditorInfo {
            get {
                return ResourceManager.GetString("MSG_VideoEditorInfo", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_VideoNotice has no digit while its siblings end in 2 and 3. All three are plain
        /// separate keys, so the missing suffix does not mean a suffix of 1.
        /// </summary>
        public static string MSG_VideoNotice {
            get {
                return ResourceManager.GetString("MSG_VideoNotice", resourceCulture);
            }
        }
        
        public static string MSG_VideoNotice2 {
            get {
                return ResourceManager.GetString("MSG_VideoNotice2", resourceCulture);
            }
        }
        
        public static string MSG_VideoNotice3 {
            get {
                return ResourceManager.GetString("MSG_VideoNotice3", resourceCulture);
            }
        }
        
        public static string MSG_VideoPlay {
            get {
                return ResourceManager.GetString("MSG_VideoPlay", resourceCulture);
            }
        }
        
        public static string MSG_VideoPlayPrepare {
            get {
                return ResourceManager.GetString("MSG_VideoPlayPrepare", resourceCulture);
            }
        }
        
        public static string MSG_VideoViewClose {
            get {
                return ResourceManager.GetString("MSG_VideoViewClose", resourceCulture);
            }
        }
        
        public static string MSG_VoicePictureComments {
            get {
                return ResourceManager.GetString("MSG_VoicePictureComments", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read of this property repeats the lookup, so a caller that shows the text many
        /// times can keep the returned string instead of reading it again.
        /// </summary>
        public static string MSG_WaitingDataLoad {
            get {
                return ResourceManager.GetString("MSG_WaitingDataLoad", resourceCulture);
            }
        }
        
        public static string MSG_WaitPinCode {
            get {
                return ResourceManager.GetString("MSG_WaitPinCode", resourceCulture);
            }
        }
        
        public static string MSG_WantContinueSending {
            get {
                return ResourceManager.GetString("MSG_WantContinueSending", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal keeps its letter case exactly as written, lowercase "to" included, and the
        /// name differs in case from the neighbouring WantTo keys. Keep that casing when matching
        /// it against the resource data.
        /// </summary>
        public static string MSG_WanttoCancel {
            get {
                return ResourceManager.GetString("MSG_WanttoCancel", resourceCulture);
            }
        }
        
        public static string MSG_WantToInstallApplication {
            get {
                return ResourceManager.GetString("MSG_WantToInstallApplication", resourceCulture);
            }
        }
        
        public static string MSG_WantToInstallMusicstore {
            get {
                return ResourceManager.GetString("MSG_WantToInstallMusicstore", resourceCulture);
            }
        }
        
        public static string MSG_WantTransferContact {
            get {
                return ResourceManager.GetString("MSG_WantTransferContact", resourceCulture);
            }
        }
        
        public static string MSG_WarnCloseWhileWorking {
            get {
                return ResourceManager.GetString("MSG_WarnCloseWhileWorking", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Disconnect warnings are three numbered keys followed by the unnumbered
        /// MSG_WarningForDisconnect. All four are independent entries.
        /// </summary>
        public static string MSG_Warning_Disconnect1 {
            get {
                return ResourceManager.GetString("MSG_Warning_Disconnect1", resourceCulture);
            }
        }
        
        public static string MSG_Warning_Disconnect2 {
            get {
                return ResourceManager.GetString("MSG_Warning_Disconnect2", resourceCulture);
            }
        }
        
        public static string MSG_Warning_Disconnect3 {
            get {
                return ResourceManager.GetString("MSG_Warning_Disconnect3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is used exactly as spelled in the property name. Changing its spelling requires
        /// the same change to the entry name in the resource data, or the key will no longer match
        /// it.
        /// </summary>
        public static string MSG_Warning_NecessaryPhonebookFiled {
            get {
                return ResourceManager.GetString("MSG_Warning_NecessaryPhonebookFiled", resourceCulture);
            }
        }
        
        public static string MSG_WarningForDisconnect {
            get {
                return ResourceManager.GetString("MSG_WarningForDisconnect", resourceCulture);
            }
        }
        
        public static string MSG_WarningForMerge {
            get {
                return ResourceManager.GetString("MSG_WarningForMerge", resourceCulture);
            }
        }
        
        public static string MSG_WebBrowserNotInstalled {
            get {
                return ResourceManager.GetString("MSG_WebBrowserNotInstalled", resourceCulture);
            }
        }
        
        public static string MSG_WebBrowserNotInstalled2 {
            get {
                return ResourceManager.GetString("MSG_WebBrowserNotInstalled2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The WebSyncLogin keys, including MSG_WebSyncLoginNoMatch and
        /// MSG_WebSyncLoginNotMatchRetry, are separate entries whose names differ in more than a
        /// suffix. Each is read by its exact literal.
        /// </summary>
        public static string MSG_WebSyncLoginConnectFail {
            get {
                return ResourceManager.GetString("MSG_WebSyncLoginConnectFail", resourceCulture);
            }
        }
        
        public static string MSG_WebSyncLoginConnectFailRetry {
            get {
                return ResourceManager.GetString("MSG_WebSyncLoginConnectFailRetry", resourceCulture);
            }
        }
        
        public static string MSG_WebSyncLoginCreateAccount {
            get {
                return ResourceManager.GetString("MSG_WebSyncLoginCreateAccount", resourceCulture);
            }
        }
        
        public static string MSG_WebSyncLoginInputData {
            get {
                return ResourceManager.GetString("MSG_WebSyncLoginInputData", resourceCulture);
            }
        }
        
        public static string MSG_WebSyncLoginInputRetry {
            get {
                return ResourceManager.GetString("MSG_WebSyncLoginInputRetry", resourceCulture);
            }
        }
        
        public static string MSG_WebSyncLoginNoMatch {
            get {
                return ResourceManager.GetString("MSG_WebSyncLoginNoMatch", resourceCulture);
            }
        }
        
        public static string MSG_WebSyncLoginNotMatchRetry {
            get {
                return ResourceManager.GetString("MSG_WebSyncLoginNotMatchRetry", resourceCulture);
            }
        }
        
        public static string MSG_WhichSyncAccountWillHaveThisSyncAccount {
            get {
                return ResourceManager.GetString("MSG_WhichSyncAccountWillHaveThisSyncAccount", resourceCulture);
            }
        }
        
        /// <summary>
        /// The WiFi auto-backup popup keys come in Start and End groups, each split into parts 1
        /// and 2. Every part is its own entry, and this getter returns only the first End part.
        /// </summary>
        public static string MSG_WiFiAutoBackupMinEndPopup1 {
            get {
                return ResourceManager.GetString("MSG_WiFiAutoBackupMinEndPopup1", resourceCulture);
            }
        }
        
        public static string MSG_WiFiAutoBackupMinEndPopup2 {
            get {
                return ResourceManager.GetString("MSG_WiFiAutoBackupMinEndPopup2", resourceCulture);
            }
        }
        
        public static string MSG_WiFiAutoBackupMinStartPopup1 {
            get {
                return ResourceManager.GetString("MSG_WiFiAutoBackupMinStartPopup1", resourceCulture);
            }
        }
        
        public static string MSG_WiFiAutoBackupMinStartPopup2 {
            get {
                return ResourceManager.GetString("MSG_WiFiAutoBackupMinStartPopup2", resourceCulture);
            }
        }
        
        public static string MSG_WiFiAutoConnectionMessage {
            get {
                return ResourceManager.GetString("MSG_WiFiAutoConnectionMessage", resourceCulture);
            }
        }
        
        public static string MSG_WiFiAutoConnectionSetting {
            get {
                return ResourceManager.GetString("MSG_WiFiAutoConnectionSetting", resourceCulture);
            }
        }
        
        public static string MSG_WiFiConnectionCaution1 {
            get {
                return ResourceManager.GetString("MSG_WiFiConnectionCaution1", resourceCulture);
            }
        }
        
        public static string MSG_WiFiConnectionCaution2 {
            get {
                return ResourceManager.GetString("MSG_WiFiConnectionCaution2", resourceCulture);
            }
        }
        
        public static string MSG_WiFiConnectionSecurity {
            get {
                return ResourceManager.GetString("MSG_WiFiConnectionSecurity", resourceCulture);
            }
        }
        
        public static string MSG_WiFiConnectionSettings {
            get {
                return ResourceManager.GetString("MSG_WiFiConnectionSettings", resourceCulture);
            }
        }
        
        /// <summary>
        /// The WiFi reconnect request text is split into a Body key and a Title key. A caller
        /// building a dialog reads both properties separately.
        /// </summary>
        public static string MSG_WifiReconnectRequestBody {
            get {
                return ResourceManager.GetString("MSG_WifiReconnectRequestBody", resourceCulture);
            }
        }
        
        public static string MSG_WifiReconnectRequestTitle {
            get {
                return ResourceManager.GetString("MSG_WifiReconnectRequestTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter does nothing but look up the literal. It holds no logic about platform or
        /// firmware, whatever the key's wording suggests.
        /// </summary>
        public static string MSG_WillSupportFirmwareUpgradeForKiesMac {
            get {
                return ResourceManager.GetString("MSG_WillSupportFirmwareUpgradeForKiesMac", resourceCulture);
            }
        }
        
        public static string MSG_WindowMobileActiveSyncInstall {
            get {
                return ResourceManager.GetString("MSG_WindowMobileActiveSyncInstall", resourceCulture);
            }
        }
        
        public static string MSG_WindowMobileActiveSyncInstallGuide {
            get {
                return ResourceManager.GetString("MSG_WindowMobileActiveSyncInstallGuide", resourceCulture);
            }
        }
        
        public static string MSG_WindowMobileAutoReconnect {
            get {
                return ResourceManager.GetString("MSG_WindowMobileAutoReconnect", resourceCulture);
            }
        }
        
        public static string MSG_WindowMobileNotInstallActiveSync {
            get {
                return ResourceManager.GetString("MSG_WindowMobileNotInstallActiveSync", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numbered firewall keys are three separate entries. Their order comes only from the
        /// digits in the names, and no code here relies on that order.
        /// </summary>
        public static string MSG_Windows7FirewallExceptionSetting1 {
            get {
                return ResourceManager.GetString("MSG_Windows7FirewallExceptionSetting1", resourceCulture);
            }
        }
        
        public static string MSG_Windows7FirewallExceptionSetting2 {
            get {
                return ResourceManager.GetString("MSG_Windows7FirewallExceptionSetting2", resourceCulture);
            }
        }
        
        public static string MSG_Windows7FirewallExceptionSetting3 {
            get {
                return ResourceManager.GetString("MSG_Windows7FirewallExceptionSetting3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Windows Media Player keys include unnumbered MSG_WindowsMediaPlayerRequired and
        /// numbered parts 1 to 3. Each is its own entry, and reading one does not pull in the
        /// others.
        /// </summary>
        public static string MSG_WindowsMediaPlayer1 {
            get {
                return ResourceManager.GetString("MSG_WindowsMediaPlayer1", resourceCulture);
            }
        }
        
        public static string MSG_WindowsMediaPlayerDownloadHelp {
            get {
                return ResourceManager.GetString("MSG_WindowsMediaPlayerDownloadHelp", resourceCulture);
            }
        }
        
        public static string MSG_WindowsMediaPlayerRequired {
            get {
                return ResourceManager.GetString("MSG_WindowsMediaPlayerRequired", resourceCulture);
            }
        }
        
        public static string MSG_WindowsMediaPlayerRequired1 {
            get {
                return ResourceManager.GetString("MSG_WindowsMediaPlayerRequired1", resourceCulture);
            }
        }
        
        public static string MSG_WindowsMediaPlayerRequired2 {
            get {
                return ResourceManager.GetString("MSG_WindowsMediaPlayerRequired2", resourceCulture);
            }
        }
        
        public static string MSG_WindowsMediaPlayerRequired3 {
            get {
                return ResourceManager.GetString("MSG_WindowsMediaPlayerRequired3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The wireless connection guide follows the same base-plus-numbered-parts pattern as the
        /// USB WiFi guide, with one getter per part.
        /// </summary>
        public static string MSG_WirelessConnectionGuide {
            get {
                return ResourceManager.GetString("MSG_WirelessConnectionGuide", resourceCulture);
            }
        }
        
        public static string MSG_WirelessConnectionGuide1 {
            get {
                return ResourceManager.GetString("MSG_WirelessConnectionGuide1", resourceCulture);
            }
        }
        
        public static string MSG_WirelessConnectionGuide2 {
            get {
                return ResourceManager.GetString("MSG_WirelessConnectionGuide2", resourceCulture);
            }
        }
        
        public static string MSG_WirelessConnectionGuide3 {
            get {
                return ResourceManager.GetString("MSG_WirelessConnectionGuide3", resourceCulture);
            }
        }
        
        public static string MSG_WirelessConnectionHotspotRestricted {
            get {
                return ResourceManager.GetString("MSG_WirelessConnectionHotspotRestricted", resourceCulture);
            }
        }
        
        /// <summary>
        /// The WMFullSavingErr texts are two independent numbered keys, read by separate calls.
        /// </summary>
        public static string MSG_WMFullSavingErr1 {
            get {
                return ResourceManager.GetString("MSG_WMFullSavingErr1", resourceCulture);
            }
        }
        
        public static string MSG_WMFullSavingErr2 {
            get {
                return ResourceManager.GetString("MSG_WMFullSavingErr2", resourceCulture);
            }
        }
        
        public static string MSG_WrongCSVFileFormat {
            get {
                return ResourceManager.GetString("MSG_WrongCSVFileFormat", resourceCulture);
            }
        }
        
        public static string MSG_WrongDisplay {
            get {
                return ResourceManager.GetString("MSG_WrongDisplay", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_WrongEmailForm and MSG_WrongEmailFormat differ only by their ending. They name two
        /// distinct entries, so reading one never returns the other's text.
        /// </summary>
        public static string MSG_WrongEmailForm {
            get {
                return ResourceManager.GetString("MSG_WrongEmailForm", resourceCulture);
            }
        }
        
        public static string MSG_WrongEmailFormat {
            get {
                return ResourceManager.GetString("MSG_WrongEmailFormat", resourceCulture);
            }
        }
        
        public static string MSG_WrongResolution {
            get {
                return ResourceManager.GetString("MSG_WrongResolution", resourceCulture);
            }
        }
        
        public static string MSG_WrongUrl {
            get {
                return ResourceManager.GetString("MSG_WrongUrl", resourceCulture);
            }
        }
        
        /// <summary>
        /// The last key with the MSG_ prefix, which is part of the key text itself.
        /// </summary>
        public static string MSG_YouMustInputTelNum {
            get {
                return ResourceManager.GetString("MSG_YouMustInputTelNum", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MUA_ keys use a different prefix but are read through the same ResourceManager and
        /// resourceCulture as every other property here.
        /// </summary>
        public static string MUA_Agree {
            get {
                return ResourceManager.GetString("MUA_Agree", resourceCulture);
            }
        }
        
        public static string MUA_CheckFile {
            get {
                return ResourceManager.GetString("MUA_CheckFile", resourceCulture);
            }
        }
        
        public static string MUA_DownAnalysis {
            get {
                return ResourceManager.GetString("MUA_DownAnalysis", resourceCulture);
            }
        }
        
        public static string MUA_Download {
            get {
                return ResourceManager.GetString("MUA_Download", resourceCulture);
            }
        }
        
        public static string MUA_Extract {
            get {
                return ResourceManager.GetString("MUA_Extract", resourceCulture);
            }
        }
        
        public static string MUA_FileDownload {
            get {
                return ResourceManager.GetString("MUA_FileDownload", resourceCulture);
            }
        }
        
        public static string MUA_FileDownLoading {
            get {
                return ResourceManager.GetString("MUA_FileDownLoading", resourceCulture);
            }
        }
        
        public static string MUA_FileRestoring {
            get {
                return ResourceManager.GetString("MUA_FileRestoring", resourceCulture);
            }
        }
        
        public static string MUA_HotFixInstall {
            get {
                return ResourceManager.GetString("MUA_HotFixInstall", resourceCulture);
            }
        }
        
        public static string MUA_Install {
            get {
                return ResourceManager.GetString("MUA_Install", resourceCulture);
            }
        }
        
        public static string MUA_Internet_Connect_Check {
            get {
                return ResourceManager.GetString("MUA_Internet_Connect_Check", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the other suffixed keys, the trailing digits make these separate entries from
        /// MUA_Internet_Connect_Check. Nothing here chains them.
        /// </summary>
        public static string MUA_Internet_Connect_Check2 {
            get {
                return ResourceManager.GetString("MUA_Internet_Connect_Check2", resourceCulture);
            }
        }
        
        public static string MUA_Internet_Connect_Check3 {
            get {
                return ResourceManager.GetString("MUA_Internet_Connect_Check3", resourceCulture);
            }
        }
        
        public static string MUA_KillProcess {
            get {
                return ResourceManager.GetString("MUA_KillProcess", resourceCulture);
            }
        }
        
        public static string MUA_LicenseAgree {
            get {
                return ResourceManager.GetString("MUA_LicenseAgree", resourceCulture);
            }
        }
        
        public static string MUA_LicenseAgreement {
            get {
                return ResourceManager.GetString("MUA_LicenseAgreement", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal keeps exactly the same spelling as the property name. The lookup matches
        /// the literal as written, so renaming either one alone would stop it matching the resource
        /// entry.
        /// </summary>
        public static string MUA_LicenseInformatioText1 {
            get {
                return ResourceManager.GetString("MUA_LicenseInformatioText1", resourceCulture);
            }
        }
        
        public static string MUA_LicenseInformatioText2 {
            get {
                return ResourceManager.GetString("MUA_LicenseInformatioText2", resourceCulture);
            }
        }
        
        public static string MUA_Network_Connect_Check {
            get {
                return ResourceManager.GetString("MUA_Network_Connect_Check", resourceCulture);
            }
        }
        
        public static string MUA_Next {
            get {
                return ResourceManager.GetString("MUA_Next", resourceCulture);
            }
        }
        
        public static string MUA_UnZip {
            get {
                return ResourceManager.GetString("MUA_UnZip", resourceCulture);
            }
        }
        
        /// <summary>
        /// MUA_Update_Fail and MUA_UpdateFail differ only by the underscore. The lookup treats them
        /// as two distinct keys.
        /// </summary>
        public static string MUA_Update_Fail {
            get {
                return ResourceManager.GetString("MUA_Update_Fail", resourceCulture);
            }
        }
        
        public static string MUA_UpdateCanceled {
            get {
                return ResourceManager.GetString("MUA_UpdateCanceled", resourceCulture);
            }
        }
        
        public static string MUA_UpdateCancelQ {
            get {
                return ResourceManager.GetString("MUA_UpdateCancelQ", resourceCulture);
            }
        }
        
        public static string MUA_UpdateComplete {
            get {
                return ResourceManager.GetString("MUA_UpdateComplete", resourceCulture);
            }
        }
        
        public static string MUA_UpdateFail {
            get {
                return ResourceManager.GetString("MUA_UpdateFail", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is the literal none1, exactly as written. Like none2 and none3, its text comes
        /// from the resource data and nothing in this getter.
        /// </summary>
        public static string none1 {
            get {
                return ResourceManager.GetString("none1", resourceCulture);
            }
        }
        
        public static string none2 {
            get {
                return ResourceManager.GetString("none2", resourceCulture);
            }
        }
        
        public static string none3 {
            get {
                return ResourceManager.GetString("none3", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no prefix. It is still an exact literal matching the property name, read
        /// the same way as the rest.
        /// </summary>
        public static string NotSupportedMessageExist {
            get {
                return ResourceManager.GetString("NotSupportedMessageExist", resourceCulture);
            }
        }
        
        /// <summary>
        /// The PCS_RES keys carry zero-padded four-digit numbers in the literal itself. The digits
        /// are text, not computed values, so a new entry needs its own property with its own
        /// literal, and the padding must match the resource data.
        /// </summary>
        public static string PCS_RES0001 {
            get {
                return ResourceManager.GetString("PCS_RES0001", resourceCulture);
            }
        }
        
        public static string PCS_RES0002 {
            get {
                return ResourceManager.GetString("PCS_RES0002", resourceCulture);
            }
        }
        
        public static string PCS_RES0003 {
            get {
                return ResourceManager.GetString("PCS_RES0003", resourceCulture);
            }
        }
        
        public static string PCS_RES0004 {
            get {
                return ResourceManager.GetString("PCS_RES0004", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numbers in these keys are not consecutive. Each property names one exact entry, so
        /// no code here steps through the series or depends on it being contiguous.
        /// </summary>
        public static string PCS_RES0006 {
            get {
                return ResourceManager.GetString("PCS_RES0006", resourceCulture);
            }
        }
        
        public static string PCS_RES0007 {
            get {
                return ResourceManager.GetString("PCS_RES0007", resourceCulture);
            }
        }
        
        public static string PCS_RES0013 {
            get {
                return ResourceManager.GetString("PCS_RES0013", resourceCulture);
            }
        }
        
        public static string PCS_RES0014 {
            get {
                return ResourceManager.GetString("PCS_RES0014", resourceCulture);
            }
        }
        
        public static string PCS_RES0015 {
            get {
                return ResourceManager.GetString("PCS_RES0015", resourceCulture);
            }
        }
        
        public static string PCS_RES0023 {
            get {
                return ResourceManager.GetString("PCS_RES0023", resourceCulture);
            }
        }
        
        public static string PCS_RES0024 {
            get {
                return ResourceManager.GetString("PCS_RES0024", resourceCulture);
            }
        }
        
        public static string PCS_RES0027 {
            get {
                return ResourceManager.GetString("PCS_RES0027", resourceCulture);
            }
        }
        
        public static string PCS_RES0028 {
            get {
                return ResourceManager.GetString("PCS_RES0028", resourceCulture);
            }
        }
        
        public static string PCS_RES0031 {
            get {
                return ResourceManager.GetString("PCS_RES0031", resourceCulture);
            }
        }
        
        public static string PCS_RES0032 {
            get {
                return ResourceManager.GetString("PCS_RES0032", resourceCulture);
            }
        }
        
        public static string PCS_RES0033 {
            get {
                return ResourceManager.GetString("PCS_RES0033", resourceCulture);
            }
        }
        
        public static string PCS_RES0034 {
            get {
                return ResourceManager.GetString("PCS_RES0034", resourceCulture);
            }
        }
        
        public static string PCS_RES0038 {
            get {
                return ResourceManager.GetString("PCS_RES0038", resourceCulture);
            }
        }
        
        public static string PCS_RES0039 {
            get {
                return ResourceManager.GetString("PCS_RES0039", resourceCulture);
            }
        }
        
        public static string PCS_RES0040 {
            get {
                return ResourceManager.GetString("PCS_RES0040", resourceCulture);
            }
        }
        
        public static string PCS_RES0041 {
            get {
                return ResourceManager.GetString("PCS_RES0041", resourceCulture);
            }
        }
        
        public static string PCS_RES0042 {
            get {
                return ResourceManager.GetString("PCS_RES0042", resourceCulture);
            }
        }
        
        public static string PCS_RES0046 {
            get {
                return ResourceManager.GetString("PCS_RES0046", resourceCulture);
            }
        }
        
        public static string PCS_RES0047 {
            get {
                return ResourceManager.GetString("PCS_RES0047", resourceCulture);
            }
        }
        
        public static string PCS_RES0049 {
            get {
                return ResourceManager.GetString("PCS_RES0049", resourceCulture);
            }
        }
        
        public static string PCS_RES0050 {
            get {
                return ResourceManager.GetString("PCS_RES0050", resourceCulture);
            }
        }
        
        public static string PCS_RES0051 {
            get {
                return ResourceManager.GetString("PCS_RES0051", resourceCulture);
            }
        }
        
        public static string PCS_RES0052 {
            get {
                return ResourceManager.GetString("PCS_RES0052", resourceCulture);
            }
        }
        
        public static string PCS_RES0053 {
            get {
                return ResourceManager.GetString("PCS_RES0053", resourceCulture);
            }
        }
        
        public static string PCS_RES0054 {
            get {
                return ResourceManager.GetString("PCS_RES0054", resourceCulture);
            }
        }
        
        public static string PCS_RES0055 {
            get {
                return ResourceManager.GetString("PCS_RES0055", resourceCulture);
            }
        }
        
        public static string PCS_RES0056 {
            get {
                return ResourceManager.GetString("PCS_RES0056", resourceCulture);
            }
        }
        
        public static string PCS_RES0057 {
            get {
                return ResourceManager.GetString("PCS_RES0057", resourceCulture);
            }
        }
        
        public static string PCS_RES0058 {
            get {
                return ResourceManager.GetString("PCS_RES0058", resourceCulture);
            }
        }
        
        public static string PCS_RES0059 {
            get {
                return ResourceManager.GetString("PCS_RES0059", resourceCulture);
            }
        }
        
        public static string PCS_RES0060 {
            get {
                return ResourceManager.GetString("PCS_RES0060", resourceCulture);
            }
        }
        
        public static string PCS_RES0061 {
            get {
                return ResourceManager.GetString("PCS_RES0061", resourceCulture);
            }
        }
        
        public static string PCS_RES0062 {
            get {
                return ResourceManager.GetString("PCS_RES0062", resourceCulture);
            }
        }
        
        public static string PCS_RES0064 {
            get {
                return ResourceManager.GetString("PCS_RES0064", resourceCulture);
            }
        }
        
        public static string PCS_RES0065 {
            get {
                return ResourceManager.GetString("PCS_RES0065", resourceCulture);
            }
        }
        
        public static string PCS_RES0066 {
            get {
                return ResourceManager.GetString("PCS_RES0066", resourceCulture);
            }
        }
        
        public static string PCS_RES0067 {
            get {
                return ResourceManager.GetString("PCS_RES0067", resourceCulture);
            }
        }
        
        public static string PCS_RES0068 {
            get {
                return ResourceManager.GetString("PCS_RES0068", resourceCulture);
            }
        }
        
        public static string PCS_RES0069 {
            get {
                return ResourceManager.GetString("PCS_RES0069", resourceCulture);
            }
        }
        
        public static string PCS_RES0070 {
            get {
                return ResourceManager.GetString("PCS_RES0070", resourceCulture);
            }
        }
        
        public static string PCS_RES0071 {
            get {
                return ResourceManager.GetString("PCS_RES0071", resourceCulture);
            }
        }
        
        public static string PCS_RES0072 {
            get {
                return ResourceManager.GetString("PCS_RES0072", resourceCulture);
            }
        }
        
        public static string PCS_RES0073 {
            get {
                return ResourceManager.GetString("PCS_RES0073", resourceCulture);
            }
        }
        
        public static string PCS_RES0074 {
            get {
                return ResourceManager.GetString("PCS_RES0074", resourceCulture);
            }
        }
        
        public static string PCS_RES0075 {
            get {
                return ResourceManager.GetString("PCS_RES0075", resourceCulture);
            }
        }
        
        public static string PCS_RES0076 {
            get {
                return ResourceManager.GetString("PCS_RES0076", resourceCulture);
            }
        }
        
        public static string PCS_RES0077 {
            get {
                return ResourceManager.GetString("PCS_RES0077", resourceCulture);
            }
        }
        
        public static string PCS_RES0078 {
            get {
                return ResourceManager.GetString("PCS_RES0078", resourceCulture);
            }
        }
        
        public static string PCS_RES0079 {
            get {
                return ResourceManager.GetString("PCS_RES0079", resourceCulture);
            }
        }
        
        public static string PCS_RES0080 {
            get {
                return ResourceManager.GetString("PCS_RES0080", resourceCulture);
            }
        }
        
        public static string PCS_RES0081 {
            get {
                return ResourceManager.GetString("PCS_RES0081", resourceCulture);
            }
        }
        
        public static string PCS_RES0082 {
            get {
                return ResourceManager.GetString("PCS_RES0082", resourceCulture);
            }
        }
        
        public static string PCS_RES0083 {
            get {
                return ResourceManager.GetString("PCS_RES0083", resourceCulture);
            }
        }
        
        public static string PCS_RES0084 {
            get {
                return ResourceManager.GetString("PCS_RES0084", resourceCulture);
            }
        }
        
        public static string PCS_RES0085 {
            get {
                return ResourceManager.GetString("PCS_RES0085", resourceCulture);
            }
        }
        
        public static string PCS_RES0086 {
            get {
                return ResourceManager.GetString("PCS_RES0086", resourceCulture);
            }
        }
        
        public static string PCS_RES0087 {
            get {
                return ResourceManager.GetString("PCS_RES0087", resourceCulture);
            }
        }
        
        public static string PCS_RES0088 {
            get {
                return ResourceManager.GetString("PCS_RES0088", resourceCulture);
            }
        }
        
        public static string PCS_RES0089 {
            get {
                return ResourceManager.GetString("PCS_RES0089", resourceCulture);
            }
        }
        
        public static string PCS_RES0090 {
            get {
                return ResourceManager.GetString("PCS_RES0090", resourceCulture);
            }
        }
        
        public static string PCS_RES0091 {
            get {
                return ResourceManager.GetString("PCS_RES0091", resourceCulture);
            }
        }
        
        public static string PCS_RES0092 {
            get {
                return ResourceManager.GetString("PCS_RES0092", resourceCulture);
            }
        }
        
        public static string PCS_RES0093 {
            get {
                return ResourceManager.GetString("PCS_RES0093", resourceCulture);
            }
        }
        
        public static string PCS_RES0094 {
            get {
                return ResourceManager.GetString("PCS_RES0094", resourceCulture);
            }
        }
        
        public static string PCS_RES0095 {
            get {
                return ResourceManager.GetString("PCS_RES0095", resourceCulture);
            }
        }
        
        public static string PCS_RES0096 {
            get {
                return ResourceManager.GetString("PCS_RES0096", resourceCulture);
            }
        }
        
        public static string PCS_RES0097 {
            get {
                return ResourceManager.GetString("PCS_RES0097", resourceCulture);
            }
        }
        
        public static string PCS_RES0098 {
            get {
                return ResourceManager.GetString("PCS_RES0098", resourceCulture);
            }
        }
        
        public static string PCS_RES0099 {
            get {
                return ResourceManager.GetString("PCS_RES0099", resourceCulture);
            }
        }
        
        /// <summary>
        /// From here on the numbers are again not consecutive. Each getter still reads only its own
        /// literal and never falls back to a neighbouring number.
        /// </summary>
        public static string PCS_RES0100 {
            get {
                return ResourceManager.GetString("PCS_RES0100", resourceCulture);
            }
        }
        
        public static string PCS_RES0109 {
            get {
                return ResourceManager.GetString("PCS_RES0109", resourceCulture);
            }
        }
        
        public static string PCS_RES0110 {
            get {
                return ResourceManager.GetString("PCS_RES0110", resourceCulture);
            }
        }
        
        public static string PCS_RES0111 {
            get {
                return ResourceManager.GetString("PCS_RES0111", resourceCulture);
            }
        }
        
        public static string PCS_RES0112 {
            get {
                return ResourceManager.GetString("PCS_RES0112", resourceCulture);
            }
        }
        
        public static string PCS_RES0114 {
            get {
                return ResourceManager.GetString("PCS_RES0114", resourceCulture);
            }
        }
        
        public static string PCS_RES0116 {
            get {
                return ResourceManager.GetString("PCS_RES0116", resourceCulture);
            }
        }
        
        public static string PCS_RES0118 {
            get {
                return ResourceManager.GetString("PCS_RES0118", resourceCulture);
            }
        }
        
        public static string PCS_RES0120 {
            get {
                return ResourceManager.GetString("PCS_RES0120", resourceCulture);
            }
        }
        
        /// <summary>
        /// The last property of this part of Res, built the same way as every getter above: one
        /// literal key, the shared resourceCulture, and the looked-up text returned directly.
        /// </summary>
        public static string PCS_RES0121 {
            get {
                return ResourceManager.GetString("PCS_RES0121", resourceCulture);
            }
        }
    }
}
