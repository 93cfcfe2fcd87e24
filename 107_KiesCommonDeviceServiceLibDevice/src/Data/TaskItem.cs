/*
 * Defines a task record with subject, detail, start and end dates, alarm, priority and done state,
 * plus a collection type for lists of tasks.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
	using System;
	using System.Collections.ObjectModel;

	public class TaskItem
	{
		/// <summary>
		/// The content argument is stored in Detail.
		/// </summary>
		public TaskItem(int recordID, string subject, string content, DateTime startDate, DateTime endDate,
										string alarmType, int alarmValue, string priority, string doneState, string alarmTime)
		{
			RecordID = recordID;
			Subject = subject;
			Detail = content;
			StartDate = startDate;
			EndDate = endDate;
			AlarmType = alarmType;
			AlarmValue = alarmValue;
			Priority = priority;
			DoneState = doneState;
			AlarmTime = alarmTime;
		}

		public TaskItem()
		{

		}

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
	/// Being an ObservableCollection, it raises collection-change notifications when tasks are
	/// added or removed, so bound views update.
	/// </summary>
	public class TaskItems : ObservableCollection<TaskItem>
	{

		public TaskItems()
		{

		}

		public void LoadTaskItems()
		{

		}
	}
}
