using System;
using System.Collections.Generic;
using Kies.Interface.Multimedia;

namespace Kies.Interface.Device
{
    /// <summary>
    /// FUS_START event
    /// </summary>
    public delegate void FUSStartHandler(int nBinaryType);

    /// <summary>
    /// Values 0x00-0x04 are implicit, so inserting a member before ModeBackupApplicationReady would
    /// clash with the explicit 0x05.
    /// </summary>
    public enum BackupRestoreMode
    {
        ModeBackup = 0x00,
        ModeRestoreReady,
        ModeRestoreStart,
        ModeRestoreCancel,
        ModeRestoreFinish,
        ModeBackupApplicationReady = 0x05,
        ModeBackupApplicationStart = 0x06,
        ModeRestoreApplicationStart = 0x07,
        ModeRestore = 0x08,
        // Names that the device host (071) uses.
        ModeRestoreFail = ModeRestore + 1,
        Application = ModeRestoreFail + 1,
        Backup_Init = Application + 1,
        Export = Backup_Init + 1,
        INITEX = Export + 1,
        SAVEAPP = INITEX + 1,
        GETLISTING = SAVEAPP + 1,
        GETAPPBIN = GETLISTING + 1,
        RESTOREAPP = GETAPPBIN + 1,
        Default = ModeBackup,
        application_Ready = ModeBackupApplicationReady,
        application_start = ModeBackupApplicationStart,
        Restore = ModeRestore,
        RESTORE = ModeRestore,
        Restoring = ModeRestoreStart,
        FINISH = ModeRestoreFinish
    }

    /// <summary>
    /// Combine content kinds with |. UNKNOWN covers all low 16 bits, so it overlaps every flag from
    /// CONFIGURATION to OTHERS.
    /// </summary>
    [Flags]
    public enum BackupRestoreContent
    {
        NONE = 0x00000000,
        CONFIGURATION = 0x00000001,
        BOOKMARK = 0x00000002,
        PHONEBOOK = 0x00000004,
        CALENDAR = 0x00000008,
        MEMO = 0x00000010,
        TASK = 0x00000020,
        PHONEBOOKGROUP = 0x00000080,
        MUSIC = 0x00000100,
        PHOTO = 0x00000200,
        VIDEO = 0x00000400,
        OTHERS = 0x00000800,
        /// <summary>
        /// The high bits here do not mean the same as in BackupRestoreItem: 0x01000000 is MINIDIARY
        /// there and 0x04000000 is EBOOK.
        /// </summary>
        PODCAST = 0x01000000,
        SMS = 0x04000000,
        MMS = 0x08000000,
        ETC = 0x10000000,
        UNKNOWN = 0x0000FFFF,
        // Names that the device host (071) uses. Its kinds of its own take free single bits (EMAIL,
        // CALLLOG and APPLICATIONS the bits of BackupRestoreItem's EMAIL, CALL and APPLICATION).
        EMAIL = 0x00001000,
        CALLLOG = 0x00008000,
        APPLICATIONS = 0x00010000,
        APPLICATIONDATA = 0x00020000,
        LOCALAPPLICATIONS = 0x00040000,
        LOCALAPPLICATIONDATA = 0x00080000,
        ALBUMS = 0x00100000,
        EBOOKS = 0x00200000,
        MY_FILES = 0x00400000,
        MYFILEDATA = 0x00800000,
        SEAMLESS_PHONEBOOK = 0x02000000,
        ContentsTotalCount = 0x20000000,
        // The MDG conversion lists Phonebook and PhoneBook as two kinds.
        Phonebook = 0x40000000,
        PhoneBook = PHONEBOOK,
        DEVICEMDM_PBOOK = PHONEBOOK,
        Calendar = CALENDAR,
        DEVICEMDM_SCHEDULE = CALENDAR,
        Memo = MEMO,
        DEVICEMDM_NOTE = MEMO,
        BookMark = BOOKMARK,
        CONTENT_BOOKMARK = BOOKMARK,
        Message = SMS,
        CONTENT_MESSAGES = SMS,
        Music = MUSIC,
        AUDIO = MUSIC,
        CONTENT_RINGTONE = MUSIC,
        Photo = PHOTO,
        CONTENT_IMAGES = PHOTO,
        Video = VIDEO,
        CONTENT_VIDEO = VIDEO,
        Podcast = PODCAST,
        CONTENT_PODCAST = PODCAST,
        OtherContents = OTHERS,
        CONTENT_SOUND = OTHERS
    }

    /// <summary>
    /// Unsigned so SMEMO2 can use bit 31 (0x80000000). A signed int cannot hold that value as a
    /// positive flag. The device's items fill the low 32 bits; the kinds of the device host (071)
    /// that the device has no bit for take bits from 32 upward.
    /// </summary>
    [Flags]
    public enum BackupRestoreItem : ulong
    {
        NONE = 0x00000000,
        CONFIGURATION = 0x00000001,
        BOOKMARK = 0x00000002,
        PHONEBOOK = 0x00000004,
        CALENDAR = 0x00000008,
        MEMO = 0x00000010,
        TASK = 0x00000020,
        /// <summary>
        /// Has no counterpart in BackupRestoreContent, which lists SMS and MMS separately.
        /// </summary>
        MESSAGE = 0x00000040,
        PHONEBOOKGROUP = 0x00000080,
        MUSIC = 0x00000100,
        PHOTO = 0x00000200,
        VIDEO = 0x00000400,
        OTHERS = 0x00000800,

        EMAIL = 0x00001000,
        ACCOUNT = 0x00002000,
        NETWORK = 0x00004000,
        CALL = 0x00008000,
        APPLICATION = 0x00010000,
        DRM = 0x00020000,
        SNOTE = 0x00040000,
        SPLANNER = 0x00080000,
        TMEMO2 = 0x00100000,
        JAVA = 0x00200000,
        NAVIGATION = 0x00400000,
        WIDGET = 0x00800000,
        MINIDIARY = 0x01000000,
        PENMEMO = 0x02000000,
        EBOOK = 0x04000000,
        CALENDARGROUP = 0x08000000,
        TASKGROUP = 0x10000000,
        MUSICPLAYLIST = 0x20000000,
        SMEMO = 0x40000000,
        SMEMO2 = 0x80000000,
        // Names that the device host (071) uses.
        None = NONE,
        BACKUP_NONE = NONE,
        BNR_CONTENT_NULL = NONE,
        Configuration = CONFIGURATION,
        Config = CONFIGURATION,
        CONFIG = CONFIGURATION,
        BNR_CONTENT_CONFIGURATION = CONFIGURATION,
        DEVICE_SETTINGS = CONFIGURATION,
        Device_Setting = CONFIGURATION,
        SOUND_SETTING_OPT = CONFIGURATION,
        Bookmark = BOOKMARK,
        BNR_CONTENT_BOOKMARK = BOOKMARK,
        DCF = BOOKMARK,
        Others_Bookmark_Wireless = BOOKMARK,
        PhoneBook = PHONEBOOK,
        Phonebook = PHONEBOOK,
        Contact = PHONEBOOK,
        CONTACT = PHONEBOOK,
        CONTACTS = PHONEBOOK,
        BNR_CONTENT_PHONEBOOK = PHONEBOOK,
        Calendar = CALENDAR,
        SCHEDULE = CALENDAR,
        BNR_CONTENT_CALENDAR = CALENDAR,
        Memo = MEMO,
        BNR_CONTENT_MEMO = MEMO,
        Task = TASK,
        Todo = TASK,
        ToDoList = TASK,
        BNR_CONTENT_TASK = TASK,
        Message = MESSAGE,
        SMS = MESSAGE,
        Message_Sms = MESSAGE,
        BNR_CONTENT_MESSAGE = MESSAGE,
        Music = MUSIC,
        Audio = MUSIC,
        AUDIO = MUSIC,
        BACKUP_MUSIC_CONTENTS = MUSIC,
        BNR_CONTENT_MUSIC = MUSIC,
        Photo = PHOTO,
        Image = PHOTO,
        IMAGE = PHOTO,
        Picture = PHOTO,
        BACKUP_IMAGE_CONTENTS = PHOTO,
        BNR_CONTENT_PHOTO = PHOTO,
        Video = VIDEO,
        BACKUP_VIDEO_CONTENTS = VIDEO,
        BNR_CONTENT_VIDEO = VIDEO,
        Others = OTHERS,
        OTHER = OTHERS,
        BNR_CONTENT_OTHER = OTHERS,
        Email = EMAIL,
        BNR_CONTENT_EMAIL = EMAIL,
        Account = ACCOUNT,
        AccountInfo = ACCOUNT,
        BNR_CONTENT_ACCOUNT = ACCOUNT,
        Network = NETWORK,
        NETWORKS = NETWORK,
        NetworkSetting = NETWORK,
        Network_Setting = NETWORK,
        Wifi_AP_Setting = NETWORK,
        NETWORKBOOKMARK = NETWORK,
        BOOKMARK_N_NETWORK = NETWORK,
        BNR_CONTENT_NETWORK = NETWORK,
        Call = CALL,
        CallLog = CALL,
        Calllog = CALL,
        Call_Log = CALL,
        CALLLOG = CALL,
        BNR_CONTENT_CALL = CALL,
        Application = APPLICATION,
        Apps = APPLICATION,
        Application1_0 = APPLICATION,
        NORMALAPPLICATION = APPLICATION,
        BACKUP_APK = APPLICATION,
        BNR_CONTENT_APP = APPLICATION,
        DRM_v2_0 = DRM,
        BNR_CONTENT_DRM = DRM,
        SNote = SNOTE,
        BNR_CONTENT_SNOTE = SNOTE,
        SPlanner = SPLANNER,
        Splanner = SPLANNER,
        SCHEDULER = SPLANNER,
        TMemo2 = TMEMO2,
        BNR_CONTENT_S_PLANNER = TMEMO2,
        Java = JAVA,
        JavaApp = JAVA,
        ATTACHEDAPPLICATION = JAVA,
        Navigation = NAVIGATION,
        NAVI = NAVIGATION,
        Device_Navi_Set = NAVIGATION,
        BNR_CONTENT_NAVI = NAVIGATION,
        Widget = WIDGET,
        WIDGETAPPLICATION = WIDGET,
        MiniDiary = MINIDIARY,
        Minidiary = MINIDIARY,
        iDiary = MINIDIARY,
        BNR_CONTENT_MINIDIARY = MINIDIARY,
        PenMemo = PENMEMO,
        Penmemo = PENMEMO,
        PEN_MEMO = PENMEMO,
        BNR_CONTENT_PENMEMO = PENMEMO,
        EBook = EBOOK,
        Ebook = EBOOK,
        eBook = EBOOK,
        BACKUP_EBOOK_CONTENTS = EBOOK,
        BNR_CONTENT_EBOOK = EBOOK,
        SMemo = SMEMO,
        BNR_CONTENT_SMEMO1 = SMEMO,
        SMemo2 = SMEMO2,
        BNR_CONTENT_SMEMO = SMEMO2,
        // More names that the device host (071) uses; All is every item at once.
        PersonalCalendar = CALENDAR,
        Group = PHONEBOOKGROUP,
        PIMS = PHONEBOOK,
        All = 0xFFFFFFFF,
        // The device host's names for items above: Usage is the "etc" files, TouchMemo the TMemo2
        // item, NAVI2 the S Planner's BnR content. Settings, System and the file configuration
        // are parts of the configuration backup; Security is sent to the device as bit 16.
        Usage = OTHERS,
        TouchMemo = TMEMO2,
        BNR_CONTENT_NAVI2 = SPLANNER,
        BACKUP_PHONE = PHONEBOOK,
        Settings = CONFIGURATION,
        System = CONFIGURATION,
        FileConfiguration = CONFIGURATION,
        _FileConfiguration = CONFIGURATION,
        Environment_Setting = CONFIGURATION,
        Account_Email_Setting = ACCOUNT,
        Security = MEMO,
        // Kinds of the device host's own, with no device bit.
        Bookmark_SBrowser = 0x100000000,
        AL_CALL = 0x200000000,
        AIRBUTTONSMEMO = 0x400000000,
        AutomatableSetting = 0x800000000,
        App_Settings = 0x1000000000,
        AppDataDelete = 0x2000000000,
        Application_Delete = 0x4000000000,
        Application_ExceptFillApp = 0x8000000000,
        CalendarTask = 0x10000000000,
        CalendarAttach = 0x20000000000,
        TaskAttach = 0x40000000000,
        Wallpaper = 0x80000000000,
        Sticker = 0x100000000000,
        TMemo = 0x200000000000,
        SMemo_Book = 0x400000000000,
        BACKUP_DATA_DATA = 0x800000000000,
        COMMON = 0x1000000000000
    }

    /// <summary>
    /// BackupRestoreItem gives most values several names, and ToString may return any of them:
    /// KindName gives the value's first-declared name, the kind's own (PHOTO, never Image).
    /// </summary>
    public static class BackupRestoreItemNames
    {
        public static string KindName(this BackupRestoreItem item)
        {
            foreach (System.Reflection.FieldInfo field in typeof(BackupRestoreItem).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
            {
                if ((BackupRestoreItem)field.GetValue(null) == item)
                {
                    return field.Name;
                }
            }
            return item.ToString();
        }
    }

    [Flags]
    public enum BackupRestoreWMItem : int
    {
        NONE = 0x00000000,
        WMMYDOC = 0x00000001,
        WMPIMS = 0x00000002,
        // Names that the device host (071) uses.
        MyDocs = WMMYDOC,
        CONTENTS_EXTERNAL_MEMORY = WMMYDOC,
        Phonebook = WMPIMS,
        CONTENTS_ADDRESSBOOK = WMPIMS
    }

    public enum DeviceOperation
    {
        Synchronizing,
        Transferring,
        Editing,
        Playing,
        Burning,
        Ripping,
        Activity,
        FirmwareUpdate,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        Synchronization = Synchronizing,
        Transfer = Transferring,
        Edit = Editing,
        Play = Playing,
        Burn = Burning,
        Rip = Ripping,
        Active = Activity,
        // Names that the device data service (024/107) uses.
        None = 8,
        Cancel = 9,
        // Names that the device service (104) uses.
        FILE = Transfer,
    }

    /// <summary>
    /// No explicit values, so the order fixes the numbers, with NONE last.
    /// </summary>
    public enum ConnectionMode
    {
        Modem,
        FENLEVEL, // Mass Storage Class, Windows Explorer Mode
        MMDA,
        MTP, // Media Transfer Protocol
        BLUETOOTH,
        HSP, // Quavilor Print
        NETWORK,
        SYMBIAN_S60,
        WINDOWS_MOBILE,
        NONE,
        AUTO_POPUP,
        IntegratedMTP,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        UMS,
        UMS_FENLEVEL,
        MAIN,
        MMDB,
        CDROM,
        MOUNTED,
        A_UMS,
        DEVICE_SENDONLY,
        OBEX_MODE,
        MASS_STORAGE,
        QUAVILOR_MODE,
        USB_NPS,
        USB_UMS,
        ADB,
        OMCAGENT,
        USB,
        WPD,
        WPD_ST,
        // Kind that the firmware downloaders (007) use.
        DeviceMode,
        // Kinds that the device plug-ins (045, 059, 006) use.
        General,
        Composite,
        MTPMTP,
        APPAOAMTP,
        Camera,
        Both,
        Charge,
        MODEM = Modem,
        WM = WINDOWS_MOBILE,
        WinMo = WINDOWS_MOBILE,
        QUAVILOR_SYMBIAN = SYMBIAN_S60,
        USB_MTP = MTP,
        MTP_USB = MTP,
        ST_USB = UMS,
        StorageMode = UMS,
        // Names that the firmware update common part (009) uses for members above.
        WiFi = NETWORK,
        USBMSC = FENLEVEL,
        // Name that the device music plug-in (059) uses for a member above.
        Unknown = NONE,
        // Names that the device data service (024/107) uses.
        Mtp = MTP,
        eUMS = Charge + 1,
        Ecs = Charge + 2,
        Bluetooth = BLUETOOTH,
        Ums = UMS,
        USB_DM = Charge + 3,
        Scs = Charge + 4,
        OTA = Charge + 5,
        // Names that the device service (104) uses.
        MSTORAGE = MASS_STORAGE,
        MassStorage = MASS_STORAGE,
        ACCESSORY = 0x7100,
        External = 0x7101,
        PHONE = 0x7102,
        USB_BUILD_IN = 0x7103,
        VIRTUAL = 0x7104,
        // Names that the sync providers (116) use.
        Storage = UMS,
        PC_Sync = Charge + 6,
        PIM = Charge + 7,
        // Names that the device host (071) uses.
        BlueTooth = BLUETOOTH,
        WPD_CONNECTION_MODE_FULL = WPD,
        Custom = Charge + 8,
        CONNECT_MODE_PC_TO_MOBILE_BACKUP_RESTORE = Charge + 9
    }

    public enum DeviceType
    {
        PHONE,
        MP3,
        CAMERA,
        CAMCORDER,
        ETC,
        WATCH,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        PMP,
        UNKNOWN,
        Portable,
        MediaExtender,
        Removable,
        TV,
        WirelessStorage,
        // Kinds that the firmware downloaders (007) use.
        Broadcom,
        SERIAL_DEVICE,
        Phone = PHONE,
        // Names that the device service (104) uses.
        Android = 0x7100,
        PC = 0x7101,
        // Names that the device host (071) uses.
        UMS = 0x7102,
        KIES_MOBILE = 0x7103,
        IPODTouch = 0x7104
    }

    public enum DeviceConnectMode
    {
        Cable,
        Bluetooth,
        WiFi,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        MEMORY_ROM,
        NO_MEMORY_ROM,
        NORMAL_ONLY,
        NETWORK,
        // Modes of a composite device's parent that the device plug-ins (045, 059) use.
        UMS,
        FENLEVEL,
        MTP,
        // Names that the device service (104) uses.
        MS = UMS,
        PCSync = 0x7100,
        PC_SYNC_MODE = PCSync,
        REMOTE = 0x7101,
        // Names that the sync providers (116) use.
        kMTP = MTP,
        kUMS = UMS,
        // Names that the device host (071) uses.
        ETHERNET = REMOTE + 1,
        USBAOAP = ETHERNET + 1,
        WIFI_CONNECTED = USBAOAP + 1,
        BT = Bluetooth,
        USB = Cable,
        WIFI = WiFi,
        // Names that the main frame (103) uses: a device served through its web server, and the
        // mode its Bluetooth popup waits for.
        WEBSERVER = WIFI_CONNECTED + 1,
        Connect = Bluetooth
    }

    /// <summary>
    /// Gaps between values leave room to add codes inside each range.
    /// </summary>
    public enum DeviceConnectionErrorCode
    {
        Opened = 0,
        Closed = 1,
        Closing = 2,
        Error = 100,
        UnknownError = 200,
        NotifyMessage = 300,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        SUCCESS = Opened,
        SUCCESS_CLOSED = Closed,
        CLOSING = Closing,
        // Names that the device host (071) uses.
        ERR_LOST_CONNECTION = 101,
        ERR_CHARGE_ONLY_MODE = 102,
        ERR_WAIT_THREAD_TIMEOUT = 103,
        phone_disconnected = 104,
        scp_connecting = 105,
        transmission_stopped = 106
    }

    /// <summary>
    /// Declared values run 0x00-0x11. RESERVED (0x12) comes just after the last key type.
    /// </summary>
    public enum EmergencyKeyType
    {
        UNKNOWN = 0x00,

        NO_TOUCH_KOREA = 0x01,
        TOUCH_KOREA = 0x02,
        WINKR = 0x03,
        WINCE = 0x04,
        NORMAL = 0x05,

        ANDROID_OK = 0x06,
        ANDROID_HOME = 0x07,
        ANDROID_TWO_BUTTON = 0x08,

        ANDROID_TWO_BUTTON_HOME = 0x09,
        ABROAD_CDMA = 0x0A,
        ANDROID_UPDOWN_PWR_OFF = 0x0B,
        ANDROID_POWER_ONLY = 0x0C,
        ANDROID_UP_HOME_PWR = 0x0D,
        BROADCOM_DOWN_NINE = 0x0E,
        DOWN_HOLD_CABLE = 0x0F,
        ANDROID_NUM_PWR = 0x10,
        ANDROID_AUTO_REBOOT = 0x11,

        RESERVED = 0x12,
        // Kinds that the firmware downloaders (007) use.
        VolumeDown_PowerKey,
        Tx_Rx_GND_PowerOn,
        INTERNAL_VOLUME_DOWN,
        EMERGENCY_KEY_TYPE_1,
        EMERGENCY_KEY_TYPE_2
    }

    /// <summary>
    /// Progress events carry the percentage in the progress argument of DownloadResultFunc.
    /// </summary>
    public enum DownloadInfo
    {
        NOT_READY = 0x00,
        BATTERY_ERROR = 0x01,

        CHECK_BINARY = 0x02,
        DOWN_START = 0x03,
        DOWN_ERROR = 0x04,

        PROGRESS = 0x05,
        FINISH = 0x06,

        WAIT_START = 0x07,
        WAIT_END = 0x08,

        FOTA_RESTART = 0x09,
        FOTA_DELETE = 0x0A,
        // Names that the firmware downloaders (007) use: their own kinds first, then their names for the members above.
        EraseFlashMemory,
        WaitDeviceReady,
        DownloadingBinary,
        CopyRetryBinary,
        Error4,
        DownFileListSetting,
        DownBinary,
        DownloadFFU,
        SendingSWCversion,
        DownloadInfo_END_FORMAT,
        TIMEOUT,
        ERROR = DOWN_ERROR,
        DownloadInfo_ERR = DOWN_ERROR,
        COMPLETE = FINISH,
        END = FINISH,
        DownloadInfo_END = FINISH,
    }
    public delegate void DownloadResultFunc(DownloadInfo ex, double progress, string displayStr);

    /// <summary>
    /// The numbers differ from DownloadInfo. Progress is 0x03 here and 0x05 there, so values cannot
    /// be cast between the two.
    /// </summary>
    public enum DownInfo
    {
        NoDevice = 0x00,
        DownloadError = 0x01,
        DownStart = 0x02,
        Progress = 0x03,
        FileStart = 0x04,
        FileEnd = 0x05,
        CryptStart = 0x06,
        CryptoEnd = 0x07,
        CryptoError = 0x08,
        UnzipStart = 0x09,
        Finish = 0x0a
    }

    public delegate void DownResultFunc(DownInfo ex, double progress, string displayStr);

    /// <summary>
    /// Firmware update check error
    /// </summary>
    public enum ErrorType
    {
        NoError = 0x00,
        LatestVersion,
        NotSupportFirmware,
        Internet,
        IncorrectXML,
        NoValidData,
        EmptyResponse,
        Etc,
        LimitFusService,
        // Names that the firmware update common part (009) uses for the members above.
        GeneralError = Etc,
        AlreadyUpgradedVersion = LatestVersion,
        ConnectionFail = Internet,
        XmlParseError = IncorrectXML,
        SocketSendError = NoValidData,
        SocketRecvError = EmptyResponse,
        // Names that the firmware downloaders (007) use for members above.
        None = NoError,
        NOT_SUPPORT_APP = NotSupportFirmware,
        // The main frame's (103) first value of a firmware error, before a check sets it.
        Unknown = LimitFusService + 1
    }

    /// <summary>
    /// Firmware update check completed event
    /// </summary>
    public delegate void CallCheckUpdateDeviceCompletedHandler(IFUSUpdateDeviceInfo info, IFUSFirmwareException firmwareException);

    /// <summary>
    /// FUS_CLOSE_CONNECT_ALL event
    /// </summary>
    public delegate void FUSCloseConnectAllDeviceHandler();

    /// <summary>
    /// FUS_LOCAL_POPUP event
    /// </summary>
    public delegate void FUSLocalPopUpEventHandler();

    public delegate void DeviceEventHandler(IDeviceHelper deviceHelper);

    public delegate void DeviceOpenedEventHandler(IDeviceInfo device);

    public delegate void DirectEventHandler(object sender, FileServiceEventArgs e);

    public delegate void BeginFuncDelegate(object state);

    public delegate bool ExecCallback(CallbackInfo info);

    public enum DisconnectionOrigin
    {
        ViaCableRemove,
        ViaDeviceSecureWindow,
        ViaDisconnectionButton,
        ViaIncommingCall,
        ViaInternetConnector,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        ENABLEDRIVE,
        // Name that the firmware downloaders (007) use for a member above.
        UserSelect = ViaDisconnectionButton,
        // Names that the device data service (024/107) uses.
        REMOVED = ViaCableRemove,
    }

    public enum CallStatus
    {
        List = 0x00,
        Create,
        Delete,
        Progress,
        Cancel,
        Rename,
        MetaData,
        End,
        // Names that the firmware update common part (009) uses for a transfer's end and cancel.
        CancelCompleted,
        // Names that the firmware downloaders (007) use: their own kind first, then their names for the members above.
        START,
        Completed = End,
        Canceling = Cancel,
        PROGRESS = Progress,
        END = End,
        CANCEL = Cancel,
        // Names that the device music plug-in (059) uses: its own kind first, then its names for members above.
        Error = CancelCompleted + 2,
        Ready = START,
        Running = Progress,
        Finished = End,
        // Names that the device data service (024/107) uses.
        Success = 11,
        Complete = End,
        Fail = Error,
        SUCCESS = Success,
        Failed = Error,
        FAIL = Error,
        Cancelled = Cancel,
        EndTransfer = 12,
        // Names that the device service (104) uses.
        COMPLETE = Complete,
        Canceled = Cancelled,
        Finish = Finished,
        Metadata = MetaData,
        OperationCompleted = Completed,
        Renamed = Rename,
        UNKNOWN_ERROR = Error,
        device_working = Running,
        job_start = Progress,
        job_finish = END,
        None = 0x7100,
        FailToListPlaylist = 0x7101,
        PlaylistItemDeleted = 0x7102,
        TransferredCount = 0x7103,
        WriteToDevice = 0x7104,
        list_end = 0x7105,
        // Names that the sync providers (116) use.
        STATUS_DATA = Progress,
        STATUS_JOB_COMPLETED = End,
        Start = START,
        Transferring = Progress,
        // Name that the AStore plug-in (044) uses for the end of a file's transfer.
        Pop = End,
        // Names that the device host (071) uses.
        GetMsgFileCount = list_end + 1,
        Idle = GetMsgFileCount + 1,
        RequestApi = Idle + 1,
        SwitchingProcess = RequestApi + 1,
        StatusTransferFile = SwitchingProcess + 1,
        StatusFileInfo = StatusTransferFile + 1,
        Update = StatusFileInfo + 1,
        CS_EVENT_MESSAGE = Update + 1,
        CS_TC_FILE = CS_EVENT_MESSAGE + 1,
        CS_TC_FOLDER = CS_TC_FILE + 1,
        ALL_COMPLETED = CS_TC_FOLDER + 1,
        FinalMessage = ALL_COMPLETED + 1,
        Incomplete = FinalMessage + 1,
        Send_Finished = Incomplete + 1,
        StatusProgress = Progress,
        StatusUserCanceled = Cancel,
        StatusEnded = End,
        ListEnd = list_end,
        CS_EVENT_FINISHED = End,
        CS_ERROR = Error,
        OperationComplete = OperationCompleted,
        Processing = Progress
    }

    /// <summary>
    /// Success is zero. Duplicate reports an item that already exists.
    /// </summary>
    public enum CallError
    {
        Success = 0x00,
        Fail,
        NotEnoughMemory,
        Duplicate,
        NotInstallCodec,
        NotSupportDRMFile,
        PathNotFound,
        NotSupportUnlimitPackage,
        CallingError,
        // Names that the firmware update common part (009) uses.
        Cancel,
        None = Success,
        // Name that the firmware downloaders (007) use.
        FAIL = Fail,
        // Name that the device music plug-in (059) uses for a member above.
        NonError = Success,
        // Names that the device service (104) uses.
        Failed = Fail,
        Error = Fail,
        OPERATION_ERROR = Fail,
        NONE = None,
        NoError = None,
        NO_ERROR = None,
        AlreadyExistError = Duplicate,
        ERR_FULL_STORAGE = NotEnoughMemory,
        TargetMemoryFull = NotEnoughMemory,
        FILE_NOT_FOUND_ERROR = PathNotFound,
        Unknown = 0x7100,
        UNKNOWN = Unknown,
        UNKNOWN_ERROR = Unknown,
        Device = 0x7101,
        Disconnected = 0x7102,
        ERR_DENIED_FROM_MODEL = 0x7103,
        FileSize = 0x7104,
        FreeSizeInteralError = 0x7105,
        IllegalParameter = 0x7106,
        MessageBox_Disable_Operation = 0x7107,
        NotSupportedFile = 0x7108,
        Write = 0x7109,
        // Names that the sync providers (116) use.
        CodecError = NotInstallCodec,
        FileExist = Duplicate,
        RespFileExists = Duplicate,
        // Name that the AStore plug-in (044) uses.
        Disconnect = Disconnected,
        // Names that the device host (071) uses.
        False = Write + 1,
        DeviceConnectionFail = False + 1,
        FailInitialize = DeviceConnectionFail + 1,
        _ErrorHasNoMediaStorage = FailInitialize + 1,
        CE_NOERROR = Success,
        _NoError = Success,
        CE_NOTENOUGHSPACE = NotEnoughMemory,
        fail = Fail
    }

    public enum EventMode
    {
        Created = 0x00,
        Deleted,
        Ended,
        Canceled,
        Updated,
        PlaylistUpdate,
        BnRCreated,
        // Names that the file service part (105) uses for the members above.
        EMOD_CREATED = Created,
        EMOD_DELETED = Deleted,
        EMOD_UPDATED = Updated,
        // Names that the device service (104) uses.
        EVENTMODE_DELETE = Deleted,
        ADD = Created,
        CANCEL = Canceled,
        ListingFinished = Ended,
        REBUILD = 0x7100,
        TransferNotInPCFile = 0x7101,
    }

    /// <summary>
    /// Selects which key the duplicate cache compares: local source, target path or PUOID.
    /// </summary>
    public enum CompareDuplicateCache
    {
        LocalSource = 0x00,
        TargetPath,
        PUOID,
        // Names that the device service (104) uses.
        Path = TargetPath,
        SourcePath = LocalSource,
        Name = 0x7100,
    }

    public enum ConvertPopupResult
    {
        None = 0x00,
        YesConvert,
        YesSkip,
        No,
        // Names that the device service (104) uses.
        NONE = None,
        YES = YesConvert,
        NO = No,
        // Names that the sync providers (116) use.
        CONVERT_ALL_SYNC = YesConvert,
        SYNC_EXCEPT_FORMAT_CONVERT = YesSkip
    }

    public enum AsyncCommandType
    {
        None = 0x00,
        Import,
        Export,
        TransferOtherDevice,
        // Names that the device host (071) uses.
        BatchImport,
        BatchExport,
        BatchTransfer,
        SUPPORT_API
    }

    public enum AsyncObexStatus
    {
        Ok = 0x00,
        AsyncWorking,
        InvalidCatgegory,
        Fail,
        None,
        // Names that the device data service (024/107) uses.
        Unknown = 5,
        Success = Ok,
        FailNeedApp = 6,
        FailCompareSW = 7,
        Canceled = 8,
        // Names that the device host (071) uses.
        SUCCESS = Ok
    }

    public enum AsyncObexType
    {
        Phonebook = 0x00,
        Calendar,
        SMS,
        MMS,
        Task,
        Memo,
        SPlanner,
        SMemo,
        CallLog,
        Etc,
        // Names that the device data service (024/107) uses.
        Video = 10,
        Images = 11,
        Calendaer = Calendar,
        PlayList = 12,
        Music = 13,
        Contacts = Phonebook,
        JustAFile = 14,
        App = 15,
        MusicAll = 16,
        Media = 17,
        // Names that the device host (071) uses.
        Mtd = Media + 1,
        PHONEBOOK = Phonebook,
        Calllog = CallLog
    }

    /// <summary>
    /// Data type of an attribute
    /// </summary>
    public enum DataType
    {
        None = 0x00,
        Boolean,
        Number,
        Char,
        Float,
        PhoneNumber,
        String,
        DateTime,
        Enumeration
    }

    /// <summary>
    /// Internal and external default folders for one media type, with the longest name allowed.
    /// </summary>
    public struct DefaultFolder
    {
        public int MaxNameLen;
        public EMediaType MediaType;
        public string InternalDefaultFolder;
        public string ExternalDefaultFolder;
    }

    public struct AudioCodecInfo
    {
        public string audioCodec;
        public int samplingrates;
        public int bitrates;
        public int channels;
    }
}
