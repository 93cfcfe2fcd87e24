/*
 * Reads and writes phone message data: SMS rows in a MESSAGE table, MMS rows in an MMS table, and
 * folder rows in MESSAGE_MYFOLDER. Storage is a Jet database over OLE DB, or an in-memory table
 * from DeviceDataProvider when the model property "UseMessageMemDB" is "true". OpenDB builds
 * _columnArray from the model's create-table schema text. The write methods walk that array and
 * pass each column's value from the item to the nested QueryHelper, which either collects field
 * and value lists for the memory table or builds INSERT or UPDATE text. The read methods open
 * their reader with CommandBehavior.CloseConnection, so the shared connection is closed after each
 * read and OpenDB must run again before the next query. Deletes and SQL inserts count processed
 * items and reopen the connection once that count passes ten.
 */
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System;
using System.Text;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using System.Collections.ObjectModel;
using System.IO;
using Kies.Common.Util;


namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    /// <summary>
    /// Holds one OleDbConnection and one table name per instance. Every method on an instance
    /// therefore targets the same database file and, for the write paths, the same table.
    /// </summary>
    class MessageDBHandler
    {
        /// <summary>
        /// The Message folder under the roaming application-data folder. Both constructors create
        /// it if it is missing, and GetMMSFromNefFileFormat writes extracted MMS attachments into
        /// it.
        /// </summary>
        private string _defaultPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) +
            string.Format("\\Quavilor\\Kies\\{0}", "Message");

        /// <summary>
        /// The check is "greater than", so the reopen happens on the eleventh counted operation.
        /// OpenDB then resets the count to zero.
        /// </summary>
        const int MaxItemCountInProcess = 10;

        /// <summary>
        /// Created unopened by the default constructor and given its connection string by OpenDB.
        /// Every command in this class is bound to this one object, so ReOpenDB can close and
        /// reopen it without rebuilding any command.
        /// </summary>
        private OleDbConnection _dbConnection;
        /// <summary>
        /// Set only after Open succeeds. ReOpenDB uses it, and skips reopening when this file no
        /// longer exists.
        /// </summary>
        string _dbPath = string.Empty;

        /// <summary>
        /// Supplies the memory-DB switch, the schema text and the memory tables. It stays null with
        /// the parameterless constructor; that constructor also leaves _tableName empty, so
        /// InitColumnArray returns before touching the provider.
        /// </summary>
        DeviceDataProvider _deviceDataProvider = null;
        /// <summary>
        /// Chooses the schema in InitColumnArray, is concatenated into INSERT and UPDATE text, and
        /// names the memory table.
        /// </summary>
        string _tableName = null;
        /// <summary>
        /// Column names in schema order, with "ID" and "SUID" first. It stays null until
        /// InitColumnArray finds a schema, and while it is null SetMessageItemToQueryHelper adds
        /// nothing.
        /// </summary>
        string[] _columnArray = null;
        /// <summary>
        /// Counts deletes and SQL inserts since the last successful OpenDB. It drives the reopen
        /// once it passes MaxItemCountInProcess.
        /// </summary>
        int _processedItemCount = 0;

        /// <summary>
        /// Recomputed on every access, so a change to the model property takes effect at the next
        /// call. The comparison with "true" is exact and case-sensitive; "True" leaves memory mode
        /// off.
        /// </summary>
        bool IsMemDBEnabled
        {
            get
            {
                return
                    _deviceDataProvider != null &&
                    _deviceDataProvider.GetModelDBProperty("UseMessageMemDB") == "true" &&
                    _tableName != null;
            }
        }

        void Log(string strMsg)
        {
            OBRARENLogger.Log("[MessageDBHandler] " + strMsg, 3);
        }

        /// <summary>
        /// Joins message, query and exception text with spaces. C# concatenation treats a null msg
        /// as empty, so Log(null, "SQL QUERY ERROR", e) produces " SQL QUERY ERROR " followed by
        /// e.Message.
        /// </summary>
        void Log(string msg, string query, Exception e)
        {
            string strLog = msg;
            if (query != null)
                strLog += (" " + query);
            if (e != null)
                strLog += (" " + e.Message);

            OBRARENLogger.Log(strLog, 3);
        }

        /// <summary>
        /// Memory records buffered by the batched CreateItemToMirrorDB overload. The list lives as
        /// long as the instance and is cleared only after a batch is inserted.
        /// </summary>
        List<MemDBRecord> InsertItemList = new List<MemDBRecord>();

        public MessageDBHandler()
        {
            if (!Directory.Exists(_defaultPath)) Directory.CreateDirectory(_defaultPath);
            _tableName = string.Empty;
            _dbConnection = new OleDbConnection();
        }

        /// <summary>
        /// Runs the default constructor first, so the connection and the Message folder exist
        /// before the provider-specific setup. It then also makes sure the PimsEnvironment app-data
        /// folder exists.
        /// </summary>
        public MessageDBHandler(string tableName, DeviceDataProvider deviceDataProvider)
            : this()
        {
            string strAppDataPath = PimsEnvironment._appDataPath;
            if (!Directory.Exists(strAppDataPath)) Directory.CreateDirectory(strAppDataPath);
            if (!Directory.Exists(_defaultPath)) Directory.CreateDirectory(_defaultPath);

            _tableName = tableName;

            _deviceDataProvider = deviceDataProvider;
        }

        /// <summary>
        /// In memory mode no connection is opened; only the column list is built. Otherwise the Jet
        /// 4.0 provider opens the given file. On failure the exception is only logged: _dbPath, the
        /// column list and the counter keep their earlier values, and later commands fail inside
        /// their own try blocks.
        /// </summary>
        public void OpenDB(string filePath)
        {
            if (IsMemDBEnabled)
            {
                InitColumnArray();
                return;
            }

            try
            {
                _dbConnection.ConnectionString
                    = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filePath;

                // Open throws if the connection is already open, which is why ReOpenDB calls
                // CloseDB first.
                _dbConnection.Open();
                _dbPath = filePath;
                InitColumnArray();
                // Resetting here is what ends a reopen cycle. ReOpenDB goes through this method,
                // so a successful reopen restarts the count at zero.
                _processedItemCount = 0;
            }
            catch (Exception e)
            {
                Console.Write(e.ToString());
                Log("Guest DB가 없거나 DB핸들의 오류가 발생하였습니다" + e.ToString());
            }
        }

        /// <summary>
        /// Closes and reopens the same file on the same connection object. If the file is gone
        /// nothing happens and the counter stays above the limit, so every later counted call tries
        /// again.
        /// </summary>
        private void ReOpenDB()
        {
            if (_dbConnection != null && File.Exists(_dbPath))
            {
                CloseDB();
                OpenDB(_dbPath);
            }
        }

        /// <summary>
        /// The table name is upper-cased, so "mms" and "MMS" select the same schema key. Any other
        /// name returns early and leaves _columnArray unchanged.
        /// </summary>
        private void InitColumnArray()
        {
            string schema = string.Empty;
            switch (_tableName.ToUpper())
            {
                case "MESSAGE":
                    schema = "Message.schema.MESSAGE.createTable";
                    break;
                case "MMS":
                    schema = "MMS.schema.MMS.createTable";
                    break;
                default:
                    return;
            }

            if (!string.IsNullOrEmpty(schema))
            {
                // If the model has no such property, MakeSchemaArray receives null and
                // _columnArray becomes null, which turns the write paths into no-ops.
                _columnArray = MakeSchemaArray(_deviceDataProvider.GetModelDBProperty(schema));
            }
        }

        /// <summary>
        /// Takes the column list of a create-table definition and keeps the first word of each
        /// comma-separated entry. The replacements join lines that end in a comma and turn tabs
        /// into spaces. For "NAME TEXT(50),\r\n  MODE TEXT" the result is ["ID", "SUID", "NAME",
        /// "MODE"].
        /// </summary>
        private string[] MakeSchemaArray(string schema)
        {
            if (schema == null)
                return null;

            string[] retStrArr = null;

            char[] token = new char[1];
            token.SetValue(',', 0);

            schema = schema.Replace(",\r\n", ",");
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");
            schema = schema.Replace("\t", " ");
            schema = schema.Replace(", ", ",");
            schema = schema.Replace("\r", null);
            schema = schema.TrimStart(' ');

            string space = " ";
            // Each pass replaces runs of i+1 blanks with one blank, for runs of up to 20. Some
            // blanks can remain, but only the first word after Trim is used, so leftover inner
            // spaces do not change the column name.
            for (int i = 0; i < 20; i++)
            {
                schema = schema.Replace(space, " ");
                space += " ";
            }

            string[] column = schema.Split(token);

            // Two slots longer than the number of entries, because "ID" and "SUID" are always
            // placed in front. Neither is handled by the column switch, so neither is written from
            // the item's properties.
            retStrArr = new string[column.Length + 2];

            int idx = 0;
            retStrArr.SetValue("ID", idx++);
            retStrArr.SetValue("SUID", idx++);

            foreach (string line in column)
            {
                string[] rawColumn = line.Trim().Split(' ');
                retStrArr.SetValue(rawColumn[0], idx++);
            }

            return retStrArr;
        }

        /// <summary>
        /// Does nothing in memory mode. The state check lets this run after a read method has
        /// already closed the connection through its reader, or be called twice.
        /// </summary>
        public void CloseDB()
        {
            if (IsMemDBEnabled)
                return;

            if (_dbConnection.State != System.Data.ConnectionState.Closed)
                _dbConnection.Close();
        }

        /// <summary>
        /// Reads every MESSAGE row into a new collection. One try block covers the whole loop, so a
        /// failed parse or a missing column stops reading and returns the rows already collected.
        /// Afterwards the connection is closed through the reader.
        /// </summary>
        public ObservableCollection<MessageSMSInfoSaveData> GetSMSFromNefFileFormat()
        {
            ObservableCollection<MessageSMSInfoSaveData> msgInfos = new ObservableCollection<MessageSMSInfoSaveData>();

            string strQuery = "SELECT * From MESSAGE";

            OleDbCommand dbCmd = new OleDbCommand(strQuery, _dbConnection);
            OleDbDataReader reader = null;

            try
            {
                // CloseConnection closes _dbConnection when the reader is closed.
                reader = dbCmd.ExecuteReader(CommandBehavior.CloseConnection);
                MessageSMSInfoSaveData contactItem;
                string strValue = "";

                while (reader.Read())
                {
                    contactItem = new MessageSMSInfoSaveData();
                    // Numeric columns are parsed only when non-empty; an empty value leaves the
                    // property at the default set by the item's constructor.
                    strValue = reader["DEVICE_ID"].ToString();
                    if (strValue.Length > 0)
                        contactItem.DeviceID = int.Parse(strValue);
                    contactItem.DeviceName = reader["DEVICE_NAME"].ToString();
                    strValue = reader["SUID"].ToString();
                    if (strValue.Length > 0)
                        contactItem.SUID = int.Parse(strValue);

                    strValue = reader["TYPE"].ToString();
                    // A TYPE string outside these four leaves Type at its default. The strings are
                    // the same ones SetMessageItemToQueryHelper writes.
                    switch (strValue)
                    {
                        case "SMS":
                            contactItem.Type = SMSType.SMS;
                            break;
                        case "EMS":
                            contactItem.Type = SMSType.EMS;
                            break;
                        case "SOS":
                            contactItem.Type = SMSType.SOS;
                            break;
                        case "DeliveryReport":
                            contactItem.Type = SMSType.DeliveryReport;
                            break;
                    }

                    strValue = reader["MODE"].ToString();
                    // Only the exact text "Home" maps to Home. Empty or any other text becomes
                    // Business.
                    if (strValue == "Home")
                    {
                        contactItem.Mode = SMSMode.Home;
                    }
                    else
                    {
                        contactItem.Mode = SMSMode.Business;
                    }

                    strValue = reader["FOLDER"].ToString();

                    // "My Folder" with a space maps to MYFOLDER. These names match the strings
                    // produced on the write side, so a row written by this class reads back to the
                    // same folder.
                    switch (strValue)
                    {
                        case "Inbox":
                            contactItem.Folder = FolderType.INBOX;
                            break;
                        case "Outbox":
                            contactItem.Folder = FolderType.OUTBOX;
                            break;
                        case "Sent":
                            contactItem.Folder = FolderType.SENT;
                            break;
                        case "Draft":
                            contactItem.Folder = FolderType.DRAFT;
                            break;
                        case "Reserved":
                            contactItem.Folder = FolderType.RESERVED;
                            break;
                        case "My Folder":
                            contactItem.Folder = FolderType.MYFOLDER;
                            break;
                        default:
                            break;
                    }

                    strValue = reader["MY_FOLDER"].ToString();
                    if (strValue.Length > 0)
                        contactItem.MyFolder = int.Parse(strValue);

                    strValue = reader["ATTRIBUTE"].ToString();

                    // The stored text "READ_ONRY" must match the string written on the write side
                    // character for character, or the attribute keeps its default.
                    switch (strValue)
                    {
                        case "NORMAL":
                            contactItem.Attribute = AttributeType.NORMAL;
                            break;
                        case "READ_ONRY":
                            contactItem.Attribute = AttributeType.READ_ONRY;
                            break;
                        case "DISABLE_DEL":
                            contactItem.Attribute = AttributeType.DISABLE_DEL;
                            break;
                        case "HIDDEN":
                            contactItem.Attribute = AttributeType.HIDDEN;
                            break;
                        case "LOCK":
                            contactItem.Attribute = AttributeType.LOCK;
                            break;
                    }

                    MessageItem msgItem = new MessageItem();

                    strValue = reader["CONTENT"].ToString();

                    // The marker string is removed wherever it appears before the text is stored.
                    if (strValue.Contains("玲셀?"))
                    {
                        strValue = strValue.Replace("玲셀?", "");
                    }

                    // Control character 0x0F is shown as "※" in the stored text.
                    if (strValue.Contains("\x0f"))
                    {
                        strValue = strValue.Replace("\x0f", "※");
                    }
                  
                    
                        // The text goes into the first page of a freshly built MessageItem. If
                        // that page is not there, the exception ends the whole read through the
                        // outer catch.
                        msgItem.PageList[0].TextContent = strValue;

                    contactItem.Content = msgItem;

               
                    strValue = reader["CREATE_DATE"].ToString();
                    // DateTime.Parse uses the current culture. A value it cannot read ends the
                    // loop like any other exception here.
                    if (strValue.Length > 0)
                        contactItem.CreateDate = DateTime.Parse(strValue);

                    contactItem.Sender = reader["SENDER"].ToString();

                    strValue = reader["RECEIVER"].ToString();
                    // A trailing ";" is dropped before splitting, so "a;b;" gives ["a", "b"]. An
                    // empty column still yields a list holding one empty string, because Split on
                    // an empty string returns one element.
                    if (strValue.EndsWith(";"))
                        strValue = strValue.Substring(0, strValue.Length - 1);

                    string[] specificredarr = strValue.Split(';');
                    contactItem.Receivers = new List<string>();
                    foreach (string specificrecipient in specificredarr)
                    {
                        contactItem.Receivers.Add(specificrecipient);
                    }

                    contactItem.Send_State = reader["SEND_STATE"].ToString();

                    msgInfos.Add(contactItem);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                if (reader != null) reader.Close();
            }

            return msgInfos;
        }

        /// <summary>
        /// Reads every MMS row. Unlike the SMS reader, each row has its own try block, so a row
        /// that fails to parse is written to the console and skipped while reading continues. The
        /// outer catch covers only the query and the reader.
        /// </summary>
        public ObservableCollection<MessageMMSInfoSaveData> GetMMSFromNefFileFormat()
        {
            ObservableCollection<MessageMMSInfoSaveData> msgInfos = new ObservableCollection<MessageMMSInfoSaveData>();

            string strQuery = "SELECT * From MMS";

            OleDbCommand dbCmd = new OleDbCommand(strQuery, _dbConnection);
            OleDbDataReader reader = null;

            try
            {
                reader = dbCmd.ExecuteReader(CommandBehavior.CloseConnection);
                MessageMMSInfoSaveData contactItem;
                string strValue = "";

                while (reader.Read())
                {
                    try
                    {
                    contactItem = new MessageMMSInfoSaveData();
                    // MY_FOLDER and CREATE_DATE are parsed with no emptiness check, so a row where
                    // either is empty is skipped.
                    contactItem.MyFolder = int.Parse(reader["MY_FOLDER"].ToString());
                    contactItem.CreateDate = DateTime.Parse(reader["CREATE_DATE"].ToString());

                    strValue = reader["FOLDER"].ToString();

                    // Only four folder names are recognized here; any other value leaves Folder at
                    // its default.
                    switch (strValue)
                    {
                        case "Inbox":
                            contactItem.Folder = FolderType.INBOX;
                            break;
                        case "Outbox":
                            contactItem.Folder = FolderType.OUTBOX;
                            break;
                        case "Sent":
                            contactItem.Folder = FolderType.SENT;
                            break;
                        case "Draft":
                            contactItem.Folder = FolderType.DRAFT;
                            break;
                    }

                    contactItem.Subject = reader["SUBJECT"].ToString();
                    contactItem.Sender = reader["SENDER"].ToString();

                    strValue = reader["RECEIVER"].ToString();
                    if (strValue.EndsWith(";"))
                        strValue = strValue.Substring(0, strValue.Length - 1);

                    string[] strReceivers = strValue.Split(';');
                    contactItem.Receivers = new List<string>();
                    foreach (string strReceiver in strReceivers)
                    {
                        contactItem.Receivers.Add(strReceiver);
                    }

                    // CC and BCC are split the same way as RECEIVER: an optional trailing ";" is
                    // removed, then the text is split on ";".
                    strValue = reader["CC"].ToString();
                    if (strValue.EndsWith(";"))
                        strValue = strValue.Substring(0, strValue.Length - 1);

                    strReceivers = strValue.Split(';');
                    contactItem.CC = new List<string>();
                    foreach (string strReceiver in strReceivers)
                    {
                        contactItem.CC.Add(strReceiver);
                    }

                    strValue = reader["BCC"].ToString();
                    if (strValue.EndsWith(";"))
                        strValue = strValue.Substring(0, strValue.Length - 1);

                    strReceivers = strValue.Split(';');
                    contactItem.BCC = new List<string>();
                    foreach (string strReceiver in strReceivers)
                    {
                        contactItem.BCC.Add(strReceiver);
                    }

                    strValue = reader["TOTAL_SIZE"].ToString();
                    if (strValue.Length > 0)
                        contactItem.TotalSize = int.Parse(strValue);

                    strValue = reader["BODY_SIZE"].ToString();
                    if (strValue.Length > 0)
                        contactItem.BodySize = int.Parse(strValue);

                    strValue = reader["ATTACHMENT_FILE"].ToString();

                    // For a binary column, ToString of a stored value gives the array type name
                    // and DBNull gives an empty string. This check therefore only separates a
                    // missing attachment from a present one.
                    if (strValue.Length > 0)
                    {
                        string strFilePath = reader["ATTACHMENT_FILE_PATH"].ToString();

                        if (strFilePath.Length > 0)
                        {
                            // Only the file name after the last backslash or slash is kept, and it is saved
                            // under the app-data Message folder. A path without a backslash skips
                            // saving entirely.
                            int dotPos = strFilePath.LastIndexOf('\\');
                            if (dotPos != -1)
                            {
                                string fileName = Path.GetFileName(strFilePath.Substring(dotPos + 1));
                                fileName = _defaultPath + "\\" + fileName;
                                // On a name collision the counter is appended to the whole name,
                                // and each try builds on the previous one. If "a.jpg" exists the
                                // code tries "a.jpg0", then "a.jpg01", then "a.jpg012", until one
                                // is free.
                                if (File.Exists(fileName))
                                {
                                    int n = 0;
                                    for (; ; )
                                    {
                                        fileName = fileName + n.ToString();
                                        if (!File.Exists(fileName))
                                            break;

                                        n++;
                                    }
                                }

                                // FileMode.Create truncates any file at that path. If the column
                                // value is not a byte array, tempData is null, Write throws, and
                                // the row-level catch skips this row.
                                FileStream fs = File.Open(fileName, FileMode.Create);
                                byte[] tempData = reader["ATTACHMENT_FILE"] as byte[];
                                fs.Write(tempData, 0, tempData.Length);
                                fs.Close();

                                // The same bytes are kept on the item as Base64 text as well as
                                // written to disk.
                                contactItem.EncodedContent = Convert.ToBase64String(tempData);
                            }
                        }
                    }

                    msgInfos.Add(contactItem);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                if (reader != null) reader.Close();
            }

            return msgInfos;
        }

        /// <summary>
        /// The id is a UInt32, so its text is digits only. The table name is used exactly as
        /// passed. Errors are written to the console only, so the caller cannot tell whether a row
        /// was deleted.
        /// </summary>
        public void DeleteItemFromLocalDB(UInt32 itemId, string TableName)
        {
            string strQuery = "Delete From " + TableName + " where id = " + itemId.ToString();

            OleDbCommand dbCmd = new OleDbCommand(strQuery, _dbConnection);

            try
            {
                _processedItemCount++;
                // The reopen runs before the command executes. The command holds the same
                // connection object, so it runs on the reopened connection.
                if (_processedItemCount > MaxItemCountInProcess)
                    ReOpenDB();

                dbCmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Returns an empty list when the query cannot start: OleDbException for a missing table or
        /// a bad statement, InvalidOperationException for a closed connection. Exceptions raised
        /// while reading rows are not caught here and reach the caller.
        /// </summary>
        public ObservableCollection<MessageFolderItem> GetMessageFolderList()
        {
            ObservableCollection<MessageFolderItem> msgFolderList = new ObservableCollection<MessageFolderItem>();

            string strQuery = "SELECT * FROM MESSAGE_MYFOLDER";

            OleDbCommand dbCmd = new OleDbCommand(strQuery, _dbConnection);
            OleDbDataReader reader;
            try
            {
                reader = dbCmd.ExecuteReader(CommandBehavior.CloseConnection);
            }
            catch (OleDbException)
            {
                return msgFolderList;
            }
            catch (InvalidOperationException)
            {
                return msgFolderList;
            }
            
            MessageFolderItem msgFolderItem;

            // Declared outside the loop and not reset per row. A row with an empty or unknown MODE
            // or ATTRIBUTE therefore takes the previous row's value; the first such row gets Home
            // and NORMAL.
            SMSMode msgMode = SMSMode.Home;
            AttributeType att = AttributeType.NORMAL;
            string strValue;
            int id,deviceid,suid,parentID;
            while (reader.Read())
            {
                strValue = reader["MODE"].ToString();

                if (strValue.Length > 0)
                {
                    switch (strValue)
                    {
                        case "Home":
                            msgMode = SMSMode.Home;
                            break;
                        case "Business":
                            msgMode = SMSMode.Business;
                            break;
                    }
                }

                strValue = reader["ATTRIBUTE"].ToString();

                if (strValue.Length > 0)
                {
                    switch (strValue)
                    {
                        case "NORMAL":
                            att = AttributeType.NORMAL;
                            break;
                        case "READ_ONRY":
                            att = AttributeType.READ_ONRY;
                            break;
                        case "DISABLE_DEL":
                            att = AttributeType.DISABLE_DEL;
                            break;
                        case "HIDDEN":
                            att = AttributeType.HIDDEN;
                            break;
                        case "LOCK":
                            att = AttributeType.LOCK;
                            break;
                    }
                }

                // Reset for each row, so an empty numeric column gives 0 rather than the previous
                // row's value.
                id = 0;
                deviceid = 0;
                suid  = 0;
                parentID = 0;

                strValue = reader["ID"].ToString();
                if (strValue.Length > 0)
                    id = int.Parse(strValue);

                strValue = reader["DEVICE_ID"].ToString();
                if (strValue.Length > 0)
                    deviceid = int.Parse(strValue);

                strValue = reader["SUID"].ToString();
                if (strValue.Length > 0)
                    suid = int.Parse(strValue);

                strValue = reader["PARENT_ID"].ToString();
                if (strValue.Length > 0)
                    parentID = int.Parse(strValue);

                msgFolderItem = new MessageFolderItem(id, deviceid, reader["DEVICE_NAME"].ToString(), suid,
                            msgMode, reader["NAME"].ToString(), parentID, att);

                msgFolderList.Add(msgFolderItem);
            }

            reader.Close();

            return msgFolderList;

        }


        /// <summary>
        /// Builds one statement or one set of field values for a message item. Insert fills two
        /// builders, the column list and the VALUES list. Update and ClearBeforeUpdate fill
        /// strQueryUpdate. With MemDB set, nothing is built as text and names and raw values go
        /// into Fields and Values instead.
        /// </summary>
        public class QueryHelper
        {
            /// <summary>
            /// ClearBeforeUpdate checks this before counting, so counts 0 through 120 pass and one
            /// statement holds at most 121 assignments. The next field sets _queryLimitExceeded,
            /// and CleanItemToMirrorDB continues from that column in a new statement.
            /// </summary>
            const int ACCESS_DB_FIELD_LIMIT = 120;
            public enum QueryType
            { 
                Insert,
                Update,
                ClearBeforeUpdate,
            }

            public StringBuilder strQueryInsert;
            public StringBuilder strQueryValues;
            public StringBuilder strQueryUpdate;
            public QueryType _queryType;
            /// <summary>
            /// Decides whether a comma goes before the next piece. It is shared by all three text
            /// modes, so one helper should build only one statement.
            /// </summary>
            bool _isFirstItem = true;
            bool _isMemDB = false;

            public bool MemDB { get { return _isMemDB; } set { _isMemDB = value; } }

            /// <summary>
            /// Counts only fields that reached the ClearBeforeUpdate branch, not every column
            /// visited.
            /// </summary>
            public int _queryedFieldsCount = 0;
            /// <summary>
            /// Written by SetMessageItemToQueryHelper as its loop index. When the limit stops the
            /// loop, it still points at the column that was not added, which is where the next
            /// statement starts.
            /// </summary>
            public int _currentFieldsIndex = -1;
            public bool _queryLimitExceeded = false;

            public List<string> _fields = new List<string>();
            public List<string> Fields { get { return _fields; } }
            public List<object> _values = new List<object>();
            public List<object> Values { get { return _values; } }
            /// <summary>
            /// The column list starts with the given text, for example "INSERT INTO MMS(", and the
            /// values with ") VALUES (". SetMessageItemToQueryHelper appends the final ")", giving
            /// for example "INSERT INTO MMS( A, B) VALUES ( 'x', 'y')".
            /// </summary>
            public QueryHelper(string fields, string values)
            {
                strQueryInsert = new StringBuilder(fields);
                strQueryValues = new StringBuilder(values);
                strQueryUpdate = new StringBuilder();
                _queryType = QueryType.Insert;
            }

            public QueryHelper(string updates)
                : this(updates, QueryType.Update)
            {
            }

            /// <summary>
            /// The given prefix, for example "Update MESSAGE set ", starts strQueryUpdate. The
            /// insert builders stay empty.
            /// </summary>
            public QueryHelper(string updates, QueryType type)
            {
                strQueryInsert = new StringBuilder();
                strQueryValues = new StringBuilder();
                strQueryUpdate = new StringBuilder(updates);
                _queryType = type;
            }

            public bool AddInsertField(string fieldName, string fieldNameInSchema, string value)
            {
                return AddField(fieldName, fieldNameInSchema, value);
            }

            public bool AddInsertFieldEx(string fieldName, string fieldNameInSchema, object value, bool isExactCompare, bool isValidField)
            {
                return AddFieldEx(fieldName, fieldNameInSchema, value, isExactCompare, isValidField);
            }

            public bool AddField(string fieldName, string fieldNameInSchema, object value)
            {
                return AddFieldEx(fieldName, fieldNameInSchema, value, true, true);
            }

            /// <summary>
            /// The default DateTime, whose date part prints as 0001-01-01, counts as invalid and is
            /// left out except in ClearBeforeUpdate. In memory mode, when both names are equal, the
            /// value is added directly before that check, so even the default date goes into the
            /// record.
            /// </summary>
            public bool AddDateTimeField(string fieldName, string fieldNameInSchema, DateTime datetime)
            {
                bool bvalid = (datetime.ToString("yyyy-MM-dd") != "0001-01-01");

                if ((_isMemDB) && (fieldNameInSchema == fieldName))
                {
                    _fields.Add(fieldNameInSchema);
                    _values.Add(datetime);
                    return true;
                }
                
                return AddFieldEx(fieldName, fieldNameInSchema, datetime, true, bvalid);
            }

            /// <summary>
            /// Returns true whenever the names match, even if nothing was added, and false
            /// otherwise. In exact mode the names must be equal; in non-exact mode the schema name
            /// only has to contain fieldName. For example, AddField("SENDER", "SENDER", "") returns
            /// true but adds nothing in Insert mode.
            /// </summary>
            public bool AddFieldEx(string fieldName, string fieldNameInSchema, object value, bool isExactCompare, bool isValidField)
            {
                if ((!isExactCompare && fieldNameInSchema.Contains(fieldName))
                   || (isExactCompare && fieldName == fieldNameInSchema))
                {
                    // Null, empty-text and invalid values are left out of Insert and Update.
                    // ClearBeforeUpdate continues, because its purpose is to reset every matching
                    // column whatever the item holds.
                    if ((value == null) || (string.IsNullOrEmpty(value.ToString())) || !isValidField)
                    {
                        if (_queryType != QueryType.ClearBeforeUpdate)
                            return true;
                    }

                    // Memory mode stores the raw value with no quoting and no date formatting, and
                    // ignores _queryType.
                    if (_isMemDB)
                    {
                        _fields.Add(fieldNameInSchema);
                        _values.Add(value);
                    }
                    else
                    {
                        switch (_queryType)
                        {
                            // Each value is quoted, with single quotes doubled. For a second field
                            // SUBJECT with value it's, this appends ", SUBJECT" to the column list
                            // and ", 'it''s'" to the values.
                            case QueryType.Insert:
                                if (_isFirstItem)
                                {
                                    _isFirstItem = false;
                                    strQueryInsert.AppendFormat(" {0}", fieldNameInSchema);

                                    if (value is DateTime)
                                        strQueryValues.AppendFormat(" '{0}'", InnerMakeInsertableString(((DateTime)value).ToString("yyyy-MM-dd tt HH:mm:ss")));
                                    else
                                        strQueryValues.AppendFormat(" '{0}'", InnerMakeInsertableString(value.ToString()));
                                }
                                else
                                {
                                    strQueryInsert.AppendFormat(", {0}", fieldNameInSchema);

                                    if (value is DateTime)
                                        strQueryValues.AppendFormat(", '{0}'", InnerMakeInsertableString(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss")));
                                    else
                                        strQueryValues.AppendFormat(", '{0}'", InnerMakeInsertableString(value.ToString()));
                                }
                                break;

                            // Produces "NAME = 'value'" pairs separated by commas. The caller
                            // appends the WHERE clause afterwards.
                            case QueryType.Update:
                                if (_isFirstItem)
                                {
                                    _isFirstItem = false;
                                    if (value is DateTime)
                                        strQueryUpdate.AppendFormat(" {0} = '{1}'", fieldNameInSchema, (InnerMakeInsertableString(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss"))));
                                    else
                                        strQueryUpdate.AppendFormat(" {0} = '{1}'", fieldNameInSchema, InnerMakeInsertableString(value.ToString()));
                                }
                                else
                                {
                                    if (value is DateTime)
                                        strQueryUpdate.AppendFormat(", {0} = '{1}'", fieldNameInSchema, InnerMakeInsertableString(((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss")));
                                    else
                                        strQueryUpdate.AppendFormat(", {0} = '{1}'", fieldNameInSchema, InnerMakeInsertableString(value.ToString()));
                                }
                                break;

                            // Writes a reset literal instead of the item's value: '' for null or a
                            // string, 0 for an Int32, null for a DateTime, and '' for any other
                            // type. Enum values cast to int before reaching here are therefore
                            // reset to 0.
                            case QueryType.ClearBeforeUpdate:
                                if (_queryedFieldsCount > ACCESS_DB_FIELD_LIMIT)
                                {
                                    _queryLimitExceeded = true;
                                    return true;
                                }
                                _queryedFieldsCount++;
                                string strReSetValue = "''";

                                if (value == null || value.GetType() == typeof(string))
                                {
                                    strReSetValue = "''";
                                }
                                else if (value.GetType() == typeof(System.Int32))
                                {
                                    strReSetValue = "0";
                                }
                                else if (value.GetType() == typeof(System.DateTime))
                                {
                                    strReSetValue = "null";
                                }

                                if (_isFirstItem)
                                {
                                    _isFirstItem = false;

                                    strQueryUpdate.AppendFormat(" {0} = {1}", fieldNameInSchema, strReSetValue);
                                }
                                else
                                {
                                    strQueryUpdate.AppendFormat(", {0} = {1}", fieldNameInSchema, strReSetValue);
                                }
                                break;
                        }
                    }
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Doubles each single quote, the SQL escape inside a quoted literal, and returns the
            /// input unchanged when it has none. A null input returns null, which AppendFormat
            /// writes as empty.
            /// </summary>
            string InnerMakeInsertableString(string strString)
            {
                if (strString == null)
                    return null;

                int idx = strString.IndexOf("\'");
                if (idx == -1)
                    return strString;

                return strString.Replace("\'", "\'\'");
            }
        }

        /// <summary>
        /// Inserts with an empty SUID text, so no SUID field is added to the statement.
        /// </summary>
        public int CreateItemToMirrorDB(object messageItem)
        {
            return CreateItemToMirrorDB(messageItem, "");
        }

        /// <summary>
        /// In memory mode each call buffers one record, and the buffer is inserted together when
        /// maxcount equals curentcount. Earlier calls return -1; the closing call returns
        /// InsertRecord's result. In database mode the two counts are not used and each call
        /// inserts one row immediately.
        /// </summary>
        public int CreateItemToMirrorDB(object messageItem, int maxcount, int curentcount)
        {
            int nCreatedID = -1;
            if (messageItem == null)
                return nCreatedID;

            //Create update helper for MirrorDB
            QueryHelper qhWrapper = new QueryHelper("INSERT INTO " + _tableName + "(", ") VALUES (");

            if (IsMemDBEnabled)
            {
                qhWrapper.MemDB = true;
            }

            SetMessageItemToQueryHelper(qhWrapper, messageItem, "");

            try
            {
                if (qhWrapper.MemDB)
                {
                    MemDBTable memTable = _deviceDataProvider.GetMemDBTable(_tableName);
                    // When the provider has no table of this name the item is neither buffered nor
                    // inserted.
                    if (memTable == null)
                        return nCreatedID;

                    MemDBRecord record = memTable.NewRecord(0, qhWrapper.Fields, qhWrapper.Values);

                    InsertItemList.Add(record);
                    if (maxcount == curentcount)
                    {
                        nCreatedID = memTable.InsertRecord(InsertItemList);
                        InsertItemList.Clear();
                    }
                }
                else
                {
                    // The full statement is the column-list builder followed by the values
                    // builder, which already ends with the closing parenthesis.
                    StringBuilder strQueryRet = new StringBuilder(qhWrapper.strQueryInsert.ToString());
                    strQueryRet.Append(qhWrapper.strQueryValues.ToString());
                    Log(strQueryRet.ToString());

                    _processedItemCount++;
                    if (_processedItemCount > MaxItemCountInProcess)
                        ReOpenDB();

                    OleDbCommand dbCmd = new OleDbCommand(strQueryRet.ToString(), _dbConnection);
                    dbCmd.ExecuteNonQuery();



                    // Get last insert id
                    dbCmd = new OleDbCommand("SELECT @@IDENTITY", _dbConnection);
                    OleDbDataReader reader = dbCmd.ExecuteReader();
                    if (reader.Read())
                    {
                        nCreatedID = reader.GetInt32(0);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                // Any failure in the insert or the identity read is logged and reported as -1, the
                // same value returned for a null item.
                Log(null, "SQL QUERY ERROR", e);
                return (int)-1;
            }

            return nCreatedID;
        }

        /// <summary>
        /// A non-empty sSuid is parsed with int.Parse when the helper is filled. That happens
        /// before the try block, so non-numeric text throws to the caller instead of returning -1.
        /// In memory mode the record is inserted at once and its LUID is returned as an int.
        /// </summary>
        public int CreateItemToMirrorDB(object messageItem, string sSuid)
        {
            int nCreatedID = -1;
            if (messageItem == null)
                return nCreatedID;

            //Create update helper for DeviceMirrorDB
            QueryHelper qhWrapper = new QueryHelper("INSERT INTO " + _tableName + "(", ") VALUES (");

            if (IsMemDBEnabled)
            {
                qhWrapper.MemDB = true;
            }

            SetMessageItemToQueryHelper(qhWrapper, messageItem, sSuid);

            try
            {
                if (qhWrapper.MemDB)
                {
                    MemDBTable memTable = _deviceDataProvider.GetMemDBTable(_tableName);
                    if (memTable == null)
                        return nCreatedID;

                    MemDBRecord record = memTable.NewRecord(0, qhWrapper.Fields, qhWrapper.Values);
                    memTable.InsertRecord(record);
                    nCreatedID = (int)record.LUID;
                }
                else
                {
                    StringBuilder strQueryRet = new StringBuilder(qhWrapper.strQueryInsert.ToString());
                    strQueryRet.Append(qhWrapper.strQueryValues.ToString());
                    Log(strQueryRet.ToString());

                    _processedItemCount++;
                    if (_processedItemCount > MaxItemCountInProcess)
                        ReOpenDB();

                    OleDbCommand dbCmd = new OleDbCommand(strQueryRet.ToString(), _dbConnection);
                    dbCmd.ExecuteNonQuery();

                    // Get last insert id
                    dbCmd = new OleDbCommand("SELECT @@IDENTITY", _dbConnection);
                    OleDbDataReader reader = dbCmd.ExecuteReader();
                    if (reader.Read())
                    {
                        nCreatedID = reader.GetInt32(0);
                    }
                    reader.Close();
                }
            }
            catch (Exception e)
            {
                Log(null, "SQL QUERY ERROR", e);
                return (int)-1;
            }

            return nCreatedID;
        }

        void CleanItemToMirrorDB(object MessageItem, string sSuid)
        {
            CleanItemToMirrorDB(MessageItem, 0, sSuid);
        }

        void CleanItemToMirrorDB(object MessageItem, int startIndex, string sSuid)
        {
            // Always builds SQL, whether or not memory mode is on, and resets columns rather than
            // writing the item's values.
            QueryHelper qhWrapper = new QueryHelper("Update " + _tableName + " set ", QueryHelper.QueryType.ClearBeforeUpdate);

            SetMessageItemToQueryHelper(qhWrapper, MessageItem, startIndex, sSuid);

            bool useSuid = false;
            // With no SUID text, a known item type is matched by its own ID, for example " where
            // id = 5". Otherwise the row is matched by SUID through a positional "?" parameter;
            // OLE DB binds by position, so the "@SUID" name is not used. A null sSuid is sent as
            // DBNull.
            if (string.IsNullOrEmpty(sSuid) && MessageItem is MessageSMSInfoSaveData)
            {
                qhWrapper.strQueryUpdate.AppendFormat(" where id = {0}", (MessageItem as MessageSMSInfoSaveData).ID);
            }
            else if (string.IsNullOrEmpty(sSuid) && MessageItem is MessageMMSInfoSaveData)
            {
                qhWrapper.strQueryUpdate.AppendFormat(" where id = {0}", (MessageItem as MessageMMSInfoSaveData).ID);
            }
            else
            {
                qhWrapper.strQueryUpdate.Append(" where SUID = ?");
                useSuid = true;
            }

            Log(qhWrapper.strQueryUpdate.ToString());

            OleDbCommand dbCmd = new OleDbCommand(qhWrapper.strQueryUpdate.ToString(), _dbConnection);
            if (useSuid)
                dbCmd.Parameters.AddWithValue("@SUID", (object)sSuid ?? DBNull.Value);

            try
            {
                dbCmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                Log(null, qhWrapper.strQueryUpdate.ToString(), e);
            }

            // If the field limit stopped the loop, the index still points inside the column list
            // and this call continues from that column with a fresh helper. Example: 150 matching
            // columns give one statement of 121 and a second of 29. A completed loop leaves the
            // index equal to the column count, which ends the recursion.
            int i = qhWrapper._currentFieldsIndex;
            if ((_columnArray.Length - 1) > i)
            {
                CleanItemToMirrorDB(MessageItem, i, sSuid);
            }
        }
        

        void SetMessageItemToQueryHelper(QueryHelper queryHelper, object messageItem, string sSuid)
        {
            SetMessageItemToQueryHelper(queryHelper, messageItem, 0, sSuid);
        }

        /// <summary>
        /// Visits the columns from startIndex, and each column named in the item type's switch adds
        /// one field. Columns not listed, including ID, are skipped, so the database or memory
        /// table supplies them.
        /// </summary>
        void SetMessageItemToQueryHelper(QueryHelper queryHelper, object messageItem, int startIndex, string sSuid)
        {
            if (_columnArray == null)
                return;

            // SUID is added only to inserts. The clear path uses SUID in its WHERE clause instead.
            if (!string.IsNullOrEmpty(sSuid) && (queryHelper._queryType == QueryHelper.QueryType.Insert))
                queryHelper.AddField("SUID", "SUID", int.Parse(sSuid));

            // The loop index is stored on the helper, not in a local, so the caller can read where
            // processing stopped.
            for (queryHelper._currentFieldsIndex = startIndex; queryHelper._currentFieldsIndex < _columnArray.Length; queryHelper._currentFieldsIndex++)
            {
                string strColumn = _columnArray[queryHelper._currentFieldsIndex];

                if (messageItem is MessageSMSInfoSaveData)
                {
                    MessageSMSInfoSaveData contactItem = messageItem as MessageSMSInfoSaveData;

                    switch (strColumn)
                    {
                        case "MODE":
                            queryHelper.AddField("MODE", strColumn, (contactItem.Mode == SMSMode.Home) ? "Home" : "Business");
                            break;

                        case "FOLDER":
                            // A folder with none of these values becomes "", which Insert and
                            // Update leave out.
                            queryHelper.AddField("FOLDER", strColumn,
                                (contactItem.Folder == FolderType.INBOX) ? "Inbox" :
                                (contactItem.Folder == FolderType.OUTBOX) ? "Outbox" :
                                (contactItem.Folder == FolderType.SENT) ? "Sent" :
                                (contactItem.Folder == FolderType.DRAFT) ? "Draft" :
                                (contactItem.Folder == FolderType.RESERVED) ? "Reserved" :
                                (contactItem.Folder == FolderType.MYFOLDER) ? "My Folder" : "");
                            break;

                        // Uses the original folder when one is set and the current folder
                        // otherwise, so a row always records where the message came from.
                        case "ORIG_LOCATION":
                            if (contactItem.OriginalFolder == FolderType.NONE)
                            {
                                queryHelper.AddField("ORIG_LOCATION", strColumn,
                                    (contactItem.Folder == FolderType.INBOX) ? "Inbox" :
                                    (contactItem.Folder == FolderType.OUTBOX) ? "Outbox" :
                                    (contactItem.Folder == FolderType.SENT) ? "Sent" :
                                    (contactItem.Folder == FolderType.DRAFT) ? "Draft" :
                                    (contactItem.Folder == FolderType.RESERVED) ? "Reserved" :
                                    (contactItem.Folder == FolderType.MYFOLDER) ? "My Folder" : "");
                            }
                            else
                            {
                                queryHelper.AddField("ORIG_LOCATION", strColumn,
                                (contactItem.OriginalFolder == FolderType.INBOX) ? "Inbox" :
                                (contactItem.OriginalFolder == FolderType.OUTBOX) ? "Outbox" :
                                (contactItem.OriginalFolder == FolderType.SENT) ? "Sent" :
                                (contactItem.OriginalFolder == FolderType.DRAFT) ? "Draft" :
                                (contactItem.OriginalFolder == FolderType.RESERVED) ? "Reserved" :
                                (contactItem.OriginalFolder == FolderType.MYFOLDER) ? "My Folder" : "");
                            }
                            break;

                        case "MY_FOLDER":
                            queryHelper.AddField("MY_FOLDER", strColumn, contactItem.MyFolder.ToString());
                            break;

                        case "MY_FOLDER_PATH":
                            queryHelper.AddField("MY_FOLDER_PATH", strColumn, contactItem.MyFolder_Path);
                            break;

                        case "ATTRIBUTE":
                            // Any attribute not matched earlier in the chain is written as "LOCK".
                            queryHelper.AddField("ATTRIBUTE", strColumn,
                                (contactItem.Attribute == AttributeType.NORMAL) ? "NORMAL" :
                                (contactItem.Attribute == AttributeType.READ_ONRY) ? "READ_ONRY" :
                                (contactItem.Attribute == AttributeType.DISABLE_DEL) ? "DISABLE_DEL" :
                                (contactItem.Attribute == AttributeType.HIDDEN) ? "HIDDEN" :
                                "LOCK");
                            break;

                        case "CREATE_DATE":
                            // Dates go through AddDateTimeField, so an unset date is left out of
                            // inserts and updates.
                            queryHelper.AddDateTimeField("CREATE_DATE", strColumn, contactItem.CreateDate);
                            break;

                        case "RESERVED_TIME":
                            queryHelper.AddDateTimeField("RESERVED_TIME", strColumn, contactItem.ReserveDate);
                            break;

                        case "SENDER":
                            queryHelper.AddField("SENDER", strColumn, contactItem.Sender);
                            break;

                        // Receivers are joined with ";" and no trailing separator, so ["a", "b"]
                        // becomes "a;b", the format GetSMSFromNefFileFormat splits. A null list
                        // adds no field at all, and an empty list gives "", which only
                        // ClearBeforeUpdate keeps.
                        case "RECEIVER":
                            string souceRcvItem = string.Empty;
                            if (contactItem.Receivers == null)
                                break;

                            foreach (string strCurrentReceiver in contactItem.Receivers)
                            {
                                souceRcvItem += strCurrentReceiver;
                                if (contactItem.Receivers.IndexOf(strCurrentReceiver) < (contactItem.Receivers.Count - 1))
                                    souceRcvItem += ';';
                            }

                            queryHelper.AddField("RECEIVER", strColumn, souceRcvItem);
                            break;

                        case "SEND_STATE":
                            queryHelper.AddField("SEND_STATE", strColumn, contactItem.Send_State);
                            break;

                        case "TYPE":
                            queryHelper.AddField("TYPE", strColumn,
                                (contactItem.Type == SMSType.SMS) ? "SMS" :
                                (contactItem.Type == SMSType.SOS) ? "SOS" :
                                (contactItem.Type == SMSType.EMS) ? "EMS" :
                                "DeliveryReport");
                            break;

                        case "CONTENT":
                            queryHelper.AddField("CONTENT", strColumn, contactItem.Content.ToString());
                            break;

                        // The PDU bytes are stored as UTF-8 text. A failure, such as a null array,
                        // gives an empty string, and the finally block adds the field in every
                        // case.
                        case "PDU_DATA":
                            string strTemp = string.Empty;

                            try
                            {
                                UTF8Encoding utf8 = new UTF8Encoding();
                                strTemp = utf8.GetString(contactItem.PDUdata);
                            }
                            catch
                            {
                                strTemp = string.Empty;
                            }
                            finally
                            {
                                queryHelper.AddField("PDU_DATA", strColumn, strTemp);
                            }

                            break;

                        case "MSG_STATE":
                            // Any state outside these four is written as "Read".
                            queryHelper.AddField("MSG_STATE", strColumn,
                                (contactItem.MsgState == MessageState.Read) ? "Read" :
                                (contactItem.MsgState == MessageState.Unread) ? "Unread" :
                                (contactItem.MsgState == MessageState.Sent) ? "Sent" :
                                (contactItem.MsgState == MessageState.Unsent) ? "Unsent" :
                                "Read");
                            break;
                    }

                }
                else if (messageItem is MessageMMSInfoSaveData)
                {
                    MessageMMSInfoSaveData contactItem = messageItem as MessageMMSInfoSaveData;

                    switch (strColumn)
                    {
                        case "MESSAGE_ID":
                            queryHelper.AddField("MESSAGE_ID", strColumn, contactItem.MessageID);
                            break;

                        case "FOLDER":
                            queryHelper.AddField("FOLDER", strColumn,
                                (contactItem.Folder == FolderType.INBOX) ? "Inbox" :
                                (contactItem.Folder == FolderType.OUTBOX) ? "Outbox" :
                                (contactItem.Folder == FolderType.SENT) ? "Sent" :
                                (contactItem.Folder == FolderType.DRAFT) ? "Draft" :
                                (contactItem.Folder == FolderType.RESERVED) ? "Reserved" :
                                (contactItem.Folder == FolderType.MYFOLDER) ? "My Folder" : "");
                            break;

                        case "SUBJECT":
                            queryHelper.AddField("SUBJECT", strColumn, contactItem.Subject);
                            break;

                        case "SENDER":
                            queryHelper.AddField("SENDER", strColumn, contactItem.Sender);
                            break;

                        case "RECEIVER":
                            // MMS receivers, CC and BCC are joined with "," and no trailing
                            // separator. A null list adds no field.
                            string strReceivers = string.Empty;
                            if (contactItem.Receivers == null)
                                break;

                            foreach (string strCurrentReceiver in contactItem.Receivers)
                            {
                                strReceivers += strCurrentReceiver;
                                if (contactItem.Receivers.IndexOf(strCurrentReceiver) < (contactItem.Receivers.Count - 1))
                                    strReceivers += ',';
                            }
                            queryHelper.AddField("RECEIVER", strColumn, strReceivers);
                            break;

                        case "CC":
                            string strCC = string.Empty;
                            if (contactItem.CC == null)
                                break;

                            foreach (string strCC_item in contactItem.CC)
                            {
                                strCC += strCC_item;
                                if (contactItem.CC.IndexOf(strCC_item) < (contactItem.CC.Count - 1))
                                    strCC += ',';
                            }
                            queryHelper.AddField("CC", strColumn, strCC);
                            break;

                        case "BCC":
                            string strBCC = string.Empty;
                            if (contactItem.BCC == null)
                                break;

                            foreach (string strBCC_item in contactItem.BCC)
                            {
                                strBCC += strBCC_item;
                                if (contactItem.BCC.IndexOf(strBCC_item) < (contactItem.BCC.Count - 1))
                                    strBCC += ',';
                            }
                            queryHelper.AddField("BCC", strColumn, strBCC);
                            break;

                        case "TIME_STAMP":
                            queryHelper.AddField("TIME_STAMP", strColumn, contactItem.TimeStamp);
                            break;

                        case "READ_REPORT":
                            queryHelper.AddField("READ_REPORT", strColumn, contactItem.ReadReport);
                            break;

                        case "SENT":
                            queryHelper.AddField("SENT", strColumn, contactItem.Sent.ToString());
                            break;

                        case "ATTACH_FILE_COUNT":
                            queryHelper.AddField("ATTACH_FILE_COUNT", strColumn, contactItem.AttachFileCount.ToString());
                            break;

                        case "ATTACH_FILE_SMIL":
                            queryHelper.AddField("ATTACH_FILE_SMIL", strColumn, contactItem.AttachFileSmil);
                            break;

                        case "MMS_BODY":
                            queryHelper.AddField("MMS_BODY", strColumn, contactItem.MMSBody);
                            break;

                        case "ATTACH_FILE_PATH_PHONE":
                            queryHelper.AddField("ATTACH_FILE_PATH_PHONE", strColumn, contactItem.AttachFilePathPhone);
                            break;

                        case "ATTACH_FILE_TYPE":
                            queryHelper.AddField("ATTACH_FILE_TYPE", strColumn, contactItem.AttachFileType);
                            break;

                        case "ATTACH_FILE_EXT":
                            queryHelper.AddField("ATTACH_FILE_EXT", strColumn, contactItem.AttachFileExt);
                            break;

                        case "ATTACH_FILE_CONTENT_DISPOSITION":
                            queryHelper.AddField("ATTACH_FILE_CONTENT_DISPOSITION", strColumn, contactItem.AttachFileContentDisposition);
                            break;

                        case "ATTACH_FILE_CONTENT_ID":
                            queryHelper.AddField("ATTACH_FILE_CONTENT_ID", strColumn, contactItem.AttachFileContentId);
                            break;

                        case "ATTACH_FILE_CONTENT_LOCATION":
                            queryHelper.AddField("ATTACH_FILE_CONTENT_LOCATION", strColumn, contactItem.AttachFileContentLocation);
                            break;

                        case "ATTACH_FILE_CT_START":
                            queryHelper.AddField("ATTACH_FILE_CT_START", strColumn, contactItem.AttachFileCtStart);
                            break;

                        case "ATTACH_FILE_CT_TYPE":
                            queryHelper.AddField("ATTACH_FILE_CT_TYPE", strColumn, contactItem.AttachFileCtType);
                            break;

                        case "ATTACH_FILE_FILENAME":
                            queryHelper.AddField("ATTACH_FILE_FILENAME", strColumn, contactItem.AttachFileFilename);
                            break;

                        case "ATTACH_FILE_NAME":
                            queryHelper.AddField("ATTACH_FILE_NAME", strColumn, contactItem.AttachFileName);
                            break;

                        case "CONTENT_CLASS":
                            queryHelper.AddField("CONTENT_CLASS", strColumn, contactItem.ContentClass);
                            break;

                        case "CONTENT_LOCATION":
                            queryHelper.AddField("CONTENT_LOCATION", strColumn, contactItem.ContentLocation);
                            break;

                        case "CONTENT_TYPE":
                            queryHelper.AddField("CONTENT_TYPE", strColumn, contactItem.ContentType);
                            break;

                        case "EXPIRY":
                            queryHelper.AddField("EXPIRY", strColumn, contactItem.Expiry);
                            break;

                        case "LOCKED":
                            queryHelper.AddField("LOCKED", strColumn, contactItem.Locked);
                            break;

                        case "MESSAGE_TYPE":
                            queryHelper.AddField("MESSAGE_TYPE", strColumn, contactItem.MessageType);
                            break;

                        case "READ_STATUS_OCTET":
                            queryHelper.AddField("READ_STATUS_OCTET", strColumn, contactItem.ReadStatusOctet);
                            break;

                        case "READ_STATUS":
                            queryHelper.AddField("READ_STATUS", strColumn, contactItem.ReadStatus);
                            break;

                        case "REPORT_ALLOWED":
                            queryHelper.AddField("REPORT_ALLOWED", strColumn, contactItem.ReportAllowed);
                            break;

                        case "RESPONSE_STATUS":
                            queryHelper.AddField("RESPONSE_STATUS", strColumn, contactItem.ResponseStatus);
                            break;

                        case "RESPONSE_TEXT":
                            queryHelper.AddField("RESPONSE_TEXT", strColumn, contactItem.ResponseText);
                            break;

                        case "RETRIEVE_STATUS":
                            queryHelper.AddField("RETRIEVE_STATUS", strColumn, contactItem.RetrieveStatus);
                            break;

                        case "RETRIEVE_TEXT":
                            queryHelper.AddField("RETRIEVE_TEXT", strColumn, contactItem.RetrieveText);
                            break;

                        case "SEEN":
                            queryHelper.AddField("SEEN", strColumn, contactItem.Seen);
                            break;

                        case "THREAD_ID":
                            queryHelper.AddField("THREAD_ID", strColumn, contactItem.ThreadId);
                            break;

                        case "PHONE_TYPE":
                            queryHelper.AddField("PHONE_TYPE", strColumn, contactItem.PhoneType);
                            break;

                        case "DELIVERY_REPORT":
                            queryHelper.AddField("DELIVERY_REPORT", strColumn, contactItem.DeliveryReport);
                            break;

                        case "MESSAGE_CLASS":
                            // Enum values are cast to int, so ClearBeforeUpdate resets these
                            // columns to 0 rather than ''.
                            queryHelper.AddField("MESSAGE_CLASS", strColumn, (int)contactItem.MessageClass);
                            break;

                        case "PRIORITY":
                            queryHelper.AddField("PRIORITY", strColumn, (int)contactItem.Priority);
                            break;

                        case "VISIBILITY":
                            queryHelper.AddField("VISIBILITY", strColumn, contactItem.Visibility);
                            break;

                        case "MM_STATUS":
                            queryHelper.AddField("MM_STATUS", strColumn, contactItem.MM_status);
                            break;

                        case "DRM":
                            queryHelper.AddField("DRM", strColumn, (int)contactItem.DRM);
                            break;

                        case "MSG_FLAG_NOTI":

                            // Boolean flags are stored as the strings "1" and "0".
                            queryHelper.AddField("MSG_FLAG_NOTI", strColumn, contactItem.MsgFlagNoti ? "1" : "0");
                            break;

                        case "MSG_FLAG_LOCK":

                            queryHelper.AddField("MSG_FLAG_LOCK", strColumn, contactItem.MsgFlagLock ? "1" : "0");
                            break;

                        case "MSG_FLAG_TEMPLATE_MSG_LOCK":

                            queryHelper.AddField("MSG_FLAG_TEMPLATE_MSG_LOCK", strColumn, contactItem.MsgFlagTemplateMSGLock ? "1" : "0");
                            break;

                        case "STORAGE":
                            queryHelper.AddField("STORAGE", strColumn, contactItem.Storage);
                            break;
                        case "ORIG_LOCATION":
                            if (contactItem.OriginalFolder == FolderType.NONE)
                            {
                                queryHelper.AddField("ORIG_LOCATION", strColumn,
                                    (contactItem.Folder == FolderType.INBOX) ? "Inbox" :
                                    (contactItem.Folder == FolderType.OUTBOX) ? "Outbox" :
                                    (contactItem.Folder == FolderType.SENT) ? "Sent" :
                                    (contactItem.Folder == FolderType.DRAFT) ? "Draft" :
                                    (contactItem.Folder == FolderType.RESERVED) ? "Reserved" :
                                    (contactItem.Folder == FolderType.MYFOLDER) ? "My Folder" : "");
                            }
                            else
                            {
                                queryHelper.AddField("ORIG_LOCATION", strColumn,
                                (contactItem.OriginalFolder == FolderType.INBOX) ? "Inbox" :
                                (contactItem.OriginalFolder == FolderType.OUTBOX) ? "Outbox" :
                                (contactItem.OriginalFolder == FolderType.SENT) ? "Sent" :
                                (contactItem.OriginalFolder == FolderType.DRAFT) ? "Draft" :
                                (contactItem.OriginalFolder == FolderType.RESERVED) ? "Reserved" :
                                (contactItem.OriginalFolder == FolderType.MYFOLDER) ? "My Folder" : "");
                            }
                            break;
                        case "PDU_DATA":
                            // A null PDU becomes an empty string, which only ClearBeforeUpdate
                            // writes. Otherwise the object's ToString text is stored.
                            string pduDataString = contactItem.PDUdata == null ? string.Empty : contactItem.PDUdata.ToString();
                            queryHelper.AddField("PDU_DATA", strColumn, pduDataString);
                            break;

                        case "RESERVE_TIMESTAMP":
                            queryHelper.AddField("RESERVE_TIMESTAMP", strColumn, contactItem.ReserveTimestamp);
                            break;

                        case "MMFLAG":
                            queryHelper.AddField("MMFLAG", strColumn, contactItem.MmFlag);
                            break;

                        case "COMPLETED":
                            queryHelper.AddField("COMPLETED", strColumn, contactItem.Completed);
                            break;

                        case "MY_FOLDER":
                            queryHelper.AddField("MY_FOLDER", strColumn, contactItem.MyFolder.ToString());
                            break;

                        case "CREATE_DATE":
                            queryHelper.AddDateTimeField("CREATE_DATE", strColumn, contactItem.CreateDate);
                            break;

                        case "RESERVED_TIME":
                            queryHelper.AddDateTimeField("RESERVED_TIME", strColumn, contactItem.ReserveDate);
                            break;

                        case "SEND_STATE":
                            queryHelper.AddField("SEND_STATE", strColumn, contactItem.Send_State);
                            break;

                        case "TYPE":
                            // TYPE is always "MMS" for these items, whatever the item holds.
                            queryHelper.AddField("TYPE", strColumn, "MMS");
                            break;

                        case "TRANSACTION_ID":
                            queryHelper.AddField("TRANSACTION_ID", strColumn, contactItem.Transaction_ID);
                            break;

                        case "TOTAL_SIZE":
                            queryHelper.AddField("TOTAL_SIZE", strColumn, contactItem.TotalSize.ToString());
                            break;

                        case "BODY_SIZE":
                            queryHelper.AddField("BODY_SIZE", strColumn, contactItem.BodySize.ToString());
                            break;

                        case "ATTACH_FILE_PATH":
                            queryHelper.AddField("ATTACH_FILE_PATH", strColumn, contactItem.AttachFilePath);
                            break;
                    }
                }

                // Stops at the first column refused by the field limit. The index is left on that
                // column, so CleanItemToMirrorDB can resume there.
                if (queryHelper._queryLimitExceeded)
                    break;
            }

            // Closes the VALUES list for inserts. The update and memory paths never read
            // strQueryValues, so appending there has no effect on them.
            queryHelper.strQueryValues.Append(")");
        }
    }
}
