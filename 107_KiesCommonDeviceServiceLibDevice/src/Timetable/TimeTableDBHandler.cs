/*
 * Reads timetable rows and timetable time settings from the device database, and builds SQL text
 * to insert and update them. readTimetableDataFromTable gets the column list from the base class's
 * GetTableSchema, then picks a reader by table name: TIMETABLE rows become a TimetableItems
 * collection, and TIMETABLE_INFO fills one TimetableTimeSettingItem. Both readers run SELECT * on
 * the _dbConnection inherited from PIMSDBHandler, copy only the columns they know, and turn
 * unparsable numbers into 0. The three Create*Query methods execute nothing; they return INSERT or
 * UPDATE strings with values in single quotes, except the id in WHERE clauses.
 */
using System;

using System.Data.OleDb;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Timetable
{
    public class TimeTableDBHandler: PIMSDBHandler
    {
        public TimeTableDBHandler(Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection connection)
            : base(connection)
        { }

        public TimeTableDBHandler(Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection connection, bool isGuestDB)
            : base(connection, isGuestDB)
        { }
        
        /// <summary>
        /// Returns an object whose type depends on tableName, compared case-insensitively:
        /// TimetableItems for "timetable", TimetableTimeSettingItem for "timetable_info", and null
        /// for any other table or when no schema is found. Callers cast the result, and appName is
        /// only passed on to the schema lookup and the readers.
        /// </summary>
        public object readTimetableDataFromTable(string appName, string tableName)
        {
            int idxCount = 0;
            string[] arrSchema = base.GetTableSchema(appName, tableName, ref idxCount);

            if (arrSchema == null)
            {
                return null;
            }

            // columnArray is an element-for-element copy of the schema, and the readers use it as
            // the list of columns to read.
            string[] columnArray = new string[arrSchema.Length];

            for (int i = 0; i < arrSchema.Length; i++)
            {
                columnArray[i] = (arrSchema[i]);
            }

            if (tableName.ToUpperInvariant() == "TIMETABLE")
            {
                return ReadTimetable(appName, tableName, columnArray);
            }
            else if (tableName.ToUpperInvariant() == "TIMETABLE_INFO")
            {
                return ReadTimetableSetting(appName, tableName, columnArray);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds one TimetableItem per row. A column read error is logged and that column skipped;
        /// any other exception is logged at INFO and the items read so far are returned.
        /// </summary>
        private Data.TimetableItems ReadTimetable(string appName, string tableName, string[] schema)
        {
            Data.TimetableItems items = new Data.TimetableItems();
            try
            {
                string sql = "SELECT * FROM " + tableName;
                OleDbCommand cmd = new OleDbCommand(sql, _dbConnection);
                // CommandBehavior.CloseConnection makes reader.Close also close _dbConnection, so
                // the connection is left closed after each successful read.
                OleDbDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                while (reader.Read())
                {
                    DataItem dataItem = new DataItem();

                    Data.TimetableItem item = new Data.TimetableItem();
                    foreach (string columnName in schema)
                    {
                        // A null entry ends the column scan for the current row, and the columns
                        // after it are not read.
                        if (columnName == null)
                        {
                            break;
                        }

                        string s = "";

                        int num = 0;

                        try
                        {
                            s = reader[columnName].ToString();
                        }
                        catch (Exception e)
                        {
                            Common.Util.OBRARENLogger.Log(e.Message + e.StackTrace, Kies.Interface.Util.LOG_LEVEL.ERROR);
                            continue;
                        }

                        // Column names are matched case-sensitively; columns not listed here are
                        // read but ignored, and numeric columns that fail to parse become 0.
                        switch (columnName)
                        {
                            case "ID":
                                item.RecordID = int.TryParse(s, out num) ? num : 0;
                                break;
                            case "CLASS":
                                item.ClassNumber = int.TryParse(s, out num) ? num : 0;
                                break;
                            case "DAYOFWEEK":
                                item.DayOfWeek = s;
                                break;
                            case "SUBJECT":
                                item.Subject = s;
                                break;
                            case "CONTENT":
                                item.Content = s;
                                break;
                            case "TEACHER":
                                item.Teacher = s;
                                break;
                            case "CLASSROOM":
                                item.Classroom = s;
                                break;
                            case "COLOR":
                                // The stored color gets "#FF" in front, so "3366CC" becomes
                                // "#FF3366CC"; the query builders lower-case Color before writing
                                // it back.
                                item.Color = "#FF" + s;
                                break;
                            case "TYPE":
                                item.Type = s;
                                break;
                            case "SUBJECT_ID":
                                // An empty SUBJECT_ID leaves SubjectId at the value a new
                                // TimetableItem starts with, instead of setting 0.
                                if (s.Length > 0)
                                {
                                    item.SubjectId = int.TryParse(s, out num) ? num : 0;
                                }
                                break;
                        }
                            //allow insert to ui
                        item.IsSaved = true;
                    }

                    // tablet version writes a secondary timetable until the bug is fixed (adding temp data)
                    if ( item.Type != "Secondary")
                    {
                        // The Type comparison is exact and case-sensitive, so only rows whose TYPE
                        // is "Secondary" are left out.
                        items.Items.Add(item);
                    }
                }

                reader.Close();
            }
            catch (Exception e)
            {
                Common.Util.OBRARENLogger.Log(e.Message + e.StackTrace, Kies.Interface.Util.LOG_LEVEL.INFO);
            }
            return items;
        }

        /// <summary>
        /// Reads the TIMETABLE_INFO rows into a single item. Each row overwrites the fields, so
        /// with several rows the last one wins, and with none the default item is returned.
        /// </summary>
        private Data.TimetableTimeSettingItem ReadTimetableSetting(string appName, string tableName, string[] schema)
        {
            Data.TimetableTimeSettingItem item = new Data.TimetableTimeSettingItem();
            try
            {
                string sql = "SELECT * FROM " + tableName;
                OleDbCommand cmd = new OleDbCommand(sql, _dbConnection);
                OleDbDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                while (reader.Read())
                {
                    DataItem dataItem = new DataItem();

                    foreach (string columnName in schema)
                    {
                        if (columnName == null)
                        {
                            break;
                        }

                        string s = "";

                        int num = 0;

                        try
                        {
                            s = reader[columnName].ToString();
                        }
                        catch (Exception e)
                        {
                            Common.Util.OBRARENLogger.Log(e.Message + e.StackTrace, Kies.Interface.Util.LOG_LEVEL.ERROR);
                            continue;
                        }

                        switch (columnName)
                        {
                            case "ID":
                                item.RecoredID = int.TryParse(s, out num) ? num : 0;
                                break;
                            case "START_CLASS":
                                item.StartClass = int.TryParse(s, out num) ? num : 0;
                                break;
                            case "END_CLASS":
                                item.EndClass = int.TryParse(s, out num) ? num : 0;
                                break;
                            case "START_TIME":
                                // START_TIME is parsed with the current culture and reduced to a
                                // zero-padded "HH:mm" string. A value parsed as 8:05 gives
                                // "08:05", while a value that does not parse becomes
                                // DateTime.MinValue and yields "00:00".
                                DateTime iTime = new DateTime();

                                DateTime dt = (DateTime.TryParse(s, out iTime) ? iTime : DateTime.MinValue);

                                string hour = dt.Hour.ToString();

                                if (hour.Length < 2)
                                {
                                    hour = "0" + hour;
                                }

                                string min = dt.Minute.ToString();

                                if (min.Length < 2)
                                {
                                    min = "0" + min;
                                }

                                string timeString = hour + ":" + min;

                                item.StartTime = timeString;
                                break;
                            case "CLASS_TIME":
                                item.LessonMinutes = int.TryParse(s, out num) ? num : 0;
                                break;
                            case "REST_TIME":
                                item.BreakMinutes = int.TryParse(s, out num) ? num : 0;
                                break;
                            case "LUNCH_CLASS":
                                item.LunchClass = int.TryParse(s, out num) ? num : 0;
                                break;
                            case "LUNCH_TIME":
                                item.LunchMinute = int.TryParse(s, out num) ? num : 0;
                                break;
                        }

                    }
                }

                reader.Close();
            }
            catch (Exception e)
            {
                Common.Util.OBRARENLogger.Log(e.Message + e.StackTrace, Kies.Interface.Util.LOG_LEVEL.INFO);
            }
            return item;
        }

        /// <summary>
        /// Returns INSERT text without running it, and the ID column is not set. A null DayOfWeek
        /// or Color is formatted by string.Format as an empty string, giving ''. AlarmValue is
        /// inserted as given, without MakeInsertableString.
        /// </summary>
        public string TimetableCreateAddQuery(Data.TimetableItem Item)
        {
            string ret = string.Format("INSERT INTO TIMETABLE(CLASS, DAYOFWEEK, SUBJECT, CONTENT, TEACHER, CLASSROOM, COLOR,SUBJECT_ID, ALARM_TYPE, ALARM_VALUE) VALUES ('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}')",
                               Item.ClassNumber,
                               Item.DayOfWeek != null ? MakeInsertableString(Item.DayOfWeek) : Item.DayOfWeek,
                               MakeInsertableString(Item.Subject),
                               MakeInsertableString(Item.Content),
                               MakeInsertableString(Item.Teacher),
                               MakeInsertableString(Item.Classroom),
                               Item.Color != null ? MakeInsertableString(Item.Color.ToLower()) : Item.Color,
                               Item.SubjectId,
                               MakeInsertableString(Item.AlarmType),
                               Item.AlarmValue);
            return ret;
        }

        /// <summary>
        /// Builds an UPDATE for the row whose id equals RecordID, which is written unquoted.
        /// ALARM_TYPE and ALARM_VALUE are set only when AlarmType is non-empty; otherwise the
        /// stored alarm stays as it is.
        /// </summary>
        public string TimetableCreateUpdateQuery(Data.TimetableItem Item)
        {
            string ret = string.Format("Update TIMETABLE set CLASS = '{0}', DAYOFWEEK = '{1}', SUBJECT = '{2}', CONTENT = '{3}', TEACHER = '{4}', CLASSROOM = '{5}', COLOR = '{6}' ,SUBJECT_ID = '{7}'",
                               Item.ClassNumber,
                               Item.DayOfWeek != null ? MakeInsertableString(Item.DayOfWeek) : Item.DayOfWeek,
                               MakeInsertableString(Item.Subject),
                               MakeInsertableString(Item.Content),
                               MakeInsertableString(Item.Teacher),
                               MakeInsertableString(Item.Classroom),
                               Item.Color !=null ? MakeInsertableString(Item.Color.ToLower()) : Item.Color ,
                               Item.SubjectId);

            if (Item.AlarmType != null && Item.AlarmType.Length > 0)
            {
                ret += string.Format(", ALARM_TYPE = '{0}', ALARM_VALUE = '{1}'", MakeInsertableString(Item.AlarmType), Item.AlarmValue);
            }

            ret += string.Format(" where id = {0}", Item.RecordID);
            return ret;
        }

        /// <summary>
        /// Turns the "HH:mm" StartTime back into a DateTime: a time-only string parses to that time
        /// on the current date, and dt.ToString() writes it in the current culture's general
        /// format. Unparsable text writes DateTime.MinValue, and a null StartTime throws
        /// NullReferenceException before any text is built.
        /// </summary>
        public string TimetableCreateUpdateTimeSettingQuery(Data.TimetableTimeSettingItem Item)
        {
            DateTime iTime = new DateTime();

            DateTime dt = (DateTime.TryParse(Item.StartTime.ToString(), out iTime) ? iTime : DateTime.MinValue);

            string ret =

            string.Format("Update TIMETABLE_INFO set START_CLASS = '{0}', END_CLASS = '{1}', START_TIME = '{2}', CLASS_TIME = '{3}', REST_TIME = '{4}', LUNCH_CLASS = '{5}', LUNCH_TIME = '{6}' , PRIMARY_COUNT='{7}'  where id = {8}",
                               Item.StartClass,
                               Item.EndClass,
                               dt.ToString(),
                               Item.LessonMinutes,
                               Item.BreakMinutes,
                               Item.LunchClass,
                               Item.LunchMinute,
                               Item.PrimaryCount,
                               Item.RecoredID);

            return ret;
        }
    }
}
