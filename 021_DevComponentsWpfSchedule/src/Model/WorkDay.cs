using System;
using System.ComponentModel;

namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// Represents a work day with its work start and end times.
    /// </summary>
    public class WorkDay : INotifyPropertyChanged, INotifySubPropertyChanged
    {
        private CalendarModel _Calendar;

        /// <summary>
        /// Initializes a new instance of the WorkDay class.
        /// </summary>
        public WorkDay()
        {
            
        }
        /// <summary>
        /// The other work-day fields keep their defaults of 8:00 and 17:00.
        /// </summary>
        public WorkDay(DayOfWeek dayOfWeek)
        {
            _DayOfWeek = dayOfWeek;
        }
        /// <summary>
        /// Start and end are stored as given, with no check that the start comes before the end.
        /// </summary>
        public WorkDay(DayOfWeek dayOfWeek,WorkTime workStartTime,WorkTime workEndTime)
        {
            _DayOfWeek=dayOfWeek;
            _WorkStartTime=workStartTime;
            _WorkEndTime=workEndTime;
        }

        /// <summary>
        /// Monday is the default when the parameterless constructor is used.
        /// </summary>
        private DayOfWeek _DayOfWeek = DayOfWeek.Monday;
        /// <summary>
        /// Gets or sets day of week for this instance.
        /// </summary>
        public DayOfWeek DayOfWeek
        {
            get { return _DayOfWeek; }
            set
            {
                // Assigning the current day again raises no PropertyChanged.
                if (value != _DayOfWeek)
                {
                    DayOfWeek oldValue = _DayOfWeek;
                    _DayOfWeek = value;
                    OnDayOfWeekChanged(oldValue, value);
                }
            }
        }
        /// <summary>
        /// Raises PropertyChanged for DayOfWeek.
        /// </summary>
        /// <param name="oldValue"></param>
        /// <param name="newValue"></param>
        private void OnDayOfWeekChanged(DayOfWeek oldValue, DayOfWeek newValue)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("DayOfWeek"));
        }

        private WorkTime _WorkStartTime = new WorkTime(8, 00);
        /// <summary>
        /// Gets or sets the start work time of working day. By default work starts at 8:00 AM.
        /// </summary>
        public WorkTime WorkStartTime
        {
            get { return _WorkStartTime; }
            // Unlike DayOfWeek, this setter raises PropertyChanged even when the same value is
            // assigned again.
            set
            {
                WorkTime oldValue = _WorkStartTime;
                _WorkStartTime = value;
                OnWorkStartTimeChanged(oldValue, value);
            }
        }
        /// <summary>
        /// Raises PropertyChanged for WorkStartTime.
        /// </summary>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private void OnWorkStartTimeChanged(WorkTime oldValue, WorkTime newValue)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("WorkStartTime"));
        }

        private WorkTime _WorkEndTime = new WorkTime(17, 00);
        /// <summary>
        /// Gets or sets the end work time of working day. By default work ends at 5:00 PM.
        /// </summary>
        public WorkTime WorkEndTime
        {
            get { return _WorkEndTime; }
            // Like WorkStartTime, this raises PropertyChanged on every assignment, and nothing
            // checks that the end time comes after the start time.
            set
            {
                WorkTime oldValue = _WorkEndTime;
                _WorkEndTime = value;
                OnWorkEndTimeChanged(oldValue, value);
            }
        }
        /// <summary>
        /// Raises PropertyChanged for WorkEndTime.
        /// </summary>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        private void OnWorkEndTimeChanged(WorkTime oldValue, WorkTime newValue)
        {
            OnPropertyChanged(new PropertyChangedEventArgs("WorkEndTime"));
        }

        /// <summary>
        /// Gets reference to the CalendarModel that owns this object's collection.
        /// </summary>
        [Browsable(false)]
        public CalendarModel Calendar
        {
            get { return _Calendar; }
            // The owning CalendarModel sets this internally, and a change here raises no
            // notification.
            internal set
            {
                 if(_Calendar!=value)
                    _Calendar = value;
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
            // PropertyChanged fires first, then SubPropertyChanged, so listeners on the chained
            // event always see the direct change already published.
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
            // The handler is copied to a local so that a subscriber leaving between the null check
            // and the call cannot cause a null dereference.
            SubPropertyChangedEventHandler handler = SubPropertyChanged;
            if (handler != null) handler(this, e);
        }
        #endregion
    }
}
