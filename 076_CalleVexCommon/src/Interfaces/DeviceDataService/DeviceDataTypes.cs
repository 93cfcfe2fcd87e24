namespace CalleVex.Common.Interfaces.DeviceDataService
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// SIM is pinned to 3, so the first three members count up from zero to 2 and SIM stays 3 even
    /// if a member is inserted before it.
    /// </summary>
    public enum StorageLocationType
    {
        None,
        Local,
        Phone,
        SIM = 3,
        // Names that the device data service uses.
        Both = 4,
        Device = 5,
        TERMINAL = 7,
        // Names that the calendar (089) uses.
        PC = Local,
        // Names that the phone book widget uses.
        WINDOWS_MOBILE = 8,
        File = Local,
        Memory = Phone
    }

    public enum SIMType
    {
        None,
        SIM,
        SIM2,
        USIM,
        // Names that the device data service uses.
        One,
        SIM1,
        SIMTYPE_GSM_SIM,
        SIM_1,
        SIM_NONE,
        Two,
        UNKNOWN,
        // Names that the device data service (024/107) uses.
        SIM3 = 11,
        // Names that the sync providers (116) use.
        NONE = None,
        Gsm = SIMTYPE_GSM_SIM,
        // Names that the Google contacts provider (116) uses.
        SIM_ERR = UNKNOWN,
        // Names that the Yahoo contacts provider (116) uses.
        SINGLESIM_NO_SDNLIST = SIM
    }

    public enum TargetVolume
    {
        System,
        Internal,
        External,
        Osp,
        // Names that the device data service uses.
        KID_MEMORY,
        MASS_MEMORY_STORAGE,
        PHONE_STORAGE,
        SECOND_MASS_MEMORY_STORAGE,
        // Names that the AStore widget (035) uses.
        INTERNAL = Internal,
        EXTERNAL = External,
        OSP = Osp,
        InternalStorage = Internal,
        PhoneData = Internal
    }

    public enum ServiceResponseType
    {
        None,
        Save,
        DontSave,
        Cancel,
        // Names that the device data service uses.
        CANCELED,
        FAIL,
        OK,
        SUCCESS,
        USERCANCEL,
        // Names that the widgets use.
        Completed,
        NothingSended,
        CanceldUnderStorageAmount,
        CanceldByUser,
        DATA_NEED_SYNC_CHECK,
        DATA_SAVED_NORMAL,
        Canceled = CANCELED,
    }

    public enum ServiceState
    {
        None,
        Ready,
        Loading,
        Locked,
        Loaded,
        Saving,
        Saved,
        Closing,
        Closed,
        Failed,
        NotSupport,
        // Names that the device data service uses.
        ACTIVE,
        BACKGROUND_QUICK,
        BadInitialized,
        CHANGES_SAVED,
        COMPLETE,
        COMPLETED,
        CREATED,
        DIRTY,
        DONE,
        IDLE,
        INIT,
        INITED,
        INVALID,
        Initialized,
        IntervalRequirePassword,
        NotSaved,
        Opening,
        PASSWD_WRONG,
        PRIVACYLOCK,
        PRIVATE_MODE,
        RequestPassword,
        RequirePassword,
        SS_LOADDATA,
        SS_PASSWORD_FAIL,
        SS_SAVEDATA,
        SS_SUCCESS,
        SS_WRITE_SUCCESS,
        STATE_COMPLETED,
        STATE_EMPTY,
        STATE_INPUT_PASSWORD,
        SYNCING,
        StopOpen,
        ToBeReset,
        ToSave,
        UPDATED,
        Uninitialized,
        Unknown,
        WAITING,
        WaitingUserResponse,
        WillBeDisposed,
        // Names the CalleVex.UI code uses.
        BACKUP,
        RESTORE,
        LockRelease,
        ExceptionOccured,
        Backuped,
        Opened,
        WaitingClose,
        NotSupportedDevice,
        Screening,
        Restoring,
        Cancelled,
        Delete,
        // Names that the widgets use.
        ServiceBusy,
        Unregistered,
        Revoked,
        Forbidden,
        Disabled,
        Disconnecting,
        DATA_SAVED,
        DATA_CHANGING,
        ERROR,
        DEVICE_IN_USE,
        DATA_CHANGED,
        NOT_SUPPORT = NotSupport,
        NONE = None,
        LOADING = Loading,
        LOADED = Loaded,
        // Names that the message viewer uses.
        FAIL_ACCESS = DATA_CHANGED + 1,
        Sleep,
        Wakeup,
        // Names that the memo widget uses.
        Online,
        Offline,
        Initialize,
        GOT_NEW_ELEMENT,
        Error,
        CONNECTED,
        NotSupported = NotSupport,
        NOT_SUPPORTED = NotSupport,
        SAVED = Saved,
        SAVING = Saving,
        FAILED = Failed,
        CLOSING = Closing,
        CLOSED = Closed,
        INITIALIZED = Initialized,
        // Names that the phone book plug-in (041) uses for a sync's states.
        ServiceIdle = IDLE,
        Success = SS_SUCCESS,
        MemoryFull = 1000,
        // Names that the calendar (089) uses.
        Reading = Loading,
        LoadComplete = Opened,
        LoadFinished = Failed,
        LoadFailed = Failed,
        DataSaving = Saving,
        Writing = Saving,
        Sending = Saving,
        Finished = DONE,
        Privacy = PRIVACYLOCK,
        PrivacyUnlock = LockRelease,
        Synchronizing = SYNCING,
        AvailableTransport = Revoked,
        NoAvailableService = Disabled,
        BusyNow = Forbidden,
        OutOfRetry = 200,
        PostSendData = 201,
        CheckPasswordFinished = 202,
        Unloaded = 203,
        // Names that the phone book widget uses.
        MergeAction = Unloaded + 1,
        Working,
        NotOpen,
        Converting,
        SAVED_RESULT,
        Idle = IDLE,
        Connected = CONNECTED,
        FAIL = Failed,
        IsDataLoaded = Loaded,
        LoadFileDataSucceeded = Loaded,
        StartSave = Loaded,
        SaveFinished = Saved,
        SavedDevice = Saved,
        NotSavePhone = NotSaved,
        ServiceNotInitialized = Uninitialized,
        Retrieving = Loading,
        CANCELING = Cancelled,
        // Names that the device host (071) uses.
        Initial = MemoryFull + 1,
        Merged = Initial + 1,
        Progress = Merged + 1,
        ReadyToUse = Progress + 1,
        READY_FAIL = ReadyToUse + 1,
        TrialVersionOver = READY_FAIL + 1,
        DEVICEDATASERVICE_STATE_DONE_BACKUP = TrialVersionOver + 1,
        DEVICEDATASERVICE_STATE_DONE_RESTORE = DEVICEDATASERVICE_STATE_DONE_BACKUP + 1,
        DEVICEDATASERVICE_STATE_INSUFFICIENT_STORAGE = DEVICEDATASERVICE_STATE_DONE_RESTORE + 1,
        DEVICEDATASERVICE_STATE_INVALID_PARAM = DEVICEDATASERVICE_STATE_INSUFFICIENT_STORAGE + 1,
        DEVICEDATASERVICE_STATE_STOP = DEVICEDATASERVICE_STATE_INVALID_PARAM + 1,
        Canceling = CANCELING,
        Data = Loaded,
        DataSaved = DATA_SAVED,
        Done = DONE,
        DEVICEDATASERVICE_STATE_BACKUP = BACKUP,
        DEVICEDATASERVICE_STATE_RESTORE = RESTORE,
        DEVICEDATASERVICE_STATE_INVALID = INVALID,
        DEVICEDATASERVICE_STATE_NOT_SUPPORT = NotSupport,
        DEVICEDATASERVICE_STATE_READY = Ready,
        EXECUTING = Working,
        REQUEST_CANCEL = CANCELING
    }

    /// <summary>
    /// Values are matched by position, so adding a member anywhere but the end shifts every later
    /// value.
    /// </summary>
    public enum SerivceErrorReason
    {
        None,
        User,
        Successed,
        LoadingFailed,
        InvalidContent,
        NotFound,
        InvalidAccount,
        MemoryFull,
        WMSavingError,
        Fatal_DBFileIsExist,
        Disconnected,
        Timeout,
        Device,
        Unknown,
        // Names that the device data service uses.
        ALREADY_EXIST,
        CAN_NOT_WRITE_DATA,
        COM_EXCEPTION,
        Calendar,
        Connected,
        DEVICE_FULL,
        DEVICE_NOT_READY,
        ERROR_CANCELED,
        Exception,
        FAILED,
        NORMAL,
        NOT_ENOUGH_MEMORY,
        NO_ERROR,
        PERMISSION_DENIED,
        ProfileSelected,
        ReadError,
        TransferCancel,
        UnknownError,
        UserCallbackErrorReason,
        UserCanceled,
        // Names the CalleVex.UI code uses.
        SaveFail,
        OpenClosed,
        SearchDataChanged,
        DeviceDataChanged,
        CustomError,
        NoResponse,
        // Names that the device data service (024/107) uses.
        LoadingMetaDataFailed = 40,
        NoError = None,
        CallingWhileProcess = 41,
        // Names that the widgets use.
        NO_FILE,
        DEVICE_IN_USE,
        // Names that the memo widget uses.
        NOT_MATCHED_SERIAL_NUMBER,
        NOT_MATCHED_LASTWRITE_TIME,
        NOT_MATCHED_HASH_VALUE,
        NOT_MATCHED_FILE_SIZE,
        FIRST_ERROR_RETRY,
        DATA_FULL,
        NO_RESPONSE = NoResponse,
        LOAD_FAIL = LoadingFailed,
        // Names that the sync providers (116) use.
        COMMON_SERVICE_CALL_CONFLICT = CallingWhileProcess,
        COMMON_INCOMPLETED_WORK = 60,
        // Names that the calendar (089) uses.
        AccessDenied = PERMISSION_DENIED,
        Connection_Busy = DEVICE_IN_USE,
        Connection_Fail = Disconnected,
        DataChange = DeviceDataChanged,
        DataCorruption = InvalidContent,
        InvalidData = InvalidContent,
        DataLoad_Fail = LoadingFailed,
        LoadFailed = LoadingFailed,
        DeviceFull = DEVICE_FULL,
        NotEnoughFreeMemory = NOT_ENOUGH_MEMORY,
        WriteMemory_Exceed = MemoryFull,
        ReceiveTimeoutError = Timeout,
        AllocationFailed = 100,
        DataLost = 101,
        OverflowFrameSize = 102,
        StorageBusy = 103,
        UnexpectedResponse = 104,
        // Names that the phone book widget uses.
        DeviceSimUnplugged = UnexpectedResponse + 1,
        CANNOT_LOAD_DATA = ReadError,
        CANNOT_SAVE_DATA = CAN_NOT_WRITE_DATA,
        INVALID_DATA = InvalidContent,
        LOADING_FAILED = LoadingFailed,
        UnknownLoadException = LoadingFailed,
        NOSPACE = MemoryFull,
        DeviceMemoryFull = MemoryFull,
        COMM_ERROR = NoResponse,
        DeviceTimeout = Timeout,
        DeviceInUse = DEVICE_IN_USE,
        DeviceUSBUnplugged = Disconnected,
        ConnectionWasUnavaileble = DeviceDataChanged,
        WM_CAPACITY_NOT_ENOUGH = WMSavingError,
        FileMemoryFull = WMSavingError,
        // Names that the device host (071) uses.
        DataConnFail = DeviceSimUnplugged + 1,
        EXTERNAL = DataConnFail + 1,
        TooLong = EXTERNAL + 1,
        USB_THREAD_CREATE_FAIL = TooLong + 1,
        CANCELED = ERROR_CANCELED,
        ConnFail = Disconnected,
        DEV_DISCONNECTED = Disconnected,
        DMO_DS_AREA_FULL = DEVICE_FULL,
        DSWriteFail = CAN_NOT_WRITE_DATA,
        DeviceBusy = DEVICE_IN_USE,
        GeneralException = Exception,
        INVAILD_ACCOUNT_FAIL = InvalidAccount,
        NotExistsFile = NO_FILE,
        ReceiveInvalid = UnexpectedResponse,
        UnknowType = Unknown,
        WaitNoResponse = NoResponse
    }

    public enum WidgetListViewStyle
    {
        None,
        NormalView,
        GroupView,
        CardView,
        // Names that the device data service uses.
        DataGrid,
        List,
        // Names that the device data service (024/107) uses.
        Unknown = 6,
        // Names that the phone book widget uses.
        Local = 7,
        Normal = List,
        ListiView = List,
        Group = GroupView,
        GroupList = GroupView,
        Card = CardView,
        Device = DataGrid
    }

    public enum SaveFailReason
    {
        None,
        Success,        // 성공
        NoPermissionFile,  // 파일 권한 없음
        NoPermissionFolder,    // 폴더 권한 없음
        Impossible,
        // Names that the device data service uses.
        AuthorityProtect,
        CANT_SAVE_READONLY,
        CAN_NOT_CREATE,
        DirectoryAccessDenied,
        EXCEPTION_HANDLE,
        FailToAccessDevice,
        FileReadonlyDenied,
        NoInitialData,
        NoReason,
        OK,
        READ_ONLY_FILE_PATH,
        ReadOnlyProtect,
        ReadonlyCommitFail,
        SAVEFAIL_NONE,
        SeucrityCommitFail,
        UNKNOWN,
        Unknown,
        WINDOWS_PROTECTED,
        // Names that the widgets use.
        NO_WRITE_PERMISSON,
        FILE_READ_ONLY,
        DISC_INIT_FAIL,
        READ_ONLY,
        // Names that the memo widget uses.
        NOT_ENOUGH_MEMORY,
        // Names that the calendar (089) uses for the same failures as the timetable.
        DeviceSecurityFault = NO_WRITE_PERMISSON,
        OccupiedProcessFault = FILE_READ_ONLY,
        // Names that the phone book widget uses.
        DisableRestrictUser = AuthorityProtect,
        UnableToSaveFileOrDirecory = ReadOnlyProtect,
        // Names that the device host (071) uses.
        Cancel = NOT_ENOUGH_MEMORY + 1,
        NoData = Cancel + 1,
        NONE = None
    }

    public enum SYNC_RESOLVE_TYPE
    {
        /// <summary>
        /// Values are fixed explicitly from 0 to 3, so reordering the members does not change what
        /// each one is worth.
        /// </summary>
        SYNC_RESOLVE_PROMPT = 0x00,
        SYNC_RESOLVE_CONFLICT = 0x01,
        SYNC_RESOLVE_REPLACE = 0x02,
        SYNC_RESOLVE_MAINTAIN = 0x03,
        // Names that the device data service uses.
        SYNC_RESOLVE_COLLISION_LATEST = 4,
        // Names that the device data service (024/107) uses.
        SYNC_RESOLVE_RECENT = SYNC_RESOLVE_COLLISION_LATEST,
        SYNC_RESOLVE_DEVICE_WIN = 5,
    }

    public enum SYNC_STATE
    {
        /// <summary>
        /// SYNC_STATE_END is the zero value, so a SYNC_STATE field left at its default reads as
        /// ended rather than as not yet started.
        /// </summary>
        SYNC_STATE_END, 
        SYNC_STATE_PREPARING,
        SYNC_STATE_RECEIVING,
        SYNC_STATE_RECEIVING_BLOCKED, 
        SYNC_STATE_SENDING,
        SYNC_STATE_SENDING_BLOCKED,
        SYNC_STATE_PREPARED,
        SYNC_STATE_SENDLOG_CHECKED,
        SYNC_STATE_RECEIVELOG_CHECK_BLOCKED, 
        SYNC_STATE_RECEIVELOG_CHECKED
    }

    //sync state
    public struct SYNC_RESULT
    {
        /// <summary>
        /// Every field in this struct is eight bytes wide, so a freshly defaulted result has all
        /// flags at zero and both enum fields at their first member.
        /// </summary>
        public ulong actionID;
        public SYNC_CHANGELOG_TYPE cltype; //action type (ADD, REPLACE, DELETE) 
        public SYNC_TABLES dataType;  //data type (PHONEBOOK, SCHEDULE, TASK etc)
        /// <summary>
        /// Zero means not set and any other value means set, so test it against zero rather than
        /// against one.
        /// </summary>
        public Int64 isBlocked; //blocking flag
        public Int64 isSending; //sync result element flag
        public ulong leftCount;            //AHSYNC_CHANGELOG holding remain count.
        public ulong luid;           //luid after action is completed
        public ulong tempLUID;           //temporary luid after action is completed
    };    
    
    public enum SYNC_TABLES
    {
        SYNCTB_PHONEBOOK,
        SYNCTB_PHONEBOOK_SIM,
        SYNCTB_PHONEBOOK_USIM,
        SYNCTB_GROUP,
        SYNCTB_GROUP_JOIN,
        SYNCTB_SCHEDULE,
        SYNCTB_ANNIVERSARY,
        SYNCTB_DDAY,
        SYNCTB_TASK,
        SYNCTB_MEMO,
        SYNCTB_SMS,
        SYNCTB_MMS,
        SYNCTB_EMAIL,
        SYNCTB_FILE_INFO,
        SYNCTB_FOLDER,
        SYNCTB_FILE,
        SYNCTB_FILE_TYPE,
        /// <summary>
        /// SYNCTB_MAX sits in the middle of the list, so the two diary tables after it are numbered
        /// above it; a loop that stops at SYNCTB_MAX skips them.
        /// </summary>
        SYNCTB_MAX,
        SYNCTB_MYDIARY_ANYLOG,
        SYNCTB_MYDIARY_DIARY
    }

    public enum SYNC_DATASTORE
    {
        SYNC_DS_PHONEBOOK,
        SYNC_DS_CALENDAR,
        SYNC_DS_TASK,
        SYNC_DS_MEMO,
        SYNC_DS_MESSAGE,
        SYNC_DS_FILE,
        SYNC_DS_DDAY,
        SYNC_DS_MMS,
        /// <summary>
        /// SYNC_DS_MAX is not the last member; the two diary stores come after it and fall outside
        /// any range bounded by it.
        /// </summary>
        SYNC_DS_MAX,
        SYNC_DS_MYDIARY_ANYLOG,
        SUNC_DS_MYDIARY_DIARY,
        // Names that the device data service uses.
        SYNC_DATASTORE_CONTACT
    };

    public enum SYNC_CHANGELOG_TYPE
    {
        SYNC_CHANGELOG_NONE,
        SYNC_CHANGELOG_CONFLICT,
        SYNC_CHANGELOG_ADD,
        SYNC_CHANGELOG_DELETE,
        SYNC_CHANGELOG_REPLACE,
        SYNC_CHANGELOG_MOVE,
        SYNC_CHANGELOG_MERGE,
        SYNC_CHANGELOG_ESTIMATION,
        // Names that the device data service uses.
        CLTYPE_CONFLICTDELETE,
        CLTYPE_UPDATE,
        // Names that the device data service (024/107) uses.
        CL_NONE = SYNC_CHANGELOG_NONE,
        CL_UPDATE = SYNC_CHANGELOG_REPLACE,
        CL_DELETE = SYNC_CHANGELOG_DELETE,
        CL_ADD = SYNC_CHANGELOG_ADD,
        CL_CONFLICT = SYNC_CHANGELOG_CONFLICT,
    };

    public enum SYNC_SETTING {
        SYNC_SETTING_NOSYNC,
        SYNC_SETTING_TWOWAY,
        SYNC_SETTING_ONEWAY_TO,
        SYNC_SETTING_ONEWAY_FROM,
        // Names that the device data service uses.
        SYNC_SETTING_NO,
        SYNC_SETTING_YES,
        // Names that the device data service (024/107) uses.
        SYNC_ENABLE = SYNC_SETTING_YES,
    };

    public enum SYNC_TARGET_TYPE
    {
        SYNC_TARGET_PHONE,
        SYNC_TARGET_OUTLOOK,
        // Names that the device data service uses.
        SYNC_TARGET_PC,
        // Names that the device data service (024/107) uses.
        DEVICE = SYNC_TARGET_PHONE,
        OUTLOOK = SYNC_TARGET_OUTLOOK,
    }

    // 폰과 PC Sync 시 진행 상태 정보 확인용, 기존 SyncState와는 차이가 있음 
    public enum SYNC_PROGRESS_STATE
    {
        PROGRESS_STATE_INIT,
        PROGRESS_STATE_PREPARING,
        PROGRESS_STATE_CONNECTING,
        PROGRESS_STATE_RECEIVING,
        PROGRESS_STATE_SENDING,
        PROGRESS_STATE_CLOSING,
        PROGRESS_STATE_END,
        PROGRESS_STATE_CANCEL,
        PROGRESS_STAE_MAX,
        // Names that the device data service uses.
        SYNC_PROGRESS_ENDED,
        SYNC_PROGRESS_READY,
        SYNC_PROGRESS_RECEIVING_DATA,
        SYNC_PROGRESS_RUNNING,
        SYNC_PROGRESS_SENDING_DATA,
        SYNC_PROGRESS_START
    };

    public delegate void SyncProgressHandler(List<SYNC_REPORT> syncReport);

    public enum TwoPhoneModeType
    {
        None,
        Home,
        Business,
        // Names that the device data service uses.
        Both,
        CDMA,
        CDMA_2PHONE,
        DataMode,
        GSM,
        GSM_2PHONE,
        Normal,
        Primary,
        Secondary,
        TWO_PHONE_MODE_STD,
        VoiceMode,
        // Names that the device data service (024/107) uses.
        Disable = 14,
        All = 15,
        ALL_TABLET = 16,
        // Names that the memo widget uses.
        Array,
        // The device host's (071) name: the second phone of a group phone.
        GROUP_PHONE2_MODE = 18
    }

    public delegate void UnInstallCompleted(IAStoreEx astore, bool result);
}
