/*
 * Turns free-form date text typed into the ComboBox's editable box into a checked date and writes
 * it back in yyyy-MM-dd form, using the template's calendar part to hold the selected and fallback
 * dates. OnApplyTemplate finds the PART_EditableTextBox and calendar parts and hooks the text box.
 * Pressing Enter, losing focus and, when IsVisbilityCheck is set, the box turning visible all lead
 * to SetDateTime. SetDateTime clamps the year to MinimumYear and an upper bound and tries
 * DateTime.Parse, falling back to its own reading of dot-separated or bare numbers; on failure it
 * restores an earlier date and shows a localized notice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;

namespace Kies.UI.Controls
{
    public class DatePicker : ComboBox
    {
        #region private const fields
        /// <summary>
        /// Default for MaximumYear; the lunisolar branch of SetDateTime caps years at 2098 whatever
        /// this value is.
        /// </summary>
        private const int LUNAR_YEAR_MAX = 2099;
        private const int SOLAR_YAER_MAX = 2099;
        #endregion private const fields

        public static readonly DependencyProperty ConnectedDatePickerProperty = DependencyProperty.Register(
            "ConnectedDatePicker", typeof(DatePicker), typeof(DatePicker), new PropertyMetadata()
        );
        public DatePicker ConnectedDatePicker
        {
            get { return (DatePicker)GetValue(ConnectedDatePickerProperty); }
            set { SetValue(ConnectedDatePickerProperty, value); }
        }

        public static readonly DependencyProperty IsStartPointProperty = DependencyProperty.Register(
            "IsStartPoint", typeof(bool), typeof(DatePicker), new PropertyMetadata()
        );
        public bool IsStartPoint
        {
            get { return (bool)GetValue(IsStartPointProperty); }
            set { SetValue(IsStartPointProperty, value); }
        }


        public static readonly DependencyProperty IsEndPointProperty = DependencyProperty.Register(
            "IsEndPoint", typeof(bool), typeof(DatePicker), new PropertyMetadata()
        );
        public bool IsEndPoint
        {
            get { return (bool)GetValue(IsEndPointProperty); }
            set { SetValue(IsEndPointProperty, value); }
        }

        /// <summary>
        /// Cleared together with IsLeapDay when the picker loses focus and the calendar part
        /// reports that LuniDate has no leap day.
        /// </summary>
        public static readonly DependencyProperty IsCurrentDayHaveLeapDayProperty = DependencyProperty.Register(
            "IsCurrentDayHaveLeapDay", typeof(bool), typeof(DatePicker), new PropertyMetadata(false)
        );
        public bool IsCurrentDayHaveLeapDay
        {
            get { return (bool)GetValue(IsCurrentDayHaveLeapDayProperty); }
            set { SetValue(IsCurrentDayHaveLeapDayProperty, value); }
        }

        public static DependencyProperty ResetCalendarNowProperty = DependencyProperty.Register(
            "ResetCalendarNow", typeof(bool), typeof(DatePicker), new PropertyMetadata(false)
        );
        public bool ResetCalendarNow
        {
            get { return (bool)GetValue(ResetCalendarNowProperty); }
            set { SetValue(ResetCalendarNowProperty, value); }
        }

        /// <summary>
        /// Upper bound for solar input: SetDateTime replaces a later year with this one. It is not
        /// consulted while IsLuniSolar is true, where 2098 is the cap.
        /// </summary>
        public static readonly DependencyProperty MaximumYearProperty = DependencyProperty.Register(
            "MaximumYear", typeof(int), typeof(DatePicker), new UIPropertyMetadata(LUNAR_YEAR_MAX)
        );
        /// <summary>
        /// 달력 최대 년도 설정 프로퍼티.
        /// </summary>
        public int MaximumYear
        {
            get { return (int)GetValue(MaximumYearProperty); }
            set { SetValue(MaximumYearProperty, value); }
        }

        /// <summary>
        /// Lower bound for typed years in SetDateTime; earlier years are raised to it. Setting it
        /// to 0 turns the lower check off.
        /// </summary>
        public static DependencyProperty MinimumYearProperty = DependencyProperty.Register(
            "MinimumYear", typeof(int), typeof(DatePicker), new PropertyMetadata(1900)
        );
        public int MinimumYear
        {
            get { return (int)GetValue(MinimumYearProperty); }
            set { SetValue(MinimumYearProperty, value); }
        }

        public static readonly DependencyProperty IsSetNowTimeProperty = DependencyProperty.Register(
            "IsSetNowTime", typeof(bool), typeof(DatePicker), new PropertyMetadata(true)
        );
        public bool IsSetNowTime
        {
            get { return (bool)GetValue(IsSetNowTimeProperty); }
            set { SetValue(IsSetNowTimeProperty, value); }
        }


        /// <summary>
        /// Selects the upper year limit in SetDateTime, 2098 when true and MaximumYear otherwise.
        /// Whether the text is read with the Korean lunisolar or the Korean solar calendar follows
        /// the calendar part's own IsLuniSolar instead.
        /// </summary>
        public static readonly DependencyProperty IsLuniSolarProperty = DependencyProperty.Register(
            "IsLuniSolar", typeof(bool), typeof(DatePicker), new PropertyMetadata(false)
        );
        public bool IsLuniSolar
        {
            get { return (bool)GetValue(IsLuniSolarProperty); }
            set { SetValue(IsLuniSolarProperty, value); }
        }

        /// <summary>
        /// When true, each time the text box turns visible its current text is parsed again by
        /// SetDateTime.
        /// </summary>
        public static readonly DependencyProperty IsVisbilityCheckProperty = DependencyProperty.Register(
            "IsVisbilityCheck", typeof(bool), typeof(DatePicker), new PropertyMetadata(false)
        );
        public bool IsVisbilityCheck
        {
            get { return (bool)GetValue(IsVisbilityCheckProperty); }
            set { SetValue(IsVisbilityCheckProperty, value); }
        }

        /// <summary>
        /// Reset to false on focus loss if the calendar part finds no leap day for LuniDate.
        /// </summary>
        public static readonly DependencyProperty IsLeapDayProperty = DependencyProperty.Register(
            "IsLeapDay", typeof(bool), typeof(DatePicker), new PropertyMetadata(false)
        );
        public bool IsLeapDay
        {
            get { return (bool)GetValue(IsLeapDayProperty); }
            set { SetValue(IsLeapDayProperty, value); }
        }

        public static readonly DependencyProperty SunnyDateProperty =
        DependencyProperty.Register("SunnyDate", typeof(string), typeof(DatePicker), new PropertyMetadata());
        public string SunnyDate
        {
            get { return (string)GetValue(SunnyDateProperty); }
            set { SetValue(SunnyDateProperty, value); }
        }

        /// <summary>
        /// Passed to the calendar part's IsLuniDateHasLeapDay on focus loss to decide whether
        /// IsLeapDay stays set; it is separate from the calendar part's LuniDate, which SetDateTime
        /// restores on bad input.
        /// </summary>
        public static readonly DependencyProperty LuniDateProperty =
        DependencyProperty.Register("LuniDate", typeof(string), typeof(DatePicker), new PropertyMetadata());
        public string LuniDate
        {
            get { return (string)GetValue(LuniDateProperty); }
            set { SetValue(LuniDateProperty, value); }
        }

        public static readonly DependencyProperty InitialSunnyDateProperty =
        DependencyProperty.Register("InitialSunnyDate", typeof(string), typeof(DatePicker), new PropertyMetadata());
        public string InitialSunnyDate
        {
            get { return (string)GetValue(InitialSunnyDateProperty); }
            set { SetValue(InitialSunnyDateProperty, value); }
        }


        /// <summary>
        /// Points the default style key at DatePicker, so the theme style for this type, rather
        /// than ComboBox's, supplies the template whose named parts OnApplyTemplate looks up.
        /// </summary>
        static DatePicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DatePicker), new FrameworkPropertyMetadata(typeof(DatePicker)));
        }


        /// <summary>
        /// Template parts found in OnApplyTemplate; if either is absent it stays null and
        /// SetDateTime returns without doing anything.
        /// </summary>
        private TextBox _EditableTextBox = null;
        private Calendar _Calendar = null;
        /// <summary>
        /// True only while an Enter-triggered SetDateTime is running, so a focus loss raised in the
        /// middle of it does not start a second pass.
        /// </summary>
        private bool _IsEnter = false;
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // GetTemplateChild returns null for a missing name and 'as' gives null for a wrong
            // type; the null checks here and in SetDateTime depend on that.
            _EditableTextBox = GetTemplateChild("PART_EditableTextBox") as TextBox;

            if (_EditableTextBox != null)
            {
                _EditableTextBox.IsVisibleChanged += _EditableTextBox_IsVisibleChanged;
                _EditableTextBox.KeyDown += _EditableTextBox_KeyDown;
                _EditableTextBox.LostFocus += _EditableTextBox_LostFocus;
                _EditableTextBox.TextChanged += _EditableTextBox_TextChanged;
            }

            _Calendar = GetTemplateChild("calendar") as Calendar;
        }

        private void _EditableTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs only when IsVisbilityCheck is set, and then only if the box's own Visibility
        /// property is Visible.
        /// </summary>
        private void _EditableTextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!IsVisbilityCheck) return;
            TextBox etb = sender as TextBox;
            if (etb != null)
            {
                if (etb.Visibility == Visibility.Visible)
                {
                    SetDateTime();
                }
            }
        }

        /// <summary>
        /// Enter commits the text. _IsEnter is raised for the length of SetDateTime so the
        /// LostFocus handler skips its own call.
        /// </summary>
        private void _EditableTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                _IsEnter = true;
                SetDateTime();
                _IsEnter = false;
            }
        }
        /// <summary>
        /// EditableTextBox에 Parse시길수 있도록 처리
        /// </summary>
        private void SetDateTime()
        {
            // Needs both template parts; an empty text box is left as it is, with no parsing and
            // no notice.
            if (_Calendar != null)
            {
                if (_EditableTextBox != null && _EditableTextBox.Text == "") return;
                if (_EditableTextBox == null) { return; }
                // setIner stays true while the year lies within the bounds; once false, the year
                // has been replaced by maxYear and the input counts as bad.
                bool setIner = true;
                DateTime nowText;
                nowText = new DateTime();

                // nowText is the parsed text, or today when it cannot be parsed; later it supplies
                // a missing year, month or day and is the date restored on bad input.
                try
                {
                    nowText = DateTime.Parse(_EditableTextBox.Text);
                }
                catch
                {
                    nowText = DateTime.Today;
                }



                bool isTextYear = true;

                // maxYear receives whichever bound was crossed, lower or upper. Example:
                // MinimumYear 1900 and text 1850-03-15 give maxYear 1900 and setIner false.
                int maxYear = 0;

                if (MinimumYear != 0)
                {
                    if (nowText.Year < MinimumYear)
                    {
                        setIner = false;
                        maxYear = MinimumYear;
                    }
                }

                if (IsLuniSolar)
                {
                    if (nowText.Year > 2098)
                    {
                        setIner = false;
                        maxYear = 2098;
                    }
                }
                else
                {
                    if (nowText.Year > MaximumYear)
                    {
                        setIner = false;
                        maxYear = MaximumYear;
                    }
                }

                // Out of range years are replaced by the bound but the input is still marked bad,
                // so the warning and fallback path run below. The month is kept and the day is
                // capped at the length of that month in the bound year.
                if (!setIner)
                {
                    isTextYear = false;
                    // Example: 2104-02-29 with MaximumYear 2099 becomes 2099-02-28, because
                    // February 2099 has 28 days.
                    nowText = new DateTime(maxYear, nowText.Month, Math.Min(nowText.Day, DateTime.DaysInMonth(maxYear, nowText.Month)));
                }

                // Dot-separated pieces of the raw text, used only if DateTime.Parse rejects it
                // below; for 2024.3.15 they are 2024, 3 and 15.
                string[] dances = _EditableTextBox.Text.Split('.');
                int _year = 0;
                int _month = 0;
                int _day = 0;
                System.Globalization.Calendar calendar;

                // The Korean calendar is chosen by the calendar part's IsLuniSolar, not by this
                // picker's property of the same name.
                if (_Calendar.IsLuniSolar)
                    calendar = new System.Globalization.KoreanLunisolarCalendar();
                else
                    calendar = new System.Globalization.KoreanCalendar();


                // leapYear is a year number in the chosen Korean calendar, which for the solar
                // KoreanCalendar is not the Gregorian number, and leapDay is the length of
                // nowText's month there. Lunisolar month numbers give a leap month its own number,
                // so from the leap month on, the length is read from the next number; leap-day
                // mode does the same when the leap month follows directly. If the calendar rejects
                // the date, the input counts as bad.
                int leapYear = 0;
                int leapDay = 0;
                try
                {
                    leapYear = calendar.GetYear(nowText);

                    if ((_Calendar.IsLeapDay && calendar.IsLeapYear(leapYear) && calendar.GetLeapMonth(leapYear) == nowText.Month + 1) || (_Calendar.IsLuniSolar && calendar.IsLeapYear(leapYear) && nowText.Month >= calendar.GetLeapMonth(leapYear)))
                        leapDay = calendar.GetDaysInMonth(leapYear, nowText.Month + 1);
                    else
                        leapDay = calendar.GetDaysInMonth(leapYear, nowText.Month);
                }
                catch
                {
                    isTextYear = false;
                }

                // Second pass over the same text: if DateTime.Parse succeeds, the bounds are
                // checked again on setText; if it throws, the reading of dances below takes over.
                string str = _EditableTextBox.Text;
                DateTime setText;
                setText = new DateTime();

                try
                {
                    setText = DateTime.Parse(str);


                    if (MinimumYear != 0)
                    {
                        if (setText.Year < MinimumYear)
                        {
                            setIner = false;
                            maxYear = MinimumYear;
                        }
                    }

                    if (IsLuniSolar)
                    {
                        if (setText.Year > 2098)
                        {
                            setIner = false;
                            maxYear = 2098;
                        }
                    }
                    else
                    {
                        if (setText.Year > MaximumYear)
                        {
                            setIner = false;
                            maxYear = MaximumYear;
                        }
                    }

                    if (!setIner)
                    {
                        isTextYear = false;
                        // The clamped date takes its month and day from nowText, which was already
                        // fitted into the bound year above.
                        setText = new DateTime(maxYear, nowText.Month, nowText.Day);
                    }



                    // A five-character text, such as a month and day with no year, keeps its month
                    // and day but takes its year from nowText.
                    if (str.Length == 5)
                    {
                        setText = new DateTime(nowText.Year, setText.Month, setText.Day);
                    }

                }
                catch
                {
                    try
                    {
                        // Year.month.day: int.Parse throws on any non-numeric piece, which the
                        // outer catch turns into bad input; pieces past the third are ignored.
                        if (dances.Length >= 3)
                        {
                            if (dances[0].ToString() != "" && dances[1].ToString() != "" && dances[2].ToString() != "")
                            {
                                _year = int.Parse(dances[0]);
                                _day = int.Parse(dances[2]);
                                _month = int.Parse(dances[1]);

                                // Two-digit years 11 to 99 are windowed against nowText's
                                // two-digit year: those no more than 20 above it go to the 2000s,
                                // the rest to the 1900s. With nowText in 2024, 30 gives 2030 (30 -
                                // 24 = 6) and 75 gives 1975 (75 - 24 = 51). Other years outside
                                // 1900 to 2099, including 0 to 10, count as bad.
                                if (10 < _year && _year < 100)
                                {
                                    int nowYear = nowText.Year - 2000;
                                    if ((_year - nowYear) <= 20)
                                    {
                                        _year = 2000 + _year;

                                        if (_year > 2099)
                                            _year = 2099;
                                    }
                                    else
                                    {
                                        _year = 1900 + _year;
                                    }
                                }
                                else if (_year < 1900 || _year > 2099)
                                {
                                    isTextYear = false;
                                }
                                else if (_year < 1900)
                                {
                                    _year = nowText.Year;
                                }

                                // The month must be 1 to 12. Its length is looked up with
                                // leapYear, the calendar year computed from nowText above, and a
                                // larger day is cut down to it, so 31 in a 30-day month becomes
                                // 30.
                                if (_month < 1 || _month > 12)
                                {
                                    isTextYear = false;
                                }
                                else
                                {
                                    leapDay = calendar.GetDaysInMonth(leapYear, _month);
                                    if (_day > leapDay)
                                        _day = leapDay;

                                }

                                // After that cut, what is left to reject here is a day below 1.
                                if (_day < 1 || _day > leapDay)
                                {
                                    isTextYear = false;
                                }

                                // The DateTime constructor throws on an impossible date, which the
                                // outer catch turns into bad input.
                                if (isTextYear)
                                    setText = new DateTime(_year, _month, _day);
                            }
                            else
                            {
                                isTextYear = false;
                            }

                        }
                        else
                        {
                            // Two pieces count as bad; a single non-empty piece is read as one
                            // number below.
                            if (dances.Length == 0)
                            {
                                isTextYear = false;
                            }
                            else if (dances.Length == 1)
                            {
                                if (dances[0].ToString() == "")
                                {
                                    isTextYear = false;
                                }
                                else
                                {
                                    int temp = 0;
                                    if (int.TryParse(dances[0], out temp))
                                    {
                                        // _day becomes the length of nowText's month (28 to 31)
                                        // taken from leapDay, the upper limit for reading the
                                        // number as a day; a leapDay below 28, such as 0 after a
                                        // failed lookup, marks the input bad.
                                        if (leapDay > 30)
                                        {
                                            _day = 31;
                                        }
                                        else if (leapDay > 29)
                                        {
                                            _day = 30;
                                        }
                                        else if (leapDay > 28)
                                        {
                                            _day = 29;
                                        }
                                        else if (leapDay > 27)
                                        {
                                            _day = 28;
                                        }
                                        else if (leapDay >= 0)
                                        {
                                            isTextYear = false;
                                            _day = nowText.Day;

                                        }
                                        else
                                        {
                                            isTextYear = false;
                                            _day = 0;
                                        }


                                        // A number from 1 to that length is a day in nowText's
                                        // year and month: with nowText 2024-03-10, 15 gives
                                        // 2024-03-15.
                                        if (temp > 0 && temp <= _day)
                                        {
                                            _year = nowText.Year;
                                            _month = nowText.Month;
                                            _day = temp;
                                        }
                                        else if (temp < 100)
                                        {
                                            if (32 < temp && temp < 50)
                                            {
                                                _year = 2000 + temp;
                                            }
                                            else if (temp >= 50)
                                            {
                                                _year = 1900 + temp;
                                            }
                                            else if (temp == 0)
                                            {
                                                isTextYear = false;
                                                _year = nowText.Year;
                                            }
                                            _month = nowText.Month;
                                            _day = nowText.Day;
                                        }
                                        else if ((IsLuniSolar && 1900 < temp && temp <= 2099) || (!IsLuniSolar && 1900 < temp && temp <= MaximumYear))
                                        {
                                            if (temp < 1900)
                                            {
                                                _year = nowText.Year;
                                                isTextYear = false;
                                            }
                                            else
                                            {
                                                _year = temp;
                                                _month = nowText.Month;
                                                _day = nowText.Day;
                                            }
                                        }
                                        else if (dances[0].Length == 8)
                                        {
                                            _year = temp / 10000;
                                            if (_year < 1900)
                                            {
                                                isTextYear = false;
                                            }
                                            else
                                            {
                                                _month = (temp / 100) % (_year * 100);
                                                _day = temp % (_year * 10000 + _month * 100);
                                            }
                                        }
                                        else
                                        {
                                            isTextYear = false;
                                        }

                                        if (isTextYear)
                                        {
                                            setText = new DateTime(_year, _month, _day);
                                        }
                                    }
                                    else
                                    {
                                        isTextYear = false;
                                    }
                                }
                            }
                            else
                            {
                                isTextYear = false;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        isTextYear = false;
                    }
                }

                // Recomputes the month length for the final setText with the same leap-month shift
                // as above; a date outside the calendar's range marks the input bad.
                try
                {
                    leapYear = calendar.GetYear(setText);
                    if ((_Calendar.IsLeapDay && calendar.IsLeapYear(leapYear) && calendar.GetLeapMonth(leapYear) == setText.Month + 1) || (_Calendar.IsLuniSolar && calendar.IsLeapYear(leapYear) && setText.Month >= calendar.GetLeapMonth(leapYear)))
                        leapDay = calendar.GetDaysInMonth(leapYear, setText.Month + 1);
                    else
                        leapDay = calendar.GetDaysInMonth(leapYear, setText.Month);
                }
                catch (ArgumentOutOfRangeException)
                {
                    isTextYear = false;
                }

                // A day past the month length in the chosen calendar is cut to that length, and
                // the result is pushed to the calendar part at once.
                if (leapDay > 0 && setText.Day > leapDay)
                {
                    setText = new DateTime(setText.Year, setText.Month, leapDay);
                    _Calendar.SelectedDateString = setText.ToString("yyyy-MM-dd");
                }


                // Bad input: the calendar part is reset to an earlier date and a notice is shown.
                // Lunisolar mode restores the part's LuniDate if it is set; solar mode restores
                // its SunnyDate only when the year was in range. Otherwise nowText is used, which
                // is today for unparseable text or the clamped date, so 2150-05-10 with
                // MaximumYear 2099 selects 2099-05-10.
                if (!isTextYear)
                {
                    DateTime beTextYear;
                    if (_Calendar.IsLuniSolar)
                    {

                        if (!String.IsNullOrEmpty(_Calendar.LuniDate))
                        {
                            _Calendar.SelectedDateString = _Calendar.LuniDate;
                        }
                        else
                        {
                            _year = nowText.Year;
                            _day = nowText.Day;
                            _month = nowText.Month;
                            beTextYear = new DateTime(_year, _month, _day);
                            _Calendar.SelectedDateString = beTextYear.ToString("yyyy-MM-dd");
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(_Calendar.SunnyDate))
                        {
                            if (setIner)
                                _Calendar.SelectedDateString = _Calendar.SunnyDate;
                            else
                            {
                                _year = nowText.Year;
                                _day = nowText.Day;
                                _month = nowText.Month;
                                beTextYear = new DateTime(_year, _month, _day);
                                _Calendar.SelectedDateString = beTextYear.ToString("yyyy-MM-dd");
                            }
                        }
                        else
                        {
                            _year = nowText.Year;
                            _day = nowText.Day;
                            _month = nowText.Month;
                            beTextYear = new DateTime(_year, _month, _day);
                            _Calendar.SelectedDateString = beTextYear.ToString("yyyy-MM-dd");
                        }
                    }

                    // The notice comes after the calendar part has been reset, and the text box
                    // text is not rewritten on this path.
                    KiesMessageBox.Show(Res.MSG_EnterCorrectDateFormat, Res.MNU_Notice);

                }
                else if (_Calendar.IsLuniSolar)
                {
                    // Valid input: the date is stored on the calendar part as InitialSunnyDate and
                    // written back into the text box in yyyy-MM-dd form; both modes do the same
                    // here.
                    _Calendar.InitialSunnyDate = setText.ToString("yyyy-MM-dd");
                    if (_EditableTextBox != null && _EditableTextBox.Text == "") return;
                    _EditableTextBox.Text = _Calendar.InitialSunnyDate;
                }
                else
                {
                    _Calendar.InitialSunnyDate = setText.ToString("yyyy-MM-dd");
                    if (_EditableTextBox != null && _EditableTextBox.Text == "") return;
                    _EditableTextBox.Text = _Calendar.InitialSunnyDate;
                }
            }
        }

        /// <summary>
        /// Skipped while Enter handling is running. After parsing, a set IsLeapDay is cleared,
        /// along with IsCurrentDayHaveLeapDay, when the calendar part finds no leap day for this
        /// picker's LuniDate.
        /// </summary>
        private void _EditableTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!_IsEnter)
            {
                SetDateTime();
                if (IsLeapDay)
                {
                    if (!_Calendar.IsLuniDateHasLeapDay(LuniDate))
                    {
                        IsLeapDay = false;
                        IsCurrentDayHaveLeapDay = false;
                    }
                }
            }
        }
    }
}
