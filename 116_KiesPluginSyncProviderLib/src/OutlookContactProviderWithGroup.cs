/*
 * Syncs Outlook contact categories as phone contact groups, alongside the contacts themselves,
 * through one provider. The overridden entry points (FindLocalChanges, LoadChangeData,
 * ApplyChangeData, CheckDuplicate, GetMetadataItem) look at the runtime type of the metadata item
 * or transfer data and route it. Contact work goes to the base provider, and group work goes to
 * the methods in the Group Handling region. Group change detection compares the categories now in
 * use with the group records in the shared metadataStore, and writes insert, update or tombstone
 * records stamped with _tickCount. Applying a group change creates, renames or removes a category,
 * kept either as an Outlook Category object or as a plain string in CategoriesOutlook2003, and
 * then rewrites the Categories text of the affected contacts. Dispose must run last: it decides
 * whether the metadata is restored, saved or only closed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Microsoft.Win32;

using Microsoft.Office.Interop.Outlook;
using Microsoft.Synchronization;
using CalleVex.Sync;

using System.Runtime.InteropServices;

using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.Util;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

using Redemption;

namespace Kies.Plugin.SyncProviderLib
{
    public partial class OutlookContactProvider : OutlookProvider
    {
        /// <summary>
        /// Picks the folders to scan. When _bAllFolders is set, every folder in _listAllFolders is
        /// used. Otherwise only folders whose key is also in _folderList are used. Each chosen
        /// folder is handed to the per-folder overload.
        /// </summary>
        protected void ModifyCategoryForAllContact(string sName, string tName)
        {
            MAPIFolder folder;
            MAPIFolder selectedFolder;
            if (this._bAllFolders)
            {
                foreach (KeyValuePair<string, MAPIFolder> pair in this._listAllFolders)
                {
                    folder = pair.Value;
                    this.ModifyCategoryForAllContact(folder, sName, tName);
                }
            }
            else
            {
                foreach (KeyValuePair<string, MAPIFolder> pair in this._listAllFolders)
                {
                    if (this._folderList.Contains(pair.Key))
                    {
                        selectedFolder = pair.Value;
                        this.ModifyCategoryForAllContact(selectedFolder, sName, tName);
                    }
                }
            }
        }

        /// <summary>
        /// Only ContactItem entries whose Categories text contains sName are rewritten. Each one
        /// gets every occurrence of sName replaced by tName and is saved. A failed save is logged,
        /// and the loop moves on to the next item.
        /// </summary>
        private void ModifyCategoryForAllContact(MAPIFolder folder, string sName, string tName)
        {
            ContactItem item;
            foreach (object folderItem in folder.Items)
            {
                if (folderItem is ContactItem)
                {
                    item = folderItem as ContactItem;
                    if ((!string.IsNullOrEmpty(item.Categories) && item.Categories.Contains(sName)))
                    {
                        try
                        {
                            item.Categories = item.Categories.Replace(sName, tName);
                            item.Save();
                        }
                        catch (System.Exception exception)
                        {
                            this.DebugPrint("Modify and Save Category Fails." + exception.ToString(), SYNC_TYPE.Outlook_Contact);
                        }
                        // Runs after the try/catch, so the contact's metadata timestamp is
                        // refreshed even when Save threw.
                        this.MetaDataSettingForManualCategorySetting(folder, item);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the contact's metadata id from its EntryID and the folder's StoreID with
        /// makeOL2SUID, stamps LastWriteTimeUtc and stores the record back. If no contact record
        /// exists, meta stays null and the cast dereference throws. The catch logs that, and
        /// nothing is written.
        /// </summary>
        private void MetaDataSettingForManualCategorySetting(MAPIFolder folder, ContactItem contactItem)
        {
            try
            {
                string itemID = this.makeOL2SUID(contactItem.EntryID, folder.StoreID);
                ItemMetadata meta=null;
                metadataStore.TryGetItemContact(itemID, out meta);
                (meta as ItemContactMetadata).LastWriteTimeUtc = DateTime.Now;
                metadataStore.SetItemInfo(meta);
            }
            catch (System.Exception exception)
            {
                this.DebugPrint("MetaData Setting Fails. " + exception.ToString(), SYNC_TYPE.Outlook_Contact);
            }
        }
        /// <summary>
        /// The order matters here. The helper is released first. The metadata is then restored
        /// and/or saved while the store is still open. The store is closed and the references
        /// dropped only after that.
        /// </summary>
        public override void Dispose()
        {
            if (_helper != null)
            {
                _helper.Dispose();
                _helper = null;
            }
            if (metadataStore != null)
            {
                // For a phone-side-only sync, the store's data is swapped back to the snapshot in
                // tempMetaDataStoreForOneDirectionSync before saving. That way the PC-side
                // metadata written during this run is not persisted.
                if (_SyncDirection == SyncApplyDirection.APPLY_ONLY_TARGET)
                {
                    metadataStore.Data = tempMetaDataStoreForOneDirectionSync.Data;
                    DebugPrint("SyncDirection is Phone Side Only. MetaDataStore is restored to MetadataStore made before Sync.", SYNC_TYPE.Outlook_Contact);
                }
                // A cancelled sync skips Save, so this method persists nothing for it before the
                // store is closed below.
                if (!IsSyncCancel)
                {
                    metadataStore.Save();
                }
            }
            if (this._dataProvider != null)
            {
                this._dataProvider.Dispose();
                this._dataProvider = null;
            }
            if (this._deviceConnection != null)
            {
                this._deviceConnection = null;
            }
            if (this._deviceProfile != null)
            {
                this._deviceProfile = null;
            }
            // This check is repeated because the first metadataStore block only saves. Closing and
            // nulling the store happens here, after the data provider is released.
            if (this.metadataStore != null)
            {
                this.metadataStore.CloseStore();
                this.metadataStore = null;
            }
            if (this._listAllFolders != null)
            {
                this._listAllFolders.Clear();
                this._listAllFolders = null;
            }
        }
    }

    /// <summary>
    /// Adds group support to the contact provider. The same metadata store holds both
    /// ItemContactMetadata and ItemGroupMetadata records, and the overrides at the end of the class
    /// tell them apart by type.
    /// </summary>
    public class OutlookContactProviderWithGroup : OutlookContactProvider, IContactGroupProvider, IGroupProvider
    {
        public OutlookContactProviderWithGroup(SYNC_DATASTORE datastore, Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDeviceConnection connection,
                                bool allFolder, bool defaultFolder, bool selectedFolder, string selectedFolerPath, ArrayList FolderList, int SyncDirection)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection, allFolder, defaultFolder, selectedFolder, selectedFolerPath, FolderList, SyncDirection)
        {
            // Turns on the group flag. Every other constructor argument goes unchanged to the base
            // contact provider.
            SupportGroup = true;
        }

        #region Contact Handling.

        /// <summary>
        /// Calls base.FindLocalChanges directly, not the virtual method. The override in this class
        /// calls this wrapper, so calling the virtual one would loop back into group detection.
        /// </summary>
        public void FindLocalChangeForContact(int iSequence)
        {
            base.FindLocalChanges(iSequence);
        }

        /// <summary>
        /// Finds the phone-side source item in Dic_SyncData by the metadata's Suid and wraps it,
        /// with the URIs stored in the contact metadata, for transfer. Returns null when
        /// Dic_SyncData has no entry for that Suid.
        /// </summary>
        public object LoadChangeDataForContact(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeDataForContact");
            TransferContactMechanism target = null;
            ItemContactMetadata targetitem = item as ItemContactMetadata;

            object sourceitem = null;
            if (Dic_SyncData.TryGetValue(item.Suid, out sourceitem))
            {
                PhonebookItem phItem = sourceitem as PhonebookItem;

                target = new TransferContactMechanism(phItem, targetitem.Uri, targetitem.MobileNumberUri, targetitem.EmailAddressUri, targetitem.MessengerAddressUri);
                // Attaches the previously recorded contact data so the receiver can compare old
                // and new values.
                target.OldContact = targetitem.ItemOldData;
            }
            SetLastProcessMethodInfo("End : LoadChangeDataForContact");
            return target;
        }

        /// <summary>
        /// The base call skips this class's ApplyChangeData override, which would route the contact
        /// straight back here.
        /// </summary>
        public void ApplyChangeDataForContact(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            base.ApplyChangeData(saveAction, change, item, saveChangeContext);
        }

        /// <summary>
        /// Uses base for the same reason as the other contact wrappers: the override below
        /// dispatches by type and would come back to this method.
        /// </summary>
        public FirstSyncDuplicateState CheckDuplicateForContact(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            return base.CheckDuplicate(ref item, sourceItem, out targetItem);
        }

        /// <summary>
        /// Forwards to the base contact implementation. The GetMetadataItem override below reaches
        /// it only for TransferContactMechanism data.
        /// </summary>
        public void GetMetadataItemForContact(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            base.GetMetadataItem(ref item, data, change);
        }

        #endregion Contact Handling

        #region Group Handling

        // Local Changes Detect

        public void FindLocalChangeForGroup(int iSequence, ref int iCurrent, int iTotal)
        {
            FindLocalChangeForGroup(iSequence);
        }

        /// <summary>
        /// Rebuilds group metadata from the live categories. A new suid gets an insert record, a
        /// known suid with a changed name gets an update, and a suid that is neither in use nor
        /// findable gets a tombstone. Example: metadata holds A "Family" and B "Work", the used set
        /// holds A now named "Home" and a new C "Golf", and FindCategoryInfo no longer finds B. The
        /// result is an update for A, an insert for C and a tombstone for B, and the name map ends
        /// up holding Home, Golf and Work.
        /// </summary>
        public void FindLocalChangeForGroup(int iSequence)
        {
            SetLastProcessMethodInfo("Begin : FindLocalChangeforCategories");
            // The map is rebuilt on every scan, so it only reflects names seen during this run.
            _dicChangedGroupNameForOutlook.Clear();
            Dictionary<string, PhoneBookGroupItem_Custom> usedCategories = GetUsedCategoryInfo();
            // With no category information, the method returns before reading any metadata.
            // Nothing is inserted, updated or tombstoned in that case.
            if (usedCategories == null)
            {
                return;
            }

            // Existing group records, keyed by suid so they can be matched against the used
            // categories' keys.
            Dictionary<string, object> target_image_hash = MakeTargetMetadataHash(SYNC_TABLES.PHONEBOOK_GROUPS);
            foreach (KeyValuePair<string, PhoneBookGroupItem_Custom> item in usedCategories)
            {
                string suid = item.Key;
                PhoneBookGroupItem_Custom category = item.Value;

                if (!target_image_hash.ContainsKey(suid))
                {
                    SetInsertMetaForGroup(SYNC_TABLES.PHONEBOOK_GROUPS, suid, category.GroupItem.GroupName, null, null);
                }
                else
                {
                    // The stored Uri holds the name last synced for this suid. A mismatch means
                    // the category was renamed locally.
                    if ((target_image_hash[suid] as ItemGroupMetadata).Uri != category.GroupItem.GroupName)
                    {
                        // The date and hash arguments are not used by the forwarding overload.
                        // Only the suid matters.
                        SetUpdateMetaForGroup(SYNC_TABLES.PHONEBOOK_GROUPS, suid, DateTime.MinValue, null);
                    }
                }

                // Every used category name is recorded here, not just the new or renamed ones. The
                // ContainsKey guard keeps Add from throwing on duplicate names.
                if (!_dicChangedGroupNameForOutlook.ContainsKey(category.GroupItem.GroupName))
                {
                    _dicChangedGroupNameForOutlook.Add(category.GroupItem.GroupName, category.GroupItem.GroupName);
                }
            }
            List<string> deleted_suids = null;
            foreach (KeyValuePair<string, object> item in target_image_hash)
            {
                // Both conditions must hold. A category that FindCategoryInfo still resolves keeps
                // its metadata even when GetUsedCategoryInfo did not report it.
                if (!usedCategories.ContainsKey(item.Key) && this.FindCategoryInfo(item.Key) == null)
                {
                    if (deleted_suids == null)
                    {
                        deleted_suids = new List<string>();
                    }
                    deleted_suids.Add(item.Key);
                    // for outlook    
                    if (item.Value != null && item.Value is ItemGroupMetadata)
                    {
                        ItemGroupMetadata data = item.Value as ItemGroupMetadata;
                        if (!_dicChangedGroupNameForOutlook.ContainsKey(data.Uri))
                        {
                            _dicChangedGroupNameForOutlook.Add(data.Uri, data.Uri);
                        }
                    }
                }
            }
            if (deleted_suids != null && deleted_suids.Count > 0)
            {       // Profile Information is cleared or all the categories is removed.
                // Tombstones are written only after the scan of target_image_hash has finished.
                foreach (string suid in deleted_suids)
                {
                    SetDeleteMetaForGroup(SYNC_TABLES.PHONEBOOK_GROUPS, suid);
                }
            }
            SetLastProcessMethodInfo("End : FindLocalChangeforCategories");
        }

        /// <summary>
        /// Returns null when the item is not group metadata or the category cannot be converted.
        /// Otherwise it sends the live category's current data.
        /// </summary>
        public object LoadChangeDataForGroup(ItemMetadata item)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeDataForGroup");
            TransferGroupMechanism target = null;
            ItemGroupMetadata targetitem = item as ItemGroupMetadata;
            if (targetitem == null)
            {
                return null; // Cannot Find this group, May be Outlook is started late, or user deleted before Kies Plugin Start.
            }

            // When FindCategoryInfo returns null, target is still null and the method returns
            // nothing to send.
            object Category = FindCategoryInfo(item.Suid);
            if (Category != null)
            {
                PhoneBookGroupItem oGrp = ConvertTargetGroup2Kies(Category);
                if (oGrp == null)
                {
                    return null;    // May be user deleted this category during analyzing Contact.
                }

                target = new TransferGroupMechanism(oGrp, oGrp.GroupName);
                // The record is updated to the name being sent and persisted before returning. The
                // next FindLocalChangeForGroup scan compares the category against this name, so
                // the same state is not reported again as a rename.
                targetitem.ItemOldData = oGrp;
                targetitem.Uri = oGrp.GroupName;
                metadataStore.SetItemInfo(item);
                target.OldItemData = oGrp;
                return target;
            }

            SetLastProcessMethodInfo("End : LoadChangeDataForGroup");
            return target;
        }

        /// <summary>
        /// Turns a phone group change into an Outlook category change, then rebinds the metadata to
        /// the resulting category. The first branch creates or renames a category, and the
        /// tombstone branch removes it. UpdateVersionAndMergeData only marks the item as mapped,
        /// because MappedItem is set before the action check.
        /// </summary>
        public void ApplyChangeDataForGroup(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            if (_SyncDirection == SyncApplyDirection.APPLY_ONLY_DEVICE)
            {
                DebugPrint("SyncDirection is Device Side Only. ApplyChangeData is skipped.", SYNC_TYPE.Outlook_Contact);
                return;
            }

            SetLastProcessMethodInfo("Begin : ApplyChangeDataForGroup");

            if (item == null)
            {
                return;
            }

            if (!(item is ItemGroupMetadata))
            {
                return;
            }

            var target = saveChangeContext.ChangeData as TransferGroupMechanism;
            item.MappedItem = true;
            if (saveAction != SaveChangeAction.UpdateVersionAndMergeData)
            {
                // The first clause covers an ordinary create or update of a live item. The second
                // covers an update that arrives as Create for an item still marked as a tombstone,
                // and the next line revives that item.
                if ((change.ChangeKind != ChangeKind.Deleted && saveAction != SaveChangeAction.UpdateVersionOnly && !item.IsTombstone) ||
                    (change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone))
                {
                    item.IsTombstone = false;
                    PhoneBookGroupItem group = target.ItemData as PhoneBookGroupItem;
                    // Commas and semicolons become spaces, so "Friends, Family" becomes "Friends
                    // Family" with two spaces: the comma's replacement plus the space already
                    // there.
                    if (group != null && !string.IsNullOrEmpty(group.GroupName))
                    {
                        // PC --> Phone Group Name have a comma--" , " , not allowed.
                        group.GroupName = new System.Text.RegularExpressions.Regex(@"[,;]").Replace(group.GroupName, " ");
                    }
                    var category = FindCategoryInfo(item.Suid);
                    // No category is bound to this Suid. A read-only group takes its display name,
                    // and an existing category with the same name is reused before a new one is
                    // inserted. Both cases count as added.
                    if (category == null)
                    {
                        if (group.Attribute.Equals("READ_ONLY") && !string.IsNullOrEmpty(group.DisplayGroupName))
                        {
                            group.GroupName = group.DisplayGroupName;
                        }
                        category = GetCetegoryByName(group.GroupName);
                        if (category == null)
                        {
                            category = InsertCategoryInfo(group.GroupName);
                        }
                        AddedCount++;
                    }
                    else
                    {
                        // For a string-stored category, the Suid is the name itself (see the
                        // string branch below). So item.Suid serves as the old name when the
                        // contacts' Categories text is rewritten to the new one.
                        category = ModifyCategoryInfo(item.Suid, group.GroupName);
                        if (category is String)
                        {
                            ModifyCategoryForAllContact(item.Suid, group.GroupName);
                        }
                        UpdatedCount++;
                    }
                    // AddedCount or UpdatedCount has already been incremented by this point. The
                    // metadata keeps its old Suid.
                    if (category == null)
                    {
                        DebugPrint(string.Format("Add or Update Category fail !! - ApplyChangeDataForGroup, Caetegory Name:{0}", group.GroupName), SYNC_TYPE.Outlook_Contact);
                        return;
                    }

                    DebugPrint("[GroupName] : " + group.GroupName, SYNC_TYPE.Outlook_Contact);
                    try
                    {
                        // A Category object gives its CategoryID as the new Suid and its Name as
                        // the Uri. A string category uses the name for both. ItemOldData is
                        // refreshed in both cases so later scans compare against this state.
                        if (category is Microsoft.Office.Interop.Outlook.Category)
                        {
                            Microsoft.Office.Interop.Outlook.Category t_category = category as Microsoft.Office.Interop.Outlook.Category;
                            if (t_category != null)
                            {
                                item.Suid = t_category.CategoryID;
                                (item as ItemGroupMetadata).Uri = t_category.Name;
                                (item as ItemGroupMetadata).ItemOldData = ConvertTargetGroup2Kies(category);
                            }
                        }
                        else if (category is string)
                        {
                            item.Suid = category as string;
                            (item as ItemGroupMetadata).Uri = item.Suid;
                            (item as ItemGroupMetadata).ItemOldData = ConvertTargetGroup2Kies(category);
                        }
                    }
                    catch (System.Exception exception)
                    {
                        // On failure, the Suid is cleared, leaving the metadata bound to no
                        // category.
                        item.Suid = string.Empty;
                        DebugPrint(exception.ToString(), SYNC_TYPE.Outlook_Contact);
                    }
                }
                else if (item.IsTombstone)
                {
                    // The Category path records the count and name before removing the category
                    // through the namespace, then strips the name from the contacts. The string
                    // path removes the name from CategoriesOutlook2003, persists the list and
                    // strips the name the same way. DeletedCount is incremented even when neither
                    // path finds the category.
                    bool delRet = false;
                    var oldCategory = FindCategoryInfo(item.Suid);
                    if (oldCategory is Microsoft.Office.Interop.Outlook.Category)
                    {
                        var category = oldCategory as Microsoft.Office.Interop.Outlook.Category;
                        NameSpace Nspace = _helper.GetNS();
                        int countCa = Nspace.Categories.Count;
                        string strName = Nspace.Categories[item.Suid].Name;
                        if (category != null)
                        {
                            removeCategoryOutlook(_helper.GetNS(), item.Suid, 0);

                            // A success is logged only when the category count actually changed.
                            // delRet is set either way, so contacts are still cleaned up.
                            if (countCa >= 0 && countCa != Nspace.Categories.Count)
                            {
                                DebugPrint("Removed Group : " + strName + "  is Success -> SUID = " + item.Suid, SYNC_TYPE.Outlook_Contact);
                            }
                            delRet = true;
                        }

                        if (delRet)
                        {
                            DeleteCategoryForAllContact(category.Name);
                        }
                    }
                    else if (oldCategory is string)
                    {
                        int index = this.CategoriesOutlook2003.FindIndex((string temp) => { return temp.Equals(item.Suid); });
                        if (index != -1)
                        {
                            this.CategoriesOutlook2003.RemoveAt(index);
                        }
                        SetRegstryForCategory(CategoriesOutlook2003);
                        delRet = true;

                        if (delRet)
                        {
                            DeleteCategoryForAllContact(item.Suid);
                        }
                    }
                    DeletedCount++;
                }
            }
            DebugPrint("Leave ApplyChangeDataForGroup Function...", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("End : ApplyChangeDataForGroup");
        }

        /// <summary>
        /// Matches an incoming group to an existing local group during first sync, using the name
        /// stored in the metadata. Example: a phone group "Work" arrives with a new ItemId, and the
        /// store has a group "Work" with suid X. The incoming record takes suid X and the stored
        /// old data, replaces the stored record, and the result is TotallySame.
        /// </summary>
        public FirstSyncDuplicateState CheckDuplicateForGroup(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicateForGroup");
            ItemGroupMetadata group_item = item as ItemGroupMetadata;
            targetItem = null;
            if (group_item == null)
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }

            // An ItemId the store already knows is not a first-sync duplicate.
            if (this.metadataStore.Has(group_item.ItemId))
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }
            else
            {
                ItemMetadata duplicate_item;
                // An empty name skips the name lookup and yields NoDuplicate.
                if (group_item.Uri.Length > 0 && this.metadataStore.TryGetDuplicateItem(group_item.Uri, out duplicate_item))
                {
                    if (duplicate_item == null || !(duplicate_item is ItemGroupMetadata))
                    {
                        return FirstSyncDuplicateState.NoDuplicate;
                    }

                    // Refreshes the old data from the live category before copying it, so the
                    // merged record reflects the current Outlook state.
                    object category = this.FindCategoryInfo(duplicate_item.Suid);
                    if (category != null)
                    {
                        (duplicate_item as ItemGroupMetadata).ItemOldData = ConvertTargetGroup2Kies(category);
                    }
                    group_item.Suid = duplicate_item.Suid;
                    group_item.MappedItem = true;
                    group_item.ItemOldData = (duplicate_item as ItemGroupMetadata).ItemOldData;
                    // ChangeItemInfo swaps the stored duplicate for the incoming record, so only
                    // one record remains for the category.
                    this.metadataStore.ChangeItemInfo(duplicate_item, group_item);
                    AddedCount++;
                    DebugPrint(string.Format("Merged {0} {1} {2} {3}", group_item.ItemId.ToString(), group_item.Suid, group_item.ChangeVersion.ToString(), group_item.Uri), SYNC_TYPE.Outlook_Contact);
                    return FirstSyncDuplicateState.TotallySame;
                }
            }

            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// An UnknownItem change (a bit test on the flags) always gets a fresh group record. Any
        /// other change reuses the stored record when there is one. Otherwise it gets a new record
        /// with the change's ItemId, whose Uri is empty when no transfer data came with the change.
        /// </summary>
        public void GetMetadataItemForGroup(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            TransferGroupMechanism Groupdata = data as TransferGroupMechanism;
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                item = new ItemGroupMetadata();
                ItemGroupMetadata target_metadata = item as ItemGroupMetadata;
                if (target_metadata != null && Groupdata != null)
                {
                    target_metadata.ItemId = change.ItemId;
                    target_metadata.Uri = Groupdata.Uri;
                }
            }
            else
            {
                if (!metadataStore.TryGetItem(change.ItemId, out item))
                {
                    item = new ItemGroupMetadata();
                    ItemGroupMetadata groupItem = item as ItemGroupMetadata;
                    if (groupItem!=null)
                    {
                        item.ItemId = change.ItemId;
                        if (data == null)
                        {
                            groupItem.Uri = string.Empty;
                            return;
                        }

                        if (Groupdata != null)
                        {
                            groupItem.Uri = Groupdata.Uri;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The table type, hash and item arguments are ignored. Only the suid and name are used.
        /// </summary>
        public void SetInsertMetaForGroup(SYNC_TABLES type, string suid, string keyName, string hashString, object pimsitem)
        {
            SetInsertMetaForGroup(suid, keyName);
        }

        /// <summary>
        /// Does nothing when the record is missing or already a tombstone, so repeated deletions
        /// don't bump the version again.
        /// </summary>
        public void SetDeleteMetaForGroup(SYNC_TABLES type, object suid)
        {
            ItemMetadata meta = null;
            metadataStore.TryGetItemGroup(suid as string, out meta);
            if (meta == null) return;
            if (meta.IsTombstone) return;
            meta.IsTombstone = true;
            // The change version takes the current _tickCount under replica key 0.
            meta.ChangeVersion = new SyncVersion(0, _tickCount);
            metadataStore.SetItemInfo(meta);
            DebugPrint(string.Format("SetDeleteMetaForGroup name='{0}'", (meta as ItemGroupMetadata).Uri), SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("End : SetDeleteMetaForGroup");
        }

        /// <summary>
        /// Creation and change versions are set to the same value. LoadChangeData treats that
        /// equality as "never changed since creation" and counts such an item against the phone's
        /// capacity.
        /// </summary>
        public void SetInsertMetaForGroup(string suid, string keyName)
        {
            ItemGroupMetadata meta = new ItemGroupMetadata();
            meta.Uri = keyName;
            meta.IsTombstone = false;
            meta.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
            meta.CreationVersion = new SyncVersion(0, _tickCount);
            meta.ChangeVersion = meta.CreationVersion;
            meta.Suid = suid;
            metadataStore.SetItemInfo(meta);
            DebugPrint(string.Format("SetInsertMetaForGroup name='{0}'", keyName), SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("End : SetInsertMetaForGroup");
        }

        public void SetUpdateMetaForGroup(SYNC_TABLES type, string suid, DateTime lastModified, string hashString)
        {
            SetUpdateMetaForGroup(suid);
        }

        /// <summary>
        /// Does nothing if no group record exists for the suid. Otherwise it advances the change
        /// version and the write time.
        /// </summary>
        public void SetUpdateMetaForGroup(string suid)
        {
            ItemMetadata meta = null;

            metadataStore.TryGetItemGroup(suid, out meta);

            if (meta == null)
            {
                return;
            }
            meta.ChangeVersion = new SyncVersion(0, _tickCount);
            meta.LastWriteTimeUtc = DateTime.Now;
            metadataStore.SetItemInfo(meta);

            SetLastProcessMethodInfo("End : SetUpdateMetaForGroup");
        }

        #endregion
        #region main functions

        /// <summary>
        /// Group detection runs only on pass 1 and before contact detection. Sequence 1 is also
        /// passed as the ignored progress values. Contact detection runs on every pass.
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {
            if (iSequence == 1)
            {
                FindLocalChangeForGroup(iSequence, ref iSequence, iSequence);
            }

            FindLocalChangeForContact(iSequence);
        }

        /// <summary>
        /// An Update change whose change and creation versions share the same replica key and tick
        /// is counted as new to the phone. Example: with PhonePrevItemCount 990,
        /// PhoneRealAddedCount 10 and PhoneMaxItemCount 1000, 1000 &gt;= 1000, so the record is
        /// deleted, null is returned and the counter stays at 10. The check runs before type
        /// dispatch, so group items count against the limit as well.
        /// </summary>
        public override object LoadChangeData(LoadChangeContext context)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeData");
            if (context.ItemChange.ChangeKind == ChangeKind.Update
                && context.ItemChange.ChangeVersion.ReplicaKey == context.ItemChange.CreationVersion.ReplicaKey
                && context.ItemChange.ChangeVersion.TickCount == context.ItemChange.CreationVersion.TickCount)
            {
                // New item for the phone: stop when the phone's item limit is reached.
                if (PhonePrevItemCount + PhoneRealAddedCount >= PhoneMaxItemCount)
                {
                    // Removing the metadata means this item has no record left in the store once
                    // it is skipped.
                    metadataStore.DeleteItem(context.ItemChange.ItemId);
                    return null;
                }
                PhoneRealAddedCount++;
            }

            DebugPrint("Enter LoadChangeData Function...", SYNC_TYPE.Outlook_Contact);
            ItemMetadata item;
            metadataStore.TryGetItem(context.ItemChange.ItemId, out item);

            // A tombstoned item has no data to send, so this is an error instead of a null return.
            if (item.IsTombstone)
            {
                throw new InvalidOperationException("Cannot load change data for a deleted item.");
            }

            Object target = null;
            // Metadata of any other type falls through and yields null.
            if (item is ItemContactMetadata)
            {
                return LoadChangeDataForContact(item);
            }
            else if (item is ItemGroupMetadata)
            {
                return LoadChangeDataForGroup(item);
            }

            DebugPrint("Leave LoadChangeData Function with NULL !!", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("End : LoadChangeData");
            return target;
        }

        /// <summary>
        /// Honors the device-only direction for all items, then routes by metadata type. Any other
        /// type is not applied.
        /// </summary>
        public override void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter ApplyChangeData Function...", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("Begin : ApplyChangeData");
            if (_SyncDirection == SyncApplyDirection.APPLY_ONLY_DEVICE)
            {
                DebugPrint("SyncDirection is Device Side Only. ApplyChangeData is skipped.", SYNC_TYPE.Outlook_Contact);
                return;
            }

            if (item is ItemContactMetadata)
            {
                ApplyChangeDataForContact(saveAction, change, item, saveChangeContext);
            }
            else if (item is ItemGroupMetadata)
            {
                ApplyChangeDataForGroup(saveAction, change, item, saveChangeContext);
            }

            DebugPrint("Leave ApplyChangeData Function...", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("End : ApplyChangeData");
        }

        /// <summary>
        /// Routes by metadata type. Any other type, including null, is reported as NoDuplicate.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate");
            targetItem = null;

            if (item is ItemContactMetadata)
            {
                return CheckDuplicateForContact(ref item, sourceItem, out targetItem);
            }
            else if (item is ItemGroupMetadata)
            {
                return CheckDuplicateForGroup(ref item, sourceItem, out targetItem);
            }

            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Routes by the transfer data's type. When there is no data and no stored record, it
        /// creates a contact record with the change's ItemId and an empty Uri. Non-null data of any
        /// other type leaves item unchanged.
        /// </summary>
        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            if (data is TransferContactMechanism)
            {
                GetMetadataItemForContact(ref item, data, change);
            }
            else if (data is TransferGroupMechanism)
            {
                GetMetadataItemForGroup(ref item, data, change);
            }
            else
            {
                if (data == null && !metadataStore.TryGetItem(change.ItemId, out item))
                {
                    {
                        item = new ItemContactMetadata();
                        ItemContactMetadata contactItoem = item as ItemContactMetadata;
                        if (contactItoem != null)
                        {
                            item.ItemId = change.ItemId;
                            if (data == null)
                            {
                                contactItoem.Uri = string.Empty;
                                return;
                            }
                            TransferContactMechanism contactMeta = data as TransferContactMechanism;
                            contactItoem.Uri = contactMeta.Uri;
                            contactItoem.MobileNumberUri = contactMeta.MobileNumberUri;
                            contactItoem.EmailAddressUri = contactMeta.EmailAddressUri;
                            contactItoem.MessengerAddressUri = contactMeta.MessengerAddressUri;
                        }
                    }
                }
            }
        }

        #endregion
        /// <summary>
        /// All cleanup happens in the contact provider's Dispose, which covers the metadata
        /// restore, save and close.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
