/*
 * Keeps the list of ItemMetadata records for a sync store and persists it to one file with
 * BinaryFormatter. Create or Load must be called first: both set Path and Data, and until then
 * those getters throw. Lookups search the list in order, return clones so callers cannot change
 * stored records by accident, and skip tombstones in the SUID and duplicate searches. The
 * duplicate searches only consider entries not yet mapped. Save drops tombstones, clears contact
 * ItemOldData and marks every remaining entry mapped, so after a save none of them take part in
 * duplicate matching. SetItemInfo, ReplaceItem and ChangeItemInfo write clones back into the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Microsoft.Synchronization;
using CalleVex.Sync;

namespace Kies.Plugin.SyncProviderLib
{
    public class MetadataStore : IEnumerable<ItemMetadata>
    {
        /// <summary>
        /// Null until Create or Load runs; Load sets it even when reading the file fails.
        /// </summary>
        private string path;
        private List<ItemMetadata> data;

        public string Path
        {
            get
            {
                if (path == null)
                {
                    throw new InvalidOperationException("Path is not set until metadata store is created / loaded.");
                }

                return path;
            }

            private set
            {
                path = value;
            }
        }

        /// <summary>
        /// The setter accepts null, after which the getter throws again; every public lookup reads
        /// through this getter.
        /// </summary>
        public List<ItemMetadata> Data
        {
            get
            {
                if (data == null)
                {
                    throw new InvalidOperationException("Metadata store contains no data (need to load or create).");
                }

                return data;
            }

            set
            {
                data = value;
            }
        }

        /// <summary>
        /// FileMode.Create in Save overwrites any existing file at this path with an empty list.
        /// </summary>
        public void Create(string path)
        {
            Path = path;
            Data = new List<ItemMetadata>();
            Save();
        }

        private static System.Reflection.Assembly LoadComponentAssembly(object sender, ResolveEventArgs args)
        {
            string strAssemblyName = args.Name.Substring(0, args.Name.IndexOf(","));
            string strFileName = strAssemblyName + ".dll";
            return System.Reflection.Assembly.LoadFrom(strFileName);
        }

        /// <summary>
        /// Returns false if deserialization throws; if the file holds something other than a
        /// List&lt;ItemMetadata&gt;, the `as` cast leaves Data null and later Data reads throw. The
        /// FileStream is opened outside the try, so a missing file throws instead of returning
        /// false.
        /// </summary>
        public bool Load(string path)
        {
            bool ret = false;

            Path = path;

            FileStream fileStream = new FileStream(Path, FileMode.Open);

            try
            {
                // The handler is attached only while deserializing so stored type names resolve
                // against assemblies already loaded in the domain, even if the version in the file
                // differs.
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(resolveEventHandler);
                BinaryFormatter binaryFormatter = new BinaryFormatter();

                Data = binaryFormatter.Deserialize(fileStream) as List<ItemMetadata>;
                
                fileStream.Close();
                ret = true;
            }
            catch (Exception)
            {
                ret = false;
            }
            finally
            {
                // Removal works with a new delegate because delegates compare equal by target and
                // method, so the handler attached above is detached here.
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(resolveEventHandler);
                fileStream.Close();
            }

            return ret;
        }

        /// <summary>
        /// Matches the requested simple name (text before the first comma) against each loaded
        /// assembly's FullName and returns the first match; null tells the runtime resolution
        /// failed. A name without a comma is compared as a whole.
        /// </summary>
        private System.Reflection.Assembly resolveEventHandler(object sender, ResolveEventArgs args)
        {
            System.Reflection.Assembly MyAssembly = null;
            string strTmpAssemblyName;

            strTmpAssemblyName = args.Name.Split(',')[0];

            System.Reflection.Assembly[] astrAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (System.Reflection.Assembly entry in astrAssemblies)
            {
                if (strTmpAssemblyName == entry.FullName.Split(',')[0])
                {
                    MyAssembly = entry;
                    break;
                }
            }

            return MyAssembly;
        }

        /// <summary>
        /// The bool from Load is dropped, and Path throws if no store was created or loaded.
        /// </summary>
        public void Refresh()
        {
            Load(Path);
        }

        /// <summary>
        /// Any exception, including a failed open, is logged and swallowed, so callers cannot tell
        /// whether the file was written.
        /// </summary>
        public void Save()
        {
            try
            {
                FileStream fileStream = new FileStream(Path, FileMode.Create);

                //Remove tombstone item
                for (int i = data.Count - 1; i >= 0; --i)
                {
                    // Iterating backwards keeps indexes valid while RemoveAt shifts later entries
                    // down; tombstones are dropped from memory as well as from the file.
                    if (data[i].IsTombstone)
                    {
                        data.RemoveAt(i);
                    }
                }
                // 2012.02.11 : Due to micro signature, Exception occurs when serialize contact item data (preventing Contact item updated hash data serialization) 
                SyncHelper.DebugPrint("Delete ItemOldData~", SYNC_TYPE.common);
                // This changes the live list, not just what is written: after Save every entry is
                // mapped, so Has returns true for each and the TryGetDuplicateItem overloads
                // ignore all of them. Schedule and group ItemOldData are kept, which the schedule
                // duplicate search relies on.
                foreach (ItemMetadata data in this.Data)
                {
                    if (data is ItemContactMetadata)
                    {
                        (data as ItemContactMetadata).ItemOldData = null;
                    }
                    // 2012.04.02 : Starter doesn't check untracking item. (When sync done afrer reset the data, obligatorily delete all item doing map)
                    data.MappedItem = true;
                }

                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(fileStream, Data);
                fileStream.Close();
            }
            catch (Exception e)
            {
                SyncHelper.DebugPrint(e.ToString(), SYNC_TYPE.common);
            }
        }

        /// <summary>
        /// Builds a map from Suid to the stored record (not a clone) for non-tombstone entries;
        /// entries with a null Suid are logged and skipped, and for a repeated Suid the first entry
        /// in list order wins.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, object> GetTemporaryHashData()
        {
            System.Collections.Generic.Dictionary<string, object> dicTempData = new System.Collections.Generic.Dictionary<string, object>();

            foreach (ItemMetadata item in Data)
            {
                if (!item.IsTombstone)
                {
                    if (item.Suid == null)
                    {
                        SyncHelper.DebugPrint("[GetTemporaryHashData] item.Suid is NULL", SYNC_TYPE.common);
                        continue;
                    }
                    if (dicTempData.ContainsKey(item.Suid))
                        continue;

                    dicTempData.Add(item.Suid, item);
                }
            }

            return dicTempData;
        }

        /// <summary>
        /// Attempts to retrieve a metadata entry from the metadata store according to the supplied item SUID.
        /// </summary>
        /// <param name="suid">The SUID of the item to query.</param>
        /// <param name="item">If the method is successful, a copy of the item's metadata.</param>
        /// <returns>true if the SUID is a valid entry; otherwise, false.</returns>
        public bool TryGetItem(string suid, out ItemMetadata item)
        {
            // Tombstones are skipped, so a deleted entry with this SUID reads as not found.
            ItemMetadata existingItem = Data.Find(
                delegate(ItemMetadata compareItem)
                {
                    return compareItem.Suid == suid && !compareItem.IsTombstone;
                });

            if (existingItem == null)
            {
                // No existing entry with this ID.
                item = null;
                return false;
            }

            item = existingItem.Clone();
            return true;
        }

        public bool TryGetItemContact(string suid, out ItemMetadata item)
        {
            // Each type-specific variant collects every live entry with the SUID and returns a
            // clone of the first one of the wanted type, so entries of different kinds sharing a
            // SUID do not shadow each other.
            List<ItemMetadata> itemList = Data.FindAll(
                delegate(ItemMetadata compareItem)
                {
                    return compareItem.Suid == suid && !compareItem.IsTombstone;
                });


            foreach (ItemMetadata i in itemList)
            {
                if (i is ItemContactMetadata)
                {
                    item = i.Clone();
                    return true;
                }
            }

            item = null;
            return false;
        }

        public bool TryGetItemGroup(string suid, out ItemMetadata item)
        {
            List<ItemMetadata> itemList = Data.FindAll(
                delegate(ItemMetadata compareItem)
                {
                    return compareItem.Suid == suid && !compareItem.IsTombstone;
                });


            foreach (ItemMetadata i in itemList)
            {
                if (i is ItemGroupMetadata)
                {
                    item = i.Clone();
                    return true;
                }
            }

            item = null;
            return false;
        }

        public bool TryGetItemScheduleGroup(string suid, out ItemMetadata item)
        {
            List<ItemMetadata> itemList = Data.FindAll(
                delegate(ItemMetadata compareItem)
                {
                    return compareItem.Suid == suid && !compareItem.IsTombstone;
                });


            foreach (ItemMetadata i in itemList)
            {
                // The `is` test also accepts ItemTaskGroupMetadata entries, which derive from
                // ItemScheduleGroupMetadata.
                if (i is ItemScheduleGroupMetadata)
                {
                    item = i.Clone();
                    return true;
                }
            }

            item = null;
            return false;
        }

        public bool TryGetItemTaskGroup(string suid, out ItemMetadata item)
        {
            List<ItemMetadata> itemList = Data.FindAll(
                delegate(ItemMetadata compareItem)
                {
                    return compareItem.Suid == suid && !compareItem.IsTombstone;
                });


            foreach (ItemMetadata i in itemList)
            {
                if (i is ItemTaskGroupMetadata)
                {
                    item = i.Clone();
                    return true;
                }
            }

            item = null;
            return false;
        }

        public bool TryGetItemCalendar(string suid, out ItemMetadata item)
        {
            List<ItemMetadata> itemList = Data.FindAll(
                delegate(ItemMetadata compareItem)
                {
                    return compareItem.Suid == suid && !compareItem.IsTombstone;
                });


            foreach (ItemMetadata i in itemList)
            {
                if (i is ItemScheduleMetadata)
                {
                    item = i.Clone();
                    return true;
                }
            }

            item = null;
            return false;
        }

        /// <summary>
        /// Returns 0 when either side is null or empty, 1 when equal as given or after phone
        /// normalization, else -1; e.g. ("", "123") gives 0. The empty flag it passes is not read
        /// afterwards.
        /// </summary>
        private int SameOrEmpty(string source, string target)
        {
            bool IsAllEmpty = true;
            if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(target)) return 0;
            if (source.Equals(target)) return 1;

            if (IsEqualWithSpecial(source, target, ref IsAllEmpty))
            {
                return 1;
            }

            return -1;

        }

        /// <summary>
        /// Both empty counts as a match and sets isAllEmpty to true; one empty is a mismatch;
        /// otherwise spaces are removed before comparing, so "Test Name" equals "TestName".
        /// </summary>
        private bool compareUriForName(string compareItemContact, string uri, ref bool isAllEmpty)
        {
            if (string.IsNullOrEmpty(compareItemContact) && string.IsNullOrEmpty(uri))
            {
                isAllEmpty = true;
                return true;
            }

            if (string.IsNullOrEmpty(compareItemContact) || string.IsNullOrEmpty(uri))
            {
                return false;
            }

            return compareItemContact.Replace(" ", "") == uri.Replace(" ", "");
        }
        /// <summary>
        /// isAllEmpty starts true and is cleared once either side of any checked field is
        /// non-empty; it stays true only while every field seen so far was empty on both sides. A
        /// match needs both sides non-empty and equal once spaces are removed.
        /// </summary>
        private bool compareUri(string compareItemContact, string uri, ref bool isAllEmpty)
        {
            if (string.IsNullOrEmpty(compareItemContact) || string.IsNullOrEmpty(uri))
            {
                if (isAllEmpty && !(string.IsNullOrEmpty(compareItemContact) && string.IsNullOrEmpty(uri)))
                {
                    isAllEmpty = false;
                }

                return false;
            }

            isAllEmpty = false;
            return compareItemContact.Replace(" ", "") == uri.Replace(" ", "");
        }

        /// <summary>
        /// Same empty-flag rule as compareUri, but non-empty values are compared after
        /// SyncHelper.NormalizePhoneNumber rather than by removing spaces.
        /// </summary>
        private bool IsEqualWithSpecial(string sSource, string sTarget, ref bool isAllEmpty)
        {
            if (string.IsNullOrEmpty(sSource) || string.IsNullOrEmpty(sTarget))
            {
                if (isAllEmpty && !(string.IsNullOrEmpty(sSource) && string.IsNullOrEmpty(sTarget)))
                {
                    isAllEmpty = false;
                }

                return false;
            }

            isAllEmpty = false;
            string sSrc = SyncHelper.NormalizePhoneNumber(sSource, true);
            string sDest = SyncHelper.NormalizePhoneNumber(sTarget, true);

            if (sSrc == sDest)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A contact matches when the names match and at least one of phone, e-mail or messenger
        /// matches, or all three are empty on both sides while the name is not. E.g. stored "Test
        /// Name" with no other fields and incoming "TestName" with none: name matches, IsAllEmpty
        /// stays true, IsNameAllEmpty stays false, so it is a duplicate.
        /// </summary>
        public bool TryGetDuplicateItem(string uri, string mobileNumberUri, string emailAddressUri, string messengerAddressUri, out ItemMetadata item, SettingInfo settingInfo)
        {
            foreach (ItemMetadata compareItem in Data)
            {
                if (!compareItem.IsTombstone 
                    && !(compareItem is ItemGroupMetadata)
                    && !compareItem.MappedItem)
                {
                    ItemContactMetadata contact = compareItem as ItemContactMetadata;

                    bool IsAllEmpty = true;
                    bool IsNameAllEmpty = false;

                    // contact.Uri throws InvalidOperationException if that stored entry never had
                    // its Uri set.
                    bool isNameAllRight = compareUriForName(contact.Uri, uri, ref IsNameAllEmpty);

                    // Nulls become empty strings here; IsEqualWithSpecial treats both alike, so
                    // this only makes the inputs explicit.
                    bool isPhoneNumberAllRight = IsEqualWithSpecial(contact.MobileNumberUri == null ? string.Empty : contact.MobileNumberUri, 
                                                                    mobileNumberUri == null ? string.Empty : mobileNumberUri, 
                                                                    ref IsAllEmpty) ;
                    bool isEmailAllRight = compareUri(contact.EmailAddressUri, emailAddressUri, ref IsAllEmpty);

                    bool isMessengerAllRight = compareUri(contact.MessengerAddressUri, messengerAddressUri, ref IsAllEmpty );

                    if (isNameAllRight
                        && (isPhoneNumberAllRight
                        || isEmailAllRight
                        || isMessengerAllRight
                        || (IsAllEmpty && !IsNameAllEmpty))
                        )
                    {
                        item = compareItem.Clone();
                        return true;
                    }
                }
            }

            item = null;
            return false;
        }

        public bool TryGetDuplicateItem(string uri, out ItemMetadata item)
        {
            foreach (ItemMetadata compareItem in Data)
            {
                if (!compareItem.IsTombstone
                    && !(compareItem is ItemContactMetadata)
                    && !compareItem.MappedItem)
                {
                    // The task-group check comes before the schedule-group check because a task
                    // group also passes the schedule-group `is` test. Group URIs are compared
                    // exactly, without removing spaces.
                    if (compareItem is ItemGroupMetadata)
                    {
                        if (((ItemGroupMetadata)compareItem).Uri == uri)
                        {
                            item = compareItem.Clone();
                            return true;
                        }   
                    }else if(compareItem is ItemTaskGroupMetadata)
                    {
                        if (((ItemTaskGroupMetadata)compareItem).Uri == uri)
                        {
                            item = compareItem.Clone();
                            return true;
                        }
                    }else if(compareItem is ItemScheduleGroupMetadata)
                    {
                        if(((ItemScheduleGroupMetadata)compareItem).Uri == uri)
                        {
                            item = compareItem.Clone();
                            return true;
                        }
                    }
                   
                }
            }

            item = null;
            return false;
        }

        /// <summary>
        /// A calendar entry matches when title, start, end and calendar type all agree. Titles are
        /// cut to iMaxLengthSubject, passed through CalendarItem.SimpleString and stripped of
        /// spaces before comparing.
        /// </summary>
        public bool TryGetDuplicateItem(string sTitle, DateTime dtStartTime, DateTime dtEndTime, bool IsAllDay, CalendarEnumType calType, int iMaxLengthSubject, int iMaxLengthDetail, out ItemMetadata item)
        {
            foreach (ItemMetadata compareItem in Data)
            {
                if (!compareItem.IsTombstone
                    && !compareItem.MappedItem)
                {
                    ItemScheduleMetadata schedule = compareItem as ItemScheduleMetadata;

                    if (schedule != null)
                    {
                        string cmpStr = (string.IsNullOrEmpty(sTitle) ? "" : sTitle);
                        string compItemStr = (string.IsNullOrEmpty(schedule.Subject) ? "" : schedule.Subject);

                        // Truncation happens before space removal, so with iMaxLengthSubject 5 the
                        // title "Team meeting" is cut to "Team " and only that prefix is compared.
                        if (cmpStr != null) cmpStr = cmpStr.Substring(0, Math.Min(cmpStr.Length, iMaxLengthSubject));
                        if (compItemStr != null) compItemStr = compItemStr.Substring(0, Math.Min(compItemStr.Length, iMaxLengthSubject));

                        bool isEqualTitle = ((cmpStr == null ? "" : Kies.Common.DeviceServiceLib.DeviceDataService.Data.CalendarItem.SimpleString(cmpStr)).Replace(" ", "")
                                      == (compItemStr == null ? "" : Kies.Common.DeviceServiceLib.DeviceDataService.Data.CalendarItem.SimpleString(compItemStr)).Replace(" ", ""));


                        // Normal entries need the exact same DateTime; any other calendar type
                        // compares ToString("d") short-date strings in the current culture, so
                        // time of day is ignored.
                        bool isEqualStartTie = ((calType == CalendarEnumType.Normal)? dtStartTime == schedule.StartTime : dtStartTime.ToString("d") == schedule.StartTime.ToString("d"));

                        // For all-day entries the end time is not compared at all.
                        bool isEqualEndTime = (IsAllDay || ((calType == CalendarEnumType.Normal) ? dtEndTime == schedule.EndTime : dtEndTime.ToString("d") == schedule.EndTime.ToString("d")));

                        // Reads ItemOldData of the stored entry, so a schedule record without
                        // ItemOldData throws NullReferenceException here.
                        bool isSameType = (calType == schedule.ItemOldData.CalendarType);

                        if (isEqualTitle
                            && isEqualStartTie
                            && isEqualEndTime
                            && isSameType)
                        {
                            item = compareItem.Clone();
                            return true;
                        }
                    }
                }
            }

            item = null;
            return false;
        }

        /// <summary>
        /// Memo match: both bodies go through SyncHelper.SimpleString, are cut to iMaxLengthDetail,
        /// then lose their spaces. With a limit of 4, "a b c d" becomes "a b " then "ab", while "ab
        /// cd" becomes "ab c" then "abc", so they differ. Only live, unmapped memos count.
        /// </summary>
        public bool TryGetDuplicateItem(string Body, int iMaxLengthDetail,out ItemMetadata item)
        {
            ItemMetadata existingItem = Data.Find(
                delegate(ItemMetadata compareItem)
                {
                    ItemMemoMetadata memo = compareItem as ItemMemoMetadata;

                    if (memo == null)
                    {
                        return false;
                    }

                    string cmpStr = (Body == null) ? "" : SyncHelper.SimpleString(Body);
                    string compItemStr = (memo.Body == null) ? "" : SyncHelper.SimpleString(memo.Body);

                    cmpStr = cmpStr.Substring(0, Math.Min(cmpStr.Length, iMaxLengthDetail));
                    compItemStr = compItemStr.Substring(0, Math.Min(compItemStr.Length, iMaxLengthDetail));

                    cmpStr = cmpStr.Replace(" ", "");
                    compItemStr = compItemStr.Replace(" ", "");

                    return cmpStr == compItemStr
                        && !compareItem.IsTombstone  
                        && !compareItem.MappedItem;
                } );

            if (existingItem == null)
            {
                // No existing entry with this ID.
                item = null;
                return false;
            }

            item = existingItem.Clone();
            return true;
        }

        /// <summary>
        /// Attempts to retrieve a metadata entry from the metadata store according to the supplied item identifier.
        /// </summary>
        /// <param name="itemId">The identifier of the item to query.</param>
        /// <param name="item">If the method is successful, a copy of the item's metadata.</param>
        /// <returns>true if the ID is a valid entry; otherwise, false.</returns>
        public bool TryGetItem(SyncId itemId, out ItemMetadata item)
        {
            // Unlike the SUID lookup, tombstones are included here.
            ItemMetadata existingItem = Data.Find(
                delegate(ItemMetadata compareItem)
                {
                    return compareItem.ItemId == itemId;
                });

            if (existingItem == null)
            {
                // No existing entry with this ID.
                item = null;
                return false;
            }

            item = existingItem.Clone();
            return true;
        }

        /// <summary>
        /// Returns a clone; an out-of-range index throws ArgumentOutOfRangeException from the list.
        /// </summary>
        public ItemMetadata GetItem(int index)
        {
            return Data[index].Clone();
        }

        /// <summary>
        /// Returns the stored object itself, so changes made by the caller change the store
        /// directly.
        /// </summary>
        public ItemMetadata GetItemDirect(int index)
        {
            return Data[index];
        }

        /// <summary>
        /// Returns whether the store contains mapped metadata for an item identifier.
        /// </summary>
        /// <param name="itemId">An item identifier.</param>
        /// <returns>Whether mapped metadata for the supplied item identifier is currently in the store.</returns>
        public bool Has(SyncId itemId)
        {
            // Only mapped entries count; an unmapped entry with this ItemId reads as absent.
            return Data.Exists(
                delegate(ItemMetadata compareItem)
                {
                    return compareItem.ItemId == itemId
                        && compareItem.MappedItem;
                });
        }

        public int NumEntries
        {
            get { return Data.Count; }
        }

        /// <summary>
        /// Inserts or updates by ItemId, storing a clone so later changes to the caller's object do
        /// not reach the store.
        /// </summary>
        public void SetItemInfo(ItemMetadata itemMetadata)
        {
            int index = Data.FindIndex(
                delegate(ItemMetadata compareItem)
                {
                    return compareItem.ItemId == itemMetadata.ItemId;
                });
            if (index >= 0)
            {
                Data[index] = itemMetadata.Clone();
            }
            else
            {
                Data.Add(itemMetadata.Clone());
            }
        }

        /// <summary>
        /// Replaces the entry whose ItemId equals oldMetadata's with a clone of newMetadata; if
        /// there is none, nothing happens, unlike ReplaceItem, which throws.
        /// </summary>
        public void ChangeItemInfo(ItemMetadata oldMetadata, ItemMetadata newMetadata)
        {
            int index = Data.FindIndex(
                    delegate(ItemMetadata compareItem)
                    {
                        return compareItem.ItemId == oldMetadata.ItemId;
                    });

            if (index >= 0)
            {
                Data[index] = newMetadata.Clone();
            }
        }

        /// <summary>
        /// Replaces an item's existing metadata entry with a new one. 
        /// </summary>
        /// <param name="oldItemId">The existing item metadata entry identifier.</param>
        /// <param name="item">The new item metadata.</param>
        /// <remarks>
        /// Care is taken to ensure that if this method throws, the metadata store is unchanged.
        /// </remarks>
        public void ReplaceItem(SyncId oldItemId, ItemMetadata item)
        {
            int index = Data.FindIndex(
                    delegate(ItemMetadata compareItem)
                    {
                        return compareItem.ItemId == oldItemId;
                    });

            if (index < 0)
            {
                throw new KeyNotFoundException("Entry with ItemId == oldItemId not found.");
            }

            Data[index] = item.Clone();
        }

        #region IEnumerable Members

        /// <summary>
        /// Enumerates the live list without cloning; adding or removing entries during enumeration
        /// makes List&lt;T&gt; throw InvalidOperationException.
        /// </summary>
        public IEnumerator<ItemMetadata> GetEnumerator()
        {
            return Data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Data.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Removes only the first entry with this ItemId; if none exists FindIndex returns -1 and
        /// RemoveAt throws ArgumentOutOfRangeException.
        /// </summary>
        public void DeleteItem(SyncId itemId)
        {

            int index =Data.FindIndex(
                    delegate(ItemMetadata compareItem)
                    {
                        return compareItem.ItemId == itemId;
                    });

            data.RemoveAt(index);
        }

        /// <summary>
        /// Nothing is saved here. Path is kept, but Data and every lookup throw until Create or
        /// Load runs again.
        /// </summary>
        public void CloseStore()
        {
            if (data != null)
            {
                data.Clear();
                data = null;
            }
        }
    }
}
