/*
 * Holds the fields, constructor and recurrence helpers of the view model that edits one calendar
 * event. The fields hold localized option lists for the editor's drop-downs and date and time
 * values taken from the clock. The constructor wraps the given item, or a new CalendarItem when
 * none is given, and loads its data. It then subscribes to its own PropertyChanged so later edits
 * to the listed properties update IsNewItem. The recurrence helpers pack an ordinal bit (128 to
 * 2048) and a weekday bit (1 to 64) into RecurrenceFlag and compute RecurrenceStartDate: solar
 * items through DateTime, lunar items through SolarLunarConverter and the Korean lunisolar
 * calendar. CreatePatternString turns an item's recurrence type, flag and end condition back into
 * a two-line localized summary.
 */
using System;
using System.Globalization;
using System.Windows;
using System.ComponentModel;
using CalleVex.UI.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Common.Data;
using CalleVex.Common;

namespace CalleVex.Widget.Calendar.ViewModel
{
    public partial class CalendarEventViewModel : WorkspaceViewModel
    {
        #region fields

        /// <summary>
        /// Holds one command per icon, so its 20 slots line up by index with the 20 entries of
        /// _iconArray and _iconArray2.
        /// </summary>
        CalleVex.UI.Common.RelayCommand[] _iconsCommands = new CalleVex.UI.Common.RelayCommand[20];
        /// <summary>
        /// Per-icon check state, indexed the same way as the icon arrays; every entry starts false.
        /// </summary>
        private bool[] iconCheck = new bool[20];
        /// <summary>
        /// Five repeat choices, from off to every year; _calendarRepeatArray2 below holds the same
        /// first four and leaves out the yearly choice.
        /// </summary>
        private string[] _calendarRepeatArray = new string[] { Res.SCH_MainWnd_Repeat_Off, Res.SCH_MainWnd_Repeat_EveryDay, Res.SCH_MainWnd_Repeat_EveryWeek, Res.SCH_MainWnd_Repeat_EveryMonth, Res.SCH_MainWnd_Repeat_EveryYear };
        private string[] _calendarRepeatArray2 = new string[] { Res.SCH_MainWnd_Repeat_Off, Res.SCH_MainWnd_Repeat_EveryDay, Res.SCH_MainWnd_Repeat_EveryWeek, Res.SCH_MainWnd_Repeat_EveryMonth };
        /// <summary>
        /// Seven reminder labels: a leading none choice, then timed labels built by putting the
        /// digits directly in front of the localized unit text with no separator added here, then a
        /// closing at-the-time choice.
        /// </summary>
        private string[] _reminderArray = new string[] { Res.SCH_MainWnd_none1, "5"+Res.SCH_MainWnd_Reminder_Minutes, "15" + Res.SCH_MainWnd_Reminder_Minutes, "30" + Res.SCH_MainWnd_Reminder_Minutes, "1" + Res.SCH_MainWnd_Reminder_Hours, "2" + Res.SCH_MainWnd_Reminder_Hours, Res.SCH_MainWnd_AtTheTime };
        private string[] _priorityArray = new string[] { Res.SCH_MainWnd_Priority_High, Res.VEW_QUALITY_MIDDLE, Res.SCH_MainWnd_Priority_Low };
        private string[] _sensitivityArray = new string[] { Res.SCH_Todo_Normal, Res.SCH_Todo_Personal, Res.SCH_Todo_Private, Res.SCH_Todo_Contidential };
        private string[] _statusArray = new string[] { Res.SCH_Status_Free, Res.SCH_Status_Tentative, Res.SCH_Status_Busy, Res.SCH_Status_OutOfOffice };
        /// <summary>
        /// Twelve month labels in calendar order, so index n is month n + 1; _recurrenceMonthArray
        /// follows the same order.
        /// </summary>
        private string[] _monthArray = new string[] { Res.SCH_MainWnd_Number_January, Res.SCH_MainWnd_Number_February, Res.SCH_MainWnd_Number_March, Res.SCH_MainWnd_Number_April,
            Res.SCH_MainWnd_Number_May, Res.SCH_MainWnd_Number_June, Res.SCH_MainWnd_Number_July, Res.SCH_MainWnd_Number_August, Res.SCH_MainWnd_Number_September, Res.SCH_MainWnd_Number_October, Res.SCH_MainWnd_Number_November, Res.SCH_MainWnd_Number_December };
        private string[] _recurrenceMonthArray = new string[] { Res.SCH_MainWnd_Monthly_January, Res.SCH_MainWnd_Monthly_February, Res.SCH_MainWnd_Monthly_March, Res.SCH_MainWnd_Monthly_April,
            Res.SCH_MainWnd_Monthly_May, Res.SCH_MainWnd_Monthly_June, Res.SCH_MainWnd_Monthly_July, Res.SCH_MainWnd_Monthly_August, Res.SCH_MainWnd_Monthly_September, Res.SCH_MainWnd_Monthly_October, Res.SCH_MainWnd_Monthly_November, Res.SCH_MainWnd_Monthly_December };
        /// <summary>
        /// Five ordinal labels whose index i matches the ordinal bit 128 shifted left by i, so
        /// returnIndexWeek(flag) indexes straight into this array, as CreatePatternString does.
        /// </summary>
        private string[] _recurrenceOrdinalArray = new string[] { Res.SCH_First, Res.SCH_Second, Res.SCH_Third, Res.SCH_Fourth, Res.SCH_Last };
        /// <summary>
        /// Index order matches System.DayOfWeek numbering (Sunday = 0), which is also the input
        /// range of returnFlagDayOfWeek and returnDayOfWeek2.
        /// </summary>
        private string[] _recurrenceDayOfWeekArray = new string[] { Res.SCH_Sunday, Res.SCH_Monday, Res.SCH_Tuesday, Res.SCH_Wednesday, Res.SCH_Thursday, Res.SCH_Friday, Res.SCH_Saturday };
        /// <summary>
        /// The first three entries are the day, weekday and weekend choices, so each weekday here
        /// sits three places later than in _recurrenceDayOfWeekArray; Sunday is index 3.
        /// </summary>
        private string[] _recurrenceDayOfWeekArray2 = new string[] { Res.SCH_DetailWindow_Day, Res.SCH_Weekday, Res.SCH_Weekend, Res.SCH_Sunday, Res.SCH_Monday, Res.SCH_Tuesday, Res.SCH_Wednesday, Res.SCH_Thursday, Res.SCH_Friday, Res.SCH_Saturday };
        /// <summary>
        /// Icon keys; _iconArray2 holds the localized display names in the same order, so one index
        /// selects both.
        /// </summary>
        private string[] _iconArray = new string[] { "Calendar", "Redexclamationmark", "Greenexclamationmark", "Blueexclamationmark", "Bouquet",
         "Car", "Heart", "Beer", "Start", "Book", "Yellowflower", "Milk", "birthdaycake", "Presentbox", "Redbouquet", "Cocktail", "Rabbit", "Monkey", "Beerbottle", "Joystick" };
        private string[] _iconArray2 = new string[] { Res.SCH_Icon_CalendarIcon, Res.SCH_Icon_Redexc, Res.SCH_Icon_Greenexc, Res.SCH_Icon_Blueexc, Res.SCH_Icon_Bouquet, Res.SCH_Icon_Car,
         Res.SCH_Icon_Heart, Res.SCH_Icon_Beer, Res.SCH_Icon_Star, Res.SCH_Icon_Book, Res.SCH_Icon_Yellowflower, Res.SCH_Icon_Milk, Res.SCH_Icon_Birthdaycake, Res.SCH_Icon_Presentbox,
         Res.SCH_Icon_Redbouquet, Res.SCH_Icon_Cocktail, Res.SCH_Icon_Rabbit, Res.SCH_Icon_Monkey, Res.SCH_Icon_Beerbottle, Res.SCH_Icon_Joystick};

        private string _lunarsolar = "";
        private string _ddayBasicLunarsolar = "";
        /// <summary>
        /// The start, end, alarm and expiry values are seeded from the clock when the instance is
        /// created; each initializer reads DateTime.Now on its own.
        /// </summary>
        private int _startHour = DateTime.Now.Hour;
        private int _startMinute = DateTime.Now.Minute;
        private int _endHour = DateTime.Now.Hour;
        private int _endMinute = DateTime.Now.Minute + 30;
        private int _alarmHour = DateTime.Now.Hour;
        private int _alarmMinute = DateTime.Now.Minute;
        /// <summary>
        /// The custom pattern gives a four-digit year, a two-digit month and a two-digit day joined
        /// by literal dots.
        /// </summary>
        private string _startDateString = DateTime.Now.ToString("yyyy.MM.dd");
        private string _endDateString = DateTime.Now.ToString("yyyy.MM.dd");
        private string _untilDateString = DateTime.Now.ToString("yyyy.MM.dd");
        private string _alarmDateString = DateTime.Now.ToString("yyyy.MM.dd");

        bool _isFirstStartSunnyDate = true;
        string _sunnyDate = "";
        string _luniDate = "";
        bool _isFirstEndSunnyDate = true;
        string _endSunnyDate = "";
        string _endLuniDate = "";
        string _basicLuniDate = "";
        string _untilSunnyDate = "";
        string _untilLuniDate = "";
        string _alarmSunnyDate = "";
        string _alarmLuniDate = "";
        string _recurrenceType = "";
        string _recurrenceDropDownType = "";

        int _expiredHour = DateTime.Now.Hour;
        int _expiredMinute = DateTime.Now.Minute;

        string _expireDateString = DateTime.Now.ToString("yyyy.MM.dd");
        string _expireDateLuniString = "";

        /// <summary>
        /// These codes equal the "1", "2", "3" and "5" RecurrenceType strings that
        /// CreatePatternString treats as daily, weekly, monthly and yearly; 4 has no name here.
        /// </summary>
        enum PatternEnumType
        {
            Daily = 1,       //Daily
            Weekly = 2,		//Weekly
            Monthly = 3,     //Monthly
            Yearly = 5		//Yearly
        }

        /// <summary>
        /// One bit per weekday, equal to 1 shifted left by the DayOfWeek number, so days combine
        /// with OR: Monday plus Wednesday is 2 + 8 = 10. The ordinal bits 128 to 2048 used by
        /// returnFlagWeek sit above bit 64, so one RecurrenceFlag int holds both; the second
        /// Tuesday is 256 + 4 = 260.
        /// </summary>
        enum WeeklyEnumType
        {
            SunDay = 1,		//Sunday
            MonDay = 2,		//Monday
            Tuesday = 4,		//Tuesday
            Wednesday = 8,		//Wednesday
            Thursday = 16,	//Thursday
            Friday = 32,		//Friday
            Saturday = 64		//Saturday
        }

        string _reMonthNumber = "";
        string _reMonth = "";

        public string _patternString = "";
        private string _patternStartluniDateString = "";

        #endregion fields

        #region constructors

        /// <summary>
        /// workSpaceModel is dereferenced at once, so it must not be null; a null item stands for a
        /// new event and is replaced by a fresh CalendarItem.
        /// </summary>
        public CalendarEventViewModel(CalendarItem item, CalendarWorkSpaceViewModel workSpaceModel)
        {
            _calendarItems = workSpaceModel.CurrentCalendarItems;
            SetLanguageCode();
            if (item == null)
            {
                _item = new CalendarItem();
            }
            else
            {
                _item = item;
            }
            GetCurrentSupportType = GetSupportType();
            DropDownListChanged();
            // Receives the original argument, not _item, so for a new event it is given null even
            // though _item already holds a fresh CalendarItem.
            SetCalendarData(item);
            // Both flags are cleared first, so the test below holds and AlarmCombo is assigned
            // true again while AlarmDate stays false.
            AlarmCombo = false;
            AlarmDate = false;
            if (!AlarmCombo && !AlarmDate)
            {
                AlarmCombo = true;
            }
            // With isStart set, the handler leaves IsNewItem alone on the first notification it
            // receives.
            isStart = true;
            firstRecurrenceType = _item.RecurrenceType;
            // The subscription comes after the setters above, so their notifications do not reach
            // OnCalendarEventViewModelPropertyChanged.
            base.PropertyChanged += new PropertyChangedEventHandler(OnCalendarEventViewModelPropertyChanged);
        }

        #endregion constructors

        /// <summary>
        /// The first notification after construction leaves IsNewItem untouched. Later
        /// notifications for the listed names set it false, or true when SubjectValue or
        /// DetailValue is true. isStart is cleared on every notification, even for names not
        /// listed, so any first change uses up the guard.
        /// </summary>
        private void OnCalendarEventViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Subject" || e.PropertyName == "Detail" || e.PropertyName == "Location" || e.PropertyName == "Type" ||
                e.PropertyName == "Priority" || e.PropertyName == "Sensitivity" || e.PropertyName == "RecurrenceType" ||
                e.PropertyName == "RecurrenceDropDownType" || e.PropertyName == "RecurrencePatternType" || e.PropertyName == "StartSunnyDate" ||
                e.PropertyName == "StartHour" || e.PropertyName == "StartMinute" || e.PropertyName == "EndSunnyDate" || e.PropertyName == "EndHour" ||
                e.PropertyName == "EndMinute" || e.PropertyName == "UntilSunnyDate" || e.PropertyName == "AlarmSunnyDate" || e.PropertyName == "AlarmHour" ||
                e.PropertyName == "AlarmMinute" || e.PropertyName == "LunarSolarString" || e.PropertyName == "ReminderSpinValue" ||
                e.PropertyName == "isAlarm" || e.PropertyName == "LunarVisibility")
            {
                if (!isStart)
                {
                    _item.IsNewItem = false;
                }
                if (SubjectValue || DetailValue)
                {
                    _item.IsNewItem = true;
                }
            }
            isStart = false;
        }

        #region MonthlyNth,Yearly 定期的な予定の編集

        /// <summary>
        /// Maps a DayOfWeek number from 0 to 6 to its WeeklyEnumType bit, 1 shifted left by the
        /// number; for example, 3 (Wednesday) gives 8. Any other input gives 0, a flag with no
        /// weekday bit.
        /// </summary>
        private int returnFlagDayOfWeek(int numb)
        {
            int returnval = 0;
            switch (numb)
            {
                case 0:
                    returnval = 1;
                    break;
                case 1:
                    returnval = 2;
                    break;
                case 2:
                    returnval = 4;
                    break;
                case 3:
                    returnval = 8;
                    break;
                case 4:
                    returnval = 16;
                    break;
                case 5:
                    returnval = 32;
                    break;
                case 6:
                    returnval = 64;
                    break;
            }


            return returnval;

        }

        /// <summary>
        /// Finds the position of selItem in ReOrdinalArray and turns it into an ordinal bit, 128
        /// shifted left by the position; the third entry gives 512.
        /// </summary>
        private int returnFlagWeek(string selItem)
        {
            int returnval = 0;
            int idx = 0;
            foreach (string value in ReOrdinalArray)
            {
                if (selItem == value)
                    break;
                idx++;
            }
            // When selItem is not found, the loop ends with idx equal to the array length, and any
            // idx above 4 falls through to 0.
            switch (idx)
            {
                case 0:
                    returnval = 128;
                    break;
                case 1:
                    returnval = 256;
                    break;
                case 2:
                    returnval = 512;
                    break;
                case 3:
                    returnval = 1024;
                    break;
                case 4:
                    returnval = 2048;
                    break;
            }

            return returnval;

        }

        /// <summary>
        /// Uses the same table as the string overload but takes the index directly: 0 to 4 give 128
        /// to 2048, and anything else gives 0.
        /// </summary>
        private int returnFlagWeek(int numb)
        {
            int returnval = 0;
            switch (numb)
            {
                case 0:
                    returnval = 128;
                    break;
                case 1:
                    returnval = 256;
                    break;
                case 2:
                    returnval = 512;
                    break;
                case 3:
                    returnval = 1024;
                    break;
                case 4:
                    returnval = 2048;
                    break;
            }

            return returnval;

        }

        /// <summary>
        /// Returns the 0-based position of selItem in ReMonthArray.
        /// </summary>
        private int returnFlagMonth(string selItem)
        {
            int monthIndex = 0;
            foreach (string value in ReMonthArray)
            {
                if (selItem == value)
                    return monthIndex;
                else
                    monthIndex++;
            }
            // A missing value also yields 0, the same as a match on the first entry, so callers
            // cannot tell the two apart.
            return 0;
        }

        /// <summary>
        /// Returns the weekday of the lowest weekday bit set, checked from Sunday up, and ignores
        /// ordinal bits. Flag 10 (Monday and Wednesday) gives Monday, 260 gives Tuesday, and a flag
        /// with no weekday bit falls back to Sunday.
        /// </summary>
        private DayOfWeek returnDayOfWeek(int flag)
        {
            var returnval = DayOfWeek.Sunday;
            if ((flag & (int)WeeklyEnumType.SunDay) == (int)WeeklyEnumType.SunDay)
            {
                returnval = System.DayOfWeek.Sunday;
            }
            else if ((flag & (int)WeeklyEnumType.MonDay) == (int)WeeklyEnumType.MonDay)
            {
                returnval = System.DayOfWeek.Monday;
            }
            else if ((flag & (int)WeeklyEnumType.Tuesday) == (int)WeeklyEnumType.Tuesday)
            {
                returnval = System.DayOfWeek.Tuesday;
            }
            else if ((flag & (int)WeeklyEnumType.Wednesday) == (int)WeeklyEnumType.Wednesday)
            {
                returnval = System.DayOfWeek.Wednesday;
            }
            else if ((flag & (int)WeeklyEnumType.Thursday) == (int)WeeklyEnumType.Thursday)
            {
                returnval = System.DayOfWeek.Thursday;
            }
            else if ((flag & (int)WeeklyEnumType.Friday) == (int)WeeklyEnumType.Friday)
            {
                returnval = System.DayOfWeek.Friday;
            }
            else if ((flag & (int)WeeklyEnumType.Saturday) == (int)WeeklyEnumType.Saturday)
            {
                returnval = System.DayOfWeek.Saturday;
            }
            return returnval;
        }

        /// <summary>
        /// Picks the first weekday in flag that falls on or after the start date's weekday.
        /// Enum.GetValues returns the members in ascending value order, so i runs from 0 to 6 in
        /// step with DayOfWeek. With a Thursday start (4) and flag 34 (Monday and Friday), Monday
        /// is skipped because 1 &lt; 4, and Friday is returned.
        /// </summary>
        private DayOfWeek returnDayOfWeek3(int flag)
        {
            int first = (int)_item.StartTime.DayOfWeek;
            int i = 0;

            foreach (WeeklyEnumType val in Enum.GetValues(typeof(WeeklyEnumType)))
            {
                if (((flag & (int)val) == (int)val) && i >= first)
                    return (DayOfWeek)i;
                i++;
            }
            // When no selected day comes later in the week, the earliest selected day is used;
            // with only Monday set and a Thursday start, this gives Monday.
            return returnDayOfWeek(flag);
        }

        /// <summary>
        /// Gives the same result as casting 0 to 6 to DayOfWeek; any other value gives Sunday
        /// rather than an undefined enum value.
        /// </summary>
        private DayOfWeek returnDayOfWeek2(int flag)
        {
            var returnval = DayOfWeek.Sunday;

            switch (flag)
            {
                case 0:
                    returnval = DayOfWeek.Sunday;
                    break;
                case 1:
                    returnval = DayOfWeek.Monday;
                    break;
                case 2:
                    returnval = DayOfWeek.Tuesday;
                    break;
                case 3:
                    returnval = DayOfWeek.Wednesday;
                    break;
                case 4:
                    returnval = DayOfWeek.Thursday;
                    break;
                case 5:
                    returnval = DayOfWeek.Friday;
                    break;
                case 6:
                    returnval = DayOfWeek.Saturday;
                    break;
                default:
                    break;
            }
            return returnval;
        }


        /// <summary>
        /// Lists the selected weekdays in Sunday-first order as localized names, each written as a
        /// space, the name and a comma. Only the trailing comma is trimmed, so Monday and Wednesday
        /// give a leading space, the Monday name, a comma, a space and the Wednesday name. A flag
        /// with no weekday bit gives an empty string.
        /// </summary>
        private string returnDayOfWeeks(int flag)
        {
            string returnval = "";
            if ((flag & (int)WeeklyEnumType.SunDay) == (int)WeeklyEnumType.SunDay)
            {
                returnval = " " + GetDayOfWeekResource(DayOfWeek.Sunday) + ",";
            }
            if ((flag & (int)WeeklyEnumType.MonDay) == (int)WeeklyEnumType.MonDay)
            {
                returnval += " " + GetDayOfWeekResource(DayOfWeek.Monday) + ",";
            }
            if ((flag & (int)WeeklyEnumType.Tuesday) == (int)WeeklyEnumType.Tuesday)
            {
                returnval += " " + GetDayOfWeekResource(DayOfWeek.Tuesday) + ",";
            }
            if ((flag & (int)WeeklyEnumType.Wednesday) == (int)WeeklyEnumType.Wednesday)
            {
                returnval += " " + GetDayOfWeekResource(DayOfWeek.Wednesday) + ",";
            }
            if ((flag & (int)WeeklyEnumType.Thursday) == (int)WeeklyEnumType.Thursday)
            {
                returnval += " " + GetDayOfWeekResource(DayOfWeek.Thursday) + ",";
            }
            if ((flag & (int)WeeklyEnumType.Friday) == (int)WeeklyEnumType.Friday)
            {
                returnval += " " + GetDayOfWeekResource(DayOfWeek.Friday) + ",";
            }
            if ((flag & (int)WeeklyEnumType.Saturday) == (int)WeeklyEnumType.Saturday)
            {
                returnval += " " + GetDayOfWeekResource(DayOfWeek.Saturday) + ",";
            }
            returnval = returnval.TrimEnd(new char[] { ',' });
            return returnval;
        }

        /// <summary>
        /// Reverses returnFlagWeek: the lowest ordinal bit set gives 0 to 4 and weekday bits are
        /// ignored, so 260 gives 1. A flag with no ordinal bit also gives 0, the same as the first
        /// ordinal.
        /// </summary>
        private int returnIndexWeek(int flag)
        {
            var returnval = 0;
            if ((flag & 128) == 128)
            {
                returnval = 0;
            }
            else if ((flag & 256) == 256)
            {
                returnval = 1;
            }
            else if ((flag & 512) == 512)
            {
                returnval = 2;
            }
            else if ((flag & 1024) == 1024)
            {
                returnval = 3;
            }
            else if ((flag & 2048) == 2048)
            {
                returnval = 4;
            }
            return returnval;
        }

        /// <summary>
        /// Index form of returnDayOfWeek: the lowest weekday bit gives 0 to 6, and a flag with no
        /// weekday bit gives 0, the same as Sunday.
        /// </summary>
        private int returnIndexDayOfWeek(int flag)
        {
            var returnval = 0;
            if ((flag & (int)WeeklyEnumType.SunDay) == (int)WeeklyEnumType.SunDay)
            {
                returnval = 0;
            }
            else if ((flag & (int)WeeklyEnumType.MonDay) == (int)WeeklyEnumType.MonDay)
            {
                returnval = 1;
            }
            else if ((flag & (int)WeeklyEnumType.Tuesday) == (int)WeeklyEnumType.Tuesday)
            {
                returnval = 2;
            }
            else if ((flag & (int)WeeklyEnumType.Wednesday) == (int)WeeklyEnumType.Wednesday)
            {
                returnval = 3;
            }
            else if ((flag & (int)WeeklyEnumType.Thursday) == (int)WeeklyEnumType.Thursday)
            {
                returnval = 4;
            }
            else if ((flag & (int)WeeklyEnumType.Friday) == (int)WeeklyEnumType.Friday)
            {
                returnval = 5;
            }
            else if ((flag & (int)WeeklyEnumType.Saturday) == (int)WeeklyEnumType.Saturday)
            {
                returnval = 6;
            }
            return returnval;
        }

        /// <summary>
        /// Builds RecurrenceFlag from the ordinalnum and dayofweeknum selections and sets
        /// RecurrenceStartDate to the matching nth-weekday date. Solar items work on StartTime's
        /// month directly. Other DateType values work on the lunar month of the start, converted to
        /// a solar date by SolarLunarConverter, which also sets isLeap.
        /// </summary>
        private void SetFlag()
        {
            // The lunisolar calendar supplies lunar month lengths for the overflow check, and the
            // current culture's calendar supplies solar ones.
            System.Globalization.EastAsianLunisolarCalendar korea = new System.Globalization.KoreanLunisolarCalendar();
            System.Globalization.Calendar sunCal = System.Globalization.CultureInfo.CurrentCulture.Calendar;
            int flagruletype = 0;
            int startdayflag = 0;
            int ordinalflag = 0;
            int dayofweekflag = 0;
            // Adds the ordinal bit and the weekday bit: ordinalnum 1 and dayofweeknum 2 give 256 +
            // 4 = 260, the second Tuesday.
            startdayflag = returnFlagWeek(ordinalnum);
            dayofweekflag = returnFlagDayOfWeek(dayofweeknum);
            flagruletype = startdayflag + dayofweekflag;
            _item.RecurrenceFlag = flagruletype;

            DateTime monthStartDate = _item.DateType == "SOLAR" ? new DateTime(_item.StartTime.Year, _item.StartTime.Month, 1) :
                               SolarLunarConverter.LunarToSolarCalendar(LunarYearFromStartTime, LunarMonthFromStartTime, 1, out isLeap);
            int weekflagnum = returnIndexWeek(startdayflag);
            System.DayOfWeek dayofweek = returnDayOfWeek(dayofweekflag);
            // Is negative when the target weekday comes earlier in the week than the weekday
            // of the 1st, and is then moved one week later. For example, Tuesday (2) minus
            // Thursday (4) gives -2, which becomes 5. With ordinal index 1 this makes
            // startday = 1*7 + 5 + 1 = 13.
            int weekday = (int)dayofweek - (int)monthStartDate.DayOfWeek;
            if (weekday < 0)
            {
                weekday = weekday + 7;
            }
            // Gives the 1-based day of the month of the occurrence: whole weeks for the ordinal
            // plus the offset to the first matching weekday. Ordinal index 4 lands on day 29 or
            // later, which the month-length check below catches when the month is too short.
            int startday = weekflagnum * 7 + weekday + 1;
            // An occurrence before the start day has already passed in this month, so the same
            // rule is applied to the next month; for lunar items, month 12 rolls over to month 1
            // of the next lunar year.
            if (startday < (_item.DateType == "SOLAR" ? _item.StartTime.Day : LunarDayFromStartTime))
            {
                //月がちがう場合
                monthStartDate = _item.DateType == "SOLAR" ? new DateTime(_item.StartTime.Year, _item.StartTime.Month, 1).AddMonths(1) :
                   SolarLunarConverter.LunarToSolarCalendar(LunarYearFromStartTime + (LunarMonthFromStartTime >= 12 ? 1 : 0), LunarMonthFromStartTime >= 12 ? 1 : LunarMonthFromStartTime + 1, 1, out isLeap);

                weekday = (int)dayofweek - (int)monthStartDate.DayOfWeek;
                startday = weekflagnum * 7 + weekday + 1;
                // As in the first month, a negative weekday moves the day one week later.
                if (weekday < 0)
                {
                    startday = startday + 7;
                }
            }

            else if (startday > (_item.DateType == "SOLAR" ?
                                 sunCal.GetDaysInMonth(_item.StartTime.Year, _item.StartTime.Month) : korea.GetDaysInMonth(LunarYearFromStartTime, LunarMonthFromStartTime)))
            {
                monthStartDate = _item.DateType == "SOLAR" ? new DateTime(_item.StartTime.Year + 1, _item.StartTime.Month, 1) :
                                 SolarLunarConverter.LunarToSolarCalendar(LunarYearFromStartTime + 1, LunarMonthFromStartTime, 1, out isLeap);
                weekday = (int)dayofweek - (int)monthStartDate.DayOfWeek;
                startday = weekflagnum * 7 + weekday + 1;

                if (weekday < 0)
                {
                    startday = startday + 7;
                }
            }
            // Offsets the month start by startday - 1 days, so startday 13 adds 12 days. On the
            // solar path the result is at midnight, because monthStartDate is built from year,
            // month and day only.
            _item.RecurrenceStartDate = monthStartDate.AddDays(startday - 1);
        }

        /// <summary>
        /// Sets RecurrenceEveryDate and RecurrenceStartDate to the start's day in the given month,
        /// stepping the day back until the date exists. When that date lies before StartTime, it
        /// moves one year ahead.
        /// </summary>
        private void SetMonth(int month)
        {
            DateTime sdate = new DateTime();
            bool setmonth = false;
            int cnt = 0;
            int lunarday = 0;
            bool _isleap = false;
            // cnt is post-incremented, so the first try uses the original day and each failure
            // tries one day earlier; a solar day 31 in month 2 tries 31, 30 and so on, stopping at
            // the first valid day.
            do
            {
                if (_item.DateType == "SOLAR")
                {
                    setmonth = IsValidDate(_item.RecurrenceEveryDate.Year, month, _item.RecurrenceEveryDate.Day - cnt++,
                    _item.RecurrenceEveryDate.Hour, _item.RecurrenceEveryDate.Minute, ref sdate);
                }
                else
                {
                    try
                    {
                        // An invalid lunar date makes the converter throw; the exception is logged
                        // and the loop retries with the next smaller lunar day.
                        lunarday = LunarDayFromStartTime - cnt++;
                        sdate = SolarLunarConverter.LunarToSolarCalendar(LunarYearFromStartTime, month, lunarday, out _isleap);
                        // The lunar path takes its time of day from StartTime, while the solar
                        // path takes hour and minute from RecurrenceEveryDate.
                        sdate = new DateTime(sdate.Year, sdate.Month, sdate.Day, _item.StartTime.Hour, _item.StartTime.Minute, _item.StartTime.Second);
                        setmonth = true;
                    }
                    catch (Exception ex)
                    {
                        OBRARENLogger.Log(ex.Message + ex.StackTrace);
                        setmonth = false;
                    }
                }
            } while (setmonth == false);

            System.DateTime susra;
            // A positive result from CompareOnlyDate(StartTime, sdate) moves the date into the
            // next year, and both branches then use StartTime's time of day.
            if (DevComponents.WpfSchedule.Model.DateTimeHelper.CompareOnlyDate(_item.StartTime, sdate) > 0)
            {
                if (_item.DateType == "SOLAR")
                {
                    _item.RecurrenceEveryDate = new DateTime(sdate.Year + 1, sdate.Month, sdate.Day,
                                                                  _item.StartTime.Hour, _item.StartTime.Minute, _item.StartTime.Second);
                }
                else
                {
                    // Reuses the lunar day found by the loop, with the lunar year one higher.
                    susra = SolarLunarConverter.LunarToSolarCalendar(LunarYearFromStartTime + 1, month, lunarday, out isLeap);
                    _item.RecurrenceEveryDate = new DateTime(susra.Year, susra.Month, susra.Day, _item.StartTime.Hour, _item.StartTime.Minute, _item.StartTime.Second);
                }
            }
            else
            {
                _item.RecurrenceEveryDate = sdate;
            }
            // The recurrence start is set equal to the yearly date just computed.
            _item.RecurrenceStartDate = _item.RecurrenceEveryDate;
        }

        /// <summary>
        /// Stores the same RecurrenceFlag as SetFlag and returns the ordinal index it was built
        /// from. ordinalnum 2 gives 512 and so returns 2, while a value outside 0 to 4 gives an
        /// ordinal bit of 0 and returns 0.
        /// </summary>
        private int SetWeek()
        {
            int startdayflag = 0;
            int ordinalflag = 0;
            int dayofweekflag = 0;
            int result, res, first;
            startdayflag = returnFlagWeek(ordinalnum);
            dayofweekflag = returnFlagDayOfWeek(dayofweeknum);
            result = startdayflag + dayofweekflag;

            _item.RecurrenceFlag = result;

            System.DateTime monthstartdate = new DateTime(_item.StartTime.Year, _item.StartTime.Month, 1);
            int weekflagnum = returnIndexWeek(startdayflag);
            System.DayOfWeek dayofweek = returnDayOfWeek(dayofweekflag);

            int weekday = (int)dayofweek - (int)monthstartdate.DayOfWeek;
            int startday = weekflagnum * 7 + weekday + 1;
            if (startday <= 0)
            {
                startday = startday + 7;
            }
            else if (startday < _item.StartTime.Day)
            {
                monthstartdate = new DateTime(_item.StartTime.Year, _item.StartTime.Month, 1).AddMonths(1);

                weekday = (int)dayofweek - (int)monthstartdate.DayOfWeek;
                startday = weekflagnum * 7 + weekday + 1;

                if (startday < 0)
                {
                    startday = startday + 7;
                }
            }

            res = returnIndexWeek(startdayflag);
            return res;

        }

        /// <summary>
        /// Stores RecurrenceFlag the same way SetWeek does and returns the selected weekday as a
        /// DayOfWeek number. dayofweeknum 5 gives bit 32 and returns 5, and a value outside 0 to 6
        /// gives 0 (Sunday).
        /// </summary>
        private int SetWeekDay()
        {
            int startdayflag = 0;
            int ordinalflag = 0;
            int dayofweekflag = 0;
            int result, res, first;
            startdayflag = returnFlagWeek(ordinalnum);
            dayofweekflag = returnFlagDayOfWeek(dayofweeknum);
            result = startdayflag + dayofweekflag;

            _item.RecurrenceFlag = result;

            System.DateTime monthstartdate = new DateTime(_item.StartTime.Year, _item.StartTime.Month, 1);
            int weekflagnum = returnIndexWeek(startdayflag);
            System.DayOfWeek dayofweek = returnDayOfWeek(dayofweekflag);

            int weekday = (int)dayofweek - (int)monthstartdate.DayOfWeek;
            int startday = weekflagnum * 7 + weekday + 1;
            if (startday <= 0)
            {
                startday = startday + 7;
            }
            else if (startday < _item.StartTime.Day)
            {
                monthstartdate = new DateTime(_item.StartTime.Year, _item.StartTime.Month, 1).AddMonths(1);

                weekday = (int)dayofweek - (int)monthstartdate.DayOfWeek;
                startday = weekflagnum * 7 + weekday + 1;

                if (startday < 0)
                {
                    startday = startday + 7;
                }
            }

            System.DayOfWeek second = returnDayOfWeek(dayofweekflag);

            return (int)second;

        }

        /// <summary>
        /// Runs SetFlag, then moves RecurrenceStartDate forward by 0 to 6 days to reach the weekday
        /// num, using returnDayOfWeek2 so values outside 0 to 6 count as Sunday.
        /// </summary>
        private void ReWeek(int num)
        {

            SetFlag();

            System.DayOfWeek first = _item.RecurrenceStartDate.DayOfWeek;
            System.DayOfWeek second = returnDayOfWeek2(num);
            // A negative gap wraps to the following week: a Thursday (4) start with num 1 gives
            // -3, then 4, landing on the next Monday. The same weekday gives 0 and no move.
            int dayofweek=(int)second - (int)first;

            if (dayofweek < 0)
            {
                 dayofweek = dayofweek + 7;
            }
        

            System.TimeSpan third = new TimeSpan(dayofweek, 0, 0, 0);
            _item.RecurrenceStartDate = _item.RecurrenceStartDate + third;

        }

        /// <summary>
        /// Returns the 0-based week index of the start day within its month. It is meant to
        /// preselect the ordinal. For example, day 15 gives day=14 and weekf=2. The weekday of the
        /// 1st does not change the result.
        /// </summary>
        private int ReSetWeek()
        {
            int weeknum = 0;
            // Lunar items count from LunarDayFromStartTime, so the index follows the lunar day of
            // the month rather than the solar one.
            int day = (_item.DateType == "SOLAR" ? _item.StartTime.Day : LunarDayFromStartTime) - 1;

            int weekf = 0;
            if (day >= 7)
            {
                weekf = day / 7;
            }
            weeknum = weeknum + weekf;

            return weeknum;
        }

        /// <summary>
        /// Returns StartTime's solar weekday as 0 to 6, the same number a DayOfWeek cast gives, and
        /// does so for lunar items as well.
        /// </summary>
        private int ReSetWeek2()
        {
            System.DayOfWeek dayofweekNum = _item.StartTime.DayOfWeek;
            int ddd;
            if (dayofweekNum == System.DayOfWeek.Sunday)
            {
                ddd = 0;
            }
            else if (dayofweekNum == System.DayOfWeek.Monday)
            {
                ddd = 1;
            }
            else if (dayofweekNum == System.DayOfWeek.Tuesday)
            {
                ddd = 2;
            }
            else if (dayofweekNum == System.DayOfWeek.Wednesday)
            {
                ddd = 3;
            }
            else if (dayofweekNum == System.DayOfWeek.Thursday)
            {
                ddd = 4;
            }
            else if (dayofweekNum == System.DayOfWeek.Friday)
            {
                ddd = 5;
            }
            else if (dayofweekNum == System.DayOfWeek.Saturday)
            {
                ddd = 6;
            }
            else
            {
                ddd = 0;
            }

            return ddd;
        }

        #endregion MonthlyNth



        /// <summary>
        /// パターン表示
        /// </summary>
        /// <param name="item">対象のイベント</param>
        /// <returns></returns>
        private string CreatePatternString(CalendarItem item)
        {
            // Builds a two-line summary: the recurrence rule, a line break, then the end
            // condition.
            string returnStr = "";
            string strType = "";

            // DateType is compared case-insensitively here, unlike the exact "SOLAR" checks in
            // SetFlag. Solar and any other value leave strType empty, so its format slot prints
            // nothing.
            if (item.DateType.ToUpper() == "LUNAR")
            {
                strType = Res.PHB_CSV_Lunar;
            }
            else if (item.DateType.ToUpper() == "LEAP")
            {
                strType = Res.PHB_CSV_Leaf;
            }

            // Codes "1" to "6" select the template; any other code leaves the first line empty,
            // though the line break below is still added.
            if (item.RecurrenceType == "1") //day
            {
                returnStr = string.Format(Res.SCH_DetailWindow_Daily, item.RecurrenceEvery);
            }
            else if (item.RecurrenceType == "2") //week
            {
                returnStr = string.Format(Res.SCH_DetailWindow_Weekly, item.RecurrenceEvery, returnDayOfWeeks(item.RecurrenceFlag));
            }
            else if (item.RecurrenceType == "3") //month
            {
                returnStr = string.Format(Res.SCH_DetailWindow_Monthly, item.RecurrenceEvery, strType, item.StartTime.Day);
            }
            else if (item.RecurrenceType == "4") //month_nth
            {
                // The ordinal label is indexed by returnIndexWeek, which stays within 0 to 4 and
                // so within the array's five entries, and the weekday comes from the lowest
                // weekday bit; flag 260 reads as the second ordinal label with Tuesday.
                returnStr = string.Format(Res.SCH_DetailWindow_MonthlyNth, item.RecurrenceEvery, strType, _recurrenceOrdinalArray[returnIndexWeek(item.RecurrenceFlag)],
                GetDayOfWeekResource(returnDayOfWeek(item.RecurrenceFlag)));
            }
            else if (item.RecurrenceType == "5") //year
            {
                returnStr = string.Format(Res.SCH_DetailWindow_Yearly, strType, GetMonthResource(item.StartTime.Month), item.StartTime.Day);
            }
            else if (item.RecurrenceType == "6") //year_nth
            {
                // The yearly nth-weekday summary uses a plain space-separated format instead of a
                // resource template, in the order type, month, ordinal, weekday.
                returnStr = string.Format("{0} {1} {2} {3}", strType, GetMonthResource(item.StartTime.Month), _recurrenceOrdinalArray[returnIndexWeek(item.RecurrenceFlag)],
                GetDayOfWeekResource(returnDayOfWeek(item.RecurrenceFlag)));
            }

            returnStr = returnStr + "\r\n";

            // "0" ends on a date, "1" after a count of occurrences and "2" never; any other code
            // adds nothing after the line break.
            if (item.RecurrenceExpireType == "0")
            {
                string str = "";
                // Passing false for useUserOverride makes the short date pattern ("d") follow the
                // defaults of the RegistryManager.LanguageCulture culture rather than the user's
                // own regional overrides.
                System.Globalization.DateTimeFormatInfo dateFormatStr = new CultureInfo(RegistryManager.LanguageCulture, false).DateTimeFormat;

                String.Format("{0}\r\n{1}", item.RecurrenceExpireDate.ToString("d", dateFormatStr), str);
                returnStr = returnStr + Res.SCH_Recurrence_PatternEnds + " : " + item.RecurrenceExpireDate.ToString("d", dateFormatStr);
            }
            else if (item.RecurrenceExpireType == "1")
            {
                // The count is concatenated between the two resources with no separator added by
                // this code.
                returnStr = returnStr + Res.SCH_Recurrence_EndsAfter + item.RecurrenceExpireValue + Res.SCH_Recurrence_Occurrence;
            }
            else if (item.RecurrenceExpireType == "2")
            {
                returnStr = returnStr + Res.SCH_Recurrence_DoesNotEnd;
            }
            return returnStr;
        }
    }
}
