/*
 * Binds the recurrence, alarm, all-day, to-do completion and expire-date controls of an event
 * editor to the wrapped _item, translating between list selections and the item's string codes.
 * Recurrence choices flow through RecurrenceDropDownType or RecurrencePatternType into
 * SetRecurrenceItem or SetRecurrenceItem2, and IsRepeat drives those same setters with fixed list
 * entries. Alarm entries come from a support list chosen by calendar type, which
 * ReAssembleAlarmList copies into _alarmList. ReAssembleAlarmType then picks the matching entry,
 * so _alarmList must be filled before the alarm getters, which index its first entry, are read.
 * Setters raise OnPropertyChanged for dependent flags so the view re-reads them after _item
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using System.Windows.Threading;
using DevComponents.WpfSchedule.Model;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget.Calendar.ViewModel
{
    public partial class CalendarEventViewModel : WorkspaceViewModel
    {
        public string RecurrenceDropDownType
        {
            // Maps the item's recurrence fields to one dropdown entry, with the last entry as the
            // catch-all. For example, type "2" with RecurrenceEvery 2 fails the entry-2 test and
            // falls to the last entry. The getter also writes _recurrenceDropDownType, so the
            // setter's trace shows the last value read.
            get
            {
                // An empty, "-1" or "0" type reads as the first entry, the same one IsRepeat
                // selects when repetition is turned off.
                if (_item.RecurrenceType == "" ||
                        _item.RecurrenceType == "-1" ||
                        _item.RecurrenceType == "0")
                {
                    _recurrenceDropDownType = RecurrenceDropDownList[0];
                }
                else if (_item.RecurrenceType == "1" && _item.RecurrenceEvery == 1 && _item.RecurrenceExpireType == "2")
                {
                    _recurrenceDropDownType = RecurrenceDropDownList[1];
                }
                else if (PatternFlag() && _item.RecurrenceType == "2" && _item.RecurrenceEvery == 1 && _item.RecurrenceExpireType == "2")
                {
                    _recurrenceDropDownType = RecurrenceDropDownList[2];
                }
                else if (PatternFlag() && _item.RecurrenceType == "3" && _item.RecurrenceEvery == 1 && _item.RecurrenceExpireType == "2")
                {
                    _recurrenceDropDownType = RecurrenceDropDownList[3];
                }
                else if (_item.RecurrenceType == "5" && _item.RecurrenceExpireType == "2")
                {
                    _recurrenceDropDownType = RecurrenceDropDownList[4];
                }
                else
                {
                    _recurrenceDropDownType = RecurrenceDropDownList[RecurrenceDropDownList.Count - 1];
                }

                return _recurrenceDropDownType;
            }
            set
            {
                // i tracks the position of the matching entry, which SetRecurrenceItem receives as
                // its selector.
                int i = 0;

                // An empty selection changes nothing, not even the "-1" reset at the end.
                if (value == "")
                {
                    return;
                }

                Trace.WriteLine(string.Format("/////////////////////////_recurrenceDropDownType = {0}", _recurrenceDropDownType));
                isPattern = false;

                foreach (string type in RecurrenceDropDownList)
                {
                    if (type == value)
                    {
                        Trace.WriteLine(string.Format("/////////////////////////_item.RecurrenceType = {0}", _item.RecurrenceType));

                        // Any entry except the last is applied directly when the item already has
                        // a recurrence type other than "-1". If the type is "-1", neither branch
                        // runs, and only the cached selection and notifications change.
                        if (_item.RecurrenceType != "-1" && type != RecurrenceDropDownList[RecurrenceDropDownList.Count - 1])
                        {
                            SetRecurrenceItem(_item, i);

                            // The warning is queued at ContextIdle so it appears after the current
                            // binding update finishes. The item keeps the recurrence that
                            // SetRecurrenceItem applied.
                            if (IsValidRecurrence(_item.StartTime, _item.EndTime) == false)
                            {
                                View.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                                                                                            {
                                                                                                isPatternAlready = false;
                                                                                                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.SCH_RecurrenceValid, "", MessageBoxOption.Confirm);
                                                                                            }));
                            }
                        }
                        else if (type == RecurrenceDropDownList[RecurrenceDropDownList.Count - 1] && isPatternAlready == false)
                        {
                            // An empty type is seeded with "1" before the popup opens. The type at
                            // that moment is saved in firstRecurrenceType.
                            _item.RecurrenceType = _item.RecurrenceType == "" ? "1" : _item.RecurrenceType;
                            firstRecurrenceType = _item.RecurrenceType;

                            PopupPattern(View, _item);
                        }

                        _recurrenceDropDownType = type;
                        // The visibility update and notifications run for every matched entry, so
                        // the dropdown and repeat checkbox re-read the item.
                        PatternVisibilityChanged();
                        OnPropertyChanged("RecurrenceDropDownType");
                        OnPropertyChanged("RecurrencePatternStringVisibility");
                        OnPropertyChanged("IsRepeat");

                        return;
                    }

                    i++;
                }

                // A value that isn't in RecurrenceDropDownList marks the item as having no
                // recurrence.
                _item.RecurrenceType = "-1";
            }
        }

        public ObservableCollection<string> RecurrencePatternList
        {
            get { return _recurrencePatternArray; }
        }

        public string RecurrencePatternType
        {
            // Type "1" and the empty, "-1" and "0" cases all map to entry 0. Types "3"/"4" share
            // entry 2 and "5"/"6" share entry 3. Any other code returns the literal "-1", which no
            // list entry matches.
            get
            {
                if (_item.RecurrenceType == "" ||
                        _item.RecurrenceType == "-1" ||
                        _item.RecurrenceType == "0")
                {
                    return RecurrencePatternList[0];
                }

                if (_item.RecurrenceType == "1")
                {
                    return RecurrencePatternList[0];    // "일"로 반복
                }
                else if (_item.RecurrenceType == "2")
                {
                    return RecurrencePatternList[1];    // "주"로 반복
                }
                else if (_item.RecurrenceType == "3" || _item.RecurrenceType == "4")
                {
                    return RecurrencePatternList[2];    // "월"로 반복
                }
                else if (_item.RecurrenceType == "5" || _item.RecurrenceType == "6") // YEAR
                {
                    return RecurrencePatternList[3];    // "년"로 반복
                }
                return "-1";
            }

            set
            {
                // The position in RecurrencePatternList is passed to SetRecurrenceItem2 as its
                // selector.
                int i = 0;
                foreach (string type in RecurrencePatternList)
                {
                    if (type == value)
                    {
                        // A "-1" item keeps its type, but visibility and dependent settings still
                        // refresh.
                        if (_item.RecurrenceType != "-1")
                        {
                            SetRecurrenceItem2(_item, i);
                        }
                        PatternVisibilityChanged();
                        OnPropertyChanged("RecurrencePatternType");
                        // ResetConfigByChangedPatternType runs only after the notification, so it
                        // sees the already updated pattern.
                        ResetConfigByChangedPatternType();
                        return;
                    }

                    i++;
                }

                // An unmatched value clears recurrence by writing "-1".
                _item.RecurrenceType = "-1";
            }
        }

        public ObservableCollection<AlarmInfoData> AlarmList
        {
            get { return _alarmList; }
            // Each assigned entry is appended to the support list for the item's calendar type,
            // without clearing that list first. Any type other than schedule or to-do goes to the
            // D-day list.
            set
            {
                _alarmList = value;

                List<AlarmInfoData> itemRef = new List<AlarmInfoData>();

                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    itemRef = SupportDataField.AlarmInfoDatas;
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    itemRef = _calendarItems.SupportTodoType.AlarmInfoDatas;
                }
                else
                {
                    itemRef = _calendarItems.SupportDDayType.AlarmInfoDatas;
                }

                foreach (AlarmInfoData ai in _alarmList)
                {
                    itemRef.Add(ai);
                }
            }
        }
        #region Private Method
        /// <summary>
        /// Rebuilds _alarmList in place from the support list for the item's calendar type.
        /// Clearing and refilling the same collection keeps existing bindings attached to it. A
        /// null list is created once here.
        /// </summary>
        private void ReAssembleAlarmList()
        {
            if (_alarmList == null)
            {
                _alarmList = new ObservableCollection<AlarmInfoData>();
            }
            _alarmList.Clear();

            List<AlarmInfoData> itemRef = new List<AlarmInfoData>();
            if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                itemRef = SupportDataField.AlarmInfoDatas;
            }
            else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                itemRef = _calendarItems.SupportTodoType.AlarmInfoDatas;
            }
            else
            {
                itemRef = _calendarItems.SupportDDayType.AlarmInfoDatas;
            }

            foreach (AlarmInfoData ai in itemRef)
            {
                _alarmList.Add(ai);
            }
        }
        #endregion
        /// <summary>
        /// Needs at least one entry in _alarmList. Returns false only when the first entry is an
        /// "off" value ("0" or "None") and the item's AlarmType is empty, "0" or that entry's Type.
        /// Every other case enables the control.
        /// </summary>
        public bool AlarmCTLEnabled
        {
            get
            {
                if (_alarmList[0].Value == "0" || _alarmList[0].Value == "None")
                {
                    if (_item.AlarmType == "" || _item.AlarmType == "0" || _item.AlarmType == _alarmList[0].Type)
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
                    return true;
                }
            }
        }

        /// <summary>
        /// Same rule as AlarmCTLEnabled, except that AlarmType "OnTime" also disables the spin
        /// control.
        /// </summary>
        public bool AlarmSpinEnabled
        {
            get
            {
                if (_alarmList[0].Value == "0" || _alarmList[0].Value == "None")
                {
                    if (_item.AlarmType == "" || _item.AlarmType == "0" || _item.AlarmType == _alarmList[0].Type || _item.AlarmType == "OnTime")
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
                    return true;
                }
            }
        }
        
        public AlarmInfoData AlarmType
        {
            get
            {
                return _alarmType;
            }
            // The picked entry is matched by Name against _alarmList, and the match's Type is
            // written to the item. Only the Target, RelativeTarget, BeforeTarget and
            // AbsoluteTarget profiles are handled. For any other profile, or when no name matches,
            // the item's AlarmType becomes null.
            set
            {
                _alarmType = value;

                EnumProfileAlarmTimeType alarmTimeType = EnumProfileAlarmTimeType.None;

                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    alarmTimeType = SupportDataField.ProfileAlarmTimeType;
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    alarmTimeType = _calendarItems.SupportTodoType.ProfileAlarmTimeType;
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    alarmTimeType = _calendarItems.SupportDDayType.ProfileAlarmTimeType;
                }

                if (alarmTimeType == EnumProfileAlarmTimeType.Target ||
                    alarmTimeType == EnumProfileAlarmTimeType.RelativeTarget ||
                    alarmTimeType == EnumProfileAlarmTimeType.BeforeTarget ||
                    alarmTimeType == EnumProfileAlarmTimeType.AbsoluteTarget)
                {
                    foreach (AlarmInfoData ai in _alarmList)
                    {
                        if (ai.Name == value.Name)
                        {
                            _item.AlarmType = ai.Type;
                            OnPropertyChanged("AlarmCTLEnabled");
                            OnPropertyChanged("AlarmSpinEnabled");
                            // For Target, the entry's Value is taken as AlarmMinutes. A
                            // non-numeric Value leaves the previous minutes in place.
                            if (alarmTimeType == EnumProfileAlarmTimeType.Target)
                            {
                                int n = 0;
                                if (int.TryParse(ai.Value, out n))
                                {
                                    _item.AlarmMinutes = n;
                                }     
                            }
                            else if (alarmTimeType == EnumProfileAlarmTimeType.AbsoluteTarget)
                            {

                                // The base for the absolute entries is the start date at
                                // _alarmHour:_alarmMinute. For example, a start on the 10th with
                                // hour 9 and minute 0 makes "1DAY" target the 9th at 9:00 and
                                // "WEEK" target the 3rd at 9:00.
                                DateTime before = new DateTime(_item.StartTime.Year, _item.StartTime.Month, _item.StartTime.Day, _alarmHour, _alarmMinute, 0);


                                // Names are compared in upper case. "NONE" and "DIRECTINPUT" zero
                                // AlarmMinutes but leave AlarmTargetDate as it was. "1DAY" and
                                // "2DAY" store their day count in AlarmMinutes, while "WEEK"
                                // stores 0. A name not listed here leaves both fields unchanged.
                                switch (ai.Name.ToUpper())
                                {
                                    case "NONE":
                                        _item.AlarmMinutes = 0;
                                        break;

                                    case "STARTDATE":
                                        _item.AlarmMinutes = 0;
                                        _item.AlarmTargetDate = before;
                                        break;

                                    case "ENDDATE":                                        
                                        _item.AlarmMinutes = 0;
                                        _item.AlarmTargetDate = new DateTime(_item.EndTime.Year, _item.EndTime.Month, _item.EndTime.Day, _alarmHour, _alarmMinute, 0);
                                        break;

                                    case "1DAY":
                                        _item.AlarmMinutes = 1;
                                        _item.AlarmTargetDate = before.AddDays(-1); 
                                        break;

                                    case "2DAY":
                                        _item.AlarmMinutes = 2;
                                        _item.AlarmTargetDate = before.AddDays(-2); 
                                        break;

                                    case "WEEK":
                                        _item.AlarmMinutes = 0;
                                        _item.AlarmTargetDate = before.AddDays(-7); 
                                        break;

                                    case "DIRECTINPUT":
                                        _item.AlarmMinutes = 0;   
                                        break;
                                }
                                OnPropertyChanged("AlarmDateOnlyEnable");
                                OnPropertyChanged("AlarmTimeOnlyEnable");
                                OnPropertyChanged("AlarmDateString");
                            }
                            return;
                        }
                    }
                }
                _item.AlarmType = null;
            }
        }
        #region Private Method
        /// <summary>
        /// Finds the _alarmList entry that matches the item's stored alarm and caches it in
        /// _alarmType. Unlike the AlarmType setter, this also accepts the Time profile.
        /// </summary>
        private void ReAssembleAlarmType()
        {
            EnumProfileAlarmTimeType alarmTimeType = EnumProfileAlarmTimeType.None;

            if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                alarmTimeType = SupportDataField.ProfileAlarmTimeType;
            }
            else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                alarmTimeType = _calendarItems.SupportTodoType.ProfileAlarmTimeType;
            }
            else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                alarmTimeType = _calendarItems.SupportDDayType.ProfileAlarmTimeType;
            }
            if (alarmTimeType == EnumProfileAlarmTimeType.Target ||
                alarmTimeType == EnumProfileAlarmTimeType.Time ||
                alarmTimeType == EnumProfileAlarmTimeType.RelativeTarget ||
                alarmTimeType == EnumProfileAlarmTimeType.BeforeTarget ||
                alarmTimeType == EnumProfileAlarmTimeType.AbsoluteTarget)
            {
                // A missing or "None" alarm type defaults to the first entry's Type, which needs a
                // non-empty _alarmList.
                if (_item.AlarmType == "" || _item.AlarmType == null || _item.AlarmType == "None")
                {
                    _item.AlarmType = _alarmList[0].Type;
                }

                foreach (AlarmInfoData ai in _alarmList)
                {
                    if (_item.AlarmType == ai.Type)
                    {
                        // Several entries can share a Type. For Target and AbsoluteTarget, a
                        // numeric Value must also equal AlarmMinutes, so minutes 2 pick the entry
                        // whose Value is "2". An entry with a non-numeric Value matches on Type
                        // alone.
                        if (alarmTimeType == EnumProfileAlarmTimeType.Target || alarmTimeType == EnumProfileAlarmTimeType.AbsoluteTarget)
                        {
                            int n = 0;
                            if (int.TryParse(ai.Value, out n))
                            {
                                if (_item.AlarmMinutes == n)
                                {
                                    _alarmType = ai;
                                    break;
                                }
                            }
                            else
                            {
                                _alarmType = ai;
                                break;
                            }
                        }
                        else
                        {
                            _alarmType = ai;
                            break;
                        }
                        
                    }
                }
            }
            // _alarmType isn't cleared first, so an earlier selection stays when nothing matches.
            // The first entry is used only when no entry has been chosen yet.
            if (_alarmType == null && _alarmList.Count > 0)
            {
                _alarmType = _alarmList[0];
            }
        }
        #endregion
        #region Binding AlarmTimeTypes

        /// <summary>
        /// Only to-do and D-day items have a time-type list. Any other calendar type gets null,
        /// which the AlarmTimeTypes getter cannot iterate.
        /// </summary>
        public List<string> AlarmTimeTypesList
        {
            get
            {
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    return _calendarItems.SupportTodoType.AlarmTimeTypesAray;
                }
                else if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                {
                    return _calendarItems.SupportDDayType.AlarmTimeTypesAray;
                }

                return null;
            }
        }

        public string AlarmTimeTypes
        {
            // The item's AlarmType is read as a position in AlarmTimeTypesList: "0" returns the
            // first entry and "2" the third. An empty type is normalised to "0" as a side effect.
            // No match yields "-1".
            get
            {
                int i = 0;

                if (_item.AlarmType == "")
                {
                    _item.AlarmType = "0";
                }

                foreach (string type in AlarmTimeTypesList)
                {
                    if (_item.AlarmType == i.ToString())
                    {
                        return type;
                    }

                    i++;
                }

                return "-1";
            }

            // Stores the position of the first _alarmList entry whose Value equals the selection,
            // as a string. The search runs over _alarmList, not AlarmTimeTypesList. An unmatched
            // value stores "-1".
            set
            {
                int i = 0;
                foreach (AlarmInfoData ai in _alarmList)
                {
                    if (ai.Value == value)
                    {
                        _item.AlarmType = i.ToString();
                        return;
                    }
                    i++;
                }
                _item.AlarmType = "-1";
            }
        }

        public AlarmInfoData AlarmTypeBType
        {
            get
            {
                // An empty, "0" or "None" type returns the first entry and disables the time
                // picker, without raising a notification for it.
                if (_item.AlarmType == "0" || _item.AlarmType == "None" || _item.AlarmType == "")
                {
                    DDayAlarmTimePickerEnable = false;
                    return _alarmList[0];
                }
                else
                {
                    DDayAlarmTimePickerEnable = true;
                }

                // For to-do items, the day offset is rebuilt from the target date. A target on the
                // end date gives -1; otherwise the result is the start date minus the target date
                // in days. A start on the 10th with a target on the 8th gives 2. This mirrors the
                // setter, which moves the start back by the entry's Value.
                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                {
                    int alarmday = 0;
                    if (_item.AlarmTargetDate.Date == _item.EndTime.Date)
                    {
                        alarmday = -1;
                    }
                    else
                    {
                        alarmday = (_item.StartTime.Date - _item.AlarmTargetDate.Date).Days;
                    }
                    _item.AlarmBeforeTargetValue = alarmday;
                }

                // Returns the first entry whose numeric Value equals AlarmBeforeTargetValue, or
                // null when none matches.
                foreach (AlarmInfoData ai in _alarmList)
                {
                    int n = 0;
                    if (int.TryParse(ai.Value, out n))
                    {
                        if (_item.AlarmBeforeTargetValue == n)
                            return ai;
                    }
                }

                return null;
            }

            set
            {
                // Any exception here, such as a null value or a Value that int.Parse rejects, goes
                // to the catch, which turns the alarm off.
                try
                {
                    // The "0" branch turns the alarm off and returns before the loop.
                    if (value.Name == "0")
                    {
                        DDayAlarmTimePickerEnable = false;
                        _item.AlarmType = "None";
                        OnPropertyChanged("AlarmCTLEnabled");
                        OnPropertyChanged("AlarmSpinEnabled");
                        OnPropertyChanged("DDayAlarmTimePickerEnable");
                        return;
                    }

                    DDayAlarmTimePickerEnable = true;

                    foreach (AlarmInfoData ai in _alarmList)
                    {
                        if (ai.Name == value.Name)
                        {
                            // Each matched entry's Value must parse as an integer, because it
                            // becomes the before-target day count.
                            _item.AlarmBeforeTargetValue = int.Parse(ai.Value);

                            if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                            {
                                _item.AlarmType = "Time";

                                // A Value of "-1" anchors the alarm on the end date. Any other
                                // Value counts days back from the start date. Both use
                                // AlarmHour:AlarmMinute, so a start on the 10th with Value "1"
                                // gives the 9th at that time.
                                if (ai.Value == "-1")
                                {
                                    _item.AlarmTargetDate = new DateTime(_item.EndTime.Year, _item.EndTime.Month, _item.EndTime.Day, AlarmHour, AlarmMinute, 0);
                                }
                                else
                                {
                                    DateTime before = _item.StartTime.AddDays(-int.Parse(ai.Value));
                                    _item.AlarmTargetDate = new DateTime(before.Year, before.Month, before.Day, AlarmHour, AlarmMinute, 0);
                                }
                            }
                            else
                            {
                                _item.AlarmType = "BeforeTarget";
                            }

                            OnPropertyChanged("AlarmCTLEnabled");
                            OnPropertyChanged("AlarmSpinEnabled");
                            OnPropertyChanged("DDayAlarmTimePickerEnable");
                            return;
                        }
                    }
                    // No entry matched by Name, so the day offset is reset to 0 and the alarm type
                    // is left as it was.
                    _item.AlarmBeforeTargetValue = 0;
                }
                catch (Exception)
                {
                    DDayAlarmTimePickerEnable = false;
                    _item.AlarmType = "None";
                }
                OnPropertyChanged("AlarmCTLEnabled");
                OnPropertyChanged("AlarmSpinEnabled");
                OnPropertyChanged("DDayAlarmTimePickerEnable");
            }
        }

        #endregion

        public bool isAllDay
        {
            get { return _item.IsAllDay; }

            // Turning all-day on widens the times to 00:00:00 on the start date and 23:59:59 on
            // the end date. It then pushes the new hours and minutes into the time-spinner
            // properties. Turning it off keeps the current times and only refreshes the enable
            // flags.
            set
            {
                _item.IsAllDay = value;

                if (_item.IsAllDay == true)
                {
                    _item.StartTime = new DateTime(_item.StartTime.Year, _item.StartTime.Month, _item.StartTime.Day, 0, 0, 0);
                    _item.EndTime = new DateTime(_item.EndTime.Year, _item.EndTime.Month, _item.EndTime.Day, 23, 59, 59);

                    StartHour = _item.StartTime.Hour;
                    StartMinute = _item.StartTime.Minute;
                    EndHour = _item.EndTime.Hour;
                    EndMinute = _item.EndTime.Minute;

                    OnPropertyChanged("StartHour");
                    OnPropertyChanged("StartMinute");
                    OnPropertyChanged("EndHour");
                    OnPropertyChanged("EndMinute");
                }

                OnPropertyChanged("StartTimeEnabled");
                OnPropertyChanged("EndTimeEnabled");
            }
        }

        public bool isAlarm
        {
            // Derived on every read from the item's AlarmType. Null, "", "0" and "None" count as
            // off, so the cached field never outlives a type change.
            get
            {
                if (_item.AlarmType != null && _item.AlarmType != "0" && _item.AlarmType != "" && _item.AlarmType != "None")
                {
                    _isAlarmChecked = true;
                }
                else
                {
                    _isAlarmChecked = false;
                }
                return _isAlarmChecked;
            }
            // Schedule items get "Target" when checked, and every other calendar type gets "Time".
            // Unchecking always writes "None".
            set
            {
                _isAlarmChecked = value;

                if (_item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    _item.AlarmType = _isAlarmChecked ? "Target" : "None";
                }
                else
                {
                    _item.AlarmType = _isAlarmChecked ? "Time" : "None";
                }

                OnPropertyChanged("isAlarm");
            }
        }

        #region Binding RecurrenceType

        public bool IsRepeat
        {
            // Derived from RecurrenceType: null, "", "0" and "None" count as no repeat. "-1"
            // counts as repeating here, unlike in RecurrenceDropDownType, which maps it to the
            // first entry.
            get
            {
                if (_item.RecurrenceType != null && _item.RecurrenceType != "0" && _item.RecurrenceType != "" && _item.RecurrenceType != "None")
                {
                    _isRepeatChecked = true;
                }
                else
                {
                    _isRepeatChecked = false;
                }
                return _isRepeatChecked;
            }
            set
            {
                _isRepeatChecked = value;

                // Turning repeat on selects the second entry of whichever list is showing. The
                // pattern dropdown is used when it is visible and the plain list otherwise.
                // Turning repeat off selects the first entry, so the normal recurrence setters do
                // the work.
                if (_isRepeatChecked == true)
                {
                    if (RecurrenceIsPatternVisibility == Visibility.Visible)
                    {
                        RecurrenceDropDownType = RecurrenceDropDownList[1];
                    }
                    else
                    {
                        RecurrenceType = RecurrenceList[1];
                    }

                    // When DateTimeHelper.CompareOnlyDate returns a positive value for the end
                    // date against the expire date, the expire date is moved to the end time.
                    if (DateTimeHelper.CompareOnlyDate(_item.EndTime, _item.RecurrenceExpireDate) > 0)
                    {
                        _item.RecurrenceExpireDate = _item.EndTime;
                    }
                }
                else
                {
                    if (RecurrenceIsPatternVisibility == Visibility.Visible)
                    {
                        RecurrenceDropDownType = RecurrenceDropDownList[0];
                    }
                    else
                    {
                        RecurrenceType = RecurrenceList[0];
                    }
                }

                // All the controls that depend on repetition are notified together, whichever
                // branch ran.
                OnPropertyChanged("RecurrenceType");
                OnPropertyChanged("RecurrenceDropDownType");
                OnPropertyChanged("IsRepeat");
                OnPropertyChanged("UntilDateEnabled");
                OnPropertyChanged("IsCheckUntilDateEnabled");
                OnPropertyChanged("RecurrencePatternStringVisibility");
                OnPropertyChanged("EndDateEnabled");
            }
        }
        #endregion
        #region Binding RecurrenceExpireType

        public bool IsUntilDate
        {
            // Expire type "0" is shown as checked. Unchecking writes "2", the value the dropdown's
            // entries 1 to 4 require.
            get
            {
                if (_item.RecurrenceExpireType == "0")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            set
            {
                if (!value)
                {
                    _item.RecurrenceExpireType = "2";
                }
                else
                {
                    _item.RecurrenceExpireType = "0";
                }

                OnPropertyChanged("IsUntilDate");
                OnPropertyChanged("UntilDateEnabled");
            }
        }
        #endregion

        public string Location
        {
            get { return _item.Location; }
            set
            {
                _item.Location = value;
                OnPropertyChanged("Location");
            }
        }

        public int EventPlaceMax
        {
            get
            {
                return GetCurrentSupportType.LocationMaxBytes;
            }
        }

        public string Attendees
        {
            get { return _item.Attendees; }
            set
            {
                _item.Attendees = value;
                OnPropertyChanged("Attendees");
            }
        }

        public int AttendeesMax
        {
            get
            {
                return GetCurrentSupportType.AttendeesMaxBytes;
            }
        }

        public bool DetailValue
        {
            // True only when the content area is showing, the subject is collapsed and Detail is
            // empty or null.
            get
            {
                if (ContentVisibility == Visibility.Visible && SubjectVisibility == Visibility.Collapsed)
                {
                    if ((Detail != "") && (Detail != null))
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

        public string Detail
        {
            get { return _item.Detail; }
            set
            {
                _item.Detail = value;
                OnPropertyChanged("Detail");
            }
        }

        public int EventContentMax
        {
            get
            {
                return GetCurrentSupportType.ContentMaxBytes;
            }
        }

        public int TodoContentMax
        {
            get
            {
                return _calendarItems.SupportTodoType.ContentMaxBytes;
            }
        }

        public int DDayContentMax
        {
            get
            {
                return _calendarItems.SupportDDayType.ContentMaxBytes;
            }
        }

        /// <summary>
        /// Passes the item's AlarmAlertType straight through with no notification.
        /// </summary>
        public int CalendarAlarmSelectedItem
        {
            get
            {
                return _item.AlarmAlertType;
            }
            set
            {
                _item.AlarmAlertType = value;
            }
        }

        public string Res_Once
        {
            get { return _res_Once; }
            set
            {
                _res_Once = value;
            }
        }

        public string Res_EveryDayOfWeek
        {
            get { return _res_EveryDayOfWeek; }
            set
            {
                _res_EveryDayOfWeek = value;
            }
        }

        public string Res_EveryDay
        {
            get { return _res_EveryDay; }
            set
            {
                _res_EveryDay = value;
            }
        }

        public string Res_EveryMonthDay
        {
            get { return _res_EveryMonthDay; }
            set
            {
                _res_EveryMonthDay = value;
            }
        }

        public List<string> DoneStateList
        {
            get { return _calendarItems.SupportTodoType.DoneArray; }
        }

        public string DoneStateType
        {
            get { return _item.DoneState; }
            set { _item.DoneState = value; }
        }

        public bool CompletedIsChecked
        {
            // Any DoneState other than "Done" reads as unchecked. Unchecking always writes
            // "Undone".
            get
            {
                if (_item.DoneState == "Done")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            set
            {
                bool isChecked = value;
                if (isChecked == true)
                {
                    _item.DoneState = "Done";
                }
                else
                {
                    _item.DoneState = "Undone";
                }
            }
        }

        /// <summary>
        /// Each lunar property converts the start date again and returns one part. Reading all
        /// three runs the conversion three times.
        /// </summary>
        public int LunarYearFromStartTime
        {
            get
            {
                int iyear, imonth, iday;
                bool leap;
                SolarLunarConverter.SolarToLunarCalendar(_item.StartTime.Year, _item.StartTime.Month, _item.StartTime.Day, out leap, out iyear, out imonth, out iday);

                return iyear;
            }
        }

        public int LunarMonthFromStartTime
        {
            get
            {
                int iyear, imonth, iday;
                bool leap;
                SolarLunarConverter.SolarToLunarCalendar(_item.StartTime.Year, _item.StartTime.Month, _item.StartTime.Day, out leap, out iyear, out imonth, out iday);

                return imonth;
            }
        }

        public int LunarDayFromStartTime
        {
            get
            {
                int iyear, imonth, iday;
                bool leap;
                SolarLunarConverter.SolarToLunarCalendar(_item.StartTime.Year, _item.StartTime.Month, _item.StartTime.Day, out leap, out iyear, out imonth, out iday);

                return iday;
            }
        }

        /// <summary>
        /// The getter reads the item's expire date. The setter stores the hour, then rebuilds the
        /// date from _expireDateString and both cached fields. Setting only the hour therefore
        /// combines it with the last minute set through ExpiredMinute, not the expire date's own
        /// minute.
        /// </summary>
        public int ExpiredHour
        {
            get
            {
                return _item.RecurrenceExpireDate.Hour;
            }

            set
            {
                _expiredHour = value;
                _item.RecurrenceExpireDate = ReturnDateTime(_expireDateString, _expiredHour, _expiredMinute, _item.RecurrenceExpireDate);
            }
        }

        public int ExpiredMinute
        {
            get
            {
                return _item.RecurrenceExpireDate.Minute;
            }

            set
            {
                _expiredMinute = value;
                _item.RecurrenceExpireDate = ReturnDateTime(_expireDateString, _expiredHour, _expiredMinute, _item.RecurrenceExpireDate);
            }
        }

        public string ExpireDateLuniString
        {
            get { return _expireDateLuniString; }
            set
            {
                _expireDateLuniString = value;
                OnPropertyChanged("ExpireDateLuniString");
            }

        }

        public string ExpireDateString
        {
            get { return _expireDateString; }
            // Setting the same string again returns early. A new string is parsed at the start
            // hour and minute.
            set
            {
                if (_expireDateString == value)
                    return;

                _expireDateString = value;
                DateTime tempExpireDateTime = new DateTime();
                tempExpireDateTime = ReturnDateTime(value, _item.StartTime.Hour, _item.StartTime.Minute);

                // When this branch assigns StartTime it returns, so that value is kept; otherwise
                // the final expire date is the parsed date.
                if (tempExpireDateTime.ToString("yyyy.MM.dd") != DateTime.Now.ToString("yyyy.MM.dd"))
                {
                    // The parsed date is replaced by the start time only when three conditions all
                    // hold. The parsed date is not today, DateTimeCompare returns false for the
                    // start time against the parsed date, and the recurrence start and current
                    // expire dates fall on different days.
                    if (DateTimeCompare(_item.StartTime, tempExpireDateTime) == false)
                    {
                        if (DateTimeHelper.IsSameDay(_item.RecurrenceStartDate, _item.RecurrenceExpireDate) == false)
                        {
                            _item.RecurrenceExpireDate = _item.StartTime;
                            _expireDateString = _item.RecurrenceExpireDate.ToString("yyyy.MM.dd");
                            OnPropertyChanged("ExpireDateString");
                            return;
                        }
                    }
                }

                _item.RecurrenceExpireDate = tempExpireDateTime;
                OnPropertyChanged("ExpireDateString");
            }

        }
        /// <summary>
        /// Stores the string and notifies under its own name only. It does not parse the string or
        /// update the item's RecurrenceExpireDate, unlike ExpireDateString.
        /// </summary>
        public string sExpireDateString
        {
            get { return _expireDateString; }
            set
            {
                _expireDateString = value;
                OnPropertyChanged("sExpireDateString");
            }
        }

        public string[] ReMonthNumArray
        {
            get { return _monthArray; }
        }

        public string ReMonthNumber
        {
            // Reading this also sets RecurrenceEveryDate to the start time. An empty cache
            // defaults to the start month's entry, so a start in month 3 yields
            // ReMonthNumArray[2].
            get
            {
                _item.RecurrenceEveryDate = _item.StartTime;
                _reMonthNumber = _reMonthNumber == "" ? ReMonthNumArray[_item.StartTime.Month - 1] : _reMonthNumber;
                return _reMonthNumber;
            }

            set
            {
                _reMonthNumber = value;
                OnPropertyChanged("ReMonthNumber");

                int count = 0;

                foreach (string str in ReMonthNumArray)
                {
                    // For type "4" the position plus one becomes the interval. Otherwise the entry
                    // is parsed as an integer and passed to SetMonth, which needs numeric entries.
                    if (str == value)
                    {
                        if (_item.RecurrenceType == "4")
                        {
                            _item.RecurrenceEvery = count + 1;
                        }
                        else
                        {
                            SetMonth(int.Parse(str));
                        }
                        break;
                    }

                    count++;
                }
            }
        }

        public string[] ReMonthArray
        {
            get { return _recurrenceMonthArray; }
        }

        public string ReMonth
        {
            // An empty cache defaults to the start month for a "SOLAR" date type. Any other date
            // type uses the lunar month from LunarMonthFromStartTime. The getter also sets
            // RecurrenceEveryDate to the start time.
            get
            {
                _item.RecurrenceEveryDate = _item.StartTime;
                _reMonth = _reMonth == "" ? ReMonthArray[(_item.DateType == "SOLAR") ? (_item.StartTime.Month - 1) : (this.LunarMonthFromStartTime - 1)] : _reMonth;
                return _reMonth;
            }

            set
            {
                _reMonth = value;
                OnPropertyChanged("ReMonth");
                int flagMonth;

                foreach (string str in ReMonthArray)
                {
                    if (str == value)
                    {
                        // returnFlagMonth's result is shifted by one before SetMonth, so a result
                        // of 0 becomes month 1.
                        flagMonth = returnFlagMonth(str) + 1;
                        SetMonth(flagMonth);
                        break;
                    }
                }
            }
        }

        public string[] ReOrdinalArray
        {
            get { return _recurrenceOrdinalArray; }
        }

        public string ReOrdinal
        {
            // The displayed entry is recomputed by ReSetWeek on every read, not taken from
            // ordinalnum.
            get
            {
                return ReOrdinalArray[ReSetWeek()];
            }

            set
            {
                int count = 0;

                foreach (string str in ReOrdinalArray)
                {
                    // The position is stored in ordinalnum before SetFlag runs. An unmatched value
                    // leaves both unchanged.
                    if (str == value)
                    {
                        ordinalnum = count;
                        SetFlag();
                        break;
                    }

                    count++;
                }
            }
        }

        public string[] ReDayOfWeekArray
        {
            get { return _recurrenceDayOfWeekArray; }
        }

        public string ReDayOfWeek
        {
            get
            {
                // The displayed day comes from ReSetWeek2 on every read. The setter stores the
                // position in dayofweeknum and passes it to ReWeek.
                return ReDayOfWeekArray[ReSetWeek2()];
            }

            set
            {
                int count = 0;

                foreach (string str in ReDayOfWeekArray)
                {
                    if (str == value)
                    {
                        dayofweeknum = count;
                        ReWeek(count);
                        break;
                    }

                    count++;
                }
            }
        }

        public int PatternSpinButton
        {
            get
            {
                // Reading this also resets RecurrenceEveryDate to the start time. A cached 0 means
                // unset and is seeded by type: "1"/"2" from RecurrenceEvery, "3"/"4" from the
                // start month and "5"/"6" from the start day. Once non-zero, the cache is kept
                // even if the type changes later.
                _item.RecurrenceEveryDate = _item.StartTime;

                if (_item.RecurrenceType == "1" || _item.RecurrenceType == "2")
                {
                    _patternSpinBtn = _patternSpinBtn == 0 ? _item.RecurrenceEvery : _patternSpinBtn;
                }
                else if (_item.RecurrenceType == "3" || _item.RecurrenceType == "4")
                {
                    _patternSpinBtn = _patternSpinBtn == 0 ? _item.RecurrenceEveryDate.Month : _patternSpinBtn;
                }
                else if (Item.RecurrenceType == "5" || _item.RecurrenceType == "6")
                {
                    _patternSpinBtn = _patternSpinBtn == 0 ? _item.RecurrenceEveryDate.Day : _patternSpinBtn;
                }

                return _patternSpinBtn;
            }

            set
            {
                // The spinner value is written straight to RecurrenceEvery, so it becomes the
                // interval whatever the recurrence type.
                _patternSpinBtn = value;
                _item.RecurrenceEvery = value;
                OnPropertyChanged("PatternSpinButton");
            }
        }
    }
}
