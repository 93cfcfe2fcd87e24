namespace CalleVex.Common.Data
{
    /// <summary>
    /// Value 2 is deliberately absent, so a loop over 0 to 39 meets an undefined value.
    /// </summary>
    public enum ScheduleEnumType
    {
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
        /// NOCATEGORY is the highest value and the fallback when no category fits.
        /// </summary>
        SCHTYPE_NOCATEGORY = 39,            /* 일정 */
    }
}
