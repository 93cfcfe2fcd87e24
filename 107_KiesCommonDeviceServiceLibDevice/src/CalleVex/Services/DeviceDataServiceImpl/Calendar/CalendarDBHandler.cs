/*
 * Reads the calendar tables of a device's PIM database over OLE DB and turns each row into a
 * CalendarItem, gathered in a CalendarItems collection. ReadCalendarDataFromTable is the entry
 * point: it fetches the table's column names through GetTableSchema, then picks one of three
 * private readers by table name, for schedule events, tasks or D-days. Each reader runs a SELECT
 * over the whole table on the inherited _dbConnection and walks the schema for every row, mapping
 * known column names onto CalendarItem properties and ignoring the rest. Because each reader opens
 * its data reader with CommandBehavior.CloseConnection, closing that reader also closes the shared
 * connection. A read failure outside single-column lookups makes the reader return null and
 * discard any rows already collected.
 */
using System;
using System.Data.OleDb;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Util;

namespace CalleVex.Services.DeviceDataServiceImpl.Calendar
{
    /// <summary>
    /// Inherits the connection handling and GetTableSchema from PIMSDBHandler and adds only the
    /// calendar-specific row mapping.
    /// </summary>
    class CalendarDBHandler : PIMSDBHandler
    {
        public CalendarDBHandler(IDeviceConnection connection)
            : base(connection)
        {
        }

        public CalendarDBHandler(IDeviceConnection connection, bool isGuestDB)
            : base(connection, isGuestDB)
        {
        }

        /// <summary>
        /// Builds one CALENDARTYPE_SCHEDULE item per row of the event table. Columns are applied in
        /// schema order, so when two tags write the same property, the later tag's value is the one
        /// kept. appName is not used in the body.
        /// </summary>
        private CalendarItems ReadSchedule(string appName, string tableName, string[] schema)
        {
            CalendarItems items = new CalendarItems();
            
            try
            {
                // tableName reaches here only after ReadCalendarDataFromTable has matched it,
                // ignoring case, against CALENDAR_EVENT, so the text is that name in the caller's
                // casing.
                string strCmd = "SELECT * FROM " + tableName;
                OleDbCommand command = new OleDbCommand(strCmd, _dbConnection);
                // CloseConnection ties the lifetime of _dbConnection to this reader: the Close
                // call after the loop shuts the connection as well.
                OleDbDataReader reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    DataItem di = new DataItem();
                    CalendarItem cItem = new CalendarItem();
                    cItem.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;
                    // A new CalendarItem is filled for every row, and the tags are visited in the
                    // order GetTableSchema returned them.
                    foreach (var tag in schema)
                    {
                        // A null entry ends tag processing for the current row only; the item is
                        // still added with whatever was set before it.
                        if (tag == null)
                            break;

                        int tmpInt = 0;
                        bool tmpBool = false;
                        DateTime dtValue;
                        string dataStr = "";
                        try
                        {
                            // The name indexer throws when the table has no such column, and a
                            // database NULL converts to an empty string. As a result, the
                            // empty-string checks below are what separate missing values from
                            // present ones.
                            dataStr = reader[tag].ToString();
                        }
                        catch (Exception ex1)
                        {
                            // A missing column is logged and skipped, so one absent tag does not
                            // cost the row or the table.
                            KiesLogger.Log(ex1.Message + ex1.StackTrace, default(LOG_LEVEL));
                            continue;
                        }

                        switch (tag)
                        {
                            case "ID":
                                // Non-numeric text gives 0. For example, "17" sets RecordID to 17
                                // and "x" sets it to 0.
                                cItem.RecordID = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "SUID":
                                cItem.SUID = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "TYPE":
                                cItem.Type = dataStr;
                                break;
                            case "SUBJECT":
                                cItem.Subject = dataStr;
                                // SUBJECT also fills Detail, so an item with no DETAIL column
                                // still has a detail text. If DETAIL comes before SUBJECT in the
                                // schema, the subject overwrites it.
                                cItem.Detail = dataStr;
                                break;
                            case "DETAIL":
                                cItem.Detail = dataStr;
                                break;
                            case "LOCATION":
                                cItem.Location = dataStr;
                                break;
                            case "START_DATE":
                                // Here an empty value fails TryParse and also yields
                                // DateTime.MinValue, unlike the task reader, which treats empty
                                // dates separately.
                                cItem.StartTime = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                break;
                            case "END_DATE":
                                cItem.EndTime = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                break;
                            case "ALARM_TYPE":
                                cItem.AlarmType = dataStr;
                                break;
                            case "ALARM_VALUE":
                                // An empty value leaves AlarmMinutes at whatever CalendarItem
                                // already holds, while non-empty text that fails to parse stores
                                // 0. The same pattern applies to the other "Length <= 0" guards.
                                if (dataStr.Length <= 0)
                                    break;
                                cItem.AlarmMinutes = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "RECURRENCE_TYPE":
                                cItem.RecurrenceType = dataStr;
                                break;
                            case "RECURRENCE_EVERY":
                                if (dataStr.Length <= 0) break;
                                cItem.RecurrenceEvery = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "RECURRENCE_FLAG":
                                if (dataStr.Length <= 0) break;
                                cItem.RecurrenceFlag = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "RECURRENCE_EXPIRE_TYPE":
                                cItem.RecurrenceExpireType = dataStr;
                                // The value "2" also sets a fixed expire date. A
                                // RECURRENCE_EXPIRE_DATE tag later in the schema with a non-empty
                                // value replaces it. An expire-date tag that comes earlier is
                                // itself replaced by this fixed date.
                                if (dataStr == "2")
                                    cItem.RecurrenceExpireDate = new DateTime(2099, 12, 30);
                                break;
                            case "RECURRENCE_EXPIRE_VALUE":
                                if (dataStr.Length <= 0) break;
                                cItem.RecurrenceExpireValue = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "RECURRENCE_EXPIRE_DATE":
                                // An empty expire date does not touch RecurrenceExpireDate, so a
                                // date set by RECURRENCE_EXPIRE_TYPE survives.
                                if (dataStr != null && dataStr.Length > 0)
                                    cItem.RecurrenceExpireDate = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                break;
                            case "PRIORITY":
                                // Schedule priority is stored as digits: "1" maps to NORMAL, "2"
                                // to HIGH, and anything else, including "" or "3", to NONE. The
                                // task reader instead expects words.
                                if (dataStr == "1")
                                    cItem.PriorityType = PriorityEnumType.NORMAL;
                                else if (dataStr == "2")
                                    cItem.PriorityType = PriorityEnumType.HIGH;
                                else
                                    cItem.PriorityType = PriorityEnumType.NONE;
                                break;
                            case "DONE_STATE":
                                cItem.DoneState = dataStr;
                                break;
                            case "ISALLDAY":
                                if (dataStr.Length <= 0) break;
                                // bool.TryParse accepts only "True" or "False" in any letter case.
                                // A stored "1" fails and gives false.
                                cItem.IsAllDay = (bool.TryParse(dataStr, out tmpBool)) ? tmpBool : false;
                                break;
                            case "ALARM_TARGET_DATE":
                                // Unlike START_DATE, the empty and the unparsable cases are
                                // written out separately, though both end at DateTime.MinValue.
                                if (dataStr != null && dataStr.Length > 0)
                                    cItem.AlarmTargetDate = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                else
                                    cItem.AlarmTargetDate = DateTime.MinValue;
                                break;
                            case "ALARM_BEFORETARGET_VALUE":
                                if (dataStr != null && dataStr.Length > 0)
                                    cItem.AlarmBeforeTargetValue = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "ALARM_BEFORETARGET_TIME":
                                if (dataStr != null && dataStr.Length > 0)
                                    cItem.AlarmBeforeTargetTime = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                else
                                    cItem.AlarmBeforeTargetTime = DateTime.MinValue;
                                break;
                            case "RECURRENCE_EVERY_DATE":
                                if (dataStr != null && dataStr.Length > 0)
                                    cItem.RecurrenceEveryDate = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                else
                                    cItem.RecurrenceEveryDate = DateTime.MinValue;
                                break;
                            case "CATEGORIES":
                                // dataStr is already a string, so ToString returns the same text.
                                cItem.CategoryNames = dataStr.ToString();
                                break;
                            case "SENSITIVITY":
                                cItem.Sensitivity = dataStr.ToString();
                                break;
                            case "STATUS":
                                cItem.Status = dataStr.ToString();
                                break;
                            case "LAST_MODIFIED":
                                // LAST_MODIFIED is kept as SavedTime. An empty or unreadable value
                                // becomes DateTime.MinValue.
                                cItem.SavedTime = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                break;
                            case "ICON_TYPE":
                                cItem.IconType = (dataStr != null) ? dataStr.ToString() : "";
                                break;
                            case "START_DATE_TYPE":
                                cItem.DateType = dataStr.ToString();
                                break;
                            case "ALARM_TYPE_1":
                                cItem.AlarmType_1 = dataStr;
                                break;
                            case "ALARM_VALUE_1":
                                // The numbered alarm values have no empty guard, so an empty
                                // column stores 0 rather than keeping the previous value.
                                cItem.AlarmValue_1 = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "ALARM_TYPE_2":
                                cItem.AlarmType_2 = dataStr;
                                break;
                            case "ALARM_VALUE_2":
                                cItem.AlarmValue_2 = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "ALARM_TYPE_3":
                                cItem.AlarmType_3 = dataStr;
                                break;
                            case "ALARM_VALUE_3":
                                cItem.AlarmValue_3 = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "ALARM_TYPE_4":
                                cItem.AlarmType_4 = dataStr;
                                break;
                            case "ALARM_VALUE_4":
                                cItem.AlarmValue_4 = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "ALARM_COUNT":
                                cItem.AlarmCount = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            // The case label must match the column name character for character. A
                            // column spelled differently falls through to default and is ignored.
                            case "TITIE_STICKER":
                                cItem.TitleSticker = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            // Columns not named in the switch are ignored.
                            default:
                                break;
                        }
                    }

                    // IsSaved marks the item as loaded from the database. The type is assigned
                    // again after the tag loop, so every item added from this table carries the
                    // schedule type.
                    cItem.IsSaved = true;
                    cItem.CalendarType = CalendarEnumType.CALENDARTYPE_SCHEDULE;
                    items.AddItem(cItem);
                }
                // Closing the reader also closes _dbConnection because of CloseConnection.
                reader.Close();
            }
            catch (Exception ex)
            {
                // Any failure in the command, in Read or in AddItem ends the whole read with null,
                // and rows already gathered in items are dropped.
                KiesLogger.Log("error: " + ex.Message);
                return null;
            }
            return items;
        }

        /// <summary>
        /// Builds one CALENDARTYPE_TODO item per row of the task table, with the same loop, column
        /// skipping and null-on-failure rules as ReadSchedule. Its mapping differs in empty dates,
        /// priority text and the set of tags it knows.
        /// </summary>
        private CalendarItems ReadTask(string appName, string tableName, string[] schema)
        {
            CalendarItems items = new CalendarItems();

            try
            {
                string strCmd = "SELECT * FROM " + tableName;
                OleDbCommand command = new OleDbCommand(strCmd, _dbConnection);
                OleDbDataReader reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    DataItem di = new DataItem();
                    CalendarItem cItem = new CalendarItem();
                    cItem.CalendarType = CalendarEnumType.CALENDARTYPE_TODO;
                    foreach (var tag in schema)
                    {
                        if (tag == null)
                            break;

                        int tmpInt = 0;
                        DateTime dtValue;
                        string dataStr = "";
                        try {
                            dataStr = reader[tag].ToString();
                        } catch (Exception ex1) {
                            KiesLogger.Log(ex1.Message + ex1.StackTrace, default(LOG_LEVEL));
                            continue;
                        }

                        switch (tag)
                        {
                            // ID and SUID are guarded here, so an empty value leaves the property
                            // untouched instead of storing 0 as the schedule reader does.
                            case "ID":
                                if (dataStr.Length <= 0)
                                    break;
                                cItem.RecordID = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "SUID":
                                if (dataStr.Length <= 0)
                                    break;
                                cItem.SUID = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "SUBJECT":
                                // A task subject is not copied into Detail, so Detail stays unset
                                // when the table has no DETAIL column.
                                cItem.Subject = dataStr;
                                break;
                            case "DETAIL":
                                cItem.Detail = dataStr;
                                break;
                            case "START_DATE":
                                // Empty and bad dates take different values here. An empty
                                // START_DATE becomes the fixed date 4501-01-01, while non-empty
                                // text that fails to parse becomes DateTime.MinValue.
                                if (dataStr != null && dataStr.Length > 0)
                                    cItem.StartTime = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                else
                                    cItem.StartTime = new DateTime(4501, 1, 1);
                                break;
                            case "END_DATE":
                                if (dataStr != null && dataStr.Length > 0)
                                    cItem.EndTime = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                else
                                    cItem.EndTime = new DateTime(4501, 1, 1);
                                break;
                            case "ALARM_TYPE":
                                cItem.AlarmType = dataStr;
                                break;
                            case "ALARM_VALUE":
                                if (dataStr.Length <= 0)
                                    break;
                                cItem.AlarmMinutes = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "PRIORITY":
                                cItem.Priority = dataStr;
                                if (cItem.Priority != null)
                                {
                                    // Task priority is compared as text with ToUpper, so "high",
                                    // "High" and "HIGH" all map to HIGH. Digits such as "2" fall
                                    // to default and become NONE.
                                    switch (cItem.Priority.ToUpper())
                                    {
                                        case "HIGH":
                                            cItem.PriorityType = PriorityEnumType.HIGH;
                                            break;
                                        case "LOW":
                                            cItem.PriorityType = PriorityEnumType.LOW;
                                            break;
                                        case "NORMAL":
                                            cItem.PriorityType = PriorityEnumType.NORMAL;
                                            break;
                                        default:
                                            cItem.PriorityType = PriorityEnumType.NONE;
                                            break;
                                    }
                                }
                                else
                                    cItem.PriorityType = PriorityEnumType.NORMAL;
                                break;
                            case "DONE_STATE":
                                cItem.DoneState = dataStr;
                                break;
                            // The task table's ALARM_TIME column feeds the same AlarmTargetDate
                            // property that the schedule reader fills from ALARM_TARGET_DATE.
                            case "ALARM_TIME":
                                if (dataStr != null && dataStr.Length > 0)
                                    cItem.AlarmTargetDate = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                else
                                    cItem.AlarmTargetDate = DateTime.MinValue;
                                break;
                            case "SENSITIVITY":
                                cItem.Sensitivity = dataStr;
                                break;
                            case "LAST_MODIFIED":
                                cItem.SavedTime = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                break;
                            case "RECURRENCE_TYPE":
                                cItem.RecurrenceType = dataStr;
                                break;
                            case "RECURRENCE_EVERY":
                                if (dataStr.Length <= 0) break;
                                cItem.RecurrenceEvery = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "RECURRENCE_FLAG":
                                if (dataStr.Length <= 0) break;
                                cItem.RecurrenceFlag = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "RECURRENCE_EXPIRE_TYPE":
                                cItem.RecurrenceExpireType = dataStr;
                                // As in ReadSchedule, "2" sets the fixed expire date, and the
                                // relative order of this tag and RECURRENCE_EXPIRE_DATE decides
                                // which date is kept.
                                if (dataStr == "2")
                                    cItem.RecurrenceExpireDate = new DateTime(2099, 12, 30);
                                break;
                            case "RECURRENCE_EXPIRE_VALUE":
                                if (dataStr.Length <= 0) break;
                                cItem.RecurrenceExpireValue = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "RECURRENCE_EXPIRE_DATE":
                                if (dataStr != null && dataStr.Length > 0)
                                    cItem.RecurrenceExpireDate = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                break;
                            case "CATEGORIES":
                                cItem.CategoryNames = dataStr.ToString();
                                break;
                            // Tags the schedule reader knows, such as LOCATION, TYPE or ISALLDAY,
                            // are ignored for tasks.
                            default:
                                break;
                        }
                    }

                    cItem.IsSaved = true;
                    cItem.CalendarType = CalendarEnumType.CALENDARTYPE_TODO;
                    items.AddItem(cItem);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                KiesLogger.Log("error: " + ex.Message);
                return null;
            }
            return items;
        }

        /// <summary>
        /// Builds one CALENDARTYPE_DDAY item per row of the D-day table. The target date becomes a
        /// whole-day span, a start date before 1900 is replaced after the tag loop, and the
        /// priority is always cleared. Loop structure and error handling match the other two
        /// readers.
        /// </summary>
        private CalendarItems ReadDDay(string appName, string tableName, string[] schema)
        {
            CalendarItems items = new CalendarItems();

            try
            {
                string strCmd = "SELECT * FROM " + tableName;
                OleDbCommand command = new OleDbCommand(strCmd, _dbConnection);
                OleDbDataReader reader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
                while (reader.Read())
                {
                    DataItem di = new DataItem();
                    CalendarItem cItem = new CalendarItem();
                    cItem.CalendarType = CalendarEnumType.CALENDARTYPE_DDAY;
                    foreach (var tag in schema)
                    {
                        if (tag == null)
                            break;

                        int tmpInt = 0;
                        DateTime dtValue;
                        string dataStr = "";
                        try {
                            dataStr = reader[tag].ToString();
                        } catch (Exception e1) {
                            KiesLogger.Log(e1.Message + e1.StackTrace, default(LOG_LEVEL));
                            continue;
                        }

                        switch (tag)
                        {
                            case "ID":
                                if (dataStr.Length <= 0)
                                    break;
                                cItem.RecordID = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "SUID":
                                if (dataStr.Length <= 0)
                                    break;
                                cItem.SUID = (int.TryParse(dataStr, out tmpInt)) ? tmpInt : 0;
                                break;
                            case "CONTENT":
                                // The D-day text column goes to Detail; Subject is not set by this
                                // reader.
                                cItem.Detail = dataStr;
                                break;
                            case "BASIC_DATE":
                                // An empty BASIC_DATE falls back to today's date, while non-empty
                                // text that cannot be parsed gives DateTime.MinValue.
                                if (dataStr != null && dataStr.Length > 0)
                                    cItem.BasicDate = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                else
                                    cItem.BasicDate = DateTime.Today;
                                break;
                            case "BASIC_DATE_TYPE":
                                cItem.BasicDateType = dataStr;
                                break;
                            case "TARGET_DATE":     // dday end time
                                if (dataStr != null && dataStr.Length > 0)
                                    cItem.EndTime = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                else
                                    cItem.EndTime = DateTime.MinValue;

                                // The target is cut to midnight and then used as both ends of one
                                // full day. For example, a target of 14:20 gives StartTime
                                // 00:00:00 and EndTime 23:59:59 on the same day. An empty target
                                // starts from DateTime.MinValue and still gets the 23:59:59 added.
                                cItem.EndTime = new DateTime(cItem.EndTime.Year, cItem.EndTime.Month, cItem.EndTime.Day);
                                cItem.StartTime = cItem.EndTime;
                                cItem.EndTime = cItem.EndTime + new TimeSpan(23, 59, 59);
                                break;
                            case "TARGET_DATE_TYPE":
                                cItem.TargetDateType = dataStr;
                                break;
                            case "ALARM_TYPE":
                                cItem.AlarmType = dataStr;
                                break;
                            case "ALARM_BEFORETARGET_TIME":
                                // There is no empty check here, so an empty value fails TryParse
                                // and stores DateTime.MinValue.
                                cItem.AlarmBeforeTargetTime = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                break;
                            case "SAVE_TIME":
                                cItem.SavedTime = (DateTime.TryParse(dataStr, out dtValue)) ? dtValue : DateTime.MinValue;
                                break;
                            default:
                                break;
                        }
                    }
                    // A start before 1900 covers an empty or unparsable TARGET_DATE, which leaves
                    // StartTime at DateTime.MinValue. The item then takes its SavedTime if that is
                    // valid, otherwise today's date.
                    if (cItem.StartTime < new DateTime(1900, 01, 01)) //invalid date.
                    {
                        if (cItem.SavedTime < new DateTime(1900, 01, 01))
                            cItem.StartTime = DateTime.Today;
                        else
                            cItem.StartTime = cItem.SavedTime;
                    }
                        
                    cItem.IsSaved = true;
                    cItem.CalendarType = CalendarEnumType.CALENDARTYPE_DDAY;
                    // D-days carry no priority, so NONE is forced after all tags have been
                    // applied.
                    cItem.PriorityType = PriorityEnumType.NONE;
                    items.AddItem(cItem);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                KiesLogger.Log("error: " + ex.Message);
                return null;
            }
            return items;
        }

        /// <summary>
        /// Returns a CalendarItems for the CALENDAR_EVENT, TASK or DDAY table, typed as object. It
        /// returns null when no schema is found, when the table name matches none of the three, or
        /// when the chosen reader fails.
        /// </summary>
        public object ReadCalendarDataFromTable(string appName, string tableName)
        {
            int itemCount = 0;
            // itemCount is filled by reference but is not read afterwards. The schema array
            // supplies the column names that drive each reader's tag loop.
            string[] schema = GetTableSchema(appName, tableName, ref itemCount);
            if (schema == null)
                return null;

            // The reader gets an element-by-element copy of the schema array rather than the array
            // GetTableSchema returned.
            string[] tmpschema = new string[schema.Length];
            for (int i = 0; i < schema.Length; i++)
                tmpschema[i] = schema[i];

            // Matching ignores case, so "task" or "Task" route to ReadTask, and the caller's
            // original spelling is what goes into the SELECT.
            if (tableName.ToUpper() == "CALENDAR_EVENT")
                return ReadSchedule(appName, tableName, tmpschema);
            else if (tableName.ToUpper() == "TASK")
                return ReadTask(appName, tableName, tmpschema);
            else if (tableName.ToUpper() == "DDAY")
                return ReadDDay(appName, tableName, tmpschema);

            // Any other table name is not handled here and yields null without touching the
            // database.
            return null;
        }
    }
}
