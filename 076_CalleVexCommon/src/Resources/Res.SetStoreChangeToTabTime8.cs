/*
 * Exposes localized text entries as static, read-only string properties of Res. Each getter passes
 * its own key literal and resourceCulture to ResourceManager.GetString and returns whatever that
 * lookup yields. Nothing is cached or stored here, so every read repeats the lookup, and the
 * language of the result follows resourceCulture at the moment of the call. When resourceCulture
 * is null, GetString uses the thread's CurrentUICulture. The getters share only ResourceManager
 * and resourceCulture and need no particular call order. The key literals, not the property names,
 * decide which resource entries are read.
 */
namespace CalleVex.Common.Resources {
    using System;
    
    
    public partial class Res {
        
        /// <summary>
        /// Each read calls GetString again with the key written below, and Res keeps no copy of the
        /// text. A caller that copies the result into a control keeps the old language after
        /// resourceCulture changes, and must read the property again to pick up the new one.
        /// </summary>
        public static string SET_STORE_Change {
            // The accessor has no backing field and no setter. Its text can only be changed
            // through the resource entries, never by assigning to Res.
            get {
                // GetString searches resourceCulture first and then its parent cultures. For
                // example, with resourceCulture set to fr-CA and no fr-CA entry for this key, it
                // tries fr, then the neutral resources, and returns the first match it finds.
                return ResourceManager.GetString("SET_STORE_Change", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal selects the entry, not the property name. Renaming only the property changes
        /// nothing at run time. Editing only the literal makes the getter return null once no
        /// culture in the chain holds an entry under the new key.
        /// </summary>
        public static string SET_STORE_Cpname {
            get {
                return ResourceManager.GetString("SET_STORE_Cpname", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns display text from the resources, not a path it computes. No directory
        /// is read, created or checked by this property.
        /// </summary>
        public static string SET_STORE_DownloadedPath {
            get {
                // When no culture in the fallback chain holds this key, GetString returns null
                // rather than throwing. Callers that concatenate, measure or compare this value
                // need to allow for null.
                return ResourceManager.GetString("SET_STORE_DownloadedPath", resourceCulture);
            }
        }
        
        /// <summary>
        /// SET_STORE_Music, SET_STORE_Photo and SET_STORE_Video use separate keys and each resolves
        /// on its own. One of them can fall back to the neutral text while another is found in the
        /// specific culture.
        /// </summary>
        public static string SET_STORE_Music {
            get {
                return ResourceManager.GetString("SET_STORE_Music", resourceCulture);
            }
        }
        
        public static string SET_STORE_Photo {
            get {
                return ResourceManager.GetString("SET_STORE_Photo", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property touches no media and no folder. The only effect is the resource
        /// lookup, so the result depends only on the key and the current culture.
        /// </summary>
        public static string SET_STORE_Video {
            get {
                return ResourceManager.GetString("SET_STORE_Video", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only text is fetched here. The getter opens nothing and contacts nothing on the web,
        /// whatever its key suggests.
        /// </summary>
        public static string SET_TOWEB {
            get {
                // If the neutral resources cannot be located at all, GetString throws
                // MissingManifestResourceException instead of returning null. That exception
                // reaches the caller straight through this getter.
                return ResourceManager.GetString("SET_TOWEB", resourceCulture);
            }
        }
        
        /// <summary>
        /// SET_Update, SET_UPDATE_Now and SET_UpdateNow are distinct keys that differ in case and
        /// underscores. Each getter passes its own literal, so the three can hold different text,
        /// and one can be present while another is absent.
        /// </summary>
        public static string SET_Update {
            get {
                // GetString expects a string value under the key. If the entry holds another type,
                // such as an image or a byte array, it throws InvalidOperationException rather
                // than converting the value.
                return ResourceManager.GetString("SET_Update", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property performs no version check. It yields only the text stored under
        /// the key.
        /// </summary>
        public static string SET_UPDATE_CheckUpdate {
            get {
                return ResourceManager.GetString("SET_UPDATE_CheckUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        /// No version number is inserted into the result here. Any value shown next to this text
        /// has to be combined with it by the caller after the lookup.
        /// </summary>
        public static string SET_UPDATE_CurrentVersion {
            get {
                return ResourceManager.GetString("SET_UPDATE_CurrentVersion", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like its neighbours, this getter returns the stored text as is. It does no trimming or
        /// formatting, so any whitespace in the entry reaches the caller unchanged.
        /// </summary>
        public static string SET_UPDATE_Latest {
            get {
                return ResourceManager.GetString("SET_UPDATE_Latest", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter passes no default. If the key is absent in every culture, the caller receives
        /// null, not an empty string or the key name.
        /// </summary>
        public static string SET_UPDATE_More {
            get {
                return ResourceManager.GetString("SET_UPDATE_More", resourceCulture);
            }
        }
        
        public static string SET_UPDATE_Now {
            get {
                return ResourceManager.GetString("SET_UPDATE_Now", resourceCulture);
            }
        }
        
        /// <summary>
        /// SET_UpdateNow is looked up under its own key, separate from SET_UPDATE_Now above. Both
        /// entries need translations for both texts to appear localized.
        /// </summary>
        public static string SET_UpdateNow {
            get {
                return ResourceManager.GetString("SET_UpdateNow", resourceCulture);
            }
        }
        
        /// <summary>
        /// ResourceManager keeps the resource set it loads for a culture. After the first read for
        /// that culture, later reads such as the SET_Widget group mainly cost a key lookup.
        /// </summary>
        public static string SET_Widget {
            get {
                return ResourceManager.GetString("SET_Widget", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns text only. No count is computed or formatted here, so any number
        /// shown with this text comes from the caller.
        /// </summary>
        public static string SET_Widget_Count {
            get {
                return ResourceManager.GetString("SET_Widget_Count", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is resolved independently of SET_Widget and SET_Widget_Count. A translation
        /// present for one of them says nothing about the others.
        /// </summary>
        public static string SET_Widget_Notice {
            get {
                return ResourceManager.GetString("SET_Widget_Notice", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the stored text for this option. The option's on or off state is neither read
        /// nor changed by this property.
        /// </summary>
        public static string SET_WidgetDockAutoHide {
            get {
                return ResourceManager.GetString("SET_WidgetDockAutoHide", resourceCulture);
            }
        }
        
        /// <summary>
        /// Most STG_Tooltip items have both a _Title key and a _Text key. Each half is fetched by
        /// its own call, so a translation missing for one half leaves a tooltip with mixed-language
        /// or null content.
        /// </summary>
        public static string STG_Tooltip_Back_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_Back_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// Declaration order has no effect on lookup. This title is found or missed regardless of
        /// where its _Text partner sits or whether that partner resolves.
        /// </summary>
        public static string STG_Tooltip_Back_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_Back_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Fetching this text closes nothing. The getter's only effect is the resource lookup.
        /// </summary>
        public static string STG_Tooltip_Close_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_Close_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_Close_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_Close_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// No device state is consulted. The text depends only on the key and resourceCulture, so
        /// it reads the same whether or not a device is attached.
        /// </summary>
        public static string STG_Tooltip_DeviceBrowser_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_DeviceBrowser_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_DeviceBrowser_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_DeviceBrowser_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with the other tooltip getters, a change of resourceCulture takes effect on the next
        /// read. A tooltip built earlier keeps the text it was given.
        /// </summary>
        public static string STG_Tooltip_DeviceSearch_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_DeviceSearch_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_DeviceSearch_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_DeviceSearch_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _Text and _Title halves for this item are separate entries. Editing one entry does
        /// not change what the other getter returns.
        /// </summary>
        public static string STG_Tooltip_EasyGuide_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_EasyGuide_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_EasyGuide_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_EasyGuide_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter does not inspect any storage. It returns text stored under the key, so the
        /// result is the same with or without external memory present.
        /// </summary>
        public static string STG_Tooltip_ExternalMemoryBrowser_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_ExternalMemoryBrowser_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_ExternalMemoryBrowser_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_ExternalMemoryBrowser_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns text only. The current view mode is neither read nor switched by this property.
        /// </summary>
        public static string STG_Tooltip_FileViewMode_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_FileViewMode_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_FileViewMode_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_FileViewMode_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Both the property and its key use the spelling Maxmize. The resource entries must carry
        /// that same spelling for the lookup to find them.
        /// </summary>
        public static string STG_Tooltip_Maxmize_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_Maxmize_Text", resourceCulture);
            }
        }
        
        /// <summary>
        /// The title for this item uses the same Maxmize spelling in its key, independently of the
        /// _Text getter above.
        /// </summary>
        public static string STG_Tooltip_Maxmize_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_Maxmize_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Minimize, Maxmize, Restore and Close each have their own _Title and _Text keys. None of
        /// these getters changes any window state.
        /// </summary>
        public static string STG_Tooltip_Minimize_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_Minimize_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_Minimize_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_Minimize_Title", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_MonitoringFolder_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_MonitoringFolder_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_MonitoringFolder_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_MonitoringFolder_Title", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_MyComputer_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_MyComputer_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_MyComputer_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_MyComputer_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// This item is read through a _Title key alone, with no _Text partner among these
        /// properties.
        /// </summary>
        public static string STG_Tooltip_Normal_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_Normal_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property toggles nothing. It returns the text for the on/off item under its
        /// own key.
        /// </summary>
        public static string STG_Tooltip_OnOff_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_OnOff_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_OnOff_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_OnOff_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Restore pair is resolved like every other tooltip pair, one GetString call per half.
        /// </summary>
        public static string STG_Tooltip_Restore_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_Restore_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_Restore_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_Restore_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// STG_Tooltip_ToWeb_Text and STG_Tooltip_ToWeb_Title are separate from SET_TOWEB above, so
        /// the same idea can appear with different wording in different places.
        /// </summary>
        public static string STG_Tooltip_ToWeb_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_ToWeb_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_ToWeb_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_ToWeb_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns text only. No directory navigation happens when this property is read.
        /// </summary>
        public static string STG_Tooltip_UpperDir_Text {
            get {
                return ResourceManager.GetString("STG_Tooltip_UpperDir_Text", resourceCulture);
            }
        }
        
        public static string STG_Tooltip_UpperDir_Title {
            get {
                return ResourceManager.GetString("STG_Tooltip_UpperDir_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is the literal String. Outside the class, writing Res.String keeps this property
        /// distinct from the System.String type, which the using System directive also brings into
        /// scope.
        /// </summary>
        public static string String {
            get {
                return ResourceManager.GetString("String", resourceCulture);
            }
        }
        
        /// <summary>
        /// SYN_Before and the SYN_Before_1Week, _1Month, _3Month and _6Month keys are separate
        /// entries. The period lengths exist only in the key names, and no date arithmetic happens
        /// here, so choosing the text that matches a period is left to the caller.
        /// </summary>
        public static string SYN_Before {
            get {
                return ResourceManager.GetString("SYN_Before", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 1Month text is resolved independently of the 3Month and 6Month entries. A missing
        /// translation for one period shows up only where that period's text is shown.
        /// </summary>
        public static string SYN_Before_1Month {
            get {
                return ResourceManager.GetString("SYN_Before_1Month", resourceCulture);
            }
        }
        
        public static string SYN_Before_1Week {
            get {
                return ResourceManager.GetString("SYN_Before_1Week", resourceCulture);
            }
        }
        
        public static string SYN_Before_3Month {
            get {
                return ResourceManager.GetString("SYN_Before_3Month", resourceCulture);
            }
        }
        
        public static string SYN_Before_6Month {
            get {
                return ResourceManager.GetString("SYN_Before_6Month", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the error message is returned. No connection is attempted or tested by this getter.
        /// </summary>
        public static string SYN_CannotConnectOutlook {
            get {
                return ResourceManager.GetString("SYN_CannotConnectOutlook", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the message text. No folder operation happens when this property is read.
        /// </summary>
        public static string SYN_CannotCreateFolder {
            get {
                return ResourceManager.GetString("SYN_CannotCreateFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// No date is read or validated here. The getter returns only the text stored under this
        /// key.
        /// </summary>
        public static string SYN_CheckDate {
            get {
                return ResourceManager.GetString("SYN_CheckDate", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the text for this key. No conflict is detected or resolved when the property is
        /// read.
        /// </summary>
        public static string SYN_CONFLICT_SELECT {
            get {
                return ResourceManager.GetString("SYN_CONFLICT_SELECT", resourceCulture);
            }
        }
        
        public static string SYN_DuplicatedFolder {
            get {
                return ResourceManager.GetString("SYN_DuplicatedFolder", resourceCulture);
            }
        }
        
        public static string SYN_ERR_CannotUse {
            get {
                return ResourceManager.GetString("SYN_ERR_CannotUse", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key uses the same spelling as the property, ExcectueServer. The resource entry must
        /// match that spelling for the text to be found.
        /// </summary>
        public static string SYN_ERR_ExcectueServer {
            get {
                return ResourceManager.GetString("SYN_ERR_ExcectueServer", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property asks for no password and checks none. It only returns the stored
        /// message.
        /// </summary>
        public static string SYN_ERR_NeedToInsertPassword {
            get {
                return ResourceManager.GetString("SYN_ERR_NeedToInsertPassword", resourceCulture);
            }
        }
        
        /// <summary>
        /// No error code value is looked up or appended. A caller that shows a code next to this
        /// text must join the two itself.
        /// </summary>
        public static string SYN_ErrorCode {
            get {
                return ResourceManager.GetString("SYN_ErrorCode", resourceCulture);
            }
        }
        
        public static string SYN_FailToLoadFolder {
            get {
                return ResourceManager.GetString("SYN_FailToLoadFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// SYN_INFO_CONTINUE_RESET_1 and _2 are fetched by separate calls. If a caller shows them
        /// together, each half can come from a different point in the fallback chain, for example
        /// _1 from fr-CA and _2 from the neutral resources.
        /// </summary>
        public static string SYN_INFO_CONTINUE_RESET_1 {
            get {
                return ResourceManager.GetString("SYN_INFO_CONTINUE_RESET_1", resourceCulture);
            }
        }
        
        public static string SYN_INFO_CONTINUE_RESET_2 {
            get {
                return ResourceManager.GetString("SYN_INFO_CONTINUE_RESET_2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 50 appears only in the key text. This getter computes no percentage and compares
        /// nothing against any threshold.
        /// </summary>
        public static string SYN_INFO_DELETED_50PER {
            get {
                return ResourceManager.GetString("SYN_INFO_DELETED_50PER", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is distinct from SYN_INFO_CONTINUE_RESET_1 and _2 above despite the similar
        /// words. The different word order in the key selects a different entry.
        /// </summary>
        public static string SYN_INFO_RESET_CONTINUE {
            get {
                return ResourceManager.GetString("SYN_INFO_RESET_CONTINUE", resourceCulture);
            }
        }
        
        public static string SYN_InvalidOutlook {
            get {
                return ResourceManager.GetString("SYN_InvalidOutlook", resourceCulture);
            }
        }
        
        public static string SYN_KiesUACError {
            get {
                return ResourceManager.GetString("SYN_KiesUACError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the stored message only. Whether something is supported is not decided anywhere
        /// in this getter.
        /// </summary>
        public static string SYN_MSG_NOTSUPPORT {
            get {
                return ResourceManager.GetString("SYN_MSG_NOTSUPPORT", resourceCulture);
            }
        }
        
        public static string SYN_NewFolder {
            get {
                return ResourceManager.GetString("SYN_NewFolder", resourceCulture);
            }
        }
        
        public static string SYN_OutlookFolder {
            get {
                return ResourceManager.GetString("SYN_OutlookFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// No reset is carried out when this property is read. It only yields the text for the key.
        /// </summary>
        public static string SYN_Reset {
            get {
                return ResourceManager.GetString("SYN_Reset", resourceCulture);
            }
        }
        
        /// <summary>
        /// SYN_SelectEventFolder, SYN_SelectNewFolder and SYN_SelectTodoFolder are separate keys
        /// with no shared fallback between them beyond culture fallback.
        /// </summary>
        public static string SYN_SelectEventFolder {
            get {
                return ResourceManager.GetString("SYN_SelectEventFolder", resourceCulture);
            }
        }
        
        public static string SYN_SelectNewFolder {
            get {
                return ResourceManager.GetString("SYN_SelectNewFolder", resourceCulture);
            }
        }
        
        public static string SYN_SelectTodoFolder {
            get {
                return ResourceManager.GetString("SYN_SelectTodoFolder", resourceCulture);
            }
        }
        
        public static string SYN_SyncError {
            get {
                return ResourceManager.GetString("SYN_SyncError", resourceCulture);
            }
        }
        
        public static string SYN_Synchronization {
            get {
                return ResourceManager.GetString("SYN_Synchronization", resourceCulture);
            }
        }
        
        /// <summary>
        /// SYN_Text1 through SYN_Text6 are numbered keys, and the number is only part of each key.
        /// A further text needs both a new property and a new resource entry, because these getters
        /// take no index.
        /// </summary>
        public static string SYN_Text1 {
            get {
                return ResourceManager.GetString("SYN_Text1", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is separate from SYN_Text1, not a variant derived from it. Changing the
        /// SYN_Text1 entry does not alter this text.
        /// </summary>
        public static string SYN_Text1_Calendar {
            get {
                return ResourceManager.GetString("SYN_Text1_Calendar", resourceCulture);
            }
        }
        
        public static string SYN_Text2 {
            get {
                return ResourceManager.GetString("SYN_Text2", resourceCulture);
            }
        }
        
        public static string SYN_Text3 {
            get {
                return ResourceManager.GetString("SYN_Text3", resourceCulture);
            }
        }
        
        public static string SYN_Text4 {
            get {
                return ResourceManager.GetString("SYN_Text4", resourceCulture);
            }
        }
        
        public static string SYN_Text5 {
            get {
                return ResourceManager.GetString("SYN_Text5", resourceCulture);
            }
        }
        
        public static string SYN_Text6 {
            get {
                return ResourceManager.GetString("SYN_Text6", resourceCulture);
            }
        }
        
        public static string SYN_UnknownErrorAccessOutlook {
            get {
                return ResourceManager.GetString("SYN_UnknownErrorAccessOutlook", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has a double underscore after TAB and Cmenu written differently from the
        /// TAB_CMenu_ keys below. The literal must keep exactly that form for the entry to be
        /// found.
        /// </summary>
        public static string TAB__Cmenu_Version {
            get {
                return ResourceManager.GetString("TAB__Cmenu_Version", resourceCulture);
            }
        }
        
        /// <summary>
        /// No time is measured here. The ten minutes exist only in the key, and the text comes back
        /// the same regardless of the clock.
        /// </summary>
        public static string TAB_10Minutes_ago {
            get {
                return ResourceManager.GetString("TAB_10Minutes_ago", resourceCulture);
            }
        }
        
        public static string TAB_Add_Subject {
            get {
                return ResourceManager.GetString("TAB_Add_Subject", resourceCulture);
            }
        }
        
        public static string TAB_After_Class {
            get {
                return ResourceManager.GetString("TAB_After_Class", resourceCulture);
            }
        }
        
        public static string TAB_Apply_Subjects {
            get {
                return ResourceManager.GetString("TAB_Apply_Subjects", resourceCulture);
            }
        }
        
        public static string TAB_Break_Time {
            get {
                return ResourceManager.GetString("TAB_Break_Time", resourceCulture);
            }
        }
        
        public static string TAB_Cannot_Print {
            get {
                return ResourceManager.GetString("TAB_Cannot_Print", resourceCulture);
            }
        }
        
        /// <summary>
        /// Only the message text is returned. No duration is compared against 24 hours in this
        /// getter.
        /// </summary>
        public static string TAB_CannotOver24h {
            get {
                return ResourceManager.GetString("TAB_CannotOver24h", resourceCulture);
            }
        }
        
        public static string TAB_Class {
            get {
                return ResourceManager.GetString("TAB_Class", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property deletes nothing. It returns text stored under the key and has no
        /// effect on any class data.
        /// </summary>
        public static string TAB_Class_Delete {
            get {
                return ResourceManager.GetString("TAB_Class_Delete", resourceCulture);
            }
        }
        
        public static string TAB_Class_Start {
            get {
                return ResourceManager.GetString("TAB_Class_Start", resourceCulture);
            }
        }
        
        public static string TAB_Class_Time {
            get {
                return ResourceManager.GetString("TAB_Class_Time", resourceCulture);
            }
        }
        
        /// <summary>
        /// TAB_Class0 through TAB_Class13 are listed in ordinal string order, so TAB_Class10 to
        /// TAB_Class13 appear before TAB_Class2. Declaration order has no effect on lookup, and a
        /// caller picking one by number must map the number to the property itself.
        /// </summary>
        public static string TAB_Class0 {
            get {
                return ResourceManager.GetString("TAB_Class0", resourceCulture);
            }
        }
        
        public static string TAB_Class1 {
            get {
                return ResourceManager.GetString("TAB_Class1", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter sits after TAB_Class1 only because of string sorting. It is a separate key,
        /// found or missed independently of its neighbours.
        /// </summary>
        public static string TAB_Class10 {
            get {
                return ResourceManager.GetString("TAB_Class10", resourceCulture);
            }
        }
        
        public static string TAB_Class11 {
            get {
                return ResourceManager.GetString("TAB_Class11", resourceCulture);
            }
        }
        
        public static string TAB_Class12 {
            get {
                return ResourceManager.GetString("TAB_Class12", resourceCulture);
            }
        }
        
        public static string TAB_Class13 {
            get {
                return ResourceManager.GetString("TAB_Class13", resourceCulture);
            }
        }
        
        public static string TAB_Class2 {
            get {
                return ResourceManager.GetString("TAB_Class2", resourceCulture);
            }
        }
        
        public static string TAB_Class3 {
            get {
                return ResourceManager.GetString("TAB_Class3", resourceCulture);
            }
        }
        
        public static string TAB_Class4 {
            get {
                return ResourceManager.GetString("TAB_Class4", resourceCulture);
            }
        }
        
        public static string TAB_Class5 {
            get {
                return ResourceManager.GetString("TAB_Class5", resourceCulture);
            }
        }
        
        public static string TAB_Class6 {
            get {
                return ResourceManager.GetString("TAB_Class6", resourceCulture);
            }
        }
        
        public static string TAB_Class7 {
            get {
                return ResourceManager.GetString("TAB_Class7", resourceCulture);
            }
        }
        
        public static string TAB_Class8 {
            get {
                return ResourceManager.GetString("TAB_Class8", resourceCulture);
            }
        }
        
        public static string TAB_Class9 {
            get {
                return ResourceManager.GetString("TAB_Class9", resourceCulture);
            }
        }
        
        /// <summary>
        /// TAB_ClassNumber is its own entry and is not built from the numbered TAB_Class keys
        /// above.
        /// </summary>
        public static string TAB_ClassNumber {
            get {
                return ResourceManager.GetString("TAB_ClassNumber", resourceCulture);
            }
        }
        
        public static string TAB_Classroom {
            get {
                return ResourceManager.GetString("TAB_Classroom", resourceCulture);
            }
        }
        
        /// <summary>
        /// The TAB_CMenu_ getters return menu text only. Copying, pasting, printing, saving and the
        /// other actions named in their keys are not triggered by reading these properties.
        /// </summary>
        public static string TAB_CMenu_Copy {
            get {
                return ResourceManager.GetString("TAB_CMenu_Copy", resourceCulture);
            }
        }
        
        public static string TAB_CMenu_DeleteItems {
            get {
                return ResourceManager.GetString("TAB_CMenu_DeleteItems", resourceCulture);
            }
        }
        
        public static string TAB_CMenu_DeSelectAll {
            get {
                return ResourceManager.GetString("TAB_CMenu_DeSelectAll", resourceCulture);
            }
        }
        
        public static string TAB_CMenu_Edit {
            get {
                return ResourceManager.GetString("TAB_CMenu_Edit", resourceCulture);
            }
        }
        
        public static string TAB_CMenu_Help {
            get {
                return ResourceManager.GetString("TAB_CMenu_Help", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the stored text only. No device model is examined by this property.
        /// </summary>
        public static string TAB_CMenu_NotSupportModel {
            get {
                return ResourceManager.GetString("TAB_CMenu_NotSupportModel", resourceCulture);
            }
        }
        
        public static string TAB_CMenu_Open {
            get {
                return ResourceManager.GetString("TAB_CMenu_Open", resourceCulture);
            }
        }
        
        public static string TAB_CMenu_Paste {
            get {
                return ResourceManager.GetString("TAB_CMenu_Paste", resourceCulture);
            }
        }
        
        public static string TAB_CMenu_Print {
            get {
                return ResourceManager.GetString("TAB_CMenu_Print", resourceCulture);
            }
        }
        
        public static string TAB_CMenu_SaveAs {
            get {
                return ResourceManager.GetString("TAB_CMenu_SaveAs", resourceCulture);
            }
        }
        
        public static string TAB_CMenu_SelectAll {
            get {
                return ResourceManager.GetString("TAB_CMenu_SelectAll", resourceCulture);
            }
        }
        
        public static string TAB_Color {
            get {
                return ResourceManager.GetString("TAB_Color", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property deletes nothing and asks for no confirmation. It only yields the
        /// text for the key.
        /// </summary>
        public static string TAB_ConfirmDelete {
            get {
                return ResourceManager.GetString("TAB_ConfirmDelete", resourceCulture);
            }
        }
        
        public static string TAB_Content {
            get {
                return ResourceManager.GetString("TAB_Content", resourceCulture);
            }
        }
        
        public static string TAB_Copy_Subject {
            get {
                return ResourceManager.GetString("TAB_Copy_Subject", resourceCulture);
            }
        }
        
        /// <summary>
        /// TAB_Delete_Item and TAB_Delete_Items are distinct keys. Choosing the singular or plural
        /// text is up to the caller, since neither getter takes a count.
        /// </summary>
        public static string TAB_Delete_Item {
            get {
                return ResourceManager.GetString("TAB_Delete_Item", resourceCulture);
            }
        }
        
        public static string TAB_Delete_Items {
            get {
                return ResourceManager.GetString("TAB_Delete_Items", resourceCulture);
            }
        }
        
        public static string TAB_Delete_subjects {
            get {
                return ResourceManager.GetString("TAB_Delete_subjects", resourceCulture);
            }
        }
        
        public static string TAB_Delete_Title {
            get {
                return ResourceManager.GetString("TAB_Delete_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns text only. No data is imported when this property is read.
        /// </summary>
        public static string TAB_DevInfo_ImportData {
            get {
                return ResourceManager.GetString("TAB_DevInfo_ImportData", resourceCulture);
            }
        }
        
        public static string TAB_DevInfo_OpenTitle {
            get {
                return ResourceManager.GetString("TAB_DevInfo_OpenTitle", resourceCulture);
            }
        }
        
        public static string TAB_DevInfo_SaveTitle {
            get {
                return ResourceManager.GetString("TAB_DevInfo_SaveTitle", resourceCulture);
            }
        }
        
        public static string TAB_Edit_Subject {
            get {
                return ResourceManager.GetString("TAB_Edit_Subject", resourceCulture);
            }
        }
        
        public static string TAB_EditTimetable {
            get {
                return ResourceManager.GetString("TAB_EditTimetable", resourceCulture);
            }
        }
        
        /// <summary>
        /// The TAB_Enter_ keys return prompt text only. Nothing entered by a user passes through
        /// these getters.
        /// </summary>
        public static string TAB_Enter_a_classroom {
            get {
                return ResourceManager.GetString("TAB_Enter_a_classroom", resourceCulture);
            }
        }
        
        public static string TAB_Enter_a_Subject {
            get {
                return ResourceManager.GetString("TAB_Enter_a_Subject", resourceCulture);
            }
        }
        
        public static string TAB_Enter_a_teacher_name {
            get {
                return ResourceManager.GetString("TAB_Enter_a_teacher_name", resourceCulture);
            }
        }
        
        public static string TAB_Enter_Contents {
            get {
                return ResourceManager.GetString("TAB_Enter_Contents", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three-letter suffixes of the TAB_Extension_ keys are part of the keys only. These
        /// getters do not inspect or validate any file extension.
        /// </summary>
        public static string TAB_Extension_ALL {
            get {
                return ResourceManager.GetString("TAB_Extension_ALL", resourceCulture);
            }
        }
        
        public static string TAB_Extension_DIF {
            get {
                return ResourceManager.GetString("TAB_Extension_DIF", resourceCulture);
            }
        }
        
        public static string TAB_Extension_NPS {
            get {
                return ResourceManager.GetString("TAB_Extension_NPS", resourceCulture);
            }
        }
        
        public static string TAB_Extension_STT {
            get {
                return ResourceManager.GetString("TAB_Extension_STT", resourceCulture);
            }
        }
        
        /// <summary>
        /// TAB_Mon, TAB_Thu, TAB_Fri and TAB_Sat are fixed keys. No day name is taken from
        /// CultureInfo.DateTimeFormat, so their text depends only on the resource entries for
        /// resourceCulture.
        /// </summary>
        public static string TAB_Fri {
            get {
                return ResourceManager.GetString("TAB_Fri", resourceCulture);
            }
        }
        
        public static string TAB_GuideText_ConnectedTimetable {
            get {
                return ResourceManager.GetString("TAB_GuideText_ConnectedTimetable", resourceCulture);
            }
        }
        
        public static string TAB_GuideText_NotSupport_Timetable {
            get {
                return ResourceManager.GetString("TAB_GuideText_NotSupport_Timetable", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key uses the spelling Improting, matching the property. The resource entry must
        /// carry that same spelling for the lookup to succeed.
        /// </summary>
        public static string TAB_Improting_TimeTable {
            get {
                return ResourceManager.GetString("TAB_Improting_TimeTable", resourceCulture);
            }
        }
        
        public static string TAB_Lunch_Time {
            get {
                return ResourceManager.GetString("TAB_Lunch_Time", resourceCulture);
            }
        }
        
        public static string TAB_MainDescription {
            get {
                return ResourceManager.GetString("TAB_MainDescription", resourceCulture);
            }
        }
        
        public static string TAB_MainTitle {
            get {
                return ResourceManager.GetString("TAB_MainTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// TAB_MainWnd_CopyOnlyOne and TAB_MainWnd_EditOnlyOne return message text only. No
        /// selection count is checked in these getters.
        /// </summary>
        public static string TAB_MainWnd_CopyOnlyOne {
            get {
                return ResourceManager.GetString("TAB_MainWnd_CopyOnlyOne", resourceCulture);
            }
        }
        
        public static string TAB_MainWnd_DeleteSubject {
            get {
                return ResourceManager.GetString("TAB_MainWnd_DeleteSubject", resourceCulture);
            }
        }
        
        public static string TAB_MainWnd_EditOnlyOne {
            get {
                return ResourceManager.GetString("TAB_MainWnd_EditOnlyOne", resourceCulture);
            }
        }
        
        public static string TAB_MainWnd_EditSubject {
            get {
                return ResourceManager.GetString("TAB_MainWnd_EditSubject", resourceCulture);
            }
        }
        
        public static string TAB_MainWnd_Open1 {
            get {
                return ResourceManager.GetString("TAB_MainWnd_Open1", resourceCulture);
            }
        }
        
        /// <summary>
        /// The TAB_MainWnd_Save_ keys are separate entries. No saving, disconnecting or overwriting
        /// happens when any of them is read.
        /// </summary>
        public static string TAB_MainWnd_Save_Disconnect {
            get {
                return ResourceManager.GetString("TAB_MainWnd_Save_Disconnect", resourceCulture);
            }
        }
        
        public static string TAB_MainWnd_Save_EditedItem {
            get {
                return ResourceManager.GetString("TAB_MainWnd_Save_EditedItem", resourceCulture);
            }
        }
        
        public static string TAB_MainWnd_Save_Overwrite {
            get {
                return ResourceManager.GetString("TAB_MainWnd_Save_Overwrite", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property serializes nothing. It can still throw from GetString if the
        /// resources themselves cannot be loaded or the entry is not a string.
        /// </summary>
        public static string TAB_MainWnd_SerializeFail {
            get {
                return ResourceManager.GetString("TAB_MainWnd_SerializeFail", resourceCulture);
            }
        }
        
        public static string TAB_MainWnd_WidgetInfo {
            get {
                return ResourceManager.GetString("TAB_MainWnd_WidgetInfo", resourceCulture);
            }
        }
        
        public static string TAB_MinEndClass {
            get {
                return ResourceManager.GetString("TAB_MinEndClass", resourceCulture);
            }
        }
        
        /// <summary>
        /// TAB_Minute and TAB_MinEndClass are separate entries. No minute value is formatted into
        /// either result by these getters.
        /// </summary>
        public static string TAB_Minute {
            get {
                return ResourceManager.GetString("TAB_Minute", resourceCulture);
            }
        }
        
        public static string TAB_Mon {
            get {
                return ResourceManager.GetString("TAB_Mon", resourceCulture);
            }
        }
        
        public static string TAB_New_Subjet {
            get {
                return ResourceManager.GetString("TAB_New_Subjet", resourceCulture);
            }
        }
        
        public static string TAB_Not_Help {
            get {
                return ResourceManager.GetString("TAB_Not_Help", resourceCulture);
            }
        }
        
        /// <summary>
        /// TAB_NotExistPimFile1 and TAB_NotExistPimFile2 are fetched by separate calls, and no file
        /// existence test happens in either. Each half can resolve from a different culture.
        /// </summary>
        public static string TAB_NotExistPimFile1 {
            get {
                return ResourceManager.GetString("TAB_NotExistPimFile1", resourceCulture);
            }
        }
        
        public static string TAB_NotExistPimFile2 {
            get {
                return ResourceManager.GetString("TAB_NotExistPimFile2", resourceCulture);
            }
        }
        
        public static string TAB_NoTimetable {
            get {
                return ResourceManager.GetString("TAB_NoTimetable", resourceCulture);
            }
        }
        
        public static string TAB_Open_Timetable {
            get {
                return ResourceManager.GetString("TAB_Open_Timetable", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns the entry stored under the literal TAB_P. If every culture lacks that entry, the
        /// caller receives null.
        /// </summary>
        public static string TAB_P {
            get {
                return ResourceManager.GetString("TAB_P", resourceCulture);
            }
        }
        
        public static string TAB_Paste_Subject {
            get {
                return ResourceManager.GetString("TAB_Paste_Subject", resourceCulture);
            }
        }
        
        public static string TAB_PC_File_Close {
            get {
                return ResourceManager.GetString("TAB_PC_File_Close", resourceCulture);
            }
        }
        
        public static string TAB_PrintPreview {
            get {
                return ResourceManager.GetString("TAB_PrintPreview", resourceCulture);
            }
        }
        
        public static string TAB_Sat {
            get {
                return ResourceManager.GetString("TAB_Sat", resourceCulture);
            }
        }
        
        public static string TAB_Select_CopyItem {
            get {
                return ResourceManager.GetString("TAB_Select_CopyItem", resourceCulture);
            }
        }
        
        public static string TAB_Select_Delete_Item {
            get {
                return ResourceManager.GetString("TAB_Select_Delete_Item", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns prompt text only. Nothing in this getter chooses between a PC and a device.
        /// </summary>
        public static string TAB_Select_PCorDevice {
            get {
                return ResourceManager.GetString("TAB_Select_PCorDevice", resourceCulture);
            }
        }
        
        public static string TAB_Select_ToInsert {
            get {
                return ResourceManager.GetString("TAB_Select_ToInsert", resourceCulture);
            }
        }
        
        public static string TAB_Selete_PastePlace {
            get {
                return ResourceManager.GetString("TAB_Selete_PastePlace", resourceCulture);
            }
        }
        
        public static string TAB_Send_Results {
            get {
                return ResourceManager.GetString("TAB_Send_Results", resourceCulture);
            }
        }
        
        /// <summary>
        /// No message is sent when this is read. TAB_Send_SMS, TAB_Sending and TAB_Send_Results are
        /// independent text lookups.
        /// </summary>
        public static string TAB_Send_SMS {
            get {
                return ResourceManager.GetString("TAB_Send_SMS", resourceCulture);
            }
        }
        
        public static string TAB_Sending {
            get {
                return ResourceManager.GetString("TAB_Sending", resourceCulture);
            }
        }
        
        /// <summary>
        /// TAB_SendToDevice1 and TAB_SendToDevice2 are separate keys fetched by separate calls.
        /// Neither getter transfers anything to a device.
        /// </summary>
        public static string TAB_SendToDevice1 {
            get {
                return ResourceManager.GetString("TAB_SendToDevice1", resourceCulture);
            }
        }
        
        public static string TAB_SendToDevice2 {
            get {
                return ResourceManager.GetString("TAB_SendToDevice2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four TAB_Sound keys return text only. The device sound mode is neither read nor set
        /// by these getters.
        /// </summary>
        public static string TAB_SoundSameAsUsual {
            get {
                return ResourceManager.GetString("TAB_SoundSameAsUsual", resourceCulture);
            }
        }
        
        public static string TAB_SoundSettingOnClass {
            get {
                return ResourceManager.GetString("TAB_SoundSettingOnClass", resourceCulture);
            }
        }
        
        public static string TAB_SoundSilent {
            get {
                return ResourceManager.GetString("TAB_SoundSilent", resourceCulture);
            }
        }
        
        public static string TAB_SoundVibrateOnClass {
            get {
                return ResourceManager.GetString("TAB_SoundVibrateOnClass", resourceCulture);
            }
        }
        
        /// <summary>
        /// Returns text only. No class start or end time is computed or read here.
        /// </summary>
        public static string TAB_Starting_Ending_class {
            get {
                return ResourceManager.GetString("TAB_Starting_Ending_class", resourceCulture);
            }
        }
        
        public static string TAB_Subject {
            get {
                return ResourceManager.GetString("TAB_Subject", resourceCulture);
            }
        }
        
        public static string TAB_SubjetInputTitle {
            get {
                return ResourceManager.GetString("TAB_SubjetInputTitle", resourceCulture);
            }
        }
        
        public static string TAB_Teacher {
            get {
                return ResourceManager.GetString("TAB_Teacher", resourceCulture);
            }
        }
        
        public static string TAB_Thu {
            get {
                return ResourceManager.GetString("TAB_Thu", resourceCulture);
            }
        }
        
        public static string TAB_Time {
            get {
                return ResourceManager.GetString("TAB_Time", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this guide text changes no time setting. It is a single lookup under its own
        /// key.
        /// </summary>
        public static string TAB_Time_Change_Guide {
            get {
                return ResourceManager.GetString("TAB_Time_Change_Guide", resourceCulture);
            }
        }
        
        /// <summary>
        /// TAB_Time0 onward follow the same ordinal ordering as TAB_Class, so TAB_Time10 to
        /// TAB_Time13 sit between TAB_Time1 and TAB_Time2. Each key resolves on its own, so a
        /// missing translation affects only that slot's text.
        /// </summary>
        public static string TAB_Time0 {
            get {
                return ResourceManager.GetString("TAB_Time0", resourceCulture);
            }
        }
        
        public static string TAB_Time1 {
            get {
                return ResourceManager.GetString("TAB_Time1", resourceCulture);
            }
        }
        
        public static string TAB_Time10 {
            get {
                return ResourceManager.GetString("TAB_Time10", resourceCulture);
            }
        }
        
        public static string TAB_Time11 {
            get {
                return ResourceManager.GetString("TAB_Time11", resourceCulture);
            }
        }
        
        public static string TAB_Time12 {
            get {
                return ResourceManager.GetString("TAB_Time12", resourceCulture);
            }
        }
        
        public static string TAB_Time13 {
            get {
                return ResourceManager.GetString("TAB_Time13", resourceCulture);
            }
        }
        
        public static string TAB_Time2 {
            get {
                return ResourceManager.GetString("TAB_Time2", resourceCulture);
            }
        }
        
        public static string TAB_Time3 {
            get {
                return ResourceManager.GetString("TAB_Time3", resourceCulture);
            }
        }
        
        public static string TAB_Time4 {
            get {
                return ResourceManager.GetString("TAB_Time4", resourceCulture);
            }
        }
        
        public static string TAB_Time5 {
            get {
                return ResourceManager.GetString("TAB_Time5", resourceCulture);
            }
        }
        
        public static string TAB_Time6 {
            get {
                return ResourceManager.GetString("TAB_Time6", resourceCulture);
            }
        }
        
        public static string TAB_Time7 {
            get {
                return ResourceManager.GetString("TAB_Time7", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reads the TAB_Time8 entry. Like every getter in this file, it does no trimming or
        /// formatting, so any whitespace or placeholders in the stored text reach the caller as
        /// stored.
        /// </summary>
        public static string TAB_Time8 {
            get {
                return ResourceManager.GetString("TAB_Time8", resourceCulture);
            }
        }
    }
}
