namespace CalleVex.Common.Resources {
    /// <summary>
    ///   Keys of the string table that the CD rip and CD burn widgets and the device browser read.
    /// </summary>
    public partial class Res {

        public static string CTM_MusicArtist {
            get {
                return ResourceManager.GetString("CTM_MusicArtist", resourceCulture);
            }
        }

        public static string CTM_Path {
            get {
                return ResourceManager.GetString("CTM_Path", resourceCulture);
            }
        }

        public static string CTM_Folder {
            get {
                return ResourceManager.GetString("CTM_Folder", resourceCulture);
            }
        }

        public static string PCW_ColumnSetting {
            get {
                return ResourceManager.GetString("PCW_ColumnSetting", resourceCulture);
            }
        }

        // Keys that the video editor's open dialogs read.
        public static string CTM_Media {
            get {
                return ResourceManager.GetString("CTM_Media", resourceCulture);
            }
        }

        public static string CTM_ImageFile {
            get {
                return ResourceManager.GetString("CTM_ImageFile", resourceCulture);
            }
        }

        // Keys that the calendar widget reads for its repeat choices.
        public static string SCH_Once {
            get {
                return ResourceManager.GetString("SCH_Once", resourceCulture);
            }
        }

        public static string SCH_EveryDayOfWeek {
            get {
                return ResourceManager.GetString("SCH_EveryDayOfWeek", resourceCulture);
            }
        }

        public static string SCH_EveryMonthDay {
            get {
                return ResourceManager.GetString("SCH_EveryMonthDay", resourceCulture);
            }
        }

        // Keys that the contents manager widget reads.
        public static string CTM_LibraryArtWork {
            get {
                return ResourceManager.GetString("CTM_LibraryArtWork", resourceCulture);
            }
        }

        public static string CTM_FileLocationSetting {
            get {
                return ResourceManager.GetString("CTM_FileLocationSetting", resourceCulture);
            }
        }

        public static string CTM_FileRenameCompleted {
            get {
                return ResourceManager.GetString("CTM_FileRenameCompleted", resourceCulture);
            }
        }

        public static string CTM_FileRenameWithID3 {
            get {
                return ResourceManager.GetString("CTM_FileRenameWithID3", resourceCulture);
            }
        }

        public static string CTM_FileRenameWithoutID3 {
            get {
                return ResourceManager.GetString("CTM_FileRenameWithoutID3", resourceCulture);
            }
        }

        public static string CTM_FollowerArtist {
            get {
                return ResourceManager.GetString("CTM_FollowerArtist", resourceCulture);
            }
        }

        public static string CTM_GB {
            get {
                return ResourceManager.GetString("CTM_GB", resourceCulture);
            }
        }

        public static string CTM_Genre {
            get {
                return ResourceManager.GetString("CTM_Genre", resourceCulture);
            }
        }

        public static string CTM_GenreColon {
            get {
                return ResourceManager.GetString("CTM_GenreColon", resourceCulture);
            }
        }

        public static string CTM_GenreImage {
            get {
                return ResourceManager.GetString("CTM_GenreImage", resourceCulture);
            }
        }

        public static string CTM_GenreView {
            get {
                return ResourceManager.GetString("CTM_GenreView", resourceCulture);
            }
        }

        public static string CTM_GetAlbumArt {
            get {
                return ResourceManager.GetString("CTM_GetAlbumArt", resourceCulture);
            }
        }

        public static string CTM_GetTrackInfo {
            get {
                return ResourceManager.GetString("CTM_GetTrackInfo", resourceCulture);
            }
        }

        public static string CTM_GettingAMGDB {
            get {
                return ResourceManager.GetString("CTM_GettingAMGDB", resourceCulture);
            }
        }

        public static string CTM_GoToAlbumList {
            get {
                return ResourceManager.GetString("CTM_GoToAlbumList", resourceCulture);
            }
        }

        public static string CTM_GoToArtistList {
            get {
                return ResourceManager.GetString("CTM_GoToArtistList", resourceCulture);
            }
        }

        public static string CTM_GoToGenreList {
            get {
                return ResourceManager.GetString("CTM_GoToGenreList", resourceCulture);
            }
        }

        public static string CTM_GoToPlayingMusic {
            get {
                return ResourceManager.GetString("CTM_GoToPlayingMusic", resourceCulture);
            }
        }

        public static string CTM_GreaterThan {
            get {
                return ResourceManager.GetString("CTM_GreaterThan", resourceCulture);
            }
        }

        public static string CTM_GroupDisbanded {
            get {
                return ResourceManager.GetString("CTM_GroupDisbanded", resourceCulture);
            }
        }

        public static string CTM_GroupFormed {
            get {
                return ResourceManager.GetString("CTM_GroupFormed", resourceCulture);
            }
        }

        public static string CTM_Grouping {
            get {
                return ResourceManager.GetString("CTM_Grouping", resourceCulture);
            }
        }

        public static string CTM_HighestRated {
            get {
                return ResourceManager.GetString("CTM_HighestRated", resourceCulture);
            }
        }

        public static string CTM_IncreaseVolume {
            get {
                return ResourceManager.GetString("CTM_IncreaseVolume", resourceCulture);
            }
        }

        public static string CTM_InfluenceArtist {
            get {
                return ResourceManager.GetString("CTM_InfluenceArtist", resourceCulture);
            }
        }

        public static string CTM_InsDel_Progress {
            get {
                return ResourceManager.GetString("CTM_InsDel_Progress", resourceCulture);
            }
        }

        public static string CTM_InsertLyrics {
            get {
                return ResourceManager.GetString("CTM_InsertLyrics", resourceCulture);
            }
        }

        public static string CTM_IsDeleting {
            get {
                return ResourceManager.GetString("CTM_IsDeleting", resourceCulture);
            }
        }

        public static string CTM_ItemCount {
            get {
                return ResourceManager.GetString("CTM_ItemCount", resourceCulture);
            }
        }

        public static string CTM_Items {
            get {
                return ResourceManager.GetString("CTM_Items", resourceCulture);
            }
        }

        public static string CTM_Label {
            get {
                return ResourceManager.GetString("CTM_Label", resourceCulture);
            }
        }

        public static string CTM_LessThan {
            get {
                return ResourceManager.GetString("CTM_LessThan", resourceCulture);
            }
        }

        public static string CTM_LibraryImageView {
            get {
                return ResourceManager.GetString("CTM_LibraryImageView", resourceCulture);
            }
        }

        public static string CTM_LibraryTextView {
            get {
                return ResourceManager.GetString("CTM_LibraryTextView", resourceCulture);
            }
        }

        public static string CTM_LyricsNotFound {
            get {
                return ResourceManager.GetString("CTM_LyricsNotFound", resourceCulture);
            }
        }

        public static string CTM_LyricsPosSet {
            get {
                return ResourceManager.GetString("CTM_LyricsPosSet", resourceCulture);
            }
        }

        public static string CTM_Lyrics_Stop {
            get {
                return ResourceManager.GetString("CTM_Lyrics_Stop", resourceCulture);
            }
        }

        public static string CTM_MB {
            get {
                return ResourceManager.GetString("CTM_MB", resourceCulture);
            }
        }

        public static string CTM_MSG_FileNotExistInSelectedFiles {
            get {
                return ResourceManager.GetString("CTM_MSG_FileNotExistInSelectedFiles", resourceCulture);
            }
        }

        public static string CTM_MainDescription {
            get {
                return ResourceManager.GetString("CTM_MainDescription", resourceCulture);
            }
        }

        public static string CTM_MakeUpdateFileList {
            get {
                return ResourceManager.GetString("CTM_MakeUpdateFileList", resourceCulture);
            }
        }

        public static string CTM_ManageLyrics {
            get {
                return ResourceManager.GetString("CTM_ManageLyrics", resourceCulture);
            }
        }

        public static string CTM_MarkLyricsFail {
            get {
                return ResourceManager.GetString("CTM_MarkLyricsFail", resourceCulture);
            }
        }

        public static string CTM_MarkLyricsSuccess {
            get {
                return ResourceManager.GetString("CTM_MarkLyricsSuccess", resourceCulture);
            }
        }

        public static string CTM_Members {
            get {
                return ResourceManager.GetString("CTM_Members", resourceCulture);
            }
        }

        public static string CTM_ModifyPlayListName {
            get {
                return ResourceManager.GetString("CTM_ModifyPlayListName", resourceCulture);
            }
        }

        public static string CTM_Mood {
            get {
                return ResourceManager.GetString("CTM_Mood", resourceCulture);
            }
        }

        public static string CTM_MostlyPlayed {
            get {
                return ResourceManager.GetString("CTM_MostlyPlayed", resourceCulture);
            }
        }

        public static string CTM_MovieAdd {
            get {
                return ResourceManager.GetString("CTM_MovieAdd", resourceCulture);
            }
        }

        public static string CTM_MusicInfoUpdate {
            get {
                return ResourceManager.GetString("CTM_MusicInfoUpdate", resourceCulture);
            }
        }

        public static string CTM_MusicInfoUpdateSetting {
            get {
                return ResourceManager.GetString("CTM_MusicInfoUpdateSetting", resourceCulture);
            }
        }

        public static string CTM_MusicUpdateCancelQ {
            get {
                return ResourceManager.GetString("CTM_MusicUpdateCancelQ", resourceCulture);
            }
        }

        public static string CTM_MusicUpdateCanceled {
            get {
                return ResourceManager.GetString("CTM_MusicUpdateCanceled", resourceCulture);
            }
        }

        public static string CTM_MyRingtones {
            get {
                return ResourceManager.GetString("CTM_MyRingtones", resourceCulture);
            }
        }

        public static string CTM_NewPlayList {
            get {
                return ResourceManager.GetString("CTM_NewPlayList", resourceCulture);
            }
        }

        public static string CTM_NewPlayListName {
            get {
                return ResourceManager.GetString("CTM_NewPlayListName", resourceCulture);
            }
        }

        public static string CTM_NewSmartPlayList {
            get {
                return ResourceManager.GetString("CTM_NewSmartPlayList", resourceCulture);
            }
        }

        public static string CTM_NewSmartPlayListName {
            get {
                return ResourceManager.GetString("CTM_NewSmartPlayListName", resourceCulture);
            }
        }

        public static string CTM_News {
            get {
                return ResourceManager.GetString("CTM_News", resourceCulture);
            }
        }

        public static string CTM_NextMusic {
            get {
                return ResourceManager.GetString("CTM_NextMusic", resourceCulture);
            }
        }

        public static string CTM_No {
            get {
                return ResourceManager.GetString("CTM_No", resourceCulture);
            }
        }

        public static string CTM_NoLyrics {
            get {
                return ResourceManager.GetString("CTM_NoLyrics", resourceCulture);
            }
        }

        public static string CTM_NoMusicInfo {
            get {
                return ResourceManager.GetString("CTM_NoMusicInfo", resourceCulture);
            }
        }

        public static string CTM_NoMusicInformation {
            get {
                return ResourceManager.GetString("CTM_NoMusicInformation", resourceCulture);
            }
        }

        public static string CTM_NoName {
            get {
                return ResourceManager.GetString("CTM_NoName", resourceCulture);
            }
        }

        public static string CTM_NoRepeat {
            get {
                return ResourceManager.GetString("CTM_NoRepeat", resourceCulture);
            }
        }

        public static string CTM_Normalization {
            get {
                return ResourceManager.GetString("CTM_Normalization", resourceCulture);
            }
        }

        public static string CTM_NotApplySearchResult {
            get {
                return ResourceManager.GetString("CTM_NotApplySearchResult", resourceCulture);
            }
        }

        public static string CTM_NotContain {
            get {
                return ResourceManager.GetString("CTM_NotContain", resourceCulture);
            }
        }

        public static string CTM_NotEqual {
            get {
                return ResourceManager.GetString("CTM_NotEqual", resourceCulture);
            }
        }

        public static string CTM_NotExistFile {
            get {
                return ResourceManager.GetString("CTM_NotExistFile", resourceCulture);
            }
        }

        public static string CTM_OpenEditorReadOnlyFile {
            get {
                return ResourceManager.GetString("CTM_OpenEditorReadOnlyFile", resourceCulture);
            }
        }

        public static string CTM_OpenFilePath {
            get {
                return ResourceManager.GetString("CTM_OpenFilePath", resourceCulture);
            }
        }

        public static string CTM_OrderByAlbum {
            get {
                return ResourceManager.GetString("CTM_OrderByAlbum", resourceCulture);
            }
        }

        public static string CTM_OrderByArtist {
            get {
                return ResourceManager.GetString("CTM_OrderByArtist", resourceCulture);
            }
        }

        public static string CTM_OrderByMusic {
            get {
                return ResourceManager.GetString("CTM_OrderByMusic", resourceCulture);
            }
        }

        public static string CTM_PhotoModify {
            get {
                return ResourceManager.GetString("CTM_PhotoModify", resourceCulture);
            }
        }

        public static string CTM_PhotoNotSupportedResolution {
            get {
                return ResourceManager.GetString("CTM_PhotoNotSupportedResolution", resourceCulture);
            }
        }

        public static string CTM_PhotoSlide {
            get {
                return ResourceManager.GetString("CTM_PhotoSlide", resourceCulture);
            }
        }
    }
}
