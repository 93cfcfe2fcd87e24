using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// The data of the schedule views: appointments, owners and work days. The views read the
    /// appointments of each shown day through GetDay, recurring appointments included, and refresh when
    /// the model reports a change.
    /// </summary>
    public class CalendarModel : INotifyPropertyChanged, INotifySubPropertyChanged, IDisposable
    {
        /// <summary>
        /// Name of the property change raised when the set of appointments changes.
        /// </summary>
        public const string AppointmentsPropertyName = "Appointments";
        /// <summary>
        /// Name of the property change raised when the set of work days changes.
        /// </summary>
        public const string WorkDaysPropertyName = "WorkDays";

        private readonly AppointmentCollection _Appointments = new AppointmentCollection();
        private readonly OwnerCollection _Owners = new OwnerCollection();
        private readonly WorkDayCollection _WorkDays = new WorkDayCollection();
        private readonly WorkWeekCollection _WorkWeeks = new WorkWeekCollection();
        private readonly DayDefaults _DayDefaults = new DayDefaults();

        /// <summary>
        /// Initializes a new instance of the CalendarModel class, with Monday to Friday as work days.
        /// </summary>
        public CalendarModel()
        {
            _Appointments.CollectionChanged += AppointmentsCollectionChanged;
            _Owners.CollectionChanged += OwnersCollectionChanged;
            _WorkDays.CollectionChanged += WorkDaysCollectionChanged;
            _WorkWeeks.CollectionChanged += WorkWeeksCollectionChanged;
            for (DayOfWeek day = DayOfWeek.Monday; day <= DayOfWeek.Friday; day++)
                _WorkDays.Add(new WorkDay(day));
        }

        /// <summary>
        /// Gets the current date and time the views compare appointment times with.
        /// </summary>
        public static DateTime CurrentDateTime
        {
            get { return DateTime.Now; }
        }

        /// <summary>
        /// Gets the appointments of the model.
        /// </summary>
        public AppointmentCollection Appointments
        {
            get { return _Appointments; }
        }

        /// <summary>
        /// Gets the owners (calendars) whose appointments the model holds.
        /// </summary>
        public OwnerCollection Owners
        {
            get { return _Owners; }
        }

        /// <summary>
        /// Gets the work days with their work hours; a day of week that is not in it is no work day.
        /// </summary>
        public WorkDayCollection WorkDays
        {
            get { return _WorkDays; }
        }

        /// <summary>
        /// Gets the work weeks of the model. The appointments of a work week in it are appointments of the
        /// model, those added to the work week later too, until the work week is removed.
        /// </summary>
        public WorkWeekCollection WorkWeeks
        {
            get { return _WorkWeeks; }
        }

        private DateTime _DisplayDateStart = DateTime.MinValue;
        /// <summary>
        /// Gets or sets the first day of the range of the model that is shown; MinValue when none is set.
        /// </summary>
        public DateTime DisplayDateStart
        {
            get { return _DisplayDateStart; }
            set
            {
                _DisplayDateStart = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DisplayDateStart"));
            }
        }

        private DateTime _DisplayDateEnd = DateTime.MinValue;
        /// <summary>
        /// Gets or sets the last day of the range of the model that is shown; MinValue when none is set.
        /// </summary>
        public DateTime DisplayDateEnd
        {
            get { return _DisplayDateEnd; }
            set
            {
                _DisplayDateEnd = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DisplayDateEnd"));
            }
        }

        /// <summary>
        /// Gets the defaults of the days of the model in the views.
        /// </summary>
        public DayDefaults DayDefaults
        {
            get { return _DayDefaults; }
        }

        private bool _IsContinueJob;
        /// <summary>
        /// Gets or sets whether a batch of appointment changes is going on. Meanwhile the views do not
        /// refresh; when it is set back to false they refresh once.
        /// </summary>
        public bool IsContinueJob
        {
            get { return _IsContinueJob; }
            set
            {
                if (value == _IsContinueJob)
                    return;
                _IsContinueJob = value;
                if (!value)
                    OnPropertyChanged(new PropertyChangedEventArgs(AppointmentsPropertyName));
            }
        }

        /// <summary>
        /// Starts a batch of appointment changes (IsContinueJob); EndUpdate refreshes the views once.
        /// </summary>
        public void BeginUpdate()
        {
            IsContinueJob = true;
        }

        public void EndUpdate()
        {
            IsContinueJob = false;
        }

        /// <summary>
        /// Removes every appointment from the model.
        /// </summary>
        public void ClearAppointment()
        {
            _Appointments.Clear();
        }

        /// <summary>
        /// Returns the day with the appointments that take place on date: those of the model and the
        /// occurrences of recurring ones.
        /// </summary>
        public Day GetDay(DateTime date)
        {
            DateTime start = date.Date;
            DateTime end = start.AddDays(1);
            AppointmentSubsetCollection appointments = new AppointmentSubsetCollection(this, start, end);
            IRecurrenceGenerator generator = new RecurrenceGenerator();
            foreach (Appointment appointment in _Appointments)
            {
                if (AppointmentSubsetCollection.IsInRange(appointment.StartTime, appointment.EndTime, start, end))
                    appointments.Add(appointment);

                AppointmentRecurrence recurrence = appointment.Recurrence;
                if (recurrence == null)
                    continue;
                switch (recurrence.RecurrenceType)
                {
                    case eRecurrencePatternType.Daily:
                        generator.GenerateDailyRecurrence(appointments, recurrence, start, end);
                        break;
                    case eRecurrencePatternType.Weekly:
                        generator.GenerateWeeklyRecurrence(appointments, recurrence, start, end);
                        break;
                    case eRecurrencePatternType.Monthly:
                        generator.GenerateMonthlyRecurrence(appointments, recurrence, start, end);
                        break;
                    case eRecurrencePatternType.Yearly:
                        generator.GenerateYearlyRecurrence(appointments, recurrence, start, end);
                        break;
                }
            }
            return new Day(start, appointments);
        }

        #region Notifications

        /// <summary>
        /// Occurs when an active reminder of an appointment of the model is due. It is raised on a
        /// thread-pool thread.
        /// </summary>
        public event ReminderEventHandler ReminderNotification;

        /// <summary>
        /// Occurs when the start time of an appointment whose StartTimeAction asks for it is reached. It is
        /// raised on a thread-pool thread.
        /// </summary>
        public event AppointmentEventHandler AppointmentStartTimeReached;

        internal void InvokeReminderNotification(Reminder reminder)
        {
            ReminderEventHandler handler = ReminderNotification;
            if (handler != null)
                handler(this, new ReminderEventArgs(reminder));
        }

        internal void InvokeAppointmentStartTimeReached(Appointment appointment)
        {
            AppointmentEventHandler handler = AppointmentStartTimeReached;
            if (handler != null)
                handler(this, new AppointmentEventArgs(appointment));
        }

        #endregion

        #region Collections

        private void AppointmentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (Appointment appointment in _Attached)
                    Detach(appointment);
                _Attached.Clear();
            }
            if (e.OldItems != null)
            {
                foreach (Appointment appointment in e.OldItems)
                {
                    Detach(appointment);
                    _Attached.Remove(appointment);
                }
            }
            if (e.NewItems != null)
            {
                foreach (Appointment appointment in e.NewItems)
                {
                    appointment.Calendar = this;
                    appointment.SubPropertyChanged += ChildSubPropertyChanged;
                    _Attached.Add(appointment);
                }
            }
            if (!_IsContinueJob)
                OnPropertyChanged(new PropertyChangedEventArgs(AppointmentsPropertyName));
        }

        // The appointments attached to the model, kept so that a Reset can detach them.
        private readonly Collection<Appointment> _Attached = new Collection<Appointment>();

        private void Detach(Appointment appointment)
        {
            appointment.SubPropertyChanged -= ChildSubPropertyChanged;
            appointment.Calendar = null;
        }

        private void OwnersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ChildrenChanged(e);
            OnPropertyChanged(new PropertyChangedEventArgs("Owners"));
        }

        private void WorkDaysCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ChildrenChanged(e);
            if (e.NewItems != null)
            {
                foreach (WorkDay workDay in e.NewItems)
                    workDay.Calendar = this;
            }
            OnPropertyChanged(new PropertyChangedEventArgs(WorkDaysPropertyName));
        }

        private void WorkWeeksCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (WorkWeek workWeek in e.OldItems)
                {
                    workWeek.Appointments.CollectionChanged -= WorkWeekAppointmentsChanged;
                    foreach (Appointment appointment in workWeek.Appointments)
                        _Appointments.Remove(appointment);
                }
            }
            if (e.NewItems != null)
            {
                foreach (WorkWeek workWeek in e.NewItems)
                {
                    workWeek.Appointments.CollectionChanged += WorkWeekAppointmentsChanged;
                    foreach (Appointment appointment in workWeek.Appointments)
                        _Appointments.Add(appointment);
                }
            }
        }

        private void WorkWeekAppointmentsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (Appointment appointment in e.OldItems)
                    _Appointments.Remove(appointment);
            }
            if (e.NewItems != null)
            {
                foreach (Appointment appointment in e.NewItems)
                    _Appointments.Add(appointment);
            }
        }

        private void ChildrenChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (INotifySubPropertyChanged item in e.OldItems)
                    item.SubPropertyChanged -= ChildSubPropertyChanged;
            }
            if (e.NewItems != null)
            {
                foreach (INotifySubPropertyChanged item in e.NewItems)
                    item.SubPropertyChanged += ChildSubPropertyChanged;
            }
        }

        private void ChildSubPropertyChanged(object sender, SubPropertyChangedEventArgs e)
        {
            OnSubPropertyChanged(e);
        }

        #endregion

        #region INotifyPropertyChange

        /// <summary>
        /// Occurs when any of the object properties change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged event.
        /// </summary>
        /// <param name="e">Event parameters</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, e);
            OnSubPropertyChanged(new SubPropertyChangedEventArgs(this, e));
        }

        /// <summary>
        /// Occurrs when any of the objects properties change including all chained objects.
        /// </summary>
        public event SubPropertyChangedEventHandler SubPropertyChanged;
        /// <summary>
        /// Raises SubPropertyChanged event
        /// </summary>
        /// <param name="e">Event parameters</param>
        protected virtual void OnSubPropertyChanged(SubPropertyChangedEventArgs e)
        {
            SubPropertyChangedEventHandler handler = SubPropertyChanged;
            if (handler != null) handler(this, e);
        }

        #endregion

        /// <summary>
        /// Detaches the appointments from the model, so that no reminder or start time notification of
        /// them is raised any more, and drops the event handlers.
        /// </summary>
        public void Dispose()
        {
            foreach (Appointment appointment in _Attached)
                Detach(appointment);
            _Attached.Clear();
            ReminderNotification = null;
            AppointmentStartTimeReached = null;
            PropertyChanged = null;
            SubPropertyChanged = null;
        }
    }

    /// <summary>
    /// The defaults of the days of a calendar model in the views.
    /// </summary>
    public class DayDefaults : INotifyPropertyChanged
    {
        private double _Height = double.NaN;
        /// <summary>
        /// Gets or sets the height of a day in the views; NaN when the views size it themselves.
        /// </summary>
        public double Height
        {
            get { return _Height; }
            set
            {
                _Height = value;
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs("Height"));
            }
        }

        /// <summary>
        /// Occurs when any of the object properties change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// The appointments of the model on one day.
    /// </summary>
    public class Day : IDisposable
    {
        private readonly DateTime _DayDate;
        private AppointmentSubsetCollection _Appointments;

        internal Day(DateTime dayDate, AppointmentSubsetCollection appointments)
        {
            _DayDate = dayDate;
            _Appointments = appointments;
        }

        /// <summary>
        /// Gets the date of the day (midnight).
        /// </summary>
        public DateTime DayDate
        {
            get { return _DayDate; }
        }

        /// <summary>
        /// Gets the appointments that take place on the day.
        /// </summary>
        public AppointmentSubsetCollection Appointments
        {
            get { return _Appointments; }
        }

        public void Dispose()
        {
            _Appointments.Clear();
        }
    }

    /// <summary>
    /// The owners of a calendar model; an owner is also found by its key.
    /// </summary>
    public class OwnerCollection : ObservableCollection<Owner>
    {
        /// <summary>
        /// Gets the owner with the given key; null when there is none.
        /// </summary>
        public Owner this[string key]
        {
            get
            {
                foreach (Owner owner in this)
                {
                    if (owner.Key == key)
                        return owner;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// The work days of a calendar model; a work day is also found by its day of week.
    /// </summary>
    public class WorkDayCollection : ObservableCollection<WorkDay>
    {
        /// <summary>
        /// Gets the work day of the given day of week; null when that day is no work day.
        /// </summary>
        public WorkDay this[DayOfWeek dayOfWeek]
        {
            get
            {
                foreach (WorkDay workDay in this)
                {
                    if (workDay.DayOfWeek == dayOfWeek)
                        return workDay;
                }
                return null;
            }
        }
    }

    /// <summary>
    /// An owner (calendar) of appointments: the views show its display name and colour scheme.
    /// </summary>
    public class Owner : INotifyPropertyChanged, INotifySubPropertyChanged
    {
        /// <summary>
        /// Name of the property change raised when DisplayName changes.
        /// </summary>
        public const string DisplayNamePropertyName = "DisplayName";

        public Owner()
        {
        }

        public Owner(string key)
        {
            _Key = key;
        }

        private string _Key;
        /// <summary>
        /// Gets or sets the key appointments name in their OwnerKey.
        /// </summary>
        public string Key
        {
            get { return _Key; }
            set
            {
                _Key = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Key"));
            }
        }

        private string _DisplayName;
        /// <summary>
        /// Gets or sets the name the views show for the owner; the key is shown when it is empty.
        /// </summary>
        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                _DisplayName = value;
                OnPropertyChanged(new PropertyChangedEventArgs(DisplayNamePropertyName));
            }
        }

        private eCalendarColor _ColorScheme = eCalendarColor.Automatic;
        /// <summary>
        /// Gets or sets the colour scheme of the owner's views.
        /// </summary>
        public eCalendarColor ColorScheme
        {
            get { return _ColorScheme; }
            set
            {
                _ColorScheme = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ColorScheme"));
            }
        }

        /// <summary>
        /// Occurs when any of the object properties change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, e);
            SubPropertyChangedEventHandler subHandler = SubPropertyChanged;
            if (subHandler != null)
                subHandler(this, new SubPropertyChangedEventArgs(this, e));
        }

        /// <summary>
        /// Occurrs when any of the objects properties change including all chained objects.
        /// </summary>
        public event SubPropertyChangedEventHandler SubPropertyChanged;
    }
}
