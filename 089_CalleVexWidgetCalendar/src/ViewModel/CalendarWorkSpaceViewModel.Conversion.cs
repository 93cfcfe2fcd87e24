/*
 * This partial view model turns calendar data into what the schedule control shows.
 * SetNavigatorDate reads the control's current date navigator and fills the header strings and
 * their visibility flags: one form for when IsAsianContry() is true, built from numbers plus
 * resource suffixes, and a Western form built from month names. GetMaxCount looks up the item
 * limit for a calendar type. ComposeAlarmTimeTypeB rewrites a relative alarm as a target time. The
 * two ConvertCalendarItem2Appointment overloads copy a CalendarItem onto a new or existing
 * Appointment and store the source item in its Tag. UpdateItem swaps an item in
 * CurrentCalendarItems by UniqueID.
 */
namespace CalleVex.Widget.Calendar.ViewModel
{
    using DevComponents.WpfSchedule;
    using DevComponents.WpfSchedule.Model;
    using System;
    using System.Windows;
    using System.Windows.Media;
    using CalleVex.Common.Data;
    using CalleVex.UI.Common;
    using CalleVex.Widget.Calendar.Helper;
    using Resources = Common.Resources.Res;

    public partial class CalendarWorkSpaceViewModel : PimsWorkspaceViewModel, IContentType
    {
        /// <summary>
        /// Builds the header text from the navigator's StartDate, EndDate and NavigationType, then
        /// stores it in CurrentMonthDay, CurrentMonthDay2, CurrentYear and CurrentYear2. The first
        /// pair is the start date; the second pair and the hyphen appear only when a range is
        /// shown.
        /// </summary>
        public void SetNavigatorDate()
        {
            if (null == ContentCalendalViewModel || null == ContentCalendalViewModel.View) { return; }

            // Reset to a single date before branching. The hyphen and second date stay hidden
            // unless a range branch below turns them on. If the control or navigator is missing,
            // the method returns after this reset and leaves the strings unchanged.
            CurrentDateHyphenVisibility = System.Windows.Visibility.Collapsed;
            CurrentMonthDayVisibility = System.Windows.Visibility.Visible;
            CurrentYearVisibility = System.Windows.Visibility.Visible;

            this.CurrentMonthDayVisibility2 = System.Windows.Visibility.Collapsed;
            this.CurrentYearVisibility2 = System.Windows.Visibility.Collapsed;


            if (null == ContentCalendalViewModel.View.ui_CalendarViewCtrl || null == ContentCalendalViewModel.View.ui_CalendarViewCtrl.CurrentDateNavigator) { return; }
            this.CurrentMonthDay = ((System.Windows.Controls.ContentControl)ContentCalendalViewModel.View.ui_CalendarViewCtrl.CurrentDateNavigator).Content as string;
            String monthDay = "";
            String monthDay2 = "";
            String year = "";
            String year2 = "";
            DateTime startdate1 = ContentCalendalViewModel.View.ui_CalendarViewCtrl.CurrentDateNavigator.StartDate;
            DateTime enddate1 = ContentCalendalViewModel.View.ui_CalendarViewCtrl.CurrentDateNavigator.EndDate;
            // Clamp so a navigator that reports an end before its start is formatted as a one-day
            // range instead of a backwards one.
            if (enddate1 < startdate1) { enddate1 = startdate1; }

            // Only the year strings go through the schedule's active culture. Months and days are
            // written as plain numbers or come from DateHelper.
            IFormatProvider provider = ScheduleSettings.GetActiveCulture().DateTimeFormat;

            var navigationType = ContentCalendalViewModel.View.ui_CalendarViewCtrl.CurrentDateNavigator.NavigationType;
            // Day view shows one date. For a start in month 3 on day 5, the Asian form is "3", the
            // month suffix, a space, "5" and the day suffix, with the year as four digits plus the
            // year suffix. The Western form is the month name, " 5," and the bare year.
            if (navigationType == eDateNavigationType.Day)
            {
                if (IsAsianContry())
                {
                    monthDay = String.Format("{0}{1} {2}{3}", startdate1.Month, Resources.SCH_MainWnd_Month, startdate1.Day, Resources.SCH_MainWnd_days);
                    year = startdate1.ToString("yyyy", provider) + Resources.SCH_MainWnd_Year;
                }
                else
                {
                    monthDay = String.Format("{0} {1},", DateHelper.GetMonthStringFromInt(startdate1.Month), startdate1.Day);
                    year = startdate1.ToString("yyyy", provider);
                }
            }
            else if (navigationType == eDateNavigationType.Month)
            {
                if (IsAsianContry())
                {
                    // Without both the first and last dates of the month view, only the start
                    // month can be shown.
                    if (null == ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthView.FirstDateOfMonth || null == ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthView.LastDateOfMonth)
                    {
                        monthDay = string.Format("{0}{1}", startdate1.Month, Resources.SCH_MainWnd_Month);
                        year = startdate1.ToString("yyyy", provider) + Resources.SCH_MainWnd_Year;
                    }
                    else
                    {
                        // && binds tighter than ||. A month range is shown when the start is not
                        // day 1 and the view's first date falls in the start month. It is also
                        // shown when the end is not the day number
                        // DateTimeHelper.TotalNumberOfDays gives for the start, and the view's
                        // last date falls in the start month.
                        if (startdate1.Day != 1 && ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthView.FirstDateOfMonth.Value.Month == startdate1.Month ||
                            enddate1.Day != DevComponents.WpfSchedule.Model.DateTimeHelper.TotalNumberOfDays(startdate1) && ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthView.LastDateOfMonth.Value.Month == startdate1.Month)
                        {
                            // The range runs from the month of the view's first date to the month
                            // of its last date. The first year comes from the start and the second
                            // from the end, so a range across a year boundary shows both years.
                            monthDay = string.Format("{0}{1}", ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthView.FirstDateOfMonth.Value.Month, Resources.SCH_MainWnd_Month);
                            year = startdate1.ToString("yyyy", provider) + Resources.SCH_MainWnd_Year;

                            monthDay2 = string.Format("{0}{1}", ContentCalendalViewModel.View.ui_CalendarViewCtrl.MonthView.LastDateOfMonth.Value.Month, Resources.SCH_MainWnd_Month);
                            year2 = enddate1.ToString("yyyy", provider) + Resources.SCH_MainWnd_Year;

                            this.CurrentDateHyphenVisibility = System.Windows.Visibility.Visible;
                            this.CurrentMonthDayVisibility2 = System.Windows.Visibility.Visible;
                            this.CurrentYearVisibility2 = System.Windows.Visibility.Visible;
                        }
                        else
                        {
                            monthDay = string.Format("{0}{1}", startdate1.Month, Resources.SCH_MainWnd_Month);
                            year = startdate1.ToString("yyyy", provider) + Resources.SCH_MainWnd_Year;
                        }
                    }
                }
                else
                {
                    // The Western month view never shows a range, only the start month's name with
                    // a trailing comma before the year.
                    monthDay = DateHelper.GetMonthStringFromInt(startdate1.Month) + ",";
                    year = startdate1.ToString("yyyy", provider);
                }


            }
            else if (navigationType == eDateNavigationType.WorkWeek)
            {
                // A work week is always shown as start and end dates joined by the hyphen,
                // whatever the culture.
                if (IsAsianContry())
                {
                    monthDay = String.Format("{0}{1} {2}{3}", startdate1.Month, Resources.SCH_MainWnd_Month, startdate1.Day, Resources.SCH_MainWnd_days);
                    year = startdate1.ToString("yyyy", provider) + Resources.SCH_MainWnd_Year;

                    monthDay2 = String.Format("{0}{1} {2}{3}", enddate1.Month, Resources.SCH_MainWnd_Month, enddate1.Day, Resources.SCH_MainWnd_days);
                    year2 = enddate1.ToString("yyyy", provider) + Resources.SCH_MainWnd_Year;
                }
                else
                {
                    monthDay = String.Format("{0} {1}", DateHelper.GetMonthStringFromInt(startdate1.Month), startdate1.Day);
                    year = startdate1.ToString("yyyy", provider);

                    // In the Western form only the end part ends with a comma, because the end
                    // year is always shown after it.
                    monthDay2 = String.Format("{0} {1},", DateHelper.GetMonthStringFromInt(enddate1.Month), enddate1.Day);
                    year2 = enddate1.ToString("yyyy", provider);
                }

                this.CurrentDateHyphenVisibility = System.Windows.Visibility.Visible;
                this.CurrentMonthDayVisibility2 = System.Windows.Visibility.Visible;
                this.CurrentYearVisibility2 = System.Windows.Visibility.Visible;

                // When both dates are in the same year, the first year is hidden so the year
                // appears once, after the end date. Across years, the start part gets a comma so
                // it reads like the end part, followed by its own year.
                if (startdate1.Year == enddate1.Year) { this.CurrentYearVisibility = System.Windows.Visibility.Collapsed; }
                else { monthDay += ","; }

            }

            // For any navigation type other than Day, Month or WorkWeek, all four strings end up
            // empty.
            this.CurrentMonthDay = monthDay;
            this.CurrentMonthDay2 = monthDay2;
            this.CurrentYear = year;
            this.CurrentYear2 = year2;

        }


        /// <summary>
        /// Returns 0 when IsDevice is false, for an unknown calendar type, or when anything inside
        /// throws, such as null items. For schedules, EventMaxCount wins when it is above -1.
        /// Otherwise the limit comes from the SupportDataFields entry that matches the added item's
        /// type.
        /// </summary>
        public int GetMaxCount(CalendarItems items, CalendarItem addedItem, CalendarEnumType type)
        {
            try
            {
                int retMaxCount = 0;
                if (this.IsDevice == false) { return 0; }
                if (type == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (items.EventMaxCount > -1)
                    {
                        retMaxCount = items.EventMaxCount;
                    }
                    else
                    {
                        SupportDataFieldWrapper item = null;
                        // The type arrives as a numeric string. Codes "0", "1", "3", "4", "5",
                        // "20" and "25" each map to one schedule type; any other code, "2"
                        // included, uses the VACATION entry.
                        switch (addedItem.Type)
                        {
                            case "0":
                                item = items.SupportDataFields.Find(o => o.TypeValue == ScheduleEnumType.GENERAL);
                                break;
                            case "1":
                                item = items.SupportDataFields.Find(o => o.TypeValue == ScheduleEnumType.MEETING_INTERNAL);
                                break;
                            case "3":
                                item = items.SupportDataFields.Find(o => o.TypeValue == ScheduleEnumType.MEETING_EXTERNAL);
                                break;
                            case "4":
                                item = items.SupportDataFields.Find(o => o.TypeValue == ScheduleEnumType.BUSINESS_TRIP);
                                break;
                            case "5":
                                item = items.SupportDataFields.Find(o => o.TypeValue == ScheduleEnumType.VACATION);
                                break;
                            case "20":
                                item = items.SupportDataFields.Find(o => o.TypeValue == ScheduleEnumType.CLASS);
                                break;
                            case "25":
                                item = items.SupportDataFields.Find(o => o.TypeValue == ScheduleEnumType.ANNIVERSARY);
                                break;
                            default:
                                item = items.SupportDataFields.Find(o => o.TypeValue == ScheduleEnumType.VACATION);
                                break;
                        }
                        // If no entry matches, or it has no SupportDataField, the limit stays 0.
                        if (item != null && item.SupportDataField != null)
                        {
                            retMaxCount = item.SupportDataField.MaxCount;
                        }
                    }
                }
                else if (type == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    retMaxCount = items.TaskMaxCount;
                }
                else if (type == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    retMaxCount = items.DDayMaxCount;
                }
                else
                {
                    retMaxCount = 0;
                }

                return retMaxCount;

            }
            catch (Exception)
            {
                // Every failure is reported as a limit of 0, the same value as "no limit found".
                return 0;
            }
        }

        /// <summary>
        /// Turns a relative alarm into an absolute AlarmTargetDate when the profile asks for a
        /// specific time. AlarmType is then changed to "Target" for schedules or "Time" for to-dos.
        /// The item is changed in place. For schedules, SupportDataFields must have at least one
        /// entry.
        /// </summary>
        public void ComposeAlarmTimeTypeB(CalendarItem item)
        {
            if (item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                // If no entry matches the item's type, the first entry's profile is used.
                SupportDataFieldWrapper selectedItem = this.CurrentCalendarItems.SupportDataFields[0];

                foreach (var schItem in this.CurrentCalendarItems.SupportDataFields)
                {
                    ScheduleEnumType scheduleEnumType = ScheduleEnumType.GENERAL;
                    int tempSchType;
                    // The item's Type is parsed as an integer and cast to ScheduleEnumType. A
                    // non-numeric Type is matched as GENERAL.
                    if (int.TryParse(item.Type, out tempSchType))
                    {
                        scheduleEnumType = (ScheduleEnumType)tempSchType;
                    }

                    if (schItem.TypeValue == scheduleEnumType)
                    {
                        selectedItem = schItem;
                        break;
                    }
                }
                if (selectedItem.SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.Specific)
                {
                    // An alarm time of exactly midnight, hour and minute both zero, is taken as no
                    // specific time, and the item is left as it was.
                    if (item.AlarmTargetDate.Hour != 0 || item.AlarmTargetDate.Minute != 0)
                    {
                        // The alarm keeps its own time of day but moves to the item's start date.
                        // The offsets below count back from that point.
                        DateTime alarmTime = new DateTime(item.StartTime.Year, item.StartTime.Month, item.StartTime.Day, item.AlarmTargetDate.Hour, item.AlarmTargetDate.Minute, item.AlarmTargetDate.Second);

                        if (item.AlarmType == "Day" || item.AlarmType == "Week")
                        {
                            // AlarmMinutes holds a count in the unit named by AlarmType. Week
                            // alarms count seven days per unit: "Week" with 2 and an alarm at
                            // 09:00 gives 09:00 fourteen days before the start date.
                            item.AlarmTargetDate = alarmTime.AddDays((item.AlarmType == "Day" ? item.AlarmMinutes : item.AlarmMinutes * 7) * -1);
                        }
                        else if (item.AlarmType == "Minute")
                        {
                            item.AlarmTargetDate = alarmTime.AddMinutes(item.AlarmMinutes * -1);
                        }
                        else if (item.AlarmType == "Hour")
                        {
                            item.AlarmTargetDate = alarmTime.AddHours(item.AlarmMinutes * -1);
                        }

                        else if (item.AlarmType == "OnTime")
                        {
                            item.AlarmTargetDate = alarmTime;
                        }

                        // The type becomes "Target" even when AlarmType matched none of the
                        // branches. In that case AlarmTargetDate keeps its original value.
                        item.AlarmType = "Target";
                    }
                }
            }
            else if (item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                if (this.CurrentCalendarItems.SupportTodoType != null)
                {
                    SupportTodoType supportTodoType = this.CurrentCalendarItems.SupportTodoType;

                    // To-do alarms are rewritten only for the SpecificDate profile; other profiles
                    // leave the item untouched.
                    if (supportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.SpecificDate)
                    {
                        DateTime alarmTargetTime = new DateTime(item.StartTime.Year, item.StartTime.Month, item.StartTime.Day, item.AlarmTargetDate.Hour, item.AlarmTargetDate.Minute, item.AlarmTargetDate.Second);
                        // The ToUpper comparisons make matching case-insensitive. A null AlarmType
                        // throws here.
                        if (item.AlarmType.ToUpper() == "STARTDATE")
                        {
                            item.AlarmTargetDate = alarmTargetTime;
                        }
                        else if (item.AlarmType.ToUpper() == "ENDDATE")
                        {
                            // ENDDATE keeps the alarm's time of day but moves it to the item's end
                            // date.
                            item.AlarmTargetDate = new DateTime(item.EndTime.Year, item.EndTime.Month, item.EndTime.Day, item.AlarmTargetDate.Hour, item.AlarmTargetDate.Minute, item.AlarmTargetDate.Second);
                        }
                        else if (item.AlarmType.ToUpper() == "DAY" && item.AlarmMinutes == 1)
                        {
                            // Only one- and two-day offsets are handled. Any other DAY count
                            // leaves the date unchanged, but the type still becomes "Time".
                            item.AlarmTargetDate = alarmTargetTime.AddDays(-1);
                        }
                        else if (item.AlarmType.ToUpper() == "DAY" && item.AlarmMinutes == 2)
                        {
                            item.AlarmTargetDate = alarmTargetTime.AddDays(-2);
                        }
                        else if (item.AlarmType.ToUpper() == "WEEK")
                        {
                            item.AlarmTargetDate = alarmTargetTime.AddDays(-7);
                        }
                        item.AlarmType = "Time";
                    }
                }
            }
        }

        /// <summary>
        /// Creates a new Appointment drawn in black text. It gets one reminder when GetReminderTime
        /// returns a value, and recurrence only when RecurrenceType is set and is neither "0" nor
        /// "-1".
        /// </summary>
        public Appointment ConvertCalendarItem2Appointment(CalendarItem calendarItem)
        {
            Appointment appItem = new Appointment();
            appItem.Subject = calendarItem.Subject;
            appItem.Description = ComposeDetail(calendarItem);
            appItem.StartTime = calendarItem.StartTime;
            appItem.EndTime = calendarItem.EndTime;
            appItem.CategoryColor = GetItemColor(calendarItem);
            appItem.TimeMarkedAs = Appointment.TimerMarkerBusy;
            appItem.TextColor = Brushes.Black;
            appItem.AppointmentType = CovertCalendarType(calendarItem.CalendarType);
            appItem.ToolTip = ComposeTooltip(calendarItem);
            appItem.UniqueID = calendarItem.UniqueID;
            appItem.IsAllDay = calendarItem.IsAllDay;
            appItem.IsCannotResizing = calendarItem.IsCannotResizning;

            DateTime? reminderTime = GetReminderTime(calendarItem);
            if (reminderTime != null)
            {
                appItem.Reminders.Add(new Reminder(reminderTime.Value));
            }

            if (calendarItem.RecurrenceType != null && calendarItem.RecurrenceType.Length > 0 && calendarItem.RecurrenceType != "0" && calendarItem.RecurrenceType != "-1")
            {
                // ComposeRecurrence gets the appointment by ref and fills in its recurrence from
                // the calendar item.
                ComposeRecurrence(ref appItem, calendarItem);
            }

            // The source CalendarItem is kept in Tag so code holding only the Appointment can
            // reach the original data.
            appItem.Tag = calendarItem;
            return appItem;
        }

        /// <summary>
        /// Refreshes an existing appointment in place, unlike the overload above that creates one.
        /// Existing reminders are replaced by the one computed from the calendar item.
        /// </summary>
        public void ConvertCalendarItem2Appointment(Appointment appItem, CalendarItem calendarItem)
        {
            // Unlike the creating overload, refreshed appointments are drawn in blue text.
            appItem.Subject = calendarItem.Subject;
            appItem.Description = ComposeDetail(calendarItem);
            appItem.StartTime = calendarItem.StartTime;
            appItem.EndTime = calendarItem.EndTime;
            appItem.CategoryColor = GetItemColor(calendarItem);
            appItem.TimeMarkedAs = Appointment.TimerMarkerBusy;
            appItem.TextColor = Brushes.Blue;
            appItem.AppointmentType = CovertCalendarType(calendarItem.CalendarType);
            appItem.ToolTip = ComposeTooltip(calendarItem);
            appItem.UniqueID = calendarItem.UniqueID;
            appItem.IsAllDay = calendarItem.IsAllDay;
            appItem.IsCannotResizing = calendarItem.IsCannotResizning;

            appItem.Reminders.Clear();
            DateTime? reminderTime = GetReminderTime(calendarItem);
            if (reminderTime != null)
            {
                appItem.Reminders.Add(new Reminder(reminderTime.Value));
            }
            if (calendarItem.RecurrenceType != null && calendarItem.RecurrenceType.Length > 0 && calendarItem.RecurrenceType != "0" && calendarItem.RecurrenceType != "-1")
            {
                ComposeRecurrence(ref appItem, calendarItem);
            }
            else if (calendarItem.RecurrenceType == "0")
            {
                appItem.Recurrence = null;
            }
            appItem.Tag = calendarItem;
        }

        /// <summary>
        /// Replaces the first item whose UniqueID matches and marks the new object with IsUpdate.
        /// If nothing matches, the list is left unchanged and the item is not added.
        /// </summary>
        public void UpdateItem(CalendarItem updatedItem)
        {
            for (int i = 0; i < this.CurrentCalendarItems.Items.Count; i++)
            {
                if (this.CurrentCalendarItems.Items[i].UniqueID == updatedItem.UniqueID)
                {
                    this.CurrentCalendarItems.Items[i] = updatedItem;
                    this.CurrentCalendarItems.Items[i].IsUpdate = true;
                    break;
                }
            }
        }
    }
}
