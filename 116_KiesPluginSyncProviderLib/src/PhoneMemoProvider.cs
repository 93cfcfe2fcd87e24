/*
 * Synchronizes phone memos with a sync-framework metadata store, reading them either from an OLE
 * DB mirror table or from an in-memory device table. FindLocalChanges picks the source from the
 * device connection and then scans every memo row. Unseen SUIDs get new metadata with fresh global
 * ids, and known ones get a new change version when their hash or last-modification time differs.
 * Metadata whose SUID is no longer among the device's current items becomes a tombstone.
 * LoadChangeData reads a memo into a TransferMemoMechanism, and ApplyChangeData writes inserts,
 * merges and updates into the table and then sends or buffers Insert, Update or Delete actions for
 * the phone. Both read USEMemDBMemo, and only FindLocalChanges assigns the backing _bUseMemDBMemo
 * here, so a change scan should come first.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Text;
using Microsoft.Synchronization;
using CalleVex.Sync;
using Kies.Common.DeviceServiceLib.DeviceDataService;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Plugin.SyncProviderLib.SQLBuilder;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using System.Security.Cryptography;
using Kies.Interface.Device;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Memo-specific provider on top of PhoneProvider. Each public sync entry point splits into a
    /// MirrorDB path (OLE DB queries on the MEMOS table) and a MemDB path (record access through
    /// the data provider), and each pair of paths keeps the same metadata rules.
    /// </summary>
    public class PhoneMemoProvider : PhoneProvider
    {
        #region Member
        /// <summary>
        /// Running progress counter for the MemDB scan. It lives on the instance rather than in the
        /// method, so it keeps counting across calls on the same provider.
        /// </summary>
        protected int iCurrent = 0;
        
        public DateTime PhoneMinDate
        {
            get;
            set;
        }

        public DateTime PhoneMaxDate
        {
            get;
            set;
        }
        #endregion Member

        #region Constructor

        /// <summary>
        /// Builds everything the sync passes need: table name, memo data provider, two-phone state,
        /// SQL builder and the optional last-modification column. Any failure here throws, so a
        /// constructed provider always has an initialized data provider.
        /// </summary>
        public PhoneMemoProvider(SYNC_DATASTORE datastore, Guid replicaId, string folderPath,
            string knowledgeFilePath, string metadataFilePath, string tickCountFilePath,
            IDeviceConnection connection, ActionResultHandler actionHandler, string sAccount)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection, actionHandler, sAccount)
        {
            // Every SQL statement and every GetMemDBTable call in this class uses this table name.
            _mirrorDBTableName = "MEMOS";

            _dataProvider = DeviceDataProvider.CreateMemoInstance(_deviceConnection);

            // A null provider would break every later scan and apply, so construction stops here
            // with a CustomPhoneException.
            if (_dataProvider == null)
            {
                SetLastProcessMethodInfo("Data Provider is NULL");
                throw new CustomPhoneException("Data Provider is NULL!");
            }

            // Init runs against the same connection the provider was created from. Only the
            // original exception's message is carried into the CustomPhoneException that is
            // thrown.
            try
            {
                _dataProvider.Init(_deviceConnection);
            }
            catch (Exception exception)
            {
                SetLastProcessMethodInfo("Data Provider Init Fail");
                throw new CustomPhoneException(exception.Message);
            }

            // Two-phone mode is recorded only when the device both supports and currently serves
            // it. The mode name is stored lower-cased and is read later by the mirror scan's
            // memo-type filter.
            if (_deviceConnection.Parent.TwoPhoneSupport && _deviceConnection.Parent.TwoPhoneService)
            {
                _bIsTwoPhoneModeService = true;
                _sCurrentTwoPhoneMode = _deviceConnection.Parent.CurrentTwoPhoneMode.ToString().ToLowerInvariant();
            }

            // The builder is chosen per connection. It turns table rows or MemDB records into
            // MemoItem objects and performs the inserts and updates in the apply paths.
            _sqlBuilder = SQLBuilderFactory.GetSQLBuidler(_deviceConnection);

            // With no last-modification column, SupportLastModificationTime stays at its base
            // value, and the mirror scan falls back to hashing rows.
            LastModificationField = GetLastModificationFieldName(SYNC_DATASTORE.MEMO);
            if (!string.IsNullOrEmpty(LastModificationField))
            {
                SupportLastModificationTime = true;
            }
        }

        #endregion Constructor
        
        #region Destructor
        ~PhoneMemoProvider()
        {
        }
        #endregion Destructor

        #region V1.7
        /// <summary>
        /// Mirror-table change scan. Each row is filtered, then matched by SUID against the
        /// metadata store to create or version metadata. A second pass then tombstones metadata
        /// whose SUID the device no longer reports.
        /// </summary>
        protected void FindLocalChangesForMIrrorDB(int iSequence)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChangesForMIrrorDB");
            // Taking the tick once makes every creation, change and tombstone version written in
            // this pass share the same tick value.
            ulong ulTickCount = this._tickCount;

            // The row count is the progress denominator. PhonePrevItemCount also feeds the
            // capacity check in the create path of ApplyChangeData.
            int iPhoneCount = GetLocalItemCount("MEMOS");
            PhonePrevItemCount = iPhoneCount;

            using (OleDbConnection conn = new OleDbConnection(this.connectionString))
            {
                // All columns are read because the hash, the MemoItem snapshot and the filters
                // each look up columns by name.
                string sqlString = "SELECT * FROM " + _mirrorDBTableName;
                OleDbCommand command = new OleDbCommand(sqlString, conn);
                conn.Open();
                OleDbDataReader reader = command.ExecuteReader();

                int iProgressCount = 0;
                while (reader.Read())
                {
                    // Cancelling stops the row loop but still runs the deletion pass below, which
                    // checks the flag again on every item.
                    if (IsSyncCancel)
                        break;

                    // These defaults stay in place when a column is absent. For example, a table
                    // without MEMOTYPE leaves memoType at 0.
                    DateTime createdTime = DateTime.Now;
                    string strContent = "";
                    string attribute = "";
                    int memoType = 0;
                    // Values are dispatched by column name, so the order of columns in the table
                    // does not matter.
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        if (reader.GetValue(i) != null)
                        {
                            reader.GetValue(i).ToString();
                        }
                        string fieldName = reader.GetName(i);
                        switch (fieldName)
                        {
                            case "DETAIL":
                                strContent = this.GetContent(reader);
                                break;
                            case "CREATE_DATE":
                                createdTime = this.GetCreateTime(reader);
                                break;
                            case "ATTRIBUTE":
                                attribute = GetAttribute(reader);
                                break;
                            case "MEMOTYPE":
                                memoType = GetMemoType(reader);
                                break;
                        }                        
                    }

                    // Outside info version 2, the scan skips locked memos and any memo type other
                    // than Call, General, Business or Home. In two-phone service mode it also
                    // skips the type that matches the current mode. Version 2 keeps only unlocked
                    // General memos. For example, an unlocked Call memo passes here but is skipped
                    // under version 2. Skipped rows get no metadata and are not counted in the
                    // progress numbers.
                    if (MemoPhoneinfoVersion != 2)
                    {
                        if (attribute == "LOCK" || ((memoType != Convert.ToInt32(MemoEnumType.Call) 
                            && memoType != Convert.ToInt32(MemoEnumType.General) 
                            && memoType != Convert.ToInt32(MemoEnumType.Business) 
                            && memoType != Convert.ToInt32(MemoEnumType.Home))))
                        {
                            continue;
                        }

                        if ((_bIsTwoPhoneModeService)
                            && ((_sCurrentTwoPhoneMode == "Home" && memoType == Convert.ToInt32(MemoEnumType.Home))
                            || (_sCurrentTwoPhoneMode == "Business" && memoType == Convert.ToInt32(MemoEnumType.Business))))
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (attribute == "LOCK" || (memoType != Convert.ToInt32(MemoEnumType.General)))
                        {
                            continue;
                        }
                    }

                    ItemMetadata item;
                    // The store is keyed by the device SUID as text, and a miss means the row has
                    // not been seen before.
                    if (!metadataStore.TryGetItem(reader["SUID"].ToString(), out item))
                    {
                        ItemMemoMetadata memoMetadataItem = new ItemMemoMetadata();
                        memoMetadataItem.Body = strContent;
                        memoMetadataItem.CreateTime = createdTime;
                        memoMetadataItem.IsTombstone = false;
                        // A new item gets a global id with prefix 0 and a random Guid. Its
                        // creation and change versions are both (0, tick), so the framework sees
                        // it as created in this pass.
                        memoMetadataItem.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                        memoMetadataItem.CreationVersion = new SyncVersion(0, ulTickCount);
                        memoMetadataItem.ChangeVersion = memoMetadataItem.CreationVersion;
                        memoMetadataItem.LastWriteTimeUtc = DateTime.Now;

                        // The row converted to a MemoItem is kept as ItemOldData. LoadChangeData
                        // hands it on as OldMemo, and CheckDuplicate diffs incoming items against
                        // it.
                        MemoItem memoItem = this._sqlBuilder.GetMemoItem(reader);

                        // The stored hash is what later scans compare against when
                        // last-modification times are not in use.
                        memoMetadataItem.Hash = GetHashString(reader);
                        memoMetadataItem.Suid = reader["SUID"].ToString();
                        memoMetadataItem.ItemOldData = memoItem;
                        metadataStore.SetItemInfo(memoMetadataItem);

                    }
                    else
                    {
                        // The converted item is not used on this path; only the comparison below
                        // decides whether the item changed.
                        this._sqlBuilder.GetMemoItem(reader);

                        DateTime checkLastTime;
                        // The timestamp column is checked row by row. A missing value, an
                        // unparsable value or a date before 1900 switches
                        // SupportLastModificationTime off for the rest of this provider's life, so
                        // every later row and pass falls back to hashing.
                        if (this.SupportLastModificationTime)
                        {
                            if (string.IsNullOrEmpty(this.LastModificationField) || reader[this.LastModificationField] == null || reader[this.LastModificationField].ToString() == string.Empty) this.SupportLastModificationTime = false;
                            else if (!(DateTime.TryParse(reader[this.LastModificationField].ToString(), out checkLastTime))) this.SupportLastModificationTime = false;
                            else if (checkLastTime < new DateTime(1900, 1, 1)) this.SupportLastModificationTime = false;
                        }

                        string strHashValue = string.Empty;
                        // The hash is computed only when timestamps are not being compared.
                        // Otherwise strHashValue stays empty.
                        if (!this.SupportLastModificationTime) strHashValue = GetHashString(reader);

                        bool bCompareResult = false;
                        // With timestamps, an item counts as unchanged only when the column equals
                        // the stored LastWriteTimeUtc. For example, stored 10:00 against column
                        // 10:05 gives a change. Without timestamps the row hash must equal the
                        // stored hash.
                        if (SupportLastModificationTime && !string.IsNullOrEmpty(reader[LastModificationField].ToString()))
                        {
                            bCompareResult = ((DateTime)reader[LastModificationField]) == item.LastWriteTimeUtc;
                        }
                        else
                        {
                            bCompareResult = strHashValue.Equals(item.Hash);
                        }

                        if (!bCompareResult)
                        {
                            // A detected change moves the change version to this pass's tick. When
                            // timestamps are in use, the stored hash is replaced with the empty
                            // strHashValue.
                            item.ChangeVersion = new SyncVersion(0, ulTickCount);
                            if (this.SupportLastModificationTime) item.LastWriteTimeUtc = (DateTime)reader[this.LastModificationField];
                            else item.LastWriteTimeUtc = System.DateTime.Now;
                            item.Hash = strHashValue;
                            metadataStore.SetItemInfo(item);
                        }
                    }

                    // Progress counts only rows that passed the filters, so the reported current
                    // value can stay below iPhoneCount.
                    iProgressCount++;
                    ProgressEventArgs eventArgs2 = new ProgressEventArgs(iProgressCount, iPhoneCount, iSequence);
                    CallFindLocalChangeEvent(eventArgs2);
                }
                reader.Close();
            }

            // A final event with zero counts is raised after the row loop, whether it finished or
            // was cancelled.
            ProgressEventArgs eventArgs3 = new ProgressEventArgs(0, 0, iSequence);
            CallFindLocalChangeEvent(eventArgs3);

            // Deleted item will be handled
            List<string> currentItems = new List<string>();
            // The device's current SUID list is the reference for deletions. Any metadata whose
            // SUID is not in it is treated as removed on the phone.
            GetCurrentItems(_dataProvider, "MEMOS", ref currentItems);
            currentItems.Sort();

            if (null == this.metadataStore) return;

            List<ItemMetadata> deletedItems = new List<ItemMetadata>();
            // Every store entry is cast to ItemMemoMetadata to read its Suid.
            foreach (ItemMemoMetadata item in this.metadataStore)
            {
                if (IsSyncCancel)
                    break;

                // Find does a linear search, so this pass costs about items × current SUIDs
                // comparisons.
                var tempItem = currentItems.Find(lstItem =>
                {
                    return lstItem == item.Suid;
                });

                // Only live items are tombstoned. Items that are already tombstones keep their old
                // change version instead of being bumped again each pass.
                if (string.IsNullOrEmpty(tempItem) && !item.IsTombstone)
                {
                    item.IsTombstone = true;
                    item.ChangeVersion = new SyncVersion(0, ulTickCount);
                    // Tombstoned items are collected here and written after the enumeration ends,
                    // so the store is not modified while it is being iterated.
                    deletedItems.Add(item as ItemMetadata);
                }
            }

            foreach (ItemMetadata item in deletedItems)
            {
                metadataStore.SetItemInfo(item);
            }

            SetLastProcessMethodInfo("End : FindLocalChangesForMIrrorDB");
        }

        /// <summary>
        /// MemDB change scan with the same create, change and tombstone rules as the mirror path.
        /// It reads records through a table cursor, applies no lock or memo-type filter, and hashes
        /// only DETAIL.
        /// </summary>
        protected void FindLocalChangesForMemDB(int iSequence)
        {
            ulong ulTickCount = this._tickCount;
            MemDBTable table = this._dataProvider.GetMemDBTable(_mirrorDBTableName);

            // The MemDB count becomes both the progress denominator and PhonePrevItemCount for the
            // capacity check used when applying creates.
            int iPhoneCount = GetLocalItemCountAtMemDB(_mirrorDBTableName);
            PhonePrevItemCount = iPhoneCount;

            // LoadFirstRecord and LoadNextRecord act as a cursor, and a null record ends the walk.
            MemDBRecord record = table.LoadFirstRecord();
            if (record != null)
            {
                while (record != null)
                {
                    if (IsSyncCancel)
                        break;

                    DateTime createdTime = DateTime.Now;
                    string strContent = "";

                    // DETAIL, CREATE_DATE and SUID are read directly, so a record missing any of
                    // them fails on ToString.
                    strContent = record.GetField("DETAIL").ToString();

                    // When the text does not parse, TryParse sets createdTime to
                    // DateTime.MinValue, not to the DateTime.Now assigned above.
                    DateTime.TryParse(record.GetField("CREATE_DATE").ToString(), out createdTime);

                    ItemMetadata item;
                    if (!metadataStore.TryGetItem(record.GetField("SUID").ToString(), out item))
                    {
                        ItemMemoMetadata memoMetadataItem = new ItemMemoMetadata();
                        memoMetadataItem.Body = strContent;
                        memoMetadataItem.CreateTime = createdTime;
                        memoMetadataItem.IsTombstone = false;
                        memoMetadataItem.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                        memoMetadataItem.CreationVersion = new SyncVersion(0, ulTickCount);
                        memoMetadataItem.ChangeVersion = memoMetadataItem.CreationVersion;
                        memoMetadataItem.LastWriteTimeUtc = DateTime.Now;

                        // As on the mirror path, the converted record becomes ItemOldData for
                        // later merges and duplicate checks.
                        MemoItem memoItem = this._sqlBuilder.GetMemoItem(record);

                        memoMetadataItem.Hash = GetHashString(record);
                        memoMetadataItem.Suid = record.GetField("SUID").ToString();
                        memoMetadataItem.ItemOldData = memoItem;
                        metadataStore.SetItemInfo(memoMetadataItem);
                    }
                    else
                    {
                        this._sqlBuilder.GetMemoItem(record);

                        string strHashValue = string.Empty;
                        // The MemDB hash covers only DETAIL with carriage returns removed, so a
                        // line-ending change alone produces the same hash.
                        if (!this.SupportLastModificationTime) strHashValue = GetHashString(record);
                        bool bCompareResult = false;

                        // An item counts as unchanged when the stored hash contains the freshly
                        // computed one.
                        bCompareResult = item.Hash.Contains(strHashValue);

                        if (!bCompareResult)
                        {
                            item.ChangeVersion = new SyncVersion(0, ulTickCount);
                            // The last-modification field is used only when it is enabled, present
                            // and non-empty. Otherwise the write time is set to the current local
                            // time.
                            if (SupportLastModificationTime && record.GetField(LastModificationField) != null && !string.IsNullOrEmpty(record.GetField(LastModificationField).ToString())) item.LastWriteTimeUtc =
                                (DateTime)record.GetField(LastModificationField);
                            else item.LastWriteTimeUtc = System.DateTime.Now;
                            item.Hash = strHashValue;
                            metadataStore.SetItemInfo(item);
                        }
                    }

                    // iCurrent advances for every record walked, because this path has no filter
                    // that skips records.
                    iCurrent++;
                    {
                        ProgressEventArgs eventArgs2 = new ProgressEventArgs(iCurrent, iPhoneCount, iSequence);
                        CallFindLocalChangeEvent(eventArgs2);
                    }
                    record = table.LoadNextRecord();
                }
            }

            ProgressEventArgs eventArgs3 = new ProgressEventArgs(0, 0, iSequence);
            CallFindLocalChangeEvent(eventArgs3);

            // Deleted item will be handled
            List<string> currentItems = new List<string>();
            // Deletion detection is the same as in the mirror scan: compare the store against the
            // device's current SUIDs and tombstone any live item that is missing.
            GetCurrentItems(_dataProvider, "MEMOS", ref currentItems);
            currentItems.Sort();

            if (null == this.metadataStore) return;

            List<ItemMetadata> deletedItems = new List<ItemMetadata>();
            foreach (ItemMemoMetadata item in this.metadataStore)
            {
                if (IsSyncCancel)
                    break;

                // A linear search per store item, as in the mirror path.
                var tempItem = currentItems.Find(lstItem =>
                {
                    return lstItem == item.Suid;
                });

                if (string.IsNullOrEmpty(tempItem) && !item.IsTombstone)
                {
                    item.IsTombstone = true;
                    item.ChangeVersion = new SyncVersion(0, ulTickCount);
                    // Writes are deferred until the store enumeration finishes.
                    deletedItems.Add(item as ItemMetadata);
                }
            }

            foreach (ItemMetadata item in deletedItems)
            {
                metadataStore.SetItemInfo(item);
            }

            SetLastProcessMethodInfo("End : FindLocalChangesForMemDB");
        }

        /// <summary>
        /// Find metadata items which are change after last sync
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChanges");

            // The storage mode is decided here from the connection's DCA program id. Only one
            // specific id selects MemDB. If the connection or its parent is null, _bUseMemDBMemo
            // keeps whatever value it had before.
            if (_deviceConnection != null && null != _deviceConnection.Parent)
            {
                if (_deviceConnection.Parent.DCAProgID == "QUAVILOR.DEVICESERVICE.DCA.DEVICEDATAKOREAMITSOBEX")
                {
                    _bUseMemDBMemo = true;
                }
                else
                {
                    _bUseMemDBMemo = false;
                }
            }

            // USEMemDBMemo is the value the load and apply dispatchers read as well, so all three
            // stay on the same storage path.
            if (USEMemDBMemo)
             {
                 FindLocalChangesForMemDB(iSequence);
             }
             else
             {
                 FindLocalChangesForMIrrorDB(iSequence);
             }

            SetLastProcessMethodInfo("End : FindLocalChanges");
        }
        #endregion

        #region Get IDeviceData Function

        /// <summary>
        /// Reads the first mirror row with the given SUID and converts it to a MemoItem. It returns
        /// null when no row matches.
        /// </summary>
        private MemoItem GetMemoItem(string sSuid)
        {
            SetLastProcessMethodInfo("Begin : GetMemoItem");
            MemoItem memoItem = null;
            using (OleDbConnection conn = new OleDbConnection(connectionString))
            {
                // The SUID goes through ToSqlNumber before being placed in the SQL text. A
                // non-numeric SUID becomes "SUID=NULL", which matches no row in SQL, so the result
                // is null.
                string sqlString = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID={1}", _mirrorDBTableName, ToSqlNumber(sSuid));
                OleDbCommand command = new OleDbCommand(sqlString, conn);
                conn.Open();
                OleDbDataReader reader = command.ExecuteReader();

                // TOP 1 limits the result to one row, so this loop runs at most once.
                while (reader.Read())
                {
                    // Get memo content
                    memoItem = this._sqlBuilder.GetMemoItem(reader);
                }
                reader.Close();
            }
            SetLastProcessMethodInfo("End : GetMemoItem");
            return memoItem;
        }

        #endregion

        #region Get Field Data

        /// <summary>
        /// Accepts only text that parses as a 64-bit integer in the invariant culture and re-emits
        /// it in canonical form. For example, " 42" gives "42", "-7" gives "-7", and "1.5", "abc"
        /// or an empty string give "NULL". This keeps arbitrary text out of the SQL that is built
        /// from it.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            long number;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            return "NULL";
        }

        private string GetContent(OleDbDataReader reader)
        {
            return reader["DETAIL"].ToString();
        }

        /// <summary>
        /// Parses with the current culture. Unparsable text, including DBNull's empty string, gives
        /// DateTime.MinValue.
        /// </summary>
        private DateTime GetCreateTime(OleDbDataReader reader)
        {
            DateTime createTime;
            if (DateTime.TryParse(reader["CREATE_DATE"].ToString(), out createTime))
            {
                return createTime;
            }
            return DateTime.MinValue;
        }

        private string GetAttribute(OleDbDataReader reader)
        {
            return reader["ATTRIBUTE"].ToString();
        }

        /// <summary>
        /// Convert.ToInt32 throws when MEMOTYPE is DBNull or non-numeric, which aborts the whole
        /// mirror scan.
        /// </summary>
        private int GetMemoType(OleDbDataReader reader)
        {
            return Convert.ToInt32(reader["MEMOTYPE"]);
        }
        #endregion

        #region Load Change Function
        /// <summary>
        /// Builds the outgoing change for one item from the mirror table. The memo content is
        /// re-read from the current row, while Body, CreateTime, LastTime and OldMemo come from the
        /// stored metadata.
        /// </summary>
        public TransferMemoMechanism LoadChangeDataForMirrorDB(LoadChangeContext context)
        {
            DebugPrint("Enter LoadChangeDataForMirrorDB Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : LoadChangeDataForMirrorDB");

            ItemMetadata item;

            // The lookup result is not checked. A missing item leaves item null, the cast below
            // yields null, and the method returns null.
            this.metadataStore.TryGetItem(context.ItemChange.ItemId, out item);

            var memoMetadataItem = item as ItemMemoMetadata;
            if (memoMetadataItem == null)
            {
                return null;
            }

            // Tombstones carry no row to load, so asking for their data is treated as an invalid
            // request.
            if (item.IsTombstone)
            {
                throw new InvalidOperationException("Cannot load change data for a deleted item.");
            }

            TransferMemoMechanism memoMechanism = null;
            using (OleDbConnection conn = new OleDbConnection(connectionString))
            {
                // The row is located by the SUID held in metadata. If that SUID does not parse as
                // a number, no row matches and null is returned.
                string sqlString = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID = {1}", _mirrorDBTableName, ToSqlNumber(item.Suid));
                OleDbCommand command = new OleDbCommand(sqlString, conn);
                conn.Open();
                OleDbDataReader reader = command.ExecuteReader();

                if (reader.Read())
                {
                    // Get memo content
                    memoMechanism = new TransferMemoMechanism(_sqlBuilder.GetMemoItem(reader),
                        memoMetadataItem.Body, memoMetadataItem.CreateTime, memoMetadataItem.LastTime);
                    // OldMemo is the snapshot taken when the row was first scanned, so the
                    // receiver can compare old and new content.
                    memoMechanism.OldMemo = memoMetadataItem.ItemOldData;
                }
                reader.Close();
            }

            DebugPrint("Leave LoadChangeDataForMirrorDB Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : LoadChangeDataForMirrorDB");

            return memoMechanism;
        }

        /// <summary>
        /// MemDB counterpart of the load. The SUID must parse as an unsigned integer and is mapped
        /// to a record LUID through the table. A non-numeric SUID or a missing record gives null.
        /// </summary>
        public TransferMemoMechanism LoadChangeDataForMemDB(LoadChangeContext context)
        {
            DebugPrint("Enter LoadChangeDataForMemDB Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : LoadChangeDataForMemDB");

            ItemMetadata item;

            this.metadataStore.TryGetItem(context.ItemChange.ItemId, out item);

            var memoMetadataItem = item as ItemMemoMetadata;
            if (memoMetadataItem == null)
            {
                return null;
            }

            if (item.IsTombstone)
            {
                throw new InvalidOperationException("Cannot load change data for a deleted item.");
            }

            TransferMemoMechanism memoMechanism = null;
            uint iUid;
            // A non-numeric SUID cannot be mapped to a record, so the change is returned as null
            // instead of throwing.
            if (!uint.TryParse(item.Suid, out iUid))
            {
                return null;
            }

            MemDBTable table = this._dataProvider.GetMemDBTable(_mirrorDBTableName);
            // GetSuidToLuid converts the device SUID into the record key GetRecord expects.
            MemDBRecord record = table.GetRecord(table.GetSuidToLuid(iUid));
            if (record != null)
            {
                MemoItem memoItem = _sqlBuilder.GetMemoItem(record);

                memoMechanism = new TransferMemoMechanism(memoItem, memoMetadataItem.Body, memoMetadataItem.CreateTime, memoMetadataItem.LastTime);
                memoMechanism.OldMemo = memoMetadataItem.ItemOldData;
            }

            DebugPrint("Leave LoadChangeDataForMemDB Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : LoadChangeDataForMemDB");
            return memoMechanism;
        }


        /// <summary>
        /// Dispatches on the mode chosen by the last FindLocalChanges. The result is null when the
        /// item is missing, is not a memo, or has no matching row.
        /// </summary>
        public override object LoadChangeData(LoadChangeContext context)
        {
            DebugPrint("Enter LoadChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : LoadChangeData");

            TransferMemoMechanism memoMechanism = null;

            if (USEMemDBMemo)
            {
                memoMechanism = LoadChangeDataForMemDB(context);
            }
            else
            {
                memoMechanism = LoadChangeDataForMirrorDB(context);
            }

            DebugPrint("Leave LoadChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : LoadChangeData");
            return memoMechanism;
        }
        #endregion Load Change Function

        #region V1.7
        #region Apply Change Function
        /// <summary>
        /// Writes one incoming change into the mirror table and records the matching phone action.
        /// UpdateVersionAndMergeData merges fields. Other actions either create or update the row
        /// when the item is live (or being revived), or queue a Delete for a tombstone that still
        /// has a body.
        /// </summary>
        public void ApplyChangeDataForMirrorDB(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter ApplyChangeDataForMirrorDB Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : ApplyChangeDataForMirrorDB");

            TransferMemoMechanism memoMechanism = saveChangeContext.ChangeData as TransferMemoMechanism;

            // Nothing can be inserted without change data, so creates with no payload are dropped.
            if (memoMechanism == null && saveAction == SaveChangeAction.Create)
            {
                return;
            }

            // Merge path. The incoming memo is merged against the current row, and a MemoItem is
            // built only from the keys the merge returns.
            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                {
                    if (memoMechanism == null)
                    {
                        return;
                    }

                    MemoItem oldItem = this.GetMemoItem(item.Suid);
                    // Only the Content and Createtime keys are copied. Content is truncated to
                    // _iMaxLengthDetail, so a 500-character memo with a limit of 256 keeps its
                    // first 256 characters.
                    Dictionary<string, string> mergedList = SyncHelper.GetMergeItemSource2Target(
                        memoMechanism.Memo.GetDataDictionary(), oldItem.GetDataDictionary());

                    MemoItem mergedItem = new MemoItem();

                    if (mergedList != null)
                    {
                        foreach (KeyValuePair<string, string> strItem in mergedList)
                        {
                            if (strItem.Key == "Content")
                            {
                                mergedItem.Content = memoMechanism.Memo.Content.Substring(0,
                                    Math.Min(memoMechanism.Memo.Content.Length,
                                    _iMaxLengthDetail));
                            }
                            else if (strItem.Key == "Createtime")
                            {
                                mergedItem.CreateDate = memoMechanism.Memo.CreateDate;
                            }
                        }
                    }

                    using (OleDbConnection conn = new OleDbConnection(this.connectionString))
                    {
                        conn.Open();
                        // The merged item is written for this SUID, and the row's table ID is then
                        // read back so the phone action can refer to it.
                        _sqlBuilder.UpdateData(conn, mergedItem, item.Suid, _dataProvider);

                        string sqlString = string.Format("SELECT ID FROM {0} where SUID={1}", _mirrorDBTableName, ToSqlNumber(item.Suid));
                        OleDbCommand command = new OleDbCommand(sqlString, conn);
                        // Any failure while reading the ID, parsing it or sending is logged and
                        // swallowed. Changes already made to the metadata are kept.
                        try
                        {
                            OleDbDataReader reader = command.ExecuteReader();

                            if (reader.Read())
                            {
                                string strUid = reader["ID"].ToString();

                                // After the write, the metadata's Suid is set to UnknownUri and
                                // InsertID holds the table ID the Update action refers to.
                                item.Suid = UnknownUri;
                                item.InsertID = strUid;

                                {
                                    // With direct send, the action goes to the phone now and
                                    // OnDeviceResponse handles the reply. Otherwise it is buffered
                                    // in phoneActionBuffer. Either way _requestCount counts it.
                                    if (SupportDirectSendAction)
                                    {
                                        this.SendActionToPhoneImmediately(PhoneActionType.Update, (uint)int.Parse(strUid), this.OnDeviceResponse);
                                    }
                                    else
                                    {
                                        phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(strUid)));
                                    }

                                    _requestCount++;
                                }
                            }
                            reader.Close();
                        }
                        catch (Exception exception)
                        {
                            DebugPrint(exception.Message, SYNC_TYPE.common);
                        }
                    }
                }
            }
            else
            {
                // Because && binds tighter than ||, this reads as: a live item receiving a
                // non-delete, non-version-only change, or an Update change applied as Create to a
                // tombstone, which revives it.
                if ((change.ChangeKind != ChangeKind.Deleted) && (saveAction != SaveChangeAction.UpdateVersionOnly) && (!item.IsTombstone) ||
                        (change.ChangeKind == ChangeKind.Update) && (saveAction == SaveChangeAction.Create) && (item.IsTombstone))
                {
                    if (memoMechanism == null)
                    {
                        return;
                    }
                    object memoItem = memoMechanism.Memo;
                    // Clearing the tombstone flag before the write keeps a revived item from also
                    // matching the delete branch on a later apply.
                    item.IsTombstone = false;

                    using (OleDbConnection conn = new OleDbConnection(this.connectionString))
                    {
                        conn.Open();

                        // A fixed placeholder hash is stored, the item is marked as mapped, and
                        // the incoming memo becomes the snapshot used by later merges and
                        // duplicate checks.
                        item.Hash = "TempHash";
                        item.MappedItem = true;
                        (item as ItemMemoMetadata).ItemOldData = (MemoItem)memoItem;

                        if (saveAction == SaveChangeAction.Create)
                        {
                            // Creates stop once rows seen at scan time plus rows added in this
                            // session reach PhoneMaxItemCount. For example, 990 + 10 >= 1000 skips
                            // the insert, while the metadata changes above are kept.
                            if ((PhonePrevItemCount + PhoneRealAddedCount) >= PhoneMaxItemCount)
                            {
                                return;
                            }

                            (memoItem as MemoItem).MemoType = MemoEnumType.General;
                            // Inserted memos are forced to General, the one type both scan filters
                            // keep, so the new row is picked up by later scans.
                            this._sqlBuilder.InsertData(conn, (MemoItem)memoItem, this._dataProvider, string.Empty);

                            String strUhri;
                            // The new row's ID is taken as the largest ID in the table. This
                            // depends on IDs increasing and on no other insert happening between
                            // these two statements.
                            string sqlString = "SELECT MAX(ID) AS ID FROM " + _mirrorDBTableName;
                            OleDbCommand command = new OleDbCommand(sqlString, conn);
                            try
                            {
                                OleDbDataReader reader = command.ExecuteReader();
                                if (reader.Read())
                                {
                                    strUhri = reader["ID"].ToString();
                                    DebugPrint("New Memo ID = " + strUhri, SYNC_TYPE.Outlook_Memo);
                                    item.InsertID = strUhri;
                                    item.Suid = UnknownUri;

                                    if (SupportDirectSendAction)
                                    {
                                        this.SendActionToPhoneImmediately(PhoneActionType.Insert, (uint)int.Parse(strUhri), this.OnDeviceResponse);
                                    }
                                    else
                                    {
                                        phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(strUhri)));
                                    }
                                    PhoneProvider._requestCount++;

                                    // Counting the real additions keeps the capacity check above
                                    // accurate across multiple creates in one session.
                                    PhoneRealAddedCount++;
                                }
                                reader.Close();
                            }
                            catch (Exception exception)
                            {
                                DebugPrint(exception.Message, SYNC_TYPE.common);
                            }

                        }
                        else
                        {
                            (memoItem as MemoItem).MemoType = MemoEnumType.General;

                            // Update path. The whole incoming memo overwrites the row for this
                            // SUID, then the ID is read back exactly as in the merge path.
                            _sqlBuilder.UpdateData(conn, (MemoItem)memoItem, item.Suid, _dataProvider);

                            string sqlString = string.Format("SELECT ID FROM {0} where SUID={1}", _mirrorDBTableName, ToSqlNumber(item.Suid));
                            OleDbCommand command = new OleDbCommand(sqlString, conn);
                            try
                            {
                                OleDbDataReader reader = command.ExecuteReader();

                                if (reader.Read())
                                {
                                    string strUid = reader["ID"].ToString();

                                    item.Suid = UnknownUri;

                                    item.InsertID = strUid;

                                    {
                                        if (SupportDirectSendAction)
                                        {
                                            this.SendActionToPhoneImmediately(PhoneActionType.Update, (uint)int.Parse(strUid), this.OnDeviceResponse);
                                        }
                                        else
                                        {
                                            phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(strUid)));
                                        }

                                        _requestCount++;
                                    }
                                }
                                reader.Close();
                            }
                            catch (Exception exception)
                            {
                                DebugPrint(exception.Message, SYNC_TYPE.common);
                            }
                        }
                    }
                }
                else if (item.IsTombstone && ((item as ItemMemoMetadata).Body != string.Empty))
                {
                    using (OleDbConnection conn = new OleDbConnection(this.connectionString))
                    {
                        conn.Open();
                        DateTime tBefore = DateTime.Now;
                        // The tombstone's write time is set to the local time of the delete
                        // request.
                        item.LastWriteTimeUtc = tBefore;
                        string sqlString = string.Format("SELECT ID FROM {0} where SUID={1}", _mirrorDBTableName, ToSqlNumber(item.Suid));
                        OleDbCommand command = new OleDbCommand(sqlString, conn);
                        // Unlike the other branches, this lookup has no try/catch, so a query or
                        // parse failure propagates to the caller.
                        OleDbDataReader reader = command.ExecuteReader();

                        if (reader.Read())
                        {
                            string strUid = reader["ID"].ToString();
                            if (SupportDirectSendAction)
                            {
                                this.SendActionToPhoneImmediately(PhoneActionType.Delete, (uint)int.Parse(strUid), this.OnDeviceResponse);
                            }
                            else
                            {
                                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)int.Parse(strUid)));
                            }
                            _requestCount++;
                        }
                        reader.Close();
                    }
                }
            }

            // TotalRequestCount keeps the highest _requestCount seen, so it never decreases within
            // a session.
            DebugPrint(string.Format("Request count = {0}", RequestCount), SYNC_TYPE.common);
            if (_requestCount > TotalRequestCount)
                TotalRequestCount = _requestCount;

            DebugPrint("Leave ApplyChangeDataForMirrorDB Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : ApplyChangeDataForMirrorDB");
        }
        /// <summary>
        /// MemDB counterpart of the apply. It has the same branch structure, but writes through the
        /// SQL builder with a null connection and addresses the phone by record LUID instead of
        /// table ID.
        /// </summary>
        public void ApplyChangeDataForMemDB(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter ApplyChangeDataForMemDB Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : ApplyChangeDataForMemDB");

            TransferMemoMechanism memoMechanism = saveChangeContext.ChangeData as TransferMemoMechanism;
            if (null != memoMechanism)
            {
                // Incoming content is truncated up front when a positive limit is set. For
                // example, with a limit of 256 a 300-character body is cut to 256 characters in
                // both Body and Memo.Content. A limit of 0 or below leaves the body unchanged.
                if (this._iMaxLengthDetail > 0)
                {
                    if (memoMechanism.Body.Length > _iMaxLengthDetail)
                        memoMechanism.Memo.Content = memoMechanism.Body = memoMechanism.Body.Substring(0, _iMaxLengthDetail);
                }
            }

            if (memoMechanism == null && saveAction == SaveChangeAction.Create)
            {
                return;
            }

            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                {
                    if (memoMechanism == null)
                    {
                        return;
                    }
                    // The current memo is read through GetMemoItem, which queries the OLE DB
                    // mirror table even on this path.
                    MemoItem oldItem = this.GetMemoItem(item.Suid);
                    Dictionary<string, string> mergedList = SyncHelper.GetMergeItemSource2Target(
                        memoMechanism.Memo.GetDataDictionary(), oldItem.GetDataDictionary());

                    MemoItem mergedItem = new MemoItem();

                    if (mergedList != null)
                    {
                        foreach (KeyValuePair<string, string> strItem in mergedList)
                        {
                            if (strItem.Key == "Content")
                            {
                                mergedItem.Content = memoMechanism.Memo.Content.Substring(0,
                                    Math.Min(memoMechanism.Memo.Content.Length,
                                    _iMaxLengthDetail));
                            }
                            else if (strItem.Key == "Createtime")
                            {
                                mergedItem.CreateDate = memoMechanism.Memo.CreateDate;
                            }
                        }
                    }

                    SetLastProcessMethodInfo("Begin : ApplyChangeDataMergeFromMemDB");

                    if (item == null) return;

                    // UpdateData returns -1 on failure, and then the method ends before any phone
                    // action is recorded.
                    int iResult = _sqlBuilder.UpdateData(null, mergedItem, item.Suid, _dataProvider);
                    
                    if(iResult == -1) return;

                    MemDBTable table = this._dataProvider.GetMemDBTable(_mirrorDBTableName);

                    uint iSuid;
                    // The SUID must parse as an unsigned integer to be mapped to a record.
                    // Otherwise no action is sent.
                    if (!uint.TryParse(item.Suid, out iSuid))
                    {
                        return;
                    }
                    MemDBRecord record = table.GetRecord(table.GetSuidToLuid(iSuid));
                    if (record != null)
                    {
                        // InsertID becomes the record's LUID, and the Update action targets that
                        // LUID. This branch does not change _requestCount.
                        item.InsertID = record.LUID.ToString();
                        {
                            if (SupportDirectSendAction)
                            {
                                this.SendActionToPhoneImmediately(PhoneActionType.Update, (uint)record.LUID, this.OnDeviceResponse);
                            }
                            else
                            {
                                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)record.LUID));
                            }
                        }
                    }

                    SetLastProcessMethodInfo("End : ApplyChangeDataMergeFromMemDB");
                }
            }
            else
            {
                if ((change.ChangeKind != ChangeKind.Deleted) && (saveAction != SaveChangeAction.UpdateVersionOnly) && (!item.IsTombstone) ||
                    (change.ChangeKind == ChangeKind.Update) && (saveAction == SaveChangeAction.Create) && (item.IsTombstone))
                {
                    if (memoMechanism == null)
                    {
                        return;
                    }
                    object memoItem = memoMechanism.Memo;
                    item.IsTombstone = false;

                    MemDBTable table = this._dataProvider.GetMemDBTable(_mirrorDBTableName);
                    item.Hash = "TempHash";
                    item.MappedItem = true;
                    (item as ItemMemoMetadata).ItemOldData = (MemoItem)memoItem;

                    if (saveAction == SaveChangeAction.Create)
                    {
                        if ((PhonePrevItemCount + PhoneRealAddedCount) >= PhoneMaxItemCount)
                        {
                            return;
                        }

                        // On MemDB, InsertData returns the new record id directly, or -1 on
                        // failure. So no MAX(ID) query is needed, and a failed insert records
                        // nothing.
                        int uid = _sqlBuilder.InsertData((OleDbConnection)null, (MemoItem)memoItem, this._dataProvider,string.Empty);
                        if (uid > -1)
                        {
                            DebugPrint(String.Format("New Contact ID = {0}", uid.ToString()), SYNC_TYPE.common);
                            item.InsertID = uid.ToString();
                            // As on the mirror path, Suid becomes UnknownUri and InsertID holds
                            // the id the Insert action refers to.
                            item.Suid = UnknownUri;

                            if (SupportDirectSendAction)
                            {
                                this.SendActionToPhoneImmediately(PhoneActionType.Insert, (uint) uid, this.OnDeviceResponse);
                            }
                            else
                            {
                                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint) uid));
                            }

                            PhoneProvider._requestCount++;

                            PhoneRealAddedCount++;
                        }
                    }
                    else
                    {

                        (memoItem as MemoItem).MemoType = MemoEnumType.General;

                        uint iSuid;
                        if (!uint.TryParse(item.Suid , out iSuid))
                        {
                            return;
                        }

                        int iLuid = -1;
                        // The SUID is mapped to a LUID. If no record exists for it, the update is
                        // abandoned without an action.
                        iLuid = (int)table.GetSuidToLuid(iSuid);
                        MemDBRecord record = table.GetRecord((uint)iLuid);

                        bool isExistItem = false;

                        if (null == record)
                        {
                            return;
                        }

                        {
                            ((MemoItem)memoItem).RecordID = iLuid;

                            int iResult = -1;
                            if (!isExistItem)
                            {
                                // A failed update (-1) ends the method before the write time or an
                                // action is recorded.
                                iResult = _sqlBuilder.UpdateData(null, memoItem, item.Suid, _dataProvider);
                                if (iResult == -1)
                                {
                                    return;
                                }
                            }

                            if (iLuid != -1)
                            {
                                item.InsertID = iLuid.ToString();
                                
                                {
                                    // The write time is stamped just before the Update action is
                                    // sent or buffered.
                                    item.LastWriteTimeUtc = DateTime.Now;
                                    if (SupportDirectSendAction)
                                    {
                                        this.SendActionToPhoneImmediately(PhoneActionType.Update, (uint)iLuid, this.OnDeviceResponse);
                                    }
                                    else
                                    {
                                        phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)iLuid));
                                    }
                                    PhoneProvider._requestCount++;
                                }
                            }
                        }
                    }
                }
                else if (item.IsTombstone && ((item as ItemMemoMetadata).Body != string.Empty))
                {
                    {
                        DateTime tBefore = DateTime.Now;
                        item.LastWriteTimeUtc = tBefore;

                        // A delete needs the record's LUID, so non-numeric SUIDs and unknown
                        // records end the method quietly.
                        MemDBTable table = this._dataProvider.GetMemDBTable(_mirrorDBTableName);

                        uint iSuid;
                        if (!uint.TryParse(item.Suid, out iSuid))
                        {
                            return;
                        }

                        int iLuid = -1;
                        iLuid = (int)table.GetSuidToLuid(iSuid);
                        MemDBRecord record = table.GetRecord((uint)iLuid);
                        if (null == record)
                        {
                            return;
                        }

                        // An empty record has nothing for the phone to delete, so no action is
                        // sent.
                        if (IsMemDBRecordNullOrEmpty(record))
                        {
                            // No need to delete this item.
                            return;
                        }

                        string modified_type = String.Empty;
                        if (null != record)
                        {
                            // A missing SYNC_MODIFIED_TYPE is read as an empty string. A record
                            // whose value is "2" gets no Delete action.
                            modified_type = (record.GetField("SYNC_MODIFIED_TYPE") == null) ? "" : record.GetField("SYNC_MODIFIED_TYPE").ToString();
                        }

                        if (iLuid != -1 && modified_type != "2")
                        {
                            if (SupportDirectSendAction)
                            {
                                this.SendActionToPhoneImmediately(PhoneActionType.Delete, (uint)iLuid, this.OnDeviceResponse);
                            }
                            else
                            {
                                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)iLuid));
                            }
                            PhoneProvider._requestCount++;
                        }
                    }
                }
            }

            // The request totals are updated just as at the end of the mirror apply.
            DebugPrint(string.Format("Request count = {0}", RequestCount), SYNC_TYPE.common);
            if (_requestCount > TotalRequestCount)
                TotalRequestCount = _requestCount;

            DebugPrint("Leave ApplyChangeDataForMemDB Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : ApplyChangeDataForMemDB");
        }

        /// <summary>
        /// Treats a record as empty when CREATE_DATE and DETAIL are null, or when CREATE_DATE, SUID
        /// and DETAIL all convert to empty strings. Any non-empty value among them makes it
        /// non-empty.
        /// </summary>
        private bool IsMemDBRecordNullOrEmpty(MemDBRecord record)
        {
            var createDate = record.GetField("CREATE_DATE");
            var suid = record.GetField("SUID");
            var detail = record.GetField("DETAIL");

            if (createDate == null && createDate == null && detail == null)
            {
                return true;
            }

            if (string.IsNullOrEmpty(createDate.ToString())
                && string.IsNullOrEmpty(suid.ToString())
                && string.IsNullOrEmpty(detail.ToString()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Dispatches on the same USEMemDBMemo value as LoadChangeData, so a change is loaded and
        /// applied against the same storage.
        /// </summary>
        public override void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter ApplyChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : ApplyChangeData");

            if (USEMemDBMemo)
            {
                ApplyChangeDataForMemDB(saveAction, change, item, saveChangeContext);
            }
            else
            {
                ApplyChangeDataForMirrorDB(saveAction, change, item, saveChangeContext);
            }

            DebugPrint("Leave ApplyChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : ApplyChangeData");
        }
        #endregion Apply Change Function

        #region Get MetaData Item

        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            SetLastProcessMethodInfo("Begin : GetMetadataItem");
            TransferMemoMechanism memoMechanism = data as TransferMemoMechanism;

            // ChangeKind is treated as a flag set: any change with the UnknownItem bit gets fresh
            // memo metadata built from the incoming data, without a store lookup.
            if (((int)change.ChangeKind & (int)ChangeKind.UnknownItem) == (int)ChangeKind.UnknownItem)
            {
                item = new ItemMemoMetadata();

                var phoneItem = item as ItemMemoMetadata;
                if (phoneItem != null && memoMechanism != null)
                {
                    phoneItem.ItemId = change.ItemId;
                    phoneItem.Body = memoMechanism.Body;
                    phoneItem.CreateTime = memoMechanism.CreateTime;
                }
            }
            else
            {
                // Known changes reuse the stored metadata. If it is missing, new metadata is
                // built, with an empty body when no data came in, which later keeps the delete
                // path from sending a Delete.
                if (!this.metadataStore.TryGetItem(change.ItemId, out item))
                {
                    item = new ItemMemoMetadata();

                    var phoneItem = item as ItemMemoMetadata;
                    if (phoneItem != null)
                    {
                        item.ItemId = change.ItemId;
                        if (data == null)
                        {
                            phoneItem.Body = string.Empty;
                        }
                        else if (memoMechanism != null)
                        {
                            phoneItem.Body = memoMechanism.Body;
                            phoneItem.CreateTime = memoMechanism.CreateTime;
                        }
                    }

                }
            }
            SetLastProcessMethodInfo("End : GetMetadataItem");
        }

        #endregion GetMetadataItem

        #region Check Duplicate

        /// <summary>
        /// First-sync duplicate check for an incoming item not yet in the store. It looks for
        /// existing metadata whose body matches within _iMaxLengthDetail characters. On a match it
        /// adopts that metadata's SUID, hash, times and snapshot, and then classifies how the two
        /// memos differ.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem,
            out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate");
            var phoneItem = item as ItemMemoMetadata;
            var outlookItem = sourceItem as MemoItem;
            targetItem = null;
            // Only memo metadata can be compared, and anything else is reported as not a
            // duplicate.
            if (phoneItem == null)
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }

            if (!this.metadataStore.Has(phoneItem.ItemId))
            {
                ItemMetadata metaItem;
                int iCompareLength = 0;
                iCompareLength = this._iMaxLengthDetail;
                if (this.metadataStore.TryGetDuplicateItem(phoneItem.Body == null ? "" : phoneItem.Body, iCompareLength,
                    out metaItem))// duplicates
                {
                    if (metaItem == null) return FirstSyncDuplicateState.NoDuplicate;

                    Dictionary<string, string> diffs = null;
                    // Differences are computed only when both the incoming memo and the stored
                    // snapshot exist. Otherwise diffs stays null and the merge classification
                    // below decides the result.
                    if (outlookItem != null)
                        if (((metaItem as ItemMemoMetadata).ItemOldData != null))
                            diffs = SyncHelper.GetDataDiff((metaItem as ItemMemoMetadata).ItemOldData.GetDataDictionary(), outlookItem.GetDataDictionary());

                    phoneItem.Suid = metaItem.Suid;
                    phoneItem.LastWriteTimeUtc = metaItem.LastWriteTimeUtc;
                    phoneItem.Hash = metaItem.Hash;
                    phoneItem.MappedItem = true;
                    phoneItem.ItemOldData = (metaItem as ItemMemoMetadata).ItemOldData;

                    // The matched store entry is replaced by the incoming metadata, which now
                    // carries the device SUID. AddedCount is raised for each match.
                    metadataStore.ChangeItemInfo(metaItem, phoneItem);

                    AddedCount += 1;

                    // An empty diff means every compared field is equal, so no merge is needed.
                    if (diffs != null && diffs.Count == 0)
                    {
                        return FirstSyncDuplicateState.TotallySame;
                    }

                    MemoItem oldItem = this.GetMemoItem(item.Suid);
                    Dictionary<string, string> mergedList = null;

                    // The incoming memo is merged against the current mirror row. A null result
                    // means a conflict, a non-empty result means fields can be merged, and an
                    // empty result means nothing to merge.
                    mergedList = SyncHelper.GetMergeItemSource2Target(outlookItem.GetDataDictionary(), oldItem.GetDataDictionary());

                    if (mergedList == null) return FirstSyncDuplicateState.SameButConflict;
                    else if (mergedList.Count > 0) return FirstSyncDuplicateState.SameCanMerge;
                    else return FirstSyncDuplicateState.NoItemMerge;
                }
            }

            return FirstSyncDuplicateState.NoDuplicate;
        }

        #endregion Check Duplicate

        #region Hash String

        /// <summary>
        /// Hashes the mirror row by concatenating, in column order, every column after the first
        /// whose name contains DETAIL or CREATE_DATE. Empty values and "0" are left out. For
        /// example, DETAIL "abc" with CREATE_DATE "0" hashes just "abc".
        /// </summary>
        public override string GetHashString(OleDbDataReader myReader)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 1; i < myReader.FieldCount; i++)
            {
                if (myReader.GetName(i).Contains("DETAIL") || myReader.GetName(i).Contains("CREATE_DATE"))
                {
                    if (!string.IsNullOrEmpty(myReader.GetValue(i).ToString()) && myReader.GetValue(i).ToString() != "0")
                        sb.Append(myReader.GetValue(i));
                }
            }

            return HashString(sb.ToString());
        }


        /// <summary>
        /// Memo rows add no exception hash, so the empty string is returned for every row.
        /// </summary>
        public override string GetExceptionHashString(OleDbDataReader myReader)
        {
            return "";
        }

        public override string GetExceptionHashString(MemDBRecord record)
        {
            return "";
        }

        /// <summary>
        /// The MemDB hash covers only the DETAIL field, matched case-insensitively, with carriage
        /// returns removed. For example, "a\r\nb" and "a\nb" hash the same. Unlike the reader
        /// version, CREATE_DATE is not included.
        /// </summary>
        public override string GetHashString(MemDBRecord record)
        {
            StringBuilder excHashString = new StringBuilder();
            StringBuilder hashString = new StringBuilder();

            // Fields is cast to a dictionary here, so any other field container type throws
            // InvalidCastException.
            foreach (var pair in (Dictionary<string, object>)record.Fields)
            {
                if (pair.Key.ToUpperInvariant().Equals("DETAIL"))
                {
                    var data = pair.Value.ToString();
                    data = data.Replace("\r", "");
                    hashString.Append(data);
                }
            }
            return HashString(hashString.ToString());
        }
        #endregion Hash String

        #region Dispose Function

        /// <summary>
        /// Metadata is invalidated only when the sync was not cancelled. This runs before the store
        /// is closed, because the store is unusable after CloseStore.
        /// </summary>
        public override void Dispose()
        {
            if (!IsSyncCancel)
            {
                this.InvalidateMetadata();
            }

            // The data provider is the only member disposed here. The builder, handler, connection
            // and profile references are only cleared.
            if (this._dataProvider != null)
            {
                this._dataProvider.Dispose();
                this._dataProvider = null;
            }

            if (this._sqlBuilder != null)
            {
                this._sqlBuilder = null;
            }

            if (this._actionHandler != null)
            {
                this._actionHandler = null;
            }

            if (this._deviceConnection != null)
            {
                this._deviceConnection = null;
            }

            if (this._deviceProfile != null)
            {
                this._deviceProfile = null;
            }

            if (this.metadataStore != null)
            {
                this.metadataStore.CloseStore();
                this.metadataStore = null;
            }

            // Buffered phone actions that were never sent are discarded last, after the store is
            // closed.
            ClearPhoneActionBuffer();
        }
        #endregion
        #endregion V1.7
    }
}
