/*
 * Two modal sub-dialogs for one calendar item are run from here: a recurrence-pattern editor and a
 * category picker, each hosted in a MessageBoxFrame whose content uses this view model as
 * DataContext. The view binds to lazily created RelayCommands, and each command forwards to one
 * pattern, category, lunar, alarm or icon handler. PopupPattern prepares the by-date or by-day
 * choice, opens the editor, and then reads _patternPopupResult, which only PopupOK sets to OK; any
 * other close restores firstRecurrenceType through a delayed timer. The category flow shares the
 * _calendarItems lists: CategoryAdd appends to them, CategoryOK writes the checked names into the
 * item, and CategoryCancel removes what was added.
 */
using CalleVex.Widget.Calendar.Popup;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

using CalleVex.Common.Data;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;

using System.Windows.Controls;
using CalleVex.UI.Controls;
using CalleVex.UI.Common;
using CalleVex.Common;
using CalleVex.Common.Resources;
using System.ComponentModel;


namespace CalleVex.Widget.Calendar.ViewModel
{
    public partial class CalendarEventViewModel : WorkspaceViewModel
    {
        //结束时间合法提示
        public bool isPopupEndTimeValidPopup = false;

        #region RecurrenceType Popup

        /// <summary>
        /// Item that both dialogs read and change in place; PopupOK and the category handlers throw
        /// InvalidOperationException when it is null.
        /// </summary>
        private CalendarItem _item;

		/// <summary>
		/// Owner handed to CategoryDialogPopup by CategoryPopupCommand.
		/// </summary>
		public System.Windows.Controls.UserControl View { get; set; }


        /// <summary>
        /// Kept so CategoryOK and CategoryCancel can close the frame opened by CategoryDialogPopup,
        /// which must therefore run first to assign it.
        /// </summary>
        private MessageBoxFrame categoryDialogSubFrame;
        /// <summary>
        /// Assigned by PopupPattern and closed by PopupOK, PopupCancel and PopupRemove, so those
        /// handlers depend on the editor having been opened.
        /// </summary>
        private MessageBoxFrame patternSubFrame;
        private RepeatSupportType repeatSupportType = RepeatSupportType.NONE;
        public List<SupportDataFieldWrapper> _notSupportDataFields;
        /// <summary>
        /// Set true by PopupOK and false when the editor closes any other way; on an OK close a
        /// true value makes PopupPattern rebind _item to its argument and refresh pattern
        /// visibility.
        /// </summary>
        private bool isPattern = false;
        private bool isStart = false;
        private bool isLuna = false;
        private bool isleapstart = false;
        /// <summary>
        /// True only while PopupPattern runs, from after the ordinal and weekday numbers are
        /// computed until its final reset.
        /// </summary>
        private bool isPatternAlready = false;
        /// <summary>
        /// True from the start of PopupPattern until PopupOK, PopupRemove or the non-OK branch
        /// clears it.
        /// </summary>
        private bool isPatternOpen = false;
        private int LanguageCode = 0;
        /// <summary>
        /// Recurrence type that TimerHandler puts back on the item after the editor closes without
        /// OK.
        /// </summary>
        private string firstRecurrenceType;
        public ObservableCollection<string> _repeatpatternArray2 { get; set; }
        private bool iFlag = false;

        public ObservableCollection<string> _recurrencePatternArray { get; set; }
        private ObservableCollection<string> _recurrenceList;

        #region Property 
        private CalendarItems _calendarItems = null;
        /// <summary>
        /// Wraps _calItems; the category handlers work on the separate _calendarItems field
        /// instead.
        /// </summary>
        public CalendarItems CalItems
        {
            get { return _calItems; }
            set { _calItems = value; }
        }
        #endregion

        #region Command
        /// <summary>
        /// Outcome of the last pattern-editor session, reset to None before each opening and set to
        /// OK only by PopupOK.
        /// </summary>
        private MessageBoxResult _patternPopupResult;
        private RelayCommand _popupCommand;
        /// <summary>
        /// Opens the pattern editor over CalendarWidget.MainView for the current _item; the command
        /// is always executable.
        /// </summary>
        public ICommand PopupCommand
        {
            get
            {
                if (_popupCommand == null)
                {
                    _popupCommand = new RelayCommand((param) =>
                    {

                        PopupPattern(CalendarWidget.MainView, _item);
                    }
                    , (param) =>
                    {
                        return true;
                    });
                }
                return _popupCommand;
            }
        }
        private RelayCommand _popupOKCommand;
        public ICommand PopupOKCommand
        {
            get
            {
                if (_popupOKCommand == null)
                {
                    _popupOKCommand = new RelayCommand((param) =>
                    {

                        PopupOK();
                    });
                }
                return _popupOKCommand;
            }
        }
        private RelayCommand _popupCancelCommand;
        public ICommand PopupCancelCommand
        {
            get
            {
                if (_popupCancelCommand == null)
                {
                    _popupCancelCommand = new RelayCommand((param) =>
                    {

                        PopupCancel();
                    });
                }
                return _popupCancelCommand;
            }
        }
        private RelayCommand _popupRemoveCommand;
        public ICommand PopupRemoveCommand
        {
            get
            {
                if (_popupRemoveCommand == null)
                {
                    _popupRemoveCommand = new RelayCommand((param) =>
                    {

                        PopupRemove();
                    });
                }
                return _popupRemoveCommand;
            }
        }

        private RelayCommand _categoryPopupCommand;
        /// <summary>
        /// Opens the category dialog with View as its owner; the command is always executable.
        /// </summary>
        public ICommand CategoryPopupCommand
        {
            get
            {
                if (_categoryPopupCommand == null)
                {
                    _categoryPopupCommand = new RelayCommand((param) =>
                    {

                        CategoryDialogPopup(View);
                    }
                    , (param) =>
                    {
                        return true;
                    });
                }
                return _categoryPopupCommand;
            }
        }
        /// <summary>
        /// Adds the text in NewCategory as a checked category while the dialog is open.
        /// </summary>
        private RelayCommand _categoryAddCommand;
        public ICommand CategoryAddCommand
        {
            get
            {
                if (_categoryAddCommand == null)
                {
                    _categoryAddCommand = new RelayCommand((param) =>
                    {

                        CategoryAdd();
                    });
                }
                return _categoryAddCommand;
            }
        }
        /// <summary>
        /// Confirms the category dialog and writes the checked names into the item.
        /// </summary>
        private RelayCommand _categoryOKCommand;
        public ICommand CategoryOKCommand
        {
            get
            {
                if (_categoryOKCommand == null)
                {
                    _categoryOKCommand = new RelayCommand((param) =>
                    {

                        CategoryOK();
                    });
                }
                return _categoryOKCommand;
            }
        }
        /// <summary>
        /// Discards categories added during this dialog session and closes it.
        /// </summary>
        private RelayCommand _categoryCancelCommand;
        public ICommand CategoryCancelCommand
        {
            get
            {
                if (_categoryCancelCommand == null)
                {
                    _categoryCancelCommand = new RelayCommand((param) =>
                    {

                        CategoryCancel();
                    });
                }
                return _categoryCancelCommand;
            }
        }
        private RelayCommand _lunarCommand;
        public ICommand LunarCommand
        {
            get
            {
                if (_lunarCommand == null)
                {
                    _lunarCommand = new RelayCommand((param) =>
                    {

                        Lunar();
                    });
                }
                return _lunarCommand;
            }
        }

        private RelayCommand _ddayBasicLunarCommand;
        public ICommand DdayBasicLunarCommand
        {
            get
            {
                if (_ddayBasicLunarCommand == null)
                {
                    _ddayBasicLunarCommand = new RelayCommand((param) =>
                    {
                        DdayBasicLunar();
                    });
                }
                return _ddayBasicLunarCommand;
            }
        }
        private RelayCommand _patternNotEndCommand;
        public ICommand PatternNotEndCommand
        {
            get
            {
                if (_patternNotEndCommand == null)
                {
                    _patternNotEndCommand = new RelayCommand((param) =>
                    {

                        NotEndcommand();
                    });
                }
                return _patternNotEndCommand;
            }
        }
        private RelayCommand _expireDateCommand;
        public ICommand ExpireDateCommand
        {
            get
            {
                if (_expireDateCommand == null)
                {
                    _expireDateCommand = new RelayCommand((param) =>
                    {

                        ExpiredCommand();
                    });
                }
                return _expireDateCommand;
            }
        }
        private RelayCommand _patternOcurrenceCommand;
        public ICommand PatternOcurrenceCommand
        {
            get
            {
                if (_patternOcurrenceCommand == null)
                {
                    _patternOcurrenceCommand = new RelayCommand((param) =>
                    {

                        OcurrenceCommand();
                    });
                }
                return _patternOcurrenceCommand;
            }
        }
        private RelayCommand _byDateCommand;
        public ICommand ByDateCommand
        {
            get
            {
                if (_byDateCommand == null)
                {
                    _byDateCommand = new RelayCommand((param) =>
                    {

                        DateCommand();
                    });
                }
                return _byDateCommand;
            }
        }

        private RelayCommand _byDayCommand;
        public ICommand ByDayCommand
        {
            get
            {
                if (_byDayCommand == null)
                {
                    _byDayCommand = new RelayCommand((param) =>
                    {
                        DayCommand();
                    });
                }
                return _byDayCommand;
            }
        }

        private RelayCommand _alarmComboCommand;
        public ICommand AlarmComboCommand
        {
            get
            {
                if (_alarmComboCommand == null)
                {
                    _alarmComboCommand = new RelayCommand((param) =>
                    {
                        AlarmComboBox();
                    });
                }
                return _alarmComboCommand;
            }
        }

        private RelayCommand _alarmDateCommand;
        public ICommand AlarmDateCommand
        {
            get
            {
                if (_alarmDateCommand == null)
                {
                    _alarmDateCommand = new RelayCommand((param) =>
                    {
                        AlarmDatePicker();
                    });
                }
                return _alarmDateCommand;
            }
        }

        /// <summary>
        /// IconsCommand through IconsCommand19 each lazily fill one slot of _iconsCommands, so the
        /// array needs at least twenty entries; the property for slot n always calls Icons(n).
        /// </summary>
        public ICommand IconsCommand
        {
            get
            {
                if (_iconsCommands[0] == null)
                {
                    _iconsCommands[0] = new RelayCommand((param) =>
                    {
                        Icons(0);
                    });
                }
                return _iconsCommands[0];
            }
        }
        public ICommand IconsCommand1
        {
            get
            {
                if (_iconsCommands[1] == null)
                {
                    _iconsCommands[1] = new RelayCommand((param) =>
                    {
                        Icons(1);
                    });
                }
                return _iconsCommands[1];
            }
        }
        public ICommand IconsCommand2
        {
            get
            {
                if (_iconsCommands[2] == null)
                {
                    _iconsCommands[2] = new RelayCommand((param) =>
                    {
                        Icons(2);
                    });
                }
                return _iconsCommands[2];
            }
        }
        public ICommand IconsCommand3
        {
            get
            {
                if (_iconsCommands[3] == null)
                {
                    _iconsCommands[3] = new RelayCommand((param) =>
                    {
                        Icons(3);
                    });
                }
                return _iconsCommands[3];
            }
        }
        public ICommand IconsCommand4
        {
            get
            {
                if (_iconsCommands[4] == null)
                {
                    _iconsCommands[4] = new RelayCommand((param) =>
                    {
                        Icons(4);
                    });
                }
                return _iconsCommands[4];
            }
        }
        public ICommand IconsCommand5
        {
            get
            {
                if (_iconsCommands[5] == null)
                {
                    _iconsCommands[5] = new RelayCommand((param) =>
                    {
                        Icons(5);
                    });
                }
                return _iconsCommands[5];
            }
        }
        public ICommand IconsCommand6
        {
            get
            {
                if (_iconsCommands[6] == null)
                {
                    _iconsCommands[6] = new RelayCommand((param) =>
                    {
                        Icons(6);
                    });
                }
                return _iconsCommands[6];
            }
        }
        public ICommand IconsCommand7
        {
            get
            {
                if (_iconsCommands[7] == null)
                {
                    _iconsCommands[7] = new RelayCommand((param) =>
                    {
                        Icons(7);
                    });
                }
                return _iconsCommands[7];
            }
        }
        public ICommand IconsCommand8
        {
            get
            {
                if (_iconsCommands[8] == null)
                {
                    _iconsCommands[8] = new RelayCommand((param) =>
                    {
                        Icons(8);
                    });
                }
                return _iconsCommands[8];
            }
        }
        public ICommand IconsCommand9
        {
            get
            {
                if (_iconsCommands[9] == null)
                {
                    _iconsCommands[9] = new RelayCommand((param) =>
                    {
                        Icons(9);
                    });
                }
                return _iconsCommands[9];
            }
        }
        public ICommand IconsCommand10
        {
            get
            {
                if (_iconsCommands[10] == null)
                {
                    _iconsCommands[10] = new RelayCommand((param) =>
                    {
                        Icons(10);
                    });
                }
                return _iconsCommands[10];
            }
        }
        public ICommand IconsCommand11
        {
            get
            {
                if (_iconsCommands[11] == null)
                {
                    _iconsCommands[11] = new RelayCommand((param) =>
                    {
                        Icons(11);
                    });
                }
                return _iconsCommands[11];
            }
        }

        public ICommand IconsCommand12
        {
            get
            {
                if (_iconsCommands[12] == null)
                {
                    _iconsCommands[12] = new RelayCommand((param) =>
                    {
                        Icons(12);
                    });
                }
                return _iconsCommands[12];
            }
        }
        public ICommand IconsCommand13
        {
            get
            {
                if (_iconsCommands[13] == null)
                {
                    _iconsCommands[13] = new RelayCommand((param) =>
                    {
                        Icons(13);
                    });
                }
                return _iconsCommands[13];
            }
        }
        public ICommand IconsCommand14
        {
            get
            {
                if (_iconsCommands[14] == null)
                {
                    _iconsCommands[14] = new RelayCommand((param) =>
                    {
                        Icons(14);
                    });
                }
                return _iconsCommands[14];
            }
        }
        public ICommand IconsCommand15
        {
            get
            {
                if (_iconsCommands[15] == null)
                {
                    _iconsCommands[15] = new RelayCommand((param) =>
                    {
                        Icons(15);
                    });
                }
                return _iconsCommands[15];
            }
        }
        public ICommand IconsCommand16
        {
            get
            {
                if (_iconsCommands[16] == null)
                {
                    _iconsCommands[16] = new RelayCommand((param) =>
                    {
                        Icons(16);
                    });
                }
                return _iconsCommands[16];
            }
        }
        public ICommand IconsCommand17
        {
            get
            {
                if (_iconsCommands[17] == null)
                {
                    _iconsCommands[17] = new RelayCommand((param) =>
                    {
                        Icons(17);
                    });
                }
                return _iconsCommands[17];
            }
        }
        public ICommand IconsCommand18
        {
            get
            {
                if (_iconsCommands[18] == null)
                {
                    _iconsCommands[18] = new RelayCommand((param) =>
                    {
                        Icons(18);
                    });
                }
                return _iconsCommands[18];
            }
        }
        public ICommand IconsCommand19
        {
            get
            {
                if (_iconsCommands[19] == null)
                {
                    _iconsCommands[19] = new RelayCommand((param) =>
                    {
                        Icons(19);
                    });
                }
                return _iconsCommands[19];
            }
        }

        #endregion

        #region Variable
        private string _newCategory = "";
        /// <summary>
        /// Recurrence labels are read from Res once, when the instance is created.
        /// </summary>
        private string _res_Once = Res.SCH_Once;
        private string _res_EveryDayOfWeek = Res.SCH_EveryDayOfWeek;
        private string _res_EveryDay = Res.SCH_EveryDay;
        private string _res_EveryMonthDay = Res.SCH_EveryMonthDay;
        private bool _isBasicLuni = false;

        //BasicLunar
        private bool _isBaiscLeap = false;

        //BasicLunar Checkbox
        private bool _isBasicCurrentLeap = false;

        private string _basicDateString = null;

        public string _basicSunnyDate = null;

        private CalendarItems _calItems;
        private SupportType GetCurrentSupportType = SupportType.FENLEVEL;


        private ObservableCollection<AlarmInfoData> _alarmList;
        private AlarmInfoData _alarmType = null;
        private bool _isAlarmChecked = false;
        private bool _isRepeatChecked = false;

        //recurrencepattern
        private int ordinalnum;
        private int dayofweeknum;
        /// <summary>
        /// Editor spin-button state; PopupPattern sets this and _PSBSelectDate back to 0 each time
        /// the editor closes.
        /// </summary>
        private int _patternSpinBtn = 0;
        private int _PSBSelectDate = 0; //pattern spinBtn select date;
        private bool AlarmCombo = false;
        private bool _ddayAlarmTimePickerEnable = false;
        private bool AlarmDate = false;
        private bool _ExceptWeekendChecked = false;
        private bool _isUntildateLunar = false;
        private bool isLeap = false;
        private bool _isStartCurrnetLeap = false;

        #region RecurrenceMonthInfo


        //Pattern RecurrenceMonthInfo
        private bool _byDateChecked;
        private bool _byDayChecked;

        private bool _byDateIsEnabled = false;
        private bool _byDayIsEnabled = false;
        #endregion


        private bool _patternNotEndChecked = false;
        private bool _expiredChecked = false;
        private bool _ocurrenceChecked = false;

        private string _patternStartDateString = null;
        private string _tbkBydateText = null;
        private string _ofEveryText = null;
        private string _everyText = null;

        #endregion Variable

        public bool isChangedCategory { get; set; }

        #region Recurrence Method
        /// <summary>
        /// The owner argument decides where the frame appears, while item is used only after an OK
        /// close in which isPattern is set.
        /// </summary>
        public void PopupPattern(object owner, CalendarItem item)
        {
            isPatternOpen = true;

            // Type "0" becomes "1", so the editor never opens on that value; types "1", "2", "3",
            // "5" and empty then select by-date, and "4" or "6" select by-day.
            if (_item.RecurrenceType == "0")
            {
                _item.RecurrenceType = "1";
            }
            if ((_item.RecurrenceType == "1") ||
                    (_item.RecurrenceType == "2") ||
                    (_item.RecurrenceType == "") ||
                    (_item.RecurrenceType == "3") ||
                    (_item.RecurrenceType == "5"))
            {
                ByDateChecked = true;
            }
            else if ((_item.RecurrenceType == "4") ||
                    (_item.RecurrenceType == "6"))
            {
                ByDayChecked = true;
            }

            // When neither option is set after that, for example for an unlisted type such as "7",
            // by-date becomes the fallback.
            if (!ByDateChecked && !ByDayChecked)
                ByDateChecked = true;

            // Ordinal and weekday numbers for the by-day option are recomputed before
            // isPatternAlready is raised.
            ordinalnum = ReSetWeek();
            dayofweeknum = ReSetWeek2();
            isPatternAlready = true;
            // The recurrence start is rebuilt from StartTime's date text plus its hour and minute,
            // so the editor opens at the item's own start.
            _item.RecurrenceStartDate = ReturnDateTime(_item.StartTime.ToString("yyyy.MM.dd"), _item.StartTime.Hour, _item.StartTime.Minute);

            RecurrenceEditWindow recurrenceEditWindow = new RecurrenceEditWindow();
            // Binding the window to this instance lets it reach PopupOKCommand,
            // PopupCancelCommand, PopupRemoveCommand and the pattern properties.
            recurrenceEditWindow.DataContext = this;
            patternSubFrame = new MessageBoxFrame(recurrenceEditWindow, Res.SCH_PatternEdit);

            // The reset is needed so that an OK from an earlier session cannot leak into this one.
            _patternPopupResult = MessageBoxResult.None;
            WidgetEventAgent.PopupSubFrame(owner, patternSubFrame, true);
            // _patternPopupResult is set to OK only in PopupOK and is reset before each opening,
            // so Cancel or Remove closes take the other branch.
            if (_patternPopupResult == MessageBoxResult.OK)
            {
                if (isPattern)
                {
                    _item = item;
                    PatternVisibilityChanged();
                }
                // After an OK close, the formatted start and end texts are copied into the
                // displayed dates, and change notifications are raised for both.
                StartSunnyDate = sStartDateString;
                EndSunnyDate = sEndDateString;

                OnPropertyChanged("StartSunnyDate");
                OnPropertyChanged("EndSunnyDate");
            }
            else
            {
                if (null == _item) { throw new InvalidOperationException("Failed"); }
                isPattern = false;
                isPatternOpen = false;
                // The item's first recurrence type is restored 500 ms later by a one-shot timer,
                // because TimerHandler stops the timer on its first tick.
                DispatcherTimer timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(500);
                timer.Tick += TimerHandler;
                timer.Start();
            }

            // Month and spin-button state is cleared on every exit path, OK or not, so the next
            // opening starts fresh.
            _reMonth = "";
            _reMonthNumber = "";
            _patternSpinBtn = 0;
            _PSBSelectDate = 0;
            isPatternAlready = false;

        }

        // RecurrencePattern OK Command 
        public void PopupOK()
        {
            // Stays default only if _item is null, in which case the method throws before using
            // it.
            DateTime previousStartTime = default(DateTime);
            if (null == _item) { throw new InvalidOperationException("Failed"); }
            else
            {
                // StartTime is overwritten with the recurrence start before any check, and the
                // previous start is put back when the pattern fails validation.
                previousStartTime = _item.StartTime;
                _item.StartTime = _item.RecurrenceStartDate;
            }

            // The pattern is validated against the overwritten StartTime; on failure the item
            // keeps its old start and the dialog stays open with a warning.
            if (!IsValidRecurrence(_item.StartTime, _item.EndTime))
            {
                _item.StartTime = previousStartTime;
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.TYPE_0_WARNING, Res.SCH_RecurrenceValid, "");
                return;
            }

            // The expiry date is checked only when the end-by-date option is selected; if
            // DateTimeCompare rejects the start and expiry pair, the start is restored and a
            // warning is shown.
            if (!DateTimeCompare(_item.RecurrenceStartDate, _item.RecurrenceExpireDate) && ExpiredChecked)
            {
                _item.StartTime = previousStartTime;
                WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.TYPE_0_WARNING, Res.SCH_RecurrenceEndValid, "");
                return;
            }

            // Combines the recurrence start day with the chosen StartHour and StartMinute, so
            // StartHour 9 and StartMinute 30 give 9:30 on that day.
            DateTime tempStartTime = ReturnDateTime(_item.RecurrenceStartDate.ToString("yyyy.MM.dd"), StartHour, StartMinute);
            if (!DateTimeCompare(_item.StartTime, tempStartTime))
            {
                _item.StartTime = tempStartTime;
            }

            // When DateTimeCompare rejects the start and end pair, the end is repaired: with an
            // enabled end time it becomes start plus 30 minutes (9:30 gives 10:00); otherwise
            // start and end both take tempStartTime and the time fields span to 23:59.
            if (!DateTimeCompare(_item.StartTime, _item.EndTime))
            {
                if (EndTimeEnabled)
                {
                    _item.EndTime = _item.StartTime.AddMinutes(30);
                }
                else
                {
                    _item.EndTime = _item.StartTime = tempStartTime;
                    // A disabled start time also resets the start fields to 0:00, which with the
                    // end fields makes an all-day range.
                    if (!StartTimeEnabled)
                    {
                        StartHour = 0;
                        StartMinute = 0;
                    }
                    EndHour = 23;
                    EndMinute = 59;
                }
            }
            // isPattern must be set before saving and the result set to OK before Close, so that
            // PopupPattern takes its OK branch after the frame closes.
            isPattern = true;
            SaveControlsDataToItemData();
            isPatternOpen = false;
            _patternPopupResult = MessageBoxResult.OK;
            patternSubFrame.Close();
        }

        // RecurrencePattern Cancel Command
        public void PopupCancel()
        {
            // Closing without setting _patternPopupResult makes PopupPattern treat this as a
            // discard and restore firstRecurrenceType.
            patternSubFrame.Close();
        }

        /// <summary>
        /// Runs once, because the timer is stopped first; it puts firstRecurrenceType back on the
        /// item and picks the matching drop-down entry.
        /// </summary>
        private void TimerHandler(object sender, EventArgs e)
        {
            DispatcherTimer timer = sender as DispatcherTimer;
            timer.Stop();

            _item.RecurrenceType = firstRecurrenceType;

            if (_item.RecurrenceType == "0")
            {
                RecurrenceDropDownType = RecurrenceDropDownList[0];
            }
            else if (_item.RecurrenceType == "1")
            {
                RecurrenceDropDownType = RecurrenceDropDownList[1];
            }
            else if (_item.RecurrenceType == "2")
            {
                RecurrenceDropDownType = RecurrenceDropDownList[2];
            }
            else if (_item.RecurrenceType == "3")
            {
                RecurrenceDropDownType = RecurrenceDropDownList[3];
            }
            else if (_item.RecurrenceType == "5")
            {
                // Type "5" maps to index 4 because type "4" has no entry here, so
                // RecurrenceDropDownList needs at least five items.
                RecurrenceDropDownType = RecurrenceDropDownList[4];
            }
            else
            {
                // Types "4", "6" and any other value fall back to the first entry, the same as
                // "0".
                RecurrenceDropDownType = RecurrenceDropDownList[0];
            }
        }

        // RecurrencePattern Remove Command
        public void PopupRemove()
        {
            // The drop-down is reset to its first entry, and because _patternPopupResult stays
            // non-OK, PopupPattern's non-OK branch still runs after this close.
            isPatternOpen = false;
            patternSubFrame.Close();
            RecurrenceDropDownType = RecurrenceDropDownList[0];
        }

        #endregion Recurrence Method

        #endregion RecurrenceType Popup

        #region CategoryPopUp


        #region Category Method
        /// <summary>
        /// Check marks are re-derived from the item's current categories before the dialog opens,
        /// so entries left checked by an earlier cancelled session are reset.
        /// </summary>
        public void CategoryDialogPopup(object owner)
        {
            _calendarItems.ReCheckCategoriesWith(_item.CategoriesByArray);
            CategoryDialog categoryDialog = new CategoryDialog();
            categoryDialog.DataContext = this;
            categoryDialogSubFrame = new MessageBoxFrame(categoryDialog, Res.SCH_Category_Modify);

            WidgetEventAgent.PopupSubFrame(owner, categoryDialogSubFrame, true);

        }

        public void CategoryAdd()
        {
            if (null == _item) { throw new InvalidOperationException("Failed"); }
            else
            {
                // Names that are null or empty are ignored; a name that fails IsValidName is not
                // added, but the input is still cleared.
                string text = NewCategory;
                if (_newCategory != null && _newCategory.Length > 0)
                {
                    if (IsValidName(_newCategory))
                    {
                        // New entries start checked and are also recorded in AddedCategoryItems,
                        // which lets CategoryCancel take them out again.
                        CategoryItem temp = new CategoryItem(false, 0, _newCategory);
                        temp.IsChecked = true;
                        _calendarItems.CategoryItems.Add(temp);
                        _calendarItems.AddedCategoryItems.Add(temp);
                    }
                    NewCategory = "";
                }
            }

        }

        public void CategoryOK()
        {
            if (null == _item) { throw new InvalidOperationException("Failed"); }
            else
            {
                //do OK
                string tempString = "";

                // The list is walked from last to first, so the names are joined in reverse order:
                // checked A, B and C give "C, B, A".
                for (int i = _calendarItems.CategoryItems.Count - 1; i >= 0; i--)
                {
                    if (_calendarItems.CategoryItems[i].IsChecked)
                    {
                        tempString += _calendarItems.CategoryItems[i].Name + ", ";
                    }
                }

                // Drops the trailing ", " separator; when nothing is checked, the string stays
                // empty and clears the item's categories.
                if (tempString.Length > 0)
                {
                    tempString = tempString.Substring(0, (tempString.Length - 2));
                }
                // The item changes only when the joined text differs from what it already holds.
                if (tempString.CompareTo(_item.CategoryNames) != 0)
                {
                    // IsUpdate is set only for items that already have a nonzero UniqueID.
                    _item.IsUpdate = (_item.UniqueID == 0) ? false : true;
                    _item.CategoryNames = tempString;
                }


                // The displayed category text is refreshed and the change flag is raised even when
                // the names were unchanged.
                OnPropertyChanged("CategoryNamesString");
                isChangedCategory = true;
                NewCategory = "";


                //PopUp Close
                categoryDialogSubFrame.Close();
            }
        }

        public void CategoryCancel()
        {
            if (null == _item) { throw new InvalidOperationException("Failed"); }
            else
            {
                // Only entries created through CategoryAdd are removed; check marks on existing
                // entries stay as they are until CategoryDialogPopup re-derives them on the next
                // opening.
                foreach (CategoryItem tempCategory in _calendarItems.AddedCategoryItems)
                {
                    _calendarItems.CategoryItems.Remove(tempCategory);
                }
                // The tracking list is emptied, so a later cancel cannot remove these entries a
                // second time.
                _calendarItems.AddedCategoryItems.Clear();
                isChangedCategory = false;
                NewCategory = "";

                //PopUp Close
                categoryDialogSubFrame.Close();
            }
        }
        #endregion Category Method

        #endregion CategoryPopUp

    }//End CalendarEventViewModel 
}
