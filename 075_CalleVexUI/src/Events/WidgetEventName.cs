namespace CalleVex.UI.Events
{
    #region using

    using System.Windows;

    using CalleVex.Common;
    using CalleVex.Common.Interfaces.DeviceManagement;


    #endregion using

    /// <summary>
    /// Values are implicit and count from 0 in declared order, so inserting a member mid-list
    /// shifts the number of every member after it.
    /// </summary>
    public enum WidgetEventName
    {
        /// <summary>
        /// PlayMusic is 0, so a default WidgetEventName reads as PlayMusic.
        /// </summary>
        PlayMusic, StopMusic,

        PlayCD,

        PlayVideo,

        ViewPhoto, EditPhoto,

        EditVideo,

        PopupSubFrame,

        PopupWidget, IsWidgetPopup,

        /// <summary>
        /// Widget_PhoneBook is 10 here but 8 in WidgetEventDestination, so casting between the two
        /// enums mismatches names.
        /// </summary>
        Widget_PhoneBook,

        FirmwareUpdate,

        DeviceProperty,

        /// <summary>
        /// DeviceBrowser is 13 here but the last member of WidgetEventDestination.
        /// </summary>
        DeviceBrowser,
        DeviceBrowserClose,

        DeviceTransfer,
        DeviceUploadFile,
        DeviceFileTransfer,

        DeviceProgressInfo,

        DeviceModeChange,

        DownloadsFile,

        /// <summary>
        /// PopupContactAddress is 21 here and 10 in WidgetEventDestination; same name, unrelated
        /// values.
        /// </summary>
        PopupContactAddress,
        PopupContactClose,

        WidgetDockChanged,
        PhoneBookWidgetkUnSkewed,

        PopupMemoOpen,
        PopupMemoClose,
        PopupMemoClosed,

        PopupTaskOpen,
        PopupTaskClose,
        PopupTaskClosed,

        CloseCastPopup,

        PopupCalendarOepn,
        PopupCalendarClose,
        PopupCalendarClosed,

        CloseCastSettingPopup,
        AddCastGroupItem,

        PopupTimetableClose,
        PopupTimetableClosed,

        PopupDDayOpen,
        PopupDDayClose,
        PopupDDayClosed,

        PopupSyncSettingOepn,
        PopupSyncSettingClose,
        PopupSyncSettingClosed,

        PopupOutlookFolderTreeViewOepn,
        PopupOutlookFolderTreeViewClose,
        PopupOutlookFolderTreeViewClosed,

        PopupNewFolderOepn,
        PopupNewFolderClose,
        PopupNewFolderClosed,

        PopupBackupRestore,

        RefreshGrid,

        PassTarget,

        DataCast_Unsubscribe,

        PopupTimeSettingClosed,

        DataCast_ClosePostItem,

        PopupMyComputer,

        CloseCDRipProgressWnd,

        CDBurning, AudioCDBurning,

        PopupOnlineShop, AddDuplicateData, AlbumPlay, MultipleAlbumPlay,

        PopupCalendarEventContentsClosed,

        PopupCalendarTimerSettingClosed,

        PopupPhoneBookWidget,

        PhoneBookDataInsert_Message,

        MessageSenderSetData,

        PopupRecoveryPopupPanel,

        Devicedisconnected,

        ToWebFlickrChangeUser,
        ToWebFlickrAddUser,

        ToWebCheckUser,
        ToWebFacebookChangeUser,

        DockHasWidget,

        MaintstageCloseAndUpdateStart,

        TimetablePopupClose,

        PopupEasyGuide,

        SetCheckSameitemStart,

        /// <summary>
        /// Four consecutive values declared on one line; grouping on a line has no effect on
        /// numbering.
        /// </summary>
        PasswordApply, PasswordChange, PhotoSlideShow, ViewPhotoSelected,

        SpecialPageNavigate,

        ContentsMgrToWeb,

        OpenToWebDialog, PhonebookFileOpenMyComputer,

        ActiveKies,

        ViewMessageManagerDraft,

        ChangeMessageItemViewMode,

        RefreshContentsMgr,

        ToWebClosed,

        PopupSimpleBrowser,

        AddFileToContentsManager,

        Control_CTMMonitoringFolder,

        SMAS,

        UnlimitedFile_Login, DeleteGroupItem,

        PopupAlertMessage,

        PhonebookEvent, MyDiaryEvent,

        PopupSettingWidget,

        PopupFirmwareUpdate,

        RefreshDevice,

        StartPBEzStartOutllook, ExecutePBEzOutlook, ClosePBEzStartOutlookPopup,

        StartScheEzStartOutllook, ExecuteScheEzOutlook, CloseScheEzStartOutlookPopup,

        CloseKies, InitDeviceManagement,

        LiveUpdate,

        DisableLeftMenu,

        /// <summary>
        /// Both names on this line still take consecutive values, like members on separate lines.
        /// </summary>
        CalendarDataInsert_Message, ToWebFacebookAddUser,
        PhonebookSent,
        CalendarSent,
        MemoSent,
        SMSSent,
        MMSSent,
        PhotoSent,
        VideoSent,
        MusicSent,
        
        PopupMDGTransfer,
        StartPBDtoDTransfer,
        ClosePBDtoDTransfer,

        StartCalendarDtoDTransfer,
        CloseCalendarDtoDTransfer,

        CheckPhonebookBnrR,
        StartPhonebookBnR,
        EndPhonebookBnR,

        /// <summary>
        /// Last member, so adding names after it leaves all existing values unchanged.
        /// </summary>
        CheckPimsWidgetActive,
        // Names the video converter uses.
        ConvertWidgetRefresh,
        PopupConvertSet,
        IgnoreDeviceDisconnectMessage,
        DeviceDisconnected,
        DeviceChanged,
        ContextRelay,

        // Names the widget code uses: the CD rip's registration in the contents manager, a
        // short block of global input, and aliases of PopupMyComputer and RefreshContentsMgr.
        CDR_REGIST_MANAGER,
        INPUT_INHIBITION,
        // Names that the widgets use.
        IsChangedView,
        REFRESH_DEVICE_BROWSER,
        // Names that the memo widget uses.
        EditMemoData,
        MemoButton,
        MemoClose,
        CloseMemoDetailWindow,
        MYCOMPUTER_OPEN_BYPATH = PopupMyComputer,
        CONTENTSMANAGER_REFRESH = RefreshContentsMgr,
        // Names that the message viewer uses.
        MessageReSendRequest = CloseMemoDetailWindow + 1,
        EditMessage,
        // Names that the to-web dialog uses.
        PopupAlertMessageShow,
        ToWebPopupHide,
        ToWebDefaultLogInEvent,
        ToWebLogInPanelClosed,
        RegUserInfoEvnet,
        TowebLoadingPanelInfo,
        ContentsTransWeb = ContentsMgrToWeb,
        // Names that the CD burn widget uses: files handed to it to add or to burn, and its
        // requests to open a file in the players, the viewer and the easy guide.
        AddFiles = TowebLoadingPanelInfo + 1,
        RecordFiles = TowebLoadingPanelInfo + 2,
        WidgetStarted = PlayMusic,
        PopupMusicPlayer = PlayMusic,
        LaunchImage = ViewPhoto,
        PopupImageViewer = ViewPhoto,
        HDU_VideoLaunch = PlayVideo,
        PopupVideoPlayer = PlayVideo,
        EasyGuideWidget_ShowStart = PopupEasyGuide,
        // Names that the device browser uses.
        POPUP_BACKUPRESTORY = TowebLoadingPanelInfo + 4,
        FolderMonitoring,
        ViewFile,
        PlayFile,
        MonitoringFolderRun,
        LaunchWidget,
        DnldDownload,
        DeviceUpload,
        ASYNC_RUN_SYNCSTART_RESULT,
        // Names that the video player uses: a renderer failure it reports on closing, and its
        // names of the play, album play, CD burn, video edit and My Computer events.
        VideoRendererFailed = TowebLoadingPanelInfo + 3,
        PlayFilesRequest = PlayVideo,
        ShowSelectedAlbum = AlbumPlay,
        FileBurnToCD = AddFiles,
        ShowVideoEditor = EditVideo,
        OpenMyComputerLibrary = PopupMyComputer,
        // Name that the video editor gives the files it is opened with.
        InitData = EditVideo,
        // Names that the main stage's settings use: the settings window's own event and the
        // update start, on which the main stage closes and runs the update agent.
        PopupSettingWindow = PopupSettingWidget,
        UpdateStart = MaintstageCloseAndUpdateStart,
        // Names that the calendar (089) uses.
        EzStart_SaveTo = PopupBackupRestore,
        EzSt_OutLook = StartScheEzStartOutllook,
        EzStartSetOutLook = ExecuteScheEzOutlook,
        EzSt_OutLook_Result = CloseScheEzStartOutlookPopup,
        EzSt_DtoD_Transfer = StartCalendarDtoDTransfer,
        EzSt_DtoDTransferResult = CloseCalendarDtoDTransfer,
        EzSt_OpenRecentFile = ASYNC_RUN_SYNCSTART_RESULT + 1,
        BackupRestore = ASYNC_RUN_SYNCSTART_RESULT + 2,
        // Names under which the podcast and music player widgets send requests that other parts
        // send under these names: the easy guide, play in the music or video player, an album,
        // files for the CD burn widget, My Computer, the online shop, device events.
        PopupEasyguide = PopupEasyGuide,
        ShowEasyGuide = PopupEasyGuide,
        POPUP_EASYGUIDE = PopupEasyGuide,
        CommonCommand_PlayAudio = PlayMusic,
        CommonCommand_PlayVideo = PlayVideo,
        CommonCommand_BurnCDData = AddFiles,
        CommonCommand_BurnCDAudio = AddFiles,
        PLAY_MUSIC = PlayMusic,
        PLAY_ALBUM = AlbumPlay,
        OPEN_MYCOMPUTER = PopupMyComputer,
        Purchase = PopupOnlineShop,
        CopyCD = AddFiles,
        DEVICE_DISCONNECT = Devicedisconnected,
        NETIVE_PLAY_EXPORTTODEVICE = DeviceFileTransfer,
        // Names that the music player alone uses: songs appended to its list, a stop request
        // and its note that it started playing.
        APPEND_MUSIC = BackupRestore + 1,
        STOP_MUSIC,
        Play,
        // Names that the online shop (094) uses: its easy guide, the monitoring folder, the
        // device drop download, the special page and the store login sent to it, the open of
        // My Computer at its save folder and the bell transfer to the device.
        WidgetPopupOnlineShopEasyGuide = PopupEasyGuide,
        ControlCTMMonitoringFolderMonitoring = Control_CTMMonitoringFolder,
        WidgetDownloadStart = DownloadsFile,
        SpecialPage = SpecialPageNavigate,
        SendGARTENIXLogin = UnlimitedFile_Login,
        ChangeState = PopupMyComputer,
        TransferScenario = DeviceFileTransfer,
        // The online shop's request to show the package buy page.
        WidgetDownloadPackagePage = Play + 1,
        // Name that the AStore widget (035) uses to have the main stage start the update.
        KiesUpdate = MaintstageCloseAndUpdateStart
    }
}
