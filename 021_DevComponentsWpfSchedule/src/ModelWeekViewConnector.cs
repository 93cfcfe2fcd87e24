/*
 * Keeps a week or day calendar view in step with a calendar model. Connect subscribes to the
 * model's change events, and LoadData fills one hour panel per displayed date, plus an optional
 * multi-day panel, with appointment views. Timed appointments go to the hour panel of their day
 * and multi-day or all-day ones to the multi-day panel, while custom item elements are placed by
 * date and by their all-day flag. When the model's appointments change, RefreshData first removes
 * stale views from every day, reuses them by appointment and then rebuilds the multi-day panel.
 * Disconnect empties the hour panels and custom items and unsubscribes, so the per-day lists are
 * valid only between the two.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using DevComponents.WpfSchedule.Model;
using System.Windows.Media;

#pragma warning disable 1591
namespace DevComponents.WpfSchedule
{
    internal class ModelWeekViewConnector : ModelViewConnector
    {
        #region Private Variables

        private CalendarModel _Model;
        private WeekCalendarView _WeekView;

        /// <summary>
        /// Set by Connect and cleared by Disconnect. Disconnect returns early while it is false,
        /// and OnDisplayOwnerChanged refreshes only while it is true, because a refresh needs the
        /// per-day lists that LoadData fills.
        /// </summary>
        private bool _IsConnected;

        /// <summary>
        /// These two lists run in parallel, with one entry per displayed date in display order: the
        /// model day and its hour panel. LoadData only appends to them, so a reload relies on
        /// Disconnect clearing them first.
        /// </summary>
        private List<Day> _Days = new List<Day>();
        private List<HourViewPanel> _HourViewPanels = new List<HourViewPanel>();

        #endregion

        #region Constructor

        public ModelWeekViewConnector(CalendarModel model, WeekCalendarView weekView)
        {
            _Model = model;
            _WeekView = weekView;
        }

        #endregion

        #region Connection

        public override void Connect()
        {
            VerifyModel();

            // Disconnecting first keeps the event handlers from being attached twice and empties
            // the per-day lists before LoadData appends to them.
            if (_IsConnected)
            {
                Disconnect();
            }

            _Model.PropertyChanged += ModelPropertyChanged;
            _Model.SubPropertyChanged += ModelSubPropertyChanged;

            LoadData();

            _IsConnected = true;
        }

        public override bool IsConnected
        {
            get { return _IsConnected; }
        }

        #endregion
        #region Data

        /// <summary>
        /// For each displayed date it resolves the hour panel, records the day and the panel, drops
        /// views the day no longer needs and adds views for the day's timed appointments. It then
        /// does the multi-day panel and the custom items.
        /// </summary>
        private void LoadData()
        {
            int appointmentCount = 0;
            var multiDayViewPanel = _WeekView.MultiDayViewPanel;
            // Cleared first because the collector methods only append.
            _WeekView.ParentView.CurrentAppointments.Clear();
            foreach (var date in _WeekView.DisplayedDates)
            {
                HourViewPanel hourPanel = _WeekView.GetHourViewPanelForDate(date);
                // Every displayed date must map to an hour panel; a missing one aborts the load
                // with an exception and leaves the per-day lists partly filled.
                if (hourPanel == null)
                    throw new NullReferenceException(
                        "WeekCalenderView.GetHourViewPanelForDate returns null for date that should be valid.");
                var day = _Model.GetDay(date);
                _Days.Add(day);
                _HourViewPanels.Add(hourPanel);
                // Views removed from this panel become UpdateDayView's cache of reusable views;
                // views that still match stay in place.
                var outDated = RemoveOutdatedViews(hourPanel, day.Appointments);
                appointmentCount += UpdateDayView(day, hourPanel, outDated);
                GetAppointmentFromHourPanel(hourPanel, _WeekView.ParentView.CurrentAppointments);
            }

            if (multiDayViewPanel != null)
            {
                appointmentCount += UpdateMultiDayView(multiDayViewPanel);
                GetAppointmentFromMultiDayViewPanel(multiDayViewPanel, _WeekView.ParentView.CurrentAppointments);
            }

            UpdateCustomItems();

            // Summed from child counts, so every child present at that moment is counted, not only
            // appointment views.
            _WeekView.ParentView.AppointmentCount = appointmentCount;
        }


        /// <summary>
        /// Appends the appointment of each AppointmentView child that has one and ignores other
        /// children; the list is not cleared here.
        /// </summary>
        private void GetAppointmentFromHourPanel(HourViewPanel hourPanel, List<Appointment> currentAppointmentView)
        {
            foreach (UIElement element in hourPanel.Children)
            {
                AppointmentView view = element as AppointmentView;
                if (view != null && view.Appointment != null)
                {
                    currentAppointmentView.Add(view.Appointment);
                }
            }
        }
        private void GetAppointmentFromMultiDayViewPanel(Panel panel, List<Appointment> currentAppointmentView)
        {
            foreach (UIElement element in panel.Children)
            {
                AppointmentView view = element as AppointmentView;
                if (view != null && view.Appointment != null)
                {
                    currentAppointmentView.Add(view.Appointment);
                }
            }
        }
        #endregion

        #region Custom Items

        /// <summary>
        /// Reads _HourViewPanels, so it must run before that list is cleared.
        /// </summary>
        public override void RemoveCustomItemsFromView()
        {
            foreach (var panel in _HourViewPanels)
            {
                RemoveCustomItemsFromPanel(panel);
            }
            if (_WeekView.MultiDayViewPanel != null)
            {
                RemoveCustomItemsFromPanel(_WeekView.MultiDayViewPanel);
            }
        }

        /// <summary>
        /// Any child that is not an AppointmentView counts as a custom item. Items are gathered
        /// first and removed afterwards, because changing Children while enumerating it throws.
        /// </summary>
        private void RemoveCustomItemsFromPanel(Panel panel)
        {
            List<UIElement> itemToRemove = new List<UIElement>();
            foreach (UIElement element in panel.Children)
            {
                if (!(element is AppointmentView))
                    itemToRemove.Add(element);
            }
            foreach (var element in itemToRemove)
            {
                panel.Children.Remove(element);
                CalendarView.SetParentView(element, eCalendarView.None);
            }
        }

        public override void UpdateCustomItems()
        {
            UpdateCustomItems(GetCustomItemsControl(), _WeekView.MultiDayViewPanel);
        }
        /// <summary>
        /// Clears and re-places all custom items. An element inside the displayed range goes to the
        /// multi-day panel when flagged all-day; otherwise it goes to the hour panel whose date
        /// equals its start date. An element whose date has no panel is not placed.
        /// </summary>
        private void UpdateCustomItems(ItemsControl itemsControl, Panel multiDayViewPanel)
        {
            // Built while clearing; Add throws if two recorded panels show the same date.
            Dictionary<DateTime, HourViewPanel> dic = new Dictionary<DateTime, HourViewPanel>(_HourViewPanels.Count);
            foreach (var panel in _HourViewPanels)
            {
                RemoveCustomItemsFromPanel(panel);
                dic.Add(panel.DisplayedDate.Date, panel);
            }
            if (multiDayViewPanel != null)
                RemoveCustomItemsFromPanel(multiDayViewPanel);

            // With no displayed dates the old items are already removed and nothing can be placed.
            if (_WeekView.DisplayedDates.Count == 0)
                return;

            DateTime minDate = _WeekView.DisplayedDates[0].Date;
            // The range is half-open: with seven displayed dates starting on day D it runs from D
            // 00:00 up to D+7 00:00, taken from the first and last entries.
            DateTime maxDate = _WeekView.DisplayedDates[_WeekView.DisplayedDates.Count - 1].Date.AddDays(1);

            var view = GetView();
            // When items come from ItemsSource or an ItemTemplate, the generated containers are
            // placed rather than the items themselves.
            if (itemsControl.Items != null &&(itemsControl.ItemsSource != null || itemsControl.ItemTemplate != null))
            {
                // Containers already exist, so each is fetched by index and a null one is skipped.
                if (itemsControl.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                {
                    for (int i = 0; i < itemsControl.Items.Count; i++)
                    {
                        var element = itemsControl.ItemContainerGenerator.ContainerFromIndex(i) as UIElement;
                        if (element != null && IsElementInView(element, minDate, maxDate))
                        {
                            if (CalendarView.GetIsAllDayEvent(element))
                            {
                                multiDayViewPanel.Children.Add(element);
                                CalendarView.SetParentView(element,view);
                            }
                            else
                            {
                                HourViewPanel panel = null;
                                if (dic.TryGetValue(CalendarView.GetStartTime(element).Value.Date, out panel))
                                {
                                    panel.Children.Add(element);
                                    CalendarView.SetParentView(element, view);
                                }
                            }
                        }
                    }
                    return;
                }
                // No containers yet, so they are generated manually. RemoveAll drops any partial
                // state, and GeneratorPosition(-1, 0) going forward starts before the first item,
                // so GenerateNext walks every item until it returns null.
                System.Windows.Controls.Primitives.IItemContainerGenerator generator = itemsControl.ItemContainerGenerator;
                if (generator != null)
                {
                    generator.RemoveAll();
                    using (generator.StartAt(new System.Windows.Controls.Primitives.GeneratorPosition(-1, 0), System.Windows.Controls.Primitives.GeneratorDirection.Forward))
                    {
                        UIElement element;
                        while ((element = generator.GenerateNext() as UIElement)!=null)
                        {
                            if (IsElementInView(element, minDate, maxDate))
                            {
                                // Only in-range containers are prepared with their item's data and
                                // template; the others are generated but never prepared or placed.
                                generator.PrepareItemContainer(element);
                                if (CalendarView.GetIsAllDayEvent(element))
                                {
                                    multiDayViewPanel.Children.Add(element);
                                    CalendarView.SetParentView(element, view);
                                }
                                else
                                {
                                    HourViewPanel panel = null;
                                    if (dic.TryGetValue(CalendarView.GetStartTime(element).Value.Date, out panel))
                                    {
                                        panel.Children.Add(element);
                                        CalendarView.SetParentView(element, view);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without ItemsSource or ItemTemplate each item is taken as an element itself, and
                // non-element items are skipped.
                foreach (object i in itemsControl.Items)
                {
                    var element = i as UIElement;
                    if (element != null && IsElementInView(element, minDate, maxDate))
                    {
                        if (CalendarView.GetIsAllDayEvent(element))
                        {
                            multiDayViewPanel.Children.Add(element);
                            CalendarView.SetParentView(element, view);
                        }
                        else
                        {
                            HourViewPanel panel = null;
                            if (dic.TryGetValue(CalendarView.GetStartTime(element).Value.Date, out panel))
                            {
                                panel.Children.Add(element);
                                CalendarView.SetParentView(element, view);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The parent calendar view supplies the custom items when it is set; otherwise the week
        /// view's own items are used.
        /// </summary>
        protected override ItemsControl GetCustomItemsControl()
        {
            if (_WeekView.ParentView != null)
                return _WeekView.ParentView;
            return _WeekView;
        }
        /// <summary>
        /// Re-places one custom element. It reads the first and last displayed dates, so it expects
        /// at least one. An element now outside the range is detached from its panel and its parent
        /// view is reset.
        /// </summary>
        public override void UpdateCustomItem(UIElement element)
        {
            DateTime minDate = _WeekView.DisplayedDates[0].Date;
            DateTime maxDate = _WeekView.DisplayedDates[_WeekView.DisplayedDates.Count - 1].Date.AddDays(1);

            var parent = System.Windows.Media.VisualTreeHelper.GetParent(element);
            var view = GetView();
            if (!IsElementInView(element, minDate, maxDate))
            {
                Panel p1 = parent as Panel;
                if (p1 != null)
                {
                    p1.Children.Remove(element);
                }
                CalendarView.SetParentView(element, eCalendarView.None);
                return;
            }

            // A Panel parent is left so the element can be re-added; a non-Panel parent keeps the
            // element where it is, and an element with no parent is simply placed.
            Panel p2 = parent as Panel;
            if (p2 != null)
            {
                p2.Children.Remove(element);
            }
            else if (parent != null)
                return;

            if (CalendarView.GetIsAllDayEvent(element))
            {
                _WeekView.MultiDayViewPanel.Children.Add(element);
                CalendarView.SetParentView(element, view);
            }
            else
            {
                var date = CalendarView.GetStartTime(element).Value.Date;
                // If no hour panel shows the start date, the element stays detached and keeps its
                // previous parent view value.
                foreach (var panel in _HourViewPanels)
                {
                    if (panel.DisplayedDate.Date == date)
                    {
                        panel.Children.Add(element);
                        CalendarView.SetParentView(element, view);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// More than one displayed date means Week; one date, or none, means Day.
        /// </summary>
        public override eCalendarView GetView()
        {
            if (_WeekView.DisplayedDates.Count > 1)
                return eCalendarView.Week;

            return eCalendarView.Day;
        }
        #endregion

        #region Month Panel

        /// <summary>
        /// Returns the child count of the multi-day panel after the update. With no multi-day
        /// appointments only the appointment views are removed, so custom items stay in place.
        /// </summary>
        private int UpdateMultiDayView(Panel multiDayViewPanel)
        {
            // Collected from every recorded day, so one appointment can enter once per day whose
            // Appointments contains it.
            List<Appointment> allMultiDayAppointments = new List<Appointment>();

            foreach (var day in _Days)
            {
                foreach (var appointment in day.Appointments)
                {
                    if (appointment.IsMultiDayOrAllDayEvent && IsAppointmentVisible(appointment))
                        allMultiDayAppointments.Add(appointment);
                }
            }

            // The removal test drops any view whose appointment is multi-day or all-day, so here
            // it removes views for the appointments about to be shown. ClearViews then strips
            // them, and the views below come from the base lookup rather than from this cache.
            var cachedViews = RemoveOutdatedViews(multiDayViewPanel, allMultiDayAppointments);

            ClearViews(cachedViews);
            if (allMultiDayAppointments.Count == 0)
                return multiDayViewPanel.Children.Count;
            // Collapse flags are recomputed only in Week view; otherwise each view takes whatever
            // flag its appointment already carries.
            if(_WeekView.ParentView.SelectedView==eCalendarView.Week)
                 CheckForceCollapsed(allMultiDayAppointments);
            
            foreach (var appointment in allMultiDayAppointments)
            {
                if (IsAppointmentVisible(appointment))
                {
                    AppointmentView view = GetAppointmentView(appointment, multiDayViewPanel);
                    if (view != null)
                    {
                        view.ContextMenu = _WeekView.CalendarContextMenu;
                    }
                    // The flag is consumed: it is reset after being copied, so a later entry for
                    // the same appointment object sees false.
                    if (appointment.IsTempForceCollapsedTimeField)
                    {
                        appointment.IsTempForceCollapsedTimeField = false;
                        view.IsForceCollapsedTimeField = true;
                    }
                    else
                    {
                        view.IsForceCollapsedTimeField = false;
                    }

                    // Only parentless views are added, since adding a view that already has a
                    // parent would throw.
                    if (view.Parent == null)
                        multiDayViewPanel.Children.Add(view);
                }
            }
            return multiDayViewPanel.Children.Count;
        }
        /// <summary>
        /// An entry's flag is true unless it starts and ends on the same day and a later entry
        /// shares its UniqueID. For example, a same-day appointment at indexes 0 and 2 computes
        /// false at 0 and true at 2, and an entry spanning two days computes true. When entries
        /// share one object, the last write stands.
        /// </summary>
        private void CheckForceCollapsed(List<Appointment> multiView)
        {
            bool sameDayElement = false;
            for (int i = 0; i <= multiView.Count - 1; i++)
            {
                sameDayElement = false;
                if (DateTimeHelper.IsSameDay(multiView[i].StartTime, multiView[i].EndTime))
                {
                    for (int j = i + 1; j < multiView.Count; j++)
                    {
                        if (multiView[i].UniqueID == multiView[j].UniqueID)
                        {
                            sameDayElement = true;
                            break;
                        }
                    }
                }
                multiView[i].IsTempForceCollapsedTimeField = !sameDayElement;
            }
        }
        #endregion


        #region Model Events

        /// <summary>
        /// A WorkDay change restyles every hour panel. An owner display-name change updates the
        /// view's owner name, falling back to the owner's Key when the name is null or empty.
        /// </summary>
        void ModelSubPropertyChanged(object sender, SubPropertyChangedEventArgs e)
        {
            if (e.Source is WorkDay)
            {
                foreach (HourViewPanel hourPanel in _HourViewPanels)
                {
                    UpdateWorkDayDetails(hourPanel, hourPanel.DisplayedDate.DayOfWeek);
                }
            }
            else if (e.Source is Owner && e.PropertyChangedArgs.PropertyName == Owner.DisplayNamePropertyName)
            {
                Owner owner = (Owner)e.Source;
                _WeekView.OwnerName = string.IsNullOrEmpty(owner.DisplayName) ? owner.Key : owner.DisplayName;
            }
        }

        /// <summary>
        /// Appointment changes refresh the views unless the model's IsContinueJob is true; work-day
        /// changes restyle the hour panels.
        /// </summary>
        void ModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == CalendarModel.AppointmentsPropertyName)
            {
                if (_Model.IsContinueJob == false)
                    RefreshData();
                return;
            }
            if (e.PropertyName == CalendarModel.WorkDaysPropertyName)
            {
                foreach (HourViewPanel hourPanel in _HourViewPanels)
                {
                    UpdateWorkDayDetails(hourPanel, hourPanel.DisplayedDate.DayOfWeek);
                }
            }
        }
        /// <summary>
        /// Works in two passes. Stale views are first removed from every day's panel into one
        /// shared cache, and then each day takes views from it by appointment, so a view dropped
        /// from one day can be reused on another, as when an appointment moves between displayed
        /// days. Custom items are not re-placed here.
        /// </summary>
        private void RefreshData()
        {
            int appointmentCount = 0;
            _WeekView.ParentView.CurrentAppointments.Clear();
            var cachedViews = new List<AppointmentView>();
            foreach (var day in _Days)
            {
                cachedViews.AddRange(RemoveOutdatedViews(_WeekView.GetHourViewPanelForDate(day.DayDate), day.Appointments));
            }

            foreach (var day in _Days)
            {
                appointmentCount += UpdateDayView(day, cachedViews, _WeekView.ParentView.CurrentAppointments);
            }
            // Views nobody reused lose their bindings and appointment.
            ClearViews(cachedViews);

            var multiDayViewPanel = _WeekView.MultiDayViewPanel;
            if (multiDayViewPanel != null)
            {
                appointmentCount += UpdateMultiDayView(multiDayViewPanel);
                GetAppointmentFromMultiDayViewPanel(multiDayViewPanel, _WeekView.ParentView.CurrentAppointments);
            }

            _WeekView.ParentView.AppointmentCount = appointmentCount;
        }

        #endregion

        #region Day

        private int UpdateDayView(Day day, List<AppointmentView> cachedViews)
        {
            HourViewPanel hourPanel = _WeekView.GetHourViewPanelForDate(day.DayDate);
            if (hourPanel == null)
                throw new NullReferenceException("WeekCalenderView.GetHourViewPanelForDate returns null for date that should be valid.");
            return UpdateDayView(day, hourPanel, cachedViews);
        }
        private int UpdateDayView(Day day, List<AppointmentView> cachedViews, List<Appointment> currentAppointment)
        {
            HourViewPanel hourPanel = _WeekView.GetHourViewPanelForDate(day.DayDate);
            if (hourPanel == null)
                throw new NullReferenceException("WeekCalenderView.GetHourViewPanelForDate returns null for date that should be valid.");
            int result = UpdateDayView(day, hourPanel, cachedViews);
            GetAppointmentFromHourPanel(hourPanel, currentAppointment);
            return result;
        }
        /// <summary>
        /// Applies work-day styling, then adds a view for each visible timed appointment, reusing a
        /// cached one when it matches; returns the panel's total child count.
        /// </summary>
        private int UpdateDayView(Day day, HourViewPanel hourPanel, List<AppointmentView> cachedViews)
        {
            UpdateWorkDayDetails(hourPanel, day.DayDate.DayOfWeek);
            foreach (var appointment in day.Appointments)
            {
                if (appointment.IsMultiDayOrAllDayEvent == false && IsAppointmentVisible(appointment))
                {
                    var view = GetAppointmentView(appointment, hourPanel, cachedViews);
                    if(view!=null)
                    {
                        view.ContextMenu = _WeekView.CalendarContextMenu;
                    }
                    if (view.Parent == null)
                        hourPanel.Children.Add(view);
                }
            }
            return hourPanel.Children.Count;
        }
        /// <summary>
        /// A cached view showing the same appointment object is removed from the cache, so it is
        /// neither handed out twice nor cleared by ClearViews. Returning right after Remove keeps
        /// the foreach from continuing over the changed list.
        /// </summary>
        protected virtual AppointmentView GetAppointmentView(Appointment appointment, Panel parentPanel, List<AppointmentView> cachedViews)
        {
            foreach (var view in cachedViews)
            {
                if(view.Appointment==appointment)
                {
                    cachedViews.Remove(view);
                    // Detaching before attaching leaves exactly one subscription whether or not
                    // the handler was already attached.
                    view.AppointmentChanged -= _WeekView.ParentView.AppointmentChangedCallBack;
                    view.AppointmentChanged += _WeekView.ParentView.AppointmentChangedCallBack;
                    view.AppointmentDoubleClicked -= _WeekView.ParentView.AppointmentDoubleClickedCallBack;
                    view.AppointmentDoubleClicked += _WeekView.ParentView.AppointmentDoubleClickedCallBack;
                    return view;
                }
            }
            // With no cached match, the base lookup for this panel is used and its handlers are
            // normalized the same way.
            var view2 = base.GetAppointmentView(appointment, parentPanel);
            if (view2 != null)
            {
                view2.AppointmentChanged -= _WeekView.ParentView.AppointmentChangedCallBack;
                view2.AppointmentChanged += _WeekView.ParentView.AppointmentChangedCallBack;
                view2.AppointmentDoubleClicked -= _WeekView.ParentView.AppointmentDoubleClickedCallBack;
                view2.AppointmentDoubleClicked += _WeekView.ParentView.AppointmentDoubleClickedCallBack;
            }
            return view2;
        }
        private void UpdateWorkDayDetails(HourViewPanel hourPanel, DayOfWeek dayOfWeek)
        {
            // A day with no WorkDays entry gets the non-work-day style and keeps its earlier work
            // times. A work day gets the work-day style and start and end times cut to hour and
            // minute.
            DevComponents.WpfSchedule.Model.WorkDay workDay = _Model.WorkDays[dayOfWeek];
            if (workDay == null)
            {
                hourPanel.SetResourceReference(System.Windows.FrameworkElement.StyleProperty, new ComponentResourceKey(typeof(HourViewPanel), "NonWorkDayWeekHourViewStyle"));
                return;
            }
            hourPanel.SetResourceReference(System.Windows.FrameworkElement.StyleProperty,new ComponentResourceKey(typeof(HourViewPanel), "WorkDayWeekHourViewStyle"));
            hourPanel.WorkTimeStart = new WorkHour(workDay.WorkStartTime.Hour, workDay.WorkStartTime.Minute);
            hourPanel.WorkTimeEnd = new WorkHour(workDay.WorkEndTime.Hour, workDay.WorkEndTime.Minute);
        }
        /// <summary>
        /// Removes each AppointmentView whose appointment is not in appointments, is multi-day or
        /// all-day, or is not visible, and detaches its handlers. The removed views are returned
        /// for reuse, and Children is only changed after the first loop.
        /// </summary>
        private List<AppointmentView> RemoveOutdatedViews(Panel viewPanel, IList<Appointment> appointments)
        {
            var toRemove = new List<AppointmentView>(viewPanel.Children.Count);

            foreach (UIElement view in viewPanel.Children)
            {
                var appointmentView = view as AppointmentView;
                if (appointmentView != null)
                {
                    if (!appointments.Contains(appointmentView.Appointment) ||
                        appointmentView.Appointment.IsMultiDayOrAllDayEvent ||
                        !IsAppointmentVisible(appointmentView.Appointment))
                    {
                        appointmentView.AppointmentChanged -= _WeekView.ParentView.AppointmentChangedCallBack;
                        appointmentView.AppointmentDoubleClicked -= _WeekView.ParentView.AppointmentDoubleClickedCallBack;
                        toRemove.Add(appointmentView);
                    }
                }
            }

            foreach (AppointmentView view in toRemove)
            {
                viewPanel.Children.Remove(view);
            }

            return toRemove;
        }

        /// <summary>
        /// Strips bindings and the appointment so discarded views stop tracking model data; null
        /// input is ignored.
        /// </summary>
        private void ClearViews(IList<AppointmentView> views)
        {
            if (views == null)
                return;

            foreach (var view in views)
            {
                BindingOperations.ClearAllBindings(view);
                view.Appointment = null;
            }
        }
        /// <summary>
        /// Clears and removes every AppointmentView; custom items stay, and an empty panel returns
        /// at once.
        /// </summary>
        private static void ClearHourViewPanel(HourViewPanel hourPanel)
        {
            if (hourPanel.Children.Count == 0)
                return;

            var toRemove = new List<AppointmentView>(hourPanel.Children.Count);

            foreach (UIElement view in hourPanel.Children)
            {
                var appointmentView = view as AppointmentView;
                if (appointmentView != null)
                {
                    BindingOperations.ClearAllBindings(appointmentView);
                    appointmentView.Appointment = null;
                    toRemove.Add(appointmentView);
                }
            }

            foreach (AppointmentView view in toRemove)
            {
                hourPanel.Children.Remove(view);
            }
        }
        #endregion

        #region Disconnect

        /// <summary>
        /// Both the model and the week view are required; a missing one throws.
        /// </summary>
        private void VerifyModel()
        {
            if (_Model == null)
            {
                throw new NullReferenceException("CalendarModel must be set on connector.");
            }
            if (_WeekView == null)
            {
                throw new NullReferenceException("WeekCalendarView must be set on connector.");
            }
        }

        /// <summary>
        /// Does nothing when not connected. Custom items are removed while _HourViewPanels still
        /// lists the panels, and only then is that list cleared.
        /// </summary>
        public override void Disconnect()
        {
            VerifyModel();

            if (!_IsConnected)
            {
                return;
            }

            foreach (HourViewPanel hourPanel in _HourViewPanels)
            {
                DevComponents.WpfSchedule.ModelWeekViewConnector.ClearHourViewPanel(hourPanel);
            }

            _Days.Clear();

            RemoveCustomItemsFromView();
            _HourViewPanels.Clear();

            _Model.PropertyChanged -= ModelPropertyChanged;
            _Model.SubPropertyChanged -= ModelSubPropertyChanged;
            _IsConnected = false;
        }
        #endregion

        /// <summary>
        /// Only refreshes while connected, since RefreshData walks the days recorded by LoadData.
        /// </summary>
        protected override void OnDisplayOwnerChanged(string oldOwner, string newOwner)
        {
            if (_IsConnected)
            {
                RefreshData();
            }
        }

        /// <summary>
        /// New views are marked as non-month views, take the parent's selected view and get the
        /// parent's change and double-click handlers.
        /// </summary>
        protected override AppointmentView CreateAppointmentView(Appointment appointment)
        {
            AppointmentView newAppointmentView = base.CreateAppointmentView(appointment);
            newAppointmentView.IsMonthView =false;
            newAppointmentView.SelectedView = _WeekView.ParentView.SelectedView;
            newAppointmentView.AppointmentChanged += _WeekView.ParentView.AppointmentChangedCallBack;
            newAppointmentView.AppointmentDoubleClicked += _WeekView.ParentView.AppointmentDoubleClickedCallBack;
            return newAppointmentView;
        }

        /// <summary>
        /// Selects every AppointmentView in the multi-day and hour panels and leaves other children
        /// untouched.
        /// </summary>
        public void SelectAllAppointment()
        {
            var multiDayViewPanel = _WeekView.MultiDayViewPanel;
            if (multiDayViewPanel != null)
            {
                // Custom items in the multi-day panel are skipped.
                foreach (UIElement element in multiDayViewPanel.Children)
                {
                    AppointmentView view = element as AppointmentView;
                    if (view != null)
                        view.IsSelected = true;
                }
            }
            foreach (var hourPanel in _HourViewPanels)
            {
                foreach (var element in hourPanel.Children)
                {
                    AppointmentView appt = element as AppointmentView;
                    if(appt!=null)
                    appt.IsSelected = true;
                }
            }
        }
        public void UnSelectAllAppointment()
        {
            // Unlike SelectAllAppointment, this also clears the week view's select-all flag.
            _WeekView.IsSelectedAll = false;
            var multiDayViewPanel = _WeekView.MultiDayViewPanel;
            if (multiDayViewPanel != null)
            {
                foreach (UIElement element in multiDayViewPanel.Children)
                {
                    AppointmentView view = element as AppointmentView;
                    if (view != null)
                        view.IsSelected = false;
                }
            }
            foreach (var hourPanel in _HourViewPanels)
            {
                foreach (var element in hourPanel.Children)
                {
                    AppointmentView appt = element as AppointmentView;
                    if (appt != null)
                        appt.IsSelected = false;
                }
            }
        }
   }
}
#pragma warning restore 1591
