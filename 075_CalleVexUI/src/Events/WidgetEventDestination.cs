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
        Manager,

        // Names the video converter uses for the same widgets.
        VideoConverter = Widget_VideoConverter,
        ConvertWidget = Widget_VideoConverter,
        MainWindowWidget = Widget_VideoConverter,
        ConvertingWidget = Widget_VideoConvertingPopup,
        MainWindow = MainStage,
        // Names the widget code uses: the contents manager, the main stage's My Computer, the
        // CD burn widget's cloud registration and the thumbnail list.
        CLOUD_CDBURN = MAIN + 1,
        THUMBNAIL_VLIST = MAIN + 2,
        CONTENTSMANAGER = Widget_ContentsManager,
        MYCOMPUTER = MainStage,
        // Names that the message viewer uses.
        MessageViewer = THUMBNAIL_VLIST + 1,
        MessageEditor,
        Shell,
        // Names that the memo widget uses.
        MemoWidget = Widget_Memo,
        VMemoPopup = Widget_MemoPopup,
        // Names that the to-web dialog uses.
        MainPopup = Shell + 1,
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
        // Names that the online shop (094) uses: the widget manager, the content transfer
        // monitor, My Computer, and itself as the receiver of drop downloads and store logins.
        Base = Manager,
        CTM = ContentTransferMonitoring,
        MyComputer = MYCOMPUTER,
        Map = Widget_OnlineShop,
        // Names that the AStore widget (035) uses.
        KiesMain = MainStage,
        AStoreManager_MarketingWeb = Widget_AStore,
        // The main stage (092) hands the marketing web's request to the AStore widget under this name.
        AStoreWidget = Widget_AStore
    }
}
