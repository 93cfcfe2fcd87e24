/*
 * Links Outlook contacts with device phonebook records during sync. It writes changed phonebook
 * fields back onto an Outlook ContactItem, builds sync metadata for incoming changes, and on first
 * sync pairs an unmapped item with an existing Outlook contact found through URI keys, then grades
 * how far the two differ. It also saves contact pictures to a Photo folder under folderPath, picks
 * the first set phone, e-mail and IM values as key fields, and collects or removes the Outlook
 * categories that serve as phonebook groups. Category work covers every folder in _listAllFolders,
 * or only those named in _folderList when _bAllFolders is false. New group records take their ids
 * from the shared group_recordid counter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Synchronization;
using CalleVex.Sync;
using Microsoft.Office.Interop.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;


using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService;

using Redemption;

using Kies.Common.Util;

using System.Linq;

namespace Kies.Plugin.SyncProviderLib
{
    public partial class OutlookContactProvider : OutlookProvider
    {
        /// <summary>
        /// Copies each entry of a field dictionary (keyed by phonebook field name) onto the
        /// matching ContactItem property. Keys it does not know are ignored. Nothing is saved here,
        /// so the caller must Save the contact for the changes to persist.
        /// </summary>
        private void GetContactItemFromDiffDic(ContactItem oldContact, Dictionary<string, string> srcDic)
        {            
            // Each key is handled on its own, so the dictionary only needs to hold the fields that
            // changed. Fields that are absent keep their current Outlook values.
            foreach (KeyValuePair<string, string> data in srcDic)
            {
                if (data.Key == "FirstName")
                {
                    oldContact.FirstName = data.Value;
                }
                else if (data.Key == "LastName")
                {
                    oldContact.LastName = data.Value;
                }
                else if (data.Key == "MiddleName")
                {
                    oldContact.MiddleName = data.Value;
                }
                else if (data.Key == "Suffix")
                {
                    oldContact.Suffix = data.Value;
                }
                else if (data.Key == "Title")
                {
                    oldContact.Title = data.Value;
                }
                else if (data.Key == "NickName")
                {
                    oldContact.NickName = data.Value;
                }
                else if (data.Key == "JobTitle")
                {
                    oldContact.JobTitle = data.Value;
                }
                else if (data.Key == "Department")
                {
                    oldContact.Department = data.Value;
                }
                else if (data.Key == "CompanyName")
                {
                    oldContact.CompanyName = data.Value;
                }
                else if (data.Key == "Memo")
                {
                    // The phonebook "Memo" field is stored in the Outlook item body, because
                    // ContactItem has no separate memo property.
                    oldContact.Body = data.Value;
                }
                else if (data.Key == "ManagerName")
                {
                    oldContact.ManagerName = data.Value;
                }
                else if (data.Key == "GovernmentIDNumber")
                {
                    oldContact.GovernmentIDNumber = data.Value;
                }
                else if (data.Key == "CustomerID")
                {
                    oldContact.CustomerID = data.Value;
                }
                else if (data.Key == "OfficeLocation")
                {
                    oldContact.OfficeLocation = data.Value;
                }
                else if (data.Key == "Hobby")
                {
                    oldContact.Hobby = data.Value;
                }
                else if (data.Key == "Spouse")
                {
                    oldContact.Spouse = data.Value;
                }
                else if (data.Key == "Account")
                {
                    oldContact.Account = data.Value;
                }
                else if (data.Key == "AssistantName")
                {
                    oldContact.AssistantName = data.Value;
                }
                else if (data.Key == "IMAddress")
                {
                    oldContact.IMAddress = data.Value;
                }
                else if (data.Key == "MobileTelephoneNumber")
                {
                    oldContact.MobileTelephoneNumber = data.Value;
                }
                else if (data.Key == "HomeTelephoneNumber")
                {
                    oldContact.HomeTelephoneNumber = data.Value;
                }
                else if (data.Key == "Home2TelephoneNumber")
                {
                    oldContact.Home2TelephoneNumber = data.Value;
                }
                else if (data.Key == "BusinessTelephoneNumber")
                {
                    oldContact.BusinessTelephoneNumber = data.Value;
                }
                else if (data.Key == "Business2TelephoneNumber")
                {
                    oldContact.Business2TelephoneNumber = data.Value;
                }
                else if (data.Key == "HomeFaxNumber")
                {
                    oldContact.HomeFaxNumber = data.Value;                    
                }
                else if (data.Key == "BusinessFaxNumber")
                {
                    oldContact.BusinessFaxNumber = data.Value;
                }
                else if (data.Key == "OtherFaxNumber")
                {
                    oldContact.OtherFaxNumber = data.Value;
                }
                else if (data.Key == "CarTelephoneNumber")
                {
                    oldContact.CarTelephoneNumber = data.Value;
                }
                else if (data.Key == "ISDNNumber")
                {
                    oldContact.ISDNNumber = data.Value;
                }
                else if (data.Key == "RadioTelephoneNumber")
                {
                    oldContact.RadioTelephoneNumber = data.Value;
                }
                else if (data.Key == "PagerNumber")
                {
                    oldContact.PagerNumber = data.Value;
                }
                else if (data.Key == "CallbackTelephoneNumber")
                {
                    oldContact.CallbackTelephoneNumber = data.Value;
                }
                else if (data.Key == "TelexNumber")
                {
                    oldContact.TelexNumber = data.Value;
                }
                else if (data.Key == "TTYTDDTelephoneNumber")
                {
                    oldContact.TTYTDDTelephoneNumber = data.Value;
                }
                else if (data.Key == "CompanyMainTelephoneNumber")
                {
                    oldContact.CompanyMainTelephoneNumber = data.Value;
                }
                else if (data.Key == "OtherTelephoneNumber")
                {
                    oldContact.OtherTelephoneNumber = data.Value;
                }
                else if (data.Key == "Email1Address")
                {
                    oldContact.Email1Address = data.Value;
                }
                else if (data.Key == "Email2Address")
                {
                    oldContact.Email2Address = data.Value;
                }
                else if (data.Key == "Email3Address")
                {
                    oldContact.Email3Address = data.Value;
                }
                else if (data.Key == "HomeAddress")
                {
                    // Both "HomeAddress" and "HomeAddressStreet" write HomeAddressStreet. If both
                    // keys are present, the one enumerated later wins.
                    oldContact.HomeAddressStreet = data.Value;
                }
                else if (data.Key == "HomeAddressCity")
                {
                    oldContact.HomeAddressCity = data.Value;
                }
                else if (data.Key == "HomeAddressCountry")
                {
                    oldContact.HomeAddressCountry = data.Value;
                }
                else if (data.Key == "HomeAddressPostalCode")
                {
                    oldContact.HomeAddressPostalCode = data.Value;
                }
                else if (data.Key == "HomeAddressPostOfficeBox")
                {
                    oldContact.HomeAddressPostOfficeBox = data.Value;
                }
                else if (data.Key == "HomeAddressState")
                {
                    oldContact.HomeAddressState = data.Value;
                }
                else if (data.Key == "HomeAddressStreet")
                {
                    oldContact.HomeAddressStreet = data.Value;
                }
                else if (data.Key == "BusinessAddress")
                {
                    // "BusinessAddress" and "BusinessAddressStreet" share BusinessAddressStreet in
                    // the same way as the home address keys.
                    oldContact.BusinessAddressStreet = data.Value;
                }
                else if (data.Key == "BusinessAddressCity")
                {
                    oldContact.BusinessAddressCity = data.Value;
                }
                else if (data.Key == "BusinessAddressCountry")
                {
                    oldContact.BusinessAddressCountry = data.Value;
                }
                else if (data.Key == "BusinessAddressPostalCode")
                {
                    oldContact.BusinessAddressPostalCode = data.Value;
                }
                else if (data.Key == "BusinessAddressPostOfficeBox")
                {
                    oldContact.BusinessAddressPostOfficeBox = data.Value;
                }
                else if (data.Key == "BusinessAddressState")
                {
                    oldContact.BusinessAddressState = data.Value;
                }
                else if (data.Key == "BusinessAddressStreet")
                {
                    oldContact.BusinessAddressStreet = data.Value;
                }
                else if (data.Key == "OtherAddress")
                {
                    // "OtherAddress" and "OtherAddressStreet" both land in OtherAddressStreet.
                    oldContact.OtherAddressStreet = data.Value;
                }
                else if (data.Key == "OtherAddressCity")
                {
                    oldContact.OtherAddressCity = data.Value;
                }
                else if (data.Key == "OtherAddressCountry")
                {
                    oldContact.OtherAddressCountry = data.Value;
                }
                else if (data.Key == "OtherAddressPostalCode")
                {
                    oldContact.OtherAddressPostalCode = data.Value;
                }
                else if (data.Key == "OtherAddressPostOfficeBox")
                {
                    oldContact.OtherAddressPostOfficeBox = data.Value;
                }
                else if (data.Key == "OtherAddressState")
                {
                    oldContact.OtherAddressState = data.Value;
                }
                else if (data.Key == "OtherAddressStreet")
                {
                    oldContact.OtherAddressStreet = data.Value;
                }
                else if (data.Key == "PersonalHomePage")
                {
                    oldContact.PersonalHomePage = data.Value;
                }
                else if (data.Key == "BusinessHomePage")
                {
                    oldContact.BusinessHomePage = data.Value;
                }
                else if (data.Key == "Anniversary") // anniversary
                {
                    DateTime tempDate = DateTime.MinValue;
                    // The date is parsed with the current culture. A value that fails to parse
                    // leaves the existing anniversary unchanged instead of clearing it.
                    if (DateTime.TryParse(data.Value.ToString(), out tempDate))
                    {
                        oldContact.Anniversary = tempDate;
                    }
                }
                else if (data.Key == "Birthday")
                {
                    DateTime tempDate = DateTime.MinValue;
                    // Same rule as the anniversary: an unparsable birthday string is skipped and
                    // the old date stays.
                    if (DateTime.TryParse(data.Value.ToString(), out tempDate))
                    {
                        oldContact.Birthday = tempDate;
                    }
                }
                else if (data.Key == "Group")
                {
                    // Setting Categories can throw through COM. The failure is logged and the loop
                    // goes on, so the other fields are still applied.
                    try
                    {
                        oldContact.Categories = data.Value;  //Add detail category.
                    }
                    catch
                    {
                        DebugPrint("To set Outlook Group is failed", SYNC_TYPE.Outlook_Contact);
                    }
                }
            }
        }

        /// <summary>
        /// Produces the metadata for an incoming change. A deletion always gets fresh metadata, an
        /// item already in metadataStore returns the stored entry untouched, and an unknown item
        /// gets new metadata keyed by the change's ItemId. Where the transfer data is a
        /// TransferContactMechanism, its four URIs are copied; CheckDuplicate later uses them as
        /// duplicate keys.
        /// </summary>
        public override void GetMetadataItem(ref ItemMetadata item, TransferMechanism data, ItemChange change)
        {
            TransferContactMechanism data1 = data as TransferContactMechanism;
            // Bitwise flag test, so a change kind that combines Deleted with other bits still
            // takes this path.
            if ((change.ChangeKind & ChangeKind.Deleted) == ChangeKind.Deleted)
            {
                // Deleted items are not looked up in the store. They always start from new
                // metadata that carries only the ItemId and URIs.
                item = new ItemContactMetadata();
                ItemContactMetadata tempItem = item as ItemContactMetadata;
                if (tempItem != null && data1 != null)
                {
                    tempItem.ItemId = change.ItemId;
                    tempItem.Uri = data1.Uri;
                    tempItem.MobileNumberUri = data1.MobileNumberUri;
                    tempItem.EmailAddressUri = data1.EmailAddressUri;
                    tempItem.MessengerAddressUri = data1.MessengerAddressUri;
                }
            }
            else if (!metadataStore.TryGetItem(change.ItemId, out item))
            {
                // The store has no entry for this ItemId, so a new one is built. It is not added
                // to the store here.
                item = new ItemContactMetadata();
                ItemContactMetadata tempItem = item as ItemContactMetadata;
                if (tempItem != null)
                {
                    item.ItemId = change.ItemId;
                    // With no transfer data at all, Uri is set to an empty string so it is never
                    // null. Non-contact transfer data instead leaves only ItemId set.
                    if (data == null)
                    {
                        tempItem.Uri = string.Empty;
                        return;
                    }
                    if (data1 != null)
                    {
                        tempItem.Uri = data1.Uri;
                        tempItem.MobileNumberUri = data1.MobileNumberUri;
                        tempItem.EmailAddressUri = data1.EmailAddressUri;
                        tempItem.MessengerAddressUri = data1.MessengerAddressUri;
                    }
                }
            }
        }

        /// <summary>
        /// First-sync matching. For an item that metadataStore does not yet know, it looks for an
        /// existing entry that shares its URI keys. It then moves that entry's Suid, timestamp and
        /// hash onto the new metadata and reports how the incoming record compares with the stored
        /// contact. Outcomes range from TotallySame through SameCanMerge, NoItemMerge and
        /// SameButConflict to NoDuplicate. targetItem is always returned as null.
        /// </summary>
        public override FirstSyncDuplicateState CheckDuplicate(ref ItemMetadata item, object sourceItem, out object targetItem)
        {
            SetLastProcessMethodInfo("Begin : CheckDuplicate");
            ItemContactMetadata tempItem = item as ItemContactMetadata;
            PhonebookItem newItem = sourceItem as PhonebookItem; 
            targetItem = null;
            
            // Metadata of another type cannot carry the URI keys, so it is treated as having no
            // duplicate.
            if (tempItem == null)
            {
                return FirstSyncDuplicateState.NoDuplicate;
            }
            // An ItemId the store already holds is not a first-sync case, so it falls through to
            // NoDuplicate.
            if (metadataStore.Has(tempItem.ItemId) == false)
            {
                ItemMetadata duplicateMetadataItem;
                PhonebookItem duplicateItem = null;
                // The match uses the item's URI, mobile number, e-mail and messenger URIs,
                // together with _pbSettingInfo.
                if (metadataStore.TryGetDuplicateItem(tempItem.Uri,
                                                    tempItem.MobileNumberUri,
                                                    tempItem.EmailAddressUri,
                                                    tempItem.MessengerAddressUri,
                                                    out duplicateMetadataItem,
                                                    _pbSettingInfo))
                {
                    // A match that is not contact metadata cannot hold old phonebook data, so it
                    // is ignored.
                    if (duplicateMetadataItem == null || (duplicateMetadataItem is ItemContactMetadata) == false)
                    {
                        return FirstSyncDuplicateState.NoDuplicate;
                    }
                    object dataFromData = null;
                    ContactItem contactItem;

                    // The old record comes from the Dic_SyncData cache by Suid when present.
                    // Otherwise it is read through Outlook and converted. In both branches
                    // duplicateItem and ItemOldData point to the same object.
                    if(Dic_SyncData.TryGetValue(duplicateMetadataItem.Suid, out dataFromData))
                    {
                        (duplicateMetadataItem as ItemContactMetadata).ItemOldData = duplicateItem = dataFromData as PhonebookItem;
                    }
                    else 
                    {
                        contactItem = FindContactItem(duplicateMetadataItem.Suid);
                        if (contactItem != null)
                        {
                            DebugPrint("Found by Outlook API", SYNC_TYPE.Outlook_Contact);
                            (duplicateMetadataItem as ItemContactMetadata).ItemOldData = duplicateItem = GetPhonebookItem(contactItem);
                        }
                        else
                        {
                            // The store names a Suid that neither the cache nor Outlook can
                            // resolve, so no pairing is made and the metadata is left as it is.
                            DebugPrint("Not Found AnyWhere", SYNC_TYPE.Outlook_Contact);
                            return FirstSyncDuplicateState.NoDuplicate;
                        }
                    }

                    // Change Number Type to match device type
                    Dictionary<string, string> diffDic = null;
                    Dictionary<string, string> sourceDic = null;
                    // A diff is computed only when both sides exist. Otherwise diffDic stays null,
                    // the TotallySame test below is skipped, and the code goes straight to the
                    // merge check.
                    if (newItem != null &&
                        (duplicateMetadataItem as ItemContactMetadata).ItemOldData != null)
                    {
                        // Number types in the incoming item are first mapped against _pbProfile,
                        // so that a type difference alone does not show up as a change in the
                        // diff.
                        SyncHelper.ChangeTelNumTypeForOutlook(ref newItem, _pbProfile);

                        sourceDic = PhonebookSyncHelper.GetDataDictionary(newItem);
                        // The diff is taken from the stored old record to the incoming record. Its
                        // entries are the fields that differ.
                        diffDic = PhonebookSyncHelper.GetDataDiff(PhonebookSyncHelper.GetDataDictionary((duplicateMetadataItem as ItemContactMetadata).ItemOldData),
                                                                                                                        sourceDic);
                    }
                    
                    // The pairing is recorded before the result is graded, so every path past this
                    // point leaves the new item mapped to the existing Suid.
                    tempItem.Suid = duplicateMetadataItem.Suid;
                    tempItem.LastWriteTimeUtc = duplicateMetadataItem.LastWriteTimeUtc;
                    tempItem.Hash = duplicateMetadataItem.Hash;
                    tempItem.MappedItem = true;
                    tempItem.ItemOldData = (duplicateMetadataItem as ItemContactMetadata).ItemOldData;

                    // Replaces the duplicate's store entry with the merged metadata and counts it
                    // as added, whatever grade is returned below.
                    metadataStore.ChangeItemInfo(duplicateMetadataItem, tempItem);
                    AddedCount++;
                    DebugPrint(String.Format("Merged {0} {1} {2} {3}", tempItem.ItemId, tempItem.Suid, tempItem.ChangeVersion, tempItem.Uri), SYNC_TYPE.Outlook_Contact);

                    // If the device does not support the differing fields, the diff is emptied.
                    // Differences the device cannot hold therefore count as totally the same.
                    if (diffDic != null && diffDic.Count > 0 && !CheckDiffDataSupportedDevice(diffDic))
                    {
                        diffDic.Clear();
                    }                    

                    // 1. 원본과 원본의 디바이스 버전이 같은 경우
                    // 완전 동일한 경우
                    if (diffDic != null && diffDic.Count == 0)
                    {
                        return FirstSyncDuplicateState.TotallySame;
                    }

                    // Kies PC버전이랑 Kies 단말버전의 정보가 다를때
                    Dictionary<string, string> duplicateItemDic = null;
                    // Only needed when the diff step above was skipped because either side was
                    // missing.
                    if (sourceDic == null)
                    {
                        sourceDic = PhonebookSyncHelper.GetDataDictionary(newItem);
                    }
                    duplicateItemDic = PhonebookSyncHelper.GetDataDictionary(duplicateItem);                    
                    // Works out which incoming fields could be merged into the existing record. A
                    // null result means the records conflict and cannot be merged.
                    Dictionary<string, string> mergeSource = PhonebookSyncHelper.GetMergeItemSource2Target(sourceDic, duplicateItemDic);
                    if (mergeSource == null)
                    {
                        return FirstSyncDuplicateState.SameButConflict; // no merge
                    }
                    // Example: the incoming record adds a second e-mail that the stored contact
                    // lacks, so the merge source has one entry and the result is SameCanMerge.
                    if (mergeSource.Count > 0) // merge source has records
                    {
                        return FirstSyncDuplicateState.SameCanMerge;
                    }
                    // merge source has no record : but not fully same --> can be treated as same(no merge required)
                    return FirstSyncDuplicateState.NoItemMerge;
                }
            }
            SetLastProcessMethodInfo("End : CheckDuplicate");
            // Reached when the item is not new or when no duplicate is found by the URI keys.
            return FirstSyncDuplicateState.NoDuplicate;
        }

        /// <summary>
        /// Writes a Redemption-read contact picture to &lt;folderPath&gt;\Photo\&lt;entry
        /// id&gt;.jpg and returns that path. It returns null when there is no contact or picture,
        /// or when any step throws; errors are only logged.
        /// </summary>
        private string SaveContactPicture_RC(RedemptionParsing contact)
        {
            SetLastProcessMethodInfo("Begin : SaveContactPicture_RC");
            // Example: folderPath "C:\Sync" gives the directory "C:\Sync\Photo\", and entry id
            // "00AB" then gives the file "C:\Sync\Photo\00AB.jpg".
            StringBuilder photoPath = new StringBuilder(folderPath);
            photoPath.Append("\\Photo\\");
            try
            {                
                
                // A contact without a picture skips all file work, so no Photo directory is
                // created for it.
                if (contact != null &&
                    contact.Picture != null)
                {
                    try
                    {
                        // CreateDirectory does nothing when the directory already exists, so
                        // calling it on every export is harmless.
                        Directory.CreateDirectory(photoPath.ToString());

                        photoPath.Append(contact.GetEntryID).Append(".jpg");
                        // Any earlier picture for the same entry id is deleted first, so the saved
                        // file always reflects the current picture.
                        if (File.Exists(photoPath.ToString()))
                        {
                            File.Delete(photoPath.ToString());
                        }
                        contact.Picture.SaveAsFile(photoPath.ToString());
                        
                        return photoPath.ToString();
                    }
                    catch (System.Exception ex)
                    {
                        DebugPrint("[SaveContactPicture] : " + ex.ToString(), SYNC_TYPE.Outlook_Contact);
                    }
                }
            }
            catch (System.Exception ex)
            {
                DebugPrint("[SaveContactPicture] : " + ex.ToString(), SYNC_TYPE.Outlook_Contact);
            }
            SetLastProcessMethodInfo("End : SaveContactPicture");

            // Reached for a missing picture or after a logged failure. Callers must treat null as
            // "no picture file".
            return null;
        }

        /// <summary>
        /// Object-model counterpart of SaveContactPicture_RC. It finds the attachment named exactly
        /// "ContactPicture.jpg" and saves it as &lt;folderPath&gt;\Photo\&lt;EntryID&gt;.jpg. It
        /// returns that path, or null when no such attachment exists or saving fails.
        /// </summary>
        private string SaveContactPicture(ContactItem contact)
        {
            SetLastProcessMethodInfo("Begin : SaveContactPicture");
            StringBuilder photoPath = new StringBuilder(folderPath);
            photoPath.Append("\\Photo\\");
            try
            {                
                
                if (contact != null &&
                    contact.Attachments.Count > 0)
                {
                    // Attachments are scanned in order and the method returns at the first match.
                    // A failure on one attachment is logged and the scan continues with the next.
                    foreach (object attachment in contact.Attachments)
                    {
                        try
                        {
                            Microsoft.Office.Interop.Outlook.Attachment att = (Microsoft.Office.Interop.Outlook.Attachment)attachment;

                            // The name is compared exactly and case-sensitively. Any other
                            // attachment, including one with differently cased letters, is not
                            // treated as the picture.
                            if (att.FileName == "ContactPicture.jpg")
                            {
                                Directory.CreateDirectory(photoPath.ToString());

                                // Uses the contact's EntryID as the file name, so each contact
                                // keeps one picture file that is overwritten on the next export.
                                photoPath.Append(contact.EntryID).Append(".jpg");
                                if (File.Exists(photoPath.ToString()))
                                {
                                    File.Delete(photoPath.ToString());
                                }
                                att.SaveAsFile(photoPath.ToString());
                                
                                return photoPath.ToString();
                            }
                        }
                        catch (System.Exception ex)
                        {
                            DebugPrint("[SaveContactPicture] : " + ex.ToString(), SYNC_TYPE.Outlook_Contact);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                DebugPrint("[SaveContactPicture] : " + ex.ToString(), SYNC_TYPE.Outlook_Contact);
            }
            SetLastProcessMethodInfo("End : SaveContactPicture");

            return null;
        }
        
        /// <summary>
        /// Picks one phone number to use as a key, checking fields in a fixed priority order from
        /// mobile through home, business, fax and car to other. Example: mobile null and home
        /// "555-0100" gives "555-0100". An empty but non-null field is returned as it is and stops
        /// the search.
        /// </summary>
        private string GetKeyPhoneNumber(ContactItem c)
        {
            if (c.MobileTelephoneNumber != null) return c.MobileTelephoneNumber;                
            if (c.HomeTelephoneNumber != null) return c.HomeTelephoneNumber;
            if (c.Home2TelephoneNumber != null) return c.Home2TelephoneNumber;
            if (c.BusinessTelephoneNumber != null) return c.BusinessTelephoneNumber;
            if (c.Business2TelephoneNumber != null) return c.Business2TelephoneNumber;
            if (c.HomeFaxNumber != null) return c.HomeFaxNumber;
            if (c.BusinessFaxNumber != null) return c.BusinessFaxNumber;
            if (c.CarTelephoneNumber != null) return c.CarTelephoneNumber;
            if (c.ISDNNumber != null) return c.ISDNNumber;
            if (c.CompanyMainTelephoneNumber != null) return c.CompanyMainTelephoneNumber;
            if (c.RadioTelephoneNumber != null) return c.RadioTelephoneNumber;
            if (c.OtherTelephoneNumber != null) return c.OtherTelephoneNumber;

            // No phone field is set, so an empty string is returned instead of null, which lets
            // callers compare the key without a null check.
            return string.Empty;
        }

        /// <summary>
        /// Returns the first non-null of the three e-mail fields, in order 1, 2, 3, or an empty
        /// string when all are null.
        /// </summary>
        private string GetKeyEmailAddress(ContactItem c)
        {
            if (c.Email1Address != null) return c.Email1Address;
            if (c.Email2Address != null) return c.Email2Address;
            if (c.Email3Address != null) return c.Email3Address;

            return string.Empty;
        }
        /// <summary>
        /// The messenger key has a single source, so it is the IM address or an empty string.
        /// </summary>
        private string GetKeyMessengerAddress(ContactItem c)
        {
            if (c.IMAddress != null) return c.IMAddress;
            return string.Empty;
        }

        /// <summary>
        /// Turns an Outlook Category object or a plain category string into a phonebook group whose
        /// GroupName and DisplayGroupName are the category name. Any other input, a null or empty
        /// name, or a COM failure gives null.
        /// </summary>
        protected PhoneBookGroupItem ConvertTargetGroup2Kies(object category)
        {
            if (category is Microsoft.Office.Interop.Outlook.Category)
            {
                Microsoft.Office.Interop.Outlook.Category targetCategory = category as Microsoft.Office.Interop.Outlook.Category;
                try
                {
                    // The name is checked before the counter is touched, so a rejected category
                    // does not use up a record id.
                    if (targetCategory == null || targetCategory.Name == null)
                    {
                        return null;
                    }
                    // group_recordid is post-incremented. Example: with the counter at 5, this
                    // group gets RecordID 5 and the counter moves to 6 for the next group.
                    PhoneBookGroupItem kiesGroup = new PhoneBookGroupItem()
                    {
                        RecordID = group_recordid++,
                        GroupName = targetCategory.Name,
                        DisplayGroupName = targetCategory.Name
                    };
                    return kiesGroup;
                }
                catch
                {
                    return null;
                }
            }
            else if (category is string)
            {
                string categoryString = category as string;
                try
                {
                    // An empty string is rejected like a null Category name, so no group ever has
                    // an empty name.
                    if (string.IsNullOrEmpty(categoryString))
                    {
                        return null;
                    }
                    PhoneBookGroupItem kiesGroup = new PhoneBookGroupItem()
                    {
                        RecordID = group_recordid++,
                        GroupName = categoryString,
                        DisplayGroupName = categoryString
                    };
                    return kiesGroup;
                }
                catch
                {
                    return null;
                }
            }
            else
                return null;
        }

        /// <summary>
        /// Collects the categories used by contacts, preferring Redemption when isUseRedemption
        /// allows it. If that attempt throws, the error is logged and the whole scan is redone
        /// through the Outlook object model.
        /// </summary>
        protected Dictionary<string, PhoneBookGroupItem_Custom> GetUsedCategoryInfo()
        {
            bool redemptionUsed = this.isUseRedemption();
            Dictionary<string, PhoneBookGroupItem_Custom> dicGroupInfo = null;
            try
            {
                dicGroupInfo = GetUsedCategoryInfo(redemptionUsed);
            }
            catch (System.Exception ex)
            {
                DebugPrint(ex.ToString(), SYNC_TYPE.Outlook_Contact);
                // The retry builds a new dictionary, so groups that the failed attempt collected
                // only in part are dropped, not mixed in. An exception on this second pass goes to
                // the caller.
                dicGroupInfo = GetUsedCategoryInfo(false);
            }
            return dicGroupInfo;
        }

        /// <summary>
        /// Builds one dictionary shared by all folders that are scanned, so a category used in
        /// several folders is added only once.
        /// </summary>
        protected Dictionary<string, PhoneBookGroupItem_Custom> GetUsedCategoryInfo(bool bUseRedemption)
        {
            Dictionary<string, PhoneBookGroupItem_Custom> dicGroupInfo = new Dictionary<string, PhoneBookGroupItem_Custom>();

            // With _bAllFolders set, every known folder is scanned. Otherwise only folders whose
            // key appears in _folderList are scanned.
            if (_bAllFolders)
            {
                foreach (KeyValuePair<string, MAPIFolder> kv in _listAllFolders)
                {
                    MAPIFolder folder = kv.Value;
                    GetUsedCategoryInfoFromFolder(folder, dicGroupInfo, bUseRedemption);
                }
            }
            else
            {
                foreach (KeyValuePair<string, MAPIFolder> kv in _listAllFolders)
                {
                    if (_folderList.Contains(kv.Key))
                    {
                        MAPIFolder folder = kv.Value;
                        GetUsedCategoryInfoFromFolder(folder, dicGroupInfo, bUseRedemption);
                    }
                }
            }

            return dicGroupInfo;
        }

        /// <summary>
        /// Reads the category names used in one folder and adds a group record to dicGroupInfo for
        /// each category not already in it.
        /// </summary>
        private void GetUsedCategoryInfoFromFolder(MAPIFolder folder, Dictionary<string, PhoneBookGroupItem_Custom> dicGroupInfo, bool bUseRedemption)
        {
            List<string> listCategory = null;
            if (bUseRedemption)
            {
                // The Redemption control is created once and then pointed at each later folder's
                // items, so one instance serves the whole scan.
                if (_rc == null)
                {
                    _rc = new RedemptionControl(folder.Items);
                }
                else
                {
                    _rc.SetFolderItem(folder.Items);
                }
                // The result is cast with "as". A list of any other type becomes null, and the
                // folder is then skipped silently.
                listCategory = _rc.GetAllCategoryName() as List<string>;
            }
            else
            {
                listCategory = GetAllCategoriesName(folder) as List<string>;
            }

            if (listCategory == null)
            {
                return;
            }
            
            foreach (string categoryName in listCategory)
            {                
                // Office 2003에 User Category 생성 불가능
                // Category 만 있는 상황만 구분
                if (_sOutlookVersion.Equals("11"))
                {
                    if (IsCategoriesForString(categoryName))
                    {
                        // In this branch the category name itself is the dictionary key.
                        if (!dicGroupInfo.ContainsKey(categoryName))
                        {
                            PhoneBookGroupItem_Custom groupTemp = new PhoneBookGroupItem_Custom();
                            groupTemp.GroupItem = ConvertTargetGroup2Kies(categoryName);
                            groupTemp.OriginalName = groupTemp.GroupItem.GroupName;
                            dicGroupInfo.Add(categoryName, groupTemp);
                        }
                    }
                }
                else
                {
                    // Category 로 만들어진 상황 및 Text로 지정한 것 구분
                    object category = GetCetegoryByName(categoryName);                    
                    // GetCetegoryByName may return a Category object or a plain string. Null or
                    // any other type adds nothing.
                    if (category != null)
                    {
                        if (category is Microsoft.Office.Interop.Outlook.Category)
                        {
                            Microsoft.Office.Interop.Outlook.Category tempCategory = category as Microsoft.Office.Interop.Outlook.Category;                            
                            // Real categories are keyed by CategoryID, not by name, so two entries
                            // with the same name but different ids stay separate.
                            if (!dicGroupInfo.ContainsKey(tempCategory.CategoryID))
                            {
                                PhoneBookGroupItem_Custom groupTemp = new PhoneBookGroupItem_Custom();
                                groupTemp.GroupItem = ConvertTargetGroup2Kies(tempCategory);
                                // OriginalName keeps the name as read from Outlook, so a later
                                // rename of the group can still be traced back to its category.
                                groupTemp.OriginalName = groupTemp.GroupItem.GroupName;
                                dicGroupInfo.Add(tempCategory.CategoryID, groupTemp);
                            }
                        }
                        // Category가 String 일 경우에는 예외처리
                        else if (category is string)
                        {
                            string tempString = category as string;                            
                            // A name that resolves only to text is keyed by the string itself.
                            if (!dicGroupInfo.ContainsKey(tempString))
                            {
                                PhoneBookGroupItem_Custom groupTemp = new PhoneBookGroupItem_Custom();
                                groupTemp.GroupItem = ConvertTargetGroup2Kies(tempString);
                                groupTemp.OriginalName = groupTemp.GroupItem.GroupName;
                                dicGroupInfo.Add(tempString, groupTemp);
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Removes the category sName from every contact in the selected folders, using the same
        /// folder choice as the category scan.
        /// </summary>
        protected void DeleteCategoryForAllContact(string sName)
        {
            if (_bAllFolders)
            {
                foreach (KeyValuePair<string, MAPIFolder> kv in _listAllFolders)
                {
                    MAPIFolder folder = kv.Value;
                    DeleteCategoryForAllContact(folder, sName);
                }
            }
            else
            {
                foreach (KeyValuePair<string, MAPIFolder> kv in _listAllFolders)
                {
                    if (_folderList.Contains(kv.Key))
                    {
                        MAPIFolder folder = kv.Value;
                        DeleteCategoryForAllContact(folder, sName);
                    }
                }
            }
        }

        /// <summary>
        /// Only ContactItem entries are changed. Other item types in the folder are skipped.
        /// </summary>
        private void DeleteCategoryForAllContact(MAPIFolder folder, string sName)
        {
            foreach (object o in folder.Items)
            {
                if (o is ContactItem)
                {
                    ContactItem c = o as ContactItem;

                    // Contacts with no categories are left alone and do not trigger the metadata
                    // update below.
                    if (!string.IsNullOrEmpty(c.Categories))
                    {
                        try
                        {
                            // The list is rebuilt without sName. Each entry has its leading spaces
                            // trimmed and is then compared exactly with sName. Example: "Family,
                            // Work" with sName "Work" becomes "Family".
                            string[] cate = c.Categories.Split(',');
                            string str = string.Empty;

                            foreach (string set in cate)
                            {
                                string chk = set.TrimStart(' ');
                                if (chk == sName)
                                    continue;
                                if (!string.IsNullOrEmpty(str))
                                {
                                    str += ";";
                                }
                                str += chk;
                            }

                            // Save is needed here for the removal to persist. If Save throws, the
                            // error is logged and the loop continues with the next contact.
                            c.Categories = str;
                            c.Save();
                        }
                        catch (System.Exception e1)
                        {
                            DebugPrint("Delete and Save Category Fails." + e1.ToString(), SYNC_TYPE.Outlook_Contact);
                        }
                        // Called after the try block, so the metadata update runs for every
                        // contact that had categories, whether or not the save succeeded.
                        MetaDataSettingForManualCategorySetting(folder, c);                        
                    }
                }
            }
        }
        
    }
}
