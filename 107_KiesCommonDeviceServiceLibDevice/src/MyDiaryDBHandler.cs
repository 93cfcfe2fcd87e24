/*
 * Reads and writes a diary database file through one Jet OLE DB connection. OpenDB attaches the
 * connection to a file. Insert, Update and Delete turn a D-day or calendar item into a hand-built
 * SQL statement, and UpdateMission writes a set of numbered mission slots into one row.
 * readDataFromTable lists every row of a known table as name/value items, taking the column names
 * from the built-in schema strings as parsed by MakeSchemaArray. Write methods catch their own
 * errors, log the SQL and report failure through their return value. A read that completes closes
 * the shared connection, so OpenDB must be called again before the next statement.
 */
using System;
using System.Data.OleDb;
using System.Collections.Generic;
using System.IO;
using Kies.Common.Util;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using System.Data;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// MyDiary DB Handler 클래스
    /// </summary>
    public class MyDiaryDBHandler
    {
        /// <summary>
        /// The one connection that every method here uses. It is created unopened in the
        /// constructor and only attached to a file by OpenDB, so no query works before that call.
        /// </summary>
        private OleDbConnection dbConnection;

        private String _defaultPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + String.Format("\\Quavilor\\Kies\\{0}", "MYD");

        private string[] tableNames = new string[] {"PHONEBOOK", "CALENDAR_EVENT", "DDAY", "FILE", "MESSAGE", "SIM_PHONEBOOK", "MEMOS","TASK", "FOLDER"};
        private string[] messageColumnHeaders = new string[] { "SENDER", "RECEIVER", "CONTENT" };

        /// <summary>
        /// Column lists, one per table, as comma-separated "NAME TYPE" entries; tabs and runs of
        /// spaces inside an entry are allowed. In this class they are only parsed by
        /// MakeSchemaArray to get column names for reading, and any column added here is read from
        /// the table by that name.
        /// </summary>
        string SCHEMA_SCHEDULE = "SYNC_STATUS int, TYPE Integer, SUBJECT VARCHAR(255), DETAIL MEMO, LOCATION VARCHAR(255), START_DATE DATETIME, END_DATE DATETIME, ALARM_TYPE VARCHAR(255), ALARM_VALUE Integer, ALARM_MELODY VARCHAR(255), ALARM_MELODY_TYPE Integer, RECURRENCE_TYPE Integer, RECURRENCE_EVERY Integer, RECURRENCE_FLAG Integer, RECURRENCE_EXPIRE_TYPE Integer, RECURRENCE_EXPIRE_VALUE Integer, RECURRENCE_EXPIRE_DATE DATETIME, PRIORITY Integer, DONE_STATE Integer, NOTIFY VARCHAR(255), ISALLDAY VARCHAR(255), CustomPropertiesXMLData MEMO, ICON_TYPE VARCHAR(255), START_DATE_TYPE VARCHAR(255), END_DATE_TYPE VARCHAR(255), ISHOLIDAY VARCHAR(255), LAST_MODIFIED DATETIME default Now(), ALARM_TARGET_DATE DATETIME, ALARM_BEFORETARGET_VALUE Integer, ALARM_BEFORETARGET_TIME DATETIME, RECURRENCE_EVERY_DATE DATETIME";
        string SCHEMA_MISSION = "SYNC_STATUS    Integer,A_TAB_INDEX\t\tInteger,A_SCHEDULETAB_INDEX\tInteger,A_MISSTIONTAB_INDEX\tInteger,A_THEME_INDEX\t\tInteger,A_MISSION_1\t\tMEMO,A_MISSION_LEVEL_1\t\tVARCHAR(255),A_MISSION_IMAGEPATH_1\t\tVARCHAR(255),A_COMPLETE_DATE_1  Integer,A_WRITE_DATE_1 Integer,A_DDAY_COUNT_1 Integer,A_MISSION_DBLIST_INDEX_1   Integer,A_MISSION_TYPE_1   Integer,A_MISSION_2\t\tMEMO,A_MISSION_LEVEL_2\t\tVARCHAR(255),A_MISSION_IMAGEPATH_2\t\tVARCHAR(255),A_COMPLETE_DATE_2  Integer,A_WRITE_DATE_2 Integer,A_DDAY_COUNT_2 Integer,A_MISSION_DBLIST_INDEX_2   Integer,A_MISSION_TYPE_2   Integer,A_MISSION_3\t\tMEMO,A_MISSION_LEVEL_3\t\tVARCHAR(255),A_MISSION_IMAGEPATH_3\t\tVARCHAR(255),A_COMPLETE_DATE_3  Integer,A_WRITE_DATE_3 Integer,A_DDAY_COUNT_3 Integer,A_MISSION_DBLIST_INDEX_3   Integer,A_MISSION_TYPE_3   Integer,A_MISSION_4\t\tMEMO,A_MISSION_LEVEL_4\t\tVARCHAR(255),A_MISSION_IMAGEPATH_4\t\tVARCHAR(255),A_COMPLETE_DATE_4  Integer,A_WRITE_DATE_4 Integer,A_DDAY_COUNT_4 Integer,A_MISSION_DBLIST_INDEX_4   Integer,A_MISSION_TYPE_4   Integer,A_MISSION_5\t\tMEMO,A_MISSION_LEVEL_5\t\tVARCHAR(255),A_MISSION_IMAGEPATH_5\t\tVARCHAR(255),A_COMPLETE_DATE_5  Integer,A_WRITE_DATE_5 Integer,A_DDAY_COUNT_5 Integer,A_MISSION_DBLIST_INDEX_5   Integer,A_MISSION_TYPE_5   Integer,A_MISSION_6\t\tMEMO,A_MISSION_LEVEL_6\t\tVARCHAR(255),A_MISSION_IMAGEPATH_6\t\tVARCHAR(255),A_COMPLETE_DATE_6  Integer,A_WRITE_DATE_6 Integer,A_DDAY_COUNT_6 Integer,A_MISSION_DBLIST_INDEX_6   Integer,A_MISSION_TYPE_6   Integer,A_MISSION_7\t\tMEMO,A_MISSION_LEVEL_7\t\tVARCHAR(255),A_MISSION_IMAGEPATH_7\t\tVARCHAR(255),A_COMPLETE_DATE_7  Integer,A_WRITE_DATE_7 Integer,A_DDAY_COUNT_7 Integer,A_MISSION_DBLIST_INDEX_7   Integer,A_MISSION_TYPE_7   Integer,A_MISSION_8\t\tMEMO,A_MISSION_LEVEL_8\t\tVARCHAR(255),A_MISSION_IMAGEPATH_8\t\tVARCHAR(255),A_COMPLETE_DATE_8  Integer,A_WRITE_DATE_8 Integer,A_DDAY_COUNT_8 Integer,A_MISSION_DBLIST_INDEX_8   Integer,A_MISSION_TYPE_8   Integer,A_MISSION_9\t\tMEMO,A_MISSION_LEVEL_9\t\tVARCHAR(255),A_MISSION_IMAGEPATH_9\t\tVARCHAR(255),A_COMPLETE_DATE_9  Integer,A_WRITE_DATE_9 Integer,A_DDAY_COUNT_9 Integer,A_MISSION_DBLIST_INDEX_9   Integer,A_MISSION_TYPE_9   Integer,A_MISSION_10\t\tMEMO,A_MISSION_LEVEL_10\t\tVARCHAR(255),A_MISSION_IMAGEPATH_10\t\tVARCHAR(255),A_COMPLETE_DATE_10  Integer,A_WRITE_DATE_10 Integer,A_DDAY_COUNT_10 Integer,A_MISSION_DBLIST_INDEX_10   Integer,A_MISSION_TYPE_10   Integer";
        string SCHEMA_ANYLOG = "A_TYPE\t\tMEMO,A_TITLE\t\tMEMO,A_MEMO\t\tMEMO,A_PRICE\t\tMEMO,A_DATE\t\tDATETIME,A_SCORE\t\tMEMO,A_IMAGEFILE\tMEMO,A_THUMBFILE\tMEMO,A_LAST_MODIFIED\tDATETIME";
        string SCHEMA_DIARY = "D_DATE\t\tDATETIME,D_LAYOUT\tMEMO,D_CONTENT\tMEMO,D_CONTENT_CB\tMEMO,D_FONTNAME\tMEMO,D_FONTSIZE\tMEMO,D_IMAGEFILE1\tMEMO,D_IMAGEFILE2\tMEMO,D_IMAGEFILE3\tMEMO,D_LAST_MODIFIED\tDATETIME";
        string SCHEMA_DIARYDECO = "DD_DIARY_ID\tInteger,DD_TYPE\t\tMEMO,DD_LEFT\t\tInteger,DD_TOP\t\tInteger,DD_WIDTH\tInteger,DD_HEIGHT\tInteger,DD_ROTATION\tInteger,DD_ZORDER\tInteger,DD_STIKERTYPE\tMEMO,DD_MEMONAME\tMEMO,DD_COLOR\tMEMO,DD_CONTENT\tMEMO,DD_IMAGEFILE\tMEMO,DD_LAST_MODIFIED\tDATETIME,DD_IMAGEWIDTH\tInteger,DD_IMAGEHEIGHT\tInteger,DD_RESOLUTIONWIDTH\tInteger,DD_RESOLUTIONHEIGHT\tInteger,DD_BACKCOLOR\tMEMO";
        string SCHEMA_DDAY = "SYNC_STATUS int, CONTENT VARCHAR(255), BASIC_DATE DATETIME, TARGET_DATE DATETIME, ALARM_TYPE VARCHAR(255), ALARM_VALUE Integer, IS_NOTIFY Integer, BASIC_DATE_TYPE VARCHAR(255), TARGET_DATE_TYPE VARCHAR(255), ALARM_BEFORETARGET_VALUE Integer, ALARM_BEFORETARGET_TIME DATETIME";

        public MyDiaryDBHandler()
        {
            // Makes sure the application-data folder exists; CreateDirectory also creates any
            // missing parent folders.
            String quavilorAppPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\Quavilor\\Kies";
            if (!Directory.Exists(quavilorAppPath))
            {
                Directory.CreateDirectory(quavilorAppPath);
            }

            dbConnection = new OleDbConnection();
        }
        /// <summary>
        /// DB 파일을 오픈한다.
        /// </summary>
        /// <param name="filePath"> DB 파일 경로 </param>
        public void OpenDB(String filePath)
        {
           try
            {
                // ConnectionString can only be set while the connection is closed. Calling OpenDB
                // on an open handler throws here, which lands in the catch, so call CloseDB before
                // switching to another file.
                dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; " +
                "Data Source=" + filePath;
                dbConnection.Open();
            }
            catch (System.Exception e)
            {
                // Failure is only logged and the connection stays closed; callers get no error.
                // Their later statements then fail inside their own catch blocks and return -1 or
                // false.
                Log("Guest DB가 없거나 DB핸들의 오류가 발생하였습니다" + e.StackTrace);
                return;
            }
        }
        /// <summary>
        /// DB 파일을 닫는다.
        /// </summary>
        public void CloseDB()
        {
            // Closing an already closed connection does nothing, so this is harmless after
            // readDataFromTable has closed it.
            dbConnection.Close();
        }

        /// <summary>
        /// Record를 Insert 하는 함수.
        /// </summary>
        /// <param name="item">Insert할 item</param>
        /// <returns>성공하면 Insert된 Record의 ID, 그렇지 않는 경우 -1</returns>
        public int Insert(TodayItem item)
        {
            // Stays -1 unless both the INSERT and the identity lookup succeed, which is the
            // failure value named in the summary.
            int lastId = -1;
            string sqlString = "";
            // The column list and the VALUES list are built side by side. Each optional column
            // must be appended to both in the same branch, or the two lists no longer match up and
            // the statement fails.
            string fields = "";
            string values = "";

            if (item.Type == TodayType.DDay)
            {
                fields += "INSERT INTO DDAY(CONTENT";
                // Content is always written. Every value that comes from a string passes through
                // EscapeSql, which doubles single quotes so the text cannot end the SQL literal
                // early.
                values += string.Format("VALUES('{0}'", EscapeSql(item.DDay.Content));

                // DateTime.MinValue marks "not set", so the column is left out and the table's
                // default applies. Dates that are set are written as quoted "yyyy-MM-dd HH:mm:ss"
                // text.
                if (item.DDay.BasicDate != DateTime.MinValue)
                {
                    fields += ("," + "BASIC_DATE");
                    values += ("," + "'" + item.DDay.BasicDate.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                }
                
                if (item.DDay.BasicDateType != null && item.DDay.BasicDateType.Length != 0)
                {
                    fields += ("," + "BASIC_DATE_TYPE");
                    values += "," + "'" + EscapeSql(item.DDay.BasicDateType) + "'";
                }
                if (item.DDay.TargetDate != DateTime.MinValue)
                {
                    fields += "," + "TARGET_DATE";
                    values += "," + "'" + item.DDay.TargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (item.DDay.TargetDateType != null && item.DDay.TargetDateType.Length != 0)
                {
                    fields += "," + "TARGET_DATE_TYPE";
                    values += ("," + "'" + EscapeSql(item.DDay.TargetDateType) + "'");
                }
                // The alarm type, alert type and lead value are only written when an alarm time is
                // set, so a D-day without an alarm time stores none of the four alarm columns.
                if (item.DDay.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    fields += ","+"ALARM_TYPE,ALARM_ALERTTYPE,ALARM_BEFORETARGET_VALUE";
                    values += "," + "'" + EscapeSql(item.DDay.AlarmType) + "','" + EscapeSql(item.DDay.AlarmAlertType) + "','" + item.DDay.AlarmBeforeTargetValue + "'";

                    fields += "," + "ALARM_BEFORETARGET_TIME";
                    values += "," + "'" + (item.DDay.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss")) + "'";
                }
                if ((item.DDay.IconType != null) && (item.DDay.IconType.Length > 0))
                {
                    fields += "," + "ICON_TYPE";
                    values += ("," + "'" + EscapeSql(item.DDay.IconType) + "'");
                }
            }
            else if (item.Type == TodayType.Schedule || item.Type == TodayType.Anniversary)
            {
                fields += "INSERT INTO CALENDAR_EVENT(TYPE,SUBJECT,START_DATE,END_DATE";
                // Type, subject, start and end are always written. Note that SUBJECT is filled
                // from the item's Detail value.
                values += string.Format("VALUES('{0}','{1}','{2}','{3}'", EscapeSql(item.Calendar.Type), EscapeSql(item.Calendar.Detail), item.Calendar.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), item.Calendar.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));

                if (item.Calendar.RecurrenceType != null && item.Calendar.RecurrenceType.Length != 0)
                {
                    fields += "," + "RECURRENCE_TYPE";
                    values += "," + "'" + EscapeSql(item.Calendar.RecurrenceType) + "'";
                }
                // The numeric recurrence and alarm values are always written, even when zero, and
                // each is wrapped in quotes like the text values.
                fields += ("," + "RECURRENCE_EVERY");
                values += ("," + "'" + item.Calendar.RecurrenceEvery + "'");
                fields += ("," + "RECURRENCE_FLAG");
                values += ("," + "'" + item.Calendar.RecurrenceFlag + "'");

                if (item.Calendar.RecurrenceExpireType != null && item.Calendar.RecurrenceExpireType.Length != 0)
                {
                    fields += ("," + "RECURRENCE_EXPIRE_TYPE");
                    values += "," + "'" + EscapeSql(item.Calendar.RecurrenceExpireType) + "'";
                }
                fields += ("," + "RECURRENCE_EXPIRE_VALUE");
                values += ("," + "'" + item.Calendar.RecurrenceExpireValue + "'");

                if (item.Calendar.RecurrenceExpireDate != DateTime.MinValue)
                {
                    fields += ("," + "RECURRENCE_EXPIRE_DATE");
                    values += "," + "'" + ( item.Calendar.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                }
                if (item.Calendar.AlarmType != null && item.Calendar.AlarmType.Length != 0)
                {
                    fields += ("," + "ALARM_TYPE");
                    values += "," + "'" + EscapeSql(item.Calendar.AlarmType) + "'";
                }
                if (item.Calendar.AlarmTargetDate != DateTime.MinValue)
                {
                    fields += ("," + "ALARM_TARGET_DATE");
                    values += "," + "'" + ( item.Calendar.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                }


                fields += ("," + "ALARM_VALUE");
                values += "," + "'" + item.Calendar.AlarmMinutes + "'";

                fields += ("," + "ALARM_BEFORETARGET_VALUE");
                values += "," + "'" + item.Calendar.AlarmBeforeTargetValue + "'";
                if (item.Calendar.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    fields += ("," + "ALARM_BEFORETARGET_TIME");
                    values += "," + "'" + ( item.Calendar.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                }

                if (item.Calendar.IsHoliday != null && item.Calendar.IsHoliday.Length != 0)
                {
                    fields += "," + "ISHOLIDAY";
                    values += "," + "'" + EscapeSql(item.Calendar.IsHoliday) + "'";
                }

                if ((item.Calendar.IconType != null) && (item.Calendar.IconType.Length > 0))
                {
                    fields += "," + "ICON_TYPE";
                    values += "," + "'" + EscapeSql(item.Calendar.IconType) + "'";
                }

                fields += "," + "PRIORITY";
                // Maps the priority enum onto the stored numbers 0, 1 and 2 for LOW, NORMAL and
                // HIGH.
                switch(item.Calendar.PriorityType)
                {
                    case PriorityEnumType.LOW:
                        values += ",0";
                        break;
                    case PriorityEnumType.NORMAL:
                        values += ",1";
                        break;
                    case PriorityEnumType.HIGH:
                        values += ",2";
                        break;
                }

                if ((item.Calendar.DoneState != null) && (item.Calendar.DoneState.Length > 0))
                {
                    fields += "," + "DONE_STATE";
                    values += "," + "'" + EscapeSql(item.Calendar.DoneState) + "'";
                }
 
            }
            // Closes both lists; the statement is the column list followed directly by the VALUES
            // list, for example "INSERT INTO DDAY(CONTENT,TARGET_DATE)VALUES('x','...')".
            fields += ")";
            values += ")";
            sqlString = fields + values;
            try
            {
                OleDbCommand cmdInsertAccount = new OleDbCommand(sqlString, dbConnection);
                cmdInsertAccount.ExecuteNonQuery();
                // @@IDENTITY gives the last autonumber generated on this connection. It must
                // therefore run on the same connection and straight after the INSERT to return the
                // new record's ID.
                cmdInsertAccount = new OleDbCommand("SELECT @@IDENTITY", dbConnection);
                OleDbDataReader drLastId = cmdInsertAccount.ExecuteReader();
                if (drLastId.Read())
                {
                    lastId = drLastId.GetInt32(0);
                }
                // Closing the reader frees the connection for the next command. The reader was
                // opened without CloseConnection, so the connection itself stays open.
                drLastId.Close();
            }
            catch (System.Exception ex)
            {
                // Errors from either command are logged together with the SQL text, and the method
                // returns -1.
                Log(null, sqlString, ex);
            }

            return lastId;
        }



        /// <summary>
        /// 주어진 item의 레코드를 갱신한다.
        /// </summary>
        /// <param name="item">갱신할 item</param>
        /// <returns>성공하면 true</returns>
        public bool Update(TodayItem item)
        {
            bool bOk = false;

            string sqlString = "";

            if (item.Type == TodayType.DDay)
            {
                // Unlike Insert, a field that is "not set" is left out of the SET list, so its
                // stored value stays as it was rather than being cleared. For example, a D-day
                // with RecordID 7 and only content "it's" gives "Update DDAY set CONTENT ='it''s'
                // where id = 7".
                sqlString = string.Format("Update DDAY set CONTENT ='{0}'", EscapeSql(item.DDay.Content));
                if (item.DDay.BasicDate != DateTime.MinValue)
                {
                    sqlString = sqlString + "," + "BASIC_DATE" + "='" + item.DDay.BasicDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (item.DDay.BasicDateType != null && item.DDay.BasicDateType.Length != 0)
                {
                    sqlString = sqlString + "," + "BASIC_DATE_TYPE" + "='" + EscapeSql(item.DDay.BasicDateType) + "'";
                }
                if (item.DDay.TargetDate != DateTime.MinValue)
                {
                    sqlString = sqlString + "," + "TARGET_DATE" + "='" + item.DDay.TargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (item.DDay.TargetDateType != null && item.DDay.TargetDateType.Length != 0)
                {
                    sqlString = sqlString + "," + "TARGET_DATE_TYPE" + "='" + EscapeSql(item.DDay.TargetDateType) + "'";
                }
                if (item.DDay.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    // The alarm columns are only updated together, and only when an alarm time is
                    // set. This mirrors Insert, so clearing the alarm time does not clear the
                    // stored alarm.
                    sqlString = sqlString + "," + "ALARM_TYPE"+" = '" + EscapeSql(item.DDay.AlarmType) + "' "+",ALARM_ALERTTYPE"+"='" + EscapeSql(item.DDay.AlarmAlertType) + "' "+",ALARM_BEFORETARGET_VALUE"+"='" + item.DDay.AlarmBeforeTargetValue + "'";

                    sqlString = sqlString + "," + "ALARM_BEFORETARGET_TIME" + "='" + item.DDay.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if ((item.DDay.IconType != null) && (item.DDay.IconType.Length > 0))
                {
                    sqlString = sqlString + "," + "ICON_TYPE" + "='" + EscapeSql(item.DDay.IconType) + "'";
                }
                // RecordID is the key that Insert returned. It is appended as a bare number, so no
                // quotes are needed.
                sqlString = sqlString + " where " + "id" + " = " + item.DDay.RecordID;
            }
            else if (item.Type == TodayType.Schedule || item.Type == TodayType.Anniversary)
            {
                // The four core calendar columns are always overwritten. SUBJECT takes the item's
                // Detail value, as in Insert.
                sqlString = string.Format("Update CALENDAR_EVENT set TYPE = '{0}', SUBJECT = '{1}', START_DATE='{2}',END_DATE='{3}'", EscapeSql(item.Calendar.Type), EscapeSql(item.Calendar.Detail), item.Calendar.StartTime.ToString("yyyy-MM-dd HH:mm:ss"), item.Calendar.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                if (item.Calendar.RecurrenceType != null && item.Calendar.RecurrenceType.Length != 0)
                {
                    sqlString = sqlString + "," + "RECURRENCE_TYPE" + " = '" + EscapeSql(item.Calendar.RecurrenceType) + "'";
                }
                sqlString = sqlString + "," + "RECURRENCE_EVERY" +"='"+ item.Calendar.RecurrenceEvery +"'";

                sqlString = sqlString + "," + "RECURRENCE_FLAG" +"='"+ item.Calendar.RecurrenceFlag + "'";
                if (item.Calendar.RecurrenceExpireType != null && item.Calendar.RecurrenceExpireType.Length != 0)
                {
                    sqlString = sqlString + "," + "RECURRENCE_EXPIRE_TYPE"+"='" + EscapeSql(item.Calendar.RecurrenceExpireType) + "'";
                }
                sqlString = sqlString + "," + "RECURRENCE_EXPIRE_VALUE" + "= '" + item.Calendar.RecurrenceExpireValue + "'";

                if (item.Calendar.RecurrenceExpireDate != DateTime.MinValue)
                {
                    sqlString = sqlString + "," + "RECURRENCE_EXPIRE_DATE"+"='" + item.Calendar.RecurrenceExpireDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (item.Calendar.AlarmType != null && item.Calendar.AlarmType.Length != 0)
                {
                    sqlString = sqlString + "," + "ALARM_TYPE" + "='" + EscapeSql(item.Calendar.AlarmType) + "'";
                }

                if (item.Calendar.AlarmTargetDate != DateTime.MinValue)
                {
                    sqlString = sqlString + "," + "ALARM_TARGET_DATE" + "='" + item.Calendar.AlarmTargetDate.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }

                sqlString = sqlString + "," + "ALARM_VALUE" + "='" + item.Calendar.AlarmMinutes + "'";

                sqlString = sqlString + "," + "ALARM_BEFORETARGET_VALUE" + "='" + item.Calendar.AlarmBeforeTargetValue + "'";
                if (item.Calendar.AlarmBeforeTargetTime != DateTime.MinValue)
                {
                    sqlString = sqlString + "," + "ALARM_BEFORETARGET_TIME" + "='" + item.Calendar.AlarmBeforeTargetTime.ToString("yyyy-MM-dd HH:mm:ss") + "'";
                }
                if (item.Calendar.IsHoliday != null && item.Calendar.IsHoliday.Length != 0)
                {
                    sqlString = sqlString + "," + "ISHOLIDAY" +"='"+ EscapeSql(item.Calendar.IsHoliday) + "'";
                }

                if ((item.Calendar.IconType != null) && (item.Calendar.IconType.Length > 0))
                {
                    sqlString = sqlString + "," + "ICON_TYPE" + "='" + EscapeSql(item.Calendar.IconType) + "'";
                }


                // Same 0, 1, 2 mapping as Insert. Any other value leaves PRIORITY unchanged.
                switch(item.Calendar.PriorityType)
                {
                    case PriorityEnumType.LOW:
                        sqlString += ",PRIORITY = 0";
                        break;

                    case PriorityEnumType.NORMAL:
                        sqlString+= ",PRIORITY = 1";
                        break;

                    case PriorityEnumType.HIGH:
                        sqlString+= ",PRIORITY = 2";
                        break;

                    default:
                        break;
                }

                if ((item.Calendar.DoneState != null) && (item.Calendar.DoneState.Length > 0))
                {
                    sqlString = sqlString + "," + "DONE_STATE" + "='" + EscapeSql(item.Calendar.DoneState) + "'";
                }

                // An id that matches no row still runs without error, so true here only means the
                // statement executed, not that a row changed.
                sqlString = sqlString + " where " + "id" + " = " + item.Calendar.RecordID;
            }

            try
            {
                OleDbCommand cmdInsertAccount = new OleDbCommand(sqlString, dbConnection);
                cmdInsertAccount.ExecuteNonQuery();
                // Set only after the statement runs; any error from building or running it is
                // logged and false is returned.
                bOk = true;
            }
            catch(System.Exception e)
            {
                Log(null, sqlString, e);
            }

            return bOk;
        }
        /// <summary>
        /// 레코드를 제거한다.
        /// </summary>
        /// <param name="item">제거할 item</param>
        public bool Delete(TodayItem item)
        {
            // Empty stays empty for a type other than D-day, schedule or anniversary. Running that
            // command fails and is logged, giving false.
            string sqlString = string.Empty;
            bool bOk = false;
            switch(item.Type)
            {
                case TodayType.DDay:
                    sqlString = "Delete From DDAY Where " + "id" + "=" + item.DDay.RecordID;
                    break;
                case TodayType.Schedule:
                case TodayType.Anniversary:
                    sqlString = "Delete From CALENDAR_EVENT Where " + "id" + "=" + item.Calendar.RecordID;
                    break;
            }

            try
            {
                OleDbCommand cmdInsertAccount = new OleDbCommand(sqlString, dbConnection);
                // True only when at least one row was removed, so deleting an id that no longer
                // exists returns false.
                if (cmdInsertAccount.ExecuteNonQuery() > 0)
                {
                    bOk = true;
                }
            }
            catch (System.Exception e)
            {
                Log(null, sqlString, e);
            }
            return bOk;

        }

        /// <summary>
        /// 미션 뷰를 갱신한다.
        /// </summary>
        /// <param name="item">미션 컬렉션; 인덱스 세팅 포함됨</param>
        /// <param name="ID">갱신하고자 하는 Record ID</param>
        public bool UpdateMission(MissionItems item, int ID)
        {
            string sqlString = string.Empty;
            bool bOK = false;
            // Records whether the collection had any mission; an empty collection must not produce
            // "Update ... Set  Where", so the method returns false before running anything.
            bool bQueried = false;
            int i = -1;
            i = ID;

            sqlString = "Update " + "MYDIARY_MISSION" + " Set ";

            int j = 0;
            foreach (Mission m in item)
            {
                bQueried = true;
                // Each mission fragment has no trailing comma, so a comma is placed between
                // fragments. For missions with indexes 2 and 5 the SET list is the eight columns
                // ending in _2, a comma, then the eight ending in _5.
                sqlString += (j > 0) ? "," : "";
                
                sqlString += GetMissionQuery(m);
                j++;
            }
            sqlString = sqlString + " Where id=" + i;

            if (!bQueried)
            {
                return false;
            }

            try
            {
                OleDbCommand cmd = new OleDbCommand(sqlString, dbConnection);
                // False both on error and when no row has the given id.
                if (cmd.ExecuteNonQuery() > 0)
                {
                    bOK = true;
                }
            }
            catch (System.Exception e)
            {
                Log(null, sqlString, e);
            }
            return bOK;
        }

        /// <summary>
        /// Mission 쿼리 문을 얻어낸다.
        /// </summary>
        /// <param name="mis">Mission</param>
        /// <returns>Mission 쿼리 문</returns>
        private string GetMissionQuery(Mission mis)
        {
            string query = string.Empty;
            query = string.Format("A_MISSION_{0:d} = '{1}',", mis.MissionIndex, EscapeSql(mis.Content));
            query += string.Format("A_MISSION_LEVEL_{0:d} = '{1}',", mis.MissionIndex, EscapeSql(mis.Level));
            query += string.Format("A_MISSION_IMAGEPATH_{0:d} = '{1}',", mis.MissionIndex, EscapeSql(mis.ImagePath));
            // The date values are written quoted while the D-day count and list index are written
            // as bare numbers. A change to a column's type must keep the quoting that the column
            // expects.
            query += string.Format("A_COMPLETE_DATE_{0:d} = '{1}',", mis.MissionIndex, mis.CompleteDateSeconds);
            query += string.Format("A_WRITE_DATE_{0:d} = '{1}',", mis.MissionIndex, mis.WriteDateSeconds);
            query += string.Format("A_DDAY_COUNT_{0:d} = {1:d},", mis.MissionIndex, mis.DDayCount);
            query += string.Format("A_MISSION_DBLIST_INDEX_{0:d} = {1:d},", mis.MissionIndex, mis.DBIndex);
            query += string.Format("A_MISSION_TYPE_{0:d} = '{1}'", mis.MissionIndex, EscapeSql(mis.Type));
            return query;
        }

        /// <summary>
        /// SQL 문자열 리터럴에 넣을 값의 작은따옴표를 이스케이프한다.
        /// </summary>
        /// <param name="value">변환할 값</param>
        /// <returns>이스케이프된 문자열</returns>
        private static string EscapeSql(object value)
        {
            // Convert.ToString turns null into an empty string, so a missing value is stored as ''
            // rather than failing. Doubling each quote keeps the text inside its literal, so "a'b"
            // becomes "a''b".
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// 주어진 테이블 이름으로 부터 스키마를 읽어온다.
        /// </summary>
        /// <param name="tableName">읽어올 Table이름</param>
        /// <returns>Table의 스키마를 담은 string배열</returns>
        private string[] GetTableSchema(string appName, string tableName,ref int length)
        {
            // A table name that is not listed keeps the empty schema, and MakeSchemaArray then
            // returns null, which readDataFromTable treats as "nothing to read".
            string schema = "";
            switch (tableName)
            {
                case "CALENDAR_EVENT":
                    schema = SCHEMA_SCHEDULE;
                    break;
                case "DDAY":
                    schema = SCHEMA_DDAY;
                    break;
                case "MYDIARY_MISSION":
                    schema = SCHEMA_MISSION;
                    break;
                case "MYDIARY_ANYLOG":
                    schema = SCHEMA_ANYLOG;
                    break;
                case "MYDIARY_DIARY":
                    schema = SCHEMA_DIARY;
                    break;
                case "MYDIARY_DIARYDECO":
                    schema = SCHEMA_DIARYDECO;
                    break;
            }
            return MakeSchemaArray(schema,ref length);
        }

        private string[] MakeSchemaArray(string schema,ref int length)
        {
            // Returns null for an empty schema, and length is then left unchanged.
            if (schema == null || schema.Length <= 0)
                return null;

            string[] schemaArray = null;
            char[] delimiter = new char[] { ',' };

            // Removes line breaks after commas, with or without a space or tab before them, so
            // that schema text laid out over several lines splits into one clean entry per column.
            schema = schema.Replace(",\r\n", ",");
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");

            // Tabs become spaces and the remaining carriage returns are dropped, so each entry is
            // left as a name and type separated by spaces.
            schema = schema.Replace("\t", " ");
            schema = schema.Replace(", ", ",");
            schema = schema.Replace("\r", "");

            schema = schema.TrimStart(' ');
           
            string spaces = " ";
            // Replaces runs of 2 to 21 spaces with one space. Any spaces still left do not affect
            // the result, because only the first token of each entry is used.
            for(int u = 0 ; u < 20 ; u++)
            {
                schema = schema.Replace(spaces," ");
                spaces += " ";
            }

            string[] tempSchemaArray = schema.Split(delimiter);
            // Two extra slots are reserved: slot 0 holds the "ID" key column, which the schema
            // strings do not list. The last slot is never filled and stays null, and readTable
            // stops at the first null header. For SCHEMA_ANYLOG's 9 entries the array has 11
            // slots: "ID", A_TYPE through A_LAST_MODIFIED, then null.
            schemaArray = new string[tempSchemaArray.Length + 2];

            int index = 0;
            schemaArray.SetValue("ID", index++);
            foreach (string element in tempSchemaArray)
            {
                // Each column entry is "NAME TYPE ...", so the first space-separated token is the
                // column name. The entry is trimmed first, as a space left before the name would give
                // an empty one.
                string[] fieldDataType = element.Trim().Split(' ');
                
                schemaArray.SetValue(fieldDataType[0], index++);    
            }

            // Reports the full array size, including the null end slot, to the caller through the
            // ref parameter.
            length = schemaArray.Length;

            return schemaArray;
        }

        /// <summary>
        /// 주어진 테이블 이름으로 부터 IDataItem 리스트를 읽어온다.
        /// </summary>
        /// <param name="tableName">스키마를 읽어 낼 테이블 이름</param>
        /// <param name="dataItems">데이터 읽혀질 IDataItem 리스트</param>
        public void readDataFromTable(string appName,string tableName, ref List<IDataItem> dataItems)
        {
            try
            {
                int length = 0;
                string[] schemaArray = null;
                string[] schemaArray2 = null;

                // The schema string is turned into header names: "ID" first, then each column in
                // schema order.
                schemaArray = GetTableSchema(appName,tableName,ref length);

                schemaArray2 = new string[length];

                // Unknown table names end here without touching dataItems.
                if (schemaArray == null)
                {
                    return;
                }

                // Copies the headers into a separate array of the same length, which is the array
                // passed on to readTable.
                for (int i = 0; i < schemaArray.Length; i++)
                {
                    schemaArray2[i] = schemaArray[i];
                }

                // readTable's true or false result is not checked here, so a failed query simply
                // adds no items.
                readTable(appName, tableName, schemaArray2,ref dataItems);

            }
            catch (System.Exception e)
            {
                // Errors raised outside readTable are wrapped in a new exception whose message
                // names the table and whose inner exception is the original.
                throw new System.Exception(string.Format("{0}으로 부터 데이타를 읽는 중에 오류가 발생 했습니다.",tableName), e);
            }
        }

        /// <summary>
        /// IDataItem에 해당 테이블로 부터 컬럼의 값을 할당한다.
        /// </summary>
        /// <param name="tableName"> 값을 읽어올 테이블 </param>
        /// <param name="schema"> 읽어용 컬럼의 해더</param>
        /// <param name="dataItems"> 읽어온 데이트가 들어 갈 IDataItem의 리스트 </param>
        private bool readTable(string appName,string tableName, string[] schema, ref List<IDataItem> dataItems)
        {
            try
            {

                string query = "SELECT * FROM " + tableName;
                OleDbCommand cmdInsertAccount = new OleDbCommand(query, dbConnection);
                // CloseConnection makes closing this reader also close the shared connection.
                // After a full read, OpenDB must be called again before any other statement.
                OleDbDataReader drLastId = cmdInsertAccount.ExecuteReader(CommandBehavior.CloseConnection);
               

                while(drLastId.Read())
                {
                    // One item per row; rows are appended to the caller's list, so entries already
                    // in it are kept.
                    DataItem item = new DataItem();
                    IDataItem idataItem = item as IDataItem;

                    foreach (string colHeader in schema)
                    {
                        // A null header is the unfilled end slot from MakeSchemaArray and ends the
                        // row's column loop.
                        if(colHeader == null)
                        {
                            break;
                        }
                        DataProperty propItem = new DataProperty();
                        IProperty iPropertyItem = propItem;
                        iPropertyItem.Name = colHeader;



                        try
                        {
                            // Values are looked up by column name. A name that the table lacks
                            // throws; the catch below drops just that property, so a row is still
                            // added with whatever columns exist.
                            iPropertyItem.Value = drLastId[colHeader];
                            idataItem.Add(propItem);

                        }
                        catch (System.Exception )
                        {
                        }
            
                    }
                    dataItems.Add(idataItem);
                }
                
                drLastId.Close();
               
            }
            catch(System.Exception)
            {
                // Any error opening or reading the result stops reading; rows read before the
                // error stay in the list.
                return false;
            }

            return true;

        }

        private void Log(string msg)
        {
            // Writes the message at WARN level; both overloads log this way.
            OBRARENLogger.Log(msg, Kies.Interface.Util.LOG_LEVEL.WARN);
        }

        private void Log(string msg, string query, System.Exception e)
        {
            // msg may be null; concatenating null with a string gives the string, so the text then
            // starts with the separating space before the query.
            string s = msg;
            if (query != null)
            {
                s += " " + query;
            }
            if (e != null)
            {
                s += " " + e.Message;
            }
            OBRARENLogger.Log(s, Kies.Interface.Util.LOG_LEVEL.WARN);
        }
    }
}
