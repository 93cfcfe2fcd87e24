/*
 * Exposes a block of localized message texts as static read-only string properties of Res. Each
 * getter passes a key literal, spelled and cased exactly like its property name, together with
 * resourceCulture to ResourceManager.GetString, and returns the result as it comes back. Nothing
 * is stored here, so every read performs a fresh lookup, and the text follows whatever
 * resourceCulture holds at the moment of that read. The getters share only ResourceManager and
 * resourceCulture, which this code reads but never sets, so both must be ready before the first
 * property is read.
 */
namespace Kies.Locale.Resources {
    public partial class Res {
        
        /// <summary>
        /// The lookup runs on every read and its result is not cached. If resourceCulture changes
        /// between two reads, the same property can return text for two different cultures. Callers
        /// that need a stable string during one operation should read it once and keep the value.
        /// </summary>
        public static string MSG_FWU_POPUP5 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP5", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal is the property name copied verbatim. If the property is renamed and the
        /// string is left alone, the getter keeps reading the old entry. If the string is renamed
        /// and the resource data is not, the getter reads an entry that does not exist.
        /// </summary>
        public static string MSG_FWU_POPUP6 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP6", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter passes on whatever GetString yields for the key, including the result for an
        /// absent entry, with no default or substitute text. Code that formats or displays the
        /// value has to cope with that case itself.
        /// </summary>
        public static string MSG_FWU_POPUP7 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP7", resourceCulture);
            }
        }
        
        public static string MSG_FWU_POPUP8 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP8", resourceCulture);
            }
        }
        
        /// <summary>
        /// The POPUP keys in this part run from 5 through 9, with one separate property and one
        /// separate lookup for each number. Nothing here builds a key from a number, so showing
        /// them in sequence means naming each property in turn.
        /// </summary>
        public static string MSG_FWU_POPUP9 {
            get {
                return ResourceManager.GetString("MSG_FWU_POPUP9", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sits between the POPUP series and the Recovery entries by key name. Like its neighbours,
        /// it does no formatting, so any placeholders in the stored text are left for the caller to
        /// fill.
        /// </summary>
        public static string MSG_FWU_ProblemSolving {
            get {
                return ResourceManager.GetString("MSG_FWU_ProblemSolving", resourceCulture);
            }
        }
        
        /// <summary>
        /// Heads the caution series: MSG_FWU_Recovery_Caution is the unsuffixed key, followed by
        /// Desc1 through Desc8, nine keys in all. Adding a further line takes both a new resource
        /// entry and a new property of this same shape.
        /// </summary>
        public static string MSG_FWU_Recovery_Caution {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Caution", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numeric suffix is only part of the key text and is not an index. To show all eight
        /// description lines in order, a caller reads Desc1, Desc2 and so on through Desc8 by name.
        /// </summary>
        public static string MSG_FWU_Recovery_Caution_Desc1 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Caution_Desc1", resourceCulture);
            }
        }
        
        public static string MSG_FWU_Recovery_Caution_Desc2 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Caution_Desc2", resourceCulture);
            }
        }
        
        public static string MSG_FWU_Recovery_Caution_Desc3 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Caution_Desc3", resourceCulture);
            }
        }
        
        public static string MSG_FWU_Recovery_Caution_Desc4 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Caution_Desc4", resourceCulture);
            }
        }
        
        public static string MSG_FWU_Recovery_Caution_Desc5 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Caution_Desc5", resourceCulture);
            }
        }
        
        public static string MSG_FWU_Recovery_Caution_Desc6 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Caution_Desc6", resourceCulture);
            }
        }
        
        public static string MSG_FWU_Recovery_Caution_Desc7 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Caution_Desc7", resourceCulture);
            }
        }
        
        /// <summary>
        /// Desc8 is the highest caution description key here. Reading a Desc9 would need a new
        /// property, because no getter accepts a number and composes the key from it.
        /// </summary>
        public static string MSG_FWU_Recovery_Caution_Desc8 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Caution_Desc8", resourceCulture);
            }
        }
        
        /// <summary>
        /// The completion text has only Desc1 and Desc2 here, while the caution text runs to Desc8.
        /// The two series share the Recovery prefix but are independent keys, so changing one does
        /// not affect the other.
        /// </summary>
        public static string MSG_FWU_Recovery_Complete_Desc1 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Complete_Desc1", resourceCulture);
            }
        }
        
        public static string MSG_FWU_Recovery_Complete_Desc2 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Complete_Desc2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Noti1 through Noti4 are four separate keys, fetched one by one. Their order on screen is
        /// decided wherever these properties are read, not here.
        /// </summary>
        public static string MSG_FWU_Recovery_Noti1 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Noti1", resourceCulture);
            }
        }
        
        public static string MSG_FWU_Recovery_Noti2 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Noti2", resourceCulture);
            }
        }
        
        public static string MSG_FWU_Recovery_Noti3 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Noti3", resourceCulture);
            }
        }
        
        public static string MSG_FWU_Recovery_Noti4 {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Noti4", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_FWU_Recovery_Title has an underscore after Recovery, while
        /// MSG_FWU_RecoveryDeviceList just below does not. Each form is its own key, so writing the
        /// other form looks up a different entry, or none.
        /// </summary>
        public static string MSG_FWU_Recovery_Title {
            get {
                return ResourceManager.GetString("MSG_FWU_Recovery_Title", resourceCulture);
            }
        }
        
        public static string MSG_FWU_RecoveryDeviceList {
            get {
                return ResourceManager.GetString("MSG_FWU_RecoveryDeviceList", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the raw resource text unchanged. If the text carries placeholders, the caller
        /// fills them, because this getter applies no formatting and takes no arguments.
        /// </summary>
        public static string MSG_FWU_RecoveryFailDate {
            get {
                return ResourceManager.GetString("MSG_FWU_RecoveryFailDate", resourceCulture);
            }
        }
        
        public static string MSG_FWU_RecoveryNeed {
            get {
                return ResourceManager.GetString("MSG_FWU_RecoveryNeed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Service_Desc1 is the only suffixed Service description key here. The ServiceCenter keys
        /// that follow form a separate series, even though the stems look alike.
        /// </summary>
        public static string MSG_FWU_Service_Desc1 {
            get {
                return ResourceManager.GetString("MSG_FWU_Service_Desc1", resourceCulture);
            }
        }
        
        /// <summary>
        /// ServiceCenter1 through ServiceCenter6 are six independent keys with one property each. A
        /// caller showing all of them must read the six properties one after another.
        /// </summary>
        public static string MSG_FWU_ServiceCenter1 {
            get {
                return ResourceManager.GetString("MSG_FWU_ServiceCenter1", resourceCulture);
            }
        }
        
        public static string MSG_FWU_ServiceCenter2 {
            get {
                return ResourceManager.GetString("MSG_FWU_ServiceCenter2", resourceCulture);
            }
        }
        
        public static string MSG_FWU_ServiceCenter3 {
            get {
                return ResourceManager.GetString("MSG_FWU_ServiceCenter3", resourceCulture);
            }
        }
        
        public static string MSG_FWU_ServiceCenter4 {
            get {
                return ResourceManager.GetString("MSG_FWU_ServiceCenter4", resourceCulture);
            }
        }
        
        public static string MSG_FWU_ServiceCenter5 {
            get {
                return ResourceManager.GetString("MSG_FWU_ServiceCenter5", resourceCulture);
            }
        }
        
        public static string MSG_FWU_ServiceCenter6 {
            get {
                return ResourceManager.GetString("MSG_FWU_ServiceCenter6", resourceCulture);
            }
        }
        
        /// <summary>
        /// ServiceName has no numeric suffix and lies outside the ServiceCenter series, despite
        /// sharing the MSG_FWU_Service stem.
        /// </summary>
        public static string MSG_FWU_ServiceName {
            get {
                return ResourceManager.GetString("MSG_FWU_ServiceName", resourceCulture);
            }
        }
        
        public static string MSG_FWU_Start {
            get {
                return ResourceManager.GetString("MSG_FWU_Start", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps exactly the spelling of the property, "MSG_FWU_UACCancle", so the resource
        /// data must hold an entry with that same spelling for the lookup to find it.
        /// </summary>
        public static string MSG_FWU_UACCancle {
            get {
                return ResourceManager.GetString("MSG_FWU_UACCancle", resourceCulture);
            }
        }
        
        public static string MSG_FWU_UnknownDeviceType {
            get {
                return ResourceManager.GetString("MSG_FWU_UnknownDeviceType", resourceCulture);
            }
        }
        
        /// <summary>
        /// UnofficialFirmwareVersion1 through 4 form a four-key series. Each is read on its own,
        /// and no getter here joins them into one text.
        /// </summary>
        public static string MSG_FWU_UnofficialFirmwareVersion1 {
            get {
                return ResourceManager.GetString("MSG_FWU_UnofficialFirmwareVersion1", resourceCulture);
            }
        }
        
        public static string MSG_FWU_UnofficialFirmwareVersion2 {
            get {
                return ResourceManager.GetString("MSG_FWU_UnofficialFirmwareVersion2", resourceCulture);
            }
        }
        
        public static string MSG_FWU_UnofficialFirmwareVersion3 {
            get {
                return ResourceManager.GetString("MSG_FWU_UnofficialFirmwareVersion3", resourceCulture);
            }
        }
        
        public static string MSG_FWU_UnofficialFirmwareVersion4 {
            get {
                return ResourceManager.GetString("MSG_FWU_UnofficialFirmwareVersion4", resourceCulture);
            }
        }
        
        /// <summary>
        /// The keys in this run differ in casing: UPGRADE_COMPLETE and UPGRADEBINARYFILE are upper
        /// case, while Upgrade_Desc is mixed case. Each getter passes its own exact form, so the
        /// resource entries must match these forms character for character.
        /// </summary>
        public static string MSG_FWU_UPGRADE_COMPLETE {
            get {
                return ResourceManager.GetString("MSG_FWU_UPGRADE_COMPLETE", resourceCulture);
            }
        }
        
        public static string MSG_FWU_Upgrade_Desc {
            get {
                return ResourceManager.GetString("MSG_FWU_Upgrade_Desc", resourceCulture);
            }
        }
        
        public static string MSG_FWU_UPGRADEBINARYFILE {
            get {
                return ResourceManager.GetString("MSG_FWU_UPGRADEBINARYFILE", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the other FWU getters, this one takes no parameters. Any file name or progress
        /// value that belongs in the message is added by the caller after reading it.
        /// </summary>
        public static string MSG_FWU_WEBDOWNLOADINGFILE {
            get {
                return ResourceManager.GetString("MSG_FWU_WEBDOWNLOADINGFILE", resourceCulture);
            }
        }
        
        /// <summary>
        /// A second caution series with no underscore after FWU: MSG_FWUCaution1 through
        /// MSG_FWUCaution7 are separate from the MSG_FWU_Recovery_Caution keys above, and the two
        /// series cannot be swapped.
        /// </summary>
        public static string MSG_FWUCaution1 {
            get {
                return ResourceManager.GetString("MSG_FWUCaution1", resourceCulture);
            }
        }
        
        public static string MSG_FWUCaution2 {
            get {
                return ResourceManager.GetString("MSG_FWUCaution2", resourceCulture);
            }
        }
        
        public static string MSG_FWUCaution3 {
            get {
                return ResourceManager.GetString("MSG_FWUCaution3", resourceCulture);
            }
        }
        
        public static string MSG_FWUCaution4 {
            get {
                return ResourceManager.GetString("MSG_FWUCaution4", resourceCulture);
            }
        }
        
        public static string MSG_FWUCaution5 {
            get {
                return ResourceManager.GetString("MSG_FWUCaution5", resourceCulture);
            }
        }
        
        public static string MSG_FWUCaution6 {
            get {
                return ResourceManager.GetString("MSG_FWUCaution6", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_FWUCaution7 is the last of the seven keys in this series.
        /// </summary>
        public static string MSG_FWUCaution7 {
            get {
                return ResourceManager.GetString("MSG_FWUCaution7", resourceCulture);
            }
        }
        
        /// <summary>
        /// From here the keys leave the FWU prefix, and each is a standalone message looked up the
        /// same way as the FWU entries.
        /// </summary>
        public static string MSG_GetAudioCDtoPC {
            get {
                return ResourceManager.GetString("MSG_GetAudioCDtoPC", resourceCulture);
            }
        }
        
        public static string MSG_GetDataAllMediaGuide {
            get {
                return ResourceManager.GetString("MSG_GetDataAllMediaGuide", resourceCulture);
            }
        }
        
        public static string MSG_GetDeviceInfoError {
            get {
                return ResourceManager.GetString("MSG_GetDeviceInfoError", resourceCulture);
            }
        }
        
        public static string MSG_GetSelectItem {
            get {
                return ResourceManager.GetString("MSG_GetSelectItem", resourceCulture);
            }
        }
        
        public static string MSG_GoogleAccountDevice {
            get {
                return ResourceManager.GetString("MSG_GoogleAccountDevice", resourceCulture);
            }
        }
        
        public static string MSG_GoThumbnailView {
            get {
                return ResourceManager.GetString("MSG_GoThumbnailView", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the message text is fetched here. Comparing versions is not done in this getter,
        /// which returns the same text whatever versions are involved.
        /// </summary>
        public static string MSG_GreaterVersion {
            get {
                return ResourceManager.GetString("MSG_GreaterVersion", resourceCulture);
            }
        }
        
        public static string MSG_HistoryContact {
            get {
                return ResourceManager.GetString("MSG_HistoryContact", resourceCulture);
            }
        }
        
        public static string MSG_HomeScreen_Description1 {
            get {
                return ResourceManager.GetString("MSG_HomeScreen_Description1", resourceCulture);
            }
        }
        
        public static string MSG_HTMLViewingWarn {
            get {
                return ResourceManager.GetString("MSG_HTMLViewingWarn", resourceCulture);
            }
        }
        
        public static string MSG_IllegalDirectoryPath {
            get {
                return ResourceManager.GetString("MSG_IllegalDirectoryPath", resourceCulture);
            }
        }
        
        public static string MSG_ImageFileCorrupted {
            get {
                return ResourceManager.GetString("MSG_ImageFileCorrupted", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_ImportCancel, MSG_ImportContactsCanceled and MSG_ImportContactsCancle below are
        /// three distinct keys. A caller picks one by choosing the property, and reading one never
        /// falls back to another.
        /// </summary>
        public static string MSG_ImportCancel {
            get {
                return ResourceManager.GetString("MSG_ImportCancel", resourceCulture);
            }
        }
        
        public static string MSG_ImportCompleted {
            get {
                return ResourceManager.GetString("MSG_ImportCompleted", resourceCulture);
            }
        }
        
        public static string MSG_ImportContacts {
            get {
                return ResourceManager.GetString("MSG_ImportContacts", resourceCulture);
            }
        }
        
        public static string MSG_ImportContactsCanceled {
            get {
                return ResourceManager.GetString("MSG_ImportContactsCanceled", resourceCulture);
            }
        }
        
        /// <summary>
        /// Differs from MSG_ImportContactsCanceled just above only in its ending, so the two
        /// look-alike keys lead to separate entries.
        /// </summary>
        public static string MSG_ImportContactsCancle {
            get {
                return ResourceManager.GetString("MSG_ImportContactsCancle", resourceCulture);
            }
        }
        
        public static string MSG_ImportContactsFromPC {
            get {
                return ResourceManager.GetString("MSG_ImportContactsFromPC", resourceCulture);
            }
        }
        
        public static string MSG_ImportDataComplete {
            get {
                return ResourceManager.GetString("MSG_ImportDataComplete", resourceCulture);
            }
        }
        
        public static string MSG_ImportDataSize {
            get {
                return ResourceManager.GetString("MSG_ImportDataSize", resourceCulture);
            }
        }
        
        public static string MSG_ImportDataThirdpartyDevicesData {
            get {
                return ResourceManager.GetString("MSG_ImportDataThirdpartyDevicesData", resourceCulture);
            }
        }
        
        public static string MSG_Imported {
            get {
                return ResourceManager.GetString("MSG_Imported", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_ImportFromPC and MSG_ImportFromPC1 are different keys. The trailing 1 is part of the
        /// name, not a position in a list.
        /// </summary>
        public static string MSG_ImportFromPC {
            get {
                return ResourceManager.GetString("MSG_ImportFromPC", resourceCulture);
            }
        }
        
        public static string MSG_ImportFromPC1 {
            get {
                return ResourceManager.GetString("MSG_ImportFromPC1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Cancel, Complete and Fail extend the MSG_ImportFromPC1 stem into three more keys.
        /// Choosing which to show on an outcome happens where these properties are read.
        /// </summary>
        public static string MSG_ImportFromPC1Cancel {
            get {
                return ResourceManager.GetString("MSG_ImportFromPC1Cancel", resourceCulture);
            }
        }
        
        public static string MSG_ImportFromPC1Complete {
            get {
                return ResourceManager.GetString("MSG_ImportFromPC1Complete", resourceCulture);
            }
        }
        
        public static string MSG_ImportFromPC1Fail {
            get {
                return ResourceManager.GetString("MSG_ImportFromPC1Fail", resourceCulture);
            }
        }
        
        public static string MSG_ImportItemsSelected {
            get {
                return ResourceManager.GetString("MSG_ImportItemsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        /// This property starts a run of four keys on one stem: the unsuffixed key, then Complete,
        /// NoItem and Start. Each is fetched on its own.
        /// </summary>
        public static string MSG_ImportITunesPlayList {
            get {
                return ResourceManager.GetString("MSG_ImportITunesPlayList", resourceCulture);
            }
        }
        
        public static string MSG_ImportITunesPlayListComplete {
            get {
                return ResourceManager.GetString("MSG_ImportITunesPlayListComplete", resourceCulture);
            }
        }
        
        public static string MSG_ImportITunesPlayListNoItem {
            get {
                return ResourceManager.GetString("MSG_ImportITunesPlayListNoItem", resourceCulture);
            }
        }
        
        public static string MSG_ImportITunesPlayListStart {
            get {
                return ResourceManager.GetString("MSG_ImportITunesPlayListStart", resourceCulture);
            }
        }
        
        public static string MSG_ImportMusicService {
            get {
                return ResourceManager.GetString("MSG_ImportMusicService", resourceCulture);
            }
        }
        
        public static string MSG_ImportProgress {
            get {
                return ResourceManager.GetString("MSG_ImportProgress", resourceCulture);
            }
        }
        
        public static string MSG_ImportVideo {
            get {
                return ResourceManager.GetString("MSG_ImportVideo", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns fixed text only. Any counts, dates or names that belong in the
        /// message are added by the caller.
        /// </summary>
        public static string MSG_IncludeDDay {
            get {
                return ResourceManager.GetString("MSG_IncludeDDay", resourceCulture);
            }
        }
        
        public static string MSG_IncludeItemReboot {
            get {
                return ResourceManager.GetString("MSG_IncludeItemReboot", resourceCulture);
            }
        }
        
        public static string MSG_IncludeSameNameFile {
            get {
                return ResourceManager.GetString("MSG_IncludeSameNameFile", resourceCulture);
            }
        }
        
        public static string MSG_IncludeSomeAccounts {
            get {
                return ResourceManager.GetString("MSG_IncludeSomeAccounts", resourceCulture);
            }
        }
        
        /// <summary>
        /// The unsuffixed key and the one ending in 2 are separate entries. The suffix does not
        /// select a variant of one text.
        /// </summary>
        public static string MSG_IncomingOutgoingMessage {
            get {
                return ResourceManager.GetString("MSG_IncomingOutgoingMessage", resourceCulture);
            }
        }
        
        public static string MSG_IncomingOutgoingMessage2 {
            get {
                return ResourceManager.GetString("MSG_IncomingOutgoingMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        /// This pair uses a stem spelled differently from the IncomingOutgoingMessage keys just
        /// above, so searching the resource data for one spelling will not find the other.
        /// </summary>
        public static string MSG_IncommingCalled1 {
            get {
                return ResourceManager.GetString("MSG_IncommingCalled1", resourceCulture);
            }
        }
        
        public static string MSG_IncommingCalled2 {
            get {
                return ResourceManager.GetString("MSG_IncommingCalled2", resourceCulture);
            }
        }
        
        public static string MSG_InformationConsent {
            get {
                return ResourceManager.GetString("MSG_InformationConsent", resourceCulture);
            }
        }
        
        public static string MSG_InputDifferentGroupName {
            get {
                return ResourceManager.GetString("MSG_InputDifferentGroupName", resourceCulture);
            }
        }
        
        public static string MSG_InputDiffURL {
            get {
                return ResourceManager.GetString("MSG_InputDiffURL", resourceCulture);
            }
        }
        
        public static string MSG_InputFolderName {
            get {
                return ResourceManager.GetString("MSG_InputFolderName", resourceCulture);
            }
        }
        
        public static string MSG_InputRightURL {
            get {
                return ResourceManager.GetString("MSG_InputRightURL", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the message is fetched here. No timing value is read or applied by this getter.
        /// </summary>
        public static string MSG_InputTimeOut {
            get {
                return ResourceManager.GetString("MSG_InputTimeOut", resourceCulture);
            }
        }
        
        public static string MSG_InsertMemory {
            get {
                return ResourceManager.GetString("MSG_InsertMemory", resourceCulture);
            }
        }
        
        public static string MSG_Install {
            get {
                return ResourceManager.GetString("MSG_Install", resourceCulture);
            }
        }
        
        /// <summary>
        /// Install_Codec is the unsuffixed key, followed by ForAutoSync1, ForAutoSync2 and
        /// ForManualSync, four keys in all with one lookup each.
        /// </summary>
        public static string MSG_Install_Codec {
            get {
                return ResourceManager.GetString("MSG_Install_Codec", resourceCulture);
            }
        }
        
        public static string MSG_Install_Codec_ForAutoSync1 {
            get {
                return ResourceManager.GetString("MSG_Install_Codec_ForAutoSync1", resourceCulture);
            }
        }
        
        public static string MSG_Install_Codec_ForAutoSync2 {
            get {
                return ResourceManager.GetString("MSG_Install_Codec_ForAutoSync2", resourceCulture);
            }
        }
        
        public static string MSG_Install_Codec_ForManualSync {
            get {
                return ResourceManager.GetString("MSG_Install_Codec_ForManualSync", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_INSTALL_COMPLETE and the longer key after it are distinct. The extra suffix names a
        /// separate entry rather than a variant picked at run time.
        /// </summary>
        public static string MSG_INSTALL_COMPLETE {
            get {
                return ResourceManager.GetString("MSG_INSTALL_COMPLETE", resourceCulture);
            }
        }
        
        public static string MSG_INSTALL_COMPLETE_KIESAIRMESSAGE {
            get {
                return ResourceManager.GetString("MSG_INSTALL_COMPLETE_KIESAIRMESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is lower case after MSG_, exactly as the property is written. The two
        /// install_plugin_guide keys that follow keep the same casing with _01 and _02 suffixes.
        /// </summary>
        public static string MSG_install_plugin_confirm {
            get {
                return ResourceManager.GetString("MSG_install_plugin_confirm", resourceCulture);
            }
        }
        
        public static string MSG_install_plugin_guide_01 {
            get {
                return ResourceManager.GetString("MSG_install_plugin_guide_01", resourceCulture);
            }
        }
        
        public static string MSG_install_plugin_guide_02 {
            get {
                return ResourceManager.GetString("MSG_install_plugin_guide_02", resourceCulture);
            }
        }
        
        public static string MSG_InstallAndRetry {
            get {
                return ResourceManager.GetString("MSG_InstallAndRetry", resourceCulture);
            }
        }
        
        public static string MSG_InstallationWMP11 {
            get {
                return ResourceManager.GetString("MSG_InstallationWMP11", resourceCulture);
            }
        }
        
        public static string MSG_InstallButton {
            get {
                return ResourceManager.GetString("MSG_InstallButton", resourceCulture);
            }
        }
        
        public static string MSG_InstalledLatestVersion {
            get {
                return ResourceManager.GetString("MSG_InstalledLatestVersion", resourceCulture);
            }
        }
        
        public static string MSG_InstalledVersion {
            get {
                return ResourceManager.GetString("MSG_InstalledVersion", resourceCulture);
            }
        }
        
        public static string MSG_InstallKies3 {
            get {
                return ResourceManager.GetString("MSG_InstallKies3", resourceCulture);
            }
        }
        
        public static string MSG_InstallLanguage {
            get {
                return ResourceManager.GetString("MSG_InstallLanguage", resourceCulture);
            }
        }
        
        public static string MSG_InstallLanguageNotify {
            get {
                return ResourceManager.GetString("MSG_InstallLanguageNotify", resourceCulture);
            }
        }
        
        /// <summary>
        /// Three keys on one stem end in ForAdding, ForEncoding and ForPlaying. A caller reads the
        /// one that fits its own operation, because nothing here chooses between them.
        /// </summary>
        public static string MSG_InstallMyfreeCodecForAdding {
            get {
                return ResourceManager.GetString("MSG_InstallMyfreeCodecForAdding", resourceCulture);
            }
        }
        
        public static string MSG_InstallMyfreeCodecForEncoding {
            get {
                return ResourceManager.GetString("MSG_InstallMyfreeCodecForEncoding", resourceCulture);
            }
        }
        
        public static string MSG_InstallMyfreeCodecForPlaying {
            get {
                return ResourceManager.GetString("MSG_InstallMyfreeCodecForPlaying", resourceCulture);
            }
        }
        
        public static string MSG_InstallProgramUpgrade {
            get {
                return ResourceManager.GetString("MSG_InstallProgramUpgrade", resourceCulture);
            }
        }
        
        public static string MSG_InstallUSBDriver {
            get {
                return ResourceManager.GetString("MSG_InstallUSBDriver", resourceCulture);
            }
        }
        
        public static string MSG_InternalMemoryBackup {
            get {
                return ResourceManager.GetString("MSG_InternalMemoryBackup", resourceCulture);
            }
        }
        
        public static string MSG_InternalMemoryLyricsNotSeen {
            get {
                return ResourceManager.GetString("MSG_InternalMemoryLyricsNotSeen", resourceCulture);
            }
        }
        
        /// <summary>
        /// The unsuffixed setting key comes first, then Step1, Step2 and Step3, with Step3_1 and
        /// Step3_2 as further keys under Step3. That makes six keys in all, each read on its own.
        /// </summary>
        public static string MSG_InternetConnectionSharingSetting {
            get {
                return ResourceManager.GetString("MSG_InternetConnectionSharingSetting", resourceCulture);
            }
        }
        
        public static string MSG_InternetConnectionSharingSettingStep1 {
            get {
                return ResourceManager.GetString("MSG_InternetConnectionSharingSettingStep1", resourceCulture);
            }
        }
        
        public static string MSG_InternetConnectionSharingSettingStep2 {
            get {
                return ResourceManager.GetString("MSG_InternetConnectionSharingSettingStep2", resourceCulture);
            }
        }
        
        public static string MSG_InternetConnectionSharingSettingStep3 {
            get {
                return ResourceManager.GetString("MSG_InternetConnectionSharingSettingStep3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _1 and _2 after Step3 are plain key text. They are not derived from Step3, and
        /// reading Step3 does not bring in either of them.
        /// </summary>
        public static string MSG_InternetConnectionSharingSettingStep3_1 {
            get {
                return ResourceManager.GetString("MSG_InternetConnectionSharingSettingStep3_1", resourceCulture);
            }
        }
        
        public static string MSG_InternetConnectionSharingSettingStep3_2 {
            get {
                return ResourceManager.GetString("MSG_InternetConnectionSharingSettingStep3_2", resourceCulture);
            }
        }
        
        /// <summary>
        /// InuseFile1 and InuseFile2 are two separate entries. Joining them into one message is
        /// left to the caller.
        /// </summary>
        public static string MSG_InuseFile1 {
            get {
                return ResourceManager.GetString("MSG_InuseFile1", resourceCulture);
            }
        }
        
        public static string MSG_InuseFile2 {
            get {
                return ResourceManager.GetString("MSG_InuseFile2", resourceCulture);
            }
        }
        
        public static string MSG_Invalid3DSurface {
            get {
                return ResourceManager.GetString("MSG_Invalid3DSurface", resourceCulture);
            }
        }
        
        public static string MSG_InvalidDateTime {
            get {
                return ResourceManager.GetString("MSG_InvalidDateTime", resourceCulture);
            }
        }
        
        public static string MSG_InvalidDrive {
            get {
                return ResourceManager.GetString("MSG_InvalidDrive", resourceCulture);
            }
        }
        
        public static string MSG_InvalidDRMFilePlay {
            get {
                return ResourceManager.GetString("MSG_InvalidDRMFilePlay", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the message text comes from here. The rule for which characters are invalid is
        /// applied elsewhere, not in this getter.
        /// </summary>
        public static string MSG_InvalidFileNameChars {
            get {
                return ResourceManager.GetString("MSG_InvalidFileNameChars", resourceCulture);
            }
        }
        
        public static string MSG_InvalidRssError {
            get {
                return ResourceManager.GetString("MSG_InvalidRssError", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is lower case after MSG_, exactly as the property is written, and the resource
        /// entry must carry this same form.
        /// </summary>
        public static string MSG_iosnotsupport {
            get {
                return ResourceManager.GetString("MSG_iosnotsupport", resourceCulture);
            }
        }
        
        public static string MSG_IS_SELECT_SHEALTH {
            get {
                return ResourceManager.GetString("MSG_IS_SELECT_SHEALTH", resourceCulture);
            }
        }
        
        public static string MSG_IslowPCMemoryMakeSpace {
            get {
                return ResourceManager.GetString("MSG_IslowPCMemoryMakeSpace", resourceCulture);
            }
        }
        
        public static string MSG_IsNotSupported {
            get {
                return ResourceManager.GetString("MSG_IsNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        /// The seven msg_issue keys use a lower-case prefix, unlike the MSG_ keys around them. Each
        /// getter passes its own lower-case literal, so these entries must be stored in lower case
        /// too.
        /// </summary>
        public static string msg_issue_approval {
            get {
                return ResourceManager.GetString("msg_issue_approval", resourceCulture);
            }
        }
        
        public static string msg_issue_error_channel_feedurl {
            get {
                return ResourceManager.GetString("msg_issue_error_channel_feedurl", resourceCulture);
            }
        }
        
        public static string msg_issue_error_feedurl {
            get {
                return ResourceManager.GetString("msg_issue_error_feedurl", resourceCulture);
            }
        }
        
        /// <summary>
        /// Three feedurl keys sit side by side: error_channel_feedurl, error_feedurl and
        /// error_report_feedurl. Each is read on its own and none includes another.
        /// </summary>
        public static string msg_issue_error_report_feedurl {
            get {
                return ResourceManager.GetString("msg_issue_error_report_feedurl", resourceCulture);
            }
        }
        
        public static string msg_issue_error_type {
            get {
                return ResourceManager.GetString("msg_issue_error_type", resourceCulture);
            }
        }
        
        public static string msg_issue_no_data {
            get {
                return ResourceManager.GetString("msg_issue_no_data", resourceCulture);
            }
        }
        
        public static string msg_issue_unapproved {
            get {
                return ResourceManager.GetString("msg_issue_unapproved", resourceCulture);
            }
        }
        
        /// <summary>
        /// IsVideoEncoding has two related keys after it, ending in Canceled and Ended. Which of
        /// the three to show is decided by the code that reads them.
        /// </summary>
        public static string MSG_IsVideoEncoding {
            get {
                return ResourceManager.GetString("MSG_IsVideoEncoding", resourceCulture);
            }
        }
        
        public static string MSG_IsVideoEncodingCanceled {
            get {
                return ResourceManager.GetString("MSG_IsVideoEncodingCanceled", resourceCulture);
            }
        }
        
        public static string MSG_IsVideoEncodingEnded {
            get {
                return ResourceManager.GetString("MSG_IsVideoEncodingEnded", resourceCulture);
            }
        }
        
        public static string MSG_ItemBookmarkNotice {
            get {
                return ResourceManager.GetString("MSG_ItemBookmarkNotice", resourceCulture);
            }
        }
        
        public static string MSG_ItemContents {
            get {
                return ResourceManager.GetString("MSG_ItemContents", resourceCulture);
            }
        }
        
        public static string MSG_ItemContentsNotice {
            get {
                return ResourceManager.GetString("MSG_ItemContentsNotice", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the message text only. No list of the excluded items is attached by this getter.
        /// </summary>
        public static string MSG_ItemsExcludedBackupErrors {
            get {
                return ResourceManager.GetString("MSG_ItemsExcludedBackupErrors", resourceCulture);
            }
        }
        
        public static string MSG_ItemsLoading {
            get {
                return ResourceManager.GetString("MSG_ItemsLoading", resourceCulture);
            }
        }
        
        public static string MSG_ITPolicyError {
            get {
                return ResourceManager.GetString("MSG_ITPolicyError", resourceCulture);
            }
        }
        
        public static string MSG_iTunePodcastUse {
            get {
                return ResourceManager.GetString("MSG_iTunePodcastUse", resourceCulture);
            }
        }
        
        public static string MSG_iTunes {
            get {
                return ResourceManager.GetString("MSG_iTunes", resourceCulture);
            }
        }
        
        public static string MSG_iTunesPodcastImport {
            get {
                return ResourceManager.GetString("MSG_iTunesPodcastImport", resourceCulture);
            }
        }
        
        /// <summary>
        /// Guide1 and Guide2 follow the unsuffixed import key above, and each is read on its own.
        /// </summary>
        public static string MSG_iTunesPodcastImportGuide1 {
            get {
                return ResourceManager.GetString("MSG_iTunesPodcastImportGuide1", resourceCulture);
            }
        }
        
        public static string MSG_iTunesPodcastImportGuide2 {
            get {
                return ResourceManager.GetString("MSG_iTunesPodcastImportGuide2", resourceCulture);
            }
        }
        
        public static string MSG_ItWillTransferToSameSyncAccount {
            get {
                return ResourceManager.GetString("MSG_ItWillTransferToSameSyncAccount", resourceCulture);
            }
        }
        
        public static string MSG_KeepGoing {
            get {
                return ResourceManager.GetString("MSG_KeepGoing", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key combination series starts with an unsuffixed key and continues with 2 through 6.
        /// That makes six keys, with no key ending in 1.
        /// </summary>
        public static string MSG_KeyCombination {
            get {
                return ResourceManager.GetString("MSG_KeyCombination", resourceCulture);
            }
        }
        
        public static string MSG_KeyCombination2 {
            get {
                return ResourceManager.GetString("MSG_KeyCombination2", resourceCulture);
            }
        }
        
        public static string MSG_KeyCombination3 {
            get {
                return ResourceManager.GetString("MSG_KeyCombination3", resourceCulture);
            }
        }
        
        public static string MSG_KeyCombination4 {
            get {
                return ResourceManager.GetString("MSG_KeyCombination4", resourceCulture);
            }
        }
        
        public static string MSG_KeyCombination5 {
            get {
                return ResourceManager.GetString("MSG_KeyCombination5", resourceCulture);
            }
        }
        
        public static string MSG_KeyCombination6 {
            get {
                return ResourceManager.GetString("MSG_KeyCombination6", resourceCulture);
            }
        }
        
        /// <summary>
        /// Description and DisplayName share one stem but are separate keys. Reading one does not
        /// load the other.
        /// </summary>
        public static string MSG_KiesAgent_Description {
            get {
                return ResourceManager.GetString("MSG_KiesAgent_Description", resourceCulture);
            }
        }
        
        public static string MSG_KiesAgent_DisplayName {
            get {
                return ResourceManager.GetString("MSG_KiesAgent_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        /// InfoGuid_1 through InfoGuid_6 carry an underscore before each number. A key written
        /// without that underscore would name a different, absent entry.
        /// </summary>
        public static string MSG_KiesAirMessageInfoGuid_1 {
            get {
                return ResourceManager.GetString("MSG_KiesAirMessageInfoGuid_1", resourceCulture);
            }
        }
        
        public static string MSG_KiesAirMessageInfoGuid_2 {
            get {
                return ResourceManager.GetString("MSG_KiesAirMessageInfoGuid_2", resourceCulture);
            }
        }
        
        public static string MSG_KiesAirMessageInfoGuid_3 {
            get {
                return ResourceManager.GetString("MSG_KiesAirMessageInfoGuid_3", resourceCulture);
            }
        }
        
        public static string MSG_KiesAirMessageInfoGuid_4 {
            get {
                return ResourceManager.GetString("MSG_KiesAirMessageInfoGuid_4", resourceCulture);
            }
        }
        
        public static string MSG_KiesAirMessageInfoGuid_5 {
            get {
                return ResourceManager.GetString("MSG_KiesAirMessageInfoGuid_5", resourceCulture);
            }
        }
        
        public static string MSG_KiesAirMessageInfoGuid_6 {
            get {
                return ResourceManager.GetString("MSG_KiesAirMessageInfoGuid_6", resourceCulture);
            }
        }
        
        public static string MSG_KiescastInstallNotity {
            get {
                return ResourceManager.GetString("MSG_KiescastInstallNotity", resourceCulture);
            }
        }
        
        public static string MSG_KiesDataImportedLibrary {
            get {
                return ResourceManager.GetString("MSG_KiesDataImportedLibrary", resourceCulture);
            }
        }
        
        public static string MSG_KiesDBUpdating {
            get {
                return ResourceManager.GetString("MSG_KiesDBUpdating", resourceCulture);
            }
        }
        
        public static string MSG_KiesField {
            get {
                return ResourceManager.GetString("MSG_KiesField", resourceCulture);
            }
        }
        
        public static string MSG_KiesShuttingDown {
            get {
                return ResourceManager.GetString("MSG_KiesShuttingDown", resourceCulture);
            }
        }
        
        public static string MSG_KiesUpdating {
            get {
                return ResourceManager.GetString("MSG_KiesUpdating", resourceCulture);
            }
        }
        
        /// <summary>
        /// The NotAvailable pair and the Login pair below use different stems, so their four keys
        /// cannot be built from one shared prefix. Each needs its exact literal.
        /// </summary>
        public static string MSG_KT_MusicSotreNotAvailable1 {
            get {
                return ResourceManager.GetString("MSG_KT_MusicSotreNotAvailable1", resourceCulture);
            }
        }
        
        public static string MSG_KT_MusicSotreNotAvailable2 {
            get {
                return ResourceManager.GetString("MSG_KT_MusicSotreNotAvailable2", resourceCulture);
            }
        }
        
        public static string MSG_KT_MusicStoreLogin1 {
            get {
                return ResourceManager.GetString("MSG_KT_MusicStoreLogin1", resourceCulture);
            }
        }
        
        public static string MSG_KT_MusicStoreLogin2 {
            get {
                return ResourceManager.GetString("MSG_KT_MusicStoreLogin2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns fixed text. Any date shown with it is supplied and formatted by the
        /// caller.
        /// </summary>
        public static string MSG_LastBackupDate {
            get {
                return ResourceManager.GetString("MSG_LastBackupDate", resourceCulture);
            }
        }
        
        public static string MSG_LastestUpdate {
            get {
                return ResourceManager.GetString("MSG_LastestUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter here, this one has no setter. The returned text can change only
        /// through the resource data or resourceCulture, never through assignment by calling code.
        /// </summary>
        public static string MSG_LgLanbeRixSite {
            get {
                return ResourceManager.GetString("MSG_LgLanbeRixSite", resourceCulture);
            }
        }
    }
}
