/*
 * Loads a device's memos from a data stream into a MemoItems list, compares two such lists to find
 * added, updated and deleted memos, and writes those changes either into a local .dat database
 * file or back to the device. For each record, LoadDataFromDB decides whether the memo is kept and
 * which memo type it gets, using its MEMOTYPE value, its lock attribute, the list's phone-info
 * version and the two-phone mode. MakeChangeLog produces a MemoCompareResult that SaveDataToDB and
 * RequestSaveToDENG consume. It also stores the change total in _totalCount, which SaveDataToDB
 * copies into _leftCount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalleVex.Common.Interfaces;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.DeviceDataService;
using System.ComponentModel;
using System.Windows;

namespace CalleVex.Services.DeviceDataServiceImpl
{
    public class MemoDeviceDataStore : PimsDeviceDataStoreBase<MemoItems>
    {
        #region constructor

        /// <summary>
        /// Reads the Memo device profile for this connection and keeps the two-phone mode, which
        /// LoadDataFromDB and CreateMemoItem consult.
        /// </summary>
        public MemoDeviceDataStore(IDeviceConnection connection, string appNameForDataEngine, string appName, DeviceDataServiceLib.tagDATASTORE dataStore, DeviceDataServiceLib.tagDATATYPE itemType, TwoPhoneModeType twoPhoneMode)
            : base(connection, appNameForDataEngine, appName, dataStore, itemType)
        {
            CalleVex.Common.Util.ProfileAccessor pa = new CalleVex.Common.Util.ProfileAccessor(connection);
            _deviceProfile = pa.GetDeviceProfile("Memo");
            _twoPhoneMode = twoPhoneMode;
            _categoryType = itemType;
        }
        #endregion

        #region internal

        /// <summary>
        /// Returns null when nothing changed; otherwise returns the result and sets _totalCount to
        /// the sum of the three lists. For example, 2 added, 1 updated and 0 deleted gives 3.
        /// </summary>
        internal override object MakeChangeLog(MemoItems oldData, MemoItems newData)
        {
            MemoCompareResult compareResult = new MemoCompareResult();
            MakeDeltaData(oldData, newData, compareResult.added, compareResult.updated, compareResult.deleted);
            if (compareResult.added.Count == 0 && compareResult.deleted.Count == 0 && compareResult.updated.Count == 0)
                return null;
            _totalCount = compareResult.added.Count + compareResult.updated.Count + compareResult.deleted.Count;
            return compareResult;
        }

        public override bool LoadDataFromDB(ref CalleVex.Common.Data.MemoItems data, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            int iValue = 0;
            // The caller's list is always replaced, and the profile is applied before any item
            // reads SupportDateTime or MemoPhoneinfoVersion.
            data = new MemoItems();
            data.SetProfileInfo(this._deviceProfile);

            List<CalleVex.Common.Interfaces.DeviceDataService.IDataItem> iPIMSDataList;
            // This call sits outside the try, so a failure here reaches the caller as an exception
            // instead of false.
            iPIMSDataList = _deviceDataProvider.GetDataStream("MEMO", "MEMOS");

            try
            {
                data.PictureMemoCount = 0;
                data.VoiceMemoCount = 0;

                foreach (var iPimsDataItem in iPIMSDataList)
                {
                    var property = iPimsDataItem.PropertyList;
                    MemoItem item = new MemoItem();
                    item.SupportCreateDate = data.SupportDateTime;
                    item.MemoType = MemoEnumType.type_Memo;

                    bool addMemo = true;
                    for (int i = 0; i < property.Count; i++)
                    {
                        // Every value is cast to string; a value of another type throws and makes
                        // the whole load return false.
                        string sValue = (string)property[i].Value;
                        // Properties are handled in list order, so the lock checks under MEMOTYPE
                        // only see IsLock if ATTRIBUTE came earlier in the same record.
                        switch (property[i].Name)
                        {
                            case "ID":
                                item.RecordID = int.TryParse(sValue, out iValue) ? iValue : 0;
                                break;
                            case "CREATE_DATE":
                                item.CreateDate = sValue;
                                DateTime tryDate;
                                // CreateDate keeps the raw text, while OriginalTime gets the
                                // parsed value or DateTime.MinValue.
                                item.OriginalTime = DateTime.TryParse(sValue, out tryDate) ? tryDate : DateTime.MinValue;
                                break;
                            case "DETAIL":
                                item.Content = sValue;
                                break;
                            case "ATTRIBUTE":
                                if (sValue != null && sValue.Length > 0 && sValue == MemoItem.Memo_LOCK)
                                {
                                    item.IsLock = true;
                                }
                                else
                                {
                                    item.IsLock = false;
                                }
                                break;
                            case "MEMOTYPE":
                                // An empty or non-numeric MEMOTYPE keeps the memo with the default
                                // type_Memo.
                                if (sValue != null && sValue.Length > 0)
                                {
                                    int memoType = 0;
                                    if (int.TryParse(sValue, out memoType))
                                    {
                                        //기존 메모의 경우. version이 MS윈도우 5.0(=2)이 아님
                                        if (data.MemoPhoneinfoVersion != 2)
                                        {
                                            // When the version is not 2, the type decides the
                                            // outcome. Type 1 is kept as an iDEN memo in Both or
                                            // GSM mode. Type 5 is kept as a CDMA memo only in CDMA
                                            // mode. Type 2 is kept only when locked in Both or GSM
                                            // mode, type 6 only when locked in CDMA mode, and
                                            // types 3 and 7 are always dropped. Any other value, 0
                                            // and 4 included, keeps type_Memo.
                                            if (memoType == 1)// 기존57 메모
                                            {
                                                if (_twoPhoneMode == TwoPhoneModeType.Both || _twoPhoneMode == TwoPhoneModeType.GSM)
                                                {
                                                    item.MemoType = MemoEnumType.type_iDEN_Memo;
                                                }
                                                else
                                                {
                                                    addMemo = false;
                                                }
                                            }
                                            else if (memoType == 5)//CDMA 메모
                                            {
                                                if (_twoPhoneMode == TwoPhoneModeType.CDMA)
                                                {
                                                    item.MemoType = MemoEnumType.type_CDMA_Memo;
                                                }
                                                else
                                                {
                                                    addMemo = false;
                                                }
                                            }
                                            else if (memoType == 2 || memoType == 3 || memoType == 6 || memoType == 7)//신규53에서 추가 된 메모
                                            {
                                                addMemo = false;
                                                if (memoType == 2)// 기존53의 보이스 메모 중 잠금 item(서비스에서는 잠금은 메모로 분류)
                                                {
                                                    if (_twoPhoneMode == TwoPhoneModeType.Both || _twoPhoneMode == TwoPhoneModeType.GSM)
                                                    {
                                                        if (item.IsLock)
                                                        {
                                                            item.MemoType = MemoEnumType.type_iDEN_Lock_Memo;
                                                            addMemo = true;
                                                            // continue moves on to the next property of this
                                                            // record, skipping the type 6 check.
                                                            continue;
                                                        }
                                                    }
                                                }
                                                if (memoType == 6)// CDMA의 보이스 메모 중 잠금 item(서비스에서는 잠금은 메모로 분류)
                                                {
                                                    if (_twoPhoneMode == TwoPhoneModeType.CDMA)
                                                    {
                                                        if (item.IsLock)
                                                        {
                                                            item.MemoType = MemoEnumType.type_CDMA_Lock_memo;
                                                            addMemo = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else if (memoType != 0)
                                        {
                                            // With version 2, type 0 keeps the memo and every
                                            // other type is dropped. Type 1 adds to
                                            // PictureMemoCount and types 2 to 4 add to
                                            // VoiceMemoCount. Only a locked type 2 is kept, still
                                            // as type_Memo. Types 5 and above are dropped without
                                            // being counted.
                                            addMemo = false;
                                            if (memoType == 1)
                                            {
                                                data.PictureMemoCount++;
                                            }
                                            else if (memoType == 2 || memoType == 3 || memoType == 4)
                                            {
                                                data.VoiceMemoCount++;
                                                if (memoType == 2 && item.IsLock)
                                                {
                                                    addMemo = true;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                    }

                    // A record whose MEMOTYPE rules cleared addMemo is skipped, though the
                    // version-2 counts still include it.
                    if (addMemo)
                    {
                        data.Items.Add(item);
                    }
                }
            }
            catch (Exception e)
            {
                this.Log(e.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// changeLog must be a non-null MemoCompareResult; the null that MakeChangeLog returns for
        /// no changes would throw here. A failure while adding returns false before any update
        /// runs, and exceptions from UpdateItems are not caught.
        /// </summary>
        public override bool SaveDataToDB(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev)
        {
            MemoCompareResult compareResult = changeLog as MemoCompareResult;

            if (compareResult.added.Count == 0 && compareResult.updated.Count == 0 && compareResult.deleted.Count == 0)
            {
                return false;
            }

            if (!AddItems(compareResult.added))
                return false;

            UpdateItems(compareResult.updated);

            this._leftCount = _totalCount;

            return true;
        }
        /// <summary>
        /// Issues one device request per change: added items from the end of the list backwards,
        /// then updates, then deletions. Each request reports to OnResponseSaveInternal. Returns
        /// true once all are issued, so the result does not reflect their outcomes.
        /// </summary>
        public override bool RequestSaveToDENG(object changeLog, BackgroundWorker worker, DoWorkEventArgs ev, ActionResultHandler onResponseSave)
        {
            _onResponseSave = onResponseSave;
            MemoCompareResult compareResult = changeLog as MemoCompareResult;

            for (int i = compareResult.added.Count - 1; i >= 0; i--)
            {
                // A pending cancellation throws ApplicationException with CanceledByUser. Requests
                // already issued are not undone. The same check guards the update and delete
                // loops.
                if (worker != null && worker.CancellationPending)
                    throw new ApplicationException("CanceledByUser");
                // unchecked lets a negative RecordID wrap instead of throwing; for example, -1
                // becomes 4294967295.
                _deviceDataProvider.SaveItemInDevice(unchecked((uint)compareResult.added[i].RecordID), OnResponseSaveInternal);
            }

            foreach (var item in compareResult.updated)
            {
                if (worker != null && worker.CancellationPending)
                    throw new ApplicationException("CanceledByUser");
                _deviceDataProvider.UpdateItem(unchecked((uint)item.RecordID), OnResponseSaveInternal);
            }

            foreach (var item in compareResult.deleted)
            {
                if (worker != null && worker.CancellationPending)
                    throw new ApplicationException("CanceledByUser");
                _deviceDataProvider.DeleteItem(unchecked((uint)item.RecordID), OnResponseSaveInternal);
            }

            return true;
        }

        #endregion

        #region private

        /// <summary>
        /// Holds the next local record ID to hand out; -1 means it must first be read from the
        /// MEMOS table. It is reset at the start of each AddItems call.
        /// </summary>
        private int _lastIndex = -1;

        /// <summary>
        /// The constructor creates all three lists, so MakeDeltaData fills them in place and the
        /// count checks never meet null.
        /// </summary>
        private class MemoCompareResult
        {
            public List<MemoItem> added;
            public List<MemoItem> deleted;
            public List<MemoItem> updated;

            public MemoCompareResult()
            {
                added = new List<MemoItem>();
                deleted = new List<MemoItem>();
                updated = new List<MemoItem>();
            }
        }
        /// <summary>
        /// Inserts into the connection's local file, named by the connection ID padded to eight
        /// digits; for example, ID 42 gives 00000042.dat under the app data folder. The file is
        /// opened and closed around each item. Only items whose IsNew is false are inserted and
        /// given a new RecordID. Any exception returns false, and items already inserted stay.
        /// </summary>
        private bool AddItems(List<MemoItem> changeLogAddedItems)
        {
            _lastIndex = -1;

            var deviceDataService = ServiceManager.Resolve<IDeviceDataService>();
            var db = deviceDataService.PIMSDBCreater(_connection, false);


            string connFileName = string.Format("{0:D8}.dat", _connection.DeviceConnectionID);
            string fileName = PimsEnvironment._appDataPath + "\\" + connFileName;
            try
            {
                foreach (var item in changeLogAddedItems)
                {
                    db.OpenDB(fileName);
                    if (!item.IsNew)
                    {
                        item.RecordID = CreateMemoItem(db, item, this._connection);
                    }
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
        /// GSM mode maps to iDEN and CDMA to CDMA; any other mode, Both included, passes None.
        /// </summary>
        private int CreateMemoItem(IPIMSDBHandler db, MemoItem item, IDeviceConnection connection)
        {
            TwoPhoneMode twoPhoneMode = TwoPhoneMode.None;
            if (_twoPhoneMode == TwoPhoneModeType.GSM)
            {
                twoPhoneMode = TwoPhoneMode.iDEN;
            }
            else if (_twoPhoneMode == TwoPhoneModeType.CDMA)
            {
                twoPhoneMode = TwoPhoneMode.CDMA;
            }
            string query = MemoItem.CreateMemoQuery(item, item.SupportCreateDate, connection, twoPhoneMode);
            db.ExecuteQuery(query);

            // The last ID is read only after the first insert of the call, and later items get
            // successive numbers without re-reading. For example, if the read returns 17, the
            // first item gets 17 and the second 18. This matches the table only when it assigns
            // consecutive IDs.
            if (_lastIndex == -1)
                _lastIndex = (int)db.GetLastIDFromTable("MEMOS");

            return _lastIndex++;
        }

        /// <summary>
        /// Runs one UPDATE per item against the same local file, opening and closing it each time,
        /// with no exception handling here.
        /// </summary>
        private void UpdateItems(List<MemoItem> changeLogUpdatedItems)
        {
            var deviceDataService = ServiceManager.Resolve<IDeviceDataService>();
            var db = deviceDataService.PIMSDBCreater(_connection, false);

            string connFileName = string.Format("{0:D8}.dat", _connection.DeviceConnectionID);
            string fileName = PimsEnvironment._appDataPath + "\\" + connFileName;
            foreach (var item in changeLogUpdatedItems)
            {
                var deviceItem = (MemoItem)item;
                db.OpenDB(fileName);
                string query = MemoItem.UpdateMemoQuery(deviceItem, deviceItem.SupportCreateDate);

                db.ExecuteQuery(query);
                db.CloseDB();
            }
        }

        private void DeleteItem(ActionResultHandler actionResultHandler)
        {
        }

        /// <summary>
        /// Fills the three caller-owned lists and always returns true. Deleted starts with every
        /// old item of the four plain memo types, so lock memos are never deleted. Each new item is
        /// matched to an old one by RecordID: a match goes to updated only if IsDataUpdate is set,
        /// and no match goes to added. Old items whose ID appears in the new list are then removed
        /// from deleted.
        /// </summary>
        private bool MakeDeltaData(MemoItems oldData, MemoItems newData, List<MemoItem> addedData, List<MemoItem> updatedData, List<MemoItem> deletedData)
        {
            this.Log("");
            List<MemoItem> addedMemoList = addedData;
            List<MemoItem> updateMemoList = updatedData;
            List<MemoItem> deletedMemoList = deletedData;

            bool bfound = false;
            int iCount = 0;

            foreach (MemoItem oldItem in oldData.Items)
            {
                if (oldItem.MemoType == MemoEnumType.type_Generic_Memo
                    || oldItem.MemoType == MemoEnumType.type_iDEN_Memo
                    || oldItem.MemoType == MemoEnumType.type_CDMA_Memo
                    || oldItem.MemoType == MemoEnumType.type_Memo)
                {
                    deletedMemoList.Add(oldItem);
                }
            }
            foreach (var newItem in newData.Items)
            {
                bfound = false;

                // iCount counts matches, and once it reaches the old count the search is skipped.
                // For example, with old IDs 1 and 2 and new IDs 1, 2 and 3, item 3 goes straight
                // to added. Duplicate new IDs, such as several 0 fallbacks, also raise iCount.
                if (iCount < oldData.Items.Count)
                {
                    foreach (var oldItem in oldData.Items)
                    {
                        if (newItem.RecordID == oldItem.RecordID)
                        {
                            if (newItem.IsDataUpdate)
                            {
                                updateMemoList.Add(newItem);
                            }

                            bfound = true;
                            iCount++;
                            break;
                        }
                    }
                }
                if (!bfound)
                {
                    addedMemoList.Add(newItem);
                }
            }

            foreach (var oldItem in oldData.Items)
            {
                foreach (var newItem in newData.Items)
                {
                    if (oldItem.RecordID == newItem.RecordID)
                    {
                        deletedMemoList.Remove(oldItem);
                        break;
                    }
                }
                // Stops early once nothing is left to remove from the deleted list.
                if (deletedData.Count == 0)
                    break;
            }
            return true;
        }

        /// <summary>
        /// Nothing remains to do after saving, so this always reports success.
        /// </summary>
        internal override bool OnSavingWorkCompleted(object sender, DoWorkEventArgs ev)
        {
            return true;
        }

        #endregion
    }
}
