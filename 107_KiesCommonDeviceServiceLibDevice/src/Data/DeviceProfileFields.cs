using CalleVex.Common.Data;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Codes of the device profile's PIMS fields, as IDeviceProfile.GetFieldInfo and CheckItem take
    /// them. The codes are the device profile's own, which CalleVex.Common's ShareData.Enumations
    /// holds under other names; the codes given as numbers have no entry there.
    /// </summary>
    public static class Fieldtype
    {
        public const int ANNIVERSARY_MAX_COUNT = ShareData.Enumations.P_EVENT_MAX_COUNT_ANNIVERSARY_TYPE;
        public const int DDAY_ALARM = ShareData.Enumations.P_DURATION_ALARM_TYPE;
        public const int DDAY_ALARM_DATE = ShareData.Enumations.P_DURATION_ALARM_DATE;
        public const int DDAY_ALARM_TIME = ShareData.Enumations.P_DURATION_ALARM_TIME;
        public const int DDAY_ALARM_TIME_TYPE = ShareData.Enumations.P_DURATION_ALARM_TIME_TYPE;
        public const int DDAY_ALARM_VALUE = ShareData.Enumations.P_DURATION_ALARM;
        public const int DDAY_BEGINDATE = ShareData.Enumations.P_DURATION_START;
        public const int DDAY_CONTENT = ShareData.Enumations.P_DURATIONCONTENT_SUBJECT;
        public const int DDAY_ENDDATE = ShareData.Enumations.P_DURATION_END;
        public const int DDAY_MAX_COUNT = ShareData.Enumations.P_DURATION_MAX_COUNT;
        public const int DYNAMIC_DATE_SUPPORT = ShareData.Enumations.P_EVENT_SUPPORT_DYNAMIC_END_DATE;
        public const int EVENT_ALARM = ShareData.Enumations.P_EVENT_ALARM_TYPE;
        public const int EVENT_ALARM_TIME_TYPE = ShareData.Enumations.P_EVENT_ALARM_TIME_TYPE;
        public const int EVENT_ALARM_VALUE = ShareData.Enumations.P_EVENT_ALARM;
        public const int EVENT_ALLDAY = ShareData.Enumations.P_EVENT_ALLDAY;
        public const int EVENT_ANNIVERSARY = ShareData.Enumations.P_EVENTTYPE_ANNIVERSARY;
        public const int EVENT_APPOINTMENT = ShareData.Enumations.P_EVENTTYPE_APPOINTMENT;
        public const int EVENT_BIRTHDAY = ShareData.Enumations.P_EVENTTYPE_BIRTHDAY;
        public const int EVENT_BUSINESS = ShareData.Enumations.P_EVENTTYPE_BUSINESS;
        public const int EVENT_BUSINESS_TRIP = ShareData.Enumations.P_EVENTTYPE_BUSINESSTRIP;
        public const int EVENT_CATEGORY = ShareData.Enumations.P_EVENT_CATEGORY;
        public const int EVENT_CIRCLE = ShareData.Enumations.P_EVENTTYPE_CIRCLE;
        public const int EVENT_CLUB = ShareData.Enumations.P_EVENTTYPE_CLUB;
        public const int EVENT_CRAMMER = ShareData.Enumations.P_EVENTTYPE_CRAMMER;
        public const int EVENT_DINNER = ShareData.Enumations.P_EVENTTYPE_DINNER;
        public const int EVENT_DRIVE = ShareData.Enumations.P_EVENTTYPE_DRIVE;
        public const int EVENT_EDUCATION = ShareData.Enumations.P_EVENTTYPE_EDUCATION;
        public const int EVENT_ENDDATETIME = ShareData.Enumations.P_EVENT_ENDTIME;
        public const int EVENT_EVENT = ShareData.Enumations.P_EVENTTYPE_EVENT;
        public const int EVENT_EXAMINATION = ShareData.Enumations.P_EVENTTYPE_EXAMINATION;
        public const int EVENT_FAMBLE = ShareData.Enumations.P_EVENTTYPE_FAMBLE;
        public const int EVENT_FEAST = ShareData.Enumations.P_EVENTTYPE_FEAST;
        public const int EVENT_HAIRSALON = ShareData.Enumations.P_EVENTTYPE_HAIRSALON;
        public const int EVENT_HOBBY = ShareData.Enumations.P_EVENTTYPE_HOBBY;
        public const int EVENT_HOLIDAY = ShareData.Enumations.P_EVENT_HOLIDAY;
        public const int EVENT_ICON = ShareData.Enumations.P_EVENT_ICON;
        public const int EVENT_IMPORTANT = ShareData.Enumations.P_EVENTTYPE_IMPORTANT;
        public const int EVENT_KARAOKE = ShareData.Enumations.P_EVENTTYPE_KARAOKE;
        public const int EVENT_LESSON = ShareData.Enumations.P_EVENTTYPE_LESSON;
        public const int EVENT_LOCATION = ShareData.Enumations.P_EVENT_LOCATION;
        public const int EVENT_LUNAR = ShareData.Enumations.P_EVENT_LUNAR;
        public const int EVENT_MAX_COUNT = ShareData.Enumations.P_EVENT_MAX_COUNT;
        public const int EVENT_MEETING = ShareData.Enumations.P_EVENTTYPE_MEETING;
        public const int EVENT_MEMO = ShareData.Enumations.P_EVENTTYPE_MEMO;
        public const int EVENT_MISCELLANEOUS = ShareData.Enumations.P_EVENTTYPE_MISCELLANEOUS;
        public const int EVENT_PERSONAL = ShareData.Enumations.P_EVENTTYPE_PERSONAL;
        public const int EVENT_PRIVATE = ShareData.Enumations.P_EVENTTYPE_PRIVATE;
        public const int EVENT_REPEAT = ShareData.Enumations.P_EVENT_REPEAT;
        public const int EVENT_SCHEDULE = ShareData.Enumations.P_EVENTTYPE_SCHEDULE;
        public const int EVENT_SENSITIVITY = ShareData.Enumations.P_EVENT_SESSION;
        public const int EVENT_SHOPPING = ShareData.Enumations.P_EVENTTYPE_SHOPPING;
        public const int EVENT_SICK_DAY = ShareData.Enumations.P_EVENTTYPE_SICKDAY;
        public const int EVENT_SIDE_JOB = ShareData.Enumations.P_EVENTTYPE_SIDEJOB;
        public const int EVENT_SPECIAL_OCCASION = ShareData.Enumations.P_EVENTTYPE_SPECIALOCCASION;
        public const int EVENT_SPORTS = ShareData.Enumations.P_EVENTTYPE_SPORTS;
        public const int EVENT_STARTDATETIME = ShareData.Enumations.P_EVENT_STARTTIME;
        public const int EVENT_STATUS = ShareData.Enumations.P_EVENT_STATUS;
        public const int EVENT_SUBJECT = ShareData.Enumations.P_EVENT_SUBJECT;
        public const int EVENT_SUPPORT = ShareData.Enumations.P_EVENT_SUPPORTED_TYPE;
        public const int EVENT_TRAINING = ShareData.Enumations.P_EVENTTYPE_TRAINING;
        public const int EVENT_TRAVEL = ShareData.Enumations.P_EVENTTYPE_TRAVEL;
        public const int EVENT_VIEWING = ShareData.Enumations.P_EVENTTYPE_VIEWING;
        public const int EVENT_WEDDING = ShareData.Enumations.P_EVENTTYPE_WEDDING;
        public const int LUNAR = ShareData.Enumations.P_EVENT_SUPPORT_LUNAR;
        public const int LUNAR_SUPPORT = ShareData.Enumations.P_EVENT_SUPPORT_LUNAR;
        public const int MEMO_COLOR = ShareData.Enumations.P_MEMO_DECO_COLOR;
        public const int MISSION_MAX_ITEM_COUNT = ShareData.Enumations.P_MAX_DIARY_MISSION;
        public const int MISSION_VERSION = ShareData.Enumations.P_VERSION_MISSION;
        public const int MYDIARY_ANYLONG_PATH = ShareData.Enumations.P_DIARY_ANY_FOLDER;
        public const int MYDIARY_DIARY_PATH = ShareData.Enumations.P_DIARY_DECODIARY_FOLDER;
        public const int MYDIARY_MAX_FILE_TODAY_DECO_COUNT = ShareData.Enumations.P_MAX_DIARY_DECO_TODAY_FILE_COUNT;
        public const int MYDIARY_MAX_ITEM_DIARY_DECO_COUNT = ShareData.Enumations.P_MAX_DIARY_DECO_DIARY_ITEM_COUNT;
        public const int MYDIARY_MAX_ITEM_TODAY_DECO_COUNT = ShareData.Enumations.P_MAX_DIARY_DECO_TODAY_ITEM_COUNT;
        public const int MYDIARY_TODAY_DECO_PATH = ShareData.Enumations.P_DIARY_DECOTODAY_FOLDER;
        public const int MYDIARY_VERSION = ShareData.Enumations.P_VERSION;
        public const int TASK_ALARM = ShareData.Enumations.P_TODO_ALARM;
        public const int TASK_ALARM_DATE = ShareData.Enumations.P_TODO_ALARMDATE;
        public const int TASK_ALARM_TIME = ShareData.Enumations.P_TODO_ALARMTIME;
        public const int TASK_ALARM_TIME_TYPE = ShareData.Enumations.P_TODO_ALARMTIMETYPE;
        public const int TASK_ALARM_VALUE = ShareData.Enumations.P_TODO_ALARMVALUE;
        public const int TASK_CATEGORY = ShareData.Enumations.P_TODOCONTENT_CATEGORY;
        public const int TASK_CONTENT = ShareData.Enumations.P_TODOCONTENT_MEMO;
        public const int TASK_END_DATE_TIME = ShareData.Enumations.P_TODOCONTENT_ENDTIME;
        public const int TASK_MAX_COUNT = ShareData.Enumations.P_TODO_MAX_COUNT;
        public const int TASK_PRIORITY = ShareData.Enumations.P_TODOCONTENT_PRIORITY;
        public const int TASK_START_DATE_TIME = ShareData.Enumations.P_TODOCONTENT_STARTTIME;
        public const int TASK_TITLE = ShareData.Enumations.P_TODOCONTENT_SUBJECT;
        public const int EVENT_CONTENT = 1048576;
        public const int EVENT_MAX_COUNT_B = 1048577;
        public const int MEMO_COLOR_COUNT = 1048578;
        public const int TASK_DONE = 1048579;
        public const int TASK_LUNAR = 1048580;
        public const int TASK_RECURRENCE = 1048581;
        public const int TASK_SENSITIVITY = 1048582;
    }

    /// <summary>Names of the schedule kinds under Calendar/Schedule in the device profile.</summary>
    public static class DataFields
    {
        public const string ANNIVERSARY = ShareData.FieldNames.TYPE_ANNIVERSARY;
        public const string APPOINTMENT = ShareData.FieldNames.TYPE_APPOINTMENT;
        public const string BIRTHDAY = ShareData.FieldNames.TYPE_BIRTHDAY;
        public const string BUSINESS = ShareData.FieldNames.TYPE_BUSINESS;
        public const string BUSSINESSTRIP = ShareData.FieldNames.TYPE_BUSINESSTRIP;
        public const string CIRCLE = ShareData.FieldNames.TYPE_CIRCLE;
        public const string CLUB = ShareData.FieldNames.TYPE_CLUB;
        public const string CRAMMER = ShareData.FieldNames.TYPE_CRAMMER;
        public const string DINNER = ShareData.FieldNames.TYPE_DINNER;
        public const string DRIVE = ShareData.FieldNames.TYPE_DRIVE;
        public const string EDUCATION = ShareData.FieldNames.TYPE_EDUCATION;
        public const string EVENT = ShareData.FieldNames.TYPE_EVENT;
        public const string EXAMINATION = ShareData.FieldNames.TYPE_EXAMINATION;
        public const string FAMBLE = ShareData.FieldNames.TYPE_GAMBLE;
        public const string FEAST = ShareData.FieldNames.TYPE_FEAST;
        public const string HAIRSALON = ShareData.FieldNames.TYPE_HAIRSALON;
        public const string HOBBY = ShareData.FieldNames.TYPE_HOBBY;
        public const string HOLIDAY = ShareData.FieldNames.TYPE_HOLIDAY;
        public const string IMPORTANT = ShareData.FieldNames.TYPE_IMPORTANT;
        public const string KARAOKE = ShareData.FieldNames.TYPE_KEONGCHUNG;
        public const string LESSON = ShareData.FieldNames.TYPE_LESSON;
        public const string MEETING = ShareData.FieldNames.TYPE_MEETING;
        public const string MEMO = ShareData.FieldNames.TYPE_MEMO;
        public const string MISCELLANIOUS = ShareData.FieldNames.TYPE_MISCELLANEOUS;
        public const string PERSONAL = ShareData.FieldNames.TYPE_PERSONAL;
        public const string PRIVATE = ShareData.FieldNames.TYPE_PRIVATE;
        public const string SCHEDULE = ShareData.FieldNames.TYPE_SCHEDULER;
        public const string SHOPPING = ShareData.FieldNames.TYPE_SHOPPING;
        public const string SICK_DAY = ShareData.FieldNames.TYPE_SICKDAY;
        public const string SIDEJOB = ShareData.FieldNames.TYPE_SIDEJOB;
        public const string SPECIALOCCASION = ShareData.FieldNames.TYPE_SPECIALOCCASION;
        public const string SPORTS = ShareData.FieldNames.TYPE_SPORTS;
        public const string TRAINING = ShareData.FieldNames.TYPE_TRAINING;
        public const string TRAVEL = ShareData.FieldNames.TYPE_TRAVEL;
        public const string VIEWING = ShareData.FieldNames.TYPE_VIEWING;
        public const string WEDDING = ShareData.FieldNames.TYPE_WEDDING;
    }

    /// <summary>Names of the schedule icons in the device profile, upper-case.</summary>
    public static class SupportIconType
    {
        public const string BEER = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_BEER;
        public const string BEERBOTTLE = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_BEERBOTTLE;
        public const string BIRTHDAYCAKE = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_BIRTHDAYCAKE;
        public const string BLUEEXCLAMATIONMARK = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_BLUEEXCLAMATIONMARK;
        public const string BOOK = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_BOOK;
        public const string BOUQUET = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_BOUQUET;
        public const string CALENDAR = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_LABLE_CALENDAR;
        public const string CAR = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_CAR;
        public const string COCKTAIL = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_COCKTAIL;
        public const string GREENEXCLAMATIONMARK = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_GREENEXCLAMATIONMARK;
        public const string HEART = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_HEART;
        public const string JOYSTICK = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_JOYSTICK;
        public const string MILK = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_MILK;
        public const string MONKEY = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_MONKEY;
        public const string PRESENTBOX = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_PRESENTBOX;
        public const string RABBIT = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_RABBIT;
        public const string REDBOUQUET = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_REDBOUQUET;
        public const string REDEXCLAMATIONMARK = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_REDEXCLAMATIONMARK;
        public const string START = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_START;
        public const string YELLOWFLOWER = STR_PROFILE_FIELD_VALUE_ICON_TYPE.LABLE_YELLOWFLOWER;
    }
}
