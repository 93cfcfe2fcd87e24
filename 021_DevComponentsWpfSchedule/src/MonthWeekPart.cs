/*
 * Lays out and paints one seven-day row of a month-style calendar: a header strip of day labels, a
 * side bar with the week number, and appointment views or other dated children placed in the day
 * columns below them. Setting FirstDayOfWeek starts the flow. Coercion strips the time, and the
 * change handler fills the header labels and week number. MeasureOverride and ArrangeOverride sort
 * the children longest-first and give each one the first row that is free on every day it spans.
 * OnRender paints day backgrounds, draws the column separators, records each day's bounds for
 * GetDateAt, and sets which header go-to buttons and appointment views are visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using CalleVex.Common.Util;
using DevComponents.WpfSchedule.Model;
using CalleVex.Common.Resources;
using CalleVex.Common.Data;
using System.Windows.Markup;


namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Visual part drawing a week in a Month/Outlook-style calendar. 
    /// </summary>
    public class MonthWeekPart : Panel
    {
        #region Public Dependency Properties

        #region BorderBrush
        /// <summary>
        /// Gets or sets brush used to draw outline border.
        /// </summary>
        public static readonly DependencyProperty BorderBrushProperty = DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(MonthWeekPart), new FrameworkPropertyMetadata(null));
        /// <summary>
        /// Gets or sets brush used to draw outline border.
        /// </summary>
        public Brush BorderBrush
        {
            get { return (Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }
        #endregion

        #region FirstDayOfWeek
        /// <summary>
        /// Gets or sets the DateTime value that indicates the first day that appears in week.
        /// </summary>
        public static readonly DependencyProperty FirstDayOfWeekProperty =
            DependencyProperty.Register("FirstDayOfWeek", typeof(DateTime), typeof(MonthWeekPart),
                new FrameworkPropertyMetadata(DateTime.MinValue, FrameworkPropertyMetadataOptions.AffectsRender, OnFirstDayOfWeekChanged, OnCoerceFirstDayOfWeek));
        /// <summary>
        /// Routes coercion to the overridable instance method. A value set on an object that is not
        /// a MonthWeekPart passes through unchanged.
        /// </summary>
        private static object OnCoerceFirstDayOfWeek(DependencyObject o, object value)
        {
            MonthWeekPart part = o as MonthWeekPart;
            if (part != null)
                return part.OnCoerceFirstDayOfWeek((DateTime)value);
            return value;
        }
        /// <summary>
        /// Forwards the old and new dates to the virtual handler, which rebuilds the header and
        /// side bar for the new week.
        /// </summary>
        private static void OnFirstDayOfWeekChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MonthWeekPart part = o as MonthWeekPart;
            if (part != null)
                part.OnFirstDayOfWeekChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }
        /// <summary>
        /// Called when the first day of week is coerced and allows coercion of date to make sure the day falls on start of week.
        /// </summary>
        /// <param name="value">Value to coerce</param>
        /// <returns>Coerced value where date is just date.</returns>
        protected virtual DateTime OnCoerceFirstDayOfWeek(DateTime value)
        {
            // Dropping the time keeps FirstDayOfWeek at midnight. GetDaySpan, the arrange code and
            // GetDateAt all compare against this value or add whole days to it.
            value = value.Date;
            return value;
        }
        /// <summary>
        /// Called when FirstDayOfWeek property has changed.
        /// </summary>
        /// <param name="oldValue">Old value of the property</param>
        /// <param name="newValue">New value of the property</param>
        protected virtual void OnFirstDayOfWeekChanged(DateTime oldValue, DateTime newValue)
        {
            // Starts one day before the week so that each GetHeaderDayContent call, which moves
            // the date forward by a day through its ref parameter, lands on days 1 to 7 in turn.
            // After the seventh call the variable holds the week's last day at midnight, and that
            // value is stored in LastDateOfWeek below.
            DateTime lastDayOfWeek = newValue.AddDays(-1);



            // The lunar text comes from DateHelper and is rebuilt only here. Changing
            // IsSupportLunar alone does not refresh the header until FirstDayOfWeek changes.
            _Header.Day1Content = GetHeaderDayContent(ref lastDayOfWeek);

            _Header.Day1ContentLunar = DateHelper.GetLunarDayFromSolar(lastDayOfWeek, this.IsSupportLunar);
            _Header.Day1ContentDate = lastDayOfWeek;
            _Header.Background = Brushes.Transparent;
            _Header.Day2Content = GetHeaderDayContent(ref lastDayOfWeek);
            _Header.Day2ContentLunar = DateHelper.GetLunarDayFromSolar(lastDayOfWeek, this.IsSupportLunar);
            _Header.Day2ContentDate = lastDayOfWeek;
            _Header.Day3Content = GetHeaderDayContent(ref lastDayOfWeek);
            _Header.Day3ContentLunar = DateHelper.GetLunarDayFromSolar(lastDayOfWeek, this.IsSupportLunar);
            _Header.Day3ContentDate = lastDayOfWeek;
            _Header.Day4Content = GetHeaderDayContent(ref lastDayOfWeek);
            _Header.Day4ContentLunar = DateHelper.GetLunarDayFromSolar(lastDayOfWeek, this.IsSupportLunar);
            _Header.Day4ContentDate = lastDayOfWeek;
            _Header.Day5Content = GetHeaderDayContent(ref lastDayOfWeek);
            _Header.Day5ContentLunar = DateHelper.GetLunarDayFromSolar(lastDayOfWeek, this.IsSupportLunar);
            _Header.Day5ContentDate = lastDayOfWeek;
            _Header.Day6Content = GetHeaderDayContent(ref lastDayOfWeek);
            _Header.Day6ContentLunar = DateHelper.GetLunarDayFromSolar(lastDayOfWeek, this.IsSupportLunar);
            _Header.Day6ContentDate = lastDayOfWeek;
            _Header.Day7Content = GetHeaderDayContent(ref lastDayOfWeek);
            _Header.Day7ContentLunar = DateHelper.GetLunarDayFromSolar(lastDayOfWeek, this.IsSupportLunar);
            _Header.Day7ContentDate = lastDayOfWeek;

            // The week number pads to two digits, so week 5 shows as "05" and week 12 as "12".
            int weekNumber = DateHelper.WeekNumber_Entire4DayWeekRule(newValue);
            _SideBar.WeekString = Res.SCH_Week;
            _SideBar.WeekNumber = weekNumber < 10 ? "0" + weekNumber.ToString() : weekNumber.ToString();

            // The side bar keeps the week's first date in its Tag.
            _SideBar.Tag = newValue;

            // OnIsSelectedAllDayOfWeekChanged reads these two values to select the whole week.
            this.FirstDateOfWeek = newValue;
            this.LastDateOfWeek = lastDayOfWeek;

        }


        /// <summary>
        /// Moves date forward one day and returns that day's label. The label is just the day
        /// number, or the abbreviated month, a dot and the day when the month differs from the day
        /// before. For a week starting on day 30 of a 31-day month, the labels are "30", "31", then
        /// the next month's abbreviation plus ".1", then "2", and so on.
        /// </summary>
        private string GetHeaderDayContent(ref DateTime date)
        {
            string resultContent = "";

            // A week that begins on the 1st also gets the month prefix on its first label, because
            // the day before it belongs to the previous month.
            DateTime returnDate = date.AddDays(1);
            if (returnDate.Month != date.Month)
            {
                resultContent = GetThreeLetterMonth(returnDate) + "." + returnDate.Day.ToString();
            }
            else
            {
                resultContent = returnDate.Day.ToString();
            }

            date = returnDate;
            return resultContent;
        }

        /// <summary>
        /// Builds lunar text through SolarLunarConverter and returns an empty string when lunar
        /// display is off. When the converter returns 1, the text is a month label: an optional
        /// leap-month prefix, then either the month number with the month suffix resource (Asian
        /// languages) or DateHelper's month string. For any other result, the lunar day number
        /// follows a lunar-month marker in parentheses, or "(-)" for other languages.
        /// </summary>
        internal static string GetLunarDayFromSolar(DateTime date, bool isSupportLunar)
        {
            if (isSupportLunar == false)
            {
                return "";
            }

            string resultContent = "";

            bool isLeapMonth = false;
            int lunarYear = 0;
            int lunarMonth = 0;
            int lunarDate = 0;

            int flag = 0;

            flag = SolarLunarConverter.SolarToLunarCalendar(date.Year, date.Month, date.Day, out isLeapMonth, out lunarYear, out lunarMonth, out lunarDate);
            if (flag == 1)
            {
                if (IsAsianContry() == true)
                {
                    resultContent = string.Format("{0}{1}{2}", isLeapMonth ? Res.SCH_OutlookStyle_LeapMonth : "", lunarMonth, Res.SCH_OutlookStyle_Month);
                }
                else
                {
                    resultContent = string.Format("{0}{1}", isLeapMonth ? Res.SCH_OutlookStyle_LeapMonth : "", DateHelper.GetMonthStringFromInt(lunarMonth));
                }
            }
            else
            {
                if (IsAsianContry() == true)
                {
                    resultContent = "(" + Res.SCH_OutlookStyle_LunarMonth + ")" + lunarDate.ToString();
                }
                else
                {
                    resultContent = "(-)" + lunarDate.ToString();
                }
            }

            return resultContent;
        }

        /// <summary>
        /// Compares the upper-cased RegistryManager.LanguageCulture with the Korean, Japanese and
        /// three Chinese culture codes. Any other value, including a different case-insensitive
        /// form of a region, counts as non-Asian.
        /// </summary>
        private static bool IsAsianContry()
        {

            string language = RegistryManager.LanguageCulture;
            language = language.ToUpper();

            if (language == "KO-KR"
                || language == "JA-JP"
                || language == "ZH-CN"
                || language == "ZH-HK"
                || language == "ZH-TW")
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Takes the abbreviated month name from ScheduleSettings' active culture, so its length
        /// and spelling depend on that culture rather than always being three letters.
        /// </summary>
        private string GetThreeLetterMonth(DateTime date)
        {
            System.Globalization.CultureInfo culture = ScheduleSettings.GetActiveCulture();
            return culture.DateTimeFormat.GetAbbreviatedMonthName(date.Month);
        }

        /// <summary>
        /// Gets or sets the DateTime value that indicates the first day that appears in week.
        /// </summary>
        public DateTime FirstDayOfWeek
        {
            get { return (DateTime)GetValue(FirstDayOfWeekProperty); }
            set { SetValue(FirstDayOfWeekProperty, value); }
        }
        #endregion
        #region DateSelectionStart
        /// <summary>
        /// Identifies the DateSelectionStart dependency property.
        /// </summary>
        public static readonly DependencyProperty DateSelectionStartProperty = DependencyProperty.Register("DateSelectionStart", typeof(DateTime?), typeof(MonthWeekPart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Gets ot sets the start of the date selection.
        /// </summary>
        public DateTime? DateSelectionStart
        {
            get { return (DateTime?)GetValue(DateSelectionStartProperty); }
            set { SetValue(DateSelectionStartProperty, value); }
        }
        #endregion
        #region DateSelectionEnd
        /// <summary>
        /// Identifies the DateSelectionEnd dependency property.
        /// </summary>
        public static readonly DependencyProperty DateSelectionEndProperty = DependencyProperty.Register("DateSelectionEnd", typeof(DateTime?), typeof(MonthWeekPart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Gets ot sets the end of the date selection.
        /// </summary>
        public DateTime? DateSelectionEnd
        {
            get { return (DateTime?)GetValue(DateSelectionEndProperty); }
            set { SetValue(DateSelectionEndProperty, value); }
        }
        #endregion
        #region SelectionBackground

        /// <summary>
        /// Identifies the SelectionBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectionBackgroundProperty = DependencyProperty.Register("SelectionBackground", typeof(Brush), typeof(MonthWeekPart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Gets or sets the background used to display date selection.
        /// </summary>
        public Brush SelectionBackground
        {
            get { return (Brush)GetValue(SelectionBackgroundProperty); }
            set { SetValue(SelectionBackgroundProperty, value); }
        }
        #endregion
        #region InactiveMonthBackground

        /// <summary>
        /// Identifies the InactiveMonthBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty InactiveDayBackgroundProperty = DependencyProperty.Register("InactiveDayBackground", typeof(Brush), typeof(MonthWeekPart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Gets or sets the background used to display dates with inactive day background.
        /// </summary>
        public Brush InactiveDayBackground
        {
            get { return (Brush)GetValue(InactiveDayBackgroundProperty); }
            set { SetValue(InactiveDayBackgroundProperty, value); }
        }
        #endregion
        #region CurrentDayBackground

        /// <summary>
        /// Identifies the CurrentDayBackground dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentDayBackgroundProperty = DependencyProperty.Register("CurrentDayBackground", typeof(Brush), typeof(MonthWeekPart), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Gets or sets the background used to display today heading.
        /// </summary>
        public Brush CurrentDayBackground
        {
            get { return (Brush)GetValue(CurrentDayBackgroundProperty); }
            set { SetValue(CurrentDayBackgroundProperty, value); }
        }

        #endregion

        #region IsSupportLunar

        /// <summary>
        /// Identifies the IsSupportLunar dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSupportLunarProperty = DependencyProperty.Register("IsSupportLunar", typeof(bool), typeof(MonthWeekPart), new PropertyMetadata(false));
        /// <summary>
        /// Gets or sets a value indicating whether to display Lunar in HeaderCell
        /// </summary>
        public bool IsSupportLunar
        {
            get { return (bool)GetValue(IsSupportLunarProperty); }
            set { SetValue(IsSupportLunarProperty, value); }
        }
        #endregion

        #region IsSelectedAllDayOfWeek
        /// <summary>
        /// Identifies the IsSelectedAllDayOfWeek dependency property.
        /// </summary>
        public static readonly DependencyProperty IsSelectedAllDayOfWeekProperty = DependencyProperty.Register("IsSelectedAllDayOfWeek", typeof(bool), typeof(MonthWeekPart), new PropertyMetadata(false, OnIsSelectedAllDayOfWeekChanged));
        /// <summary>
        /// Gets or sets a value indicating whether to set the date selection range in the each DayOfWeek.
        /// </summary>
        public bool IsSelectedAllDayOfWeek
        {
            get { return (bool)GetValue(IsSelectedAllDayOfWeekProperty); }
            set { SetValue(IsSelectedAllDayOfWeekProperty, value); }
        }

        /// <summary>
        /// Called on every change of IsSelectedAllDayOfWeek, whether it turns on or off.
        /// </summary>
        private static void OnIsSelectedAllDayOfWeekChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MonthWeekPart part = o as MonthWeekPart;
            if (part != null)
                part.OnIsSelectedAllDayOfWeekChanged((bool)e.NewValue);
        }

        /// <summary>
        /// Called when the IsSelectedAllDayOfWeek Property has changed.
        /// </summary>
        /// <param name="isValue">New value of IsSelectedAllDayOfWeek Property</param>
        protected virtual void OnIsSelectedAllDayOfWeekChanged(bool isValue)
        {
            // Both directions of the toggle select the full stored week range on the owning
            // MonthCalendarView. The new value itself is not consulted.
            this.MonthCalendarView.SetDateSelection(this.FirstDateOfWeek, this.LastDateOfWeek);
        }
        #endregion

        /// <summary>
        /// Cleared and refilled on each OnRender with the days painted with the selection brush, so
        /// it reflects only the most recent render.
        /// </summary>
        public List<DateTime> SelectedDate { get; set; }
        #endregion

        /// <summary>
        /// GotoDate command definition.
        /// </summary>
        public static RoutedCommand GotoDateCommand = new RoutedCommand("GotoDate", typeof(MonthWeekPartHeader));

        #region Private Variables
        /// <summary>
        /// The header and side bar are direct visual and logical children that are kept outside the
        /// Children collection. VisualChildrenCount, GetVisualChild and LogicalChildren account for
        /// them separately.
        /// </summary>
        internal MonthWeekPartHeader _Header;
        private MonthWeekPartSideBar _SideBar;
        /// <summary>
        /// Created lazily by GetMultiDaySorter and reused for every sort.
        /// </summary>
        private MultiDaySorter _MultiDaySorter;
        /// <summary>
        /// Owning month view. OnRender, IsDateInactive, the side bar click and the go-to command
        /// all read it.
        /// </summary>
        private MonthCalendarView _MonthCalendarView;
        private CommandBinding _GotoDateCommandBinding = null;

        /// <summary>
        /// Pulls the border brush from a theme resource key so that it follows resource changes. It
        /// then builds the header and side bar, registers the go-to command for this element and
        /// hooks the side bar click.
        /// </summary>
        public MonthWeekPart()
        {
            // Default values of the properties
            this.SetResourceReference(BorderBrushProperty, new ComponentResourceKey(typeof(ScheduleColors), ScheduleColors.MonthWeekDayBorder));

            // Create the visual objects used to create the parent control
            _Header = new MonthWeekPartHeader();
            // Adding the child both visually and logically lets it render, inherit properties and
            // resolve resources even though it is not in Children.
            this.AddVisualChild(_Header);
            this.AddLogicalChild(_Header);
            _SideBar = new MonthWeekPartSideBar();
            this.AddVisualChild(_SideBar);
            this.AddLogicalChild(_SideBar);

            this.SnapsToDevicePixels = true;

            this.ClipToBounds = true;

            if (_GotoDateCommandBinding == null)
                _GotoDateCommandBinding = new CommandBinding(GotoDateCommand, ExecuteGotoDate, CanExecuteGotoDate);
            this.CommandBindings.Add(_GotoDateCommandBinding);

            // The preview handler runs before the side bar's own handling and marks the event
            // handled, so a click on the side bar only toggles whole-week selection.
            _SideBar.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(_SideBar_PreviewMouseLeftButtonDown);

            // Created here so OnRender can clear it without a null check.
            this.SelectedDate = new List<DateTime>();

        }

        /// <summary>
        /// Each click flips the flag, so the property always changes and its callback selects the
        /// week. Clearing SelectedDayOfWeek drops any column selection that OnRender would
        /// otherwise paint first.
        /// </summary>
        void _SideBar_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsSelectedAllDayOfWeek = !IsSelectedAllDayOfWeek;

            this.MonthCalendarView.SelectedDayOfWeek = null;
            e.Handled = true;
        }
        #endregion
        #region Panel Related

        /// <summary>
        /// Creates and returns MonthWeekPartUIElementCollection
        /// </summary>
        /// <param name="logicalParent">Logical parent object.</param>
        /// <returns>New MonthWeekPartUIElementCollection</returns>
        protected override UIElementCollection CreateUIElementCollection(FrameworkElement logicalParent)
        {
            // Appointment views and other children added through Children go into this custom
            // collection, created with this panel and the logical parent.
            return new MonthWeekPartUIElementCollection(this, logicalParent);
        }

        /// <summary>
        /// Pixels trimmed from an item's edge when that edge falls inside the week. Measure and
        /// arrange use the same value so the widths match.
        /// </summary>
        private int ContentPadding { get { return 7; } }

        /// <summary>
        /// Measures visual children.
        /// </summary>
        /// <param name="availableSize">Size available to layout children in.</param>
        /// <returns>Size required to layout children.</returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // Measure header and side-bar so we know how much space is available for the content
            _SideBar.Measure(availableSize);

            // The header sits to the right of the side bar, so it gets the remaining width. With
            // unlimited width it is measured against the full size.
            if (!Double.IsPositiveInfinity(availableSize.Width))
            {
                Size size = availableSize;
                size.Width -= _SideBar.DesiredSize.Width;
                _Header.Measure(size);
            }
            else
            {
                _Header.Measure(availableSize);
            }

            // Sorting longest-first keeps measure order the same as arrange order. The content
            // area is then the full size minus the rounded-up side bar width and header height,
            // clamped at zero. Under 7 px in either direction, the base measure is returned and
            // the dated children stay unmeasured.
            List<UIElement> children = GetSortedChildrenList();

            // Available size for children...
            Size s = new System.Windows.Size(Math.Max(0, availableSize.Width - Math.Ceiling(_SideBar.DesiredSize.Width)),
                                            Math.Max(0, availableSize.Height - Math.Ceiling(_Header.DesiredSize.Height))
                                            );

            // No room to layout...
            if (s.Width < 7 || s.Height < 7)
                return base.MeasureOverride(availableSize);

            // With a 700 px content area each day column is 100 px wide.
            double dayWidth = s.Width / 7;
            DateTime firstDayOfWeek = this.FirstDayOfWeek;
            // Adding 6.5 days lands in the middle of the seventh day before the end-of-day step,
            // so the limit stays on that day for any first day at midnight.
            DateTime lastDayOfWeek = DateTimeHelper.EndOfDay(firstDayOfWeek.Date.AddDays(6.5));

            foreach (UIElement child in children)
            {
                AppointmentView view = child as AppointmentView;
                if (view != null)
                {
                    // These flags record whether the item starts or ends inside this week.
                    // GetViewRectangle reads them during arrange to decide which edges get
                    // padding.
                    if (view.StartTime != null)
                        view.StartTimeInView = (view.StartTime >= firstDayOfWeek);
                    if (view.EndTime != null)
                        view.EndTimeInView = (view.EndTime <= lastDayOfWeek);
                    int daySpan = GetDaySpan(view);
                    if (daySpan > 0)
                    {
                        // A 3-day item that both starts and ends inside the week is measured at
                        // 300 - 7 - 7 = 286 px with 100 px columns. An item that runs past either
                        // side keeps the full width on that side.
                        Size ss = new Size(daySpan * dayWidth, s.Height);
                        if (view.StartTime >= firstDayOfWeek)
                            ss.Width = Math.Max(1, ss.Width - ContentPadding);
                        if (view.EndTime <= lastDayOfWeek)
                            ss.Width = Math.Max(1, ss.Width - ContentPadding);
                        view.Measure(ss);
                    }
                }
                else
                {
                    // A child with both attached start and end times is sized by its span. A span
                    // of 0 cannot come out of GetDaySpan once both times are set, so that branch
                    // measures at full size. A child without dates is given the whole content
                    // area.
                    if (HasDateAssigned(child))
                    {
                        int daySpan = GetDaySpan(child);
                        if (daySpan == 0)
                            child.Measure(s);
                        else
                        {
                            Size size = new Size(daySpan * dayWidth, s.Height);
                            if (CalendarView.GetStartTime(child) >= firstDayOfWeek)
                                size.Width = Math.Max(1, size.Width - ContentPadding);
                            if (CalendarView.GetEndTime(child) <= lastDayOfWeek)
                                size.Width = Math.Max(1, size.Width - ContentPadding);
                            child.Measure(size);
                        }
                    }
                    else
                        child.Measure(s);
                }
            }

            // An unbounded dimension is replaced by the header and side bar sizes added together.
            // A bounded one is returned as given, so the panel takes all offered space.
            Size availableSize2 = availableSize;
            if (Double.IsPositiveInfinity(availableSize2.Width))
                availableSize2.Width = Math.Ceiling(_SideBar.DesiredSize.Width + _Header.DesiredSize.Width);
            if (Double.IsPositiveInfinity(availableSize2.Height))
                availableSize2.Height = Math.Ceiling(_SideBar.DesiredSize.Height + _Header.DesiredSize.Height);

            return availableSize2;
        }

        /// <summary>
        /// True only when both attached times from CalendarView are set. Children without them fill
        /// the whole content area.
        /// </summary>
        private bool HasDateAssigned(UIElement item)
        {
            return (CalendarView.GetStartTime(item) != null && CalendarView.GetEndTime(item) != null);
        }

        /// <summary>
        /// Counts the calendar days an item covers within this week. The start is clamped to the
        /// week's first midnight and the end to one second before the following week. Any time
        /// after midnight on the end is pushed to the end of that day. Example: day 3 at 09:00 to
        /// day 5 at 10:00 gives a little under 3 days, so Ceiling returns 3. Ending exactly at
        /// midnight of day 5 gives exactly 2, so that day is not counted. It returns 0 when a time
        /// is missing.
        /// </summary>
        private int GetDaySpan(UIElement elem)
        {
            DateTime start;
            DateTime end;
            AppointmentView view = elem as AppointmentView;
            if (view != null)
            {
                if (view.StartTime == null || view.EndTime == null)
                    return 0;

                start = (DateTime)view.StartTime;
                end = (DateTime)view.EndTime;
            }
            else
            {
                if (CalendarView.GetStartTime(elem) != null)
                    start = (DateTime)CalendarView.GetStartTime(elem);
                else
                    return 0;

                if (CalendarView.GetEndTime(elem) != null)
                    end = (DateTime)CalendarView.GetEndTime(elem);
                else
                    return 0;
            }

            DateTime visibleWeekStartTime = FirstDayOfWeek;
            DateTime visibleWeekEndTime = visibleWeekStartTime.Date.AddDays(7).AddSeconds(-1);

            DateTime st = start.Date < FirstDayOfWeek.Date ? FirstDayOfWeek.Date : start.Date;
            DateTime et = end > visibleWeekEndTime ? visibleWeekEndTime : end;

            // An end of exactly midnight is left alone, so an item ending at the start of a day
            // does not claim that day.
            if (et.Hour > 0 || et.Minute > 0 || et.Second > 0)
                et = DateTimeHelper.EndOfDay(et);

            // A start and end on the same midnight still count as one day. An item that ends
            // before the week starts gives a negative count, and callers skip any count that is
            // not positive.
            if (st.CompareTo(et) != 0)
                return (int)Math.Ceiling(et.Subtract(st).TotalDays);

            return 1;
        }

        /// <summary>
        /// Arranges visual children.
        /// </summary>
        /// <param name="finalSize">Size range in which individual children should be layed out.</param>
        /// <returns>Size that was actually used to layout the visual children.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Sizes are rounded to whole pixels. The header is placed one pixel left of the side
            // bar's right edge and the side bar one pixel above the header's bottom, so their
            // borders overlap rather than doubling.
            Size headerSize = _Header.DesiredSize;
            Size headerArrangeSize = new System.Windows.Size(Math.Round(headerSize.Width), Math.Round(_Header.DesiredSize.Height));

            Size horizontalScrollBarSize = _SideBar.DesiredSize;
            Size sideBarSize = new System.Windows.Size(Math.Round(horizontalScrollBarSize.Width), Math.Round(_SideBar.DesiredSize.Height));

            _Header.Arrange(new System.Windows.Rect(sideBarSize.Width - 1, 0, finalSize.Width - sideBarSize.Width + 1, headerArrangeSize.Height));
            _SideBar.Arrange(new System.Windows.Rect(0, headerArrangeSize.Height-1, sideBarSize.Width, finalSize.Height - headerArrangeSize.Height + 1));

            // The content area takes what is left to the right of the side bar and below the
            // header, one pixel narrower for the right outline, and never has a negative size.
            Rect availRect = new Rect(sideBarSize.Width, headerArrangeSize.Height, Math.Max(0, finalSize.Width - sideBarSize.Width-1), Math.Max(0, finalSize.Height - headerArrangeSize.Height));

            List<UIElement> children = GetSortedChildrenList();

            // One list per day of the week. Each list holds the row numbers already taken on that
            // day and stays null until a row is recorded there.
            List<double>[] dayOffsetIndex = new List<double>[7];

            // Children come longest-first, so multi-day bars take the top rows before single-day
            // items fill the gaps below them.
            foreach (UIElement elem in children)
            {
                AppointmentView view = elem as AppointmentView;
                if (view != null)
                {
                    Rect rectView = GetViewRectangle(view, availRect, ref dayOffsetIndex);
                    if (rectView.IsEmpty)
                        continue;
                    view.Arrange(rectView);
                }
                else
                {
                    if (HasDateAssigned(elem))
                    {
                        Rect rectView = GetViewRectangle(elem, availRect, ref dayOffsetIndex);
                        if (rectView.IsEmpty)
                            continue;
                        elem.Arrange(rectView);
                    }
                    else
                        elem.Arrange(availRect);
                }

                // availRect is not changed in the loop, so this ends it only when the content area
                // had no height from the start.
                if (availRect.Height <= 0)
                    break;
            }

            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Pixel-stacking form: each day keeps a running height, and the item is placed below the
        /// tallest of the days it spans. With a content X of 40 and 100 px columns, an item
        /// starting on day 2 and spanning 3 days begins at 240 and is 300 wide. That becomes 247
        /// and 293 with an in-week start, then 286 with an in-week end.
        /// </summary>
        private Rect GetViewRectangle(AppointmentView view, Rect contentRect, ref double[] dayOffsets)
        {
            double dayWidth = contentRect.Width / 7;

            DateTime start;
            if (view.StartTime == null || view.EndTime == null)
                return Rect.Empty;

            start = (view.StartTime < FirstDayOfWeek) ? FirstDayOfWeek.Date : ((DateTime)view.StartTime).Date;
            int span = GetDaySpan(view);
            if (span <= 0)
                return Rect.Empty;

            // Both dates are midnights, so this is a whole-day index from 0 to 6 for items that
            // start inside the week.
            int firstViewDay = (int)Math.Ceiling(start.Date.Subtract(FirstDayOfWeek.Date).TotalDays);
            Rect rect = new Rect(contentRect.X + Math.Floor(firstViewDay * dayWidth), contentRect.Y + GetMaxDayOffsetInRange(ref dayOffsets, firstViewDay, firstViewDay + span - 1), Math.Floor(dayWidth * span), view.DesiredSize.Height);

            if (view.StartTimeInView)
            {
                rect.X += ContentPadding;
                rect.Width -= ContentPadding;
            }
            if (view.EndTimeInView)
                rect.Width -= ContentPadding;

            // The item's own height is added to every spanned day, so the next item touching any
            // of them stacks beneath it.
            IncreaseDayOffsetInSpan(ref dayOffsets, firstViewDay, firstViewDay + (span - 1), rect.Height);
            return rect;
        }

        /// <summary>
        /// Like the AppointmentView form, but it also accepts plain children with attached times. A
        /// plain child missing either time gets the whole content area, and edge padding applies
        /// only to appointment views.
        /// </summary>
        private Rect GetViewRectangle(UIElement elem, Rect contentRect, ref double[] dayOffsets)
        {
            double dayWidth = contentRect.Width / 7;

            DateTime start;
            AppointmentView view = elem as AppointmentView;
            if (view != null)
            {
                // If range is empty then exit the method...
                if (view.StartTime == null || view.EndTime == null)
                    return Rect.Empty;

                start = (DateTime)view.StartTime;
            }
            else
            {
                if (CalendarView.GetStartTime(elem) != null)
                    start = (DateTime)CalendarView.GetStartTime(elem);
                else
                    return contentRect;

                if (CalendarView.GetEndTime(elem) == null)
                    return contentRect;
            }

            // A start before the week moves to the week's first midnight. Otherwise the time of
            // day is kept, and the Ceiling on the date difference below still gives a whole-day
            // index.
            start = (start < FirstDayOfWeek) ? FirstDayOfWeek.Date : start;
            int span = GetDaySpan(elem);

            int firstViewDay = (int)Math.Ceiling(start.Date.Subtract(FirstDayOfWeek.Date).TotalDays);
            Rect rect = new Rect(contentRect.X + Math.Floor(firstViewDay * dayWidth), contentRect.Y + GetMaxDayOffsetInRange(ref dayOffsets, firstViewDay, firstViewDay + span - 1), Math.Floor(dayWidth * span), elem.DesiredSize.Height);
            if (view != null)
            {
                if (view.StartTimeInView)
                {
                    rect.X += ContentPadding;
                    rect.Width -= ContentPadding;
                }
                if (view.EndTimeInView)
                    rect.Width -= ContentPadding;
            }

            IncreaseDayOffsetInSpan(ref dayOffsets, firstViewDay, firstViewDay + (span - 1), rect.Height);
            return rect;
        }

        /// <summary>
        /// Returns the largest running height among days start to end inclusive, or 0 when none has
        /// been used.
        /// </summary>
        private double GetMaxDayOffsetInRange(ref double[] dayOffsets, int start, int end)
        {
            double offset = 0;
            for (int i = start; i <= end; i++)
            {
                offset = Math.Max(offset, dayOffsets[i]);
            }
            return offset;
        }

        /// <summary>
        /// Adds height to each day from start to end inclusive.
        /// </summary>
        private void IncreaseDayOffsetInSpan(ref double[] dayOffsets, int start, int end, double height)
        {
            for (int i = start; i <= end; i++)
            {
                dayOffsets[i] += height;
            }
        }

        /// <summary>
        /// Row-based form used by ArrangeOverride. The Y position is the first free row across the
        /// spanned days times this view's desired height, and the same row is then recorded on each
        /// spanned day. Horizontal placement and padding follow the same numbers as the
        /// pixel-stacking form.
        /// </summary>
        private Rect GetViewRectangle(AppointmentView view, Rect contentRect, ref List<double>[] dayOffsetIndex)
        {
            double dayWidth = contentRect.Width / 7;

            DateTime start;
            if (view.StartTime == null || view.EndTime == null)
                return Rect.Empty;

            start = (view.StartTime < FirstDayOfWeek) ? FirstDayOfWeek.Date : ((DateTime)view.StartTime).Date;
            int span = GetDaySpan(view);
            if (span <= 0)
                return Rect.Empty;

            // Rows are counted as whole slots and converted with the current item's height. The
            // vertical positions line up as a grid when items share one height.
            int firstViewDay = (int)Math.Ceiling(start.Date.Subtract(FirstDayOfWeek.Date).TotalDays);
            Rect rect = new Rect(contentRect.X + Math.Floor(firstViewDay * dayWidth),
                contentRect.Y + GetMaxDayOffsetInRange(ref dayOffsetIndex, firstViewDay, firstViewDay + span - 1, view.DesiredSize.Height),
                Math.Floor(dayWidth * span), view.DesiredSize.Height);

            if (view.StartTimeInView)
            {
                rect.X += ContentPadding;
                rect.Width -= ContentPadding;
            }
            if (view.EndTimeInView)
                rect.Width -= ContentPadding;

            IncreaseDayOffsetInSpan(ref dayOffsetIndex, firstViewDay, firstViewDay + (span - 1), rect.Height);
            return rect;
        }

        /// <summary>
        /// Row-based form for any child. A plain child missing a time gets the whole content area.
        /// The span from GetDaySpan picks the day range for the row search and recording.
        /// </summary>
        private Rect GetViewRectangle(UIElement elem, Rect contentRect, ref List<double>[] dayOffsetIndex)
        {
            double dayWidth = contentRect.Width / 7;

            DateTime start;
            AppointmentView view = elem as AppointmentView;
            if (view != null)
            {
                // If range is empty then exit the method...
                if (view.StartTime == null || view.EndTime == null)
                    return Rect.Empty;

                start = (DateTime)view.StartTime;
            }
            else
            {
                if (CalendarView.GetStartTime(elem) != null)
                    start = (DateTime)CalendarView.GetStartTime(elem);
                else
                    return contentRect;

                if (CalendarView.GetEndTime(elem) == null)
                    return contentRect;
            }

            // The start is clamped to the week's first midnight so firstViewDay is never negative
            // for items that began earlier.
            start = (start < FirstDayOfWeek) ? FirstDayOfWeek.Date : start;
            int span = GetDaySpan(elem);

            int firstViewDay = (int)Math.Ceiling(start.Date.Subtract(FirstDayOfWeek.Date).TotalDays);
            Rect rect = new Rect(contentRect.X + Math.Floor(firstViewDay * dayWidth),
                contentRect.Y + GetMaxDayOffsetInRange(ref dayOffsetIndex, firstViewDay, firstViewDay + span - 1, elem.DesiredSize.Height),
                Math.Floor(dayWidth * span), elem.DesiredSize.Height);
            if (view != null)
            {
                if (view.StartTimeInView)
                {
                    rect.X += ContentPadding;
                    rect.Width -= ContentPadding;
                }
                if (view.EndTimeInView)
                    rect.Width -= ContentPadding;
            }

            IncreaseDayOffsetInSpan(ref dayOffsetIndex, firstViewDay, firstViewDay + (span - 1), rect.Height);
            return rect;
        }

        /// <summary>
        /// Finds the lowest row that is free on every spanned day and converts it to a Y offset.
        /// Row 1 maps to 0, and row 3 at 20 px maps to 40.
        /// </summary>
        private double GetMaxDayOffsetInRange(ref List<double>[] dayOffsetIndex, int start, int end, double height)
        {
            return (GetFreeRowInRange(dayOffsetIndex, start, end) - 1) * height;
        }

        /// <summary>
        /// Returns the lowest row number, starting from 1, not taken on any day of the range.
        /// </summary>
        private double GetFreeRowInRange(List<double>[] dayOffsetIndex, int start, int end)
        {
            // Rows start at 1. When a spanned day already holds the current row, the row goes up
            // and the scan restarts at start. Example: day 0 holds rows 1 and 2 and day 1 holds
            // row 1. Searching days 0 to 1 rejects 1, then 2, and returns 3 because neither day
            // holds it.
            double row = 1;
            for (int i = start; i <= end; i++)
            {
                if (dayOffsetIndex[i] != null && dayOffsetIndex[i].Contains(row))
                {
                    row++;
                    // Setting i to start - 1 makes the loop's increment resume at start, so every
                    // day is checked again for the new row.
                    i = start - 1;
                }
            }
            return row;
        }

        private void IncreaseDayOffsetInSpan(ref List<double>[] dayOffsetIndex, int start, int end, double height)
        {
            // The row is searched again here rather than passed in. Because nothing was recorded
            // between the two calls, it matches the row used for the Y position. The height
            // argument is not used in this form, since only row numbers are stored.
            double offset = GetFreeRowInRange(dayOffsetIndex, start, end);
            for (int i = start; i <= end; i++)
            {
                if (dayOffsetIndex[i] == null)
                {
                    dayOffsetIndex[i] = new List<double>();
                }
                dayOffsetIndex[i].Add(offset);
            }
        }

        /// <summary>
        /// Copies InternalChildren into a new list so the sort does not reorder the panel's own
        /// collection.
        /// </summary>
        private List<UIElement> GetSortedChildrenList()
        {
            List<UIElement> children = new List<UIElement>(this.InternalChildren.Count);
            foreach (UIElement elem in this.InternalChildren)
                children.Add(elem);

            children.Sort(GetMultiDaySorter());

            return children;
        }

        /// <summary>
        /// One sorter instance is reused for each layout and render pass.
        /// </summary>
        private IComparer<UIElement> GetMultiDaySorter()
        {
            if (_MultiDaySorter == null)
                _MultiDaySorter = new MultiDaySorter();
            return _MultiDaySorter;
        }
        #endregion
        #region Visual Tree Related

        /// <summary>
        /// Gets the number of visual children.
        /// </summary>
        protected override int VisualChildrenCount { get { return base.VisualChildrenCount + 2; } }

        /// <summary>
        /// Returns visual child in the specific index.
        /// </summary>
        /// <param name="index">0 Based index of visual child to return.</param>
        /// <returns>Child scroll bar</returns>
        protected override Visual GetVisualChild(int index)
        {
            // Base children keep indexes 0 to count-1. The header and side bar follow at count and
            // count+1, matching the +2 in VisualChildrenCount.
            int otherCount = base.VisualChildrenCount;
            if (index == otherCount) return _Header;
            if (index == otherCount + 1) return _SideBar;

            return base.GetVisualChild(index);
        }
        #endregion
        #region Rendering

        /// <summary>
        /// Called when control is rendered.
        /// </summary>
        /// <param name="dc">Drawing context</param>
        protected override void OnRender(DrawingContext dc)
        {
            try
            {
                base.OnRender(dc);
                // Refilled below with each day painted with the selection brush during this pass.
                SelectedDate.Clear();

                // Setup clipping region so nothing renders outside the control...
                dc.PushClip(new RectangleGeometry(new Rect(_SideBar.RenderSize.Width,
                    _Header.RenderSize.Height,
                    RenderSize.Width,
                    RenderSize.Height)));

                // Make sure we have solid background..
                if (this.Background == null)
                    dc.DrawRectangle(Brushes.White, null, new Rect(this.RenderSize));

                // Now draw the outline around the visual areas...
                if (this.BorderBrush != null)
                {
                    // Everything from here through the week-string switch runs only when
                    // BorderBrush is set. Without a brush, the day backgrounds, _DayBounds, the
                    // go-to button visibility and the side bar layout are not updated.
                    Pen outlinePen = new Pen(this.BorderBrush, 1);
                    // Bottom Outline...
                    dc.DrawLine(outlinePen, new Point(_SideBar.RenderSize.Width - 0.5, this.RenderSize.Height - 0.4), new Point(this.RenderSize.Width, this.RenderSize.Height - 0.5));
                    // Right Outline...
                    dc.DrawLine(outlinePen, new Point(this.RenderSize.Width - 0.5, _Header.RenderSize.Height - 0.5), new Point(this.RenderSize.Width - 0.5, this.RenderSize.Height - 0.5));

                    //// Split lines and precalculate clipping parts.
                    Rect calRect = new Rect(_SideBar.RenderSize.Width,
                                            _Header.RenderSize.Height - 1,
                                            _Header.RenderSize.Width - 2,
                                            this.RenderSize.Height - _Header.RenderSize.Height + 1);
                    // The calendar area starts one pixel above the content so the day fills meet
                    // the header border. Its width follows the header's rendered width minus 2.
                    double dayWidth = calRect.Width / 7;
                    Point p1 = new Point(calRect.X, calRect.Y);
                    Point p2 = new Point(calRect.X, calRect.Bottom);
                    double x = calRect.X;
                    // Only the first column's bounds are stored here. Columns 1 to 6 are stored in
                    // the separator loop, starting at each line.
                    _DayBounds[0] = new Rect(p1.X, p1.Y, dayWidth, calRect.Height);
                    // day walks through the seven midnights of the week alongside the column's x
                    // position.
                    DateTime day = FirstDayOfWeek;

                    DateTime? start = DateSelectionStart;
                    DateTime? end = DateSelectionEnd;
                    Brush selectionBackground = SelectionBackground;
                    Brush inactiveDayBackground = InactiveDayBackground;
                    Brush currentDayBackground = CurrentDayBackground;

                    // i runs from 1 to 7 because SetVisibilityGotoButton maps it straight onto the
                    // header's Day1 to Day7 properties.
                    for (int i = 1; i <= 7; i++)
                    {
                        // Each fill starts 1.5 px left of the rounded-up column edge and is half a
                        // pixel wider, so neighbouring fills overlap under the separator lines.
                        Rect dayRectangle = new Rect(Math.Ceiling(x) - 1.5, calRect.Y, Math.Ceiling(dayWidth) + 0.5, calRect.Height - 0.5);

                        if (selectionBackground != null && start != null && end != null)
                        {
                            // Column selection: when the month view has a chosen weekday, a day
                            // with that weekday inside the view's date range is painted as
                            // selected. This happens only if the selection start has the same year
                            // and month as the day. It then skips the range, inactive and today
                            // checks.
                            if (this.MonthCalendarView.SelectedDayOfWeek != null)
                            {
                                if (this.MonthCalendarView.SelectedDayOfWeek == day.DayOfWeek
                                    && this.MonthCalendarView.SelectedDayOfWeek != null
                                    && day >= this.MonthCalendarView.StartDate && day <= this.MonthCalendarView.EndDate)
                                {

                                    // The year and month check limits column selection to days of
                                    // the selection start's month. Other days of that weekday fall
                                    // through to the normal checks.
                                    if (((DateTime)start).Year == day.Year)
                                    {
                                        if (((DateTime)start).Month == day.Month)
                                        {
                                            dc.DrawRectangle(selectionBackground, null, dayRectangle);
                                            this.SelectedDate.Add(day);
                                            this.SetVisibilityGotoButton(day, dayRectangle.Height, i);
                                            x += dayWidth;
                                            day = day.AddDays(1);
                                            // The column counter and date must move forward here
                                            // as well, because continue skips the updates at the
                                            // bottom of the loop.
                                            continue;
                                        }
                                    }



                                }
                            }
                        }

                        // The range check works in either direction, so a selection dragged
                        // backwards, with end before start, paints the same days.
                        if (selectionBackground != null && start != null && end != null && ((day >= start && day <= end) || (day >= end && day <= start)))
                        {
                            dc.DrawRectangle(selectionBackground, null, dayRectangle);
                            this.SelectedDate.Add(day);
                        }
                        else if (inactiveDayBackground != null && IsDateInactive(day))
                        {
                            // Used for days outside the month and year of
                            // MonthCalendarView.StartDate, or for every day when no month view is
                            // set.
                            dc.DrawRectangle(inactiveDayBackground, null, dayRectangle);
                        }
                        else if (day == DateTime.Today)
                        {
                            // The brush may be null. In that case no fill is drawn for today.
                            dc.DrawRectangle(currentDayBackground, null, dayRectangle);
                        }

                        // Called for every column, painted or not, so header buttons and
                        // appointment visibility are refreshed on each render.
                        this.SetVisibilityGotoButton(day, dayRectangle.Height, i);


                        x += dayWidth;
                        day = day.AddDays(1);
                    }
                    // Six separators go between the seven columns. The outer edges come from the
                    // header, the side bar and the right outline.
                    x = calRect.X;
                    for (int i = 1; i < 7; i++)
                    {
                        x += dayWidth;
                        // Placing the line on a half pixel after rounding keeps a 1 px line on one
                        // device pixel column.
                        p1.X = Math.Round(x) - 0.5;
                        p2.X = p1.X;
                        dc.DrawLine(outlinePen, p1, p2);
                        // Each day's hit-test rectangle begins at its left separator and is one
                        // column wide.
                        _DayBounds[i] = new Rect(p1.X, p1.Y, dayWidth, calRect.Height);
                    }

                    // Below 45 px of calendar height the week label in the side bar is collapsed
                    // and the month view's days header gets a fixed 15 px margin. Otherwise it is
                    // indented by the side bar width minus the one-pixel overlap.
                    if (calRect.Height < 45)
                    {
                        this.SideBar.WeekStringVisibility = Visibility.Collapsed;
                        this._MonthCalendarView.DaysHeader.Margin = new Thickness(15, 0, 0, 0);
                    }
                    else
                    {
                        this.SideBar.WeekStringVisibility = Visibility.Visible;
                        this._MonthCalendarView.DaysHeader.Margin = new Thickness(this.SideBar.RenderSize.Width - 1, 0, 0, 0);
                    }
                }

                // When DateHelper.KeyValidated is false, the notice text is drawn centered over
                // the whole part.
                if (DateHelper.KeyValidated == false)
                {
                    FormattedText ft = new FormattedText(
                      "License not found. See Customer Only web site for activation details.",
                      System.Globalization.CultureInfo.CurrentCulture,
                      FlowDirection.LeftToRight, new Typeface("Arial"), 9.0, System.Windows.Media.Brushes.Maroon);

                    dc.DrawText(ft, new Point((RenderSize.Width - ft.Width) / 2,
                        (RenderSize.Height - ft.Height) / 2));
                }

                // Matches the PushClip at the start of the method.
                dc.Pop();
            }
            catch (Exception ex)
            {
                // Any exception from the drawing steps is shown in a message box and not rethrown
                // to the render pass.
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// The offsets come from VisualTreeHelper.GetOffset, so they reflect the last arrange pass
        /// rather than the current one.
        /// </summary>
        private void SetVisibilityGotoButton(DateTime date, double height, int dayOfWeek)
        {
            // 만약 예약이 하나라도 있고, Scroll이 생길 위치까지 내려왔다면 
            // gotobutton을 보이도록 설정.

            Day targetDay = this._MonthCalendarView.CalendarModel.GetDay(date);

            // The button shows only when the model has at least one appointment for that date and
            // the lowest view placed on it starts below the height passed in.
            Visibility visibility = Visibility.Collapsed;
            double offsetY = this.GetMaxOffsetOnTargetDate(date);

            if (targetDay.Appointments.Count >= 1
                && offsetY > height)
            {
                visibility = Visibility.Visible;
            }
            else
            {
                visibility = Visibility.Collapsed;
            }


            // Appointment visibility for the date is updated every time, whatever the button
            // decision.
            SetVisibilityAppointmentView(date, height);

            // Values outside 1 to 7 change nothing.
            switch (dayOfWeek)
            {
                case 1:
                    _Header.Day1ContentVisibility = visibility;
                    break;
                case 2:
                    _Header.Day2ContentVisibility = visibility;
                    break;
                case 3:
                    _Header.Day3ContentVisibility = visibility;
                    break;
                case 4:
                    _Header.Day4ContentVisibility = visibility;
                    break;
                case 5:
                    _Header.Day5ContentVisibility = visibility;
                    break;
                case 6:
                    _Header.Day6ContentVisibility = visibility;
                    break;
                case 7:
                    _Header.Day7ContentVisibility = visibility;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Walks the date's views from last to first and sets each one's AppointmentViewVisibility
        /// from its current vertical offset.
        /// </summary>
        private void SetVisibilityAppointmentView(DateTime targetDate, double height)
        {
            List<AppointmentView> appointmentViews = this.GetAppointmentViewOnTargetDate(targetDate);
            for (int i = appointmentViews.Count; i > 0; i--)
            {
                // The index is passed through but IsAppointmentViewVisible decides by offset only.
                Visibility visibility = this.IsAppointmentViewVisible(appointmentViews[i - 1], height, i);

                appointmentViews[i - 1].AppointmentViewVisibility = visibility;
            }
        }

        /// <summary>
        /// Collects the children touching the date in sorted order. A child is kept when it starts
        /// or ends on that same day, or starts before the date and ends after it, which covers
        /// multi-day items that pass through the day.
        /// </summary>
        private List<AppointmentView> GetAppointmentViewOnTargetDate(DateTime targetDate)
        {
            List<AppointmentView> resultAppointmentView = new List<AppointmentView>();

            List<UIElement> appointmentViews = GetSortedChildrenList();

            foreach (UIElement child in appointmentViews)
            {
                if (DateTimeHelper.IsSameDay((child as AppointmentView).StartTime.Value, targetDate) == false
                    && DateTimeHelper.IsSameDay((child as AppointmentView).EndTime.Value, targetDate) == false
                    && (!((child as AppointmentView).StartTime < targetDate)
                        || !((child as AppointmentView).EndTime > targetDate)))
                {
                    continue;
                }


                resultAppointmentView.Add(child as AppointmentView);
            }


            return resultAppointmentView;
        }




        /// <summary>
        /// A view whose top is within the given height stays Visible. Otherwise it becomes Hidden,
        /// which keeps its layout slot.
        /// </summary>
        private Visibility IsAppointmentViewVisible(AppointmentView appointmentView, double height, int i)
        {
            // GetOffset gives the position set by the last Arrange, relative to this panel.
            double thisOffsetY = VisualTreeHelper.GetOffset(appointmentView).Y;
            if (thisOffsetY <= height)
            {
                return Visibility.Visible;
            }

            return Visibility.Hidden;
        }

        /// <summary>
        /// Returns the largest top offset among views on the date, or 0 when there are none.
        /// </summary>
        private double GetMaxOffsetOnTargetDate(DateTime targetDate)
        {
            List<AppointmentView> appointmentViews = this.GetAppointmentViewOnTargetDate(targetDate);

            double offsetY = 0;

            foreach (AppointmentView appointmentView in appointmentViews)
            {
                double thisOffsetY = VisualTreeHelper.GetOffset(appointmentView).Y;
                offsetY = (offsetY > thisOffsetY) ? offsetY : thisOffsetY;
            }

            return offsetY;
        }

        /// <summary>
        /// Filled by OnRender, index 0 in the day loop and 1 to 6 with the separators, then read by
        /// GetDateAt.
        /// </summary>
        private Rect[] _DayBounds = new Rect[7];

        /// <summary>
        /// Active means same month and year as MonthCalendarView.StartDate. Everything else,
        /// including any date when no month view is assigned, counts as inactive.
        /// </summary>
        private bool IsDateInactive(DateTime date)
        {
            if (_MonthCalendarView != null)
            {
                if (_MonthCalendarView.StartDate.Month == date.Month)
                {
                    if (_MonthCalendarView.StartDate.Year == date.Year)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the DateTime at the specified point
        /// </summary>
        /// <param name="p">Point to return the date for.</param>
        /// <returns>Date at the point or null if the point is outside of the days.</returns>
        public DateTime? GetDateAt(Point p)
        {
            // Returns the first stored column that contains the point. The rectangles come from
            // the last render that had a border brush.
            for (int i = 0; i < _DayBounds.Length; i++)
            {
                if (_DayBounds[i].Contains(p))
                    return FirstDayOfWeek.AddDays(i);
            }
            return null;
        }
        #endregion

        #region Internal Implementation
        internal MonthCalendarView MonthCalendarView
        {
            get { return this._MonthCalendarView; }
            set { this._MonthCalendarView = value; }
        }
        internal MonthWeekPartSideBar SideBar
        {
            get { return _SideBar; }
        }

        /// <summary>
        /// These wrap the protected AddLogicalChild and RemoveLogicalChild so other types in the
        /// assembly can attach or detach logical children.
        /// </summary>
        internal void SetLogicalParent(UIElement element)
        {
            this.AddLogicalChild(element);
        }
        internal void ClearLogicalParent(UIElement element)
        {
            this.RemoveLogicalChild(element);
        }

        /// <summary>
        /// Builds a fresh list on each call: the header and side bar first, then only the
        /// AppointmentView entries among the base logical children.
        /// </summary>
        protected override System.Collections.IEnumerator LogicalChildren
        {
            get
            {
                ArrayList list = new ArrayList();

                // These must be here...
                list.Add(_Header);
                list.Add(_SideBar);

                // Reset is called before reading so the walk starts at the first item.
                System.Collections.IEnumerator baseEnum = base.LogicalChildren;
                baseEnum.Reset();
                while (baseEnum.MoveNext())
                {
                    if (baseEnum.Current is AppointmentView)
                        list.Add(baseEnum.Current);
                }

                return list.GetEnumerator();
            }
        }

        /// <summary>
        /// Switches the owning view to the day view and then shows the date passed as the command
        /// parameter. The parameter must be a DateTime for the cast to succeed.
        /// </summary>
        private void ExecuteGotoDate(object sender, ExecutedRoutedEventArgs e)
        {
            _MonthCalendarView.ParentView.SelectedView = eCalendarView.Day;
            _MonthCalendarView.ParentView.ShowDate((DateTime)e.Parameter);
        }
        /// <summary>
        /// The command is reported as executable at all times.
        /// </summary>
        private void CanExecuteGotoDate(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Clears the month view's select-all state before the base handling of any left click on
        /// the panel body.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            this.MonthCalendarView.IsSelectedAll = false;
            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Set by OnFirstDayOfWeekChanged to the week's first and last midnights. They stay null
        /// until FirstDayOfWeek first changes.
        /// </summary>
        internal DateTime? FirstDateOfWeek { get; set; }
        internal DateTime? LastDateOfWeek { get; set; }

        #endregion

        /// <summary>
        /// Sort order used by layout: the longer item by duration comes first, then the one with
        /// the earlier start. A 3-day bar sorts ahead of a 2-hour item. Items with equal duration
        /// and start, or any item missing a time, compare as equal.
        /// </summary>
        class MultiDaySorter : IComparer<UIElement>
        {
            public int Compare(UIElement x, UIElement y)
            {
                // The same element compares as equal without reading its times.
                if (x == y) return 0;

                DateTime xStart, xEnd;
                // Appointment views supply their own StartTime and EndTime, and other elements use
                // CalendarView's attached times.
                if (x is AppointmentView)
                {
                    AppointmentView xView = x as AppointmentView;
                    if (xView.StartTime != null)
                        xStart = (DateTime)xView.StartTime;
                    else
                        return 0;
                    if (xView.EndTime != null)
                        xEnd = (DateTime)xView.EndTime;
                    else
                        return 0;
                }
                else
                {
                    if (CalendarView.GetStartTime(x) != null)
                        xStart = (DateTime)CalendarView.GetStartTime(x);
                    else
                        return 0;
                    if (CalendarView.GetEndTime(x) != null)
                        xEnd = (DateTime)CalendarView.GetEndTime(x);
                    else
                        return 0;
                }

                DateTime yStart, yEnd;
                if (y is AppointmentView)
                {
                    AppointmentView yView = y as AppointmentView;
                    if (yView.StartTime != null)
                        yStart = (DateTime)yView.StartTime;
                    else
                        return 0;
                    if (yView.EndTime != null)
                        yEnd = (DateTime)yView.EndTime;
                    else
                        return 0;
                }
                else
                {
                    if (CalendarView.GetStartTime(y) != null)
                        yStart = (DateTime)CalendarView.GetStartTime(y);
                    else
                        return 0;
                    if (CalendarView.GetEndTime(y) != null)
                        yEnd = (DateTime)CalendarView.GetEndTime(y);
                    else
                        return 0;
                }

                // Durations are compared in fractional days, so a 25-hour item sorts ahead of a
                // 24-hour one.
                if (xEnd.Subtract(xStart).TotalDays > yEnd.Subtract(yStart).TotalDays)
                    return -1;
                if (xEnd.Subtract(xStart).TotalDays < yEnd.Subtract(yStart).TotalDays)
                    return 1;

                // For equal durations the earlier start wins. A later start falls through to 0.
                if (xStart < yStart)
                    return -1;

                return 0;
            }
        }

    }
}
