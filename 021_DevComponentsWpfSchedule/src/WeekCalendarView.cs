/*
 * Shows a WPF schedule view with one hour column per displayed date plus a shared multi-day strip,
 * and keeps them filled from a CalendarModel. StartDate, EndDate and DisplayDate feed
 * UpdateDisplayedDates, which builds the DisplayedDates list. A change to that list, the model,
 * the template or IsViewSelected runs UpdateDayView, which reuses pooled HourViewPanel objects,
 * fills the template panels and reconnects a ModelWeekViewConnector. Mouse presses on hour panels
 * and time ruler events write the DateSelectionStart/DateSelectionEnd pair, which every pooled
 * hour panel reads back through one-way bindings. Nothing is shown until OnApplyTemplate has found
 * the template parts and the view is marked selected.
 */
namespace DevComponents.WpfSchedule
{
    using DevComponents.WpfSchedule.Model;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Collections.ObjectModel;
    using global::System.Collections.Specialized;
    using global::System.ComponentModel;
    using global::System.Globalization;
    using global::System.Linq;
    using global::System.Text;
    using global::System.Windows;
    using global::System.Windows.Automation.Peers;
    using global::System.Windows.Controls;
    using global::System.Windows.Controls.Primitives;
    using global::System.Windows.Data;
    using global::System.Windows.Documents;
    using global::System.Windows.Input;
    using global::System.Windows.Media;
    using global::System.Windows.Media.Imaging;
    using global::System.Windows.Navigation;
    using global::System.Windows.Shapes;
    using CalleVex.Common.Util;

    /// <summary>
    /// Builds on CalendarViewSelection for IsSelectedAll, MultiSelectionEnabled and
    /// OnSelectionChanged. Dispose is the only place in the class that unhooks the time ruler
    /// handlers and disposes the TimeRuler.
    /// </summary>
    public class WeekCalendarView : CalendarViewSelection, IDisposable
    {
        #region Properties

        #region MaximumAllDayPanelHeight dependency property

        /// <summary>
        /// The default is cast to double because a dependency property's default must match its
        /// registered type; a bare 120 would box an int and fail registration.
        /// </summary>
        public static readonly DependencyProperty MaximumAllDayPanelHeightProperty = DependencyProperty.Register("MaximumAllDayPanelHeight", typeof(double), typeof(WeekCalendarView), new FrameworkPropertyMetadata((double)120));

        public double MaximumAllDayPanelHeight
        {
            get { return (double)GetValue(MaximumAllDayPanelHeightProperty); }
            set { SetValue(MaximumAllDayPanelHeightProperty, value); }
        }

        #endregion

        #region CalendarColor dependency property

        /// <summary>
        /// Automatic is the default; every change reaches the instance method through the static
        /// callback below.
        /// </summary>
        public static readonly DependencyProperty CalendarColorProperty = DependencyProperty.Register("CalendarColor", typeof(eCalendarColor), typeof(WeekCalendarView), new FrameworkPropertyMetadata(eCalendarColor.Automatic, OnCalendarColorChanged));

        private static void OnCalendarColorChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                c.OnCalendarColorChanged((eCalendarColor)e.OldValue, (eCalendarColor)e.NewValue);
        }

        /// <summary>
        /// Automatic and Blue merge no extra dictionary, while any other color merges the one from
        /// CalendarView.GetCalendarColorResource. When the old color had merged one, all merged
        /// dictionaries are cleared, which also removes a theme added by StyleSettings. Example:
        /// Blue to Green only adds, Green to Blue only clears, and Green to Red clears then adds.
        /// </summary>
        protected virtual void OnCalendarColorChanged(eCalendarColor oldValue, eCalendarColor newValue)
        {
            if (oldValue != eCalendarColor.Automatic && oldValue != eCalendarColor.Blue)
                this.Resources.MergedDictionaries.Clear();
            if (newValue != eCalendarColor.Automatic && newValue != eCalendarColor.Blue)
                this.Resources.MergedDictionaries.Add(CalendarView.GetCalendarColorResource(newValue));
        }

        public eCalendarColor CalendarColor
        {
            get { return (eCalendarColor)GetValue(CalendarColorProperty); }
            set { SetValue(CalendarColorProperty, value); }
        }

        #endregion

        #region OwnerName dependency property

        public static readonly DependencyProperty OwnerNameProperty = DependencyProperty.Register("OwnerName", typeof(object), typeof(WeekCalendarView), new FrameworkPropertyMetadata(null));

        public object OwnerName
        {
            get { return GetValue(OwnerNameProperty); }
            set { SetValue(OwnerNameProperty, value); }
        }

        #endregion

        #region DisplayedOwnerKey dependency property

        /// <summary>
        /// The value is copied into ModelWeekViewConnector.DisplayOwnerKey in two places: here when
        /// it changes, and in UpdateDayView before each Connect.
        /// </summary>
        public static readonly DependencyProperty DisplayedOwnerKeyProperty = DependencyProperty.Register("DisplayedOwnerKey", typeof(string), typeof(WeekCalendarView),
            new FrameworkPropertyMetadata(null, OnDisplayedOwnerKeyChanged));

        private static void OnDisplayedOwnerKeyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                c.OnDisplayedOwnerKeyChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// Subclasses can override this method to recieve notifiacation when DisplayedOwnerKey property value changes.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected virtual void OnDisplayedOwnerKeyChanged(string oldValue, string newValue)
        {
            // Only a live connector gets the new key now. When there is none, UpdateDayView copies
            // the property when it next connects.
            if (_Connector != null)
                _Connector.DisplayOwnerKey = newValue;
        }

        public string DisplayedOwnerKey
        {
            get { return (string)GetValue(DisplayedOwnerKeyProperty); }
            set { SetValue(DisplayedOwnerKeyProperty, value); }
        }

        #endregion

        #region VerticalScrollBarVisibility dependency property

        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.Register("VerticalScrollBarVisibility", typeof(ScrollBarVisibility), typeof(WeekCalendarView),
            new FrameworkPropertyMetadata(ScrollBarVisibility.Visible)
            {
                
            });

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get { return (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); }
            set { SetValue(VerticalScrollBarVisibilityProperty, value); }
        }

        #endregion

        #region OwnerHeaderVisibility dependency property

        public static readonly DependencyProperty OwnerHeaderVisibilityProperty = DependencyProperty.Register("OwnerHeaderVisibility", typeof(Visibility), typeof(WeekCalendarView),
            new FrameworkPropertyMetadata(Visibility.Collapsed)
            {
                
            });

        public Visibility OwnerHeaderVisibility
        {
            get { return (Visibility)GetValue(OwnerHeaderVisibilityProperty); }
            set { SetValue(OwnerHeaderVisibilityProperty, value); }
        }

        #endregion

        #region TimeRulerVisibility dependency property

        public static readonly DependencyProperty TimeRulerVisibilityProperty = DependencyProperty.Register("TimeRulerVisibility", typeof(Visibility), typeof(WeekCalendarView),
            new UIPropertyMetadata(Visibility.Visible)
            {
                
            });

        public Visibility TimeRulerVisibility
        {
            get { return (Visibility)GetValue(TimeRulerVisibilityProperty); }
            set { SetValue(TimeRulerVisibilityProperty, value); }
        }

        #endregion

        #region IsViewSelected dependency property

        /// <summary>
        /// Outside callers can only read this property. The internal setter, used here by
        /// OnViewSelected and OnViewDeselected, is the only way to write it.
        /// </summary>
        private static readonly DependencyPropertyKey IsViewSelectedPropertyKey = DependencyProperty.RegisterReadOnly("IsViewSelected", typeof(bool), typeof(WeekCalendarView), new FrameworkPropertyMetadata(false, OnIsViewSelectedChanged));
        public static readonly DependencyProperty IsViewSelectedProperty = IsViewSelectedPropertyKey.DependencyProperty;

        private static void OnIsViewSelectedChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                c.OnIsViewSelectedChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Both directions rerun UpdateDayView. Deselection disconnects the connector and stops
        /// there, leaving the panel children untouched. Selection rebuilds the columns and connects
        /// again.
        /// </summary>
        protected virtual void OnIsViewSelectedChanged(bool oldValue, bool newValue)
        {
            UpdateDayView();
        }

        public bool IsViewSelected
        {
            get { return (bool)GetValue(IsViewSelectedProperty); }
            internal set { SetValue(IsViewSelectedPropertyKey, value); }
        }
        #endregion

        #region ParentView dependency property

        private static readonly DependencyPropertyKey ParentViewPropertyKey = DependencyProperty.RegisterReadOnly("ParentView", typeof(CalendarView), typeof(WeekCalendarView), new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty ParentViewProperty = ParentViewPropertyKey.DependencyProperty;

        public CalendarView ParentView
        {
            get { return (CalendarView)GetValue(ParentViewProperty); }
            internal set { SetValue(ParentViewPropertyKey, value); }
        }
        #endregion

        #region AutoScrollWorkHoursIntoView dependency property
        /// <summary>
        /// When true, the first size change after a rebuild scrolls the hour area to just before
        /// work start; see OnRenderSizeChanged.
        /// </summary>
        public static readonly DependencyProperty AutoScrollWorkHoursIntoViewProperty = DependencyProperty.Register("AutoScrollWorkHoursIntoView", typeof(bool), typeof(WeekCalendarView), new FrameworkPropertyMetadata(true));

        public bool AutoScrollWorkHoursIntoView
        {
            get { return (bool)GetValue(AutoScrollWorkHoursIntoViewProperty); }
            set { SetValue(AutoScrollWorkHoursIntoViewProperty, value); }
        }
        #endregion

        #region CalendarContextMenu dependency property

        /// <summary>
        /// Each pooled hour panel binds its ContextMenu to this property one way, so one menu
        /// serves every day column.
        /// </summary>
        public static readonly DependencyProperty CalendarContextMenuProperty = DependencyProperty.Register("CalendarContextMenu", typeof(System.Windows.Controls.ContextMenu), typeof(WeekCalendarView), new FrameworkPropertyMetadata((System.Windows.Controls.ContextMenu)null));
        public ContextMenu CalendarContextMenu
        {
            get { return (ContextMenu)GetValue(CalendarContextMenuProperty); }
            set { SetValue(CalendarContextMenuProperty, value); }
        }

        #endregion

        #region CalendarModel dependency property

        public static readonly DependencyProperty CalendarModelProperty = DependencyProperty.Register("CalendarModel", typeof(CalendarModel), typeof(WeekCalendarView), new FrameworkPropertyMetadata((CalendarModel)null, OnCalendarModelChanged));

        private static void OnCalendarModelChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                c.OnCalendarModelChanged((CalendarModel)e.OldValue, (CalendarModel)e.NewValue);
        }

        /// <summary>
        /// Any model swap, including to null, reruns UpdateDayView, which empties both panels when
        /// the model is null.
        /// </summary>
        protected virtual void OnCalendarModelChanged(CalendarModel oldValue, CalendarModel newValue)
        {
            UpdateDayView();
        }

        public CalendarModel CalendarModel
        {
            get { return (CalendarModel)GetValue(CalendarModelProperty); }
            set { SetValue(CalendarModelProperty, value); }
        }

        #endregion

        #region DateSelectionStart dependency property

        /// <summary>
        /// Every pooled HourViewPanel binds to this property one way, so the panels show whatever
        /// range is written here.
        /// </summary>
        public static readonly DependencyProperty DateSelectionStartProperty = DependencyProperty.Register("DateSelectionStart", typeof(DateTime?), typeof(WeekCalendarView), new FrameworkPropertyMetadata(null, OnDateSelectionStartChanged));

        private static void OnDateSelectionStartChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                c.OnDateSelectionStartChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue);
        }

        /// <summary>
        /// Start and end changes both funnel into OnDateSelectionChanged. SetDateSelection
        /// therefore triggers it twice, the first time with the new start beside the old end.
        /// </summary>
        protected virtual void OnDateSelectionStartChanged(DateTime? oldValue, DateTime? newValue)
        {
            OnDateSelectionChanged();
        }

        /// <summary>
        /// Anchor of a mouse drag. It holds the time under the cursor at the last left or right
        /// press on an hour panel, or null when that point had no time. OnMouseMove orders each new
        /// point against it.
        /// </summary>
        public DateTime? FirstSelectionDate { get; set; }

        public DateTime? DateSelectionStart
        {
            get { return (DateTime?)GetValue(DateSelectionStartProperty); }
            set { SetValue(DateSelectionStartProperty, value); }
        }
        #endregion

        #region DateSelectionEnd dependency property

        public static readonly DependencyProperty DateSelectionEndProperty = DependencyProperty.Register("DateSelectionEnd", typeof(DateTime?), typeof(WeekCalendarView), new FrameworkPropertyMetadata(null, OnDateSelectionEndChanged));

        private static void OnDateSelectionEndChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                c.OnDateSelectionEndChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue);
        }

        protected virtual void OnDateSelectionEndChanged(DateTime? oldValue, DateTime? newValue)
        {
            OnDateSelectionChanged();
        }

        public DateTime? DateSelectionEnd
        {
            get { return (DateTime?)GetValue(DateSelectionEndProperty); }
            set { SetValue(DateSelectionEndProperty, value); }
        }
        #endregion

        #region CornerRadius dependency property
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(WeekCalendarView), new FrameworkPropertyMetadata(new CornerRadius()));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        #endregion

        #region DisplayedDates dependency property

        /// <summary>
        /// List of shown days, with one hour panel per entry; null or empty shows nothing. The
        /// constructor fills it with today and the six days after it. UpdateDisplayedDates replaces
        /// it whenever StartDate or EndDate changes.
        /// </summary>
        internal static readonly DependencyProperty DisplayedDatesProperty = DependencyProperty.Register("DisplayedDates", typeof(ObservableCollection<DateTime>), typeof(WeekCalendarView),
            new FrameworkPropertyMetadata((ObservableCollection<DateTime>)null, OnDisplayedDatesChanged, OnCoerceDisplayedDates)
            {
                
            });

        private static object OnCoerceDisplayedDates(DependencyObject o, object value)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                return c.OnCoerceDisplayedDates((ObservableCollection<DateTime>)value);
            return value;
        }

        private static void OnDisplayedDatesChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                c.OnDisplayedDatesChanged((ObservableCollection<DateTime>)e.OldValue, (ObservableCollection<DateTime>)e.NewValue);
        }

        /// <summary>
        /// Subclasses can override this method to coerce value of DisplayedDates property.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected virtual ObservableCollection<DateTime> OnCoerceDisplayedDates(ObservableCollection<DateTime> value)
        {
            return value;
        }

        /// <summary>
        /// Subclasses can override this method to recieve notifiacation when DisplayedDates property value changes.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected virtual void OnDisplayedDatesChanged(ObservableCollection<DateTime> oldValue, ObservableCollection<DateTime> newValue)
        {
            // Handlers move from the old collection to the new one. Adding or removing dates in
            // place therefore also rebuilds the view, and a dropped collection's event no longer
            // references this view.
            if (oldValue != null)
                oldValue.CollectionChanged -= DisplayedDatesCollectionChanged;
            if (newValue != null)
                newValue.CollectionChanged += DisplayedDatesCollectionChanged;

            UpdateDayView();
        }
        
        void DisplayedDatesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDayView();
        }

        /// <summary>
        /// Gets or sets the displayed dates
        /// </summary>
        internal ObservableCollection<DateTime> DisplayedDates
        {
            get { return (ObservableCollection<DateTime>)GetValue(DisplayedDatesProperty); }
            set { SetValue(DisplayedDatesProperty, value); }
        }
        #endregion

        #region StartDate dependency property

        /// <summary>
        /// DateTime.MinValue is the "not set" marker; coercion keeps it and strips the time of day
        /// from any other value.
        /// </summary>
        public static readonly DependencyProperty StartDateProperty = DependencyProperty.Register("StartDate", typeof(DateTime), typeof(WeekCalendarView),
            new FrameworkPropertyMetadata(DateTime.MinValue, OnStartDateChanged, OnCoerceStartDate)
            {
                
            });

        private static object OnCoerceStartDate(DependencyObject o, object value)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                return c.OnCoerceStartDate((DateTime)value);
            return value;
        }

        private static void OnStartDateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                c.OnStartDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }

        /// <summary>
        /// Subclasses can override this method to coerce value of StartDate property.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected virtual DateTime OnCoerceStartDate(DateTime value)
        {
            // Example: a value of 14:30 on some day becomes midnight of that day, so the date list
            // is built from whole days.
            if (value != DateTime.MinValue)
                value = value.Date;
            return value;
        }

        /// <summary>
        /// Subclasses can override this method to recieve notifiacation when StartDate property value changes.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected virtual void OnStartDateChanged(DateTime oldValue, DateTime newValue)
        {
            // Every change rebuilds the date list. While only one of StartDate and EndDate is set,
            // the list becomes null.
            UpdateDisplayedDates();
        }

        /// <summary>
        /// Gets or sets the StartDate for the displayed dates.
        /// </summary>
        public DateTime StartDate
        {
            get { return (DateTime)GetValue(StartDateProperty); }
            set { SetValue(StartDateProperty, value); }
        }
        #endregion

        #region EndDate dependency property

        public static readonly DependencyProperty EndDateProperty = DependencyProperty.Register("EndDate", typeof(DateTime), typeof(WeekCalendarView),
            new FrameworkPropertyMetadata(DateTime.MinValue, OnEndDateChanged, OnCoerceEndDate)
            {
                
            });

        private static object OnCoerceEndDate(DependencyObject o, object value)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                return c.OnCoerceEndDate((DateTime)value);
            return value;
        }

        private static void OnEndDateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                c.OnEndDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }

        /// <summary>
        /// Subclasses can override this method to coerce value of EndDate property.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        protected virtual DateTime OnCoerceEndDate(DateTime value)
        {
            // Same rule as OnCoerceStartDate: MinValue stays the unset marker, and any other value
            // is cut to its date.
            if (value != DateTime.MinValue)
                value = value.Date;
            return value;
        }

        /// <summary>
        /// Subclasses can override this method to recieve notifiacation when EndDate property value changes.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        protected virtual void OnEndDateChanged(DateTime oldValue, DateTime newValue)
        {
            UpdateDisplayedDates();
        }

        /// <summary>
        /// Gets or sets the EndDate for the displayed dates.
        /// </summary>
        public DateTime EndDate
        {
            get { return (DateTime)GetValue(EndDateProperty); }
            set { SetValue(EndDateProperty, value); }
        }
        #endregion

        #region DisplayDate dependency property

        public static readonly DependencyProperty DisplayDateProperty = DependencyProperty.Register("DisplayDate", typeof(DateTime), typeof(WeekCalendarView),
            new FrameworkPropertyMetadata(DateTime.MinValue, OnDisplayDateChanged));

        private static void OnDisplayDateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                c.OnDisplayDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }

        /// <summary>
        /// Moves the displayed dates to begin on the new display date, keeping their number of days; one
        /// day when no range was shown yet.
        /// </summary>
        protected virtual void OnDisplayDateChanged(DateTime oldValue, DateTime newValue)
        {
            // MinValue means no date, so the current range is left untouched.
            if (newValue == DateTime.MinValue)
                return;
            TimeSpan span = TimeSpan.Zero;
            // The current length is kept only for a valid range, otherwise it stays zero. Example:
            // StartDate Monday and EndDate Sunday give six days, so a new DisplayDate of Wednesday
            // yields Wednesday through the next Tuesday.
            if (StartDate != DateTime.MinValue && EndDate >= StartDate)
                span = EndDate - StartDate;
            // StartDate is assigned first, so UpdateDisplayedDates runs once against the old
            // EndDate. If the new start lies after that end, DisplayedDates is briefly null until
            // the EndDate assignment builds the final list.
            StartDate = newValue.Date;
            EndDate = newValue.Date.Add(span);
        }

        /// <summary>
        /// Gets or sets the first of the displayed dates.
        /// </summary>
        public DateTime DisplayDate
        {
            get { return (DateTime)GetValue(DisplayDateProperty); }
            set { SetValue(DisplayDateProperty, value); }
        }
        #endregion

        #region StyleSettings

        /// <summary>
        /// The item last given to StyleSettings, and the theme dictionary it merged. The dictionary
        /// is kept so the next assignment can remove exactly that one.
        /// </summary>
        private ComboBoxItem _StyleSettings;
        private ResourceDictionary _StyleResource;

        /// <summary>
        /// Gets or sets the style choice of the view: an item whose content names one of the theme
        /// dictionaries of DevComponents.WpfSchedule.Themes (DarkBlueCalendar, Office2007Blue, ...). The named
        /// theme is merged into the resources of the view in place of the one chosen before; null or a
        /// name that is no theme leaves the view with no theme.
        /// </summary>
        public ComboBoxItem StyleSettings
        {
            get { return _StyleSettings; }
            set
            {
                _StyleSettings = value;
                // Only the dictionary this setter added is removed; one merged by CalendarColor
                // stays.
                if (_StyleResource != null)
                    this.Resources.MergedDictionaries.Remove(_StyleResource);
                _StyleResource = null;
                string name = value != null && value.Content != null ? value.Content.ToString() : null;
                // Assembly.GetType returns null when no type has that full name, and
                // IsAssignableFrom rejects types that are not resource dictionaries. Either case
                // leaves no theme merged.
                Type theme = name != null ? typeof(WeekCalendarView).Assembly.GetType("DevComponents.WpfSchedule.Themes." + name) : null;
                if (theme != null && typeof(ResourceDictionary).IsAssignableFrom(theme))
                {
                    // A new instance is created on each assignment, even when the same name is
                    // chosen again.
                    _StyleResource = (ResourceDictionary)Activator.CreateInstance(theme);
                    this.Resources.MergedDictionaries.Add(_StyleResource);
                }
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds DisplayedDates from StartDate through EndDate, both ends included. Example:
        /// Monday to Wednesday gives three entries. With either end unset, or EndDate before
        /// StartDate, the list becomes null and UpdateDayView has nothing to show.
        /// </summary>
        private void UpdateDisplayedDates()
        {
            if (StartDate == DateTime.MinValue || EndDate == DateTime.MinValue || StartDate > EndDate)
            {
                DisplayedDates = null;
                return;
            }
            DateTime startDate = StartDate.Date;
            DateTime endDate = EndDate.Date;

            ObservableCollection<DateTime> dates = new ObservableCollection<DateTime>();
            for (DateTime d = startDate; d <= EndDate.Date; d = d.AddDays(1))
                dates.Add(d);
            // Assigning a new collection runs OnDisplayedDatesChanged and therefore UpdateDayView,
            // so DisplayDay reads the new panel count.
            DisplayedDates = dates;
            DisplayDay(this);
        }

        #endregion

        #region AllDayScrollChanged event

        /// <summary>
        /// Identifies the AllDayScrollChanged routed event.
        /// </summary>
        public static readonly RoutedEvent AllDayScrollChangedEvent = EventManager.RegisterRoutedEvent("AllDayScrollChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WeekCalendarView));

        /// <summary>
        /// Occurs when All Day panel scroll is changed scrolls. 
        /// </summary>
        public event RoutedEventHandler AllDayScrollChanged
        {
            add { AddHandler(AllDayScrollChangedEvent, value); }
            remove { RemoveHandler(AllDayScrollChangedEvent, value); }
        }

        /// <summary>
        /// Raises the AllDayScrollChangedRoutedEvent routed event.
        /// </summary>
        /// <param name="e">Arguments associated with the event.</param>
        protected virtual void OnAllDayScrollChanged(RoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        #endregion

        #region AppointmentScrollChanged event

        /// <summary>
        /// Identifies the AppointmentScrollChanged routed event.
        /// </summary>
        public static readonly RoutedEvent AppointmentScrollChangedEvent = EventManager.RegisterRoutedEvent("AppointmentScrollChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WeekCalendarView));

        /// <summary>
        /// Occurs when Appointment panel scroll is changed scrolls. 
        /// </summary>
        public event RoutedEventHandler AppointmentScrollChanged
        {
            add { AddHandler(AppointmentScrollChangedEvent, value); }
            remove { RemoveHandler(AppointmentScrollChangedEvent, value); }
        }

        /// <summary>
        /// Raises the AppointmentScrollChangedRoutedEvent routed event.
        /// </summary>
        /// <param name="e">Arguments associated with the event.</param>
        protected virtual void OnAppointmentScrollChanged(RoutedEventArgs e)
        {
            RaiseEvent(e);
        }

        #endregion

        #region DayLabel Command

        /// <summary>
        /// The constructor binds this command on the view. ExecuteDayLabel expects the command's
        /// original source to be a DayLabelButton.
        /// </summary>
        public static RoutedCommand DayLabelCommand = new RoutedCommand("DayLabel", typeof(WeekCalendarView));

        public CommandBinding _DayLabelCommandBinding;

        /// <summary>
        /// Clears the time ruler flag, then selects the label's whole day from 00:00:00 to
        /// 23:59:59. Example: a label for some Tuesday selects that Tuesday from midnight to one
        /// second before the next midnight.
        /// </summary>
        private void ExecuteDayLabel(object sender, ExecutedRoutedEventArgs e)
        {
            IsSelectedTimeRuler = false;
            DayLabelButton button = e.OriginalSource as DayLabelButton;
            DateTime? start = new DateTime(button.DisplayDate.Year, button.DisplayDate.Month, button.DisplayDate.Day, 0, 0, 0);
            DateTime? end = new DateTime(button.DisplayDate.Year, button.DisplayDate.Month, button.DisplayDate.Day, 23, 59, 59);
            this.SetDateSelection(start, end);
        }

        /// <summary>
        /// The command is always executable; it has no disabled state.
        /// </summary>
        private void CanExecuteDayLabel(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        #endregion

        #region IsSupportLunar

        /// <summary>
        /// Defaults to false. Each change updates the shared DayLabelButtonVisibility and the
        /// labels already realized.
        /// </summary>
        public static readonly DependencyProperty IsSupportLunarProperty =
        DependencyProperty.Register("IsSupportLunar", typeof(bool), typeof(WeekCalendarView), new PropertyMetadata(false, new PropertyChangedCallback(OnIsSupportLunarChanged)));

        /// <summary>
        /// Static, so every WeekCalendarView shares it; the instance whose IsSupportLunar changed
        /// last decides the value. The static constructor starts it at Collapsed.
        /// </summary>
        public static Visibility DayLabelButtonVisibility { get; set; }

        /// <summary>
        /// Finds the first ItemsControl under this view and walks its generated containers, setting
        /// each DayLabelButton's lunar text to match IsSupportLunar. Containers not generated yet
        /// come back null and are skipped, so labels created later are not touched by this call.
        /// </summary>
        public void ToggleDayLabelButtonLunar()
        {
            ItemsControl ItemsControlControl = VisualTreeSearch.GetDescendantByType(this, typeof(System.Windows.Controls.ItemsControl)) as ItemsControl;
            if (ItemsControlControl == null)
            {
                return;
            }
            for (int i = 0; i < ItemsControlControl.Items.Count; i++)
            {
                object itemsPresenter = ItemsControlControl.ItemContainerGenerator.ContainerFromIndex(i);
                if (itemsPresenter == null)
                {
                    continue;
                }
                DayLabelButton dayLabelButton = VisualTreeSearch.GetDescendantByType((Visual)itemsPresenter, typeof(DayLabelButton)) as DayLabelButton;
                if (dayLabelButton != null)
                {
                    dayLabelButton.ToggleLunarTextBlock(this.IsSupportLunar ? Visibility.Visible : Visibility.Collapsed);
                }
            }
        }

        public bool IsSupportLunar
        {
            get { return (bool)GetValue(IsSupportLunarProperty); }
            set { SetValue(IsSupportLunarProperty, value); }
        }

        private static void OnIsSupportLunarChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            WeekCalendarView c = o as WeekCalendarView;
            if (c != null)
                c.OnIsSupportLunarChanged((bool)e.NewValue);
        }

        protected virtual void OnIsSupportLunarChanged(bool isSupportLunar)
        {
            // Sets the shared static value first, then updates the labels already realized.
            DayLabelButtonVisibility = this.IsSupportLunar ? Visibility.Visible : Visibility.Collapsed;
            ToggleDayLabelButtonLunar();
        }

        #endregion

        /// <summary>
        /// Points the default style lookup at this type, so the theme's WeekCalendarView style and
        /// template apply.
        /// </summary>
        static WeekCalendarView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WeekCalendarView), new FrameworkPropertyMetadata(typeof(WeekCalendarView)));
            DayLabelButtonVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Starts with seven days from today, so the view has dates before StartDate and EndDate
        /// are set. Those stay MinValue, so UpdateDisplayedDates leaves this list alone until one
        /// of them changes. Setting DisplayedDates here already runs UpdateDayView, which returns
        /// at once because no template part is known yet.
        /// </summary>
        public WeekCalendarView()
        {
            ObservableCollection<DateTime> dates = new ObservableCollection<DateTime>();
            DateTime date = DateTime.Today;
            for (int i = 0; i < 7; i++)
            {
                dates.Add(date);
                date = date.AddDays(1);
            }
            this.DisplayedDates = dates;

            if (_DayLabelCommandBinding == null)
                _DayLabelCommandBinding = new CommandBinding(DayLabelCommand, ExecuteDayLabel, CanExecuteDayLabel);
            // A binding on the view catches DayLabelCommand as it bubbles up from any label
            // inside.
            this.CommandBindings.Add(_DayLabelCommandBinding);

            // Lunar text and label state depend on generated containers, so they are applied once
            // loading completes.
            this.Loaded += WeekCalendarView_Loaded;
        }

        /// <summary>
        /// With lunar support off, every realized label's lunar text is collapsed. With it on, the
        /// text is shown only when ActualWidth is at least 702 and collapsed below that. DisplayDay
        /// then marks the labels for the current number of day columns.
        /// </summary>
        private void WeekCalendarView_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.IsSupportLunar == false)
            {
                ToggleDayLabelButtonLunar();
            }
            else
            {
                if (this.ActualWidth < 702)
                {
                    LunarVisible(this, Visibility.Collapsed);
                }
                else
                {
                    ToggleDayLabelButtonLunar();
                }
            }
            DisplayDay(this);
        }

        /// <summary>
        /// Sets ParentsViewType on every realized DayLabelButton: Visible when the day panel holds
        /// exactly one hour panel, and Collapsed for any other count, including zero. Example: a
        /// one-day range gives Visible, while the default seven days give Collapsed. It reads
        /// view._DayViewPanel, which is only assigned in OnApplyTemplate.
        /// </summary>
        private void DisplayDay(WeekCalendarView view)
        {
            ItemsControl ItemsControlControl = VisualTreeSearch.GetDescendantByType(view, typeof(System.Windows.Controls.ItemsControl)) as ItemsControl;
            if (ItemsControlControl != null)
            {
                for (int i = 0; i < ItemsControlControl.Items.Count; i++)
                {
                    object itemsPresenter = ItemsControlControl.ItemContainerGenerator.ContainerFromIndex(i);
                    if (itemsPresenter != null)
                    {
                        DayLabelButton dayLabelButton = VisualTreeSearch.GetDescendantByType((Visual)itemsPresenter, typeof(DayLabelButton)) as DayLabelButton;
                        if (dayLabelButton != null)
                        {
                            if (view._DayViewPanel.Children.Count == 1)
                            {
                                dayLabelButton.ParentsViewType = Visibility.Visible;
                            }
                            else
                            {
                                dayLabelButton.ParentsViewType = Visibility.Collapsed;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same container walk as ToggleDayLabelButtonLunar, but it applies the given visibility
        /// instead of one derived from IsSupportLunar.
        /// </summary>
        public void LunarVisible(WeekCalendarView view, Visibility visibility)
        {
            ItemsControl ItemsControlControl = VisualTreeSearch.GetDescendantByType(view, typeof(System.Windows.Controls.ItemsControl)) as ItemsControl;
            if (ItemsControlControl != null)
            {
                for (int i = 0; i < ItemsControlControl.Items.Count; i++)
                {
                    object itemsPresenter = ItemsControlControl.ItemContainerGenerator.ContainerFromIndex(i);
                    if (itemsPresenter != null)
                    {
                        DayLabelButton dayLabelButton = VisualTreeSearch.GetDescendantByType((Visual)itemsPresenter, typeof(DayLabelButton)) as DayLabelButton;
                        if (dayLabelButton != null)
                        {
                            dayLabelButton.ToggleLunarTextBlock(visibility);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pool of hour panels kept between rebuilds, so UpdateDayView only creates or drops the
        /// difference in count.
        /// </summary>
        List<HourViewPanel> _HourViewPanels = new List<HourViewPanel>();
        /// <summary>
        /// Template parts found in OnApplyTemplate; each stays null when the template lacks the
        /// named part.
        /// </summary>
        Panel _DayViewPanel;
        MultiDayAppointmentViewPanel _MultiDayViewPanel;
        ScrollViewer _AllDayScrollViewer, _AppointmentScrollViewer;
        TimeRuler _TimeRuler;

        /// <summary>
        /// Old parts are released before new ones are fetched. The previous day panel is emptied so
        /// the pooled hour panels can join the new one, since a WPF element can have only one
        /// visual parent. The old scroll handlers are removed so those viewers stop raising events.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (_DayViewPanel != null)
                _DayViewPanel.Children.Clear();
            if (_AppointmentScrollViewer != null)
                _AppointmentScrollViewer.ScrollChanged -= AppointmentScrollViewerScrollChanged;
            if (_AllDayScrollViewer != null)
                _AllDayScrollViewer.ScrollChanged -= AllDayScrollViewerScrollChanged;
            _DayViewPanel = GetTemplateChild("PART_DaysViewPanel") as Panel;
            _MultiDayViewPanel = GetTemplateChild("PART_MultiDayViewPanel") as MultiDayAppointmentViewPanel;
            _AllDayScrollViewer = GetTemplateChild("PART_AllDayScrollViewer") as ScrollViewer;
            _AppointmentScrollViewer = GetTemplateChild("PART_HourScrollViewer") as ScrollViewer;
            _TimeRuler = GetTemplateChild("PART_TimeRuler") as TimeRuler;

            // The time ruler turns hour clicks and drags into selection ranges that span the
            // displayed days.
            if (_TimeRuler != null)
            {
                _TimeRuler.TimeRulerHourClicked += new RoutedEventHandler(_TimeRuler_TimeRulerHourClicked);
                _TimeRuler.TimeRulerDragging += new RoutedEventHandler(_TimeRuler_TimeRulerDragging);
            }
            if (_AppointmentScrollViewer != null)
                _AppointmentScrollViewer.ScrollChanged += AppointmentScrollViewerScrollChanged;
            if (_AllDayScrollViewer != null)
                _AllDayScrollViewer.ScrollChanged += AllDayScrollViewerScrollChanged;

            // The view is rebuilt against the new parts before the base call.
            UpdateDayView();

            base.OnApplyTemplate();
        }

        /// <summary>
        /// Forwards scrolling as the AllDayScrollChanged routed event. Nothing is raised while the
        /// bar visibility is anything other than Visible, such as Auto or Hidden.
        /// </summary>
        private void AllDayScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (_AllDayScrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Visible)
                this.OnAllDayScrollChanged(new ScrollWrapperEventArgs(AllDayScrollChangedEvent, this, e));
        }

        /// <summary>
        /// Forwards scrolling of the hour area under the same Visible-only rule.
        /// </summary>
        private void AppointmentScrollViewerScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (_AppointmentScrollViewer != null && _AppointmentScrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Visible)
                this.OnAppointmentScrollChanged(new ScrollWrapperEventArgs(AppointmentScrollChangedEvent, this, e));
        }

        /// <summary>
        /// Links the model to this view. It exists only from a successful UpdateDayView until the
        /// next UpdateDayView, a deselection or Dispose, and every user checks it for null.
        /// </summary>
        ModelWeekViewConnector _Connector;

        /// <summary>
        /// Rebuilds the day columns and reconnects to the model. The old connector is disconnected
        /// first, so it stops updating panels that are about to be cleared. Nothing is connected
        /// while there is no template, the view is not selected, the model is null or no dates are
        /// shown.
        /// </summary>
        private void UpdateDayView()
        {
            if (_Connector != null)
            {
                _Connector.Disconnect();
                _Connector = null;
            }

            if (_DayViewPanel == null || !IsViewSelected)
                return;

            if (CalendarModel == null)
            {
                _DayViewPanel.Children.Clear();
                _MultiDayViewPanel.Children.Clear();
                return;
            }

            if (DisplayedDates == null || DisplayedDates.Count == 0)
            {
                if (_DayViewPanel != null)
                    _DayViewPanel.Children.Clear();
                if (_MultiDayViewPanel != null)
                    _MultiDayViewPanel.Children.Clear();
                return;
            }

            _DayViewPanel.Children.Clear();
            _MultiDayViewPanel.Children.Clear();

            #region update hour panels
            // Grows or shrinks the pool to one panel per date. Removed panels lose their
            // ContextMenu binding to this view; their other bindings stay.
            if (DisplayedDates.Count != _HourViewPanels.Count)
            {
                if (DisplayedDates.Count > _HourViewPanels.Count)
                {
                    while (DisplayedDates.Count > _HourViewPanels.Count)
                        _HourViewPanels.Add(CreateHourViewPanel());
                }
                else
                {
                    while (_HourViewPanels.Count > DisplayedDates.Count)
                    {
                        HourViewPanel hourViewPanel = _HourViewPanels[_HourViewPanels.Count - 1];
                        BindingOperations.ClearBinding(hourViewPanel, FrameworkElement.ContextMenuProperty);
                        _HourViewPanels.RemoveAt(_HourViewPanels.Count - 1);
                    }
                }
            }
            #endregion

            // Takes the earliest and latest dates rather than the first and last entries, so an
            // unordered list still yields the full span.
            DateTime startDate = DateTime.MaxValue, endDate = DateTime.MinValue;
            for (int i = 0; i < DisplayedDates.Count; i++)
            {
                DateTime dt = DisplayedDates[i];
                HourViewPanel hourViewPanel = _HourViewPanels[i];
                // Panels are reused by position: panel i always shows DisplayedDates[i].
                hourViewPanel.DisplayedDate = dt;
                _DayViewPanel.Children.Add(hourViewPanel);
                if (DisplayedDates[i] < startDate)
                    startDate = dt;
                if (DisplayedDates[i] > endDate)
                    endDate = dt;
            }

            if (_MultiDayViewPanel != null)
            {
                _MultiDayViewPanel.DisplayFromDate = startDate;
                // Both ends count as days. Example: earliest Monday and latest Sunday differ by
                // 6.0 days, so seven days are shown; Ceiling only matters when a date carries a
                // time of day. The strip gets only a start and a count, so days missing from the
                // list are still covered.
                _MultiDayViewPanel.DisplayNumberOfDays = (int)(Math.Ceiling(endDate.Subtract(startDate).TotalDays)) + 1;
            }

            // Connect to the model...
            _Connector = new ModelWeekViewConnector(this.CalendarModel, this);
            // The owner key is set before Connect, so the first fill already uses it.
            _Connector.DisplayOwnerKey = this.DisplayedOwnerKey;
            _Connector.Connect();

            // Lets the next OnRenderSizeChanged scroll to work hours once.
            _JustInitialized = true;
        }

        /// <summary>
        /// Forces view to update to reload the data.
        /// </summary>
        public void ForceUpdateDayView()
        {
            UpdateDayView();
        }

        /// <summary>
        /// Item collection changes reach the connector only while it is connected; otherwise they
        /// are dropped here.
        /// </summary>
        internal void OnCustomItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_Connector != null && _Connector.IsConnected)
                _Connector.OnCustomItemsChanged(e);
        }

        /// <summary>
        /// The connector learns of the change before the base class processes it.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            OnCustomItemsChanged(e);
            base.OnItemsChanged(e);
        }

        /// <summary>
        /// Clears the time ruler flag. Through the IsViewSelected callback, this also disconnects
        /// the connector.
        /// </summary>
        internal void OnViewDeselected()
        {
            IsViewSelected = false;
            IsSelectedTimeRuler = false;
        }

        /// <summary>
        /// When the value changes, the property callback runs UpdateDayView before DisplayDay reads
        /// the new panel count.
        /// </summary>
        internal void OnViewSelected()
        {
            this.IsViewSelected = true;
            DisplayDay(this);
        }

        /// <summary>
        /// Passes one custom item to the live connector; it is ignored while disconnected.
        /// </summary>
        internal void UpdateCustomItem(UIElement element)
        {
            if (_Connector != null && _Connector.IsConnected)
                _Connector.UpdateCustomItem(element);
        }

        /// <summary>
        /// When the view has items and a connector is live, the element whose time changed goes to
        /// the connector and the event is marked handled, so ancestors see it as done. The base
        /// handler still runs.
        /// </summary>
        protected override void OnHandleItemTimeChanged(RoutedEventArgs e)
        {
            if (!e.Handled && HasItems)
            {
                UIElement element = e.Source as UIElement;
                if (element != null && _Connector != null && _Connector.IsConnected)
                {
                    _Connector.UpdateCustomItem(element);
                    e.Handled = true;
                }
            }
            base.OnHandleItemTimeChanged(e);
        }

        /// <summary>
        /// Retrieves <see cref="DevComponents.WpfSchedule.AppointmentView"/> object that represents view for a given appointment if one exists, or null if it does not.
        /// </summary>
        /// <param name="appointment"><see cref="DevComponents.WpfSchedule.Model.Appointment"/> object for which to retrieve the view object.</param>
        /// <returns>Reference to the <see cref="DevComponents.WpfSchedule.AppointmentView"/> object or null if one does not exist.</returns>
        public AppointmentView GetAppointmentView(Appointment appointment)
        {
            // The multi-day strip is searched first, so an appointment present in both places
            // returns its strip view.
            if (_MultiDayViewPanel != null)
            {
                foreach (UIElement el in _MultiDayViewPanel.Children)
                {
                    AppointmentView app = el as AppointmentView;
                    if (app != null && app.Appointment == appointment)
                        return app;
                }
            }

            if (_DayViewPanel != null)
            {
                foreach (UIElement el in _DayViewPanel.Children)
                {
                    HourViewPanel hvp = el as HourViewPanel;
                    if (hvp != null)
                    {
                        // Only direct children of each hour panel are examined. Matching compares
                        // the Appointment reference, so only the same object matches.
                        foreach (UIElement e in hvp.Children)
                        {
                            AppointmentView av = e as AppointmentView;
                            if (av != null && av.Appointment == appointment)
                                return av;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Set at the end of each successful UpdateDayView and cleared by the first size change
        /// after it.
        /// </summary>
        bool _JustInitialized;

        /// <summary>
        /// The scroll waits for a size change because ActualHeight values exist only after layout.
        /// It happens only when the first hour panel is taller than the viewport. The offset lands
        /// one half-hour slice before work start: WorkTimeStart 08:00 with 20-pixel slices gives
        /// (8*2-1)*20 = 300.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            if (_JustInitialized)
            {
                _JustInitialized = false;
                if (this.AutoScrollWorkHoursIntoView && _AppointmentScrollViewer != null)
                {
                    if (_HourViewPanels.Count > 0 && _HourViewPanels[0].ActualHeight > _AppointmentScrollViewer.ActualHeight)
                    {
                        HourViewPanel panel = _HourViewPanels[0];
                        _AppointmentScrollViewer.ScrollToVerticalOffset((panel.WorkTimeStart.Hour * 2 - 1) * panel.HalfHourSliceHeight);
                    }
                }
            }
            base.OnRenderSizeChanged(sizeInfo);
        }

        #region Bindings

        /// <summary>
        /// Styles the panel from the WorkDayWeekHourViewStyle component resource by reference, so a
        /// later resource change restyles it. Four one-way bindings make the panel mirror this
        /// view's selection range, context menu and time ruler flag without ever writing back.
        /// </summary>
        private HourViewPanel CreateHourViewPanel()
        {
            HourViewPanel panel = new HourViewPanel();
            panel.SetResourceReference(FrameworkElement.StyleProperty, new ComponentResourceKey(typeof(HourViewPanel), "WorkDayWeekHourViewStyle"));
            Binding binding = new Binding("DateSelectionStart");
            binding.Source = this;
            binding.Mode = BindingMode.OneWay;
            panel.SetBinding(HourViewPanel.DateSelectionStartProperty, binding);
            binding = new Binding("DateSelectionEnd");
            binding.Source = this;
            binding.Mode = BindingMode.OneWay;
            panel.SetBinding(HourViewPanel.DateSelectionEndProperty, binding);
            binding = new Binding("CalendarContextMenu");
            binding.Source = this;
            binding.Mode = BindingMode.OneWay;
            panel.SetBinding(FrameworkElement.ContextMenuProperty, binding);
            binding = new Binding("IsSelectedTimeRuler");
            binding.Source = this;
            binding.Mode = BindingMode.OneWay;
            panel.SetBinding(HourViewPanel.IsSelectedTimeRulerProperty, binding);
            return panel;
        }

        #endregion

        /// <summary>
        /// Linear search using exact DateTime equality, time of day included. Panels hold the
        /// entries of DisplayedDates, which this class builds as whole dates, so pass a midnight
        /// value. Returns null when no pooled panel matches.
        /// </summary>
        public HourViewPanel GetHourViewPanelForDate(DateTime date)
        {
            foreach (HourViewPanel panel in _HourViewPanels)
            {
                if (panel.DisplayedDate == date)
                    return panel;
            }
            return null;
        }

        /// <summary>
        /// The multi-day template part typed as Panel; it is null before OnApplyTemplate or when
        /// the template lacks that part, and is hidden from designers.
        /// </summary>
        [Browsable(false)]
        public Panel MultiDayViewPanel
        {
            get { return _MultiDayViewPanel; }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
        }

        /// <summary>
        /// Focus comes first so the view takes keyboard input. A press on bare hour-panel area
        /// resets the time ruler and select-all flags, records the drag anchor and selects a single
        /// point at that time; a null time clears both. Presses on an AppointmentSelectionAdorner
        /// are marked handled before the base runs.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            this.Focus();
            if (e.OriginalSource is HourViewPanel)
            {
                IsSelectedTimeRuler = false;
                IsSelectedAll = false;
                HourViewPanel hourViewPanel = e.OriginalSource as HourViewPanel;
                DateTime? dt = hourViewPanel.GetTimeAt(e.GetPosition(hourViewPanel));
                if (!dt.HasValue)
                {
                    FirstSelectionDate = null;
                    SetDateSelection(null, null);
                }
                else
                {
                    FirstSelectionDate = dt.Value;
                    SetDateSelection(dt.Value, dt.Value);
                }
            }
            else if (e.OriginalSource is AppointmentSelectionAdorner)
            {
                e.Handled = true;
            }
            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// Mirrors the left press, so a right click selects the slot under the cursor just as a
        /// left click does.
        /// </summary>
        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            this.Focus();
            if (e.OriginalSource is HourViewPanel)
            {
                IsSelectedTimeRuler = false;
                IsSelectedAll = false;
                HourViewPanel hourViewPanel = e.OriginalSource as HourViewPanel;
                DateTime? dt = hourViewPanel.GetTimeAt(e.GetPosition(hourViewPanel));
                if (!dt.HasValue)
                {
                    FirstSelectionDate = null;
                    SetDateSelection(null, null);
                }
                else
                {
                    FirstSelectionDate = dt.Value;
                    SetDateSelection(dt.Value, dt.Value);
                }                
            }
            else if (e.OriginalSource is AppointmentSelectionAdorner)
            {
                e.Handled = true;
            }
            base.OnMouseRightButtonDown(e);
        }

        /// <summary>
        /// Dragging with the left button over hour panels extends the selection between the anchor
        /// and the current point, with the earlier one always becoming DateSelectionStart. Example:
        /// anchor 10:00 and cursor 09:00 give 09:00 to 10:00, while cursor 11:00 gives 10:00 to
        /// 11:00. Nothing happens until a selection start exists.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && e.OriginalSource is HourViewPanel)
            {
                if (DateSelectionStart.HasValue)
                {
                    IsSelectedTimeRuler = false;
                    HourViewPanel hourViewPanel = e.OriginalSource as HourViewPanel;
                    DateTime? dt = hourViewPanel.GetTimeAt(e.GetPosition(hourViewPanel));
                    if (dt.HasValue)
                    {
                        // In both branches the local start ends up holding the later time and end
                        // the earlier one, which is why the call passes them as (end, start).
                        DateTime? start = dt, end = FirstSelectionDate;
                        if (start < end)
                        {
                            end = dt;
                            start = FirstSelectionDate;
                        }
                        SetDateSelection(end, start);
                    }
                }
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// Writes start, then end. Each write raises its own change callback, so observers first
        /// see the new start beside the old end.
        /// </summary>
        private void SetDateSelection(DateTime? start, DateTime? end)
        {
            DateSelectionStart = start;
            DateSelectionEnd = end;
        }

        protected override void OnSelectionChanged(FrameworkElement selectedElement, bool isSelected)
        {
            try
            {

                // Selecting an appointment raises SelectionChanged with the appointment as Source.
                // Any selection clears the time-range selection.
                if (isSelected)
                {
                    if (selectedElement is AppointmentView)
                    {
                        RoutedEventArgs args = new RoutedEventArgs(SelectionChangedEvent);
                        args.Source = (selectedElement as AppointmentView).Appointment;
                        this.RaiseEvent(args);
                    }
                    SetDateSelection(null, null);
                }
            }
            finally
            {
                // Runs even if raising the event throws, so after any selection change
                // multi-selection matches the select-all flag.
                MultiSelectionEnabled = IsSelectedAll;
            }
            base.OnSelectionChanged(selectedElement, isSelected);
        }

        [Browsable(false)]
        public ScrollViewer AllDayScrollViewer
        {
            get { return _AllDayScrollViewer; }
        }

        [Browsable(false)]
        public ScrollViewer AppointmentScrollViewer
        {
            get { return _AppointmentScrollViewer; }
        }

        /// <summary>
        /// Handlers attach to the bubbling SelectionChanged event registered below.
        /// </summary>
        public event RoutedEventHandler SelectionChanged
        {
            add { this.AddHandler(SelectionChangedEvent, value); }
            remove { this.RemoveHandler(SelectionChangedEvent, value); }
        }

        /// <summary>
        /// Raised in OnSelectionChanged with the Appointment, not its AppointmentView, as Source.
        /// </summary>
        private static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WeekCalendarView));

        /// <summary>
        /// True while the selection came from the time ruler. Every pooled hour panel binds to it,
        /// and AffectsRender repaints the view when it flips.
        /// </summary>
        public static readonly DependencyProperty IsSelectedTimeRulerProperty =
            DependencyProperty.Register("IsSelectedTimeRuler", typeof(bool), typeof(WeekCalendarView), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public bool IsSelectedTimeRuler
        {
            get { return (bool)GetValue(IsSelectedTimeRulerProperty); }
            set { SetValue(IsSelectedTimeRulerProperty, value); }
        }

        /// <summary>
        /// Selects one hour across the range from hh:00:00 on StartDate's day to hh:59:59 on
        /// EndDate's day. Example: hour 9 over Monday to Sunday gives Monday 09:00:00 to Sunday
        /// 09:59:59. It reads StartDate and EndDate, not DisplayedDates.
        /// </summary>
        private void _TimeRuler_TimeRulerHourClicked(object sender, RoutedEventArgs e)
        {
            var org = e.OriginalSource as TimeRulerHour;
            IsSelectedTimeRuler = true;
            this.DateSelectionStart = new DateTime(this.StartDate.Year, this.StartDate.Month, this.StartDate.Day, org.RealHour.Value, 0, 0);
            this.DateSelectionEnd = new DateTime(this.EndDate.Year, this.EndDate.Month, this.EndDate.Day, org.RealHour.Value, 59, 59);
        }

        /// <summary>
        /// Works like the hour click, but uses the dragged hours and minutes, and the end gets zero
        /// seconds rather than :59:59.
        /// </summary>
        private void _TimeRuler_TimeRulerDragging(object sender, RoutedEventArgs e)
        {
            var org = e.OriginalSource as TimeRulerDraggindArg;
            IsSelectedTimeRuler = true;
            this.DateSelectionStart = new DateTime(this.StartDate.Year, this.StartDate.Month, this.StartDate.Day, org.StartHour, org.StartMinute, 0);
            this.DateSelectionEnd = new DateTime(this.EndDate.Year, this.EndDate.Month, this.EndDate.Day, org.EndHour, org.EndMiniute, 0);
        }

        /// <summary>
        /// Does nothing unless a connector exists. IsSelectedAll is set before the connector runs,
        /// and OnSelectionChanged copies it into MultiSelectionEnabled.
        /// </summary>
        public void SelectAllAppointment()
        {
            if (_Connector != null)
            {
                IsSelectedAll = true;
                _Connector.SelectAllAppointment();
            }
        }

        /// <summary>
        /// The counterpart of SelectAllAppointment: it clears the flag, then asks the connector to
        /// deselect.
        /// </summary>
        public void UnSelectAllAppointment()
        {
            if (_Connector != null)
            {
                IsSelectedAll = false;
                _Connector.UnSelectAllAppointment();
            }
        }

        /// <summary>
        /// Disconnects from the model first, so no updates reach panels being torn down. Afterwards
        /// _DayViewPanel is null, so a later UpdateDayView returns at its template check.
        /// </summary>
        public void Dispose()
        {
            if (_Connector != null)
            {
                _Connector.Disconnect();
                _Connector = null;
            }
            if (_AppointmentScrollViewer != null)
                _AppointmentScrollViewer.ScrollChanged -= AppointmentScrollViewerScrollChanged;
            if (_AllDayScrollViewer != null)
                _AllDayScrollViewer.ScrollChanged -= AllDayScrollViewerScrollChanged;
            if (DisplayedDates != null)
                DisplayedDates.CollectionChanged -= DisplayedDatesCollectionChanged;

            this._MultiDayViewPanel = null;
            this._AppointmentScrollViewer = null;

            this.Loaded -= WeekCalendarView_Loaded;

            if (this._TimeRuler != null)
            {
                this._TimeRuler.TimeRulerHourClicked -= _TimeRuler_TimeRulerHourClicked;
                this._TimeRuler.TimeRulerDragging -= _TimeRuler_TimeRulerDragging;

                // The view disposes the ruler it took from its own template.
                this._TimeRuler.Dispose();
                this._TimeRuler = null;
            }

            if (this._DayViewPanel != null)
            {
                this._DayViewPanel.Children.Clear();
                this._DayViewPanel = null;
            }
        }
    }
}
