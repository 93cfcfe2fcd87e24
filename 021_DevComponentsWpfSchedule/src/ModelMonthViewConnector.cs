/*
 * Keeps a month view in step with a calendar model. Connect subscribes to the model and LoadData
 * fills each week part with appointment views built from the model's seven days per week. Model
 * events then drive RefreshData, which takes old views off the panels, reuses them where it can
 * and disposes of the rest. Custom items from the parent items control are placed into the week
 * part whose dates hold their start time. Connect, Disconnect and Dispose work on the same
 * subscriptions, the Days list and the week part children, so Disconnect or Dispose must run
 * before the connector is dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevComponents.WpfSchedule.Model;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace DevComponents.WpfSchedule
{
    /// <summary>
    /// Month connector that connects the data from model and month view
    /// </summary>
    internal class ModelMonthViewConnector : ModelViewConnector, IDisposable
    {
        #region Internal Implementation

        private CalendarModel _Model;
        private MonthCalendarView _MonthView;
        private bool _IsConnected;

        /// <summary>
        /// Days fetched from the model are kept here so Dispose can dispose each one; LoadData
        /// clears and refills the list, and GetAppointmentViewInSelectionDate adds to it.
        /// </summary>
        private List<Day> _Days = new List<Day>();


        public ModelMonthViewConnector(CalendarModel model, MonthCalendarView monthView)
        {
            _Model = model;
            _MonthView = monthView;
        }

        #endregion

        #region Public Implementation

        /// <summary>
        /// A connector that is already connected is disconnected first, so the model handlers are
        /// never subscribed twice and old views are cleared before the reload.
        /// </summary>
        public override void Connect()
        {
            VerifyModel();
            if (_IsConnected)
            {
                Disconnect();
            }
            _Model.PropertyChanged += ModelPropertyChanged;
            _Model.SubPropertyChanged += ModelSubPropertyChanged;

            LoadData();
            _IsConnected = true;
        }

        /// <summary>
        /// Walks every week part for seven days from its FirstDayOfWeek, gathers that week's
        /// appointments, lets UpdateWeekView build the views, then places custom items. The list
        /// filled by GetViewCountFromPanel becomes the parent view's AppointmentCount and
        /// CurrentAppointments.
        /// </summary>
        private void LoadData()
        {
            _Days.Clear();
            List<Appointment> contentViewAppointments = new List<Appointment>();
            List<Appointment> currentWeekAppointments;
            DateTime date;
            int i;
            Day day;
            foreach (MonthWeekPart part in _MonthView.WeekParts)
            {
                currentWeekAppointments = new List<Appointment>();
                date = part.FirstDayOfWeek;
                for (i = 0; i < 7; i++)
                {
                    day = _Model.GetDay(date);
                    _Days.Add(day);
                    currentWeekAppointments.AddRange(day.Appointments);
                    date = date.AddDays(1);
                }
                // No view cache is passed on the first load, so each visible appointment without a
                // view on this part gets a new view.
                UpdateWeekView(part, currentWeekAppointments, true,null);
                GetViewCountFromPanel(contentViewAppointments, part);
            }
            UpdateCustomItems();

            _MonthView.ParentView.AppointmentCount = contentViewAppointments.Count;
            // The previous list object is emptied before it is replaced, so any code still holding
            // the old reference sees it empty.
            _MonthView.ParentView.CurrentAppointments.Clear();
            _MonthView.ParentView.CurrentAppointments = contentViewAppointments;
        }

        public override void RemoveCustomItemsFromView()
        {
            foreach (MonthWeekPart part in _MonthView.WeekParts)
            {
                RemoveCustomItemsFromPanel(part);
            }
        }

        /// <summary>
        /// Every child that is not an AppointmentView counts as a custom item. Children are
        /// gathered first and removed in a second loop, because removing from Children while it is
        /// being enumerated would invalidate the enumerator.
        /// </summary>
        private void RemoveCustomItemsFromPanel(Panel panel)
        {
            List<UIElement> remove = new List<UIElement>();
            foreach (UIElement element in panel.Children)
            {
                if (!(element is AppointmentView))
                {
                    remove.Add(element);
                }
            }
            foreach (UIElement v in remove)
            {
                panel.Children.Remove(v);
                // A removed element is marked as belonging to no view.
                CalendarView.SetParentView(v, eCalendarView.None);
            }
        }

        public override void UpdateCustomItems()
        {
            UpdateCustomItems(GetCustomItemsControl());
        }


        /// <summary>
        /// Places custom items from the items control into week parts in one of three ways:
        /// containers that are already generated, containers generated now through the generator,
        /// or items that are UIElements themselves. In each case an element goes into the part
        /// whose dates hold the date part of its start time, and only when it is in the view's date
        /// range.
        /// </summary>
        private void UpdateCustomItems(ItemsControl itemsControl)
        {
            // Maps each date shown to its week part. For example, six week parts give 42 keys, and
            // a part starting on day D covers keys D through D+6. Dictionary.Add throws if two
            // parts cover the same date, so week parts must not overlap.
            Dictionary<DateTime, MonthWeekPart> partDictionary = new Dictionary<DateTime, MonthWeekPart>(_MonthView.WeekParts.Count * 7);
            {
                DateTime date;
                int j;
                foreach (MonthWeekPart part in _MonthView.WeekParts)
                {
                    // Old custom items come off every part before any are placed again, so an item
                    // is never added twice.
                    RemoveCustomItemsFromPanel(part);
                    date = part.FirstDayOfWeek.Date;
                    for (j = 0; j < 7; j++)
                    {
                        partDictionary.Add(date, part);
                        date = date.AddDays(1.0D);
                    }
                }
            }
            DateTime viewStartDate = _MonthView.StartDate;
            DateTime viewEndDate = _MonthView.EndDate;
            // A source or template means the items are data, so their UI comes from containers;
            // otherwise the Items themselves are read as elements.
            if (itemsControl.ItemsSource != null || itemsControl.ItemTemplate != null)
            {
                int i;
                UIElement current;
                MonthWeekPart monthWeekPart;
                if (itemsControl.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
                {
                    for (i = 0; i < itemsControl.Items.Count; i++)
                    {
                        current = itemsControl.ItemContainerGenerator.ContainerFromIndex(i) as UIElement;
                        if (current != null && IsElementInView(current, viewStartDate, viewEndDate))
                        {
                            monthWeekPart = null;
                            // Lookup is by date with the time dropped, so an item starting at D+3
                            // 10:30 lands in the part whose key D+3 matches; an item with no
                            // matching date is skipped.
                            if (partDictionary.TryGetValue(CalendarView.GetStartTime(current).Value.Date, out monthWeekPart))
                            {
                                monthWeekPart.Children.Add(current);
                                CalendarView.SetParentView(current, eCalendarView.Month);
                            }
                        }
                    }
                    return;
                }
                IItemContainerGenerator generator = itemsControl.ItemContainerGenerator;
                if (generator != null)
                {
                    // Containers not yet generated are built fresh: existing ones are dropped,
                    // then generation starts before the first item and moves forward until
                    // GenerateNext returns null.
                    generator.RemoveAll();
                    using (IDisposable disposable = generator.StartAt(new GeneratorPosition(-1, 0), GeneratorDirection.Forward))
                    {
                        while ((current = (generator.GenerateNext() as UIElement)) != null)
                        {
                            if (IsElementInView(current, viewStartDate, viewEndDate))
                            {
                                // Each generated container is prepared for its item only when it
                                // will be shown; containers out of range are not added to any
                                // part.
                                generator.PrepareItemContainer(current);
                                monthWeekPart = null;
                                if (partDictionary.TryGetValue(CalendarView.GetStartTime(current).Value.Date, out monthWeekPart))
                                {
                                    monthWeekPart.Children.Add(current);
                                    CalendarView.SetParentView(current, eCalendarView.Month);
                                }
                            }
                        }
                    }
                }
                return;
            }
            foreach (object item in itemsControl.Items)
            {
                UIElement current = item as UIElement;
                if (current != null && IsElementInView(current, viewStartDate, viewEndDate))
                {
                    MonthWeekPart monthWeekPart = null;
                    if (partDictionary.TryGetValue(CalendarView.GetStartTime(current).Value.Date, out monthWeekPart))
                    {
                        monthWeekPart.Children.Add(current);
                        CalendarView.SetParentView(current, eCalendarView.Month);
                    }
                }
            }
        }

        /// <summary>
        /// Moves one custom element after a change. Out of range, it is taken from its Panel
        /// parent. In range, it is detached from any Panel parent and added to the week part whose
        /// seven days hold its start date. An element whose parent is not a Panel is left where it
        /// is.
        /// </summary>
        public override void UpdateCustomItem(UIElement element)
        {
            DateTime viewStartDate = _MonthView.StartDate;
            DateTime viewEndDate = _MonthView.EndDate;
            if (!IsElementInView(element, viewStartDate, viewEndDate))
            {
                Panel panel = VisualTreeHelper.GetParent(element) as Panel;
                if (panel != null)
                {
                    panel.Children.Remove(element);
                    CalendarView.SetParentView(element, eCalendarView.None);
                }
            }
            else
            {
                // Remove from current parent
                if ((VisualTreeHelper.GetParent(element) as Panel) != null)
                {
                    ((Panel)VisualTreeHelper.GetParent(element)).Children.Remove(element);
                    CalendarView.SetParentView(element, eCalendarView.None);
                }
                else if (VisualTreeHelper.GetParent(element) != null)
                {
                    return;
                }


                DateTime sDate = CalendarView.GetStartTime(element).Value;
                DateTime taskStart = sDate.Date;

                foreach (MonthWeekPart weekPart in _MonthView.WeekParts)
                {
                    // Half-open range: a part starting on day D takes start dates from D up to but
                    // not including D+7, so each date matches at most one part and the loop stops
                    // at the first hit.
                    if (weekPart.FirstDayOfWeek.Date <= taskStart && taskStart < weekPart.FirstDayOfWeek.AddDays(7))
                    {
                        weekPart.Children.Add(element);
                        CalendarView.SetParentView(element, eCalendarView.Month);
                        break;

                    }
                }

            }
        }

        /// <summary>
        /// Custom items come from the parent view when there is one, otherwise from the month view
        /// itself.
        /// </summary>
        protected override ItemsControl GetCustomItemsControl()
        {
            if (_MonthView.ParentView != null)
                return _MonthView.ParentView;
            return _MonthView;
        }

        // Updates the work week view with the new view if passed.
        private List<AppointmentView> UpdateWeekView(MonthWeekPart part,
            List<Appointment> appointments, bool removeOutdatedViews, List<AppointmentView> cachedViews)
        {
            // The removed views are returned only when removeOutdatedViews is true; otherwise the
            // result is null.
            List<AppointmentView> appointmentViews = null;
            if (removeOutdatedViews)
            {
                appointmentViews = RemoveOutdatedViews(part, appointments);
            }
            AppointmentView view;
            foreach (Appointment appointment in appointments)
            {
                if (IsAppointmentVisible(appointment))
                {
                    // A view already on this part is kept as it is; only appointments without one
                    // get a view from the cache or a new one.
                    view = GetViewFromPanel(appointment, part);
                    if (view == null)
                    {
                        view = GetAppointmentView(appointment, part, cachedViews);
                        view.ContextMenu = _MonthView.CalendarContextMenu;
                    }
                    // Reused views can still have a parent; only views with none are added, since
                    // adding a child that already has a parent would throw.
                    if (view.Parent == null)
                    {
                        part.Children.Add(view);
                    }
                }
            }
            part.InvalidateVisual();

            return appointmentViews;
        }

        /// <summary>
        /// Prefers a cached view for the same appointment and takes it out of the cache, so
        /// RefreshData does not clear its bindings later. Each returned view has both parent view
        /// handlers attached.
        /// </summary>
        private AppointmentView GetAppointmentView(Appointment appointment, MonthWeekPart part, List<AppointmentView> cachedViews)
        {
            if (cachedViews != null && cachedViews.Count > 0)
            {
                foreach (AppointmentView v in cachedViews)
                {
                    if (v.Appointment == appointment)
                    {
                        cachedViews.Remove(v);
                        // Removing each handler before adding it keeps exactly one subscription,
                        // even if the view was still subscribed.
                        v.AppointmentChanged -= _MonthView.ParentView.AppointmentChangedCallBack;
                        v.AppointmentChanged += _MonthView.ParentView.AppointmentChangedCallBack;
                        v.AppointmentDoubleClicked -= _MonthView.ParentView.AppointmentDoubleClickedCallBack;
                        v.AppointmentDoubleClicked += _MonthView.ParentView.AppointmentDoubleClickedCallBack;
                        return v;
                    }
                }
            }
            AppointmentView appointmentView = GetAppointmentView(appointment, part);
            if (appointmentView != null)
            {
                appointmentView.AppointmentChanged -= _MonthView.ParentView.AppointmentChangedCallBack;
                appointmentView.AppointmentChanged += _MonthView.ParentView.AppointmentChangedCallBack;
                appointmentView.AppointmentDoubleClicked -= _MonthView.ParentView.AppointmentDoubleClickedCallBack;
                appointmentView.AppointmentDoubleClicked += _MonthView.ParentView.AppointmentDoubleClickedCallBack;
            }
            return GetAppointmentView(appointment, part);
        }

        /// <summary>
        /// Disconnects the providers and removes the data currently displayed
        /// </summary>
        public override void Disconnect()
        {
            // The checks run before the early return, so a connector without a model or month view
            // throws even when it is not connected.
            VerifyModel();
            if (!_IsConnected)
            {
                return;
            }

            foreach (MonthWeekPart part in _MonthView.WeekParts)
            {
                // Appointment views come off each week part first, then custom items, and then the
                // model handlers are removed.
                ClearWeekPart(part);
            }
            _Days.Clear();
            RemoveCustomItemsFromView();
            _Model.PropertyChanged -= ModelPropertyChanged;
            _Model.SubPropertyChanged -= ModelSubPropertyChanged;
            _IsConnected = false;
        }

        /// <summary>
        /// Returns whether connector is connected set of data.
        /// </summary>
        public override bool IsConnected
        {
            get { return _IsConnected; }
        }

        /// <summary>
        /// A change of owner reloads the views only while connected; a disconnected connector
        /// ignores it.
        /// </summary>
        protected override void OnDisplayOwnerChanged(string oldOwner, string newOwner)
        {
            if (_IsConnected)
            {
                RefreshData();
            }
        }

        /// <summary>
        /// Both the model and the month view are required; either one missing throws
        /// NullReferenceException with a message that names it.
        /// </summary>
        private void VerifyModel()
        {
            if (_Model == null)
            {
                throw new NullReferenceException("CalendarModel must be set on connector.");
            }

            if (_MonthView == null)
            {
                throw new NullReferenceException("MonthCalendarView must be set on connector.");
            }
        }

        /// <summary>
        /// Every new view is marked for month layout, takes the parent's SelectedView and reports
        /// changes and double clicks to the parent view.
        /// </summary>
        protected override AppointmentView CreateAppointmentView(Appointment appointment)
        {
            AppointmentView view = base.CreateAppointmentView(appointment);
            view.IsMonthView = true;
            view.SelectedView = _MonthView.ParentView.SelectedView;
            view.AppointmentChanged += _MonthView.ParentView.AppointmentChangedCallBack;
            view.AppointmentDoubleClicked += _MonthView.ParentView.AppointmentDoubleClickedCallBack;
            return view;
        }

        /// <summary>
        /// Each appointment view has its bindings cleared and its Appointment set to null before
        /// removal, so it no longer holds the model data; custom items on the part are left in
        /// place.
        /// </summary>
        private static void ClearWeekPart(MonthWeekPart part)
        {
            if (part.Children.Count == 0)
            {
                return;
            }
            List<AppointmentView> removeViews = new List<AppointmentView>(part.Children.Count);
            AppointmentView appointmentView;
            foreach (UIElement view in part.Children)
            {
                appointmentView = view as AppointmentView;
                if (appointmentView != null)
                {
                    BindingOperations.ClearAllBindings(appointmentView);
                    appointmentView.Appointment = null;
                    removeViews.Add(appointmentView);
                }
            }
            foreach (AppointmentView appointmentView1 in removeViews)
            {
                part.Children.Remove(appointmentView1);
            }
        }

        private List<AppointmentView> RemoveOutdatedViews(Panel viewPanel, IList<Appointment> appointments)
        {
            return RemoveOutdatedViews(viewPanel, appointments, true);
        }

        // Returns the list of views that were removed from the panel so 
        // they can be reused later.
        private List<AppointmentView> RemoveOutdatedViews(Panel viewPanel, IList<Appointment> appointments,
            bool clearBindings)
        {
            List<AppointmentView> removeViews = new List<AppointmentView>(viewPanel.Children.Count);
            HourViewPanel hourViewPanel = viewPanel as HourViewPanel;
            AppointmentView appointmentView;
            foreach (UIElement view in viewPanel.Children)
            {
                appointmentView = view as AppointmentView;
                if (appointmentView != null)
                {
                    if (appointments.Contains(appointmentView.Appointment))
                    {
                        if (IsAppointmentVisible(appointmentView.Appointment))
                        {
                            if (hourViewPanel == null || !(appointmentView.StartTime < hourViewPanel.DisplayedDate))
                            {
                                continue;
                            }
                        }
                    }
                    if (clearBindings)
                    {
                        appointmentView.AppointmentChanged -= _MonthView.ParentView.AppointmentChangedCallBack;
                        appointmentView.AppointmentDoubleClicked -= _MonthView.ParentView.AppointmentDoubleClickedCallBack;
                        ClearViewBindings(appointmentView);
                    }
                    removeViews.Add(appointmentView);
                }
            }
            foreach (AppointmentView appointmentView1 in removeViews)
            {
                viewPanel.Children.Remove(appointmentView1);
            }
            return removeViews;
        }

        private static void ClearViewBindings(AppointmentView view)
        {
            BindingOperations.ClearAllBindings(view);
            view.Appointment = null;
        }

        private void ModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reloads only when the appointment collection changes and the model is not in a
            // continued job; other property changes are ignored.
            if (e.PropertyName == CalendarModel.AppointmentsPropertyName && _Model.IsContinueJob == false)
            {
                RefreshData();
            }
        }

        private void ModelSubPropertyChanged(object sender, SubPropertyChangedEventArgs e)
        {
            if (e.Source is Owner && e.PropertyChangedArgs.PropertyName == Owner.DisplayNamePropertyName)
            {
                Owner o = (Owner)e.Source;
                // An empty or null display name falls back to the owner's Key.
                _MonthView.OwnerName = (String.IsNullOrEmpty(o.DisplayName) ? o.Key : o.DisplayName);
            }
        }

        /// <summary>
        /// Runs in two passes. The first collects each week's appointments and takes outdated views
        /// into a cache with their bindings intact. The second rebuilds each week, and
        /// GetAppointmentView takes matching views back out of the cache. Views left in the cache
        /// are then cleared.
        /// </summary>
        void RefreshData()
        {
            List<AppointmentView> cache = new List<AppointmentView>();
            // Remove outdated views.
            List<List<Appointment>> currentWeekAppointments = new List<List<Appointment>>(_MonthView.WeekParts.Count);
            
            List<Appointment> appointments;
            DateTime date;
            int i;
            Day day;
            foreach (MonthWeekPart part in _MonthView.WeekParts)
            {
                appointments = new List<Appointment>();
                date = part.FirstDayOfWeek;
                for (i = 0; i < 7; i++)
                {
                    day = _Model.GetDay(date);
                    appointments.AddRange(day.Appointments);
                    date = date.AddDays(1);
                }
                currentWeekAppointments.Add(appointments);
                // Passing false keeps handlers and bindings, so these views can be handed back to
                // the same appointment in the second pass.
                List<AppointmentView> cached = RemoveOutdatedViews(part, appointments, false);
                if (cached != null && cached.Count > 0)
                    cache.AddRange(cached);
            }
            // Create contained appointments, reuse the old ones as much as possible
            List<Appointment> contentViewAppointments = new List<Appointment>();
            {
                int i1;
                MonthWeekPart part;
                for (i1 = 0; i1 < _MonthView.WeekParts.Count; i1++)
                {
                    part = _MonthView.WeekParts[i1];
                    // Index i1 matches the order of the first pass, so each part gets the
                    // appointment list built for it.
                    UpdateWeekView(part, currentWeekAppointments[i1], true, cache);
                    GetViewCountFromPanel(contentViewAppointments, part);
                }
                //Clear the views that where not used, when the appointment not be moving

                foreach (AppointmentView appointmentView in cache)
                {
                    // A leftover view that is still moving keeps its bindings so the move can go
                    // on; all other leftovers are unbound.
                    if (!appointmentView.IsMoving)
                    {
                        ClearViewBindings(appointmentView);
                    }
                }
                _MonthView.ParentView.AppointmentCount = contentViewAppointments.Count;
                _MonthView.ParentView.CurrentAppointments.Clear();
                _MonthView.ParentView.CurrentAppointments = contentViewAppointments;
            }

            


        }

        public override eCalendarView GetView()
        {
            return eCalendarView.Month;
        }

        /// <summary>
        /// Only AppointmentView children are selected; custom items on the week parts are skipped.
        /// </summary>
        public void SelectAllAppointment()
        {
            AppointmentView appointmentView;
            for (int i = 0; i < _MonthView.WeekParts.Count; i++)
            {
                foreach (UIElement view in _MonthView.WeekParts[i].Children)
                {
                    appointmentView = view as AppointmentView;
                    if (appointmentView != null)
                        appointmentView.IsSelected = true;
                }
            }
        }

        public void UnSelectAllAppointment()
        {
            AppointmentView appointmentView;
            for (int i = 0; i < _MonthView.WeekParts.Count; i++)
            {
                foreach (UIElement view in _MonthView.WeekParts[i].Children)
                {
                    appointmentView = view as AppointmentView;
                    if (appointmentView != null)
                        appointmentView.IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Collects appointments on the shown days that fall on any selected date, compared by
        /// calendar day, then drops repeats by unique ID, since an appointment that spans several
        /// selected days is listed once per day. An empty selection gives an empty result. Fetched
        /// days also go into the Days list, so Dispose will dispose them.
        /// </summary>
        public List<Appointment> GetAppointmentViewInSelectionDate(List<DateTime> selectiondDate)
        {
            List<Appointment> result = new List<Appointment>();
            List<Appointment> appointments = new List<Appointment>();

            DateTime date;
            int i;
            Day day;
            foreach (MonthWeekPart part in _MonthView.WeekParts)
            {
                date = part.FirstDayOfWeek;
                for (i = 0; i < 7; i++)
                {
                    if (IsDateInSelectionDate(selectiondDate, date))
                    {
                        day = _Model.GetDay(date);
                        _Days.Add(day);
                        appointments.AddRange(day.Appointments);
                    }                  
                    date = date.AddDays(1);
                }
            }

            foreach (Appointment app in appointments)
            {
                if (!IsInAppointmentByUniqueID(result, app))
                {
                    result.Add(app);
                }      
            }
            return result;

        }

        /// <summary>
        /// A linear scan that returns true on the first same-day match and false for an empty list.
        /// </summary>
        private bool IsDateInSelectionDate(List<DateTime> selectionDate, DateTime date)
        {
           foreach(DateTime day in selectionDate)
           {
               if(Model.DateTimeHelper.IsSameDay(date,day))
                   return true;
           }
           return false;
        }

        /// <summary>
        /// Disposes every day the connector fetched and unhooks both model handlers; a null model
        /// is allowed here, unlike in Connect and Disconnect.
        /// </summary>
        public void Dispose()
        {
            foreach (Day day in _Days)
            {
                day.Dispose();
            }
            _Days.Clear();
            if (_Model != null)
            {
                _Model.SubPropertyChanged -= ModelSubPropertyChanged;
                _Model.PropertyChanged -= ModelPropertyChanged;
            }
        }

        #endregion
    }
}
