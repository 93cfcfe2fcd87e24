/*
 * Converts calendar, task and contact data between the phone's data model and Outlook interop
 * objects, and also holds string, date, file and logging helpers. Most conversions come in pairs,
 * one for each direction, covering alarms, busy status, sensitivity, importance, task status,
 * category color and recurrence. Recurrence is written into Outlook by one private pattern writer,
 * which the appointment, task and end-date paths all share. It is read back by two readers, one
 * for interop patterns and one for Redemption patterns. Contact changes travel as key/value
 * dictionaries: GetDataDiff finds the changed fields, GetPhonebookItemFromDiffDic writes them onto
 * a PhonebookItem, and ChangeTelNumTypeForOutlook retypes numbers whose types collide. The static
 * state is shared by the whole process: the color table, the lazily created Outlook helper and
 * calendar folder used by GetRecurrenceEndDate, and the install language cached by AddHypenNumber.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using System.IO;
using System.ComponentModel;

using Microsoft.Synchronization;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Every member is static, so the class keeps no per-instance state. Its static fields live for
    /// the whole process, and the shown code takes no lock around them.
    /// </summary>
    public class SyncHelper
    {
        /// <summary>
        /// The position of each entry is the mapping. Index i holds the phone color for Outlook
        /// category color value i + 1, so ConvertColorOutlook2Kies reads entry value − 1 and
        /// ConvertColorKies2Outlook returns index + 1. Reordering, inserting or removing entries
        /// changes both directions at once. The array holds 24 entries and is public and writable.
        /// Lookups compare the strings exactly, including the "#" and the letter case.
        /// </summary>
        public static string[] categoryColorInPhone = new string[] { "#04b5ff", "#227d90",  "#ec008c", "#f27200", "#002882", "#007374", "#330066", 
                                                     "#052443", "#004036", "#b39e0f", "#660000", "#656509", "#003300", "#400039", 
                                                     "#ee2e24", "#71432e", "#302b4d", "#343e4b", "#42a500", "#2e5047", "#646235", 
                                                     "#422d08", "#00a962", "#596990" }; // NBT2 color

        //2012.07.29 Calendar Sync 속도 향상을 위해 static으로 수정. 
        private static OutlookProvider_Helper outlook_helper;
        /// <summary>
        /// Default calendar folder, fetched on the first GetRecurrenceEndDate call and reused by
        /// every later call in the process. GetRecurrenceEndDate adds the appointment it builds for
        /// its calculation to this folder's Items.
        /// </summary>
        private static Microsoft.Office.Interop.Outlook.MAPIFolder folder;
        /// <summary>
        /// Becomes true once outlook_helper and folder both exist, and no code in the class sets it
        /// back. If creating the helper or the folder throws, the flag stays false and the next
        /// call tries again.
        /// </summary>
        private static bool _IsOutlook_HelperSet = false;

        //2013.01.08 PIMMDF-2504
        public static string _sInstallLanguage = string.Empty;


        /// <summary>
        /// Outlook -> Kies로 Category Color 변환
        /// Original 소스 :  '\KiesSyncModel\source\OutlookProvider\PIM_Calendar_Item_Helper.cc'
        /// method : ConvertCategoryColorOutlookToKies_s() 채용
        /// </summary>
        /// <param name="color">Outlook의 color 값</param>
        /// <returns>Kies의 color 값</returns>
        public static string ConvertColorOutlook2Kies(Microsoft.Office.Interop.Outlook.OlCategoryColor color)
        {
            // The enum is handled as its underlying integer so that it can index the color table
            // directly.
            int temp = (int)color;
            // Only values from 1 up to, but not including, olCategoryColorDarkPurple are looked
            // up. For example, value 3 reads categoryColorInPhone[2]. Value 0, DarkPurple itself
            // and any higher value fall through to the first entry.
            if (temp >= 1 && temp < (int)Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkPurple)
                return categoryColorInPhone[temp - 1];
            // Every input yields a table color. Values outside the accepted range, including 0,
            // get entry 0.
            return categoryColorInPhone[0];
        }


        /// <summary>
        /// Kies -> Outlook로  Category Color 변환
        /// Original 소스 :  '\KiesSyncModel\source\OutlookProvider\PIM_Calendar_Item_Helper.cc'
        /// method : ConvertCategoryColorKiesToOutlook_s() 채용
        /// </summary>
        /// <param name="color">Kies의 color 값</param>
        /// <returns>Outlook의 color 값</returns>
        public static Microsoft.Office.Interop.Outlook.OlCategoryColor ConvertColorKies2Outlook(string color)
        {
            // Each table entry is compared exactly and case-sensitively, so "#EC008C" does not
            // match "#ec008c". A null color finds nothing.
            int found = Array.FindIndex(categoryColorInPhone, c => color == c);
            // An unknown color is not reported to the caller as an error. It is logged and mapped
            // to olCategoryColorDarkBlue.
            if (found == -1)
            {
                DebugPrint("Wrong Color is input. Save to default Color.", SYNC_TYPE.common);
                return Microsoft.Office.Interop.Outlook.OlCategoryColor.olCategoryColorDarkBlue;
            }
            // Inverse of ConvertColorOutlook2Kies: index 0 becomes value 1. So "#ec008c" at index
            // 2 returns value 3, and ConvertColorOutlook2Kies(3) gives "#ec008c" back.
            return (Microsoft.Office.Interop.Outlook.OlCategoryColor)found + 1;
        }
        /// <summary>
        /// Turns a phone alarm given as a unit and a count into minutes. The unit is upper-cased
        /// before matching, so "hour" and "Hour" both work. For example, "Hour" with 2 gives 120,
        /// and "Week" with 1 gives 10080. An unrecognised unit returns -1, and a null unit throws
        /// at ToUpperInvariant.
        /// </summary>
        private static int ConvertPhoneAlarm2OutlookAlarm(string sAlarmType, int iValue)
        {
            // Callers receive -1 for any unit the switch does not list. This is not the
            // Int32.MinValue "no alarm" sentinel used by the public overload.
            int iRet = -1;
            switch (sAlarmType.ToUpperInvariant())
            {
                case "MINUTE":
                    iRet = iValue;
                    break;
                case "HOUR":
                    iRet = iValue * 60;
                    break;
                case "DAY":
                    iRet = iValue * 60 * 24;
                    break;
                case "WEEK":
                    iRet = iValue * 60 * 24 * 7;
                    break;
            }
            return iRet;
        }

        /// <summary>
        /// Produces the minutes-before-start value for an Outlook reminder from a phone calendar
        /// item. Int32.MinValue is the "no alarm" sentinel. It is returned when the alarm is off,
        /// when the profile or calendar type matches no branch, and when a task alarm is not of
        /// type "Time". The way the alarm is read depends on alarmType, because profiles store it
        /// as an absolute time, as a unit and count, or as days before plus a time of day.
        /// </summary>
        public static int ConvertPhoneAlarm2OutlookAlarm(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CalendarItem calItem, EnumProfileAlarmTimeType alarmType)
        {
            // AlarmType "0" means the alarm is switched off, and the sentinel is returned before
            // any date arithmetic.
            if (calItem.AlarmType == "0")
            {
                //Alarm Off
                return Int32.MinValue;
            }
            // Stays Int32.MinValue unless one of the branches below assigns it.
            int iRet = Int32.MinValue;

            if (calItem.CalendarType == CalendarEnumType.Event)
            {
                //Event
                //윈도우 버전 알람 
                if (alarmType == EnumProfileAlarmTimeType.None)
                {

                    // The None profile stores the alarm as an absolute moment, so the lead time is
                    // start minus alarm. A 10:00 start with a 09:45 alarm gives 15. An alarm set
                    // after the start gives a negative number.
                    TimeSpan transTime = calItem.StartTime - calItem.AlarmTargetDate;

                    // The cast truncates toward zero, so a lead of 15.9 minutes becomes 15.
                    iRet = (int)transTime.TotalMinutes;
                }
                else if (alarmType == EnumProfileAlarmTimeType.OutLook || alarmType == EnumProfileAlarmTimeType.Notesdb || alarmType == EnumProfileAlarmTimeType.Greenibar)
                {
                    // For these profiles, "Target" still means an absolute alarm time. Any other
                    // AlarmType is treated as a unit name with AlarmMinutes as its count, and an
                    // unknown unit gives -1.
                    if (calItem.AlarmType == "Target")
                    {
                        TimeSpan transTime = calItem.StartTime - calItem.AlarmTargetDate;

                        iRet = (int)transTime.TotalMinutes;
                    }
                    else
                    {
                        // Calls the private overload, which multiplies the count out, so "Day"
                        // with 2 gives 2880.
                        iRet = ConvertPhoneAlarm2OutlookAlarm(calItem.AlarmType, calItem.AlarmMinutes);
                    }
                }
                else if (alarmType == EnumProfileAlarmTimeType.NotesPIM)
                {
                    // NotesPIM stores the alarm as a number of days before the start plus a
                    // separate time of day. The date comes from stepping back that many days from
                    // the start, and the clock time from AlarmBeforeTargetTime. Example: a start
                    // on the 2nd at 09:00, value 1 and time 18:00 give an alarm on the 1st at
                    // 18:00, which is a 15-hour lead, so 900.
                    DateTime newTargetDate = calItem.StartTime.AddDays(-(double)calItem.AlarmBeforeTargetValue);
                    DateTime newTargetTime = calItem.AlarmBeforeTargetTime;

                    // Takes the date of newTargetDate with the hour, minute and second of
                    // newTargetTime. The date part of newTargetTime and all milliseconds are
                    // ignored.
                    DateTime newTarget = new DateTime(newTargetDate.Year, newTargetDate.Month, newTargetDate.Day, newTargetTime.Hour, newTargetTime.Minute, newTargetTime.Second);

                    // The difference is measured from the full start moment, so the start's time
                    // of day affects the result.
                    TimeSpan diff = calItem.StartTime - newTarget;

                    iRet = (int)diff.TotalMinutes;
                }

            }
            else if (calItem.CalendarType == CalendarEnumType.Task)
            {
                //Task
                //윈도우 버전 알람
                switch (calItem.AlarmType)
                {
                    // A task has an alarm only when AlarmType is "Time". It is read as an absolute
                    // moment, the same way as the None event case.
                    case "Time":
                        {
                            TimeSpan span = calItem.StartTime - calItem.AlarmTargetDate;
                            iRet = (int)span.TotalMinutes;
                            break;
                        }
                    // Any other task alarm type ends as the no-alarm sentinel.
                    default:
                        {
                            iRet = Int32.MinValue;
                            break;
                        }
                }
            }

            // An item that is neither an Event nor a Task also arrives here with the sentinel.
            return iRet;
        }

        /// <summary>
        /// Expresses a minute count in the largest unit that divides it exactly. The checks run
        /// from week down to minute, so the largest unit wins. Examples: 10080 gives Week 1, 2880
        /// gives Day 2, 120 gives Hour 2 and 90 gives Minute 90. Both out values are always set,
        /// and the result is always true.
        /// </summary>
        private static bool ConvertOutlookAlarm2PhoneAlarm(int iMinutes, out string sType, out int iValue)
        {
            // Defaults in case no branch assigns them; every branch below does assign them.
            sType = "None";
            iValue = 0;

            if (iMinutes == 0)
            {
                // Zero is reported as "Minute" 0 rather than "None". The private
                // ConvertPhoneAlarm2OutlookAlarm turns that back into 0, so a reminder right at
                // the start survives the round trip.
                sType = "Minute";   //0분이면 원래 None 으로 해야하나, 넘어온 값이 0일때 None 인 경우가 없으므로 이렇게 처리함
                iValue = iMinutes;
            }
            else if (iMinutes % (60 * 24 * 7) == 0)
            {
                // Weeks are tested before days and hours because 10080 also divides evenly by 1440
                // and by 60. Testing a smaller unit first would turn one week into 7 days or 168
                // hours.
                sType = "Week";
                iValue = iMinutes / (60 * 24 * 7);
            }
            else if (iMinutes % (60 * 24) == 0)
            {
                // Reached only for multiples of 1440 that are not whole weeks, such as 2880.
                sType = "Day";
                iValue = iMinutes / (60 * 24);
            }
            else if (iMinutes % 60 == 0)
            {
                // In C# the remainder takes the sign of the dividend, so a negative lead that
                // divides evenly also lands in the matching unit; -60 gives Hour -1.
                sType = "Hour";
                iValue = iMinutes / 60;
            }
            else
            {
                // Anything not divisible by 60 is kept as raw minutes.
                sType = "Minute";
                iValue = iMinutes;
            }

            return true;
        }

        /// <summary>
        /// Writes the phone alarm fields of calItem from an Outlook reminder lead time and start.
        /// The layout follows the profile: None and Greenibar store an absolute "Target" time,
        /// OutLook and Notesdb a unit and count, NotesPIM days-before plus a time of day, and tasks
        /// an absolute "Time". Only the fields of the chosen layout are touched. The method returns
        /// true on every path, including event profiles that match no branch, which leave calItem
        /// unchanged.
        /// </summary>
        public static bool ConvertOutlookAlarm2PhoneAlarm(DateTime dtStart, int iAlarmMinutes, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CalendarItem calItem, EnumProfileAlarmTimeType alarmType)
        {

            if (calItem.CalendarType == CalendarEnumType.Event)
            {

                if (alarmType == EnumProfileAlarmTimeType.None)
                {
                    // Absolute form: the alarm is the start moved back by the lead. A 10:00 start
                    // with 15 minutes gives 09:45, which ConvertPhoneAlarm2OutlookAlarm turns back
                    // into 15.
                    calItem.AlarmType = "Target";
                    calItem.AlarmTargetDate = dtStart.AddMinutes(-iAlarmMinutes);
                    return true;
                }
                else if (alarmType == EnumProfileAlarmTimeType.OutLook || alarmType == EnumProfileAlarmTimeType.Notesdb)
                {

                    if (calItem.CalendarType == CalendarEnumType.Event)
                    {
                        string sType = string.Empty;
                        int iValue = 0;
                        // Unit form: 2880 minutes is stored as AlarmType "Day" with AlarmMinutes
                        // 2, which ConvertPhoneAlarm2OutlookAlarm multiplies back to 2880. This
                        // branch has no early return and continues to the final return true.
                        ConvertOutlookAlarm2PhoneAlarm(iAlarmMinutes, out sType, out iValue);

                        calItem.AlarmType = sType;
                        calItem.AlarmMinutes = iValue;
                    }
                }
                else if (alarmType == EnumProfileAlarmTimeType.Greenibar)
                {
                    // Greenibar writes the absolute "Target" form. The reverse conversion for
                    // Greenibar also accepts that form, so the lead survives a round trip.
                    DateTime newTargetDate = dtStart.AddMinutes(-iAlarmMinutes);

                    calItem.AlarmType = "Target";
                    calItem.AlarmTargetDate = newTargetDate;
                    return true;
                }
                else if (alarmType == EnumProfileAlarmTimeType.NotesPIM)
                {
                    // The alarm moment for the NotesPIM layout, split below into a whole-day count
                    // and a time of day.
                    DateTime newTargetDate = dtStart.AddMinutes(-iAlarmMinutes);


                    calItem.AlarmType = "BeforeTarget";

                    // Both sides are cut to midnight before subtracting, so only calendar days
                    // count. A start on the 2nd at 09:00 with 900 minutes gives an alarm on the
                    // 1st at 18:00 and a difference of 1 day, even though only 15 hours separate
                    // the two moments.
                    TimeSpan diff = (new DateTime(dtStart.Year, dtStart.Month, dtStart.Day)) - ((new DateTime(newTargetDate.Year, newTargetDate.Month, newTargetDate.Day)));
                    calItem.AlarmBeforeTargetValue = diff.Days;
                    // The full alarm moment is stored here. The reverse conversion reads only its
                    // hour, minute and second and takes the date from AlarmBeforeTargetValue,
                    // which rebuilds the 900 of the example.
                    calItem.AlarmBeforeTargetTime = newTargetDate;
                    calItem.AlarmTargetDate = newTargetDate;

                    return true;
                }

            }
            else if (calItem.CalendarType == CalendarEnumType.Task)
            {

                // Tasks always get the absolute "Time" form, whatever the profile. It is the only
                // task alarm type that the reverse conversion reads.
                DateTime newTargetDate = dtStart.AddMinutes(-iAlarmMinutes);

                calItem.AlarmType = "Time";
                calItem.AlarmTargetDate = newTargetDate;
            }

            return true;
        }

        /// <summary>
        /// Maps the phone's status text to an Outlook busy status. Matching is exact and
        /// case-sensitive, and null, empty or unknown text becomes olFree.
        /// ConvertStatusOutlook2Phone writes the same four strings, so the four named states
        /// round-trip.
        /// </summary>
        public static Microsoft.Office.Interop.Outlook.OlBusyStatus ConvertStatusPhone2Outlook(string sStatus)
        {
            Microsoft.Office.Interop.Outlook.OlBusyStatus enBusyStatus = Microsoft.Office.Interop.Outlook.OlBusyStatus.olFree;

            switch (sStatus)
            {
                case "Tentative":
                    enBusyStatus = Microsoft.Office.Interop.Outlook.OlBusyStatus.olTentative;
                    break;

                case "Busy":
                    enBusyStatus = Microsoft.Office.Interop.Outlook.OlBusyStatus.olBusy;
                    break;
                case "OutofOffice":
                    enBusyStatus = Microsoft.Office.Interop.Outlook.OlBusyStatus.olOutOfOffice;
                    break;

                default:
                    enBusyStatus = Microsoft.Office.Interop.Outlook.OlBusyStatus.olFree;
                    break;
            }

            return enBusyStatus;
        }

        /// <summary>
        /// Inverse of ConvertStatusPhone2Outlook. Any status other than tentative, busy and
        /// out-of-office is reported as "Free", so such a status returns to Outlook as olFree.
        /// </summary>
        public static string ConvertStatusOutlook2Phone(Microsoft.Office.Interop.Outlook.OlBusyStatus enStatus)
        {
            string sStatus = "Free";
            switch (enStatus)
            {
                case Microsoft.Office.Interop.Outlook.OlBusyStatus.olTentative:
                    sStatus = "Tentative";
                    break;

                case Microsoft.Office.Interop.Outlook.OlBusyStatus.olBusy:
                    sStatus = "Busy";
                    break;
                case Microsoft.Office.Interop.Outlook.OlBusyStatus.olOutOfOffice:
                    sStatus = "OutofOffice";
                    break;

                default:
                    sStatus = "Free";
                    break;
            }
            return sStatus;
        }
        /// <summary>
        /// Maps the phone's sensitivity text to Outlook. Matching is exact and case-sensitive, and
        /// null, empty or unknown text becomes olNormal. The four strings are the ones
        /// ConvertSensitiveOutlook2Phone writes.
        /// </summary>
        public static Microsoft.Office.Interop.Outlook.OlSensitivity ConvertSensitivePhone2Outlook(string sStatus)
        {
            Microsoft.Office.Interop.Outlook.OlSensitivity enSensitivity = Microsoft.Office.Interop.Outlook.OlSensitivity.olNormal;

            switch (sStatus)
            {
                case "Personal":
                    enSensitivity = Microsoft.Office.Interop.Outlook.OlSensitivity.olPersonal;
                    break;

                case "Private":
                    enSensitivity = Microsoft.Office.Interop.Outlook.OlSensitivity.olPrivate;
                    break;
                case "Confidential":
                    enSensitivity = Microsoft.Office.Interop.Outlook.OlSensitivity.olConfidential;
                    break;

                default:
                    enSensitivity = Microsoft.Office.Interop.Outlook.OlSensitivity.olNormal;
                    break;
            }

            return enSensitivity;
        }

        /// <summary>
        /// Inverse of ConvertSensitivePhone2Outlook. Any value other than personal, private and
        /// confidential becomes "Normal".
        /// </summary>
        public static string ConvertSensitiveOutlook2Phone(Microsoft.Office.Interop.Outlook.OlSensitivity enSensitive)
        {
            string sStatus = "Normal";
            switch (enSensitive)
            {
                case Microsoft.Office.Interop.Outlook.OlSensitivity.olPersonal:
                    sStatus = "Personal";
                    break;

                case Microsoft.Office.Interop.Outlook.OlSensitivity.olPrivate:
                    sStatus = "Private";
                    break;
                case Microsoft.Office.Interop.Outlook.OlSensitivity.olConfidential:
                    sStatus = "Confidential";
                    break;

                default:
                    sStatus = "Normal";
                    break;
            }
            return sStatus;
        }

        /// <summary>
        /// The three phone priorities map one-to-one onto Outlook importance. Any other
        /// PriorityEnumType value is treated as medium and becomes olImportanceNormal.
        /// </summary>
        public static Microsoft.Office.Interop.Outlook.OlImportance ConvertImportancePhone2Outlook(PriorityEnumType enPriority)
        {
            Microsoft.Office.Interop.Outlook.OlImportance enImportance = Microsoft.Office.Interop.Outlook.OlImportance.olImportanceNormal;

            switch (enPriority)
            {
                case PriorityEnumType.PriorityHigh:
                    enImportance = Microsoft.Office.Interop.Outlook.OlImportance.olImportanceHigh;
                    break;

                case PriorityEnumType.PriorityMedium:
                    enImportance = Microsoft.Office.Interop.Outlook.OlImportance.olImportanceNormal;
                    break;
                case PriorityEnumType.PriorityLow:
                    enImportance = Microsoft.Office.Interop.Outlook.OlImportance.olImportanceLow;
                    break;

                default:
                    enImportance = Microsoft.Office.Interop.Outlook.OlImportance.olImportanceNormal;
                    break;
            }

            return enImportance;
        }

        /// <summary>
        /// Inverse of ConvertImportancePhone2Outlook; any value not listed becomes PriorityMedium.
        /// </summary>
        public static PriorityEnumType ConvertImportanceOutlook2Phone(Microsoft.Office.Interop.Outlook.OlImportance enImportance)
        {
            PriorityEnumType enPriority = PriorityEnumType.PriorityMedium;

            switch (enImportance)
            {
                case Microsoft.Office.Interop.Outlook.OlImportance.olImportanceHigh:
                    enPriority = PriorityEnumType.PriorityHigh;
                    break;

                case Microsoft.Office.Interop.Outlook.OlImportance.olImportanceNormal:
                    enPriority = PriorityEnumType.PriorityMedium;
                    break;
                case Microsoft.Office.Interop.Outlook.OlImportance.olImportanceLow:
                    enPriority = PriorityEnumType.PriorityLow;
                    break;

                default:
                    enPriority = PriorityEnumType.PriorityMedium;
                    break;
            }

            return enPriority;
        }

        /// <summary>
        /// Maps phone task status to Outlook. "Done", "Cancel" and any unknown or null text all
        /// become olTaskComplete, so a cancelled task comes back from
        /// ConvertTaskStatusOutlook2Phone as "Done". "Undone" becomes olTaskInProgress, and "Delay"
        /// becomes olTaskDeferred.
        /// </summary>
        public static Microsoft.Office.Interop.Outlook.OlTaskStatus ConvertTaskStatusPhone2Outlook(string sDoneStatus)
        {
            Microsoft.Office.Interop.Outlook.OlTaskStatus enTaskStatus = Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskComplete;

            switch (sDoneStatus)
            {
                case "Undone":
                    enTaskStatus = Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskInProgress;
                    break;

                case "Done":
                    enTaskStatus = Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskComplete;
                    break;
                case "Cancel":
                    enTaskStatus = Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskComplete;
                    break;
                case "Delay": // Phone task status 도 outlook code 에서 convert 시 문제되어 delay 까지 수정 NBT2
                    enTaskStatus = Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskDeferred;
                    break;
                default:
                    enTaskStatus = Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskComplete;
                    break;
            }

            return enTaskStatus;
        }

        /// <summary>
        /// Maps Outlook task status to phone text. In-progress, not-started and waiting all become
        /// "Undone", so a not-started or waiting task returns through
        /// ConvertTaskStatusPhone2Outlook as olTaskInProgress. Deferred becomes "Delay", and
        /// complete or anything else becomes "Done".
        /// </summary>
        public static string ConvertTaskStatusOutlook2Phone(Microsoft.Office.Interop.Outlook.OlTaskStatus enTaskStatus)
        {
            string sDoneStatus = "Done";
            switch (enTaskStatus)
            {
                case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskInProgress:
                    sDoneStatus = "Undone";
                    break;

                case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskComplete:
                    sDoneStatus = "Done";
                    break;
                case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskDeferred: // Phone task status 도 outlook code 에서 convert 시 문제되어 delay 까지 수정 NBT2
                    sDoneStatus = "Delay";
                    break;

                case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskNotStarted:
                    sDoneStatus = "Undone";
                    break;
                case Microsoft.Office.Interop.Outlook.OlTaskStatus.olTaskWaiting:
                    sDoneStatus = "Undone";
                    break;

                default:
                    sDoneStatus = "Done";
                    break;
            }

            return sDoneStatus;
        }

        /// <summary>
        /// Applies the phone item's recurrence to an Outlook appointment. A null, empty or "0"
        /// RecurrenceType clears any existing pattern. Otherwise the appointment's pattern object
        /// is fetched and filled in by the private overload that takes a RecurrencePattern. Returns
        /// true on both paths.
        /// </summary>
        public static bool ConvertRecurrencePhone2Outlook(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CalendarItem calendar, Microsoft.Office.Interop.Outlook.AppointmentItem appt)
        {
            //Convert Recurrence Event
            if (String.IsNullOrEmpty(calendar.RecurrenceType) || calendar.RecurrenceType == "0")
            {
                appt.ClearRecurrencePattern();
            }
            else
            {
                Microsoft.Office.Interop.Outlook.RecurrencePattern pattern = ((Microsoft.Office.Interop.Outlook._AppointmentItem)appt).GetRecurrencePattern();
                ConvertRecurrencePhone2Outlook(calendar, pattern);
            }

            return true;
        }

        /// <summary>
        /// Task counterpart of the appointment overload. The same non-recurring test clears the
        /// task's pattern, and any other value is written through the shared pattern writer.
        /// </summary>
        public static bool ConvertRecurrencePhone2Outlook(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CalendarItem calendar, Microsoft.Office.Interop.Outlook.TaskItem task)
        {
            //Convert Recurrence Event
            if (String.IsNullOrEmpty(calendar.RecurrenceType) || calendar.RecurrenceType == "0")
            {
                task.ClearRecurrencePattern();
            }
            else
            {
                Microsoft.Office.Interop.Outlook.RecurrencePattern pattern = ((Microsoft.Office.Interop.Outlook._TaskItem)task).GetRecurrencePattern();
                ConvertRecurrencePhone2Outlook(calendar, pattern);
            }

            return true;
        }



        /// <summary>
        /// Shared writer that copies the phone item's recurrence into an Outlook pattern; the
        /// appointment and task overloads and GetRecurrenceEndDate all use it. RecurrenceType
        /// codes: "1" daily or weekdays, "2" weekly on chosen days, "3" monthly on a day number,
        /// "4" monthly on the nth weekday, "5" yearly on a date, "6" yearly on the nth weekday.
        /// After the type-specific fields it sets the start date, the end rule and, for all-day
        /// items, the duration. It returns false only for a non-recurring item.
        /// </summary>
        private static bool ConvertRecurrencePhone2Outlook(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CalendarItem calendar, Microsoft.Office.Interop.Outlook.RecurrencePattern pattern)
        {
            // Repeats the public overloads' test, so that GetRecurrenceEndDate, which calls this
            // method directly, also stops on a non-recurring item without touching the pattern.
            if (String.IsNullOrEmpty(calendar.RecurrenceType) || calendar.RecurrenceType == "0")
            {
                return false;
            }

            switch (calendar.RecurrenceType)
            {
                case "1": //Weekdays
                    {
                        // day of week
                        // see the unmanaged imp of Outlook -- enum olDaysOfWeek
                        // olSunday = 1, olMonday = 2, olTusday = 4, olWeekday =  62
                        if (calendar.RecurrenceFlag == 1) //개발자 문서 참고. 1 == 주중반복
                        {
                            // Flag 1 means "every weekday". Outlook gets it as a weekly pattern on
                            // Monday to Friday, with RecurrenceEvery as the week interval.
                            // ConvertRecurrenceOutlook2Phone maps a weekly pattern with Interval 0
                            // and a day mask back to this flag.
                            pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly;
                            pattern.Interval = calendar.RecurrenceEvery; // DayOfWeekMask가 Weekdays로 변경되었기 때문에 Recurrence Every 값은 RecurrenceEvery 값을 반영해야 함
                            pattern.DayOfWeekMask = Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday;

                        }
                        else
                        {
                            // Any other flag means every N days, with N taken from
                            // RecurrenceEvery.
                            pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursDaily;
                            pattern.Interval = calendar.RecurrenceEvery;
                        }
                        break;
                    }
                case "2": //Weeks
                    {
                        // day of week
                        // see the unmanaged imp of Outlook -- enum olDaysOfWeek
                        // olSunday = 1, olMonday = 2, olTusday = 4
                        pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly;
                        // RecurrenceEvery is the number of weeks between occurrences.
                        pattern.Interval = calendar.RecurrenceEvery;

                        // The flag's low bits name the days, from Sunday 1 up to Saturday 64; for
                        // example, 0x22 gives Monday and Friday.
                        Microsoft.Office.Interop.Outlook.OlDaysOfWeek day = ConvertRecurrenceFlagPhone2Outlook(calendar.RecurrenceFlag);
                        // A flag with no day bits converts to 0. In that case the mask is left as
                        // Outlook already had it rather than being cleared.
                        if (day > 0) { pattern.DayOfWeekMask = day; }

                        break;
                    }
                case "3":
                    {
                        // day of month
                        // [CAUTION] set to pattern.DayOfMonth instead of pattern.DayOfWeekMask
                        pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthly;
                        pattern.Interval = calendar.RecurrenceEvery;
                        // The day of the month comes from the item's start, not from the flag. A
                        // start on the 31st therefore asks for the 31st of every RecurrenceEvery
                        // months.
                        pattern.DayOfMonth = calendar.StartTime.Day;

                        break;
                    }
                case "4":
                    {
                        // day instance of week
                        // flag 128 == olSunday
                        // flag 256 == olMonday
                        pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthNth;
                        // RecurrenceEvery is the month interval.
                        pattern.Interval = calendar.RecurrenceEvery;
                        // The flag packs the week instance into bits 0x80 to 0x800 and the
                        // weekdays into the low seven bits. For example, 0x102 gives Instance 2
                        // and Monday, the second Monday.
                        pattern.Instance = ConvertRecurrenceInstacePhone2Outlook(calendar.RecurrenceFlag);
                        pattern.DayOfWeekMask = ConvertRecurrenceFlagPhone2Outlook(calendar.RecurrenceFlag);

                        break;
                    }
                case "5":
                    {
                        // yearly
                        // [CAUTION] set to pattern.DayOfYear instead of pattern.DayOfMonth
                        pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearly;

                        try
                        {
                            // Scales the pattern's current Interval by RecurrenceEvery. The reader
                            // divides Interval by 12, so with 12 on entry and RecurrenceEvery 2
                            // the result is 24, which reads back as 2. If Outlook throws on the
                            // value, the exception is swallowed and logged, and 12 is set instead.
                            pattern.Interval = pattern.Interval * calendar.RecurrenceEvery;
                        }
                        catch
                        {
                            DebugPrint("[SYNC_HELPER] 예측할 수 없는 예외 일정이 발생함 = pattern.Interval이 1->12로 변경.", SYNC_TYPE.common);
                            pattern.Interval = 12;
                        }

                        try
                        {
                            // 윤년 이슈로 인해 예외상황 일경우 기본달력의 2월로 셋
                            // Error MessageBox="[SYNC_HELPER] java.lang.ArrayIndexOutOfBoundsException: Index out of range: -58";
                            pattern.MonthOfYear = calendar.StartTime.Month;
                            // The month and the day come from the item's start. The month is set
                            // first, so if the day then throws, the new month stays while the day
                            // keeps its earlier value. The error is only logged.
                            pattern.DayOfMonth = calendar.StartTime.Day;
                        }
                        catch
                        {
                            DebugPrint("[SYNC_HELPER] 2월 29일 반복일 경우에 생기는 문제 처리.", SYNC_TYPE.common);
                        }

                        break;
                    }
                case "6":
                    {
                        // day instance of week
                        // flag 128 == olSunday
                        // flag 256 == olMonday
                        pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearNth;

                        try
                        {
                            // The same interval scaling and fallback to 12 as in the yearly case.
                            pattern.Interval = pattern.Interval * calendar.RecurrenceEvery;
                        }
                        catch
                        {
                            DebugPrint("[SYNC_HELPER] 예측할 수 없는 예외 일정이 발생함 = pattern.Interval이 1->12로 변경.", SYNC_TYPE.common);
                            pattern.Interval = 12;
                        }

                        try
                        {
                            // The month comes from the start. A failure here is logged and leaves
                            // the month as it was, while Instance and DayOfWeekMask below are
                            // still set.
                            pattern.MonthOfYear = calendar.StartTime.Month;
                        }
                        catch
                        {
                            DebugPrint("[SYNC_HELPER] 2월 29일 반복일 경우에 생기는 문제 처리.", SYNC_TYPE.common);
                        }

                        // The instance and the weekdays are unpacked from the flag, as in case
                        // "4".
                        pattern.Instance = ConvertRecurrenceInstacePhone2Outlook(calendar.RecurrenceFlag);
                        pattern.DayOfWeekMask = ConvertRecurrenceFlagPhone2Outlook(calendar.RecurrenceFlag);

                        break;
                    }
                default:
                    // An unknown code leaves the pattern's type unchanged, but the start, end and
                    // duration below are still written.
                    break;
            }

            // expire
            if (calendar.StartTime < new DateTime(4501, 01, 01))
            {
                // DateTime.MinValue == 12:00 AM mean 12시 0분 
                DateTime _start = calendar.StartTime;
                // Only the date part of the start is used. A start on or after 4501-01-01 leaves
                // PatternStartDate as Outlook had it.
                pattern.PatternStartDate = new DateTime(_start.Year, _start.Month, _start.Day);
            }
            // "0" ends on a date, "1" after a number of occurrences and "2" never. Any other value
            // leaves the end rule as it was.
            switch (calendar.RecurrenceExpireType)
            {
                // An end date in year 4500 or later is pulled back to 4499 by GetOutlookMaxDate
                // before it is set.
                case "0":
                    {
                        // date
                        // year over than 4500 will cause unmanaged Exception
                        pattern.PatternEndDate = GetOutlookMaxDate(calendar.RecurrenceExpireDate);
                        break;
                    }
                // Only the count is written here; PatternEndDate is left alone.
                case "1":
                    {
                        // count
                        pattern.Occurrences = calendar.RecurrenceExpireValue;
                        // don't need to set PatternEndDate, Outlook calculate automaticaaly
                        break;
                    }
                case "2":
                    {
                        // no end.
                        pattern.NoEndDate = true;
                        break;
                    }
                default:
                    break;
            }

            // The all-day duration in minutes is one day plus one day for each whole day between
            // start and end. An end at 23:59 on the start day gives 1440, and an end at 00:00 two
            // days later gives 4320. The TimeSpan's Days value truncates, so leftover hours do not
            // count.
            if (calendar.IsAllDay)
            {
                // OL session이 Local Timezone 이슈로 인해
                // AllDay로 설정되어 있으면 StartTime -> EndTime 을 셋해도 한번씩 +1day 이 더해짐
                // end -> end timespan css rev.1811 로.. 
                // >> DST 적용했더니 TimeSpan하나면 되겠더라... 일단 DST 적용으로 땜. 
                pattern.Duration = (int)(calendar.EndTime - calendar.StartTime).Days * 1440 + 1440;
            }

            // Reached by every recurring item, whatever its code.
            return true;
        }

        /// <summary>
        /// Leaves dates before year 4500 unchanged and moves later ones to the same month and day
        /// in 4499. Only in that case is the time of day dropped: 4600-06-30 14:00 becomes
        /// 4499-06-30 00:00.
        /// </summary>
        public static DateTime GetOutlookMaxDate(DateTime _date)
        {
            if (_date.Year >= 4500)
            {
                return new DateTime(4499, _date.Month, _date.Day);
            }

            return _date;
        }

        /// <summary>
        /// Reads an Outlook recurrence pattern into the phone item's recurrence fields; it is the
        /// inverse of ConvertRecurrencePhone2Outlook. It first resets every recurrence field, then
        /// maps type, interval and flag, copies the start date and picks one of three end rules. A
        /// pattern type with no case keeps type "0" but still gets its start and end copied.
        /// Returns true on every path.
        /// </summary>
        public static bool ConvertRecurrenceOutlook2Phone(bool bIsRecurring, Microsoft.Office.Interop.Outlook.RecurrencePattern pattern, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CalendarItem calendar)
        {
            // The reset comes first so that values from an earlier pattern never leak into this
            // one.
            calendar.RecurrenceEvery = 0;
            calendar.RecurrenceEveryDate = DateTime.MinValue;
            calendar.RecurrenceExpireDate = DateTime.MinValue;
            calendar.RecurrenceExpireType = "0";
            calendar.RecurrenceExpireValue = 0;
            calendar.RecurrenceFlag = 0;
            calendar.RecurrenceStartDate = DateTime.MinValue;
            calendar.RecurrenceType = "0";

            // A pattern object alone is not enough: bIsRecurring must also be true, or the item is
            // stored as non-recurring.
            if (bIsRecurring == false || pattern == null)
            {
                calendar.RecurrenceType = "0";
            }
            else
            {
                switch (pattern.RecurrenceType)
                {
                    // Daily maps to phone type "1". RecurrenceEvery and the flag are set only when
                    // the mask is empty; otherwise RecurrenceEvery stays at the reset value 0.
                    case Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursDaily: // Notes <-> Outlook Weekdays 우선순위 다름. NBT2
                        calendar.RecurrenceType = "1";

                        if (pattern.DayOfWeekMask == 0)
                        {
                            // All Week
                            calendar.RecurrenceEvery = pattern.Interval;
                            calendar.RecurrenceFlag = 0;
                        }
                        break;
                    case Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthly:
                        // Monthly by day number copies only the interval. The day itself comes
                        // from the item's start on the way back.
                        calendar.RecurrenceType = "3";
                        calendar.RecurrenceEvery = pattern.Interval;
                        break;
                    case Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthNth:
                        calendar.RecurrenceType = "4";
                        calendar.RecurrenceEvery = pattern.Interval;
                        // Packs the instance and the weekdays into one flag. Instance 3 with
                        // Tuesday becomes 0x200 | 4, which is 0x204, and
                        // ConvertRecurrencePhone2Outlook unpacks it again.
                        int iInstance = ConvertRecurrenceInstaceOutlook2Phone(pattern.Instance);
                        int iDays = ConvertRecurrenceFlagOutlook2Phone(pattern.DayOfWeekMask);
                        calendar.RecurrenceFlag = (iInstance | iDays);
                        break;
                    case Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly:
                        // A weekly pattern with Interval 0 and some days set is read as the
                        // phone's "every weekday" form: type "1", every 1, flag 1. Which days are
                        // set is not checked, only that the mask is non-zero.
                        if (pattern.Interval == 0 && pattern.DayOfWeekMask != 0) // Interval을 0 으로 입력받았을 경우 
                        {//Weekday
                            calendar.RecurrenceType = "1";
                            calendar.RecurrenceEvery = 1;
                            calendar.RecurrenceFlag = 1;
                        }
                        else //Weeks
                        {
                            // Otherwise it is a plain weekly pattern: type "2", with the week
                            // interval and the day bits converted to the phone layout.
                            calendar.RecurrenceType = "2";
                            calendar.RecurrenceEvery = pattern.Interval;
                            calendar.RecurrenceFlag = ConvertRecurrenceFlagOutlook2Phone(pattern.DayOfWeekMask);
                        }

                        break;
                    case Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearly:
                        calendar.RecurrenceType = "5";
                        // Integer division by 12 undoes the scaling applied when writing. Interval
                        // 24 gives 2, and anything under 12 gives 0.
                        calendar.RecurrenceEvery = pattern.Interval / 12;
                        break;
                    case Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearNth:
                        calendar.RecurrenceType = "6";
                        calendar.RecurrenceEvery = pattern.Interval / 12;
                        // The same packing as the monthly nth case, here for yearly nth type "6".
                        int nResult = ConvertRecurrenceInstaceOutlook2Phone(pattern.Instance);
                        int ndayOfWeek = ConvertRecurrenceFlagOutlook2Phone(pattern.DayOfWeekMask);
                        calendar.RecurrenceFlag = nResult | ndayOfWeek;
                        break;
                }

                // start
                // when year is 4501, this cause unmanaged exception
                calendar.RecurrenceStartDate = pattern.PatternStartDate;

                // expire
                if (pattern.NoEndDate)
                {
                    // No end date takes precedence over the other two rules.
                    calendar.RecurrenceExpireType = "2";
                }
                else
                {
                    // A positive occurrence count takes precedence over the end date. Only a count
                    // of 0 or less copies PatternEndDate, with type "0".
                    if (pattern.Occurrences > 0)
                    {
                        calendar.RecurrenceExpireType = "1";
                        calendar.RecurrenceExpireValue = pattern.Occurrences;
                    }
                    else
                    {
                        calendar.RecurrenceExpireType = "0";
                        calendar.RecurrenceExpireDate = pattern.PatternEndDate;
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Same mapping as ConvertRecurrenceOutlook2Phone, but it reads a Redemption
        /// RDORecurrencePattern. Keep the two in step, since both feed the same phone fields and
        /// the same round trip through ConvertRecurrencePhone2Outlook. The reset, the type switch,
        /// the start date and the end rule behave exactly as in that method. DayOfWeekMask is
        /// passed on as an object, and ConvertRecurrenceFlagOutlook2Phone takes its raw-bit path
        /// whenever that object is not an OlDaysOfWeek.
        /// </summary>
        public static bool ConvertRecurrenceOutlook2PhoneUsingRC(bool bIsRecurring, Redemption.RDORecurrencePattern pattern, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CalendarItem calendar)
        {
            calendar.RecurrenceEvery = 0;
            calendar.RecurrenceEveryDate = DateTime.MinValue;
            calendar.RecurrenceExpireDate = DateTime.MinValue;
            calendar.RecurrenceExpireType = "0";
            calendar.RecurrenceExpireValue = 0;
            calendar.RecurrenceFlag = 0;
            calendar.RecurrenceStartDate = DateTime.MinValue;
            calendar.RecurrenceType = "0";

            if (bIsRecurring == false || pattern == null)
            {
                calendar.RecurrenceType = "0";
            }
            else
            {
                // Each rdo recurrence type matches one interop case of the other reader and
                // produces the same phone code.
                switch (pattern.RecurrenceType)
                {
                    case Redemption.rdoRecurrenceType.rdoRecursDaily: // Notes <-> Outlook Weekdays 우선순위 다름. NBT2
                        calendar.RecurrenceType = "1";

                        if (pattern.DayOfWeekMask == 0)
                        {
                            // All Week
                            calendar.RecurrenceEvery = pattern.Interval;
                            calendar.RecurrenceFlag = 0;
                        }
                        break;
                    case Redemption.rdoRecurrenceType.rdoRecursMonthly:
                        calendar.RecurrenceType = "3";
                        calendar.RecurrenceEvery = pattern.Interval;
                        break;
                    case Redemption.rdoRecurrenceType.rdoRecursMonthNth:
                        calendar.RecurrenceType = "4";
                        calendar.RecurrenceEvery = pattern.Interval;
                        int iInstance = ConvertRecurrenceInstaceOutlook2Phone(pattern.Instance);
                        int iDays = ConvertRecurrenceFlagOutlook2Phone(pattern.DayOfWeekMask);
                        calendar.RecurrenceFlag = (iInstance | iDays);
                        break;
                    case Redemption.rdoRecurrenceType.rdoRecursWeekly:
                        // Interval 0 with days set again becomes the phone's every-weekday form,
                        // so items read through either reader agree.
                        if (pattern.Interval == 0 && pattern.DayOfWeekMask != 0) // Interval을 0 으로 입력받았을 경우 
                        {//Weekday
                            calendar.RecurrenceType = "1";
                            calendar.RecurrenceEvery = 1;
                            calendar.RecurrenceFlag = 1;
                        }
                        else //Weeks
                        {
                            calendar.RecurrenceType = "2";
                            calendar.RecurrenceEvery = pattern.Interval;
                            calendar.RecurrenceFlag = ConvertRecurrenceFlagOutlook2Phone(pattern.DayOfWeekMask);
                        }

                        break;
                    case Redemption.rdoRecurrenceType.rdoRecursYearly:
                        calendar.RecurrenceType = "5";
                        // The same division by 12 as in the interop reader, so an Interval of 24
                        // reads as every 2 years.
                        calendar.RecurrenceEvery = pattern.Interval / 12;
                        break;
                    case Redemption.rdoRecurrenceType.rdoRecursYearNth:
                        calendar.RecurrenceType = "6";
                        calendar.RecurrenceEvery = pattern.Interval / 12;
                        int nResult = ConvertRecurrenceInstaceOutlook2Phone(pattern.Instance);
                        int ndayOfWeek = ConvertRecurrenceFlagOutlook2Phone(pattern.DayOfWeekMask);
                        calendar.RecurrenceFlag = nResult | ndayOfWeek;
                        break;
                }

                // start
                // when year is 4501, this cause unmanaged exception
                calendar.RecurrenceStartDate = pattern.PatternStartDate;

                // expire
                if (pattern.NoEndDate)
                {
                    calendar.RecurrenceExpireType = "2";
                }
                else
                {
                    // The occurrence count again takes precedence over the end date when it is
                    // positive.
                    if (pattern.Occurrences > 0)
                    {
                        calendar.RecurrenceExpireType = "1";
                        calendar.RecurrenceExpireValue = pattern.Occurrences;
                    }
                    else
                    {
                        calendar.RecurrenceExpireType = "0";
                        calendar.RecurrenceExpireDate = pattern.PatternEndDate;
                    }
                }
            }

            return true;
        }



        /// <summary>
        /// Converts an Outlook day-of-week mask into the phone's day bits: Sunday 1, Monday 2,
        /// Tuesday 4, Wednesday 8, Thursday 16, Friday 32, Saturday 64. The parameter is an object
        /// so that masks of different types can be passed. An OlDaysOfWeek value is tested against
        /// each named day; any other value is cast to int and its low seven bits are copied. Higher
        /// bits never reach the result, so instance bits cannot leak into the day part of a packed
        /// flag.
        /// </summary>
        private static int ConvertRecurrenceFlagOutlook2Phone(object enMask)
        {
            int iMasks = 0;

            if (enMask.GetType() == typeof(Microsoft.Office.Interop.Outlook.OlDaysOfWeek))
            {


                // Each named Outlook day that is set turns on the phone bit for that day.
                if (((int)enMask & (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday) == (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday)
                {
                    iMasks = iMasks | 1;
                }
                if (((int)enMask & (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday) == (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday)
                {
                    iMasks = iMasks | 2;
                }
                if (((int)enMask & (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday) == (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday)
                {
                    iMasks = iMasks | 4;
                }
                if (((int)enMask & (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday) == (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday)
                {
                    iMasks = iMasks | 8;
                }
                if (((int)enMask & (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday) == (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday)
                {
                    iMasks = iMasks | 16;
                }
                if (((int)enMask & (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday) == (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday)
                {
                    iMasks = iMasks | 32;
                }
                if (((int)enMask & (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday) == (int)Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday)
                {
                    iMasks = iMasks | 64;
                }

                // The enum path ends here, so an OlDaysOfWeek value never reaches the raw-bit
                // tests below.
                return iMasks;
            }

            // A mask of any other type is taken as raw bits. Each of 0x01 through 0x40 is copied
            // to the same position, so 0x22 stays 0x22 and 0x80 is dropped.
            if (((int)enMask & 0x0001) == 0x0001)
            {
                iMasks = iMasks | 1;
            }
            if (((int)enMask & 0x0002) == 0x0002)
            {
                iMasks = iMasks | 2;
            }
            if (((int)enMask & 0x0004) == 0x0004)
            {
                iMasks = iMasks | 4;
            }
            if (((int)enMask & 0x0008) == 0x0008)
            {
                iMasks = iMasks | 8;
            }
            if (((int)enMask & 0x0010) == 0x0010)
            {
                iMasks = iMasks | 16;
            }
            if (((int)enMask & 0x0020) == 0x0020)
            {
                iMasks = iMasks | 32;
            }
            if (((int)enMask & 0x0040) == 0x0040)
            {
                iMasks = iMasks | 64;
            }

            return iMasks;

        }
        /// <summary>
        /// Inverse of ConvertRecurrenceFlagOutlook2Phone: each of the low seven phone bits turns on
        /// one Outlook day, so 0x22 gives olMonday | olFriday. Bits above 0x40, such as the
        /// instance bits of a packed flag, are ignored. A flag with no day bits gives 0, which the
        /// weekly case treats as "leave the mask alone".
        /// </summary>
        private static Microsoft.Office.Interop.Outlook.OlDaysOfWeek ConvertRecurrenceFlagPhone2Outlook(int iMask)
        {

            Microsoft.Office.Interop.Outlook.OlDaysOfWeek enDays = 0;

            if ((iMask & 0x0001) == 1)
            {   // 0x0001
                enDays = enDays | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSunday;
            }
            if ((iMask & 0x0002) == 2)
            {   // 0x0002
                enDays = enDays | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olMonday;
            }
            if ((iMask & 0x0004) == 4)
            {   // 0x0004
                enDays = enDays | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olTuesday;
            }
            if ((iMask & 0x0008) == 8)
            {   // 0x0008
                enDays = enDays | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olWednesday;
            }
            if ((iMask & 0x0010) == 16)
            {   // 0x0010
                enDays = enDays | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olThursday;
            }
            if ((iMask & 0x0020) == 32)
            {   // 0x0020
                enDays = enDays | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olFriday;
            }
            if ((iMask & 0x0040) == 64)
            {   // 0x0040
                enDays = enDays | Microsoft.Office.Interop.Outlook.OlDaysOfWeek.olSaturday;
            }

            return enDays;
        }

        /// <summary>
        /// Turns Outlook's week instance into the phone's single instance bit: 1 gives 0x80, 2
        /// gives 0x100, and so on up to 5, which gives 0x800. Values outside 1 to 5, including 0
        /// and negatives, also give 0x80.
        /// </summary>
        private static int ConvertRecurrenceInstaceOutlook2Phone(int iInstance)
        {
            int iValue = 0x0080;

            if (iInstance > 1 && iInstance <= 5)
            {
                iValue <<= (iInstance - 1);
            }

            return iValue;
        }
        /// <summary>
        /// Reads the instance back from a packed flag. The bits are checked from the first-week bit
        /// upward, so the lowest set bit wins: 0x300 gives 2. A flag with none of the five bits
        /// gives 0.
        /// </summary>
        private static int ConvertRecurrenceInstacePhone2Outlook(int iFlag)
        {
            int iValue = 0;

            if ((iFlag & 0x0080) == 0x0080)
            {
                iValue = 1;
            }
            else if ((iFlag & 0x0100) == 0x0100)
            {
                iValue = 2;
            }
            else if ((iFlag & 0x0200) == 0x0200)
            {
                iValue = 3;
            }
            else if ((iFlag & 0x0400) == 0x0400)
            {
                iValue = 4;
            }
            else if ((iFlag & 0x0800) == 0x0800)
            {
                iValue = 5;
            }

            return iValue;
        }

        /// <summary>
        /// Makes an account string usable as a folder name by replacing "@", ";", ":", "\" and "*"
        /// with "_", so "a@b;c" becomes "a_b_c". Other characters, such as "/" and "?", pass
        /// through. A null account throws at the first Replace.
        /// </summary>
        public static string MakeAccountString2FolderName(string sAccount)
        {
            string sFolder = String.Empty;
            sFolder = sAccount.Replace("@", "_");
            sFolder = sFolder.Replace(";", "_");
            sFolder = sFolder.Replace(":", "_");
            sFolder = sFolder.Replace(@"\", "_");
            sFolder = sFolder.Replace("*", "_");

            return sFolder;
        }

        public static void DebugPrint(string msg, SYNC_TYPE type)
        {
            try
            {
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(true);
                // GetFrame returns null when the stack is shorter than three frames. The next line
                // then throws, and the catch below logs that error instead of the message.
                System.Diagnostics.StackFrame sf = st.GetFrame(2);

                // Line numbers and file names need debug symbols. Without them the line is 0 and
                // the file name is null, which GetFileName turns into "".
                int line = sf.GetFileLineNumber();
                string methodName = sf.GetMethod().Name.ToString();
                string file = SyncHelper.GetFileName(sf.GetFileName());
                string sMsg = String.Format("[SYNC_" + type + "] <{0} / {1} / {2}> ", file, methodName, line) + msg;

                Kies.Interface.Util.KiesLogger.Log(sMsg);
            }
            catch (Exception e)
            {
                // When building the prefix fails, the original message is not logged; only the
                // error text is.
                Kies.Interface.Util.KiesLogger.Log("DebugPrint error : " + e.ToString());
            }
        }

        /// <summary>
        /// Returns the text after the last backslash. A path with no backslash comes back whole
        /// because LastIndexOf gives -1, and null or empty input gives "". Forward slashes are not
        /// treated as separators.
        /// </summary>
        public static string GetFileName(string path)
        {
            try
            {
                if (path != null && path != "")
                    return path.Substring(path.LastIndexOf("\\") + 1);
                else
                    return "";
            }
            catch
            {
                return "";
            }
        }




        /// <summary>
        /// Turns a schema text of comma-separated "name type ..." entries into an array of names,
        /// with "ID" and "SUID" always in slots 0 and 1. Line breaks after commas are joined, tabs
        /// become spaces, ", " becomes ",", carriage returns are dropped and runs of spaces are
        /// shortened. Then each entry contributes its first word. Example: "name TEXT, age INT"
        /// gives ID, SUID, name, age. A null schema gives null, and a trailing comma adds an empty
        /// name at the end.
        /// </summary>
        public static string[] MakeSchemaArray(string schema)
        {
            if (schema == null)
            {
                return null;
            }

            string[] schemaFiles = null;
            char[] chrTmp = { ',' };

            // Joins an entry that continues on the next line after a comma, for the usual
            // line-break spellings with or without a space or tab before them.
            schema = schema.Replace(",\r\n", ",");
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");

            schema = schema.Replace("\t", " ");
            schema = schema.Replace(", ", ",");
            schema = schema.Replace("\r", "");
            schema = schema.TrimStart(' ');

            // Each pass replaces a longer run of spaces with a single space. Runs are only
            // shortened, not always reduced to one space, but that does not matter, because each
            // entry is trimmed and only its first word is kept.
            string temp = " ";
            for (int i = 0; i < 20; i++)
            {
                schema = schema.Replace(temp, " ");
                temp += " ";
            }

            // A trailing comma leaves an empty last piece, which becomes an empty name in the
            // result.
            string[] datas = schema.Split(chrTmp);

            // Two extra slots hold the fixed "ID" and "SUID" names ahead of the parsed ones.
            schemaFiles = new string[datas.Length + 2];
            int nNum = 0;

            schemaFiles.SetValue("ID", nNum++);
            schemaFiles.SetValue("SUID", nNum++);

            foreach (string data in datas)
            {
                // Only the first space-separated word of each trimmed entry is kept, so the type
                // and any modifiers after the name are dropped.
                string[] array = data.Trim().Split(' ');
                schemaFiles.SetValue(array[0], nNum++);
            }
            return schemaFiles;
        }

        /// <summary>
        /// Removes every whitespace character (spaces, tabs, line breaks) and nothing else. "010
        /// 1234 5678" becomes "01012345678", but hyphens and brackets stay. Null or empty input
        /// gives "".
        /// </summary>
        public static string NormalizePhoneNumber(string sTelNumber)
        {
            if (string.IsNullOrEmpty(sTelNumber))
                return string.Empty;

            string sResult = sTelNumber;

            sResult = System.Text.RegularExpressions.Regex.Replace(sResult, @"\s", "");

            return sResult;
        }


        /// <summary>
        /// With Chk true, keeps only digits, "+", "*" and "#", so "(02) 123-4567" becomes
        /// "021234567". With Chk false it behaves as the whitespace-only overload. Null or empty
        /// input gives "" in both modes.
        /// </summary>
        public static string NormalizePhoneNumber(string sTelNumber, bool Chk)
        {
            if (Chk)
            {
                if (string.IsNullOrEmpty(sTelNumber))
                    return string.Empty;

                string sResult = sTelNumber;

                sResult = System.Text.RegularExpressions.Regex.Replace(sResult, @"[^+*#\d]", "");

                return sResult;
            }
            else
            {
                return NormalizePhoneNumber(sTelNumber);
            }
        }

        /// <summary>
        /// Removes escape sequences written out as text (a backslash followed by r, n or t, or a
        /// lone backslash), then removes all whitespace. A value made of the characters "\", "n", "
        /// ", "x" becomes "x". Null and empty strings come back unchanged, and so does the input
        /// when any exception occurs.
        /// </summary>
        public static string SimpleString(string OrgStr)
        {
            try
            {
                if (OrgStr != null && OrgStr != "")
                {
                    // The alternatives are tried left to right, so "\n" is removed as a pair
                    // before the lone-backslash alternative could take only its first character.
                    string simpleStr = System.Text.RegularExpressions.Regex.Replace(OrgStr, @"\\r|\\n|\\t|\\", "");
                    simpleStr = System.Text.RegularExpressions.Regex.Replace(simpleStr, @"\s", "");
                    return simpleStr;
                }
                else
                    return OrgStr;
            }
            catch
            {
                return OrgStr;
            }
        }


        //'-' 추가
        public static string AddHypenNumber(string strNumber)
        {
            // Hyphens are added only when the install language is "ko-KR". The registry value is
            // cached in _sInstallLanguage only when it equals "ko-KR". Any other value leaves the
            // cache empty, so the registry is read again on the next call, and other languages get
            // the number back unchanged.
            if (_sInstallLanguage == string.Empty)
            {
                string szOverrideLang = Kies.Common.Util.RegistryManager.LanguageCulture;
                if (!string.IsNullOrEmpty(szOverrideLang))
                {
                    if (szOverrideLang == "ko-KR")
                        _sInstallLanguage = szOverrideLang;
                }
            }
            if (_sInstallLanguage == "ko-KR")
            {
                // Hands the number to SetHypenNumber, which strips and re-adds hyphens by digit
                // count.
                return SyncHelper.SetHypenNumber(strNumber);
            }
            else
            {
                return strNumber;
            }
        }
        /// <summary>
        /// Re-groups a number with hyphens according to its length, after removing any hyphens
        /// already present and not counting a leading "+". Lengths 7 to 11 each have a fixed
        /// layout, and a leading "+" is put back in front of the result. Other lengths come back
        /// without their hyphens, so "12-34" becomes "1234". An empty string gives "", and null
        /// throws at Length. Only "-" is removed first; spaces and other characters count toward
        /// the length.
        /// </summary>
        public static string SetHypenNumber(string strNumber)
        {

            if (strNumber.Length == 0)
                return "";

            string strOriginalVal = strNumber;

            if (strNumber.Contains("-"))
                strNumber = strNumber.Replace("-", "");

            // A string made only of hyphens is returned exactly as it came in.
            if (string.IsNullOrEmpty(strNumber))
                return strOriginalVal;



            int Search_Index = 0;
            int strlength = strNumber.Length;
            string RValue = "";

            // A leading "+" moves the start of the digits to index 1 and is left out of the length
            // used by the switch.
            if (strNumber.Substring(Search_Index, 1) == "+")
            {
                Search_Index = 1;
                strlength--;
            }

            switch (strlength)
            {
                // Seven characters split 3-4: "1234567" becomes "123-4567", and "+1234567" becomes
                // "+123-4567".
                case 7: //XYY-YYYY or ****?YYYY
                    if (Search_Index != 0)
                        RValue = string.Format("+{0}-{1}", strNumber.Substring(Search_Index, 3), strNumber.Substring(Search_Index + 3, 4));
                    else
                        RValue = string.Format("{0}-{1}", strNumber.Substring(Search_Index, 3), strNumber.Substring(Search_Index + 3, 4));
                    break;
                // Eight characters split 4-4: "12345678" becomes "1234-5678".
                case 8: //XXXX-YYYY or ****?YYYY
                    if (Search_Index != 0)
                        RValue = string.Format("+{0}-{1}", strNumber.Substring(Search_Index, 4), strNumber.Substring(Search_Index + 4, 4));
                    else
                        RValue = string.Format("{0}-{1}", strNumber.Substring(Search_Index, 4), strNumber.Substring(Search_Index + 4, 4));
                    break;
                // Nine characters split 2-3-4: "021234567" becomes "02-123-4567".
                case 9: //XX-YYY-ZZZZ
                    if (Search_Index != 0)
                        RValue = string.Format("+{0}-{1}-{2}", strNumber.Substring(Search_Index, 2), strNumber.Substring(Search_Index + 2, 3), strNumber.Substring(Search_Index + 5, 4));
                    else
                        RValue = string.Format("{0}-{1}-{2}", strNumber.Substring(Search_Index, 2), strNumber.Substring(Search_Index + 2, 3), strNumber.Substring(Search_Index + 5, 4));
                    break;
                // Ten characters depend on the prefix. "01" gives 3-3-4 ("0101234567" becomes
                // "010-123-4567"), "02" gives 2-4-4 ("0212345678" becomes "02-1234-5678"), and any
                // other start gives 3-3-4 ("0311234567" becomes "031-123-4567").
                case 10://XXX-YYY-ZZZZ or XX-YYYY-ZZZZ or *XY-YYY-ZZZZ or *XYY-YYY-ZZZZ or 01?-YYYY-ZZZZ or 0**-YYYY-ZZZZ or 050?-YYYY-ZZZZ
                    if (strNumber.Substring(Search_Index, 2) == "01")
                    {
                        if (Search_Index != 0)
                            RValue = string.Format("+{0}-{1}-{2}", strNumber.Substring(Search_Index, 3), strNumber.Substring(Search_Index + 3, 3), strNumber.Substring(Search_Index + 6, 4));
                        else
                            RValue = string.Format("{0}-{1}-{2}", strNumber.Substring(Search_Index, 3), strNumber.Substring(Search_Index + 3, 3), strNumber.Substring(Search_Index + 6, 4));
                    }
                    else
                    {
                        if (Search_Index != 0)
                        {
                            if (strNumber.Substring(Search_Index, 1) == "0" && strNumber.Substring(Search_Index + 1, 1) == "2") // XX-YYYY-ZZZZ
                                RValue = string.Format("+{0}-{1}-{2}", strNumber.Substring(Search_Index, 2), strNumber.Substring(Search_Index + 2, 4), strNumber.Substring(Search_Index + 6, 4));
                            else
                                RValue = string.Format("+{0}-{1}-{2}", strNumber.Substring(Search_Index, 3), strNumber.Substring(Search_Index + 3, 3), strNumber.Substring(Search_Index + 6, 4));
                        }
                        else
                        {
                            if (strNumber.Substring(Search_Index, 1) == "0" && strNumber.Substring(Search_Index + 1, 1) == "2") // XX-YYYY-ZZZZ
                                RValue = string.Format("{0}-{1}-{2}", strNumber.Substring(Search_Index, 2), strNumber.Substring(Search_Index + 2, 4), strNumber.Substring(Search_Index + 6, 4));
                            else
                                RValue = string.Format("{0}-{1}-{2}", strNumber.Substring(Search_Index, 3), strNumber.Substring(Search_Index + 3, 3), strNumber.Substring(Search_Index + 6, 4));
                        }
                    }
                    break;
                // Eleven characters split 3-4-4: "01012345678" becomes "010-1234-5678".
                case 11: //XXX-YYYY-ZZZZ
                    if (Search_Index != 0)
                        RValue = string.Format("+{0}-{1}-{2}", strNumber.Substring(Search_Index, 3), strNumber.Substring(Search_Index + 3, 4), strNumber.Substring(Search_Index + 7, 4));
                    else
                        RValue = string.Format("{0}-{1}-{2}", strNumber.Substring(Search_Index, 3), strNumber.Substring(Search_Index + 3, 4), strNumber.Substring(Search_Index + 7, 4));
                    break;
                // Any other length, such as twelve digits after "+", keeps the hyphen-free text,
                // including its "+".
                default:
                    RValue = strNumber;
                    break;
            }

            return RValue;
        }

        /// <summary>
        /// Reads the replica id, stored as the 16 raw bytes of a Guid in ReplicaFileName under
        /// folderUri. A missing file, or a file of any other length, returns false with Guid.Empty,
        /// so callers can tell "no id yet" from a stored one. Errors while reading are not caught.
        /// </summary>
        public static bool TryGetReplicaId(string folderUri, out Guid replicaId)
        {
            //리턴 값에 의미를 주는 데는 이유가 있다.
            string fileName = Path.Combine(folderUri, ReplicaFileName);

            if (!File.Exists(fileName))
            {
                replicaId = Guid.Empty;
                return false;
            }
            byte[] data = File.ReadAllBytes(fileName);
            if (data.Length != 16)
            {
                replicaId = Guid.Empty;
                return false;
            }
            // The byte order matches Guid.ToByteArray, which SetReplicaId writes, so a written id
            // reads back unchanged.
            replicaId = new Guid(data);
            return true;
        }

        /// <summary>
        /// Stores the replica id that TryGetReplicaId reads. The folder is created if needed, the
        /// file is replaced through FileMode.Create, and the 16 bytes of Guid.ToByteArray are
        /// written. A later call overwrites the earlier id.
        /// </summary>
        public static void SetReplicaId(string folderUri, Guid replicaId)
        {
            Directory.CreateDirectory(folderUri);
            FileStream fs = new FileStream(Path.Combine(folderUri, ReplicaFileName), FileMode.Create);
            byte[] data = replicaId.ToByteArray();
            fs.Write(data, 0, data.Length);
            fs.Close();
        }

        /// <summary>
        /// Both replica methods build the file path from this name, so ids written under another
        /// name are not found.
        /// </summary>
        public const string ReplicaFileName = "Replica.Sync";

        /// <summary>
        /// Merges source values only into fields where the target is blank. The two dictionaries
        /// are walked side by side in enumeration order, so entries are paired by position, not by
        /// key, and both must list the same fields in the same order. A pair whose trimmed values
        /// differ and whose source value is not empty is added to the result if the target is
        /// empty. It is a conflict if the target is not empty, and the whole call then returns
        /// null.
        /// </summary>
        public static Dictionary<string, string> GetMergeItemSource2Target(Dictionary<string, string> dataSource, Dictionary<string, string> dataTarget)
        {
            Dictionary<string, string> dicReturnVal = new Dictionary<string, string>();

            Dictionary<string, string>.Enumerator scrEnum = dataSource.GetEnumerator();
            Dictionary<string, string>.Enumerator destEnum = dataTarget.GetEnumerator();

            while (scrEnum.MoveNext())
            {
                destEnum.MoveNext();

                string sData = destEnum.Current.Value.Trim();
                string sDataSource = scrEnum.Current.Value.Trim();
                // Example: source {A:"x", B:"y"} with target {A:"", B:"y"} gives {A:"x"}, while
                // target {A:"z", B:"y"} gives null. Pairs with an empty source value are skipped,
                // whatever the target holds.
                if (sData != sDataSource && !string.IsNullOrEmpty(sDataSource))
                {
                    if (string.IsNullOrEmpty(sData))
                    {
                        // The source value is stored untrimmed, even though the comparison used
                        // trimmed values.
                        dicReturnVal.Add(scrEnum.Current.Key, scrEnum.Current.Value);
                    }
                    else
                    {
                        // One conflicting field discards everything gathered so far; the caller
                        // gets null, not a partial result.
                        return null;
                    }
                }
            }

            return dicReturnVal;
        }

        /// <summary>
        /// Decides whether an item touches the sync range: it first picks a start and an end for
        /// the item, then calls the four-date overload. A task with no end (MinValue or 4501-01-01)
        /// is placed at the range start, and a task with no start takes its end. A non-recurring
        /// event uses EndTime. A recurring event ends at the date GetRecurrenceEndDate computes for
        /// a count, at 4501-01-01 for no end, and at RecurrenceExpireDate otherwise.
        /// </summary>
        public static bool IsScheduleIncludeRange(DateTime dtSyncRangeStart, DateTime dtSyncRangeEnd, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CalendarItem calItem)
        {
            DateTime dtCalStart = calItem.StartTime;
            DateTime dtCalEnd = DateTime.MinValue;

            if (calItem.CalendarType == CalendarEnumType.Task)
            {
                if (calItem.EndTime == DateTime.MinValue || calItem.EndTime == new DateTime(4501, 1, 1))
                {
                    // An end equal to the range start always passes the overlap test's end-inside
                    // check, provided the range end is not before its start. Tasks with no end are
                    // therefore always treated as in range.
                    dtCalEnd = dtSyncRangeStart;
                }
                else
                {
                    dtCalEnd = calItem.EndTime;
                }
                if (dtCalStart == DateTime.MinValue || dtCalStart == new DateTime(4501, 1, 1))
                {
                    // A task with neither start nor end ends up with both at the range start.
                    dtCalStart = dtCalEnd;
                }
            }
            else
            {
                if (String.IsNullOrEmpty(calItem.RecurrenceType) || calItem.RecurrenceType == "0")
                {
                    dtCalEnd = calItem.EndTime;
                }
                else
                {
                    if (calItem.RecurrenceExpireType == "1")
                    {
                        // Only the count-based end needs Outlook: GetRecurrenceEndDate turns the
                        // occurrence count into a date.
                        dtCalEnd = GetRecurrenceEndDate(calItem);
                    }
                    else if (calItem.RecurrenceExpireType == "2")
                    {
                        // A recurrence with no end is treated as running to 4501-01-01, so it
                        // overlaps every range that ends on or after its start.
                        dtCalEnd = new DateTime(4501, 1, 1);
                    }
                    else
                    {
                        // Expire type "0", and any unlisted type, uses the stored expiry date.
                        dtCalEnd = calItem.RecurrenceExpireDate;
                    }
                }
            }

            return IsScheduleIncludeRange(dtSyncRangeStart, dtSyncRangeEnd, dtCalStart, dtCalEnd);

        }

        /// <summary>
        /// Lets Outlook work out when a count-limited recurrence ends. On the first call the
        /// Outlook helper and the default calendar folder are created and cached in the static
        /// fields. Each call then adds a new appointment item to that folder, gives it the item's
        /// start and end, writes the recurrence through the shared pattern writer, sets the
        /// occurrence count and reads PatternEndDate back. It needs a working Outlook session.
        /// </summary>
        public static DateTime GetRecurrenceEndDate(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CalendarItem calItem)
        {
            if (!_IsOutlook_HelperSet)
            {
                outlook_helper = new Kies.Plugin.SyncProviderLib.OutlookProvider_Helper();
                folder = outlook_helper.GetNS().GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderCalendar);
                _IsOutlook_HelperSet = true;
            }

            // A new appointment is created on every call; nothing in this method saves or deletes
            // it.
            Microsoft.Office.Interop.Outlook.AppointmentItem appointment = (Microsoft.Office.Interop.Outlook.AppointmentItem)folder.Items.Add(Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem);
            appointment.Start = calItem.StartTime;
            appointment.End = calItem.EndTime;

            Microsoft.Office.Interop.Outlook.RecurrencePattern pattern = ((Microsoft.Office.Interop.Outlook._AppointmentItem)appointment).GetRecurrencePattern();
            ConvertRecurrencePhone2Outlook(calItem, pattern);
            // The count is set again after the writer has run, so it applies even if the item's
            // RecurrenceExpireType is not "1". PatternEndDate is read afterwards, so it reflects
            // this count.
            pattern.Occurrences = calItem.RecurrenceExpireValue;

            return pattern.PatternEndDate;
        }

        /// <summary>
        /// Overlap test with inclusive bounds: true when the item starts inside the range, ends
        /// inside it, or starts before and ends after it. For a range of 1 to 31 January, 20
        /// December to 5 January passes by its end, 1 December to 10 February passes by spanning,
        /// and 2 to 5 February fails.
        /// </summary>
        public static bool IsScheduleIncludeRange(DateTime dtSyncRangeStart, DateTime dtSyncRangeEnd, DateTime dtCalStart, DateTime dtCalEnd)
        {
            if ((dtCalStart >= dtSyncRangeStart && dtCalStart <= dtSyncRangeEnd) ||
                  (dtCalEnd >= dtSyncRangeStart && dtCalEnd <= dtSyncRangeEnd) ||
                  (dtCalStart < dtSyncRangeStart && dtCalEnd > dtSyncRangeEnd))
                return true;

            else return false;
        }


        /// <summary>
        /// Lists the fields whose values changed, returning each changed key with its new value.
        /// The dictionaries are walked side by side in enumeration order and paired by position,
        /// not by key, so both must list their fields in the same order. Values are compared after
        /// removing every space: "Jo hn" against "John" counts as no change, while "John" against
        /// "Mary" records FirstName with "John". Null values are read as "".
        /// </summary>
        public static Dictionary<string, string> GetDataDiff(Dictionary<string, string> oldData, Dictionary<string, string> newData)
        {
            Dictionary<string, string> dicReturnVal = new Dictionary<string, string>();

            Dictionary<string, string>.Enumerator oldEnum = oldData.GetEnumerator();
            Dictionary<string, string>.Enumerator newEnum = newData.GetEnumerator();

            while (newEnum.MoveNext())
            {
                oldEnum.MoveNext();

                string sTopic = string.IsNullOrEmpty(newEnum.Current.Key) ? string.Empty : newEnum.Current.Key;    //Key(ex.FirstName)
                string sData = string.IsNullOrEmpty(newEnum.Current.Value) ? string.Empty : newEnum.Current.Value;     // >> Kies의 Value(ex.John)
                string sDataOld = string.IsNullOrEmpty(oldEnum.Current.Value) ? string.Empty : oldEnum.Current.Value;	//  Kies의 Value	(ex.Mary)

                //[PIMMDF-1409] An error was occured because of substituted contact.
                //[PIM_132SECOND_AEGA] Fixed a bug in the contact that is different the original data and compared data after sync. 
                if (sData.Replace(" ", "") != sDataOld.Replace(" ", ""))
                {
                    if (String.IsNullOrEmpty(sData) && String.IsNullOrEmpty(sDataOld))
                        continue;

                    // The new value is stored with its spaces intact; spaces are ignored only when
                    // comparing.
                    dicReturnVal.Add(sTopic, sData);
                }
            }

            return dicReturnVal;
        }

        /// <summary>
        /// Maps null to "" and returns any other string, including "", unchanged.
        /// </summary>
        public static string CheckNullString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return "";

            return value;
        }


        /// <summary>
        /// Removes the characters that Path.GetInvalidFileNameChars reports as invalid in file
        /// names. For each such character that is present, the inner loop runs Length − 1 times and
        /// removes the first remaining occurrence on each pass; passes after the last occurrence
        /// change nothing. So "a?b" becomes "ab". Null or empty input gives "".
        /// </summary>
        public static string CheckillegalCharacter(string strSource)
        {
            if (string.IsNullOrEmpty(strSource))
                return string.Empty;

            char[] allchars = Path.GetInvalidFileNameChars();
            foreach (char achar in allchars)
            {
                if (strSource.IndexOf(achar) > -1)
                {
                    int nLength = strSource.Length;
                    // The loop count comes from the length before this character's removals, so
                    // the string keeps shrinking while the count stays fixed.
                    for (int i = nLength - 1; i > 0; i--)
                    {
                        int pos = strSource.IndexOf(achar);
                        if (pos > -1)
                            strSource = strSource.Remove(pos, 1);
                    }
                }
            }

            return strSource;
        }

        /// <summary>
        /// True when the text holds only ASCII letters, digits, "@" and ".". The "*" quantifier
        /// makes an empty string valid too. Regex.IsMatch throws on null.
        /// </summary>
        public static bool IsVaildStr(string strText)
        {
            string strPattern = "^[a-zA-Z0-9@.]*$";
            return System.Text.RegularExpressions.Regex.IsMatch(strText, strPattern);
        }

        /// <summary>
        /// Splits a comma-separated category text into lstCategory. The list is created if null and
        /// cleared otherwise, so it never keeps entries from an earlier call. Empty pieces are
        /// skipped and leading spaces trimmed, so "Work, Home,,x" gives Work, Home and x. A piece
        /// made only of spaces becomes an empty entry. Returns false for null or empty input,
        /// leaving the list empty, and true otherwise.
        /// </summary>
        public static bool GetCategoryArray(string sCategories, ref List<string> lstCategory)
        {
            string _temp = sCategories;

            if (lstCategory == null)
            {
                lstCategory = new List<string>();
            }
            else
            {
                lstCategory.Clear();
            }

            // The list is already reset at this point, so even the false result leaves the caller
            // an empty list rather than stale entries.
            if (string.IsNullOrEmpty(sCategories))
                return false;

            char[] ch_temp = { ',' };
            string[] _str = _temp.Split(ch_temp);

            for (int i = 0; i < _str.Length; i++)
            {
                if (!string.IsNullOrEmpty(_str[i]))
                    lstCategory.Add(_str[i].TrimStart(' '));
            }

            return true;
        }



        /// <summary>
        /// Builds a display name by joining the last and first names with no separator; null parts
        /// count as empty. With the "DOMESTIC" GUI template, the last name comes first if either
        /// name starts with a character that GetHangulCategory accepts, and the first name comes
        /// first otherwise. Every other template puts the last name first. Example with "DOMESTIC":
        /// last "L" and first "F" give "FL", while a last name starting with a Hangul syllable puts
        /// the last name first. _pbProfile must not be null.
        /// </summary>
        public static string MakeMataDataName(string lastName, string firstName, Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook.PhonebookProfile _pbProfile)
        {
            if (lastName == null)
                lastName = String.Empty;
            if (firstName == null)
                firstName = String.Empty;

            //Kies에서 제공하는 GUI 템플릿이 있을 때 사용하셔야 합니다.
            string szGuiTemplate = _pbProfile.GuiTemplate;

            switch (szGuiTemplate)
            {
                case "DOMESTIC":
                    {
                        if (GetHangulCategory(firstName) || GetHangulCategory(lastName))
                        {
                            return (lastName + firstName);
                        }

                        return firstName + lastName;
                    }

                default:
                    {
                        return (lastName + firstName);
                    }
            }
        }

        /// <summary>
        /// Looks only at the first character. It returns true for Hangul syllables 0xAC00–0xD7AF,
        /// compatibility jamo 0x3131–0x318E, the span 0x3040–0x9FAF, which covers kana and the main
        /// CJK ideograph block, and 0x31F0–0x31FF. Null or empty input gives false. Despite the
        /// parameter name, any string can be passed: MakeMataDataName passes both the first and the
        /// last name.
        /// </summary>
        public static bool GetHangulCategory(string firstName)
        {
            char ch;
            if (string.IsNullOrEmpty(firstName))
                return false;

            ch = firstName[0];

            if (ch >= 0xAC00 && ch <= 0xD7AF
                || ch >= 0x3131 && ch <= 0x318E)    // Korean
                return true;
            if (ch >= 0x4E00 && ch <= 0x30FF)    // Chinese
                return true;
            if (ch >= 0x3040 && ch <= 0x9FAF
                || ch >= 0x31F0 && ch <= 0x31FF)    // Japanese
                return true;

            return false;
        }

        //2009.8.26 Phonebook Messnger Key Value값 넣어줘야 합니다.
        public static List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData> getMessengerListFromString(string Messengers)
        {
            List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData> list = new List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData>();

            if (string.IsNullOrEmpty(Messengers))
                return list;

            string[] messngerData;
            string[] separators = { ",", ":" };
            messngerData = Messengers.Split(separators, StringSplitOptions.RemoveEmptyEntries);

            if (messngerData.Length < 2)
            {
                Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData nd = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData();
                nd.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_OTHER;
                nd.TypeString = "custom(Other)";
                nd.Value = Messengers;
                list.Add(nd);
            }
            else
            {
                // Steps through two pieces at a time; the i + 1 bound stops before an unpaired
                // last piece.
                for (int i = 0; i + 1 < messngerData.Length; )
                {
                    Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData nd = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData();
                    // Type pieces are matched by GetMessengerType; TypeString is not set in this
                    // branch.
                    nd.Type = GetMessengerType(messngerData[i]);
                    nd.Value = messngerData[i + 1];

                    list.Add(nd);
                    i = i + 2; // i = Messenger Type, i +1 = Messenger ID 가 한쌍이므로 i + 2 
                }
            }

            return list;
        }

        /// <summary>
        /// Matches the text exactly and case-sensitively against the ToString names of eight IM_
        /// enum members. Only the full "IM_..." spelling matches; a lowercase or shortened name
        /// becomes IM_CUSTOM. Null or empty input gives IM_OTHER.
        /// </summary>
        public static Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE GetMessengerType(string messengerType)
        {
            if (string.IsNullOrEmpty(messengerType))
                return Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_OTHER;

            if (messengerType.Equals(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_YAHOO.ToString()))
            {
                return Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_YAHOO;
            }
            else if (messengerType.Equals(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_MSN.ToString()))
            {
                return Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_MSN;
            }
            else if (messengerType.Equals(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_SKYPE.ToString()))
            {
                return Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_SKYPE;
            }
            else if (messengerType.Equals(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_GTALK.ToString()))
            {
                return Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_GTALK;
            }
            else if (messengerType.Equals(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_ICHAT.ToString()))
            {
                return Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_ICHAT;
            }
            else if (messengerType.Equals(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_AIM.ToString()))
            {
                return Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_AIM;
            }
            else if (messengerType.Equals(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_JABBER.ToString()))
            {
                return Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_JABBER;
            }
            else if (messengerType.Equals(Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_QQ.ToString()))
            {
                return Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_QQ;
            }
            else
            {
                return Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.IM_CUSTOM;
            }
        }


        /// <summary>
        /// 스트링을 구분자를 이용해 스트링 어레이에서 다시 Grouplist 로 변경해주는 함수
        /// </summary>
        /// <param name="CurrValue">현재 받아오는 옵션 데이터. ex) 가족,친구,회사, </param>
        /// <param name="separators">옵션 데이터를 구분해주는 구분자. ex) ','</param>
        /// <returns></returns>
        /// 
        public static List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhoneBookGroupItem> MakeListFromString(string CurrValue, string[] separators)
        {
            // Creates one group item for each piece of CurrValue split on any of the separators.
            // Empty pieces are dropped, but the others are not trimmed: "A,B,," with "," gives A
            // and B, and "A, B" gives "A" and " B". A null CurrValue throws.
            string[] _tempSort;
            {
                // 그룹스트링에 대한 데이터 파싱하기 스트링  --> List
                string[] tempSort = separators;
                _tempSort = CurrValue.Split(tempSort, StringSplitOptions.RemoveEmptyEntries);
            }

            List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhoneBookGroupItem> lstGroup = new List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhoneBookGroupItem>();
            foreach (string strGroup in _tempSort)
            {
                Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhoneBookGroupItem GroupItem = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhoneBookGroupItem();

                GroupItem.GroupName = strGroup;

                lstGroup.Add(GroupItem);
            }

            return lstGroup;
        }

        /// <summary>
        /// Creates one group item for each string, keeping order, empty strings and duplicates. A
        /// null list throws.
        /// </summary>
        public static List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhoneBookGroupItem> MakeListFromString(List<string> CurrValue)
        {
            //if Categories has data, moew each to group item
            List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhoneBookGroupItem> list = new List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhoneBookGroupItem>();
            foreach (string category in CurrValue)
            {
                Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhoneBookGroupItem cItem = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhoneBookGroupItem();
                cItem.GroupName = category;
                list.Add(cItem);
            }

            return list;
        }

        /// <summary>
        /// Applies a key-to-value change set, such as the output of GetDataDiff, to updatedData in
        /// place. Name and text fields are assigned directly. Phone numbers reuse or append an
        /// entry of the matching type. E-mails and web pages fill the next empty slot, and address
        /// parts go to the home, office or other address. Dates are parsed, and groups and
        /// messengers replace the whole list. Keys that match no name are ignored.
        /// </summary>
        public static void GetPhonebookItemFromDiffDic(Dictionary<string, string> srcDic, Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem updatedData)
        {
            int emailIdx = 0;
            int webPageIdx = 0;
            foreach (KeyValuePair<string, string> item in srcDic)
            {
                #region Name(first, last, middle, suffix...)
                //Name(first, last, middle, suffix...)
                {
                    // Plain fields take the value as given; an empty string overwrites the old
                    // value.
                    if (item.Key == "FirstName")
                    {
                        updatedData.FirstName = item.Value;
                    }
                    else if (item.Key == "LastName")
                    {
                        updatedData.LastName = item.Value;
                    }
                    else if (item.Key == "MiddleName")
                    {
                        updatedData.MiddleName = item.Value;
                    }
                    else if (item.Key == "Suffix")
                    {
                        updatedData.SuffixName = item.Value;
                    }
                    else if (item.Key == "Title")
                    {
                        updatedData.TitleName = item.Value;
                    }
                    else if (item.Key == "NickName")
                    {
                        updatedData.NickName = item.Value;
                    }
                    else if (item.Key == "JobTitle")
                    {
                        updatedData.JobTitle = item.Value;
                    }
                    else if (item.Key == "Department")
                    {
                        updatedData.Department = item.Value;
                    }
                    else if (item.Key == "CompanyName")
                    {
                        updatedData.CompanyName = item.Value;
                    }
                    else if (item.Key == "Memo")
                    {
                        updatedData.Memo = item.Value;
                    }
                    else if (item.Key == "ManagerName")
                    {
                        updatedData.Manager = item.Value;
                    }
                    else if (item.Key == "GovernmentIDNumber")
                    {
                        updatedData.GovermentID = item.Value;
                    }
                    else if (item.Key == "CustomerID")
                    {
                        updatedData.CustomerID = item.Value;
                    }
                    else if (item.Key == "OfficeLocation")
                    {
                        updatedData.OfficeLocation = item.Value;
                    }
                    else if (item.Key == "Hobby")
                    {
                        updatedData.Hobby = item.Value;
                    }
                    else if (item.Key == "Spouse")
                    {
                        updatedData.Spouse = item.Value;
                    }
                }
                #endregion
                #region Messenger
                //Messenger
                {
                    if (item.Key == "IMAddress")
                    {
                        // An empty IMAddress leaves the messenger list as it was. Otherwise spaces
                        // are removed and the whole list is replaced by the parsed entries, so
                        // messengers not named in the value are lost.
                        if (!String.IsNullOrEmpty(item.Value))
                        {
                            //처음 템플릿을 만들때 split에 대한 고려를 하지 않은모습으로 보입니다.
                            //그렇기에 향후 콤마를 :를 조합했을때, skype ID를 yahoomessenger에 skype ID : 와 :를 고려하지 않은 모습이 보입니다. 
                            // PDM 자료로는 skype id가 아이폰, 제일 뷰디폰에서 확인하였습니다.
                            //2009.9.4 수정합니다.
                            List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData> messengers = getMessengerListFromString(item.Value.Replace(" ", ""));
                            updatedData.Messenger = messengers;
                        }
                    }
                }
                #endregion
                #region TelNumbers
                //TelNumbers
                {

                    if (item.Key == "MobileTelephoneNumber")
                    {
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tempMobile = null;

                        // The loop does not stop at the first match, so when several mobile
                        // numbers exist the last one is updated. When there is none, a new entry
                        // is appended.
                        for (int i = 0; i < updatedData.TelNum.Count; i++)
                        {
                            if (updatedData.TelNum[i].Type == Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_MOBILE)
                            {
                                tempMobile = updatedData.TelNum[i];
                            }
                        }
                        if (tempMobile == null)
                        {
                            tempMobile = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers();
                            updatedData.TelNum.Add(tempMobile);
                        }

                        // Setting the type matters only for a newly appended entry; an existing
                        // match already has it.
                        tempMobile.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_MOBILE;
                        tempMobile.Value = item.Value;
                    }
                    else if (item.Key == "HomeTelephoneNumber")
                    {
                        // Home numbers follow the same reuse-or-append rule as mobile numbers.
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tempMobile = null;

                        for (int i = 0; i < updatedData.TelNum.Count; i++)
                        {
                            if (updatedData.TelNum[i].Type == Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_HOME)
                            {
                                tempMobile = updatedData.TelNum[i];
                            }
                        }
                        if (tempMobile == null)
                        {
                            tempMobile = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers();
                            updatedData.TelNum.Add(tempMobile);
                        }

                        tempMobile.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_HOME;
                        tempMobile.Value = item.Value;
                    }
                    else if (item.Key == "Home2TelephoneNumber")
                    {
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tempMobile = null;

                        for (int i = 0; i < updatedData.TelNum.Count; i++)
                        {
                            if (updatedData.TelNum[i].Type == Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_HOME2)
                            {
                                tempMobile = updatedData.TelNum[i];
                            }
                        }
                        if (tempMobile == null)
                        {
                            tempMobile = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers();
                            updatedData.TelNum.Add(tempMobile);
                        }

                        tempMobile.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_HOME2;
                        tempMobile.Value = item.Value;
                    }
                    else if (item.Key == "BusinessTelephoneNumber")
                    {
                        // BusinessTelephoneNumber is stored as TEL_OFFICE, with the same
                        // reuse-or-append rule.
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tempMobile = null;

                        for (int i = 0; i < updatedData.TelNum.Count; i++)
                        {
                            if (updatedData.TelNum[i].Type == Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OFFICE)
                            {
                                tempMobile = updatedData.TelNum[i];
                            }
                        }
                        if (tempMobile == null)
                        {
                            tempMobile = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers();
                            updatedData.TelNum.Add(tempMobile);
                        }

                        tempMobile.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OFFICE;
                        tempMobile.Value = item.Value;
                    }
                    else if (item.Key == "Business2TelephoneNumber")
                    {
                        // Business2TelephoneNumber goes to TEL_OFFICE2 rather than a second
                        // TEL_OFFICE entry.
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tempMobile = null;

                        for (int i = 0; i < updatedData.TelNum.Count; i++)
                        {
                            if (updatedData.TelNum[i].Type == Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OFFICE2)
                            {
                                tempMobile = updatedData.TelNum[i];
                            }
                        }
                        if (tempMobile == null)
                        {
                            tempMobile = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers();
                            updatedData.TelNum.Add(tempMobile);
                        }

                        tempMobile.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OFFICE2;
                        tempMobile.Value = item.Value;
                    }
                    else if (item.Key == "HomeFaxNumber")
                    {
                        // Fax, car, ISDN, radio and other numbers below each use the same
                        // reuse-or-append rule, each with its own type.
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tempMobile = null;

                        for (int i = 0; i < updatedData.TelNum.Count; i++)
                        {
                            if (updatedData.TelNum[i].Type == Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_HOME)
                            {
                                tempMobile = updatedData.TelNum[i];
                            }
                        }
                        if (tempMobile == null)
                        {
                            tempMobile = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers();
                            updatedData.TelNum.Add(tempMobile);
                        }

                        tempMobile.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_HOME;
                        tempMobile.Value = item.Value;
                    }
                    else if (item.Key == "BusinessFaxNumber")
                    {
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tempMobile = null;

                        for (int i = 0; i < updatedData.TelNum.Count; i++)
                        {
                            if (updatedData.TelNum[i].Type == Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_OFFICE)
                            {
                                tempMobile = updatedData.TelNum[i];
                            }
                        }
                        if (tempMobile == null)
                        {
                            tempMobile = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers();
                            updatedData.TelNum.Add(tempMobile);
                        }

                        tempMobile.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_OFFICE;
                        tempMobile.Value = item.Value;
                    }
                    else if (item.Key == "CarTelephoneNumber")
                    {
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tempMobile = null;

                        for (int i = 0; i < updatedData.TelNum.Count; i++)
                        {
                            if (updatedData.TelNum[i].Type == Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_CAR)
                            {
                                tempMobile = updatedData.TelNum[i];
                            }
                        }
                        if (tempMobile == null)
                        {
                            tempMobile = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers();
                            updatedData.TelNum.Add(tempMobile);
                        }

                        tempMobile.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_CAR;
                        tempMobile.Value = item.Value;
                    }
                    else if (item.Key == "ISDNNumber")
                    {
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tempMobile = null;

                        for (int i = 0; i < updatedData.TelNum.Count; i++)
                        {
                            if (updatedData.TelNum[i].Type == Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_ISDN)
                            {
                                tempMobile = updatedData.TelNum[i];
                            }
                        }
                        if (tempMobile == null)
                        {
                            tempMobile = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers();
                            updatedData.TelNum.Add(tempMobile);
                        }

                        tempMobile.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_ISDN;
                        tempMobile.Value = item.Value;
                    }
                    else if (item.Key == "RadioTelephoneNumber")
                    {
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tempMobile = null;

                        for (int i = 0; i < updatedData.TelNum.Count; i++)
                        {
                            if (updatedData.TelNum[i].Type == Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_RADIO)
                            {
                                tempMobile = updatedData.TelNum[i];
                            }
                        }
                        if (tempMobile == null)
                        {
                            tempMobile = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers();
                            updatedData.TelNum.Add(tempMobile);
                        }

                        tempMobile.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_RADIO;
                        tempMobile.Value = item.Value;
                    }
                    else if (item.Key == "OtherTelephoneNumber")
                    {
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tempMobile = null;

                        for (int i = 0; i < updatedData.TelNum.Count; i++)
                        {
                            if (updatedData.TelNum[i].Type == Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OTHER)
                            {
                                tempMobile = updatedData.TelNum[i];
                            }
                        }
                        if (tempMobile == null)
                        {
                            tempMobile = new Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers();
                            updatedData.TelNum.Add(tempMobile);
                        }

                        tempMobile.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OTHER;
                        tempMobile.Value = item.Value;
                    }
                }
                #endregion
                #region Email
                //Email
                {
                    // A filled email or web page is kept; a new one goes into the next empty slot.
                    while (emailIdx < updatedData.Email.Count && !String.IsNullOrEmpty(updatedData.Email[emailIdx].Value))
                        emailIdx++;
                    // Email1, Email2 and Email3 are not tied to slots 1, 2 and 3. Each goes into
                    // the first empty slot at or after emailIdx, appending one when all are full,
                    // and all are typed EMAIL_HOME. With e-mails ["a", ""], Email1Address "x"
                    // fills index 1 and a later Email2Address "y" is appended at index 2.
                    if (item.Key == "Email1Address")
                    {
                        // Add new item when data is coming without add event
                        if (updatedData.Email.Count == emailIdx)   // 추가 된 항목이면
                        {
                            updatedData.Email.Add(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData());
                        }

                        updatedData.Email[emailIdx].Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.EMAIL_HOME;
                        // emailIdx moves past the slot just written, so a later e-mail key cannot
                        // land on it, even when the value written was empty.
                        updatedData.Email[emailIdx++].Value = item.Value;
                    }
                    else if (item.Key == "Email2Address")
                    {
                        // Add new item when data is coming without add event
                        if (updatedData.Email.Count == emailIdx)   // 추가 된 항목이면
                        {
                            updatedData.Email.Add(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData());
                        }

                        updatedData.Email[emailIdx].Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.EMAIL_HOME;
                        updatedData.Email[emailIdx++].Value = item.Value;
                    }
                    else if (item.Key == "Email3Address")
                    {
                        // Add new item when data is coming without add event
                        if (updatedData.Email.Count == emailIdx)   // 추가 된 항목이면
                        {
                            updatedData.Email.Add(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData());
                        }

                        updatedData.Email[emailIdx].Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.EMAIL_HOME;
                        updatedData.Email[emailIdx++].Value = item.Value;
                    }
                }
                #endregion
                #region AddressInfo
                //AddressInfo
                {

                    // Any home address key first marks the home address as domestic with type
                    // ADDRESS_HOME, then sets the one part the key names. The bare HomeAddress key
                    // sets only those two fields, and its value is not stored.
                    if (item.Key == "HomeAddress" || item.Key == "HomeAddressCity" || item.Key == "HomeAddressCountry" ||
                        item.Key == "HomeAddressPostalCode" || item.Key == "HomeAddressPostOfficeBox" || item.Key == "HomeAddressState" ||
                        item.Key == "HomeAddressStreet")
                    {
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_HOME).DomesticType = Kies.Common.DeviceServiceLib.DeviceDataService.Data.Addresses.DOMESTIC_TYPE.DOMESTIC_DOMESTIC;   //AddrOrder값을 Domestic으로 맞춥니다.
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_HOME).Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_HOME;  
                        if (item.Key == "HomeAddressCity")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_HOME).AddrLocality = item.Value;
                        }
                        else if (item.Key == "HomeAddressCountry")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_HOME).AddrCountry = item.Value;
                        }
                        else if (item.Key == "HomeAddressPostalCode")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_HOME).AddrPostalCode = item.Value;
                        }
                        else if (item.Key == "HomeAddressPostOfficeBox")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_HOME).AddrPobox = item.Value;
                        }
                        else if (item.Key == "HomeAddressState")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_HOME).AddrRegion = item.Value;
                        }
                        else if (item.Key == "HomeAddressStreet")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_HOME).AddrStreet = item.Value;
                        }
                    }
                    else if (item.Key == "BusinessAddress" || item.Key == "BusinessAddressCity" || item.Key == "BusinessAddressCountry" ||
                        item.Key == "BusinessAddressPostalCode" || item.Key == "BusinessAddressPostOfficeBox" || item.Key == "BusinessAddressState" ||
                        item.Key == "BusinessAddressStreet")
                    {
                        // Business address keys follow the same steps for ADDRESS_OFFICE.
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OFFICE).DomesticType = Kies.Common.DeviceServiceLib.DeviceDataService.Data.Addresses.DOMESTIC_TYPE.DOMESTIC_DOMESTIC;
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OFFICE).Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OFFICE;  
                        if (item.Key == "BusinessAddressCity")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OFFICE).AddrLocality = item.Value;
                        }
                        else if (item.Key == "BusinessAddressCountry")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OFFICE).AddrCountry = item.Value;
                        }
                        else if (item.Key == "BusinessAddressPostalCode")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OFFICE).AddrPostalCode = item.Value;
                        }
                        else if (item.Key == "BusinessAddressPostOfficeBox")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OFFICE).AddrPobox = item.Value;
                        }
                        else if (item.Key == "BusinessAddressState")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OFFICE).AddrRegion = item.Value;
                        }
                        else if (item.Key == "BusinessAddressStreet")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OFFICE).AddrStreet = item.Value;
                        }
                    }
                    else if (item.Key == "OtherAddress" || item.Key == "OtherAddressCity" || item.Key == "OtherAddressCountry" ||
                        item.Key == "OtherAddressPostalCode" || item.Key == "OtherAddressPostOfficeBox" || item.Key == "OtherAddressState" ||
                        item.Key == "OtherAddressStreet")
                    {
                        // Other address keys follow the same steps for ADDRESS_OTHER.
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OTHER).DomesticType = Kies.Common.DeviceServiceLib.DeviceDataService.Data.Addresses.DOMESTIC_TYPE.DOMESTIC_DOMESTIC;  
                        Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OTHER).Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OTHER;  
                        if (item.Key == "OtherAddressCity")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OTHER).AddrLocality = item.Value;
                        }
                        else if (item.Key == "OtherAddressCountry")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OTHER).AddrCountry = item.Value;
                        }
                        else if (item.Key == "OtherAddressPostalCode")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OTHER).AddrPostalCode = item.Value;
                        }
                        else if (item.Key == "OtherAddressPostOfficeBox")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OTHER).AddrPobox = item.Value;
                        }
                        else if (item.Key == "OtherAddressState")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OTHER).AddrRegion = item.Value;
                        }
                        else if (item.Key == "OtherAddressStreet")
                        {
                            Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetAddressesInfo(updatedData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.ADDRESS_OTHER).AddrStreet = item.Value;
                        }
                    }
                }
                #endregion
                #region WebSite
                //WebSite
                {
                    // Web pages use the same next-empty-slot rule as e-mails, with their own
                    // index. PersonalHomePage and BusinessHomePage are both typed URL_HOME.
                    while (webPageIdx < updatedData.Url.Count && !String.IsNullOrEmpty(updatedData.Url[webPageIdx].Value))
                        webPageIdx++;
                    if (item.Key == "PersonalHomePage")
                    {
                        // Add new item when data is coming without add event
                        if (updatedData.Url.Count == webPageIdx)   // 추가 된 항목이면
                        {
                            updatedData.Url.Add(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData());
                        }

                        updatedData.Url[webPageIdx].Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.URL_HOME;
                        updatedData.Url[webPageIdx++].Value = item.Value;
                    }
                    else if (item.Key == "BusinessHomePage")
                    {
                        // Add new item when data is coming without add event
                        if (updatedData.Url.Count == webPageIdx)   // 추가 된 항목이면
                        {
                            updatedData.Url.Add(new Kies.Common.DeviceServiceLib.DeviceDataService.Data.NormalData());
                        }

                        updatedData.Url[webPageIdx].Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.CommonTypeElement.TYPE.URL_HOME;
                        updatedData.Url[webPageIdx++].Value = item.Value;
                    }
                }
                #endregion
                #region BirthDay, Anniversary
                //BirthDay, Anniversary
                {
                    // The anniversary type is reset to 0 even when the value does not parse. The
                    // date itself changes only on a successful parse, which uses the current
                    // culture.
                    if (item.Key == "Anniversary")
                    {
                        updatedData.AnniversaryType = 0;
                        DateTime anniDate;
                        if (DateTime.TryParse(item.Value, out anniDate))
                        {
                            updatedData.Anniversary = anniDate;
                        }
                    }
                    else if (item.Key == "Birthday")
                    {
                        // Birthday follows the same rule as the anniversary.
                        updatedData.BirthdayType = 0;
                        DateTime birthDate;
                        if (DateTime.TryParse(item.Value, out birthDate))
                        {
                            updatedData.Birthday = birthDate;
                        }
                    }
                }
                #endregion
                #region Group
                //Group
                {
                    if (item.Key == "Group")
                    {
                        // Groups are replaced as a whole by the comma-split value; an empty value
                        // yields an empty list.
                        updatedData.Groups = SyncHelper.MakeListFromString(item.Value, new string[] { "," });
                    }
                }
                #endregion
            }
        }


        /// <summary>
        /// Counts the entries of the given type; a null list throws. ChangeTelNumTypeForOutlook
        /// calls it once per candidate type to find a type that no number uses yet.
        /// </summary>
        public static int TelNumTypeCount(List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers> telnum, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE type)
        {
            int returnVal = 0;

            foreach (Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers item in telnum)
            {
                if (item.Type == type)
                {
                    returnVal++;
                }
            }

            return returnVal;
        }


        /// <summary>
        /// [PIMMDF-2562] 
        /// Outlook에서 Home3, Business3 번호는 쓰지 않으니 Data_LOST로 넘긴다.
        /// Other가 중복이면 Other는 Data_LOST로 넘긴다.
        /// Other2, Other3는 Data_LOST로 넘긴다.
        /// Radio가 중복이면 Data_LOST로 넘긴다.
        /// Data_LOST에 있는 데이터를 우선순위에 따라 빈 Field에 넣어준다.
        /// Data_LOST에 어떤번호를 넣어도 그 번호는 Outlook에 넣을 수 없으니 TEL_OTHER로 일단 뺀다.
        /// </summary>

        private static bool IsTypeChangeData(ref List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers> TempPhoneNumberCollection, Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem item)
        {
            // Sorts the item's numbers into a fixed set of slots and collects in
            // TempPhoneNumberCollection every number whose slot is already taken; returns true
            // when at least one was collected. Each slot is -1 when free and 0 when taken, and
            // numbers are handled in TelNum order, so earlier numbers keep their type. Mobile and
            // work share slot 0. Home and home3 may take slots 1 and 2, while work2 may take only
            // slot 2. Office may take slots 3 and 4, while office2 may take only slot 4.
            int[] telCountArray = new int[20];

            for (int i = 0; i < 20; i++)
            {
                telCountArray[i] = -1;
            }


            //필수 개체의 번호중복만 체크한다.
            foreach (Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers telStruct in item.TelNum)
            {
                switch (telStruct.Type)
                {
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_MOBILE:
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_WORK:
                        // A second mobile or work number finds slot 0 taken and is collected.
                        if (telCountArray[0] == -1)
                        {
                            telCountArray[0]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_HOME3:
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_HOME:
                        // Two home numbers fit. With home, home, work2, the work2 number finds
                        // slot 2 taken by the second home and is collected. With work2 listed
                        // first, the second home is collected instead.
                        if (telCountArray[1] == -1)
                        {
                            telCountArray[1]++;
                            break;
                        }
                        else if (telCountArray[2] == -1)
                        {
                            telCountArray[2]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_WORK2:
                        // Work2 can only use slot 2, so it competes with a second home number for
                        // it.
                        if (telCountArray[2] == -1)
                        {
                            telCountArray[2]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OFFICE:
                        // Office numbers use slots 3 and 4 the same way, sharing slot 4 with
                        // office2.
                        if (telCountArray[3] == -1)
                        {
                            telCountArray[3]++;
                            break;
                        }
                        else if (telCountArray[4] == -1)
                        {
                            telCountArray[4]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OFFICE2:
                        if (telCountArray[4] == -1)
                        {
                            telCountArray[4]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_OFFICE:
                        // From here on each listed type owns one slot, so its second number is
                        // collected.
                        if (telCountArray[5] == -1)
                        {
                            telCountArray[5]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_WORK:
                        if (telCountArray[6] == -1)
                        {
                            telCountArray[6]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_HOME:
                        if (telCountArray[7] == -1)
                        {
                            telCountArray[7]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_CAR:
                        if (telCountArray[8] == -1)
                        {
                            telCountArray[8]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_ISDN:
                        if (telCountArray[9] == -1)
                        {
                            telCountArray[9]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_RADIO:
                        if (telCountArray[10] == -1)
                        {
                            telCountArray[10]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_CUSTOM:
                    // Custom and IP-mobile numbers share one slot, so only the first of either
                    // kind keeps its type.
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_IPMOBILE:
                        if (telCountArray[11] == -1)
                        {
                            telCountArray[11]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_MMS:
                        if (telCountArray[12] == -1)
                        {
                            telCountArray[12]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_PAGE:
                        if (telCountArray[13] == -1)
                        {
                            telCountArray[13]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_PAGER:
                        if (telCountArray[14] == -1)
                        {
                            telCountArray[14]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_TELEX:
                        if (telCountArray[15] == -1)
                        {
                            telCountArray[15]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    case Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OTHER:
                        if (telCountArray[16] == -1)
                        {
                            telCountArray[16]++;
                            break;
                        }
                        else
                        {
                            TempPhoneNumberCollection.Add(telStruct);
                            break;
                        }
                    // Any type not listed above, such as home2, is collected even when it is the
                    // only number of its type.
                    default:
                        TempPhoneNumberCollection.Add(telStruct);
                        break;
                }
            }

            // The list is passed by ref but filled in place; the result only reports whether
            // anything was collected.
            if (TempPhoneNumberCollection.Count > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Retypes the numbers that IsTypeChangeData sets aside so that each gets a type no other
        /// number of the contact uses. Each one is removed, given the first free type from Other,
        /// Telex, Pager, Page, MMS, Custom, Radio, ISDN, Car, home fax, office fax, work fax,
        /// Office2, Office, Work2, Home3, Mobile, and appended at the end; later ones see the types
        /// already handed out. If none is free, its type stays. Finally the item is replaced by the
        /// profile's ConvertValidTargetItem result.
        /// </summary>
        public static void ChangeTelNumTypeForOutlook(ref Kies.Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem pbitem, Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook.PhonebookProfile pbProfile)
        {
            List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers> TempPhoneNumberCollection = new List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers>();

            // Items with fewer than two numbers, or with nothing set aside, are left untouched,
            // and ConvertValidTargetItem is not called for them.
            if (pbitem.TelNum.Count < 2 || IsTypeChangeData(ref TempPhoneNumberCollection, pbitem) == false)
                return;

            // This is the same list object as pbitem.TelNum, not a copy, so the counts below see
            // each removal and re-add.
            List<Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers> listTempData = pbitem.TelNum;

            foreach (Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tempPnStruct in TempPhoneNumberCollection)
            {
                // Removing the number first keeps its own entry out of the counts. Example: with
                // two mobile numbers and no Other, the second mobile is removed, finds no Other
                // left in the list and is re-added as Other.
                pbitem.TelNum.Remove(tempPnStruct);

                if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OTHER) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OTHER;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_TELEX) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_TELEX;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_PAGER) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_PAGER;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_PAGE) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_PAGE;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_MMS) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_MMS;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_CUSTOM) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_CUSTOM;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_RADIO) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_RADIO;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_ISDN) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_ISDN;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_CAR) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_CAR;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_HOME) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_HOME;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_OFFICE) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_OFFICE;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_WORK) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_FAX_WORK;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OFFICE2) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OFFICE2;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OFFICE) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_OFFICE;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_WORK2) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_WORK2;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_HOME3) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_HOME3;
                }
                else if (TelNumTypeCount(listTempData, Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_MOBILE) == 0)
                {
                    tempPnStruct.Type = Kies.Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_MOBILE;
                }
                // Re-added at the end whether or not a free type was found, so the set-aside
                // numbers end up after the kept ones.
                pbitem.TelNum.Add(tempPnStruct);
            }

            // pbitem is a ref parameter, so the caller's variable receives the object that
            // ConvertValidTargetItem returns.
            pbitem = pbProfile.ConvertValidTargetItem(pbitem);
        }
    }
}
