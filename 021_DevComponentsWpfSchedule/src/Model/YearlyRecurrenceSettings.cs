using System;
using System.ComponentModel;

namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// Represenst YearlyRecurrenceSettings.
    /// </summary>
    public class YearlyRecurrenceSettings:INotifyPropertyChanged, INotifySubPropertyChanged
    {
        #region Implementation
        /// <summary>
        /// This is the containing recurrence, held only as a back-reference and never null-checked.
        /// </summary>
        private AppointmentRecurrence _Recurrence = null;

        /// <summary>
        /// Initializes a new instance of the YearlyRecurrenceSettings class.
        /// </summary>
        /// <param name="recurrence">Reference to the recurrence object that contains this instance.</param>
        public YearlyRecurrenceSettings(AppointmentRecurrence recurrence)
        {
            _Recurrence = recurrence;
        }

        /// <summary>
        /// The documented range is 1 to 31, but this setter does not enforce it, unlike
        /// RepeatOnMonth.
        /// </summary>
        private int _RepeatOnDayOfMonth = 1;
        /// <summary>
        /// Gets or sets the day of the month on which a recurring instance occurs. Valid values are between 1-31. Default
        /// value is 1.
        /// </summary>
        [DefaultValue(1)]
        public int RepeatOnDayOfMonth
        {
            get { return _RepeatOnDayOfMonth; }
            set
            {
                // Assigning the current value again raises no events.
                if (value != _RepeatOnDayOfMonth)
                {
                    int oldValue = _RepeatOnDayOfMonth;
                    _RepeatOnDayOfMonth = value;
                    OnRepeatOnDayOfMonthChanged(oldValue, value);
                }
            }
        }
        /// <summary>
        /// Called after repeat on day of month is changed
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void OnRepeatOnDayOfMonthChanged(int oldValue, int newValue)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RepeatOnDayOfMonth"));
        }

        /// <summary>
        /// Zero is eRelativeDayInMonth.None, which matches the DefaultValue attribute.
        /// </summary>
        private eRelativeDayInMonth _RepeatOnRelativeDayInMonth = 0;
        /// <summary>
        /// Gets or sets the relative day in month at which recurring instance occurs. Together with RelativeDayOfWeek this property
        /// defines relative day of month for recurring instances. Default value is eRelativeDayInMonth.None which disables settings
        /// the relative day in month, and RepeatOnDayOfWeek should be used instead.
        /// </summary>
        [DefaultValue(eRelativeDayInMonth.None)]
        public eRelativeDayInMonth RepeatOnRelativeDayInMonth
        {
            get { return _RepeatOnRelativeDayInMonth; }
            set
            {
                if (value != _RepeatOnRelativeDayInMonth)
                {
                    eRelativeDayInMonth oldValue = _RepeatOnRelativeDayInMonth;
                    _RepeatOnRelativeDayInMonth = value;
                    OnRepeatOnRelativeDayInMonthChanged(oldValue, value);
                }
            }
        }
        /// <summary>
        /// Called after RepeatOnRelativeDayInMonth is changed.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void OnRepeatOnRelativeDayInMonthChanged(eRelativeDayInMonth oldValue, eRelativeDayInMonth newValue)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RepeatOnRelativeDayInMonth"));
        }

        /// <summary>
        /// This takes effect only together with RepeatOnRelativeDayInMonth.
        /// </summary>
        private System.DayOfWeek _RelativeDayOfWeek = System.DayOfWeek.Monday;
        /// <summary>
        /// Gets or sets the day of the week on which recurring instance occurs. Default value is Monday. Please note that this
        /// settings is used in conjunction with RepeatOnRelativeDayInMonth.
        /// </summary>
        [DefaultValue(System.DayOfWeek.Monday)]
        public System.DayOfWeek RelativeDayOfWeek
        {
            get { return _RelativeDayOfWeek; }
            set
            {
                if (value != _RelativeDayOfWeek)
                {
                    System.DayOfWeek oldValue = _RelativeDayOfWeek;
                    _RelativeDayOfWeek = value;
                    OnRelativeDayOfWeekChanged(oldValue, value);
                }
            }
        }
        /// <summary>
        /// Called after RelativeDayOfWeek is changed.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void OnRelativeDayOfWeekChanged(System.DayOfWeek oldValue, System.DayOfWeek newValue)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RelativeDayOfWeek"));
        }

        private int _RepeatOnMonth = 1;
        /// <summary>
        /// Gets or sets the month for the recurring instance. Valid values are between 1-12. DEfault value is 1.
        /// </summary>
        [DefaultValue(1)]
        public int RepeatOnMonth
        {
            get { return _RepeatOnMonth; }
            set
            {
                // An out-of-range month throws before anything is stored, so the previous value
                // and the listeners stay unchanged. For example, 13 throws and 12 is accepted.
                if (value < 1 || value > 12)
                {
                    throw new ArgumentException("Valid RepeatOnMonth values are between 1-12");
                }

                if (value != _RepeatOnMonth)
                {
                    int oldValue = _RepeatOnMonth;
                    _RepeatOnMonth = value;
                    OnRepeatOnMonthChanged(oldValue, value);
                }
            }
        }
        /// <summary>
        /// Called after RepeatOnMonth is changed.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void OnRepeatOnMonthChanged(int oldValue, int newValue)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RepeatOnMonth"));
        }

        private bool _Enabled;
        /// <summary>
        /// Gets or sets whether the appointment whose YearRecurrence these settings are recurs by them.
        /// </summary>
        [DefaultValue(false)]
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                if (value != _Enabled)
                {
                    _Enabled = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Enabled"));
                }
            }
        }

        private int _RepeatRecurringAfter = 1;
        /// <summary>
        /// Gets or sets the number of years between recurring instances. It must be at least 1. Default value is 1.
        /// </summary>
        [DefaultValue(1)]
        public int RepeatRecurringAfter
        {
            get { return _RepeatRecurringAfter; }
            set
            {
                if (value < 1)
                {
                    throw new ArgumentException("RepeatRecurringAfter must be at least 1");
                }

                if (value != _RepeatRecurringAfter)
                {
                    _RepeatRecurringAfter = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("RepeatRecurringAfter"));
                }
            }
        }

        #region INotifyPropertyChange

        /// <summary>
        /// Occurs when any of the object properties change.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged event.
        /// </summary>
        /// <param name="e">Event parameters</param>
        protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Direct listeners are notified before the chained SubPropertyChanged listeners.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, e);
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
            // The handler is copied to a local so that an unsubscribe racing with the call cannot
            // null it.
            SubPropertyChangedEventHandler handler = SubPropertyChanged;
            if (handler != null) handler(this, e);
        }
        #endregion

        #endregion
    }
}
