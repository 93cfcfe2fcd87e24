using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using DevComponents.WpfSchedule.Model;
using System.Windows.Data;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DevComponents.WpfSchedule
{
	/// <summary>
	/// Controls aspects of Calendar View creation and allows clients of 
    /// CalendarView to provide more granular customization of Calendar World View.
	/// </summary>
    /// <remarks>
    /// The ModelViewConnector provides access to customize look of the Calendar View.
    /// </remarks>
	internal abstract class ModelViewConnector
	{
        #region Methods

        /// <summary>
        /// Connects the View with Calendar Model
        /// </summary>
        public abstract void Connect();

        /// <summary>
        /// Disconnects the View from Calendar Model
        /// </summary>
        public abstract void Disconnect();

        /// <summary>
        /// Returns value indicating whether model view connector is connected to the model
        /// </summary>
        public abstract bool IsConnected { get; }

        /// <summary>
		/// Returns the current active view
		/// </summary>
		/// <returns>Returns the current view</returns>
		public abstract eCalendarView GetView();

        #endregion

        #region Protected virtual interface

        #region Generic implementation

        /// <summary>
        /// Creates the default view object to represent the appointment.
        /// </summary>
        /// <param name="appointment">Refernece to the appointment object</param>
        /// <returns>View for the appointment</returns>
        /// <remarks>
        /// Object returned from this method is added to the view as UIElement and presented with Calendar. 
        /// </remarks>
        protected virtual AppointmentView CreateAppointmentView(Appointment appointment)
        {
            // Builds a view bound to the appointment. Two-way bindings let edits made in the view,
            // such as new times or subject, be written back to the appointment. One-way bindings
            // only reflect values taken from the appointment.
            AppointmentView av = new AppointmentView();
            av.Appointment = appointment;
            // The view shows local times. Binding LocalStartTime and LocalEndTime, and not any
            // other time properties, keeps view edits in local time.
            Binding bind = new Binding("LocalStartTime");
            bind.Source = appointment;
            bind.Mode = BindingMode.TwoWay;
            av.SetBinding(AppointmentView.StartTimeProperty, bind);

            bind = new Binding("LocalEndTime");
            bind.Source = appointment;
            bind.Mode = BindingMode.TwoWay;
            av.SetBinding(AppointmentView.EndTimeProperty, bind);

            bind = new Binding("Subject");
            bind.Source = appointment;
            bind.Mode = BindingMode.TwoWay;
            av.SetBinding(AppointmentView.SubjectProperty, bind);

            bind = new Binding("Description");
            bind.Source = appointment;
            bind.Mode = BindingMode.TwoWay;
            av.SetBinding(AppointmentView.DescriptionProperty, bind);

            bind = new Binding("CategoryColor");
            bind.Source = appointment;
            bind.Mode = BindingMode.TwoWay;
            av.SetBinding(AppointmentView.CategoryColorProperty, bind);

            bind = new Binding("TimeMarkedAs");
            bind.Source = appointment;
            bind.Mode = BindingMode.TwoWay;
            av.SetBinding(AppointmentView.TimeMarkerColorProperty, bind);

            bind = new Binding("IsMultiDayOrAllDayEvent");
            bind.Source = appointment;
            bind.Mode = BindingMode.OneWay;
            av.SetBinding(AppointmentView.IsAllDayEventProperty, bind);

            bind = new Binding("Locked");
            bind.Source = appointment;
            bind.Mode = BindingMode.OneWay;
            av.SetBinding(AppointmentView.LockedProperty, bind);

            bind = new Binding("IsRecurringInstance");
            bind.Source = appointment;
            bind.Mode = BindingMode.OneWay;
            av.SetBinding(AppointmentView.IsRecurringInstanceProperty, bind);

            bind = new Binding("StyleResourceName");
            bind.Source = appointment;
            bind.Mode = BindingMode.OneWay;
            av.SetBinding(AppointmentView.StyleResourceNameProperty, bind);

            // With no Mode set, these three bindings use the default mode defined in the metadata
            // of each target dependency property.
            bind = new Binding("TextColor");
            bind.Source = appointment;
            av.SetBinding(AppointmentView.TextColorProperty, bind);

            bind = new Binding("AppointmentType");
            bind.Source = appointment;
            av.SetBinding(AppointmentView.AppointmentTypeProperty, bind);

            bind = new Binding("ToolTip");
            bind.Source = appointment;
            av.SetBinding(AppointmentView.AppointmentToolTipProperty, bind);

            CalendarView.SetParentView(av, this.GetView());
            // This runs after the EndTime binding above has pushed its value. Calling
            // EndTime.Value throws if the appointment supplies no end time. Opacity is computed
            // once, when the view is created. An appointment that ended yesterday at 23:00 gets
            // 0.5. One that ended today at 08:00 keeps 1, because it is on the same day as
            // DateTime.Today.
            av.Opacity = !DateTimeHelper.IsSameDay(av.EndTime.Value, DateTime.Today) && av.EndTime < DateTime.Today ? 0.5 : 1;
            return av;
        }

        /// <summary>
        /// Returns whether the appointment belongs to the currently displayed owner.
        /// </summary>
        /// <param name="app">Appointment to check</param>
        /// <returns>True when no owner is displayed or the appointment's owner matches, false otherwise</returns>
        protected virtual bool IsAppointmentVisible(Appointment app)
        {
            // An empty key means no owner filter, so every appointment is visible.
            if (string.IsNullOrEmpty(_DisplayOwnerKey))
                return true;
            // This uses ordinal, case-sensitive string equality, so an appointment with a null
            // OwnerKey never matches a non-empty key.
            return app.OwnerKey == _DisplayOwnerKey;
        }

        /// <summary>
        /// Key of the owner whose items are displayed.
        /// </summary>
        private string _DisplayOwnerKey = "";

        /// <summary>
        /// Gets or sets the key of the owner whose items are displayed and raises the owner change notification.
        /// </summary>
        public virtual string DisplayOwnerKey
        {
            get { return _DisplayOwnerKey; }
            set
            {
                // Null is stored as "", so "no owner" always has the single value checked by
                // string.IsNullOrEmpty.
                if (value == null)
                    value = "";

                if(_DisplayOwnerKey != null)
                {
                    // The old value is captured before assignment so the notification can report
                    // both values.
                    string currentValue = _DisplayOwnerKey;
                    _DisplayOwnerKey = value;
                    // The notification is raised on every assignment, even when the new key equals
                    // the current one.
                    OnDisplayOwnerChanged(currentValue, value);
                }
            }
        }

        /// <summary>
        /// Called when CalendarView owner display owner has changed to different 
        /// context item.
        /// </summary>
        /// <param name="oldOwner">Old owner, null-empty string when no new owner is set through DisplayOwnerKey property.</param>
        /// <param name="newOwner">New owner, null or empty string when no owner is specified meaning it is display context is Owner.</param>
        protected abstract void OnDisplayOwnerChanged(string oldOwner, string newOwner);

        /// <summary>
        /// Returns the supplied view or creates new one.
        /// </summary>
        /// <param name="appointment">Reference to appointment to create view for</param>
        /// <param name="parentPanel">Reference to current collection of child elements from which view can be extracted rather re-created.</param>
        /// <returns>Existing or created Appointment View</returns>
        protected virtual AppointmentView GetAppointmentView(Appointment appointment, Panel parentPanel)
        {
            // An existing view is reused, so one appointment is not shown twice on the same panel
            // and its view is not rebuilt.
            AppointmentView av = GetViewFromPanel(appointment, parentPanel);
            if (av != null)
                return av;
            return CreateAppointmentView(appointment);
        }

        /// <summary>
        /// Returns view from the Children collection based on the supplied business object of view appointment
        /// </summary>
        /// <param name="appointment">Reference to appointment object to look for in the child elements collection</param>
        /// <param name="parentPanel">Reference to collection of elements</param>
        /// <returns>View for the supplied business object appointment</returns>
        protected virtual AppointmentView GetViewFromPanel(Appointment appointment, Panel parentPanel)
        {
            // Linear search over the children. Elements that are not an AppointmentView are
            // skipped, and the first view for the appointment is returned.
            foreach (UIElement oChild in parentPanel.Children)
            {
                if (oChild is AppointmentView)
                {
                    AppointmentView av = (AppointmentView)oChild;
                    if (av.Appointment == appointment)
                        return av;
                }
            }
            return null;
        }

        /// <summary>
        /// Updates the custom items.
        /// </summary>
        public virtual void UpdateCustomItems()
        {
        }

        /// <summary>
        /// Invoked when CustomItems changes.
        /// </summary>
        /// <param name="e"></param>
        public virtual void OnCustomItemsChanged(NotifyCollectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Determines whether the item is inside the given view timer period.
        /// </summary>
        /// <param name="element">UIElement to check</param>
        /// <param name="viewStartDate">View timer period start</param>
        /// <param name="viewEndDate">View timer period end</param>
        /// <returns>True when element is in the view time period, false otherwise</returns>
        protected virtual bool IsElementInView(UIElement element, DateTime viewStartDate, DateTime viewEndDate)
        {
            // An element is in view only if it passes the owner filter and has both times set with
            // start before end. Elements without times or with zero length are never in view.
            DateTime? startTime = CalendarView.GetStartTime(element);
            DateTime? endTime = CalendarView.GetEndTime(element);
            if (!string.IsNullOrEmpty(_DisplayOwnerKey) && _DisplayOwnerKey != CalendarView.GetOwnerKey(element))
                return false;
            if (startTime.HasValue && endTime.HasValue && startTime < endTime)
            {
                // These checks treat the view as [viewStartDate, viewEndDate). For a one-day view,
                // an element from 23:00 to 01:00 the next day matches by its start. One spanning
                // the whole day matches the third clause. One ending exactly at viewStartDate does
                // not match.
                if ((startTime >= viewStartDate && startTime < viewEndDate) ||
                    (endTime > viewStartDate && endTime <= viewEndDate) ||
                    (startTime < viewStartDate && endTime > viewStartDate))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the custom items from the view's panels.
        /// </summary>
        public abstract void RemoveCustomItemsFromView();

        /// <summary>
        /// Returns the items control that holds the custom items of the view.
        /// </summary>
        protected abstract ItemsControl GetCustomItemsControl();

        /// <summary>
        /// Updates a single custom item.
        /// </summary>
        /// <param name="element">Custom element</param>
        public virtual void UpdateCustomItem(UIElement element)
        {
        }

        /// <summary>
        /// Adds the appointments of the views on the panel to the list, skipping those already in it.
        /// </summary>
        /// <param name="appointmentList">Specifies the appointment list.</param>
        /// <param name="parentPanel">Specifies the UI element container.</param>
        protected virtual void GetViewCountFromPanel(List<Appointment> appointmentList, Panel parentPanel)
        {
            // A null list is ignored. Otherwise the list is only appended to and never cleared.
            if (appointmentList == null)
                return;

            foreach (UIElement oChild in parentPanel.Children)
            {
                if (oChild is AppointmentView)
                {
                    AppointmentView av = (AppointmentView)oChild;
                    // Duplicates are detected by UniqueID, not by view, so several views of the
                    // same appointment add it once. Each check scans the whole list.
                    if (!IsInAppointmentByUniqueID(appointmentList, av.Appointment))
                    {
                        appointmentList.Add(av.Appointment);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the Appointment is in the given list.
        /// </summary>
        /// <param name="list">Specifies the list of appointments</param>
        /// <param name="appItem">Specifies the Appointment</param>
        /// <returns>
        ///   <c>true</c> if this instance [is in appointment by unique ID] the specified list; otherwise, <c>false</c>.
        /// </returns>
        public bool IsInAppointmentByUniqueID(List<Appointment> list, Appointment appItem)
        {
            // Returns true on the first UniqueID match. An empty list returns false.
            foreach (Appointment item in list)
            {
                if (item.UniqueID == appItem.UniqueID)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #endregion
	}
}
