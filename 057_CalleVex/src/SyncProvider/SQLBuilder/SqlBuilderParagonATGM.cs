/*
 * Writes calendar items through an OleDb connection as overrides of SQLBuilderBase, choosing the
 * statement by calendar type. Schedule items get hand-built INSERT or UPDATE text against
 * CALENDAR_EVENT, with the column and value lists grown together. To-do items get their whole
 * statement from SQLGenerator, which is given the inherited _deviceConnection and the item. Both
 * paths share one execute step that logs any failure with DebugPrint and rethrows it, and each
 * method returns 1 once the statement has run.
 */
using System;
using System.Data.OleDb;
using System.Windows;
using CalleVex.Common.Data;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;

namespace SyncProvider.SQLBuilder
{
    class SqlBuilderParagonATGM : SQLBuilderBase
    {
        /// <summary>
        /// Unlike the KoreaFenriliaObex insert, Detail is stored at full length, and the ISALLDAY,
        /// alarm-before-target, recurrence-every-date and ATTENDEES columns are not written at all.
        /// </summary>
        protected override int InsertAppointment(OleDbConnection conn, CalendarItem c, string sSuid)
        {
            string szSQLResult = "";
            string szSQL = "";
            string szSQLValues = "";

            OleDbCommand cmd;
            if (c.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {

                // A null or empty sSuid leaves SUID out of the insert; any other value becomes the
                // first column.
                if (string.IsNullOrEmpty(sSuid))
                {
                    szSQL = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                    szSQLValues = string.Format("VALUES('{0}','{1}','{2}','{3}'",
                                                c.Type, MakeInsertableString(c.Subject), c.StartTime, c.EndTime);
                }
                else
                {
                    szSQL = "INSERT INTO CALENDAR_EVENT(SUID,TYPE,SUBJECT,START_DATE,END_DATE";
                    szSQLValues = string.Format("VALUES('{0}','{1}','{2}','{3}','{4}'",
                            sSuid, c.Type, MakeInsertableString(c.Subject), c.StartTime, c.EndTime);
                }

                // Optional text fields are added only when non-null and non-empty, and each one
                // adds to the column list and the value list together.
                if (c.Detail != null && c.Detail.Length != 0)
                {
                    szSQL += ",DETAIL";
                    szSQLValues += String.Format(",'{0}'", MakeInsertableString(c.Detail));
                }

                if (c.Location != null && c.Location.Length != 0)
                {
                    szSQL += ",LOCATION";
                    szSQLValues += String.Format(",'{0}'", MakeInsertableString(c.Location));
                }

                if (c.AlarmType != null && c.AlarmType.Length != 0)
                {
                    szSQL += ",ALARM_TYPE";
                    szSQLValues += String.Format(",'{0}'", c.AlarmType);
                }

                // The alarm value and the recurrence every, flag and expire value columns are
                // written for every schedule item, quoted as strings.
                szSQL += ",ALARM_VALUE";
                szSQLValues += String.Format(",'{0}'", c.AlarmMinutes);

                if (c.RecurrenceType != null && c.RecurrenceType.Length != 0)
                {
                    szSQL += ",RECURRENCE_TYPE";
                    szSQLValues += String.Format(",'{0}'", c.RecurrenceType);
                }

                szSQL += ",RECURRENCE_EVERY ";
                szSQLValues += String.Format(",'{0}'", c.RecurrenceEvery);

                szSQL += ",RECURRENCE_FLAG";
                szSQLValues += String.Format(",'{0}'", c.RecurrenceFlag);


                if (c.RecurrenceExpireType != null && c.RecurrenceExpireType.Length != 0)
                {
                    szSQL += ",RECURRENCE_EXPIRE_TYPE ";
                    szSQLValues += String.Format(",'{0}'", c.RecurrenceExpireType);
                }

                szSQL += ",RECURRENCE_EXPIRE_VALUE";
                szSQLValues += String.Format(",'{0}'", c.RecurrenceExpireValue);

                // DateTime.MinValue means unset, so the column is skipped; a set date is formatted
                // in the current culture's default form.
                if (c.RecurrenceExpireDate != DateTime.MinValue)
                {
                    szSQL += ",RECURRENCE_EXPIRE_DATE";
                    szSQLValues += String.Format(",'{0}'", c.RecurrenceExpireDate);
                }

                // The column is gated on Priority being non-empty, but its value is PriorityType
                // mapped through GetPrioritySchedule.
                if (c.Priority != null && c.Priority.Length != 0)
                {
                    szSQL += ",PRIORITY";
                    szSQLValues += String.Format(",'{0}'", GetPrioritySchedule(c.PriorityType));
                }

                if (c.DoneState != null && c.DoneState.Length != 0)
                {
                    szSQL += ",DONE_STATE";
                    szSQLValues += String.Format(",'{0}'", c.DoneState);
                }

                if (c.AlarmTargetDate != DateTime.MinValue)
                {
                    szSQL += ",ALARM_TARGET_DATE";
                    szSQLValues += String.Format(",'{0}'", c.AlarmTargetDate);
                }

                // The parentheses close inside the schedule branch, so szSQLResult is assembled
                // here only for schedule items.
                szSQL += ")";
                szSQLValues += ")";

                szSQLResult = szSQL + szSQLValues;

            }
            else if(c.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // To-do items take their full statement from SQLGenerator. sSuid is not passed to
                // it, so it has no effect on to-dos.
                szSQLResult = CalleVex.Services.DeviceDataServiceImpl.Calendar.SQLGenerator.GenerateCalendarAddQuery(_deviceConnection, c);
            }

            try
            {
                cmd = new OleDbCommand(szSQLResult, conn);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // The exception is logged and then rethrown unchanged to the caller.
                DebugPrint(e.ToString());
                throw;
            }
            return 1;

        }

        /// <summary>
        /// Detail and Location are set whenever they are non-null, so an empty string clears them.
        /// Unlike the KoreaFenriliaObex update, DONE_STATE is updated when non-empty, and ISALLDAY
        /// and ATTENDEES are not touched.
        /// </summary>
        protected override int UpdateAppointment(OleDbConnection conn, CalendarItem c, string Uri)
        {
            string szSQLUpdate = "";

            if (c.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                szSQLUpdate = String.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'",
                                            c.Type, MakeInsertableString(c.Subject), c.StartTime, c.EndTime);

                if (c.Detail != null)
                {
                    szSQLUpdate += ",DETAIL='" + MakeInsertableString(c.Detail) + "'";
                }

                if (c.Location != null)
                {
                    szSQLUpdate += ",LOCATION='" + MakeInsertableString(c.Location) + "'";
                }

                if (c.AlarmType != null && c.AlarmType.Length != 0)
                {
                    szSQLUpdate += ",ALARM_TYPE='" + c.AlarmType + "'";
                }

                szSQLUpdate += ",ALARM_VALUE='" + c.AlarmMinutes + "'";

                if (c.RecurrenceType != null && c.RecurrenceType.Length != 0)
                {
                    szSQLUpdate += ",RECURRENCE_TYPE= '" + c.RecurrenceType + "'";
                }

                szSQLUpdate += ",RECURRENCE_EVERY ='" + c.RecurrenceEvery + "'";

                szSQLUpdate += ",RECURRENCE_FLAG= '" + c.RecurrenceFlag + "'";


                if (c.RecurrenceExpireType != null && c.RecurrenceExpireType.Length != 0)
                {
                    szSQLUpdate += ",RECURRENCE_EXPIRE_TYPE ='" + c.RecurrenceExpireType + "'";
                }

                szSQLUpdate += ",RECURRENCE_EXPIRE_VALUE='" + c.RecurrenceExpireValue + "'";

                if (c.RecurrenceExpireDate != DateTime.MinValue)
                {
                    szSQLUpdate += ",RECURRENCE_EXPIRE_DATE='" + c.RecurrenceExpireDate + "'";
                }

                if (c.Priority != null && c.Priority.Length != 0)
                {
                    szSQLUpdate += ",PRIORITY='" + GetPrioritySchedule(c.PriorityType) + "'";
                }

                if (c.DoneState != null && c.DoneState.Length != 0)
                {
                    szSQLUpdate += ",DONE_STATE='" + c.DoneState + "'";
                }

                if (c.AlarmTargetDate != DateTime.MinValue)
                {
                    szSQLUpdate += ",ALARM_TARGET_DATE='" + c.AlarmTargetDate + "'";
                }

                // The ? placeholder is filled in later from Uri, inside the try block.
                szSQLUpdate += " where SUID = ?";

             }
            else if (c.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // For to-do items Uri is passed into the generator instead of being bound as a
                // parameter.
                szSQLUpdate = CalleVex.Services.DeviceDataServiceImpl.Calendar.SQLGenerator.GenerateCalendarUpdatenQuery(_deviceConnection, c, Uri);
            }

            try
            {
                OleDbCommand cmd = new OleDbCommand(szSQLUpdate, conn);
                // Only the schedule statement contains the ? placeholder, so the SUID parameter is
                // bound just for that type. A null Uri goes in as DBNull, which matches no row.
                if (c.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
                {
                    cmd.Parameters.AddWithValue("@SUID", (object)Uri ?? DBNull.Value);
                }
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // A failure in either path is logged with DebugPrint and then rethrown.
                DebugPrint(e.ToString());
                throw;
            }
            // The result is 1 whenever execution succeeds, regardless of how many rows were
            // affected.
            return 1;
        }
    }
}
