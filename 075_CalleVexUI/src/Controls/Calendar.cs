/*
 * A month-grid date picker control that works in either the Gregorian or the Korean lunisolar
 * calendar and exchanges dates as "yyyy.MM.dd" strings through dependency properties. Three
 * year-month-day groups of fields hold today, the displayed month and the selection, and flags
 * mark leap-month display in lunar mode. Property changes and the four navigation buttons update
 * that state, then redraw through SetHeader and SetDayButtons, which fill 42 day buttons by
 * chaining SetPrevDay, SetDisplayDay and SetNextDay. Clicking a current-month day writes the
 * selection back to the string properties. Lunar month numbers are the ones users see, and
 * SolarToLunar and LunarToSolar map them to the calendar's own numbering, where the leap month has
 * its own slot.
 */
namespace CalleVex.UI.Controls
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// Calendar
    /// </summary>
    public class Calendar : Control
    {
        /// <summary>
        /// The grid is 7 columns by 6 rows, which gives 42 cells. The widest month uses seven
        /// leading cells plus 31 days, which fills 38 of them.
        /// </summary>
        private const int COL = 7;
        private const int ROW = 6;

        /// <summary>
        /// This Grid from the template holds the 42 DayButtons. It stays null until OnApplyTemplate
        /// runs, which is why the redraw paths in OnPropertyChanged test it first.
        /// </summary>
        private Grid calendarItems;
        private TextBlock header;
        private Button prevMonth;
        private Button nextMonth;
        private Button prevYear;
        private Button nextYear;
        /// <summary>
        /// True when today falls in a lunar leap month. It is set only while in lunar mode and is
        /// false in Gregorian mode.
        /// </summary>
        private bool isTodayLeap;
        /// <summary>
        /// True while the displayed lunar month is the leap copy of displayDateMonth. For example,
        /// the leap month that follows month 4 is shown as month 4 with this flag set.
        /// </summary>
        private bool isDisplayLeap;
        /// <summary>
        /// First day of the displayed month, built directly from the display numbers. Only the
        /// Gregorian branches of SetDayButtons read it.
        /// </summary>
        private DateTime displayFirstDate;

        #region IsCurrentDayHaveLeapDayProperty
        /// <summary>
        /// IsCurrentDayHaveLeapDayProperty Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsCurrentDayHaveLeapDayProperty = DependencyProperty.Register
            ("IsCurrentDayHaveLeapDay", typeof(bool), typeof(Calendar), new PropertyMetadata(false));


        /// <summary>
        /// Gets or sets the IsCurrentDayHaveLeapDay property.
        /// </summary>
        public bool IsCurrentDayHaveLeapDay
        {
            get
            {
                // This class rewrites it from IsLuniDateHasLeapDay each time it changes LuniDate.
                return (bool)GetValue(IsCurrentDayHaveLeapDayProperty);
            }
            set
            {
                SetValue(IsCurrentDayHaveLeapDayProperty, value);
            }
        }
        #endregion

        #region IsLuniSolarProperty
        /// <summary>
        /// IsLuniSolarProperty Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsLuniSolarProperty = DependencyProperty.Register
            ("IsLuniSolar", typeof(bool), typeof(Calendar), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets the IsLuniSolar property.
        /// </summary>
        public bool IsLuniSolar
        {
            get
            {
                // Changes are handled in OnPropertyChanged, which recomputes today in the new
                // calendar and switches SelectedDateString between LuniDate and SunnyDate.
                return (bool)GetValue(IsLuniSolarProperty);
            }
            set
            {
                SetValue(IsLuniSolarProperty, value);
            }
        }
        #endregion

        #region IsLeapDayProperty
        /// <summary>
        /// IsLeapDayProperty Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsLeapDayProperty = DependencyProperty.Register
            ("IsLeapDay", typeof(bool), typeof(Calendar), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets the IsLeapDay property.
        /// </summary>
        public bool IsLeapDay
        {
            get
            {
                // Leap flag of the selected day. DayButton_Click copies isDisplayLeap into it, and
                // opening the drop-down copies it back into isDisplayLeap.
                return (bool)GetValue(IsLeapDayProperty);
            }
            set
            {
                SetValue(IsLeapDayProperty, value);
            }
        }
        #endregion

        #region SelectedDateStringProperty
        /// <summary>
        /// SelectedDateStringProperty Dependency Property
        /// </summary>
        public static readonly DependencyProperty SelectedDateStringProperty = DependencyProperty.Register
            ("SelectedDateString", typeof(string), typeof(Calendar), new PropertyMetadata());

        /// <summary>
        /// Gets or sets the SelectedDateString property.
        /// </summary>
        public string SelectedDateString
        {
            get
            {
                // Selected date as "yyyy.MM.dd" in whichever calendar IsLuniSolar chooses. Opening
                // the drop-down parses it again to move the grid to that month.
                return (string)GetValue(SelectedDateStringProperty);
            }
            set
            {
                SetValue(SelectedDateStringProperty, value);
            }
        }
        #endregion

        #region IsDropDownOpenProperty
        /// <summary>
        /// IsDropDownOpenProperty Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register
            ("IsDropDownOpen", typeof(bool), typeof(Calendar), new PropertyMetadata(false));

        /// <summary>
        /// Gets or sets the IsDropDownOpen property.
        /// </summary>
        public bool IsDropDownOpen
        {
            get
            {
                // Setting this to true while SelectedDateString is non-empty moves the grid to the
                // selection. DayButton_Click sets it to false after a pick.
                return (bool)GetValue(IsDropDownOpenProperty);
            }
            set
            {
                SetValue(IsDropDownOpenProperty, value);
            }
        }
        #endregion

        #region SunnyDateProperty
        /// <summary>
        /// SunnyDateProperty Dependency Property
        /// </summary>
        public static readonly DependencyProperty SunnyDateProperty = DependencyProperty.Register
            ("SunnyDate", typeof(string), typeof(Calendar), new PropertyMetadata());

        /// <summary>
        /// Gets or sets the SunnyDate property.
        /// </summary>
        public string SunnyDate
        {
            get
            {
                // Holds the last non-null string given to InitialSunnyDate.
                return (string)GetValue(SunnyDateProperty);
            }
            set
            {
                SetValue(SunnyDateProperty, value);
            }
        }
        #endregion

        #region LuniDateProperty
        /// <summary>
        /// LuniDateProperty Dependency Property
        /// </summary>
        public static readonly DependencyProperty LuniDateProperty = DependencyProperty.Register
            ("LuniDate", typeof(string), typeof(Calendar), new PropertyMetadata());

        /// <summary>
        /// Gets or sets the LuniDate property.
        /// </summary>
        public string LuniDate
        {
            get
            {
                // A date string kept inside the lunar range. It is either clamped from
                // InitialSunnyDate by DateToLunarAllowedDate or, in lunar mode, taken from a
                // clicked day.
                return (string)GetValue(LuniDateProperty);
            }
            set
            {
                SetValue(LuniDateProperty, value);
            }
        }
        #endregion

        #region InitialSunnyDateProperty
        /// <summary>
        /// InitialSunnyDateProperty Dependency Property
        /// </summary>
        public static readonly DependencyProperty InitialSunnyDateProperty = DependencyProperty.Register
            ("InitialSunnyDate", typeof(string), typeof(Calendar), new PropertyMetadata());

        /// <summary>
        /// Gets or sets the InitialSunnyDate property.
        /// </summary>
        public string InitialSunnyDate
        {
            get
            {
                // Setting this from outside is how the date is set: each change to a non-null
                // string resets the display and the selection in OnPropertyChanged.
                return (string)GetValue(InitialSunnyDateProperty);
            }
            set
            {
                SetValue(InitialSunnyDateProperty, value);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Static constructor registers the dependency property DefaultStyleKey with the control class.
        /// Registring DefaultStyleKeyProperty changes the Control subclass's style key to 
        /// the subclass's Type.
        /// </summary>
        static Calendar()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Calendar),
                new FrameworkPropertyMetadata(typeof(Calendar)));
        }

        #endregion

        #region Overrides
        /// <summary>
        /// These all start as today's Gregorian date. In lunar mode the same fields later hold
        /// lunar display numbers, with a leap month shown under the number of the month it follows.
        /// </summary>
        int todayDateYear = DateTime.Today.Year;
        int todayDateMonth = DateTime.Today.Month;
        int todayDateDay = DateTime.Today.Day;
        /// <summary>
        /// Displayed month. The day part is parsed and stored, but the grid is always drawn from
        /// day 1.
        /// </summary>
        int displayDateYear = DateTime.Today.Year;
        int displayDateMonth = DateTime.Today.Month;
        int displayDateDay = DateTime.Today.Day;
        /// <summary>
        /// Selected day, compared against each cell in SetVisual to decide which one is drawn as
        /// selected.
        /// </summary>
        int selectedDateYear = DateTime.Today.Year;
        int selectedDateMonth = DateTime.Today.Month;
        int selectedDateDay = DateTime.Today.Day;

        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // This branch runs for a new InitialSunnyDate. A null value fails the string test and
            // is ignored, which DayButton_Click relies on.
            if (e.Property == InitialSunnyDateProperty && e.NewValue is string)
            {
                //displayDateYear, displayDateMonth, displayDateDay를 selected값으로 설정
                
                string[] parseSplit = ((string)e.NewValue).Split('.');
                // A value with fewer than three dot-separated parts leaves the display and
                // selection unchanged. A non-numeric part makes int.Parse throw out of this
                // handler.
                if (parseSplit.Length >= 3)
                {
                    this.displayDateYear = int.Parse(parseSplit[0]);
                    this.displayDateMonth = int.Parse(parseSplit[1]);
                    this.displayDateDay = int.Parse(parseSplit[2]);
                    selectedDateYear = displayDateYear;
                    selectedDateMonth = displayDateMonth;
                    selectedDateDay = displayDateDay;
                }

                // Today is recomputed in the active calendar so SetVisual can mark it.
                // SolarToLunar returns lunar display numbers plus the leap flag.
                if (IsLuniSolar)
                {
                    bool isLeapMonth = false;
                    int Year = 0;
                    int Month = 0;
                    int Day = 0;
                    SolarToLunar(DateTime.Today, ref isLeapMonth, ref Year, ref Month, ref Day);
                    isTodayLeap = isLeapMonth;
                    todayDateYear = Year;
                    todayDateMonth = Month;
                    todayDateDay = Day;
                }
                else
                {
                    isTodayLeap = false;
                    todayDateYear = DateTime.Today.Year;
                    todayDateMonth = DateTime.Today.Month;
                    todayDateDay = DateTime.Today.Day;
                }

                // LuniDate keeps the same year, month and day numbers clamped to the lunar range
                // instead of converting the date. For example, "2060.13.40" becomes year 2049,
                // month 12 and the last day of that lunar month.
                LuniDate = DateToLunarAllowedDate((string)e.NewValue);

                IsCurrentDayHaveLeapDay = IsLuniDateHasLeapDay(LuniDate);
                SunnyDate = (string)e.NewValue;
                // SelectedDateString follows the active calendar. Both LuniDate and SunnyDate are
                // kept so that toggling IsLuniSolar can switch between them.
                if (IsLuniSolar)
                {
                    SelectedDateString = LuniDate;
                }
                else
                {
                    SelectedDateString = SunnyDate;
                }
                // Before the template is applied there are no buttons to draw; OnApplyTemplate
                // does the first draw instead.
                if (calendarItems != null)
                {
                    SetHeader();
                    SetDayButtons();
                }
            }
            //IsLuniSolar가 바뀌었다..
            else if (e.Property == IsLuniSolarProperty && e.NewValue is bool)
            {
                // Switching to lunar recomputes today as a lunar date. The displayed numbers are
                // not converted, so the grid shows the same year and month numbers in the lunar
                // calendar.
                if (((bool)e.NewValue) == true) //true로 바뀐것
                {
                    bool isLeapMonth = false;
                    int Year = 0;
                    int Month = 0;
                    int Day = 0;
                    SolarToLunar(DateTime.Today, ref isLeapMonth, ref Year, ref Month, ref Day);
                    isTodayLeap = isLeapMonth;
                    todayDateYear = Year;
                    todayDateMonth = Month;
                    todayDateDay = Day;

                    // An empty LuniDate leaves SelectedDateString as it was.
                    if (!string.IsNullOrEmpty(LuniDate))
                    {
                        SelectedDateString = LuniDate;
                        IsCurrentDayHaveLeapDay = IsLuniDateHasLeapDay(LuniDate);
                    }   
                }
                else                          //false로 바뀐것
                    {
                        // Switching back to Gregorian restores today's solar date and, if
                        // SunnyDate is set, makes it the selected string again.
                        isTodayLeap = false;
                    todayDateYear = DateTime.Today.Year;
                    todayDateMonth = DateTime.Today.Month;
                    todayDateDay = DateTime.Today.Day;

                    if (!string.IsNullOrEmpty(SunnyDate))
                    {
                        SelectedDateString = SunnyDate; 
                    }
                }
                if (calendarItems != null)
                {
                    SetHeader();
                    SetDayButtons();
                }
            }
            else if (e.Property == IsDropDownOpenProperty && e.NewValue is bool &&
                ((bool)e.NewValue) == true && !string.IsNullOrEmpty(this.SelectedDateString))
            {
                // Opening the drop-down moves the grid to the month in SelectedDateString and
                // restores the leap flag from IsLeapDay, so the current selection is in view.
                string[] parseSplit = this.SelectedDateString.Split('.');
                if (parseSplit.Length >= 3)
                {
                    this.displayDateYear = int.Parse(parseSplit[0]);
                    this.displayDateMonth = int.Parse(parseSplit[1]);
                    this.displayDateDay = int.Parse(parseSplit[2]);

                    this.isDisplayLeap = this.IsLeapDay;
                    selectedDateYear = displayDateYear;
                    selectedDateMonth = displayDateMonth;
                    selectedDateDay = displayDateDay;
                }
                if (calendarItems != null)
                {
                    SetHeader();
                    SetDayButtons();
                }
            }
        }

        /// <summary>
        /// OnApplyTemplate
        /// </summary>
        public override void OnApplyTemplate()
        {
            // The template must provide the four named navigation buttons, because each lookup
            // result is used at once to attach its handler.
            base.OnApplyTemplate();
            this.prevMonth = GetTemplateChild("ui_btnPrev") as Button;
            this.prevMonth.Click += new RoutedEventHandler(PrevMonth_Click);
            this.nextMonth = GetTemplateChild("ui_btnNext") as Button;
            this.nextMonth.Click += new RoutedEventHandler(NextMonth_Click);
            this.prevYear = GetTemplateChild("ui_btnPrevYear") as Button;
            this.prevYear.Click += new RoutedEventHandler(PrevYear_Click);
            this.nextYear = GetTemplateChild("ui_btnNextYear") as Button;
            this.nextYear.Click += new RoutedEventHandler(NextYear_Click);

            // Outside a DatePicker's template, SelectedDateString starts as today's date in
            // Gregorian "yyyy.MM.dd" form.
            DatePicker dp = TemplatedParent as DatePicker;
            if (dp == null)
            {
                SelectedDateString = DateTime.Now.ToString("yyyy.MM.dd");
            }

            // AddDayButtons must run before SetDayButtons, which indexes the 42 children it
            // creates.
            SetHeader();
            AddDayButtons();
            SetDayButtons();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Advances the display by one month. In a lunar leap year the leap month is shown between
        /// its base month and the next one: when GetLeapMonth gives 5 (a leap month after 4),
        /// moving on from month 4 shows 4 with isDisplayLeap set, and the next click shows 5.
        /// </summary>
        private void NextMonth_Click(object sender, RoutedEventArgs e)
        {
            if (IsLuniSolar)
            {
                // Lunar navigation stops at month 12 of 2049 and Gregorian navigation at December
                // 9999, the last month DateTime can hold.
                if (displayDateYear >= 2049 && displayDateMonth >= 12)
                    return;
            }
            else
            {
                if (displayDateYear >= 9999 && displayDateMonth >= 12)
                    return;
            }
            
            
            displayDateMonth++;
            if (IsLuniSolar && new KoreanLunisolarCalendar().IsLeapYear(displayDateYear))
            {
                // The incremented display number is passed as a calendar month number. That slot
                // is the leap month exactly when the leap month follows the previous display
                // month, so the display steps back to that number with the leap flag set.
                if (new KoreanLunisolarCalendar().IsLeapMonth(displayDateYear, displayDateMonth) == true && isDisplayLeap == false)
                {
                    displayDateMonth--;
                    isDisplayLeap = true;
                }
                else if (displayDateMonth >= 13)
                {
                    // Month 13 wraps to month 1 of the next year.
                    displayDateMonth = 1;
                    displayDateYear++;
                    isDisplayLeap = false;
                }
                else
                {
                    // Any other step, including leaving the leap month, lands on a normal month.
                    isDisplayLeap = false;
                }
            }
            else
            {
                if (displayDateMonth >= 13)
                {
                    displayDateMonth = 1;
                    displayDateYear++;
                }
                isDisplayLeap = false;
            }
            SetHeader();
            SetDayButtons();
        }

        /// <summary>
        /// Moves the display back one month, the mirror of NextMonth_Click. With a leap month after
        /// 4, going back from 5 shows leap 4, and going back again shows normal 4.
        /// </summary>
        private void PrevMonth_Click(object sender, RoutedEventArgs e)
        {
            if (IsLuniSolar)
            {
                // The lower limits are lunar month 1 of year 920 and Gregorian January of year 1.
                if (displayDateYear <= 920 && displayDateMonth <= 1)
                    return;
            }
            else
            {
                if (displayDateYear <= 1 && displayDateMonth <= 1)
                    return;
            }

            displayDateMonth--;
            if (IsLuniSolar && new KoreanLunisolarCalendar().IsLeapYear(displayDateYear))
            {
                // displayDateMonth + 1 is the old display number read as a calendar month number.
                // It is the leap month when the leap month follows the new display month, so the
                // display becomes that leap month.
                if (new KoreanLunisolarCalendar().IsLeapMonth(displayDateYear, displayDateMonth + 1) == true && isDisplayLeap == false)
                {
                    isDisplayLeap = true;
                }
                else if (isDisplayLeap == true)
                {
                    // Leaving a leap month goes to the normal month with the same number, which
                    // undoes the decrement above.
                    displayDateMonth++;
                    isDisplayLeap = false;
                }
                else if (displayDateMonth <= 0)
                {
                    // Month 0 wraps to month 12 of the previous year.
                    displayDateMonth = 12;
                    displayDateYear--;
                    isDisplayLeap = false; ;
                }
                else
                {
                    isDisplayLeap = false;
                }
            }
            else
            {
                if (displayDateMonth <= 0)
                {
                    displayDateMonth = 12;
                    displayDateYear--;
                }
                isDisplayLeap = false; ;
            }
            SetHeader();
            SetDayButtons();
        }

        /// <summary>
        /// Steps back one year and keeps the month number. If the new year is a lunar leap year and
        /// its calendar month with that number is the leap month, the display moves to the leap
        /// month one number lower; for example, month 5 becomes leap 4 when GetLeapMonth gives 5.
        /// </summary>
        private void PrevYear_Click(object sender, RoutedEventArgs e)
        {
            if (IsLuniSolar)
            {
                // Year 920 is the lunar lower limit here and year 1 the Gregorian one.
                if (displayDateYear <= 920)
                    return;
            }
            else
            {
                if (displayDateYear <= 1)
                    return;
            }
            displayDateYear--;

            if (IsLuniSolar && new KoreanLunisolarCalendar().IsLeapYear(displayDateYear))
            {
                if (new KoreanLunisolarCalendar().IsLeapMonth(displayDateYear, displayDateMonth) == true && isDisplayLeap == false)
                {
                    displayDateMonth--;
                    isDisplayLeap = true;
                }
                else
                {
                    // Otherwise the leap flag is cleared, so a displayed leap month becomes the
                    // normal month with the same number.
                    isDisplayLeap = false; ;
                }
            }
            else
            {
                isDisplayLeap = false; ;
            }

            SetHeader();
            SetDayButtons();
        }

        /// <summary>
        /// Does the same as PrevYear_Click in the other direction, with upper limits of 2049 for
        /// lunar and 9999 for Gregorian.
        /// </summary>
        private void NextYear_Click(object sender, RoutedEventArgs e)
        {
            if (IsLuniSolar)
            {
                if (displayDateYear >= 2049)
                    return;
            }
            else
            {
                if (displayDateYear >= 9999)
                    return;
            }
            displayDateYear++;
            if (IsLuniSolar && new KoreanLunisolarCalendar().IsLeapYear(displayDateYear))
            {
                if (new KoreanLunisolarCalendar().IsLeapMonth(displayDateYear, displayDateMonth) == true && isDisplayLeap == false)
                {
                    displayDateMonth--;
                    isDisplayLeap = true;
                }
                else
                {
                    isDisplayLeap = false; ;
                }
            }
            else
            {
                isDisplayLeap = false; ;
            }
            SetHeader();
            SetDayButtons();
        }
        #endregion

        #region Methods
        /// <summary>
        /// The header TextBlock is looked up again on every call. Its text is the year, a dot and a
        /// space, then the month without zero padding.
        /// </summary>
        private void SetHeader()
        {
            this.header = GetTemplateChild("ui_tbkHeader") as TextBlock;
            if (this.header != null)
            {
                    this.header.Text = displayDateYear.ToString() + ". " + displayDateMonth.ToString();
                
            }
        }

        private void AddDayButtons()
        {
            // Children are added in index order, so Children[i] is cell i. SetDayButtons and its
            // fill methods depend on that order.
            this.calendarItems = GetTemplateChild("ui_grdCalendarItems") as Grid;

            for (int i = 0; i < COL * ROW; i++)
            {
                DayButton dayButton = new DayButton();
                // This text is only a placeholder; SetDayButtons clears the Content of every cell
                // before filling in days.
                dayButton.Content = i.ToString();

                // Cell i goes to column i % 7 and row i / 7, so i = 10 lands in row 1, column 3.
                Grid.SetColumn(dayButton, i % COL);
                Grid.SetRow(dayButton, i / COL);

                // Every cell shares one handler, which uses DisplayStatus to ignore cells outside
                // the displayed month.
                dayButton.Click += new RoutedEventHandler(DayButton_Click);

                calendarItems.Children.Add(dayButton);
            }
        }

        /// <summary>
        /// Redraws the grid for the displayed month. It computes the number of leading cells and
        /// the month length, clears all 42 cells, then fills them in order through the SetPrevDay
        /// chain.
        /// </summary>
        private void SetDayButtons()
        {
            displayFirstDate = new DateTime(displayDateYear, displayDateMonth, 1);

            int dayButtonIndex = 0;
            int prevDayLength = 0;

            if (IsLuniSolar)
            {
                // In lunar mode the weekday comes from the solar date of lunar day 1. DayOfWeek
                // counts Sunday as 0.
                prevDayLength = (int)LunarToSolar(isDisplayLeap, displayDateYear, displayDateMonth, 1).DayOfWeek;
            }
            else
            {
                prevDayLength = (int)displayFirstDate.DayOfWeek;
            }

            int dayInMonth = 0;
            if (IsLuniSolar)
            {
                // The lunar month length is found by starting at the solar date of lunar day 2, so
                // the loop does not stop at once. It walks forward to the next lunar day 1 and
                // reads the day number of the day before it.
                EastAsianLunisolarCalendar lk = new KoreanLunisolarCalendar();

                DateTime nextLunidate = LunarToSolar(isDisplayLeap, displayDateYear, displayDateMonth, 2);
                while (lk.GetDayOfMonth(nextLunidate) != 1)
                {
                    nextLunidate = nextLunidate.AddDays(1d);
                }

                dayInMonth = lk.GetDayOfMonth(nextLunidate.Subtract(new TimeSpan(1, 0, 0, 0)));
            }
            else
            {
                // Gregorian month length comes straight from the calendar, for example 29 for
                // February in a leap year.
                dayInMonth = new GregorianCalendar().GetDaysInMonth(displayFirstDate.Year, displayFirstDate.Month);
            }

            // A month starting on Sunday gets a full row of leading cells, so there are always 1
            // to 7 cells before day 1.
            if (prevDayLength == 0)
                prevDayLength = 7;

            // Clearing every cell first leaves the leading and trailing cells blank, because the
            // fill methods never set their Content.
            for (int i = 0; i < COL * ROW; i++)
            {
                DayButton db = calendarItems.Children[i] as DayButton;
                db.Content = string.Empty;
                db.LuniDay = string.Empty;
            }

            // dayButtonIndex is passed by ref through the three fill methods, so each one
            // continues where the last stopped and the index ends at 42.
            SetPrevDay(prevDayLength, dayInMonth, ref dayButtonIndex);
        }

        /// <summary>
        /// Marks the first prevDisplay cells as previous-month cells with a grey background and
        /// black regular text.
        /// </summary>
        private void SetPrevDay(int prevDisplay, int dayInMonth, ref int dayButtonIndex)
        {
            for (int i = -prevDisplay; i < 0; i++)
            {
                DayButton dayButton = calendarItems.Children[dayButtonIndex++] as DayButton;
                dayButton.DisplayStatus = DisplayStatus.PrevMonth;
                dayButton.Background = new SolidColorBrush(Color.FromRgb(240, 240, 240));
                dayButton.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                dayButton.FontWeight = FontWeights.Regular;
            }

            SetDisplayDay(prevDisplay, dayInMonth, ref dayButtonIndex);
        }

        /// <summary>
        /// Numbers the month's cells from 1 to dayInMonth and lets SetVisual style each one as
        /// selected, today or normal.
        /// </summary>
        private void SetDisplayDay(int prevDisplay, int dayInMonth, ref int dayButtonIndex)
        {
            for (int i = 0; i < dayInMonth; i++)
            {
                DayButton dayButton = calendarItems.Children[dayButtonIndex++] as DayButton;
                dayButton.Content = (i + 1).ToString();
                dayButton.DisplayStatus = DisplayStatus.DisplayMonth;
                SetVisual(dayButton, i);
            }

            SetNextDay(dayInMonth, prevDisplay, ref dayButtonIndex);
        }

        /// <summary>
        /// Fills the remaining cells from dayInMonth + prevDisplay up to 42. For example, 3 leading
        /// cells and 30 days leave 9 trailing cells.
        /// </summary>
        private void SetNextDay(int dayInMonth, int prevDisplay, ref int dayButtonIndex)
        {
            for (int i = dayInMonth + prevDisplay; i < (COL * ROW); i++)
            {
                DayButton dayButton = calendarItems.Children[dayButtonIndex++] as DayButton;
                dayButton.DisplayStatus = DisplayStatus.NextMonth;
                dayButton.Background = new SolidColorBrush(Color.FromRgb(240, 240, 240));
                dayButton.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                dayButton.FontWeight = FontWeights.Regular;
            }
        }

        /// <summary>
        /// Only current-month cells act on a click. Their Content is the day number set by
        /// SetDisplayDay, which is what int.Parse reads.
        /// </summary>
        private void DayButton_Click(object sender, RoutedEventArgs e)
        {
            DayButton db = sender as DayButton;

            switch (db.DisplayStatus)
            {
                case DisplayStatus.PrevMonth:
                    break;
                case DisplayStatus.DisplayMonth:
                    selectedDateYear = displayDateYear;
                    selectedDateMonth = displayDateMonth;
                    selectedDateDay = int.Parse(db.Content.ToString());
                    
                    // The selection is written zero-padded; for example, year 5, month 3, day 7
                    // gives "0005.03.07", which matches the format parsed elsewhere.
                    this.SelectedDateString = string.Format("{0:0000}.{1:00}.{2:00}", selectedDateYear, selectedDateMonth, selectedDateDay);
                    this.IsLeapDay = isDisplayLeap;

                    // In lunar mode the clicked numbers are already lunar and become LuniDate
                    // directly. In Gregorian mode LuniDate is clamped from the string instead.
                    if (IsLuniSolar)
                    {
                        LuniDate = SelectedDateString;
                        IsCurrentDayHaveLeapDay = IsLuniDateHasLeapDay(LuniDate);
                        // A dependency property raises no change when set to an equal value, so
                        // the equal case passes through null first. OnPropertyChanged skips the
                        // null, and the second assignment re-runs the InitialSunnyDate branch,
                        // which resets the display and selection from this string.
                        if (InitialSunnyDate == SelectedDateString)
                        {
                            InitialSunnyDate = null;
                            InitialSunnyDate = SelectedDateString;
                        }
                        else
                        {
                            InitialSunnyDate = SelectedDateString;
                        }
                    }
                    else
                    {
                        LuniDate = DateToLunarAllowedDate(SelectedDateString);
                        IsCurrentDayHaveLeapDay = IsLuniDateHasLeapDay(LuniDate);
                        if (InitialSunnyDate == SelectedDateString)
                        {
                            InitialSunnyDate = null;
                            InitialSunnyDate = SelectedDateString;
                        }
                        else
                        {
                            InitialSunnyDate = SelectedDateString;
                        }
                    }
                    SetHeader();
                    SetDayButtons();
                    // OnPropertyChanged repositions only when IsDropDownOpen becomes true, so
                    // closing here does no further work in this class.
                    IsDropDownOpen = false;
                    break;
                case DisplayStatus.NextMonth:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Styles one current-month cell, where index is the day minus 1. Selected wins over today:
        /// selected gets a blue background with white text, today gets bold blue text, and other
        /// days get grey with black text.
        /// </summary>
        private void SetVisual(DayButton dayButton, int index)
        {
            //음력일때 윤달일때 ...
            if (IsLuniSolar && new KoreanLunisolarCalendar().IsLeapYear(displayDateYear))
            {
                // In a lunar leap year the leap flags must match as well, because a leap month and
                // its base month share a number. Day 10 of leap month 4 is therefore not day 10 of
                // month 4.
                if (selectedDateYear == displayDateYear &&
                selectedDateMonth == displayDateMonth &&
                selectedDateDay == index + 1 && this.IsLeapDay == isDisplayLeap)
                {
                    dayButton.Status = DayButtonStatus.Selected;
                    dayButton.Background = new SolidColorBrush(Color.FromRgb(60, 119, 214));
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    dayButton.FontWeight = FontWeights.Regular;
                }
                else if (todayDateYear == displayDateYear &&
                    todayDateMonth == displayDateMonth &&
                    todayDateDay == index + 1 && isTodayLeap == isDisplayLeap)
                {
                    dayButton.Status = DayButtonStatus.Today;
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb(60, 119, 214));
                    dayButton.Background = new SolidColorBrush(Color.FromRgb(240, 240, 240));
                    dayButton.FontWeight = FontWeights.Bold;
                }
                else
                {
                    dayButton.Status = DayButtonStatus.Normal;
                    dayButton.Background = new SolidColorBrush(Color.FromRgb(240, 240, 240));
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    dayButton.FontWeight = FontWeights.Regular;
                }
            }
            else
            {
                if (selectedDateYear == displayDateYear &&
                    selectedDateMonth == displayDateMonth &&
                    selectedDateDay == index + 1)
                {
                    dayButton.Status = DayButtonStatus.Selected;
                    dayButton.Background = new SolidColorBrush(Color.FromRgb(60, 119, 214));
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
                    dayButton.FontWeight = FontWeights.Regular;
                }
                else if (todayDateYear == displayDateYear &&
                    todayDateMonth == displayDateMonth &&
                    todayDateDay == index + 1)
                {
                    dayButton.Status = DayButtonStatus.Today;
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb(60, 119, 214));
                    dayButton.Background = new SolidColorBrush(Color.FromRgb(240, 240, 240));
                    dayButton.FontWeight = FontWeights.Bold;
                }
                else
                {
                    dayButton.Status = DayButtonStatus.Normal;
                    dayButton.Background = new SolidColorBrush(Color.FromRgb(240, 240, 240));
                    dayButton.Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 0));
                    dayButton.FontWeight = FontWeights.Regular;
                }
            }
        }
        #endregion

        /// <summary>
        /// Converts a solar date to lunar display numbers. Months from the leap month onward shift
        /// down by one, and the leap month itself also sets isLeapMonth; with GetLeapMonth 5,
        /// calendar month 5 becomes leap 4 and calendar month 6 becomes 5.
        /// </summary>
        public static void SolarToLunar(DateTime origDate, ref bool isLeapMonth, ref int Year, ref int Month, ref int Day)
        {
            int yundalMonth = 0;
            EastAsianLunisolarCalendar lk = new KoreanLunisolarCalendar();
            try
            {
                Year = lk.GetYear(origDate);
                Month = lk.GetMonth(origDate);
                Day = lk.GetDayOfMonth(origDate);
                // A 12-month year has no leap month, so no shift applies.
                if (lk.GetMonthsInYear(Year) == 12)
                {
                    yundalMonth = 0;
                }
                else
                {
                    yundalMonth = lk.GetLeapMonth(Year);
                }

                isLeapMonth = lk.IsLeapMonth(Year, Month);
                if (isLeapMonth || (yundalMonth != 0 && Month > yundalMonth))
                    Month = Month - 1;
            }
            catch
            {
                // The calendar throws for a date outside its supported range. The result is then
                // set to lunar 2049.12.29, and isLeapMonth keeps the value passed in.
                Year = 2049;
                Month = 12;
                Day = 29;
            }
        }

        /// <summary>
        /// The inverse of SolarToLunar: it turns display numbers back into the calendar's month
        /// numbering and returns the solar date at midnight. With GetLeapMonth 5, leap 4 maps to
        /// month 5, normal 4 stays 4, and 5 maps to 6.
        /// </summary>
        public static DateTime LunarToSolar(bool isLeapMonth, int Year, int Month, int Day)
        {
            EastAsianLunisolarCalendar lk = new KoreanLunisolarCalendar();

            int yundalMonth = 0;
            if (lk.GetMonthsInYear(Year) != 12)
            {
                yundalMonth = lk.GetLeapMonth(Year);
                
                if (isLeapMonth)
                {
                    Month++;
                }
                else if (Month > yundalMonth - 1)
                {
                    // Month > yundalMonth - 1 means the display month is at or after the leap
                    // slot, so it shifts up past the leap month.
                    Month++;
                }
            }
            // An out-of-range year, month or day makes ToDateTime throw, and the exception reaches
            // the caller.
            DateTime result = lk.ToDateTime(Year, Month, Day, 0, 0, 0, 0);
            return result;
        }

        /// <summary>
        /// Days in a lunar display month that is not the leap month: from the year's leap month
        /// on, the display month is the calendar's next raw month, as in LunarToSolar.
        /// </summary>
        internal static int GetDaysInLunarMonth(System.Globalization.Calendar lk, int Year, int Month)
        {
            // For example, with GetLeapMonth 5, display month 5 reads calendar month 6, while
            // display month 4 reads month 4.
            if (lk.GetMonthsInYear(Year) != 12 && Month >= lk.GetLeapMonth(Year))
            {
                Month++;
            }
            return lk.GetDaysInMonth(Year, Month);
        }

        /// <summary>
        /// Turns any "yyyy.MM.dd" string into a valid lunar date string by clamping the same
        /// numbers, not by converting the date. Empty input, or input with fewer than three parts,
        /// gives today's Gregorian date string.
        /// </summary>
        private string DateToLunarAllowedDate(string sunnyDateString)
        {
            if (string.IsNullOrEmpty(sunnyDateString))
            {
                return DateTime.Today.ToString("yyyy.MM.dd");
            }
            string[] parseSplit = sunnyDateString.Split('.');
            if (parseSplit.Length < 3)
            {
                return DateTime.Today.ToString("yyyy.MM.dd");;
            }
            try
            {
                int Year = int.Parse(parseSplit[0]);
                int Month = int.Parse(parseSplit[1]);
                int Day = int.Parse(parseSplit[2]);

                // The year is held to 918..2049 and the month to 1..12, then the day is cut to the
                // length of that lunar display month. For example, year 2000, month 2, day 31
                // keeps year 2000 and month 2 but lowers the day to the month's last day.
                if (Year > 2049)
                {
                    Year = 2049;
                }
                else if (Year < 918)
                {
                    Year = 918;
                }
                if (Month > 12)
                {
                    Month = 12;
                }
                else if(Month < 1)
                {
                    Month = 1;
                }
                KoreanLunisolarCalendar lk = new KoreanLunisolarCalendar();
                int max = GetDaysInLunarMonth(lk, Year, Month);
                if (max < Day)
                {
                    Day = max;
                }
                return string.Format("{0:0000}.{1:00}.{2:00}", Year, Month, Day);
            }
            catch
            {
                // A non-numeric part lands here and yields the upper limit 2049.12.29.
                return string.Format("{0:0000}.{1:00}.{2:00}", 2049, 12, 29);
            }
        }

        /// <summary>
        /// Takes a lunar display date and returns true only when its year has a leap month directly
        /// after the given month and Day is at most what GetDaysInMonth reports for calendar month
        /// 13. Every other case, including unparsable input, returns false.
        /// </summary>
        private bool IsLuniDateHasLeapDay(string luniDateString)
        {
            if (string.IsNullOrEmpty(luniDateString))
            {
                return false;
            }
            string[] parseSplit = luniDateString.Split('.');
            if (parseSplit.Length < 3)
            {
                return false;
            }
            try
            {
                int Year = int.Parse(parseSplit[0]);
                int Month = int.Parse(parseSplit[1]);
                int Day = int.Parse(parseSplit[2]);

                KoreanLunisolarCalendar lk = new KoreanLunisolarCalendar();
                if (lk.GetMonthsInYear(Year) != 12)
                {
                    int yundalMonth = lk.GetLeapMonth(Year);
                    // Month + 1 == yundalMonth means the leap month directly follows this display
                    // month, for example month 4 when GetLeapMonth gives 5.
                    if (Month + 1 == yundalMonth && lk.GetDaysInMonth(Year, 13) >= Day)
                    {
                        return true;
                    }
                    return false;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
