using System;
using System.Globalization;
using DevComponents.WpfSchedule.Model;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Week, day name and time slot helpers of the views, following the schedule's active culture.
    /// </summary>
    public static class DateHelper
    {
        private static bool _KeyValidated = false;

        /// <summary>
        /// Whether a licence key has been validated. No key is known to this build, so this stays false
        /// and the views draw their licence notice.
        /// </summary>
        public static bool KeyValidated
        {
            get { return _KeyValidated; }
        }

        /// <summary>
        /// Checks the licence key set on the CalendarView. No key validates.
        /// </summary>
        public static void ValidateLicenseKey(string key)
        {
            _KeyValidated = false;
        }

        /// <summary>
        /// Returns the first day of the week of the active culture.
        /// </summary>
        public static DayOfWeek GetFirstDayOfWeek()
        {
            return ScheduleSettings.GetActiveCulture().DateTimeFormat.FirstDayOfWeek;
        }

        /// <summary>
        /// Returns the last day of the week of the active culture.
        /// </summary>
        public static DayOfWeek GetLastDayOfWeek()
        {
            return (DayOfWeek)(((int)GetFirstDayOfWeek() + 6) % 7);
        }

        /// <summary>
        /// Returns the day of week that follows the given one.
        /// </summary>
        public static DayOfWeek GetNextDay(DayOfWeek day)
        {
            return (DayOfWeek)(((int)day + 1) % 7);
        }

        /// <summary>
        /// Returns the date of the nearest dayOfWeek on or before date (the week start of date when
        /// dayOfWeek is the first day of the week).
        /// </summary>
        public static DateTime GetDateForDayOfWeek(DateTime date, DayOfWeek dayOfWeek)
        {
            int back = ((int)date.DayOfWeek - (int)dayOfWeek + 7) % 7;
            return date.Date.AddDays(-back);
        }

        /// <summary>
        /// Returns the date of the nearest dayOfWeek on or after date.
        /// </summary>
        public static DateTime GetEndOfWeek(DateTime date, DayOfWeek dayOfWeek)
        {
            int forward = ((int)dayOfWeek - (int)date.DayOfWeek + 7) % 7;
            return date.Date.AddDays(forward);
        }

        /// <summary>
        /// Returns the first date on or after date that falls on dayOfWeek.
        /// </summary>
        public static DateTime GetFirstDateForDayOfWeek(DateTime date, DayOfWeek dayOfWeek)
        {
            return GetEndOfWeek(date, dayOfWeek);
        }

        public static bool IsSameMonth(DateTime date1, DateTime date2)
        {
            return DateTimeHelper.IsSameMonth(date1, date2);
        }

        public static bool TimePeriodsOverlap(DateTime start1, DateTime end1, DateTime start2, DateTime end2)
        {
            return DateTimeHelper.TimePeriodsOverlap(start1, end1, start2, end2);
        }

        /// <summary>
        /// Returns the next half hour boundary after time (forward) or before it (backward).
        /// </summary>
        public static DateTime GetNext30Minute(DateTime time, bool forward)
        {
            DateTime slot = time.Date.AddMinutes(time.Hour * 60 + (time.Minute / 30) * 30);
            if (forward)
                return slot.AddMinutes(30);
            return slot < time ? slot : slot.AddMinutes(-30);
        }

        /// <summary>
        /// Returns the abbreviated name of the day in the active culture.
        /// </summary>
        public static string GetDayName(DayOfWeek day)
        {
            return ScheduleSettings.GetActiveCulture().DateTimeFormat.GetAbbreviatedDayName(day);
        }

        /// <summary>
        /// Returns the day whose name (as GetDayName gives it, or in full) is text; null when none is.
        /// </summary>
        public static DayOfWeek? GetDayOfWeekFromString(string text)
        {
            DateTimeFormatInfo format = ScheduleSettings.GetActiveCulture().DateTimeFormat;
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
            {
                if (string.Equals(format.GetAbbreviatedDayName(day), text, StringComparison.CurrentCultureIgnoreCase)
                    || string.Equals(format.GetDayName(day), text, StringComparison.CurrentCultureIgnoreCase))
                    return day;
            }
            return null;
        }

        /// <summary>
        /// Returns the time as the appointment views show it: the short time pattern of the active culture.
        /// </summary>
        public static string GetShortTimePattern(DateTime time)
        {
            return time.ToString(ScheduleSettings.GetActiveCulture().DateTimeFormat.ShortTimePattern);
        }

        /// <summary>
        /// Returns the abbreviated name of the month (1-12) in the active culture.
        /// </summary>
        public static string GetMonthStringFromInt(int month)
        {
            return ScheduleSettings.GetActiveCulture().DateTimeFormat.GetAbbreviatedMonthName(month);
        }

        /// <summary>
        /// Returns the lunar day text of a solar date (empty when lunar dates are not shown).
        /// </summary>
        public static string GetLunarDayFromSolar(DateTime date, bool isSupportLunar)
        {
            return MonthWeekPart.GetLunarDayFromSolar(date, isSupportLunar);
        }

        /// <summary>
        /// Returns the week number of date where the first week of the year is the first one with four
        /// days in the year, weeks starting on the culture's first day of the week.
        /// </summary>
        public static int WeekNumber_Entire4DayWeekRule(DateTime date)
        {
            return ScheduleSettings.GetActiveCulture().Calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, GetFirstDayOfWeek());
        }
    }
}
