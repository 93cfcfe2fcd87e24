// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// How an appointment or task repeats. A new pattern repeats weekly from the item's start with no end;
// giving it a number of occurrences or an end date ends it.
using System;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlRecurrenceType
    {
        olRecursDaily = 0,
        olRecursWeekly = 1,
        olRecursMonthly = 2,
        olRecursMonthNth = 3,
        olRecursYearly = 5,
        olRecursYearNth = 6
    }

    [Flags]
    public enum OlDaysOfWeek
    {
        olDaysNone = 0,
        olSunday = 1,
        olMonday = 2,
        olTuesday = 4,
        olWednesday = 8,
        olThursday = 16,
        olFriday = 32,
        olSaturday = 64
    }

    /// <summary>An occurrence of a recurring appointment that was moved or deleted.</summary>
    public class Exception
    {
        public bool Deleted { get; set; }
        public DateTime OriginalDate { get; set; }
        public AppointmentItem AppointmentItem { get; set; }
    }

    public class Exceptions : System.Collections.IEnumerable
    {
        private readonly System.Collections.Generic.List<Exception> _list = new System.Collections.Generic.List<Exception>();

        public int Count
        {
            get { return _list.Count; }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return _list.ToArray().GetEnumerator();
        }
    }

    public class RecurrencePattern
    {
        private readonly Exceptions _exceptions = new Exceptions();

        private int _occurrences;
        private DateTime _patternEndDate;

        internal RecurrencePattern(DateTime start)
        {
            RecurrenceType = OlRecurrenceType.olRecursWeekly;
            Interval = 1;
            PatternStartDate = start.Date;
            NoEndDate = true;
        }

        public OlRecurrenceType RecurrenceType { get; set; }
        public int Interval { get; set; }
        public OlDaysOfWeek DayOfWeekMask { get; set; }
        public int DayOfMonth { get; set; }
        public int MonthOfYear { get; set; }
        public int Instance { get; set; }
        public DateTime PatternStartDate { get; set; }
        public bool NoEndDate { get; set; }

        /// <summary>The length of each occurrence in minutes.</summary>
        public int Duration { get; set; }

        /// <summary>The occurrence that starts on the given date and time; Outlook fails for a time on which none starts.</summary>
        public AppointmentItem GetOccurrence(DateTime StartDate)
        {
            if (Owner == null || StartDate.TimeOfDay != Owner.Start.TimeOfDay || StartDate.Date < PatternStartDate
                || (!NoEndDate && _patternEndDate != default(DateTime) && StartDate.Date > _patternEndDate.Date))
                throw new System.Runtime.InteropServices.COMException("You changed one of the recurrences of this item, and this instance no longer exists.");
            AppointmentItem occurrence = (AppointmentItem)Owner.Copy();
            occurrence.Start = StartDate;
            occurrence.End = StartDate + (Owner.End - Owner.Start);
            return occurrence;
        }

        /// <summary>The appointment the pattern belongs to.</summary>
        internal AppointmentItem Owner { get; set; }

        /// <summary>The moved or deleted occurrences; this store keeps none.</summary>
        public Exceptions Exceptions
        {
            get { return _exceptions; }
        }

        public int Occurrences
        {
            get { return _occurrences; }
            set
            {
                _occurrences = value;
                NoEndDate = false;
            }
        }

        public DateTime PatternEndDate
        {
            get { return _patternEndDate; }
            set
            {
                _patternEndDate = value;
                NoEndDate = false;
            }
        }
    }
}
