/*
 * Shows a date range as formatted text and lets the user step it forward or backward by day, week
 * or month. The static constructor registers the dependency properties, the next and previous
 * routed commands and the bubbling UserDateChanged event. When AutoDateNavigation is on, command
 * bindings route those commands to handlers that compute a new StartDate and EndDate, set them in
 * that order and then raise UserDateChanged. Each change to either date calls UpdateDisplay, which
 * rebuilds Content from both dates. EndDate is coerced so it is not set below a StartDate that is
 * already set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevComponents.WpfSchedule.Model;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Represents an option control that allows user to cycle through data by days, weeks, or months.
    /// </summary>
    /// <remarks>
    /// Use NavigationType to choose what user can navigate by. The navigator StartDate and EndDate is used to display formatted date 
    /// and adjust it when user navigates forward or backward.
    /// </remarks>
    public class DateNavigator : ContentControl
    {
        #region Constructor

        static DateNavigator()
        {
            WeekDaysNavigationEnabledProperty = DependencyProperty.Register("WeekDaysNavigationEnabled", typeof(bool), typeof(DateNavigator), new UIPropertyMetadata(true));
            NextDateCommand = new RoutedCommand("NextDate", typeof(DateNavigator));
            PreviousDateCommand = new RoutedCommand("PreviousDate", typeof(DateNavigator));
            NavigationTypeProperty = DependencyProperty.Register("NavigationType", typeof(eDateNavigationType), typeof(DateNavigator),
                                                                 new FrameworkPropertyMetadata(eDateNavigationType.Day, OnNavigationTypeChanged));
            // Both dates default to MinValue, which CanExecute, EndDate coercion and UpdateDisplay
            // treat as unset.
            StartDateProperty = DependencyProperty.Register("StartDate", typeof(DateTime), typeof(DateNavigator),
                                                            new FrameworkPropertyMetadata(DateTime.MinValue, OnStartDateChanged,
                                                                                          OnCoerceStartDate));
            EndDateProperty = DependencyProperty.Register("EndDate", typeof(DateTime), typeof(DateNavigator),
                                                          new FrameworkPropertyMetadata(DateTime.MinValue, OnEndDateChanged,
                                                                                        OnCoerceEndDate));
            UserDateChangedEvent = EventManager.RegisterRoutedEvent("UserDateChanged", RoutingStrategy.Bubble,
                                                                    typeof (RoutedEventHandler), typeof (DateNavigator));
            AutoDateNavigationProperty = DependencyProperty.Register("AutoDateNavigation", typeof (bool), typeof (DateNavigator),
                                                                     new FrameworkPropertyMetadata(true, OnAutoDateNavigationChanged));
            // Points the default style lookup at this type, so a theme style keyed by
            // DateNavigator is applied.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DateNavigator), new FrameworkPropertyMetadata(typeof(DateNavigator)));
        }

        /// <summary>
        /// Each binding is built once and kept in a field, so RemoveNavigationCommandBindings can
        /// later remove the same instances.
        /// </summary>
        private void AddNavigationCommandBindings()
        {
            if (_NextDateCommandBinding == null)
                _NextDateCommandBinding = new CommandBinding(NextDateCommand, ExecuteNextDate, CanExecuteNextDate);
            if (_PreviousDateCommandBinding == null)
                _PreviousDateCommandBinding = new CommandBinding(PreviousDateCommand, ExecutePreviousDate, CanExecutePreviousDate);
            this.CommandBindings.Add(_NextDateCommandBinding);
            this.CommandBindings.Add(_PreviousDateCommandBinding);
        }
        private void RemoveNavigationCommandBindings()
        {
            this.CommandBindings.Remove(_NextDateCommandBinding);
            this.CommandBindings.Remove(_PreviousDateCommandBinding);
        }
        /// <summary>
        /// Bindings are added at initialization rather than in the constructor, so the
        /// AutoDateNavigation value in effect by then decides; later changes go through
        /// OnAutoDateNavigationChanged.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            if (AutoDateNavigation)
                AddNavigationCommandBindings();
            base.OnInitialized(e);
        }
        #endregion

        #region Navigation Commands
        public static readonly DependencyProperty WeekDaysNavigationEnabledProperty;

        /// <summary>
        /// Gets or sets whether navigation control will switch from weekends to last friday and from mondays to coming week.
        /// </summary>
        public Boolean WeekDaysNavigationEnabled
        {
            get { return (Boolean)GetValue(WeekDaysNavigationEnabledProperty); }
            set { SetValue(WeekDaysNavigationEnabledProperty, value); }
        }

        /// <summary>
        /// Command used for navigation to next date
        /// </summary>
        public static RoutedCommand NextDateCommand;
        /// <summary>
        /// Command used for navigation to previous date
        /// </summary>
        public static RoutedCommand PreviousDateCommand;

        /// <summary>
        /// Handler for NextDateCommand. Moves the range forward by the current navigation unit and
        /// sets StartDate before EndDate, so EndDate's coercion compares against the new start.
        /// Then it raises UserDateChanged and marks the command handled.
        /// </summary>
        private void ExecuteNextDate(object sender, ExecutedRoutedEventArgs e)
        {
            if (NavigationType == eDateNavigationType.Day)
            {
                // Day mode keeps a single-day range: the end is set equal to the moved start.
                StartDate = StartDate.AddDays(1);
                EndDate = StartDate;
            }
            else if (NavigationType == eDateNavigationType.Month)
            {
                // Keeps the range length: the new start is one calendar month later, and the end
                // is the new start plus the old span.
                DateTime end = EndDate, newStart, newEnd;
                TimeSpan dif = end.Subtract(StartDate);

                newStart = StartDate.AddMonths(1);
                newEnd = newStart.Add(dif);
                // A range that covers a whole month is snapped to the whole next month, ending one
                // minute before the month after. A whole month here means it starts on day 1 and
                // ends on the last day of its month under the active culture's calendar. For
                // example, start on the 1st at midnight of a 31-day month and end on the 31st: the
                // new start is the 1st of the next month and the new end is that month's last day
                // at 23:59.
                if (StartDate.Day == 1 && EndDate.Day == ScheduleSettings.GetActiveCulture().Calendar.GetDaysInMonth(EndDate.Year, EndDate.Month))
                    newEnd = newStart.AddMonths(1).AddMinutes(-1);

                StartDate = newStart;
                EndDate = newEnd;
            }
            else if (NavigationType == eDateNavigationType.Week)
            {
                // Shifts both dates by the span plus one day. A range whose end is six days after
                // its start, such as Monday to Sunday at the same time of day, therefore moves
                // exactly seven days.
                TimeSpan dif = EndDate.Subtract(StartDate);
                DateTime newStart = StartDate.AddDays(1).Add(dif), newEnd = EndDate.AddDays(1).Add(dif);
                // With WeekDaysNavigationEnabled, Monday to Friday jumps to the next Monday and
                // ends four days later on Friday. Without the flag, the same range would shift by
                // five days, to Saturday through Wednesday.
                if (StartDate.DayOfWeek == DayOfWeek.Monday && EndDate.DayOfWeek == DayOfWeek.Friday && this.WeekDaysNavigationEnabled)
                {
                    newStart = StartDate.AddDays(7);
                    newEnd = newStart.AddDays(4);
                }

                StartDate = newStart;
                EndDate = newEnd;
            }
            OnUserDateChanged();
            e.Handled = true;
        }
        /// <summary>
        /// The commands stay disabled until StartDate has a value other than the MinValue default.
        /// </summary>
        private void CanExecuteNextDate(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = StartDate != DateTime.MinValue;
        }
        /// <summary>
        /// Moves the range forward by the same steps as the command handler, for calling from code,
        /// and also raises UserDateChanged. In Month mode the end is one month after the new start,
        /// not the new start plus the old span, unless the whole-month rule applies.
        /// </summary>
        public void NextDate()
        {
            if (NavigationType == eDateNavigationType.Day)
            {
                StartDate = StartDate.AddDays(1);
                EndDate = StartDate;
            }
            else if (NavigationType == eDateNavigationType.Month)
            {
                DateTime end = EndDate;
                TimeSpan dif = end.Subtract(StartDate);
                DateTime newStart = StartDate.AddMonths(1), newEnd = newStart.AddMonths(1);
                if (StartDate.Day == 1 && EndDate.Day == ScheduleSettings.GetActiveCulture().Calendar.GetDaysInMonth(EndDate.Year, EndDate.Month))
                    newEnd = newStart.AddMonths(1).AddMinutes(-1);

                StartDate = newStart;
                EndDate = newEnd;
            }
            else if (NavigationType == eDateNavigationType.Week)
            {
                TimeSpan dif = EndDate.Subtract(StartDate);
                DateTime newStart = StartDate.AddDays(1).Add(dif), newEnd = EndDate.AddDays(1).Add(dif);
                if (StartDate.DayOfWeek == DayOfWeek.Monday && EndDate.DayOfWeek == DayOfWeek.Friday && this.WeekDaysNavigationEnabled)
                {
                    newStart = StartDate.AddDays(7);
                    newEnd = newStart.AddDays(4);
                }

                StartDate = newStart;
                EndDate = newEnd;
            }
            OnUserDateChanged();
        }
        /// <summary>
        /// Handler for PreviousDateCommand; it mirrors ExecuteNextDate in the backward direction
        /// and marks the command handled.
        /// </summary>
        private void ExecutePreviousDate(object sender, ExecutedRoutedEventArgs e)
        {
            if (NavigationType == eDateNavigationType.Day)
            {
                StartDate = StartDate.AddDays(-1);
                EndDate = StartDate;
            }
            else if (NavigationType == eDateNavigationType.Month)
            {
                DateTime end = EndDate;
                TimeSpan dif = end.Subtract(StartDate);
                // Same span rule as going forward: the start moves one month earlier and the end
                // is the new start plus the old span. Whole-month ranges snap to the last minute
                // of the previous month.
                DateTime newStart = StartDate.AddMonths(-1);
                DateTime newEnd = newStart.Add(dif);

                if (StartDate.Day == 1 && EndDate.Day == ScheduleSettings.GetActiveCulture().Calendar.GetDaysInMonth(EndDate.Year, EndDate.Month))
                    newEnd = newStart.AddMonths(1).AddMinutes(-1);

                StartDate = newStart;
                EndDate = newEnd;
            }
            else if (NavigationType == eDateNavigationType.Week)
            {
                // The span is negated, so both dates move back by the span plus one day; a
                // Monday-to-Sunday range lands on the previous Monday to Sunday.
                TimeSpan dif = EndDate.Subtract(StartDate).Negate();
                DateTime newStart = StartDate.AddDays(-1).Add(dif), newEnd = EndDate.AddDays(-1).Add(dif);
                // With the flag set, a Monday-to-Friday work week goes back seven days and ends on
                // the Friday four days after the new start.
                if (StartDate.DayOfWeek == DayOfWeek.Monday && EndDate.DayOfWeek == DayOfWeek.Friday && this.WeekDaysNavigationEnabled)
                {
                    newStart = StartDate.AddDays(-7);
                    newEnd = newStart.AddDays(4);
                }

                StartDate = newStart;
                EndDate = newEnd;
            }
            OnUserDateChanged();
            e.Handled = true;
        }
        private void CanExecutePreviousDate(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = StartDate != DateTime.MinValue;
        }
        /// <summary>
        /// Backward counterpart of NextDate for code callers; it also raises UserDateChanged. In
        /// Month mode the end is the old end moved back one month unless the whole-month rule
        /// applies.
        /// </summary>
        public void PreviousDate()
        {
            if (NavigationType == eDateNavigationType.Day)
            {
                StartDate = StartDate.AddDays(-1);
                EndDate = StartDate;
            }
            else if (NavigationType == eDateNavigationType.Month)
            {
                DateTime end = EndDate;
                TimeSpan dif = end.Subtract(StartDate);
                DateTime newStart = StartDate.AddMonths(-1), newEnd = EndDate.AddMonths(-1);

                if (StartDate.Day == 1 && EndDate.Day == ScheduleSettings.GetActiveCulture().Calendar.GetDaysInMonth(EndDate.Year, EndDate.Month))
                    newEnd = newStart.AddMonths(1).AddMinutes(-1);

                StartDate = newStart;
                EndDate = newEnd;
            }
            else if (NavigationType == eDateNavigationType.Week)
            {
                TimeSpan dif = EndDate.Subtract(StartDate).Negate();
                DateTime newStart = StartDate.AddDays(-1).Add(dif), newEnd = EndDate.AddDays(-1).Add(dif);
                if (StartDate.DayOfWeek == DayOfWeek.Monday && EndDate.DayOfWeek == DayOfWeek.Friday && this.WeekDaysNavigationEnabled)
                {
                    newStart = StartDate.AddDays(-7);
                    newEnd = newStart.AddDays(4);
                }

                StartDate = newStart;
                EndDate = newEnd;
            }
            OnUserDateChanged();
        }
        #endregion

        #region Navigation Commands

        private CommandBinding _NextDateCommandBinding;
        private CommandBinding _PreviousDateCommandBinding;

        #endregion

        #region Properties

        /// <summary>
        /// Identifies NavigationType dependency property.
        /// </summary>
        public static readonly DependencyProperty NavigationTypeProperty;

        /// <summary>
        /// Gets or sets the date navigation type. Default value is <see cref="DevComponents.WpfSchedule.eDateNavigationType.Day"/>.
        /// </summary>
        public eDateNavigationType NavigationType
        {
            get { return (eDateNavigationType)GetValue(NavigationTypeProperty); }
            set { SetValue(NavigationTypeProperty, value); }
        }
        private static void OnNavigationTypeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DateNavigator navigator = o as DateNavigator;
            if (navigator != null)
                navigator.OnNavigationTypeChanged((eDateNavigationType)e.OldValue, (eDateNavigationType)e.NewValue);
        }
        /// <summary>
        /// Called when NavigationType property changes.
        /// </summary>
        /// <param name="oldValue">Old property value.</param>
        /// <param name="newValue">New property value.</param>
        private void OnNavigationTypeChanged(eDateNavigationType oldValue, eDateNavigationType newValue)
        {
        }
        /// <summary>
        /// Identifies StartDate dependency property.
        /// </summary>
        public static readonly DependencyProperty StartDateProperty;
        /// <summary>
        /// The static coerce callbacks forward to the virtual instance methods so subclasses can
        /// override them; an object that is not a navigator gets the value back unchanged.
        /// </summary>
        private static object OnCoerceStartDate(DependencyObject o, object value)
        {
            DateNavigator navigator = o as DateNavigator;
            if (navigator != null)
                return navigator.OnCoerceStartDate((DateTime)value);

            return value;
        }
        private static void OnStartDateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DateNavigator navigator = o as DateNavigator;
            if (navigator != null)
                navigator.OnStartDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }
        /// <summary>
        /// Called to coerce new StartDate property value.
        /// </summary>
        protected virtual DateTime OnCoerceStartDate(DateTime value)
        {
            return value;
        }
        /// <summary>
        /// Called after StartDate property value has changed.
        /// </summary>
        /// <param name="oldValue">Previous value</param>
        /// <param name="newValue">New value</param>
        protected virtual void OnStartDateChanged(DateTime oldValue, DateTime newValue)
        {
            // Each date change refreshes Content, so a step that sets both dates formats twice:
            // first with the new start and the old end.
            UpdateDisplay();
        }
        /// <summary>
        /// Gets or sets the start date displayed for the navigation.
        /// </summary>
        public DateTime StartDate
        {
            get { return (DateTime)GetValue(StartDateProperty); }
            set { SetValue(StartDateProperty, value); }
        }

        /// <summary>
        /// Identifies EndDate dependency property.
        /// </summary>
        public static readonly DependencyProperty EndDateProperty;
        private static object OnCoerceEndDate(DependencyObject o, object value)
        {
            DateNavigator navigator = o as DateNavigator;
            if (navigator != null)
                return navigator.OnCoerceEndDate((DateTime)value);

            return value;
        }
        private static void OnEndDateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DateNavigator navigator = o as DateNavigator;
            if (navigator != null)
                navigator.OnEndDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }
        /// <summary>
        /// Called to coerce new EndDate property value.
        /// </summary>
        protected virtual DateTime OnCoerceEndDate(DateTime value)
        {
            // Raises the end to the start, but only once a start has been set; while StartDate is
            // MinValue any end is accepted. Coercion runs only when EndDate itself is set, so a
            // later StartDate change can leave EndDate below it.
            if (StartDate != DateTime.MinValue && value < StartDate)
                value = StartDate;
            return value;
        }
        /// <summary>
        /// Called after EndDate property value has changed.
        /// </summary>
        /// <param name="oldValue">Previous value</param>
        /// <param name="newValue">New value</param>
        protected virtual void OnEndDateChanged(DateTime oldValue, DateTime newValue)
        {
            UpdateDisplay();
        }

        /// <summary>
        /// Gets or sets the date that end date displayed for the navigation.
        /// </summary>
        public DateTime EndDate
        {
            get { return (DateTime)GetValue(EndDateProperty); }
            set { SetValue(EndDateProperty, value); }
        }

        /// <summary>
        /// Handlers are attached to the routed event, so it reaches them as it bubbles up through
        /// ancestors.
        /// </summary>
        public event RoutedEventHandler UserDateChanged
        {
            add { AddHandler(UserDateChangedEvent, value); }
            remove { RemoveHandler(UserDateChangedEvent, value); }
        }
        /// <summary>
        /// Called when navigation date changes as result from user action (forward or backward navigation).
        /// Programmatically changing date does not cause the event to fire.
        /// </summary>
        protected virtual void OnUserDateChanged(RoutedEventArgs eventArgs)
        {
            RaiseEvent(eventArgs);
        }
        /// <summary>
        /// Puts the new range, wrapped in a UserChangedEventArgs, into the routed args' Source and
        /// raises the event through the virtual overload, which subclasses can override.
        /// </summary>
        private void OnUserDateChanged()
        {
            RoutedEventArgs eventArgs = new RoutedEventArgs(UserDateChangedEvent);
            eventArgs.Source = new UserChangedEventArgs(this.StartDate, EndDate);
            OnUserDateChanged(eventArgs);
        }
        public static readonly RoutedEvent UserDateChangedEvent;

        public static readonly DependencyProperty AutoDateNavigationProperty;
        private static void OnAutoDateNavigationChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            DateNavigator navigator = o as DateNavigator;
            if (navigator != null)
                navigator.OnAutoDateNavigationChanged((Boolean)e.OldValue, (Boolean)e.NewValue);
        }
        /// <summary>
        /// Before initialization the change is ignored, because OnInitialized reads the final
        /// value; afterwards the bindings are added or removed to match.
        /// </summary>
        protected virtual void OnAutoDateNavigationChanged(bool oldValue, bool newValue)
        {
            if (IsInitialized)
            {
                if (newValue)
                    AddNavigationCommandBindings();
                else
                    RemoveNavigationCommandBindings();
            }
        }
        /// <summary>
        /// Gets or sets whether the control will handle next, previous navigation and automatically update the date.
        /// </summary>
        public Boolean AutoDateNavigation
        {
            get { return (Boolean)GetValue(AutoDateNavigationProperty); }
            set { SetValue(AutoDateNavigationProperty, value); }
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Rebuilds Content from the dates using the active culture's date format. Content is null
        /// while the start is unset, or while the end is unset outside Day mode; Day mode shows
        /// only the start.
        /// </summary>
        private void UpdateDisplay()
        {
            if (StartDate == DateTime.MinValue || (EndDate == DateTime.MinValue && NavigationType != eDateNavigationType.Day))
            {
                Content = null;
                return;
            }
            DateTime start = StartDate, end = EndDate;
            // During a step StartDate is set before EndDate, so the first refresh can see an end
            // below the new start; for display, the end is raised to the start.
            if (end < start)
                end = start;

            IFormatProvider format = ScheduleSettings.GetActiveCulture().DateTimeFormat;
            switch (NavigationType)
            {
                case eDateNavigationType.Day:
                    {
                        // Full month name, two-digit day, comma and four-digit year.
                        Content = start.ToString("MMMM dd, yyyy", format);
                        break;
                    }
                case eDateNavigationType.Month:
                    {
                        string startFormat = "MMMM", endFormat = "";
                        // The && binds tighter than the ||. The year is shown when the range
                        // starts on the 1st and ends no more than one month later, or when it
                        // spans two years; otherwise only the month name appears.
                        if (start.Day == 1 && start.AddMonths(1) >= end || end.Year != start.Year)
                            startFormat = "MMMM yyyy";
                        string result = start.ToString(startFormat, format);
                        if (!String.IsNullOrEmpty(endFormat))
                            result += " - " + end.ToString(endFormat, format);
                        Content = result;
                        break;
                    }
                case eDateNavigationType.Week:
                    {
                        // Repeated parts are dropped. Within one month the text is the month and
                        // start day, then the end day and year. Within one year both months are
                        // named, and a range across years shows both full dates.
                        if (start.Year == end.Year && start.Month == end.Month)
                            Content = start.ToString("MMMM dd", format) + " - " + end.ToString("dd, yyyy", format);
                        else if (start.Year == end.Year)
                            Content = start.ToString("MMMM dd", format) + " - " + end.ToString("MMMM dd, yyyy", format);
                        else
                            Content = start.ToString("MMMM dd, yyyy", format) + " - " + end.ToString("MMMM dd, yyyy", format);
                        break;
                    }
            }
        }

        #endregion
    }
}
