/*
 * Serves the recurrence and field-visibility parts of a calendar event editor for data binding.
 * Most members read or write the wrapped item (_item) or turn support flags from _calendarItems,
 * repeatSupportType or the current support type into Visible or Collapsed. The item's
 * RecurrenceType code drives the pattern panels: "1" and "2" pair with the days and weeks labels,
 * "3" and "4" with the monthly panel, and "5" and "6" with the yearly one. Setters that change
 * linked state write sibling backing fields directly and then raise PropertyChanged by name so the
 * view rereads them, while VisibilityChanged and PatternVisibilityChanged raise whole batches at
 * once. Date text uses the yyyy.MM.dd form, converted to a lunar date through SolarLunarConverter
 * when the item's DateType is LUNAR or LEAP.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;

namespace CalleVex.Widget.Calendar.ViewModel
{
    public partial class CalendarEventViewModel : WorkspaceViewModel
    {
        #region Icon Field Field Field Properties
        /// <summary>
        /// Each IconsCheckedN property reads and writes slot N of the shared iconCheck array, so
        /// the array must hold at least 20 entries for IconsChecked19 to work. None of these
        /// properties raises PropertyChanged.
        /// </summary>
        public bool IconsChecked9
        {
            get { return iconCheck[9]; }
            set { iconCheck[9] = value; }
        }

        public bool IconsChecked10
        {
            get { return iconCheck[10]; }
            set { iconCheck[10] = value; }
        }

        public bool IconsChecked11
        {
            get { return iconCheck[11]; }
            set { iconCheck[11] = value; }
        }

        public bool IconsChecked12
        {
            get { return iconCheck[12]; }
            set { iconCheck[12] = value; }
        }

        public bool IconsChecked13
        {
            get { return iconCheck[13]; }
            set { iconCheck[13] = value; }
        }

        public bool IconsChecked14
        {
            get { return iconCheck[14]; }
            set { iconCheck[14] = value; }
        }

        public bool IconsChecked15
        {
            get { return iconCheck[15]; }
            set { iconCheck[15] = value; }
        }

        public bool IconsChecked16
        {
            get { return iconCheck[16]; }
            set { iconCheck[16] = value; }
        }

        public bool IconsChecked17
        {
            get { return iconCheck[17]; }
            set { iconCheck[17] = value; }
        }

        public bool IconsChecked18
        {
            get { return iconCheck[18]; }
            set { iconCheck[18] = value; }
        }

        public bool IconsChecked19
        {
            get { return iconCheck[19]; }
            set { iconCheck[19] = value; }
        }        

        /// <summary>
        /// Depends only on the current support type. Code that changes that type has to raise
        /// IconsVisibility, which VisibilityChanged does.
        /// </summary>
        public Visibility IconsVisibility
        {
            get 
            {
                if (!this.GetCurrentSupportType.IsSupportIconType)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        public System.Windows.Visibility PriorityVisibility
        {
            get
            {
                // Schedule items take the priority flag from the current support type; every other
                // calendar type uses the to-do support settings on CalItems.
                if (this._item.CalendarType == (CalendarEnumType)CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (!this.GetCurrentSupportType.Priority)
                        return System.Windows.Visibility.Collapsed;
                    else
                        return System.Windows.Visibility.Visible;
                }
                else
                {
                    if (!CalItems.SupportTodoType.Priority)
                        return System.Windows.Visibility.Collapsed;
                    else
                        return System.Windows.Visibility.Visible;
                }
            }
        }
        #endregion

        public System.Windows.Visibility CompletedVisibility
        {
            get
            {
                // Shown only when the to-do support settings allow a done state; the item's
                // calendar type is not consulted here.
                if (!this._calendarItems.SupportTodoType.Done)
                    return System.Windows.Visibility.Collapsed;
                else
                    return System.Windows.Visibility.Visible;
            }
        }

        public System.Windows.Visibility BeginDateVisibility
        {
            get
            {
                // This property and EndDateVisbility both read the SupportDDayType settings,
                // whatever the item's calendar type is.
                if (!this._calendarItems.SupportDDayType.BeginDate)
                    return System.Windows.Visibility.Collapsed;
                else
                    return System.Windows.Visibility.Visible;
            }
        }

        public System.Windows.Visibility EndDateVisbility
        {
            get
            {
                if (!this._calendarItems.SupportDDayType.EndDate)
                    return System.Windows.Visibility.Collapsed;
                else
                    return System.Windows.Visibility.Visible;
            }
        }

        #region Lunar Field Properties
        public Visibility LunarVisibility
        {
            get
            {
                // Needs two flags at once: the global IsSupportLunar switch and a per-type lunar
                // flag. That flag comes from the current support type for schedules, the to-do
                // settings for to-dos and the SupportDDayType settings for anything else. If
                // either is false the control collapses.
                if (this._item.CalendarType == (CalendarEnumType)CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (!this._calendarItems.IsSupportLunar || !this.GetCurrentSupportType.IsSupportLunar)
                        return Visibility.Collapsed;
                    else
                        return Visibility.Visible;
                }
                else if (this._item.CalendarType == (CalendarEnumType)CalendarEnumType.CALENDARTYPE_TODO)
                {
                    if (!this._calendarItems.IsSupportLunar || !this._calendarItems.SupportTodoType.SuportLunar)
                        return Visibility.Collapsed;
                    else
                        return Visibility.Visible;
                }
                else
                {
                    if (!this._calendarItems.IsSupportLunar || !this._calendarItems.SupportDDayType.SuportLunar)
                        return Visibility.Collapsed;
                    else
                        return Visibility.Visible;
                }
            }
        }

        public bool LunarEnable
        {
            get
            {
                // For schedules the lunar toggle is enabled only when lunar is supported and
                // isPattern is false, so pattern mode locks it. To-dos and every other type get
                // true, which leaves hiding the control to LunarVisibility.
                if (this._item.CalendarType == (CalendarEnumType)CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    if (this._calendarItems.IsSupportLunar && this.GetCurrentSupportType.IsSupportLunar)
                        return !this.isPattern;
                    else
                        return false;
                }
                else if (this._item.CalendarType == (CalendarEnumType)CalendarEnumType.CALENDARTYPE_TODO)
                {
                    return true;
                }
                else
                    return true;
            }
        }
        #endregion Lunar Field Properties

        #region Lunial checked solar checked

        #region Start Lunial checked solar checked
        /// <summary>
        /// Gets or sets the LunarSolarChecked property.
        /// </summary>
        public bool LunarSolarChecked
        {
            get
            {
                return isLuna;
            }
            // Stores the start date's lunar choice without raising PropertyChanged.
            // UntilLunarSolarChecked and the PatternStartDateString setter read isLuna directly.
            set
            {
                    isLuna = value;
            }
        }
        #endregion

        #region Until Lunial checked solar checked
        /// <summary>
        /// Gets or sets the UntilLunarSolarChecked property.
        /// </summary>
        public bool UntilLunarSolarChecked
        {
            get
            {
                // Recomputes _isUntildateLunar on every read. It follows the start date's lunar
                // choice when the support data allows a lunar until-date and is false otherwise,
                // so any value stored by the setter is replaced on the next read.
                bool _isRecurrenceLunarUntil = this.SupportDataField.RecurrenceUntilDateLunar;
                if (_isRecurrenceLunarUntil)
                {
                    _isUntildateLunar = isLuna;
                }
                else
                {
                    _isUntildateLunar = false;
                }
                return _isUntildateLunar;
            }
            set
            {
                _isUntildateLunar = value;
            }
        }
        #endregion
        #endregion

        #region Start Leap checked
        /// <summary>
        /// Gets or sets the IsStartLeapDay property.
        /// </summary>
        public bool IsStartLeapDay
        {
            get
            {
                return isLeap;
            }
            set
            {
                isLeap = value;
                // DateType becomes "LEAP" only when the leap flag and the lunar choice are both
                // on. Clearing the flag leaves DateType as it was, so moving away from LEAP has to
                // happen elsewhere.
                if (isLeap && LunarSolarChecked)
                {
                    this._item.DateType = "LEAP";
                }
                OnPropertyChanged("IsStartLeapDay");
            }
        }

        /// <summary>
        /// Gets or sets the IsStartCurrentLeapDay property.
        /// </summary>
        public bool IsStartCurrentLeapDay
        {
            get
            {
                return _isStartCurrnetLeap;
            }
            set
            {
                _isStartCurrnetLeap = value;
            }
        }
        #endregion Start Lunial checked

        #region Holiday Field Properties

        public Visibility HolidaySetVisibility
        {
            get
            {
                if (!this.SupportDataField.Holiday)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        public bool HolidayChecked
        {
            get
            {
                // A null IsHoliday is replaced by an empty string on the item itself, so reading
                // this property can modify the item. After that, only "SET" in any letter case
                // (compared through ToUpper) counts as checked.
                if (this._item.IsHoliday == null)
                {
                    this._item.IsHoliday = "";
                }

                if (this._item.IsHoliday.ToUpper() == "SET")
                    return true;
                else
                    return false;
            }
            set
            {
                // Writes one of two literal states. The getter treats "UNSET", an empty string or
                // any other text as unchecked.
                if (value)
                {
                    this._item.IsHoliday = "SET";
                }
                else
                {
                    this._item.IsHoliday = "UNSET";
                }
            }
        }
        #endregion Holiday Field Properties

        #region IsEnabled Properties
        public bool EveryEnabled
        {
            get
            {
                // Compares the selected recurrence entry, which is the display string in
                // RecurrenceType rather than the item's code, with the localised none resource.
                // The every controls are disabled only while that exact entry is chosen.
                if(this.RecurrenceType == Res.SCH_MainWnd_None)
                    return false;
                else
                    return true;
            }
        }

        public bool ExpireDateEnabled
        {
            get
            {
                // Mirrors ExpiredChecked; the ExpiredChecked setter raises ExpireDateEnabled so
                // the date box follows the option.
                if (!ExpiredChecked)
                    return false;
                else
                    return true;
            }
        }
        #endregion

        #region ByDate Checked ByDay Checked
        #region ByDate Begin
        /// <summary>
        /// Gets or sets the ByDateChecked property.
        /// </summary>
        public bool ByDateChecked
        {
            get
            {
                return _byDateChecked;
            }
            set
            {
                // ByDateChecked and ByDayChecked act as a pair of radio options. Checking one
                // clears the other's backing field without running its setter, swaps which
                // sub-panel is enabled, and rewrites the item's code when the chosen entry is the
                // fourth or fifth in RecurrenceList. For example, with the fourth entry selected,
                // checking by-date stores "3"; with the fifth entry it stores "5". Unchecking
                // changes nothing but still raises the notifications.
                this._byDateChecked = value;
                if (_byDateChecked)
                {
                    _byDayChecked = false;
                    this.ByDateIsEnabled = true;
                    this.ByDayIsEnabled = false;

                    // The Count guard skips the fifth-entry comparison when the list has only four
                    // entries.
                    if (this.RecurrenceType == this.RecurrenceList[3])
                        this._item.RecurrenceType = "3";
                    else if (this.RecurrenceList.Count > 4 && this.RecurrenceType == this.RecurrenceList[4])
                        this._item.RecurrenceType = "5";
                }
                OnPropertyChanged("ByDateIsEnabled");
                OnPropertyChanged("ByDayIsEnabled");
                OnPropertyChanged("ByDayChecked");
            }
        }
        /// <summary>
        /// Gets or sets the ByDayChecked property.
        /// </summary>
        public bool ByDayChecked
        {
            get
            {
                return _byDayChecked;
            }
            set
            {
                this._byDayChecked = value;
                if (_byDayChecked)
                {
                    _byDateChecked = false;
                    this.ByDayIsEnabled = true;
                    this.ByDateIsEnabled = false;
                    // Same mapping as the by-date branch, shifted by one: the fourth entry stores
                    // "4" and the fifth stores "6".
                    if (this.RecurrenceType == this.RecurrenceList[3])
                        this._item.RecurrenceType = "4";
                    else if (this.RecurrenceList.Count > 4 && this.RecurrenceType == this.RecurrenceList[4])
                        this._item.RecurrenceType = "6";
                }
                OnPropertyChanged("ByDateIsEnabled");
                OnPropertyChanged("ByDayIsEnabled");
                OnPropertyChanged("ByDateChecked");
            }
        }

        /// <summary>
        /// Gets or sets the ByDateIsEnabled property.
        /// </summary>
        public bool ByDateIsEnabled
        {
            get
            {
                return _byDateIsEnabled;
            }
            // Raises nothing itself; ByDateChecked and ByDayChecked raise ByDateIsEnabled and
            // ByDayIsEnabled after setting both.
            set
            {
                _byDateIsEnabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the ByDayIsEnabled property.
        /// </summary>
        public bool ByDayIsEnabled
        {
            get
            {
                return _byDayIsEnabled;
            }
            set
            {
                _byDayIsEnabled = value;
            }
        }
        #endregion ByDate End

        #region ByDay Begin
        #region Week Checked properties
        /// <summary>
        /// Gets or sets the EverySundayChecked property.
        /// </summary>
        public bool EverySundayChecked
        {
            get
            {
                // The seven weekday properties share one bit field, RecurrenceFlag, with Sunday at
                // 1 and each following day doubling, up to Saturday at 64. A flag of 34 (2 + 32)
                // reads as Monday and Friday. The getters report a day only when the item's code
                // is "2" or the text "Weekly", while the setters change the bit whatever the code
                // is.
                if ((_item.RecurrenceType == "2") ||
                    (_item.RecurrenceType) == "Weekly")
                {
                    if ((this._item.RecurrenceFlag & 1) == 1)
                        return true;
                }
                return false;
            }
            set
            {
                // Setting ORs the day's bit in and clearing ANDs with its complement, so the other
                // six days are left untouched. No change notification is raised.
                if (value)
                    this._item.RecurrenceFlag |= 1;
                else
                    this._item.RecurrenceFlag &= ~1;
            }
        }

        /// <summary>
        /// Gets or sets the EveryMondayChecked property.
        /// </summary>
        public bool EveryMondayChecked
        {
            get
            {
                if ((_item.RecurrenceType == "2") ||
                    (_item.RecurrenceType) == "Weekly")
                {
                    if ((this._item.RecurrenceFlag & 2) == 2)
                        return true;
                }
                return false;
            }
            set
            {
                if (value)
                    this._item.RecurrenceFlag |= 2;
                else
                    this._item.RecurrenceFlag &= ~2;
            }
        }

        /// <summary>
        /// Gets or sets the EveryTuesdayChecked property.
        /// </summary>
        public bool EveryTuesdayChecked
        {
            get
            {
                if ((_item.RecurrenceType == "2") ||
                    (_item.RecurrenceType) == "Weekly")
                {
                    if ((this._item.RecurrenceFlag & 4) == 4)
                        return true;
                }
                return false;
            }
            set
            {
                if (value)
                    this._item.RecurrenceFlag |= 4;
                else
                    this._item.RecurrenceFlag &= ~4;
            }
        }

        /// <summary>
        /// Gets or sets the EveryWednesdayChecked property.
        /// </summary>
        public bool EveryWednesdayChecked
        {
            get
            {
                if ((_item.RecurrenceType == "2") ||
                    (_item.RecurrenceType) == "Weekly")
                {
                    if ((this._item.RecurrenceFlag & 8) == 8)
                        return true;
                }
                return false;
            }
            set
            {
                if (value)
                    this._item.RecurrenceFlag |= 8;
                else
                    this._item.RecurrenceFlag &= ~8;
            }
        }

        /// <summary>
        /// Gets or sets the EveryThursdayChecked property.
        /// </summary>
        public bool EveryThursdayChecked
        {
            get
            {
                if ((_item.RecurrenceType == "2") ||
                    (_item.RecurrenceType) == "Weekly")
                {
                    if ((this._item.RecurrenceFlag & 16) == 16)
                        return true;
                }
                return false;
            }
            set
            {
                if (value)
                    this._item.RecurrenceFlag |= 16;
                else
                    this._item.RecurrenceFlag &= ~16;
            }
        }

        /// <summary>
        /// Gets or sets the EveryFridayChecked property.
        /// </summary>
        public bool EveryFridayChecked
        {
            get
            {
                if ((_item.RecurrenceType == "2") ||
                    (_item.RecurrenceType) == "Weekly")
                {
                    if ((this._item.RecurrenceFlag & 32) == 32)
                        return true;
                }
                return false;
            }
            set
            {
                if (value)
                    this._item.RecurrenceFlag |= 32;
                else
                    this._item.RecurrenceFlag &= ~32;
            }
        }

        /// <summary>
        /// Gets or sets the EverySaturdayChecked property.
        /// </summary>
        public bool EverySaturdayChecked
        {
            get
            {
                if ((_item.RecurrenceType == "2") ||
                    (_item.RecurrenceType) == "Weekly")
                {
                    if ((this._item.RecurrenceFlag & 64) == 64)
                        return true;
                }
                return false;
            }
            set
            {
                // Saturday uses the highest of the seven bits, 64; none of these setters touches
                // any bit above it.
                if (value)
                    this._item.RecurrenceFlag |= 64;
                else
                    this._item.RecurrenceFlag &= ~64;
            }
        }
        #endregion

        /// <summary>
        /// Gets the PatternBtnEnabled property.
        /// </summary>
        public bool PatternBtnEnabled
        {
            get
            {
                // Only the code "0" disables the pattern button; any other code, including the
                // text "Weekly", enables it.
                if (!_item.RecurrenceType.Equals("0"))
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets or sets the PatternNotEndChecked property.
        /// </summary>
        public bool PatternNotEndChecked
        {
            get
            {
                return _patternNotEndChecked;
            }
            set
            {
                // The three end options behave as a radio group. Setting one to true clears the
                // other two backing fields directly, then raises their names so the view unchecks
                // them. Setting one to false clears nothing, so all three can end up unchecked
                // together.
                _patternNotEndChecked = value;
                if (_patternNotEndChecked)
                {
                    _expiredChecked = false;
                    _ocurrenceChecked = false;
                }
                OnPropertyChanged("ExpiredChecked");
                OnPropertyChanged("OcurrenceChecked");
            }
        }

        /// <summary>
        /// Gets or sets the ExpiredChecked property.
        /// </summary>
        public bool ExpiredChecked
        {
            get
            {
                return _expiredChecked;
            }
            set
            {
                // Besides the two sibling options, ExpireDateEnabled is raised because it is
                // derived from this flag.
                _expiredChecked = value;
                if (_expiredChecked)
                {
                    _patternNotEndChecked = false;
                    _ocurrenceChecked = false;
                }
                OnPropertyChanged("ExpireDateEnabled");
                OnPropertyChanged("PatternNotEndChecked");
                OnPropertyChanged("OcurrenceChecked");
            }
        }

        /// <summary>
        /// Gets or sets the OcurrenceChecked property.
        /// </summary>
        public bool OcurrenceChecked
        {
            get
            {
                return _ocurrenceChecked;
            }
            set
            {
                _ocurrenceChecked = value;
                if (_ocurrenceChecked)
                {
                    _patternNotEndChecked = false;
                    _expiredChecked = false;
                }
                OnPropertyChanged("PatternNotEndChecked");
                OnPropertyChanged("ExpiredChecked");
            }
        }
        #endregion ByDate Checked ByDay Checked

        #region ByDate Begin
        /// <summary>
        /// Gets the EveryVisibility property.
        /// </summary>
        public Visibility EveryVisibility
        {
            get
            {
                // This and the visibility properties that follow, where they read
                // repeatSupportType, map one of its flags straight onto Visible or Collapsed.
                if (!repeatSupportType.RecurrenceEvery)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        public Visibility EveryDailyVisibility
        {
            get
            {
                // Visible only for code "1" on the one platform named in the comparison. A null
                // Platform fails this string comparison and so collapses the panel, unlike
                // PatternStartDateVisibility below.
                if ((this._item.RecurrenceType != "1")
                    || (this._calendarItems.Platform != "Windows Mobile"))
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
        /// Gets the EveryWeeklyVisibility property.
        /// </summary>
        public Visibility EveryWeeklyVisibility
        {
            get
            {
                if ((this._item.RecurrenceType != "2"))
                {
                    return Visibility.Collapsed;
                }
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets the ExceptWeeklyVisibility property.
        /// </summary>
        public Visibility ExceptWeeklyVisibility
        {
            get
            {
                // Exact inverse of EveryWeeklyVisibility: collapsed only for code "2".
                if ((this._item.RecurrenceType == "2"))
                {
                    return Visibility.Collapsed;
                }
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets the EveryMonthlyVisibility property.
        /// </summary>
        public Visibility EveryMonthlyVisibility
        {
            get
            {
                // Covers codes "3" and "4", the pair written by ByDateChecked and ByDayChecked for
                // the fourth list entry; EveryYearlyVisibility covers "5" and "6" in the same way.
                if (!(
                    (this._item.RecurrenceType == "3") ||
                    (this._item.RecurrenceType == "4")))
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets the EveryYearlyVisibility property.
        /// </summary>
        public Visibility EveryYearlyVisibility
        {
            get
            {
                if (!(
                    (this._item.RecurrenceType == "5") ||
                    (this._item.RecurrenceType == "6")))
                    return Visibility.Collapsed;
                else 
                    return Visibility.Visible;
            }
        }

        public Visibility EveryMonthandYearVisibility
        {
            get
            {
                // Built from the two getters above, so it is visible for any code from "3" to "6"
                // and collapsed otherwise.
                if ((EveryMonthlyVisibility == Visibility.Collapsed) && (EveryYearlyVisibility == Visibility.Collapsed))
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        public Visibility EnglishMonthyYearlyVisible
        {
            get
            {
                // LanguageCode is set by SetLanguageCode to 1 for the ko-KR culture and 0 for any
                // other, so after that call exactly one of this panel and the Korean panel is
                // visible.
                if (LanguageCode != 0)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        public Visibility KoreanMonthyYearlyVisible
        {
            get
            {
                if (LanguageCode != 1)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }


        /// <summary>
        /// Gets the ByDay property.
        /// </summary>
        public Visibility ByDay
        {
            get
            {
                // ByDay reads the RecurrenceDay flag, while ByDate further down reads
                // RecurrenceDayOfWeek.
                if (!repeatSupportType.RecurrenceDay)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        
        /// <summary>
        /// Gets the PatternExceptWeekendVisibility property.
        /// </summary>
        public Visibility PatternExceptWeekendVisibility
        {
            get
            {
                if (!repeatSupportType.RecurrenceExceptWeekend)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        
        /// <summary>
        /// Gets the ByDate property.
        /// </summary>
        public Visibility ByDate
        {
            get
            {
                if (!repeatSupportType.RecurrenceDayOfWeek)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets the ByDaySelectWeek property.
        /// </summary>
        public Visibility ByDaySelectWeek
        {
            get
            {
                if (!repeatSupportType.RecurrenceWeek)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets the ByDateSelectMonth property.
        /// </summary>
        public Visibility ByDateSelectMonth
        {
            get
            {
                if (!repeatSupportType.RecurrenceMonth)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets the PatternStartDate property.
        /// </summary>
        public Visibility PatternStartDate
        {
            get
            {
                // Driven by the RecurrenceExpiryDate flag of repeatSupportType.
                if (!repeatSupportType.RecurrenceExpiryDate)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        public Visibility PatternStartDateVisibility
        {
            get
            {
                // A null Platform counts as visible here; only a non-null name other than the
                // compared one collapses the panel. EndOccurrenceVisibility uses the identical
                // rule.
                if ((this._calendarItems.Platform != null) && (!this._calendarItems.Platform.Equals("Windows Mobile")))
                {
                    return Visibility.Collapsed;
                }
                else
                    return Visibility.Visible;
            }
        }

        public Visibility EndOccurrenceVisibility
        {
            get
            {
                if ((this._calendarItems.Platform != null) && (!this._calendarItems.Platform.Equals("Windows Mobile")))
                {
                    return Visibility.Collapsed;
                }
                else
                    return Visibility.Visible;
            }
        }
        #endregion ByDate End

        #region ByDay Begin
        /// <summary>
        /// Gets or sets the PatternStartLuniDateString property.
        /// </summary>
        public string PatternStartLuniDateString
        {
            get
            {
                return _patternStartluniDateString;
            }
            set
            {
                // Unlike PatternStartDateString, this is a plain stored string that is never
                // derived from StartTime here.
                _patternStartluniDateString = value;
                OnPropertyChanged("PatternStartLuniDateString");
            }
        }

        /// <summary>
        /// Gets or sets the PatternStartDateString property.
        /// </summary>
        public string PatternStartDateString
        {
            get
            {
                // For LUNAR and LEAP items the solar StartTime is converted on every read, and the
                // result is formatted with a two-digit month and day, so month 3 and day 5 become
                // 03 and 05. The converter's leap output is not used. Each read also overwrites
                // _patternStartDateString, which the setter compares against.
                if (this._item.DateType == "LUNAR" || this._item.DateType == "LEAP")
                {
                    bool isLeap;
                    int year, month, day;
                    DateTime sunDate = this._item.StartTime;
                    SolarLunarConverter.SolarToLunarCalendar(sunDate.Year, this._item.StartTime.Month, this._item.StartTime.Day, out isLeap, out year, out month, out day);
                    _patternStartDateString = String.Format("{0}.{1}.{2}", year.ToString(), month.ToString("00"), day.ToString("00"));
                }
                else
                {
                    _patternStartDateString = this._item.StartTime.ToString("yyyy.MM.dd");
                }
                return _patternStartDateString;
            }
            set
            {
                // Because the getter refreshes _patternStartDateString, assigning back the text
                // last read does nothing.
                if (_patternStartDateString == value)
                {
                    return;
                }

                _patternStartDateString = value;
                DateTime dtPatternStart = default(DateTime);
                // ReturnDateTime parses the typed text and keeps the current start's hour and
                // minute, so only the date part changes.
                dtPatternStart = this.ReturnDateTime(value, this._item.StartTime.Hour, this._item.StartTime.Minute);
                // The expiry adjustments run only when the new date is not today's date; choosing
                // today goes straight to storing the start.
                if (dtPatternStart.ToString("yyyy.MM.dd") != DateTime.Now.ToString("yyyy.MM.dd"))
                {
                    // Read the way DateTimeCheck reads DateTimeCompare, where false marks the
                    // first date as the later one. If the new date is earlier than the current
                    // solar start, and the expiry option is on with distinct start and expiry
                    // dates, the expiry moves to the new date. Otherwise, if the never-end option
                    // is on, an expiry earlier than the new date is moved up to it.
                    if (!this.DateTimeCompare(this._item.StartTime, dtPatternStart) && !isLuna)
                    {
                        if (this.ExpiredChecked && this._item.RecurrenceStartDate != this._item.RecurrenceExpireDate)
                        {
                            this._item.RecurrenceExpireDate = dtPatternStart;
                            this.ExpireDateString = this._item.RecurrenceExpireDate.ToString("yyyy.MM.dd");
                        }
                    }
                    else
                    {
                        if (this.PatternNotEndChecked && !this.DateTimeCompare(dtPatternStart, this._item.RecurrenceExpireDate))
                        {
                            this._item.RecurrenceExpireDate = dtPatternStart;
                            this.ExpireDateString = this._item.RecurrenceExpireDate.ToString("yyyy.MM.dd");
                        }
                    }
                }
                // The recurrence start and the item start receive the same parsed value.
                // StartSunnyDate and this property are then raised so both date boxes show it.
                this._item.RecurrenceStartDate = dtPatternStart;
                this._item.StartTime = this._item.RecurrenceStartDate;
                OnPropertyChanged("StartSunnyDate");
                OnPropertyChanged("PatternStartDateString");
            }
        }

        public string ui_tbkBydateText
        {
            get
            {
                // Label after the interval spinner: the days resource for code "1", weeks for "2",
                // the of-every text for "3" and an empty string for any other code. The result is
                // cached in _tbkBydateText on every read.
                if (_item.RecurrenceType == "1")
                {
                    _tbkBydateText = Res.SCH_DetailWindow_Days;
                }
                else if (_item.RecurrenceType == "2")
                {
                    _tbkBydateText = Res.SCH_DetailWindow_Weeks;
                }
                else if (_item.RecurrenceType == "3")
                {
                    _tbkBydateText = Res.SCH_DetailWindow_OfEvery;
                }
                else
                {
                    _tbkBydateText = "";
                }
                return  _tbkBydateText;
            }
        }

        public string OfEveryText
        {
            get
            {
                // Code "3" gets the of-every wording; every other code gets the shorter of
                // wording.
                if (_item.RecurrenceType == "3")
                {
                    _ofEveryText = Res.SCH_DetailWindow_OfEvery;
                }
                else
                {
                    _ofEveryText = Res.SCH_DetailWindow_Of;
                }
                return _ofEveryText;
            }
        }

        public string EveryText
        {
            get
            {
                // The ko-KR layout (LanguageCode 1) uses the Day1 resource for every code. Other
                // languages use the every text, except for code "3", which gets the day text.
                if (_item.RecurrenceType != "3")
                {
                    if (LanguageCode != 1)
                    {
                        _everyText = Res.SCH_Every;
                    }
                    else
                    {
                        _everyText = Res.SCH_DetailWindow_Day1;
                    }
                }
                else
                {
                    if (LanguageCode != 1)
                    {
                        _everyText = Res.SCH_DetailWindow_Day;
                    }
                    else
                    {
                        _everyText = Res.SCH_DetailWindow_Day1;
                    }
                }
                return _everyText;
            }
        }
        #endregion ByDay End
        #endregion

        private void ResetConfigByChangedPatternType()
        {
            // Any DateType other than the exact text "SOLAR", including LUNAR and LEAP, takes the
            // lunar path in the lines below.
            bool _isSolar = _item.DateType == "SOLAR";

            // Both month arrays are indexed by month minus one, taken from the solar StartTime or
            // from LunarMonthFromStartTime; a start in month 3 picks index 2. The arrays need
            // twelve entries, and the month used must stay within 1 to 12.
            _reMonth = ReMonthArray[_isSolar ? (_item.StartTime.Month - 1) : (this.LunarMonthFromStartTime - 1)];
            _reMonthNumber = ReMonthNumArray[_isSolar ? (_item.StartTime.Month - 1) : (this.LunarMonthFromStartTime - 1)];
            _patternSpinBtn = 1;
            // Codes "1" and "2" reset the selected date to 1. Any other code takes the day of the
            // month from the solar start or from LunarDayFromStartTime, so a start on the 17th
            // selects 17.
            _PSBSelectDate = (_item.RecurrenceType == "1" ||
                                _item.RecurrenceType == "2") ? 1 : (_isSolar ? _item.StartTime.Day : LunarDayFromStartTime);
            // The recurrence restarts at the item's start. The names below are raised because the
            // backing fields were written directly rather than through their setters.
            _item.RecurrenceStartDate = _item.StartTime;
            OnPropertyChanged("ReMonth");
            OnPropertyChanged("ReMonthNumber");
            OnPropertyChanged("PatternSpinButton");
            OnPropertyChanged("PSBSelectDate");
            OnPropertyChanged("MonthlyNthComboBoxVisibility");
            OnPropertyChanged("MonthlyNthSpinbuttonVisibility");
        }

        private string ReturnDate(DateTime dateTime)
        {
            // Produces the same yyyy.MM.dd text as the solar branch of PatternStartDateString.
            string tempDate = dateTime.ToString("yyyy.MM.dd");
            return tempDate;
        }

        /// <summary>
        /// DayOfWeek에 대한 리소스를 가져온다.
        /// </summary>
        private string GetDayOfWeekResource(System.DayOfWeek selDayOfWeek)
        {
            string strWeekofMonth = "";
            // Returns the localised day name. All seven DayOfWeek values have a case, so the empty
            // default remains only for values outside the enum.
            switch (selDayOfWeek)
            {
                case DayOfWeek.Monday:
                    strWeekofMonth = Res.SCH_Monday;
                    break;
                case DayOfWeek.Tuesday:
                    strWeekofMonth = Res.SCH_Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    strWeekofMonth = Res.SCH_Wednesday;
                    break;
                case DayOfWeek.Thursday:
                    strWeekofMonth = Res.SCH_Thursday;
                    break;
                case DayOfWeek.Friday:
                    strWeekofMonth = Res.SCH_Friday;
                    break;
                case DayOfWeek.Saturday:
                    strWeekofMonth = Res.SCH_Saturday;
                    break;
                case DayOfWeek.Sunday:
                    strWeekofMonth = Res.SCH_Sunday;
                    break;
            }
            return strWeekofMonth;
        }

        private string GetMonthResource(int nMonth)
        {
            string strReturn = "";
            // Months 1 to 12 map to the localised month names; any other number returns an empty
            // string.
            switch (nMonth)
            {
                case 1:
                    strReturn = Res.SCH_MainWnd_Monthly_January;
                    break;
                case 2:
                    strReturn = Res.SCH_MainWnd_Monthly_February;
                    break;
                case 3:
                    strReturn = Res.SCH_MainWnd_Monthly_March;
                    break;
                case 4:
                    strReturn = Res.SCH_MainWnd_Monthly_April;
                    break;
                case 5:
                    strReturn = Res.SCH_MainWnd_Monthly_May;
                    break;
                case 6:
                    strReturn = Res.SCH_MainWnd_Monthly_June;
                    break;
                case 7:
                    strReturn = Res.SCH_MainWnd_Monthly_July;
                    break;
                case 8:
                    strReturn = Res.SCH_MainWnd_Monthly_August;
                    break;
                case 9:
                    strReturn = Res.SCH_MainWnd_Monthly_September;
                    break;
                case 10:
                    strReturn = Res.SCH_MainWnd_Monthly_October;
                    break;
                case 11:
                    strReturn = Res.SCH_MainWnd_Monthly_November;
                    break;
                case 12:
                    strReturn = Res.SCH_MainWnd_Monthly_December;
                    break;
            }
            return strReturn;
        }

        private void SetLanguageCode()
        {
            // Exact, case-sensitive match on the culture string; every other culture string falls
            // back to 0.
            if (String.Equals(RegistryManager.LanguageCulture, "ko-KR"))
                LanguageCode = 1;
            else
                LanguageCode = 0;
        }


        /// <summary>
        /// Rule 설정을 따른 SupportType을 구한다.
        /// </summary>
        private SupportType GetSupportType()
        {
            // Returns the support settings of the first SupportDataFields entry whose TypeValue
            // equals the item's numeric Type. An empty Type never matches and falls through to the
            // first entry, so the list must hold at least one entry. A non-empty, non-numeric Type
            // makes int.Parse throw.
            foreach (SupportDataFieldWrapper staticsupportDataField in _calendarItems.SupportDataFields)
            {
                if ((_item.Type != "") && (int.Parse(_item.Type) == (int)staticsupportDataField.TypeValue))
                {
                    return staticsupportDataField.SupportDataField;
                }
            }
            return _calendarItems.SupportDataFields[0].SupportDataField;
        }


		/// <summary>
        /// Splut 시간, SolarStartDate SolarEndDate
        /// </summary>
        private void DateTimeCheck()
        {//시작 시간 체크
            // Rebuilds the start from the date in _sunnyDate combined with the existing hour and
            // minute, so the date picker and the time picker merge into one value.
            this._item.StartTime = this.ReturnSunnyDateTime(_sunnyDate, this._item.StartTime.Hour, this._item.StartTime.Minute);

            if (!this.EndDateEnabled)
            {//종료 날짜가 기능 하지 않음.
                // The end is rebuilt from _endSunnyDate with its own time and is not compared
                // against the start.
                this._item.EndTime = this.ReturnSunnyDateTime(_endSunnyDate, this._item.EndTime.Hour, this._item.EndTime.Minute);
            }
            else
            {//종료 날짜도 기능을 함.
                //시작 시간이 종료 시간 보다 크면 수정 한다.
                if (!this.DateTimeCompare(this._item.StartTime, this._item.EndTime))
                {
                    if (EndTimeEnabled)
                    {//종료시간도 사용함.
                        // The end becomes the start plus 30 minutes, so 10:00 gives 10:30, and
                        // 23:45 rolls over to 00:15 on the next day.
                        this._item.EndTime = this._item.StartTime.AddMinutes(30);
                    }
                    else
                    {//종료시간은 사용하지 않음.
                        // The end keeps its hour and minute but moves to the start's date from
                        // _sunnyDate.
                        this._item.EndTime = this.ReturnSunnyDateTime(_sunnyDate, this._item.EndTime.Hour, this._item.EndTime.Minute);
                    }
                }
            }
        }

        private void VisibilityChanged()
        {
            // Raises every visibility, enable and list property that depends on the support type
            // or the calendar type, so the view rereads them all. A name that matches no property
            // updates nothing, so each string must match its property name exactly.
            OnPropertyChanged("LocationVisibility");
            OnPropertyChanged("CategoryVibility");
            OnPropertyChanged("SubjectVisibility");
            OnPropertyChanged("ContentVisibility");
            OnPropertyChanged("StatusVisibility");
            OnPropertyChanged("SensitivityVisibility");
            OnPropertyChanged("AlarmVisibility");
            OnPropertyChanged("ProfileAlarmTimeTypeVisibility");
            OnPropertyChanged("ProfileAlarmListTypeVisibility");
            OnPropertyChanged("ProfileAlarmBooleanTypeVisibility");
            OnPropertyChanged("ProfileAlarmTypeBTypeVisibility");
            OnPropertyChanged("AlarmTimeOnlyVisibility");
            OnPropertyChanged("AlarmDateOnlyVisibility");
            OnPropertyChanged("AlarmTimeOnlyEnable");
            OnPropertyChanged("AlarmDateOnlyEnable");
            OnPropertyChanged("RecurrenceVisibility");
            OnPropertyChanged("RecurrenceIsPatternVisibility");
            OnPropertyChanged("RecurrenceIsNotPatternVisibility");
            OnPropertyChanged("ExceptWeekendVisibility");
            OnPropertyChanged("IconsVisibility");
            OnPropertyChanged("StartDateEnabled");
            OnPropertyChanged("StartTimeEnabled");
            OnPropertyChanged("EndDateEnabled");
            OnPropertyChanged("EndTimeEnabled");
            OnPropertyChanged("UntilDateStringVisibility");
            OnPropertyChanged("LunarVisibility");
            OnPropertyChanged("TitleOfEventMax");
            OnPropertyChanged("EventContentMax");
            OnPropertyChanged("LunarEnable");
            OnPropertyChanged("AllDayEnable");
            OnPropertyChanged("RecurrenceList");
            OnPropertyChanged("RecurrenceType");
            OnPropertyChanged("RecurrenceDropDownList");
            OnPropertyChanged("RecurrenceDropDownType");
            OnPropertyChanged("RecurrencePatternList");
            OnPropertyChanged("RecurrencePatternType");
            OnPropertyChanged("AlarmList");
            OnPropertyChanged("AlarmType");
            OnPropertyChanged("AlarmTimeTypesList");
            OnPropertyChanged("AlarmTimeTypes");
            OnPropertyChanged("AlarmTypeBType");
            OnPropertyChanged("HolidaySetVisibility");
            OnPropertyChanged("AllDayVisibility");
            OnPropertyChanged("Icon0IsEnabled");
            OnPropertyChanged("Icon1IsEnabled");
            OnPropertyChanged("Icon2IsEnabled");
            OnPropertyChanged("Icon3IsEnabled");
            OnPropertyChanged("Icon4IsEnabled");
            OnPropertyChanged("Icon5IsEnabled");
            OnPropertyChanged("Icon6IsEnabled");
            OnPropertyChanged("Icon7IsEnabled");
            OnPropertyChanged("Icon8IsEnabled");
            OnPropertyChanged("Icon9IsEnabled");
            OnPropertyChanged("Icon10IsEnabled");
            OnPropertyChanged("Icon11IsEnabled");
            OnPropertyChanged("Icon12IsEnabled");
            OnPropertyChanged("Icon13IsEnabled");
            OnPropertyChanged("Icon14IsEnabled");
            OnPropertyChanged("Icon15IsEnabled");
            OnPropertyChanged("Icon16IsEnabled");
            OnPropertyChanged("Icon17IsEnabled");
            OnPropertyChanged("Icon18IsEnabled");
            OnPropertyChanged("Icon19IsEnabled");
            OnPropertyChanged("sStartDateString");
            OnPropertyChanged("sEndDateString");
            OnPropertyChanged("StartSunnyDate");
            OnPropertyChanged("StartLuniDate");
            OnPropertyChanged("EndSunnyDate");
            OnPropertyChanged("EndLuniDate");
            OnPropertyChanged("UntilLuniDate");
            OnPropertyChanged("YYMMDDVisibility");
            OnPropertyChanged("AlarmYYMMDDVisibility");
            OnPropertyChanged("UntilYYMMDDVisibility");
            OnPropertyChanged("PriorityVisibility");

        }

        private void PatternVisibilityChanged()
        {
            // Narrower refresh for the values derived from the item's RecurrenceType code, plus
            // the start, end, lunar and all-day enable states.
            OnPropertyChanged("EveryDailyVisibility");
            OnPropertyChanged("EveryWeeklyVisibility");
            OnPropertyChanged("EveryMonthlyVisibility");
            OnPropertyChanged("EveryYearlyVisibility");
            OnPropertyChanged("EveryMonthandYearVisibility");
            OnPropertyChanged("ExceptWeeklyVisibility");
            OnPropertyChanged("EveryText");
            OnPropertyChanged("ui_tbkBydateText");
            OnPropertyChanged("OfEveryText");
            OnPropertyChanged("EndDateEnabled");
            OnPropertyChanged("EndTimeEnabled");
            OnPropertyChanged("StartDateEnabled");
            OnPropertyChanged("StartTimeEnabled");
            OnPropertyChanged("LunarEnable");
            OnPropertyChanged("AllDayEnable");
            OnPropertyChanged("RecurrencePatternStringVisibility");
        }

        private string GetWeekOfMonth(DateTime date)
        {
            int weekOfMonth = 1;
                int day = date.Day;
                // Counts seven-day blocks from the 1st. Days 1 to 7 give 1, day 15 gives (14 / 7)
                // + 1 = 3, and days 29 to 31 give 5, which maps to the last-week text.
                weekOfMonth = ((day - 1) / 7) + 1;

                string strWeekOfMonth = "";
                switch (weekOfMonth)
                {
                    case 1:
                        strWeekOfMonth = Res.CMN_FirstWeek;
                        break;
                    case 2:
                        strWeekOfMonth = Res.CMN_SecondWeek;
                        break;
                    case 3:
                        strWeekOfMonth = Res.CMN_ThirdWeek;
                        break;
                    case 4:
                        strWeekOfMonth = Res.CMN_FourthWeek;
                        break;
                    case 5:
                        strWeekOfMonth = Res.SCH_Last;
                        break;
                    case 6:
                        strWeekOfMonth = Res.SCH_Last;
                        break;
                }

                return strWeekOfMonth;
        }
    }
}
