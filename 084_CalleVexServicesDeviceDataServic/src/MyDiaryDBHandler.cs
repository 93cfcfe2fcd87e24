/*
 * Reads and writes records in a Jet database file through one OleDbConnection held by the
 * instance. Callers open a file with OpenDB, then use Insert, Update and Delete for D-day and
 * calendar or task entries, UpdateMission for mission slots, or readDataFromTable to load a whole
 * table, and finish with CloseDB. Write methods build SQL text while Param collects the values,
 * and CreateCommand binds those values in order, so placeholder order and value order must match.
 * Reads take their column names from the SCHEMA_ strings, and reading a table closes the shared
 * connection when its reader closes. Failures are logged and reported as -1 or false, except in
 * readDataFromTable, which rethrows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;

using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Every method works through the single dbConnection field, so an instance addresses one
    /// database file at a time.
    /// </summary>
    public class MyDiaryDBHandler
    {
        private OleDbConnection dbConnection;
        /// <summary>
        /// Built at construction from ApplicationData, a fixed subfolder and a resource title,
        /// joined with Windows backslashes.
        /// </summary>
        private string _defaultPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + string.Format("\\Quavilor\\Kies\\{0}", Res.MMW_MainTitle);

        private string[] tableNames = { "PHONEBOOK", "CALENDAR_EVENT", "DDAY", "FILE", "MESSAGE", "SIM_PHONEBOOK", "MEMOS", "TASK", "FOLDER" };
        private string[] messageColumnHeaders = { "SENDER", "RECEIVER", "CONTENT" };
        /// <summary>
        /// Column definitions of CALENDAR_EVENT; MakeSchemaArray keeps the first word of each
        /// comma-separated entry as a column name, so this string decides which columns
        /// readDataFromTable returns for that table.
        /// </summary>
        private string SCHEMA_SCHEDULE = "SYNC_STATUS int, TYPE Integer, SUBJECT VARCHAR(255), DETAIL MEMO, LOCATION VARCHAR(255), START_DATE DATETIME, END_DATE DATETIME, ALARM_TYPE VARCHAR(255), ALARM_VALUE Integer, ALARM_MELODY VARCHAR(255), ALARM_MELODY_TYPE Integer, RECURRENCE_TYPE Integer, RECURRENCE_EVERY Integer, RECURRENCE_FLAG Integer, RECURRENCE_EXPIRE_TYPE Integer, RECURRENCE_EXPIRE_VALUE Integer, RECURRENCE_EXPIRE_DATE DATETIME, PRIORITY Integer, DONE_STATE Integer, NOTIFY VARCHAR(255), ISALLDAY VARCHAR(255), CustomPropertiesXMLData MEMO, ICON_TYPE VARCHAR(255), START_DATE_TYPE VARCHAR(255), END_DATE_TYPE VARCHAR(255), ISHOLIDAY VARCHAR(255), LAST_MODIFIED DATETIME default Now(), ALARM_TARGET_DATE DATETIME, ALARM_BEFORETARGET_VALUE Integer, ALARM_BEFORETARGET_TIME DATETIME, RECURRENCE_EVERY_DATE DATETIME";
        /// <summary>
        /// Besides the leading index columns, ten groups of eight mission columns suffixed 1 to 10;
        /// GetMissionQuery writes the group whose suffix equals Mission.MissionIndex, so only
        /// indexes 1 to 10 name existing columns.
        /// </summary>
        private string SCHEMA_MISSION = "SYNC_STATUS    Integer,A_TAB_INDEX		Integer,A_SCHEDULETAB_INDEX	Integer,A_MISSTIONTAB_INDEX	Integer,A_THEME_INDEX		Integer,A_MISSION_1		MEMO,A_MISSION_LEVEL_1		VARCHAR(255),A_MISSION_IMAGEPATH_1		VARCHAR(255),A_COMPLETE_DATE_1  Integer,A_WRITE_DATE_1 Integer,A_DDAY_COUNT_1 Integer,A_MISSION_DBLIST_INDEX_1   Integer,A_MISSION_TYPE_1   Integer,A_MISSION_2		MEMO,A_MISSION_LEVEL_2		VARCHAR(255),A_MISSION_IMAGEPATH_2		VARCHAR(255),A_COMPLETE_DATE_2  Integer,A_WRITE_DATE_2 Integer,A_DDAY_COUNT_2 Integer,A_MISSION_DBLIST_INDEX_2   Integer,A_MISSION_TYPE_2   Integer,A_MISSION_3		MEMO,A_MISSION_LEVEL_3		VARCHAR(255),A_MISSION_IMAGEPATH_3		VARCHAR(255),A_COMPLETE_DATE_3  Integer,A_WRITE_DATE_3 Integer,A_DDAY_COUNT_3 Integer,A_MISSION_DBLIST_INDEX_3   Integer,A_MISSION_TYPE_3   Integer,A_MISSION_4		MEMO,A_MISSION_LEVEL_4		VARCHAR(255),A_MISSION_IMAGEPATH_4		VARCHAR(255),A_COMPLETE_DATE_4  Integer,A_WRITE_DATE_4 Integer,A_DDAY_COUNT_4 Integer,A_MISSION_DBLIST_INDEX_4   Integer,A_MISSION_TYPE_4   Integer,A_MISSION_5		MEMO,A_MISSION_LEVEL_5		VARCHAR(255),A_MISSION_IMAGEPATH_5		VARCHAR(255),A_COMPLETE_DATE_5  Integer,A_WRITE_DATE_5 Integer,A_DDAY_COUNT_5 Integer,A_MISSION_DBLIST_INDEX_5   Integer,A_MISSION_TYPE_5   Integer,A_MISSION_6		MEMO,A_MISSION_LEVEL_6		VARCHAR(255),A_MISSION_IMAGEPATH_6		VARCHAR(255),A_COMPLETE_DATE_6  Integer,A_WRITE_DATE_6 Integer,A_DDAY_COUNT_6 Integer,A_MISSION_DBLIST_INDEX_6   Integer,A_MISSION_TYPE_6   Integer,A_MISSION_7		MEMO,A_MISSION_LEVEL_7		VARCHAR(255),A_MISSION_IMAGEPATH_7		VARCHAR(255),A_COMPLETE_DATE_7  Integer,A_WRITE_DATE_7 Integer,A_DDAY_COUNT_7 Integer,A_MISSION_DBLIST_INDEX_7   Integer,A_MISSION_TYPE_7   Integer,A_MISSION_8		MEMO,A_MISSION_LEVEL_8		VARCHAR(255),A_MISSION_IMAGEPATH_8		VARCHAR(255),A_COMPLETE_DATE_8  Integer,A_WRITE_DATE_8 Integer,A_DDAY_COUNT_8 Integer,A_MISSION_DBLIST_INDEX_8   Integer,A_MISSION_TYPE_8   Integer,A_MISSION_9		MEMO,A_MISSION_LEVEL_9		VARCHAR(255),A_MISSION_IMAGEPATH_9		VARCHAR(255),A_COMPLETE_DATE_9  Integer,A_WRITE_DATE_9 Integer,A_DDAY_COUNT_9 Integer,A_MISSION_DBLIST_INDEX_9   Integer,A_MISSION_TYPE_9   Integer,A_MISSION_10		MEMO,A_MISSION_LEVEL_10		VARCHAR(255),A_MISSION_IMAGEPATH_10		VARCHAR(255),A_COMPLETE_DATE_10  Integer,A_WRITE_DATE_10 Integer,A_DDAY_COUNT_10 Integer,A_MISSION_DBLIST_INDEX_10   Integer,A_MISSION_TYPE_10   Integer";
        /// <summary>
        /// Tabs and padding between a name and its type are normalised by MakeSchemaArray, so only
        /// the names and the commas between entries affect reading.
        /// </summary>
        private string SCHEMA_ANYLOG = "A_TYPE		MEMO,A_TITLE		MEMO,A_MEMO		MEMO,A_PRICE		MEMO,A_DATE		DATETIME,A_SCORE		MEMO,A_IMAGEFILE	MEMO,A_THUMBFILE	MEMO,A_LAST_MODIFIED	DATETIME";
        private string SCHEMA_DIARY = "D_DATE		DATETIME,D_LAYOUT	MEMO,D_CONTENT	MEMO,D_CONTENT_CB	MEMO,D_FONTNAME	MEMO,D_FONTSIZE	MEMO,D_IMAGEFILE1	MEMO,D_IMAGEFILE2	MEMO,D_IMAGEFILE3	MEMO,D_LAST_MODIFIED	DATETIME";
        private string SCHEMA_DIARYDECO = "DD_DIARY_ID	Integer,DD_TYPE		MEMO,DD_LEFT		Integer,DD_TOP		Integer,DD_WIDTH	Integer,DD_HEIGHT	Integer,DD_ROTATION	Integer,DD_ZORDER	Integer,DD_STIKERTYPE	MEMO,DD_MEMONAME	MEMO,DD_COLOR	MEMO,DD_CONTENT	MEMO,DD_IMAGEFILE	MEMO,DD_LAST_MODIFIED	DATETIME,DD_IMAGEWIDTH	Integer,DD_IMAGEHEIGHT	Integer,DD_RESOLUTIONWIDTH	Integer,DD_RESOLUTIONHEIGHT	Integer,DD_BACKCOLOR	MEMO";
        // D-Day
        private string SCHEMA_DDAY = "SYNC_STATUS int, CONTENT VARCHAR(255), BASIC_DATE DATETIME, TARGET_DATE DATETIME, ALARM_TYPE VARCHAR(255), ALARM_VALUE Integer, IS_NOTIFY Integer, BASIC_DATE_TYPE VARCHAR(255), TARGET_DATE_TYPE VARCHAR(255), ALARM_BEFORETARGET_VALUE Integer, ALARM_BEFORETARGET_TIME DATETIME";

        /// <summary>
        /// Creates the Quavilor\Kies folder under ApplicationData if it is missing. The connection
        /// is created here but not opened.
        /// </summary>
        public MyDiaryDBHandler()
        {
            // Same base folder as _defaultPath but without the title subfolder; CreateDirectory
            // also creates any missing parent folders.
            string logFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies";

            if (!Directory.Exists(logFolder))
            {
                Directory.CreateDirectory(logFolder);
            }

            dbConnection = new OleDbConnection();
        }

        public void OpenDB(string filePath)
        {
            try
            {
                // The file path is appended unquoted to the Jet 4.0 provider string;
                // ConnectionString can only be set while the connection is closed, so calling
                // OpenDB on an open handler throws and is logged.
                dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filePath;
                dbConnection.Open();
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged and nothing is rethrown, so OpenDB does not tell
                // the caller whether the file opened; later commands then fail inside their own
                // catch blocks.
                Log("Guest DB가 없거나 DB핸들의 오류가 발생하였습니다" + ex.StackTrace);
            }
        }

        public void CloseDB()
        {
            // Close on a connection that is already closed does nothing, so calling it after
            // readDataFromTable has closed the connection raises no error.
            dbConnection.Close();
        }

        /// <summary>
        /// Builds one INSERT as two parallel strings, a column list and a VALUES list, and adds
        /// each optional column only when its value is set: a date other than DateTime.MinValue or
        /// a non-empty string. It returns the new row's identity, or -1 on any failure. A D-day
        /// with only Content and TargetDate gives INSERT INTO DDAY(CONTENT,TARGET_DATE)VALUES(?,?)
        /// with two bound values. Any other item type leaves both strings as bare closing
        /// parentheses, so execution fails and -1 is returned.
        /// </summary>
        public int Insert(TodayItem item)
        {
            int res = -1;

            string strCol = "";
            string strVal = "";
            List<object> values = new List<object>();

            string query = "";

            if (item.Type == TodayType.DDay)
            {
                strCol = "INSERT INTO DDAY(CONTENT";
                // Each Param call appends a '?' and pushes its value, so every column added to
                // strCol must be paired with exactly one Param call, in the same order.
                strVal = "VALUES(" + Param(values, item.DDay.Content);

                if (item.DDay.BasicDate != DateTime.MinValue)
                {
                    strCol += ",BASIC_DATE";
                    strVal += "," + Param(values, item.DDay.BasicDate);
                }

                if (item.DDay.BasicDateType != null && item.DDay.BasicDateType.Length > 0)
                {
                    strCol += ",BASIC_DATE_TYPE";
                    strVal += "," + Param(values, item.DDay.BasicDateType);
                }

                if (item.DDay.TargetDate != DateTime.MinValue)
                {
                    strCol += ",TARGET_DATE";
                    // Only the short date string is stored, formatted by the current culture, so
                    // any time of day in TargetDate is dropped.
                    strVal += "," + Param(values, item.DDay.TargetDate.ToShortDateString());
                }

                if (item.DDay.TargetDateType != null && item.DDay.TargetDateType.Length > 0)
                {
                    strCol += ",TARGET_DATE_TYPE";
                    strVal += "," + Param(values, item.DDay.TargetDateType);
                }

                // The four alarm columns are written together and only when AlarmBeforeTargetTime
                // is set; otherwise none of them is given a value.
                if (item.DDay.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    strCol += ",ALARM_TYPE,ALARM_ALERTTYPE,ALARM_BEFORETARGET_VALUE";
                    strVal += "," + Param(values, item.DDay.AlarmType) + "," + Param(values, item.DDay.AlarmAlertType) + "," + Param(values, item.DDay.AlarmBeforeTargetValue);
                    strCol += ",ALARM_BEFORETARGET_TIME";
                    strVal += "," + Param(values, item.DDay.AlarmBeforeTargetTime);
                }

                if (item.DDay.IconType != null && item.DDay.IconType.Length > 0)
                {
                    strCol += ",ICON_TYPE";
                    strVal += "," + Param(values, item.DDay.IconType);
                }
            }
            else if (item.Type == TodayType.Calendar || item.Type == TodayType.Task)
            {
                // Calendar and Task entries share CALENDAR_EVENT, and the stored TYPE comes from
                // Calendar.Type.
                strCol = "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                // SUBJECT takes Calendar.Detail, as in Update.
                strVal = "VALUES(" + Param(values, item.Calendar.Type) + "," + Param(values, item.Calendar.Detail) + "," + Param(values, item.Calendar.StartTime) + "," + Param(values, item.Calendar.EndTime);

                if (item.Calendar.RecurrenceType != null && item.Calendar.RecurrenceType.Length > 0)
                {
                    strCol += ",RECURRENCE_TYPE";
                    strVal += "," + Param(values, item.Calendar.RecurrenceType);
                }

                // RECURRENCE_EVERY, RECURRENCE_FLAG, RECURRENCE_EXPIRE_VALUE, ALARM_VALUE and
                // ALARM_BEFORETARGET_VALUE are always written, unlike the string and date fields,
                // which are skipped when empty.
                strCol += ",RECURRENCE_EVERY";
                strVal += "," + Param(values, item.Calendar.RecurrenceEvery);

                strCol += ",RECURRENCE_FLAG";
                strVal += "," + Param(values, item.Calendar.RecurrenceFlag);

                if (item.Calendar.RecurrenceExpireType != null && item.Calendar.RecurrenceExpireType.Length > 0)
                {
                    strCol += ",RECURRENCE_EXPIRE_TYPE";
                    strVal += "," + Param(values, item.Calendar.RecurrenceExpireType);
                }

                strCol += ",RECURRENCE_EXPIRE_VALUE";
                strVal += "," + Param(values, item.Calendar.RecurrenceExpireValue);

                if (item.Calendar.RecurrenceExpireDate != DateTime.MinValue)
                {
                    strCol += ",RECURRENCE_EXPIRE_DATE";
                    strVal += "," + Param(values, item.Calendar.RecurrenceExpireDate);
                }

                if (item.Calendar.AlarmType != null && item.Calendar.AlarmType.Length > 0)
                {
                    strCol += ",ALARM_TYPE";
                    strVal += "," + Param(values, item.Calendar.AlarmType);
                }

                if (item.Calendar.AlarmTargetDate != DateTime.MinValue)
                {
                    strCol += ",ALARM_TARGET_DATE";
                    strVal += "," + Param(values, item.Calendar.AlarmTargetDate);
                }

                strCol += ",ALARM_VALUE";
                // ALARM_VALUE takes AlarmMinutes.
                strVal += "," + Param(values, item.Calendar.AlarmMinutes);

                strCol += ",ALARM_BEFORETARGET_VALUE";
                strVal += "," + Param(values, item.Calendar.AlarmBeforeTargetValue);

                if (item.Calendar.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    strCol += ",ALARM_BEFORETARGET_TIME";
                    strVal += "," + Param(values, item.Calendar.AlarmBeforeTargetTime);
                }

                if (item.Calendar.IsHoliday != null && item.Calendar.IsHoliday.Length > 0)
                {
                    strCol += ",ISHOLIDAY";
                    strVal += "," + Param(values, item.Calendar.IsHoliday);
                }

                if (item.Calendar.IconType != null && item.Calendar.IconType.Length > 0)
                {
                    strCol += ",ICON_TYPE";
                    strVal += "," + Param(values, item.Calendar.IconType);
                }

                // Priority is written as a literal digit rather than a parameter, so it adds
                // nothing to values and does not shift placeholder order: HIGH is 0, MID is 1 and
                // LOW is 2.
                strCol += ",PRIORITY";
                switch (item.Calendar.PriorityType)
                {
                    case PriorityEnumType.HIGH:
                        strVal += ",0";
                        break;
                    case PriorityEnumType.MID:
                        strVal += ",1";
                        break;
                    case PriorityEnumType.LOW:
                        strVal += ",2";
                        break;
                }

                if (item.Calendar.DoneState != null && item.Calendar.DoneState.Length > 0)
                {
                    strCol += ",DONE_STATE";
                    strVal += "," + Param(values, item.Calendar.DoneState);
                }
            }
            strCol += ")";
            strVal += ")";
            // The two halves are joined with no space, for example INSERT INTO
            // DDAY(CONTENT,BASIC_DATE) followed directly by VALUES(?,?).
            query = strCol + strVal;

            try
            {
                OleDbCommand dbCmd = CreateCommand(query, values);
                dbCmd.ExecuteNonQuery();

                // @@IDENTITY is read on the same connection right after the insert, so it returns
                // the autonumber that insert just created; another insert on this connection in
                // between would change it.
                dbCmd = new OleDbCommand("SELECT @@IDENTITY", dbConnection);

                OleDbDataReader reader = dbCmd.ExecuteReader();
                if (reader.Read())
                {
                    // res stays -1 if the reader returns no row.
                    res = reader.GetInt32(0);
                }
                reader.Close();
            }
            catch (Exception ex)
            {
                Log(null, query, ex);
            }
            return res;
        }

        /// <summary>
        /// Builds an UPDATE using the same optional-field rules and parameter order as Insert, and
        /// picks the row by RecordID. It returns true whenever the command runs without an
        /// exception, including when no row has that id. Any other item type leaves the query
        /// empty, so execution fails and false is returned.
        /// </summary>
        public bool Update(TodayItem item)
        {
            bool res = false;

            string query = "";
            List<object> values = new List<object>();

            if (item.Type == TodayType.DDay)
            {
                query = "Update DDAY set CONTENT =" + Param(values, item.DDay.Content);

                if (item.DDay.BasicDate != DateTime.MinValue)
                {
                    query += ",BASIC_DATE=" + Param(values, item.DDay.BasicDate);
                }

                if (item.DDay.BasicDateType != null && item.DDay.BasicDateType.Length > 0)
                {
                    query += ",BASIC_DATE_TYPE=" + Param(values, item.DDay.BasicDateType);
                }

                if (item.DDay.TargetDate != DateTime.MinValue)
                {
                    // As in Insert, only the culture-formatted short date is stored.
                    query += ",TARGET_DATE=" + Param(values, item.DDay.TargetDate.ToShortDateString());
                }

                if (item.DDay.TargetDateType != null && item.DDay.TargetDateType.Length > 0)
                {
                    query += ",TARGET_DATE_TYPE=" + Param(values, item.DDay.TargetDateType);
                }

                if (item.DDay.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    query += ",ALARM_TYPE = " + Param(values, item.DDay.AlarmType) + " ,ALARM_ALERTTYPE=" + Param(values, item.DDay.AlarmAlertType) + " ,ALARM_BEFORETARGET_VALUE=" + Param(values, item.DDay.AlarmBeforeTargetValue);
                    query += ",ALARM_BEFORETARGET_TIME=" + Param(values, item.DDay.AlarmBeforeTargetTime);
                }

                if (item.DDay.IconType != null && item.DDay.IconType.Length > 0)
                {
                    query += ",ICON_TYPE=" + Param(values, item.DDay.IconType);
                }

                // RecordID is concatenated into the text rather than bound, so it follows every
                // '?' and does not change the values list.
                query += " where id = " + item.DDay.RecordID;
            }
            else if (item.Type == TodayType.Calendar || item.Type == TodayType.Task)
            {
                query = "Update CALENDAR_EVENT set TYPE = " + Param(values, item.Calendar.Type) + ", SUBJECT = " + Param(values, item.Calendar.Detail) + ", START_DATE=" + Param(values, item.Calendar.StartTime) + ",END_DATE=" + Param(values, item.Calendar.EndTime);

                if (item.Calendar.RecurrenceType != null && item.Calendar.RecurrenceType.Length > 0)
                {
                    query += ",RECURRENCE_TYPE = " + Param(values, item.Calendar.RecurrenceType);
                }

                query += ",RECURRENCE_EVERY=" + Param(values, item.Calendar.RecurrenceEvery);

                query += ",RECURRENCE_FLAG=" + Param(values, item.Calendar.RecurrenceFlag);

                if (item.Calendar.RecurrenceExpireType != null && item.Calendar.RecurrenceExpireType.Length > 0)
                {
                    query += ",RECURRENCE_EXPIRE_TYPE=" + Param(values, item.Calendar.RecurrenceExpireType);
                }

                query += ",RECURRENCE_EXPIRE_VALUE= " + Param(values, item.Calendar.RecurrenceExpireValue);

                if (item.Calendar.RecurrenceExpireDate != DateTime.MinValue)
                {
                    query += ",RECURRENCE_EXPIRE_DATE=" + Param(values, item.Calendar.RecurrenceExpireDate);
                }

                if (item.Calendar.AlarmType != null && item.Calendar.AlarmType.Length > 0)
                {
                    query += ",ALARM_TYPE=" + Param(values, item.Calendar.AlarmType);
                }

                if (item.Calendar.AlarmTargetDate != DateTime.MinValue)
                {
                    query += ",ALARM_TARGET_DATE=" + Param(values, item.Calendar.AlarmTargetDate);
                }

                query += ",ALARM_VALUE=" + Param(values, item.Calendar.AlarmMinutes);

                query += ",ALARM_BEFORETARGET_VALUE=" + Param(values, item.Calendar.AlarmBeforeTargetValue);

                if (item.Calendar.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    query += ",ALARM_BEFORETARGET_TIME=" + Param(values, item.Calendar.AlarmBeforeTargetTime);
                }

                if (item.Calendar.IsHoliday != null && item.Calendar.IsHoliday.Length > 0)
                {
                    query += ",ISHOLIDAY=" + Param(values, item.Calendar.IsHoliday);
                }

                if (item.Calendar.IconType != null && item.Calendar.IconType.Length > 0)
                {
                    query += ",ICON_TYPE=" + Param(values, item.Calendar.IconType);
                }

                // Priority is again a literal digit outside the parameter list, giving 0, 1 and 2
                // for HIGH, MID and LOW.
                switch (item.Calendar.PriorityType)
                {
                    case PriorityEnumType.HIGH:
                        query += ",PRIORITY = 0";
                        break;
                    case PriorityEnumType.MID:
                        query += ",PRIORITY = 1";
                        break;
                    case PriorityEnumType.LOW:
                        query += ",PRIORITY = 2";
                        break;
                }

                if (item.Calendar.DoneState != null && item.Calendar.DoneState.Length > 0)
                {
                    query += ",DONE_STATE=" + Param(values, item.Calendar.DoneState);
                }

                query += " where id = " + item.Calendar.RecordID;
            }

            try
            {
                OleDbCommand dbCmd = CreateCommand(query, values);
                dbCmd.ExecuteNonQuery();
                res = true;
            }
            catch (Exception ex)
            {
                Log(null, query, ex);
            }
            return res;
        }

        /// <summary>
        /// Deletes by RecordID from DDAY or CALENDAR_EVENT and returns true only when at least one
        /// row was removed. An id that matches nothing returns false with no log entry. Any other
        /// item type leaves the text empty, and the resulting exception is logged.
        /// </summary>
        public bool Delete(TodayItem item)
        {
            string query = string.Empty;
            bool result = false;

            switch (item.Type)
            {
                case TodayType.DDay:
                    query = "Delete From DDAY Where id=" + item.DDay.RecordID;
                    break;
                case TodayType.Calendar:
                case TodayType.Task:
                    query = "Delete From CALENDAR_EVENT Where id=" + item.Calendar.RecordID;
                    break;
            }

            try
            {
                OleDbCommand dbCmd = new OleDbCommand(query, dbConnection);
                if (dbCmd.ExecuteNonQuery() > 0)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                Log(null, query, ex);
            }

            return result;
        }

        /// <summary>
        /// Writes every Mission in item into the single MYDIARY_MISSION row whose id is ID by
        /// joining each mission's eight-column SET fragment. For missions with indexes 1 and 2 and
        /// ID 7, the text is Update MYDIARY_MISSION Set A_MISSION_1 = ?,...,A_MISSION_TYPE_1 =
        /// ?,A_MISSION_2 = ?,...,A_MISSION_TYPE_2 = ? Where id=7. An empty collection returns false
        /// before the database is touched, and true requires at least one affected row.
        /// </summary>
        public bool UpdateMission(MissionItems item, int ID)
        {
            string query = string.Empty;
            bool result = false;
            List<object> values = new List<object>();

            bool hasData = false;

            int id = -1;

            id = ID;

            query = "Update MYDIARY_MISSION Set ";

            int counter = 0;
            foreach (Mission mission in item)
            {
                hasData = true;

                // A comma goes before every fragment except the first, because each fragment ends
                // without a trailing comma.
                query += (counter > 0) ? "," : "";

                query += GetMissionQuery(mission, values);

                counter++;
            }

            query += " Where id=" + id;

            // Checked after the text is built; with no missions the text would have Set directly
            // followed by the where clause, and it is never executed.
            if (!hasData)
            {
                return false;
            }

            try
            {
                OleDbCommand dbCmd = CreateCommand(query, values);
                if (dbCmd.ExecuteNonQuery() > 0)
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                Log(null, query, ex);
            }
            return result;
        }

        /// <summary>
        /// Returns the SET fragment for one mission slot, using MissionIndex as the column suffix.
        /// Delete mode sets all eight columns to SQL Null and adds no values. Any other mode adds
        /// eight parameters in column order, so for index 3 the values list grows by eight and the
        /// fragment runs from A_MISSION_3 = ? to A_MISSION_TYPE_3 = ?.
        /// </summary>
        private string GetMissionQuery(Mission mis, List<object> values)
        {
            string result = string.Empty;

            if (mis.Mode == OperationMode.Delete)
            {
                result = string.Format("A_MISSION_{0:d} = Null,", mis.MissionIndex);
                result += string.Format("A_MISSION_LEVEL_{0:d} = Null,", mis.MissionIndex);
                result += string.Format("A_MISSION_IMAGEPATH_{0:d} = Null,", mis.MissionIndex);
                result += string.Format("A_COMPLETE_DATE_{0:d} = Null,", mis.MissionIndex);
                result += string.Format("A_WRITE_DATE_{0:d} = Null,", mis.MissionIndex);
                result += string.Format("A_DDAY_COUNT_{0:d} = Null,", mis.MissionIndex);
                result += string.Format("A_MISSION_DBLIST_INDEX_{0:d} = Null,", mis.MissionIndex);
                result += string.Format("A_MISSION_TYPE_{0:d} = Null", mis.MissionIndex);
            }
            else
            {
                result = string.Format("A_MISSION_{0:d} = {1},", mis.MissionIndex, Param(values, mis.Content));
                result += string.Format("A_MISSION_LEVEL_{0:d} = {1},", mis.MissionIndex, Param(values, mis.Level));
                result += string.Format("A_MISSION_IMAGEPATH_{0:d} = {1},", mis.MissionIndex, Param(values, mis.ImagePath));
                result += string.Format("A_COMPLETE_DATE_{0:d} = {1},", mis.MissionIndex, Param(values, mis.CompleteDateSeconds));
                result += string.Format("A_WRITE_DATE_{0:d} = {1},", mis.MissionIndex, Param(values, mis.WriteDateSeconds));
                // DDayCount and DBIndex are formatted with the d specifier before binding, while
                // the other fields go to Param directly.
                result += string.Format("A_DDAY_COUNT_{0:d} = {1},", mis.MissionIndex, Param(values, string.Format("{0:d}", mis.DDayCount)));
                result += string.Format("A_MISSION_DBLIST_INDEX_{0:d} = {1},", mis.MissionIndex, Param(values, string.Format("{0:d}", mis.DBIndex)));
                result += string.Format("A_MISSION_TYPE_{0:d} = {1}", mis.MissionIndex, Param(values, mis.Type));
            }

            return result;
        }

        /// <summary>
        /// Stores the value as a string and returns the positional placeholder. Convert.ToString
        /// turns null into an empty string and formats dates and numbers by the current culture, so
        /// the provider receives text for every column.
        /// </summary>
        private string Param(List<object> values, object value)
        {
            values.Add(Convert.ToString(value));
            return "?";
        }

        /// <summary>
        /// OLE DB binds parameters by position, not by name, so values are added in list order to
        /// match the '?' placeholders from left to right.
        /// </summary>
        private OleDbCommand CreateCommand(string query, List<object> values)
        {
            OleDbCommand dbCmd = new OleDbCommand(query, dbConnection);
            foreach (object value in values)
            {
                dbCmd.Parameters.AddWithValue("?", value);
            }
            return dbCmd;
        }

        /// <summary>
        /// Maps a table name to its SCHEMA_ string and returns the column-name array from
        /// MakeSchemaArray. Names match exactly and case-sensitively; any other name gives an empty
        /// schema, a null array and an unchanged length.
        /// </summary>
        private string[] GetTableSchema(string appName, string tableName, ref int length)
        {
            // 변경될 경우 쿼리들도 모두 변경되어야 한다.
            string schema = "";
            switch (tableName)
            {
                case ("CALENDAR_EVENT"):
                    schema = SCHEMA_SCHEDULE;
                    break;
                case ("DDAY"):
                    schema = SCHEMA_DDAY;
                    break;
                case ("MYDIARY_MISSION"):
                    schema = SCHEMA_MISSION;
                    break;
                case ("MYDIARY_ANYLOG"):
                    schema = SCHEMA_ANYLOG;
                    break;
                case ("MYDIARY_DIARY"):
                    schema = SCHEMA_DIARY;
                    break;
                case ("MYDIARY_DIARYDECO"):
                    schema = SCHEMA_DIARYDECO;
                    break;
            }

            return MakeSchemaArray(schema, ref length);
        }

        /// <summary>
        /// Normalises separators and whitespace, splits on commas and keeps the first word of each
        /// definition. The array has two more slots than there are columns: ID first, the names in
        /// schema order, then a trailing null that readTable treats as the end. SCHEMA_DDAY has 11
        /// definitions, so the result has 13 entries, ID, SYNC_STATUS through
        /// ALARM_BEFORETARGET_TIME, and null, and length becomes 13.
        /// </summary>
        private string[] MakeSchemaArray(string schema, ref int length)
        {
            if ((schema == null) || (schema.Length <= 0))
            {
                return null;
            }

            string[] arr = null;

            char[] sep = { ',' };

            // Line breaks after commas are removed first, so a schema written over several lines
            // splits into the same entries as a single-line one.
            schema = schema.Replace(",\r\n", ",");
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");
            schema = schema.Replace("\t", " ");
            schema = schema.Replace(", ", ",");
            schema = schema.Replace("\r", "");
            schema = schema.TrimStart(new char[] { ' ' });
            string strS = " ";
            // Each later pass replaces runs of two, then three, up to twenty spaces with one
            // space. Some doubled spaces can remain; for example four spaces become two on the
            // first replacement. Only the first word is kept below, so the leftover count does not
            // matter.
            for (int i = 0; i < 20; i++)
            {
                schema = schema.Replace(strS, " ");
                strS += " ";
            }
            string[] cols = schema.Split(sep);

            arr = new string[cols.Length + 2];
            int idx = 0;
            arr.SetValue("ID", idx++);
            foreach (string fieldDef in cols)
            {
                // Trim removes spaces at the ends of each entry, so token[0] is the column name
                // and not an empty string.
                string[] token = fieldDef.Trim().Split(new char[] { ' ' });
                arr.SetValue(token[0], idx++);
            }

            length = arr.Length;
            return arr;
        }

        /// <summary>
        /// Loads every row of tableName into dataItems, one DataItem per row with one property per
        /// schema column. Failures here are rethrown wrapped, with the original as the inner
        /// exception; an unknown table name fails at this level because the schema array is null.
        /// readTable reports its own failures by returning false instead of throwing.
        /// </summary>
        public void readDataFromTable(string appName, string tableName, ref List<IDataItem> dataItems)
        {
            try
            {
                int schemaLength = 0;
                string[] schema = null;
                string[] reqFieldArr = null;

                schema = GetTableSchema(appName, tableName, ref schemaLength);
                // reqFieldArr is a same-size copy of schema, including its trailing null.
                reqFieldArr = new string[schemaLength];

                for (int i = 0; i < schema.Length; i++)
                {
                    reqFieldArr[i] = schema[i];
                }

                readTable(appName, tableName, reqFieldArr, ref dataItems);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}으로 부터 데이타를 읽는 중에 오류가 발생 했습니다.", tableName), ex);
            }
        }

        private bool readTable(string appName, string tableName, string[] schema,
            ref List<IDataItem> dataItems)
        {
            try
            {
                string query = "SELECT * FROM " + tableName;
                OleDbCommand dbCmd = new OleDbCommand(query, dbConnection);

                // CommandBehavior.CloseConnection closes dbConnection when the reader closes, so
                // OpenDB must be called again before any further command on this handler.
                OleDbDataReader reader = dbCmd.ExecuteReader(CommandBehavior.CloseConnection);

                while (reader.Read())
                {
                    IDataItem dataItem = new DataItem();

                    // Columns are read by name in schema order, and the null after the last name
                    // stops the loop.
                    foreach (string col in schema)
                    {
                        if (col == null)
                        {
                            break;
                        }
                        IProperty property = new DataProperty();
                        property.Name = col;
                        try
                        {
                            // A name with no matching column makes the indexer throw; that
                            // exception is swallowed, so the property is left out of the item.
                            // Null fields arrive as DBNull and are stored as they come.
                            property.Value = reader[col];
                            dataItem.Add(property);
                        }
                        catch { }
                    }

                    // Each row is added even when none of its properties could be read.
                    dataItems.Add(dataItem);
                }

                reader.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
                // A failure such as a closed connection or a missing table returns false, and any
                // rows read before it stay in dataItems.
                return false;
            }

            return true;
        }

        private void Log(string msg)
        {
            // Every message goes out at error level.
            OBRARENLogger.Log(msg, LOG_LEVEL.ERROR);
        }

        private void Log(string msg, string query, Exception e)
        {
            // msg may be null, and concatenation treats it as empty: Log(null, "Delete From DDAY
            // Where id=5", ex) writes " Delete From DDAY Where id=5" plus a space and the
            // exception message, starting with a space.
            string msgLog = msg;
            if (query != null)
            {
                msgLog += " " + query;
            }
            if (e != null)
            {
                msgLog += " " + e.Message;
            }
            OBRARENLogger.Log(msgLog, LOG_LEVEL.ERROR);
        }
    }
}
