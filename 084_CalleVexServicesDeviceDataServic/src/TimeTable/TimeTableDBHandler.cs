/*
 * Reads the TIMETABLE and TIMETABLE_INFO tables over the inherited OLE DB connection, and builds
 * the SQL text that writes timetable rows and time settings back. readTimetableDataFromTable gets
 * the table's column names through GetTableSchema. It then hands them to one of two private
 * readers, which map each named column of every row onto a TimetableItem or a
 * TimetableTimeSettingItem. The three query builders only return strings; running them is left to
 * the caller. Each reader opens its data reader with CommandBehavior.CloseConnection, so closing
 * the reader also closes the shared connection.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Services.FileServiceImpl;


using System.Data.OleDb;
using System.Data;




namespace CalleVex.Services.DeviceDataServiceImpl.TimeTable
{
    internal class TimeTableDBHandler : PIMSDBHandler
    {
        public TimeTableDBHandler(IDeviceConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// The isGuestDB flag goes straight to the base constructor; nothing in this class reads
        /// it.
        /// </summary>
        public TimeTableDBHandler(IDeviceConnection connection, bool isGuestDB)
            : base(connection, isGuestDB)
        {
        }

        /// <summary>
        /// 해당 정보로된 스키마를 찾아서 내부에 바인딩을 하는 코드이다.
        /// </summary>
        public object readTimetableDataFromTable(string appName, string tableName)
        {
            int retError = 0;
            // A null schema is the only failure signal tested here, and in that case the method
            // returns null without querying the table.
            string[] schemaInString = GetTableSchema(appName, tableName, ref retError);

            if (schemaInString == null)
            {
                // 스키마를 가져오지 못했다. - 잘못된 appName, tableName
                return null;
            }

            // Copies the schema into a separate array of the same length, so each reader iterates
            // its own copy; null entries are copied too and later end the column loop of each row.
            string[] schema = new string[schemaInString.Length];

            for (int count = 0; count < schemaInString.Length; count++)
            {
                schema[count] = schemaInString[count];
            }

            // Table names match without regard to case through ToUpper. "timetable" yields
            // TimetableItems, "Timetable_Info" yields a TimetableTimeSettingItem, and any other
            // name yields null, so callers must cast the object result to match the table they
            // asked for.
            if (tableName.ToUpper() == "TIMETABLE")
            {
                return ReadTimetable(appName, tableName, schema);
            }
            else if (tableName.ToUpper() == "TIMETABLE_INFO")
            {
                return ReadTimetableSetting(appName, tableName, schema);
            }
            return null;
        }

        /// <summary>
        /// Builds one TimetableItem per row, filling only the columns named in schema; a column the
        /// reader cannot supply is logged and skipped, leaving that property at its default.
        /// </summary>
        private TimetableItems ReadTimetable(string appName, string tableName, string[] schema)
        {
            TimetableItems resultItems = new TimetableItems();
            try
            {
                string selectQry = "SELECT * FROM " + tableName;

                OleDbCommand command = new OleDbCommand(selectQry, this._dbConnection);
                // Because of CloseConnection, the reader.Close call below also closes
                // _dbConnection, so the connection is not left open for later calls.
                OleDbDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);

                while (reader.Read())
                {
                    TimetableItem targetItem = new TimetableItem();

                    foreach (string item in schema)
                    {
                        // A null entry marks the end of the used part of schema; no later entry is
                        // read for this row.
                        if (item == null)
                        {
                            // 끝이다. 나간다.
                            break;
                        }

                        string value = "";
                        try
                        {
                            value = reader[item].ToString();
                        }
                        catch (Exception e)
                        {
                            OBRARENLogger.Log(e.Message + e.StackTrace, LOG_LEVEL.ERROR);
                            // continue skips the switch and the IsSaved assignment for this column
                            // only; the row itself is still kept.
                            continue;
                        }

                        switch (item)
                        {
                            case "ID":
                                Int32 id;
                                // Empty or unparsable numbers become 0, e.g. "" or "3a" gives
                                // RecordID 0.
                                targetItem.RecordID = (Int32.TryParse(value, out id) ? id : 0);
                                break;
                            case "CLASS":
                                Int32 n;
                                targetItem.ClassNumber = (Int32.TryParse(value, out n) ? n : 0);
                                break;
                            case "DAYOFWEEK":
                                targetItem.DayOfWeek = value;
                                break;
                            case "SUBJECT":
                                targetItem.Subject = value;
                                break;
                            case "CONTENT":
                                targetItem.Content = value;
                                break;
                            case "TEACHER":
                                targetItem.Teacher = value;
                                break;
                            case "CLASSROOM":
                                targetItem.Classroom = value;
                                break;
                            case "COLOR":
                                // e.g. a stored "00FF00" becomes "#FF00FF00", a fully opaque alpha
                                // byte placed before the rgb value.
                                targetItem.Color = "#FF" + value; // device에는 aarrggbb로 넣어줘야한다.
                                break;
                            case "TYPE":
                                targetItem.Type = value;
                                break;
                            case "SUBJECT_ID":
                                // An empty SUBJECT_ID leaves SubjectId at the TimetableItem
                                // default instead of forcing 0.
                                if(value.Length > 0)
                                {
                                    Int32 m;
                                    targetItem.SubjectId = (Int32.TryParse(value, out m) ? m : 0);
                                }
                                break;
                        }
                        // Runs after every column that was read, so a row is marked saved as soon
                        // as any one of its columns was read successfully.
                        targetItem.IsSaved = true;
                    }
                    // 2차 시간표는 표시하지 않는다.
                    if (targetItem.Type != "Secondary")
                    {
                        // Only rows whose Type is exactly "Secondary" are dropped; a row without a
                        // TYPE column has an unset Type and is kept.
                        resultItems.Items.Add(targetItem);
                    }
                }
                reader.Close();
            }
            catch (Exception e)
            {
                // Any failure in the query or the loop is logged as FATAL, and the rows gathered
                // so far are still returned, so an empty or short list can also come from an
                // error.
                OBRARENLogger.Log(e.Message + e.StackTrace, LOG_LEVEL.FATAL);
            }
            return resultItems;
        }

        /// <summary>
        /// Reads TIMETABLE_INFO into one TimetableTimeSettingItem. Every row writes to the same
        /// object, so with several rows the last row's values win, and with no rows the item keeps
        /// its defaults.
        /// </summary>
        private TimetableTimeSettingItem ReadTimetableSetting(string appName, string tableName, string[] schema)
        {
            TimetableTimeSettingItem resultItem = new TimetableTimeSettingItem();
            try
            {
                string selectQry = "SELECT * FROM " + tableName;

                OleDbCommand command = new OleDbCommand(selectQry, this._dbConnection);
                OleDbDataReader reader = command.ExecuteReader(CommandBehavior.CloseConnection);

                while (reader.Read())
                {
                    foreach (string item in schema)
                    {
                        if (item == null)
                        {
                            // 끝이다. 나간다.
                            break;
                        }

                        string value = "";
                        try
                        {
                            value = reader[item].ToString();
                        }
                        catch (Exception e)
                        {
                            OBRARENLogger.Log(e.Message + e.StackTrace, LOG_LEVEL.ERROR);
                            continue;
                        }

                        switch (item)
                        {
                            case "ID":
                                Int32 id;
                                resultItem.RecoredID = (Int32.TryParse(value, out id) ? id : 0);
                                break;
                            case "START_CLASS":
                                Int32 startClass;
                                resultItem.StartClass = (Int32.TryParse(value, out startClass) ? startClass : 0);
                                break;
                            case "END_CLASS":
                                Int32 endClass;
                                resultItem.EndClass = (Int32.TryParse(value, out endClass) ? endClass : 0);
                                break;
                            case "START_TIME":
                                //  ex. '13:33:00'
                                //  ex. '13:33' 예를 들어 13:33은 모두 지원해주어한다.
                                DateTime temp = new DateTime();
                                // Unparsable text falls back to DateTime.MinValue, which gives
                                // "00:00". Hour and minute are padded to two digits and seconds
                                // are dropped, e.g. "9:5:00" becomes "09:05".
                                DateTime result = (DateTime.TryParse(value, out temp) ? temp : DateTime.MinValue);
                                String hour = result.Hour.ToString();
                                if (hour.Length < 2)
                                {
                                    hour = "0" + hour;
                                }

                                String min = result.Minute.ToString();
                                if (min.Length < 2)
                                {
                                    min = "0" + min;
                                }

                                String resultstring = hour + ":" + min;
                                resultItem.StartTime = resultstring;
                                break;
                            case "CLASS_TIME":
                                Int32 lessonminutes;
                                resultItem.LessonMinutes = (Int32.TryParse(value, out lessonminutes) ? lessonminutes : 0);
                                break;
                            case "REST_TIME":
                                Int32 restminutes;
                                resultItem.BreakMinutes = (Int32.TryParse(value, out restminutes) ? restminutes : 0);
                                break;
                            case "LUNCH_CLASS":
                                Int32 lunchClass;
                                resultItem.LunchClass = (Int32.TryParse(value, out lunchClass) ? lunchClass : 0);
                                break;
                            case "LUNCH_TIME":
                                Int32 options;
                                resultItem.LunchMinute = (Int32.TryParse(value, out options) ? options : 0);
                                break;
                            default:
                                // Columns not listed above are ignored, and the loop moves on to
                                // the next schema entry.
                                continue;
                        }
                    }
                }
                reader.Close();
            }
            catch (Exception e)
            {
                OBRARENLogger.Log(e.Message + e.StackTrace, LOG_LEVEL.FATAL);
            }
            return resultItem;
        }

        /// <summary>
        /// Builds an INSERT for one timetable row without the ID column. Every value, numbers
        /// included, sits inside single quotes, and the text fields pass through
        /// MakeInsertableString first.
        /// </summary>
        public string TimetableCreateAddQuery(CalleVex.Common.Data.TimetableItem Item)
        {
            // Color is lowercased before insertion. A null Color is passed on as null, which
            // String.Format renders as an empty string, so COLOR receives ''.
            String query = String.Format(
                "INSERT INTO TIMETABLE(CLASS, DAYOFWEEK, SUBJECT, CONTENT, TEACHER, CLASSROOM, COLOR,SUBJECT_ID, ALARM_TYPE, ALARM_VALUE) " +
                "VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}')",
                                                                    Item.ClassNumber,
                                                                    MakeInsertableString(Item.DayOfWeek),
                                                                    MakeInsertableString(Item.Subject),
                                                                    MakeInsertableString(Item.Content),
                                                                    MakeInsertableString(Item.Teacher),
                                                                    MakeInsertableString(Item.Classroom),
                                                                    Item.Color != null ? MakeInsertableString(Item.Color.ToLower()) : Item.Color,
                                                                    Item.SubjectId
                                                                    , MakeInsertableString(Item.AlarmType)
                                                                    , MakeInsertableString(Convert.ToString(Item.AlarmValue)));
            return query;
        }

        public string TimetableCreateUpdateQuery(CalleVex.Common.Data.TimetableItem Item)
        {
            // CLASS and SUBJECT_ID are also written as quoted text, e.g. CLASS = '3'.
            String query = String.Format(
                "Update TIMETABLE set CLASS = '{0}', DAYOFWEEK = '{1}', SUBJECT = '{2}', CONTENT = '{3}', TEACHER = '{4}', CLASSROOM = '{5}', COLOR = '{6}' ,SUBJECT_ID = '{7}'",
                                                                    Item.ClassNumber,
                                                                    MakeInsertableString(Item.DayOfWeek),
                                                                    MakeInsertableString(Item.Subject),
                                                                    MakeInsertableString(Item.Content),
                                                                    MakeInsertableString(Item.Teacher),
                                                                    MakeInsertableString(Item.Classroom),
                                                                    Item.Color != null ? MakeInsertableString(Item.Color.ToLower()) : Item.Color,
                                                                    Item.SubjectId.ToString()
            );

            // The alarm columns are set only when AlarmType is non-empty; otherwise the stored
            // alarm values stay as they are.
            if (Item.AlarmType != null && Item.AlarmType.Length > 0)
            {
                query += String.Format(
                    ", ALARM_TYPE = '{0}', ALARM_VALUE = '{1}'",
                    MakeInsertableString(Item.AlarmType),
                    MakeInsertableString(Convert.ToString(Item.AlarmValue)));
            }

            // The WHERE clause is appended last so that it follows the optional alarm assignments.
            // RecordID is unquoted, e.g. " where id = 12".
            query += String.Format(" where id = {0}",
                                                                Item.RecordID.ToString());
            return query;
        }

        public string TimetableCreateUpdateTimeSettingQuery(CalleVex.Common.Data.TimetableTimeSettingItem Item)
        {
            DateTime starttime =new DateTime();
            // A StartTime such as "09:05" parses to the current date at 09:05; unparsable text
            // becomes DateTime.MinValue.
            starttime = (DateTime.TryParse(Item.StartTime.ToString(), out starttime) ? starttime : DateTime.MinValue);

            // starttime.ToString() uses the current culture's full date and time format, so
            // START_TIME receives a date and a time rather than the "hh:mm" form that
            // ReadTimetableSetting produces. PRIMARY_COUNT is written here, but the reader above
            // does not read it back.
            String query = String.Format(
                "Update TIMETABLE_INFO set START_CLASS = '{0}', END_CLASS = '{1}', START_TIME = '{2}', CLASS_TIME = '{3}', REST_TIME = '{4}', LUNCH_CLASS = '{5}', LUNCH_TIME = '{6}' , PRIMARY_COUNT='{7}'  where id = {8}",
                                                                    Item.StartClass.ToString(),
                                                                    Item.EndClass.ToString(),
                                                                    starttime.ToString(),
                                                                    Item.LessonMinutes.ToString(),
                                                                    Item.BreakMinutes.ToString(),
                                                                    Item.LunchClass.ToString(),
                                                                    Item.LunchMinute.ToString(),
                                                                    Item.PrimaryCount.ToString(),
                                                                    Item.RecoredID.ToString());
            return query;
        }
    }
}
