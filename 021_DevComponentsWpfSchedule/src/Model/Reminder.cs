using System;
using System.ComponentModel;

namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// A reminder of an appointment: while it is active and its appointment is in a calendar model, the
    /// model raises ReminderNotification when the reminder time is reached.
    /// </summary>
    public class Reminder : INotifyPropertyChanged
    {
        private NotificationRequest _Request;

        /// <summary>
        /// Initializes a new instance of the Reminder class.
        /// </summary>
        public Reminder()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Reminder class that is due at reminderTime.
        /// </summary>
        public Reminder(DateTime reminderTime)
        {
            _ReminderTime = reminderTime;
        }

        private Appointment _Appointment;
        /// <summary>
        /// Gets the appointment the reminder belongs to.
        /// </summary>
        public Appointment Appointment
        {
            get { return _Appointment; }
            internal set
            {
                _Appointment = value;
                UpdateNotification();
            }
        }

        private DateTime _ReminderTime;
        /// <summary>
        /// Gets or sets when the reminder is due.
        /// </summary>
        public DateTime ReminderTime
        {
            get { return _ReminderTime; }
            set
            {
                if (value != _ReminderTime)
                {
                    _ReminderTime = value;
                    UpdateNotification();
                    OnPropertyChanged("ReminderTime");
                }
            }
        }

        private bool _IsActive = true;
        /// <summary>
        /// Gets or sets whether the reminder still waits for its time; a dismissed reminder is not active.
        /// </summary>
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                if (value != _IsActive)
                {
                    _IsActive = value;
                    UpdateNotification();
                    OnPropertyChanged("IsActive");
                }
            }
        }

        private eReminderAction _ReminderAction = eReminderAction.Event;
        /// <summary>
        /// Gets or sets what happens when the reminder is due.
        /// </summary>
        public eReminderAction ReminderAction
        {
            get { return _ReminderAction; }
            set
            {
                _ReminderAction = value;
                OnPropertyChanged("ReminderAction");
            }
        }

        /// <summary>
        /// Puts the reminder off until the given time and makes it active again.
        /// </summary>
        public void Snooze(DateTime newReminderTime)
        {
            _ReminderTime = newReminderTime;
            _IsActive = true;
            UpdateNotification();
            OnPropertyChanged("ReminderTime");
            OnPropertyChanged("IsActive");
        }

        /// <summary>
        /// Registers the reminder time with the notification server while the reminder is active and its
        /// appointment is in a model; unregisters it otherwise.
        /// </summary>
        internal void UpdateNotification()
        {
            if (_Request != null)
            {
                NotificationServer.Unregister(_Request);
                _Request = null;
            }
            if (_IsActive && _Appointment != null && _Appointment.Calendar != null)
            {
                _Request = new NotificationRequest(_ReminderTime, ReminderTimeReached);
                NotificationServer.Register(_Request);
            }
        }

        private void ReminderTimeReached(NotificationRequest sender, NotificationServerEventArgs e)
        {
            if (sender != _Request)
                return;
            _Request = null;
            Appointment appointment = _Appointment;
            CalendarModel calendar = appointment == null ? null : appointment.Calendar;
            if (calendar != null && (_ReminderAction & eReminderAction.Event) != 0)
                calendar.InvokeReminderNotification(this);
        }

        /// <summary>
        /// Occurs when any of the object properties change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
