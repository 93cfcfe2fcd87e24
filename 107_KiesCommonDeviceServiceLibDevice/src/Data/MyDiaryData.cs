/*
 * Holds one device's diary data as five item collections plus a device profile object, and offers
 * counting, lookup, mode changes, logging and deep copying over them. Both constructors create
 * every collection empty, so the properties start non-null. Init and Dispose empty the collections
 * again. Lookups scan TodayList, DiaryList or AnyLogList and match by ID, by file name, or by
 * type-specific content and date. Clone rebuilds a new instance by cloning each item in turn. Two
 * small profile classes at the end copy themselves field by field.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Kies.Common.Multimedia;
using Kies.Common.Util;
using Kies.Interface.Device;
using System.Xml.Serialization;
using Kies.Locale;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable]
    public class MyDiaryData : ICloneable, IPimsDataModel
    {
        /// <summary>
        /// Creates empty collections and builds DeviceInfo from the model name, so a profile tied
        /// to that model is available from the start.
        /// </summary>
        public MyDiaryData(string modelName)
        {
            ModelName = modelName;
            this.TodayList = new TodayItems();
            this.DiaryList = new DiaryItems();
            this.AnyLogList = new AnylogItems();
            this.MissionList = new MissionItems();
            this.TodayDecoList = new TodayDecoItems();
            this.DeviceInfo = new DeviceProfileInfoDiary(modelName);
        }

        /// <summary>
        /// Parameterless form, which XmlSerializer needs to rebuild the object; ModelName stays
        /// null and DeviceInfo uses its own parameterless constructor.
        /// </summary>
        public MyDiaryData()
        {
            this.TodayList = new TodayItems();
            this.DiaryList = new DiaryItems();
            this.AnyLogList = new AnylogItems();
            this.MissionList = new MissionItems();
            this.TodayDecoList = new TodayDecoItems();
            this.DeviceInfo = new DeviceProfileInfoDiary();
        }

        /// <summary>
        /// The finalizer only empties the lists through Dispose; no unmanaged resource is released
        /// here.
        /// </summary>
        ~MyDiaryData()
        {
            Dispose();
        }

        /// <summary>
        /// Clears four of the collections in place. MissionList is left untouched, unlike in Init,
        /// so MissionCount may still be non-zero afterwards.
        /// </summary>
        public void Dispose()
        {
            if (TodayList != null)
            {
                TodayList.Clear();
            }

            if (DiaryList != null)
            {
                DiaryList.Clear();
            }

            if (AnyLogList != null)
            {
                AnyLogList.Clear();
            }

            if (TodayDecoList != null)
            {
                TodayDecoList.Clear();
            }
        }

        #region properties

        public string ModelName
        {
            get;
            set;
        }

        /// <summary>
        /// Kept out of XML output, so it comes back with its default value after deserialization.
        /// </summary>
        [XmlIgnore]
        public MemoryType TargetMemory
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only counts are derived from the lists and skipped in XML; they throw if the
        /// matching list has been set to null.
        /// </summary>
        [XmlIgnore]
        public int TodayCount
        {
            get
            {
                return this.TodayList.Count;
            }
        }

        [XmlIgnore]
        public int DiaryCount
        {
            get
            {
                return this.DiaryList.Count;
            }
        }

        [XmlIgnore]
        public int AnylogCount
        {
            get
            {
                return this.AnyLogList.Count;
            }
        }

        [XmlIgnore]
        public int MissionCount
        {
            get
            {
                // Counts only missions with non-empty Content. For contents "a", "" and "b" the
                // result is 2, while ItemsCount would count all 3.
                int cnt = 0;
                foreach (Mission item in MissionList)
                {
                    if (!item.Content.Equals(""))
                    {
                        cnt++;
                    }
                }

                return cnt;
            }
        }

        public TodayItems TodayList
        {
            get;
            set;
        }

        public DiaryItems DiaryList
        {
            get;
            set;
        }

        public AnylogItems AnyLogList
        {
            get;
            set;
        }

        public MissionItems MissionList
        {
            get;
            set;
        }

        public TodayDecoItems TodayDecoList
        {
            get;
            set;
        }

        /// <summary>
        /// A plain settable value; nothing in this class reads or updates it.
        /// </summary>
        public int InsertMission
        {
            get;
            set;
        }

        public DeviceProfileInfoDiary DeviceInfo
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// The local copy sits under the user's Personal folder, with backslash separators joined
        /// by string concatenation.
        /// </summary>
        public static string localMyDiaryFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Quavilor\\system\\MYD";
        /// <summary>
        /// Relative path on the device side, written with the same backslash separators as the
        /// local path.
        /// </summary>
        public static string deviceMyDiaryFilePath = "system\\MYD";

        /// <summary>
        /// Empties all five collections, MissionList included, while keeping the same collection
        /// instances and DeviceInfo.
        /// </summary>
        public void Init()
        {
            if (this.TodayList != null)
            {
                this.TodayList.Clear();
            }

            if (this.DiaryList != null)
            {
                this.DiaryList.Clear();
            }

            if (this.AnyLogList != null)
            {
                this.AnyLogList.Clear();
            }

            if (this.MissionList != null)
            {
                this.MissionList.Clear();
            }

            if (this.TodayDecoList != null)
            {
                this.TodayDecoList.Clear();
            }
        }
        /// <summary>
        /// Writes each list's count followed by one key field per item, so the log shows both the
        /// totals and the entries.
        /// </summary>
        public static void DiaryLog(MyDiaryData _data)
        {
            OBRARENLogger.Log(String.Format("[MyDiary_TodayItem] TodayItems Count : {0}", _data.TodayCount));
            foreach (TodayItem todayItem in _data.TodayList)
            {
                OBRARENLogger.Log(String.Format("[MyDiary_TodayItem] Content : {0}", todayItem.Content));
            }
            // Logs the deco list count only; deco items are not listed one by one.
            OBRARENLogger.Log(String.Format("[MyDiary_TodayItem] TodayItems Count : {0}", _data.TodayDecoList.Count));

            OBRARENLogger.Log(String.Format("[MyDiary_Anylog] AnylogItems Count : {0}", _data.AnylogCount));
            foreach (AnyLogItem anylogItem in _data.AnyLogList)
            {
                OBRARENLogger.Log(String.Format("[MyDiary_Anylog] Title : {0}", anylogItem.Title));
            }

            OBRARENLogger.Log(String.Format("[MyDiary_Diary] DiaryItems Count : {0}", _data.DiaryCount));
            foreach (DiaryItem diaryItem in _data.DiaryList)
            {
                OBRARENLogger.Log(String.Format("[MyDiary_Diary] Title : {0} Content : {1}", diaryItem.Title, diaryItem.Content));
            }

            // MissionCount skips blank missions, so this count can be lower than the number of
            // lines the loop below writes.
            OBRARENLogger.Log(String.Format("[MyDiary_Mission] MissionItems Count : {0}", _data.MissionCount));
            foreach (Mission mission in _data.MissionList)
            {
                OBRARENLogger.Log(String.Format("[MyDiary_Mission] Mission Content : {0}", mission.Content));
            }
        }

        /// <summary>
        /// Sets the same OperationMode on every item in four lists; TodayDecoList items are not
        /// touched.
        /// </summary>
        public void ChangeMode(OperationMode mode)
        {
            foreach (TodayItem item in this.TodayList)
            {
                item.Mode = mode;
            }

            foreach (Mission items in this.MissionList)
            {
                items.Mode = mode;
            }

            foreach (DiaryItem item in this.DiaryList)
            {
                item.Mode = mode;
            }

            foreach (AnyLogItem item in this.AnyLogList)
            {
                item.Mode = mode;
            }
        }

        /// <summary>
        /// Builds a new instance and fills its lists with clones of this one's items. As a result,
        /// changes to the copy's items do not reach the original.
        /// </summary>
        public object Clone()
        {
            MyDiaryData NewObj = null;
            // The model-name constructor is used only when a name exists, so DeviceInfo gets built
            // with that model.
            if (string.IsNullOrEmpty(this.ModelName))
            {
                NewObj = new MyDiaryData();
            }
            else
            {
                NewObj = new MyDiaryData(this.ModelName);
            }
            
            // Copies ModelName even when it is empty, so the copy keeps an empty name instead of a
            // null one.
            NewObj.ModelName = this.ModelName;

            if (this.TodayList != null && TodayList.Count > 0)
            {
                foreach (TodayItem item in this.TodayList)
                {
                    NewObj.TodayList.Add(item.Clone() as TodayItem);
                }
            }

            // MissionList has no count check, but an empty list just skips the loop.
            if (MissionList != null)
            {
                foreach (Mission item in MissionList)
                {
                    NewObj.MissionList.Add(item.Clone() as Mission);
                }
            }

            if (this.DiaryList != null && DiaryCount > 0)
            {
                foreach (DiaryItem item in DiaryList)
                {
                    NewObj.DiaryList.Add(item.Clone() as DiaryItem);
                }
            }

            if (this.AnyLogList != null && AnylogCount > 0)
            {
                foreach (AnyLogItem item in AnyLogList)
                {
                    NewObj.AnyLogList.Add(item.Clone() as AnyLogItem);
                }
            }

            if (this.TodayDecoList != null && this.TodayDecoList.Count > 0)
            {
                foreach (DecoItem item in this.TodayDecoList)
                {
                    NewObj.TodayDecoList.Add(item.Clone() as TodayDecoItem);
                }
            }

            #region device info
            // DeviceInfo is replaced through its own Clone rather than shared; this throws if
            // DeviceInfo is null.
            NewObj.DeviceInfo = DeviceInfo.Clone() as DeviceProfileInfoDiary;
            #endregion

            return NewObj;
        }

        /// <summary>
        /// Counts today items of one type by copying the matches into a temporary collection.
        /// TodayType.All is compared like any other value, so it is not treated as a wildcard here.
        /// </summary>
        public int GetTodayCount(TodayType type)
        {
            IEnumerable<TodayItem> filted = (from item in TodayList where item.Type == type select item);

            ObservableCollection<TodayItem> results = new ObservableCollection<TodayItem>(filted);
            int count = results.Count;
            results.Clear();
            return count;
        }

        /// <summary>
        /// Returns the item only when exactly one entry has the ID. If there are no matches, or two
        /// items both have ID 5, the result is null.
        /// </summary>
        public TodayItem GetTodayItem(int id)
        {
            ObservableCollection<TodayItem> results = null;
            IEnumerable<TodayItem> filted = (from item in TodayList where item.ID == id select item);
            results = new ObservableCollection<TodayItem>(filted);
            TodayItem item2 = results.Count == 1 ? results[0] : null;
            results.Clear();

            if (item2 != null)
            {
                return item2;
            }
            return null;
        }

        /// <summary>
        /// Matches by content and date within the item's own type.
        /// </summary>
        public TodayItem GetTodayItem(TodayItem item)
        {
            return GetTodayItemByType(item, item.Type);
        }

        /// <summary>
        /// Finds the first stored item that has the same type as item and the same key fields. DDay
        /// items match on Content and on the target date's short-date string. Schedule and
        /// Anniversary items match on Calendar.Detail and the exact StartTime. Any other type never
        /// matches and gives null.
        /// </summary>
        public TodayItem GetTodayItemByType(TodayItem item, TodayType type)
        {
            TodayItem itemVal = null;

            foreach (TodayItem item2 in TodayList)
            {
                if (item2.Type == TodayType.DDay && item.Type == TodayType.DDay)
                {
                    if (type != TodayType.All || type == TodayType.DDay)
                    {
                        // Items with different text are skipped before the date is checked.
                        if (!(item2.DDay.Content.Equals(item.DDay.Content)))
                        {
                            continue;
                        }
                        DateTime itemDate = item2.DDay.TargetDate;

                        // The comparison uses short-date strings, so the time of day is ignored:
                        // 10:00 and 18:00 on the same day count as equal.
                        if (!(itemDate.ToShortDateString().Equals(item.DDay.TargetDate.ToShortDateString())))
                        {
                            continue;
                        }

                        itemVal = item2;
                        break;
                    }
                }
                else if (item2.Type == TodayType.Schedule && item.Type == TodayType.Schedule)
                {
                    if (type != TodayType.All || type == TodayType.Schedule)
                    {
                        if (!(item2.Calendar.Detail.Equals(item.Calendar.Detail)))
                        {
                            continue;
                        }
                        // Unlike DDay, the full DateTime has to be equal, so the same day at a
                        // different time does not match.
                        DateTime itemDate = item2.Calendar.StartTime;
                        if (!(itemDate.Equals(item.Calendar.StartTime)))
                        {
                            continue;
                        }

                        itemVal = item2;
                        break;
                    }
                }
                else if (item2.Type == TodayType.Anniversary && item.Type == TodayType.Anniversary)
                {
                    if (type != TodayType.All || type == TodayType.Anniversary)
                    {
                        // Same matching as Schedule, written with the detail check as the outer
                        // condition instead of an early continue.
                        if (item2.Calendar.Detail.Equals(item.Calendar.Detail))
                        {
                            DateTime itemDate = item2.Calendar.StartTime;
                            if (!(itemDate.Equals(item.Calendar.StartTime)))
                            {
                                continue;
                            }

                            itemVal = item2;
                            break;
                        }
                    }
                }
            }
            return itemVal;
        }

        /// <summary>
        /// Matches on GetFileName and returns the first stored entry with an equal name, or null
        /// when nothing matches.
        /// </summary>
        public DiaryItem GetDiaryItem(DiaryItem item)
        {
            DiaryItem anyItem = null;
            foreach (DiaryItem loiEntity in DiaryList)
            {
                if (loiEntity.GetFileName() == item.GetFileName())
                {
                    anyItem = loiEntity;
                    break;
                }
            }

            return anyItem;
        }

        /// <summary>
        /// Same single-match rule as GetTodayItem(int): if the ID is duplicated, the result is
        /// null.
        /// </summary>
        public DiaryItem GetDiaryItem(int id)
        {
            ObservableCollection<DiaryItem> results1 = null;
            IEnumerable<DiaryItem> filted = (from item in DiaryList where item.ID == id select item);
            results1 = new ObservableCollection<DiaryItem>(filted);
            DiaryItem item2 = results1.Count == 1 ? results1[0] : null;
            results1.Clear();

            if (item2 != null)
            {
                return item2;
            }
            return null;
        }

        /// <summary>
        /// Looks up an anylog entry by comparing GetFileName results; the first equal name wins.
        /// </summary>
        public AnyLogItem GetAnylogItem(AnyLogItem item)
        {
            AnyLogItem anyItem = null;
            foreach (AnyLogItem loEntity in AnyLogList)
            {
                if (loEntity.GetFileName() == item.GetFileName())
                {
                    anyItem = loEntity;
                    break;
                }
            }

            return anyItem;
        }

        public void SetProfileContent(IDeviceProfile deviceProfile, String path)
        {
        }

        #region IPimsDataModel 멤버

        /// <summary>
        /// Adds the raw sizes of all five lists, so blank missions are counted here even though
        /// MissionCount excludes them.
        /// </summary>
        public int ItemsCount
        {
            get { return (this.TodayList.Count + this.DiaryList.Count + this.AnyLogList.Count + this.MissionList.Count + this.TodayDecoList.Count); }
        }
        #endregion
    }

    /// <summary>
    /// Holds diary-profile values: a version, deco limits and storage paths. All of them are value
    /// types or strings.
    /// </summary>
    [Serializable]
    public class DeviceProfileInfoMyDiary : ICloneable
    {
        public int Version
        {
            get;
            set;
        }

        public int MaxFileTodayDecoCount
        {
            get;
            set;
        }

        public int MaxItemTodayDecoCount
        {
            get;
            set;
        }

        public int MaxItemDiaryDecoCount
        {
            get;
            set;
        }

        public string TodayDecoPath
        {
            get;
            set;
        }

        public string DiaryPath
        {
            get;
            set;
        }

        public string AnylongPath
        {
            get;
            set;
        }

        public DeviceProfileInfoMyDiary()
        {
        }

        #region ICloneable 멤버

        /// <summary>
        /// MemberwiseClone copies every property. Because all of them are ints or immutable
        /// strings, the copy shares no mutable state with the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }

    /// <summary>
    /// Mission profile with a version and a maximum item count.
    /// </summary>
    [Serializable]
    public class DEviceProfileInfoMission : ICloneable
    {
        public int Version
        {
            get;
            set;
        }

        public int MaxItemCount
        {
            get;
            set;
        }

        public DEviceProfileInfoMission()
        {
        }

        #region ICloneable 멤버

        /// <summary>
        /// A field-by-field copy is enough here because both properties are ints.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion
    }
}
