namespace CalleVex.Common.Resources
{
    public partial class Res
    {
        public static string CTM_PhotoSlideDeviceSettingFailed
        {
            get
            {
                return ResourceManager.GetString("CTM_PhotoSlideDeviceSettingFailed", resourceCulture);
            }
        }

        public static string CTM_PhotoSlideDeviceSettingMessage
        {
            get
            {
                return ResourceManager.GetString("CTM_PhotoSlideDeviceSettingMessage", resourceCulture);
            }
        }

        public static string CTM_PhotoSlideMaxInfo
        {
            get
            {
                return ResourceManager.GetString("CTM_PhotoSlideMaxInfo", resourceCulture);
            }
        }

        public static string CTM_PhotoSlideMaxInfo2
        {
            get
            {
                return ResourceManager.GetString("CTM_PhotoSlideMaxInfo2", resourceCulture);
            }
        }

        public static string CTM_PhotoSlideMaxInfo3
        {
            get
            {
                return ResourceManager.GetString("CTM_PhotoSlideMaxInfo3", resourceCulture);
            }
        }

        public static string CTM_PhotoSlidePlay
        {
            get
            {
                return ResourceManager.GetString("CTM_PhotoSlidePlay", resourceCulture);
            }
        }

        public static string CTM_PhotoSlideType01
        {
            get
            {
                return ResourceManager.GetString("CTM_PhotoSlideType01", resourceCulture);
            }
        }

        public static string CTM_PhotoSlideType02
        {
            get
            {
                return ResourceManager.GetString("CTM_PhotoSlideType02", resourceCulture);
            }
        }

        public static string CTM_PhotoSlideType03
        {
            get
            {
                return ResourceManager.GetString("CTM_PhotoSlideType03", resourceCulture);
            }
        }

        public static string CTM_Play_Pause
        {
            get
            {
                return ResourceManager.GetString("CTM_Play_Pause", resourceCulture);
            }
        }

        public static string CTM_PlayCount
        {
            get
            {
                return ResourceManager.GetString("CTM_PlayCount", resourceCulture);
            }
        }

        public static string CTM_PlayCountColon
        {
            get
            {
                return ResourceManager.GetString("CTM_PlayCountColon", resourceCulture);
            }
        }

        public static string CTM_PlayList
        {
            get
            {
                return ResourceManager.GetString("CTM_PlayList", resourceCulture);
            }
        }

        public static string CTM_PlayListAdd
        {
            get
            {
                return ResourceManager.GetString("CTM_PlayListAdd", resourceCulture);
            }
        }

        public static string CTM_PlayListDel
        {
            get
            {
                return ResourceManager.GetString("CTM_PlayListDel", resourceCulture);
            }
        }

        public static string CTM_PlayListExposureSettings
        {
            get
            {
                return ResourceManager.GetString("CTM_PlayListExposureSettings", resourceCulture);
            }
        }

        public static string CTM_PlayListViewMean
        {
            get
            {
                return ResourceManager.GetString("CTM_PlayListViewMean", resourceCulture);
            }
        }

        public static string CTM_PlayMuchSong
        {
            get
            {
                return ResourceManager.GetString("CTM_PlayMuchSong", resourceCulture);
            }
        }

        public static string CTM_PlayMusic
        {
            get
            {
                return ResourceManager.GetString("CTM_PlayMusic", resourceCulture);
            }
        }

        public static string CTM_PlayOrder
        {
            get
            {
                return ResourceManager.GetString("CTM_PlayOrder", resourceCulture);
            }
        }

        public static string CTM_PlayTimeColon
        {
            get
            {
                return ResourceManager.GetString("CTM_PlayTimeColon", resourceCulture);
            }
        }

        public static string CTM_PlayVideo
        {
            get
            {
                return ResourceManager.GetString("CTM_PlayVideo", resourceCulture);
            }
        }

        public static string CTM_PrevFile
        {
            get
            {
                return ResourceManager.GetString("CTM_PrevFile", resourceCulture);
            }
        }

        public static string CTM_PreviousMusic
        {
            get
            {
                return ResourceManager.GetString("CTM_PreviousMusic", resourceCulture);
            }
        }

        public static string CTM_Print
        {
            get
            {
                return ResourceManager.GetString("CTM_Print", resourceCulture);
            }
        }

        public static string CTM_Property
        {
            get
            {
                return ResourceManager.GetString("CTM_Property", resourceCulture);
            }
        }

        public static string CTM_Property_ReadFail
        {
            get
            {
                return ResourceManager.GetString("CTM_Property_ReadFail", resourceCulture);
            }
        }

        public static string CTM_PropertySee
        {
            get
            {
                return ResourceManager.GetString("CTM_PropertySee", resourceCulture);
            }
        }

        public static string CTM_PublishYear
        {
            get
            {
                return ResourceManager.GetString("CTM_PublishYear", resourceCulture);
            }
        }

        public static string CTM_PurchasedMusic
        {
            get
            {
                return ResourceManager.GetString("CTM_PurchasedMusic", resourceCulture);
            }
        }

        public static string CTM_QuickListDropGuide
        {
            get
            {
                return ResourceManager.GetString("CTM_QuickListDropGuide", resourceCulture);
            }
        }

        public static string CTM_RandomPlay
        {
            get
            {
                return ResourceManager.GetString("CTM_RandomPlay", resourceCulture);
            }
        }

        public static string CTM_RandomPlayEx
        {
            get
            {
                return ResourceManager.GetString("CTM_RandomPlayEx", resourceCulture);
            }
        }

        public static string CTM_Rating
        {
            get
            {
                return ResourceManager.GetString("CTM_Rating", resourceCulture);
            }
        }

        public static string CTM_RatingEx
        {
            get
            {
                return ResourceManager.GetString("CTM_RatingEx", resourceCulture);
            }
        }

        public static string CTM_RecentlyImported
        {
            get
            {
                return ResourceManager.GetString("CTM_RecentlyImported", resourceCulture);
            }
        }

        public static string CTM_RecentlyModified
        {
            get
            {
                return ResourceManager.GetString("CTM_RecentlyModified", resourceCulture);
            }
        }

        public static string CTM_RecentlyPlayed
        {
            get
            {
                return ResourceManager.GetString("CTM_RecentlyPlayed", resourceCulture);
            }
        }

        public static string CTM_RedEyeEffectDecrease
        {
            get
            {
                return ResourceManager.GetString("CTM_RedEyeEffectDecrease", resourceCulture);
            }
        }

        public static string CTM_RegisterMusic
        {
            get
            {
                return ResourceManager.GetString("CTM_RegisterMusic", resourceCulture);
            }
        }

        public static string CTM_RegisterPhoto
        {
            get
            {
                return ResourceManager.GetString("CTM_RegisterPhoto", resourceCulture);
            }
        }

        public static string CTM_RegisterVideo
        {
            get
            {
                return ResourceManager.GetString("CTM_RegisterVideo", resourceCulture);
            }
        }

        public static string CTM_ReleaseAlbum
        {
            get
            {
                return ResourceManager.GetString("CTM_ReleaseAlbum", resourceCulture);
            }
        }

        public static string CTM_ReleaseDate
        {
            get
            {
                return ResourceManager.GetString("CTM_ReleaseDate", resourceCulture);
            }
        }

        public static string CTM_RepeatAll
        {
            get
            {
                return ResourceManager.GetString("CTM_RepeatAll", resourceCulture);
            }
        }

        public static string CTM_RepeatOne
        {
            get
            {
                return ResourceManager.GetString("CTM_RepeatOne", resourceCulture);
            }
        }

        public static string CTM_Reply2
        {
            get
            {
                return ResourceManager.GetString("CTM_Reply2", resourceCulture);
            }
        }

        public static string CTM_ResetColumn
        {
            get
            {
                return ResourceManager.GetString("CTM_ResetColumn", resourceCulture);
            }
        }

        public static string CTM_ResetPlayCount
        {
            get
            {
                return ResourceManager.GetString("CTM_ResetPlayCount", resourceCulture);
            }
        }

        public static string CTM_Restriction
        {
            get
            {
                return ResourceManager.GetString("CTM_Restriction", resourceCulture);
            }
        }

        public static string CTM_Result
        {
            get
            {
                return ResourceManager.GetString("CTM_Result", resourceCulture);
            }
        }

        public static string CTM_Review
        {
            get
            {
                return ResourceManager.GetString("CTM_Review", resourceCulture);
            }
        }

        public static string CTM_RichInfoLock
        {
            get
            {
                return ResourceManager.GetString("CTM_RichInfoLock", resourceCulture);
            }
        }

        public static string CTM_RichInfoLock_Note
        {
            get
            {
                return ResourceManager.GetString("CTM_RichInfoLock_Note", resourceCulture);
            }
        }

        public static string CTM_RichInfoUnlock
        {
            get
            {
                return ResourceManager.GetString("CTM_RichInfoUnlock", resourceCulture);
            }
        }

        public static string CTM_RichInfoUnlock_Note
        {
            get
            {
                return ResourceManager.GetString("CTM_RichInfoUnlock_Note", resourceCulture);
            }
        }

        public static string CTM_Right
        {
            get
            {
                return ResourceManager.GetString("CTM_Right", resourceCulture);
            }
        }

        public static string CTM_RotateClockwise
        {
            get
            {
                return ResourceManager.GetString("CTM_RotateClockwise", resourceCulture);
            }
        }

        public static string CTM_RotateCounterClockwise
        {
            get
            {
                return ResourceManager.GetString("CTM_RotateCounterClockwise", resourceCulture);
            }
        }

        public static string CTM_Run
        {
            get
            {
                return ResourceManager.GetString("CTM_Run", resourceCulture);
            }
        }

        public static string CTM_RunAutoUpdateWhenAdded
        {
            get
            {
                return ResourceManager.GetString("CTM_RunAutoUpdateWhenAdded", resourceCulture);
            }
        }

        public static string CTM_RunUpdate
        {
            get
            {
                return ResourceManager.GetString("CTM_RunUpdate", resourceCulture);
            }
        }

        public static string CTM_SameKeywordExists
        {
            get
            {
                return ResourceManager.GetString("CTM_SameKeywordExists", resourceCulture);
            }
        }

        public static string CTM_SampleRate
        {
            get
            {
                return ResourceManager.GetString("CTM_SampleRate", resourceCulture);
            }
        }

        public static string CTM_SampleRateColon
        {
            get
            {
                return ResourceManager.GetString("CTM_SampleRateColon", resourceCulture);
            }
        }

        public static string CTM_SaveAs
        {
            get
            {
                return ResourceManager.GetString("CTM_SaveAs", resourceCulture);
            }
        }

        public static string CTM_SaveAs_Copy
        {
            get
            {
                return ResourceManager.GetString("CTM_SaveAs_Copy", resourceCulture);
            }
        }

        public static string CTM_SavedContent
        {
            get
            {
                return ResourceManager.GetString("CTM_SavedContent", resourceCulture);
            }
        }

        public static string CTM_SaveNot
        {
            get
            {
                return ResourceManager.GetString("CTM_SaveNot", resourceCulture);
            }
        }

        public static string CTM_SaveOverwrite
        {
            get
            {
                return ResourceManager.GetString("CTM_SaveOverwrite", resourceCulture);
            }
        }

        public static string CTM_SaveWarning
        {
            get
            {
                return ResourceManager.GetString("CTM_SaveWarning", resourceCulture);
            }
        }

        public static string CTM_Scan
        {
            get
            {
                return ResourceManager.GetString("CTM_Scan", resourceCulture);
            }
        }

        public static string CTM_ScanAllMyPC
        {
            get
            {
                return ResourceManager.GetString("CTM_ScanAllMyPC", resourceCulture);
            }
        }

        public static string CTM_ScanCancel
        {
            get
            {
                return ResourceManager.GetString("CTM_ScanCancel", resourceCulture);
            }
        }

        public static string CTM_ScanCancelQ
        {
            get
            {
                return ResourceManager.GetString("CTM_ScanCancelQ", resourceCulture);
            }
        }

        public static string CTM_ScanFolderSelectT
        {
            get
            {
                return ResourceManager.GetString("CTM_ScanFolderSelectT", resourceCulture);
            }
        }

        public static string CTM_Scanning
        {
            get
            {
                return ResourceManager.GetString("CTM_Scanning", resourceCulture);
            }
        }

        public static string CTM_ScanSelectedFolder
        {
            get
            {
                return ResourceManager.GetString("CTM_ScanSelectedFolder", resourceCulture);
            }
        }

        public static string CTM_SearchAll
        {
            get
            {
                return ResourceManager.GetString("CTM_SearchAll", resourceCulture);
            }
        }

        public static string CTM_SearchInMyComputer
        {
            get
            {
                return ResourceManager.GetString("CTM_SearchInMyComputer", resourceCulture);
            }
        }

        public static string CTM_SearchLyrics
        {
            get
            {
                return ResourceManager.GetString("CTM_SearchLyrics", resourceCulture);
            }
        }

        public static string CTM_SearchLyricsError
        {
            get
            {
                return ResourceManager.GetString("CTM_SearchLyricsError", resourceCulture);
            }
        }

        public static string CTM_SearchLyricsSuccess
        {
            get
            {
                return ResourceManager.GetString("CTM_SearchLyricsSuccess", resourceCulture);
            }
        }

        public static string CTM_SearchResultNothing
        {
            get
            {
                return ResourceManager.GetString("CTM_SearchResultNothing", resourceCulture);
            }
        }

        public static string CTM_SearchResultNothingEx
        {
            get
            {
                return ResourceManager.GetString("CTM_SearchResultNothingEx", resourceCulture);
            }
        }

        public static string CTM_SearchTrackList
        {
            get
            {
                return ResourceManager.GetString("CTM_SearchTrackList", resourceCulture);
            }
        }

        public static string CTM_Second
        {
            get
            {
                return ResourceManager.GetString("CTM_Second", resourceCulture);
            }
        }

        public static string CTM_See
        {
            get
            {
                return ResourceManager.GetString("CTM_See", resourceCulture);
            }
        }

        public static string CTM_SeeByDay
        {
            get
            {
                return ResourceManager.GetString("CTM_SeeByDay", resourceCulture);
            }
        }

        public static string CTM_SeeByFielName
        {
            get
            {
                return ResourceManager.GetString("CTM_SeeByFielName", resourceCulture);
            }
        }

        public static string CTM_SeeByGroupYear
        {
            get
            {
                return ResourceManager.GetString("CTM_SeeByGroupYear", resourceCulture);
            }
        }

        public static string CTM_SeeByImage
        {
            get
            {
                return ResourceManager.GetString("CTM_SeeByImage", resourceCulture);
            }
        }

        public static string CTM_SeeByMonth
        {
            get
            {
                return ResourceManager.GetString("CTM_SeeByMonth", resourceCulture);
            }
        }

        public static string CTM_SeeByOrderRating
        {
            get
            {
                return ResourceManager.GetString("CTM_SeeByOrderRating", resourceCulture);
            }
        }

        public static string CTM_SeeByText
        {
            get
            {
                return ResourceManager.GetString("CTM_SeeByText", resourceCulture);
            }
        }

        public static string CTM_SelectAll
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectAll", resourceCulture);
            }
        }

        public static string CTM_SelectAllCancel
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectAllCancel", resourceCulture);
            }
        }

        public static string CTM_SelectedMusicList
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectedMusicList", resourceCulture);
            }
        }

        public static string CTM_SelectedSongWord
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectedSongWord", resourceCulture);
            }
        }

        public static string CTM_SelectFunction
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectFunction", resourceCulture);
            }
        }

        public static string CTM_SelectLyrics
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectLyrics", resourceCulture);
            }
        }

        public static string CTM_SelectPhotoDel
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectPhotoDel", resourceCulture);
            }
        }

        public static string CTM_SelectPhotoDelToCM
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectPhotoDelToCM", resourceCulture);
            }
        }

        public static string CTM_SelectScanFolder
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectScanFolder", resourceCulture);
            }
        }

        public static string CTM_SelectScanFolderMsg
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectScanFolderMsg", resourceCulture);
            }
        }

        public static string CTM_SelectUpdateMode
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectUpdateMode", resourceCulture);
            }
        }

        public static string CTM_SelectVideoDel
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectVideoDel", resourceCulture);
            }
        }

        public static string CTM_SelectView
        {
            get
            {
                return ResourceManager.GetString("CTM_SelectView", resourceCulture);
            }
        }

        public static string CTM_Send
        {
            get
            {
                return ResourceManager.GetString("CTM_Send", resourceCulture);
            }
        }

        public static string CTM_SendToDevice
        {
            get
            {
                return ResourceManager.GetString("CTM_SendToDevice", resourceCulture);
            }
        }

        public static string CTM_SetCheck
        {
            get
            {
                return ResourceManager.GetString("CTM_SetCheck", resourceCulture);
            }
        }

        public static string CTM_SetCondition
        {
            get
            {
                return ResourceManager.GetString("CTM_SetCondition", resourceCulture);
            }
        }

        public static string CTM_SetLatest
        {
            get
            {
                return ResourceManager.GetString("CTM_SetLatest", resourceCulture);
            }
        }

        public static string CTM_SetRange
        {
            get
            {
                return ResourceManager.GetString("CTM_SetRange", resourceCulture);
            }
        }

        public static string CTM_SetRating
        {
            get
            {
                return ResourceManager.GetString("CTM_SetRating", resourceCulture);
            }
        }

        public static string CTM_SetRepeat
        {
            get
            {
                return ResourceManager.GetString("CTM_SetRepeat", resourceCulture);
            }
        }

        public static string CTM_SetRestriction
        {
            get
            {
                return ResourceManager.GetString("CTM_SetRestriction", resourceCulture);
            }
        }

        public static string CTM_SettingSave
        {
            get
            {
                return ResourceManager.GetString("CTM_SettingSave", resourceCulture);
            }
        }

        public static string CTM_SetUnCheck
        {
            get
            {
                return ResourceManager.GetString("CTM_SetUnCheck", resourceCulture);
            }
        }

        public static string CTM_SetView
        {
            get
            {
                return ResourceManager.GetString("CTM_SetView", resourceCulture);
            }
        }

        public static string CTM_SetVisibilityPlayList
        {
            get
            {
                return ResourceManager.GetString("CTM_SetVisibilityPlayList", resourceCulture);
            }
        }

        public static string CTM_ShortKey
        {
            get
            {
                return ResourceManager.GetString("CTM_ShortKey", resourceCulture);
            }
        }

        public static string CTM_ShowTagManager
        {
            get
            {
                return ResourceManager.GetString("CTM_ShowTagManager", resourceCulture);
            }
        }

        public static string CTM_ShutterSpeed
        {
            get
            {
                return ResourceManager.GetString("CTM_ShutterSpeed", resourceCulture);
            }
        }

        public static string CTM_Similar
        {
            get
            {
                return ResourceManager.GetString("CTM_Similar", resourceCulture);
            }
        }

        public static string CTM_SimilarAlbum
        {
            get
            {
                return ResourceManager.GetString("CTM_SimilarAlbum", resourceCulture);
            }
        }

        public static string CTM_Size
        {
            get
            {
                return ResourceManager.GetString("CTM_Size", resourceCulture);
            }
        }

        public static string CTM_SkipCount
        {
            get
            {
                return ResourceManager.GetString("CTM_SkipCount", resourceCulture);
            }
        }

        public static string CTM_SkipLessThanKB
        {
            get
            {
                return ResourceManager.GetString("CTM_SkipLessThanKB", resourceCulture);
            }
        }

        public static string CTM_SlideShow
        {
            get
            {
                return ResourceManager.GetString("CTM_SlideShow", resourceCulture);
            }
        }

        public static string CTM_SlideShowEx
        {
            get
            {
                return ResourceManager.GetString("CTM_SlideShowEx", resourceCulture);
            }
        }

        public static string CTM_SmartEditPalyList
        {
            get
            {
                return ResourceManager.GetString("CTM_SmartEditPalyList", resourceCulture);
            }
        }

        public static string CTM_SmartPlayList
        {
            get
            {
                return ResourceManager.GetString("CTM_SmartPlayList", resourceCulture);
            }
        }

        public static string CTM_SmartPlayListName
        {
            get
            {
                return ResourceManager.GetString("CTM_SmartPlayListName", resourceCulture);
            }
        }

        public static string CTM_Song
        {
            get
            {
                return ResourceManager.GetString("CTM_Song", resourceCulture);
            }
        }

        public static string CTM_SongArtist
        {
            get
            {
                return ResourceManager.GetString("CTM_SongArtist", resourceCulture);
            }
        }

        public static string CTM_SongTitle
        {
            get
            {
                return ResourceManager.GetString("CTM_SongTitle", resourceCulture);
            }
        }

        public static string CTM_SoundCodec
        {
            get
            {
                return ResourceManager.GetString("CTM_SoundCodec", resourceCulture);
            }
        }

        public static string CTM_StartTime
        {
            get
            {
                return ResourceManager.GetString("CTM_StartTime", resourceCulture);
            }
        }

        public static string CTM_Status
        {
            get
            {
                return ResourceManager.GetString("CTM_Status", resourceCulture);
            }
        }

        public static string CTM_Styles
        {
            get
            {
                return ResourceManager.GetString("CTM_Styles", resourceCulture);
            }
        }

        public static string CTM_SyncChange
        {
            get
            {
                return ResourceManager.GetString("CTM_SyncChange", resourceCulture);
            }
        }

        public static string CTM_SyncDevice
        {
            get
            {
                return ResourceManager.GetString("CTM_SyncDevice", resourceCulture);
            }
        }

        public static string CTM_SyncGap
        {
            get
            {
                return ResourceManager.GetString("CTM_SyncGap", resourceCulture);
            }
        }

        public static string CTM_SyncInterval
        {
            get
            {
                return ResourceManager.GetString("CTM_SyncInterval", resourceCulture);
            }
        }

        public static string CTM_SyncSettings
        {
            get
            {
                return ResourceManager.GetString("CTM_SyncSettings", resourceCulture);
            }
        }

        public static string CTM_Tag
        {
            get
            {
                return ResourceManager.GetString("CTM_Tag", resourceCulture);
            }
        }

        public static string CTM_TagManager
        {
            get
            {
                return ResourceManager.GetString("CTM_TagManager", resourceCulture);
            }
        }

        public static string CTM_TagOver
        {
            get
            {
                return ResourceManager.GetString("CTM_TagOver", resourceCulture);
            }
        }

        public static string CTM_TagPauseInsertNotAllowed
        {
            get
            {
                return ResourceManager.GetString("CTM_TagPauseInsertNotAllowed", resourceCulture);
            }
        }

        public static string CTM_TagReg
        {
            get
            {
                return ResourceManager.GetString("CTM_TagReg", resourceCulture);
            }
        }

        public static string CTM_Target
        {
            get
            {
                return ResourceManager.GetString("CTM_Target", resourceCulture);
            }
        }

        public static string CTM_Thumbnail
        {
            get
            {
                return ResourceManager.GetString("CTM_Thumbnail", resourceCulture);
            }
        }

        public static string CTM_ThumbnailView
        {
            get
            {
                return ResourceManager.GetString("CTM_ThumbnailView", resourceCulture);
            }
        }

        public static string CTM_ThumnailTypePlayList
        {
            get
            {
                return ResourceManager.GetString("CTM_ThumnailTypePlayList", resourceCulture);
            }
        }

        public static string CTM_Time
        {
            get
            {
                return ResourceManager.GetString("CTM_Time", resourceCulture);
            }
        }

        public static string CTM_TIP_Add_Image
        {
            get
            {
                return ResourceManager.GetString("CTM_TIP_Add_Image", resourceCulture);
            }
        }

        public static string CTM_TIP_Del_Image
        {
            get
            {
                return ResourceManager.GetString("CTM_TIP_Del_Image", resourceCulture);
            }
        }

        public static string CTM_TIP_DeleteAlbum
        {
            get
            {
                return ResourceManager.GetString("CTM_TIP_DeleteAlbum", resourceCulture);
            }
        }

        public static string CTM_TIP_Mute_Off
        {
            get
            {
                return ResourceManager.GetString("CTM_TIP_Mute_Off", resourceCulture);
            }
        }

        public static string CTM_TIP_Mute_On
        {
            get
            {
                return ResourceManager.GetString("CTM_TIP_Mute_On", resourceCulture);
            }
        }

        public static string CTM_TIP_NewAlbum
        {
            get
            {
                return ResourceManager.GetString("CTM_TIP_NewAlbum", resourceCulture);
            }
        }

        public static string CTM_TIP_Next_Item
        {
            get
            {
                return ResourceManager.GetString("CTM_TIP_Next_Item", resourceCulture);
            }
        }

        public static string CTM_TIP_Prev_Item
        {
            get
            {
                return ResourceManager.GetString("CTM_TIP_Prev_Item", resourceCulture);
            }
        }

        public static string CTM_TIP_Video
        {
            get
            {
                return ResourceManager.GetString("CTM_TIP_Video", resourceCulture);
            }
        }

        public static string CTM_Title
        {
            get
            {
                return ResourceManager.GetString("CTM_Title", resourceCulture);
            }
        }

        public static string CTM_Tool
        {
            get
            {
                return ResourceManager.GetString("CTM_Tool", resourceCulture);
            }
        }

        public static string CTM_Top
        {
            get
            {
                return ResourceManager.GetString("CTM_Top", resourceCulture);
            }
        }

        public static string CTM_ToWebTransfer
        {
            get
            {
                return ResourceManager.GetString("CTM_ToWebTransfer", resourceCulture);
            }
        }

        public static string CTM_Track
        {
            get
            {
                return ResourceManager.GetString("CTM_Track", resourceCulture);
            }
        }

        public static string CTM_TrackInfoNotFound
        {
            get
            {
                return ResourceManager.GetString("CTM_TrackInfoNotFound", resourceCulture);
            }
        }

        public static string CTM_TrackView
        {
            get
            {
                return ResourceManager.GetString("CTM_TrackView", resourceCulture);
            }
        }

        public static string CTM_TT_AddMovie2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_AddMovie2", resourceCulture);
            }
        }

        public static string CTM_TT_AddNewPlayList2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_AddNewPlayList2", resourceCulture);
            }
        }

        public static string CTM_TT_AddNewPlayList3
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_AddNewPlayList3", resourceCulture);
            }
        }

        public static string CTM_TT_AddPhoto1
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_AddPhoto1", resourceCulture);
            }
        }

        public static string CTM_TT_AddPhoto2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_AddPhoto2", resourceCulture);
            }
        }

        public static string CTM_TT_AddPhotoKeyword1
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_AddPhotoKeyword1", resourceCulture);
            }
        }

        public static string CTM_TT_AddPhotoKeyword2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_AddPhotoKeyword2", resourceCulture);
            }
        }

        public static string CTM_TT_AddPhotoKeyword3
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_AddPhotoKeyword3", resourceCulture);
            }
        }

        public static string CTM_TT_AutoBrightness1
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_AutoBrightness1", resourceCulture);
            }
        }

        public static string CTM_TT_AutoBrightness2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_AutoBrightness2", resourceCulture);
            }
        }

        public static string CTM_TT_BurningDiscMusic1
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_BurningDiscMusic1", resourceCulture);
            }
        }

        public static string CTM_TT_BurningDiscMusic2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_BurningDiscMusic2", resourceCulture);
            }
        }

        public static string CTM_TT_BurningDiscMusic3
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_BurningDiscMusic3", resourceCulture);
            }
        }

        public static string CTM_TT_BurningDiscVideo2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_BurningDiscVideo2", resourceCulture);
            }
        }

        public static string CTM_TT_BurningDiscVideo3
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_BurningDiscVideo3", resourceCulture);
            }
        }

        public static string CTM_TT_CheckedFiles1
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_CheckedFiles1", resourceCulture);
            }
        }

        public static string CTM_TT_CheckedFiles2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_CheckedFiles2", resourceCulture);
            }
        }

        public static string CTM_TT_CheckedFiles3
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_CheckedFiles3", resourceCulture);
            }
        }

        public static string CTM_TT_CheckedMovieFiles3
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_CheckedMovieFiles3", resourceCulture);
            }
        }

        public static string CTM_TT_ControlThumbnailSize1
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_ControlThumbnailSize1", resourceCulture);
            }
        }

        public static string CTM_TT_ControlThumbnailSize2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_ControlThumbnailSize2", resourceCulture);
            }
        }

        public static string CTM_TT_ControlThumbnailSize3
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_ControlThumbnailSize3", resourceCulture);
            }
        }

        public static string CTM_TT_DiscBurningPhoto2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_DiscBurningPhoto2", resourceCulture);
            }
        }

        public static string CTM_TT_DiscBurningPhoto3
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_DiscBurningPhoto3", resourceCulture);
            }
        }

        public static string CTM_TT_EditMovie1
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_EditMovie1", resourceCulture);
            }
        }

        public static string CTM_TT_EditMovie2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_EditMovie2", resourceCulture);
            }
        }

        public static string CTM_TT_EditMovie3
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_EditMovie3", resourceCulture);
            }
        }

        public static string CTM_TT_EditPhoto1
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_EditPhoto1", resourceCulture);
            }
        }

        public static string CTM_TT_EditPhoto2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_EditPhoto2", resourceCulture);
            }
        }

        public static string CTM_TT_EditPhoto3
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_EditPhoto3", resourceCulture);
            }
        }

        public static string CTM_TT_EnterKeywordMusic1
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_EnterKeywordMusic1", resourceCulture);
            }
        }

        public static string CTM_TT_EnterKeywordMusic2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_EnterKeywordMusic2", resourceCulture);
            }
        }

        public static string CTM_TT_EnterKeywordMusic3
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_EnterKeywordMusic3", resourceCulture);
            }
        }

        public static string CTM_TT_EnterKeywordVideo1
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_EnterKeywordVideo1", resourceCulture);
            }
        }

        public static string CTM_TT_EnterKeywordVideo2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_EnterKeywordVideo2", resourceCulture);
            }
        }

        public static string CTM_TT_EnterKeywordVideo3
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_EnterKeywordVideo3", resourceCulture);
            }
        }

        public static string CTM_TT_ExportDeviceMusic1
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_ExportDeviceMusic1", resourceCulture);
            }
        }

        public static string CTM_TT_ExportDeviceMusic2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_ExportDeviceMusic2", resourceCulture);
            }
        }

        public static string CTM_TT_ExportDeviceVideo1
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_ExportDeviceVideo1", resourceCulture);
            }
        }

        public static string CTM_TT_ExportDeviceVideo2
        {
            get
            {
                return ResourceManager.GetString("CTM_TT_ExportDeviceVideo2", resourceCulture);
            }
        }
    }
}
