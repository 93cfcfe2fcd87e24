/*
 * Defines numeric profile-category keys as one enum per feature area, each starting at its own
 * base, from 0x10000 for images up to 0x170000. The bases are far enough apart that none of these
 * ranges overlap. PROFILECATEGORY_DEVICE and ViewerType instead count up from zero. A member
 * without a value takes the previous value plus one, so inserting or moving such a member
 * renumbers every member after it. Several enums also add alias names that reuse a value already
 * defined.
 */
using System;

namespace CalleVex.Common.Util
{
    /// <summary>
    /// Every key is written out, running 0x40000 to 0x40004, so reordering these members does not
    /// change any value.
    /// </summary>
    public enum PROFILECATEGORY_USERCREATE
    {
        UCI_DefaultFolder = 0x40000,
        UCQ_DefaultFolder = 0x40001,
        TXT_DefaultFolder = 0x40002,
        DATACAST_DefaultFolder = 0x40003,
        SMI_DefaultFolder = 0x40004,
    }

    /// <summary>
    /// Takes 0x13000 and 0x13001, which lie above the image range (ending at 0x1001C) and below the
    /// music range at 0x20000.
    /// </summary>
    public enum PROFILECATEGORY_FLASH
    {
        DefaultInternalFolder = 0x13000,
        DefaultExternalFolder = 0x13001,
    }

    /// <summary>
    /// All members are explicit hex and run without gaps from 0x14000 to 0x14019, so the next free
    /// key here is 0x1401A.
    /// </summary>
    public enum PROFILECATEGORY_BACKUPRESTORE
    {
        BackupRestore = 0x14000,
        ContentPhonebook = 0x14001,
        PBBackupType = 0x14002,
        PBBackupVersion = 0x14003,
        ContentCalendar = 0x14004,
        CalBackupType = 0x14005,
        CalBackupVersion = 0x14006,
        ContentConfiguration = 0x14007,
        ConfigBackupType = 0x14008,
        ConfigBackupVersion = 0x14009,
        ConfigTargetPath = 0x1400A,
        ContentBookmark = 0x1400B,
        BookmarkBackupType = 0x1400C,
        BookmarkBackupVersion = 0x1400D,
        BookmarkTargetPath = 0x1400E,
        ContentMusic = 0x1400F,
        MusicFileExtension = 0x14010,
        MusicTargetPath = 0x14011,
        ContentVideo = 0x14012,
        VideoFileExtension = 0x14013,
        VideoTargetPath = 0x14014,
        ContentPhoto = 0x14015,
        PhotoFileExtension = 0x14016,
        PhotoTargetPath = 0x14017,
        Configuration = 0x14018,
        Target = 0x14019,
    }

    /// <summary>
    /// A single key at 0x170000, the highest base in this file.
    /// </summary>
    public enum PROFILECATEGORY_ALLFILES
    {
        DisableOption = 0x170000,
    }

    /// <summary>
    /// Explicit keys 0x120000 to 0x120003.
    /// </summary>
    public enum PROFILECATEGORY_FILESYSTEM
    {
        FileSystemRigths = 0x120000,
        HiddenFiles = 0x120001,
        HiddenFolders = 0x120002,
        PhoneMemoryInfo = 0x120003,
    }

    public enum PROFILECATEGORY_CALENDAR
    {
        TotalMaxItemCount = 0x90000,
        AppointmentMaxItemCount,
        AnniversayMaxItemCount,
        HolidayMaxItemCount,
        ImportantMaxItemCount,
        PrivateMaxItemCount,
        TodoMaxItemCount,
        DDayMaxItemCount,
        CalendarDataFieldStartDate,
        CalendarDataFieldEndDate,
        CalendarDataFieldRecurrence,
        CalendarDataFieldRecurrenceUntilDateLunar,
        CalendarDataFieldCategory,
        CalendarDataFieldTitle,
        CalendarDataFieldLocation,
        CalendarDataFieldContent,
        CalendarDateFieldAllDay,
        CalendarDataFieldStatus,
        CalendarDataFieldSensitivity,
        CalendarDataFieldHoliday,
        CalendarDataFieldIcon,
        CalendarDataFieldAlarm,
        CalendarDataFieldAlarmTime,
        CalendarDataFieldAlarmDate,
        CalendarDataFieldAlarmSubTime, // can edit alarm time in weekly view 
        CalendarDataFieldAlarmValue,
        CalendarDataFieldAttendees,
        CalendarDataFieldPriority,
        CheckAppSupportField,
        SupportDataFieldLunar,
        SupportSchedule,
        SupportAnniversary,
        SupportMiscellaneous,
        SupportHoliday,
        SupportAppointment,
        SupportBusiness,
        SupportBussinessTrip,
        SupportBirthday,
        SupportCrammer,
        SupportCircle,
        SupportClub,
        SupportDrive,
        SupportDinner,
        SupportEducation,
        SupportExamination,
        SupportFeast,
        SupportFamble,
        SupportHobby,
        SupportHairSalon,
        SupportImportant,
        SupportKaraoke,
        SupportLesson,
        SupportMeeting,
        SupportPersonal,
        SupportPrivate,
        SupportSideJob,
        SupportSports,
        SupportShopping,
        SupportSickDay,
        SupportTravel,
        SupportTraining,
        SupportViewing,
        SupportWedding,
        SupportEvent,
        SupportSpecialOccasion,
        SupportMemo,
        TodoCategory,
        TodoTitle,
        TodoContent,
        TodoStartTime,
        TodoEndTime,
        TodoPriority,
        TodoDone,
        TodoRecurrence,
        TodoAlarm,
        TodoSensitivity,
        TodoAlarmTime,
        TodoAlarmDate,
        TodoAlarmOnlyTime,
        TodoAlarmValue,
        TodoSupportDataFieldLunar,

        DDayContent,
        DDayBeginDate,
        DDayEndDate,
        DDayAlarm,
        DDayAlarmTime,
        DDayDate,
        DDayTime,
        DDayValue,
        DDaySupportDataFieldLunar,

        SupportLunar,
        SupportDynamicEndDate,
        DeviceSupportCalendar,
        DeviceSupportDDay,
        DeviceSupportTodo,
        EnumRootCalendar,
        EnumRootTodo,
        EnumRootDDay,
        MultipleAccount,
        MaxCountRoot,
    }

    /// <summary>
    /// Counts up from 0x110000, so EnumRootTimetable is 0x11000E.
    /// </summary>
    public enum PROFILECATEGORY_TIMETABLE
    {
        InstituteTimeTable = 0x110000,
        StartClass,
        ClassName,
        TeacherName,
        Content,
        ClassRoom,
        EndMaxClass,
        EndMinClass,
        MinClassTime,
        ColorTable,
        AlarmType,
        Support24hour,
        DispLunch,
        LunchMaxMinute,
        EnumRootTimetable,
    }

    /// <summary>
    /// Counts up from 0x20000. The trailing hex notes match the implicit values (for example, the
    /// unmarked PlaylistFolder is 0x20003 and OGG is 0x20010), but they are plain text and go stale
    /// if members are added or moved.
    /// </summary>
    public enum PROFILECATEGORY_MUSIC
    {
        Music = 0x20000,
        DefaultInternalFolder,//0x20001
        DefaultExternalFolder,//0x20002
        PlaylistFolder,
        MaxFileCount,//0x20004
        AlbumArtWidth,//0x20005
        AlbumArtHeight,//0x20006
        Moods,//0x20007
        Transfer,
        TransferFileType,
        RichInfo,//0x2000A
        TransferTempFileName,//0x2000B
        TransferOption,//0x2000C
        TransferBitrate,//0x2000D
        TransferSamplingRate,//0x2000E
        MP3,//0x2000F
        OGG,
        WMA,
        AAC,
        FLAC,
        ASF,//0x20014
        SMP,//0x20015
        SAP,//0x20016
        DCF,//0x20017
        MaxBitrate,//0x20018
        MaxSamplingRate,//0x20019
        VBR,//0x2001A
        ID3TagVersion,//0x2001B
        LyricVendor,
        LyricVersion,//0x2001D
        LyricVBR,//0x2001E
        LyricInfo
    }

    /// <summary>
    /// Every key is explicit: hex from 0x50000 to 0x50058, then decimal values that continue the
    /// same run. For example, 327769 is 0x50059, so the whole enum is one unbroken sequence.
    /// </summary>
    public enum PROFILECATEGORY_PHONEBOOK
    {
        Phonebook = 0x50000,
        Enums = 0x50001,
        GuiTemplate = 0x50002,
        TelType = 0x50003,
        TelType_Domestic = 0x50004,
        GenType = 0x50005,
        AddressType = 0x50006,
        MessengerType = 0x50007,
        OrganizationType = 0x50008,
        MemberMaxItemCount = 0x50009,
        PhotoSupport = 0x5000A,
        ItemIcon = 0x5000B,
        DialChar = 0x5000C,
        LunarCalendar = 0x5000D,
        BizDefaultGroupIndex = 0x5000E,
        TitleName = 0x5000F,
        FirstName = 0x50010,
        MiddleName = 0x50011,
        LastName = 0x50012,
        SuffixName = 0x50013,
        DisplayName = 0x50014,
        NickName = 0x50015,
        ReadingFirstName = 0x50016,
        ReadingLastName = 0x50017,
        ReadingMiddleName = 0x50018,
        TelNumbers = 0x50019,
        TelCategory = 0x5001A,
        TelLength = 0x5001B,
        TelCount = 0x5001C,
        TelCount2_sim = 0x5001D,
        TelCount3_sim = 0x5001E,
        MaxSpeedDialCount = 0x5001F,
        SpeedDialStartIndex = 0x50020,
        InvalidSpeedDial = 0x50021,
        TelSpeedDial = 0x50022,
        EmailLength = 0x50023,
        EmailCount = 0x50024,
        UrlLength = 0x50025,
        UrlCount = 0x50026,
        InstantMessenger = 0x50027,
        InstantMessengerCount = 0x50028,
        Address = 0x50029,
        AddressCount = 0x5002A,
        AddressZip = 0x5002B,
        AddressRegion = 0x5002C,
        AddressLocality = 0x5002D,
        AddressStreet = 0x5002E,
        AddressExtended = 0x5002F,
        AddressCountry = 0x50030,
        AddressPostalCode = 0x50031,
        CompanyName = 0x50032,
        DepartmentName = 0x50033,
        JobTitle = 0x50034,
        OfficeLocation = 0x50035,
        AssistantName = 0x50036,
        AssistantTel = 0x50037,
        Manager = 0x50038,
        Birthday = 0x50039,
        Anniversary = 0x5003A,
        DateSyncType = 0x5003B,
        BloodType = 0x5003C,
        Hobby = 0x5003D,
        Memo = 0x5003E,
        TwoPhoneMode = 0x5003F,
        VoiceRecognition = 0x50040,
        GovernmentID = 0x50041,
        CustomerID = 0x50042,
        Account = 0x50043,
        Spouse = 0x50044,
        Children = 0x50045,
        AddressCategoty = 0x50046,
        MessengerCategoty = 0x50047,
        OrganizationCategoty = 0x50048,
        UrlCategoty = 0x50049,
        MessengerIDLength = 0x5004A,
        MessengerIDCount = 0x5004B,
        MemoCount = 0x5004C,
        NickNameCount = 0x5004D,
        OrgCount = 0x5004E,
        Position = 0x5004F,
        MultipleAccount = 0x50050,
        GroupMultipleAccount = 0x50051,
        OutlookSync = 0x50052,
        NotSupportTelHotKey = 0x50053,
        PhonebookGroupMaxItemCount = 0x50054,
        PhonebookGroupNameLength = 0x50055,
        GroupPhoto = 0x50056,
        GroupIcon = 0x50057,
        MultiGroupMaxCount = 0x50058,
        // Names that the device data service uses.
        ANDROID_ACCOUNT = 327769,
        /// <summary>
        /// 327770 is 0x5005A. Each decimal key below is one more than the line before, ending at
        /// 327784 (0x50068).
        /// </summary>
        WM_TELCATEGORY = 327770,
        ANNIVERSARY_TYPE = 327771,
        DIV_ACCT_GROUP = 327772,
        EMAIL = 327773,
        GROUPNAME = 327774,
        GROUP_COUNT = 327775,
        TELEPHONE_H2 = 327776,
        TELEPHONE_O2 = 327777,
        URL = 327778,
        // Names that the sync (057) uses.
        PB_TAG_GROUP_ID = 327779,
        PB_TAG_ACCOUNT_TYPE_ID = 327780,
        PB_TAG_ACCOUNT_NAME = 327781,
        PB_TAG_BIRTHDAY_TYPE_ID = 327782,
        PB_TAG_CATEGORYIDS = 327783,
        /// <summary>
        /// C# accepts a duplicate explicit value without complaint and simply makes it an alias. A
        /// new phonebook key therefore needs a value above 0x50068 to stay distinct.
        /// </summary>
        PHONEBOOK_CATEGORY_SYNC_PRODUCT_NAME = 327784
    };

    /// <summary>
    /// Explicit keys 0x80000 to 0x80006.
    /// </summary>
    public enum PROFILECATEGORY_SIMPhonebook
    {
        SIMNumber = 0x80000,
        SIM_MemberMaxItemCount = 0x80001,
        SIM_DisplayNameLength = 0x80002,
        SIM_ReadingNameLength = 0x80003,
        SIM_TelCount = 0x80004,
        SIM_TelMaxLength = 0x80005,
        SIM_EmailCount = 0x80006,
    }

    /// <summary>
    /// Counts up from 0x30000, so DefaultInternalFolder is 0x30001 and VODSizeTable is 0x30025.
    /// _3GP has a leading underscore because a C# identifier cannot start with a digit.
    /// </summary>
    public enum PROFILECATEGORY_MOVIE
    {
        Movie = 0x30000,
        DefaultInternalFolder,
        DefaultExternalFolder,
        DefaultInternalFolder2,
        DefaultExternalFolder2,
        UseDefaultPath,
        Transfer,
        TransferFileType,
        TransferForceOption,
        RichInfo,
        TransferOption,
        TransferVideoCodecName,
        TransferWidth,
        TransferHeight,
        TransferVideoFrameRate,
        TransferVideoBitrate,
        TransferAudioCodecName,
        TransferAudioSamplingRate,
        TransferAudioBitrate,
        TransferAudioChannel,
        AVI,
        SVI,
        MP4,
        _3GP,
        WMV,
        MaxFileSize,
        VideoCodecs,
        VideoMaxWidth,
        VideoMaxHeight,
        VideoMaxFrameRate,
        VideoMaxBitrate,
        AudioCodecs,
        AudioMaxSamplingRate,
        AudioMaxBitrate,
        AudioMaxChannel,
        VideoHeaderModelName,
        ContentsBaseModel,
        VODSizeTable
    }

    /// <summary>
    /// Counts up from 0x160000, ending with ColorCount at 0x16000B.
    /// </summary>
    public enum PROFILECATEGORY_MYDIARY
    {
        Version = 0x160000,
        MaxItemCount,
        MaxFileTodayDeco,
        MaxItemTodayDeco,
        MaxItemDiaryDeco,
        TodayDecoPath,
        DiaryPath,
        AnylogPath,
        MissionVersion,
        MissionMaxItemCount,
        ColorTable,
        ColorCount
    };

    /// <summary>
    /// Counts up from 0x60000, so LicensePath is 0x6000D.
    /// </summary>
    public enum PROFILECATEGORY_DRM
    {
        DRM = 0x60000,
        SupportDRM,
        SupportDCF,
        NetSync,
        DRMVersion,
        DRMNetSyncEncFlag,
        DRMNetSyncEncBlock,
        DRMNetSyncKeyType,
        DRMNetSyncSerialLength,
        DRMNetSyncExtension,
        DRMNetSyncModelCode,
        DRMNetSyncDeviceType,
        DRMNetSyncIsSubscription,
        LicensePath
    };

    /// <summary>
    /// SMSSender through SupportBox count from 0x70000 to 0x70005. The decimal values 458758 and
    /// 458759 below are 0x70006 and 0x70007, continuing the same run.
    /// </summary>
    public enum PROFILECATEGORY_MESSAGE
    {
        SMSSender = 0x70000,
        MMSSender,
        SaveToDraft,
        SMSViewer,
        MMSViewer,
        SupportBox,
        // Names that the device data service uses.
        OUTGOX_ADDRESS = 458758,
        OUTGOX_NUMBER = 458759
    };

    /// <summary>
    /// Explicit keys 0x15000 to 0x15005, sitting between the backup range and the music range.
    /// </summary>
    public enum PROFILECATEGORY_ASTORE
    {
        DefaultInternalFolder = 0x15000,
        DefaultExternalFolder = 0x15001,
        NativeAppMaxCount = 0x15002,
        NativeWidgetMaxCount = 0x15003,
        JavaAppMaxCount = 0x15004,
        DefaultOspFolder = 0x15005,
    };

    /// <summary>
    /// The base is 0x100000, not the image base 0x10000, and members count up from it, so
    /// MemoPhoneinfoVer is 0x100008.
    /// </summary>
    public enum PROFILECATEGORY_MEMO
    {
        FIELD_MAXITEMCOUNT  = 0x100000,
        CallingTextMemo     ,
        MaxItemCountDomesticSub,
        Content             ,
        SupportDateTime     ,
        SupportTextMemo     ,
        SupportVoiceMemo    ,
        SupportPaintMemo    ,
        MemoPhoneinfoVer    ,
    }

    /// <summary>
    /// Counts up from 0x10000; the tab alignment has no effect on values. JPG is 0x1000D and
    /// LCDMaxY is 0x1001C.
    /// </summary>
    public enum PROFILECATEGORY_IMAGE
    {
        DefaultInternalFolder	= 0x10000, // Default Image Folder
        DefaultExternalFolder	,			
        DefaultInternalFolder2	,
        DefaultExternalFolder2	,			

        UseDefaultPath		,
        MaxFileCount		,
        Transfer			,
        TransferFileType	,
        TransferForceOption	,
        RichInfo			,
        TransferOption		,

        TransferWidth		,
        TransferHeight		,

        JPG                 ,
        BMP                 ,
        PNG                 ,
        GIF                 ,
        AGIF                ,
        WBMP                ,
        MGI                 ,

        MaxFileSize         ,
        MaxWidth            ,
        MaxHeight           ,
        ImageSizeTable      ,
        ThumbNail           ,
        ThumbNailWidth      ,
        ThumbNailHeight     ,
        LCDMaxX             ,
        LCDMaxY             ,
    }

    /// <summary>
    /// No member is assigned before the aliases, so ModelName is 0 and values rise by one up to
    /// UNICA_PROFILECATEGORY_PHONEBOOK at 65. Comment lines do not count: SupportApp is 53,
    /// DEVICE_FUS_UPDATE 54 and DEVICE 55. These small numbers cannot clash with the other enums,
    /// whose bases start at 0x10000.
    /// </summary>
    public enum PROFILECATEGORY_DEVICE
    {
        ModelName,
        BaseModel,
        FriendlyName,
        ProductLineup,
        Platform,
        Language,
        Operator,
        PID,
        VID,
        TargetMarket,
        EnableDriveAfterConnection,
        LCDWidth,
        LCDHeight,
        ConnectModes,
        BackUpOnly,
        DualSim,
        TwoNumber,
        TwoPhoneMode,
        TwoPhoneService,
        SupportExternal,
        TimeCoordinate,
        DaylightSavingTime,
        ConnectModeUSB,
        ConnectModeUSBPCLink,
        ConnectModeUSBRemovable,
        ConnectModeUSBMediaDevice,
        ConnectModeUSBInternet,
        ConnectModeBT,
        ConnectModeBTPCLink,
        Memo,
        Phonebook,
        SIMPhonebook,
        Calendar,
        MessageManager,
        MessageSender,
        TimeTable,
        MyDiary,
        EmailSync,
        ContentsStore,
        AppStore,
        FileManagement,
        MediaSync,
        MediaSyncOption,
        BackupRestore,
        Lock,
        Browsing,
        FirmwareUpdate,
        FirmwareVersion,
        ImageCodec,
        ModelImage,
        SupportPatternLock,
        InternetConnector,
        SupportBackupRestore,
        // Support flags that the firmware update checks.
        SupportApp,
        DEVICE_FUS_UPDATE,
        // Names that the device data service uses.
        DEVICE,
        PROFILECATEGORY_DEVICE_CALENDAR,
        PROFILECATEGORY_DEVICE_MEMO,
        PROFILECATEGORY_DEVICE_MMS,
        PROFILECATEGORY_DEVICE_MYDIARY,
        PROFILECATEGORY_DEVICE_PHONEBOOK,
        PROFILECATEGORY_DEVICE_TIMETABLE,
        UNICA_PROFILECATEGORY_CALENDAR,
        UNICA_PROFILECATEGORY_FILE,
        UNICA_PROFILECATEGORY_MESSAGE,
        UNICA_PROFILECATEGORY_PHONEBOOK,
        // Names that the widgets use.
        TIMETABLE = PROFILECATEGORY_DEVICE_TIMETABLE,
        /// <summary>
        /// This alias and those below it reuse existing values; this one is 59. Because two names
        /// then share a number, converting the value to text may return either name, and a switch
        /// cannot use both names as separate case labels. FOTA_PHONEBOOK_BACKUP and PROFILE_BELL
        /// are the only new values, 66 and 67. An unassigned member appended after the last alias
        /// would take 54, clashing with DEVICE_FUS_UPDATE.
        /// </summary>
        FEATURE_TYPE_MYDIARY = PROFILECATEGORY_DEVICE_MYDIARY,
        // Names that the message viewer uses.
        SMS_MMS = PROFILECATEGORY_DEVICE_MMS,
        // Names that the memo widget uses.
        MEMO = PROFILECATEGORY_DEVICE_MEMO,
        // Names that the calendar (089) uses.
        DEVCAL = PROFILECATEGORY_DEVICE_CALENDAR,
        // Names that the phone book widget uses.
        DEVICE_PROFILE_CATEGORY_PHONEBOOK = Phonebook,
        // Support flag the main stage (092) checks before a firmware update backs up the phone book.
        FOTA_PHONEBOOK_BACKUP = UNICA_PROFILECATEGORY_PHONEBOOK + 1,
        // The bell (ring tone) support that the online shop (094) asks for.
        PROFILE_BELL = UNICA_PROFILECATEGORY_PHONEBOOK + 2,
        // Name that the AStore UI (067) uses.
        SUPPORTAPPS_AVAILABLE = SupportApp
    };

    /// <summary>
    /// Counts from 0 (ViewSimpleType) to 1 (ViewAllType), so its numbers overlap
    /// PROFILECATEGORY_DEVICE values even though the two types stay distinct.
    /// </summary>
    public enum ViewerType
    {
        ViewSimpleType, ViewAllType
    } ;

}
