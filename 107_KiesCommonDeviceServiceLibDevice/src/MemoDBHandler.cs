/*
 * Reads and writes a device memo mirror kept in a Jet/Access database file over OleDb. A caller
 * builds the handler, opens a file with OpenDB or OpenMDBFormat, reads unlocked memos with
 * GetNmfItems, and closes with CloseDB. CreateItemToMirrorDB and UpdateItemToMirrorDB only build
 * SQL text for the MEMOS table and leave running it to the caller. When IsMemDBEnabled holds,
 * opening and closing skip the file connection and instead build a column-name list from a schema
 * string supplied by the device data provider. Open and read failures are logged rather than
 * thrown.
 */
using System;
using System.Data.OleDb;

using System.Collections.Generic;
using System.IO;

using System.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceDataService;

namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
	/// <summary>
	/// Summary description for MemoDBHandler.
	/// </summary>
    public class MemoDBHandler
    {
        #region Declared Vars


        /// <summary>
        /// One connection serves open, read and close. Opening again reassigns its connection
        /// string, which OleDb allows only while the connection is closed.
        /// </summary>
        private OleDbConnection _dbConnection;

        IDeviceConnection _deviceConnection = null;
        DeviceDataProvider _deviceDataProvider = null;

        private List<MemDBRecord> InsertItemList = new List<MemDBRecord>();

        private string _tableName = null;
        /// <summary>
        /// Filled by InitColumnArray: "ID" and "SUID" first, then each column name from the
        /// provider's schema string, in schema order.
        /// </summary>
        string[] _columnArray = null;
        #endregion

        #region Constructor and Others

        /// <summary>
        /// Both constructors make sure the app-data folder exists and create a connection that
        /// stays closed until OpenDB or OpenMDBFormat sets its connection string.
        /// </summary>
        public MemoDBHandler()
        {
            checkDefaultFolderandFiles();

            _dbConnection = new OleDbConnection();
        }

        /// <summary>
        /// Keeps the device connection; the connection built here is not yet opened.
        /// </summary>
        public MemoDBHandler(IDeviceConnection connection, string tableName)
        {
            checkDefaultFolderandFiles();

            _deviceConnection = connection;

            _dbConnection = new OleDbConnection();
        }

        public bool IsMemDBEnabled
        {
            get
            {
                // The property must equal "true" exactly, since string == compares
                // case-sensitively, so "True" does not count; a table name must also be set.
                return _deviceDataProvider != null &&
                    _deviceDataProvider.GetModelDBProperty("UseMessageMemDB") == "true" &&
                    _tableName != null;
            }
        }

        /// <summary>
        /// check and create the application data folder
        /// </summary>
        public void checkDefaultFolderandFiles()
        {
            // CreateDirectory also creates any missing parent folders.
            string strPath = PimsEnvironment._appDataPath;

            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }
        }

        public void OpenDB(string filePath)
        {
            // In memory-DB mode no file is opened and filePath is ignored; only the column list is
            // built.
            if (IsMemDBEnabled)
            {
                InitColumnArray();
            }
            else
            {
                // A missing file or a bad provider is logged and swallowed, so the caller cannot
                // tell here whether the connection opened; OpenMDBFormat reports that through its
                // return value.
                try
                {
                    _dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source="
                        + filePath;
                    _dbConnection.Open();
                }
                catch (Exception e)
                {
                    Log("Device Mirror DB가 없거나 DB핸들의 오류가 발생하였습니다" + _dbConnection.ConnectionString + e);
                }
            }
        }

        private void InitColumnArray()
        {
            string key = string.Empty;

            // Only the MEMO table, in any letter case, has a schema key; any other name returns
            // and leaves _columnArray as it was. ToUpper would throw on a null name, but OpenDB
            // reaches this only when IsMemDBEnabled, which requires _tableName to be set.
            switch (_tableName.ToUpper())
            {
                case "MEMO":
                    key = "Memo.schema.MEMOS.createTable";
                    break;
                default:
                    return;
            }

            if (!string.IsNullOrEmpty(key))
            {
                // A null schema from the provider yields a null _columnArray.
                _columnArray = MakeSchemaArray(_deviceDataProvider.GetModelDBProperty(key));
            }
        }

        /// <summary>
        /// schema를 array로
        /// </summary>
        /// <param name="schema"></param>
        /// <returns></returns>
        private string[] MakeSchemaArray(string schema)
        {
            if (schema == null) return null;

            string[] schemaArray = null;

            char[] splitChar = { ',' };

            // remove enter and tab
            schema = schema.Replace(",\r\n", ",");
            // These replacements join lines that break after a comma, with or without a trailing
            // space or tab, so each column definition sits between commas.
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");
            schema = schema.Replace("\t", " ");
            schema = schema.Replace(", ", ",");
            // Remaining carriage returns are dropped; a bare "\n" survives here, but the Trim
            // below removes it at the ends of a definition.
            schema = schema.Replace("\r", null);
            schema = schema.TrimStart(' ');

            string replaceKey = " ";
            // Each pass replaces every non-overlapping run of the current key, from one up to
            // twenty spaces, with a single space, narrowing the gap between a column name and its
            // type.
            for (int i = 0; i < 20; i++)
            {
                schema = schema.Replace(replaceKey, " ");
                replaceKey = replaceKey + " ";
            }

            // Example: "TITLE TEXT,\r\nDETAIL MEMO" becomes "TITLE TEXT,DETAIL MEMO", splits into
            // two definitions, and yields {"ID","SUID","TITLE","DETAIL"}. An empty schema splits
            // into one empty string, giving {"ID","SUID",""}.
            string[] strArray = schema.Split(splitChar);
            // plus 2 is for ID and SUID column
            schemaArray = new string[strArray.Length + 2];

            int cnt = 0;
            schemaArray.SetValue("ID", cnt++);
            schemaArray.SetValue("SUID", cnt++);

            // because there is no ID and SUID column in MDB schema, it starts from 2th column
            foreach (string str in strArray)
            {
                // After Trim, the first space-separated word is the column name; the type and
                // anything after it are dropped.
                string[] pairString = str.Trim().Split(' ');
                // index 0 is the column name
                schemaArray.SetValue(pairString[0], cnt++);
            }

            return schemaArray;
        }

        public bool OpenMDBFormat(string filePath)
        {
            try
            {
                // Uses the same Jet 4.0 provider string as OpenDB, but a failure returns false
                // instead of passing silently.
                _dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source="
                    + filePath;
                _dbConnection.Open();
            }
            catch (Exception e)
            {
                Log("Guest DB가 없거나 DB핸들의 오류가 발생하였습니다" + _dbConnection.ConnectionString + e);
                return false;
            }

            return true;
        }
        

        public void CloseDB()
        {
            // In memory-DB mode OpenDB opened nothing, so there is nothing to close.
            if (IsMemDBEnabled)
            {
                return;
            }

            _dbConnection.Close();
        }

        public string CreateItemToMirrorDB(Data.MemoItem memoItem, bool supportDateTime)
        {
            string insertStatement = "";
            if (supportDateTime)
            {
                // Only the content is escaped. The timestamp is the local time at the call in
                // year-month-day hour:minute:second form, and no ID is written.
                insertStatement = "INSERT INTO MEMOS(CREATE_DATE, DETAIL) VALUES ('"
                    + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "','"
                    + MakeInsertableString(memoItem.Content) + "')";
            }
            else
            {
                insertStatement = "INSERT INTO MEMOS(DETAIL) VALUES ('"
                    + MakeInsertableString(memoItem.Content) + "')";
            }
            return insertStatement;
        }

        public string UpdateItemToMirrorDB(Data.MemoItem memoItem, bool supportDateTime)
        {
            string updateStatement = "";
            if (supportDateTime)
            {
                // The row is chosen by RecordID, written unquoted as a number. CreateDate is
                // written back as the stored string rather than the current time.
                updateStatement = String.Format("Update MEMOS set CREATE_DATE = '{0}', DETAIL = '{1}' where id = {2}",
                            MakeInsertableString(memoItem.CreateDate), MakeInsertableString(memoItem.Content), memoItem.RecordID);
            }
            else
            {
                updateStatement = String.Format("Update MEMOS set  DETAIL = '{0}' where id = {1}",
                            MakeInsertableString(memoItem.Content), memoItem.RecordID);
            }
            return updateStatement;
        }

        private string MakeInsertableString(string strString)
        {
            // Null comes back as it is. "it's" becomes "it''s", the SQL escape for a single quote.
            int iFind = strString == null ? -1 : strString.IndexOf("'");
            if (-1 == iFind) return strString;

            string strRet = strString;
            strRet = strString.Replace("'", "''");
            return strRet;
        }

        public bool GetNmfItems(ref MemoItems itemList)
        {
            try
            {
                // Because itemList is passed by ref, a null argument is replaced by a new
                // collection the caller receives; otherwise the existing one is emptied and its
                // flags are reset before refilling.
                if (itemList == null)
                {
                    itemList = new MemoItems();
                }
                else
                {
                    itemList.Items.Clear();
                    itemList.ClearFlags();
                }

                string strSelect = "SELECT * FROM MEMOS";

                OleDbCommand selectCommand = new OleDbCommand(strSelect, _dbConnection);
                OleDbDataReader reader = null;

                // CloseConnection makes closing this reader also close _dbConnection.
                reader = selectCommand.ExecuteReader(CommandBehavior.CloseConnection);

                while (reader.Read())
                {
                    MemoItem memoItem = new MemoItem();
                    memoItem.SupportCreateDate = true;

                    // ID
                    string value = reader["ID"].ToString();
                    int valueId;
                    // A non-numeric or empty ID becomes 0.
                    if (int.TryParse(value, out valueId))
                    {
                        memoItem.RecordID = valueId;

                    }
                    else
                    {
                        memoItem.RecordID = 0;
                    }

                    // Create Date
                    value = reader["CREATE_DATE"].ToString();
                    DateTime outValue;
                    // A parseable date is kept as its original text, not reformatted; an
                    // unparseable or empty one is replaced by the current local time in the
                    // default format.
                    if (DateTime.TryParse(value, out outValue))
                    {
                        memoItem.CreateDate = value;

                    }
                    else
                    {
                        memoItem.CreateDate = System.DateTime.Now.ToString();
                    }

                    // Content
                    memoItem.Content = reader["DETAIL"].ToString();

                    // attribute Lock
                    value = reader["ATTRIBUTE"].ToString();
                    // Only the exact value "LOCK" marks a memo as locked, and locked memos are
                    // read but not added to the list.
                    if (value != null && value.Length > 0 && value == "LOCK")
                    {
                        memoItem.IsLock = true;
                    }
                    else
                    {
                        memoItem.IsLock = false;
                    }

                    //Locked 된 메모는 보여주지 않는다.
                    if (memoItem.IsLock == false)
                    {
                        itemList.Items.Add(memoItem);
                    }
                }

                return true;

            }
            catch (Exception e)
            {
                // Rows added before the failure stay in itemList, so a false result can come with
                // a partial list.
                Log("[Service][MemoDBHandler]" + e.ToString());

                return false;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Log Writer
        /// </summary>
        /// <param name="msg">Message</param>
        private void Log(string msg)
        {
            // Every message goes to the shared logger with the fixed value 3 as its second
            // argument.
            Kies.Common.Util.OBRARENLogger.Log(msg, 3);
        }

        #endregion
    }
}
