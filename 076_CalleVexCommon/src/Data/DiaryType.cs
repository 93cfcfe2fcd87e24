using System;

namespace CalleVex.Common.Data
{
    /// <summary>
    /// Explicit values keep serialized diaries stable.
    /// </summary>
    [Serializable]
    public enum DiaryType
    {
        Today = 0,      /* 오늘의 일기 */
        Diary = 1,      /* 일기 */
        Anylog = 2,     /* 낙서장 */
        Mission = 3,    /* 미션 */
        // Names that the widgets use.
        MyDiary,
        Dear,
        Restaurant,
        CALENDAR = Today, // the diary workspace names the today folder so
        AnyLog = Anylog,
        TODAY = Today,
        DIARY = Diary,
        ANYLOG = Anylog,
        MISSION = Mission,
        MISSON = Mission,
        // Names that the device host (071) uses.
        PROGRESSIVE_TODAY = 8
    }
}
