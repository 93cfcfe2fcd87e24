/*
 * Shows a run of dates as stacked week rows in a WPF control and lets the user select days or
 * appointments in them. The static constructor registers the dependency properties, and their
 * change callbacks forward to instance virtual methods. Changes to StartDate, EndDate,
 * CalendarModel, IsViewSelected and IsSupportLunar all lead to UpdateView. UpdateView drops the
 * current ModelMonthViewConnector, widens the range to whole weeks, resizes the list of
 * MonthWeekPart rows in the template grid, gives each row its first day, and then builds a new
 * connector that fills the rows with appointments. Mouse handlers turn clicks and drags on week
 * rows into DateSelectionStart and DateSelectionEnd, which each row reads through one-way
 * bindings. Selecting an AppointmentView raises the bubbling SelectionChanged event and copies the
 * selection to the other views of the same appointment.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DevComponents.WpfSchedule.Model;
using System.Collections.Specialized;
using System.Windows.Threading;
using CalleVex.Common.Util;

using CalleVex.Common.Resources;

namespace DevComponents.WpfSchedule
{
    /// <summary>Represents a MonthCalendarView control.</summary>
    public class MonthCalendarView : CalendarViewSelection, IDisposable
    {
        #region Static Constructor

        /// <summary>
        /// Runs once for the type before any instance exists. Every property's metadata points at a
        /// static callback that casts the sender and forwards to a protected virtual instance
        /// method. The DefaultStyleKey override at the end makes WPF look up the control template
        /// in a style keyed by this type.
        /// </summary>
        static MonthCalendarView()
        {
            // The Automatic default adds no resource dictionary. A change to this property swaps
            // the merged dictionaries in OnCalendarColorChanged.
            CalendarColorProperty = DependencyProperty.Register(
                "CalendarColor", typeof(eCalendarColor), typeof(MonthCalendarView),
                new FrameworkPropertyMetadata(eCalendarColor.Automatic, OnCalendarColorChanged));

            OwnerNameProperty = DependencyProperty.Register(
                "OwnerName", typeof(object), typeof(MonthCalendarView),
                new FrameworkPropertyMetadata((PropertyChangedCallback)null));

            OwnerHeaderVisibilityProperty = DependencyProperty.Register(
                "OwnerHeaderVisibility", typeof(Visibility), typeof(MonthCalendarView),
                new FrameworkPropertyMetadata(Visibility.Collapsed));

            DisplayedOwnerKeyProperty = DependencyProperty.Register(
                "DisplayedOwnerKey", typeof(string), typeof(MonthCalendarView),
                new FrameworkPropertyMetadata(null, OnDisplayedOwnerKeyChanged));

            // Read-only, with a default of true, so a view used on its own builds its rows without
            // a parent having to select it. Setting it to false makes UpdateView disconnect the
            // connector and stop early.
            IsViewSelectedPropertyKey = DependencyProperty.RegisterReadOnly(
                "IsViewSelected", typeof(bool), typeof(MonthCalendarView),
                new FrameworkPropertyMetadata(true, OnIsViewSelectedChanged));
            IsViewSelectedProperty = IsViewSelectedPropertyKey.DependencyProperty;

            // Read-only outside the assembly. Code inside the assembly sets it through the
            // internal setter that uses the private key.
            ParentViewPropertyKey = DependencyProperty.RegisterReadOnly(
                "ParentView", typeof(CalendarView), typeof(MonthCalendarView), new FrameworkPropertyMetadata(null));
            ParentViewProperty = ParentViewPropertyKey.DependencyProperty;

            CalendarContextMenuProperty = DependencyProperty.Register(
                "CalendarContextMenu", typeof(ContextMenu), typeof(MonthCalendarView), new FrameworkPropertyMetadata(null));

            // A change of model rebuilds the view, and the new connector reads from the new model.
            CalendarModelProperty = DependencyProperty.Register(
                "CalendarModel", typeof(CalendarModel), typeof(MonthCalendarView),
                new FrameworkPropertyMetadata(null, OnCalendarModelChanged));

            // DateSelectionStart and DateSelectionEnd are nullable, and null means no day range is
            // selected. Each week row binds one-way to both values to draw its highlight.
            DateSelectionStartProperty = DependencyProperty.Register(
                "DateSelectionStart", typeof(DateTime?), typeof(MonthCalendarView),
                new FrameworkPropertyMetadata(null, OnDateSelectionStartChanged));

            DateSelectionEndProperty = DependencyProperty.Register(
                "DateSelectionEnd", typeof(DateTime?), typeof(MonthCalendarView),
                new FrameworkPropertyMetadata(null, OnDateSelectionEndChanged));

            CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(MonthCalendarView),
                new FrameworkPropertyMetadata(new CornerRadius()));

            // The coercion callback runs before the change callback, so OnStartDateChanged always
            // receives a value already cut to midnight.
            StartDateProperty = DependencyProperty.Register("StartDate", typeof(DateTime), typeof(MonthCalendarView),
                new FrameworkPropertyMetadata(DateTime.MinValue, 
                    OnStartDateChanged, OnCoerceStartDate));

            // The same statement also registers SelectionChangedEvent as a bubbling routed event.
            // OnSelectionChanged raises it with the selected Appointment as its Source.
            EndDateProperty = DependencyProperty.Register("EndDate", typeof(DateTime), typeof(MonthCalendarView),
                new FrameworkPropertyMetadata(DateTime.MinValue,
                    OnEndDateChanged, OnCoerceEndDate)); SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MonthCalendarView));


            // The default is false. A change reaches every week row through UpdateView.
            IsSupportLunarProperty = DependencyProperty.Register(
               "IsSupportLunar",
               typeof(bool),
               typeof(MonthCalendarView),
               new PropertyMetadata(
                   false,
                   new PropertyChangedCallback(OnIsSupportLunarChanged)));

            // Holds the weekday picked in the day-name header. Clicks on day cells set it back to
            // null.
            SelectedDayOfWeekProperty = DependencyProperty.Register(
                "SelectedDayOfWeek", typeof(DayOfWeek?), typeof(MonthCalendarView),
               new FrameworkPropertyMetadata(null, OnSelectedDayOfWeekChanged));

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(MonthCalendarView),
                                   new FrameworkPropertyMetadata(typeof(MonthCalendarView)));
        }

        #endregion


        #region CalendarColor Property

        /// <summary>Identifies the CalendarColor dependency property.</summary>
        public static readonly DependencyProperty CalendarColorProperty;

        /// <summary>
        /// Objects that are not a MonthCalendarView are ignored, and the same holds for every
        /// static callback in this class.
        /// </summary>
        private static void OnCalendarColorChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MonthCalendarView view = o as MonthCalendarView;
            if (view != null)
                view.OnCalendarColorChanged((eCalendarColor)e.OldValue, (eCalendarColor)e.NewValue);
        }

        /// <summary>
        /// Called when CalendarColorProperty property changes.
        /// </summary>
        /// <param name="oldValue">Old value of the property.</param>
        /// <param name="newValue">New value of the property.</param>
        protected virtual void OnCalendarColorChanged(eCalendarColor oldValue, eCalendarColor newValue)
        {
            // Only a scheme other than Automatic or Blue adds a dictionary, so there is only
            // something to remove when leaving such a scheme. Clear removes every merged
            // dictionary on this control, not just the scheme. For example, Automatic to Blue
            // changes nothing, while one custom scheme to another clears and then adds.
            if (oldValue != eCalendarColor.Automatic && oldValue != eCalendarColor.Blue)
                this.Resources.MergedDictionaries.Clear();
            // The dictionary comes from CalendarView.GetCalendarColorResource, so this control and
            // its parent share the same scheme resources.
            if (newValue != eCalendarColor.Automatic && newValue != eCalendarColor.Blue)
                this.Resources.MergedDictionaries.Add(CalendarView.GetCalendarColorResource(newValue));
        }

        /// <summary>
        /// Indicates the current Color Scheme settings being used by this control.
        /// </summary>
        public eCalendarColor CalendarColor
        {
            get { return (eCalendarColor)GetValue(CalendarColorProperty); }
            set { SetValue(CalendarColorProperty, value); }
        }
        #endregion

        #region OwnerName

        /// <summary>Identifies the OwnerName dependency property.</summary>
        public static readonly DependencyProperty OwnerNameProperty;

        /// <summary>Gets or sets the value that identifies the owner for which the view is displayed.</summary>
        /// <remarks>
        /// <para>
        /// While calendar view is normally sues for display one person or resource calendar this
        /// property can be set to some object to represent the person, resource it may be a string
        /// or it may be any object. The appointments are displayed for the Owner specified via Keys
        /// on the Appointment.
        /// </para>
        /// </remarks>
        public object OwnerName
        {
            get { return GetValue(OwnerNameProperty); }
            set { SetValue(OwnerNameProperty, value); }
        }
        #endregion

        #region OwnerHeaderVisibility

        /// <summary>Identifies the OwnerHeaderVisibility property.</summary>
        public static readonly DependencyProperty OwnerHeaderVisibilityProperty;

        /// <summary>Gets or sets the visibility setting for owner header area that is displayed above the view.</summary>
        public Visibility OwnerHeaderVisibility
        {
            get { return (Visibility)GetValue(OwnerHeaderVisibilityProperty); }
            set { SetValue(OwnerHeaderVisibilityProperty, value); }
        }
        #endregion

        #region DisplayedOwnerKey

        /// <summary>Identifies the DisplayedOwnerKey property.</summary>
        public static readonly DependencyProperty DisplayedOwnerKeyProperty;

        private static void OnDisplayedOwnerKeyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MonthCalendarView view = o as MonthCalendarView;
            if (view != null)
                view.OnDisplayedOwnerKeyChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>
        /// Called when DisplayedOwnerKeyProperty property changes.
        /// </summary>
        /// <param name="oldValue">Old value of the property.</param>
        /// <param name="newValue">New value of the property.</param>
        protected virtual void OnDisplayedOwnerKeyChanged(string oldValue, string newValue)
        {
            // Only a live connector is updated here. When there is none, UpdateView copies
            // DisplayedOwnerKey into the next connector it creates, so the value is not lost.
            if (_Connector != null)
                _Connector.DisplayOwnerKey = newValue;
        }

        /// <summary>Gets or sets the value that indicates key for the owner to view.</summary>
        /// <remarks>
        /// <para>
        /// Appointments have multiple keys that indicates owners (Resources or users) that they are also displayed for.
        /// Using this property you can specify which Owner to view by specifying the owner key.
        /// </para>
        /// </remarks>
        public string DisplayedOwnerKey
        {
            get { return (string)GetValue(DisplayedOwnerKeyProperty); }
            set { SetValue(DisplayedOwnerKeyProperty, value); }
        }
        #endregion

        #region IsViewSelected

        /// <summary>Identifies the IsViewSelected dependency property key.</summary>
        private static readonly DependencyPropertyKey IsViewSelectedPropertyKey;
        /// <summary>Identifies the IsViewSelected dependency property.</summary>
        public static readonly DependencyProperty IsViewSelectedProperty;

        private static void OnIsViewSelectedChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MonthCalendarView view = o as MonthCalendarView;
            if (view != null)
                view.OnIsViewSelectedChanged((bool)e.OldValue, (bool)e.NewValue);
        }

        /// <summary>
        /// Called when IsViewSelectedProperty property changes.
        /// </summary>
        /// <param name="oldValue">Old value of the property.</param>
        /// <param name="newValue">New value of the property.</param>
        protected virtual void OnIsViewSelectedChanged(bool oldValue, bool newValue)
        {
            // True rebuilds the rows and reconnects. False only disconnects, and UpdateView
            // returns before it touches the rows.
            UpdateView();
        }

        /// <summary>
        /// Gets or sets the value indicating whether this view is the view that is displaying the data.
        /// </summary>
        public bool IsViewSelected
        {
            get { return (bool)GetValue(IsViewSelectedProperty); }
            // Within the shown code, OnViewSelected and OnViewDeselected are the only callers.
            // They set the value through the private key.
            internal set { SetValue(IsViewSelectedPropertyKey, value); }
        }
        #endregion

        #region ParentView

        /// <summary>Identifies the ParentView dependency property key.</summary>
        private static readonly DependencyPropertyKey ParentViewPropertyKey;
        /// <summary>Identifies the ParentView dependency property.</summary>
        public static readonly DependencyProperty ParentViewProperty;

        /// <summary>
        /// Gets or sets the parent view that is displaying this calendar view.
        /// </summary>
        public CalendarView ParentView
        {
            get { return (CalendarView)GetValue(ParentViewProperty); }
            internal set { SetValue(ParentViewPropertyKey, value); }
        }
        #endregion

        #region Calendar Context Menu

        /// <summary>Identifies the CalendarContextMenu dependency property.</summary>
        public static readonly DependencyProperty CalendarContextMenuProperty;

        /// <summary>
        /// Gets or sets the context menu displayed when user right-clicks on the calendar.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Usually menu items in the context menu will operate on the calendar selection. Use the SelectionStart and SelectionEnd
        /// properties to get the selection start and end.
        /// </para>
        /// </remarks>
        public ContextMenu CalendarContextMenu
        {
            get { return (ContextMenu)GetValue(CalendarContextMenuProperty); }
            set { SetValue(CalendarContextMenuProperty, value); }
        }
        #endregion

        #region CalendarModel

        /// <summary>Identifies the CalendarModel dependency property.</summary>
        public static readonly DependencyProperty CalendarModelProperty;

        private static void OnCalendarModelChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MonthCalendarView view = o as MonthCalendarView;
            if (view != null)
                view.OnCalendarModelChanged((CalendarModel)e.OldValue, (CalendarModel)e.NewValue);
        }


        /// <summary>
        /// Called when CalendarModelProperty property changes.
        /// </summary>
        /// <param name="oldValue">Old value of the property.</param>
        /// <param name="newValue">New value of the property.</param>
        protected virtual void OnCalendarModelChanged(CalendarModel oldValue, CalendarModel newValue)
        {
            // The old model needs no separate unhooking here, because UpdateView disconnects the
            // existing connector before it builds one for the new model.
            UpdateView();
        }


        /// <summary>Gets or sets the calendar data source.</summary>
        public CalendarModel CalendarModel
        {
            get { return (CalendarModel)GetValue(CalendarModelProperty); }
            set { SetValue(CalendarModelProperty, value); }
        }
        #endregion

        #region DateSelectionStart

        /// <summary>Identifies the DateSelectionStart dependency property.</summary>
        public static readonly DependencyProperty DateSelectionStartProperty;

        /// <summary>Gets or sets the start of the date selection.</summary>
        public DateTime? DateSelectionStart
        {
            get { return (DateTime?)GetValue(DateSelectionStartProperty); }
            set { SetValue(DateSelectionStartProperty, value); }
        }


        private static void OnDateSelectionStartChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MonthCalendarView view = o as MonthCalendarView;
            if (view != null)
                view.OnDateSelectionStartChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue);
        }
        /// <summary>
        /// Called when DateSelectionStartProperty property changes.
        /// </summary>
        /// <param name="oldValue">Old value of the property.</param>
        /// <param name="newValue">New value of the property.</param>
        protected virtual void OnDateSelectionStartChanged(DateTime? oldValue, DateTime? newValue)
        {
            // Start and end changes share one notification, so SetDateSelection, which sets both,
            // raises it twice in a row.
            OnDateSelectionChanged();
        }

        /// <summary>对日历控件开始日期的选择</summary>
        public DateTime? FirstSelectionDate { get; set; }

        #endregion

        #region DateSelectionEnd

        /// <summary>Identifies the DateSelectionEnd dependency property.</summary>
        public static readonly DependencyProperty DateSelectionEndProperty;

        /// <summary>Gets or sets the end of the date selection.</summary>
        public DateTime? DateSelectionEnd
        {
            get { return (DateTime?)GetValue(DateSelectionEndProperty); }
            set { SetValue(DateSelectionEndProperty, value); }
        }


        private static void OnDateSelectionEndChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MonthCalendarView view = o as MonthCalendarView;
            if (view != null)
                view.OnDateSelectionEndChanged((DateTime?)e.OldValue, (DateTime?)e.NewValue);
        }

        /// <summary>
        /// Called when DateSelectionEndProperty property changes.
        /// </summary>
        /// <param name="oldValue">Old value of the property.</param>
        /// <param name="newValue">New value of the property.</param>
        protected virtual void OnDateSelectionEndChanged(DateTime? oldValue, DateTime? newValue)
        {
            // See the start handler. The second call from SetDateSelection arrives after both
            // values are already in place.
            OnDateSelectionChanged();
        }
        #endregion

        #region CornerRadius

        /// <summary>Identifies the CornerRadius dependency property.</summary>
        public static readonly DependencyProperty CornerRadiusProperty;

        /// <summary>
        /// Gets or sets the corner radius of the calendar view.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        #endregion

        #region StartDate
        /// <summary>Identifies the StartDate dependency property.</summary>
        public static readonly DependencyProperty StartDateProperty;

        /// <summary>
        /// Returns the value unchanged for other owner types. It gets the same treatment as
        /// OnCoerceEndDate.
        /// </summary>
        private static object OnCoerceStartDate(DependencyObject o, object value)
        {
            MonthCalendarView view = o as MonthCalendarView;
            if (view != null)
                return view.OnCoerceStartDate((DateTime)value);
            return value;
        }

        private static void OnStartDateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MonthCalendarView view = o as MonthCalendarView;
            if (view != null)
                view.OnStartDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }

        protected virtual DateTime OnCoerceStartDate(DateTime value)
        {
            // DateTime.MinValue is kept as the marker for an unset date, which UpdateView checks
            // for. Any other value loses its time of day, so the week arithmetic works on whole
            // days. For example, 14:30 on some day becomes 00:00 on that day.
            if (value != DateTime.MinValue)
                value = value.Date;
            return value;
        }

        /// <summary>
        /// Called when StartDateProperty property changes.
        /// </summary>
        /// <param name="oldValue">Old value of the property.</param>
        /// <param name="newValue">New value of the property.</param>
        protected virtual void OnStartDateChanged(DateTime oldValue, DateTime newValue)
        {
            // Setting StartDate and EndDate one after the other rebuilds the view twice. The first
            // rebuild sees the new start with the old end.
            UpdateView();
        }

        /// <summary>
        /// Gets or sets the start date for the view.
        /// </summary>
        public DateTime StartDate
        {
            get { return (DateTime)GetValue(StartDateProperty); }
            set { SetValue(StartDateProperty, value); }
        }
        #endregion

        #region EndDate
        /// <summary>Identifies the EndDate dependency property.</summary>
        public static readonly DependencyProperty EndDateProperty;

        private static object OnCoerceEndDate(DependencyObject o, object value)
        {
            MonthCalendarView view = o as MonthCalendarView;
            if (view != null)
                return view.OnCoerceEndDate((DateTime)value);
            return value;
        }
        private static void OnEndDateChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MonthCalendarView view = o as MonthCalendarView;
            if (view != null)
                view.OnEndDateChanged((DateTime)e.OldValue, (DateTime)e.NewValue);
        }

        /// <summary>
        /// Same rule as the start date: MinValue is left as is, and any other value is cut to its
        /// date.
        /// </summary>
        protected virtual DateTime OnCoerceEndDate(DateTime value)
        {
            if (value != DateTime.MinValue)
                value = value.Date;
            return value;
        }

        /// <summary>
        /// Called when EndDateProperty property changes.
        /// </summary>
        /// <param name="oldValue">Old value of the property.</param>
        /// <param name="newValue">New value of the property.</param>
        protected virtual void OnEndDateChanged(DateTime oldValue, DateTime newValue)
        {
            // Like OnStartDateChanged, any end change discards the connector and rebuilds the
            // rows.
            UpdateView();
        }

        /// <summary>
        /// Gets or sets the end date for the view.
        /// </summary>
        public DateTime EndDate
        {
            get { return (DateTime)GetValue(EndDateProperty); }
            set { SetValue(EndDateProperty, value); }
        }
        #endregion

        /// <summary>
        /// 用于记录用户对一个appointment的操作
        /// </summary>
        public event RoutedEventHandler SelectionChanged
        {
            // Handlers are stored with the routed event system, so ancestors can also listen for
            // this bubbling event with AddHandler.
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }
        /// <summary>用于记录用户对一个appointment的操作</summary>
        private static readonly RoutedEvent SelectionChangedEvent;

        #region IsSupportLunar

        /// <summary>
        /// 是否支持显示阴历，当模型支持阴历时设置为阴历。
        /// </summary>
        public static readonly DependencyProperty IsSupportLunarProperty;
       

        /// <summary>
        /// 是否支持显示阴历，当模型支持阴历时设置为阴历。
        /// </summary>
        public bool IsSupportLunar
        {
            get { return (bool)GetValue(IsSupportLunarProperty); }
            set { SetValue(IsSupportLunarProperty, value); }
        }
       

        private static void OnIsSupportLunarChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            MonthCalendarView view = o as MonthCalendarView;
            if (view != null)
            {
                // Only the new value is passed on. The instance method reads every other setting
                // it needs from the control itself.
                view.OnIsSupportLunarChanged((bool)e.NewValue);
            }
        }

        protected virtual void OnIsSupportLunarChanged(bool isSupportLunar)
        {
           
            // UpdateView compares this flag with each row's own IsSupportLunar and forces a
            // refresh of the rows that differ.
            UpdateView();
        }
        #endregion

        #region SelectedDayOfWeek

        /// <summary>Identifies the SelectedDayOfWeek dependency property.</summary>
        public static readonly DependencyProperty SelectedDayOfWeekProperty;
        private static void OnSelectedDayOfWeekChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Gets or sets the selected Day of week as indicated by the headers.
        /// </summary>
        public DayOfWeek? SelectedDayOfWeek
        {
            get { return (DayOfWeek?)GetValue(SelectedDayOfWeekProperty); }
            set { SetValue(SelectedDayOfWeekProperty, value); }
        }
        #endregion

        /// <summary>每个月的起始日期</summary>
        public DateTime? FirstDateOfMonth { get; set; }

        /// <summary>每个月的最后一天</summary>
        public DateTime? LastDateOfMonth { get; set; }

        /// <summary>
        /// Template part PART_WeekViewGrid. Row 0 is left for the header, and week row i sits in
        /// grid row i + 1.
        /// </summary>
        private Grid _WeekGrid;
        /// <summary>
        /// Ordered from the top week down. Its count equals the row count computed in the last
        /// UpdateView that got past its early returns.
        /// </summary>
        private List<MonthWeekPart> _WeekParts = new List<MonthWeekPart>();
        private MonthWeekPartHeader _DaysHeader;
        /// <summary>
        /// Owned by this view and replaced on every UpdateView. It is null while the view is
        /// deselected or its dates or model are incomplete.
        /// </summary>
        private ModelMonthViewConnector _Connector;
        /// <summary>
        /// Set while OnSelectionChanged updates the other views of an appointment. If those changes
        /// lead back into OnSelectionChanged, the nested call goes straight to the base method.
        /// </summary>
        private bool _UpdatingSelection = false;

        #region Overrides

        /// <summary>
        /// Called when Control Template has been applied to visual tree.
        /// </summary>
        public override void OnApplyTemplate()
        {

            // A second template application would leave the old week parts in the old grid. They
            // are taken out here and the list is emptied so the parts are built again in the new grid.
            if (_WeekGrid != null && _WeekParts.Count > 0)
            {
                foreach (var monthWeekPart in _WeekParts)
                {
                    _WeekGrid.Children.Remove(monthWeekPart);
                }
                _WeekParts.Clear();
            }

            // GetTemplateChild returns null when the template lacks a part. A missing grid makes
            // UpdateView return early. The header gets a handler attached directly on the next
            // line, so the template is expected to provide PART_Days as a MonthWeekPartHeader.
            _WeekGrid = GetTemplateChild("PART_WeekViewGrid") as Grid;
            _DaysHeader = GetTemplateChild("PART_Days") as MonthWeekPartHeader;
            _DaysHeader.PreviewMouseLeftButtonDown += _DaysHeader_PreviewMouseLeftButtonDown;
            // Called after both parts are found, so the week rows are created inside the grid of
            // the current template.
            UpdateView();
            base.OnApplyTemplate();
        }

        /// <summary>
        /// Provides the behavior for the arrange pass of WPF layout. Classes can override this
        /// method to define their own arrange pass behavior.
        /// </summary>
        /// <param name="arrangeBounds">The size that this object should use to arrange its child elements.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // Lines the day-name header up with the day columns of the rows. Only the first row's
            // side bar is measured, since all rows share one style. A visible week label of width
            // 40 gives a left margin of 39, and a hidden label gives a fixed margin of 15.
            Size size = base.ArrangeOverride(arrangeBounds);
            if (_DaysHeader != null && _WeekParts.Count > 0 && _WeekParts[0].SideBar != null)
            {
                if (_WeekParts[0].SideBar.WeekStringVisibility == Visibility.Visible)
                    _DaysHeader.Margin = new Thickness(_WeekParts[0].SideBar.RenderSize.Width - 1, 0, 0, 0);
                else
                    _DaysHeader.Margin = new Thickness(15, 0, 0, 0);
            }
            return size;
        }

        /// <summary>
        /// Acts on the week rows of the view passed in, which can be another instance. It sets the
        /// header lunar visibility on each of that view's rows.
        /// </summary>
        public void LunarVisible(MonthCalendarView view,Visibility visibility)
        {
          
            if (view._WeekParts !=null)
            {
                for (int i = 0; i <view._WeekParts.Count; i++)
                {
                    view._WeekParts[i]._Header.LunarVisibility = visibility;
                }
            }
        }

        /// <summary>
        /// Rebuilds the layout from the current properties. It disconnects the old connector, then
        /// returns if the view is deselected. Next it fills the header, resolves the date range and
        /// widens it to whole weeks, and makes the number of rows match the number of weeks. It
        /// then gives each row its first day and finally connects a new connector. Any exception is
        /// written to Trace and not rethrown, so a failed rebuild can leave the view without a
        /// connector.
        /// </summary>
        private void UpdateView()
        {
            try
            {
                DateTime startDate = StartDate;
                DateTime endDate = EndDate;

                if (_Connector != null)
                {
                    // Disconnecting comes first, so at most one connector feeds the rows at any
                    // time, even when a later check returns early.
                    _Connector.Disconnect();
                    _Connector = null;
                }

                if (IsViewSelected == false)
                    return;// this is not visible view
              
                // The header is filled even when the dates or the model are missing, so the day
                // names appear before any data does.
                UpdateDaysHeader();

                // With neither date set, the view shows today through the same day one month
                // later.
                if (startDate == DateTime.MinValue && endDate == DateTime.MinValue)
                {
                    startDate = DateTime.Today.Date;
                    endDate = startDate.AddMonths(1);
                }

                // Any missing piece leaves the existing rows as they are, but without a connector.
                // This covers a grid with no template yet, only one date set, no model, or an end
                // before the start.
                if (_WeekGrid == null || startDate == DateTime.MinValue || endDate == DateTime.MinValue || CalendarModel == null || endDate < startDate)
                    return;

                // When the end falls in a later month than the start, it moves back one day. A
                // range from the 1st to the 1st of the next month then ends on the last day of the
                // first month, so that next month gets no row of its own.
                endDate = DateTimeHelper.IsSameMonth(startDate, endDate) ? endDate : endDate.AddDays(-1);
                // Moves the end forward to the last day of its week and the start back to the
                // configured first day of its week. After this, the span covers whole weeks.
                endDate = DateHelper.GetEndOfWeek(endDate, DateHelper.GetLastDayOfWeek());
                startDate = DateHelper.GetDateForDayOfWeek(startDate, DateHelper.GetFirstDayOfWeek());

                // Start and end are now whole weeks apart, so the gap is 7k − 1 days and the
                // ceiling gives k. For example, a gap of 34 days gives 34 / 7 ≈ 4.86, which rounds
                // up to 5 rows. The Max keeps at least one row.
                int weekCount = (int)Math.Max(Math.Ceiling(endDate.Subtract(startDate).TotalDays / 7), 1);

                if (_WeekParts.Count != weekCount)
                {
                    _WeekGrid.RowDefinitions.Clear();
                    // Makes weekCount + 1 rows. Row 0 is sized Auto for the header. The new
                    // RowDefinitions default to one star each, so the week rows share the rest of
                    // the height equally.
                    for (int i = 0; i <= weekCount; i++)
                    {
                        RowDefinition row = new RowDefinition();
                        _WeekGrid.RowDefinitions.Add(row);
                    }
                    _WeekGrid.RowDefinitions[0].Height = GridLength.Auto;
                    // Rows are only added or removed when the count changes. Surplus rows are
                    // taken from the bottom. Each one is detached from this view, and its context
                    // menu binding from CreateMonthWeekPart is cleared before it leaves the grid.
                    if (_WeekParts.Count > weekCount)
                    {
                        while (_WeekParts.Count > weekCount)
                        {
                            MonthWeekPart view = _WeekParts[_WeekParts.Count - 1];
                            _WeekParts.Remove(view);
                            view.MonthCalendarView = null;
                            System.Windows.Data.BindingOperations.ClearBinding(view, ContextMenuProperty);
                            if (_WeekGrid.Children.Contains(view))
                                _WeekGrid.Children.Remove(view);
                        }
                    }
                    else
                    {
                        // New rows go at the bottom. The row index is the count after adding, so
                        // the first new row lands in grid row 1 under the header.
                        while (weekCount > _WeekParts.Count)
                        {
                            MonthWeekPart view = CreateMonthWeekPart();
                            _WeekParts.Add(view);
                            _WeekGrid.Children.Add(view);
                            view.MonthCalendarView = this;
                            Grid.SetRow(view, _WeekParts.Count);
                            Grid.SetColumn(view, 0);
                        }
                    }
                }
                DateTime weekStart = startDate;
                int index = 1;
                foreach (MonthWeekPart monthWeekPart in _WeekParts)
                {
                    // When the lunar flag changed, FirstDayOfWeek is first set one day ahead and
                    // then to the real value. This makes the second assignment a real change, even
                    // when the week start is the same as before, so the row works out its day data
                    // again.
                    bool isChanged= (monthWeekPart.IsSupportLunar != IsSupportLunar);
                    monthWeekPart.IsSupportLunar = IsSupportLunar;
                    // 强制刷新农历数据
                    if (isChanged)
                        monthWeekPart.FirstDayOfWeek = weekStart.AddDays(1);
                    monthWeekPart.FirstDayOfWeek = weekStart;
                    // FirstDateOfMonth is the first day shown. LastDateOfMonth is the sixth day
                    // after the last row's start. With only one row, only the first branch runs,
                    // and LastDateOfMonth keeps its earlier value.
                    if (index == 1)
                    {
                        FirstDateOfMonth = weekStart;
                    }
                    else
                    {
                       if(index==_WeekParts.Count)
                       { LastDateOfMonth = weekStart.AddDays(6); }
                    }
                    // Each row begins seven days after the one above it, so the rows cover the
                    // widened range without gaps.
                    weekStart = weekStart.AddDays(7);
                    index++;
                }

                // Created only after every row has its dates. The owner key is set before Connect,
                // so the first fill already uses the chosen owner.
                _Connector = new ModelMonthViewConnector(CalendarModel, this);
                _Connector.DisplayOwnerKey = DisplayedOwnerKey;
                _Connector.Connect();


            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("[MonthCalendarView] message : {0}, StackTrace : {1}", e.Message, e.StackTrace));
            }
        }


        /// <summary>
        /// 设置约会的透明度
        /// </summary>
        /// <param name="uniqueID">约会UniqueID</param>
        /// <param name="opacity">透明度</param>
        public void SetAppointmentViewOpacity(int uniqueID, double opacity)
        {
            // Looks through the children of every week row, so an appointment split over several
            // weeks has each of its pieces changed. Matching is by UniqueID, and any exception
            // during the scan is ignored.
            try
            {
                foreach (var monthWeekPart in _WeekParts)
                {
                    foreach (UIElement child in monthWeekPart.Children)
                    {
                        AppointmentView view = child as AppointmentView;
                        if (view != null && view.Appointment != null)
                        {
                          
                            if (view.Appointment.UniqueID == uniqueID)
                            {
                                view.Opacity = opacity;
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                
            }
        }
        /// <summary>
        /// Item collection changes reach the connector only while it is connected. Otherwise this
        /// method does nothing.
        /// </summary>
        internal void OnCustomItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_Connector != null && _Connector.IsConnected)
                _Connector.OnCustomItemsChanged(e);
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            // The connector is told about the change before the base class handles it.
            OnCustomItemsChanged(e);

            base.OnItemsChanged(e);
        }

        /// <summary>
        /// Called by the owning view when another view takes over. This clears IsViewSelected, and
        /// its callback then disconnects the connector.
        /// </summary>
        internal void OnViewDeselected()
        {
            IsViewSelected = false;
        }

        /// <summary>
        /// Setting IsViewSelected back to true runs a full UpdateView through the property
        /// callback.
        /// </summary>
        internal void OnViewSelected()
        {
            IsViewSelected = true;
        }

        /// <summary>
        /// With no connected connector, the element is not updated.
        /// </summary>
        internal void UpdateCustomItem(System.Windows.UIElement element)
        {
            if (_Connector != null && _Connector.IsConnected)
                _Connector.UpdateCustomItem(element);
        }

        /// <summary>
        /// When an item's time changes and a connector is connected, the connector places the
        /// source element again and the event is marked handled. The base method is always called,
        /// and it sees Handled as true in that case.
        /// </summary>
        protected override void OnHandleItemTimeChanged(RoutedEventArgs e)
        {
            if (e.Handled == false && HasItems)
            {
                UIElement element = e.Source as UIElement;
                if (element != null)
                {
                    if (_Connector != null && _Connector.IsConnected)
                    {
                        _Connector.UpdateCustomItem(element);
                        e.Handled = true;
                    }
                }
            }

            base.OnHandleItemTimeChanged(e);
        }

        private void UpdateDaysHeader()
        {
            if (_DaysHeader == null)
                return;
            // Gives the header a new opaque light-grey brush on every rebuild, whatever the color
            // scheme.
            _DaysHeader.Background = new SolidColorBrush(Color.FromArgb(255, 229, 229, 229));

            // Fills the seven header slots with day names in order, starting from the configured
            // first day and moving forward one day for each slot. Each slot's content is set to
            // Collapsed.
            DayOfWeek firstDayOfWeek = DateHelper.GetFirstDayOfWeek();
            DayOfWeek currentDay = firstDayOfWeek;
            _DaysHeader.Day1Content = DateHelper.GetDayName(currentDay);
            _DaysHeader.Day1ContentVisibility = Visibility.Collapsed;
            currentDay = DateHelper.GetNextDay(currentDay);
            _DaysHeader.Day2Content = DateHelper.GetDayName(currentDay);
            _DaysHeader.Day2ContentVisibility = Visibility.Collapsed;
            currentDay = DateHelper.GetNextDay(currentDay);
            _DaysHeader.Day3Content = DateHelper.GetDayName(currentDay);
            _DaysHeader.Day3ContentVisibility = Visibility.Collapsed;
            currentDay = DateHelper.GetNextDay(currentDay);
            _DaysHeader.Day4Content = DateHelper.GetDayName(currentDay);
            _DaysHeader.Day4ContentVisibility = Visibility.Collapsed;
            currentDay = DateHelper.GetNextDay(currentDay);
            _DaysHeader.Day5Content = DateHelper.GetDayName(currentDay);
            _DaysHeader.Day5ContentVisibility = Visibility.Collapsed;
            currentDay = DateHelper.GetNextDay(currentDay);
            _DaysHeader.Day6Content = DateHelper.GetDayName(currentDay);
            _DaysHeader.Day6ContentVisibility = Visibility.Collapsed;
            currentDay = DateHelper.GetNextDay(currentDay);
            _DaysHeader.Day7Content = DateHelper.GetDayName(currentDay);
            _DaysHeader.Day7ContentVisibility = Visibility.Collapsed;
        }

        private MonthWeekPart CreateMonthWeekPart()
        {
            // The style is a resource reference, so it follows resource changes at run time.
            MonthWeekPart renderer = new MonthWeekPart();

            renderer.SetResourceReference(FrameworkElement.StyleProperty, new ComponentResourceKey(typeof(MonthWeekPart), "MonthWeekPartStyle"));

            // Three one-way bindings to this view let every row follow the selected date range and
            // the shared context menu without any code in the row.
            Binding binding = new Binding("DateSelectionStart");
            binding.Source = this;
            binding.Mode = BindingMode.OneWay;
            renderer.SetBinding(MonthWeekPart.DateSelectionStartProperty, binding);

            binding = new Binding("DateSelectionEnd");
            binding.Source = this;
            binding.Mode = BindingMode.OneWay;
            renderer.SetBinding(MonthWeekPart.DateSelectionEndProperty, binding);

            binding = new Binding("CalendarContextMenu");
            binding.Source = this;
            binding.Mode = BindingMode.OneWay;
            renderer.SetBinding(MonthWeekPart.ContextMenuProperty, binding);


            return renderer;
        }





        /// <summary>
        /// Returns the live header field, which is null before the template is applied and after
        /// Dispose.
        /// </summary>
        internal MonthWeekPartHeader DaysHeader
        {
            get { return _DaysHeader; }
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made by a caller affect this view
        /// directly.
        /// </summary>
        internal List<MonthWeekPart> WeekParts
        {
            get { return _WeekParts; }
        }


        /// <summary>
        /// Runs for every selection change of a child element. The guard stops re-entry while the
        /// other views of the same appointment are updated. The base method is called in all cases.
        /// </summary>
        protected override void OnSelectionChanged(FrameworkElement selectedElement, bool isSelected)
        {
            if (_UpdatingSelection == false)
            {
                _UpdatingSelection = true;
                try
                {
                    if (isSelected)
                    {
                        // The event is raised only when the selected element is an AppointmentView.
                        if (selectedElement is AppointmentView)
                        {
                            // Listeners receive the Appointment itself as the Source, not the view
                            // that was clicked.
                            RoutedEventArgs args = new RoutedEventArgs(SelectionChangedEvent);
                            args.Source = (selectedElement as AppointmentView).Appointment;
                            RaiseEvent(args);
                        }

                        // Selecting anything clears the day range, so a selected item and a
                        // selected day range never show at the same time.
                        SetDateSelection(null, null);
                    }
                    if (selectedElement is AppointmentView)
                    {
                        AppointmentView selectedView = selectedElement as AppointmentView;
                        // Turned on while the other views are updated, so those pieces can be
                        // selected together with the clicked one. It goes back to IsSelectedAll in
                        // the finally block.
                        MultiSelectionEnabled = true;
                        foreach (var monthWeekPart in _WeekParts)
                        {
                            foreach (UIElement child in monthWeekPart.Children)
                            {
                                AppointmentView view = child as AppointmentView;
                                // Pieces are matched by reference to the same Appointment, and the
                                // clicked view is skipped. Each piece of a multi-week appointment
                                // then shares the same selected state.
                                if (view != null && view != selectedView && view.Appointment == selectedView.Appointment)
                                {
                                    view.IsSelected = isSelected;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Runs even when an exception occurs, so multi-selection stays on only in
                    // select-all mode and the guard is always released.
                    MultiSelectionEnabled = IsSelectedAll == true ? true : false;
                    _UpdatingSelection = false;
                } }
            base.OnSelectionChanged(selectedElement, isSelected);
        }

        /// <summary>
        /// Sets the start first and then the end. Passing null for both clears the highlight in
        /// every row through the bindings.
        /// </summary>
        public void SetDateSelection(DateTime? start, DateTime? end)
        {

            DateSelectionStart = start;
            DateSelectionEnd = end;
        }

        /// <summary>
        /// Acts only when the click lands on a row's own surface and not on an appointment inside
        /// it. An empty spot clears the range. A Shift-click with an anchor spans from the anchor
        /// to the clicked day. A plain click selects one day and makes it the new anchor.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            this.Focus();
            if (e.OriginalSource is MonthWeekPart)
            {
                
                MonthWeekPart weekPart = e.OriginalSource as MonthWeekPart;
               
                DateTime? dateAt = weekPart.GetDateAt(e.GetPosition(weekPart));

                if (!dateAt.HasValue)
                {
                    FirstSelectionDate = null;
                    SetDateSelection(null, null);
                }
                else if (Keyboard.Modifiers == ModifierKeys.Shift && FirstSelectionDate.HasValue)
                {
                    // Sorts the two ends. With the anchor on the 15th, a Shift-click on the 10th
                    // selects the 10th to the 15th. The anchor stays where it is, so later
                    // Shift-clicks still extend from the 15th.
                    if (FirstSelectionDate > dateAt)
                        SetDateSelection(dateAt.Value, FirstSelectionDate);
                    else
                        SetDateSelection(FirstSelectionDate.Value, dateAt);
                }
                else
                {
                
                    FirstSelectionDate = dateAt.Value;
                    SetDateSelection(dateAt.Value, dateAt.Value);
                }
                // A click on a day cell clears any weekday chosen in the header, so the two kinds
                // of selection do not mix.
                SelectedDayOfWeek = null;
            }
            base.OnMouseLeftButtonDown(e);
        }

        /// <summary>
        /// A right-click inside the current range leaves the range alone, so the context menu acts
        /// on all of it. Outside the range, it behaves like a plain left click: it clears the range
        /// or selects the single day and anchors on it.
        /// </summary>
        protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
        {
            this.Focus();
            if (e.OriginalSource is MonthWeekPart)
            {
                MonthWeekPart weekPart = e.OriginalSource as MonthWeekPart;
                DateTime? dateAt = weekPart.GetDateAt(e.GetPosition(weekPart)); 
                if (DateTimeHelper.IsInDates(DateSelectionStart, DateSelectionEnd, dateAt) == true)
                {
                    base.OnPreviewMouseRightButtonDown(e);
                    return;
                }
                if (!dateAt.HasValue)
                {
                    FirstSelectionDate = null;
                    SetDateSelection(null, null);
                }
                else
                {
                    FirstSelectionDate = dateAt.Value;
                    SetDateSelection(dateAt.Value, dateAt.Value);
                }
                SelectedDayOfWeek = null;
            }
                
            base.OnPreviewMouseRightButtonDown(e);
        }

        /// <summary>
        /// Drag-selection uses FirstSelectionDate as the fixed end and the day under the pointer as
        /// the moving end. The two are sorted before being applied. If a range exists but no anchor
        /// was set, the comparison is false and the range becomes null through the hovered day.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (e.OriginalSource is MonthWeekPart)
                {
                    if (DateSelectionStart.HasValue)
                    {
                      
                        MonthWeekPart weekPart = e.OriginalSource as MonthWeekPart;
                        DateTime? dateAt = weekPart.GetDateAt(e.GetPosition(weekPart));
                        if (dateAt.HasValue)
                        {
                            DateTime? start, end;
                            start = FirstSelectionDate;
                            end = dateAt;
                            if (end < start)
                            { 
                                start = dateAt;
                                end = FirstSelectionDate;
                            }
                            SetDateSelection(start, end);
                        }
                        
                    }
                }
            }
            base.OnMouseMove(e);
        }
        /// <summary>
        /// A click on a Border is resolved to the first TextBlock inside it. The TextBlock's text
        /// is then turned back into a weekday by DateHelper.GetDayOfWeekFromString. Clicks on other
        /// element types are ignored.
        /// </summary>
        void _DaysHeader_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is TextBlock || e.OriginalSource is Border)
            {
                TextBlock text = e.OriginalSource is Border ? VisualTreeSearch.GetDescendantByType(e.OriginalSource as Visual, typeof(TextBlock)) as TextBlock : e.OriginalSource as TextBlock;
                if (text != null)
                {
                    SelectedDayOfWeek = DateHelper.GetDayOfWeekFromString(text.Text);
                }
            }
        }

        #endregion
        /// <summary>
        /// Rows are searched from the top and children in order, so an appointment spanning several
        /// weeks returns its piece in the earliest row. The result is null when no view matches.
        /// </summary>
        public AppointmentView GetAppointmentView(Appointment appointment)
        {
            foreach (var monthWeekPart in _WeekParts)
            {
                foreach (UIElement child in monthWeekPart.Children)
                {
                    AppointmentView view = child as AppointmentView;
                    if (view != null && view.Appointment == appointment)
                    {
                        return view;
                    }
                }
            }
            return null;
        }

        private string GetDayName(DayOfWeek currentDay)
        {

            // Starts as the Monday name, but all seven DayOfWeek values have a case, so the
            // default branch is reached only for values outside the enum.
            string dayOfWeek = Res.SCH_Monday;

            switch (currentDay)
            {
                case DayOfWeek.Sunday:
                    dayOfWeek = Res.SCH_Sunday;
                    break;
                case DayOfWeek.Monday:
                    dayOfWeek = Res.SCH_Monday;
                    break;
                case DayOfWeek.Tuesday:
                    dayOfWeek = Res.SCH_Tuesday;
                    break;
                case DayOfWeek.Wednesday:
                    dayOfWeek = Res.SCH_Wednesday;
                    break;
                case DayOfWeek.Thursday:
                    dayOfWeek = Res.SCH_Thursday;
                    break;
                case DayOfWeek.Friday:
                    dayOfWeek = Res.SCH_Friday;
                    break;
                case DayOfWeek.Saturday:
                    dayOfWeek = Res.SCH_Saturday;
                    break;
                default:
                    break;
            }
            return dayOfWeek;
        }

        /// <summary>
        /// The reverse of GetDayName. It compares the text with each resource name in turn and
        /// returns null when none of them is equal.
        /// </summary>
        private DayOfWeek? GetDayOfWeekFromString(string dayofWeek)
        {
            DayOfWeek? weekOfDay = null;
            if (dayofWeek.CompareTo(Res.SCH_Sunday) == 0)
            {
                weekOfDay = DayOfWeek.Sunday;
            }
            else if (dayofWeek.CompareTo(Res.SCH_Monday) == 0)
            {
                weekOfDay = DayOfWeek.Monday;
            }
            else if (dayofWeek.CompareTo(Res.SCH_Tuesday) == 0)
            {
                weekOfDay = DayOfWeek.Tuesday;
            }
            else if (dayofWeek.CompareTo(Res.SCH_Wednesday) == 0)
            {
                weekOfDay = DayOfWeek.Wednesday;
            }
            else if (dayofWeek.CompareTo(Res.SCH_Thursday) == 0)
            {
                weekOfDay = DayOfWeek.Thursday;
            }
            else if (dayofWeek.CompareTo(Res.SCH_Friday) == 0)
            {
                weekOfDay = DayOfWeek.Friday;
            }
            else if (dayofWeek.CompareTo(Res.SCH_Saturday) == 0)
            {
                weekOfDay = DayOfWeek.Saturday;
            }
            return weekOfDay;
        }

        /// <summary>选择日历控件中所有的Appointment方法</summary>
        public void SelectAllAppointment()
        {
            // Nothing happens without a connector. IsSelectedAll is set before the connector
            // selects the items, so OnSelectionChanged keeps multi-selection on while they are
            // being selected.
            if (_Connector != null)
            {
                IsSelectedAll = true;
                _Connector.SelectAllAppointment();
            }
        }

        /// <summary>取消选择日历控件中所有的Appointment方法</summary>
        public void UnSelectAllAppointment()
        {
            // Clears IsSelectedAll first, so selection changes made during the call return to
            // single selection when they finish.
            if (_Connector != null)
            {
                IsSelectedAll = false;
                _Connector.UnSelectAllAppointment();
            }
        }

        /// <summary>根据时间选择约会列表</summary>
        /// <returns></returns>
        public List<Appointment> GetAppointmentViewInSelectionDate()
        {
            // Returns null when there is no connector, and otherwise whatever the connector finds
            // for the dates in SelectionDate.
            if (_Connector == null)
                return null;
            return _Connector.GetAppointmentViewInSelectionDate(SelectionDate);
        }

        /// <summary>月视图选中时间段  支持在月控件中选中多个时间段  </summary>
        public List<DateTime> SelectionDate
        {
            get
            {
                // Builds a new list on every read by joining each row's SelectedDate in
                // top-to-bottom order. The result can hold several separate runs of days.
                List<DateTime> dateList = new List<DateTime>();
                foreach (MonthWeekPart monthWeekPart in _WeekParts)
                {
                    dateList.AddRange(monthWeekPart.SelectedDate);
                }
                return dateList;
            }
        }

        /// <summary>
        /// Releases the connector, the week parts and the header event handler.
        /// </summary>
        public void Dispose()
        {
            // The connector is disposed, the rows are dropped, and the grid is emptied. The header
            // handler added in OnApplyTemplate is removed, so the header no longer refers to this
            // view.
            if (_Connector != null)
                _Connector.Dispose();

            if (_WeekParts != null)
                _WeekParts.Clear();

            if (_WeekGrid != null)
            {
                _WeekGrid.Children.Clear();
                _WeekGrid = null;
            }

            if (_DaysHeader != null)
            {
                _DaysHeader.PreviewMouseLeftButtonDown -= _DaysHeader_PreviewMouseLeftButtonDown;
                _DaysHeader = null;
            }
        }
     
    }
}
