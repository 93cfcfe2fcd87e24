/*
 * Builds and runs OLE DB statements that add or change rows in CALENDAR_EVENT. For schedule
 * entries the SQL is assembled column by column: each included column appends its name, a "?"
 * placeholder and its value in the same step, so the placeholders and the values list stay in the
 * same order for positional binding. To-do entries take their SQL from SQLGenerator and bind no
 * parameters. Both methods log and rethrow execution failures and otherwise return 1.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

using CalleVex.Common.Data;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;

namespace SyncProvider.SQLBuilder
{
    public class SqlBuilderObex : SQLBuilderBase
    {
        #region Calendar
        protected override int InsertAppointment(OleDbConnection conn, CalendarItem c, string sSuid)
        {
            string sql = "";
            List<string> values = new List<string>();

            // sql_head gathers the column list and sql_foot the matching placeholders; joined at
            // the end they read "INSERT INTO CALENDAR_EVENT(TYPE,...)VALUES(?,...)".
            string sql_head = "";
            string sql_foot = "";

            // Only general and to-do entries produce SQL. For any other type the statement stays
            // empty and the failure is logged and rethrown by the catch below.
            if (c.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                sql_head = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                sql_foot = "VALUES(?,?,?,?";
                AddValue(values, c.Type);
                AddValue(values, c.Subject);
                AddValue(values, c.StartTime);
                AddValue(values, c.EndTime);

                // Text columns such as DETAIL and LOCATION are included only when non-empty, so a
                // null or empty value leaves the column out of the insert entirely.
                if (c.Detail != null && c.Detail.Length > 0)
                {
                    sql_head = sql_head + ",DETAIL";
                    sql_foot = sql_foot + ",?";
                    AddValue(values, c.Detail);
                }

                if (c.Location != null && c.Location.Length > 0)
                {
                    sql_head = sql_head + ",LOCATION";
                    sql_foot = sql_foot + ",?";
                    AddValue(values, c.Location);
                }

                if (c.AlarmType != null && c.AlarmType.Length > 0)
                {
                    sql_head = sql_head + ",ALARM_TYPE";
                    sql_foot = sql_foot + ",?";
                    AddValue(values, c.AlarmType);
                }

                // ALARM_VALUE is always written, even when ALARM_TYPE was skipped, because its
                // value comes from AlarmMinutes rather than from a text field.
                sql_head = sql_head + ",ALARM_VALUE";
                sql_foot = sql_foot + ",?";
                AddValue(values, c.AlarmMinutes);

                if (c.RecurrenceType != null && c.RecurrenceType.Length > 0)
                {
                    sql_head = sql_head + ",RECURRENCE_TYPE";
                    sql_foot = sql_foot + ",?";
                    AddValue(values, c.RecurrenceType);
                }
                sql_head = sql_head + ",RECURRENCE_EVERY ";

                sql_foot = sql_foot + ",?";
                AddValue(values, c.RecurrenceEvery);
                sql_head = sql_head + ",RECURRENCE_FLAG";
                sql_foot = sql_foot + ",?";
                AddValue(values, c.RecurrenceFlag);

                if (c.RecurrenceExpireType != null && c.RecurrenceExpireType.Length > 0)
                {
                    sql_head = sql_head + ",RECURRENCE_EXPIRE_TYPE ";
                    sql_foot = sql_foot + ",?";
                    AddValue(values, c.RecurrenceExpireType);
                }

                sql_head = sql_head + ",RECURRENCE_EXPIRE_VALUE";
                sql_foot = sql_foot + ",?";
                AddValue(values, c.RecurrenceExpireValue);

                // DateTime.MinValue is treated as "no date", so unset dates add no column and no
                // parameter.
                if (c.RecurrenceExpireDate != DateTime.MinValue)
                {
                    sql_head = sql_head + ",RECURRENCE_EXPIRE_DATE";
                    sql_foot = sql_foot + ",?";
                    AddValue(values, c.RecurrenceExpireDate);
                }

                if (c.Priority != null && c.Priority.Length > 0)
                {
                    sql_head = sql_head + ",PRIORITY";
                    sql_foot = sql_foot + ",?";
                    // Whether PRIORITY is written depends on the Priority text, but the stored
                    // value is PriorityType mapped through GetPrioritySchedule.
                    AddValue(values, SQLBuilderBase.GetPrioritySchedule(c.PriorityType));
                }

                sql_head = sql_head + ",ISALLDAY";
                sql_foot = sql_foot + ",?";
                // bool.ToString gives "True" or "False", so the column receives "TRUE" or "FALSE".
                AddValue(values, c.IsAllDay.ToString().ToUpper());

                if (c.AlarmTargetDate != DateTime.MinValue)
                {
                    sql_head = sql_head + ",ALARM_TARGET_DATE";
                    sql_foot = sql_foot + ",?";
                    AddValue(values, c.AlarmTargetDate);
                }

                sql_head = sql_head + ",ALARM_BEFORETARGET_VALUE ";
                sql_foot = sql_foot + ",?";
                AddValue(values, c.AlarmBeforeTargetValue);

                if (c.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    sql_head = sql_head + ",ALARM_BEFORETARGET_TIME ";
                    sql_foot = sql_foot + ",?";
                    AddValue(values, c.AlarmBeforeTargetTime);
                }

                if (c.RecurrenceEveryDate != DateTime.MinValue)
                {
                    sql_head = sql_head + ",RECURRENCE_EVERY_DATE ";
                    sql_foot = sql_foot + ",?";
                    AddValue(values, c.RecurrenceEveryDate);
                }

                // Both parts are closed together; because every column was added with exactly one
                // "?" and one value, the placeholder count equals values.Count.
                sql_head = sql_head + ")";
                sql_foot = sql_foot + ")";
               
                sql = sql_head + sql_foot;
            }
            else if (c.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // values stays empty on this path, so the generated query runs with no bound
                // parameters.
                sql = SQLGenerator.GenerateCalendarAddQuery(_deviceConnection, c);
            }

            // Failures are logged and rethrown, so the method returns 1 only when the statement
            // ran.
            try
            {
                OleDbCommand command = new OleDbCommand(sql, conn);
                // OLE DB binds parameters by position and ignores the "?" name, so the insertion
                // order of values must match the placeholders; every value is bound as a string
                // produced by AddValue.
                foreach (string value in values)
                {
                    command.Parameters.AddWithValue("?", value);
                }
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                DebugPrint(ex.ToString());
                throw;
            }

            return 1;
        }

        protected override int UpdateAppointment(OleDbConnection conn, CalendarItem c, string Uri)
        {
            string sql = "";
            List<string> values = new List<string>();
            //	Make update query
            if (c.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                
                sql = @"Update CALENDAR_EVENT set TYPE = ?, SUBJECT = ?, START_DATE=?,END_DATE=?";
                AddValue(values, c.Type);
                AddValue(values, c.Subject);
                AddValue(values, c.StartTime);
                AddValue(values, c.EndTime);

                // Unlike the insert, DETAIL and LOCATION are set whenever they are non-null, so an
                // empty string overwrites the stored text with an empty one.
                if (c.Detail != null)
                {
                    sql = sql + ",DETAIL=?";
                    AddValue(values, c.Detail);
                }
                if (c.Location != null )
                {
                    sql = sql + ",LOCATION=?";
                    AddValue(values, c.Location);
                }

                if (c.AlarmType != null && c.AlarmType.Length > 0)
                {
                sql = sql + ",ALARM_TYPE=?";
                AddValue(values, c.AlarmType);
                }
            
                    sql = sql + ",ALARM_VALUE=?";
                    AddValue(values, c.AlarmMinutes);

                if (c.RecurrenceType != null && c.RecurrenceType.Length > 0)
                {
                    sql = sql + ",RECURRENCE_TYPE= ?";
                    AddValue(values, c.RecurrenceType);
                }

                 sql = sql + ",RECURRENCE_EVERY =?";
                 AddValue(values, c.RecurrenceEvery);
                 sql = sql + ",RECURRENCE_FLAG= ?";
                 AddValue(values, c.RecurrenceFlag);


                if (c.RecurrenceExpireType != null && c.RecurrenceExpireType.Length > 0)
                {
                    sql = sql + ",RECURRENCE_EXPIRE_TYPE =?";
                    AddValue(values, c.RecurrenceExpireType);
                }

                sql = sql + ",RECURRENCE_EXPIRE_VALUE=?";
                AddValue(values, c.RecurrenceExpireValue);

                if (c.RecurrenceExpireDate != DateTime.MinValue)
                {
                    sql = sql + ",RECURRENCE_EXPIRE_DATE=?";
                    AddValue(values, c.RecurrenceExpireDate);
                }

                if (c.Priority != null && c.Priority.Length > 0)
                {
                    sql = sql + ",PRIORITY=?";
                    AddValue(values, SQLBuilderBase.GetPrioritySchedule(c.PriorityType));
                }

                // DONE_STATE is written only by the update path, and only when it is non-empty.
                if (c.DoneState != null && c.DoneState.Length > 0)
                {
                    sql = sql + ",DONE_STATE=?";
                    AddValue(values, c.DoneState);
                }

                 sql = sql + ",ISALLDAY=?";
                 AddValue(values, c.IsAllDay.ToString().ToUpper());

                if (c.AlarmTargetDate != DateTime.MinValue)
                {
                    sql = sql + ",ALARM_TARGET_DATE=?";
                    AddValue(values, c.AlarmTargetDate);
                }

                sql = sql + ",ALARM_BEFORETARGET_VALUE =?";
                AddValue(values, c.AlarmBeforeTargetValue);

                if (c.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    sql = sql + ",ALARM_BEFORETARGET_TIME =?";
                    AddValue(values, c.AlarmBeforeTargetTime);
                }

                if (c.RecurrenceEveryDate != DateTime.MinValue)
                {
                    sql = sql + ",RECURRENCE_EVERY_DATE =?";
                    AddValue(values, c.RecurrenceEveryDate);
                }

                long suid;
                // The SUID is concatenated into the WHERE clause rather than bound, but as a
                // parsed long only digits and a sign reach the SQL, e.g. "42" gives " where SUID =
                // 42". A non-numeric Uri is logged and the method returns 1 without running any
                // statement.
                if (!long.TryParse(Uri, out suid))
                {
                    DebugPrint("Invalid SUID for calendar update");
                    return 1;
                }
                sql = sql + " where SUID = " + suid;
            }
            else if (c.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // The to-do path passes Uri to the generator unparsed and binds no parameters.
                sql = SQLGenerator.GenerateCalendarUpdatenQuery(_deviceConnection, c, Uri);
            }

            try
            {
                OleDbCommand command = new OleDbCommand(sql, conn);
                foreach (string value in values)
                {
                    command.Parameters.AddWithValue("?", value);
                }
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                DebugPrint(ex.ToString());
                throw;
            }

            return 1;
        }

        private static void AddValue(List<string> values, object value)
        {
            // Convert.ToString turns null into an empty string and formats DateTime and numbers
            // with the current culture, so the text bound for date columns follows that culture.
            values.Add(Convert.ToString(value));
        }
        #endregion

    }
}
