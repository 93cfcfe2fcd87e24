/*
 * Loads SMemo items from a device table, works out which items were added and deleted between two
 * snapshots, and writes those changes back to the device. LoadDataFromDB builds items from
 * field/value pairs and keeps only those whose location file exists and lacks the lock marker.
 * MakeChangeLog fills a SMemoCompareResult through MakeDeltaData and sets _totalCount.
 * SaveDataToDB stores the added items locally through AddItems, which gives them RecordIDs, and
 * RequestSaveToDENG then sends deletes, adds and updates to the device provider. That call needs
 * SaveDataToDB to have run first on the same change log, because the added RecordIDs and
 * bSupportConvertSmemo1 are set there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows;
using System.IO;
using System.Data.OleDb;
using Kies.Common.Util;
using Kies.Common.Multimedia;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Interface.Device;


namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    public class SMemoDeviceDataStore : PimsDeviceDataStoreBase<SMemoItems>
    {
        /// <summary>
        /// Next ID handed out by the file-based CreateSMemoItem; AddItems resets it to -1 so that
        /// the first insert of each batch reads the table's last ID.
        /// </summary>
        private int _lastIndex;

        /// <summary>
        /// Set by SaveDataToDB when the device profile reports TRUE for this capability;
        /// RequestSaveToDENG then sends one extra finish acknowledgement. Once true, it stays true
        /// for the life of this store.
        /// </summary>
        private bool bSupportConvertSmemo1 = false;

        /// <summary>
        /// Change log built by MakeChangeLog and passed, typed as object, to SaveDataToDB and
        /// RequestSaveToDENG.
        /// </summary>
        public class SMemoCompareResult
        {
            public List<SMemoItem> added;
            public List<SMemoItem> deleted;
            public List<SMemoItem> updated;

            public SMemoCompareResult()
            {
                added = new List<SMemoItem>();
                deleted = new List<SMemoItem>();
                updated = new List<SMemoItem>();
            }
        }

        public SMemoDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE itemType)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            _categoryType = itemType;
        }

        internal override object MakeChangeLog(SMemoItems oldData, SMemoItems newData)
        {
            SMemoCompareResult result = new SMemoCompareResult();
            MakeDeltaData(oldData, newData, result.added, result.updated, result.deleted);

            // When nothing changed, the method returns null instead of an empty result object.
            if (result.added.Count == 0 && result.deleted.Count == 0 && result.updated.Count == 0)
            {
                return null;
            }

            // Example: 2 added, 0 updated and 1 deleted give 3; SaveDataToDB may add one more for
            // the finish acknowledgement.
            _totalCount = result.added.Count + result.updated.Count + result.deleted.Count;

            return result;
        }

        public override bool LoadDataFromDB(ref SMemoItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            data = new SMemoItems();

            // The document root defaults to /mnt/sdcard. It is replaced by the value of the
            // Calendar profile's field 589935 when that field exists and is non-empty, and every
            // SMemolink below is built against this root.
            IDeviceProfile UiInfo = _connection.Parent.GetDeviceProfile("Calendar");
            string docecode = "/mnt/sdcard";
            if (UiInfo != null)
            {
                DataFieldInfo currentCalendartype = UiInfo.GetFieldInfo(589935);
                if (currentCalendartype != null)
                {
                    string currenttype = currentCalendartype.value.ToString();
                    if (!String.IsNullOrEmpty(currenttype))
                    {
                        docecode = currentCalendartype.value.ToString();
                    }
                }
            }

            // Each returned item holds one row as a list of name/value properties; names not
            // handled in the switch are ignored.
            List<IDataItem> elemList = GetFieldValuePairListFromTable("SMEMO", "SMEMO", Debug_TableState.table_load_after);

            int index;

            try
            {
                foreach (IDataItem elem in elemList)
                {
                    List<IProperty> fieldValuePairList = (List<IProperty>)elem.PropertyList;

                    SMemoItem item = new SMemoItem();

                    bool IsLockItem = false;

                    for (int k = 0; k < fieldValuePairList.Count; k++)
                    {
                        // Each value is cast to string, so a non-string value throws, and the
                        // outer catch makes the whole load return false.
                        string value = (string)(fieldValuePairList[k].Value);
                        switch (fieldValuePairList[k].Name)
                        {
                            case "SUID":
                                // A SUID that does not parse becomes 0.
                                item.RecordID = Int32.TryParse(value, out index) ? index : 0;
                                break;
                            case "CREATE_DATE":
                                item.CreateDate = value;
                                break;
                            case "MODIFY_DATE":
                                item.ModifiedDate = value;
                                break;
                            case "DATA_PATH":
                                // DATA_PATH holds paths separated by ';', and the loop stops at
                                // the first empty segment: "a;b;" yields two links, but "a;;b"
                                // yields only one.
                                string[] paths = value.Split(';');
                                foreach (String path in paths)
                                {
                                    if (path.Length == 0)
                                        break;

                                    SMemolink link = new SMemolink(path, docecode);
                                    item.FilePath.Add(link);
                                }
                                break;
                            case "LOCATION":
                                item.Location = value;

                                // Only a LOCATION that points at an existing file can make the
                                // item loadable; if the file is missing or the row has no
                                // LOCATION, IsLockItem stays false and the item is dropped.
                                if (File.Exists(item.Location))
                                {
                                    FileStream fopen = File.OpenRead(item.Location);
                                    string origin = "";
                                    // The whole file is read at once. Its raw bytes are kept
                                    // Base64-encoded in LocationDecode and are also decoded with
                                    // the system default encoding for the marker check.
                                    byte[] location_ = new byte[fopen.Length];
                                    fopen.Read(location_, 0, location_.Length);
                                    try
                                    {
                                        origin = Encoding.Default.GetString(location_);
                                        item.LocationDecode = Convert.ToBase64String(location_);
                                        fopen.Close();

                                    }
                                    catch (Exception e)
                                    {
                                        Log(e.ToString());
                                    }

                                    // Removing NUL, newline, tab and carriage return characters
                                    // lets the marker match even when these characters appear
                                    // inside it.
                                    origin = origin.Replace("\0", "");
                                    origin = origin.Replace("\n", "");
                                    origin = origin.Replace("\t", "");
                                    origin = origin.Replace("\r", "");

                                    // IsLockItem is set to true when the text lacks
                                    // <IsLock>1</IsLock>; an item whose file contains the marker
                                    // is logged and left out of data.
                                    if (!origin.Contains("<IsLock>1</IsLock>"))
                                    {
                                        IsLockItem = true;
                                    }
                                    else
                                    {
                                        Log("[SMemo]<IsLock>1</IsLock>" + item.Location);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }

                    if (IsLockItem == true)
                    {
                        data.Items.Add(item);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the load and returns false; items already added stay in data.
                Log(e.ToString());
                return false;
            }
            return true;
        }

        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            SMemoCompareResult compareResult = changeLog as SMemoCompareResult;

            if (compareResult.added.Count == 0
                && compareResult.updated.Count == 0
                && compareResult.deleted.Count == 0)
            {
                // An empty change log, or a failure in AddItems, returns false before _leftCount
                // is set.
                return false;
            }

            // Added items are written first so that each gets the RecordID that RequestSaveToDENG
            // later sends to the device.
            if (AddItems(compareResult.added) == false)
            {
                return false;
            }

            if (null != DeviceHelper)
            {
                Log("[SMEMO] bSupportConvertSmemo1 DeviceHelper");

                // The value is compared to TRUE ignoring case; on a match, the finish
                // acknowledgement counts as one more step in _totalCount.
                string sFuncValue = DeviceHelper.Device.GetPropertyValueFromProfile("Contents", 2162690);

                if (!String.IsNullOrEmpty(sFuncValue) && sFuncValue.ToUpper() == "TRUE")
                {
                    Log("[SMEMO] bSupportConvertSmemo1 support" + sFuncValue);
                    bSupportConvertSmemo1 = true;
                    _totalCount++;
                }
            }

            // _leftCount starts equal to the total number of steps counted for this save.
            _leftCount = _totalCount;

            return true;
        }

        #region -- Save Part ---
        /// <summary>
        /// Sends the change log in up to three provider sessions, in the order deletes, adds,
        /// updates. Each session is opened with StartSession and the item count and closed with
        /// EndSession, and an empty list opens no session. Every request uses
        /// OnResponseSaveInternal as its callback, and _onResponseSave is stored before any request
        /// goes out.
        /// </summary>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            _onResponseSave = onResponseSave;

            SMemoCompareResult compareResult = changeLog as SMemoCompareResult;

            ulong sessionId = 0;
            if (compareResult.deleted.Count > 0)
            {
                sessionId = _deviceDataProvider.StartSession(2u, (uint)compareResult.deleted.Count, OnResponseSaveInternal);
                foreach (SMemoItem item in compareResult.deleted)
                {
                    if (worker != null)
                    {
                        if (worker.CancellationPending == true)
                        {
                            // Cancellation is checked before each request and throws out of the
                            // method, so EndSession is not called for the session that is in
                            // progress.
                            throw new ApplicationException("CanceledByUser");
                        }
                    }

                    _deviceDataProvider.DeleteItem(((uint)item.RecordID), OnResponseSaveInternal);
                }
                _deviceDataProvider.EndSession(sessionId, OnResponseSaveInternal);
            }

            if (compareResult.added.Count > 0)
            {
                sessionId = _deviceDataProvider.StartSession(0u, (uint)compareResult.added.Count, OnResponseSaveInternal);
                {
                    // Added items are sent from last to first, using the RecordIDs that AddItems
                    // assigned during SaveDataToDB.
                    for (int i = compareResult.added.Count - 1; i >= 0; i--)
                    {
                        if (worker != null)
                        {
                            if (worker.CancellationPending == true)
                            {
                                throw new ApplicationException("CanceledByUser");
                            }
                        }

                        _deviceDataProvider.SaveItemInDevice(((uint)compareResult.added[i].RecordID), OnResponseSaveInternal);
                    }
                }
                _deviceDataProvider.EndSession(sessionId, OnResponseSaveInternal);
            }

            if (compareResult.updated.Count > 0)
            {
                sessionId = _deviceDataProvider.StartSession(1u, (uint)compareResult.updated.Count, OnResponseSaveInternal);
                foreach (SMemoItem item in compareResult.updated)
                {
                    if (worker != null)
                    {
                        if (worker.CancellationPending == true)
                        {
                            throw new ApplicationException("CanceledByUser");
                        }
                    }

                    _deviceDataProvider.UpdateItem(((uint)item.RecordID), OnResponseSaveInternal);
                }
                _deviceDataProvider.EndSession(sessionId, OnResponseSaveInternal);
            }

            // Sent once, after all sessions, and only when SaveDataToDB found the profile flag.
            if (bSupportConvertSmemo1)
            {
                Log("[Smemo]AckSMemoFinsih");
                _deviceDataProvider.AckSMemoFinsih(OnResponseSaveInternal);
            }

            // Returns true as soon as all requests have been issued; their results go to
            // OnResponseSaveInternal.
            return true;
        }
        #endregion


        #region -- Left Private block ---
        private string _tableName = "SMEMO";

        /// <summary>
        /// True only when a provider exists and its model property UseMessageMemDB is exactly
        /// "true". AddItems reads this property several times, so the provider is queried on each
        /// read.
        /// </summary>
        public bool IsMemDBEnabled
        {
            get
            {
                return
                    _deviceDataProvider != null &&
                    _deviceDataProvider.GetModelDBProperty("UseMessageMemDB") == "true" &&
                    _tableName != null;
            }
        }

        /// <summary>
        /// Records queued by the in-memory CreateSMemoItem until the last added item arrives; then
        /// they are inserted as one batch and the list is cleared.
        /// </summary>
        private List<MemDBRecord> InsertItemList = new List<MemDBRecord>();

        private String[] _columnArray;
        /// <summary>
        /// Builds _columnArray from the createTable schema text in the model DB properties; if that
        /// property is missing, _columnArray is null.
        /// </summary>
        private void InitColumnArray()
        {
            string schemaName = "SMemo.schema.SMEMO.createTable";
            if (!string.IsNullOrEmpty(schemaName))
            {
                _columnArray = MakeSchemaArray(_deviceDataProvider.GetModelDBProperty(schemaName));
            }
        }

        /// <summary>
        /// Turns a column-definition list into column names, with ID and SUID placed first.
        /// Example: "TITLE TEXT,\r\n  BODY TEXT" becomes "TITLE TEXT,BODY TEXT" after the
        /// replacements, and the method returns [ID, SUID, TITLE, BODY].
        /// </summary>
        private String[] MakeSchemaArray(string schema)
        {
            if (schema == null)
            {
                return null;
            }

            String[] schemaArray = null;

            char[] splitter = { ',' };

            // Line breaks after commas, with an optional space or tab, are folded away so that a
            // schema written one column per line splits the same way as a single-line one.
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

            string del = " ";
            // Each pass replaces runs of one more space with a single space, for run lengths up to
            // 20, so runs of spaces shrink before every field is split on spaces.
            for (int i = 0; i < 20; ++i)
            {
                schema = schema.Replace(del, " ");
                del = del + " ";
            }

            String[] info = schema.Split(splitter);

            // The two extra slots hold ID and SUID ahead of the parsed fields.
            schemaArray = new String[info.Length + 2];
            int count = 0;

            schemaArray.SetValue("ID", count++);
            schemaArray.SetValue("SUID", count++);

            foreach (String field in info)
            {
                String[] temp = field.Trim().Split(' ');
                // Only the first word of each field, the column name, is kept; the type and
                // constraints are dropped.
                schemaArray.SetValue(temp[0], count);
                count++;
            }

            return schemaArray;
        }

        /// <summary>
        /// Numbers the added items one after another from the first entry of CurentNumList: with a
        /// first entry of 40 and three items, they get 41, 42 and 43. Only that first entry is ever
        /// read, and an empty list with a non-empty Data throws ArgumentOutOfRangeException.
        /// </summary>
        public void ItemIDUpdate(List<SMemoItem> Data, List<int> CurentNumList)
        {
            int itemcount = 0;
            int DBcount = 0;
            int curnum = 0;

            foreach (SMemoItem smemoItem in Data)
            {
                if (itemcount == 0)
                {
                    curnum = CurentNumList[DBcount++];

                    itemcount++;
                }

                curnum++;

                smemoItem.RecordID = curnum;
            }
        }

        /// <summary>
        /// Stores the added items either in the local data file or in the provider's in-memory
        /// table, and gives each one a RecordID. The file path reopens the database when
        /// CurrentDBState reads 0 and takes IDs from the table's last ID upward. The in-memory path
        /// queues every item, keeps the commit number and numbers the items through ItemIDUpdate.
        /// Any exception returns false.
        /// </summary>
        private bool AddItems(List<SMemoItem> changeLogAddedItems)
        {
            _lastIndex = -1;

            int addItemConut = 0;
            int CurntLastRecord = -1;
            List<int> CurrentNumList = new List<int>();

            // Example: connection ID 42 gives 00000042.dat in the application data folder.
            string filename = String.Format("{0:D8}.dat", _connection.DeviceConnectionID);
            PIMSDBHandler db = new PIMSDBHandler();
            string filepath = PimsEnvironment._appDataPath + "\\" + filename;

            try 
            {
                if (IsMemDBEnabled)
                {
                    InitColumnArray();
                }
                else
                {
                    db.OpenDB(filepath);
                }

                foreach (SMemoItem item in changeLogAddedItems)
                {
                    if (!IsMemDBEnabled)
                    {
                        if (db.CurrentDBState() == 0)
                        {
                            db.OpenDB(filepath);
                        }
                        item.RecordID = CreateSMemoItem(db, item, _connection);
                    }
                    else
                    {
                        // Only the call for the last item can return something other than -1, so
                        // CurrentNumList gets at most one entry.
                        int CurCount = CreateSMemoItem(item, _connection, changeLogAddedItems.Count, ++addItemConut);
                        if (CurCount != -1)
                        {
                            if (CurntLastRecord != CurCount)
                            {
                                CurntLastRecord = CurCount;
                                CurrentNumList.Add(CurntLastRecord);
                            }
                        }
                    }
                }
                db.CloseDB();

                if (IsMemDBEnabled)
                {
                    ItemIDUpdate(changeLogAddedItems, CurrentNumList);
                }
                else
                {
                    db.CloseDB();
                }
            }
            catch (Exception e)
            {
                e.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs the INSERT built by SMemoItem.CreateSMemoQuery and returns a RecordID, rethrowing
        /// on failure. If the table's last ID reads 10 after the first insert, three inserts return
        /// 10, 11 and 12.
        /// </summary>
        private int CreateSMemoItem(PIMSDBHandler db, SMemoItem item, IDeviceConnection connection)
        {
            string input = SMemoItem.CreateSMemoQuery(item, connection);

            try
            {
                if (!db.ExecuteQuery(input))
                    throw new InvalidOperationException("SMEMO insert failed");
            }
            catch (Exception e)
            {
                Log(e.ToString());
                // On failure the exception is passed on, so AddItems returns false.
                throw;
            }

            if (_lastIndex == -1)
            {
                _lastIndex = (int)db.GetLastIDFromTable("SMEMO");
            }

            return _lastIndex++;
        }


        /// <summary>
        /// Queues a record built from SMemoItem.Fields and SMemoItem.Values, which are read right
        /// after CreateSMemoQuery runs for this item. When curentcount equals maxcount, it inserts
        /// the whole queue and returns InsertRecord's result; earlier calls return -1.
        /// </summary>
        private int CreateSMemoItem(SMemoItem item, IDeviceConnection connection, int maxcount, int curentcount)
        {
            int CommitRecordNumber = -1;

            MemDBTable dbTable = _deviceDataProvider.GetMemDBTable(_tableName);

            string smemo = SMemoItem.CreateSMemoQuery(item, connection);

            MemDBRecord insertItem = dbTable.NewRecord(0, SMemoItem.Fields, SMemoItem.Values);

            InsertItemList.Add(insertItem);

            if (maxcount == curentcount)
            {
                CommitRecordNumber = dbTable.InsertRecord(InsertItemList);
                InsertItemList.Clear();
            }

            return CommitRecordNumber;
        }

        /// <summary>
        /// Fills addedData with new items whose RecordID does not appear in oldData, and
        /// deletedData with old items whose RecordID does not appear in newData. updatedData is
        /// left as passed in, and the method always returns true. Example: old IDs {1,2,3} and new
        /// IDs {2,3,4} give added [4] and deleted [1].
        /// </summary>
        private bool MakeDeltaData(SMemoItems oldData, SMemoItems newData, List<SMemoItem> addedData, List<SMemoItem> updatedData, List<SMemoItem> deletedData)
        {
            Log("");

            // added and deleted in this function
            List<SMemoItem> added = addedData;
            List<SMemoItem> deleted = deletedData;
            bool found = false;

            // copy old Data
            int loopcount = 0;

            // deleted starts with every old item, and matched items are removed below.
            foreach (SMemoItem oldItem in oldData.Items)
            {
                deleted.Add(oldItem);

            }

            foreach (SMemoItem newItem in newData.Items)
            {
                // check added item
                found = false;
                // loopcount counts matches; once it equals the number of old items, later new
                // items are treated as added without any search.
                if (loopcount < oldData.Items.Count) // 비교할 항목이 있으면.
                {
                    foreach (SMemoItem oldItem in oldData.Items)
                    {
                        if (newItem.RecordID == oldItem.RecordID)
                        {
                            found = true;
                            loopcount++;
                            break;
                        }

                    }
                }

                if (found == false)
                {
                    added.Add(newItem);
                }

            }
            // check deleted item
            foreach (SMemoItem oldItem in oldData.Items)
            {
                foreach (SMemoItem newItem in newData.Items)
                {
                    if (oldItem.RecordID == newItem.RecordID)
                    {
                        deleted.Remove(oldItem);

                        break;
                    }
                }

                // The outer loop stops early once every old item has been matched and removed.
                if (deleted.Count == 0)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// No completion work is done here; the method just reports success.
        /// </summary>
        internal override bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev)
        {
            return true;
        }

        #endregion
    }
}
