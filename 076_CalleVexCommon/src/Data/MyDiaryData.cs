/*
 * Holds one model's diary content as four item lists plus today decorations, and answers lookups
 * and filtered views over them. Both constructors create every list, Init empties the lists in
 * place, and Clone builds a new instance whose list items are cloned one by one. Each lookup
 * method scans one list and returns either the first match or the only match, or null. Each
 * Refresh method copies the non-deleted items into a new ObservableCollection, so callers can
 * change that collection without changing the stored lists. The count properties and load flags
 * are left out of XML serialization.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Ink;
using System.Xml.Serialization;

namespace CalleVex.Common.Data
{
    [Serializable]
    public class MyDiaryData : ICloneable
    {
        /// <summary>
        /// The load-state flags exist only in memory; XmlIgnore keeps them and the other marked
        /// members out of the serialized XML.
        /// </summary>
        [XmlIgnore]
        public bool IsLoadedExternalMemory { get; set; }
        [XmlIgnore]
        public bool IsLoadedInternalMemory{get; set;}
        
        public string ModelName { get; set; }
        [XmlIgnore]
        public string WidgetPath { get; set; }
        [XmlIgnore]
        public MemoryType TargetMemory { get; set; }

        /// <summary>
        /// The counts are read directly from the lists, so they throw if the matching list was set
        /// to null through its public setter.
        /// </summary>
        [XmlIgnore]
        public int TodayCount { get { return TodayList.Count; } }
        [XmlIgnore]
        public int DiaryCount { get { return DiaryList.Count; } }
        [XmlIgnore]
        public int AnylogCount { get { return AnyLogList.Count; } }
        [XmlIgnore]
        public int MissionCount { get { return MissionList.Count; } }
        /// <summary>
        /// True only when the Today, Mission, Diary and AnyLog lists are all empty; items in
        /// TodayDecoList are not considered.
        /// </summary>
        [XmlIgnore]
        public bool IsEmpty
        {
            get
            {
                if (TodayList.Count == 0 && MissionList.Count == 0 && DiaryList.Count == 0 && AnyLogList.Count == 0)
                {
                    return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// These list properties are serialized, and both constructors assign new instances so the
        /// lists start out non-null.
        /// </summary>
        public TodayItems TodayList { get; set; }
        public DiaryItems DiaryList { get; set; }
        public AnylogItems AnyLogList { get; set; }
        public MissionItems MissionList { get; set; }
        public TodayDecoItems TodayDecoList { get; set; }

        public int InsertMission { get; set; }
        
        public DeviceProfileInfoDiary DeviceInfo { get; set; }
        /// <summary>
        /// The model name also seeds the DeviceInfo profile.
        /// </summary>
        public MyDiaryData(string modelName)
        {
            this.ModelName = modelName;
            TodayList = new TodayItems();
            DiaryList = new DiaryItems();
            AnyLogList = new AnylogItems();
            MissionList = new MissionItems();
            TodayDecoList = new TodayDecoItems();
            DeviceInfo = new DeviceProfileInfoDiary(modelName);
        }

        /// <summary>
        /// Public parameterless constructor, which XmlSerializer requires; ModelName stays null and
        /// DeviceInfo is built with its own parameterless constructor.
        /// </summary>
        public MyDiaryData()
        {
            TodayList = new TodayItems();
            DiaryList = new DiaryItems();
            AnyLogList = new AnylogItems();
            MissionList = new MissionItems();
            TodayDecoList = new TodayDecoItems();
            DeviceInfo = new DeviceProfileInfoDiary();
        }

        /// <summary>
        /// Empties each list in place, so any holder of a list reference sees it emptied;
        /// ModelName, DeviceInfo and the flags are kept. The null checks cover lists that were
        /// replaced with null through the setters.
        /// </summary>
        public void Init()
        {
            if (TodayList != null)
                TodayList.Clear();
            if (DiaryList != null)
                DiaryList.Clear();
            if (AnyLogList != null)
                AnyLogList.Clear();
            if (MissionList != null)
                MissionList.Clear();
            if (TodayDecoList != null)
                TodayDecoList.Clear();
        }

        /// <summary>
        /// Sets Mode on every item of the Today, Mission, Diary and AnyLog lists; TodayDecoList
        /// items keep their current Mode.
        /// </summary>
        public void ChangeMode(OperationMode mode)
        {
            foreach (TodayItem item in TodayList)
            {
                item.Mode = mode;
            }
            foreach (Mission item in MissionList)
            {
                item.Mode = mode;
            }
            foreach (DiaryItem item in DiaryList)
            {
                item.Mode = mode;
            }
            foreach (AnyLogItem item in AnyLogList)
            {
                item.Mode = mode;
            }
        }

        public object Clone()
        {
            // The choice of constructor only affects DeviceInfo's starting state, and that object
            // is replaced by a clone further down.
            MyDiaryData item = null;

            if (string.IsNullOrEmpty(ModelName))
                item = new MyDiaryData();
            else
                item = new MyDiaryData(ModelName);

            item.WidgetPath = this.WidgetPath;
            // An empty name goes through the parameterless constructor, which leaves ModelName
            // null; this assignment brings the empty string back.
            item.ModelName = this.ModelName;
            item.IsLoadedExternalMemory = this.IsLoadedExternalMemory;
            item.IsLoadedInternalMemory = this.IsLoadedInternalMemory;
            // Each item is cloned, so the copy and the source share no list items; TargetMemory
            // and InsertMission are not assigned here and keep their defaults in the copy.
            if (TodayList != null && TodayCount > 0)
            {
                foreach (TodayItem today in TodayList)
                {
                    item.TodayList.Add(today.Clone() as TodayItem);
                }
            }
            if (MissionList != null)
            {
                foreach (Mission mission in MissionList)
                {
                    item.MissionList.Add(mission.Clone() as Mission);
                }
            }
            if (DiaryList != null && DiaryCount > 0)
            {
                foreach (DiaryItem diary in DiaryList)
                {
                    item.DiaryList.Add(diary.Clone() as DiaryItem);
                }
            }
            if (AnyLogList != null && AnylogCount > 0)
            {
                foreach (AnyLogItem anylog in AnyLogList)
                {
                    item.AnyLogList.Add(anylog.Clone() as AnyLogItem);
                }
            }
            if (TodayDecoList != null && TodayDecoList.Count > 0)
            {
                foreach (DecoItem decoItem in TodayDecoList)
                {
                    item.TodayDecoList.Add(decoItem.Clone() as TodayDecoItem);
                }
            }
            // DeviceInfo must be non-null at this point; its clone replaces the profile that the
            // constructor built.
            item.DeviceInfo = this.DeviceInfo.Clone() as DeviceProfileInfoDiary;

            return item;
        }

        /// <summary>
        /// Counts every TodayItem whose Type equals type by copying the matches into a temporary
        /// collection.
        /// </summary>
        public int GetTodayCount(TodayType type)
        {
            var temp = from item in TodayList
                       where item.Type == type
                       select item;
            var result = new ObservableCollection<TodayItem>(temp);
            return result.Count;
        }

        /// <summary>
        /// Returns the item only when exactly one entry has this ID; with no match, or with two
        /// entries sharing the ID, the result is null.
        /// </summary>
        public TodayItem GetTodayItem(int id)
        {
            ObservableCollection<TodayItem> result = null;
            var temp = from item in TodayList
                       where item.ID == id
                       select item;
            result = new ObservableCollection<TodayItem>(temp);
            if (result.Count == 1)
                return result[0];

            return null;
        }

        /// <summary>
        /// Passes the item's own Type as the filter.
        /// </summary>
        public TodayItem GetTodayItem(TodayItem item)
        {
            return GetTodayItemByType(item, item.Type);
        }

        /// <summary>
        /// Walks TodayList and returns the first entry of the same kind as item whose identifying
        /// fields match, or null. Comparisons run only when type is anything other than
        /// TodayType.All; the branch is chosen by the two items' Type values.
        /// </summary>
        public TodayItem GetTodayItemByType(TodayItem item, TodayType type)
        {
            TodayItem findItem = null;
            foreach (TodayItem temp in TodayList)
            {
                if (temp.Type == TodayType.DDay && item.Type == TodayType.DDay)
                {
                    if (type != TodayType.All || type == TodayType.DDay)
                    {
                        // A D-Day matches on Content plus the calendar day of TargetDate: two
                        // targets on the same day at 09:00 and 18:00 compare equal, because only
                        // the ToShortDateString text is compared.
                        if (temp.DDay.Content.Equals(item.DDay.Content))
                        {
                            DateTime time = temp.DDay.TargetDate;
                            if (time.ToShortDateString().Equals(item.DDay.TargetDate.ToShortDateString()))
                            {
                                findItem = temp;
                                break;
                            }
                        }
                    }
                }

                if (temp.Type == TodayType.Schedule && item.Type == TodayType.Schedule)
                {
                    if (type != TodayType.All || type == TodayType.Schedule)
                    {
                        // A schedule matches on Detail and the full StartTime, so the same day at
                        // a different time is not a match.
                        if (temp.Calendar.Detail.Equals(item.Calendar.Detail))
                        {
                            DateTime time = temp.Calendar.StartTime;
                            if (time.Equals(item.Calendar.StartTime))
                            {
                                findItem = temp;
                                break;
                            }
                        }
                    }
                }

                if (temp.Type == TodayType.Anniversary && item.Type == TodayType.Anniversary)
                {
                    if (type != TodayType.All || type == TodayType.Anniversary)
                    {
                        // Anniversaries follow the same rule as schedules: Detail plus an exact
                        // StartTime.
                        if (temp.Calendar.Detail.Equals(item.Calendar.Detail))
                        {
                            if (temp.Calendar.StartTime.Equals(item.Calendar.StartTime))
                            {
                                findItem = temp;
                                break;
                            }
                        }
                    }
                }
            }

            return findItem;
        }

        /// <summary>
        /// Returns the first mission with the same MissionIndex, or null.
        /// </summary>
        public Mission GetMissionItem(Mission item)
        {
            Mission findItem = null;
            foreach (Mission mission in MissionList)
            {
                if (item.MissionIndex == mission.MissionIndex)
                {
                    findItem = mission;
                    break;
                }
            }

            return findItem;
        }

        /// <summary>
        /// Diary pages are identified by GetFileName, and the first page with an equal name is
        /// returned.
        /// </summary>
        public DiaryItem GetDiaryItem(DiaryItem item)
        {
            DiaryItem findItem = null;
            foreach (DiaryItem diary in DiaryList)
            {
                if (diary.GetFileName() == item.GetFileName())
                {
                    findItem = diary;
                    break;
                }
            }

            return findItem;
        }

        /// <summary>
        /// Uses the same exactly-one rule as GetTodayItem(int): zero or duplicate IDs give null.
        /// </summary>
        public DiaryItem GetDiaryItem(int id)
        {
            ObservableCollection<DiaryItem> result = new ObservableCollection<DiaryItem>();
            ObservableCollection<DiaryItem> finder = null;
            var temp = from item in DiaryList
                       where item.ID == id
                       select item;
            finder = new ObservableCollection<DiaryItem>(temp);
            if (finder.Count == 1)
                return finder[0];

            return null;
        }

        /// <summary>
        /// Uses the same file-name match as GetDiaryItem(DiaryItem), applied to AnyLogList.
        /// </summary>
        public AnyLogItem GetAnylogItem(AnyLogItem item)
        {
            AnyLogItem findItem = null;
            foreach (AnyLogItem anylog in AnyLogList)
            {
                if (anylog.GetFileName() == item.GetFileName())
                {
                    findItem = anylog;
                    break;
                }
            }

            return findItem;
        }

        /// <summary>
        /// Returns the non-deleted logs newest first by CreateDate in a new collection; the items
        /// themselves are shared with AnyLogList.
        /// </summary>
        public ObservableCollection<AnyLogItem> RefreshAnylogList()
        {
            ObservableCollection<AnyLogItem> result = new ObservableCollection<AnyLogItem>();
            ObservableCollection<AnyLogItem> finder = null;
            var temp = from item in AnyLogList
                       where !item.IsDeleted
                       orderby item.CreateDate descending
                       select item;
            finder = new ObservableCollection<AnyLogItem>(temp);
            return finder;
        }

        /// <summary>
        /// Matches titles with string.Contains, which is ordinal and case-sensitive. An empty
        /// searchStr matches every non-deleted log, and a null one throws. Results keep the list's
        /// order, not date order.
        /// </summary>
        public ObservableCollection<AnyLogItem> RefreshAnylogList(string searchStr)
        {
            ObservableCollection<AnyLogItem> result = new ObservableCollection<AnyLogItem>();
            ObservableCollection<AnyLogItem> finder = null;
            var temp = from item in AnyLogList
                       where !item.IsDeleted && item.Title.Contains(searchStr)
                       select item;
            finder = new ObservableCollection<AnyLogItem>(temp);
            return finder;
        }

        /// <summary>
        /// Returns the non-deleted pages, newest first by Date.
        /// </summary>
        public ObservableCollection<DiaryItem> RefreshDiaryList()
        {
            ObservableCollection<DiaryItem> result = new ObservableCollection<DiaryItem>();
            ObservableCollection<DiaryItem> finder = null;
            var temp = from item in DiaryList
                       where !item.IsDeleted
                       orderby item.Date descending
                       select item;
            finder = new ObservableCollection<DiaryItem>(temp);
            return finder;
        }

        /// <summary>
        /// As with the other searches, deleted pages are skipped. A page matches on its content or
        /// on any decoration text and is added at most once.
        /// </summary>
        public ObservableCollection<DiaryItem> RefreshDiaryList(string searchStr)
        {
            ObservableCollection<DiaryItem> result = new ObservableCollection<DiaryItem>();
            ObservableCollection<DiaryItem> finder = new ObservableCollection<DiaryItem>();
            foreach (DiaryItem item in DiaryList)
            {
                if (item.IsDeleted)
                    continue;
                // Content is checked first, and decoration texts are searched only when the
                // content does not match. The break stops a page with several matching decorations
                // from being added more than once.
                if (item.Content.Contains(searchStr))
                {
                    finder.Add(item);
                }
                else
                {
                    foreach (var decoItem in item.DecoItems)
                    {
                        if (decoItem.Text.Contains(searchStr))
                        {
                            finder.Add(item);
                            break;
                        }
                    }
                }
            }
            
            return finder;
        }

        /// <summary>
        /// Returns the non-deleted missions in their stored order.
        /// </summary>
        public ObservableCollection<Mission> RefreshMissionList()
        {
            ObservableCollection<Mission> result = new ObservableCollection<Mission>();
            ObservableCollection<Mission> finder = null;

            var temp = from item in MissionList
                       where !item.IsDeleted
                       select item;
            finder = new ObservableCollection<Mission>(temp);
            return finder;
        }

        public ObservableCollection<Mission> RefreshMissionList(string searchStr)
        {
            ObservableCollection<Mission> result = new ObservableCollection<Mission>();
            ObservableCollection<Mission> finder = null;

            var temp = from item in MissionList
                       where !item.IsDeleted
                       select item;
            finder = new ObservableCollection<Mission>(temp);
            return finder;
        }
    }
}
