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
        VMemoPopup = Widget_MemoPopup
    }
}
