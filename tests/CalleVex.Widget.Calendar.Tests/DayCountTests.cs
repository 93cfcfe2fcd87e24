/*
 * The test fills one CalendarItems list with five entries placed around a single day and compares
 * two ways of counting. GetItemsInDate adds to a caller's list the entries of one kind that touch
 * the given day. GetTypeCount counts a kind over the whole list, whatever the date.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Data;
using Xunit;

namespace CalleVex.Widget.Calendar.Tests
{
    // The counts that the calendar's day tab shows beside each kind of entry ("total(day:count)"),
    // taken from the item list the way the calendar workspace takes them.
    public class DayCountTests
    {
        private static CalendarItem Item(CalendarEnumType kind, string type, DateTime start, DateTime end)
        {
            return new CalendarItem { CalendarType = kind, Type = type, StartTime = start, EndTime = end };
        }

        private static int CountOn(CalendarItems items, DateTime day, CalendarEnumType kind)
        {
            // A fresh list for each call keeps the counts from adding up, since GetItemsInDate
            // appends to the list it is given.
            List<CalendarItem> found = new List<CalendarItem>();
            items.GetItemsInDate(day, kind, found);
            return found.Count;
        }

        [Fact]
        public void DayCountsKeepAnniversariesApartAndTakeEntriesThatRunIntoTheDay()
        {
            DateTime day = new DateTime(2011, 3, 5);
            CalendarItems items = new CalendarItems();
            items.AddItem(Item(CalendarEnumType.CALENDARTYPE_SCHEDULE, "0", day.AddHours(10), day.AddHours(11)));
            // This entry runs from 22:00 the evening before to 01:00, so it touches the day and
            // counts as one of its two schedules.
            items.AddItem(Item(CalendarEnumType.CALENDARTYPE_SCHEDULE, "0", day.AddHours(-2), day.AddHours(1)));
            // Stored as a schedule but with Type "1", this entry is counted as an anniversary and
            // not as a schedule.
            items.AddItem(Item(CalendarEnumType.CALENDARTYPE_SCHEDULE, "1", day, day.AddHours(23)));
            items.AddItem(Item(CalendarEnumType.CALENDARTYPE_TODO, "0", day.AddHours(9), day.AddHours(9)));
            // This entry falls on the next day: it is left out of the day's counts but included in
            // GetTypeCount.
            items.AddItem(Item(CalendarEnumType.CALENDARTYPE_SCHEDULE, "0", day.AddDays(1).AddHours(10), day.AddDays(1).AddHours(11)));

            Assert.Equal(2, CountOn(items, day, CalendarEnumType.CALENDARTYPE_SCHEDULE));
            Assert.Equal(1, CountOn(items, day, CalendarEnumType.CALENDARTYPE_ANNIVERSARY));
            Assert.Equal(1, CountOn(items, day, CalendarEnumType.CALENDARTYPE_TODO));
            // CALENDARTYPE_NONE takes every kind: two schedules, one anniversary and one to-do
            // make 4. The next day's entry is not counted.
            Assert.Equal(4, CountOn(items, day, CalendarEnumType.CALENDARTYPE_NONE));

            // Three schedules: the two on the day plus the next day's. The Type "1" entry is
            // counted as the one anniversary instead.
            Assert.Equal(3, items.GetTypeCount(CalendarEnumType.CALENDARTYPE_SCHEDULE));
            Assert.Equal(1, items.GetTypeCount(CalendarEnumType.CALENDARTYPE_ANNIVERSARY));
        }
    }
}
