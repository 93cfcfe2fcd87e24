/*
 * Hosts day, week and month calendar views in one ItemsControl and keeps their date ranges, date
 * selection and selected view in a shared set of dependency properties. OnApplyTemplate looks up
 * named template parts, gives each view a back-reference, and ties the tab header's index to
 * SelectedView, whose change clears the selection, deselects appointments and raises preview and
 * changed events. When DisplayedOwners has entries, one day, week and month view per owner is
 * built into the multi panels, bound to this control's dates and selection, with their vertical
 * scrolling kept in step. Attached StartTime, EndTime and OwnerKey on item elements bubble change
 * events to class handlers that hand the element to the active view. Reminder and start-time
 * notifications from the CalendarModel are queued onto the dispatcher, raised as routed events
 * and, if enabled, listed in a reminder window.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevComponents.WpfSchedule.Model;
using System.Windows.Data;
using System.ComponentModel;
using System.Windows.Threading;
using System.Windows.Input;
using System.Collections.ObjectModel;
using DevComponents.WpfSchedule.Themes;
using System.Windows.Media;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Represents Calendar View UI component that helps users visualize their
    /// schedule through Day, Week and Month displays.
    /// </summary>
    public class CalendarView : ItemsControl, IDisposable
    {
        #region Private Variables

        /// <summary>
        /// Per-owner day views used in multi-calendar mode; position i matches DisplayedOwners[i],
        /// and SyncViewsCount adds or trims entries at the end to keep the counts equal.
        /// </summary>
        private List<WeekCalendarView> _DayViews = new List<WeekCalendarView>();
        /// <summary>
        /// Per-owner week views, kept index-aligned with DisplayedOwners by SyncViewsCount in the
        /// same way as the day views.
        /// </summary>
        private List<WeekCalendarView> _WeekViews = new List<WeekCalendarView>();
        /// <summary>
        /// Per-owner month views, kept index-aligned with DisplayedOwners by SyncViewsCount.
        /// </summary>
        private List<MonthCalendarView> _MonthViews = new List<MonthCalendarView>();

        /// <summary>
        /// Tab header found as template part "PART_CalendarTab"; its SelectedIndex 0, 1 and 2 stand
        /// for Day, Week and Month through GetSelectedViewFromIndex and SelectedViewIndex.
        /// </summary>
        private TabHeaderControl _TabControl;
        /// <summary>
        /// Template part "PART_DateNavigator"; TabControlSelectionChanged switches its
        /// NavigationType to match the newly selected view.
        /// </summary>
        private DateNavigator _DateNavigator;

        /// <summary>
        /// Panels from the template parts "DayMultiPanel", "WeekMultiPanel" and "MonthMultiPanel";
        /// looked up only when IsMultiCalendar is true at template apply, and SyncViewsCount adds
        /// and removes per-owner views in them.
        /// </summary>
        private Panel _MultiDayViewPanel, _MultiWeekViewPanel, _MultiMonthViewPanel;
        /// <summary>
        /// Created on demand by SetupReminderWindow and reset to null by CloseReminderWindow, so a
        /// null value means no reminder window is open.
        /// </summary>
        private ReminderWindow _ReminderWindow;

        /// <summary>
        /// Read-only wrappers created lazily by the MultiCalendar*Views properties around the live
        /// per-owner lists, so later adds and removes show through them.
        /// </summary>
        private ReadOnlyCollection<WeekCalendarView> _MultiCalendarDayViews = null;
        private ReadOnlyCollection<WeekCalendarView> _MultiCalendarWeekViews = null;
        private ReadOnlyCollection<MonthCalendarView> _MultiCalendarMonthViews = null;
        #endregion

        #region Static Constructor

        /// <summary>
        /// Key for the read-only IsMultiCalendar property; the setter is internal, and the value is
        /// true exactly when DisplayedOwners holds at least one key.
        /// </summary>
        private static readonly DependencyPropertyKey IsMultiCalendarPropertyKey =
            DependencyProperty.RegisterReadOnly("IsMultiCalendar", typeof(bool), typeof(CalendarView),
                                                new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsMultiCalendarProperty =
            IsMultiCalendarPropertyKey.DependencyProperty;

        /// <summary>
        /// Owner keys to show side by side; the change callback moves the CollectionChanged
        /// subscription to the new collection and rebuilds the per-owner views.
        /// </summary>
        public static readonly DependencyProperty DisplayedOwnersProperty =
            DependencyProperty.Register("DisplayedOwners", typeof(ObservableCollection<string>), typeof(CalendarView),
                new FrameworkPropertyMetadata(null, OnDisplayedOwnersChanged));

        /// <summary>
        /// Attached start time for custom item elements; a change recomputes IsAllDayEvent on the
        /// element and raises ItemTimeChanged from it.
        /// </summary>
        public static readonly DependencyProperty StartTimeProperty =
            DependencyProperty.RegisterAttached("StartTime", typeof(DateTime?), typeof(CalendarView),
                new UIPropertyMetadata(null, OnStartTimeChanged));

        /// <summary>
        /// Attached end time, handled like StartTime: IsAllDayEvent is recomputed from both values
        /// and ItemTimeChanged is raised from the element.
        /// </summary>
        public static readonly DependencyProperty EndTimeProperty =
            DependencyProperty.RegisterAttached("EndTime", typeof(DateTime?), typeof(CalendarView),
                new UIPropertyMetadata(null, OnEndTimeChanged));

        /// <summary>
        /// Attached owner key for custom item elements; a change raises ItemOwnerChanged from the
        /// element when it is a UIElement.
        /// </summary>
        public static readonly DependencyProperty OwnerKeyProperty =
            DependencyProperty.RegisterAttached("OwnerKey", typeof(string), typeof(CalendarView),
                new UIPropertyMetadata(null, OnOwnerKeyChanged));

        /// <summary>
        /// Internal key so only this assembly can write IsAllDayEvent; UpdateIsAllDayEvent derives
        /// it from the attached start and end times.
        /// </summary>
        internal static readonly DependencyPropertyKey IsAllDayEventPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("IsAllDayEvent", typeof(bool), typeof(CalendarView),
                new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsAllDayEventProperty =
            IsAllDayEventPropertyKey.DependencyProperty;

        /// <summary>
        /// Bubbles from an item element up to its CalendarView, where the class handler registered
        /// in the static constructor passes the element to the active view.
        /// </summary>
        public static readonly RoutedEvent ItemTimeChangedEvent =
            EventManager.RegisterRoutedEvent("ItemTimeChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                                             typeof(CalendarView));

        /// <summary>
        /// Bubbles from an item element whose OwnerKey changed and is caught by the same
        /// class-handler path as ItemTimeChanged.
        /// </summary>
        public static readonly RoutedEvent ItemOwnerChangedEvent =
            EventManager.RegisterRoutedEvent("ItemOwnerChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                                             typeof(CalendarView));

        /// <summary>
        /// Read-only attached property whose key is internal, so only this assembly can tag an
        /// element with the view it belongs to; the default is eCalendarView.None.
        /// </summary>
        internal static readonly DependencyPropertyKey ParentViewPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("ParentView", typeof(eCalendarView), typeof(CalendarView),
                                                        new UIPropertyMetadata(eCalendarView.None));
        public static readonly DependencyProperty ParentViewProperty =
            ParentViewPropertyKey.DependencyProperty;

        /// <summary>
        /// Tab caption texts, defaulting to "Day", "Week" and "Month"; the Localizability
        /// attributes on the CLR wrappers mark them as localizable text.
        /// </summary>
        public static readonly DependencyProperty DayTabHeaderProperty =
            DependencyProperty.Register("DayTabHeader", typeof(string), typeof(CalendarView),
                                        new UIPropertyMetadata("Day"));

        public static readonly DependencyProperty WeekTabHeaderProperty =
            DependencyProperty.Register("WeekTabHeader", typeof(string), typeof(CalendarView),
                                        new UIPropertyMetadata("Week"));

        public static readonly DependencyProperty MonthTabHeaderProperty =
            DependencyProperty.Register("MonthTabHeader", typeof(string), typeof(CalendarView),
                                       new UIPropertyMetadata("Month"));
        /// <summary>
        /// Defaults to true; FireReminderNotifications opens the reminder window only while it is
        /// true, and switching it to false closes an open window.
        /// </summary>
        public static readonly DependencyProperty AutoPopupReminderDialogProperty =
            DependencyProperty.Register("AutoPopupReminderDialog", typeof(bool), typeof(CalendarView),
            new FrameworkPropertyMetadata(true, OnAutoPopupReminderDialogChanged));

        /// <summary>
        /// Read-only key for the single day view taken from template part "dayView"; only internal
        /// code sets it, in OnApplyTemplate and Dispose.
        /// </summary>
        private static readonly DependencyPropertyKey DayViewPropertyKey =
            DependencyProperty.RegisterReadOnly("DayView", typeof(WeekCalendarView), typeof(CalendarView),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty DayViewProperty =
            DayViewPropertyKey.DependencyProperty;

        /// <summary>
        /// Read-only key for the single week view from template part "weekView", set in
        /// OnApplyTemplate and cleared in Dispose.
        /// </summary>
        private static readonly DependencyPropertyKey WeekViewPropertyKey =
            DependencyProperty.RegisterReadOnly("WeekView", typeof(WeekCalendarView), typeof(CalendarView),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty WeekViewProperty =
            WeekViewPropertyKey.DependencyProperty;

        /// <summary>
        /// Read-only key for the single month view from template part "monthView", set in
        /// OnApplyTemplate and cleared in Dispose.
        /// </summary>
        private static readonly DependencyPropertyKey MonthViewPropertyKey =
            DependencyProperty.RegisterReadOnly("MonthView", typeof(MonthCalendarView), typeof(CalendarView),
            new FrameworkPropertyMetadata(null));
        public static readonly DependencyProperty MonthViewProperty =
            MonthViewPropertyKey.DependencyProperty;

        public static readonly DependencyProperty TabHeaderProperty =
            DependencyProperty.Register("TabHeader", typeof(object), typeof(CalendarView),
                                        new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty TabFooterProperty =
            DependencyProperty.Register("TabFooter", typeof(object), typeof(CalendarView),
                                        new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Visibility of each tab's view; OnApplyTemplate reads these to move SelectedView off a
        /// view that is not Visible.
        /// </summary>
        public static readonly DependencyProperty DayViewVisibilityProperty =
            DependencyProperty.Register("DayViewVisibility", typeof(Visibility), typeof(CalendarView),
                                        new FrameworkPropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty WeekViewVisibilityProperty =
            DependencyProperty.Register("WeekViewVisibility", typeof(Visibility), typeof(CalendarView),
                                        new FrameworkPropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty MonthViewVisibilityProperty =
            DependencyProperty.Register("MonthViewVisibility", typeof(Visibility), typeof(CalendarView),
                                        new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Context menu bound one-way into every per-owner view created by the Create*View methods.
        /// </summary>
        public static readonly DependencyProperty CalendarContextMenuProperty =
            DependencyProperty.Register("CalendarContextMenu", typeof(ContextMenu), typeof(CalendarView),
                                        new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Start of the selected date range, shared two-way with each per-owner view, so a
        /// selection made in one owner's view shows in all; each change raises
        /// DateSelectionChanged.
        /// </summary>
        public static readonly DependencyProperty DateSelectionStartProperty =
            DependencyProperty.Register("DateSelectionStart", typeof(DateTime?), typeof(CalendarView),
            new FrameworkPropertyMetadata(null, OnDateSelectionStartChanged));

        /// <summary>
        /// End of the selected date range, shared two-way like DateSelectionStart; each change
        /// raises DateSelectionChanged as well.
        /// </summary>
        public static readonly DependencyProperty DateSelectionEndProperty =
            DependencyProperty.Register("DateSelectionEnd", typeof(DateTime?), typeof(CalendarView),
                                        new FrameworkPropertyMetadata(null, OnDateSelectionEndChanged));

        public static readonly RoutedEvent DateSelectionChangedEvent =
            EventManager.RegisterRoutedEvent("DateSelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                                             typeof(CalendarView));

        /// <summary>
        /// Defaults to true and gates the cross-view updates in the DayViewDate, WeekViewStartDate
        /// and MonthViewStartDate change callbacks.
        /// </summary>
        public static readonly DependencyProperty AutoSyncViewDatesProperty =
            DependencyProperty.Register("AutoSyncViewDates", typeof(bool), typeof(CalendarView), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Model that feeds the views; the change callback moves the reminder and start-time
        /// subscriptions from the old model to the new one.
        /// </summary>
        public static readonly DependencyProperty CalendarModelProperty =
            DependencyProperty.Register("CalendarModel", typeof(CalendarModel), typeof(CalendarView),
                                        new FrameworkPropertyMetadata(null, OnCalendarModelChanged));

        /// <summary>
        /// Active view, defaulting to Day; its change callback syncs the tab index, clears the
        /// selection and raises the selection-change events.
        /// </summary>
        public static readonly DependencyProperty SelectedViewProperty =
            DependencyProperty.Register("SelectedView", typeof(eCalendarView), typeof(CalendarView),
                                        new FrameworkPropertyMetadata(eCalendarView.Day, OnSelectedViewChanged));

        public static readonly RoutedEvent SelectedViewChangedEvent =
            EventManager.RegisterRoutedEvent("SelectedViewChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                                             typeof(CalendarView));

        /// <summary>
        /// Tunnelling counterpart raised first by OnSelectedViewChanged; marking it handled stops
        /// SelectedViewChanged from being raised, though SelectedView has already changed by then.
        /// </summary>
        public static readonly RoutedEvent PreviewSelectedViewChangedEvent =
            EventManager.RegisterRoutedEvent("PreviewSelectedViewChanged", RoutingStrategy.Tunnel,
                                             typeof(RoutedEventHandler),
                                             typeof(CalendarView));

        /// <summary>
        /// Date shown by the day view; the DateTime.MinValue default counts as unset and is ignored
        /// by the change callback, and the constructor sets it to today.
        /// </summary>
        public static readonly DependencyProperty DayViewDateProperty =
            DependencyProperty.Register("DayViewDate", typeof(DateTime), typeof(CalendarView),
                                        new FrameworkPropertyMetadata(DateTime.MinValue, OnDayViewDateChanged));

        /// <summary>
        /// Start of the week range; the coerce callback routes to a virtual hook that returns the
        /// value unchanged unless a subclass overrides it.
        /// </summary>
        public static readonly DependencyProperty WeekViewStartDateProperty =
            DependencyProperty.Register("WeekViewStartDate", typeof(DateTime), typeof(CalendarView),
                new FrameworkPropertyMetadata(DateTime.MinValue, OnWeekViewStartDateChanged, OnCoerceWeekViewStartDate));

        /// <summary>
        /// End of the week range, with the same pass-through coerce hook as the start date.
        /// </summary>
        public static readonly DependencyProperty WeekViewEndDateProperty =
            DependencyProperty.Register("WeekViewEndDate", typeof(DateTime), typeof(CalendarView),
                new FrameworkPropertyMetadata(DateTime.MinValue, OnWeekViewEndDateChanged, OnCoerceWeekViewEndDate));

        public static readonly DependencyProperty WeekDaysNavigationEnabledProperty =
            DependencyProperty.Register("WeekDaysNavigationEnabled", typeof(bool), typeof(CalendarView),
            new UIPropertyMetadata(true));


        /// <summary>
        /// First date of the month range, with a pass-through coerce hook; in Month view a change
        /// also moves DayViewDate and the week range.
        /// </summary>
        public static readonly DependencyProperty MonthViewStartDateProperty =
            DependencyProperty.Register("MonthViewStartDate", typeof(DateTime), typeof(CalendarView),
                new FrameworkPropertyMetadata(DateTime.MinValue, OnMonthViewStartDateChanged, OnCoerceMonthViewStartDate));

        /// <summary>
        /// End of the month range, with a pass-through coerce hook; the code here sets it one
        /// minute before the next month's first day.
        /// </summary>
        public static readonly DependencyProperty MonthViewEndDateProperty =
            DependencyProperty.Register("MonthViewEndDate", typeof(DateTime), typeof(CalendarView),
                new FrameworkPropertyMetadata(DateTime.MinValue, OnMonthViewEndDateChanged, OnCoerceMonthViewEndDate));

        /// <summary>
        /// Raised after a navigator reports a user date change and after keyboard navigation in
        /// Month view.
        /// </summary>
        public static readonly RoutedEvent UserDateChangedEvent =
            EventManager.RegisterRoutedEvent("UserDateChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler),
                                             typeof(CalendarView));

        /// <summary>
        /// Raised with the Reminder for each reminder notification from the model, before the
        /// reminder window is shown.
        /// </summary>
        public static readonly RoutedEvent AppointmentReminderEvent =
            EventManager.RegisterRoutedEvent("AppointmentReminder", RoutingStrategy.Bubble,
                                             typeof(AppointmentReminderEventHandler),
                                             typeof(CalendarView));

        /// <summary>
        /// Raised with the Appointment when the model reports that its start time has been reached.
        /// </summary>
        public static readonly RoutedEvent AppointmentStartTimeReachedEvent =
            EventManager.RegisterRoutedEvent("AppointmentStartTimeReached", RoutingStrategy.Bubble,
                                             typeof(AppointmentEventHandler), typeof(CalendarView));

        /// <summary>
        /// Raised by the reminder window's open-item command with the reminder's appointment.
        /// </summary>
        public static readonly RoutedEvent OpenAppointmentEvent =
            EventManager.RegisterRoutedEvent("OpenAppointment", RoutingStrategy.Bubble, typeof(AppointmentEventHandler), typeof(CalendarView));

        public static readonly RoutedEvent AppointmentChangedEvent =
            EventManager.RegisterRoutedEvent("AppointmentChanged", RoutingStrategy.Bubble, typeof(AppointmentChangedEventHandler), typeof(CalendarView));
        public static readonly RoutedEvent AppointmentDoubleClickedEvent =
            EventManager.RegisterRoutedEvent("AppointmentDoubleClicked", RoutingStrategy.Bubble, typeof(AppointmentChangedEventHandler), typeof(CalendarView));

        /// <summary>
        /// Private day-of-week choice bound two-way to each per-owner month view; a non-null value
        /// turns into a one-day date selection.
        /// </summary>
        private static readonly DependencyProperty SelectedDayOfWeekProperty =
            DependencyProperty.Register("SelectedDayOfWeek", typeof(DayOfWeek?), typeof(CalendarView), new FrameworkPropertyMetadata(null, OnSelectedDayOfWeekChangedCallback));

        /// <summary>
        /// Appointment count; each change raises CountChanged carrying the new value.
        /// </summary>
        public static readonly DependencyProperty AppointmentCountProperty =
           DependencyProperty.Register("AppointmentCount", typeof(int), typeof(CalendarView), new FrameworkPropertyMetadata(0, AppointmentCountChangedCallback));

        public static readonly RoutedEvent CountChangedEvent =
            EventManager.RegisterRoutedEvent("CountChanged", RoutingStrategy.Bubble, typeof(CountChangedEventEventHandler), typeof(CalendarView));

        public static readonly DependencyProperty IsSupportLunarProperty =
            DependencyProperty.Register("IsSupportLunar", typeof(bool), typeof(CalendarView),
            new PropertyMetadata(false, OnIsSupportLunarChanged));

        /// <summary>
        /// Class handlers run on every CalendarView for these events as they bubble up from
        /// children, before instance handlers; the DefaultStyleKey override makes the theme style
        /// keyed on CalendarView apply.
        /// </summary>
        static CalendarView()
        {
            // Register events
            EventManager.RegisterClassHandler(typeof(CalendarView), DateNavigator.UserDateChangedEvent,
                                              new RoutedEventHandler(OnNavigatorUserDateChanged));
            EventManager.RegisterClassHandler(typeof(CalendarView), CalendarView.ItemTimeChangedEvent,
                                              new RoutedEventHandler(OnHandleItemTimeChanged));
            EventManager.RegisterClassHandler(typeof(CalendarView), CalendarView.ItemOwnerChangedEvent,
                                              new RoutedEventHandler(OnHandleItemOwnerChanged));

            EventManager.RegisterClassHandler(typeof(CalendarView), WeekCalendarView.AllDayScrollChangedEvent,
                                              new RoutedEventHandler(OnHandleWeekViewAllDayScrollChanged));
            EventManager.RegisterClassHandler(typeof(CalendarView), WeekCalendarView.AppointmentScrollChangedEvent,
                                              new RoutedEventHandler(OnHandleWeekViewAppointmentScrollChanged));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(CalendarView),
                                                     new FrameworkPropertyMetadata(typeof(CalendarView)));
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here: each end date is computed from its start date after the start is
        /// set, and setting DayViewDate first already runs its change callback while SelectedView
        /// is still the default Day.
        /// </summary>
        public CalendarView()
        {
            // Assigned first so OnDisplayedOwnersChanged subscribes to an empty collection,
            // leaving IsMultiCalendar false and the per-owner lists empty.
            DisplayedOwners = new ObservableCollection<string>();
            // With the default Day view, this callback finds today past the MinValue week end and
            // so fills the week range; it also sets the month range when DateHelper.IsSameMonth
            // reports today outside the MinValue month start.
            DayViewDate = DateTime.Today;
            // The week range starts on the date DateHelper.GetDateForDayOfWeek returns for today
            // and the configured first day of week, and ends six days later.
            WeekViewStartDate = DateHelper.GetDateForDayOfWeek(DateTime.Today, DateHelper.GetFirstDayOfWeek());
            WeekViewEndDate = WeekViewStartDate.AddDays(6);
            DateTime today = DateTime.Today;
            // Moves back to the first of the month: on the 17th, AddDays(-16) lands on the 1st.
            MonthViewStartDate = today.AddDays(-(DateTime.Today.Day - 1));
            // This end is the first of the next month itself, whereas the change callbacks and
            // ShowDate use one minute earlier.
            MonthViewEndDate = MonthViewStartDate.AddMonths(1);
            this.CurrentAppointments = new List<Model.Appointment>();
        }

        #endregion

        #region Multi-Owner Support

        public bool IsMultiCalendar
        {
            get { return (bool)GetValue(IsMultiCalendarProperty); }
            internal set { SetValue(IsMultiCalendarPropertyKey, value); }
        }

        /// <summary>
        /// Static callbacks like this one only cast the sender and forward old and new values to
        /// the virtual instance method, so subclasses can override the instance method.
        /// </summary>
        private static void OnDisplayedOwnersChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView cv = o as CalendarView;
            if (cv != null)
                cv.OnDisplayedOwnersChanged((ObservableCollection<string>)e.OldValue,
                                            (ObservableCollection<string>)e.NewValue);
        }
        /// <summary>
        /// The old collection is unhooked so that edits to a replaced collection no longer rebuild
        /// this control's views.
        /// </summary>
        protected virtual void OnDisplayedOwnersChanged(ObservableCollection<string> oldValue,
                                                        ObservableCollection<string> newValue)
        {
            if (oldValue != null)
            {
                oldValue.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler
                                                  (
                                                  DisplayedOwnersCollectionChanged);
            }

            if (newValue != null)
            {
                // An unchanged collection still being edited later is tracked by
                // DisplayedOwnersCollectionChanged, so only replacing the whole collection comes
                // through here.
                newValue.CollectionChanged += DisplayedOwnersCollectionChanged;
                // The mode follows the new collection's count, and the per-owner views are rebuilt
                // to match. Later adds and removes are tracked by DisplayedOwnersCollectionChanged.
                IsMultiCalendar = newValue.Count > 0;
                UpdateMultiCalendarControls();
            }
            else
                IsMultiCalendar = false;
        }
        /// <summary>
        /// Reads the current DisplayedOwners rather than the sender and rebuilds all per-owner
        /// views, so any change, including a reorder, relabels every view by its position.
        /// </summary>
        private void DisplayedOwnersCollectionChanged(object sender,
                                                      System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (DisplayedOwners.Count > 0)
                IsMultiCalendar = true;
            else
                IsMultiCalendar = false;
            UpdateMultiCalendarControls();
        }

        public ObservableCollection<string> DisplayedOwners
        {
            get { return (ObservableCollection<string>)GetValue(DisplayedOwnersProperty); }
            set { SetValue(DisplayedOwnersProperty, value); }
        }

        #endregion

        #region Item Time Properties & Events

        /// <summary>
        /// Get and set helpers for the attached start time; the typed UIElement parameter is what
        /// lets the change callback raise a routed event from the target.
        /// </summary>
        public static DateTime? GetStartTime(UIElement target)
        {
            return (DateTime?)target.GetValue(StartTimeProperty);
        }
        public static void SetStartTime(UIElement target, DateTime? value)
        {
            target.SetValue(StartTimeProperty, value);
        }

        private static void OnStartTimeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            OnStartTimeChanged((UIElement)o, (DateTime?)e.OldValue, (DateTime?)e.NewValue);
        }
        /// <summary>
        /// Reads the element's current end time so IsAllDayEvent reflects both ends, then raises
        /// ItemTimeChanged from the element so it bubbles to the CalendarView above it.
        /// </summary>
        private static void OnStartTimeChanged(UIElement o, DateTime? oldValue, DateTime? newValue)
        {
            UpdateIsAllDayEvent(o, newValue, GetEndTime(o));
            o.RaiseEvent(new RoutedEventArgs(ItemTimeChangedEvent));
        }

        public static DateTime? GetEndTime(UIElement target)
        {
            return (DateTime?)target.GetValue(EndTimeProperty);
        }
        public static void SetEndTime(UIElement target, DateTime? value)
        {
            target.SetValue(EndTimeProperty, value);
        }

        private static void OnEndTimeChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            OnEndTimeChanged((UIElement)o, (DateTime?)e.OldValue, (DateTime?)e.NewValue);
        }
        /// <summary>
        /// Mirrors the start-time path with the roles swapped: the new end time is paired with the
        /// element's current start time.
        /// </summary>
        private static void OnEndTimeChanged(UIElement o, DateTime? oldValue, DateTime? newValue)
        {
            UpdateIsAllDayEvent(o, GetStartTime(o), newValue);
            o.RaiseEvent(new RoutedEventArgs(ItemTimeChangedEvent));
        }

        /// <summary>
        /// Sets IsAllDayEvent true when the span is at least a day or crosses midnight: 09:00 to
        /// 08:00 the next day is 23 hours but spans two days, so true; 09:00 to 17:00 the same day
        /// gives false. A null start or end gives false, and a start not before the end leaves the
        /// flag as it was.
        /// </summary>
        private static void UpdateIsAllDayEvent(DependencyObject o, System.DateTime? start, System.DateTime? end)
        {
            if (start != null && end != null)
            {
                if (start.Value < end.Value)
                {
                    // Check that the duration is at least 24 hours or spans more than one day
                    if (end.Value.Subtract(start.Value).TotalDays >= 1 || !DateTimeHelper.IsSameDay(start.Value, end.Value))
                        SetIsAllDayEvent(o, true);
                    else
                        SetIsAllDayEvent(o, false);
                }
            }
            else SetIsAllDayEvent(o, false);
        }

        public static string GetOwnerKey(DependencyObject target)
        {
            return (string)target.GetValue(OwnerKeyProperty);
        }
        public static void SetOwnerKey(DependencyObject target, string value)
        {
            target.SetValue(OwnerKeyProperty, value);
        }

        private static void OnOwnerKeyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            OnOwnerKeyChanged(o, (string)e.OldValue, (string)e.NewValue);
        }
        /// <summary>
        /// Only UIElements can raise routed events, so an OwnerKey change on any other
        /// DependencyObject sets the value without notifying anyone.
        /// </summary>
        private static void OnOwnerKeyChanged(DependencyObject o, string oldValue, string newValue)
        {
            UIElement element = o as UIElement;
            if (element != null)
            {
                element.RaiseEvent(new RoutedEventArgs(ItemOwnerChangedEvent));
            }
        }

        public static bool GetIsAllDayEvent(DependencyObject target)
        {
            return (bool)target.GetValue(IsAllDayEventProperty);
        }
        /// <summary>
        /// Internal so that only UpdateIsAllDayEvent and other code in this assembly can write the
        /// derived flag.
        /// </summary>
        internal static void SetIsAllDayEvent(DependencyObject target, bool value)
        {
            target.SetValue(IsAllDayEventPropertyKey, value);
        }

        public event RoutedEventHandler ItemTimeChanged
        {
            add { AddHandler(ItemTimeChangedEvent, value); }
            remove { RemoveHandler(ItemTimeChangedEvent, value); }
        }

        /// <summary>
        /// Raises the event from the CalendarView itself rather than from an item element.
        /// </summary>
        protected virtual void OnItemTimeChanged()
        {
            RoutedEventArgs args = new RoutedEventArgs(ItemTimeChangedEvent);
            this.RaiseEvent(args);
        }

        public event RoutedEventHandler ItemOwnerChanged
        {
            add { AddHandler(ItemOwnerChangedEvent, value); }
            remove { RemoveHandler(ItemOwnerChangedEvent, value); }
        }
        protected virtual void OnItemOwnerChanged()
        {
            RoutedEventArgs args = new RoutedEventArgs(ItemOwnerChangedEvent);
            this.RaiseEvent(args);
        }

        #endregion
        #region ParentCalendar

        /// <summary>
        /// Reads the read-only attached ParentView, which is None unless this assembly has set it
        /// through SetParentView.
        /// </summary>
        public static eCalendarView GetParentView(DependencyObject target)
        {
            return (eCalendarView)target.GetValue(ParentViewProperty);
        }

        internal static void SetParentView(DependencyObject target, eCalendarView value)
        {
            target.SetValue(ParentViewPropertyKey, value);
        }

        #endregion
        #region Tab Headers
        [Localizability(System.Windows.LocalizationCategory.Text)]
        public string DayTabHeader
        {
            get { return (string)GetValue(DayTabHeaderProperty); }
            set { SetValue(DayTabHeaderProperty, value); }
        }
        [Localizability(System.Windows.LocalizationCategory.Text)]
        public string WeekTabHeader
        {
            get { return (string)GetValue(WeekTabHeaderProperty); }
            set { SetValue(WeekTabHeaderProperty, value); }
        }
        [Localizability(System.Windows.LocalizationCategory.Text)]
        public string MonthTabHeader
        {
            get { return (string)GetValue(MonthTabHeaderProperty); }
            set { SetValue(MonthTabHeaderProperty, value); }
        }
        #endregion
        #region ReminderDialog
        private static void OnAutoPopupReminderDialogChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnAutoPopupReminderDialogChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Only the switch to false acts; switching back to true opens nothing until the next
        /// reminder arrives.
        /// </summary>
        protected virtual void OnAutoPopupReminderDialogChanged(bool oldValue, bool newValue)
        {
            if (!newValue)
                CloseReminderWindow();
        }

        public bool AutoPopupReminderDialog
        {
            get { return (bool)GetValue(AutoPopupReminderDialogProperty); }
            set { SetValue(AutoPopupReminderDialogProperty, value); }
        }
        #endregion
        #region Calendar Views
        public WeekCalendarView DayView
        {
            get { return (WeekCalendarView)GetValue(DayViewProperty); }
            internal set { SetValue(DayViewPropertyKey, value); }
        }

        public WeekCalendarView WeekView
        {
            get { return (WeekCalendarView)GetValue(WeekViewProperty); }
            internal set { SetValue(WeekViewPropertyKey, value); }
        }

        public MonthCalendarView MonthView
        {
            get { return (MonthCalendarView)GetValue(MonthViewProperty); }
            internal set { SetValue(MonthViewPropertyKey, value); }
        }

        #endregion
        #region TabControl Support

        public object TabHeader
        {
            get { return GetValue(TabHeaderProperty); }
            set { SetValue(TabHeaderProperty, value); }
        }

        public object TabFooter
        {
            get { return GetValue(TabFooterProperty); }
            set { SetValue(TabFooterProperty, value); }
        }

        public Visibility DayViewVisibility
        {
            get { return (Visibility)GetValue(DayViewVisibilityProperty); }
            set { SetValue(DayViewVisibilityProperty, value); }
        }

        public Visibility WeekViewVisibility
        {
            get { return (Visibility)GetValue(WeekViewVisibilityProperty); }
            set { SetValue(WeekViewVisibilityProperty, value); }
        }

        public Visibility MonthViewVisibility
        {
            get { return (Visibility)GetValue(MonthViewVisibilityProperty); }
            set { SetValue(MonthViewVisibilityProperty, value); }
        }

        #endregion

        public ContextMenu CalendarContextMenu
        {
            get { return (ContextMenu)GetValue(CalendarContextMenuProperty); }
            set { SetValue(CalendarContextMenuProperty, value); }
        }

        #region DateSelectionHandling

        public DateTime? DateSelectionStart
        {
            get { return (DateTime?)GetValue(DateSelectionStartProperty); }
            set { SetValue(DateSelectionStartProperty, value); }
        }
        private static void OnDateSelectionStartChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnDateSelectionStartChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue);
        }
        /// <summary>
        /// Start and end changes both raise DateSelectionChanged, so code that sets both ends
        /// raises it twice.
        /// </summary>
        protected virtual void OnDateSelectionStartChanged(DateTime? oldValue, DateTime? newValue)
        {
            this.OnDateSelectionChanged();
        }

        public DateTime? DateSelectionEnd
        {
            get { return (DateTime?)GetValue(DateSelectionEndProperty); }
            set { SetValue(DateSelectionEndProperty, value); }
        }
        private static void OnDateSelectionEndChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnDateSelectionEndChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue);
        }
        protected virtual void OnDateSelectionEndChanged(DateTime? oldValue, DateTime? newValue)
        {
            this.OnDateSelectionChanged();
        }

        public event RoutedEventHandler DateSelectionChanged
        {
            add { AddHandler(DateSelectionChangedEvent, value); }
            remove { RemoveHandler(DateSelectionChangedEvent, value); }
        }

        /// <summary>
        /// Raised from this control with default args; listeners read DateSelectionStart and
        /// DateSelectionEnd for the new range.
        /// </summary>
        protected virtual void OnDateSelectionChanged()
        {
            RoutedEventArgs args = new RoutedEventArgs(DateSelectionChangedEvent);
            this.RaiseEvent(args);
        }

        #endregion
        #region AutoSync Views Dates

        public bool AutoSyncViewDates
        {
            get { return (bool)GetValue(AutoSyncViewDatesProperty); }
            set { SetValue(AutoSyncViewDatesProperty, value); }
        }

        #endregion
        #region Calendar Model

        private static void OnCalendarModelChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnCalendarModelChanged((CalendarModel)e.OldValue, (CalendarModel)e.NewValue);
        }
        /// <summary>
        /// Handlers are moved rather than added so that only the current model can raise
        /// notifications through this control.
        /// </summary>
        protected virtual void OnCalendarModelChanged(CalendarModel oldValue, CalendarModel newValue)
        {
            if (oldValue != null)
            {
                oldValue.AppointmentStartTimeReached -= ModelAppointmentStartTimeReached;
                oldValue.ReminderNotification -= ModelReminderNotification;
            }
            if (newValue != null)
            {
                newValue.AppointmentStartTimeReached += ModelAppointmentStartTimeReached;
                newValue.ReminderNotification += ModelReminderNotification;
            }
        }

        public CalendarModel CalendarModel
        {
            get { return (CalendarModel)GetValue(CalendarModelProperty); }
            set { SetValue(CalendarModelProperty, value); }
        }

        #endregion
        #region Selected View

        private static void OnSelectedViewChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnSelectedViewChanged((eCalendarView)e.OldValue, (eCalendarView)e.NewValue);
        }
        /// <summary>
        /// The tab is synced first; its SelectionChanged handler then assigns the same
        /// SelectedView, which leaves the value unchanged, so this callback does not run again.
        /// </summary>
        protected virtual void OnSelectedViewChanged(eCalendarView oldValue, eCalendarView newValue)
        {
            if (_TabControl != null)
            {
                _TabControl.SelectedIndex = this.SelectedViewIndex;
            }

            // Any date range selected in the previous view is dropped before the new view is
            // notified.
            DateSelectionStart = null;
            DateSelectionEnd = null;

            // Only the single view of the old kind has its appointments unselected; the per-owner
            // views are not touched here.
            if (oldValue == eCalendarView.Day && DayView != null)
                DayView.UnSelectAllAppointment();
            else if (oldValue == eCalendarView.Week && WeekView != null)
                WeekView.UnSelectAllAppointment();
            else if (oldValue == eCalendarView.Month && MonthView != null)
                MonthView.UnSelectAllAppointment();

            // The new view is marked selected and the others deselected before the
            // selection-change events go out.
            NotifyViewsOnSelection();
            this.OnSelectedViewChanged();
        }

        public eCalendarView SelectedView
        {
            get { return (eCalendarView)GetValue(SelectedViewProperty); }
            set { SetValue(SelectedViewProperty, value); }
        }

        public event RoutedEventHandler SelectedViewChanged
        {
            add { AddHandler(SelectedViewChangedEvent, value); }
            remove { RemoveHandler(SelectedViewChangedEvent, value); }
        }

        public event RoutedEventHandler PreviewSelectedViewChanged
        {
            add { AddHandler(PreviewSelectedViewChangedEvent, value); }
            remove { RemoveHandler(PreviewSelectedViewChangedEvent, value); }
        }

        /// <summary>
        /// Resetting SelectedDayOfWeek to null leaves the date selection as it is, because that
        /// callback ignores null.
        /// </summary>
        protected virtual void OnSelectedViewChanged()
        {
            SelectedDayOfWeek = null;

            // The tunnelling event is raised on this control itself, so handlers on ancestors see
            // it first and can mark it handled.
            RoutedEventArgs args = new RoutedEventArgs(PreviewSelectedViewChangedEvent);
            this.RaiseEvent(args);

            if (args.Handled == true)
                return;

            RoutedEventArgs args2 = new RoutedEventArgs(SelectedViewChangedEvent);
            this.RaiseEvent(args2);
        }

        #endregion

        #region Day View

        /// <summary>
        /// Gets or sets the date for DayView. Initial value is DateTime.Today.
        /// </summary>
        private static void OnDayViewDateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnDayViewDateChanged((System.DateTime)e.OldValue, (System.DateTime)e.NewValue);
        }
        /// <summary>
        /// Runs only in Day view with AutoSyncViewDates and a real date. Example: with the week
        /// range 3rd–9th and a new date on the 12th, the week is recomputed around the 12th and
        /// ends six days after its start; a date in another month resets the month range to that
        /// month's first day through one minute before the next month starts.
        /// </summary>
        protected virtual void OnDayViewDateChanged(System.DateTime oldValue, System.DateTime newValue)
        {
            if (this.AutoSyncViewDates && newValue != DateTime.MinValue && this.SelectedView == eCalendarView.Day)
            {
                if (newValue < this.WeekViewStartDate || newValue > this.WeekViewEndDate)
                {
                    // Setting the week dates does not loop back here, because
                    // OnWeekViewStartDateChanged acts only when SelectedView is Week.
                    WeekViewStartDate = DateHelper.GetDateForDayOfWeek(newValue, DateHelper.GetFirstDayOfWeek());
                    WeekViewEndDate = WeekViewStartDate.AddDays(6);
                }

                if (!DateHelper.IsSameMonth(newValue, MonthViewStartDate))
                {
                    // AddDays keeps the time of day, so a new date of 12th 14:30 gives a month
                    // start of 1st 14:30.
                    MonthViewStartDate = newValue.AddDays(-(newValue.Day - 1));
                    MonthViewEndDate = MonthViewStartDate.AddMonths(1).AddMinutes(-1);
                }
            }
        }

        public DateTime DayViewDate
        {
            get { return (DateTime)GetValue(DayViewDateProperty); }
            set { SetValue(DayViewDateProperty, value); }
        }

        #endregion
        #region Week View Support
        private static object OnCoerceWeekViewStartDate(DependencyObject o, object value)
        {
            CalendarView sender = o as CalendarView;
            return sender != null ? sender.OnCoerceWeekViewStartDate((DateTime)value) : value;
        }
        private static void OnWeekViewStartDateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnWeekViewStartDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }

        /// <summary>
        /// Pass-through coerce hook; a subclass can override it to snap or clamp the week start.
        /// </summary>
        protected virtual DateTime OnCoerceWeekViewStartDate(DateTime value)
        {
            return value;
        }
        /// <summary>
        /// In Week view DayViewDate follows the week start, and the month range moves when the
        /// start falls in another month; DayViewDate's own callback does nothing here because Day
        /// view is not selected.
        /// </summary>
        protected virtual void OnWeekViewStartDateChanged(DateTime oldValue, DateTime newValue)
        {
            if (this.AutoSyncViewDates && newValue != DateTime.MinValue &&
                this.SelectedView == eCalendarView.Week)
            {
                this.DayViewDate = newValue;

                if (!DateHelper.IsSameMonth(newValue, MonthViewStartDate))
                {
                    MonthViewStartDate = newValue.AddDays(-(newValue.Day - 1));
                    MonthViewEndDate = MonthViewStartDate.AddMonths(1).AddMinutes(-1);
                }
            }
        }

        public DateTime WeekViewStartDate
        {
            get { return (DateTime)GetValue(WeekViewStartDateProperty); }
            set { SetValue(WeekViewStartDateProperty, value); }
        }

        private static object OnCoerceWeekViewEndDate(DependencyObject o, object value)
        {
            CalendarView sender = o as CalendarView;
            return sender != null ? sender.OnCoerceWeekViewEndDate((DateTime)value) : value;
        }
        private static void OnWeekViewEndDateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnWeekViewEndDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }
        protected virtual DateTime OnCoerceWeekViewEndDate(DateTime value)
        {
            return value;
        }
        protected virtual void OnWeekViewEndDateChanged(DateTime oldValue, DateTime newValue)
        {

        }
        public DateTime WeekViewEndDate
        {
            get { return (DateTime)GetValue(WeekViewEndDateProperty); }
            set { SetValue(WeekViewEndDateProperty, value); }
        }

        public bool WeekDaysNavigationEnabled
        {
            get { return (bool)GetValue(WeekDaysNavigationEnabledProperty); }
            set { SetValue(WeekDaysNavigationEnabledProperty, value); }
        }
        #endregion
        #region Month View

        private static object OnCoerceMonthViewStartDate(DependencyObject o, object value)
        {
            CalendarView sender = o as CalendarView;
            return sender != null ? sender.OnCoerceMonthViewStartDate((DateTime)value) : value;
        }
        private static void OnMonthViewStartDateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnMonthViewStartDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }

        protected virtual DateTime OnCoerceMonthViewStartDate(DateTime value)
        {
            return value;
        }
        /// <summary>
        /// In Month view DayViewDate follows the month start and the week range is rebuilt around
        /// it, ending six days after its start.
        /// </summary>
        protected virtual void OnMonthViewStartDateChanged(DateTime oldValue, DateTime newValue)
        {
            if (this.AutoSyncViewDates && newValue != DateTime.MinValue &&
                this.SelectedView == eCalendarView.Month)
            {
                this.DayViewDate = newValue;
                WeekViewStartDate = DateHelper.GetDateForDayOfWeek(newValue, DateHelper.GetFirstDayOfWeek());
                WeekViewEndDate = WeekViewStartDate.AddDays(6);
            }
        }

        public DateTime MonthViewStartDate
        {
            get { return (DateTime)GetValue(MonthViewStartDateProperty); }
            set { SetValue(MonthViewStartDateProperty, value); }
        }

        private static object OnCoerceMonthViewEndDate(DependencyObject o, object value)
        {
            CalendarView sender = o as CalendarView;
            return sender != null ? sender.OnCoerceMonthViewEndDate((DateTime)value) : value;
        }
        private static void OnMonthViewEndDateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnMonthViewEndDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }
        protected virtual DateTime OnCoerceMonthViewEndDate(DateTime value)
        {
            return value;
        }
        protected virtual void OnMonthViewEndDateChanged(DateTime oldValue, DateTime newValue)
        {

        }
        public DateTime MonthViewEndDate
        {
            get { return (DateTime)GetValue(MonthViewEndDateProperty); }
            set { SetValue(MonthViewEndDateProperty, value); }
        }

        #endregion

        #region UserCommands and Events

        public event RoutedEventHandler UserDateChanged
        {
            add { AddHandler(UserDateChangedEvent, value); }
            remove { RemoveHandler(UserDateChangedEvent, value); }
        }

        /// <summary>
        /// Raised from this control with itself as source; the keyboard handler uses this overload.
        /// </summary>
        protected virtual void OnUserDateChanged()
        {
            RoutedEventArgs args = new RoutedEventArgs(UserDateChangedEvent);
           this.RaiseEvent(args);
        }
        /// <summary>
        /// Used for navigator changes: the navigator event's original source is copied onto the new
        /// args before they are raised from this control.
        /// </summary>
        protected virtual void OnUserDateChanged(RoutedEventArgs e)
        {
            RoutedEventArgs args = new RoutedEventArgs(CalendarView.UserDateChangedEvent);
            args.Source = e.OriginalSource;
            this.RaiseEvent(args);
        }

        public event AppointmentReminderEventHandler AppointmentReminder
        {
            add { AddHandler(AppointmentReminderEvent, value); }
            remove { RemoveHandler(AppointmentReminderEvent, value); }
        }
        /// <summary>
        /// Wraps the reminder in AppointmentReminderRoutedEventArgs and raises it from this
        /// control; FireReminderNotifications calls this before any window is shown.
        /// </summary>
        protected virtual void OnAppointmentReminder(Reminder reminder)
        {
            AppointmentReminderRoutedEventArgs e = new AppointmentReminderRoutedEventArgs(CalendarView.AppointmentReminderEvent, reminder);
            this.RaiseEvent(e);
        }

        public event AppointmentEventHandler AppointmentStartTimeReached
        {
            add { AddHandler(AppointmentStartTimeReachedEvent, value); }
            remove { RemoveHandler(AppointmentStartTimeReachedEvent, value); }
        }
        protected virtual void OnAppointmentStartTimeReached(Appointment appointment)
        {
            AppointmentRoutedEventArgs e = new AppointmentRoutedEventArgs(AppointmentStartTimeReachedEvent, appointment);
            this.RaiseEvent(e);
        }

        public event AppointmentEventHandler OpenAppointment
        {
            add { AddHandler(OpenAppointmentEvent, value); }
            remove { RemoveHandler(OpenAppointmentEvent, value); }
        }
        protected virtual void OnOpenAppointment(Appointment appointment)
        {
            AppointmentRoutedEventArgs e = new AppointmentRoutedEventArgs(OpenAppointmentEvent, appointment);
            this.RaiseEvent(e);
        }
        public event AppointmentChangedEventHandler AppointmentChanged
        {
            add { AddHandler(AppointmentChangedEvent, value); }
            remove { RemoveHandler(AppointmentChangedEvent, value); }
        }
        public event AppointmentChangedEventHandler AppointmentDoubleClicked
        {
            add { AddHandler(AppointmentDoubleClickedEvent, value); }
            remove { RemoveHandler(AppointmentDoubleClickedEvent, value); }
        }

        #endregion
        #region Overrides

        /// <summary>
        /// Returns the navigator template part for the active view, or null when the view is None
        /// or the part is missing or not a DateNavigator.
        /// </summary>
        public DateNavigator CurrentDateNavigator
        {
            get
            {
                if (this.SelectedView == eCalendarView.Month)
                    return GetTemplateChild("PART_MonthNavigator") as DateNavigator;
                else if (this.SelectedView == eCalendarView.Week)
                    return GetTemplateChild("PART_WeekNavigator") as DateNavigator;
                else if (this.SelectedView == eCalendarView.Day)
                    return GetTemplateChild("PART_DayNavigator") as DateNavigator;

                return null;
            }
        }


        public DayOfWeek? SelectedDayOfWeek
        {
            get { return (DayOfWeek?)GetValue(SelectedDayOfWeekProperty); }
            set
            {
                SetValue(SelectedDayOfWeekProperty, value);
            }
        }

        private static void OnSelectedDayOfWeekChangedCallback(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnSelectedDayOfWeekChangedCallback(e.NewValue);
        }

        /// <summary>
        /// A non-null day sets both ends to the date DateHelper.GetFirstDateForDayOfWeek returns
        /// for MonthView.StartDate, then moves the end to 23:59:59 that day, so the selection
        /// covers one whole day; MonthView must exist at that point because its StartDate is read.
        /// </summary>
        protected virtual void OnSelectedDayOfWeekChangedCallback(object newValue)
        {
            if (newValue != null)
            {
                this.DateSelectionStart = this.DateSelectionEnd = DateHelper.GetFirstDateForDayOfWeek(this.MonthView.StartDate, this.SelectedDayOfWeek.Value);
                this.DateSelectionEnd = new DateTime(this.DateSelectionStart.Value.Year, this.DateSelectionStart.Value.Month, this.DateSelectionStart.Value.Day, 23, 59, 59);
            }
        }


        public int AppointmentCount
        {
            get { return (int)GetValue(AppointmentCountProperty); }
            set { SetValue(AppointmentCountProperty, value); }
        }

        public static void AppointmentCountChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            CalendarView c = d as CalendarView;
            if (c != null)
                c.OnApAppointmentCountChanged((int)e.NewValue);
        }

        /// <summary>
        /// The routed event is attached to the args after construction and then raised from this
        /// control, carrying the new count.
        /// </summary>
        public virtual void OnApAppointmentCountChanged(int count)
        {
            CountChangedEventArgs args = new CountChangedEventArgs(count);
            args.RoutedEvent = CalendarView.CountChangedEvent;
            this.RaiseEvent(args);
        }

        public event CountChangedEventEventHandler CountChanged
        {
            add { AddHandler(CountChangedEvent, value); }
            remove { RemoveHandler(CountChangedEvent, value); }
        }

        /// <summary>
        /// Day and Week both read the flag from WeekView; in Month view the check short-circuits
        /// without reading WeekView.
        /// </summary>
        public bool IsSelectedTimeRuler
        {
            get
            {
                return (this.SelectedView == eCalendarView.Day ||
                        this.SelectedView == eCalendarView.Week) &&
                       WeekView.IsSelectedTimeRuler;
            }
        }

        public bool IsSupportLunar
        {
            get { return (bool)GetValue(IsSupportLunarProperty); }
            set { SetValue(IsSupportLunarProperty, value); }
        }

        private static void OnIsSupportLunarChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnIsSupportLunarChanged((bool)e.NewValue);
        }
        /// <summary>
        /// Virtual hook called with the new IsSupportLunar value; subclasses can override it.
        /// </summary>
        protected virtual void OnIsSupportLunarChanged(bool isSupportLunar)
        {

        }


        #endregion

        #region Public Methods

        /// <summary>
        /// Asks the single view of the selected kind for the AppointmentView of the appointment, or
        /// returns null when that view is absent.
        /// </summary>
        public AppointmentView GetAppointmentView(Appointment appointment)
        {
            if ((this.SelectedView == eCalendarView.Day) && (this.DayView != null))
                return this.DayView.GetAppointmentView(appointment);
            else if ((this.SelectedView == eCalendarView.Week) && (this.WeekView != null))
                return this.WeekView.GetAppointmentView(appointment);
            else if ((this.SelectedView == eCalendarView.Month) && (this.MonthView != null))
                return this.MonthView.GetAppointmentView(appointment);
            return null;
        }

        /// <summary>
        /// In multi-calendar mode returns a new collection gathering each owner view's selection in
        /// owner order; otherwise returns the single view's own collection, or null when no view
        /// applies.
        /// </summary>
        public ReadOnlyCollection<AppointmentView> SelectedAppointments
        {
            get
            {
                if (IsMultiCalendar)
                {
                    if (this.SelectedView == eCalendarView.Day && this.MultiCalendarDayViews != null)
                    {
                        List<AppointmentView> appointments = new List<AppointmentView>();
                        foreach (WeekCalendarView weekCalendarView in this.MultiCalendarDayViews)
                        {
                            appointments.AddRange(weekCalendarView.SelectedAppointments);
                        }

                        return new ReadOnlyCollection<AppointmentView>(appointments);
                    }
                    if (this.SelectedView == eCalendarView.Week && this.MultiCalendarWeekViews != null)
                    {
                        List<AppointmentView> appointments = new List<AppointmentView>();
                        foreach (WeekCalendarView weekCalendarView in this.MultiCalendarWeekViews)
                        {
                            appointments.AddRange(weekCalendarView.SelectedAppointments);
                        }

                        return new ReadOnlyCollection<AppointmentView>(appointments);
                    }

                    if (this.SelectedView == eCalendarView.Month && this.MultiCalendarMonthViews != null)
                    {
                        List<AppointmentView> appointments = new List<AppointmentView>();
                        foreach (MonthCalendarView monthCalendarView in this.MultiCalendarMonthViews)
                        {
                            appointments.AddRange(monthCalendarView.SelectedAppointments);
                        }

                        return new ReadOnlyCollection<AppointmentView>(appointments);
                    }
                }
                else
                {
                    if ((this.SelectedView == eCalendarView.Day) && (this.DayView != null))
                        return this.DayView.SelectedAppointments;
                    else if ((this.SelectedView == eCalendarView.Week) && (this.WeekView != null))
                        return this.WeekView.SelectedAppointments;
                    else if ((this.SelectedView == eCalendarView.Month) && (this.MonthView != null))
                        return this.MonthView.SelectedAppointments;
                }
                return null;
            }
        }

        /// <summary>
        /// Reads from the single view of the selected kind even in multi-calendar mode.
        /// </summary>
        public ReadOnlyCollection<Appointment> SelectedRealAppointments
        {
            get
            {
                if (this.SelectedView == eCalendarView.Day && this.DayView != null)
                    return this.DayView.SelectedRealAppointments;
                else if (this.SelectedView == eCalendarView.Week && this.WeekView != null)
                    return this.WeekView.SelectedRealAppointments;
                else if (this.SelectedView == eCalendarView.Month && this.MonthView != null)
                    return this.MonthView.SelectedRealAppointments;

                return null;
            }
        }
        public List<Appointment> CurrentAppointments { get; set; }

        /// <summary>
        /// Clears the selection in the single view of the selected kind only.
        /// </summary>
        public void ClearSelection()
        {
            if (this.SelectedView == eCalendarView.Day && this.DayView != null)
                this.DayView.ClearSelection();
            else if (this.SelectedView == eCalendarView.Week && this.WeekView != null)
                this.WeekView.ClearSelection();
            else if (this.SelectedView == eCalendarView.Month && this.MonthView != null)
                this.MonthView.ClearSelection();
        }

        /// <summary>
        /// Day view takes the date as is, time included; Week view recenters only when the date
        /// falls outside the current range.
        /// </summary>
        public void ShowDate(DateTime date)
        {
            if (this.SelectedView == eCalendarView.Day)
                this.DayViewDate = date;
            else if (this.SelectedView == eCalendarView.Week)
            {
                if (date < WeekViewStartDate || date > WeekViewEndDate)
                {
                    WeekViewStartDate = DateHelper.GetDateForDayOfWeek(date, DateHelper.GetFirstDayOfWeek());
                    WeekViewEndDate = WeekViewStartDate.AddDays(6);
                }
            }
            else if (this.SelectedView == eCalendarView.Month)
            {
                if (date < MonthViewStartDate || date > MonthViewStartDate)
                {
                    // For a date at midnight on 20 March the range becomes 1 March 00:00 to 31
                    // March 23:59; a time of day on the date carries into both ends.
                    MonthViewStartDate = date.AddDays(-(date.Day - 1));
                    MonthViewEndDate = MonthViewStartDate.AddMonths(1).AddMinutes(-1);
                }
            }
        }

        /// <summary>
        /// Brings the appointment's date into the selected view and, in Day and Week views, scrolls
        /// the appointment area to its start hour; without a loaded template the single-view
        /// branches throw InvalidOperationException.
        /// </summary>
        public void EnsureVisible(Appointment appointment)
        {
            if (this.SelectedView == eCalendarView.Day)
            {
                if (this.IsMultiCalendar)
                {
                    foreach (WeekCalendarView weekCalendarView in _DayViews)
                    {
                        if (weekCalendarView.DisplayedOwnerKey == appointment.OwnerKey)
                        {
                            // DayViewDate takes the appointment's start time, time of day
                            // included, and is set only when it differs.
                            if (DayViewDate != appointment.StartTime)
                                DayViewDate = appointment.StartTime;
                            // The last owner view is the one scrolled, because the scroll-sync
                            // handlers copy an offset to every view except the last.
                            WeekCalendarView view = _DayViews[_DayViews.Count-1];
                            // Offset is the start hour times two half-hour slices: with a slice
                            // height of 20, a 14:30 start scrolls to 560, and minutes are ignored;
                            // multi-day and all-day items are not scrolled.
                            if(!appointment.IsMultiDayOrAllDayEvent && view.AppointmentScrollViewer != null)
                                view.AppointmentScrollViewer.ScrollToVerticalOffset(appointment.StartTime.Hour*ScheduleSettings.HalfHourViewSliceHeight*2);
                            break;
                        }
                    }
                }
                else
                {
                    if (DayView == null)
                        throw new InvalidOperationException(
                            "DayView is not available. This could be due to control template not being loaded yet. Call this method after template has been loaded.");
                    if (DayViewDate != appointment.StartTime)
                        DayViewDate = appointment.StartTime;
                    if (!appointment.IsMultiDayOrAllDayEvent && DayView.AppointmentScrollViewer != null)
                        DayView.AppointmentScrollViewer.ScrollToVerticalOffset(
                            appointment.StartTime.Hour*ScheduleSettings.HalfHourViewSliceHeight*2);
                }
            }
            else if (this.SelectedView == eCalendarView.Week)
            {
                // Keeps the current range length when moving: a range from the 3rd to the 9th is 6
                // days, so the new end is six days after the new start; if either end is MinValue,
                // 6 days is used.
                if (appointment.StartTime < WeekViewStartDate || appointment.StartTime > WeekViewEndDate)
                {
                    TimeSpan days = TimeSpan.FromDays(6);
                    if (WeekViewStartDate != DateTime.MinValue && WeekViewEndDate != DateTime.MinValue)
                    {
                        days = WeekViewEndDate.Subtract(WeekViewStartDate);
                    }
                    WeekViewStartDate = DateHelper.GetDateForDayOfWeek(appointment.StartTime, DateHelper.GetFirstDayOfWeek());
                    WeekViewEndDate = WeekViewStartDate.Add(days);
                }
                if (this.IsMultiCalendar)
                {
                    foreach (WeekCalendarView weekCalendarView in _WeekViews)
                    {
                        if (weekCalendarView.DisplayedOwnerKey == appointment.OwnerKey)
                        {
                            WeekCalendarView view = _WeekViews[_DayViews.Count - 1];
                            if (!appointment.IsMultiDayOrAllDayEvent && view.AppointmentScrollViewer != null)
                                view.AppointmentScrollViewer.ScrollToVerticalOffset(appointment.StartTime.Hour * ScheduleSettings.HalfHourViewSliceHeight * 2);
                            break;
                        }
                    }
                }
                else
                {
                    if (this.WeekView == null)
                        throw new InvalidOperationException(
                            "WeekView is not available. This could be due to control template not being loaded yet. Call this method after template has been loaded.");
                    if (!appointment.IsMultiDayOrAllDayEvent && this.WeekView.AppointmentScrollViewer != null)
                        this.WeekView.AppointmentScrollViewer.ScrollToVerticalOffset(appointment.StartTime.Hour * ScheduleSettings.HalfHourViewSliceHeight * 2);
                }
            }
            else if (this.SelectedView == eCalendarView.Month)
            {
                // Only the single-view mode requires MonthView; in multi-calendar mode the range
                // is moved without it.
                if (!IsMultiCalendar && this.MonthView == null)
                    throw new InvalidOperationException(
                        "MonthView is not available. This could be due to control template not being loaded yet. Call this method after template has been loaded.");
                if (appointment.StartTime < MonthViewStartDate || appointment.StartTime > MonthViewEndDate)
                {
                    DateTime dateTime = appointment.StartTime;
                    MonthViewStartDate = dateTime.AddDays(-(appointment.StartTime.Day - 1));
                    MonthViewEndDate = MonthViewStartDate.AddMonths(1).AddMinutes(-1);
                }
            }
        }
        #endregion

        /// <summary>
        /// Forwards the items change to the single view of the selected kind before the base
        /// ItemsControl handling runs.
        /// </summary>
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (this.SelectedView == eCalendarView.Day && DayView != null)
                DayView.OnCustomItemsChanged(e);
            else if (this.SelectedView == eCalendarView.Week && WeekView != null)
                WeekView.OnCustomItemsChanged(e);
            else if (this.SelectedView == eCalendarView.Month && MonthView != null)
                MonthView.OnCustomItemsChanged(e);
            
            base.OnItemsChanged(e);
        }
        #region Event Handlers


        private static void OnNavigatorUserDateChanged(object sender, RoutedEventArgs e)
        {
            CalendarView c = sender as CalendarView;
            if (c != null)
                c.OnNavigatorUserDateChanged(e);
        }

        private void OnNavigatorUserDateChanged(RoutedEventArgs e)
        {
            this.OnUserDateChanged(e);
        }

        private static void OnHandleItemOwnerChanged(object sender, RoutedEventArgs e)
        {
            CalendarView c = sender as CalendarView;
            if (c != null)
                c.OnHandleItemOwnerChanged(e);
        }
        /// <summary>
        /// An event already marked handled is ignored; otherwise its Source is the item element
        /// that raised it, which is passed on to the active view.
        /// </summary>
        private void OnHandleItemOwnerChanged(RoutedEventArgs e)
        {
            if (e.Handled == false)
            {
                UIElement item = e.Source as UIElement;
                if (item != null)
                    UpdateCustomItem(item);
            }
        }

        private static void OnHandleItemTimeChanged(object sender, RoutedEventArgs e)
        {
            CalendarView c = sender as CalendarView;
            if (c != null)
                c.OnHandleItemTimeChanged(e);
        }
        private void OnHandleItemTimeChanged(RoutedEventArgs e)
        {
            if (e.Handled == false)
            {
                UIElement item = e.Source as UIElement;
                if (item != null)
                    UpdateCustomItem(item);
            }
        }

        /// <summary>
        /// Hands the changed item element to the single view of the selected kind, which re-places
        /// it by its attached time and owner.
        /// </summary>
        private void UpdateCustomItem(UIElement item)
        {
            if (this.SelectedView == eCalendarView.Day && DayView != null)
                DayView.UpdateCustomItem(item);
            else if (this.SelectedView == eCalendarView.Week && WeekView != null)
                WeekView.UpdateCustomItem(item);
            else if (this.SelectedView == eCalendarView.Month && MonthView != null)
                MonthView.UpdateCustomItem(item);
        }

        #endregion


        /// <summary>
        /// Steps run in a fixed order: unhook handlers from the previous template, detach the old
        /// views, find parts, build per-owner views, attach the new single views, sync the tab,
        /// fall back from hidden views, then hook keys and notify views.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (_TabControl != null)
            {
                _TabControl.SelectionChanged -= TabControlSelectionChanged;
            }
            // Removed before adding again further down, so re-applying the template does not
            // attach the key handler twice.
            this.PreviewKeyDown -= CalendarView_PreviewKeyDown;

            // Detach Views from Parent
            if (DayView != null)
                DayView.ParentView = null;
            if (WeekView != null)
                WeekView.ParentView = null;
            if (MonthView != null)
                MonthView.ParentView = null;

            _TabControl = GetTemplateChild("PART_CalendarTab") as TabHeaderControl;
            _DateNavigator = GetTemplateChild("PART_DateNavigator") as DateNavigator;

            // Multi panels are looked up only in multi mode; with no panels,
            // UpdateMultiCalendarControls returns before building per-owner views.
            if (IsMultiCalendar)
            {
                _MultiDayViewPanel = GetTemplateChild("DayMultiPanel") as Panel;
                _MultiWeekViewPanel = GetTemplateChild("WeekMultiPanel") as Panel;
                _MultiMonthViewPanel = GetTemplateChild("MonthMultiPanel") as Panel;
            }
            else
            {
                if (_MultiDayViewPanel != null)
                    _MultiDayViewPanel.Children.Clear();
                if (_MultiWeekViewPanel != null)
                    _MultiWeekViewPanel.Children.Clear();
                if (_MultiMonthViewPanel != null)
                    _MultiMonthViewPanel.Children.Clear();
                _MultiDayViewPanel = null;
                _MultiMonthViewPanel = null;
                _MultiWeekViewPanel = null;
            }
            // Runs after the panels are known so that newly created per-owner views are added into
            // them.
            UpdateMultiCalendarControls();

            DayView = GetTemplateChild("dayView") as WeekCalendarView;
            WeekView = GetTemplateChild("weekView") as WeekCalendarView;
            MonthView = GetTemplateChild("monthView") as MonthCalendarView;

            if (DayView != null)
                DayView.ParentView = this;
            if (WeekView != null)
                WeekView.ParentView = this;
            if (MonthView != null)
                MonthView.ParentView = this;

            if (_TabControl != null)
            {
                _TabControl.SelectionChanged += TabControlSelectionChanged;
            }
            // Aligns the tab with SelectedView, which may have been set before the template
            // existed.
            if (_TabControl != null && _TabControl.SelectedIndex != this.SelectedViewIndex)
                _TabControl.SelectedIndex = this.SelectedViewIndex;

            // Fallback chain Day to Week to Month to Day: with Day and Week hidden the view ends
            // on Month, and with all three hidden it ends back on Day; each assignment runs
            // OnSelectedViewChanged.
            if (this.SelectedView == eCalendarView.Day && this.DayViewVisibility != Visibility.Visible)
                this.SelectedView = eCalendarView.Week;
            if (this.SelectedView == eCalendarView.Week && this.WeekViewVisibility != Visibility.Visible)
                this.SelectedView = eCalendarView.Month;
            if (this.SelectedView == eCalendarView.Month && this.MonthViewVisibility != Visibility.Visible)
                this.SelectedView = eCalendarView.Day;

            this.PreviewKeyDown += CalendarView_PreviewKeyDown;
            // Marks views selected or deselected to match SelectedView for the views just found in
            // the template.
            NotifyViewsOnSelection();
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Handles the arrow keys to move between days
        /// </summary>
        private void CalendarView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard moves act only in Month view with a selection, and measure from the later
            // of the selection's start and end.
            if (this.SelectedView == eCalendarView.Month)
            {
                if (this.DateSelectionStart != null)
                {
                    DateTime? min;
                    if (this.DateSelectionStart.Value < this.DateSelectionEnd.Value)
                        min = this.DateSelectionEnd;
                    else
                        min = this.DateSelectionStart;

                    // Left moves back one day, collapsing the selection to that day; at the
                    // month's first shown date the month range and the selection start shift back
                    // a week instead.
                    if (e.Key == Key.Left)
                    {
                        if (DateTimeHelper.IsSameDay(min.Value, MonthView.FirstDateOfMonth.Value))
                        {
                            this.MonthViewStartDate -= TimeSpan.FromDays(7);
                            this.MonthViewEndDate -= TimeSpan.FromDays(7);
                            this.DateSelectionStart = this.DateSelectionStart.Value - TimeSpan.FromDays(7);
                            this.DateSelectionEnd = this.DateSelectionStart;
                        }
                        else
                        {
                            this.DateSelectionStart = this.DateSelectionEnd = min.Value - TimeSpan.FromDays(1);
                        }
                    }

                    else if (e.Key == Key.Right)
                    {
                        if (DateTimeHelper.IsSameDay(min.Value, MonthView.LastDateOfMonth.Value))
                        {
                            this.MonthViewStartDate += TimeSpan.FromDays(7);
                            this.MonthViewEndDate += TimeSpan.FromDays(7);
                            this.DateSelectionStart = this.DateSelectionStart.Value + TimeSpan.FromDays(7);
                            this.DateSelectionEnd = this.DateSelectionEnd.Value + TimeSpan.FromDays(7);
                        }
                        else
                        {
                            this.DateSelectionStart = this.DateSelectionEnd = min.Value + TimeSpan.FromDays(1);
                        }
                    }

                    else if (e.Key == Key.Up)
                    {
                        // Up moves back a week; within the first seven days from FirstDateOfMonth
                        // the month range is shifted back a week first.
                        if ((min.Value >= MonthView.FirstDateOfMonth.Value) && (min.Value <= MonthView.FirstDateOfMonth.Value.AddDays(6)))
                        {
                            this.MonthViewStartDate -= TimeSpan.FromDays(7);
                            this.MonthViewEndDate -= TimeSpan.FromDays(7);
                        }
                        this.DateSelectionStart = this.DateSelectionEnd = min.Value - TimeSpan.FromDays(7);
                    }

                    else if (e.Key == Key.Down)
                    {
                        // Down moves forward a week; within the last seven days up to
                        // LastDateOfMonth the month range is shifted forward a week first.
                        if ((min.Value >= MonthView.LastDateOfMonth.Value.AddDays(-6)) && (min.Value <= MonthView.LastDateOfMonth.Value))
                        {
                            this.MonthViewStartDate += TimeSpan.FromDays(7);
                            this.MonthViewEndDate += TimeSpan.FromDays(7);
                        }
                        this.DateSelectionStart = this.DateSelectionEnd = min.Value + TimeSpan.FromDays(7);
                    }

                    else if (e.Key == Key.PageUp)
                    {
                        var oldDate = MonthView.FirstDateOfMonth.Value;
                        if (this.CurrentDateNavigator != null)
                        {
                            CurrentDateNavigator.PreviousDate();
                        }
                        // The navigator moves the month; the distance FirstDateOfMonth travelled
                        // is then applied to the selection.
                        var days = oldDate - MonthView.FirstDateOfMonth.Value;

                        DateTime newSelectionDate = min.Value.AddDays(-days.Days);

                        // Pulls the selection back by whole weeks while it lies past the shown
                        // month: if FirstDateOfMonth moves from 1 May to 1 April, 31 May minus 30
                        // days is 1 May, which is stepped back to 24 April.
                        while (newSelectionDate > MonthView.LastDateOfMonth)
                        {
                            newSelectionDate = newSelectionDate.AddDays(-7);
                        }
                        this.DateSelectionStart = this.DateSelectionEnd = newSelectionDate;
                    }

                    else if (e.Key == Key.PageDown)
                    {
                        var oldDate = MonthView.FirstDateOfMonth.Value;
                        if (this.CurrentDateNavigator != null)
                        {
                            CurrentDateNavigator.NextDate();
                        }
                        // Example: FirstDateOfMonth moving from 1 January to 1 February is 31
                        // days, so 31 January becomes 3 March in a non-leap year and the loop
                        // below steps it back to 24 February.
                        var days = MonthView.FirstDateOfMonth.Value - oldDate;

                        DateTime? newSelectionDate = min.Value.AddDays(days.Days);

                        while (newSelectionDate > MonthView.LastDateOfMonth)
                        {
                            newSelectionDate = newSelectionDate.Value.AddDays(-7);
                        }
                        this.DateSelectionEnd = this.DateSelectionStart = newSelectionDate;
                    }
                    else if (e.Key == Key.Home)
                    {
                        // DayOfWeek values run from 0 for Sunday to 6, so the test is always met
                        // and the selection moves back to that week's Sunday: a Wednesday (3) goes
                        // back three days.
                        int dayofWeek = (int)min.Value.DayOfWeek;
                        this.DateSelectionEnd = this.DateSelectionStart = min.Value.AddDays(dayofWeek < 7 ? -dayofWeek : 0);
                    }

                    // Raised after any key press while Month view has a selection, including keys
                    // that changed nothing.
                    OnUserDateChanged();
                }
            }
        }

        /// <summary>
        /// For each view kind, the selected kind's views get OnViewSelected unless already
        /// selected, and the other kinds get OnViewDeselected if they are currently selected; in
        /// multi mode the first owner view's flag stands for the whole group.
        /// </summary>
        private void NotifyViewsOnSelection()
        {
            if (this.SelectedView == eCalendarView.Day)
            {
                if (IsMultiCalendar)
                {
                    foreach (WeekCalendarView view in _DayViews)
                    {
                        if (view.IsViewSelected == false)
                            view.OnViewSelected();
                    }
                }
                else if (this.DayView != null && this.DayView.IsViewSelected == false)
                    this.DayView.OnViewSelected();
            }
            else
            {
                if (IsMultiCalendar == false && this.DayView != null && this.DayView.IsViewSelected == true)
                    this.DayView.OnViewDeselected();
                else if(IsMultiCalendar && _DayViews.Count>0 && _DayViews[0].IsViewSelected)
                {
                    foreach (WeekCalendarView view in _DayViews) {
                        view.OnViewDeselected();
                    }
                }
            }


            if (this.SelectedView == eCalendarView.Week)
            {
                if(IsMultiCalendar)
                {
                    foreach (WeekCalendarView view in _WeekViews)
                    {
                        if (view.IsViewSelected == false)
                            view.OnViewSelected();
                    }
                }
                else if (this.WeekView != null && this.WeekView.IsViewSelected == false)
                    this.WeekView.OnViewSelected();
            }
            else
            {
                if (IsMultiCalendar == false && this.WeekView != null && this.WeekView.IsViewSelected == true)
                    this.WeekView.OnViewDeselected();
                else if(IsMultiCalendar && _WeekViews.Count>0  && _WeekViews[0].IsViewSelected)
                {
                    foreach (WeekCalendarView view in _WeekViews) {
                        view.OnViewDeselected();
                    }
                }
            }

            if (this.SelectedView == eCalendarView.Month)
            {
                if (IsMultiCalendar)
                {
                    foreach (MonthCalendarView view in _MonthViews)
                    {
                        if (view.IsViewSelected == false)
                            view.OnViewSelected();
                    }
                }
                else if (this.MonthView != null && this.MonthView.IsViewSelected == false)
                    this.MonthView.OnViewSelected();
            }
            else
            {
                if (IsMultiCalendar == false && this.MonthView != null && this.MonthView.IsViewSelected == true)
                    this.MonthView.OnViewDeselected();
                else if (IsMultiCalendar && _MonthViews.Count > 0 && _MonthViews[0].IsViewSelected)
                {
                    foreach (MonthCalendarView view in _MonthViews) {
                        view.OnViewDeselected();
                    }
                }
            }
        }
        /// <summary>
        /// Maps the tab index to SelectedView, whose callback does the view switching, then points
        /// the date navigator at the same period type.
        /// </summary>
        private void TabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            this.SelectedView = GetSelectedViewFromIndex(_TabControl.SelectedIndex);
            if (_DateNavigator != null)
            {
                if (this.SelectedView == eCalendarView.Day)
                    _DateNavigator.NavigationType = eDateNavigationType.Day;
                else if (this.SelectedView == eCalendarView.Month)
                    _DateNavigator.NavigationType = eDateNavigationType.Month;
                else if (this.SelectedView == eCalendarView.Week)
                    _DateNavigator.NavigationType = eDateNavigationType.Week;
            }
        }
        /// <summary>
        /// Index 0 is Day and 1 is Week; any other index, including -1 for no selection, is Month.
        /// </summary>
        private eCalendarView GetSelectedViewFromIndex(int i)
        {
            if (i == 0)
                return eCalendarView.Day;
            if (i == 1)
                return eCalendarView.Week;

            return eCalendarView.Month;
        }
        /// <summary>
        /// Inverse of GetSelectedViewFromIndex; Month and None both map to index 2.
        /// </summary>
        private int SelectedViewIndex
        {
            get
            {
                if (this.SelectedView == eCalendarView.Day)
                    return 0;
                if (this.SelectedView == eCalendarView.Week)
                    return 1;

                return 2;
            }
        }

        private void ModelReminderNotification(object sender, ReminderEventArgs e)
        {
            // Use this thread as otherwise we will run into issues with dispatcher
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                        new DispatcherOperationCallback(FireReminderNotifications),
                                        e);
        }

        /// <summary>
        /// Raises AppointmentReminder first, then, if auto popup is on, creates the window if
        /// needed, appends the reminder and shows it; an open window just gains another entry.
        /// </summary>
        private object FireReminderNotifications(object arg)
        {
            ReminderEventArgs e = (ReminderEventArgs)arg;
            OnAppointmentReminder(e.Reminder);

            if (AutoPopupReminderDialog)
            {
                SetupReminderWindow();
                _ReminderWindow.ReminderControl.Reminders.Add(e.Reminder);
                _ReminderWindow.Show();
            }

            return null;
        }

        private void ModelAppointmentStartTimeReached(object sender, AppointmentEventArgs e)
        {
            // Use this thread as otherwise we will run into issues with dispatcher
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
                                        new DispatcherOperationCallback(FireAppointmentStartTimeReachedNotifications),
                                        e);
        }

        /// <summary>
        /// Runs on the dispatcher thread and raises AppointmentStartTimeReached for the appointment
        /// carried in the queued args.
        /// </summary>
        private object FireAppointmentStartTimeReachedNotifications(object arg)
        {
            AppointmentEventArgs e = (AppointmentEventArgs)arg;
            OnAppointmentStartTimeReached(e.Appointment);

            return null;
        }


        /// <summary>
        /// Closes the window and drops its command bindings; nulling the field lets the next
        /// reminder create a fresh window.
        /// </summary>
        public void CloseReminderWindow()
        {
            if (_ReminderWindow != null)
            {
                _ReminderWindow.Close();
                _ReminderWindow.CommandBindings.Clear();
                _ReminderWindow = null;
            }
        }
        /// <summary>
        /// Returns early when a window already exists, so bindings are added once per window;
        /// CanExecuteDismiss is reused for Snooze and OpenItem, so all three need a ReminderView
        /// selected.
        /// </summary>
        private void SetupReminderWindow()
        {
            if (_ReminderWindow != null)
                return;

            _ReminderWindow = new ReminderWindow();
            _ReminderWindow.CommandBindings.Add(
                new CommandBinding(ReminderControl.DismissAllCommand, ExecuteDismissAll, CanExecuteDismissAll));
            _ReminderWindow.CommandBindings.Add(new CommandBinding(ReminderControl.DismissCommand, ExecuteDismiss, CanExecuteDismiss));
            _ReminderWindow.CommandBindings.Add(new CommandBinding(ReminderControl.SnoozeCommand, ExecuteSnooze, CanExecuteDismiss));
            _ReminderWindow.CommandBindings.Add(
                new CommandBinding(ReminderControl.OpenItemCommand, ExecuteOpenItem, CanExecuteDismiss));
        }

        /// <summary>
        /// Deactivates every listed reminder from a snapshot array, then empties the list and
        /// closes the window.
        /// </summary>
        private void ExecuteDismissAll(object sender, ExecutedRoutedEventArgs e)
        {
            Reminder[] reminders = new Reminder[_ReminderWindow.ReminderControl.Reminders.Count];
            _ReminderWindow.ReminderControl.Reminders.CopyTo(reminders, 0);

            foreach (Reminder reminder in reminders)
            {
                reminder.IsActive = false;
            }


            _ReminderWindow.ReminderControl.Reminders.Clear();
            CloseReminderWindow();
        }

        /// <summary>
        /// Dismiss All is enabled only while a window with at least one reminder exists.
        /// </summary>
        private void CanExecuteDismissAll(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_ReminderWindow != null && _ReminderWindow.ReminderControl != null &&
                _ReminderWindow.ReminderControl.Reminders.Count > 0)
            {
                e.CanExecute = true;
                return;
            }

            e.CanExecute = false;
        }

        /// <summary>
        /// Deactivates and removes the selected reminder, and closes the window once the list is
        /// empty.
        /// </summary>
        private void ExecuteDismiss(object sender, ExecutedRoutedEventArgs e)
        {
            if (!(_ReminderWindow.ReminderControl.RemindersListView.SelectedItem is ReminderView))
                return;

            ReminderView rv = (ReminderView)_ReminderWindow.ReminderControl.RemindersListView.SelectedItem;
            Reminder reminder = rv.Reminder;
            reminder.IsActive = false;
            _ReminderWindow.ReminderControl.Reminders.Remove(reminder);
            if (_ReminderWindow.ReminderControl.Reminders.Count == 0)
                CloseReminderWindow();
        }

        private void CanExecuteDismiss(object sender, CanExecuteRoutedEventArgs e)
        {
            if (_ReminderWindow != null && _ReminderWindow.ReminderControl != null &&
                _ReminderWindow.ReminderControl.Reminders.Count > 0
                && _ReminderWindow.ReminderControl.RemindersListView != null &&
                _ReminderWindow.ReminderControl.RemindersListView.SelectedItem is ReminderView)
            {
                e.CanExecute = true;
                return;
            }

            e.CanExecute = false;
        }

        /// <summary>
        /// Needs a selected reminder and a SnoozeInterval parameter; a 5-minute interval chosen at
        /// 10:00 snoozes until 10:05, and the reminder leaves the list.
        /// </summary>
        private void ExecuteSnooze(object sender, ExecutedRoutedEventArgs e)
        {
            if (!(_ReminderWindow.ReminderControl.RemindersListView.SelectedItem is ReminderView) ||
                !(e.Parameter is SnoozeInterval))
                return;

            ReminderView rv = (ReminderView)_ReminderWindow.ReminderControl.RemindersListView.SelectedItem;
            Reminder reminder = rv.Reminder;
            SnoozeInterval interval = e.Parameter as SnoozeInterval;
            reminder.Snooze(DateTime.Now.Add(interval.Interval));

            _ReminderWindow.ReminderControl.Reminders.Remove(reminder);
            if (_ReminderWindow.ReminderControl.Reminders.Count == 0)
                CloseReminderWindow();
        }

        /// <summary>
        /// Raises OpenAppointment for the selected reminder's appointment; the reminder stays in
        /// the list.
        /// </summary>
        private void ExecuteOpenItem(object sender, ExecutedRoutedEventArgs e)
        {
            if (!(_ReminderWindow.ReminderControl.RemindersListView.SelectedItem is ReminderView))
                return;

            ReminderView rv = (ReminderView)_ReminderWindow.ReminderControl.RemindersListView.SelectedItem;
            Reminder reminder = rv.Reminder;
            OnOpenAppointment(reminder.Appointment);
        }

        /// <summary>
        /// With no owners, bindings are cleared off the old per-owner views and the lists emptied;
        /// otherwise the lists are resized and every view is relabelled by position.
        /// </summary>
        private void UpdateMultiCalendarControls()
        {
            if (DisplayedOwners.Count == 0)
            {
                // Clear the traces
                foreach (WeekCalendarView view in _DayViews)
                {
                    BindingOperations.ClearAllBindings(view);
                }
                foreach (WeekCalendarView view in _WeekViews)
                {
                    BindingOperations.ClearAllBindings(view);
                }
                foreach (MonthCalendarView view in _MonthViews)
                {
                    BindingOperations.ClearAllBindings(view);
                }
                _DayViews.Clear();
                _WeekViews.Clear();
                _MonthViews.Clear();
                return;
            }

            // Without any multi panel there is nowhere to put views, so nothing is built.
            if (_MultiDayViewPanel == null && _MultiMonthViewPanel == null && _MultiWeekViewPanel == null)
                return;

            this.SyncViewsCount();

            int last = DisplayedOwners.Count - 1;
            CalendarModel model = CalendarModel;
            int i = 0;
            // Colors are taken from the enum in value order for owners with no color of their own.
            eCalendarColor[] colors = (eCalendarColor[]) Enum.GetValues(typeof (eCalendarColor));

            for (int index = 0; index <= last; index++)
            {
                string name = DisplayedOwners[index];
                eCalendarColor color = eCalendarColor.Automatic;
                if (model != null)
                {
                    // An owner missing from the model keeps its key as the display name and gets
                    // an automatic color.
                    Owner owner = model.Owners[DisplayedOwners[index]];
                    if (owner != null)
                    {
                        if (owner.ColorScheme != eCalendarColor.Automatic)
                            color = owner.ColorScheme;
                        if (!String.IsNullOrEmpty(owner.DisplayName))
                            name = owner.DisplayName;
                    }
                }
                // The counter is raised before use and wraps to 1, so index 0 is never chosen:
                // with five colors, automatic owners get indices 1, 2, 3, 4, 1 and so on.
                if (color == eCalendarColor.Automatic)
                {
                    // Handle Automatic Display
                    if (i >= colors.Length - 1)
                        i = 1;
                    else
                        i++;
                    color = colors[i];
                }

                WeekCalendarView dayView = _DayViews[index];
                dayView.DisplayedOwnerKey = DisplayedOwners[index];
                dayView.OwnerName = name;
                // Only the first column shows the time ruler and only the last uses an automatic
                // scrollbar, so the columns read as one grid scrolled from the right.
                dayView.TimeRulerVisibility = (index == 0 ? Visibility.Visible : Visibility.Collapsed);
                dayView.VerticalScrollBarVisibility = (index == last ? ScrollBarVisibility.Auto : ScrollBarVisibility.Visible);
                dayView.ParentView = this;
                dayView.CalendarColor = color;

                WeekCalendarView weekView = _WeekViews[index];
                weekView.DisplayedOwnerKey = DisplayedOwners[index];
                weekView.OwnerName = name;
                weekView.TimeRulerVisibility = (index == 0 ? Visibility.Visible : Visibility.Collapsed);
                weekView.VerticalScrollBarVisibility = (index == last ? ScrollBarVisibility.Auto : ScrollBarVisibility.Visible);
                weekView.ParentView = this;
                weekView.CalendarColor = color;

                MonthCalendarView monthView = _MonthViews[index];
                monthView.DisplayedOwnerKey = DisplayedOwners[index];
                monthView.OwnerName = name;
                monthView.ParentView = this;
                monthView.CalendarColor = color;
            }
        }

        /// <summary>
        /// Resizes each per-owner list to the owner count by removing from the end or appending new
        /// views, so surviving views keep their positions and their panel places.
        /// </summary>
        private void SyncViewsCount()
        {
            // Day Views
            if (DisplayedOwners.Count < _DayViews.Count)
            {
                // too many
                while (DisplayedOwners.Count != _DayViews.Count)
                {
                    WeekCalendarView view = _DayViews[_DayViews.Count - 1];
                    _DayViews.Remove(view);
                    // A view is removed from the panel only if that panel is still its parent.
                    if (_MultiDayViewPanel != null && view.Parent == _MultiDayViewPanel)
                        _MultiDayViewPanel.Children.Remove(view);
                }
            }
            else if (DisplayedOwners.Count > _DayViews.Count)
            {
                // too few
                while (DisplayedOwners.Count != _DayViews.Count)
                {
                    WeekCalendarView view = CreateWeekCalendarDayView();
                    _DayViews.Add(view);
                    if (_MultiDayViewPanel != null)
                        _MultiDayViewPanel.Children.Add(view);
                }
            }

            // Week Views
            if (DisplayedOwners.Count < _WeekViews.Count)
            {
                // too many
                while (DisplayedOwners.Count != _WeekViews.Count)
                {
                    WeekCalendarView view = _WeekViews[_WeekViews.Count - 1];
                    _WeekViews.Remove(view);
                    if (_MultiWeekViewPanel != null && view.Parent == _MultiWeekViewPanel)
                        _MultiWeekViewPanel.Children.Remove(view);
                }
            }
            else if (DisplayedOwners.Count > _WeekViews.Count)
            {
                // too few
                while (DisplayedOwners.Count != _WeekViews.Count)
                {
                    WeekCalendarView view = CreateWeekCalendarWeekView();
                    _WeekViews.Add(view);
                    if (_MultiWeekViewPanel != null)
                        _MultiWeekViewPanel.Children.Add(view);
                }
            }

            // Month Views
            if (DisplayedOwners.Count < _MonthViews.Count)
            {
                // too many
                while (DisplayedOwners.Count != _MonthViews.Count)
                {
                    MonthCalendarView view = _MonthViews[_MonthViews.Count - 1];
                    _MonthViews.Remove(view);
                    if (_MultiMonthViewPanel != null && view.Parent == _MultiMonthViewPanel)
                        _MultiMonthViewPanel.Children.Remove(view);
                }
            }
            else if (DisplayedOwners.Count > _MonthViews.Count)
            {
                // too few
                while (DisplayedOwners.Count != _MonthViews.Count)
                {
                    MonthCalendarView view = CreateMonthCalendarView();
                    _MonthViews.Add(view);
                    if (_MultiMonthViewPanel != null)
                        _MultiMonthViewPanel.Children.Add(view);
                }
            }

        }

        /// <summary>
        /// Start and end are both bound to DayViewDate, giving a one-day range; the two-way
        /// selection bindings share DateSelectionStart and DateSelectionEnd across owners.
        /// </summary>
        private WeekCalendarView CreateWeekCalendarDayView()
        {
            WeekCalendarView view = new WeekCalendarView();
            view.OwnerHeaderVisibility = Visibility.Visible;
            CreateBinding(view, WeekCalendarView.CalendarModelProperty, "CalendarModel", this, BindingMode.OneWay);
            CreateBinding(view, WeekCalendarView.StartDateProperty, "DayViewDate", this, BindingMode.OneWay);
            CreateBinding(view, WeekCalendarView.EndDateProperty, "DayViewDate", this, BindingMode.OneWay);
            CreateBinding(view, WeekCalendarView.DateSelectionStartProperty, "DateSelectionStart", this, BindingMode.TwoWay);
            CreateBinding(view, WeekCalendarView.DateSelectionEndProperty, "DateSelectionEnd", this, BindingMode.TwoWay);
            CreateBinding(view, WeekCalendarView.CalendarContextMenuProperty, "CalendarContextMenu", this, BindingMode.OneWay);

            return view;
        }
        /// <summary>
        /// Same as the day view but bound to the week range.
        /// </summary>
        private WeekCalendarView CreateWeekCalendarWeekView()
        {
            WeekCalendarView view = new WeekCalendarView();
            view.OwnerHeaderVisibility = Visibility.Visible;
            CreateBinding(view, WeekCalendarView.CalendarModelProperty, "CalendarModel", this, BindingMode.OneWay);
            CreateBinding(view, WeekCalendarView.StartDateProperty, "WeekViewStartDate", this, BindingMode.OneWay);
            CreateBinding(view, WeekCalendarView.EndDateProperty, "WeekViewEndDate", this, BindingMode.OneWay);
            CreateBinding(view, WeekCalendarView.DateSelectionStartProperty, "DateSelectionStart", this, BindingMode.TwoWay);
            CreateBinding(view, WeekCalendarView.DateSelectionEndProperty, "DateSelectionEnd", this, BindingMode.TwoWay);
            CreateBinding(view, WeekCalendarView.CalendarContextMenuProperty, "CalendarContextMenu", this, BindingMode.OneWay);

            return view;
        }
        /// <summary>
        /// Bound to the month range and also two-way to SelectedDayOfWeek, so choosing a weekday in
        /// any owner's month view updates this control.
        /// </summary>
        private MonthCalendarView CreateMonthCalendarView()
        {
            MonthCalendarView view = new MonthCalendarView();
            view.OwnerHeaderVisibility = Visibility.Visible;
            CreateBinding(view, MonthCalendarView.CalendarModelProperty, "CalendarModel", this, BindingMode.OneWay);
            CreateBinding(view, MonthCalendarView.StartDateProperty, "MonthViewStartDate", this, BindingMode.OneWay);
            CreateBinding(view, MonthCalendarView.EndDateProperty, "MonthViewEndDate", this, BindingMode.OneWay);
            CreateBinding(view, MonthCalendarView.DateSelectionStartProperty, "DateSelectionStart", this, BindingMode.TwoWay);
            CreateBinding(view, MonthCalendarView.DateSelectionEndProperty, "DateSelectionEnd", this, BindingMode.TwoWay);
            CreateBinding(view, MonthCalendarView.CalendarContextMenuProperty, "CalendarContextMenu", this, BindingMode.OneWay);
            CreateBinding(view, MonthCalendarView.SelectedDayOfWeekProperty, "SelectedDayOfWeek", this, BindingMode.TwoWay);
            return view;
        }

        private static void CreateBinding(DependencyObject target, DependencyProperty targetProperty, string sourcePropertyName, object sourceObject)
        {
            CreateBinding(target, targetProperty, sourcePropertyName, sourceObject, BindingMode.Default);
        }
        /// <summary>
        /// Binds targetProperty on target to the named property on sourceObject with the given
        /// mode.
        /// </summary>
        private static void CreateBinding(DependencyObject target, DependencyProperty targetProperty, string sourcePropertyName, object sourceObject, BindingMode mode)
        {
            Binding binding = new Binding(sourcePropertyName);
            binding.Source = sourceObject;
            binding.Mode = mode;
            BindingOperations.SetBinding(target, targetProperty, binding);
        }

        #region Handle Week Views

        private static void OnHandleWeekViewAllDayScrollChanged(object sender, RoutedEventArgs e)
        {
            CalendarView view = sender as CalendarView;
            if (view != null)
                view.HandleWeekViewAllDayScrollChanged(e);
        }

        /// <summary>
        /// In multi mode copies the vertical offset of the all-day area to every view in the same
        /// group except the last; marking the event handled stops further handlers on the route.
        /// </summary>
        private void HandleWeekViewAllDayScrollChanged(RoutedEventArgs e)
        {
            if (IsMultiCalendar == false || e.Handled)
                return;


            // The direct cast expects the event to be raised with ScrollWrapperEventArgs.
            ScrollWrapperEventArgs args = (ScrollWrapperEventArgs)e; 
            if (args.ScrollChanged.VerticalChange != 0)
            {
                WeekCalendarView originalView = (WeekCalendarView) e.OriginalSource;
                double offset = args.ScrollChanged.VerticalOffset;
                if (_DayViews.Contains(originalView))
                {
                    if (_DayViews.Count > 1)
                    {
                        for (int i = 0; i < _DayViews.Count - 1; i++)
                        {
                            _DayViews[i].AllDayScrollViewer.ScrollToVerticalOffset(offset);
                        }
                    }
                }
                else if (_WeekViews.Contains(originalView))
                {
                    if (_WeekViews.Count > 1)
                    {
                        for (int i = 0; i < _WeekViews.Count - 1; i++)
                        {
                            _WeekViews[i].AllDayScrollViewer.ScrollToVerticalOffset(offset);
                        }
                    }
                }
            }
            e.Handled = true;
        }

        private static void OnHandleWeekViewAppointmentScrollChanged(object sender, RoutedEventArgs e)
        {
            CalendarView view = sender as CalendarView;
            if (view != null)
                view.HandleWeekViewAppointmentScrollChanged(e);
        }

        /// <summary>
        /// Same as the all-day sync but for the timed appointment area, which EnsureVisible scrolls
        /// through the last view.
        /// </summary>
        private void HandleWeekViewAppointmentScrollChanged(RoutedEventArgs e)
        {
            if (IsMultiCalendar == false || e.Handled)
                return;


            ScrollWrapperEventArgs args = (ScrollWrapperEventArgs)e;
            if (args.ScrollChanged.VerticalChange != 0)
            {
                WeekCalendarView originalView = (WeekCalendarView)e.OriginalSource;
                double offset = args.ScrollChanged.VerticalOffset;
                if (_DayViews.Contains(originalView))
                {
                    if (_DayViews.Count > 1)
                    {
                        for (int i = 0; i < _DayViews.Count - 1; i++)
                        {
                            _DayViews[i].AppointmentScrollViewer.ScrollToVerticalOffset(offset);
                        }
                    }
                }
                else if (_WeekViews.Contains(originalView))
                {
                    if (_WeekViews.Count > 1)
                    {
                        for (int i = 0; i < _WeekViews.Count - 1; i++)
                        {
                            _WeekViews[i].AppointmentScrollViewer.ScrollToVerticalOffset(offset);
                        }
                    }
                }
            }
            e.Handled = true;
        }

        #endregion

        /// <summary>
        /// Wrapper is created once and reused; it shows later changes to the per-owner list.
        /// </summary>
        public ReadOnlyCollection<WeekCalendarView> MultiCalendarDayViews
        {
            get
            {
                if (_MultiCalendarDayViews == null)
                {
                    _MultiCalendarDayViews = new ReadOnlyCollection<WeekCalendarView>(_DayViews);
                }
                return _MultiCalendarDayViews;
            }
        }

        public ReadOnlyCollection<WeekCalendarView> MultiCalendarWeekViews
        {
            get
            {
                if (_MultiCalendarWeekViews == null)
                {
                    _MultiCalendarWeekViews = new ReadOnlyCollection<WeekCalendarView>(_WeekViews);
                }
                return _MultiCalendarWeekViews;
            }
        }

        public ReadOnlyCollection<MonthCalendarView> MultiCalendarMonthViews
        {
            get
            {
                if (_MultiCalendarMonthViews == null)
                {
                    _MultiCalendarMonthViews = new ReadOnlyCollection<MonthCalendarView>(_MonthViews);
                }
                return _MultiCalendarMonthViews;
            }
        }


        /// <summary>
        /// Maps a color to a new instance of its theme resource dictionary; Automatic, Blue and any
        /// unlisted value throw ArgumentOutOfRangeException.
        /// </summary>
        internal static ResourceDictionary GetCalendarColorResource(eCalendarColor newValue)
        {
          
            if (newValue == eCalendarColor.Automatic || newValue == eCalendarColor.Blue)
                throw new ArgumentOutOfRangeException("Automatic or Blue colors do not have assigned resource.");
            else if (newValue == eCalendarColor.Green)
                return new GreenCalendar();
            else if (newValue == eCalendarColor.Maroon)
                return new MaroonCalendar();
            else if (newValue == eCalendarColor.Steel)
                return new SteelCalendar();
            else if (newValue == eCalendarColor.Teal)
                return new TealCalendar();
            else if (newValue == eCalendarColor.Purple)
                return new PurpleCalendar();
            else if (newValue == eCalendarColor.Olive)
                return new OliveCalendar();
            else if (newValue == eCalendarColor.Red)
                return new RedCalendar();
            else if (newValue == eCalendarColor.DarkPeach)
                return new DarkPeachCalendar();
            else if (newValue == eCalendarColor.DarkSteel)
                return new DarkSteelCalendar();
            else if (newValue == eCalendarColor.DarkGreen)
                return new DarkGreenCalendar();
            else if (newValue == eCalendarColor.Yellow)
                return new YellowCalendar();
            else
                throw new ArgumentOutOfRangeException("Calendar Color not defined '" + newValue.ToString() + ";");
        }

        /// <summary>
        /// Re-raises the change from this control as AppointmentChanged, keeping the change type
        /// and the original args' Source.
        /// </summary>
        public void AppointmentChangedCallBack(object sender, AppointmentChangedRoutedEventArgs args)
        {
            AppointmentChangedRoutedEventArgs e = new AppointmentChangedRoutedEventArgs(CalendarView.AppointmentChangedEvent, args.ChangeType);
            e.Source = args.Source;
            this.RaiseEvent(e);
        }
        /// <summary>
        /// Re-raises as AppointmentDoubleClicked, keeping the change type and Source in the same
        /// way.
        /// </summary>
        public void AppointmentDoubleClickedCallBack(object sender, AppointmentChangedRoutedEventArgs args)
        {
            AppointmentChangedRoutedEventArgs e = new AppointmentChangedRoutedEventArgs(CalendarView.AppointmentDoubleClickedEvent, args.ChangeType);
            e.Source = args.Source;
            this.RaiseEvent(e);
        }

        /// <summary>
        /// Select all appointment in current view.
        /// </summary>
        public void SelectAllAppointment()
        {
            // Acts only on the single view of the selected kind.
            if (this.SelectedView == eCalendarView.Month && this.MonthView != null)
                this.MonthView.SelectAllAppointment();
            else if (this.SelectedView == eCalendarView.Week && this.WeekView != null)
                this.WeekView.SelectAllAppointment();
            else if (this.SelectedView == eCalendarView.Day && DayView != null)
                this.DayView.SelectAllAppointment();
        }

        /// <summary>
        /// Unselect all appointment in currently selected view.
        /// </summary>
        public void UnSelectAllAppointment()
        {
            // Acts only on the single view of the selected kind, as SelectAllAppointment does.
            if (this.SelectedView == eCalendarView.Month && this.MonthView != null)
                this.MonthView.UnSelectAllAppointment();
            else if (this.SelectedView == eCalendarView.Week && this.WeekView != null)
                this.WeekView.UnSelectAllAppointment();
            else if (this.SelectedView == eCalendarView.Day && this.DayView != null)
                this.DayView.UnSelectAllAppointment();
        }


        #region IDisposable Members
        private static void OnLicenseKeyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            CalendarView sender = o as CalendarView;
            if (sender != null)
                sender.OnLicenseKeyChanged((String)e.OldValue, (String)e.NewValue);
        }
        /// <summary>
        /// Ignores the passed values and validates the current LicenseKey through DateHelper on
        /// each change.
        /// </summary>
        protected virtual void OnLicenseKeyChanged(String oldValue, String newValue)
        {
            DateHelper.ValidateLicenseKey(LicenseKey);
        }

        /// <summary>
        /// Licensing requirement. Do not use.
        /// </summary>
        [Browsable(false), DefaultValue("")]
        public string LicenseKey
        {
            get { return (string)GetValue(LicenseKeyProperty); }
            set { SetValue(LicenseKeyProperty, value); }
        }
        public static readonly DependencyProperty LicenseKeyProperty =
            DependencyProperty.Register("LicenseKey", typeof(String), typeof(CalendarView), new UIPropertyMetadata("", OnLicenseKeyChanged));

        /// <summary>
        /// Disposes every owned view and also the assigned CalendarModel; setting CalendarModel to
        /// null afterwards runs OnCalendarModelChanged, which unsubscribes from it.
        /// </summary>
        public void Dispose()
        {
            if (_TabControl != null)
            {
                _TabControl.ItemsSource = null;
                _TabControl = null;
            }
            if (_WeekViews != null)
            {
                foreach (WeekCalendarView v in _WeekViews)
                {
                    if (v != null)
                        v.Dispose();
                }
                _WeekViews = null;
            }
            if (_DayViews != null)
            {
                foreach (WeekCalendarView v in _DayViews)
                {
                    if (v != null)
                        v.Dispose();
                }
                _DayViews = null;
            }
            if (this.MonthView != null)
            {
                this.MonthView.Dispose();
                this.MonthView = null;
            }
            if (this.WeekView != null)
            {
                this.WeekView.Dispose();
                this.WeekView = null;
            }
            if (this.DayView != null)
            {
                this.DayView.Dispose();
                this.DayView = null;
            }
            if (this.CalendarModel != null)
            {
                this.CalendarModel.Dispose();
                this.CalendarModel = null;
            }
        }

        #endregion
    }
}
