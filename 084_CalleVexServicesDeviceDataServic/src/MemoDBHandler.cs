/*
 * Opens a Jet OLE DB database file through one shared OleDbConnection, builds SQL text for
 * inserting and updating rows of the MEMOS table, and reads that table into a MemoItems list. Both
 * constructors first make sure the application data folder exists, then create a connection that
 * is not yet open. A caller opens a file with OpenDB or OpenMDBFormat, runs GetNmfItems, and
 * closes with CloseDB. The query builders never touch the connection. Open and read failures are
 * logged rather than thrown.
 */
using System;
using System.Data.OleDb;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Util;


namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class MemoDBHandler
    {
        #region construct
        public MemoDBHandler()
        {
            checkDefaultFolderandFiles();
            _dbConnection = new OleDbConnection();
        }

        public MemoDBHandler(IDeviceConnection connection, string tableName)
        {
            checkDefaultFolderandFiles();
            _deviceConnection = connection;
            _dbConnection = new OleDbConnection();

        }

        #endregion
        #region function

        /// <summary>
        /// Creates the application data folder only when it is missing, so repeated calls do
        /// nothing further.
        /// </summary>
        public void checkDefaultFolderandFiles()
        {
            string eclFolder = PimsEnvironment._appDataPath;
            if (!System.IO.Directory.Exists(eclFolder))
            {
                System.IO.Directory.CreateDirectory(eclFolder);
            }
        }

        public void OpenDB(string filePath)
        {
            try
            {
                // Setting ConnectionString or calling Open on a connection that is already open
                // throws, so CloseDB must come between opens. Any such failure is only logged
                // here, so the caller gets no signal; OpenMDBFormat reports the outcome instead.
                _dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filePath;
                _dbConnection.Open();
            }
            catch (Exception ex)
            {
                Log("Device Mirror DB가 없거나 DB핸들의 오류가 발생하였습니다" + _dbConnection.ConnectionString +  ex);
            }
        }

        /// <summary>
        /// Uses the same connection string and steps as OpenDB, but returns false after logging a
        /// failure and true once the connection is open.
        /// </summary>
        public bool OpenMDBFormat(string filePath)
        {
            try
            {
                _dbConnection.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + filePath;
                _dbConnection.Open();
            }
            catch (Exception ex)
            {
                Log("Guest DB가 없거나 DB핸들의 오류가 발생하였습니다" + _dbConnection.ConnectionString + ex);
                return false;
            }
            return true;
        }

        public void CloseDB()
        {
            _dbConnection.Close();
        }

        public string CreateItemToMirrorDB(MemoItem memoItem, bool supportDateTime)
        {
            string query = "";

            if (supportDateTime)
            {
                // CREATE_DATE takes DateTime.Now, formatted by the current culture, not
                // memoItem.CreateDate.
                query = "INSERT INTO MEMOS(CREATE_DATE, DETAIL) VALUES ('" + DateTime.Now + "','" + MakeInsertableString(memoItem.Content) + "')";
            }
            else
            {
                query = "INSERT INTO MEMOS(DETAIL) VALUES ('" + MakeInsertableString(memoItem.Content) + "')";
            }

            return query;
        }

        /// <summary>
        /// Returns UPDATE text for the row whose id equals RecordID, inserted unquoted as a number.
        /// CREATE_DATE is written from CreateDate only when supportDateTime is true.
        /// </summary>
        public string UpdateItemToMirrorDB(MemoItem memoItem, bool supportDateTime)
        {
            string query;
            if (supportDateTime)
            {
                query = string.Format("Update MEMOS set CREATE_DATE = '{0}', DETAIL = '{1}' where id = {2}",
                                memoItem.CreateDate, MakeInsertableString(memoItem.Content), memoItem.RecordID);
            }
            else
            {
                query = string.Format("Update MEMOS set  DETAIL = '{0}' where id = {1}",
                                MakeInsertableString(memoItem.Content), memoItem.RecordID);
            }
            return query;
        }

        /// <summary>
        /// Rewrites each apostrophe as '+"'"+' so that, inside the query's single quotes, the text
        /// becomes concatenated pieces with the apostrophe supplied by a double-quoted literal. For
        /// example, it's becomes it'+"'"+'s. Null input is returned as null, and it then
        /// concatenates as empty text.
        /// </summary>
        private string MakeInsertableString(string strString)
        {
            int index = strString == null ? -1 : strString.IndexOf("'");

            if (index == -1)
                return strString;

            string sTemp = strString;
            sTemp = strString.Replace("'", "'+\"'\"+'");

            return sTemp;
        }

        #region irrelave
        /// <summary>
        /// Needs an open connection. A null itemList is created; otherwise its items and flags are
        /// cleared first. Any exception, including a missing column, is logged and returns false.
        /// </summary>
        public bool GetNmfItems(ref MemoItems itemList)
        {
            try
            {
                if (itemList == null)
                {
                    itemList = new MemoItems();
                }
                else
                {
                    itemList.Items.Clear();
                    itemList.ClearFlags();
                }

                string query = "SELECT * FROM MEMOS";
                OleDbCommand _dbCmd = new OleDbCommand(query, _dbConnection);
                OleDbDataReader _dbReader = null;
                // CloseConnection makes the connection close when this reader is closed.
                _dbReader = _dbCmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                while (_dbReader.Read())
                {
                    MemoItem item = new MemoItem();
                    item.SupportCreateDate = true;

                    // A non-numeric ID falls back to 0, so several rows can share RecordID 0.
                    string sValue = _dbReader["ID"].ToString();
                    int iValue;
                    if (int.TryParse(sValue, out iValue))
                    {
                        item.RecordID = iValue;
                    }
                    else
                    {
                        item.RecordID = 0;
                    }

                    sValue = _dbReader["CREATE_DATE"].ToString();
                    DateTime dateValue;

                    // A parsable date keeps its original text; an unparsable or empty date is
                    // replaced by the current time.
                    if (DateTime.TryParse(sValue, out dateValue))
                    {
                        item.CreateDate = sValue;
                    }
                    else
                    {
                        item.CreateDate = DateTime.Now.ToString();
                    }
                    item.Content = _dbReader["DETAIL"].ToString();

                    sValue = _dbReader["ATTRIBUTE"].ToString();

                    // Only the exact text LOCK marks a memo as locked. Locked memos are read but
                    // never added to the list.
                    if (sValue != null && sValue.Length > 0 && sValue == "LOCK")
                    {
                        item.IsLock = true;
                    }
                    else
                    {
                        item.IsLock = false;
                    }

                    if (item.IsLock == false)
                    {
                        itemList.Items.Add(item);
                    }
                }

                return true;
            }
            catch (Exception e_)
            {
                Log("[Service][MemoDBHandler]" + e_.ToString());
                return false;
            }
        }

        #endregion
        #endregion
        #region variable
        private OleDbConnection _dbConnection;
        private IDeviceConnection _deviceConnection;

        #endregion

        #region extrafunction
        private void Log(string msg)
        {
            OBRARENLogger.Log(msg, 3);
        }
        #endregion
    }
}
