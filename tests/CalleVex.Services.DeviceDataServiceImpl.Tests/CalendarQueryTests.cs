using CalleVex.Common.Data;
using CalendarSQL = CalleVex.Services.DeviceDataServiceImpl.Calendar.SQLGenerator;
using Xunit;

namespace CalleVex.Services.DeviceDataServiceImpl.Tests
{
    /// <summary>
    /// The SQL that adds a calendar item to the phone's database (no schema known, so only the
    /// fixed columns are written).
    /// </summary>
    public class CalendarQueryTests
    {
        [Fact]
        public void AnApostropheInTheSubjectIsDoubled()
        {
            CalendarItem item = new CalendarItem();
            item.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;
            item.Subject = "Lunch at Kim's";

            Assert.Contains("'Lunch at Kim''s'", CalendarSQL.GenerateCalendarAddQuery(null, item));
        }

        [Fact]
        public void ATaskWithoutDetailIsAdded()
        {
            CalendarItem item = new CalendarItem();
            item.CalendarType = CalendarEnumType.CALENDARTYPE_TODO;
            item.Subject = "Call the bank";
            item.Detail = null;

            Assert.StartsWith("INSERT INTO TASK", CalendarSQL.GenerateCalendarAddQuery(null, item));
        }
    }
}
