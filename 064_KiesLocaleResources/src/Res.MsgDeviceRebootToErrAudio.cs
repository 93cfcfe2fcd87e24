/*
 * Exposes a block of localized message texts as static read-only string properties on the partial
 * Res class, so callers read Res.SomeName instead of passing key strings around. Every getter in
 * this block calls ResourceManager.GetString with its own literal key and the class-level
 * resourceCulture, and returns the result as it comes back, with no caching, trimming or
 * formatting. The only state these members share is ResourceManager and resourceCulture, which
 * they read but never assign, so the culture in effect at the moment of each read decides which
 * translation is returned. No getter here depends on another, and they can be read in any order
 * and any number of times.
 */
namespace Kies.Locale.Resources {
    public partial class Res {
        
        /// <summary>
        /// The getter does a fresh lookup on every read and stores nothing, so if resourceCulture
        /// is changed between two reads of this property, the two reads can return texts in
        /// different languages. The key passed to GetString is a separate string literal, so
        /// renaming the property alone does not change which resource entry is read.
        /// </summary>
        public static string MSG_DeviceRebootAlert {
            get {
                // ResourceManager.GetString returns null, rather than throwing, when no entry with
                // this name is found for the culture or any of its fallbacks. A caller that
                // concatenates, measures or displays the value without a check would therefore
                // fail or show nothing if the entry is removed from the resource file.
                return ResourceManager.GetString("MSG_DeviceRebootAlert", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DeviceRebootAlert2 is a separate entry with its own key, not a suffix added to
        /// MSG_DeviceRebootAlert. Nothing in this getter joins the two texts, so code that needs
        /// both must read both properties and combine them itself.
        /// </summary>
        public static string MSG_DeviceRebootAlert2 {
            get {
                return ResourceManager.GetString("MSG_DeviceRebootAlert2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Same lookup pattern: the literal "MSG_DeviceRebootGuide" must match the resource entry
        /// name exactly as written, because GetString matches on that string and not on the
        /// property name.
        /// </summary>
        public static string MSG_DeviceRebootGuide {
            get {
                return ResourceManager.GetString("MSG_DeviceRebootGuide", resourceCulture);
            }
        }
        
        public static string MSG_DeviceRebooting {
            get {
                return ResourceManager.GetString("MSG_DeviceRebooting", resourceCulture);
            }
        }
        
        /// <summary>
        /// The restore-related reboot text is read under its own key. Editing the
        /// MSG_DeviceRebootAlert entries in the resource file has no effect on what this property
        /// returns.
        /// </summary>
        public static string MSG_DeviceRebootRestore {
            get {
                return ResourceManager.GetString("MSG_DeviceRebootRestore", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DeviceRecovery and MSG_DeviceRecoveryDesc are two independent keys. The description
        /// is not derived from the title here, and each can be missing while the other resolves, in
        /// which case only the missing one returns null.
        /// </summary>
        public static string MSG_DeviceRecovery {
            get {
                return ResourceManager.GetString("MSG_DeviceRecovery", resourceCulture);
            }
        }
        
        public static string MSG_DeviceRecoveryDesc {
            get {
                return ResourceManager.GetString("MSG_DeviceRecoveryDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numbered comment keys 1 and 2 are read one at a time. Their order on screen, if they
        /// appear together, is set wherever they are used; this getter only maps the name to the
        /// current culture's text.
        /// </summary>
        public static string MSG_DeviceRegComment1 {
            get {
                return ResourceManager.GetString("MSG_DeviceRegComment1", resourceCulture);
            }
        }
        
        public static string MSG_DeviceRegComment2 {
            get {
                return ResourceManager.GetString("MSG_DeviceRegComment2", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DeviceRestoreGuide1 through MSG_DeviceRestoreGuide4 are four unrelated lookups that
        /// share only a naming pattern. To add a fifth step, add both a new property with a
        /// matching key literal and a resource entry with that exact name; a property alone would
        /// return null.
        /// </summary>
        public static string MSG_DeviceRestoreGuide1 {
            get {
                return ResourceManager.GetString("MSG_DeviceRestoreGuide1", resourceCulture);
            }
        }
        
        public static string MSG_DeviceRestoreGuide2 {
            get {
                return ResourceManager.GetString("MSG_DeviceRestoreGuide2", resourceCulture);
            }
        }
        
        public static string MSG_DeviceRestoreGuide3 {
            get {
                return ResourceManager.GetString("MSG_DeviceRestoreGuide3", resourceCulture);
            }
        }
        
        public static string MSG_DeviceRestoreGuide4 {
            get {
                return ResourceManager.GetString("MSG_DeviceRestoreGuide4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the stored text for the key as it is. Any line breaks or punctuation in the
        /// localized entry reach the caller unchanged, because this getter applies no processing.
        /// </summary>
        public static string MSG_DeviceRetryConnection {
            get {
                return ResourceManager.GetString("MSG_DeviceRetryConnection", resourceCulture);
            }
        }
        
        public static string MSG_DevicesAndOutlook {
            get {
                return ResourceManager.GetString("MSG_DevicesAndOutlook", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DeviceSaveShortage is looked up like the others. The text is chosen only by key and
        /// culture, never by device state, so the getter does not check storage or any other
        /// condition.
        /// </summary>
        public static string MSG_DeviceSaveShortage {
            get {
                return ResourceManager.GetString("MSG_DeviceSaveShortage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The disconnect error title and its two message parts (the properties that follow) are
        /// three separate entries. A translation that splits a sentence differently across Message1
        /// and Message2 changes what callers show without any change to this code.
        /// </summary>
        public static string MSG_DevicesDisconnectError {
            get {
                return ResourceManager.GetString("MSG_DevicesDisconnectError", resourceCulture);
            }
        }
        
        public static string MSG_DevicesDisconnectErrorMessage1 {
            get {
                return ResourceManager.GetString("MSG_DevicesDisconnectErrorMessage1", resourceCulture);
            }
        }
        
        public static string MSG_DevicesDisconnectErrorMessage2 {
            get {
                return ResourceManager.GetString("MSG_DevicesDisconnectErrorMessage2", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DevicesOnly and MSG_DevicesStore are plain lookups with the same culture argument as
        /// the rest of the class, so they follow the same fallback and null rules.
        /// </summary>
        public static string MSG_DevicesOnly {
            get {
                return ResourceManager.GetString("MSG_DevicesOnly", resourceCulture);
            }
        }
        
        public static string MSG_DevicesStore {
            get {
                return ResourceManager.GetString("MSG_DevicesStore", resourceCulture);
            }
        }
        
        /// <summary>
        /// The contacts-sync texts form a small set: a base key plus Complete and Stop variants.
        /// Each variant is its own entry, and none is built by adding a suffix at run time.
        /// </summary>
        public static string MSG_DevicesSyncContacts {
            get {
                return ResourceManager.GetString("MSG_DevicesSyncContacts", resourceCulture);
            }
        }
        
        public static string MSG_DevicesSyncContactsComplete {
            get {
                return ResourceManager.GetString("MSG_DevicesSyncContactsComplete", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Stop variant is read independently of the Complete variant just above. Because both
        /// use resourceCulture, both follow the same culture change at the same time, but only on
        /// their next read.
        /// </summary>
        public static string MSG_DevicesSyncContactsStop {
            get {
                return ResourceManager.GetString("MSG_DevicesSyncContactsStop", resourceCulture);
            }
        }
        
        /// <summary>
        /// The device-to-device texts repeat the base, Complete and Stop pattern of the
        /// sync-contacts group, under different keys. Reusing a key from the other group by mistake
        /// would return that group's wording without any error.
        /// </summary>
        public static string MSG_DevicesToDevices {
            get {
                return ResourceManager.GetString("MSG_DevicesToDevices", resourceCulture);
            }
        }
        
        public static string MSG_DevicesToDevicesComplete {
            get {
                return ResourceManager.GetString("MSG_DevicesToDevicesComplete", resourceCulture);
            }
        }
        
        public static string MSG_DevicesToDevicesStop {
            get {
                return ResourceManager.GetString("MSG_DevicesToDevicesStop", resourceCulture);
            }
        }
        
        /// <summary>
        /// The contact-import text for devices is a single lookup with no numbered parts.
        /// </summary>
        public static string MSG_DevicesToImportContacts {
            get {
                return ResourceManager.GetString("MSG_DevicesToImportContacts", resourceCulture);
            }
        }
        
        /// <summary>
        /// The save-to-device texts come as four keys: the base, Cancel, Complete and Stop. The
        /// getters do not relate Cancel to Stop; if both exist in the resource file they can carry
        /// different wording, and callers pick one by which property they read.
        /// </summary>
        public static string MSG_DevicesToSave {
            get {
                return ResourceManager.GetString("MSG_DevicesToSave", resourceCulture);
            }
        }
        
        public static string MSG_DevicesToSaveCancel {
            get {
                return ResourceManager.GetString("MSG_DevicesToSaveCancel", resourceCulture);
            }
        }
        
        public static string MSG_DevicesToSaveComplete {
            get {
                return ResourceManager.GetString("MSG_DevicesToSaveComplete", resourceCulture);
            }
        }
        
        public static string MSG_DevicesToSaveStop {
            get {
                return ResourceManager.GetString("MSG_DevicesToSaveStop", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DeviceSynchronization is a separate key from the MSG_DevicesSync family above,
        /// despite the similar name, so a text edit in one does not carry over to the other.
        /// </summary>
        public static string MSG_DeviceSynchronization {
            get {
                return ResourceManager.GetString("MSG_DeviceSynchronization", resourceCulture);
            }
        }
        
        public static string MSG_DevicesYouTransfer {
            get {
                return ResourceManager.GetString("MSG_DevicesYouTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DeviceToDeviceTransfer and its Complete variant use the singular "Device" spelling
        /// in their keys, unlike MSG_DevicesToDevices above. They resolve to different resource
        /// entries.
        /// </summary>
        public static string MSG_DeviceToDeviceTransfer {
            get {
                return ResourceManager.GetString("MSG_DeviceToDeviceTransfer", resourceCulture);
            }
        }
        
        public static string MSG_DeviceToDeviceTransferComplete {
            get {
                return ResourceManager.GetString("MSG_DeviceToDeviceTransferComplete", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MSG_DevPL keys come in pairs where one name carries an OD suffix. The suffix is part
        /// of the literal key, so each pair is two independent entries, and this code does not
        /// choose between them.
        /// </summary>
        public static string MSG_DevPLItemAddCancel {
            get {
                return ResourceManager.GetString("MSG_DevPLItemAddCancel", resourceCulture);
            }
        }
        
        public static string MSG_DevPLItemAddCancelOD {
            get {
                return ResourceManager.GetString("MSG_DevPLItemAddCancelOD", resourceCulture);
            }
        }
        
        public static string MSG_DevPLItemAddComplete {
            get {
                return ResourceManager.GetString("MSG_DevPLItemAddComplete", resourceCulture);
            }
        }
        
        public static string MSG_DevPLItemAddCompleteOD {
            get {
                return ResourceManager.GetString("MSG_DevPLItemAddCompleteOD", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Adding and AddingOD keys are looked up the same way. A caller switching between the
        /// two gets whatever each entry holds for the current culture, and each may fall back on
        /// its own.
        /// </summary>
        public static string MSG_DevPLItemAdding {
            get {
                return ResourceManager.GetString("MSG_DevPLItemAdding", resourceCulture);
            }
        }
        
        public static string MSG_DevPLItemAddingOD {
            get {
                return ResourceManager.GetString("MSG_DevPLItemAddingOD", resourceCulture);
            }
        }
        
        /// <summary>
        /// The delete-side keys (Cancel, Complete, Deleting, WaitingForDelete) have no OD
        /// counterparts in this block, so only the add-side keys come in suffixed pairs.
        /// </summary>
        public static string MSG_DevPLItemDeleteCancel {
            get {
                return ResourceManager.GetString("MSG_DevPLItemDeleteCancel", resourceCulture);
            }
        }
        
        public static string MSG_DevPLItemDeleteComplete {
            get {
                return ResourceManager.GetString("MSG_DevPLItemDeleteComplete", resourceCulture);
            }
        }
        
        public static string MSG_DevPLItemDeleting {
            get {
                return ResourceManager.GetString("MSG_DevPLItemDeleting", resourceCulture);
            }
        }
        
        /// <summary>
        /// WaitingForAdd and WaitingForAddOD follow the same paired pattern as the other add-side
        /// keys, and each resolves on its own.
        /// </summary>
        public static string MSG_DevPLItemWaitingForAdd {
            get {
                return ResourceManager.GetString("MSG_DevPLItemWaitingForAdd", resourceCulture);
            }
        }
        
        public static string MSG_DevPLItemWaitingForAddOD {
            get {
                return ResourceManager.GetString("MSG_DevPLItemWaitingForAddOD", resourceCulture);
            }
        }
        
        public static string MSG_DevPLItemWaitingForDelete {
            get {
                return ResourceManager.GetString("MSG_DevPLItemWaitingForDelete", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal is used exactly as spelled in the name. GetString needs the resource
        /// entry to carry that same spelling for a non-null result.
        /// </summary>
        public static string MSG_Diagnosticing {
            get {
                return ResourceManager.GetString("MSG_Diagnosticing", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value is returned exactly as stored for the culture. This getter does not parse or
        /// check it as a date pattern, so a malformed entry would show up only where the string is
        /// used.
        /// </summary>
        public static string MSG_DiaryDateFormat {
            get {
                return ResourceManager.GetString("MSG_DiaryDateFormat", resourceCulture);
            }
        }
        
        /// <summary>
        /// A plain lookup. It returns null if the entry is absent and the localized text otherwise.
        /// </summary>
        public static string MSG_DirectlyDataFileAppoint {
            get {
                return ResourceManager.GetString("MSG_DirectlyDataFileAppoint", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is entirely lower case, unlike most keys here, and the literal matches the
        /// property name character for character. The resource entry must use the same spelling for
        /// the lookup to succeed.
        /// </summary>
        public static string msg_dirtywords_word_check {
            get {
                return ResourceManager.GetString("msg_dirtywords_word_check", resourceCulture);
            }
        }
        
        /// <summary>
        /// The keys that begin with MSG_Disc_ and use underscores are a separate set from the
        /// MSG_Disc keys without underscores further down, such as MSG_DiscAlarmAlreadyDisc. Each
        /// property reads only its own literal, so the two sets never stand in for each other.
        /// </summary>
        public static string MSG_Disc_Alarm_AlreadyDisc {
            get {
                return ResourceManager.GetString("MSG_Disc_Alarm_AlreadyDisc", resourceCulture);
            }
        }
        
        public static string MSG_Disc_Alarm_DiscMovePc {
            get {
                return ResourceManager.GetString("MSG_Disc_Alarm_DiscMovePc", resourceCulture);
            }
        }
        
        public static string MSG_Disc_Alarm_DiscRippingProgressing {
            get {
                return ResourceManager.GetString("MSG_Disc_Alarm_DiscRippingProgressing", resourceCulture);
            }
        }
        
        public static string MSG_Disc_Alarm_NoneAlbumInfo {
            get {
                return ResourceManager.GetString("MSG_Disc_Alarm_NoneAlbumInfo", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_Disc_CDInfo and MSG_DiscCDInfo differ only by the underscore, yet they are distinct
        /// entries. Changing the wording of one in the resource file leaves the other unchanged.
        /// </summary>
        public static string MSG_Disc_CDInfo {
            get {
                return ResourceManager.GetString("MSG_Disc_CDInfo", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is used exactly as it stands, and the matching entry must carry the identical
        /// spelling.
        /// </summary>
        public static string MSG_Disc_FailMasDiskFew {
            get {
                return ResourceManager.GetString("MSG_Disc_FailMasDiskFew", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore form has a single OnePart key, whereas the non-underscore form below
        /// splits the same idea into OnePart1 and OnePart2. Code moving between the two sets has to
        /// change how many properties it reads.
        /// </summary>
        public static string MSG_Disc_FailMsgDiskFewOnePart {
            get {
                return ResourceManager.GetString("MSG_Disc_FailMsgDiskFewOnePart", resourceCulture);
            }
        }
        
        public static string MSG_Disc_FailMsgOnePart {
            get {
                return ResourceManager.GetString("MSG_Disc_FailMsgOnePart", resourceCulture);
            }
        }
        
        /// <summary>
        /// The single option-check message is read on its own, with no numbered parts.
        /// </summary>
        public static string MSG_Disc_Opt_CheckOnething {
            get {
                return ResourceManager.GetString("MSG_Disc_Opt_CheckOnething", resourceCulture);
            }
        }
        
        public static string MSG_Disc_PullOut {
            get {
                return ResourceManager.GetString("MSG_Disc_PullOut", resourceCulture);
            }
        }
        
        public static string MSG_Disc_Ripping_Start {
            get {
                return ResourceManager.GetString("MSG_Disc_Ripping_Start", resourceCulture);
            }
        }
        
        public static string MSG_Disc_ThisFileChange {
            get {
                return ResourceManager.GetString("MSG_Disc_ThisFileChange", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the non-underscore disc keys. They mirror several of the underscore keys above
        /// and add some that have no underscore twin, such as MSG_DiscAlarmDiscRippingProgressing2
        /// and MSG_DiscBeforeFile.
        /// </summary>
        public static string MSG_DiscAlarmAlreadyDisc {
            get {
                return ResourceManager.GetString("MSG_DiscAlarmAlreadyDisc", resourceCulture);
            }
        }
        
        public static string MSG_DiscAlarmDiscMovePc {
            get {
                return ResourceManager.GetString("MSG_DiscAlarmDiscMovePc", resourceCulture);
            }
        }
        
        public static string MSG_DiscAlarmDiscRippingProgressing {
            get {
                return ResourceManager.GetString("MSG_DiscAlarmDiscRippingProgressing", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing 2 makes this a different entry from MSG_DiscAlarmDiscRippingProgressing.
        /// Nothing here appends or substitutes one for the other.
        /// </summary>
        public static string MSG_DiscAlarmDiscRippingProgressing2 {
            get {
                return ResourceManager.GetString("MSG_DiscAlarmDiscRippingProgressing2", resourceCulture);
            }
        }
        
        public static string MSG_DiscAlarmNoneAlbumInfo {
            get {
                return ResourceManager.GetString("MSG_DiscAlarmNoneAlbumInfo", resourceCulture);
            }
        }
        
        public static string MSG_DiscBeforeFile {
            get {
                return ResourceManager.GetString("MSG_DiscBeforeFile", resourceCulture);
            }
        }
        
        public static string MSG_DiscCDInfo {
            get {
                return ResourceManager.GetString("MSG_DiscCDInfo", resourceCulture);
            }
        }
        
        public static string MSG_DiscFailMasDiskFew {
            get {
                return ResourceManager.GetString("MSG_DiscFailMasDiskFew", resourceCulture);
            }
        }
        
        /// <summary>
        /// OnePart1 and OnePart2 are separate lookups, so any joining into one message happens
        /// wherever both properties are read.
        /// </summary>
        public static string MSG_DiscFailMsgDiskFewOnePart1 {
            get {
                return ResourceManager.GetString("MSG_DiscFailMsgDiskFewOnePart1", resourceCulture);
            }
        }
        
        public static string MSG_DiscFailMsgDiskFewOnePart2 {
            get {
                return ResourceManager.GetString("MSG_DiscFailMsgDiskFewOnePart2", resourceCulture);
            }
        }
        
        public static string MSG_DiscFailMsgOnePart1 {
            get {
                return ResourceManager.GetString("MSG_DiscFailMsgOnePart1", resourceCulture);
            }
        }
        
        public static string MSG_DiscFailMsgOnePart2 {
            get {
                return ResourceManager.GetString("MSG_DiscFailMsgOnePart2", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DisconnectCheck1 through MSG_DisconnectCheck3 are three independent entries. Each
        /// getter returns only its own part, and a missing part comes back as null without
        /// affecting the other two.
        /// </summary>
        public static string MSG_DisconnectCheck1 {
            get {
                return ResourceManager.GetString("MSG_DisconnectCheck1", resourceCulture);
            }
        }
        
        public static string MSG_DisconnectCheck2 {
            get {
                return ResourceManager.GetString("MSG_DisconnectCheck2", resourceCulture);
            }
        }
        
        public static string MSG_DisconnectCheck3 {
            get {
                return ResourceManager.GetString("MSG_DisconnectCheck3", resourceCulture);
            }
        }
        
        public static string MSG_DisconnectDevice {
            get {
                return ResourceManager.GetString("MSG_DisconnectDevice", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is distinct from MSG_DisconnectDevice just above, and the two share no text in
        /// this code.
        /// </summary>
        public static string MSG_DisconnectDevicesExceptRecovery {
            get {
                return ResourceManager.GetString("MSG_DisconnectDevicesExceptRecovery", resourceCulture);
            }
        }
        
        public static string MSG_DiscontinuedPhoto {
            get {
                return ResourceManager.GetString("MSG_DiscontinuedPhoto", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DiscPullOut and the earlier MSG_Disc_PullOut are two keys. Reading the wrong one
        /// still succeeds if both entries exist, so a mix-up would show different wording rather
        /// than fail.
        /// </summary>
        public static string MSG_DiscPullOut {
            get {
                return ResourceManager.GetString("MSG_DiscPullOut", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key combines both naming styles, with no underscore after Disc but one before
        /// Start, so it is separate from MSG_Disc_Ripping_Start.
        /// </summary>
        public static string MSG_DiscRipping_Start {
            get {
                return ResourceManager.GetString("MSG_DiscRipping_Start", resourceCulture);
            }
        }
        
        public static string MSG_DiscThisFileChange {
            get {
                return ResourceManager.GetString("MSG_DiscThisFileChange", resourceCulture);
            }
        }
        
        public static string MSG_DivideCableDevice {
            get {
                return ResourceManager.GetString("MSG_DivideCableDevice", resourceCulture);
            }
        }
        
        public static string MSG_DivideDevicePC {
            get {
                return ResourceManager.GetString("MSG_DivideDevicePC", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned text is whatever the entry holds for the current culture. The getter does
        /// not insert the product name or any other value.
        /// </summary>
        public static string MSG_DoKiesAndConnect {
            get {
                return ResourceManager.GetString("MSG_DoKiesAndConnect", resourceCulture);
            }
        }
        
        public static string MSG_DosirakSite {
            get {
                return ResourceManager.GetString("MSG_DosirakSite", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DownLoad_NewKies and MSG_DownloadKies2 differ in case and form, and each is matched
        /// against its literal exactly as written.
        /// </summary>
        public static string MSG_DownLoad_NewKies {
            get {
                return ResourceManager.GetString("MSG_DownLoad_NewKies", resourceCulture);
            }
        }
        
        public static string MSG_DownloadedNewEpisode {
            get {
                return ResourceManager.GetString("MSG_DownloadedNewEpisode", resourceCulture);
            }
        }
        
        public static string MSG_DownloaderCompletion {
            get {
                return ResourceManager.GetString("MSG_DownloaderCompletion", resourceCulture);
            }
        }
        
        public static string MSG_DownloadingInstallPackage {
            get {
                return ResourceManager.GetString("MSG_DownloadingInstallPackage", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DownLoadingLanguageWebNotify and MSG_DownLoadLanguageWebNotify, further down, differ
        /// only by the "ing", and they are two separate entries.
        /// </summary>
        public static string MSG_DownLoadingLanguageWebNotify {
            get {
                return ResourceManager.GetString("MSG_DownLoadingLanguageWebNotify", resourceCulture);
            }
        }
        
        public static string MSG_DownLoadingMusicstoreNotify {
            get {
                return ResourceManager.GetString("MSG_DownLoadingMusicstoreNotify", resourceCulture);
            }
        }
        
        public static string MSG_DownloadKies2 {
            get {
                return ResourceManager.GetString("MSG_DownloadKies2", resourceCulture);
            }
        }
        
        public static string MSG_DownLoadLanguageWebNotify {
            get {
                return ResourceManager.GetString("MSG_DownLoadLanguageWebNotify", resourceCulture);
            }
        }
        
        /// <summary>
        /// A plain lookup for the current culture, with the same null result as the rest if the
        /// entry is missing.
        /// </summary>
        public static string MSG_DownloadNeedExceptEnglish {
            get {
                return ResourceManager.GetString("MSG_DownloadNeedExceptEnglish", resourceCulture);
            }
        }
        
        public static string MSG_DownloadOnGooglePlay {
            get {
                return ResourceManager.GetString("MSG_DownloadOnGooglePlay", resourceCulture);
            }
        }
        
        public static string MSG_DownloadUpdateFile {
            get {
                return ResourceManager.GetString("MSG_DownloadUpdateFile", resourceCulture);
            }
        }
        
        public static string MSG_DragImage {
            get {
                return ResourceManager.GetString("MSG_DragImage", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DriverInstaller1 through MSG_DriverInstaller3 are independent entries read one per
        /// property, in no fixed order.
        /// </summary>
        public static string MSG_DriverInstaller1 {
            get {
                return ResourceManager.GetString("MSG_DriverInstaller1", resourceCulture);
            }
        }
        
        public static string MSG_DriverInstaller2 {
            get {
                return ResourceManager.GetString("MSG_DriverInstaller2", resourceCulture);
            }
        }
        
        public static string MSG_DriverInstaller3 {
            get {
                return ResourceManager.GetString("MSG_DriverInstaller3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DRM-related keys (ExcludeTransfer, FileBackUp, Play and Transfer) are plain text
        /// lookups. Nothing in these getters checks file protection; they only return wording.
        /// </summary>
        public static string MSG_DRMExcludeTransfer {
            get {
                return ResourceManager.GetString("MSG_DRMExcludeTransfer", resourceCulture);
            }
        }
        
        public static string MSG_DRMFileBackUp {
            get {
                return ResourceManager.GetString("MSG_DRMFileBackUp", resourceCulture);
            }
        }
        
        public static string MSG_DRMPlay {
            get {
                return ResourceManager.GetString("MSG_DRMPlay", resourceCulture);
            }
        }
        
        public static string MSG_DRMTransfer {
            get {
                return ResourceManager.GetString("MSG_DRMTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        /// The duplicate-related keys include near pairs such as MSG_DuplicateContacts and
        /// MSG_DuplicatedContacts, which differ by one letter and resolve to different entries.
        /// </summary>
        public static string MSG_DuplicateContactNotExists {
            get {
                return ResourceManager.GetString("MSG_DuplicateContactNotExists", resourceCulture);
            }
        }
        
        public static string MSG_DuplicateContacts {
            get {
                return ResourceManager.GetString("MSG_DuplicateContacts", resourceCulture);
            }
        }
        
        public static string MSG_DuplicateContactsListView {
            get {
                return ResourceManager.GetString("MSG_DuplicateContactsListView", resourceCulture);
            }
        }
        
        public static string MSG_DuplicateContent {
            get {
                return ResourceManager.GetString("MSG_DuplicateContent", resourceCulture);
            }
        }
        
        public static string MSG_DuplicateData {
            get {
                return ResourceManager.GetString("MSG_DuplicateData", resourceCulture);
            }
        }
        
        /// <summary>
        /// The "Duplicated" spelling here is its own key, apart from MSG_DuplicateContacts above.
        /// </summary>
        public static string MSG_DuplicatedContacts {
            get {
                return ResourceManager.GetString("MSG_DuplicatedContacts", resourceCulture);
            }
        }
        
        public static string MSG_DuplicatedMusic {
            get {
                return ResourceManager.GetString("MSG_DuplicatedMusic", resourceCulture);
            }
        }
        
        public static string MSG_DuplicateSMS {
            get {
                return ResourceManager.GetString("MSG_DuplicateSMS", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DuringConversion and MSG_DuringConversionNotOFF are separate keys. The NotOFF suffix
        /// is part of the literal and is matched exactly, including its capital letters.
        /// </summary>
        public static string MSG_DuringConversion {
            get {
                return ResourceManager.GetString("MSG_DuringConversion", resourceCulture);
            }
        }
        
        public static string MSG_DuringConversionNotOFF {
            get {
                return ResourceManager.GetString("MSG_DuringConversionNotOFF", resourceCulture);
            }
        }
        
        public static string MSG_DuringRemotePlaying {
            get {
                return ResourceManager.GetString("MSG_DuringRemotePlaying", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two during-transfer keys that follow are independent lookups with the same culture
        /// argument.
        /// </summary>
        public static string MSG_DuringTransferNotConnecting {
            get {
                return ResourceManager.GetString("MSG_DuringTransferNotConnecting", resourceCulture);
            }
        }
        
        public static string MSG_DuringTransferNotOFF {
            get {
                return ResourceManager.GetString("MSG_DuringTransferNotOFF", resourceCulture);
            }
        }
        
        public static string MSG_EasilyManage {
            get {
                return ResourceManager.GetString("MSG_EasilyManage", resourceCulture);
            }
        }
        
        public static string MSG_EasilyUse {
            get {
                return ResourceManager.GetString("MSG_EasilyUse", resourceCulture);
            }
        }
        
        /// <summary>
        /// The e-book texts mostly use the MSG_Ebook_ prefix with an underscore. A few, such as
        /// MSG_EbookBackUp and MSG_EbookNotice, have none, so code that builds keys from a pattern
        /// would not reach them.
        /// </summary>
        public static string MSG_Ebook_Add {
            get {
                return ResourceManager.GetString("MSG_Ebook_Add", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_Author {
            get {
                return ResourceManager.GetString("MSG_Ebook_Author", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_AuthorName {
            get {
                return ResourceManager.GetString("MSG_Ebook_AuthorName", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_Category {
            get {
                return ResourceManager.GetString("MSG_Ebook_Category", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is read exactly as spelled, and the resource entry must use the identical name.
        /// </summary>
        public static string MSG_Ebook_ConvertDevicePopu {
            get {
                return ResourceManager.GetString("MSG_Ebook_ConvertDevicePopu", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_Converting {
            get {
                return ResourceManager.GetString("MSG_Ebook_Converting", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_ConvertPCPopupButton {
            get {
                return ResourceManager.GetString("MSG_Ebook_ConvertPCPopupButton", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_ConvertPopup {
            get {
                return ResourceManager.GetString("MSG_Ebook_ConvertPopup", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_Copyright {
            get {
                return ResourceManager.GetString("MSG_Ebook_Copyright", resourceCulture);
            }
        }
        
        /// <summary>
        /// The count texts are returned verbatim. This getter does no string formatting, so any
        /// placeholder the entry contains stays in the returned text until something else fills it.
        /// </summary>
        public static string MSG_Ebook_CountAuthor {
            get {
                return ResourceManager.GetString("MSG_Ebook_CountAuthor", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_CountCategory {
            get {
                return ResourceManager.GetString("MSG_Ebook_CountCategory", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_CountEbook {
            get {
                return ResourceManager.GetString("MSG_Ebook_CountEbook", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_Cover {
            get {
                return ResourceManager.GetString("MSG_Ebook_Cover", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_DeviceImport {
            get {
                return ResourceManager.GetString("MSG_Ebook_DeviceImport", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_DeviceImportCancel {
            get {
                return ResourceManager.GetString("MSG_Ebook_DeviceImportCancel", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_DeviceImportFinish {
            get {
                return ResourceManager.GetString("MSG_Ebook_DeviceImportFinish", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_Ebook_DevicesToSave is distinct from MSG_DevicesToSave earlier in the class. It has
        /// Cancel and Finish variants here, where the general set uses Complete and Stop.
        /// </summary>
        public static string MSG_Ebook_DevicesToSave {
            get {
                return ResourceManager.GetString("MSG_Ebook_DevicesToSave", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_DevicesToSaveCancel {
            get {
                return ResourceManager.GetString("MSG_Ebook_DevicesToSaveCancel", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_DevicesToSaveFinish {
            get {
                return ResourceManager.GetString("MSG_Ebook_DevicesToSaveFinish", resourceCulture);
            }
        }
        
        /// <summary>
        /// The device-sync e-book texts come as base, Abort and Complete keys, again separate
        /// entries with no shared text in code.
        /// </summary>
        public static string MSG_Ebook_DeviceSync {
            get {
                return ResourceManager.GetString("MSG_Ebook_DeviceSync", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_DeviceSyncAbort {
            get {
                return ResourceManager.GetString("MSG_Ebook_DeviceSyncAbort", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_DeviceSyncComplete {
            get {
                return ResourceManager.GetString("MSG_Ebook_DeviceSyncComplete", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_DRMFree {
            get {
                return ResourceManager.GetString("MSG_Ebook_DRMFree", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_Import {
            get {
                return ResourceManager.GetString("MSG_Ebook_Import", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_ISBN {
            get {
                return ResourceManager.GetString("MSG_Ebook_ISBN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three numbered no-file parts are looked up one at a time, so their on-screen order
        /// is set where they are used.
        /// </summary>
        public static string MSG_Ebook_NoEbookFile1 {
            get {
                return ResourceManager.GetString("MSG_Ebook_NoEbookFile1", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_NoEbookFile2 {
            get {
                return ResourceManager.GetString("MSG_Ebook_NoEbookFile2", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_NoEbookFile3 {
            get {
                return ResourceManager.GetString("MSG_Ebook_NoEbookFile3", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_NoRead {
            get {
                return ResourceManager.GetString("MSG_Ebook_NoRead", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_PublishDate {
            get {
                return ResourceManager.GetString("MSG_Ebook_PublishDate", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_Publisher {
            get {
                return ResourceManager.GetString("MSG_Ebook_Publisher", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_ReadDate {
            get {
                return ResourceManager.GetString("MSG_Ebook_ReadDate", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_Title {
            get {
                return ResourceManager.GetString("MSG_Ebook_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The tooltip keys use a lower-case "tooltip" segment. GetString matches that spelling, so
        /// the entries must match it exactly.
        /// </summary>
        public static string MSG_Ebook_tooltipAdd {
            get {
                return ResourceManager.GetString("MSG_Ebook_tooltipAdd", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_tooltipRemove {
            get {
                return ResourceManager.GetString("MSG_Ebook_tooltipRemove", resourceCulture);
            }
        }
        
        public static string MSG_Ebook_tooltipTransferToDevice {
            get {
                return ResourceManager.GetString("MSG_Ebook_tooltipTransferToDevice", resourceCulture);
            }
        }
        
        public static string MSG_EbookBackUp {
            get {
                return ResourceManager.GetString("MSG_EbookBackUp", resourceCulture);
            }
        }
        
        public static string MSG_EbookNotice {
            get {
                return ResourceManager.GetString("MSG_EbookNotice", resourceCulture);
            }
        }
        
        /// <summary>
        /// A plain lookup for the editing-data notice, with no arguments beyond key and culture.
        /// </summary>
        public static string MSG_EditingDataExist {
            get {
                return ResourceManager.GetString("MSG_EditingDataExist", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_EMailAccountInformationNotice has both an unnumbered key and numbered keys 1 and 2.
        /// The unnumbered key is a separate entry, not a combination of the numbered ones.
        /// </summary>
        public static string MSG_EMailAccountInformationNotice {
            get {
                return ResourceManager.GetString("MSG_EMailAccountInformationNotice", resourceCulture);
            }
        }
        
        public static string MSG_EMailAccountInformationNotice1 {
            get {
                return ResourceManager.GetString("MSG_EMailAccountInformationNotice1", resourceCulture);
            }
        }
        
        public static string MSG_EMailAccountInformationNotice2 {
            get {
                return ResourceManager.GetString("MSG_EMailAccountInformationNotice2", resourceCulture);
            }
        }
        
        /// <summary>
        /// These upper-case keys are matched exactly as written, including the embedded number, and
        /// the two guide parts are separate entries.
        /// </summary>
        public static string MSG_EMERGENCY_C3500_GUIDE1 {
            get {
                return ResourceManager.GetString("MSG_EMERGENCY_C3500_GUIDE1", resourceCulture);
            }
        }
        
        public static string MSG_EMERGENCY_C3500_GUIDE2 {
            get {
                return ResourceManager.GetString("MSG_EMERGENCY_C3500_GUIDE2", resourceCulture);
            }
        }
        
        public static string MSG_EmergencyRecoveryNoti {
            get {
                return ResourceManager.GetString("MSG_EmergencyRecoveryNoti", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_EmptyContent, MSG_EmptyData and MSG_EmptyData1 are three distinct entries. The
        /// trailing 1 on the last one does not make it part of a series in this code.
        /// </summary>
        public static string MSG_EmptyContent {
            get {
                return ResourceManager.GetString("MSG_EmptyContent", resourceCulture);
            }
        }
        
        public static string MSG_EmptyData {
            get {
                return ResourceManager.GetString("MSG_EmptyData", resourceCulture);
            }
        }
        
        public static string MSG_EmptyData1 {
            get {
                return ResourceManager.GetString("MSG_EmptyData1", resourceCulture);
            }
        }
        
        public static string MSG_EmptyResolution {
            get {
                return ResourceManager.GetString("MSG_EmptyResolution", resourceCulture);
            }
        }
        
        public static string MSG_EnableKiesviaWifi {
            get {
                return ResourceManager.GetString("MSG_EnableKiesviaWifi", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _OnlyChina key is just another entry. This getter does not check region or any
        /// setting; both Wi-Fi texts resolve the same way, and callers choose which property to
        /// read.
        /// </summary>
        public static string MSG_EnableKiesviaWifi_OnlyChina {
            get {
                return ResourceManager.GetString("MSG_EnableKiesviaWifi_OnlyChina", resourceCulture);
            }
        }
        
        /// <summary>
        /// The encoding-cancelled texts come as a base key, a key with 1 appended, and a
        /// memory-specific variant. All three are independent lookups.
        /// </summary>
        public static string MSG_EncodingCanceledInfo {
            get {
                return ResourceManager.GetString("MSG_EncodingCanceledInfo", resourceCulture);
            }
        }
        
        public static string MSG_EncodingCanceledInfo1 {
            get {
                return ResourceManager.GetString("MSG_EncodingCanceledInfo1", resourceCulture);
            }
        }
        
        public static string MSG_EncodingCanceledWithInfoNotEnoughMemory {
            get {
                return ResourceManager.GetString("MSG_EncodingCanceledWithInfoNotEnoughMemory", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_EncodingFailed and MSG_EncodingSucceed, below, are separate entries. Neither getter
        /// reports an actual encoding outcome; each returns wording only.
        /// </summary>
        public static string MSG_EncodingFailed {
            get {
                return ResourceManager.GetString("MSG_EncodingFailed", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_EncodingMethod1 and MSG_EncodingMethod2 are two entries read by separate properties.
        /// </summary>
        public static string MSG_EncodingMethod1 {
            get {
                return ResourceManager.GetString("MSG_EncodingMethod1", resourceCulture);
            }
        }
        
        public static string MSG_EncodingMethod2 {
            get {
                return ResourceManager.GetString("MSG_EncodingMethod2", resourceCulture);
            }
        }
        
        public static string MSG_EncodingSucceed {
            get {
                return ResourceManager.GetString("MSG_EncodingSucceed", resourceCulture);
            }
        }
        
        /// <summary>
        /// The entry-prompt keys that follow, such as podcast address, lyrics, group name, number,
        /// password and phonebook email, are plain lookups. None of them validates input; they only
        /// supply prompt text.
        /// </summary>
        public static string MSG_EnterAddressPodcast {
            get {
                return ResourceManager.GetString("MSG_EnterAddressPodcast", resourceCulture);
            }
        }
        
        public static string MSG_EnterButtonDirectlyLyrics {
            get {
                return ResourceManager.GetString("MSG_EnterButtonDirectlyLyrics", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is returned as stored. This getter does not check or produce any date format
        /// itself.
        /// </summary>
        public static string MSG_EnterCorrectDateFormat {
            get {
                return ResourceManager.GetString("MSG_EnterCorrectDateFormat", resourceCulture);
            }
        }
        
        public static string MSG_EnterGroupName {
            get {
                return ResourceManager.GetString("MSG_EnterGroupName", resourceCulture);
            }
        }
        
        public static string MSG_EnterLyrics {
            get {
                return ResourceManager.GetString("MSG_EnterLyrics", resourceCulture);
            }
        }
        
        public static string MSG_EnterNumber {
            get {
                return ResourceManager.GetString("MSG_EnterNumber", resourceCulture);
            }
        }
        
        public static string MSG_EnterPassword {
            get {
                return ResourceManager.GetString("MSG_EnterPassword", resourceCulture);
            }
        }
        
        public static string MSG_EnterPhonebookEmail {
            get {
                return ResourceManager.GetString("MSG_EnterPhonebookEmail", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps its spelling as written, and the resource entry must match it exactly.
        /// </summary>
        public static string MSG_EpisodContentsInfo {
            get {
                return ResourceManager.GetString("MSG_EpisodContentsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_Err_AudioConfig1 through MSG_Err_AudioConfig3 end this block. They are three
        /// independent entries that follow the same lookup, culture and null rules as every other
        /// property here.
        /// </summary>
        public static string MSG_Err_AudioConfig1 {
            get {
                return ResourceManager.GetString("MSG_Err_AudioConfig1", resourceCulture);
            }
        }
        
        public static string MSG_Err_AudioConfig2 {
            get {
                return ResourceManager.GetString("MSG_Err_AudioConfig2", resourceCulture);
            }
        }
        
        public static string MSG_Err_AudioConfig3 {
            get {
                return ResourceManager.GetString("MSG_Err_AudioConfig3", resourceCulture);
            }
        }
    }
}
