/*
 * Keeps the phone's contacts and groups in step with a local OLE DB mirror database.
 * FindLocalChanges first scans group rows and then contact rows. It compares each row with the
 * stored sync metadata by last-modified time or by hash, and reports inserts and updates to the
 * parent. The SUIDs it saw are then passed to setDeleteMeta. The LoadChangeData methods read one
 * row by SUID into a transfer object. The ApplyChangeData methods write or look up the phone
 * record ID and then send the resulting Insert, Update or Delete action at once or queue it. They
 * share the parent's _groupList, _matchList and action buffers, and count each action in
 * _requestCount.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using Kies.Common.DeviceServiceLib.Interface;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Microsoft.Synchronization;
using CalleVex.Sync;
using SYNC_TABLES = Kies.Common.DeviceServiceLib.Interface.DeviceDataService.SYNC_TABLES;

namespace Kies.Plugin.SyncProviderLib
{
    /// <summary>
    /// Every method opens its own short-lived connection from _connectionString, so no connection
    /// or reader state is kept between calls; lasting state lives in the parent and in inherited
    /// counters.
    /// </summary>
    public class PhoneProvider_Contact_MirrorDB : PhoneProvider_Contact_Common
    {
        /// <summary>
        /// Shares the progress counter with FindLocalChanges through iCurrent, so group rows are
        /// counted before contact rows against one combined total. Each group row's SUID is
        /// collected and the row is passed to the parent's FindLocalChangeCommon_forGroup with the
        /// group NAME as its URI and a hash of the row.
        /// </summary>
        private void FindLocalChange_forGroup(int iSequence, ref int iCurrent, int iTotal)
        {
            if (!_supportGroup)
                return;

            DebugPrint("FindLocalChangeFromMirrorDB_forGroup");

            List<string> lstSuid = null;

            // Created on demand so the later ApplyChange methods can index and count the
            // dictionary without a null check.
            if (getParent()._groupList == null)
                getParent()._groupList = new Dictionary<int, PhoneBookGroupItem_Custom>();

            // When the group table is empty no query runs, and setDeleteMeta below still runs,
            // with a null list.
            if (GetLocalItemCount(getTableName(SYNC_TABLES.GROUP_SCHEDULE)) > 0)
            {
                using (OleDbConnection oConnection = new OleDbConnection(_connectionString))
                {
                    string strCommand = "SELECT * FROM " + getTableName(SYNC_TABLES.GROUP_SCHEDULE);

                    // checkCondition adds a "?" placeholder when an account is set, and
                    // addConditionParameters must then add its value; OLE DB placeholders are
                    // positional, so the two must stay in step.
                    strCommand += checkCondition();

                    OleDbCommand oCommand = new OleDbCommand(strCommand, oConnection);
                    addConditionParameters(oCommand);
                    oConnection.Open();
                    OleDbDataReader oReader = oCommand.ExecuteReader();
                    while (oReader.Read())
                    {
                        // On cancel the loop stops early, and only the SUIDs read so far reach
                        // setDeleteMeta.
                        if (getSyncCancel() == true)
                            break;


                        string strSuid = oReader["SUID"].ToString();
                        // The list is created on the first row, so it stays null when no row was
                        // read.
                        if (lstSuid == null)
                            lstSuid = new List<string>();
                        lstSuid.Add(strSuid);

                        string strUri = oReader["NAME"].ToString();
                        string strHash = GetHashString(oReader);

                        getParent().FindLocalChangeCommon_forGroup(strSuid, strUri, strHash, oReader["ID"].ToString(), oReader);

                        // Incremented through the ref parameter so FindLocalChanges continues the
                        // count from here.
                        iCurrent++;
                        callProgressEvent(iCurrent, iTotal, iSequence);
                    }
                    oReader.Close();
                }
            }

            // Hands the parent the group SUIDs present in the table.
            getParent().setDeleteMeta(SYNC_TABLES.GROUP_SCHEDULE, lstSuid);
        }

        /// <summary>
        /// Loads every group relation row into the parent's _matchList without an account or
        /// two-phone filter. Rows with an empty ID, PB_ID or GROUP_ID are skipped. int.Parse throws
        /// if a non-empty value is not an integer. Items are appended, so entries already in
        /// _matchList remain.
        /// </summary>
        public override void FindLocalChange_forGroupMembers()
        {
            if (!_supportGroup)
                return;

            using (OleDbConnection oConnection = new OleDbConnection(_connectionString))
            {
                string strCommand = string.Format("SELECT * FROM {0}", getTableName(SYNC_TABLES.GROUP_RELATION));
                OleDbCommand oCommand = new OleDbCommand(strCommand, oConnection);
                oConnection.Open();
                OleDbDataReader oReader = oCommand.ExecuteReader();

                while (oReader.Read())
                {
                    string strID = oReader["ID"].ToString();
                    if (string.IsNullOrEmpty(strID))
                        continue;
                    string strPBID = oReader["PB_ID"].ToString();
                    if(string.IsNullOrEmpty(strPBID))
                        continue;
                    string strGroupID = oReader["GROUP_ID"].ToString();
                    if(string.IsNullOrEmpty(strGroupID))
                        continue;
                    GroupMacthItem matchItem = new GroupMacthItem();
                    matchItem.RecordID = int.Parse(strID);
                    matchItem.PB_ID = int.Parse(strPBID);
                    matchItem.GROUP_ID = int.Parse(strGroupID);
                    getParent()._matchList.Add(matchItem);
                }
                oReader.Close();
            }
        }

        /// <summary>
        /// Reads the group row for the given SUID, builds the group through the SQL builder and
        /// wraps it in a TransferGroupMechanism. It also stores the group as the metadata's old
        /// data and URI and pushes that through SetItemInfo. Returns null when groups are
        /// unsupported or no row matches. The cast to ItemGroupMetadata throws for other metadata
        /// types.
        /// </summary>
        public override object LoadChangeData_forGroup(ItemMetadata item, uint suid)
        {
            if (!_supportGroup)
                return null;

            TransferGroupMechanism tm = null;
            using (OleDbConnection oConnection = new OleDbConnection(_connectionString))
            {
                // The SUID is a uint, so it is formatted straight into the SQL text rather than
                // passed as a parameter.
                string strCommand = string.Format("SELECT * FROM {0} where SUID={1}", getTableName(SYNC_TABLES.GROUP_SCHEDULE), suid);

                OleDbCommand oCommand = new OleDbCommand(strCommand, oConnection);
                oConnection.Open();
                OleDbDataReader oReader = oCommand.ExecuteReader();
                if (oReader.Read())
                {
                    PhoneBookGroupItem tempGroup = getSqlBuilder().GetGroup(oReader);
                    tm = new TransferGroupMechanism(tempGroup, tempGroup.GroupName);
                    tm.OldItemData = tempGroup;
                    ((ItemGroupMetadata)item).ItemOldData = tempGroup;
                    ((ItemGroupMetadata)item).Uri = tempGroup.GroupName;
                    getMeta().SetItemInfo(item);
                }

                oReader.Close();
            }
            return tm;
        }

        /// <summary>
        /// Creates or overwrites a group row from the transfer object, records the resulting phone
        /// record ID in the metadata and issues an Insert or Update action. Returns without effect
        /// when groups are unsupported, the transfer object or its data has the wrong type, the
        /// group limit is reached, or no record ID can be found or written.
        /// </summary>
        public override void ApplyChangeDataCU_forGroup(SaveChangeAction saveAction, ItemMetadata item, object tm, object updatedData)
        {
            if (!_supportGroup)
                return;

            TransferGroupMechanism tmGroup = tm as TransferGroupMechanism;
            if (tmGroup == null)
                return;

            PhoneBookGroupItem groupItem = tmGroup.ItemData as PhoneBookGroupItem;

            if (groupItem == null)
                return;

            using (OleDbConnection oConnection = new OleDbConnection(_connectionString))
            {
                oConnection.Open();
                int recordID = -1;
                // recordID stays -1 when the Suid is null or equals _unknownUri. A Suid that is
                // not an integer ends the method before anything is written.
                if (item.Suid != null && item.Suid != _unknownUri)
                {
                    if (!int.TryParse(item.Suid, out recordID))
                        return;
                }

                PhoneBookGroupItem_Custom extItem = new PhoneBookGroupItem_Custom();
                extItem.GroupItem = groupItem;
                extItem.OriginalName = groupItem.GroupName;

                // The parent adjusts the group against recordID before it is inserted or updated.
                getParent().convertValideGroup(groupItem, recordID);

                int newID = -1;
                PhoneActionType phoneAction = PhoneActionType.Insert;
                if (saveAction == SaveChangeAction.Create) //insert
                {
                    // Refuses a new group once the cached group count reaches the phone's limit;
                    // with GroupMaxItemCount 30 and 30 cached groups, nothing is inserted.
                    if (getParent()._groupList.Count >= getGroupInfo().GroupMaxItemCount)
                        return;

                    // InsertData returns the new record ID, or -1 on failure.
                    newID = getSqlBuilder().InsertData(oConnection, groupItem, getProvider());
                    if (newID == -1)
                        return;

                    groupItem.RecordID = newID;
                    // The cache is keyed by the new record ID so later lookups and deletes find
                    // the group.
                    getParent()._groupList[newID] = extItem;
                    DebugPrint("New Group ID = " + newID.ToString());

                    item.Suid = _unknownUri;
                }
                else //update (overwrite)
                {
                    // For an overwrite, the record ID comes first from the parent's cached group
                    // for this SUID and otherwise from the ID column of the group table row with a
                    // matching SUID.
                    PhoneBookGroupItem tempGroup = getParent().FindGroupItemBySUID(recordID);
                    if (tempGroup != null)
                    {
                        newID = groupItem.RecordID = tempGroup.RecordID;
                    }
                    else 
                    {
                        string strCommand = string.Format("SELECT ID FROM {0} where SUID=?", getTableName(SYNC_TABLES.GROUP_SCHEDULE));
                        OleDbCommand oCommand = new OleDbCommand(strCommand, oConnection);
                        oCommand.Parameters.AddWithValue("@SUID", item.Suid);
                        OleDbDataReader oReader = oCommand.ExecuteReader();
                        if (oReader.Read())
                        {
                            string strID = oReader["ID"].ToString();
                            newID = groupItem.RecordID = int.Parse(strID);
                        }
                        oReader.Close();
                    }
                    
                    // If neither source gave a record ID, nothing is updated.
                    if (newID == -1)
                        return;

                    if (getSqlBuilder().UpdateData(oConnection, groupItem, item.Suid, getProvider()) == -1)
                        return;

                    // Here the cache entry is keyed by recordID, the value parsed from the Suid,
                    // not by newID.
                    getParent()._groupList[recordID] = extItem;

                    phoneAction = PhoneActionType.Update;
                }

                if (newID == -1)
                    return;

                // After a write, the metadata Suid is reset to _unknownUri and InsertID carries
                // the phone record ID as text.
                item.Suid = _unknownUri;
                item.InsertID = newID.ToString();
                item.LastWriteTimeUtc = DateTime.Now;
                ((ItemGroupMetadata)item).Uri = groupItem.GroupName;

                // Group actions go either straight to the phone or into phoneActionBuffer2nd;
                // contact actions use phoneActionBuffer.
                if (_supportDirectSendAction)
                {
                    getParent().SendActionToPhoneImmediately_forGroup(phoneAction, (uint)newID, _actionResultHandler);
                }
                else
                {
                    getParent().phoneActionBuffer2nd.Add(new PhoneActionArgs(phoneAction, (uint)newID));
                }

                // Counts every action sent or queued by this provider.
                _requestCount++;
            }
        }

        /// <summary>
        /// Finds the phone record ID for a deleted group, sends or queues a Delete action and drops
        /// the group from the cache. int.Parse throws when the Suid is null or not numeric.
        /// </summary>
        public override void ApplyChangeDataDelete_forGroup(ItemMetadata item)
        {
            if (!_supportGroup)
                return;

            item.LastWriteTimeUtc = DateTime.Now;

            int actualRecordID = -1;
            // The cached group is checked first; the table is queried only when the cache has no
            // group for this SUID.
            PhoneBookGroupItem tempGroup = getParent().FindGroupItemBySUID(int.Parse(item.Suid));
            if (tempGroup != null)
            {
                actualRecordID = tempGroup.RecordID;
            }
            else 
            {
                using (OleDbConnection oConnection = new OleDbConnection(_connectionString))
                {


                    oConnection.Open();

                    item.LastWriteTimeUtc = DateTime.Now;

                    string strCommand = string.Format("SELECT ID FROM {0} where SUID=?", getTableName(SYNC_TABLES.GROUP_SCHEDULE));
                    OleDbCommand oCommand = new OleDbCommand(strCommand, oConnection);
                    oCommand.Parameters.AddWithValue("@SUID", item.Suid);
                    OleDbDataReader oReader = oCommand.ExecuteReader();
                    if (oReader.Read())
                    {
                        string strRecordID = oReader["ID"].ToString();
                        actualRecordID = int.Parse(strRecordID);
                    }

                    oReader.Close();
                }
            }
            // No matching record means no action is issued and the cache is left unchanged.
            if (actualRecordID == -1)
                return;

            if (_supportDirectSendAction)
            {
                getParent().SendActionToPhoneImmediately_forGroup(PhoneActionType.Delete, (uint)actualRecordID, _actionResultHandler);
            }
            else
            {
                getParent().phoneActionBuffer2nd.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)actualRecordID));
            }

            // The entry is removed after the action is issued, keyed by the phone record ID.
            getParent()._groupList.Remove(actualRecordID);

            _requestCount++;

        }

        /// <summary>
        /// Empties the group membership table before memberships are written again. The table name
        /// is written literally here rather than coming from getTableName.
        /// </summary>
        public override void initGroupMemebers()
        {
            if (!_supportGroup)
                return;
            using (OleDbConnection oConnection = new OleDbConnection(_connectionString))
            {
                string strCommand = "Delete * From GROUP_MEMBERS";
                OleDbCommand oCommand = new OleDbCommand(strCommand, oConnection);
                
                oConnection.Open();
                oCommand.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Inserts one membership row. Both IDs are numbers, so they are formatted straight into
        /// the SQL text. Every call returns 0.
        /// </summary>
        public override int saveGroupMembers(GroupMacthItem match)
        {
            using (OleDbConnection oConnection = new OleDbConnection(_connectionString))
            {
                string strCommand = string.Format("INSERT INTO GROUP_MEMBERS (PB_ID, GROUP_ID ) VALUES ({0}, {1})", match.PB_ID, match.GROUP_ID);
                OleDbCommand oCommand = new OleDbCommand(strCommand, oConnection);

                oConnection.Open();
                oCommand.ExecuteNonQuery();
            }
            
            return 0;
        }

        public PhoneProvider_Contact_MirrorDB(object parent, Kies.Common.DeviceServiceLib.Interface.DeviceDataService.ActionResultHandler handler) : base(parent, handler)
        {
        }
        ~PhoneProvider_Contact_MirrorDB()
        {

        }

        /// <summary>
        /// Scans the mirror for local changes, with groups first when supported and then contacts,
        /// and reports progress over their combined count. For example, 100 contact rows and 5
        /// group rows give a total of 105. Contacts missing from the metadata become inserts.
        /// Contacts present are compared by timestamp or hash and become updates when changed. At
        /// the end, setDeleteMeta receives every contact SUID seen.
        /// </summary>
        public override void FindLocalChanges(int iSequence, int iTicketCount)
        {
            DebugPrint("FindLocalChanges");

            int iTotalItemCnt = GetLocalItemCount(getTableName(SYNC_TABLES.CONTACT));
            int iCurrentItemPos = 0;

            if (_supportGroup)
            {
                iTotalItemCnt += GetLocalItemCount(getTableName(SYNC_TABLES.GROUP_SCHEDULE));
                FindLocalChange_forGroup(iSequence, ref iCurrentItemPos, iTotalItemCnt);
            }

            // ApplyChangeDataCU_forContact checks capacity against this count. When groups are
            // supported the count includes group rows, so in the example above 105 counts toward
            // the contact limit.
            _phonePrevItemCount = iTotalItemCnt;

            List<string> lstSuid = null;

            // With a zero total the contact table is not read, and setDeleteMeta receives a null
            // list.
            if (iTotalItemCnt > 0)
            {
                using (OleDbConnection oConnection = new OleDbConnection(_connectionString))
                {
                    string strCommand = "SELECT * FROM " + getTableName(SYNC_TABLES.CONTACT);
                    
                    strCommand += checkCondition();

                    OleDbCommand oCommand = new OleDbCommand(strCommand, oConnection);
                    addConditionParameters(oCommand);
                    oConnection.Open();
                    OleDbDataReader oReader = oCommand.ExecuteReader();
                    while (oReader.Read())
                    {
                        if (getSyncCancel() == true)
                            break;

                        string strSuid = oReader["SUID"].ToString();
                        if (lstSuid == null)
                            lstSuid = new List<string>();
                        lstSuid.Add(strSuid);

                        string strUri = GetItemUri(oReader);

                        ItemMetadata existingItem;
                        // A SUID with no stored metadata is a new contact.
                        if (!getMeta().TryGetItemContact(strSuid, out existingItem))
                        {
                            // Add new contact
                            PhonebookItem oContact = getSqlBuilder().GetContact(oReader);
                            DateTime oLastUpdateTime = new DateTime();
                            string strHash = null;
                            // When the phone keeps modification times, those times are stored and
                            // no hash is made. Otherwise the current time is used together with a
                            // hash of the row, including group data when groups are supported.
                            if (_supportLastModified)
                            {
                                oLastUpdateTime = oContact.LastModificationTime;
                            }
                            else
                            {
                                oLastUpdateTime = DateTime.Now;
                                if(_supportGroup)
                                    strHash = GetHashString_withGroup(oReader, oReader["ID"].ToString());
                                else
                                    strHash = GetHashString(oReader);
                            }

                            // Outlook contact sync takes the mobile number from the parsed
                            // contact's typed numbers. Other sync types take the first number
                            // column of the row.
                            if(_enSyncType == SYNC_TYPE.Outlook_Contact)
                            {
                                getParent().setInsertMeta_forContact(strSuid, strUri, GetMobileNumber(oContact), GetEmailAddress(oReader), GetMessengerAddress(oReader), oLastUpdateTime, strHash, oContact);
                            }
                            else
                            {
                                getParent().setInsertMeta_forContact(strSuid, strUri, GetMobileNumber(oReader), GetEmailAddress(oReader), GetMessengerAddress(oReader), oLastUpdateTime, strHash, oContact);
                            }
                            
                        }
                        else
                        {
                            // bFound means "unchanged". When sync history is supported, no
                            // comparison is made, bFound stays false and every existing contact is
                            // reported as updated. In the timestamp branch strHash stays empty.
                            string strHash = string.Empty;
                            bool bFound = false;
                            if (_supportSyncHistory == false)
                            {
                                // DBNull converts to an empty string, so the empty check keeps the
                                // DateTime cast off missing values. A row whose time equals
                                // _lastModifiedUnchange, or equals the stored LastWriteTimeUtc,
                                // counts as unchanged.
                                if (_supportLastModified && !string.IsNullOrEmpty(oReader[_lastModifiedFieldName].ToString()))
                                {
                                    if ((DateTime)oReader[_lastModifiedFieldName] == _lastModifiedUnchange)
                                        bFound = true;
                                    else if ((DateTime)oReader[_lastModifiedFieldName] == existingItem.LastWriteTimeUtc)
                                        bFound = true;
                                }
                                else
                                {
                                    if (_supportGroup)
                                        strHash = GetHashString_withGroup(oReader, oReader["ID"].ToString());
                                    else
                                        strHash = GetHashString(oReader);
                                    // Without usable timestamps, the row's hash is compared with
                                    // the hash stored at the last sync.
                                    bFound = strHash.Equals(existingItem.Hash);
                                }
                            }

                            // unchanged items are only updated when they belong to the first custom sync
                            bool bUpdate = !bFound;
                            // On a first sync toward the phone, an unchanged contact is still
                            // reported when its SUID is in the first custom sync list.
                            if (bFound && GetbToPhoneSyncFirst())
			                {
				                if(GetlstFirstCustomSyncSuid().Count > 0)
				                {
					                if (GetlstFirstCustomSyncSuid().Exists(item => item == existingItem.Suid))
						                bUpdate = true;
				                }
			                }


                            if (bUpdate)
                            {
                                // The update records the row's own modification time when there is
                                // one, else the current time.
                                DateTime oldLastUpdateTime = new DateTime();
                                if (_supportLastModified && !string.IsNullOrEmpty(oReader[_lastModifiedFieldName].ToString()))
                                    oldLastUpdateTime = ((DateTime)oReader[_lastModifiedFieldName]);
                                else
                                    oldLastUpdateTime = DateTime.Now;
                                
                                getParent().setUpdateMeta(SYNC_TABLES.CONTACT, strSuid, oldLastUpdateTime, strHash);
                            }
                        }


                        iCurrentItemPos++;
                        callProgressEvent(iCurrentItemPos, iTotalItemCnt, iSequence);
                    }
                    oReader.Close();
                }
            }

            // The parent compares these SUIDs with its metadata to find deleted contacts.
            getParent().setDeleteMeta(SYNC_TABLES.CONTACT, lstSuid);
        }

        /// <summary>
        /// Builds the WHERE clause shared by the group and contact scans. With an account and
        /// two-phone mode "A" it gives " WHERE SYNCACCOUNT = ? AND TWOPHONE_MODE = 'A'". With only
        /// two-phone mode it gives " WHERE TWOPHONE_MODE = 'A'". With neither it gives an empty
        /// string. Only the account is a placeholder; the mode is inlined as text.
        /// </summary>
        private string checkCondition()
        {
            string strCondition = "";
            if (!string.IsNullOrEmpty(_currentAccount))
            {
                strCondition += " WHERE SYNCACCOUNT = ?";
            }
            if (_supportTwoPhone)
            {
                if (strCondition.Contains("WHERE"))
                {
                    strCondition += string.Format(" AND ");
                }
                else
                {
                    strCondition += string.Format(" WHERE ");
                }
                strCondition += string.Format("TWOPHONE_MODE = '{0}'", _currentTwoPhoneMode);
            }
            return strCondition;
        }

        /// <summary>
        /// Supplies the value for the single placeholder checkCondition may add, trimmed of
        /// surrounding spaces, and under the same condition, so the clause and the parameter list
        /// always agree.
        /// </summary>
        private void addConditionParameters(OleDbCommand command)
        {
            if (!string.IsNullOrEmpty(_currentAccount))
            {
                command.Parameters.AddWithValue("@SYNCACCOUNT", _currentAccount.Trim());
            }
        }
                
        /// <summary>
        /// The URI is the last name followed directly by the first name with no separator, so "Lee"
        /// and "Ann" give "LeeAnn".
        /// </summary>
        public string GetItemUri(OleDbDataReader reader)
        {
            return reader["LAST_NAME"].ToString() + reader["FIRST_NAME"].ToString();
        }

        /// <summary>
        /// Returns the TEL_NUM_0 column, the first stored number, whatever the row's TEL_COUNT
        /// holds. int.Parse throws if TEL_COUNT is non-empty and not an integer.
        /// </summary>
        public string GetMobileNumber(OleDbDataReader reader)
        {
            int nCount = 0;
            if (!string.IsNullOrEmpty(reader["TEL_COUNT"].ToString()))
                nCount = int.Parse(reader["TEL_COUNT"].ToString());

            string strPrevColName = "TEL_NUM_0";
            return reader[strPrevColName].ToString();
        }

        /// <summary>
        /// Picks the number whose type has the lowest enum value below TEL_OTHER; on a tie the
        /// earlier entry wins. Returns an empty string when the list has no such number. A number
        /// typed TEL_OTHER or higher is never chosen.
        /// </summary>
        private string GetMobileNumber(PhonebookItem item)
        {
            TelNumbers comparedVal = new TelNumbers();
            comparedVal.Type = TelNumbers.TEL_TYPE.TEL_OTHER;
            comparedVal.Value = string.Empty;
            foreach (TelNumbers num in item.TelNum)
            {
                if (num.Type < comparedVal.Type)
                {
                    comparedVal = num;
                }
            }
            return comparedVal.Value;
        }

        /// <summary>
        /// Only the first e-mail column is used as the e-mail URI.
        /// </summary>
        public string GetEmailAddress(OleDbDataReader reader)
        {
            return reader["EMAIL_ADDR_0"].ToString();
        }

        /// <summary>
        /// Only the first messenger column is used as the messenger URI.
        /// </summary>
        public string GetMessengerAddress(OleDbDataReader reader)
        {
            return reader["MESSENGER_ID_0"].ToString();
        }

        /// <summary>
        /// Reads the contact row for the SUID and wraps it with the URIs stored in the metadata,
        /// along with the metadata's old data for later comparison. Returns null when the metadata
        /// is not contact metadata, no row matches, or the builder returns no contact.
        /// </summary>
        public override object LoadChangeData_forContact(ItemMetadata item, uint suid)
        {
            ItemContactMetadata itemContact = item as ItemContactMetadata;
            if (itemContact == null)
                return null;
            TransferContactMechanism tm = null;

            using (OleDbConnection oConnection = new OleDbConnection(_connectionString))
            {
                string strCommand = string.Format("SELECT TOP 1 * FROM {0} WHERE SUID = {1}", getTableName(SYNC_TABLES.CONTACT), suid);
                
                OleDbCommand oCommand = new OleDbCommand(strCommand, oConnection);

                oConnection.Open();

                OleDbDataReader oReader = oCommand.ExecuteReader();

                // Get Contact
                if (oReader.Read())
                {
                    PhonebookItem contact = getSqlBuilder().GetContact(oReader);
                    if (contact == null)
                        return null;
                    
                    // fincontact group
                    if (_supportGroup)
                    {
                        // When groups are supported, the contact's Groups are replaced by the list
                        // the parent finds for its record ID; the "as" cast yields null if that
                        // object is not a list of groups.
                        object lstGroup = getParent().FindGroupList(contact.RecordID);
                        if ( lstGroup != null)
                        {
                            List<PhoneBookGroupItem> childList = lstGroup as List<PhoneBookGroupItem>;

                            if( contact.Groups == null )
                                contact.Groups = new List<PhoneBookGroupItem>();

                            contact.Groups = childList;
                        }
                        
                    }

                    tm = new TransferContactMechanism(contact, itemContact.Uri, itemContact.MobileNumberUri, itemContact.EmailAddressUri, itemContact.MessengerAddressUri);
                    tm.OldContact = itemContact.ItemOldData;
                }

                oReader.Close();
            }

            return tm;
        }

        /// <summary>
        /// Writes merged contact data over the row with this SUID and then reads its record ID to
        /// save group memberships and issue an Update action. Any exception from the lookup or the
        /// action is written to the debug output and not rethrown, so the data update is kept even
        /// when no action follows.
        /// </summary>
        public override void ApplyChangeDataMerge_forContact(ItemMetadata item, PhonebookItem updatedData)
        {
            using (OleDbConnection oConnection = new OleDbConnection(_connectionString))
            {
                oConnection.Open();

                // update data
                int newID = getSqlBuilder().UpdateData(oConnection, updatedData, item.Suid, getProvider());

                string strCommand = string.Format("SELECT ID FROM {0} where SUID=?", getTableName(SYNC_TABLES.CONTACT));
                OleDbCommand oCommand = new OleDbCommand(strCommand, oConnection);
                oCommand.Parameters.AddWithValue("@SUID", item.Suid);

                try
                {
                        OleDbDataReader oReader = oCommand.ExecuteReader();
                        if (oReader.Read())
                        {
                            string strID = oReader["ID"].ToString();
                            item.InsertID = strID;
                            


                            getParent().FindGroupList(updatedData);
                            getParent().saveGroupMembers(updatedData);

                            if (_supportDirectSendAction)
                            {
                                getParent().SendActionToPhoneImmediately(PhoneActionType.Update, (uint)int.Parse(strID), _actionResultHandler);
                            }
                            else
                            {
                                getParent().phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Update, (uint)int.Parse(strID)));
                            }

                            _requestCount++;
                        }

                        oReader.Close();

                }
                catch (Exception e)
                {
                    DebugPrint(e.Message);
                }
            }
        }

        /// <summary>
        /// Inserts or overwrites a contact row, saves its group memberships, records the phone
        /// record ID and timestamp in the metadata, and issues the matching action. It returns
        /// early on a wrong transfer type, a full phone, or a failed insert or update.
        /// </summary>
        public override void ApplyChangeDataCU_forContact(SaveChangeAction saveAction, ItemMetadata item, object tm, object updatedData)
        {
            TransferContactMechanism tmContact = tm as TransferContactMechanism;
            if (tmContact == null)
                return;

            PhonebookItem contact = tmContact.ItemData as PhonebookItem;
            if (contact == null)
                return;
            using (OleDbConnection oConnection = new OleDbConnection(_connectionString))
            {
                oConnection.Open();

                // Tags the contact with the current account and, in two-phone mode, the current
                // mode before it is written.
                contact.SyncAccountName = _currentAccount;
                if (_supportTwoPhone)
                {
                    contact.TwophoneMode = _currentTwoPhoneMode;
                }
                int newID = -1;

                PhoneActionType actionType = PhoneActionType.Insert;
                
                if (saveAction == SaveChangeAction.Create) //insert
                {
                    // New contacts are refused once the scanned count plus the contacts added this
                    // session reaches the phone's limit; 995 + 5 against a maximum of 1000 stops
                    // the insert.
                    if (_phonePrevItemCount + _phoneRealAddedCount >= _phoneMaxItemCount)
                        return;
                    item.Suid = _unknownUri;

                    // Initialize groups
                    getParent().FindGroupList(contact);

                    newID = getSqlBuilder().InsertData(oConnection, contact, getProvider());
                    if (newID == -1)
                        return;

                    DebugPrint("New Contact ID = " + newID.ToString());
                    contact.RecordID = newID;
                    getParent().saveGroupMembers(contact);
                    // Raises the added count used in the capacity check above.
                    _phoneRealAddedCount++;
                }
                else //update (overwrite)
                {
                    // For an overwrite, the record ID is looked up by SUID. A failed lookup is
                    // only logged and leaves newID at -1. The group lookup, membership save and
                    // UpdateData call below still run before the -1 check.
                    string strCommand = string.Format("SELECT ID FROM {0} where SUID=?", getTableName(SYNC_TABLES.CONTACT));
                    OleDbCommand oCommand = new OleDbCommand(strCommand, oConnection);
                    oCommand.Parameters.AddWithValue("@SUID", item.Suid);

                    try
                    {
                        OleDbDataReader oReader = oCommand.ExecuteReader();
                        if (oReader.Read())
                        {

                            string strID = oReader["ID"].ToString();

                            newID = Int32.Parse(strID);
                        }

                        oReader.Close();
                    }
                    catch (Exception ex)
                    {
                        DebugPrint(ex.Message);
                    }

                    contact.RecordID = newID;
                    getParent().FindGroupList(contact);
                    getParent().saveGroupMembers(contact);
                    if (getSqlBuilder().UpdateData(oConnection, contact, item.Suid, getProvider()) == -1)
                        return;

                    actionType = PhoneActionType.Update;
                }

                // Without a record ID no metadata is changed and no action is issued.
                if (newID == -1)
                    return;

                item.InsertID = newID.ToString();

                // The metadata timestamp follows the phone's modification time when supported,
                // else the current time.
                if (_supportLastModified)
                {
                    item.LastWriteTimeUtc = contact.LastModificationTime;
                }
                else
                {
                    item.LastWriteTimeUtc = DateTime.Now;
                }

                // Contact actions are sent at once or queued in phoneActionBuffer for a later
                // batch.
                if (_supportDirectSendAction)
                {
                    getParent().SendActionToPhoneImmediately(actionType, (uint)newID, _actionResultHandler);
                }
                else
                {
                    getParent().phoneActionBuffer.Add(new PhoneActionArgs(actionType, (uint)newID));
                }

                _requestCount++;
            }
        }

        /// <summary>
        /// Finds the phone record ID for a deleted contact and sends or queues a Delete action.
        /// Unlike the group delete it always queries the table, since there is no contact cache.
        /// The metadata timestamp is set even when no row matches and nothing is sent.
        /// </summary>
        public override void ApplyChangeDataDelete_forContact(ItemMetadata item)
        {
            DateTime currentTime = DateTime.Now;
            item.LastWriteTimeUtc = currentTime;
       
            int actualRecordID = -1;

            using (OleDbConnection oConnection = new OleDbConnection(_connectionString))
            {

                oConnection.Open();
                string strCommand = string.Format("SELECT ID FROM {0} where SUID=?", getTableName(SYNC_TABLES.CONTACT));
                OleDbCommand oCommand = new OleDbCommand(strCommand, oConnection);
                oCommand.Parameters.AddWithValue("@SUID", item.Suid);
                OleDbDataReader oReader = oCommand.ExecuteReader();
                if (oReader.Read())
                {
                    string strRecordID = oReader["ID"].ToString();
                    actualRecordID = int.Parse(strRecordID);
                }

                oReader.Close();
            }

            if (actualRecordID == -1)
                return;

            if (_supportDirectSendAction)
            {
                getParent().SendActionToPhoneImmediately(PhoneActionType.Delete, (uint)actualRecordID, _actionResultHandler);
            }
            else
            {
                getParent().phoneActionBuffer.Add(new PhoneActionArgs(PhoneActionType.Delete, (uint)actualRecordID));
            }
            _requestCount++;
        }




    }
}
