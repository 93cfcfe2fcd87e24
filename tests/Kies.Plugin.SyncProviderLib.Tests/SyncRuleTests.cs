/*
 * Tests SyncHelper's alarm conversions between phone calendar items and Outlook reminder minutes.
 * The results depend on the alarm time profile and on whether the item is a schedule or a task.
 */
using System;
using CalendarEnumType = CalleVex.Common.Data.CalendarEnumType;
using EnumProfileAlarmTimeType = CalleVex.Common.Data.EnumProfileAlarmTimeType;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Xunit;

namespace Kies.Plugin.SyncProviderLib.Tests
{
    public class SyncRuleTests
    {
        [Fact]
        public void Phone_alarms_become_Outlook_reminders_and_back_by_profile()
        {
            DateTime start = new DateTime(2027, 3, 5, 10, 0, 0);
            CalendarItem schedule = new CalendarItem { CalendarType = CalendarEnumType.Schedule, StartTime = start, AlarmType = "Hour", AlarmMinutes = 2 };

            // Under the Outlook profile the phone keeps a unit and a count.
            Assert.Equal(120, SyncHelper.ConvertPhoneAlarm2OutlookAlarm(schedule, EnumProfileAlarmTimeType.OutLook));
            CalendarItem back = new CalendarItem { CalendarType = CalendarEnumType.Schedule };
            // 1440 minutes is exactly one day, so the unit becomes Day with a count of 1.
            SyncHelper.ConvertOutlookAlarm2PhoneAlarm(start, 1440, back, EnumProfileAlarmTimeType.OutLook);
            Assert.Equal("Day", back.AlarmType);
            Assert.Equal(1, back.AlarmMinutes);

            // Without a profile the phone gets the absolute alarm time.
            CalendarItem noProfile = new CalendarItem { CalendarType = CalendarEnumType.Schedule };
            // With the None profile the phone gets the absolute moment start − 15 minutes, 09:45,
            // as a Target alarm.
            SyncHelper.ConvertOutlookAlarm2PhoneAlarm(start, 15, noProfile, EnumProfileAlarmTimeType.None);
            Assert.Equal("Target", noProfile.AlarmType);
            Assert.Equal(start.AddMinutes(-15), noProfile.AlarmTargetDate);

            // A task's alarm is a time of its own.
            CalendarItem task = new CalendarItem { CalendarType = CalendarEnumType.Task };
            // A task ignores the profile and gets a Time alarm at start − 30 minutes.
            SyncHelper.ConvertOutlookAlarm2PhoneAlarm(start, 30, task, EnumProfileAlarmTimeType.OutLook);
            Assert.Equal("Time", task.AlarmType);
            Assert.Equal(start.AddMinutes(-30), task.AlarmTargetDate);
        }
    }
}
