/*
 * Builds SQL INSERT and UPDATE statement text for calendar items, picking the CALENDAR_EVENT, TASK
 * or DDAY table from the item's CalendarType. Both builders first ask
 * PIMSDBHandler.GetSchemaDictionary to fill one dictionary per table for the given connection.
 * They then add a column only when that dictionary has the key and, for most columns, when the
 * item holds a value. Text values pass through MakeInsertableString or EscapeValue, which double
 * single quotes, and priorities are turned into words or digits by GetPriority and
 * GetPrioritySchedule. The statement is returned as a string and not run here; building it can
 * also set Item.AlarmMinutes to zero on the caller's item.
 */
using System;
using System.Collections.Generic;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Services.DeviceDataServiceImpl;
using CalleVex.Services.DeviceDataServiceImpl.Calendar;

namespace CalleVex.Services.DeviceDataServiceImpl.Calendar
{
    /// <summary>
    /// Holds only static helpers and keeps no state between calls, so each call reads the schemas
    /// again and builds its query from scratch.
    /// </summary>
    public class SQLGenerator
    {
        /// <summary>
        /// Passes an empty SUID, so a schedule INSERT built this way leaves SUID out of its column
        /// list; task and D-day inserts never use the SUID.
        /// </summary>
        public static string GenerateCalendarAddQuery(IDeviceConnection connection, CalendarItem Item)
        {
            return GenerateCalendarAddQuery(connection, Item, "");
        }

        /// <summary>
        /// Returns "INSERT INTO table(columns)VALUES(values)" by growing a column list and a value
        /// list side by side. Each block that adds ",NAME" to sQuery_INTO also adds one ",'value'"
        /// to sQuery_VALUES, so the two lists keep the same count and order. If CalendarType
        /// matches none of the three branches, both lists stay empty and the result is just "))".
        /// </summary>
        public static string GenerateCalendarAddQuery(IDeviceConnection connection, CalendarItem Item, string sSuid)
        {
            // Only the keys of these dictionaries are read, through ContainsKey, so a column the
            // device's table lacks is skipped rather than named in the statement.
            Dictionary<string, bool> Calendar_Schema = new Dictionary<string, bool>();
            Dictionary<string, bool> Task_Schema = new Dictionary<string, bool>();
            Dictionary<string, bool> Dday_Schema = new Dictionary<string, bool>();

            // Each call fills the dictionary passed as its last argument; the second argument
            // matches the table name used in the matching INSERT text below, and all three are
            // read whatever CalendarType is.
            PIMSDBHandler.GetSchemaDictionary(connection, "Schedule", "CALENDAR_EVENT", Calendar_Schema);
            PIMSDBHandler.GetSchemaDictionary(connection, "TASK", "TASK", Task_Schema);
            PIMSDBHandler.GetSchemaDictionary(connection, "Dday", "DDAY", Dday_Schema);

            // sQuery_INSERT is assigned only at the end, from sQuery_INTO plus its closing
            // parenthesis.
            string sQuery_INSERT = "";
            string sQuery_INTO = "";
            string sQuery_VALUES = "";

            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                // A null or empty sSuid leaves SUID out of both lists; otherwise it is escaped and
                // placed first, ahead of TYPE.
                if (string.IsNullOrEmpty(sSuid))
                {
                    sQuery_INTO = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                    // Both parentheses are left open here so later blocks can append; StartTime
                    // and EndTime are inserted through string.Format in their default string form
                    // without escaping.
                    sQuery_VALUES = string.Format("VALUES('{0}','{1}','{2}','{3}'", EscapeValue(Item.Type), MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);
                }
                else
                {
                    sQuery_INTO = "INSERT INTO CALENDAR_EVENT(SUID,TYPE,SUBJECT,START_DATE,END_DATE";
                    sQuery_VALUES = string.Format("VALUES('{0}','{1}','{2}','{3}','{4}'", MakeInsertableString(sSuid), EscapeValue(Item.Type), MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);
                }

                // Optional text columns need both the schema key and a non-empty value, so an
                // empty Detail is left out instead of being written as ''.
                if (Calendar_Schema.ContainsKey("DETAIL") && Item.Detail != null && Item.Detail.Length > 0)
                {
                    sQuery_INTO += ",DETAIL";
                    sQuery_VALUES += ",'" + MakeInsertableString(Item.Detail) + "'";
                }
                if (Calendar_Schema.ContainsKey("LOCATION") && Item.Location != null && Item.Location.Length > 0)
                {
                    sQuery_INTO += ",LOCATION";
                    sQuery_VALUES += ",'" + MakeInsertableString(Item.Location) + "'";
                }
                if (Calendar_Schema.ContainsKey("ALARM_TYPE") && Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    sQuery_INTO += ",ALARM_TYPE";
                    // "OnTime" is stored as ALARM_TYPE 'Minute', and AlarmMinutes is reset to 0 on
                    // the caller's item. The ALARM_VALUE block below must come after this one to
                    // pick up the reset. Example: AlarmType "OnTime" with AlarmMinutes 15 gives
                    // ALARM_TYPE 'Minute' and ALARM_VALUE '0'.
                    if (Item.AlarmType == "OnTime")
                    {
                        sQuery_VALUES += ",'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                    {
                        sQuery_VALUES += ",'" + EscapeValue(Item.AlarmType) + "'";
                    }
                }


                // ALARM_VALUE is written whenever the column exists, even with no alarm type; the
                // number is still wrapped in quotes like every other value.
                if (Calendar_Schema.ContainsKey("ALARM_VALUE"))
                {
                    sQuery_INTO += ",ALARM_VALUE";
                    sQuery_VALUES += ",'" + Item.AlarmMinutes + "'";
                }
                // DateTime.MinValue marks an unset date, so the column is only added when a real
                // date is present.
                if (Calendar_Schema.ContainsKey("ALARM_TARGET_DATE"))
                {
                    if (Item.AlarmTargetDate != null && Item.AlarmTargetDate != DateTime.MinValue)
                    {
                        sQuery_INTO += ",ALARM_TARGET_DATE";
                        sQuery_VALUES += ",'" + Item.AlarmTargetDate + "'";
                    }
                }
                // This column is gated on AlarmTargetDate, not on AlarmBeforeTargetValue, so the
                // value is dropped when no target date is set.
                if (Calendar_Schema.ContainsKey("ALARM_BEFORETARGET_VALUE"))
                {
                    if (Item.AlarmTargetDate != null && Item.AlarmTargetDate != DateTime.MinValue)
                    {
                        sQuery_INTO += ",ALARM_BEFORETARGET_VALUE";
                        sQuery_VALUES += ",'" + Item.AlarmBeforeTargetValue + "'";
                    }
                }
                // Gated on its own time value being set, unlike the before-target value above.
                if (Calendar_Schema.ContainsKey("ALARM_BEFORETARGET_TIME"))
                {
                    if (Item.AlarmBeforeTargetTime != null && Item.AlarmBeforeTargetTime != DateTime.MinValue)
                    {
                        sQuery_INTO += ",ALARM_BEFORETARGET_TIME";
                        sQuery_VALUES += ",'" + Item.AlarmBeforeTargetTime + "'";
                    }
                }
                // ISHOLIDAY and ICON_TYPE are passed through EscapeValue, which quotes whatever
                // string form the field has.
                if (Calendar_Schema.ContainsKey("ISHOLIDAY") && Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    sQuery_INTO += ",ISHOLIDAY";
                    sQuery_VALUES += ",'" + EscapeValue(Item.IsHoliday) + "'";
                }
                if (Calendar_Schema.ContainsKey("ICON_TYPE") && Item.IconType != null && Item.IconType.Length > 0)
                {
                    sQuery_INTO += ",ICON_TYPE";
                    sQuery_VALUES += ",'" + EscapeValue(Item.IconType) + "'";
                }
                // One DateType, upper-cased, feeds both START_DATE_TYPE and END_DATE_TYPE. Each
                // column has its own schema check, so a table with only one of them gets only that
                // one.
                if (Item.DateType != null && Item.DateType.Length > 0)
                {
                    if (Calendar_Schema.ContainsKey("START_DATE_TYPE"))
                    {
                        sQuery_INTO += ",START_DATE_TYPE";
                        sQuery_VALUES += ",'" + EscapeValue(Item.DateType.ToUpper()) + "'";
                    }
                    if (Calendar_Schema.ContainsKey("END_DATE_TYPE"))
                    {
                        sQuery_INTO += ",END_DATE_TYPE";
                        sQuery_VALUES += ",'" + EscapeValue(Item.DateType.ToUpper()) + "'";
                    }
                }
                // Recurrence text columns need a non-empty value; the numeric recurrence columns
                // that follow are written whenever they exist.
                if (Calendar_Schema.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    sQuery_INTO += ",RECURRENCE_TYPE";
                    sQuery_VALUES += ",'" + EscapeValue(Item.RecurrenceType) + "'";
                }
                // RECURRENCE_EVERY, RECURRENCE_FLAG and RECURRENCE_EXPIRE_VALUE are appended
                // whenever their columns exist, whatever the item holds, so unset numbers are
                // still written.
                if (Calendar_Schema.ContainsKey("RECURRENCE_EVERY"))
                {
                    sQuery_INTO += ",RECURRENCE_EVERY ";
                    sQuery_VALUES += ",'" + Item.RecurrenceEvery + "'";
                }
                if (Calendar_Schema.ContainsKey("RECURRENCE_FLAG"))
                {
                    sQuery_INTO += ",RECURRENCE_FLAG";
                    sQuery_VALUES += ",'" + Item.RecurrenceFlag + "'";
                }
                if (Calendar_Schema.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    sQuery_INTO += ",RECURRENCE_EXPIRE_TYPE ";
                    sQuery_VALUES += ",'" + EscapeValue(Item.RecurrenceExpireType) + "'";
                }
                if (Calendar_Schema.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
                {
                    sQuery_INTO += ",RECURRENCE_EXPIRE_VALUE";
                    sQuery_VALUES += ",'" + Item.RecurrenceExpireValue + "'";
                }
                // As with the alarm dates, expire and every dates are only written when they
                // differ from DateTime.MinValue.
                if (Calendar_Schema.ContainsKey("RECURRENCE_EXPIRE_DATE"))
                {
                    if (Item.RecurrenceExpireDate != null && Item.RecurrenceExpireDate != DateTime.MinValue)
                    {
                        sQuery_INTO += ",RECURRENCE_EXPIRE_DATE";
                        sQuery_VALUES += ",'" + Item.RecurrenceExpireDate + "'";
                    }
                }
                if (Calendar_Schema.ContainsKey("RECURRENCE_EVERY_DATE"))
                {
                    if (Item.RecurrenceEveryDate != null && Item.RecurrenceEveryDate != DateTime.MinValue)
                    {
                        sQuery_INTO += ",RECURRENCE_EVERY_DATE ";
                        sQuery_VALUES += ",'" + Item.RecurrenceEveryDate + "'";
                    }
                }
                // The Priority string only decides whether the column is written; the value comes
                // from PriorityType through GetPrioritySchedule, giving '0', '1' or '2'.
                if (Calendar_Schema.ContainsKey("PRIORITY") && Item.Priority != null && Item.Priority.Length > 0)
                {
                    sQuery_INTO += ",PRIORITY";
                    sQuery_VALUES += ",'" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Calendar_Schema.ContainsKey("DONE_STATE") && Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    sQuery_INTO += ",DONE_STATE";
                    sQuery_VALUES += ",'" + EscapeValue(Item.DoneState) + "'";
                }
                // IsAllDay is written as its ToString text in upper case; for a bool this gives
                // 'TRUE' or 'FALSE'.
                if (Calendar_Schema.ContainsKey("ISALLDAY"))
                {
                    sQuery_INTO += ",ISALLDAY";
                    sQuery_VALUES += ",'" + Item.IsAllDay.ToString().ToUpper() + "'";
                }
                if (Calendar_Schema.ContainsKey("STATUS") && Item.Status != null && Item.Status.Length > 0)
                {
                    sQuery_INTO += ",STATUS ";
                    sQuery_VALUES += ",'" + EscapeValue(Item.Status) + "'";
                }
                if (Calendar_Schema.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    sQuery_INTO += ",SENSITIVITY ";
                    sQuery_VALUES += ",'" + EscapeValue(Item.Sensitivity) + "'";
                }
                // An empty CategoryNames skips the column here; the task branch below writes it
                // even when empty.
                if (Calendar_Schema.ContainsKey("CATEGORIES") && Item.CategoryNames != null && Item.CategoryNames.Length > 0)
                {
                    sQuery_INTO += ",CATEGORIES ";
                    sQuery_VALUES += ",'" + MakeInsertableString(Item.CategoryNames) + "'";
                }
                // ATTENDEES is written whenever the column exists; a null Attendees becomes ''
                // through MakeInsertableString.
                if (Calendar_Schema.ContainsKey("ATTENDEES"))
                {
                    sQuery_INTO += ",ATTENDEES ";
                    sQuery_VALUES +=  ",'" + MakeInsertableString(Item.Attendees) + "'";
                }
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Task rows always get SUBJECT, DETAIL, START_DATE and END_DATE, with no SUID
                // column. A null Detail is written as ''.
                sQuery_INTO = "INSERT INTO TASK(SUBJECT,DETAIL,START_DATE,END_DATE";
                sQuery_VALUES = string.Format("VALUES('{0}','{1}','{2}','{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);

                // Task ALARM_TYPE is written as given: "OnTime" gets no mapping here, and
                // AlarmMinutes is not reset.
                if (Task_Schema.ContainsKey("ALARM_TYPE") && Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    sQuery_INTO += ",ALARM_TYPE";
                    sQuery_VALUES +=  ",'" + EscapeValue(Item.AlarmType) + "'";
                }
                // ALARM_VALUE is written whenever the column exists, in the same way as for
                // schedules.
                if (Task_Schema.ContainsKey("ALARM_VALUE"))
                {
                    sQuery_INTO += ",ALARM_VALUE";
                    sQuery_VALUES += ",'" + Item.AlarmMinutes + "'";
                }

                if (Task_Schema.ContainsKey("PRIORITY") && Item.Priority != null && Item.Priority.Length > 0)
                {
                    sQuery_INTO += ",PRIORITY";
                    // Tasks store priority as a word ('High', 'Normal', 'Low') from GetPriority,
                    // while schedules store digits.
                    sQuery_VALUES +=  ",'" + GetPriority (Item.PriorityType) + "'";
                }
                // When the column exists DONE_STATE is always written, defaulting to 'Undone' when
                // the item has no state.
                if (Task_Schema.ContainsKey("DONE_STATE"))
                {
                    if (Item.DoneState != null && Item.DoneState.Length > 0)
                    {
                        sQuery_INTO += ",DONE_STATE";
                        sQuery_VALUES += ",'" + EscapeValue(Item.DoneState) + "'";
                    }
                    else
                    {
                        sQuery_INTO += ",DONE_STATE";
                        sQuery_VALUES +=  ",'Undone'";
                    }
                }
                // The task table takes the alarm moment in ALARM_TIME, filled from AlarmTargetDate
                // when it is set.
                if (Task_Schema.ContainsKey("ALARM_TIME"))
                {
                    if (Item.AlarmTargetDate != null && Item.AlarmTargetDate != DateTime.MinValue)
                    {
                        sQuery_INTO += ",ALARM_TIME ";
                        sQuery_VALUES += ",'" + Item.AlarmTargetDate + "'";
                    }
                }
                // The recurrence blocks for tasks follow the same rules as for schedules: text
                // columns need a value, and numeric columns are written whenever they exist.
                if (Task_Schema.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    sQuery_INTO += ",RECURRENCE_TYPE";
                    sQuery_VALUES += ",'" + EscapeValue(Item.RecurrenceType) + "'";
                }
                if (Task_Schema.ContainsKey("RECURRENCE_EVERY"))
                {
                    sQuery_INTO += ",RECURRENCE_EVERY ";
                    sQuery_VALUES += ",'" + Item.RecurrenceEvery + "'";
                }
                if (Task_Schema.ContainsKey("RECURRENCE_FLAG"))
                {
                    sQuery_INTO += ",RECURRENCE_FLAG";
                    sQuery_VALUES += ",'" + Item.RecurrenceFlag + "'";
                }
                if (Task_Schema.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    sQuery_INTO += ",RECURRENCE_EXPIRE_TYPE ";
                    sQuery_VALUES += ",'" + EscapeValue(Item.RecurrenceExpireType) + "'";
                }
                if (Task_Schema.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
                {
                    sQuery_INTO += ",RECURRENCE_EXPIRE_VALUE";
                    sQuery_VALUES += ",'" + Item.RecurrenceExpireValue + "'";
                }
                if (Task_Schema.ContainsKey("RECURRENCE_EXPIRE_DATE"))
                {
                    if (Item.RecurrenceExpireDate != null && Item.RecurrenceExpireDate != DateTime.MinValue)
                    {
                        sQuery_INTO += ",RECURRENCE_EXPIRE_DATE";
                        sQuery_VALUES += ",'" + Item.RecurrenceExpireDate + "'";
                    }
                }
                if (Task_Schema.ContainsKey("RECURRENCE_EVERY_DATE"))
                {
                    if (Item.RecurrenceEveryDate != null && Item.RecurrenceEveryDate != DateTime.MinValue)
                    {
                        sQuery_INTO += ",RECURRENCE_EVERY_DATE ";
                        sQuery_VALUES += ",'" + Item.RecurrenceEveryDate + "'";
                    }
                }
                if (Task_Schema.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    sQuery_INTO += ",SENSITIVITY";
                    sQuery_VALUES += ",'" + EscapeValue(Item.Sensitivity) + "'";
                }
                // Only null skips CATEGORIES here, so an empty CategoryNames is written as ''.
                if (Task_Schema.ContainsKey("CATEGORIES") && Item.CategoryNames != null)
                {
                    sQuery_INTO += ",CATEGORIES ";
                    sQuery_VALUES +=  ",'" + MakeInsertableString(Item.CategoryNames) + "'";
                }
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // D-day rows keep the item's Detail in CONTENT, the one column always present.
                sQuery_INTO = "INSERT INTO DDAY(CONTENT";
                sQuery_VALUES = string.Format("VALUES('{0}'", MakeInsertableString(Item.Detail));

                // Presence is tested on StartTime, and the value written is Item.BasicDate.
                if (Dday_Schema.ContainsKey("BASIC_DATE"))
                {
                    if (Item.StartTime != null && Item.StartTime != DateTime.MinValue)
                    {
                        sQuery_INTO += ",BASIC_DATE";
                        sQuery_VALUES += ",'" + Item.BasicDate + "'";
                    }
                }
                // BASIC_DATE_TYPE needs both its schema key and a non-empty BasicDateType.
                if (Dday_Schema.ContainsKey("BASIC_DATE_TYPE") && Item.BasicDateType != null && Item.BasicDateType.Length > 0)
                {
                    sQuery_INTO += ",BASIC_DATE_TYPE";
                    sQuery_VALUES +=  ",'" + EscapeValue(Item.BasicDateType) + "'";
                }
                if (Dday_Schema.ContainsKey("TARGET_DATE"))
                {
                    if (Item.EndTime != null && Item.EndTime != DateTime.MinValue)
                    {
                        sQuery_INTO += ",TARGET_DATE";
                        // ToShortDateString keeps only the date part, in the current culture's
                        // short date format.
                        sQuery_VALUES += ",'" + Item.EndTime.ToShortDateString() + "'";
                    }
                }
                // On insert, TARGET_DATE_TYPE is filled from DateType.
                if (Dday_Schema.ContainsKey("TARGET_DATE_TYPE") && Item.DateType != null && Item.DateType.Length > 0)
                {
                    sQuery_INTO += ",TARGET_DATE_TYPE";
                    sQuery_VALUES += ",'" + EscapeValue(Item.DateType) + "'";
                }
                // Only the ALARM_BEFORETARGET_VALUE key is checked, and only a set
                // AlarmBeforeTargetTime is needed. Then four columns are added together:
                // ALARM_TYPE, ALARM_ALERTTYPE, ALARM_BEFORETARGET_VALUE and
                // ALARM_BEFORETARGET_TIME, with the type and alert type escaped even when empty.
                if (Dday_Schema.ContainsKey("ALARM_BEFORETARGET_VALUE"))
                {
                    if (Item.AlarmBeforeTargetTime != null && Item.AlarmBeforeTargetTime != DateTime.MinValue)
                    {
                        sQuery_INTO += ",ALARM_TYPE,ALARM_ALERTTYPE,ALARM_BEFORETARGET_VALUE";
                        sQuery_VALUES += ",'" + EscapeValue(Item.AlarmType) + "','" + EscapeValue(Item.AlarmAlertType) + "','" + Item.AlarmBeforeTargetValue + "'";
                        sQuery_INTO += ",ALARM_BEFORETARGET_TIME";
                        sQuery_VALUES += ",'" + Item.AlarmBeforeTargetTime + "'";
                    }
                }
            }

            //새로 삽입될 칼럼을 지정해준다.
            sQuery_INSERT = sQuery_INTO + ")";
            // Closes both lists. Example: a schedule with SUID "s1", Type "t", Subject "Lunch" and
            // no optional columns gives INSERT INTO
            // CALENDAR_EVENT(SUID,TYPE,SUBJECT,START_DATE,END_DATE)VALUES('s1','t','Lunch','start','end'),
            // with no space between the two halves.
            sQuery_VALUES = sQuery_VALUES + ")";

            var query = sQuery_INSERT + sQuery_VALUES;

            return query;
        }

        /// <summary>
        /// Builds "Update table set ..." from a fixed set of leading assignments, then appends
        /// ",COL='value'" pairs and ends with a WHERE clause. The gating rules differ from the
        /// insert in several columns, so a change to one builder does not carry over to the other.
        /// If CalendarType matches no branch, the result is only the WHERE clause.
        /// </summary>
        public static string GenerateCalendarUpdatenQuery(IDeviceConnection connection, CalendarItem Item, string uri)
        {
            Dictionary<string, bool> Calendar_Schema = new Dictionary<string, bool>();
            Dictionary<string, bool> Task_Schema = new Dictionary<string, bool>();
            Dictionary<string, bool> Dday_Schema = new Dictionary<string, bool>();

            PIMSDBHandler.GetSchemaDictionary(connection, "Schedule", "CALENDAR_EVENT", Calendar_Schema);
            PIMSDBHandler.GetSchemaDictionary(connection, "TASK", "TASK", Task_Schema);
            PIMSDBHandler.GetSchemaDictionary(connection, "Dday", "DDAY", Dday_Schema);

            // Each branch replaces this empty string with its own leading assignments before
            // appending.
            var query = "";

            if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_SCHEDULE)
            {
                // TYPE, SUBJECT, START_DATE and END_DATE are always set for schedules, so an
                // update rewrites them even when unchanged.
                query = String.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", EscapeValue(Item.Type), MakeInsertableString(Item.Subject), Item.StartTime, Item.EndTime);

                // DETAIL is set without a schema check whenever Detail is non-null, so an empty
                // Detail clears the stored text; the insert skips empty text instead.
                if (Item.Detail != null)
                {
                    query += ",DETAIL='" + MakeInsertableString(Item.Detail) + "'";
                }
                // LOCATION is likewise updated for any non-null value, including an empty one.
                if (Calendar_Schema.ContainsKey("LOCATION") && Item.Location != null)
                {
                    query += ",LOCATION='" + MakeInsertableString(Item.Location) + "'";
                }

                // Here both date type columns must exist before either is set, unlike the insert,
                // which checks each one separately.
                if (Calendar_Schema.ContainsKey("START_DATE_TYPE") && Calendar_Schema.ContainsKey("END_DATE_TYPE")
                    && Item.DateType != null && Item.DateType.Length > 0)
                {
                    query += ",START_DATE_TYPE = '" + EscapeValue(Item.DateType.ToUpper()) + "'";
                    query += ",END_DATE_TYPE ='" + EscapeValue(Item.DateType.ToUpper()) + "'";
                }
                // Uses the same "OnTime" to 'Minute' mapping as the insert, resetting AlarmMinutes
                // on the item before the ALARM_VALUE assignment that follows.
                if (Item.AlarmType != null &&  Item.AlarmType.Length > 0)
                {

                    if (Item.AlarmType == "OnTime")
                    {
                        query += ",ALARM_TYPE = 'Minute'";
                        Item.AlarmMinutes = 0;
                    }
                    else
                    {
                        query += ",ALARM_TYPE='" + EscapeValue(Item.AlarmType) + "'";
                    }
                    

                }
                // ALARM_VALUE is set with no schema check and whether or not an alarm type was
                // given.
                query += ",ALARM_VALUE='" + Item.AlarmMinutes + "'";

                // The recurrence assignments follow the insert's rules: text columns need a value,
                // and numeric columns are set whenever they exist.
                if (Calendar_Schema.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    query += ",RECURRENCE_TYPE = '" + EscapeValue(Item.RecurrenceType) + "'";
                }
                if (Calendar_Schema.ContainsKey("RECURRENCE_EVERY"))
                {
                    query += ",RECURRENCE_EVERY='" + Item.RecurrenceEvery + "'";
                }
                if (Calendar_Schema.ContainsKey("RECURRENCE_FLAG"))
                {
                    query += ",RECURRENCE_FLAG='" + Item.RecurrenceFlag + "'";
                }
                if (Calendar_Schema.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    query += ",RECURRENCE_EXPIRE_TYPE='" + EscapeValue(Item.RecurrenceExpireType) + "'";
                }
                if (Calendar_Schema.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
                {
                    query += ",RECURRENCE_EXPIRE_VALUE= '" + Item.RecurrenceExpireValue + "'";
                }
                if (Calendar_Schema.ContainsKey("RECURRENCE_EXPIRE_DATE"))
                {
                    if (Item.RecurrenceExpireDate != null && Item.RecurrenceExpireDate != DateTime.MinValue)
                    {
                        query += ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate + "'";
                    }
                }

                if (Calendar_Schema.ContainsKey("RECURRENCE_EVERY_DATE") && Item.RecurrenceEveryDate != null && Item.RecurrenceEveryDate != DateTime.MinValue)
                {
                    query += ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate + "'";
                }
                // Alarm date columns are only updated when set, so an unset date leaves the stored
                // one in place rather than clearing it.
                if (Calendar_Schema.ContainsKey("ALARM_TARGET_DATE"))
                {
                    if (Item.AlarmTargetDate != null && Item.AlarmTargetDate != DateTime.MinValue)
                    {
                        query += ",ALARM_TARGET_DATE='" + Item.AlarmTargetDate + "'";
                    }
                }
                // Unlike the insert, ALARM_BEFORETARGET_VALUE is set whenever the column exists,
                // with no check on the target date.
                if (Calendar_Schema.ContainsKey("ALARM_BEFORETARGET_VALUE"))
                {
                    query += ",ALARM_BEFORETARGET_VALUE='" + Item.AlarmBeforeTargetValue + "'";
                }
                if (Calendar_Schema.ContainsKey("ALARM_BEFORETARGET_TIME"))
                {
                    if (Item.AlarmBeforeTargetTime != null && Item.AlarmBeforeTargetTime != DateTime.MinValue)
                    {
                        query += ",ALARM_BEFORETARGET_TIME='" + Item.AlarmBeforeTargetTime + "'";
                    }
                }
                if (Calendar_Schema.ContainsKey("ISHOLIDAY") && Item.IsHoliday != null && Item.IsHoliday.Length > 0)
                {
                    query += ",ISHOLIDAY='" + EscapeValue(Item.IsHoliday) + "'";
                }
                if (Calendar_Schema.ContainsKey("ICON_TYPE") && Item.IconType != null && Item.IconType.Length > 0)
                {
                    query += ",ICON_TYPE='" + EscapeValue(Item.IconType) + "'";
                }

                // As in the insert, Priority gates the column and PriorityType supplies the digit.
                if (Calendar_Schema.ContainsKey("PRIORITY") && Item.Priority != null && Item.Priority.Length > 0)
                {
                    query += ",PRIORITY='" + GetPrioritySchedule(Item.PriorityType) + "'";
                }
                if (Calendar_Schema.ContainsKey("DONE_STATE") && Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    query += ",DONE_STATE='" + EscapeValue(Item.DoneState) + "'";
                }
                if (Calendar_Schema.ContainsKey("ISALLDAY"))
                {
                    query += ",ISALLDAY = '" + Item.IsAllDay.ToString().ToUpper() + "'";
                }
                if (Calendar_Schema.ContainsKey("STATUS") && Item.Status != null && Item.Status.Length > 0)
                {
                    query += ",STATUS = '" + EscapeValue(Item.Status) + "'";
                }
                if (Calendar_Schema.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    query += ",SENSITIVITY = '" + EscapeValue(Item.Sensitivity) + "'";
                }
                if (Calendar_Schema.ContainsKey("CATEGORIES") && Item.CategoryNames != null && Item.CategoryNames.Length > 0)
                {
                    query += ",CATEGORIES = '" + MakeInsertableString(Item.CategoryNames) + "'";
                }
                // ATTENDEES is only updated when non-empty, so an empty list leaves the stored
                // value; the insert writes '' in that case.
                if (Calendar_Schema.ContainsKey("ATTENDEES") && Item.Attendees != null && Item.Attendees.Length > 0)
                {
                    query += ",ATTENDEES = '" + MakeInsertableString(Item.Attendees) + "'";
                }

                // ACCOUNT is only touched by updates; the schedule insert has no ACCOUNT column.
                if (Item.SyncAccountName != null && Item.SyncAccountName.Length > 0 && Calendar_Schema.ContainsKey("ACCOUNT"))
                {
                    query += ",ACCOUNT = '" + MakeInsertableString(Item.SyncAccountName) + "'";
                }
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
            {
                // Task updates always rewrite SUBJECT, DETAIL, START_DATE and END_DATE; a null
                // Detail becomes ''.
                query = String.Format("Update TASK set SUBJECT = '{0}', DETAIL='{1}',START_DATE='{2}',END_DATE='{3}'", MakeInsertableString(Item.Subject), MakeInsertableString(Item.Detail), Item.StartTime, Item.EndTime);

                // When an alarm target date is set and the type is not "None", the stored type
                // becomes 'Time' whatever AlarmType says; otherwise AlarmType is written as it is.
                // Example: "Minute" with a target date gives 'Time', and "None" stays 'None'.
                if (Task_Schema.ContainsKey("ALARM_TYPE") && Item.AlarmType != null && Item.AlarmType.Length > 0)
                {
                    if (Item.AlarmTargetDate != null && Item.AlarmTargetDate != DateTime.MinValue && Item.AlarmType != "None")
                    {
                        query += ",ALARM_TYPE='Time'";
                    }
                    else
                    {
                        query += ",ALARM_TYPE='" + EscapeValue(Item.AlarmType) + "'";
                    }
                }
                // ALARM_VALUE is set from AlarmMinutes whenever the task table has the column.
                if (Task_Schema.ContainsKey("ALARM_VALUE"))
                {
                    query += ",ALARM_VALUE='" + Item.AlarmMinutes + "'";
                }

                if (Task_Schema.ContainsKey("PRIORITY") && Item.Priority != null && Item.Priority.Length > 0)
                {
                    query += ",PRIORITY='" + GetPriority(Item.PriorityType) + "'";
                }
                // There is no 'Undone' default here, so an empty DoneState leaves the stored state
                // unchanged.
                if (Task_Schema.ContainsKey("DONE_STATE") && Item.DoneState != null && Item.DoneState.Length > 0)
                {
                    query += ",DONE_STATE='" + EscapeValue(Item.DoneState) + "'";
                }
                // Updates ALARM_TIME only when a target date is set; an unset date leaves the old
                // alarm time.
                if (Task_Schema.ContainsKey("ALARM_TIME"))
                {
                    if (Item.AlarmTargetDate != null && Item.AlarmTargetDate != DateTime.MinValue)
                    {
                        query += ",ALARM_TIME ='" + Item.AlarmTargetDate + "'";
                    }
                }
                if (Task_Schema.ContainsKey("RECURRENCE_TYPE") && Item.RecurrenceType != null && Item.RecurrenceType.Length > 0)
                {
                    query += ",RECURRENCE_TYPE= '" + EscapeValue(Item.RecurrenceType) + "'";
                }
                if (Task_Schema.ContainsKey("RECURRENCE_EVERY"))
                {
                    query += ",RECURRENCE_EVERY ='" + Item.RecurrenceEvery + "'";
                }
                if (Task_Schema.ContainsKey("RECURRENCE_FLAG"))
                {
                    query += ",RECURRENCE_FLAG= '" + Item.RecurrenceFlag + "'";
                }
                if (Task_Schema.ContainsKey("RECURRENCE_EXPIRE_TYPE") && Item.RecurrenceExpireType != null && Item.RecurrenceExpireType.Length > 0)
                {
                    query += ",RECURRENCE_EXPIRE_TYPE ='" + EscapeValue(Item.RecurrenceExpireType) + "'";
                }
                if (Task_Schema.ContainsKey("RECURRENCE_EXPIRE_VALUE"))
                {
                    query += ",RECURRENCE_EXPIRE_VALUE='" + Item.RecurrenceExpireValue + "'";
                }
                if (Task_Schema.ContainsKey("RECURRENCE_EXPIRE_DATE"))
                {
                    if (Item.RecurrenceExpireDate != null && Item.RecurrenceExpireDate != DateTime.MinValue)
                    {
                        query += ",RECURRENCE_EXPIRE_DATE='" + Item.RecurrenceExpireDate + "'";
                    }
                }
                if (Task_Schema.ContainsKey("RECURRENCE_EVERY_DATE"))
                {
                    if (Item.RecurrenceEveryDate != null && Item.RecurrenceEveryDate != DateTime.MinValue)
                    {
                        query += ",RECURRENCE_EVERY_DATE ='" + Item.RecurrenceEveryDate + "'";
                    }
                }
                if (Task_Schema.ContainsKey("SENSITIVITY") && Item.Sensitivity != null && Item.Sensitivity.Length > 0)
                {
                    query += ",SENSITIVITY = '" + EscapeValue(Item.Sensitivity) + "'";
                }
                // As in the insert, only null skips CATEGORIES, so an empty value clears it.
                if (Task_Schema.ContainsKey("CATEGORIES") && Item.CategoryNames != null)
                {
                    query += ",CATEGORIES = '" + MakeInsertableString(Item.CategoryNames) + "'";
                }
            }
            else if (Item.CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
            {
                // CONTENT is always rewritten from Detail, and a null Detail becomes ''.
                query = String.Format("Update DDAY set CONTENT ='{0}'", MakeInsertableString(Item.Detail));

                if (Dday_Schema.ContainsKey("BASIC_DATE"))
                {
                    if (Item.StartTime != null && Item.StartTime != DateTime.MinValue)
                    {
                        query += ",BASIC_DATE='" + Item.BasicDate + "'";
                    }
                }
                if (Dday_Schema.ContainsKey("BASIC_DATE_TYPE") && Item.BasicDateType != null && Item.BasicDateType.Length > 0)
                {
                    query += ",BASIC_DATE_TYPE='" + EscapeValue(Item.BasicDateType) + "'";
                }
                if (Dday_Schema.ContainsKey("TARGET_DATE"))
                {
                    if (Item.EndTime != null && Item.EndTime != DateTime.MinValue)
                    {
                        query += ",TARGET_DATE='" + Item.EndTime.ToShortDateString() + "'";
                    }
                }
                // The update reads TargetDateType here, while the insert fills the same column
                // from DateType.
                if (Dday_Schema.ContainsKey("TARGET_DATE_TYPE") && Item.TargetDateType != null && Item.TargetDateType.Length > 0)
                {
                    query += ",TARGET_DATE_TYPE='" + EscapeValue(Item.TargetDateType) + "'";
                }
                // This branch checks the ALARM_BEFORETARGET_TIME key, where the insert checks
                // ALARM_BEFORETARGET_VALUE. When the alarm time is set, the same four alarm
                // columns are written together.
                if (Dday_Schema.ContainsKey("ALARM_BEFORETARGET_TIME"))
                {
                    if (Item.AlarmBeforeTargetTime != null && Item.AlarmBeforeTargetTime != DateTime.MinValue)
                    {
                        query += ",ALARM_TYPE = '" + EscapeValue(Item.AlarmType) + "' ,ALARM_ALERTTYPE='" + EscapeValue(Item.AlarmAlertType) + "' ,ALARM_BEFORETARGET_VALUE='" + Item.AlarmBeforeTargetValue + "'";
                        query += ",ALARM_BEFORETARGET_TIME='" + Item.AlarmBeforeTargetTime + "'";
                    }
                }
            }
            // A non-empty uri selects the row by SUID, quote-escaped; otherwise the numeric
            // RecordID is added without quotes. Example: RecordID 42 gives " where id = 42".
            if (uri != null && uri.Length > 0)
            {
                query += " where SUID = '" + MakeInsertableString(uri) + "'";
            }
            else
            {
                query += " where id = " + Item.RecordID;
            }
            return query;
        }

        /// <summary>
        /// Returns "" for null, the input unchanged when it holds no apostrophe, and otherwise
        /// every ' doubled, which is how SQL writes a quote inside a string literal. Example: it's
        /// becomes it''s.
        /// </summary>
        private static string MakeInsertableString(string strString)
        {
            if (strString == null)
                return "";
            // The IndexOf check only avoids the Replace call when there is nothing to double; the
            // result is the same either way.
            int nPosition = strString.IndexOf("'");
            if (nPosition == -1)
                return strString;

            string strTemp = strString;

            strTemp = strString.Replace("'", "''");

            return strTemp;
            
        }

        /// <summary>
        /// Convert.ToString lets enum, numeric or null fields use the same quoting; a null object
        /// becomes "" before escaping.
        /// </summary>
        private static string EscapeValue(object value)
        {
            return MakeInsertableString(Convert.ToString(value));
        }

        /// <summary>
        /// Maps PriorityEnumType to the task words: HIGH gives "High", LOW gives "Low", and any
        /// other value gives "Normal".
        /// </summary>
        private static string GetPriority(PriorityEnumType priotiryType)
        {
            string strPriority = "Normal";
            if (priotiryType == PriorityEnumType.HIGH)
            {
                strPriority = "High";
            }
            else if (priotiryType == PriorityEnumType.LOW)
            {
                strPriority = "Low";
            }
            else
                strPriority = "Normal";

            return strPriority;
        }

        /// <summary>
        /// Maps PriorityEnumType to the schedule digits: HIGH gives "2", LOW gives "0", and any
        /// other value gives "1".
        /// </summary>
        public static string GetPrioritySchedule(PriorityEnumType priorityType)
        {
            string strPriority = "1";
            if (priorityType == PriorityEnumType.HIGH)
            {
                strPriority = "2";
            }
            else if (priorityType == PriorityEnumType.LOW)
            {
                strPriority = "0";
            }
            else
                strPriority = "1";

            return strPriority;
        }
    }


}
