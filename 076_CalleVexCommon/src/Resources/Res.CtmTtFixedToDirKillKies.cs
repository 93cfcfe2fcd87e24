namespace CalleVex.Common.Resources {
    public partial class Res {

        public static string CTM_TT_FixedMusicAlbum1 {
            get {
                return ResourceManager.GetString("CTM_TT_FixedMusicAlbum1", resourceCulture);
            }
        }
        
        public static string CTM_TT_FixedMusicAlbum2 {
            get {
                return ResourceManager.GetString("CTM_TT_FixedMusicAlbum2", resourceCulture);
            }
        }
        
        public static string CTM_TT_ImportMusic1 {
            get {
                return ResourceManager.GetString("CTM_TT_ImportMusic1", resourceCulture);
            }
        }
        
        public static string CTM_TT_ImportMusic2 {
            get {
                return ResourceManager.GetString("CTM_TT_ImportMusic2", resourceCulture);
            }
        }
        
        public static string CTM_TT_LastestAddedAlbum1 {
            get {
                return ResourceManager.GetString("CTM_TT_LastestAddedAlbum1", resourceCulture);
            }
        }
        
        public static string CTM_TT_LastestAddedAlbum2 {
            get {
                return ResourceManager.GetString("CTM_TT_LastestAddedAlbum2", resourceCulture);
            }
        }
        
        public static string CTM_TT_LastestAddedAlbum3 {
            get {
                return ResourceManager.GetString("CTM_TT_LastestAddedAlbum3", resourceCulture);
            }
        }

        public static string CTM_TT_LastestFixedPhotoPlayList1 {
            get {
                return ResourceManager.GetString("CTM_TT_LastestFixedPhotoPlayList1", resourceCulture);
            }
        }
        
        public static string CTM_TT_LastestFixedPhotoPlayList2 {
            get {
                return ResourceManager.GetString("CTM_TT_LastestFixedPhotoPlayList2", resourceCulture);
            }
        }

        public static string CTM_TT_LastestPhotoPlayList1 {
            get {
                return ResourceManager.GetString("CTM_TT_LastestPhotoPlayList1", resourceCulture);
            }
        }
        
        public static string CTM_TT_LastestPhotoPlayList2 {
            get {
                return ResourceManager.GetString("CTM_TT_LastestPhotoPlayList2", resourceCulture);
            }
        }
        
        public static string CTM_TT_MediaTypeAllMusic {
            get {
                return ResourceManager.GetString("CTM_TT_MediaTypeAllMusic", resourceCulture);
            }
        }
        
        public static string CTM_TT_MediaTypeAllPhoto {
            get {
                return ResourceManager.GetString("CTM_TT_MediaTypeAllPhoto", resourceCulture);
            }
        }
        
        public static string CTM_TT_MediaTypeAllVideo {
            get {
                return ResourceManager.GetString("CTM_TT_MediaTypeAllVideo", resourceCulture);
            }
        }
        
        public static string CTM_TT_MusicManager1 {
            get {
                return ResourceManager.GetString("CTM_TT_MusicManager1", resourceCulture);
            }
        }
        
        public static string CTM_TT_MusicManager2 {
            get {
                return ResourceManager.GetString("CTM_TT_MusicManager2", resourceCulture);
            }
        }
        
        public static string CTM_TT_NextPlayList1 {
            get {
                return ResourceManager.GetString("CTM_TT_NextPlayList1", resourceCulture);
            }
        }
        
        public static string CTM_TT_NextPlayList2 {
            get {
                return ResourceManager.GetString("CTM_TT_NextPlayList2", resourceCulture);
            }
        }
        
        public static string CTM_TT_PhotoManager2 {
            get {
                return ResourceManager.GetString("CTM_TT_PhotoManager2", resourceCulture);
            }
        }
        
        public static string CTM_TT_photoSlideShow {
            get {
                return ResourceManager.GetString("CTM_TT_photoSlideShow", resourceCulture);
            }
        }
        
        public static string CTM_TT_photoSlideShowDescription {
            get {
                return ResourceManager.GetString("CTM_TT_photoSlideShowDescription", resourceCulture);
            }
        }
        
        public static string CTM_TT_PlayListType1 {
            get {
                return ResourceManager.GetString("CTM_TT_PlayListType1", resourceCulture);
            }
        }
        
        public static string CTM_TT_PlayListType2 {
            get {
                return ResourceManager.GetString("CTM_TT_PlayListType2", resourceCulture);
            }
        }
        
        public static string CTM_TT_PlayListType3 {
            get {
                return ResourceManager.GetString("CTM_TT_PlayListType3", resourceCulture);
            }
        }
        
        public static string CTM_TT_PlayListViewType1 {
            get {
                return ResourceManager.GetString("CTM_TT_PlayListViewType1", resourceCulture);
            }
        }
        
        public static string CTM_TT_PlayListViewType2 {
            get {
                return ResourceManager.GetString("CTM_TT_PlayListViewType2", resourceCulture);
            }
        }
        
        public static string CTM_TT_PlayListViewType3 {
            get {
                return ResourceManager.GetString("CTM_TT_PlayListViewType3", resourceCulture);
            }
        }
        
        public static string CTM_TT_PlayListViewTypeVideo1 {
            get {
                return ResourceManager.GetString("CTM_TT_PlayListViewTypeVideo1", resourceCulture);
            }
        }
        
        public static string CTM_TT_PlayListViewTypeVideo2 {
            get {
                return ResourceManager.GetString("CTM_TT_PlayListViewTypeVideo2", resourceCulture);
            }
        }
        
        public static string CTM_TT_PlayListViewTypeVideo3 {
            get {
                return ResourceManager.GetString("CTM_TT_PlayListViewTypeVideo3", resourceCulture);
            }
        }
        
        public static string CTM_TT_PrePlayList1 {
            get {
                return ResourceManager.GetString("CTM_TT_PrePlayList1", resourceCulture);
            }
        }
        
        public static string CTM_TT_PrePlayList2 {
            get {
                return ResourceManager.GetString("CTM_TT_PrePlayList2", resourceCulture);
            }
        }
        
        public static string CTM_TT_PrintPhoto1 {
            get {
                return ResourceManager.GetString("CTM_TT_PrintPhoto1", resourceCulture);
            }
        }
        
        public static string CTM_TT_PrintPhoto2 {
            get {
                return ResourceManager.GetString("CTM_TT_PrintPhoto2", resourceCulture);
            }
        }
        
        public static string CTM_TT_PrintPhoto3 {
            get {
                return ResourceManager.GetString("CTM_TT_PrintPhoto3", resourceCulture);
            }
        }
        
        public static string CTM_TT_RecentlyAddedVideo1 {
            get {
                return ResourceManager.GetString("CTM_TT_RecentlyAddedVideo1", resourceCulture);
            }
        }
        
        public static string CTM_TT_RecentlyAddedVideo2 {
            get {
                return ResourceManager.GetString("CTM_TT_RecentlyAddedVideo2", resourceCulture);
            }
        }
        
        public static string CTM_TT_RecentlyModifiedVideo1 {
            get {
                return ResourceManager.GetString("CTM_TT_RecentlyModifiedVideo1", resourceCulture);
            }
        }
        
        public static string CTM_TT_RecentlyModifiedVideo2 {
            get {
                return ResourceManager.GetString("CTM_TT_RecentlyModifiedVideo2", resourceCulture);
            }
        }
        
        public static string CTM_TT_RevertOriginalPhoto1 {
            get {
                return ResourceManager.GetString("CTM_TT_RevertOriginalPhoto1", resourceCulture);
            }
        }
        
        public static string CTM_TT_RevertOriginalPhoto2 {
            get {
                return ResourceManager.GetString("CTM_TT_RevertOriginalPhoto2", resourceCulture);
            }
        }
        
        public static string CTM_TT_RotateClockwise1 {
            get {
                return ResourceManager.GetString("CTM_TT_RotateClockwise1", resourceCulture);
            }
        }
        
        public static string CTM_TT_RotateClockwise2 {
            get {
                return ResourceManager.GetString("CTM_TT_RotateClockwise2", resourceCulture);
            }
        }
        
        public static string CTM_TT_RotateCounterClockwise1 {
            get {
                return ResourceManager.GetString("CTM_TT_RotateCounterClockwise1", resourceCulture);
            }
        }
        
        public static string CTM_TT_RotateCounterClockwise2 {
            get {
                return ResourceManager.GetString("CTM_TT_RotateCounterClockwise2", resourceCulture);
            }
        }
        
        public static string CTM_TT_SearchMovie1 {
            get {
                return ResourceManager.GetString("CTM_TT_SearchMovie1", resourceCulture);
            }
        }
        
        public static string CTM_TT_SearchMovie2 {
            get {
                return ResourceManager.GetString("CTM_TT_SearchMovie2", resourceCulture);
            }
        }
        
        public static string CTM_TT_SearchMusic1 {
            get {
                return ResourceManager.GetString("CTM_TT_SearchMusic1", resourceCulture);
            }
        }
        
        public static string CTM_TT_SearchMusic2 {
            get {
                return ResourceManager.GetString("CTM_TT_SearchMusic2", resourceCulture);
            }
        }
        
        public static string CTM_TT_SearchPhoto1 {
            get {
                return ResourceManager.GetString("CTM_TT_SearchPhoto1", resourceCulture);
            }
        }
        
        public static string CTM_TT_SearchPhoto2 {
            get {
                return ResourceManager.GetString("CTM_TT_SearchPhoto2", resourceCulture);
            }
        }
        
        public static string CTM_TT_SeeAllMusic1 {
            get {
                return ResourceManager.GetString("CTM_TT_SeeAllMusic1", resourceCulture);
            }
        }
        
        public static string CTM_TT_SeeAllMusic2 {
            get {
                return ResourceManager.GetString("CTM_TT_SeeAllMusic2", resourceCulture);
            }
        }
        
        public static string CTM_TT_SeeAllPhoto1 {
            get {
                return ResourceManager.GetString("CTM_TT_SeeAllPhoto1", resourceCulture);
            }
        }
        
        public static string CTM_TT_SeeAllPhoto2 {
            get {
                return ResourceManager.GetString("CTM_TT_SeeAllPhoto2", resourceCulture);
            }
        }
        
        public static string CTM_TT_SeeAllPlayList2 {
            get {
                return ResourceManager.GetString("CTM_TT_SeeAllPlayList2", resourceCulture);
            }
        }
        
        public static string CTM_TT_SendPhotoToDevice2 {
            get {
                return ResourceManager.GetString("CTM_TT_SendPhotoToDevice2", resourceCulture);
            }
        }
        
        public static string CTM_TT_SendToWeb1 {
            get {
                return ResourceManager.GetString("CTM_TT_SendToWeb1", resourceCulture);
            }
        }
        
        public static string CTM_TT_SendToWeb2 {
            get {
                return ResourceManager.GetString("CTM_TT_SendToWeb2", resourceCulture);
            }
        }
        
        public static string CTM_TT_SendToWeb3 {
            get {
                return ResourceManager.GetString("CTM_TT_SendToWeb3", resourceCulture);
            }
        }
        
        public static string CTM_TT_SlideShow1 {
            get {
                return ResourceManager.GetString("CTM_TT_SlideShow1", resourceCulture);
            }
        }
        
        public static string CTM_TT_SlideShow2 {
            get {
                return ResourceManager.GetString("CTM_TT_SlideShow2", resourceCulture);
            }
        }
        
        public static string CTM_TT_ToWebPhoto2 {
            get {
                return ResourceManager.GetString("CTM_TT_ToWebPhoto2", resourceCulture);
            }
        }
        
        public static string CTM_TT_ToWebPhoto3 {
            get {
                return ResourceManager.GetString("CTM_TT_ToWebPhoto3", resourceCulture);
            }
        }
        
        public static string CTM_TT_VideoManager2 {
            get {
                return ResourceManager.GetString("CTM_TT_VideoManager2", resourceCulture);
            }
        }
        
        public static string CTM_TT_ViewAllVideo1 {
            get {
                return ResourceManager.GetString("CTM_TT_ViewAllVideo1", resourceCulture);
            }
        }
        
        public static string CTM_TT_ViewAllVideo2 {
            get {
                return ResourceManager.GetString("CTM_TT_ViewAllVideo2", resourceCulture);
            }
        }
        
        public static string CTM_TT_ViewCheckedFile3 {
            get {
                return ResourceManager.GetString("CTM_TT_ViewCheckedFile3", resourceCulture);
            }
        }
        
        public static string CTM_TT_ViewPlayListPopup1 {
            get {
                return ResourceManager.GetString("CTM_TT_ViewPlayListPopup1", resourceCulture);
            }
        }
        
        public static string CTM_TT_ViewPlayListPopup2 {
            get {
                return ResourceManager.GetString("CTM_TT_ViewPlayListPopup2", resourceCulture);
            }
        }
        
        public static string CTM_Type {
            get {
                return ResourceManager.GetString("CTM_Type", resourceCulture);
            }
        }
        
        public static string CTM_TypeColon {
            get {
                return ResourceManager.GetString("CTM_TypeColon", resourceCulture);
            }
        }
        
        public static string CTM_TypeColonEx {
            get {
                return ResourceManager.GetString("CTM_TypeColonEx", resourceCulture);
            }
        }
        
        public static string CTM_UncheckCheckedItem {
            get {
                return ResourceManager.GetString("CTM_UncheckCheckedItem", resourceCulture);
            }
        }
        
        public static string CTM_UndoImage {
            get {
                return ResourceManager.GetString("CTM_UndoImage", resourceCulture);
            }
        }
        
        public static string CTM_Ungroup {
            get {
                return ResourceManager.GetString("CTM_Ungroup", resourceCulture);
            }
        }
        
        public static string CTM_UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("CTM_UNKNOWN_ERROR", resourceCulture);
            }
        }
        
        public static string CTM_UntitledFormat {
            get {
                return ResourceManager.GetString("CTM_UntitledFormat", resourceCulture);
            }
        }
        
        public static string CTM_Up {
            get {
                return ResourceManager.GetString("CTM_Up", resourceCulture);
            }
        }
        
        public static string CTM_UpdateCount {
            get {
                return ResourceManager.GetString("CTM_UpdateCount", resourceCulture);
            }
        }
        
        public static string CTM_UpdateInfo_AddedMusic {
            get {
                return ResourceManager.GetString("CTM_UpdateInfo_AddedMusic", resourceCulture);
            }
        }
        
        public static string CTM_UpdateModifiedFileInfo {
            get {
                return ResourceManager.GetString("CTM_UpdateModifiedFileInfo", resourceCulture);
            }
        }
        
        public static string CTM_UpdateNSave {
            get {
                return ResourceManager.GetString("CTM_UpdateNSave", resourceCulture);
            }
        }
        
        public static string CTM_UpdateOnly {
            get {
                return ResourceManager.GetString("CTM_UpdateOnly", resourceCulture);
            }
        }
        
        public static string CTM_UpdateQ {
            get {
                return ResourceManager.GetString("CTM_UpdateQ", resourceCulture);
            }
        }
        
        public static string CTM_UpdateRegisteredMusic {
            get {
                return ResourceManager.GetString("CTM_UpdateRegisteredMusic", resourceCulture);
            }
        }
        
        public static string CTM_UpdateRegisteredMusicMsg {
            get {
                return ResourceManager.GetString("CTM_UpdateRegisteredMusicMsg", resourceCulture);
            }
        }
        
        public static string CTM_UpdateSearchResult {
            get {
                return ResourceManager.GetString("CTM_UpdateSearchResult", resourceCulture);
            }
        }
        
        public static string CTM_UpdateToFileInfoMsg {
            get {
                return ResourceManager.GetString("CTM_UpdateToFileInfoMsg", resourceCulture);
            }
        }
        
        public static string CTM_UpdateToFileInfoReceivedMusicMsg {
            get {
                return ResourceManager.GetString("CTM_UpdateToFileInfoReceivedMusicMsg", resourceCulture);
            }
        }
        
        public static string CTM_UpdatingChecking {
            get {
                return ResourceManager.GetString("CTM_UpdatingChecking", resourceCulture);
            }
        }
        
        public static string CTM_UpToDateRegisteredMusic {
            get {
                return ResourceManager.GetString("CTM_UpToDateRegisteredMusic", resourceCulture);
            }
        }
        
        public static string CTM_UserPlayList {
            get {
                return ResourceManager.GetString("CTM_UserPlayList", resourceCulture);
            }
        }
        
        public static string CTM_UserRating {
            get {
                return ResourceManager.GetString("CTM_UserRating", resourceCulture);
            }
        }
        
        public static string CTM_Video_Bitrate {
            get {
                return ResourceManager.GetString("CTM_Video_Bitrate", resourceCulture);
            }
        }
        
        public static string CTM_VideoCodec {
            get {
                return ResourceManager.GetString("CTM_VideoCodec", resourceCulture);
            }
        }
        
        public static string CTM_VideoRegisteringGuide {
            get {
                return ResourceManager.GetString("CTM_VideoRegisteringGuide", resourceCulture);
            }
        }
        
        public static string CTM_VideoRegisteringGuide1 {
            get {
                return ResourceManager.GetString("CTM_VideoRegisteringGuide1", resourceCulture);
            }
        }
        
        public static string CTM_ViewAlbum {
            get {
                return ResourceManager.GetString("CTM_ViewAlbum", resourceCulture);
            }
        }
        
        public static string CTM_ViewCount {
            get {
                return ResourceManager.GetString("CTM_ViewCount", resourceCulture);
            }
        }
        
        public static string CTM_ViewDevices {
            get {
                return ResourceManager.GetString("CTM_ViewDevices", resourceCulture);
            }
        }
        
        public static string CTM_ViewLyrics {
            get {
                return ResourceManager.GetString("CTM_ViewLyrics", resourceCulture);
            }
        }
        
        public static string CTM_ViewLyricsFail {
            get {
                return ResourceManager.GetString("CTM_ViewLyricsFail", resourceCulture);
            }
        }
        
        public static string CTM_ViewPhoto {
            get {
                return ResourceManager.GetString("CTM_ViewPhoto", resourceCulture);
            }
        }
        
        public static string CTM_ViewPlayList {
            get {
                return ResourceManager.GetString("CTM_ViewPlayList", resourceCulture);
            }
        }
        
        public static string CTM_ViewSyncLyrics {
            get {
                return ResourceManager.GetString("CTM_ViewSyncLyrics", resourceCulture);
            }
        }
        
        public static string CTM_ViewTypePlayList {
            get {
                return ResourceManager.GetString("CTM_ViewTypePlayList", resourceCulture);
            }
        }
        
        public static string CTM_ViewTypeText {
            get {
                return ResourceManager.GetString("CTM_ViewTypeText", resourceCulture);
            }
        }
        
        public static string CTM_WannaDeleteAllList {
            get {
                return ResourceManager.GetString("CTM_WannaDeleteAllList", resourceCulture);
            }
        }
        
        public static string CTM_WannaDeletePlayList {
            get {
                return ResourceManager.GetString("CTM_WannaDeletePlayList", resourceCulture);
            }
        }
        
        public static string CTM_Warn_CantSetMusicInfo {
            get {
                return ResourceManager.GetString("CTM_Warn_CantSetMusicInfo", resourceCulture);
            }
        }
        
        public static string CTM_Warn_CantSetMusicInfoDRM {
            get {
                return ResourceManager.GetString("CTM_Warn_CantSetMusicInfoDRM", resourceCulture);
            }
        }
        
        public static string CTM_Warn_InputNum {
            get {
                return ResourceManager.GetString("CTM_Warn_InputNum", resourceCulture);
            }
        }
        
        public static string CTM_Warn_InputNumRange {
            get {
                return ResourceManager.GetString("CTM_Warn_InputNumRange", resourceCulture);
            }
        }
        
        public static string CTM_Warn_WrongImageFormat {
            get {
                return ResourceManager.GetString("CTM_Warn_WrongImageFormat", resourceCulture);
            }
        }
        
        public static string CTM_Warning_DeletedFile {
            get {
                return ResourceManager.GetString("CTM_Warning_DeletedFile", resourceCulture);
            }
        }

        public static string CTM_Warning_DRMLimited {
            get {
                return ResourceManager.GetString("CTM_Warning_DRMLimited", resourceCulture);
            }
        }
        
        public static string CTM_WhiteBalance {
            get {
                return ResourceManager.GetString("CTM_WhiteBalance", resourceCulture);
            }
        }
        
        public static string CTM_Year {
            get {
                return ResourceManager.GetString("CTM_Year", resourceCulture);
            }
        }
        
        public static string CTM_YeppP3 {
            get {
                return ResourceManager.GetString("CTM_YeppP3", resourceCulture);
            }
        }
        
        public static string CVT_Bitrate {
            get {
                return ResourceManager.GetString("CVT_Bitrate", resourceCulture);
            }
        }
        
        public static string CVT_Cancel {
            get {
                return ResourceManager.GetString("CVT_Cancel", resourceCulture);
            }
        }
        
        public static string CVT_Change {
            get {
                return ResourceManager.GetString("CVT_Change", resourceCulture);
            }
        }
        
        public static string CVT_ConvertType {
            get {
                return ResourceManager.GetString("CVT_ConvertType", resourceCulture);
            }
        }
        
        public static string CVT_FPS {
            get {
                return ResourceManager.GetString("CVT_FPS", resourceCulture);
            }
        }
        
        public static string CVT_FrameSetting {
            get {
                return ResourceManager.GetString("CVT_FrameSetting", resourceCulture);
            }
        }
        
        public static string CVT_QualitySetting {
            get {
                return ResourceManager.GetString("CVT_QualitySetting", resourceCulture);
            }
        }
        
        public static string CVT_Run {
            get {
                return ResourceManager.GetString("CVT_Run", resourceCulture);
            }
        }
        
        public static string CVT_SavePath {
            get {
                return ResourceManager.GetString("CVT_SavePath", resourceCulture);
            }
        }
        
        public static string CVT_ScreenSize {
            get {
                return ResourceManager.GetString("CVT_ScreenSize", resourceCulture);
            }
        }
        
        public static string CVT_setDefaultSavePath {
            get {
                return ResourceManager.GetString("CVT_setDefaultSavePath", resourceCulture);
            }
        }
        
        public static string DBR_ASK_UPLOAD {
            get {
                return ResourceManager.GetString("DBR_ASK_UPLOAD", resourceCulture);
            }
        }
        
        public static string DBR_Connection {
            get {
                return ResourceManager.GetString("DBR_Connection", resourceCulture);
            }
        }
        
        public static string DBR_CONVERTING {
            get {
                return ResourceManager.GetString("DBR_CONVERTING", resourceCulture);
            }
        }
        
        public static string DBR_CreationTime {
            get {
                return ResourceManager.GetString("DBR_CreationTime", resourceCulture);
            }
        }
        
        public static string DBR_Device {
            get {
                return ResourceManager.GetString("DBR_Device", resourceCulture);
            }
        }
        
        public static string DBR_DeviceInfo {
            get {
                return ResourceManager.GetString("DBR_DeviceInfo", resourceCulture);
            }
        }
        
        public static string DBR_do_you_want_to_disconnect {
            get {
                return ResourceManager.GetString("DBR_do_you_want_to_disconnect", resourceCulture);
            }
        }
        
        public static string DBR_DriveInfo {
            get {
                return ResourceManager.GetString("DBR_DriveInfo", resourceCulture);
            }
        }
        
        public static string DBR_ERR_Connect_Mode {
            get {
                return ResourceManager.GetString("DBR_ERR_Connect_Mode", resourceCulture);
            }
        }
        
        public static string DBR_ERR_DOWNLOAD_PATH {
            get {
                return ResourceManager.GetString("DBR_ERR_DOWNLOAD_PATH", resourceCulture);
            }
        }
        
        public static string DBR_ERR_PC_STUDIO {
            get {
                return ResourceManager.GetString("DBR_ERR_PC_STUDIO", resourceCulture);
            }
        }
        
        public static string DBR_ERR_UPLOAD {
            get {
                return ResourceManager.GetString("DBR_ERR_UPLOAD", resourceCulture);
            }
        }
        
        public static string DBR_ItemsInfo {
            get {
                return ResourceManager.GetString("DBR_ItemsInfo", resourceCulture);
            }
        }
        
        public static string DBR_LastAccessTime {
            get {
                return ResourceManager.GetString("DBR_LastAccessTime", resourceCulture);
            }
        }
        
        public static string DBR_ModifiedTime {
            get {
                return ResourceManager.GetString("DBR_ModifiedTime", resourceCulture);
            }
        }
        
        public static string DBR_Name {
            get {
                return ResourceManager.GetString("DBR_Name", resourceCulture);
            }
        }
        
        public static string DBR_NOT_SUPPORT_FOLDER {
            get {
                return ResourceManager.GetString("DBR_NOT_SUPPORT_FOLDER", resourceCulture);
            }
        }
        
        public static string DBR_PropertiesTitle {
            get {
                return ResourceManager.GetString("DBR_PropertiesTitle", resourceCulture);
            }
        }
        
        public static string DBR_Protected_contents {
            get {
                return ResourceManager.GetString("DBR_Protected_contents", resourceCulture);
            }
        }
        
        public static string DBR_SelectedItemsInfo {
            get {
                return ResourceManager.GetString("DBR_SelectedItemsInfo", resourceCulture);
            }
        }
        
        public static string DBR_Size {
            get {
                return ResourceManager.GetString("DBR_Size", resourceCulture);
            }
        }
        
        public static string DBR_Tip_Backward {
            get {
                return ResourceManager.GetString("DBR_Tip_Backward", resourceCulture);
            }
        }
        
        public static string DBR_Tip_FolderView {
            get {
                return ResourceManager.GetString("DBR_Tip_FolderView", resourceCulture);
            }
        }
        
        public static string DBR_Tip_Forward {
            get {
                return ResourceManager.GetString("DBR_Tip_Forward", resourceCulture);
            }
        }
        
        public static string DBR_Tip_ListView {
            get {
                return ResourceManager.GetString("DBR_Tip_ListView", resourceCulture);
            }
        }
        
        public static string DBR_Tip_View {
            get {
                return ResourceManager.GetString("DBR_Tip_View", resourceCulture);
            }
        }
        
        public static string DBR_Title {
            get {
                return ResourceManager.GetString("DBR_Title", resourceCulture);
            }
        }
        
        public static string DBR_TITLE_CARD {
            get {
                return ResourceManager.GetString("DBR_TITLE_CARD", resourceCulture);
            }
        }
        
        public static string DBR_TITLE_PHONE {
            get {
                return ResourceManager.GetString("DBR_TITLE_PHONE", resourceCulture);
            }
        }
        
        public static string DBW_NotSupport_Browsing {
            get {
                return ResourceManager.GetString("DBW_NotSupport_Browsing", resourceCulture);
            }
        }
        
        public static string DCW_MainTitle {
            get {
                return ResourceManager.GetString("DCW_MainTitle", resourceCulture);
            }
        }
        
        public static string DER_Close {
            get {
                return ResourceManager.GetString("DER_Close", resourceCulture);
            }
        }
        
        public static string DER_DownloadActvieSync {
            get {
                return ResourceManager.GetString("DER_DownloadActvieSync", resourceCulture);
            }
        }
        
        public static string DER_DownloadTitle {
            get {
                return ResourceManager.GetString("DER_DownloadTitle", resourceCulture);
            }
        }
        
        public static string DER_DownloadWMDC {
            get {
                return ResourceManager.GetString("DER_DownloadWMDC", resourceCulture);
            }
        }
        
        public static string DER_DriverInstallProgress {
            get {
                return ResourceManager.GetString("DER_DriverInstallProgress", resourceCulture);
            }
        }
        
        public static string DER_DriverInstallReady {
            get {
                return ResourceManager.GetString("DER_DriverInstallReady", resourceCulture);
            }
        }
        
        public static string DER_DriverInstallRequireMsg {
            get {
                return ResourceManager.GetString("DER_DriverInstallRequireMsg", resourceCulture);
            }
        }
        
        public static string DER_ErrorWinMobile {
            get {
                return ResourceManager.GetString("DER_ErrorWinMobile", resourceCulture);
            }
        }
        
        public static string DER_Ignore {
            get {
                return ResourceManager.GetString("DER_Ignore", resourceCulture);
            }
        }
        
        public static string DER_Install_Complete {
            get {
                return ResourceManager.GetString("DER_Install_Complete", resourceCulture);
            }
        }
        
        public static string DER_Install_Description_1 {
            get {
                return ResourceManager.GetString("DER_Install_Description_1", resourceCulture);
            }
        }
        
        public static string DER_Install_Description_2 {
            get {
                return ResourceManager.GetString("DER_Install_Description_2", resourceCulture);
            }
        }
        
        public static string DER_Install_Description_3 {
            get {
                return ResourceManager.GetString("DER_Install_Description_3", resourceCulture);
            }
        }
        
        public static string DER_Install_Description_4 {
            get {
                return ResourceManager.GetString("DER_Install_Description_4", resourceCulture);
            }
        }
        
        public static string DER_MSG_Complete {
            get {
                return ResourceManager.GetString("DER_MSG_Complete", resourceCulture);
            }
        }
        
        public static string DER_MSG_Recovery {
            get {
                return ResourceManager.GetString("DER_MSG_Recovery", resourceCulture);
            }
        }
        
        public static string DER_MSG_text1 {
            get {
                return ResourceManager.GetString("DER_MSG_text1", resourceCulture);
            }
        }
        
        public static string DER_Recovery {
            get {
                return ResourceManager.GetString("DER_Recovery", resourceCulture);
            }
        }
        
        public static string DIC_NotSupport_Browser {
            get {
                return ResourceManager.GetString("DIC_NotSupport_Browser", resourceCulture);
            }
        }
        
        public static string DIC_Security_Des1 {
            get {
                return ResourceManager.GetString("DIC_Security_Des1", resourceCulture);
            }
        }
        
        public static string DIC_Security_Des2 {
            get {
                return ResourceManager.GetString("DIC_Security_Des2", resourceCulture);
            }
        }
        
        public static string DIC_Security_Des3 {
            get {
                return ResourceManager.GetString("DIC_Security_Des3", resourceCulture);
            }
        }
        
        public static string DIC_Security_Error1 {
            get {
                return ResourceManager.GetString("DIC_Security_Error1", resourceCulture);
            }
        }
        
        public static string DIC_Security_Error2 {
            get {
                return ResourceManager.GetString("DIC_Security_Error2", resourceCulture);
            }
        }
        
        public static string DIC_Security_Error3 {
            get {
                return ResourceManager.GetString("DIC_Security_Error3", resourceCulture);
            }
        }
        
        public static string DIC_Security_InputPass {
            get {
                return ResourceManager.GetString("DIC_Security_InputPass", resourceCulture);
            }
        }
        
        public static string DIC_Transfer_Result_Bell {
            get {
                return ResourceManager.GetString("DIC_Transfer_Result_Bell", resourceCulture);
            }
        }
        
        public static string DIC_Transfer_Result_Cancel {
            get {
                return ResourceManager.GetString("DIC_Transfer_Result_Cancel", resourceCulture);
            }
        }
        
        public static string DIC_Transfer_Result_Complete1 {
            get {
                return ResourceManager.GetString("DIC_Transfer_Result_Complete1", resourceCulture);
            }
        }
        
        public static string DIC_Transfer_Result_Complete2 {
            get {
                return ResourceManager.GetString("DIC_Transfer_Result_Complete2", resourceCulture);
            }
        }
        
        public static string DIC_Transfer_Result_Des1 {
            get {
                return ResourceManager.GetString("DIC_Transfer_Result_Des1", resourceCulture);
            }
        }
        
        public static string DIC_Transfer_Result_Des2 {
            get {
                return ResourceManager.GetString("DIC_Transfer_Result_Des2", resourceCulture);
            }
        }
        
        public static string DIC_Transfer_Result_Des3 {
            get {
                return ResourceManager.GetString("DIC_Transfer_Result_Des3", resourceCulture);
            }
        }
        
        public static string DIC_Transfer_Result_ETC {
            get {
                return ResourceManager.GetString("DIC_Transfer_Result_ETC", resourceCulture);
            }
        }
        
        public static string DIC_Transfer_Result_Music {
            get {
                return ResourceManager.GetString("DIC_Transfer_Result_Music", resourceCulture);
            }
        }
        
        public static string DIC_Transfer_Result_Photo {
            get {
                return ResourceManager.GetString("DIC_Transfer_Result_Photo", resourceCulture);
            }
        }
        
        public static string DIC_Transfer_Result_Video {
            get {
                return ResourceManager.GetString("DIC_Transfer_Result_Video", resourceCulture);
            }
        }
        
        public static string DIC_Transfer_RingToInternal {
            get {
                return ResourceManager.GetString("DIC_Transfer_RingToInternal", resourceCulture);
            }
        }
        
        public static string DIR_ActiveSync_Download {
            get {
                return ResourceManager.GetString("DIR_ActiveSync_Download", resourceCulture);
            }
        }
        
        public static string DIR_Kill_kies {
            get {
                return ResourceManager.GetString("DIR_Kill_kies", resourceCulture);
            }
        }
    }
}
