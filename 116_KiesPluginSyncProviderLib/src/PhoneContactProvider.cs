/*
 * Keeps a sync metadata store in step with the phone's contact list, and writes contact changes
 * coming from the other sync side back to the phone. Change detection reads PHONEBOOK rows from
 * one of two stores, chosen by USEMemDB: an in-memory table or an OLE DB mirror database. It
 * creates metadata for SUIDs it has not seen, restamps ChangeVersion when the last-modification
 * time or a field hash differs, and tombstones metadata whose SUID has gone. LoadChangeData wraps
 * a row as a TransferContactMechanism, and ApplyChangeData sends create, update, merge and delete
 * to store-specific helpers. Each helper writes the row and then either sends an Insert, Update or
 * Delete action at once or queues it in phoneActionBuffer. Detection passes each new or changed
 * PhonebookItem to Update_DicSyncData, and the in-memory load, the merge path and CheckDuplicate
 * look items up in Dic_SyncData by SUID, so the find pass has to run before those calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Microsoft.Synchronization;
using CalleVex.Sync;
using System.Data.OleDb;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Interface.Device;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Contact flavour of PhoneProvider; the base class supplies the metadata store, tick count,
    /// connection string, action buffer and request counters used throughout.
    /// </summary>
    public class PhoneContactProvider : PhoneProvider
    {
        /// <summary>
        /// Starts true and is turned off the first time the OLE DB messenger column lookup throws
        /// IndexOutOfRangeException, so later rows skip that lookup for the rest of this provider's
        /// life.
        /// </summary>
        private bool supportMessenger = true;
        private int FirstnId = -1;
        private int CurrentnId = -1;
        /// <summary>
        /// Device description taken from the connection's Parent; it is null when there is no
        /// connection, and then _pbProfile stays null too.
        /// </summary>
        protected IDeviceInfo _deviceInfo;
        /// <summary>
        /// Phonebook profile that ApplyChangeData uses to turn incoming items into ones valid for
        /// the target device, and that CheckDuplicate uses to adjust Outlook number types before
        /// diffing.
        /// </summary>
        protected Common.DeviceServiceLib.DeviceDataService.Phonebook.PhonebookProfile _pbProfile;

        /// <summary>
        /// Construction order matters: the table name comes first, then the data provider is
        /// created and initialised, then the SQL builder is fetched, then two-phone mode and the
        /// last-modification field are detected, and finally the profile is built and supported
        /// fields are read.
        /// </summary>
        public PhoneContactProvider(SYNC_DATASTORE datastore, Guid replicaId, string folderPath,
                                            string knowledgeFilePath, string metadataFilePath, string tickCountFilePath,
                                            IDeviceConnection connection, ActionResultHandler actionHandler, string sAccount,
                                            int SyncDirection) : 
            base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath,connection,actionHandler,sAccount,SyncDirection)
        {
            // One name serves as both the OLE DB table in every SELECT and the key passed to
            // GetMemDBTable, so the two storage paths address the same logical table.
            _mirrorDBTableName = "PHONEBOOK";

            _dataProvider = Kies.Common.DeviceServiceLib.DeviceDataService.DeviceDataProvider.CreatePhonebookInstance(_deviceConnection);

            // Without a data provider nothing later in the class can run, so construction fails
            // with CustomPhoneException instead of leaving a half-built provider.
            if (_dataProvider == null)
            {
                SetLastProcessMethodInfo("Data Provider is NULL");
                throw new CustomPhoneException("Data Provider is NULL!");
            }

            // A failing Init is rethrown as CustomPhoneException carrying only the original
            // message, and method info is set beforehand so the failing stage is recorded.
            try
            {
                _dataProvider.Init(_deviceConnection);
            }
            catch (Exception e)
            {
                SetLastProcessMethodInfo("Data Provider Init Fail");
                throw new CustomPhoneException(e.Message);
            }

            // A null builder is only logged here and does not stop construction.
            _sqlBuilder = SQLBuilder.SQLBuilderFactory.GetSQLBuidler(_deviceConnection);
            SetLastProcessMethodInfo("Done GetSQLBuidler");
            if (_sqlBuilder == null)
                DebugPrint("SQLBuilder is null !!", SYNC_TYPE.common);            
            // Two-phone filtering needs both the support flag and the service flag on the device.
            // The mode is stored lower-cased with the invariant culture because the MemDB filter
            // compares it to the TWOPHONE_MODE field with plain string equality, and the mirror
            // query passes it as a parameter.
            if (_deviceConnection.Parent.TwoPhoneSupport && _deviceConnection.Parent.TwoPhoneService)
            {
                _bIsTwoPhoneModeService = true;
                _sCurrentTwoPhoneMode = _deviceConnection.Parent.CurrentTwoPhoneMode.ToString().ToLowerInvariant();
            }
            // The field name is looked up for DATASTORE_TYPE_QUAVILOR whatever datastore was
            // passed in. A non-empty name turns on time-based change detection, which the mirror
            // scan can later switch off row by row.
            LastModificationField = GetLastModificationFieldName(SYNC_DATASTORE.DATASTORE_TYPE_QUAVILOR);
            if (!string.IsNullOrEmpty(LastModificationField))
            {
                SupportLastModificationTime = true;
            }

            // The conditional guards a null connection, and _pbProfile is only built when device
            // info exists.
            _deviceInfo = _deviceConnection != null ? _deviceConnection.Parent : null;
            _pbProfile = _deviceInfo != null ? new Common.DeviceServiceLib.DeviceDataService.Phonebook.PhonebookProfile(this._deviceProfile, null,
                        SIMType.NONE, _deviceProfileForDevice, _deviceInfo, null) : null;

            GetPhoneSupportField();
            SetLastProcessMethodInfo("Done GetPhoneSupportField");
        }

        ~PhoneContactProvider()
        {
        }

        /// <summary>
        /// Sequence 1 runs the full scan and the tombstone pass. Sequence 2 only restamps the items
        /// queued for to-phone-first sync, and only when _bToPhoneSyncFirst is set. Any other
        /// sequence value does nothing.
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {
            if (iSequence == 1) // db 작업
            {
                SetLastProcessMethodInfo("Begin : FindLocalChanges");
                // This is handed by ref to both scan helpers, and neither of them assigns it, so
                // every version stamped in one pass uses the tick count read at entry.
                ulong currentLocalTickCount = _tickCount;

                if (USEMemDB)
                {
                    DebugPrint("UseMemDB : True ", SYNC_TYPE.common);
                    FindLocalChangeFromMemDB(iSequence, ref currentLocalTickCount);
                }
                else
                {
                    DebugPrint("UseMemDB : False ", SYNC_TYPE.common);
                    FindLocalChangeFromMirrorDB(iSequence, ref currentLocalTickCount);
                }

                DebugPrint("SupportLastModificationTime : " + SupportLastModificationTime.ToString() + " ", SYNC_TYPE.common);

                // SUIDs of rows currently on the phone. The normal pass uses them to find metadata
                // entries whose phone row has disappeared.
                List<string> lstCurrentItemsSuid = new List<string>();
                GetCurrentItems(_dataProvider, _mirrorDBTableName, ref lstCurrentItemsSuid);
                lstCurrentItemsSuid.Sort();

                // With no metadata store there is nothing to tombstone, so the method returns
                // before the closing method-info marker is written.
                if (metadataStore == null)
                    return;

                List<ItemMetadata> toUpdate = new List<ItemMetadata>();

                // Fast sync applies when sync history is supported and this is not the first
                // history sync; it takes over deletion detection from the SUID-list comparison.
                if (SupportSyncHistory && !IsFirstSyncHistory)
                    FindLocalChangeDFastSync(currentLocalTickCount, toUpdate);
                else
                    FindLocalChangeDNormal(currentLocalTickCount, lstCurrentItemsSuid, toUpdate);

                // Tombstoned items are collected first and written only after the pass over
                // metadataStore ends, so the store is not changed while it is being enumerated.
                foreach (ItemMetadata item in toUpdate)
                {
                    metadataStore.SetItemInfo(item);
                }

                SetLastProcessMethodInfo("End : FindLocalChanges");

            }
            else if (iSequence == 2 && _bToPhoneSyncFirst)
            {
                // This second sequence restamps the contacts listed in lstFirstCustomSyncSuid so
                // they go out again after the phone-first step.
                FindLocalChangesManualMerge(iSequence);
            }
        }

        /// <summary>
        /// For each queued SUID that has metadata, the ChangeVersion is moved to the current tick.
        /// LastWriteTimeUtc is refreshed from the phone's item when that item can still be read.
        /// SUIDs without metadata are ignored.
        /// </summary>
        protected void FindLocalChangesManualMerge(int iSequence)
        {
            ulong currentLocalTickCount = _tickCount;

            bool bFileExist;
            ItemMetadata existingItem = null;
            Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem newItem;
            foreach (string Suid in lstFirstCustomSyncSuid)
            {
                bFileExist = metadataStore.TryGetItemContact(Suid, out existingItem);
                if (bFileExist)
                {
                    newItem = GetPhonebookItem(Suid);
                    existingItem.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                    if (newItem != null)
                        existingItem.LastWriteTimeUtc = newItem.LastModificationTime;
                    metadataStore.SetItemInfo(existingItem);
                }
            }
            // The list is emptied so a later call, or the SUID check in the MemDB scan, does not
            // restamp the same items again.
            lstFirstCustomSyncSuid.Clear();
        }
        /// <summary>
        /// Group metadata is skipped and the loop stops when sync is cancelled. Each live contact
        /// whose SUID is missing from the phone list becomes a tombstone stamped with the current
        /// tick. For example, with metadata SUIDs 5 and 9 and a phone list holding only 5, item 9
        /// is tombstoned and added to toUpdate.
        /// </summary>
        private void FindLocalChangeDNormal(ulong currentLocalTickCount, List<string> lstCurrentItemsSuid, List<ItemMetadata> toUpdate)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChangeDNormal");
 
            foreach (var item in metadataStore)
            {
                if (item is ItemGroupMetadata)
                    continue;
                ItemContactMetadata currentLocalItemContact = item as ItemContactMetadata;
                if (IsSyncCancel)
                    break;

                DebugPrint(string.Format("{0} {1} {2} {3}", currentLocalItemContact.ItemId.ToString(), currentLocalItemContact.Suid, currentLocalItemContact.ChangeVersion.ToString(), currentLocalItemContact.Uri), SYNC_TYPE.common);

                if (!currentLocalItemContact.IsTombstone)
                {
                    // Find returns null when no element matches, which the empty check below
                    // treats as the row having been removed from the phone.
                    string SUID = lstCurrentItemsSuid.Find(lstItem => { return lstItem == currentLocalItemContact.Suid; });
                    if (string.IsNullOrEmpty(SUID))
                    {
                        currentLocalItemContact.IsTombstone = true;
                        currentLocalItemContact.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                        toUpdate.Add(currentLocalItemContact);
                    }
                }
            }
            SetLastProcessMethodInfo("End : FindLocalChangeDNormal");
        }

        // From Mirror DB
        private void FindLocalChangeFromMirrorDB(int iSequence, ref ulong currentLocalTickCount)
        {
            // Item count from GetLocalItemCount becomes PhonePrevItemCount, the base for the
            // capacity check made when creating contacts, and also the progress total. Rows are
            // then read through one filtered SELECT and either create new metadata or, when
            // changed, restamp existing metadata.
            SetLastProcessMethodInfo("Begin : FindLocalChangeFromMirrorDB");
            int cnt = 0;
            cnt = GetLocalItemCount(_mirrorDBTableName);
            PhonePrevItemCount = cnt;

            using (OleDbConnection con = new OleDbConnection(connectionString))
            {
                // Filters are appended in a fixed order: account, then two-phone mode, then the
                // fast-sync restriction. With an account and two-phone mode set, the text becomes
                // "SELECT * FROM PHONEBOOK WHERE SYNCACCOUNT = ? AND TWOPHONE_MODE = ?".
                string strSel = "SELECT * FROM " + _mirrorDBTableName;
                if (!string.IsNullOrEmpty(_sCurrentAccount))
                    strSel += " WHERE SYNCACCOUNT = ?";
                if (_bIsTwoPhoneModeService)
                {
                    if (strSel.Contains("WHERE"))
                        strSel += " AND TWOPHONE_MODE = ?";
                    else
                        strSel += " WHERE TWOPHONE_MODE = ?";
                }

                // In fast sync only rows whose SYNC_MODIFIED_TYPE equals TYPE_UNMODIFIED are read;
                // the enum's integer value is written straight into the SQL.
                if (SupportSyncHistory && !IsFirstSyncHistory)
                {
                    if (strSel.Contains("WHERE"))
                        strSel += string.Format(" AND SYNC_MODIFIED_TYPE = {0}",
                                                (int)Common.DeviceServiceLib.DeviceDataService.Data.SYNC_MODIFIED_TYPE.TYPE_UNMODIFIED);
                    else
                        strSel += string.Format(" WHERE SYNC_MODIFIED_TYPE = {0}",
                                                (int)Common.DeviceServiceLib.DeviceDataService.Data.SYNC_MODIFIED_TYPE.TYPE_UNMODIFIED);
                }
                OleDbCommand cmd = new OleDbCommand(strSel, con);
                // OLE DB binds "?" placeholders by position, not by name, so the parameters must
                // be added in the same order the clauses were appended: account first, then mode.
                if (!string.IsNullOrEmpty(_sCurrentAccount))
                    cmd.Parameters.AddWithValue("@SYNCACCOUNT", _sCurrentAccount.Trim());
                if (_bIsTwoPhoneModeService)
                    cmd.Parameters.AddWithValue("@TWOPHONE_MODE", _sCurrentTwoPhoneMode ?? string.Empty);
                con.Open();
                // Cancelling breaks out of the loop, but the reader is still closed after it and
                // the connection is disposed by the using block.
                OleDbDataReader myReader = cmd.ExecuteReader();
                int cnt_c = 0;

                while (myReader.Read())
                {
                    if (IsSyncCancel)
                        break;
                    string itemUri = GetItemUri(myReader);

                    ItemMetadata existingItem;
                    // A SUID that has no metadata yet gets a new GUID-based SyncId, and its
                    // creation and change versions are both set to the current tick.
                    if (!metadataStore.TryGetItemContact(myReader["SUID"].ToString(), out existingItem))
                    {
                        Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem item = _sqlBuilder.GetContact(myReader);

                        ItemContactMetadata newItem = new ItemContactMetadata();
                        newItem.Uri = itemUri;

                        // Outlook contacts take the best-ranked number from the parsed item, while
                        // other sync types take the first telephone column straight from the row.
                        if (_enSyncType == SYNC_TYPE.Outlook_Contact)
                        {
                            newItem.MobileNumberUri = GetMobileNumber(item);
                        }
                        else
                        {
                            newItem.MobileNumberUri = GetMobileNumber(myReader);
                        }
                        
                        newItem.EmailAddressUri = GetEmailAddress(myReader);
                        newItem.MessengerAddressUri = GetMessengerAddress(myReader);
                        newItem.IsTombstone = false;
                        newItem.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                        newItem.CreationVersion = new SyncVersion(0, currentLocalTickCount);
                        newItem.ChangeVersion = newItem.CreationVersion;
                        newItem.LastWriteTimeUtc = System.DateTime.Now;

                        // Any row whose last-modification value is missing, empty, not parseable
                        // or earlier than 1900-01-01 switches time-based detection off for the
                        // rest of this provider's life. Later rows then fall back to hashing, so
                        // one bad row changes how every following row is compared.
                        if (SupportLastModificationTime)
                        {
                            DateTime dt;
                            if (string.IsNullOrEmpty(LastModificationField)
                                || myReader[LastModificationField] == null
                                || myReader[LastModificationField].ToString() == string.Empty
                                || !DateTime.TryParse(myReader[LastModificationField].ToString(), out dt)
                                || dt < new DateTime(1900, 1, 1))
                            {
                                SupportLastModificationTime = false;
                            }
                        }

                        if (SupportLastModificationTime)
                        {
                            // This is a direct cast, so the column must hold a real DateTime
                            // value; TryParse above only checked its string form.
                            newItem.LastWriteTimeUtc = (DateTime)myReader[LastModificationField];
                        }
                        else
                        {
                            newItem.Hash = GetHashString(myReader);
                        } 
                        newItem.Suid = myReader["SUID"].ToString();
                        // The parsed item is kept as the baseline that CheckDuplicate later diffs
                        // incoming data against.
                        newItem.ItemOldData = item;
                        Update_DicSyncData(newItem.Suid, item);

                        metadataStore.SetItemInfo(newItem);
                    }
                    else
                    {
                        // Existing SUID: the row is parsed up front so that, if it turns out to
                        // have changed, the item can be handed to Update_DicSyncData.
                        Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem itemPB = _sqlBuilder.GetContact(myReader);

                        // Same validation as for new rows; a bad value here also turns time mode
                        // off for all later rows.
                        if (SupportLastModificationTime)
                        {
                            DateTime dt;
                            if (string.IsNullOrEmpty(LastModificationField)
                                || myReader[LastModificationField] == null
                                || myReader[LastModificationField].ToString() == string.Empty
                                || !DateTime.TryParse(myReader[LastModificationField].ToString(), out dt)
                                || dt < new DateTime(1900, 1, 1))
                            {
                                SupportLastModificationTime = false;
                            }
                        }

                        // hash를 계산해두고 시간 비교가 실패면 해시 비교
                        string hash = string.Empty;
                        // The hash is only computed in hash mode. In time mode it stays empty, and
                        // that empty string is what gets stored if the item is restamped.
                        if (!SupportLastModificationTime)
                        {
                            hash = GetHashString(myReader);
                        }

                        bool bSame = false;
                        // With sync history supported no comparison is made and bSame stays false,
                        // so every row the query returned is restamped.
                        if (!SupportSyncHistory)
                        {
                            // Items carrying the one-way marker are treated as changed once the
                            // sync direction has changed. In time mode the hash to store becomes
                            // "TempHash", because no hash was computed.
                            if (_isChangeSyncDirection && !string.IsNullOrEmpty(existingItem.Hash) && existingItem.Hash.Equals("OneWaySyncModifiedHash"))
                            {
                                if (SupportLastModificationTime)
                                    hash = "TempHash";
                                bSame = false;
                            }
                            else if (SupportLastModificationTime && !string.IsNullOrEmpty(myReader[LastModificationField].ToString()))
                            {
                                // Exact DateTime equality: any difference, even in sub-second
                                // parts, counts as a change.
                                bSame = ((DateTime)myReader[LastModificationField]) == existingItem.LastWriteTimeUtc;
                            }
                            else
                            {
                                bSame = hash.Equals(existingItem.Hash);
                            }
                        }

                        // A changed row gets the current tick as its ChangeVersion.
                        // LastWriteTimeUtc takes the row's modification time when time mode is on
                        // and the value is present; otherwise it is set to the local time now.
                        if (!bSame)
                        {
                            existingItem.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                            if (SupportLastModificationTime && !string.IsNullOrEmpty(myReader[LastModificationField].ToString()))
                                existingItem.LastWriteTimeUtc = (DateTime)myReader[LastModificationField];
                            else
                                existingItem.LastWriteTimeUtc = System.DateTime.Now;
                            existingItem.Hash = hash;
                            metadataStore.SetItemInfo(existingItem);

                            // For Outlook sync applied only to the device, the marker is assigned
                            // after the main-store write and the item is then recorded in the
                            // one-direction temp store. A later pass with _isChangeSyncDirection
                            // set treats marked items as changed.
                            if (_enSyncType == SYNC_TYPE.Outlook_Contact && _SyncDirection == SyncApplyDirection.APPLY_ONLY_DEVICE)
                            {
                                existingItem.Hash = "OneWaySyncModifiedHash";
                                tempMetaDataStoreForOneDirectionSync.SetItemInfo(existingItem);
                            }
                            
                            Update_DicSyncData(existingItem.Suid, itemPB);
                        }
                    }
                    // Progress counts every row read; the total from GetLocalItemCount may not
                    // equal the number of rows the filtered query returns.
                    cnt_c++;
                    ProgressEventArgs ev = new ProgressEventArgs(cnt_c, cnt, iSequence);
                    CallFindLocalChangeEvent(ev);
                }
                myReader.Close();
            }
            SetLastProcessMethodInfo("End : FindLocalChangeFromMirrorDB");
        }

        // from MemDBDB
        private void FindLocalChangeFromMemDB(int iSequence, ref ulong currentLocalTickCount)
        {
            // In-memory counterpart of the mirror scan. The table is loaded lazily and walked with
            // a LoadFirstRecord/LoadNextRecord cursor, and the account, two-phone and fast-sync
            // filters are applied in code. Unlike the mirror scan it never switches time mode off.
            DebugPrint("FindLocalChangeFromMemDB", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : FindLocalChangeFromMemDB");
            if (_table == null)
            {
                _table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            }
            int cnt = 0;
            cnt = GetLocalItemCountAtMemDB(_mirrorDBTableName);
            PhonePrevItemCount = cnt;
            // A null first record means an empty table; the loop is skipped, but the final
            // progress event below is still raised.
            Common.DeviceServiceLib.DeviceDataService.MemDBRecord record = _table.LoadFirstRecord();
            if (record != null)
            {
                int cnt_c = 0;

                while (record != null)
                {
                    if (IsSyncCancel)
                        break;

                    // Every filter branch must advance the cursor before continuing, or the same
                    // record would be tested forever. Filtered records are also left out of the
                    // progress count.
                    if (!string.IsNullOrEmpty(_sCurrentAccount) && (record.GetField("SYNCACCOUNT")).ToString() != _sCurrentAccount.Trim())
                    {
                        record = _table.LoadNextRecord();
                        continue;
                    }

                    // Plain case-sensitive comparison against the lower-cased mode string set in
                    // the constructor.
                    if (_bIsTwoPhoneModeService && (record.GetField("TWOPHONE_MODE")).ToString() != _sCurrentTwoPhoneMode)
                    {
                        record = _table.LoadNextRecord();
                        continue;
                    }

                    // A record with no SYNC_MODIFIED_TYPE field passes this filter; only a present
                    // value other than TYPE_UNMODIFIED skips the record.
                    if (SupportSyncHistory && !IsFirstSyncHistory && record.GetField("SYNC_MODIFIED_TYPE") != null
                         && (record.GetField("SYNC_MODIFIED_TYPE")).ToString() != ((int)Common.DeviceServiceLib.DeviceDataService.Data.SYNC_MODIFIED_TYPE.TYPE_UNMODIFIED).ToString())
                    {
                        record = _table.LoadNextRecord();
                        continue;
                    }

                    string itemUri = GetItemUri(record);

                    ItemMetadata existingItem;

                    // New SUID: the metadata is built just as in the mirror scan, except that the
                    // timestamp comes from the parsed item's LastModificationTime.
                    if (!metadataStore.TryGetItemContact(record.GetField("SUID").ToString(), out existingItem))
                    {
                        Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem item = _sqlBuilder.GetContact(record);

                        ItemContactMetadata newItem = new ItemContactMetadata();
                        newItem.Uri = itemUri;

                        // Outlook contacts use the parsed item's best-ranked number; other sync
                        // types use the record's first number field.
                        if (_enSyncType == SYNC_TYPE.Outlook_Contact)
                        {
                            newItem.MobileNumberUri = GetMobileNumber(item);
                        }
                        else
                        {
                            newItem.MobileNumberUri = GetMobileNumber(record);
                        }

                        newItem.EmailAddressUri = GetEmailAddress(record);
                        newItem.MessengerAddressUri = GetMessengerAddress(record);
                        newItem.IsTombstone = false;
                        newItem.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                        newItem.CreationVersion = new SyncVersion(0, currentLocalTickCount);
                        newItem.ChangeVersion = newItem.CreationVersion;
                        newItem.LastWriteTimeUtc = System.DateTime.Now;
                        if (SupportLastModificationTime)
                        {
                            newItem.LastWriteTimeUtc = item.LastModificationTime;
                        }
                        else
                        {
                            newItem.Hash = GetHashString(record);
                        }
                        newItem.Suid = (record.GetField("SUID")).ToString();
                        newItem.ItemOldData = item;
                        Update_DicSyncData(newItem.Suid, item);
                        metadataStore.SetItemInfo(newItem);
                    }
                    else
                    {
                        Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem itemPB = _sqlBuilder.GetContact(record);
                        // hash를 계산해두고 시간 비교가 실패면 해시 비교
                        string hash = string.Empty;
                        if (!SupportLastModificationTime)
                        {
                            hash = GetHashString(record);
                        }

                        bool bSame = false;
                        // With sync history supported bSame stays false, so every record that
                        // passed the filters is restamped.
                        if (!SupportSyncHistory)
                        {
                            // Marked items count as changed after a direction change: time mode
                            // stores "TempHash", and hash mode stores a freshly computed hash.
                            if (_isChangeSyncDirection && !string.IsNullOrEmpty(existingItem.Hash) && existingItem.Hash.Equals("OneWaySyncModifiedHash"))
                            {
                                if (SupportLastModificationTime)
                                    hash = "TempHash";
                                else
                                    hash = GetHashString(record);
                                bSame = false;
                            }
                            else if (SupportLastModificationTime)
                            {
                                // In time mode a missing field, or the LASTMODIFIEDTIME_UNCHANGE
                                // sentinel, counts as unchanged; otherwise the stored time must
                                // match exactly.
                                if (record.GetField(LastModificationField) == null)
                                    bSame = true;
                                else if ((DateTime)record.GetField(LastModificationField) == LASTMODIFIEDTIME_UNCHANGE)
                                    bSame = true;
                                else
                                    bSame = ((DateTime)record.GetField(LastModificationField)) == existingItem.LastWriteTimeUtc;
                            }
                            else
                            {
                                bSame = hash.Equals(existingItem.Hash);
                            }
                        }

                        // Items queued for to-phone-first sync are restamped even when nothing
                        // changed, so they are sent out in this pass.
                        if (!bSame ||
                            (_bToPhoneSyncFirst && lstFirstCustomSyncSuid.Count > 0 && lstFirstCustomSyncSuid.Exists(item => item == existingItem.Suid)))
                        {
                            existingItem.ChangeVersion = new SyncVersion(0, currentLocalTickCount);
                            if (SupportLastModificationTime && record.GetField(LastModificationField) != null && !string.IsNullOrEmpty((record.GetField(LastModificationField)).ToString()))
                                existingItem.LastWriteTimeUtc = (DateTime)record.GetField(LastModificationField);
                            else
                                existingItem.LastWriteTimeUtc = System.DateTime.Now;
                            existingItem.Hash = hash;

                            metadataStore.SetItemInfo(existingItem);
                            if (_enSyncType == SYNC_TYPE.Outlook_Contact && _SyncDirection == SyncApplyDirection.APPLY_ONLY_DEVICE)
                            {
                                existingItem.Hash = "OneWaySyncModifiedHash";
                                tempMetaDataStoreForOneDirectionSync.SetItemInfo(existingItem);
                            }
                            Update_DicSyncData(existingItem.Suid, itemPB);
                        }
                    }
                    cnt_c++;
                    ProgressEventArgs ev = new ProgressEventArgs(cnt_c, cnt, iSequence);
                    CallFindLocalChangeEvent(ev);
                    record = _table.LoadNextRecord();
                }

            }
            // A closing progress event with zero counts is raised after every scan, including when
            // the table is empty or the scan was cancelled.
            ProgressEventArgs ev2 = new ProgressEventArgs(0, 0, iSequence);
            CallFindLocalChangeEvent(ev2);

            SetLastProcessMethodInfo("End : FindLocalChangeFromMemDB");
        }

        /// <summary>
        /// Reads one contact by SUID from whichever store is active. In the MemDB path a
        /// non-numeric SUID returns null at once. In the mirror path, when no row matches, null is
        /// returned.
        /// </summary>
        protected Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem GetPhonebookItem(string sSuid)
        {
            Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem item = null;

            if (USEMemDB)
            {
                if (_table == null)
                {
                    _table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
                }
                uint suid;

                // MemDB records are keyed by an unsigned integer, so a SUID such as "abc" or "-3"
                // cannot address a record.
                if (!uint.TryParse(sSuid, out suid))
                {
                    return null;
                }

                Common.DeviceServiceLib.DeviceDataService.MemDBRecord record = _table.GetRecordBySuid(suid);
                item = _sqlBuilder.GetContact(record);
            }
            else
            {
                using (OleDbConnection con = new OleDbConnection(connectionString))
                {
                    // The SUID is formatted into the SQL text unquoted, so it is compared as a
                    // number; TOP 1 limits the loop below to at most one item.
                    string strSel = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID={1}", _mirrorDBTableName, sSuid);
                    OleDbCommand cmd = new OleDbCommand(strSel, con);
                    con.Open();
                    OleDbDataReader myReader = cmd.ExecuteReader();
                    while (myReader.Read())
                    {
                        item = _sqlBuilder.GetContact(myReader);
                    }
                    myReader.Close();
                }
            }
                
            return item;
        }

        /// <summary>
        /// Display key used for duplicate matching is the last name followed by the first name with
        /// no separator: "Doe" and "Jane" give "DoeJane". A missing field counts as empty.
        /// </summary>
        protected string GetItemUri(Common.DeviceServiceLib.DeviceDataService.MemDBRecord record)
        {
            string strLastName = (record.GetField("LAST_NAME")) == null ? string.Empty : (record.GetField("LAST_NAME")).ToString();
            string strFirstName = (record.GetField("FIRST_NAME")) == null ? string.Empty : (record.GetField("FIRST_NAME")).ToString();
            string itemUri = strLastName + strFirstName;
            return itemUri;
        }

        /// <summary>
        /// Same key as the record overload; a DBNull column converts to an empty string.
        /// </summary>
        protected string GetItemUri(OleDbDataReader reader)
        {
            string itemUri = reader["LAST_NAME"].ToString() + reader["FIRST_NAME"].ToString();
            return itemUri;
        }

        /// <summary>
        /// Picks the non-SIM number whose TEL_TYPE is lowest. The start value is TEL_UNKNOWN and
        /// only a strictly lower type replaces it, so ties keep the first number and types not
        /// below TEL_UNKNOWN are never chosen. If no number was chosen, the last SIM number is
        /// used.
        /// </summary>
        protected string GetMobileNumber(Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem item)
        {
            Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers telBestMatch = new Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers();
            telBestMatch.Type = Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_UNKNOWN;
            telBestMatch.Value = string.Empty;
            string strSimPhone = string.Empty;
            foreach (Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers tel in item.TelNum)
            {
                // For example, with types ranked 3 and then 1, both below TEL_UNKNOWN, the second
                // number wins; a second number ranked 1 would not replace it.
                if (tel.Type < telBestMatch.Type && tel.Type != Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_SIM)
                {
                    telBestMatch.Type = tel.Type;
                    telBestMatch.Value = tel.Value;
                }

                if (tel.Type == Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_SIM)
                {
                    strSimPhone = tel.Value;
                }
            }

            // When only SIM numbers exist, or the chosen number is empty, the SIM number is
            // returned; with no numbers at all the result is an empty string.
            if (string.IsNullOrEmpty(telBestMatch.Value))
            {
                telBestMatch.Value = strSimPhone;
            }

            return telBestMatch.Value;
        }

        /// <summary>
        /// Returns the first telephone-number column as text; a DBNull value reads as an empty
        /// string.
        /// </summary>
        protected string GetMobileNumber(OleDbDataReader reader)
        {
            int telCount = 0;
            if (!string.IsNullOrEmpty(reader["TEL_COUNT"].ToString()))
                telCount = int.Parse(reader[Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook.Phonebook100.db_ids.TEL_COUNT].ToString());

            String phonenumbercolumn = Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook.Phonebook100.DB_TEL_NUM_0;

            return reader[phonenumbercolumn].ToString();
        }

        /// <summary>
        /// Returns the first number only when TEL_COUNT is above zero. A missing or empty count
        /// counts as zero, and a missing number field gives an empty string.
        /// </summary>
        protected string GetMobileNumber(Common.DeviceServiceLib.DeviceDataService.MemDBRecord record)
        {
            int telCount = 0;
            if (record.GetField("TEL_COUNT") != null)
                telCount = string.IsNullOrEmpty(record.GetField("TEL_COUNT").ToString()) ? 0 :
                                    int.Parse(record.GetField("TEL_COUNT").ToString());

            String phonenumbercolumn = Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook.Phonebook100.DB_TEL_NUM_0;

            if (telCount > 0)
            {
                if (record.GetField(phonenumbercolumn) != null)
                    return record.GetField(phonenumbercolumn).ToString();
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// First e-mail column as text; DBNull becomes an empty string.
        /// </summary>
        protected string GetEmailAddress(OleDbDataReader reader)
        {
            return reader["EMAIL_ADDR_0"].ToString();
        }

        protected string GetEmailAddress(Common.DeviceServiceLib.DeviceDataService.MemDBRecord record)
        {
            string ret = (record.GetField("EMAIL_ADDR_0")) == null ? string.Empty :
                                    (record.GetField("EMAIL_ADDR_0")).ToString();
            return ret;
        }

        /// <summary>
        /// Devices whose table has no messenger column throw IndexOutOfRangeException on the first
        /// lookup. That turns supportMessenger off, so each later call returns empty without trying
        /// again. Any other error also gives an empty string but leaves the flag set.
        /// </summary>
        protected string GetMessengerAddress(OleDbDataReader reader)
        {
            try
            {
                if (supportMessenger)
                {
                    return reader["MESSENGER_ID_0"].ToString();
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (IndexOutOfRangeException field)
            {
                DebugPrint(field.Message.ToString(), SYNC_TYPE.common);
                supportMessenger = false;
                return string.Empty;
            }
            catch (Exception e)
            {
                DebugPrint(e.Message.ToString(), SYNC_TYPE.common);
                return string.Empty;
            }
        }

        /// <summary>
        /// First messenger field, or an empty string when the record lacks it.
        /// </summary>
        protected string GetMessengerAddress(Common.DeviceServiceLib.DeviceDataService.MemDBRecord record)
        {
            string ret = (record.GetField("MESSENGER_ID_0")) == null ? string.Empty :
                                    (record.GetField("MESSENGER_ID_0")).ToString();
            return ret;
        }

        /// <summary>
        /// Returns null for an unknown ItemId or for non-contact metadata such as groups, and
        /// throws for tombstones. Otherwise the transfer object comes from the active store.
        /// </summary>
        public override object LoadChangeData(LoadChangeContext context)
        {
            DebugPrint("Enter LoadChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : LoadChangeData");
            ItemMetadata item;
            // A failed lookup leaves item null, so the cast below gives null and the method
            // returns null.
            metadataStore.TryGetItem(context.ItemChange.ItemId, out item);
            ItemContactMetadata itemContact = item as ItemContactMetadata;
            if (itemContact == null)
                return null;

            if (item.IsTombstone)
            {
                throw new InvalidOperationException("Cannot load change data for a deleted item.");
            }

            TransferContactMechanism data = null;
            
            if (USEMemDB)
            {
                data = LoadChangeDataFromMemDB(item, itemContact, data);
            }
            else
            {
                data = LoadChangeDataFromMirrorDB(item, itemContact, data);
            }

            DebugPrint("Leave LoadChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : LoadChangeData");
            return data;
        }

        private TransferContactMechanism LoadChangeDataFromMirrorDB(ItemMetadata item, ItemContactMetadata itemContact, TransferContactMechanism data)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeDataFromMirrorDB");
            using (OleDbConnection con = new OleDbConnection(connectionString))
            {
                // The row is read fresh from the mirror database, so the data sent out is the
                // current phone state, not the state seen during detection.
                string strSel = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID = {1}", _mirrorDBTableName, item.Suid);
                OleDbCommand cmd = new OleDbCommand(strSel, con);
                con.Open();
                OleDbDataReader myReader = cmd.ExecuteReader();

                if (myReader.Read())
                {
                    data = new TransferContactMechanism(
                        _sqlBuilder.GetContact(myReader),
                        itemContact.Uri,
                        itemContact.MobileNumberUri,
                        itemContact.EmailAddressUri,
                        itemContact.MessengerAddressUri
                        );
                    // OldContact carries the baseline stored during detection, so the receiving
                    // side can compare old and new values.
                    data.OldContact = itemContact.ItemOldData;
                }

                myReader.Close();
            }
            SetLastProcessMethodInfo("End : LoadChangeDataFromMirrorDB");
            return data;
        }

        /// <summary>
        /// Builds the transfer object from the PhonebookItem cached in Dic_SyncData instead of
        /// re-reading the table. It returns null when the SUID is not an unsigned integer or
        /// nothing is cached for it.
        /// </summary>
        private TransferContactMechanism LoadChangeDataFromMemDB(ItemMetadata item, ItemContactMetadata itemContact, TransferContactMechanism data)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeDataFromMemDB");

            uint suid;

            if (!uint.TryParse(item.Suid, out suid))
            {
                return null;
            }

            object obj = null;
            if (Dic_SyncData.TryGetValue(item.Suid, out obj))
            {
                data = new TransferContactMechanism(
                (Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem)obj,
                itemContact.Uri,
                itemContact.MobileNumberUri,
                itemContact.EmailAddressUri,
                itemContact.MessengerAddressUri
                );
                data.OldContact = itemContact.ItemOldData;
            }

            SetLastProcessMethodInfo("End : LoadChangeDataFromMemDB");
            return data;
        }

        public override void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            // For Quavilor Outlook sync applied only to the target, incoming changes are never
            // written to the phone.
            if (_eSyncDatastore == SYNC_DATASTORE.DATASTORE_TYPE_QUAVILOR && _enSyncType == SYNC_TYPE.Outlook_Contact && _SyncDirection == SyncApplyDirection.APPLY_ONLY_TARGET)
            {
                DebugPrint("SyncDirection is Target Side Only. ApplyChangeData is skipped.", SYNC_TYPE.Outlook_Contact);
                return;
            }

            DebugPrint("Enter ApplyChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : ApplyChangeData");
            // Branches are tested in order: create with no data, merge, create or update, then
            // delete for tombstones.
            if (item == null)
            {
                return;
            }

            // Data can be null when LoadChangeData on the other side returned null; every write
            // branch returns early in that case.
            TransferContactMechanism data = saveChangeContext.ChangeData as TransferContactMechanism;
            // Create by (신규)
            if (saveAction == SaveChangeAction.Create && data == null)
            {
                // A new item with no data has nothing to insert, so it is skipped.
                return;
            }
            // Merge
            else if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                // A merge needs the incoming contact, so it returns early when there is none.
                if (data == null)
                {
                    return;
                }

                // The phone-side version is taken from Dic_SyncData when it is cached there.
                object sourceProfile = null;
                Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem ItemMetadataProfile_Contact = null;

                if (Dic_SyncData.TryGetValue(item.Suid, out sourceProfile))
                {
                    ItemMetadataProfile_Contact = (Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem)sourceProfile;
                }

                // Field dictionaries of the incoming contact and the cached phone contact produce
                // a source-to-target merge set.
                Dictionary<string, string> wcDiff = Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetMergeItemSource2Target(Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetDataDictionary(data.Contact), Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetDataDictionary(ItemMetadataProfile_Contact));
                // The phone contact is first made valid for the target profile, and then the merge
                // set, when there is one, is applied on top of it.
                Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem updatedData = _pbProfile.ConvertValidTargetItem(ItemMetadataProfile_Contact);

                if (wcDiff != null)
                {
                    SyncHelper.GetPhonebookItemFromDiffDic(wcDiff, updatedData);
                }

                if (USEMemDB)
                {
                    ApplyChangeDataMergeFromMemDB(item, updatedData);
                }
                else
                {
                    ApplyChangeDataMergeFromMirrorDB(item, updatedData);
                }
            }
            //Applr (신규 갱신)
            else if ((change.ChangeKind != ChangeKind.Deleted && saveAction != SaveChangeAction.UpdateVersionOnly && !item.IsTombstone) ||
                         (change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone))
            {

                if (data == null)
                {
                    return;
                }

                // The incoming contact is converted for the device profile, and the tombstone flag
                // is cleared before writing, because an update that arrives as a Create for a
                // tombstone brings the item back.
                object updatedData = _pbProfile.ConvertValidTargetItem((Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem)data.Contact);
                item.IsTombstone = false;

                if (USEMemDB)
                {
                    ApplyChangeDataCUFromMemDB(saveAction, item, data, updatedData);
                }
                else
                {
                    ApplyChangeDataCUFromMirrorDB(saveAction, item, data, updatedData);
                }
            }
            else if (item.IsTombstone)
            {
                // Deletes only go out for contact metadata with at least one identifying value not
                // null. An empty string counts as present, so metadata created with Uri set to ""
                // by GetMetadataItem still passes.
                if (item is ItemContactMetadata
                    && ((item as ItemContactMetadata).Uri != null || (item as ItemContactMetadata).MobileNumberUri != null || (item as ItemContactMetadata).EmailAddressUri != null))
                {
                    if (USEMemDB)
                    {
                        ApplyChangeDataDeleteFromMemDB(item);
                    }
                    else
                    {
                        ApplyChangeDataDeleteFromMirrorDB(item);
                    }
                }
            }

            DebugPrint(string.Format("Request count = {0}", RequestCount), SYNC_TYPE.common);
            // _requestCount is a static member of PhoneProvider, shared by every provider in the
            // process; TotalRequestCount keeps the highest value seen.
            if (PhoneProvider._requestCount > this.TotalRequestCount)
            {
                TotalRequestCount = PhoneProvider._requestCount;
            }

            DebugPrint("Leave ApplyChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : ApplyChangeData");
        }

        /// <summary>
        /// Resolves the row ID for the SUID and sends or queues a Delete for it. When no row
        /// matches, nothing is sent and the counter is unchanged. LastWriteTimeUtc is set to now
        /// before the lookup in either case.
        /// </summary>
        private void ApplyChangeDataDeleteFromMirrorDB(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataDeleteFromMirrorDB");
            using (OleDbConnection con = new OleDbConnection(connectionString))
            {
                con.Open();

                DateTime dt = System.DateTime.Now;
                item.LastWriteTimeUtc = dt;

                string strSel = string.Format("SELECT ID FROM {0} where SUID={1}", _mirrorDBTableName, item.Suid);
                OleDbCommand cmd = new OleDbCommand(strSel, con);
                OleDbDataReader myReader = cmd.ExecuteReader();
                if (myReader.Read())
                {
                    string newId = myReader["ID"].ToString();

                    // Send To Phone here!!!!
                    if (SupportDirectSendAction)
                    {
                        // The ID is parsed as int and then cast to uint for the phone action.
                        SendActionToPhoneImmediately(PhoneActionType.Delete, (uint)int.Parse(newId), OnDeviceResponse);
                    }
                    else
                    {
                        phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)int.Parse(newId)));
                    }
                    PhoneProvider._requestCount++;
                }
                myReader.Close();
            }
            SetLastProcessMethodInfo("End : ApplyChangeDataDeleteFromMirrorDB");
        }        

        /// <summary>
        /// Resolves the phone record ID for the SUID, creating a placeholder record in fast sync
        /// when none exists, and then sends or queues a Delete. A SUID that is not an unsigned
        /// integer ends the method after only the timestamp was changed.
        /// </summary>
        private void ApplyChangeDataDeleteFromMemDB(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataDeleteFromMemDB");
            DateTime dt = System.DateTime.Now;
            item.LastWriteTimeUtc = dt;

            if (_table == null)
            {
                _table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            }

            uint suid;

            if (!uint.TryParse(item.Suid, out suid))
            {
                return;
            }

            Common.DeviceServiceLib.DeviceDataService.MemDBRecord record = _table.GetRecordBySuid((uint)suid);
            int id = -1;
            // Outside fast sync a missing record means nothing to delete, so the method returns
            // without counting a request.
            if (record == null)
            {
                if (SupportSyncHistory && !IsFirstSyncHistory)
                {
                    // 주소록과 디바이스 간에는 삭제가 없기 때문에, SyncHistory를 사용하면서, 주소록에 같은 이름이 존재할시, 단말 주소록에서 Suid 기반으로 삭제되는 이슈를 방지
                    Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem initItem =
                        new Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem();

                    initItem.FirstName = "DeletingItem"; //item name이 빈 문자열 일 경우에는 시스템 오류가 발생함
                    // The placeholder also gets one custom-type number with a fixed value, and it
                    // is inserted under the same SUID so the Delete below has an ID to target.
                    initItem.TelNum.Add(new Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers());
                    initItem.TelNum[0].Type = Common.DeviceServiceLib.DeviceDataService.Data.TelNumbers.TEL_TYPE.TEL_CUSTOM;
                    initItem.TelNum[0].Value = "1234";
                    // InsertData returns -1 on failure, and then no Delete is sent.
                    id = _sqlBuilder.InsertData(null, initItem, this._dataProvider, suid.ToString());

                    if (id == -1)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                // An existing record supplies its LUID as the ID the phone action targets.
                id = (int)record.LUID;
            }

            // A placeholder has no record here, so its type stays empty and the Delete is sent. A
            // record already marked TYPE_DELETED is not deleted again.
            string sync_type = string.Empty;
            if (record != null)
                sync_type = (record.GetField("SYNC_MODIFIED_TYPE") == null) ? "" : (record.GetField("SYNC_MODIFIED_TYPE")).ToString();
            // Send To Phone here!!!!
            if (id != -1 && sync_type != ((int)Common.DeviceServiceLib.DeviceDataService.Data.SYNC_MODIFIED_TYPE.TYPE_DELETED).ToString())
            {
                if (SupportDirectSendAction)
                {
                    SendActionToPhoneImmediately(PhoneActionType.Delete, (uint)id, OnDeviceResponse);
                }
                else
                {
                    phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)id));
                }

                PhoneProvider._requestCount++;
            }
            SetLastProcessMethodInfo("End : ApplyChangeDataDeleteFromMemDB");
        }

        /// <summary>
        /// Writes an incoming create or update into the mirror database and then queues or sends
        /// the matching phone action. Hash, MappedItem and ItemOldData are set before any check, so
        /// they change even when the create is skipped for capacity or the ID lookup fails.
        /// </summary>
        private void ApplyChangeDataCUFromMirrorDB(SaveChangeAction saveAction, ItemMetadata item, TransferContactMechanism data, object updatedData)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataCUFromMirrorDB");
            if (item == null)
            {
                return;
            }

            using (OleDbConnection con = new OleDbConnection(connectionString))
            {
                con.Open();

                // "TempHash" cannot equal a computed hash, so hash comparison will not report the
                // item as unchanged until a new hash is stored.
                item.Hash = "TempHash";
                item.MappedItem = true;
                ((item as ItemContactMetadata).ItemOldData) = (Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem)updatedData;




                if (saveAction == SaveChangeAction.Create)
                {

                    // Creates stop silently at capacity. For example, 998 rows at scan time plus 2
                    // added this session against a maximum of 1000 gives 1000 >= 1000, so the
                    // contact is dropped.
                    if (PhonePrevItemCount + PhoneRealAddedCount >= PhoneMaxItemCount)
                    {
                        return;
                    }

                    data.Contact.SyncAccountName = this._sCurrentAccount;

                    if (_bIsTwoPhoneModeService)
                        data.Contact.TwophoneMode = _sCurrentTwoPhoneMode;

                    // The insert uses the converted item; the account and mode were set on
                    // data.Contact above.
                    _sqlBuilder.InsertData(con, updatedData, this._dataProvider);

                    try
                    {
                        // The new row's ID is read as MAX(ID) right after the insert on the same
                        // connection, so it depends on the insert having produced the highest ID.
                        // Errors here are logged and swallowed.
                        string strSel = string.Format("SELECT MAX(ID) AS ID FROM {0}", _mirrorDBTableName);
                        OleDbCommand cmd = new OleDbCommand(strSel, con);
                        OleDbDataReader myReader = cmd.ExecuteReader();

                        if (myReader.Read())
                        {
                            string newId = myReader["ID"].ToString();
                            DebugPrint(string.Format("New Contact ID = {0}", newId), SYNC_TYPE.common);
                            item.InsertID = newId;
                            // The real SUID is not known at this point, so the item is given
                            // UnknownUri while InsertID keeps the new row ID.
                            item.Suid = UnknownUri;
                            if (SupportLastModificationTime)
                                item.LastWriteTimeUtc = data.Contact.LastModificationTime;
                            else
                                item.LastWriteTimeUtc = System.DateTime.Now;

                            if (SupportDirectSendAction)
                            {
                                SendActionToPhoneImmediately(PhoneActionType.Insert, (uint)int.Parse(newId), OnDeviceResponse);
                            }
                            else
                            {
                                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)int.Parse(newId)));
                            }

                            PhoneProvider._requestCount++;
                            PhoneRealAddedCount++;
                        }
                        myReader.Close();
                    }
                    catch (Exception e)
                    {
                        DebugPrint(e.Message, SYNC_TYPE.common);
                    }
                }
                else
                {
                    // Updates resolve the row by SUID after writing it and send an Update action
                    // with its ID; no matching row means no action is sent.
                    if (_bIsTwoPhoneModeService)
                        data.Contact.TwophoneMode = _sCurrentTwoPhoneMode;

                    _sqlBuilder.UpdateData(con, updatedData, item.Suid, this._dataProvider);

                    string strSel = string.Format("SELECT ID FROM {0} where SUID={1}", _mirrorDBTableName, item.Suid);
                    OleDbCommand cmd = new OleDbCommand(strSel, con);
                    try
                    {
                        OleDbDataReader myReader = cmd.ExecuteReader();
                        if (myReader.Read())
                        {
                            string newId = myReader["ID"].ToString();
                            item.InsertID = newId;
                            if (SupportLastModificationTime)
                                item.LastWriteTimeUtc = data.Contact.LastModificationTime;
                            else
                                item.LastWriteTimeUtc = System.DateTime.Now;

                            if (SupportDirectSendAction)
                            {
                                SendActionToPhoneImmediately(PhoneActionType.Update, (uint)int.Parse(newId), OnDeviceResponse);
                            }
                            else
                            {
                                phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(newId)));
                            }
                            PhoneProvider._requestCount++;
                        }

                        myReader.Close();
                    }
                    catch (Exception e)
                    {
                        DebugPrint(e.Message, SYNC_TYPE.common);
                    }
                }
                
            }
            SetLastProcessMethodInfo("End : ApplyChangeDataCUFromMirrorDB");

        }

        /// <summary>
        /// MemDB counterpart of the mirror create/update. InsertData and UpdateData report failure
        /// as -1, which stops the method before any phone action or counter change.
        /// </summary>
        private void ApplyChangeDataCUFromMemDB(SaveChangeAction saveAction, ItemMetadata item, TransferContactMechanism data, object updatedData)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataCUFromMemDB");
            if (item == null)
            {
                return;
            }

            item.Hash = "TempHash";
            item.MappedItem = true;
            if (item is ItemContactMetadata)
            {
                ((item as ItemContactMetadata).ItemOldData) = (Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem)updatedData;
            }

            if (_table == null)
            {
                _table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            }

            if (saveAction == SaveChangeAction.Create)
            {
                // Same capacity rule as the mirror path: prev + added >= max drops the create.
                if (PhonePrevItemCount + PhoneRealAddedCount >= PhoneMaxItemCount)
                {
                    return;
                }

                data.Contact.SyncAccountName = this._sCurrentAccount;

                if (_bIsTwoPhoneModeService)
                    data.Contact.TwophoneMode = _sCurrentTwoPhoneMode;

                int newId = _sqlBuilder.InsertData(null, updatedData, this._dataProvider);
                if (newId > -1)
                {
                    DebugPrint(string.Format("New Contact ID = {0}", newId.ToString()), SYNC_TYPE.common);
                    item.InsertID = newId.ToString();
                    // UnknownUri stands in for the SUID that is not yet known; InsertID keeps the
                    // new record ID returned by InsertData.
                    item.Suid = UnknownUri;
                    if (SupportLastModificationTime)
                        item.LastWriteTimeUtc = data.Contact.LastModificationTime;
                    else
                        item.LastWriteTimeUtc = System.DateTime.Now;
                    if (SupportDirectSendAction)
                    {
                        SendActionToPhoneImmediately(PhoneActionType.Insert, (uint)newId, OnDeviceResponse);
                    }
                    else
                    {
                        phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Insert, (uint)newId));
                    }
                    PhoneProvider._requestCount++;
                    PhoneRealAddedCount++;
                }
            }
            else
            {
                uint suid;

                if (!uint.TryParse(item.Suid, out suid))
                {
                    return;
                }

                // Update of a SUID that has no record: in fast sync the item is inserted under
                // that SUID and marked IsProfileInsert, so UpdateData is skipped but an Update
                // action still goes to the phone. Outside fast sync the change is dropped.
                Common.DeviceServiceLib.DeviceDataService.MemDBRecord record = _table.GetRecordBySuid(suid);
                int id = -1;
                bool IsProfileInsert = false;
                if (record == null)
                {
                    if (SupportSyncHistory && !IsFirstSyncHistory)
                    {
                        // fast sync 상황에서 원단말에서 이전 히스토리에서 누락된 주소가 있다면 에러가 나기 때문에 Add.
                        id = _sqlBuilder.InsertData(null, updatedData, this._dataProvider, suid.ToString());

                        if (id == -1)
                        {
                            return;
                        }
                        IsProfileInsert = true;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    id = (int)record.LUID;
                }

                ((Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem)updatedData).RecordID = id;
                ((Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem)updatedData).SyncAccountName = this._sCurrentAccount;

                // RecordID and the account are set on the converted item before UpdateData, so the
                // write targets the resolved record under the current account.
                if (_bIsTwoPhoneModeService)
                    ((Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem)updatedData).TwophoneMode = _sCurrentTwoPhoneMode;
                int newid = -1;
                
                if (!IsProfileInsert)
                {
                    newid = _sqlBuilder.UpdateData(null, updatedData, item.Suid, this._dataProvider);

                    if (newid == -1)
                    {
                        return;
                    }
                }
                // Send To Phone here!!!!
                if (id != -1)
                {
                    // InsertID records the record ID here even though this is an update, matching
                    // what the mirror path stores.
                    item.InsertID = id.ToString();
                    if (SupportLastModificationTime)
                        item.LastWriteTimeUtc = data.Contact.LastModificationTime;
                    else
                        item.LastWriteTimeUtc = System.DateTime.Now;

                    if (SupportDirectSendAction)
                    {
                        SendActionToPhoneImmediately(PhoneActionType.Update, (uint)id, OnDeviceResponse);
                    }
                    else
                    {
                        phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)id));
                    }
                    PhoneProvider._requestCount++;
                }
            }
            SetLastProcessMethodInfo("End : ApplyChangeDataCUFromMemDB");
        }

        /// <summary>
        /// Writes merged data into the mirror row for the SUID, then looks up its ID and sends or
        /// queues an Update. Lookup errors are logged and swallowed.
        /// </summary>
        private void ApplyChangeDataMergeFromMirrorDB(ItemMetadata item, Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem updatedData)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataMergeFromMirrorDB");
            if (item == null)
            {
                return;
            }

            using (OleDbConnection con = new OleDbConnection(connectionString))
            {
                con.Open();

                _sqlBuilder.UpdateData(con, updatedData, item.Suid, this._dataProvider);

                string strSel = string.Format("SELECT ID FROM {0} where SUID={1}", _mirrorDBTableName, item.Suid);
                OleDbCommand cmd = new OleDbCommand(strSel, con);
                try
                {
                    OleDbDataReader myReader = cmd.ExecuteReader();
                    if (myReader.Read())
                    {
                        string newId = myReader["ID"].ToString();
                        item.InsertID = newId;

                        if (SupportDirectSendAction)
                        {
                            SendActionToPhoneImmediately(PhoneActionType.Update, (uint)int.Parse(newId), OnDeviceResponse);
                        }
                        else
                        {
                            phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(newId)));
                        }
                        PhoneProvider._requestCount++;
                    }

                    myReader.Close();
                }
                catch (Exception e)
                {
                    DebugPrint(e.Message, SYNC_TYPE.common);
                }
            }
            SetLastProcessMethodInfo("End : ApplyChangeDataMergeFromMirrorDB");
        }

        private void ApplyChangeDataMergeFromMemDB(ItemMetadata item, Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem updatedData)
        {
            SetLastProcessMethodInfo("Begin : ApplyChangeDataMergeFromMemDB");

            if (item == null)
            {
                return;
            }

            // The update runs before the record lookup; -1 means it failed and no action is sent.
            int newId = _sqlBuilder.UpdateData(null, updatedData, item.Suid, this._dataProvider);
            if (newId == -1)
            {
                return;
            }

            if (_table == null)
            {
                _table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
            }
            uint suid;

            if (!uint.TryParse(item.Suid, out suid))
            {
                return;
            }

            // The LUID is read after the update; if the record cannot be found the data stays
            // written but no phone action is issued.
            Common.DeviceServiceLib.DeviceDataService.MemDBRecord record = _table.GetRecordBySuid(suid);

            if (record != null)
            {
                item.InsertID = record.LUID.ToString();
                // Send To Phone here!!!!
                if (SupportDirectSendAction)
                {
                    SendActionToPhoneImmediately(PhoneActionType.Update, (uint)record.LUID, OnDeviceResponse);
                }
                else
                {
                    phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)record.LUID));
                }
                PhoneProvider._requestCount++;
            }
            SetLastProcessMethodInfo("End : ApplyChangeDataMergeFromMemDB");
        }

        /// <summary>
        /// Supplies the metadata item for an incoming change. An unknown item always gets fresh
        /// contact metadata, but its ItemId and key fields are copied only when transfer data is
        /// present. A known ItemId returns the stored item unchanged. Otherwise new metadata is
        /// created with the ItemId, and Uri is set to "" when there is no data.
        /// </summary>
        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            SetLastProcessMethodInfo("Begin : GetMetadataItem");
            TransferContactMechanism wcData = data as TransferContactMechanism;
            // Not Exist in Meta data store.
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                // The out item is replaced even when wcData is null; in that case the new metadata
                // has no ItemId.
                item = new ItemContactMetadata();
                ItemContactMetadata newItem = item as ItemContactMetadata;
                if (newItem != null && wcData != null)
                {
                    newItem.ItemId = change.ItemId;
                    newItem.Uri = wcData.Uri;
                    newItem.MobileNumberUri = wcData.MobileNumberUri;
                    newItem.EmailAddressUri = wcData.EmailAddressUri;
                    newItem.MessengerAddressUri = wcData.MessengerAddressUri;
                }
            }
            else if (!metadataStore.TryGetItem(change.ItemId, out item))
            {
                item = new ItemContactMetadata();
                ItemContactMetadata newItem = item as ItemContactMetadata;
                if (newItem != null)
                {
                    item.ItemId = change.ItemId;
                    if (data == null)
                    {
                        newItem.Uri = string.Empty;
                    }
                    else if (wcData != null)
                    {
                        newItem.Uri = wcData.Uri;
                        newItem.MobileNumberUri = wcData.MobileNumberUri;
                        newItem.EmailAddressUri = wcData.EmailAddressUri;
                        newItem.MessengerAddressUri = wcData.MessengerAddressUri;
                    }
                }
            }
            SetLastProcessMethodInfo("End : GetMetadataItem");
        }

        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate");

            // First-sync duplicate detection: runs only when the incoming ItemId is not yet in the
            // store and TryGetDuplicateItem matches on name key, mobile, e-mail and messenger
            // under _pbSettingInfo. The match's phone identity is then adopted and the result
            // graded.
            ItemContactMetadata src = item as ItemContactMetadata;
            Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem srcItem = sourceItem as
                Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem;

            // targetItem stays null unless a cached phone item is found later.
            targetItem = null;

            if (src == null)
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }

            ItemMetadata existingItem;
            if (!metadataStore.Has(src.ItemId) &&
                metadataStore.TryGetDuplicateItem(src.Uri, src.MobileNumberUri, src.EmailAddressUri, src.MessengerAddressUri, out existingItem, _pbSettingInfo))
            {
                if (existingItem == null)
                {
                    return FirstSyncDuplicateState.NoDuplicate;
                }
                else
                {
                    // The phone-side baseline recorded during detection is diffed against the
                    // incoming item, but only when both exist; otherwise wcDiff stays null.
                    Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem diffSrc = (existingItem as ItemContactMetadata).ItemOldData;

                    Dictionary<string, string> wcDiff = null;

                    // For Outlook sync, number types in the baseline are converted through the
                    // profile before diffing, so type naming alone does not show up as a
                    // difference.
                    if (srcItem != null && (existingItem as ItemContactMetadata).ItemOldData != null)
                    {
                        if (_enSyncType == SYNC_TYPE.Outlook_Contact)
                            SyncHelper.ChangeTelNumTypeForOutlook(ref diffSrc, _pbProfile);
                        wcDiff = Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetDataDiff(
                            Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetDataDictionary(diffSrc),
                            Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetDataDictionary(srcItem));
                    }

                    // The incoming metadata takes over the phone item's SUID, time, hash and
                    // baseline, and ChangeItemInfo swaps it in for the existing entry. src and
                    // item are the same object, so item.Suid below is the matched phone SUID.
                    src.Suid = existingItem.Suid;
                    src.LastWriteTimeUtc = existingItem.LastWriteTimeUtc;
                    src.Hash = existingItem.Hash;
                    src.MappedItem = true;

                    src.ItemOldData = (existingItem as ItemContactMetadata).ItemOldData;

                    metadataStore.ChangeItemInfo(existingItem, src);

                    // AddedCount is bumped for every matched duplicate, whatever state is
                    // returned.
                    AddedCount++;

                    DebugPrint(string.Format("Merged {0} {1} {2} {3}", src.ItemId.ToString(), src.Suid, src.ChangeVersion.ToString(), src.Uri), SYNC_TYPE.common);

                    // Differences that lie only in fields the device does not support are
                    // discarded, which lets the match be graded TotallySame.
                    if (wcDiff != null && wcDiff.Count > 0 && !CheckDiffDataSupportedDevice(wcDiff))
                    {
                        wcDiff.Clear();
                    }

                    // An empty diff means TotallySame. A null diff, where no baseline or source
                    // item existed, falls through to the merge grading.
                    if (wcDiff != null && wcDiff.Count == 0)
                    {
                        return FirstSyncDuplicateState.TotallySame;
                    }

                    object obj = null;
                    Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem newTargetItem = null;
                    // The cached phone item, when present, is also returned through targetItem for
                    // the caller.
                    if (Dic_SyncData.TryGetValue(item.Suid, out obj))
                    {
                        targetItem = newTargetItem = obj as Common.DeviceServiceLib.DeviceDataService.Data.PhonebookItem;
                    }
                    Dictionary<string, string> wcMerge = null;
                    // Grading comes from the merge set: null means SameButConflict, a non-empty
                    // set means SameCanMerge, and an empty set means NoItemMerge.
                    wcMerge = Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetMergeItemSource2Target(
                        Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetDataDictionary(srcItem),
                        Common.DeviceServiceLib.DeviceDataService.Data.PhonebookSyncHelper.GetDataDictionary(newTargetItem));
                    if (wcMerge == null)
                    {
                        return FirstSyncDuplicateState.SameButConflict;
                    }
                    if (wcMerge.Count > 0)
                    {
                        return FirstSyncDuplicateState.SameCanMerge;
                    }
                    return FirstSyncDuplicateState.NoItemMerge;
                }
            }
            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Builds a change hash from the columns after the first one. Bookkeeping and type columns
        /// are skipped, as are values that are empty, "0" or "-1", and the rest are normalised so
        /// formatting differences do not count as edits. For example, LAST_NAME "Doe " and
        /// FIRST_NAME "Jane" add "DoeJane", while a TEL_COUNT of "0" adds nothing.
        /// </summary>
        public override string GetHashString(OleDbDataReader myReader)
        {
            StringBuilder hashString = new StringBuilder();
            char[] charsToTrim = { ' ' };
            
            // The loop starts at index 1, so the first column never enters the hash, whatever its
            // name.
            for (int field = 1; field < myReader.FieldCount; field++)
            {
                // Because "0", "-1" and empty values are skipped, a field that moves between these
                // values leaves the hash unchanged.
                if (myReader.GetValue(field).ToString() == "0"
                    || string.IsNullOrEmpty(myReader.GetValue(field).ToString())
                    || myReader.GetValue(field).ToString() == "-1"
                    || myReader.GetName(field).ToUpperInvariant() == "ID"
                    || myReader.GetName(field).Contains("TWOPHONE_MODE")
                    || myReader.GetName(field).Contains("LAST_REVISION")
                    || myReader.GetName(field).Contains("DISPLAY_NAME")
                    || myReader.GetName(field).Contains("ANNIVERSARY_TYPE")
                    || myReader.GetName(field).Contains("COMPANY_TYPE_")
                    || myReader.GetName(field).Contains("SYNCACCOUNT")
                    || myReader.GetName(field).Contains("LAST_MODIFIED")
                    || myReader.GetName(field).Contains("URL_TYPE_")
                    || myReader.GetName(field).Contains("ANNIVERSARY_COUNT")
                    || myReader.GetName(field).Contains("EMAIL_TYPE_")
                    || myReader.GetName(field).Contains("ADDR_TYPE_"))
                {
                    continue;
                }

                // Only trailing spaces are trimmed; leading spaces still count.
                string source = myReader.GetValue(field).ToString().TrimEnd(charsToTrim);

                // Dates are rewritten in the universal sortable "u" pattern, so two text forms of
                // the same date give the same hash input.
                if (myReader.GetName(field).Contains("BIRTHDAY") || myReader.GetName(field).Contains("ANNIVERSARY_DATE_"))
                {
                    DateTime dt;
                    if (DateTime.TryParse(source, out dt))
                        source = dt.ToString("u");
                }

                // Phone numbers are normalised before hashing, so formatting differences in a
                // number do not count as a change.
                if (myReader.GetName(field).Contains("TEL_NUM_"))
                {
                    source = Kies.Plugin.SyncProviderLib.SyncHelper.NormalizePhoneNumber(source, true);
                }

                // Notes are simplified and all spaces removed, so spacing edits in notes are
                // ignored.
                if (myReader.GetName(field).Contains("NOTES_"))
                {
                    source = Kies.Plugin.SyncProviderLib.SyncHelper.SimpleString(source);
                    source = source.Replace(" ", "");
                }
                hashString.Append(source);
            }

            return HashString(hashString.ToString() );
        }

        /// <summary>
        /// Contacts use no exception hash; both overloads return an empty string.
        /// </summary>
        public override string GetExceptionHashString(OleDbDataReader myReader)
        {
            return "";
        }

        public override string GetExceptionHashString(Common.DeviceServiceLib.DeviceDataService.MemDBRecord record)
        {
            return "";
        }
        /// <summary>
        /// MemDB counterpart of the reader hash. Fields are visited in the order record.Fields
        /// yields them and keys are matched case-insensitively. On top of the shared exclusions,
        /// company position and department fields are filtered by device support, and the year part
        /// of birthday and anniversary fields is skipped.
        /// </summary>
        public override string GetHashString(Common.DeviceServiceLib.DeviceDataService.MemDBRecord record)
        {
            StringBuilder hashString = new StringBuilder();
            StringBuilder sbDebugPrint = new StringBuilder();
            char[] charsToTrim = { ' ' };
            
            foreach (KeyValuePair<string, object> item in record.Fields)
            {
                // Null values are excluded alongside empty, "0" and "-1" values, so ToString below
                // never sees null.
                if (item.Key.ToUpperInvariant() == "ID"
                    || item.Key.ToUpperInvariant().Contains("TWOPHONE_MODE")
                    || item.Key.ToUpperInvariant().Contains("LAST_REVISION")
                    || item.Key.ToUpperInvariant().Contains("DISPLAY_NAME")
                    || item.Key.ToUpperInvariant().Contains("ANNIVERSARY_TYPE")
                    || item.Key.ToUpperInvariant().Contains("COMPANY_TYPE_")
                    || item.Key.ToUpperInvariant().Contains("SYNCACCOUNT")
                    || item.Key.ToUpperInvariant().Contains("LAST_MODIFIED")
                    || item.Key.ToUpperInvariant().Contains("URL_TYPE_")
                    || item.Key.ToUpperInvariant().Contains("ANNIVERSARY_COUNT")
                    || item.Key.ToUpperInvariant().Contains("EMAIL_TYPE_")
                    || item.Key.ToUpperInvariant().Contains("ADDR_TYPE_")

                    || item.Value == null
                    || string.IsNullOrEmpty(item.Value.ToString ())
                    || item.Value.ToString() == "0"

                    || item.Value == null
                    || string.IsNullOrEmpty(item.Value.ToString())
                    || item.Value.ToString() == "-1")
                {
                    continue;
                }

                // Only one of JOBTITLE and the COMPANY_POS_ fields is hashed, depending on whether
                // the device supports the company-position field, so the same job title is not
                // counted twice.
                if (item.Key.ToUpperInvariant() == "JOBTITLE" && IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.PBK_COMPANY_POS_type_0.ToString()))
                {
                    continue;
                }

                if (item.Key.ToUpperInvariant().Contains("COMPANY_POS_") && !IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.PBK_COMPANY_POS_type_0.ToString()))
                {
                    continue;
                }

                if (item.Key.ToUpperInvariant().Contains("DEPARTMENT_") && !IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.PBK_ORG_DEPARTMENT_0.ToString()))
                {
                    continue;
                }

                // Dates and notes below are rebuilt from the raw value, so for those fields the
                // trailing-space trim here does not apply.
                string source = item.Value.ToString().TrimEnd(charsToTrim);
                if (item.Key.ToUpperInvariant().Contains("BIRTHDAY") || item.Key.ToUpperInvariant().Contains("ANNIVERSARY_DATE_"))
                {
                    // Keys holding both a date name and "YEAR" are left out completely, so edits
                    // to a birthday or anniversary year do not change the hash.
                    if (item.Key.ToUpper().Contains("YEAR"))
                        continue;
                    DateTime dt;
                    if (DateTime.TryParse(item.Value.ToString(), out dt))
                        source = dt.ToString("u");
                }

                if (item.Key.ToUpperInvariant().Contains("TEL_NUM_"))
                {
                    source = Kies.Plugin.SyncProviderLib.SyncHelper.NormalizePhoneNumber(source, true);
                }

                if (item.Key.ToUpperInvariant().Contains("NOTES_"))
                {
                    source = Kies.Plugin.SyncProviderLib.SyncHelper.SimpleString(item.Value.ToString());
                    source = source.Replace(" ", "");
                }

                hashString.Append(source);
                sbDebugPrint.Append(string.Format("[{0}]:{1},", item.Key, source));
            }

            // A non-zero ViewHashString value under the registry root prints each hashed field,
            // the combined input with its length, and the resulting hash; a missing value reads as
            // 0.
            string _regKeyRoot = Common.DeviceServiceLib.DeviceDataService.RegistryManager.Root;
            int viewHashString =
                (int)(Microsoft.Win32.Registry.GetValue(_regKeyRoot,
                                                       "ViewHashString", 0) ?? 0);
            if (viewHashString != 0)
            {
                DebugPrint(sbDebugPrint.ToString(), SYNC_TYPE.common);
                DebugPrint(string.Format("[{0}] : {1}", hashString.ToString(), hashString.ToString().Length.ToString()), SYNC_TYPE.common);
                DebugPrint(HashString(hashString.ToString()), SYNC_TYPE.common);
            }
            return HashString(hashString.ToString());
        }

        /// <summary>
        /// Teardown. Metadata is invalidated only when sync was not cancelled. The MemDB table is
        /// saved to XML before the data provider is disposed, since GetMemDBTable needs the
        /// provider. References are then cleared, the metadata store is closed and the action
        /// buffer is emptied.
        /// </summary>
        public override void Dispose()
        {
            if (!IsSyncCancel)
            {
                InvalidateMetadata();
            }

            if (_dataProvider != null)
            {
                if (USEMemDB)
                {
                    if (_table == null)
                    {
                        _table = _dataProvider.GetMemDBTable(_mirrorDBTableName);
                    }
                    // The in-memory table may still be unloaded at this point, so it is fetched
                    // first to make sure there is something to save.
                    _table.SaveToXmlFile();
                }

                _dataProvider.Dispose();
                _dataProvider = null;
            }

            if (this._sqlBuilder != null)
                _sqlBuilder = null;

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

            // Closing the store writes nothing further here; the reference is set to null so later
            // calls on this provider see no store.
            if (metadataStore != null)
            {
                metadataStore.CloseStore();
                metadataStore = null;
            }
            ClearPhoneActionBuffer();
        }
    }
}
