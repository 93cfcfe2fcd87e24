/*
 * Builds and runs INSERT and UPDATE statements for calendar items. Schedule items go to the
 * CALENDAR_EVENT table and D-day items go to DDAY. Each statement is built by joining strings.
 * Optional columns are added only when the item carries a value: a null or empty string, or
 * DateTime.MinValue, means unset. String values pass through MakeInsertableString. Dates and
 * numbers are embedded through their default ToString, so their text follows the current culture.
 * Insert runs the text as is; update binds the row's SUID as its only parameter. Both methods
 * return 1 once the command has run, and any OleDb exception propagates to the caller.
 */
using System;
using System.Security.Cryptography;
using System.Data.OleDb;

using CalleVex.Common.Data;

namespace SyncProvider.SQLBuilder
{
    public class SQLBuilderKR : SQLBuilderBase
    {
        protected override int InsertAppointment(OleDbConnection conn, CalendarItem c, string sSuid)
        {
            string sSQL = "";

            // Temp1 collects the column list and Temp2 the values list; each column appended to
            // Temp1 has its value appended to Temp2 in the same step, keeping positions aligned.
            string Temp1 = "";
            string Temp2 = "";
            if (c.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE) // Appointment
            {
                // The SUBJECT column takes Detail, falling back to Subject when Detail is null or
                // empty, and to an empty string when both are null.
                string detail = c.Detail ?? string.Empty;
                if (string.IsNullOrEmpty(c.Detail) && c.Subject != null)
                {
                    detail = c.Subject;
                }
                Temp1 = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                // The subject text is cut to at most 255 characters: a 300-character detail keeps
                // its first 255, and a 10-character one is kept whole.
                Temp2 = string.Format("VALUES('{0}','{1}','{2}','{3}'", c.Type, MakeInsertableString(detail.Substring(0, Math.Min(detail.Length, 255))), c.StartTime, c.EndTime);

                // Optional string columns are left out when null or empty, so the table's own
                // default applies to them on insert.
                if (c.RecurrenceType != null && c.RecurrenceType.Length != 0)
                {
                    Temp1 += ",RECURRENCE_TYPE";
                    Temp2 += ",'" + MakeInsertableString(c.RecurrenceType) + "'";
                }
                // The recurrence count and flag are always written, even when no recurrence type
                // is given.
                Temp1 += ",RECURRENCE_EVERY";
                Temp2 += ",'" + c.RecurrenceEvery + "'";
                Temp1 += ",RECURRENCE_FLAG";
                Temp2 += ",'" + c.RecurrenceFlag + "'";
                if (c.RecurrenceExpireType != null && c.RecurrenceExpireType.Length != 0)
                {
                    Temp1 += ",RECURRENCE_EXPIRE_TYPE";
                    Temp2 += ",'" + MakeInsertableString(c.RecurrenceExpireType) + "'";
                }
                Temp1 += ",RECURRENCE_EXPIRE_VALUE";
                Temp2 += ",'" + c.RecurrenceExpireValue + "'";
                // DateTime.MinValue stands for "no date", so the column is omitted rather than
                // storing that value.
                if (c.RecurrenceExpireDate != DateTime.MinValue)
                {
                    Temp1 += ",RECURRENCE_EXPIRE_DATE";
                    Temp2 += ",'" + c.RecurrenceExpireDate + "'";
                }
                if (c.AlarmType != null && c.AlarmType.Length != 0)
                {
                    Temp1 += ",ALARM_TYPE";
                    Temp2 += ",'" + MakeInsertableString(c.AlarmType) + "'";
                }
                if (c.AlarmTargetDate != DateTime.MinValue)
                {
                    Temp1 += ",ALARM_TARGET_DATE";
                    Temp2 += ",'" + c.AlarmTargetDate + "'";
                }
                Temp1 += ",ALARM_VALUE";
                Temp2 += ",'" + c.AlarmMinutes + "'";
                Temp1 += ",ALARM_BEFORETARGET_VALUE";
                Temp2 += ",'" + c.AlarmBeforeTargetValue + "'";
                if (c.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    Temp1 += ",ALARM_BEFORETARGET_TIME";
                    Temp2 += ",'" + c.AlarmBeforeTargetTime + "'";
                }
                if (c.IsHoliday != null && c.IsHoliday.Length != 0)
                {
                    Temp1 += ",ISHOLIDAY";
                    Temp2 += ",'" + MakeInsertableString(c.IsHoliday) + "'";
                }
                if (c.IconType != null && c.IconType.Length > 0)
                {
                    Temp1 += ",ICON_TYPE";
                    Temp2 += ",'" + MakeInsertableString(c.IconType) + "'";
                }
                if (c.DateType != null && c.DateType.Length > 0)
                {
                    Temp1 += ",START_DATE_TYPE";
                    // One DateType, upper-cased, fills both the start and end date-type columns.
                    Temp2 += ",'" + MakeInsertableString(c.DateType.ToUpper()) + "'";
                    Temp1 += ",END_DATE_TYPE";
                    Temp2 += ",'" + MakeInsertableString(c.DateType.ToUpper()) + "'";
                }

            }
            else if (c.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY) // Dday
            {

                Temp1 = "INSERT INTO DDAY(CONTENT";
                // CONTENT takes Detail, or an empty string when Detail is null; Subject is not
                // used for D-day items.
                Temp2 = string.Format("VALUES('{0}'", MakeInsertableString(c.Detail ?? string.Empty));
                if (c.StartTime != DateTime.MinValue)
                {
                    Temp1 += ",BASIC_DATE";
                    Temp2 += ",'" + c.BasicDate + "'";
                }
                if (c.BasicDateType != null && c.BasicDateType.Length != 0)
                {
                    Temp1 += ",BASIC_DATE_TYPE";
                    Temp2 += ",'" + MakeInsertableString(c.BasicDateType) + "'";
                }
                if (c.EndTime != DateTime.MinValue)
                {
                    Temp1 += ",TARGET_DATE";
                    // Only the date part of EndTime is stored, in the culture's short-date form.
                    Temp2 += ",'" + c.EndTime.ToShortDateString() + "'";
                }
                if (c.TargetDateType != null && c.TargetDateType.Length != 0)
                {
                    Temp1 += ",TARGET_DATE_TYPE";
                    Temp2 += ",'" + MakeInsertableString(c.TargetDateType) + "'";
                }
                // The four D-day alarm columns are written together only when a before-target time
                // is set; a null AlarmType is written as an empty string.
                if (c.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    Temp1 += ",ALARM_TYPE,ALARM_ALERTTYPE,ALARM_BEFORETARGET_VALUE";
                    Temp2 += ",'" + MakeInsertableString(c.AlarmType ?? string.Empty) + "','" + c.AlarmAlertType + "','" + c.AlarmBeforeTargetValue + "'";
                    Temp1 += ",ALARM_BEFORETARGET_TIME";
                    Temp2 += ",'" + c.AlarmBeforeTargetTime + "'";
                }
            }

            Temp1 += ")";
            Temp2 += ")";
            // Closing both lists and joining them gives text of the form INSERT INTO
            // DDAY(CONTENT,...)VALUES('...',...).
            sSQL = Temp1 + Temp2;
            OleDbCommand OleDbCB = new OleDbCommand(sSQL, conn);
            OleDbCB.ExecuteNonQuery();

            // Returns 1 whenever the command runs without throwing, regardless of the row count it
            // reports.
            return 1;
        }

        /// <summary>
        /// Uri is the SUID of the row to change; it is bound as a parameter, not joined into the
        /// text.
        /// </summary>
        protected override int UpdateAppointment(OleDbConnection conn, CalendarItem c, string Uri)
        {
            string sSQL = "";
            if (c.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE) // Appointment
            {
                string detail = c.Detail ?? string.Empty;
                if (string.IsNullOrEmpty(c.Detail) && c.Subject != null)
                {
                    detail = c.Subject;
                }
                // Same Subject fallback and 255-character cut as the insert, so both paths store
                // the same text for a given item.
                sSQL = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", c.Type, MakeInsertableString(detail.Substring(0, Math.Min(detail.Length, 255))), c.StartTime, c.EndTime);

                // Optional columns left out of the SET list keep their stored values instead of
                // being cleared.
                if (c.RecurrenceType != null && c.RecurrenceType.Length != 0)
                {
                    sSQL += ",RECURRENCE_TYPE = '" + MakeInsertableString(c.RecurrenceType) + "'";
                }
                sSQL += ",RECURRENCE_EVERY='" + c.RecurrenceEvery + "'";
                sSQL += ",RECURRENCE_FLAG='" + c.RecurrenceFlag + "'";
                if (c.RecurrenceExpireType != null && c.RecurrenceExpireType.Length != 0)
                {
                    sSQL += ",RECURRENCE_EXPIRE_TYPE='" + MakeInsertableString(c.RecurrenceExpireType) + "'";
                }
                sSQL += ",RECURRENCE_EXPIRE_VALUE= '" + c.RecurrenceExpireValue + "'";
                if (c.RecurrenceExpireDate != DateTime.MinValue)
                {
                    sSQL += ",RECURRENCE_EXPIRE_DATE='" + c.RecurrenceExpireDate + "'";
                }
                if (c.AlarmType != null && c.AlarmType.Length != 0)
                {
                    sSQL += ",ALARM_TYPE='" + MakeInsertableString(c.AlarmType) + "'";
                }
                if (c.AlarmTargetDate != DateTime.MinValue)
                {
                    sSQL += ",ALARM_TARGET_DATE='" + c.AlarmTargetDate + "'";

                }
                sSQL += ",ALARM_VALUE='" + c.AlarmMinutes + "'";
                sSQL += ",ALARM_BEFORETARGET_VALUE='" + c.AlarmBeforeTargetValue + "'";
                if (c.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    sSQL += ",ALARM_BEFORETARGET_TIME='" + c.AlarmBeforeTargetTime + "'";
                }
                if (c.IsHoliday != null && c.IsHoliday.Length != 0)
                {
                    sSQL += ",ISHOLIDAY='" + MakeInsertableString(c.IsHoliday) + "'";
                }
                // Unlike the insert, the update never writes START_DATE_TYPE or END_DATE_TYPE, so
                // those keep the values set when the row was inserted.
                if (c.IconType != null && c.IconType.Length > 0)
                {
                    sSQL += ",ICON_TYPE='" + MakeInsertableString(c.IconType) + "'";
                }
            }
            else if (c.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY) //D-Day
            {
                sSQL = string.Format("Update DDAY set CONTENT ='{0}'", MakeInsertableString(c.Detail ?? string.Empty));
                if (c.StartTime != DateTime.MinValue)
                {
                    sSQL += ",BASIC_DATE='" + c.BasicDate + "'";
                }
                if (c.BasicDateType != null && c.BasicDateType.Length != 0)
                {
                    sSQL += ",BASIC_DATE_TYPE='" + MakeInsertableString(c.BasicDateType) + "'";
                }
                if (c.EndTime != DateTime.MinValue)
                {
                    sSQL += ",TARGET_DATE='" + c.EndTime.ToShortDateString() + "'";
                }
                if (c.TargetDateType != null && c.TargetDateType.Length != 0)
                {
                    sSQL += ",TARGET_DATE_TYPE='" + MakeInsertableString(c.TargetDateType) + "'";
                }
                // As in the insert, the D-day alarm columns change only when a before-target time
                // is set.
                if (c.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    sSQL += ",ALARM_TYPE = '" + MakeInsertableString(c.AlarmType ?? string.Empty) + "' ,ALARM_ALERTTYPE='" + c.AlarmAlertType + "' ,ALARM_BEFORETARGET_VALUE='" + c.AlarmBeforeTargetValue + "'";
                    sSQL += ",ALARM_BEFORETARGET_TIME='" + c.AlarmBeforeTargetTime + "'";
                }
            }
            // OleDb parameters are positional, so the "SUID" name below is only a label; the value
            // fills the single "?" in this WHERE clause for either table.
            sSQL += " where SUID = ?";
            OleDbCommand objCmd = new OleDbCommand(sSQL, conn);
            objCmd.Parameters.AddWithValue("SUID", Uri);
            objCmd.ExecuteNonQuery();

            return 1;
        }
    }
}
