/*
 * Collects the fixed names and numbers that code reading a device profile compares against:
 * integer ids of calendar and diary items, the node names of 36 schedule types, enum element
 * names, one switch value and two code pages. The ids in Enumations fall in two runs, calendar
 * from 589824 and diary from 1441792. The 36 P_EVENTTYPE ids pair in order with the 36 FieldNames
 * strings, which STR_PROFILE_FIELD repeats under a second class name. Nothing here holds state or
 * runs code. Every member is a const, so its value is copied into each assembly that reads it, and
 * a change takes hold only after those assemblies are rebuilt.
 */
namespace CalleVex.Common.Data
{
    /// <summary>
    /// Names shared by the readers of a device profile: the ids of its items (the keys of the
    /// path table in ProfileConstant, "{0}" taking a schedule type), the names of the schedule-type
    /// nodes, field values and the code pages of its text.
    /// </summary>
    public static class ShareData
    {
        /// <summary>
        /// Ids and strings share this class: the int members are profile item ids, and the string
        /// members at its end are data types read from the profile. No two ids share a value, and
        /// that must stay so, because the value, not the name, identifies the item.
        /// </summary>
        public static class Enumations
        {
            /// <summary>
            /// The calendar ids start here, and the run has gaps: 589827 to 589829, 589835, 589839,
            /// 589850, 589851 and 589916 to 589918 are unused. A new item can take a free number
            /// without moving the others.
            /// </summary>
            public const int P_EVENT_MAX_COUNT = 589824; // Calendar/Schedule/MaxItemCount
            public const int P_EVENT_MAX_COUNT_SCHEDULE_TYPE = 589825; // Calendar/Schedule/MaxScheduleCount/Appointment
            public const int P_EVENT_MAX_COUNT_ANNIVERSARY_TYPE = 589826; // Calendar/Schedule/MaxScheduleCount/Anniversary
            public const int P_TODO_MAX_COUNT = 589830; // Calendar/Todo/MaxItemCount
            public const int P_DURATION_MAX_COUNT = 589831; // Calendar/DDay/MaxItemCount
            /// <summary>
            /// The count ids above have no "{0}" in their paths, unlike the field ids from here on,
            /// so each names one node per profile. A per-type id stands for a different node under
            /// each schedule type: with Birthday in the "{0}", this one resolves to
            /// Calendar/Schedule/Birthday/DataField/StartDate.
            /// </summary>
            public const int P_EVENT_STARTTIME = 589832; // Calendar/Schedule/{0}/DataField/StartDate
            public const int P_EVENT_ENDTIME = 589833; // Calendar/Schedule/{0}/DataField/EndDate
            public const int P_EVENT_REPEAT = 589834; // Calendar/Schedule/{0}/DataField/Recurrence
            public const int P_EVENT_CATEGORY = 589836; // Calendar/Schedule/{0}/DataField/Category
            public const int P_EVENT_SUBJECT = 589837; // Calendar/Schedule/{0}/DataField/Title
            public const int P_EVENT_LOCATION = 589838; // Calendar/Schedule/{0}/DataField/Location
            public const int P_EVENT_ALLDAY = 589840; // Calendar/Schedule/{0}/DataField/AllDay
            public const int P_EVENT_STATUS = 589841; // Calendar/Schedule/{0}/DataField/Status
            public const int P_EVENT_SESSION = 589842; // Calendar/Schedule/{0}/DataField/Sensitivity
            public const int P_EVENT_HOLIDAY = 589843; // Calendar/Schedule/{0}/DataField/Holiday
            public const int P_EVENT_ICON = 589844; // Calendar/Schedule/{0}/DataField/Icon
            public const int P_EVENT_ALARM_TYPE = 589845; // Calendar/Schedule/{0}/DataField/Alarm
            public const int P_EVENT_ALARM_TIME_TYPE = 589846; // Calendar/Schedule/{0}/DataField/Alarm/AlarmTime
            public const int P_EVENT_ALARM_DATE = 589847; // Calendar/Schedule/{0}/DataField/Alarm/Date
            public const int P_EVENT_ALARM_TIME = 589848; // Calendar/Schedule/{0}/DataField/Alarm/Time
            public const int P_EVENT_ALARM = 589849; // Calendar/Schedule/{0}/DataField/Alarm/Value
            public const int P_EVENT_SUPPORTED_TYPE = 589852; // Calendar/Schedule/{0}/Support
            /// <summary>
            /// This is the per-type lunar flag, built with a schedule type. P_EVENT_SUPPORT_LUNAR
            /// (589914) sits directly under Calendar/Schedule and needs no type.
            /// </summary>
            public const int P_EVENT_LUNAR = 589853; // Calendar/Schedule/{0}/DataField/SupportLunar
            /// <summary>
            /// The 36 type-node ids run without a gap from here to 589889, in the same order as
            /// ShareData.FieldNames, so the name at index k of that list pairs with id 589854 + k.
            /// For example, "Famble" is at index 16, and 589854 + 16 = 589870, the value of
            /// P_EVENTTYPE_FAMBLE. Keep both lists in the same order.
            /// </summary>
            public const int P_EVENTTYPE_SCHEDULE = 589854; // Calendar/Schedule/Schedule
            public const int P_EVENTTYPE_ANNIVERSARY = 589855; // Calendar/Schedule/Anniversary
            public const int P_EVENTTYPE_MISCELLANEOUS = 589856; // Calendar/Schedule/Miscellaneous
            public const int P_EVENTTYPE_HOLIDAY = 589857; // Calendar/Schedule/Holiday
            public const int P_EVENTTYPE_APPOINTMENT = 589858; // Calendar/Schedule/Appointment
            public const int P_EVENTTYPE_BUSINESS = 589859; // Calendar/Schedule/Business
            /// <summary>
            /// This path segment and FieldNames.TYPE_BUSINESSTRIP hold the same text,
            /// "BussinessTrip". A path built from the string reaches this node only while the two
            /// agree letter for letter.
            /// </summary>
            public const int P_EVENTTYPE_BUSINESSTRIP = 589860; // Calendar/Schedule/BussinessTrip
            public const int P_EVENTTYPE_BIRTHDAY = 589861; // Calendar/Schedule/Birthday
            public const int P_EVENTTYPE_CRAMMER = 589862; // Calendar/Schedule/Crammer
            public const int P_EVENTTYPE_CIRCLE = 589863; // Calendar/Schedule/Circle
            public const int P_EVENTTYPE_CLUB = 589864; // Calendar/Schedule/Club
            public const int P_EVENTTYPE_DRIVE = 589865; // Calendar/Schedule/Drive
            public const int P_EVENTTYPE_DINNER = 589866; // Calendar/Schedule/Dinner
            public const int P_EVENTTYPE_EDUCATION = 589867; // Calendar/Schedule/Education
            public const int P_EVENTTYPE_EXAMINATION = 589868; // Calendar/Schedule/Examination
            public const int P_EVENTTYPE_FEAST = 589869; // Calendar/Schedule/Feast
            public const int P_EVENTTYPE_FAMBLE = 589870; // Calendar/Schedule/Famble
            public const int P_EVENTTYPE_HOBBY = 589871; // Calendar/Schedule/Hobby
            public const int P_EVENTTYPE_HAIRSALON = 589872; // Calendar/Schedule/HairSalon
            public const int P_EVENTTYPE_IMPORTANT = 589873; // Calendar/Schedule/Important
            public const int P_EVENTTYPE_KARAOKE = 589874; // Calendar/Schedule/Karaoke
            public const int P_EVENTTYPE_LESSON = 589875; // Calendar/Schedule/Lesson
            public const int P_EVENTTYPE_MEETING = 589876; // Calendar/Schedule/Meeting
            public const int P_EVENTTYPE_PERSONAL = 589877; // Calendar/Schedule/Personal
            public const int P_EVENTTYPE_PRIVATE = 589878; // Calendar/Schedule/Private
            public const int P_EVENTTYPE_SIDEJOB = 589879; // Calendar/Schedule/SideJob
            public const int P_EVENTTYPE_SPORTS = 589880; // Calendar/Schedule/Sports
            public const int P_EVENTTYPE_SHOPPING = 589881; // Calendar/Schedule/Shopping
            public const int P_EVENTTYPE_SICKDAY = 589882; // Calendar/Schedule/SickDay
            public const int P_EVENTTYPE_TRAVEL = 589883; // Calendar/Schedule/Travel
            public const int P_EVENTTYPE_TRAINING = 589884; // Calendar/Schedule/Training
            public const int P_EVENTTYPE_VIEWING = 589885; // Calendar/Schedule/Viewing
            public const int P_EVENTTYPE_WEDDING = 589886; // Calendar/Schedule/Wedding
            public const int P_EVENTTYPE_EVENT = 589887; // Calendar/Schedule/Event
            public const int P_EVENTTYPE_SPECIALOCCASION = 589888; // Calendar/Schedule/SpecialOccasion
            public const int P_EVENTTYPE_MEMO = 589889; // Calendar/Schedule/Memo
            public const int P_TODOCONTENT_CATEGORY = 589890; // Calendar/Todo/DataField/Category
            public const int P_TODOCONTENT_SUBJECT = 589891; // Calendar/Todo/DataField/Title
            public const int P_TODOCONTENT_MEMO = 589892; // Calendar/Todo/DataField/Content
            public const int P_TODOCONTENT_STARTTIME = 589893; // Calendar/Todo/DataField/StartTime
            public const int P_TODOCONTENT_ENDTIME = 589894; // Calendar/Todo/DataField/EndTime
            public const int P_TODOCONTENT_PRIORITY = 589895; // Calendar/Todo/DataField/Priority
            public const int P_TODOCONTENT_EXPIRED = 589896; // Calendar/Todo/DataField/Done
            public const int P_REPEAT_INFO = 589897; // Calendar/Todo/DataField/Recurrence
            public const int P_TODO_ALARM = 589898; // Calendar/Todo/DataField/Alarm
            public const int P_TODOCONTENT_FIELD12 = 589899; // Calendar/Todo/DataField/Sensitivity
            public const int P_TODO_ALARMTIMETYPE = 589900; // Calendar/Todo/DataField/Alarm/AlarmTime
            public const int P_TODO_ALARMDATE = 589901; // Calendar/Todo/DataField/Alarm/Date
            public const int P_TODO_ALARMTIME = 589902; // Calendar/Todo/DataField/Alarm/Time
            public const int P_TODO_ALARMVALUE = 589903; // Calendar/Todo/DataField/Alarm/Value
            public const int P_TODOCONTENT_FIELD18 = 589904; // Calendar/Todo/DataField/SupportLunar
            public const int P_DURATIONCONTENT_SUBJECT = 589905; // Calendar/DDay/DataField/Content
            public const int P_DURATION_START = 589906; // Calendar/DDay/DataField/Date/BeginDate
            public const int P_DURATION_END = 589907; // Calendar/DDay/DataField/Date/EndDate
            public const int P_DURATION_ALARM_TYPE = 589908; // Calendar/DDay/DataField/Alarm
            public const int P_DURATION_ALARM_TIME_TYPE = 589909; // Calendar/DDay/DataField/Alarm/AlarmTime
            public const int P_DURATION_ALARM_DATE = 589910; // Calendar/DDay/DataField/Alarm/Date
            public const int P_DURATION_ALARM_TIME = 589911; // Calendar/DDay/DataField/Alarm/Time
            public const int P_DURATION_ALARM = 589912; // Calendar/DDay/DataField/Alarm/Value
            public const int P_DURATION_FIELD18 = 589913; // Calendar/DDay/DataField/SupportLunar
            public const int P_EVENT_SUPPORT_LUNAR = 589914; // Calendar/Schedule/SupportLunar
            public const int P_EVENT_SUPPORT_DYNAMIC_END_DATE = 589915; // Calendar/Schedule/SupportDynamicEndDate
            /// <summary>
            /// The elements under these three Enums nodes are named by the strings in
            /// STR_PROFILE_FIELD_VALUE and STR_PROFILE_FIELD_VALUE_ICON_TYPE further down.
            /// </summary>
            public const int E_REPEAT_INFO = 589919; // Calendar/Schedule/Enums/Enum:
            public const int E_STATUS_PRIORITY = 589920; // Calendar/Todo/Enums/Enum:
            public const int E_ALARM_TIME_POINT = 589921; // Calendar/DDay/Enums/Enum:
            /// <summary>
            /// The diary ids start at 1441792, far from the calendar run, and 1441793 is unused.
            /// P_VERSION and P_VERSION_MISSION (1441800) read a field with the same name, Version,
            /// under Diary and under Mission.
            /// </summary>
            public const int P_VERSION = 1441792; // MyDiary/Diary/DataField/Version
            public const int P_MAX_DIARY_DECO_TODAY_FILE_COUNT = 1441794; // MyDiary/Diary/DataField/MaxFileTodayDeco
            public const int P_MAX_DIARY_DECO_TODAY_ITEM_COUNT = 1441795; // MyDiary/Diary/DataField/MaxItemTodayDeco
            public const int P_MAX_DIARY_DECO_DIARY_ITEM_COUNT = 1441796; // MyDiary/Diary/DataField/MaxItemDiaryDeco
            public const int P_DIARY_DECOTODAY_FOLDER = 1441797; // MyDiary/Diary/DataField/TodayDecoPath
            public const int P_DIARY_DECODIARY_FOLDER = 1441798; // MyDiary/Diary/DataField/DiaryPath
            public const int P_DIARY_ANY_FOLDER = 1441799; // MyDiary/Diary/DataField/AnylongPath
            public const int P_VERSION_MISSION = 1441800; // MyDiary/Mission/DataField/Version
            public const int P_MAX_DIARY_MISSION = 1441801; // MyDiary/Mission/DataField/MaxItemCount
            public const int P_MEMO_FONGTCOLOR_TABLE = 1441802; // MyDiary/MemoColor/ColorTable
            public const int P_MEMO_DECO_COLOR = 1441803; // MyDiary/MemoColor/ColorCount

            /// <summary>
            /// Data types of an alarm date or time field.
            /// </summary>
            public const string TIME_TYPE_DATE = "Date";
            public const string TIME_TYPE_TIME = "Time";
            /// <summary>
            /// Compare these as whole strings. "DateTime" begins with "Date" and ends with "Time",
            /// so a prefix or substring test would take it for either of the other two.
            /// </summary>
            public const string TIME_TYPE_DATETIME = "DateTime";

            /// <summary>
            /// Data type (upper case) of a field that the device lists but does not support.
            /// </summary>
            public const string NOTSUPPORT = "NOTSUPPORT";
        }

        /// <summary>
        /// Names of the schedule-type nodes under Calendar/Schedule.
        /// </summary>
        public static class FieldNames
        {
            /// <summary>
            /// Each value is the exact node name under Calendar/Schedule, including case. The list
            /// order matches the P_EVENTTYPE ids, starting with Schedule at 589854.
            /// </summary>
            public const string TYPE_SCHEDULER = "Schedule";
            public const string TYPE_ANNIVERSARY = "Anniversary";
            public const string TYPE_MISCELLANEOUS = "Miscellaneous";
            public const string TYPE_HOLIDAY = "Holiday";
            public const string TYPE_APPOINTMENT = "Appointment";
            public const string TYPE_BUSINESS = "Business";
            public const string TYPE_BUSINESSTRIP = "BussinessTrip";
            public const string TYPE_BIRTHDAY = "Birthday";
            public const string TYPE_CRAMMER = "Crammer";
            public const string TYPE_CIRCLE = "Circle";
            public const string TYPE_CLUB = "Club";
            public const string TYPE_DRIVE = "Drive";
            public const string TYPE_DINNER = "Dinner";
            public const string TYPE_EDUCATION = "Education";
            public const string TYPE_EXAMINATION = "Examination";
            public const string TYPE_FEAST = "Feast";
            /// <summary>
            /// TYPE_GAMBLE holds "Famble", the same text as the P_EVENTTYPE_FAMBLE path segment, so
            /// paths built from it use that text.
            /// </summary>
            public const string TYPE_GAMBLE = "Famble";
            public const string TYPE_HOBBY = "Hobby";
            public const string TYPE_HAIRSALON = "HairSalon";
            public const string TYPE_IMPORTANT = "Important";
            /// <summary>
            /// TYPE_KEONGCHUNG holds "Karaoke" and pairs with P_EVENTTYPE_KARAOKE (589874), index
            /// 20 of this list.
            /// </summary>
            public const string TYPE_KEONGCHUNG = "Karaoke";
            public const string TYPE_LESSON = "Lesson";
            public const string TYPE_MEETING = "Meeting";
            public const string TYPE_PERSONAL = "Personal";
            public const string TYPE_PRIVATE = "Private";
            public const string TYPE_SIDEJOB = "SideJob";
            public const string TYPE_SPORTS = "Sports";
            public const string TYPE_SHOPPING = "Shopping";
            public const string TYPE_SICKDAY = "SickDay";
            public const string TYPE_TRAVEL = "Travel";
            public const string TYPE_TRAINING = "Training";
            public const string TYPE_VIEWING = "Viewing";
            public const string TYPE_WEDDING = "Wedding";
            public const string TYPE_EVENT = "Event";
            public const string TYPE_SPECIALOCCASION = "SpecialOccasion";
            /// <summary>
            /// Memo is the 36th and last type. The id right after P_EVENTTYPE_MEMO, 589890, is
            /// already P_TODOCONTENT_CATEGORY, so a type added here cannot keep the id run
            /// unbroken.
            /// </summary>
            public const string TYPE_MEMO = "Memo";
        }

        /// <summary>
        /// Lower-case the profile text before comparing. C# string equality is case-sensitive by
        /// default, so "False" or "FALSE" equals this constant only after ToLower.
        /// </summary>
        public static class FieldValues
        {
            /// <summary>
            /// A field value that switches a feature off, compared in lower case.
            /// </summary>
            public const string FALSE = "false";
        }

        /// <summary>
        /// Code pages of profile text: none read yet, and UTF-16 (Unicode).
        /// </summary>
        public static class Charsets
        {
            public const int CP0000 = 0;
            /// <summary>
            /// 1200 is the Windows code page number for little-endian UTF-16, the form .NET's
            /// Encoding.Unicode uses. Big-endian UTF-16 has its own number, 1201, which is not
            /// listed here.
            /// </summary>
            public const int CP1200 = 1200;
        }
    }

    /// <summary>
    /// Schedule-type names that fill the "{0}" of the per-type profile paths.
    /// </summary>
    public static class STR_PROFILE_FIELD
    {
        /// <summary>
        /// Each member takes its value from ShareData.FieldNames at compile time, so the two
        /// classes hold the same 36 strings. Edit FieldNames rather than this class, then rebuild
        /// every assembly that uses either.
        /// </summary>
        public const string TYPE_SCHEDULER = ShareData.FieldNames.TYPE_SCHEDULER;
        public const string TYPE_ANNIVERSARY = ShareData.FieldNames.TYPE_ANNIVERSARY;
        public const string TYPE_MISCELLANEOUS = ShareData.FieldNames.TYPE_MISCELLANEOUS;
        public const string TYPE_HOLIDAY = ShareData.FieldNames.TYPE_HOLIDAY;
        /// <summary>
        /// For example, formatting Calendar/Schedule/{0}/DataField/Title with this value gives
        /// Calendar/Schedule/Appointment/DataField/Title, the node behind P_EVENT_SUBJECT for
        /// appointments.
        /// </summary>
        public const string TYPE_APPOINTMENT = ShareData.FieldNames.TYPE_APPOINTMENT;
        public const string TYPE_BUSINESS = ShareData.FieldNames.TYPE_BUSINESS;
        public const string TYPE_BUSINESSTRIP = ShareData.FieldNames.TYPE_BUSINESSTRIP;
        public const string TYPE_BIRTHDAY = ShareData.FieldNames.TYPE_BIRTHDAY;
        public const string TYPE_CRAMMER = ShareData.FieldNames.TYPE_CRAMMER;
        public const string TYPE_CIRCLE = ShareData.FieldNames.TYPE_CIRCLE;
        public const string TYPE_CLUB = ShareData.FieldNames.TYPE_CLUB;
        public const string TYPE_DRIVE = ShareData.FieldNames.TYPE_DRIVE;
        public const string TYPE_DINNER = ShareData.FieldNames.TYPE_DINNER;
        public const string TYPE_EDUCATION = ShareData.FieldNames.TYPE_EDUCATION;
        public const string TYPE_EXAMINATION = ShareData.FieldNames.TYPE_EXAMINATION;
        public const string TYPE_FEAST = ShareData.FieldNames.TYPE_FEAST;
        public const string TYPE_GAMBLE = ShareData.FieldNames.TYPE_GAMBLE;
        public const string TYPE_HOBBY = ShareData.FieldNames.TYPE_HOBBY;
        public const string TYPE_HAIRSALON = ShareData.FieldNames.TYPE_HAIRSALON;
        public const string TYPE_IMPORTANT = ShareData.FieldNames.TYPE_IMPORTANT;
        public const string TYPE_KEONGCHUNG = ShareData.FieldNames.TYPE_KEONGCHUNG;
        public const string TYPE_LESSON = ShareData.FieldNames.TYPE_LESSON;
        public const string TYPE_MEETING = ShareData.FieldNames.TYPE_MEETING;
        public const string TYPE_PERSONAL = ShareData.FieldNames.TYPE_PERSONAL;
        public const string TYPE_PRIVATE = ShareData.FieldNames.TYPE_PRIVATE;
        public const string TYPE_SIDEJOB = ShareData.FieldNames.TYPE_SIDEJOB;
        public const string TYPE_SPORTS = ShareData.FieldNames.TYPE_SPORTS;
        public const string TYPE_SHOPPING = ShareData.FieldNames.TYPE_SHOPPING;
        public const string TYPE_SICKDAY = ShareData.FieldNames.TYPE_SICKDAY;
        public const string TYPE_TRAVEL = ShareData.FieldNames.TYPE_TRAVEL;
        public const string TYPE_TRAINING = ShareData.FieldNames.TYPE_TRAINING;
        public const string TYPE_VIEWING = ShareData.FieldNames.TYPE_VIEWING;
        public const string TYPE_WEDDING = ShareData.FieldNames.TYPE_WEDDING;
        public const string TYPE_EVENT = ShareData.FieldNames.TYPE_EVENT;
        public const string TYPE_SPECIALOCCASION = ShareData.FieldNames.TYPE_SPECIALOCCASION;
        public const string TYPE_MEMO = ShareData.FieldNames.TYPE_MEMO;
    }

    /// <summary>
    /// Element names of the profile's enums (alarm units, status, sensitivity, priority,
    /// recurrence).
    /// </summary>
    public static class STR_PROFILE_FIELD_VALUE
    {
        /// <summary>
        /// These values must match the profile text exactly, including case. That holds for
        /// "OutofOffice" with its lower-case "of" and for the plural "ExceptWeekends".
        /// </summary>
        public const string LABLE_NONE = "None";
        public const string LABLE_MINUTE = "Minute";
        public const string LABLE_HOUR = "Hour";
        public const string LABLE_DAY = "Day";
        public const string LABLE_WEEK = "Week";
        public const string LABLE_MONTH = "Month";
        /// <summary>
        /// "Date" here is the same text as Enumations.TIME_TYPE_DATE, and "Personal" and "Private"
        /// below match the schedule-type names. A bare string cannot tell which of these it means,
        /// so read it together with the node it came from.
        /// </summary>
        public const string LABLE_DATE = "Date";
        public const string LABLE_ONTIME = "OnTime";
        public const string LABLE_FREE = "Free";
        public const string LABLE_TENTATIVE = "Tentative";
        public const string LABLE_BUSY = "Busy";
        public const string LABLE_OUTOFFICE = "OutofOffice";
        public const string LABLE_NORMAL = "Normal";
        public const string LABLE_PERSONAL = "Personal";
        public const string LABLE_PRIVATE = "Private";
        public const string LABLE_CONFIDENTIAL = "Confidential";
        public const string LABLE_LOW = "Low";
        public const string LABLE_HIGH = "High";
        public const string LABLE_DONE = "Done";
        public const string LABLE_UNDONE = "Undone";
        public const string LABLE_DAILY = "Daily";
        public const string LABLE_WEEKLY = "Weekly";
        public const string LABLE_BYWEEKLY = "ByWeekly";
        public const string LABLE_MONTHLY = "Monthly";
        public const string LABLE_YEARLY = "Yearly";
        public const string LABLE_EVERY = "Every";
        public const string LABLE_EXCEPT_WEEKEND = "ExceptWeekends";
        public const string LABLE_DAY_OF_WEEK = "DayOfWeek";
        public const string LABLE_EXPIRYDATE = "ExpiryDate";
    }

    /// <summary>
    /// Element names of the profile's schedule icon enum.
    /// </summary>
    public static class STR_PROFILE_FIELD_VALUE_ICON_TYPE
    {
        /// <summary>
        /// The icon names are all upper case, unlike the mixed-case elements of
        /// STR_PROFILE_FIELD_VALUE, and there are 20 of them, from CALENDAR to JOYSTICK.
        /// </summary>
        public const string LABLE_LABLE_CALENDAR = "CALENDAR";
        public const string LABLE_REDEXCLAMATIONMARK = "REDEXCLAMATIONMARK";
        public const string LABLE_GREENEXCLAMATIONMARK = "GREENEXCLAMATIONMARK";
        public const string LABLE_BLUEEXCLAMATIONMARK = "BLUEEXCLAMATIONMARK";
        public const string LABLE_BOUQUET = "BOUQUET";
        public const string LABLE_CAR = "CAR";
        public const string LABLE_HEART = "HEART";
        public const string LABLE_BEER = "BEER";
        public const string LABLE_START = "START";
        public const string LABLE_BOOK = "BOOK";
        public const string LABLE_YELLOWFLOWER = "YELLOWFLOWER";
        public const string LABLE_MILK = "MILK";
        public const string LABLE_BIRTHDAYCAKE = "BIRTHDAYCAKE";
        public const string LABLE_PRESENTBOX = "PRESENTBOX";
        public const string LABLE_REDBOUQUET = "REDBOUQUET";
        public const string LABLE_COCKTAIL = "COCKTAIL";
        public const string LABLE_RABBIT = "RABBIT";
        public const string LABLE_MONKEY = "MONKEY";
        public const string LABLE_BEERBOTTLE = "BEERBOTTLE";
        /// <summary>
        /// Nothing in this class ties an icon to a number or an image. Only the element name is
        /// kept, so the order of these members has no effect.
        /// </summary>
        public const string LABLE_JOYSTICK = "JOYSTICK";
    }
}
