/*
 * Exposes localized message texts as static, read-only string properties of the partial class Res,
 * one property per resource key. Each getter passes a literal key, identical in every case here to
 * the property's own name, together with resourceCulture to ResourceManager.GetString and returns
 * the result unchanged. Nothing is cached, formatted or checked: every read repeats the lookup, so
 * the text follows whatever resourceCulture holds at that moment, and a key without an entry
 * yields whatever GetString returns for it. The getters do not modify ResourceManager or
 * resourceCulture, and they need no order of calls beyond those two being usable when a property
 * is read.
 */
namespace Kies.Locale.Resources {
    public partial class Res {
        
        /// <summary>
        /// Static with no setter, so callers read it as Res.MSG_PIMS_Exclude without an instance.
        /// The returned text can be changed only through the resource entry or through
        /// resourceCulture, never by assigning to the property.
        /// </summary>
        public static string MSG_PIMS_Exclude {
            get {
                // The lookup runs again on every access because no field stores the result, so two
                // reads made on either side of a change to resourceCulture can return different
                // text. A caller that needs one stable value across such a change must keep its
                // own copy.
                return ResourceManager.GetString("MSG_PIMS_Exclude", resourceCulture);
            }
        }
        
        /// <summary>
        /// A separate key from MSG_PIMS_Exclude. The getter takes no input, so any choice between
        /// the two texts is made by the caller, which reads whichever property it needs.
        /// </summary>
        public static string MSG_PIMS_Overwrite {
            get {
                return ResourceManager.GetString("MSG_PIMS_Overwrite", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is a string literal rather than an expression built from the property, so
        /// renaming the property leaves the lookup intact. Editing only the literal detaches the
        /// property from its entry, and the getter then returns whatever GetString gives for that
        /// unknown key.
        /// </summary>
        public static string MSG_PIMSSyncAfterInitialAutoStartSync {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncAfterInitialAutoStartSync", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value comes back exactly as stored, with no trimming, joining or substitution here.
        /// Any placeholder or line break inside the entry reaches the caller untouched, and filling
        /// it in is the caller's job.
        /// </summary>
        public static string MSG_PIMSSyncConflict {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncConflict", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_PIMSSyncDeletedBoth, MSG_PIMSSyncDeletedOneSide and the two WillbeDeleted properties
        /// below are four independent keys. None derives its text from another, so editing one
        /// entry leaves the other three as they were.
        /// </summary>
        public static string MSG_PIMSSyncDeletedBoth {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncDeletedBoth", resourceCulture);
            }
        }
        
        /// <summary>
        /// Shares a prefix with MSG_PIMSSyncDeletedBoth, but the prefix creates no link at lookup
        /// time: GetString is given the whole literal, so each of these getters reaches only its
        /// own entry.
        /// </summary>
        public static string MSG_PIMSSyncDeletedOneSide {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncDeletedOneSide", resourceCulture);
            }
        }
        
        public static string MSG_PIMSSyncGoogle {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncGoogle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digit is part of the key, not an index. Error1 and Error2 are separate entries read
        /// through separate properties, and nothing here combines them, so a caller that shows both
        /// must read both and join them itself.
        /// </summary>
        public static string MSG_PIMSSyncGoogleError1 {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncGoogleError1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Written the same way as MSG_PIMSSyncGoogleError1. No getter here builds a key from a
        /// number at run time, so a third text in this series would need both a new resource entry
        /// and a new property of this shape.
        /// </summary>
        public static string MSG_PIMSSyncGoogleError2 {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncGoogleError2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The culture comes only from resourceCulture, because the property takes no culture
        /// argument. Code that wants this text for some other culture has to call the resource
        /// manager itself instead of using the property.
        /// </summary>
        public static string MSG_PIMSSyncInitial {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncInitial", resourceCulture);
            }
        }
        
        /// <summary>
        /// Read independently of MSG_PIMSSyncInitial and MSG_PIMSSyncInitialWarning. None of these
        /// getters depends on another's result, so callers may read the three in any order or skip
        /// any of them.
        /// </summary>
        public static string MSG_PIMSSyncInitialComment {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncInitialComment", resourceCulture);
            }
        }
        
        public static string MSG_PIMSSyncInitialWarning {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncInitialWarning", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter has no null check and no fallback text of its own. Whatever GetString hands
        /// back for this key, including the case where the entry is absent, is passed straight to
        /// the caller, which must test for it if that matters.
        /// </summary>
        public static string MSG_PIMSSyncNotDelete {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncNotDelete", resourceCulture);
            }
        }
        
        /// <summary>
        /// Status1, Status2 and Status3 are three fixed keys. No getter selects among them by a
        /// number, so code that picks a status text from a value must map that value to the
        /// matching property itself.
        /// </summary>
        public static string MSG_PIMSSyncStatus1 {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncStatus1", resourceCulture);
            }
        }
        
        public static string MSG_PIMSSyncStatus2 {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncStatus2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The last of the numbered status keys. Adding a fourth entry to the resources alone would
        /// not make it reachable through Res; a matching property has to be written as well.
        /// </summary>
        public static string MSG_PIMSSyncStatus3 {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncStatus3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal keeps the exact character sequence of the property name, including the case
        /// of "Willbe". It must match the resource entry character for character, unless the
        /// resource manager has been set to ignore case.
        /// </summary>
        public static string MSG_PIMSSyncWillbeDeletedBoth {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncWillbeDeletedBoth", resourceCulture);
            }
        }
        
        /// <summary>
        /// Paired with MSG_PIMSSyncWillbeDeletedBoth the same way the two Deleted properties above
        /// are paired. All four are fetched by separate literals, so no call reaches more than one
        /// entry.
        /// </summary>
        public static string MSG_PIMSSyncWillbeDeletedOneSide {
            get {
                return ResourceManager.GetString("MSG_PIMSSyncWillbeDeletedOneSide", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns only the resource text. The property takes no input and keeps no other value, so
        /// nothing entered by a user passes through it.
        /// </summary>
        public static string MSG_PinCode {
            get {
                return ResourceManager.GetString("MSG_PinCode", resourceCulture);
            }
        }
        
        /// <summary>
        /// A separate entry from MSG_PinCode, looked up by its own full key. Changing one of the
        /// two entries has no effect on what the other getter returns.
        /// </summary>
        public static string MSG_PinCodeGuide {
            get {
                return ResourceManager.GetString("MSG_PinCodeGuide", resourceCulture);
            }
        }
        
        public static string MSG_PlayfromPreviousPosition {
            get {
                return ResourceManager.GetString("MSG_PlayfromPreviousPosition", resourceCulture);
            }
        }
        
        /// <summary>
        /// The digit belongs to the key literal and is not a parameter. Reading this property
        /// always asks for this single entry, whatever other values the surrounding code is working
        /// with.
        /// </summary>
        public static string MSG_PlayKies3 {
            get {
                return ResourceManager.GetString("MSG_PlayKies3", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each access performs the lookup anew, so reading this property inside a loop repeats the
        /// resource lookup on every pass. A caller that uses the text many times can read it once
        /// and reuse the string.
        /// </summary>
        public static string MSG_PlayListDelete {
            get {
                return ResourceManager.GetString("MSG_PlayListDelete", resourceCulture);
            }
        }
        
        public static string MSG_PlayOnlyDevice {
            get {
                return ResourceManager.GetString("MSG_PlayOnlyDevice", resourceCulture);
            }
        }
        
        public static string MSG_PlayReadyInstall {
            get {
                return ResourceManager.GetString("MSG_PlayReadyInstall", resourceCulture);
            }
        }
        
        public static string MSG_PlaySongLyricsSee {
            get {
                return ResourceManager.GetString("MSG_PlaySongLyricsSee", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_PleaseRetryAgain and MSG_PleaseWait are independent keys. Reading one never triggers
        /// a lookup of the other.
        /// </summary>
        public static string MSG_PleaseRetryAgain {
            get {
                return ResourceManager.GetString("MSG_PleaseRetryAgain", resourceCulture);
            }
        }
        
        public static string MSG_PleaseWait {
            get {
                return ResourceManager.GetString("MSG_PleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four MSG_PodcastAboutOPML properties are read one key at a time. Nothing here orders
        /// or concatenates them, so any sequence implied by the digits has to be kept by the
        /// caller.
        /// </summary>
        public static string MSG_PodcastAboutOPML1 {
            get {
                return ResourceManager.GetString("MSG_PodcastAboutOPML1", resourceCulture);
            }
        }
        
        public static string MSG_PodcastAboutOPML2 {
            get {
                return ResourceManager.GetString("MSG_PodcastAboutOPML2", resourceCulture);
            }
        }
        
        public static string MSG_PodcastAboutOPML3 {
            get {
                return ResourceManager.GetString("MSG_PodcastAboutOPML3", resourceCulture);
            }
        }
        
        /// <summary>
        /// Ends the numbered series of four. A fifth entry in the resources would not be reachable
        /// through Res without a new property written like this one.
        /// </summary>
        public static string MSG_PodcastAboutOPML4 {
            get {
                return ResourceManager.GetString("MSG_PodcastAboutOPML4", resourceCulture);
            }
        }
        
        public static string MSG_PodcastAddBurnOnlyComplete {
            get {
                return ResourceManager.GetString("MSG_PodcastAddBurnOnlyComplete", resourceCulture);
            }
        }
        
        public static string MSG_PodcastAddChannel {
            get {
                return ResourceManager.GetString("MSG_PodcastAddChannel", resourceCulture);
            }
        }
        
        public static string MSG_PodcastAddNewChannel {
            get {
                return ResourceManager.GetString("MSG_PodcastAddNewChannel", resourceCulture);
            }
        }
        
        public static string MSG_PodcastAlreadyDownloadPost {
            get {
                return ResourceManager.GetString("MSG_PodcastAlreadyDownloadPost", resourceCulture);
            }
        }
        
        public static string MSG_PodcastapplicationNotify {
            get {
                return ResourceManager.GetString("MSG_PodcastapplicationNotify", resourceCulture);
            }
        }
        
        public static string MSG_PodcastBurnCD {
            get {
                return ResourceManager.GetString("MSG_PodcastBurnCD", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_PodcastBurnCDChannelItemZero and MSG_PodcastBurnCDPostItemZero differ only in the
        /// middle of the key. GetString matches the whole literal, so the two never share an entry,
        /// even if their texts happen to be the same.
        /// </summary>
        public static string MSG_PodcastBurnCDChannelItemZero {
            get {
                return ResourceManager.GetString("MSG_PodcastBurnCDChannelItemZero", resourceCulture);
            }
        }
        
        public static string MSG_PodcastBurnCDPostItemZero {
            get {
                return ResourceManager.GetString("MSG_PodcastBurnCDPostItemZero", resourceCulture);
            }
        }
        
        public static string MSG_PodcastCancelDownload {
            get {
                return ResourceManager.GetString("MSG_PodcastCancelDownload", resourceCulture);
            }
        }
        
        public static string MSG_PodcastCancelDownloadPost {
            get {
                return ResourceManager.GetString("MSG_PodcastCancelDownloadPost", resourceCulture);
            }
        }
        
        public static string MSG_PodcastCancelSendDevice {
            get {
                return ResourceManager.GetString("MSG_PodcastCancelSendDevice", resourceCulture);
            }
        }
        
        public static string MSG_PodcastCancelSubscription {
            get {
                return ResourceManager.GetString("MSG_PodcastCancelSubscription", resourceCulture);
            }
        }
        
        public static string MSG_PodcastChangeChannelURL {
            get {
                return ResourceManager.GetString("MSG_PodcastChangeChannelURL", resourceCulture);
            }
        }
        
        public static string MSG_PodcastChannelUpdateError {
            get {
                return ResourceManager.GetString("MSG_PodcastChannelUpdateError", resourceCulture);
            }
        }
        
        public static string MSG_PodcastCheckDeleteChannelFile {
            get {
                return ResourceManager.GetString("MSG_PodcastCheckDeleteChannelFile", resourceCulture);
            }
        }
        
        public static string MSG_PodcastConnectDevice {
            get {
                return ResourceManager.GetString("MSG_PodcastConnectDevice", resourceCulture);
            }
        }
        
        public static string MSG_PodcastContentsInfo {
            get {
                return ResourceManager.GetString("MSG_PodcastContentsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal is exactly "MSG_PodcastDele2", while its neighbour's is
        /// "MSG_PodcastDelete1". Code that builds one key from the other by changing only the digit
        /// would not reach this entry, so each must be read through its own property.
        /// </summary>
        public static string MSG_PodcastDele2 {
            get {
                return ResourceManager.GetString("MSG_PodcastDele2", resourceCulture);
            }
        }
        
        public static string MSG_PodcastDelete1 {
            get {
                return ResourceManager.GetString("MSG_PodcastDelete1", resourceCulture);
            }
        }
        
        public static string MSG_PodcastDeleteChannel {
            get {
                return ResourceManager.GetString("MSG_PodcastDeleteChannel", resourceCulture);
            }
        }
        
        /// <summary>
        /// A separate key from MSG_PodcastDeleteChannel. The getter ignores counts, so choosing
        /// between the single and the _Multi text for a given number of items is done by the
        /// caller.
        /// </summary>
        public static string MSG_PodcastDeleteChannel_Multi {
            get {
                return ResourceManager.GetString("MSG_PodcastDeleteChannel_Multi", resourceCulture);
            }
        }
        
        public static string MSG_PodcastDeleteChannelItemZero {
            get {
                return ResourceManager.GetString("MSG_PodcastDeleteChannelItemZero", resourceCulture);
            }
        }
        
        public static string MSG_PodcastDeleteComplete {
            get {
                return ResourceManager.GetString("MSG_PodcastDeleteComplete", resourceCulture);
            }
        }
        
        public static string MSG_PodcastDeleteEpisod {
            get {
                return ResourceManager.GetString("MSG_PodcastDeleteEpisod", resourceCulture);
            }
        }
        
        public static string MSG_PodcastDeleteGroup {
            get {
                return ResourceManager.GetString("MSG_PodcastDeleteGroup", resourceCulture);
            }
        }
        
        public static string MSG_PodcastDeletePost {
            get {
                return ResourceManager.GetString("MSG_PodcastDeletePost", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore is part of the literal, so this property reaches a different entry from
        /// MSG_PodcastDeletePost, and the two texts can be edited independently.
        /// </summary>
        public static string MSG_PodcastDeletePost_Multi {
            get {
                return ResourceManager.GetString("MSG_PodcastDeletePost_Multi", resourceCulture);
            }
        }
        
        public static string MSG_PodcastDeletePostItemZero {
            get {
                return ResourceManager.GetString("MSG_PodcastDeletePostItemZero", resourceCulture);
            }
        }
        
        /// <summary>
        /// Differs from MSG_PodcastDeletePostItemZero only by the trailing digit, yet it is a
        /// distinct entry. Removing either resource entry affects only the getter that names it.
        /// </summary>
        public static string MSG_PodcastDeletePostItemZero1 {
            get {
                return ResourceManager.GetString("MSG_PodcastDeletePostItemZero1", resourceCulture);
            }
        }
        
        public static string MSG_PodcastDownloadAgain {
            get {
                return ResourceManager.GetString("MSG_PodcastDownloadAgain", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three FromService keys, Cancel, Complete and Downloading, are each read through
        /// their own getter. None of them changes state, so reading the text does not signal any
        /// download event by itself.
        /// </summary>
        public static string MSG_PodcastDownloadCancelFromService {
            get {
                return ResourceManager.GetString("MSG_PodcastDownloadCancelFromService", resourceCulture);
            }
        }
        
        public static string MSG_PodcastDownloadCompleteFromService {
            get {
                return ResourceManager.GetString("MSG_PodcastDownloadCompleteFromService", resourceCulture);
            }
        }
        
        public static string MSG_PodcastDownloadingFromService {
            get {
                return ResourceManager.GetString("MSG_PodcastDownloadingFromService", resourceCulture);
            }
        }
        
        public static string MSG_PodcastDownloadPostItemZero {
            get {
                return ResourceManager.GetString("MSG_PodcastDownloadPostItemZero", resourceCulture);
            }
        }
        
        public static string MSG_PodcastErrorDeletedDownloadFile {
            get {
                return ResourceManager.GetString("MSG_PodcastErrorDeletedDownloadFile", resourceCulture);
            }
        }
        
        public static string MSG_PodcastErrorDownloadEpisod {
            get {
                return ResourceManager.GetString("MSG_PodcastErrorDownloadEpisod", resourceCulture);
            }
        }
        
        public static string MSG_PodcastErrorDownloadPost {
            get {
                return ResourceManager.GetString("MSG_PodcastErrorDownloadPost", resourceCulture);
            }
        }
        
        /// <summary>
        /// Multi-item counterpart of MSG_PodcastErrorDownloadPost, fetched through its own literal.
        /// As with the other _Multi keys, the caller decides which of the pair fits the situation.
        /// </summary>
        public static string MSG_PodcastErrorDownloadPost_Multi {
            get {
                return ResourceManager.GetString("MSG_PodcastErrorDownloadPost_Multi", resourceCulture);
            }
        }
        
        public static string MSG_PodcastExistChannel {
            get {
                return ResourceManager.GetString("MSG_PodcastExistChannel", resourceCulture);
            }
        }
        
        public static string MSG_PodcastExistGroup {
            get {
                return ResourceManager.GetString("MSG_PodcastExistGroup", resourceCulture);
            }
        }
        
        public static string MSG_PodcastExportChannelListComplete {
            get {
                return ResourceManager.GetString("MSG_PodcastExportChannelListComplete", resourceCulture);
            }
        }
        
        public static string MSG_PodcastGroupLengthExceed {
            get {
                return ResourceManager.GetString("MSG_PodcastGroupLengthExceed", resourceCulture);
            }
        }
        
        public static string MSG_PodcastGroupNameNull {
            get {
                return ResourceManager.GetString("MSG_PodcastGroupNameNull", resourceCulture);
            }
        }
        
        public static string MSG_PodcastImportChannelListComplete {
            get {
                return ResourceManager.GetString("MSG_PodcastImportChannelListComplete", resourceCulture);
            }
        }
        
        /// <summary>
        /// A long key like this one is still matched as a single literal. It is not assembled from
        /// MSG_PodcastImportChannelListComplete plus a suffix, so editing one entry leaves the
        /// other untouched.
        /// </summary>
        public static string MSG_PodcastImportChannelListCompleteWithoutExist {
            get {
                return ResourceManager.GetString("MSG_PodcastImportChannelListCompleteWithoutExist", resourceCulture);
            }
        }
        
        public static string MSG_PodcastInsertOrderName {
            get {
                return ResourceManager.GetString("MSG_PodcastInsertOrderName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal must match the resource entry exactly as written. Changing its spelling here
        /// without changing the entry breaks the lookup, even though the code still compiles.
        /// </summary>
        public static string MSG_PodcastLaodList {
            get {
                return ResourceManager.GetString("MSG_PodcastLaodList", resourceCulture);
            }
        }
        
        public static string MSG_PodcastLockedDevice {
            get {
                return ResourceManager.GetString("MSG_PodcastLockedDevice", resourceCulture);
            }
        }
        
        public static string MSG_PodcastMainDescription {
            get {
                return ResourceManager.GetString("MSG_PodcastMainDescription", resourceCulture);
            }
        }
        
        public static string MSG_PodcastMessageCancelSubscription {
            get {
                return ResourceManager.GetString("MSG_PodcastMessageCancelSubscription", resourceCulture);
            }
        }
        
        public static string MSG_PodcastModifyChannel {
            get {
                return ResourceManager.GetString("MSG_PodcastModifyChannel", resourceCulture);
            }
        }
        
        public static string MSG_PodcastModifyChannelAlert {
            get {
                return ResourceManager.GetString("MSG_PodcastModifyChannelAlert", resourceCulture);
            }
        }
        
        public static string MSG_PodcastNoAddedChannel {
            get {
                return ResourceManager.GetString("MSG_PodcastNoAddedChannel", resourceCulture);
            }
        }
        
        public static string MSG_PodcastNoDownloadPost {
            get {
                return ResourceManager.GetString("MSG_PodcastNoDownloadPost", resourceCulture);
            }
        }
        
        public static string MSG_PodcastNotAvailableRSSUrl {
            get {
                return ResourceManager.GetString("MSG_PodcastNotAvailableRSSUrl", resourceCulture);
            }
        }
        
        public static string MSG_PodcastNotDeletedDownloadedPost {
            get {
                return ResourceManager.GetString("MSG_PodcastNotDeletedDownloadedPost", resourceCulture);
            }
        }
        
        public static string MSG_PodcastNotDownload {
            get {
                return ResourceManager.GetString("MSG_PodcastNotDownload", resourceCulture);
            }
        }
        
        public static string MSG_PodcastNotDownloadFile {
            get {
                return ResourceManager.GetString("MSG_PodcastNotDownloadFile", resourceCulture);
            }
        }
        
        public static string MSG_PodcastNotPodcastChannel {
            get {
                return ResourceManager.GetString("MSG_PodcastNotPodcastChannel", resourceCulture);
            }
        }
        
        public static string MSG_PodcastNotSameBeforeChannel {
            get {
                return ResourceManager.GetString("MSG_PodcastNotSameBeforeChannel", resourceCulture);
            }
        }
        
        public static string MSG_PodcastOpmlChannelSelect1 {
            get {
                return ResourceManager.GetString("MSG_PodcastOpmlChannelSelect1", resourceCulture);
            }
        }
        
        public static string MSG_PodcastOpmlChannelSelect2 {
            get {
                return ResourceManager.GetString("MSG_PodcastOpmlChannelSelect2", resourceCulture);
            }
        }
        
        public static string MSG_PodcastRSSChecking {
            get {
                return ResourceManager.GetString("MSG_PodcastRSSChecking", resourceCulture);
            }
        }
        
        public static string MSG_PodcastSelectDevice {
            get {
                return ResourceManager.GetString("MSG_PodcastSelectDevice", resourceCulture);
            }
        }
        
        public static string MSG_PodcastSelectImport {
            get {
                return ResourceManager.GetString("MSG_PodcastSelectImport", resourceCulture);
            }
        }
        
        public static string MSG_PodcastSelectMemory {
            get {
                return ResourceManager.GetString("MSG_PodcastSelectMemory", resourceCulture);
            }
        }
        
        public static string MSG_PodcastSendDeviceChannelItemZero {
            get {
                return ResourceManager.GetString("MSG_PodcastSendDeviceChannelItemZero", resourceCulture);
            }
        }
        
        public static string MSG_PodcastSendDeviceOnlyComplete {
            get {
                return ResourceManager.GetString("MSG_PodcastSendDeviceOnlyComplete", resourceCulture);
            }
        }
        
        public static string MSG_PodcastSendDevicePostItemZero {
            get {
                return ResourceManager.GetString("MSG_PodcastSendDevicePostItemZero", resourceCulture);
            }
        }
        
        public static string MSG_PodcastServiceDisabledAlert {
            get {
                return ResourceManager.GetString("MSG_PodcastServiceDisabledAlert", resourceCulture);
            }
        }
        
        public static string MSG_PodcastStandby {
            get {
                return ResourceManager.GetString("MSG_PodcastStandby", resourceCulture);
            }
        }
        
        public static string MSG_PodcastwithUsersWorld {
            get {
                return ResourceManager.GetString("MSG_PodcastwithUsersWorld", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_PodcastWrongOPMLFile and MSG_PodcastWrongPassword are separate entries. Neither
        /// getter inspects a file or a password; each only returns stored text.
        /// </summary>
        public static string MSG_PodcastWrongOPMLFile {
            get {
                return ResourceManager.GetString("MSG_PodcastWrongOPMLFile", resourceCulture);
            }
        }
        
        public static string MSG_PodcastWrongPassword {
            get {
                return ResourceManager.GetString("MSG_PodcastWrongPassword", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MSG_Popup properties that follow are plain lookups like the others. Nothing here
        /// shows or closes any window; displaying the text is left to whoever reads it.
        /// </summary>
        public static string MSG_PopupCall {
            get {
                return ResourceManager.GetString("MSG_PopupCall", resourceCulture);
            }
        }
        
        public static string MSG_PopupDisconnect {
            get {
                return ResourceManager.GetString("MSG_PopupDisconnect", resourceCulture);
            }
        }
        
        public static string MSG_PopupDiskFull1 {
            get {
                return ResourceManager.GetString("MSG_PopupDiskFull1", resourceCulture);
            }
        }
        
        public static string MSG_PopupLowBattery {
            get {
                return ResourceManager.GetString("MSG_PopupLowBattery", resourceCulture);
            }
        }
        
        public static string MSG_PopupOtherTask {
            get {
                return ResourceManager.GetString("MSG_PopupOtherTask", resourceCulture);
            }
        }
        
        public static string MSG_PopupRestoreCancel {
            get {
                return ResourceManager.GetString("MSG_PopupRestoreCancel", resourceCulture);
            }
        }
        
        public static string MSG_PopupRetry {
            get {
                return ResourceManager.GetString("MSG_PopupRetry", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter here, the property has no parameters. A caller that needs the text to
        /// mention a specific item has to combine it with that item itself.
        /// </summary>
        public static string MSG_PopupSelectRestoreItem {
            get {
                return ResourceManager.GetString("MSG_PopupSelectRestoreItem", resourceCulture);
            }
        }
        
        public static string MSG_PostPhoto {
            get {
                return ResourceManager.GetString("MSG_PostPhoto", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the spelling in the literal. It must match the resource entry exactly, so
        /// the spelling should be changed only together with the entry and every property that
        /// names it.
        /// </summary>
        public static string MSG_PrefareToPlayMusic {
            get {
                return ResourceManager.GetString("MSG_PrefareToPlayMusic", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Photo variant is fetched by its own literal, separately from the Music one above.
        /// Both read resourceCulture at the moment of the call.
        /// </summary>
        public static string MSG_PrefareToPlayPhoto {
            get {
                return ResourceManager.GetString("MSG_PrefareToPlayPhoto", resourceCulture);
            }
        }
        
        public static string MSG_PreferencesAndRingtonesNotice {
            get {
                return ResourceManager.GetString("MSG_PreferencesAndRingtonesNotice", resourceCulture);
            }
        }
        
        public static string MSG_PreparingBackup {
            get {
                return ResourceManager.GetString("MSG_PreparingBackup", resourceCulture);
            }
        }
        
        public static string MSG_PressUpdateButton {
            get {
                return ResourceManager.GetString("MSG_PressUpdateButton", resourceCulture);
            }
        }
        
        public static string MSG_ProblemsComplete1 {
            get {
                return ResourceManager.GetString("MSG_ProblemsComplete1", resourceCulture);
            }
        }
        
        public static string MSG_ProblemsComplete2 {
            get {
                return ResourceManager.GetString("MSG_ProblemsComplete2", resourceCulture);
            }
        }
        
        public static string MSG_ProcessAllMediaGuide {
            get {
                return ResourceManager.GetString("MSG_ProcessAllMediaGuide", resourceCulture);
            }
        }
        
        public static string MSG_ProcessDownload {
            get {
                return ResourceManager.GetString("MSG_ProcessDownload", resourceCulture);
            }
        }
        
        public static string MSG_ProcessingFirmwareUpgrade {
            get {
                return ResourceManager.GetString("MSG_ProcessingFirmwareUpgrade", resourceCulture);
            }
        }
        
        public static string MSG_ProcessingWifiConnection {
            get {
                return ResourceManager.GetString("MSG_ProcessingWifiConnection", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_ProcessUpdateMusicInf and MSG_ProcessUpdateMusicInfo are two distinct keys, not
        /// aliases. Each getter reaches only its own entry, so the two can return different text,
        /// and removing one entry leaves the other property working.
        /// </summary>
        public static string MSG_ProcessUpdateMusicInf {
            get {
                return ResourceManager.GetString("MSG_ProcessUpdateMusicInf", resourceCulture);
            }
        }
        
        public static string MSG_ProcessUpdateMusicInfo {
            get {
                return ResourceManager.GetString("MSG_ProcessUpdateMusicInfo", resourceCulture);
            }
        }
        
        public static string MSG_ProgressDriverInstall {
            get {
                return ResourceManager.GetString("MSG_ProgressDriverInstall", resourceCulture);
            }
        }
        
        public static string MSG_ProgressToWeb {
            get {
                return ResourceManager.GetString("MSG_ProgressToWeb", resourceCulture);
            }
        }
        
        public static string MSG_PropertiesApplying {
            get {
                return ResourceManager.GetString("MSG_PropertiesApplying", resourceCulture);
            }
        }
        
        /// <summary>
        /// The msg_provider_ properties use lower-case names, and their literals copy that case
        /// exactly. The lookup matches case as written unless the resource manager is set to ignore
        /// it, so the entries must use the same lower-case keys.
        /// </summary>
        public static string msg_provider_alias {
            get {
                return ResourceManager.GetString("msg_provider_alias", resourceCulture);
            }
        }
        
        public static string msg_provider_error_global_check {
            get {
                return ResourceManager.GetString("msg_provider_error_global_check", resourceCulture);
            }
        }
        
        public static string msg_provider_error_image {
            get {
                return ResourceManager.GetString("msg_provider_error_image", resourceCulture);
            }
        }
        
        public static string msg_provider_error_image_check {
            get {
                return ResourceManager.GetString("msg_provider_error_image_check", resourceCulture);
            }
        }
        
        public static string msg_provider_error_provider {
            get {
                return ResourceManager.GetString("msg_provider_error_provider", resourceCulture);
            }
        }
        
        public static string msg_provider_name {
            get {
                return ResourceManager.GetString("msg_provider_name", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the stored value as it is. Whether that value contains placeholders is decided
        /// by the entry, and this getter performs no formatting on it.
        /// </summary>
        public static string msg_provider_pattern {
            get {
                return ResourceManager.GetString("msg_provider_pattern", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns text, not a number. Any caller that needs a size from this entry has to parse
        /// the string itself, and nothing here checks its content.
        /// </summary>
        public static string msg_provider_thumbnail_size {
            get {
                return ResourceManager.GetString("msg_provider_thumbnail_size", resourceCulture);
            }
        }
        
        public static string MSG_PSERVICE_SORT {
            get {
                return ResourceManager.GetString("MSG_PSERVICE_SORT", resourceCulture);
            }
        }
        
        public static string MSG_QuestionForEasyStartDataExceeded {
            get {
                return ResourceManager.GetString("MSG_QuestionForEasyStartDataExceeded", resourceCulture);
            }
        }
        
        public static string MSG_Radio_Description {
            get {
                return ResourceManager.GetString("MSG_Radio_Description", resourceCulture);
            }
        }
        
        public static string MSG_RadioAndBookmark_Description {
            get {
                return ResourceManager.GetString("MSG_RadioAndBookmark_Description", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal reads "msg_raing_no_data" and must stay identical to the resource entry's
        /// key for the lookup to find it.
        /// </summary>
        public static string msg_raing_no_data {
            get {
                return ResourceManager.GetString("msg_raing_no_data", resourceCulture);
            }
        }
        
        public static string MSG_ReadersHubServiceNoti1 {
            get {
                return ResourceManager.GetString("MSG_ReadersHubServiceNoti1", resourceCulture);
            }
        }
        
        public static string MSG_ReadersHubServiceNoti2 {
            get {
                return ResourceManager.GetString("MSG_ReadersHubServiceNoti2", resourceCulture);
            }
        }
        
        public static string MSG_ReadyToGetDeviceFileList {
            get {
                return ResourceManager.GetString("MSG_ReadyToGetDeviceFileList", resourceCulture);
            }
        }
        
        public static string MSG_RebootAfterRestore {
            get {
                return ResourceManager.GetString("MSG_RebootAfterRestore", resourceCulture);
            }
        }
        
        /// <summary>
        /// A different key from MSG_RebootAfterRestore, because of the WM suffix. The getter does
        /// not choose between the two; the caller picks the property that fits.
        /// </summary>
        public static string MSG_RebootAfterRestoreWM {
            get {
                return ResourceManager.GetString("MSG_RebootAfterRestoreWM", resourceCulture);
            }
        }
        
        public static string MSG_RebootInfo {
            get {
                return ResourceManager.GetString("MSG_RebootInfo", resourceCulture);
            }
        }
        
        public static string MSG_Rebooting {
            get {
                return ResourceManager.GetString("MSG_Rebooting", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_RebootingPattern and MSG_ReconnectionPattern are independent of MSG_Rebooting and
        /// MSG_Reconnection. Each pair member is read through its own literal, so editing one entry
        /// does not change the other.
        /// </summary>
        public static string MSG_RebootingPattern {
            get {
                return ResourceManager.GetString("MSG_RebootingPattern", resourceCulture);
            }
        }
        
        public static string MSG_ReconnectAfterSetGoogleAccountAtDevice {
            get {
                return ResourceManager.GetString("MSG_ReconnectAfterSetGoogleAccountAtDevice", resourceCulture);
            }
        }
        
        public static string MSG_ReconnectAfterTimeSetting {
            get {
                return ResourceManager.GetString("MSG_ReconnectAfterTimeSetting", resourceCulture);
            }
        }
        
        public static string MSG_ReconnectDeviceCable {
            get {
                return ResourceManager.GetString("MSG_ReconnectDeviceCable", resourceCulture);
            }
        }
        
        public static string MSG_Reconnection {
            get {
                return ResourceManager.GetString("MSG_Reconnection", resourceCulture);
            }
        }
        
        public static string MSG_ReconnectionPattern {
            get {
                return ResourceManager.GetString("MSG_ReconnectionPattern", resourceCulture);
            }
        }
        
        /// <summary>
        /// The upper-case C in "ReConnect" is part of the key. It must match the resource entry's
        /// case, since this literal is the only link between the property and its text.
        /// </summary>
        public static string MSG_ReConnectKiesNewVersion {
            get {
                return ResourceManager.GetString("MSG_ReConnectKiesNewVersion", resourceCulture);
            }
        }
        
        public static string MSG_RecordingVoiceMemoStoredPC {
            get {
                return ResourceManager.GetString("MSG_RecordingVoiceMemoStoredPC", resourceCulture);
            }
        }
        
        public static string MSG_Redirection {
            get {
                return ResourceManager.GetString("MSG_Redirection", resourceCulture);
            }
        }
        
        public static string MSG_Redirection2 {
            get {
                return ResourceManager.GetString("MSG_Redirection2", resourceCulture);
            }
        }
        
        public static string MSG_ReEnterPassword {
            get {
                return ResourceManager.GetString("MSG_ReEnterPassword", resourceCulture);
            }
        }
        
        public static string MSG_Region {
            get {
                return ResourceManager.GetString("MSG_Region", resourceCulture);
            }
        }
        
        public static string MSG_RegistDeviceRichInfo {
            get {
                return ResourceManager.GetString("MSG_RegistDeviceRichInfo", resourceCulture);
            }
        }
        
        public static string MSG_ReinstallDrivers1 {
            get {
                return ResourceManager.GetString("MSG_ReinstallDrivers1", resourceCulture);
            }
        }
        
        public static string MSG_ReInstallPlease {
            get {
                return ResourceManager.GetString("MSG_ReInstallPlease", resourceCulture);
            }
        }
        
        public static string MSG_RemoteDeviceDisconnection {
            get {
                return ResourceManager.GetString("MSG_RemoteDeviceDisconnection", resourceCulture);
            }
        }
        
        public static string MSG_RemotePlaybackDevicesSearch {
            get {
                return ResourceManager.GetString("MSG_RemotePlaybackDevicesSearch", resourceCulture);
            }
        }
        
        public static string MSG_RemotePlaySet {
            get {
                return ResourceManager.GetString("MSG_RemotePlaySet", resourceCulture);
            }
        }
        
        public static string MSG_RemoveDeviceGuide1 {
            get {
                return ResourceManager.GetString("MSG_RemoveDeviceGuide1", resourceCulture);
            }
        }
        
        public static string MSG_RemoveDeviceGuide2 {
            get {
                return ResourceManager.GetString("MSG_RemoveDeviceGuide2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal keeps its spelling and pairs with MSG_RemoveLyricsComplete only by name.
        /// At lookup time the two are unrelated entries.
        /// </summary>
        public static string MSG_RemoveLyricsCancle {
            get {
                return ResourceManager.GetString("MSG_RemoveLyricsCancle", resourceCulture);
            }
        }
        
        public static string MSG_RemoveLyricsComplete {
            get {
                return ResourceManager.GetString("MSG_RemoveLyricsComplete", resourceCulture);
            }
        }
        
        public static string MSG_RemovingLyrics {
            get {
                return ResourceManager.GetString("MSG_RemovingLyrics", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_RestartKies, MSG_RestartKies_Kies2 and MSG_RestartKies3 are three distinct keys. The
        /// getters carry no logic for choosing among them, so that choice lies with the caller.
        /// </summary>
        public static string MSG_RestartKies {
            get {
                return ResourceManager.GetString("MSG_RestartKies", resourceCulture);
            }
        }
        
        public static string MSG_RestartKies_Kies2 {
            get {
                return ResourceManager.GetString("MSG_RestartKies_Kies2", resourceCulture);
            }
        }
        
        public static string MSG_RestartKies3 {
            get {
                return ResourceManager.GetString("MSG_RestartKies3", resourceCulture);
            }
        }
        
        public static string MSG_Restoration {
            get {
                return ResourceManager.GetString("MSG_Restoration", resourceCulture);
            }
        }
        
        public static string MSG_RestorationDescription1 {
            get {
                return ResourceManager.GetString("MSG_RestorationDescription1", resourceCulture);
            }
        }
        
        public static string MSG_RestorationDescription2 {
            get {
                return ResourceManager.GetString("MSG_RestorationDescription2", resourceCulture);
            }
        }
        
        public static string MSG_RestorationexcludedItems {
            get {
                return ResourceManager.GetString("MSG_RestorationexcludedItems", resourceCulture);
            }
        }
        
        /// <summary>
        /// The restore-related properties from here to the end follow the same pattern: a static
        /// getter, a literal key equal to the property name, and resourceCulture read at the moment
        /// of the call.
        /// </summary>
        public static string MSG_Restore {
            get {
                return ResourceManager.GetString("MSG_Restore", resourceCulture);
            }
        }
        
        public static string MSG_Restore_DeleteAlert {
            get {
                return ResourceManager.GetString("MSG_Restore_DeleteAlert", resourceCulture);
            }
        }
        
        public static string MSG_Restore_Not_Support_SimSlot {
            get {
                return ResourceManager.GetString("MSG_Restore_Not_Support_SimSlot", resourceCulture);
            }
        }
        
        /// <summary>
        /// Differs from MSG_Restore_Not_Support_SimSlot only by the trailing digit. Each is its own
        /// entry, and neither getter reads the other.
        /// </summary>
        public static string MSG_Restore_Not_Support_SimSlot1 {
            get {
                return ResourceManager.GetString("MSG_Restore_Not_Support_SimSlot1", resourceCulture);
            }
        }
        
        public static string MSG_Restore_PartialSuccess {
            get {
                return ResourceManager.GetString("MSG_Restore_PartialSuccess", resourceCulture);
            }
        }
        
        /// <summary>
        /// A separate key from MSG_Restore_PartialSuccess. Which of the two texts applies is
        /// decided outside this getter, which only returns the stored text.
        /// </summary>
        public static string MSG_Restore_PartialSuccess_NotEnoughMemory {
            get {
                return ResourceManager.GetString("MSG_Restore_PartialSuccess_NotEnoughMemory", resourceCulture);
            }
        }
        
        public static string MSG_Restore_RebootAlert {
            get {
                return ResourceManager.GetString("MSG_Restore_RebootAlert", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_Restore_RebootAlert and MSG_Restore_RebootAlert2 are read independently. Nothing
        /// here shows or joins the two, so a caller that needs both reads both properties.
        /// </summary>
        public static string MSG_Restore_RebootAlert2 {
            get {
                return ResourceManager.GetString("MSG_Restore_RebootAlert2", resourceCulture);
            }
        }
        
        public static string MSG_RestoreCancelGuideFromCall {
            get {
                return ResourceManager.GetString("MSG_RestoreCancelGuideFromCall", resourceCulture);
            }
        }
        
        public static string MSG_RestoreCancelToDevice {
            get {
                return ResourceManager.GetString("MSG_RestoreCancelToDevice", resourceCulture);
            }
        }
        
        public static string MSG_RestoreCancelWarning {
            get {
                return ResourceManager.GetString("MSG_RestoreCancelWarning", resourceCulture);
            }
        }
        
        /// <summary>
        /// Last accessor in this block. As with the others, a missing entry produces whatever
        /// GetString returns, because no default text is supplied here.
        /// </summary>
        public static string MSG_RestoreCannotAllItemWarning {
            get {
                return ResourceManager.GetString("MSG_RestoreCannotAllItemWarning", resourceCulture);
            }
        }
    }
}
