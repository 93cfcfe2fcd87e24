/*
 * Tests SBUItemConverter's translation between SBUCalendar backup records and CalendarItem in both
 * directions. NewCalendar builds a minimal schedule record. The tests convert it to a CalendarItem
 * and, where needed, back again, checking how the category text maps to a schedule type and record
 * type, how line breaks in the description are changed, and how a counted recurrence is carried
 * over.
 */
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Plugin.MDGLib.CommonForMDG;
using Xunit;

namespace Kies.Plugin.MDGLib.Tests
{
    // The plug-in writes other phones' calendars as backup records: the category text becomes the
    // item's schedule type and is written back under the same name.
    public class SBUItemConverterTests
    {
        /// <summary>
        /// Every field that a conversion reads is set, and location is an empty string rather than
        /// null. Only the category text differs between the tests.
        /// </summary>
        private static SBUCalendar NewCalendar(string categories)
        {
            SBUCalendar cal = new SBUCalendar();
            cal.m_field.eType = CALENDARITEM_TYPE.CALTYPE_SCHEDULE;
            cal.m_field.categories = categories;
            cal.m_field.summary = "Lunch";
            // The description is given with CRLF so the test can show that the converted Detail
            // holds a bare LF.
            cal.m_field.description = "line\r\nnext";
            cal.m_field.location = "";
            cal.m_field.startDT = "20240301T120000";
            cal.m_field.endDT = "20240301T130000";
            return cal;
        }

        [Fact]
        public void CalendarCategoriesRoundTrip()
        {
            CalendarItem meeting = SBUItemConverter.SBUToCalendarItem(NewCalendar("meeting"));
            Assert.Equal("line\nnext", meeting.Detail);
            // Lowercase "meeting" is read as a known type and written back in upper case, so the
            // category text does not survive letter for letter.
            Assert.Equal("MEETING", SBUItemConverter.CalendarItemToSBU(meeting).m_field.categories);

            // Unknown text is a plain schedule; an event is written as an event record.
            CalendarItem other = SBUItemConverter.SBUToCalendarItem(NewCalendar("nonsense"));
            Assert.Equal("SCHEDULE", SBUItemConverter.CalendarItemToSBU(other).m_field.categories);
            // An "EVENT" category changes the record type on the way back as well as the category
            // text: eType becomes CALTYPE_EVENT.
            SBUCalendar evt = SBUItemConverter.CalendarItemToSBU(SBUItemConverter.SBUToCalendarItem(NewCalendar("EVENT")));
            Assert.Equal("EVENT", evt.m_field.categories);
            Assert.Equal(CALENDARITEM_TYPE.CALTYPE_EVENT, evt.m_field.eType);
        }

        [Fact]
        public void CountedRecurrenceKeepsItsCount()
        {
            SBUCalendar cal = NewCalendar("meeting");
            // Only slot 0 of the recurrence arrays is set. A weekly rule with interval 1 and
            // duration 5 stands for five occurrences.
            cal.m_recurrence.eType[0] = CALENDARITEM_RECUR_TYPE.RECUR_WEEKLY;
            cal.m_recurrence.interval[0] = 1;
            cal.m_recurrence.duration[0] = 5;

            CalendarItem item = SBUItemConverter.SBUToCalendarItem(cal);

            // The expiry type comes out as the string "1" and the value as 5, which is how a
            // count-limited recurrence is stored on CalendarItem.
            Assert.Equal("1", item.RecurrenceExpireType);
            Assert.Equal(5, item.RecurrenceExpireValue);
        }
    }
}
