/*
 * Schedule categories shared across calendar code: base SCHTYPE values 0 to 39 with 2 left out,
 * device categories 40 to 92, and many aliases reusing those numbers under other spellings.
 * Because aliases share values, Enum.ToString on such a value may return any of the names that
 * share it, not the one written in code, and a switch can list only one name per value. Names
 * differing only in case are not always aliases, so compare values, not spellings.
 */
namespace CalleVex.Common.Data
{
    public enum ScheduleEnumType
    {
        /// <summary>
        /// No member, alias or not, equals 2, so casting 2 to this type gives a value that
        /// Enum.IsDefined rejects and that ToString prints as a number.
        /// </summary>
        SCHTYPE_SCHEDULE = 0,               /* 일정 */
        SCHTYPE_ANNIVERSARY = 1,            /* 이벤트 */
        SCHTYPE_MISCELLANEOUS = 3,          /* 기타 */
        SCHTYPE_HOLIDAY = 4,                /* 공휴일 */
        SCHTYPE_APPOINTMENT = 5,            /* 약속 */
        SCHTYPE_BUSINESS = 6,               /* 회의 */
        SCHTYPE_BUSINESSTRIP = 7,           /* 출장 */
        SCHTYPE_BIRTHDAY = 8,               /* 생일 */
        SCHTYPE_CRAMMER = 9,                /* 대학교 */
        SCHTYPE_CIRCLE = 10,                /* 동아리 */
        SCHTYPE_CLUB = 11,                  /* 모임 */
        SCHTYPE_DRIVE = 12,                 /* 드라이브 */
        SCHTYPE_DINNER = 13,                /* 식사 */
        SCHTYPE_EDUCATION = 14,             /* 학교 */
        SCHTYPE_EXAMINATION = 15,           /* 공식/시험 */
        SCHTYPE_FEST = 16,                  /* 나들이활동 */
        SCHTYPE_FAMBLE = 17,                /* 도박 */
        SCHTYPE_HOBBY = 18,                 /* 취미 */
        SCHTYPE_HAIRSALON = 19,             /* 이삼/미용실 */
        SCHTYPE_IMPORTANT = 20,             /* 중요 */
        SCHTYPE_KARAOKE = 21,               /* 노래방 */
        SCHTYPE_ROUTINES = 22,              /* 규칙적인 일상 */
        SCHTYPE_MEETING = 23,               /* 미팅/소개팅 */
        SCHTYPE_PERSONALSCHEDULE = 24,      /* 개인일정 */
        SCHTYPE_PRIVATE = 25,               /* 개인 */
        SCHTYPE_SIDEJOB = 26,               /* 알바 */
        SCHTYPE_SPORTS = 27,                /* 스포츠 */
        SCHTYPE_SHOPPING = 28,              /* 완료 */
        SCHTYPE_SICKDAY = 29,               /* 병가 */
        SCHTYPE_TRAVEL = 30,                /* 여행 */
        SCHTYPE_TRAINING = 31,              /* 교육 */
        SCHTYPE_VIEWING = 32,               /* 관람 */
        SCHTYPE_WEDDING = 33,               /* 축하 */
        SCHTYPE_EVENT = 34,                 /* 추가 */
        SCHTYPE_SPECIALOCCASION = 35,       /* 성공 */
        SCHTYPE_PHONECALL = 36,             /* 전화 */
        SCHTYPE_DATE = 37,                  /* 데이트 */
        SCHTYPE_MEMO = 38,                  /* 메모 */
        /// <summary>
        /// NONE aliases this 39, while OTHER and GENERAL alias SCHTYPE_SCHEDULE (0), so no-category
        /// and general are different values.
        /// </summary>
        SCHTYPE_NOCATEGORY = 39,            /* 일정 */
        // Names that the device data service uses.
        BeautyShop = 40,
        /// <summary>
        /// Values run without gaps from BeautyShop at 40 to SpareTimeJob at 92; CAL_EVENT_TYPE_MAX
        /// is computed as SpareTimeJob + 1, so it is 93 and moves with SpareTimeJob.
        /// </summary>
        CALENDAR_ACReport = 41,
        CALENDAR_Administration = 42,
        CALENDAR_BCReport = 43,
        CALENDAR_Bus = 44,
        CALENDAR_Call = 45,
        CALENDAR_Clothing = 46,
        CALENDAR_Communication = 47,
        CALENDAR_Conditions = 48,
        CALENDAR_DDReport = 49,
        CALENDAR_DPReport = 50,
        CALENDAR_Doc = 51,
        CALENDAR_Emergency = 52,
        CALENDAR_Exterior = 53,
        CALENDAR_Flight = 54,
        CALENDAR_Food = 55,
        CALENDAR_GENReport = 56,
        CALENDAR_Hospital = 57,
        CALENDAR_Hourses = 58,
        CALENDAR_Interior = 59,
        CALENDAR_Interview = 60,
        CALENDAR_Invite = 61,
        CALENDAR_MedicalEquipment = 62,
        CALENDAR_Monitoring = 63,
        CALENDAR_Nature = 64,
        CALENDAR_OperationArea = 65,
        CALENDAR_OtherEquipment = 66,
        CALENDAR_Patient = 67,
        CALENDAR_Pets = 68,
        CALENDAR_ReliefOpportunity = 69,
        CALENDAR_Sedation = 70,
        CALENDAR_Seminar = 71,
        CALENDAR_Shelter = 72,
        CALENDAR_Taxi = 73,
        CALENDAR_Train = 74,
        CALENDAR_Untyped = 75,
        CALENDAR_Vessel = 76,
        CALENDAR_Visit = 77,
        CAL_TYPE_BUSSINESSTRIP = 78,
        CAL_TYPE_FEAST = 79,
        CAL_TYPE_LESSON = 80,
        CAL_TYPE_PERSONAL = 81,
        CAL_TYPE_SCHEDULER = 82,
        Cramschool = 83,
        DrivingTest = 84,
        Education = 85,
        /// <summary>
        /// Event (86), Education (85) and Examination (87) are separate from the upper-case EVENT
        /// (34), EDUCATION (14) and EXAMINATION (15).
        /// </summary>
        Event = 86,
        Examination = 87,
        Feast = 88,
        Gambling = 89,
        Lesson = 90,
        Personal = 91,
        SpareTimeJob = 92,
        // Names that the calendar (089) uses.
        GENERAL = SCHTYPE_SCHEDULE,
        /// <summary>
        /// ANNIVERSARY, Anniversary, ANIVERSARY, Annual and EventPartition all equal 1.
        /// </summary>
        ANNIVERSARY = SCHTYPE_ANNIVERSARY,
        Anniversary = SCHTYPE_ANNIVERSARY,
        ANIVERSARY = SCHTYPE_ANNIVERSARY,
        Annual = SCHTYPE_ANNIVERSARY,
        EventPartition = SCHTYPE_ANNIVERSARY,
        /// <summary>
        /// MEETING_INTERNAL maps to SCHTYPE_BUSINESS (6) and MEETING_EXTERNAL to
        /// SCHTYPE_APPOINTMENT (5), not to SCHTYPE_MEETING (23).
        /// </summary>
        MEETING_INTERNAL = SCHTYPE_BUSINESS,
        MEETING_EXTERNAL = SCHTYPE_APPOINTMENT,
        BUSINESS_TRIP = SCHTYPE_BUSINESSTRIP,
        /// <summary>
        /// VACATION shares TRAVEL's 30, and CLASS shares EDUCATION's 14.
        /// </summary>
        VACATION = SCHTYPE_TRAVEL,
        CLASS = SCHTYPE_EDUCATION,
        // Names that the backup-file converters (051) use.
        NONE = SCHTYPE_NOCATEGORY, SCHEDULE = SCHTYPE_SCHEDULE, OTHER = SCHTYPE_SCHEDULE,
        MISCELLANEOUS = SCHTYPE_MISCELLANEOUS, HOLIDAY = SCHTYPE_HOLIDAY,
        APPOINTMENT = SCHTYPE_APPOINTMENT, BUSINESS = SCHTYPE_BUSINESS, BUSINESSTRIP = SCHTYPE_BUSINESSTRIP,
        BIRTHDAY = SCHTYPE_BIRTHDAY, CRAMMER = SCHTYPE_CRAMMER, CIRCLE = SCHTYPE_CIRCLE, CLUB = SCHTYPE_CLUB,
        DRIVE = SCHTYPE_DRIVE, DINNER = SCHTYPE_DINNER, EDUCATION = SCHTYPE_EDUCATION, EXAMINATION = SCHTYPE_EXAMINATION,
        FEST = SCHTYPE_FEST, FAMBLE = SCHTYPE_FAMBLE, HOBBY = SCHTYPE_HOBBY, HAIRSALON = SCHTYPE_HAIRSALON,
        IMPORTANT = SCHTYPE_IMPORTANT, KARAOKE = SCHTYPE_KARAOKE, MEETING = SCHTYPE_MEETING,
        PERSONALSCHEDULE = SCHTYPE_PERSONALSCHEDULE, PRIVATE = SCHTYPE_PRIVATE, SIDEJOB = SCHTYPE_SIDEJOB,
        SPORTS = SCHTYPE_SPORTS, SHOPPING = SCHTYPE_SHOPPING, SICKDAY = SCHTYPE_SICKDAY, TRAVEL = SCHTYPE_TRAVEL,
        TRAINING = SCHTYPE_TRAINING, VIEWING = SCHTYPE_VIEWING, WEDDING = SCHTYPE_WEDDING, EVENT = SCHTYPE_EVENT,
        SPECIALOCCASION = SCHTYPE_SPECIALOCCASION,
        // Names that the device host (071) uses.
        CAL_EVENT_TYPE_MAX = SpareTimeJob + 1,
        /// <summary>
        /// Apart from CAL_EVENT_TYPE_MAX (93, one past every category), these names reuse base
        /// values.
        /// </summary>
        CAL_EVENT_TYPE_SCHEDULE = SCHTYPE_SCHEDULE,
        CAL_EVENT_TYPE_ANNIVERSARY = SCHTYPE_ANNIVERSARY,
        /// <summary>
        /// CAL_EVENT_TYPE_MEMO aliases MISCELLANEOUS (3), not SCHTYPE_MEMO (38).
        /// </summary>
        CAL_EVENT_TYPE_MEMO = SCHTYPE_MISCELLANEOUS,
        CAL_EVENT_TYPE_HOLIDAY = SCHTYPE_HOLIDAY,
        CAL_EVENT_TYPE_APPOINTMENT = SCHTYPE_APPOINTMENT,
        CAL_EVENT_TYPE_IMPORTANT = SCHTYPE_IMPORTANT,
        CAL_EVENT_TYPE_PRIVATE = SCHTYPE_PRIVATE
    }
}
