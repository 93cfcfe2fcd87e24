/*
 * Builds local change metadata for syncing Outlook contacts with a phone's phonebook. The
 * constructor resolves the contact folders to sync and the device profile. FindLocalChanges then
 * picks a strategy. One path uses the Redemption library to fetch only the items changed since the
 * last sync. The other path reads every contact through Outlook interop, and it is also the
 * fallback when the Redemption path fails. Both paths turn each contact into a store-qualified
 * SUID and write insert, update or tombstone entries to the shared metadataStore. They also record
 * the phonebook form of each contact in Dic_SyncData.
 */
#region Imports

using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;


using ADODB;

using Microsoft;
using Microsoft.Synchronization;
using CalleVex.Sync;
using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop;

using Outlook = Microsoft.Office.Interop.Outlook;

using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;


using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Device = Kies.Interface.Device;

using DeviceDataService = Kies.Common.DeviceServiceLib.DeviceDataService;


using Kies.Locale.Resources;

#endregion

namespace Kies.Plugin.SyncProviderLib
{
    public partial class OutlookContactProvider : OutlookProvider
    {
        /// <summary>
        /// Phonebook profile for the connected device. MakeMataDataName uses it to build the key
        /// name that decides whether a contact counts as empty.
        /// </summary>
        private DeviceDataService.Phonebook.PhonebookProfile _pbProfile;
        /// <summary>
        /// Shared Redemption wrapper. It is created on first use and then pointed at each folder's
        /// Items in turn, so only one folder is bound at a time.
        /// </summary>
        protected RedemptionControl _rc;

        private Redemption.RDOSession _session;
        private Redemption.RDOFolder OutputFolder;
        /// <summary>
        /// Set on the first sequence of FindLocalChanges, and set back to false whenever the full
        /// interop scan ends up doing the work.
        /// </summary>
        private bool IsUseRedemption;
        
        private Redemption.RDOItems _itemsRC;
        private Microsoft.Office.Interop.Outlook.Items _items;

        private bool IsSessionMake = true;
        private string _defaultStoreID = string.Empty;

        private int group_recordid;
        private int pb_recordid;


        #region CTOR

        /// <summary>
        /// Builds the provider in a fixed order: folder selection settings, then the Outlook
        /// folders, then the phonebook profile, then the phone's supported fields. Any failure
        /// while loading folders is logged and rethrown as CustomOutlookException.
        /// </summary>
        public OutlookContactProvider(SYNC_DATASTORE datastore,
            Guid replicaId,
            string folderPath,
            string knowledgeFilePath,
            string metadataFilePath,
            string tickCountFilePath, 
            IDeviceConnection connection,
            bool allFolder,
            bool defaultFolder,
            bool selectedFolder,
            string selectedFolerPath,
            ArrayList FolderList, int SyncDirection)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection, SyncDirection)
        {
            // These must be assigned before prepareProvider runs, because it reads them to
            // validate the selected folders.
            _bAllFolders = allFolder;
            _bSelectedFolder = selectedFolder;
            _selectedFullFolderPath = selectedFolerPath;
            _folderList = FolderList;

            try
            {
                // The default contacts folder is fetched first, so a missing contacts store fails
                // here rather than during the folder scan.
                _oDefaultFolder = _helper.GetNS().GetDefaultFolder(OlDefaultFolders.olFolderContacts);
                prepareProvider();
            }
            catch (System.Exception ex)
            {
                DebugPrint(ex.Message, SYNC_TYPE.Outlook_Contact);
                SetLastProcessMethodInfo("FailToLoadFolder");
                throw new CustomOutlookException(ex.Message);
            }

            // With no connection the profile gets a null parent device instead of throwing.
            Device.IDeviceInfo parent = connection == null ? null : connection.Parent;
            _pbProfile = new DeviceDataService.Phonebook.PhonebookProfile(_deviceProfile, null, SIMType.NONE, _deviceProfileForDevice, parent, null);
            
            // The check runs after the profile is built, so a null device profile still reaches
            // the PhonebookProfile constructor before this exception stops construction.
            if (_deviceProfile == null)
            {
                SetLastProcessMethodInfo("Device Profile is NULL");
                throw new CustomPhoneException("Device Profile is NULL!");
            }

            GetPhoneSupportField();
        }

        /// <summary>
        /// Fills _listAllFolders with every contact folder, keyed by full path. It then resolves
        /// _oSelectedFolder. It throws CustomOutlookException when a selected folder is missing,
        /// when no contact folders exist, or when the selected path cannot be found.
        /// </summary>
        protected override void prepareProvider()
        {
            _helper.getFolderList(OlItemType.olContactItem, _listAllFolders);

            #region check missing subfolders

            // Checked only in selected-folder mode; in all-folders mode the stored list is
            // ignored.
            if (!_bAllFolders && _bSelectedFolder)
            {
                foreach (object f in _folderList)
                {
                    if (!_listAllFolders.ContainsKey(f.ToString()))
                    {
                        SetLastProcessMethodInfo("FailToLoadFolder");
                        // Turns the stored path into a readable breadcrumb for the message; for
                        // example \\Personal\Contacts becomes Personal>Contacts.
                        string msg = f.ToString().Replace("\\\\", "").Replace("\\", ">");
                        throw new CustomOutlookException(Res.MSG_SyncOutlookFolderLoadFail + "\n" + Res.MNU_SelectFolder + " : " + msg);
                    }
                }
            }
            #endregion

            // An empty folder list means no contacts could be loaded at all, so sync cannot
            // continue.
            if (_listAllFolders.Count == 0)
            {
                SetLastProcessMethodInfo("FailToLoadFolder");
                throw new CustomOutlookException(Res.MSG_SyncOutlookFolderLoadFail);
            }

            _oSelectedFolder = _helper.getFolder(_listAllFolders, _selectedFullFolderPath);
            if (_oSelectedFolder == null)
            {
                SetLastProcessMethodInfo("FailToLoadFolder");
                throw new CustomOutlookException(Res.MSG_SyncOutlookFolderLoadFail + "\n" + Res.MNU_SelectFolder + " : " + _selectedFullFolderPath);
            }
        }

        #endregion

        /// <summary>
        /// Returns true only when the registry flag AddInStarted is non-zero and IsFirstSync is not
        /// 1. For example, AddInStarted=1 with IsFirstSync=0 gives true, while AddInStarted=1 with
        /// IsFirstSync=1 gives false.
        /// </summary>
        private bool IsUseAddIn()
        {
            string AddInRegistry = GetAddInRegistryRoot();
            object o = null;
            int AddInStarted = 0;

            try
            {
                // A missing value or a value that is not an int leaves the default of 0. The cast
                // failure is swallowed by the empty catch, so the result is false.
                o = Registry.GetValue(AddInRegistry, "AddInStarted", 0);
                if (o != null)
                {
                    AddInStarted = (int)o;
                }
            }
            catch
            {
            }

            if (AddInStarted == 0)
            {
                return false;
            }

            int IsFirstSync = 1;
            try
            {
                // Defaults to 1 when missing or unreadable, which is treated as a first sync and
                // gives false.
                o = Registry.GetValue(AddInRegistry, "IsFirstSync", 1);
                if (o != null)
                {
                    IsFirstSync = (int)o;
                }
            }
            catch
            {
            }

            if (IsFirstSync == 1)
            {
                return false;
            }

            return true;
        }

        #region ISyncProvider 멤버

        /// <summary>
        /// Detects changes in the data source and each of their IDs and versions and
        /// writes it to the database (MSF file format).
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {
            // Full change detection runs only on sequence 1. Later sequences only bump versions
            // for the manually merged entries, and only when phone-first sync is off.
            if (iSequence == 1)
            {
                string OSVersion = _helper.getOSVersion();
                string OS_type = _helper.getOutlook2010Bitness();
                DebugPrint($"_sOutlookVersion={_sOutlookVersion}, _helper.getOSVersion()={OSVersion}, _lastSyncedDate={_lastSyncedDate.ToString("yyyy-MM-dd HH:mm")}, _tickCount={_tickCount}", SYNC_TYPE.Outlook_Contact);

                // The Redemption path is tried only when isUseRedemption allows it. Otherwise the
                // full interop scan runs directly.
                IsUseRedemption = isUseRedemption();

                if (IsUseRedemption)
                {
                    // On failure, the partial results are discarded before the full scan. The
                    // metadata store data and Dic_SyncData are cleared so that Redemption-derived
                    // entries do not mix with the rescan.
                    if (FindLocalOnlyChangedItem(iSequence) == false)
                    {
                        metadataStore.Data.Clear();
                        Dic_SyncData.Clear();
                        FindLocalChangesNormal(iSequence);

                        IsUseRedemption = false;
                        DebugPrint("[REDEMPTION] IsRedemption " + IsUseRedemption.ToString() + " Outlook Error is occured, and skipredemption(Registry)  is set to non-zero", SYNC_TYPE.Outlook_Contact);
                        return;
                    }
                }
                else
                {
                    FindLocalChangesNormal(iSequence);
                    IsUseRedemption = false;
                    return;
                }
            }
            else 
            {
                if (!_bToPhoneSyncFirst)
                {
                    FindLocalChangesManualMerge(iSequence);
                }
            }
        }
        #region normal phonebook sync

        /// <summary>
        /// Scans the chosen folders item by item through Outlook interop and inserts or updates
        /// metadata for each contact. It then tombstones every stored contact that FindContactItem
        /// can no longer resolve. The tick count is captured once, so every tombstone in this pass
        /// gets the same version.
        /// </summary>
        private void FindLocalChangesNormal(int iSequence)
        {
            DebugPrint("start FindLocalChangesNormal==============================", SYNC_TYPE.Outlook_Contact);
            ulong newTickCount = _tickCount;

            int total = 0;
            int count = 0;

            try
            {
                // Snapshot of the current metadata keyed by SUID. getItems_OL uses it to decide
                // between insert and update.
                Dictionary<string, object> metaTables = metadataStore.GetTemporaryHashData();

                if (_bAllFolders)
                {
                    if (_listAllFolders == null)
                    {
                        return;
                    }

                    // The first pass only sums item counts to give the progress events a
                    // denominator. The second pass does the real scan.
                    foreach (KeyValuePair<string, MAPIFolder> pair in _listAllFolders)
                    {
                        MAPIFolder folder = pair.Value;
                        total += folder.Items.Count;
                    }

                    foreach (KeyValuePair<string, MAPIFolder> pair in _listAllFolders)
                    {
                        MAPIFolder folder = pair.Value;
                        getItems_OL(folder, newTickCount, metaTables, total, ref count);
                    }
                }
                else
                {
                    if (_listAllFolders == null)
                    {
                        return;
                    }

                    foreach (KeyValuePair<string, MAPIFolder> pair in _listAllFolders)
                    {
                        // In selected-folder mode only folders whose key appears in _folderList
                        // are counted and scanned. Both passes use the same filter, so count and
                        // total stay consistent.
                        if (_folderList.Contains(pair.Key))
                        {
                            MAPIFolder folder = pair.Value;
                            total += folder.Items.Count;
                        }
                    }

                    foreach (KeyValuePair<string, MAPIFolder> pair in _listAllFolders)
                    {
                        if (_folderList.Contains(pair.Key))
                        {
                            MAPIFolder folder = pair.Value;
                            getItems_OL(folder, newTickCount, metaTables, total, ref count);
                        }
                    }
                }
            }
            catch (COMException ex)
            {
                SyncHelper.DebugPrint(ex.ToString(), SYNC_TYPE.common);

                // This one COM error code is escalated to a folder-load failure. Any other COM
                // error returns at once and skips the deletion pass below.
                if (ex.ErrorCode == -2147467260)
                {
                    throw new CustomOutlookException(Res.MSG_SyncOutlookFolderLoadFail);
                }
                return;
            }
            catch (System.Exception ex)
            {
                // Non-COM errors are only logged, and the deletion pass still runs on whatever was
                // gathered.
                DebugPrint(ex.Message, SYNC_TYPE.Outlook_Contact);
            }

            // Resets progress before the deletion pass, which reports under phase 10 + iSequence
            // (11 for sequence 1).
            ProgressEventArgs pe_beforedelete = new ProgressEventArgs(0, 0, iSequence);
            CallFindLocalChangeEvent(pe_beforedelete);

            List<ItemMetadata> updateMetaList = new List<ItemMetadata>();

            #region find items that are deleted after last sync time
            int progress = 0;
            foreach (ItemMetadata metadata in metadataStore)
            {
                if (IsSyncCancel)
                {
                    break;
                }
                // Only contact metadata is checked; other metadata types in the store are left
                // alone.
                if (metadata is ItemContactMetadata)
                {
                    ItemContactMetadata cmeta = metadata as ItemContactMetadata;

                    DebugPrint(string.Format("{0} {1} {2} {3}", cmeta.ItemId.ToString(), cmeta.Suid, cmeta.ChangeVersion.ToString(), cmeta.Uri), SYNC_TYPE.Outlook_Contact);

                    // A null result also covers items in the deleted-items folder and items
                    // outside the selected folders, so those are tombstoned too.
                    object item_OL = FindContactItem(cmeta.Suid);
                    if (item_OL == null)
                    {
                        // ignore "tombstone exeception"
                        // if entry's tombstone is set, the entry is already deleted.
                        if (cmeta.IsTombstone == false)
                        {
                            // Entries that are already tombstones are skipped, so their version is
                            // not bumped again on every sync.
                            cmeta.IsTombstone = true;
                            cmeta.ChangeVersion = new Microsoft.Synchronization.SyncVersion(0, newTickCount);
                            updateMetaList.Add(cmeta);
                        }
                    }
                    progress++;

                    ProgressEventArgs pe = new ProgressEventArgs(progress, metadataStore.NumEntries, 10 + iSequence);
                    CallFindLocalChangeEvent(pe);
                }
            }
            #endregion

            ProgressEventArgs pe_initialize = new ProgressEventArgs(0, 0, 10 + iSequence);
            CallFindLocalChangeEvent(pe_initialize);

            #region update env file (metadata)
            // Tombstones are collected first and written after enumeration finishes, so the store
            // is not changed while it is being enumerated.
            foreach (ItemMetadata metadata in updateMetaList)
            {
                metadataStore.SetItemInfo(metadata);
            }
            #endregion

            DebugPrint("end FindLocalChangesNormal==============================", SYNC_TYPE.Outlook_Contact);
        }

        /// <summary>
        /// Processes every item in one folder. Each contact gets a SUID, its metadata is inserted
        /// or updated, its phonebook form is stored in Dic_SyncData, and progress is reported as
        /// count of total. A failure on one item is logged and the loop moves on.
        /// </summary>
        private void getItems_OL(MAPIFolder folder, ulong tickCount, Dictionary<string, object> metaTables, int total, ref int count)
        {
            foreach (var o in folder.Items)
            {
                if (IsSyncCancel)
                {
                    break;
                }

                #region find Changed items from Outlook
                try
                {
                    ContactItem cItem = o as ContactItem;

                    // Items that are not contacts, such as distribution lists, are skipped and not
                    // counted.
                    if (cItem == null)
                        continue;

                    #region except the empty contact (prevent to sync)
                    // A contact is skipped only when its key name, key phone and key email are all
                    // empty. The messenger address is not considered in this path.
                    if (string.IsNullOrEmpty(SyncHelper.MakeMataDataName(cItem.LastName, cItem.FirstName, _pbProfile)))
                    {
                        if (string.IsNullOrEmpty(GetKeyPhoneNumber(cItem)) && string.IsNullOrEmpty(GetKeyEmailAddress(cItem)))
                        {
                             continue;
                        }
                    }
                    #endregion

                    // The SUID combines the item's EntryID with its folder's StoreID, so identical
                    // entry IDs in different stores stay distinct.
                    string sUid = makeOL2SUID(((ContactItem)o).EntryID, folder.StoreID);

                    bool ret = metaTables.ContainsKey(sUid);

                    // Unknown SUIDs get fresh metadata. Known ones go through setUpdateMeta, which
                    // bumps the version only when the item has really changed.
                    if (!ret)
                    {
                        setInsertMeta(sUid, SyncHelper.MakeMataDataName(cItem.LastName, cItem.FirstName, _pbProfile),
                            GetKeyPhoneNumber(cItem), GetKeyEmailAddress(cItem), GetKeyMessengerAddress(cItem), cItem.LastModificationTime);
                    }
                    else
                    {
                        List<string> categories = new List<string>();
                        SyncHelper.GetCategoryArray(cItem.Categories, ref categories);
                        setUpdateMeta(sUid, cItem.LastModificationTime, categories);
                    }

                    // Dic_SyncData is refreshed for every contact, changed or not, so it always
                    // holds the full current phonebook view.
                    Update_DicSyncData(sUid, GetPhonebookItem(cItem));

                    count += 1;
                    ProgressEventArgs pe = new ProgressEventArgs(count, total, (int)tickCount);
                    CallFindLocalChangeEvent(pe);
                }
                catch (System.Exception ex)
                {
                    DebugPrint(ex.ToString(), SYNC_TYPE.Outlook_Contact);
                }
                #endregion
            }
        }

        #endregion
        #region find local change only changed item (using redemption)

        /// <summary>
        /// Redemption-based detection. For each chosen folder it collects every current SUID and
        /// reads only the items changed since the last sync. It then adds items still missing from
        /// metadata and tombstones metadata whose SUID no longer exists. It returns false on any
        /// exception or a null folder list, and the caller then falls back to the full scan.
        /// </summary>
        private bool FindLocalOnlyChangedItem(int iSequence)
        {
            DebugPrint("start FindLocalOnlyChangedItem==============================", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("Begin : FindLocalOnlyChangedItem");

            try
            {
                int total = 0;
                int count = 0;

                {
                    Dictionary<string, object> metaTables = metadataStore.GetTemporaryHashData();
                    // Accumulates the SUIDs of every item in all scanned folders. The missing-item
                    // pass and the deletion pass both rely on it being complete.
                    List<string> entryidList = new List<string>();

                    if (_bAllFolders)
                    {
                        DebugPrint("<<< _bAllFolders=true =============================", SYNC_TYPE.Outlook_Contact);

                        if (_listAllFolders == null)
                        {
                            return false;
                        }

                        foreach (KeyValuePair<string, MAPIFolder> pair in _listAllFolders)
                        {
                            MAPIFolder folder = pair.Value;
                            total += folder.Items.Count;
                            DebugPrint($"foldername='{folder.Name}', folderitemcount='{folder.Items.Count}'", SYNC_TYPE.Outlook_Contact);
                        }
                        DebugPrint($">>> total='{total}' ==================", SYNC_TYPE.Outlook_Contact);

                        foreach (KeyValuePair<string, MAPIFolder> pair in _listAllFolders)
                        {
                            MAPIFolder folder = pair.Value;
                            // Entry IDs must be gathered before the changed-items read, because
                            // both calls retarget the shared _rc to this folder.
                            getAllEntryid_RC(folder, ref entryidList);
                            getChangedItems_RC(folder, ref metaTables, entryidList, total, ref count, iSequence);
                        }

                        // Runs once after all folders. Because metaTables is passed by ref and
                        // re-read there, getDeletedItems below sees the refreshed table.
                        getChangedItems_RC_Sub(ref metaTables, entryidList, total, ref count, iSequence);
                    }
                    else
                    {
                        if (_listAllFolders == null)
                        {
                            return false;
                        }

                        foreach (KeyValuePair<string, MAPIFolder> pair in _listAllFolders)
                        {
                            if (_folderList.Contains(pair.Key))
                            {
                                MAPIFolder folder = pair.Value;
                                total += folder.Items.Count;
                                DebugPrint($"foldername='{folder.Name}', folderitemcount='{folder.Items.Count}'", SYNC_TYPE.Outlook_Contact);
                            }
                        }
                        DebugPrint($">>> _bAllFolders=false, total='{total}' ==================", SYNC_TYPE.Outlook_Contact);

                        foreach (KeyValuePair<string, MAPIFolder> pair in _listAllFolders)
                        {
                            if (_folderList.Contains(pair.Key))
                            {
                                MAPIFolder folder = pair.Value;
                                getAllEntryid_RC(folder, ref entryidList);
                                getChangedItems_RC(folder, ref metaTables, entryidList, total, ref count, iSequence);
                            }
                        }

                        getChangedItems_RC_Sub(ref metaTables, entryidList, total, ref count, iSequence);
                    }

                    // Deletion is decided only after every folder has contributed its SUIDs. A
                    // contact that exists in any scanned folder is therefore never tombstoned.
                    getDeletedItems(metaTables, entryidList);
                }
            }
            catch (System.Exception ex)
            {
                DebugPrint(ex.Message, SYNC_TYPE.Outlook_Contact);
                return false;
            }

            DebugPrint("end FindLocalOnlyChangedItem==============================", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("End : FindLocalOnlyChangedItem");

            return true;
        }

        /// <summary>
        /// Appends the SUID of every item in the folder to entryidList. If the wrapper returns
        /// nothing, or something that is not a string list, nothing is added.
        /// </summary>
        private void getAllEntryid_RC(MAPIFolder folder, ref List<string> entryidList)
        {
            string StoreID = folder.StoreID;
            if (_rc == null)
            {
                _rc = new RedemptionControl(folder.Items);
            }
            else
            {
                _rc.SetFolderItem(folder.Items);
            }

            List<string> __entryidList = _rc.GetAllEntryID() as List<string>;

            // The as cast yields null for any other result type, which is treated as an empty
            // folder.
            if (__entryidList == null)
            {
                return;	
            }

            foreach (string __entryid in __entryidList)
            {
                string sUid = makeOL2SUID(__entryid, StoreID);
                entryidList.Add(sUid);
            }
        }

        /// <summary>
        /// Reads the Redemption recordset of contacts changed since _lastSyncedDate for one folder.
        /// For each kept row it stores the phonebook form and inserts or updates metadata. Progress
        /// is reset when it finishes.
        /// </summary>
        private void getChangedItems_RC(MAPIFolder folder, ref Dictionary<string, object> metaTables, IList entryidList, int total, ref int count, int iSequence)
        {
            SetLastProcessMethodInfo("Begin : getChangedItems_RC");

            if (metaTables == null)
            {
                // nothing to find
                return;
            }

            string StoreID = folder.StoreID;
            if (_rc == null)
            {
                _rc = new RedemptionControl(folder.Items);
            }
            else
            {
                _rc.SetFolderItem(folder.Items);
            }

            // A changed group option resets the stored last-sync date to its minimum, so the query
            // covers every item. The reset stays on the field for the folders that follow.
            if (GroupSyncOptionChanged)
            {
                _lastSyncedDate = DateTime.MinValue;
            }

            Recordset record = _rc.GetChangedRecordset(_lastSyncedDate, Redemption_Type.Contact);

            if (record != null)
            {
                while (!record.EOF)
                {
                    try
                    {
                        RedemptionParsing parse = new RedemptionParsing(record.Fields, StoreID);

                        string sUid = makeOL2SUID(parse.GetEntryID, StoreID);
                        // A row is skipped only when name, phone, email and messenger are all
                        // empty.
                        if (string.IsNullOrEmpty(SyncHelper.MakeMataDataName(parse.GetLastName, parse.GetFirstName, _pbProfile)))
                        {
                            if (string.IsNullOrEmpty(parse.GetKeyPhoneNumber) && string.IsNullOrEmpty(parse.GetKeyEmailAddress) && string.IsNullOrEmpty(parse.GetKeyMessengerAddress))
                            {
                                // Every path through the loop must call MoveNext, or the loop
                                // would never reach EOF.
                                record.MoveNext();
                                continue;
                            }
                        }

                        // Rows whose memo flag is set are skipped entirely, with no metadata and
                        // no Dic_SyncData entry.
                        if (parse.IsMemoExel255Char)
                        { 
                            record.MoveNext();
                            continue;
                        }

                        // The phonebook data is stored before the metadata is written. A later
                        // metadata failure still leaves the entry in Dic_SyncData.
                        Update_DicSyncData(sUid, GetPhonebookItemUsingRC(parse));
                        if (metaTables.ContainsKey(sUid) == false)
                        {
                             setInsertMeta(sUid, SyncHelper.MakeMataDataName(parse.GetLastName, parse.GetFirstName, _pbProfile),
                                 parse.GetKeyPhoneNumber, parse.GetKeyEmailAddress, parse.GetKeyMessengerAddress, parse.GetLastModified);
                        }
                        else
                        {
                            setUpdateMeta(sUid, parse.GetLastModified, parse.Categories);
                        }

                        record.MoveNext();

                        count += 1;
                        ProgressEventArgs pe = new ProgressEventArgs(count, total, iSequence);
                        CallFindLocalChangeEvent(pe);
                    }
                    catch (System.Exception ex)
                    {
                        DebugPrint(ex.ToString(), SYNC_TYPE.Outlook_Contact);
                        // The cursor still advances after an error, so one bad row cannot stall
                        // the loop.
                        record.MoveNext();
                        continue;
                    }
                }
            }

            // initialize progress bar
            ProgressEventArgs pe2 = new ProgressEventArgs(0, 0, iSequence);
            CallFindLocalChangeEvent(pe2);
            SetLastProcessMethodInfo("End : getChangedItems_RC");
        }

        /// <summary>
        /// Finds SUIDs present in the folders but absent from metadata, which are items the
        /// changed-since query did not return. It inserts them after loading each one through
        /// FindContactItem, using the same emptiness rule as the Redemption path.
        /// </summary>
        private void getChangedItems_RC_Sub(ref Dictionary<string, object> metaTables, IList entryidList, int total, ref int count, int iSequence)
        {
            SetLastProcessMethodInfo("Begin : getChangedItems_RC_Sub");

            // The snapshot is reloaded so that items inserted by getChangedItems_RC count as known
            // and are not inserted twice.
            metaTables.Clear();
            metaTables = metadataStore.GetTemporaryHashData();
            // The counter restarts because this pass reports under its own progress phase, 10 +
            // iSequence.
            count = 0;

            foreach (string __entryid in entryidList)
            {
                if (metaTables.ContainsKey(__entryid) == false)
                {
                    ContactItem oItem = FindContactItem(__entryid);
                    if (oItem != null)
                    {
                        // Kept when any one of name, phone, email or messenger is present.
                        if (!string.IsNullOrEmpty(SyncHelper.MakeMataDataName(oItem.LastName, oItem.FirstName, _pbProfile)) ||
                                !string.IsNullOrEmpty(GetKeyPhoneNumber(oItem)) ||
                                !string.IsNullOrEmpty(GetKeyEmailAddress(oItem)) ||
                                !string.IsNullOrEmpty(GetKeyMessengerAddress(oItem)))
                        {
                            setInsertMeta(__entryid, SyncHelper.MakeMataDataName(oItem.LastName, oItem.FirstName, _pbProfile),
                                GetKeyPhoneNumber(oItem), GetKeyEmailAddress(oItem), GetKeyMessengerAddress(oItem), oItem.LastModificationTime);

                            DeviceDataService.Data.PhonebookItem _item = GetPhonebookItem(oItem);

                            if ((SupportGroup) && (oItem.Categories != null))
                            {
                                // With group support on, categories become groups; for example
                                // "Family, Work" becomes "Family,Work" and then ["Family",
                                // "Work"].
                                _item.Groups = SyncHelper.MakeListFromString(oItem.Categories.Replace(", ", ","), new string[] { "," });
                            }
                            Update_DicSyncData(__entryid, _item);

                            count += 1;
                            ProgressEventArgs pe = new ProgressEventArgs(count, total, 10 + iSequence);
                            CallFindLocalChangeEvent(pe);
                        }
                    }
                }
            }

            // initialize progress bar
            ProgressEventArgs pe2 = new ProgressEventArgs(0, 0, 10 + iSequence);
            CallFindLocalChangeEvent(pe2);
            SetLastProcessMethodInfo("End : getChangedItems_RC_Sub");
        }

        /// <summary>
        /// Tombstones every contact metadata entry whose key is missing from entryidList. A null or
        /// empty table is a no-op.
        /// </summary>
        private void getDeletedItems(Dictionary<string, object> metaTables, IList entryidList)
        {
            if (metaTables == null)
            {
                return;
            }
            else if (metaTables.Count == 0)
            {
                return;
            }

            SetLastProcessMethodInfo("Begin : getDeletedItems");

            foreach (KeyValuePair<string, object> pair in metaTables)
            {
                if (pair.Value is ItemContactMetadata)
                {
                    // setDeleteMeta ignores entries that are already tombstones, so repeated syncs
                    // do not bump their version.
                    if (entryidList.Contains(pair.Key) == false)
                    {
                        setDeleteMeta(pair.Key);
                    }
                }
            }

            SetLastProcessMethodInfo("End : getDeletedItems");
        }

        /// <summary>
        /// Creates metadata for a contact that has not been seen before. The key name, phone, email
        /// and messenger are stored as URIs for matching, and the contact is stored under its SUID.
        /// </summary>
        private void setInsertMeta(string suid, string keyName, string keyPhone, string keyEmail, string keyMessenger, DateTime lastModified)
        {
            ItemContactMetadata tempMeta = new ItemContactMetadata();

            tempMeta.Uri = keyName;
            tempMeta.MobileNumberUri = keyPhone;
            tempMeta.EmailAddressUri = keyEmail;
            tempMeta.MessengerAddressUri = keyMessenger;
            tempMeta.IsTombstone = false;
            // Each new item gets a random global id, so its sync identity does not depend on the
            // Outlook entry id.
            tempMeta.ItemId = new Microsoft.Synchronization.SyncId(new Microsoft.Synchronization.SyncGlobalId(0, Guid.NewGuid()));
            // Creation and change versions are both set to the current tick count, so the new item
            // is seen as changed in this sync.
            tempMeta.CreationVersion = new SyncVersion(0, _tickCount);
            tempMeta.ChangeVersion = tempMeta.CreationVersion;
            tempMeta.LastWriteTimeUtc = lastModified;
            tempMeta.Suid = suid;

            metadataStore.SetItemInfo(tempMeta);
        }

        private void setUpdateMeta(string suid, DateTime lastModified)
        {
            setUpdateMeta(suid, lastModified, null);
        }

        /// <summary>
        /// Bumps the change version of existing metadata when any of three conditions holds. The
        /// first is an Outlook modification time later than the stored one. The second is that the
        /// item is listed for the first manual merge while phone-first sync is off. The third is
        /// that the item carries a renamed group. If no metadata exists, it does nothing.
        /// </summary>
        private void setUpdateMeta(string suid, DateTime lastModified, List<string> sCategories)
        {
            ItemMetadata _metadata = null;
           
            metadataStore.TryGetItem(suid, out _metadata);
            if (_metadata == null)
            {
                return;
            }

            var tp = _metadata.LastWriteTimeUtc;
            // The stored time is rebuilt without fractional seconds before the zone conversion, so
            // sub-second noise does not count as a change.
            var dtMetadata = new DateTime(tp.Year, tp.Month, tp.Day, tp.Hour, tp.Minute, tp.Second);

            dtMetadata = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(dtMetadata, TimeZoneInfo.Local.Id);

            DebugPrint(String.Format("[setUpdateMeta] lastModified : {0} / dtMetadata : {1} " +
                "/lstFirstCustomSyncSuid.Count : {2} / lstFirstCustomSyncSuid.Exists(item => item == suid) : {3}", lastModified.ToString(), dtMetadata.ToString(),
                lstFirstCustomSyncSuid.Count.ToString(), lstFirstCustomSyncSuid.Exists(item => item == suid).ToString()), SYNC_TYPE.Outlook_Contact);

            // The Outlook time is truncated the same way; for example 10:00:00.7 and 10:00:00.2
            // compare equal.
            DateTime dtContlastModified = new DateTime(lastModified.Year, lastModified.Month, lastModified.Day, lastModified.Hour, lastModified.Minute, lastModified.Second);
            if (dtContlastModified > dtMetadata ||
                (!_bToPhoneSyncFirst && lstFirstCustomSyncSuid.Count > 0 && lstFirstCustomSyncSuid.Exists(item => item == suid)) || IsGroupNameChanged(sCategories))
            {
                // update
                _metadata.ChangeVersion = new SyncVersion(0, _tickCount);
                _metadata.LastWriteTimeUtc = lastModified;
                metadataStore.SetItemInfo(_metadata);
            }
        }
        
        /// <summary>
        /// Marks existing metadata as a tombstone with the current tick count. A missing entry or
        /// an existing tombstone leaves the store untouched.
        /// </summary>
        private void setDeleteMeta(string suid)
        {
            ItemMetadata _metadata = null;

            metadataStore.TryGetItem(suid, out _metadata);
            if (_metadata == null)
            {
                return;
            }

            if (_metadata.IsTombstone)
            {
                return;
            }
            _metadata.IsTombstone = true;
            _metadata.ChangeVersion = new SyncVersion(0, _tickCount);
            metadataStore.SetItemInfo(_metadata);
        }

        /// <summary>
        /// Returns true only when the group option changed and at least one of the item's
        /// categories is a key in the renamed-group map. A null category list gives false.
        /// </summary>
        private bool IsGroupNameChanged(List<string> categories)
        {
            if (!GroupSyncOptionChanged)
                return false;

            if (categories == null)
                return false;

            foreach(string category in categories)
            {
                if(_dicChangedGroupNameForOutlook.ContainsKey(category))
                    return true;
            }
            return false;
        }
        #endregion

        #region find local change (using manual merge)

        /// <summary>
        /// Forces the entries listed for the first manual merge to count as changed by giving them
        /// a fresh version. It also refreshes their write time from Outlook when the item still
        /// exists.
        /// </summary>
        private void FindLocalChangesManualMerge(int iSequence)
        {
            ulong newTickCount = _tickCount;
            bool bExist;
            ItemMetadata temp_contactBackupMetadata = null;
            foreach (string bkOutlookContactUid in lstFirstCustomSyncSuid)
            {
                // SUIDs with no stored metadata are skipped.
                bExist = metadataStore.TryGetItem(bkOutlookContactUid, out temp_contactBackupMetadata); //if record exist
                if (bExist)
                {
                    var item = FindContactItem(bkOutlookContactUid);
                    // version up
                    temp_contactBackupMetadata.ChangeVersion = new SyncVersion(0, newTickCount);
                    if (item != null)
                    {
                        temp_contactBackupMetadata.LastWriteTimeUtc = item.LastModificationTime;
                    }

                    metadataStore.SetItemInfo(temp_contactBackupMetadata);
                }
            }
            // The list is cleared so that each listed entry is bumped only once.
            lstFirstCustomSyncSuid.Clear();
        }

        #endregion

        /// <summary>
        /// find contact item by global id(suid)
        /// </summary>
        /// <param name="suid"></param>
        /// <returns></returns>
        protected ContactItem FindContactItem(string suid)
        {
            // Resolves a SUID back to its Outlook contact. It returns null when the SUID cannot be
            // split, when the lookup throws, when the item is not a contact, when it sits in the
            // deleted-items folder or a direct subfolder of it, or when selected-folder mode is on
            // and the item is outside every selected folder.
            DebugPrint(string.Format("FindContactItem: {0}", suid), SYNC_TYPE.Outlook_Contact);
            ContactItem item = null;

            string strEntryId;
            string sStoreID;

            try
            {
                if (getSUID2OL(suid, out strEntryId, out sStoreID))
                {
                    // The as cast gives null for non-contact items with the same ID, so they are
                    // treated as missing.
                    item = _helper.GetNS().GetItemFromID(strEntryId, sStoreID) as ContactItem;
                }
            }
            catch (System.Exception ex)
            {
                // if no record, returns null
                DebugPrint(ex.Message, SYNC_TYPE.Outlook_Contact);
                return null;
            }

            if (item != null) 
            {
                DebugPrint(string.Format("Name = {0},{1}", item.FirstName, item.LastName), SYNC_TYPE.Outlook_Contact);
                try
                {
                    // The deleted-items check compares folder names, and it looks at the parent
                    // and the grandparent only. Deeper nesting under deleted items is not
                    // detected.
                    if (_oDeletedFolder.Name == ((MAPIFolder)item.Parent).Name)
                    {
                        return null;
                    }
                    else
                    {
                        var folder = item.Parent as MAPIFolder;
                        if (folder != null)
                        {
                            folder = folder.Parent as MAPIFolder;
                            if (folder != null && folder.Name == _oDeletedFolder.Name)
                            {
                                return null;
                            }
                        }
                    }

                    if (_bSelectedFolder)
                    {
                        bool bSelectedFolder = false;
                        foreach (KeyValuePair<string, MAPIFolder> pair in _listAllFolders)
                        {
                            if (_folderList.Contains(pair.Key))
                            {
                                MAPIFolder folder = pair.Value;
                                // Membership is tested by folder EntryID, not by name, so
                                // same-named folders in other stores do not match.
                                if ((((MAPIFolder)item.Parent).EntryID == folder.EntryID))
                                {
                                    bSelectedFolder = true;
                                    break;
                                }
                            }
                        }
                        if (bSelectedFolder == false)
                        {
                            return null;
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // If a folder check throws, the error is logged and the item is still returned
                    // as found.
                    DebugPrint(ex.Message, SYNC_TYPE.Outlook_Contact);
                }
            }
            return item;
        }

        /// <summary>
        /// Delegates to SyncHelper so that every contact number is normalized the same way.
        /// </summary>
        protected string NomalizeTelephoneNumber(string sTelNumber)
        {
            return SyncHelper.NormalizePhoneNumber(sTelNumber);
        }

        /// <summary>
        /// Consumes the next shortcut number queued for a phone number. For example, with "555"
        /// mapped to ["3","7"], calls return 3, then 7, then -1. It also returns -1 when the map is
        /// empty or the number is absent.
        /// </summary>
        private int GetShortCutNumber(ref Dictionary<string, List<string>> dic_ShortCutList, string phoneNumber)
        {
            if (dic_ShortCutList.Count == 0)
                return -1;

            List<string> strPhoneNum;
            if (dic_ShortCutList.TryGetValue(phoneNumber, out strPhoneNum))
            {
                if (strPhoneNum.Count > 0)
                {
                    // Convert.ToInt32 throws on a non-numeric entry. The entry is removed only
                    // after a successful conversion.
                    int shortcutnum = Convert.ToInt32(strPhoneNum[0]);
                    strPhoneNum.RemoveAt(0);
                    return shortcutnum;
                }
            }
            return -1;
        }

        #endregion
    }
}
