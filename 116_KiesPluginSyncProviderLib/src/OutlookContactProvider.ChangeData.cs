/*
 * Supplies and applies contact data for a sync session between a phonebook and Outlook.
 * LoadChangeData looks up cached phonebook data in Dic_SyncData by the item's Suid and wraps it in
 * a TransferContactMechanism. It rejects fresh creations once PhoneMaxItemCount would be reached.
 * ApplyChangeData writes incoming changes into Outlook: it merges field differences into an
 * existing contact, creates or updates through a Redemption session when one is in use and
 * available and otherwise through the Outlook object model, or deletes tombstoned items. After a
 * write it rebuilds the item's Suid from the Outlook entry ID and store ID and stores the written
 * data in ItemOldData; the Reset helpers blank groups of fields on either contact type.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Microsoft.Synchronization;
using CalleVex.Sync;

using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;

using Outlook = Microsoft.Office.Interop.Outlook;
using Redemption;
using System.Runtime.InteropServices;

namespace Kies.Plugin.SyncProviderLib
{
    public partial class OutlookContactProvider : OutlookProvider
    {
        /// <summary>
        /// Returns the change data for one item, or null when the item is over the capacity limit
        /// or has no entry in Dic_SyncData.
        /// </summary>
        public override object LoadChangeData(LoadChangeContext context)
        {
            SetLastProcessMethodInfo("Begin : LoadChangeData");

            // A change whose change version equals its creation version (same replica key and tick
            // count) is a creation not touched since, so it counts against the capacity limit.
            if (context.ItemChange.ChangeKind == ChangeKind.Create
                    && (context.ItemChange.ChangeVersion.ReplicaKey ==
                            context.ItemChange.CreationVersion.ReplicaKey &&
                            context.ItemChange.ChangeVersion.TickCount ==
                            context.ItemChange.CreationVersion.TickCount))            
            {
                // Example: PhonePrevItemCount 990, PhoneRealAddedCount 10 and PhoneMaxItemCount
                // 1000 give 1000 >= 1000, so the item's metadata is deleted and null is returned
                // before any data is loaded.
                if ((PhonePrevItemCount + PhoneRealAddedCount) >= PhoneMaxItemCount)
                {
                    metadataStore.DeleteItem(context.ItemChange.ItemId);
                    return null;
                }
                else
                {
                    // Incremented only for accepted creations, so the next creation is checked
                    // against one more slot used.
                    PhoneRealAddedCount++;
                }
            }

            DebugPrint("Enter LoadChangeData Function...", SYNC_TYPE.Outlook_Contact);

            ItemMetadata item;
            ItemContactMetadata itemData;
            metadataStore.TryGetItem(context.ItemChange.ItemId, out item);
            itemData = item as ItemContactMetadata;

            // A tombstone has no data to load, so this is an error rather than a null return.
            if (item.IsTombstone)
            {
                throw new InvalidOperationException("Cannot load change data for a deleted item.");
            }

            TransferContactMechanism contact = null;
            object opb = null;
            
            // When the Suid has no cached entry, contact stays null and the method returns null.
            if (Dic_SyncData.TryGetValue(item.Suid, out opb))
            {
                PhonebookItem pbContact = opb as PhonebookItem;
                contact = new TransferContactMechanism(pbContact, itemData.Uri, itemData.MobileNumberUri,
                                                                        itemData.EmailAddressUri, itemData.MessengerAddressUri);
                // Carries the data recorded at the last write of this item alongside the new data.
                contact.OldContact = itemData.ItemOldData;
            }

            DebugPrint("Leave LoadChangeData Function...", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("End : LoadChangeData");
            return contact;
        }

        /// <summary>
        /// Splits a Suid of the form "ENTRYID:&lt;e&gt;||STOREID:&lt;s&gt;" into its two parts;
        /// empty pieces are dropped, so "ENTRYID:AB||STOREID:CD" yields "AB" and "CD". With fewer
        /// than two parts both ref arguments keep their incoming values.
        /// </summary>
        private void DivideEntryIdNStoreId(string suid, ref string EntryID, ref string StoreID)
        {
            string[] Result;
            string[] Delmiter = { "ENTRYID:", "||STOREID:" };
            Result = suid.ToString().Split(Delmiter, StringSplitOptions.RemoveEmptyEntries);
            if (Result.Length > 1)
            {
                EntryID = Result[0];
                StoreID = Result[1];
            }
        }

        /// <summary>
        /// Writes one incoming change into Outlook, choosing a merge, a create or update, or a
        /// delete from saveAction, the change kind and the item's tombstone flag.
        /// </summary>
        public override void ApplyChangeData(SaveChangeAction saveAction,
                ItemChange change, ItemMetadata item, SaveChangeContext saveChangeContext)
        {
            // A null item leaves nothing to write.
            if (item == null)
            {
                return;
            }

            // In device-only direction Outlook is never written; the item is not even marked as
            // mapped.
            if (_SyncDirection == SyncApplyDirection.APPLY_ONLY_DEVICE)
            {
                DebugPrint("SyncDirection is Device Side Only. ApplyChangeData is skipped.", SYNC_TYPE.Outlook_Contact);
                return;
            }

            DebugPrint("Enter ApplyChangeData Function...", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("Begin : ApplyChangeData");

            TransferContactMechanism contact = saveChangeContext.ChangeData as TransferContactMechanism;
            // Set before any branch, so the item is marked mapped even when a branch later returns
            // early.
            item.MappedItem = true;

            // Merge: the current Outlook contact is read back as a PhonebookItem and compared with
            // the incoming one to get the fields to change.
            if (saveAction == SaveChangeAction.WriteToReceivingForMerge)
            {
                Outlook.ContactItem existItem = FindContactItem(item.Suid);
                PhonebookItem receivedItem = GetPhonebookItem(existItem);
                Dictionary<string, string> diffDic = null;

                if (contact != null)
                {
                    diffDic = PhonebookSyncHelper.GetMergeItemSource2Target(PhonebookSyncHelper.GetDataDictionary(contact.Contact), PhonebookSyncHelper.GetDataDictionary(receivedItem));
                }

                // Only a non-empty difference is saved; with no differences or no existing
                // contact, control falls through to the closing log calls.
                if (existItem != null && diffDic != null && diffDic.Count > 0)
                {
                    GetContactItemFromDiffDic(existItem, diffDic);
                    existItem.Save();
                    item.LastWriteTimeUtc = DateTime.Now;
                    if (item is ItemContactMetadata)
                    {
                        (item as ItemContactMetadata).ItemOldData = GetPhonebookItem(existItem);
                    }
                    // A merge is counted in AddedCount, and this return skips the closing log
                    // calls.
                    AddedCount++;
                    return;
                }
            }
            else if ((change.ChangeKind != ChangeKind.Delete && saveAction != SaveChangeAction.DeleteOnReceiving && !item.IsTombstone) ||
                    (change.ChangeKind == ChangeKind.Create && saveAction == SaveChangeAction.Create && item.IsTombstone))
            {
                // Reached for non-delete changes to a live item, or for a Create of a tombstoned
                // item, which revives it.
                DebugPrint("Applying changes..", SYNC_TYPE.Outlook_Contact);

                if (contact == null)
                {
                    return;
                }
                // Cleared here so a revived item is live again in the metadata.
                item.IsTombstone = false;

                PhonebookItem dk = contact.Contact;
                Outlook.ContactItem contactItem = null;

                // Redemption path; if the session cannot be opened, IsSessionMake is set false and
                // the object-model block below handles the change.
                if (IsUseRedemption)
                {
                    Redemption.RDOContactItem RC_Contact = null;
                    try
                    {
                        // The session is created and logged on once, then reused by later calls
                        // through _session.
                        if (_session == null)
                        {
                            _session = new RDOSessionClass();
                            Redemption.IRDOSession iSession = _session as Redemption.IRDOSession;
                            iSession.Logon(null, null, null, null, null, null);
                        }
                    }
                    catch (Exception lone)
                    {                        
                        DebugPrint(lone.ToString(), SYNC_TYPE.Outlook_Contact);
                        IsSessionMake = false;
                    }
                    if (IsSessionMake == true)
                    {
                        if (saveAction == SaveChangeAction.Create)
                        {
                            DebugPrint("Creating new RC_Contact..", SYNC_TYPE.Outlook_Contact);
                            try
                            {
                                // OutputFolder is resolved once: the default Contacts folder,
                                // replaced by the selected folder when one is set, retrying the
                                // lookup with the selected folder's store ID if the lookup without
                                // it throws.
                                if (OutputFolder == null)
                                {
                                    try
                                    {
                                        OutputFolder = _session.GetDefaultFolder(rdoDefaultFolders.olFolderContacts);
                                        
                                        if (_oSelectedFolder != null)
                                        {
                                            try
                                            {
                                                OutputFolder = _session.GetFolderFromID(_oSelectedFolder.EntryID, null, null);
                                            }
                                            catch
                                            {
                                                OutputFolder = _session.GetFolderFromID(_oSelectedFolder.EntryID, _oSelectedFolder.Store.StoreID, null);
                                            }
                                        }
                                    }
                                    catch (Exception lone)
                                    {
                                        DebugPrint(lone.ToString(), SYNC_TYPE.Outlook_Contact);
                                    }
                                }
                                // _itemsRC and _defaultStoreID are filled only on the first
                                // create; _defaultStoreID is then used to build the Suid of every
                                // contact created here.
                                if (_itemsRC == null)
                                {
                                    _itemsRC = OutputFolder.Items;
                                    _defaultStoreID = OutputFolder.StoreID;
                                }
                                // Adding a message of class "IPM.Contact" creates the new contact;
                                // AddedCount rises only if the cast gives a contact item.
                                RC_Contact = OutputFolder.Items.Add("IPM.Contact") as Redemption.RDOContactItem;
                                if (RC_Contact != null)
                                {
                                    DebugPrint("Created new contact..", SYNC_TYPE.Outlook_Contact);
                                    AddedCount++;
                                }
                            }
                            catch (Exception lone)
                            {
                                DebugPrint(lone.ToString(), SYNC_TYPE.Outlook_Contact);
                            }

                            if (RC_Contact != null)
                            {
                                // Fields are written first, then the Suid is rebuilt so later
                                // lookups find this Outlook item.
                                modifyContactItemUsingRC(RC_Contact, dk);
                                item.LastWriteTimeUtc = DateTime.Now;
                                item.Suid = makeOL2SUID(RC_Contact.EntryID, _defaultStoreID);
                                if (item is ItemContactMetadata)
                                {
                                    (item as ItemContactMetadata).ItemOldData = dk;
                                }
                            }
                        }
                        else
                        {
                            // Update: the Suid is split into entry ID and store ID, and the
                            // message is fetched from that store.
                            string chO_EntryID = null;
                            string ch_StoreID = null;
                            try
                            {
                                getSUID2OL(item.Suid, out chO_EntryID, out ch_StoreID);

                                RC_Contact = _session.GetMessageFromID(chO_EntryID, ch_StoreID, null) as Redemption.RDOContactItem;
                            }
                            catch (Exception lone)
                            {
                                DebugPrint(lone.ToString(), SYNC_TYPE.Outlook_Contact);
                            }

                            if (RC_Contact != null)
                            {
                                modifyContactItemUsingRC(RC_Contact, dk);
                                item.LastWriteTimeUtc = DateTime.Now;
                                // The store ID comes from the contact's parent folder, so the Suid
                                // matches the store the contact actually lives in.
                                item.Suid = makeOL2SUID(RC_Contact.EntryID, ((RDOFolder)RC_Contact.Parent).StoreID);
                                if (item is ItemContactMetadata)
                                {
                                    (item as ItemContactMetadata).ItemOldData = dk;
                                }
                            }
                        }

                        if (RC_Contact != null)
                        {
                            // Releases the COM reference to the Redemption contact after each
                            // create or update.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(RC_Contact);
                        }
                    }
                }

                // Outlook object-model path, used when Redemption is off or its session could not
                // be made.
                if (IsUseRedemption == false || IsSessionMake == false)
                {
                    if (saveAction == SaveChangeAction.Create)
                    {
                        DebugPrint("Creating new contact..", SYNC_TYPE.Outlook_Contact);
                        try
                        {
                            // The selected folder overrides the default one, but _items is cached
                            // on first use, so later creates go to the folder chosen then.
                            Outlook.MAPIFolder useFolder = _oDefaultFolder;
                            if (_oSelectedFolder != null)
                            {
                                useFolder = _oSelectedFolder;
                            }

                            if (_items == null)
                            {
                                _items = useFolder.Items;
                            }

                            contactItem = (Outlook.ContactItem)_items.Add(Outlook.OlItemType.olContactItem);

                            DebugPrint("Created new contact..", SYNC_TYPE.Outlook_Contact);
                            AddedCount++;
                        }
                        catch (Exception lone)
                        {
                            DebugPrint(lone.ToString(), SYNC_TYPE.Outlook_Contact);
                            // A failed add returns at once, skipping the closing log calls.
                            return;
                        }
                    }
                    else
                    {
                        // UpdatedCount rises even when no contact is found for the Suid.
                        contactItem = FindContactItem(item.Suid);
                        UpdatedCount++;
                    }

                    if (contactItem != null)
                    {

                        modifyContactItem(contactItem, dk);

                        item.LastWriteTimeUtc = DateTime.Now;

                        // The Suid is rebuilt from the entry ID and the parent folder's store ID,
                        // as in the Redemption path.
                        item.Suid = makeOL2SUID(contactItem.EntryID, ((Outlook.MAPIFolder)contactItem.Parent).StoreID);

                        if (item is ItemContactMetadata)
                        {
                            (item as ItemContactMetadata).ItemOldData = dk;
                        }
                    }
                }

                DebugPrint("END", SYNC_TYPE.Outlook_Contact);
            }
            else if (item.IsTombstone) // Delete
            {
                // Delete of a tombstoned item: a missing contact or a failed delete is logged
                // only, and DeletedCount rises in every case.
                Outlook.ContactItem contactItem = FindContactItem(item.Suid);
                try
                {
                    if (contactItem != null)
                    {
                        contactItem.Delete();
                    }
                }
                catch (Exception lone)
                {
                    DebugPrint(lone.ToString(), SYNC_TYPE.Outlook_Contact);
                }
                DeletedCount++;
            }

            DebugPrint("Leave ApplyChangeData Function...", SYNC_TYPE.Outlook_Contact);
            SetLastProcessMethodInfo("End : ApplyChangeData");
        }

        /// <summary>
        /// Sets all nineteen telephone and fax number properties of an Outlook contact to null.
        /// </summary>
        private void ResetOutlookTelephoneNumber(Outlook.ContactItem contact)
        {
            contact.AssistantTelephoneNumber = null;
            contact.Business2TelephoneNumber = null;
            contact.BusinessFaxNumber = null;
            contact.BusinessTelephoneNumber = null;
            contact.CallbackTelephoneNumber = null;
            contact.CarTelephoneNumber = null;
            contact.CompanyMainTelephoneNumber = null;
            contact.Home2TelephoneNumber = null;
            contact.HomeFaxNumber = null;
            contact.HomeTelephoneNumber = null;
            contact.ISDNNumber = null;
            contact.MobileTelephoneNumber = null;
            contact.OtherFaxNumber = null;
            contact.OtherTelephoneNumber = null;
            contact.PagerNumber = null;
            contact.PrimaryTelephoneNumber = null;
            contact.RadioTelephoneNumber = null;
            contact.TelexNumber = null;
            contact.TTYTDDTelephoneNumber = null;
        }

        /// <summary>
        /// Same nineteen telephone properties, set to null on a Redemption contact.
        /// </summary>
        private void ResetOutlookTelephoneNumber(Redemption.RDOContactItem contact)
        {
            contact.AssistantTelephoneNumber = null;
            contact.Business2TelephoneNumber = null;
            contact.BusinessFaxNumber = null;
            contact.BusinessTelephoneNumber = null;
            contact.CallbackTelephoneNumber = null;
            contact.CarTelephoneNumber = null;
            contact.CompanyMainTelephoneNumber = null;
            contact.Home2TelephoneNumber = null;
            contact.HomeFaxNumber = null;
            contact.HomeTelephoneNumber = null;
            contact.ISDNNumber = null;
            contact.MobileTelephoneNumber = null;
            contact.OtherFaxNumber = null;
            contact.OtherTelephoneNumber = null;
            contact.PagerNumber = null;
            contact.PrimaryTelephoneNumber = null;
            contact.RadioTelephoneNumber = null;
            contact.TelexNumber = null;
            contact.TTYTDDTelephoneNumber = null;
        }

        /// <summary>
        /// Clears both personal and business home page fields.
        /// </summary>
        private void ResetOutlookHomePage(Outlook.ContactItem contact)
        {
            contact.PersonalHomePage = null;
            contact.BusinessHomePage = null;
        }

        /// <summary>
        /// Redemption counterpart of the home page reset.
        /// </summary>
        private void ResetOutlookHomePage(Redemption.RDOContactItem contact)
        {
            contact.PersonalHomePage = null;
            contact.BusinessHomePage = null;
        }

        /// <summary>
        /// Clears all three email slots, each with its address, address type and display name.
        /// </summary>
        private void ResetOutlookEmail(Outlook.ContactItem contact)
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
        /// Redemption counterpart of the email reset, covering the same nine properties.
        /// </summary>
        private void ResetOutlookEmail(Redemption.RDOContactItem contact)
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
        /// Sets business, home and other addresses, each as the full address plus street, state,
        /// country, postal code, post office box and city, to String.Empty rather than null, unlike
        /// the other resets.
        /// </summary>
        private void ResetOutlookAddress(Outlook.ContactItem contact)
        {
            contact.BusinessAddress = String.Empty;
            contact.BusinessAddressStreet = String.Empty;
            contact.BusinessAddressState = String.Empty;
            contact.BusinessAddressCountry = String.Empty;
            contact.BusinessAddressPostalCode = String.Empty;
            contact.BusinessAddressPostOfficeBox = String.Empty;
            contact.BusinessAddressCity = String.Empty;
            contact.HomeAddress = String.Empty;
            contact.HomeAddressStreet = String.Empty;
            contact.HomeAddressState = String.Empty;
            contact.HomeAddressCountry = String.Empty;
            contact.HomeAddressPostalCode = String.Empty;
            contact.HomeAddressPostOfficeBox = String.Empty;
            contact.HomeAddressCity = String.Empty;
            contact.OtherAddress = String.Empty;
            contact.OtherAddressStreet = String.Empty;
            contact.OtherAddressState = String.Empty;
            contact.OtherAddressCountry = String.Empty;
            contact.OtherAddressPostalCode = String.Empty;
            contact.OtherAddressPostOfficeBox = String.Empty;
            contact.OtherAddressCity = String.Empty;
        }

        /// <summary>
        /// Redemption counterpart of the address reset, also using String.Empty for all twenty-one
        /// properties.
        /// </summary>
        private void ResetOutlookAddress(Redemption.RDOContactItem contact)
        {
            contact.BusinessAddress = String.Empty;
            contact.BusinessAddressStreet = String.Empty;
            contact.BusinessAddressState = String.Empty;
            contact.BusinessAddressCountry = String.Empty;
            contact.BusinessAddressPostalCode = String.Empty;
            contact.BusinessAddressPostOfficeBox = String.Empty;
            contact.BusinessAddressCity = String.Empty;
            contact.HomeAddress = String.Empty;
            contact.HomeAddressStreet = String.Empty;
            contact.HomeAddressState = String.Empty;
            contact.HomeAddressCountry = String.Empty;
            contact.HomeAddressPostalCode = String.Empty;
            contact.HomeAddressPostOfficeBox = String.Empty;
            contact.HomeAddressCity = String.Empty;
            contact.OtherAddress = String.Empty;
            contact.OtherAddressStreet = String.Empty;
            contact.OtherAddressState = String.Empty;
            contact.OtherAddressCountry = String.Empty;
            contact.OtherAddressPostalCode = String.Empty;
            contact.OtherAddressPostOfficeBox = String.Empty;
            contact.OtherAddressCity = String.Empty;
        }
    }
}
