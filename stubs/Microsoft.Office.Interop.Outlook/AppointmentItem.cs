// Stand-in for Microsoft.Office.Interop.Outlook (Outlook's interop assembly): Outlook itself can't run here.
// Appointments (Calendar folder) and tasks (Tasks folder), each with an optional recurrence pattern:
// GetRecurrencePattern makes the item recurring, ClearRecurrencePattern makes it single again.
using System;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlBusyStatus
    {
        olFree = 0,
        olTentative = 1,
        olBusy = 2,
        olOutOfOffice = 3
    }

    public enum OlImportance
    {
        olImportanceLow = 0,
        olImportanceNormal = 1,
        olImportanceHigh = 2
    }

    public enum OlSensitivity
    {
        olNormal = 0,
        olPersonal = 1,
        olPrivate = 2,
        olConfidential = 3
    }

    public enum OlTaskStatus
    {
        olTaskNotStarted = 0,
        olTaskInProgress = 1,
        olTaskComplete = 2,
        olTaskWaiting = 3,
        olTaskDeferred = 4
    }

    public class AppointmentItem : OutlookItem
    {
        private RecurrencePattern _pattern;

        internal AppointmentItem(NameSpace session)
            : base(session)
        {
            Importance = OlImportance.olImportanceNormal;
            BusyStatus = OlBusyStatus.olBusy;
        }

        internal override OlDefaultFolders DefaultFolder
        {
            get { return OlDefaultFolders.olFolderCalendar; }
        }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Location { get; set; }
        public string Categories { get; set; }
        public bool AllDayEvent { get; set; }
        public bool ReminderSet { get; set; }
        public int ReminderMinutesBeforeStart { get; set; }
        public OlBusyStatus BusyStatus { get; set; }
        public OlImportance Importance { get; set; }
        public OlSensitivity Sensitivity { get; set; }

        public bool IsRecurring
        {
            get { return _pattern != null; }
        }

        public RecurrencePattern GetRecurrencePattern()
        {
            if (_pattern == null)
                _pattern = new RecurrencePattern(Start);
            return _pattern;
        }

        public void ClearRecurrencePattern()
        {
            _pattern = null;
        }
    }

    public class TaskItem : OutlookItem
    {
        private RecurrencePattern _pattern;

        internal TaskItem(NameSpace session)
            : base(session)
        {
            Importance = OlImportance.olImportanceNormal;
        }

        internal override OlDefaultFolders DefaultFolder
        {
            get { return OlDefaultFolders.olFolderTasks; }
        }

        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public string Categories { get; set; }
        public bool ReminderSet { get; set; }
        public DateTime ReminderTime { get; set; }
        public OlImportance Importance { get; set; }
        public OlSensitivity Sensitivity { get; set; }
        public OlTaskStatus Status { get; set; }

        /// <summary>A task is complete when its status is; completing it sets the status.</summary>
        public bool Complete
        {
            get { return Status == OlTaskStatus.olTaskComplete; }
            set
            {
                if (value)
                    Status = OlTaskStatus.olTaskComplete;
                else if (Status == OlTaskStatus.olTaskComplete)
                    Status = OlTaskStatus.olTaskNotStarted;
            }
        }

        public bool IsRecurring
        {
            get { return _pattern != null; }
        }

        public RecurrencePattern GetRecurrencePattern()
        {
            if (_pattern == null)
                _pattern = new RecurrencePattern(StartDate);
            return _pattern;
        }

        public void ClearRecurrencePattern()
        {
            _pattern = null;
        }
    }
}
