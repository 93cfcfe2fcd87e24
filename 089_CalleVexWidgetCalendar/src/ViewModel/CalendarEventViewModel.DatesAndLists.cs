/*
 * Binds the calendar entry editor's date, category, priority, status, sensitivity and recurrence
 * fields to the `_item` being edited. Date setters parse the text held in their string fields into
 * `DateTime` values, taking lunar input into account where the entry or support settings call for
 * it. They check the result against the start time, the recurrence pattern and the recurrence
 * expiry date, and either commit it or restore the displayed text and show a popup. The
 * `ReAssemble*` helpers rebuild those display strings from `_item`, writing lunar `year.MM.dd`
 * when `DateType` is `LUNAR` or `LEAP`. `ReAssembleRecurrenceList` fills `_recurrenceList` from
 * the support arrays and trims it per platform. `RecurrenceType` then maps `_item`'s recurrence
 * codes to positions in that list, and maps a chosen label's position back, so the list has to be
 * built before either accessor is used.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using DevComponents.WpfSchedule;
using System.Windows;
using System.Resources;
using System.Collections.ObjectModel;
using System.Globalization;
using CalleVex.UI.Dialogs;

namespace CalleVex.Widget.Calendar.ViewModel
{
    public partial class CalendarEventViewModel : WorkspaceViewModel
    {
        /// <summary>
        /// Setter turns the end-date text into `_item.EndTime`, keeping the existing end hour and
        /// minute, and passes it through up to three checks before committing.
        /// </summary>
        public string EndSunnyDate
        {
            get
            {
                return _endSunnyDate;
            }
            set
            {
                // The raw text is stored before any check, so `_endSunnyDate` keeps what was
                // entered even when a check below rejects it and returns early.
                _endSunnyDate = value;
                Trace.WriteLine(string.Format("/////////////////////////_item.RecurrenceType = {0}", _item.RecurrenceType));                

                // With end-date editing disabled on a non-solar entry, the end text is replaced by
                // `_sunnyDate`, so the end date follows that value instead of the entered text.
                if (EndDateEnabled == false && _item.DateType != "SOLAR")
                    _endSunnyDate = _sunnyDate;

                // Only the date part comes from the text; the time of day is taken from the
                // current `_item.EndTime`, e.g. text for a new day plus an old end of 14:30 gives
                // that day at 14:30.
                DateTime _convertedDateTime = ReturnSunnyDateTime(_endSunnyDate, _item.EndTime.Hour, _item.EndTime.Minute);

                // When `DateTimeCompare` rejects the start/end pair for a non-anniversary entry,
                // the end is pulled back to the start's date with the end's hour and minute, and
                // an error popup is shown. Processing then continues with that adjusted value
                // instead of stopping.
                if (DateTimeCompare(_item.StartTime, _convertedDateTime) == false && _item.CalendarType != CalendarEnumType.CALENDARTYPE_ANNIVERSARY)                
                {
                        _convertedDateTime = ReturnDateTime(_item.StartTime, _item.EndTime.Hour, _item.EndTime.Minute);
                        string message = string.Format(Res.SCH_ERR_DURINGTIME, Res.SCH_EndDate, Res.SCH_StartDate);
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.OK, message, "", MessageBoxOption.None);
                }

                

                // The recurrence check is skipped while `_isFirstEndSunnyDate` is still true; the
                // flag is cleared only after a value is committed below, so the first assignment
                // always goes through without this check.
                if (_isFirstEndSunnyDate == false && (IsValidRecurrence(_item.StartTime, _convertedDateTime) == false))
                {

                    // `_item.EndTime` is still the old value here, so rebuilding the string and
                    // raising `sEndDateString` puts the previous end date back on screen.
                    ReAssemblesEndDateString();
                    OnPropertyChanged("sEndDateString");

                    // The popup is posted at `ContextIdle` priority, so it opens only after the
                    // dispatcher has finished the current binding update instead of interrupting
                    // it.
                    View.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (Action)(() =>
                    {
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.OK, Res.SCH_RecurrenceValid, "", MessageBoxOption.None);
                    }));

                    return;
                }

                
                //레퍼런시블 엔드 다이렉트
                if (UntilDateStringVisibility == System.Windows.Visibility.Visible &&
                   (RecurrenceIsNotPatternVisibility == System.Windows.Visibility.Visible) && UntilDateEnabled)
                {
                    // When an until date is shown and editable, the new end date may not fall
                    // after the recurrence expiry date by `DateTimeCompare`; a rejected value
                    // restores the old text and defers the popup the same way as above.
                    if (DateTimeCompare(_convertedDateTime.Date, _item.RecurrenceExpireDate.Date) == false)
                    {
                        ReAssemblesEndDateString();
                        OnPropertyChanged("sEndDateString");

                        View.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (Action)(() =>
                        {
                            WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.OK, Res.SCH_RecurrenceEndValid, "", MessageBoxOption.None);
                        }));
                        
                        return;
                    }
                        
                }

                // Commit point: only input that passed the checks above, or was adjusted by the
                // first one, reaches `_item.EndTime`.
                _item.EndTime = _convertedDateTime;
                _isFirstEndSunnyDate = false;

                // For anniversaries the start is moved to midnight of the new end date, so start
                // and end stay on the same day.
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_ANNIVERSARY)
                {
                    _item.StartTime = _convertedDateTime.Date;

                    // Anniversary labelling: the leap label is shown when lunar mode is on and
                    // both leap-day flags hold. An entry that was `LEAP` but whose start is no
                    // longer a leap day is switched back to `LUNAR` with the lunar label.
                    if (LunarSolarChecked && IsStartCurrentLeapDay && IsStartLeapDay)
                    {
                        LunarSolarString = Res.PHB_CSV_Leaf;
                    }
                    else
                    if (_item.DateType == "LEAP" && LunarSolarString == Res.PHB_CSV_Leaf && IsStartLeapDay == false)
                    {
                        LunarSolarString = Res.SCH_Lunar;
                        _item.DateType = "LUNAR";
                    }
                }

                // Refreshes the display string from the committed end time and notifies both the
                // string and this property.
                ReAssemblesEndDateString();
                OnPropertyChanged("sEndDateString");
                OnPropertyChanged("EndSunnyDate");
            }
        }

        /// <summary>
        /// Only stores the text and notifies; unlike `EndSunnyDate` it writes nothing to `_item`.
        /// </summary>
        public string EndLuniDate
        {
            get
            {
                return _endLuniDate;
            }
            set
            {
                _endLuniDate = value;
                OnPropertyChanged("EndLuniDate");
            }

        }
        

        /// <summary>
        /// Getter always rebuilds the text from `_item.BasicDate`, so any value assigned through
        /// the setter is replaced on the next read.
        /// </summary>
        public string sBasicDateString
        {
            get
            {
                // Lunar and leap entries show the converted lunar date with the year unpadded and
                // month and day padded to two digits, e.g. converter output 2024, 3, 5 gives
                // "2024.03.05". Solar entries show the stored date directly.
                if (_item.BasicDateType == "LUNAR" || _item.BasicDateType == "LEAP")
                {
                    int year;
                    int month;
                    int day;
                    bool leap;
                    SolarLunarConverter.SolarToLunarCalendar(_item.BasicDate.Year, _item.BasicDate.Month, _item.BasicDate.Day,
                     out leap, out year, out month, out day);
                    _basicDateString = string.Format("{0}.{1}.{2}", year.ToString(), month.ToString("00"), day.ToString("00"));
                }
                else
                {
                    _basicDateString = _item.BasicDate.ToString("yyyy.MM.dd");
                }

                return _basicDateString;
            }
            set
            {
                _basicDateString = value;
                OnPropertyChanged("sBasicDateString");
            }
        }

        /// <summary>
        /// Setter does not parse the incoming value; it re-reads `_basicDateString`, so the text
        /// must already be in that field (through `sBasicDateString`) before this is assigned.
        /// </summary>
        public string BasicSunnyDate
        {
            get
            {
                return _basicSunnyDate;
            }
            set
            {

                _basicSunnyDate = value;

                // The lunar and leap flags passed to the parser come from the date type before
                // this assignment. The type is updated only afterwards, from the check box state.
                _item.BasicDate = ReturnSunnyBasicDateTime(_basicDateString, 0, 0, _item.BasicDateType == "LUNAR", _item.BasicDateType == "LEAP");

                // The date type and the lunar/leap label are chosen from `BasicLuniSolarChecked`
                // and `IsBasicLeapDay`; in the solar case only the type changes and
                // `_ddayBasicLunarsolar` keeps its previous text.
                if (BasicLuniSolarChecked)
                {
                    if (IsBasicLeapDay)
                    {
                        _item.BasicDateType = "LEAP";
                        _ddayBasicLunarsolar = Res.PHB_CSV_Leaf;
                    }
                    else
                    {
                        _item.BasicDateType = "LUNAR";
                        _ddayBasicLunarsolar = Res.SCH_Lunar;
                    }
                }
                else
                {
                    _item.BasicDateType = "SOLAR";
                }

                OnPropertyChanged("sBasicDateString");
                OnPropertyChanged("DdayBasicLunarSolarString");
            }
        }

        /// <summary>
        /// Stores and notifies only; nothing is written to `_item`.
        /// </summary>
        public string BasicLuniDate
        {
            get
            {
                return _basicLuniDate;
            }
            set
            {
                _basicLuniDate = value;
                OnPropertyChanged("BasicLuniDate");
            }
        }

        /// <summary>
        /// Setting this only stores the text; `UntilSunnyDate`'s setter is what parses
        /// `_untilDateString` into `_item.RecurrenceExpireDate`.
        /// </summary>
        public string UntilDateString
        {
            get
            {
                return _untilDateString;
            }
            set
            {
                _untilDateString = value;
                OnPropertyChanged("UntilDateString");
            }
        }

        /// <summary>
        /// Setter commits the recurrence expiry date, again parsing `_untilDateString` rather than
        /// the passed value, then applies the end-date check and the yearly upper bound.
        /// </summary>
        public string UntilSunnyDate
        {
            get
            {
                return _untilSunnyDate;
            }
            set
            {
                _untilSunnyDate = value;
                DateTime _convertedDateTime = new DateTime();                
                // Lunar-aware parsing is used only when the support settings allow a lunar until
                // date; otherwise the text is read as a plain solar date.
                if (SupportDataField.RecurrenceUntilDateLunar)
                {
                    _convertedDateTime = ReturnSunnyDateTime(_untilDateString, _item.EndTime.Hour, _item.EndTime.Minute);
                }
                else
                {
                    _convertedDateTime = ReturnDateTime(_untilDateString, _item.EndTime.Hour, _item.EndTime.Minute);
                }

                //레퍼런시블 엔드 다이렉트
                if (UntilDateStringVisibility == System.Windows.Visibility.Visible &&
                   (RecurrenceIsNotPatternVisibility == System.Windows.Visibility.Visible) && UntilDateEnabled)
                {
                    // The expiry date may not come before the end date by `DateTimeCompare`. On
                    // rejection the old expiry date is left in place, its text is rebuilt and the
                    // popup is shown at once, not deferred.
                    if (DateTimeCompare(_item.EndTime.Date, _convertedDateTime.Date) == false)
                    {
                        ReAssembleUntilDateString();
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.OK, Res.SCH_RecurrenceEndValid, "", MessageBoxOption.None);
                        OnPropertyChanged("UntilDateString");
                        return;
                    }
                }

                _item.RecurrenceExpireDate = _convertedDateTime;
                

                // A positive `RecurrenceExpireMaxDate` is a year limit: the bound is one minute
                // before 1 January of that year, e.g. 2037 gives 2036-12-31 23:59. Later expiry
                // dates are clamped to it and the displayed text is rebuilt.
                if (repeatSupportType.RecurrenceExpireMaxDate > 0)
                {
                    DateTime maxDate = new DateTime(repeatSupportType.RecurrenceExpireMaxDate, 1, 1).AddMinutes(-1);
                    if (maxDate.CompareTo(_item.RecurrenceExpireDate) < 0)
                    {
                        _item.RecurrenceExpireDate = maxDate;
                        ReAssembleUntilDateString();
                        OnPropertyChanged("UntilDateString");
                    }
                }
                
                OnPropertyChanged("UntilSunnyDate");
            }
        }

        /// <summary>
        /// Stores and notifies only; nothing is written to `_item`.
        /// </summary>
        public string UntilLuniDate
        {
            get
            {
                return _untilLuniDate;
            }
            set
            {
                _untilLuniDate = value;
                OnPropertyChanged("UntilLuniDate");
            }

        }

        /// <summary>
        /// Depends only on the support flag `RecurrenceExpiryDate`, not on the entry itself.
        /// </summary>
        public System.Windows.Visibility UntilDateStringVisibility
        {
            get
            {
                if (repeatSupportType.RecurrenceExpiryDate == false)
                {
                    return System.Windows.Visibility.Collapsed;
                }
                else
                {
                    return System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// True only for a recurring entry, meaning a `RecurrenceType` other than null, "" or "0".
        /// When the until-date check box is visible, that box must also be ticked. With the box
        /// hidden, recurrence alone decides.
        /// </summary>
        public bool UntilDateEnabled
        {
            get
            {
                bool bEnabled = false;

                if (Item.RecurrenceType != "" && Item.RecurrenceType != null
                    && Item.RecurrenceType != "0")
                {
                    bEnabled = true;
                }

                if (((UntildateCheckVisibility == System.Windows.Visibility.Visible)
                   && (IsUntilDate == false)))
                    bEnabled = false;

                return bEnabled;
            }


        }

        /// <summary>
        /// Same recurrence test as `UntilDateEnabled` but without the check-box condition, so the
        /// check box itself can be enabled while the date field stays disabled.
        /// </summary>
        public bool IsCheckUntilDateEnabled
        {
            get
            {
                if (Item.RecurrenceType != "" && Item.RecurrenceType != null
                    && Item.RecurrenceType != "0")
                {
                    return true;
                }
                return false;
            }


        }


        /// <summary>
        /// Stores the text only; `AlarmSunnyDate`'s setter is what writes the alarm date to
        /// `_item`.
        /// </summary>
        public string AlarmDateString
        {
            get
            {
                return _alarmDateString;
            }
            set
            {

                _alarmDateString = value;
                OnPropertyChanged("AlarmDateString");
            }
        }

        /// <summary>
        /// Setter parses the text as a solar date with no lunar handling, combined with
        /// `_alarmHour` and `_alarmMinute`, and raises `AlarmDateString` rather than this property.
        /// </summary>
        public string AlarmSunnyDate
        {
            get
            {
                return _alarmSunnyDate;
            }
            set
            {
                _alarmSunnyDate = value;
                DateTime _convertedDateTime = ReturnDateTime(_alarmSunnyDate, _alarmHour, _alarmMinute);
                _item.AlarmTargetDate = _convertedDateTime;

                OnPropertyChanged("AlarmDateString");
            }
        }
        
        /// <summary>
        /// Stores and notifies only; nothing is written to `_item`.
        /// </summary>
        public string AlarmLuniDate
        {
            get
            {
                return _alarmLuniDate;
            }
            set
            {
                _alarmLuniDate = value;
                OnPropertyChanged("AlarmLuniDate");
            }
        }
        

        /// <summary>
        /// Reads and writes the same `_calendarItems.CategoryItems` collection as
        /// `CategoryAddedList`, so both bindings see one instance.
        /// </summary>
        public ObservableCollection<CategoryItem> CategoryList
        {
            get
            {
                return _calendarItems.CategoryItems;
            }
            set
            {
                _calendarItems.CategoryItems = value;
            }
        }

        /// <summary>
        /// Alias of `CategoryList`: assigning through either property replaces the collection seen
        /// by both.
        /// </summary>
        public ObservableCollection<CategoryItem> CategoryAddedList
        {
            get
            {
                return _calendarItems.CategoryItems;
            }
            set
            {
                _calendarItems.CategoryItems = value;
            }
        }

        public string CategoryNamesString
        {
            get
            {
                return _item.CategoryNames;
            }
            set
            {
                _item.CategoryNames = value;
            }
        }

        /// <summary>
        /// Maximum category length in bytes. Events use the current support type's limit and every
        /// other entry type uses the to-do support limit.
        /// </summary>
        public int NewCategoryMax
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                    return GetCurrentSupportType.CategoryMaxBytes;
                else return _calendarItems.SupportTodoType.CategoryMaxBytes;
            }
        }
        
        public List<string> PriorityList
        {
            get
            {
                return _calendarItems.SupportTodoType.ProrityArray;
            }
        }

        /// <summary>
        /// Getter both reads and normalises `_item`: an empty `Priority` becomes "0" and a `NONE`
        /// priority type becomes `HIGH`, so merely displaying the entry can change it.
        /// </summary>
        public string Priority
        {
            get
            {
                int count = 0;

                if (_item.Priority == "")
                    _item.Priority = "0";//디폴트 젤 쉬운거
                if (_item.PriorityType == PriorityEnumType.NONE)
                {
                    _item.PriorityType = PriorityEnumType.HIGH;
                }

                // The label returned sits at the position equal to the priority enum's numeric
                // value in `PriorityList`. A value beyond the list's end yields "-1".
                foreach (string priority in PriorityList)
                {
                    if (_item.PriorityType == (PriorityEnumType)count)
                    {
                        return priority;
                    }

                    count++;
                }
                return "-1";
            }
            set
            {
                // Setter maps a label back to the enum by its position in `PriorityList`. An
                // unknown label sets the `Priority` string to "-1" but leaves `PriorityType`
                // unchanged and raises no notification.
                int count = 0;
                foreach (string priority in PriorityList)
                {
                    if (priority == value)
                    {
                        _item.PriorityType = (PriorityEnumType)count;
                        OnPropertyChanged("Priority");
                        return;
                    }

                    count++;
                }
                _item.Priority = "-1";
            }
        }

        /// <summary>
        /// Two-state view of priority: true exactly when the type is `HIGH`.
        /// </summary>
        public bool IsPriority
        {
            get
            {
                if (_item.PriorityType != PriorityEnumType.HIGH)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            set
            {
                // Both the string code and the enum are written so they stay in step: "2"/`HIGH`
                // for true, "1"/`LOW` for false.
                if (value == true)
                {
                    _item.Priority = "2";
                    _item.PriorityType = PriorityEnumType.HIGH;
                }
                else
                {
                    _item.Priority = "1";
                    _item.PriorityType = PriorityEnumType.LOW;
                }
            }
        }


        public List<DetailInfoData> StatusList
        {
            get
            {
                return SupportDataField.StatusArray;
            }
        }

        /// <summary>
        /// Getter fills in "Busy" for an empty or null status, then returns the list entry whose
        /// name matches ignoring case, or null when none does.
        /// </summary>
        public DetailInfoData Status
        {
            get
            {
                if (_item.Status == "" || _item.Status == null)
                    _item.Status = "Busy";

                foreach (DetailInfoData status in StatusList)
                {
                    if (_item.Status.ToUpper() == status.Name.ToUpper())
                    {
                        return status;
                    }
                }
                return null;
            }
            set
            {

                // Setter matching is case-sensitive, unlike the getter. A value whose name is
                // absent from `StatusList` sets the status to "Free".
                foreach (DetailInfoData data in StatusList)
                {
                    if (data.Name == value.Name)
                    {
                        _item.Status = value.Name;
                        return;
                    }
                }
                _item.Status = "Free";

            }
        }

        public List<DetailInfoData> SensitivityList
        {
            get
            {
                // Entries that are neither events nor to-dos get a null list, which the
                // Sensitivity accessors skip.
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    return SupportDataField.SensitivityArray;
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    return _calendarItems.SupportTodoType.SensitivityArray;
                }

                return null;
            }
        }

        /// <summary>
        /// Getter returns null when the entry type has no sensitivity list. Otherwise an empty or
        /// null sensitivity is defaulted to "Normal" and matched against the names ignoring case.
        /// </summary>
        public DetailInfoData Sensitivity
        {
            get
            {
                int count = 0;
                if (SensitivityList == null)
                    return null;
                if (_item.Sensitivity == "" || _item.Sensitivity == null)
                    _item.Sensitivity = "Normal";

                foreach (DetailInfoData sensitivity in SensitivityList)
                {
                    if (_item.Sensitivity.ToUpper() == sensitivity.Name.ToUpper())
                    {
                        return sensitivity;
                    }
                    count++;
                }
                return null;
            }
            set
            {
                // Setter matching is case-sensitive; only a matched name raises `Sensitivity`, and
                // an unmatched one stores "-1" without notifying.
                if (SensitivityList == null)
                    return;
                foreach (DetailInfoData data in SensitivityList)
                {

                    if (data.Name == value.Name)
                    {
                        _item.Sensitivity = value.Name; OnPropertyChanged("Sensitivity");
                        return;
                    }
                }
                _item.Sensitivity = "-1";
            }
        }


        /// <summary>
        /// Has no setter and never replaces the collection after first creation;
        /// `ReAssembleRecurrenceList` refills the same instance so bound controls keep their
        /// source.
        /// </summary>
        public ObservableCollection<string> RecurrenceList
        {
            get
            {
                return _recurrenceList;
            }
        }
       
        /// <summary>
        /// Creates the collection once, then clears and refills it in place, so bound controls see
        /// collection-change events rather than a new list.
        /// </summary>
        private void ReAssembleRecurrenceList()
        {
            if (_recurrenceList == null)
            {
                _recurrenceList = new ObservableCollection<string>();
            }
            _recurrenceList.Clear();

            // Events take their labels from the schedule support array and every other type from
            // the to-do support array.
            if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                foreach (string _pattern in SupportDataField.RecurrenceTypesArray)
                {
                    _recurrenceList.Add(_pattern);
                }                
            }
            else
            {
                foreach (string _pattern in _calendarItems.SupportTodoType.RecurrenceTypesArray)
                {
                    _recurrenceList.Add(_pattern);
                }                
            }
            
            // Only Android trims or edits the labels; other platforms keep the support array as
            // is.
            if (_calendarItems.Platform == "Android")
            {
                if (_item.DateType == "LUNAR")
                {
                    // For lunar Android entries with at least six labels, index 2 is removed
                    // first, then index 4 or 3 of the shortened list. E.g. without the two-week
                    // label, [a0,a1,a2,a3,a4,a5] loses a2 and then a4, leaving [a0,a1,a3,a5].
                    if (_recurrenceList.Count >= 6)
                    {
                        _recurrenceList.RemoveAt(2);
                        _recurrenceList.RemoveAt(_recurrenceList.Contains(Res.SCH_MainWnd_Repeat_EveryTwoWeeks) ? 4 : 3);
                    }
                    
                    
                }
                else if (_item.DateType == "LEAP")
                {
                    // Leap entries get the same two removals as lunar ones and also lose their
                    // last label.
                    if (_recurrenceList.Count >= 6)
                    {
                        _recurrenceList.RemoveAt(2);
                        _recurrenceList.RemoveAt(_recurrenceList.Contains(Res.SCH_MainWnd_Repeat_EveryTwoWeeks) ? 4 : 3);
                        _recurrenceList.RemoveAt(_recurrenceList.Count - 1);
                    }
                }
                else
                {
                    // Solar Android entries have their monthly label, at index 5 in an eight-entry
                    // list or index 4 otherwise, replaced by "Monthly (week-of-month day-name)"
                    // built from the start date.
                    _recurrenceList[_recurrenceList.Count == 8 ? 5 : 4] = string.Format("{0} ({1} {2})", Res.SCH_Recurrence_Monthly, GetWeekOfMonth(_item.StartTime), DateHelper.GetDayName(_item.StartTime.DayOfWeek));
                    // A weekend start removes the label equal to the schedule array's entry at
                    // index 2; `Remove` matches by value, so nothing happens when that label is
                    // not in the list.
                    if (_item.StartTime.DayOfWeek == DayOfWeek.Sunday || _item.StartTime.DayOfWeek == DayOfWeek.Saturday)
                    {
                        //Week Of month
                        _recurrenceList.Remove(SupportDataField.RecurrenceTypesArray[2]);
                    }
                }
            }
        }

        /// <summary>
        /// Same lunar/solar rule and format as the end and basic date strings, applied to
        /// `_item.StartTime`.
        /// </summary>
        private void ReAssemblesStartDateString()
        {
            if (_item.DateType == "LUNAR" || _item.DateType == "LEAP")
            {
                int year;
                int month;
                int day;
                bool leap;
                SolarLunarConverter.SolarToLunarCalendar(_item.StartTime.Year, _item.StartTime.Month, _item.StartTime.Day,
                 out leap, out year, out month, out day);
                _startDateString = string.Format("{0}.{1}.{2}", year.ToString(), month.ToString("00"), day.ToString("00"));
            }
            else
            {
                _startDateString = _item.StartTime.ToString("yyyy.MM.dd");
            }
            
        }

        /// <summary>
        /// A lunar expiry date is shown only when the support settings allow it and the entry
        /// itself is `LUNAR` or `LEAP`; every other combination shows the solar date.
        /// </summary>
        private void ReAssembleUntilDateString()
        {
            bool bLunar = SupportDataField.RecurrenceUntilDateLunar;

            if (bLunar == true)
            {
                if (_item.DateType == "LUNAR" || _item.DateType == "LEAP")
                {
                    int year;
                    int month;
                    int day;
                    bool leap;
                    SolarLunarConverter.SolarToLunarCalendar(_item.RecurrenceExpireDate.Year, _item.RecurrenceExpireDate.Month, _item.RecurrenceExpireDate.Day,
                     out leap, out year, out month, out day);
                    _untilDateString = string.Format("{0}.{1}.{2}", year.ToString(), month.ToString("00"), day.ToString("00"));
                }
                else
                {
                    _untilDateString = _item.RecurrenceExpireDate.ToString("yyyy.MM.dd");
                }

            }
            else
            {
                _untilDateString = _item.RecurrenceExpireDate.ToString("yyyy.MM.dd");
            }

        }

        /// <summary>
        /// Rebuilds the end-date text from `_item.EndTime`; `EndSunnyDate` relies on this to
        /// restore the old text after rejecting input.
        /// </summary>
        private void ReAssemblesEndDateString()
        {
            if (_item.DateType == "LUNAR" || _item.DateType == "LEAP")
            {
                int year;
                int month;
                int day;
                bool leap;
                SolarLunarConverter.SolarToLunarCalendar(_item.EndTime.Year, _item.EndTime.Month, _item.EndTime.Day,
                 out leap, out year, out month, out day);
                _endDateString = string.Format("{0}.{1}.{2}", year.ToString(), month.ToString("00"), day.ToString("00"));
            }
            else
            {
                _endDateString = _item.EndTime.ToString("yyyy.MM.dd");
            }

        }

        /// <summary>
        /// `DateTime.MinValue` marks an alarm date that was never set; it is defaulted to the start
        /// date and time, rebuilt from a date string plus hour and minute, so seconds are dropped.
        /// </summary>
        private void ReAssembleAlarmDateString()
        {
            if (_item.AlarmTargetDate == DateTime.MinValue)
            {
                _item.AlarmTargetDate = ReturnDateTime(_item.StartTime.ToString("yyyy.MM.dd"), _item.StartTime.Hour, _item.StartTime.Minute);
            }

            _alarmDateString = _item.AlarmTargetDate.ToString("yyyy.MM.dd");


        }


        /// <summary>
        /// Getter translates `_item`'s recurrence codes into a label of `RecurrenceList`. Which
        /// position each code maps to depends on the superset flag, the platform and how many
        /// labels the list holds. Codes that fit no case yield "-1", which is not a list label.
        /// </summary>
        public string RecurrenceType
        {
            get
            {
                // Superset lists use a fixed eight-position layout. Index 7 catches any code, or
                // any `RecurrenceEvery` interval, not named explicitly; e.g. type "2" with
                // `RecurrenceEvery` 3 maps to `RecurrenceList[7]`.
                if (_calendarItems.IsSuperSet)
                {
                    if (_item.RecurrenceType == "" || _item.RecurrenceType == "-1" || _item.RecurrenceType == "0")
                    {
                        _recurrenceType = RecurrenceList[0];
                    }
                    else if (_item.RecurrenceType == "1")
                    {
                        if (_item.RecurrenceEvery == 1)
                        {
                            _recurrenceType = RecurrenceList[1];
                        }
                        else if (Item.RecurrenceEvery == 100)
                        {
                            _recurrenceType = RecurrenceList[5];
                        }
                        else
                        {
                            _recurrenceType = RecurrenceList[7];
                        }

                    }
                    else if (_item.RecurrenceType == "2")
                    {
                        if (_item.RecurrenceEvery == 1)
                        {
                            _recurrenceType = RecurrenceList[2];
                        }
                        else if (_item.RecurrenceEvery == 2)
                        {
                            _recurrenceType = RecurrenceList[3];
                        }
                        else
                        {
                            _recurrenceType = RecurrenceList[7];
                        }
                    }
                    else if (_item.RecurrenceType == "3")
                    {
                        if (_item.RecurrenceEvery == 1)
                        {
                            _recurrenceType = RecurrenceList[4];
                        }
                        else
                        {
                            _recurrenceType = RecurrenceList[7];
                        }

                    }
                    else if (_item.RecurrenceType == "5")
                    {
                        if (_item.RecurrenceEvery == 1)
                        {
                            _recurrenceType = RecurrenceList[6];
                        }
                        else
                        {
                            _recurrenceType = RecurrenceList[7];
                        }

                    }
                    else
                    {
                        _recurrenceType = RecurrenceList[7];
                    }
                }
                else if (_calendarItems.Platform == "Android" && RecurrenceList.Count >= 6
                    && _item.DateType.ToUpper() != "LUNAR" && _item.DateType.ToUpper() != "LEAP")//Android Repeat (하루, 매일, 매주, 격주, 매월, 매년)
                {
                    // Six labels: codes 0 to 2 map straight through, "4" sits before "3" (index 3
                    // versus 4), and "5" and "6" share the last label.
                    if (RecurrenceList.Count == 6)
                    {
                        if (_item.RecurrenceType == "" || _item.RecurrenceType == "-1")
                        {
                            _recurrenceType = RecurrenceList[0];
                        }
                        else if (_item.RecurrenceType == "0")
                        {
                            _recurrenceType = RecurrenceList[0];
                        }
                        else if (_item.RecurrenceType == "1")
                        {
                            _recurrenceType = RecurrenceList[1];
                        }
                        else if (_item.RecurrenceType == "2")
                        {
                            _recurrenceType = RecurrenceList[2];
                        }
                        else if (_item.RecurrenceType == "3")
                        {
                            _recurrenceType = RecurrenceList[4];
                        }
                        else if (_item.RecurrenceType == "4")
                        {
                            _recurrenceType = RecurrenceList[3];
                        }
                        else if (_item.RecurrenceType == "5" || _item.RecurrenceType == "6")
                        {
                            _recurrenceType = RecurrenceList[5];
                        }
                        else
                        {
                            _recurrenceType = "-1";
                        }
                    }
                    else if (RecurrenceList.Count == 8)
                    {
                        if (_item.RecurrenceType == "" || _item.RecurrenceType == "-1")
                        {
                            _recurrenceType = RecurrenceList[0];
                        }
                        else if (_item.RecurrenceType == "0")
                        {
                            _recurrenceType = RecurrenceList[0];
                        }
                        else if (_item.RecurrenceType == "1")
                        {
                            if (_item.RecurrenceFlag == 1)//평일
                            {
                                _recurrenceType = RecurrenceList[2];
                            }
                            else
                            {
                                _recurrenceType = RecurrenceList[1];
                            }
                        }
                        else if (_item.RecurrenceType == "2")
                        {
                            if (_item.RecurrenceEvery == 1)
                            {
                                _recurrenceType = RecurrenceList[3];
                            }
                            else
                            {
                                _recurrenceType = RecurrenceList[4];
                            }
                        }
                        else if (_item.RecurrenceType == "3")
                        {
                            _recurrenceType = RecurrenceList[6];
                        }
                        else if (_item.RecurrenceType == "4")
                        {
                            _recurrenceType = RecurrenceList[5];
                        }
                        else if (_item.RecurrenceType == "5" || _item.RecurrenceType == "6")
                        {
                            _recurrenceType = RecurrenceList[7];
                        }
                        else
                        {
                            _recurrenceType = "-1";
                        }
                    }
                    else if (RecurrenceList.Contains(Res.SCH_MainWnd_Repeat_EveryTwoWeeks))
                    {
                        if (_item.RecurrenceType == "" || _item.RecurrenceType == "-1")
                        {
                            _recurrenceType = RecurrenceList[0];
                        }
                        else if (_item.RecurrenceType == "0")
                        {
                            _recurrenceType = RecurrenceList[0];
                        }
                        else if (_item.RecurrenceType == "1")
                        {
                            _recurrenceType = RecurrenceList[1];
                        }
                        else if (_item.RecurrenceType == "2")
                        {
                            if (_item.RecurrenceEvery == 1)
                            {
                                _recurrenceType = RecurrenceList[2];
                            }
                            else
                            {
                                _recurrenceType = RecurrenceList[3];
                            }
                        }
                        else if (_item.RecurrenceType == "3")
                        {
                            _recurrenceType = RecurrenceList[5];
                        }
                        else if (_item.RecurrenceType == "4")
                        {
                            _recurrenceType = RecurrenceList[4];
                        }
                        else if (_item.RecurrenceType == "5" || _item.RecurrenceType == "6")
                        {
                            _recurrenceType = RecurrenceList[6];
                        }
                        else
                        {
                            _recurrenceType = "-1";
                        }


                    }
                    else
                    {
                        // Remaining Android layouts split type "1" on `RecurrenceFlag`, like the
                        // eight-label case, but give type "2" a single position.
                        if (_item.RecurrenceType == "" || _item.RecurrenceType == "-1")
                        {
                            _recurrenceType = RecurrenceList[0];
                        }
                        else if (_item.RecurrenceType == "0")
                        {
                            _recurrenceType = RecurrenceList[0];
                        }
                        else if (_item.RecurrenceType == "1")
                        {
                            if (_item.RecurrenceFlag == 1)//평일
                            {
                                _recurrenceType = RecurrenceList[2];
                            }
                            else
                            {
                                _recurrenceType = RecurrenceList[1];
                            }
                        }
                        else if (_item.RecurrenceType == "2")
                        {
                            _recurrenceType = RecurrenceList[3];
                        }
                        else if (_item.RecurrenceType == "3")
                        {
                            _recurrenceType = RecurrenceList[5];
                        }
                        else if (_item.RecurrenceType == "4")
                        {
                            _recurrenceType = RecurrenceList[4];
                        }
                        else if (_item.RecurrenceType == "5" || _item.RecurrenceType == "6")
                        {
                            _recurrenceType = RecurrenceList[6];
                        }
                        else
                        {
                            _recurrenceType = "-1";
                        }
                    }

                }
                else if (_calendarItems.Platform == "Windows Mobile" && RecurrenceList.Count == 4)
                {
                    if (_item.RecurrenceType == "" || _item.RecurrenceType == "-1")
                    {
                        _recurrenceType = RecurrenceList[0];
                    }
                    else if (_item.RecurrenceType == "0")
                    {
                        _recurrenceType = RecurrenceList[0];
                    }
                    else if (_item.RecurrenceType == "2")
                    {
                        _recurrenceType = RecurrenceList[1];
                    }
                    else if (_item.RecurrenceType == "3" || _item.RecurrenceType == "4")
                    {
                        _recurrenceType = RecurrenceList[2];
                    }
                    else if (_item.RecurrenceType == "5" || _item.RecurrenceType == "6")
                    {
                        _recurrenceType = RecurrenceList[3];
                    }
                    else
                    {
                        _recurrenceType = "-1";
                    }
                }
                else//IOS,WEB
                {
                    if (_item.Type == "")
                    {
                        _recurrenceType = "-1";
                    }
                    // Entries whose `Type` is "1" or "4" use a three-label layout: none, code "5",
                    // then code "1".
                    if (_item.Type == "1" || _item.Type == "4") //RECC_DAYWEEKMONTH
                    {
                        if (_item.RecurrenceType == "" || _item.RecurrenceType == "-1" || Item.RecurrenceType == "0")
                        {
                            _recurrenceType = RecurrenceList[0];
                        }
                        else if (_item.RecurrenceType == "5")
                        {
                            _recurrenceType = RecurrenceList[1];
                        }
                        else if (_item.RecurrenceType == "1")
                        {
                            _recurrenceType = RecurrenceList[2];
                        }
                        else
                        {
                            _recurrenceType = "-1";
                        }
                    }
                    else//RECC_DAILY, WEEKLY, MONTLy, YEARLY
                    {
                        // Other entries index from the end of the list: codes "3"/"4" take the
                        // second-to-last label and "5"/"6" the last. Android leap entries are the
                        // exception, taking the last label and the first label instead.
                        if (_item.RecurrenceType == "" || _item.RecurrenceType == "-1")
                        {
                            _recurrenceType = RecurrenceList[0];
                        }
                        else if (_item.RecurrenceType == "0")
                        {
                            _recurrenceType = RecurrenceList[0];
                        }
                        else if (_item.RecurrenceType == "1")
                        {
                            _recurrenceType = RecurrenceList[1];
                        }
                        else if (_item.RecurrenceType == "2")
                        {
                            if (_item.RecurrenceEvery == 2)
                            {
                                _recurrenceType = RecurrenceList[3];
                            }
                            else
                            {
                                _recurrenceType = RecurrenceList[2];
                            }
                        }
                        else if (_item.RecurrenceType == "3" || _item.RecurrenceType == "4")
                        {
                            if (_calendarItems.Platform == "Android" && Item.DateType.ToUpper() == "LEAP")
                            {
                                _recurrenceType = RecurrenceList[RecurrenceList.Count - 1]; //Yearly
                            }
                            else
                            {
                                //Monthly
                                _recurrenceType = RecurrenceList[RecurrenceList.Count - 2];
                            }
                        }
                        else if (_item.RecurrenceType == "5" || _item.RecurrenceType == "6")
                        {
                            if (_calendarItems.Platform == "Android" && Item.DateType.ToUpper() == "LEAP")
                            {
                                _recurrenceType = RecurrenceList[0];
                            }
                            else
                            {
                                _recurrenceType = RecurrenceList[RecurrenceList.Count - 1];
                            }                            
                        }
                        else
                        {
                            _recurrenceType = "-1";
                        }
                    }
                }

                return _recurrenceType;
            }
            // Setter finds the chosen label's position in `_recurrenceList` and hands that
            // position to `SetRecurrenceItem3`, which applies the recurrence to `_item`.
            set
            {
                int count = 0;
                Trace.WriteLine(string.Format("IN RECURRENCE TYPE/////////////////////////_item.RecurrenceType = {0}", _item.RecurrenceType));
                
                foreach (string _recurrence in _recurrenceList)
                {
                    if (_recurrence == value)
                    {
                        if (count != -1)
                        {
                            SetRecurrenceItem3(_item, count);

                            // Unlike `EndSunnyDate`, a recurrence that fails the validity check is
                            // still kept; the user only gets a deferred warning popup.
                            if (IsValidRecurrence(_item.StartTime, _item.EndTime) == false)
                            {
                                View.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (Action)(() =>
                                {
                                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.OK, Res.SCH_RecurrenceValid, "", MessageBoxOption.None);
                                }));
                            }


                            _recurrenceType = value;


                            // If the new recurrence makes the until date active and the expiry
                            // date fails the end-date check, the expiry date is moved to the end
                            // date so the pair stays consistent.
                            if (UntilDateStringVisibility == System.Windows.Visibility.Visible &&
                               (RecurrenceIsNotPatternVisibility == System.Windows.Visibility.Visible) && UntilDateEnabled)
                            {
                                if (DateTimeCompare(_item.EndTime.Date, _item.RecurrenceExpireDate.Date) == false)
                                {
                                    _item.RecurrenceExpireDate = _item.EndTime.Date;
                                    ReAssembleUntilDateString();
                                    OnPropertyChanged("UntilDateString");
                                }
                            }

                            // These dependents are notified because each reads
                            // `_item.RecurrenceType` or the until-date state that may have just
                            // changed.
                            OnPropertyChanged("IsCheckUntilDateEnabled");
                            OnPropertyChanged("UntilDateEnabled");
                            OnPropertyChanged("RecurrenceType");
                            OnPropertyChanged("EndDateEnabled");
                            OnPropertyChanged("IsRepeat");
                        }
                        return;
                    }
                    count++;
                }
                // A label not in the list marks the item with "-1"; a null value, e.g. from a
                // cleared selection, leaves the item unchanged.
                if (value != null)
                    _item.RecurrenceType = "-1";
            }
        }

        /// <summary>
        /// Separate collection held in `_repeatpatternArray2`; it is not filled or trimmed by
        /// `ReAssembleRecurrenceList`.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> RecurrenceDropDownList
        {
            get
            {
                return _repeatpatternArray2;
            }
            set { _repeatpatternArray2 = value; }
        }
    }
}
