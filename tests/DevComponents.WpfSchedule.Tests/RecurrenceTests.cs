/*
 * Checks how CalendarModel expands an appointment's Recurrence into occurrences. It probes GetDay
 * one day at a time over a range and lists the days that show anything. Daily, weekly, monthly and
 * yearly patterns are tried with their intervals, day filters and range limits, plus the
 * YearRecurrence switch that sets and clears Recurrence. Occurrences are separate appointments
 * that point back to their root and carry its times onto their day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevComponents.WpfSchedule.Model;
using Xunit;

namespace DevComponents.WpfSchedule.Tests
{
    public class RecurrenceTests
    {
        private static CalendarModel ModelWith(Appointment appointment)
        {
            CalendarModel model = new CalendarModel();
            model.Appointments.Add(appointment);
            return model;
        }

        // The days from first to last (inclusive) on which the model shows an occurrence or the appointment.
        private static List<DateTime> DaysWithItems(CalendarModel model, DateTime first, DateTime last)
        {
            List<DateTime> days = new List<DateTime>();
            // d keeps the time of first, so starting at midnight gives one probe per day, with
            // both ends included.
            for (DateTime d = first; d <= last; d = d.AddDays(1))
            {
                if (model.GetDay(d).Appointments.Count > 0)
                    days.Add(d);
            }
            return days;
        }

        [Fact]
        public void DailyEveryOtherDayUntilTheEndDate()
        {
            Appointment a = new Appointment(new DateTime(2024, 1, 1, 9, 0, 0), new DateTime(2024, 1, 1, 10, 0, 0), "Run");
            a.Recurrence = new AppointmentRecurrence(eRecurrencePatternType.Daily);
            a.Recurrence.Daily.RepeatInterval = 2;
            a.Recurrence.RangeLimitType = eRecurrenceRangeLimitType.RangeEndDate;
            a.Recurrence.RangeEndDate = new DateTime(2024, 1, 7);
            CalendarModel model = ModelWith(a);

            // Interval 2 from day 1 gives days 1, 3, 5 and 7. The next step, day 9, lies past the
            // end on day 7, and probing on to day 12 shows that nothing follows.
            Assert.Equal(new[] { 1, 3, 5, 7 }, DaysWithItems(model, new DateTime(2024, 1, 1), new DateTime(2024, 1, 12)).Select(d => d.Day));

            Appointment occurrence = model.GetDay(new DateTime(2024, 1, 3)).Appointments.Single();
            Assert.True(occurrence.IsRecurringInstance);
            Assert.Same(a, occurrence.RootAppointment);
            Assert.Equal(new DateTime(2024, 1, 3, 9, 0, 0), occurrence.StartTime);
            Assert.Equal(new DateTime(2024, 1, 3, 10, 0, 0), occurrence.EndTime);
            Assert.Equal("Run", occurrence.Subject);
            // Each occurrence has its own UniqueID, while Subject and the time of day come from
            // the root.
            Assert.NotEqual(a.UniqueID, occurrence.UniqueID);
            // The same occurrence object comes back while nothing changes, so the views keep their view of it.
            Assert.Same(occurrence, model.GetDay(new DateTime(2024, 1, 3)).Appointments.Single());

            // Moving the root's start to 11:00 moves the occurrence on day 3 to 11:00 as well.
            a.StartTime = new DateTime(2024, 1, 1, 11, 0, 0);
            Assert.Equal(new DateTime(2024, 1, 3, 11, 0, 0), model.GetDay(new DateTime(2024, 1, 3)).Appointments.Single().StartTime);
        }

        [Fact]
        public void DailyOnWorkDaysSkipsTheWeekend()
        {
            // 5 January 2024 is a Friday.
            Appointment a = new Appointment(new DateTime(2024, 1, 5, 9, 0, 0), new DateTime(2024, 1, 5, 9, 30, 0), "Standup");
            a.Recurrence = new AppointmentRecurrence(eRecurrencePatternType.Daily);
            a.Recurrence.Daily.RepeatOnDaysOfWeek = eDailyRecurrenceRepeat.WeekDays;
            CalendarModel model = ModelWith(a);

            // Starting on a Friday, the weekday filter gives days 5, 8 and 9. Days 6 and 7 fall on
            // the weekend, and day 4 is before the start.
            Assert.Equal(new[] { 5, 8, 9 }, DaysWithItems(model, new DateTime(2024, 1, 4), new DateTime(2024, 1, 9)).Select(d => d.Day));
        }

        [Fact]
        public void WeeklyOnTwoDaysEveryOtherWeekForANumberOfOccurrences()
        {
            // 1 January 2024 is a Monday.
            Appointment a = new Appointment(new DateTime(2024, 1, 1, 18, 0, 0), new DateTime(2024, 1, 1, 19, 0, 0), "Class");
            a.Recurrence = new AppointmentRecurrence(eRecurrencePatternType.Weekly);
            a.Recurrence.Weekly.RepeatOnDaysOfWeek = eDayOfWeekRecurrence.Monday | eDayOfWeekRecurrence.Wednesday;
            a.Recurrence.Weekly.RepeatInterval = 2;
            a.Recurrence.RangeLimitType = eRecurrenceRangeLimitType.RangeNumberOfOccurrences;
            a.Recurrence.RangeNumberOfOccurrences = 5;
            CalendarModel model = ModelWith(a);

            // Mondays and Wednesdays of every other week from day 1 give 1, 3, 15, 17 and 29. The
            // limit of 5 counts the root on day 1, so nothing follows in February.
            Assert.Equal(new[] { new DateTime(2024, 1, 1), new DateTime(2024, 1, 3), new DateTime(2024, 1, 15), new DateTime(2024, 1, 17), new DateTime(2024, 1, 29) },
                DaysWithItems(model, new DateTime(2024, 1, 1), new DateTime(2024, 2, 29)));
        }

        [Fact]
        public void MonthlyOnTheLastDayAndOnARelativeDay()
        {
            Appointment a = new Appointment(new DateTime(2024, 1, 31, 12, 0, 0), new DateTime(2024, 1, 31, 13, 0, 0), "Pay day");
            a.Recurrence = new AppointmentRecurrence(eRecurrencePatternType.Monthly);
            a.Recurrence.Monthly.RepeatOnDayOfMonth = 31;
            CalendarModel model = ModelWith(a);
            // Day 31 falls back to the last day of shorter months: 29 in this February and 30 in
            // April.
            Assert.Equal(new[] { new DateTime(2024, 1, 31), new DateTime(2024, 2, 29), new DateTime(2024, 3, 31), new DateTime(2024, 4, 30) },
                DaysWithItems(model, new DateTime(2024, 1, 1), new DateTime(2024, 4, 30)));

            // With the last Friday as the rule, February gives day 23 and March gives day 29.
            a.Recurrence.Monthly.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Last;
            a.Recurrence.Monthly.RelativeDayOfWeek = DayOfWeek.Friday;
            // The appointment itself stays on its day; the occurrences begin with the recurrence start.
            Assert.Equal(new[] { new DateTime(2024, 1, 31), new DateTime(2024, 2, 23), new DateTime(2024, 3, 29) },
                DaysWithItems(model, new DateTime(2024, 1, 1), new DateTime(2024, 3, 31)));
        }

        [Fact]
        public void YearlyOnTheThirdMondayOfOctober()
        {
            Appointment a = new Appointment(new DateTime(2008, 8, 21, 8, 0, 0), new DateTime(2008, 8, 21, 9, 0, 0), "Test");
            a.Recurrence = new AppointmentRecurrence(eRecurrencePatternType.Yearly);
            a.Recurrence.Yearly.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Third;
            a.Recurrence.Yearly.RepeatOnMonth = 10;
            CalendarModel model = ModelWith(a);

            // Third Monday of October: day 20 in the first year and day 19 in the next; the root's
            // own August day lies outside the probed months.
            Assert.Equal(new[] { new DateTime(2008, 10, 20) }, DaysWithItems(model, new DateTime(2008, 10, 1), new DateTime(2008, 10, 31)));
            Assert.Equal(new[] { new DateTime(2009, 10, 19) }, DaysWithItems(model, new DateTime(2009, 10, 1), new DateTime(2009, 10, 31)));
            // A month of 13 is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => a.Recurrence.Yearly.RepeatOnMonth = 13);
        }

        [Fact]
        public void YearRecurrenceEnabledRecursEveryNthYearUntilDisabled()
        {
            Appointment a = new Appointment(new DateTime(2008, 8, 21, 8, 0, 0), new DateTime(2008, 8, 21, 9, 0, 0), "Test");
            // With RepeatRecurringAfter 2 the year between is skipped: October gives day 20 and
            // then day 18 two years on, with nothing in the year between.
            a.YearRecurrence.Enabled = true;
            a.YearRecurrence.RepeatRecurringAfter = 2;
            a.YearRecurrence.RepeatOnRelativeDayInMonth = eRelativeDayInMonth.Third;
            a.YearRecurrence.RepeatOnMonth = 10;
            CalendarModel model = ModelWith(a);

            Assert.Equal(new[] { new DateTime(2008, 10, 20), new DateTime(2010, 10, 18) },
                DaysWithItems(model, new DateTime(2008, 10, 1), new DateTime(2010, 10, 31)));
            // An interval of 0 years is rejected.
            Assert.Throws<ArgumentException>(() => a.YearRecurrence.RepeatRecurringAfter = 0);

            // Turning YearRecurrence off sets Recurrence to null, and the later occurrence
            // disappears from the model.
            a.YearRecurrence.Enabled = false;
            Assert.Null(a.Recurrence);
            Assert.Empty(DaysWithItems(model, new DateTime(2010, 10, 1), new DateTime(2010, 10, 31)));
        }
    }
}
