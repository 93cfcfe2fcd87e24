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

    public class RecurrencePattern
    {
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
