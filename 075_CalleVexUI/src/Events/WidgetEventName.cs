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
        // Names that the phone book widget uses: its own events between its views, the jobs the
        // device list (075) hands it and their ends, and its requests to the shell.
        ClosePopup = Play + 1,
        SRC_AS_DST_OTHER_ORIGINALMESSENGER,
        WidgetNotify = PhonebookEvent,
        WidgetSpecific = PhonebookEvent,
        ViewChanged = PhonebookEvent,
        PhonebookWidget_EventStack = PhonebookEvent,
        CallReceive_Phonebook_ExecEasyStart = PopupBackupRestore,
        CallReceive_Phonebook_ExecEasyStart_Outlook = StartPBEzStartOutllook,
        OutlookStart_Phonebook_CallReceive_ExecEasyStart = ExecutePBEzOutlook,
        EasyStart_Phonebook_CallReceive_Finish = ClosePBEzStartOutlookPopup,
        DtoDTransfer_CallReceive_Phonebook = StartPBDtoDTransfer,
        DtoDTransfer_Phonebook_CallReceive_Finish = ClosePBDtoDTransfer,
        DeviceBnR_CallReceive_Phonebook = CheckPhonebookBnrR,
        Phonebook_DeviceBnR_CallReceive = StartPhonebookBnR,
        DeviceBnR_Phonebook_CallReceive_Finish = EndPhonebookBnR,
        PopupBackupRestoreWidget = PopupPhoneBookWidget,
        POPUP_PIM_BACKUPRESTORE = PopupPhoneBookWidget,
        DeviceBackupClicked = PopupPhoneBookWidget,
        // Names that the image viewer uses: files handed to the CD burn widget and to the image
        // editor, a device that went away, pictures, albums and a temporary list handed to the
        // viewer, and the folder of a picture opened in My Computer; its own notes that files
        // were taken off its list and that an album was clicked.
        SelectedCDBurn = AddFiles,
        EditPages = EditPhoto,
        DeviceDisconnect = Devicedisconnected,
        ImageViewer_AddSource = ViewPhoto,
        ImageViewer_AddSourceTemporary = ViewPhotoSelected,
        ImageViewer_AddAlbum = AlbumPlay,
        ImageViewer_AddMultipleAlbum = MultipleAlbumPlay,
        IMC_Event_MoveToFolder = PopupMyComputer,
        ImageViewer_DelFiles = SRC_AS_DST_OTHER_ORIGINALMESSENGER + 1,
        ClickedAlbumList = SRC_AS_DST_OTHER_ORIGINALMESSENGER + 2,
        // Names that the image editor uses: pictures it is opened with, the note that it saved
        // a picture (the contents manager reads its lists again) and a picture sent to the CD
        // burn widget.
        ImageEditorOpenFile = EditPhoto,
        MediaDataChange = RefreshContentsMgr,
        HomeInstallDisc = AddFiles,
        // Names that the main stage (092) reads and sends: the events its widgets send under the
        // names above, and its own events that no other name stands for.
        MDG_TRANS = PopupMDGTransfer,
        PIMS_CHECK = CheckPimsWidgetActive,
        MEDIA_PLAY = PlayMusic,
        MEDIA_ALBUM_PLAY = AlbumPlay,
        MEDIA_MULTIPLE_ALBUM_PLAY = MultipleAlbumPlay,
        VIDEO_PLAY = PlayVideo,
        SHOW_IMAGE = ViewPhoto,
        CDBURN_POPUP_DATA = AddFiles,
        CDBURN_POPUP_MUSIC = AudioCDBurning,
        VIDEOEDITOR_POPUP = EditVideo,
        IMAGEEDITOR_POPUP = EditPhoto,
        POPUP_ONLINESHOP = PopupOnlineShop,
        SPECIAL_PAGE_NAVIGATE = SpecialPageNavigate,
        POPUP_SETTING = PopupSettingWidget,
        WIDGET_PHONEBOOK = Widget_PhoneBook,
        POPUP_PHONEBOOK = PopupPhoneBookWidget,
        POPUP_FIRMWARE_UPDATE = FirmwareUpdate,
        HELP = PopupEasyGuide,
        HELP_LINK = PopupSimpleBrowser,
        ALERT = PopupAlertMessage,
        POPUP_SUB_FRAME = PopupSubFrame,
        POPUP_WIDGET = PopupWidget,
        IS_WIDGET_POPUP = IsWidgetPopup,
        DEVICE_PROPERTY = DeviceProperty,
        DEVICE_MODECHANGE = DeviceModeChange,
        SHOW_MYCOMPUTER = PopupMyComputer,
        DEVICE_BROWSER = DeviceBrowser,
        DATATRANSFER = DeviceProgressInfo,
        DATATRANSFER_BUSY = DeviceFileTransfer,
        MEMO_NOTEPAD = PopupMemoOpen,
        TASK_NOTEPAD = PopupTaskOpen,
        UPDATING_START = MaintstageCloseAndUpdateStart,
        TOWEB = OpenToWebDialog,
        MONITORINGFODLER_STATUSCHANGED = Control_CTMMonitoringFolder,
        SendToWeb = ContentsMgrToWeb,
        CONTENTS_MANAGEMENT = ClickedAlbumList + 1,
        MEDIA_ALBUM_SHOW = AlbumPlay,
        MEDIA_MULTIPLE_ALBUM_SHOW = MultipleAlbumPlay,
        WIDGETEVENT_BACK_WIDGET_ENDED = ClickedAlbumList + 4,
        WIDGETEVENT_NEXT_WIDGET_ENDED = ClickedAlbumList + 5,
        MESSAGESENDER_MESSAGE = ClickedAlbumList + 6,
        WIDGET_CALENDAR = ClickedAlbumList + 7,
        POPUP_CALENDAR = ClickedAlbumList + 8,
        CHECK_CONNECTION = ClickedAlbumList + 9,
        DISCONNECT = ClickedAlbumList + 10,
        SELECT_PHONEBOOK = ClickedAlbumList + 11,
        PRECLOSE_TOWEB_FRAME = ClickedAlbumList + 12,
        RESIZING_MAINWINDOW = ClickedAlbumList + 13,
        RESUME_ERROR_RECORVERY = ClickedAlbumList + 14,
        SHUTDOWN = ClickedAlbumList + 15,
        FlashingWizardLoadRequest = ClickedAlbumList + 16,
        OJTLoadRequest = ClickedAlbumList + 17,
        EdLoadRequest = ClickedAlbumList + 18,
        RequestDownload = ClickedAlbumList + 19,
        FirmwareUpdateBackupPhonebook = ClickedAlbumList + 20,
        DownloadContent = ClickedAlbumList + 21,
        ShowFirmEmergencyNotify = ClickedAlbumList + 22,
        WidgetTransferProcessing = ClickedAlbumList + 23,
        // The DLNA widget's (023) note that its folder picker pops up again.
        FolderSelectWindowPopUp = WidgetClosed + 1,
        // Names that the contents manager (091) uses.
        PLAY = PlayMusic,
        SHOW_VIDEO = PlayVideo,
        SHOW_VIDEO_FROM_ALBUM = PlayVideo,
        SHOW_SPECIFIC_PHOTO_FILE = ViewPhoto,
        SHOW_SPECIFIC_PHOTO_FILE_IN_MULTIPLE_FILES = ViewPhotoSelected,
        SLIDESHOW_PHOTO = PhotoSlideShow,
        EDIT_VIDEO = EditVideo,
        EDIT_MOVIE_WITH_MOVIE = EditVideo,
        BURN = CDBurning,
        CALL_ISO_BURN_FOR_MUSIC = AudioCDBurning,
        SHOW_VIDEO_TO_DISC = AddFiles,
        CONTENTS_TO_WEB = ContentsMgrToWeb,
        FilesToWeb = OpenToWebDialog,
        CTMMonitoringFolder = Control_CTMMonitoringFolder,
        E_OpenEasyGuide = PopupEasyGuide,
        RefreshCoverView = RefreshContentsMgr,
        ShowWidget = LaunchWidget,
        NaviToStore = PopupOnlineShop,
        MyAlbum_LaunchMusicStore = PopupOnlineShop,
        NotifyDeviceConnectionChanged = DeviceChanged,
        OnDoDisconnectDevice = Devicedisconnected,
        UPLOAD_ITEM = DeviceUpload,
        UploadTransfer = DeviceUploadFile,
        GoTo = SpecialPageNavigate,
        FileSearch = WidgetTransferProcessing + 1,
        MusicFileInfoChecked = FileSearch + 1,
        WidgetClosed = MusicFileInfoChecked + 1,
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
        WidgetDownloadPackagePage = WidgetClosed + 2,
        // Name that the AStore widget (035) uses to have the main stage start the update.
        KiesUpdate = MaintstageCloseAndUpdateStart
    }
}
