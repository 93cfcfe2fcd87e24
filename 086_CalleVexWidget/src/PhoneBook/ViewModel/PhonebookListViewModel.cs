/*
 * Holds the state and logic behind a phonebook list: contacts wrapped as PhonebookItemViewModel
 * rows, their groups, group-membership match records and an optional sync-account filter.
 * Assigning Repository drives setup: it picks a sync account, settles one default group,
 * normalizes each contact, then rebuilds ItemVMs and the group list. ItemVMs is mirrored into the
 * repository's dataList through its CollectionChanged handler, so adding or removing a row also
 * adds or removes the contact. The WPF default collection view filters rows by account, search
 * text, locked groups and current group. Dialog results are merged back into dataList, groupList
 * and matchList, after which group counts are recomputed and IsDataChanged raises
 * ChangeIsDataChanged.
 */
namespace CalleVex.Widget.PhoneBook.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Xml.Serialization;
    using CalleVex.Common;
    using CalleVex.Common.AttachedCommandBehavior;
    using CalleVex.Common.Data;
    using CalleVex.Common.Interfaces.DeviceDataService;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.Services.DeviceDataServiceImpl.Phonebook;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using CalleVex.Widget.PhoneBook.Data;
    using CalleVex.Widget.PhonebookEditPopup;
    using CalleVex.Widget.PhoneBook.PhonebookWidgetPopup;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// Logic of Phonebook list
    /// </summary>
    public class PhonebookListViewModel : ViewModelBase
    {
        #region Constant
        /// <summary>
        /// Template names compared against Profile.GuiTemplate after upper-casing. PopupEditWindow
        /// uses them to choose which edit dialog opens, and CheckTel2Insertion and
        /// CheckEmailInsertion use _gui_sim to decide whether SIM capacity limits apply at all.
        /// </summary>
        public const string _gui_local = "LOCAL";
        public const string _gui_25gsb = "2.5GSM";
        public const string _gui_cdma = "CDMA";
        public const string _gui_wm = "WM";
        public const string _gui_symbian = "SYMBIAN";
        public const string _gui_3gsm = "3GSM";
        public const string _gui_domestic = "DOMESTIC";
        public const string _gui_sim = "SIM";
        public const string _gui_paragon = "PARAGON";
        public const string _gui_android = "ANDROID";
        public const string _gui_android_korea = "ANDROID_KOREA";
        public const string _gui_touchwiz = "TOUCHWIZ";
        public const string _gui_touchwiz2 = "TOUCHWIZ2";
        #endregion

        #region Private Fields
        /// <summary>
        /// Repository behind the list. Its dataList, groupList, matchList and syncAccountList are
        /// read and changed in place by most methods below, so it must be assigned through the
        /// Repository setter before any command runs.
        /// </summary>
        private PhoneBookData _repository = null;
        private ObservableCollection<PhonebookItemViewModel> _itemVMs;
        private PhonebookItemViewModel _currentMember = null;
        /// <summary>
        /// Checked members. The CurrentMembers getter creates this lazily, and that lazy creation
        /// is where CurrentMembersChangedEventHandler is attached.
        /// </summary>
        private ObservableCollection<PhonebookItemViewModel> _currentMembers;
        private PhoneBookGroupItem _currentGroup = null;
        /// <summary>
        /// Account whose contacts and groups are shown. Filter hides rows of other accounts, and
        /// groups are narrowed to this account when the profile splits groups per account.
        /// </summary>
        private SyncAccountInfo _currentSyncAccount;
        /// <summary>
        /// Reads through the current Profile, so it changes whenever CurrentSyncAccount replaces
        /// Profile with an account's own device profile.
        /// </summary>
        private CalleVex.Common.Interfaces.DeviceManagement.IDeviceProfile _deviceProfile { get { return Profile.DeviceProfile; } }
        /// <summary>
        /// Device is the starting view style; the Repository setter moves a Local style back to
        /// Device.
        /// </summary>
        private WidgetListViewStyle _viewType = WidgetListViewStyle.Device;
        /// <summary>
        /// Empty means no search filtering; SearchStr keeps this and reruns the view filter on
        /// every change.
        /// </summary>
        private string _searchStr = "";
        private bool _isdatachanged = false;
        /// <summary>
        /// Non-null while an edit dialog is open. PopupEditWindow refuses to open a second one and
        /// clears the field once the dialog returns, and OnCloseSerivce closes a dialog still open.
        /// </summary>
        private MessageBoxFrame _popup = null;
        /// <summary>
        /// Group icon location passed to the local and group dialogs; set by SupportImageIcon and
        /// overwritten by the Repository setter when groups are supported.
        /// </summary>
        private string _iconFilePath = "";
        private PhonebookProfile _profile;
        /// <summary>
        /// The profile given to the constructor. CurrentSyncAccount falls back to it when the
        /// chosen account carries no device profile of its own.
        /// </summary>
        private PhonebookProfile _orignalProfile; //For multi-google-account
        /// <summary>
        /// True only during a multi-member delete; while set, the CurrentMember setter ignores
        /// assignments so the selection cannot move as rows disappear.
        /// </summary>
        private bool _isMultipleDeleting = false;
        private bool _IsAllChecked = false;
        /// <summary>
        /// Number of rows that passed the filter on the last view refresh.
        /// </summary>
        private int _currentItemVMCount = 0;
        /// <summary>
        /// Filtered, sorted copy for the UI; the repository's groupList stays the list that is
        /// edited.
        /// </summary>
        private PhoneBookGroupItems _groupList = null;
        /// <summary>
        /// Set by InitializeCurrentSyncAccount so that its CurrentSyncAccount assignment skips the
        /// default-group, group-list and view refresh; the Repository setter performs those steps
        /// itself right afterwards.
        /// </summary>
        private bool _blockSyncAccountChangedRefresh = false;
        private bool _supportImageIcon = false;
        /// <summary>
        /// WM shortcut settings exposed by the properties below and handed to the shared edit
        /// dialog.
        /// </summary>
        private WMShortcutData _wmShortcutData = new WMShortcutData();
        /// <summary>
        /// The single default group chosen by InitializeDefaultGroup. Contacts without a group
        /// receive a clone of it, and members of a deleted group fall back to it.
        /// </summary>
        private PhoneBookGroupItem _defaultGroup;

        /// <summary>
        /// Reserve subtracted from the device's contact limit in EnableAddition; zero means no
        /// reserve. The group field below does the same for group limits.
        /// </summary>
        private int _twophonemodeLeastNumber = PhonebookItem.TwoPhoneMode_OtherLeastNumber;
        private int _twophonemodeGroupLeastNumber = PhoneBookGroupItem.TwoPhoneMode_OtherLeastNumber;

        /// <summary>
        /// When true, members moved to or left in the default group get explicit match records, and
        /// its count is taken from those records instead of UpdateDefaultGroupNumber.
        /// </summary>
        private bool _isBusinessMode = false;
        #endregion Private Fields



        #region Command
        private RelayCommand _addGroupCommand;
        private RelayCommand _editGroupCommand;
        private RelayCommand _deleteGroupCommand;
        private RelayCommand _popupGroupListCommand;
        private RelayCommand _selectAllCommand;
        #endregion

        #region Properties

        /// <summary>
        /// for UI binding
        /// </summary>
        public ObservableCollection<PhonebookItemViewModel> ItemVMs
        {
            get
            {
                // The rows bound to the list control; the collection view over it applies Filter.
                return _itemVMs;
            }
            set
            {
                // A null assignment stores null and attaches nothing; OnDispose uses this after
                // detaching the handler itself.
                _itemVMs = value;
                if (_itemVMs != null)
                {
                    this.OnPropertyChanged("ItemVMs");

                    // Removing before adding keeps the handler attached exactly once when the same
                    // collection is assigned again. A collection constructed from a list raises no
                    // CollectionChanged for its initial items, so a rebuilt collection does not
                    // re-add its contacts to dataList.
                    _itemVMs.CollectionChanged -= OnCollectionChanged;
                    _itemVMs.CollectionChanged += OnCollectionChanged;
                }
            }
        }

        /// <summary>
        /// for UI binding
        /// </summary>
        public PhonebookProfile Profile
        {
            get { return _profile; }
            set
            {
                // No change notification is raised here; bindings that read Profile members see
                // the new profile only when something else raises a change.
                _profile = value;
            }
        }

        /// <summary>
        /// When true, CurrentMember still changes but no change notification is sent, so bound
        /// selection in the UI is left as it is.
        /// </summary>
        public bool BlockChangeCurrentMember
        {
            get;
            set;
        }

        /// <summary>
        /// for UI binding
        /// </summary>
        public PhonebookItemViewModel CurrentMember
        {
            get { return _currentMember; }
            set
            {
                // Reassigning the same row is ignored, and during a multi-member delete every
                // assignment is ignored.
                if (value != _currentMember && _isMultipleDeleting == false)
                {
                    _currentMember = value;
                    if (!BlockChangeCurrentMember)
                        OnPropertyChanged("CurrentMember");
                }
            }
        }

        /// <summary>
        /// for UI binding
        /// </summary>
        public ObservableCollection<PhonebookItemViewModel> CurrentMembers
        {
            get
            {
                // Lazy creation is the only place the selection handler is attached here; a
                // collection given to the setter, or one created directly in SelectAllMember or
                // DeleteMemberData, gets no handler from this class.
                if (_currentMembers == null)
                {
                    _currentMembers = new ObservableCollection<PhonebookItemViewModel>();
                    _currentMembers.CollectionChanged += this.CurrentMembersChangedEventHandler;
                }
                return _currentMembers;
            }
            set
            {
                // The old collection keeps its handler and the new one gets none.
                _currentMembers = value;
                OnPropertyChanged("CurrentMembers");
            }
        }

        /// <summary>
        /// for UI binding
        /// </summary>
        public bool IsAllChecked
        {
            get
            {
                return _IsAllChecked;
            }
            set
            {
                _IsAllChecked = value;

                // IsItemActing lets callers change the flag without selecting or unselecting rows;
                // RefreshItemVMs relies on this to reset the checkbox while rebuilding the list.
                if (IsItemActing == false)
                {
                    if (_IsAllChecked == true)
                    {
                        //check all member only current member count 2
                        SelectAllMember();

                        // With a single row, the current member is checked directly after
                        // SelectAllMember has run.
                        if (ItemVMs.Count == 1)
                            CurrentMember.ItemChecked = true;
                    }
                    else
                    {
                        //uncheck
                        UnselectAllMember();
                    }
                }

                // The notification is raised even when IsItemActing suppressed the selection
                // change.
                OnPropertyChanged("IsAllChecked");
            }
        }

        public int CurrentItemVMCount
        {
            // Count of visible rows shown by the UI; recomputed after each view refresh and search
            // change.
            get { return _currentItemVMCount; }
            set
            {
                _currentItemVMCount = value;
                OnPropertyChanged("CurrentItemVMCount");
            }
        }

        /// <summary>
        /// if performing to check all items, value to perform 'OneMoreSelectedEventHandler' method is true
        /// </summary>
        public bool IsItemActing { get; set; }

        /// <summary>
        /// When true, adding or deleting members raises ChangeAddItemButtonState, and the flag is
        /// passed on to the shared edit dialog.
        /// </summary>
        public bool IsDevice { get; set; }

        /// <summary>
        /// 현재 선택된 멤버들 Collection변경시 호출됨.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentMembersChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Ignored while IsItemActing is set, so bulk check changes do not feed back into
            // ItemChecked.
            if (IsItemActing == true) return;
            // Members leaving the selection are unchecked and members entering it are checked,
            // which keeps ItemChecked in step with CurrentMembers.
            if (e.OldItems != null)
            {
                foreach (PhonebookItemViewModel old_item in e.OldItems)
                {
                    old_item.ItemChecked = false;
                }
            }

            // The two-member case runs when the second member is added, checking the first one
            // again as well.
            if (e.NewItems != null && CurrentMembers.Count > 0)
            {
                //ItemsSource ListView에서 check표시가 sync 되지 않아 예외처리 추가 ( 한개만 있을때 에러 발생 )
                if (CurrentMembers.Count == 2)
                {
                    CurrentMembers[0].ItemChecked = true;
                }

                foreach (PhonebookItemViewModel	new_item in e.NewItems)
                {
                    new_item.ItemChecked = true;
                }
            }
            else if(e.Action == NotifyCollectionChangedAction.Remove && CurrentMembers.Count == 1 && CurrentMember != null)
            {
                CurrentMember.ItemChecked = false;
            }
        }
        
        /// <summary>
        /// for UI binding
        /// </summary>
        public PhoneBookGroupItems GroupList
        {
            get
            {
                return _groupList;
            }
            set
            {
                // The stored list is whatever GetValidGroupListClone returns for the assigned
                // list, so callers can keep passing the repository's groupList here.
                this._groupList = GetValidGroupListClone(value);
                OnPropertyChanged("GroupList");
            }
        }

        /// <summary>
        /// Devuide group list by sync account
        /// </summary>
        /// <param name="groups"></param>
        /// <returns></returns>
        internal PhoneBookGroupItems GetValidGroupListClone(PhoneBookGroupItems groups)
        {
            PhoneBookGroupItems validGroups = null;
            // With per-account groups and an account chosen, only groups whose SyncAccountName
            // equals the account name are kept, and the kept entries are the same group objects.
            // Otherwise the whole list is cloned. Either result is then sorted with Sort(false)
            // before being returned.
            if (Profile.IsAccountGroupSeperated &&  CurrentSyncAccount != null)
            {
                validGroups = new PhoneBookGroupItems();
                foreach (PhoneBookGroupItem group in groups)
                {
                    if (group.SyncAccountName == CurrentSyncAccount.Name)
                    {
                        validGroups.Add(group);
                    }
                }
            }
            else
                validGroups = groups.Clone() as PhoneBookGroupItems;

            validGroups.Sort(false);
            return validGroups;
        }

        /// <summary>
        /// for UI binding
        /// </summary>
        public PhoneBookGroupItem CurrentGroup
        {
            get
            {
                return this._currentGroup;
            }
            set
            {
                // A locked group empties ItemVMs and stops. Clear raises a Reset with no OldItems,
                // so OnCollectionChanged leaves dataList intact. An empty ItemVMs is rebuilt from
                // the repository; otherwise only the filter is rerun. Setting null rebuilds only
                // when ItemVMs exists and is empty.
                this._currentGroup = value;

                if (_currentGroup != null)
                {
                    if (_currentGroup.IsLock)
                    {
                        WidgetEventAgent.MessageBoxPopup(this, "비밀그룹은 멤버를 열람할수 없습니다");
                        this.ItemVMs.Clear();
                        return;
                    }

                    if (this.ItemVMs.Count == 0) // phonebook update
                        RefreshItemVMs();
                    else
                        RefreshView();
                }
                else
                {
                    if (ItemVMs != null && ItemVMs.Count == 0) // phonebook update
                        RefreshItemVMs();
                }
            }
        }

        /// <summary>
        /// for UI binding
        /// </summary>
        public PhoneBookData Repository
        {
            get
            {
                return _repository;
            }
            set
            {
                // The display name is fixed on every repository assignment, before anything else
                // is set up.
                DisplayName = Res.SCH_PC;
                _repository = value;
                if (_profile != null)
                {
                    // Group support and icon path come from the profile in force at assignment
                    // time, before CurrentSyncAccount may swap it.
                    _repository.SupportGroup = _profile.IsGroupSupported;
                    if (_profile.IsGroupSupported)
                    {
                        _iconFilePath = _profile.GroupIconPath;
                    }
                }

                _repository.dataList.Sort(true);

                // A Local view style is not kept once a repository is assigned; the view moves to
                // Device and, through the ViewType setter, clears CurrentGroup.
                if (ViewType == WidgetListViewStyle.Local)
                    ViewType = WidgetListViewStyle.Device;

                // Order matters: the account is chosen before InitializeDefaultGroup, which
                // matches groups to the current account, and InitializeDefaultGroup runs before
                // ValidateItemVMs, which gives group-less contacts a clone of _defaultGroup. Only
                // then are rows and the group list rebuilt.
                InitializeCurrentSyncAccount(CurrentSyncAccount);

                //네이버나 MNS 계정에는 그룹추가가 될 수 있어 default그룹 명칭변경이 어쩔수 없으니 여기서도 함.
                InitializeDefaultGroup();
                ValidateItemVMs();

                RefreshItemVMs();
                RefreshGroupList();
            }
        }

        private void InitializeCurrentSyncAccount(SyncAccountInfo oldSyncAccount)
        {
            // Keeps the previously chosen account when the new repository has one with the same
            // name, otherwise falls back to the first account; with no accounts the current
            // selection is left alone.
            if (Repository == null)
            {
                return;
            }

            if (_repository.syncAccountList.Count > 0)
            {
                // Blocks the CurrentSyncAccount setter's own refresh because the Repository setter
                // refreshes groups and rows right after this call.
                _blockSyncAccountChangedRefresh = true;
                string oldSyncAccountName = oldSyncAccount == null ? null : oldSyncAccount.Name;
                bool found = false;
                if (oldSyncAccountName != null)
                {
                    // The loop does not stop at the first hit, so with duplicate names the last
                    // matching account wins.
                    foreach (SyncAccountInfo syncAccount in _repository.syncAccountList)
                    {
                        if (syncAccount.Name == oldSyncAccountName)
                        {
                            CurrentSyncAccount = syncAccount;
                            found = true;
                        }
                    }
                }

                // A null old account, or one missing from the new list, selects the first account.
                if (!found)
                    CurrentSyncAccount = _repository.syncAccountList[0];

                _blockSyncAccountChangedRefresh = false;
            }
        }


        /// <summary>
        /// SyncProfile을 선택함을 보여주는 SyncAccountInfo
        /// for UI binding
        /// </summary>
        public SyncAccountInfo CurrentSyncAccount
        {
            get
            {
                return _currentSyncAccount;
            }
            set
            {
                // Assigning the same account does nothing at all, including no profile switch or
                // refresh.
                if (_currentSyncAccount == value)
                    return;

                // if repo count > 0, ignore null
                if (_repository.syncAccountList.Count > 0 && value == null)
                    return;

                // The account's own device profile replaces Profile, changing group support,
                // templates and limits read later; an account without one restores the
                // constructor's profile, and with neither the profile stays as it is.
                if (value != null && value.DeviceProfile != null)
                {
                    //원본 repository의 SyncAccountInfo에 Profile정보가 들어 있음. 없는 경우는 원본 save-restore를 했을 경우.
                    Profile = new PhonebookProfile(value.DeviceProfile, null);
                }
                else if(_orignalProfile != null)
                {
                    // 원본 repository의 SyncAccountInfo에 해당 Profile이 없는 경우.. stand-alone
                    Profile = _orignalProfile;
                }
                
                _currentSyncAccount = value;
                this.OnPropertyChanged("CurrentSyncAccount");

                // IsGroupEditEnabled depends on the account, so its binding is refreshed too.
                this.OnPropertyChanged("IsGroupEditEnabled");

                // Changing accounts always clears checks, since checked members of the old account
                // would be hidden by Filter.
                UnselectAllMember();

                if (_blockSyncAccountChangedRefresh == false)
                {
                    InitializeDefaultGroup();//네이버나 MNS 계정에는 그룹추가가 될 수 있어 default그룹 명칭변경이 어쩔수 없으니 여기서도 함.
                    RefreshGroupList();
                    this.RefreshView();
                }
            }
        }

        /// <summary>
        /// 그룹을 선택한 후 해당 그룹멤버만 걸러 낸다.
        /// </summary>
        /// <param name="obj">WidgetListItemViewModel</param>
        /// <returns></returns>
        private bool Filter(object obj)
        {
            // Called by the collection view for each row on every Refresh. ViewedCurrentItem is
            // cleared first and set only when the row passes, so GetCurrentItemVMCount and
            // SelectAllMember see exactly the rows the last refresh showed. Checks run in order:
            // account, search text, locked groups outside group view, then current group.
            PhonebookItemViewModel itemVM = obj as PhonebookItemViewModel;
            itemVM.ViewedCurrentItem = false;

            // Rows are hidden only when an account is selected and the row's account name differs.
            if (_currentSyncAccount != null && itemVM.SyncAccountName != _currentSyncAccount.Name)
                return false;

            if (string.IsNullOrEmpty(this.SearchStr) == false)
            {
                if (this.CheckItemSearch(itemVM) == false)
                {
                    return false;
                }
            }

            // LOCK Group이 포함된 경우 보여지지 않게 변경
            if (ViewType != WidgetListViewStyle.Group
                && itemVM.PhonebookItem != null
                && itemVM.PhonebookItem.Groups != null
                && itemVM.PhonebookItem.Groups.Count > 0
                )
            {
                // Outside group view, a member of any locked group is hidden; in group view the
                // current-group check below applies instead.
                foreach (PhoneBookGroupItem group in itemVM.PhonebookItem.Groups)
                {
                    if (group.IsLock)
                        return false;
                }
            }

            // Group 선택시 현재 그룹과 관련된 멤버만 보여줌
            if (ViewType == WidgetListViewStyle.Group
                && itemVM.Groups.Length > 0
                )
            {
                // Groups is a ';'-separated list of names compared with CurrentGroup.ValidName;
                // for example "Family;Work" matches a current group whose ValidName is "Work". A
                // row with an empty Groups string skips this check and stays visible, and a null
                // CurrentGroup hides every row that has groups.
                string[] groups = itemVM.Groups.Split(';');

                bool isMatched = false;
                foreach (string str in groups)
                {
                    if (CurrentGroup != null && str == CurrentGroup.ValidName)
                        isMatched = true;
                }
                if (!isMatched)
                    return false;
            }

            itemVM.ViewedCurrentItem = true;
            return true;
        }

        public WidgetListViewStyle ViewType
        {
            get
            {
                return this._viewType;
            }
            set
            {
                // Entering group view selects _defaultGroup, or the first repository group if
                // there is none, only when no group is selected yet; leaving it clears
                // CurrentGroup. The last checked member is remembered, all checks are cleared, the
                // view is refreshed and that member is restored as CurrentMember.
                if (_viewType != value)
                {
                    _viewType = value;

                    if (ViewType == WidgetListViewStyle.Group)
                    {
                        if(this.CurrentGroup == null
                            && _repository.groupList != null
                            && _repository.groupList.Count > 0)
                        {
                            if (_defaultGroup != null)
                                CurrentGroup = _defaultGroup;
                            else
                                CurrentGroup = _repository.groupList[0];
                        }
                    }
                    else
                        this.CurrentGroup = null;

                    PhonebookItemViewModel lastSelectedMember = null;
                    if (_currentMembers != null && _currentMembers.Count > 0)
                    {
                        lastSelectedMember = _currentMembers.Last();
                        UnselectAllMember();
                    }

                    RefreshView();

                    if (lastSelectedMember != null)
                    {
                        CurrentMember = lastSelectedMember;
                        delegateSetSelectedItem delegateInvoker = new delegateSetSelectedItem(SetFocusedItem);
                        // Focus is posted to the dispatcher so SetFocusedItem runs after the
                        // current handler finishes rather than in the middle of the refresh.
                        Dispatcher.CurrentDispatcher.BeginInvoke(delegateInvoker, DispatcherPriority.Normal, new object[] { CurrentMember });
                    }

                    // The notification is raised last, after group, selection and view have been
                    // updated.
                    OnPropertyChanged("ViewType");
                }
            }
        }

        public string SearchStr
        {
            get
            {
                return this._searchStr;
            }
            set
            {
                // Each change reruns Filter over every row and recounts visible rows; an empty
                // string turns the search check off.
                _searchStr = value;
                GetCollectionView().Refresh();
                CurrentItemVMCount = GetCurrentItemVMCount();
            }
        }

        public bool IsDataChanged //for send dirty flag
        {
            get
            {
                return this._isdatachanged;
            }
            set
            {
                // Only a real change raises ChangeIsDataChanged and the property notification, so
                // repeated true assignments fire once until the flag is set back to false.
                if (this._isdatachanged != value)
                {
                    this._isdatachanged = value;
                    this.SetDataChanged();
                    this.OnPropertyChanged("IsDataChanged");
                }
            }
        }

        public string TabName { get; set; }

        /// <summary>
        /// Read straight from Profile, so it follows the profile of the current account.
        /// </summary>
        public bool SupportGroupImage
        {
            get
            {
                return Profile.IsSupportPhotoGroup;
            }
        }

        public string IconFilePath
        {
            get { return _iconFilePath; }
        }

        /// <summary>
        /// Characters allowed in numbers, taken from the current profile's DialChar.
        /// </summary>
        public string ValidTelChars
        {
            get
            {
                return this.Profile.DialChar;
            }
        }

        public bool SupportCalendarLeaf { get; set; }

        public bool SupportImageIcon
        {
            get
            {
                return this._supportImageIcon;
            }
            set
            {
                // The icon path becomes a fixed marker string or empty; the Repository setter
                // later replaces it with the profile's GroupIconPath when groups are supported.
                this._supportImageIcon = value;
                if (value == true)
                    this._iconFilePath = "icon support";
                else
                    this._iconFilePath = "";
            }
        }

        /// <summary>
        /// Without a device profile this flag alone decides EnableAddition, and DeleteMemberData
        /// refuses to delete while it is set.
        /// </summary>
        public bool AllBlockAddnDelete { get; set; }

        /// <summary>
        /// if true, an user can add a new phonebook item.
        /// </summary>
        public bool EnableAddition
        {
            get
            {
                // Without a device profile addition depends only on AllBlockAddnDelete; without
                // repository data it is allowed.
                if (this._deviceProfile == null)
                {
                    if (AllBlockAddnDelete)
                        return false;
                    else
                        return true;
                }

                if (this._repository == null || this._repository.dataList == null)
                    return true;

                DataFieldInfo phonebookNumber = null;

                // A missing or non-numeric field value becomes int.MaxValue, so the limit
                // comparison effectively never blocks; a value of -1 allows addition
                // unconditionally.
                phonebookNumber = _deviceProfile.GetFieldInfo(327689);

                int totalCount = 0;
                if (phonebookNumber == null || !int.TryParse(phonebookNumber.value, out totalCount))
                {
                    totalCount = int.MaxValue;
                }

                if (totalCount != -1)
                {
                    // With a reserve, the limit is lowered by it: a limit of 500 and a reserve of
                    // 100 block addition once dataList holds 400 contacts, while with no reserve
                    // addition is blocked at 500.
                    if (TwoPhoneModeLeastNumber != 0)
                    {
                        if (totalCount - TwoPhoneModeLeastNumber <= _repository.dataList.Count)
                            return false;
                        else
                            return true;
                    }
                    else
                    {
                        if (totalCount <= _repository.dataList.Count)
                            return false;
                        else
                            return true;
                    }
                }
                else
                {
                    return true;
                }
            }
        }

        public int TwoPhoneModeLeastNumber
        {
            get { return _twophonemodeLeastNumber; }
            set
            {
                // Zero clears the reserve; any other value is raised to at least
                // PhonebookItem.TwoPhoneMode_OtherLeastNumber, so a value below that floor becomes
                // the floor and larger values are kept.
                if (value == 0)
                    _twophonemodeLeastNumber = 0;
                else
                {
                    if (value <= PhonebookItem.TwoPhoneMode_OtherLeastNumber)
                        _twophonemodeLeastNumber = PhonebookItem.TwoPhoneMode_OtherLeastNumber;
                    else
                        _twophonemodeLeastNumber = value;
                }
            }
        }

        /// <summary>
        /// if true, an user can add a new phonebook group
        /// </summary>
        public bool EnableGroupAddition
        {
            get
            {
                // Same scheme as EnableAddition but counted against groupList: no device profile
                // or no field allows addition, -1 means no limit, and the group reserve lowers the
                // limit before comparing. For example, a limit of 30 with a reserve of 10 blocks
                // addition at 20 groups.
                if (this._deviceProfile == null)
                {
                    return true;
                }

                DataFieldInfo groupTotalCountField = null;


                groupTotalCountField = _deviceProfile.GetFieldInfo(327764);
                if (groupTotalCountField == null)
                    return true;

                int totalGroupCount = int.Parse(groupTotalCountField.value);

                if (totalGroupCount != -1)
                {
                    if (TwoPhoneModeGroupLeastNumber != 0)
                    {
                        if (totalGroupCount - TwoPhoneModeGroupLeastNumber <= _repository.groupList.Count)
                            return false;
                        else
                            return true;
                    }
                    else
                    {
                        if (totalGroupCount <= _repository.groupList.Count)
                            return false;
                        else
                            return true;
                    }
                }
                else
                {
                    return true;
                }
            }
        }

        public bool IsGroupEditEnabled
        {
            get
            {
                // Groups can always be edited unless groups are split per account; then only the
                // local account's groups can be edited, and no account means no editing.
                if (Profile.IsAccountGroupSeperated == false)
                    return true;

                return CurrentSyncAccount != null && CurrentSyncAccount.IsLocal;
            }
        }

        public int TwoPhoneModeGroupLeastNumber
        {
            get { return this._twophonemodeGroupLeastNumber; }
            set
            {
                // The floor comes from a device field when it holds a value, else from
                // PhoneBookGroupItem.TwoPhoneMode_OtherLeastNumber. Zero clears the reserve and
                // smaller non-zero values are raised to the floor: with a floor of 5, assigning 3
                // stores 5 and assigning 8 stores 8.
                DataFieldInfo phoneGroupMemoLimit = _deviceProfile.GetFieldInfo(327694);

                int otherleastnumber = PhoneBookGroupItem.TwoPhoneMode_OtherLeastNumber;

                if (phoneGroupMemoLimit != null && phoneGroupMemoLimit.value != "")
                {
                    otherleastnumber = int.Parse(phoneGroupMemoLimit.value);
                }

                if (value == 0)
                    this._twophonemodeGroupLeastNumber = 0;
                else
                {
                    if (value <= otherleastnumber)
                        this._twophonemodeGroupLeastNumber = otherleastnumber;
                    else
                        this._twophonemodeGroupLeastNumber = value;
                }
            }
        }

        /// <summary>
        /// if true, phonebook related group will be shown.
        /// </summary>        
        public bool IsBusinessMode
        {
            // Read by SetPhoneGroupMember, RefreshGroupCounter, MoveGroupMembers,
            // DeleteIncludedGroups and PopupEditWindow to decide how default-group membership is
            // recorded.
            get { return _isBusinessMode; }
            set { _isBusinessMode = value; }
        }

        #region WM shortcut

        public bool GetWMShortcutSupport
        {
            get
            {
                // These properties only forward to _wmShortcutData, which PopupEditWindow hands to
                // the shared edit dialog.
                return _wmShortcutData.GetWMShortcutSupport;
            }
            set
            {
                _wmShortcutData.GetWMShortcutSupport = value;
            }
        }

        public int WMShortcutMinValue
        {
            get
            {
                return _wmShortcutData.WMShortcutMinValue;
            }
            set
            {
                _wmShortcutData.WMShortcutMinValue = value;
            }
        }

        public int WMShortcutMaxValue
        {
            get
            {
                return _wmShortcutData.WMShortcutMaxValue;
            }
            set
            {
                _wmShortcutData.WMShortcutMaxValue = value;
            }
        }

        public string WMShortcutLimit
        {
            get
            {
                return _wmShortcutData.WMShortcutLimit;
            }
            set
            {
                _wmShortcutData.WMShortcutLimit = value;
            }
        }

        #endregion

        #endregion

        #region Command Property
        public ICommand AddGroupCommand
        {
            get
            {
                // Each command is created on first access and reused; its can-execute predicate
                // always returns true, so the command itself never disables its control.
                if (_addGroupCommand == null)
                    _addGroupCommand = new RelayCommand(param => AddGroupData(), param => true);
                return _addGroupCommand;
            }
        }

        public ICommand EditGroupCommnad
        {
            get
            {
                // Runs EditGroupData, which refuses default and locked groups with a message.
                if (_editGroupCommand == null)
                    _editGroupCommand = new RelayCommand(param => EditGroupData(), param => true);
                return _editGroupCommand;
            }
        }

        public ICommand DeleteGroupCommand
        {
            get
            {
                if (_deleteGroupCommand == null)
                    _deleteGroupCommand = new RelayCommand(param => DeleteGroupData(), param => true);
                return _deleteGroupCommand;
            }
        }

        public ICommand PopupGroupListCommand
        {
            get
            {
                // Opens the combined group dialog, whose add, update and delete lists are merged
                // in PopupGroupListWindow.
                if (_popupGroupListCommand == null)
                    _popupGroupListCommand = new RelayCommand(param => PopupGroupListWindow(), param => true);
                return _popupGroupListCommand;
            }
        }

        public ICommand SelecteAllCommand
        {
            get
            {
                // Checks every visible row of the current account through SelectAllMember.
                if (_selectAllCommand == null)
                    _selectAllCommand = new RelayCommand(param => SelectAllMember(), param => true);
                return _selectAllCommand;
            }
        }
        #endregion

        public PhonebookListViewModel()
        {
            Log("PhonebookListViewModel");
        }

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from non-DEBUG builds; even when
        /// called it only loads data while running inside a designer.
        /// </summary>
        [Conditional("DEBUG")]
        private void LoadDesignTimeData()
        {
            //디자인타임에서 데이터 출력
            if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
            {
                string test = @"C:\temp\mockdata_phonebook.SPB";

                StreamCrypto sc = null;
                // The sample file's header is read and its XML payload deserialized into a
                // PhoneBookData, which becomes the repository without running the Repository
                // setter's setup.
                sc = new StreamCrypto(test);
                sc.Initialize();
                sc.GetHeaderData();
                XmlSerializer ser = new XmlSerializer(typeof(PhoneBookData), "CalleVex.Common.Data");
                PhoneBookData pbook = (PhoneBookData)ser.Deserialize(sc.LoadStream());
                sc.Close();
                _repository = pbook;
                RefreshItemVMs();
            }
        }

        public PhonebookListViewModel(PhonebookProfile profile)
            : this()
        {
            // The same profile is kept as _orignalProfile so CurrentSyncAccount can return to it;
            // the list has no data until Repository is assigned.
            Profile = profile;
            _orignalProfile = profile;
            IsItemActing = false;
        }

        /// <summary>
        /// Update Group list data source
        /// </summary>
        public void RefreshGroupList()
        {
            // The GroupList setter stores a filtered, sorted copy, and member counts are then
            // recomputed on the repository's groups.
            GroupList = _repository.groupList;
            RefreshGroupCounter();
        }

        public PhoneBookGroupItem CreateDefaultGroup()
        {
            Log("");
            // Under per-account groups the new default group is tagged with the current account,
            // so GetValidGroupListClone keeps it in the visible list.
            PhoneBookGroupItem group = PhoneBookGroupItem.CreateDefaultGroup(String.Empty);

            if (Profile.IsAccountGroupSeperated && CurrentSyncAccount != null)
            {
                group.SyncAccountName = CurrentSyncAccount.Name;
            }

            return group;
        }

        /// <summary>
        /// Validate item list when intializing
        /// </summary>
        private void ValidateItemVMs()
        {
            // Runs on each repository assignment, after InitializeDefaultGroup. Allowed number
            // types come from the profile, with each '-' in an element name turned into '.', so
            // "a-b" is listed as "a.b" before comparing with the strings
            // TelNumbers.ConvertTypeToString returns.
            if (_repository == null || _repository.groupList == null || _repository.matchList == null || _repository.dataList == null)
                return;

            // Check invalid Enumerations.
            List<string> enumtypes = new List<string>();
            string chItem = "";


            if (Profile != null)
            {
                EnumInfo phoneType = null;
                Profile.GetRepeatEnumInfo(out enumtypes, out phoneType);
                if (phoneType != null)
                {
                    foreach (EnumElement element in phoneType.elements)
                    {
                        if (element != null && element.name != null)
                        {
                            chItem = element.name;
                            chItem = chItem.Replace("-", ".");
                            enumtypes.Add(chItem);
                        }
                    }
                }
            }

            foreach (PhonebookItem item in _repository.dataList)
            {
                // Change flags are reset so that only edits made after loading mark contacts as
                // changed.
                item.bItemChanged = false;

                // With groups supported, every contact ends up in at least one group; a null or
                // empty list receives a clone of _defaultGroup.
                if (Profile.IsGroupSupported)
                {
                    if (item.Groups == null)
                        item.Groups = new PhoneBookGroupItems();

                    if (item.Groups.Count == 0)
                    {
                        item.Groups.Add(_defaultGroup.Clone() as PhoneBookGroupItem);
                    }
                }

                // Icon-type photos get a thumbnail path built from the photo data.
                if (item.Photo_Type == PhonebookItem.Photo_Icon && item.Photo != null)
                {
                    item.ThumbNailPath = PhoneIconParser.MakeIconPath(item.Photo);
                }

                if (Profile != null)
                {
                    // Any number whose type name is not in the allowed list is retyped as OTHER.
                    for (int i = 0; i < item.GetNumCount(); i++)
                    {
                        //SIM모드에서 리스트 데이타에 없는 경우 표시가 불가하여
                        //임시로 강제로 프로파일에서 정한 것으로 바꾸도록 변경
                        if (!enumtypes.Contains(TelNumbers.ConvertTypeToString(item.TelNum[i].TelType)))
                        {
                            item.TelNum[i].TelType = TelNumbers.TEL_TYPE.OTHER;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Find default group among groups and make sure to assigh it and shows separately
        /// </summary>
        private void InitializeDefaultGroup()
        {
            // Scans groupList once. The first default-flagged group that belongs to the current
            // account, or any default group when groups are not split per account, becomes
            // _defaultGroup; any default-flagged group seen after one has been chosen is queued in
            // newgroupList for removal. A non-default group already using the default name gets
            // "1" appended, so only one group shows that name.
            if (Profile.IsGroupSupported == false)
                return;

            if (_repository == null || _repository.groupList == null || _repository.matchList == null || _repository.dataList == null)
                return;

            // Reset so a default group chosen for an earlier repository or account is not reused.
            _defaultGroup = null;
            
            PhoneBookGroupItems newgroupList = new PhoneBookGroupItems();
            PhoneBookGroupItem lastGroupitem = null;
            // Device에서 지정한 DefaultGroup을 찾아내고 동명 이인 체크 (동명 이인은 다행히 없음)
            foreach (PhoneBookGroupItem group in _repository.groupList)
            {
                // device의 default group 맞음
                if (group.Attribute != null && group.IsDefault )
                {
                    if (_defaultGroup == null)
                    {
                        //1조건)다중계정지원안함
                        //or계정이 (계정기본값외)선택되었고 차단된 아이콘을 선택하지 않고 default group명칭이 나와야 함.
                        //중 하나를 해당하는 경우
                        if(Profile.IsAccountGroupSeperated == false
                            || (CurrentSyncAccount != null && CurrentSyncAccount.Name == group.SyncAccountName)
                            )
                        {
                            // The chosen group takes the standard default name when groups are not
                            // split per account or the local account is selected; other accounts
                            // keep the name received from the device.
                            _defaultGroup = group;

                            //1조건)다중계정지원안함or계정이 현재선택 값인 경우
                            //group이름 명칭변경 정책
                            //a)multisync+기본값계정 선택시 device에서 받은 group명으로 보여줌.
                            //b)multisync+그외계정선택시 default group명칭으로 보여줌.
                            //c)none-multisync시 default group명칭으로 보여줌.
                            if (Profile.IsAccountGroupSeperated == false
                                || CurrentSyncAccount.IsLocal == true)
                                _defaultGroup.GroupName = PhoneBookGroupItem.DefaultGroupName;
                        }
                    }
                    else
                        newgroupList.Add(group);
                }
                else if (group.GroupName == PhoneBookGroupItem.DefaultGroupName)
                    group.GroupName = group.GroupName + "1";

                //for UI
                if (Profile.IsAccountGroupSeperated && CurrentSyncAccount != null && CurrentSyncAccount.Name == group.SyncAccountName && CurrentSyncAccount.IsLocal == false)
                {
                    // Remembers the last non-local group of the current account in list order; it
                    // becomes the default group when no default-flagged group qualifies.
                    lastGroupitem = group;
                }

                if (group.PhotoType == PhonebookItem.Photo_Icon && group.Photo != null)
                {
                    // Group icon photos get a local path, as contact thumbnails do in
                    // ValidateItemVMs.
                    group.PhotoLocalPath = PhoneIconParser.MakeIconPath(group.Photo);
                }
            }

            // 동명 이인 체크 (동명 이인은 다행히 없음)
            if (newgroupList.Count > 0)
            {
                // Surplus default groups are removed together with every match record pointing at
                // them, so no contact stays linked to a removed group.
                GroupMatchItems relatedMatchList = new GroupMatchItems();
                foreach (GroupMacthItem match in _repository.matchList)
                {
                    foreach (PhoneBookGroupItem group in newgroupList)
                    {
                        if (match.GROUP_ID == group.RecordID)
                        {
                            relatedMatchList.Add(match);
                            break;
                        }
                    }
                }

                foreach(GroupMacthItem match in relatedMatchList)
                {
                    _repository.matchList.Remove(match);
                }

                foreach (PhoneBookGroupItem group in newgroupList)
                {
                    _repository.groupList.Remove(group);
                }
            }

            // default group 이 없으면 생성
            if (_defaultGroup == null )
            {
                // Fallback order: the last group of the current non-local account, otherwise a
                // newly created default group appended to groupList.
                if (lastGroupitem != null)
                {
                    _defaultGroup = lastGroupitem;
                }
                else
                {
                    _defaultGroup = CreateDefaultGroup();

                    _repository.groupList.Add(_defaultGroup);
                }
            }
        }

        /// <summary>
        /// Re-counting the number of members in each group
        /// </summary>
        private void RefreshGroupCounter()
        {
            // Each group's count is the number of match records for its RecordID. Outside business
            // mode the default group's count is then replaced by UpdateDefaultGroupNumber, which
            // counts contacts without match records instead.
            foreach (PhoneBookGroupItem group in _repository.groupList)
            {
                group.memberNumber = _repository.matchList.GetPhonebookCount(group.RecordID);
            }
            if (!IsBusinessMode)
                SetPhoneGroupMember(_defaultGroup);
        }

        /// <summary>
        /// Phonebook item view models 생성 논리
        /// </summary>
        public void RefreshItemVMs()
        {
            // -1 means no explicit record to reselect; the last checked member, if any, is
            // reselected instead.
            RefreshItemVMs(-1);
        }

        private void RefreshItemVMs(int selectedItemRecordID)
        {
            // Without a repository or its dataList the existing rows are kept unchanged.
            if (_repository == null || _repository.dataList == null)
            {
                return;
            }

            Log(string.Format("items.Count({0}), groups.Count({1}), matchItem.Count({2})", 
                _repository.dataList.Count, 
                _repository.groupList == null ? 0 : _repository.groupList.Count,
                _repository.matchList == null ? 0 : _repository.matchList.Count));

            List<PhonebookItemViewModel> itemList = new List<PhonebookItemViewModel>();
            
            // Per-account counts are reset and recounted from dataList while the rows are rebuilt.
            if (Profile.IsAccountGroupSeperated)
            {
                _repository.syncAccountList.ResetCount();
            }

            // 멤버별 아이템VM 생성
            foreach (PhonebookItem item in _repository.dataList )
            {
                if (Profile.IsMultipleAccountSupport)
                {
                    SyncAccountInfo syncAccount = _repository.syncAccountList.Find(item.SyncAccountName);
                    if (syncAccount != null)
                        syncAccount.Count++;
                }

                // Contacts belonging to a locked group get no row, so they never appear in the
                // list.
                if (item.IsLockGroupMember == false)
                {
                    PhonebookItemViewModel itemVM = new PhonebookItemViewModel(this, item, Profile.IsSupportDisplayName);
                    itemVM.PropertyChanged += OnPhonebookItemViewModelPropertyChanged;
                    itemList.Add(itemVM);
                }

            }
            PhonebookItemViewModel lastViewedMemberInPreviousGroup = null;
            // The last checked member's RecordID is kept so the same contact can be reselected in
            // the rebuilt list, and the old selection is cleared since its rows are about to be
            // replaced.
            if (selectedItemRecordID == -1 && _currentMembers != null && _currentMembers.Count > 0)
            {
                lastViewedMemberInPreviousGroup = _currentMembers.Last();
                selectedItemRecordID = lastViewedMemberInPreviousGroup.RecordID;
                CurrentMembers.Clear();
            }

            // IsItemActing stops the IsAllChecked setter from touching row checks while the
            // select-all box is reset.
            IsItemActing = true;
            IsAllChecked = false;
            IsItemActing = false;

            // The setter hooks OnCollectionChanged onto the new collection, so later adds and
            // removes reach dataList.
            ItemVMs = new ObservableCollection<PhonebookItemViewModel>(itemList);


            ICollectionView view = GetCollectionView();
            // The filter is set on the default view of the new collection; each collection has its
            // own default view, so this must be repeated after every rebuild.
            view.Filter = new Predicate<object>(Filter);
            view.Refresh();

            CurrentItemVMCount = GetCurrentItemVMCount();

            if (lastViewedMemberInPreviousGroup != null || selectedItemRecordID != -1)
            {                
                // Reselection is matched by RecordID because the row objects are new; the first
                // match is added to CurrentMembers, made current and focused later through the
                // dispatcher.
                for (int i = 0; i < ItemVMs.Count; ++i)
                {
                    if (ItemVMs[i].RecordID == selectedItemRecordID)
                    {
                        CurrentMembers.Add(ItemVMs[i]);
                        CurrentMember = ItemVMs[i];
                        lastViewedMemberInPreviousGroup = CurrentMember;
                        delegateSetSelectedItem delegateInvoker = new delegateSetSelectedItem(SetFocusedItem);
                        Dispatcher.CurrentDispatcher.BeginInvoke(delegateInvoker, DispatcherPriority.Normal, new object[] { CurrentMember });
                        break;
                    }
                }
            }

            Log("- finished.");
        }

        /// <summary>
        /// check if all members are selected
        /// </summary>
        /// <returns></returns>
        public bool IsAllItemsChecked()
        {
            // All rows count as checked when CurrentMembers holds as many entries as ItemVMs; with
            // one row, CurrentMember.ItemChecked decides. For example, 3 selected of 3 rows gives
            // true and 2 of 3 gives false.
            if (CurrentMembers == null)
                return false;

            if (CurrentMembers.Count == ItemVMs.Count)
            {
                if (CurrentMembers.Count == 1)
                {
                    if (CurrentMember.ItemChecked == true)
                        return true;
                }
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// check if there is any selected member
        /// </summary>
        /// <returns></returns>
        public bool IsOneMoreItemChecked()
        {
            // Two or more selected members count as checked; a single selected member counts only
            // when CurrentMember is checked.
            if (CurrentMembers != null && CurrentMembers.Count > 0)
            {
                if (CurrentMembers.Count == 1)
                {
                    if (CurrentMember.ItemChecked == true)
                        return true;
                }
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 서비스 종료 메소드
        /// </summary>
        public void OnCloseSerivce()
        {
            // Clear raises a Reset with no OldItems, so the repository's dataList keeps its
            // contacts; exceptions while clearing are logged and not rethrown.
            if (ItemVMs != null)
            {
                try
                {
                    ItemVMs.Clear();
                }
                catch (Exception e)
                {
                    this.Log("[PhonebookListViewModel][OnCloseService]" + e.ToString());
                }
            }

            // An edit dialog still open is closed and the guard reset, so a later PopupEditWindow
            // can open again.
            if (this._popup != null)
            {
                this._popup.Close();
                this._popup = null;
            }
        }

        private void SetFocusedItem(PhonebookItemViewModel item)
        {
            // Null items are ignored, which covers a CurrentMember cleared before the posted call
            // runs.
            if (item == null)
            {
                return;
            }
            Log("");
            // Sends a widget-specific event to the active widget carrying the row and this list's
            // DisplayName.
            SetItemEvent Event = new SetItemEvent();

            Event.Destination = WidgetEventDestination.Active;
            Event.EventName = WidgetEventName.WidgetSpecific;
            Event.PeventName = PhonebookEventName.SetFocusedItem;
            Event.Item = item;
            Event.DisplayName = DisplayName;

            WidgetEventAgent.CallEvent(this, Event);
        }

        /// <summary>
        /// Unselect all the member
        /// </summary>
        public void UnselectAllMember()
        {
            // Clears ItemChecked on every row, visible or not, between
            // PasueNotifyCollectionChanged and ResumeNotifyCollectionChaged on CurrentMembers,
            // followed by one Refresh.
            if (_itemVMs == null)
                return;

            Log("");
            NotifyCollectionChangedHelper.PasueNotifyCollectionChanged(this.CurrentMembers);

            foreach (PhonebookItemViewModel item in _itemVMs)
                item.ItemChecked = false;

            NotifyCollectionChangedHelper.ResumeNotifyCollectionChaged(this.CurrentMembers);
            NotifyCollectionChangedHelper.Refresh(this.CurrentMembers);
        }

        /// <summary>
        /// Select the specific members ( Use at recovery selected user lists )
        /// </summary>
        public void SelectSpecificMembers(ObservableCollection<PhonebookItemViewModel> items)
        {
            // The given rows are added to _currentMembers as they are, and the current row with
            // the same RecordID is checked, because the given objects may not be the rows now in
            // ItemVMs.
            if (_itemVMs == null)
                return;

            Log("");
            foreach (PhonebookItemViewModel item in items)
            {
                _currentMembers.Add(item);
                foreach (PhonebookItemViewModel itemVM in _itemVMs)
                {
                    if (item.PhonebookItem.RecordID == itemVM.PhonebookItem.RecordID)
                    {
                        itemVM.ItemChecked = true;
                        break;
                    }
                }

            }
        }

        /// <summary>
        /// Select all the members
        /// </summary>
        public void SelectAllMember()
        {
            // Returns early when the selection already has as many entries as ItemVMs; otherwise
            // it empties the selection and checks each row that the last filter pass showed and
            // that belongs to the current account, between the pause and resume calls on
            // CurrentMembers.
            Log("");

            if (_currentMembers == null)
            {
                // A collection created here gets no selection handler attached.
                _currentMembers = new ObservableCollection<PhonebookItemViewModel>();
            }
            else
            {
                // same count is already checked all-checked so skip it
                if (_currentMembers.Count == _itemVMs.Count)
                    return;

                _currentMembers.Clear();
            }

            NotifyCollectionChangedHelper.PasueNotifyCollectionChanged(CurrentMembers);

            foreach (PhonebookItemViewModel item in _itemVMs)
            {
                if (item.ViewedCurrentItem)
                {
                    if (CurrentSyncAccount == null || CurrentSyncAccount.Name == item.PhonebookItem.SyncAccountName)
                    {
                        item.ItemChecked = true;
                    }
                }
            }

            NotifyCollectionChangedHelper.ResumeNotifyCollectionChaged(CurrentMembers);
            NotifyCollectionChangedHelper.Refresh(CurrentMembers);
        }

        /// <summary>
        /// UI thread외 thread에서 ObserbableCollection 사용엔 문제가 있으므로 반드시
        /// 메인 thread에서 호출되도록 구현.
        /// </summary>
        protected override void OnDispose()
        {
            Log("");
            // The selection is cleared and its handler detached before the field is nulled, so
            // later collection changes cannot reach this view model.
            if (_currentMembers != null)
            {
                _currentMembers.Clear();
                _currentMembers.CollectionChanged -= CurrentMembersChangedEventHandler;
                _currentMembers = null;
            }
            
            if (ItemVMs != null)
            {
                // Each row is disposed, then ItemVMs is emptied, unhooked and set to null; Clear
                // raises a Reset without OldItems, so dataList is not emptied.
                foreach (PhonebookItemViewModel item in ItemVMs)
                {
                    item.Dispose();
                }

                ItemVMs.Clear();
                ItemVMs.CollectionChanged -= OnCollectionChanged;
                ItemVMs = null;
            }
        }
		
        #region Connect PhonebookItemViewModel.Phonebook data and PahonebookItem list. 

        /// <summary>
        /// Mirrors ItemVMs into the repository: each added row gets the property handler and its
        /// contact appended to dataList; each removed row loses the handler and its contact is
        /// removed from dataList. A Reset from Clear carries no items and changes nothing here.
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Log("");
            if (e.NewItems != null && e.NewItems.Count != 0)
                foreach (PhonebookItemViewModel vm in e.NewItems)
                {
                    vm.PropertyChanged += OnPhonebookItemViewModelPropertyChanged;
                    _repository.dataList.Add(vm.PhonebookItem);
                }

            if (e.OldItems != null && e.OldItems.Count != 0)
                foreach (PhonebookItemViewModel vm in e.OldItems)
                {
                    vm.PropertyChanged -= OnPhonebookItemViewModelPropertyChanged;
                    _repository.dataList.Remove(vm.PhonebookItem);
                }
        }

        private void OnPhonebookItemViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An IsSelected change on any row is re-announced as a TotalSelectedSales change on
            // this view model.
            string telNumbers = "IsSelected";
            if (e.PropertyName == telNumbers)
                OnPropertyChanged("TotalSelectedSales");
        }

        #endregion

        #region multiple events
        public event EventHandler ChangeIsDataChanged;
        public void SetDataChanged()
        {
            Log("");
            // The handler is copied to a local before the null check, so an unsubscribe between
            // check and call cannot leave a null delegate to invoke.
            EventHandler handler = ChangeIsDataChanged;
            if (null != handler)
                handler(this, EventArgs.Empty);
        }

        public event EventHandler ChangeAddItemButtonState;
        public void SetAddItemButtonStateChanged()
        {
            Log("");
            // Raised after members are added or deleted when IsDevice is set.
            EventHandler handler = ChangeAddItemButtonState;
            if (null != handler)
                handler(this, EventArgs.Empty);
        }

        #endregion
        #region check insertion

        /// <summary>
        /// Decides whether a second number may be entered. Any non-SIM template allows it; a SIM
        /// template, or a null profile or template, goes on to the SIM count check.
        /// </summary>
        public bool CheckTel2Insertion(PhonebookItem item, string oldStr)
        {
            if (item == null)
                return false;

            //profile이 없으면 에러 발생.
            //프로파일이 null인 경우에도 SIM으로 타서 이런 상황이 되나 봄.
            //SIM 프로파일이라면 당초 로직 타고, 프로파일 없으면 추후 마지막 Exit할 떄 
            //아니면 그외의 프로파일이라면 일반 폰처럼 하기 위해 true반환하도록 추가.
            if ((this.Profile != null && this.Profile.GuiTemplate != null && this.Profile.GuiTemplate.ToUpper() != _gui_sim))
            {
                return true;
            }

            int tel2num = 0;
            int tel3num = 0;
            // tel2num counts contacts with a non-empty second number and is lowered by one when
            // oldStr is empty, then compared with the device field's count. For example, a count
            // of 10 with 10 contacts using it and an empty oldStr gives 10 - 9 = 1, so entry is
            // allowed. A non-empty oldStr also allows entry; without the field, entry is refused.
            CountTelNumberForSim(ref tel2num, ref tel3num);

            if (oldStr == null || oldStr.Length == 0)
                tel2num--;

            DataFieldInfo div = _deviceProfile.GetFieldInfo(327709);

            if (div != null)
            {
                if (div.count - tel2num > 0)
                    return true;

                if (oldStr != null && oldStr.Length > 0)
                    return true;
            }

            return false;
        }

        public bool CheckEmailInsertion(PhonebookItem item, string oldStr)
        {
            if (item == null)
                return false;

            //profile이 없으면 에러 발생.
            //프로파일이 null인 경우에도 SIM으로 타서 이런 상황이 되나 봄.
            //SIM 프로파일이라면 당초 로직 타고, 프로파일 없으면 추후 마지막 Exit할 떄 
            //아니면 그외의 프로파일이라면 일반 폰처럼 하기 위해 true반환하도록 추가.
            if ((this.Profile != null && this.Profile.GuiTemplate != null && this.Profile.GuiTemplate.ToUpper() != _gui_sim))
            {
                return true;
            }

            // Same rule for the first e-mail: counted over contacts with a non-empty first
            // address, lowered by one for an empty oldStr, and compared with the device field's
            // count; a non-empty oldStr allows entry whenever the field exists.
            int emailnum = CountEmailValueForSim();

            if (oldStr == null || oldStr.Length == 0)
                emailnum--;

            DataFieldInfo div = _deviceProfile.GetFieldInfo(327716);

            if (div != null)
            {
                if (div.count - emailnum > 0)
                    return true;

                if (oldStr != null && oldStr.Length > 0)
                    return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// 지정한 멤버를 변경된 것으로 표시
        /// </summary>
        /// <param name="recordID"></param>
        public void ChangeListData(int recordID)
        {
            // Marks the whole list dirty and flags only the first contact with the record ID; an
            // unknown ID still sets IsDataChanged.
            IsDataChanged = true;
            foreach (PhonebookItem item in _repository.dataList)
            {
                if (item.RecordID == recordID)
                {
                    item.bItemChanged = true;
                    break;
                }
            }
        }

        public void PrintMember()
        {
            // The whole repository is handed to the print preview as its single source item,
            // together with the template name and device profile.
            List<object> tobeSend = new List<object>();
            PrintPreviewWindow wPopup = new PrintPreviewWindow();
            wPopup.TableType = EnumTableType.PHONEBOOK;
            tobeSend.Add(_repository);
            wPopup.DeviceType = Profile.GuiTemplate;
            wPopup.DeviceProfile = _deviceProfile;
            wPopup.ItemsSource = tobeSend;
            MessageBoxFrame PopupFrame = new MessageBoxFrame(wPopup, Res.PHB_MainTitle);
            WidgetEventAgent.PopupSubFrame(PhoneBookWidget.GetMainView(), PopupFrame, true);
        }

        /// <summary>
        /// open add popup
        /// </summary>
        public bool AddMemberData()
        {
            Log("");

            // Null means add mode: the edit dialog opens empty and a confirmed result is stored as
            // a new contact.
            return PopupEditWindow(null);
        }

        public void AddMemberData(PhonebookItem item)
        {
            Log("");

            if (item == null)
                return;

            //whether shortcut overlaped
            CheckShortcut(item);

            item.bItemChanged = true;
            PhonebookItemViewModel itemViewModel = new PhonebookItemViewModel(this, item, Profile.IsSupportDisplayName);
            ItemVMs.Add(itemViewModel);

            IsDataChanged = true;

            // The current account's count follows the addition; UpdateDefaultGroupNumber uses it
            // under per-account groups.
            if (Profile.IsMultipleAccountSupport && CurrentSyncAccount != null)
            {
                CurrentSyncAccount.Count++;
            }

            //add new member on media window even the group is being viewed
            if (Profile.IsGroupSupported)
            {
                // The current group is saved and reassigned because InitializeDefaultGroup may
                // append a new default group and RefreshGroupList rebuilds GroupList; reassigning
                // CurrentGroup reruns the filter or rebuilds the rows.
                PhoneBookGroupItem group = CurrentGroup;

                InitializeDefaultGroup();
                RefreshGroupList();
                CurrentGroup = group;
            }

            RefreshView();

            // The new row becomes current and is focused once the current dispatcher work
            // completes.
            CurrentMember = itemViewModel;

            delegateSetSelectedItem delegateInvoker = new delegateSetSelectedItem(SetFocusedItem);
            Dispatcher.CurrentDispatcher.BeginInvoke(delegateInvoker, DispatcherPriority.Normal, new object[] { CurrentMember });
        }

        /// <summary>
        /// 다른 멤버와 중복되는 shortcut는 제거함.
        /// </summary>
        /// <param name="item">현재 수정한 멤버의 Phonebook item</param>
        private void CheckShortcut(PhonebookItem item)
        {
            // Compares every shortcut of the new contact with every shortcut of each existing row
            // and sets the existing one to -1 on a match. For example, if the new contact uses
            // shortcut 5, any other contact's number with shortcut 5 loses it. In edit mode the
            // old row is removed before this runs, so the contact's previous entry is not
            // compared.
            TelNumbers[] currentItemTels = item.TelNum;

            foreach (PhonebookItemViewModel itemVM in ItemVMs)
            {
                var tels = itemVM.PhonebookItem.TelNum;
                for (int i = 0; i < currentItemTels.Length; ++i)
                {
                    for (int j = 0; j < tels.Length; ++j)
                    {
                        if (tels[j].TelShortCut.Equals(currentItemTels[i].TelShortCut))
                        {
                            tels[j].TelShortCut = -1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// open edit popup
        /// </summary>
        public bool EditMemberData()
        {
            Log("");

            if (_currentMember == null || _currentMember.PhonebookItem == null)
                return false;

            return PopupEditWindow(CurrentMember);
        }

        private bool PopupEditWindow(PhonebookItemViewModel itemVM)
        {
            // Opens the dialog for the template and, if the contact changed, merges the result
            // into the repository; returns false when a dialog is already open, the dialog gave no
            // item or nothing changed.
            if (this._popup != null)
            {
                // sending dialog is already opened
                Log("popup is already poped.");
                return false;
            }

            Pb_PopupItem popupItem = new Pb_PopupItem();
            PhonebookItem item = itemVM != null ? itemVM.PhonebookItem : null;

            GroupMatchItems matchItems = new GroupMatchItems();

            // In edit mode the contact's existing match records are passed to the dialog and later
            // compared by CheckVariation with the dialog's list.
            if (item != null)
                matchItems = _repository.matchList.GetItemsByPhonebookItem(item.RecordID);

            // templeter 형식에 따른 텔레폰넘버의 디폴트 값 및 번호배열 갯수 변경
            String DeviceType = "";
            DeviceType = Profile.GuiTemplate.ToUpper();

            // Type tables for numbers and other fields are initialized for the upper-cased
            // template before any dialog is built.
            TelNumbers.InitTypeDictionary(DeviceType);
            NormalData.InitTypeDictionary(DeviceType);

            // Most device templates share one dialog that also receives the group list, shortcuts,
            // sync accounts and WM shortcut settings; SIM gets its own dialog with current number
            // and e-mail usage; any other template name gets the local dialog.
            if (DeviceType == _gui_touchwiz2 || DeviceType == _gui_touchwiz || DeviceType == _gui_paragon || DeviceType == _gui_25gsb || DeviceType == _gui_3gsm || DeviceType == _gui_cdma || DeviceType == _gui_domestic || DeviceType == _gui_symbian || DeviceType == _gui_wm || DeviceType == _gui_android || DeviceType == _gui_local)
            {
                popupItem = PhonebookEditPopup.PhonebookEditPopup.Popup(PhoneBookWidget.GetMainView(), DisplayName, _deviceProfile, item, GroupList, matchItems, CollectShortcutDatas(), Profile.GroupMaxByte, _repository.syncAccountList, CurrentSyncAccount, ref this._popup, IsDevice, _wmShortcutData);
            }
            else if (DeviceType == _gui_sim)
            {
                int tel2num = 0;
                int tel3num = 0;

                // SIM usage counts are computed over the whole dataList before the dialog opens.
                CountTelNumberForSim(ref tel2num, ref tel3num);
                int emailnum = CountEmailValueForSim();
                popupItem = PhonebookEditPopup_SIM.PhonebookEditPopupWindow(PhoneBookWidget.GetMainView(), DisplayName, _deviceProfile, item, ref this._popup, null, tel2num, tel3num, emailnum);
            }
            else // if Template is not defined, show LocalPhonebook.
            {
                bool supportCalendarLeaf = false;

                if (PhonebookItem.CurrentLanguage == ProgramLanguage.KOREAN)
                {
                    //SupportCalendarLeaf 속성은 KOREAN일 때만 사용되며,
                    //다른 Language에서는 항상 false이어야 함.
                    supportCalendarLeaf = SupportCalendarLeaf;
                }

                //first나 last가 비어 있고 displayname만 존재하는 경우
                //first나 last에 displayname을 채워서 넘겨 준다.
                if (item != null 
                    && string.IsNullOrEmpty(item.FirstName) 
                    && string.IsNullOrEmpty(item.LastName) 
                    && ! string.IsNullOrEmpty(item.DisplayName))
                {
                    if ( PhonebookItem.CurrentLanguage == ProgramLanguage.KOREAN
                        || PhonebookItem.CurrentLanguage == ProgramLanguage.JAPANESE )
                    {
                        //lastname에 displayname을 넣어서 보내어준다.
                        item.LastName = item.DisplayName;
                    }
                    else
                    {
                        //firstname에 displayname을 넣어서 보내어준다.
                        item.FirstName = item.DisplayName;
                    }
                }
                popupItem = PhonebookEditPopup_LOCAL.Popup(PhoneBookWidget.GetMainView(), DisplayName, _deviceProfile, item, _repository.groupList, matchItems, CollectShortcutDatas(), supportCalendarLeaf, _iconFilePath, ref this._popup);
            }


            // The dialog call returns its result only after the dialog closes, so the guard is
            // cleared here.
            this._popup = null;

            if (popupItem.pItem != null && Pb_PopupItem.CheckVariation(item, popupItem.pItem, matchItems, popupItem.matchList))
            {

                // Groups created inside the dialog are cloned into groupList, tagged with the
                // current account when groups are split per account.
                if (Profile.IsGroupSupported && popupItem.groupList != null && popupItem.groupList.Count > 0)
                {
                    foreach (PhoneBookGroupItem group in popupItem.groupList)
                    {
                        PhoneBookGroupItem newGroup = (PhoneBookGroupItem)group.Clone();
                        if (Profile.IsAccountGroupSeperated && CurrentSyncAccount != null)
                        {
                            newGroup.SyncAccountName = CurrentSyncAccount.Name;
                        }
                        _repository.groupList.Add(newGroup);
                    }
                }

                GroupList = _repository.groupList;

                GroupMatchItems matchItemsToBeAdded = new GroupMatchItems();

                // add new item
                // edit item
                if (item == null)
                {
                    // A new contact gets a fresh record ID from dataList; an edited one keeps its
                    // ID and its old match records are dropped so the dialog's records replace
                    // them.
                    popupItem.pItem.RecordID = this._repository.dataList.AllocateNewRecordID();
                }
                else
                {
                    DeleteMatchItem(popupItem.pItem.RecordID);

                }

                if (Profile.IsGroupSupported)
                {
                    if (popupItem.matchList != null && popupItem.matchList.Count > 0)
                    {
                        // Contacts with chosen groups get Groups built from those records, default
                        // group excluded, and the cloned records, stamped with this contact's ID,
                        // are added to matchList.
                        popupItem.pItem.Groups = MakeRelatedGroupList(GroupList, popupItem.matchList);

                        matchItemsToBeAdded = (GroupMatchItems)popupItem.matchList.Clone();

                        foreach (GroupMacthItem match in matchItemsToBeAdded)
                        {
                            match.PB_ID = popupItem.pItem.RecordID;
                            _repository.matchList.Add(match);
                        }
                    }
                    else
                    {
                        // PC Phonebook의 경우 그룹이 전혀 없는 상황에도 'default' 그룹으로 포함되는 경우가 있어 default 그룹에 대한 예외처리
                        popupItem.pItem.Groups = MakeDefaultGroup(GroupList);
                        
                        // Without chosen groups the contact is placed in the default group; a
                        // match record for it is stored only in business mode, or when groups are
                        // split per account and the current account name differs from the literal
                        // in the condition.
                        if (popupItem.pItem.Groups != null && (IsBusinessMode || 
                            (Profile.IsAccountGroupSeperated && CurrentSyncAccount != null && CurrentSyncAccount.Name != "vnd.sec.contact.phone;vnd.sec.contact.phone")))
                        {
                            GroupMacthItem newMatch = new GroupMacthItem();
                            newMatch.GROUP_ID = popupItem.pItem.Groups[0].RecordID;
                            newMatch.PB_ID = popupItem.pItem.RecordID;

                            _repository.matchList.Add(newMatch);
                        }
                    }
                }
                if (item != null)
                {
                    // Removing the old row also removes the old contact object from dataList
                    // through OnCollectionChanged; AddMemberData then adds the dialog's item as a
                    // new row.
                    ItemVMs.Remove(itemVM);
                }
                else if (IsDevice)
                {
                    SetAddItemButtonStateChanged();
                }
                if (Profile.IsAccountGroupSeperated && CurrentSyncAccount != null)
                {
                    // The contact is tagged with the current account before it is added, so Filter
                    // keeps it visible.
                    popupItem.pItem.SyncAccountName = CurrentSyncAccount.Name;
                }

                
                this.AddMemberData(popupItem.pItem);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Counts contacts whose second number, index 1, is non-empty into tel2, and whose third,
        /// index 2, is non-empty into tel3. A contact with three filled numbers adds one to each.
        /// </summary>
        private void CountTelNumberForSim(ref int tel2, ref int tel3)
        {
            tel2 = 0;
            tel3 = 0;

            if (_repository.dataList == null)
                return;

            foreach (PhonebookItem item in _repository.dataList)
            {
                if (item.TelNum != null)
                {
                    if (item.TelNum.Count() > 1 && item.TelNum[1].TelNum != null && item.TelNum[1].TelNum.Length > 0)
                        tel2++;
                    if (item.TelNum.Count() > 2 && item.TelNum[2].TelNum != null && item.TelNum[2].TelNum.Length > 0)
                        tel3++;
                }
            }
        }

        /// <summary>
        /// Counts contacts whose first e-mail entry is non-empty; other entries are not counted.
        /// </summary>
        private int CountEmailValueForSim()
        {
            if (_repository.dataList == null)
                return 0;

            int emailcount = 0;

            foreach (PhonebookItem item in _repository.dataList)
            {
                if (item.Email != null)
                {
                    if (item.Email.Count() > 0 && item.Email[0].Value != null && item.Email[0].Value.Length > 0)
                        emailcount++;
                }
            }

            return emailcount;
        }

        /// <summary>
        /// Collect valid shortcut from dataList
        /// </summary>
        /// <returns></returns>
        private ShortcutDatas CollectShortcutDatas()
        {
            // Lists every filled number whose shortcut is not -1, with the owner's first name; the
            // result is passed to the edit dialogs.
            ShortcutDatas returnData = new ShortcutDatas();
            ShortcutData shortcutData;
            int i = 0;

            foreach (PhonebookItem item in this._repository.dataList)
            {
                for (i = 0; i < item.GetNumCount(); i++)
                {
                    if (item.TelNum[i] != null
                        && item.TelNum[i].TelNum.Length > 0
                        && item.TelNum[i].TelShortCut != -1
                        )
                    {
                        shortcutData = new ShortcutData();
                        shortcutData.TelOwnerName = item.FirstName;
                        shortcutData.TelNumber = item.TelNum[i].TelNum;
                        shortcutData.Shortcut = item.TelNum[i].TelShortCut;
                        returnData.Add(shortcutData);
                    }
                }
            }

            return returnData;
        }

        /// <summary>
        /// Find matchitems from the specific phonebook item
        /// </summary>
        /// <param name="item">specific phonebook item</param>
        /// <returns></returns>
        private GroupMatchItems FindSpecificMatchItems(PhonebookItem item)
        {
            // Linear scan of matchList for records whose PB_ID equals the contact's record ID; a
            // null contact yields an empty list.
            GroupMatchItems returnData = new GroupMatchItems();
            if (item == null)
                return returnData;

            foreach (GroupMacthItem match in (GroupMatchItems)_repository.matchList)
            {
                if (match.PB_ID == item.RecordID)
                {
                    returnData.Add(match);
                }
            }

            return returnData;
        }

        /// <summary>
        /// delete member data
        /// </summary>        
        public bool DeleteMemberData()
        {
            Log("");

            // Nothing is deleted while AllBlockAddnDelete is set or when no member is selected; a
            // single member is confirmed by name, several by count.
            if (AllBlockAddnDelete) return false;

            string ment = "";
            if (CurrentMembers == null)
            {
                _currentMembers = new ObservableCollection<PhonebookItemViewModel>();
                WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.PHB_PopupNoSelectedItem, "");
                return false;
            }

            if (CurrentMembers.Count <= 0)
            {
                WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), Res.PHB_PopupNoSelectedItem, "");
                return false;
            }

            if (CurrentMembers.Count == 1)
            {
                string firstName = PhonebookEditPopupHelper.ComposeDisplayNameFromName(CurrentMembers[0].PhonebookItem);
                // Names over 100 characters are cut to their first 90 plus an ellipsis, so a
                // 120-character name shows 90 characters followed by the marker.
                if (firstName.Length > 100)
                {
                    firstName = firstName.Substring(0, 90);
                    firstName += "…… ";
                }
                ment = string.Format(Res.PHB_DeletePhonebookMemeber, firstName);

                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), ment, Res.PHB_DeletePhonebookitem, MessageBoxOption.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    DeleteSingleMember(CurrentMembers[0]);
                    IsDataChanged = true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                ment = string.Format(Res.PHB_DeletePhonebookMultiMemeber, CurrentMembers.Count);

                MessageBoxResult buttonClicked = WidgetEventAgent.MessageBoxPopup(PhoneBookWidget.GetMainView(), ment, Res.CMN_Delete, MessageBoxOption.YesNo);
                if (buttonClicked == MessageBoxResult.Yes)
                {
                    // While the flag is set, CurrentMember cannot change as rows disappear.
                    _isMultipleDeleting = true;

                    NotifyCollectionChangedHelper.PasueNotifyCollectionChanged(this.ItemVMs);
                    NotifyCollectionChangedHelper.PasueNotifyCollectionChanged(this.CurrentMembers);
                    // Always deletes the first selected entry until none remain. Each contact is
                    // also removed from dataList directly, so it leaves the repository whether or
                    // not the ItemVMs handler runs while notifications are paused.
                    while (CurrentMembers.Count > 0)
                    {
                        PhonebookItemViewModel item = CurrentMembers[0];
                        item.PropertyChanged -= OnPhonebookItemViewModelPropertyChanged;
                        DeleteSingleMember(item);
                        CurrentMembers.Remove(item);
                        _repository.dataList.Remove(item.PhonebookItem);
                    }
                    // Notifications resume and each collection is refreshed once, after all rows
                    // are gone.
                    NotifyCollectionChangedHelper.ResumeNotifyCollectionChaged(this.CurrentMembers);
                    NotifyCollectionChangedHelper.Refresh(this.CurrentMembers);

                    NotifyCollectionChangedHelper.ResumeNotifyCollectionChaged(this.ItemVMs);
                    NotifyCollectionChangedHelper.Refresh(this.ItemVMs);

                    _isMultipleDeleting = false;
                    IsDataChanged = true;
                }
                else
                {
                    return false;
                }
            }

            if (IsDevice)
            {
                SetAddItemButtonStateChanged();
            }

            // Group counts are recomputed because the deleted contacts' match records were
            // removed.
            if (Profile.IsGroupSupported)
            {
                RefreshGroupList();
            }

            RefreshView();

            return true;
        }

        /// <summary>
        /// delete a specific member data
        /// </summary>
        /// <param name="item">specific member data</param>
        private void DeleteSingleMember(PhonebookItemViewModel item)
        {
            Log("");

            // The current account's contact count is lowered, the contact's match records are
            // removed, and removing the row from ItemVMs drops the contact from dataList through
            // OnCollectionChanged.
            if (Profile.IsMultipleAccountSupport && CurrentSyncAccount != null)
            {
               
                CurrentSyncAccount.Count--;
            }

            if (Profile.IsGroupSupported)
            {
                DeleteMatchItem(item.PhonebookItem.RecordID);
            }

            ItemVMs.Remove(item);
        }

        /// <summary>
        /// move member data from one group to the other one
        /// </summary>
        /// <param name="newgroup">new selected group</param>
        /// <param name="oldgroup">previous belonged group</param>
        /// <param name="traitors">members info of moving</param>
        public void MoveGroupMembers(PhoneBookGroupItem newgroup, PhoneBookGroupItem oldgroup, PhonebookItems traitors)
        {
            Log("");

            // Moving to the default group needs confirmation; a refusal or an empty member list
            // changes nothing.
            if (newgroup != null && newgroup.IsDefault)
            {
                MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(this, Res.PHB_AskMoveToDefaultGroup, Res.PHB_MoveGroup, MessageBoxOption.YesNo);
                if (result != MessageBoxResult.Yes)
                    return;
            }

            if (traitors == null || traitors.Count == 0)
                return;

            // first. delete previous group relation matchitems
            GroupMatchItems deletedItems = new GroupMatchItems();
            // Step one removes, for each moved contact, the first match record linking it to
            // oldgroup.
            foreach (PhonebookItem item in traitors)
            {
                foreach (GroupMacthItem match in _repository.matchList)
                {
                    if (oldgroup.RecordID == match.GROUP_ID && item.RecordID == match.PB_ID)
                    {
                        deletedItems.Add(match);
                        break;
                    }
                }
            }

            foreach (GroupMacthItem match in deletedItems)
            {
                _repository.matchList.Remove(match);
            }

            // second. delete both relation-matchitem
            if (newgroup.IsDefault)
            {
                // Moving to the default group also removes every other match record of those
                // contacts, so they end up outside all named groups, and each group that lost a
                // member is recounted.
                GroupMatchItems defaultMatchItems = new GroupMatchItems();

                List<int> tobeUpdatedGroups = new List<int>();

                foreach (GroupMacthItem deleteditem in deletedItems)
                {
                    foreach (GroupMacthItem matchitem in _repository.matchList)
                    {
                        if (deleteditem.PB_ID == matchitem.PB_ID)
                        {
                            defaultMatchItems.Add(matchitem);
                            tobeUpdatedGroups.Add(matchitem.GROUP_ID);
                        }
                    }
                }

                // remove group relation items
                foreach (GroupMacthItem matchitem in defaultMatchItems)
                {
                    _repository.matchList.Remove(matchitem);
                }

                foreach (int groupID in tobeUpdatedGroups)
                {
                    SetPhonebookGroupMemberByID(groupID);
                }
            }

            // Final : create a new relation matchitem
            PhoneBookGroupItem itemAtPhonebookItem = null;
            foreach (PhonebookItem item in traitors)
            {
                // Each moved contact is marked changed and its Groups list updated: cleared for
                // the default group, otherwise only oldgroup's entry removed; a clone of newgroup
                // is added if not already present.
                item.bItemChanged = true;
                // phonebook item에서 group item을 삭제/추가한다.
                if (item.Groups == null)
                {
                    item.Groups = new PhoneBookGroupItems();
                }
                else
                {
                    if (newgroup.IsDefault) // 기본값이면 전체 group 정보를 제거
                    {
                        item.Groups.Clear();
                    }
                    else
                    {
                        itemAtPhonebookItem = item.Groups.GetItem(oldgroup.RecordID);
                        if (itemAtPhonebookItem != null)
                        {
                            item.Groups.Remove(itemAtPhonebookItem);
                        }
                    }
                }

                if (item.Groups.GetItem(newgroup.RecordID) == null)
                {
                    item.Groups.Add(newgroup.Clone() as PhoneBookGroupItem);
                }

                // old group relation items에 대한 처리 끝, 현재 삭제 중, 만들어진 그룹 정보를 다시 설정한다.

                if (newgroup.IsDefault == false || IsBusinessMode)
                {
                    // A match record to newgroup is stored unless newgroup is the default group
                    // outside business mode, where default membership is counted from contacts
                    // having no records.
                    GroupMacthItem mitem = new GroupMacthItem();
                    mitem.PB_ID = item.RecordID;
                    mitem.GROUP_ID = newgroup.RecordID;

                    _repository.matchList.Add(mitem);
                }
            }

            // Both groups are recounted, the group list rebuilt and the UI asked to select
            // oldgroup again.
            SetPhoneGroupMember(oldgroup);
            SetPhoneGroupMember(newgroup);

            IsDataChanged = true;

            RefreshGroupList();
            SetCurrentGroupnUISelection(oldgroup);
        }

        /// <summary>
        /// open group edit popup
        /// </summary>
        /// <param name="groupitem">selected group</param>
        private void PopupEditGroupWindow(PhoneBookGroupItem groupitem)
        {
            Log("");
            PhoneBookGroupItem detail;
            // Photo-capable profiles get the image dialog, others the plain one with the profile's
            // name byte limit and code page; a null result means cancelled.
            if (Profile.IsSupportPhotoGroup)
            {
                detail = PhonebookAddGroupPopupWithImage.Show(PhoneBookWidget.GetMainView(), GroupList, groupitem, Profile.GroupMaxByte, Profile.IsSupportPhotoGroup, _iconFilePath);
            }
            else
            {
                detail = PhonebookEditGroupPopup.Show(PhoneBookWidget.GetMainView(), GroupList, groupitem,
                    Profile.GroupMaxByte, Profile.GroupNameCodePage);
            }

            PhoneBookGroupItem newGroupitem = new PhoneBookGroupItem();

            if (detail == null)
                return;

            newGroupitem = detail;

            // A new group starts with zero members, a fresh record ID and the current account's
            // name, and is appended to groupList.
            if (groupitem == null) // add new item
            {
                detail.memberNumber = 0;
                detail.RecordID = this._repository.groupList.AllocateNewRecordID();
                if (CurrentSyncAccount != null)
                {
                    detail.SyncAccountName = CurrentSyncAccount.Name;
                }
                _repository.groupList.Add(detail);
            }
            else // edit item
            {
                // An edited group replaces the entry with the same record ID, and every contact
                // holding that group has its copy replaced.
                for (int i = 0; i < _repository.groupList.Count; i++)
                {
                    if (_repository.groupList[i].RecordID == detail.RecordID)
                    {
                        _repository.groupList[i] = detail;
                        break;
                    }
                }

                for (int i = 0; i < _repository.dataList.Count; i++)
                {
                    PhonebookItem item = _repository.dataList[i];
                    UpdateGroupItemAtPhonebookItem(ref item, detail);
                }
            }

            // The visible list is rebuilt and the UI told to select the added or edited group.
            GroupList = _repository.groupList;
            SetCurrentGroupnUISelection(newGroupitem);
            IsDataChanged = true;
        }

        private void UpdateGroupItemAtPhonebookItem(ref PhonebookItem item, PhoneBookGroupItem group)
        {
            // Replaces the contact's copy of the group with a fresh clone only when the contact
            // already holds it; contacts outside the group are left alone, and a null Groups list
            // becomes empty. The replacement is appended at the end of the list.
            bool replaced = false;
            if (item.Groups == null)
            {
                item.Groups = new PhoneBookGroupItems();
            }
            else
            {
                for (int i = 0; i < item.Groups.Count; i++)
                {
                    if (item.Groups[i].RecordID == group.RecordID)
                    {
                        replaced = true;
                        item.Groups.RemoveAt(i);
                    }
                }
            }

            if (replaced)
            {
                // 기존에 있는 경우에만 작성
                item.Groups.Add(group.Clone() as PhoneBookGroupItem);
            }
        }


        /// <summary>
        /// announce that some actions were occured about groups
        /// </summary>
        private void SetCurrentGroupnUISelection(PhoneBookGroupItem group)
        {
            Log("");

            // Raises a widget-specific event to the active widget naming the group for the list
            // view to select.
            SetGroupEvent Event = new SetGroupEvent();

            Event.Destination = WidgetEventDestination.Active;
            Event.EventName = WidgetEventName.WidgetSpecific;
            Event.PeventName = PhonebookEventName.SetListViewGroup;
            Event.Group = group;
            Event.DisplayName = DisplayName;

            WidgetEventAgent.CallEvent(this, Event);
        }

        /// <summary>
        /// open add group popup
        /// </summary>        	
        public void AddGroupData()
        {
            PopupEditGroupWindow(null);
        }

        /// <summary>
        /// open edit group popup
        /// </summary>        
        public void EditGroupData()
        {
            // Default and locked groups are refused with a message; with no current group nothing
            // happens.
            if (_currentGroup != null)
            {
                if (_currentGroup.IsDefault)
                {
                    WidgetEventAgent.MessageBoxPopup(this, Res.PHB_AlertEditDefaultGroupName);
                }
                else if (_currentGroup.IsLock)
                {
                    WidgetEventAgent.MessageBoxPopup(this, "비밀그룹은 편집할수 없습니다");
                }
                else
                    PopupEditGroupWindow(_currentGroup);
            }
        }

        /// <summary>
        /// delete the selected group
        /// </summary>
        public void DeleteGroupData()
        {
            // Default and locked groups cannot be deleted. An empty group is removed at once;
            // otherwise a two-choice popup returns 0 to move members to the default group, 1 to
            // delete them, and -1 when cancelled.
            if (CurrentGroup == null)
                return;

            if (CurrentGroup.IsDefault)
            {
                WidgetEventAgent.MessageBoxPopup(this, Res.PHB_AlertDefaultGroupDeletion); // can not deleted if it is default group
                return;
            }
            else if (CurrentGroup.IsLock)
            {
                WidgetEventAgent.MessageBoxPopup(this, "비밀그룹은 삭제할수 없습니다");
                return;
            }
            Log("");
            // No memebers in the selected group
            if (CurrentGroup.memberNumber == 0)
            {
                DeleteIncludedGroups(CurrentGroup, false);
                return;
            }
            else
            {
                List<string> operations = new List<string>();
                operations.Add(Res.PHB_DeleteGroupMoveMembers);
                operations.Add(Res.PHB_DeleteGroupNMembers);

                string ment = string.Format(Res.PHB_AskDeleteGroup, CurrentGroup.GroupName);

                PimsListPopup popup = new PimsListPopup(operations, Res.CMN_Delete_Group, ment, PimsListCtrlStyleType.Type6, true, Visibility.Collapsed, true);

                int result = popup.Popup(PhoneBookWidget.GetMainView());
                if (result != -1)
                {
                    IsDataChanged = true;

                    //reaaranging자체는 필요 없으나, 그룹내 멤버가 삭제되어도 다른 그룹에 있을 수 있어 objectchanged가 필요함.
                    if (result == 0) // Move Members
                    {
                        DeleteIncludedGroups(CurrentGroup, false);
                    }
                    else // Delete All
                    {
                        DeleteIncludedGroups(CurrentGroup, true);

                        if (IsDevice)
                        {
                            SetAddItemButtonStateChanged();
                        }
                    }
                }
            }

            // GroupList is re-announced after a confirmed or cancelled popup; the empty-group path
            // returns before this line.
            OnPropertyChanged("GroupList");
        }

        /// <summary>
        /// Popup Group list window such as add group, edit group and delete group
        /// </summary>        
        public void PopupGroupListWindow()
        {
            Log("");
            // The dialog works on a filtered, sorted copy and returns separate add, update and
            // delete lists; nothing is marked changed when all three are empty.
            if (_repository.groupList == null)
            {
                _repository.groupList = new PhoneBookGroupItems();
            }

            GroupListReturnValue result = GroupListPopup.Popup(PhoneBookWidget.GetMainView(), GetValidGroupListClone(_repository.groupList), Profile, Profile.IsSupportPhotoGroup, _iconFilePath, TwoPhoneModeGroupLeastNumber, Profile.IsAccountGroupSeperated ? CurrentSyncAccount : null);
            
            if (result == null)
                return;

            if(result.AddList.Count == 0 && result.UpdateList.Count == 0 && result.DeleteList.Count == 0)
                return;

            IsDataChanged = true;

            foreach (PhoneBookGroupItem item in result.AddList)
            {
                    _repository.groupList.Add(item);
            }

            // gotta to fix bugs of the same variation update
            foreach (PhoneBookGroupItem item in result.UpdateList)
            {
                // Each update replaces the group with the same record ID by a clone, marks it
                // changed, and refreshes every contact's copy of it.
                for (int i = 0; i < _repository.groupList.Count; ++i)
                {
                    if (item.RecordID == _repository.groupList[i].RecordID)
                    {
                        _repository.groupList[i] = (PhoneBookGroupItem)item.Clone();
						
						// Workaround to fix bugs of using time and ringingtone don't apply in Edit method 
                        _repository.groupList[i].bItemChanged = true; 

                        // phonebook with same variation bug fix 
                        for (int j = 0; j < _repository.dataList.Count; j++)
                        {
                            PhonebookItem phoneItem = _repository.dataList[j];
                            UpdateGroupItemAtPhonebookItem(ref phoneItem, _repository.groupList[i]);
                        }

                        break;
                    }
                }
            }

            foreach (PhoneBookGroupItem group in result.DeleteList)
            {
                // Deletions use each group's own DeleteType to choose between moving and deleting
                // members.
                DeleteIncludedGroups(group, group.DeleteType);
            }

            if (IsDevice)
            {
                SetAddItemButtonStateChanged();
            }

            GroupList = _repository.groupList;
        }

        /// <summary>
        /// delete all member of selected group and move to default group(등록되지 않은 멤버)
        /// </summary>
        /// <param name="group">selected group</param>
        /// <param name="bDeleteMember">true 인 경우 해당 멤버를 전화번호부에서 제거함</param>
        private void DeleteIncludedGroups(PhoneBookGroupItem group, bool bDeleteMember)
        {
            if (group == null)
                return;

            Log("");

            // 현재 보여 주는 값이 삭제되려 하므로 기본 group으로 이동 시켜 놔야함
            this._currentGroup = _defaultGroup;

            // Holds clones of contacts taken out of their rows, to be re-added or dropped after
            // the scan.
            PhonebookItems removedItems = new PhonebookItems();
            PhoneBookGroupItem removedItem;

            // 내부를 돌면서 해당 그룹번호가 있으면 itemvm삭제, datalist삭제, 그룹 remove
            for (int i = ItemVMs.Count() - 1; i >= 0; --i)
            {
                // Rows are walked from the end since rows are removed inside the loop. A member of
                // several groups, when members are kept, only loses this group; otherwise a clone
                // of the contact is reset to the default group and its row removed, which also
                // removes the original contact from dataList.
                PhonebookItem phoneItem = (PhonebookItem)ItemVMs[i].PhonebookItem.Clone();
                if (ItemVMs[i].PhonebookItem.Groups.GetItem(group.RecordID) != null)
                {
                    // 여러 그룹에 속해 있고 자신을 삭제해야 함
                    if (phoneItem.Groups.Count > 1 && bDeleteMember == false)
                    {
                        for (int j = phoneItem.Groups.Count - 1; j >= 0; --j)
                        {
                            if (phoneItem.Groups[j].RecordID == group.RecordID)
                            {
                                phoneItem.Groups.RemoveAt(j);
                                ItemVMs[i].PhonebookItem.Groups.RemoveAt(j);
                                break;
                            }
                        }
                    }
                    else
                    {
                        phoneItem.Groups.Clear();
                        phoneItem.Groups.Add((PhoneBookGroupItem)_defaultGroup.Clone());
                        removedItems.Add(phoneItem);
                        ItemVMs.RemoveAt(i);
                    }
                }
            }

            // Kept members are re-added as new rows through AddMemberData, with one full refresh
            // per contact; deleted members are removed from dataList when still present.
            if (bDeleteMember ==  false)
            {
                foreach (PhonebookItem item in removedItems)
                {
                    this.AddMemberData(item);
                }
            }
            else
            {
                foreach (PhonebookItem item in removedItems)
                {
                    if ( this._repository.dataList.Contains(item) )
                        this._repository.dataList.Remove(item);
                }
            }

            GroupMacthItem mitem;
            GroupMatchItems removedGroups = new GroupMatchItems();

            List<int> tobeUpdatedGroups = new List<int>();

            // 연관 아이템 정리, 대상 그룹과 연관 있는 항목을 지움
            foreach (GroupMacthItem matchitem in _repository.matchList)
            {
                if (matchitem.GROUP_ID == group.RecordID)
                {
                    removedGroups.Add(matchitem);
                }
                else
                {
                    if (bDeleteMember)
                    {
                        foreach (PhonebookItem item in removedItems)
                        {
                            if (matchitem.PB_ID == item.RecordID)
                            {
                                removedGroups.Add(matchitem);
                                tobeUpdatedGroups.Add(matchitem.GROUP_ID);
                                break;
                            }

                        }
                    }
                }
            }

            foreach (GroupMacthItem matchitem in removedGroups)
            {
                if (_repository.matchList.Contains(matchitem) == true)
                    _repository.matchList.Remove(matchitem);
            }

            // The group leaves groupList before GroupList is rebuilt, so the UI copy no longer
            // shows it.
            _repository.groupList.Remove(group);
            GroupList = _repository.groupList;

            IsDataChanged = true;

            foreach (int tobeUpdatedID in tobeUpdatedGroups)
            {
                SetPhonebookGroupMemberByID(tobeUpdatedID);
            }

            // In business mode, moved members get explicit match records to the default group,
            // which is then recounted.
            if (IsBusinessMode && bDeleteMember == false) // bDeleteMember == false means isMoving
            {
                foreach (PhonebookItem item in removedItems)
                {
                    mitem = new GroupMacthItem();

                    mitem.GROUP_ID = _defaultGroup.RecordID;
                    mitem.PB_ID = item.RecordID;

                    // move to default group
                    _repository.matchList.Add(mitem);
                }
            }

            SetPhoneGroupMember(_defaultGroup);
        }

        /// <summary>
        /// find the related group from the specific group
        /// </summary>
        /// <param name="item">phonebook item</param>
        /// <param name="group">specific group</param>
        /// <returns></returns>
        private int FindGroupItemAtPhonebookItem(PhonebookItem item, PhoneBookGroupItem group)
        {
            // Returns the index of the group in the contact's Groups by record ID, or -1 when it
            // is absent or any input is null.
            if (item == null || item.Groups == null || group == null)
                return -1;

            for (int i = 0; i < item.Groups.Count; ++i)
            {
                if (item.Groups[i].RecordID == group.RecordID)
                {
                    return i;
                }
            }

            return -1;
        }

        //Find Group Member Index in Selected PhonebookItemViewModel
        private int FindGroupItemAtPhonebookItemVM(PhonebookItemViewModel itemVm, PhoneBookGroupItem group)
        {
            // Same lookup on a row's contact.
            if (itemVm == null || itemVm.PhonebookItem.Groups == null || group == null)
                return -1;

            for (int i = 0; i < itemVm.PhonebookItem.Groups.Count; ++i)
            {
                if (itemVm.PhonebookItem.Groups[i].RecordID == group.RecordID)
                {
                    return i;
                }
            }

            return -1;
        }


        /// <summary>
        /// count the member number in the specific group
        /// </summary>
        /// <param name="group">specific group</param>
        /// <returns>group number</returns>
        private int CountGroupMember(PhoneBookGroupItem group)
        {
            // Counts matchList records whose GROUP_ID is the group's record ID.
            int nCount = 0;
            foreach (GroupMacthItem match in _repository.matchList)
            {
                if (match.GROUP_ID == group.RecordID)
                    nCount++;
            }
            return nCount;
        }

        /// <summary>
        /// set member number in the specific group
        /// </summary>
        /// <param name="group">specific group</param>
        private void SetPhoneGroupMember(PhoneBookGroupItem group)
        {
            // The default group outside business mode is counted by UpdateDefaultGroupNumber; any
            // other group gets the number of match records for its ID, written to the repository
            // entry with that ID rather than to the passed object.
            if (group == null)
                return;

            // 멀티싱크에서 보여지는 그룹 중에서는 기본값이 없으므로 을, 오른 그룹 수를 계산하기 위해서는 PC에서 개별적으로 호출 하여야 한다.
            if (group.IsDefault && !IsBusinessMode)
            {
                UpdateDefaultGroupNumber();
                return;
            }

            foreach (PhoneBookGroupItem gitem in _repository.groupList)
            {
                if (group.RecordID == gitem.RecordID)
                {
                    gitem.memberNumber = _repository.matchList.GetPhonebookCount(group.RecordID);
                    break;
                }
            }
        }

        /// <summary>
        /// set member number of the group with the specific id
        /// </summary>
        /// <param name="id">specific group id</param>
        private void SetPhonebookGroupMemberByID(int id)
        {
            // 본문에서 사용하기 위해 Groupitem 을 생성함, item code를 복사하였음
            PhoneBookGroupItem nitem = new PhoneBookGroupItem();

            // If no group has the ID, a fresh PhoneBookGroupItem is passed on instead.
            foreach (PhoneBookGroupItem gitem in _repository.groupList)
            {
                if (gitem.RecordID == id)
                {
                    nitem = gitem;
                    break;
                }
            }

            SetPhoneGroupMember(nitem);
        }

        private void UpdateDefaultGroupNumber()
        {
            // Collects distinct contact IDs that have at least one match record, restricted under
            // per-account groups to records whose group is in GroupList. The default count is the
            // total minus that: all of dataList, or the current account's count under per-account
            // groups. For example, 50 contacts with 30 distinct ones having records gives 20; a
            // negative result is clamped to 0.
            List<int> arr = new List<int>();

            foreach (GroupMacthItem match in _repository.matchList)
            {
                // 포함되지 않을 때
                if (arr.Contains(match.PB_ID) == false)
                {
                    // 다중계정 미지원 혹은 (다중계정 지원 + 그룹리스트 있음)
                    if (!Profile.IsAccountGroupSeperated || GroupList.GetItem(match.GROUP_ID) != null)
                    {
                        //default group matchitem에 하나만 있는 경우 미등록 데이타라고 간주할수 있음
                        arr.Add(match.PB_ID);
                    }
                }
            }

            int count = 0;
            if (!Profile.IsAccountGroupSeperated || CurrentSyncAccount == null)
            {
                count = _repository.dataList.Count - arr.Count;
            }
            else
            {
                count = CurrentSyncAccount.Count - arr.Count;
            }
            
            if (count < 0) count = 0;
            _defaultGroup.memberNumber = count;
        }

        /// <summary>
        /// check whether the search string contains the phonebook item
        /// </summary>
        /// <param name="item">WidgetItemViewModel of PCContact item</param>
        /// <returns></returns>
        private bool CheckItemSearch(PhonebookItemViewModel item)
        {
            // Names and e-mails are matched case-insensitively as substrings; the three numbers
            // are matched against the lower-cased search text as written. For example, "KIM" finds
            // a display name containing "kim", and "010" finds any number containing those digits.
            string str = _searchStr.ToLower();

            if (str == "") // 검색어가 없음
                return true;

            if (item != null)
            {
                if (item.PhonebookDisplayName != null && item.PhonebookDisplayName.Length > 0 && item.PhonebookDisplayName.ToLower().Contains(str)) return true;

                if ((item.KeyEmail != null && item.KeyEmail.ToLower().Contains(str))
                    || (item.Email_Office != null && item.Email_Office.ToLower().Contains(str))
                    || (item.Email_Private != null && item.Email_Private.ToLower().Contains(str))
                    || (item.Number1 != null && item.Number1.Contains(str))
                    || (item.Number2 != null && item.Number2.Contains(str))
                    || (item.Number3 != null && item.Number3.Contains(str))
                    ) return true;
            }

            return false;
        }

        /// <summary>
        /// delete matchitem related with the specific recordID
        /// </summary>
        /// <param name="recordID"></param>
        private void DeleteMatchItem(int recordID)
        {
            // Matches are gathered in a separate list and removed after the scan rather than while
            // matchList is being enumerated.
            GroupMatchItems matches = new GroupMatchItems();

            foreach (GroupMacthItem match in _repository.matchList)
            {
                if (match.PB_ID == recordID)
                {
                    matches.Add(match);
                }
            }

            foreach (GroupMacthItem match in matches)
            {
                _repository.matchList.Remove(match);
            }
        }

        /// <summary>
        /// make the relation list between phonebook groupitems and matchitems
        /// </summary>
        /// <param name="groupList"></param>
        /// <param name="matchList"></param>
        /// <returns></returns>
        private PhoneBookGroupItems MakeRelatedGroupList(PhoneBookGroupItems groupList, GroupMatchItems matchList)
        {
            // Returns null when either list is missing or empty; otherwise one clone per match
            // record whose group exists and is not the default. Records pointing at a default
            // group and at group 7 yield a list holding only a clone of group 7.
            PhoneBookGroupItems returnData = new PhoneBookGroupItems();

            if (groupList == null || groupList.Count == 0 || matchList == null || matchList.Count == 0)
                return null;

            foreach (GroupMacthItem match in matchList)
            {
                foreach (PhoneBookGroupItem group in groupList)
                {
                    if (match.GROUP_ID == group.RecordID
                        && group.IsDefault == false) // 기본 그룹은 제외
                    {
                        returnData.Add((PhoneBookGroupItem)group.Clone());
                        break;
                    }
                }
            }

            return returnData;
        }

        private PhoneBookGroupItems MakeDefaultGroup(PhoneBookGroupItems groupList)
        {
            // Returns a one-element list holding the first default group itself rather than a
            // clone, or null when the list is empty or has none.
            if (groupList == null || groupList.Count == 0)
                return null;

            PhoneBookGroupItems returnData;
            foreach (PhoneBookGroupItem group in groupList)
            {
                if (group.IsDefault) // 기본 그룹을 탐색
                {
                    returnData = new PhoneBookGroupItems();
                    returnData.Add(group);
                    return returnData;
                }
            }

            // 기본 그룹이 없으면 null
            return null;
        }

        /// <summary>
        /// Refresh the view
        /// </summary>
        public void RefreshView()
        {
            // Reruns Filter over every row, then recounts visible rows from the flags Filter just
            // set.
            if (GetCollectionView() != null)
            {
                GetCollectionView().Refresh();
                CurrentItemVMCount = GetCurrentItemVMCount();
            }
        }

        /// <summary>
        /// get the view collection
        /// </summary>
        /// <returns>ICollectionView</returns>
        public ICollectionView GetCollectionView()
        {
            // The default view is shared per source collection, so the filter set in
            // RefreshItemVMs stays in effect until ItemVMs is replaced.
            ICollectionView view = System.Windows.Data.CollectionViewSource.GetDefaultView(ItemVMs);
            return view;
        }

        /// <summary>
        /// calculate the number of the current item vms
        /// </summary>
        /// <returns>the number of the current item vms </returns>
        private int GetCurrentItemVMCount()
        {
            // Counts rows whose ViewedCurrentItem flag was set on the last filter pass; an empty
            // or missing list gives 0.
            if (this == null || ItemVMs == null || ItemVMs.Count == 0)
                return 0;

            int count = 0;

            foreach (PhonebookItemViewModel vm in ItemVMs)
            {
                if (vm.ViewedCurrentItem)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Log
        /// </summary>
        /// <param name="msg"></param>
        private void Log(string msg)
        {
            OBRARENLogger.Log(msg, 3);
        }

        private delegate void CallApplyColumnListEvent();
        /// <summary>
        /// Signature used to post SetFocusedItem through Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void delegateSetSelectedItem(PhonebookItemViewModel item);
    }
}
