/*
 * Keeps synchronization metadata for phone contacts and contact groups, and routes Microsoft Sync
 * Framework callbacks to contact-specific or group-specific hooks that subclasses fill in. A
 * subclass scans its data source and reports what it finds through setInsertMeta, setUpdateMeta
 * and setDeleteMeta. These calls write ItemContactMetadata or ItemGroupMetadata records into the
 * shared metadataStore, keyed by Suid and versioned with the current _tickCount. During a sync
 * session, GetMetadataItem, LoadChangeData, ApplyChangeData and CheckDuplicate pick the contact or
 * group path from the metadata's runtime type. Every hook and conversion method here is a no-op or
 * returns a default until a subclass overrides it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Synchronization;
using CalleVex.Sync;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Abstract base that adds contact and group handling to GeneralProvider; it holds no state of
    /// its own beyond what the base supplies.
    /// </summary>
    public abstract class GeneralProvider_Contact : GeneralProvider, IDisposable
    {
        public GeneralProvider_Contact()
        {
        }

        /// <summary>
        /// Passes every store path, the replica id and the device connection straight to the base
        /// constructor.
        /// </summary>
        public GeneralProvider_Contact(SYNC_DATASTORE datastore, Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, IDeviceConnection connection)
            : base(datastore, replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
        }

        /// <summary>
        /// Empty here so subclasses can release their own resources by overriding it.
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Hook for scanning contacts for local changes; iSequence is the sequence number passed on
        /// to progress reports.
        /// </summary>
        public virtual void FindLocalChange_forContact(int iSequence)
        {
        }

        /// <summary>
        /// Hook for scanning groups; iCurrent is by ref so the scan can advance a progress counter
        /// shared with its caller.
        /// </summary>
        public virtual void FindLocalChange_forGroup(int iSequence, int iTotal, ref int iCurrent, object obj)
        {
        }

        /// <summary>
        /// Wraps the counts in ProgressEventArgs and raises them through the base
        /// CallFindLocalChangeEvent.
        /// </summary>
        public void callProgressEvent(int current, int total, int seq)
        {
            ProgressEventArgs args = new ProgressEventArgs(current, total, seq);
            CallFindLocalChangeEvent(args);
        }

        /// <summary>
        /// Builds a Suid-to-metadata map of live items of the requested kind; for a type other than
        /// CONTACT or GROUP, both kinds are kept.
        /// </summary>
        public Dictionary<string, object> getHashTable(SYNC_TABLES type)
        {
            Dictionary<string, object> table = new Dictionary<string, object>();
            foreach (ItemMetadata meta in metadataStore)
            {
                // Tombstones are left out, so items already marked deleted never reach
                // setDeleteMeta again.
                if (meta.IsTombstone)
                    continue;

                if (type == SYNC_TABLES.CONTACT)
                {
                    if (!(meta is ItemContactMetadata))
                        continue;
                }
                else if (type == SYNC_TABLES.GROUP)
                {
                    if (!(meta is ItemGroupMetadata))
                        continue;
                }

                // Items without a Suid are skipped, and when two items share a Suid the first one
                // enumerated is kept.
                if (meta.Suid != null && !table.ContainsKey(meta.Suid))
                {
                    table.Add(meta.Suid, meta);
                }
            }
            return table;
        }

        /// <summary>
        /// Records a newly found contact under a fresh item id, with both versions stamped at the
        /// current tick count.
        /// </summary>
        public void setInsertMeta(string suid, string keyName, string keyPhone, string keyEmail, string keyMessenger, DateTime lastModified)
        {
            ItemContactMetadata meta = new ItemContactMetadata();
            meta.Uri = keyName;
            meta.MobileNumberUri = keyPhone;
            meta.EmailAddressUri = keyEmail;
            meta.MessengerAddressUri = keyMessenger;
            meta.IsTombstone = false;
            // The id is built from a zero prefix and a new random GUID, so each insert gets a
            // distinct id even for a repeated Suid.
            meta.ItemId = new SyncId(new SyncGlobalId(0ul, Guid.NewGuid()));
            meta.CreationVersion = new SyncVersion(0u, _tickCount);
            // Setting ChangeVersion equal to CreationVersion marks the item as never updated since
            // it was created; LoadChangeData relies on this equality to count newly added items.
            meta.ChangeVersion = meta.CreationVersion;
            meta.LastWriteTimeUtc = lastModified;
            meta.Suid = suid;
            metadataStore.SetItemInfo(meta);
            DebugPrint(string.Format("setInsertMeta name='{0}'", keyName), SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : setInsertMeta");
        }

        /// <summary>
        /// Group counterpart of setInsertMeta; it stores only the name key, with no phone, email or
        /// messenger keys.
        /// </summary>
        public void setInsertMeta_Group(string suid, string keyName, DateTime lastModified)
        {
            ItemGroupMetadata meta = new ItemGroupMetadata();
            meta.Uri = keyName;
            meta.IsTombstone = false;
            meta.ItemId = new SyncId(new SyncGlobalId(0ul, Guid.NewGuid()));
            meta.CreationVersion = new SyncVersion(0u, _tickCount);
            meta.ChangeVersion = meta.CreationVersion;
            meta.LastWriteTimeUtc = lastModified;
            meta.Suid = suid;
            metadataStore.SetItemInfo(meta);
            DebugPrint(string.Format("setInsertMeta_Group name='{0}'", keyName), SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : setInsertMeta_Group");
        }

        /// <summary>
        /// Marks a tracked item as changed when its source timestamp shows a real edit; a Suid with
        /// no matching metadata is ignored silently.
        /// </summary>
        public void setUpdateMeta(SYNC_TABLES type, string suid, DateTime lastModified, bool noCheck)
        {
            ItemMetadata meta = null;
            if (type == SYNC_TABLES.CONTACT)
            {
                metadataStore.TryGetItemContact(suid, out meta);
            }
            else if (type == SYNC_TABLES.GROUP)
            {
                metadataStore.TryGetItemGroup(suid, out meta);
            }

            if (meta == null)
                return;

            DebugPrint(string.Format("noCheck = {0}", noCheck.ToString()), SYNC_TYPE.common);

            bool updated = true;
            // With noCheck set, both timestamp tests are skipped and the version is always bumped.
            if (!noCheck)
            {
                // An incoming timestamp that is not later than the stored one is treated as
                // unchanged.
                if (DateTime.Compare(lastModified, meta.LastWriteTimeUtc) <= 0)
                    updated = false;

                DateTime saved = meta.LastWriteTimeUtc;
                // Within the same hour, times less than 13 seconds apart count as equal, e.g.
                // stored 10:15:30 and incoming 10:15:40 give margin 10, so nothing is updated;
                // 10:59:55 and 11:00:03 fall in different hours and are not compared this way.
                if (lastModified.Year == saved.Year && lastModified.Month == saved.Month && lastModified.Day == saved.Day && lastModified.Hour == saved.Hour)
                {
                    int margin = (lastModified.Minute * 60 + lastModified.Second) - (saved.Minute * 60 + saved.Second);
                    DebugPrint("MARGIN is :" + margin.ToString(), SYNC_TYPE.Google);
                    if (-12 <= margin && margin <= 12)
                        updated = false;
                }
            }

            string name = "";
            if (meta is ItemContactMetadata)
                name = ((ItemContactMetadata)meta).Uri;
            else
                name = ((ItemGroupMetadata)meta).Uri;

            DebugPrint(string.Format("setUpdateMeta updated={0}, name='{1}', pc='{2}', server='{3}'", updated.ToString(), name, meta.LastWriteTimeUtc.ToString(), lastModified.ToString()), SYNC_TYPE.common);

            // A Suid listed in lstFirstCustomSyncSuid is bumped even when the timestamp tests
            // rejected it.
            if (updated || (lstFirstCustomSyncSuid.Count > 0 && lstFirstCustomSyncSuid.Exists(item => item == suid)))
            {
                // Only ChangeVersion moves to the current tick; CreationVersion stays, so the item
                // now reads as an update rather than a new item.
                meta.ChangeVersion = new SyncVersion(0u, _tickCount);
                meta.LastWriteTimeUtc = lastModified;
                metadataStore.SetItemInfo(meta);
            }
            SetLastProcessMethodInfo("End : setUpdateMeta");
        }

        /// <summary>
        /// Tombstones every tracked live item of the given kind whose Suid is absent from
        /// currentRecordId; a null or empty list tombstones all of them. For example, tracked
        /// {A,B,C} with current {A,C} deletes B.
        /// </summary>
        public void setDeleteMeta(SYNC_TABLES type, List<string> currentRecordId)
        {
            if (metadataStore == null)
                return;

            Dictionary<string, object> table = getHashTable(type);
            List<string> deleted = null;
            foreach (KeyValuePair<string, object> pair in table)
            {
                if (currentRecordId == null || currentRecordId.Count == 0 || !currentRecordId.Contains(pair.Key))
                {
                    if (deleted == null)
                        deleted = new List<string>();
                    deleted.Add(pair.Key);
                }
            }

            // The Suids are gathered first, and the single-item overload then tombstones each one.
            if (deleted != null && deleted.Count > 0)
            {
                foreach (string suid in deleted)
                {
                    setDeleteMeta(type, suid);
                }
            }
            SetLastProcessMethodInfo("End : setDeleteMeta");
        }

        /// <summary>
        /// Tombstones one item by Suid and stamps its ChangeVersion with the current tick; an
        /// unknown or already-deleted item is left untouched.
        /// </summary>
        public void setDeleteMeta(SYNC_TABLES type, string suid)
        {
            ItemMetadata meta = null;
            if (type == SYNC_TABLES.CONTACT)
            {
                metadataStore.TryGetItemContact(suid, out meta);
            }
            else if (type == SYNC_TABLES.GROUP)
            {
                metadataStore.TryGetItemGroup(suid, out meta);
            }

            if (meta == null)
                return;
            if (meta.IsTombstone)
                return;

            meta.IsTombstone = true;
            meta.ChangeVersion = new SyncVersion(0u, _tickCount);
            // The tombstone stays in the store so the deletion can be sent as a change;
            // getHashTable skips it from now on.
            metadataStore.SetItemInfo(meta);

            string name = "";
            if (meta is ItemContactMetadata)
                name = ((ItemContactMetadata)meta).Uri;
            else
                name = ((ItemGroupMetadata)meta).Uri;

            DebugPrint(string.Format("setDeleteMeta name='{0}'", name), SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : setDeleteMeta");
        }

        /// <summary>
        /// Resolves the metadata for an incoming change, building a new record when the item is not
        /// yet known locally.
        /// </summary>
        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            SetLastProcessMethodInfo("Begin : GetMetadataItem");
            bool unknownItem = (change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem;

            // With no transfer data, an unknown item leaves item as passed in; a known id missing
            // from the store gets a placeholder contact with an empty name.
            if (data == null)
            {
                if (unknownItem)
                    return;

                if (!metadataStore.TryGetItem(change.ItemId, out item))
                {
                    ItemContactMetadata contactMeta = new ItemContactMetadata();
                    contactMeta.ItemId = change.ItemId;
                    contactMeta.Uri = string.Empty;
                    item = contactMeta;
                }
            }
            else if (data is TransferContactMechanism)
            {
                TransferContactMechanism contactData = (TransferContactMechanism)data;
                // For an unknown item, or an id not in the store, the record is built from the
                // transfer's keys; otherwise the stored record is used. Other transfer types leave
                // item unchanged.
                if (unknownItem || !metadataStore.TryGetItem(change.ItemId, out item))
                {
                    ItemContactMetadata contactMeta = new ItemContactMetadata();
                    contactMeta.ItemId = change.ItemId;
                    contactMeta.Uri = contactData.Uri;
                    contactMeta.MobileNumberUri = contactData.MobileNumberUri;
                    contactMeta.EmailAddressUri = contactData.EmailAddressUri;
                    contactMeta.MessengerAddressUri = contactData.MessengerAddressUri;
                    item = contactMeta;
                }
            }
            else if (data is TransferGroupMechanism)
            {
                TransferGroupMechanism groupData = (TransferGroupMechanism)data;
                if (unknownItem || !metadataStore.TryGetItem(change.ItemId, out item))
                {
                    ItemGroupMetadata groupMeta = new ItemGroupMetadata();
                    groupMeta.ItemId = change.ItemId;
                    groupMeta.Uri = groupData.Uri;
                    item = groupMeta;
                }
            }
            SetLastProcessMethodInfo("End : GetMetadataItem");
        }

        /// <summary>
        /// Returns the data for an outgoing change, after enforcing the phone's item limit on new
        /// items.
        /// </summary>
        public override object LoadChangeData(LoadChangeContext context)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeData");
            ItemChange itemChange = context.ItemChange;
            // Matching change and creation versions mean an item that has never been updated since
            // it was created, so it counts as a new addition to the phone.
            if (itemChange.ChangeKind == ChangeKind.Update
                && itemChange.ChangeVersion.ReplicaKey == itemChange.CreationVersion.ReplicaKey
                && itemChange.ChangeVersion.TickCount == itemChange.CreationVersion.TickCount)
            {
                // When the phone is full, the item's metadata is removed and nothing is sent; e.g.
                // prev 990 + added 10 with max 1000 is dropped.
                if (PhonePrevItemCount + PhoneRealAddedCount >= PhoneMaxItemCount)
                {
                    metadataStore.DeleteItem(itemChange.ItemId);
                    return null;
                }
                PhoneRealAddedCount++;
            }

            DebugPrint("Enter LoadChangeData Function...", SYNC_TYPE.common);

            ItemMetadata meta = null;
            metadataStore.TryGetItem(itemChange.ItemId, out meta);
            // An id with no metadata yields no data.
            if (meta == null)
                return null;

            if (meta.IsTombstone)
                throw new InvalidOperationException("Cannot load change data for a deleted item.");

            // Contact and group results return here, before the leave log line and the end marker.
            if (meta is ItemContactMetadata)
                return LoadChangeData_forContact(meta);
            if (meta is ItemGroupMetadata)
                return LoadChangeData_forGroup(meta);

            DebugPrint("Leave LoadChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : LoadChangeData");
            return null;
        }

        public virtual object LoadChangeData_forContact(ItemMetadata item)
        {
            return null;
        }

        public virtual object LoadChangeData_forGroup(ItemMetadata item)
        {
            return null;
        }

        /// <summary>
        /// Passes the save action to the hook that matches the metadata's type; any other metadata
        /// type is ignored.
        /// </summary>
        public override void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter ApplyChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("Begin : ApplyChangeData");
            if (item is ItemContactMetadata)
            {
                ApplyChangeData_forContact(saveAction, change, item, saveChangeContext);
            }
            else if (item is ItemGroupMetadata)
            {
                ApplyChangeData_forGroup(saveAction, change, item, saveChangeContext);
            }
            DebugPrint("Leave ApplyChangeData Function...", SYNC_TYPE.common);
            SetLastProcessMethodInfo("End : ApplyChangeData");
        }

        public virtual void ApplyChangeData_forContact(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
        }

        public virtual void ApplyChangeData_forGroup(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
        }

        /// <summary>
        /// Picks the duplicate check by metadata type; any other type is reported as not a
        /// duplicate, with targetItem null.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            targetItem = null;
            if (item is ItemContactMetadata)
                return CheckDuplicate_forContact(ref item, sourceItem, out targetItem);
            if (item is ItemGroupMetadata)
                return CheckDuplicate_forGroup(ref item, sourceItem, out targetItem);
            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Default reports no duplicate, so first-sync items are treated as new unless a subclass
        /// overrides it.
        /// </summary>
        public virtual FirstSyncDuplicateState CheckDuplicate_forContact(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            targetItem = null;
            return FirstSyncDuplicateState.NoDuplicate;
        }

        public virtual FirstSyncDuplicateState CheckDuplicate_forGroup(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            targetItem = null;
            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Conversion hooks between a target's objects and the phone's PhonebookItem and
        /// PhoneBookGroupItem; the defaults return null or false.
        /// </summary>
        public virtual PhonebookItem targetContact2kies(object obj)
        {
            return null;
        }

        public virtual bool kiesContact2target(object obj1, object obj2)
        {
            return false;
        }

        public virtual PhoneBookGroupItem targetGroup2kies(object obj)
        {
            return null;
        }

        public virtual bool kiesGroup2target(object obj1, object obj2)
        {
            return false;
        }
    }
}
