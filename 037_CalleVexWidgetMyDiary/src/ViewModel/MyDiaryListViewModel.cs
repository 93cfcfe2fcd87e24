/*
 * Builds the filtered, sorted lists behind a diary widget's four views (today, diary, anylog and
 * mission) from a MyDiaryData repository. It tracks which items the user has checked and, after a
 * confirmation popup, soft-deletes the checked items. Setting Repository calls RefreshContents,
 * which rebuilds each list through a Refresh*List helper and assigns it through a setter that also
 * updates the matching count. SearchStr and the calendar commands rebuild only the lists for the
 * current view or the displayed day. Check state lives in each item's IsChecked flag, and
 * RefreshCheckedItemsCount keeps the Checked*Count values and the *AllChecked header flags in step
 * with it. Deletion flags repository items, removes them from the displayed lists, queues clones
 * in ChangedRepository and raises ChangeIsDataChanged through IsDataChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Diagnostics;

using CalleVex.Common;
using CalleVex.Common.Resources;
using CalleVex.Common.Data;
using CalleVex.Common.Interfaces;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.UI;
using System.ComponentModel;
using System.Windows.Input;

namespace CalleVex.Widget.MyDiary.ViewModel
{
    /// <summary>
    /// All four views share one instance of this state. DiaryViewType selects which view the
    /// delete, count and search operations act on. Every bindable setter below calls the base
    /// class's OnPropertyChanged with its own property name.
    /// </summary>
    public class MyDiaryListViewModel : CalleVex.UI.Common.ViewModelBase
    {

        #region Constructor & Variable

        /// <summary>
        /// Source data for every Refresh*List helper. Delete operations flag its items in place
        /// rather than removing them, so deleted items stay here with IsDeleted set, and the
        /// filters skip them on the next rebuild.
        /// </summary>
        private MyDiaryData _repository = new MyDiaryData();
        /// <summary>
        /// Receives one clone for each item deleted through this view model, in deletion order. It
        /// is exposed read-only through ChangedRepository and is never reassigned or cleared within
        /// this class.
        /// </summary>
        private MyDiaryData _changedRepository = new MyDiaryData();

        private IDeviceProfile _deviceProfile;

        #region variable for search (list, the string)
        /// <summary>
        /// Starts empty, which RefreshItemVMs treats as no filter, so the unfiltered lists are
        /// built until the user types.
        /// </summary>
        private string _searchStr = "";
        #endregion

        #region variable for Calender
        /// <summary>
        /// Captured once, when the view model is created. SetToday returns to this day and the
        /// IsTodayButton checks compare against it, so it does not advance while the widget stays
        /// open across midnight.
        /// </summary>
        private DateTime _todayDate = DateTime.Now; //day of today
        /// <summary>
        /// The day whose calendar entries, day missions and decorations are shown. Only its date
        /// part matters, because every comparison goes through ToShortDateString.
        /// </summary>
        private DateTime _currentDate = DateTime.Now;
        #endregion

        /// <summary>
        /// Initial list layout values. The setters below only store the value and notify; they do
        /// not rebuild any list.
        /// </summary>
        private MyDiaryListViewStyle _viewType = MyDiaryListViewStyle.TodayView;
        private MyDiaryListItemStyle _itemType = MyDiaryListItemStyle.ThumnailItem;

        /// <summary>
        /// Bindable flag with change notification. Nothing else in this class reads or writes it.
        /// </summary>
        public bool IsViewMemo
        {
            get
            {
                return isViewMemo;
            }

            set
            {
                isViewMemo = value;
                OnPropertyChanged("IsViewMemo");
            }
        }

        #region variable for selected item index
        /// <summary>
        /// -1 marks no remembered position. These four index properties are plain storage: their
        /// setters raise no PropertyChanged, so a binding will not see changes made from code.
        /// </summary>
        private int _lastSelectedTodayIndex = -1;
        private int _lastSelectedDiaryIndex = -1;
        private int _lastSelectedAnylogIndex = -1;
        private int _lastSelectedMissionIndex = -1;

        public int lastSelectedTodayIndex
        {
            get
            {
                return _lastSelectedTodayIndex;
            }
            set
            {
                _lastSelectedTodayIndex = value;
            }
        }

        public int lastSelectedDiaryIndex
        {
            get
            {
                return _lastSelectedDiaryIndex;
            }
            set
            {
                _lastSelectedDiaryIndex = value;
            }
        }

        public int lastSelectedAnylogIndex
        {
            get
            {
                return _lastSelectedAnylogIndex;
            }
            set
            {
                _lastSelectedAnylogIndex = value;
            }
        }

        public int lastSelectedMissionIndex
        {
            get
            {
                return _lastSelectedMissionIndex;
            }
            set
            {
                _lastSelectedMissionIndex = value;
            }
        }
        #endregion

        // from view model => use for widget delete view item
        public TodayItem LastSelectedTodayItem { get; set; }
        /// <summary>
        /// Set by the diary CollectionChanged handler to the latest checked diary added to
        /// CurrentDiaryItems. DiaryViewType puts it back as CurrentDiaryItem when the Diary view is
        /// left.
        /// </summary>
        public DiaryItem LastSelectedDiaryItem { get; set; }
        /// <summary>
        /// Set by the anylog CollectionChanged handler. It is restored as CurrentAnylogItem when
        /// the Anylog view is left.
        /// </summary>
        public AnyLogItem LastSelectedAnylogItem { get; set; }
        /// <summary>
        /// Set by the mission CollectionChanged handler. Unlike the other three, the DiaryViewType
        /// setter does not restore it as a current item.
        /// </summary>
        public Mission LastSelectedMissionItem { get; set; }

        bool isViewMemo;
        bool isDevice;

        /// <summary>
        /// Recomputed on every read of TodayDecoList: true when the displayed day has no
        /// decorations, false otherwise.
        /// </summary>
        private bool _bNoMemoAlertFlag = false;

        #endregion

        private delegate void CallApplyColumnListEvent();

        /// <summary>
        /// Device Mode를 확인
        /// </summary>
        public bool IsDevice
        {
            get { return isDevice; }
            set
            {
                isDevice = value;
                OnPropertyChanged("IsDevice");
            }
        }

        public bool IsEmpty
        {
            get
            {
                // The today part counts the repository's own list, which includes flagged-deleted
                // entries and entries for other days. Missions, diaries and anylogs count the
                // filtered lists, and reading those properties may build them lazily.
                if (Repository.TodayList.Count == 0 && MissionList.Count == 0 && DiaryList.Count == 0 && AnyLogList.Count == 0)
                {
                    return true;
                }
                return false;
            }
        }

        public MyDiaryData ChangedRepository
        {
            // The collection of deleted-item clones. The caller reads it to find out what was
            // removed; this class only adds to it.
            get { return _changedRepository; }
        }

        public MyDiaryData Repository
        {
            // Returns the same instance that was assigned; the setter keeps the reference and does
            // not copy the data.
            get { return _repository; }

            set
            {
                // Assigning a repository always sets DisplayName to "PC" before the data is
                // swapped.
                this.DisplayName = "PC";
                _repository = value;            

                // Must run after the assignment, because every Refresh*List helper reads
                // _repository. Without this call the lists would keep showing the previous
                // repository's items.
                RefreshContents();            
            }
        }
        private TodayItem _currentTodayItem;
        /// <summary>
        /// The today entry the view shows as current. DiaryViewType sets it from
        /// LastSelectedTodayItem when leaving the Today view.
        /// </summary>
        public TodayItem CurrentTodayItem
        {
            get { return _currentTodayItem; }
            set
            {
                _currentTodayItem = value;
                OnPropertyChanged("CurrentTodayItem");
            }
        }

        private Mission _currentMissionItem;
        /// <summary>
        /// The mission the view shows as current. Nothing in this class assigns it besides callers
        /// through the setter.
        /// </summary>
        public Mission CurrentMissionItem
        {
            get { return _currentMissionItem; }
            set
            {
                _currentMissionItem = value;
                OnPropertyChanged("CurrentMissionItem");
            }
        }

        private DiaryItem _currentDiaryItem;
        /// <summary>
        /// The diary the view shows as current. DiaryViewType restores it from
        /// LastSelectedDiaryItem when the Diary view is left.
        /// </summary>
        public DiaryItem CurrentDiaryItem
        {
            get { return _currentDiaryItem; }
            set
            {
                _currentDiaryItem = value;
                OnPropertyChanged("CurrentDiaryItem");
            }
        }

        private AnyLogItem _currentAnylogItem;
        /// <summary>
        /// The anylog the view shows as current. DiaryViewType restores it from
        /// LastSelectedAnylogItem when the Anylog view is left.
        /// </summary>
        public AnyLogItem CurrentAnylogItem
        {
            get { return _currentAnylogItem; }
            set
            {
                _currentAnylogItem = value;
                OnPropertyChanged("CurrentAnylogItem");
            }
        }
        /// <summary>
        /// Written from the TodayDecoList getter, so reading that list raises this property's
        /// change notification each time.
        /// </summary>
        public bool bNoMemoAlertFlag
        {
            get { return _bNoMemoAlertFlag; }
            set
            {
                _bNoMemoAlertFlag=value;
                OnPropertyChanged("bNoMemoAlertFlag");
            }
        }

        /// <summary>
        /// Holds the view type that was active before the latest DiaryViewType assignment. Within
        /// this class only that setter writes it.
        /// </summary>
        public DiaryType PreViewType
        {
            get;
            set;
        }

        #region Set Checked Items With Viewmode Change

        /// <summary>
        /// Goes through the *AllChecked setters rather than the fields. Each nonempty list
        /// therefore unchecks every item and, for today, diary and anylog, removes those items from
        /// its Current*Items collection. An empty list just keeps its flag false.
        /// </summary>
        private void AllUnChecked()
        {
            this.TodayAllChecked = false;
            this.DiaryAllChecked = false;
            this.AnylogAllChecked=false;
            this.MissionAllChecked = false;
          
        }
        #endregion

        private DiaryType _diaryViewType;
        public DiaryType DiaryViewType
        {
            get { return _diaryViewType; }
            set
            {
                // Saved before the new value is stored, so the switch below acts on the view being
                // left, not the one being entered.
                PreViewType = _diaryViewType;

                _diaryViewType = value;
                OnPropertyChanged("DiaryViewType");                

                // Runs after the new type is stored. Any CollectionChanged handler triggered while
                // unchecking recounts for the new DiaryViewType, because those handlers read the
                // property at that moment.
                this.AllUnChecked();


                // Restores the remembered selection of the view being left as its current item. A
                // null LastSelected* value leaves the current item unchanged.
                switch (PreViewType)
                {
                    case DiaryType.Today:
                        // Leaving the Today view also resets the displayed day to today and
                        // rebuilds the today and decoration lists.
                        SetToday();
                        if (LastSelectedTodayItem != null)
                            this.CurrentTodayItem = LastSelectedTodayItem;
                        break;
                    case DiaryType.Diary:
                        if (LastSelectedDiaryItem != null)
                            this.CurrentDiaryItem = LastSelectedDiaryItem;
                        break;
                    case DiaryType.Anylog:
                        if (LastSelectedAnylogItem != null)
                            this.CurrentAnylogItem = LastSelectedAnylogItem;
                        break;
                    case DiaryType.Mission:
                        // No current mission is restored when leaving the Mission view.
                        break;      
                }
            }
        }

        /// <summary>
        /// Stores the layout style and notifies; it does not rebuild any list.
        /// </summary>
        public MyDiaryListViewStyle ViewType
        {
            get { return _viewType; }
            set
            {
                _viewType = value;
                OnPropertyChanged("ViewType");
            }
        }

        public MyDiaryListItemStyle ItemType
        {
            get { return _itemType; }
            set
            {
                _itemType = value;
                OnPropertyChanged("ItemType");
            }
        }

        public IDeviceProfile DeviceProfile
        {
            set
            {
                _deviceProfile = value;
            }
        }

        /// <summary>
        /// Each Current*Items collection is created lazily on first read and wired to its
        /// CollectionChanged handler at that point. A collection assigned through a setter is
        /// stored as given, without that handler.
        /// </summary>
        private ObservableCollection<Mission> _currentMissionItems;
        private ObservableCollection<TodayItem> _currentTodayItems;
        private ObservableCollection<DiaryItem> _currentDiaryItems;
        private ObservableCollection<AnyLogItem> _currentAnylogItems;

        public ObservableCollection<Mission> CurrentMissionItems
        {
            get
            {
                if (_currentMissionItems == null)
                {
                    _currentMissionItems = new ObservableCollection<Mission>();
                    // The handler is attached only here, when the collection is first created by
                    // the getter.
                    _currentMissionItems.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_currentMissionItems_CollectionChanged);
                }
                return _currentMissionItems;
            }
            set
            {
                _currentMissionItems = value;
                OnPropertyChanged("CurrentMissionItems");
            }

        }

        /// <summary>
        /// Holds only checked today entries. The CollectionChanged handler removes any unchecked
        /// entry as soon as it is added.
        /// </summary>
        public ObservableCollection<TodayItem> CurrentTodayItems
        {
            get
            {
                if (_currentTodayItems == null)
                {
                    _currentTodayItems = new ObservableCollection<TodayItem>();
                    _currentTodayItems.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_CurrentTodayList_CollectionChanged);
                }
                return _currentTodayItems;
            }
            set
            {
                _currentTodayItems = value;
                OnPropertyChanged("CurrentTodayItems");
            }
        }

        /// <summary>
        /// Holds only checked diaries, under the same rule enforced by the diary CollectionChanged
        /// handler.
        /// </summary>
        public ObservableCollection<DiaryItem> CurrentDiaryItems
        {
            get
            {
                if (_currentDiaryItems == null)
                {
                    _currentDiaryItems = new ObservableCollection<DiaryItem>();
                    _currentDiaryItems.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_currentDiaryItems_CollectionChanged);
                }
                return _currentDiaryItems;
            }
            set
            {
                _currentDiaryItems = value;
                OnPropertyChanged("CurrentDiaryItems");
            }
        }

        /// <summary>
        /// Holds only checked anylogs, under the same rule enforced by the anylog CollectionChanged
        /// handler.
        /// </summary>
        public ObservableCollection<AnyLogItem> CurrentAnylogItems
        {
            get
            {
                if (_currentAnylogItems == null)
                {
                    _currentAnylogItems = new ObservableCollection<AnyLogItem>();
                    _currentAnylogItems.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(_currentAnylogItems_CollectionChanged);
                }
                return _currentAnylogItems;
            }
            set
            {
                _currentAnylogItems = value;
                OnPropertyChanged("CurrentAnylogItems");
            }
        }

        private ObservableCollection<TodayItem> _todayList;
        public ObservableCollection<TodayItem> TodayList
        {
            get
            {
                if (_todayList == null)
                {
                    // The first read builds the list for the displayed day and sets TodayCount.
                    // Later reads return the stored instance, even if the repository or the day
                    // has changed since.
                    _todayList = RefreshTodayList();
                    TodayCount = _todayList.Count;
                }
                return _todayList;
            }
            set
            {
                _todayList = value;
                // Keeps TodayCount equal to the new list's size. A null value would throw here
                // when Count is read.
                TodayCount = _todayList.Count;
                OnPropertyChanged("TodayList");
            }
        }

        private ObservableCollection<TodayDecoItem> _todayDecoList;
        public ObservableCollection<TodayDecoItem> TodayDecoList
        {
            get
            {
                if (_todayDecoList == null)
                {
                    // The first read builds the list for the displayed day. Later reads reuse it
                    // until the setter replaces it.
                    _todayDecoList = RefreshTodayDecoList();
                }
                // Every read sets bNoMemoAlertFlag and raises its notification. For example, 0
                // decorations gives true and 3 decorations gives false.
                if (_todayDecoList.Count == 0)
                {
                    bNoMemoAlertFlag = true;
                }
                else
                {
                    bNoMemoAlertFlag = false;
                }
                       
                return _todayDecoList;
            }
            set
            {
                _todayDecoList = value;
                OnPropertyChanged("TodayDecoList");
            }
        }

        private ObservableCollection<Mission> _missionList;
        public ObservableCollection<Mission> MissionList
        {
            get
            {
                if (_missionList == null)
                {
                    // The first read builds the mission list and sets MissionCount. Later reads
                    // return the stored instance.
                    _missionList = RefreshMissionList();
                    MissionCount = _missionList.Count;
                }
                return _missionList;
            }
            set
            {
                _missionList = value;
                // Keeps MissionCount equal to the new list's size.
                MissionCount = _missionList.Count;
                OnPropertyChanged("MissionList");
            }
        }

        private ObservableCollection<DiaryItem> _diaryList;
        public ObservableCollection<DiaryItem> DiaryList
        {
            get
            {
                if (_diaryList == null)
                {
                    // The first read builds the diary list and sets DiaryCount. Later reads return
                    // the stored instance.
                    _diaryList = RefreshDiaryList();
                    DiaryCount = _diaryList.Count;
                }
                return _diaryList;
            }
            set
            {
                _diaryList = value;
                // Keeps DiaryCount equal to the new list's size.
                DiaryCount = _diaryList.Count;
                OnPropertyChanged("DiaryList");
            }
        }

        private ObservableCollection<AnyLogItem> _anylogList;
        public ObservableCollection<AnyLogItem> AnyLogList
        {
            get
            {
                if (_anylogList == null)
                {
                    // The first read builds the anylog list and sets AnylogCount. Later reads
                    // return the stored instance.
                    _anylogList = RefreshAnylogList();
                    AnylogCount = _anylogList.Count;
                }
                return _anylogList;
            }
            set
            {
                _anylogList = value;
                // Keeps AnylogCount equal to the new list's size.
                AnylogCount = _anylogList.Count;
                OnPropertyChanged("AnyLogList");
            }
        }


        #region SearchStr

        public string SearchStr
        {
            get { return _searchStr; }
            set
            {
                _searchStr = value;
                // Setting the text rebuilds the lists of the current view immediately. The setter
                // raises no PropertyChanged for SearchStr itself.
                RefreshItemVMs();
            }
        }

        #endregion

        private bool _isdatachanged;
        public bool IsDataChanged
        {
            get
            {
                return _isdatachanged;
            }
            set
            {
                _isdatachanged = value;
                // Fires ChangeIsDataChanged on every assignment, including when the value does not
                // change. Both delete methods set this to true after a confirmed delete.
                SetDataChanged();
                OnPropertyChanged("IsDataChanged");

            }
        }

        public string TabName
        {
            get;
            set;
        }


        #region CheckList

        private bool _todayAllChecked = false;
        public bool TodayAllChecked
        {
            get
            {
                return _todayAllChecked;
            }
            set
            {
                // Reading TodayList here may build it lazily. With an empty list the header flag
                // is forced to false whatever was requested. The notification still fires, so a
                // bound checkbox that was just ticked returns to unchecked.
                if (this.TodayList.Count > 0)
                {
                    _todayAllChecked = value;
                    // Pushes the header state onto every entry of the filtered list. Clearing also
                    // removes those entries from CurrentTodayItems.
                    SelectTodayItems(value);
                }
                else
                {
                    _todayAllChecked = false;
                }
                OnPropertyChanged("TodayAllChecked");
            }
        }

        private bool _missionAllChecked = false;
        public bool MissionAllChecked
        {
            get
            {
                return _missionAllChecked;
            }
            set
            {
                // Same rule as the today header: an empty mission list keeps the flag false. A
                // nonempty list applies the value to every mission through SelectMissionItems.
                if (this.MissionList.Count > 0)
                {
                    _missionAllChecked = value;
                    SelectMissionItems(value);
                }
                else
                {
                    _missionAllChecked = false;
                }
                OnPropertyChanged("MissionAllChecked");
            }
        }

        private bool _diaryAllChecked = false;
        public bool DiaryAllChecked
        {
            get
            {
                return _diaryAllChecked;
            }
            set
            {
                // Same rule for diaries. A nonempty list applies the value to every diary, and
                // clearing also empties the matching entries from CurrentDiaryItems.
                if (this.DiaryList.Count > 0)
                {
                    _diaryAllChecked = value;
                    SelectDiaryItems(value);
                }
                else
                {
                    _diaryAllChecked = false;
                }
                OnPropertyChanged("DiaryAllChecked");
            }
        }

        private bool _anylogAllChecked = false;
        public bool AnylogAllChecked
        {
            get
            {
                return _anylogAllChecked;
            }
            set
            {
                // Same rule for anylogs. A nonempty list applies the value to every anylog, and
                // clearing also removes the matching entries from CurrentAnylogItems.
                if (this.AnyLogList.Count > 0)
                {
                    _anylogAllChecked = value;
                    SelectAnylogItems(value);
                }
                else
                {
                    _anylogAllChecked = false;
                }
                OnPropertyChanged("AnylogAllChecked");
            }
        }

        private int _todayCount = 0;
        /// <summary>
        /// Set by the TodayList setter and by the delete paths after removals.
        /// RefreshCheckedItemsCount compares CheckedTodayCount against it to decide the header
        /// flag.
        /// </summary>
        public int TodayCount
        {
            get
            {
                return _todayCount;
            }
            set
            {
                _todayCount = value;
                OnPropertyChanged("TodayCount");
            }
        }

        private int _diaryCount = 0;
        /// <summary>
        /// Set by the DiaryList setter and by the delete paths. It is the total that
        /// CheckedDiaryCount is compared with.
        /// </summary>
        public int DiaryCount
        {
            get
            {
                return _diaryCount;
            }
            set
            {
                _diaryCount = value;
                OnPropertyChanged("DiaryCount");
            }
        }

        private int _anylogCount = 0;
        /// <summary>
        /// Set by the AnyLogList setter and by the delete paths. It is the total that
        /// CheckedAnylogCount is compared with.
        /// </summary>
        public int AnylogCount
        {
            get
            {
                return _anylogCount;
            }
            set
            {
                _anylogCount = value;
                OnPropertyChanged("AnylogCount");
            }
        }

        private int _missionCount = 0;
        /// <summary>
        /// Set by the MissionList setter and by the delete paths. It is the total that
        /// CheckedMissionCount is compared with.
        /// </summary>
        public int MissionCount
        {
            get
            {
                return _missionCount;
            }
            set
            {
                _missionCount = value;
                OnPropertyChanged("MissionCount");
            }
        }

        public int SelectedDiaryCount
        {
            // Read straight from the repository object, not from the filtered DiaryList.
            get { return _repository.DiaryCount; }
        }

        public int SelectedAnylogCount
        {
            get { return _repository.AnylogCount; }
        }

        private int _checkedMissionCount = 0;
        /// <summary>
        /// Recomputed by RefreshCheckedItemsCount from the missions' IsChecked flags. In the Today
        /// view, the delete popup adds it to CheckedTodayCount.
        /// </summary>
        public int CheckedMissionCount
        {
            get
            {
                return _checkedMissionCount;
            }
            set
            {
                _checkedMissionCount = value;
                OnPropertyChanged("CheckedMissionCount");
            }
        }

        private int _checkedTodayCount = 0;
        public int CheckedTodayCount
        {
            get
            {
                return _checkedTodayCount;
            }
            set
            {
                _checkedTodayCount = value;
                OnPropertyChanged("CheckedTodayCount");
            }
        }

        private int _checkedDiaryCount = 0;
        public int CheckedDiaryCount
        {
            get
            {
                return _checkedDiaryCount;
            }
            set
            {
                _checkedDiaryCount = value;
                OnPropertyChanged("CheckedDiaryCount");
            }
        }

        private int _checkedAnylogCount = 0;
        public int CheckedAnylogCount
        {
            get
            {
                return _checkedAnylogCount;
            }
            set
            {
                _checkedAnylogCount = value;
                OnPropertyChanged("CheckedAnylogCount");
            }
        }
        #endregion
        #region hanlder

        #region OnPropertyChanged(param)

        /// <summary>
        /// Keeps CurrentMissionItems limited to checked missions. Removed missions are unchecked,
        /// and an added mission that is not checked is taken straight out again. A checked mission
        /// that is added becomes LastSelectedMissionItem.
        /// </summary>
        private void _currentMissionItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                // Unchecking removed items keeps IsChecked in step with membership, so removing an
                // item from this collection is how the view deselects it.
                foreach (Mission mission in e.OldItems)
                {
                    mission.IsChecked = false;
                }
            }
            if (e.NewItems != null)
            {
                if (CurrentMissionItems.Count > 1)
                {
                    foreach (Mission mission in e.NewItems)
                    {
                        if (mission.IsChecked == false)
                        {
                            // Removing from inside the handler raises CollectionChanged again with
                            // only OldItems set. That pass unchecks the already unchecked mission
                            // and skips the recount.
                            CurrentMissionItems.Remove(mission);
                        }
                        else
                        {
                            LastSelectedMissionItem = mission;
                        }
                    }
                }
                else
                {
                    foreach (Mission mission in e.NewItems)
                    {
                        if (mission.IsChecked == false)
                        {
                            CurrentMissionItems.Remove(mission);
                        }
                        else
                        {
                            LastSelectedMissionItem = mission;
                        }
                    }
                }
                // Always recounts the mission list, whatever DiaryViewType is at the time.
                RefreshCheckedItemsCount(DiaryType.Mission);
            }
        }


        private void _CurrentTodayList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Logs the collection size after each add or remove.
            Trace.WriteLine("_CurrentTodayList_CollectionChanged - Count:" + CurrentTodayItems.Count.ToString());
            // Same membership rule as the mission handler, applied to CurrentTodayItems.
            if (e.OldItems != null)
            {
                foreach (TodayItem trip in e.OldItems)
                {
                    trip.IsChecked = false;
                }
            }
            if (e.NewItems != null)
            {
                if (CurrentTodayItems.Count > 1)
                {
                    foreach (TodayItem TodayItem in e.NewItems)
                    {
                        if (TodayItem.IsChecked == false)
                        {
                            CurrentTodayItems.Remove(TodayItem);
                        }
                        else
                        {
                            LastSelectedTodayItem = TodayItem;
                        }
                    }
                }
                else
                {
                    foreach (TodayItem TodayItem in e.NewItems)
                    {
                        if (TodayItem.IsChecked == false)
                        {
                            CurrentTodayItems.Remove(TodayItem);
                        }
                        else
                        {
                            LastSelectedTodayItem = TodayItem;
                        }
                    }
                }
                // Recounts for the current DiaryViewType, not for Today as such. For example, in
                // the Diary view a change here recounts the diaries.
                RefreshCheckedItemsCount(DiaryViewType);
            }
        }

        /// <summary>
        /// Same membership rule for CurrentDiaryItems, with LastSelectedDiaryItem tracking the
        /// latest checked addition.
        /// </summary>
        private void _currentDiaryItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (DiaryItem diary in e.OldItems)
                {
                    diary.IsChecked = false;
                }
            }
            if (e.NewItems != null)
            {
                if (CurrentDiaryItems.Count > 1)
                {
                    foreach (DiaryItem diary in e.NewItems)
                    {
                        if (diary.IsChecked == false)
                        {
                            CurrentDiaryItems.Remove(diary);
                        }
                        else
                        {
                            LastSelectedDiaryItem = diary;
                        }
                    }
                }
                else
                {
                    foreach (DiaryItem diary in e.NewItems)
                    {
                        if (diary.IsChecked == false)
                        {
                            CurrentDiaryItems.Remove(diary);
                        }
                        else
                        {
                            LastSelectedDiaryItem = diary;
                        }
                    }
                }
                RefreshCheckedItemsCount(DiaryViewType);
            }
            // Raised for every change, including plain removals, so the diary header checkbox is
            // re-read even when the recount above is skipped.
            OnPropertyChanged("DiaryAllChecked");
        }


        /// <summary>
        /// Same membership rule for CurrentAnylogItems, with LastSelectedAnylogItem tracking the
        /// latest checked addition.
        /// </summary>
        private void _currentAnylogItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (AnyLogItem anylog in e.OldItems)
                {
                    anylog.IsChecked = false;
                }
            }
            if (e.NewItems != null)
            {
                if (CurrentAnylogItems.Count > 1)
                {
                    foreach (AnyLogItem anylog in e.NewItems)
                    {
                        if (anylog.IsChecked == false)
                        {
                            CurrentAnylogItems.Remove(anylog);
                        }
                        else
                        {
                            LastSelectedAnylogItem = anylog;
                        }
                    }
                }
                else
                {
                    foreach (AnyLogItem anylog in e.NewItems)
                    {
                        if (anylog.IsChecked == false)
                        {
                            CurrentAnylogItems.Remove(anylog);
                        }
                        else
                        {
                            LastSelectedAnylogItem = anylog;
                        }
                    }
                }
                RefreshCheckedItemsCount(DiaryViewType);
            }
        }

        #endregion

        public void RefreshContents()
        {
            // 각각을 갱신해주는 형태로 진행 (ListVM의 각 Property에 해당하는 ObservableCollection을 직접갱신)
            this.TodayList = RefreshTodayList();
            // Each list is replaced through its setter, so its count and change notification
            // follow. The today and decoration lists use the displayed day, and the header flags
            // are not recomputed here.
            this.MissionList = RefreshMissionList();
            this.DiaryList = RefreshDiaryList();
            this.AnyLogList = RefreshAnylogList();
            this.TodayDecoList = RefreshTodayDecoList();
        }

        /// <summary>
        /// Counts checked missions into CheckedMissionCount and sets the mission header flag.
        /// checkTag snapshots each mission's IsChecked by position in the list.
        /// </summary>
        private void RefreshMissionItemsCount()
        {
            ObservableCollection<Mission> oldMissionItems = new ObservableCollection<Mission>();
            bool[] checkTag = new bool[10];
            int i = 0; int checkedMission = 0;

            foreach (Mission _mission in _missionList)
            {
                if (_mission.IsChecked)
                {
                    checkedMission++;
                }
                checkTag[i] = _mission.IsChecked;
                i++;


            }
            // Going through the property raises CheckedMissionCount's notification before the
            // header flag is decided.
            this.CheckedMissionCount = checkedMission;
            

            // redraw list deployment
            if (MissionList.Count == 0)
            {
                // An empty list always leaves the header unchecked.
                _missionAllChecked = false;
                OnPropertyChanged("MissionAllChecked");
            }
            else
            {
                // set the Checkbox head olny it all items checked.
                if (CheckedMissionCount == MissionList.Count)
                {
                    _missionAllChecked = true;
                    OnPropertyChanged("MissionAllChecked");
                }
                else
                {
                    _missionAllChecked = false;
                    OnPropertyChanged("MissionAllChecked");

                    //checkbox State Management
                    i = 0;
                    // When not every mission is checked, the snapshot is written back in the same
                    // order, so each mission keeps the flag it had when counting began.
                    foreach (Mission _album in MissionList)
                    {
                        _album.IsChecked = checkTag[i];
                        i++;
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Recounts the checked items of one filtered list, stores the count and sets the header
        /// flag when that count equals the list's count property. The *AllChecked fields are
        /// written directly because their setters would push the value back onto every item. For
        /// example, 5 diaries with 5 checked gives true and 4 checked gives false. With no diaries
        /// both counts are 0, so the flag is true.
        /// </summary>
        public void RefreshCheckedItemsCount(DiaryType type)
        {
            int checkedCnt = 0;
            switch (type)
            {
                case DiaryType.Mission:
                    // Reads the backing field, so MissionList must have been built, or the field
                    // assigned, before this runs.
                    foreach (Mission _mission in _missionList)
                    {
                        if (_mission.IsChecked)
                        {
                            checkedCnt++;
                        }                        
                    }
                    this.CheckedMissionCount = checkedCnt;
                    if (this.CheckedMissionCount == this.MissionCount)
                    {
                        _missionAllChecked = true;
                    }
                    else
                    {
                        _missionAllChecked = false;
                    }
                    OnPropertyChanged("MissionAllChecked");
                    break;
                case DiaryType.Today:
                    // Reads the backing field directly, so TodayList must already have been built.
                    foreach (TodayItem _today in _todayList)
                    {
                        if (_today.IsChecked)
                        {
                            checkedCnt++;
                        }                        
                    }
                    this.CheckedTodayCount = checkedCnt;
                    if (this.CheckedTodayCount == this.TodayCount)
                    {
                        _todayAllChecked = true;
                    }
                    else
                    {
                        _todayAllChecked = false;
                    }
                    OnPropertyChanged("TodayAllChecked");
                    break;
                case DiaryType.Diary:                    
                    foreach (DiaryItem _diary in _diaryList)
                    {
                        if (_diary.IsChecked)
                        {
                            checkedCnt++;
                        }                        
                    }
                    this.CheckedDiaryCount = checkedCnt;
                    if (this.CheckedDiaryCount == this.DiaryCount)
                    {
                        _diaryAllChecked = true;
                    }
                    else
                    {
                        _diaryAllChecked = false;
                    }
                    OnPropertyChanged("DiaryAllChecked");
                    break;
                case DiaryType.Anylog:
                    foreach (AnyLogItem _anylog in _anylogList)
                    {
                        if (_anylog.IsChecked)
                        {
                            checkedCnt++;
                        }                        
                    }
                    this.CheckedAnylogCount = checkedCnt;
                    if (this.CheckedAnylogCount == this.AnylogCount)
                    {
                        _anylogAllChecked = true;
                    }
                    else
                    {
                        _anylogAllChecked = false;
                    }
                    OnPropertyChanged("AnylogAllChecked");
                    break;
            }                       
        }


        public void RefreshTodayItems(ListSortDirection direction)
        {
            // Replacing the list through the setter updates TodayCount and notifies the view.
            this.TodayList = RefreshTodayList(direction);
        }

        /// <summary>
        /// Builds the Today view in three groups. First come the displayed day's calendar entries,
        /// oldest first, then that day's mission-type entries, oldest first, then every schedule
        /// entry regardless of date, newest first. Deleted entries are left out.
        /// </summary>
        private ObservableCollection<TodayItem> RefreshTodayList()
        {
            // Only ensures the backing field is not null. The result is a separate new collection
            // that the caller assigns.
            if (_todayList == null)
            {
                _todayList = new ObservableCollection<TodayItem>();
            }            

            ObservableCollection<TodayItem> todayList = new ObservableCollection<TodayItem>();
            ObservableCollection<TodayItem> lTodayList = new ObservableCollection<TodayItem>();
            // Schedule entries are not filtered by day, so they appear whatever day is displayed.
            IEnumerable<TodayItem> upperTodayItems = from upperTodayItem in _repository.TodayList
                                                                        where
                                                                        (upperTodayItem.Type == TodayType.Schedule) &&
                                                                        upperTodayItem.IsDeleted == false
                                                                        orderby upperTodayItem.Date descending
                                                                        select upperTodayItem;
            lTodayList = new ObservableCollection<TodayItem>(upperTodayItems);

            ObservableCollection<TodayItem> dateTodaysSchedule = new ObservableCollection<TodayItem>();
            // Comparing ToShortDateString values matches by calendar day in the current culture.
            // For example, an entry at 09:00 and a displayed day held at 15:30 on the same day
            // match; the time of day is ignored.
            IEnumerable<TodayItem> todaysSchedule = from todaysScheduleItem in _repository.TodayList
                                                                        where todaysScheduleItem.Date.ToShortDateString() == this._currentDate.ToShortDateString() &&
                                                                        todaysScheduleItem.Type == TodayType.Calendar &&
                                                                        todaysScheduleItem.IsDeleted == false
                                                                        orderby todaysScheduleItem.Date ascending
                                                                        select todaysScheduleItem;
            dateTodaysSchedule = new ObservableCollection<TodayItem>(todaysSchedule);

            ObservableCollection<TodayItem> dateTodaysMission = new ObservableCollection<TodayItem>();
            IEnumerable<TodayItem> todaysMission = from todaysMissionItem in _repository.TodayList
                                                                   where todaysMissionItem.Date.ToShortDateString() == this._currentDate.ToShortDateString() &&
                                                                   todaysMissionItem.Type == TodayType.Mission &&
                                                                   todaysMissionItem.IsDeleted == false
                                                                   orderby todaysMissionItem.Date ascending
                                                                   select todaysMissionItem;
            dateTodaysMission = new ObservableCollection<TodayItem>(todaysMission);

            #region GiveCurrentDateToLoweTodayItems
            // The order of these loops decides display order. Setting CurrentDate writes to the
            // repository items themselves, not to copies made here.
            foreach (TodayItem lowItem in dateTodaysSchedule)
            {
                lowItem.CurrentDate = this._currentDate;
                todayList.Add(lowItem);
            }

            foreach (TodayItem lowItem in dateTodaysMission)
            {
                lowItem.CurrentDate = this._currentDate;
                todayList.Add(lowItem);
            }

            foreach (TodayItem upperItem in lTodayList)
            {
                upperItem.CurrentDate = this._currentDate;
                todayList.Add(upperItem);
            }
            #endregion
            return todayList;
        }

        /// <summary>
        /// Same grouping as the parameterless overload. The calendar and day-mission groups follow
        /// the requested direction, while the schedule group stays newest first either way.
        /// </summary>
        private ObservableCollection<TodayItem> RefreshTodayList(ListSortDirection direction)
        {
            if (_todayList == null)
            {
                _todayList = new ObservableCollection<TodayItem>();
            }
            ObservableCollection<TodayItem> todayList = new ObservableCollection<TodayItem>();

            ObservableCollection<TodayItem> missionTodayItems = new ObservableCollection<TodayItem>();
            ObservableCollection<TodayItem> scheduleTodayItems = new ObservableCollection<TodayItem>();
            ObservableCollection<TodayItem> calendarTodayItems = new ObservableCollection<TodayItem>();
            IEnumerable<TodayItem> dateTodaysCalendar;
            IEnumerable<TodayItem> dateTodaysMission;

            scheduleTodayItems = new ObservableCollection<TodayItem>(
                from latestUpperItem in _repository.TodayList
                where
                (latestUpperItem.Type == TodayType.Schedule) &&
                latestUpperItem.IsDeleted == false
                orderby latestUpperItem.Date descending
                select latestUpperItem);

            // Retrieve designated date lower items in the requested order
            if (direction == ListSortDirection.Ascending)
            {
                dateTodaysCalendar =
                    from dateTodaysCalendarItem in _repository.TodayList
                    where dateTodaysCalendarItem.Date.ToShortDateString() == this._currentDate.ToShortDateString() &&
                    dateTodaysCalendarItem.Type == TodayType.Calendar &&
                    dateTodaysCalendarItem.IsDeleted == false
                    orderby dateTodaysCalendarItem.Date ascending
                    select dateTodaysCalendarItem;

                dateTodaysMission =
                    from dateTodaysMissionItem in _repository.TodayList
                    where dateTodaysMissionItem.Date.ToShortDateString() == this._currentDate.ToShortDateString() &&
                    dateTodaysMissionItem.Type == TodayType.Mission &&
                    dateTodaysMissionItem.IsDeleted == false
                    orderby dateTodaysMissionItem.Date ascending
                    select dateTodaysMissionItem;
            }
            else
            {
                dateTodaysCalendar =
                    from currentDateTodayItem in _repository.TodayList
                    where (currentDateTodayItem.Date.ToShortDateString() == this._currentDate.ToShortDateString()) &&
                    currentDateTodayItem.Type == TodayType.Calendar &&
                    currentDateTodayItem.IsDeleted == false
                    orderby currentDateTodayItem.Date descending
                    select currentDateTodayItem;

                dateTodaysMission =
                    from dateTodaysMissionItem in _repository.TodayList
                    where dateTodaysMissionItem.Date.ToShortDateString() == this._currentDate.ToShortDateString() &&
                    dateTodaysMissionItem.Type == TodayType.Mission &&
                    dateTodaysMissionItem.IsDeleted == false
                    orderby dateTodaysMissionItem.Date descending
                    select dateTodaysMissionItem;
            }

            #region GiveCurrentDateToLoweTodayItems
            // Calendar entries still come first and day missions second; the direction affects
            // only the order within each group.
            calendarTodayItems = new ObservableCollection<TodayItem>(dateTodaysCalendar);
            foreach (TodayItem lowItem in calendarTodayItems)
            {
                lowItem.CurrentDate = this._currentDate;
                todayList.Add(lowItem);
            }

            missionTodayItems = new ObservableCollection<TodayItem>(dateTodaysMission);
            foreach (TodayItem lowItem in missionTodayItems)
            {
                lowItem.CurrentDate = this._currentDate;
                todayList.Add(lowItem);
            }

            foreach (TodayItem upperItem in scheduleTodayItems)
            {
                upperItem.CurrentDate = this._currentDate;
                todayList.Add(upperItem);
            }

            #endregion

            return todayList;
        }
        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, the date test applies only to calendar and
        /// mission entries, so a schedule entry matches on any day. Unlike the other overloads,
        /// this one does not set CurrentDate on its results.
        /// </summary>
        private ObservableCollection<TodayItem> RefreshTodayList(string searchStr)
        {
            if (_todayList == null)
            {
                _todayList = new ObservableCollection<TodayItem>();
            }


            ObservableCollection<TodayItem> sortedList = null;
            // The IsDeleted check applies to every type, so deleted items of the day do not
            // match here. The search is a
            // case-sensitive substring match on Content, and the whole result is sorted by date
            // ascending instead of being grouped.
            IEnumerable<TodayItem> todayItems =
              from todayItem in _repository.TodayList
              where (todayItem.Date.ToShortDateString() == this._currentDate.ToShortDateString() &&
              (todayItem.Type == TodayType.Calendar || todayItem.Type == TodayType.Mission) ||
              todayItem.Type == TodayType.Schedule) && todayItem.IsDeleted == false
              && todayItem.Content.Contains(searchStr)
              orderby todayItem.Date ascending
              select todayItem;

            sortedList = new ObservableCollection<TodayItem>(todayItems);
            return sortedList;
        }

        /// <summary>
        /// Keeps missions that are not deleted and have non-empty Content, in repository order.
        /// Deleting a mission also blanks its Content, so both tests exclude it.
        /// </summary>
        private ObservableCollection<Mission> RefreshMissionList()
        {
            if (_missionList == null)
            {
                _missionList = new ObservableCollection<Mission>();
            }

            ObservableCollection<Mission> sortedList = null;
            IEnumerable<Mission> missions =
                from missionOrder in _repository.MissionList
                where (!missionOrder.IsDeleted
                && !string.IsNullOrEmpty(missionOrder.Content))
                select missionOrder;

            sortedList = new ObservableCollection<Mission>(missions);
            return sortedList;

        }

        /// <summary>
        /// Matches Content with string.Contains, which is an ordinal, case-sensitive test. A
        /// mission with empty Content cannot match the non-empty text that RefreshItemVMs passes
        /// in.
        /// </summary>
        private ObservableCollection<Mission> RefreshMissionList(string searchStr)
        {
            if (_missionList == null)
            {
                _missionList = new ObservableCollection<Mission>();
            }

            ObservableCollection<Mission> sortedList = null;
            IEnumerable<Mission> missions =
                from missionOrder in _repository.MissionList
                where (!missionOrder.IsDeleted) && missionOrder.Content.Contains(searchStr)
                select missionOrder;

            sortedList = new ObservableCollection<Mission>(missions);
            return sortedList;

        }


        /// <summary>
        /// Keeps anylogs that are not deleted, newest CreateDate first.
        /// </summary>
        private ObservableCollection<AnyLogItem> RefreshAnylogList()
        {
            if (_anylogList == null)
            {
                _anylogList = new ObservableCollection<AnyLogItem>();
            }

            ObservableCollection<AnyLogItem> sortedList = null;
            IEnumerable<AnyLogItem> anylogs =
                from anylogOrder in _repository.AnyLogList where !anylogOrder.IsDeleted orderby anylogOrder.CreateDate descending
                select anylogOrder;

            sortedList = new ObservableCollection<AnyLogItem>(anylogs);
            return sortedList;
        }

        /// <summary>
        /// Matches on Title rather than content. Results keep repository order, without the
        /// CreateDate sort of the unfiltered list.
        /// </summary>
        private ObservableCollection<AnyLogItem> RefreshAnylogList(string searchStr)
        {
            if (_anylogList == null)
            {
                _anylogList = new ObservableCollection<AnyLogItem>();
            }

            ObservableCollection<AnyLogItem> sortedList = null;
            IEnumerable<AnyLogItem> anylogs =
                from anylogOrder in _repository.AnyLogList where !anylogOrder.IsDeleted && anylogOrder.Title.Contains(searchStr)
                select anylogOrder;

            sortedList = new ObservableCollection<AnyLogItem>(anylogs);
            return sortedList;
        }

        /// <summary>
        /// Keeps diaries that are not deleted, newest Date first.
        /// </summary>
        private ObservableCollection<DiaryItem> RefreshDiaryList()
        {
            if (_diaryList == null)
            {
                _diaryList = new ObservableCollection<DiaryItem>();
            }


            ObservableCollection<DiaryItem> sortedList = null;
            IEnumerable<DiaryItem> diaries =
                from diaryOrder in _repository.DiaryList where !diaryOrder.IsDeleted orderby diaryOrder.Date descending
                select diaryOrder;

            sortedList = new ObservableCollection<DiaryItem>(diaries);
            return sortedList;
        }

        /// <summary>
        /// Results keep repository order rather than the date order of the unfiltered list.
        /// </summary>
        private ObservableCollection<DiaryItem> RefreshDiaryList(string searchStr)
        {
            if (_diaryList == null)
            {
                _diaryList = new ObservableCollection<DiaryItem>();
            }

            ObservableCollection<DiaryItem> sortedList = new ObservableCollection<DiaryItem>();
            // Deleted diaries are skipped. A diary matches when its Content or the Text of any
            // deco item contains the search string, and it is added at most once because of the
            // break.
            foreach (DiaryItem diaryItem in _repository.DiaryList)
            {
                if (diaryItem.IsDeleted)
                    continue;
                if (diaryItem.Content.Contains(searchStr))
                {
                    sortedList.Add(diaryItem);
                }
                else
                {
                    foreach (DecoItem decoItem in diaryItem.DecoItems)
                    {
                        if (decoItem.Text.Contains(searchStr))
                        {
                            sortedList.Add(diaryItem);
                            break;
                        }
                    }
                }
            }

            return sortedList;
        }

        /// <summary>
        /// Keeps the decorations whose day equals the displayed day, in repository order. Only the
        /// date is tested.
        /// </summary>
        private ObservableCollection<TodayDecoItem> RefreshTodayDecoList()
        {
            if (_todayDecoList == null)
            {
                _todayDecoList = new ObservableCollection<TodayDecoItem>();
            }

            ObservableCollection<TodayDecoItem> sortedList = null;
            IEnumerable<TodayDecoItem> todayDecos =
                from todayDecoOrder in _repository.TodayDecoList
                where todayDecoOrder.Date.ToShortDateString() == this._currentDate.ToShortDateString()
                select todayDecoOrder;


            sortedList = new ObservableCollection<TodayDecoItem>(todayDecos);
            return sortedList;
        }

        /// <summary>
        /// Check list dialog box
        /// </summary>
        /// <returns>YesNo Button</returns>
        private MessageBoxResult DeleteCheckDialogBox()
        {
            string caption = string.Empty;
            string deleteMessage = string.Empty;
            string item = string.Empty;
            int checkedItemCount = 0;
            MessageBoxResult returnResult = MessageBoxResult.None;

            // Builds the caption and message from the current view's checked counts. The popup
            // title is CMN_DeleteAlbum formatted with the caption.
            switch (DiaryViewType)
            {
                case DiaryType.Today:
                    #region discriminate caption title
                    // For example, 2 checked calendar entries and 0 missions give the Calendar
                    // caption. One of each gives the Today caption, and so does nothing checked.
                    if ((CheckedTodayCount == 0 && CheckedMissionCount == 0)          // case select nothing
                        || (CheckedTodayCount > 0 && CheckedMissionCount > 0))      // case of mix content
                    {
                        caption = Res.MYD_TT_Today;
                    }
                    else if (CheckedTodayCount > 0 && CheckedMissionCount == 0)
                    {
                        caption = Res.MYD_TT_Calendar;
                    }
                    else if (CheckedTodayCount == 0 && CheckedMissionCount > 0)
                    {
                        caption = Res.MYD_TT_Mission;
                    }
                    #endregion
                    #region discriminate message string
                    // The message count adds checked today items and checked missions. When it is
                    // 0, the "nothing selected" text and an OK-only popup are shown.
                    checkedItemCount = CheckedTodayCount + CheckedMissionCount;
                    if (checkedItemCount == 0)  // nothing is checked.
                    {
                        deleteMessage = Res.SCH_NoSelectedItem;
                    }
                    else if (checkedItemCount == 1)
                    {
                        // With exactly one item checked, the single-item text names whichever kind
                        // it is.
                        if (CheckedTodayCount == 1)
                            deleteMessage = Res.MYD_MSG_DELETE_ITEM_SCHEDULE;
                        else
                            deleteMessage = Res.MYD_MSG_DELETE_ITEM_MISSION;
                    }
                    else if (CheckedTodayCount == 1 && CheckedMissionCount == 1)
                    {
                        // For example, 1 entry and 1 mission give a total of 2 and the combined
                        // Today text formatted with 2. Three entries and no missions give the
                        // schedule text formatted with 3.
                        deleteMessage = string.Format(Res.MYD_MSG_DELETE_ITEMS_TODAY, checkedItemCount);
                    }
                    else if (CheckedTodayCount > 0 && CheckedMissionCount > 0)
                    {
                        deleteMessage = string.Format(Res.MYD_MSG_DELETE_ITEMS_TODAY, checkedItemCount);
                    }
                    else if (CheckedTodayCount > 0 && CheckedMissionCount == 0)
                    {
                        deleteMessage = string.Format(Res.MYD_MSG_DELETE_ITEMS_SCHEDULE, checkedItemCount);
                    }
                    else if (CheckedTodayCount == 0 && CheckedMissionCount > 0)
                    {
                        deleteMessage = string.Format(Res.MYD_MSG_DELETE_ITEMS_MISSION, checkedItemCount);
                    }
                    else
                    {
                        deleteMessage = string.Format(Res.MYD_MSG_DELETE_ITEMS_SCHEDULE, checkedItemCount);
                    }
                    #endregion
                    break;
                case DiaryType.Diary:
                    // The Diary, Anylog and Mission cases pick the text by their own checked
                    // count: none, one, or several with the number inserted.
                    caption = Res.MYD_Diary;
                    checkedItemCount = CheckedDiaryCount;
                    if (checkedItemCount == 0)
                    {
                        deleteMessage = Res.MYD_MSG_NOT_SELECTED_DIARY;
                    }
                    else if (checkedItemCount == 1)
                    {
                        deleteMessage = Res.MYD_MSG_DELETE_ITEM_DIARY;
                    }
                    else if (checkedItemCount > 1)
                    {
                        deleteMessage = string.Format(Res.MYD_MSG_DELETE_ITEMS_DIARY, checkedItemCount);
                    }
                    break;
                case DiaryType.Anylog:
                    caption = Res.MYD_Anylog;
                    checkedItemCount = CheckedAnylogCount;
                    if (checkedItemCount == 0)
                    {
                        deleteMessage = Res.MYD_MSG_NOT_SELECTED_ANYLOG;
                    }
                    else if (checkedItemCount == 1)
                    {
                        deleteMessage = Res.MYD_MSG_DELETE_ITEM_ANYLOG;
                    }
                    else if (checkedItemCount > 1)
                    {
                        deleteMessage = string.Format(Res.MYD_MSG_DELETE_ITEMS_ANYLOG, checkedItemCount);
                    }
                    break;
                case DiaryType.Mission:
                    caption = Res.MYD_TT_Mission;
                    // The popup is OK-only when nothing is checked.
                    checkedItemCount = CheckedMissionCount;
                    if (CheckedMissionCount == 0)
                    {
                        deleteMessage = Res.MYD_MSG_NOT_SELECTED_MISSION;
                    }
                    else if (CheckedMissionCount == 1)
                    {
                        deleteMessage = Res.MYD_MSG_DELETE_ITEM_MISSION;
                    }
                    else
                    {
                        deleteMessage = string.Format(Res.MYD_MSG_DELETE_ITEMS_MISSION, checkedItemCount);
                    }
                    break;
            }

            // The popup is OK-only when nothing is checked, so the caller can get Yes only when
            // there is something to delete.
            returnResult = WidgetEventAgent.MessageBoxPopup
                (
                    MyDiaryWidget.GetMainView(),
                    deleteMessage,
                    string.Format(Res.CMN_DeleteAlbum, caption),
                    (0 == checkedItemCount) ? MessageBoxOption.OK : MessageBoxOption.YesNo
                );

            return returnResult;
        }

        /// <summary>
        /// 각 뷰모드의 선택되어진 아이템들을 체크하여 삭제 : For View Button Event
        /// </summary>
        /// <returns></returns>
        public bool DeleteCheckedItems()
        {
            bool bResult = false;

            // Any result other than Yes, including OK from the nothing-selected popup, returns
            // here with no changes.
            if (MessageBoxResult.Yes != DeleteCheckDialogBox())
                return false;

            switch (DiaryViewType)
            {
                case DiaryType.Today:
                    // In the Today view this also deletes checked missions, because
                    // DeleteCheckedToday handles both lists. Only TodayCount is refreshed here.
                    if (DeleteCheckedToday())
                    {
                        TodayCount = _todayList.Count();
                        bResult = true;
                    }
                    break;
                case DiaryType.Diary:
                    if (DeleteCheckedDiary())
                    {
                        DiaryCount = _diaryList.Count();
                        bResult = true;
                    }
                    break;
                case DiaryType.Anylog:
                    if (DeleteCheckedAnylog())
                    {
                        AnylogCount = _anylogList.Count();
                        bResult = true;
                    }
                    break;
                case DiaryType.Mission:
                    if (DeleteCheckedMission())
                    {
                        MissionCount = _missionList.Count();
                        bResult = true;
                    }
                    break;
            }

            // Recounts after removal so the checked count and header flag match the shortened
            // list. The assignment below then raises ChangeIsDataChanged. The delete helpers here
            // always return true, so a confirmed delete returns true.
            RefreshCheckedItemsCount(this.DiaryViewType);
            IsDataChanged = true;
            return bResult;
        }


        /// <summary>
        /// Soft delete: each checked repository entry is marked Delete and IsDeleted, removed from
        /// the displayed list, and a clone is queued in the changed repository. Looping over the
        /// repository while removing from the separate display list leaves the loop's own
        /// collection unchanged.
        /// </summary>
        private bool DeleteCheckedToday()
        {
            foreach (TodayItem _today in _repository.TodayList)    // MyDiaryData class
            {
                if (_today.IsChecked)
                {
                    _today.Mode = OperationMode.Delete;
                    _today.IsDeleted = true;
                    _todayList.Remove(_today);
                    _changedRepository.TodayList.Add(_today.Clone() as TodayItem);
                }
            }

            // Missions checked alongside today entries are deleted in the same pass.
            foreach (Mission _mission in _repository.MissionList)    // MyDiaryData class
            {
                if (_mission.IsChecked)
                {
                    _mission.Mode = OperationMode.Delete;
                    _mission.IsDeleted = true;
                    // Blanking Content also keeps the mission out of RefreshMissionList, which
                    // skips empty Content.
                    _mission.Content = "";
                    _missionList.Remove(_mission);
                    _changedRepository.MissionList.Add(_mission.Clone() as Mission);
                }
            }
            return true;
        }

        /// <summary>
        /// Same soft-delete steps for checked diaries: flag, drop from the displayed list, record a
        /// clone.
        /// </summary>
        private bool DeleteCheckedDiary()
        {
            foreach (DiaryItem _diary in _repository.DiaryList)
            {
                if (_diary.IsChecked)
                {
                    _diary.Mode = OperationMode.Delete;
                    _diary.IsDeleted = true;
                    _diaryList.Remove(_diary);
                    _changedRepository.DiaryList.Add(_diary.Clone() as DiaryItem);
                }
            }

            return true;
        }

        /// <summary>
        /// Same soft-delete steps for checked anylogs.
        /// </summary>
        private bool DeleteCheckedAnylog()
        {
            foreach (AnyLogItem _anylog in _repository.AnyLogList)
            {
                if (_anylog.IsChecked)
                {
                    _anylog.Mode = OperationMode.Delete;
                    _anylog.IsDeleted = true;
                    _anylogList.Remove(_anylog);
                    _changedRepository.AnyLogList.Add(_anylog.Clone() as AnyLogItem);
                }
            }
            return true;
        }

        /// <summary>
        /// Same soft-delete steps for checked missions, including blanking Content.
        /// </summary>
        private bool DeleteCheckedMission()
        {
            foreach (Mission _mission in _repository.MissionList)
            {
                if (_mission.IsChecked)
                {
                    _mission.Mode = OperationMode.Delete;
                    _mission.IsDeleted = true;
                    _mission.Content = "";
                    _missionList.Remove(_mission);
                    _changedRepository.MissionList.Add(_mission.Clone() as Mission);
                }
            }
            return true;
        }
        

        #region Delete Multi type (Thick ver & Selected Type)
        /// <summary>
        /// Only asks when nothing is checked, showing an OK popup for the current view. With one or
        /// more checked items it returns Yes without showing anything.
        /// </summary>
        private MessageBoxResult DeleteSelectedDialogBox()
        {
            DiaryType currentView = DiaryViewType;
            string caption = string.Empty;
            string deleteMessage = string.Empty;
            string item = string.Empty;
            int checkedItemCount = 0;
            MessageBoxResult returnResult = MessageBoxResult.None;

            int todayCount = CheckedTodayCount;
            int missionCount = CheckedMissionCount;
            int diaryCount = CheckedDiaryCount;
            int anylogCount = CheckedAnylogCount;

            switch (currentView)
            {
                case DiaryType.Today:
                    caption = Res.MYD_DeleteDiary;
                    checkedItemCount = todayCount;
                    if (checkedItemCount == 0)
                    {
                        deleteMessage = Res.MYD_SelectDeleteToday;
                    }
                    break;
                case DiaryType.Diary:
                    caption = Res.MYD_Diary;
                    checkedItemCount = diaryCount;
                    if (diaryCount == 0)
                    {
                        deleteMessage = Res.MYD_SelectDeleteDiary;
                    }
                    break;
                case DiaryType.Anylog:
                    caption = Res.MYD_Anylog;
                    checkedItemCount = anylogCount;
                    if (anylogCount == 0)
                    {
                        deleteMessage = Res.MYD_SelectDeleteAnylog;
                    }
                    break;
                case DiaryType.Mission:
                    caption = Res.MYD_MyMissionTitle;
                    checkedItemCount = missionCount;
                    if (missionCount == 0)
                    {
                        deleteMessage = Res.MYD_SelectDeleteMission;
                    }
                    break;
            }

            // With nothing checked the result comes from the OK popup, which cannot be Yes, so a
            // caller that tests for Yes stops.
            if (checkedItemCount == 0)
            {
                returnResult = WidgetEventAgent.MessageBoxPopup
                    (
                        MyDiaryWidget.GetMainView(),
                        deleteMessage,
                        string.Format(Res.CMN_DeleteAlbum, caption),
                        MessageBoxOption.OK
                    );
            }
            else
            {
                returnResult = MessageBoxResult.Yes;
            }

            return returnResult;
        }

        /// <summary>
        /// Check list dialog box
        /// </summary>
        /// <returns>YesNo Button</returns>
        private MessageBoxResult DeleteSelectedDialogBox(DiaryType type)
        {
            string caption = string.Empty;
            string deleteMessage = string.Empty;
            string item = string.Empty;
            int checkedItemCount = 0;
            MessageBoxResult returnResult = MessageBoxResult.None;

            // Today, diary and anylog counts come from the Current*Items collections, which their
            // handlers limit to checked items. Missions use CheckedMissionCount instead.
            int todayCount = CurrentTodayItems.Count();
            int missionCount = CheckedMissionCount;
            int diaryCount = CurrentDiaryItems.Count();
            int anylogCount = CurrentAnylogItems.Count();

            switch (type)
            {
                case DiaryType.Mission:
                    caption = Res.MYD_TT_Mission;
                    checkedItemCount = missionCount;
                    if (missionCount == 0)
                    {
                        deleteMessage = Res.MYD_MSG_NOT_SELECTED_MISSION;
                    }
                    else if (missionCount == 1)
                    {
                        deleteMessage = Res.MYD_MSG_DELETE_ITEM_MISSION;
                    }
                    else if (missionCount > 1)
                    {
                        deleteMessage = string.Format(Res.MYD_MSG_DELETE_ITEMS_MISSION, missionCount);
                    }
                    break;
                case DiaryType.Today:
                    caption = Res.MYD_TT_Calendar;
                    checkedItemCount = todayCount;
                    if (checkedItemCount == 0)  // two case, mission data is exist, yet today data is not exist. or there is nothing.
                    {
                        deleteMessage = Res.SCH_NoSelectedItem;
                    }
                    else if (checkedItemCount == 1)
                    {
                        deleteMessage = Res.MYD_MSG_DELETE_ITEM_SCHEDULE;
                    }
                    else if (checkedItemCount > 1)
                    {
                        deleteMessage = string.Format(Res.MYD_MSG_DELETE_ITEMS_SCHEDULE, checkedItemCount);
                    }
                    break;
                case DiaryType.Diary:
                    caption = Res.MYD_Diary;
                    checkedItemCount = diaryCount;
                    if (checkedItemCount == 0)
                    {
                        deleteMessage = Res.MYD_MSG_NOT_SELECTED_DIARY;
                    }
                    else if (checkedItemCount == 1)
                    {
                        deleteMessage = Res.MYD_MSG_DELETE_ITEM_DIARY;
                    }
                    else if (checkedItemCount > 1)
                    {
                        deleteMessage = string.Format(Res.MYD_MSG_DELETE_ITEMS_DIARY, checkedItemCount);
                    }
                    break;
                case DiaryType.Anylog:
                    caption = Res.MYD_Anylog;
                    checkedItemCount = anylogCount;
                    if (checkedItemCount == 0)
                    {
                        deleteMessage = Res.MYD_MSG_NOT_SELECTED_ANYLOG;
                    }
                    else if (checkedItemCount == 1)
                    {
                        deleteMessage = Res.MYD_MSG_DELETE_ITEM_ANYLOG;
                    }
                    else if (checkedItemCount > 1)
                    {
                        deleteMessage = string.Format(Res.MYD_MSG_DELETE_ITEMS_ANYLOG, checkedItemCount);
                    }
                    break;
            }

            // As in DeleteCheckDialogBox, zero gives an OK-only popup and any other count gives
            // Yes and No.
            returnResult = WidgetEventAgent.MessageBoxPopup
                (
                    MyDiaryWidget.GetMainView(),
                    deleteMessage,
                    string.Format(Res.CMN_DeleteAlbum, caption),
                    (0 == checkedItemCount) ? MessageBoxOption.OK : MessageBoxOption.YesNo
                );

            return returnResult;
        }
        /// <summary>
        /// 버튼 선택과 상관없이 해당 Content의 Item을 전부 삭제
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool DeleteSelectedItems(DiaryType type)
        {
            bool bResult = false;

            if (DeleteSelectedDialogBox(type) != MessageBoxResult.Yes)
                return false;

            // Acts on the type passed in, while the recount below uses DiaryViewType. The Mission
            // case leaves MissionCount unchanged.
            switch (type)
            {
                case DiaryType.Mission:
                    if (DeleteSelectedMission())
                    {
                        bResult = true;
                    }
                    break;
                case DiaryType.Today:
                    if (DeleteSelectedToday())
                    {
                        TodayCount = _todayList.Count();
                        bResult = true;
                    }
                    break;
                case DiaryType.Diary:
                    if (DeleteSelectedDiary())
                    {
                        DiaryCount = _diaryList.Count();
                        bResult = true;
                    }
                    break;
                case DiaryType.Anylog:
                    if (DeleteSelectedAnylog())
                    {
                        AnylogCount = _anylogList.Count();
                        bResult = true;
                    }
                    break;
            }

            RefreshCheckedItemsCount(this.DiaryViewType);
            IsDataChanged = true;
            return bResult;
        }

        /// <summary>
        /// Same flow as the typed overload, using the current view's type. Here the Mission case
        /// updates MissionCount too.
        /// </summary>
        public bool DeleteSelectedItems()
        {
            bool bResult = false;

            if (DeleteSelectedDialogBox(this.DiaryViewType) != MessageBoxResult.Yes)
                return false;
            

            switch (DiaryViewType)
            {
                case DiaryType.Today:
                    if (DeleteSelectedToday())
                    {
                        TodayCount = _todayList.Count();
                        bResult = true;
                    }
                    break;
                case DiaryType.Diary:
                    if (DeleteSelectedDiary())
                    {
                        DiaryCount = _diaryList.Count();
                        bResult = true;
                    }
                    break;
                case DiaryType.Anylog:
                    if (DeleteSelectedAnylog())
                    {
                        AnylogCount = _anylogList.Count();
                        bResult = true;
                    }
                    break;
                case DiaryType.Mission:
                    if (DeleteSelectedMission())
                    {
                        MissionCount = _missionList.Count();
                        bResult = true;
                    }
                    break;
            }

            RefreshCheckedItemsCount(this.DiaryViewType);
            IsDataChanged = true;
            return bResult;
        }

        #region delete each contents of Mission Diary Anylog.
        private bool DeleteSelectedToday()
        {
            // The loop count is fixed at the start, and each pass reads the element at index 0 of
            // CurrentTodayItems. That item is flagged, removed from the displayed list and cloned
            // into the changed repository.
            for (int i = CurrentTodayItems.Count(), ii = 0; ii < i; ii++)
            {
                TodayItem _today = CurrentTodayItems[0];

                _today.Mode = OperationMode.Delete;
                _today.IsDeleted = true;
                _todayList.Remove(_today);
                _changedRepository.TodayList.Add(_today.Clone() as TodayItem);
            }
            return true;
        }

        /// <summary>
        /// Soft-deletes checked missions and renumbers the titles of the others in the same pass.
        /// </summary>
        private bool DeleteSelectedMission()
        {
            int indexS = 0;

            foreach (Mission _mission in _repository.MissionList)
            {
                indexS++;
                // Titles are rewritten for every mission in the repository list, and indexS counts
                // the survivors. For example, with three missions where the second is checked: the
                // first gets suffix 1, the second gets 2 and is then deleted, indexS drops back to
                // 1, and the third gets 2.
                _mission.Title = Res.MYD_TT_Mission + indexS.ToString();
                if (_mission.IsChecked)
                {
                    _mission.Mode = OperationMode.Delete;
                    _mission.IsDeleted = true;
                    _mission.Content = "";
                    _missionList.Remove(_mission);
                    indexS--;
                    _changedRepository.MissionList.Add(_mission.Clone() as Mission);
                }
            }
            return true;
        }

        private bool DeleteSelectedDiary()
        {
            // Same pattern for diaries: a count fixed at the start, the index-0 element of
            // CurrentDiaryItems each pass.
            for (int i = CurrentDiaryItems.Count(), ii = 0; ii < i; ii++)
            {
                DiaryItem _diary = CurrentDiaryItems[0];

                _diary.Mode = OperationMode.Delete;
                _diary.IsDeleted = true;
                _diaryList.Remove(_diary);
                _changedRepository.DiaryList.Add(_diary.Clone() as DiaryItem);
            }
            return true;
        }

        private bool DeleteSelectedAnylog()
        {
            // Same pattern for anylogs, reading index 0 of CurrentAnylogItems on each pass.
            for (int i = CurrentAnylogItems.Count(), ii = 0; ii < i; ii++)
            {
                AnyLogItem _anylog = CurrentAnylogItems[0];

                _anylog.Mode = OperationMode.Delete;
                _anylog.IsDeleted = true;
                _anylogList.Remove(_anylog);
                _changedRepository.AnyLogList.Add(_anylog.Clone() as AnyLogItem);
            }
            return true;
        }
        #endregion
        #endregion

        #region Get (Item's State)
        /// <summary>
        /// Returns true as soon as one checked item is found. Today, Diary and Anylog scan the
        /// backing Current*Items fields, which are null until their property is first read or set.
        /// Mission scans MissionList instead.
        /// </summary>
        public bool GetSelected(DiaryType type)
        {
            bool retVal = false;

            switch (type)
            {
                case DiaryType.Today:
                    foreach (TodayItem _today in _currentTodayItems)
                    {
                        if (_today.IsChecked)
                        {
                            retVal = true;
                            break;
                        }
                    }
                    break;
                case DiaryType.Mission:
                    foreach (Mission _mission in MissionList)
                    {
                        if (_mission.IsChecked)
                        {
                            retVal = true;
                            break;
                        }
                    }
                    break;
                case DiaryType.Diary:
                    foreach (DiaryItem _diary in _currentDiaryItems)
                    {
                        if (_diary.IsChecked)
                        {
                            retVal = true;
                            break;
                        }
                    }
                    break;
                case DiaryType.Anylog:
                    foreach (AnyLogItem _anylog in _currentAnylogItems)
                    {
                        if (_anylog.IsChecked)
                        {
                            retVal = true;
                            break;
                        }
                    }
                    break;
            }

            return retVal;
        }
        #endregion







        #region Select (Each List Items)
        /// <summary>
        /// Sets IsChecked on every item of the displayed diary list, then recounts, which also
        /// updates the header flag. Clearing removes each diary from CurrentDiaryItems; checking
        /// all does not add any.
        /// </summary>
        public void SelectDiaryItems(bool value)
        {
            foreach (DiaryItem diary in _diaryList)
            {
                diary.IsChecked = value;
                if (value == false)
                    CurrentDiaryItems.Remove(diary);
            }
            RefreshCheckedItemsCount(DiaryType.Diary);
        }

        /// <summary>
        /// Same as SelectDiaryItems for anylogs and CurrentAnylogItems.
        /// </summary>
        public void SelectAnylogItems(bool value)
        {
            foreach (AnyLogItem anylog in _anylogList)
            {
                anylog.IsChecked = value;
                if (value == false)
                    CurrentAnylogItems.Remove(anylog);
            }
            RefreshCheckedItemsCount(DiaryType.Anylog);
        }

        /// <summary>
        /// Same as SelectDiaryItems for today entries and CurrentTodayItems.
        /// </summary>
        public void SelectTodayItems(bool value)
        {
            foreach (TodayItem today in _todayList)
            {
                today.IsChecked = value;
                if (value == false)
                    CurrentTodayItems.Remove(today);
            }
            RefreshCheckedItemsCount(DiaryType.Today);
        }

        /// <summary>
        /// Missions only change IsChecked. CurrentMissionItems is left as it is.
        /// </summary>
        public void SelectMissionItems(bool value)
            {
            foreach (Mission mission in _missionList)
            {
                mission.IsChecked = value;
            }
            RefreshCheckedItemsCount(DiaryType.Mission);
        }
        #endregion

        /// <summary>
        /// Change list's contents for Thunder style list view mode(TILE, LIST)
        /// Interaction with toolbar UI
        /// </summary>
        public void RefreshItemVMs()
        {
            // With no repository the lists are left unchanged.
            if (_repository == null)
            {
                return;
            }

            // An empty or null search restores the unfiltered lists. Only the current view's lists
            // are rebuilt: the Today view also rebuilds missions, and the Mission view has no case
            // here.
            if (string.IsNullOrEmpty(SearchStr))
            {
                switch (DiaryViewType)
                {
                    case DiaryType.Today:
                        TodayList = RefreshTodayList();
                        MissionList = RefreshMissionList();
                        break;
                    case DiaryType.Diary:
                        DiaryList = RefreshDiaryList();
                        break;
                    case DiaryType.Anylog:
                        AnyLogList = RefreshAnylogList();
                        break;
                }
            }
            else
            {
                switch (DiaryViewType)
                {
                    case DiaryType.Today:
                        // The search versions of the today list neither group entries nor set
                        // CurrentDate.
                        TodayList = RefreshTodayList(SearchStr);
                        MissionList = RefreshMissionList(SearchStr);
                        break;
                    case DiaryType.Diary:
                        DiaryList = RefreshDiaryList(SearchStr);
                        break;
                    case DiaryType.Anylog:
                        AnyLogList = RefreshAnylogList(SearchStr);
                        break;
                }
            }
        }
        #region SetDataChanged
        /// <summary>
        /// Copying the event to a local first means a handler removed between the null test and the
        /// call cannot make the invocation hit null.
        /// </summary>
        public void SetDataChanged()
        {
            EventHandler handler = ChangeIsDataChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public event EventHandler ChangeIsDataChanged;

        #endregion

        #region Calendar
        public string CurrentDateString
        {
            get
            {
                // The displayed day as year-month-day with zero padding, so a day in the third
                // month shows its month as 03.
                return _currentDate.ToString("yyyy-MM-dd");
            }
        }

        /// <summary>
        /// Steps the displayed day back by one and rebuilds that day's lists through their setters.
        /// IsTodayButton is true whenever the displayed day differs from _todayDate, for example
        /// after one step back, and false again once the steps return to it.
        /// </summary>
        public void PreviewDate()
        {
            _currentDate = _currentDate.AddDays(-1);
            this.OnPropertyChanged("CurrentDateString");
            TodayList = RefreshTodayList();
            TodayDecoList = RefreshTodayDecoList();
            TodayCount = _todayList.Count;
            IsTodayButton = ((_currentDate.ToShortDateString() == _todayDate.ToShortDateString()) ? false : true);
        }
        /// <summary>
        /// Steps forward by one day, with the same rebuild and IsTodayButton rule as PreviewDate.
        /// </summary>
        public void NextDate()
        {
            _currentDate = _currentDate.AddDays(1);
            OnPropertyChanged("CurrentDateString");
            TodayList = RefreshTodayList();
            TodayDecoList = RefreshTodayDecoList();
            IsTodayButton = ((_currentDate.ToShortDateString() == _todayDate.ToShortDateString()) ? false : true);
        }

        /// <summary>
        /// Used by TodayCommand and by DiaryViewType when the Today view is left. IsTodayButton
        /// always ends false here, because the displayed day is set to _todayDate.
        /// </summary>
        public void SetToday()
        {
            _currentDate = _todayDate;
            OnPropertyChanged("CurrentDateString");
            TodayList = RefreshTodayList();
            TodayDecoList = RefreshTodayDecoList();
            IsTodayButton = _currentDate.ToShortDateString() == _todayDate.ToShortDateString() ? false : true;
        }
        #endregion serCalendar
        #region IsTodayButton
        private bool isTodayButton;
        /// <summary>
        /// Bindable flag, true while the displayed day is not today.
        /// </summary>
        public bool IsTodayButton
        {
            get
            {
                return isTodayButton;
            }
            set
            {
                isTodayButton = value;
                OnPropertyChanged("IsTodayButton");
            }
        }

        #endregion
        #region CalendarButtonImpl

        private RelayCommand _todayCommand;
        private RelayCommand _previewDateCommand;
        private RelayCommand _nextDateCommand;

        /// <summary>
        /// Created on first read and then reused. Its can-execute check always returns true, so the
        /// command never disables its button.
        /// </summary>
        public ICommand TodayCommand
        {
            get
            {
                if (_todayCommand == null)
                {
                    _todayCommand = new RelayCommand(param =>
                    {
                        this.SetToday();
                    },
                    param => true);
                }
                return _todayCommand;
            }
        }
        /// <summary>
        /// Lazily created like TodayCommand. It moves the displayed day back one day.
        /// </summary>
        public ICommand PreviewDateCommand
        {
            get
            {
                if (_previewDateCommand == null)
                {
                    _previewDateCommand = new RelayCommand(param =>
                    {
                        this.PreviewDate();
                    },
                    param => true);
                }
                return _previewDateCommand;
            }
        }
        /// <summary>
        /// Lazily created like TodayCommand. It moves the displayed day forward one day.
        /// </summary>
        public ICommand NextDateCommand
        {
            get
            {
                if (_nextDateCommand == null)
                {
                    _nextDateCommand = new RelayCommand(param =>
                    {
                        this.NextDate();
                    },
                    param => true);
                }
                return _nextDateCommand;
            }
        }
        #endregion
    }
}
