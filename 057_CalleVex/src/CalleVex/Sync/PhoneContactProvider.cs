/*
 * Detects and applies phonebook contact changes for a Microsoft Sync Framework session, keeping
 * metadata for each contact keyed by its SUID. The constructor creates a phonebook data provider
 * and an SQL builder chosen from the device profile, and decides whether edits are detected by a
 * last-modified field or by a content hash. FindLocalChanges scans either an in-memory record
 * table or an OLE DB mirror table, creating or re-versioning metadata, then tombstones items that
 * disappeared; LoadChangeData reads a contact back out for the engine. ApplyChangeData writes
 * incoming creates, updates, merges and deletes into the same store and turns each into a device
 * action, either sent at once through SendActionToPhoneImmediately on the UI dispatcher or queued
 * in phoneActionBuffer. The 'UseMemDB' model property is read again on each of these calls to
 * choose the store, and Dispose ends the sync and releases the store and providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.Data.OleDb;
using System.Text;
using Microsoft.Synchronization;
using System.Diagnostics;
using System.Windows;
using System.Security.Cryptography;
using CalleVex.Common.Interfaces.DeviceDataService;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Util;
using CalleVex.Services.DeviceDataServiceImpl;

namespace CalleVex.Sync
{
    /// <summary>
    /// Contact provider built on PhoneProvider; it reads and updates inherited state such as
    /// metadataStore, tickCount, IsSyncCancel, phoneActionBuffer, _requestCount and the two-phone
    /// and account fields set in the constructor.
    /// </summary>
    public class PhoneContactProvider : PhoneProvider
    {
        #region
        /// <summary>
        /// Compared against a record's last-modified field in FindLocalChangeFromMemDB: a record
        /// carrying exactly this value is treated as unchanged, whatever LastWriteTimeUtc the
        /// metadata holds.
        /// </summary>
        private static DateTime LASTMODIFIEDTIME_UNCHANGE = new DateTime(1900, 1, 1, 6, 0, 0);
        #endregion

        #region Constructor Function and Destructor Function

        /// <summary>
        /// Everything is handed to the base first, because the setup below uses _deviceConnection,
        /// which the base constructor sets, to build the data provider, read the profile and test
        /// two-phone support.
        /// </summary>
        public PhoneContactProvider(Guid replicaId,
                                    string folderPath,
                                    string knowledgeFilePath,
                                    string metadataFilePath,
                                    string tickCountFilePath,
                                    IDeviceConnection connection,
                                    SyncDataType syncDataType,
                                    ActionResultHandler actionHandler, string  sAccount)
            : base(replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection, syncDataType, actionHandler, sAccount)
        {
            // Table name used both as the mirror database table in SQL text and as the MemDB table
            // key, so both stores share one name.
            _mirrorDBTableName = "PHONEBOOK";

            // Init runs straight after creation with the same connection, before any table lookup,
            // session or item call goes through _dataProvider.
            _dataProvider = DeviceDataProvider.CreatePhonebookInstance(_deviceConnection);
            _dataProvider.Init(_deviceConnection);

            // "WM" is kept as the product name only when the connection has no "Phonebook"
            // profile; a profile value replaces it and decides which SQL builder the factory
            // returns.
            string syncProductName = "WM";
            ProfileAccessor profileAccessor = new ProfileAccessor(_deviceConnection);
            IDeviceProfile deviceProfile = profileAccessor.GetDeviceProfile("Phonebook");
            if (deviceProfile != null)
            {
                syncProductName = deviceProfile.GetPropertyValue((int)PROFILECATEGORY_PHONEBOOK.PHONEBOOK_CATEGORY_SYNC_PRODUCT_NAME);
            }
            // The builder turns rows and records into PhonebookItem objects and performs inserts
            // and updates; a null result is only logged here and construction continues.
            _sqlBuilder = SyncProvider.SQLBuilder.SQLBuilderFactory.GetSQLBuidler(syncProductName, _deviceConnection);
            if (_sqlBuilder == null)
            {
                DebugPrint("SQLBuilder is null !!");
            }

            // Both flags must hold for two-phone mode; the mode name is lowercased once here and
            // later used to filter mirror-database queries and stamped onto created or updated
            // contacts.
            if (_deviceConnection.TwoPhoneSupport && _deviceConnection.TwoPhoneService)
            {
                _bIsTwoPhoneModeService = true;
                _sCurrentTwoPhoneMode = _deviceConnection.CurrentTwoPhoneMode.ToString().ToLower();
            }

            // An empty field name means timestamps can't be used, so SupportLastModificationTime
            // keeps its value and change detection relies on hashes; the scans can still turn
            // timestamp support off later for the whole provider.
            LastModificationField = GetLastModificationFieldName(SyncDataType.Contact);

            if (!string.IsNullOrEmpty(LastModificationField))
                SupportLastModificationTime = true;

            // Runs after LastModificationField is settled and after the profile lookup, as the
            // last step of construction.
            GetPhoneSupportField();

        }
        ~PhoneContactProvider()
        {
        }
        #endregion

        #region FindLocalChanges

        /// <summary>
        /// Detects local edits and deletions for one sync pass; iSequence is passed through only to
        /// the progress events.
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {
            // The tick count is read once, so every item created, changed or tombstoned in this
            // pass gets the same version (0, tick).
            ulong currentLocalTickCount = tickCount;

            // Only the exact text "true" selects the in-memory table; any other value, including a
            // missing property, selects the OLE DB mirror database.
            if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
            {
                DebugPrint("UseMemDB : True ");
                FindLocalChangeFromMemDB(iSequence, ref currentLocalTickCount);
            }
            else
            {
                DebugPrint("UseMemDB : False ");
                FindLocalChangeFromMirrorDB(iSequence, ref currentLocalTickCount);
            }

            DebugPrint("SupportLastModificationTime : " + SupportLastModificationTime.ToString() + " ");
            List<string> lstCurrentItemsSuid = new List<string>();
            // Collects the SUIDs present right now; FindLocalChangeDNormal treats any metadata
            // item whose SUID is not in this list as deleted.
            GetCurrentItems(_dataProvider, _mirrorDBTableName, ref lstCurrentItemsSuid);
            lstCurrentItemsSuid.Sort();

            // Without a metadata store there is nothing to tombstone, so the deletion pass is
            // skipped.
            if (metadataStore == null)
                return;

            // Tombstones are collected here and written after the scan, so the foreach over
            // metadataStore in FindLocalChangeDNormal does not modify the store it is enumerating.
            List<ItemMetadata> toUpdate = new List<ItemMetadata>();

            // After the first history-based sync, deletions come from records the device flags
            // with SYNC_MODIFIED_TYPE "2"; otherwise they are found by comparing every metadata
            // item with the current SUID list.
            if (SupportSyncHistory && IsFirstSyncHistory == false)
                FindLocalChangeDFastSync(currentLocalTickCount, lstCurrentItemsSuid, toUpdate);
            else
                FindLocalChangeDNormal(currentLocalTickCount, lstCurrentItemsSuid, toUpdate);

            // Each collected item is written back with its tombstone flag and new change version.
            foreach (ItemMetadata item in toUpdate)
            {
                metadataStore.SetItemInfo(item);
            }
        }

        /// <summary>
        /// Walks the MemDB table record by record and, for each record flagged as deleted,
        /// tombstones the matching live metadata item with the pass's tick count; records whose
        /// SUID has no metadata are ignored.
        /// </summary>
        private void FindLocalChangeDFastSync(ulong currentLocalTickCount, List<string> lstCurrentItemsSuid, List<ItemMetadata> toUpdate)
        {
            DebugPrint("FindLocalChangeDFastSync");

            // Reads the MemDB table even when the scan above used the mirror database, because
            // this path depends only on the sync-history flags.
            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);

            MemDBRecord record = table.LoadFirstRecord();
            if (record != null)
            {
                while (record != null)
                {
                    if (IsSyncCancel)
                        return;

                    // Only records whose SYNC_MODIFIED_TYPE is present and not "2" are skipped; a
                    // record with no such field falls through and is tombstoned like a type "2"
                    // record.
                    if (record.GetField("SYNC_MODIFIED_TYPE") != null &&
                        record.GetField("SYNC_MODIFIED_TYPE").ToString() != "2")
                    {
                        record = table.LoadNextRecord();
                        continue;
                    }

                    String sSUID = record.GetField("SUID").ToString();

                    ItemMetadata itemLocal = null;
                    // An item that is already a tombstone is left alone, so repeated passes do not
                    // keep bumping its delete version.
                    if (metadataStore.TryGetItem(record.GetField("SUID").ToString(), out itemLocal)
                        && itemLocal.IsTombstone == false)
                    {
                        itemLocal.IsTombstone = true;
                        // Replica key 0 marks the local replica; the tick count is the one
                        // captured at the start of FindLocalChanges.
                        itemLocal.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                        toUpdate.Add(itemLocal);
                    }
                    record = table.LoadNextRecord();
                }
            }
        }

        /// <summary>
        /// Enumerates the whole metadata store, casting each item to ItemContactMetadata. Example:
        /// the store holds SUIDs "5" and "7" and the current list is ["5"]; Find returns null for
        /// "7", so that item becomes a tombstone with version (0, tick) and is added to toUpdate.
        /// </summary>
        private void FindLocalChangeDNormal(ulong currentLocalTickCount, List<string> lstCurrentItemsSuid, List<ItemMetadata> toUpdate)
        {
            foreach (ItemContactMetadata item in metadataStore)
            {
                // A cancel stops the loop but keeps the tombstones found so far; the caller still
                // writes them.
                if (IsSyncCancel)
                    break;
                
                DebugPrint(string.Format("{0} {1} {2} {3}",
                            item.ItemId.ToString(),
                            item.Suid,
                            item.ChangeVersion.ToString(),
                            item.Uri));

                // Find returns the matching string or null, so an item whose own SUID is empty or
                // null also counts as missing and is tombstoned.
                string sSuid = lstCurrentItemsSuid.Find((lstItem) => { return lstItem == item.Suid; });

                if (string.IsNullOrEmpty(sSuid))
                {
                    if (item.IsTombstone == false)
                    {
                        item.IsTombstone = true;
                        item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                        toUpdate.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Scans the OLE DB mirror table, adding metadata for unseen SUIDs and re-versioning rows
        /// whose timestamp or hash differs from what was stored.
        /// </summary>
        private void FindLocalChangeFromMirrorDB(int iSequence, ref ulong currentLocalTickCount)
        {
            // The row count drives the progress total and is kept in PhonePrevItemCount, which the
            // create paths later add to PhoneRealAddedCount when checking PhoneMaxItemCount.
            int iPhoneBookItemCount = GetLocalItemCount(_mirrorDBTableName);
            PhonePrevItemCount = iPhoneBookItemCount;

            using (OleDbConnection myOleDbConnection = new OleDbConnection(connectionString))
               {
                    // Filters are appended one by one and each checks for "WHERE" to choose
                    // between WHERE and AND. Example with all three active: SELECT * FROM
                    // PHONEBOOK WHERE SYNCACCOUNT = ? AND TWOPHONE_MODE = 'mode' AND
                    // SYNC_MODIFIED_TYPE = 0.
                    String strSql = "SELECT * FROM " + _mirrorDBTableName;
                    if (!string.IsNullOrEmpty(_sCurrentAccount))
                    {
                        // The account goes in as a parameter; OLE DB binds parameters by position,
                        // so the ? must stay the first placeholder in the text.
                        strSql += " WHERE SYNCACCOUNT = ?";
                    }
                    // The two-phone mode name is formatted directly into the SQL text between
                    // single quotes.
                    if (_bIsTwoPhoneModeService)
                    {
                        if (strSql.Contains("WHERE"))
                        {
                            strSql += String.Format(" AND TWOPHONE_MODE = '{0}'", _sCurrentTwoPhoneMode);
                        }
                        else
                        {
                            strSql += String.Format(" WHERE TWOPHONE_MODE = '{0}'", _sCurrentTwoPhoneMode);
                        }
                    }

                    // With sync history past the first run, only rows of modified type 0 are read
                    // here; rows flagged as deleted are left to FindLocalChangeDFastSync.
                    if (SupportSyncHistory && IsFirstSyncHistory == false)
                    {
                        if (strSql.Contains("WHERE"))
                        {
                            strSql += String.Format(" AND SYNC_MODIFIED_TYPE = {0}", 0);
                        }
                        else
                        {
                            strSql += String.Format(" WHERE SYNC_MODIFIED_TYPE = {0}", 0);
                        }
                    }

                    OleDbCommand myOleDbCommand = new OleDbCommand(strSql, myOleDbConnection);
                    if (!string.IsNullOrEmpty(_sCurrentAccount))
                    {
                        // The parameter name is not used for binding; the trimmed account value
                        // fills the single placeholder.
                        myOleDbCommand.Parameters.AddWithValue("SYNCACCOUNT", _sCurrentAccount.Trim());
                    }
                    myOleDbConnection.Open();

                    OleDbDataReader myReader = myOleDbCommand.ExecuteReader();

                    int iCount = 0;

                    // Each row is compared with metadata looked up by its SUID text.
                    while (myReader.Read())
                    {
                        if (IsSyncCancel)
                            break;

                        // The Uri is the contact's last name followed by its first name and, with
                        // the mobile number and email, is what CheckDuplicate matches against
                        // later.
                        String sUri = GetItemUri(myReader);
                        ItemMetadata item;

                        // An unseen SUID gets new metadata with a fresh global id and a creation
                        // version equal to its change version, so the engine treats it as a new
                        // item.
                        if (!metadataStore.TryGetItem(myReader["SUID"].ToString(), out item))
                        {
                            ItemContactMetadata metadata = new ItemContactMetadata();

                            metadata.Uri = sUri;
                            metadata.MobileNumberUri = GetMobileNumber(myReader);
                            metadata.EmailAddressUri = GetEmailAddress(myReader);

                            metadata.IsTombstone = false;
                            metadata.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                            metadata.CreationVersion = new SyncVersion(0, currentLocalTickCount);
                            metadata.ChangeVersion = metadata.CreationVersion;
                            // The current local time is kept only when timestamps can't be used;
                            // otherwise it is replaced by the row's last-modified value below.
                            metadata.LastWriteTimeUtc = DateTime.Now;

                            // The parsed contact is stored as ItemOldData, the snapshot
                            // LoadChangeData later sends as OldContact.
                            PhonebookItem pbItem = _sqlBuilder.GetContact(myReader);
                            // One row with an empty, unparsable or pre-1900 last-modified value
                            // switches timestamp detection off for the rest of the provider's
                            // life, because the flag lives on the instance; later rows then all
                            // use hashes.
                            if (SupportLastModificationTime)
                            {
                                DateTime temp;
                                if (string.IsNullOrEmpty(LastModificationField) 
                                    || myReader[LastModificationField] == null
                                    || myReader[LastModificationField].ToString() == string.Empty
                                    || !DateTime.TryParse(myReader[LastModificationField].ToString(), out temp) 
                                    || temp < new DateTime(1900, 1, 1))
                                {
                                    SupportLastModificationTime = false;
                                }
                            }
                            if (SupportLastModificationTime)
                            {
                                // The raw column value is cast straight to DateTime once the
                                // TryParse check above has passed.
                                metadata.LastWriteTimeUtc = (DateTime)myReader[LastModificationField];
                            }
                            else
                            {
                                // In hash mode the new item's hash is what later passes compare
                                // against to find edits.
                                metadata.Hash = GetHashString(myReader);
                            }
                            metadata.Suid = myReader["SUID"].ToString();
                            metadata.ItemOldData = pbItem;

                            // A cancel here drops this new row without storing it, so it is seen
                            // again as new on the next pass.
                            if (IsSyncCancel)
                                break;

                            metadataStore.SetItemInfo(metadata);
                        }
                        else
                        {
                            // For known SUIDs the same timestamp validity check runs first, since
                            // it can flip the mode before the comparison.
                            PhonebookItem pbItem = _sqlBuilder.GetContact(myReader);
                            if (SupportLastModificationTime)
                            {
                                DateTime temp;
                                if (string.IsNullOrEmpty(LastModificationField) 
                                    || myReader[LastModificationField] == null
                                    || myReader[LastModificationField].ToString() == string.Empty
                                    || !DateTime.TryParse(myReader[LastModificationField].ToString(), out temp) 
                                    || temp < new DateTime(1900, 1, 1))
                                {
                                    SupportLastModificationTime = false;
                                }
                            }                           

                            // The hash stays empty in timestamp mode, and that empty value is what
                            // gets stored if the row turns out to be changed.
                            string sHash = string.Empty;
                            if (!SupportLastModificationTime)
                            {
                                sHash = GetHashString(myReader);
                            }

                            // Despite its name, a true value means the row matches what was stored
                            // last time, by equal timestamp or equal hash, so nothing is
                            // re-versioned.
                            bool bExistLocalChange = false;
                            if (SupportLastModificationTime && !string.IsNullOrEmpty(myReader[LastModificationField].ToString()))
                            {
                                bExistLocalChange = (DateTime)myReader[LastModificationField] == item.LastWriteTimeUtc;
                            }
                            else
                            {
                                bExistLocalChange = sHash.Equals(item.Hash);
                            }
                            // A changed row gets a new change version at this pass's tick, and its
                            // timestamp or hash is refreshed so the next pass compares against
                            // current data.
                            if (!bExistLocalChange)
                            {
                                item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);

                                if (SupportLastModificationTime && !string.IsNullOrEmpty(myReader[LastModificationField].ToString()))
                                {
                                    item.LastWriteTimeUtc = (DateTime)myReader[LastModificationField];
                                }
                                else
                                {
                                    item.LastWriteTimeUtc = DateTime.Now;
                                }
                                
                                // In timestamp mode sHash is empty, so this clears any hash stored
                                // while hashes were in use.
                                item.Hash = sHash;
                            
                                if (IsSyncCancel)
                                    break;

                                metadataStore.SetItemInfo(item);
                            }
                        }
                        // Progress counts every row read, including unchanged ones, against the
                        // total counted before the query.
                        ++iCount;
                        ProgressEventArgs e = new ProgressEventArgs(iCount, iPhoneBookItemCount, iSequence);
                        CallFindLocalChangeEvent(e);
                    }
                    myReader.Close();
               }  
            
        }
       
 
        /// <summary>
        /// Same detection over the in-memory table. Unlike the mirror path, account and two-phone
        /// filtering happen per record, new items take their timestamp from the parsed contact, a
        /// sentinel value counts as unchanged, and a final progress event follows the loop.
        /// </summary>
        private void FindLocalChangeFromMemDB(int iSequence, ref ulong currentLocalTickCount)
        {
            DebugPrint("FindLocalChangeFromMemDB");
            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            

            // The MemDB record count is the progress total and becomes PhonePrevItemCount for the
            // creation limit check.
            int iPhoneBookItemCount = GetLocalItemCountAtMemDB(_mirrorDBTableName);
            PhonePrevItemCount = iPhoneBookItemCount;

            MemDBRecord record = table.LoadFirstRecord();
            if (record != null)
            {
                int iCount = 0;

                while (record != null)
                {
                    if (IsSyncCancel)
                        break;

                    // Records of another account or mode are skipped before anything else and are
                    // not counted in progress.
                    if (IsOtherAccountOrMode(record))
                    {
                        record = table.LoadNextRecord();
                        continue;
                    }

                    // Under history-based sync, only records whose modified type is "0" or missing
                    // are examined; others are skipped without progress.
                    if (SupportSyncHistory && IsFirstSyncHistory == false
                        && record.GetField("SYNC_MODIFIED_TYPE") != null
                        && record.GetField("SYNC_MODIFIED_TYPE").ToString() != "0")
                    {
                        record = table.LoadNextRecord();
                        continue;
                    }

                    // An absent LAST_NAME or FIRST_NAME field counts as empty text in the Uri.
                    String sUri = GetItemUri(record);
                    ItemMetadata item;

                    if (!metadataStore.TryGetItem(record.GetField("SUID").ToString(), out item))
                    {
                        ItemContactMetadata metadata = new ItemContactMetadata();

                        metadata.Uri = sUri;
                        metadata.MobileNumberUri = GetMobileNumber(record);
                        metadata.EmailAddressUri = GetEmailAddress(record);

                        metadata.IsTombstone = false;
                        metadata.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                        metadata.CreationVersion = new SyncVersion(0, currentLocalTickCount);
                        metadata.ChangeVersion = metadata.CreationVersion;
                        metadata.LastWriteTimeUtc = DateTime.Now;

                        // GetContact output serves both as the ItemOldData snapshot and, in
                        // timestamp mode, as the source of LastWriteTimeUtc.
                        PhonebookItem pbItem = _sqlBuilder.GetContact(record);
                        if (SupportLastModificationTime)
                        {
                            DateTime temp;
                            if (string.IsNullOrEmpty(LastModificationField) 
                                || record.GetField(LastModificationField) == null
                                || record.GetField(LastModificationField).ToString() == string.Empty
                                || !DateTime.TryParse(record.GetField(LastModificationField).ToString(), out temp) 
                                || temp < new DateTime(1900, 1, 1))
                            {
                                SupportLastModificationTime = false;
                            }
                        }

                        // In timestamp mode the stored time comes from the parsed contact's
                        // LastModificationTime, not from the raw field as in the mirror path.
                        if (SupportLastModificationTime)
                        {
                            metadata.LastWriteTimeUtc = pbItem.LastModificationTime;
                        }
                        else
                        {
                            metadata.Hash = GetHashString(record);
                        }

                        metadata.Suid = record.GetField("SUID").ToString();
                        metadata.ItemOldData = pbItem;

                        metadataStore.SetItemInfo(metadata);
                    }
                    else
                    {
                        // Known records repeat the validity check, so one bad timestamp can switch
                        // hash mode on partway through the scan.
                        PhonebookItem pbItem = _sqlBuilder.GetContact(record);
                        if (SupportLastModificationTime)
                        {
                            DateTime temp;
                            if (string.IsNullOrEmpty(LastModificationField) 
                                || record.GetField(LastModificationField) == null
                                || record.GetField(LastModificationField).ToString() == string.Empty
                                || !DateTime.TryParse(record.GetField(LastModificationField).ToString(), out temp) 
                                || temp < new DateTime(1900, 1, 1))
                            {
                                SupportLastModificationTime = false;
                            }
                        }
                        // Computed only in hash mode; left empty otherwise and stored as such if
                        // the record changed.
                        string sHash = string.Empty;
                        if (!SupportLastModificationTime)
                        {
                            sHash = GetHashString(record);
                        }

                        bool bExistLocalChange = false;
                        // The comparison runs in order: a record carrying
                        // LASTMODIFIEDTIME_UNCHANGE is unchanged; otherwise it is unchanged only
                        // when its time equals the stored LastWriteTimeUtc. Hash mode compares the
                        // new hash with the stored one instead.
                        if (SupportLastModificationTime 
                            && record.GetField(LastModificationField) != null 
                            && !string.IsNullOrEmpty(record.GetField(LastModificationField).ToString()))
                        {
                            if (record.GetField(LastModificationField) == null)
                            {
                                bExistLocalChange = false;
                            }
                            else if ((DateTime)record.GetField(LastModificationField) == LASTMODIFIEDTIME_UNCHANGE)
                            {
                                bExistLocalChange = true;
                            }
                            else
                            {
                                bExistLocalChange = (DateTime)record.GetField(LastModificationField) == item.LastWriteTimeUtc;
                            }
                        }
                        else
                        {
                            bExistLocalChange = sHash.Equals(item.Hash);
                        }
                        
                        // A changed record gets the pass's version and its timestamp, or the
                        // current time when no usable field exists, and the updated item is
                        // written at once.
                        if (!bExistLocalChange)
                        {
                            item.ChangeVersion = new SyncVersion(0, currentLocalTickCount);

                            if (SupportLastModificationTime && record.GetField(LastModificationField) != null && !string.IsNullOrEmpty(record.GetField(LastModificationField).ToString()))
                            {
                                item.LastWriteTimeUtc = (DateTime)record.GetField(LastModificationField);
                            }
                            else
                            {
                                item.LastWriteTimeUtc = DateTime.Now;
                            }
                            
                            // Clears the hash in timestamp mode, because sHash was never computed
                            // there.
                            item.Hash = sHash;
                            
                            metadataStore.SetItemInfo(item);

                            DebugPrint(string.Format("[sync test] FindLocalChnage : Update : {0}, {1}, {2}",
                                                        ((ItemContactMetadata)item).Uri,
                                                        ((ItemContactMetadata)item).MobileNumberUri,
                                                        ((ItemContactMetadata)item).EmailAddressUri));
                        }
                    }
                    // Only examined records advance the count; skipped ones don't.
                    ++iCount;
                    ProgressEventArgs e = new ProgressEventArgs(iCount, iPhoneBookItemCount, iSequence);
                    CallFindLocalChangeEvent(e);

                    record = table.LoadNextRecord();

                }
            }

            // A (0, 0) progress event follows the loop, so it is raised even when the table is
            // empty or the scan was cancelled.
            ProgressEventArgs ev = new ProgressEventArgs(0, 0, iSequence);
            CallFindLocalChangeEvent(ev);

        }
        #endregion


        #region Function Tools
        
        /// <summary>
        /// Get Phonebook Item from Mirror DB
        /// </summary>
        /// <param name="sSuid">Suid</param>
        /// <returns></returns>
        private PhonebookItem GetPhonebookItem(string sSuid)
        {      
            // Reads the device's current version of a contact by SUID from whichever store is in
            // use; returns null when the SUID is not numeric in MemDB mode or no row matches in
            // the mirror database.
            PhonebookItem nowPhonebookItem = null;

            if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
            {
                MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);

                uint nSuid = 0;
                // MemDB lookups need the SUID as an unsigned number; text such as "abc" or "-1"
                // returns null at once.
                if (!uint.TryParse(sSuid, out nSuid))
                {
                    return null;
                }

                MemDBRecord record = table.GetRecordBySuid(nSuid);
                nowPhonebookItem = _sqlBuilder.GetContact(record);
            }
            else
            {
                using (OleDbConnection myOleDbConnection = new OleDbConnection(connectionString))
                {
                    // The SUID is placed unquoted into the SQL, so it must be numeric text for the
                    // query to parse.
                    string sql = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID={1}", _mirrorDBTableName, sSuid);
                    OleDbCommand myOleDbCommand = new OleDbCommand(sql, myOleDbConnection);
                    myOleDbConnection.Open();
                    OleDbDataReader myReader = myOleDbCommand.ExecuteReader();

                    // TOP 1 limits the result to one row, so the loop assigns at most once.
                    while (myReader.Read())
                    {
                        nowPhonebookItem = _sqlBuilder.GetContact(myReader);
                    }
                    myReader.Close();
                }  
            }
            
            return nowPhonebookItem;
        }

  
        /// <summary>
        /// Get Phonebook Item Uri
        /// </summary>
        /// <param name="record">Memory database record</param>
        /// <returns></returns>
        private string GetItemUri(MemDBRecord record)
        {
            // The Uri is the last name followed directly by the first name, with no separator:
            // LAST_NAME "Smith" and FIRST_NAME "Ann" give "SmithAnn"; missing fields count as
            // empty.
            string LastName = record.GetField("LAST_NAME") == null ? string.Empty : record.GetField("LAST_NAME").ToString();
            string FirstName =  record.GetField("FIRST_NAME") == null ? string.Empty : record.GetField("FIRST_NAME").ToString();

            return LastName + FirstName;
        }

        /// <summary>
        /// Get Phonebook Item Uri
        /// </summary>
        /// <param name="reader">Mirror database reader</param>
        /// <returns></returns>
        private string GetItemUri(OleDbDataReader reader)
        {
            // DBNull converts to empty text through ToString, so null name columns give the same
            // result as missing fields in the MemDB overload.
            return (reader["LAST_NAME"].ToString() + reader["FIRST_NAME"].ToString());
        }

        /// <summary>
        /// Get Mobile Number
        /// </summary>
        /// <param name="reader">Mirror database reader</param>
        /// <returns></returns>
        private string GetMobileNumber(OleDbDataReader reader)
        {
            if (!String.IsNullOrEmpty(reader["TEL_COUNT"].ToString()))
            {
                int.Parse(reader["TEL_COUNT"].ToString());
            }

            // Returns the TEL_NUM_0 column as text, which is empty when the column is DBNull.
            String telNum = "TEL_NUM_0";

            return reader[telNum].ToString();
        }

        private string GetMobileNumber(MemDBRecord record)
        {
            // Returns TEL_NUM_0 only when TEL_COUNT parses to a positive number: "2" returns the
            // first number, while "0", empty or missing returns empty text; a non-numeric count
            // makes int.Parse throw.
            int nTelCount = 0;
            if (record.GetField("TEL_COUNT") != null)
            {
                nTelCount = string.IsNullOrEmpty(record.GetField("TEL_COUNT").ToString()) ? 0 : int.Parse(record.GetField("TEL_COUNT").ToString());
            }

            String telNum = "TEL_NUM_0";

            if (nTelCount > 0)
            {
                if (record.GetField(telNum) != null)
                {
                    return record.GetField(telNum).ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }
            
        /// <summary>
        /// Get Email Address
        /// </summary>
        /// <param name="reader">Mirror database reader</param>
        /// <returns></returns>
        private string GetEmailAddress(OleDbDataReader reader)
        {
            // Only the first email column is used; DBNull gives empty text.
            return (reader["EMAIL_ADDR_0"].ToString());
        }

        private string GetEmailAddress(MemDBRecord record)
        {
            // A missing EMAIL_ADDR_0 field gives empty text, matching the reader overload.
            string email = record.GetField("EMAIL_ADDR_0") == null ? string.Empty : record.GetField("EMAIL_ADDR_0").ToString();
            return email;
        }

        #endregion

        #region LoadChangeData, ApplyChangeData


        /// <summary>
        /// output object to Sync Framework Engine
        /// </summary>
        /// <param name="context">context to be saved</param>
        public override object LoadChangeData(LoadChangeContext context)
        {
            // Hands the engine the current device contact for one changed item, bundled with its
            // identity strings and the snapshot taken when the item was last scanned or applied.
            DebugPrint("Enter LoadChangeData Function...");

            ItemMetadata item;
            // The engine's item id is the lookup key here; the SUID stored in that metadata then
            // locates the row.
            metadataStore.TryGetItem(context.ItemChange.ItemId, out item);
            ItemContactMetadata itemLocal = item as ItemContactMetadata;

            // Tombstoned items have no row to read, so they are refused before any store access.
            if (item.IsTombstone)
            {
                throw new InvalidOperationException("Cannot load change data for a deleted item.");
            }

            TransferContactMechanism transferMechanism = null;

            // Each store helper returns null when the row can't be found, and that null goes back
            // to the engine.
            if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
            {
                transferMechanism = LoadChangeDataFromMemDB(item, itemLocal, transferMechanism);
            }
            else
            {
                transferMechanism = LoadChangeDataFromMirrorDB(item, itemLocal, transferMechanism);
            }

            DebugPrint("Leave LoadChangeData Function...");
            return transferMechanism;
        }

        /// <summary>
        /// Reads one row by SUID, wraps it with the item's Uri, mobile number and email, and marks
        /// the item as mapped once it has been sent.
        /// </summary>
        private TransferContactMechanism LoadChangeDataFromMirrorDB(ItemMetadata item, ItemContactMetadata itemLocal, TransferContactMechanism transferMechanism)
        {
            using (OleDbConnection myOleDbConnection = new OleDbConnection(connectionString))
            {
                // The SUID is formatted unquoted into the query, as in GetPhonebookItem.
                String strSql = String.Format("SELECT TOP 1 * FROM {0} WHERE SUID = {1}", _mirrorDBTableName, item.Suid);
                OleDbCommand myOleDbCommand = new OleDbCommand(strSql, myOleDbConnection);
                myOleDbConnection.Open();

                OleDbDataReader myReader = myOleDbCommand.ExecuteReader();
                if (myReader.Read())
                {
                    transferMechanism = new TransferContactMechanism(
                                                _sqlBuilder.GetContact(myReader),
                                                itemLocal.Uri,
                                                itemLocal.MobileNumberUri,
                                                itemLocal.EmailAddressUri);
                    // OldContact carries the ItemOldData snapshot, so the receiving side gets both
                    // the current and the last-known contact.
                    transferMechanism.OldContact = itemLocal.ItemOldData;

                    // The item is saved even when it was already mapped, so any metadata change
                    // made during loading is stored.
                    if (!item.MappedItem)
                    {
                        item.MappedItem = true;
                    }

                    metadataStore.SetItemInfo(item);
                }
                myReader.Close();
            }
            return transferMechanism;
        }

        private TransferContactMechanism LoadChangeDataFromMemDB(ItemMetadata item, ItemContactMetadata itemLocal, TransferContactMechanism transferMechanism)
        {
            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);

            uint nSuid = 0;
            // A non-numeric SUID returns null, so the engine gets no data for this item.
            if (!uint.TryParse(item.Suid, out nSuid))
            {
                return null;
            }

            MemDBRecord record = table.GetRecordBySuid(nSuid);

            // A missing record also yields null, because transferMechanism is still the null the
            // caller passed in.
            if (record != null)
            {
                transferMechanism = new TransferContactMechanism(_sqlBuilder.GetContact(record),
                                                                    itemLocal.Uri,
                                                                    itemLocal.MobileNumberUri,
                                                                    itemLocal.EmailAddressUri);

                transferMechanism.OldContact = itemLocal.ItemOldData;

                if (!item.MappedItem)
                {
                    item.MappedItem = true;
                }

                metadataStore.SetItemInfo(item);
            }

            return transferMechanism;
        }


        /// <summary>
        /// apply change data into local database
        /// </summary>
        /// <param name="saveAction">save action</param>
        /// <param name="change">item change</param>
        /// <param name="item">item meta</param>
        /// <param name="saveChangeContext">save context</param>
        public override void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter ApplyChangeData Function...");

            // ChangeData is null when it isn't a TransferContactMechanism; a Create with no data
            // is dropped before any store access.
            TransferContactMechanism data = saveChangeContext.ChangeData as TransferContactMechanism;

            if (saveAction == SaveChangeAction.Create &&
                data == null)
            {
                return;
            }

            // Merge: reads the device's current contact, keeps only the fields
            // GetMergeItemSource2Target returns for incoming versus current data, and writes those
            // as an update.
            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                PhonebookItem nowPhonebookItem = GetPhonebookItem(item.Suid);

                // The merge source is the incoming contact and the target is the device's current
                // one; the result maps field names to the values to write.
                Dictionary<string, string> tempDic = PhonebookItem.GetMergeItemSource2Target(data.Contact.GetDataDictionary(), nowPhonebookItem.GetDataDictionary());

                // When the merge returns null, this empty PhonebookItem is still passed to the
                // update helpers.
                PhonebookItem updatedData = new PhonebookItem();
                if (tempDic != null)
                {
                    GetPhonebookItemFromDiffDic(tempDic, updatedData);
                }

                if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
                {
                    ApplyChangeDataMergeFromMemDB(item, updatedData);
                }
                else
                {
                    ApplyChangeDataMergeFromMirrorDB(item, updatedData);
                }
            }
            else if (change.ChangeKind != ChangeKind.Deleted
                   && saveAction != SaveChangeAction.UpdateVersionOnly
                   && item.IsTombstone == false
                   || change.ChangeKind == ChangeKind.Update
                   && saveAction == SaveChangeAction.Create
                   && item.IsTombstone == true)
            {
                // change item data
                object updatedData = data.Contact;

                // Reached for a non-delete change that is neither version-only nor aimed at a
                // tombstone, or for an Update the engine wants created over a local tombstone; &&
                // binds tighter than ||, so these are two separate groups. Clearing the flag here
                // revives a tombstoned item.
                item.IsTombstone = false;

                if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
                {
                    ApplyChangeDataCUFromMemDB(saveAction, item, data, updatedData);
                }
                else
                {
                    ApplyChangeDataCUFromMirrorDB(saveAction, item, data, updatedData);
                }
            }
            else if (item.IsTombstone == true)
            {
                // A delete is sent only when at least one of Uri, mobile number or email differs
                // from empty text; an item whose three strings all equal empty text is skipped.
                if ((item as ItemContactMetadata).Uri != string.Empty
                    || (item as ItemContactMetadata).MobileNumberUri != string.Empty
                    || (item as ItemContactMetadata).EmailAddressUri != string.Empty)
                {
                    if (_deviceConnection.GetModelDBProperty("UseMemDB") == "true")
                    {
                        ApplyChangeDataDeleteFromMemDB(item);
                    }
                    else
                    {
                        ApplyChangeDataDeleteFromMirrorDB(item);
                    }
                }
            }

            // TotalRequestCount keeps the largest _requestCount seen across calls.
            DebugPrint(string.Format("[Sync] Request count = {0}",RequestCount));

            if (_requestCount > TotalRequestCount)
                TotalRequestCount = _requestCount;

            DebugPrint("Leave ApplyChangeData Function...");

        }

        /// <summary>
        /// Turns a local delete into a device Delete action for the row's ID; when no row has the
        /// SUID, nothing is sent and the request count is unchanged.
        /// </summary>
        private void ApplyChangeDataDeleteFromMirrorDB(ItemMetadata item)
        {
            using (OleDbConnection myOleDbConnection = new OleDbConnection(connectionString))
            {
                myOleDbConnection.Open();

                // The delete time is recorded on the metadata before the lookup, even if no row is
                // found.
                DateTime currentTime = DateTime.Now;
                item.LastWriteTimeUtc = currentTime;

                string sql = string.Format("SELECT ID FROM {0} where SUID={1}", _mirrorDBTableName, item.Suid);
                OleDbCommand myOleDbCommand = new OleDbCommand(sql, myOleDbConnection);
                OleDbDataReader myReader = myOleDbCommand.ExecuteReader();

                if (myReader.Read())
                {
                    string ID = myReader["ID"].ToString();

                    // Direct sending posts the call to the UI dispatcher with BeginInvoke, so the
                    // device call runs later on that thread with the ID captured by the lambda;
                    // otherwise the action is buffered.
                    if (SupportDirectSendAction)
                    {
                        uiDispatcher.BeginInvoke(new Action(() =>
                        {
                            this.SendActionToPhoneImmediately(
                                PhoneActionType.Delete,
                                (uint)int.Parse(ID),
                                OnDeviceResponse
                                );
                        }));
                    }
                    else
                    {
                        // The ID text is parsed as int and then cast to uint for the action.
                        phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)int.Parse(ID)));
                    }

                    // Each queued or posted action adds one request, which ApplyChangeData
                    // compares with TotalRequestCount.
                    _requestCount++;
                }

                myReader.Close();
            }
        }

        /// <summary>
        /// Sends a device Delete for the MemDB record of the item's SUID. If the record is gone
        /// during history-based sync, ItemOldData is inserted again under the same SUID to obtain a
        /// record id, and that id is the one deleted.
        /// </summary>
        private void ApplyChangeDataDeleteFromMemDB(ItemMetadata item)
        {
            DateTime currentTime = DateTime.Now;
            item.LastWriteTimeUtc = currentTime;

            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);

            uint nSuid = 0;
            // A non-numeric SUID ends the delete after the timestamp has already been updated.
            if (!uint.TryParse(item.Suid, out nSuid))
            {
                return;
            }
            MemDBRecord record = table.GetRecordBySuid(nSuid);

            int iRecordId = -1;
            if (record == null)
            {
                // Outside history-based sync a missing record means there is nothing to delete on
                // the device.
                if (SupportSyncHistory && IsFirstSyncHistory == false)
                {
                    // InsertData returns -1 on failure, which ends the delete with no action.
                    iRecordId = _sqlBuilder.InsertData(null, ((ItemContactMetadata)item).ItemOldData, _dataProvider, nSuid.ToString());
                    if (iRecordId == -1)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }else
            {
                // The record's LUID is the id the device actions use.
                iRecordId = (int)record.LUID;
            }
            
            if (iRecordId != -1)
            {
                if (SupportDirectSendAction)
                {
                    uiDispatcher.BeginInvoke(new Action(() =>
                    {
                        this.SendActionToPhoneImmediately(
                                 PhoneActionType.Delete,
                                 (uint)iRecordId,
                                 OnDeviceResponse
                                 );
                    }));
                }
                else
                {
                    phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)iRecordId));
                }
                _requestCount++;
            }

        }

        /// <summary>
        /// Writes an incoming create or update into the mirror database and queues or posts the
        /// matching device action.
        /// </summary>
        private void ApplyChangeDataCUFromMirrorDB(SaveChangeAction saveAction, ItemMetadata item, TransferContactMechanism data, object updatedData)
        {
            using (OleDbConnection myOleDbConnection = new OleDbConnection(connectionString))
            {
                // The metadata is marked mapped and given the incoming contact as ItemOldData
                // before any write, so it already holds these values when a create is refused by
                // the limit below.
                myOleDbConnection.Open();

                // Create Hash For Hash Comparison
                item.Hash = "TempHash";
                // The hash was just set to a fixed string; the hash comparison in a later local
                // scan stores the computed hash once it differs.
                item.MappedItem = true;
                (item as ItemContactMetadata).ItemOldData = (PhonebookItem)updatedData;

                // Creates stop once PhonePrevItemCount plus PhoneRealAddedCount reaches
                // PhoneMaxItemCount: with 998 previous, 2 added and a maximum of 1000, 1000 >=
                // 1000, so nothing is inserted.
                if (saveAction == SaveChangeAction.Create)
                {
                    // upper bound check
                    if (PhonePrevItemCount + PhoneRealAddedCount >= PhoneMaxItemCount)
                    {
                        return;
                    }

                    // data.Contact is the same object that ApplyChangeData passed as updatedData,
                    // so the account and two-phone mode stamped here reach the insert.
                    data.Contact.SyncAccountName = _sCurrentAccount;
                    if (_bIsTwoPhoneModeService)
                    {
                        data.Contact.TwophoneMode = _sCurrentTwoPhoneMode;
                    }
                    //Query SQL server insert Id
                    _sqlBuilder.InsertData(myOleDbConnection, updatedData, _dataProvider, "");

                    // Failures while reading the new ID are only traced, so no action is sent and
                    // neither count grows.
                    try
                    {
                        // The new row's ID is taken as the table's highest ID, read right after
                        // the insert on the same connection.
                        string sql = string.Format("SELECT MAX(ID) AS ID FROM {0}", _mirrorDBTableName);
                        OleDbCommand myOleDbCommand = new OleDbCommand(sql, myOleDbConnection);
                        OleDbDataReader myReader = myOleDbCommand.ExecuteReader();

                        if (myReader.Read())
                        {
                            string ID = myReader["ID"].ToString();

                            DebugPrint(string.Format("[Sync] New Contact ID = {0}", ID));

                            // InsertID keeps the device row id while the SUID is set to
                            // UnknownUri.
                            item.InsertID = ID;
                            item.Suid = UnknownUri;

                            // In timestamp mode the stored time is the incoming contact's
                            // LastModificationTime; otherwise it is the current local time.
                            if (SupportLastModificationTime)
                            {
                                item.LastWriteTimeUtc = data.Contact.LastModificationTime;
                            }
                            else
                            {
                                item.LastWriteTimeUtc = DateTime.Now;
                            }

                            //send action to phone immediately
                            if (SupportDirectSendAction)
                            {
                                uiDispatcher.BeginInvoke(new Action(() =>
                                {
                                    this.SendActionToPhoneImmediately(
                                            PhoneActionType.Insert,
                                            (uint)int.Parse(ID),
                                            OnDeviceResponse
                                            );
                                }));
                            }
                            else
                            {
                                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(ID)));
                            }

                            // PhoneRealAddedCount grows only after a successful insert, and it
                            // feeds the limit check for later creates.
                            _requestCount++;
                            PhoneRealAddedCount++;
                        }
                        myReader.Close();
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }
                else
                {
                    // Updates go through the builder by SUID, then the row's ID is looked up to
                    // address the device action.
                    _sqlBuilder.UpdateData(myOleDbConnection, updatedData, item.Suid, _dataProvider);
                    string ri = string.Format("SELECT ID FROM {0} where SUID={1}", _mirrorDBTableName, item.Suid);
                    OleDbCommand myOleDbCommand = new OleDbCommand(ri, myOleDbConnection);

                    try
                    {
                        OleDbDataReader myReader = myOleDbCommand.ExecuteReader();

                        if (myReader.Read())
                        {
                            string ID = myReader["ID"].ToString();

                            // As with creates, the SUID becomes UnknownUri and InsertID keeps the
                            // row id.
                            item.Suid = UnknownUri;
                            item.InsertID = ID;

                            if (SupportLastModificationTime)
                            {
                                item.LastWriteTimeUtc = data.Contact.LastModificationTime;
                            }
                            else
                            {
                                item.LastWriteTimeUtc = DateTime.Now;
                            }

                            if (SupportDirectSendAction)
                            {
                                uiDispatcher.BeginInvoke(new Action(() =>
                                {
                                    this.SendActionToPhoneImmediately(
                                            PhoneActionType.Update,
                                            (uint)int.Parse(ID),
                                            OnDeviceResponse
                                            );
                                }));
                            }
                            else
                            {
                                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(ID)));
                            }

                            _requestCount++;
                        }
                        myReader.Close();
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// MemDB counterpart of the create/update writer, where the builder itself returns the
        /// record id or -1.
        /// </summary>
        private void ApplyChangeDataCUFromMemDB(SaveChangeAction saveAction, ItemMetadata item, TransferContactMechanism data, object updatedData)
        {
            // Create Hash For Hash Comparison
            item.Hash = "TempHash";
            item.MappedItem = true;
            (item as ItemContactMetadata).ItemOldData = (PhonebookItem)updatedData;

            // Only the update branch uses the table, to find the record by SUID.
            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);

            // The same limit check as the mirror path applies before any insert.
            if (saveAction == SaveChangeAction.Create)
            {
                // upper bound check
                if (PhonePrevItemCount + PhoneRealAddedCount >= PhoneMaxItemCount)
                {
                    return;
                }

                data.Contact.SyncAccountName = _sCurrentAccount;
                if (_bIsTwoPhoneModeService)
                {
                    data.Contact.TwophoneMode = _sCurrentTwoPhoneMode;
                }

                //Query SQL server insert Id
                int nId = _sqlBuilder.InsertData(null, updatedData, _dataProvider, "");

                // -1 from InsertData means the insert failed: no action, no count change, and the
                // metadata keeps the values set above.
                if (nId > -1)
                {
                    DebugPrint(string.Format("[Sync] New Contact ID = {0}", nId.ToString()));

                    item.InsertID = nId.ToString();
                    item.Suid = UnknownUri;

                    if (SupportLastModificationTime)
                    {
                        item.LastWriteTimeUtc = data.Contact.LastModificationTime;
                    }
                    else
                    {
                        item.LastWriteTimeUtc = DateTime.Now;
                    }

                    //send action to phone immediately
                    if (SupportDirectSendAction)
                    {
                        uiDispatcher.BeginInvoke(new Action(() =>
                        {
                            this.SendActionToPhoneImmediately(
                                    PhoneActionType.Insert,
                                    (uint)nId,
                                    OnDeviceResponse
                                    );
                        }));
                    }
                    else
                    {
                        phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)nId));
                    }

                    _requestCount++;
                    PhoneRealAddedCount++;
                }               
            }
            else
            {
                // Updates need a numeric SUID to find the record; otherwise the method returns
                // with only the mapping fields changed.
                uint nSuid = 0;
                if (!uint.TryParse(item.Suid, out nSuid))
                {
                    return;
                }

                MemDBRecord record = table.GetRecordBySuid(nSuid);

                int iRecordId = -1;
                bool bFirstSync = false;
                if (record == null)
                {
                    // During history-based sync a missing record is inserted under its SUID, and
                    // bFirstSync then skips UpdateData since the insert already wrote the data.
                    if (SupportSyncHistory && IsFirstSyncHistory == false)
                    {
                        iRecordId = _sqlBuilder.InsertData(null, updatedData, _dataProvider, nSuid.ToString());
                        if (iRecordId == -1)
                        {
                            return;
                        }
                        bFirstSync = true;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // The record's LUID becomes the id stamped on the contact and used for the
                    // device action.
                    iRecordId = (int)record.LUID;
                }

                (updatedData as PhonebookItem).RecordID = iRecordId;
                (updatedData as PhonebookItem).SyncAccountName = _sCurrentAccount;
                // RecordID and the account are stamped on the contact above; the two-phone mode
                // only when that mode is active.
                if (_bIsTwoPhoneModeService)
                {
                    (updatedData as PhonebookItem).TwophoneMode = _sCurrentTwoPhoneMode;
                }

                int nRet = -1;
                // UpdateData returning -1 stops the method with no device action or count change.
                if (!bFirstSync)
                {
                    nRet = _sqlBuilder.UpdateData(null, updatedData, item.Suid, _dataProvider);
                    if (nRet == -1)
                    {
                        return;
                    }
                }

                // On success the SUID becomes UnknownUri, InsertID keeps the record id, and an
                // Update action is posted or buffered.
                if (iRecordId != -1)
                {
                    item.Suid = UnknownUri;
                    item.InsertID = iRecordId.ToString();

                    if (SupportLastModificationTime)
                    {
                        item.LastWriteTimeUtc = data.Contact.LastModificationTime;
                    }
                    else
                    {
                        item.LastWriteTimeUtc = DateTime.Now;
                    }

                    if (SupportDirectSendAction)
                    {
                        uiDispatcher.BeginInvoke(new Action(() =>
                        {
                            this.SendActionToPhoneImmediately(
                                   PhoneActionType.Update,
                                   (uint)iRecordId,
                                   OnDeviceResponse
                                   );
                        }));
                    }
                    else
                    {
                        phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)iRecordId));
                    }

                    _requestCount++;
                }
            }
        }

        /// <summary>
        /// Writes merged fields to the mirror database and sends an Update for the row's ID; unlike
        /// the create/update path it leaves LastWriteTimeUtc and the hash untouched.
        /// </summary>
        private void ApplyChangeDataMergeFromMirrorDB(ItemMetadata item, PhonebookItem updatedData)
        {
            using (OleDbConnection myOleDbConnection = new OleDbConnection(connectionString))
            {
                myOleDbConnection.Open();

                _sqlBuilder.UpdateData(myOleDbConnection, updatedData, item.Suid, _dataProvider);
                // The ID lookup still uses the original SUID, which is replaced with UnknownUri
                // only after the row is found.
                string ri = string.Format("SELECT ID FROM {0} where SUID={1}", _mirrorDBTableName, item.Suid);
                OleDbCommand myOleDbCommand = new OleDbCommand(ri, myOleDbConnection);

                try
                {
                    OleDbDataReader myReader = myOleDbCommand.ExecuteReader();

                    if (myReader.Read())
                    {
                        string ID = myReader["ID"].ToString();

                        item.Suid = UnknownUri;
                        item.InsertID = ID;

                        if (SupportDirectSendAction)
                        {
                            uiDispatcher.BeginInvoke(new Action(() =>
                            {
                                this.SendActionToPhoneImmediately(
                                        PhoneActionType.Update,
                                        (uint)int.Parse(ID),
                                        OnDeviceResponse
                                        );
                            }));
                        }
                        else
                        {
                            phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(ID)));
                        }

                        _requestCount++;
                    }
                    myReader.Close();
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.Message);
                }
            }
        }

        /// <summary>
        /// Writes merged fields first and returns on -1, then finds the record by SUID to get the
        /// LUID for the device Update.
        /// </summary>
        private void ApplyChangeDataMergeFromMemDB(ItemMetadata item, PhonebookItem updatedData)
        {
            int nRet = _sqlBuilder.UpdateData(null, updatedData, item.Suid, _dataProvider);
            if (nRet == -1)
            {
                return;
            }

            MemDBTable table = _dataProvider.GetMemDBTable(_mirrorDBTableName);

            // A non-numeric SUID stops here, after UpdateData has already run.
            uint nSuid = 0;
            if (!uint.TryParse(item.Suid, out nSuid))
            {
                return;
            }

            MemDBRecord record = table.GetRecordBySuid(nSuid);
            if (record != null)
            {
                item.Suid = UnknownUri;
                item.InsertID = record.LUID.ToString();

                // send action to phone immediately.
                if (SupportDirectSendAction)
                {
                    // The lambda captures the record itself and reads its LUID when the dispatcher
                    // runs the call.
                    uiDispatcher.BeginInvoke(new Action(() =>
                    {
                        this.SendActionToPhoneImmediately(
                                PhoneActionType.Update,
                                (uint)record.LUID,
                                OnDeviceResponse
                                );
                    }));
                }
                else
                {
                    phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)record.LUID));
                }

                _requestCount++;
            }
        }

        /// <summary>
        /// Copies each merge-dictionary entry onto updatedData by key name; unknown keys are
        /// ignored.
        /// </summary>
        private void GetPhonebookItemFromDiffDic(Dictionary<string, string> srcDic, PhonebookItem updatedData)
        {
            // Phone, email and home-page keys fill slots in dictionary enumeration order, each
            // with its own counter. Example: MobileTelephoneNumber then BusinessTelephoneNumber
            // give TelNum[0] as Mobile and TelNum[1] as LandlineBusiness.
            int nIndexPhone = 0;
            int nIndexEmail = 0;
            int nIndexHomePage = 0;
            foreach (KeyValuePair<string, string> t in srcDic)
            {
                if (t.Key == "FirstName")
                {
                    updatedData.FirstName = t.Value;
                }
                else if (t.Key == "LastName")
                {
                    updatedData.LastName = t.Value;
                }
                else if (t.Key == "MiddleName")
                {
                    updatedData.MiddleName = t.Value;
                }
                else if (t.Key == "Suffix")
                {
                    updatedData.SuffixName = t.Value;
                }
                else if (t.Key == "Title")
                {
                    updatedData.TitleName = t.Value;
                }
                else if (t.Key == "NickName")
                {
                    updatedData.NickName = t.Value;
                }
                else if (t.Key == "JobTitle")
                {
                    updatedData.JobTitle = t.Value;
                }
                else if (t.Key == "Department")
                {
                    updatedData.Department = t.Value;
                }
                else if (t.Key == "CompanyName")
                {
                    updatedData.CompanyName = t.Value;
                }
                else if (t.Key == "Memo")
                {
                    updatedData.Memo = t.Value;
                }
                else if (t.Key == "ManagerName")
                {
                    updatedData.Manager = t.Value;
                }
                else if (t.Key == "GovernmentIDNumber")
                {
                    updatedData.GovermentID = t.Value;
                }
                else if (t.Key == "CustomerID")
                {
                    updatedData.CustomerID = t.Value;
                }
                else if (t.Key == "OfficeLocation")
                {
                    updatedData.OfficeLocation = t.Value;
                }
                else if (t.Key == "Hobby")
                {
                    updatedData.Hobby = t.Value;
                }
                else if (t.Key == "Spouse")
                {
                    updatedData.Spouse = t.Value;
                }
                else if (t.Key == "IMAddress")
                {
                    // The instant-messaging address goes only into the first Messenger slot, typed
                    // as Home.
                    updatedData.Messenger[0].Type = NormalData.TYPE.Home;
                    updatedData.Messenger[0].Value = t.Value;
                }
                else if (t.Key == "MobileTelephoneNumber")
                {
                    updatedData.TelNum[nIndexPhone].TelType = TelNumbers.TEL_TYPE.Mobile;
                    updatedData.TelNum[nIndexPhone++].TelNum = t.Value;
                }
                else if (t.Key == "HomeTelephoneNumber")
                {
                    updatedData.TelNum[nIndexPhone].TelType = TelNumbers.TEL_TYPE.LandlinePrivate;
                    updatedData.TelNum[nIndexPhone++].TelNum = t.Value;
                }
                else if (t.Key == "Home2TelephoneNumber")
                {
                    updatedData.TelNum[nIndexPhone].TelType = TelNumbers.TEL_TYPE.LandlinePrivate2;
                    updatedData.TelNum[nIndexPhone++].TelNum = t.Value;
                }
                else if (t.Key == "BusinessTelephoneNumber")
                {
                    updatedData.TelNum[nIndexPhone].TelType = TelNumbers.TEL_TYPE.LandlineBusiness;
                    updatedData.TelNum[nIndexPhone++].TelNum = t.Value;
                }
                else if (t.Key == "Business2TelephoneNumber")
                {
                    updatedData.TelNum[nIndexPhone].TelType = TelNumbers.TEL_TYPE.LandlineBusiness2;
                    updatedData.TelNum[nIndexPhone++].TelNum = t.Value;
                }
                else if (t.Key == "HomeFaxNumber")
                {
                    // Home and business fax numbers both get the Fax type and differ only by slot.
                    updatedData.TelNum[nIndexPhone].TelType = TelNumbers.TEL_TYPE.Fax;
                    updatedData.TelNum[nIndexPhone++].TelNum = t.Value;
                }
                else if (t.Key == "BusinessFaxNumber")
                {
                    updatedData.TelNum[nIndexPhone].TelType = TelNumbers.TEL_TYPE.Fax;
                    updatedData.TelNum[nIndexPhone++].TelNum = t.Value;
                }
                else if (t.Key == "CarTelephoneNumber")
                {
                    updatedData.TelNum[nIndexPhone].TelType = TelNumbers.TEL_TYPE.CarPhone;
                    updatedData.TelNum[nIndexPhone++].TelNum = t.Value;
                }
                else if (t.Key == "ISDNNumber")
                {
                    updatedData.TelNum[nIndexPhone].TelType = TelNumbers.TEL_TYPE.ISDN;
                    updatedData.TelNum[nIndexPhone++].TelNum = t.Value;
                }
                else if (t.Key == "RadioTelephoneNumber")
                {
                    updatedData.TelNum[nIndexPhone].TelType = TelNumbers.TEL_TYPE.RadioTel;
                    updatedData.TelNum[nIndexPhone++].TelNum = t.Value;
                }
                else if (t.Key == "OtherTelephoneNumber")
                {
                    updatedData.TelNum[nIndexPhone].TelType = TelNumbers.TEL_TYPE.Etc;
                    updatedData.TelNum[nIndexPhone++].TelNum = t.Value;
                }
                else if (t.Key == "Email1Address")
                {
                    // All three email keys are typed as Home and take consecutive Email slots.
                    updatedData.Email[nIndexEmail].Type = NormalData.TYPE.Home;
                    updatedData.Email[nIndexEmail++].Value = t.Value;
                }
                else if (t.Key == "Email2Address")
                {
                    updatedData.Email[nIndexEmail].Type = NormalData.TYPE.Home;
                    updatedData.Email[nIndexEmail++].Value = t.Value;
                }
                else if (t.Key == "Email3Address")
                {
                    updatedData.Email[nIndexEmail].Type = NormalData.TYPE.Home;
                    updatedData.Email[nIndexEmail++].Value = t.Value;
                }
                else if (t.Key == "HomeAddress" ||
                        t.Key == "HomeAddressCity" ||
                        t.Key == "HomeAddressCountry" ||
                        t.Key == "HomeAddressPostalCode" ||
                        t.Key == "HomeAddressPostOfficeBox" ||
                        t.Key == "HomeAddressState" ||
                        t.Key == "HomeAddressStreet")
                {
                    // Each address-component key sets the domestic and address type and then the
                    // matching component; the bare HomeAddress key sets only the types.
                    updatedData.GetAddressesInfo(NormalData.TYPE.Home).DomesticType = Addresses.DOMESTIC_TYPE.Domestic;
                    updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrType = NormalData.TYPE.Home;

                    {
                        if (t.Key == "HomeAddressCity")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrLocality = t.Value;
                        }
                        else if (t.Key == "HomeAddressCountry")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrCountry = t.Value;
                        }
                        else if (t.Key == "HomeAddressPostalCode")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrPostalCode = t.Value;
                        }
                        else if (t.Key == "HomeAddressPostOfficeBox")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrPobox = t.Value;
                        }
                        else if (t.Key == "HomeAddressState")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrRegion = t.Value;
                        }
                        else if (t.Key == "HomeAddressStreet")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrStreet = t.Value;
                        }
                    }

                }
                else if (t.Key == "BusinessAddress" ||
                        t.Key == "BusinessAddressCity" ||
                        t.Key == "BusinessAddressCountry" ||
                        t.Key == "BusinessAddressPostalCode" ||
                        t.Key == "BusinessAddressPostOfficeBox" ||
                        t.Key == "BusinessAddressState" ||
                        t.Key == "BusinessAddressStreet")
                {
                    updatedData.GetAddressesInfo(NormalData.TYPE.Home).DomesticType = Addresses.DOMESTIC_TYPE.Domestic;
                    updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrType = NormalData.TYPE.Work;

                    {
                        if (t.Key == "BusinessAddressCity")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrLocality = t.Value;
                        }
                        else if (t.Key == "BusinessAddressCountry")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrCountry = t.Value;
                        }
                        else if (t.Key == "BusinessAddressPostalCode")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrPostalCode = t.Value;
                        }
                        else if (t.Key == "BusinessAddressPostOfficeBox")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrPobox = t.Value;
                        }
                        else if (t.Key == "BusinessAddressState")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrRegion = t.Value;
                        }
                        else if (t.Key == "BusinessAddressStreet")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrStreet = t.Value;
                        }
                    }

                }
                else if (t.Key == "OtherAddress" ||
                        t.Key == "OtherAddressCity" ||
                        t.Key == "OtherAddressCountry" ||
                        t.Key == "OtherAddressPostalCode" ||
                        t.Key == "OtherAddressPostOfficeBox" ||
                        t.Key == "OtherAddressState" ||
                        t.Key == "OtherAddressStreet")
                {
                    updatedData.GetAddressesInfo(NormalData.TYPE.Home).DomesticType = Addresses.DOMESTIC_TYPE.Domestic;
                    updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrType = NormalData.TYPE.Other;

                    {
                        if (t.Key == "OtherAddressCity")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrLocality = t.Value;
                        }
                        else if (t.Key == "OtherAddressCountry")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrCountry = t.Value;
                        }
                        else if (t.Key == "OtherAddressPostalCode")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrPostalCode = t.Value;
                        }
                        else if (t.Key == "OtherAddressPostOfficeBox")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrPobox = t.Value;
                        }
                        else if (t.Key == "OtherAddressState")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrRegion = t.Value;
                        }
                        else if (t.Key == "OtherAddressStreet")
                        {
                            updatedData.GetAddressesInfo(NormalData.TYPE.Home).AddrStreet = t.Value;
                        }
                    }
                }
                else if (t.Key == "PersonalHomePage")
                {
                    // Both home-page keys are typed as Home and take consecutive Url slots.
                    updatedData.Url[nIndexHomePage].Type = NormalData.TYPE.Home;
                    updatedData.Url[nIndexHomePage++].Value = t.Value;
                }
                else if (t.Key == "BusinessHomePage")
                {
                    updatedData.Url[nIndexHomePage].Type = NormalData.TYPE.Home;
                    updatedData.Url[nIndexHomePage++].Value = t.Value;
                }
            }
        }

        #endregion

        #region Metadata

        /// <summary>
        /// Return the metadata of an item from the change and data
        /// </summary>
        /// <param name="item">item metadata</param>
        /// <param name="data">item itself</param>
        /// <param name="change">item change</param>
        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            // Builds the metadata for an incoming change; contactData is null when the data isn't
            // a TransferContactMechanism.
            TransferContactMechanism contactData = data as TransferContactMechanism;

            // ChangeKind is tested as a flag, so UnknownItem is detected even when combined with
            // other bits; such changes get new metadata without a store lookup.
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                item = new ItemContactMetadata();

                ItemContactMetadata itemContactMetadata = item as ItemContactMetadata;
                itemContactMetadata.ItemId = change.ItemId;
                itemContactMetadata.Uri = contactData.Uri;
                itemContactMetadata.MobileNumberUri = contactData.MobileNumberUri;
                itemContactMetadata.EmailAddressUri = contactData.EmailAddressUri;
            }
            else if (!metadataStore.TryGetItem(change.ItemId, out item))
            {
                // Store misses also get new metadata with the engine's id and the incoming
                // identity strings.
                item = new ItemContactMetadata();

                ItemContactMetadata itemContactMetadata = item as ItemContactMetadata;
                item.ItemId = change.ItemId;
                // With no data only the Uri is set, to empty text; the mobile number and email are
                // not assigned here.
                if (data == null)
                {
                    itemContactMetadata.Uri = string.Empty;
                }
                else
                {
                    itemContactMetadata.Uri = contactData.Uri;
                    itemContactMetadata.MobileNumberUri = contactData.MobileNumberUri;
                    itemContactMetadata.EmailAddressUri = contactData.EmailAddressUri;
                }
            }
        }

        #endregion

        #region FirstSyncDuplicateTest

        /// <summary>
        /// Check First Sync Duplicate and Merge
        /// </summary>
        /// <param name="item">Item Meta</param>
        /// <param name="targetItem">first sync target item</param>
        /// <returns>if result is true , first sync duplicate and merge, else nothing</returns>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            // On the first sync, pairs an incoming contact with an existing local one that has the
            // same identity, takes over that item's metadata, and reports how the two contacts
            // compare.
            ItemContactMetadata itemContactMetadata = item as ItemContactMetadata;
            PhonebookItem initPhonebookItem = sourceItem as PhonebookItem;
            // targetItem is always set to null on return.
            targetItem = null;

            ItemMetadata findedItem;
            // Matching happens only for items unknown to the store with a non-empty Uri;
            // TryGetDuplicateItem compares Uri, mobile number and email using _pbSettingInfo.
            if (!metadataStore.Has(itemContactMetadata.ItemId)
                    && itemContactMetadata.Uri.Length > 0
                    && metadataStore.TryGetDuplicateItem(itemContactMetadata.Uri, 
                                                        itemContactMetadata.MobileNumberUri, 
                                                        itemContactMetadata.EmailAddressUri, 
                                                        out findedItem, _pbSettingInfo))
            {
                Dictionary<string, string> diffDicWithOt = null;
                // The field difference is computed only when both the incoming contact and the
                // found item's snapshot exist; otherwise it stays null and the merge path below
                // decides.
                if (initPhonebookItem != null && (findedItem as ItemContactMetadata).ItemOldData != null)
                {
                    diffDicWithOt = PhonebookItem.GetDataDiff((findedItem as ItemContactMetadata).ItemOldData.GetDataDictionary(), initPhonebookItem.GetDataDictionary());
                }

                // The incoming metadata takes over the found item's SUID, timestamp, hash and
                // snapshot, so it now refers to the existing device contact.
                itemContactMetadata.Suid = findedItem.Suid;
                itemContactMetadata.LastWriteTimeUtc = findedItem.LastWriteTimeUtc;
                itemContactMetadata.Hash = findedItem.Hash;
                itemContactMetadata.MappedItem = true;
                itemContactMetadata.ItemOldData = (findedItem as ItemContactMetadata).ItemOldData;

                // ChangeItemInfo puts the incoming metadata in place of the found entry, which
                // keeps the store at one entry per device contact.
                metadataStore.ChangeItemInfo(findedItem, itemContactMetadata);

                // Each merge counts as an added item.
                AddedCount++;

                DebugPrint(string.Format("Merged {0} {1} {2} {3}",
                            itemContactMetadata.ItemId.ToString(),
                            itemContactMetadata.Suid,
                            itemContactMetadata.ChangeVersion.ToString(),
                            itemContactMetadata.Uri));

                // An empty difference means the contacts are identical, so no merge is needed.
                if (diffDicWithOt != null && diffDicWithOt.Count == 0)
                {
                    return FirstSyncDuplicateState.TotallySame;
                }
                else
                {
                    // item is the same object as itemContactMetadata, so its SUID is now the found
                    // contact's SUID.
                    PhonebookItem nowPhonebookItem = GetPhonebookItem(item.Suid);

                    Dictionary<string, string> tempDic = null;
                    // The device's current contact is the merge target, as in the merge path of
                    // ApplyChangeData.
                    tempDic = PhonebookItem.GetMergeItemSource2Target(initPhonebookItem.GetDataDictionary(), nowPhonebookItem.GetDataDictionary());

                    // A null merge result is reported as a conflict, a non-empty one as mergeable,
                    // and an empty one as having nothing to merge.
                    if (tempDic == null)
                    {
                        return FirstSyncDuplicateState.SameButConflict;
                    }
                    else
                    {
                        if (tempDic.Count > 0)
                        {
                            return FirstSyncDuplicateState.SameCanMerge;
                        }
                        else
                        {
                            return FirstSyncDuplicateState.NoItemMerge;
                        }
                    }
                    
                }
            }

            // Returned when no existing item matched, or the item was already known or had an
            // empty Uri.
            return FirstSyncDuplicateState.NoDuplicate;
        }

        #endregion

        #region HashString

        /// <summary>
        /// Concatenates a mirror row's meaningful column values, with no separators, and hashes the
        /// result with HashString; FindLocalChangeFromMirrorDB compares this value with the stored
        /// hash to find edits.
        /// </summary>
        public override string GetHashString(OleDbDataReader myReader)
        {
            StringBuilder S = new StringBuilder();
            // Starts at column 1, so the first column is never part of the hash.
            for (int i = 1; i < myReader.FieldCount; i++)
            {
                // Values "0", "-1" and empty text, the ID column, and columns named for two-phone
                // mode, revisions, address types, display names, anniversary types and company
                // types are left out, so changes to them don't count as edits.
                if (myReader.GetValue(i).ToString() != "0"
                    && !string.IsNullOrEmpty(myReader.GetValue(i).ToString())
                    && myReader.GetValue(i).ToString() != "-1" 
                    && myReader.GetName(i).ToUpper() != "ID"
                    && !myReader.GetName(i).Contains("TWOPHONE_MODE")
                    && !myReader.GetName(i).Contains("LAST_REVISION")
                    && !myReader.GetName(i).Contains("ADDR_TYPE_")
                     && !myReader.GetName(i).Contains("DISPLAY_NAME")
                     && !myReader.GetName(i).Contains("ANNIVERSARY_TYPE")
                     && !myReader.GetName(i).Contains("ADDR_TYPE_")
                     && !myReader.GetName(i).Contains("COMPANY_TYPE_"))
                {
                    string sTempValue = myReader.GetValue(i).ToString();

                    // The job title joins the hash only when the profile supports that field.
                    if (myReader.GetName(i).ToUpper() == "JOBTITLE"
                        && !IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.JobTitle.ToString()))
                    {
                        continue;
                    }

                    // Dates are reformatted in the "u" pattern, yyyy-MM-dd HH:mm:ssZ, so textual
                    // variants of the same date hash the same.
                    if (myReader.GetName(i).Contains("BIRTHDAY") 
                        || myReader.GetName(i).Contains("ANNIVERSARY_DATE_"))
                    {
                        DateTime temp;
                        if(DateTime.TryParse(myReader.GetValue(i).ToString(),out temp))
                            sTempValue = temp.ToString("u");
                    }

                    // Phone numbers go through SyncHelper.NormalizePhoneNumber before hashing, so
                    // formatting differences normalized there don't change the hash.
                    if (myReader.GetName(i).Contains("TEL_NUM_"))
                    {
                        sTempValue = SyncHelper.NormalizePhoneNumber(sTempValue);
                    }
                    S.Append(sTempValue);
                }
            }

            return HashString(S.ToString());
        }

        /// <summary>
        /// Concatenates a MemDB record's meaningful field values in the order record.Fields
        /// enumerates them and hashes the result; the rules differ from the reader overload, so a
        /// stored hash compares only with one built by the same overload.
        /// </summary>
        public override string GetHashString(MemDBRecord record)
        {
            StringBuilder S = new StringBuilder();
            StringBuilder SDebug = new StringBuilder();

            foreach (KeyValuePair<string,object> kvp in record.Fields)
            {
                // This overload also skips account, last-modified and URL type fields, besides the
                // values null, empty, "0" and "-1".
                if (kvp.Key.ToUpper() == "ID"
                    || kvp.Key.ToUpper().Contains("TWOPHONE_MODE")
                    || kvp.Key.ToUpper().Contains("LAST_REVISION")
                    || kvp.Key.ToUpper().Contains("DISPLAY_NAME")
                    || kvp.Key.ToUpper().Contains("ANNIVERSARY_TYPE")
                    || kvp.Key.ToUpper().Contains("COMPANY_TYPE_")
                    || kvp.Key.ToUpper().Contains("SYNCACCOUNT")
                    || kvp.Key.ToUpper().Contains("LAST_MODIFIED")
                    || kvp.Key.ToUpper().Contains("URL_TYPE_")

                    || kvp.Value == null
                    || string.IsNullOrEmpty(kvp.Value.ToString())
                    || kvp.Value.ToString() == "0"

                    || kvp.Value == null
                    || string.IsNullOrEmpty(kvp.Value.ToString())
                    || kvp.Value.ToString() == "-1"
                    )
                {
                    continue;
                }

                // The next three checks drop job-title, company-position and department fields
                // according to IsPhoneBookFieldSupport for the given profile categories.
                if (kvp.Key.ToUpper() == "JOBTITLE"
                        && IsPhoneBookFieldSupport(((PROFILECATEGORY_PHONEBOOK)327758).ToString()))
                {
                    continue;
                }

                if (kvp.Key.ToUpper().Contains("COMPANY_POS_")
                        && !IsPhoneBookFieldSupport(((PROFILECATEGORY_PHONEBOOK)327758).ToString()))
                {
                    continue;
                }

                if (kvp.Key.ToUpper().Contains("DEPARTMENT_")
                        && !IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.DepartmentName.ToString()))
                {
                    continue;
                }

                string sTempValue = kvp.Value.ToString();

                // Dates are normalized to the "u" pattern, as in the reader overload.
                if (kvp.Key.ToUpper().Contains("BIRTHDAY")
                        || kvp.Key.ToUpper().Contains("ANNIVERSARY_DATE_"))
                {
                    DateTime temp;
                    if (DateTime.TryParse(kvp.Value.ToString(), out temp))
                        sTempValue = temp.ToString("u");
                }

                // Phone numbers only have their spaces removed here, with no other normalization.
                if (kvp.Key.ToUpper().Contains("TEL_NUM_"))
                {
                    sTempValue = sTempValue.Replace(" ", "");
                }

                // Notes are passed through SyncHelper.SimpleString, then their spaces are removed,
                // so spacing changes in notes don't count as edits.
                if (kvp.Key.ToUpper().Contains("NOTES_"))
                {
                    sTempValue = SyncHelper.SimpleString(kvp.Value.ToString());
                    sTempValue = sTempValue.Replace(" ", "");
                }

                S.Append(sTempValue);
                SDebug.Append(string.Format("[{0}]:{1},", kvp.Key, sTempValue));
            }

            // The debug copy lists each included field name with its normalized value.
            DebugPrint("[sync2] : " + SDebug);


            DebugPrint("[sync2] : " + string.Format("[{0}] : {1}", S.ToString(), S.ToString().Length.ToString()));
           
            DebugPrint("[sync2] : " + HashString(S.ToString()));

            // The hash is computed again from the same string that was logged.
            return HashString(S.ToString());
        }
  
        #endregion

        #region SendAction
        /// <summary>
        /// Sends one action to the device, grouping consecutive actions of one type into one
        /// session. Example: Insert, Insert, Update starts one insert session, reuses it for the
        /// second insert, then ends it and starts an update session.
        /// </summary>
        public void SendActionToPhoneImmediately(PhoneActionType actionType, uint id, ActionResultHandler resultOfSync)
        {
            // A session is ended and another started only when the action type changes;
            // _lastActionType holds the type of the previous call.
            if (_lastActionType != actionType)
            {
                // None means no session has been opened yet, so there is nothing to end.
                if (_lastActionType != PhoneActionType.None)
                {
                    _dataProvider.EndSession(_lastSessionId, resultOfSync);
                }

                // Insert, Update and Delete open sessions with first arguments 0, 1 and 2
                // respectively.
                if (actionType == PhoneActionType.Insert)
                {
                    _lastSessionId = _dataProvider.StartSession(0, 65535u, resultOfSync);
                }
                else if (actionType == PhoneActionType.Update)
                {
                    _lastSessionId = _dataProvider.StartSession(1, 65535u, resultOfSync);
                }
                else if (actionType == PhoneActionType.Delete)
                {
                    _lastSessionId = _dataProvider.StartSession(2, 65535u, resultOfSync);
                }
            }

            // The item call runs in the session opened or kept above.
            if (actionType == PhoneActionType.Insert)
            {
                _dataProvider.SaveItemInDevice(id, resultOfSync);
            }
            else if (actionType == PhoneActionType.Update)
            {
                _dataProvider.UpdateItem(id, resultOfSync);
            }
            else if (actionType == PhoneActionType.Delete)
            {
                _dataProvider.DeleteItem(id, resultOfSync);
            }

            // Recorded after the call, so the next call can tell whether the session type still
            // matches.
            _lastActionType = actionType;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Dispose resources
        /// </summary>
        public override void Dispose()
        {
            // Signals the end of the sync first, while the data provider and connection are still
            // set.
            SendSetSyncStatusEnd();

            // Only a sync that was not cancelled runs InvalidateMetadata, and it runs before the
            // store is closed.
            if (!IsSyncCancel)
            {
                InvalidateMetadata();

            }

            // The data provider is disposed and cleared; the other references are only set to
            // null.
            if (_dataProvider != null)
            {
                _dataProvider.Dispose();
                _dataProvider = null;
            }

            if (_sqlBuilder != null)
            {
                _sqlBuilder = null;
            }

            if (_actionHandler != null)
            {
                _actionHandler = null;
            }

            if (_deviceConnection != null)
            {
                _deviceConnection = null;
            }

            if (_deviceProfile != null)
            {
                _deviceProfile = null;
            }

            // The store is closed before the reference is cleared, so later null checks such as
            // the one in FindLocalChanges see no store.
            if (metadataStore != null)
            {
                metadataStore.CloseStore();
                metadataStore = null;
            }

            // The action buffer is cleared last, after the providers and store are released.
            ClearPhoneActionBuffer();
            
        }
        #endregion

    }
}
