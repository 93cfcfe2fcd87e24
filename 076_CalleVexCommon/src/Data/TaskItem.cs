/*
 * Holds the plain data classes for scheduled tasks. TaskItem carries one task's fields, and
 * TaskItems gathers tasks in an observable list for UI binding. TaskCbbItem pairs a device and
 * model name with a file name and path.
 */
using System;

using CalleVex.Common.Interfaces;



namespace CalleVex.Common.Data
{
    /// <summary>
    /// A mutable record; each property is an auto-property with no checks, so null strings and
    /// default dates are accepted.
    /// </summary>
    public class TaskItem
    {
        public TaskItem(int recordID, string subject, string content, DateTime startDate, DateTime endDate, string alarmType, int alarmValue, string priority, string doneState, string alarmTime)
        {
            this.RecordID = recordID;
            this.Subject = subject;
            // The constructor's content argument is stored in Detail; there is no property named
            // Content.
            this.Detail = content;
            this.StartDate = startDate;
            this.EndDate = endDate;
            this.AlarmType = alarmType;
            this.AlarmValue = alarmValue;
            this.Priority = priority;
            this.DoneState = doneState;
            this.AlarmTime = alarmTime;
        }

        public TaskItem()
        { }

        public int RecordID { get; set; }
        public string Subject { get; set; }
        public string Detail { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public string AlarmType { get; set; }
        public int AlarmValue { get; set; }
        public string Priority { get; set; }
        public string DoneState { get; set; }
        public string AlarmTime { get; set; }
    }
    /// <summary>
    /// Being an ObservableCollection, it raises CollectionChanged on each add, remove or replace,
    /// so bound lists update.
    /// </summary>
    public class TaskItems : System.Collections.ObjectModel.ObservableCollection<TaskItem>
    {
        public TaskItems()
        {

        }
        public void LoadTaskItems() { }
    }

    public class TaskCbbItem
    {
        public string ModelName { get; set; }
        public int DeviceID { get; set; }
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
