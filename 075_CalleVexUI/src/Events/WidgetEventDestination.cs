namespace CalleVex.UI.Events
{
    #region using

    using System.Windows;

    #endregion using

    public enum WidgetEventDestination
    {
        /// <summary>
        /// Null is an ordinary member with value 0, not a null reference; it is also the default.
        /// </summary>
        Null,

        MainStage,

        Widget_Test,

        Widget_MusicPlayer,

        Widget_VideoPlayer,

        Widget_ImageViewer,

        Widget_OnlineShop,

        DeviceStackPannel,

        /// <summary>
        /// Widget_PhoneBook is 8 here, while the same name in WidgetEventName is 10.
        /// </summary>
        Widget_PhoneBook, Widget_Phonebook_ListViewModel, 

        /// <summary>
        /// PopupContactAddress is 10 here, but 21 in WidgetEventName.
        /// </summary>
        PopupContactAddress,

        PopupMemoAddress,
        Widget_Memo,

        PopupTaskAddress,
        Widget_Task,

        PopupCalendarDetail,
        Widget_Calendar,

        Widget_DataCast,

        Widget_Timetable,
        PopupTimetable,

        Widget_DDay, Widget_MyDiary,
        PopupDDayDetail,

        PopupOutlookFolderTreeView,

        PopupSyncSetting,

        PopupNewFolder,

        Widget_VideoConverter, Widget_VideoConvertingPopup,

        Widget_CDBurn,

        Widget_CDRip,

        Widget_MessageSender,

        Widget_ImageEditor,

        Widget_VideoEditor,

        Widget_Setting,

        Widget_ContentsManager,

        Toweb,

        Widget_MemoPopup,

        Widget_TimetablePopup,
        Widget_DDayPopup,

        Widget_FirmwareUpdate,

        Widget_BackupRestore,

        Widget_MessasgeManager,

        Widget_AStore,

        /// <summary>
        /// Last member, so adding names after it keeps every earlier value stable.
        /// </summary>
        DeviceBrowser,
        // Names that the widgets use.
        MyDiaryManager,
        MAIN,
        // Names that the memo widget uses.
        VMemo,
        VMemoDefault,
        // The memo and the video player (WIDGET) send their easy guide requests to the widget
        // manager, the main stage.
        Manager = MainStage,

        // Names the video converter uses for the same widgets.
        VideoConverter = Widget_VideoConverter,
        ConvertWidget = Widget_VideoConverter,
        MainWindowWidget = Widget_VideoConverter,
        ConvertingWidget = Widget_VideoConvertingPopup,
        MainWindow = MainStage,
        // Names the widget code uses: the contents manager, the main stage's My Computer, the
        // CD burn widget's cloud registration and the thumbnail list.
        CLOUD_CDBURN = VMemoDefault + 1,
        THUMBNAIL_VLIST = VMemoDefault + 2,
        CONTENTSMANAGER = Widget_ContentsManager,
        MYCOMPUTER = MainStage,
        // Names that the message viewer uses.
        MessageViewer = THUMBNAIL_VLIST + 1,
        MessageEditor,
        // The message viewer and the phone book send to the shell, the main stage.
        Shell = MainStage,
        // Names that the memo widget uses.
        MemoWidget = Widget_Memo,
        VMemoPopup = Widget_MemoPopup,
        // Names that the to-web dialog uses.
        MainPopup = MessageEditor + 2,
        ToWebSite = Toweb,
        // Names that the CD burn widget uses for itself, the players, the viewer and the stage.
        CDBurnApp = Widget_CDBurn,
        Music = Widget_MusicPlayer,
        MusicPlayer = Widget_MusicPlayer,
        Picture = Widget_ImageViewer,
        ImageViewer = Widget_ImageViewer,
        Video = Widget_VideoPlayer,
        VideoPlayer = Widget_VideoPlayer,
        HomeLauncher = MainStage,
        Parent = MainStage,
        Window = MainStage,
        // Names that the device browser uses.
        Widget_WindowsExplorer_FolderMonitoring = MainPopup + 1,
        TransferManager,
        StageManager,
        Play,
        Image,
        DeviceBrowserMainWindow,
        Device,
        ContentTransferMonitoring,
        // Names that the video player uses for the same receivers: its own widget, the widget
        // manager (as the memo names it), the main stage, its My Computer view, the CD burn
        // widget and the video editor that its edit button opens.
        VideoPlayerWidget = Widget_VideoPlayer,
        WIDGET = Manager,
        System = MainStage,
        MainWindow_MyComputer = MYCOMPUTER,
        BurningWidgetWindow = Widget_CDBurn,
        VideoConvertWidgetWindow = Widget_VideoEditor,
        // Name that the video editor uses for itself.
        VideoEditor = Widget_VideoEditor,
        // Name that the main stage's settings use for events only the main stage takes.
        MainOnly = MainStage,
        // Names that the calendar (089) uses.
        SchedulerWidget = Widget_Calendar,
        Calendar = Widget_Calendar,
        EzSync = DeviceStackPannel,
        WorkSpace = ContentTransferMonitoring + 1,
        // Names under which the podcast and music player widgets address the widget manager
        // (easy guide, My Computer), the players, the CD burn widget, the online shop and the
        // device list's transfers.
        HomeThumbnail = Manager,
        ThisWidget = Manager,
        GLOBAL = Manager,
        PlugInAudioPlayer = Widget_MusicPlayer,
        PlugInVideoPlayer = Widget_VideoPlayer,
        PlugInBurn = Widget_CDBurn,
        CALL_FROM_OTHER_WIDGET = Widget_MusicPlayer,
        TRANSFER_MANAGER = DeviceStackPannel,
        Broadcasting = Widget_CDBurn,
        MainContents = Widget_OnlineShop,
        // The preview that the music player tells when it starts playing; nothing listens yet.
        PreviewWidget = WorkSpace + 1,
        // Names that the phone book widget uses: its own events between its views, its jobs
        // started from the device list (075), the shell that opens widgets, and the receiver of
        // its phone-to-phone copy notice (nothing listens yet).
        Phonebook = Widget_PhoneBook,
        PhonebookListView = Widget_Phonebook_ListViewModel,
        PhonebookWidget = Widget_Phonebook_ListViewModel,
        Active = Widget_Phonebook_ListViewModel,
        All = Widget_Phonebook_ListViewModel,
        EasyStart = DeviceStackPannel,
        ShellService = Shell,
        WIDGETMAIN = Shell,
        WIDGETIM = PreviewWidget + 1,
        // Names that the image viewer uses for the CD burn widget, the image editor, My Computer,
        // the main stage and the sending widget itself.
        CDBurner = Widget_CDBurn,
        Editor = Widget_ImageEditor,
        MyComputer = MYCOMPUTER,
        PlayerHome = MainStage,
        Self = WIDGETIM + 1,
        // Names that the image editor uses for itself, the contents manager's photos, the
        // widget manager and the CD burn widget.
        ImageEditor = Widget_ImageEditor,
        PHOTO = Widget_ContentsManager,
        WidgetManager = Manager,
        NDiscWriter = Widget_CDBurn,
        // Names that the main stage (092) reads and sends: its own frame and widget manager, the
        // stage manager, the to-web dialog, the firmware update and the AStore widget, and the
        // receivers that no other name stands for.
        MainStageFrame = MainStage,
        WidgetStageManager = StageManager,
        OutLookBar_Explorer_FileWidget = ToWebSite,
        FirmwareUpdate = Widget_FirmwareUpdate,
        AStoreWidget = Widget_AStore,
        MyContents = Self + 1,
        EventCalendarWiget = Self + 2,
        Shutdown = Self + 3,
        FlashingWizard = Self + 4,
        OTJProcessor = Self + 5,
        ED = Self + 6,
        DownloadManager = Self + 7,
        FullPopup = Self + 8,
        ToWidget = Self + 9,
        DeviceUploader = Self + 10,
        InnerWidgetManager = Self + 11,
        // Name under which the DLNA widget (023) addresses the program that hosts it.
        HOST = MainStage,
        // Names that the contents manager (091) uses.
        PLAYER = Widget_MusicPlayer,
        VIEWER_PHOTO = Widget_ImageViewer,
        EDITOR_PHOTO = Widget_ImageEditor,
        EDITOR_MOVIE = Widget_VideoEditor,
        VIDEO_EDITOR = Widget_VideoEditor,
        CDBURN = Widget_CDBurn,
        CDBURNING = Widget_CDBurn,
        ISOBUIN_WIDGET = Widget_CDBurn,
        ContentsManager = Widget_ContentsManager,
        MainFrame = MainStage,
        Main_StageManager = StageManager,
        ROOT = MainStage,
        Devicemanager = DeviceStackPannel,
        WEB_POPUP = Toweb,
        TUBE_CLIENT = Toweb,
        ContentsManager_MusicArea = InnerWidgetManager + 1,
        PlayerMain_To_PlayerArea = ContentsManager_MusicArea + 1,
        LyricsRangeViewer = PlayerMain_To_PlayerArea + 1,
        SWM = LyricsRangeViewer + 1,
        // Names that the online shop (094) uses: the widget manager, the content transfer
        // monitor, My Computer, and itself as the receiver of drop downloads and store logins.
        Base = Manager,
        CTM = ContentTransferMonitoring,
        Map = Widget_OnlineShop,
        // Names that the AStore widget (035) uses.
        KiesMain = MainStage,
        AStoreManager_MarketingWeb = Widget_AStore,
        // The main stage (092) hands the marketing web's request to the AStore widget under this name.
    }
}
