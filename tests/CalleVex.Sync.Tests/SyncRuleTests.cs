/*
 * Exercises SyncHelper conversions between the phone's CalendarItem and Outlook appointments:
 * recurrence both ways, reminder minutes to phone alarm fields and back, and schema text to a
 * column array. It also covers MetadataStore saving, reloading and first-sync duplicate lookup.
 * The Outlook tests create real AppointmentItem objects through COM interop. Each conversion
 * writes into the item's recurrence pattern, which is then read back and converted again to check
 * the round trip.
 */
using System;
using System.IO;
using CalleVex.Common.Data;
using Microsoft.Synchronization;
using Xunit;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CalleVex.Sync.Tests
{
    public class SyncRuleTests
    {
        /// <summary>
        /// Creates a fresh, unsaved appointment through a new Outlook application object, so each
        /// test writes its pattern onto a clean item.
        /// </summary>
        private static Outlook.AppointmentItem NewAppointment()
        {
            return (Outlook.AppointmentItem)new Outlook.Application().CreateItem(Outlook.OlItemType.olAppointmentItem);
        }

        [Fact]
        public void Monthly_nth_recurrence_goes_to_Outlook_and_back_unchanged()
        {
            // Every 2 months on the second Tuesday, until 2027-06-30.
            CalendarItem phone = new CalendarItem
            {
                StartTime = new DateTime(2027, 1, 12, 9, 0, 0),
                RecurrenceType = "4",
                RecurrenceEvery = 2,
                RecurrenceFlag = (int)PhoneWeekIndex.phone2EveryWeek | (int)PhoneDaysOfWeek.phoneTuesday,
                RecurrenceExpireType = "0",
                RecurrenceExpireDate = new DateTime(2027, 6, 30)
            };
            Outlook.AppointmentItem appt = NewAppointment();

            // Phone type "4", with a week-index bit and a day bit in RecurrenceFlag, becomes a
            // month-nth pattern. The second-week bit gives Instance 2 and the Tuesday bit gives
            // the Tuesday mask.
            Assert.True(SyncHelper.ConvertRecurrencePhone2Outlook(phone, appt));
            Outlook.RecurrencePattern pattern = appt.GetRecurrencePattern();
            Assert.Equal(Outlook.OlRecurrenceType.olRecursMonthNth, pattern.RecurrenceType);
            Assert.Equal(2, pattern.Instance);
            Assert.Equal(Outlook.OlDaysOfWeek.olTuesday, pattern.DayOfWeekMask);

            // Reading the pattern back into an empty item must rebuild every field, including the
            // combined flag and expire type "0" with its end date, so the round trip loses
            // nothing.
            CalendarItem back = new CalendarItem();
            SyncHelper.ConvertRecurrenceOutlook2Phone(appt.IsRecurring, pattern, back);
            Assert.Equal("4", back.RecurrenceType);
            Assert.Equal(2, back.RecurrenceEvery);
            Assert.Equal(phone.RecurrenceFlag, back.RecurrenceFlag);
            Assert.Equal("0", back.RecurrenceExpireType);
            Assert.Equal(phone.RecurrenceExpireDate, back.RecurrenceExpireDate);
        }

        [Fact]
        public void Phone_weekday_repeat_becomes_a_weekly_Monday_to_Friday_pattern_and_no_repeat_clears_it()
        {
            // Type "1" with flag 1 is the form that must become a Monday-to-Friday weekly pattern.
            // Expire type "2" must come out as NoEndDate.
            CalendarItem phone = new CalendarItem { StartTime = new DateTime(2027, 1, 4), RecurrenceType = "1", RecurrenceEvery = 1, RecurrenceFlag = 1, RecurrenceExpireType = "2" };
            Outlook.AppointmentItem appt = NewAppointment();

            SyncHelper.ConvertRecurrencePhone2Outlook(phone, appt);
            Outlook.RecurrencePattern pattern = appt.GetRecurrencePattern();
            Assert.Equal(Outlook.OlRecurrenceType.olRecursWeekly, pattern.RecurrenceType);
            Assert.Equal(Outlook.OlDaysOfWeek.olMonday | Outlook.OlDaysOfWeek.olTuesday | Outlook.OlDaysOfWeek.olWednesday
                | Outlook.OlDaysOfWeek.olThursday | Outlook.OlDaysOfWeek.olFriday, pattern.DayOfWeekMask);
            Assert.True(pattern.NoEndDate);

            // Converting again on the same appointment with type "0" must remove the weekly
            // pattern already set on it.
            phone.RecurrenceType = "0";
            SyncHelper.ConvertRecurrencePhone2Outlook(phone, appt);
            Assert.False(appt.IsRecurring);
        }

        [Fact]
        public void Metadata_store_keeps_items_on_disk_and_finds_first_sync_duplicates()
        {
            // A unique temp file name keeps runs apart, and the finally block deletes the file
            // even when an assertion fails.
            string path = Path.Combine(Path.GetTempPath(), "sync-meta-" + Guid.NewGuid().ToString("N") + ".dat");
            try
            {
                // Create ties the store to the file before items are added. Save writes them so
                // that a second, separate store can Load them.
                MetadataStore store = new MetadataStore();
                store.Create(path);
                // The stored subject holds two spaces. The old-data calendar type marks the item
                // as a schedule, which makes the duplicate search compare times as well as the
                // subject.
                ItemScheduleMetadata item = new ItemScheduleMetadata
                {
                    ItemId = new SyncId(Guid.NewGuid()),
                    Suid = "A1",
                    Subject = "Team  meeting",
                    StartTime = new DateTime(2027, 3, 1, 10, 0, 0),
                    EndTime = new DateTime(2027, 3, 1, 11, 0, 0),
                    ItemOldData = new CalendarItem { CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE }
                };
                store.SetItemInfo(item);
                store.Save();

                MetadataStore loaded = new MetadataStore();
                Assert.True(loaded.Load(path));
                ItemMetadata found;
                // Lookup by Suid finds the saved item after the reload.
                Assert.True(loaded.TryGetItem("A1", out found));

                // Spaces don't count; the time must match for a schedule.
                Assert.True(loaded.TryGetDuplicateItem("Team meeting", item.StartTime, item.EndTime, null, false,
                    CalendarEnumType.CALENDARTYPE_SCHEDULE, 100, 100, out found));
                // Same subject and end, but a start one hour later: no duplicate is found.
                Assert.False(loaded.TryGetDuplicateItem("Team meeting", item.StartTime.AddHours(1), item.EndTime, null, false,
                    CalendarEnumType.CALENDARTYPE_SCHEDULE, 100, 100, out found));
            }
            finally
            {
                File.Delete(path);
            }
        }
        [Fact]
        public void Schema_columns_after_a_comma_and_two_spaces_keep_their_names()
        {
            // ID and SUID come first, ahead of the columns parsed from the text. The second name
            // must come out as TEL, with the two spaces after the comma dropped.
            Assert.Equal(new[] { "ID", "SUID", "NAME", "TEL" },
                SyncHelper.MakeSchemaArray("NAME varchar(50),  TEL varchar(20)"));
        }

        [Fact]
        public void Outlook_reminder_goes_to_the_phone_alarm_form_its_profile_names_and_back()
        {
            // Start is 09:00, so reminder minutes count back from that clock time.
            DateTime start = new DateTime(2027, 3, 5, 9, 0, 0);

            // Days before at a clock time: 900 minutes before 09:00 is 18:00 the day before.
            CalendarItem before = new CalendarItem { CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE, StartTime = start };
            SyncHelper.ConvertOutlookAlarm2PhoneAlarm(start, 900, before, EnumProfileAlarmTimeType.OneTitleBeforeUnit);
            // In the before-unit profile, 900 minutes becomes a BeforeTarget alarm one day ahead.
            // Converting back gives the same 900, so nothing is lost.
            Assert.Equal("BeforeTarget", before.AlarmType);
            Assert.Equal(1, before.AlarmBeforeTargetValue);
            Assert.Equal(900, SyncHelper.ConvertPhoneAlarm2OutlookAlarm(before, EnumProfileAlarmTimeType.OneTitleBeforeUnit));

            // A unit profile keeps the largest whole unit: 90 minutes is one hour.
            CalendarItem unit = new CalendarItem { CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE, StartTime = start };
            SyncHelper.ConvertOutlookAlarm2PhoneAlarm(start, 90, unit, EnumProfileAlarmTimeType.EachTitleUnit);
            Assert.Equal("Hour", unit.AlarmType);
            Assert.Equal(1, unit.AlarmMinutes);
            // The way back gives 60, not 90: in the unit profile the leftover 30 minutes are
            // dropped.
            Assert.Equal(60, SyncHelper.ConvertPhoneAlarm2OutlookAlarm(unit, EnumProfileAlarmTimeType.EachTitleUnit));
        }
    }
}
