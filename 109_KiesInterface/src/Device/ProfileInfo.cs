/*
 * Defines the numeric keys, aliases and small record types that describe a connected phone's
 * profile: device capabilities, backup and restore content, calendar, phonebook, message, media
 * and note keys, plus lock kinds, service modes and tag kinds. The category enums whose keys are
 * written as literals occupy separate ranges, from 0 for PROFILECATEGORY_DEVICE up to 2424832 for
 * PROFILECATEGORY_DEVICEINFO_H, and most of their members count up by one. Later enums borrow
 * values from earlier ones through int casts, and many members are aliases, so one number often
 * has several names. Nothing here holds state; the structs only group fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Kies.Interface.Device
{
    /// <summary>
    /// A member without a value takes the previous member's value plus one, and an alias counts as
    /// the previous member too. FILE_OPEN is an alias of FILE (3), so TASK after it is 4, not 5.
    /// The implicit run climbs from PHONEBOOK = 0 to PUSH_INSTALL = 24.
    /// </summary>
    public enum PrivacyLockType
    {
        PHONEBOOK,
        CALENDAR,
        MESSAGE,
        FILE,
        /// <summary>
        /// FILE_OPEN and FILE are equal when compared by value. ToString on 3 may give either name,
        /// because .NET does not fix which of two equal names it returns.
        /// </summary>
        FILE_OPEN = FILE,
        TASK,
        MEMO,
        METADATA,
        SIM,
        DDAY,
        MMS,
        SIM2,
        MyDiary,
        SMEMO,
        SIM3,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        ADD_CONTACT,
        /// <summary>
        /// ADD_CONTACT above follows SIM3 (13), so it is 14 and this member is 15.
        /// </summary>
        REMOVE_CONTACT,
        ADD_CALL_LOG,
        ADD_SCHEDULE,
        REMOVE_SCHEDULE,
        SMS_OUT,
        MMS_OUT,
        STORAGE_WRITE,
        STORAGE_COPY,
        PUSH_DEL,
        /// <summary>
        /// This is the last implicitly numbered member, at 24, and VoiceRecordinLocked below is set
        /// to 25 by hand. A member inserted anywhere above this line would push PUSH_INSTALL onto
        /// 25, so two names would share that value.
        /// </summary>
        PUSH_INSTALL,
        // Names that the device data service (024/107) uses.
        VoiceRecordinLocked = 25,
        /// <summary>
        /// The hand-set values run from 25 to 39 with no gap and continue the implicit run. The
        /// aliases among them, SMemo (12) and Memo (5), reuse existing numbers and take no new
        /// ones.
        /// </summary>
        TaskManager = 26,
        TaskLocked = 27,
        SMemo = SMEMO,
        PlanLocked = 28,
        PlanEventLocked = 29,
        /// <summary>
        /// This member is 30, not 0. A zero-initialised PrivacyLockType field or
        /// default(PrivacyLockType) reads as PHONEBOOK, not as this member.
        /// </summary>
        NONE_PH = 30,
        MyPlace = 31,
        MessagesLocked = 32,
        MemosLocked = 33,
        Memo = MEMO,
        MediaLocked = 34,
        HiddenItemsLocked = 35,
        EventsLocked = 36,
        ContactsLocked = 37,
        CallLogLocked = 38,
        /// <summary>
        /// BookmarkLocked is 39. UMS below reuses STORAGE_WRITE (21), and SYNC takes 40, so no
        /// number between 0 and All is skipped.
        /// </summary>
        BookmarkLocked = 39,
        // Names that the device service (104) uses.
        UMS = STORAGE_WRITE,
        // Names that the device host (071) uses.
        SYNC = 40,
        PROFILE_BROWSE_SYNC = 41,
        /// <summary>
        /// All is an ordinary value, 42, one above PROFILE_BROWSE_SYNC. The enum has no Flags
        /// attribute and its members count up by one, so All is not the bitwise union of the other
        /// members.
        /// </summary>
        All = 42
    }

    /// <summary>
    /// The members count from 0 in declaration order: Device 0, Contents 1, PhoneBook 2, Memo 3.
    /// The commas on their own lines don't affect this, and default(ProfileCategory) is Device.
    /// </summary>
    public enum ProfileCategory
    {
        Device
        ,
        Contents
        ,
        PhoneBook
        ,
        Memo
    }

    /// <summary>
    /// PROFILECATEGORY_DEVICE is obsolute.
    /// use PROFILECATEGORY_DEVICEINFO and PROFILECATEGORY_DEVICEINFO_H instead.
    /// </summary>
    public enum PROFILECATEGORY_DEVICE
    {
        /// <summary>
        /// Every member from here to EncryptAllData has no value, so they count from 0. ModelName
        /// is 0, Memo is 33, Phonebook is 34, Calendar is 36 and EncryptAllData is 82.
        /// FIRMWARE_ONLY and PROFILECATEGORY_DEVICE_SPEC_CHANGE take 83 and 84, and then
        /// PROFILECATEGORY_DEVICE_RICH is set to 85, so a member inserted anywhere above would
        /// collide with 85.
        /// </summary>
        ModelName,
        BaseModel,
        FriendlyName,
        ProductLineup,
        OS,
        Platform,
        Language,
        Operator,
        PID,
        VID,
        TargetMarket,
        LoadingMode,
        LCDWidth,
        LCDHeight,
        ConnectModes,
        BackUpOnly,
        DualSim,
        TripleSim,
        SimEncoding,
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
        StartApp,
        Memo,
        /// <summary>
        /// Phonebook is 34. Several names below alias it: PHONEBOOK, PIMS_PHONEBOOK, PIMS_CONTACTS,
        /// VT_PB, HANDSET_PHONEBOOK, PROFILECATEGORY_PHONEBOOK and CATEGORY_CONTENTS_PIM.
        /// </summary>
        Phonebook,
        SIMPhonebook,
        Calendar,
        Task,
        MessageManager,
        MessageManagerMMS,
        MessageSender,
        TimeTable,
        MyDiary,
        EmailSync,
        ContentsStore,
        AppStore,
        FileManagement,
        Podcast,
        Datacast,
        SMemo,
        SMemo2,
        TMemo2,
        SNote,
        SNote3,
        Music,
        Photo,
        Playlist,
        Ebook,
        Video,
        StoryAlbum,
        MusicSquare,
        EndApp,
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
        SupportSIMPhonebook,
        InternetConnector,
        EnableDriveAfterConnection,
        FirmwareUpdate2,
        SupportApp,
        CrashPlatformPath,
        CrashPlatformFile,
        CrashAppsPath,
        CrashAppsFile,
        EncryptWifiConnection,
        EncryptAllData,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        FIRMWARE_ONLY,
        // Kind that the firmware downloaders (007) ask about.
        PROFILECATEGORY_DEVICE_SPEC_CHANGE,
        // Names that the device data service (024/107) uses.
        PROFILECATEGORY_DEVICE_RICH = 85,
        /// <summary>
        /// LOCAL_SMS is 86, between PROFILECATEGORY_DEVICE_RICH at 85 and CALENDAR at 87. The
        /// hand-set values pick up right after the implicit run ends at 84, with no gap or overlap.
        /// </summary>
        LOCAL_SMS = 86,
        // Names that the device data service (024/107) uses.
        CALENDAR = 87,
        // Names that the device service (104) uses.
        CATEGORY_CONTENTS_APP_RUNTIME = SupportApp,
        CATEGORY_CONTENTS_BOOKMARK = Browsing,
        /// <summary>
        /// The hex keys 0x7100 to 0x7104 lie far above the 0–87 run, so these five kinds cannot
        /// collide with implicitly numbered members. Every other CATEGORY_CONTENTS name is an alias
        /// and shares an existing value; for example, CATEGORY_CONTENTS_MUSIC_RUNTIME equals Music
        /// (54).
        /// </summary>
        CATEGORY_CONTENTS_CALLLOG = 0x7100,
        CATEGORY_CONTENTS_EBOOK_NORMAL = Ebook,
        CATEGORY_CONTENTS_EBOOK_NORMAL_MOBILEPHONE = 0x7101,
        CATEGORY_CONTENTS_FIRMWAREUPDATE = FirmwareUpdate,
        CATEGORY_CONTENTS_MEMO_RUNTIME = Memo,
        CATEGORY_CONTENTS_MESSAGE = MessageManager,
        CATEGORY_CONTENTS_MUSIC_RUNTIME = Music,
        CATEGORY_CONTENTS_NOTE_NORMAL = SNote,
        CATEGORY_CONTENTS_PHONEINFO = 0x7102,
        CATEGORY_CONTENTS_PIM = Phonebook,
        CATEGORY_CONTENTS_PIM_CALENDAR = Calendar,
        CATEGORY_CONTENTS_PIM_MOBILEPHONE = 0x7103,
        CATEGORY_CONTENTS_PLAYLIST = Playlist,
        CATEGORY_CONTENTS_PODCAST = Podcast,
        CATEGORY_CONTENTS_STORYALBUM = StoryAlbum,
        CATEGORY_CONTENTS_SYNCML = 0x7104,
        CATEGORY_CONTENTS_TASK = Task,
        CATEGORY_CONTENTS_VIDEO_RUNTIME = Video,
        // Names that the device host (071) uses.
        LITE_CALENDAT = CATEGORY_CONTENTS_SYNCML + 1,
        /// <summary>
        /// Each name in this chain is the previous one plus one, starting from LITE_CALENDAT =
        /// CATEGORY_CONTENTS_SYNCML + 1 = 0x7105. LITE_MEMO is 0x7106, and the chain ends at
        /// PROFILE_CATEGORY_REMOTE_WINUPDATE = 0x7118. Each link names its predecessor, so
        /// inserting a member means relinking the member after it.
        /// </summary>
        LITE_MEMO = LITE_CALENDAT + 1,
        LITE_MEMO2 = LITE_MEMO + 1,
        LITE_SMEMO = LITE_MEMO2 + 1,
        LITE_SNOTE = LITE_SMEMO + 1,
        LITE_SNOTE3 = LITE_SNOTE + 1,
        LITE_TASK = LITE_SNOTE3 + 1,
        PICS_SMEMO = LITE_TASK + 1,
        PICS_SNOTE = PICS_SMEMO + 1,
        PICS_TMEMO_V2 = PICS_SNOTE + 1,
        PIMS_CONTACTGROUP = PICS_TMEMO_V2 + 1,
        PROFILECATEGORY_SUPPORT_SMS = PIMS_CONTACTGROUP + 1,
        PROFILECATEGORY_SUPPORT_NA10M = PROFILECATEGORY_SUPPORT_SMS + 1,
        PROFILECATEGORY_EXTEND_EVENT = PROFILECATEGORY_SUPPORT_NA10M + 1,
        PROFILECATEGORY_NOTE = PROFILECATEGORY_EXTEND_EVENT + 1,
        PROFILECATEGORY_NOTE_Android = PROFILECATEGORY_NOTE + 1,
        PROFILECATEGORY_NOTE4_memo = PROFILECATEGORY_NOTE_Android + 1,
        PROFILECATEGORY_TABLETNOTE_Android = PROFILECATEGORY_NOTE4_memo + 1,
        PROFILE_CATEGORY_PC3G_BACKUP_RESTORE = PROFILECATEGORY_TABLETNOTE_Android + 1,
        PROFILE_CATEGORY_REMOTE_WINUPDATE = PROFILE_CATEGORY_PC3G_BACKUP_RESTORE + 1,
        /// <summary>
        /// From here on each name is an alias for a member above, so the enum gains names but no
        /// new values. C# rejects two case labels with the same constant, so a switch can list only
        /// one name per value, such as PHONEBOOK or VT_PB but not both.
        /// </summary>
        PHONEBOOK = Phonebook,
        PIMS_PHONEBOOK = Phonebook,
        PIMS_CONTACTS = Phonebook,
        VT_PB = Phonebook,
        HANDSET_PHONEBOOK = Phonebook,
        PROFILECATEGORY_PHONEBOOK = Phonebook,
        /// <summary>
        /// MEMO and Memo differ only in case. C# names are case-sensitive, so they are two names
        /// for the same value, 33; SMEMO and SMemo (49) work the same way.
        /// </summary>
        MEMO = Memo,
        HANDSET_MEMO = Memo,
        VT_MEMO = Memo,
        PROFILECATEGORY_memo = Memo,
        PROFILECATEGORY_DEVICE_MEMO = Memo,
        SCHEDULE = Calendar,
        PIMS_CALENDAR = Calendar,
        PIMS_APPOINTMENT = Calendar,
        VT_CALENDAR = Calendar,
        HANDSET_CALENDAR = Calendar,
        PROFILECATEGORY_CALENDAR = Calendar,
        TASK = Task,
        PIMS_TASK = Task,
        MESSAGE = MessageManager,
        PIMS_MESSAGE = MessageManager,
        HANDSET_MESSAGE = MessageManager,
        VT_MSG = MessageManager,
        PIMS_DIARY = MyDiary,
        PIMS_MYDIARY = MyDiary,
        VT_MYDIARY = MyDiary,
        PROFILE_MYDIARY = MyDiary,
        PC_TIMETABLE_DATA = TimeTable,
        VT_TIMETABLE = TimeTable,
        SMEMO = SMemo,
        PIMS_SMEMO = SMemo,
        PROFILECATEGORY_DEVICE_SMEMO = SMemo,
        CATEGORY_SMEMO_2_0 = SMemo2,
        CATEGORY_TMEMO_2_0 = TMemo2,
        CATEGORY_SNOTE30 = SNote3,
        PROFILECATEGORY_SUPPORT_SNOTE = SNote,
        /// <summary>
        /// This equals BackupRestore of this enum, 64. It is not
        /// PROFILECATEGORY_BACKUPRESTORE.BackupRestore (0x14000) of the separate enum, so casting
        /// between the two through int does not carry the meaning across.
        /// </summary>
        PROFILE_CATEGORY_BACKUPRESTORE = BackupRestore
    }

    /// <summary>
    /// Only UserFriendlyDisplayName has a value, 86016, and the others follow by one: Platform
    /// 86017, PlatformVersion 86018, ASyncPims 86019. The enum's default value, 0, is not a member,
    /// so Enum.IsDefined returns false for an unset field.
    /// </summary>
    public enum PROFILECATEGORY_DEVICEINFO
    {
        UserFriendlyDisplayName = 86016,
        Platform,
        PlatformVersion,
        ASyncPims
    }

    /// <summary>
    /// The single ASyncPims key here is 2424832, which differs from
    /// PROFILECATEGORY_DEVICEINFO.ASyncPims (86019). The two enums are separate types, so code has
    /// to name the enum it means, and the two keys never compare equal as ints.
    /// </summary>
    public enum PROFILECATEGORY_DEVICEINFO_H
    {
        ASyncPims = 2424832
    }

    /// <summary>
    /// BackupRestore is written in hex as 0x14000, which is 81920. The decimal members that follow
    /// go up by one from 81921, so the explicit part is one unbroken count up to
    /// WidgetFileExtension = 82051.
    /// </summary>
    public enum PROFILECATEGORY_BACKUPRESTORE
    {
        BackupRestore = 0x14000,
        BackupRestoreVersion = 81921,
        BackupRestorePlatform = 81922,
        ContentPhonebook = 81923,
        PBBackupType = 81924,
        PBBackupVersion = 81925,
        PBBackupSupportVersion = 81926,
        ContentCalendar = 81927,
        CalBackupType = 81928,
        CalBackupVersion = 81929,
        CalBackupSupportVersion = 81930,
        CalDetail = 81931,
        ContentMemo = 81932,
        MemoBackupType = 81933,
        MemoBackupVersion = 81934,
        MemoBackupSupportVersion = 81935,
        MemoTargetPath = 81936,
        ContentTask = 81937,
        TaskBackupType = 81938,
        TaskBackupVersion = 81939,
        TaskBackupSupportVersion = 81940,
        TaskTargetPath = 81941,
        ContentConfiguration = 81942,
        ConfigBackupType = 81943,
        ConfigBackupVersion = 81944,
        ConfigBackupSupportVersion = 81945,
        ConfigTargetPath = 81946,
        ContentBookmark = 81947,
        BookmarkBackupType = 81948,
        BookmarkBackupVersion = 81949,
        BookmarkTargetPath = 81950,
        ContentMessage = 81951,
        MessageBackupType = 81952,
        MessageBackupVersion = 81953,
        MessageBackupSupportVersion = 81954,
        MessageTargetPath = 81955,
        ContentMusic = 81956,
        MusicFileExtension = 81957,
        MusicTargetPath = 81958,
        MusicExcludePath = 81959,
        ContentMusicSetting = 81960,
        MusicSettingBackupType = 81961,
        MusicSettingBackupVersion = 81962,
        MusicSettingBackupSupportVersion = 81963,
        MusicSettingTargetPath = 81964,
        ContentMusicPlaylist = 81965,
        MusicPlaylistFileExtension = 81966,
        MusicPlaylistTargetPath = 81967,
        ContentVideo = 81968,
        VideoFileExtension = 81969,
        VideoTargetPath = 81970,
        VideoExcludePath = 81971,
        ContentVideoSetting = 81972,
        VideoSettingBackupType = 81973,
        VideoSettingBackupVersion = 81974,
        VideoSettingBackupSupportVersion = 81975,
        VideoSettingTargetPath = 81976,
        ContentPhoto = 81977,
        PhotoFileExtension = 81978,
        PhotoTargetPath = 81979,
        PhotoExcludePath = 81980,
        ContentPhotoSetting = 81981,
        PhotoSettingBackupType = 81982,
        PhotoSettingBackupVersion = 81983,
        PhotoSettingBackupSupportVersion = 81984,
        PhotoSettingTargetPath = 81985,
        ContentOthers = 81986,
        OthersFileExtension = 81987,
        OthersTargetPath = 81988,
        OthersExcludePath = 81989,
        ContentOthersSetting = 81990,
        OtherSettingBackupType = 81991,
        OtherSettingBackupVersion = 81992,
        OtherSettingBackupSupportVersion = 81993,
        OtherSettingTargetPath = 81994,
        ContentAccount = 81995,
        AccountBackupType = 81996,
        AccountBackupVersion = 81997,
        AccountBackupSupportVersion = 81998,
        AccountTargetPath = 81999,
        AccountDetail = 82000,
        ContentNetwork = 82001,
        NetworkBackupType = 82002,
        NetworkBackupVersion = 82003,
        NetworkBackupSupportVersion = 82004,
        NetworkTargetPath = 82005,
        NetworkDetail = 82006,
        ContentEmail = 82007,
        EmailBackupType = 82008,
        EmailBackupVersion = 82009,
        EmailBackupSupportVersion = 82010,
        EmailTargetPath = 82011,
        EmailDetail = 82012,
        ContentCall = 82013,
        CallBackupType = 82014,
        CallBackupVersion = 82015,
        CallBackupSupportVersion = 82016,
        CallTargetPath = 82017,
        ContentApplication = 82018,
        ApplicationBackupType = 82019,
        ApplicationBackupVersion = 82020,
        ApplicationBackupSupportVersion = 82021,
        ApplicationTargetPath = 82022,
        ApplicationFileExtension = 82023,
        ApplicationRestoreMetaData = 82024,
        ContentDRM = 82025,
        DRMBackupType = 82026,
        DRMBackupVersion = 82027,
        DRMBackupSupportVersion = 82028,
        DRMTargetPath = 82029,
        DRMFileExtension = 82030,
        Configuration = 82031,
        Target = 82032,
        ContentNavigation = 82033,
        NavigationBackupType = 82034,
        NavigationBackupversion = 82035,
        NavigationSupportVersion = 82036,
        NavigationTargetPath = 82037,
        NavigationFileExtension = 82038,
        ContentJava = 82039,
        JavaBackupType = 82040,
        JavaBackupVersion = 82041,
        JavaBackupSupportVersion = 82042,
        JavaTargetPath = 82043,
        JavaFileExtension = 82044,
        JavaRestoreMetaData = 82045,
        ContentWidget = 82046,
        WidgetBackupType = 82047,
        WidgetBackupVersion = 82048,
        WidgetBackupSupportVersion = 82049,
        WidgetTargetPath = 82050,
        WidgetFileExtension = 82051,
        /// <summary>
        /// This is the first unvalued member, 82052, and the count runs on through
        /// AsyncRadioCompatinbility = 82114. The version block then takes 82115 to 82125 and the
        /// support-version block 82126 to 82136. Inserting or reordering any member from here down
        /// shifts every later value, including the ContentApplication1_0 chain.
        /// </summary>
        WidgetRestoreMetaData,
        ContentMinidiary,
        ContentPenmemo,
        ContentEBook,
        ContentEbookSetting,
        ContentSMemo,
        ContentSNote,
        ContentSMemo2,
        ContentTMemo2,
        ContentSNote3,
        ContentSPlanner,
        AsyncCallLog,
        AsyncWallpaper,
        AsyncAlarm,
        AsyncSHealth,
        AsyncNMemo,
        AsyncStoryAlbum,
        AsyncCallLogPlatform,
        AsyncCallLogCompatinbility,
        AsyncWallpaperEncryptionFile,
        AsyncWallpaperPlatform,
        AsyncWallpaperCompatinbility,
        AsyncAlarmEncryptionFile,
        AsyncAlarmPlatform,
        AsyncAlarmCompatinbility,
        AsyncAlarmDefaultXml,
        AsyncSHealthEncryptionFile,
        AsyncSHealthPlatform,
        AsyncSHealthCompatinbility,
        AsyncNMemoEncryptionFile,
        AsyncNMemoPlatform,
        AsyncNMemoCompatibility,
        AsyncNMemoFileList,
        AsyncNMemoExtension,
        AsyncNMemoAdditionalBnRType,
        AsyncStoryAlbumEncryptionFile,
        AsyncStoryAlbumPlatform,
        AsyncStoryAlbumCompatinbility,
        AsyncStoryAlbumFileList,
        AsyncStoryAlbumBackupType,
        AsyncLocationServiceVzw,
        AsyncLocationServiceVzwmEncryptionFile,
        AsyncLocationServiceVzwPlatform,
        AsyncLocationServiceVzwCompatinbility,
        AsyncWIFI,
        AsyncWIFIEncryptionFile,
        AsyncWIFIPlatform,
        AsyncWIFICompatinbility,
        AsyncWIFIDetail,
        AsyncLockScreen,
        AsyncLockScreenEncryptionFile,
        AsyncLockScreenPlatform,
        AsyncLockScreenCompatinbility,
        AsyncRingtone,
        AsyncRingtoneEncryptionFile,
        AsyncRingtonePlatform,
        AsyncRingtoneCompatinbility,
        AsyncRingtoneFileList,
        AsyncRingtoneBackupType,
        AsyncRadio,
        AsyncRadioEncryptionFile,
        AsyncRadioPlatform,
        AsyncRadioCompatinbility,

        //Async Version
        AsyncCallLogVersion,
        /// <summary>
        /// AsyncCallLogVersion above is 82115. The eleven version members keep a fixed order of
        /// content kinds, from call log to radio, and the support-version block repeats that order.
        /// Each support-version value is therefore its version value plus 11; for example,
        /// AsyncCallLogSupportVersion is 82126.
        /// </summary>
        AsyncWallpaperVersion,
        AsyncAlarmVersion,
        AsyncSHealthVersion,
        AsyncNMemoVersion,
        AsyncStoryAlbumVersion,
        AsyncLocationServiceVzwVersion,
        AsyncWIFIVersion,
        AsyncLockScreenVersion,
        AsyncRingtoneVersion,
        AsyncRadioVersion,

        //Async SupportVersion
        AsyncCallLogSupportVersion,
        AsyncWallpaperSupportVersion,
        AsyncAlarmSupportVersion,
        AsyncSHealthSupportVersion,
        AsyncNMemoSupportVersion,
        AsyncStoryAlbumSupportVersion,
        AsyncLocationServiceVzwSupportVersion,
        AsyncWIFISupportVersion,
        AsyncLockScreenSupportVersion,
        AsyncRingtoneSupportVersion,
        AsyncRadioSupportVersion,
        // Names that the device host (071) uses.
        ContentApplication1_0 = AsyncRadioSupportVersion + 1,
        /// <summary>
        /// ContentApplication1_0 above is AsyncRadioSupportVersion + 1 = 82137, so this member is
        /// 82138 and APP_DATA_ON_SD is 82139.
        /// </summary>
        ContentApplication1_0_APP_DATA_ON_DEVICE = ContentApplication1_0 + 1,
        ContentApplication1_0_APP_DATA_ON_SD = ContentApplication1_0_APP_DATA_ON_DEVICE + 1,
        /// <summary>
        /// The names from here to the end are aliases and add no values. ContentAPPLICATION is
        /// 82018, and each SETTINGS name equals its Content...Setting member; for example,
        /// SETTINGS_MUSIC is 81960.
        /// </summary>
        ContentAPPLICATION = ContentApplication,
        SETTINGS_EBOOK = ContentEbookSetting,
        SETTINGS_MUSIC = ContentMusicSetting,
        SETTINGS_OTHERS = ContentOthersSetting,
        SETTINGS_PHOTO = ContentPhotoSetting,
        SETTINGS_VIDEO = ContentVideoSetting
    }

    /// <summary>
    /// The keys count up by one from TotalMaxItemCount = 589824 to RECURRENCEEXPIREVALUE = 589955.
    /// The two error-event flags then jump to 589958 and 589959, so 589956 and 589957 name nothing
    /// in this enum.
    /// </summary>
    public enum PROFILECATEGORY_CALENDAR
    {
        TotalMaxItemCount = 589824,
        AppointmentMaxItemCount = 589825,
        AnniversayMaxItemCount = 589826,
        HolidayMaxItemCount = 589827,
        ImportantMaxItemCount = 589828,
        PrivateMaxItemCount = 589829,
        TodoMaxItemCount = 589830,
        DDayMaxItemCount = 589831,
        bIsSupportForever = 589832,
        bIsNotEncodingDelimeter = 589833,
        CalendarDataFieldStartDate = 589834,
        CalendarDataFieldEndDate = 589835,
        CalendarDataFieldRecurrence = 589836,
        CalendarDataFieldRecurrenceExpireDate = 589837,
        CalendarDataFieldGetRecurrenceExpireTypeString = 589838,
        CalendarDataFieldRecurrenceExpireValue = 589839,
        CalendarDataFieldRecurrenceStartDate = 589840,
        CalendarDataFieldRecurrenceEvery = 589841,
        CalendarDataFieldGetRecurrenceTypeString = 589842,
        CalendarDataFieldRecurrenceFlag = 589843,
        CalendarDataFieldRecurrenceException = 589844,
        CalendarDataFieldCategory = 589845,
        CalendarDataFieldTitle = 589846,
        CalendarDataFieldLocation = 589847,
        CalendarDataFieldContent = 589848,
        CalendarDateFieldAllDay = 589849,
        CalendarDataFieldStatus = 589850,
        CalendarDataFieldSensitivity = 589851,
        CalendarDataFieldHoliday = 589852,
        CalendarDataFieldIcon = 589853,
        CalendarDataFieldAlarm = 589854,
        CalendarDataFieldAlarmTime = 589855,
        CalendarDataFieldAlarmDate = 589856,
        CalendarDataFieldAlarmSubTime = 589857,
        CalendarDataFieldAlarmValue = 589858,
        CalendarDataFieldAttendees = 589859,
        CalendarDataFieldPriority = 589860,
        CheckAppSupportField = 589861,
        SupportDataFieldLunar = 589862,
        SupportSchedule = 589863,
        SupportAnniversary = 589864,
        SupportMiscellaneous = 589865,
        SupportHoliday = 589866,
        SupportDayoff = 589867,
        SupportAppointment = 589868,
        SupportBusiness = 589869,
        SupportBussinessTrip = 589870,
        SupportBirthday = 589871,
        SupportCrammer = 589872,
        SupportCircle = 589873,
        SupportClub = 589874,
        SupportDrive = 589875,
        SupportDinner = 589876,
        SupportEducation = 589877,
        SupportExamination = 589878,
        SupportFeast = 589879,
        SupportFamble = 589880,
        SupportHobby = 589881,
        SupportHairSalon = 589882,
        SupportImportant = 589883,
        SupportKaraoke = 589884,
        SupportLesson = 589885,
        SupportMeeting = 589886,
        SupportPersonal = 589887,
        SupportPrivate = 589888,
        SupportSideJob = 589889,
        SupportSports = 589890,
        SupportShopping = 589891,
        SupportSickDay = 589892,
        SupportTravel = 589893,
        SupportTraining = 589894,
        SupportViewing = 589895,
        SupportWedding = 589896,
        SupportEvent = 589897,
        SupportSpecialOccasion = 589898,
        SupportMemo = 589899,
        TodoCategory = 589900,
        TodoTitle = 589901,
        TodoContent = 589902,
        TodoStartTime = 589903,
        TodoEndTime = 589904,
        TodoPriority = 589905,
        TodoDone = 589906,
        TodoRecurrence = 589907,
        TodoAlarm = 589908,
        TodoSensitivity = 589909,
        TodoAlarmTime = 589910,
        TodoAlarmDate = 589911,
        TodoAlarmOnlyTime = 589912,
        TodoAlarmValue = 589913,
        TodoSupportDataFieldLunar = 589914,
        DDayContent = 589915,
        DDayBeginDate = 589916,
        DDayEndDate = 589917,
        DDayAlarm = 589918,
        DDayAlarmTime = 589919,
        DDayDate = 589920,
        DDayTime = 589921,
        DDayValue = 589922,
        DDaySupportDataFieldLunar = 589923,
        SupportLunar = 589924,
        SupportDynamicEndDate = 589925,
        DeviceSupportCalendar = 589926,
        DeviceSupportDDay = 589927,
        DeviceSupportTodo = 589928,
        EnumRootCalendar = 589929,
        EnumRootTodo = 589930,
        EnumRootDDay = 589931,
        SupportMultiLocalCalendar = 589932,
        SupportExceptionRecurrence = 589933,
        ImageLinkSupport = 589934,
        InternalRootPath = 589935,
        ExternalRootPath = 589936,
        MaxCountRoot = 589937,
        AsyncObexFilePath = 589938,
        SupportTodoGroup = 589939,
        DisplayCalendarName = 589940,
        // Names that the device data service (024/107) uses.
        LOCATION = 589941,
        /// <summary>
        /// Like LOCATION above (589941), these names have values of their own and do not alias the
        /// CalendarDataField members. TITLE is 589942 while CalendarDataFieldTitle is 589846, so
        /// the two never compare equal.
        /// </summary>
        TITLE = 589942,
        DETAIL = 589943,
        STARTTIME = 589944,
        RECURRENCETYPESTRING = 589945,
        RECURRENCESTARTDATE = 589946,
        RECURRENCEFLAG = 589947,
        RECURRENCEEXPIRETYPESTRING = 589948,
        RECURRENCEEXPIREDATE = 589949,
        RECURRENCEEXCEPTION = 589950,
        RECURRENCEEVERY = 589951,
        ENDTIME = 589952,
        ALLDAY = 589953,
        ALARM = 589954,
        RECURRENCEEXPIREVALUE = 589955,
        // Flags a phone sets when its events can't be sent to a phone of the basic or the legacy type.
        ErrorEventCanNotSendToDeviceTypeBasic = 589958,
        ErrorEventCanNotSendToDeviceTypeLegacy = 589959,
    }

    /// <summary>
    /// The device host's (071) names for the calendar's error-event flags above.
    /// </summary>
    public enum EvvinorCalendarErrorEventEnum
    {
        /// <summary>
        /// Both values are taken from the calendar enum by cast, 589958 and 589959. An int read
        /// from either enum therefore matches the other, and a cast between the two enums keeps the
        /// same flag.
        /// </summary>
        ERROR_EVENT_CAN_NOT_SEND_TO_DEVICE_TYPE_BASIC = (int)PROFILECATEGORY_CALENDAR.ErrorEventCanNotSendToDeviceTypeBasic,
        ERROR_EVENT_CAN_NOT_SEND_TO_DEVICE_TYPE_LEGACY = (int)PROFILECATEGORY_CALENDAR.ErrorEventCanNotSendToDeviceTypeLegacy
    }

    /// <summary>
    /// The device host's (071) names for personal-data profile keys.
    /// </summary>
    public enum ePIElementType
    {
        /// <summary>
        /// Msg takes PROFILECATEGORY_MESSAGE.SupportImport, which is 458793. C# lets an enum member
        /// refer to an enum declared later in the file, provided the constants do not depend on
        /// each other in a cycle.
        /// </summary>
        Msg = (int)PROFILECATEGORY_MESSAGE.SupportImport,
        /// <summary>
        /// Task takes PROFILECATEGORY_CALENDAR.DeviceSupportTodo, which is 589928.
        /// </summary>
        Task = (int)PROFILECATEGORY_CALENDAR.DeviceSupportTodo
    }

    /// <summary>
    /// The device host's (071) names for the schedule nodes a phone may report its schedule fields
    /// under: the keys of the Schedule and Appointment categories (Calendar/Schedule/...).
    /// </summary>
    public enum PROFILECATEGORY_SCHEDULE
    {
        /// <summary>
        /// Because this value is cast from Constant.Calendar.eCategory_Schedule, that member must
        /// be a compile-time constant. APPOINTMENT_TYPE below is
        /// PROFILECATEGORY_CALENDAR.SupportAppointment, 589868.
        /// </summary>
        SCHEDULE_TYPE = (int)Constant.Calendar.eCategory_Schedule,
        APPOINTMENT_TYPE = (int)PROFILECATEGORY_CALENDAR.SupportAppointment
    }

    /// <summary>
    /// A schedule's data fields (the schedule node's name fills the key's path).
    /// </summary>
    public enum schedule_kind
    {
        /// <summary>
        /// Each member takes its calendar data-field key, and the declaration order is not numeric
        /// order. SUMMARY is 589846, PLACE 589847, DESCRIPTION 589848, STARTTIME 589834, ENDTIME
        /// 589835 and ALARM 589854.
        /// </summary>
        SUMMARY = (int)PROFILECATEGORY_CALENDAR.CalendarDataFieldTitle,
        PLACE = (int)PROFILECATEGORY_CALENDAR.CalendarDataFieldLocation,
        DESCRIPTION = (int)PROFILECATEGORY_CALENDAR.CalendarDataFieldContent,
        STARTTIME = (int)PROFILECATEGORY_CALENDAR.CalendarDataFieldStartDate,
        ENDTIME = (int)PROFILECATEGORY_CALENDAR.CalendarDataFieldEndDate,
        ALARM = (int)PROFILECATEGORY_CALENDAR.CalendarDataFieldAlarm
    }

    /// <summary>
    /// A memo's data fields.
    /// </summary>
    public enum memo_kind
    {
        /// <summary>
        /// DESCRIPTION is PROFILECATEGORY_MEMO.Content (1048579) and DATE below is SupportDateTime
        /// (1048580). Both are counted from FIELD_MAXITEMCOUNT = 1048576, so they move if the memo
        /// enum's order changes.
        /// </summary>
        DESCRIPTION = (int)PROFILECATEGORY_MEMO.Content,
        DATE = (int)PROFILECATEGORY_MEMO.SupportDateTime
    }

    /// <summary>
    /// The folders on the phone that the note applications keep their files in.
    /// </summary>
    public enum PROFILEKIND_CONTENTS
    {
        /// <summary>
        /// Each member reuses one note category's internal-folder key: 2097152, 2293760, 2162688
        /// and 2228224 in turn. The external-folder keys, one higher in each category, get no name
        /// here.
        /// </summary>
        PROFILE_KIND_CONTENTS_SNOTEFILEDIR = (int)PROFILECATEGORY_SNOTE.DefaultInternalFolder,
        PROFILE_KIND_CONTENTS_SNOTE3FILEDIR = (int)PROFILECATEGORY_SNOTE3.DefaultInternalFolder,
        PROFILE_KIND_CONTENTS_SMEMO2FILEDIR = (int)PROFILECATEGORY_SMEMO2.DefaultInternalFolder,
        PROFILE_KIND_CONTENTS_TMEMO2FILEDIR = (int)PROFILECATEGORY_TMEMO2.DefaultInternalFolder
    }

    /// <summary>
    /// The message profile's fields under the device host's (071) names: the parser version is the
    /// MMS version ("3.0" when the phone's messages carry MMS).
    /// </summary>
    public enum WAB_EVVINOR_MESSAGE_FIELDS
    {
        /// <summary>
        /// This equals PROFILECATEGORY_MESSAGE.MMSVersion, 458785.
        /// </summary>
        WAB_PARSER_VERSION = (int)PROFILECATEGORY_MESSAGE.MMSVersion
    }

    /// <summary>
    /// The backup profile's version node, whose attributes name the phone's platform and its
    /// backup file extension.
    /// </summary>
    public enum PROFILECATEGORY_COMMON
    {
        /// <summary>
        /// This equals PROFILECATEGORY_BACKUPRESTORE.BackupRestoreVersion, 81921, one above
        /// BackupRestore (0x14000).
        /// </summary>
        PROFILECATEGORY_VERSION = (int)PROFILECATEGORY_BACKUPRESTORE.BackupRestoreVersion
    }

    public enum PROFILECATEGORY_DRM
    {
        /// <summary>
        /// DRM is the first key, 393216, and each later key is set by hand one above the last,
        /// ending at SerialNumberRef = 393230.
        /// </summary>
        DRM = 393216,
        SupportDRM = 393217,
        SupportDCF = 393218,
        NetSync = 393219,
        DRMVersion = 393220,
        DRMNetSyncEncFlag = 393221,
        DRMNetSyncEncBlock = 393222,
        DRMNetSyncKeyType = 393223,
        DRMNetSyncSerialLength = 393224,
        DRMNetSyncExtension = 393225,
        DRMNetSyncModelCode = 393226,
        DRMNetSyncDeviceType = 393227,
        DRMNetSyncIsSubscription = 393228,
        LicensePath = 393229,
        SerialNumberRef = 393230
    }

    public enum PROFILECATEGORY_EBOOK
    {
        /// <summary>
        /// There are three keys here, 1572864 to 1572866, each set by hand.
        /// </summary>
        DefaultInternalFolder = 1572864,
        DefaultExternalFolder = 1572865,
        FileFormat = 1572866
    }

    public enum PROFILECATEGORY_FILESYSTEM
    {
        FileSystemRigths = 1179648,
        HiddenFiles = 1179649,
        HiddenFolders = 1179650,
        PhoneMemoryInfo = 1179651
    }

    public enum PROFILECATEGORY_FLASH
    {
        /// <summary>
        /// There are two keys, 77824 and 77825, for the internal and external folder.
        /// </summary>
        DefaultInternalFolder = 77824,
        DefaultExternalFolder = 77825
    }

    public enum PROFILECATEGORY_IMAGE
    {
        /// <summary>
        /// Only DefaultInternalFolder has a value, 65536, and the rest count up by one, so their
        /// order here fixes their keys. For example, JPG is 65549 and ThumbNailHeight is 65563.
        /// </summary>
        DefaultInternalFolder = 65536,
        DefaultExternalFolder,
        DefaultInternalFolder2,
        DefaultExternalFolder2,
        UseDefaultPath,
        MaxFileCount,
        Transfer,
        TransferFileType,
        TransferForceOption,
        RichInfo,
        TransferOption,
        TransferWidth,
        TransferHeight,
        JPG,
        BMP,
        PNG,
        GIF,
        AGIF,
        WBMP,
        MGI,
        FileFormat,
        MaxFileSize,
        MaxWidth,
        MaxHeight,
        ImageSizeTable,
        ThumbNail,
        ThumbNailWidth,
        ThumbNailHeight
    }

    public enum PROFILECATEGORY_MEMO
    {
        /// <summary>
        /// The keys count up from FIELD_MAXITEMCOUNT = 1048576 to AsyncObexFilePath = 1048585. A
        /// member inserted before Content or SupportDateTime would shift memo_kind's values along
        /// with them.
        /// </summary>
        FIELD_MAXITEMCOUNT = 1048576,
        CallingTextMemo,
        MaxItemCountDomesticSub,
        Content,
        SupportDateTime,
        SupportTextMemo,
        SupportVoiceMemo,
        SupportPaintMemo,
        MemoPhoneinfoVer,
        AsyncObexFilePath
    }

    public enum PROFILECATEGORY_MESSAGE
    {
        SMSSender = 458752,
        MMSSender = 458753,
        SaveToDraft = 458754,
        SMSViewer = 458755,
        MMSViewer = 458756,
        SupportBox = 458757,
        SupportInbox = 458758,
        SupportOutbox = 458759,
        SupportDraftbox = 458760,
        SupportSentbox = 458761,
        SupportQueuedbox = 458762,
        SupportMyFolder = 458763,
        InboxMaxCapacity = 458764,
        OutboxMaxCapacity = 458765,
        DraftboxMaxCapacity = 458766,
        SentboxMaxCapacity = 458767,
        QueuedboxMaxCapacity = 458768,
        MyFolderMaxCapacity = 458769,
        SupportSMSExport = 458770,
        SupportMMSExport = 458771,
        SupportMMSHTMLView = 458772,
        SMSInformation = 458773,
        SMSMaxCapacity = 458774,
        SMSSenderFormat = 458775,
        SMSRecipientsMaxCount = 458776,
        SMSRecipientFormat = 458777,
        SMSContentFormat = 458778,
        MMSInformation = 458779,
        MMSMaxCapacity = 458780,
        MMSSenderFormat = 458781,
        MMSRecipientsMaxCount = 458782,
        MMSRecipientFormat = 458783,
        MMSContentFormat = 458784,
        MMSVersion = 458785,
        TargetFilePath = 458786,
        AsyncObexFilePath = 458787,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        SUPPORT_SENDWITHNUMBER_LOCK,
        /// <summary>
        /// SUPPORT_SENDWITHNUMBER_LOCK above follows AsyncObexFilePath, so it is 458788 and this
        /// member is 458789. The run ends at SUPPORT_MSGCONTENTCASESENSITIVITY = 458792, and
        /// SupportImport after it is 458793, the value ePIElementType.Msg takes.
        /// </summary>
        SUPPORT_SENDWITHNUMBER_UNLOCK,
        SUPPORT_SENDWITHMSG_LOCK,
        SUPPORT_CALLREJECTWITHMSG_UNLOCK,
        SUPPORT_MSGCONTENTCASESENSITIVITY,
        // Whether the phone takes messages imported from the PC (the device host's import button).
        SupportImport = SUPPORT_MSGCONTENTCASESENSITIVITY + 1,
    }

    public enum PROFILECATEGORY_MOVIE
    {
        Movie = 196608,
        DefaultInternalFolder = 196609,
        DefaultExternalFolder = 196610,
        DefaultInternalFolder2 = 196611,
        DefaultExternalFolder2 = 196612,
        UseDefaultPath = 196613,
        Transfer = 196614,
        TransferFileType = 196615,
        TransferForceOption = 196616,
        RichInfo = 196617,
        TransferOption = 196618,
        TransferVideoCodecName = 196619,
        TransferWidth = 196620,
        TransferHeight = 196621,
        TransferVideoFrameRate = 196622,
        TransferVideoBitrate = 196623,
        TransferAudioCodecName = 196624,
        TransferAudioSamplingRate = 196625,
        TransferAudioBitrate = 196626,
        TransferAudioChannel = 196627,
        AVI = 196628,
        SVI = 196629,
        MP4 = 196630,
        /// <summary>
        /// A C# identifier cannot begin with a digit, so this name needs the leading underscore.
        /// Its key is 196631.
        /// </summary>
        _3GP = 196631,
        WMV = 196632,
        FileFormat = 196633,
        MaxFileSize = 196634,
        VideoCodecs = 196635,
        VideoMaxWidth = 196636,
        VideoMaxHeight = 196637,
        VideoMaxFrameRate = 196638,
        VideoMaxBitrate = 196639,
        AudioCodecs = 196640,
        AudioMaxSamplingRate = 196641,
        AudioMaxBitrate = 196642,
        AudioMaxChannel = 196643,
        VideoHeaderModelName = 196644,
        VODSizeTable = 196645
    }

    public enum PROFILECATEGORY_MUSIC
    {
        /// <summary>
        /// Each key is written out by hand, from Music = 131072 to Encoding = 131106.
        /// </summary>
        Music = 131072,
        DefaultInternalFolder = 131073,
        DefaultExternalFolder = 131074,
        PlaylistFolder = 131075,
        MaxFileCount = 131076,
        AlbumArtWidth = 131077,
        AlbumArtHeight = 131078,
        Moods = 131079,
        Transfer = 131080,
        TransferFileType = 131081,
        RichInfo = 131082,
        TransferTempFileName = 131083,
        TransferOption = 131084,
        TransferBitrate = 131085,
        TransferSamplingRate = 131086,
        FileFormat = 131087,
        MP3 = 131088,
        OGG = 131089,
        WMA = 131090,
        AAC = 131091,
        FLAC = 131092,
        ASF = 131093,
        SMP = 131094,
        SAP = 131095,
        DCF = 131096,
        MaxBitrate = 131097,
        MaxSamplingRate = 131098,
        VBR = 131099,
        ID3TagVersion = 131100,
        LyricVendor = 131101,
        LyricVersion = 131102,
        LyricVBR = 131103,
        LyricInfo = 131104,
        SPLVersion = 131105,
        Encoding = 131106
    }

    public enum PROFILECATEGORY_USERCREATE
    {
        UCI_DefaultFolder = 262144,
        UCQ_DefaultFolder = 262145,
        TXT_DefaultFolder = 262146,
        Podcast_DefaultFolder = 262147
    }

    public enum PROFILECATEGORY_MYDIARY
    {
        /// <summary>
        /// Version is written in hex as 0x160000, which is 1441792, so MaxItemCount at 1441793
        /// continues the count by one.
        /// </summary>
        Version = 0x160000,
        MaxItemCount = 1441793,
        MaxFileTodayDeco = 1441794,
        MaxItemTodayDeco = 1441795,
        MaxItemDiaryDeco = 1441796,
        TodayDecoPath = 1441797,
        DiaryPath = 1441798,
        AnylogPath = 1441799,
        MissionVersion = 1441800,
        MissionMaxItemCount = 1441801,
        ColorTable = 1441802,
        ColorCount = 1441803,
    }

    public enum PROFILECATEGORY_PHONEBOOK
    {
        /// <summary>
        /// The keys count by one from 327680 to IsSupportBirthdayYear = 327794. The PIMS block
        /// below continues from 327795 to 327813 with no gap.
        /// </summary>
        Phonebook = 327680,
        Enums = 327681,
        GuiTemplate = 327682,
        TelType = 327683,
        TelType_Domestic = 327684,
        TelType_Domestic_Google = 327685,
        GenType = 327686,
        AddressType = 327687,
        MessengerType = 327688,
        OrganizationType = 327689,
        MemberMaxItemCount = 327690,
        PhotoSupport = 327691,
        ItemIcon = 327692,
        DialChar = 327693,
        LunarCalendar = 327694,
        BizDefaultGroupIndex = 327695,
        TitleName = 327696,
        FirstName = 327697,
        MiddleName = 327698,
        LastName = 327699,
        SuffixName = 327700,
        DisplayName = 327701,
        NickName = 327702,
        ReadingFirstName = 327703,
        ReadingLastName = 327704,
        ReadingMiddleName = 327705,
        TelNumbers = 327706,
        TelCategory = 327707,
        TelLength = 327708,
        TelCount = 327709,
        TelCount2_sim = 327710,
        TelCount3_sim = 327711,
        MaxSpeedDialCount = 327712,
        SpeedDialStartIndex = 327713,
        InvalidSpeedDial = 327714,
        TelSpeedDial = 327715,
        EmailLength = 327716,
        EmailCount = 327717,
        UrlLength = 327718,
        UrlCount = 327719,
        InstantMessenger = 327720,
        InstantMessengerCount = 327721,
        Address = 327722,
        AddressCount = 327723,
        AddressZip = 327724,
        AddressRegion = 327725,
        AddressLocality = 327726,
        AddressStreet = 327727,
        AddressExtended = 327728,
        AddressCountry = 327729,
        AddressPostalCode = 327730,
        AddressExtended_Ex = 327731,
        CompanyName = 327732,
        DepartmentName = 327733,
        JobTitle = 327734,
        OfficeLocation = 327735,
        AssistantName = 327736,
        AssistantTel = 327737,
        Manager = 327738,
        Birthday = 327739,
        Anniversary = 327740,
        DateSyncType = 327741,
        BloodType = 327742,
        Hobby = 327743,
        Memo = 327744,
        TwoPhoneMode = 327745,
        VoiceRecognition = 327746,
        GovernmentID = 327747,
        CustomerID = 327748,
        Account = 327749,
        Spouse = 327750,
        Children = 327751,
        AddressCategoty = 327752,
        MessengerCategoty = 327753,
        OrganizationCategoty = 327754,
        UrlCategoty = 327755,
        EmailCategoty = 327756,
        NicknameCategoty = 327757,
        MessengerIDLength = 327758,
        MessengerIDCount = 327759,
        MemoCount = 327760,
        NickNameCount = 327761,
        OrgCount = 327762,
        Position = 327763,
        MultipleAccount = 327764,
        GroupMultipleAccount = 327765,
        OutlookSync = 327766,
        NotSupportTelHotKey = 327767,
        AsyncObexFilePath = 327768,
        SupportFullSizePhoto = 327769,
        SupportFavorite = 327770,
        PhonebookGroupMaxItemCount = 327771,
        PhonebookGroupNameLength = 327772,
        GroupPhoto = 327773,
        GroupIcon = 327774,
        MultiGroup = 327775,
        MultiGroupMaxCount = 327776,
        GroupMoveDisabled = 327777,
        ReadOnlyGroups = 327778,
        IsEditableGroup = 327779,
        PhotoSupportForAndroid = 327780,
        GuiTemplateRevision = 327781,
        RelationType = 327782,
        EventType = 327783,
        AnniversarysCount = 327784,
        AnniversaryItem = 327785,
        RelationsCount = 327786,
        RelationsCategoty = 327787,
        Relation = 327788,
        EventsCount = 327789,
        EventsCategoty = 327790,
        Event = 327791,
        MaximumYear = 327792,
        MinimumYear = 327793,
        IsSupportBirthdayYear = 327794,
        // Names that the device data service (024/107) uses.
        PIMS_PB_GENERAL_TYPE_VALUE = 327795,
        PIMS_PB_ADDR_TYPE_VALUE = 327796,
        PROFILECATEGORY_PHONEBOOK_SCH = 327797,
        PIMS_PB_TELTYPE_TEXT_VALUE = 327798,
        PIMS_PB_REL_TYPE_VALUE = 327799,
        PIMS_PB_ORG_TYPE_VALUE = 327800,
        PIMS_PB_MESSAGE_TYPE_VALUE = 327801,
        PROFILECATEGORY_PHONEBOOK_TEL = 327802,
        PIMS_PB_URL_TYPE_FLAG = 327803,
        PIMS_PB_TYPES = 327804,
        PIMS_PB_TELTYPE_VALUE = 327805,
        PIMS_PB_TELTYPE_TOUCHWIZ_VALUE = 327806,
        PIMS_PB_REL_TYPE_FLAG = 327807,
        PIMS_PB_ORG_TYPE_FLAG = 327808,
        PIMS_PB_MSGR_TYPE_FLAG = 327809,
        PIMS_PB_EVENT_TYPE_VALUE = 327810,
        PIMS_PB_EVENT_TYPE_FLAG = 327811,
        PIMS_PB_EMAIL_TYPE_FLAG = 327812,
        PIMS_PB_ADDR_TYPE_FLAG = 327813,
        // Names that the sync providers (116) use.
        ACCOUNT = Account,
        /// <summary>
        /// ACCOUNT, DEV_ACCOUNTS, DEVICE_DATA_PB_FIELD_ACCOUNT and PHONEBOOK_ACCOUNT all equal
        /// Account, 327749. ToString on that value may return any of these names.
        /// </summary>
        DEV_ACCOUNTS = Account,
        DEVICE_DATA_PB_FIELD_ACCOUNT = Account,
        ASSISTANTNAME = AssistantName,
        ASSISTANTPHONE = AssistantTel,
        COMPANYNAME = CompanyName,
        DEV_COMPANY = CompanyName,
        DEVICE_DATA_PB_FIELD_COMPANY = CompanyName,
        DEPARTMENT = DepartmentName,
        DEV_COMPANY_DEPARTMENT = DepartmentName,
        DEVICE_DATA_PB_FIELD_COMPANY_DEPARTMENT = DepartmentName,
        PBK_ORG_DEPARTMENT_0 = DepartmentName,
        JOBTITLE = JobTitle,
        DEV_COMPANY_JOBTITLE = JobTitle,
        DEVICE_DATA_PB_FIELD_JOB_TITLE = JobTitle,
        DEV_COMPANY_COMPANYPOSITION = Position,
        DEVICE_DATA_PB_FIELD_COMPANY_POSITION = Position,
        PBK_COMPANY_POS_type_0 = Position,
        COUNTRY = AddressCountry,
        EXTENDEDADDRESS = AddressExtended,
        LOCALITY = AddressLocality,
        POSTALCODE = AddressPostalCode,
        REGION = AddressRegion,
        STREET = AddressStreet,
        ZIP = AddressZip,
        /// <summary>
        /// This equals PhonebookGroupMaxItemCount, 327771. It is not GROUP below (327821), which is
        /// a separate key.
        /// </summary>
        GROUP_FIELD = PhonebookGroupMaxItemCount,
        HOBBY = Hobby,
        MANAGERNAME = Manager,
        MEMO = Memo,
        OFFICELOCATION = OfficeLocation,
        SPOUSE = Spouse,
        /// <summary>
        /// New keys resume here at 327814, one past PIMS_PB_ADDR_TYPE_FLAG, and YOMICOMPANYNAME
        /// takes 327815.
        /// </summary>
        COMPANYMAINPHONE = 327814,
        YOMICOMPANYNAME = 327815,
        // Names that the device host (071) uses.
        COMPANYCEO = YOMICOMPANYNAME + 1,
        /// <summary>
        /// This chain adds one at each step from COMPANYCEO = 327816: CONTACT is 327817, GROUP
        /// 327821 and URL 327826, ending at VOICERECORDING = 327827.
        /// </summary>
        CONTACT = COMPANYCEO + 1,
        EXCEED_FIELD_KIND02 = CONTACT + 1,
        EXCEED_VERSION = EXCEED_FIELD_KIND02 + 1,
        EXID = EXCEED_VERSION + 1,
        GROUP = EXID + 1,
        PHONEBOOK_ADDRESSANDREGION = GROUP + 1,
        PHONEBOOK_IMDISPNAME = PHONEBOOK_ADDRESSANDREGION + 1,
        PHOTOEXT = PHONEBOOK_IMDISPNAME + 1,
        READNAME = PHOTOEXT + 1,
        URL = READNAME + 1,
        VOICERECORDING = URL + 1,
        /// <summary>
        /// From here every name is an alias of a member above, so no new keys appear. For example,
        /// NOTE and PHONEBOOK_MEMO both equal Memo, 327744.
        /// </summary>
        ADDRESS = Address,
        ADDR_COUNTRY = AddressCountry,
        ADDR_LOCALITY = AddressLocality,
        ADDR_REGION = AddressRegion,
        ADDR_STREET = AddressStreet,
        ADDR_ZIP = AddressZip,
        ANNIVERSARY = Anniversary,
        ASSISTANT_PHONE = AssistantTel,
        ASSITANTNAME = AssistantName,
        BIRTHDAY = Birthday,
        BLOOD_GROUP = BloodType,
        CHILDREN = Children,
        CUSTOMERID = CustomerID,
        DISPLAYNAME = DisplayName,
        FIRSTNAME = FirstName,
        GOVERNMENTID = GovernmentID,
        INSTANTMESSENGER = InstantMessenger,
        LASTNAME = LastName,
        MIDDLENAME = MiddleName,
        NAMESUFFIX = SuffixName,
        NICKNAME = NickName,
        NOTE = Memo,
        OBJ_COMPANY = CompanyName,
        OBJ_DEPARTMENT = DepartmentName,
        OBJ_NUMBER = TelNumbers,
        OBJ_POSITION = Position,
        PHONEBOOK_ACCOUNT = Account,
        PHONEBOOK_ADDRESS_TYPE = AddressType,
        PHONEBOOK_ANNIVERSARY = Anniversary,
        PHONEBOOK_ASSISTANTNAME = AssistantName,
        PHONEBOOK_ASSISTANTTEL = AssistantTel,
        PHONEBOOK_BIRTHDAY = Birthday,
        PHONEBOOK_BLOOD_TYPE = BloodType,
        PHONEBOOK_CHILDREN = Children,
        PHONEBOOK_COMPANYNAME = CompanyName,
        PHONEBOOK_COUNTRY = AddressCountry,
        PHONEBOOK_CUSTOMERID = CustomerID,
        PHONEBOOK_DEPARTMENT = DepartmentName,
        PHONEBOOK_DISPLAYNAME = DisplayName,
        PHONEBOOK_EMAIL_TYPE = EmailCategoty,
        PHONEBOOK_EXTEDNEDADDRESS = AddressExtended,
        PHONEBOOK_FIRSTNAME = FirstName,
        PHONEBOOK_GOVERNMENTIDNUMBER = GovernmentID,
        PHONEBOOK_GROUPNAME_LENGTH = PhonebookGroupNameLength,
        PHONEBOOK_HOBBY = Hobby,
        PHONEBOOK_HOMEPAGE_TYPE = UrlCategoty,
        PHONEBOOK_IMADDRESS_TYPE = MessengerType,
        PHONEBOOK_JOBTITLE = JobTitle,
        PHONEBOOK_LASTNAME = LastName,
        PHONEBOOK_LOCALITY = AddressLocality,
        PHONEBOOK_MANAGERNAME = Manager,
        PHONEBOOK_MEMO = Memo,
        PHONEBOOK_MIDDLENAME = MiddleName,
        PHONEBOOK_NICKNAME = NickName,
        PHONEBOOK_OFFICELOCATION = OfficeLocation,
        PHONEBOOK_PHONETICFIRSTNAME = ReadingFirstName,
        PHONEBOOK_PHONETICLASTNAME = ReadingLastName,
        PHONEBOOK_PHONETICMIDDLENAME = ReadingMiddleName,
        PHONEBOOK_POSTALCODE = AddressPostalCode,
        PHONEBOOK_SPOUSE = Spouse,
        PHONEBOOK_STREET_NAME = AddressStreet,
        PHONEBOOK_SUFFIX = SuffixName,
        PHONEBOOK_TEL_TYPE = TelType,
        PHONEBOOK_TITLE = TitleName,
        PHONEBOOK_TWOPHONEMODE = TwoPhoneMode,
        PHONEBOOK_VOICE_RECOGNITION = VoiceRecognition,
        /// <summary>
        /// PHOTO equals PhotoSupport, 327691. It is neither SupportFullSizePhoto (327769) nor
        /// PhotoSupportForAndroid (327780).
        /// </summary>
        PHOTO = PhotoSupport,
        TITLE = TitleName,
        TWOPHONEMODE = TwoPhoneMode
    }

    public enum PROFILECATEGORY_SIMPhonebook
    {
        /// <summary>
        /// These SIM keys run from 524288 to 524294. SIM_TelCount (524292) is separate from the
        /// phonebook's TelCount (327709).
        /// </summary>
        SIMNumber = 524288,
        SIM_MemberMaxItemCount = 524289,
        SIM_DisplayNameLength = 524290,
        SIM_ReadingNameLength = 524291,
        SIM_TelCount = 524292,
        SIM_TelMaxLength = 524293,
        SIM_EmailCount = 524294
    }

    public enum PROFILECATEGORY_SMEMO
    {
        /// <summary>
        /// This key, 1638400, has the same name as PROFILECATEGORY_MEMO.FIELD_MAXITEMCOUNT
        /// (1048576) but a different value. Code has to qualify it with its enum.
        /// </summary>
        FIELD_MAXITEMCOUNT = 1638400
    }

    public enum PROFILECATEGORY_SMEMO2
    {
        /// <summary>
        /// This category has three keys, 2162688 to 2162690, and only these two folder keys are
        /// borrowed by PROFILEKIND_CONTENTS.
        /// </summary>
        DefaultInternalFolder = 2162688,
        DefaultExternalFolder = 2162689,
        ConvertSMEMO1 = 2162690
    }

    public enum PROFILECATEGORY_SNOTE
    {
        DefaultInternalFolder = 2097152,
        DefaultExternalFolder = 2097153
    }

    public enum PROFILECATEGORY_SNOTE3
    {
        DefaultInternalFolder = 2293760,
        DefaultExternalFolder = 2293761
    }

    public enum PROFILECATEGORY_TIMETABLE
    {
        InstituteTimeTable = 1114112,
        StartClass = 1114113,
        ClassName = 1114114,
        TeacherName = 1114115,
        Content = 1114116,
        ClassRoom = 1114117,
        EndMaxClass = 1114118,
        EndMinClass = 1114119,
        MinClassTime = 1114120,
        ColorTable = 1114121,
        AlarmType = 1114122,
        Support24hour = 1114123,
        DispLunch = 1114124,
        LunchMaxMinute = 1114125,
        EnumRootTimetable = 1114126
    }

    public enum PROFILECATEGORY_TMEMO2
    {

        DefaultInternalFolder = 2228224,
        DefaultExternalFolder = 2228225
    }

    /// <summary>
    /// This is a plain value type, so assigning it copies all six fields. default(PhotoFormatInfo)
    /// has a null formatType and zero sizes. maxFileSize is unsigned 64-bit, so arithmetic that
    /// mixes it with an int variable needs an explicit cast.
    /// </summary>
    public struct PhotoFormatInfo
    {
        public string formatType;
        public int width;
        public int height;
        public int thumbnailWidth;
        public int thumbnailHeight;
        public ulong maxFileSize;
    }

    /// <summary>
    /// Every field is a string, bool or int, so a copy is independent of its source. A default
    /// instance has null strings, false flags and MaxNameLen 0.
    /// </summary>
    public struct PhoneFileSystem
    {
        public string Name;
        public string Path;
        public string RWMode;
        public string Sub_RWMode;
        public bool isUseMakeDir;
        public bool isSubMakeDir;
        public bool isSubSubDir;
        public int MaxNameLen;
    }

    /// <summary>
    /// Copying this struct copies only the reference in FormatInfos, so both copies share the same
    /// List, and an Add through one shows in the other. In a default instance FormatInfos is null
    /// until a list is assigned.
    /// </summary>
    public struct SupportMusicInfo
    {
        public string transferType;
        public bool isRichInfo;
        public List<MusicFormatInfo> FormatInfos;
    };

    /// <summary>
    /// As with SupportMusicInfo, FormatInfos is a shared reference after a copy and null by
    /// default. The strings and flags are copied by value.
    /// </summary>
    public struct SupportPhotoInfo
    {
        public string transferType;
        public bool SizeIgnore;
        public bool ForceConvertLCD;
        public bool isAllIgnore;
        public string sizeTable;
        public List<PhotoFormatInfo> FormatInfos;
        public string photoTrasferOption;
    };

    public struct SupportVideoInfo
    {
        public string transferType;
        public bool isRichInfo;
        public bool isForceConvert;
        public bool isAllIgnore;
        public bool isDisable;
        public bool isSizeIgnore;
        public string videoTrasferOption;
        public string sizeTable;
        /// <summary>
        /// This list is null in default(SupportVideoInfo), so code that enumerates it needs a list
        /// assigned first. A copied struct shares this list with the original.
        /// </summary>
        public List<VideoFormatInfo> FormatInfos;
    }
   
    /// <summary>
    /// C# requires an implementation to assign strRecvDocument on every return path, so the caller
    /// holds a definite value even when the method returns false. The bool is the only success
    /// signal the signature carries.
    /// </summary>
    public delegate bool QueryMP3PVersionFromServer_Delegator_ForNative(IFUSUpdateDeviceInfo info, out string strRecvDocument);

    /// <summary>
    /// None to MediaDevice are set to 0–3, so FILEMANAGEMENT, UPGRADE and NOT_AVAILABLE take 4, 5
    /// and 6. PCLINK is an alias of PCLink (1), and the two names differ only in case.
    /// </summary>
    public enum ServiceMode { None = 0, PCLink = 1, RemovableDisk = 2, MediaDevice = 3,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        FILEMANAGEMENT, UPGRADE, NOT_AVAILABLE, PCLINK = PCLink }

    /// <summary>
    /// The members count from complex = 0, so ELEMENT is 4. none is an ordinary member with value
    /// 3, not the enum's default; default(TagType) is complex.
    /// </summary>
    public enum TagType
    {
        complex = 0,
        repeat,
        field,
        none,
        // Names that the device management part (033) uses: its own kinds first, then its names for the members above.
        ELEMENT,
    }
}
