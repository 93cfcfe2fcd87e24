/*
 * Builds and runs parameterized OLE DB INSERT and UPDATE statements on a CALENDAR_EVENT table for
 * schedule-type calendar items. Each method grows the SQL text and a list of values in step. Some
 * columns are added only when the item's field is set, and others are added every time.
 * AddParameters then binds the values in order to the positional "?" placeholders. Both methods
 * run the command on the caller's connection and return 1 once ExecuteNonQuery returns.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using CalleVex.Common.Data;

namespace SyncProvider.SQLBuilder
{
	public class SqlBuilderFenrilia2Obex : SQLBuilderBase
	{
		/// <summary>
		/// strOne collects the column list and strTwo the VALUES list. Each column added to strOne
		/// needs exactly one "?" in strTwo and one entry in values at the same position, because
		/// OLE DB binds parameters by order, not by name.
		/// </summary>
		protected override int InsertAppointment(OleDbConnection conn, CalendarItem c, string sSuid)
		{
			string strSql = "";
			string strOne = "";
			string strTwo = "";
			List<object> values = new List<object>();

			OleDbCommand DbCmd;

			switch(c.CalendarType)
			{
				case CalendarEnumType.CALENDARTYPE_SCHEDULE:
					// A null or empty sSuid leaves SUID out of the insert. Otherwise SUID comes
					// first in both lists and in values.
					if(string.IsNullOrEmpty(sSuid))
					{
						strOne = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
						strTwo = "VALUES(?,?,?,?";
						values.Add(c.Type);
						values.Add(c.Subject);
						values.Add(c.StartTime);
						values.Add(c.EndTime);
					}
					else
					{
						strOne = "INSERT INTO CALENDAR_EVENT(SUID,TYPE,SUBJECT,START_DATE,END_DATE";
						strTwo = "VALUES(?,?,?,?,?";
						values.Add(sSuid);
						values.Add(c.Type);
						values.Add(c.Subject);
						values.Add(c.StartTime);
						values.Add(c.EndTime);
					}

					// Detail is added only when it is non-empty, so an empty string leaves the
					// column out of the insert instead of storing an empty value.
					if(c.Detail != null && c.Detail.Length > 0)
					{
						strOne = strOne + ",DETAIL";
						strTwo = strTwo + ",?";
						values.Add(c.Detail);
					}

					if(c.Location != null && c.Location.Length > 0)
					{
						strOne = strOne + ",LOCATION";
						strTwo = strTwo + ",?";
						values.Add(c.Location);
					}

					if(c.AlarmType != null && c.AlarmType.Length > 0)
					{
						strOne = strOne + ",ALARM_TYPE";
						strTwo = strTwo + ",?";
						values.Add(c.AlarmType);
					}

					// ALARM_VALUE, RECURRENCE_EVERY, RECURRENCE_FLAG and RECURRENCE_EXPIRE_VALUE
					// are added unconditionally.
					strOne = strOne + ",ALARM_VALUE";
					strTwo = strTwo + ",?";
					values.Add(c.AlarmMinutes);

					if(c.RecurrenceType != null && c.RecurrenceType.Length > 0)
					{
						strOne = strOne + ",RECURRENCE_TYPE";
						strTwo = strTwo + ",?";
						values.Add(c.RecurrenceType);
					}
					strOne = strOne + ",RECURRENCE_EVERY ";
					strTwo = strTwo + ",?";
					values.Add(c.RecurrenceEvery);

					strOne = strOne + ",RECURRENCE_FLAG";
					strTwo = strTwo + ",?";
					values.Add(c.RecurrenceFlag);

					if(c.RecurrenceExpireType != null && c.RecurrenceExpireType.Length > 0)
					{
						strOne = strOne + ",RECURRENCE_EXPIRE_TYPE ";
						strTwo = strTwo + ",?";
						values.Add(c.RecurrenceExpireType);
					}

					strOne = strOne + ",RECURRENCE_EXPIRE_VALUE";
					strTwo = strTwo + ",?";
					values.Add(c.RecurrenceExpireValue);

					// DateTime.MinValue stands for no expiry date, so in that case the column is
					// left out.
					if(c.RecurrenceExpireDate != DateTime.MinValue)
					{
						strOne = strOne + ",RECURRENCE_EXPIRE_DATE";
						strTwo = strTwo + ",?";
						values.Add(c.RecurrenceExpireDate);
					}

					if(c.Priority != null && c.Priority.Length > 0)
					{
						strOne = strOne + ",PRIORITY";
						strTwo = strTwo + ",?";
						// Priority only decides whether the column appears. The stored value comes
						// from GetPrioritySchedule(c.PriorityType).
						values.Add(GetPrioritySchedule(c.PriorityType));
					}

					if(c.DoneState != null && c.DoneState.Length > 0)
					{
						strOne = strOne + ",DONE_STATE";
						strTwo = strTwo + ",?";
						values.Add(c.DoneState);
					}
					break;
			}

			// With no SUID and no optional fields set, the result is INSERT INTO
			// CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE,ALARM_VALUE,RECURRENCE_EVERY
			// ,RECURRENCE_FLAG,RECURRENCE_EXPIRE_VALUE)VALUES(?,?,?,?,?,?,?,?). That is eight
			// columns matched by eight placeholders.
			strOne = strOne + ")";
			strTwo = strTwo + ")";
			strSql = strOne + strTwo;

			DbCmd = new OleDbCommand(strSql , conn);
			AddParameters(DbCmd, values);
			DbCmd.ExecuteNonQuery();
			return 1;
		}

		/// <summary>
		/// The SET list follows the same order rules as the insert. Here, though, Detail and
		/// Location are written whenever they are non-null, so an empty string overwrites the
		/// stored value.
		/// </summary>
		protected override int UpdateAppointment(OleDbConnection conn, CalendarItem c, string Uri)
		{
			string strSql = "";
			List<object> values = new List<object>();

			OleDbCommand DbCmd;

			switch(c.CalendarType)
			{
				case CalendarEnumType.CALENDARTYPE_SCHEDULE:
					strSql = "Update CALENDAR_EVENT set TYPE = ?, SUBJECT = ?, START_DATE=?,END_DATE=?";
					values.Add(c.Type);
					values.Add(c.Subject);
					values.Add(c.StartTime);
					values.Add(c.EndTime);

					if(c.Detail != null)
					{
						strSql = strSql + ",DETAIL=?";
						values.Add(c.Detail);
					}

					if(c.Location != null)
					{
						strSql = strSql + ",LOCATION=?";
						values.Add(c.Location);
					}

					if(c.AlarmType != null && c.AlarmType.Length > 0)
					{
						strSql = strSql + ",ALARM_TYPE=?";
						values.Add(c.AlarmType);
					}

					strSql = strSql + ",ALARM_VALUE=?";
					values.Add(c.AlarmMinutes);

					if(c.RecurrenceType != null && c.RecurrenceType.Length > 0)
					{
						strSql = strSql + ",RECURRENCE_TYPE= ?";
						values.Add(c.RecurrenceType);
					}
					strSql = strSql + ",RECURRENCE_EVERY =?";
					values.Add(c.RecurrenceEvery);

					strSql = strSql + ",RECURRENCE_FLAG= ?";
					values.Add(c.RecurrenceFlag);

					if(c.RecurrenceExpireType != null && c.RecurrenceExpireType.Length > 0)
					{
						strSql = strSql + ",RECURRENCE_EXPIRE_TYPE =?";
						values.Add(c.RecurrenceExpireType);
					}

					strSql = strSql + ",RECURRENCE_EXPIRE_VALUE=?";
					values.Add(c.RecurrenceExpireValue);

					if(c.RecurrenceExpireDate != DateTime.MinValue)
					{
						strSql = strSql + ",RECURRENCE_EXPIRE_DATE=?";
						values.Add(c.RecurrenceExpireDate);
					}

					if(c.Priority != null && c.Priority.Length > 0)
					{
						strSql = strSql + ",PRIORITY=?";
						values.Add(GetPrioritySchedule(c.PriorityType));
					}

					if(c.DoneState != null && c.DoneState.Length > 0)
					{
						strSql = strSql + ",DONE_STATE=?";
						values.Add(c.DoneState);
					}
					break;
			}

			// The SUID placeholder comes last in the statement, so Uri must be the last value
			// added to keep the positions matched.
			strSql = strSql + " where SUID = ?";
			values.Add(Uri);
			DbCmd = new OleDbCommand(strSql , conn);
			AddParameters(DbCmd, values);
			DbCmd.ExecuteNonQuery();
			return 1;
		}

		/// <summary>
		/// Convert.ToString turns each value, including dates and numbers, into text using the
		/// current culture, and the provider converts it to the column type. The "?" name is not
		/// used for binding; only the order of the values matters.
		/// </summary>
		private static void AddParameters(OleDbCommand cmd, List<object> values)
		{
			foreach(object value in values)
			{
				cmd.Parameters.AddWithValue("?", Convert.ToString(value));
			}
		}
		
	}
}
