using System.Windows;
using System.Net.Mail;
using System.Windows.Controls;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace DevComponents.WpfSchedule.Model
{
    #region Event Handlers

    /// <summary>
    /// Represents the method that will handle appoianment event.
    /// </summary>
    public delegate void AppointmentEventHandler(object sender, AppointmentEventArgs e);

    #endregion

    /// <summary>
    /// Provides data for the appointment events of the model.
    /// </summary>
    public class AppointmentEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the appointment the event is about.
        /// </summary>
        public readonly Appointment Appointment;

        public AppointmentEventArgs(Appointment appointment)
        {
            Appointment = appointment;
        }
    }

    /// <summary>
    /// Represents an appointment (or a task, D-day) of the calendar model: its time span, texts, the owner
    /// it belongs to, its recurrence and its reminders.
    /// </summary>
    public class Appointment : INotifyPropertyChanged, INotifySubPropertyChanged
    {
        #region Constructors

        private static int _LastUniqueID;

        // Category colours and the time marker that the calendar widget gives its appointments.
        public const string CategoryBlue = "Blue";
        public const string CategoryOrange = "Orange";
        public const string CategoryGreen = "Green";
        public const string CategoryYellow = "Yellow";
        public const string TimerMarkerBusy = "Busy";

        /// <summary>
        /// Initializes a new instance of the Appointment class.
        /// </summary>
        public Appointment()
        {
            _UniqueID = Interlocked.Increment(ref _LastUniqueID);
            _Reminders = new ReminderCollection(this);
        }

        /// <summary>
        /// Initializes a new instance of the Appointment class with its start, end and subject.
        /// </summary>
        public Appointment(DateTime startTime, DateTime endTime, string subject)
            : this()
        {
            _StartTime = startTime;
            _EndTime = endTime;
            _Subject = subject;
        }

        #endregion

        #region Time

        private DateTime _StartTime;
        /// <summary>
        /// Gets or sets the start time of the appointment.
        /// </summary>
        public DateTime StartTime
        {
            get { return _StartTime; }
            set
            {
                if (value != _StartTime)
                {
                    DateTime oldValue = _StartTime;
                    _StartTime = value;
                    OnTimeChanged("StartTime", oldValue, value);
                }
            }
        }

        private DateTime _EndTime;
        /// <summary>
        /// Gets or sets the end time of the appointment.
        /// </summary>
        public DateTime EndTime
        {
            get { return _EndTime; }
            set
            {
                if (value != _EndTime)
                {
                    DateTime oldValue = _EndTime;
                    _EndTime = value;
                    OnTimeChanged("EndTime", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the start time as the views show it (local time).
        /// </summary>
        public DateTime LocalStartTime
        {
            get { return StartTime; }
            set { StartTime = value; }
        }

        /// <summary>
        /// Gets or sets the end time as the views show it (local time).
        /// </summary>
        public DateTime LocalEndTime
        {
            get { return EndTime; }
            set { EndTime = value; }
        }

        private void OnTimeChanged(string propertyName, DateTime oldValue, DateTime newValue)
        {
            OnPropertyChanged(new AppointmentTimePropertyChangedEventArgs(propertyName, oldValue, newValue));
            OnPropertyChanged(new PropertyChangedEventArgs("Local" + propertyName));
            OnPropertyChanged(new PropertyChangedEventArgs("IsMultiDayOrAllDayEvent"));
            if (propertyName == "StartTime")
                UpdateStartTimeNotification();
        }

        /// <summary>
        /// Gets whether the appointment lasts a day or more, or crosses midnight; such appointments are shown
        /// in the all-day area of the views.
        /// </summary>
        public bool IsMultiDayOrAllDayEvent
        {
            get { return _EndTime.Subtract(_StartTime).TotalDays >= 1 || !DateTimeHelper.IsSameDay(_StartTime, _EndTime); }
        }

        /// <summary>
        /// Moves the appointment to a new start time, keeping its duration.
        /// </summary>
        public void MoveTo(DateTime newStartTime)
        {
            TimeSpan duration = _EndTime - _StartTime;
            StartTime = newStartTime;
            EndTime = newStartTime.Add(duration);
        }

        #endregion

        #region Display

        private string _Subject;
        /// <summary>
        /// Gets or sets the subject of the appointment.
        /// </summary>
        public string Subject
        {
            get { return _Subject; }
            set { SetValue(ref _Subject, value, "Subject"); }
        }

        private string _Description;
        /// <summary>
        /// Gets or sets the description of the appointment.
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { SetValue(ref _Description, value, "Description"); }
        }

        private string _CategoryColor;
        /// <summary>
        /// Gets or sets the category colour of the appointment (a colour name or #RRGGBB).
        /// </summary>
        public string CategoryColor
        {
            get { return _CategoryColor; }
            set { SetValue(ref _CategoryColor, value, "CategoryColor"); }
        }

        private string _TimeMarkedAs;
        /// <summary>
        /// Gets or sets how the time of the appointment is marked (free, busy, ...); the views show it as
        /// the time marker colour.
        /// </summary>
        public string TimeMarkedAs
        {
            get { return _TimeMarkedAs; }
            set { SetValue(ref _TimeMarkedAs, value, "TimeMarkedAs"); }
        }

        private object _TextColor;
        /// <summary>
        /// Gets or sets the text colour of the appointment: a brush, or a colour name or #RRGGBB.
        /// </summary>
        public object TextColor
        {
            get { return _TextColor; }
            set { SetValue(ref _TextColor, value, "TextColor"); }
        }

        private string _StyleResourceName;
        /// <summary>
        /// Gets or sets the name of the style resource the view of this appointment uses.
        /// </summary>
        public string StyleResourceName
        {
            get { return _StyleResourceName; }
            set { SetValue(ref _StyleResourceName, value, "StyleResourceName"); }
        }

        private eAppointmentType _AppointmentType = eAppointmentType.Schedule;
        /// <summary>
        /// Gets or sets the kind of the item (schedule, task, D-day).
        /// </summary>
        public eAppointmentType AppointmentType
        {
            get { return _AppointmentType; }
            set { SetValue(ref _AppointmentType, value, "AppointmentType"); }
        }

        private object _ToolTip;
        /// <summary>
        /// Gets or sets the tooltip of the appointment's view.
        /// </summary>
        public object ToolTip
        {
            get { return _ToolTip; }
            set { SetValue(ref _ToolTip, value, "ToolTip"); }
        }

        private object _Tag;
        /// <summary>
        /// Gets or sets the object the program keeps with the appointment.
        /// </summary>
        public object Tag
        {
            get { return _Tag; }
            set { SetValue(ref _Tag, value, "Tag"); }
        }

        private bool _Locked;
        /// <summary>
        /// Gets or sets whether the appointment can not be moved or resized in the views.
        /// </summary>
        public bool Locked
        {
            get { return _Locked; }
            set { SetValue(ref _Locked, value, "Locked"); }
        }

        /// <summary>
        /// Gets or sets whether the month view does not let the appointment be resized.
        /// </summary>
        public bool IsCannotResizing { get; set; }

        /// <summary>
        /// Gets or sets whether the week view hides the time field of this appointment for the current layout.
        /// </summary>
        public bool IsTempForceCollapsedTimeField { get; set; }

        private string _OwnerKey = "";
        /// <summary>
        /// Gets or sets the key of the owner the appointment belongs to.
        /// </summary>
        public string OwnerKey
        {
            get { return _OwnerKey; }
            set { SetValue(ref _OwnerKey, value, "OwnerKey"); }
        }

        private int _UniqueID;
        /// <summary>
        /// Gets or sets the number that identifies the appointment; the calendar widget gives it its
        /// item's number.
        /// </summary>
        public int UniqueID
        {
            get { return _UniqueID; }
            set { _UniqueID = value; }
        }

        private bool _IsAllDay;
        /// <summary>
        /// Gets or sets whether the appointment takes whole days.
        /// </summary>
        public bool IsAllDay
        {
            get { return _IsAllDay; }
            set { SetValue(ref _IsAllDay, value, "IsAllDay"); }
        }

        #endregion

        #region Recurrence

        private AppointmentRecurrence _Recurrence;
        /// <summary>
        /// Gets or sets the recurrence of the appointment; null when it does not recur.
        /// </summary>
        public AppointmentRecurrence Recurrence
        {
            get { return _Recurrence; }
            set
            {
                if (value == _Recurrence)
                    return;
                if (_Recurrence != null)
                {
                    _Recurrence.SubPropertyChanged -= ChildSubPropertyChanged;
                    _Recurrence.Appointment = null;
                }
                _Recurrence = value;
                if (_Recurrence != null)
                {
                    _Recurrence.Appointment = this;
                    _Recurrence.SubPropertyChanged += ChildSubPropertyChanged;
                }
                OnPropertyChanged(new PropertyChangedEventArgs("Recurrence"));
            }
        }

        private AppointmentRecurrence _YearRecurrence;
        /// <summary>
        /// Gets the yearly recurrence settings of the appointment. While their Enabled is set, they are the
        /// recurrence of the appointment.
        /// </summary>
        public YearlyRecurrenceSettings YearRecurrence
        {
            get
            {
                if (_YearRecurrence == null)
                {
                    _YearRecurrence = new AppointmentRecurrence(eRecurrencePatternType.Yearly);
                    _YearRecurrence.Yearly.PropertyChanged += YearRecurrenceChanged;
                }
                return _YearRecurrence.Yearly;
            }
        }

        private void YearRecurrenceChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Enabled")
                return;
            if (_YearRecurrence.Yearly.Enabled)
                Recurrence = _YearRecurrence;
            else if (Recurrence == _YearRecurrence)
                Recurrence = null;
        }

        private bool _IsRecurringInstance;
        /// <summary>
        /// Gets whether this appointment is an occurrence generated from the recurrence of another one.
        /// </summary>
        public bool IsRecurringInstance
        {
            get { return _IsRecurringInstance; }
        }

        private Appointment _RootAppointment;
        /// <summary>
        /// Gets the appointment whose recurrence generated this occurrence; null for an appointment that is
        /// not an occurrence.
        /// </summary>
        public Appointment RootAppointment
        {
            get { return _RootAppointment; }
        }

        /// <summary>
        /// Creates the occurrence of this appointment that starts at startTime.
        /// </summary>
        internal Appointment CreateRecurringInstance(DateTime startTime)
        {
            Appointment instance = new Appointment(startTime, startTime.Add(_EndTime - _StartTime), _Subject);
            instance._Description = _Description;
            instance._CategoryColor = _CategoryColor;
            instance._TimeMarkedAs = _TimeMarkedAs;
            instance._TextColor = _TextColor;
            instance._StyleResourceName = _StyleResourceName;
            instance._AppointmentType = _AppointmentType;
            instance._ToolTip = _ToolTip;
            instance._Tag = _Tag;
            instance._Locked = _Locked;
            instance._OwnerKey = _OwnerKey;
            instance._IsRecurringInstance = true;
            instance._RootAppointment = this;
            instance._Calendar = _Calendar;
            return instance;
        }

        #endregion

        #region Reminders and start time

        private readonly ReminderCollection _Reminders;
        /// <summary>
        /// Gets the reminders of the appointment.
        /// </summary>
        public ReminderCollection Reminders
        {
            get { return _Reminders; }
        }

        private eStartTimeAction _StartTimeAction = eStartTimeAction.None;
        /// <summary>
        /// Gets or sets what happens when the start time of the appointment is reached.
        /// </summary>
        public eStartTimeAction StartTimeAction
        {
            get { return _StartTimeAction; }
            set
            {
                if (value != _StartTimeAction)
                {
                    _StartTimeAction = value;
                    UpdateStartTimeNotification();
                    OnPropertyChanged(new PropertyChangedEventArgs("StartTimeAction"));
                }
            }
        }

        private NotificationRequest _StartTimeRequest;

        /// <summary>
        /// Registers the start time with the notification server while the appointment is in a model and
        /// asks for the start time event; unregisters it otherwise.
        /// </summary>
        internal void UpdateStartTimeNotification()
        {
            if (_StartTimeRequest != null)
            {
                NotificationServer.Unregister(_StartTimeRequest);
                _StartTimeRequest = null;
            }
            if (_Calendar != null && !_IsRecurringInstance && (_StartTimeAction & eStartTimeAction.StartTimeReachedEvent) != 0)
            {
                _StartTimeRequest = new NotificationRequest(_StartTime, StartTimeReached);
                NotificationServer.Register(_StartTimeRequest);
            }
        }

        private void StartTimeReached(NotificationRequest sender, NotificationServerEventArgs e)
        {
            if (sender != _StartTimeRequest)
                return;
            _StartTimeRequest = null;
            CalendarModel calendar = _Calendar;
            if (calendar != null)
                calendar.InvokeAppointmentStartTimeReached(this);
        }

        #endregion

        #region Model

        private CalendarModel _Calendar;
        /// <summary>
        /// Gets the calendar model the appointment is in.
        /// </summary>
        [Browsable(false)]
        public CalendarModel Calendar
        {
            get { return _Calendar; }
            internal set
            {
                if (_Calendar != value)
                {
                    _Calendar = value;
                    UpdateStartTimeNotification();
                    foreach (Reminder reminder in _Reminders)
                        reminder.UpdateNotification();
                }
            }
        }

        #endregion

        #region INotifyPropertyChange

        private void SetValue<T>(ref T field, T value, string propertyName)
        {
            if (object.Equals(field, value))
                return;
            field = value;
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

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
            // The occurrences copy the appointment, so they are made again after any change.
            if (_Recurrence != null)
                _Recurrence.ClearInstances();
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, e);
            OnSubPropertyChanged(new SubPropertyChangedEventArgs(this, e));
        }

        private void ChildSubPropertyChanged(object sender, SubPropertyChangedEventArgs e)
        {
            OnSubPropertyChanged(e);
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
    }

    /// <summary>
    /// The appointments of a calendar model.
    /// </summary>
    public class AppointmentCollection : ObservableCollection<Appointment>
    {
    }

    /// <summary>
    /// The reminders of one appointment; a reminder added here belongs to that appointment.
    /// </summary>
    public class ReminderCollection : ObservableCollection<Reminder>
    {
        private readonly Appointment _Appointment;

        internal ReminderCollection(Appointment appointment)
        {
            _Appointment = appointment;
        }

        protected override void InsertItem(int index, Reminder item)
        {
            base.InsertItem(index, item);
            item.Appointment = _Appointment;
        }

        protected override void SetItem(int index, Reminder item)
        {
            this[index].Appointment = null;
            base.SetItem(index, item);
            item.Appointment = _Appointment;
        }

        protected override void RemoveItem(int index)
        {
            Reminder item = this[index];
            base.RemoveItem(index);
            item.Appointment = null;
        }

        protected override void ClearItems()
        {
            Reminder[] items = new Reminder[Count];
            CopyTo(items, 0);
            base.ClearItems();
            foreach (Reminder item in items)
                item.Appointment = null;
        }
    }
}
