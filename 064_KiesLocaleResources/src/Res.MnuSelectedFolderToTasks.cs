namespace Kies.Locale.Resources {
    public partial class Res {
        
        public static string MNU_SelectedFolderInPC {
            get {
                return ResourceManager.GetString("MNU_SelectedFolderInPC", resourceCulture);
            }
        }
        
        public static string MNU_SelectedItemDownload {
            get {
                return ResourceManager.GetString("MNU_SelectedItemDownload", resourceCulture);
            }
        }
        
        public static string MNU_SelectedItemsSize {
            get {
                return ResourceManager.GetString("MNU_SelectedItemsSize", resourceCulture);
            }
        }
        
        public static string MNU_SelectedItemsSizemsSize {
            get {
                return ResourceManager.GetString("MNU_SelectedItemsSizemsSize", resourceCulture);
            }
        }
        
        public static string MNU_SelectedItemsTotalSize {
            get {
                return ResourceManager.GetString("MNU_SelectedItemsTotalSize", resourceCulture);
            }
        }
        
        public static string MNU_SelectedLibraryAlbum {
            get {
                return ResourceManager.GetString("MNU_SelectedLibraryAlbum", resourceCulture);
            }
        }
        
        public static string MNU_SelectedLibraryPlaylist {
            get {
                return ResourceManager.GetString("MNU_SelectedLibraryPlaylist", resourceCulture);
            }
        }
        
        public static string MNU_SelectedLibraryPodcast {
            get {
                return ResourceManager.GetString("MNU_SelectedLibraryPodcast", resourceCulture);
            }
        }
        
        public static string MNU_SelectedNewPlayList {
            get {
                return ResourceManager.GetString("MNU_SelectedNewPlayList", resourceCulture);
            }
        }
        
        public static string MNU_SelectedPhotoNotSavedPC {
            get {
                return ResourceManager.GetString("MNU_SelectedPhotoNotSavedPC", resourceCulture);
            }
        }
        
        public static string MNU_SelectFolder {
            get {
                return ResourceManager.GetString("MNU_SelectFolder", resourceCulture);
            }
        }
        
        public static string MNU_SelectItemsAgain {
            get {
                return ResourceManager.GetString("MNU_SelectItemsAgain", resourceCulture);
            }
        }
        
        public static string MNU_SelectLanguage {
            get {
                return ResourceManager.GetString("MNU_SelectLanguage", resourceCulture);
            }
        }
        
        public static string MNU_SelectList {
            get {
                return ResourceManager.GetString("MNU_SelectList", resourceCulture);
            }
        }
        
        public static string MNU_SelectLyricsSong {
            get {
                return ResourceManager.GetString("MNU_SelectLyricsSong", resourceCulture);
            }
        }
        
        public static string MNU_SelectMemoFolder {
            get {
                return ResourceManager.GetString("MNU_SelectMemoFolder", resourceCulture);
            }
        }
        
        public static string MNU_SelectMessage {
            get {
                return ResourceManager.GetString("MNU_SelectMessage", resourceCulture);
            }
        }
        
        public static string MNU_SelectPodcastSyncTargetFolder {
            get {
                return ResourceManager.GetString("MNU_SelectPodcastSyncTargetFolder", resourceCulture);
            }
        }
        
        public static string MNU_SelectRestoreFile {
            get {
                return ResourceManager.GetString("MNU_SelectRestoreFile", resourceCulture);
            }
        }
        
        public static string MNU_SelectSave {
            get {
                return ResourceManager.GetString("MNU_SelectSave", resourceCulture);
            }
        }
        
        public static string MNU_SelectTodoFolder {
            get {
                return ResourceManager.GetString("MNU_SelectTodoFolder", resourceCulture);
            }
        }
        
        public static string MNU_SelectUnsavedStoryAlbum {
            get {
                return ResourceManager.GetString("MNU_SelectUnsavedStoryAlbum", resourceCulture);
            }
        }
        
        public static string MNU_SendAllCalendar {
            get {
                return ResourceManager.GetString("MNU_SendAllCalendar", resourceCulture);
            }
        }
        
        public static string MNU_SendAllTask {
            get {
                return ResourceManager.GetString("MNU_SendAllTask", resourceCulture);
            }
        }
        
        public static string MNU_SendCalendarInDate {
            get {
                return ResourceManager.GetString("MNU_SendCalendarInDate", resourceCulture);
            }
        }
        
        public static string MNU_Sender {
            get {
                return ResourceManager.GetString("MNU_Sender", resourceCulture);
            }
        }
        
        public static string MNU_SendMdgToDevice {
            get {
                return ResourceManager.GetString("MNU_SendMdgToDevice", resourceCulture);
            }
        }
        
        public static string MNU_SendMessage {
            get {
                return ResourceManager.GetString("MNU_SendMessage", resourceCulture);
            }
        }
        
        public static string MNU_SendRingtone {
            get {
                return ResourceManager.GetString("MNU_SendRingtone", resourceCulture);
            }
        }
        
        public static string MNU_SendToOtherDevice {
            get {
                return ResourceManager.GetString("MNU_SendToOtherDevice", resourceCulture);
            }
        }
        
        public static string MNU_Sentbox {
            get {
                return ResourceManager.GetString("MNU_Sentbox", resourceCulture);
            }
        }
        
        public static string MNU_Serch {
            get {
                return ResourceManager.GetString("MNU_Serch", resourceCulture);
            }
        }
        
        public static string MNU_SerialNumber {
            get {
                return ResourceManager.GetString("MNU_SerialNumber", resourceCulture);
            }
        }
        
        public static string MNU_SetDevice {
            get {
                return ResourceManager.GetString("MNU_SetDevice", resourceCulture);
            }
        }
        
        public static string MNU_SetEqualizer {
            get {
                return ResourceManager.GetString("MNU_SetEqualizer", resourceCulture);
            }
        }
        
        public static string MNU_SetScope {
            get {
                return ResourceManager.GetString("MNU_SetScope", resourceCulture);
            }
        }
        
        public static string MNU_Setting {
            get {
                return ResourceManager.GetString("MNU_Setting", resourceCulture);
            }
        }
        
        public static string MNU_SettingAndRingTone {
            get {
                return ResourceManager.GetString("MNU_SettingAndRingTone", resourceCulture);
            }
        }
        
        public static string MNU_Setup {
            get {
                return ResourceManager.GetString("MNU_Setup", resourceCulture);
            }
        }
        
        public static string MNU_SetWindow {
            get {
                return ResourceManager.GetString("MNU_SetWindow", resourceCulture);
            }
        }
        
        public static string MNU_SevenDayAfter {
            get {
                return ResourceManager.GetString("MNU_SevenDayAfter", resourceCulture);
            }
        }
        
        public static string MNU_SHealth {
            get {
                return ResourceManager.GetString("MNU_SHealth", resourceCulture);
            }
        }
        
        public static string MNU_ShootingDate {
            get {
                return ResourceManager.GetString("MNU_ShootingDate", resourceCulture);
            }
        }
        
        public static string MNU_ShortcutSaveFolder {
            get {
                return ResourceManager.GetString("MNU_ShortcutSaveFolder", resourceCulture);
            }
        }
        
        public static string MNU_ShortKeyHelp {
            get {
                return ResourceManager.GetString("MNU_ShortKeyHelp", resourceCulture);
            }
        }
        
        public static string MNU_ShowAllTasks {
            get {
                return ResourceManager.GetString("MNU_ShowAllTasks", resourceCulture);
            }
        }
        
        public static string MNU_ShowCalendarSupportField {
            get {
                return ResourceManager.GetString("MNU_ShowCalendarSupportField", resourceCulture);
            }
        }
        
        public static string MNU_ShowDDaySupportField {
            get {
                return ResourceManager.GetString("MNU_ShowDDaySupportField", resourceCulture);
            }
        }
        
        public static string MNU_ShowGroup {
            get {
                return ResourceManager.GetString("MNU_ShowGroup", resourceCulture);
            }
        }
        
        public static string MNU_ShowList {
            get {
                return ResourceManager.GetString("MNU_ShowList", resourceCulture);
            }
        }
        
        public static string MNU_ShowMusicInfo {
            get {
                return ResourceManager.GetString("MNU_ShowMusicInfo", resourceCulture);
            }
        }
        
        public static string MNU_ShowSubtitles {
            get {
                return ResourceManager.GetString("MNU_ShowSubtitles", resourceCulture);
            }
        }
        
        public static string MNU_ShowTodoSupportField {
            get {
                return ResourceManager.GetString("MNU_ShowTodoSupportField", resourceCulture);
            }
        }
        
        public static string MNU_ShutterSpeed {
            get {
                return ResourceManager.GetString("MNU_ShutterSpeed", resourceCulture);
            }
        }
        
        public static string MNU_SimilarAlbum {
            get {
                return ResourceManager.GetString("MNU_SimilarAlbum", resourceCulture);
            }
        }
        
        public static string MNU_SimilarMoodList {
            get {
                return ResourceManager.GetString("MNU_SimilarMoodList", resourceCulture);
            }
        }
        
        public static string MNU_Sister {
            get {
                return ResourceManager.GetString("MNU_Sister", resourceCulture);
            }
        }
        
        public static string MNU_Sizing {
            get {
                return ResourceManager.GetString("MNU_Sizing", resourceCulture);
            }
        }
        
        public static string MNU_Skip {
            get {
                return ResourceManager.GetString("MNU_Skip", resourceCulture);
            }
        }
        
        public static string MNU_SkipAutoScan {
            get {
                return ResourceManager.GetString("MNU_SkipAutoScan", resourceCulture);
            }
        }
        
        public static string MNU_SKIPCONVERSION {
            get {
                return ResourceManager.GetString("MNU_SKIPCONVERSION", resourceCulture);
            }
        }
        
        public static string MNU_SkipDataBackup {
            get {
                return ResourceManager.GetString("MNU_SkipDataBackup", resourceCulture);
            }
        }
        
        public static string MNU_SkipFromSending {
            get {
                return ResourceManager.GetString("MNU_SkipFromSending", resourceCulture);
            }
        }
        
        public static string MNU_SkipNPlay {
            get {
                return ResourceManager.GetString("MNU_SkipNPlay", resourceCulture);
            }
        }
        
        public static string MNU_SlideShow {
            get {
                return ResourceManager.GetString("MNU_SlideShow", resourceCulture);
            }
        }
        
        public static string MNU_SlideshowTab {
            get {
                return ResourceManager.GetString("MNU_SlideshowTab", resourceCulture);
            }
        }
        
        public static string MNU_SlowCausePhonebook {
            get {
                return ResourceManager.GetString("MNU_SlowCausePhonebook", resourceCulture);
            }
        }
        
        public static string MNU_SmartSwich_Data_Transfer {
            get {
                return ResourceManager.GetString("MNU_SmartSwich_Data_Transfer", resourceCulture);
            }
        }
        
        public static string MNU_SmartSwich_NotInstalled {
            get {
                return ResourceManager.GetString("MNU_SmartSwich_NotInstalled", resourceCulture);
            }
        }
        
        public static string MNU_SMemo {
            get {
                return ResourceManager.GetString("MNU_SMemo", resourceCulture);
            }
        }
        
        public static string MNU_SNote {
            get {
                return ResourceManager.GetString("MNU_SNote", resourceCulture);
            }
        }
        
        public static string MNU_Solar {
            get {
                return ResourceManager.GetString("MNU_Solar", resourceCulture);
            }
        }
        
        public static string MNU_SomethingOverFlow {
            get {
                return ResourceManager.GetString("MNU_SomethingOverFlow", resourceCulture);
            }
        }
        
        public static string MNU_Sort {
            get {
                return ResourceManager.GetString("MNU_Sort", resourceCulture);
            }
        }
        
        public static string MNU_SortByAlbum {
            get {
                return ResourceManager.GetString("MNU_SortByAlbum", resourceCulture);
            }
        }
        
        public static string MNU_SortByArtist {
            get {
                return ResourceManager.GetString("MNU_SortByArtist", resourceCulture);
            }
        }
        
        public static string MNU_SortByPlayCounts {
            get {
                return ResourceManager.GetString("MNU_SortByPlayCounts", resourceCulture);
            }
        }
        
        public static string MNU_SortBySongs {
            get {
                return ResourceManager.GetString("MNU_SortBySongs", resourceCulture);
            }
        }
        
        public static string MNU_SortDecrease {
            get {
                return ResourceManager.GetString("MNU_SortDecrease", resourceCulture);
            }
        }
        
        public static string MNU_SortGroup {
            get {
                return ResourceManager.GetString("MNU_SortGroup", resourceCulture);
            }
        }
        
        public static string MNU_SortIncrease {
            get {
                return ResourceManager.GetString("MNU_SortIncrease", resourceCulture);
            }
        }
        
        public static string MNU_SortName {
            get {
                return ResourceManager.GetString("MNU_SortName", resourceCulture);
            }
        }
        
        public static string MNU_SortPhoneNumber {
            get {
                return ResourceManager.GetString("MNU_SortPhoneNumber", resourceCulture);
            }
        }
        
        public static string MNU_SoundCodec {
            get {
                return ResourceManager.GetString("MNU_SoundCodec", resourceCulture);
            }
        }
        
        public static string MNU_Space {
            get {
                return ResourceManager.GetString("MNU_Space", resourceCulture);
            }
        }
        
        public static string MNU_SpeedDial {
            get {
                return ResourceManager.GetString("MNU_SpeedDial", resourceCulture);
            }
        }
        
        public static string MNU_SpeedDialAlreadyhas {
            get {
                return ResourceManager.GetString("MNU_SpeedDialAlreadyhas", resourceCulture);
            }
        }
        
        public static string MNU_SPlanner {
            get {
                return ResourceManager.GetString("MNU_SPlanner", resourceCulture);
            }
        }
        
        public static string MNU_SPlannerBackUp {
            get {
                return ResourceManager.GetString("MNU_SPlannerBackUp", resourceCulture);
            }
        }
        
        public static string MNU_Spouse {
            get {
                return ResourceManager.GetString("MNU_Spouse", resourceCulture);
            }
        }
        
        public static string MNU_SquareRoundUp {
            get {
                return ResourceManager.GetString("MNU_SquareRoundUp", resourceCulture);
            }
        }
        
        public static string MNU_SquareSpread {
            get {
                return ResourceManager.GetString("MNU_SquareSpread", resourceCulture);
            }
        }
        
        public static string MNU_Star {
            get {
                return ResourceManager.GetString("MNU_Star", resourceCulture);
            }
        }
        
        public static string MNU_StarMarked {
            get {
                return ResourceManager.GetString("MNU_StarMarked", resourceCulture);
            }
        }
        
        public static string MNU_StarMarkedPhoto {
            get {
                return ResourceManager.GetString("MNU_StarMarkedPhoto", resourceCulture);
            }
        }
        
        public static string MNU_StarMarkedVideo {
            get {
                return ResourceManager.GetString("MNU_StarMarkedVideo", resourceCulture);
            }
        }
        
        public static string MNU_StarMarkingCancle {
            get {
                return ResourceManager.GetString("MNU_StarMarkingCancle", resourceCulture);
            }
        }
        
        public static string MNU_StarShow {
            get {
                return ResourceManager.GetString("MNU_StarShow", resourceCulture);
            }
        }
        
        public static string MNU_StarsShowView {
            get {
                return ResourceManager.GetString("MNU_StarsShowView", resourceCulture);
            }
        }
        
        public static string MNU_StarsTurnOff {
            get {
                return ResourceManager.GetString("MNU_StarsTurnOff", resourceCulture);
            }
        }
        
        public static string MNU_Start {
            get {
                return ResourceManager.GetString("MNU_Start", resourceCulture);
            }
        }
        
        public static string MNU_StartKies {
            get {
                return ResourceManager.GetString("MNU_StartKies", resourceCulture);
            }
        }
        
        public static string MNU_StartTime {
            get {
                return ResourceManager.GetString("MNU_StartTime", resourceCulture);
            }
        }
        
        public static string MNU_StartUpgrade {
            get {
                return ResourceManager.GetString("MNU_StartUpgrade", resourceCulture);
            }
        }
        
        public static string MNU_StartUpgradeButton {
            get {
                return ResourceManager.GetString("MNU_StartUpgradeButton", resourceCulture);
            }
        }
        
        public static string MNU_StarUnMarking {
            get {
                return ResourceManager.GetString("MNU_StarUnMarking", resourceCulture);
            }
        }
        
        public static string MNU_StatusBusy {
            get {
                return ResourceManager.GetString("MNU_StatusBusy", resourceCulture);
            }
        }
        
        public static string MNU_StatusFree {
            get {
                return ResourceManager.GetString("MNU_StatusFree", resourceCulture);
            }
        }
        
        public static string MNU_StatusOutOfOffice {
            get {
                return ResourceManager.GetString("MNU_StatusOutOfOffice", resourceCulture);
            }
        }
        
        public static string MNU_StatusTentative {
            get {
                return ResourceManager.GetString("MNU_StatusTentative", resourceCulture);
            }
        }
        
        public static string MNU_StopLoading {
            get {
                return ResourceManager.GetString("MNU_StopLoading", resourceCulture);
            }
        }
        
        public static string MNU_StopTransmitByCapacity {
            get {
                return ResourceManager.GetString("MNU_StopTransmitByCapacity", resourceCulture);
            }
        }
        
        public static string MNU_Store {
            get {
                return ResourceManager.GetString("MNU_Store", resourceCulture);
            }
        }
        
        public static string MNU_StoryAlbum {
            get {
                return ResourceManager.GetString("MNU_StoryAlbum", resourceCulture);
            }
        }
        
        public static string MNU_StoryAlbumNewWrite {
            get {
                return ResourceManager.GetString("MNU_StoryAlbumNewWrite", resourceCulture);
            }
        }
        
        public static string MNU_Streamin {
            get {
                return ResourceManager.GetString("MNU_Streamin", resourceCulture);
            }
        }
        
        public static string MNU_StreamingPlaylist {
            get {
                return ResourceManager.GetString("MNU_StreamingPlaylist", resourceCulture);
            }
        }
        
        public static string MNU_Style {
            get {
                return ResourceManager.GetString("MNU_Style", resourceCulture);
            }
        }
        
        public static string MNU_Subscription {
            get {
                return ResourceManager.GetString("MNU_Subscription", resourceCulture);
            }
        }
        
        public static string MNU_Subtitles {
            get {
                return ResourceManager.GetString("MNU_Subtitles", resourceCulture);
            }
        }
        
        public static string MNU_SubwayMap {
            get {
                return ResourceManager.GetString("MNU_SubwayMap", resourceCulture);
            }
        }
        
        public static string MNU_SubwayMapUpgrade {
            get {
                return ResourceManager.GetString("MNU_SubwayMapUpgrade", resourceCulture);
            }
        }
        
        public static string MNU_Success {
            get {
                return ResourceManager.GetString("MNU_Success", resourceCulture);
            }
        }
        
        public static string MNU_SuccessTransport {
            get {
                return ResourceManager.GetString("MNU_SuccessTransport", resourceCulture);
            }
        }
        
        public static string MNU_Suffic {
            get {
                return ResourceManager.GetString("MNU_Suffic", resourceCulture);
            }
        }
        
        public static string MNU_Sunday {
            get {
                return ResourceManager.GetString("MNU_Sunday", resourceCulture);
            }
        }
        
        public static string MNU_SupportedItemsInMDG2 {
            get {
                return ResourceManager.GetString("MNU_SupportedItemsInMDG2", resourceCulture);
            }
        }
        
        public static string MNU_SwitchPhoto {
            get {
                return ResourceManager.GetString("MNU_SwitchPhoto", resourceCulture);
            }
        }
        
        public static string MNU_Symbian {
            get {
                return ResourceManager.GetString("MNU_Symbian", resourceCulture);
            }
        }
        
        public static string MNU_Sync {
            get {
                return ResourceManager.GetString("MNU_Sync", resourceCulture);
            }
        }
        
        public static string MNU_SyncAll {
            get {
                return ResourceManager.GetString("MNU_SyncAll", resourceCulture);
            }
        }
        
        public static string MNU_SyncAllCalender {
            get {
                return ResourceManager.GetString("MNU_SyncAllCalender", resourceCulture);
            }
        }
        
        public static string MNU_SyncAllContacts {
            get {
                return ResourceManager.GetString("MNU_SyncAllContacts", resourceCulture);
            }
        }
        
        public static string MNU_SyncAllMemo {
            get {
                return ResourceManager.GetString("MNU_SyncAllMemo", resourceCulture);
            }
        }
        
        public static string MNU_SyncAllPodcast {
            get {
                return ResourceManager.GetString("MNU_SyncAllPodcast", resourceCulture);
            }
        }
        
        public static string MNU_SyncAllTodo {
            get {
                return ResourceManager.GetString("MNU_SyncAllTodo", resourceCulture);
            }
        }
        
        public static string MNU_SyncApply {
            get {
                return ResourceManager.GetString("MNU_SyncApply", resourceCulture);
            }
        }
        
        public static string MNU_SyncAuto {
            get {
                return ResourceManager.GetString("MNU_SyncAuto", resourceCulture);
            }
        }
        
        public static string MNU_SyncBaseCalender {
            get {
                return ResourceManager.GetString("MNU_SyncBaseCalender", resourceCulture);
            }
        }
        
        public static string MNU_SyncBaseContacts {
            get {
                return ResourceManager.GetString("MNU_SyncBaseContacts", resourceCulture);
            }
        }
        
        public static string MNU_SyncBaseSet {
            get {
                return ResourceManager.GetString("MNU_SyncBaseSet", resourceCulture);
            }
        }
        
        public static string MNU_SyncBookMarkTo {
            get {
                return ResourceManager.GetString("MNU_SyncBookMarkTo", resourceCulture);
            }
        }
        
        public static string MNU_SyncBooks {
            get {
                return ResourceManager.GetString("MNU_SyncBooks", resourceCulture);
            }
        }
        
        public static string MNU_SyncBooksPreservation {
            get {
                return ResourceManager.GetString("MNU_SyncBooksPreservation", resourceCulture);
            }
        }
        
        public static string MNU_SyncCalender {
            get {
                return ResourceManager.GetString("MNU_SyncCalender", resourceCulture);
            }
        }
        
        public static string MNU_SyncCalenderFolder {
            get {
                return ResourceManager.GetString("MNU_SyncCalenderFolder", resourceCulture);
            }
        }
        
        public static string MNU_SyncCalenderToOutlook {
            get {
                return ResourceManager.GetString("MNU_SyncCalenderToOutlook", resourceCulture);
            }
        }
        
        public static string MNU_SyncContactLogin {
            get {
                return ResourceManager.GetString("MNU_SyncContactLogin", resourceCulture);
            }
        }
        
        public static string MNU_SyncContactsFolder {
            get {
                return ResourceManager.GetString("MNU_SyncContactsFolder", resourceCulture);
            }
        }
        
        public static string MNU_SyncContactsTo {
            get {
                return ResourceManager.GetString("MNU_SyncContactsTo", resourceCulture);
            }
        }
        
        public static string MNU_SyncContinue {
            get {
                return ResourceManager.GetString("MNU_SyncContinue", resourceCulture);
            }
        }
        
        public static string MNU_SyncDeviceFodlerSelec {
            get {
                return ResourceManager.GetString("MNU_SyncDeviceFodlerSelec", resourceCulture);
            }
        }
        
        public static string MNU_SyncDeviceFodlerSelect {
            get {
                return ResourceManager.GetString("MNU_SyncDeviceFodlerSelect", resourceCulture);
            }
        }
        
        public static string MNU_SyncDeviceName {
            get {
                return ResourceManager.GetString("MNU_SyncDeviceName", resourceCulture);
            }
        }
        
        public static string MNU_SyncDirection {
            get {
                return ResourceManager.GetString("MNU_SyncDirection", resourceCulture);
            }
        }
        
        public static string MNU_SyncFolderLoadText {
            get {
                return ResourceManager.GetString("MNU_SyncFolderLoadText", resourceCulture);
            }
        }
        
        public static string MNU_SyncFolderSelect {
            get {
                return ResourceManager.GetString("MNU_SyncFolderSelect", resourceCulture);
            }
        }
        
        public static string MNU_SyncHelp {
            get {
                return ResourceManager.GetString("MNU_SyncHelp", resourceCulture);
            }
        }
        
        public static string MNU_SyncHelpGuide {
            get {
                return ResourceManager.GetString("MNU_SyncHelpGuide", resourceCulture);
            }
        }
        
        public static string MNU_Synchistorynon {
            get {
                return ResourceManager.GetString("MNU_Synchistorynon", resourceCulture);
            }
        }
        
        public static string MNU_Synchistorynone {
            get {
                return ResourceManager.GetString("MNU_Synchistorynone", resourceCulture);
            }
        }
        
        public static string MNU_SynchronizationOption {
            get {
                return ResourceManager.GetString("MNU_SynchronizationOption", resourceCulture);
            }
        }
        
        public static string MNU_SynchronizationRemovedWarning {
            get {
                return ResourceManager.GetString("MNU_SynchronizationRemovedWarning", resourceCulture);
            }
        }
        
        public static string MNU_SyncInfoField {
            get {
                return ResourceManager.GetString("MNU_SyncInfoField", resourceCulture);
            }
        }
        
        public static string MNU_SyncLastSyncDate {
            get {
                return ResourceManager.GetString("MNU_SyncLastSyncDate", resourceCulture);
            }
        }
        
        public static string MNU_SyncLibraryAlbum {
            get {
                return ResourceManager.GetString("MNU_SyncLibraryAlbum", resourceCulture);
            }
        }
        
        public static string MNU_SyncLibraryPlayList {
            get {
                return ResourceManager.GetString("MNU_SyncLibraryPlayList", resourceCulture);
            }
        }
        
        public static string MNU_SyncLibraryPodcast {
            get {
                return ResourceManager.GetString("MNU_SyncLibraryPodcast", resourceCulture);
            }
        }
        
        public static string MNU_SyncMemo {
            get {
                return ResourceManager.GetString("MNU_SyncMemo", resourceCulture);
            }
        }
        
        public static string MNU_SyncMemoToOutlook {
            get {
                return ResourceManager.GetString("MNU_SyncMemoToOutlook", resourceCulture);
            }
        }
        
        public static string MNU_SyncMusic {
            get {
                return ResourceManager.GetString("MNU_SyncMusic", resourceCulture);
            }
        }
        
        public static string MNU_SyncMusicDelete {
            get {
                return ResourceManager.GetString("MNU_SyncMusicDelete", resourceCulture);
            }
        }
        
        public static string MNU_SyncMusicLibraryFolder {
            get {
                return ResourceManager.GetString("MNU_SyncMusicLibraryFolder", resourceCulture);
            }
        }
        
        public static string MNU_SyncOnlyDeviceUsability {
            get {
                return ResourceManager.GetString("MNU_SyncOnlyDeviceUsability", resourceCulture);
            }
        }
        
        public static string MNU_SyncOutlookFolderOnDeviceCalendar {
            get {
                return ResourceManager.GetString("MNU_SyncOutlookFolderOnDeviceCalendar", resourceCulture);
            }
        }
        
        public static string MNU_SyncOutlookFolderOnDeviceTask {
            get {
                return ResourceManager.GetString("MNU_SyncOutlookFolderOnDeviceTask", resourceCulture);
            }
        }
        
        public static string MNU_SyncOutlookFolderWithDeviceCalendar {
            get {
                return ResourceManager.GetString("MNU_SyncOutlookFolderWithDeviceCalendar", resourceCulture);
            }
        }
        
        public static string MNU_SyncOutlookFolderWithDeviceTodo {
            get {
                return ResourceManager.GetString("MNU_SyncOutlookFolderWithDeviceTodo", resourceCulture);
            }
        }
        
        public static string MNU_SyncPhoto {
            get {
                return ResourceManager.GetString("MNU_SyncPhoto", resourceCulture);
            }
        }
        
        public static string MNU_SyncPhotoDelete {
            get {
                return ResourceManager.GetString("MNU_SyncPhotoDelete", resourceCulture);
            }
        }
        
        public static string MNU_SyncPhotoLibraryFolder {
            get {
                return ResourceManager.GetString("MNU_SyncPhotoLibraryFolder", resourceCulture);
            }
        }
        
        public static string MNU_SyncPodcast {
            get {
                return ResourceManager.GetString("MNU_SyncPodcast", resourceCulture);
            }
        }
        
        public static string MNU_SyncPodcastDelete {
            get {
                return ResourceManager.GetString("MNU_SyncPodcastDelete", resourceCulture);
            }
        }
        
        public static string MNU_SyncReset {
            get {
                return ResourceManager.GetString("MNU_SyncReset", resourceCulture);
            }
        }
        
        public static string MNU_SyncReset1 {
            get {
                return ResourceManager.GetString("MNU_SyncReset1", resourceCulture);
            }
        }
        
        public static string MNU_SyncRing {
            get {
                return ResourceManager.GetString("MNU_SyncRing", resourceCulture);
            }
        }
        
        public static string MNU_SyncRingPreservation {
            get {
                return ResourceManager.GetString("MNU_SyncRingPreservation", resourceCulture);
            }
        }
        
        public static string MNU_SyncSchedule {
            get {
                return ResourceManager.GetString("MNU_SyncSchedule", resourceCulture);
            }
        }
        
        public static string MNU_SyncSelectAlbumLIst {
            get {
                return ResourceManager.GetString("MNU_SyncSelectAlbumLIst", resourceCulture);
            }
        }
        
        public static string MNU_SyncSelectBooks {
            get {
                return ResourceManager.GetString("MNU_SyncSelectBooks", resourceCulture);
            }
        }
        
        public static string MNU_SyncSelectMusicPlayLIst {
            get {
                return ResourceManager.GetString("MNU_SyncSelectMusicPlayLIst", resourceCulture);
            }
        }
        
        public static string MNU_SyncSelectPodcast {
            get {
                return ResourceManager.GetString("MNU_SyncSelectPodcast", resourceCulture);
            }
        }
        
        public static string MNU_SyncSelectRing {
            get {
                return ResourceManager.GetString("MNU_SyncSelectRing", resourceCulture);
            }
        }
        
        public static string MNU_SyncStart {
            get {
                return ResourceManager.GetString("MNU_SyncStart", resourceCulture);
            }
        }
        
        public static string MNU_SyncTargetFolder {
            get {
                return ResourceManager.GetString("MNU_SyncTargetFolder", resourceCulture);
            }
        }
        
        public static string MNU_SyncToContacts {
            get {
                return ResourceManager.GetString("MNU_SyncToContacts", resourceCulture);
            }
        }
        
        public static string MNU_SyncTodoFolder {
            get {
                return ResourceManager.GetString("MNU_SyncTodoFolder", resourceCulture);
            }
        }
        
        public static string MNU_SyncTodoToOutlook {
            get {
                return ResourceManager.GetString("MNU_SyncTodoToOutlook", resourceCulture);
            }
        }
        
        public static string MNU_SyncVideo {
            get {
                return ResourceManager.GetString("MNU_SyncVideo", resourceCulture);
            }
        }
        
        public static string MNU_SyncVideoDelete {
            get {
                return ResourceManager.GetString("MNU_SyncVideoDelete", resourceCulture);
            }
        }
        
        public static string MNU_SyncVideoLibraryFolder {
            get {
                return ResourceManager.GetString("MNU_SyncVideoLibraryFolder", resourceCulture);
            }
        }
        
        public static string MNU_SystemCheck {
            get {
                return ResourceManager.GetString("MNU_SystemCheck", resourceCulture);
            }
        }
        
        public static string MNU_SystemCheckEndDate {
            get {
                return ResourceManager.GetString("MNU_SystemCheckEndDate", resourceCulture);
            }
        }
        
        public static string MNU_SystemCheckStartDate {
            get {
                return ResourceManager.GetString("MNU_SystemCheckStartDate", resourceCulture);
            }
        }
        
        public static string MNU_Tag {
            get {
                return ResourceManager.GetString("MNU_Tag", resourceCulture);
            }
        }
        
        public static string MNU_TagAddBtn {
            get {
                return ResourceManager.GetString("MNU_TagAddBtn", resourceCulture);
            }
        }
        
        public static string MNU_TagAdministrator {
            get {
                return ResourceManager.GetString("MNU_TagAdministrator", resourceCulture);
            }
        }
        
        public static string MNU_TagDeleteBtn {
            get {
                return ResourceManager.GetString("MNU_TagDeleteBtn", resourceCulture);
            }
        }
        
        public static string MNU_TagInput {
            get {
                return ResourceManager.GetString("MNU_TagInput", resourceCulture);
            }
        }
        
        public static string MNU_TagList {
            get {
                return ResourceManager.GetString("MNU_TagList", resourceCulture);
            }
        }
        
        public static string MNU_Task {
            get {
                return ResourceManager.GetString("MNU_Task", resourceCulture);
            }
        }
        
        public static string MNU_TaskCancel {
            get {
                return ResourceManager.GetString("MNU_TaskCancel", resourceCulture);
            }
        }
        
        public static string MNU_TasksAreInProgress {
            get {
                return ResourceManager.GetString("MNU_TasksAreInProgress", resourceCulture);
            }
        }
    }
}
