/*
 * Maps tables of a Jet database file, opened through OleDb, into lists of IDataItem whose
 * DataProperty entries pair a column name with a string value. Column names come from the built-in
 * schema strings when the handler is for a guest database or has no device connection; otherwise
 * they come from the device model property "{app}.schema.{table}.createTable". MakeSchemaArray
 * reduces either source to a list of names that starts with ID and, except for METADATA, SUID. The
 * expected order is: construct, OpenDB, then reads, ID lookups or ExecuteQuery, then CloseDB.
 * Reads go through readTable, whose reader closes the shared connection when it is closed, so any
 * later query needs OpenDB again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Data.OleDb;

using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.Util;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class PIMSDBHandler
    {
        /// <summary>
        /// Column definitions in CREATE TABLE style. Only the text before the first blank in each
        /// comma-separated entry becomes a column name, so types and defaults never reach the
        /// readers. Phone numbers, emails, URLs, messenger IDs and addresses each get slots 0 to 9
        /// behind a matching *_COUNT column; anniversaries get slots 0 to 2.
        /// </summary>
        private string SCHEMA_PHONEBOOK = "SYNC_STATUS int, ATTRIBUTE VARCHAR(255), LAST_NAME MEMO, FIRST_NAME MEMO, "
                + "DISPLAY_NAME MEMO, NICK_NAME MEMO, READING_LAST_NAME MEMO, READING_FIRST_NAME MEMO, "
                + "JOBTITLE MEMO, COMPANY MEMO, TEL_COUNT INTEGER, "
                + "TEL_TYPE_0 MEMO, TEL_NUM_0 MEMO,TEL_DIAL_0 INTEGER, "
                + "TEL_TYPE_1 MEMO, TEL_NUM_1 MEMO,TEL_DIAL_1 INTEGER, "
                + "TEL_TYPE_2 MEMO, TEL_NUM_2 MEMO,TEL_DIAL_2 INTEGER, "
                + "TEL_TYPE_3 MEMO, TEL_NUM_3 MEMO,TEL_DIAL_3 INTEGER, "
                + "TEL_TYPE_4 MEMO, TEL_NUM_4 MEMO,TEL_DIAL_4 INTEGER, "
                + "TEL_TYPE_5 MEMO, TEL_NUM_5 MEMO,TEL_DIAL_5 INTEGER, "
                + "TEL_TYPE_6 MEMO, TEL_NUM_6 MEMO,TEL_DIAL_6 INTEGER, "
                + "TEL_TYPE_7 MEMO, TEL_NUM_7 MEMO,TEL_DIAL_7 INTEGER, "
                + "TEL_TYPE_8 MEMO, TEL_NUM_8 MEMO,TEL_DIAL_8 INTEGER, "
                + "TEL_TYPE_9 MEMO, TEL_NUM_9 MEMO,TEL_DIAL_9 INTEGER, "
                + "EMAIL_COUNT INTEGER, "
                + "EMAIL_TYPE_0 MEMO, EMAIL_ADDR_0 MEMO, "
                + "EMAIL_TYPE_1 MEMO, EMAIL_ADDR_1 MEMO, "
                + "EMAIL_TYPE_2 MEMO, EMAIL_ADDR_2 MEMO, "
                + "EMAIL_TYPE_3 MEMO, EMAIL_ADDR_3 MEMO, "
                + "EMAIL_TYPE_4 MEMO, EMAIL_ADDR_4 MEMO, "
                + "EMAIL_TYPE_5 MEMO, EMAIL_ADDR_5 MEMO, "
                + "EMAIL_TYPE_6 MEMO, EMAIL_ADDR_6 MEMO, "
                + "EMAIL_TYPE_7 MEMO, EMAIL_ADDR_7 MEMO, "
                + "EMAIL_TYPE_8 MEMO, EMAIL_ADDR_8 MEMO, "
                + "EMAIL_TYPE_9 MEMO, EMAIL_ADDR_9 MEMO, "
                + "URL_COUNT INTEGER, "
                + "URL_TYPE_0 MEMO, URL_ADDR_0 MEMO, "
                + "URL_TYPE_1 MEMO, URL_ADDR_1 MEMO, "
                + "URL_TYPE_2 MEMO, URL_ADDR_2 MEMO, "
                + "URL_TYPE_3 MEMO, URL_ADDR_3 MEMO, "
                + "URL_TYPE_4 MEMO, URL_ADDR_4 MEMO, "
                + "URL_TYPE_5 MEMO, URL_ADDR_5 MEMO, "
                + "URL_TYPE_6 MEMO, URL_ADDR_6 MEMO, "
                + "URL_TYPE_7 MEMO, URL_ADDR_7 MEMO, "
                + "URL_TYPE_8 MEMO, URL_ADDR_8 MEMO, "
                + "URL_TYPE_9 MEMO, URL_ADDR_9 MEMO, "
                + "MESSENGER_COUNT INTEGER, "
                + "MESSENGER_TYPE_0 MEMO, MESSENGER_ID_0 MEMO, "
                + "MESSENGER_TYPE_1 MEMO, MESSENGER_ID_1 MEMO, "
                + "MESSENGER_TYPE_2 MEMO, MESSENGER_ID_2 MEMO, "
                + "MESSENGER_TYPE_3 MEMO, MESSENGER_ID_3 MEMO, "
                + "MESSENGER_TYPE_4 MEMO, MESSENGER_ID_4 MEMO, "
                + "MESSENGER_TYPE_5 MEMO, MESSENGER_ID_5 MEMO, "
                + "MESSENGER_TYPE_6 MEMO, MESSENGER_ID_6 MEMO, "
                + "MESSENGER_TYPE_7 MEMO, MESSENGER_ID_7 MEMO, "
                + "MESSENGER_TYPE_8 MEMO, MESSENGER_ID_8 MEMO, "
                + "MESSENGER_TYPE_9 MEMO, MESSENGER_ID_9 MEMO, "
                + "ADDR_COUNT INTEGER, "
                + "ADDR_TYPE_0 MEMO, ADDR_DOMESTIC_0 MEMO, ADDR_POBOX_0 MEMO, ADDR_EXTADDR_0 MEMO, ADDR_STREET_0 MEMO, ADDR_LOCALITY_0 MEMO, ADDR_REGION_0 MEMO, ADDR_COUNTRY_0 MEMO, ADDR_POSTALCODE_0 MEMO, "
                + "ADDR_TYPE_1 MEMO, ADDR_DOMESTIC_1 MEMO, ADDR_POBOX_1 MEMO, ADDR_EXTADDR_1 MEMO, ADDR_STREET_1 MEMO, ADDR_LOCALITY_1 MEMO, ADDR_REGION_1 MEMO, ADDR_COUNTRY_1 MEMO, ADDR_POSTALCODE_1 MEMO, "
                + "ADDR_TYPE_2 MEMO, ADDR_DOMESTIC_2 MEMO, ADDR_POBOX_2 MEMO, ADDR_EXTADDR_2 MEMO, ADDR_STREET_2 MEMO, ADDR_LOCALITY_2 MEMO, ADDR_REGION_2 MEMO, ADDR_COUNTRY_2 MEMO, ADDR_POSTALCODE_2 MEMO, "
                + "ADDR_TYPE_3 MEMO, ADDR_DOMESTIC_3 MEMO, ADDR_POBOX_3 MEMO, ADDR_EXTADDR_3 MEMO, ADDR_STREET_3 MEMO, ADDR_LOCALITY_3 MEMO, ADDR_REGION_3 MEMO, ADDR_COUNTRY_3 MEMO, ADDR_POSTALCODE_3 MEMO, "
                + "ADDR_TYPE_4 MEMO, ADDR_DOMESTIC_4 MEMO, ADDR_POBOX_4 MEMO, ADDR_EXTADDR_4 MEMO, ADDR_STREET_4 MEMO, ADDR_LOCALITY_4 MEMO, ADDR_REGION_4 MEMO, ADDR_COUNTRY_4 MEMO, ADDR_POSTALCODE_4 MEMO, "
                + "ADDR_TYPE_5 MEMO, ADDR_DOMESTIC_5 MEMO, ADDR_POBOX_5 MEMO, ADDR_EXTADDR_5 MEMO, ADDR_STREET_5 MEMO, ADDR_LOCALITY_5 MEMO, ADDR_REGION_5 MEMO, ADDR_COUNTRY_5 MEMO, ADDR_POSTALCODE_5 MEMO, "
                + "ADDR_TYPE_6 MEMO, ADDR_DOMESTIC_6 MEMO, ADDR_POBOX_6 MEMO, ADDR_EXTADDR_6 MEMO, ADDR_STREET_6 MEMO, ADDR_LOCALITY_6 MEMO, ADDR_REGION_6 MEMO, ADDR_COUNTRY_6 MEMO, ADDR_POSTALCODE_6 MEMO, "
                + "ADDR_TYPE_7 MEMO, ADDR_DOMESTIC_7 MEMO, ADDR_POBOX_7 MEMO, ADDR_EXTADDR_7 MEMO, ADDR_STREET_7 MEMO, ADDR_LOCALITY_7 MEMO, ADDR_REGION_7 MEMO, ADDR_COUNTRY_7 MEMO, ADDR_POSTALCODE_7 MEMO, "
                + "ADDR_TYPE_8 MEMO, ADDR_DOMESTIC_8 MEMO, ADDR_POBOX_8 MEMO, ADDR_EXTADDR_8 MEMO, ADDR_STREET_8 MEMO, ADDR_LOCALITY_8 MEMO, ADDR_REGION_8 MEMO, ADDR_COUNTRY_8 MEMO, ADDR_POSTALCODE_8 MEMO, "
                + "ADDR_TYPE_9 MEMO, ADDR_DOMESTIC_9 MEMO, ADDR_POBOX_9 MEMO, ADDR_EXTADDR_9 MEMO, ADDR_STREET_9 MEMO, ADDR_LOCALITY_9 MEMO, ADDR_REGION_9 MEMO, ADDR_COUNTRY_9 MEMO, ADDR_POSTALCODE_9 MEMO, "
                + "BIRTHDAY DATETIME,BIRTHDAY_LUNAR Integer, ANNIVERSARY_COUNT INTEGER, "
                + "ANNIVERSARY_TYPE_0 MEMO, ANNIVERSARY_DATE_0 DATETIME,ANNIVERSARY_LUNAR_0 Integer, "
                + "ANNIVERSARY_TYPE_1 MEMO, ANNIVERSARY_DATE_1 DATETIME,ANNIVERSARY_LUNAR_1 Integer, "
                + "ANNIVERSARY_TYPE_2 MEMO, ANNIVERSARY_DATE_2 DATETIME,ANNIVERSARY_LUNAR_2 Integer, "
                + "BLOOD_TYPE VARCHAR(10), HOBBY MEMO, "
                + "RINGTON_TYPE MEMO, RINGTON MEMO, "
                + "MESSAGETON_TYPE MEMO, MESSAGETON MEMO, "
                + "PHOTO_TYPE MEMO, PHOTO MEMO, PHOTO_LOCAL_PATH MEMO, "
                + "NOTES MEMO, SPEECH_RECOGNITION Integer, "
                + "TWOPHONE_MODE MEMO";
        private string SCHEMA_GROUP = "SYNC_STATUS int, ATTRIBUTE VARCHAR(255), NAME VARCHAR(255), "
                + "RINGTON_TYPE VARCHAR(255), RINGTON VARCHAR(255), "
                + "MESSAGETON_TYPE VARCHAR(255), MESSAGETON VARCHAR(255), "
                + "PHOTO_TYPE VARCHAR(255), PHOTO VARCHAR(255), "
                + "PHOTO_LOCAL_PATH MEMO, GROUP_PROPERTY VARCHAR(255)";
        /// <summary>
        /// Reached through GetTableSchema, this yields ID, SUID, PB_ID, GROUP_ID, SYNC_STATUS and
        /// CONSTRAINT, since MakeSchemaArray puts ID and SUID in front.
        /// </summary>
        private string SCHEMA_GROUP_MEMBERS = "PB_ID int, GROUP_ID int, SYNC_STATUS int, CONSTRAINT int";
        /// <summary>
        /// Gives ID, SUID, SYNC_STATUS, CREATE_DATE, DETAIL and ATTRIBUTE; the "default Now()"
        /// clause is dropped because only the first word of each entry is kept.
        /// </summary>
        private string SCHEMA_MEMO = "SYNC_STATUS int, CREATE_DATE DATETIME default Now(), DETAIL MEMO, ATTRIBUTE VARCHAR(255)";
        private string SCHEMA_TASK = "SUBJECT VARCHAR(255), DETAIL VARCHAR(255), "
                + "START_DATE DATETIME, END_DATE DATETIME, "
                + "ALARM_TYPE VARCHAR(255), ALARM_VALUE Int, "
                + "ALARAM_MELODY VARCHAR(255), PRIORITY VARCHAR(255), "
                + "DONE_STATE VARCHAR(255),IS_NOTIFY Integer, ALARM_TIME DATETIME";
        private string SCHEMA_SCHEDULE = "TYPE Integer, SUBJECT VARCHAR(255), DETAIL MEMO, LOCATION VARCHAR(255), "
                + "START_DATE DATETIME, END_DATE DATETIME, "
                + "ALARM_TYPE VARCHAR(255), ALARM_VALUE Integer, "
                + "ALARM_MELODY VARCHAR(255), ALARM_MELODY_TYPE Integer, "
                + "RECURRENCE_TYPE Integer, RECURRENCE_EVERY Integer, RECURRENCE_FLAG Integer, "
                + "RECURRENCE_EXPIRE_TYPE Integer, RECURRENCE_EXPIRE_VALUE Integer, RECURRENCE_EXPIRE_DATE DATETIME, "
                + "PRIORITY Integer, DONE_STATE Integer, "
                + "ISALLDAY VARCHAR(255), ICON_TYPE VARCHAR(255), START_DATE_TYPE VARCHAR(255), END_DATE_TYPE VARCHAR(255), ISHOLIDAY VARCHAR(255), LAST_MODIFIED DATETIME default Now(), "
                + "ALARM_TARGET_DATE DATETIME, ALARM_BEFORETARGET_VALUE Integer, ALARM_BEFORETARGET_TIME DATETIME, RECURRENCE_EVERY_DATE DATETIME";
        private string SCHEMA_DDAY = "CONTENT VARCHAR(255), BASIC_DATE DATETIME, TARGET_DATE DATETIME, "
                + "ALARM_TYPE VARCHAR(255), ALARM_VALUE Integer, "
                + "BASIC_DATE_TYPE VARCHAR(255), TARGET_DATE_TYPE VARCHAR(255), "
                + "ALARM_BEFORETARGET_VALUE Integer, ALARM_BEFORETARGET_TIME DATETIME";
        private string SCHEMA_MESSAGE = "DEVICE_ID INTEGER, DEVICE_NAME VARCHAR(255), SUID INTEGER, "
                + "TYPE VARCHAR(255), MODE VARCHAR(255),FOLDER VARCHAR(255), MY_FOLDER INTEGER, ATTRIBUTE VARCHAR(255),"
                + "CONTENT MEMO, CREATE_DATE DATETIME, SENDER MEMO, RECEIVER MEMO, SEND_STATE VARCHAR(255)";

        private string SCHEMA_MESSAGE_MYFOLDER = "DEVICE_ID INTEGER, DEVICE_NAME VARCHAR(255), SUID INTEGER, MODE VARCHAR(255),NAME VARCHAR(255), PARENT_ID INTEGER, ATTRIBUTE VARCHAR(255)";
        private string SCHEMA_MMS_MESSAGE = "DEVICE_ID INTEGER, DEVICE_NAME VARCHAR(255), SUID INTEGER, MODE VARCHAR(255),MY_FOLDER INTEGER, ATTRIBUTE VARCHAR(255),CREATE_DATE DATETIME,SEND_STATE VARCHAR(255),MESSAGE_ID VARCHAR(255),FOLDER VARCHAR(255),TRANSACTION_ID VARCHAR(255),SUBJECT VARCHAR(255),SENDER MEMO,RECEIVER MEMO,CC MEMO,BCC MEMO,TIME_STAMP DOUBLE,TOTAL_SIZE INTEGER,BODY_SIZE INTEGER,READ_STATUS INTEGER,READ_REPORT INTEGER,DELIVERY_REPORT INTEGER,MESSAGE_CLASS VARCHAR(255),COMPLETED INTEGER,PRIORITY VARCHAR(255),VISIBILITY INTEGER,MM_STATUS INTEGER,DRM INTEGER,MSG_FLAG_ATTACHMENT INTEGER,MSG_FLAG_NOTI INTEGER,MSG_FLAG_LOCK INTEGER,MSG_FLAG_TEMPLATE_MSG_LOCK INTEGER,ATTACHMENT_FILE OLEOBJECT,ATTACHMENT_FILE_PATH MEMO";
        private string SCHEMA_VOICEMEMO = "DEVICE_ID INTEGER, DEVICE_NAME VARCHAR(255), SUID INTEGER, MODE VARCHAR(255), "
                + "ATTRIBUTE VARCHAR(255),CREATE_DATE DATETIME, FILE_PATH MEMO, FILE_SIZE INTEGER, FILE_PLAYTIME INTEGER, NAME VARCHAR(255)";
        private string SCHEMA_TIMETABLE = "CLASS Integer, DAYOFWEEK VARCHAR(255), "
                + "SUBJECT VARCHAR(255), CONTENT VARCHAR(255), TEACHER VARCHAR(255), CLASSROOM VARCHAR(255), COLOR VARCHAR(255), "
                + "STARTTIME DATETIME, ENDTIME DATETIME, TYPE VARCHAR(255), SUBJECT_ID Integer";
        /// <summary>
        /// The trailing ") " sits after SECONDARY_COUNT's type, and because only the first word of
        /// each entry is kept, the name list still ends with SECONDARY_COUNT.
        /// </summary>
        private string SCHEMA_TIMETABLE_INFO = "SYNC_STATUS Integer,START_CLASS Integer, END_CLASS Integer, START_TIME DATETIME, "
                + "CLASS_TIME Integer, REST_TIME Integer, LUNCH_CLASS Integer, LUNCH_TIME Integer, AUTOMANNER VARCHAR(255), "
                + "PRIMARY_COUNT Integer, SECONDARY_COUNT Integer ) ";
        /// <summary>
        /// Used for METADATA, the one table MakeSchemaArray leaves without SUID, giving ID,
        /// PROPNAME and PROPVALUE.
        /// </summary>
        private string SCHEMA_DEVICE_MEDATA_INFO = "PROPNAME string, PROPVALUE Memo";
        private string SCHEMA_SMEMO = "CREATE_DATE VARCHAR(255), MODIFY_DATE  VARCHAR(255), LOCATION MEMO";
        private string SCHEMA_CALENDAR_GROUP = "ACCOUNT_NAME MEMO, ACCOUNT_TYPE MEMO, NAME MEMO, CALENDAR_GROUP MEMO";
        private string SCHEMA_TASK_GROUP = "NAME MEMO, SELECTED INTEGER, ORDERED INTEGER";

        /// <summary>
        /// readDataFromTable indexes this array with TableName values cast to int, so its order has
        /// to line up with that enumeration.
        /// </summary>
        private string[] tableNames = new string[] { "CALENDAR_EVENT", "DDAY", "FILE", "FOLDER", "GROUP_MEMBERS", "PHONEBOOK", "MEMOS", "MESSAGE", "MESSAGE_MYFOLDER", "SIM_PHONEBOOK", "TASK", "TIMETABLE", "TIMETABLE_INFO", "PB_GROUP", "VOICEMEMO" };
        /// <summary>
        /// Used as the column list for the table named by tableNames[(int)TableName.pbGroup],
        /// bypassing schema lookup; no SUID is added and ID comes from the list itself.
        /// </summary>
        private string[] pbGroupClumnHeaders = new string[] { "ID", "ATTRIBUTE", "NAME", "RINGTON_TYPE", "RINGTON", "MESSAGETON_TYPE", "MESSAGETON", "PHOTO_TYPE", "PHOTO", "PHOTO_LOCAL_PATH", "GROUP_PROPERTY", "DB_LEDTYPE", "ICON_GROUP_INDEX", "ICON_INDEX", "VCARD_IMAGE_TYPE", "PTIMESTAMP", "SAVE_TIME", "PGUID", "ITEM_STATE", "PCFLAG", "WEBFLAG", "REJECT", "TWOPHONE_MODE", "DISPLAY_NAME" };
        private string[] groupMembersClumnHeaders = new string[] { "ID", "PB_ID", "GROUP_ID" };

        /// <summary>
        /// One connection per handler. The constructor creates it unopened, OpenDB gives it its
        /// data source, and every query method runs on it.
        /// </summary>
        protected OleDbConnection _dbConnection;
        /// <summary>
        /// Null here, like _isGuestDB being true, makes GetTableSchema fall back to the built-in
        /// schema strings instead of asking the device model.
        /// </summary>
        protected IDeviceConnection _deviceConnection;
        private bool _isGuestDB;
        private void Log(string strMsg)
        {
            OBRARENLogger.Log("[PIMSDBHandler] " + strMsg, 3);
        }

        /// <summary>
        /// Returns the column-name array for a table and writes its size to length. The built-in
        /// lookup needs the exact upper-case name; a name missing from the switch leaves schema
        /// empty, so the result is null and length is untouched.
        /// </summary>
        protected string[] GetTableSchema(string appName , string tableName, ref int length)
        {
            string schema = "";
            if (_isGuestDB || _deviceConnection == null)
            {
                switch (tableName)
                {
                    case "PHONEBOOK":
                        schema = SCHEMA_PHONEBOOK;
                        break;
                    case "CALENDAR_EVENT":
                        schema = SCHEMA_SCHEDULE;
                        break;
                    case "FILE":
                        schema = SCHEMA_PHONEBOOK;
                        break;
                    case "MESSAGE":
                        schema = SCHEMA_MESSAGE;
                        break;
                    case "MESSAGE_MYFOLDER":
                        schema = SCHEMA_MESSAGE_MYFOLDER;
                        break;
                    case "SIM_PHONEBOOK":
                        schema = SCHEMA_PHONEBOOK;
                        break;
                    case "MEMOS":
                        schema = SCHEMA_MEMO;
                        break;
                    case "TASK":
                        schema = SCHEMA_TASK;
                        break;
                    case "FOLDER":
                        schema = SCHEMA_PHONEBOOK;
                        break;
                    case "PB_GROUP":
                        schema = SCHEMA_GROUP;
                        break;
                    case "GROUP_MEMBERS":
                        schema = SCHEMA_GROUP_MEMBERS;
                        break;
                    case "DDAY":
                        schema = SCHEMA_DDAY;
                        break;
                    case "VOICEMEMO":
                        schema = SCHEMA_VOICEMEMO;
                        break;
                    case "MMS":
                        schema = SCHEMA_MMS_MESSAGE;
                        break;
                    case "TIMETABLE":
                        schema = SCHEMA_TIMETABLE;
                        break;
                    case "TIMETABLE_INFO":
                        schema = SCHEMA_TIMETABLE_INFO;
                        break;
                    case "METADATA":
                        schema = SCHEMA_DEVICE_MEDATA_INFO;
                        break;
                    case "SMEMOS":
                        schema = SCHEMA_SMEMO;
                        break;
                    case "CALENDAR_GROUP":
                        schema = SCHEMA_CALENDAR_GROUP;
                        break;
                    case "TASK_GROUP":
                        schema = SCHEMA_TASK_GROUP;
                        break;
                };
            }
            else
            {
                // The device schema is a model property keyed by app and table; for app X and
                // table MEMOS the key is X.schema.MEMOS.createTable.
                schema = _deviceConnection.Parent.GetModelDBProperty(String.Format("{0}.schema.{1}.createTable", appName, tableName));                
            }
            return MakeSchemaArray(schema, ref length, tableName);
        }

        /// <summary>
        /// Overload for callers without a table name; passing "" means SUID is always included.
        /// </summary>
        private static string[] MakeSchemaArray(string schema, ref int length)
        {
            return MakeSchemaArray(schema, ref length, "");
        }

        /// <summary>
        /// Turns a CREATE TABLE style column list into column names: ID first, then SUID unless
        /// tableName is METADATA, then the first word of each comma-separated entry. Null or empty
        /// input returns null and leaves length unchanged. For example, "A int, B MEMO" gives ID,
        /// SUID, A, B with length 4.
        /// </summary>
        private static string[] MakeSchemaArray(string schema, ref int length, String tableName)
        {
            if (schema == null || schema.Length <= 0)
                return null;

            string[] schemaArray = null;

            char[] seperator = { ',' };

            // schema에 "\r\n"이 들어 있으면 분리되는 문제가 있어 CRLF를 replace함
            schema = schema.Replace(",\r\n", ",");
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");
            // Tabs become blanks and blanks after commas are dropped before the split, so each
            // entry starts at its column name. Stray line breaks lose their \r here, and any \n
            // left at an entry's edge is removed by the Trim below.
            schema = schema.Replace("\t"," ");
            schema = schema.Replace(", ", ",");
            schema = schema.Replace("\r", "");
            schema = schema.TrimStart(' ');

            string whiteSpaceStr = " ";


            // Each pass replaces a run one blank longer than the last with a single blank,
            // shrinking long gaps. Any gap left over does not matter, because each entry is
            // trimmed and only its first word is kept.
            for (int tmp = 0; tmp < 20; tmp++)
            {
                schema = schema.Replace(whiteSpaceStr, " ");
                whiteSpaceStr += " ";
            }

            string[] schemaTmpArray = schema.Split(seperator);

            // Two extra slots hold the ID and SUID names; METADATA gets only the ID slot.
            if(tableName != "METADATA")
                schemaArray = new String[schemaTmpArray.Length + 2];
            else
                schemaArray = new String[schemaTmpArray.Length + 1];

            int offset = 0;

            schemaArray.SetValue("ID", offset++);
            
            if(tableName != "METADATA")
                schemaArray.SetValue("SUID", offset++);

            foreach (string schemaTemp in schemaTmpArray)
            {
                // Splitting the trimmed entry on blanks and keeping element 0 drops type, size and
                // default clauses; "CREATE_DATE DATETIME default Now()" yields CREATE_DATE.
                string[] tmp = schemaTemp.Trim().Split(' ');
                schemaArray.SetValue(tmp[0], offset++);
            }

            length = schemaArray.Length;

            return schemaArray;
        }

        /// <summary>
        /// Without a device connection, reads use the built-in schema strings.
        /// </summary>
        public PIMSDBHandler()
            : this(null)
        {
        }

        public PIMSDBHandler(IDeviceConnection connection)
            : this(connection,false)
        {
        }

        /// <summary>
        /// The OleDb connection is created without a connection string, and nothing is opened until
        /// OpenDB.
        /// </summary>
        public PIMSDBHandler(IDeviceConnection connection, bool isGuestDB)
        {
            _deviceConnection = connection;
            _isGuestDB = isGuestDB;
            _dbConnection = new OleDbConnection();
        }

        /// <summary>
        /// Fills schemaList with the column names for appName and tableName, each mapped to true,
        /// and reports success. The database file is opened and closed around the work, but the
        /// names come from the device model property, not from the file. Any exception makes it
        /// return false, possibly with schemaList partly filled; this includes a failed open and a
        /// duplicate name rejected by Dictionary.Add.
        /// </summary>
        public static bool GetSchemaDictionary(IDeviceConnection connection, String appName ,String tableName ,System.Collections.Generic.Dictionary<String, Boolean> schemaList)
        {
            try
            {
                // The database path is "<AppData>\Quavilor\Kies\" plus the connection ID padded to
                // eight digits, for example ID 42 gives "00000042.dat".
                String strDBFilePath = string.Format("\\Quavilor\\Kies\\{0:D8}.dat", connection.DeviceConnectionID);
                strDBFilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + strDBFilePath;

                OleDbConnection dbConnection = new OleDbConnection();
                dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + strDBFilePath;
                dbConnection.Open();
                InitSchemaDictionary(connection,appName,tableName,schemaList);
                dbConnection.Close();
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the overload without a table name, so ID and SUID are always among the keys, ahead
        /// of the model's columns. A missing or empty property adds nothing.
        /// </summary>
        private static void InitSchemaDictionary(IDeviceConnection connection, String appName, String tableName, System.Collections.Generic.Dictionary<String, Boolean> schemaDictionary)
        {
            int length =0;
            
            string schema = connection.Parent.GetModelDBProperty(String.Format("{0}.schema.{1}.createTable",appName,tableName));

            string[] tmp = MakeSchemaArray(schema, ref length);

            if (tmp != null)
            {
                foreach (string schemaTemp in tmp)
                {
                    schemaDictionary.Add(schemaTemp, true);
                }
            }
        }

        /// <summary>
        /// Points the shared connection at the given file through the Jet 4.0 OLE DB provider and
        /// opens it. A failure is written to the trace with its stack and reported as false rather
        /// than thrown.
        /// </summary>
        public bool OpenDB(string filePath)
        {
            try
            {
                _dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filePath;
                _dbConnection.Open();
            }
            catch (Exception exception)
            {
                Trace.WriteLine(exception.StackTrace + "\r\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads every row of tableName and appends the results to dataItems. Two tables use the
        /// fixed header arrays; the rest take their columns from GetTableSchema, and an unknown
        /// table returns with dataItems unchanged. OleDb errors propagate as they are; any other
        /// failure, including readTable returning false, is rethrown wrapped in an Exception whose
        /// message names the table.
        /// </summary>
        public void readDataFromTable(string appName , string tableName , ref List<IDataItem> dataItems)
        {
            try
            {

                int length = 0;
                String[] schemaTmp = null;

                String[] schema = null;

                // Plain string comparison, so the fixed header lists apply only when tableName
                // matches the tableNames entry exactly.
                if (tableName == tableNames[(int)TableName.pbGroup])
                {
                    if (pbGroupClumnHeaders == null)
                    {
                        throw new Exception(string.Format("{0} table의 schema를 정상적으로 읽어올 수 없습니다", tableName));
                    }

                    schema = new String[pbGroupClumnHeaders.Length];
                    for (int index = 0; index < pbGroupClumnHeaders.Length; index++)
                    {
                        schema[index] = pbGroupClumnHeaders[index];
                    }
                }
                else if (tableName == tableNames[(int)TableName.GroupMembers])
                {
                    if (groupMembersClumnHeaders == null)
                    {
                        throw new Exception(string.Format("{0} table의 schema를 정상적으로 읽어올 수 없습니다", tableName));
                    }

                    schema = new String[groupMembersClumnHeaders.Length];
                    for (int index = 0; index < groupMembersClumnHeaders.Length; index++)
                    {
                        schema[index] = groupMembersClumnHeaders[index];
                    }
                }
                else
                {

                    schemaTmp = GetTableSchema(appName, tableName, ref length);

                    if (schemaTmp == null)
                    {
                        return;
                    }

                    // length equals schemaTmp.Length here, so the copy fills every slot.
                    schema = new String[length];
                    for (int index = 0; index < schemaTmp.Length; index++)
                    {
                        schema[index] = schemaTmp[index];
                    }

                }

                // The exception thrown here is caught by the general handler below and wrapped
                // again, so callers see the wrapper with this one as its InnerException.
                if (!readTable(appName, tableName, schema, ref dataItems))
                    throw new Exception(string.Format("{0} table could not be read", tableName));
            }
            catch (OleDbException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}으로 부터 데이타를 읽는 중에 오류가 발생 했습니다.", tableName), ex);
            }
        }
        
        /// <summary>
        /// Same column lookup as the last branch of readDataFromTable but without the fixed header
        /// tables. An unknown table gives false, other non-OleDb failures inside readTable also
        /// come back as false, and OleDb errors still propagate.
        /// </summary>
        public bool readDataFromGuest(string appName , string tableName , ref List<IDataItem> dataItems)
        {
            int length = 0;
            String[] schemaTmp = GetTableSchema(appName, tableName, ref length);

            if (schemaTmp == null)
            {
                return false;
            }

            String[] schema = new String[schemaTmp.Length];
            for (int index = 0; index < schemaTmp.Length; index++)
            {
                schema[index] = schemaTmp[index];
            }
            return readTable(appName , tableName, schema, ref dataItems);
        }

        /// <summary>
        /// Wraps the name in brackets and doubles any ']' so it cannot end the bracket early; A]B
        /// becomes [A]]B] and null becomes [].
        /// </summary>
        private static string QuoteTableName(string tableName)
        {
            return "[" + (tableName ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Selects every row and builds one DataItem per row, with one property per schema name in
        /// schema order. Values are looked up by name, so a name the table lacks throws inside the
        /// inner try and that property is skipped silently. OleDb errors are rethrown; any other
        /// error is shown in a message box and reported as false.
        /// </summary>
        private bool readTable(string appName , string tableName, String[] schema, ref List<IDataItem> dataItems)
        {
            try
            {
                string strQuery = "SELECT * FROM " + QuoteTableName(tableName);
                OleDbCommand command = new OleDbCommand(strQuery, _dbConnection);
                // CloseConnection ties the connection to this reader: closing the reader below
                // also closes _dbConnection, so the next query needs OpenDB first.
                OleDbDataReader dataReader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                while (dataReader.Read())
                {
                    DataItem itemInfo = new DataItem();
                    IDataItem item = itemInfo;

                    foreach (string field in schema)
                    {
                        // A null entry ends the column loop, so names after it are never read.
                        if (field == null)
                            break;

                        DataProperty dataPro = new DataProperty();
                        IProperty dataProperty = dataPro;

                        dataProperty.Name = field;
                        try
                        {
                            if(dataReader[field] != null)
                            {
                                // Dates become text in year-month-day, 24-hour form. Every other
                                // value, including a database NULL, which arrives as DBNull and
                                // prints as an empty string, goes through ToString.
                                if(dataReader[field]is DateTime)
                                    dataProperty.Value = ((DateTime)dataReader[field]).ToString("yyyy-MM-dd HH:mm:ss");
                                else
                                    dataProperty.Value = dataReader[field].ToString();
                            }
                            else
                            {
                                dataProperty.Value = "";
                            }
                            item.Add(dataPro);
                        }
                        catch{};
                    }
                    // The row is added even when every property was skipped, so row counts match
                    // the table.
                    dataItems.Add(item);
                }

                dataReader.Close();
            }
            catch (OleDbException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                string s = e.ToString();
                MessageBox.Show(s);
                return false;
            }
            return true;

        }

        /// <summary>
        /// Returns the largest ID in the table, or 0 when there are no rows or the value is not a
        /// non-negative whole number. For an empty table, MAX(ID) is NULL; its empty text fails
        /// TryParse, so the result is 0. It needs an open connection and, unlike readTable, leaves
        /// that connection open; OleDb errors propagate.
        /// </summary>
        public uint GetLastIDFromTable(string tableName)
        {
            string strQuery = string.Format("SELECT MAX(ID) AS ID FROM {0}", QuoteTableName(tableName));
            OleDbCommand command = new OleDbCommand(strQuery, _dbConnection);
            OleDbDataReader dataReader = command.ExecuteReader();

            uint uiLastID = 0;

            if (dataReader.Read())
            {
                uint tmpLastID = 0;

                if (!uint.TryParse(dataReader["ID"].ToString(), out tmpLastID))
                {
                    dataReader.Close();
                    return 0;
                }

                uiLastID = tmpLastID;
            }

            dataReader.Close();
            return uiLastID;
        }

        /// <summary>
        /// Runs a statement that returns no rows on the shared connection, using the text exactly
        /// as given. A failure is logged with its message and stack trace and reported as false.
        /// </summary>
        public bool ExecuteQuery(string query)
        {
            if (_dbConnection == null)
            {
                Log("DB 연결이 안되어 있습니다.");
                return false;
            }

            OleDbCommand command = new OleDbCommand(query, _dbConnection);

            try
            {
                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Log(e.Message + e.StackTrace);
                return false;
            }

            return true;
        }


        public void CloseDB()
        {
            _dbConnection.Close();
        }

        /// <summary>
        /// Returns the ConnectionState value as an int: 0 when closed and 1 when open.
        /// </summary>
        public int CurrentDBState()
        {
            return (int)_dbConnection.State;
        }

        /// <summary>
        /// Rewrites each single quote as '+"'"+'. Inside a single-quoted SQL literal this closes
        /// the literal, concatenates a double-quoted quote, and reopens the literal; O'Neil becomes
        /// O'+"'"+'Neil. Null and quote-free strings come back unchanged.
        /// </summary>
        protected string MakeInsertableString(string strString)
        {
            if (strString == null)
            {
                return strString;
            }

            int nIndex = strString.IndexOf("'");
            if (nIndex == -1)
            {
                return strString;
            }

            string strResult = strString;
            strResult = strString.Replace("'", "'+\"'\"+'");

            return strResult;
        }
    }
}
