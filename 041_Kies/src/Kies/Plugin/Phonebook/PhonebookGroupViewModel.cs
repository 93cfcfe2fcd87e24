/*
 * Wraps phonebook group records for data binding and for the group picker in the contact editor.
 * The base view model exposes one group's fields with change notification and tracks drag-over
 * state. The list class builds the groups a contact may be assigned to for one sync account. It
 * puts default groups first, may drop the not-assigned group, and falls back to it when nothing
 * else is left. The edit-view subclass tracks each group's checked state for one contact. Its
 * check and uncheck commands receive the detail view model as parameter, keep it, and enforce
 * single- or multi-group selection across that view model's GroupVMsForEditView.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

using Kies.MVVM;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Interface.Util;
using Kies.Locale.Resources;

namespace Kies.Plugin.Phonebook
{
    /// <summary>
    /// Exposes a PhoneBookGroupItem to bindings; most setters write straight through to the wrapped
    /// item and then raise PropertyChanged under the property's own name.
    /// </summary>
    public class PhonebookGroupViewModel : ViewModelBase
    {
        #region Command properties & methods

        private RelayCommand _GroupItemPreviewDragEnterCommand;
        public ICommand GroupItemPreviewDragEnterCommand
        {
            get
            {
                if (_GroupItemPreviewDragEnterCommand == null)
                {
                    _GroupItemPreviewDragEnterCommand = new RelayCommand(
                        execute => GroupItemPreviewDragEnterCommand_Execute(),
                        canexecute => true);
                }
                return _GroupItemPreviewDragEnterCommand;
            }
        }

        /// <summary>
        /// Sets IsDragOver so bindings can react while a drag hovers over the group item; the leave
        /// command below clears it again.
        /// </summary>
        public void GroupItemPreviewDragEnterCommand_Execute()
        {
            IsDragOver = true;
        }

        private RelayCommand _GroupItemPreviewDragLeaveCommand;
        public ICommand GroupItemPreviewDragLeaveCommand
        {
            get
            {
                if (_GroupItemPreviewDragLeaveCommand == null)
                {
                    _GroupItemPreviewDragLeaveCommand = new RelayCommand(
                        execute => GroupItemPreviewDragLeaveCommand_Execute(),
                        canexecute => true);
                }
                return _GroupItemPreviewDragLeaveCommand;
            }
        }

        public void GroupItemPreviewDragLeaveCommand_Execute()
        {
            IsDragOver = false;
        }
        #endregion

        private bool _isDragOver;
        public  bool IsDragOver
        {
            get { return _isDragOver; }
            set { _isDragOver = value; OnPropertyChanged("IsDragOver"); }
        }

        /// <summary>
        /// Never null after construction, because the constructor substitutes a new
        /// PhoneBookGroupItem when it is given null.
        /// </summary>
        public PhoneBookGroupItem _item { get; private set; }

        public String Name
        {
            // The getter reads ValidName while the setter writes GroupName, so reading Name right
            // after setting it returns whatever ValidName derives, not necessarily the assigned
            // text.
            get { return _item.ValidName; }
            set { _item.GroupName = value; OnPropertyChanged("Name"); }
        }

        public String SyncAccountName
        {
            get { return _item.SyncAccountName; }
        }

        private bool _checked = false;
        public bool Checked 
        {
            get { return _checked; }
            set { _checked = value; OnPropertyChanged("Checked"); }
        }

        public bool _calculateCount = false;
        private int _count = 0;
        /// <summary>
        /// When counting was requested and this is not the not-assigned group, the value stored
        /// through the setter is returned; otherwise it is the live size of the item's Items. For
        /// example, with _calculateCount true and Count set to 5, an ordinary group reports 5 even
        /// if Items holds 2, while the not-assigned group reports 2.
        /// </summary>
        public int Count
        {
            get 
            {
                if (_calculateCount && !_item.IsNotAssigned)
                    return _count;
                
                return _item.Items.Count; 
            }
            set { _count = value; OnPropertyChanged("Count"); }
        }

        public Boolean IsDefault
        {
            get { return _item.IsDefault; }
        }

        public Boolean IsNotAssigned
        {
            get { return _item.IsNotAssigned; }
        }

        public Boolean IsLock
        {
            get { return _item.IsLock; }
        }

        public Boolean IsReadOnly
        {
            get { return _item.IsReadOnly; }
        }

        public int RecordID
        {
            get { return _item.RecordID; }
            set { _item.RecordID = value; OnPropertyChanged("RecordID"); }
        }

        public String Photo
        {
            get { return _item.Photo; }
            set { _item.Photo = value; OnPropertyChanged("Photo"); }
        }

        public String PhotoType
        {
            get { return _item.PhotoType; }
            set { _item.PhotoType = value; OnPropertyChanged("PhotoType"); }
        }

        public String PhotoLocalPath
        {
            get { return _item.PhotoLocalPath; }
            set { _item.PhotoLocalPath = value; OnPropertyChanged("PhotoLocalPath"); }
        }

        public Boolean IsEditMode { get; set; }

        public Boolean IsDataChanged { get; set; }

        // group view 창의 edit 버튼을 활성화 해줌.
        public Boolean _isEditable = true;
        /// <summary>
        /// Setting _isEditable to false always disables editing, but setting it to true cannot
        /// force editing on; the item's own flags still decide.
        /// </summary>
        public Boolean IsEditable
        {
            get
            {
                if (_isEditable == false)
                    return false;

                // 편집 가능 버튼 조건 : Default 그룹 && ReadOnly 그룹 && Lock 그룹이 아닌 모든 것.
                return !_item.IsDefault && !_item.IsReadOnly && !_item.IsLock;
            }
            set
            {
                _isEditable = value;
            }
        }

        public bool IsDeleteAllItems { get; set; }

        #region initialize methods

        /// <summary>
        /// Only a non-null item whose PhotoType is IMAGE_ICON and whose Photo is set gets
        /// PhotoLocalPath filled from PhoneIconParser, so bindings have a file path to show. The
        /// CollectionChanged subscription keeps Count bindings fresh when members of the group
        /// change.
        /// </summary>
        protected PhonebookGroupViewModel(PhoneBookGroupItem item)
        {
            _item = item == null ? new PhoneBookGroupItem() : item;
            if (item != null && item.PhotoType == "IMAGE_ICON" && item.Photo != null )
            {
                item.PhotoLocalPath = PhoneIconParser.MakeIconPath(item.Photo);
            }

            _item.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
        }

        /// <summary>
        /// The base constructor runs first, so _calculateCount is still false while the base
        /// constructor subscribes to Items.
        /// </summary>
        public PhonebookGroupViewModel(PhoneBookGroupItem item, Boolean calculateCount) : this(item) 
        {
            _calculateCount = calculateCount;
        }

        /// <summary>
        /// Detaches the handler attached in the constructor; delegate equality by target and method
        /// lets the newly built delegate match the original one.
        /// </summary>
        ~PhonebookGroupViewModel()
        {
            _item.Items.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
        }
        #endregion
        /// <summary>
        /// Raises Count for any add, remove or reset of the group's members, whichever source the
        /// getter currently uses.
        /// </summary>
        private void Items_CollectionChanged(System.Object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Count");
        }

    }

    /// <summary>
    /// The group choices shown in the contact edit view for one sync account, built once by the
    /// constructor from the group list view model.
    /// </summary>
    public class PhonebookGroupViewModelListForEditView : ObservableCollection<PhonebookGroupViewModelForEditView>
    {
        /// <summary>
        /// An edit-view model is built for every group, and only those whose SyncAccountName equals
        /// syncAccountName are kept. item and item.Groups must be non-null, because each edit-view
        /// constructor reads item.Groups.Count.
        /// </summary>
        public PhonebookGroupViewModelListForEditView(PhonebookGroupListViewModel groupVMs, String syncAccountName, PhonebookItem item, bool filterSyncAccount, bool mustHaveDefaultGroup)
        {
            PhonebookGroupViewModelForEditView notAssignedGroupVMForEditView = null;
            PhonebookGroupViewModelForEditView groupVMForEditView;
            foreach (PhonebookGroupViewModel groupVM in groupVMs.Items)
            {
                groupVMForEditView = new PhonebookGroupViewModelForEditView(groupVM._item, item, mustHaveDefaultGroup);
                if (syncAccountName == groupVM._item.SyncAccountName)
                {
                    if (groupVM._item.IsNotAssigned)
                    {
                        notAssignedGroupVMForEditView = groupVMForEditView;
                    }

                    //생성일 순서가 최초이므로 INserT 순서로 보면 전화기 지원 그룹, 전화기 지원하지만 예전 그룹, 계정정보 그룹
                    //Note: 계정정보 그룹 이 항상 하나이므로 별도로 필터에서 계정 추가 로직을 별도로 탈 필요는 없는거 같음
                    if (groupVM._item.IsDefault)
                    {
                        // Default groups are inserted at index 0, so with several default groups
                        // the last one met ends up first, ahead of all other groups kept in their
                        // original order.
                        this.Items.Insert(0, groupVMForEditView);
                    }
                    else
                    {
                        this.Items.Add(groupVMForEditView);
                    }
                }
            }

            // 이미 설정된 그룹에 그룹미지정이 있다면 노출이 되면 안된다 그룹에 대한 설정은 이미 끝난 상태 이므로
            bool IsAssignGroup = ((item.Groups != null) && (item.Groups.Count == 1) && item.Groups[0].IsNotAssigned);

            // 그룹보기에서 그룹미지정을 보고 있을 때 그 그룹미지정을 연필 버튼으로 편집할 수 있다. 따라서 노출해줘야함
            bool IsEditNotAssigned = groupVMs.IsGroupViewSelected && ((groupVMs.SelectedItem != null) && groupVMs.SelectedItem._item.IsNotAssigned);

            // 계정후보에서 그룹미지정일경우 노출 X
            bool isOneToOneGroupDelection = false;
            // 항목 추가 미리보기시 노출되는 이유
            // 이미 설정된 그룹도 노출되여야함 save시 기본그룹으로 넘어가므로
            Kies.Common.DeviceServiceLib.DeviceDataService.Data.SyncAccountType type
                        = SyncAccountInfo.GetAccountType(syncAccountName);
            // For LOCAL, SIM and USIM accounts the not-assigned group is always kept. For other
            // accounts it is removed when a default group is required. It is also removed when
            // filtering a non-local account, unless group view is editing the not-assigned group
            // or the contact belongs only to the not-assigned group.
            if ((type == SyncAccountType.LOCAL) || (type == SyncAccountType.SIM) || (type == SyncAccountType.USIM))
            {

                isOneToOneGroupDelection = false;
            }
            else if(mustHaveDefaultGroup || (filterSyncAccount && !SyncAccountInfo.IsLocalName(syncAccountName) && !IsEditNotAssigned && !IsAssignGroup))
            {
                isOneToOneGroupDelection = true;
            }
            if (isOneToOneGroupDelection && (notAssignedGroupVMForEditView != null))
            {
                this.Items.Remove(notAssignedGroupVMForEditView);
            }

            // If filtering left nothing, the list view model's not-assigned group is added as the
            // only entry, so the editor still has a choice whenever such a group exists.
            PhoneBookGroupItem notAssignedGroup = groupVMs.GetNotAssignedGroup();
            if (this.Items.Count == 0 && notAssignedGroup != null)
                this.Items.Insert(0, new PhonebookGroupViewModelForEditView(notAssignedGroup, item,mustHaveDefaultGroup));

            // 추가된 아이템인 경우 그룹을 세팅하는데 위에 IsChecked 의 기본 값이 Group 의 IsDefault == true 인 경우 체크하도록 되어있다.
            // 이로인해 실재로 추가되는 아이템은 아무 그룹에도 속하지 않는데 그룹이 체크되어있다는 page 에게 알려주는 flag 가 된다.
            // 이를 수정하기 위해서 아래와 같은 코드를 추가하였는데 추가된 아이템이 그룹을 지정한 상황이 아니라 체크를 다 해제하도록 flag 값을 검사후 보정한다.
            if ((item.Groups != null) && (item.Groups.Count == 0))
            {
                // A contact with an empty group list starts with every default group checked by
                // the edit-view constructor. Resetting both the current and the initial state to
                // unchecked makes ChangeTypeForEditView report None for every entry.
                foreach (PhonebookGroupViewModelForEditView groupVM in this.Items)
                {
                    groupVM.InitCheckedValue(false);
                }
            }
        }
    }

    /// <summary>
    /// One group row in the contact edit view, tracking whether the contact being edited is in this
    /// group and how that differs from the state it was opened with.
    /// </summary>
    public class PhonebookGroupViewModelForEditView : PhonebookGroupViewModel
    {
        public enum ChangeType
        {
            None = 0,
            Added,
            Removed
        }

        public Boolean _isChecked = false;
        /// <summary>
        /// Baseline that ChangeTypeForEditView compares _isChecked against; it is moved only by
        /// InitCheckedValue or by setting ChangeTypeForEditView to None.
        /// </summary>
        private Boolean _isInitialChecked = false;
        /// <summary>
        /// The detail view model most recently passed to a check or uncheck command; the
        /// IsItemChecked setter uses it to refresh GroupNames.
        /// </summary>
        private PhonebookDetailViewModel itemVM = null;
        /// <summary>
        /// True only for a default group created with mustHaveDefaultGroup; it is assigned in the
        /// constructor and not read by the code here.
        /// </summary>
        private Boolean _mustCheckedGroup = false;

        public Boolean IsItemChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                // Only a real change is stored and forwarded as a GroupNames refresh on the detail
                // view. IsItemChecked itself is not raised here; SetIsItemChecked adds that
                // notification.
                if (_isChecked != value)
                {
                    _isChecked = value;
                    if (itemVM != null)
                        itemVM.OnPropertyChanged("GroupNames");
                }
            }
        }

        private void SetIsItemChecked(bool val)
        {
            IsItemChecked = val;
            OnPropertyChanged("IsItemChecked");
        }

        /// <summary>
        /// Compares the current state with the baseline: a group opened unchecked and now checked
        /// reports Added, one opened checked and now unchecked reports Removed. Assigning None
        /// commits the current state as the new baseline, and other assigned values are ignored.
        /// </summary>
        public ChangeType ChangeTypeForEditView
        {
            get
            {
                if (_isChecked == _isInitialChecked)
                {
                    return ChangeType.None;
                }
                else
                {
                    if (_isChecked == false)
                        return ChangeType.Removed;
                    return ChangeType.Added;
                }
            }
            set
            {
                switch (value)
                {
                    case ChangeType.None:
                        _isInitialChecked = _isChecked;
                        break;
                    default:
                        break;
                }
            }
        }

        public PhonebookGroupViewModelForEditView(PhoneBookGroupItem group, PhonebookItem item, bool mustHaveDefaultGroup)
            : base(group) 
        {

            // Checked when the contact already belongs to this group, or when the contact has no
            // groups and this is a default group, so a new contact starts with each default group
            // checked.
            _isChecked = ((item.Groups.Count == 0) && group.IsDefault) || item.Groups.Contains(group);
            _isInitialChecked = _isChecked;
            _mustCheckedGroup = group.IsDefault ? mustHaveDefaultGroup : false;
        }

        private RelayCommand _onCheckedCommand;
        public ICommand OnCheckedCommand
        {
            get
            {
                if (_onCheckedCommand == null)
                {
                    _onCheckedCommand = new RelayCommand(
                        param => OnCheckedCommand_Execute(param),
                        canexecute => true);
                }
                return _onCheckedCommand;
            }
        }

        /// <summary>
        /// IsItemChecked is read as the state the row holds when the command fires. Devices with
        /// multi-group support and a limit of at least two follow the multi-group rules below. All
        /// other devices allow exactly one checked group.
        /// </summary>
        public void OnCheckedCommand_Execute(object sender)
        {
            itemVM = sender as PhonebookDetailViewModel;
            if (itemVM == null)
                return;

            if (itemVM.SupportMultiGroup && itemVM.MultiGroupLimit >= 2)   // MultiGroup 을 지원하는 Evvinor 이면
            {
                if (IsItemChecked)
                {
                    // Checking the not-assigned group clears the first other real group found
                    // checked, and checking a real group clears a checked not-assigned group. Only
                    // one is cleared per call, because of the break.
                    if (_item.IsNotAssigned)
                    {
                        // Checked 되어있는 그룹항목을 찾아서 checked 상태를 false 로 설정한다.
                        foreach (PhonebookGroupViewModelForEditView checkedItemVM in itemVM.GroupVMsForEditView)
                        {
                            if (checkedItemVM.IsItemChecked && (checkedItemVM._item.IsNotAssigned == false) && (checkedItemVM._item != _item))  // checked 된 아이템은 하나
                            {
                                checkedItemVM.SetIsItemChecked(false);
                                break;
                            }
                        }
                    }
                    else if (IsNotassignItemChecked(itemVM))
                    {
                        foreach (PhonebookGroupViewModelForEditView checkedItemVM in itemVM.GroupVMsForEditView)
                        {
                            if (checkedItemVM.IsItemChecked && checkedItemVM._item.IsNotAssigned && (checkedItemVM._item != _item))  // checked 된 아이템은 하나
                            {
                                checkedItemVM.SetIsItemChecked(false);
                                break;
                            }
                        }
                    }
                    else if (GetCheckedGroupCount(itemVM) > itemVM.MultiGroupLimit)
                    {
                        // The count already includes this row, so with a limit of 3 the fourth
                        // checked group shows the message and is unchecked again.
                        String maxMultiGroupMsg = String.Format(Res.MNU_MultiGroupLimitCount, itemVM.MultiGroupLimit);
                        PhonebookPlugin.ShowMessageBox(Res.MNU_MultiGroupLimitOver + "\r\n" + maxMultiGroupMsg, Res.MNU_Group, MessageBoxButton.OK);
                        SetIsItemChecked(false);
                    }

                    itemVM.OnPropertyChanged("GroupNames");
                    // Reached by each multi-group branch on a checked row, including the one that
                    // reverted an over-limit check, so the data is flagged as changed even then.
                    itemVM.IsDataChanged = true;
                }
                else
                {
                    //MultiGroupSupport에서는 화면상으로 다른것은 강제로 false처리하나...2007에서는
                    //checkevent가 발생안안해서 체크를 넘겨버림으로 인해 데이터 유효성 문제 vd42792 | [Evvinor2008][3schedule][10.15.35] S2-V400 checkbox visible. 그에따른 수정.

                    SetIsItemChecked(true);
                    // A check command arriving while the row reads unchecked re-checks it and
                    // records this row as the detail view's GroupVMForEditView.
                    itemVM.GroupVMForEditView = this;
                }
            }
            else    // MultiGroup 을 지원하지 않는 Evvinor 이면
            {
                // Single-group mode clears every other checked row without stopping early. This
                // row is then checked, and IsDataChanged is set only if it was not already
                // checked.
                foreach (PhonebookGroupViewModelForEditView checkedItemVM in itemVM.GroupVMsForEditView)
                {
                    if (checkedItemVM.IsItemChecked && (checkedItemVM._item != _item))  // check 상태처리는 하나만 한다.
                    {
                        checkedItemVM.SetIsItemChecked(false);
                    }
                }

                if (IsItemChecked == false)
                {
                    SetIsItemChecked(true);
                    itemVM.OnPropertyChanged("GroupNames");
                    itemVM.IsDataChanged = true;
                }
                else
                {
                    itemVM.OnPropertyChanged("GroupNames");
                }
            }

            // Checking a group flagged IsStarredInAndroid marks the contact as favorite; only the
            // multi-group uncheck path clears Favorite again.
            if (_item.IsStarredInAndroid)
                itemVM.Favorite = true;
        }

        private RelayCommand _onUnCheckedCommand;
        public ICommand OnUnCheckedCommand
        {
            get
            {
                if (_onUnCheckedCommand == null)
                {
                    _onUnCheckedCommand = new RelayCommand(
                        param => OnUnCheckedCommand_Execute(param),
                        canexecute => true);
                }
                return _onUnCheckedCommand;
            }
        }

        /// <summary>
        /// Devices without multi-group support only record itemVM here. If the row still reads
        /// checked, clearing it is the whole effect. Otherwise the rules below keep at least one
        /// group checked, falling back to the not-assigned group or the first row.
        /// </summary>
        public void OnUnCheckedCommand_Execute(object sender)
        {
            itemVM = sender as PhonebookDetailViewModel;
            if (itemVM == null)
                return;

            if (itemVM.SupportMultiGroup && itemVM.MultiGroupLimit >= 2)   // MultiGroup 을 지원하는 Evvinor 이면
            {
                if (IsItemChecked)
                {
                    SetIsItemChecked(false);
                    return;
                }

                if (_item.IsNotAssigned)
                {
                    // The not-assigned group cannot be left unchecked when no other group is
                    // checked, so it is checked again.
                    if (GetCheckedGroupCount(itemVM) == 0)
                    {
                        SetIsItemChecked(true);
                    }
                }
                else
                {
                    if (IsNotassignItemChecked(itemVM))
                    {
                        foreach (PhonebookGroupViewModelForEditView checkedItemVM in itemVM.GroupVMsForEditView)
                        {
                            if (checkedItemVM.IsItemChecked && (checkedItemVM._item.IsNotAssigned == false) && (checkedItemVM._item != _item))  // checked 된 아이템은 하나
                            {
                                checkedItemVM.SetIsItemChecked(false);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // With nothing checked, the not-assigned row is checked if present,
                        // otherwise the first row of the list; an empty list leaves everything
                        // unchecked.
                        if (GetCheckedGroupCount(itemVM) == 0)
                        {
                            Boolean isNotAssigned = false;
                            foreach (PhonebookGroupViewModelForEditView checkedItemVM in itemVM.GroupVMsForEditView)
                            {
                                if (checkedItemVM._item.IsNotAssigned)
                                {
                                    checkedItemVM.SetIsItemChecked(true);
                                    isNotAssigned = true;
                                    break;
                                }
                            }

                            if (!isNotAssigned && itemVM.GroupVMsForEditView.Count > 0)
                                itemVM.GroupVMsForEditView[0].SetIsItemChecked(true);
                        }
                    }
                }

                // Uses the detail view's profile rather than _mustCheckedGroup, so a default group
                // springs back to checked whenever that profile requires it.
                if (itemVM.Profile.MustHaveDefaultGroup && this._item.IsDefault)
                {
                    SetIsItemChecked(true);
                }

                if (_item.IsStarredInAndroid)
                    itemVM.Favorite = false;

                itemVM.OnPropertyChanged("GroupNames");
                itemVM.IsDataChanged = true;
            }
        }

        /// <summary>
        /// True when any not-assigned row in the detail view's list is checked; an empty list
        /// yields false.
        /// </summary>
        protected Boolean IsNotassignItemChecked(PhonebookDetailViewModel itemVM)
        {
            foreach (PhonebookGroupViewModelForEditView checkedItemVM in itemVM.GroupVMsForEditView)
            {
                if (checkedItemVM._item.IsNotAssigned && checkedItemVM.IsItemChecked)
                {
                    return true;
                }
            }

            return false;
        }

        //기본매칭(이미 지정된) 그룹이 선택된 paeg 에서 새 그룹을 선택하면 기본매칭이 선택되어지지 않도록 개수를 카운트 하기 위한 함수 | VD42837
        protected int GetCheckedGroupCount(PhonebookDetailViewModel itemVM)
        {
            // Counts every checked row in the detail view's list, including this row and the
            // not-assigned row.
            int count = 0;
            foreach (PhonebookGroupViewModelForEditView checkedItemVM in itemVM.GroupVMsForEditView)
            { 
                if(checkedItemVM.IsItemChecked)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Sets the current state and the baseline together without raising notifications, so
        /// ChangeTypeForEditView reports None and bound views keep showing the old state until they
        /// re-read it.
        /// </summary>
        public void InitCheckedValue(Boolean isCheck)
        {
            _isChecked = isCheck;
            _isInitialChecked = _isChecked;
        }
    }
}
