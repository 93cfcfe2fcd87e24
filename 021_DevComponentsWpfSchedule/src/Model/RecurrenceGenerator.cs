/*
 * Expands a recurring appointment into concrete occurrences within a visible range. Each public
 * method picks a lazy date sequence for its pattern (daily, weekly, monthly or yearly) and hands
 * it to Generate. Generate walks the sequence in order and stops at the range end or the
 * recurrence limit. It skips the appointment's own start day and adds an instance for each other
 * day whose time span lies in the range, unless the collection already holds that instance.
 */
using System;
using System.Collections.Generic;

namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// Generates the occurrences of recurring appointments that fall in a range. Occurrence days follow
    /// the pattern from the recurrence start; the range limit (end date or number of occurrences) counts
    /// from there. The appointment itself stands for the occurrence on its own start day.
    /// </summary>
    internal class RecurrenceGenerator : IRecurrenceGenerator
    {
        public void GenerateDailyRecurrence(AppointmentSubsetCollection subsetCollection,
            AppointmentRecurrence recurrence, DateTime startDate, DateTime endDate)
        {
            Generate(subsetCollection, recurrence, DailyDates(recurrence), startDate, endDate);
        }

        public void GenerateWeeklyRecurrence(AppointmentSubsetCollection subsetCollection,
            AppointmentRecurrence recurrence, DateTime startDate, DateTime endDate)
        {
            Generate(subsetCollection, recurrence, WeeklyDates(recurrence), startDate, endDate);
        }

        public void GenerateMonthlyRecurrence(AppointmentSubsetCollection subsetCollection,
            AppointmentRecurrence recurrence, DateTime startDate, DateTime endDate)
        {
            Generate(subsetCollection, recurrence, MonthlyDates(recurrence), startDate, endDate);
        }

        public void GenerateYearlyRecurrence(AppointmentSubsetCollection subsetCollection,
            AppointmentRecurrence recurrence, DateTime startDate, DateTime endDate)
        {
            Generate(subsetCollection, recurrence, YearlyDates(recurrence), startDate, endDate);
        }

        /// <summary>
        /// The day sequences are unbounded in practice, so every exit must come from the breaks
        /// below.
        /// </summary>
        private static void Generate(AppointmentSubsetCollection subsetCollection, AppointmentRecurrence recurrence,
            IEnumerable<DateTime> days, DateTime startDate, DateTime endDate)
        {
            Appointment appointment = recurrence.Appointment;
            if (appointment == null)
                return;
            TimeSpan duration = appointment.EndTime - appointment.StartTime;
            int count = 0;
            foreach (DateTime day in days)
            {
                if (day >= endDate)
                    break;
                // RangeEndDate is compared by its date, so an occurrence on the end day itself is
                // still produced.
                if (recurrence.RangeLimitType == eRecurrenceRangeLimitType.RangeEndDate && day > recurrence.RangeEndDate.Date)
                    break;
                // The counter rises before the own-day skip below, so the appointment's own day
                // uses up one of the allowed occurrences. For example, with a limit of 3 and the
                // first day equal to the start day, only two instances are added.
                count++;
                if (recurrence.RangeLimitType == eRecurrenceRangeLimitType.RangeNumberOfOccurrences && count > recurrence.RangeNumberOfOccurrences)
                    break;
                if (day == appointment.StartTime.Date)
                    continue;
                // Each occurrence keeps the appointment's time of day and duration, so one that
                // starts before startDate can still be added if IsInRange accepts its span.
                DateTime start = day.Add(appointment.StartTime.TimeOfDay);
                if (AppointmentSubsetCollection.IsInRange(start, start.Add(duration), startDate, endDate))
                {
                    Appointment instance = recurrence.GetInstance(day);
                    if (!subsetCollection.Contains(instance))
                        subsetCollection.Add(instance);
                }
            }
        }

        private static IEnumerable<DateTime> DailyDates(AppointmentRecurrence recurrence)
        {
            DailyRecurrenceSettings daily = recurrence.Daily;
            DateTime day = recurrence.RecurrenceStartDate;
            while (day < DateTime.MaxValue.Date)
            {
                // With All, days step by RepeatInterval: an interval of 2 from the 1st gives the
                // 1st, 3rd and 5th. Otherwise the sequence walks one day at a time, keeps only the
                // days that match the WeekDays flags, and does not use RepeatInterval.
                if (daily.RepeatOnDaysOfWeek == eDailyRecurrenceRepeat.All)
                {
                    yield return day;
                    day = day.AddDays(daily.RepeatInterval);
                }
                else
                {
                    if ((ToRecurrenceDay(day.DayOfWeek) & eDayOfWeekRecurrence.WeekDays) != 0)
                        yield return day;
                    day = day.AddDays(1);
                }
            }
        }

        private static IEnumerable<DateTime> WeeklyDates(AppointmentRecurrence recurrence)
        {
            WeeklyRecurrenceSettings weekly = recurrence.Weekly;
            DateTime first = recurrence.RecurrenceStartDate;
            eDayOfWeekRecurrence days = weekly.RepeatOnDaysOfWeek;
            // When no weekday is set, the weekday of the appointment's start is used.
            if (days == eDayOfWeekRecurrence.None)
                days = ToRecurrenceDay(recurrence.Appointment.StartTime.DayOfWeek);
            // Weeks run from Monday to Sunday, as the day flags do.
            DateTime week = first.AddDays(-(((int)first.DayOfWeek + 6) % 7));
            // The loop stops two weeks before DateTime.MaxValue so the day additions within the
            // week stay representable.
            while (week < DateTime.MaxValue.Date.AddDays(-14))
            {
                for (int i = 0; i < 7; i++)
                {
                    DateTime day = week.AddDays(i);
                    // Days of the first week that fall before the recurrence start are dropped.
                    if (day >= first && (ToRecurrenceDay(day.DayOfWeek) & days) != 0)
                        yield return day;
                }
                week = week.AddDays(7 * weekly.RepeatInterval);
            }
        }

        private static IEnumerable<DateTime> MonthlyDates(AppointmentRecurrence recurrence)
        {
            MonthlyRecurrenceSettings monthly = recurrence.Monthly;
            DateTime first = recurrence.RecurrenceStartDate;
            DateTime month = new DateTime(first.Year, first.Month, 1);
            // The loop stops before year 9999 so that AddMonths stays below DateTime.MaxValue.
            while (month.Year < 9999)
            {
                DateTime day = DayInMonth(month.Year, month.Month, monthly.RepeatOnDayOfMonth,
                    monthly.RepeatOnRelativeDayInMonth, monthly.RelativeDayOfWeek);
                // The month's day can fall before the start date in the start month or year, and
                // it is then skipped.
                if (day >= first)
                    yield return day;
                month = month.AddMonths(monthly.RepeatInterval);
            }
        }

        private static IEnumerable<DateTime> YearlyDates(AppointmentRecurrence recurrence)
        {
            YearlyRecurrenceSettings yearly = recurrence.Yearly;
            DateTime first = recurrence.RecurrenceStartDate;
            for (int year = first.Year; year < 9999; year += yearly.RepeatRecurringAfter)
            {
                DateTime day = DayInMonth(year, yearly.RepeatOnMonth, yearly.RepeatOnDayOfMonth,
                    yearly.RepeatOnRelativeDayInMonth, yearly.RelativeDayOfWeek);
                if (day >= first)
                    yield return day;
            }
        }

        /// <summary>
        /// Returns the day of the month: the relative day when one is set (the first to fourth or last
        /// given weekday), else the given day of month, or the last day of a shorter month.
        /// </summary>
        internal static DateTime DayInMonth(int year, int month, int dayOfMonth, eRelativeDayInMonth relativeDay, DayOfWeek relativeDayOfWeek)
        {
            int daysInMonth = DateTime.DaysInMonth(year, month);
            if (relativeDay == eRelativeDayInMonth.None)
                return new DateTime(year, month, Math.Min(Math.Max(dayOfMonth, 1), daysInMonth));
            if (relativeDay == eRelativeDayInMonth.Last)
            {
                DateTime last = new DateTime(year, month, daysInMonth);
                // This steps back from the last day to the wanted weekday: a last day on Friday
                // (5) with Monday (1) wanted is (5-1+7)%7, which is 4 days back.
                return last.AddDays(-(((int)last.DayOfWeek - (int)relativeDayOfWeek + 7) % 7));
            }
            DateTime firstDay = new DateTime(year, month, 1);
            // This steps forward to the first wanted weekday: a month starting on Wednesday (3)
            // with Monday (1) wanted gives 5 days, so the 6th. Each step of relativeDay's value
            // above 1 then adds a week.
            DateTime firstMatch = firstDay.AddDays(((int)relativeDayOfWeek - (int)firstDay.DayOfWeek + 7) % 7);
            return firstMatch.AddDays(7 * ((int)relativeDay - 1));
        }

        internal static eDayOfWeekRecurrence ToRecurrenceDay(DayOfWeek day)
        {
            // Sunday is handled on its own because it is 0 in DayOfWeek, and 1 << -1 would not
            // give a flag.
            if (day == DayOfWeek.Sunday)
                return eDayOfWeekRecurrence.Sunday;
            // Monday (1) maps to 1 and Saturday (6) maps to 1 << 5, which is 32.
            return (eDayOfWeekRecurrence)(1 << ((int)day - 1));
        }
    }
}
