/*
 * Reads calendar records from a device database over OLE DB and turns each table row into a
 * CalendarItem. readCalendarDataFromTable is the entry point. It asks the inherited GetTableSchema
 * for the table's column names, copies them, and routes by table name to one of three private
 * readers, for schedule events, tasks or D-day entries. Each reader selects every row, walks the
 * schema column by column and maps the columns it recognizes onto CalendarItem properties, parsing
 * numbers and dates with fallbacks to 0 or DateTime.MinValue. All three share the inherited
 * _dbConnection, and a failure outside a single column read makes a reader return null rather than
 * a partial list.
 */
using System;
using System.Data;
using System.Data.OleDb;



using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.DeviceManagement;
using System.Diagnostics;

namespace CalleVex.Services.DeviceDataServiceImpl.Calendar
{
    /// <summary>
    /// Adds calendar-table reading to the base handler; it keeps no state of its own and uses the
    /// inherited _dbConnection and GetTableSchema.
    /// </summary>
    class CalendarDBHandler: PIMSDBHandler
    {
        /// <summary>
        /// Hands the device connection straight to the base handler; nothing else is set up here.
        /// </summary>
        public CalendarDBHandler(IDeviceConnection connection) : base(connection)
        {

        }

        /// <summary>
        /// Forwards both the connection and the isGuestDB flag to the base handler, which decides
        /// what the flag means.
        /// </summary>
        public CalendarDBHandler(IDeviceConnection connection, bool isGuestDB) : base(connection, isGuestDB)
        {
          
        }

        #region From 2.5 Handler Code
        //database에서 schedule 정보 읽어냄
        private CalendarItems ReadSchedule(string appName, string tableName, string[] schema)
        {
            // The list starts empty, so a table with no rows yields an empty list while an
            // exception yields null; callers can tell the two apart.
            CalendarItems list = new CalendarItems();
            DateTime doneTime;

            try
            {
                // Every column is selected; which ones are mapped is decided by the schema array,
                // not by this query.
                string selectCommandText = "SELECT * FROM " + tableName;
                OleDbCommand cmd = new OleDbCommand(selectCommandText, _dbConnection);
                // CommandBehavior.CloseConnection ties the connection to the reader: the Close
                // call after the loop also closes _dbConnection.
                OleDbDataReader rreader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                // One CalendarItem is built per row; a row where no column matches still produces
                // an item with only its type and IsSaved set.
                while (rreader.Read())
                {
                    DataItem item = new DataItem();
                    CalendarItem scheduleItem = new CalendarItem();
                    scheduleItem.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;
                    // Columns are handled in schema order, and later columns can overwrite what
                    // earlier ones set. SUBJECT and DETAIL both write Detail, and
                    // RECURRENCE_EXPIRE_DATE can replace the date set under
                    // RECURRENCE_EXPIRE_TYPE, so the order GetTableSchema returns matters.
                    foreach (string column in schema)
                    {
                        // A null entry stops the loop for this row, so any names after it are
                        // ignored.
                        if (column == null) break;
                        int itemValue = 0;
                        bool itemBool = false;
                        string itemString = "";
                        try
                        {
                             // DBNull.ToString() yields an empty string, so a NULL database value
                             // arrives as "" rather than null; that is what the Length > 0 checks
                             // below test for.
                             itemString = rreader[column].ToString();
                        }
                        catch(Exception e)
                        {
                             // If the reader has no column by this name, the indexer throws. The
                             // error is logged and only this column is skipped, so the rest of the
                             // row is still read.
                             CalleVex.Common.Util.OBRARENLogger.Log(e.Message + e.StackTrace, LOG_LEVEL.ERROR);
                             continue;
                        }

                        // Column names are matched exactly and case-sensitively; a name not listed
                        // here is read but ignored.
                        switch (column)
                        {
                            case "ID":

                                // Unlike the optional numeric columns below, ID has no empty
                                // check. An empty or non-numeric value sets RecordID to 0, so ""
                                // gives 0 and "17" gives 17.
                                scheduleItem.RecordID = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "SUID":
                                scheduleItem.SUID = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "TYPE":
                                scheduleItem.Type = itemString;
                                break;
                            // Subject is also copied into Detail, so an event without a DETAIL
                            // column still has detail text; a DETAIL column later in the schema
                            // replaces it.
                            case "SUBJECT":
                                scheduleItem.Subject = itemString;
                                scheduleItem.Detail = itemString;
                                break;
                            case "DETAIL":
                                scheduleItem.Detail = itemString;
                                break;
                            case "LOCATION":
                                scheduleItem.Location = itemString;
                                break;
                            case "START_DATE":
                                // TryParse uses the current culture; text it cannot parse,
                                // including an empty value, becomes DateTime.MinValue.
                                scheduleItem.StartTime = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                break;
                            case "END_DATE":
                                scheduleItem.EndTime = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                break;
                            case "ALARM_TYPE":
                                scheduleItem.AlarmType = itemString;
                                break;
                            case "ALARM_VALUE":
                                // For the optional numeric columns an empty value leaves the
                                // property untouched, while non-empty text that is not an integer
                                // sets it to 0: "15" gives 15, "abc" gives 0.
                                if (itemString.Length > 0)
                                    scheduleItem.AlarmMinutes = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "RECURRENCE_TYPE":
                                scheduleItem.RecurrenceType = itemString;
                                break;
                            case "RECURRENCE_EVERY":
                                if (itemString.Length > 0)
                                    scheduleItem.RecurrenceEvery = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "RECURRENCE_FLAG":
                                if (itemString.Length > 0)
                                    scheduleItem.RecurrenceFlag = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "RECURRENCE_EXPIRE_TYPE":
                                scheduleItem.RecurrenceExpireType = itemString;

                                // This test reads RecurrenceType, so it only sees the row's value
                                // if RECURRENCE_TYPE comes earlier in the schema. With a
                                // recurrence type other than "0" and an expire type of "2", an
                                // expiry date is filled in here.
                                if(scheduleItem.RecurrenceType != "0" && itemString == "2") 
                                {
                                    // Fixed far-future expiry; a non-empty RECURRENCE_EXPIRE_DATE
                                    // processed later still overwrites it.
                                    scheduleItem.RecurrenceExpireDate = new DateTime(2099, 12, 30);     //MAX - 1 days
                                }
                                
                                break;
                            case "RECURRENCE_EXPIRE_VALUE":
                                if (itemString.Length > 0)
                                    scheduleItem.RecurrenceExpireValue = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "RECURRENCE_EXPIRE_DATE":
                                // A blank expire date leaves RecurrenceExpireDate as it is, so the
                                // value from the expire-type case survives when this column is
                                // empty.
                                if (itemString != null && itemString.Length > 0)
                                    scheduleItem.RecurrenceExpireDate = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                break;
                            case "PRIORITY":
                                // Event priority is stored as a code: "1" maps to NORMAL, "2" to
                                // HIGH, and anything else, including an empty value, to NONE.
                                if (itemString == "1")
                                {
                                    scheduleItem.PriorityType = PriorityEnumType.NORMAL;
                                }
                                else if (itemString == "2")
                                {
                                    scheduleItem.PriorityType = PriorityEnumType.HIGH;
                                }
                                else
                                {
                                    scheduleItem.PriorityType = PriorityEnumType.NONE;
                                }
                                break;
                            case "DONE_STATE":
                                scheduleItem.DoneState = itemString;
                                break;
                            case "ISALLDAY":
                                // Boolean.TryParse accepts only "True" or "False" in any letter
                                // case, so "true" gives true but "1" or "yes" gives false.
                                if (itemString.Length > 0)
                                    scheduleItem.IsAllDay = Boolean.TryParse(itemString, out itemBool) ? itemBool : false;
                                break;
                            case "ALARM_TARGET_DATE":
                                // Here a blank value is written as DateTime.MinValue rather than
                                // left unchanged, so every row sets AlarmTargetDate when the
                                // column exists.
                                if (itemString != null && itemString.Length > 0)
                                    scheduleItem.AlarmTargetDate = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                else
                                    scheduleItem.AlarmTargetDate = DateTime.MinValue;
                                break;
                            case "ALARM_BEFORETARGET_VALUE":
                                if (itemString != null && itemString.Length > 0)
                                    scheduleItem.AlarmBeforeTargetValue = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "ALARM_BEFORETARGET_TIME":
                                if (itemString != null && itemString.Length > 0)
                                    scheduleItem.AlarmBeforeTargetTime = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                else
                                    scheduleItem.AlarmBeforeTargetTime = DateTime.MinValue;
                                
                                break;
                            case "RECURRENCE_EVERY_DATE":
                                if (itemString != null && itemString.Length > 0)
                                    scheduleItem.RecurrenceEveryDate = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                else
                                    scheduleItem.RecurrenceEveryDate = DateTime.MinValue;
                                break;
                            case "CATEGORIES":
                                scheduleItem.CategoryNames = itemString.ToString();
                                break;
                            case "SENSITIVITY":
                                scheduleItem.Sensitivity = itemString.ToString();
                                break;
                            case "STATUS":
                                scheduleItem.Status = itemString.ToString();
                                break;
                            case "LAST_MODIFIED":
                                // LAST_MODIFIED feeds SavedTime, the same property the D-day
                                // reader fills from SAVE_TIME.
                                scheduleItem.SavedTime = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                break;
                            case "ICON_TYPE":
                                scheduleItem.IconType = (itemString == null) ? "" : itemString.ToString();
                                break;
                            case "START_DATE_TYPE":
                                scheduleItem.DateType = itemString.ToString();
                                break;
                        }

                    }
                    //Edit 했을때 Saved 읽어서 넣어줌
                    scheduleItem.IsSaved = true;
                    // CalendarType is set again after the column loop, so every item added carries
                    // the schedule type.
                    scheduleItem.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;
                    list.AddItem(scheduleItem);
                }
             
                // Closing the reader also closes _dbConnection because of CloseConnection.
                rreader.Close();
            }
            catch (Exception e)
            {
                string s = e.ToString();
                // Any failure in running the query or reading rows discards the items gathered so
                // far and returns null.
                return null;
            }
            return list;
        }
        //task 정보 가져옴
        private CalendarItems ReadTask(string appName, string tableName, string[] schema)
        {
            // Reads the to-do table the same way as schedule events but with its own column set;
            // each item is tagged CALENDARTYPE_TODO.
            CalendarItems list = new CalendarItems();
            DateTime doneTime;

            try
            {
                string selectCommandText = "SELECT * FROM " + tableName;
                OleDbCommand cmd = new OleDbCommand(selectCommandText, _dbConnection);
                OleDbDataReader rreader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                while (rreader.Read())
                {
                    DataItem item = new DataItem();
                    CalendarItem scheduleItem = new CalendarItem();
                    scheduleItem.CalendarType = CalendarEnumType.CALENDARTYPE_TODO;

                    foreach (string column in schema)
                    {
                        if (column == null) break;
                        int itemValue = 0;
                        string itemString = "";
                        try
                        {
                            itemString = rreader[column].ToString();
                        }
                        catch (Exception e)
                        {
                            CalleVex.Common.Util.OBRARENLogger.Log(e.Message + e.StackTrace, LOG_LEVEL.ERROR);
                            continue;
                        }

                        switch (column)
                        {
                            case "ID":
                                // Here ID and SUID are guarded by an empty check. A blank value
                                // leaves RecordID or SUID at whatever the new CalendarItem holds
                                // instead of forcing 0.
                                if (itemString.Length > 0)
                                    scheduleItem.RecordID = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "SUID":
                                if (itemString.Length > 0)
                                    scheduleItem.SUID = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "SUBJECT":
                                scheduleItem.Subject = itemString;
                                break;
                            case "DETAIL":
                                scheduleItem.Detail = itemString;
                                break;
                            case "START_DATE":
                                // Blank start or end dates are set explicitly to
                                // DateTime.MinValue; unparseable text gives the same result.
                                if (itemString != null && itemString.Length > 0)
                                    scheduleItem.StartTime = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                else
                                    scheduleItem.StartTime = DateTime.MinValue;
                                break;
                            case "END_DATE":
                                
                                if (itemString != null && itemString.Length > 0)
                                    scheduleItem.EndTime = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                else
                                    scheduleItem.EndTime = DateTime.MinValue;
                                break;
                            case "ALARM_TYPE":
                                scheduleItem.AlarmType = itemString;
                                break;
                            case "ALARM_VALUE":
                                if (itemString.Length > 0)
                                    scheduleItem.AlarmMinutes = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "PRIORITY":
                                // Task priority is text rather than a code; it is kept as-is in
                                // Priority and also mapped to PriorityType.
                                scheduleItem.Priority = itemString; //high, normal, low
                                if (scheduleItem.Priority == null)
                                {
                                    scheduleItem.PriorityType = PriorityEnumType.NORMAL;
                                    break;
                                }
                                // ToUpper makes the match case-insensitive: "high", "High" and
                                // "HIGH" all map to HIGH, while an empty or unknown word maps to
                                // NONE.
                                switch (scheduleItem.Priority.ToUpper())
                                {
                                    case "HIGH":
                                        scheduleItem.PriorityType = PriorityEnumType.HIGH;
                                        break;
                                    case "LOW":
                                        scheduleItem.PriorityType = PriorityEnumType.LOW;
                                        break;
                                    case "NORMAL":
                                        scheduleItem.PriorityType = PriorityEnumType.NORMAL;
                                        break;
                                    default:
                                        scheduleItem.PriorityType = PriorityEnumType.NONE;
                                        break;
                                }
                                break;
                            case "DONE_STATE":
                                scheduleItem.DoneState = itemString;
                                break;
                            // Tasks keep their alarm in an ALARM_TIME column. It is stored in
                            // AlarmTargetDate, the property events fill from ALARM_TARGET_DATE.
                            case "ALARM_TIME":
                                if (itemString != null && itemString.Length > 0)
                                    scheduleItem.AlarmTargetDate = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                else
                                    scheduleItem.AlarmTargetDate = DateTime.MinValue;
                                break;
                            case "SENSITIVITY":
                                scheduleItem.Sensitivity = itemString;
                                break;
                            case "LAST_MODIFIED":
                                scheduleItem.SavedTime = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                break;
                            case "RECURRENCE_TYPE":
                                scheduleItem.RecurrenceType = itemString;
                                break;
                            case "RECURRENCE_EVERY":
                                if (itemString.Length > 0)
                                    scheduleItem.RecurrenceEvery = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "RECURRENCE_FLAG":
                                if (itemString.Length > 0)
                                    scheduleItem.RecurrenceFlag = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "RECURRENCE_EXPIRE_TYPE":
                                scheduleItem.RecurrenceExpireType = itemString;
                                // Same rule as for events: it depends on RECURRENCE_TYPE being
                                // read first, and a later non-empty RECURRENCE_EXPIRE_DATE
                                // overrides the date set here.
                                if (scheduleItem.RecurrenceType != "0" && itemString == "2")
                                {
                                    scheduleItem.RecurrenceExpireDate = new DateTime(2099, 12, 30);     //MAX - 1 days
                                }
                                break;
                            case "RECURRENCE_EXPIRE_VALUE":
                                if (itemString.Length > 0)
                                    scheduleItem.RecurrenceExpireValue = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "RECURRENCE_EXPIRE_DATE":
                                if (itemString != null && itemString.Length > 0)
                                    scheduleItem.RecurrenceExpireDate = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                break;
                            case "CATEGORIES":
                                scheduleItem.CategoryNames = itemString.ToString();
                                break;
                        }
                    }
                    //Edit 했을때 Saved 읽어서 넣어줌
                    scheduleItem.IsSaved = true;
                    scheduleItem.CalendarType = CalendarEnumType.CALENDARTYPE_TODO;
                    list.AddItem(scheduleItem);
                }

                // As with events, closing the reader also closes _dbConnection.
                rreader.Close();
            }
            catch (Exception e)
            {
                string s = e.ToString();
                // Any error beyond a single missing column yields null instead of a partial list.
                return null;
            }
            return list;
        }
        //D-day 정보 가져옴
        private CalendarItems ReadDDay(string appName, string tableName, string[] schema)
        {
            // Reads D-day rows. A single target day is turned into a whole-day span, and missing
            // start dates get fallbacks after the column loop.
            CalendarItems list = new CalendarItems();
            DateTime doneTime;
            try
            {
                string selectCommandText = "SELECT * FROM " + tableName;
                OleDbCommand cmd = new OleDbCommand(selectCommandText, _dbConnection);
                OleDbDataReader rreader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                while (rreader.Read())
                {
                    DataItem item = new DataItem();
                    CalendarItem scheduleItem = new CalendarItem();
                    scheduleItem.CalendarType = CalendarEnumType.CALENDARTYPE_DDAY;
                    foreach (string column in schema)
                    {
                        if (column == null) break;
                        int itemValue = 0;
                        string itemString = "";
                        try
                        {
                            itemString = rreader[column].ToString();
                        }
                        catch (Exception e)
                        {
                            CalleVex.Common.Util.OBRARENLogger.Log(e.Message + e.StackTrace, LOG_LEVEL.ERROR);
                            continue;
                        }
                        switch (column)
                        {
                            case "ID":
                                if (itemString.Length > 0)
                                    scheduleItem.RecordID = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            case "SUID":
                                if (itemString.Length > 0)
                                    scheduleItem.SUID = Int32.TryParse(itemString, out itemValue) ? itemValue : 0;
                                break;
                            // D-day text lives in CONTENT and goes to Detail; Subject is not set
                            // from this table.
                            case "CONTENT":
                                scheduleItem.Detail = itemString;
                                break;
                            case "BASIC_DATE":
                                // Unlike other dates, a blank basic date falls back to today
                                // rather than DateTime.MinValue; unparseable non-empty text still
                                // gives MinValue.
                                if (itemString != null && itemString.Length > 0)
                                    scheduleItem.BasicDate = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                else
                                    scheduleItem.BasicDate = DateTime.Today;
                                break;
                            case "BASIC_DATE_TYPE":
                                scheduleItem.BasicDateType = itemString;
                                break;
                            case "TARGET_DATE":
                                if (itemString != null && itemString.Length > 0)
                                    scheduleItem.EndTime= DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                else
                                    scheduleItem.EndTime = DateTime.MinValue;
                               

                                // The time of day is dropped, keeping only the date.
                                scheduleItem.EndTime = new DateTime(scheduleItem.EndTime.Year, scheduleItem.EndTime.Month, scheduleItem.EndTime.Day);
                                // StartTime becomes midnight of the target day.
                                scheduleItem.StartTime = scheduleItem.EndTime;
                                // EndTime becomes the last second of the same day, so a target of
                                // 14:30 gives StartTime 00:00:00 and EndTime 23:59:59 of that day.
                                // A blank target date gives StartTime MinValue, which the check
                                // after the loop replaces, and EndTime MinValue plus 23:59:59.
                                scheduleItem.EndTime += new TimeSpan(23, 59, 59);

                                break;
                            case "TARGET_DATE_TYPE":
                                scheduleItem.TargetDateType = itemString;
                                break;
                            case "ALARM_TYPE":
                                scheduleItem.AlarmType = itemString;
                                break;
                            case "ALARM_BEFORETARGET_TIME":
                                // This column has no empty check; blank text simply fails TryParse
                                // and gives MinValue.
                                scheduleItem.AlarmBeforeTargetTime = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                break;
                            case "SAVE_TIME":
                                scheduleItem.SavedTime = DateTime.TryParse(itemString, out doneTime) ? (DateTime)doneTime : DateTime.MinValue;
                                break;
                        }
                    }
                    
                    // Runs after every column is read, so SAVE_TIME is available wherever it sits
                    // in the schema. A StartTime before 1900, such as the MinValue left by a blank
                    // TARGET_DATE, is replaced by SavedTime if that is from 1900 on, and otherwise
                    // by today. EndTime is not adjusted here.
                    if (scheduleItem.StartTime < new DateTime(1900, 1, 1))
                    {
                        if (scheduleItem.SavedTime < new DateTime(1900, 1, 1))
                            scheduleItem.StartTime = DateTime.Today;
                        else
                            scheduleItem.StartTime = scheduleItem.SavedTime;
                    }
                    // Every item read from the database is marked as saved, as in the other
                    // readers.
                    scheduleItem.IsSaved = true;
                    scheduleItem.CalendarType = CalendarEnumType.CALENDARTYPE_DDAY;
                    // D-day items never carry a priority; PriorityType is forced to NONE for every
                    // row.
                    scheduleItem.PriorityType = PriorityEnumType.NONE;
                    list.AddItem(scheduleItem);
                }
                rreader.Close();
            }
            catch (Exception e)
            {
                string s = e.ToString();
                // As in the other readers, errors outside single column reads return null.
                return null;
            }
            return list;
        }

        #endregion

        /// <summary>
        /// Returns a CalendarItems for the three known tables. It returns null when the schema
        /// cannot be read, the table name is not recognized, or the chosen reader fails. The return
        /// type is object, so callers must cast.
        /// </summary>
        public object readCalendarDataFromTable(string appName, string tableName)
        {
            int count = 0;
            // The column names from the base handler decide which columns each reader maps; a null
            // result means there is no schema and ends the call with null.
            string[] schema = GetTableSchema(appName, tableName, ref count);
            if (schema == null)
                return null;
            // The readers get a separate array holding the same names, so they iterate their own
            // copy rather than the array GetTableSchema returned. The length is kept, including
            // any null entries, which the readers treat as the end of the list.
            string[] _schema = new string[schema.Length];
            for (int i = 0; i < schema.Length; i++)
            {
                _schema[i] = schema[i];
            }
            //아이템이 들어 있는 테이블로 부터 데이터를 읽어냄
            if (tableName.ToUpper() == "CALENDAR_EVENT")
            {
                // Table names are compared after ToUpper, so "calendar_event" and "Calendar_Event"
                // both reach the schedule reader. TASK and DDAY are matched the same way, and any
                // other name returns null without running a query.
                return ReadSchedule(appName, tableName, _schema);
            }
            else if (tableName.ToUpper() == "TASK")
            {
                return ReadTask(appName, tableName, _schema);
            }
            else if (tableName.ToUpper() == "DDAY")
            {
                return ReadDDay(appName, tableName, _schema);
            }
            else
                return null;

        }
    }
}
