/*
 * Loads memo rows from the local PIMS store into a Data.MemoItems list and turns an old and a new
 * list into added, updated and deleted sets. It then writes those sets to the store and on to the
 * device. The store is either an in-memory table from the device data provider, used while
 * IsMemDBEnabled holds, or a .dat database file named after the connection; AddItems and
 * UpdateItems pick between them on each call. RequestSaveToDENG sends per-item delete, add and
 * update sessions. SaveDataByMTP and SaveDataByImportMTP first write to the store so that added
 * items get record IDs, then request one batch. Provider replies reach
 * OnResponseSaveInternalForMTP, which copies a bulk file to the device once LeftCount runs out,
 * and MTPTransferCallback then ends the transfer. State such as _worker, _totalCount,
 * ImportMTPTransfer and InsertItemList is shared between these calls, so a save route must set it
 * before its callbacks run.
 */
namespace Kies.Common.DeviceServiceLib.DeviceDataService
{
    using Kies.Common;
    using Kies.Common.DeviceServiceLib.DeviceManagement;
    using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
    using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
    using Kies.Interface.Device;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;

    public class MemoDeviceDataStore : PimsDeviceDataStoreBase<Data.MemoItems>
    {
        /// <summary>
        /// Set by SaveDataByMTP and SaveDataByImportMTP. The session start and end helpers read
        /// CancellationPending from it, so they must only run after one of those routes.
        /// </summary>
        private BackgroundWorker _worker;      // the save work that is running
        /// <summary>
        /// Overwritten by every session start and end call, so only the latest handle is kept.
        /// </summary>
        private ulong hSession;                // the data engine action of the MTP transfer step

        /// <summary>
        /// Name of the in-memory table fetched from the provider. IsMemDBEnabled also requires it
        /// to be non-null.
        /// </summary>
        private string _tableName = "MEMOS";
        /// <summary>
        /// Column names built by InitColumnArray: ID and SUID first, then the first word of each
        /// column definition in the schema.
        /// </summary>
        private string[] _columnArray;
        /// <summary>
        /// Next record ID on the file-database path. AddItems resets it to -1, so the first insert
        /// of each batch reads the table's last ID again.
        /// </summary>
        private int _lastIndex;
        /// <summary>
        /// False for SaveDataByMTP and true for SaveDataByImportMTP. The response handler and the
        /// transfer callback read it to choose the bulk file name and the end-transfer call.
        /// </summary>
        private bool ImportMTPTransfer;
        /// <summary>
        /// True only when a data provider exists, the parent connection's DCAProgID equals the
        /// given string exactly (ordinal, case-sensitive), and _tableName is set. It is worked out
        /// again on every access, and the cast throws if _connection is not an
        /// IDeviceConnectionInfo.
        /// </summary>
        public bool IsMemDBEnabled
        {
            get
            {
                string DCAProgID = ((IDeviceConnectionInfo)_connection).Parent.DCAProgID;
                return (_deviceDataProvider != null && DCAProgID == "QUAVILOR.DEVICESERVICE.DCA.DEVICEDATAKOREAMITSOBEX" && _tableName != null);
            }
        }
        /// <summary>
        /// Passed to UpdateMemoQuery on the file path. Nothing in this class sets it to anything
        /// but true.
        /// </summary>
        private bool SupportDateTime = true;
        /// <summary>
        /// Records waiting for the batched insert in the in-memory CreateMemoItem. It is cleared
        /// after each insert and again by UpdateItems.
        /// </summary>
        private List<MemDBRecord> InsertItemList = new List<MemDBRecord>();

        /// <summary>
        /// The base class takes the connection and store identifiers. The profile, two-phone mode
        /// and item type are kept here because loading and query building read them later.
        /// </summary>
        public MemoDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE itemType, TwoPhoneModeType twoPhoneMode, IDeviceProfile deviceProfile)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            this._deviceProfile = deviceProfile;
            this._twoPhoneMode = (TwoPhoneModeType)twoPhoneMode;
            this._categoryType = itemType;
        }

        /// <summary>
        /// Returns null when the two lists give no change, so callers can skip the save. Otherwise
        /// it sets _totalCount, which the save routes copy into _leftCount. Example: 2 added, 1
        /// updated and 3 deleted give _totalCount 6.
        /// </summary>
        internal override object MakeChangeLog(Data.MemoItems oldData, Data.MemoItems newData)
        {
            MemoCompareResult result = new MemoCompareResult();
            this.MakeDeltaData(oldData, newData, result.added, result.updated, result.deleted);
            if (((result.added.Count == 0) && (result.deleted.Count == 0)) && (result.updated.Count == 0))
            {
                return null;
            }
            this._totalCount = ((result.added.Count + result.updated.Count) + result.deleted.Count);
            return result;
        }

        /// <summary>
        /// data is replaced with a new list before anything is read, so the caller's old list is
        /// gone even when the method returns false. Each row becomes one MemoItem, and a row is
        /// left out when its MEMOTYPE marks it as unsupported.
        /// </summary>
        public override bool LoadDataFromDB(ref Data.MemoItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            data = new Data.MemoItems();
            data.SetProfileInfo(this._deviceProfile);
            // This call sits outside the try, so an exception from the table read reaches the
            // caller instead of giving false.
            List<IDataItem> itemValueList = base.GetFieldValuePairListFromTable("MEMO", "MEMOS", Debug_TableState.EXCEPTION);
            try
            {
                // Both counters are reset here and are raised only on the version 2 branch below.
                data.PictureMemoCount = 0;
                data.VoiceMemoCount = 0;
                foreach (IDataItem item in itemValueList)
                {
                    List<IProperty> propertyList = item.PropertyList;
                    Data.MemoItem memoItem = new Data.MemoItem();
                    // Each item starts as a normal text memo and keeps that type unless MEMOTYPE
                    // changes it. supported starts true, so a row with no MEMOTYPE property is
                    // kept.
                    memoItem.SupportCreateDate = data.SupportDateTime;
                    memoItem.MemoType = MemoEnumType.NORMAL_TEXT_MEMO;
                    bool supported = true;
                    for (int i = 0; i < propertyList.Count; i++)
                    {
                        // The cast throws if a value is not a string (null passes). The catch then
                        // logs the error and returns false.
                        string content = (string)propertyList[i].Value;
                        string propertyName = propertyList[i].Name;
                        if (propertyName != null)
                        {
                            int recordId;
                            if (propertyName == "ID")
                            {
                                // A missing or non-numeric ID becomes 0 instead of failing the
                                // row.
                                if (int.TryParse(content, out recordId))
                                {
                                    memoItem.RecordID = recordId;
                                }
                                else
                                {
                                    memoItem.RecordID = 0;
                                }
                                continue;
                            }
                            if (propertyName == "CREATE_DATE")
                            {
                                memoItem.CreateDate = content;
                                continue;
                            }
                            if (propertyName == "DETAIL")
                            {
                                memoItem.Content = content;
                                continue;
                            }
                            if (propertyName == "ATTRIBUTE")
                            {
                                // The item is locked only when the value equals
                                // Data.MemoItem.Memo_LOCK. Null, empty or any other value leaves
                                // it unlocked.
                                if ((content != null) && ((content.Length > 0) && (content == Data.MemoItem.Memo_LOCK)))
                                {
                                    memoItem.IsLock = true;
                                }
                                else
                                {
                                    memoItem.IsLock = false;
                                }
                                continue;
                            }
                            // Any property other than the five named here is ignored.
                            if (propertyName != "MEMOTYPE")
                            {
                                continue;
                            }
                            // An empty or unparsable MEMOTYPE leaves the default type and keeps
                            // the row.
                            if ((content != null) && (content.Length > 0))
                            {
                                int result = 0;
                                if (int.TryParse(content, out result))
                                {
                                    // For any version other than 2, value 1 becomes a home-mode
                                    // calling memo, kept only in Home mode or mode 0. Value 5
                                    // becomes a business-mode calling memo, kept only in Business
                                    // mode. Values 2, 3, 6 and 7 drop the row, and any other value
                                    // keeps the default type. Example: MEMOTYPE 5 with Home mode
                                    // sets supported to false, so the row is not added.
                                    if (data.MemoPhoneinfoVersion != 2)
                                    {
                                        if (result == 1)
                                        {
                                            if ((this._twoPhoneMode == TwoPhoneModeType.Home) || (this._twoPhoneMode == 0))
                                            {
                                                memoItem.MemoType = MemoEnumType.H_MODE_CALLING_TEXT_MEMO;
                                                continue;
                                            }
                                            supported = false;
                                            continue;
                                        }
                                        if (result == 5)
                                        {
                                            if (this._twoPhoneMode == TwoPhoneModeType.Business)
                                            {
                                                memoItem.MemoType = MemoEnumType.B_MODE_CALLING_TEXT_MEMO;
                                                continue;
                                            }
                                            supported = false;
                                            continue;
                                        }
                                        if ((((result == 2) || (result == 3)) || (result == 6)) || (result == 7))
                                        {
                                            supported = false;
                                            continue;
                                        }
                                        continue;
                                    }
                                    // Version 2 keeps a row only for value 0. Value 1 adds to
                                    // PictureMemoCount and 2 to 4 add to VoiceMemoCount. Every
                                    // non-zero value drops the row, whether it was counted or not.
                                    // Example: values 1, 3 and 0 give one picture, one voice and
                                    // one kept item.
                                    if (result != 0)
                                    {
                                        if (result == 1)
                                        {
                                            data.PictureMemoCount++;
                                        }
                                        else if ((result == 2) || ((result == 3) || (result == 4)))
                                        {
                                            data.VoiceMemoCount++;
                                        }
                                        supported = false;
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                    // Rows marked unsupported are read in full but never added to the list.
                    if (supported)
                    {
                        data.Items.Add(memoItem);
                    }
                }
            }
            catch (Exception exception)
            {
                // Items added before the failure stay in data, even though the caller is told the
                // load failed.
                this.Log(exception.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies only the added and updated items to the local store. Deleted items count toward
        /// the empty check but are not written here. A failed add stops the method before any
        /// update runs.
        /// </summary>
        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            MemoCompareResult result = changeLog as MemoCompareResult;
            if (((result.added.Count == 0) && (result.updated.Count == 0)) && (result.deleted.Count == 0))
            {
                return false;
            }
            if (!this.AddItems(result.added))
            {
                return false;
            }
            this.UpdateItems(result.updated);
            // The count left starts from the total that MakeChangeLog set.
            this._leftCount = this._totalCount;
            return true;
        }

        /// <summary>
        /// Sends the change set to the data engine in up to three sessions, always in this order:
        /// deletions, then additions, then updates. Each session is opened with StartSession, fed
        /// one call per item and closed with EndSession, and every provider call reports to
        /// OnResponseSaveInternal. Returns true once all requests have been issued, not when they
        /// complete.
        /// </summary>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            this._onResponseSave = onResponseSave;
            MemoCompareResult result = changeLog as MemoCompareResult;
            // Local handle; the hSession field is not used on this route.
            ulong hSession = 0;
            if (result.deleted.Count > 0)
            {
                // The first argument is 2 for deletions, 0 for additions and 1 for updates. The
                // second is the number of item calls that follow in the session.
                hSession = this._deviceDataProvider.StartSession(0x2, (uint)result.deleted.Count, new ActionResultHandler(this.OnResponseSaveInternal));
                foreach (Data.MemoItem item in result.deleted)
                {
                    // A pending cancel throws ApplicationException before the next item is sent.
                    // The same check guards the add and update loops.
                    if ((worker != null) && worker.CancellationPending)
                    {
                        throw new ApplicationException("CanceledByUser");
                    }
                    this._deviceDataProvider.DeleteItem((uint)item.RecordID, new ActionResultHandler(this.OnResponseSaveInternal));
                }
                this._deviceDataProvider.EndSession(hSession, new ActionResultHandler(this.OnResponseSaveInternal));
            }
            if (result.added.Count > 0)
            {
                hSession = this._deviceDataProvider.StartSession(0, (uint)result.added.Count, new ActionResultHandler(this.OnResponseSaveInternal));
                // Added items are sent from last to first. Example: with three added items the
                // indices run 2, 1, 0.
                for (int i = result.added.Count - 1; i >= 0; i--)
                {
                    if ((worker != null) && worker.CancellationPending)
                    {
                        throw new ApplicationException("CanceledByUser");
                    }
                    this._deviceDataProvider.SaveItemInDevice((uint)result.added[i].RecordID, new ActionResultHandler(this.OnResponseSaveInternal));
                }
                this._deviceDataProvider.EndSession(hSession, new ActionResultHandler(this.OnResponseSaveInternal));
            }
            if (result.updated.Count > 0)
            {
                hSession = this._deviceDataProvider.StartSession(1, (uint)result.updated.Count, new ActionResultHandler(this.OnResponseSaveInternal));
                foreach (Data.MemoItem updatedItem in result.updated)
                {
                    if ((worker != null) && worker.CancellationPending)
                    {
                        throw new ApplicationException("CanceledByUser");
                    }
                    this._deviceDataProvider.UpdateItem((uint)updatedItem.RecordID, new ActionResultHandler(this.OnResponseSaveInternal));
                }
                this._deviceDataProvider.EndSession(hSession, new ActionResultHandler(this.OnResponseSaveInternal));
            }
            return true;
        }

        /// <summary>
        /// Writes the added items to the local store and sets their RecordID. With IsMemDBEnabled,
        /// items are buffered and inserted in one batch, and ItemIDUpdate then numbers them.
        /// Otherwise each item is inserted into the connection's .dat file and takes the ID that
        /// CreateMemoItem returns. Any exception, including the one CreateMemoItem rethrows, is
        /// caught and turned into false.
        /// </summary>
        private bool AddItems(List<Data.MemoItem> changeLogAddedItems)
        {
            this._lastIndex = -1;
            int i = 0;
            int lastCreatedId = -1;
            List<int> createdIds = new List<int>();
            // Example: connection ID 42 gives 00000042.dat under the app data path. UpdateItems
            // builds the same path.
            string dbFileName = string.Format("{0:D8}.dat", ((IDeviceConnectionInfo)this._connection).DeviceConnectionID);
            PIMSDBHandler db = new PIMSDBHandler();
            string path = PimsEnvironment._appDataPath + @"\" + dbFileName;
            try
            {
                if (this.IsMemDBEnabled)
                {
                    // The column names are rebuilt for every batch from the model's schema
                    // property.
                    this.InitColumnArray();
                }
                else
                {
                    db.OpenDB(path);
                }
                foreach (Data.MemoItem item in changeLogAddedItems)
                {
                    if (!this.IsMemDBEnabled)
                    {
                        // When CurrentDBState returns 0, the file is opened again before the
                        // insert.
                        if (db.CurrentDBState() == 0)
                        {
                            db.OpenDB(path);
                        }
                        // The RecordID set here is the one SaveDataByMTP later reads from the
                        // first added item.
                        item.RecordID = this.CreateMemoItem(db, item, this._connection);
                    }
                    else
                    {
                        // ++i makes the counter 1-based, so the last item passes i equal to Count,
                        // and that call triggers the batch insert.
                        int createdId = this.CreateMemoItem(item, this._connection, changeLogAddedItems.Count, ++i);
                        // Only the last call returns something other than -1: the value from the
                        // batched insert. The comparison with lastCreatedId keeps the same value from being
                        // added twice in a row.
                        if ((createdId != -1) && (lastCreatedId != createdId))
                        {
                            lastCreatedId = createdId;
                            createdIds.Add(lastCreatedId);
                        }
                    }
                }
                if (this.IsMemDBEnabled)
                {
                    // Only the first collected ID is used; ItemIDUpdate numbers the remaining
                    // items from it.
                    this.ItemIDUpdate(changeLogAddedItems, createdIds);
                }
                else
                {
                    db.CloseDB();
                }
            }
            catch (Exception exception)
            {
                exception.ToString();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Numbers the items one after another from the first value in CurentNumList. readCount
        /// stops any later value from being read, and recordId is raised before each assignment.
        /// Example: CurentNumList [40] with three items gives RecordIDs 41, 42 and 43. An empty
        /// Data does nothing, and an empty CurentNumList throws as soon as Data has an item.
        /// </summary>
        public void ItemIDUpdate(List<Data.MemoItem> Data, List<int> CurentNumList)
        {
            int readCount = 0;
            int listIndex = 0;
            int recordId = 0;
            foreach (Data.MemoItem item in Data)
            {
                if (readCount == 0)
                {
                    recordId = CurentNumList[listIndex++];
                    readCount++;
                }
                recordId++;
                item.RecordID = recordId;
            }
        }

        /// <summary>
        /// Fetches the MEMOS create-table schema text from the provider and turns it into
        /// _columnArray. A null schema leaves _columnArray null.
        /// </summary>
        private void InitColumnArray()
        {
            string constString = "Memo.schema.MEMOS.createTable";
            if (!string.IsNullOrEmpty(constString))
            {
                this._columnArray = this.MakeSchemaArray(this._deviceDataProvider.GetModelDBProperty(constString));
            }
        }

        /// <summary>
        /// Normalises line breaks, tabs and runs of spaces so the text splits cleanly on commas. It
        /// then keeps the first word of each column definition after the fixed ID and SUID entries.
        /// </summary>
        private string[] MakeSchemaArray(string schema)
        {
            if (schema == null)
            {
                return null;
            }
            string[] schemaArray = null;
            char[] separator = new char[] { ',' };
            // Each comma-plus-line-break form is reduced to a bare comma first, so the split below
            // gives one entry per column.
            schema = schema.Replace(",\r\n", ",");
            schema = schema.Replace(", \r\n", ",");
            schema = schema.Replace(",\r\r\n", ",");
            schema = schema.Replace(", \r\r\n", ",");
            schema = schema.Replace(",\t\r\n", ",");
            schema = schema.Replace(", \t\r\n", ",");
            schema = schema.Replace("\t", " ");
            schema = schema.Replace(", ", ",");
            schema = schema.Replace("\r", null);
            schema = schema.TrimStart(new char[] { ' ' });
            string spaces = " ";
            // Each pass replaces a longer run of spaces with one space, so wide gaps left by the
            // tab replacement shrink before words are taken.
            for (int j = 0; j < 20; j++)
            {
                schema = schema.Replace(spaces, " ");
                spaces += " ";
            }
            string[] columnDefs = schema.Split(separator);
            // Two extra slots hold ID and SUID. Example: the schema TITLE TEXT, a line break, then
            // DETAIL TEXT NOT NULL becomes ID, SUID, TITLE, DETAIL.
            schemaArray = new string[columnDefs.Length + 2];
            int index = 0;
            schemaArray.SetValue("ID", index++);
            schemaArray.SetValue("SUID", index++);
            foreach (string columnDef in columnDefs)
            {
                string[] columnWords = columnDef.Trim().Split(new char[] { ' ' });
                schemaArray.SetValue(columnWords[0], index++);
            }
            return schemaArray;
        }

        /// <summary>
        /// File database path. The last ID is read from MEMOS only once, after the first successful
        /// insert. Each later call hands out that value and then increments it, so IDs are assumed
        /// to follow on from one another. If a query fails, the exception is passed on, so
        /// AddItems returns false.
        /// </summary>
        private int CreateMemoItem(PIMSDBHandler db, Data.MemoItem item, IDeviceConnection connection)
        {
            // Only Home and Business map to a mode; any other two-phone setting leaves Pimode at
            // 0.
            TwoPhoneMode Pimode = 0;
            if (this._twoPhoneMode == TwoPhoneModeType.Home)
            {
                Pimode = TwoPhoneMode.HomeMode;
            }
            else if (this._twoPhoneMode == TwoPhoneModeType.Business)
            {
                Pimode = TwoPhoneMode.BusinessMode;
            }
            string query = Data.MemoItem.CreateMemoQuery(item, item.SupportCreateDate, connection, Pimode);
            try
            {
                if (!db.ExecuteQuery(query))
                    throw new InvalidOperationException("MEMOS insert failed");
            }
            catch (Exception exception)
            {
                this.Log(exception.ToString());
                throw;
            }
            // Example: if MEMOS reports 17 after the first insert, this call returns 17, and the
            // next call returns 18 without querying the table.
            if (this._lastIndex == -1)
            {
                this._lastIndex = (int)db.GetLastIDFromTable("MEMOS");
            }
            return this._lastIndex++;
        }

        /// <summary>
        /// Adds one record per call to InsertItemList and inserts the whole list when curentcount
        /// reaches maxcount; earlier calls return -1. Example: for three items, calls 1 and 2
        /// return -1, and call 3 returns what InsertRecord gives for the batch.
        /// </summary>
        private int CreateMemoItem(Data.MemoItem item, IDeviceConnection connection, int maxcount, int curentcount)
        {
            int recid = -1;
            MemDBTable table = this._deviceDataProvider.GetMemDBTable(this._tableName);
            TwoPhoneMode Pimode = 0;
            if (this._twoPhoneMode == TwoPhoneModeType.Home)
            {
                Pimode = TwoPhoneMode.HomeMode;
            }
            else if (this._twoPhoneMode == TwoPhoneModeType.Business)
            {
                Pimode = TwoPhoneMode.BusinessMode;
            }
            // The returned query string is discarded. The record below is built from
            // Data.MemoItem.Fields and Data.MemoItem.Values.
            Data.MemoItem.CreateMemoQuery(item, item.SupportCreateDate, connection, Pimode);
            // 0L is passed for a new record; UpdateItems passes the existing RecordID instead.
            MemDBRecord record = table.NewRecord(0L, Data.MemoItem.Fields, Data.MemoItem.Values);
            this.InsertItemList.Add(record);
            if (maxcount == curentcount)
            {
                recid = table.InsertRecord(this.InsertItemList);
                // Cleared so that the next batch starts empty.
                this.InsertItemList.Clear();
            }
            return recid;
        }

        /// <summary>
        /// Writes the updated items to the same store that AddItems uses. The in-memory path
        /// rebuilds each record under its existing RecordID and always uses
        /// TwoPhoneMode.NormalMode. The file path runs UpdateMemoQuery for each item.
        /// </summary>
        private void UpdateItems(List<Data.MemoItem> changeLogUpdatedItems)
        {
            if (this.IsMemDBEnabled)
            {
                MemDBTable table = this._deviceDataProvider.GetMemDBTable(this._tableName);
                foreach (Data.MemoItem item in changeLogUpdatedItems)
                {
                    Data.MemoItem.CreateMemoQuery(item, item.SupportCreateDate, this._connection, TwoPhoneMode.NormalMode);
                    // The existing RecordID selects the record that UpdateRecord replaces.
                    MemDBRecord record = table.NewRecord((ulong)item.RecordID, Data.MemoItem.Fields, Data.MemoItem.Values);
                    table.UpdateRecord(record);
                }
                // Also empties the insert buffer that CreateMemoItem shares.
                this.InsertItemList.Clear();
            }
            else
            {
                PIMSDBHandler db = new PIMSDBHandler();
                string dbFileName = string.Format("{0:D8}.dat", ((IDeviceConnectionInfo)this._connection).DeviceConnectionID);
                string path = PimsEnvironment._appDataPath + @"\" + dbFileName;
                db.OpenDB(path);
                foreach (Data.MemoItem item in changeLogUpdatedItems)
                {
                    if (db.CurrentDBState() == 0)
                    {
                        db.OpenDB(path);
                    }
                    // Uses the SupportDateTime field here, not each item's SupportCreateDate as
                    // the in-memory path does.
                    string query = Data.MemoItem.UpdateMemoQuery(item, this.SupportDateTime);
                    db.ExecuteQuery(query);
                }
                db.CloseDB();
            }
        }

        private void DeleteItem(ActionResultHandler actionResultHandler)
        {
        }

        /// <summary>
        /// Builds the change set by RecordID. Every old item of the listed memo types starts as a
        /// deletion candidate. A new item that matches an old ID goes to updatedData only when
        /// IsDataUpdate is set, and an unmatched new item goes to addedData. Finally, candidates
        /// whose ID still appears in the new list are removed. Example: old IDs 1 and 2 of the
        /// listed types, and new IDs 2 (edited) and 9, give added 9, updated 2 and deleted 1.
        /// Always returns true.
        /// </summary>
        private bool MakeDeltaData(Data.MemoItems oldData, Data.MemoItems newData, List<Data.MemoItem> addedData, List<Data.MemoItem> updatedData, List<Data.MemoItem> deletedData)
        {
            this.Log("");
            bool matched = false;
            int matchCount = 0;
            foreach (Data.MemoItem item in oldData.Items)
            {
                // Old items of any other memo type are never deleted.
                if (((item.MemoType == MemoEnumType.MEMOTYPE_TEXT) || (item.MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO)) || ((item.MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO) || (item.MemoType == 0)))
                {
                    deletedData.Add(item);
                }
            }
            foreach (Data.MemoItem newItem in newData.Items)
            {
                matched = false;
                // matchCount counts the matches found so far. Once every old item has been matched, the
                // inner scan is skipped, and each remaining new item is treated as added.
                if (matchCount < oldData.Items.Count)
                {
                    foreach (Data.MemoItem oldItem in oldData.Items)
                    {
                        if (newItem.RecordID == oldItem.RecordID)
                        {
                            // A matched item that is not flagged as changed is neither added nor
                            // updated.
                            if (newItem.IsDataUpdate)
                            {
                                updatedData.Add(newItem);
                            }
                            matched = true;
                            matchCount++;
                            break;
                        }
                    }
                }
                if (!matched)
                {
                    addedData.Add(newItem);
                }
            }
            // The loop stops early once no candidates remain, because nothing more can be removed.
            foreach (Data.MemoItem oldItem in oldData.Items)
            {
                foreach (Data.MemoItem newItem in newData.Items)
                {
                    if (oldItem.RecordID == newItem.RecordID)
                    {
                        deletedData.Remove(oldItem);
                        break;
                    }
                }
                if (deletedData.Count == 0)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Works like MakeDeltaData, but new items are matched to old ones by Content, and the
        /// matching old item (not the new one) goes to updatedData with no IsDataUpdate check.
        /// Deletion candidates are still cleared by RecordID. Example: old item 5 with text A and a
        /// new item with text A and ID 0 give updated item 5, and the new item is not added. Item 5
        /// also stays a deletion candidate, because no new item has ID 5.
        /// </summary>
        private bool MakeImportDeltaData(Data.MemoItems oldData, Data.MemoItems newData, List<Data.MemoItem> addedData, List<Data.MemoItem> updatedData, List<Data.MemoItem> deletedData)
        {
            this.Log("");
            bool matched = false;
            int matchCount = 0;
            foreach (Data.MemoItem item in oldData.Items)
            {
                if (((item.MemoType == MemoEnumType.MEMOTYPE_TEXT) || (item.MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO)) || ((item.MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO) || (item.MemoType == 0)))
                {
                    deletedData.Add(item);
                }
            }
            foreach (Data.MemoItem newItem in newData.Items)
            {
                matched = false;
                if (matchCount < oldData.Items.Count)
                {
                    // Content is compared with string equality, so texts that differ only in case
                    // or spacing do not match.
                    foreach (Data.MemoItem oldItem in oldData.Items)
                    {
                        if (newItem.Content == oldItem.Content)
                        {
                            updatedData.Add(oldItem);
                            matched = true;
                            matchCount++;
                            break;
                        }
                    }
                }
                if (!matched)
                {
                    addedData.Add(newItem);
                }
            }
            foreach (Data.MemoItem oldItem in oldData.Items)
            {
                foreach (Data.MemoItem newItem in newData.Items)
                {
                    if (oldItem.RecordID == newItem.RecordID)
                    {
                        deletedData.Remove(oldItem);
                        break;
                    }
                }
                if (deletedData.Count == 0)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// No work remains after saving, so it always reports success.
        /// </summary>
        internal override bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev)
        {
            return true;
        }

        /// <summary>
        /// Builds an all-added change set from clones of the old items of the listed memo types.
        /// _totalCount and totalcount are both set to 1 whatever the item count, and EndMTPTransfer
        /// later reports that count.
        /// </summary>
        internal override object MakeMTPData(Data.MemoItems oldData, ref int totalcount)
        {
            MemoCompareResult result = new MemoCompareResult();
            foreach (Data.MemoItem item in oldData.Items)
            {
                if (((item.MemoType == MemoEnumType.MEMOTYPE_TEXT) || (item.MemoType == MemoEnumType.H_MODE_CALLING_TEXT_MEMO)) || ((item.MemoType == MemoEnumType.B_MODE_CALLING_TEXT_MEMO) || (item.MemoType == 0)))
                {
                    result.added.Add(item.Clone() as Data.MemoItem);
                }
            }
            this._totalCount = totalcount = 1;
            return result;
        }

        /// <summary>
        /// Matches by Content through MakeImportDeltaData. Returns null when nothing differs;
        /// otherwise it sets _totalCount to 1.
        /// </summary>
        internal override object MakeImportMTPData(Data.MemoItems oldData, Data.MemoItems newData)
        {
            MemoCompareResult result = new MemoCompareResult();
            this.MakeImportDeltaData(oldData, newData, result.added, result.updated, result.deleted);
            if (((result.added.Count == 0) && (result.deleted.Count == 0)) && (result.updated.Count == 0))
            {
                return null;
            }
            this._totalCount = 1;
            return result;
        }

        /// <summary>
        /// Bulk path. Only added items are handled: they are written to the store, which gives them
        /// record IDs, and then one batch starting at the first added ID is sent. AddItems must run
        /// before SaveBatchItemInDeviceByMTP, because the batch reads result.added[0].RecordID.
        /// Cancelling rethrows with ev.Cancel set. A failed store write returns false before the
        /// batch is sent; other errors are only logged, and the method still returns true.
        /// </summary>
        public override bool SaveDataByMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave, PimsDeviceDataStoreBase<Data.MemoItems>.NotifyProgressHandler onNotifyProgress)
        {
            this._onResponseSave = onResponseSave;
            this._onNotifyProgress = onNotifyProgress;
            // Reset so that OnResponseSaveInternalForMTP can start one file transfer for this
            // save.
            this._iscalledEndMTPTransfer = false;
            this.ImportMTPTransfer = false;
            MemoCompareResult result = changeLog as MemoCompareResult;
            if (((result.added.Count == 0) && (result.updated.Count == 0)) && (result.deleted.Count == 0))
            {
                return false;
            }
            this._worker = worker;
            // The count left starts from the total set by the builder of this change set.
            this._leftCount = this._totalCount;
            try
            {
                if (result.added.Count > 0)
                {
                    this.Log("Add Item operation START");
                    this.Log(result.added.Count.ToString());
                    // The session is opened first, so a pending cancel throws here, before
                    // anything is written to the store.
                    this.AddItemsSessionStartForMTP(result.added.Count, new ActionResultHandler(this.OnResponseSaveInternalForMTP));
                    this.Log("[bmwe3]MTP Memo write at DB(+)");
                    if (!this.AddItems(result.added))
                    {
                        this.Log("[bmwe3]MTP Memo write at DB failed");
                        return false;
                    }
                    this.Log("[bmwe3]MTP Memo write at DB(-)");
                    this.Log("[bmwe3]MTP Memo Action Transfer(+)");
                    // Passes the first added ID and the count. This relies on AddItems having
                    // numbered the items one after another, as both ItemIDUpdate and the file
                    // path's _lastIndex do.
                    this._deviceDataProvider.SaveBatchItemInDeviceByMTP(result.added[0].RecordID, result.added.Count, DeviceDataServiceLib.tagDATATYPE.TAPI_MEMO, new ActionResultHandler(this.OnResponseSaveInternalForMTP));
                    this.Log("[bmwe3]MTP Memo Action Transfer(-)");
                    this.Log("Add Item operation END");
                }
            }
            catch (ApplicationException exception)
            {
                this.Log(exception.ToString());
                // ApplicationException is how the cancel checks report a user cancel, so ev.Cancel
                // is set before it is thrown again.
                ev.Cancel = true;
                throw exception;
            }
            catch (Exception exception)
            {
                // Any other failure is only logged, and the method still returns true.
                this.Log(exception.ToString());
            }
            return true;
        }

        /// <summary>
        /// Import variant: added and updated items go in one import batch, which is identified by
        /// the first added ID, the added and updated counts, and a comma-separated list of updated
        /// IDs. Deleted items take part only in the empty check.
        /// </summary>
        public override bool SaveDataByImportMTP(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave, PimsDeviceDataStoreBase<Data.MemoItems>.NotifyProgressHandler onNotifyProgress)
        {
            this._onResponseSave = onResponseSave;
            this._onNotifyProgress = onNotifyProgress;
            this._iscalledEndMTPTransfer = false;
            this.ImportMTPTransfer = true;
            MemoCompareResult result = changeLog as MemoCompareResult;
            if (((result.added.Count == 0) && (result.updated.Count == 0)) && (result.deleted.Count == 0))
            {
                return false;
            }
            this._worker = worker;
            this._leftCount = this._totalCount;
            try
            {
                if ((result.added.Count + result.updated.Count) > 0)
                {
                    // The session count covers both added and updated items.
                    this.AddItemsSessionStartForImportMTP(result.added.Count + result.updated.Count, new ActionResultHandler(this.OnResponseSaveInternalForMTP));
                    if (!this.AddItems(result.added))
                    {
                        return false;
                    }
                    this.UpdateItems(result.updated);
                    string updatedItemIds = null;
                    // Example: updated IDs 4, 9 and 12 give the string 4,9,12. With no updates it
                    // stays null.
                    foreach (Data.MemoItem item in result.updated)
                    {
                        if (updatedItemIds == null)
                        {
                            updatedItemIds = item.RecordID.ToString();
                        }
                        else
                        {
                            updatedItemIds = updatedItemIds + "," + item.RecordID.ToString();
                        }
                    }
                    int recordId = 0;
                    // With no added items, the batch start ID is 0.
                    if (result.added.Count == 0)
                    {
                        recordId = 0;
                    }
                    else
                    {
                        recordId = result.added[0].RecordID;
                    }
                    this._deviceDataProvider.SaveBatchItemInDeviceByImportMTP(recordId, result.added.Count, result.updated.Count, updatedItemIds, DeviceDataServiceLib.tagDATATYPE.TAPI_MEMO, new ActionResultHandler(this.OnResponseSaveInternalForMTP));
                }
            }
            catch (ApplicationException exception)
            {
                this.Log(exception.ToString());
                ev.Cancel = true;
                throw exception;
            }
            catch (Exception exception)
            {
                this.Log(exception.ToString());
            }
            return true;
        }

        /// <summary>
        /// Needs _worker to be set. A pending cancel throws before the transfer is announced, and
        /// the returned handle is stored in hSession.
        /// </summary>
        private bool AddItemsSessionStartForMTP(int total, ActionResultHandler dengResultHandler)
        {
            if (this._worker.CancellationPending)
            {
                throw new ApplicationException("CanceledByUser");
            }
            this.hSession = this._deviceDataProvider.SetMTPTransfer(DeviceDataServiceLib.tagDATATYPE.TAPI_MEMO, dengResultHandler, (uint)total);
            return true;
        }

        /// <summary>
        /// Same as the bulk start, but announces an import transfer through SetImportMTPTransfer.
        /// </summary>
        private bool AddItemsSessionStartForImportMTP(int total, ActionResultHandler dengResultHandler)
        {
            if (this._worker.CancellationPending)
            {
                throw new ApplicationException("CanceledByUser");
            }
            this.hSession = this._deviceDataProvider.SetImportMTPTransfer(DeviceDataServiceLib.tagDATATYPE.TAPI_MEMO, dengResultHandler, (uint)total);
            return true;
        }

        /// <summary>
        /// Runs for each provider response and always reports progress. The file transfer starts
        /// only on an end response, when LeftCount is zero or less and no transfer has yet been
        /// started for this save; _iscalledEndMTPTransfer tracks that last condition.
        /// </summary>
        protected override void OnResponseSaveInternalForMTP(bool isEnd)
        {
            this.NotifyProgressToService();
            if ((isEnd && (this.LeftCount <= 0)) && !this._iscalledEndMTPTransfer)
            {
                string srcFilePath;
                if (!this.ImportMTPTransfer)
                {
                    // The bulk route and the import route each read their own file from the temp
                    // folder.
                    srcFilePath = base.PimsTempFileFolder + @"\MemoBulk.bin";
                }
                else
                {
                    srcFilePath = base.PimsTempFileFolder + @"\MemoImport.bin";
                }
                bool hasProfilePath = false;
                // Without the file nothing is sent, and no end-transfer call follows from this
                // handler.
                if (File.Exists(srcFilePath))
                {
                    // The destination folder comes from the Phonebook profile's field 0x50058. A
                    // missing or empty value falls back to the camera folder below.
                    IDeviceProfile profilefWithDeviceModelTypeAndPath = this.DeviceHelper.Device.GetDeviceProfile("Phonebook");
                    DataFieldInfo fieldInfo = profilefWithDeviceModelTypeAndPath.GetFieldInfo(0x50058);
                    string AsyncObexFilePath = "";
                    if (fieldInfo == null)
                    {
                        hasProfilePath = false;
                    }
                    else if (string.IsNullOrEmpty(fieldInfo.value))
                    {
                        hasProfilePath = false;
                    }
                    else
                    {
                        hasProfilePath = true;
                        AsyncObexFilePath = fieldInfo.value;
                    }
                    this.Log("[AsncObex support] = " + hasProfilePath);
                    if (hasProfilePath)
                    {
                        if (AsyncObexFilePath == null)
                        {
                            this.Log("[AsncObex support AsyncObexFilePath] = null");
                        }
                        else
                        {
                            this.Log("[AsncObex support AsyncObexFilePath](+) = " + AsyncObexFilePath);
                            // Removes every occurrence of internal: so that the rest can be used
                            // as the device folder. Example: internal:/Backup becomes /Backup.
                            string transfername = AsyncObexFilePath.Replace("internal:", "");
                            this.Log("[AsncObex support AsyncObexFilePath](-) = " + AsyncObexFilePath);
                            if (this.ImportMTPTransfer)
                            {
                                // The import route packs MemoImport.bin with a manifest keyed by
                                // the current session key into MemoImport.bk, and that .bk file,
                                // not the .bin, is what gets sent.
                                string id = this.DeviceHelper.Device.GetCurrentSessionKeyFunc();
                                this.DeviceHelper.MakeImportManifestfile(base.PimsTempFileFolder, "MemoImport.bin", "MemoImport", id);
                                this.DeviceHelper.MakeImportZIPfile(base.PimsTempFileFolder, "MemoImport.bin", "MemoImport", "MemoImport.bk");
                                this.DeviceHelper.IsExistFileInDevice((IDeviceConnectionInfo)this.GetDeviceConnection(this._deviceDataProvider.DeviceConnection, false), transfername, "MemoImport.bk", false, false);
                                srcFilePath = base.PimsTempFileFolder + @"\MemoImport.bk";
                                this.DeviceHelper.TransferToDevice((IDeviceConnectionInfo)this.GetDeviceConnection(this._deviceDataProvider.DeviceConnection, false), new string[] { srcFilePath }, transfername, string.Empty, new ExecCallback(this.MTPTransferCallback), TransferDeviceSyncFlag.TRANSFER_DEVICE_SYNC_EVENT 
                                    | TransferDeviceSyncFlag.TRANSFER_DEVICE_SYNC_INSTALL

                                );
                                // Set straight after the transfer request, so later end responses
                                // do not start it again.
                                this._iscalledEndMTPTransfer = true;
                            }
                            else
                            {
                                this.DeviceHelper.TransferToDevice((IDeviceConnectionInfo)this.GetDeviceConnection(this._deviceDataProvider.DeviceConnection, false), new string[] { srcFilePath }, transfername, string.Empty, new ExecCallback(this.MTPTransferCallback), TransferDeviceSyncFlag.TRANSFER_DEVICE_SYNC_EVENT 
                                    | TransferDeviceSyncFlag.TRANSFER_DEVICE_SYNC_INSTALL

                                );
                                this._iscalledEndMTPTransfer = true;
                            }
                        }
                    }
                    else
                    {
                        this.Log("[AsncObex support] = NOT Profile");
                        // Without a profile path, the file goes to the device's camera folder.
                        string cameraFolder = @"\DCIM\Camera";
                        this.Log("[AsncObex support AsyncObexFilePath] = " + AsyncObexFilePath);
                        this.DeviceHelper.TransferToDevice((IDeviceConnectionInfo)this.GetDeviceConnection(this._deviceDataProvider.DeviceConnection, false), new string[] { srcFilePath }, cameraFolder, string.Empty, new ExecCallback(this.MTPTransferCallback), TransferDeviceSyncFlag.TRANSFER_DEVICE_SYNC_EVENT 
                            | TransferDeviceSyncFlag.TRANSFER_DEVICE_SYNC_INSTALL

                        );
                        this._iscalledEndMTPTransfer = true;
                    }
                }
                else
                {
                    this.Log("[AsncObex support xxxxxxxxxxxxxxxxxx] = " + hasProfilePath);
                }
            }
        }

        /// <summary>
        /// Fail returns false and only logs. Finished ends the transfer through the import or bulk
        /// end call that ImportMTPTransfer selects. Any other status returns true and does nothing.
        /// </summary>
        protected override bool MTPTransferCallback(CallbackInfo info)
        {
            if (info.Status == CallStatus.Fail)
            {
                this.Log("[AsncObex support AsyncObexFilePath Transfer Status] = fail || cancel");
                return false;
            }
            if (info.Status == CallStatus.Finished)
            {
                if (this.ImportMTPTransfer)
                {
                    this.EndImportMTPTransfer(new ActionResultHandler(this.OnResponseSaveFileTransfer));
                }
                else
                {
                    this.EndMTPTransfer(new ActionResultHandler(this.OnResponseSaveFileTransfer));
                }
            }
            return true;
        }

        /// <summary>
        /// Reports _totalCount to the provider as the end count, and replies go to
        /// OnResponseSaveFileTransfer. A pending cancel throws here, inside the transfer callback.
        /// </summary>
        private bool EndMTPTransfer(ActionResultHandler dengResultHandler)
        {
            if (this._worker.CancellationPending)
            {
                throw new ApplicationException("CanceledByUser");
            }
            this.hSession = this._deviceDataProvider.SetMTPTransferEnd(DeviceDataServiceLib.tagDATATYPE.TAPI_MEMO, dengResultHandler, (uint)this._totalCount);
            return true;
        }

        private bool EndImportMTPTransfer(ActionResultHandler dengResultHandler)
        {
            if (this._worker.CancellationPending)
            {
                throw new ApplicationException("CanceledByUser");
            }
            // Copied before the end call so that the provider has the reboot setting when it
            // finishes the import.
            this._deviceDataProvider._isRebootAfterRestore = this._isRebootAfterRestore;
            this.hSession = this._deviceDataProvider.SetImportMTPTransferEnd(DeviceDataServiceLib.tagDATATYPE.TAPI_MEMO, dengResultHandler, (uint)this._totalCount);
            return true;
        }

        /// <summary>
        /// The change set passed as a plain object between the builders and the save routes. All
        /// three lists are created empty, so Count checks never meet null.
        /// </summary>
        private class MemoCompareResult
        {
            public List<Data.MemoItem> added;
            public List<Data.MemoItem> deleted;
            public List<Data.MemoItem> updated;

            public MemoCompareResult()
            {
                this.added = new List<Data.MemoItem>();
                this.deleted = new List<Data.MemoItem>();
                this.updated = new List<Data.MemoItem>();
            }
        }
    }
}
