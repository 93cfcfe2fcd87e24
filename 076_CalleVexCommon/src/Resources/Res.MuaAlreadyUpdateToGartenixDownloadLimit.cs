/*
 * Exposes text entries from the assembly's resources as static, read-only string properties on the
 * partial class Res, grouped by the key prefixes MUA, MYCOM, MYD and GARTENIX. Every getter passes
 * its own name, as a literal key, to the shared ResourceManager member together with the shared
 * resourceCulture member, so both members must be usable before any property is read. No result is
 * stored: each read performs a fresh lookup that walks the culture fallback chain and returns null
 * when no resource set holds the key. The getters are independent, so callers may read them in any
 * order.
 */
namespace CalleVex.Common.Resources {
    public partial class Res {

        /// <summary>
        /// Static with no setter, so callers write Res.MUA_Already_update without an instance. The
        /// returned text can change only through the resource entry itself or the culture used for
        /// the lookup.
        /// </summary>
        public static string MUA_Already_update {
            get {
                // GetString compares the whole key, so MUA_Already_update is found only under
                // exactly this name. There is no prefix or partial matching against longer or
                // shorter keys.
                return ResourceManager.GetString("MUA_Already_update", resourceCulture);
            }
        }

        /// <summary>
        /// A worked lookup: with resourceCulture set to fr-CA, GetString tries the fr-CA set, then
        /// fr, then the neutral resources, and returns the first value it finds. If none of them
        /// has MUA_DownAnalysis, the result is null.
        /// </summary>
        public static string MUA_DownAnalysis {
            get {
                // When resourceCulture is null, GetString uses the calling thread's
                // CurrentUICulture at the moment of the call. Two threads with different UI
                // cultures can therefore get different text from this same property.
                return ResourceManager.GetString("MUA_DownAnalysis", resourceCulture);
            }
        }

        /// <summary>
        /// MUA_FileDownload and MUA_FileDownLoading below share a beginning but nothing else. Each
        /// needs its own entry in the resource files, and neither is used when the other is
        /// missing.
        /// </summary>
        public static string MUA_FileDownload {
            get {
                return ResourceManager.GetString("MUA_FileDownload", resourceCulture);
            }
        }

        public static string MUA_FileDownLoading {
            get {
                // The key literal and the property name are tied only by this line. Renaming the
                // property leaves lookups working, but editing the literal alone points the getter
                // at a different entry, or at none, which gives null.
                return ResourceManager.GetString("MUA_FileDownLoading", resourceCulture);
            }
        }

        /// <summary>
        /// If the value stored under MUA_FileInstall is not a string, GetString throws
        /// InvalidOperationException rather than returning null. A missing key and a wrongly typed
        /// entry therefore fail in different ways.
        /// </summary>
        public static string MUA_FileInstall {
            get {
                return ResourceManager.GetString("MUA_FileInstall", resourceCulture);
            }
        }

        /// <summary>
        /// A null result used as the format argument of string.Format throws ArgumentNullException.
        /// Callers that cannot accept null need their own fallback text, because this getter
        /// supplies none.
        /// </summary>
        public static string MUA_Launch {
            get {
                return ResourceManager.GetString("MUA_Launch", resourceCulture);
            }
        }

        /// <summary>
        /// MissingManifestResourceException is thrown, rather than null returned, when no resource
        /// set at all can be found for the culture chain, including the neutral one. The null case
        /// covers only a key that is absent from sets that do exist.
        /// </summary>
        public static string MUA_MS_Close {
            get {
                return ResourceManager.GetString("MUA_MS_Close", resourceCulture);
            }
        }

        /// <summary>
        /// The property holds no default text of its own. If MUA_Ok is absent in every culture, the
        /// caller gets null, not the key name and not an empty string.
        /// </summary>
        public static string MUA_Ok {
            get {
                return ResourceManager.GetString("MUA_Ok", resourceCulture);
            }
        }

        /// <summary>
        /// Reading MUA_UnZip twice runs two lookups. A caller that keeps the value in a local saves
        /// the repeated work, but it will not see a later change of resourceCulture.
        /// </summary>
        public static string MUA_UnZip {
            get {
                return ResourceManager.GetString("MUA_UnZip", resourceCulture);
            }
        }

        /// <summary>
        /// MUA_Update_Cancel and MUA_UpdateCancel differ only by the underscore. The resource
        /// manager treats the underscore as an ordinary character, so these are two keys that may
        /// hold different text.
        /// </summary>
        public static string MUA_Update_Cancel {
            get {
                return ResourceManager.GetString("MUA_Update_Cancel", resourceCulture);
            }
        }

        public static string MUA_UpdateCancel {
            get {
                return ResourceManager.GetString("MUA_UpdateCancel", resourceCulture);
            }
        }

        /// <summary>
        /// MUA_UpdateCanceled is a separate entry from MUA_UpdateCancel above, because GetString
        /// neither strips nor adds suffixes when it searches. The order in which properties are
        /// declared here has no effect on lookup.
        /// </summary>
        public static string MUA_UpdateCanceled {
            get {
                return ResourceManager.GetString("MUA_UpdateCanceled", resourceCulture);
            }
        }

        /// <summary>
        /// A culture-specific resource set may override MUA_UpdateCancelQ while other cultures
        /// still fall back to the neutral value. Which one the caller sees depends only on the
        /// culture in effect for this read.
        /// </summary>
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

        /// <summary>
        /// The trailing 2 is part of the key. Removing it from the literal would make this property
        /// return the text stored under MUA_UpdateComplete instead.
        /// </summary>
        public static string MUA_UpdateComplete2 {
            get {
                return ResourceManager.GetString("MUA_UpdateComplete2", resourceCulture);
            }
        }

        public static string MUA_UpdateList_Check {
            get {
                return ResourceManager.GetString("MUA_UpdateList_Check", resourceCulture);
            }
        }

        public static string MUA_UpdateTitle {
            get {
                return ResourceManager.GetString("MUA_UpdateTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Because Res is a partial class, declaring MUA_Work_Close again in another part of it
        /// fails to compile. Property names must be unique across all parts of the class.
        /// </summary>
        public static string MUA_Work_Close {
            get {
                return ResourceManager.GetString("MUA_Work_Close", resourceCulture);
            }
        }

        /// <summary>
        /// This is the only key here with the MYCOM prefix. For the resource manager the prefix is
        /// just the first characters of the string, and it carries no grouping meaning.
        /// </summary>
        public static string MYCOM_MainTitle {
            get {
                return ResourceManager.GetString("MYCOM_MainTitle", resourceCulture);
            }
        }

        /// <summary>
        /// The key continues with a digit right after the prefix. That is allowed for a resource
        /// key, which can be any string, and the property name stays a valid identifier because it
        /// begins with M.
        /// </summary>
        public static string MYD_15MinutesAgo {
            get {
                return ResourceManager.GetString("MYD_15MinutesAgo", resourceCulture);
            }
        }

        public static string MYD_1HourAgo {
            get {
                return ResourceManager.GetString("MYD_1HourAgo", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_2HourAgo and MYD_1HourAgo are looked up independently, and nothing here derives one
        /// from the other. Each culture's file needs both entries, or each falls back on its own.
        /// </summary>
        public static string MYD_2HourAgo {
            get {
                return ResourceManager.GetString("MYD_2HourAgo", resourceCulture);
            }
        }

        public static string MYD_30MinutesAgo {
            get {
                return ResourceManager.GetString("MYD_30MinutesAgo", resourceCulture);
            }
        }

        public static string MYD_5MinutesAgo {
            get {
                return ResourceManager.GetString("MYD_5MinutesAgo", resourceCulture);
            }
        }

        public static string MYD_AddTitle {
            get {
                return ResourceManager.GetString("MYD_AddTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Fallback works per key, not per file. If a culture set has MYD_AlertTitle but lacks
        /// MYD_AlarmNoConnectedMobile, the first comes from that culture and the second from a
        /// parent culture.
        /// </summary>
        public static string MYD_AlarmNoConnectedMobile {
            get {
                return ResourceManager.GetString("MYD_AlarmNoConnectedMobile", resourceCulture);
            }
        }

        public static string MYD_AlertTitle {
            get {
                return ResourceManager.GetString("MYD_AlertTitle", resourceCulture);
            }
        }

        public static string MYD_Anylog {
            get {
                return ResourceManager.GetString("MYD_Anylog", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_ANYLOG_Art and the MYD_ANYLOG_ keys after it form a group only by naming. GetString
        /// cannot list them, so code that needs all of them must name each property.
        /// </summary>
        public static string MYD_ANYLOG_Art {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Art", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Book {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Book", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Business {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Business", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Chinese {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Chinese", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Dessert {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Dessert", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Essays {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Essays", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Etc {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Etc", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_ForeignLanguage {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_ForeignLanguage", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Hobby {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Hobby", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Humanities {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Humanities", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Japanese {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Japanese", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Korean {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Korean", resourceCulture);
            }
        }

        /// <summary>
        /// Adding a category to this group takes a new resource entry and a matching property. An
        /// entry without a property can still be read by calling ResourceManager.GetString directly
        /// with its key.
        /// </summary>
        public static string MYD_ANYLOG_Novel {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Novel", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Performance {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Performance", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Place {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Place", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Restaurant {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Restaurant", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_SelfDevelopment {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_SelfDevelopment", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Travel {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Travel", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_WesternFood {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_WesternFood", resourceCulture);
            }
        }

        public static string MYD_ANYLOG_Wish {
            get {
                return ResourceManager.GetString("MYD_ANYLOG_Wish", resourceCulture);
            }
        }

        public static string MYD_AnylogAllItemTitle {
            get {
                return ResourceManager.GetString("MYD_AnylogAllItemTitle", resourceCulture);
            }
        }

        /// <summary>
        /// An empty string stored under MYD_Apply_All is returned as empty. A value that is found,
        /// even if blank, stops the fallback, so a parent culture's text is not used in its place.
        /// </summary>
        public static string MYD_Apply_All {
            get {
                return ResourceManager.GetString("MYD_Apply_All", resourceCulture);
            }
        }

        public static string MYD_CancelSaveTitle {
            get {
                return ResourceManager.GetString("MYD_CancelSaveTitle", resourceCulture);
            }
        }

        public static string MYD_CancelSchedule {
            get {
                return ResourceManager.GetString("MYD_CancelSchedule", resourceCulture);
            }
        }

        /// <summary>
        /// The getter does no trimming, escaping or encoding. Whatever characters are stored under
        /// MYD_CheckMark reach the caller unchanged.
        /// </summary>
        public static string MYD_CheckMark {
            get {
                return ResourceManager.GetString("MYD_CheckMark", resourceCulture);
            }
        }

        public static string MYD_CheckSchedule {
            get {
                return ResourceManager.GetString("MYD_CheckSchedule", resourceCulture);
            }
        }

        public static string MYD_Choose_Transfer_Phone {
            get {
                return ResourceManager.GetString("MYD_Choose_Transfer_Phone", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_ComplateLevel and MYD_ComplateSchedule must match the entry names in the resource
        /// files character for character. Changing the literal without renaming the entry makes the
        /// getter return null.
        /// </summary>
        public static string MYD_ComplateLevel {
            get {
                return ResourceManager.GetString("MYD_ComplateLevel", resourceCulture);
            }
        }

        public static string MYD_ComplateSchedule {
            get {
                return ResourceManager.GetString("MYD_ComplateSchedule", resourceCulture);
            }
        }

        public static string MYD_ContentsTitle {
            get {
                return ResourceManager.GetString("MYD_ContentsTitle", resourceCulture);
            }
        }

        public static string MYD_CreateDateTitle {
            get {
                return ResourceManager.GetString("MYD_CreateDateTitle", resourceCulture);
            }
        }

        public static string MYD_DateTitle {
            get {
                return ResourceManager.GetString("MYD_DateTitle", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_DeleteDiary and MYD_MSG_DELETE_ITEM_DIARY further down are unrelated entries,
        /// despite the similar wording in their names.
        /// </summary>
        public static string MYD_DeleteDiary {
            get {
                return ResourceManager.GetString("MYD_DeleteDiary", resourceCulture);
            }
        }

        public static string MYD_DeviceCanceledSaving {
            get {
                return ResourceManager.GetString("MYD_DeviceCanceledSaving", resourceCulture);
            }
        }

        public static string MYD_Diary {
            get {
                return ResourceManager.GetString("MYD_Diary", resourceCulture);
            }
        }

        public static string MYD_DiaryAllItemTitle {
            get {
                return ResourceManager.GetString("MYD_DiaryAllItemTitle", resourceCulture);
            }
        }

        public static string MYD_DivisionTitle {
            get {
                return ResourceManager.GetString("MYD_DivisionTitle", resourceCulture);
            }
        }

        public static string MYD_DontSend_Not_Enough_Memory {
            get {
                return ResourceManager.GetString("MYD_DontSend_Not_Enough_Memory", resourceCulture);
            }
        }

        /// <summary>
        /// The trailing 1 does not select a variant of MYD_DontSend_Not_Enough_Memory. It is simply
        /// part of another, independent key.
        /// </summary>
        public static string MYD_DontSend_Not_Enough_Memory1 {
            get {
                return ResourceManager.GetString("MYD_DontSend_Not_Enough_Memory1", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_EmptyContent names a key, not a value. The lookup yields whatever text the resources
        /// hold under that key, which need not be empty.
        /// </summary>
        public static string MYD_EmptyContent {
            get {
                return ResourceManager.GetString("MYD_EmptyContent", resourceCulture);
            }
        }

        public static string MYD_EndDateTitle {
            get {
                return ResourceManager.GetString("MYD_EndDateTitle", resourceCulture);
            }
        }

        /// <summary>
        /// The four MYD_Every…_Repeat properties are separate. Nothing here maps a repeat setting
        /// to one of them, so the calling code has to choose the property itself.
        /// </summary>
        public static string MYD_EveryDay_Repeat {
            get {
                return ResourceManager.GetString("MYD_EveryDay_Repeat", resourceCulture);
            }
        }

        public static string MYD_EveryMonth_Repeat {
            get {
                return ResourceManager.GetString("MYD_EveryMonth_Repeat", resourceCulture);
            }
        }

        public static string MYD_EveryWeek_Repeat {
            get {
                return ResourceManager.GetString("MYD_EveryWeek_Repeat", resourceCulture);
            }
        }

        public static string MYD_EveryYear_Repeat {
            get {
                return ResourceManager.GetString("MYD_EveryYear_Repeat", resourceCulture);
            }
        }

        public static string MYD_Exist_Same {
            get {
                return ResourceManager.GetString("MYD_Exist_Same", resourceCulture);
            }
        }

        /// <summary>
        /// Like every getter here, this returns null for a missing key. Passed to string.Join, a
        /// null separator is treated as empty, so the items would be joined with nothing between
        /// them.
        /// </summary>
        public static string MYD_Goals_Seperator {
            get {
                return ResourceManager.GetString("MYD_Goals_Seperator", resourceCulture);
            }
        }

        public static string MYD_GuideText_NotSupport_Diary {
            get {
                return ResourceManager.GetString("MYD_GuideText_NotSupport_Diary", resourceCulture);
            }
        }

        public static string MYD_HideMemo {
            get {
                return ResourceManager.GetString("MYD_HideMemo", resourceCulture);
            }
        }

        public static string MYD_Icon {
            get {
                return ResourceManager.GetString("MYD_Icon", resourceCulture);
            }
        }

        public static string MYD_Important_Date {
            get {
                return ResourceManager.GetString("MYD_Important_Date", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_Important_Date1 is read through the same ResourceManager and culture as
        /// MYD_Important_Date. Two reads made close together use the same fallback chain unless
        /// resourceCulture changes between them.
        /// </summary>
        public static string MYD_Important_Date1 {
            get {
                return ResourceManager.GetString("MYD_Important_Date1", resourceCulture);
            }
        }

        public static string MYD_List {
            get {
                return ResourceManager.GetString("MYD_List", resourceCulture);
            }
        }

        public static string MYD_LodingMessage {
            get {
                return ResourceManager.GetString("MYD_LodingMessage", resourceCulture);
            }
        }

        public static string MYD_MaiDescription {
            get {
                return ResourceManager.GetString("MYD_MaiDescription", resourceCulture);
            }
        }

        public static string MYD_MainTitle {
            get {
                return ResourceManager.GetString("MYD_MainTitle", resourceCulture);
            }
        }

        public static string MYD_MainWnd_Open1 {
            get {
                return ResourceManager.GetString("MYD_MainWnd_Open1", resourceCulture);
            }
        }

        public static string MYD_MainWnd_WidgetInfo {
            get {
                return ResourceManager.GetString("MYD_MainWnd_WidgetInfo", resourceCulture);
            }
        }

        public static string MYD_MaxAnniversary {
            get {
                return ResourceManager.GetString("MYD_MaxAnniversary", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_MaxAnniversary, MYD_MaxDDay and MYD_MaxSchedule only fetch stored text. These
        /// getters compute and enforce nothing, whatever wording or numbers the text contains.
        /// </summary>
        public static string MYD_MaxDDay {
            get {
                return ResourceManager.GetString("MYD_MaxDDay", resourceCulture);
            }
        }

        public static string MYD_MaxSchedule {
            get {
                return ResourceManager.GetString("MYD_MaxSchedule", resourceCulture);
            }
        }

        public static string MYD_MemberTitle {
            get {
                return ResourceManager.GetString("MYD_MemberTitle", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_Mission_OverWrite and MYD_MSG_MISSION_OVERWRITE further down are different keys.
        /// Using the wrong property returns the other entry's text, with no error raised.
        /// </summary>
        public static string MYD_Mission_OverWrite {
            get {
                return ResourceManager.GetString("MYD_Mission_OverWrite", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_Mission1 through MYD_Mission3 are three fixed properties. Code that loops over them
        /// has to list each one, since there is no indexed accessor here.
        /// </summary>
        public static string MYD_Mission1 {
            get {
                return ResourceManager.GetString("MYD_Mission1", resourceCulture);
            }
        }

        public static string MYD_Mission2 {
            get {
                return ResourceManager.GetString("MYD_Mission2", resourceCulture);
            }
        }

        public static string MYD_Mission3 {
            get {
                return ResourceManager.GetString("MYD_Mission3", resourceCulture);
            }
        }

        /// <summary>
        /// Each read of MYD_MSG_All_Save is resolved again. A caller that reads it before and after
        /// a change to resourceCulture gets text from the old culture and then from the new one.
        /// </summary>
        public static string MYD_MSG_All_Save {
            get {
                return ResourceManager.GetString("MYD_MSG_All_Save", resourceCulture);
            }
        }

        public static string MYD_MSG_All_Send {
            get {
                return ResourceManager.GetString("MYD_MSG_All_Send", resourceCulture);
            }
        }

        public static string MYD_MSG_CloseForNewFile {
            get {
                return ResourceManager.GetString("MYD_MSG_CloseForNewFile", resourceCulture);
            }
        }

        public static string MYD_MSG_DELETE_ITEM_ANYLOG {
            get {
                return ResourceManager.GetString("MYD_MSG_DELETE_ITEM_ANYLOG", resourceCulture);
            }
        }

        public static string MYD_MSG_DELETE_ITEM_DIARY {
            get {
                return ResourceManager.GetString("MYD_MSG_DELETE_ITEM_DIARY", resourceCulture);
            }
        }

        public static string MYD_MSG_DELETE_ITEM_MISSION {
            get {
                return ResourceManager.GetString("MYD_MSG_DELETE_ITEM_MISSION", resourceCulture);
            }
        }

        public static string MYD_MSG_DELETE_ITEM_SCHEDULE {
            get {
                return ResourceManager.GetString("MYD_MSG_DELETE_ITEM_SCHEDULE", resourceCulture);
            }
        }

        public static string MYD_MSG_DELETE_ITEM_TODAY {
            get {
                return ResourceManager.GetString("MYD_MSG_DELETE_ITEM_TODAY", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_MSG_DELETE_ITEMS_ANYLOG differs from MYD_MSG_DELETE_ITEM_ANYLOG by a single S. Both
        /// resolve only if both entries exist, and using one in place of the other gives different
        /// text without any warning.
        /// </summary>
        public static string MYD_MSG_DELETE_ITEMS_ANYLOG {
            get {
                return ResourceManager.GetString("MYD_MSG_DELETE_ITEMS_ANYLOG", resourceCulture);
            }
        }

        public static string MYD_MSG_DELETE_ITEMS_DIARY {
            get {
                return ResourceManager.GetString("MYD_MSG_DELETE_ITEMS_DIARY", resourceCulture);
            }
        }

        public static string MYD_MSG_DELETE_ITEMS_MISSION {
            get {
                return ResourceManager.GetString("MYD_MSG_DELETE_ITEMS_MISSION", resourceCulture);
            }
        }

        public static string MYD_MSG_DELETE_ITEMS_SCHEDULE {
            get {
                return ResourceManager.GetString("MYD_MSG_DELETE_ITEMS_SCHEDULE", resourceCulture);
            }
        }

        public static string MYD_MSG_DELETE_ITEMS_TODAY {
            get {
                return ResourceManager.GetString("MYD_MSG_DELETE_ITEMS_TODAY", resourceCulture);
            }
        }

        public static string MYD_MSG_MISSION_OVERWRITE {
            get {
                return ResourceManager.GetString("MYD_MSG_MISSION_OVERWRITE", resourceCulture);
            }
        }

        /// <summary>
        /// If the stored value contains format placeholders, the caller has to fill them in. This
        /// getter returns the raw text untouched.
        /// </summary>
        public static string MYD_MSG_Not_Loaded {
            get {
                return ResourceManager.GetString("MYD_MSG_Not_Loaded", resourceCulture);
            }
        }

        public static string MYD_MSG_Not_Saved {
            get {
                return ResourceManager.GetString("MYD_MSG_Not_Saved", resourceCulture);
            }
        }

        /// <summary>
        /// The MYD_MSG_NOT_SELECTED_ keys here cover ANYLOG, DIARY, MISSION and TODAY, and none
        /// ends in SCHEDULE. The MYD_MSG_DELETE_ITEM_ group above does include SCHEDULE.
        /// </summary>
        public static string MYD_MSG_NOT_SELECTED_ANYLOG {
            get {
                return ResourceManager.GetString("MYD_MSG_NOT_SELECTED_ANYLOG", resourceCulture);
            }
        }

        public static string MYD_MSG_NOT_SELECTED_DIARY {
            get {
                return ResourceManager.GetString("MYD_MSG_NOT_SELECTED_DIARY", resourceCulture);
            }
        }

        public static string MYD_MSG_NOT_SELECTED_MISSION {
            get {
                return ResourceManager.GetString("MYD_MSG_NOT_SELECTED_MISSION", resourceCulture);
            }
        }

        public static string MYD_MSG_NOT_SELECTED_TODAY {
            get {
                return ResourceManager.GetString("MYD_MSG_NOT_SELECTED_TODAY", resourceCulture);
            }
        }

        public static string MYD_MSG_Selected_Save {
            get {
                return ResourceManager.GetString("MYD_MSG_Selected_Save", resourceCulture);
            }
        }

        public static string MYD_MSG_Selected_Send {
            get {
                return ResourceManager.GetString("MYD_MSG_Selected_Send", resourceCulture);
            }
        }

        public static string MYD_MSG_TodayDeco_Override {
            get {
                return ResourceManager.GetString("MYD_MSG_TodayDeco_Override", resourceCulture);
            }
        }

        public static string MYD_MyMissionTitle {
            get {
                return ResourceManager.GetString("MYD_MyMissionTitle", resourceCulture);
            }
        }

        public static string MYD_No_Item_For_Save {
            get {
                return ResourceManager.GetString("MYD_No_Item_For_Save", resourceCulture);
            }
        }

        public static string MYD_NotEnough_Space {
            get {
                return ResourceManager.GetString("MYD_NotEnough_Space", resourceCulture);
            }
        }

        public static string MYD_NotEnough_Space_Retry {
            get {
                return ResourceManager.GetString("MYD_NotEnough_Space_Retry", resourceCulture);
            }
        }

        public static string MYD_NotSupport_Anylog {
            get {
                return ResourceManager.GetString("MYD_NotSupport_Anylog", resourceCulture);
            }
        }

        public static string MYD_NotSupport_Connection1 {
            get {
                return ResourceManager.GetString("MYD_NotSupport_Connection1", resourceCulture);
            }
        }

        public static string MYD_NotSupport_Connection2 {
            get {
                return ResourceManager.GetString("MYD_NotSupport_Connection2", resourceCulture);
            }
        }

        public static string MYD_PriceTitle {
            get {
                return ResourceManager.GetString("MYD_PriceTitle", resourceCulture);
            }
        }

        public static string MYD_Putoff_until_tomorrow {
            get {
                return ResourceManager.GetString("MYD_Putoff_until_tomorrow", resourceCulture);
            }
        }

        public static string MYD_Question_Device_All_Send {
            get {
                return ResourceManager.GetString("MYD_Question_Device_All_Send", resourceCulture);
            }
        }

        public static string MYD_Question_Device_Send {
            get {
                return ResourceManager.GetString("MYD_Question_Device_Send", resourceCulture);
            }
        }

        /// <summary>
        /// Reading these getters changes no value in Res. They can be called from any code path,
        /// for example to build text ahead of time, without affecting later reads.
        /// </summary>
        public static string MYD_Question_PC_All_Save {
            get {
                return ResourceManager.GetString("MYD_Question_PC_All_Save", resourceCulture);
            }
        }

        public static string MYD_Question_Save {
            get {
                return ResourceManager.GetString("MYD_Question_Save", resourceCulture);
            }
        }

        public static string MYD_RecurrenceTitle {
            get {
                return ResourceManager.GetString("MYD_RecurrenceTitle", resourceCulture);
            }
        }

        public static string MYD_SaveComplete {
            get {
                return ResourceManager.GetString("MYD_SaveComplete", resourceCulture);
            }
        }

        public static string MYD_SaveTitle {
            get {
                return ResourceManager.GetString("MYD_SaveTitle", resourceCulture);
            }
        }

        public static string MYD_SaveToDeviceCanceled {
            get {
                return ResourceManager.GetString("MYD_SaveToDeviceCanceled", resourceCulture);
            }
        }

        public static string MYD_Saving {
            get {
                return ResourceManager.GetString("MYD_Saving", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_SelectDeleteAnylog, Diary, Mission and Today are four parallel keys. Each getter has
        /// its key fixed rather than built from a parameter, so a new category needs its own entry
        /// and property.
        /// </summary>
        public static string MYD_SelectDeleteAnylog {
            get {
                return ResourceManager.GetString("MYD_SelectDeleteAnylog", resourceCulture);
            }
        }

        public static string MYD_SelectDeleteDiary {
            get {
                return ResourceManager.GetString("MYD_SelectDeleteDiary", resourceCulture);
            }
        }

        public static string MYD_SelectDeleteMission {
            get {
                return ResourceManager.GetString("MYD_SelectDeleteMission", resourceCulture);
            }
        }

        public static string MYD_SelectDeleteToday {
            get {
                return ResourceManager.GetString("MYD_SelectDeleteToday", resourceCulture);
            }
        }

        public static string MYD_SelectedItemTitle {
            get {
                return ResourceManager.GetString("MYD_SelectedItemTitle", resourceCulture);
            }
        }

        public static string MYD_ShowMemo {
            get {
                return ResourceManager.GetString("MYD_ShowMemo", resourceCulture);
            }
        }

        public static string MYD_ShowSupportedMsg {
            get {
                return ResourceManager.GetString("MYD_ShowSupportedMsg", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_Start and MYD_StartDateTitle are distinct entries. No getter here concatenates keys
        /// or values.
        /// </summary>
        public static string MYD_Start {
            get {
                return ResourceManager.GetString("MYD_Start", resourceCulture);
            }
        }

        public static string MYD_StartDateTitle {
            get {
                return ResourceManager.GetString("MYD_StartDateTitle", resourceCulture);
            }
        }

        public static string MYD_SubjectTitle {
            get {
                return ResourceManager.GetString("MYD_SubjectTitle", resourceCulture);
            }
        }

        public static string MYD_Support {
            get {
                return ResourceManager.GetString("MYD_Support", resourceCulture);
            }
        }

        public static string MYD_TimeTitle {
            get {
                return ResourceManager.GetString("MYD_TimeTitle", resourceCulture);
            }
        }

        public static string MYD_Today {
            get {
                return ResourceManager.GetString("MYD_Today", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_Today and the four MYD_Today_ keys that follow share only a stem. Each property
        /// returns the text of its one entry.
        /// </summary>
        public static string MYD_Today_Add {
            get {
                return ResourceManager.GetString("MYD_Today_Add", resourceCulture);
            }
        }

        public static string MYD_Today_Hour {
            get {
                return ResourceManager.GetString("MYD_Today_Hour", resourceCulture);
            }
        }

        public static string MYD_Today_Ignore {
            get {
                return ResourceManager.GetString("MYD_Today_Ignore", resourceCulture);
            }
        }

        public static string MYD_Today_Overwrite {
            get {
                return ResourceManager.GetString("MYD_Today_Overwrite", resourceCulture);
            }
        }

        public static string MYD_Total_Mission {
            get {
                return ResourceManager.GetString("MYD_Total_Mission", resourceCulture);
            }
        }

        public static string MYD_Total_Today {
            get {
                return ResourceManager.GetString("MYD_Total_Today", resourceCulture);
            }
        }

        public static string MYD_Transfer_Result_Complete {
            get {
                return ResourceManager.GetString("MYD_Transfer_Result_Complete", resourceCulture);
            }
        }

        public static string MYD_TransferingToDevice {
            get {
                return ResourceManager.GetString("MYD_TransferingToDevice", resourceCulture);
            }
        }

        public static string MYD_TrasferfingCanceled {
            get {
                return ResourceManager.GetString("MYD_TrasferfingCanceled", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_TransferingToDevice and MYD_TrasferingToDevice are both declared and name different
        /// entries. Code must reference the property whose resource entry carries the text it
        /// wants.
        /// </summary>
        public static string MYD_TrasferingToDevice {
            get {
                return ResourceManager.GetString("MYD_TrasferingToDevice", resourceCulture);
            }
        }

        public static string MYD_TT_AnniversaryView {
            get {
                return ResourceManager.GetString("MYD_TT_AnniversaryView", resourceCulture);
            }
        }

        public static string MYD_TT_AnylogView {
            get {
                return ResourceManager.GetString("MYD_TT_AnylogView", resourceCulture);
            }
        }

        public static string MYD_TT_Calendar {
            get {
                return ResourceManager.GetString("MYD_TT_Calendar", resourceCulture);
            }
        }

        public static string MYD_TT_DDayView {
            get {
                return ResourceManager.GetString("MYD_TT_DDayView", resourceCulture);
            }
        }

        public static string MYD_TT_DiaryView {
            get {
                return ResourceManager.GetString("MYD_TT_DiaryView", resourceCulture);
            }
        }

        public static string MYD_TT_Mission {
            get {
                return ResourceManager.GetString("MYD_TT_Mission", resourceCulture);
            }
        }

        public static string MYD_TT_MissionView {
            get {
                return ResourceManager.GetString("MYD_TT_MissionView", resourceCulture);
            }
        }

        public static string MYD_TT_Paper {
            get {
                return ResourceManager.GetString("MYD_TT_Paper", resourceCulture);
            }
        }

        /// <summary>
        /// The shorter key MYD_TT_Paper is not consulted when MYD_TT_Paper_Noitem is missing. A
        /// missing key yields null, never a related entry.
        /// </summary>
        public static string MYD_TT_Paper_Noitem {
            get {
                return ResourceManager.GetString("MYD_TT_Paper_Noitem", resourceCulture);
            }
        }

        public static string MYD_TT_ScheduleView {
            get {
                return ResourceManager.GetString("MYD_TT_ScheduleView", resourceCulture);
            }
        }

        public static string MYD_TT_Today {
            get {
                return ResourceManager.GetString("MYD_TT_Today", resourceCulture);
            }
        }

        public static string MYD_Urgency {
            get {
                return ResourceManager.GetString("MYD_Urgency", resourceCulture);
            }
        }

        /// <summary>
        /// MYD_WishTitle is a different entry from MYD_ANYLOG_Wish earlier, although both names end
        /// in Wish.
        /// </summary>
        public static string MYD_WishTitle {
            get {
                return ResourceManager.GetString("MYD_WishTitle", resourceCulture);
            }
        }

        /// <summary>
        /// The GARTENIX_ keys use the same ResourceManager and resourceCulture as the MUA, MYCOM
        /// and MYD keys. One culture setting therefore governs all four prefixes at once.
        /// </summary>
        public static string GARTENIX_Add_Streaming {
            get {
                return ResourceManager.GetString("GARTENIX_Add_Streaming", resourceCulture);
            }
        }

        public static string GARTENIX_Agreement {
            get {
                return ResourceManager.GetString("GARTENIX_Agreement", resourceCulture);
            }
        }

        public static string GARTENIX_Agreement_Comment {
            get {
                return ResourceManager.GetString("GARTENIX_Agreement_Comment", resourceCulture);
            }
        }

        /// <summary>
        /// GARTENIX_Agreement, GARTENIX_Agreement_Comment, GARTENIX_Agreement_MainTitle and
        /// GARTENIX_Agreement_Title are four separate entries, and a translation must supply each
        /// one. Any one that is missing falls back by itself.
        /// </summary>
        public static string GARTENIX_Agreement_MainTitle {
            get {
                return ResourceManager.GetString("GARTENIX_Agreement_MainTitle", resourceCulture);
            }
        }

        public static string GARTENIX_Agreement_Title {
            get {
                return ResourceManager.GetString("GARTENIX_Agreement_Title", resourceCulture);
            }
        }

        public static string GARTENIX_AllCancel {
            get {
                return ResourceManager.GetString("GARTENIX_AllCancel", resourceCulture);
            }
        }

        /// <summary>
        /// The key is lower-case after the prefix. Under the default case-sensitive comparison, an
        /// entry named GARTENIX_Back would not be found.
        /// </summary>
        public static string GARTENIX_back {
            get {
                return ResourceManager.GetString("GARTENIX_back", resourceCulture);
            }
        }

        public static string GARTENIX_Bell_Download {
            get {
                return ResourceManager.GetString("GARTENIX_Bell_Download", resourceCulture);
            }
        }

        /// <summary>
        /// The getter reports nothing on its own. It throws only the exceptions GetString itself
        /// raises, and otherwise returns the stored text or null.
        /// </summary>
        public static string GARTENIX_Bell_Download_Error {
            get {
                return ResourceManager.GetString("GARTENIX_Bell_Download_Error", resourceCulture);
            }
        }

        public static string GARTENIX_Bell_Title {
            get {
                return ResourceManager.GetString("GARTENIX_Bell_Title", resourceCulture);
            }
        }

        public static string GARTENIX_Billing_Popup {
            get {
                return ResourceManager.GetString("GARTENIX_Billing_Popup", resourceCulture);
            }
        }

        public static string GARTENIX_Billing_Way {
            get {
                return ResourceManager.GetString("GARTENIX_Billing_Way", resourceCulture);
            }
        }

        public static string GARTENIX_Buy_Package {
            get {
                return ResourceManager.GetString("GARTENIX_Buy_Package", resourceCulture);
            }
        }

        public static string GARTENIX_Buy_State {
            get {
                return ResourceManager.GetString("GARTENIX_Buy_State", resourceCulture);
            }
        }

        public static string GARTENIX_Buy_Streaming {
            get {
                return ResourceManager.GetString("GARTENIX_Buy_Streaming", resourceCulture);
            }
        }

        public static string GARTENIX_Cash {
            get {
                return ResourceManager.GetString("GARTENIX_Cash", resourceCulture);
            }
        }

        public static string GARTENIX_Cash_Charge {
            get {
                return ResourceManager.GetString("GARTENIX_Cash_Charge", resourceCulture);
            }
        }

        public static string GARTENIX_Change_Device_Mode {
            get {
                return ResourceManager.GetString("GARTENIX_Change_Device_Mode", resourceCulture);
            }
        }

        public static string GARTENIX_Check_Agree {
            get {
                return ResourceManager.GetString("GARTENIX_Check_Agree", resourceCulture);
            }
        }

        public static string GARTENIX_Choice {
            get {
                return ResourceManager.GetString("GARTENIX_Choice", resourceCulture);
            }
        }

        public static string GARTENIX_Choice_Song_Comment {
            get {
                return ResourceManager.GetString("GARTENIX_Choice_Song_Comment", resourceCulture);
            }
        }

        public static string GARTENIX_Choice_Song_Confirm {
            get {
                return ResourceManager.GetString("GARTENIX_Choice_Song_Confirm", resourceCulture);
            }
        }

        public static string GARTENIX_Choiced_File {
            get {
                return ResourceManager.GetString("GARTENIX_Choiced_File", resourceCulture);
            }
        }

        public static string GARTENIX_Complete {
            get {
                return ResourceManager.GetString("GARTENIX_Complete", resourceCulture);
            }
        }

        /// <summary>
        /// GARTENIX_Complete and MUA_UpdateComplete are unrelated. Because the prefix is part of
        /// each key, the same word under two prefixes needs two entries.
        /// </summary>
        public static string GARTENIX_Completed_Download {
            get {
                return ResourceManager.GetString("GARTENIX_Completed_Download", resourceCulture);
            }
        }

        public static string GARTENIX_Delete_Streaming {
            get {
                return ResourceManager.GetString("GARTENIX_Delete_Streaming", resourceCulture);
            }
        }

        public static string GARTENIX_Device_Reg_Comment {
            get {
                return ResourceManager.GetString("GARTENIX_Device_Reg_Comment", resourceCulture);
            }
        }

        public static string GARTENIX_Device_Reg_Error {
            get {
                return ResourceManager.GetString("GARTENIX_Device_Reg_Error", resourceCulture);
            }
        }

        /// <summary>
        /// GARTENIX_Device_Reg_Error_Comment and GARTENIX_Device_Reg_Error_Comment1 are independent entries,
        /// each resolved with its own culture fallback.
        /// </summary>
        public static string GARTENIX_Device_Reg_Error_Comment {
            get {
                return ResourceManager.GetString("GARTENIX_Device_Reg_Error_Comment", resourceCulture);
            }
        }

        public static string GARTENIX_Device_Reg_Error_Comment1 {
            get {
                return ResourceManager.GetString("GARTENIX_Device_Reg_Error_Comment1", resourceCulture);
            }
        }

        public static string GARTENIX_Device_Reg_Title {
            get {
                return ResourceManager.GetString("GARTENIX_Device_Reg_Title", resourceCulture);
            }
        }

        public static string GARTENIX_Device_Type {
            get {
                return ResourceManager.GetString("GARTENIX_Device_Type", resourceCulture);
            }
        }

        public static string GARTENIX_Download {
            get {
                return ResourceManager.GetString("GARTENIX_Download", resourceCulture);
            }
        }

        /// <summary>
        /// GARTENIX_Download_Cancel and MUA_Update_Cancel are independent keys. Changing the text
        /// of one leaves the other as it is.
        /// </summary>
        public static string GARTENIX_Download_Cancel {
            get {
                return ResourceManager.GetString("GARTENIX_Download_Cancel", resourceCulture);
            }
        }

        public static string GARTENIX_Download_Choice {
            get {
                return ResourceManager.GetString("GARTENIX_Download_Choice", resourceCulture);
            }
        }

        public static string GARTENIX_Download_Confirm {
            get {
                return ResourceManager.GetString("GARTENIX_Download_Confirm", resourceCulture);
            }
        }

        public static string GARTENIX_Download_LimitCount {
            get {
                // The last getter follows the same pattern as all the others. Any property added
                // after it needs a matching entry in the resources, or it returns null in every
                // culture.
                return ResourceManager.GetString("GARTENIX_Download_LimitCount", resourceCulture);
            }
        }
    }
}
