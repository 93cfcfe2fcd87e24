using System;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// None is 0 and shows the selection dialog, so a zeroed value prompts the user.
    /// </summary>
    [Serializable]
    public enum TodayType
    {
        None = 0,       /* 선택 다이얼로그를 보이게 한다. */
        DDay = 1,       /* D-Day로 설정 */
        Schedule = 2,   /* 일정으로 설정 */
        Anniversary = 3, /* 기념일로 설정 */
        All = 4,
        // Names that the device data service uses.
        Calendar = 5,
        EVENT = 6,
        Task = 7,
        // Names that the widgets use.
        Despart,
        Birthday,
        Mission,
        Plan,
        Record,
        Unscheduled,
        DDAY = DDay,
        SCHEDULE = Schedule,
        ANNIVERSARY = Anniversary,
    }
}
