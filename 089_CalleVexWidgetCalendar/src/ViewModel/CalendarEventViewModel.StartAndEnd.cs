/*
 * Keeps the editing state of one calendar item for the view. It has commands that cycle the date
 * mode between solar, lunar and leap, pick an icon, set how a recurrence ends, and choose the
 * alarm input. It also has bound properties for the start, end and alarm times. Setters store
 * values in the shared _item or a backing field and raise OnPropertyChanged so the bound view
 * re-reads them. The Enabled getters decide which inputs can be edited from the support settings
 * and the recurrence state, and some of them also write fallback times into _item. StartSunnyDate
 * takes a new start day, checks it against the recurrence rules, then moves the end and refreshes
 * the recurrence and leap labels.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;
using DevComponents.WpfSchedule.Model;

namespace CalleVex.Widget.Calendar.ViewModel
{
    public partial class CalendarEventViewModel : WorkspaceViewModel
    {
        #region NotifyProperty getter/setter

        #region Command fuction
        /// <summary>
        /// Change LunarSolar
        /// </summary>
        public void Lunar()
        {
            // Every path below reads and writes _item, so this command cannot run before an item
            // has been loaded.
            if (_item == null) throw new InvalidOperationException("Failed");
            
            // The mode cycles SOLAR to LUNAR, LUNAR to LEAP or back to SOLAR, and LEAP to SOLAR.
            // Each step also swaps the label resource shown for the mode.
            if (_item.DateType == "SOLAR")
            {
                _item.DateType = "LUNAR";
                LunarSolarString = Res.SCH_Lunar;
            }
            else if (_item.DateType == "LUNAR")
            {
                // LEAP is offered only when IsStartCurrentLeapDay holds, so a lunar start that is
                // not a current leap day goes straight from LUNAR back to SOLAR.
                if (IsStartCurrentLeapDay)
                {
                    _item.DateType = "LEAP";
                    LunarSolarString = Res.PHB_CSV_Leaf;
                    // isLuna is set only on this step of the cycle.
                    isLuna = true;
                }
                else
                {
                    _item.DateType = "SOLAR";
                    LunarSolarString = Res.SCH_Solar;
                }
            }
            else if (_item.DateType == "LEAP")
            {
                _item.DateType = "SOLAR";
                LunarSolarString = Res.SCH_Solar;

            }
            else
            {
                // For any other DateType value, including null, a pending isleapstart flag shows
                // the leap label once and clears the flag without changing DateType. Without the
                // flag, the item falls back to SOLAR.
                if (isleapstart)
                {
                    LunarSolarString = Res.PHB_CSV_Leaf;
                    isleapstart = false;
                }
                else
                {
                    _item.DateType = "SOLAR";
                    LunarSolarString = Res.SCH_Solar;
                }
            }

            // LunarSolarString already raised its own change in its setter; LunarSolarChecked is
            // raised here so bindings on it re-read the new DateType.
            OnPropertyChanged("LunarSolarString");
            OnPropertyChanged("LunarSolarChecked");
            // After the mode changes, each enabled start, end and until time is rebuilt from the
            // date text kept for the chosen mode, keeping its existing hour and minute.
            if (_item.DateType == "SOLAR")
            {
                if (StartDateEnabled)
                {
                    _item.StartTime = ReturnDateTime(StartSunnyDate, _item.StartTime.Hour, _item.StartTime.Minute);
                }
                if (EndDateEnabled)
                {
                    _item.EndTime = ReturnDateTime(EndSunnyDate, _item.EndTime.Hour, _item.EndTime.Minute);
                }
                // The until date is touched only when it is visible, editable, and the current
                // support type allows a lunar until date.
                if (UntilDateStringVisibility == System.Windows.Visibility.Visible && UntilDateEnabled && SupportDataField.RecurrenceUntilDateLunar)
                {
                    _item.RecurrenceExpireDate = ReturnDateTime(UntilSunnyDate, _item.RecurrenceExpireDate.Hour, _item.RecurrenceExpireDate.Minute);
                }
            }
            else
            {
                if (StartDateEnabled)
                {
                    // Lunar text is expected as dot-separated parts; text with fewer than three
                    // parts leaves the time as it is. For example "2024.1.15" splits into three
                    // parts and is converted, while an empty string splits into one part and is
                    // skipped.
                    string[] date = StartLuniDate.Split('.');
                    if (date != null && date.Length >= 3)
                    {
                        _item.StartTime = ReturnSunnyDateTime(StartLuniDate, _item.StartTime.Hour, _item.StartTime.Minute);
                    }
                }
                if (EndDateEnabled)
                {
                    string[] datee = EndLuniDate.Split('.');
                    if (datee != null && datee.Length >= 3)
                    {
                        _item.EndTime = ReturnSunnyDateTime(EndLuniDate, _item.EndTime.Hour, _item.EndTime.Minute);
                    }
                }
                if (UntilDateStringVisibility == System.Windows.Visibility.Visible && UntilDateEnabled && SupportDataField.RecurrenceUntilDateLunar)
                { 
                    string[] dates = UntilLuniDate.Split('.');
                    if (dates != null && dates.Length >= 3)
                    {
                        _item.RecurrenceExpireDate = ReturnSunnyDateTime(UntilLuniDate, _item.RecurrenceExpireDate.Hour, _item.RecurrenceExpireDate.Minute);
                    }
                }
            }
            // Only on Android, the recurrence choices are rebuilt after the mode change. The
            // current choice is kept if it is still offered, otherwise the first entry is taken.
            if (_calendarItems.Platform == "Android")
            {
                ReAssembleRecurrenceList();

                if (_recurrenceList.Contains(RecurrenceType))
                {
                    RecurrenceType = RecurrenceList[RecurrenceList.IndexOf(RecurrenceType)];
                }
                else
                {
                    // The rebuilt list must hold at least one entry, or indexing [0] throws
                    // ArgumentOutOfRangeException.
                    RecurrenceType = RecurrenceList[0];
                }
                
                if (UntilDateStringVisibility == System.Windows.Visibility.Visible && RecurrenceIsNotPatternVisibility == System.Windows.Visibility.Visible && UntilDateEnabled)
                {
                    // When DateTimeCompare rejects the converted end date against the until date,
                    // the until date is pulled to the end time and its display text is rebuilt.
                    // This keeps the recurrence expiry from being left before the item's end.
                    if (!(DateTimeCompare(_item.EndTime.Date, _item.RecurrenceExpireDate.Date)))
                    {
                        _item.RecurrenceExpireDate = _item.EndTime;
                        ReAssembleUntilDateString();
                        OnPropertyChanged("UntilDateString");
                    }
                } 
            }
        }

        /// <summary>
        /// Ddat Basic Change LunarSolar
        /// </summary>
        public void DdayBasicLunar()
        {
            // Same cycle as Lunar, for the D-day base date, but without the isleapstart case: any
            // value other than SOLAR or LUNAR, including LEAP and null, returns to SOLAR.
            if (_item == null) throw new InvalidOperationException("Failed");

            if (_item.BasicDateType == "SOLAR")
            {
                // BasicLuniSolarChecked follows the mode: true for LUNAR and LEAP, false for
                // SOLAR.
                BasicLuniSolarChecked = true;

                _item.BasicDateType = "LUNAR";
                DdayBasicLunarSolarString = Res.SCH_Lunar;
            }
            else if (_item.BasicDateType == "LUNAR")
            {
                if (IsBasicCurrentLeapDay)
                {
                    BasicLuniSolarChecked = true;

                    _item.BasicDateType = "LEAP";
                    DdayBasicLunarSolarString = Res.PHB_CSV_Leaf;

                }
                else
                {
                    _item.BasicDateType = "SOLAR";
                    DdayBasicLunarSolarString = Res.SCH_Solar;

                    BasicLuniSolarChecked = false;
                }
            }

            else
            {
                _item.BasicDateType = "SOLAR";
                DdayBasicLunarSolarString = Res.SCH_Solar;

                BasicLuniSolarChecked = false;
            }


            // Only the label is announced here; BasicLuniSolarChecked raises its own change in its
            // setter.
            OnPropertyChanged("DdayBasicLunarSolarString");

            if (_item.BasicDateType == "SOLAR")
            {

                // In solar mode the base date is rebuilt at 00:00 from BasicSunnyDate.
                _item.BasicDate = ReturnDateTime(BasicSunnyDate, 0, 0);

            }
            else
            {
                // The lunar text is read from the field _basicLuniDate and its parts are parsed
                // with int.Parse, so a non-numeric part throws FormatException. The converter's
                // last argument is true only when BasicDateType is LEAP.
                string[] StartIsLuna = _basicLuniDate.Split('.');
                
                if (StartIsLuna != null && StartIsLuna.Length >= 3)
                {
                    _item.BasicDate = SolarLunarConverter.LunarToSolarCalendar(int.Parse(StartIsLuna[0]), int.Parse(StartIsLuna[1]), int.Parse(StartIsLuna[2]), _item.BasicDateType == "LEAP");
                }
            }

        }

        
        /// <summary>
        /// Selects an icon by index into _iconArray and keeps the check flags in iconCheck. With no
        /// icon yet, the chosen one is stored and no flag is touched. Otherwise the loop finds the
        /// current icon's index, falling back to 0 when none matches. Picking the same index again
        /// sets its flag to true, while a different pick stores the new icon and clears the old
        /// flag.
        /// </summary>
        public void Icons(int num)
        {
          
            if (_item.IconType == null)
            {
                _item.IconType = _iconArray[num];
                return;
            }
            int tempint = 0;
            string tempIconsChecked = "";

            // The scan covers a fixed 20 entries, so _iconArray must hold at least that many. num
            // is used as an index without a range check.
            for (int i = 0; i < 20; i++)
            {
                
                if (_item.IconType == _iconArray[i])
                {
                    tempint = i;
                    break;
                }
            }


            if (num == tempint)
            {
                iconCheck[tempint] = true;
            }
            else
            {
                _item.IconType = _iconArray[num];
                iconCheck[tempint] = false;
            }


            // Only the previous index's property is raised; moving from icon 3 to icon 7, for
            // example, raises IconsChecked3.
            tempIconsChecked = "IconsChecked" + tempint.ToString();
            OnPropertyChanged(tempIconsChecked);

         
        }



        public void NotEndcommand()
        {
            // The expiry code "2" is written only while the no-end option is checked, so an
            // unchecked call leaves the code that another option set.
            if(PatternNotEndChecked == true)
            {
                _item.RecurrenceExpireType = "2";
            }
        }

        /// <summary>
        /// Expired Date
        /// </summary>
        public void ExpiredCommand()
        {
            // Expiry code "0" means a fixed until date. When CompareOnlyDate reports a positive
            // result for start against until, the until date moves to 30 minutes after the
            // recurrence start and its yyyy.MM.dd text is refreshed. Because AddMinutes can cross
            // midnight, a start at 23:50 gives an until time of 00:20 on the next day.
            if (ExpiredChecked == true)
            {
                _item.RecurrenceExpireType = "0";
                if (DateTimeHelper.CompareOnlyDate(_item.RecurrenceStartDate, _item.RecurrenceExpireDate) > 0)
                {
                    _item.RecurrenceExpireDate = _item.RecurrenceStartDate.AddMinutes(30);
                    ExpireDateString = _item.RecurrenceExpireDate.ToString("yyyy.MM.dd");
                    OnPropertyChanged("ExpireDateString");
                }
            }
        }


        /// <summary>
        /// Ocurrence Date
        /// </summary>
        public void OcurrenceCommand()
        {
            // Expiry code "1" is written only while the occurrence option is checked.
            if (OcurrenceChecked == true)
            {
                _item.RecurrenceExpireType = "1";
            }
        }

        /// <summary>
        /// date Click Event
        /// </summary>
        public void DateCommand()
        {
            // Turns on the by-date input and turns off the by-day input, then maps the chosen
            // recurrence to its by-date code: entry 3 of RecurrenceList becomes "3" and entry 4
            // becomes "5". RecurrenceList must therefore hold at least five entries.
            if (ByDateChecked == true)
            {
                ByDateIsEnabled = true;
                ByDayIsEnabled = false;
                if (RecurrenceType == RecurrenceList[3])
                {
                    _item.RecurrenceType = "3";

                }
                else if (RecurrenceType == RecurrenceList[4])
                {
                    _item.RecurrenceType = "5";
                }
            }
            // Both enable flags are announced even when the option is unchecked, so the view
            // always re-reads the current values.
            OnPropertyChanged("ByDateIsEnabled");
            OnPropertyChanged("ByDayIsEnabled");

        }

        /// <summary>
        /// day Click Event
        /// </summary>
        public void DayCommand()
        {
            // Mirror of DateCommand for the by-day input: entry 3 becomes "4" and entry 4 becomes
            // "6", the codes that IsValidRecurrence groups with "3" and "5".
            if (ByDayChecked == true)
            {
                ByDayIsEnabled = true;
                ByDateIsEnabled = false;
                if (RecurrenceType == RecurrenceList[3])
                {
                    _item.RecurrenceType = "4";

                }
                else if (RecurrenceType == RecurrenceList[4])
                {
                    _item.RecurrenceType = "6";
                }
            }
            OnPropertyChanged("ByDateIsEnabled");
            OnPropertyChanged("ByDayIsEnabled");

        }

        /// <summary>
        /// Switches the alarm input to the combo box: the date picker is disabled, both flags are
        /// announced, and AlarmType becomes "BeforeTarget".
        /// </summary>
        public void AlarmComboBox()
        {
            isSuperSetComboboxChecked = true;
            AlarmComboBoxEnabled = true;
            AlarmDatePickerEnabled = false;
            OnPropertyChanged("AlarmDatePickerEnabled");
            OnPropertyChanged("AlarmComboBoxEnabled");
            _item.AlarmType = "BeforeTarget";
        }


        /// <summary>
        /// Opposite of AlarmComboBox: the picker is enabled, the combo box is disabled, and
        /// AlarmType becomes "Target".
        /// </summary>
        public void AlarmDatePicker()
        {
            isSuperSetDatePickerChecked = true;
            AlarmDatePickerEnabled = true;
            AlarmComboBoxEnabled = false;
            OnPropertyChanged("AlarmDatePickerEnabled");
            OnPropertyChanged("AlarmComboBoxEnabled");
            _item.AlarmType = "Target";

        }
        


        #endregion

        /// <summary>
        /// Returns the currently named new category.
        /// </summary>
        public string NewCategory
        {
            get { return this._newCategory; }
            set
            {
                this._newCategory = value;
                OnPropertyChanged("NewCategory");
            }
        }

        /// <summary>
        /// Gets the Todo or ScheduleEvent item.
        /// </summary>
        public CalendarItem Item
        {
            get
            {
                return _item;
            }
        }

        /// <summary>
        /// Gets the type of item.
        /// </summary>
        public CalendarEnumType ViewType
        {
            get
            {
                // Reads the type straight from _item, so reading it before an item is loaded
                // throws NullReferenceException.
                return _item.CalendarType;
            }
        }

        /// <summary>
        /// Finds the support settings whose numeric TypeValue, as text, equals _item.Type; a
        /// TypeValue of 2 matches Type "2". With no match it falls back to the first entry, so
        /// SupportDataFields must not be empty.
        /// </summary>
        private SupportType SupportDataField
        {
            get 
            {
                foreach (SupportDataFieldWrapper item in _calendarItems.SupportDataFields)
                {
                    if (((int)item.TypeValue).ToString() == _item.Type)
                    {
                        return item.SupportDataField;
                    }
                }
                return _calendarItems.SupportDataFields[0].SupportDataField;
            }
        }

        public int CodePage
        {
            get
            {             
                return _calendarItems.CodePage;
            }
        }

        public List<SupportDataFieldWrapper> TypeList
        {
            get 
            {
                // With types to exclude, a fresh list is built and List.Remove drops each
                // unsupported entry once, ignoring entries that are not present. With nothing to
                // exclude, the shared SupportDataFields list itself is returned, not a copy.
                if (_notSupportDataFields != null && _notSupportDataFields.Count > 0)
                {
                    List<SupportDataFieldWrapper> supportDataFields = new List<SupportDataFieldWrapper>();

                    foreach (SupportDataFieldWrapper item in _calendarItems.SupportDataFields)
                    {
                        supportDataFields.Add(item);
                    }

                    foreach (SupportDataFieldWrapper unsupported in _notSupportDataFields)
                    {
                        supportDataFields.Remove(unsupported);
                    }

                    return supportDataFields;
                }

                return _calendarItems.SupportDataFields;
            }
        }
      
        public SupportDataFieldWrapper Type
        {
            get 
            {
                // Returns the TypeList entry whose numeric code matches _item.Type. When
                // _item.Type is empty, the first entry is adopted and written back to the item, so
                // reading this property can change the item. The result is null when nothing
                // matches, the list is empty, or Type is null.
                SupportDataFieldWrapper type = null;
                foreach (SupportDataFieldWrapper item in TypeList)
                {
                    if (_item.Type == "")
                    {
                        _item.Type = ((int)item.TypeValue).ToString();
                        type = item;
                        break;
                    }
                    else if (_item.Type == ((int)item.TypeValue).ToString())
                    {
                        type = item;
                        break;
                    }
                }
                return type;
              
            }

            set
            {
                // Stores the new type's code, recomputes GetCurrentSupportType, and clears
                // AlarmType. Only then do SetCalendarData and VisibilityChanged reload the item's
                // data and visibility under the new support settings.
                _item.Type = ((int)value.TypeValue).ToString();
                GetCurrentSupportType = GetSupportType();

                _item.AlarmType = null;
                SetCalendarData(_item);
                VisibilityChanged();
            }
        }

        public string LunarSolarString
        {
            get
            {
                return _lunarsolar;
            }

            set
            {
                _lunarsolar = value;
                OnPropertyChanged("LunarSolarString");
            }
        }

        public string DdayBasicLunarSolarString
        {
            get
            {
                return _ddayBasicLunarsolar;
            }

            set
            {
                _ddayBasicLunarsolar = value;
                OnPropertyChanged("DdayBasicLunarSolarString");
            }
        }

        /// <summary>
        /// Gets/sets the Lunar or Solar For Basic Dday
        /// </summary>
        public bool BasicLuniSolarChecked
        {
            get { return _isBasicLuni; }
            set
            {
                _isBasicLuni = value;
                OnPropertyChanged("BasicLuniSolarChecked");
            }
        }

        /// <summary>
        /// Gets/sets the BasicLeap For Basic Dday
        /// </summary>
        public bool IsBasicLeapDay
        {
            get { return _isBaiscLeap; }
            set
            {
                _isBaiscLeap = value;
                OnPropertyChanged("IsBasicLeapDay");
            }
        }

        /// <summary>
        /// Gets/sets the BasicCurrentLeap For Basic Dday
        /// </summary>
        public bool IsBasicCurrentLeapDay
        {
            get { return _isBasicCurrentLeap; }
            set
            {
                _isBasicCurrentLeap = value;
                OnPropertyChanged("IsBasicCurrentLeapDay");
            }
        }

        /// <summary>
        /// Gets the status of suject is valid.
        /// </summary>
        public bool SubjectValue
        {
            get
            {
                // Returns true only when the subject field is visible and the subject is null or
                // empty. A Hidden content field makes the outer test fail, so the result is false
                // even for an empty subject.
                if ((SubjectVisibility == System.Windows.Visibility.Visible && ContentVisibility == System.Windows.Visibility.Visible)
                    || (SubjectVisibility == System.Windows.Visibility.Visible && ContentVisibility == System.Windows.Visibility.Collapsed))
                {
                    if (Subject != "" && Subject != null)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Gets/sets the description of item.
        /// </summary>
        public string Subject
        {
            get
            {
                return _item.Subject;
            }
            set
            {
                _item.Subject = value;
                OnPropertyChanged("Subject");
            }
        }

        public int TitleOfEventMax
        {
            get
            {
                return GetCurrentSupportType.SubjectMaxBytes;
                
            }
        }

        public int TitleOfTodoMax
        {
            get
            {
                return _calendarItems.SupportTodoType.TitleMaxBytes;

            }
        }

        /// <summary>
        /// Gets/sets the hour to start.
        /// </summary>
        public int StartHour
        {
            get
            {
                return this._item.StartTime.Hour;
            }
            set
            {
                // The getter reads back from _item, so _startHour only keeps the last value
                // written.
                _startHour = value;

                // The hour is applied by rebuilding StartTime from its own yyyy.MM.dd text, the
                // new hour and the current minute, with the old StartTime passed as a fourth
                // argument.
                _item.StartTime = ReturnDateTime(_item.StartTime.ToString("yyyy.MM.dd"), _startHour, _item.StartTime.Minute, _item.StartTime);
                
                
                OnPropertyChanged("StartHour");
            }
        }
        
        /// <summary>
        /// Gets/sets the minute to start.
        /// </summary>
        public int StartMinute
        {
            get
            {
                return this._item.StartTime.Minute;
            }
            set
            {
                _startMinute = value;

                // Same rebuild as StartHour, replacing the minute and keeping the hour.
                _item.StartTime = ReturnDateTime(_item.StartTime.ToString("yyyy.MM.dd"), _item.StartTime.Hour, _startMinute, _item.StartTime);


                
                

                OnPropertyChanged("StartMinute");
            }
        }

        /// <summary>
        /// Gets/sets the hour to end.
        /// </summary>
        public int EndHour
        {
            get
            {
                return this._item.EndTime.Hour;
            }
            set
            {
                _endHour = value;
                // Same rebuild as StartHour, applied to EndTime, followed by a DateTimeCompare
                // call on the new start and end.
                _item.EndTime = ReturnDateTime(_item.EndTime.ToString("yyyy.MM.dd"), _endHour, _item.EndTime.Minute, _item.EndTime);

                DateTimeCompare(_item.StartTime, _item.EndTime);
                OnPropertyChanged("EndHour");
            }
        }

        /// <summary>
        /// Gets/sets the minute to end.
        /// </summary>
        public int EndMinute
        {
            get
            {
                return this._item.EndTime.Minute;
            }
            set
            {
                _endMinute = value;
                // EndHour is raised here too, so bindings on both parts re-read the end time after
                // the minute changes.
                _item.EndTime = ReturnDateTime(_item.EndTime.ToString("yyyy.MM.dd"), _item.EndTime.Hour, _endMinute, _item.EndTime);

                DateTimeCompare(_item.StartTime, _item.EndTime);
                OnPropertyChanged("EndHour");
                OnPropertyChanged("EndMinute");
            }
        }

        public bool EndTimeChangedCompleted
        {
            set
            {
                // Runs when an end-time edit finishes. If DateTimeCompare rejects the start and
                // end pair, an error naming the end and start date fields is shown; isStart turns
                // the check off. isPopupEndTimeValidPopup is held true around the popup call, so a
                // set that arrives during the popup does not open a second one.
                if (value)
                {
                    
                    if (!DateTimeCompare(_item.StartTime, _item.EndTime) && !isStart && !isPopupEndTimeValidPopup)
                    {
                        isPopupEndTimeValidPopup = true;
                        string popupMessage = string.Format(Res.SCH_ERR_DURINGTIME, Res.SCH_EndDate, Res.SCH_StartDate);
                        WidgetEventAgent.MessageBoxPopup(View, TypedMessagePanel.MessageType.ERROR, popupMessage);
                        isPopupEndTimeValidPopup = false;
                        
                    }

                }
            }
        }

        public bool StartTimeChangedCompleted
        {
            set
            {

                // When the end date can be edited, the end becomes start plus 30 minutes, which
                // may roll into the next day. When it cannot, the end stays on the start's day. In
                // that case it is start plus 30 minutes if that falls before 23:59:59, or 23:59:59
                // otherwise. For example, a start at 10:15 gives 10:45, while 23:40 gives
                // 23:59:59.
                if (value)
                {
                    if (EndDateEnabled)
                    {
                        _item.EndTime = _item.StartTime.AddMinutes(30);
                    }
                    else
                    { 
                        // The rebuild copies the date and time down to the second, so any
                        // milliseconds of StartTime are dropped before the 30 minutes are added.
                        _item.EndTime = (new DateTime(_item.StartTime.Year, _item.StartTime.Month, _item.StartTime.Day, _item.StartTime.Hour, _item.StartTime.Minute, _item.StartTime.Second).AddMinutes(30).CompareTo(new DateTime(_item.StartTime.Year, _item.StartTime.Month, _item.StartTime.Day, 23, 59, 59)) < 0) ? new DateTime(_item.StartTime.Year, _item.StartTime.Month, _item.StartTime.Day, _item.StartTime.Hour, _item.StartTime.Minute, _item.StartTime.Second).AddMinutes(30) : new DateTime(_item.StartTime.Year, _item.StartTime.Month, _item.StartTime.Day, 23, 59, 59);
                    }

                    // Assigning EndHour and EndMinute runs their setters, which rebuild EndTime
                    // with the same values and raise the hour and minute notifications.
                    EndHour = _item.EndTime.Hour;
                    
                    EndMinute = _item.EndTime.Minute;

                    // The end date text is rebuilt because adding 30 minutes can move the end onto
                    // the next day.
                    ReAssemblesEndDateString();
                    OnPropertyChanged("sEndDateString");
                }

            }
        }

        /// <summary>
        /// Gets/sets the Hour of alarm time.
        /// </summary>
        public int AlarmHour
        {
            get
            {

                // With no alarm set ("None", empty or "0"), the current clock hour is shown as a
                // default. Otherwise the profile alarm time type decides which stored time is
                // shown. D reads AlarmBeforeTargetTime; any other type, including the UDVD default
                // kept for items that are neither schedule nor D-day, reads AlarmTargetDate.
                if (_item.AlarmType == "None" || _item.AlarmType == "" || _item.AlarmType == "0")
                {
                     return DateTime.Now.Hour;
                }
                else
                {
                    EnumProfileAlarmTimeType _profileAlarmTimeType = EnumProfileAlarmTimeType.UDVD;
                    if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                    {
                        _profileAlarmTimeType = SupportDataField.ProfileAlarmTimeType;
                    }
                    else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                    {
                        _profileAlarmTimeType = _calendarItems.SupportDDayType.ProfileAlarmTimeType;
                    }
                    else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                    {
                        _profileAlarmTimeType = _calendarItems.SupportDDayType.ProfileAlarmTimeType;
                    }

                    if (_profileAlarmTimeType == EnumProfileAlarmTimeType.D)
                    {
                        return _item.AlarmBeforeTargetTime.Hour;
                    }
                    else
                    {
                        return _item.AlarmTargetDate.Hour;
                    }
                }

            }
            set
            {
                _alarmHour = value;
                // The new hour is applied to the target date's day and minute. DateTimeCompare is
                // then called against StartTime.
                DateTime changedAlarmTime = ReturnDateTime(_item.AlarmTargetDate.ToString("yyyy.MM.dd"), _alarmHour, _item.AlarmTargetDate.Minute, _item.AlarmTargetDate);
                DateTimeCompare(changedAlarmTime, _item.StartTime);
                
                // The same time is written to both stored alarm times, so either profile type
                // shows it.
                _item.AlarmTargetDate = changedAlarmTime;
                _item.AlarmBeforeTargetTime = changedAlarmTime;
                OnPropertyChanged("AlarmHour");
            }
        }

        /// <summary>
        /// Gets/sets the minute of alarm time.
        /// </summary>
        public int AlarmMinute
        {
            get
            {
                // Same choice as the AlarmHour getter, returning the minute instead of the hour.
                if (_item.AlarmType == "None" || _item.AlarmType == "" || _item.AlarmType == "0")
                {
                    return DateTime.Now.Minute;
                }
                else
                {
                    EnumProfileAlarmTimeType _profileAlarmTimeType = EnumProfileAlarmTimeType.UDVD;
                    if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                    {
                        _profileAlarmTimeType = SupportDataField.ProfileAlarmTimeType;
                    }
                    else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                    {
                        _profileAlarmTimeType = _calendarItems.SupportDDayType.ProfileAlarmTimeType;
                    }
                    else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                    {
                        _profileAlarmTimeType = _calendarItems.SupportDDayType.ProfileAlarmTimeType;
                    }

                    if (_profileAlarmTimeType == EnumProfileAlarmTimeType.D)
                    {
                        return _item.AlarmBeforeTargetTime.Minute;
                    }
                    else
                    {
                        return _item.AlarmTargetDate.Minute;
                    }
                }
            }
            set
            {
                _alarmMinute = value;
                // Same as the AlarmHour setter, keeping the hour and replacing the minute before
                // both alarm times are overwritten.
                DateTime changedAlarmTime = ReturnDateTime(_item.AlarmTargetDate.ToString("yyyy.MM.dd"), _item.AlarmTargetDate.Hour, _alarmMinute, _item.AlarmTargetDate);

                DateTimeCompare(changedAlarmTime, _item.StartTime);

                _item.AlarmTargetDate = changedAlarmTime;
                _item.AlarmBeforeTargetTime = changedAlarmTime;
                OnPropertyChanged("AlarmMinute");
            }
        }
       
        
        /// <summary>
        /// Getter formessage from StartDate Validation 
        /// </summary>
        public bool StartDateEnabled
        {
            get
            {
                // For schedule items, the start date can be edited when the support type allows
                // it, unless the pattern editor is both visible and active. For D-day items the
                // flag comes from SupportTodoType, and choosing the last entry of
                // RecurrenceDropDownList turns it off. Any other calendar type gets false.
                bool result = false;
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (SupportDataField.StartDate)
                    {
                        result = true;
                    }
                    if (RecurrenceIsPatternVisibility == System.Windows.Visibility.Visible && isPattern)
                    {
                        result = false;
                    }

                    if (result == false)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }

                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    if (_calendarItems.SupportTodoType.StartDate)
                    {
                        result = true;
                    }
                    if (RecurrenceDropDownList.Count > 0 && RecurrenceDropDownType == RecurrenceDropDownList[(RecurrenceDropDownList.Count - 1)])
                    {
                        result = false;
                    }

                    if (result == false)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
        
            }
        }


        /// <summary>
        /// Getter for message from StartTime Validation 
        /// </summary>
        public bool StartTimeEnabled
        {
            get
            {
                // Like StartDateEnabled, but also off for all-day schedule items. When the time is
                // not supported, reading this getter sets StartHour and StartMinute to 0, which
                // rewrites StartTime. A pattern or dropdown that later turns the result false does
                // not reset the time.
                bool result = false;
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (SupportDataField.StartTime && (!_item.IsAllDay))
                    {
                        result = true;
                    }
                    else
                    {
                        StartHour = 0;
                        StartMinute = 0;
                    }
                    if (RecurrenceIsPatternVisibility == System.Windows.Visibility.Visible && isPattern)
                    {
                        result = false;
                    }

                    if (result == false)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }

                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    if (_calendarItems.SupportTodoType.StartTime)
                    {
                        result = true;
                    }
                    else
                    {
                        StartHour = 0;
                        StartMinute = 0;
                    }

                    if (RecurrenceDropDownList.Count > 0 && RecurrenceDropDownType == RecurrenceDropDownList[(RecurrenceDropDownList.Count - 1)])
                    {
                        result = false;
                    }

                    if (result == false)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets/sets the day of start.
        /// </summary>
        public string sStartDateString
        {
            // Holds the display text for the start day, which ReAssemblesStartDateString rebuilds
            // when a new start is refused.
            get
            {
                return this._startDateString;
            }
            set
            {
                _startDateString = value;
                OnPropertyChanged("sStartDateString");
            }
        }


        public string StartSunnyDate
        {
            get
            {
                return this._sunnyDate;
            }
            set
            {

                // dateTemp keeps the previous text so the recurrence refresh further down runs
                // only when the day text actually changed.
                string dateTemp = _sunnyDate;

                _sunnyDate = value;

                bool isEndDateSupport = true;
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    isEndDateSupport = SupportDataField.EndDate;

                    if (!EndDateEnabled)
                    {
                        isEndDateSupport = false;
                    }
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    isEndDateSupport = _calendarItems.SupportTodoType.EndDate;
                }

                // The new start keeps the old hour and minute, and _item is not written until both
                // checks below pass.
                DateTime _startDate = ReturnSunnyDateTime(_sunnyDate, _item.StartTime.Hour, _item.StartTime.Minute);

      
                // The recurrence span check is skipped while _isFirstStartSunnyDate is still set.
                // On failure the start text is rebuilt from the unchanged StartTime, and the error
                // is queued on the dispatcher at ContextIdle priority instead of being shown at
                // once.
                if (!_isFirstStartSunnyDate)
                {
                    if(isEndDateSupport)
                    {
                        if(!IsValidRecurrence(_startDate,_item.EndTime))
                        {
                            ReAssemblesStartDateString();
                            OnPropertyChanged("sStartDateString");
                            this.View.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, (Action)(() =>
                            {
                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, Res.SCH_RecurrenceValid);
                            }));
                            return;
                        }
                    }
                }
                    
                
                // A start on a later day than the recurrence until date is refused the same way,
                // but this error popup opens right away.
                if (UntilDateStringVisibility == System.Windows.Visibility.Visible && RecurrenceIsNotPatternVisibility == System.Windows.Visibility.Visible && UntilDateEnabled)
                {
                    if(!DateTimeCompare(_startDate.Date,_item.RecurrenceExpireDate.Date))
                    {
                        ReAssemblesStartDateString();
                        OnPropertyChanged("sStartDateString");
                        WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.ERROR, Res.SCH_RecurrenceEndValid);
                        return;
                    }  
                }
                
                _item.StartTime = _startDate;
                
                // The flag is cleared only once a start has been accepted, so a start refused by
                // the until-date check keeps the span check skipped next time.
                _isFirstStartSunnyDate = false;

                // When the end can move on its own, it is pushed to 30 minutes after the new start
                // only if DateTimeCompare rejects the pair. Otherwise the end is forced onto the
                // new start day with its old clock time: a start moved to 2024.03.05 with an end
                // at 18:00 gives an end of 2024.03.05 18:00.
                if (isEndDateSupport)
                {
                    if (!DateTimeCompare(_startDate, _item.EndTime))
                    {
                        _item.EndTime = _startDate.AddMinutes(30);
                        ReAssemblesEndDateString();
                        // EndSunnyDate is set from the rebuilt text so the end date input follows
                        // the moved end.
                        EndSunnyDate = sEndDateString;
                        OnPropertyChanged("sEndDateString");
                    }

                }
                else
                {
                    _item.EndTime = ReturnSunnyDateTime(_sunnyDate, _item.EndTime.Hour, _item.EndTime.Minute);
                    _endDateString = _item.EndTime.ToString("yyyy.MM.dd"); 
                    EndSunnyDate =  _endDateString;
                    ReAssemblesEndDateString();
                    OnPropertyChanged("sEndDateString");
                }


                // For a recurring item whose day changed, RecurrenceType is re-assigned from
                // _recurrenceType, which runs its setter again. The dropdown notifications follow
                // only while the pattern editor is closed, after Android has rebuilt its
                // recurrence list.
                if(_item.RecurrenceType != RecurrenceDropDownList[0])
                {
                    if(dateTemp != _sunnyDate)
                    {
                        RecurrenceType = _recurrenceType;
                    }
                }
                if (_item.RecurrenceType != RecurrenceDropDownList[0] && isPatternOpen == false)
                {
                    if (dateTemp != _sunnyDate)
                    {
                        if (_calendarItems.Platform == "Android")
                        {
                            ReAssembleRecurrenceList();
                        }

                        OnPropertyChanged("RecurrenceDropDownType");
                        OnPropertyChanged("RecurrenceType");
                        OnPropertyChanged("UntilDateEnabled");
                    }
                }

                // The leap label is shown when lunar mode is on and the start is both a leap day
                // and the current leap day. A LEAP item whose new start is not a leap day drops
                // back to LUNAR and its label.
                if(LunarSolarChecked == true && IsStartCurrentLeapDay && IsStartLeapDay)
                {
                    LunarSolarString = Res.PHB_CSV_Leaf;

                }
                else
                {
                    if (_item.DateType == "LEAP" && (LunarSolarString == Res.PHB_CSV_Leaf) && IsStartLeapDay == false)
                    {
                        LunarSolarString = Res.SCH_Lunar;
                        _item.DateType = "LUNAR";
                    }
                }

                OnPropertyChanged("StartSunnyDate");
                
            }
        }


        public bool IsValidRecurrence(DateTime startDate ,DateTime endDate)
        {
            // Counts the days the item covers, including both ends, as the end date plus one day
            // minus the start date; a start on the 1st and an end on the 3rd gives 3. Only whole
            // days count, so the clock times do not matter.
            TimeSpan span = endDate.AddDays(1).Date - startDate.Date;
            int diffdays = span.Days;
            // Code "1" fails when the span exceeds RecurrenceEvery, and "2" when it exceeds
            // RecurrenceEvery times 7. For example RecurrenceEvery 1 with a 3-day span fails under
            // "1" but passes under "2".
            if (_item.RecurrenceType == "1")
            {
                if(_item.RecurrenceEvery < diffdays)
                {
                    return false;
                }
                return true;
            }
            else if (_item.RecurrenceType == "2")
            {
                if (_item.RecurrenceEvery*7 < diffdays)
                {
                    return false;
                }
                return true;
            }
            else if (_item.RecurrenceType == "3" || _item.RecurrenceType == "4")
            {
                // Codes "3" and "4" allow at most 28 days, and "5" and "6" at most 365. Any other
                // code, including empty and null, is always valid.
                if (1*28 < diffdays)
                {
                    return false;
                }
                return true;
            }
            else if (_item.RecurrenceType == "5" || _item.RecurrenceType == "6")
            {
                if (365 < diffdays)
                {
                    return false;
                }
                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Gets/sets the Luni day.
        /// </summary>
        public string StartLuniDate
        {
            get
            {
                // Holds the lunar start text; Lunar splits it on dots and needs at least three
                // parts before converting it.
                return this._luniDate;
            }
            set
            {
                _luniDate = value;
                OnPropertyChanged("StartLuniDate");
            }
        }


        /// <summary>
        /// Getter formessage from RemoveRecurrence Validation 
        /// </summary>
        public bool RemoveRecurrenceEnabled
        {
            get
            {
                // Removal is offered only when the dropdown is not on its first entry and the
                // item's code is not "0", empty or "-1". A null code passes these tests and counts
                // as recurring.
                if (_recurrenceDropDownType == RecurrenceDropDownList[0] ||
                _item.RecurrenceType == "0" ||
                _item.RecurrenceType == "" ||
                _item.RecurrenceType == "-1")
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Getter formessage from EndDate Validation 
        /// </summary>
        public bool EndDateEnabled
        {
            get
            {
                // Besides answering, this getter changes the item. For schedule and D-day items,
                // IsCannotResizning is set to the opposite of the result. With dynamic end dates,
                // a schedule end date can be edited only while the item has no recurrence (empty,
                // null or "0"). Other calendar types get true and leave IsCannotResizning alone.
                bool result = false;
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (SupportDataField.EndDate)
                    {
                        if (_calendarItems.IsSupportDynamicEndDate)
                        {
                            result = ((_item.RecurrenceType == "") || (_item.RecurrenceType == null) || (_item.RecurrenceType == "0")) ? true : false;
                        }
                        else
                        {
                            result = true;
                        }

                        if (RecurrenceIsPatternVisibility == System.Windows.Visibility.Visible && isPattern)
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        // EndHour and EndMinute read the old EndTime, so an end date that is not
                        // supported keeps its clock time but moves to the start's day.
                        _item.EndTime = ReturnDateTime(_item.StartTime, EndHour, EndMinute);
                        _item.IsCannotResizning = true;
                    }
                    _item.IsCannotResizning = !result;

                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    if (_calendarItems.SupportTodoType.EndDate)
                    {
                        result = true;
                    }
                    else
                    {
                        _item.EndTime = ReturnDateTime(_item.StartTime, EndHour, EndMinute);
                        _item.IsCannotResizning = true;
                    }

                    if (RecurrenceDropDownList.Count > 0 && RecurrenceDropDownType == RecurrenceDropDownList[(RecurrenceDropDownList.Count - 1)])
                    {
                        result = false;
                    }

                    _item.IsCannotResizning = !result;
                }
                else
                {
                    result = true;
                }

                // Whenever the end cannot be edited, the end date text is refreshed straight from
                // EndTime through the field, so no change notification is raised for it.
                if (!result)
                {
                    _endSunnyDate = _item.EndTime.ToString("yyyy.MM.dd");
                }

                if (result == false)
                {
                    return false;
                }
                else
                {
                    return true;
                }
 
            }
        }


        /// <summary>
        /// Getter formessage from EndTime Validation 
        /// </summary>
        public bool EndTimeEnabled
        {
            get
            {
                // Mirrors StartTimeEnabled for the end. An unsupported or all-day end time is set
                // to 23:59 by assigning EndMinute before EndHour, and each setter rebuilds EndTime
                // on its current day.
                bool result = false;
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (SupportDataField.EndTime && (!_item.IsAllDay))
                    {
                        result = true;
                    }
                    else
                    {
                        EndMinute = 59;
                        EndHour = 23;
                    }

                    if (RecurrenceIsPatternVisibility == System.Windows.Visibility.Visible && isPattern)
                    {
                        result = false;
                    }

                    if (result == false)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }

                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    if (_calendarItems.SupportTodoType.EndTime)
                    {
                        result = true;
                    }
                    else
                    {
                        EndMinute = 59;
                        EndHour = 23;
                    }

                    if (RecurrenceDropDownList.Count > 0 && RecurrenceDropDownType == RecurrenceDropDownList[(RecurrenceDropDownList.Count - 1)])
                    {
                        result = false;
                    }

                    if (result == false)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
   

                }

                else
                {
                    return false;
                }

            }
        }



        /// <summary>
        /// Gets/sets the day Of end.
        /// </summary>
        public string sEndDateString
        {
            get
            {
                // Holds the end day text that ReAssemblesEndDateString rebuilds after the start or
                // end moves; StartTimeChangedCompleted and StartSunnyDate raise its change.
                return this._endDateString;
            }
            set
            {
                _endDateString = value;
                OnPropertyChanged("sEndDateString");
            }
        }
        #endregion //NotifyProperty getter/setter
    }
}
