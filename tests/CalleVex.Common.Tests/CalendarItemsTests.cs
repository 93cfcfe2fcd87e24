/*
 * Checks how CalendarItems.GetTypeCount sorts entries: a schedule of Type "1" counts as an
 * anniversary and not as a schedule, and CALENDARTYPE_NONE counts every entry.
 */
using CalleVex.Common.Data;
using Xunit;

namespace CalleVex.Common.Tests
{
    public class CalendarItemsTests
    {
        // The calendar counts its entries by kind: anniversaries (schedule type "1") count as
        // anniversaries only, not as schedules.
        [Fact]
        public void CountsSchedulesWithoutAnniversaries()
        {
            CalendarItems items = new CalendarItems();
            items.Items.Add(new CalendarItem { CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE, Type = "0" });
            items.Items.Add(new CalendarItem { CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE, Type = "1" });
            items.Items.Add(new CalendarItem { CalendarType = CalendarEnumType.CALENDARTYPE_TODO });

            Assert.Equal(1, items.GetTypeCount(CalendarEnumType.CALENDARTYPE_SCHEDULE));
            Assert.Equal(1, items.GetTypeCount(CalendarEnumType.CALENDARTYPE_ANNIVERSARY));
            Assert.Equal(1, items.GetTypeCount(CalendarEnumType.CALENDARTYPE_TODO));
            // All three entries are counted for NONE, while GetEventCount is expected to give 2
            // for the same three entries.
            Assert.Equal(3, items.GetTypeCount(CalendarEnumType.CALENDARTYPE_NONE));
            Assert.Equal(2, items.GetEventCount());
        }
    }
}
