/*
 * Holds a list of ItemMetadata in memory and persists it as one BinaryFormatter file; Create or
 * Load must run first, since Path and Data throw until then. Lookups scan the list in order with
 * Find and return Clone copies, so changes to a returned item reach the list only through
 * SetItemInfo, ChangeItemInfo or ReplaceItem, which store clones as well. GetItemDirect and
 * enumeration are the only paths that hand out the live objects. The duplicate searches compare
 * normalized contact or schedule fields to pair incoming records with stored entries that are live
 * and not yet mapped. Nothing reaches the file until Save runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Synchronization;
using System.Reflection;

namespace CalleVex.Sync
{
    public class MetadataStore : IEnumerable<ItemMetadata>
    {
        private string path;
        /// <summary>
        /// Null until Create or Load, and set back to null by CloseStore.
        /// </summary>
        List<ItemMetadata> data;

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
            private set { path = value; }
        }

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
        /// Saves straight away, so the file exists holding an empty list even if nothing else is
        /// ever saved.
        /// </summary>
        public void Create(string path)
        {
            Path = path;

            Data = new List<ItemMetadata>();
            Save();
        }

        /// <summary>
        /// Takes the text before the first comma of the requested name and loads "&lt;name&gt;.dll"
        /// with Assembly.LoadFrom, which resolves a relative path against the current directory; a
        /// name with no comma makes Substring throw.
        /// </summary>
        private static Assembly LoadComponentAssembly(object sender, ResolveEventArgs args)
        {
            string componentName = "";
            componentName = args.Name.Substring(0, args.Name.IndexOf(','));
            string FilePath = componentName + ".dll";
            return Assembly.LoadFrom(FilePath);
        }

        public bool Load(string path)
        {
            bool res = false;
            Path = path;
            // Opened before the try, so a missing file throws out of Load instead of returning
            // false.
            FileStream fs = new FileStream(Path, FileMode.Open);

            try
            {
                // The handler is attached only while deserializing, so type names recorded in the
                // file resolve against assemblies already loaded, matched by simple name whatever
                // their version.
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(this.resolveEventHandler);

                BinaryFormatter bf = new BinaryFormatter();
                // Any deserialization error is caught below and reported only as a false result.
                Data = bf.Deserialize(fs) as List<ItemMetadata>;
                fs.Close();
                res = true;
            }
            catch (Exception)
            {
                res = false;
            }
            finally
            {
                // A new delegate for the same instance and method compares equal, so this removes
                // the handler added above.
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(this.resolveEventHandler);
                fs.Close();
            }
            return res;
        }

        private Assembly resolveEventHandler(object sender, ResolveEventArgs args)
        {
            Assembly output = null;

            String compName = args.Name.Split(new Char[] { ',' })[0];
            Assembly[] CurrentAssemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly ProgAssembly in CurrentAssemblies)
            {
                // split comp name
                String[] temp = ProgAssembly.FullName.Split(new Char[] { ',' });

                if (compName == temp[0])
                {
                    output = ProgAssembly;
                    break;
                }
            }

            return output;
        }

        public void Refresh()
        {
            // Replaces the in-memory list with the file contents, dropping unsaved changes; the
            // success flag from Load is discarded.
            Load(Path);
        }

        public void Save()
        {
            try
            {
                // Writes the whole list in one go, replacing the file's contents from the start.
                FileStream fs = new FileStream(Path, FileMode.OpenOrCreate);

                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(fs, Data);
                fs.Close();
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so a caller gets no sign that saving
                // failed.
                SyncHelper.DebugPrint(ex.ToString());
            }
        }

        /// <summary>
        /// Maps suid to the live (not cloned) entry for every non-tombstone item; Dictionary.Add
        /// throws on a repeated suid and on a null one.
        /// </summary>
        public Dictionary<string, object> GetTemporaryHashData()
        {
            Dictionary<string, object> hashManager = new Dictionary<string, object>();
            foreach (ItemMetadata data in Data)
            {
                if (!data.IsTombstone)
                    hashManager.Add(data.Suid,data);
            }

            return hashManager;
        }

        public bool TryGetItem(string suid, out ItemMetadata item)
        {
            // Returns the first live entry with this suid; tombstoned entries with the same suid
            // are ignored.
            ItemMetadata res = Data.Find(delegate(ItemMetadata compareItem) { if (compareItem.Suid == suid && compareItem.IsTombstone == false) return true; else return false; });
            
            if (res == null)
            {
                item = null;
                return false;
            }

            item = res.Clone();
            return true;
        }

        /// <summary>
        /// Like TryGetItem by suid, but the entry's earlier calendar record must also be of the
        /// requested calendar type, so one suid can be told apart across schedule, task and other
        /// types.
        /// </summary>
        public bool TryGetItemCalendar(string suid, out ItemMetadata item, CalleVex.Common.Data.CalendarEnumType calendarType)
        {
            ItemMetadata res = Data.Find(delegate(ItemMetadata compareItem) 
            {
                ItemScheduleMetadata it = compareItem as ItemScheduleMetadata;
                if (compareItem.Suid == suid 
                    && compareItem.IsTombstone == false 
                    && it.ItemOldData.CalendarType == calendarType) 
                    return true; 
                else 
                    return false; 
            });

            if (res == null)
            {
                item = null;
                return false;
            }

            item = res.Clone();
            return true;
        }

        /// <summary>
        /// Three-way result: 0 when either side is null or empty, 1 when the values match exactly
        /// or after phone normalization, -1 otherwise; ("", "123") gives 0 and ("123", "124") gives
        /// -1.
        /// </summary>
        private int SameOrEmpty(string source, string target)
        {
            int checkSame = 1;
            if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(target))
            {
                checkSame = 0;
                return checkSame;
            }

            if (source.Equals(target))
                checkSame = 1;
            else if (IsEqualWithSpecial(source, target) == true)
            {
                checkSame = 1;
            }
            else
                checkSame = -1;

            return checkSame;
        }

        private bool IsEqualWithSpecial(string sSource, string sTarget)
        {
            string sTmpSource = SyncHelper.NormalizePhoneNumber(sSource);
            string sTmpTarget = SyncHelper.NormalizePhoneNumber(sTarget);

            // The character class matches each of the three characters "(", "*" and ")".
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@"[(*)]");

            // After SyncHelper.NormalizePhoneNumber, spaces and those characters are removed from
            // both sides before comparing, so "(02) 123" and "02123" become equal as long as
            // normalization keeps their digits.
            string sDestSource = r.Replace(sTmpSource.Replace(" ", ""), "");
            string sDestTarget = r.Replace(sTmpTarget.Replace(" ", ""), "");

            if (sDestSource == sDestTarget)
                return true;
            return false;
        }

        /// <summary>
        /// Returns a clone of the first live, unmapped contact entry that matches on every
        /// criterion switched on in settingInfo; with Name, Tel and Email all off, any live
        /// unmapped entry qualifies.
        /// </summary>
        public bool TryGetDuplicateItem(string uri, string mobileNumberUri, string emailAddressUri, out ItemMetadata item, SettingInfo settingInfo)
        {
            ItemMetadata res = Data.Find(delegate(ItemMetadata compareItem) 
            {
                ItemContactMetadata it = compareItem as ItemContactMetadata;
                bool checkName = true;
                bool checkMobileNumberUri = true;
                bool checkEmailAddressUri = true;

                // Null is treated as empty on both sides; name and email are compared exactly and
                // case-sensitively, while the phone number goes through IsEqualWithSpecial so
                // formatting differences do not matter.
                checkName = ((it.Uri == null) ? string.Empty : it.Uri) == ((uri == null) ? string.Empty : uri);
                checkMobileNumberUri = IsEqualWithSpecial((it.MobileNumberUri == null) ? string.Empty : it.MobileNumberUri, (mobileNumberUri == null) ? string.Empty : mobileNumberUri);
                checkEmailAddressUri = (it.EmailAddressUri == null ? string.Empty : it.EmailAddressUri) == (emailAddressUri == null ? string.Empty : emailAddressUri);
           
                // A criterion turned off in the settings counts as matched rather than as a
                // mismatch.
                if (settingInfo.Name == false)
                    checkName = true;
                if (settingInfo.Tel == false)
                    checkMobileNumberUri = true;                
                if (settingInfo.Email == false)
                    checkEmailAddressUri = true;
                
                if ( !(checkName && checkMobileNumberUri && checkEmailAddressUri) ||
                     compareItem.IsTombstone == true ||
                     compareItem.MappedItem == true)
                     return false;
                else                
                return true; 
            });

            if (res == null)
            {
                item = null;
                return false;
            }

            item = res.Clone();
            return true;
        }

        /// <summary>
        /// Matches a schedule entry on text, start, end, calendar type, tombstone state and
        /// mapping; iMaxLengthDetail does not take part.
        /// </summary>
        public bool TryGetDuplicateItem(string sTitle, DateTime dtStartTime, DateTime dtEndTime, string sContent, bool IsAllDay, CalleVex.Common.Data.CalendarEnumType calType, int iMaxLengthSubject, int iMaxLengthDetail, out ItemMetadata item)
        {
            ItemMetadata res = Data.Find(delegate(ItemMetadata compareItem)
            {
                ItemScheduleMetadata it = compareItem as ItemScheduleMetadata;

                // The title is the text key, falling back to the content when the title is empty;
                // the stored entry falls back from Subject to Detail in the same way.
                string sSource = string.IsNullOrEmpty(sTitle) == true ? sContent : sTitle;
                string sDest = string.IsNullOrEmpty(it.Subject) == true ? it.Detail : it.Subject;

                // Both texts are cut to iMaxLengthSubject characters before comparing; with a
                // limit of 5, "Meeting A" and "Meetings" both become "Meeti" and match, provided
                // SimpleString maps them alike. A negative limit makes Substring throw.
                if (sSource != null)
                    sSource = sSource.Substring(0, Math.Min(sSource.Length, iMaxLengthSubject));

                if (sDest != null)
                    sDest = sDest.Substring(0, Math.Min(sDest.Length, iMaxLengthSubject));

                if ((sSource == null ? "" : CalleVex.Common.Data.CalendarItem.SimpleString(sSource)).Replace(" ", "") ==
                    (sDest == null ? "" : CalleVex.Common.Data.CalendarItem.SimpleString(sDest)).Replace(" ", ""))
                {
                    // Events of type CALENDARTYPE_SCHEDULE need the exact start time, while every
                    // other type compares only the short date string, so 09:00 and 17:00 on the
                    // same day match.
                    if ((calType == CalleVex.Common.Data.CalendarEnumType.CALENDARTYPE_SCHEDULE) ?
                        dtStartTime == it.StartTime : dtStartTime.ToString("d") == it.StartTime.ToString("d"))
                    {
                        // For all-day items the end time is not checked.
                        if ((IsAllDay ||
                            ((calType == CalleVex.Common.Data.CalendarEnumType.CALENDARTYPE_SCHEDULE) ?
                        dtEndTime == it.EndTime :  dtEndTime.ToString("d") == it.EndTime.ToString("d"))))
                        {
                            if (calType == it.ItemOldData.CalendarType && compareItem.IsTombstone == false)
                            {
                                if (compareItem.MappedItem == false)
                                    return true;
                            }
                        }
                    }
                }

                return false;               
            });

            if (res == null)
            {
                item = null;
                return false;
            }

            item = res.Clone();
            return true;
        }

        /// <summary>
        /// Unlike the suid lookup, this does not skip tombstoned entries.
        /// </summary>
        public bool TryGetItem(SyncId itemId, out ItemMetadata item)
        {
            ItemMetadata res = Data.Find(delegate(ItemMetadata compareItem) { return compareItem.ItemId == itemId; });

            if (res == null)
            {
                item = null;
                return false;
            }

            item = res.Clone();
            return true;
        }

        public ItemMetadata GetItem(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0 to NumEntries - 1.
            return Data[index].Clone();
        }

        
        /// <summary>
        /// Get item that is refferenced in Data List by reference
        /// </summary>
        public ItemMetadata GetItemDirect(int index)
        {
            // Changes made to the returned object alter the stored entry at once, and reach the
            // file on the next Save.
            return Data[index];
        }

        public bool Has(SyncId itemId)
        {
            // Counts tombstoned entries as present.
            return Data.Exists(delegate(ItemMetadata compareItem) { return compareItem.ItemId == itemId; });
        }

        public int NumEntries
        {
            get { return Data.Count; }
        }

        /// <summary>
        /// Replaces the entry with the same ItemId or appends one, storing a clone so later edits
        /// to the argument do not reach the store.
        /// </summary>
        public void SetItemInfo(ItemMetadata itemMetadata)
        {
            int index = Data.FindIndex(delegate(ItemMetadata compareItem) { return compareItem.ItemId == itemMetadata.ItemId; });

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
        /// Looks up by the old item's ItemId; when nothing matches it does nothing, whereas
        /// ReplaceItem throws.
        /// </summary>
        public void ChangeItemInfo(ItemMetadata oldMetadata, ItemMetadata newMetadata)
        {
            int index = Data.FindIndex(delegate(ItemMetadata compareItem) { return compareItem.ItemId == oldMetadata.ItemId; });

            if (index >= 0)
            {
                Data[index] = newMetadata.Clone();
            }            
        }

        public void ReplaceItem(SyncId oldItemId, ItemMetadata item)
        {
            int index = Data.FindIndex(delegate(ItemMetadata compareItem) { return compareItem.ItemId == oldItemId; });

            if (index < 0)
            {
                throw new KeyNotFoundException("Entry with ItemId == oldItemId not found.");
            }
            else
            {
                Data[index] = item.Clone();
            }
        }

        #region IEnumerable<ItemMetadata> Members

        public IEnumerator<ItemMetadata> GetEnumerator()
        {
            // Hands out the live entries, and changing the list while enumerating makes the
            // enumerator throw.
            return Data.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Data.GetEnumerator();
        }

        #endregion

        public void DeleteItem(SyncId itemId)
        {
            // FindIndex returns -1 when no entry matches, and RemoveAt(-1) then throws
            // ArgumentOutOfRangeException.
            int index = Data.FindIndex(delegate(ItemMetadata compareItem) { return compareItem.ItemId == itemId; });
            data.RemoveAt(index);
        }

        public void CloseStore()
        {
            // Path is kept, so Refresh can reload the same file after closing.
            if (data != null)
            {
                data.Clear();
                data = null;
            }
        }
    }
}
