/*
 * Keeps a set of CalendarItem entries together with their categories, groups, support flags and
 * size limits, and answers queries over them. New entries get a UniqueID from MakeUniqueID, which
 * sorts the existing IDs with the local quicksort and takes the first free number. The date and
 * type queries all scan Items and append matches to a list the caller supplies; the List versions
 * then order it with SortByDate. The profile is held as Base64 text in _profileContent:
 * SetProfileContent fills it from a file, optionally rewriting placeholder attributes through an
 * IDeviceProfile, and GetProfileContent writes it back out to a temporary file. ChangeLogClass
 * records added, deleted and updated entries and can drop the newest added ones.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections.ObjectModel;
using System.IO;
using Kies.Interface.Util;
using Kies.Interface.Device;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    /// <summary>
    /// Marked Serializable. The constructor creates every collection, so no list starts out null,
    /// and Clone copies the container shallowly.
    /// </summary>
    [Serializable]
    public class CalendarItems : IPimsDataModel
    {
        /// <summary>
        /// Base64 text of the profile file. It starts empty, and each failed load resets it to
        /// empty, so GetProfileContent treats an empty string as having no profile.
        /// </summary>
        private string _profileContent = "";
        /// <summary>
        /// Stays null until a caller assigns it. IsChangedLog treats null as no changes, and Clone
        /// gives the copy this same instance.
        /// </summary>
        public ChangeLogClass ChangeLog;

        /// <summary>
        /// Creates the collections and the two support-type objects up front, so callers and Clone
        /// can add to them at once. Counters, flags, strings and ChangeLog keep their default
        /// values.
        /// </summary>
        public CalendarItems()
        {
            Items = new ObservableCollection<CalendarItem>();
            CategoryItems = new ObservableCollection<CategoryItem>();
            AddedCategoryItems = new List<CategoryItem>();
            CommonType = new List<string>();
            SupportTodoType = new SupportTodoType();
            SupportDDayType = new SupportDDayType();
            AccountList = new ObservableCollection<string>();
            SupportDataFields = new List<SupportDataFieldWrapper>();
            GroupItems = new ObservableCollection<CalendarGroupItem>();
            TodoGroupItems = new ObservableCollection<TodoGroupItem>();
        }

        /// <summary>
        /// Returns the first gap in the existing IDs, counting up from 1. The IDs are copied out
        /// and sorted ascending, then walked: the candidate starts at 1 and becomes id + 1 while
        /// each id is not above it. Example: IDs 3, 1, 2, 5 sort to 1, 2, 3, 5, and the candidate
        /// goes 2, 3, 4; then 5 &gt; 4 stops the walk and 4 is returned. An empty Items gives 1,
        /// and duplicates such as 1, 1, 2 still give 3.
        /// </summary>
        private int MakeUniqueID()
        {
            int i = 0;
            int[] uniqueIDArray = new int[Items.Count];
            foreach (CalendarItem item in Items)
            {
                uniqueIDArray[i++] = item.UniqueID;
            }

            // Sorting is needed only with two or more IDs, because zero or one ID is already in
            // order.
            if (1 < uniqueIDArray.Length)
            {
                Sort(ref uniqueIDArray);
            }

            int uniqueID = 1;
            // The early break relies on ascending order: once an id is above the candidate, no
            // later id can fill that gap.
            foreach (int id in uniqueIDArray)
            {
                if (id > uniqueID)
                {
                    break;
                }
                else
                {
                    uniqueID = id + 1;
                }
            }

            return uniqueID;
        }

        /// <summary>
        /// Sorts the array ascending in place with an iterative quicksort that keeps pending ranges
        /// on two parallel stacks instead of recursing. Each pass takes the middle element as the
        /// pivot and partitions the range around it. It then pushes the larger part and goes on
        /// with the smaller one, which keeps the number of stored ranges near log2 of the array
        /// length.
        /// </summary>
        private void Sort(ref int[] uniqueIDArray)
        {
            int i, j, v, l, r;

            // stack_left[k] and stack_right[k] together hold one pending range, and sp counts the
            // ranges stored.
            int[] stack_left = new int[1000], stack_right = new int[1000];
            int sp;

            sp = 0;

            l = 0;
            r = uniqueIDArray.Length - 1;

            for (;;)
            {
                // Middle index of the range, rounded up: l = 0 and r = 4 give v = 0 + (5 >> 1) =
                // 2, and l = 0, r = 3 also give 2. Moving the pivot to slot l lets the partition
                // compare against uniqueIDArray[l] throughout.
                v = l + ((r - l + 1) >> 1);

                Swap(ref uniqueIDArray[v], ref uniqueIDArray[l]);

                i = l;
                j = r + 1;

                // i moves right past values not above the pivot and stops at r + 1 at most. j
                // moves left past values not below it and stops at l at most. When the two cross,
                // the range is split; otherwise the out-of-place pair is swapped and the scan goes
                // on.
                while (true)
                {
                    ++i;
                    if (r >= i && uniqueIDArray[i] <= uniqueIDArray[l]) continue;

                    do
                    {
                        --j;
                    } while (j > l && uniqueIDArray[j] >= uniqueIDArray[l]);

                    if (i > j) break;

                    Swap(ref uniqueIDArray[i], ref uniqueIDArray[j]);
                }

                // Puts the pivot at j, its final place. Everything in l..j-1 is at most the pivot
                // and everything in i..r is at least the pivot. Any values between j and i equal
                // the pivot and need no more sorting.
                Swap(ref uniqueIDArray[l], ref uniqueIDArray[j]);

                // Compares the sizes of the two parts. The larger part is pushed only if it has at
                // least two elements, and the loop goes on directly with the other part when that
                // part has at least two elements.
                if ((j - 1 - l) >= (r - i))
                {
                    if (l + 1 < j)
                    {
                        stack_left[sp] = l;
                        stack_right[sp] = j - 1;
                        ++sp;
                    }

                    if (i < r)
                    {
                        l = i;
                        continue;
                    }
                }
                else
                {
                    if (i < r)
                    {
                        stack_left[sp] = i;
                        stack_right[sp] = r;
                        ++sp;
                    }

                    if (l + 1 < j)
                    {
                        r = j - 1;
                        continue;
                    }
                }

                // Reached when the part to continue with has fewer than two elements. The next
                // pending range is popped, and sorting ends when sp drops below zero.
                --sp;

                if (0 > sp)
                    break;

                l = stack_left[sp];
                r = stack_right[sp];
            }
        }

        /// <summary>
        /// Exchanges two array slots through refs; swapping a slot with itself, as when v equals l,
        /// leaves it unchanged.
        /// </summary>
        private void Swap(ref int first, ref int second)
        {
            int temp = first;
            first = second;
            second = temp;
        }

        #region IPimsDataModel Members

        /// <summary>
        /// Every query and count in this class scans this collection. AddItem and MyInsertItem
        /// assign missing UniqueIDs, but a direct Items.Add does not.
        /// </summary>
        public ObservableCollection<CalendarItem> Items { get; set; }
        public ObservableCollection<CategoryItem> CategoryItems { get; set; }
        /// <summary>
        /// Starts empty and is not copied by Clone.
        /// </summary>
        public List<CategoryItem> AddedCategoryItems { get; set; }
        public string ModelName { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }
        public bool IsSynced { get; set; }
        public ObservableCollection<CalendarGroupItem> GroupItems { get; set; }
        public ObservableCollection<TodoGroupItem> TodoGroupItems { get; set; }

        /// <summary>
        /// Plain access to the Base64 profile text with no checks; Clone copies the profile through
        /// it.
        /// </summary>
        public string ProfileContent
        {
            get { return _profileContent; }
            set { _profileContent = value; }
        }

        /// <summary>
        /// Loads the XML file at path and, when the document contains any Links element, resolves
        /// its placeholder attributes against deviceProfile. It then stores the saved document as
        /// Base64 in _profileContent. A null or missing path returns at once and keeps the previous
        /// content. Any exception while reading, parsing or rewriting sets ProfileContent to empty,
        /// and the finally block closes the opened file in both cases.
        /// </summary>
        public void SetProfileContent(IDeviceProfile deviceProfile, string path)
        {
            FileStream FileStream = null;
            if (path == null || !File.Exists(path))
                return;
            try
            {
                FileStream = File.OpenRead(path);

                byte[] bytes = new byte[FileStream.Length];
                FileStream.Read(bytes, 0, (int)FileStream.Length);

                bool value = false;
                MemoryStream ms = new MemoryStream(bytes);
                XmlTextReader xtr = new XmlTextReader(ms);
                // With XmlResolver set to null, the reader does not fetch external DTDs or
                // entities while the document loads.
                xtr.XmlResolver = null;
                XmlDocument doc = new XmlDocument();
                doc.Load(xtr);
                // A Links element anywhere in the document turns on the rewrite. Without one, the
                // document is saved again with no substitutions.
                XmlNodeList nodes = doc.GetElementsByTagName("Links");

                if (nodes.Count > 0)
                {
                    value = true;
                }
                if (value)
                {
                    // Only the first Calendar element is processed, and the lookup paths start
                    // with "Calendar/", so a child element X is looked up as "Calendar/X".
                    nodes = doc.GetElementsByTagName("Calendar");
                    ReplaceAllDynamicRequestWithStaticValue(nodes[0], deviceProfile, "Calendar/");
                }

                // The edited document is saved to memory and Base64-encoded, so the stored text
                // includes the substitutions and the removed links elements.
                MemoryStream stream = new MemoryStream();
                doc.Save(stream);
                _profileContent = Convert.ToBase64String(stream.ToArray());
                stream.Close();
            }
            catch (Exception ex)
            {
                ex.ToString();
                ProfileContent = "";
            }
            finally
            {
                if (FileStream != null)
                {
                    FileStream.Close();
                }
            }
        }

        /// <summary>
        /// Reports 0 instead of throwing when Items has been set to null.
        /// </summary>
        public int ItemsCount
        {
            get
            {
                if (Items != null)
                    return Items.Count;
                return 0;
            }
        }

        /// <summary>
        /// value is a file path. The file's raw bytes are stored as Base64 with no XML parsing or
        /// substitution. A null or missing path keeps the current content, and a read failure
        /// empties it.
        /// </summary>
        public void SetProfileContent(string value)
        {
            FileStream FileStream = null;
            if (value == null || !File.Exists(value))
                return;
            try
            {
                FileStream = File.OpenRead(value);

                byte[] bytes = new byte[FileStream.Length];
                FileStream.Read(bytes, 0, (int)FileStream.Length);
                _profileContent = Convert.ToBase64String(bytes);
            }
            catch (Exception ex)
            {
                ex.ToString();
                ProfileContent = "";
            }
            finally
            {
                if (FileStream != null)
                {
                    FileStream.Close();
                }
            }
        }

        /// <summary>
        /// Writes the decoded profile to a file under the user's Templates folder joined with
        /// PimsEnvironment._addedPath and returns the file's full path. It returns an empty string
        /// when there is no content. The folder is deleted and created again first, so earlier
        /// temporary profiles are discarded; a failed delete is logged and the method goes on with
        /// the existing folder.
        /// </summary>
        public string GetProfileContent()
        {
            if (_profileContent != null && _profileContent.Length > 0)
            {
                FileStream FileStream = null;
                string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Templates) + PimsEnvironment._addedPath;
                if (Directory.Exists(path))
                {
                    try
                    {
                        Directory.Delete(path, true);
                    }
                    catch (Exception ex)
                    {
                        Log("GetProfileContent / no authority about deletion folder " + ex.ToString());
                    }
                }
                // CreateDirectory also succeeds when the folder is still there after a failed
                // delete.
                Directory.CreateDirectory(path);

                string filepath = path + "\\tempProfile";
                string fullFilePath = "";

                // Looks for the first name in the series tempProfile0, tempProfile1, ... that does
                // not exist yet. After a successful delete this is tempProfile0; files left over
                // from a failed delete push the number up.
                int i = 0;
                while (true)
                {
                    fullFilePath = filepath + i;
                    if (!File.Exists(fullFilePath))
                    {
                        break;
                    }
                    i++;
                }

                // Decoding runs before the try block, so text that is not valid Base64 throws
                // FormatException to the caller.
                byte[] bytes = Convert.FromBase64String(_profileContent);
                try
                {
                    // OpenOrCreate does not truncate, but the chosen name did not exist a moment
                    // earlier, so the file holds just these bytes.
                    FileStream = File.Open(fullFilePath, FileMode.OpenOrCreate, FileAccess.Write);
                    FileStream.Write(bytes, 0, bytes.Length);

                }
                catch (Exception ex)
                {
                    ex.ToString();
                    path = "";
                }
                finally
                {
                    if(FileStream != null)
                    {
                        FileStream.Close();
                    }
                }
                return fullFilePath;
            }
            return "";
        }

        /// <summary>
        /// Walks the children of root depth-first and builds a slash-separated path for each one.
        /// It replaces each attribute whose value is exactly DynamicRequest or contains "@" with
        /// data that deviceProfile.GetFieldInfo returns for that path. A child named enums (in any
        /// case) is skipped together with its subtree. A links child is only remembered, so the
        /// live ChildNodes list does not change while it is enumerated. Children are processed
        /// before their parent's own attributes.
        /// </summary>
        private static void ReplaceAllDynamicRequestWithStaticValue(XmlNode root, IDeviceProfile deviceProfile,
            string profilePath)
        {
            string currentfolderpath = string.Empty;
            XmlNodeList ChildNodeList = root.ChildNodes;
            XmlNode linksNode = null;

            foreach (XmlNode node in ChildNodeList)
            {
                #region "Links" node

                if (node.Name.ToLowerInvariant() == "links")
                {
                    linksNode = node;
                    continue;
                }

                #endregion

                #region Others

                else if (node.Name.ToLowerInvariant() == "enums")
                {
                    continue;
                }

                // Example: profilePath "Calendar/" and a node named Item give "Calendar/Item", and
                // that node's children then receive "Calendar/Item/".
                currentfolderpath = profilePath + node.Name;

                if (node.HasChildNodes)
                {
                    ReplaceAllDynamicRequestWithStaticValue(node, deviceProfile, currentfolderpath + "/");
                }

                // Attributes is null for nodes that are not elements, such as text, so it is
                // checked before use.
                if (node.Attributes != null && node.Attributes.Count > 0)
                {
                    bool isFieldFound = false;
                    for (int i = 0; i < node.Attributes.Count; i++)
                    {
                        XmlAttribute att = node.Attributes[i];
                        // Every matching attribute on a node looks up the same field, because the
                        // key is the node's path, not the attribute's name. A matching attribute
                        // whose name is none of the four cases below keeps its value.
                        if (att.Value == "DynamicRequest" || att.Value.Contains("@"))
                        {
                            DataFieldInfo field = deviceProfile.GetFieldInfo(currentfolderpath);
                            switch (att.Name.ToLowerInvariant())
                            {
                                // count and maxlength are written as the field's numbers in text;
                                // value and type are copied over as strings.
                                case "count":
                                    att.Value = field.count.ToString();
                                    break;
                                case "value":
                                    att.Value = field.value;
                                    // Once a value attribute is rewritten, the node counts as a
                                    // resolved field and loses every attribute whose name is not
                                    // in the list kept below.
                                    isFieldFound = true;
                                    break;
                                case "maxlength":
                                    att.Value = field.maxLength.ToString();
                                    break;
                                case "type":
                                    att.Value = field.dataType;
                                    break;
                            }
                            // Names are compared in lower case. The flag stays set, so each later
                            // placeholder on the same node repeats this pass.
                            if (isFieldFound)
                            {
                                for (int j = 0; j < node.Attributes.Count; j++)
                                {
                                    att = node.Attributes[j];
                                    switch (att.Name.ToLowerInvariant())
                                    {
                                        case "count":
                                            break;
                                        case "value":
                                            break;
                                        case "maxlength":
                                            break;
                                        case "type":
                                            break;
                                        case "name":
                                            break;
                                        case "datalength":
                                            break;
                                        case "charset":
                                            break;
                                        default:
                                            // After attribute j is removed, the next one moves
                                            // into slot j, so j steps back. If the removed
                                            // attribute sat before i, i steps back as well, so the
                                            // outer loop still points at the attribute it just
                                            // handled; for example, i = 3 with j = 1 removed gives
                                            // i = 2.
                                            node.Attributes.Remove(att);
                                            if (j < i) i--;
                                            j--;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion
            }
            // Only the links child of root that was seen last is detached here. Links elements
            // deeper down are handled when the recursion reaches their own parent.
            if (linksNode != null)
            {
                root.RemoveChild(linksNode);
            }
        }

        /// <summary>
        /// Writes msg to KiesLogger at INFO level; GetProfileContent uses it when deleting the
        /// folder fails.
        /// </summary>
        private void Log(string msg)
        {
            KiesLogger.Log(msg, LOG_LEVEL.INFO);
        }

        /// <summary>
        /// Support settings that this class only stores and passes on in Clone, which shares these
        /// list and object instances instead of copying them.
        /// </summary>
        public List<string> CommonType { get; set; }
        public SupportTodoType SupportTodoType { get; set; }
        public SupportDDayType SupportDDayType { get; set; }
        public ObservableCollection<string> AccountList { get; set; }
        public List<SupportDataFieldWrapper> SupportDataFields { get; set; }

        /// <summary>
        /// Limits stored for callers; no method in this class checks entries against them.
        /// </summary>
        public int CodePage { get; set; }
        public int EventDiscMaxBytes { get; set; }
        public int TodoDiscMaxBytes { get; set; }
        public int DDayDiscMaxBytes { get; set; }
        public int EventTitlMaxBytes { get; set; }
        public int EventLocationMaxBytes { get; set; }
        public int EventMaxCount { get; set; }
        public int TaskMaxCount { get; set; }
        public int DDayMaxCount { get; set; }

        /* boolean types */
        public bool IsEventAllMaxCount { get; set; }
        public bool IsSupportLunar { get; set; }
        public bool IsSupportDynamicEndDate { get; set; }
        public bool IsSupportEvent { get; set; }
        public bool IsSupportTask { get; set; }
        public bool IsSupportDDay { get; set; }
        public bool IsSuperSet { get; set; }
        public bool IsSupportMultiLocalCalendar { get; set; }
        public bool IsSupportExceptionRecurrence { get; set; }
        public bool IsImageLinkSupport { get; set; }

        public string RepeatType { get; set; }
        public string RepeatSupportFieldType { get; set; }
        public string Platform { get; set; }
        public string InternalRootPath { get; set; }
        public string ExternalRootPath { get; set; }
        public bool NotTransferItem { get; set; }
        public bool IsSupportTodoGroup { get; set; }

		public bool IsSupportSMemo2 { get; set; }
		public string SMemo2DefaultPath { get; set; }
        public string SNoteDefaultPath { get; set; }
        #endregion

        #region API Methods

        /// <summary>
        /// Returns the first entry with this UID whose ExType is None, skipping recurrence
        /// exception entries that share the UID, or null when there is none. Entries with a null
        /// UID never match, and CompareTo compares the strings with the current culture.
        /// </summary>
        public CalendarItem FindParentItem(string UID)
        {
            foreach (CalendarItem item in Items)
            {
                if (item.UID != null && item.UID.CompareTo(UID) == 0)
                {
                    if (item.ExType == RecurrenceExcptionType.None)
                    {
                        return item;
                    }

                }
            }
            return null;
        }

        /// <summary>
        /// True only when ChangeLog exists and at least one of Added, Deleted or Updated is
        /// non-empty. The group lists are not considered.
        /// </summary>
        public bool IsChangedLog()
        {
            if (ChangeLog != null)
            {
                if (ChangeLog.Added.Count > 0 || ChangeLog.Deleted.Count > 0 || ChangeLog.Updated.Count > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A UniqueID of 0 means unassigned, so the item gets the first free ID before it is
        /// appended; with IDs 1, 2 and 4 in use it gets 3. A nonzero ID is kept even if another
        /// entry already has it.
        /// </summary>
        public void AddItem(CalendarItem item)
        {
            if (item.UniqueID == 0)
            {
                item.UniqueID = MakeUniqueID();
            }
            Items.Add(item);
        }

        /// <summary>
        /// Same ID rule as AddItem, but the item is inserted at nIndex. ObservableCollection.Insert
        /// throws ArgumentOutOfRangeException when nIndex is negative or above Items.Count.
        /// </summary>
        public void MyInsertItem(int nIndex, CalendarItem item)
        {
            if (item.UniqueID == 0)
            {
                item.UniqueID = MakeUniqueID();
            }
            Items.Insert(nIndex, item);
        }

        /// <summary>
        /// Walks from the end so that RemoveAt does not shift entries not yet visited. Each removal
        /// raises the collection's change notification.
        /// </summary>
        public void ClearByType(CalendarEnumType type)
        {
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                if (Items[i].CalendarType == type)
                {
                    Items.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Appends each entry whose StartTime falls on one of the given dates, comparing the
        /// current culture's short date text, so the time of day is ignored. Only the start day
        /// counts, so an entry spanning several days matches only its first day. A date listed
        /// twice adds its entries twice. The whole list, including anything already in it, is then
        /// sorted with SortByDate.
        /// </summary>
        public void GetItemsInDates(List<DateTime> dates, List<CalendarItem> selecteditems)
        {
            foreach (DateTime date in dates)
            {
                foreach (CalendarItem item in Items)
                {
                    DateTime dateTest = item.StartTime;
                    dateTest.ToShortDateString();
                    if (item.StartTime.ToShortDateString() == date.ToShortDateString())
                    {
                        selecteditems.Add(item);
                    }
                }
            }
            if (selecteditems != null && selecteditems.Count > 0)
                selecteditems.Sort(SortByDate);
        }

        /// <summary>
        /// Appends the entries that touch the given day, from 00:00:00 to 23:59:59, then sorts the
        /// list. The branches differ only in which entries are eligible: NONE takes every entry,
        /// and ANNIVERSARY takes entries whose Type is "1". Any type also takes entries of its own
        /// CalendarType whose Type is not "1", so for ANNIVERSARY both groups qualify.
        /// </summary>
        public void GetItemsInDate(DateTime date, CalendarEnumType type, List<CalendarItem> selecteditems)
        {
            DateTime startDate = new DateTime(date.Year, date.Month, date.Day, 0, 0, 0);
            DateTime endDate = new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);

            foreach (CalendarItem item in Items)
            {
                if (type == CalendarEnumType.CALENDARTYPE_NONE) // ALL                
                {
                    // An entry starting on or after the day's start qualifies when it starts or
                    // ends by 23:59:59. An entry starting earlier qualifies when it has not ended
                    // before 00:00:00; for example, one running from 22:00 the day before to 01:00
                    // on this day passes that second test.
                    if (DateTime.Compare(startDate, item.StartTime) <= 0) // startDate <= StartTime
                    {
                        if (DateTime.Compare(endDate, item.StartTime) >= 0 ||
                           DateTime.Compare(endDate, item.EndTime) >= 0)
                        {
                            selecteditems.Add(item);
                        }
                    }
                    else if (DateTime.Compare(startDate, item.EndTime) <= 0)
                    {
                        selecteditems.Add(item);
                    }
                }
                else if (type == CalendarEnumType.CALENDARTYPE_ANNIVERSARY && item.Type == "1")
                {
                    if (DateTime.Compare(startDate, item.StartTime) <= 0) // startDate <= StartTime
                    {
                        if (DateTime.Compare(endDate, item.StartTime) >= 0 ||
                           DateTime.Compare(endDate, item.EndTime) >= 0)
                        {
                            selecteditems.Add(item);
                        }
                    }
                    else if (DateTime.Compare(startDate, item.EndTime) <= 0)
                    {
                        selecteditems.Add(item);
                    }
                }
                else if (item.CalendarType == type && item.Type != "1")
                {
                    if (DateTime.Compare(startDate, item.StartTime) <= 0) // startDate <= StartTime
                    {
                        if (DateTime.Compare(endDate, item.StartTime) >= 0 ||
                           DateTime.Compare(endDate, item.EndTime) >= 0)
                        {
                            selecteditems.Add(item);
                        }
                    }
                    else if (DateTime.Compare(startDate, item.EndTime) <= 0)
                    {
                        selecteditems.Add(item);
                    }
                }
            }
            if (selecteditems != null && selecteditems.Count > 0)
                selecteditems.Sort(SortByDate);
        }

        /// <summary>
        /// Like GetItemsInDate, but over whole days from 00:00:00 on StartDate's day to 23:59:59 on
        /// EndDate's day, with extra rules for repeating entries that began before the range. An
        /// entry counts as repeating when RecurrenceType is neither "" nor "0", and a null
        /// RecurrenceType counts as repeating. The list is sorted with SortByDate at the end.
        /// </summary>
        public void GetItemsBetweenDate(DateTime StartDate, DateTime EndDate,
            CalendarEnumType type, List<CalendarItem> selecteditems)
        {
            DateTime startDate = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, 0, 0, 0);
            DateTime endDate = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);

            foreach (CalendarItem item in Items)
            {
                // Expire type "2" treats the series as never ending.
                DateTime expireDate = item.RecurrenceExpireType == "2" ? DateTime.MaxValue : item.RecurrenceExpireDate;
                if (type == CalendarEnumType.CALENDARTYPE_NONE) // ALL                
                {
                    if (DateTime.Compare(startDate, item.StartTime) <= 0) // startDate <= StartTime
                    {
                        if (DateTime.Compare(endDate, item.StartTime) >= 0 ||
                           DateTime.Compare(endDate, item.EndTime) >= 0)
                        {
                            selecteditems.Add(item);
                        }
                    }
                    else if (item.RecurrenceType != "" && item.RecurrenceType != "0")
                    {
                        if (DateTime.Compare(item.StartTime, startDate) <= 0 &&
                            DateTime.Compare(startDate, expireDate) <= 0 &&
                            DateTime.Compare(item.StartTime, endDate) <= 0 &&
                            DateTime.Compare(endDate, expireDate) <= 0)
                        {
                            selecteditems.Add(item);
                        }
                        else if (DateTime.Compare(startDate, item.StartTime) <= 0 &&
                            DateTime.Compare(item.StartTime, endDate) <= 0)
                        {
                            selecteditems.Add(item);
                        }
                        else if (DateTime.Compare(startDate, item.RecurrenceExpireDate) <= 0 &&
                            DateTime.Compare(expireDate, endDate) <= 0)
                        {
                            selecteditems.Add(item);
                        }
                    }
                    else if (DateTime.Compare(startDate, item.EndTime) <= 0)
                    {
                        selecteditems.Add(item);
                    }
                }
                else if (type == CalendarEnumType.CALENDARTYPE_ANNIVERSARY && item.Type == "1")
                {
                    if (DateTime.Compare(startDate, item.StartTime) <= 0) // startDate <= StartTime
                    {
                        if (DateTime.Compare(endDate, item.StartTime) >= 0 ||
                           DateTime.Compare(endDate, item.EndTime) >= 0)
                        {
                            selecteditems.Add(item);
                        }
                    }
                    else if (item.RecurrenceType != "" && item.RecurrenceType != "0")
                    {
                        if (DateTime.Compare(item.StartTime, startDate) <= 0 &&
                            DateTime.Compare(startDate, expireDate) <= 0 &&
                            DateTime.Compare(item.StartTime, endDate) <= 0 &&
                             DateTime.Compare(endDate, expireDate) <= 0)
                        {
                            selecteditems.Add(item);
                        }
                        else if (DateTime.Compare(startDate, item.StartTime) <= 0 &&
                             DateTime.Compare(item.StartTime, endDate) <= 0)
                        {
                            selecteditems.Add(item);
                        }
                        else if (DateTime.Compare(startDate, item.RecurrenceExpireDate) <= 0 &&
                            DateTime.Compare(item.RecurrenceExpireDate, endDate) <= 0)
                        {
                            selecteditems.Add(item);
                        }
                    }
                    else if (DateTime.Compare(startDate, item.EndTime) <= 0)
                    {
                        selecteditems.Add(item);
                    }
                }
                else if (item.CalendarType == type && item.Type != "1")
                {
                    if (DateTime.Compare(startDate, item.StartTime) <= 0) // startDate <= StartTime
                    {
                        if (DateTime.Compare(endDate, item.StartTime) >= 0 ||
                           DateTime.Compare(endDate, item.EndTime) >= 0)
                        {
                            selecteditems.Add(item);
                        }
                    }
                    else if (item.RecurrenceType != "" && item.RecurrenceType != "0")
                    {
                        if (DateTime.Compare(item.StartTime, startDate) <= 0 &&
                            DateTime.Compare(startDate, expireDate) <= 0 &&
                            DateTime.Compare(item.StartTime, endDate) <= 0 &&
                             DateTime.Compare(endDate, expireDate) <= 0)
                        {
                            selecteditems.Add(item);
                        }
                        else if (DateTime.Compare(startDate, item.StartTime) <= 0 &&
                          DateTime.Compare(item.StartTime, endDate) <= 0)
                        {
                            selecteditems.Add(item);
                        }
                        else if (DateTime.Compare(startDate, item.RecurrenceExpireDate) <= 0 &&
                           DateTime.Compare(item.RecurrenceExpireDate, endDate) <= 0)
                        {
                            selecteditems.Add(item);
                        }
                    }
                    else if (DateTime.Compare(startDate, item.EndTime) <= 0)
                    {
                        selecteditems.Add(item);
                    }
                }
            }

            if (selecteditems != null && selecteditems.Count > 0)
                selecteditems.Sort(SortByDate);
        }

        /// <summary>
        /// Fills an ObservableCollection with the same start and end tests over the whole-day
        /// range. Unlike the List overload, it applies no recurrence rules and does not sort, so
        /// entries appear in Items order and each addition raises a change notification on the
        /// target.
        /// </summary>
        public void GetItemsBetweenDate(DateTime StartDate, DateTime EndDate,
            CalendarEnumType type, ObservableCollection<CalendarItem> selecteditems)
        {
            DateTime startDate = new DateTime(StartDate.Year, StartDate.Month, StartDate.Day, 0, 0, 0);
            DateTime endDate = new DateTime(EndDate.Year, EndDate.Month, EndDate.Day, 23, 59, 59);

            foreach (CalendarItem item in Items)
            {
                if (type == CalendarEnumType.CALENDARTYPE_NONE) // ALL                
                {
                    if (DateTime.Compare(startDate, item.StartTime) <= 0) // startDate <= StartTime
                    {
                        if (DateTime.Compare(endDate, item.StartTime) >= 0 ||
                           DateTime.Compare(endDate, item.EndTime) >= 0)
                        {
                            selecteditems.Add(item);
                        }
                    }
                    else if (DateTime.Compare(startDate, item.EndTime) <= 0)
                    {
                        selecteditems.Add(item);
                    }
                }
                else if (type == CalendarEnumType.CALENDARTYPE_ANNIVERSARY && item.Type == "1")
                {
                    if (DateTime.Compare(startDate, item.StartTime) <= 0) // startDate <= StartTime
                    {
                        if (DateTime.Compare(endDate, item.StartTime) >= 0 ||
                           DateTime.Compare(endDate, item.EndTime) >= 0)
                        {
                            selecteditems.Add(item);
                        }
                    }
                    else if (DateTime.Compare(startDate, item.EndTime) <= 0)
                    {
                        selecteditems.Add(item);
                    }
                }
                else if (item.CalendarType == type && item.Type != "1")
                {
                    if (DateTime.Compare(startDate, item.StartTime) <= 0) // startDate <= StartTime
                    {
                        if (DateTime.Compare(endDate, item.StartTime) >= 0 ||
                           DateTime.Compare(endDate, item.EndTime) >= 0)
                        {
                            selecteditems.Add(item);
                        }
                    }
                    else if (DateTime.Compare(startDate, item.EndTime) <= 0)
                    {
                        selecteditems.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Appends the result of Clone on the first entry with this UniqueID instead of the stored
        /// entry itself, and adds nothing when no entry matches.
        /// </summary>
        public void GetItemByUniqueID(int uniqueID, List<CalendarItem> selecteditems)
        {
            foreach (CalendarItem item in Items)
            {
                if (item.UniqueID == uniqueID)
                {
                    selecteditems.Add((CalendarItem)item.Clone());
                    break;
                }
            }
        }

        /// <summary>
        /// Sort by date
        /// </summary>
        private int SortByDate(CalendarItem item1, CalendarItem item2)
        {
            // A null on either side compares as equal. Otherwise the earlier StartTime comes
            // first, and entries with equal starts are ordered by the earlier EndTime.
            if(item1 == null || item2 == null)
                return 0;

            int result;
            result = item1.StartTime.CompareTo(item2.StartTime);
            if(result == 0)
            {
                result = item1.EndTime.CompareTo(item2.EndTime);
            }
            return result;
        }

        /// <summary>
        /// Counts only entries whose ExType is None, so recurrence exceptions never add to the
        /// total. ANNIVERSARY counts entries with Type "1" as well as entries of CalendarType
        /// ANNIVERSARY, NONE counts every such entry, and any other type counts entries of that
        /// CalendarType. The branches exclude each other, so each entry adds at most 1.
        /// </summary>
        public int GetTypeCount(CalendarEnumType type)
        {
            int count = 0;
            foreach (CalendarItem item in Items)
            {
                if (item.ExType == RecurrenceExcptionType.None)
                {
                    if (type == CalendarEnumType.CALENDARTYPE_ANNIVERSARY && item.Type == "1")
                    {
                        count++;
                    }
                    else if (item.CalendarType == type)
                    {
                        count++;
                    }
                    else if (type == CalendarEnumType.CALENDARTYPE_NONE)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Like the single-argument overload, but without the Type "1" rule, and with NORMAL
        /// narrowed by subType. SCHTYPE_NOCATEGORY counts every NORMAL entry; any other subType
        /// counts NORMAL entries whose Type equals the subType's numeric value as text, so a value
        /// of 3 matches Type "3". subType is ignored for every other type.
        /// </summary>
        public int GetTypeCount(CalendarEnumType type, ScheduleEnumType subType)
        {
            int count = 0;
            foreach (CalendarItem item in Items)
            {
                if (item.ExType == RecurrenceExcptionType.None)
                {
                    if (type == CalendarEnumType.CALENDARTYPE_NORMAL && subType == ScheduleEnumType.SCHTYPE_NOCATEGORY)
                    {
                        if (item.CalendarType == CalendarEnumType.CALENDARTYPE_NORMAL)
                        {
                            count++;
                        }
                    }
                    else if (type == CalendarEnumType.CALENDARTYPE_NORMAL)
                    {
                        if (item.CalendarType == CalendarEnumType.CALENDARTYPE_NORMAL)
                        {
                            if (item.Type == ((int)subType).ToString())
                            {
                                count++;
                            }
                        }
                    }
                    else if (item.CalendarType == type)
                    {
                        count++;
                    }
                    else if (type == CalendarEnumType.CALENDARTYPE_NONE)
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Resets the listed flags on every entry: IsSaved becomes true and the other four become
        /// false.
        /// </summary>
        public void ClearFlags()
        {
            foreach (CalendarItem item in Items)
            {
                item.IsChecked = false;
                item.IsDummy = false;
                item.IsSaved = true;
                item.IsUpdate = false;
                item.IsClone = false;
            }
        }

        /// <summary>
        /// Unchecks every entry and leaves the other flags that ClearFlags resets untouched.
        /// </summary>
        public void ClearAllChecked()
        {
            foreach (CalendarItem item in Items)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// Leaves checked only the categories whose Name equals one of categoriesInItem and
        /// unchecks all the others. A null array unchecks everything, the same as
        /// ResetStatusOfCategories.
        /// </summary>
        public void ReCheckCategoriesWith(string[] categoriesInItem)
        {
            foreach (CategoryItem item in CategoryItems)
            {
                item.IsChecked = false;
                if (categoriesInItem != null)
                {
                    foreach (string value in categoriesInItem)
                    {
                        if (item.Name.CompareTo(value) == 0)
                        {
                            item.IsChecked = true;
                            break;
                        }
                    }
                }
            }
        }

        public void ResetStatusOfCategories()
        {
            foreach (CategoryItem item in CategoryItems)
            {
                item.IsChecked = false;
            }
        }

        /// <summary>
        /// Returns a new container with the entries whose SyncAccountName equals account. These are
        /// the same objects as in Items and keep their UniqueIDs, and every other setting of the
        /// new container keeps its default. A null account matches nothing, since CompareTo(null)
        /// is nonzero for any string.
        /// </summary>
        public CalendarItems GetItemsSameAccount(string account)
        {
            CalendarItems items = new CalendarItems();
            foreach (CalendarItem item in Items)
            {
                if (item.SyncAccountName != null && item.SyncAccountName.CompareTo(account) == 0)
                {
                    items.Items.Add(item);
                }
            }
            return items;
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Shallow copy. Items and CategoryItems are new collections holding the same entry
        /// objects, so adding or removing in the copy leaves this container unchanged, but editing
        /// an entry affects both. The other collections, the support-type objects and ChangeLog are
        /// shared by reference. AddedCategoryItems is not copied, so the clone keeps the empty list
        /// from its constructor.
        /// </summary>
        public object Clone()
        {
            CalendarItems cloneBook = new CalendarItems();
            foreach (CalendarItem item in Items)
            {
                cloneBook.Items.Add(item);
            }
            foreach (CategoryItem item in CategoryItems)
            {
                cloneBook.CategoryItems.Add(item);
            }
            cloneBook.ModelName = ModelName;
            cloneBook.Name = Name;
            cloneBook.SerialNumber = SerialNumber;
            cloneBook.IsSynced = IsSynced;
            cloneBook.CommonType = CommonType;
            cloneBook.SupportTodoType = SupportTodoType;
            cloneBook.SupportDDayType = SupportDDayType;
            cloneBook.AccountList = AccountList;
            cloneBook.SupportDataFields = SupportDataFields;
            cloneBook.CodePage = CodePage;
            cloneBook.EventDiscMaxBytes = EventDiscMaxBytes;
            cloneBook.TodoDiscMaxBytes = TodoDiscMaxBytes;
            cloneBook.DDayDiscMaxBytes = DDayDiscMaxBytes;
            cloneBook.EventTitlMaxBytes = EventTitlMaxBytes;
            cloneBook.EventLocationMaxBytes = EventLocationMaxBytes;
            cloneBook.EventMaxCount = EventMaxCount;
            cloneBook.TaskMaxCount = TaskMaxCount;
            cloneBook.DDayMaxCount = DDayMaxCount;
            cloneBook.IsEventAllMaxCount = IsEventAllMaxCount;
            cloneBook.IsSupportLunar = IsSupportLunar;
            cloneBook.IsSupportDynamicEndDate = IsSupportDynamicEndDate;
            cloneBook.IsSupportEvent = IsSupportEvent;
            cloneBook.IsSupportTask = IsSupportTask;
            cloneBook.IsSupportDDay = IsSupportDDay;
            cloneBook.IsSuperSet = IsSuperSet;
            cloneBook.IsSupportMultiLocalCalendar = IsSupportMultiLocalCalendar;
            cloneBook.IsSupportExceptionRecurrence = IsSupportExceptionRecurrence;
            cloneBook.IsImageLinkSupport = IsImageLinkSupport;
            cloneBook.RepeatType = RepeatType;
            cloneBook.RepeatSupportFieldType = RepeatSupportFieldType;
            cloneBook.Platform = Platform;
            cloneBook.ProfileContent = ProfileContent;
            cloneBook.ChangeLog = ChangeLog;
            cloneBook.InternalRootPath = InternalRootPath;
            cloneBook.ExternalRootPath = ExternalRootPath;
            cloneBook.GroupItems = GroupItems;
            cloneBook.NotTransferItem = NotTransferItem;
            cloneBook.TodoGroupItems = TodoGroupItems;
            cloneBook.IsSupportTodoGroup = IsSupportTodoGroup;
            cloneBook.IsSupportSMemo2 = IsSupportSMemo2;
            cloneBook.SMemo2DefaultPath = SMemo2DefaultPath;
            cloneBook.SNoteDefaultPath = SNoteDefaultPath;
            return cloneBook;
        }

        #endregion

        /// <summary>
        /// Pending changes, held as lists of entries and groups. Each list is marked XmlIgnore, so
        /// XmlSerializer leaves it out, and a deserialized instance starts with the empty lists
        /// from the initializers.
        /// </summary>
        public class ChangeLogClass
        {
            [System.Xml.Serialization.XmlIgnore]
            public List<CalendarItem> Added = new List<CalendarItem>();
            [System.Xml.Serialization.XmlIgnore]
            public List<CalendarItem> Deleted = new List<CalendarItem>();
            [System.Xml.Serialization.XmlIgnore]
            public List<CalendarItem> Updated = new List<CalendarItem>();
            [System.Xml.Serialization.XmlIgnore]
            public List<CalendarGroupItem> AddedGroup = new List<CalendarGroupItem>();
            [System.Xml.Serialization.XmlIgnore]
            public List<CalendarGroupItem> sourceGroupList = new List<CalendarGroupItem>();
            [System.Xml.Serialization.XmlIgnore]
            public List<TodoGroupItem> AddedTodoGroup = new List<TodoGroupItem>();
            [System.Xml.Serialization.XmlIgnore]
            public List<TodoGroupItem> sourceTodoGroupList = new List<TodoGroupItem>();

            public void RemoveOverflowData(CalendarEnumType appType, ScheduleEnumType subtype, int removeCount, CalendarItems originalItems)
            {
                // Walking backwards keeps RemoveAt(i) from shifting entries not yet visited.
                for (int i = Added.Count - 1; i >= 0; i--)
                {
                    if (appType == CalendarEnumType.CALENDARTYPE_NORMAL && Added[i].CalendarType == CalendarEnumType.CALENDARTYPE_NORMAL)
                    {
                        if (subtype == ScheduleEnumType.SCHTYPE_NOCATEGORY)
                        {
                            originalItems.Items.Remove(Added[i]);
                            Added.RemoveAt(i);
                            removeCount--;
                        }
                        else if (Added[i].Type == ((int)subtype).ToString())
                        {
                            originalItems.Items.Remove(Added[i]);
                            Added.RemoveAt(i);
                            removeCount--;
                        }
                    }
                    else if (appType == CalendarEnumType.CALENDARTYPE_TODO && Added[i].CalendarType == CalendarEnumType.CALENDARTYPE_TODO)
                    {
                        originalItems.Items.Remove(Added[i]);
                        Added.RemoveAt(i);
                        removeCount--;
                    }
                    else if (appType == CalendarEnumType.CALENDARTYPE_DDAY && Added[i].CalendarType == CalendarEnumType.CALENDARTYPE_DDAY)
                    {
                        originalItems.Items.Remove(Added[i]);
                        Added.RemoveAt(i);
                        removeCount--;
                    }

                    // The stop test runs after every entry, matching or not, and checks for
                    // exactly zero. A removeCount of 0 stops at once only when the last entry does
                    // not match; if it matches, the count goes negative and every matching entry
                    // is removed.
                    if (removeCount == 0)
                    {
                        break;
                    }
                }
            }
        }
    }   
}
