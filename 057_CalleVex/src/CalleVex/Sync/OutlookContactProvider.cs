/*
 * Keeps the default Outlook contacts folder in step with a phone's phonebook through the sync
 * framework's metadata store. The constructor opens Outlook over COM and resolves the Contacts and
 * Deleted Items folders. FindLocalChanges finds local changes in one of two ways: it walks every
 * Outlook item, or, when registry flags and a line count allow, it reads change lists from text
 * files. Each way stamps new or changed metadata with one tick-count version and tombstones
 * entries whose contact is gone. LoadChangeData turns an Outlook contact into a PhonebookItem to
 * send, ApplyChangeData writes incoming phonebook data back into Outlook, and CheckDuplicate pairs
 * first-sync items with existing local ones. Dispose drops the COM references and saves and closes
 * the metadata store.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.ObjectModel;
using Microsoft.Synchronization;
using System.Windows;
using System.Diagnostics;
using Microsoft.Win32;
using outlook = Microsoft.Office.Interop.Outlook;
using CalleVex.Common.Data;
using System.Text.RegularExpressions;
using CalleVex.Services.DeviceDataServiceImpl.Phonebook;
using System.Security.Cryptography;
using CalleVex.Sync;
using System.Runtime.InteropServices;
using CalleVex.Common.Util;
using System.Collections.Generic;
using AddinExpress.Outlook;
using CalleVex.Common.Resources;

namespace CalleVex.Sync
{
    /// <summary>
    /// Contact provider built on OutlookProvider. The Outlook handles (outlook, oNS, oFolder,
    /// oDeletedFolder), metadataStore, tickCount, lstFirstCustomSyncSuid and the
    /// Added/Updated/Deleted counters used here are inherited members that these methods read and
    /// update.
    /// </summary>
    public class OutlookContactProvider : OutlookProvider
    {
        /// <summary>
        /// Folder for the change lists, under the user's Personal folder. Each list file holds one
        /// contact per line, in the "%SYNBRK%"-separated layout built by GetContactsInfo and read
        /// back by GetAddInChangeInfoFromFile.
        /// </summary>
        static string _sLogFileRoot = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies";
        /// <summary>
        /// Create list. FindLocalChangesNormal rewrites it with one line for every item in the
        /// contacts folder. CheckAddedItemCount compares its line count with the folder's item
        /// count to decide whether the list can stand in for a full scan.
        /// </summary>
        static string _sFileNameC = _sLogFileRoot + "\\KiesOLCreateList.txt";
        /// <summary>
        /// Update list. A full scan deletes it and both list-based passes read it. When an EntryID
        /// appears on several lines, the parser keeps the last line.
        /// </summary>
        static string _sFileNameU = _sLogFileRoot + "\\KiesOLUpdateList.txt";
        /// <summary>
        /// Delete list. Only GetAddInChangeInfo reads it, for FindLocalChangesUseAddIn. A full scan
        /// leaves this file in place.
        /// </summary>
        static string _sFileNameD = _sLogFileRoot + "\\KiesOLDeleteList.txt";
       
        /// <summary>
        /// Profile built from the device profile. GetPhonebookItem passes every converted contact
        /// through its ConvertValidTargetItem before returning it.
        /// </summary>
        private PhonebookProfile _pbProfile;
 
        /// <summary>
        /// Setup runs in a fixed order: connect to Outlook, resolve both default folders, attach
        /// the security manager on x86, then build the phonebook profile. Each failure in the first
        /// two steps is rethrown as a plain Exception that carries a localized message.
        /// </summary>
        public OutlookContactProvider(Guid replicaId, string folderPath, string knowledgeFilePath, string metadataFilePath, string tickCountFilePath, CalleVex.Common.Interfaces.DeviceManagement.IDeviceConnection connection)
            : base(replicaId, folderPath, knowledgeFilePath, metadataFilePath, tickCountFilePath, connection)
        {
            // Tells the shared base logic that this provider handles contacts.
            _syncDataType = SyncDataType.Contact;

            DebugPrint("constructor 1");
            try
            {
                // If creating the COM application fails, the catch blocks below map the HRESULT to
                // a resource message. The caller then sees readable text instead of the raw
                // COMException.
                outlook = new outlook.ApplicationClass();
                GetOutlookMainVersion(outlook.Version);
                // The MAPI namespace is the entry point for GetDefaultFolder here and for every
                // GetItemFromID lookup later.
                oNS = outlook.GetNamespace("MAPI");
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                // Three specific COM error codes each get their own resource message. Any other
                // code is reported with its value as eight hex digits, so an ErrorCode of 255
                // shows as "0x000000FF".
                if (comEx.ErrorCode == -2146959355)
                {
                    DebugPrint(comEx.ToString());
                    throw new Exception(Res.SYN_CannotConnectOutlook);
                }
                else if (comEx.ErrorCode == unchecked((int)0x80004005))
                {
                    DebugPrint(comEx.ToString());
                    throw new Exception(Res.SYN_UnknownErrorAccessOutlook);
                }
                else if (comEx.ErrorCode == unchecked((int)0x800702E4))
                {
                    DebugPrint(comEx.ToString());
                    throw new Exception(Res.SYN_KiesUACError);
                }
                else
                {
                    DebugPrint(comEx.ToString());
                    throw new Exception(Res.SYN_ERR_CannotUse + " (" + Res.SYN_ErrorCode + " :0x" + comEx.ErrorCode.ToString("X8") + ")");
                }
            }
            catch (Exception ex)
            {
                DebugPrint(ex.ToString());
                throw new Exception(Res.SYN_ERR_CannotUse);
            }
            try
            {
                // Both folders must resolve before initialized is set. A failure on either one
                // aborts construction with the folder-load message.
                oFolder = oNS.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);
                // The Deleted Items folder is kept so that FindContactItem can treat a contact
                // moved there as missing, which turns it into a deletion during sync.
                oDeletedFolder = oNS.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderDeletedItems);

                initialized = true;
            }
            catch (Exception ex)
            {
                DebugPrint(ex.Message);
                throw new Exception(Res.SYN_FailToLoadFolder);
            }
            // A second Application instance goes to the security manager. It is connected and
            // object-model warnings are disabled only when getOSVersion reports "x86". A failure
            // there is logged, and construction still completes.
            outlookSm = new outlook.ApplicationClass();
            if (getOSVersion() == "x86")
            {
                try
                {
                    _secManager = new SecurityManager();
                    _secManager.ConnectTo(outlookSm);
                    _secManager.DisableOOMWarnings = true;
                    DebugPrint("Connect to SecurityManager successfully~");
                }
                catch (Exception e)
                {
                    DebugPrint(e.ToString());
                }
            }
            // The phonebook profile is built only after Outlook and the folders are ready. It uses
            // the inherited _deviceProfile and passes null as its second argument.
            _pbProfile = new PhonebookProfile(_deviceProfile, null);

            GetPhoneSupportField();

            DebugPrint("_secManager.ConnectTo");
        }

        /// <summary>
        /// Reads the AddInStarted DWORD under the add-in registry root. A missing value yields the
        /// default 0, a missing key yields null, and a failed read or cast leaves 0. The method
        /// therefore returns true only when the stored value is exactly 1.
        /// </summary>
        private bool IsOutlookAddInStarted()
        {
            string sRegRoot = GetAddInRegistryRoot();
            object oRegValue = null;
            int iRegValue = 0;
            try
            {
                oRegValue = Microsoft.Win32.Registry.GetValue(sRegRoot, "AddInStarted", 0);
                if (oRegValue != null)
                    iRegValue = (int)oRegValue;
            }
            catch { }

            if (iRegValue == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Reads IsFirstSync with a default of 1. A missing key, a missing value or a failed read
        /// all leave 1, so the method returns true. Only a stored value other than 1, such as the 0
        /// written after a full scan, makes it return false.
        /// </summary>
        private bool IsAddInExecuteFirst()
        {
            string sRegRoot = GetAddInRegistryRoot();
            object oRegValue = null;
            int iRegValue = 1;
            try
            {
                oRegValue = Microsoft.Win32.Registry.GetValue(sRegRoot, "IsFirstSync", 1);
                if (oRegValue != null)
                    iRegValue = (int)oRegValue;
            }
            catch { }
            if(iRegValue == 1)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Combines the two registry checks. It returns true only when AddInStarted is nonzero and
        /// IsFirstSync is not 1. For example, AddInStarted=1 with IsFirstSync=0 gives true, and
        /// AddInStarted=1 with IsFirstSync missing gives false.
        /// </summary>
        private bool IsUseAddIn()
        {
            string sRegRoot = GetAddInRegistryRoot();
            object oRegValue = null;
            int iRegValue = 0;
            try
            {
                oRegValue = Microsoft.Win32.Registry.GetValue(sRegRoot, "AddInStarted", 0);
                if (oRegValue != null)
                    iRegValue = (int)oRegValue;
            }
            catch { }
            if (iRegValue == 0)
                return false;

            int iAddInCreateFirst = 1;
            try
            {
                oRegValue = Microsoft.Win32.Registry.GetValue(sRegRoot, "IsFirstSync", 1);
                if (oRegValue != null)
                    iAddInCreateFirst = (int)oRegValue;
            }
            catch { } 
            if (iAddInCreateFirst == 1)
                return false;

            return true;
        }

        /// <summary>
        /// Checks whether the create list still describes the whole folder. It counts the
        /// CRLF-terminated lines in the file and compares that count with oFolder.Items.Count. A
        /// missing or unreadable file returns false, so FindLocalChanges falls back to the full
        /// scan.
        /// </summary>
        private bool CheckAddedItemCount()
        {
            DebugPrint("Start CheckAddedItemCount");
            int iItemCount = oFolder.Items.Count;
            StreamReader sr = null;
            try
            {
                sr = new StreamReader(_sFileNameC);
            }
            catch 
            {
                if (sr != null)
                    sr.Close();
                return false;
            }
            string text = sr.ReadToEnd();
            sr.Close();
            int iLogItemCount = 0;
            int idx = 0;
            int nextIdx;
            // Counts line terminators, not lines. For "a\r\nb\r\n" the loop finds two terminators
            // and stops when IndexOf returns -1, giving 2. A final line without CRLF is not
            // counted.
            while (true)
            {
                nextIdx = text.IndexOf("\r\n", idx);
                if (nextIdx == -1)
                    break;
                idx = nextIdx + 2;
                iLogItemCount++;
            }

            DebugPrint("   End CheckAddedItemCount");
            DebugPrint(string.Format("Item Count(Outlook/Log) : {0}/{1}", iItemCount, iLogItemCount));
            // The full scan writes a "NOCONTACT" line for each non-contact item, so right after a
            // completed scan the two counts are equal. Any items added to the folder without a
            // matching line make the counts differ, and that forces a rescan.
            if (iLogItemCount != iItemCount)
                return false;
            
            return true;
        }

        /// <summary>
        /// Builds one change-list line with six fields joined by "%SYNBRK%": EntryID, last-modified
        /// time converted to UTC in the "u" pattern, last name, first name, key phone number and
        /// key email. The incoming sInfo value is ignored and overwritten.
        /// </summary>
        private string GetContactsInfo(outlook.ContactItem contact, string sInfo)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("{0}%SYNBRK%"); //EntryID
            sb.Append("{1}%SYNBRK%"); //LastModificationTime to UTC
            sb.Append("{2}%SYNBRK%"); //LastName
            sb.Append("{3}%SYNBRK%"); //FristName
            sb.Append("{4}%SYNBRK%"); //Phonenumber
            sb.Append("{5}");         //email

            // Null names become "" so each field keeps its position. GetKeyPhoneNumber and
            // GetKeyEmailAddress return String.Empty when the contact has no number or email, so a
            // contact with nothing set still produces six fields.
            var info = new Object[] {contact.EntryID,
                                     contact.LastModificationTime.ToUniversalTime().ToString("u"),
                                     contact.LastName == null ? "" : contact.LastName,
                                     contact.FirstName == null ? "" : contact.FirstName,
                                     GetKeyPhoneNumber(contact),
                                     GetKeyEmailAddress(contact)};

            sInfo = String.Format(sb.ToString(), info);

            return sInfo;
        }

        /// <summary>
        /// Sequence 1 detects changes; any other sequence runs the manual-merge pass for the suids
        /// in lstFirstCustomSyncSuid. The list-based pass is used only when the add-in has started,
        /// IsFirstSync is not 1 and the create list's line count matches the folder. Otherwise
        /// IsFirstSync is set to 1 before the full scan, and the scan sets it back to 0 after it
        /// rewrites the list.
        /// </summary>
        protected override void FindLocalChanges(int iSequence)
        {

            if (iSequence == 1) //get info
            {
                if (IsOutlookAddInStarted() && !IsAddInExecuteFirst() && CheckAddedItemCount())
                {
                    FindLocalChangesUseAddIn2(iSequence);
                }
                else
                {
                    string sRegRoot = GetAddInRegistryRoot();
                    // Registry.SetValue stores an int as a DWORD. Setting the flag before the scan
                    // means an interrupted scan still forces a full scan next time.
                    Microsoft.Win32.Registry.SetValue(sRegRoot, "IsFirstSync", 1);
                    FindLocalChangesNormal(iSequence);
                }
            }
            else //change object
            {
                FindLocalChangesManualMerge(iSequence);
            }
        }

        /// <summary>
        /// Detects changes from the create and update lists instead of walking Outlook. The create
        /// list is expected to hold every folder item. Unknown EntryIDs get new metadata, and known
        /// ones get a new change version when their timestamp differs. The second loop tombstones
        /// metadata whose Suid is not in the create list.
        /// </summary>
        private void FindLocalChangesUseAddIn2(int iSequence)
        {
            System.Diagnostics.Trace.WriteLine("[sync test] FindLocalChangesUseAddIn2");
            Dictionary<string, AddInInfo> dicCreate = new Dictionary<string, AddInInfo>();
            Dictionary<string, AddInInfo> dicUpdate = new Dictionary<string, AddInInfo>();

            //새로 생성된 애들상보 읽어들이기 
            GetAddInChangeInfo2(dicCreate, dicUpdate);
            // One tick count is captured for the whole pass, so every creation and change found
            // here gets the same version (0, TC).
            ulong TC = this.tickCount;

            // Parse errors in the list files are rethrown by GetAddInChangeInfo2 before this try,
            // so they leave FindLocalChanges. Errors inside the loop are only logged, and the
            // tombstone pass still runs.
            try
            {
                int iCount = 0;
                //새로 생성
                Dictionary<string, object> currentHash = metadataStore.GetTemporaryHashData();
                foreach (KeyValuePair<string, AddInInfo> kvp in dicCreate)
                {
                    if (this.IsSyncCancel == true)
                        break;

                    string sEntryID = kvp.Key;
                    AddInInfo info = kvp.Value;
                    // The match key is last name and first name joined with no separator, so "Doe"
                    // and "Jane" give "DoeJane". CheckDuplicate later uses this Uri with the phone
                    // and email keys.
                    string sUri = info.LastName + info.FirstName;

                    bool bRet = currentHash.ContainsKey(sEntryID);
                    //생성일때
                    if (bRet == false)
                    {
                        // New local item: a fresh GUID-based SyncId, with the creation version
                        // also used as the change version. LastWriteTimeUtc takes the parsed list
                        // time so that later passes can compare against it.
                        ItemContactMetadata itemContact = new ItemContactMetadata();
                        itemContact.Uri = sUri;
                        itemContact.MobileNumberUri = info.MobilePhoneNumber;
                        itemContact.EmailAddressUri = info.Email1Address;
                        itemContact.IsTombstone = false;
                        itemContact.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                        itemContact.CreationVersion = new SyncVersion(0, TC);
                        itemContact.ChangeVersion = itemContact.CreationVersion;
                        itemContact.LastWriteTimeUtc = info.LastModification;
                        itemContact.Suid = sEntryID;
                        metadataStore.SetItemInfo(itemContact);
                    }
                    else //update 처리
                    {
                        AddInInfo infoUpdate = null;
                        AddInInfo infoUse = null;
                        if (dicUpdate.ContainsKey(sEntryID) == true)
                        {
                            infoUpdate = dicUpdate[sEntryID];
                            
                        }

                        if (infoUpdate == null)
                        {
                            infoUse = info;
                        }
                        else
                        {
                            // When both lists have a line for the contact, the later time wins. On
                            // a tie, the update-list line is used.
                            if (info.LastModification > infoUpdate.LastModification)
                            {
                                infoUse = info;
                            }
                            else
                            {
                                infoUse = infoUpdate;
                            }
                        }

                        ItemMetadata meta = currentHash[sEntryID] as ItemMetadata;
                        DateTime dtMetaDT = meta.LastWriteTimeUtc;
                        // Drops the sub-second part of the stored time, because the "u" text in
                        // the lists keeps whole seconds only. A stored 10:15:30.750 becomes
                        // 10:15:30, which equals a list time of 10:15:30 and does not count as a
                        // change.
                        DateTime dtMetaDT2 = new DateTime(dtMetaDT.Year, dtMetaDT.Month, dtMetaDT.Day, dtMetaDT.Hour, dtMetaDT.Minute, dtMetaDT.Second);

                        if (
                             (infoUse.LastModification != dtMetaDT2)
                             || ((lstFirstCustomSyncSuid.Count > 0) && (lstFirstCustomSyncSuid.Exists(item => item == sEntryID)))
                           )
                        {
                            meta.ChangeVersion = new SyncVersion(0, TC);
                            meta.LastWriteTimeUtc = infoUse.LastModification;
                            metadataStore.SetItemInfo(meta);
                        }
                    }

                    iCount++;
                    // Progress reports the count processed against the folder's item count.
                    // iSequence tells the listener which phase is running, and the tombstone phase
                    // below reports as iSequence + 10.
                    ProgressEventArgs args = new ProgressEventArgs(iCount, oFolder.Items.Count, iSequence);
                    this.CallFindLocalChangeEvent(args);
                } //    foreach (AddInInfo info in dicCreate.Values)
            }
            catch (Exception e)
            {
                DebugPrint(e.Message);
            }

            // A (0, 0) event marks the end of this phase.
            ProgressEventArgs pargs2 = new ProgressEventArgs(0, 0, iSequence);
            this.CallFindLocalChangeEvent(pargs2);

            // Tombstoned items are collected here and written after the loop, so the store is not
            // modified while it is being enumerated.
            List<ItemMetadata> lstMetadata = new List<ItemMetadata>();
            int iCounter = 0;

            foreach (ItemContactMetadata meta in metadataStore)
            {
                if (this.IsSyncCancel == true)
                    break;

                DebugPrint(string.Format("{0} {1} {2} {3}", meta.ItemId, meta.Suid, meta.ChangeVersion, meta.Uri));

                // A Suid missing from the create list is taken to mean the contact was deleted.
                // This pass therefore relies on the list covering the whole folder, which
                // CheckAddedItemCount checks before this path is chosen.
                bool bExist = dicCreate.ContainsKey(meta.Suid);
                if (bExist == false && meta.IsTombstone == false)
                {
                    meta.IsTombstone = true;
                    meta.ChangeVersion = new SyncVersion(0, TC);
                    lstMetadata.Add(meta);
                }

                iCounter++;

                ProgressEventArgs args = new ProgressEventArgs(iCounter, metadataStore.NumEntries, iSequence + 10);
                this.CallFindLocalChangeEvent(args);
            }

            ProgressEventArgs pargs3 = new ProgressEventArgs(0, 0, 10 + iSequence);
            this.CallFindLocalChangeEvent(pargs3);
            foreach (ItemMetadata item in lstMetadata)
            {
                metadataStore.SetItemInfo(item);
            }
        }

        /// <summary>
        /// Three-list variant of the list-based pass. It reads the create, update and delete lists,
        /// drops entries superseded by later deletes, adds metadata for new EntryIDs, bumps the
        /// change version of known ones, and tombstones the listed deletions. Unlike
        /// FindLocalChangesUseAddIn2, it does not tombstone unlisted items.
        /// </summary>
        private void FindLocalChangesUseAddIn(int iSequence)
        {
            Dictionary<string, AddInInfo> dicCreate = new Dictionary<string, AddInInfo>();
            Dictionary<string, AddInInfo> dicUpdate = new Dictionary<string, AddInInfo>();
            Dictionary<string, AddInInfo> dicDelete = new Dictionary<string, AddInInfo>();


            //새로 생성된 애들상보 읽어들이기 
            GetAddInChangeInfo(dicCreate, dicUpdate, dicDelete);
            // Must run before the loops so that a contact created or updated and then deleted is
            // not recreated. See CorrectAddInChangeInfo for the time rule.
            CorrectAddInChangeInfo(dicCreate, dicUpdate, dicDelete);

            ulong TC = this.tickCount;
            
            //새로 생성
            Dictionary<string, object> currentHash = metadataStore.GetTemporaryHashData();
            foreach (KeyValuePair<string, AddInInfo> kvp in dicCreate)
            {
                if (this.IsSyncCancel == true)
                    break;

                string sEntryID = kvp.Key;
                AddInInfo info = kvp.Value;
                // The Uri comes from the create-list line even when an update-list line replaces
                // info below, while the phone, email and time come from the replacing line.
                string sUri = info.LastName + info.FirstName;
                bool bRet = currentHash.ContainsKey(sEntryID);
                if(bRet == false)
                {
                    // A newer update-list line supplies the data for a freshly created item, so
                    // that item starts from its latest state.
                    if (dicUpdate.ContainsKey(sEntryID))
                        info = dicUpdate[sEntryID];
                    ItemContactMetadata itemContact = new ItemContactMetadata();
                    itemContact.Uri = sUri;
                    itemContact.MobileNumberUri = info.MobilePhoneNumber;
                    itemContact.EmailAddressUri = info.Email1Address;
                    itemContact.IsTombstone = false;
                    itemContact.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                    itemContact.CreationVersion = new SyncVersion(0, TC);
                    itemContact.ChangeVersion = itemContact.CreationVersion;
                    itemContact.LastWriteTimeUtc = info.LastModification;
                    itemContact.Suid = sEntryID;
                    metadataStore.SetItemInfo(itemContact);
                }
            }
            // Updates apply only to EntryIDs already in currentHash. The time is compared at
            // whole-second precision, as in FindLocalChangesUseAddIn2.
            foreach (KeyValuePair<string, AddInInfo> kvp in dicUpdate)
            {
                if (this.IsSyncCancel == true)
                    break;

                string sEntryID = kvp.Key;
                AddInInfo info = kvp.Value;

                bool bRet = currentHash.ContainsKey(sEntryID);
                if (bRet == true)
                {
                    ItemMetadata meta = currentHash[sEntryID] as ItemMetadata;
                    DateTime dtMetaDT = meta.LastWriteTimeUtc;
                    DateTime dtMetaDT2 = new DateTime(dtMetaDT.Year, dtMetaDT.Month, dtMetaDT.Day, dtMetaDT.Hour, dtMetaDT.Minute, dtMetaDT.Second);

                    if (
                         (info.LastModification != dtMetaDT2)
                         || ((lstFirstCustomSyncSuid.Count > 0) && (lstFirstCustomSyncSuid.Exists(item => item == sEntryID)))
                       )
                    {
                        meta.ChangeVersion = new SyncVersion(0, TC);
                        meta.LastWriteTimeUtc = info.LastModification;
                        metadataStore.SetItemInfo(meta);
                    }
                }
            }

            // Each deletion is looked up by Suid. Missing or already tombstoned entries are
            // skipped, and the rest get IsTombstone set and a new change version.
            foreach (KeyValuePair<string, AddInInfo> kvp in dicDelete)
            {
                if (this.IsSyncCancel == true)
                    break;

                string sEntryID = kvp.Key;
                AddInInfo info = kvp.Value;
                List<ItemMetadata> lstMetadata = new List<ItemMetadata>();
                ItemMetadata meta;
                metadataStore.TryGetItem(sEntryID, out meta);
                if ((meta != null) && (meta.IsTombstone == false))
                {
                    meta.IsTombstone = true;
                    meta.ChangeVersion = new SyncVersion(0, TC);
                    lstMetadata.Add(meta);
                }
                foreach (ItemMetadata item in lstMetadata)
                {
                    metadataStore.SetItemInfo(item);
                }
            }
        }

        /// <summary>
        /// Full scan. Every Outlook item is visited: unknown EntryIDs get new metadata, and known
        /// ones get a new change version when LastModificationTime differs exactly from the stored
        /// time. Each metadata entry is then checked with FindContactItem. When the add-in has
        /// started, the scan also rebuilds the create list so the next run can use the list-based
        /// pass.
        /// </summary>
        private void FindLocalChangesNormal(int iSequence)
        {
            ulong TC = this.tickCount;

            // Delete the existing extracted files.
            bool bMakeAddinInfo = false;

            
            if (IsOutlookAddInStarted())
            {
                bMakeAddinInfo = true;
                // The old create and update lists are removed before the rewrite. The delete list
                // is left alone.
                if (File.Exists(_sFileNameC))
                {
                    File.Delete(_sFileNameC);
                }
                if (File.Exists(_sFileNameU))
                {
                    File.Delete(_sFileNameU);
                }
            }
            StreamWriter sw = null;
            try
            { 
                int iCount = 0;

                Dictionary<string, object> currentHash = metadataStore.GetTemporaryHashData();
                outlook.ContactItem contact = null;
                string sAddInInfo = string.Empty;

                if (bMakeAddinInfo)
                    sw = File.AppendText(_sFileNameC);
                foreach (object o in oFolder.Items)
                {
                    if (this.IsSyncCancel == true)
                        break;

                    contact = o as outlook.ContactItem;
                    if(contact == null)
                    {
                        // A non-contact item still gets a "NOCONTACT" line. This keeps the line
                        // count equal to Items.Count for CheckAddedItemCount, and the parser skips
                        // these lines.
                        if (bMakeAddinInfo)
                        {
                            sAddInInfo = "NOCONTACT";
                            sw.WriteLine(sAddInInfo);
                        }
                        continue;
                    }

                    if(bMakeAddinInfo)
                    {
                        sAddInInfo = GetContactsInfo(contact , sAddInInfo);
                        sw.WriteLine(sAddInInfo);
                    }

                    // Same Uri rule as the list-based passes: last name followed by first name,
                    // with no separator.
                    string sUri = contact.LastName + contact.FirstName;
                    bool bRet = currentHash.ContainsKey(contact.EntryID);
                    // Create a temporary item.
                    if (bRet == false)
                    {
                        ItemContactMetadata itemContact = new ItemContactMetadata();
                        itemContact.Uri = sUri;
                        itemContact.MobileNumberUri = this.GetKeyPhoneNumber(contact);
                        itemContact.EmailAddressUri = this.GetKeyEmailAddress(contact);
                        itemContact.IsTombstone = false;
                        itemContact.ItemId = new SyncId(new SyncGlobalId(0, Guid.NewGuid()));
                        itemContact.CreationVersion = new SyncVersion(0, TC);
                        itemContact.ChangeVersion = itemContact.CreationVersion;
                        itemContact.LastWriteTimeUtc = contact.LastModificationTime;
                        itemContact.Suid = contact.EntryID;
                        metadataStore.SetItemInfo(itemContact);
                    }
                    else
                    {
                        ItemMetadata meta = currentHash[contact.EntryID] as ItemMetadata;
                        // This comparison is exact, unlike the whole-second comparison in the
                        // list-based passes, because both values come straight from
                        // ContactItem.LastModificationTime.
                        if (
                            (contact.LastModificationTime != meta.LastWriteTimeUtc)
                            || ((lstFirstCustomSyncSuid.Count > 0) && (lstFirstCustomSyncSuid.Exists(item => item == contact.EntryID)))
                           )
                        {
                            meta.ChangeVersion = new SyncVersion(0, TC);
                            meta.LastWriteTimeUtc = contact.LastModificationTime;
                            metadataStore.SetItemInfo(meta);
                        }
                    }

                    iCount++;

                    ProgressEventArgs args = new ProgressEventArgs(iCount, oFolder.Items.Count, iSequence);
                    this.CallFindLocalChangeEvent(args);
                } //    foreach (outlook.ContactItem contact in oFolder.Items)

                // IsFirstSync is cleared only after the loop ends without an exception. After a
                // cancel-break the list covers only part of the folder, and the count check in
                // CheckAddedItemCount then sends the next run back to a full scan.
                if (bMakeAddinInfo)
                {
                    sw.Flush();
                    string sRegRoot = GetAddInRegistryRoot();
                    Microsoft.Win32.Registry.SetValue(sRegRoot, "IsFirstSync", 0, RegistryValueKind.DWord);
                }     
            }
            catch (Exception e)
            {
                DebugPrint(e.Message);
            }
            finally
            {
                // Closes the list writer whether the loop finished, was cancelled or threw, so the
                // add-in can open the file afterwards.
                if(bMakeAddinInfo)
                    sw.Close();
            }

            ProgressEventArgs pargs2 = new ProgressEventArgs(0, 0, iSequence);
            this.CallFindLocalChangeEvent(pargs2);
            List<ItemMetadata> lstMetadata = new List<ItemMetadata>(); ;
            int iCounter = 0;
            foreach (ItemContactMetadata meta in metadataStore)
            {
                if (this.IsSyncCancel == true)
                    break;

                DebugPrint(string.Format("{0} {1} {2} {3}", meta.ItemId, meta.Suid, meta.ChangeVersion, meta.Uri));

                // FindContactItem returns null both for an unknown EntryID and for a contact moved
                // to Deleted Items, so both cases become tombstones. This costs one GetItemFromID
                // call per metadata entry.
                object o = this.FindContactItem(meta.Suid);
                if (o == null && meta.IsTombstone == false)
                {
                    meta.IsTombstone = true;
                    meta.ChangeVersion = new SyncVersion(0, TC);
                    lstMetadata.Add(meta);
                }

                iCounter++;

                ProgressEventArgs args = new ProgressEventArgs(iCounter, metadataStore.NumEntries, 10 + iSequence);
                this.CallFindLocalChangeEvent(args);

            }

            ProgressEventArgs pargs3 = new ProgressEventArgs(0, 0, 10 + iSequence);
            this.CallFindLocalChangeEvent(pargs3);
            foreach (ItemMetadata item in lstMetadata)
            {
                metadataStore.SetItemInfo(item);
            }
        }

        /// <summary>
        /// Second-sequence pass. For each suid the user chose in the first-sync merge, it gives the
        /// existing metadata a new change version and refreshes its time from Outlook. It then
        /// empties the list so later detection passes no longer force those items.
        /// </summary>
        private void FindLocalChangesManualMerge(int iSequence)
        {
            ulong TC = this.tickCount;
            bool bRet = false;
            ItemMetadata meta = null;
            
            foreach (string sItemSuid in lstFirstCustomSyncSuid)
            { 


                bRet = metadataStore.TryGetItem(sItemSuid, out meta);

                if (bRet == true)
                {
                    outlook.ContactItem contact = this.FindContactItem(sItemSuid);

                    meta.ChangeVersion = new SyncVersion(0, TC);
                    meta.LastWriteTimeUtc = contact.LastModificationTime;
                    metadataStore.SetItemInfo(meta);
                }
            }

            lstFirstCustomSyncSuid.Clear(); 
        }

        /// <summary>
        /// Loads the create, update and delete lists into the three dictionaries. A missing file
        /// leaves its dictionary unchanged.
        /// </summary>
        private void GetAddInChangeInfo(Dictionary<string, AddInInfo> dicCreate, Dictionary<string, AddInInfo> dicUpdate, Dictionary<string, AddInInfo> dicDelete)
        {
            
            GetAddInChangeInfoFromFile(_sFileNameC, dicCreate);
            GetAddInChangeInfoFromFile(_sFileNameU, dicUpdate);
            GetAddInChangeInfoFromFile(_sFileNameD, dicDelete);

        }

        /// <summary>
        /// Loads only the create and update lists. The paths are rebuilt from the Personal folder
        /// and come out equal to _sFileNameC and _sFileNameU.
        /// </summary>
        private void GetAddInChangeInfo2(Dictionary<string, AddInInfo> dicCreate, Dictionary<string, AddInInfo> dicUpdate)
        {
            string sFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\Kies";

            string sFileNameC = sFilePath + "\\KiesOLCreateList.txt";
            string sFileNameU = sFilePath + "\\KiesOLUpdateList.txt";
        
            GetAddInChangeInfoFromFile(sFileNameC, dicCreate);
            GetAddInChangeInfoFromFile(sFileNameU, dicUpdate);
        }


        /// <summary>
        /// Parses one list file into dicInfo, keyed by EntryID. Blank and "NOCONTACT" lines are
        /// skipped, missing trailing fields leave the AddInInfo defaults, and a later line for the
        /// same key replaces the earlier one. For example,
        /// "ID%SYNBRK%&lt;time&gt;%SYNBRK%Doe%SYNBRK%Jane" yields key "ID", last name "Doe" and
        /// first name "Jane", with no phone or email set.
        /// </summary>
        private void GetAddInChangeInfoFromFile(string sPath, Dictionary<string, AddInInfo> dicInfo)
        {
            string line = null;
            string[] c_answerCharacter = { "%SYNBRK%" };
            if (!File.Exists(sPath))
                return;

            DebugPrint("[OutlookAddIn] Parsing start");
            try
            {
                // FileShare.ReadWrite lets the file be read while another process still has it
                // open for writing.
                using (System.IO.Stream stm = new System.IO.FileStream(sPath, FileMode.Open, FileAccess.Read, System.IO.FileShare.ReadWrite))
                {
                    StreamReader sr = new StreamReader(stm);
                    while (true)
                    {
                        line = sr.ReadLine();
                        if (line == null)
                            break;
                        if (line == "")
                            continue;
                        if (line == "NOCONTACT")
                            continue;
                        string sKey = String.Empty;
                        AddInInfo info = new AddInInfo();
                        string[] sTemp = line.Split(c_answerCharacter, StringSplitOptions.None);
                        if (sTemp.Length > 0)
                            sKey = sTemp[0];
                        if (sTemp.Length > 1)
                        {
                            DateTime dt;
                            // A "u" value ends in Z, so TryParse with default styles returns it
                            // converted to local time, the same basis as the LastModificationTime
                            // values stored by the full scan. Unparsable text becomes
                            // DateTime.MinValue.
                            if (DateTime.TryParse(sTemp[1], out dt) == false)
                                dt = DateTime.MinValue;
                            info.LastModification = dt;
                        }
                        if(sTemp.Length > 2)
                            info.LastName = sTemp[2];
                        if(sTemp.Length > 3)
                            info.FirstName = sTemp[3];
                        if (sTemp.Length > 4)
                            info.MobilePhoneNumber = sTemp[4];
                        if (sTemp.Length > 5)
                            info.Email1Address = sTemp[5];
                        if (dicInfo.ContainsKey(sKey))
                            dicInfo[sKey] = info;
                        else 
                            dicInfo.Add(sKey, info);
                    }

                    sr.Close();
                }

                DebugPrint(String.Format("[OutlookAddIn] Parsing end Count : " + dicInfo.Count));
            }
            catch (Exception ex)
            {
                DebugPrint("Read AddInfo Fail : " + ex.ToString());
                // The exception is logged and rethrown, so a list that cannot be read stops the
                // pass instead of being treated as empty.
                throw;
            }
              
        }

        /// <summary>
        /// Drops create and update entries whose delete line is at least as recent. A create at
        /// 10:00 with a delete at 10:05 is removed. A delete at 09:00 with a create at 10:00 is
        /// kept, because the item was recreated afterwards. The dictionaries being changed are not
        /// the one being iterated, so removal inside the loop is allowed.
        /// </summary>
        private void CorrectAddInChangeInfo(Dictionary<string, AddInInfo> dicCreate, Dictionary<string, AddInInfo> dicUpdate, Dictionary<string, AddInInfo> dicDelete)
        {
            foreach (KeyValuePair<string, AddInInfo> kvpDel in dicDelete)
            {
                if (dicCreate.ContainsKey(kvpDel.Key))
                {
                    AddInInfo inDel = kvpDel.Value;
                    AddInInfo inCre = dicCreate[kvpDel.Key];
                    if (inDel.LastModification >= inCre.LastModification)
                        dicCreate.Remove(kvpDel.Key);
                    
                }
                if (dicUpdate.ContainsKey(kvpDel.Key))
                {
                    AddInInfo inDel = kvpDel.Value;
                    AddInInfo inUpd = dicUpdate[kvpDel.Key];
                    if (inDel.LastModification >= inUpd.LastModification)
                        dicUpdate.Remove(kvpDel.Key);
                }
            }

          

        }

        /// <summary>
        /// Looks up a contact by EntryID in the contacts folder's store. A lookup that throws, for
        /// example on an unknown ID, returns null. A contact whose parent is the Deleted Items
        /// folder also returns null, so moving a contact to the bin counts as deleting it.
        /// </summary>
        private outlook.ContactItem FindContactItem(string entryID)
        {
            DebugPrint(String.Format("FindContactItem: {0}", entryID));
            object o = null;

            try
            {
                o = oNS.GetItemFromID(entryID, oFolder.StoreID);
            }
            catch (Exception e)
            {
                DebugPrint(e.Message);
                return null;
            }

            outlook.ContactItem contact = (outlook.ContactItem)o;
            if (contact != null)
            {
                DebugPrint(string.Format("Name = {0},{1}", contact.FirstName, contact.LastName));
                //Delete Folder
                if (oDeletedFolder.EntryID == ((outlook.MAPIFolder)contact.Parent).EntryID)
                    return null;
            }
            return (outlook.ContactItem)o;
        }

        /// <summary>
        /// Finds a contact by first and last name with a Restrict filter, then keeps the match
        /// whose EntryID equals the one given. Single quotes are doubled so "O'Neil" becomes
        /// 'O''Neil' inside the filter, and null names are matched as empty strings.
        /// </summary>
        private outlook.ContactItem FindContactItem(string entryID, string firstName, string lastName)
        {
            outlook.ContactItem result = null;
            outlook.Items items = oFolder.Items;
            string filter = string.Format("[FirstName] = '{0}' and [LastName]= '{1}'", (firstName ?? string.Empty).Replace("'", "''"), (lastName ?? string.Empty).Replace("'", "''"));
            foreach (outlook.ContactItem c in items.Restrict(filter))
            {
                if (c.EntryID == entryID)
                {
                    result = c;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Converts an Outlook contact into a PhonebookItem. Phone numbers fill consecutive TelNum
        /// slots in a fixed order. Shortcuts are read back from user properties, addresses fill
        /// Business, Home and Other in that order, and the result passes through the profile's
        /// ConvertValidTargetItem.
        /// </summary>
        private PhonebookItem GetPhonebookItem(outlook.ContactItem c)
        {
            PhonebookItem pbItem = new PhonebookItem();
            int a = 0, ad = 0, e = 0;

            // The contact picture is exported only when SupportLastModificationTime is set. A
            // saved file switches the item to Photo_Image with that file as its thumbnail.
            if (SupportLastModificationTime)
            {
                String filename = SaveContactPicture(c);
                if (filename != null)
                {
                    pbItem.Photo_Type = PhonebookItem.Photo_Image;
                    pbItem.ThumbNailPath = filename;
                }
            }
            if (c.FirstName != null)
                pbItem.FirstName = c.FirstName;

            if (c.LastName != null)
                pbItem.LastName = c.LastName;

            if (c.MiddleName != null)
                pbItem.MiddleName = c.MiddleName;

            if (c.Suffix != null)
                pbItem.SuffixName = c.Suffix;

            if (c.Title != null)
                pbItem.TitleName = c.Title;

            if (c.NickName != null)
                pbItem.NickName = c.NickName;

            if (c.JobTitle != null)
                pbItem.JobTitle = c.JobTitle;

            // Counter a gives the next free TelNum slot, so only numbers that are present consume
            // slots. Mappings follow the code: Radio is stored as Telex, Telex as TTYTDD, and
            // TTYTDD as TDD. ApplyChangeData uses the same pairs in reverse, so these values
            // round-trip.
            if (c.MobileTelephoneNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.Mobile;
                pbItem.TelNum[a++].TelNum = NomalizeTelephoneNumber(c.MobileTelephoneNumber);
            }
            if (c.HomeTelephoneNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.LandlinePrivate;
                pbItem.TelNum[a++].TelNum = NomalizeTelephoneNumber(c.HomeTelephoneNumber);
            }
            if (c.Home2TelephoneNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.LandlinePrivate2;
                pbItem.TelNum[a++].TelNum = NomalizeTelephoneNumber(c.Home2TelephoneNumber);
            }
            if (c.BusinessTelephoneNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.LandlineBusiness;
                pbItem.TelNum[a++].TelNum = NomalizeTelephoneNumber(c.BusinessTelephoneNumber);
            }
            if (c.Business2TelephoneNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.LandlineBusiness2;
                pbItem.TelNum[a++].TelNum = NomalizeTelephoneNumber(c.Business2TelephoneNumber);
            }
            if (c.HomeFaxNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.FaxPrivate;
                pbItem.TelNum[a++].TelNum = NomalizeTelephoneNumber(c.HomeFaxNumber);
            }
            if (c.BusinessFaxNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.FaxBusiness;
                pbItem.TelNum[a++].TelNum = NomalizeTelephoneNumber(c.BusinessFaxNumber);
            }
            if (c.CarTelephoneNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.CarPhone;
                pbItem.TelNum[a++].TelNum = NomalizeTelephoneNumber(c.CarTelephoneNumber);
            }
            if (c.ISDNNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.ISDN;
                pbItem.TelNum[a++].TelNum = NomalizeTelephoneNumber(c.ISDNNumber);
            }
            // The company main number is also stored as LandlineBusiness, so a contact with both a
            // business number and a company main number yields two LandlineBusiness entries.
            if (c.CompanyMainTelephoneNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.LandlineBusiness;
                pbItem.TelNum[a++].TelNum = NomalizeTelephoneNumber(c.CompanyMainTelephoneNumber);
            }            
            if (c.RadioTelephoneNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.Telex;
                pbItem.TelNum[a++].TelNum = NomalizeTelephoneNumber(c.RadioTelephoneNumber);
            }
            // Pager, callback, telex and TTY/TDD numbers are copied as they are, without
            // NomalizeTelephoneNumber.
            if (c.PagerNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.Pager;
                pbItem.TelNum[a++].TelNum = c.PagerNumber;
            }

            if (c.CallbackTelephoneNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.Callback;
                pbItem.TelNum[a++].TelNum = c.CallbackTelephoneNumber;
            }
            if (c.TelexNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.TTYTDD;
                pbItem.TelNum[a++].TelNum = c.TelexNumber;
            }
            if (c.TTYTDDTelephoneNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.TDD;
                pbItem.TelNum[a++].TelNum = c.TTYTDDTelephoneNumber;
            }
            if (c.OtherTelephoneNumber != null)
            {
                pbItem.TelNum[a].TelType = TelNumbers.TEL_TYPE.Etc;
                pbItem.TelNum[a++].TelNum = NomalizeTelephoneNumber(c.OtherTelephoneNumber);
            }

            for (int i = 0; i < pbItem.TelNum.Length; i++)
            {
                try
                {
                    if (pbItem.TelNum[i].TelNum != "")
                    {
                        // The shortcut property name is "shortcut/", the type name, "/" and the
                        // number's digits, cut to 30 characters. For type Mobile and number
                        // 555-0100 the name is "shortcut/Mobile/5550100". For LandlineBusiness2
                        // the prefix alone is 27 characters, so only three digits remain.
                        // ApplyChangeData builds names the same way.
                        string p1 = "shortcut/" + pbItem.TelNum[i].TelType.ToString() + "/" + Regex.Replace(pbItem.TelNum[i].TelNum.ToString(), @"\D", "");

                        if (p1.Length > 30)
                        {
                            p1 = p1.Substring(0, 30);
                        }

                        // Find with custom=true searches the contact's user-defined properties,
                        // and a stored text value is converted to the int shortcut. Any failure is
                        // logged and leaves that slot's shortcut unset.
                        if (c.UserProperties.Find(p1, true) != null)
                        {
                            pbItem.TelNum[i].TelShortCut = Convert.ToInt32(c.UserProperties.Find(p1, true).Value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DebugPrint(ex.ToString());
                }
            }
            // Counter b fills Url slots: the personal home page as Home and the business home page
            // as Work.
            int b = 0;

            if (c.PersonalHomePage != null)
            {
                pbItem.Url[b].Type = NormalData.TYPE.Home;
                pbItem.Url[b++].Value = c.PersonalHomePage;
            }
            if (c.BusinessHomePage != null)
            {
                pbItem.Url[b].Type = NormalData.TYPE.Work;
                pbItem.Url[b++].Value = c.BusinessHomePage;
            }
            if (c.ManagerName != null)
                pbItem.Manager = c.ManagerName;

            // Addresses use counter ad in the order Business, Home, Other, and each block runs
            // only when that full address string is present. The combined text goes into AddrExt,
            // with CRLF replaced by spaces, only when _bSupportOnlyAddrExt is set.
            if (c.BusinessAddress != null)
            {
                pbItem.Address[ad].DomesticType = Addresses.DOMESTIC_TYPE.ADDRESS;
                pbItem.Address[ad].AddrType = NormalData.TYPE.Work;
                
                if (c.BusinessAddress != null && _bSupportOnlyAddrExt)
                {
                    pbItem.Address[ad].AddrExt = c.BusinessAddress.Replace("\r\n", " ");
                }
                if (c.BusinessAddressCity != null)
                    pbItem.Address[ad].AddrLocality = c.BusinessAddressCity;

                if (c.BusinessAddressCountry != null)
                    pbItem.Address[ad].AddrCountry = c.BusinessAddressCountry;

                if (c.BusinessAddressPostOfficeBox != null)
                    pbItem.Address[ad].AddrPobox = c.BusinessAddressPostOfficeBox;

                if (c.BusinessAddressPostalCode != null)
                    pbItem.Address[ad].AddrPostalCode = c.BusinessAddressPostalCode;

                if (c.BusinessAddressState != null)
                    pbItem.Address[ad].AddrRegion = c.BusinessAddressState;

                if (c.BusinessAddressStreet != null)
                    pbItem.Address[ad].AddrStreet = c.BusinessAddressStreet;

                ad++;
            }
            if (c.HomeAddress != null)
            {
                pbItem.Address[ad].DomesticType = Addresses.DOMESTIC_TYPE.ADDRESS;
                pbItem.Address[ad].AddrType = NormalData.TYPE.Home;
                if (c.HomeAddress != null && _bSupportOnlyAddrExt)
                {
                    pbItem.Address[ad].AddrExt = c.HomeAddress.Replace("\r\n", " "); ;
                }
                if (c.HomeAddressCity != null)
                    pbItem.Address[ad].AddrLocality = c.HomeAddressCity;

                if (c.HomeAddressCountry != null)
                    pbItem.Address[ad].AddrCountry = c.HomeAddressCountry;

                if (c.HomeAddressPostOfficeBox != null)
                    pbItem.Address[ad].AddrPobox = c.HomeAddressPostOfficeBox;

                if (c.HomeAddressPostalCode != null)
                    pbItem.Address[ad].AddrPostalCode = c.HomeAddressPostalCode;

                if (c.HomeAddressState != null)
                    pbItem.Address[ad].AddrRegion = c.HomeAddressState;

                if (c.HomeAddressStreet != null)
                    pbItem.Address[ad].AddrStreet = c.HomeAddressStreet;

                ad++;
            }
            if (c.OtherAddress != null)
            {
                pbItem.Address[ad].DomesticType = Addresses.DOMESTIC_TYPE.ADDRESS;
                pbItem.Address[ad].AddrType = NormalData.TYPE.Other;
                if (c.OtherAddress != null && _bSupportOnlyAddrExt)
                {
                    pbItem.Address[ad].AddrExt = c.OtherAddress.Replace("\r\n", " ");
                }
                if (c.OtherAddressCity != null)
                    pbItem.Address[ad].AddrLocality = c.OtherAddressCity;

                if (c.OtherAddressCountry != null)
                    pbItem.Address[ad].AddrCountry = c.OtherAddressCountry;

                if (c.OtherAddressPostOfficeBox != null)
                    pbItem.Address[ad].AddrPobox = c.OtherAddressPostOfficeBox;

                if (c.OtherAddressPostalCode != null)
                    pbItem.Address[ad].AddrPostalCode = c.OtherAddressPostalCode;

                if (c.OtherAddressState != null)
                    pbItem.Address[ad].AddrRegion = c.OtherAddressState;

                if (c.OtherAddressStreet != null)
                    pbItem.Address[ad].AddrStreet = c.OtherAddressStreet;

                ad++;
            }

            // Only one messenger address exists in Outlook, and it always goes into Messenger slot
            // 0 as Home.
            if (c.IMAddress != null)
            {
                pbItem.Messenger[0].Type = NormalData.TYPE.Home;
                pbItem.Messenger[0].Value = c.IMAddress;
            }

            // A year of 4501 or later is treated as no anniversary. ApplyChangeData writes year
            // 4501 when the phonebook has none, so that value is read back as empty.
            if (c.Anniversary.Year < 4501)
            {
                pbItem.Anniversary = c.Anniversary;
                pbItem.AnniversaryType = 0;
            }

            if (c.Birthday.Year < 4501)
            {
                pbItem.Birthday = c.Birthday;
                pbItem.BirthdayType = 0;
            }

            if (c.Spouse != null)
                pbItem.Spouse = c.Spouse;

            if (c.Department != null)
                pbItem.Department = c.Department;

            if (c.AssistantName != null)
                pbItem.AssistantName = c.AssistantName;

            if (c.AssistantTelephoneNumber != null)
                pbItem.AsisstantNumber = c.AssistantTelephoneNumber;

            if (c.OfficeLocation != null)
                pbItem.OfficeLocation = c.OfficeLocation;

            if (c.CustomerID != null)
                pbItem.CustomerID = c.CustomerID;

            if (c.Account != null)
                pbItem.Account = c.Account;
            if (c.Children != null)
                pbItem.Children = c.Children;

            // Each Outlook email that is present fills the next Email slot, and all of them are
            // typed Home.
            if (c.Email1Address != null)
            {
                pbItem.Email[e].Value = c.Email1Address;
                pbItem.Email[e++].Type = NormalData.TYPE.Home;
            }
            if (c.Email2Address != null)
            {
                pbItem.Email[e].Value = c.Email2Address;
                pbItem.Email[e++].Type = NormalData.TYPE.Home;
            }
            if (c.Email3Address != null)
            {
                pbItem.Email[e].Value = c.Email3Address;
                pbItem.Email[e++].Type = NormalData.TYPE.Home;
            }
            if (c.GovernmentIDNumber != null)
                pbItem.GovermentID = c.GovernmentIDNumber;

            if (c.Hobby != null)
                pbItem.Hobby = c.Hobby;

            if (c.Title != null)
                pbItem.TitleName = c.Title;

            if (c.Suffix != null)
                pbItem.SuffixName = c.Suffix;

            if (c.CompanyName != null)
            {
                pbItem.CompanyName = c.CompanyName;
            }

            // Reading Body can throw, and a failed read is treated as no memo.
            string s = null;
            try
            {
                s = c.Body;
            }
            catch (Exception ex)
            {
            }
            if (s != null)
                pbItem.Memo = s;
            DateTime date = c.LastModificationTime;
            pbItem.LastModificationTime = c.LastModificationTime;

            // The profile filters or adapts the item to what the target phonebook accepts before
            // it is returned.
            pbItem = _pbProfile.ConvertValidTargetItem(pbItem);
            
            return pbItem;
        }

        /// <summary>
        /// Supplies the data for an outgoing change. A newly created item is counted against the
        /// phone's capacity first. The item's metadata is then found, the Outlook contact is loaded
        /// by Suid and converted, and the result is wrapped with the matching keys and the previous
        /// snapshot. It returns null when the capacity is full or the contact cannot be loaded.
        /// </summary>
        public override object LoadChangeData(LoadChangeContext context)
        {

            // An update whose change version equals its creation version, with the same replica
            // key and tick count, has never changed since it was created here, so it is new to the
            // phone.
            if (context.ItemChange.ChangeKind == ChangeKind.Update &&
                context.ItemChange.ChangeVersion.ReplicaKey == context.ItemChange.CreationVersion.ReplicaKey &&
                context.ItemChange.ChangeVersion.TickCount == context.ItemChange.CreationVersion.TickCount)
            {
                // Capacity check: with a maximum of 1000, 998 existing items and 2 already added,
                // 998 + 2 >= 1000, so the item is removed from the metadata store and skipped.
                // Otherwise the count of items actually added goes up by one.
                if ((PhonePrevItemCount + PhoneRealAddedCount) >= PhoneMaxItemCount)
                {
                    metadataStore.DeleteItem(context.ItemChange.ItemId);
                    return null;
                }
                PhoneRealAddedCount++;
            }

            
            DebugPrint("Enter LoadChangeData Function...");
            // Find the metadata for the change.
            ItemMetadata item;
            metadataStore.TryGetItem(context.ItemChange.ItemId, out item);
            ItemContactMetadata contact = item as ItemContactMetadata;

            // Tombstoned items carry no data, so loading one is an error.
            if (item.IsTombstone == true)
            {
                throw new InvalidOperationException("Cannot load change data for a deleted item.");
            }

            // Return an item with data. 
            TransferContactMechanism result = null;

            #region Loading existing item
            outlook.ContactItem c = (outlook.ContactItem)oNS.GetItemFromID(item.Suid, oFolder.StoreID);
            if (c != null)
            {
                // 가져온 Contact Item 을 PhonebookItem 객체로 Convert
                PhonebookItem pbItem = GetPhonebookItem(c);
                // The transfer object carries the metadata's name, number and email keys, which
                // the receiving side uses for duplicate matching, plus ItemOldData so differences
                // against the last synced state can be computed.
                result = new TransferContactMechanism(pbItem, contact.Uri, contact.MobileNumberUri, contact.EmailAddressUri);
                // The mapped flag is written to the store only the first time it changes.
                if (item.MappedItem == false)
                {
                    item.MappedItem = true;
                    metadataStore.SetItemInfo(item);
                }
                result.OldContact = contact.ItemOldData;
            }
            #endregion
            DebugPrint("Leave LoadChangeData Function...");
            return result;
        }

        #region Handling local updates...

        /// <summary>
        /// Writes an incoming change into Outlook. UpdateVersionAndMergeData merges field by field
        /// into the existing contact. Non-deleted changes rewrite the whole contact, creating it if
        /// needed, and this also revives a tombstoned item when an Update arrives with a Create
        /// action. A tombstoned item otherwise deletes its Outlook contact. Counters are updated
        /// for the sync summary.
        /// </summary>
        public override void ApplyChangeData(SaveChangeAction saveAction, ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            DebugPrint("Enter ApplyChangeData Function...");
            TransferContactMechanism contactMechanism = saveChangeContext.ChangeData as TransferContactMechanism;
            int iIdx = 0;
            // Every branch marks the item as mapped, and the flag goes into the item the caller
            // passed in.
            item.MappedItem = true;

            if (saveAction == SaveChangeAction.UpdateVersionAndMergeData)
            {
                outlook.ContactItem oldContact = FindContactItem(item.Suid);
                if (oldContact != null)
                {
                PhonebookItem srcPbItem = GetPhonebookItem(oldContact);

                // Builds the field-level merge of the incoming contact onto the local one. When
                // the result is null or the contact is missing, nothing is written and control
                // drops to the end of the method.
                Dictionary<string, string> mergedSrcTarget = PhonebookItem.GetMergeItemSource2Target(contactMechanism.Contact.GetDataDictionary(), srcPbItem.GetDataDictionary());
                if (mergedSrcTarget != null)
                {
                    GetContactItemFromDiffDic(oldContact, mergedSrcTarget);
                    oldContact.Save();
                    (item as ItemContactMetadata).ItemOldData = GetPhonebookItem(oldContact);
                    AddedCount++;
                    return;
                }
                }

            }
            else if ((change.ChangeKind != ChangeKind.Deleted && saveAction != SaveChangeAction.UpdateVersionOnly && item.IsTombstone == false) ||
                (change.ChangeKind == ChangeKind.Update && saveAction == SaveChangeAction.Create && item.IsTombstone == true))
            {
                DebugPrint("Applying changes..");
                // Clears any tombstone first, so a revived item is stored as live.
                item.IsTombstone = false;

                PhonebookItem srcPbItem = contactMechanism.Contact;
                outlook.ContactItem contact = null;
                // When the Suid is unknown or the contact sits in Deleted Items, a new contact is
                // created and counted as added. Otherwise the existing one is overwritten and
                // counted as updated.
                contact = FindContactItem(item.Suid);

                if (contact == null)
                {
                    DebugPrint("Creating new contact..");
                    contact = outlook.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olContactItem) as outlook.ContactItem;
                    DebugPrint("Created new contact..");
                    AddedCount++;
                }
                else
                {
                    UpdatedCount++;
                }
                DebugPrint("FirstName");                
                contact.FirstName = srcPbItem.FirstName;
                DebugPrint("LastName");
                contact.LastName = srcPbItem.LastName;
                DebugPrint("MiddleName");
                contact.MiddleName = srcPbItem.MiddleName;
                contact.Suffix = srcPbItem.SuffixName;
                contact.Title = srcPbItem.TitleName;
                contact.NickName = srcPbItem.NickName;
                contact.JobTitle = srcPbItem.JobTitle;
                
                // When a company list is present, its first entry supplies the department, company
                // and position. Otherwise the flat fields are used. In both cases each field is
                // written only if the phone profile supports it, and a supported JobTitle replaces
                // the value set a few steps earlier.
                if (srcPbItem.GetCompanyCount() > 0 && srcPbItem.CompanyList[0] != null)
                {
                    if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.DepartmentName.ToString()))
                    {
                        contact.Department = srcPbItem.CompanyList[0].Department;
                    }
                    if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.CompanyName.ToString()))
                    {
                        contact.CompanyName = srcPbItem.CompanyList[0].Name;
                    }
                    if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.JobTitle.ToString()))
                    {
                        contact.JobTitle = srcPbItem.CompanyList[0].Position;
                    }
                }
                else
                {
                    if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.DepartmentName.ToString()))
                    {
                        //(corporation가  s.department에 mapping되어 있으면)
                        contact.Department = srcPbItem.Department;
                    }
                    if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.CompanyName.ToString()))
                    {
                        //(corporation가 s.corpotaion에 mapping있으면)
                        contact.CompanyName = srcPbItem.CompanyName;
                    }
                    if (IsPhoneBookFieldSupport(PROFILECATEGORY_PHONEBOOK.JobTitle.ToString()))
                    {
                        //(corporation가 s.jobTitle에 mapping있으면)
                        contact.JobTitle = srcPbItem.JobTitle;
                    }  
                } 

                #region //Deleting Phone Number
                // All phone fields are cleared before the numbers are written again, so numbers
                // removed on the phone do not linger in Outlook.
                ResetOutlookTelephoneNumber(contact);           
                #endregion

                #region //Judging phone how many numbers
                Collection<string> TempPhoneNumberCollection = new Collection<string>();
                // Per-slot usage counters, not shortcuts. The value -1 means the Outlook field for
                // that type is still free, and indexes 0 to 14 map to the slots in the switch
                // below.
                int[] PhoneNumberShortCut = new int[20];
                for (iIdx = 0; iIdx < 20; iIdx++)
                {
                    PhoneNumberShortCut[iIdx] = -1;
                }

                #endregion
                DebugPrint("GetNumCount");

                #region //TelShortCut 정보Del이 되어야 저장이 됨
                // Removes every user property whose name contains "shortcut/" before the current
                // shortcuts are written. The index is 1-based. After a deletion the same index
                // points at the next property, so it advances only when nothing was deleted. For
                // example, [shortcut/A, other, shortcut/B] ends as [other].
                int DelCount = 1;

                if (contact.UserProperties.Count > 0)
                {
                    while (true)
                    {
                        try
                        {
                            if (contact.UserProperties[DelCount].Name.Contains("shortcut/"))
                            {
                                contact.UserProperties[DelCount].Delete();
                            }
                            else
                            {
                                DelCount++;
                            }
                        }
                        catch
                        {
                            DelCount++;
                        }
                        if (contact.UserProperties.Count == 0 || DelCount > contact.UserProperties.Count)
                        {
                            break;
                        }
                    }
                }

                #endregion
         
                // Each incoming number is hyphenated first. Its shortcut key and slot are then
                // chosen from its type.
                for (iIdx = 0; iIdx < srcPbItem.GetNumCount(); iIdx++)
                {
                    string strPhoneNumber = srcPbItem.TelNum[iIdx].TelNum;
                    //전화번호에 '-'를 넣어주는 작업.
                    strPhoneNumber = SyncHelper.AddHypenNumber(strPhoneNumber);
                    int strPhoneNumberShortCut = srcPbItem.TelNum[iIdx].TelShortCut;
                    string strPhoneType = "";
                    // The CELLULAR_2, HOME_VOICE and BIZ_FAX aliases are renamed to Mobile,
                    // LandlinePrivate and FaxBusiness in the shortcut key, matching the type names
                    // GetPhonebookItem uses when it reads the key back.
                    if (srcPbItem.TelNum[iIdx].TelType == TelNumbers.TEL_TYPE.CELLULAR_2)
                    {
                        strPhoneType = CalleVex.Common.Data.TelNumbers.TEL_TYPE.Mobile.ToString();
                    }
                    else if (srcPbItem.TelNum[iIdx].TelType == TelNumbers.TEL_TYPE.HOME_VOICE)
                    {
                        strPhoneType = CalleVex.Common.Data.TelNumbers.TEL_TYPE.LandlinePrivate.ToString();
                    }
                    else if (srcPbItem.TelNum[iIdx].TelType == TelNumbers.TEL_TYPE.BIZ_FAX)
                    {
                        strPhoneType = CalleVex.Common.Data.TelNumbers.TEL_TYPE.FaxBusiness.ToString();
                    }
                    else
                    {
                        strPhoneType = srcPbItem.TelNum[iIdx].TelType.ToString();
                    }

                    #region //Saving Shortcut Information using user properity
                    // -1 marks a number without a shortcut. The property is added as text and then
                    // looked up again to set its value.
                    if (strPhoneNumberShortCut != -1)
                    {
                        string p1 = "shortcut/" + strPhoneType + "/" + Regex.Replace(strPhoneNumber.ToString(), @"\D", "");

                        if (p1.Length > 30)
                        {
                            p1 = p1.Substring(0, 30);
                        }

                        contact.UserProperties.Add(p1, Microsoft.Office.Interop.Outlook.OlUserPropertyType.olText, false, "telshortcut");
                        contact.UserProperties.Find(p1, true).Value = strPhoneNumberShortCut;
                    }
                    #endregion

                    // The first number of each type takes its Outlook field, and later numbers of
                    // the same type go to the overflow list. For example, with two Mobile numbers,
                    // the first becomes MobileTelephoneNumber and the second waits in
                    // TempPhoneNumberCollection.
                    switch (srcPbItem.TelNum[iIdx].TelType)
                    {
                        case TelNumbers.TEL_TYPE.CELLULAR_2:
                        case TelNumbers.TEL_TYPE.Mobile:
                            ////MobileTelephoneNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[0] == -1)
                            {
                                contact.MobileTelephoneNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[0]++;
                            break;

                        case TelNumbers.TEL_TYPE.HOME_VOICE:
                        case TelNumbers.TEL_TYPE.LandlinePrivate:
                            ////HomeTelephoneNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[1] == -1)
                            {
                                contact.HomeTelephoneNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[1]++;
                            break;

                        case TelNumbers.TEL_TYPE.LandlinePrivate2:
                            //Home2TelephoneNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[2] == -1)
                            {
                                contact.Home2TelephoneNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[2]++;
                            break;

                        case TelNumbers.TEL_TYPE.LandlineBusiness:
                            //BusinessTelephoneNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[3] == -1)
                            {
                                contact.BusinessTelephoneNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[3]++;
                            break;

                        case TelNumbers.TEL_TYPE.LandlineBusiness2:
                            //Business2TelephoneNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[4] == -1)
                            {
                                contact.Business2TelephoneNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[4]++;
                            break;

                        case TelNumbers.TEL_TYPE.BIZ_FAX:
                        case TelNumbers.TEL_TYPE.FaxBusiness:
                            //BusinessFaxNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[5] == -1)
                            {
                                contact.BusinessFaxNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[5]++;
                            break;
                        case TelNumbers.TEL_TYPE.FaxPrivate:
                            //HomeFaxNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[6] == -1)
                            {
                                contact.HomeFaxNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[6]++;
                            break;
                        case TelNumbers.TEL_TYPE.CarPhone:
                            //CarTelephoneNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[7] == -1)
                            {
                                contact.CarTelephoneNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[7]++;
                            break;
                        case TelNumbers.TEL_TYPE.ISDN:
                            //ISDNNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[8] == -1)
                            {
                                contact.ISDNNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[8]++;
                            break;

                        case TelNumbers.TEL_TYPE.Telex:
                            //RadioTelephoneNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[9] == -1)
                            {
                                contact.RadioTelephoneNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[9]++;
                            break;
                        case TelNumbers.TEL_TYPE.Pager:
                        case TelNumbers.TEL_TYPE.BEEPER:
                            //PagerNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[10] == -1)
                            {
                                contact.PagerNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[10]++;
                            break;
                        case TelNumbers.TEL_TYPE.Callback:
                            //CallbackTelephoneNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[11] == -1)
                            {
                                contact.CallbackTelephoneNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[11]++;
                            break;
                        case TelNumbers.TEL_TYPE.TTYTDD:
                             //TelexNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[12] == -1)
                            {
                                contact.TelexNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[12]++;
                            break;
                        case TelNumbers.TEL_TYPE.TDD:
                            //TTYTDDTelephoneNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[13] == -1)
                            {
                                contact.TTYTDDTelephoneNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[13]++;
                            break;
                        case TelNumbers.TEL_TYPE.Etc:
                            //OtherTelephoneNumber가 비어있는지 Check
                            if (PhoneNumberShortCut[14] == -1)
                            {
                                contact.OtherTelephoneNumber = strPhoneNumber;
                            }
                            else
                            {
                                TempPhoneNumberCollection.Add(strPhoneNumber);
                            }
                            PhoneNumberShortCut[14]++;
                            break;
                        // Types without a dedicated field go straight to the overflow list.
                        default:
                            TempPhoneNumberCollection.Add(strPhoneNumber);
                            break;
                    }
                }
        
                DebugPrint("TempPhoneNumberCollection");
                // Each overflow number takes the first field that is still null, in the order
                // listed here. Pager, callback, telex and TTY/TDD are not in this order, and once
                // every listed field is filled, any remaining numbers are not written.
                for (iIdx = 0; iIdx < TempPhoneNumberCollection.Count; iIdx++)
                {
                    if (contact.MobileTelephoneNumber == null)
                    {
                        contact.MobileTelephoneNumber = TempPhoneNumberCollection[iIdx];
                    }
                    else if (contact.HomeTelephoneNumber == null)
                    {
                        contact.HomeTelephoneNumber = TempPhoneNumberCollection[iIdx];
                    }
                    else if (contact.Home2TelephoneNumber == null)
                    {
                        contact.Home2TelephoneNumber = TempPhoneNumberCollection[iIdx];
                    }
                    else if (contact.BusinessTelephoneNumber == null)
                    {
                        contact.BusinessTelephoneNumber = TempPhoneNumberCollection[iIdx];
                    }
                    else if (contact.Business2TelephoneNumber == null)
                    {
                        contact.Business2TelephoneNumber = TempPhoneNumberCollection[iIdx];
                    }
                    else if (contact.BusinessFaxNumber == null)
                    {
                        contact.BusinessFaxNumber = TempPhoneNumberCollection[iIdx];
                    }
                    else if (contact.HomeFaxNumber == null)
                    {
                        contact.HomeFaxNumber = TempPhoneNumberCollection[iIdx];
                    }
                    else if (contact.CarTelephoneNumber == null)
                    {
                        contact.CarTelephoneNumber = TempPhoneNumberCollection[iIdx];
                    }
                    else if (contact.ISDNNumber == null)
                    {
                        contact.ISDNNumber = TempPhoneNumberCollection[iIdx];
                    }                    
                    else if (contact.RadioTelephoneNumber == null)
                    {
                        contact.RadioTelephoneNumber = TempPhoneNumberCollection[iIdx];
                    }
                    else if (contact.OtherTelephoneNumber == null)
                    {
                        contact.OtherTelephoneNumber = TempPhoneNumberCollection[iIdx];
                    }                  
                }
                TempPhoneNumberCollection.Clear();

                #region //Deleting Home Page
                DebugPrint("Home Page");
                // Both home pages are cleared. The first non-empty Url among the first two slots
                // then becomes the business home page, and the personal home page stays empty.
                ResetOutlookHomePage(contact);  
                #endregion

                for (iIdx = 0; iIdx < 2; iIdx++)
                {
                    if (srcPbItem.Url[iIdx].Value.Length > 0 && contact.BusinessHomePage == null)
                    {
                        contact.BusinessHomePage = srcPbItem.Url[iIdx].Value;
                    }
                }
                if (srcPbItem.Messenger.Length > 0)
                {
                    contact.IMAddress = srcPbItem.Messenger[0].Value;
                }
                contact.ManagerName = srcPbItem.Manager;

                #region //Deleting Email
                ResetOutlookEmail(contact);             
                #endregion

                // Each of the first three email slots is written only when non-empty, with type
                // SMTP and a display name made of last name, space, first name, and the address in
                // parentheses.
                if (srcPbItem.Email[0].Value.Length > 0)
                {
                    contact.Email1Address = srcPbItem.Email[0].Value;
                    contact.Email1AddressType = "SMTP";
                    contact.Email1DisplayName = srcPbItem.LastName + " " + srcPbItem.FirstName + " (" + srcPbItem.Email[0].Value + ")";                    
                }
                if (srcPbItem.Email[1].Value.Length > 0)
                {
                    contact.Email2Address = srcPbItem.Email[1].Value;
                    contact.Email2AddressType = "SMTP";
                    contact.Email2DisplayName = srcPbItem.LastName + " " + srcPbItem.FirstName + " (" + srcPbItem.Email[1].Value  + ")";
                }
                if (srcPbItem.Email[2].Value.Length > 0)
                {
                    contact.Email3Address = srcPbItem.Email[2].Value;
                    contact.Email3AddressType = "SMTP";
                    contact.Email3DisplayName = srcPbItem.LastName + " " + srcPbItem.FirstName + " (" + srcPbItem.Email[2].Value + ")";                    
                }
          
                if (_sOutlookVersion == "11") //Outlook version is 2003
                {
                    // Spaces inside each name become hyphens, so the single space in FullName
                    // separates last name from first name: "Van Dyke" becomes "Van-Dyke".
                    contact.FullName = srcPbItem.LastName.Replace(" ", "-") + " " + srcPbItem.FirstName.Replace(" ", "-"); //Outlook 2003에서는 그룹을 생성하려면 FullName을 넣어주어야 한다.
                }
                // Subject is set to first name then last name, the reverse of the order used in
                // the email display names.
                contact.Subject = srcPbItem.FirstName + " " + srcPbItem.LastName;
                
                contact.GovernmentIDNumber = srcPbItem.GovermentID;
                contact.CustomerID = srcPbItem.CustomerID;
                contact.OfficeLocation = srcPbItem.OfficeLocation;
                contact.Hobby = srcPbItem.Hobby;
                contact.Spouse = srcPbItem.Spouse;
                contact.Children = srcPbItem.Children;
                contact.Account = srcPbItem.Account;
                contact.AssistantName = srcPbItem.AssistantName;
                contact.AssistantTelephoneNumber = srcPbItem.AsisstantNumber;

                contact.Body = srcPbItem.Memo;

                DebugPrint("Photo_Image");
                // The photo path is the parent of folderPath plus \Local\Photo\ and the
                // thumbnail's file name. A folderPath of C:\a\b gives C:\a\Local\Photo\<name>. Any
                // failure to attach is logged and skipped.
                if (SupportLastModificationTime)
                {
                    try
                    {
                        if (srcPbItem.Photo_Type == PhonebookItem.Photo_Image)
                        {
                            string filepath;
                            filepath = folderPath.Substring(0, folderPath.LastIndexOf("\\")) + "\\Local\\Photo\\" + ExtractFileName(srcPbItem.ThumbNailPath);
                            contact.AddPicture(filepath);
                        }
                    }
                    catch (Exception e)
                    {
                        DebugPrint(e.ToString());
                    }
                }

                // DateTime.MinValue means the phonebook has no date. Year 4501 is written instead,
                // and GetPhonebookItem reads that year back as empty.
                if (srcPbItem.Anniversary == DateTime.MinValue)
                {
                    contact.Anniversary = new DateTime(4501, 1, 1); //If don't input value, date type received to the outlook
                }
                else
                {
                    contact.Anniversary = srcPbItem.Anniversary;
                }

                if (srcPbItem.Birthday == DateTime.MinValue)
                {
                    contact.Birthday = new DateTime(4501, 1, 1); //If don't input value, date type received to the outlook
                }
                else
                {
                    contact.Birthday = srcPbItem.Birthday;
                }

                #region //Deleting Address
                // Address fields are emptied with string.Empty before the incoming addresses are
                // written.
                ResetOutlookAddress(contact);
                #endregion

                #region //Judging address type
                Collection<Addresses> TempAddrCollection = new Collection<Addresses>();
                // Counters for Work (0), Home (1) and Other (2), where -1 means unused. The first
                // address of a type fills that Outlook block. Extra addresses of the same type are
                // cloned into the overflow list, and any type that is neither Work nor Home counts
                // as Other.
                int[] AddrTypeCnt = new int[20];
                int addcount;
                for (addcount = 0; addcount < 20; addcount++)
                {
                    AddrTypeCnt[addcount] = -1;
                }
                iIdx = 0;
                for (iIdx = 0; iIdx < srcPbItem.GetAddressCount(); iIdx++)
                {
                    if (srcPbItem.Address[iIdx].AddrType == NormalData.TYPE.Work)
                    {
                        if (AddrTypeCnt[0] == -1)
                        {
                            contact.BusinessAddressStreet = srcPbItem.Address[iIdx].AddrStreet;
                            contact.BusinessAddressState = srcPbItem.Address[iIdx].AddrRegion;
                            contact.BusinessAddressCountry = srcPbItem.Address[iIdx].AddrCountry;
                            contact.BusinessAddressPostalCode = srcPbItem.Address[iIdx].AddrPostalCode;
                            contact.BusinessAddressPostOfficeBox = srcPbItem.Address[iIdx].AddrPobox;
                            contact.BusinessAddressCity = srcPbItem.Address[iIdx].AddrLocality;

                            // When the structured street is empty, the unstructured AddrExt text
                            // fills the street field.
                            if (string.IsNullOrEmpty(contact.BusinessAddressStreet))
                                contact.BusinessAddressStreet = srcPbItem.Address[iIdx].AddrExt;
                        }
                        else
                        {
                            Addresses addrTemp = (Addresses)srcPbItem.Address[iIdx].Clone();
                            TempAddrCollection.Add(addrTemp);
                        }
                        AddrTypeCnt[0] += 1;
                    }
                    else if (srcPbItem.Address[iIdx].AddrType == NormalData.TYPE.Home)
                    {
                        if (AddrTypeCnt[1] == -1)
                        {
                            contact.HomeAddressStreet = srcPbItem.Address[iIdx].AddrStreet;
                            contact.HomeAddressState = srcPbItem.Address[iIdx].AddrRegion;
                            contact.HomeAddressCountry = srcPbItem.Address[iIdx].AddrCountry;
                            contact.HomeAddressPostalCode = srcPbItem.Address[iIdx].AddrPostalCode;
                            contact.HomeAddressPostOfficeBox = srcPbItem.Address[iIdx].AddrPobox;
                            contact.HomeAddressCity = srcPbItem.Address[iIdx].AddrLocality;

                            if (string.IsNullOrEmpty(contact.HomeAddressStreet))
                                contact.HomeAddressStreet = srcPbItem.Address[iIdx].AddrExt;
                        }
                        else
                        {
                            Addresses addrTemp = (Addresses)srcPbItem.Address[iIdx].Clone();
                            TempAddrCollection.Add(addrTemp);
                        }
                        AddrTypeCnt[1] += 1;
                    }
                    else
                    {
                        if (AddrTypeCnt[2] == -1)
                        {
                            contact.OtherAddressStreet = srcPbItem.Address[iIdx].AddrStreet;
                            contact.OtherAddressState = srcPbItem.Address[iIdx].AddrRegion;
                            contact.OtherAddressCountry = srcPbItem.Address[iIdx].AddrCountry;
                            contact.OtherAddressPostalCode = srcPbItem.Address[iIdx].AddrPostalCode;
                            contact.OtherAddressPostOfficeBox = srcPbItem.Address[iIdx].AddrPobox;
                            contact.OtherAddressCity = srcPbItem.Address[iIdx].AddrLocality;

                            if (string.IsNullOrEmpty(contact.OtherAddressStreet))
                                contact.OtherAddressStreet = srcPbItem.Address[iIdx].AddrExt;
                        }
                        else
                        {
                            Addresses addrTemp = (Addresses)srcPbItem.Address[iIdx].Clone();
                            TempAddrCollection.Add(addrTemp);
                        }
                        AddrTypeCnt[2] += 1;
                    }
                }

                // Overflow addresses go to the first block whose counter is still -1. The counters
                // are not changed here, so every overflow address is written to that same block
                // and the last one wins.
                for (iIdx = 0; iIdx < TempAddrCollection.Count; iIdx++)
                {
                    if (AddrTypeCnt[0] == -1)
                    {
                        contact.BusinessAddressStreet = TempAddrCollection[iIdx].AddrStreet;
                        contact.BusinessAddressState = TempAddrCollection[iIdx].AddrRegion;
                        contact.BusinessAddressCountry = TempAddrCollection[iIdx].AddrCountry;
                        contact.BusinessAddressPostalCode = TempAddrCollection[iIdx].AddrPostalCode;
                        contact.BusinessAddressPostOfficeBox = TempAddrCollection[iIdx].AddrPobox;
                        contact.BusinessAddressCity = TempAddrCollection[iIdx].AddrLocality;
                    }
                    else if (AddrTypeCnt[1] == -1)
                    {
                        contact.HomeAddressStreet = TempAddrCollection[iIdx].AddrStreet;
                        contact.HomeAddressState = TempAddrCollection[iIdx].AddrRegion;
                        contact.HomeAddressCountry = TempAddrCollection[iIdx].AddrCountry;
                        contact.HomeAddressPostalCode = TempAddrCollection[iIdx].AddrPostalCode;
                        contact.HomeAddressPostOfficeBox = TempAddrCollection[iIdx].AddrPobox;
                        contact.HomeAddressCity = TempAddrCollection[iIdx].AddrLocality;
                    }
                    else if (AddrTypeCnt[2] == -1)
                    {
                        contact.OtherAddressStreet = TempAddrCollection[iIdx].AddrStreet;
                        contact.OtherAddressState = TempAddrCollection[iIdx].AddrRegion;
                        contact.OtherAddressCountry = TempAddrCollection[iIdx].AddrCountry;
                        contact.OtherAddressPostalCode = TempAddrCollection[iIdx].AddrPostalCode;
                        contact.OtherAddressPostOfficeBox = TempAddrCollection[iIdx].AddrPobox;
                        contact.OtherAddressCity = TempAddrCollection[iIdx].AddrLocality;
                    }
                }
                TempAddrCollection.Clear();
                #endregion

                DebugPrint("Saving...");
                // A failed save is logged only. The metadata is still refreshed from the contact
                // object below.
                try
                {
                    contact.Save();
                }
                catch (Exception e)
                {
                    DebugPrint(e.Message);
                }

                // Time and EntryID are read after saving. A newly created contact gets its EntryID
                // when it is saved, and Suid must hold it for later lookups.
                item.LastWriteTimeUtc = contact.LastModificationTime;

                item.Suid = contact.EntryID;
                (item as ItemContactMetadata).ItemOldData = GetPhonebookItem(contact);
                DebugPrint("END");
            }
            else if (item.IsTombstone == true)
            {
                // For a tombstone, the Outlook contact is deleted if it can still be found.
                // DeletedCount goes up either way.
                outlook.ContactItem c = FindContactItem(item.Suid);
                if (c != null)
                {
                    c.Delete();
                }
                DeletedCount++;
            }
            DebugPrint("Leave ApplyChangeData Function...");
        }

        /// <summary>
        /// Clears the phone fields that ApplyChangeData refills from the incoming numbers.
        /// </summary>
        private void ResetOutlookTelephoneNumber(outlook.ContactItem contact)
        {
            contact.MobileTelephoneNumber = null;
            contact.HomeTelephoneNumber = null;
            contact.Home2TelephoneNumber = null;
            contact.BusinessTelephoneNumber = null;
            contact.Business2TelephoneNumber = null;
            contact.BusinessFaxNumber = null;
            contact.HomeFaxNumber = null;
            contact.CarTelephoneNumber = null;
            contact.ISDNNumber = null;
            contact.PagerNumber = null;
            contact.RadioTelephoneNumber = null;
            contact.OtherTelephoneNumber = null;
        }

        /// <summary>
        /// Clears both home-page fields before the incoming URL is written.
        /// </summary>
        private void ResetOutlookHomePage(outlook.ContactItem contact)
        {
            contact.PersonalHomePage = null;
            contact.BusinessHomePage = null;
        }

        /// <summary>
        /// Clears address, type and display name for all three email slots so unused slots end up
        /// empty.
        /// </summary>
        private void ResetOutlookEmail(outlook.ContactItem contact)
        {
            contact.Email1Address = null;
            contact.Email1AddressType = null;
            contact.Email1DisplayName = null;

            contact.Email2Address = null;
            contact.Email2AddressType = null;
            contact.Email2DisplayName = null;

            contact.Email3Address = null;
            contact.Email3AddressType = null;
            contact.Email3DisplayName = null;
        }

        /// <summary>
        /// Uses string.Empty, not null, for every combined and structured address field of all
        /// three blocks.
        /// </summary>
        private void ResetOutlookAddress(outlook.ContactItem contact)
        {
            contact.BusinessAddress = string.Empty;
            contact.BusinessAddressStreet = string.Empty;
            contact.BusinessAddressState = string.Empty;
            contact.BusinessAddressCountry = string.Empty;
            contact.BusinessAddressPostalCode = string.Empty;
            contact.BusinessAddressPostOfficeBox = string.Empty;
            contact.BusinessAddressCity = string.Empty;

            contact.HomeAddress = string.Empty;
            contact.HomeAddressStreet = string.Empty;
            contact.HomeAddressState = string.Empty;
            contact.HomeAddressCountry = string.Empty;
            contact.HomeAddressPostalCode = string.Empty;
            contact.HomeAddressPostOfficeBox = string.Empty;
            contact.HomeAddressCity = string.Empty;

            contact.OtherAddress = string.Empty;
            contact.OtherAddressStreet = string.Empty;
            contact.OtherAddressState = string.Empty;
            contact.OtherAddressCountry = string.Empty;
            contact.OtherAddressPostalCode = string.Empty;
            contact.OtherAddressPostOfficeBox = string.Empty;
            contact.OtherAddressCity = string.Empty;
        }

        /// <summary>
        /// Applies a merge dictionary to a contact by key name. Unknown keys are ignored. The keys
        /// HomeAddress, BusinessAddress and OtherAddress write to the matching street field. Dates
        /// that fail to parse leave the existing date unchanged.
        /// </summary>
        private void GetContactItemFromDiffDic(outlook.ContactItem oldContact, Dictionary<string, string> srcDic)
        {
            foreach (KeyValuePair<string, string> kvp in srcDic)
            {
                if (kvp.Key == "FirstName")
                {
                    oldContact.FirstName = kvp.Value;
                }
                else if (kvp.Key == "LastName")
                {
                    oldContact.LastName = kvp.Value;
                }
                else if (kvp.Key == "MiddleName")
                {
                    oldContact.MiddleName = kvp.Value;
                }
                else if (kvp.Key == "Suffix")
                {
                    oldContact.Suffix = kvp.Value;
                }
                else if (kvp.Key == "Title")
                {
                    oldContact.Title = kvp.Value;
                }
                else if (kvp.Key == "NickName")
                {
                    oldContact.NickName = kvp.Value;
                }
                else if (kvp.Key == "JobTitle")
                {
                    oldContact.JobTitle = kvp.Value;
                }
                else if (kvp.Key == "Department")
                {
                    oldContact.Department = kvp.Value;
                }
                else if (kvp.Key == "CompanyName")
                {
                    oldContact.CompanyName = kvp.Value;
                }
                else if (kvp.Key == "Memo")
                {
                    oldContact.Body = kvp.Value;
                }
                else if (kvp.Key == "ManagerName")
                {
                    oldContact.ManagerName = kvp.Value;
                }
                else if (kvp.Key == "GovernmentIDNumber")
                {
                    oldContact.GovernmentIDNumber = kvp.Value;
                }
                else if (kvp.Key == "CustomerID")
                {
                    oldContact.CustomerID = kvp.Value;
                }
                else if (kvp.Key == "OfficeLocation")
                {
                    oldContact.OfficeLocation = kvp.Value;
                }
                else if (kvp.Key == "Hobby")
                {
                    oldContact.Hobby = kvp.Value;
                }
                else if (kvp.Key == "Spouse")
                {
                    oldContact.Spouse = kvp.Value;
                }
                else if (kvp.Key == "Account")
                {
                    oldContact.Account = kvp.Value;
                }
                else if (kvp.Key == "AssistantName")
                {
                    oldContact.AssistantName = kvp.Value;
                }
                else if (kvp.Key == "IMAddress")
                {
                    oldContact.IMAddress = kvp.Value;
                }
                else if (kvp.Key == "MobileTelephoneNumber")
                {
                    oldContact.MobileTelephoneNumber = kvp.Value;
                }
                else if (kvp.Key == "HomeTelephoneNumber")
                {
                    oldContact.HomeTelephoneNumber = kvp.Value;
                }
                else if (kvp.Key == "Home2TelephoneNumber")
                {
                    oldContact.Home2TelephoneNumber = kvp.Value;
                }
                else if (kvp.Key == "BusinessTelephoneNumber")
                {
                    oldContact.BusinessTelephoneNumber = kvp.Value;
                }
                else if (kvp.Key == "Business2TelephoneNumber")
                {
                    oldContact.Business2TelephoneNumber = kvp.Value;
                }
                else if (kvp.Key == "HomeFaxNumber")
                {
                    oldContact.HomeFaxNumber = kvp.Value;
                }
                else if (kvp.Key == "BusinessFaxNumber")
                {
                    oldContact.BusinessFaxNumber = kvp.Value;
                }
                else if (kvp.Key == "CarTelephoneNumber")
                {
                    oldContact.CarTelephoneNumber = kvp.Value;
                }
                else if (kvp.Key == "ISDNNumber")
                {
                    oldContact.ISDNNumber = kvp.Value;
                }
                else if (kvp.Key == "RadioTelephoneNumber")
                {
                    oldContact.RadioTelephoneNumber = kvp.Value;
                }
                else if (kvp.Key == "OtherTelephoneNumber")
                {
                    oldContact.OtherTelephoneNumber = kvp.Value;
                }
                else if (kvp.Key == "Email1Address")
                {
                    oldContact.Email1Address = kvp.Value;
                }
                else if (kvp.Key == "Email2Address")
                {
                    oldContact.Email2Address = kvp.Value;
                }
                else if (kvp.Key == "Email3Address")
                {
                    oldContact.Email3Address = kvp.Value;
                }
                else if (kvp.Key == "HomeAddress")
                {
                    oldContact.HomeAddressStreet = kvp.Value;
                }
                else if (kvp.Key == "HomeAddressCity")
                {
                    oldContact.HomeAddressCity = kvp.Value;
                }
                else if (kvp.Key == "HomeAddressCountry")
                {
                    oldContact.HomeAddressCountry = kvp.Value;
                }
                else if (kvp.Key == "HomeAddressPostalCode")
                {
                    oldContact.HomeAddressPostalCode = kvp.Value;
                }
                else if (kvp.Key == "HomeAddressPostOfficeBox")
                {
                    oldContact.HomeAddressPostOfficeBox = kvp.Value;
                }
                else if (kvp.Key == "HomeAddressState")
                {
                    oldContact.HomeAddressState = kvp.Value;
                }
                else if (kvp.Key == "HomeAddressStreet")
                {
                    oldContact.HomeAddressStreet = kvp.Value;
                }
                else if (kvp.Key == "BusinessAddress")
                {
                    oldContact.BusinessAddressStreet = kvp.Value;
                }
                else if (kvp.Key == "BusinessAddressCity")
                {
                    oldContact.BusinessAddressCity = kvp.Value;
                }
                else if (kvp.Key == "BusinessAddressCountry")
                {
                    oldContact.BusinessAddressCountry = kvp.Value;
                }
                else if (kvp.Key == "BusinessAddressPostalCode")
                {
                    oldContact.BusinessAddressPostalCode = kvp.Value;
                }
                else if (kvp.Key == "BusinessAddressPostOfficeBox")
                {
                    oldContact.BusinessAddressPostOfficeBox = kvp.Value;
                }
                else if (kvp.Key == "BusinessAddressState")
                {
                    oldContact.BusinessAddressState = kvp.Value;
                }
                else if (kvp.Key == "BusinessAddressStreet")
                {
                    oldContact.BusinessAddressStreet = kvp.Value;
                }
                else if (kvp.Key == "OtherAddress")
                {
                    oldContact.OtherAddressStreet = kvp.Value;
                }
                else if (kvp.Key == "OtherAddressCity")
                {
                    oldContact.OtherAddressCity = kvp.Value;
                }
                else if (kvp.Key == "OtherAddressCountry")
                {
                    oldContact.OtherAddressCountry = kvp.Value;
                }
                else if (kvp.Key == "OtherAddressPostalCode")
                {
                    oldContact.OtherAddressPostalCode = kvp.Value;
                }
                else if (kvp.Key == "OtherAddressPostOfficeBox")
                {
                    oldContact.OtherAddressPostOfficeBox = kvp.Value;
                }
                else if (kvp.Key == "OtherAddressState")
                {
                    oldContact.OtherAddressState = kvp.Value;
                }
                else if (kvp.Key == "OtherAddressStreet")
                {
                    oldContact.OtherAddressStreet = kvp.Value;
                }
                else if (kvp.Key == "PersonalHomePage")
                {
                    oldContact.PersonalHomePage = kvp.Value;
                }
                else if (kvp.Key == "BusinessHomePage")
                {
                    oldContact.BusinessHomePage = kvp.Value;
                }
                else if (kvp.Key == "Anniversary")
                {
                    DateTime anniversaryValue = DateTime.MinValue;
                    if (DateTime.TryParse(kvp.Value.ToString(), out anniversaryValue))
                    {
                        oldContact.Anniversary = anniversaryValue;
                    }
                }
                else if (kvp.Key == "Birthday")
                {
                    DateTime birthdayValue = DateTime.MinValue;
                    if (DateTime.TryParse(kvp.Value.ToString(), out birthdayValue))
                    {
                        oldContact.Birthday = birthdayValue;
                    }
                }
             }
        }
        #endregion
        #region Handling remote changes...

        /// <summary>
        /// Supplies the metadata for an incoming change. An unknown item gets fresh metadata
        /// carrying the remote ItemId and the sender's matching keys. A known item is loaded from
        /// the store. An item missing from the store is created, with an empty Uri when no data
        /// came with it.
        /// </summary>
        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            TransferContactMechanism contactMechanism = data as TransferContactMechanism;

            // Bitwise test, so any change kind that includes the UnknownItem flag takes this path.
            if ((change.ChangeKind & ChangeKind.UnknownItem) == ChangeKind.UnknownItem)
            {
                item = new ItemContactMetadata();
                (item as ItemContactMetadata).ItemId = change.ItemId;
                (item as ItemContactMetadata).Uri = contactMechanism.Uri;
                (item as ItemContactMetadata).MobileNumberUri = contactMechanism.MobileNumberUri;
                (item as ItemContactMetadata).EmailAddressUri = contactMechanism.EmailAddressUri;
                return;
            }

            // If that item already exists, we don't need anything below to update the change
            if (!metadataStore.TryGetItem(change.ItemId, out item))
            {
                item = new ItemContactMetadata();
                (item as ItemContactMetadata).ItemId = change.ItemId;
                if (data == null)
                {
                    (item as ItemContactMetadata).Uri = string.Empty;
                    return;
                }
                (item as ItemContactMetadata).Uri = contactMechanism.Uri;
                (item as ItemContactMetadata).MobileNumberUri = contactMechanism.MobileNumberUri;
                (item as ItemContactMetadata).EmailAddressUri = contactMechanism.EmailAddressUri;
            }
        }

        /// <summary>
        /// During a first sync, looks for an existing local contact that matches an incoming item
        /// not yet in the store. A match takes over the local contact's Suid, time and hash,
        /// replaces the old store entry and is counted as added. The return value reports whether
        /// the two are identical, mergeable, conflicting or need no merge, and targetItem gets the
        /// current local item except when they are identical or there is no match.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            ItemContactMetadata contact = item as ItemContactMetadata;
            PhonebookItem duplicatedPhonebookItem = sourceItem as PhonebookItem;

            targetItem = null;
            ItemMetadata src = null;
            if (metadataStore.Has(contact.ItemId) == false)
            {
                // Items created without data have an empty Uri, so they never take part in
                // duplicate matching.
                if (contact.Uri.Length > 0)
                {
                    // Matching uses the name key together with the phone and email keys, under the
                    // user's phonebook settings.
                    if (metadataStore.TryGetDuplicateItem(contact.Uri, contact.MobileNumberUri, contact.EmailAddressUri, out src, _pbSettingInfo) )
                    {
                        //load old item
                        outlook.ContactItem oldContact = (outlook.ContactItem)FindContactItem(src.Suid); ;
                        if (oldContact != null)
                        {
                            (src as ItemContactMetadata).ItemOldData = GetPhonebookItem(oldContact);
                        }
                        Dictionary<string, string> src2TargetDic = null;
                        if (duplicatedPhonebookItem != null)
                        {
                            if ((src as ItemContactMetadata).ItemOldData != null)
                            {
                                // Diff between the last synced snapshot of the local contact and
                                // the incoming item. An empty diff means they are identical.
                                src2TargetDic = PhonebookItem.GetDataDiff((src as ItemContactMetadata).ItemOldData.GetDataDictionary(), duplicatedPhonebookItem.GetDataDictionary());
                            }
                        }

                        contact.Suid = src.Suid;
                        contact.LastWriteTimeUtc = src.LastWriteTimeUtc;
                        contact.Hash = src.Hash;
                        contact.MappedItem = true;
                        contact.ItemOldData = (src as ItemContactMetadata).ItemOldData;
                        // Swaps the matched store entry for the incoming metadata, so the remote
                        // ItemId now points at the existing Outlook contact instead of creating a
                        // second one.
                        metadataStore.ChangeItemInfo(src, contact);

                        AddedCount++;
                        DebugPrint(string.Format("Merged {0} {1} {2} {3}", contact.ItemId, contact.Suid, contact.ChangeVersion, contact.Uri));
                        // When no diff could be computed, because there was no incoming item or no
                        // snapshot, the merge check below runs instead.
                        if (src2TargetDic != null)
                        {
                            if (src2TargetDic.Count == 0)
                            {
                                return FirstSyncDuplicateState.TotallySame;
                            }
                        }

                        outlook.ContactItem newContact = (outlook.ContactItem)FindContactItem(item.Suid);
                        PhonebookItem curPbItem = GetPhonebookItem(newContact);

                        targetItem = curPbItem;

                        Dictionary<string, string> mergedTargetSrc = null;
                        mergedTargetSrc = PhonebookItem.GetMergeItemSource2Target(duplicatedPhonebookItem.GetDataDictionary(), curPbItem.GetDataDictionary());
                        // A null merge means the fields conflict, a non-empty merge can be
                        // applied, and an empty one means nothing needs to move.
                        if (mergedTargetSrc == null)
                        {
                            return FirstSyncDuplicateState.SameButConflict;
                        }
                        else if (mergedTargetSrc.Count > 0)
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
            return FirstSyncDuplicateState.NoDuplicate;
        }
        #endregion

        /// <summary>
        /// Exports the contact picture for the phonebook. It looks for an attachment named
        /// ContactPicture.jpg and saves it as &lt;EntryID&gt;.jpg under folderPath\Photo, replacing
        /// any earlier file, then returns that path. It returns null when no picture is found or
        /// any step fails.
        /// </summary>
        private String SaveContactPicture(outlook.ContactItem contact)
        {
            String path = folderPath + "\\Photo\\";
            try
            {
                if (contact != null && contact.Attachments.Count > 0)
                {
                    foreach (outlook.Attachment attachment in contact.Attachments)
                    {
                        try
                        {
                            if (attachment.FileName == "ContactPicture.jpg")
                            {
                                Directory.CreateDirectory(path);
                                path = path + contact.EntryID + ".jpg";
                                if (File.Exists(path))
                                {
                                    File.Delete(path);
                                }
                                attachment.SaveAsFile(path);
                                return path;
                            }

                        }
                        catch (Exception)
                        {
                            // do nothing
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // do nothing
            }
            return null;
        }

        /// <summary>
        /// Chooses one number as the contact's matching key: the first non-null field in the order
        /// shown, starting with mobile. A contact with only a home number yields that number, and
        /// one with no numbers yields String.Empty.
        /// </summary>
        private String GetKeyPhoneNumber(outlook.ContactItem c)
        {
            if (c.MobileTelephoneNumber != null)
                return c.MobileTelephoneNumber;

            if (c.HomeTelephoneNumber != null)
                return c.HomeTelephoneNumber;

            if (c.Home2TelephoneNumber != null)
                return c.Home2TelephoneNumber;

            if (c.BusinessTelephoneNumber != null)
                return c.BusinessTelephoneNumber;

            if (c.Business2TelephoneNumber != null)
                return c.Business2TelephoneNumber;

            if (c.HomeFaxNumber != null)
                return c.HomeFaxNumber;

            if (c.BusinessFaxNumber != null)
                return c.BusinessFaxNumber;

            if (c.CarTelephoneNumber != null)
                return c.CarTelephoneNumber;

            if (c.ISDNNumber != null)
                return c.ISDNNumber;

            if (c.CompanyMainTelephoneNumber != null)
                return c.CompanyMainTelephoneNumber;

            if (c.RadioTelephoneNumber != null)
                return c.RadioTelephoneNumber;

            if (c.PagerNumber != null)
                return c.PagerNumber;

            if (c.CallbackTelephoneNumber != null)
                return c.CallbackTelephoneNumber;

            if (c.TelexNumber != null)
                return c.TelexNumber;

            if (c.OtherTelephoneNumber != null)
                return c.OtherTelephoneNumber;

            return String.Empty;
        }
        /// <summary>
        /// Matching key for email: Email1, then Email2, then Email3, or String.Empty when none is
        /// set.
        /// </summary>
        private String GetKeyEmailAddress(outlook.ContactItem c)
        {
            if (c.Email1Address != null)
                return c.Email1Address;

            if (c.Email2Address != null)
                return c.Email2Address;

            if (c.Email3Address != null)
                return c.Email3Address;

            return String.Empty;
        }

        /// <summary>
        /// Tear-down order: turn the warnings back on and release the security manager, drop the
        /// Outlook references, save the metadata unless the sync was cancelled, release the data
        /// provider and device references, and close the store last.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                _secManager.DisableOOMWarnings = false;
            }
            catch (Exception e)
            {
                DebugPrint(e.ToString());
            }
            if (_secManager != null)
            {
                _secManager.Dispose();
                _secManager = null;
            }
            DebugPrint("_secManager.Disconnect");

            if (outlookSm != null)
            {
                outlookSm = null;
            }

            if (outlook != null)
            {
                outlook = null;
            }
            // Save is skipped after a cancel, so metadata changes from the interrupted pass are
            // not saved here.
            if (IsSyncCancel == false)
            {
                metadataStore.Save();
            }

            if (_dataProvider != null)
            {
                _dataProvider.Dispose();
                _dataProvider = null;
            }
            if(_deviceConnection != null)
            {
               _deviceConnection= null;
            }
            if(_deviceProfile != null)
            {
                _deviceProfile = null;
            }
            // force  the Item Metastore close
            if (metadataStore != null)
            {
                // The store is closed after any save and then dropped, so later calls on this
                // provider find no metadata store.
                metadataStore.CloseStore();
                metadataStore = null;
            }
        }
        
    }
}
