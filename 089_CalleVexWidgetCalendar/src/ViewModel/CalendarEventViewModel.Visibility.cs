/*
 * Supplies the recurrence values, and the visibility and enabled flags, that an edit form binds to
 * for the calendar item held in _item. Most getters branch on _item.CalendarType: schedule items
 * read SupportDataField, to-do items read _calendarItems.SupportTodoType, and the remaining type
 * reads SupportDDayType, though several getters send every non-schedule item to the to-do
 * settings. PSBSelectDate carries the real logic: it seeds a day or interval from the item and,
 * when set, writes either RecurrenceEvery or a RecurrenceStartDate computed from solar or lunar
 * dates. Several getters derive from other getters, and reading RecurrencePatternStringVisibility
 * rewrites PatternString. Two pairs of properties share the AlarmCombo and AlarmDate fields, and
 * most setters raise no change notification.
 */
namespace CalleVex.Widget.Calendar.ViewModel
{
    #region

    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;

    using DevComponents.WpfSchedule.Model;
    using CalleVex.Common;
    using CalleVex.Common.Data;
    using CalleVex.Common.Util;
    using CalleVex.Services;
    using CalleVex.UI;

    #endregion

    public partial class CalendarEventViewModel : WorkspaceViewModel
    {
        #region Instance Properties

        #region Recurrence Properties

        /// <summary>
        /// One spinner value with two meanings that depend on _item.RecurrenceType. For types "1"
        /// and "2" it is the RecurrenceEvery interval. For types "3" to "6" it is a day of the
        /// month, solar or lunar according to _item.DateType, and it drives RecurrenceStartDate.
        /// </summary>
        public int PSBSelectDate
        {
            // Zero in _PSBSelectDate means "not yet seeded", so the first read fills the field
            // from the item and later reads return the stored value. Reading the getter can
            // therefore change state.
            get
            {
                // RecurrenceEvery setting
                if (_item.RecurrenceType == "1" || _item.RecurrenceType == "2")
                {
                    // For example, with the field at 0 and RecurrenceEvery at 2, the field becomes
                    // 2. A nonzero field is kept even if RecurrenceEvery changes later.
                    _PSBSelectDate = _PSBSelectDate == 0 ? _item.RecurrenceEvery : _PSBSelectDate;
                }
                else if (_item.RecurrenceType == "3" || _item.RecurrenceType == "4" || Item.RecurrenceType == "5" || _item.RecurrenceType == "6")// RecurrenceStartDate setting
                {
                    // Seeding happens only while the field is still 0. A day already picked is not
                    // replaced by the start day.
                    if (_PSBSelectDate == 0)
                    {
                        // For example, a solar StartTime of 15 March seeds 15. A lunar item seeds
                        // the lunar day that LunarDayFromStartTime derives from StartTime.
                        _PSBSelectDate = _item.DateType == "SOLAR" ? _item.StartTime.Day : LunarDayFromStartTime;
                    }
                }
                return _PSBSelectDate;
            }

            // Stores the new value, then pushes it into the item. Types "1" and "2" write the
            // interval. Any other type computes a new RecurrenceStartDate from the picked day.
            // PropertyChanged is raised only when that path finishes without an exception.
            set
            {
                // An unchanged value returns at once, so the item is not touched and no
                // notification is raised.
                if (_PSBSelectDate == value)
                {
                    return;
                }
                // The backing field is updated before the item is written. If the lunar path later
                // fails, the field still holds the new value.
                _PSBSelectDate = value;

                // This test matches the getter's, so the interval types read and write the same
                // RecurrenceEvery field.
                if (_item.RecurrenceType == "1" || _item.RecurrenceType == "2")
                {
                    _item.RecurrenceEvery = value;
                }
                else
                {
                    // Solar path. The picked day is built as a date with StartTime's time of day.
                    // That date runs outside the try below, so an out-of-range DateTime argument
                    // reaches the caller.
                    if (_item.DateType == "SOLAR")
                    {
                        // Builds the picked day in the year of StartTime. Type "5" takes its month
                        // from returnFlagMonth(ReMonth) + 1, so that call is read as a zero-based
                        // month index. A day past the end of that month, for example day 31 in a
                        // 30-day month, is taken as the last day of the month.
                        int pickmonth = _item.RecurrenceType == "5" ? returnFlagMonth(ReMonth) + 1 : _item.StartTime.Month;
                        DateTime pickdate = new DateTime(_item.StartTime.Year, pickmonth, Math.Min(value, DateTime.DaysInMonth(_item.StartTime.Year, pickmonth)), _item.StartTime.Hour, _item.StartTime.Minute, _item.StartTime.Second);
                        // If the picked date falls before StartTime, the start is moved forward.
                        // For example, with StartTime 20 March 10:30 and value 10, pickdate is 10
                        // March 10:30, which is earlier. Type "3" then moves to 10 April. With
                        // value 25, pickdate is 25 March, which is not earlier, so it is used as
                        // is.
                        if (DateTime.Compare(_item.StartTime, pickdate) > 0)
                        {
                            // Type "3" moves one month forward. Type "5" moves one year forward.
                            // For other types RecurrenceStartDate is left unchanged here.
                            if (_item.RecurrenceType == "3")
                            {
                                // The next month's length clamps the day. For example, StartTime
                                // 31 January with value 31 gives 29 February in a leap year.
                                if (_item.StartTime.Month != 12)
                                    _item.RecurrenceStartDate = new DateTime(_item.StartTime.Year, _item.StartTime.Month + 1, Math.Min(value, DateTime.DaysInMonth(_item.StartTime.Year, _item.StartTime.Month + 1)), _item.StartTime.Hour, _item.StartTime.Minute, _item.StartTime.Second);
                                else if (_item.StartTime.Month == 12)
                                    _item.RecurrenceStartDate = new DateTime(_item.StartTime.Year + 1, 1, value, _item.StartTime.Hour, _item.StartTime.Minute, _item.StartTime.Second);
                            }
                            else if (_item.RecurrenceType == "5")
                                _item.RecurrenceStartDate = pickdate.AddYears(1);
                        }
                        else
                        {
                            // The picked date is on or after StartTime, so it becomes the
                            // recurrence start unchanged.
                            _item.RecurrenceStartDate = pickdate;
                        }
                    }
                    else
                    {
                        // Lunar path. The converter is wrapped so that a failure, such as a lunar
                        // day that does not exist in the month, is logged rather than thrown.
                        try
                        {
                            // The out flag filled by each conversion is not read afterwards.
                            bool _check = false;
                            // Converts the picked lunar day in StartTime's lunar year to a solar
                            // date. The month is StartTime's lunar month, except for type "5",
                            // which uses the month from returnFlagMonth(ReMonth) + 1, as the solar
                            // path does.
                            DateTime pickdate = SolarLunarConverter.LunarToSolarCalendar(LunarYearFromStartTime, _item.RecurrenceType == "5" ? returnFlagMonth(ReMonth) + 1 : LunarMonthFromStartTime, value, out _check);
                            // Unlike the solar path, this test goes through
                            // DateTimeHelper.CompareOnlyDate, not DateTime.Compare.
                            if (DateTimeHelper.CompareOnlyDate(_item.StartTime, pickdate) > 0)
                            {
                                // Only types "3" and "5" assign plusyear below. It starts as the
                                // default DateTime.
                                DateTime plusyear = new DateTime();
                                if (_item.RecurrenceType == "3")
                                {

                                    // Lunar month 12 rolls over to month 1 of the next lunar year.
                                    // Any other month steps to month + 1 in the same lunar year.
                                    if (LunarMonthFromStartTime != 12)
                                        plusyear = SolarLunarConverter.LunarToSolarCalendar(LunarYearFromStartTime, LunarMonthFromStartTime + 1, value, out _check);
                                    else if (LunarMonthFromStartTime == 12)
                                        plusyear = SolarLunarConverter.LunarToSolarCalendar(LunarYearFromStartTime + 1, 1, value, out _check);
                                }
                                else if (_item.RecurrenceType == "5")
                                    plusyear = SolarLunarConverter.LunarToSolarCalendar(LunarYearFromStartTime + 1, returnFlagMonth(ReMonth) + 1, value, out _check);

                                // Keeps the solar date of the converted value but replaces its
                                // time of day with StartTime's hour, minute and second.
                                _item.RecurrenceStartDate = new DateTime(plusyear.Year, plusyear.Month, plusyear.Day, _item.StartTime.Hour, _item.StartTime.Minute, _item.StartTime.Second);
                            }
                            else
                            {
                                // On or after StartTime, the converted date is stored directly,
                                // with whatever time of day the converter returned.
                                _item.RecurrenceStartDate = pickdate;
                            }
                        }
                        catch (Exception e)
                        {
                            // Logs the message and the stack trace as one string at ERROR level.
                            OBRARENLogger.Log(e.Message + e.StackTrace, LOG_LEVEL.ERROR);
                            // Returning here skips the notification below, so a failed lunar
                            // conversion leaves the item's start date as it was.
                            return;
                        }
                    }
                }
                // Raised only after the interval or start date has been written without an
                // exception.
                OnPropertyChanged("PSBSelectDate");
            }
        }

        /// <summary>
        /// Upper bound for the day spinner: the number of days in the month that the selected day
        /// refers to. It is computed fresh on every read.
        /// </summary>
        public int PSBSelectDateSpinMax
        {
            get
            {
                // Both calendars are created on each read. The solar one is whatever calendar the
                // current culture uses.
                KoreanLunisolarCalendar lunarDate = new KoreanLunisolarCalendar();
                Calendar solarDate = CultureInfo.CurrentCulture.Calendar;

                // Solar items are bounded by RecurrenceStartDate's month, not StartTime's. For
                // example, a start date in April gives 30.
                if (_item.DateType == "SOLAR")
                {
                    // RecurrenceStartDate's Gregorian year and month are passed to the culture
                    // calendar as they stand.
                    return solarDate.GetDaysInMonth(_item.RecurrenceStartDate.Year, _item.RecurrenceStartDate.Month);
                }
                else
                {
                    // Lunar items use StartTime's lunar year and month. KoreanLunisolarCalendar
                    // numbers the months of a leap year 1 to 13, so the month passed must follow
                    // that numbering, and the year must lie in the calendar's supported range.
                    return lunarDate.GetDaysInMonth(LunarYearFromStartTime, LunarMonthFromStartTime);
                }
            }
        }


        /// <summary>
        /// Shown for types "3" and "4". The combo box below is shown for "5" and "6". The two sets
        /// are disjoint, so at most one control is visible, and any other type hides both.
        /// </summary>
        public Visibility MonthlyNthSpinbuttonVisibility
        {
            get
            {
                if (_item.RecurrenceType == "3" || _item.RecurrenceType == "4")
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }


        public Visibility MonthlyNthComboBoxVisibility
        {
            get
            {
                if (Item.RecurrenceType == "5" || _item.RecurrenceType == "6")
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }


        /// <summary>
        /// The spinner binds as a double, but AlarmMinutes is an int.
        /// </summary>
        public double ReminderSpinValue
        {
            get
            {
                return _item.AlarmMinutes;
            }

            set
            {
                // The cast truncates toward zero, so 14.9 is stored as 14. The notification is
                // raised even when the value is unchanged.
                _item.AlarmMinutes = (int)value;

                OnPropertyChanged("ReminderSpinValue");
            }
        }

        /// <summary>
        /// Reads and writes RecurrenceExpireValue directly. The setter raises no PropertyChanged,
        /// so other bindings are not told of the change.
        /// </summary>
        public int OccurrenceSpinButton
        {
            get
            {
                return _item.RecurrenceExpireValue;
            }

            set
            {
                _item.RecurrenceExpireValue = (int)value;
            }
        }


        /// <summary>
        /// Text of the current recurrence pattern. Besides bindings, the
        /// RecurrencePatternStringVisibility getter writes it, and every set raises
        /// PropertyChanged, whether or not the text changed.
        /// </summary>
        public string PatternString
        {
            get
            {
                return _patternString;
            }
            set
            {
                _patternString = value;

                OnPropertyChanged("PatternString");
            }
        }

        #endregion Recurrence Properties

        /// <summary>
        /// The type selector appears only when TypeList holds two or more entries. Zero or one
        /// entry collapses it.
        /// </summary>
        public Visibility TypeVisibility
        {
            get
            {
                if (this.TypeList.Count > 1)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Schedule items follow SupportDataField. Every other calendar type, including the one
        /// handled as a D-day elsewhere, follows the to-do settings.
        /// </summary>
        public Visibility CategoryVibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this.SupportDataField.Category)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else if (_calendarItems.SupportTodoType.Category)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Subject is controlled per type by SupportDataField or by the to-do Title flag. Any type
        /// other than schedule and to-do always hides it.
        /// </summary>
        public Visibility SubjectVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this.SupportDataField.Subject)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    if (_calendarItems.SupportTodoType.Title)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Location ignores the calendar type and follows SupportDataField alone. Status, Attendees
        /// and AllDay below do the same.
        /// </summary>
        public Visibility LocationVisibility
        {
            get
            {
                if (this.SupportDataField.Location)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Content covers all three branches. Any type that is neither schedule nor to-do takes the
        /// D-day settings.
        /// </summary>
        public Visibility ContentVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this.SupportDataField.Content)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    if (_calendarItems.SupportTodoType.Content)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else//DDay
                {
                    if (_calendarItems.SupportDDayType.Content)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Follows SupportDataField.Status alone, whatever the calendar type.
        /// </summary>
        public Visibility StatusVisibility
        {
            get
            {
                if (this.SupportDataField.Status)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Like the category field, non-schedule types all fall back to the to-do Sensitivity flag.
        /// </summary>
        public Visibility SensitivityVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this.SupportDataField.Sensitivity)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    if (_calendarItems.SupportTodoType.Sensitivity)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Follows SupportDataField.Attendees alone, whatever the calendar type.
        /// </summary>
        public Visibility AttendeesVisibility
        {
            get
            {
                if (this.SupportDataField.Attendees)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The alarm section follows Alarm from the settings that match the calendar type. The
        /// other alarm getters below use the same three-way branch.
        /// </summary>
        public Visibility AlarmVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this.SupportDataField.Alarm)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    if (_calendarItems.SupportTodoType.Alarm)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    if (_calendarItems.SupportDDayType.Alarm)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// The time-picker row shows when the alarm time type is All or PickerComboNone. Since
        /// ProfileAlarmTimeType holds one value, this row and the list, boolean and TypeB rows
        /// below mostly exclude each other.
        /// </summary>
        public Visibility ProfileAlarmTimeTypeVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if ((this.SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.All)
                        || (this.SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.PickerComboNone))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    if ((_calendarItems.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.All)
                        || (_calendarItems.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.PickerComboNone))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else //DDay
                {
                    if ((_calendarItems.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.All)
                        || (_calendarItems.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.PickerComboNone))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// The list combo shows for ListCombo. To-do items also show it for
        /// ListComboTimePickerClockPickerDatePicker, where the enable flags further down depend on
        /// the list selection.
        /// </summary>
        public Visibility ProfileAlarmListTypeVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this.SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ListCombo)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    if ((_calendarItems.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ListCombo)
                        || (_calendarItems.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ListComboTimePickerClockPickerDatePicker))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    if ((_calendarItems.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ListCombo))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Shows only for the Boolean alarm time type, whichever settings apply.
        /// </summary>
        public Visibility ProfileAlarmBooleanTypeVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this.SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.Boolean)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    if (_calendarItems.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.Boolean)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    if (_calendarItems.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.Boolean)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Shows only for TimePickerClockPicker. To-do items with the combined list-and-picker type
        /// do not show this row.
        /// </summary>
        public Visibility ProfileAlarmTypeBTypeVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this.SupportDataField.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TimePickerClockPicker)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)//ToDo
                {
                    if (_calendarItems.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TimePickerClockPicker)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else//DDay
                {
                    if (_calendarItems.SupportDDayType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.TimePickerClockPicker)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// The time part of the alarm shows when the supported alarm date is Time or TimeDate.
        /// </summary>
        public Visibility AlarmTimeOnlyVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if ((this.SupportDataField.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Time) || (this.SupportDataField.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    if ((_calendarItems.SupportTodoType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Time) || (_calendarItems.SupportTodoType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    if ((_calendarItems.SupportDDayType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Time) || (_calendarItems.SupportDDayType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Matches AlarmTimeOnlyVisibility, except for to-do items with the combined
        /// list-and-picker type, where enabling also depends on which alarm entry is selected.
        /// </summary>
        public bool AlarmTimeOnlyEnable
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if ((this.SupportDataField.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Time) || (this.SupportDataField.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    if (_calendarItems.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ListComboTimePickerClockPickerDatePicker)
                    {
                        // The time picker is enabled for any selection except the first entry of
                        // _alarmList. An empty _alarmList makes this index throw.
                        if ((_item.AlarmType != _alarmList[0].Name)
                            && ((_calendarItems.SupportTodoType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Time) || (_calendarItems.SupportTodoType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate)))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if ((_calendarItems.SupportTodoType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Time) || (_calendarItems.SupportTodoType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if ((_calendarItems.SupportDDayType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Time) || (_calendarItems.SupportDDayType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// The date part of the alarm shows when the supported alarm date is Date or TimeDate.
        /// </summary>
        public Visibility AlarmDateOnlyVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if ((this.SupportDataField.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Date)
                        || (this.SupportDataField.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    if ((_calendarItems.SupportTodoType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Date)
                        || (_calendarItems.SupportTodoType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    if ((_calendarItems.SupportDDayType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Date)
                        || (_calendarItems.SupportDDayType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Matches AlarmDateOnlyVisibility except in the same to-do combined case, which here
        /// requires the last list entry.
        /// </summary>
        public bool AlarmDateOnlyEnable
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if ((this.SupportDataField.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Date)
                        || (this.SupportDataField.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    if (_calendarItems.SupportTodoType.ProfileAlarmTimeType == EnumProfileAlarmTimeType.ListComboTimePickerClockPickerDatePicker)
                    {
                        // For example, with entries [A, B, C] and TimeDate support: A enables
                        // neither picker, B enables only the time, and C enables both.
                        if ((_item.AlarmType == _alarmList[_alarmList.Count - 1].Name)
                            && ((_calendarItems.SupportTodoType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Date)
                                || (_calendarItems.SupportTodoType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate)))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if ((_calendarItems.SupportTodoType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Date)
                            || (_calendarItems.SupportTodoType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if ((_calendarItems.SupportDDayType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.Date)
                        || (_calendarItems.SupportDDayType.ProfileAlarmSupportDate == EnumProfileAlarmSupportDate.TimeDate))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Follows SupportDataField.AllDay alone, whatever the calendar type.
        /// </summary>
        public Visibility AllDayVisibility
        {
            get
            {
                if (this.SupportDataField.AllDay)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// All-day can be toggled only when the field is supported and isPattern is false.
        /// </summary>
        public bool AllDayEnable
        {
            get
            {
                if (this.SupportDataField.AllDay)
                {
                    bool state = true;
                    // Starts from true and clears it when a pattern is active, so a supported
                    // field is still disabled in pattern mode.
                    state &= !this.isPattern;

                    return state;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Hidden when LanguageCode is 1, otherwise shown. The two getters below add further
        /// conditions.
        /// </summary>
        public Visibility YYMMDDVisibility
        {
            get
            {
                if (LanguageCode == 1)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
		
        /// <summary>
        /// Also hidden whenever the alarm date part is hidden, so it can never show without
        /// AlarmDateOnlyVisibility.
        /// </summary>
        public Visibility AlarmYYMMDDVisibility
        {
            get
            {
                if ((LanguageCode == 1) || (AlarmDateOnlyVisibility == Visibility.Collapsed))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Also hidden when RecurrenceIsNotPatternVisibility is collapsed, that is, when the
        /// matching settings support pattern recurrence.
        /// </summary>
        public Visibility UntilYYMMDDVisibility
        {
            get
            {
                if ((LanguageCode == 1) || (RecurrenceIsNotPatternVisibility == Visibility.Collapsed))
	            {
		            return Visibility.Collapsed;
	            }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// The exact inverse of AlarmIsNotSuperSetVisibility, which returns only Visible or
        /// Collapsed. This one is therefore visible precisely when _calendarItems.IsSuperSet is
        /// true.
        /// </summary>
        public Visibility AlarmSuperSetVisibility
        {
            get
            {
                if (AlarmIsNotSuperSetVisibility != Visibility.Visible)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Driven only by _calendarItems.IsSuperSet, whatever the calendar type.
        /// </summary>
        public Visibility AlarmIsNotSuperSetVisibility
        {
            get
            {
                if (_calendarItems.IsSuperSet)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Shares the AlarmCombo field with isSuperSetComboboxChecked, so writing either one
        /// changes both. Neither setter raises PropertyChanged.
        /// </summary>
        public bool AlarmComboBoxEnabled
        {
            get
            {
                return this.AlarmCombo;
            }
            set
            {
                this.AlarmCombo = value;
            }
        }

        /// <summary>
        /// A plain wrapper over _ddayAlarmTimePickerEnable, with no notification on set.
        /// </summary>
        public bool DDayAlarmTimePickerEnable
        {
            get
            {
                return this._ddayAlarmTimePickerEnable;
            }
            set
            {
                this._ddayAlarmTimePickerEnable = value;
            }
        }

        /// <summary>
        /// Shares the AlarmDate field with isSuperSetDatePickerChecked, so writing either one
        /// changes both. Neither raises PropertyChanged.
        /// </summary>
        public bool AlarmDatePickerEnabled
        {
            get
            {
                return this.AlarmDate;
            }
            set
            {
                this.AlarmDate = value;
            }
        }

        /// <summary>
        /// The no-end-date option exists only for schedule items, and only when repeatSupportType
        /// allows it.
        /// </summary>
        public Visibility UntildateCheckVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this.repeatSupportType.RecurrenceNoEndDate)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Schedule items follow SupportDataField. All other types follow the to-do Recurrence
        /// flag.
        /// </summary>
        public Visibility RecurrenceVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this.SupportDataField.Recurrence)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    if (_calendarItems.SupportTodoType.Recurrence)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// This getter and the next read the same flag with opposite results. For a given calendar
        /// type, exactly one of the two is visible.
        /// </summary>
        public Visibility RecurrenceIsPatternVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this.SupportDataField.RecurrenceIsPattern)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    if (_calendarItems.SupportTodoType.RecurrenceIsPattern)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
        }

        /// <summary>
        /// Visible when the matching settings do not support pattern recurrence.
        /// UntilYYMMDDVisibility depends on it.
        /// </summary>
        public Visibility RecurrenceIsNotPatternVisibility
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this.SupportDataField.RecurrenceIsPattern)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                else
                {
                    if (_calendarItems.SupportTodoType.RecurrenceIsPattern)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Needs repeatSupportType.RecurrenceExceptWeekend and must be outside pattern mode, that
        /// is, with RecurrenceIsPatternVisibility collapsed.
        /// </summary>
        public Visibility ExceptWeekendVisibility
        {
            get
            {
                if (this.repeatSupportType.RecurrenceExceptWeekend && this.RecurrenceIsPatternVisibility == Visibility.Collapsed)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Visible when the selected recurrence drop-down entry is the last one in
        /// RecurrenceDropDownList. Reading it also rebuilds PatternString, which raises
        /// PropertyChanged("PatternString").
        /// </summary>
        public Visibility RecurrencePatternStringVisibility
        {
            get
            {
                bool isPattern = false;

                // The Count check keeps an empty list from being indexed. In that case the result
                // is Collapsed and PatternString is left alone.
                if ((RecurrenceDropDownList.Count > 0) && RecurrenceDropDownType == RecurrenceDropDownList[RecurrenceDropDownList.Count - 1])
                {
                    // The text is rebuilt from _item on each read that matches, so it reflects the
                    // item's current recurrence fields.
                    PatternString = CreatePatternString(_item);
                    isPattern = true;
                }

                if (isPattern)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// A plain wrapper over _ExceptWeekendChecked, with no notification on set.
        /// </summary>
        public bool ExceptWeekendChecked
        {
            get
            {
                return this._ExceptWeekendChecked;
            }
            set
            {
                this._ExceptWeekendChecked = value;
            }
        }

        /// <summary>
        /// Another view of AlarmCombo, the same field as AlarmComboBoxEnabled.
        /// </summary>
        public bool isSuperSetComboboxChecked
        {
            get
            {
                return this.AlarmCombo;
            }
            set
            {
                this.AlarmCombo = value;
            }
        }

        /// <summary>
        /// Another view of AlarmDate, the same field as AlarmDatePickerEnabled.
        /// </summary>
        public bool isSuperSetDatePickerChecked
        {
            get
            {
                return this.AlarmDate;
            }
            set
            {
                this.AlarmDate = value;
            }
        }

        /// <summary>
        /// Icon0IsEnabled through Icon19IsEnabled each return one IsSupport flag of
        /// GetCurrentSupportType, read fresh on every access. The early return and the final true
        /// together equal that flag's value.
        /// </summary>
        public bool Icon0IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportCalendarIcon == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon1IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportRedexclamationmark == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon2IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportGreenexclamationmark == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon3IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportBlueexclamationmark == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon4IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportBouquet == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon5IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportCar == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon6IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportHeart == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon7IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportBeer == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon8IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportStart == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon9IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportBook == false)
                {
                    return false;
                }

                return true;
            }
        }
        /// <summary>
        /// Same pattern as the icons above: the result is IsSupportYellowflower as it stands when
        /// read.
        /// </summary>
        public bool Icon10IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportYellowflower == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon11IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportMilk == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon12IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportbirthdaycake == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon13IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportPresentbox == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon14IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportRedbouquet == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon15IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportCocktail == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon16IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportRabbit == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon17IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportMonkey == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon18IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportBeerbottle == false)
                {
                    return false;
                }

                return true;
            }
        }
        public bool Icon19IsEnabled
        {
            get
            {
                if (GetCurrentSupportType.IsSupportJoystick == false)
                {
                    return false;
                }

                return true;
            }
        }


        /// <summary>
        /// IconsChecked0 through IconsChecked8 map to slots 0 to 8 of iconCheck, so the array needs
        /// at least nine elements. The setters raise no PropertyChanged.
        /// </summary>
        public bool IconsChecked0
        {
            get
            {
                return this.iconCheck[0];
            }
            set
            {
                this.iconCheck[0] = value;
            }
        }
        public bool IconsChecked1
        {
            get
            {
                return this.iconCheck[1];
            }
            set
            {
                this.iconCheck[1] = value;
            }
        }
        public bool IconsChecked2
        {
            get
            {
                return this.iconCheck[2];
            }
            set
            {
                this.iconCheck[2] = value;
            }
        }
        public bool IconsChecked3
        {
            get
            {
                return this.iconCheck[3];
            }
            set
            {
                this.iconCheck[3] = value;
            }
        }
        public bool IconsChecked4
        {
            get
            {
                return this.iconCheck[4];
            }
            set
            {
                this.iconCheck[4] = value;
            }
        }
        public bool IconsChecked5
        {
            get
            {
                return this.iconCheck[5];
            }
            set
            {
                this.iconCheck[5] = value;
            }
        }
        public bool IconsChecked6
        {
            get
            {
                return this.iconCheck[6];
            }
            set
            {
                this.iconCheck[6] = value;
            }
        }
        public bool IconsChecked7
        {
            get
            {
                return this.iconCheck[7];
            }
            set
            {
                this.iconCheck[7] = value;
            }
        }
        /// <summary>
        /// Highest slot exposed, index 8. Slots beyond it are not reachable through these
        /// properties.
        /// </summary>
        public bool IconsChecked8
        {
            get
            {
                return this.iconCheck[8];
            }
            set
            {
                this.iconCheck[8] = value;
            }
        }
        #endregion Properties
    }
}
