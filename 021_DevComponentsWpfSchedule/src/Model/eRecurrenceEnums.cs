/*
 * Enumerations for recurrence settings: repeat modes, weekday flags, range limits, relative days
 * in a month and pattern types.
 */
using System;
using System.Linq;

namespace DevComponents.WpfSchedule.Model
{
    #region Supplemental enumerations

    public enum eDailyRecurrenceRepeat
    {
        /// <summary>
        /// These values reuse the eDayOfWeekRecurrence masks (All is 127, WeekDays is 31), so a
        /// cast between the two enums keeps the same set of days.
        /// </summary>
        All = eDayOfWeekRecurrence.All,         // 'Every N day(s)'
        WeekDays =  eDayOfWeekRecurrence.WeekDays      // 'Every Workday(s)'
    }

    [Flags]
    public enum eDayOfWeekRecurrence
    {
        None = 0,
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64,
        WeekendDays = eDayOfWeekRecurrence.Saturday  | eDayOfWeekRecurrence.Sunday,
        /// <summary>
        /// Monday through Friday sum to 31; WeekendDays is 96, and All combines both into 127.
        /// </summary>
        WeekDays = Monday | Tuesday | Wednesday | Thursday | Friday,
        All = WeekDays | WeekendDays
    }

    public enum eRecurrenceRangeLimitType
    {
        NoEndDate,
        RangeEndDate,
        RangeNumberOfOccurrences,
        // Name that the calendar widget (089) uses.
        NoRangeEnd = NoEndDate
    }

    public enum eRelativeDayInMonth
    {
        None,
        First = 1,
        Second = 2,
        Third = 3,
        Fourth = 4,
        Last = 5
    }

    public enum eRecurrencePatternType
    {
        Daily,
        Weekly,
        Monthly,
        Yearly
    }

    #endregion
}
