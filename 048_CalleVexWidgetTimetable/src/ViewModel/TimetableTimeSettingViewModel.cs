/*
 * Backs a dialog that edits timetable timing: start time, first and last class, lesson, break and
 * lunch lengths, and the lunch class. Every edit goes into _clone, a copy taken at construction,
 * so the caller's TimetableItems is not touched; after the dialog closes the caller reads
 * ResultItem and Result. Limits for spin boxes and list contents come from _item.SupportTimetable.
 * Several getters refill their backing fields from _clone on each read, so those fields hold
 * whichever value was read last. OKCommand applies the 24-hour check and sets Result to OK only
 * when the copy differs from the original; both commands close SubFrameInstance, which must be
 * assigned first.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Resources;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget.Timetable.ViewModel
{
    /// <summary>
    /// ViewModel for TimetableTimeSetting
    /// </summary>
    internal class TimetableTimeSettingViewModel : ViewModelBase
    {
        /// <summary>
        /// The caller's timetable. It supplies the SupportTimetable limits and serves as the
        /// baseline for change detection on OK.
        /// </summary>
        private TimetableItems _item;
        /// <summary>
        /// Working copy that every editing setter writes to; exposed unchanged as ResultItem.
        /// </summary>
        private TimetableTimeSettingItem _clone;
        /// <summary>
        /// -1 marks the hour as not yet read from _clone.StartTime; StartHour fills it on its first
        /// get.
        /// </summary>
        private int _startHour = -1;
        /// <summary>
        /// Same lazy -1 marker, used by StartMinute.
        /// </summary>
        private int _startMinute = -1;
        /// <summary>
        /// Never reassigned in this class, so sbtnStartClsssMinimum yields 0, or 1 for System
        /// start-class profiles.
        /// </summary>
        private int _startClassMin = 0;
        private int _endClassMax = 0;
        #region Command
        private RelayCommand _OKCommand = null;
        private RelayCommand _CancelCommand = null;
        #endregion
        public TimetableTimeSettingViewModel(TimetableItems items, ChangeLogger changeLogger)
        {
            _item = items;
            // When changeLogger reports a changed timetable setting, its TimeSettingItem is the
            // source; otherwise items.TimeSetting is. Either way a clone is edited, never the
            // source itself.
            _clone = (changeLogger != null && changeLogger.IsTimetableSettingChanged) ? changeLogger.TimeSettingItem.Clone() as TimetableTimeSettingItem : items.TimeSetting.Clone() as TimetableTimeSettingItem;
            // None remains the result when OK is pressed without any change.
            Result = MessageBoxResult.None;
        }

        public ICommand OKCommand
        {
            get
            {
                if (this._OKCommand == null)
                {
                    // The command is created once on first read, so every binding gets the same
                    // instance.
                    this._OKCommand = new RelayCommand((param) => this.OKCommand_Executed());
                }

                return this._OKCommand;
            }
        }

        private void OKCommand_Executed()
        {
            // The end-of-day check runs only for profiles flagged Support24Hour; other profiles
            // skip it.
            if (_item.SupportTimetable.Support24Hour)
            {
                // Minutes from start to finish: one lesson plus one break per class, minus two
                // breaks, plus lunch. Example: classes 1 to 8, 45-minute lessons, 10-minute breaks
                // and a 60-minute lunch give 8 × 55 − 20 + 60 = 480, so an 08:00 start ends at
                // 16:00 and passes.
                double totalTime = ((_clone.EndClass - _clone.StartClass + 1) * (_clone.LessonMinutes + _clone.BreakMinutes) - _clone.BreakMinutes * 2) + _clone.LunchMinute;
                DateTime startTime;
                startTime = new DateTime();
                // If StartTime does not parse, startTime is DateTime's default (midnight, 1
                // January of year 1), and the check runs from that midnight.
                DateTime.TryParse(_clone.StartTime, out startTime);
                // The limit is 23:59:59 on the same day as the start.
                DateTime endTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, 23, 59, 59);
                if (startTime.AddMinutes(totalTime) > endTime)
                {
                    // Returning here leaves the dialog open with the edits intact, so the user can
                    // change the values and try again.
                    WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Information, Res.TAB_CannotOver24h, Res.TAB_MainTitle);
                    return;
                }
            }

            // Result becomes OK only when the edited copy differs from items.TimeSetting according
            // to IsEqual; otherwise it stays None.
            if (!_item.TimeSetting.IsEqual(_clone))
            {
                Result = MessageBoxResult.OK;
            }

            // Whoever opens the dialog must set SubFrameInstance; a null value throws here.
            SubFrameInstance.Close();
        }



        public ICommand CancelCommand
        {
            get
            {
                if (this._CancelCommand == null)
                {
                    this._CancelCommand = new RelayCommand((param) => this.CancelCommand_Executed());
                }

                return this._CancelCommand;
            }
        }

        private void CancelCommand_Executed()
        {
            // Edits already written to _clone stay there; only Result marks the dialog as
            // cancelled.
            Result = MessageBoxResult.Cancel;
            SubFrameInstance.Close();
        }
        #region property

        public IDeviceProfile ProfileInfo
        {
            get;
            set;
        }

        public UserControl View
        {
            get;
            set;
        }

        public SubFrame SubFrameInstance
        {
            get;
            set;
        }

        public MessageBoxResult Result
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the live working copy, not a new clone, so any later change made through this
        /// view model shows up in it.
        /// </summary>
        public TimetableTimeSettingItem ResultItem
        {
            get
            {
                return _clone;
            }
        }
        private string _startClassSelectedItem;
        public string StartClassSelectedItem
        {
            get
            {
                // Built lazily from _clone as the class number followed by Res.TAB_Class.
                // Assigning null or an empty string makes the next read rebuild it.
                if (_startClassSelectedItem == null || _startClassSelectedItem == string.Empty)
                {
                    _startClassSelectedItem = _clone.StartClass.ToString() + Res.TAB_Class;
                }
                return _startClassSelectedItem;
            }
            set
            {
                _startClassSelectedItem = value;

                int startClassValue = 0;
                // The Res.TAB_Class suffix is removed before parsing. Text that does not parse is
                // still shown but leaves _clone.StartClass unchanged. No change notification is
                // raised, so LunchClassList is not refreshed from here.
                if (int.TryParse(_startClassSelectedItem.Replace(Res.TAB_Class, ""), out startClassValue))
                {
                    _clone.StartClass = startClassValue;
                }
            }
        }
        /// <summary>
        /// A new list is built on each read, from EndMinClass up to a profile maximum: EndMaxClass
        /// − 1 for User start-class profiles, EndMaxClass otherwise. For EndMinClass 4 and
        /// EndMaxClass 10 that is 4 to 9 for User and 4 to 10 otherwise. sbtnEndClsssMaximum uses
        /// the same maximum rule, so the two must change together.
        /// </summary>
        public ObservableCollection<string> EndClassList
        {
            get
            {
                ObservableCollection<string> endClasslist = new ObservableCollection<string>();
                int _startNum = 0;
                int _endNum = 0;
                if (_item.SupportTimetable.StartClass == EnumProfileStartClassType.User)
                {
                    _endNum = _item.SupportTimetable.EndMaxClass - 1;
                }
                else if (_item.SupportTimetable.StartClass == EnumProfileStartClassType.System)
                {
                    _endNum = _item.SupportTimetable.EndMaxClass;
                }
                else
                {
                    _endNum = _item.SupportTimetable.EndMaxClass;
                }
                _startNum = _item.SupportTimetable.EndMinClass;
                for (int i = _startNum; i <= _endNum; i++)
                {
                    endClasslist.Add(string.Format("{0}{1}", i, Res.TAB_Class));
                }
                return endClasslist;
            }
        }

        private string _endClassSelectedItem;
        public string EndClassSelectedItem
        {
            get
            {
                if (_endClassSelectedItem == null || _endClassSelectedItem == string.Empty)
                {
                    _endClassSelectedItem = _clone.EndClass.ToString() + Res.TAB_Class;
                }
                return _endClassSelectedItem;
            }
            set
            {
                _endClassSelectedItem = value;

                int endClassValue = 0;
                if (int.TryParse(_endClassSelectedItem.Replace(Res.TAB_Class, ""), out endClassValue))
                {
                    _clone.EndClass = endClassValue;
                }
                // Keeps the lunch class strictly before the end class. With end class 8 and lunch
                // class 8, LunchClassText and _clone.LunchClass become 7; a lunch class of 5 is
                // kept.
                int lunchOption = 0;
                int.TryParse(LunchClassText, out lunchOption);
                if (endClassValue <= lunchOption)
                {
                    LunchClassText = (endClassValue - 1).ToString();
                }
                // The lunch list runs up to end class − 1, so it must be rebuilt after every end
                // class change.
                OnPropertyChanged("LunchClassList");
            }
        }
        private bool _endClassEnable;
        public bool EndClassEnable
        {
            // The getter ignores anything set: it returns true for User or System start-class
            // profiles and false for any other value.
            get
            {
                if (_item.SupportTimetable.StartClass == EnumProfileStartClassType.User)
                {
                    _endClassEnable = true;
                }
                else if (_item.SupportTimetable.StartClass == EnumProfileStartClassType.System)
                {
                    _endClassEnable = true;
                }
                else
                {
                    _endClassEnable = false;
                }
                return _endClassEnable;
            }
            set
            {
                _endClassEnable = value;
            }
        }

        public int StartHour
        {
            get
            {
                // The hour is read once from _clone.StartTime and then cached; a start time that
                // does not parse shows hour 0.
                if (_startHour == -1)
                {
                    DateTime startDateTime;
                    if (!DateTime.TryParse(_clone.StartTime, out startDateTime))
                    {
                        _startHour = 0;
                    }
                    else
                    {
                        _startHour = startDateTime.Hour;
                    }
                }
                return _startHour;
            }
            set
            {
                _startHour = value;
                DateTime dateTimeHour;
                // _clone.StartTime is rewritten only when it parses and its hour differs. The new
                // string comes from DateTime.ToString in the current culture, the same culture
                // TryParse reads it back with. When it does not parse, only the cached hour
                // changes.
                if (DateTime.TryParse(_clone.StartTime, out dateTimeHour))
                {
                    if (dateTimeHour.Hour != _startHour)
                    {
                        // Example: a start of 08:30:00 with the hour set to 9 becomes 09:30:00 on
                        // the same date, keeping minute and second.
                        _clone.StartTime = new DateTime(dateTimeHour.Year, dateTimeHour.Month, dateTimeHour.Day, _startHour, dateTimeHour.Minute, dateTimeHour.Second).ToString();
                    }
                }
            }
        }
        public int StartMinute
        {
            // Uses the same lazy caching and rewrite rules as StartHour, applied to the minute.
            get
            {
                if (_startMinute == -1)
                {
                    DateTime startDateTime;
                    if (!DateTime.TryParse(_clone.StartTime, out startDateTime))
                    {
                        _startMinute = 0;
                    }
                    else
                    {
                        _startMinute = startDateTime.Minute;
                    }
                }
                return _startMinute;
            }
            set
            {
                _startMinute = value;
                DateTime dateTimeMiute;
                if (DateTime.TryParse(_clone.StartTime, out dateTimeMiute))
                {
                    if (dateTimeMiute.Minute != _startMinute)
                    {
                        _clone.StartTime = new DateTime(dateTimeMiute.Year, dateTimeMiute.Month, dateTimeMiute.Day, dateTimeMiute.Hour, _startMinute, dateTimeMiute.Second).ToString();
                    }
                }
            }
        }

        private string _lessonMinutesText;
        /// <summary>
        /// Each ...Text property parses its text and writes the number into _clone, while the
        /// matching ...SelectedItem property only stores the string. Text that is not an integer is
        /// kept for display, and _clone keeps its last valid value.
        /// </summary>
        public string LessonMinutesText
        {
            get
            {
                if (_lessonMinutesText == null || _lessonMinutesText == string.Empty)
                {
                    _lessonMinutesText = _clone.LessonMinutes.ToString();
                }
                return _lessonMinutesText;
            }
            set
            {
                _lessonMinutesText = value;

                int lessonMinute = 0;
                if (int.TryParse(_lessonMinutesText, out lessonMinute))
                {
                    _clone.LessonMinutes = lessonMinute;
                }
            }
        }
        private string _lessonMinutesSelectedItem;
        /// <summary>
        /// Stores the selection only. _clone.LessonMinutes changes through LessonMinutesText or
        /// sbtnLessonMinutesSelectValue.
        /// </summary>
        public string LessonMinutesSelectedItem
        {
            get
            {
                if (_lessonMinutesSelectedItem == null || _lessonMinutesSelectedItem == string.Empty)
                {
                    _lessonMinutesSelectedItem = _clone.LessonMinutes.ToString();
                }
                return _lessonMinutesSelectedItem;
            }
            set
            {
                _lessonMinutesSelectedItem = value;
            }
        }
        public ObservableCollection<string> LessonMinuteList
        {
            get
            {
                // Six new entries, "10" to "60" in steps of 10, are built on every read.
                ObservableCollection<string> lessonMinuteList = new ObservableCollection<string>();
                for (int i = 10; i <= 60; i = i + 10)
                {
                    lessonMinuteList.Add(i.ToString());
                }
                return lessonMinuteList;
            }
        }


        private string _breakMinutesSelectedItem;
        public string BreakMinutesSelectedItem
        {
            get
            {
                if (_breakMinutesSelectedItem == null || _breakMinutesSelectedItem == string.Empty)
                {
                    _breakMinutesSelectedItem = _clone.BreakMinutes.ToString();
                }
                return _breakMinutesSelectedItem;
            }
            set
            {
                _breakMinutesSelectedItem = value;
            }
        }

        private string _breakMinutesText;
        /// <summary>
        /// The parsed value goes into _clone.BreakMinutes, which feeds the 24-hour total in
        /// OKCommand_Executed.
        /// </summary>
        public string BreakMinutesText
        {
            get
            {
                if (_breakMinutesText == null || _breakMinutesText == string.Empty)
                {
                    _breakMinutesText = _clone.BreakMinutes.ToString();
                }
                return _breakMinutesText;
            }
            set
            {
                _breakMinutesText = value;
                int breakMinute = 0;
                if (int.TryParse(_breakMinutesText, out breakMinute))
                {
                    _clone.BreakMinutes = breakMinute;
                }
            }
        }
        private string _lunchClassSelectedItem;
        /// <summary>
        /// Like the other ...SelectedItem properties, it writes nothing to _clone.
        /// </summary>
        public string LunchClassSelectedItem
        {
            get
            {
                if (_lunchClassSelectedItem == null || _lunchClassSelectedItem == string.Empty)
                {
                    _lunchClassSelectedItem = _clone.LunchClass.ToString();
                }
                return _lunchClassSelectedItem;
            }
            set
            {
                _lunchClassSelectedItem = value;
            }
        }
        private string _lunchClassText;
        public string LunchClassText
        {
            get
            {
                if (_lunchClassText == null || _lunchClassText == string.Empty)
                {
                    _lunchClassText = _clone.LunchClass.ToString();
                }
                return _lunchClassText;
            }
            set
            {
                _lunchClassText = value;

                int lunchClassValue = 0;
                if (int.TryParse(_lunchClassText, out lunchClassValue))
                {
                    // A valid integer goes straight into _clone.LunchClass, with no check against
                    // the class range here.
                    _clone.LunchClass = lunchClassValue;
                }

                // Raising the change here lets the correction made in EndClassSelectedItem reach
                // the view.
                OnPropertyChanged("LunchClassText");
            }
        }

        private int _sbtnStartClsssSelectValue;
        public int sbtnStartClsssSelectValue
        {
            get
            {
                // The getter reloads the field from _clone.StartClass on every read, so the
                // setter's inequality test compares against the last value read or set.
                _sbtnStartClsssSelectValue = _clone.StartClass;
                return _sbtnStartClsssSelectValue;
            }
            set
            {
                if (_sbtnStartClsssSelectValue != value)
                {
                    _sbtnStartClsssSelectValue = value;
                    _clone.StartClass = _sbtnStartClsssSelectValue;
                    // Moving the start class also moves the lowest allowed lunch class.
                    ui_lunchClassMinimum = _sbtnStartClsssSelectValue;
                    OnPropertyChanged("sbtnStartClsssSelectValue");
                }
            }
        }

        private int _sbtnStartClsssMaximum;
        public int sbtnStartClsssMaximum
        {
            get
            {
                // The getter returns 1 whatever was set; assigned values are stored and announced
                // but never returned.
                _sbtnStartClsssMaximum = 1;
                return _sbtnStartClsssMaximum;
            }
            set
            {
                if (_sbtnStartClsssMaximum != value)
                {
                    _sbtnStartClsssMaximum = value;
                    OnPropertyChanged("sbtnStartClsssMaximum");
                }
            }
        }

        private int _sbtnStartClsssMinimum;
        public int sbtnStartClsssMinimum
        {
            get
            {
                // Yields _startClassMin (0) for any non-System profile and one more (1) for System
                // profiles.
                if (_item.SupportTimetable.StartClass != EnumProfileStartClassType.System)
                {
                    _sbtnStartClsssMinimum = _startClassMin;
                }
                else
                {
                    _sbtnStartClsssMinimum = _startClassMin + 1;
                }
                return _sbtnStartClsssMinimum;
            }
            set
            {
                if (_sbtnStartClsssMinimum != value)
                {
                    _sbtnStartClsssMinimum = value;
                    OnPropertyChanged("sbtnStartClsssMinimum");
                }
            }
        }

        private int _sbtnEndClsssSelectValue;
        public int sbtnEndClsssSelectValue
        {
            get
            {
                _sbtnEndClsssSelectValue = _clone.EndClass;
                return _sbtnEndClsssSelectValue;
            }
            set
            {
                if (_sbtnEndClsssSelectValue != value)
                {
                    _sbtnEndClsssSelectValue = value;
                    _clone.EndClass = _sbtnEndClsssSelectValue;
                    // Lunch must fall at least one class before the end, so its maximum follows
                    // the end class minus one; an end class of 8 gives 7.
                    ui_lunchClassMaximum = _sbtnEndClsssSelectValue - 1;
                    OnPropertyChanged("sbtnEndClsssSelectValue");
                }
            }
        }

        private int _sbtnEndClsssMaximum;
        public int sbtnEndClsssMaximum
        {
            get
            {

                // Same maximum rule as EndClassList, so keep the two in step.
                if (_item.SupportTimetable.StartClass == EnumProfileStartClassType.User)
                {
                    _sbtnEndClsssMaximum = _item.SupportTimetable.EndMaxClass - 1;
                }
                else if (_item.SupportTimetable.StartClass == EnumProfileStartClassType.System)
                {
                    _sbtnEndClsssMaximum = _item.SupportTimetable.EndMaxClass;
                }
                else
                {
                    _sbtnEndClsssMaximum = _item.SupportTimetable.EndMaxClass;
                }

                return _sbtnEndClsssMaximum;
            }
            set
            {
                if (_sbtnEndClsssMaximum != value)
                {
                    _sbtnEndClsssMaximum = value;
                    OnPropertyChanged("sbtnEndClsssMaximum");
                }
            }
        }

        private int _sbtnEndClsssMinimum;
        public int sbtnEndClsssMinimum
        {
            get
            {
                // The lowest end class always comes from the profile's EndMinClass; any value set
                // is overwritten on the next read.
                _sbtnEndClsssMinimum = _item.SupportTimetable.EndMinClass;
                return _sbtnEndClsssMinimum;
            }
            set
            {
                if (_sbtnEndClsssMinimum != value)
                {
                    _sbtnEndClsssMinimum = value;
                    OnPropertyChanged("sbtnEndClsssMinimum");
                }
            }
        }

        /// <summary>
        /// Lesson minute limits of 1 to 90 are plain fields with no profile lookup; they change
        /// only through their setters.
        /// </summary>
        private int _sbtnLessonMinutesMaximum = 90;
        public int sbtnLessonMinutesMaximum
        {
            get
            {
                return _sbtnLessonMinutesMaximum;
            }
            set
            {
                if (_sbtnLessonMinutesMaximum != value)
                {
                    _sbtnLessonMinutesMaximum = value;
                    OnPropertyChanged("sbtnLessonMinutesMaximum");
                }
            }
        }
        private int _sbtnLessonMinutesMinimum = 1;
        public int sbtnLessonMinutesMinimum
        {
            get
            {
                return _sbtnLessonMinutesMinimum;
            }
            set
            {
                if (_sbtnLessonMinutesMinimum != value)
                {
                    _sbtnLessonMinutesMinimum = value;
                    OnPropertyChanged("sbtnLessonMinutesMinimum");
                }
            }
        }
        private int _sbtnLessonMinutesSelectValue;
        public int sbtnLessonMinutesSelectValue
        {
            get
            {
                // Reads from and writes to _clone.LessonMinutes directly, the value the 24-hour
                // check in OKCommand_Executed uses.
                _sbtnLessonMinutesSelectValue = _clone.LessonMinutes;
                return _sbtnLessonMinutesSelectValue;
            }
            set
            {
                if (_sbtnLessonMinutesSelectValue != value)
                {
                    _sbtnLessonMinutesSelectValue = value;
                    _clone.LessonMinutes = _sbtnLessonMinutesSelectValue;
                    OnPropertyChanged("sbtnLessonMinutesSelectValue");
                }
            }
        }

        /// <summary>
        /// Break minute limits of 1 to 30 are fixed unless a setter changes them.
        /// </summary>
        private int _sbtnBreakMinutesMaximum = 30;
        public int sbtnBreakMinutesMaximum
        {
            get
            {
                return _sbtnBreakMinutesMaximum;
            }
            set
            {
                if (_sbtnBreakMinutesMaximum != value)
                {
                    _sbtnBreakMinutesMaximum = value;
                    OnPropertyChanged("sbtnBreakMinutesMaximum");
                }
            }
        }
        private int _sbtnBreakMinutesMinimum = 1;
        public int sbtnBreakMinutesMinimum
        {
            get
            {
                return _sbtnBreakMinutesMinimum;
            }
            set
            {
                if (_sbtnBreakMinutesMinimum != value)
                {
                    _sbtnBreakMinutesMinimum = value;
                    OnPropertyChanged("sbtnBreakMinutesMinimum");
                }
            }
        }
        private int _sbtnBreakMinutesSelectValue;
        public int sbtnBreakMinutesSelectValue
        {
            get
            {
                _sbtnBreakMinutesSelectValue = _clone.BreakMinutes;
                return _sbtnBreakMinutesSelectValue;
            }
            set
            {
                if (_sbtnBreakMinutesSelectValue != value)
                {
                    _sbtnBreakMinutesSelectValue = value;
                    _clone.BreakMinutes = _sbtnBreakMinutesSelectValue;
                    OnPropertyChanged("sbtnBreakMinutesSelectValue");
                }
            }
        }

        private int _ui_lunchClassValue;
        public int ui_lunchClassValue
        {
            get
            {
                // Writes into _clone.LunchClass like LunchClassText does, but that property's
                // cached string is not refreshed, so the two paths can show different values.
                _ui_lunchClassValue = _clone.LunchClass;
                return _ui_lunchClassValue;
            }
            set
            {
                if (_ui_lunchClassValue != value)
                {
                    _ui_lunchClassValue = value;
                    _clone.LunchClass = _ui_lunchClassValue;
                    OnPropertyChanged("ui_lunchClassValue");
                }
            }
        }

        private int _ui_lunchClassMaximum;
        public int ui_lunchClassMaximum
        {
            get
            {
                // Computed from the cached _sbtnEndClsssSelectValue, which is refreshed only when
                // sbtnEndClsssSelectValue is read or set.
                _ui_lunchClassMaximum = _sbtnEndClsssSelectValue - 1;
                return _ui_lunchClassMaximum;
            }
            set
            {
                if (_ui_lunchClassMaximum != value)
                {
                    _ui_lunchClassMaximum = value;
                    OnPropertyChanged("ui_lunchClassMaximum");
                }
            }
        }

        private int _ui_lunchClassMinimum;
        public int ui_lunchClassMinimum
        {
            get
            {
                // Follows the cached start class value, refreshed the same way through
                // sbtnStartClsssSelectValue.
                _ui_lunchClassMinimum = _sbtnStartClsssSelectValue;
                return _ui_lunchClassMinimum;
            }
            set
            {
                if (_ui_lunchClassMinimum != value)
                {
                    _ui_lunchClassMinimum = value;
                    OnPropertyChanged("ui_lunchClassMinimum");
                }
            }
        }

        private int _ui_lunchMinuteValue;
        public int ui_lunchMinuteValue
        {
            get
            {
                // Writes into _clone.LunchMinute, the lunch term of the 24-hour total.
                _ui_lunchMinuteValue = _clone.LunchMinute;
                return _ui_lunchMinuteValue;
            }
            set
            {
                if (_ui_lunchMinuteValue != value)
                {
                    _ui_lunchMinuteValue = value;
                    _clone.LunchMinute = _ui_lunchMinuteValue;
                    OnPropertyChanged("ui_lunchMinuteValue");
                }
            }
        }

        private int _ui_lunchMinuteMaximum = 90;
        public int ui_lunchMinuteMaximum
        {
            get
            {
                // The initial 90 is replaced on every read by the profile's LunchMaxMinute.
                _ui_lunchMinuteMaximum = _item.SupportTimetable.LunchMaxMinute;
                return _ui_lunchMinuteMaximum;
            }
            set
            {
                if (_ui_lunchMinuteMaximum != value)
                {
                    _ui_lunchMinuteMaximum = value;
                    OnPropertyChanged("ui_lunchMinuteMaximum");
                }
            }
        }

        private int _ui_lunchMinuteMinimum = 1;
        public int ui_lunchMinuteMinimum
        {
            get
            {
                return _ui_lunchMinuteMinimum;
            }
            set
            {
                if (_ui_lunchMinuteMinimum != value)
                {
                    _ui_lunchMinuteMinimum = value;
                    OnPropertyChanged("ui_lunchMinuteMinimum");
                }
            }
        }

        public ObservableCollection<string> LunchClassList
        {
            get
            {
                ObservableCollection<string> lunchClasslist = new ObservableCollection<string>();
                int _startNum = 0;
                int _endNum = 0;
                int _sEndClass = 0;

                // The range runs from the start class to end class − 1, both read from the display
                // strings without the Res.TAB_Class suffix. Example: start 1 and end 8 give "1" to
                // "7". A start that does not parse counts as 0. An end that does not parse gives
                // "0" alone when the start is 0, and an empty list otherwise.
                if (!int.TryParse(GetOnlyNumClass(StartClassSelectedItem), out _startNum))//去掉“限”
                {
                    _startNum = 0;
                }
                if (!int.TryParse(GetOnlyNumClass(EndClassSelectedItem), out _sEndClass))//去掉“限”
                {
                    _endNum = 0;
                }
                else
                {
                    _endNum = _sEndClass - 1;
                }

                for (int i = _startNum; i <= _endNum; i++)
                {
                    lunchClasslist.Add(i.ToString());
                }
                return lunchClasslist;
            }
        }

        private string _lunchMinuteText;
        public string LunchMinuteText
        {
            get
            {
                if (_lunchMinuteText == null || _lunchMinuteText == string.Empty)
                {
                    // Like the other text caches, this is filled lazily from _clone; valid numbers
                    // written through the setter go into _clone.LunchMinute.
                    _lunchMinuteText = _clone.LunchMinute.ToString();
                }
                return _lunchMinuteText;
            }
            set
            {
                _lunchMinuteText = value;

                int lunchMinute = 0;
                if (int.TryParse(_lunchMinuteText, out lunchMinute))
                {
                    _clone.LunchMinute = lunchMinute;
                }
            }
        }

        private string _lunchMinuteSelectedItem;
        public string LunchMinuteSelectedItem
        {
            get
            {
                if (_lunchMinuteSelectedItem == null || _lunchMinuteSelectedItem == string.Empty)
                {
                    _lunchMinuteSelectedItem = _clone.LunchMinute.ToString();
                }
                return _lunchMinuteSelectedItem;
            }
            set
            {
                _lunchMinuteSelectedItem = value;
            }
        }
        public ObservableCollection<string> LunchMinuteList
        {
            get
            {
                // Seven entries, "0" to "60" in steps of 10. Unlike the lesson list, 0 is offered.
                ObservableCollection<string> lunchMinuteList = new ObservableCollection<string>();
                for (int i = 0; i <= 60; i = i + 10)
                {
                    lunchMinuteList.Add(i.ToString());
                }
                return lunchMinuteList;
            }
        }

        public System.Windows.Visibility SoundSettingVisibility
        {
            get
            {
                // Collapsed also removes the sound settings' space from the layout when the
                // profile lacks SoundSetting.
                if (!_item.SupportTimetable.SoundSetting)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        private string _autoManner;
        public string AutoManner
        {
            get
            {
                // Shows _clone's value directly; assigning does not change _clone.
                return _clone.AutoManner;
            }
            set
            {
                _autoManner = value;
            }
        }

        private string _primaryCount;
        public string PrimaryCount
        {
            get
            {
                // Shows _clone.PrimaryCount as text; assigning does not change _clone.
                return _clone.PrimaryCount.ToString();
            }
            set
            {
                _primaryCount = value;
            }
        }

        /// <summary>
        /// Returns "0" for null or empty input, so the callers' int.TryParse still gets a number.
        /// Otherwise it removes every occurrence of Res.TAB_Class, so "8" followed by the suffix
        /// becomes "8".
        /// </summary>
        private string GetOnlyNumClass(string sClass)
        {
            if (sClass == null || sClass == string.Empty)
            {
                return "0";
            }
            return sClass.Replace(Res.TAB_Class, "");
        }

        #endregion
    }
}
