/*
 * Builds SQL INSERT and UPDATE statements as plain strings for calendar items kept in three device
 * tables: CALENDAR_EVENT for schedule entries, TASK for to-dos and DDAY for d-day entries. Both
 * generators first have PIMSDBHandler fill a schema dictionary for each of the three tables
 * through the given device connection. They then pick the table from the item's CalendarType and
 * append optional columns, most of them only when the dictionary holds that column name and the
 * item has a value for it. Subject, detail, location, category, attendee and account text goes
 * through MakeInsertableString, which rewrites single quotes, and priorities go through
 * GetPriority. The caller gets back one statement string, which nothing here executes.
 */
using System;
using System.Collections.Generic;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common;

namespace CalleVex.Services.DeviceDataServiceImpl
{
	/// <summary>
	/// Stateless holder of static query builders; every call re-reads the schema dictionaries, so
	/// nothing is cached between calls.
	/// </summary>
	public class SQLGenerator
	{
		/// <summary>
		/// Returns "INSERT INTO table(col,...)VALUES(val,...)" for the item, with no space between
		/// the closing column parenthesis and VALUES. The column list (tableststr) and value list
		/// (valuestr) are built in lockstep: every step that appends a column name must append
		/// exactly one quoted value, or the counts stop matching. For example, a schedule item with
		/// subject "Lunch" against a schema with none of the optional columns yields INSERT INTO
		/// CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE)VALUES('type','Lunch','start','end').
		/// </summary>
		public static string GenerateCalendarAddQuery(IDeviceConnection connection, CalendarItem Item)
		{
            // The dictionaries are used only as sets of column names: the code checks ContainsKey
            // and never reads the bool values.
            Dictionary<string, bool> CalendarDictionary = new Dictionary<string, bool>();
            Dictionary<string, bool> TaskDictionary = new Dictionary<string, bool>();
            Dictionary<string, bool> DdayDictionary = new Dictionary<string, bool>();
            // All three schemas are fetched on every call, even though only the dictionary
            // matching the item's CalendarType is consulted afterwards.
            PIMSDBHandler.GetSchemaDictionary(connection, "Schedule", "CALENDAR_EVENT", CalendarDictionary);
            PIMSDBHandler.GetSchemaDictionary(connection, "TASK", "TASK", TaskDictionary);
            PIMSDBHandler.GetSchemaDictionary(connection, "Dday", "DDAY", DdayDictionary);

			// query is only assigned at the end; tableststr and valuestr hold the two halves while
			// columns are being added.
			string query = string.Empty;
            string tableststr = string.Empty;
            string valuestr = string.Empty;

			// If CalendarType matches none of the three branches, both halves stay empty and only
			// the closing parentheses are appended, so the result is "))".
			if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
			{
				tableststr = @"INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
				// The DateTime values are concatenated with their default ToString, so the stored
				// date text follows the current culture's format.
				valuestr = String.Format(@"VALUES('{0}','{1}','{2}','{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);

                // Detail is added only when the column exists and the text is non-empty; a null
                // Detail is skipped here, so MakeInsertableString never sees null in this branch.
                if (CalendarDictionary.ContainsKey("DETAIL") && Item.Detail != null && Item.Detail.Length > 0)
                {
                    tableststr = tableststr + ",DETAIL";
                    valuestr = valuestr + ",'" + MakeInsertableString(Item.Detail) + "'";
                }

                if (CalendarDictionary.ContainsKey("LOCATION") && Item.Location != null && Item.Location.Length > 0)
                {
                    tableststr = tableststr + ",LOCATION";
                    valuestr = valuestr + ",'" + MakeInsertableString(Item.Location) + "'";
                }
                if (CalendarDictionary.ContainsKey("ALARM_TYPE") && Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    tableststr = tableststr + ",ALARM_TYPE";
                    valuestr = valuestr + ",'" + Item.AlarmType + "'";
                }
                // Columns checked only for presence in the schema, like ALARM_VALUE here, are
                // always written when the table has them, even if the item value is a default.
                if (CalendarDictionary.ContainsKey("ALARM_VALUE"))
                {
                    tableststr = tableststr + ",ALARM_VALUE";
                    valuestr = valuestr + ",'" + Item.AlarmMinutes + "'";
                }
                // DateTime.MinValue serves as the "not set" marker for date fields; an unset date
                // leaves the column out of the statement entirely.
                if (CalendarDictionary.ContainsKey("ALARM_TARGET_DATE") && Item.AlarmTargetDate != DateTime.MinValue)
                {
                    tableststr = tableststr + ",ALARM_TARGET_DATE";
                    valuestr = valuestr + ",'" + Item.AlarmTargetDate + "'";
                }

                if (CalendarDictionary.ContainsKey("ALARM_BEFORETARGET_VALUE") && Item.AlarmTargetDate != DateTime.MinValue)
                {
                    tableststr = tableststr + ",ALARM_BEFORETARGET_VALUE";
                    valuestr = valuestr + ",'" + Item.AlarmBeforeTargetValue + "'";
                }
                if (CalendarDictionary.ContainsKey("ALARM_BEFORETARGET_TIME") && Item.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    tableststr = tableststr + ",ALARM_BEFORETARGET_TIME";
                    valuestr = valuestr + ",'" + Item.AlarmBeforeTargetTime + "'";
                }
                if (CalendarDictionary.ContainsKey("ISHOLIDAY") && Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    tableststr = tableststr + ",ISHOLIDAY";
                    valuestr = valuestr + ",'" + Item.IsHoliday + "'";
                }
                if (CalendarDictionary.ContainsKey("ICON_TYPE") && Item.IconType != null && Item.IconType.Length > 0)
                {
                    tableststr = tableststr + ",ICON_TYPE";
                    valuestr = valuestr + ",'" + Item.IconType + "'";
                }

                // One DateType value feeds both START_DATE_TYPE and END_DATE_TYPE, upper-cased,
                // and each is added independently depending on which column the schema has.
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    if (CalendarDictionary.ContainsKey("START_DATE_TYPE"))
                    {
                        tableststr = tableststr + ",START_DATE_TYPE";
                        valuestr = valuestr + ",'" + Item.DateType.ToUpper() + "'";
                    }
                    if (CalendarDictionary.ContainsKey("END_DATE_TYPE"))
                    {
                        tableststr = tableststr + ",END_DATE_TYPE";
                        valuestr = valuestr + ",'" + Item.DateType.ToUpper() + "'";
                    }
                }
                if (CalendarDictionary.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    tableststr = tableststr + ",RECURRENCE_TYPE";
                    valuestr = valuestr + ",'" + Item.RecurrenceType + "'";
                }
                // The trailing space inside names such as ",RECURRENCE_EVERY " is harmless in the
                // column list.
                if (CalendarDictionary.ContainsKey("RECURRENCE_EVERY"))
                {
                    tableststr = tableststr + ",RECURRENCE_EVERY ";
                    valuestr = valuestr + ",'" + Item.RecurrenceEvery + "'";
                }
                if (CalendarDictionary.ContainsKey("RECURRENCE_FLAG"))
                {
                    tableststr = tableststr + ",RECURRENCE_FLAG";
                    valuestr = valuestr + ",'" + Item.RecurrenceFlag + "'";
                }
                if (CalendarDictionary.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    tableststr = tableststr + ",RECURRENCE_EXPIRE_TYPE ";
                    valuestr = valuestr + ",'" + Item.RecurrenceExpireType + "'";
                }
                if (CalendarDictionary.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
                {
                    tableststr = tableststr + ",RECURRENCE_EXPIRE_VALUE";
                    valuestr = valuestr + ",'" + Item.RecurrenceExpireValue + "'";
                }
                if (CalendarDictionary.ContainsKey("RECURRENCE_EXPIRE_DATE") && Item.RecurrenceExpireDate != DateTime.MinValue)
                {
                    tableststr = tableststr + ",RECURRENCE_EXPIRE_DATE";
                    valuestr = valuestr + ",'" + Item.RecurrenceExpireDate + "'";
                }
                if (CalendarDictionary.ContainsKey("RECURRENCE_EVERY_DATE") && Item.RecurrenceEveryDate != DateTime.MinValue)
                {
                    tableststr = tableststr + ",RECURRENCE_EVERY_DATE ";
                    valuestr = valuestr + ",'" + Item.RecurrenceEveryDate + "'";
                }

                // The Priority string only decides whether the column is written; the value itself
                // comes from PriorityType through GetPriority.
                if (CalendarDictionary.ContainsKey("PRIORITY") && Item.Priority != null && Item.Priority.Length > 0)
                {
                    tableststr = tableststr + ",PRIORITY";
                    valuestr = valuestr + ",'" + GetPriority(Item.PriorityType) + "'";
                }
                if (CalendarDictionary.ContainsKey("DONE_STATE") && Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    tableststr = tableststr + ",DONE_STATE";
                    valuestr = valuestr + ",'" + Item.DoneState + "'";
                }
                // ISALLDAY has no value check, so it is written whenever the column exists, as the
                // upper-cased text of IsAllDay.
                if (CalendarDictionary.ContainsKey("ISALLDAY"))
                {
                    tableststr = tableststr + ",ISALLDAY";
                    valuestr = valuestr + ",'" + Item.IsAllDay.ToString().ToUpper() + "'";
                }
                if (CalendarDictionary.ContainsKey("STATUS") && Item.Status != null && Item.Status.Length > 0)
                {
                    tableststr = tableststr + ",STATUS ";
                    valuestr = valuestr + ",'" + Item.Status + "'";
                }
                if (CalendarDictionary.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    tableststr = tableststr + ",SENSITIVITY ";
                    valuestr = valuestr + ",'" + Item.Sensitivity + "'";
                }
                if (CalendarDictionary.ContainsKey("CATEGORIES") && Item.CategoryNames != null && Item.CategoryNames.Length > 0)
                {
                    tableststr = tableststr + ",CATEGORIES ";
                    valuestr = valuestr + ",'" + MakeInsertableString(Item.CategoryNames) + "'";
                }
                // Attendees is only null-checked, so an empty string still produces ATTENDEES with
                // an empty value.
                if (CalendarDictionary.ContainsKey("ATTENDEES") && Item.Attendees != null)
                {
                    tableststr = tableststr + ",ATTENDEES ";
                    valuestr = valuestr + ",'" + MakeInsertableString(Item.Attendees) + "'";
                }
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // TASK always receives DETAIL in the fixed part of the insert, unlike
                // CALENDAR_EVENT where it is optional.
                tableststr = @"INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
                // Detail is coalesced to an empty string because MakeInsertableString calls
                // IndexOf on its argument and would throw on null.
                valuestr = String.Format(@"VALUES('{0}','{1}','{2}','{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail ?? string.Empty), Item.StartTime, Item.EndTime);
                if (TaskDictionary.ContainsKey("ALARM_TYPE") && Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    tableststr = tableststr + ",ALARM_TYPE";
                    valuestr = valuestr + ",'" + Item.AlarmType + "'";
                }
                if (TaskDictionary.ContainsKey("ALARM_VALUE"))
                {
                    tableststr = tableststr + ",ALARM_VALUE";
                    valuestr = valuestr + ",'" + Item.AlarmMinutes + "'";
                }
                if (TaskDictionary.ContainsKey("PRIORITY") && Item.Priority != null && Item.Priority.Length > 0)
                {
                    tableststr = tableststr + ",PRIORITY";
                    valuestr = valuestr + ",'" + GetPriority(Item.PriorityType) + "'";
                }
                // When the TASK table has DONE_STATE, a task with no done state is stored as
                // 'Undone' rather than leaving the column out.
                if (TaskDictionary.ContainsKey("DONE_STATE"))
                {
                    if (Item.DoneState != null && Item.DoneState.Length > 0)
                    {
                        tableststr = tableststr + ",DONE_STATE";
                        valuestr = valuestr + ",'" + Item.DoneState + "'";
                    }
                    else
                    {
                        tableststr = tableststr + ",DONE_STATE";
                        valuestr = valuestr + ",'Undone'";
                    }
                }
                // TASK stores the alarm date in ALARM_TIME, taken from AlarmTargetDate, whereas
                // CALENDAR_EVENT uses ALARM_TARGET_DATE.
                if (TaskDictionary.ContainsKey("ALARM_TIME") && Item.AlarmTargetDate != DateTime.MinValue)
                {
                    tableststr = tableststr + ",ALARM_TIME ";
                    valuestr = valuestr + ",'" + Item.AlarmTargetDate + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    tableststr = tableststr + ",RECURRENCE_TYPE";
                    valuestr = valuestr + ",'" + Item.RecurrenceType + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_EVERY"))
                {
                    tableststr = tableststr + ",RECURRENCE_EVERY ";
                    valuestr = valuestr + ",'" + Item.RecurrenceEvery + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_FLAG"))
                {
                    tableststr = tableststr + ",RECURRENCE_FLAG";
                    valuestr = valuestr + ",'" + Item.RecurrenceFlag + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    tableststr = tableststr + ",RECURRENCE_EXPIRE_TYPE ";
                    valuestr = valuestr + ",'" + Item.RecurrenceExpireType + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
                {
                    tableststr = tableststr + ",RECURRENCE_EXPIRE_VALUE";
                    valuestr = valuestr + ",'" + Item.RecurrenceExpireValue + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_EXPIRE_DATE") && Item.RecurrenceExpireDate != DateTime.MinValue)
                {
                    tableststr = tableststr + ",RECURRENCE_EXPIRE_DATE";
                    valuestr = valuestr + ",'" + Item.RecurrenceExpireDate + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_EVERY_DATE") && Item.RecurrenceEveryDate != DateTime.MinValue)
                {
                    tableststr = tableststr + ",RECURRENCE_EVERY_DATE ";
                    valuestr = valuestr + ",'" + Item.RecurrenceEveryDate + "'";
                }
                if (TaskDictionary.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    tableststr = tableststr + ",SENSITIVITY";
                    valuestr = valuestr + ",'" + Item.Sensitivity + "'";
                }
                if (TaskDictionary.ContainsKey("CATEGORIES") && Item.CategoryNames != null)
                {
                    tableststr = tableststr + ",CATEGORIES ";
                    valuestr = valuestr + ",'" + MakeInsertableString(Item.CategoryNames) + "'";
                }
			}
			else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
			{
                // A d-day row always starts with CONTENT, filled from Detail; a null Detail would
                // make MakeInsertableString throw here.
                tableststr = @"INSERT INTO DDAY(CONTENT";
                valuestr = String.Format(@"VALUES('{0}'", MakeInsertableString(Item.Detail));
                if (DdayDictionary.ContainsKey("BASIC_DATE") && Item.StartTime != DateTime.MinValue)
                {
                    tableststr = tableststr + ",BASIC_DATE";
                    valuestr = valuestr + ",'" + Item.BasicDate + "'";
                }
                if (DdayDictionary.ContainsKey("BASIC_DATE_TYPE") && Item.BasicDateType != null && Item.BasicDateType.Length > 0)
                {
                    tableststr = tableststr + ",BASIC_DATE_TYPE";
                    valuestr = valuestr + ",'" + Item.BasicDateType + "'";
                }
                // TARGET_DATE is written with ToShortDateString, so only the date part of EndTime
                // is kept, in the culture's short format.
                if (DdayDictionary.ContainsKey("TARGET_DATE") && Item.EndTime != DateTime.MinValue)
                {
                    tableststr = tableststr + ",TARGET_DATE";
                    valuestr = valuestr + ",'" + Item.EndTime.ToShortDateString() + "'";
                }
                if (DdayDictionary.ContainsKey("TARGET_DATE_TYPE") && Item.DateType != null && Item.DateType.Length > 0)
                {
                    tableststr = tableststr + ",TARGET_DATE_TYPE";
                    valuestr = valuestr + ",'" + Item.DateType + "'";
                }
                // This one step adds four columns and four values together, keeping the column and
                // value lists the same length.
                if (DdayDictionary.ContainsKey("ALARM_BEFORETARGET_VALUE") && Item.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    tableststr = tableststr + ",ALARM_TYPE,ALARM_ALERTTYPE,ALARM_BEFORETARGET_VALUE";
                    valuestr = valuestr + ",'" + Item.AlarmType + "'" + "," + "'" + Item.AlarmAlertType + "'" + "," + "'" + Item.AlarmBeforeTargetValue + "'";
                    tableststr = tableststr + ",ALARM_BEFORETARGET_TIME";
                    valuestr = valuestr + ",'" + Item.AlarmBeforeTargetTime + "'";
                }
            }
            // The closing parentheses are added after every branch, so each branch leaves both
            // lists open.
            tableststr = tableststr + ")";
            valuestr = valuestr + ")";
            query = tableststr + valuestr;
            return query;
		}

        /// <summary>
        /// Returns "Update table set ... where ..." for the item. Columns left out because the item
        /// value is empty or unset keep whatever the row already holds, since UPDATE only touches
        /// the listed columns. The row is chosen by SUID when uri is non-empty, otherwise by the
        /// item's RecordID, and uri must not be null because its Length is read.
        /// </summary>
        public static string GenerateCalendarUpdatenQuery(IDeviceConnection connection, CalendarItem Item, string uri)
        {
            Dictionary<string, bool> CalendarDictionary = new Dictionary<string, bool>();
            Dictionary<string, bool> TaskDictionary = new Dictionary<string, bool>();
            Dictionary<string, bool> DdayDictionary = new Dictionary<string, bool>();
            PIMSDBHandler.GetSchemaDictionary(connection, "Schedule", "CALENDAR_EVENT", CalendarDictionary);
            PIMSDBHandler.GetSchemaDictionary(connection, "TASK", "TASK", TaskDictionary);
            PIMSDBHandler.GetSchemaDictionary(connection, "Dday", "DDAY", DdayDictionary);

            string query = string.Empty;

            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                // TYPE, SUBJECT, START_DATE and END_DATE are always overwritten, using the same
                // default DateTime text as the insert.
                query = String.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", Item.Type, MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);
                // DETAIL, LOCATION and ALARM_TYPE here depend only on the item value, without a
                // schema check, and ALARM_VALUE is always set, so CALENDAR_EVENT is expected to
                // have these columns.
                if (Item.Detail != null && Item.Detail.Length > 0)
                {
                    query = query + ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Item.Location != null && Item.Location.Length > 0)
                {
                    query = query + ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }
                if (Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    query = query + ",ALARM_TYPE='" + Item.AlarmType + "'";
                }
                query = query + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                // From here on, the schedule columns follow the same rule as the insert: the
                // column must exist in the schema and, for text and dates, the item value must be
                // set.
                if (CalendarDictionary.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    query = query + ",RECURRENCE_TYPE = '" + Item.RecurrenceType + "'";
                }
                if (CalendarDictionary.ContainsKey("RECURRENCE_EVERY"))
                {
                    query = query + ",RECURRENCE_EVERY='" + Item.RecurrenceEvery + "'";
                }
                if (CalendarDictionary.ContainsKey("RECURRENCE_FLAG"))
                {
                    query = query + ",RECURRENCE_FLAG='" + Item.RecurrenceFlag + "'";
                }
                if (CalendarDictionary.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    query = query + ",RECURRENCE_EXPIRE_TYPE='" + Item.RecurrenceExpireType + "'";
                }
                if (CalendarDictionary.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
                {
                    query = query + ",RECURRENCE_EXPIRE_VALUE= '" + Item.RecurrenceExpireValue + "'";
                }
                if (CalendarDictionary.ContainsKey("RECURRENCE_EXPIRE_DATE") && Item.RecurrenceExpireDate != DateTime.MinValue)
                {
                    query = query + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate + "'";
                }
                if (CalendarDictionary.ContainsKey("RECURRENCE_EVERY_DATE") && Item.RecurrenceEveryDate != DateTime.MinValue)
                {
                    query = query + ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate + "'";
                }
                if (CalendarDictionary.ContainsKey("ALARM_TARGET_DATE") && Item.AlarmTargetDate != DateTime.MinValue)
                {
                    query = query + ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate + "'";
                }
                if (CalendarDictionary.ContainsKey("ALARM_BEFORETARGET_VALUE"))
                {
                    query = query + ",ALARM_BEFORETARGET_VALUE='" + Item.AlarmBeforeTargetValue + "'";
                }
                if (CalendarDictionary.ContainsKey("ALARM_BEFORETARGET_TIME") && Item.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    query = query + ",ALARM_BEFORETARGET_TIME='" + Item.AlarmBeforeTargetTime + "'";
                }
                if (CalendarDictionary.ContainsKey("ISHOLIDAY") && Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    query = query + ",ISHOLIDAY='" + Item.IsHoliday + "'";
                }
                if (CalendarDictionary.ContainsKey("ICON_TYPE") && Item.IconType != null && Item.IconType.Length > 0)
                {
                    query = query + ",ICON_TYPE='" + Item.IconType + "'";
                }
                if (CalendarDictionary.ContainsKey("PRIORITY") && Item.Priority != null && Item.Priority.Length > 0)
                {
                    query = query + ",PRIORITY='" + GetPriority(Item.PriorityType) + "'";
                }
                if (CalendarDictionary.ContainsKey("DONE_STATE") && Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    query = query + ",DONE_STATE='" + Item.DoneState + "'";
                }
                if (CalendarDictionary.ContainsKey("STATUS") && Item.Status != null && Item.Status.Length > 0)
                {
                    query = query + ",STATUS = '" + Item.Status + "'";
                }
                if (CalendarDictionary.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    query = query + ",SENSITIVITY = '" + Item.Sensitivity + "'";
                }
                if (CalendarDictionary.ContainsKey("CATEGORIES") && Item.CategoryNames != null && Item.CategoryNames.Length > 0)
                {
                    query = query + ",CATEGORIES = '" + MakeInsertableString(Item.CategoryNames) + "'";
                }
                if (CalendarDictionary.ContainsKey("ATTENDEES") && Item.Attendees != null && Item.Attendees.Length > 0)
                {
                    query = query + ",ATTENDEES = '" + MakeInsertableString(Item.Attendees) + "'";
                }
                // ACCOUNT is written only by the update; the insert never sets it.
                if (CalendarDictionary.ContainsKey("ACCOUNT") && Item.SyncAccountName != null && Item.SyncAccountName.Length > 0)
                {
                    query = query + ",ACCOUNT = '" +  MakeInsertableString(Item.SyncAccountName) + "'";
                }
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Unlike the insert, Detail is passed to MakeInsertableString without coalescing,
                // so a to-do being updated must have a non-null Detail.
                query = String.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", MakeInsertableString(Item.Subject),MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);
                // When an alarm date is set, the task's ALARM_TYPE is forced to the literal 'Time'
                // instead of the item's AlarmType; otherwise the item's own type is written.
                if (TaskDictionary.ContainsKey("ALARM_TYPE") && Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    if (Item.AlarmTargetDate != DateTime.MinValue)
                    {
                        query += ",ALARM_TYPE='Time'";
                    }
                    else
                    {
                        query = query + ",ALARM_TYPE='" + Item.AlarmType + "'";
                    }
                }
                if (TaskDictionary.ContainsKey("ALARM_VALUE"))
                {
                    query = query + ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                }
                if (TaskDictionary.ContainsKey("PRIORITY") && Item.Priority != null && Item.Priority.Length > 0)
                {
                    query = query + ",PRIORITY='" + GetPriority(Item.PriorityType) + "'";
                }
                // Unlike the insert, there is no 'Undone' default here; an empty DoneState leaves
                // the stored state unchanged.
                if (TaskDictionary.ContainsKey("DONE_STATE") && Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    query = query + ",DONE_STATE='" + Item.DoneState + "'";
                }
                if (TaskDictionary.ContainsKey("ALARM_TIME") && Item.AlarmTargetDate != DateTime.MinValue)
                {
                    query = query + ",ALARM_TIME ='" + Item.AlarmTargetDate + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    query = query + ",RECURRENCE_TYPE= '"  + Item.RecurrenceType + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_EVERY"))
                {
                    query = query + ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_FLAG"))
                {
                    query = query + ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    query = query + ",RECURRENCE_EXPIRE_TYPE ='" + Item.RecurrenceExpireType + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
                {
                    query = query + ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_EXPIRE_DATE") && Item.RecurrenceExpireDate != DateTime.MinValue)
                {
                    query = query + ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate + "'";
                }
                if (TaskDictionary.ContainsKey("RECURRENCE_EVERY_DATE") && Item.RecurrenceEveryDate != DateTime.MinValue)
                {
                    query = query + ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate + "'";
                }
                if (TaskDictionary.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    query = query + ",SENSITIVITY = '" + Item.Sensitivity + "'";
                }
                if (TaskDictionary.ContainsKey("CATEGORIES") && Item.CategoryNames != null )
                {
                    query = query + ",CATEGORIES = '" + MakeInsertableString(Item.CategoryNames) + "'";
                }
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // A d-day update always overwrites CONTENT from Detail, which therefore must not
                // be null.
                query = String.Format("Update DDAY set CONTENT ='{0}'", MakeInsertableString(Item.Detail));
                if (DdayDictionary.ContainsKey("BASIC_DATE") && Item.StartTime != DateTime.MinValue)
                {
                    query = query + ",BASIC_DATE='" + Item.BasicDate + "'";
                }
                if (DdayDictionary.ContainsKey("BASIC_DATE_TYPE") && Item.BasicDateType != null && Item.BasicDateType.Length > 0)
                {
                    query = query + ",BASIC_DATE_TYPE='" + Item.BasicDateType + "'";
                }
                // As in the insert, only the date part of EndTime is written to TARGET_DATE.
                if (DdayDictionary.ContainsKey("TARGET_DATE") && Item.EndTime != DateTime.MinValue)
                {
                    query = query + ",TARGET_DATE='" + Item.EndTime.ToShortDateString() + "'";
                }
                if (DdayDictionary.ContainsKey("TARGET_DATE_TYPE") && Item.TargetDateType != null && Item.TargetDateType.Length > 0)
                {
                    query = query + ",TARGET_DATE_TYPE='" + Item.TargetDateType + "'";
                }
                // The update checks the schema for ALARM_BEFORETARGET_TIME, while the insert
                // checks ALARM_BEFORETARGET_VALUE; both then write the same four alarm columns.
                if (DdayDictionary.ContainsKey("ALARM_BEFORETARGET_TIME") && Item.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    query = query + ",ALARM_TYPE = '" + Item.AlarmType + "' " + ",ALARM_ALERTTYPE='" + Item.AlarmAlertType + "' " + ",ALARM_BEFORETARGET_VALUE='" + Item.AlarmBeforeTargetValue + "'";
                    query = query + ",ALARM_BEFORETARGET_TIME='" + Item.AlarmBeforeTargetTime + "'";
                }
            }
            // SUID is appended without quotes, so uri is placed into the statement exactly as
            // given; for example uri "42" gives "where SUID = 42", and an empty uri gives "where
            // id = " plus the RecordID.
            if (uri.Length > 0)
                query = query + " where SUID = " + uri;
            else
                query = query + " where id = " + Item.RecordID;

            return query;
        }

		/// <summary>
		/// Returns the text unchanged when it has no single quote, otherwise returns a copy in
		/// which each quote is replaced by the sequence '+"'"+'. For example, O'Neil becomes
		/// O'+"'"+'Neil. The argument must not be null, because IndexOf is called on it first.
		/// </summary>
		private static string MakeInsertableString(string strString)
		{
			// The IndexOf check only skips the Replace call when there is nothing to replace; both
			// paths return the same result for quote-free text.
			int pos = strString.IndexOf(@"'");

			if (pos == -1)
				return strString;
			else
			{
				string strReturn = strString;

                // Replace rewrites every occurrence at once, so two quotes in the input give two
                // inserted sequences.
                strReturn = strString.Replace(@"'", @"'+""'""+'");
				return strReturn;
			}
		}

        /// <summary>
        /// Maps the priority enum to the word stored in the PRIORITY column: HIGH gives "High", LOW
        /// gives "Low", and every other value, including any added to the enum later, gives
        /// "Normal".
        /// </summary>
        static private string GetPriority(Common.Data.PriorityEnumType priotiryType)
        {
            string priorityStr = "Normal";
            // The "Normal" initial value is always replaced by one of the three branches, so the
            // fallback lives in the final else.
            if (priotiryType == PriorityEnumType.HIGH)
            {
                priorityStr = "High";
            }
            else if (priotiryType == PriorityEnumType.LOW)
            {
                priorityStr = "Low";
            }
            else
            {
                priorityStr = "Normal";
            }
            return priorityStr;
        }
	}
}
