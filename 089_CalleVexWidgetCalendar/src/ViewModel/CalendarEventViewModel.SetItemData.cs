/*
 * Loads a calendar item into the event editor's view-model state and rebuilds the lists and values
 * that depend on it. SetCalendarData does the loading: it sets the icon and lunar/solar choices,
 * the recurrence list and repeat-support entry, the date strings, the expiry option and the alarm
 * fields, and then makes the incoming item the current one. DropDownListChanged refills the two
 * recurrence name lists from the support type that matches the item's calendar type. The
 * ReturnDateTime and ReturnSunny helpers join a date string with an hour and minute into a
 * DateTime, turning lunar dates into solar ones first where needed. SetCalendarAlarm matches the
 * item's stored alarm to an alarm entry, and the two SetRecurrenceItem methods write recurrence
 * codes for a selected list index.
 */
using System;
using System.Globalization;
using System.Collections.ObjectModel;
using CalleVex.Common.Data;
using CalleVex.Common.Util;

namespace CalleVex.Widget.Calendar.ViewModel
{
    public partial class CalendarEventViewModel : WorkspaceViewModel
    {
        /// <summary>
        /// Both recurrence lists are filled with the same names from one support type. APPLE items
        /// use SupportDataField and every other calendar type uses _calendarItems.SupportTodoType.
        /// When that type is pattern-based, the pattern-edit entry is appended to
        /// _repeatpatternArray2 and the first name is removed from _recurrencePatternArray. For
        /// example, names [A, B, C] give [A, B, C, Edit] and [B, C].
        /// </summary>
        private void DropDownListChanged()
        {
            // The once label is formatted with the GetDayOfWeekResource text for the weekday of
            // the current item's start time.
            this._res_Once = string.Format(CalleVex.Common.Resources.Res.SCH_MainWnd_Once, new object[]
    {
                GetDayOfWeekResource(this._item.StartTime.DayOfWeek)
            });
            this._res_EveryDayOfWeek = CalleVex.Common.Resources.Res.SCH_Recurrence_Weekly;
            this._res_EveryDay = CalleVex.Common.Resources.Res.SCH_Recurrence_Monthly;
            this._res_EveryMonthDay = CalleVex.Common.Resources.Res.SCH_Recurrence_Yearly;
            // New collections replace the old ones on every call, so calling this again does not
            // pile up duplicate names.
            this._repeatpatternArray2 = new ObservableCollection<string>();
            this._recurrencePatternArray = new ObservableCollection<string>();
            if (this._item.CalendarType == CalendarEnumType.APPLE)
            {
                foreach (string text in this.SupportDataField.RecurrenceTypesArray)
                {
                    this._repeatpatternArray2.Add(text);
                    this._recurrencePatternArray.Add(text);
                }

                if (this.SupportDataField.RecurrenceIsPattern)
                {
                    this._repeatpatternArray2.Add(CalleVex.Common.Resources.Res.SCH_PatternEdit);
                    // RemoveAt(0) needs at least one recurrence name to have been added by the
                    // loop above.
                    this._recurrencePatternArray.RemoveAt(0);
                }
            }
            else
            {
                foreach (string todoRecurrenceType in this._calendarItems.SupportTodoType.RecurrenceTypesArray)
                {
                    this._repeatpatternArray2.Add(todoRecurrenceType);
                    this._recurrencePatternArray.Add(todoRecurrenceType);
                }

                if (this._calendarItems.SupportTodoType.RecurrenceIsPattern)
                {
                    this._repeatpatternArray2.Add(CalleVex.Common.Resources.Res.SCH_PatternEdit);
                    this._recurrencePatternArray.RemoveAt(0);
                }
            }
            // One notification is raised after both lists are complete.
            OnPropertyChanged("RecurrenceDropDownList");
        }

        /// <summary>
        /// A null item returns with nothing changed. Any exception goes to the outer catch and
        /// stops the method at the failing step, so fields set before it keep their new values and
        /// this._item is not replaced.
        /// </summary>
        private void SetCalendarData(CalleVex.Common.Data.CalendarItem setItem)
        {
            try
            {
                if (setItem == null)
                {
                    return;
                }
                // If the icon name matches none of the 20 entries, iconIndex stays 0 and the first icon
                // is checked.
                int iconIndex = 0;
                int i;
                // A non-empty IconType is searched for among the first 20 entries of _iconArray;
                // for example, a name equal to _iconArray[7] checks iconCheck[7] and raises
                // IconsChecked7. An empty or null IconType falls back to entry 4 when Type is "1"
                // and to entry 0 otherwise, and that fallback name is written back into setItem.
                if (setItem.IconType != null && setItem.IconType.Length > 0)
                {
                    for (i = 0; i < 20; i++)
                    {
                        if (setItem.IconType == this._iconArray[i])
                        {
                            iconIndex = i;
                            break;
                        }
                    }

                    this.iconCheck[iconIndex] = true;
                    // The notification name is built from the index, so index 0 raises
                    // "IconsChecked0" and index 19 raises "IconsChecked19".
                    string propertyNmae = "IconsChecked" + iconIndex;
                    OnPropertyChanged(propertyNmae);
                }
                else if (setItem.Type == "1")
                {
                    setItem.IconType = this._iconArray[4];
                    this.iconCheck[4] = true;
                    OnPropertyChanged("IconsChecked4");
                }
                else
                {
                    setItem.IconType = this._iconArray[0];
                    this.iconCheck[0] = true;
                    OnPropertyChanged("IconsChecked0");
                }

                // The label starts as solar and changes only for lunar or leap dates. An APPLE
                // item whose DateType is neither SOLAR, LUNAR nor LEAP leaves LunarSolarChecked as
                // it was.
                this._lunarsolar = CalleVex.Common.Resources.Res.SCH_Solar;
                if (setItem.CalendarType == CalendarEnumType.APPLE)
                {
                    if (setItem.DateType == "SOLAR")
                    {
                        LunarSolarChecked = false;
                    }
                    else if (setItem.DateType == "LUNAR" || setItem.DateType == "LEAP")
                    {
                        LunarSolarChecked = true;
                        // LEAP is handled inside the lunar branch: it sets the leap label and
                        // isLeap, while plain LUNAR sets only the lunar label.
                        if (setItem.DateType == "LEAP")
                        {
                            this._lunarsolar = CalleVex.Common.Resources.Res.PHB_CSV_Leaf;
                            this.isLeap = true;
                        }
                        else
                        {
                            this._lunarsolar = CalleVex.Common.Resources.Res.SCH_Lunar;
                        }
                    }
                }
                else if (setItem.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    // For DDAY items, any DateType other than LUNAR or LEAP, null included,
                    // unchecks lunar/solar. isleapstart is set only here and never in the APPLE
                    // branch.
                    if (setItem.DateType == "LUNAR")
                    {
                        LunarSolarChecked = true;
                        this._lunarsolar = CalleVex.Common.Resources.Res.SCH_Lunar;
                    }
                    else if (setItem.DateType == "LEAP")
                    {
                        LunarSolarChecked = true;
                        this.isleapstart = true;
                        this._lunarsolar = CalleVex.Common.Resources.Res.PHB_CSV_Leaf;
                        this.isLeap = true;
                    }
                    else
                    {
                        LunarSolarChecked = false;
                    }

                    // The basic date keeps its own lunar/solar state, separate from the main date.
                    // Any value other than LUNAR or LEAP, null included, is written back into
                    // setItem as "SOLAR".
                    if (setItem.BasicDateType == "LUNAR" || setItem.BasicDateType == "LEAP")
                    {
                        if (setItem.BasicDateType == "LEAP")
                        {
                            this._ddayBasicLunarsolar = CalleVex.Common.Resources.Res.PHB_CSV_Leaf;
                            this._isBaiscLeap = true;
                        }
                        else
                        {
                            this._ddayBasicLunarsolar = CalleVex.Common.Resources.Res.SCH_Lunar;
                        }

                        BasicLuniSolarChecked = true;
                    }
                    else
                    {
                        setItem.BasicDateType = "SOLAR";
                        BasicLuniSolarChecked = false;
                        this._ddayBasicLunarsolar = CalleVex.Common.Resources.Res.SCH_Solar;
                    }
                }
                ReAssembleRecurrenceList();
                this.repeatSupportType = new CalleVex.Common.Data.RepeatSupportType();
                CalleVex.Common.Data.SupportType supportType = this.GetCurrentSupportType;
                if (supportType != null && this.RecurrenceList.Count > 0 && this.Item.CalendarType == CalleVex.Common.Data.CalendarEnumType.APPLE)
                {
                    this.repeatSupportType = supportType.repeatInfoDictionary.GetValue(this.RecurrenceType);
                }
                else if (this._calendarItems.SupportTodoType.RecurrenceTypesArray != null && this._calendarItems.SupportTodoType.RecurrenceTypesArray.Count != 0)
                {
                    this.repeatSupportType = this._calendarItems.SupportTodoType.repeatInfoDictionary.GetValue(this.RecurrenceType);
                }
                // reminderIndex is set back to 0 before each branch below that fills it, so no
                // branch sees a value left by an earlier one.
                int reminderIndex = 0;
                this._item.Subject = setItem.Subject;
                this._item.Detail = setItem.Detail;
                this.isPatternAlready = false;
                // The start and end dates are stored before the four ReAssemble calls run.
                this._sunnyDate = ReturnDate(setItem.StartTime);
                this._endSunnyDate = ReturnDate(setItem.EndTime);
                ReAssemblesStartDateString();
                ReAssemblesEndDateString();
                ReAssembleUntilDateString();
                ReAssembleAlarmDateString();
                // An empty RecurrenceExpireType is written back as "2", so it reaches case 2 and
                // checks PatternNotEnd. Null skips the switch. Numbers other than 0, 1 and 2 check
                // nothing, and a non-numeric value makes int.Parse throw into the outer catch.
                if (setItem.RecurrenceExpireType == "")
                {
                    setItem.RecurrenceExpireType = "2";
                }
                if (setItem.RecurrenceExpireType != null)
                {
                    switch (int.Parse(setItem.RecurrenceExpireType))
                    {
                        case 0:
                            ExpiredChecked = true;
                            break;
                        case 1:
                            OcurrenceChecked = true;
                            break;
                        case 2:
                            PatternNotEndChecked = true;
                            break;
                    }
                }
                ReAssembleAlarmList();
                if (setItem.CalendarType == CalendarEnumType.APPLE || setItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    this._untilSunnyDate = ReturnDate(setItem.RecurrenceExpireDate);
                    reminderIndex = 0;
                    if (GetCurrentSupportType.ProfileAlarmSupportDate == CalleVex.Common.Data.EnumProfileAlarmSupportDate.FULL)
                    {
                        this._alarmSunnyDate = ReturnDate(setItem.AlarmTargetDate);
                        this._alarmHour = setItem.AlarmTargetDate.Hour;
                        this._alarmMinute = setItem.AlarmBeforeTargetTime.Minute;
                        // TryParse leaves reminderIndex at 0 when the matched alarm entry has no numeric
                        // Name.
                        int.TryParse(this.SetCalendarAlarm(setItem).Name, out reminderIndex);
                    }
                    else if (GetCurrentSupportType.ProfileAlarmSupportDate == CalleVex.Common.Data.EnumProfileAlarmSupportDate.YEAR)
                    {
                        this._alarmSunnyDate = ReturnDate(setItem.AlarmTargetDate);
                    }
                    else if (GetCurrentSupportType.ProfileAlarmSupportDate == CalleVex.Common.Data.EnumProfileAlarmSupportDate.TIME)
                    {
                        this._alarmHour = setItem.AlarmTargetDate.Hour;
                        this._alarmMinute = setItem.AlarmBeforeTargetTime.Minute;
                    }
                }
                this.ReAssembleAlarmType();
                if (setItem.CalendarType != CalendarEnumType.APPLE)
                {
                    if (setItem.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                    {
                        this._item.IsAllDay = setItem.IsAllDay;
                    }
                    else if (setItem.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                    {
                        // The checkbox is on for any AlarmType other than "0" and the empty
                        // string. Null also counts as on, because it equals neither of them.
                        this._isAlarmChecked = ((setItem.AlarmType != "0" && !(setItem.AlarmType == "")));
                        // When the alarm time type is NONE and the matched entry has a Name,
                        // isAlarm is true for a Name that parses above 0. A non-numeric Name
                        // throws into the outer catch.
                        if (this.GetCurrentSupportType.ProfileAlarmTimeType == CalleVex.Common.Data.EnumProfileAlarmTimeType.NONE && this.SetCalendarAlarm(setItem).Name != null)
                        {
                            this.isAlarm = (int.Parse(this.SetCalendarAlarm(setItem).Name) > 0);
                        }
                        reminderIndex = 0;
                        // From here the D-day support type is read directly from _calendarItems,
                        // while the check above used GetCurrentSupportType.
                        CalleVex.Common.Data.EnumProfileAlarmTimeType profileAlarmTimeType = this._calendarItems.SupportDDayType.ProfileAlarmTimeType;
                        // For BEFORECOUNT, the matched Name is used as an index into
                        // _reminderArray. For example, Name "2" sets the current item's AlarmType
                        // to _reminderArray[2].
                        if (profileAlarmTimeType == CalleVex.Common.Data.EnumProfileAlarmTimeType.BEFORECOUNT)
                        {
                            CalleVex.Common.Data.AlarmInfoData alarmInfoData = this.SetCalendarAlarm(setItem);
                            string name = alarmInfoData.Name;
                            if (name != null)
                            {
                                reminderIndex = int.Parse(name);
                                this._item.AlarmType = this._reminderArray[reminderIndex];
                            }
                        }
                        else if (profileAlarmTimeType == CalleVex.Common.Data.EnumProfileAlarmTimeType.NONE)
                        {
                            // A matched alarm without a Name leaves the alarm state as set above.
                            string alarmName = this.SetCalendarAlarm(setItem).Name;
                            if (alarmName != null)
                            {
                                reminderIndex = int.Parse(alarmName);
                                this._isAlarmChecked = (reminderIndex > 0);
                            }
                        }
                        reminderIndex = 0;
                        // Alarm date and time parts are copied only when _calendarItems is not a
                        // superset. They follow the same FULL, YEAR and TIME split as above, but
                        // read from SupportDDayType.
                        if (!this._calendarItems.IsSuperSet)
                        {
                            CalleVex.Common.Data.EnumProfileAlarmSupportDate profileAlarmSupportDate = this._calendarItems.SupportDDayType.ProfileAlarmSupportDate;
                            if (profileAlarmSupportDate == CalleVex.Common.Data.EnumProfileAlarmSupportDate.FULL)
                            {
                                this._alarmSunnyDate = this.ReturnDate(setItem.AlarmTargetDate);
                                this._alarmHour = setItem.AlarmTargetDate.Hour;
                                this._alarmMinute = setItem.AlarmBeforeTargetTime.Minute;
                                // A missing or non-numeric Name falls back to index 0 here instead
                                // of reaching the outer catch, so AlarmType becomes
                                // _reminderArray[0].
                                try
                                {
                                    reminderIndex = int.Parse(this.SetCalendarAlarm(setItem).Name);
                                }
                                catch
                                {
                                    reminderIndex = 0;
                                }
                                this._item.AlarmType = this._reminderArray[reminderIndex];
                            }
                            else if (profileAlarmSupportDate == CalleVex.Common.Data.EnumProfileAlarmSupportDate.YEAR)
                            {
                                this._alarmSunnyDate = this.ReturnDate(setItem.AlarmTargetDate);
                            }
                            else if (profileAlarmSupportDate == CalleVex.Common.Data.EnumProfileAlarmSupportDate.TIME)
                            {
                                this._alarmHour = setItem.AlarmTargetDate.Hour;
                                this._alarmMinute = setItem.AlarmBeforeTargetTime.Minute;
                            }
                        }
                    }
                }
                else
                {
                    // For APPLE items, only RecurrenceType "1" together with RecurrenceFlag 1
                    // turns on the except-weekend option. Any other combination leaves
                    // _ExceptWeekendChecked unchanged.
                    if (setItem.RecurrenceType == "1" && setItem.RecurrenceFlag == 1)
                    {
                        this._ExceptWeekendChecked = true;
                    }
                }
                // Some values above were written into the old this._item. This line replaces it,
                // so only values copied into fields or written to setItem survive. Icon and date
                // type defaults are written to setItem, so they are kept.
                this._item = setItem;
            }
            catch (Exception ex)
            {
                // The message and stack trace are logged at error level and the exception is not
                // rethrown, so callers get no sign that loading stopped partway.
                OBRARENLogger.Log(string.Format("[Calendar] msg : {0} {1}", ex.Message, ex.StackTrace), LOG_LEVEL.ERROR);
            }
        }

        /// <summary>
        /// The date is formatted as yyyy.MM.dd, then hour and minute are appended without zero
        /// padding; for example, 9 and 5 give " 9:5". The text is parsed with the ko-KR culture. If
        /// parsing fails, TryParse leaves default(DateTime), and that value is returned.
        /// </summary>
        private DateTime ReturnDateTime(DateTime date, int hour, int minute)
        {
            DateTime result = default(DateTime);
            string resultString = date.ToString("yyyy.MM.dd") + " " + hour + ":" + minute;
            DateTime.TryParse(resultString, CultureInfo.CreateSpecificCulture("ko-kr"), DateTimeStyles.None, out result);
            return result;
        }

        /// <summary>
        /// A minute value of 60 or more is carried into the hour once: hour 9 with minute 75
        /// becomes 10:15. Minute 130 becomes only 70, the parse then fails, and default(DateTime)
        /// is returned.
        /// </summary>
        private DateTime ReturnDateTime(string date, int hour, int minute)
        {
            DateTime result = default(DateTime);
            if (minute >= 60)
            {
                minute -= 60;
                hour++;
            }
            // The text is built as date, a space, then hour:minute with no padding; its meaning
            // depends on the date string the caller passes in.
            string resultString = string.Concat(new object[]
            {
                date,
                " ",
                hour,
                ":",
                minute
            });
            DateTime.TryParse(resultString, CultureInfo.CreateSpecificCulture("ko-kr"), DateTimeStyles.None, out result);
            return result;
        }

        /// <summary>
        /// Like the string ReturnDateTime, but when the current item's DateType is LUNAR or LEAP
        /// and the date is non-empty, the date is read as year.month.day in the lunar calendar. It
        /// is converted with SolarLunarConverter, using the leap flag for LEAP, and then combined
        /// with the hour and minute. Fewer than three dot-separated parts return default(DateTime).
        /// A lunar item with an empty date falls through to the solar parse.
        /// </summary>
        private DateTime ReturnSunnyDateTime(string date, int hour, int minute)
        {
            DateTime result = default(DateTime);
            if (minute >= 60)
            {
                minute -= 60;
                hour++;
            }
            if (this._item.DateType == "LUNAR" || this._item.DateType == "LEAP")
            {
                if (date != null && date.Length > 0)
                {
                    string[] array = date.Split(new char[]
                    {
                        '.'
                    });
                    if (array == null || array.Length < 3)
                    {
                        return result;
                    }
                    // int.Parse throws on a non-numeric part, and nothing in this method catches
                    // the exception, so it reaches the caller.
                    DateTime dateTime = SolarLunarConverter.LunarToSolarCalendar(int.Parse(array[0]), int.Parse(array[1]), int.Parse(array[2]), this._item.DateType == "LEAP");
                    result = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, hour, minute, 0);
                    return result;
                }
            }
            string resultString = string.Concat(new object[]
            {
                date,
                " ",
                hour,
                ":",
                minute
            });
            DateTime.TryParse(resultString, CultureInfo.CreateSpecificCulture("ko-kr"), DateTimeStyles.None, out result);
            return result;
        }

        /// <summary>
        /// Instead of carrying minutes into the hour, any hour above 23 or minute above 59 replaces
        /// both with testTime's values. For example, 25:10 with a testTime of 14:30 gives 14:30.
        /// The lunar conversion then works as in the three-argument version.
        /// </summary>
        private DateTime ReturnSunnyDateTime(DateTime testTime, string date, int hour, int minute)
        {
            DateTime result = default(DateTime);
            if (hour > 23 || minute > 59)
            {
                hour = testTime.Hour;
                minute = testTime.Minute;
            }
            if (this._item.DateType == "LUNAR" || this._item.DateType == "LEAP")
            {
                if (date != null && date.Length > 0)
                {
                    string[] array = date.Split(new char[]
                    {
                        '.'
                    });
                    if (array == null || array.Length < 3)
                    {
                        return result;
                    }
                    DateTime dateTime = SolarLunarConverter.LunarToSolarCalendar(int.Parse(array[0]), int.Parse(array[1]), int.Parse(array[2]), this._item.DateType == "LEAP");
                    result = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, hour, minute, 0);
                    return result;
                }
            }
            string resultString = string.Concat(new object[]
            {
                date,
                " ",
                hour,
                ":",
                minute
            });
            DateTime.TryParse(resultString, CultureInfo.CreateSpecificCulture("ko-kr"), DateTimeStyles.None, out result);
            return result;
        }

        /// <summary>
        /// The lunar and leap choice comes from the parameters instead of _item.DateType, so the
        /// D-day basic date can be converted on its own setting. isLeap alone is enough to trigger
        /// the lunar conversion.
        /// </summary>
        private DateTime ReturnSunnyBasicDateTime(string date, int hour, int minute, bool isLunar, bool isLeap)
        {
            DateTime result = default(DateTime);
            if (minute >= 60)
            {
                minute -= 60;
                hour++;
            }
            if (isLunar || isLeap)
            {
                if (date != null && date.Length > 0)
                {
                    string[] array = date.Split(new char[]
                    {
                        '.'
                    });
                    if (array == null || array.Length < 3)
                    {
                        return result;
                    }
                    DateTime dateTime = SolarLunarConverter.LunarToSolarCalendar(int.Parse(array[0]), int.Parse(array[1]), int.Parse(array[2]), isLeap);
                    result = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, hour, minute, 0);
                    return result;
                }
            }
            string resultString = string.Concat(new object[]
            {
                date,
                " ",
                hour,
                ":",
                minute
            });
            DateTime.TryParse(resultString, CultureInfo.CreateSpecificCulture("ko-kr"), DateTimeStyles.None, out result);
            return result;
        }

        /// <summary>
        /// Solar-only parse. An out-of-range hour or minute is replaced by both of testTime's
        /// values, as in ReturnSunnyDateTime with testTime.
        /// </summary>
        private DateTime ReturnDateTime(string date, int hour, int minute, DateTime testTime)
        {
            DateTime result = default(DateTime);
            if (hour > 23 || minute > 59)
            {
                hour = testTime.Hour;
                minute = testTime.Minute;
            }
            string resultString = string.Concat(new object[]
            {
                date,
                " ",
                hour,
                ":",
                minute
            });
            DateTime.TryParse(resultString, CultureInfo.CreateSpecificCulture("ko-kr"), DateTimeStyles.None, out result);
            return result;
        }

        /// <summary>
        /// Finds the alarm entry that matches the item's stored alarm. When nothing matches, it
        /// returns a new empty AlarmInfoData, whose Name callers may find null. alarmIndex tracks an
        /// index but is never returned.
        /// </summary>
        private CalleVex.Common.Data.AlarmInfoData SetCalendarAlarm(CalleVex.Common.Data.CalendarItem item)
        {
            int days = 0;
            int hours = 0;
            int minutes = 0;
            int alarmIndex = 0;
            CalleVex.Common.Data.AlarmInfoData alarmInfoData = new CalleVex.Common.Data.AlarmInfoData();
            if (item.CalendarType == CalleVex.Common.Data.CalendarEnumType.APPLE || item.CalendarType == CalleVex.Common.Data.CalendarEnumType.CALENDARTYPE_TODO)
            {
                CalleVex.Common.Data.EnumProfileAlarmTimeType profileAlarmTimeType = this.GetCurrentSupportType.ProfileAlarmTimeType;
                if (profileAlarmTimeType != CalleVex.Common.Data.EnumProfileAlarmTimeType.WEEK && profileAlarmTimeType != CalleVex.Common.Data.EnumProfileAlarmTimeType.WEEKDAYHOURMINUTE)
                {
                    if (profileAlarmTimeType != CalleVex.Common.Data.EnumProfileAlarmTimeType.BEFORECOUNT)
                    {
                        if (item.AlarmType != null)
                        {
                            if (item.AlarmType == "0" || item.AlarmType == "None")
                            {
                                if (this.GetCurrentSupportType != null && this.GetCurrentSupportType.AlarmInfoDatas != null && this.GetCurrentSupportType.AlarmInfoDatas.Count > 0)
                                {
                                    alarmInfoData = this.GetCurrentSupportType.AlarmInfoDatas[0];
                                }
                                alarmIndex = 0;
                                return alarmInfoData;
                            }
                        }
                        if (this.GetCurrentSupportType != null && this.GetCurrentSupportType.AlarmInfoDatas != null && this.GetCurrentSupportType.AlarmInfoDatas.Count > 0)
                        {
                            // Any other alarm type, null included, maps to the second entry.
                            alarmInfoData = this.GetCurrentSupportType.AlarmInfoDatas[1];
                        }
                        alarmIndex = 1;
                        return alarmInfoData;
                    }
                    foreach (CalleVex.Common.Data.AlarmInfoData alarmEntry in this.GetCurrentSupportType.AlarmInfoDatas)
                    {
                        // An empty-alarm type takes the first entry on the first pass of the loop.
                        // Otherwise Value is compared as text with AlarmMinutes, so AlarmMinutes
                        // 15 matches Value "15". When nothing matches, the new empty AlarmInfoData
                        // is returned.
                        if (item.AlarmType == "0" || item.AlarmType == "None" || item.AlarmType == "")
                        {
                            alarmInfoData = alarmEntry;
                            break;
                        }
                        if (alarmEntry.Value.CompareTo(item.AlarmMinutes.ToString()) == 0)
                        {
                            alarmInfoData = alarmEntry;
                            break;
                        }
                        alarmIndex++;
                    }
                    return alarmInfoData;
                }
                foreach (CalleVex.Common.Data.AlarmInfoData alarmEntry in this.GetCurrentSupportType.AlarmInfoDatas)
                {

                    // On a Name match, AlarmMinutes is also copied into _alarmMinute as a side
                    // effect, so this call changes view-model state and does not only look up an
                    // entry.
                    if (alarmEntry.Name.CompareTo(item.AlarmType) == 0)
                    {
                        this._alarmMinute = item.AlarmMinutes;
                        alarmInfoData = alarmEntry;
                        break;
                    }
                    alarmIndex++;
                }
                return alarmInfoData;
            }
            // For DDAY items, only "Time" and "BeforeTarget" pick a D-day entry, based on
            // AlarmBeforeTargetValue: 0, 1, 3 and 7 map to entries 1, 2, 3 and 4. Other values and
            // the other alarm types return the new empty AlarmInfoData.
            if (item.CalendarType != CalleVex.Common.Data.CalendarEnumType.CALENDARTYPE_TODO)
            {
                if (item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    if (item.AlarmType == "Week")
                    {
                        days = item.AlarmMinutes * 7;
                    }
                    else if (item.AlarmType == "Day")
                    {
                        days = item.AlarmMinutes;
                    }
                    else if (item.AlarmType == "Hour")
                    {
                        hours = item.AlarmMinutes;
                    }
                    else if (item.AlarmType == "Minute")
                    {
                        minutes = item.AlarmMinutes;
                    }
                    else if (item.AlarmType == "Time" || item.AlarmType == "BeforeTarget")
                    {
                        if (item.AlarmBeforeTargetValue == 0)
                        {
                            alarmInfoData = this._calendarItems.SupportDDayType.AlarmInfoDatas[1];
                            alarmIndex = 1;
                        }
                        else if (item.AlarmBeforeTargetValue == 1)
                        {
                            alarmInfoData = this._calendarItems.SupportDDayType.AlarmInfoDatas[2];
                            alarmIndex = 2;
                        }
                        else if (item.AlarmBeforeTargetValue == 3)
                        {
                            alarmInfoData = this._calendarItems.SupportDDayType.AlarmInfoDatas[3];
                            alarmIndex = 3;
                        }
                        else if (item.AlarmBeforeTargetValue == 7)
                        {
                            alarmInfoData = this._calendarItems.SupportDDayType.AlarmInfoDatas[4];
                            alarmIndex = 4;
                        }
                    }
                }
            }
            new TimeSpan(days, hours, minutes, 0);
            return alarmInfoData;
        }

        /// <summary>
        /// The defaults are set first (every 1, expire type "0", expire value 1) and the switch
        /// then overrides them. Index 0 clears recurrence with expire type "2". Index 1 selects
        /// type "1" and index 2 selects type "2", both with expire type "2". Index 3 selects type
        /// "3" and index 4 selects type "5", and both keep expire type "0". Any other index keeps
        /// the defaults and leaves RecurrenceType unchanged.
        /// </summary>
        private void SetRecurrenceItem(CalleVex.Common.Data.CalendarItem item, int index)
        {
            item.RecurrenceEvery = 1;
            item.RecurrenceExpireType = "0";
            item.RecurrenceExpireValue = 1;
            switch (index)
            {
                case 0:
                    item.RecurrenceType = "0";
                    item.RecurrenceExpireType = "2";
                    item.RecurrenceExpireValue = 0;
                    item.RecurrenceFlag = 0;
                    item.RecurrenceEvery = 0;
                    break;
                case 1:
                    item.RecurrenceType = "1";
                    item.RecurrenceEvery = 1;
                    item.RecurrenceExpireType = "2";
                    break;
                case 2:
                    item.RecurrenceType = "2";
                    item.RecurrenceExpireType = "2";
                    this.SetRecurrenceWeek();
                    break;
                case 3:
                    item.RecurrenceType = "3";
                    this.SetRecurrenceMonth();
                    break;
                case 4:
                    item.RecurrenceType = "5";
                    this.SetRecurrenceYearly();
                    break;
            }
        }

        /// <summary>
        /// Unlike SetRecurrenceItem, this does not reset the every and expire fields except for
        /// index -1, which clears recurrence. Index 0 selects type "1" and index 1 selects type
        /// "2". Index 2 keeps type "4" as by-day or otherwise selects "3" by date. Index 3 keeps
        /// type "6" as by-day or otherwise selects "5" by date. Each case then raises notifications
        /// for the choices it changed.
        /// </summary>
        private void SetRecurrenceItem2(CalleVex.Common.Data.CalendarItem item, int index)
        {
            switch (index)
            {
                case -1:
                    item.RecurrenceType = "0";
                    item.RecurrenceExpireType = "2";
                    item.RecurrenceExpireValue = 0;
                    item.RecurrenceFlag = 0;
                    item.RecurrenceEvery = 0;
                    break;
                case 0:
                    item.RecurrenceType = "1";
                    this.ByDateChecked = true;
                    OnPropertyChanged("ByDateChecked");
                    break;
                case 1:
                    item.RecurrenceType = "2";
                    this.ByDateChecked = true;
                    this.SetRecurrenceWeek();
                    OnPropertyChanged("ByDateChecked");
                    // The seven weekday notifications are raised after SetRecurrenceWeek has run.
                    OnPropertyChanged("EverySundayChecked");
                    OnPropertyChanged("EveryMondayChecked");
                    OnPropertyChanged("EveryTuesdayChecked");
                    OnPropertyChanged("EveryWednesdayChecked");
                    OnPropertyChanged("EveryThursdayChecked");
                    OnPropertyChanged("EveryFridayChecked");
                    OnPropertyChanged("EverySaturdayChecked");
                    break;
                case 2:
                    if (item.RecurrenceType == "4")
                    {
                        item.RecurrenceType = "4";
                        this.ByDayChecked = true;
                        OnPropertyChanged("ByDayChecked");
                    }
                    else
                    {
                        item.RecurrenceType = "3";
                        this.ByDateChecked = true;
                        OnPropertyChanged("ByDateChecked");
                    }
                    // RecurrenceEvery is taken from the start month of this._item, not of the item
                    // argument; a start in month 4 stores 4.
                    item.RecurrenceEvery = this._item.StartTime.Month;
                    this.SetRecurrenceMonth();
                    break;
                case 3:
                    // Type "6" is already in the item, so only the by-day choice is set, and the
                    // type is left as it is.
                    if (item.RecurrenceType == "6")
                    {
                        this.ByDayChecked = true;
                        OnPropertyChanged("ByDayChecked");
                    }
                    else
                    {
                        item.RecurrenceType = "5";
                        this.ByDateChecked = true;
                        OnPropertyChanged("ByDateChecked");
                    }
                    item.RecurrenceEvery = 1;
                    this.SetRecurrenceYearly();
                    break;
            }
        }
    }
}
