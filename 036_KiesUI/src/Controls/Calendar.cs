/*
 * A WPF month calendar that shows either Gregorian months or Korean lunisolar months, with their
 * leap months, in a 7×6 grid of DayButton cells taken from its template. Private display fields
 * choose the month shown, and the four repeat buttons change them; the selected and today fields
 * decide how cells are highlighted. Each change ends in SetHeader then SetDayButtons, which hands
 * a shared cell index through SetPrevDay, SetDisplayDay and SetNextDay, with SetVisual styling
 * each day. Dates mostly arrive through InitialSunnyDate, whose branch in OnPropertyChanged checks
 * the range against a partner DatePicker, updates all fields and publishes LuniDate, SunnyDate and
 * SelectedDateString. Clicking a day feeds the choice back through InitialSunnyDate and closes the
 * drop-down. Nothing is drawn until OnApplyTemplate has created the cells.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Kies.UI.Dialogs;
using System.Globalization;

namespace Kies.UI.Controls
{
    public class Calendar : Control
    {
        /// <summary>
        /// COL × ROW gives 42 cells, which always fit a month: at most 7 leading placeholder cells
        /// plus 31 days need 38 cells.
        /// </summary>
        private const int COL = 7;
        private const int ROW = 6;
        /// <summary>
        /// Upper lunar year bound: LunarToSolar clamps years to it, SetVisual only checks leap
        /// years up to it, and DateToLunarAllowedDate clamps to one less, 2049.
        /// </summary>
        private const int LUNAR_YEAR_MAX = 2050;
        /// <summary>
        /// Gregorian navigation stops at December of this year; the fallback in
        /// DateToLunarAllowedDate uses the year before it.
        /// </summary>
        private const int SOLAR_YEAR_MAX = 2101;

        private Grid calendarItems;
        private TextBlock header;
        private RepeatButton prevMonth;
        private RepeatButton nextMonth;
        private RepeatButton prevYear;
        private RepeatButton nextYear;

        /// <summary>
        /// Gregorian date of day 1 of the displayed year and month, rebuilt by every SetDayButtons;
        /// its weekday and month length are read only in Gregorian mode.
        /// </summary>
        private DateTime displayFirstDate;

        #region Show Lunisolar

        #region 테이블 변수
        /// <summary>
        /// The today fields feed the Today status in SetVisual. They are recomputed only when
        /// InitialSunnyDate changes: as lunar numbers in lunar mode, otherwise as the Gregorian
        /// date.
        /// </summary>
        private bool isTodayLeap = false;
        private int todayDateYear = DateTime.Today.Year;   //절대 변경 되지 않는 현재 날자
        private int todayDateMonth = DateTime.Today.Month;   //절대 변경 되지 않는 현재 날자
        private int todayDateDay = DateTime.Today.Day;    //절대 변경 되지 않는 현재 날자

        /// <summary>
        /// In lunar mode displayDateMonth stays 1..12, and this flag marks the shown month as the
        /// leap repeat of that number; moving into a year without a leap month, or any move in
        /// Gregorian mode, clears it.
        /// </summary>
        private bool isDisplayLeap = false;
        private int displayDateYear = DateTime.Today.Year; //Calendar Display Date   현재 화면에 보여지는 날자 시스템 날자 혹은 음력날자
        private int displayDateMonth = DateTime.Today.Month; //Calendar Display Date    //이전 다음 페이지 변수는 프로퍼티에 바인딩 하지 말것
        private int displayDateDay = DateTime.Today.Day; //Calendar Display Date

        private int selectedDateYear = DateTime.Today.Year; //Selected DateTime   캘린더에 선택된 분자 배지용하기 위한 년도
        private int selectedDateMonth = DateTime.Today.Month; //Selected DateTime     실제 캘린더에서 선택된 날자는 displayDate 혹은 selected 에 의해 건들되지 않음
        private int selectedDateDay = DateTime.Today.Day; //Selected DateTime
        #endregion

        /// <summary>
        /// Never assigned, so the ToString calls that pass it use the current culture.
        /// </summary>
        CultureInfo _cultureInfo = null;

        //절대 음력달력과 양력달력을 혼용하여서 해동하지 말것

        public bool IsLuniSolar
        {
            get { return (bool)GetValue(IsLuniSolarProperty); }
            set { SetValue(IsLuniSolarProperty, value); }
        }
        /// <summary>
        /// Switches between Gregorian and lunar display. A change only redraws, so the stored
        /// display and selected numbers are read in the new mode rather than converted.
        /// </summary>
        public static readonly DependencyProperty IsLuniSolarProperty =
            DependencyProperty.Register("IsLuniSolar", typeof(bool), typeof(Calendar), new PropertyMetadata(false));


        public bool IsLeapDay
        {
            get { return (bool)GetValue(IsLeapDayProperty); }
            set { SetValue(IsLeapDayProperty, value); }
        }
        /// <summary>
        /// Records whether the last clicked day was in a leap month. DayButton_Click writes it, and
        /// opening the drop-down copies it into isDisplayLeap; its own changes are ignored in
        /// OnPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty IsLeapDayProperty =
            DependencyProperty.Register("IsLeapDay", typeof(bool), typeof(Calendar), new PropertyMetadata(false));
        #endregion

        #region ConnectedDatePicker
        public DatePicker ConnectedDatePicker
        {
            get { return (DatePicker)GetValue(ConnectedDatePickerProperty); }
            set { SetValue(ConnectedDatePickerProperty, value); }
        }
        /// <summary>
        /// The other end of a date range. Its Text is compared with each new InitialSunnyDate so
        /// that a start date cannot pass the end date, and an end date cannot fall before the
        /// start.
        /// </summary>
        public static readonly DependencyProperty ConnectedDatePickerProperty =
            DependencyProperty.Register("ConnectedDatePicker", typeof(DatePicker), typeof(Calendar), new PropertyMetadata());


        public bool IsStartPoint
        {
            get { return (bool)GetValue(IsStartPointProperty); }
            set { SetValue(IsStartPointProperty, value); }
        }
        /// <summary>
        /// True makes this calendar the start of the range; false, the default, makes it the end.
        /// </summary>
        public static readonly DependencyProperty IsStartPointProperty =
            DependencyProperty.Register("IsStartPoint", typeof(bool), typeof(Calendar), new PropertyMetadata());

        public bool IsEndPoint
        {
            get { return (bool)GetValue(IsEndPointProperty); }
            set { SetValue(IsEndPointProperty, value); }
        }
        public static readonly DependencyProperty IsEndPointProperty =
            DependencyProperty.Register("IsEndPoint", typeof(bool), typeof(Calendar), new PropertyMetadata());

        /// <summary>
        /// One-shot flag that is read on the next DataContext change. When it is true, that change
        /// clears the date strings and lunar mode, then sets the flag back to false.
        /// </summary>
        public static DependencyProperty ResetCalendarNowProperty =
DependencyProperty.Register("ResetCalendarNow", typeof(bool), typeof(Calendar), new PropertyMetadata(false));

        public bool ResetCalendarNow
        {
            get { return (bool)(GetValue(ResetCalendarNowProperty)); }
            set { SetValue(ResetCalendarNowProperty, value); }
        }


        /// <summary>
        /// Set from IsLuniDateHasLeapDay whenever LuniDate is recomputed, and cleared on reset.
        /// </summary>
        public static readonly DependencyProperty IsCurrentDayHaveLeapDayProperty =
    DependencyProperty.Register("IsCurrentDayHaveLeapDay", typeof(bool), typeof(Calendar), new PropertyMetadata(false));

        public bool IsCurrentDayHaveLeapDay
        {
            get { return (bool)(GetValue(IsCurrentDayHaveLeapDayProperty)); }
            set { SetValue(IsCurrentDayHaveLeapDayProperty, value); }
        }
        #endregion

        #region SelectedDateString
        /// <summary>
        /// Text of the chosen date as yyyy-MM-dd: LuniDate in lunar mode, SunnyDate otherwise.
        /// Opening the drop-down parses it to choose the month to show.
        /// </summary>
        public static readonly DependencyProperty SelectedDateStringProperty =
            DependencyProperty.Register("SelectedDateString", typeof(string), typeof(Calendar), new PropertyMetadata());

        public string SelectedDateString
        {
            get { return (string)GetValue(SelectedDateStringProperty); }
            set { SetValue(SelectedDateStringProperty, value); }
        }
        #endregion

        #region IsDropDownOpen
        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(Calendar), new PropertyMetadata(false, OnIsDropDownOpenChanged));

        /// <summary>
        /// Turns every IsDropDownOpen change into the bubbling ChangedIsDropDownOpen event with the
        /// old and new values; the constructor subscribes its own handler to that event.
        /// </summary>
        private static void OnIsDropDownOpenChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            Calendar ctrl = sender as Calendar;

            if (ctrl != null)
            {
                RoutedPropertyChangedEventArgs<bool> args = new RoutedPropertyChangedEventArgs<bool>((bool)e.OldValue, (bool)e.NewValue, ChangedIsDropDownOpenEvent);
                ctrl.RaiseEvent(args);
            }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        #endregion

        #region SunnyDate
        /// <summary>
        /// The date string last accepted through InitialSunnyDate after the range check. When both
        /// it and LuniDate are empty, no date has been chosen yet.
        /// </summary>
        public static readonly DependencyProperty SunnyDateProperty =
            DependencyProperty.Register("SunnyDate", typeof(string), typeof(Calendar), new PropertyMetadata());

        public string SunnyDate
        {
            get { return (string)GetValue(SunnyDateProperty); }
            set { SetValue(SunnyDateProperty, value); }
        }
        #endregion

        #region LuniDate
        public static readonly DependencyProperty LuniDateProperty =
            DependencyProperty.Register("LuniDate", typeof(string), typeof(Calendar), new PropertyMetadata());

        public string LuniDate
        {
            get { return (string)GetValue(LuniDateProperty); }
            set { SetValue(LuniDateProperty, value); }
        }
        #endregion

        #region InitialSunnyDate
        /// <summary>
        /// Main input. Each change runs the long branch of OnPropertyChanged, which checks the
        /// range, moves the display and the selection to the date, and redraws.
        /// </summary>
        public static readonly DependencyProperty InitialSunnyDateProperty =
            DependencyProperty.Register("InitialSunnyDate", typeof(string), typeof(Calendar), new PropertyMetadata());

        public string InitialSunnyDate
        {
            get { return (string)GetValue(InitialSunnyDateProperty); }
            set { SetValue(InitialSunnyDateProperty, value); }
        }
        #endregion

        #region ChangedIsDropDownOpen
        public static readonly RoutedEvent ChangedIsDropDownOpenEvent = 
            EventManager.RegisterRoutedEvent("ChangedIsDropDownOpen", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<bool>), typeof(Calendar));
        public event RoutedPropertyChangedEventHandler<bool> ChangedIsDropDownOpen
        {
            add { AddHandler(ChangedIsDropDownOpenEvent, value); }
            remove { RemoveHandler(ChangedIsDropDownOpenEvent, value); }
        }
        #endregion

        /// <summary>
        /// The last cell that took the selected styling in the Gregorian path of SetVisual. It is
        /// read through BeforeSelectedDay, which never returns null.
        /// </summary>
        DayButton _beforeSelectedDay = null;
        static Calendar()
        {
            // Makes the control use the default style keyed to this type, which supplies the
            // template parts looked up in OnApplyTemplate.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Calendar), new FrameworkPropertyMetadata(typeof(Calendar)));
        }

        public Calendar()
        {
            ChangedIsDropDownOpen += new RoutedPropertyChangedEventHandler<bool>(Calendar_ChangedIsDropDownOpen);
        }

        /// <summary>
        /// When the drop-down opens and neither date string is set, moves the display and the
        /// selection to the current date. Otherwise the IsDropDownOpen branch of OnPropertyChanged
        /// re-centres the grid from SelectedDateString.
        /// </summary>
        private void Calendar_ChangedIsDropDownOpen(object sender, RoutedPropertyChangedEventArgs<bool> e)
        {
            if (e.NewValue)
            {
                if (String.IsNullOrEmpty(SunnyDate) && String.IsNullOrEmpty(LuniDate))
                {
                    DateTime dt = DateTime.Now;
                    displayDateYear = dt.Year;
                    displayDateMonth = dt.Month;
                    displayDateDay = dt.Day;

                    selectedDateYear = displayDateYear;         //날자 디스플레이에서 하나씩 회전시켰을때 전체은 날자는 변경 되어도 선택된 날자는 변경되지 않는다. 
                    selectedDateMonth = displayDateMonth;
                    selectedDateDay = displayDateDay;

                    // calendarItems stays null until OnApplyTemplate has run, and SetDayButtons
                    // indexes its children, so drawing is skipped before then. The same guard
                    // recurs after each field update below.
                    if (calendarItems != null)
                    {
                        SetHeader();
                        SetDayButtons();
                    }
                }
            }
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            
            // The base call runs the metadata callbacks. For IsDropDownOpen, the routed event and
            // its handler therefore run before the branch below.
            base.OnPropertyChanged(e);
            if (e.Property == InitialSunnyDateProperty && e.NewValue is string)
            {
                // An unparsable string falls back to the current moment instead of failing.
                DateTime dt;
                try
                {
                    dt = DateTime.Parse((string)e.NewValue);
                }
                catch (Exception)
                {
                    dt = DateTime.Now;
                }

                String targetDate = (string)e.NewValue;

                // Range check against the partner picker; a side that cannot be parsed compares as
                // the current moment. Example: a start of 2024-05-10 against an end text of
                // 2024-05-01 gives diff 1, so this calendar snaps to 2024-05-01 and shows a
                // notice.
                if (ConnectedDatePicker != null)
                {
                    String startDate = "";
                    String endDate = "";
                    if (IsStartPoint)
                    {
                        //시작 달력

                        startDate = (string) e.NewValue;
                        endDate = ConnectedDatePicker.Text;
                        if (!string.IsNullOrEmpty(endDate))
                        {
                            DateTime temp1;
                            DateTime temp2;
                            try
                            {
                                temp1 = DateTime.Parse(startDate);
                            }
                            catch
                            {
                                temp1 = DateTime.Now;
                            }
                            try
                            {
                                temp2 = DateTime.Parse(endDate);
                            }
                            catch
                            {
                                temp2 = DateTime.Now;
                            }
                            int diff = temp1.CompareTo(temp2);
                            if (diff == 1)
                            {
                                dt = DateTime.Parse(endDate);
                                targetDate = endDate;
                                // Writing the property again re-enters OnPropertyChanged with the
                                // corrected value and runs this whole branch for it; the outer
                                // call then finishes with the same date.
                                InitialSunnyDate = endDate;
                                KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_InvalidDateTime, Kies.Locale.Resources.Res.MNU_Notice);
                                //시작 달력이 끝달력보다 이후지만 됨
                            }

                        }
                    }
                    else
                    {
                        //끝달력
                        startDate = ConnectedDatePicker.Text;
                        // The end calendar checks only when the start picker already has text, so
                        // any end date is accepted while the start is empty.
                        if (!string.IsNullOrEmpty(startDate))
                        {
                            endDate = (string) e.NewValue;
                            DateTime temp1;
                            DateTime temp2;
                            try
                            {
                                temp1 = DateTime.Parse(startDate);
                            }
                            catch
                            {
                                temp1 = DateTime.Now;
                            }
                            try
                            {
                                temp2 = DateTime.Parse(endDate);
                            }
                            catch
                            {
                                temp2 = DateTime.Now;
                            }
                            int diff = temp2.CompareTo(temp1);
                            if (diff == -1)
                            {
                                dt = DateTime.Parse(startDate);
                                targetDate = startDate;
                                InitialSunnyDate = startDate;
                                KiesMessageBox.Show(Kies.Locale.Resources.Res.MSG_InvalidDateTime, Kies.Locale.Resources.Res.MNU_Notice);
                                //시작 달력이 끝달력보다 이후지만 됨
                            }

                        }
                    }

                }


                // The display and the selection both move to the date, so the grid opens on its
                // month with that day marked.
                displayDateYear = dt.Year;
                displayDateMonth = dt.Month;
                displayDateDay = dt.Day;

                selectedDateYear = displayDateYear;         //날자 디스플레이에서 하나씩 회전시켰을때 전체은 날자는 변경 되어도 선택된 날자는 변경되지 않는다. 
                selectedDateMonth = displayDateMonth;
                selectedDateDay = displayDateDay;

                // Today is stored in the numbering the grid uses: lunar year, month and leap flag
                // through SolarToLunar in lunar mode, otherwise the plain Gregorian date.
                // SetVisual can then compare cell numbers directly.
                if (IsLuniSolar)
                {
                    bool _isTodayLeap = false;
                    int _todayDateYear = 0;
                    int _todayDateMonth = 0;
                    int _todayDateDay = 0;

                    SolarToLunar(DateTime.Today, ref _isTodayLeap, ref _todayDateYear, ref _todayDateMonth, ref _todayDateDay);

                    isTodayLeap = _isTodayLeap;
                    todayDateYear = _todayDateYear;
                    todayDateMonth = _todayDateMonth;
                    todayDateDay = _todayDateDay;
                }
                else
                {
                    isTodayLeap = false;
                    todayDateYear = DateTime.Today.Year;
                    todayDateMonth = DateTime.Today.Month;
                    todayDateDay = DateTime.Today.Day;
                }

                // LuniDate is the target string after DateToLunarAllowedDate has clamped the year
                // and, in lunar mode, the day to the lunar month's length. SunnyDate keeps the
                // target unchanged.
                LuniDate = DateToLunarAllowedDate(targetDate);
                IsCurrentDayHaveLeapDay = IsLuniDateHasLeapDay(LuniDate);
                SunnyDate = targetDate;


                // SelectedDateString mirrors the string that matches the active mode.
                if (IsLuniSolar)
                    SelectedDateString = LuniDate;
                else
                    SelectedDateString = SunnyDate;

                if (calendarItems != null)
                {
                    SetHeader();
                    SetDayButtons();
                }

            }
            else if (e.Property == IsLuniSolarProperty && e.NewValue is bool)
            {
                if (calendarItems != null)
                {
                    SetHeader();
                    SetDayButtons();
                }
            }
            else if(e.Property == IsDropDownOpenProperty && e.NewValue is bool)
            {
                // Only an opening with a stored selection re-centres the grid. The leap flag comes
                // from IsLeapDay, because the yyyy-MM-dd string cannot carry it.
                if(((bool)e.NewValue) && string.IsNullOrEmpty(SelectedDateString) == false)
                {
                    DateTime dt;
                    try
                    {
                        dt = DateTime.Parse(SelectedDateString);
                    }
                    catch (Exception)
                    {
                        dt = DateTime.Now;
                    }
                    displayDateYear = dt.Year;
                    displayDateMonth = dt.Month;
                    displayDateDay = dt.Day;
                    isDisplayLeap = IsLeapDay;
                    selectedDateYear = displayDateYear;         //날자 디스플레이에서 하나씩 회전시켰을때 전체은 날자는 변경 되어도 선택된 날자는 변경되지 않는다. 
                    selectedDateMonth = displayDateMonth;
                    selectedDateDay = displayDateDay;

                    if (calendarItems != null)
                    {
                        SetHeader();
                        SetDayButtons();
                    }

                }       
            }
            else if (e.Property == IsLeapDayProperty && e.NewValue is bool)
            {
                // Changing IsLeapDay triggers no redraw.
                return;
            }
            else
            {
                // A DataContext change is where a bound SelectedDateString is pushed back into
                // LuniDate or SunnyDate, or where everything is cleared when ResetCalendarNow asks
                // for it.
                if (!String.IsNullOrEmpty(e.Property.Name) && e.Property.Name == "DataContext")
                {
                    if(ResetCalendarNow == true)
                    {
                        SelectedDateString = String.Empty;
                        LuniDate = String.Empty;
                        SunnyDate = String.Empty;
                        // If lunar mode was on, clearing it re-enters OnPropertyChanged and
                        // redraws through the IsLuniSolar branch. ResetCalendarNow is cleared
                        // last, so the reset happens only once.
                        IsLuniSolar = false;
                        IsCurrentDayHaveLeapDay = false;
                        ResetCalendarNow = false;
                    }
                    else
                    {
                        if (IsLuniSolar)
                        {

                            LuniDate = SelectedDateString;
                            if(IsLuniDateHasLeapDay(LuniDate))
                            {
                                IsCurrentDayHaveLeapDay = true;
                            }
                            else
                            {
                                IsCurrentDayHaveLeapDay = false;
                            }
                            
                        }
                        else
                        {
                            SunnyDate = SelectedDateString;
                        }

                    }
                }
            }
            
            
        }

        /// <summary>
        /// Each template part is optional and is skipped when missing. The order at the end
        /// matters: AddDayButtons must create the 42 cells before SetDayButtons fills them.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            prevMonth = this.GetTemplateChild("ui_btnPrev") as RepeatButton;
            if (prevMonth != null)    prevMonth.Click +=new RoutedEventHandler(PrevMonth_Click);

            nextMonth = this.GetTemplateChild("ui_btnNext") as RepeatButton;
            if (nextMonth != null) nextMonth.Click += new RoutedEventHandler(NextMonth_Click);

            prevYear = this.GetTemplateChild("ui_btnPrevYear") as RepeatButton;
            if (prevYear != null) prevYear.Click += new RoutedEventHandler(PrevYear_Click);

            nextYear = this.GetTemplateChild("ui_btnNextYear") as RepeatButton;
            if (nextYear != null)
            {
                nextYear.Click += new RoutedEventHandler(NextYear_Click);
            }

            // When the calendar is not hosted in a DatePicker's template, SelectedDateString
            // starts as today's date.
            DatePicker dp = this.TemplatedParent as DatePicker;
            if (dp == null) this.SelectedDateString = DateTime.Now.ToString("yyyy-MM-dd", _cultureInfo);



            SetHeader();
            AddDayButtons();
            SetDayButtons();
        }

        /// <summary>
        /// Advances one month; in a lunar leap year, the leap month comes after the month it
        /// repeats. Example with leap index 5: from month 4 the increment gives 5, IsLeapMonth is
        /// true and the flag is clear, so leap 4 is shown. The next click gives 5 again with the
        /// flag set, so plain 5 is shown.
        /// </summary>
        private void NextMonth_Click(object sender, RoutedEventArgs e)
        {

            if (IsLuniSolar)
            {
                // Lunar navigation stops at the twelfth month of 2049.
                if ((displayDateYear >= 2049 && displayDateMonth >= 12)) return;
            }
            else
            {
                if ((displayDateYear >= SOLAR_YEAR_MAX && displayDateMonth >= 12)) return;
            }

            displayDateMonth++;
            if (IsLuniSolar && new KoreanLunisolarCalendar().IsLeapYear(displayDateYear))
            {
                if (new KoreanLunisolarCalendar().IsLeapMonth(displayDateYear, displayDateMonth) && !isDisplayLeap)
                {
                    displayDateMonth--;
                    isDisplayLeap = true;
                }
                else
                {
                    // Month 13 that is not the leap index means the year is over, so the view
                    // wraps to month 1 of the next year.
                    if (displayDateMonth < 13)
                        isDisplayLeap = false;
                    else
                    {
                        displayDateMonth = 1;
                        displayDateYear = displayDateYear + 1;
                        isDisplayLeap = false;
                    }
                }

            }
            else
            {
                if (displayDateMonth >= 13)
                {
                    displayDateMonth = 1;
                    displayDateYear = displayDateYear + 1;
                }
                isDisplayLeap = false;
            }

            SetHeader();
            SetDayButtons();
        }

        /// <summary>
        /// Steps back one month, mirroring NextMonth_Click. Example with leap index 5: from plain 5
        /// the decrement gives 4 and IsLeapMonth(year, 5) is true, so leap 4 is shown. The next
        /// click gives 3 with the flag set, which is undone to plain 4.
        /// </summary>
        private void PrevMonth_Click(object sender, RoutedEventArgs e)
        {
            if (IsLuniSolar)
            {
                // Lower bounds are month 1 of lunar year 920, or of Gregorian year 1900.
                if ((displayDateYear <= 920 && displayDateMonth <= 1)) return;
            }
            else
            {
                if ((displayDateYear <= 1900 && displayDateMonth <= 1)) return;
            }



            displayDateMonth--;
            if (IsLuniSolar && new KoreanLunisolarCalendar().IsLeapYear(displayDateYear))
            {
                if (new KoreanLunisolarCalendar().IsLeapMonth(displayDateYear, displayDateMonth + 1) && !isDisplayLeap)
                    isDisplayLeap = true;
                else
                {
                    if (isDisplayLeap)
                    {
                        displayDateMonth = displayDateMonth + 1;
                        isDisplayLeap = false;
                    }
                    else
                    {
                        // Stepping below month 1 wraps to month 12 of the previous year, with the
                        // leap flag cleared.
                        if (displayDateMonth <= 0)
                        {
                            displayDateMonth = 12;
                            displayDateYear = displayDateYear - 1;
                            isDisplayLeap = false;
                        }
                        else
                            isDisplayLeap = false;
                    }
                }
            }
            else
            {
                if (displayDateMonth <= 0)
                {
                    displayDateMonth = 12;
                    displayDateYear = displayDateYear - 1;
                }
                isDisplayLeap = false;
            }

            SetHeader();
            SetDayButtons();
        }

        /// <summary>
        /// Moves back one year, keeping the month number. If that number equals the new year's leap
        /// index, the view lands on the leap month, which repeats the previous number: with leap
        /// index 5 and month 5 shown, the result is leap 4.
        /// </summary>
        private void PrevYear_Click(object sender, RoutedEventArgs e)
        {
            if (IsLuniSolar)
            {
                if (displayDateYear <= 920) return;
            }
            else
            {
                if ((displayDateYear <= 1 || displayDateYear <= 1900)) return;
            }

            displayDateYear--;

            if (IsLuniSolar && new KoreanLunisolarCalendar().IsLeapYear(displayDateYear))
            {
                if (new KoreanLunisolarCalendar().IsLeapMonth(displayDateYear, displayDateMonth) && !isDisplayLeap)
                {
                    displayDateMonth = displayDateMonth - 1;
                    isDisplayLeap = true;
                }
                else
                    isDisplayLeap = false;
            }
            else
                isDisplayLeap = false;

            SetHeader();
            SetDayButtons();
        }

        /// <summary>
        /// Moves forward one year, with the same leap-month adjustment as PrevYear_Click. A day
        /// past the new month's end is clamped later in SetDisplayDay.
        /// </summary>
        private void NextYear_Click(object sender, RoutedEventArgs e)
        {
            if (IsLuniSolar)
            {
                if (displayDateYear >= 2049) return;
            }
            else
            {
                if (displayDateYear >= 9999 || displayDateYear >= SOLAR_YEAR_MAX) return;
            }

            displayDateYear++;
            if (IsLuniSolar && new KoreanLunisolarCalendar().IsLeapYear(displayDateYear))
            {
                if (new KoreanLunisolarCalendar().IsLeapMonth(displayDateYear, displayDateMonth) && !isDisplayLeap)
                {
                    displayDateMonth = displayDateMonth - 1;
                    isDisplayLeap = true;
                }
                else
                    isDisplayLeap = false;
            }
            else
                isDisplayLeap = false;

            SetHeader();
            SetDayButtons();

        }

        private void SetHeader()
        {
            // The header part is looked up again on each call. Its text is unpadded, for example
            // 2024-3-5, and does not show the leap flag.
            header = this.GetTemplateChild("ui_tbkHeader") as TextBlock;
            if (header != null)
            {
                header.Text = displayDateYear.ToString() + "-" + displayDateMonth.ToString() + "-" + displayDateDay.ToString();
            }
        }

        /// <summary>
        /// Creates the 42 cells once, row by row: cell i goes to column i % 7 and row i / 7, and
        /// its weekday is fixed by column, with Sunday first. SetDayButtons overwrites the
        /// placeholder Content.
        /// </summary>
        private void AddDayButtons()
        {
            calendarItems = this.GetTemplateChild("ui_grdCalendarItems") as Grid;

            for (int i = 0; i < (COL * ROW); i++)
            {
                DayButton dayButton = new DayButton();
                dayButton.Content = i.ToString();

                if (i % 7 == 0)
                {
                    dayButton.DayOfWeek = DayOfWeek.Sunday;
                }
                else if (i % 7 == 1)
                {
                    dayButton.DayOfWeek = DayOfWeek.Monday;
                }
                else if (i % 7 == 2)
                {
                    dayButton.DayOfWeek = DayOfWeek.Tuesday;
                }
                else if (i % 7 == 3)
                {
                    dayButton.DayOfWeek = DayOfWeek.Wednesday;
                }
                else if (i % 7 == 4)
                {
                    dayButton.DayOfWeek = DayOfWeek.Thursday;
                }
                else if (i % 7 == 5)
                {
                    dayButton.DayOfWeek = DayOfWeek.Friday;
                }
                else if (i % 7 == 6)
                {
                    dayButton.DayOfWeek = DayOfWeek.Saturday;
                }
                Grid.SetColumn(dayButton, (i % COL));
                Grid.SetRow(dayButton, (i / COL));
                dayButton.Click += new RoutedEventHandler(DayButton_Click);
                if (calendarItems != null && calendarItems.Children != null)
                {
                    calendarItems.Children.Add(dayButton);
                }
            }

        }

        /// <summary>
        /// Redraws the grid for the displayed month. The local prevDisplay is the running cell
        /// index, passed by reference into the chain of SetPrevDay, SetDisplayDay and SetNextDay,
        /// which fill the cells in order.
        /// </summary>
        private void SetDayButtons()
        {
            displayFirstDate = new DateTime(displayDateYear, displayDateMonth, 1, 0, 0, 0);
            int prevDisplay = 0;
            int firstDayOfWeek = 0;

            // In lunar mode the weekday comes from the Gregorian date of lunar day 1 of the shown
            // month, leap or not.
            if (IsLuniSolar)
                firstDayOfWeek = (int)LunarToSolar(isDisplayLeap, displayDateYear, displayDateMonth, 1).DayOfWeek;
            else
                firstDayOfWeek = (int)displayFirstDate.DayOfWeek;

            int dayInMonth = 0;

            if (IsLuniSolar)
            {
                dayInMonth = GetDayInMonth(isDisplayLeap);
            }
            else
                dayInMonth = new GregorianCalendar().GetDaysInMonth(displayFirstDate.Year, displayFirstDate.Month);



            // Sunday gives 0, which would put day 1 in the very first cell; changing it to 7 fills
            // the first row with previous-month cells. Example: a month starting on Friday (5)
            // leaves cells 0-4 blank, while one starting on Sunday leaves cells 0-6 blank and puts
            // day 1 in cell 7.
            if (firstDayOfWeek == 0)
            {
                firstDayOfWeek = 7;
            }

            int dayButtonIndex = 0;

            // Every cell is blanked first, so the leading and trailing cells show no number.
            for (; dayButtonIndex < COL * ROW; dayButtonIndex++)
            {
                DayButton db = calendarItems.Children[dayButtonIndex] as DayButton;
                if (db != null)
                {
                    db.Content = String.Empty;
                    db.LuniDay = String.Empty;
                }
            }

            SetPrevDay(firstDayOfWeek, dayInMonth, ref prevDisplay);

        }

        /// <summary>
        /// Finds the lunar month's length by walking forward one Gregorian day at a time, starting
        /// from lunar day 2 so the loop cannot stop at once, until the lunar day of the month is 1
        /// again. The day number of the day before is the length, 29 or 30. Any failure returns 0,
        /// which leaves no current-month cells.
        /// </summary>
        private int GetDayInMonth(bool isLeapCalendarDays)
        {
            try
            {
                EastAsianLunisolarCalendar localCal = new KoreanLunisolarCalendar();
                DateTime cur = LunarToSolar(isLeapCalendarDays, displayDateYear, displayDateMonth, 2);
                for (; localCal.GetDayOfMonth(cur) != 1; cur = cur.AddDays(1)) ;
                return localCal.GetDayOfMonth(cur.Subtract(new TimeSpan(1, 0, 0, 0)));
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Here prevDisplay is the number of leading cells, taken from firstDayOfWeek, and
        /// dayButtonIndex is the shared cursor, which each loop advances by one cell.
        /// </summary>
        private void SetPrevDay(int prevDisplay, int dayInMonth, ref int dayButtonIndex)
        {
            for (int i = -prevDisplay; i < 0; i++)
            {
                DayButton dayButton = calendarItems.Children[dayButtonIndex++] as DayButton;
                if (dayButton != null)
                {
                    dayButton.DisplayStatus = DisplayStatus.PrevMonth;
                    dayButton.Background = Brushes.Transparent;
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb((153), (153), (153)));
                    dayButton.FontWeight = FontWeights.Regular;
                }
            }
            SetDisplayDay(prevDisplay, dayInMonth, ref dayButtonIndex);
        }

        /// <summary>
        /// Numbers the days 1..dayInMonth in the cells after the leading ones, and styles each cell
        /// through SetVisual with its zero-based day.
        /// </summary>
        private void SetDisplayDay(int prevDisplay, int dayInMonth, ref int dayButtonIndex)
        {
            for (int i = 0; i < dayInMonth; i++)
            {
                DayButton dayButton = calendarItems.Children[dayButtonIndex++] as DayButton;
                if (dayButton != null)
                {
                    dayButton.Content = (i + 1).ToString();
                    // A display day past this month's length, for example 31 after moving to a
                    // 30-day month, is clamped so the header and the highlight land on the last
                    // day.
                    if (displayDateDay > dayInMonth)
                    {
                        displayDateDay = dayInMonth;//표시된 최대 일수보다 입력된 날짜가 높을 경우 마지막 일자로 셋팅하고 헤더 갱신
                        SetHeader();
                    }
                    dayButton.DisplayStatus = DisplayStatus.DisplayMonth;
                    SetVisual(dayButton, i);
                }
            }
            SetNextDay(dayInMonth, prevDisplay, ref dayButtonIndex);
        }

        /// <summary>
        /// Marks the remaining cells, from dayInMonth + prevDisplay up to 41, as next-month cells.
        /// Example: 5 leading cells plus 31 days leave cells 36-41.
        /// </summary>
        private void SetNextDay(int dayInMonth, int prevDisplay, ref int dayButtonIndex)
        {
            for (int i = dayInMonth + prevDisplay; i < COL * ROW; i++)
            {
                DayButton dayButton = calendarItems.Children[dayButtonIndex++] as DayButton;
                if (dayButton != null)
                {
                    dayButton.DisplayStatus = DisplayStatus.NextMonth;
                    dayButton.Background = Brushes.Transparent;
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb((153), (153), (153)));
                    dayButton.FontWeight = FontWeights.Regular;
                }
            }
        }

        /// <summary>
        /// Only current-month cells react. The chosen day is joined with the displayed year and
        /// month into a yyyy-MM-dd string; in lunar mode these are lunar numbers, and the leap flag
        /// goes to IsLeapDay separately.
        /// </summary>
        private void DayButton_Click(object sender, RoutedEventArgs e)
        {
            //날자 선택
            try
            {
                DayButton dayButton = sender as DayButton;
                if (dayButton != null)
                {
                    switch (dayButton.DisplayStatus)
                    {
                        case DisplayStatus.PrevMonth:
                            break;
                        case DisplayStatus.DisplayMonth:

                            selectedDateYear = displayDateYear;         //날자 디스플레이에서 하나씩 회전시켰을때 전체은 날자는 변경 되어도 선택된 날자는 변경되지 않는다. 
                            selectedDateMonth = displayDateMonth;

                            selectedDateDay = Int32.Parse(dayButton.Content.ToString());

                            DateTime dt;
                            dt = new DateTime();
                            if (DateTime.TryParse(String.Format("{0}-{1}-{2}", selectedDateYear, selectedDateMonth, selectedDateDay), out dt))
                                SelectedDateString = dt.ToString("yyyy-MM-dd");

                            IsLeapDay = isDisplayLeap;

                           

                            if (IsLuniSolar)
                            {
                               
                                // Both modes route the selection through InitialSunnyDate, whose
                                // change branch rebuilds LuniDate, SunnyDate and
                                // SelectedDateString. A value equal to the current one raises no
                                // change, so the explicit redraw below still runs.
                                InitialSunnyDate = SelectedDateString;
                            }
                            else
                            {
                                InitialSunnyDate = SelectedDateString;
                            }


                            SetHeader();
                            SetDayButtons();
                            // The drop-down closes last, after the grid already shows the new
                            // selection.
                            IsDropDownOpen = false;
                            break;
                        case DisplayStatus.NextMonth:
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates a detached DayButton on first read, so SetVisual can use it before any cell has
        /// been stored.
        /// </summary>
        private DayButton BeforeSelectedDay
        {
            get
            {
                if (_beforeSelectedDay == null)
                {
                    _beforeSelectedDay = new DayButton();
                }
                return _beforeSelectedDay;
            }
            set
            {
                _beforeSelectedDay = value;
            }
        }

        /// <summary>
        /// Styles one current-month cell, whose day number is index + 1. It clears any earlier
        /// Selected state, marks the cell Selected when its number equals displayDateDay, then sets
        /// the Today or Normal status by comparing the day with the selected and today fields.
        /// </summary>
        private void SetVisual(DayButton dayButton, int index)
        {
            
            if (dayButton.Status == DayButtonStatus.Selected)
            {
                dayButton.Status = DayButtonStatus.Normal;
                dayButton.Background = Brushes.Transparent;
                dayButton.Foreground = new SolidColorBrush(Color.FromRgb((93), (93), (93)));
                if (dayButton.DayOfWeek == System.DayOfWeek.Sunday)
                {
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb((187), (67), (67)));
                }
                else if (dayButton.DayOfWeek == System.DayOfWeek.Saturday)
                {
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb((92), (136), (191)));
                }
            }
            // The highlight background follows displayDateDay, so after a month change it sits on
            // the same day number even before a new click.
            if (!String.IsNullOrEmpty(dayButton.Content.ToString()) && dayButton.Content.ToString().Equals(displayDateDay.ToString()))
            {
                dayButton.Status = DayButtonStatus.Selected;
                dayButton.Background = new SolidColorBrush(Color.FromRgb((169), (148), (131)));
                dayButton.Foreground = new SolidColorBrush(Color.FromRgb((255), (255), (255)));
                dayButton.FontWeight = FontWeights.Regular;
            }
            else
            {
                dayButton.Status = DayButtonStatus.Normal;
                dayButton.Foreground = new SolidColorBrush(Color.FromRgb((93), (93), (93)));
                dayButton.Background = Brushes.Transparent;

                if (dayButton.DayOfWeek == System.DayOfWeek.Sunday)
                {
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb((187), (67), (67)));
                }
                else if (dayButton.DayOfWeek == System.DayOfWeek.Saturday)
                {
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb((92), (136), (191)));
                }
            }

            bool checkYearforLeap = false;
            // The leap-year check runs only within the range the conversions clamp to; any other
            // year leaves checkYearforLeap false.
            if (IsLuniSolar && displayDateYear >= 918 && displayDateYear <= LUNAR_YEAR_MAX)
            {
                try
                {
                    checkYearforLeap = new KoreanLunisolarCalendar().IsLeapYear(displayDateYear);
                }
                catch (System.ArgumentOutOfRangeException)
                {

                }
            }
            // In a lunar year with a leap month, the leap flag must also match, so leap 4 and
            // plain 4 do not share highlights. Here, cells that are neither selected nor today get
            // the plain foreground, without the weekend colours.
            if (IsLuniSolar && checkYearforLeap)
            {
                //음력선택
                if (selectedDateYear == displayDateYear && selectedDateMonth == displayDateMonth && selectedDateDay == index + 1 && IsLeapDay == isDisplayLeap)
                {
                    return;
                }
                else if (todayDateYear == displayDateYear && todayDateMonth == displayDateMonth && todayDateDay == index + 1 && isTodayLeap == isDisplayLeap)
                {
                    dayButton.Status = DayButtonStatus.Today;
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb((93), (93), (93)));
                    return;
                }
                else
                {
                    dayButton.Status = DayButtonStatus.Normal;
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb((93), (93), (93)));
                }
            }
            else
            {
                //양력선택
                if (selectedDateYear == displayDateYear && selectedDateMonth == displayDateMonth && selectedDateDay == index + 1)
                {
                    if (BeforeSelectedDay.Content == null)
                    {
                        BeforeSelectedDay.Status = DayButtonStatus.Normal;
                        BeforeSelectedDay.Background = Brushes.Transparent;
                        BeforeSelectedDay.Foreground = new SolidColorBrush(Color.FromRgb((93), (93), (93)));
                        if (BeforeSelectedDay.DayOfWeek == System.DayOfWeek.Sunday)
                        {
                            BeforeSelectedDay.Foreground = new SolidColorBrush(Color.FromRgb((187), (67), (67)));
                        }
                        else if (BeforeSelectedDay.DayOfWeek == System.DayOfWeek.Saturday)
                        {
                            BeforeSelectedDay.Foreground = new SolidColorBrush(Color.FromRgb((92), (136), (191)));
                        }
                    }
                    BeforeSelectedDay = dayButton;
                    return;
                }
                else if (todayDateYear == displayDateYear && todayDateMonth == displayDateMonth && todayDateDay == index + 1)
                {
                    dayButton.Status = DayButtonStatus.Today;
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb((93), (93), (93)));
                    return;
                }
                else
                {
                    dayButton.Status = DayButtonStatus.Normal;
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb((93), (93), (93)));

                    if (dayButton.DayOfWeek == System.DayOfWeek.Sunday)
                    {
                        dayButton.Foreground = new SolidColorBrush(Color.FromRgb((187), (67), (67)));
                    }
                    else if (dayButton.DayOfWeek == System.DayOfWeek.Saturday)
                    {
                        dayButton.Foreground = new SolidColorBrush(Color.FromRgb((92), (136), (191)));
                    }
                }
            }

        }

        /// <summary>
        /// Converts a Gregorian date to a lunar year, a month of 1..12 and a leap flag.
        /// KoreanLunisolarCalendar numbers a leap year's months 1..13, with the leap month in the
        /// slot after the month it repeats, so that month and every later one shift down by one.
        /// Example with leap index 5: month 5 becomes leap 4, and month 7 becomes plain 6.
        /// </summary>
        public static void SolarToLunar(DateTime origDate, ref bool isLeapMonth, ref int Year, ref int Month, ref int Day)
        {
            int leapMonth = 0;

            EastAsianLunisolarCalendar localCal = new KoreanLunisolarCalendar();

            try
            {
                Year = localCal.GetYear(origDate);
                Month = localCal.GetMonth(origDate);
                Day = localCal.GetDayOfMonth(origDate);
                if (localCal.GetMonthsInYear(Year) > 12) leapMonth = localCal.GetLeapMonth(Year); //Get The Leap month
                isLeapMonth = localCal.IsLeapMonth(Year, Month);
                // Operator precedence makes this isLeapMonth || (leapMonth != 0 && Month >
                // leapMonth).
                if (isLeapMonth || (leapMonth != 0) && (Month > leapMonth)) Month = Month - 1;
            }
            catch
            {
                // A date the calendar cannot convert gives 2049-12-29 and leaves isLeapMonth
                // unchanged.
                Year = 2049;
                Month = 12;
                Day = 29;
            }



        }

        /// <summary>
        /// Inverse of SolarToLunar. The year is clamped to 918..LUNAR_YEAR_MAX, and in a leap year
        /// the month of 1..12 plus the flag becomes the library's 1..13 index. With leap index 5:
        /// leap 4 becomes 5, plain 4 stays 4 because 4 &gt; 4 is false, and plain 5 becomes 6.
        /// Errors from ToDateTime propagate to the caller.
        /// </summary>
        public static DateTime LunarToSolar(bool isLeapMonth, int Year, int Month, int Day)
        {
            EastAsianLunisolarCalendar localCal = new KoreanLunisolarCalendar();
            int leapMonth = 0;
            int origLeapMonth = Month;

            if (Year < 918)
            {
                Year = 918;
            }
            if (Year > LUNAR_YEAR_MAX)
            {
                Year = LUNAR_YEAR_MAX;
            }
            if (localCal.GetMonthsInYear(Year) > 12)
            {
                leapMonth = localCal.GetLeapMonth(Year);
                if (isLeapMonth)
                {
                    Month = Month + 1;
                }
                else if (Month > leapMonth - 1)
                {
                    Month = Month + 1;
                }
            }

            DateTime dt = localCal.ToDateTime(Year, Month, Day, 0, 0, 0, 0);
            return dt;
        }

        /// <summary>
        /// Normalises a date string for LuniDate. Empty or unparsable input gives today's date.
        /// Otherwise the year is clamped to 918..2049 in both modes, so 2060-05-10 becomes
        /// 2049-05-10, and in lunar mode the day is cut to the lunar month's length.
        /// </summary>
        private string DateToLunarAllowedDate(string sunnyDateString)
        {
            if (String.IsNullOrEmpty(sunnyDateString)) return DateTime.Today.ToString("yyyy-MM-dd", _cultureInfo);

            DateTime dt;
            try
            {
                dt = DateTime.Parse(sunnyDateString);
            }
            catch (Exception)
            {
                return DateTime.Today.ToString("yyyy-MM-dd", _cultureInfo);
            }

            try
            {
                int year = dt.Year;
                int month = dt.Month;
                int day = dt.Day;

                if (year > (LUNAR_YEAR_MAX - 1)) year = (LUNAR_YEAR_MAX - 1);
                else if (year < 918) year = 918;

                if (month > 12) month = 12;
                else if (month < 1) month = 1;

                KoreanLunisolarCalendar localCal = new KoreanLunisolarCalendar();

                int maxDay = 0;

                if (IsLuniSolar)
                {
                    if (!localCal.IsLeapYear(year)) maxDay = localCal.GetDaysInMonth(year, month);
                    else
                    {
                        // Maps the month to the library's index: the month just before the leap
                        // index, and every month from the index on, read index month + 1. With
                        // leap index 5, month 3 reads index 3, month 4 reads 5, and month 6 reads
                        // 7.
                        if (month + 1 == localCal.GetLeapMonth(year) || month >= localCal.GetLeapMonth(year))
                            maxDay = localCal.GetDaysInMonth(year, month + 1);
                        else
                            maxDay = localCal.GetDaysInMonth(year, month);
                    }

                    if (maxDay < day) day = maxDay;
                }

                // The result must still be a valid Gregorian date: 2052-02-29 clamps to
                // 2049-02-29, which throws, so the fallback below is returned.
                return new DateTime(year, month, day).ToString("yyyy-MM-dd");
            }
            catch
            {
                // The fallback is 2049-12-29 in lunar mode and 2100-12-29 otherwise.
                int maxYear = 0;

                if (IsLuniSolar) maxYear = LUNAR_YEAR_MAX - 1;
                else maxYear = SOLAR_YEAR_MAX - 1;

               return new DateTime(maxYear, 12, 29).ToString("yyyy-MM-dd");
            }

           
        }

        /// <summary>
        /// True only in lunar mode, for a year with a leap month, when the date's month is the one
        /// the leap month repeats (month + 1 equals the leap index) and the day is no larger than
        /// the length of the year's thirteenth month. Unparsable input, Gregorian mode and
        /// conversion errors all return false.
        /// </summary>
        public bool IsLuniDateHasLeapDay(string luniDateString)
        {
            if (String.IsNullOrEmpty(luniDateString)) return false;

            DateTime dt;
            try
            {
                dt = DateTime.Parse(luniDateString);
            }
            catch (Exception)
            {
                return false;
            }

            try
            {
                int year = dt.Year;
                int month = dt.Month;
                int day = dt.Day;

                KoreanLunisolarCalendar localCal = new KoreanLunisolarCalendar();

                if (IsLuniSolar && localCal.GetMonthsInYear(year) > 12)
                {
                    int leapMonth = localCal.GetLeapMonth(year);
                    if (month + 1 == leapMonth && (localCal.GetDaysInMonth(year, 13) >= day))
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
