using System;
using System.IO;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Xunit;

namespace Kies.Plugin.MDGLib.Tests
{
    // Other phones' calendars come as vCalendar files: a value keeps its colons, and an event's
    // X-TZ offset moves its local times by that offset.
    public class VCalendarUtilTests
    {
        [Fact]
        public void EventKeepsColonsAndNegativeOffset()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, "BEGIN:VCALENDAR\r\nVERSION:1.0\r\nBEGIN:VEVENT\r\n"
                    + "SUMMARY:Call: Bob\r\nX-TZ:-05:00\r\nDTSTART:20240301T120000\r\n"
                    + "DTEND:20240301T130000\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n");

                CalendarItems cal = new VCalendarUtil().ReadCalendar(path);

                Assert.Equal("Call: Bob", cal.Items[0].Subject);
                Assert.Equal(new DateTime(2024, 3, 1, 7, 0, 0), cal.Items[0].StartTime);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
