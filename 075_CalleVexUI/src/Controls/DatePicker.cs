/*
 * A ComboBox-based date entry whose template supplies an editable text box and a part named
 * calendar. Typed text is validated and normalized to yyyy.MM.dd through SetDateTime, which runs
 * when Enter is pressed or the box loses focus. A flag keeps a focus loss during Enter handling
 * from validating a second time. Several inputs are accepted: year.month.day with a two- or
 * four-digit year, a bare day, a bare year, or eight digits. Month lengths follow the solar
 * calendar or the Korean lunisolar calendar, chosen by the calendar part's IsLuniSolar. A valid
 * result is written to the calendar part's InitialSunnyDate and back into the text box; an invalid
 * one shows a message and resets the calendar selection to its stored date or to today.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

using CalleVex.Common.Resources;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.UI.Controls
{
    // Custom control for DatePicker
    public class DatePicker : ComboBox
    {
        //	Dependency Properties
	    public static readonly DependencyProperty IsCurrentDayHaveLeapDayProperty
            = DependencyProperty.Register("IsCurrentDayHaveLeapDay", typeof(bool), typeof(DatePicker), new PropertyMetadata(false));
        public bool IsCurrentDayHaveLeapDay
        {
            get { return (bool)GetValue(IsCurrentDayHaveLeapDayProperty); }
            set { SetValue(IsCurrentDayHaveLeapDayProperty, value); }
        }

        public static readonly DependencyProperty IsSetNowTimeProperty
            = DependencyProperty.Register("IsSetNowTime", typeof(bool), typeof(DatePicker), new PropertyMetadata(true));
        /// <summary>
        /// The default here is true, unlike the other flags, which default to false.
        /// </summary>
        public bool IsSetNowTime
        {
            get { return (bool)GetValue(IsSetNowTimeProperty); }
            set { SetValue(IsSetNowTimeProperty, value); }
        }

        /// <summary>
        /// SetDateTime reads IsLuniSolar, SunnyDate, LuniDate and InitialSunnyDate from the
        /// template's calendar part, not from these same-named properties on DatePicker.
        /// </summary>
        public static readonly DependencyProperty IsLuniSolarProperty
            = DependencyProperty.Register("IsLuniSolar", typeof(bool), typeof(DatePicker), new PropertyMetadata(false));
        public bool IsLuniSolar
        {
            get { return (bool)GetValue(IsLuniSolarProperty); }
            set { SetValue(IsLuniSolarProperty, value); }
        }

        public static readonly DependencyProperty IsLeapDayProperty
            = DependencyProperty.Register("IsLeapDay", typeof(bool), typeof(DatePicker), new PropertyMetadata(false));
        public bool IsLeapDay
        {
            get { return (bool)GetValue(IsLeapDayProperty); }
            set { SetValue(IsLeapDayProperty, value); }
        }

        public static readonly DependencyProperty SunnyDateProperty
            = DependencyProperty.Register("SunnyDate", typeof(string), typeof(DatePicker), new PropertyMetadata());
        public string SunnyDate
        {
            get { return (string)this.GetValue(SunnyDateProperty); }
            set { this.SetValue(SunnyDateProperty, value); }
        }

        public static readonly DependencyProperty LuniDateProperty
            = DependencyProperty.Register("LuniDate", typeof(string), typeof(DatePicker), new PropertyMetadata());
        public string LuniDate
        {
            get { return (string)this.GetValue(LuniDateProperty); }
            set { this.SetValue(LuniDateProperty, value); }
        }

        public static readonly DependencyProperty InitialSunnyDateProperty
            = DependencyProperty.Register("InitialSunnyDate", typeof(string), typeof(DatePicker), new PropertyMetadata());
        public string InitialSunnyDate
        {
            get { return (string)this.GetValue(InitialSunnyDateProperty); }
            set { this.SetValue(InitialSunnyDateProperty, value); }
        }

        /// <summary>
        /// Both parts are found in OnApplyTemplate. SetDateTime does nothing until the calendar
        /// part exists, and the focus handler methods need the text box.
        /// </summary>
        TextBox _EditableTextBox = null;
        Calendar _Calendar = null;

        /// <summary>
        /// True only while an Enter-triggered SetDateTime is running, so any LostFocus raised
        /// during that call skips validation.
        /// </summary>
        bool _IsEnter = false;
        // Constructor
        static DatePicker()
        {
            // With this key WPF looks up the default style by the DatePicker type rather than
            // ComboBox, so that style must provide PART_EditableTextBox and calendar.
            FrameworkPropertyMetadata metaData = new FrameworkPropertyMetadata(typeof(DatePicker));
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DatePicker), metaData);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _EditableTextBox = GetTemplateChild("PART_EditableTextBox") as TextBox;
            
            if(_EditableTextBox != null)
            {
                _EditableTextBox.KeyUp += _EditableTextBox_KeyUp;
                _EditableTextBox.LostFocus += _EditableTextBox_LostFocus;
                // Template text in day/month/year form is reordered here. For example, "15/3/2024"
                // becomes "2024.03.15"; text without three non-empty slash parts is left as it is.
                string[] _DateAray = _EditableTextBox.Text.Split('/');
                if (_DateAray.Length >= 3 && _DateAray[0].ToString() != "" && _DateAray[1].ToString() != "" && _DateAray[2].ToString() != "")
                {
                    int year = int.Parse(_DateAray[2]);
                    int day = int.Parse(_DateAray[0]);
                    int month = int.Parse(_DateAray[1]);
                    DateTime updatteDateTime = new DateTime(year, month, day);
                    _EditableTextBox.Text = updatteDateTime.ToString("yyyy.MM.dd");
                }
            }

            _Calendar = GetTemplateChild("calendar") as Calendar;
        }

        void _EditableTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                _IsEnter = true;
                SetDateTime();
                _IsEnter = false;
            }
        }

        /// <summary>
        /// Callers can also invoke this directly. It returns without any effect when there is no
        /// calendar part or the text is empty.
        /// </summary>
        public void SetDateTime()
        {
            if (_Calendar != null)
            {
                if (_EditableTextBox != null && _EditableTextBox.Text == "")
                {
                    return;
                }
                // The text is split on dots, so "2024.3.15" gives three parts and text without
                // dots gives one part.
                string[] _DateAray = _EditableTextBox.Text.Split('.');
                int year = 0;
                int month = 0;
                int day = 0;
                DateTime CurrentDate = DateTime.Today;

                System.Globalization.Calendar calendar = null;
                if (_Calendar.IsLuniSolar)
                {
                    calendar = new System.Globalization.KoreanLunisolarCalendar();
                }
                else
                {
                    // _Calendar.IsLuniSolar  false이면  default Sunny  Calendar 로 설정 
                    calendar = new System.Globalization.KoreanCalendar();
                }

                // Month lengths come from the Korean solar or lunisolar calendar. This initial value
                // uses the current year of that calendar; typed dates use the year that was typed.
                int thisYear = calendar.GetYear(CurrentDate);
                // Holds the current month's length. The single-part branch uses it to decide
                // whether a bare number is a day of this month, and the three-part branch replaces
                // it with the typed month's length.
                int thisMonth_Days = calendar.GetDaysInMonth(thisYear, CurrentDate.Month);

                bool IsValidDate = true;

                try
                {
                    if (_DateAray.Length >= 3)
                    {
                        if (_DateAray[0].ToString() != "" && _DateAray[1].ToString() != "" && _DateAray[2].ToString() != "")
                        {
                            year = int.Parse(_DateAray[0]);
                            day = int.Parse(_DateAray[2]);
                            month = int.Parse(_DateAray[1]);

                            // Two-digit years are resolved against today. In 2024, "30" gives
                            // 30-24=6, which is within 20 and becomes 2030, while "75" gives 51
                            // and becomes 1975.
                            if (year > 10 && year < 100)
                            {
                                int currnetYear = CurrentDate.Year - 2000;

                                if (year - currnetYear <= 20)
                                {
                                    year = 2000 + year;
                                    if (year > 2050)
                                    {
                                        // Years above 2050 are capped at 2050.
                                        year = 2050;    // PGR00013878  security crash 에러 대응
                                    }
                                }
                                else
                                {
                                    year = 1900 + year;
                                }
                            }
                            else if ((int)year < 918 || (int)year > 2050)
                            {
                                // Years of one digit or exactly 10, and longer years outside 918
                                // to 2050, are rejected; "5.3.1" and "3000.1.1" both fail.
                                IsValidDate = false;
                            }

                            if (month < 1 || month > 12)
                            {
                                IsValidDate = false;
                            }
                            else
                            {
                                // A day past the month's end is clamped rather than rejected. In
                                // solar mode "2024.02.31" becomes day 29 and "2023.02.31" becomes
                                // day 28.
                                thisMonth_Days = GetDaysInTypedMonth(calendar, year, month);
                                if (day > thisMonth_Days)
                                {
                                    day = thisMonth_Days;
                                }
                            }

                            // After the clamp, only a day below 1 fails here, as in "2024.3.0".
                            if (day < 1 || day > thisMonth_Days)
                            {
                                IsValidDate = false;
                            }
                        }
                        else
                        {
                            // An empty part, as in "2024..15", is invalid.
                            IsValidDate = false;
                        }
                    }
                    else if (_DateAray.Length == 0)
                    {
                        IsValidDate = false;
                    }
                    else if (_DateAray.Length == 1)
                    {
                        if (_DateAray[0].ToString() == "")
                        {
                            IsValidDate = false;
                        }
                        else
                        {
                            int totalDays = 0;
                            if (int.TryParse(_DateAray[0], out totalDays))
                            {
                                // year, month가 없는 day만 입력된 경우 이에 부합하는 날짜로 setting 함 
                                if (thisMonth_Days > 30)
                                {
                                    // For a current month of 28 to 31 days, this ladder sets day
                                    // to that length; a 29-day lunar month gives 29. Day then
                                    // serves only as the upper bound for a bare day number.
                                    day = 31;
                                }
                                else if (thisMonth_Days > 29)
                                {
                                    day = 30;
                                }
                                else if (thisMonth_Days > 28)
                                {
                                    day = 29;
                                }
                                else if (thisMonth_Days > 27)
                                {
                                    day = 28;
                                }
                                else if (thisMonth_Days > 0)
                                {
                                    day = CurrentDate.Day;
                                }
                                else
                                {
                                    day = 0;
                                }

                                // For example, "15" becomes today's year and month with day 15.
                                if (totalDays > 0 && totalDays <= day)
                                {
                                    year = CurrentDate.Year;
                                    month = CurrentDate.Month;
                                    day = totalDays;
                                }
                                else if (totalDays < 100)
                                {
                                    // "45" gives 2045 and "75" gives 1975. Values from 0 down, and
                                    // values between the month length and 33 (such as "31" in a
                                    // 30-day month), keep the current year. Every case here takes
                                    // today's month and day.
                                    if (totalDays > 32 && totalDays < 50)
                                    {
                                        year = 2000 + totalDays;
                                    }
                                    else if (totalDays >= 50)
                                    {
                                        year = 1900 + totalDays;
                                    }
                                    else
                                    {
                                        year = CurrentDate.Year;
                                    }
                                    month = CurrentDate.Month;
                                    day = CurrentDate.Day;
                                }
                                else if (totalDays > 918 && totalDays < 2050)
                                {
                                    // A bare year from 919 to 2049, such as "1999", keeps today's
                                    // month and day. "918" and "2050" fall through to the branches
                                    // below and end up invalid.
                                    year = totalDays;
                                    month = CurrentDate.Month;
                                    day = CurrentDate.Day;
                                }
                                else if (_DateAray[0].Length == 8)
                                {
                                    // Example: "20240315" splits into year 2024, month 3 and day
                                    // 15. The day is checked against the length of the month that
                                    // was parsed.
                                    year = (int)totalDays / 10000;
                                    month = (int)totalDays / 100 % 100;
                                    day = (int)totalDays % 100;
                                    // The year must be within 918 to 2050, so "30001231" fails.
                                    if (year < 918 || year > 2050 || month < 1 || month > 12 || day < 1 || day > GetDaysInTypedMonth(calendar, year, month))
                                    {
                                        IsValidDate = false;
                                    }
                                }
                                else
                                {
                                    // Numbers of other lengths, such as "123456", are invalid.
                                    IsValidDate = false;
                                }
                            }
                            else
                            {
                                IsValidDate = false;
                            }
                        }
                    }
                    else
                    {
                        // Exactly two parts, such as "2024.3", always end up here.
                        IsValidDate = false;
                    }
                }
                catch
                {
                    // This also covers int.Parse overflow, such as "99999999999.1.1", and any
                    // exception from the month-length lookup.
                    IsValidDate = false;
                }

                if (!IsValidDate)
                {
                    // On an invalid entry the user is told, the calendar selection goes back to
                    // its last stored date or to today, and the text box is not assigned directly.
                    WidgetEventAgent.MessageBoxPopup(this, CalleVex.Common.Resources.Res.SCH_InvalidityMessage, CalleVex.Common.Resources.Res.CDB_NOTICE_TITLE, MessageBoxOption.OK);
                    if (_Calendar.IsLuniSolar)
                    {
                        if (!string.IsNullOrEmpty(_Calendar.LuniDate))
                        {
                            // The stored date is split as year, month, day and re-padded through
                            // DateTime, so "2024.3.5" becomes "2024.03.05".
                            _DateAray = _Calendar.LuniDate.Split('.');
                            year = int.Parse(_DateAray[0]);
                            day = int.Parse(_DateAray[2]);
                            month = int.Parse(_DateAray[1]);

                            DateTime selectedDateTime = new DateTime(year, month, day);
                            _Calendar.SelectedDateString = selectedDateTime.ToString("yyyy.MM.dd");
                        }
                        else
                        {
                            int curDateY = DateTime.Now.Year;
                            int curDateD = DateTime.Now.Day;
                            int curDateM = DateTime.Now.Month;

                            DateTime selectedDateTime = new DateTime(curDateY, curDateM, curDateD);
                            _Calendar.SelectedDateString = selectedDateTime.ToString("yyyy.MM.dd");
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(_Calendar.SunnyDate))
                        {
                            _DateAray = _Calendar.SunnyDate.Split('.');

                            year = int.Parse(_DateAray[0]);
                            day = int.Parse(_DateAray[2]);
                            month = int.Parse(_DateAray[1]);

                            DateTime selectedDateTime = new DateTime(year, month, day);
                            _Calendar.SelectedDateString = selectedDateTime.ToString("yyyy.MM.dd");
                        }
                        else
                        {
                            int curDateY = DateTime.Now.Year;
                            int curDateD = DateTime.Now.Day;
                            int curDateM = DateTime.Now.Month;

                            DateTime selectedDateTime = new DateTime(curDateY, curDateM, curDateD);
                            _Calendar.SelectedDateString = selectedDateTime.ToString("yyyy.MM.dd");
                        }
                    }

                    // Focus moves back to the picker so the entry can be corrected.
                    Focus();
                    return;
                }

                if (_Calendar.IsLuniSolar)
                {
                    // A valid date is zero-padded, so year 2024, month 3, day 5 gives
                    // "2024.03.05".
                    _Calendar.InitialSunnyDate = string.Format("{0:0000}.{1:00}.{2:00}", year, month, day);

                    if (_EditableTextBox != null && _EditableTextBox.Text == "")
                    {
                        return;
                    }

                    // Here the typed text is replaced with the normalized value, so "24.3.5" is
                    // shown as "2024.03.05".
                    _EditableTextBox.Text = _Calendar.InitialSunnyDate;
                }
                else
                {
                    _Calendar.InitialSunnyDate = string.Format("{0:0000}.{1:00}.{2:00}", year, month, day);

                    if (_EditableTextBox != null && _EditableTextBox.Text == "")
                    {
                        return;
                    }

                    _EditableTextBox.Text = _Calendar.InitialSunnyDate;
                }
            }
        }

        // A typed lunar month is a display month: after the year's leap month it is the
        // calendar's next raw month, as in Calendar.
        private int GetDaysInTypedMonth(System.Globalization.Calendar calendar, int year, int month)
        {
            // Solar months use the Gregorian length from DateTime.DaysInMonth for the typed year,
            // so 2024 month 2 gives 29. The calendar argument is only passed on for lunar months.
            if (!_Calendar.IsLuniSolar)
                return DateTime.DaysInMonth(year, month);
            return Calendar.GetDaysInLunarMonth(calendar, year, month);
        }

        // EditableTextBox lost focus일때
        void _EditableTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // This skips the run when Enter already triggered validation in this same call chain.
            if (!_IsEnter)
            {
                SetDateTime();
            }
        }

        public void AddFocusHandler()
        {
            // OnApplyTemplate already subscribes once, and every call here adds another
            // subscription, so SetDateTime runs once per subscription on focus loss. Pair this
            // with RemoveFocusHandler.
            _EditableTextBox.LostFocus += _EditableTextBox_LostFocus;
        }

        public void RemoveFocusHandler()
        {
            // This stops validation on focus loss; Enter still validates.
            _EditableTextBox.LostFocus -= _EditableTextBox_LostFocus;
        }
    }
}
