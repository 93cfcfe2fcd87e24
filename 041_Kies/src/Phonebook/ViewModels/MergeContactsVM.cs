/*
 * Builds the preview for merging duplicate phonebook contacts. For each contact in the current
 * sync account, it finds the other contacts that compare equal and adds one DuplicatedInfo per
 * duplicate set to DuplicatedData. It then folds every member's fields into that entry, checking
 * them against the PhonebookProfile limits to flag data loss. The IList constructor runs this at
 * once through Init, while InitVM separately assigns each duplicate view model to a MergeItemGroup
 * keyed by composed display name. The counters and DuplicatedCountString feed the warning text,
 * and the merge command closes the MergePopup with a true DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.Phonebook;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;

namespace Phonebook.ViewModels
{
    /// <summary>
    /// State is built up only by appending. This class never clears DuplicatedData, _mergeGroups or
    /// the counters. Running Init or InitVM a second time on the same instance repeats their
    /// additions; for example, AllItemsCount grows again on each InitVM.
    /// </summary>
    public class MergeContactsVM : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Handed on to DuplicatedData.GroupVMs in Init; this class reads it nowhere else.
        /// </summary>
        private PhonebookGroupListViewModel _groupVMs;
        /// <summary>
        /// Its syncAccountList decides whether the duplicate search also filters by account, and
        /// its dataList is what GetDuplicatedItems searches.
        /// </summary>
        private PhoneBookData _data;
        /// <summary>
        /// Only contacts whose SyncAccountName matches this account's Name under
        /// SyncAccountInfo.IsSameSyncAccountName are processed. When the field is null, the name
        /// compared against is string.Empty.
        /// </summary>
        private PhonebookSyncAccountViewModel _currentSyncAccount;

        /// <summary>
        /// Supplies every limit used by CheckDataLoss and the type lists used for display strings.
        /// When it is null, AddDuplicatedDataForMergeVM returns before adding anything.
        /// </summary>
        private PhonebookProfile _profile;
        /// <summary>
        /// The pool that FindDuplicatedVMs and FindDuplicatedVMsWithAccount scan for matches. It is
        /// set to null by UnloadPlugin.
        /// </summary>
        private ObservableCollection<PhonebookDetailViewModel> _vms;

        /// <summary>
        /// Holds one MergeItemGroup per distinct composed display name. SetMergeItemGroup adds a
        /// group only when no group with the same name is present, so names stay unique under
        /// ordinal comparison.
        /// </summary>
        private List<MergeItemGroup> _mergeGroups;

        /// <summary>
        /// Incremented once per source item whose duplicate list has more than one entry, not once
        /// per set. For example, a set of three contacts that are all in _vms adds 3.
        /// </summary>
        private int _allItemsCount;   //아이템 병합화면에 보여지는 아이템중 중복되는 아이템그룹의 모두 개수
        /// <summary>
        /// Raised by CheckMergedItemVisibleCount once per added set whose entry ends with NeedToFix
        /// or IsDataLoss set.
        /// </summary>
        private int _visibleDuplicatedCount; //중복되는 아이템수

        /// <summary>
        /// 경고메시지 텍스트바인딩용 문자열 필드
        /// </summary>
        private string _duplicatedCountString = "";

        #endregion

        #region public Properties

        /// <summary>
        /// 리스트 컬럼에 보여질 속성 정보
        /// </summary>
        public struct ListColumnHeaderInfo
        {
            public string HeaderDisplayName;
            public string PropertyName;
            public ListColumnHeaderInfo(string headerName, string propertyName)
            {
                HeaderDisplayName = headerName;
                PropertyName = propertyName;
            }
        }

        /// <summary>
        /// 중복되는 연락처들에 대한 모든 정보들이 담긴 구조체
        /// </summary>
        public DuplicatedInfos DuplicatedData { get; set; }

        /// <summary>
        /// 경고메시지 글씨 앞에 들어가는 표식의 Visibility
        /// </summary>
        public Visibility WarningVisibility
        {
            // Scans the entries and returns Visible as soon as one has IsDataLoss set. A null or
            // empty DuplicatedData gives Collapsed.
            get
            {
                bool hasWarningItem = false;
                if (DuplicatedData == null || DuplicatedData.Count == 0)
                {
                    return Visibility.Collapsed;
                }

                foreach (DuplicatedInfo info in DuplicatedData)
                {
                    if (info.IsDataLoss)
                    {
                        hasWarningItem = true;
                        break;
                    }
                }

                if(hasWarningItem==false)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        /// <summary>
        /// 경고메시지 텍스트바인딩용 property.
        /// </summary>
        public string DuplicatedCountString
        {
            get
            {
                return _duplicatedCountString;
            }
            set
            {
                _duplicatedCountString = value;
                OnPropertyChanged("DuplicatedCountString");
            }
        }

        /// <summary>
        /// 중복되는 연락처들 그룹의 총 수
        /// </summary>
        public int DuplicatedCount
        {
            // Counts the DuplicatedInfo entries, which means one per duplicate set. It returns 0
            // when DuplicatedData is still null, as it is after the first constructor.
            get
            {
                if (DuplicatedData != null)
                {
                    return DuplicatedData.Count;
                }

                return 0;
            }
        }

        public int AllItemsCount
        {
            // Read-only, and no change notification is raised for it, so a binding sees the value
            // present when it reads the property.
            get
            {
                return _allItemsCount;
            }
        }

        public int VisibleDuplicatedCount
        {
            get
            {
                return _visibleDuplicatedCount;
            }
            // Notifies bindings on every increment. DuplicatedCountString is not recomputed here;
            // it is rebuilt in CheckDuplicatedPhonebookItems after each processed item.
            set
            {
                _visibleDuplicatedCount = value;
                OnPropertyChanged("VisibleDuplicatedCount");
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the pool as given and runs no search. DuplicatedData stays null, so
        /// DuplicatedCount falls back to 0 and WarningVisibility to Collapsed. InitVM builds the
        /// merge groups from this pool.
        /// </summary>
        public MergeContactsVM(ObservableCollection<PhonebookDetailViewModel> vms, PhoneBookData data,
            PhonebookSyncAccountViewModel currentAccount, PhonebookProfile profile, PhonebookGroupListViewModel groupVMs)
        {
            _groupVMs = groupVMs;
            _currentSyncAccount = currentAccount;
            _profile = profile;
            _vms = vms;
            _data = data;
            _mergeGroups = new List<MergeItemGroup>();
        }

        /// <summary>
        /// Copies the elements of dupList into a new pool, then calls Init to build DuplicatedData
        /// right away. Adding to or removing from dupList afterwards does not change the pool.
        /// </summary>
        public MergeContactsVM(IList dupList, PhoneBookData data, PhonebookSyncAccountViewModel currentAccount, PhonebookProfile profile, PhonebookGroupListViewModel groupVMs)
        {
            _groupVMs = groupVMs;

            _currentSyncAccount = currentAccount;
            _profile = profile;
            _data = data;
            _vms = new ObservableCollection<PhonebookDetailViewModel>();
            if (null != dupList && dupList.Count > 0)
            {

                // The foreach casts each element. When an element is not a
                // PhonebookDetailViewModel, the cast throws and the empty catch ends the copy,
                // keeping the elements added before it.
                try
                {
                    foreach (PhonebookDetailViewModel item in dupList)
                    {
                        _vms.Add(item);
                    }
                }
                catch
                {
                }
            }

            // Init walks dupList itself rather than _vms.
            Init(dupList);
        }

        /// <summary>
        /// Times the merge-group pass. StartTimer must run first so the log records the caller.
        /// </summary>
        public void InitVM()
        {
            StartTimer();

            InitMergeVMs();
        }

        private string MergeStartFuncName = string.Empty;
        Stopwatch MergeTimer = new Stopwatch();
        /// <summary>
        /// A call made while the stopwatch is running is ignored. Because EndTimer stops the
        /// stopwatch without resetting it, a later Start resumes it, so the logged elapsed time
        /// accumulates across runs.
        /// </summary>
        private void StartTimer()
        {
            if (MergeTimer.IsRunning == false)
            {
                StackTrace stackTrace = new StackTrace(true);
                // Frame 0 is StartTimer and frame 1 is InitVM, so frame 2 is the method that
                // called InitVM; its signature becomes the name in both log lines.
                StackFrame stackFrame = stackTrace.GetFrames()[2];
                MergeStartFuncName = stackFrame.GetMethod().ToString();
                string msg = string.Format("(From :{0}) Start ", MergeStartFuncName);
                Log(msg);
                MergeTimer.Start();
            }
        }

        private void EndTimer(bool isSuccessed)
        {
            MergeTimer.Stop();
            string msg = string.Format("(From :{0})가 끝나는데 걸린시간 : {1}  Milliseconds : 정상종료?: {2}", MergeStartFuncName, MergeTimer.ElapsedMilliseconds, isSuccessed);
            Log(msg);
        }

        /// <summary>
        /// Visits every pool item and lets CheckDuplicatedItemsMergeItemGroup assign merge groups.
        /// An exception is logged with its full text and stops the remaining items.
        /// </summary>
        private void InitMergeVMs()
        {
            Log("Start Phonebook Merge Init");
            try
            {
                if (_vms != null)
                {
                    foreach (PhonebookDetailViewModel item in _vms)
                    {
                        CheckDuplicatedItemsMergeItemGroup(item, item.Item.SyncAccountName);
                        // Adds a 10 ms pause per item, so a pool of 200 items spends at least 2
                        // seconds sleeping in this loop.
                        System.Threading.Thread.Sleep(10);
                    }
                }
            }
            catch (Exception e)
            {
                Log(e.ToString());
                EndTimer(false);
            }
            finally
            {
                EndTimer(true);
            }
        }

        /// <summary>
        /// Skips items from other sync accounts. For an item that has at least one other match, it
        /// counts the item in _allItemsCount and puts every matching view model, the item included
        /// when it matches, into a name-keyed merge group.
        /// </summary>
        private void CheckDuplicatedItemsMergeItemGroup(PhonebookDetailViewModel item, string accountName)
        {
            string currentSyncAccountName = string.Empty;
            if (_currentSyncAccount != null)
            {
                currentSyncAccountName = _currentSyncAccount.Name;
            }

            if (SyncAccountInfo.IsSameSyncAccountName(accountName, currentSyncAccountName))
            {
                ObservableCollection<PhonebookDetailViewModel> duplicatedVMList = GetDuplicatedVMs(item, _data.syncAccountList);
                if (duplicatedVMList != null)
                {
                    if (duplicatedVMList.Count > 1)
                    {
                        _allItemsCount++;
                        foreach (PhonebookDetailViewModel vm in duplicatedVMList)
                        {
                            CheckVMsMergeItemGroup(vm);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a candidate group named by the contact's composed display name; SetMergeItemGroup
        /// then decides whether the candidate or an existing group with that name is used.
        /// </summary>
        private void CheckVMsMergeItemGroup(PhonebookDetailViewModel vm)
        {
            MergeItemGroup tempMItemGroup = new MergeItemGroup();
            tempMItemGroup.Name = PhonebookItemHelper.ComposeDisplayNameFromName(vm.Item);

            if (_mergeGroups == null)
            {
                return;
            }

            // Since the candidate was just created, this passes for any non-null name, the empty
            // string included. Only a null composed name skips the view model.
            if (string.IsNullOrEmpty(tempMItemGroup.Name) == false || tempMItemGroup != null && tempMItemGroup.Name == string.Empty)
            {
                SetMergeItemGroup(vm, tempMItemGroup);
            }
        }

        /// <summary>
        /// Example: the first view model named "A" adds a new group and sets its TotalCount to 1. A
        /// second "A" reuses that group and raises TotalCount to 2. Running the first view model
        /// again leaves 2, because its MergeItem already refers to that group.
        /// </summary>
        private void SetMergeItemGroup(PhonebookDetailViewModel vm, MergeItemGroup mGroup)
        {
            MergeItemGroup containedGroup = null;
            if (_mergeGroups.Count == 0 || ValidMergeItemGroup(mGroup))
            {
                _mergeGroups.Add(mGroup);
            }

            containedGroup = GetContainedGroup(mGroup);
            // This guard keeps repeated calls for the same view model, from InitVM and from
            // AddDuplicatedDataForMergeVM, from counting it twice in TotalCount.
            if (containedGroup != vm.MergeItem)
            {
                vm.MergeItem = containedGroup;
                vm.MergeItem.TotalCount += 1;
            }
        }

        /// <summary>
        /// Returns the first group whose Name equals the candidate's under ordinal, case-sensitive
        /// comparison, so "A" and "a" form separate groups. When there is no match, it returns
        /// null.
        /// </summary>
        private MergeItemGroup GetContainedGroup(MergeItemGroup mGroup)
        {
            if (_mergeGroups == null)
            {
                Log("_mergeGroups == null, 그룹체크가 제대로 되지 않음");
                return null;
            }

            foreach (MergeItemGroup group in _mergeGroups)
            {
                if (String.Equals(group.Name, mGroup.Name))
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// True means no group with this name exists yet, so the candidate should be added.
        /// </summary>
        private bool ValidMergeItemGroup(MergeItemGroup mGroup)
        {
            MergeItemGroup containedMItemGroup = GetContainedGroup(mGroup);
            if (containedMItemGroup == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The entry collections must exist before MergeDuplicatedItems runs, because
        /// AddDuplicatedDataForMergeVM writes into DeleteDicList. Sorting is attached only once all
        /// entries are in place.
        /// </summary>
        private void Init(IList dupList)
        {
            DuplicatedData = new DuplicatedInfos();

            DuplicatedData.DeleteItems = new ObservableCollection<DuplicatedInfo>();
            DuplicatedData.DeleteDicList = new Dictionary<string, DuplicatedInfo>();
            DuplicatedData.GroupVMs = _groupVMs;

            MergeDuplicatedItems(dupList);

            InitSorting();
        }

        private void InitSorting()
        {
            if (DuplicatedData != null)
            {
                // Sorting the default collection view reorders only what bound controls show. The
                // source collection keeps its insertion order, which is what the displayIndex
                // lookups in AddDuplicatedDataForMergeVM rely on.
                ICollectionView view = CollectionViewSource.GetDefaultView(DuplicatedData);
                if (view != null)
                {
                    // The first description added is the primary key: entries sort by
                    // ContactsName, with ties broken by TelNumber, then GroupNames, then Email.
                    view.SortDescriptions.Add(new SortDescription("ContactsName", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("TelNumber", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("GroupNames", ListSortDirection.Ascending));
                    view.SortDescriptions.Add(new SortDescription("Email", ListSortDirection.Ascending));
                    view.Refresh();
                }
            }
        }

        /// <summary>
        /// Each item of dupList is a possible source of a duplicate set. Members of a set already
        /// added are filtered out later by CheckDuplicate, so each set is added once.
        /// </summary>
        private void MergeDuplicatedItems(IList dupList)
        {
            if (dupList != null)
            {
                foreach (PhonebookDetailViewModel item in dupList)
                {
                    CheckDuplicatedPhonebookItems(item, item.Item.SyncAccountName);
                }
            }
        }

        /// <summary>
        /// Adds a new entry for the item's duplicate set when that set has at least two members and
        /// no existing entry compares equal to the item. The warning text is refreshed afterwards
        /// in every case.
        /// </summary>
        private void CheckDuplicatedPhonebookItems(PhonebookDetailViewModel item, String syncAccountName)
        {
            string currentSyncAccountName = string.Empty;
            if (_currentSyncAccount != null)
            {
                currentSyncAccountName = _currentSyncAccount.Name;
            }

            if (SyncAccountInfo.IsSameSyncAccountName(syncAccountName, currentSyncAccountName))
            {
                ObservableCollection<PhonebookDetailViewModel> duplicatedVMList = GetDuplicatedVMs(item, _data.syncAccountList);
                if (duplicatedVMList != null)
                {
                    if (duplicatedVMList.Count > 1)
                    {
                        // With no entries yet, there is nothing to compare against, so the first
                        // qualifying set is added directly.
                        if (DuplicatedData.Count == 0)
                        {
                            AddDuplicatedDataForMergeVM(duplicatedVMList);
                        }
                        else
                        {
                            // The comparison is against each entry's preview Item. That Item
                            // already has earlier members' fields folded in, so a match depends on
                            // whatever Compare looks at in the merged preview.
                            bool isDuplicated = CheckDuplicate(item.Item, DuplicatedData);
                            if (isDuplicated == false)
                            {
                                AddDuplicatedDataForMergeVM(duplicatedVMList);
                            }
                        }
                    }
                }
            }
            // Reformatted after every item, including skipped ones, so the text always carries the
            // current VisibleDuplicatedCount.
            DuplicatedCountString = string.Format(Res.MSG_NoticeEditRequiredDuplicatedItems, VisibleDuplicatedCount);
        }

        /// <summary>
        /// Turns one duplicate set into a DuplicatedInfo. The entry's preview starts from the first
        /// member. Each later member's phone numbers and emails are added as extra display strings,
        /// its groups and shortcuts are collected, it is registered in DeleteDicList, and
        /// CheckDataLoss folds its remaining fields into the preview. Finally, the set is counted
        /// toward VisibleDuplicatedCount when it needs attention.
        /// </summary>
        private void AddDuplicatedDataForMergeVM(ObservableCollection<PhonebookDetailViewModel> vms)
        {
            int vmCount = vms.Count;
            int displayIndex = DuplicatedData.Count;   //It has no meanning to -1. because Add function is fired front here.

            // Returns before any entry, key or count is added, so VisibleDuplicatedCount and
            // DuplicatedData stay unchanged for this set.
            if (_profile == null)
                return;

            // A type suffix is appended to each display string only when the profile offers more
            // than one type; with a single type, the strings show values alone.
            bool isSupportTypes = _profile.GetTelComboItems().Count > 1;
            bool isSupportEmailTypes = _profile.GetEmailComboItems().Count > 1;

            pbComboItems telCombos = _profile.GetTelComboItems().Clone() as pbComboItems;
            pbComboItems emailCombos = _profile.GetEmailComboItems().Clone() as pbComboItems;

            // The first member is given its merge group here. The preview entry is built from
            // vms[0].Clone(), while DeleteDicList stores an entry for vms[0] itself under the
            // plain index key, for example "2".
            CheckVMsMergeItemGroup(vms[0]);
            DuplicatedData.Add(new DuplicatedInfo(vms[0].Clone() as PhonebookDetailViewModel));
            DuplicatedData.DeleteDicList.Add(displayIndex.ToString(), new DuplicatedInfo(vms[0]));

            // The first number becomes TelNumber, and each later number of the first member goes
            // to DuplicatedTelNumberStr. For three numbers, that gives TelNumber plus two extra
            // strings.
            if (DuplicatedData[displayIndex].Item.TelNum.Count > 0)
            {
                for (int i = 0; i < DuplicatedData[displayIndex].Item.TelNum.Count; i++)
                {
                    if (string.IsNullOrEmpty(DuplicatedData[displayIndex].TelNumber))
                        DuplicatedData[displayIndex].TelNumber = GetTelNumbers(telCombos, DuplicatedData[displayIndex].Item, i, isSupportTypes);
                    else
                        DuplicatedData[displayIndex].DuplicatedTelNumberStr.Add(GetTelNumbers(telCombos, DuplicatedData[displayIndex].Item, i, isSupportTypes));
                }
            }
            if (DuplicatedData[displayIndex].Item.Email.Count > 0)
            {
                for (int i = 0; i < DuplicatedData[displayIndex].Item.Email.Count; i++)
                {
                    if (string.IsNullOrEmpty(DuplicatedData[displayIndex].Email))
                        DuplicatedData[displayIndex].Email = GetEmail(emailCombos, DuplicatedData[displayIndex].Item, i, isSupportEmailTypes);
                    else
                        DuplicatedData[displayIndex].DuplicatedEmailAddrStr.Add(GetEmail(emailCombos, DuplicatedData[displayIndex].Item, i, isSupportEmailTypes));
                }
            }
            // Only the first member's first number is checked for a shortcut, and only a value of
            // 0 or more is kept.
            int indexOfShortcuts = CheckTelNumsShortcut(DuplicatedData[displayIndex]);
            if (indexOfShortcuts != -1)
            {
                DuplicatedData[displayIndex].ShortcutList.Add(indexOfShortcuts);
            }

            // The remaining members start at index 1. Their numbers and emails are compared before
            // CheckDataLoss for the same member runs, so they are checked against numbers folded
            // in from earlier members only.
            for (int i = 1; i < vmCount; i++)
            {
                CheckVMsMergeItemGroup(vms[i]);

                int telNumsCount = vms[i].Item.TelNum.Count;
                if (vms[i].Item.TelNum != null && telNumsCount > 0)
                {
                    for (int j = 0; j < telNumsCount; j++)
                    {
                        // When the preview has no numbers, every number of this member overwrites
                        // TelNumber in turn, so the last one is shown, and each is recorded in
                        // DuplicatedTelNumber.
                        if (DuplicatedData[displayIndex].Item.TelNum.Count == 0)
                        {
                            DuplicatedData[displayIndex].TelNumber = GetTelNumbers(telCombos, vms[i].Item, j, isSupportTypes);
                            DuplicatedData[displayIndex].DuplicatedTelNumber.Add(vms[i].Item.TelNum[j]);
                        }
                        else if (DuplicatedData[displayIndex].Item.TelNum.Count > 0 && vms[i].Item.TelNum[j].Value != DuplicatedData[displayIndex].Item.TelNum[0].Value)
                        {
                            // A number equal to the preview's first number is skipped by the
                            // else-if. Any other number is skipped when it matches any number
                            // already in the preview, so a number folded in from an earlier member
                            // is not listed twice.
                            if (CheckDuplicatedString(vms[i].Item.TelNum[j].Value, DuplicatedData[displayIndex], "tel") == false)
                            {
                                DuplicatedData[displayIndex].DuplicatedTelNumberStr.Add(GetTelNumbers(telCombos, vms[i].Item, j, isSupportTypes));
                                DuplicatedData[displayIndex].DuplicatedTelNumber.Add(vms[i].Item.TelNum[j]);
                            }
                        }
                    }
                }
                int emailCount = vms[i].Item.Email.Count;
                if (vms[i].Item.Email != null && emailCount > 0)
                {
                    for (int j = 0; j < emailCount; j++)
                    {
                        // Unlike the number branch, this branch also needs Email to be empty, so
                        // only this member's first email fills Email when the preview starts with
                        // none.
                        if (DuplicatedData[displayIndex].Item.Email.Count == 0 && string.IsNullOrEmpty(DuplicatedData[displayIndex].Email))
                        {
                            DuplicatedData[displayIndex].Email = GetEmail(emailCombos, vms[i].Item, j, isSupportEmailTypes);
                            DuplicatedData[displayIndex].DuplicatedEmailAddr.Add(vms[i].Item.Email[j]);
                        }
                        else if (DuplicatedData[displayIndex].Item.Email.Count > 0 && vms[i].Item.Email[j].Value != DuplicatedData[displayIndex].Item.Email[0].Value)
                        {
                            if (CheckDuplicatedString(vms[i].Item.Email[j].Value, DuplicatedData[displayIndex], "email") == false)
                            {
                                DuplicatedData[displayIndex].DuplicatedEmailAddrStr.Add(GetEmail(emailCombos, vms[i].Item, j, isSupportEmailTypes));
                                DuplicatedData[displayIndex].DuplicatedEmailAddr.Add(vms[i].Item.Email[j]);
                            }
                        }
                    }
                }

                // Group names are merged before the Not Assigned entry is removed, so the removal
                // sees the combined list.
                CheckVMsPhonebookGroups(vms[i].Item, displayIndex);
                RemoveDefaultPhonebookGroupItem(DuplicatedData[displayIndex].DisplayGroupList);

                DuplicatedInfo info = new DuplicatedInfo(vms[i]);
                string strKey = displayIndex.ToString();
                // The first member holds the plain index key, so later members get the index plus
                // "." and the current entry count. For example, with 5 entries the key is "2.5",
                // and the next member's is "2.6". The suffix grows with each addition, which keeps
                // keys distinct within one run.
                if (DuplicatedData.DeleteDicList.ContainsKey(displayIndex.ToString()))
                {
                    strKey += "." + DuplicatedData.DeleteDicList.Count;
                }
                DuplicatedData.DeleteDicList.Add(strKey, info);
                // A member whose first number carries a shortcut adds it to ShortcutList.
                // SelectedShortcut is then reset to the list's first value, which is the first
                // member's shortcut when it had one.
                AddShortcutOfDeleteItems(displayIndex, info);
                if (DuplicatedData[displayIndex].ShortcutList.Count > 0)
                {
                    DuplicatedData[displayIndex].SelectedShortcut = DuplicatedData[displayIndex].ShortcutList[0];
                }
                // Once a loss is found it is never cleared. CheckDataLoss also copies fields into
                // the preview, so it runs for every member.
                if (CheckDataLoss(displayIndex, vms[i].Item))
                {
                    DuplicatedData[displayIndex].IsDataLoss = true;
                }
            }

            // Runs after all members, so it sees the final IsDataLoss and adds at most one to
            // VisibleDuplicatedCount for this set.
            CheckMergedItemVisibleCount(DuplicatedData[displayIndex]);
        }

        /// <summary>
        /// 폰북그룹에 찍히는 Not Assigned를 지우기 위한 함수
        /// </summary>
        /// <param name="cGroupList"></param>
        private void RemoveDefaultPhonebookGroupItem(ObservableCollection<ContainedGroup> cGroupList)
        {
            // The Not Assigned entry is removed only when other groups exist. A list holding just
            // that entry keeps it, and only the first such entry is removed.
            if (cGroupList == null || cGroupList.Count == 0)
            {
                return;
            }

            int removeIndex = -1;
            if (cGroupList.Count > 1)
            {
                foreach (ContainedGroup cGroup in cGroupList)
                {
                    if (cGroup.GroupItem.IsNotAssigned == true)
                    {
                        removeIndex = cGroupList.IndexOf(cGroup);
                        break;
                    }
                }

                if (removeIndex != -1)
                {
                    cGroupList.RemoveAt(removeIndex);
                }
            }
        }

        /// <summary>
        /// CheckTelNumsShortcut is evaluated twice, once to test the value and once to read it; it
        /// has no side effects, so both calls return the same shortcut.
        /// </summary>
        private void AddShortcutOfDeleteItems(int index, DuplicatedInfo tmpInfo)
        {
            if (CheckTelNumsShortcut(tmpInfo) != -1)
            {
                DuplicatedData[index].ShortcutList.Add(CheckTelNumsShortcut(tmpInfo));
            }
        }
        /// <summary>
        /// Returns the number at itemIndex, followed by its type text when supportType is true. An
        /// index past the end of the list is logged and yields an empty string.
        /// </summary>
        private string GetTelNumbers(pbComboItems typeList, PhonebookItem item, int itemIndex, bool supportType)
        {
            if (item.TelNum.Count <= itemIndex)
            {
                Log("실제 전화번호 수보다, 선택한 Index의 수가 큼, 정상동작하지 않을예정");
                return "";
            }

            if (supportType == true)
            {
                return item.TelNum[itemIndex].Value + GetTelType(typeList, item, itemIndex);
            }
            else
            {
                return item.TelNum[itemIndex].Value;
            }
        }

        /// <summary>
        /// The type text comes from PhonebookItemToStringHelper using the given combo list.
        /// </summary>
        private string GetTelType(pbComboItems typeList, PhonebookItem item, int index)
        {
            return PhonebookItemToStringHelper.GetTelType(item.TelNum[index], typeList);
        }

        /// <summary>
        /// Mirrors GetTelNumbers for emails, using GetNormalType for the type text and returning an
        /// empty string for an index past the end of the list.
        /// </summary>
        private string GetEmail(pbComboItems typeList, PhonebookItem item, int itemIndex, bool supportType)
        {
            if (item.Email.Count <= itemIndex)
            {
                Log("실제 Email 수보다, 선택한 Index의 수가 큼, 정상동작하지 않을예정");
                return "";
            }

            if (supportType == true)
            {
                return item.Email[itemIndex].Value + GetEmailType(typeList, item, itemIndex);
            }
            else
            {
                return item.Email[itemIndex].Value;
            }
        }

        private string GetEmailType(pbComboItems typeList, PhonebookItem item, int index)
        {
            return PhonebookItemToStringHelper.GetNormalType(item.Email[index], typeList);
        }

        /// <summary>
        /// Searches dst.dataList directly instead of the view-model pool. The search is narrowed to
        /// the item's account only when that account name appears in accountList.
        /// </summary>
        private List<PhonebookItem> GetDuplicatedItems(SyncAccountInfos accountList, PhoneBookData dst, PhonebookItem srcItem)
        {
            List<PhonebookItem> duplicatedItems = null;
            string account = IsContainAccount(accountList, srcItem.SyncAccountName);
            if (accountList != null && account != null)
            {
                duplicatedItems = dst.dataList.FindDuplicatedItems(srcItem, account);
            }
            else
            {
                duplicatedItems = dst.dataList.FindDuplicatedItems(srcItem);
            }
            return duplicatedItems;
        }

        /// <summary>
        /// IsContainAccount returns null when the list is null or the name is not present; in that
        /// case matches from every account are collected.
        /// </summary>
        private ObservableCollection<PhonebookDetailViewModel> GetDuplicatedVMs(PhonebookDetailViewModel srcVM, SyncAccountInfos accountList)
        {
            ObservableCollection<PhonebookDetailViewModel> duplicatedVMs = null;
            string account = IsContainAccount(accountList, srcVM.Item.SyncAccountName);
            if (accountList != null && account != null)
            {
                duplicatedVMs = FindDuplicatedVMsWithAccount(srcVM, account);
            }
            else
            {
                duplicatedVMs = FindDuplicatedVMs(srcVM);
            }
            return duplicatedVMs;
        }

        /// <summary>
        /// Uses the contact Compare with the profile's name setting; a result of 0 counts as a
        /// duplicate.
        /// </summary>
        private ObservableCollection<PhonebookDetailViewModel> FindDuplicatedVMs(PhonebookDetailViewModel srcVM)
        {
            ObservableCollection<PhonebookDetailViewModel> duplicatedVMList = new ObservableCollection<PhonebookDetailViewModel>();
            foreach (PhonebookDetailViewModel vm in _vms)
            {
                if (vm.Item.Compare(srcVM.Item, PhonebookProfile._info.Name, _profile) == 0)
                {
                    duplicatedVMList.Add(vm);
                }
            }
            return duplicatedVMList;
        }

        /// <summary>
        /// Requires the same Compare result plus a view-model account name ending with the given
        /// name. The match is a suffix test, not full equality.
        /// </summary>
        private ObservableCollection<PhonebookDetailViewModel> FindDuplicatedVMsWithAccount(PhonebookDetailViewModel srcVM, string syncAccountName)
        {
            ObservableCollection<PhonebookDetailViewModel> duplicatedVMList = new ObservableCollection<PhonebookDetailViewModel>();
            foreach (PhonebookDetailViewModel vm in _vms)
            {
                if (vm.Item.Compare(srcVM.Item, PhonebookProfile._info.Name, _profile) == 0 && vm.SyncAccountName.EndsWith(syncAccountName))
                {
                    duplicatedVMList.Add(vm);
                }
            }
            return duplicatedVMList;
        }

        /// <summary>
        /// Scans all entries without stopping early and returns true when any preview compares
        /// equal to srcItem.
        /// </summary>
        public bool CheckDuplicate(PhonebookItem srcItem, ObservableCollection<DuplicatedInfo> duplicatedData)
        {
            bool isDuplicated = false;
            foreach (DuplicatedInfo item in duplicatedData)
            {
                if (srcItem.Compare(item.Item, PhonebookProfile._info.Name, _profile) == 0)
                {
                    isDuplicated = true;
                }
            }
            return isDuplicated;
        }

        /// <summary>
        /// Only the entry whose key is the plain index string, the first member's, can match. Keys
        /// like "2.5" never equal index.ToString().
        /// </summary>
        public bool CheckDuplicate(int index, Dictionary<string, DuplicatedInfo> dicList)
        {
            bool isDuplicatedItem = false;
            foreach (KeyValuePair<string, DuplicatedInfo> pair in dicList)
            {
                if (pair.Key == index.ToString())
                {
                    if (DuplicatedData[index].Item.Compare(pair.Value.Item, PhonebookProfile._info.Name, _profile) == 0)
                    {
                        isDuplicatedItem = true;
                        break;
                    }
                }
            }
            return isDuplicatedItem;
        }

        /// <summary>
        /// Returns accountName itself when an account with exactly that Name exists, and null
        /// otherwise or when the list is null.
        /// </summary>
        private string IsContainAccount(SyncAccountInfos accountList, string accountName)
        {
            string account = null;

            if (accountList == null)
            {
                return account;
            }

            foreach (SyncAccountInfo accountInfo in accountList)
            {
                if (accountInfo.Name == accountName)
                {
                    account = accountName;
                    break;
                }
            }

            return account;
        }

        /// <summary>
        /// Looks only at the first phone number and returns its TelShortCut when it is 0 or more.
        /// It returns -1 when there is no item, no numbers or a negative shortcut.
        /// </summary>
        private int CheckTelNumsShortcut(DuplicatedInfo infoItem)
        {
            if (infoItem.Item != null && infoItem.Item.TelNum != null)
                if (infoItem.Item.TelNum.Count > 0 && (infoItem.Item.TelNum[0].TelShortCut >= 0))
                {
                    return infoItem.Item.TelNum[0].TelShortCut;
                }

            return -1;
        }

        /// <summary>
        /// 중복되는지 확인
        /// </summary>
        /// <param name="src">string</param>
        /// <param name="info">DuplicatedInfo</param>
        /// <param name="type">tel, email</param>
        /// <returns></returns>
        private bool CheckDuplicatedString(string src, DuplicatedInfo info, string type)
        {
            // Selects the list by substring, so any type text containing "tel" searches numbers
            // and any containing "email" searches emails. Matches use exact string Equals against
            // each value; an unknown type returns false.
            if (type.ToLower().Contains("tel"))
            {
                foreach (TelNumbers tel in info.Item.TelNum)
                {
                    if (tel.Value.Equals(src))
                        return true;
                }
            }
            else if (type.ToLower(CultureInfo.InvariantCulture).Contains("email"))
            {
                foreach (NormalData email in info.Item.Email)
                {
                    if (email.Value.Equals(src))
                        return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Adds one for a set that needs fixing or loses data. A set with both flags still counts
        /// once, because of the else.
        /// </summary>
        private void CheckMergedItemVisibleCount(DuplicatedInfo info)
        {
            if (true == info.NeedToFix)
            {
                this.VisibleDuplicatedCount++;
            }
            else if (true == info.IsDataLoss)
            {
                this.VisibleDuplicatedCount++;
            }
        }

        /// <summary>
        /// Folds one member's fields into the preview at index and reports whether anything could
        /// not fit the profile. The preview is changed as a side effect, so later members are
        /// compared against the grown preview. The result is not cleared by fields that fit; one
        /// overflowing field makes the whole result true.
        /// </summary>
        private bool CheckDataLoss(int index, PhonebookItem item)
        {
            bool isDataLoss = false;
            bool memoCombined = false;

            // Single-value fields share one rule. When the profile supports the field and the
            // member has a value, an empty preview slot takes it; a preview that already has a
            // value makes it loss. The values are not compared, so two equal names still count as
            // loss.
            if (_profile.DisplayNameMaxByte > 0 && !string.IsNullOrEmpty(item.DisplayName))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.DisplayName))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.DisplayName = item.DisplayName;
                }
            }
            if (_profile.MiddleNameMaxByte > 0 && !string.IsNullOrEmpty(item.MiddleName))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.MiddleName))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.MiddleName = item.MiddleName;
                }
            }
            if (_profile.IsSupportSuffixName && !string.IsNullOrEmpty(item.SuffixName))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.SuffixName))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.SuffixName = item.SuffixName;
                }
            }
            if (_profile.TitleNameMaxByte > 0 && !string.IsNullOrEmpty(item.TitleName))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.TitleName))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.TitleName = item.TitleName;
                }
            }
            if (_profile.IsSupportReadingFirstName && !string.IsNullOrEmpty(item.ReadingFirstName))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.ReadingFirstName))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.ReadingFirstName = item.ReadingFirstName;
                }
            }
            if (_profile.IsSupportReadingLastName && !string.IsNullOrEmpty(item.ReadingLastName))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.ReadingLastName))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.ReadingLastName = item.ReadingLastName;
                }
            }
            if (_profile.IsSupportReadingMiddleName && !string.IsNullOrEmpty(item.ReadingMiddleName))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.ReadingMiddleName))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.ReadingMiddleName = item.ReadingMiddleName;
                }
            }

            // Outside the "sim" template, every number of the member is appended, even one already
            // in the preview; CheckTelCnt trims afterwards. Under "sim", a number is added when
            // the preview's first number is missing or empty, or when both first numbers are
            // present and this number differs from the preview's first.
            int telCount = 0;
            if (_profile.TelNumCnt > 0)
            {
                while (telCount < item.TelNum.Count)
                {
                    bool srcTelItemExistFirst = DuplicatedData[index].Item.TelNum.Count > 0 && !DuplicatedData[index].Item.TelNum[0].IsEmpty;
                    bool dstTelItemExistFirst = item.TelNum.Count > 0 && !item.TelNum[0].IsEmpty;
                    if (_profile.GuiTemplate.ToLower(CultureInfo.InvariantCulture) != "sim"
                        || !srcTelItemExistFirst
                        || srcTelItemExistFirst && dstTelItemExistFirst != false && DuplicatedData[index].Item.TelNum[0].Value != item.TelNum[telCount].Value)
                    {
                        DuplicatedData[index].Item.TelNum.Add(item.TelNum[telCount]);
                    }
                    telCount++;
                }
            }
            // Must run after the numbers are appended, since it trims the preview to the profile's
            // limits and reports whether anything was removed.
            bool telCountMorethanMax = CheckTelCnt(index);
            // && binds tighter than ||, so there are three separate loss cases. One: the "sim"
            // template with any preview number. Two: DuplicatedTelNumberCount + 1 reaching
            // TelNumCnt while the member has a non-empty first number; for example, 2 + 1 >= 3.
            // Three: trimming took place.
            if (_profile.GuiTemplate.ToLower(CultureInfo.InvariantCulture) == "sim"
                && DuplicatedData[index].Item.TelNum.Count > 0
                || DuplicatedData[index].DuplicatedTelNumberCount + 1 >= _profile.TelNumCnt && item.TelNum.Count > 0 && !item.TelNum[0].IsEmpty
                || telCountMorethanMax)
            {
                isDataLoss = true;
            }

            telCount = 0;
            if (_profile.EmailMaxCnt > 0)
            {
                // Emails are appended until the preview reaches EmailMaxCnt, skipping one equal to
                // the preview's first email. Under "sim", nothing is appended, but the index still
                // advances to the end.
                while (DuplicatedData[index].Item.Email.Count < _profile.EmailMaxCnt && telCount < item.Email.Count)
                {
                    if (_profile.GuiTemplate.ToLower(CultureInfo.InvariantCulture) != "sim")
                    {
                        if (DuplicatedData[index].Item.Email.Count == 0 || DuplicatedData[index].Item.Email[0].Value != item.Email[telCount].Value)
                        {
                            DuplicatedData[index].Item.Email.Add(item.Email[telCount]);
                        }
                    }
                    telCount++;
                }
            }
            // The same precedence as the number check: "sim" with any preview email is loss, as is
            // DuplicatedEmailAddrCount + 1 reaching EmailMaxCnt while the member has a non-empty
            // first email.
            if (_profile.GuiTemplate.ToLower(CultureInfo.InvariantCulture) == "sim"
                && DuplicatedData[index].Item.Email.Count > 0
                || DuplicatedData[index].DuplicatedEmailAddrCount + 1 >= _profile.EmailMaxCnt
                && item.Email.Count > 0
                && !item.Email[0].IsEmpty)
            {
                isDataLoss = true;
            }

            if (_profile.GroupMaxCount > 0 && DuplicatedData[index].DisplayGroupList.Count > _profile.GroupMaxCount
                && item.Email.Count > 0 && !item.Email[0].IsEmpty)
            {
                isDataLoss = true;
            }
            telCount = 0;
            memoCombined = false;
            // The count is taken before merging, because the loss check further down compares the
            // pre-merge count plus the member's count with the limit.
            int memoCountBeforeMerge = DuplicatedData[index].Item.MemoList.Count;
            if (_profile.MemoMaxCount > 0)
            {
                if (_profile.MemoMaxCount == 1)
                {
                    // With a single memo slot, two non-empty first memos cannot both fit, so
                    // nothing is copied and memoCombined stays false. The check below then gives 1
                    // + 1 > 1, which is loss.
                    if (DuplicatedData[index].Item.MemoList.Count != 0 
                        && item.MemoList.Count != 0 
                        && ((DuplicatedData[index].Item.MemoList.Count > 0 && DuplicatedData[index].Item.MemoList[0].IsEmpty == false)
                        && (item.MemoList.Count > 0 && item.MemoList[0].IsEmpty == false)))
                    {
                        // MemoCombine case.
                    }
                    else
                    {
                        if (DuplicatedData[index].Item.MemoList.Count == 0 && item.MemoList.Count > 0 && item.MemoList[0].IsEmpty == false)
                        {
                            DuplicatedData[index].Item.MemoList.Add(item.MemoList[0]);
                        }
                        else if (DuplicatedData[index].Item.MemoList.Count > 0
                            && DuplicatedData[index].Item.MemoList[0].IsEmpty == true
                            && item.MemoList.Count > 0)
                        {
                            DuplicatedData[index].Item.MemoList[0] = item.MemoList[0];
                        }

                        // Set after the slot was filled or found unneeded, which suppresses the
                        // count-based loss check for memos.
                        memoCombined = true;
                    }
                }
                else
                {
                    // With several slots, non-empty memos are appended up to MemoMaxCount,
                    // skipping one equal to the preview's first memo; later duplicates of other
                    // memos are still appended.
                    while (DuplicatedData[index].Item.MemoList.Count < _profile.MemoMaxCount && telCount < item.MemoList.Count)
                    {
                        if (item.MemoList[telCount].IsEmpty == false)
                        {
                            if (DuplicatedData[index].Item.MemoList.Count == 0 || DuplicatedData[index].Item.MemoList[0].Value != item.MemoList[telCount].Value)
                            {
                                DuplicatedData[index].Item.MemoList.Add(item.MemoList[telCount]);
                            }
                        }
                        telCount++;
                    }
                }
            }
            // The preview's count from before the merge is added to item's count. This applies
            // only when item's first memo is non-empty.
            if (memoCombined == false
                && memoCountBeforeMerge + item.MemoList.Count > _profile.MemoMaxCount
                && item.MemoList.Count > 0
                && !item.MemoList[0].IsEmpty)
            {
                isDataLoss = true;
            }

            telCount = 0;
            // Addresses skip no duplicates. Every non-empty address is appended up to
            // AddressMaxCount, and an empty one is passed over but still advances the index.
            int addressCountBeforeMerge = DuplicatedData[index].Item.Address.Count;
            if (_profile.IsSupportAddress)
            {
                while (DuplicatedData[index].Item.Address.Count < _profile.AddressMaxCount && telCount < item.Address.Count)
                {
                    if (item.Address[telCount].IsEmpty == false)
                    {
                        DuplicatedData[index].Item.Address.Add(item.Address[telCount]);
                    }
                    telCount++;
                }
            }
            // Unlike the append step, this check is not gated by IsSupportAddress. For example,
            // with a maximum of 2, one address before the merge and two from the member, 1 + 2 > 2
            // is loss.
            if (addressCountBeforeMerge + item.Address.Count > _profile.AddressMaxCount
                && item.Address.Count > 0
                && !item.Address[0].IsEmpty)
            {
                isDataLoss = true;
            }

            telCount = 0;
            memoCombined = false;
            // Nicknames follow the memo rules and reuse the memoCombined flag, which is reset just
            // above so the memo result does not carry over.
            int nicknameCountBeforeMerge = DuplicatedData[index].Item.NickNameList.Count;
            if (_profile.NicknameMaxCount > 0)
            {
                if (_profile.NicknameMaxCount == 1)
                {
                    if (DuplicatedData[index].Item.NickNameList.Count != 0
                        && item.NickNameList.Count != 0
                        && ((DuplicatedData[index].Item.NickNameList.Count > 0 && DuplicatedData[index].Item.NickNameList[0].IsEmpty == false)
                        && (item.NickNameList.Count > 0 && item.NickNameList[0].IsEmpty == false)))
                    {
                        // Combine case.
                    }
                    else
                    {
                        if (DuplicatedData[index].Item.NickNameList.Count == 0 && item.NickNameList.Count > 0 && item.NickNameList[0].IsEmpty == false)
                        {
                            DuplicatedData[index].Item.NickNameList.Add(item.NickNameList[0]);
                        }
                        else if (DuplicatedData[index].Item.NickNameList.Count > 0
                            && DuplicatedData[index].Item.NickNameList[0].IsEmpty == true
                            && item.NickNameList.Count > 0)
                        {
                            DuplicatedData[index].Item.NickNameList[0] = item.NickNameList[0];
                        }

                        memoCombined = true;
                    }
                }
                else
                {
                    while (DuplicatedData[index].Item.NickNameList.Count < _profile.NicknameMaxCount && telCount < item.NickNameList.Count)
                    {
                        if (item.NickNameList[telCount].IsEmpty == false)
                        {
                            if (DuplicatedData[index].Item.NickNameList.Count == 0 || DuplicatedData[index].Item.NickNameList[0].Value != item.NickNameList[telCount].Value)
                            {
                                DuplicatedData[index].Item.NickNameList.Add(item.NickNameList[telCount]);
                            }
                        }
                        telCount++;
                    }
                }
            }
            if (memoCombined == false
                && nicknameCountBeforeMerge + item.NickNameList.Count > _profile.NicknameMaxCount
                && item.NickNameList.Count > 0
                && !item.NickNameList[0].IsEmpty)
            {
                isDataLoss = true;
            }

            telCount = 0;
            memoCombined = false;
            // Organizations follow the same single-slot and multi-slot rules as memos, again
            // reusing the reset memoCombined flag.
            int organizationCountBeforeMerge = DuplicatedData[index].Item.CompanyList.Count;
            if (_profile.OrganizationMaxCount > 0)
            {
                if (_profile.OrganizationMaxCount == 1)
                {
                    if (DuplicatedData[index].Item.CompanyList.Count != 0
                        && item.CompanyList.Count != 0
                        && ((DuplicatedData[index].Item.CompanyList.Count > 0 && DuplicatedData[index].Item.CompanyList[0].IsEmpty == false)
                        && (item.CompanyList.Count > 0 && item.CompanyList[0].IsEmpty == false)))
                    {
                        // Combine case.
                    }
                    else
                    {
                        if (DuplicatedData[index].Item.CompanyList.Count == 0 && item.CompanyList.Count > 0 && item.CompanyList[0].IsEmpty == false)
                        {
                            DuplicatedData[index].Item.CompanyList.Add(item.CompanyList[0]);
                        }
                        else if (DuplicatedData[index].Item.CompanyList.Count > 0
                            && DuplicatedData[index].Item.CompanyList[0].IsEmpty == true
                            && item.CompanyList.Count > 0)
                        {
                            DuplicatedData[index].Item.CompanyList[0] = item.CompanyList[0];
                        }

                        memoCombined = true;
                    }
                }
                else
                {
                    // Unlike memos and nicknames, the multi-slot branch appends every non-empty
                    // organization without comparing it to the preview's first.
                    while (DuplicatedData[index].Item.CompanyList.Count < _profile.OrganizationMaxCount && telCount < item.CompanyList.Count)
                    {
                        if (item.CompanyList[telCount].IsEmpty == false)
                        {
                            DuplicatedData[index].Item.CompanyList.Add(item.CompanyList[telCount]);
                        }
                        telCount++;
                    }
                }
            }
            if (memoCombined == false
                && organizationCountBeforeMerge + item.CompanyList.Count > _profile.OrganizationMaxCount
                && item.CompanyList.Count > 0
                && !item.CompanyList[0].IsEmpty)
            {
                isDataLoss = true;
            }

            telCount = 0;
            // URLs are appended up to UrlMaxCount, skipping empty ones and one equal to the
            // preview's first URL. The loss test compares the pre-merge count plus the member's
            // count with the limit.
            int urlCountBeforeMerge = DuplicatedData[index].Item.Url.Count;
            if (_profile.UrlMaxCount > 0)
            {
                while (DuplicatedData[index].Item.Url.Count < _profile.UrlMaxCount && telCount < item.Url.Count)
                {
                    if (item.Url[telCount].IsEmpty == false)
                    {
                        if (DuplicatedData[index].Item.Url.Count == 0 || DuplicatedData[index].Item.Url[0].Value != item.Url[telCount].Value)
                        {
                            DuplicatedData[index].Item.Url.Add(item.Url[telCount]);
                        }
                    }
                    telCount++;
                }
            }
            if (urlCountBeforeMerge + item.Url.Count > _profile.UrlMaxCount
                && item.Url.Count > 0
                && !item.Url[0].IsEmpty)
            {
                isDataLoss = true;
            }

            telCount = 0;
            // Messenger entries are appended up to ImMaxCnt without any duplicate check, with the
            // same pre-merge count test for loss.
            int messengerCountBeforeMerge = DuplicatedData[index].Item.Messenger.Count;
            if (_profile.ImMaxCnt > 0)
            {
                while (DuplicatedData[index].Item.Messenger.Count < _profile.ImMaxCnt && telCount < item.Messenger.Count)
                {
                    if (item.Messenger[telCount].IsEmpty == false)
                    {
                        DuplicatedData[index].Item.Messenger.Add(item.Messenger[telCount]);
                    }
                    telCount++;
                }
            }
            if (messengerCountBeforeMerge + item.Messenger.Count > _profile.ImMaxCnt
                && item.Messenger.Count > 0
                && !item.Messenger[0].IsEmpty)
            {
                isDataLoss = true;
            }
            telCount = 0;
            int anniversaryCountBeforeMerge = DuplicatedData[index].Item.Anniversarys.Count;
            // The anniversary list is used only when more than one anniversary is allowed. A limit
            // of exactly 1 is handled by the single Anniversary date field further down.
            if (_profile.AnniversaryMaxCount > 1)
            {
                while (DuplicatedData[index].Item.Anniversarys.Count < _profile.AnniversaryMaxCount && telCount < item.Anniversarys.Count)
                {
                    if (item.Anniversarys[telCount].IsEmpty == false)
                    {
                        DuplicatedData[index].Item.Anniversarys.Add(item.Anniversarys[telCount]);
                    }
                    telCount++;
                }
            }
            if (_profile.AnniversaryMaxCount > 1
                && (anniversaryCountBeforeMerge + item.Anniversarys.Count
                > _profile.AnniversaryMaxCount)
                    && item.Anniversarys.Count > 0
                    && !item.Anniversarys[0].IsEmpty)
            {
                isDataLoss = true;
            }

            telCount = 0;
            int eventCountBeforeMerge = DuplicatedData[index].Item.EventList.Count;
            if (_profile.EventMaxCount > 0)
            {
                while (DuplicatedData[index].Item.EventList.Count < _profile.EventMaxCount && telCount < item.EventList.Count)
                {
                    if (item.EventList[telCount].IsEmpty == false)
                    {
                        DuplicatedData[index].Item.EventList.Add(item.EventList[telCount]);
                    }
                    telCount++;
                }
            }
            // Events are merged like messengers. When EventMaxCount is 0, nothing is appended, and
            // any non-empty first event from the member makes the sum exceed the limit, so it is
            // loss.
            if ((eventCountBeforeMerge + item.EventList.Count
                    > _profile.EventMaxCount)
                && item.EventList.Count > 0
                && !item.EventList[0].IsEmpty)
            {
                isDataLoss = true;
            }

            telCount = 0;
            int relationCountBeforeMerge = DuplicatedData[index].Item.RelationList.Count;
            // RelationMaxByte serves here as the cap on the number of relation entries, in both
            // the append loop and the loss test.
            if (_profile.RelationMaxByte > 0)
            {
                while (DuplicatedData[index].Item.RelationList.Count < _profile.RelationMaxByte && telCount < item.RelationList.Count)
                {
                    if (item.RelationList[telCount].IsEmpty == false)
                    {
                        DuplicatedData[index].Item.RelationList.Add(item.RelationList[telCount]);
                    }
                    telCount++;
                }
            }
            if ((relationCountBeforeMerge + item.RelationList.Count
                    > _profile.RelationMaxByte)
                && item.RelationList.Count > 0
                && !item.RelationList[0].IsEmpty)
            {
                isDataLoss = true;
            }

            // A photo is copied only when the preview has none; a second photo is loss.
            if (_profile.IsPhotoSupported && PhonebookItemHelper.PhotoExists(item))
            {
                if (PhonebookItemHelper.PhotoExists(DuplicatedData[index].Item))
                {
                    isDataLoss = true;
                }
                else
                {
                    PhonebookItemHelper.CopyPhotoTo(item, DuplicatedData[index].Item);
                }
            }

            if (_profile.AnniversaryMaxCount == 1 && _profile.IsAnniversarySupported)
            {
                // DateTime.MinValue marks an unset date: the member's date matters only when it
                // differs from MinValue, and the preview's date counts as taken on the same test.
                // The date type is copied together with the date.
                if (DateTime.MinValue.CompareTo(item.Anniversary) != 0)
                {
                    if (DateTime.MinValue.CompareTo(DuplicatedData[index].Item.Anniversary) != 0)
                    {
                        isDataLoss = true;
                    }
                    else
                    {
                        DuplicatedData[index].Item.Anniversary = item.Anniversary;
                        DuplicatedData[index].Item.AnniversaryType = item.AnniversaryType;
                    }
                }
            }

            // Birthdays use the same MinValue rule as the single anniversary, but depend only on
            // IsBirthdaySupported, with no count limit.
            if (_profile.IsBirthdaySupported)
            {
                if (DateTime.MinValue.CompareTo(item.Birthday) != 0)
                {
                    if (DateTime.MinValue.CompareTo(DuplicatedData[index].Item.Birthday) != 0)
                    {
                        isDataLoss = true;
                    }
                    else
                    {
                        DuplicatedData[index].Item.Birthday = item.Birthday;
                        DuplicatedData[index].Item.BirthdayType = item.BirthdayType;
                    }
                }
            }
            // The remaining text fields apply the same rule as the name fields. A positive byte
            // limit in the profile enables the field, an empty preview slot takes the member's
            // value, and an existing value means loss.
            if (_profile.WMManagerMaxByte > 0 && !string.IsNullOrEmpty(item.Manager))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.Manager))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.Manager = item.Manager;
                }
            }
            if (_profile.WMOfficeLocationMaxByte > 0
                    && !string.IsNullOrEmpty(item.OfficeLocation))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.OfficeLocation))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.OfficeLocation = item.OfficeLocation;
                }
            }
            if (_profile.AssistantNameMaxByte > 0 && !string.IsNullOrEmpty(item.AssistantName))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.AssistantName))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.AssistantName = item.AssistantName;
                }
            }
            if (_profile.AssistantNumberMaxByte > 0 && !string.IsNullOrEmpty(item.AsisstantNumber))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.AsisstantNumber))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.AsisstantNumber = item.AsisstantNumber;
                }
            }
            if (_profile.GovermentIDMaxByte > 0 && !string.IsNullOrEmpty(item.GovermentID))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.GovermentID))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.GovermentID = item.GovermentID;
                }
            }
            if (_profile.CustomerIDMaxByte > 0 && !string.IsNullOrEmpty(item.CustomerID))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.CustomerID))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.CustomerID = item.CustomerID;
                }
            }
            if (_profile.AccountMaxByte > 0 && !string.IsNullOrEmpty(item.Account))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.Account))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.Account = item.Account;
                }
            }
            if (_profile.SpouseMaxByte > 0 && !string.IsNullOrEmpty(item.Spouse))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.Spouse))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.Spouse = item.Spouse;
                }
            }
            if (_profile.ChildrenMaxByte > 0 && !string.IsNullOrEmpty(item.Children))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.Children))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.Children = item.Children;
                }
            }
            if (_profile.BloodyTypeMaxByte > 0 && !string.IsNullOrEmpty(item.BloodType))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.BloodType))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.BloodType = item.BloodType;
                }
            }
            if (_profile.HobbyMaxByte > 0 && !string.IsNullOrEmpty(item.Hobby))
            {
                if (!string.IsNullOrEmpty(DuplicatedData[index].Item.Hobby))
                {
                    isDataLoss = true;
                }
                else
                {
                    DuplicatedData[index].Item.Hobby = item.Hobby;
                }
            }
            return isDataLoss;
        }

        /// <summary>
        /// 싱크용 중복되는 연락처들이 합쳐질때 전화번호가, 전화번호최대개수를 초과하는지 체크
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool CheckTelCnt(int index)
        {
            // Returns true when any number was removed: first per-type trimming, then cutting from
            // the end down to TelNumCnt. For example, with TelNumCnt 5 and 7 numbers, the numbers
            // at indexes 6 and then 5 are removed.
            bool validTelCnt = false;
            pbComboItems types = _profile.GetTelComboItems();
            // A null or empty dictionary skips per-type trimming, so only the overall TelNumCnt
            // cap in the loop below applies.
            Dictionary<string, int> TelCategoryMaxCntDic = _profile.GetTypeCategoryMaxCountDic(327706);
            if (DuplicatedData[index].Item.TelNum.Count > 0 && TelCategoryMaxCntDic != null && TelCategoryMaxCntDic.Count > 0)
            {
                validTelCnt = RemoveOverMaxTypeCountTelNumbers(types, TelCategoryMaxCntDic, index);
            }
            // Removing from the end keeps the earliest numbers, the first member's included, and
            // drops the ones appended last by CheckDataLoss.
            while (DuplicatedData[index].Item.TelNum.Count > _profile.TelNumCnt)
            {
                int lastIndex = DuplicatedData[index].Item.TelNum.Count - 1;
                DuplicatedData[index].Item.TelNum.RemoveAt(lastIndex);
                // basic validTelCnt is false. To.. Gui is not valid.
                validTelCnt = true;
            }
            return validTelCnt;
        }

        /// <summary>
        /// 싱크용 int index List의 전화번호리스트에서 최대 타입개수(Home,work,text,..etc)를 초과하는 전화번호를 삭제하고, 삭제 여부를 리턴.
        /// </summary>
        /// <param name="types"></param>
        /// <param name="TelCategoryMaxCntDic"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool RemoveOverMaxTypeCountTelNumbers(pbComboItems types, Dictionary<string, int> TelCategoryMaxCntDic, int index)
        {
            // For each combo type whose category has a limit, numbers of that type beyond the
            // limit are queued for removal. The counter is reset for every combo item, so two
            // combo items with the same category each get the full limit.
            bool flagToCheckTelCount = false;
            List<TelNumbers> removeList = new List<TelNumbers>();
            foreach (pbComboItem item in types)
            {
                int maxCount;
                if (false == string.IsNullOrEmpty(item.Category) && TelCategoryMaxCntDic.ContainsKey(item.Category))
                {
                    maxCount = TelCategoryMaxCntDic[item.Category];
                    // Example: a limit of 2 with three numbers of that type. The counter goes from
                    // 2 to 1 to 0, and the third number sees 0 and is queued.
                    foreach (TelNumbers telNum in DuplicatedData[index].Item.TelNum)
                    {
                        if ((int)telNum.Type == item.ItemValue)
                        {
                            if (maxCount <= 0)
                            {
                                removeList.Add(telNum);
                            }
                            maxCount--;
                        }
                    }
                }
            }
            // Removal happens after the scan because removing from TelNum while enumerating it
            // would break the foreach. The Contains check means a number queued twice is removed
            // once.
            foreach (TelNumbers telNum in removeList)
            {
                if (DuplicatedData[index].Item.TelNum.Contains(telNum))
                {
                    DuplicatedData[index].Item.TelNum.Remove(telNum);
                    flagToCheckTelCount = true;
                }
            }
            removeList.Clear();
            removeList = null;
            return flagToCheckTelCount;
        }
        /// <summary>
        /// Adds the member's groups to the entry's display list, skipping ones already present by
        /// == on GroupItem. A member whose only group is the default one, when the profile requires
        /// it, or Not Assigned, adds nothing.
        /// </summary>
        private void CheckVMsPhonebookGroups(PhonebookItem item, int index)
        {
            if (item.Groups != null && item.Groups.Count > 0)
            {
                if (item.Groups.Count == 1)
                {
                    if (item.Groups[0].IsDefault && _profile.MustHaveDefaultGroup)
                    {
                        return;
                    }
                    else if (item.Groups[0].IsNotAssigned == true)
                    {
                        return;
                    }
                }
                foreach (PhoneBookGroupItem groupItem in item.Groups)
                {
                    bool groupExists = false;
                    foreach (ContainedGroup item2 in DuplicatedData[index].DisplayGroupList)
                    {
                        if (item2.GroupItem == groupItem)
                        {
                            groupExists = true;
                            break;
                        }
                    }
                    if (!groupExists)
                    {
                        DuplicatedData[index].DisplayGroupList.Add(new ContainedGroup(groupItem, _profile));
                    }
                }
                // Counted once per member that contributed groups, not once per group added.
                DuplicatedData[index].HasGroupItemCount++;
            }
        }
        #endregion

        #region Merge Button Events

        private RelayCommand _onMergeButtonClickedCommand;

        /// <summary>
        /// Created on first access and reused, so every binding gets the same command instance.
        /// </summary>
        public RelayCommand OnMergeButtonClickedCommand
        {
            get
            {
                if (_onMergeButtonClickedCommand == null)
                {
                    _onMergeButtonClickedCommand = new RelayCommand(param => OnMergeButtonClickedCommandExecuted(param), canexecute => OnMergeButtonClickedCommandCanExecuted());
                }
                return _onMergeButtonClickedCommand;
            }
        }

        /// <summary>
        /// The merge button is never disabled by this command.
        /// </summary>
        bool OnMergeButtonClickedCommandCanExecuted()
        {
            return true;
        }

        /// <summary>
        /// Acts only when the command parameter is the MergePopup. Setting DialogResult to true
        /// tells the code that opened the dialog to go ahead with the merge; any other parameter
        /// does nothing.
        /// </summary>
        void OnMergeButtonClickedCommandExecuted(object sender)
        {
            Phonebook.Popup.MergePopup view = sender as Phonebook.Popup.MergePopup;
            if (view != null)
            {
                view.DialogResult = true;
                view.Close();
            }
        }

        #endregion

        #region Cancel Button Events

        private RelayCommand _onCancelButtonClickedCommand;

        public RelayCommand OnCancelButtonClickedCommand
        {
            get
            {
                if (_onCancelButtonClickedCommand == null)
                {
                    // Executing runs OnCancelButtonClickedCommandExecuted, which has an empty
                    // body, so the command itself changes no state.
                    _onCancelButtonClickedCommand = new RelayCommand(execute => { OnCancelButtonClickedCommandExecuted(); }, canexecute => true);
                }
                return _onCancelButtonClickedCommand;
            }
        }

        void OnCancelButtonClickedCommandExecuted()
        {
        }

        #endregion

        /// <summary>
        /// Every message gets the class prefix and is written through PhonebookPlugin.Log with
        /// level 4.
        /// </summary>
        private void Log(string msg)
        {
            PhonebookPlugin.Log("[KIES] MergeContactsVM: " + msg, 4);
        }

        /// <summary>
        /// Drops the pool reference. After this, InitMergeVMs skips its loop because _vms is null.
        /// </summary>
        internal void UnloadPlugin()
        {
            _vms = null;
        }
    }
}
