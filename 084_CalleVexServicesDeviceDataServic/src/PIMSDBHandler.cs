/*
 * Reads tables of a Jet database file over OLE DB and turns each row into a data item of named
 * string properties. Column names come from fixed lists for the group tables, from built-in column
 * definitions in guest mode or when no device connection exists, or from a create-table definition
 * the device connection supplies. MakeSchemaArray reduces any definition to a name list headed by
 * ID and, except for METADATA, SUID. OpenDB must open the handler's single OleDbConnection before
 * a read. Each read closes that connection again, so the next read needs another OpenDB.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Windows.Controls;
using System.Windows;
using System.Data;
using Microsoft.Win32;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    /// <summary>
    /// Whether reads use built-in or device-supplied column lists depends on _isGuestDB and on
    /// whether a device connection was passed in; GetTableSchema makes that choice.
    /// </summary>
    public class PIMSDBHandler : IPIMSDBHandler
    {
		/// <summary>
		/// Created unopened in the constructor; OpenDB sets its connection string and opens it, and
		/// readers opened with CloseConnection close it again when they are closed.
		/// </summary>
		protected OleDbConnection _dbConnection;
		/// <summary>
		/// May be null; when it is, GetTableSchema falls back to the built-in definitions whatever
		/// _isGuestDB says.
		/// </summary>
		protected IDeviceConnection _deviceConnection;
		/// <summary>
		/// When true, the built-in definitions are used even if a device connection exists.
		/// </summary>
		private bool _isGuestDB;

		/// <summary>
		/// Column definitions in create-table syntax; MakeSchemaArray keeps only the first word of
		/// each comma-separated entry, so for reading only the column names matter, not the types.
		/// </summary>
		private string SCHEMA_PHONEBOOK = "SYNC_STATUS int, ATTRIBUTE VARCHAR(255), LAST_NAME MEMO, FIRST_NAME MEMO, DISPLAY_NAME MEMO, NICK_NAME MEMO, READING_LAST_NAME MEMO, READING_FIRST_NAME MEMO, JOBTITLE MEMO, COMPANY MEMO, TEL_COUNT INTEGER, TEL_TYPE_0 MEMO, TEL_NUM_0 MEMO,TEL_DIAL_0 INTEGER, TEL_TYPE_1 MEMO, TEL_NUM_1 MEMO,TEL_DIAL_1 INTEGER, TEL_TYPE_2 MEMO, TEL_NUM_2 MEMO,TEL_DIAL_2 INTEGER, TEL_TYPE_3 MEMO, TEL_NUM_3 MEMO,TEL_DIAL_3 INTEGER, TEL_TYPE_4 MEMO, TEL_NUM_4 MEMO,TEL_DIAL_4 INTEGER, TEL_TYPE_5 MEMO, TEL_NUM_5 MEMO,TEL_DIAL_5 INTEGER, TEL_TYPE_6 MEMO, TEL_NUM_6 MEMO,TEL_DIAL_6 INTEGER, TEL_TYPE_7 MEMO, TEL_NUM_7 MEMO,TEL_DIAL_7 INTEGER, TEL_TYPE_8 MEMO, TEL_NUM_8 MEMO,TEL_DIAL_8 INTEGER, TEL_TYPE_9 MEMO, TEL_NUM_9 MEMO,TEL_DIAL_9 INTEGER, EMAIL_COUNT INTEGER, EMAIL_TYPE_0 MEMO, EMAIL_ADDR_0 MEMO, EMAIL_TYPE_1 MEMO, EMAIL_ADDR_1 MEMO, EMAIL_TYPE_2 MEMO, EMAIL_ADDR_2 MEMO, EMAIL_TYPE_3 MEMO, EMAIL_ADDR_3 MEMO, EMAIL_TYPE_4 MEMO, EMAIL_ADDR_4 MEMO, EMAIL_TYPE_5 MEMO, EMAIL_ADDR_5 MEMO, EMAIL_TYPE_6 MEMO, EMAIL_ADDR_6 MEMO, EMAIL_TYPE_7 MEMO, EMAIL_ADDR_7 MEMO, EMAIL_TYPE_8 MEMO, EMAIL_ADDR_8 MEMO, EMAIL_TYPE_9 MEMO, EMAIL_ADDR_9 MEMO, URL_COUNT INTEGER, URL_TYPE_0 MEMO, URL_ADDR_0 MEMO, URL_TYPE_1 MEMO, URL_ADDR_1 MEMO, URL_TYPE_2 MEMO, URL_ADDR_2 MEMO, URL_TYPE_3 MEMO, URL_ADDR_3 MEMO, URL_TYPE_4 MEMO, URL_ADDR_4 MEMO, URL_TYPE_5 MEMO, URL_ADDR_5 MEMO, URL_TYPE_6 MEMO, URL_ADDR_6 MEMO, URL_TYPE_7 MEMO, URL_ADDR_7 MEMO, URL_TYPE_8 MEMO, URL_ADDR_8 MEMO, URL_TYPE_9 MEMO, URL_ADDR_9 MEMO, MESSENGER_COUNT INTEGER, MESSENGER_TYPE_0 MEMO, MESSENGER_ID_0 MEMO, MESSENGER_TYPE_1 MEMO, MESSENGER_ID_1 MEMO, MESSENGER_TYPE_2 MEMO, MESSENGER_ID_2 MEMO, MESSENGER_TYPE_3 MEMO, MESSENGER_ID_3 MEMO, MESSENGER_TYPE_4 MEMO, MESSENGER_ID_4 MEMO, MESSENGER_TYPE_5 MEMO, MESSENGER_ID_5 MEMO, MESSENGER_TYPE_6 MEMO, MESSENGER_ID_6 MEMO, MESSENGER_TYPE_7 MEMO, MESSENGER_ID_7 MEMO, MESSENGER_TYPE_8 MEMO, MESSENGER_ID_8 MEMO, MESSENGER_TYPE_9 MEMO, MESSENGER_ID_9 MEMO, ADDR_COUNT INTEGER, ADDR_TYPE_0 MEMO, ADDR_DOMESTIC_0 MEMO, ADDR_POBOX_0 MEMO, ADDR_EXTADDR_0 MEMO, ADDR_STREET_0 MEMO, ADDR_LOCALITY_0 MEMO, ADDR_REGION_0 MEMO, ADDR_COUNTRY_0 MEMO, ADDR_POSTALCODE_0 MEMO, ADDR_TYPE_1 MEMO, ADDR_DOMESTIC_1 MEMO, ADDR_POBOX_1 MEMO, ADDR_EXTADDR_1 MEMO, ADDR_STREET_1 MEMO, ADDR_LOCALITY_1 MEMO, ADDR_REGION_1 MEMO, ADDR_COUNTRY_1 MEMO, ADDR_POSTALCODE_1 MEMO, ADDR_TYPE_2 MEMO, ADDR_DOMESTIC_2 MEMO, ADDR_POBOX_2 MEMO, ADDR_EXTADDR_2 MEMO, ADDR_STREET_2 MEMO, ADDR_LOCALITY_2 MEMO, ADDR_REGION_2 MEMO, ADDR_COUNTRY_2 MEMO, ADDR_POSTALCODE_2 MEMO, ADDR_TYPE_3 MEMO, ADDR_DOMESTIC_3 MEMO, ADDR_POBOX_3 MEMO, ADDR_EXTADDR_3 MEMO, ADDR_STREET_3 MEMO, ADDR_LOCALITY_3 MEMO, ADDR_REGION_3 MEMO, ADDR_COUNTRY_3 MEMO, ADDR_POSTALCODE_3 MEMO, ADDR_TYPE_4 MEMO, ADDR_DOMESTIC_4 MEMO, ADDR_POBOX_4 MEMO, ADDR_EXTADDR_4 MEMO, ADDR_STREET_4 MEMO, ADDR_LOCALITY_4 MEMO, ADDR_REGION_4 MEMO, ADDR_COUNTRY_4 MEMO, ADDR_POSTALCODE_4 MEMO, ADDR_TYPE_5 MEMO, ADDR_DOMESTIC_5 MEMO, ADDR_POBOX_5 MEMO, ADDR_EXTADDR_5 MEMO, ADDR_STREET_5 MEMO, ADDR_LOCALITY_5 MEMO, ADDR_REGION_5 MEMO, ADDR_COUNTRY_5 MEMO, ADDR_POSTALCODE_5 MEMO, ADDR_TYPE_6 MEMO, ADDR_DOMESTIC_6 MEMO, ADDR_POBOX_6 MEMO, ADDR_EXTADDR_6 MEMO, ADDR_STREET_6 MEMO, ADDR_LOCALITY_6 MEMO, ADDR_REGION_6 MEMO, ADDR_COUNTRY_6 MEMO, ADDR_POSTALCODE_6 MEMO, ADDR_TYPE_7 MEMO, ADDR_DOMESTIC_7 MEMO, ADDR_POBOX_7 MEMO, ADDR_EXTADDR_7 MEMO, ADDR_STREET_7 MEMO, ADDR_LOCALITY_7 MEMO, ADDR_REGION_7 MEMO, ADDR_COUNTRY_7 MEMO, ADDR_POSTALCODE_7 MEMO, ADDR_TYPE_8 MEMO, ADDR_DOMESTIC_8 MEMO, ADDR_POBOX_8 MEMO, ADDR_EXTADDR_8 MEMO, ADDR_STREET_8 MEMO, ADDR_LOCALITY_8 MEMO, ADDR_REGION_8 MEMO, ADDR_COUNTRY_8 MEMO, ADDR_POSTALCODE_8 MEMO, ADDR_TYPE_9 MEMO, ADDR_DOMESTIC_9 MEMO, ADDR_POBOX_9 MEMO, ADDR_EXTADDR_9 MEMO, ADDR_STREET_9 MEMO, ADDR_LOCALITY_9 MEMO, ADDR_REGION_9 MEMO, ADDR_COUNTRY_9 MEMO, ADDR_POSTALCODE_9 MEMO, BIRTHDAY DATETIME,BIRTHDAY_LUNAR Integer, ANNIVERSARY_COUNT INTEGER, ANNIVERSARY_TYPE_0 MEMO, ANNIVERSARY_DATE_0 DATETIME,ANNIVERSARY_LUNAR_0 Integer, ANNIVERSARY_TYPE_1 MEMO, ANNIVERSARY_DATE_1 DATETIME,ANNIVERSARY_LUNAR_1 Integer, ANNIVERSARY_TYPE_2 MEMO, ANNIVERSARY_DATE_2 DATETIME,ANNIVERSARY_LUNAR_2 Integer, BLOOD_TYPE VARCHAR(10), HOBBY MEMO, RINGTON_TYPE MEMO, RINGTON MEMO, MESSAGETON_TYPE MEMO, MESSAGETON MEMO, PHOTO_TYPE MEMO, PHOTO MEMO, PHOTO_LOCAL_PATH MEMO, NOTES MEMO, SPEECH_RECOGNITION Integer, TWOPHONE_MODE MEMO";
		private string SCHEMA_GROUP="SYNC_STATUS int, ATTRIBUTE VARCHAR(255), NAME VARCHAR(255), RINGTON_TYPE VARCHAR(255), RINGTON VARCHAR(255), MESSAGETON_TYPE VARCHAR(255), MESSAGETON VARCHAR(255), PHOTO_TYPE VARCHAR(255), PHOTO VARCHAR(255), PHOTO_LOCAL_PATH MEMO, GROUP_PROPERTY VARCHAR(255)";
		private string SCHEMA_GROUP_MEMBERS="PB_ID int, GROUP_ID int, SYNC_STATUS int, CONSTRAINT int";
		private string SCHEMA_MEMO = "SYNC_STATUS int, CREATE_DATE DATETIME default Now(), DETAIL MEMO, ATTRIBUTE VARCHAR(255)";								
		private string SCHEMA_TASK = "SUBJECT VARCHAR(255), DETAIL VARCHAR(255), START_DATE DATETIME, END_DATE DATETIME, ALARM_TYPE VARCHAR(255), ALARM_VALUE Int, ALARAM_MELODY VARCHAR(255), PRIORITY VARCHAR(255), DONE_STATE VARCHAR(255),IS_NOTIFY Integer, ALARM_TIME DATETIME";	
		private string SCHEMA_SCHEDULE = "TYPE Integer, SUBJECT VARCHAR(255), DETAIL MEMO, LOCATION VARCHAR(255), START_DATE DATETIME, END_DATE DATETIME, ALARM_TYPE VARCHAR(255), ALARM_VALUE Integer, ALARM_MELODY VARCHAR(255), ALARM_MELODY_TYPE Integer, RECURRENCE_TYPE Integer, RECURRENCE_EVERY Integer, RECURRENCE_FLAG Integer, RECURRENCE_EXPIRE_TYPE Integer, RECURRENCE_EXPIRE_VALUE Integer, RECURRENCE_EXPIRE_DATE DATETIME, PRIORITY Integer, DONE_STATE Integer, ISALLDAY VARCHAR(255), ICON_TYPE VARCHAR(255), START_DATE_TYPE VARCHAR(255), END_DATE_TYPE VARCHAR(255), ISHOLIDAY VARCHAR(255), LAST_MODIFIED DATETIME default Now(), ALARM_TARGET_DATE DATETIME, ALARM_BEFORETARGET_VALUE Integer, ALARM_BEFORETARGET_TIME DATETIME, RECURRENCE_EVERY_DATE DATETIME";		
		private string SCHEMA_DDAY="CONTENT VARCHAR(255), BASIC_DATE DATETIME, TARGET_DATE DATETIME, ALARM_TYPE VARCHAR(255), ALARM_VALUE Integer, BASIC_DATE_TYPE VARCHAR(255), TARGET_DATE_TYPE VARCHAR(255), ALARM_BEFORETARGET_VALUE Integer, ALARM_BEFORETARGET_TIME DATETIME";		
		private string SCHEMA_MESSAGE="DEVICE_ID INTEGER, DEVICE_NAME VARCHAR(255), SUID INTEGER, TYPE VARCHAR(255), MODE VARCHAR(255),FOLDER VARCHAR(255), MY_FOLDER INTEGER, ATTRIBUTE VARCHAR(255),CONTENT MEMO, CREATE_DATE DATETIME, SENDER MEMO, RECEIVER MEMO, SEND_STATE VARCHAR(255)";
		private string SCHEMA_MESSAGE_MYFOLDER="DEVICE_ID INTEGER, DEVICE_NAME VARCHAR(255), SUID INTEGER, MODE VARCHAR(255),NAME VARCHAR(255), PARENT_ID INTEGER, ATTRIBUTE VARCHAR(255)";
		private string SCHEMA_MMS_MESSAGE = "DEVICE_ID INTEGER, DEVICE_NAME VARCHAR(255), SUID INTEGER, MODE VARCHAR(255),MY_FOLDER INTEGER, ATTRIBUTE VARCHAR(255),CREATE_DATE DATETIME,SEND_STATE VARCHAR(255),MESSAGE_ID VARCHAR(255),FOLDER VARCHAR(255),TRANSACTION_ID VARCHAR(255),SUBJECT VARCHAR(255),SENDER MEMO,RECEIVER MEMO,CC MEMO,BCC MEMO,TIME_STAMP DOUBLE,TOTAL_SIZE INTEGER,BODY_SIZE INTEGER,READ_STATUS INTEGER,READ_REPORT INTEGER,DELIVERY_REPORT INTEGER,MESSAGE_CLASS VARCHAR(255),COMPLETED INTEGER,PRIORITY VARCHAR(255),VISIBILITY INTEGER,MM_STATUS INTEGER,DRM INTEGER,MSG_FLAG_ATTACHMENT INTEGER,MSG_FLAG_NOTI INTEGER,MSG_FLAG_LOCK INTEGER,MSG_FLAG_TEMPLATE_MSG_LOCK INTEGER,ATTACHMENT_FILE OLEOBJECT,ATTACHMENT_FILE_PATH MEMO";
		private string SCHEMA_VOICEMEMO="DEVICE_ID INTEGER, DEVICE_NAME VARCHAR(255), SUID INTEGER, MODE VARCHAR(255), ATTRIBUTE VARCHAR(255),CREATE_DATE DATETIME, FILE_PATH MEMO, FILE_SIZE INTEGER, FILE_PLAYTIME INTEGER, NAME VARCHAR(255)";
		//Timetable
		private string SCHEMA_TIMETABLE = "CLASS Integer, DAYOFWEEK VARCHAR(255), SUBJECT VARCHAR(255), CONTENT VARCHAR(255), TEACHER VARCHAR(255), CLASSROOM VARCHAR(255), COLOR VARCHAR(255), STARTTIME DATETIME, ENDTIME DATETIME, TYPE VARCHAR(255), SUBJECT_ID Integer";
		private string SCHEMA_TIMETABLE_INFO = "SYNC_STATUS Integer,START_CLASS Integer, END_CLASS Integer, START_TIME DATETIME, CLASS_TIME Integer, REST_TIME Integer, LUNCH_CLASS Integer, LUNCH_TIME Integer, AUTOMANNER VARCHAR(255), PRIMARY_COUNT Integer, SECONDARY_COUNT Integer ) ";		
		/// <summary>
		/// Used for METADATA, whose column list gets an ID entry but no SUID entry.
		/// </summary>
		private string SCHEMA_DEVICE_MEDATA_INFO = "PROPNAME string, PROPVALUE Memo";

		/// <summary>
		/// Positions matter: readDataFromTable compares the table name against index 13, PB_GROUP,
		/// and index 4, GROUP_MEMBERS.
		/// </summary>
		private  string[] tableNames = {"CALENDAR_EVENT","DDAY","FILE","FOLDER","GROUP_MEMBERS","PHONEBOOK","MEMOS","MESSAGE","MESSAGE_MYFOLDER","SIM_PHONEBOOK","TASK","TIMETABLE","TIMETABLE_INFO","PB_GROUP","VOICEMEMO"};
		/// <summary>
		/// Fixed column list used for PB_GROUP instead of any schema lookup; it includes ID but no
		/// SUID entry.
		/// </summary>
		private string[] pbGroupClumnHeaders = {"ID","ATTRIBUTE","NAME","RINGTON_TYPE","RINGTON","MESSAGETON_TYPE","MESSAGETON","PHOTO_TYPE","PHOTO","PHOTO_LOCAL_PATH","GROUP_PROPERTY"
		,"DB_LEDTYPE","ICON_GROUP_INDEX","ICON_INDEX","VCARD_IMAGE_TYPE","PTIMESTAMP","SAVE_TIME","PGUID","ITEM_STATE","PCFLAG","WEBFLAG","REJECT","TWOPHONE_MODE","DISPLAY_NAME"};
		/// <summary>
		/// Fixed column list used for GROUP_MEMBERS instead of any schema lookup.
		/// </summary>
		private string[] groupMembersClumnHeaders = {"ID","PB_ID","GROUP_ID"};

		/// <summary>
		/// Picks a definition string and hands it to MakeSchemaArray; length receives the size of
		/// the returned array. With a device connection and no guest mode, the lookup key is
		/// app.schema.table.createTable, so appName "Memo" with tableName "MEMOS" gives
		/// "Memo.schema.MEMOS.createTable". A table name with no case below leaves the string
		/// empty, so the result is null and length keeps its old value.
		/// </summary>
		protected string[] GetTableSchema( string appName, string tableName , ref int length)
		{
			string schema = "";
			
			if( _isGuestDB == true || _deviceConnection == null)
			{
				switch( tableName)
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
				// Timetable
				case "TIMETABLE":
					schema = SCHEMA_TIMETABLE;
					break;
				case "TIMETABLE_INFO":
					schema = SCHEMA_TIMETABLE_INFO;
					break;
				case "METADATA":
					schema = SCHEMA_DEVICE_MEDATA_INFO;
					break;
				default:
					break;
				}
			}
			else
			{
				schema = _deviceConnection.GetModelDBProperty( String.Format("{0}.schema.{1}.createTable", appName, tableName));
			}			

			return MakeSchemaArray( schema, ref length , tableName);
		}

		/// <summary>
		/// Passes an empty table name, so the returned list always starts with both ID and SUID.
		/// </summary>
		static private string[] MakeSchemaArray( string schema , ref int length)
		{						
			return MakeSchemaArray( schema, ref length,"");
		}

		/// <summary>
		/// Normalizes a definition and returns its column names. Line breaks after commas, tabs and
		/// ", " are folded first, so splitting on commas gives one entry per column; then the first
		/// space-separated word of each trimmed entry is kept. Example: "SYNC_STATUS int,
		/// CREATE_DATE DATETIME default Now(), DETAIL MEMO, ATTRIBUTE VARCHAR(255)" yields ID,
		/// SUID, SYNC_STATUS, CREATE_DATE, DETAIL, ATTRIBUTE, and length becomes 6.
		/// </summary>
		static private string[] MakeSchemaArray( string schema , ref int length,string tableName)
		{					
			// Null or empty input returns null and leaves length untouched; callers treat null as
			// no schema.
			if( schema == null || schema.Length <= 0) return null;

			string[] schemaList = null;
			
			char[] delimiterChars = {','};			

			// Each of these patterns is a comma, an optional space or tab, then a line break;
			// folding them first keeps every column entry on one line before the split.
			schema = schema.Replace(",\r\n", ",");
			schema = schema.Replace(", \r\n", ",");
			schema = schema.Replace(",\r\r\n", ",");
			schema = schema.Replace(", \r\r\n", ",");
			schema = schema.Replace(",\t\r\n", ",");
			schema = schema.Replace(", \t\r\n", ",");
			
			schema = schema.Replace("\t", " ");									
			schema = schema.Replace(", ", ",");
			schema = schema.Replace("\r", "");
			schema = schema.TrimStart(' ');

			string whiteSpace = " ";
			// Replaces runs of 2 up to 20 spaces with a single space, shortest runs first; a long
			// run can still leave two spaces behind, which does no harm because only the first
			// word of each entry is used.
			for( int i=0 ; i<20 ; i++)
			{
				schema = schema.Replace(whiteSpace, " ");					
				whiteSpace += " ";
			}

			string[] schemaArray = schema.Split(delimiterChars);
			// Two extra slots hold the ID and SUID prefixes; METADATA needs only one, for ID.
			if(tableName != "METADATA")
			{
				schemaList = new string[schemaArray.Length + 2];
			}
			else
			{
				schemaList = new string[schemaArray.Length + 1];
			}
			int cnt=0;
			schemaList.SetValue("ID",cnt++);
			
			//METADATA Table does not have SUID column.
			if(tableName != "METADATA")
				schemaList.SetValue("SUID", cnt++);

			foreach( string attribute in schemaArray)
			{
				// Trim strips leading spaces and line feeds, so attArray[0] is the column name
				// rather than an empty string.
				string[] attArray = attribute.Trim().Split(' ');
				schemaList.SetValue( attArray[0],cnt++);
			}
			// The reported length includes the prefix entries.
			length = schemaList.Length;
			return schemaList;
		}

		/// <summary>
		/// No device connection and no guest mode, so GetTableSchema always uses the built-in
		/// strings.
		/// </summary>
		public PIMSDBHandler()
            : this(null)
		{
		}

		public PIMSDBHandler(IDeviceConnection connection)
			: this(connection, false)
		{
		}

		/// <summary>
		/// Does not open the database; OpenDB must run before any read or query.
		/// </summary>
		public PIMSDBHandler(IDeviceConnection connection , bool isGuestDB)
		{
			_deviceConnection = connection;
			_isGuestDB = isGuestDB;
			_dbConnection = new OleDbConnection();
		}
		/// <summary>
		/// Prefixes the class name to the message and logs it at debug level.
		/// </summary>
		private void Log(string strMsg)
		{
			OBRARENLogger.Log("[PIMSDBHandler] " + strMsg, LOG_LEVEL.DEBUG);
		}
		/// <summary>
		/// Fills schemaList with the column names the device connection reports for appName's
		/// tableName, each mapped to true and starting with ID and SUID. The file path lies under
		/// the roaming application data folder, named from the connection ID padded to eight
		/// digits, so ID 42 gives 00000042.dat. Any exception returns false, such as a file that
		/// cannot be opened, a null definition, or a name already in schemaList. Entries added
		/// before such an exception stay in the dictionary.
		/// </summary>
		public static bool GetSchemaDictionary(IDeviceConnection connection, string appName, string tableName , Dictionary< string , bool > schemaList)
		{			
			try
			{
				string strSyncDBPath = String.Format("\\Quavilor\\Kies\\{0:D8}.dat", connection.DeviceConnectionID);
				strSyncDBPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + strSyncDBPath;
				OleDbConnection dbConnection = new OleDbConnection();
				dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + strSyncDBPath;			
				dbConnection.Open();
				InitSchemaDictionary(connection, appName, tableName, schemaList);
				dbConnection.Close();
			}
			catch (Exception )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Asks the device connection directly, without the guest or built-in fallback that
		/// GetTableSchema uses, and goes through the overload that always adds SUID.
		/// </summary>
		private static void InitSchemaDictionary(IDeviceConnection connection, string appName, string tableName, Dictionary<string, bool> schemaDictionary)
		{			
			string schema="";
			int length = 0;
		
			schema = connection.GetModelDBProperty( String.Format("{0}.schema.{1}.createTable", appName, tableName));
			string[] schemaPair = MakeSchemaArray( schema, ref length);
			foreach( string sch in schemaPair)
			{				
				schemaDictionary.Add( sch, true);
			}
		}

		/// <summary>
		/// Uses the Jet 4.0 OLE DB provider on the given file. On failure the stack trace is
		/// written to trace output and false is returned; calling it while the connection is still
		/// open also lands here, because OleDbConnection rejects a new connection string and a
		/// second Open in that state.
		/// </summary>
		public bool OpenDB( string filePath)
		{
			try
			{
				_dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filePath;			
				_dbConnection.Open();
			}
			catch( System.Exception e)
			{
                System.Diagnostics.Trace.WriteLine(e.StackTrace+"\r\n");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds a column list for the table and reads all its rows into dataItems. PB_GROUP and
		/// GROUP_MEMBERS take copies of the fixed header arrays, and other tables go through
		/// GetTableSchema. A table with no schema returns quietly with dataItems unchanged. Any
		/// failure, including readTable returning false, is rethrown as a new exception that
		/// carries the cause as its inner exception.
		/// </summary>
		public void readDataFromTable( string appName, string tableName, ref List<IDataItem> dataItems)
		{
			try
			{
				int length=0;
				string[] schema = null;
				string[] schemaClone = null;				
				// For GroupData
				if(tableName == tableNames[13])
				{
					if( pbGroupClumnHeaders == null) throw new Exception( String.Format( "{0} table의 schema를 정상적으로 읽어올 수 없습니다", tableName));
					schemaClone = new string[pbGroupClumnHeaders.Length];
					for(int i=0;i<pbGroupClumnHeaders.Length;i++)
					{						
						schemaClone[i] = pbGroupClumnHeaders[i];						
					}
				}
				else if(tableName == tableNames[4])
				{
					if( groupMembersClumnHeaders == null) throw new Exception( String.Format( "{0} table의 schema를 정상적으로 읽어올 수 없습니다", tableName));
					schemaClone = new string[groupMembersClumnHeaders.Length];
					for(int i=0;i<groupMembersClumnHeaders.Length;i++)
					{						
						schemaClone[i] = groupMembersClumnHeaders[i];						
					}
				}else // For PhoneBookData, Schedule, Memo ...
				{
					schema = GetTableSchema(appName, tableName, ref length);
					if( schema == null) return;					
					schemaClone = new string[length];
					for(int i=0;i<schema.Length;i++)
					{						
						schemaClone[i] = schema[i];						
					}		
				}
				if (!readTable(appName, tableName, schemaClone, ref dataItems))
					throw new Exception( String.Format( "{0} table could not be read", tableName));
			}
			catch (Exception e)
			{	
				throw new Exception( String.Format( "{0}으로 부터 데이타를 읽는 중에 오류가 발생 했습니다.", tableName), e);
			}
		}

		/// <summary>
		/// Works like the general branch of readDataFromTable but reports problems as false instead
		/// of throwing: false when no schema exists or when the table cannot be read.
		/// </summary>
		public bool readDataFromGuest(string appName, string tableName, ref List<IDataItem> dataItems)
		{			
			int length=0;
			string[] schema = GetTableSchema(appName, tableName, ref length);
			if( schema == null) return false;		
			string[] schemaClone = new string[schema.Length];
			for( int i=0; i<schema.Length; i++)
			{
				schemaClone[i] = schema[i];
			}						
			return readTable(appName, tableName, schemaClone, ref dataItems);
		}

		/// <summary>
		/// appName와 tableName인자를 이용하여 싱크 DB를 통해 데이터를 얻어오는 함수
		/// 데이터 얻어오는 쿼리스트링을 만들고 OleDbCommand의 생성자에 인자로 쿼리스트링과 DB연결을 전달하여
		/// 커맨드 객체를 생성하고 OleDbDataReader을 통해 데이터를 얻어온다.
		/// </summary>
		/// <param name="appName"></param>
		/// <param name="tableName"></param>
		/// <param name="schema"></param>
		/// <param name="dataItems"></param>
		/// <returns></returns>
		private bool readTable(string appName, string tableName, string[] schema, ref List<IDataItem> dataItems)
		{
			try
			{                                
				string sqlquery = "SELECT * FROM " + QuoteTableName(tableName);

				OleDbCommand cmd = new OleDbCommand(sqlquery, _dbConnection);

				OleDbDataReader dr;

				// With CloseConnection, dr.Close() also closes _dbConnection, so OpenDB has to run
				// again before the next read or query.
				dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
				
				while( dr.Read())
				{
					DataItem dtItem = new DataItem();
					IDataItem item = dtItem;                    
					// Each row gets one property per schema name, in list order; a null entry ends
					// the list early.
					foreach (string prop in schema)
					{
						if (prop == null) break;
						DataProperty dtProperty = new DataProperty();
						IProperty property = dtProperty;
						property.Name = prop;
						try
						{
							// A schema name with no matching column makes the indexer throw, and
							// the empty catch below drops that property, so an item can hold fewer
							// properties than the schema lists. Database nulls come back as
							// DBNull, whose ToString gives an empty string.
							if (dr[prop] != null)
								property.Value = dr[prop].ToString();
							else
								property.Value = "";

							item.Add(property);
						}
                        catch
                        {
                        }
					}
					dataItems.Add(item);
				}
				dr.Close();
			}
			catch( Exception e)
			{				
				// Any failure while querying or reading returns false; rows already added stay in
				// dataItems.
				e.ToString();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Scans every row and returns the largest ID, or 0 for an empty table; IDs 3, 9 and 5 give
		/// 9. If any row's ID does not parse as an unsigned 32-bit number, 0 is returned at once.
		/// Exceptions from the query are not caught here, and, as in readTable, the reader is
		/// opened with CloseConnection.
		/// </summary>
		public UInt32 GetLastIDFromTable(string tableName)
		{
			string sqlquery = "select * from " + QuoteTableName(tableName);
			OleDbCommand cmd = new OleDbCommand(sqlquery, _dbConnection);

			OleDbDataReader dr;

			dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

			UInt32 lastId = 0;
			while (dr.Read())
			{
				UInt32 id = 0;
				if (!UInt32.TryParse(dr["ID"].ToString(), out id))
					return 0;
				if (lastId < id)
					lastId = id;
			}
			dr.Close();
			return lastId;
		}

		/// <summary>
		/// Wraps the name in square brackets and doubles any closing bracket, so a]b becomes [a]]b]
		/// and is read as one identifier.
		/// </summary>
		private static string QuoteTableName(string tableName)
		{
			return "[" + tableName.Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Runs a statement that returns no rows on the current connection, which must already be
		/// open. On failure the message and stack trace are logged and false is returned.
		/// </summary>
		public bool ExecuteQuery(string query)
		{
			if (_dbConnection == null)
			{
				Log("DB 연결이 안되어 있습니다.");
				return false;
			}
			OleDbCommand cmd = new OleDbCommand(query, _dbConnection);
			try
			{
				cmd.ExecuteNonQuery();
			}
			catch ( Exception e)
			{
				Log(e.Message + e.StackTrace);
				return false;
			}

			return true;
		}

		/// <summary>
		/// OleDbConnection allows Close on a connection that is already closed, so this can follow
		/// a read that closed it.
		/// </summary>
		public void CloseDB()
		{
			_dbConnection.Close();
		}

		/// <summary>
		/// Returns null for null, and the input unchanged when it holds no single quote. Otherwise
		/// each ' becomes '+"'"+', so O'Neil turns into O'+"'"+'Neil. Inside a single-quoted
		/// literal this yields pieces joined by +, and the quote itself travels in a double-quoted
		/// piece.
		/// </summary>
		protected string MakeInsertableString(string strString)
		{
			if (strString == null) return strString;

			int ntempFindIndex = strString.IndexOf("'");

			if (ntempFindIndex == -1) return strString;

			string strAfter = strString;

			// "'" to "'+\"'\"+'" (문자열)
			strAfter = strString.Replace("'", "'+\"'\"+'");

			return strAfter;
		}
    }
}
