/*
 * Builds and runs INSERT and UPDATE statements for calendar items against this schema's
 * CALENDAR_EVENT table, which also has detail, location, priority, done-state, all-day, status,
 * sensitivity and category columns. Schedule items are built here by joining strings: optional
 * columns are added only when set, strings pass through MakeInsertableString, and dates use their
 * default culture-dependent text. HOLIDAY items get their statement from SQLGenerator, using the
 * builder's _deviceConnection. A failing command is logged through DebugPrint and the same
 * exception is rethrown. Both methods return 1 after the command runs.
 */
using System;

using System.Security.Cryptography;
using System.Data.OleDb;
using System.Globalization;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;

namespace SyncProvider.SQLBuilder
{
	public class SQLBuilderWM : SQLBuilderBase
	{
		protected override int InsertAppointment(OleDbConnection conn, CalendarItem c, string sSuid)
		{
			string sSQL = "";
			string Temp1 = "";
			string Temp2 = "";
			if (c.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE) // Appointment
			{
				Temp1 = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
				// SUBJECT takes Subject as is, with no fallback to Detail and no length cut.
				Temp2 = string.Format("VALUES('{0}','{1}','{2}','{3}'", c.Type, MakeInsertableString(c.Subject), c.StartTime, c.EndTime);

				if (c.Detail != null && c.Detail.Length != 0)
				{
					Temp1 += ",DETAIL";
					Temp2 += ",'" + MakeInsertableString(c.Detail) + "'";
				}
				if (c.Location != null && c.Location.Length != 0)
				{
					Temp1 += ",LOCATION";
					Temp2 += ",'" + MakeInsertableString(c.Location) + "'";
				}
				// When an alarm type is present and AlarmTargetDate is set, ALARM_TYPE is stored
				// as the literal 'Time' instead of the item's own type; with no target date, the
				// item's type is stored.
				if (c.AlarmType != null && c.AlarmType.Length != 0)
				{
					Temp1 += ",ALARM_TYPE";
					if (c.AlarmTargetDate != DateTime.MinValue)
						Temp2 += ",'Time'";
					else
						Temp2 += ",'" + MakeInsertableString(c.AlarmType) + "'";
				}
				Temp1 += ",ALARM_VALUE";
				Temp2 += ",'" + c.AlarmMinutes + "'";
				if (c.RecurrenceType != null && c.RecurrenceType.Length != 0)
				{
					Temp1 += ",RECURRENCE_TYPE";
					Temp2 += ",'" + MakeInsertableString(c.RecurrenceType) + "'";
				}
				Temp1 += ",RECURRENCE_EVERY ";
				Temp2 += ",'" + c.RecurrenceEvery + "'";
				Temp1 += ",RECURRENCE_FLAG";
				Temp2 += ",'" + c.RecurrenceFlag + "'";
				if (c.RecurrenceExpireType != null && c.RecurrenceExpireType.Length != 0)
				{
					Temp1 += ",RECURRENCE_EXPIRE_TYPE ";
					Temp2 += ",'" + MakeInsertableString(c.RecurrenceExpireType) + "'";
				}
				Temp1 += ",RECURRENCE_EXPIRE_VALUE";
				Temp2 += ",'" + c.RecurrenceExpireValue + "'";
				if (c.RecurrenceExpireDate != DateTime.MinValue)
				{
					Temp1 += ",RECURRENCE_EXPIRE_DATE";
					Temp2 += ",'" + c.RecurrenceExpireDate + "'";
				}
				// Whether PRIORITY is written depends on the Priority text, but the value stored
				// comes from GetPrioritySchedule(PriorityType).
				if (c.Priority != null && c.Priority.Length != 0)
				{
					Temp1 += ",PRIORITY";
					Temp2 += ",'" + GetPrioritySchedule(c.PriorityType) + "'";
				}
				if (c.DoneState != null && c.DoneState.Length != 0)
				{
					Temp1 += ",DONE_STATE";
					Temp2 += ",'" + MakeInsertableString(c.DoneState) + "'";
				}
				Temp1 += ",ISALLDAY";
				// The all-day value is stored upper-cased; for a bool, True becomes 'TRUE'.
				Temp2 += ",'" + c.IsAllDay.ToString().ToUpper() + "'";
				if (c.AlarmTargetDate != DateTime.MinValue)
				{
					Temp1 += ",ALARM_TARGET_DATE";
					Temp2 += ",'" + c.AlarmTargetDate + "'";
				}
				Temp1 += ",ALARM_BEFORETARGET_VALUE ";
				Temp2 += ",'" + c.AlarmBeforeTargetValue + "'";
				if (c.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					Temp1 += ",ALARM_BEFORETARGET_TIME ";
					Temp2 += ",'" + c.AlarmBeforeTargetTime + "'";
				}
				if (c.RecurrenceEveryDate != DateTime.MinValue)
				{
					Temp1 += ",RECURRENCE_EVERY_DATE ";
					Temp2 += ",'" + c.RecurrenceEveryDate + "'";
				}
				// Status, Sensitivity and CategoryNames are only checked for null, so an empty
				// string is still written as ''.
				if (c.Status != null)
				{
					Temp1 += ",STATUS ";
					Temp2 += ",'" + MakeInsertableString(c.Status) + "'";
				}
				if (c.Sensitivity != null)
				{
					Temp1 += ",SENSITIVITY ";
					Temp2 += ",'" + MakeInsertableString(c.Sensitivity) + "'";
				}
				if (c.CategoryNames != null)
				{
					Temp1 += ",CATEGORIES ";
					Temp2 += ",'" + MakeInsertableString(c.CategoryNames) + "'";
				}
				Temp1 += ")";
				Temp2 += ")";
				sSQL = Temp1 + Temp2;
			}
			else if (c.CalendarType == CalendarEnumType.HOLIDAY) //HOLIDAY
			{
				// Holiday inserts use generated text built from the device connection instead of
				// the column lists above.
				sSQL = CalleVex.Services.DeviceDataServiceImpl.Calendar.SQLGenerator.GenerateCalendarAddQuery(_deviceConnection, c);
			}

			OleDbCommand command = new OleDbCommand(sSQL, conn);
			try
			{
				command.ExecuteNonQuery();
			}
			catch (Exception exception)
			{
				DebugPrint(exception.ToString());
				// A bare throw rethrows the original exception with its stack trace after logging.
				throw;
			}

			return 1;

		}

		protected override int UpdateAppointment(OleDbConnection conn, CalendarItem c, string Uri)
		{
			string sSQL = "";
			if (c.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE) // Appointment
			{
				sSQL = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", c.Type, MakeInsertableString(c.Subject), c.StartTime, c.EndTime);
				// In the update, Detail and Location are checked only for null, so an empty string
				// overwrites the stored value, while the insert skips empty ones.
				if (c.Detail != null)
				{
					sSQL += ",DETAIL='" + MakeInsertableString(c.Detail) + "'";
				}
				if (c.Location != null)
				{
					sSQL += ",LOCATION='" + MakeInsertableString(c.Location) + "'";
				}
				// The update writes AlarmType as given, without the 'Time' substitution the insert
				// makes.
				if (c.AlarmType != null && c.AlarmType.Length != 0)
				{
					sSQL += ",ALARM_TYPE='" + MakeInsertableString(c.AlarmType) + "'";
				}
				sSQL += ",ALARM_VALUE='" + c.AlarmMinutes + "'";
				if (c.RecurrenceType != null && c.RecurrenceType.Length != 0)
				{
					sSQL += ",RECURRENCE_TYPE= '" + MakeInsertableString(c.RecurrenceType) + "'";
				}
				sSQL += ",RECURRENCE_EVERY ='" + c.RecurrenceEvery + "'";
				sSQL += ",RECURRENCE_FLAG= '" + c.RecurrenceFlag + "'";
				if (c.RecurrenceExpireType != null && c.RecurrenceExpireType.Length != 0)
				{
					sSQL += ",RECURRENCE_EXPIRE_TYPE ='" + MakeInsertableString(c.RecurrenceExpireType) + "'";
				}
				sSQL += ",RECURRENCE_EXPIRE_VALUE='" + c.RecurrenceExpireValue + "'";
				if (c.RecurrenceExpireDate != DateTime.MinValue)
				{
					sSQL += ",RECURRENCE_EXPIRE_DATE='" + c.RecurrenceExpireDate + "'";
				}
				if (c.Priority != null && c.Priority.Length != 0)
				{
					sSQL += ",PRIORITY='" + GetPrioritySchedule(c.PriorityType) + "'";
				}
				if (c.DoneState != null && c.DoneState.Length != 0)
				{
					sSQL += ",DONE_STATE='" + MakeInsertableString(c.DoneState) + "'";
				}
				sSQL += ",ISALLDAY='" + c.IsAllDay.ToString().ToUpper() + "'";
				if (c.AlarmTargetDate != DateTime.MinValue)
				{
					sSQL += ",ALARM_TARGET_DATE='" + c.AlarmTargetDate + "'";

				}
				sSQL += ",ALARM_BEFORETARGET_VALUE ='" + c.AlarmBeforeTargetValue + "'";
				if (c.AlarmBeforeTargetTime != DateTime.MinValue)
				{
					sSQL += ",ALARM_BEFORETARGET_TIME ='" + c.AlarmBeforeTargetTime + "'";
				}
				if (c.RecurrenceEveryDate != DateTime.MinValue)
				{
					sSQL += ",RECURRENCE_EVERY_DATE ='" + c.RecurrenceEveryDate + "'";
				}

				// In the update, Status and Sensitivity must also be non-empty to be written,
				// while the insert only requires them to be non-null.
				if (c.Status != null && c.Status.Length != 0)
				{
					sSQL += ",STATUS = '" + MakeInsertableString(c.Status) + "'";
				}
				if (c.Sensitivity != null && c.Sensitivity.Length != 0)
				{
					sSQL += ",SENSITIVITY = '" + MakeInsertableString(c.Sensitivity) + "'";
				}
				if (c.CategoryNames != null)
				{
					sSQL += ",CATEGORIES = '" + MakeInsertableString(c.CategoryNames) + "'";
				}
				// Only the schedule statement ends in a "?" placeholder for the row's SUID.
				sSQL += " where SUID = ?";
			}
			else if (c.CalendarType == CalendarEnumType.HOLIDAY)//Holiday
			{
				// The holiday update text is generated with Uri passed in directly.
				sSQL = CalleVex.Services.DeviceDataServiceImpl.Calendar.SQLGenerator.GenerateCalendarUpdatenQuery(_deviceConnection, c, Uri);
			}

			try
			{
				OleDbCommand objCmd = new OleDbCommand(sSQL, conn);
				// The SUID parameter is bound only for schedule items; the generated holiday text
				// gets no parameter.
				if (c.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
				{
					objCmd.Parameters.AddWithValue("SUID", Uri);
				}
				objCmd.ExecuteNonQuery();
			}
			catch (Exception exception)
			{
				DebugPrint(exception.ToString());
				throw;
			}
			return 1;

		}
	}
}
