/*
 * Exposes a run of localized menu and message strings as read-only static properties, each a
 * getter that passes its own name as the key to ResourceManager.GetString together with
 * resourceCulture. This code reads those two members but never sets them, so every property
 * depends on both being ready before first use, and all of them share the same culture value. Each
 * read does a fresh lookup and returns the text as is: nothing is cached, formatted or replaced
 * with fallback text. Callers pick which property to read, and supply any numbers, names or
 * default text themselves.
 */
namespace Kies.Locale.Resources {
    public partial class Res {
        /// <summary>
        /// The key literal matches the property name letter for letter. Renaming the property does
        /// not rename the resource entry, so the key string and the entry in the resource data must
        /// change together, or the lookup no longer finds this text.
        /// </summary>
        public static string MNU_NewPhotoAlbumOnPC {
            get {
                // resourceCulture is read when the getter runs, not when the class loads. A
                // culture change made elsewhere takes effect on the very next read of this or any
                // other property here, with no reset step.
                return ResourceManager.GetString("MNU_NewPhotoAlbumOnPC", resourceCulture);
            }
        }
        /// <summary>
        /// There is no setter and no backing field. The value comes only from the lookup, so code
        /// that needs different text must change the resource entry, not this property.
        /// </summary>
        public static string MNU_News {
            get {
                // This key is the same as the MNU_NewsSomething prefixes around it only in its
                // first letters. The lookup takes the whole literal, so nearby keys that start the
                // same way never resolve to this entry.
                return ResourceManager.GetString("MNU_News", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_NewSmartMusicPlaylist and MNU_NewSmartPlaylist below are two independent entries
        /// with a shared prefix. Editing the text of one leaves the other unchanged, and neither
        /// falls back to the other if it is missing.
        /// </summary>
        public static string MNU_NewSmartMusicPlaylist {
            get {
                return ResourceManager.GetString("MNU_NewSmartMusicPlaylist", resourceCulture);
            }
        }
        public static string MNU_NewSmartPlaylist {
            get {
                return ResourceManager.GetString("MNU_NewSmartPlaylist", resourceCulture);
            }
        }
        public static string MNU_NewVideoPlaylist {
            get {
                return ResourceManager.GetString("MNU_NewVideoPlaylist", resourceCulture);
            }
        }
        /// <summary>
        /// The literal is "MNU_NewvideoPlaylistBySelect" with a lowercase "v", and it is passed
        /// exactly as written. For a case-sensitive lookup, the resource entry must use that same
        /// casing. It is a different key from MNU_NewVideoPlaylist above.
        /// </summary>
        public static string MNU_NewvideoPlaylistBySelect {
            get {
                return ResourceManager.GetString("MNU_NewvideoPlaylistBySelect", resourceCulture);
            }
        }
        /// <summary>
        /// The OnPC variants, here and in MNU_NewPhotoAlbumOnPC, are separate keys from their plain
        /// counterparts. Which one a screen shows is decided by whichever property the caller
        /// reads, not by any flag in this getter.
        /// </summary>
        public static string MNU_NewVideoPlaylistOnPC {
            get {
                return ResourceManager.GetString("MNU_NewVideoPlaylistOnPC", resourceCulture);
            }
        }
        public static string MNU_Next {
            get {
                return ResourceManager.GetString("MNU_Next", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_Next and MNU_NextPodcast share a prefix but are looked up independently. Reading one
        /// never triggers or affects the other.
        /// </summary>
        public static string MNU_NextPodcast {
            get {
                return ResourceManager.GetString("MNU_NextPodcast", resourceCulture);
            }
        }
        public static string MNU_NickName {
            get {
                return ResourceManager.GetString("MNU_NickName", resourceCulture);
            }
        }
        public static string MNU_NMemo {
            get {
                return ResourceManager.GetString("MNU_NMemo", resourceCulture);
            }
        }
        /// <summary>
        /// A short key like this is fetched the same way as the long message keys. Its length, and
        /// the length of its text, make no difference to how the lookup runs.
        /// </summary>
        public static string MNU_No {
            get {
                return ResourceManager.GetString("MNU_No", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_NoAddedBook1, 2 and 3 are three separate entries, and the trailing digit is part of
        /// each key. The getters do not join them, so a caller that needs the three texts together
        /// must read each property and combine them in its own order.
        /// </summary>
        public static string MNU_NoAddedBook1 {
            get {
                return ResourceManager.GetString("MNU_NoAddedBook1", resourceCulture);
            }
        }
        public static string MNU_NoAddedBook2 {
            get {
                return ResourceManager.GetString("MNU_NoAddedBook2", resourceCulture);
            }
        }
        public static string MNU_NoAddedBook3 {
            get {
                return ResourceManager.GetString("MNU_NoAddedBook3", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_NoCalendarItemInSource and MNU_NoTaskItemInSource below follow the same pattern for
        /// different item kinds. Each is its own lookup, so adding another kind means adding
        /// another property and a matching entry.
        /// </summary>
        public static string MNU_NoCalendarItemInSource {
            get {
                return ResourceManager.GetString("MNU_NoCalendarItemInSource", resourceCulture);
            }
        }
        public static string MNU_NoContact {
            get {
                return ResourceManager.GetString("MNU_NoContact", resourceCulture);
            }
        }
        public static string MNU_NoFit {
            get {
                return ResourceManager.GetString("MNU_NoFit", resourceCulture);
            }
        }
        /// <summary>
        /// The returned text does not depend on any selection state. The getter takes no arguments,
        /// so the caller decides when the no-selection case applies and only then reads this.
        /// </summary>
        public static string MNU_NoItemSelected {
            get {
                return ResourceManager.GetString("MNU_NoItemSelected", resourceCulture);
            }
        }
        public static string MNU_Nokia {
            get {
                return ResourceManager.GetString("MNU_Nokia", resourceCulture);
            }
        }
        public static string MNU_NokiaDataFile {
            get {
                return ResourceManager.GetString("MNU_NokiaDataFile", resourceCulture);
            }
        }
        /// <summary>
        /// Whatever GetString hands back for this key is returned unchanged. There is no check here
        /// for an empty or absent entry and no fallback string.
        /// </summary>
        public static string MNU_NoModelName {
            get {
                return ResourceManager.GetString("MNU_NoModelName", resourceCulture);
            }
        }
        public static string MNU_NoMusic {
            get {
                return ResourceManager.GetString("MNU_NoMusic", resourceCulture);
            }
        }
        public static string MNU_NoPhotos {
            get {
                return ResourceManager.GetString("MNU_NoPhotos", resourceCulture);
            }
        }
        /// <summary>
        /// This literal and MNU_NormalModeGuide below are spelled differently in their middle
        /// letters. Each literal must stay identical to its own resource entry, and a text search
        /// for one spelling will not find the other.
        /// </summary>
        public static string MNU_NoramlMode {
            get {
                return ResourceManager.GetString("MNU_NoramlMode", resourceCulture);
            }
        }
        public static string MNU_NormalModeGuide {
            get {
                return ResourceManager.GetString("MNU_NormalModeGuide", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_NoSearchResult and MNU_NotAssignedSearchResult are distinct keys. Choosing between
        /// them for an empty result set happens in calling code, since each getter only fetches its
        /// own text.
        /// </summary>
        public static string MNU_NoSearchResult {
            get {
                return ResourceManager.GetString("MNU_NoSearchResult", resourceCulture);
            }
        }
        public static string MNU_NoSign {
            get {
                return ResourceManager.GetString("MNU_NoSign", resourceCulture);
            }
        }
        public static string MNU_NoStoryAlbum {
            get {
                return ResourceManager.GetString("MNU_NoStoryAlbum", resourceCulture);
            }
        }
        public static string MNU_NoTags {
            get {
                return ResourceManager.GetString("MNU_NoTags", resourceCulture);
            }
        }
        /// <summary>
        /// Like MNU_NoCalendarItemInSource, this getter has no knowledge of any source or its
        /// contents. It returns the same text whatever the source holds.
        /// </summary>
        public static string MNU_NoTaskItemInSource {
            get {
                return ResourceManager.GetString("MNU_NoTaskItemInSource", resourceCulture);
            }
        }
        public static string MNU_NotAssignedSearchResult {
            get {
                return ResourceManager.GetString("MNU_NotAssignedSearchResult", resourceCulture);
            }
        }
        public static string MNU_NotAutoConnectBluetooth {
            get {
                return ResourceManager.GetString("MNU_NotAutoConnectBluetooth", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_NotAvailable and MNU_NotAvailable1 are separate entries. The trailing "1" is a
        /// literal character of the key, not an index, and neither one falls back to the other.
        /// </summary>
        public static string MNU_NotAvailable {
            get {
                return ResourceManager.GetString("MNU_NotAvailable", resourceCulture);
            }
        }
        public static string MNU_NotAvailable1 {
            get {
                return ResourceManager.GetString("MNU_NotAvailable1", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_Note, MNU_Notice and MNU_Notify begin with the same letters but are unrelated
        /// lookups. A caller reading the wrong one gets different text and no error.
        /// </summary>
        public static string MNU_Note {
            get {
                return ResourceManager.GetString("MNU_Note", resourceCulture);
            }
        }
        public static string MNU_NotEnterCharacters {
            get {
                return ResourceManager.GetString("MNU_NotEnterCharacters", resourceCulture);
            }
        }
        public static string MNU_Notice {
            get {
                return ResourceManager.GetString("MNU_Notice", resourceCulture);
            }
        }
        public static string MNU_Notify {
            get {
                return ResourceManager.GetString("MNU_Notify", resourceCulture);
            }
        }
        /// <summary>
        /// The key is passed in full. No part of it is parsed or split, so the "Not" prefix has no
        /// meaning to the lookup.
        /// </summary>
        public static string MNU_NotInclusion {
            get {
                return ResourceManager.GetString("MNU_NotInclusion", resourceCulture);
            }
        }
        public static string MNU_NotReflectResult {
            get {
                return ResourceManager.GetString("MNU_NotReflectResult", resourceCulture);
            }
        }
        public static string MNU_NotSave {
            get {
                return ResourceManager.GetString("MNU_NotSave", resourceCulture);
            }
        }
        /// <summary>
        /// This and the three MNU_NotSupported keys after it are four distinct entries. Nothing
        /// here groups them, so a caller that wants a general not-supported message must choose one
        /// explicitly.
        /// </summary>
        public static string MNU_NotSendNotSupportType {
            get {
                return ResourceManager.GetString("MNU_NotSendNotSupportType", resourceCulture);
            }
        }
        public static string MNU_NotSupportedConnection {
            get {
                return ResourceManager.GetString("MNU_NotSupportedConnection", resourceCulture);
            }
        }
        public static string MNU_NotSupportedDevice {
            get {
                return ResourceManager.GetString("MNU_NotSupportedDevice", resourceCulture);
            }
        }
        public static string MNU_NotSupportedItems {
            get {
                return ResourceManager.GetString("MNU_NotSupportedItems", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_NotSupportMMS and MNU_OnlySupportImportMMS further down are independent keys. Their
        /// wording can be edited separately in the resource data without touching this code.
        /// </summary>
        public static string MNU_NotSupportMMS {
            get {
                return ResourceManager.GetString("MNU_NotSupportMMS", resourceCulture);
            }
        }
        public static string MNU_NotUse {
            get {
                return ResourceManager.GetString("MNU_NotUse", resourceCulture);
            }
        }
        public static string MNU_NoVideos {
            get {
                return ResourceManager.GetString("MNU_NoVideos", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_NSongs and MNU_NTracks return their stored text without inserting any count. If an
        /// entry holds a placeholder, filling it is left to the caller, for example with
        /// string.Format and the number.
        /// </summary>
        public static string MNU_NSongs {
            get {
                return ResourceManager.GetString("MNU_NSongs", resourceCulture);
            }
        }
        public static string MNU_NTracks {
            get {
                return ResourceManager.GetString("MNU_NTracks", resourceCulture);
            }
        }
        public static string MNU_Number {
            get {
                return ResourceManager.GetString("MNU_Number", resourceCulture);
            }
        }
        /// <summary>
        /// No item count reaches this getter. Any number shown with this text has to be combined
        /// with it by the caller after the lookup.
        /// </summary>
        public static string MNU_NumberOfItemsToBeDeleted {
            get {
                return ResourceManager.GetString("MNU_NumberOfItemsToBeDeleted", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_NumOfItems and MNU_NumberOfItemsToBeDeleted above are separate keys, so changing one
        /// label does not change the other.
        /// </summary>
        public static string MNU_NumOfItems {
            get {
                return ResourceManager.GetString("MNU_NumOfItems", resourceCulture);
            }
        }
        public static string MNU_Occurrence {
            get {
                return ResourceManager.GetString("MNU_Occurrence", resourceCulture);
            }
        }
        public static string MNU_Office {
            get {
                return ResourceManager.GetString("MNU_Office", resourceCulture);
            }
        }
        public static string MNU_OfficialTitle {
            get {
                return ResourceManager.GetString("MNU_OfficialTitle", resourceCulture);
            }
        }
        /// <summary>
        /// The getter is static, so it can be read from anywhere without an instance of Res. The
        /// result still depends on the shared resourceCulture value in effect at that moment.
        /// </summary>
        public static string MNU_Once {
            get {
                return ResourceManager.GetString("MNU_Once", resourceCulture);
            }
        }
        public static string MNU_OneContact {
            get {
                return ResourceManager.GetString("MNU_OneContact", resourceCulture);
            }
        }
        public static string MNU_OneDayAfter {
            get {
                return ResourceManager.GetString("MNU_OneDayAfter", resourceCulture);
            }
        }
        /// <summary>
        /// This text is looked up on its own. It is not derived from MNU_NotSupportMMS, even though
        /// the two concern the same kind of message.
        /// </summary>
        public static string MNU_OnlySupportImportMMS {
            get {
                return ResourceManager.GetString("MNU_OnlySupportImportMMS", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_Open and MNU_OpenAll below are separate lookups. There is no helper that builds keys
        /// from a prefix, so adding another Open variant needs both a new property like this and a
        /// resource entry with the same name.
        /// </summary>
        public static string MNU_Open {
            get {
                return ResourceManager.GetString("MNU_Open", resourceCulture);
            }
        }
        public static string MNU_OpenAll {
            get {
                return ResourceManager.GetString("MNU_OpenAll", resourceCulture);
            }
        }
        public static string MNU_OpenContactFile {
            get {
                return ResourceManager.GetString("MNU_OpenContactFile", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_OpenFamily, MNU_OpenFriend, MNU_OpenFriendFamily and MNU_OpenOnlyMe form a set of
        /// four sibling keys. The getters do not enforce that the set is complete, so a missing
        /// entry affects only the property that names it.
        /// </summary>
        public static string MNU_OpenFamily {
            get {
                return ResourceManager.GetString("MNU_OpenFamily", resourceCulture);
            }
        }
        public static string MNU_OpenFileContacts {
            get {
                return ResourceManager.GetString("MNU_OpenFileContacts", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_OpenFilePc and MNU_OpenPcFileDialog below are different keys despite similar
        /// wording. Each returns only its own entry.
        /// </summary>
        public static string MNU_OpenFilePc {
            get {
                return ResourceManager.GetString("MNU_OpenFilePc", resourceCulture);
            }
        }
        public static string MNU_OpenFriend {
            get {
                return ResourceManager.GetString("MNU_OpenFriend", resourceCulture);
            }
        }
        public static string MNU_OpenFriendFamily {
            get {
                return ResourceManager.GetString("MNU_OpenFriendFamily", resourceCulture);
            }
        }
        public static string MNU_OpenOnlyMe {
            get {
                return ResourceManager.GetString("MNU_OpenOnlyMe", resourceCulture);
            }
        }
        public static string MNU_OpenPcFileDialog {
            get {
                return ResourceManager.GetString("MNU_OpenPcFileDialog", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_OpenPhotoEditor and MNU_OpenVideoEditor are fetched the same way and share nothing
        /// beyond the pattern. Which editor a menu item launches is decided outside this getter.
        /// </summary>
        public static string MNU_OpenPhotoEditor {
            get {
                return ResourceManager.GetString("MNU_OpenPhotoEditor", resourceCulture);
            }
        }
        public static string MNU_OpenVideoEditor {
            get {
                return ResourceManager.GetString("MNU_OpenVideoEditor", resourceCulture);
            }
        }
        public static string MNU_OpenWebLogout {
            get {
                return ResourceManager.GetString("MNU_OpenWebLogout", resourceCulture);
            }
        }
        /// <summary>
        /// The literal is passed exactly as "MNU_OpneWindowsBrowser". A text search for the Open
        /// prefix will not list this property, and the resource entry must carry the same letters.
        /// </summary>
        public static string MNU_OpneWindowsBrowser {
            get {
                return ResourceManager.GetString("MNU_OpneWindowsBrowser", resourceCulture);
            }
        }
        public static string MNU_Organization {
            get {
                return ResourceManager.GetString("MNU_Organization", resourceCulture);
            }
        }
        public static string MNU_Orientation {
            get {
                return ResourceManager.GetString("MNU_Orientation", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_Orientation, MNU_OriginalOrient and MNU_PhotoOrientation are three separate keys.
        /// Replacing one with another in calling code changes the text shown, with no compile-time
        /// warning.
        /// </summary>
        public static string MNU_OriginalOrient {
            get {
                return ResourceManager.GetString("MNU_OriginalOrient", resourceCulture);
            }
        }
        public static string MNU_OtherContentFiles {
            get {
                return ResourceManager.GetString("MNU_OtherContentFiles", resourceCulture);
            }
        }
        public static string MNU_Outbox {
            get {
                return ResourceManager.GetString("MNU_Outbox", resourceCulture);
            }
        }
        public static string MNU_Outlook {
            get {
                return ResourceManager.GetString("MNU_Outlook", resourceCulture);
            }
        }
        /// <summary>
        /// Each read repeats the lookup. Code that uses this text many times in a loop can read it
        /// once into a local variable, since the value changes only if the culture or the resource
        /// data changes.
        /// </summary>
        public static string MNU_OutScope {
            get {
                return ResourceManager.GetString("MNU_OutScope", resourceCulture);
            }
        }
        /// <summary>
        /// This starts a run of fourteen Overflow-prefixed getters, from MNU_OverflowAnniversary to
        /// MNU_OverflowTodo. Each has a fixed name, so mapping a category value to the matching
        /// message must be done by a switch or table in calling code.
        /// </summary>
        public static string MNU_OverflowAnniversary {
            get {
                return ResourceManager.GetString("MNU_OverflowAnniversary", resourceCulture);
            }
        }
        public static string MNU_OverflowAnylog {
            get {
                return ResourceManager.GetString("MNU_OverflowAnylog", resourceCulture);
            }
        }
        public static string MNU_OverflowAppointment {
            get {
                return ResourceManager.GetString("MNU_OverflowAppointment", resourceCulture);
            }
        }
        public static string MNU_OverflowCallingTextMemo {
            get {
                return ResourceManager.GetString("MNU_OverflowCallingTextMemo", resourceCulture);
            }
        }
        /// <summary>
        /// The key contains "DDay" with two capital letters, passed as is. A case-sensitive entry
        /// named any other way would not be matched.
        /// </summary>
        public static string MNU_OverflowDDay {
            get {
                return ResourceManager.GetString("MNU_OverflowDDay", resourceCulture);
            }
        }
        public static string MNU_OverflowDiary {
            get {
                return ResourceManager.GetString("MNU_OverflowDiary", resourceCulture);
            }
        }
        public static string MNU_OverflowHoliday {
            get {
                return ResourceManager.GetString("MNU_OverflowHoliday", resourceCulture);
            }
        }
        public static string MNU_OverflowImportant {
            get {
                return ResourceManager.GetString("MNU_OverflowImportant", resourceCulture);
            }
        }
        public static string MNU_OverflowMemo {
            get {
                return ResourceManager.GetString("MNU_OverflowMemo", resourceCulture);
            }
        }
        public static string MNU_OverflowMiscellaneous {
            get {
                return ResourceManager.GetString("MNU_OverflowMiscellaneous", resourceCulture);
            }
        }
        public static string MNU_OverflowMission {
            get {
                return ResourceManager.GetString("MNU_OverflowMission", resourceCulture);
            }
        }
        /// <summary>
        /// Like its Overflow siblings, this getter does not know the limit that was exceeded. Any
        /// number in the message has to be supplied by the caller if the text expects one.
        /// </summary>
        public static string MNU_OverflowPrivate {
            get {
                return ResourceManager.GetString("MNU_OverflowPrivate", resourceCulture);
            }
        }
        public static string MNU_OverflowSchedule {
            get {
                return ResourceManager.GetString("MNU_OverflowSchedule", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_OverflowTodo ends the Overflow run. Adding another category means adding both a
        /// property in this style and a resource entry whose name matches it exactly.
        /// </summary>
        public static string MNU_OverflowTodo {
            get {
                return ResourceManager.GetString("MNU_OverflowTodo", resourceCulture);
            }
        }
        public static string MNU_Oversea {
            get {
                return ResourceManager.GetString("MNU_Oversea", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_OverWriteExistFile, MNU_OverwritePopupTitle and MNU_OverwriteToExistCalendar use
        /// different casing in "OverWrite" and "Overwrite". Each literal must match its own entry's
        /// casing.
        /// </summary>
        public static string MNU_OverWriteExistFile {
            get {
                return ResourceManager.GetString("MNU_OverWriteExistFile", resourceCulture);
            }
        }
        public static string MNU_OverwritePopupTitle {
            get {
                return ResourceManager.GetString("MNU_OverwritePopupTitle", resourceCulture);
            }
        }
        public static string MNU_OverwriteToExistCalendar {
            get {
                return ResourceManager.GetString("MNU_OverwriteToExistCalendar", resourceCulture);
            }
        }
        public static string MNU_OwnedHouse {
            get {
                return ResourceManager.GetString("MNU_OwnedHouse", resourceCulture);
            }
        }
        public static string MNU_OwnImage {
            get {
                return ResourceManager.GetString("MNU_OwnImage", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PageFormat returns a label of its own, not a list of the MNU_PageFormat_ options
        /// that follow. Those options are read one by one through their own properties.
        /// </summary>
        public static string MNU_PageFormat {
            get {
                return ResourceManager.GetString("MNU_PageFormat", resourceCulture);
            }
        }
        /// <summary>
        /// Digits and words such as "16by10" are plain characters of the key. Nothing here parses
        /// them into a ratio, so any width and height values must come from elsewhere.
        /// </summary>
        public static string MNU_PageFormat_16by10WideScreen {
            get {
                return ResourceManager.GetString("MNU_PageFormat_16by10WideScreen", resourceCulture);
            }
        }
        public static string MNU_PageFormat_16by9HD {
            get {
                return ResourceManager.GetString("MNU_PageFormat_16by9HD", resourceCulture);
            }
        }
        public static string MNU_PageFormat_3by2Analog {
            get {
                return ResourceManager.GetString("MNU_PageFormat_3by2Analog", resourceCulture);
            }
        }
        /// <summary>
        /// Declaration order has no effect on the lookup. New format keys can be placed anywhere in
        /// the class, as long as each key literal matches its entry.
        /// </summary>
        public static string MNU_PageFormat_4by3Basic {
            get {
                return ResourceManager.GetString("MNU_PageFormat_4by3Basic", resourceCulture);
            }
        }
        public static string MNU_PageFormat_5by3WideScreen {
            get {
                return ResourceManager.GetString("MNU_PageFormat_5by3WideScreen", resourceCulture);
            }
        }
        public static string MNU_PageFormat_A4 {
            get {
                return ResourceManager.GetString("MNU_PageFormat_A4", resourceCulture);
            }
        }
        /// <summary>
        /// The last of seven PageFormat_ getters. Like the rest, it returns only text and holds no
        /// page size or layout data.
        /// </summary>
        public static string MNU_PageFormat_CDCover {
            get {
                return ResourceManager.GetString("MNU_PageFormat_CDCover", resourceCulture);
            }
        }
        public static string MNU_Pager {
            get {
                return ResourceManager.GetString("MNU_Pager", resourceCulture);
            }
        }
        public static string MNU_Parent {
            get {
                return ResourceManager.GetString("MNU_Parent", resourceCulture);
            }
        }
        public static string MNU_PartialTransmit {
            get {
                return ResourceManager.GetString("MNU_PartialTransmit", resourceCulture);
            }
        }
        public static string MNU_Participants {
            get {
                return ResourceManager.GetString("MNU_Participants", resourceCulture);
            }
        }
        public static string MNU_Partner {
            get {
                return ResourceManager.GetString("MNU_Partner", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PasswordSave and MNU_PasswordSetting return labels only. No password value passes
        /// through these getters.
        /// </summary>
        public static string MNU_PasswordSave {
            get {
                return ResourceManager.GetString("MNU_PasswordSave", resourceCulture);
            }
        }
        public static string MNU_PasswordSetting {
            get {
                return ResourceManager.GetString("MNU_PasswordSetting", resourceCulture);
            }
        }
        public static string MNU_Paste {
            get {
                return ResourceManager.GetString("MNU_Paste", resourceCulture);
            }
        }
        public static string MNU_Pattern {
            get {
                return ResourceManager.GetString("MNU_Pattern", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_Pattern and MNU_PatternEdit are separate entries. Changing the wording of one leaves
        /// the other as it was.
        /// </summary>
        public static string MNU_PatternEdit {
            get {
                return ResourceManager.GetString("MNU_PatternEdit", resourceCulture);
            }
        }
        public static string MNU_Pause {
            get {
                return ResourceManager.GetString("MNU_Pause", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PC and MNU_PCS differ by a single trailing letter and are unrelated lookups.
        /// Choosing the wrong one in calling code silently shows other text.
        /// </summary>
        public static string MNU_PC {
            get {
                return ResourceManager.GetString("MNU_PC", resourceCulture);
            }
        }
        /// <summary>
        /// The literal "MNU_PcAddContacte" is passed exactly as written. MNU_PcImportContacts below
        /// uses a different word ending, so searching for one spelling misses the other.
        /// </summary>
        public static string MNU_PcAddContacte {
            get {
                return ResourceManager.GetString("MNU_PcAddContacte", resourceCulture);
            }
        }
        public static string MNU_PcImportContacts {
            get {
                return ResourceManager.GetString("MNU_PcImportContacts", resourceCulture);
            }
        }
        public static string MNU_PCS {
            get {
                return ResourceManager.GetString("MNU_PCS", resourceCulture);
            }
        }
        /// <summary>
        /// The seven PCStoreAll getters each fetch their own entry. None of them counts or lists
        /// stored items, and any totals shown beside the text come from the caller.
        /// </summary>
        public static string MNU_PCStoreAllBooks {
            get {
                return ResourceManager.GetString("MNU_PCStoreAllBooks", resourceCulture);
            }
        }
        public static string MNU_PCStoreAllMPhoto {
            get {
                return ResourceManager.GetString("MNU_PCStoreAllMPhoto", resourceCulture);
            }
        }
        public static string MNU_PCStoreAllMusic {
            get {
                return ResourceManager.GetString("MNU_PCStoreAllMusic", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PCStoreAllMusicEX is a separate key from MNU_PCStoreAllMusic. The "EX" suffix is
        /// part of the literal, with no link to the shorter key during lookup.
        /// </summary>
        public static string MNU_PCStoreAllMusicEX {
            get {
                return ResourceManager.GetString("MNU_PCStoreAllMusicEX", resourceCulture);
            }
        }
        public static string MNU_PCStoreAllPlayList {
            get {
                return ResourceManager.GetString("MNU_PCStoreAllPlayList", resourceCulture);
            }
        }
        public static string MNU_PCStoreAllRing {
            get {
                return ResourceManager.GetString("MNU_PCStoreAllRing", resourceCulture);
            }
        }
        public static string MNU_PCStoreAllVideo {
            get {
                return ResourceManager.GetString("MNU_PCStoreAllVideo", resourceCulture);
            }
        }
        /// <summary>
        /// The key is in capitals as "MNU_PENMEMO" and is passed that way. Its casing differs from
        /// most neighbouring keys, which matters if lookups are case sensitive.
        /// </summary>
        public static string MNU_PENMEMO {
            get {
                return ResourceManager.GetString("MNU_PENMEMO", resourceCulture);
            }
        }
        public static string MNU_PersonalInformation {
            get {
                return ResourceManager.GetString("MNU_PersonalInformation", resourceCulture);
            }
        }
        public static string MNU_Phonebook {
            get {
                return ResourceManager.GetString("MNU_Phonebook", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PhonebookDefaultImage, MNU_PhonebookImageSelectionOption and
        /// MNU_PhonebookOriginalImage supply labels only. No image data is loaded here.
        /// </summary>
        public static string MNU_PhonebookDefaultImage {
            get {
                return ResourceManager.GetString("MNU_PhonebookDefaultImage", resourceCulture);
            }
        }
        public static string MNU_PhonebookImageSelectionOption {
            get {
                return ResourceManager.GetString("MNU_PhonebookImageSelectionOption", resourceCulture);
            }
        }
        public static string MNU_PhonebookOriginalImage {
            get {
                return ResourceManager.GetString("MNU_PhonebookOriginalImage", resourceCulture);
            }
        }
        public static string MNU_PhoneRecoveryGuide {
            get {
                return ResourceManager.GetString("MNU_PhoneRecoveryGuide", resourceCulture);
            }
        }
        /// <summary>
        /// Five phonetic name fields follow, plus MNU_PhoneticMiddleName1. Because the first/last
        /// and given/family labels are separate keys, a screen can show either naming scheme by
        /// reading the matching pair.
        /// </summary>
        public static string MNU_PhoneticFamilyName {
            get {
                return ResourceManager.GetString("MNU_PhoneticFamilyName", resourceCulture);
            }
        }
        public static string MNU_PhoneticFirstName {
            get {
                return ResourceManager.GetString("MNU_PhoneticFirstName", resourceCulture);
            }
        }
        public static string MNU_PhoneticGivenName {
            get {
                return ResourceManager.GetString("MNU_PhoneticGivenName", resourceCulture);
            }
        }
        public static string MNU_PhoneticLastName {
            get {
                return ResourceManager.GetString("MNU_PhoneticLastName", resourceCulture);
            }
        }
        public static string MNU_PhoneticMiddleName {
            get {
                return ResourceManager.GetString("MNU_PhoneticMiddleName", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PhoneticMiddleName1 is independent of MNU_PhoneticMiddleName. The "1" is part of the
        /// key and gives no ordering or fallback between them.
        /// </summary>
        public static string MNU_PhoneticMiddleName1 {
            get {
                return ResourceManager.GetString("MNU_PhoneticMiddleName1", resourceCulture);
            }
        }
        public static string MNU_PhoneUpdateInfo {
            get {
                return ResourceManager.GetString("MNU_PhoneUpdateInfo", resourceCulture);
            }
        }
        public static string MNU_Photo {
            get {
                return ResourceManager.GetString("MNU_Photo", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_Photo1 is its own entry, separate from MNU_Photo above. Callers choose between them
        /// by property, and there is no automatic switch.
        /// </summary>
        public static string MNU_Photo1 {
            get {
                return ResourceManager.GetString("MNU_Photo1", resourceCulture);
            }
        }
        public static string MNU_Photobucket {
            get {
                return ResourceManager.GetString("MNU_Photobucket", resourceCulture);
            }
        }
        public static string MNU_PhotoContentsInfo {
            get {
                return ResourceManager.GetString("MNU_PhotoContentsInfo", resourceCulture);
            }
        }
        public static string MNU_PhotoCount {
            get {
                return ResourceManager.GetString("MNU_PhotoCount", resourceCulture);
            }
        }
        /// <summary>
        /// The text comes back with any placeholders still in it. If a caller passes it to
        /// string.Format with fewer arguments than the placeholders need, the error appears in that
        /// call, not in this getter.
        /// </summary>
        public static string MNU_PhotoCountStringFormat {
            get {
                return ResourceManager.GetString("MNU_PhotoCountStringFormat", resourceCulture);
            }
        }
        public static string MNU_PhotoEditorInstallation {
            get {
                return ResourceManager.GetString("MNU_PhotoEditorInstallation", resourceCulture);
            }
        }
        public static string MNU_PhotoFolder {
            get {
                return ResourceManager.GetString("MNU_PhotoFolder", resourceCulture);
            }
        }
        public static string MNU_PhotoInfo {
            get {
                return ResourceManager.GetString("MNU_PhotoInfo", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PhotoMargin, MNU_PhotoMarginDecrease and MNU_PhotoMarginIncrease are labels only.
        /// The margin value and the size of any step live in calling code.
        /// </summary>
        public static string MNU_PhotoMargin {
            get {
                return ResourceManager.GetString("MNU_PhotoMargin", resourceCulture);
            }
        }
        public static string MNU_PhotoMarginDecrease {
            get {
                return ResourceManager.GetString("MNU_PhotoMarginDecrease", resourceCulture);
            }
        }
        public static string MNU_PhotoMarginIncrease {
            get {
                return ResourceManager.GetString("MNU_PhotoMarginIncrease", resourceCulture);
            }
        }
        public static string MNU_Photometry {
            get {
                return ResourceManager.GetString("MNU_Photometry", resourceCulture);
            }
        }
        public static string MNU_PhotoOrientation {
            get {
                return ResourceManager.GetString("MNU_PhotoOrientation", resourceCulture);
            }
        }
        public static string MNU_PhotoSize {
            get {
                return ResourceManager.GetString("MNU_PhotoSize", resourceCulture);
            }
        }
        /// <summary>
        /// The key casing is "Photoview" with a lowercase "v", passed exactly. A case-sensitive
        /// entry must use the same casing.
        /// </summary>
        public static string MNU_Photoview {
            get {
                return ResourceManager.GetString("MNU_Photoview", resourceCulture);
            }
        }
        public static string MNU_Picasa {
            get {
                return ResourceManager.GetString("MNU_Picasa", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_Pims uses mixed case, while MNU_PIMS_Export and the two getters after it use
        /// capitals and an underscore. The literals are distinct, so each must match its own entry.
        /// </summary>
        public static string MNU_Pims {
            get {
                return ResourceManager.GetString("MNU_Pims", resourceCulture);
            }
        }
        public static string MNU_PIMS_Export {
            get {
                return ResourceManager.GetString("MNU_PIMS_Export", resourceCulture);
            }
        }
        public static string MNU_PIMS_Import {
            get {
                return ResourceManager.GetString("MNU_PIMS_Import", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PIMS_ImportFromDevice is separate from MNU_PIMS_Import. A caller that needs both
        /// texts reads both properties.
        /// </summary>
        public static string MNU_PIMS_ImportFromDevice {
            get {
                return ResourceManager.GetString("MNU_PIMS_ImportFromDevice", resourceCulture);
            }
        }
        public static string MNU_PlayBack {
            get {
                return ResourceManager.GetString("MNU_PlayBack", resourceCulture);
            }
        }
        public static string MNU_PlayCount {
            get {
                return ResourceManager.GetString("MNU_PlayCount", resourceCulture);
            }
        }
        /// <summary>
        /// The five Player getters from MNU_PlayerAllRepeat to MNU_PlayerSequence return one label
        /// each. Mapping a playback mode to its label is done by the caller, and nothing here
        /// stores the current mode.
        /// </summary>
        public static string MNU_PlayerAllRepeat {
            get {
                return ResourceManager.GetString("MNU_PlayerAllRepeat", resourceCulture);
            }
        }
        public static string MNU_PlayerNoRepeat {
            get {
                return ResourceManager.GetString("MNU_PlayerNoRepeat", resourceCulture);
            }
        }
        public static string MNU_PlayerOneRepeat {
            get {
                return ResourceManager.GetString("MNU_PlayerOneRepeat", resourceCulture);
            }
        }
        public static string MNU_PlayerRandom {
            get {
                return ResourceManager.GetString("MNU_PlayerRandom", resourceCulture);
            }
        }
        public static string MNU_PlayerSequence {
            get {
                return ResourceManager.GetString("MNU_PlayerSequence", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PlayingNewWindow and MNU_PlayMovieOtherWindow below are separate keys with related
        /// wording. Swapping them in calling code only changes the text shown.
        /// </summary>
        public static string MNU_PlayingNewWindow {
            get {
                return ResourceManager.GetString("MNU_PlayingNewWindow", resourceCulture);
            }
        }
        public static string MNU_PlayingTime {
            get {
                return ResourceManager.GetString("MNU_PlayingTime", resourceCulture);
            }
        }
        public static string MNU_PlayListAll {
            get {
                return ResourceManager.GetString("MNU_PlayListAll", resourceCulture);
            }
        }
        /// <summary>
        /// The returned text is fixed for a given culture. Any actual playlist name shown beside it
        /// must be supplied by the caller.
        /// </summary>
        public static string MNU_PlaylistName {
            get {
                return ResourceManager.GetString("MNU_PlaylistName", resourceCulture);
            }
        }
        public static string MNU_PlayMovieOtherWindow {
            get {
                return ResourceManager.GetString("MNU_PlayMovieOtherWindow", resourceCulture);
            }
        }
        public static string MNU_PlayMusic {
            get {
                return ResourceManager.GetString("MNU_PlayMusic", resourceCulture);
            }
        }
        public static string MNU_PlayOtherDevice {
            get {
                return ResourceManager.GetString("MNU_PlayOtherDevice", resourceCulture);
            }
        }
        /// <summary>
        /// The literal here is "MNU_PocastTitle", without the "d" found in the Podcast keys that
        /// follow. A search for the Podcast prefix will not list this property, and its resource
        /// entry must use the same letters.
        /// </summary>
        public static string MNU_PocastTitle {
            get {
                return ResourceManager.GetString("MNU_PocastTitle", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PodcastAddChannel and MNU_PodcastAddChannelMessage are separate entries. A dialog
        /// that shows both a title and a body must read each property.
        /// </summary>
        public static string MNU_PodcastAddChannel {
            get {
                return ResourceManager.GetString("MNU_PodcastAddChannel", resourceCulture);
            }
        }
        public static string MNU_PodcastAddChannelMessage {
            get {
                return ResourceManager.GetString("MNU_PodcastAddChannelMessage", resourceCulture);
            }
        }
        public static string MNU_PodcastAllChannels {
            get {
                return ResourceManager.GetString("MNU_PodcastAllChannels", resourceCulture);
            }
        }
        public static string MNU_PodcastAllChannelUpdate {
            get {
                return ResourceManager.GetString("MNU_PodcastAllChannelUpdate", resourceCulture);
            }
        }
        public static string MNU_PodcastAllPosts {
            get {
                return ResourceManager.GetString("MNU_PodcastAllPosts", resourceCulture);
            }
        }
        public static string MNU_PodcastAutoDownload {
            get {
                return ResourceManager.GetString("MNU_PodcastAutoDownload", resourceCulture);
            }
        }
        public static string MNU_PodcastCancelDownload {
            get {
                return ResourceManager.GetString("MNU_PodcastCancelDownload", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PodcastCanceled, MNU_PodcastCancelDownload and MNU_PodcastCancelSubscription are
        /// independent lookups. None of them reflects the real state of a download or subscription,
        /// because each getter returns static text.
        /// </summary>
        public static string MNU_PodcastCanceled {
            get {
                return ResourceManager.GetString("MNU_PodcastCanceled", resourceCulture);
            }
        }
        public static string MNU_PodcastCancelSubscription {
            get {
                return ResourceManager.GetString("MNU_PodcastCancelSubscription", resourceCulture);
            }
        }
        public static string MNU_PodcastCancelSubscriptionMessage {
            get {
                return ResourceManager.GetString("MNU_PodcastCancelSubscriptionMessage", resourceCulture);
            }
        }
        /// <summary>
        /// The text holds no capacity figure of its own. Any size or limit shown with it must be
        /// computed and joined by the caller.
        /// </summary>
        public static string MNU_PodcastCapacity {
            get {
                return ResourceManager.GetString("MNU_PodcastCapacity", resourceCulture);
            }
        }
        public static string MNU_PodcastCategory {
            get {
                return ResourceManager.GetString("MNU_PodcastCategory", resourceCulture);
            }
        }
        public static string MNU_PodcastChannelProperties {
            get {
                return ResourceManager.GetString("MNU_PodcastChannelProperties", resourceCulture);
            }
        }
        /// <summary>
        /// The four CheckRead and CheckUnRead getters pair a single-item form with an AllContents
        /// form. Each of the four is a separate key, so the caller picks the form that matches what
        /// the user selected.
        /// </summary>
        public static string MNU_PodcastCheckRead {
            get {
                return ResourceManager.GetString("MNU_PodcastCheckRead", resourceCulture);
            }
        }
        public static string MNU_PodcastCheckReadAllContents {
            get {
                return ResourceManager.GetString("MNU_PodcastCheckReadAllContents", resourceCulture);
            }
        }
        public static string MNU_PodcastCheckUnRead {
            get {
                return ResourceManager.GetString("MNU_PodcastCheckUnRead", resourceCulture);
            }
        }
        public static string MNU_PodcastCheckUnReadAllContents {
            get {
                return ResourceManager.GetString("MNU_PodcastCheckUnReadAllContents", resourceCulture);
            }
        }
        public static string MNU_PodcastClearPassword {
            get {
                return ResourceManager.GetString("MNU_PodcastClearPassword", resourceCulture);
            }
        }
        /// <summary>
        /// This label is separate from the column headings themselves. Only the one string named by
        /// this key is fetched.
        /// </summary>
        public static string MNU_PodcastColumnSetting {
            get {
                return ResourceManager.GetString("MNU_PodcastColumnSetting", resourceCulture);
            }
        }
        public static string MNU_PodcastCont {
            get {
                return ResourceManager.GetString("MNU_PodcastCont", resourceCulture);
            }
        }
        public static string MNU_PodcastContentsInfo {
            get {
                return ResourceManager.GetString("MNU_PodcastContentsInfo", resourceCulture);
            }
        }
        /// <summary>
        /// Returns the label only. No URL is read, copied or checked here.
        /// </summary>
        public static string MNU_PodcastCopyURL {
            get {
                return ResourceManager.GetString("MNU_PodcastCopyURL", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PodcastDefaultDownloadSetting and MNU_PodcastDefaultDownloadSetting2 are two entries
        /// whose names differ only by the trailing digit. A screen that needs both reads both, and
        /// neither stands in for the other.
        /// </summary>
        public static string MNU_PodcastDefaultDownloadSetting {
            get {
                return ResourceManager.GetString("MNU_PodcastDefaultDownloadSetting", resourceCulture);
            }
        }
        public static string MNU_PodcastDefaultDownloadSetting2 {
            get {
                return ResourceManager.GetString("MNU_PodcastDefaultDownloadSetting2", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PodcastDefaultUpdateSetting has no second, numbered form in this code, unlike the
        /// download setting above. It is a single lookup.
        /// </summary>
        public static string MNU_PodcastDefaultUpdateSetting {
            get {
                return ResourceManager.GetString("MNU_PodcastDefaultUpdateSetting", resourceCulture);
            }
        }
        public static string MNU_PodcastDesc {
            get {
                return ResourceManager.GetString("MNU_PodcastDesc", resourceCulture);
            }
        }
        public static string MNU_PodcastDistributor {
            get {
                return ResourceManager.GetString("MNU_PodcastDistributor", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PodcastDownloading and MNU_PodcastDownloadStatus are both fixed labels. Progress
        /// values or status details shown next to them come from the caller.
        /// </summary>
        public static string MNU_PodcastDownloading {
            get {
                return ResourceManager.GetString("MNU_PodcastDownloading", resourceCulture);
            }
        }
        public static string MNU_PodcastDownloadStatus {
            get {
                return ResourceManager.GetString("MNU_PodcastDownloadStatus", resourceCulture);
            }
        }
        /// <summary>
        /// MNU_PodcastEachDownloadSetting mirrors the Default pair above but uses separate keys.
        /// Changing the default wording in the resource data does not change this text.
        /// </summary>
        public static string MNU_PodcastEachDownloadSetting {
            get {
                return ResourceManager.GetString("MNU_PodcastEachDownloadSetting", resourceCulture);
            }
        }
        public static string MNU_PodcastEachDownloadSetting2 {
            get {
                // The last getter follows the same path as all the others: its own name as the
                // key, resourceCulture as the culture, and the result returned unchanged.
                return ResourceManager.GetString("MNU_PodcastEachDownloadSetting2", resourceCulture);
            }
        }
    }
}
