using System;

namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// Date comparisons and day bounds used by the views and the model.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// Returns true when both times fall on the same calendar day.
        /// </summary>
        public static bool IsSameDay(this DateTime date1, DateTime date2)
        {
            return date1.Date == date2.Date;
        }

        /// <summary>
        /// Compares the calendar days of both times, ignoring the time of day: less than 0, 0 or greater
        /// than 0 as date1's day is before, on or after date2's.
        /// </summary>
        public static int CompareOnlyDate(DateTime date1, DateTime date2)
        {
            return date1.Date.CompareTo(date2.Date);
        }

        /// <summary>
        /// Returns the number of days of the month that date falls in.
        /// </summary>
        public static int TotalNumberOfDays(DateTime date)
        {
            return DateTime.DaysInMonth(date.Year, date.Month);
        }

        /// <summary>
        /// Returns true when both times fall in the same month of the same year.
        /// </summary>
        public static bool IsSameMonth(DateTime date1, DateTime date2)
        {
            return date1.Year == date2.Year && date1.Month == date2.Month;
        }

        /// <summary>
        /// Returns midnight of the given day.
        /// </summary>
        public static DateTime BeginningOfDay(DateTime date)
        {
            return date.Date;
        }

        /// <summary>
        /// Returns the last second of the given day (23:59:59).
        /// </summary>
        public static DateTime EndOfDay(DateTime date)
        {
            return date.Date.AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// Returns whether date lies between start and end, bounds included; false when any of them is not set.
        /// </summary>
        public static bool IsInDates(DateTime? start, DateTime? end, DateTime? date)
        {
            if (!start.HasValue || !end.HasValue || !date.HasValue)
                return false;
            return date.Value >= start.Value && date.Value <= end.Value;
        }

        /// <summary>
        /// Returns whether the periods [start1, end1) and [start2, end2) share any time.
        /// </summary>
        public static bool TimePeriodsOverlap(DateTime start1, DateTime end1, DateTime start2, DateTime end2)
        {
            return start1 < end2 && start2 < end1;
        }
    }
}
