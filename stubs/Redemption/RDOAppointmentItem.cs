// Stand-in for Redemption (Interop.Redemption): an appointment of the Outlook stand-in's store, its
// recurrence pattern and the pattern's exceptions.
using System;
using System.Collections;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Redemption
{
    public enum rdoBusyStatus
    {
        olFree = 0,
        olTentative = 1,
        olBusy = 2,
        olOutOfOffice = 3
    }

    public enum rdoImportance
    {
        olImportanceLow = 0,
        olImportanceNormal = 1,
        olImportanceHigh = 2
    }

    public enum rdoSensitivity
    {
        olNormal = 0,
        olPersonal = 1,
        olPrivate = 2,
        olConfidential = 3
    }

    public enum rdoRecurrenceType
    {
        rdoRecursDaily = 0,
        rdoRecursWeekly = 1,
        rdoRecursMonthly = 2,
        rdoRecursMonthNth = 3,
        rdoRecursYearly = 5,
        rdoRecursYearNth = 6
    }

    public class RDOAppointmentItem : RDOMail
    {
        internal RDOAppointmentItem(Outlook.NameSpace store, Outlook.AppointmentItem item, Outlook.MAPIFolder folder)
            : base(store, item, folder)
        {
        }

        /// <summary>
        /// Start keeps the value last set on this wrapper, and its get never reads the wrapped
        /// Outlook item; the same holds for each plain property down to Sensitivity. In Redemption
        /// these properties are those of the stored appointment itself.
        /// </summary>
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Location { get; set; }
        public bool AllDayEvent { get; set; }
        public bool ReminderSet { get; set; }
        public int ReminderMinutesBeforeStart { get; set; }
        public rdoBusyStatus BusyStatus { get; set; }
        public rdoImportance Importance { get; set; }
        public rdoSensitivity Sensitivity { get; set; }

        public bool IsRecurring
        {
            get { return ((Outlook.AppointmentItem)Item).IsRecurring; }
        }

        /// <summary>The appointment's pattern; a single appointment becomes recurring, as in Outlook.</summary>
        public RDORecurrencePattern GetRecurrencePattern()
        {
            return new RDORecurrencePattern(((Outlook.AppointmentItem)Item).GetRecurrencePattern());
        }
    }

    public class RDORecurrencePattern
    {
        private readonly Outlook.RecurrencePattern _pattern;

        internal RDORecurrencePattern(Outlook.RecurrencePattern pattern)
        {
            _pattern = pattern;
        }

        public rdoRecurrenceType RecurrenceType
        {
            get { return (rdoRecurrenceType)_pattern.RecurrenceType; }
            set { _pattern.RecurrenceType = (Outlook.OlRecurrenceType)value; }
        }

        public int Interval
        {
            get { return _pattern.Interval; }
            set { _pattern.Interval = value; }
        }

        public int DayOfWeekMask
        {
            get { return (int)_pattern.DayOfWeekMask; }
            set { _pattern.DayOfWeekMask = (Outlook.OlDaysOfWeek)value; }
        }

        public int DayOfMonth
        {
            get { return _pattern.DayOfMonth; }
            set { _pattern.DayOfMonth = value; }
        }

        public int MonthOfYear
        {
            get { return _pattern.MonthOfYear; }
            set { _pattern.MonthOfYear = value; }
        }

        /// <summary>The day of the year the pattern starts on.</summary>
        public int DayOfYear
        {
            get { return _pattern.PatternStartDate.DayOfYear; }
        }

        public int Instance
        {
            get { return _pattern.Instance; }
            set { _pattern.Instance = value; }
        }

        public int Occurrences
        {
            get { return _pattern.Occurrences; }
            set { _pattern.Occurrences = value; }
        }

        public bool NoEndDate
        {
            get { return _pattern.NoEndDate; }
            set { _pattern.NoEndDate = value; }
        }

        public DateTime PatternStartDate
        {
            get { return _pattern.PatternStartDate; }
            set { _pattern.PatternStartDate = value; }
        }

        public DateTime PatternEndDate
        {
            get { return _pattern.PatternEndDate; }
            set { _pattern.PatternEndDate = value; }
        }

        /// <summary>The length of each occurrence in minutes.</summary>
        public int Duration { get; set; }

        /// <summary>The occurrences that were moved or deleted: none in this store.</summary>
        public RDOExceptions Exceptions
        {
            get { return new RDOExceptions(); }
        }
    }

    public class RDOException
    {
        public bool Deleted { get; set; }
        public DateTime OriginalDate { get; set; }
        public RDOAppointmentItem Item { get; set; }
    }

    public class RDOExceptions : IEnumerable
    {
        private readonly ArrayList _list = new ArrayList();

        public int Count
        {
            get { return _list.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }
}
