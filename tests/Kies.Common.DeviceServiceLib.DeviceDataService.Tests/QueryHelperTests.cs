using CalendarEnumType = CalleVex.Common.Data.CalendarEnumType;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Xunit;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Tests
{
    public class QueryHelperTests
    {
        // A DU device keeps an event's text in SUBJECT, on insert and on update; an event with no
        // text, or (on a SYM device) no date type, is still written.
        [Fact]
        public void CalendarEventQueriesOfDuAndSymDevices()
        {
            string previous = QueryHelper.dcaTypeString;
            try
            {
                CalendarItem item = new CalendarItem { CalendarType = CalendarEnumType.CALENDARTYPE_CALENDAR, RecordID = 3, Detail = "Lunch" };
                QueryHelper.dcaTypeString = "Quavilor.DeviceService.DCA.DeviceDataDU";
                Assert.Contains("SUBJECT = 'Lunch'", QueryHelper.GetUpdateQuery(item));
                item.Detail = null;
                Assert.StartsWith("INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,", QueryHelper.GetInsertQuery(item));

                QueryHelper.dcaTypeString = "Quavilor.DeviceService.DCA.DeviceDataSYM";
                item.Detail = "Lunch";
                item.DateType = null;
                Assert.DoesNotContain("DATE_TYPE", QueryHelper.GetInsertQuery(item));
            }
            finally
            {
                QueryHelper.dcaTypeString = previous;
            }
        }

        // The account name is free text: its apostrophe is escaped as the subject's is.
        [Fact]
        public void AnAccountNameWithAnApostropheIsEscaped()
        {
            string previous = QueryHelper.dcaTypeString;
            try
            {
                QueryHelper.dcaTypeString = "Quavilor.DeviceService.DCA.DeviceDataKoreaFenriliaObex";
                CalendarItem item = new CalendarItem { CalendarType = CalendarEnumType.CALENDARTYPE_CALENDAR, Subject = "Lunch", SyncAccountName = "kim's" };
                Assert.EndsWith(",'kim'+\"'\"+'s')", QueryHelper.GetInsertQuery(item));
            }
            finally
            {
                QueryHelper.dcaTypeString = previous;
            }
        }
    }
}
