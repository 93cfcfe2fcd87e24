using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DevComponents.WpfSchedule.Model
{
    /// <summary>
    /// The recurrence of an appointment: its pattern (daily, weekly, monthly, yearly with their
    /// settings) and its range (from the recurrence start, with no end, until an end date or for a number
    /// of occurrences). The model generates the occurrences of the shown days from it.
    /// </summary>
    public class AppointmentRecurrence : INotifyPropertyChanged, INotifySubPropertyChanged
    {
        private readonly Dictionary<DateTime, Appointment> _Instances = new Dictionary<DateTime, Appointment>();

        /// <summary>
        /// Initializes a new instance of the AppointmentRecurrence class.
        /// </summary>
        public AppointmentRecurrence()
        {
            _Daily = new DailyRecurrenceSettings(this);
            _Weekly = new WeeklyRecurrenceSettings(this);
            _Monthly = new MonthlyRecurrenceSettings(this);
            _Yearly = new YearlyRecurrenceSettings(this);
            _Daily.SubPropertyChanged += SettingsSubPropertyChanged;
            _Weekly.SubPropertyChanged += SettingsSubPropertyChanged;
            _Monthly.SubPropertyChanged += SettingsSubPropertyChanged;
            _Yearly.SubPropertyChanged += SettingsSubPropertyChanged;
        }

        /// <summary>
        /// Initializes a new instance of the AppointmentRecurrence class with the given pattern.
        /// </summary>
        public AppointmentRecurrence(eRecurrencePatternType recurrenceType)
            : this()
        {
            _RecurrenceType = recurrenceType;
        }

        private Appointment _Appointment;
        /// <summary>
        /// Gets the appointment that recurs.
        /// </summary>
        public Appointment Appointment
        {
            get { return _Appointment; }
            internal set
            {
                _Appointment = value;
                ClearInstances();
            }
        }

        private eRecurrencePatternType _RecurrenceType = eRecurrencePatternType.Daily;
        /// <summary>
        /// Gets or sets the pattern of the recurrence; the settings of that pattern apply.
        /// </summary>
        public eRecurrencePatternType RecurrenceType
        {
            get { return _RecurrenceType; }
            set { SetValue(ref _RecurrenceType, value, "RecurrenceType"); }
        }

        private readonly DailyRecurrenceSettings _Daily;
        /// <summary>
        /// Gets the settings of the daily pattern.
        /// </summary>
        public DailyRecurrenceSettings Daily
        {
            get { return _Daily; }
        }

        private readonly WeeklyRecurrenceSettings _Weekly;
        /// <summary>
        /// Gets the settings of the weekly pattern.
        /// </summary>
        public WeeklyRecurrenceSettings Weekly
        {
            get { return _Weekly; }
        }

        private readonly MonthlyRecurrenceSettings _Monthly;
        /// <summary>
        /// Gets the settings of the monthly pattern.
        /// </summary>
        public MonthlyRecurrenceSettings Monthly
        {
            get { return _Monthly; }
        }

        private readonly YearlyRecurrenceSettings _Yearly;
        /// <summary>
        /// Gets the settings of the yearly pattern.
        /// </summary>
        public YearlyRecurrenceSettings Yearly
        {
            get { return _Yearly; }
        }

        private DateTime _RecurrenceStartDate = DateTime.MinValue;
        /// <summary>
        /// Gets or sets the first day occurrences may fall on; when it is not set, the start day of the
        /// appointment.
        /// </summary>
        public DateTime RecurrenceStartDate
        {
            get
            {
                if (_RecurrenceStartDate == DateTime.MinValue && _Appointment != null)
                    return _Appointment.StartTime.Date;
                return _RecurrenceStartDate;
            }
            set { SetValue(ref _RecurrenceStartDate, value.Date, "RecurrenceStartDate"); }
        }

        private eRecurrenceRangeLimitType _RangeLimitType = eRecurrenceRangeLimitType.NoEndDate;
        /// <summary>
        /// Gets or sets how the range of the recurrence ends.
        /// </summary>
        public eRecurrenceRangeLimitType RangeLimitType
        {
            get { return _RangeLimitType; }
            set { SetValue(ref _RangeLimitType, value, "RangeLimitType"); }
        }

        private DateTime _RangeEndDate = DateTime.MaxValue;
        /// <summary>
        /// Gets or sets the last day occurrences may fall on, with RangeLimitType RangeEndDate.
        /// </summary>
        public DateTime RangeEndDate
        {
            get { return _RangeEndDate; }
            set { SetValue(ref _RangeEndDate, value, "RangeEndDate"); }
        }

        private int _RangeNumberOfOccurrences = 1;
        /// <summary>
        /// Gets or sets how many occurrences there are, with RangeLimitType RangeNumberOfOccurrences. The
        /// count starts at the recurrence start.
        /// </summary>
        public int RangeNumberOfOccurrences
        {
            get { return _RangeNumberOfOccurrences; }
            set
            {
                if (value < 1)
                    throw new ArgumentException("RangeNumberOfOccurrences must be at least 1");
                SetValue(ref _RangeNumberOfOccurrences, value, "RangeNumberOfOccurrences");
            }
        }

        /// <summary>
        /// Returns the occurrence that starts on the given day, made once and then reused so that the
        /// views keep their view of it.
        /// </summary>
        internal Appointment GetInstance(DateTime day)
        {
            Appointment instance;
            lock (_Instances)
            {
                if (!_Instances.TryGetValue(day, out instance))
                {
                    instance = _Appointment.CreateRecurringInstance(day.Add(_Appointment.StartTime.TimeOfDay));
                    _Instances.Add(day, instance);
                }
            }
            return instance;
        }

        /// <summary>
        /// Drops the occurrences made so far, after the appointment or the recurrence changed.
        /// </summary>
        internal void ClearInstances()
        {
            lock (_Instances)
                _Instances.Clear();
        }

        private void SettingsSubPropertyChanged(object sender, SubPropertyChangedEventArgs e)
        {
            ClearInstances();
            OnSubPropertyChanged(e);
        }

        #region INotifyPropertyChange

        private void SetValue<T>(ref T field, T value, string propertyName)
        {
            if (object.Equals(field, value))
                return;
            field = value;
            ClearInstances();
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
    }

    /// <summary>
    /// Base of the settings of one recurrence pattern: property change notification.
    /// </summary>
    public abstract class RecurrenceSettingsBase : INotifyPropertyChanged, INotifySubPropertyChanged
    {
        private readonly AppointmentRecurrence _Recurrence;

        protected RecurrenceSettingsBase(AppointmentRecurrence recurrence)
        {
            _Recurrence = recurrence;
        }

        protected void SetValue<T>(ref T field, T value, string propertyName)
        {
            if (object.Equals(field, value))
                return;
            field = value;
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, e);
            SubPropertyChangedEventHandler subHandler = SubPropertyChanged;
            if (subHandler != null)
                subHandler(this, new SubPropertyChangedEventArgs(this, e));
        }

        private int _RepeatInterval = 1;
        /// <summary>
        /// Gets or sets the number of days (daily, with all days), weeks or months between occurrences.
        /// </summary>
        public int RepeatInterval
        {
            get { return _RepeatInterval; }
            set
            {
                if (value < 1)
                    throw new ArgumentException("RepeatInterval must be at least 1");
                SetValue(ref _RepeatInterval, value, "RepeatInterval");
            }
        }

        /// <summary>
        /// Occurs when any of the object properties change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurrs when any of the objects properties change including all chained objects.
        /// </summary>
        public event SubPropertyChangedEventHandler SubPropertyChanged;
    }

    /// <summary>
    /// Settings of the daily pattern: every N days, or every work day (Monday to Friday).
    /// </summary>
    public class DailyRecurrenceSettings : RecurrenceSettingsBase
    {
        public DailyRecurrenceSettings(AppointmentRecurrence recurrence)
            : base(recurrence)
        {
        }

        private eDailyRecurrenceRepeat _RepeatOnDaysOfWeek = eDailyRecurrenceRepeat.All;
        /// <summary>
        /// Gets or sets whether every day counts (All) or only the work days.
        /// </summary>
        public eDailyRecurrenceRepeat RepeatOnDaysOfWeek
        {
            get { return _RepeatOnDaysOfWeek; }
            set { SetValue(ref _RepeatOnDaysOfWeek, value, "RepeatOnDaysOfWeek"); }
        }
    }

    /// <summary>
    /// Settings of the weekly pattern: on the given days of every N-th week.
    /// </summary>
    public class WeeklyRecurrenceSettings : RecurrenceSettingsBase
    {
        public WeeklyRecurrenceSettings(AppointmentRecurrence recurrence)
            : base(recurrence)
        {
        }

        private eDayOfWeekRecurrence _RepeatOnDaysOfWeek = eDayOfWeekRecurrence.None;
        /// <summary>
        /// Gets or sets the days of the week occurrences fall on; None means the day of week of the
        /// appointment's start.
        /// </summary>
        public eDayOfWeekRecurrence RepeatOnDaysOfWeek
        {
            get { return _RepeatOnDaysOfWeek; }
            set { SetValue(ref _RepeatOnDaysOfWeek, value, "RepeatOnDaysOfWeek"); }
        }
    }

    /// <summary>
    /// Settings of the monthly pattern: on a day of the month, or on a relative day (the third Monday,
    /// the last Friday, ...), of every N-th month.
    /// </summary>
    public class MonthlyRecurrenceSettings : RecurrenceSettingsBase
    {
        public MonthlyRecurrenceSettings(AppointmentRecurrence recurrence)
            : base(recurrence)
        {
        }

        private int _RepeatOnDayOfMonth = 1;
        /// <summary>
        /// Gets or sets the day of the month occurrences fall on (1-31); in a shorter month, its last day.
        /// </summary>
        public int RepeatOnDayOfMonth
        {
            get { return _RepeatOnDayOfMonth; }
            set
            {
                if (value < 1 || value > 31)
                    throw new ArgumentException("Valid RepeatOnDayOfMonth values are between 1-31");
                SetValue(ref _RepeatOnDayOfMonth, value, "RepeatOnDayOfMonth");
            }
        }

        private eRelativeDayInMonth _RepeatOnRelativeDayInMonth = eRelativeDayInMonth.None;
        /// <summary>
        /// Gets or sets the relative day in month; None uses RepeatOnDayOfMonth.
        /// </summary>
        public eRelativeDayInMonth RepeatOnRelativeDayInMonth
        {
            get { return _RepeatOnRelativeDayInMonth; }
            set { SetValue(ref _RepeatOnRelativeDayInMonth, value, "RepeatOnRelativeDayInMonth"); }
        }

        private DayOfWeek _RelativeDayOfWeek = DayOfWeek.Monday;
        /// <summary>
        /// Gets or sets the day of week of the relative day in month.
        /// </summary>
        public DayOfWeek RelativeDayOfWeek
        {
            get { return _RelativeDayOfWeek; }
            set { SetValue(ref _RelativeDayOfWeek, value, "RelativeDayOfWeek"); }
        }
    }

    /// <summary>
    /// The appointments of the model in a time range: those that take place in it and the occurrences
    /// of recurring ones that fall in it.
    /// </summary>
    public class AppointmentSubsetCollection : Collection<Appointment>
    {
        private readonly CalendarModel _Calendar;
        private readonly DateTime _StartDate;
        private readonly DateTime _EndDate;

        public AppointmentSubsetCollection(CalendarModel calendar, DateTime startDate, DateTime endDate)
        {
            _Calendar = calendar;
            _StartDate = startDate;
            _EndDate = endDate;
        }

        public CalendarModel Calendar
        {
            get { return _Calendar; }
        }

        public DateTime StartDate
        {
            get { return _StartDate; }
        }

        public DateTime EndDate
        {
            get { return _EndDate; }
        }

        /// <summary>
        /// Returns whether an item from start to end takes place in [rangeStart, rangeEnd); an item
        /// without duration counts when it starts in the range.
        /// </summary>
        internal static bool IsInRange(DateTime start, DateTime end, DateTime rangeStart, DateTime rangeEnd)
        {
            if (end <= start)
                return start >= rangeStart && start < rangeEnd;
            return start < rangeEnd && end > rangeStart;
        }
    }
}
