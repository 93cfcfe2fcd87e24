using System.Reflection;
using CalleVex.Common.Data;
using Xunit;

namespace CalleVex.Services.DeviceDataServiceImpl.Tests
{
    /// <summary>
    /// A calendar restore merges the backup's items into the handset's container.
    /// </summary>
    public class BackupRestoreServiceTests
    {
        // A backup from another handset model holds a meeting, a schedule type this handset does
        // not list in its support data.
        [Fact]
        public void AnEventOfATypeTheHandsetDoesNotListIsStillRestored()
        {
            CalendarItem meeting = new CalendarItem();
            meeting.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;
            meeting.Type = "1";
            meeting.Subject = "Weekly meeting";
            meeting.RecurrenceType = "1";
            CalendarItems backup = new CalendarItems();
            backup.Items.Add(meeting);

            MethodInfo merge = typeof(BackupRestoreService).GetMethod("MergeCalendar", BindingFlags.Instance | BindingFlags.NonPublic);
            CalendarItems result = (CalendarItems)merge.Invoke(new BackupRestoreService(null), new object[] { backup, new CalendarItems() });

            Assert.Equal("Weekly meeting", Assert.Single(result.Items).Subject);
        }
    }
}
