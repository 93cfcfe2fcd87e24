/*
 * Finds local contact and contact-group changes by scanning phone tables held in a MemDB store,
 * and writes incoming sync changes back into those tables. FindLocalChanges runs the group pass
 * first, when groups are supported, and then the contact pass. Both passes share one progress
 * counter and report insert, update and delete metadata to the parent provider. The Apply methods
 * write through the SQL builder and then either send the resulting action to the phone at once or
 * queue it on the parent's buffer. Contacts use phoneActionBuffer and groups use
 * phoneActionBuffer2nd. Shared state lives on the parent: _groupList, _matchList and
 * _dicChangedGroupNameForPhone, the last of which the contact pass reads after the group pass
 * clears it.
 */
using System;
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.Interface.DeviceDataService;
using Microsoft.Synchronization;
using CalleVex.Sync;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Contact sync provider whose reads and writes go to MemDBTable records fetched through
    /// getProvider(), with group support switched by _supportGroup.
    /// </summary>
    public class PhoneProvider_Contact_MemDB : PhoneProvider_Contact_Common
    {
        /// <summary>
        /// Hands the parent object and the action-result handler to the base class unchanged.
        /// </summary>
        public PhoneProvider_Contact_MemDB(object parent, DeviceDataService.ActionResultHandler handler)
            : base(parent, handler)
        {
        }

        ~PhoneProvider_Contact_MemDB()
        {

        }


        /// <summary>
        /// Group pass of FindLocalChanges. It walks every group record that passes checkCondition,
        /// collects its SUID and hands the name, hash and record ID to the parent's
        /// FindLocalChangeCommon_forGroup. iCurrent is passed by reference, so the contact pass
        /// continues counting from where this pass stops.
        /// </summary>
        private void FindLocalChange_forGroup(int iSequence, ref int iCurrent, int iTotal)
        {
            if (!_supportGroup) return;

            // Cleared at the start of each group pass, so IsGroupNameChanged in the later contact
            // pass never sees entries from an earlier scan.
            getParent()._dicChangedGroupNameForPhone.Clear();
            DebugPrint("FindLocalChange_forGroup");

            // Stays null when no group record passes checkCondition, and is handed to
            // setDeleteMeta in that state.
            List<string> sList = null; //for Delete change
            if (getParent()._groupList == null)
            {
                getParent()._groupList = new Dictionary<int, PhoneBookGroupItem_Custom>();
            }

            //for add change
            MemDBTable table = getProvider().GetMemDBTable(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_GROUPCONTACT));
            MemDBRecord record = table.LoadFirstRecord();
            while (record != null)
            {
                // A cancel only ends the loop; setDeleteMeta below still runs with the SUIDs
                // gathered so far.
                if (getSyncCancel())
                    break;

                // Created fresh for each record, so any SUID that checkCondition puts on this list
                // is dropped, and the group pass reports no per-item deletes.
                List<string> deleteListN = null;
                if (!checkCondition(record, ref deleteListN))
                {
                    record = table.LoadNextRecord();
                    continue;
                }

                string sUID = record.GetField("SUID").ToString();
                if (sList == null) sList = new List<string>();
                sList.Add(sUID);


                string sName = string.Empty;
                // For Outlook sync a READ_ONLY group with a non-empty DISPLAY_NAME is named by
                // that display name. For example, ATTRIBUTE "READ_ONLY" with DISPLAY_NAME "Family"
                // gives "Family". Every other case uses NAME.
                if (getParent()._enSyncType == SYNC_TYPE.Outlook_Contact)
                {
                    string attrib = record.GetField("ATTRIBUTE").ToString();
                    string dispName = record.GetField("DISPLAY_NAME").ToString();
                    if (attrib.Equals("READ_ONLY") && !string.IsNullOrEmpty(dispName))
                    {
                        sName = record.GetField("DISPLAY_NAME").ToString();
                    }
                    else
                    {
                        sName = record.GetField("NAME").ToString();
                    }
                }
                else
                {
                    sName = record.GetField("NAME").ToString();
                }
                

                string sHash = GetHashString(record);//just defence for insert fails
                getParent().FindLocalChangeCommon_forGroup(sUID, sName, sHash, record.GetField("ID").ToString(), record);

                // Only records that passed checkCondition advance the progress count.
                iCurrent++;
                callProgressEvent(iCurrent, iTotal, iSequence);

                record = table.LoadNextRecord();
            }

            // Reports the SUIDs found present in the group table.
            getParent().setDeleteMeta(DeviceDataService.SYNC_TABLES.SYNC_GROUPCONTACT, sList);
        }

        /// <summary>
        /// Appends one GroupMacthItem to the parent's _matchList for each relation record whose ID,
        /// PB_ID and GROUP_ID are all non-empty; other rows are skipped. The list is not cleared
        /// here. int.Parse throws on any non-numeric field.
        /// </summary>
        public override void FindLocalChange_forGroupMembers()
        {
            if (!_supportGroup) return;

            MemDBTable table = getProvider().GetMemDBTable(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_GROUPCONTACT_RELATION));
            if (table == null)
                return;

            MemDBRecord record = table.LoadFirstRecord();
            while (record != null)
            {
                string sID = record.GetField("ID").ToString();

                if (!string.IsNullOrEmpty(sID))
                {
                    string sPB_ID = record.GetField("PB_ID").ToString();
                    if(!string.IsNullOrEmpty(sPB_ID))
                    {
                        string sGROUP_ID = record.GetField("GROUP_ID").ToString();
                        if(!string.IsNullOrEmpty(sGROUP_ID))
                        {
                            Data.GroupMacthItem matchItem = new Data.GroupMacthItem();
                            matchItem.RecordID = int.Parse(sID);
                            matchItem.PB_ID = int.Parse(sPB_ID);
                            matchItem.GROUP_ID = int.Parse(sGROUP_ID);
                            getParent()._matchList.Add(matchItem);
                        }
                    }
                }

                record = table.LoadNextRecord();
            }
        }

        /// <summary>
        /// Builds the outgoing payload for one group. It loads the record by SUID, converts it with
        /// GetGroup and wraps it in a TransferGroupMechanism that uses the group name as its URI.
        /// It also records the same item as the metadata's old data and URI before SetItemInfo. The
        /// method returns null when groups are off or the table or record is missing. The cast
        /// requires item to be an ItemGroupMetadata.
        /// </summary>
        public override object LoadChangeData_forGroup(ItemMetadata item, uint suid)
        {
            if (!_supportGroup) return null;

            MemDBTable table = getProvider().GetMemDBTable(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_GROUPCONTACT));
            if (table == null)
                return null;
            MemDBRecord record = table.GetRecordBySuid(suid);
            if (record == null)
                return null;
            Data.PhoneBookGroupItem phitem = getSqlBuilder().GetGroup(record);
            TransferGroupMechanism tm = new TransferGroupMechanism(phitem, phitem.GroupName);
            tm.OldItemData = phitem;

            ((ItemGroupMetadata)item).ItemOldData = phitem;
            ((ItemGroupMetadata)item).Uri = phitem.GroupName;
            getMeta().SetItemInfo(item);
            return tm;
        }

        /// <summary>
        /// Writes a created or updated group to the phone table. A create inserts a new row under
        /// the group limit. An update resolves the existing record ID, first from the parent's
        /// cache and then from the table's LUID, and rewrites the row. Both paths then send or
        /// queue the matching phone action.
        /// </summary>
        public override void ApplyChangeDataCU_forGroup(Microsoft.Synchronization.SaveChangeAction saveAction, ItemMetadata item, object tm, object updatedData)
        {
            if (!_supportGroup) return;

            TransferGroupMechanism tm1 = tm as TransferGroupMechanism;
            if (tm1 == null) return;

            PhoneBookGroupItem phitem = tm1.ItemData as PhoneBookGroupItem;
            if (phitem == null) return;

            // suidInt stays -1 when Suid is null or _unknownUri, as on a create. Any other Suid
            // that isn't an integer aborts the whole apply.
            int suidInt = -1;
            if (item.Suid != null && item.Suid != _unknownUri)
            {
                if (!int.TryParse(item.Suid, out suidInt))
                    return;
            }

            PhoneBookGroupItem_Custom pbi = new PhoneBookGroupItem_Custom();
            pbi.GroupItem = phitem;
            pbi.OriginalName = phitem.GroupName;

            getParent().convertValideGroup(phitem, suidInt);

            int insertId = -1;
            PhoneActionType ePhoneActionType = PhoneActionType.Insert;
            if (saveAction == Microsoft.Synchronization.SaveChangeAction.Create)
            {
                // A create is silently dropped once the parent's cached group count reaches
                // GroupMaxItemCount.
                if (getParent()._groupList.Count >= getGroupInfo().GroupMaxItemCount)
                {
                    return;
                }

                // InsertData returns the new record ID or -1; on -1 nothing is cached or sent.
                insertId = getSqlBuilder().InsertData(null, phitem, getProvider(), "");
                if (insertId == -1) return;

                phitem.RecordID = insertId;
                // After a create the cache entry is keyed by the new record ID.
                getParent()._groupList[insertId] = pbi;
                DebugPrint(String.Format("New Group ID = {0}", insertId.ToString()));

                // Resets the item's SUID to the unknown marker once the row exists on the phone
                // side.
                item.Suid = _unknownUri;
            }
            else //Update
            {
                PhoneBookGroupItem existItem = getParent().FindGroupItemBySUID(suidInt);
                if (existItem != null)
                {
                    // The cached group's record ID is used as the row to update, and phitem is
                    // stamped with it so UpdateData writes the right row.
                    insertId = phitem.RecordID = existItem.RecordID;
                }
                else
                {
                    MemDBTable table = getProvider().GetMemDBTable(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_GROUPCONTACT));
                    if (table == null)
                        return;
                    MemDBRecord record = table.GetRecordBySuid((uint)suidInt);
                    if (record == null)
                        return;
                    // Falls back to the table's LUID for this SUID when the parent has no cached
                    // item.
                    insertId = phitem.RecordID = (int)record.LUID;
                }

                if (insertId == -1)
                    return;


                if (getSqlBuilder().UpdateData(null, phitem, item.Suid, getProvider()) == -1)
                    return;

                // On update the cache entry is stored under the SUID value rather than the record
                // ID.
                getParent()._groupList[suidInt] = pbi;
                ePhoneActionType = PhoneActionType.Update;
            }

            if (insertId == -1) return;

            // InsertID carries the phone record ID back on the metadata for either action type.
            item.InsertID = insertId.ToString();
            item.LastWriteTimeUtc = System.DateTime.Now;
            ((ItemGroupMetadata)item).Uri = phitem.GroupName;

            // With direct send the action goes to the phone now. Otherwise it waits in the
            // secondary buffer, which holds group actions.
            if (_supportDirectSendAction)
            {
                getParent().SendActionToPhoneImmediately_forGroup(ePhoneActionType, (uint)insertId, _actionResultHandler);
            }
            else
            {
                getParent().phoneActionBuffer2nd.Add(new PhoneActionArgs(ePhoneActionType, (uint)insertId));
            }

            // Counts each action sent or queued by the Apply methods in this class.
            _requestCount++;
        }

        /// <summary>
        /// Deletes a group by resolving its record ID the same way the update path does, then
        /// sending or queueing a Delete action and dropping the ID from the parent's group cache.
        /// </summary>
        public override void ApplyChangeDataDelete_forGroup(ItemMetadata item)
        {
            if (!_supportGroup) return;

            DateTime curTime = System.DateTime.Now;
            // The timestamp is set before any check, so it changes even when the delete later
            // aborts.
            item.LastWriteTimeUtc = curTime;

            uint suidInt = 0;
            if (!uint.TryParse(item.Suid, out suidInt))
                return;


            int recordID = -1;
            PhoneBookGroupItem existItem = getParent().FindGroupItemBySUID((int)suidInt);
            if (existItem != null)
            {
                recordID = existItem.RecordID;
            }
            else
            {
                MemDBTable table = getProvider().GetMemDBTable(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_GROUPCONTACT));
                if (table == null)
                    return;
                MemDBRecord record = table.GetRecordBySuid(suidInt);
                if (record == null)
                    return;

                recordID = (int)record.LUID;
            }

            if (recordID == -1)
                return;


            if (_supportDirectSendAction)
            {
                getParent().SendActionToPhoneImmediately_forGroup(PhoneActionType.Delete, (uint)recordID, _actionResultHandler);
            }
            else
            {
                getParent().phoneActionBuffer2nd.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)recordID));
            }

            // Removal uses the record ID as the key, which matches how creates are cached.
            getParent()._groupList.Remove(recordID);

            _requestCount++;
        }

        /// <summary>
        /// Empties the whole group-relation table through DeleteTable when groups are supported.
        /// </summary>
        public override void initGroupMemebers()
        {
            if (!_supportGroup) return;
            MemDBTable table = getProvider().GetMemDBTable(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_GROUPCONTACT_RELATION));
            if (table == null)
                return;
            table.DeleteTable();
        }

        /// <summary>
        /// Inserts one group-contact match through the SQL builder with an empty SUID argument and
        /// returns its result, where -1 is the failure value checked elsewhere.
        /// </summary>
        public override int saveGroupMembers(Data.GroupMacthItem match)
        {
            return getSqlBuilder().InsertData(null, match, getProvider(), "");
        }

        /// <summary>
        /// Main local-change scan. It runs the group pass first so _dicChangedGroupNameForPhone is
        /// refreshed before contacts are checked. It then classifies each filtered contact record
        /// as new or existing and reports deletes at the end.
        /// </summary>
        public override void FindLocalChanges(int iSequence, int iTicketCount)
        {
            DebugPrint("FindLocalChanges");
            // The total spans both tables so one progress range covers both passes. For example,
            // 100 contacts and 5 groups give 105: the groups report 1 to 5 and the contacts 6 to
            // 105.
            int contactCountTotal = GetLocalItemCountAtMemDB(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_CONTACT));

            int iCurrent = 0;
            if (_supportGroup)
            {
                contactCountTotal += GetLocalItemCountAtMemDB(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_GROUPCONTACT));
                FindLocalChange_forGroup(iSequence, ref iCurrent, contactCountTotal);
            }

            // Saved as the baseline for the create limit in ApplyChangeDataCU_forContact; it
            // includes group rows when groups are supported.
            _phonePrevItemCount = contactCountTotal;

            List<string> sList = null; 
            // Unlike the group pass, this list persists across the loop and collects every SUID
            // that checkCondition flags as deleted.
            List<string> deleteListN = null;

            //for add change
            MemDBTable table = getProvider().GetMemDBTable(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_CONTACT));
            MemDBRecord record = table.LoadFirstRecord();
            while (record != null)
            {
                if (getSyncCancel())
                    break;


                if (!checkCondition(record, ref deleteListN))
                {
                    record = table.LoadNextRecord();
                    continue;
                }

                string sUID = record.GetField("SUID").ToString();
                if (sList == null) sList = new List<string>();
                sList.Add(sUID);

                // The URI is last name plus first name with no separator.
                string dispName = GetItemUri(record);
                ItemMetadata existingItem;
                // When no metadata exists for this SUID, the record is reported as an insert.
                if (!getMeta().TryGetItemContact(sUID, out existingItem)) //is not Exist
                {
                    PhonebookItem phitem = getSqlBuilder().GetContact(record);

                    DateTime createDateTime = new DateTime();
                    string sHash = null;
                    // With last-modified support the phone's own timestamp is used and no hash is
                    // computed. Otherwise the current time and a content hash are used, and the
                    // hash includes group membership when groups are supported.
                    if (_supportLastModified)
                    {
                        createDateTime = phitem.LastModificationTime;
                    }
                    else
                    {
                        createDateTime = System.DateTime.Now;
                        if (_supportGroup)
                        {
                            sHash = GetHashString_withGroup(record, record.GetField("ID").ToString());
                        }
                        else
                        {
                            sHash = GetHashString(record);
                        }
                    }

                    // Outlook sync takes the mobile number from the parsed item, choosing the
                    // lowest type. Other sync types read the TEL_NUM_0 field directly.
                    if (_enSyncType == SYNC_TYPE.Outlook_Contact)
                    {
                        getParent().setInsertMeta_forContact(sUID, dispName, GetMobileNumber(phitem), GetEmailAddress(record), GetMessengerAddress(record), createDateTime, sHash, phitem);
                    }
                    else
                    {
                        getParent().setInsertMeta_forContact(sUID, dispName, GetMobileNumber(record), GetEmailAddress(record), GetMessengerAddress(record), createDateTime, sHash, phitem);
                    }
                }
                else //same Uri
                {
                    string sHash = string.Empty;
                    bool bAlreadySync = false;
                    // With sync history on, bAlreadySync stays false, so every matched record is
                    // reported as an update.
                    if (!_supportSyncHistory)
                    {
                        // A record counts as already synced when its last-modified field is null,
                        // equals _lastModifiedUnchange, or equals the stored LastWriteTimeUtc.
                        if (_supportLastModified)
                        {
                            // check null for many time challenged sync
                            if (record.GetField(_lastModifiedFieldName) == null)
                            {
                                bAlreadySync = true;
                            }
                            else if ((DateTime)record.GetField(_lastModifiedFieldName) == _lastModifiedUnchange)
                            {
                                bAlreadySync = true;
                            }
                            else if ((DateTime)record.GetField(_lastModifiedFieldName) == existingItem.LastWriteTimeUtc)
                            {
                                bAlreadySync = true;
                            }
                        }
                        else
                        {
                            if (_supportGroup)
                            {
                                sHash = GetHashString_withGroup(record, record.GetField("ID").ToString());
                            }
                            else
                            {
                                sHash = GetHashString(record);
                            }
                            // In hash mode an unchanged hash means the record is already synced.
                            bAlreadySync = sHash.Equals(existingItem.Hash);
                        }
                    }

                    // The parent's copy of the contact gets its group list attached so the
                    // group-name check below can inspect it.
                    ItemContactMetadata citem = existingItem as ItemContactMetadata;
                    PhonebookItem phitem = getParent().GetPhonebookItem(citem.Suid);
                    this.getContactGroups(phitem);

                    // An already-synced record is still updated when first-to-phone custom sync
                    // lists its SUID, or when one of its groups was renamed.
                    bool bNeedUpdate = true;
                    if (bAlreadySync)
                    {
                        bNeedUpdate = false;
                        if ((GetbToPhoneSyncFirst()) && (GetlstFirstCustomSyncSuid().Count > 0))
                        {
                            List<string> lstFirstCustomSyncSuid = GetlstFirstCustomSyncSuid();
                            if (lstFirstCustomSyncSuid.Exists(item => item == existingItem.Suid))
                                bNeedUpdate = true;
                        }

                        if (!bNeedUpdate && IsGroupNameChanged(phitem.Groups))
                            bNeedUpdate = true;
                    }

                    if (bNeedUpdate)
                    {
                        // The update timestamp is the record's last-modified value when supported,
                        // otherwise now. sHash stays empty unless hash mode computed it.
                        DateTime createDateTime = new DateTime();
                        if (_supportLastModified)
                        {
                            createDateTime = (DateTime)record.GetField(_lastModifiedFieldName);
                        }
                        else
                        {
                            createDateTime = System.DateTime.Now;
                        }
                        getParent().setUpdateMeta(DeviceDataService.SYNC_TABLES.SYNC_CONTACT, sUID, createDateTime, sHash);
                    }
                }
                // Progress advances only for records that passed checkCondition.
                iCurrent++;
                callProgressEvent(iCurrent, contactCountTotal, iSequence);

                record = table.LoadNextRecord();
            }
            // Past the first sync-history run, deletes come one by one from the SUIDs that
            // checkCondition flagged. In every other case the full list of present SUIDs is handed
            // over in one call.
            if (_supportSyncHistory && (!_firstSyncHistory))
            {
                if (deleteListN != null && deleteListN.Count > 0)
                {
                    foreach (string item in deleteListN)
                    {
                        getParent().setDeleteMeta(DeviceDataService.SYNC_TABLES.SYNC_CONTACT, item);
                    }
                }
            }
            else
            {
                getParent().setDeleteMeta(DeviceDataService.SYNC_TABLES.SYNC_CONTACT, sList);
            }
        }

        /// <summary>
        /// Replaces phitem.Groups with the parent's group list for the contact's record ID when one
        /// is found. If that object is not a List of PhoneBookGroupItem, the as-cast leaves Groups
        /// null.
        /// </summary>
        protected void getContactGroups(Data.PhonebookItem phitem)
        {
            if(_supportGroup)
            {
                object objGroupList = getParent().FindGroupList(phitem.RecordID);
                if (null != objGroupList)
                {
                    List<Data.PhoneBookGroupItem> grouplist = objGroupList as List<Data.PhoneBookGroupItem>;
                    if (phitem.Groups == null)
                    {
                        phitem.Groups = new List<Data.PhoneBookGroupItem>();
                    }
                    phitem.Groups = grouplist;
                }
            }
        }

        /// <summary>
        /// True only when the parent's group sync option changed and any of the given group names
        /// is a key in _dicChangedGroupNameForPhone; a null list gives false.
        /// </summary>
        private bool IsGroupNameChanged(List<Data.PhoneBookGroupItem> categories)
        {
            if (!getParent().GroupSyncOptionChanged) return false;

            if (categories == null) return false;

            foreach (Data.PhoneBookGroupItem cate in categories)
            {
                if (getParent()._dicChangedGroupNameForPhone.ContainsKey(cate.GroupName))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Decides whether a record takes part in the scan. Past the first sync-history run, a
        /// record whose SYNC_MODIFIED_TYPE is set and is neither "-1" nor "0" has its SUID added to
        /// deletedID and is excluded; for example, "2" is excluded. The record must also match the
        /// current account and two-phone mode when those apply.
        /// </summary>
        private bool checkCondition(MemDBRecord record, ref List<string> deletedID)
        {
            if (_supportSyncHistory && !_firstSyncHistory)
            {
                if (record.GetField("SYNC_MODIFIED_TYPE") != null &&
                    record.GetField("SYNC_MODIFIED_TYPE").ToString() != "-1" &&
                    record.GetField("SYNC_MODIFIED_TYPE").ToString() != "0")
                {
                    if (deletedID == null) deletedID = new List<string>();
                    deletedID.Add(record.GetField("SUID").ToString());
                    return false;
                }
            }
            // Only the account side is trimmed; SYNCACCOUNT must equal it exactly.
            if (!string.IsNullOrEmpty(_currentAccount))
            {
                if (record.GetField("SYNCACCOUNT").ToString() != _currentAccount.Trim())
                    return false;
            }

            // On two-phone devices only records of the current mode are kept.
            if (_supportTwoPhone)
            {
                string strTwoPhoneMode = record.GetField("TWOPHONE_MODE").ToString();
                if (strTwoPhoneMode != _currentTwoPhoneMode)
                    return false;


            }
            return true;
        }

        /// <summary>
        /// Concatenates LAST_NAME and FIRST_NAME, treating a missing field as empty. For example,
        /// "Lee" and "Ann" give "LeeAnn".
        /// </summary>
        public string GetItemUri(MemDBRecord record)
        {
            string lastName = record.GetField("LAST_NAME") == null ? string.Empty : record.GetField("LAST_NAME").ToString();
            string fisrtName = record.GetField("FIRST_NAME") == null ? string.Empty : record.GetField("FIRST_NAME").ToString();
            return lastName + fisrtName;
        }

        /// <summary>
        /// Picks the number whose Type value is lowest, starting from the TEL_TYPE_MAX sentinel.
        /// The comparison is strict, so on ties the first one wins. The result is empty when no
        /// number has a Type below the maximum.
        /// </summary>
        private string GetMobileNumber(PhonebookItem item)
        {
            TelNumbers mobileTel = new TelNumbers();
            mobileTel.Type = TelNumbers.TEL_TYPE.TEL_TYPE_MAX;
            mobileTel.Value = string.Empty;

            foreach (TelNumbers num in item.TelNum)
            {
                if (num.Type < mobileTel.Type)
                {
                    mobileTel = num;
                }
            }
            return mobileTel.Value;
        }

        /// <summary>
        /// Returns TEL_NUM_0 only when TEL_COUNT parses to more than zero. For example, "2" returns
        /// the first number, while null or "" returns empty. The casts require TEL_COUNT to be
        /// stored as a string.
        /// </summary>
        public string GetMobileNumber(MemDBRecord record)
        {
            int count = 0;
            if (record.GetField("TEL_COUNT") != null)
            {
                count = string.IsNullOrEmpty((string)record.GetField("TEL_COUNT")) ? 0 : int.Parse((string)record.GetField("TEL_COUNT"));
            }

            string name = "TEL_NUM_" + "0";
            if (count > 0)
            {
                if (record.GetField(name) == null)
                    return string.Empty;
                return record.GetField(name).ToString();
            }


            return string.Empty;
        }

        /// <summary>
        /// Only the first email slot is read; a missing field gives an empty string.
        /// </summary>
        public string GetEmailAddress(MemDBRecord record)
        {
            string name = "EMAIL_ADDR_" + "0";
            string email = record.GetField(name) == null ? string.Empty : record.GetField(name).ToString();
            return email;
        }
        /// <summary>
        /// Same first-slot rule as email, for MESSENGER_ID_0.
        /// </summary>
        public string GetMessengerAddress(MemDBRecord record)
        {
            string name = "MESSENGER_ID_" + "0";
            string email = record.GetField(name) == null ? string.Empty : record.GetField(name).ToString();
            return email;
        }

        /// <summary>
        /// Builds the outgoing payload for one contact. It loads the record by SUID, converts it,
        /// attaches the parent's group list and wraps it with the URI, mobile, email and messenger
        /// values already on the metadata. Old data rides along as OldContact. The method returns
        /// null when the metadata is not contact metadata or the table or record is missing.
        /// </summary>
        public override object LoadChangeData_forContact(ItemMetadata item, uint suid)
        {
            ItemContactMetadata contactMeta = item as ItemContactMetadata;
            if (contactMeta == null)
                return null;

            MemDBTable table = getProvider().GetMemDBTable(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_CONTACT));
            if (table == null)
                return null;

            MemDBRecord record = table.GetRecordBySuid(suid);
            if (record == null)
                return null;

            Data.PhonebookItem phitem = getSqlBuilder().GetContact(record);
            if (phitem == null) return null;
            if (_supportGroup)
            {
                object objGroupList = getParent().FindGroupList(phitem.RecordID);

                if (null != objGroupList)
                {
                    List<Data.PhoneBookGroupItem> grouplist = objGroupList as List<Data.PhoneBookGroupItem>;
                    if (phitem.Groups == null)
                    {
                        phitem.Groups = new List<Data.PhoneBookGroupItem>();
                    }
                    phitem.Groups = grouplist;
                }
            }

            TransferContactMechanism tm = new TransferContactMechanism(phitem, contactMeta.Uri, contactMeta.MobileNumberUri, contactMeta.EmailAddressUri, contactMeta.MessengerAddressUri);
            tm.OldContact = contactMeta.ItemOldData;

            return tm;
            
        }
        /// <summary>
        /// Applies a merged contact. It updates the row by SUID first and aborts on -1. It then
        /// re-reads the record to take its LUID as InsertID, refreshes and saves group membership,
        /// and sends or queues an Update.
        /// </summary>
        public override void ApplyChangeDataMerge_forContact(ItemMetadata item, PhonebookItem updatedData)
        {
            int insertId = getSqlBuilder().UpdateData(null, updatedData, item.Suid, getProvider());
            
            if (insertId == -1)
            {
                return;
            }
            uint suidInt = 0;
            if (!uint.TryParse(item.Suid, out suidInt))
                return;
            MemDBTable table = getProvider().GetMemDBTable(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_CONTACT));
            if (table == null)
                return;
            MemDBRecord record = table.GetRecordBySuid((uint)suidInt);
            if (record == null)
                return;

            item.InsertID = record.LUID.ToString();

            // The group list is refreshed before membership rows are saved, in the same order the
            // create and update paths use.
            getParent().FindGroupList(updatedData);
            getParent().saveGroupMembers(updatedData);

            if (_supportDirectSendAction)
            {
                getParent().SendActionToPhoneImmediately(PhoneActionType.Update, (uint)record.LUID, _actionResultHandler);
            }
            else
            {
                getParent().phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)record.LUID));
            }
            _requestCount++;
        }

        /// <summary>
        /// Writes a created or updated contact. A create inserts under the device capacity limit.
        /// An update either rewrites the existing row or, past the first sync-history run,
        /// re-inserts a missing row under its original SUID. Both paths then send or queue the
        /// action.
        /// </summary>
        public override void ApplyChangeDataCU_forContact(Microsoft.Synchronization.SaveChangeAction saveAction, ItemMetadata item, object tm, object updatedData)
        {
            TransferContactMechanism tm1 = tm as TransferContactMechanism;
            if (tm1 == null)
                return;
            PhonebookItem phitem = tm1.ItemData as PhonebookItem;
            if (phitem == null) return;

            MemDBTable table = getProvider().GetMemDBTable(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_CONTACT));
            if (table == null)
                return;

            // Stamps the item with the same account and two-phone values that checkCondition
            // filters on.
            phitem.SyncAccountName = _currentAccount;
            if (_supportTwoPhone)
                phitem.TwophoneMode = _currentTwoPhoneMode;

            int insertId = -1;
            PhoneActionType ePhoneActionType = PhoneActionType.Insert;

            if (saveAction == Microsoft.Synchronization.SaveChangeAction.Create)
            {
                // Refuses creates once the baseline count plus this session's inserts reaches the
                // maximum. For example, a baseline of 995 plus 5 added against a maximum of 1000
                // is refused.
                if (_phonePrevItemCount + _phoneRealAddedCount >= _phoneMaxItemCount)
                {
                    return;
                }
                item.Suid = _unknownUri;
                // Groups are resolved before the insert, but membership is saved only after the
                // new record ID is set on phitem.
                this.getParent().FindGroupList(phitem);

                insertId = getSqlBuilder().InsertData(null, phitem, getProvider(), "");

                if (insertId == -1) return;
                DebugPrint(String.Format("New Contact ID = {0}", insertId.ToString()));
                phitem.RecordID = insertId;
                getParent().saveGroupMembers(phitem);
                _phoneRealAddedCount++;
            }
            else
            {
                uint suidInt = 0;
                if (!uint.TryParse(item.Suid, out suidInt))
                    return;
                this.getParent().FindGroupList(phitem);
                bool bInsertSpecUid = false;
                // A missing record is re-inserted with its SUID only past the first sync-history
                // run. bInsertSpecUid then skips UpdateData, because the insert already wrote the
                // data.
                MemDBRecord record = table.GetRecordBySuid((uint)suidInt);
                if (record == null)
                {
                    if (_supportSyncHistory && !_firstSyncHistory)
                    {
                        insertId = getSqlBuilder().InsertData(null, phitem, getProvider(), suidInt.ToString());
                        bInsertSpecUid = true;
                    }
                    else
                        return;
                }
                else
                {
                    insertId = (int)record.LUID;
                }

                if (insertId == -1) return;
                phitem.RecordID = insertId;
                getParent().saveGroupMembers(phitem);
                if (!bInsertSpecUid && getSqlBuilder().UpdateData(null, phitem, item.Suid, getProvider()) == -1)
                    return;
                ePhoneActionType = PhoneActionType.Update;
            }

            if (insertId == -1) return;

            item.InsertID = insertId.ToString();
            // With last-modified support the item's own timestamp is kept, so the next scan's
            // equality check matches it.
            if (_supportLastModified)
            {
                item.LastWriteTimeUtc = phitem.LastModificationTime;
            }
            else
            {
                item.LastWriteTimeUtc = System.DateTime.Now;
            }


            if (_supportDirectSendAction)
            {
                getParent().SendActionToPhoneImmediately(ePhoneActionType, (uint)insertId, _actionResultHandler);
            }
            else
            {
                getParent().phoneActionBuffer.Add(new PhoneActionArgs(ePhoneActionType, (uint)insertId));
            }
            _requestCount++;
        }

        /// <summary>
        /// Deletes a contact by resolving the record for its SUID and sending or queueing a Delete
        /// action.
        /// </summary>
        public override void ApplyChangeDataDelete_forContact(ItemMetadata item)
        {
            DateTime curTime = System.DateTime.Now;
            // Set before parsing, so the timestamp changes even when the delete aborts.
            item.LastWriteTimeUtc = curTime;

            uint suidInt = 0;
            if (!uint.TryParse(item.Suid, out suidInt))
                return;

            MemDBTable table = getProvider().GetMemDBTable(this.getTableName((DeviceDataService.SYNC_TABLES)PhoneProvider_Common.TABLE_CUSTOMCONTACT.table_CONTACT));
            if (table == null)
                return;
            int recordID = -1;
            MemDBRecord record = table.GetRecordBySuid(suidInt);
            if (record == null)
            {
                // Past the first sync-history run, a missing record is recreated as a placeholder
                // under the same SUID, and the ID returned by that insert becomes the target of
                // the Delete action.
                if (_supportSyncHistory && !_firstSyncHistory)
                {
                    PhonebookItem pbitem = new PhonebookItem();
                    pbitem.FirstName = "DeletingItem";
                    pbitem.TelNum.Add(new TelNumbers());
                    pbitem.TelNum[0].Type = TelNumbers.TEL_TYPE.TEL_TYPE_HOME;
                    pbitem.TelNum[0].Value = "1234";
                    recordID = getSqlBuilder().InsertData(null, pbitem, getProvider(), suidInt.ToString());
                }
                else
                    return;
            }
            else
            {
                string syncModifiedType = record.GetField("SYNC_MODIFIED_TYPE") == null ? "" : record.GetField("SYNC_MODIFIED_TYPE").ToString();
                // A record whose SYNC_MODIFIED_TYPE is "2" ends the delete here, with no action
                // and no count.
                if (syncModifiedType == "2")
                {
                    return;
                }
                recordID = (int)record.LUID;
            }
            if (recordID == -1)
                return;

            if (_supportDirectSendAction)
            {
                getParent().SendActionToPhoneImmediately(PhoneActionType.Delete, (uint)recordID, _actionResultHandler);
            }
            else
            {
                getParent().phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)recordID));
            }
            // Each successful delete counts once toward _requestCount.
            _requestCount++;
        }
    }
}
