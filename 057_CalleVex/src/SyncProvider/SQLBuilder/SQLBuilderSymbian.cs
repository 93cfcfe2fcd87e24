/*
 * Builds and runs OLE DB SQL that writes calendar records to the CALENDAR_EVENT, TASK and DDAY
 * tables. InsertAppointment grows a column list and a value list side by side, adding an optional
 * column only when its source string is non-empty or its date is not DateTime.MinValue.
 * UpdateAppointment assembles a SET clause per calendar type and binds only the row key as a
 * parameter. Every value is embedded as a quoted literal, text through the base class's
 * MakeInsertableString and dates through their default ToString, so the date text follows the
 * current culture. Both methods return 1 after executing.
 */
using System;
using System.Data.OleDb;
using CalleVex.Sync;

namespace SyncProvider.SQLBuilder
{
    public class SQLBuilderSymbian : SQLBuilderBase
    {
        /// <summary>
        /// Schedule items go to CALENDAR_EVENT and to-do items go to TASK; any other calendar type
        /// adds no columns.
        /// </summary>
        protected override int InsertAppointment(OleDbConnection conn, CalleVex.Common.Data.CalendarItem c, string sSuid)
        {
            string sSQL = "";
            string sIn = "";
            string sValue = "";
            OleDbCommand cmd;

            if (c.CalendarType == CalleVex.Common.Data.CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                // Each column name is added to sIn in the same step as its value is added to
                // sValue, which keeps the two lists in the same order; for a schedule with only a
                // detail set, DETAIL follows END_DATE and its value follows the end date literal.
                sIn += "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                sValue += string.Format("VALUES('{0}','{1}','{2}','{3}'", ToLiteral(c.Type),
                    MakeInsertableString(c.Subject), c.StartTime, c.EndTime);

                if (c.Detail != null && c.Detail.Length > 0)
                {
                    sIn += ",DETAIL";
                    sValue += ",'" + MakeInsertableString(c.Detail) + "'";
                }
                if (c.Location != null && c.Location.Length > 0)
                {
                    sIn += ",LOCATION";
                    sValue += ",'" + MakeInsertableString(c.Location) + "'";
                }

                if (c.AlarmType != null && c.AlarmType.Length > 0)
                {
                    sIn += ",ALARM_TYPE";
                    sValue += ",'" + ToLiteral(c.AlarmType) + "'";
                }

                if (c.RecurrenceType != null && c.RecurrenceType.Length > 0)
                {
                    sIn += ",RECURRENCE_TYPE";
                    sValue += ",'" + ToLiteral(c.RecurrenceType) + "'";
                }
                // RECURRENCE_EVERY, RECURRENCE_FLAG and RECURRENCE_EXPIRE_VALUE are always
                // written; ToLiteral turns null into an empty string, so such a value is stored as
                // ''.
                sIn += ",RECURRENCE_EVERY ";
                sValue += ",'" + ToLiteral(c.RecurrenceEvery) + "'";

                sIn += ",RECURRENCE_FLAG";
                sValue += ",'" + ToLiteral(c.RecurrenceFlag) + "'";

                if (c.RecurrenceExpireType != null && c.RecurrenceExpireType.Length > 0)
                {
                    sIn += ",RECURRENCE_EXPIRE_TYPE ";
                    sValue += ",'" + ToLiteral(c.RecurrenceExpireType) + "'";
                }

                sIn += ",RECURRENCE_EXPIRE_VALUE";
                sValue += ",'" + ToLiteral(c.RecurrenceExpireValue) + "'";

                // DateTime.MinValue marks an unset date, and that column is left out of the
                // insert.
                if (c.RecurrenceExpireDate != System.DateTime.MinValue)
                {
                    sIn += ",RECURRENCE_EXPIRE_DATE";
                    sValue += ",'" + c.RecurrenceExpireDate + "'";
                }

                // Priority, done state, date types and holiday flag are fixed constants for new
                // events, not taken from the item.
                sIn += ",PRIORITY";
                sValue += ",'" + "1" + "'";

                sIn += ",DONE_STATE";
                sValue += ",'" + "0" + "'";

                sIn += ",ISALLDAY";
                // Boolean.ToString gives "True" or "False", stored upper-cased as TRUE or FALSE.
                sValue += ",'" + c.IsAllDay.ToString().ToUpper() + "'";

                sIn += ",START_DATE_TYPE";
                sValue += ",'" + "SOLAR" + "'";

                sIn += ",END_DATE_TYPE";
                sValue += ",'" + "SOLAR" + "'";

                sIn += ",ISHOLIDAY";
                sValue += ",'" + "UNSET" + "'";

                if (c.AlarmTargetDate != System.DateTime.MinValue)
                {
                    sIn += ",ALARM_TARGET_DATE";
                    sValue += ",'" + c.AlarmTargetDate + "'";
                }

                sIn += ",ALARM_BEFORETARGET_VALUE ";
                sValue += ",'" + ToLiteral(c.AlarmBeforeTargetValue) + "'";

                if (c.AlarmBeforeTargetTime != System.DateTime.MinValue)
                {
                    sIn += ",ALARM_BEFORETARGET_TIME ";
                    sValue += ",'" + c.AlarmBeforeTargetTime + "'";
                }

                if (c.RecurrenceEveryDate != System.DateTime.MinValue)
                {
                    sIn += ",RECURRENCE_EVERY_DATE ";
                    sValue += ",'" + c.RecurrenceEveryDate + "'";
                }

            }
            else if (c.CalendarType == CalleVex.Common.Data.CalendarEnumType.CALENDARTYPE_TODO)
            {
                sIn += "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
                sValue += string.Format("VALUES('{0}','{1}','{2}','{3}'", MakeInsertableString(c.Subject), 
                    MakeInsertableString(c.Detail), c.StartTime, c.EndTime);

                // When any alarm type is present, the stored type is the literal "Time" whatever
                // the item holds, while ALARM_VALUE is always written from AlarmMinutes.
                if (c.AlarmType != null && c.AlarmType.Length > 0)
                {
                    sIn += ",ALARM_TYPE";
                    sValue += ",'" + "Time" + "'";
                }
                sIn += ",ALARM_VALUE";
                sValue += ",'" + c.AlarmMinutes + "'";

                if (c.Priority != null && c.Priority.Length > 0)
                {
                    sIn += ",PRIORITY";
                    sValue += ",'" + ToLiteral(GetPriority(c.PriorityType)) + "'";
                }

                if (c.DoneState != null && c.DoneState.Length > 0)
                {
                    sIn += ",DONE_STATE";
                    sValue += ",'" + ToLiteral(c.DoneState) + "'";
                }

                if (c.AlarmTargetDate != System.DateTime.MinValue)
                {
                    sIn += ",ALARM_TIME ";
                    sValue += ",'" + c.AlarmTargetDate + "'";
                }               
            }

            // Closes both lists and joins them into one statement of the form "INSERT INTO
            // T(...)VALUES(...)".
            sIn += ")";
            sValue += ")";
            sSQL = sIn + sValue;
            cmd = new OleDbCommand(sSQL, conn);
            cmd.ExecuteNonQuery();

            return 1;
        }

        /// <summary>
        /// Convert.ToString returns an empty string for null, so a null field becomes '' rather
        /// than throwing.
        /// </summary>
        private string ToLiteral(object value)
        {
            return MakeInsertableString(Convert.ToString(value));
        }

        /// <summary>
        /// Schedule and d-day rows are found by SUID equal to Uri, while task rows are found by id
        /// equal to RecordID.
        /// </summary>
        protected override int UpdateAppointment(OleDbConnection conn, CalleVex.Common.Data.CalendarItem c, string Uri)
        {
            string sSQL = "";
            object keyValue = null;

            if (c.CalendarType == CalleVex.Common.Data.CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                string sFirst = string.Format("TYPE = '{0}', SUBJECT = '{1}', START_DATE = '{2}', END_DATE = '{3}', ALARM_TYPE='{4}'", ToLiteral(c.Type), 
                    MakeInsertableString(c.Subject), c.StartTime, c.EndTime, ToLiteral(c.AlarmType));

                // A zero or negative alarm value leaves the stored ALARM_VALUE unchanged.
                if (c.AlarmMinutes > 0)
                {
                    sFirst += string.Format(", ALARM_VALUE='{0}'", c.AlarmMinutes);
                }
                string sSecond = string.Format("RECURRENCE_TYPE = '{0}'", ToLiteral(c.RecurrenceType));
                
                // With RecurrenceType "0" only RECURRENCE_TYPE is updated and the other recurrence
                // columns keep their old values; a null RecurrenceType is not "0", so all of them
                // are written.
                if (c.RecurrenceType != "0")
                {
                    sSecond += string.Format(", RECURRENCE_EVERY = '{0}', RECURRENCE_FLAG='{1}', RECURRENCE_EXPIRE_TYPE='{2}', RECURRENCE_EXPIRE_VALUE = '{3}', RECURRENCE_EXPIRE_DATE = '{4}'",
                        ToLiteral(c.RecurrenceEvery), ToLiteral(c.RecurrenceFlag), ToLiteral(c.RecurrenceExpireType), ToLiteral(c.RecurrenceExpireValue), c.RecurrenceExpireDate);
                }

                // PRIORITY is always set to 1, and an empty done state is written as "0".
                string sThird = string.Format(" PRIORITY='{0}', DONE_STATE='{1}'", "1", string.IsNullOrEmpty(c.DoneState) ? "0": ToLiteral(c.DoneState));
                string sFourth = string.Format(" ISALLDAY = '{0}', ALARM_TARGET_DATE = '{1}'", c.IsAllDay.ToString().ToUpper(), c.AlarmTargetDate);
                // The four pieces are joined with commas; the leading spaces in the third and
                // fourth pieces are harmless in SQL.
                sSQL = string.Format("Update CALENDAR_EVENT set {0},{1},{2},{3} where SUID = ?", sFirst, sSecond, sThird, sFourth);
                keyValue = Uri;
            }
            else if (c.CalendarType == CalleVex.Common.Data.CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Task updates write every column unconditionally, including dates that may be
                // DateTime.MinValue.
                sSQL = string.Format("Update TASK set SUBJECT = '{0}', DETAIL = '{1}', START_DATE = '{2}', END_DATE = '{3}', ALARM_TYPE ='{4}', PRIORITY = '{5}', DONE_STATE = '{6}', ALARM_TIME='{7}' where id = ?", 
                    MakeInsertableString(c.Subject), MakeInsertableString(c.Detail), c.StartTime, c.EndTime, ToLiteral(c.AlarmType), ToLiteral(GetPriority(c.PriorityType)), ToLiteral(c.DoneState), c.AlarmTargetDate);
                keyValue = c.RecordID;
            }
            else if (c.CalendarType == CalleVex.Common.Data.CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // For d-days, Detail is stored as CONTENT, StartTime as BASIC_DATE and EndTime as
                // TARGET_DATE.
                string sSaturation = string.Format("CONTENT = '{0}', BASIC_DATE = '{1}', BASIC_DATE_TYPE = '{2}', TARGET_DATE = '{3}', TARGET_DATE_TYPE = '{4}'",
                    MakeInsertableString(c.Detail), c.StartTime, ToLiteral(c.BasicDateType), c.EndTime, ToLiteral(c.TargetDateType));
                string sLightness = string.Format("ALARM_TYPE = '{0}', ALARM_VALUE = '{1}', ALARM_ALERTTYPE = '{2}', ALARM_BEFORETARGET_VALUE = '{3}', ALARM_BEFORETARGET_TIME = '{4}'",
                    ToLiteral(c.AlarmType), c.AlarmMinutes, ToLiteral(c.AlarmAlertType), ToLiteral(c.AlarmBeforeTargetValue), c.AlarmBeforeTargetTime);
                string sDateColor = string.Format("ALERT_TYPE = '{0}', SAVE_TIME = '{1}'", ToLiteral(c.AlertType), ToLiteral(c.SavedTime));                

                sSQL = string.Format("Update DDAY set {0}, {1}, {2} where SUID = ?", sSaturation, sLightness, sDateColor);
                keyValue = Uri;
            }
            try
            {
                OleDbCommand cmd = new OleDbCommand(sSQL, conn);
                // OLE DB binds "?" placeholders by position, so the parameter name does not
                // matter; only the key is bound, since all other values are already inlined as
                // literals.
                if (sSQL.Length > 0)
                {
                    cmd.Parameters.AddWithValue("?", keyValue);
                }
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                SyncHelper.DebugPrint(ex.ToString());
                // A bare throw keeps the original stack trace after logging.
                throw;
            }
            // Returns 1 whatever the number of affected rows, including zero when no row has the
            // key.
            return 1;
        }
    }
}
