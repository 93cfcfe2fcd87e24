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

    /// <summary>The appointment's interface, as Outlook's interop names it.</summary>
    public interface _AppointmentItem
    {
        /// <summary>
        /// Only GetRecurrencePattern is declared on this interface and on _TaskItem. Outlook's
        /// interfaces carry every member of the item, so a caller typed to either interface reaches
        /// only this call here.
        /// </summary>
        RecurrencePattern GetRecurrencePattern();
    }

    /// <summary>The task's interface, as Outlook's interop names it.</summary>
    public interface _TaskItem
    {
        RecurrencePattern GetRecurrencePattern();
    }

    /// <summary>Reads an item's MAPI properties by their schema name; Outlook fails for a property the item does not hold.</summary>
    public class PropertyAccessor
    {
        private readonly System.Collections.Generic.Dictionary<string, object> _properties;

        internal PropertyAccessor(System.Collections.Generic.Dictionary<string, object> properties)
        {
            _properties = properties;
        }

        /// <summary>
        /// Each accessor reads the item's own dictionary, so only names that SetProperty stored on
        /// that item give an answer. Outlook also answers the item's built-in MAPI properties
        /// through their schema names.
        /// </summary>
        public object GetProperty(string SchemaName)
        {
            object value;
            if (!_properties.TryGetValue(SchemaName, out value))
                throw new System.Runtime.InteropServices.COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.");
            return value;
        }

        public void SetProperty(string SchemaName, object Value)
        {
            _properties[SchemaName] = Value;
        }
    }

    public class AppointmentItem : OutlookItem, _AppointmentItem
    {
        private readonly System.Collections.Generic.Dictionary<string, object> _properties = new System.Collections.Generic.Dictionary<string, object>();

        public PropertyAccessor PropertyAccessor
        {
            get { return new PropertyAccessor(_properties); }
        }

        /// <summary>An unsaved copy with the same fields.</summary>
        internal object Copy()
        {
            return MemberwiseClone();
        }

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

        /// <summary>
        /// Start and End are stored separately here. Outlook moves End along with Start so that the
        /// duration stays the same.
        /// </summary>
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
                _pattern = new RecurrencePattern(Start) { Owner = this };
            return _pattern;
        }

        public void ClearRecurrencePattern()
        {
            _pattern = null;
        }
    }

    public class TaskItem : OutlookItem, _TaskItem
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
