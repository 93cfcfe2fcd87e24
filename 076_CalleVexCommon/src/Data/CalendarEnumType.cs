namespace CalleVex.Common.Data
{
    using System.Windows;

    using CalleVex.Common.Interfaces;

    /// <summary>
    /// NONE is -1 so that no valid calendar type can be mistaken for the unset state.
    /// </summary>
    public enum CalendarEnumType
    {
        CALENDARTYPE_NONE = -1,
        CALENDARTYPE_SCHEDULE = 0,
        CALENDARTYPE_DDAY = 1,
        CALENDARTYPE_TODO = 2,
        CALENDARTYPE_ANNIVERSARY = 3,
        // Names that the device data service uses.
        Today = 10,
        // Names that the sync (057) uses.
        HOLIDAY = 13,
        Google = 14,
        // Names that the device data service (024/107) uses.
        CALENDARTYPE_CALENDAR = CALENDARTYPE_SCHEDULE,
        CALENDARTYPE_NORMAL = 11,
        CALENDARTYPE_DEFAULT = 12,
        // Names that the widgets use. An event is a schedule item, as the sync providers (116)
        // and the diary (037) read it.
        Mission = 15,
        Event = CALENDARTYPE_SCHEDULE,
        DayCalendar = 17,
        // Name that the calendar (089) uses.
        APPLE = 18,
        // Names that the backup-file converters (051) use.
        SCHEDULE = CALENDARTYPE_SCHEDULE,
        TODO = CALENDARTYPE_TODO,
        // Names that the sync providers (116) use.
        Schedule = CALENDARTYPE_SCHEDULE,
        Calendar = CALENDARTYPE_SCHEDULE,
        CAL_TYPE_SINGLE_MEETING = CALENDARTYPE_SCHEDULE,
        Task = CALENDARTYPE_TODO,
        CAL_TYPE_TODO = CALENDARTYPE_TODO,
        Normal = CALENDARTYPE_NORMAL,
        // Names that the device host (071) uses.
        D_DAY = CALENDARTYPE_DDAY,
        NONE = CALENDARTYPE_NONE,
        TASK = CALENDARTYPE_TODO
    }
}
