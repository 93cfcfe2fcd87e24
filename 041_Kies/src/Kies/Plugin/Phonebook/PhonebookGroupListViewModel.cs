/*
 * Presents a device's phonebook groups as a selectable, filtered and sorted WPF list and lets the
 * user add, rename and delete groups and drop contacts onto them. Init wraps each
 * PhoneBookGroupItem in a view model and fills Items. After that, Items_CollectionChanged copies
 * every add or removal back into the shared group collection and the current sync account's
 * Groups, and raises IsDataChanged. The default collection view over Items is filtered by profile
 * and current account and sorted with CustomGroupListComparer, so the order of Items differs from
 * the displayed order. Init must run first, because most members read the _profile, _groups and
 * fallback not-assigned group it sets up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.UI.Controls;
using Evvinor.UI.Controls;
using Kies.UI.Util;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;
using DeviceHost.Popup;
using GongSolutions.Wpf.DragDrop;

namespace Kies.Plugin.Phonebook
{
    /// <summary>
    /// List view model for the group pane. The base class supplies Items, SelectedItem and
    /// SelectedItems. IDropTarget lets the drag-and-drop library send drags over the list to
    /// DragOver and Drop. The commands and context menus below are bound by the view and lead into
    /// the add, edit and delete helpers.
    /// </summary>
    public class PhonebookGroupListViewModel : MultiDragListViewModelBase<PhonebookGroupViewModel>, IHasContextMenu, IDropTarget
    {
        /// <summary>
        /// Callback that reports whether a contact is being edited elsewhere.
        /// CheckBeforeAddOrDelGroup and AddNewGroupItemToGroupVMList invoke it without a null test,
        /// so it has to be assigned before either runs.
        /// </summary>
        internal IsEditing IsItemEditing;

        /// <summary>
        /// Profile that drives limits, filtering and popup settings. Init sets it, and
        /// SetSyncAccount replaces it with the chosen account's own profile when that account has
        /// one.
        /// </summary>
        private PhonebookProfile _profile;
        /// <summary>
        /// Profile passed to Init. SetSyncAccount falls back to it for accounts whose Item.Profile
        /// is null.
        /// </summary>
        private PhonebookProfile _defaultProfile;

        /// <summary>
        /// Model collection that the group list mirrors. Once the handler is attached,
        /// Items_CollectionChanged adds and removes the underlying PhoneBookGroupItem here whenever
        /// Items changes.
        /// </summary>
        private PhoneBookGroupItems _groups;
        /// <summary>
        /// Group that is selected as the fallback after deletions and by SetDefaultGroupSelected,
        /// and whose Count is re-announced after removals. Init normally finds or creates it. In
        /// the per-account layout it stays null when the only not-assigned group found belongs to
        /// the local account and the current account is a different one.
        /// </summary>
        private PhonebookGroupViewModel _notAssignedGroupVM;

        /// <summary>
        /// Setting this does not re-run the list filter. SetSyncAccount sets it and then calls
        /// RefreshView so that the visible groups follow the new account.
        /// </summary>
        public PhonebookSyncAccountViewModel CurrentSyncAccount
        {
            get
            {
                return _currentSyncAccount;
            }
            set
            {
                _currentSyncAccount = value;
                OnPropertyChanged("CurrentSyncAccount");
            }
        }

        private PhonebookSyncAccountViewModel _currentSyncAccount;

        private Kies.Interface.Framework.IPlugin _plugin;

        /// <summary>
        /// Called from GroupSelectedCommand_Execute with the ListBox's selected items whenever at
        /// least one group is selected.
        /// </summary>
        internal SelectionChanged OnSelectionChanged;

        /// <summary>
        /// Receives one history entry per add, delete or rename. Every entry carries null data and
        /// UndoRedoEmptyCommand, whose delegates only return true.
        /// </summary>
        private UndoManager<object> _undoManager;

        public PhonebookSyncAccountListViewModel SyncAccounts
        { 
            get
            {
                return _syncAccounts;
            }

            set
            {
                _syncAccounts = value;
                OnPropertyChanged("SyncAccounts");
            }
        }

        private PhonebookSyncAccountListViewModel _syncAccounts;

        /// <summary>
        /// Set to true when groups are added (except default groups), removed, renamed or given a
        /// new photo. Nothing in this class sets it back to false.
        /// </summary>
        public bool IsDataChanged
        {
            get
            {
                return _isDataChanged;
            }
            set
            {
                _isDataChanged = value;
                OnPropertyChanged("IsDataChanged");
            }
        }

        private bool _isDataChanged;

        /// <summary>
        /// Index bound to the list control. DeleteGroupItem reads and restores it, and the Up and
        /// Down key handling moves it.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }

        private int _selectedIndex;

        /// <summary>
        /// Decides whether groups may be added or edited for the current account. With no profile
        /// yet it allows editing. For a non-local account it defers to CanEditGroup. For a local or
        /// missing account it requires a positive GroupMaxByte, so a profile with GroupMaxByte 0
        /// makes local groups read-only.
        /// </summary>
        public bool IsCurrentAccountGroupEditable
        {
            get
            {
                if (_profile == null)
                {
                    return true;
                }

                // A null account, or a local one, falls through to the byte-limit rule below.
                if (_currentSyncAccount != null && !_currentSyncAccount.IsLocal)
                {
                    return _currentSyncAccount.CanEditGroup;
                }
				else
                {
                    return GroupNameMaxLimit > 0;
                }             
            }
        }

        /// <summary>
        /// Reads the flags on the underlying item rather than on the view model. Default,
        /// not-assigned, locked and read-only groups make this false, so DeleteButtonCanExecute and
        /// EditButtonCanExecute also report false for them.
        /// </summary>
        public bool IsSelectedGroupEditable
        {
            get
            {
                return SelectedItem != null && !SelectedItem._item.IsDefault && !SelectedItem._item.IsNotAssigned && !SelectedItem._item.IsLock && !SelectedItem._item.IsReadOnly;
            }
        }

        /// <summary>
        /// Passed to every PhonebookGroupViewModel created here. It is true only when the profile
        /// supports groups and multiple accounts and keeps groups shared across accounts. It
        /// dereferences _profile, so it needs a profile to be set.
        /// </summary>
        public bool CalculateCount
        {
            get
            {
                return _profile.IsGroupSupported && _profile.IsMultipleAccountSupport && !_profile.IsAccountGroupSeperated;
            }
        }

        /// <summary>
        /// Byte limit for group names, taken from the profile. It is 0 until a profile is set.
        /// </summary>
        public int GroupNameMaxLimit
        {
            get
            {
                if (_profile == null)
                {
                    return 0;
                }
                return _profile.GroupMaxByte;
            }
        }

        /// <summary>
        /// Returns a fixed default string until a profile is set, then the profile's own code page.
        /// </summary>
        public string CodePage
        {
            get
            {
                if (_profile == null)
                {
                    return "1200";
                }
                return _profile.CodePage;
            }
        }

        /// <summary>
        /// Counts the groups in Items, the full unfiltered list, that belong to the current
        /// account. Local accounts match by SyncAccountInfo.IsLocalName and others by exact name.
        /// For example, groups owned by "A", "A" and "B" with non-local current account "A" give 2.
        /// The result is 0 when the account's Item is null.
        /// </summary>
        public int GroupCountInCurrentSyncAccount
        {
            get
            {
                int retVal = 0;
                foreach (PhonebookGroupViewModel group in Items)
                {
                    if (_currentSyncAccount.Item != null && group._item != null)
                    {
                        if (_currentSyncAccount.IsLocal)
                        {
                            if (SyncAccountInfo.IsLocalName(group._item.SyncAccountName))
                            {
                                retVal += 1;
                            }
                        }
                        else
                        {
                            if (group._item.SyncAccountName == _currentSyncAccount.Item.Name)
                            {
                                retVal += 1;
                            }
                        }
                    }
                }
                
                return retVal;
            }
        }

        /// <summary>
        /// Copied onto each added group's item as TwoPhoneMode by Items_CollectionChanged.
        /// </summary>
        public string CurrentTwophoneMode
        {
            get;
            set;
        }
        /// <summary>
        /// To check whether if the Groups Tab is selected or All Tab is selected as it is required to redirect to Groups Tab after saving the changes on All Tab: 
        /// While changing groups on contact items in All Tab which will be at Usim group.
        /// (Issue raised by MC PROJ - ICPB6804431)
        /// </summary>       
        public bool IsAllTabGroupChanged
        {
            get
            {
                return _isAllTabGroupChanged;
            }
            set
            {
                _isAllTabGroupChanged = value;               
                OnPropertyChanged("IsAllTabGroupChanged");
            }
        }
        /// <summary>
        /// GroupSelectedCommand_Execute does nothing unless this is true.
        /// </summary>
        public bool IsGroupViewSelected = false;
        /// <summary>
        /// True while Init rebuilds Items. Selection events handled during that time clear
        /// SelectedItem instead of being processed.
        /// </summary>
        private bool blockGroupSelectionChangedEvent = false;
        private bool _isAllTabGroupChanged;

        /// <summary>
        /// Only stored and change-notified in this class.
        /// </summary>
        public bool IsAllTabGroupSave
        {
            get
            {
                return _isAllTabGroupSave;
            }
            set
            {
                _isAllTabGroupSave = value;
                OnPropertyChanged("IsAllTabGroupSave");
            }
        }

        private bool _isAllTabGroupSave;


        #region Constructor
        /// <summary>
        /// Leaves the undo manager and plugin null. Deletion, adding, the inline rename, the
        /// deferred part of Init, DragOver and Drop use them directly, so those paths need the
        /// other constructor.
        /// </summary>
        public PhonebookGroupListViewModel()
        {
        }

        public PhonebookGroupListViewModel(UndoManager<object> undoManager, Kies.Interface.Framework.IPlugin plugin)
        {
            _undoManager = undoManager;
            _plugin = plugin;
        }

        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription on the current
        /// Items, even when LoadPlugin runs again or after Init has already subscribed.
        /// </summary>
        internal void LoadPlugin()
        {
            if (Items != null)
            {
                Items.CollectionChanged -= Items_CollectionChanged;
                Items.CollectionChanged += Items_CollectionChanged;
            }
        }

        #endregion Constructor

        /// <summary>
        /// Rebuilds the list from the model. Items is replaced with a new collection and filled
        /// while the change handler is not attached, so groups taken from the model are not written
        /// back into it. profile must be non-null, because the loop reads it. Every path that
        /// completes returns true.
        /// </summary>
        public bool Init(PhoneBookGroupItems groups, PhonebookSyncAccountListViewModel syncAccounts, PhonebookProfile profile, int oldSelectedItemIndex)
        {
            _groups = groups;
            _profile = profile;
            _defaultProfile = _profile;

            if (syncAccounts != null)
            {
                CurrentSyncAccount = syncAccounts.SelectedItem;
            }

            Items = new ObservableCollection<PhonebookGroupViewModel>();

            bool containNotAssignedGroup = false;
            _notAssignedGroupVM = null;

            blockGroupSelectionChangedEvent = true;
            _groups.InitNewAllocateID();
            foreach (PhoneBookGroupItem group in _groups)
            {
                PhonebookGroupViewModel groupVM = new PhonebookGroupViewModel(group, CalculateCount);
                // Groups of a non-editable account are marked non-editable, unless their account
                // name is empty or equals the phone-contact name.
                if( !IsCurrentAccountGroupEditable && (!String.IsNullOrEmpty(group.SyncAccountName) && group.SyncAccountName != SyncAccountInfo.PHONE_CONTACT_STRING ) )
                    groupVM.IsEditable = false;

                if (groupVM._item.IsDefault)
                {
                    Items.Insert(0, groupVM); // default group is always located at 0
                }
                else
                {
                    Items.Add(groupVM);
                }

                // How not-assigned groups are handled depends on the layout. With groups shared
                // across accounts, the last not-assigned group met becomes the fallback. With
                // groups kept per account, only the current account's not-assigned group becomes
                // the fallback, and one owned by the local account still counts as present, so no
                // dummy is made for it.
                if (group.IsNotAssigned)
                {
                    if (_profile.IsAccountGroupSeperated == false)
                    {
                        _notAssignedGroupVM = groupVM;
                        containNotAssignedGroup = true;
                    }
                    else
                    {
                        if (syncAccounts != null)
                        {
                            PhonebookSyncAccountViewModel syncAccount = syncAccounts.Find(groupVM._item.SyncAccountName);
                            if (syncAccount != null)
                            {
                                // if it do not contain not assigned group, create dummy not assigned group for current sync account
                                if (_currentSyncAccount == syncAccount)
                                {
                                    _notAssignedGroupVM = groupVM;
                                }

                                // if current account is local, skip generate dummy (it contain always not assigned group)
                                if (syncAccount.IsLocal)
                                {
                                    containNotAssignedGroup = true;
                                }
                            } 
                        }
                    }
                }
            }

            blockGroupSelectionChangedEvent = false;
            // The handler is attached only now. The dummy group added below is therefore the first
            // change that flows into _groups and the current account's Groups.
            Items.CollectionChanged += Items_CollectionChanged;

            // generate dummy not assigned group
            if (containNotAssignedGroup == false && _notAssignedGroupVM == null)
            {
                // Created only when no fallback was found and no local not-assigned group was
                // seen. In the per-account layout it is given a fixed account name string. Because
                // the handler is already attached, adding it also sets IsDataChanged unless the
                // created item reports IsDefault.
                PhoneBookGroupItem notAssignedGroupItem = PhoneBookGroupItem.CreateNotAssignedGroup();
                if (_profile.IsAccountGroupSeperated)
                {
                    notAssignedGroupItem.SyncAccountName = "vnd.sec.contact.phone;vnd.sec.contact.phone";
                }
                _notAssignedGroupVM = new PhonebookGroupViewModel(notAssignedGroupItem, CalculateCount);
                Items.Add(_notAssignedGroupVM);
            }

            // Sorting acts on the default view and leaves Items in insertion order. The index
            // restored below is therefore applied to Items, not to the displayed order.
            this.Sort();

            // Restoring the old selection is queued on the UI dispatcher, so it runs after Init
            // returns and after SyncAccounts has been set. Example: oldSelectedItemIndex 2 with 5
            // items queues selection of Items[2], while an index of -1 or 5 clears the selection
            // straight away.
            if (oldSelectedItemIndex != -1 && this.Items.Count > oldSelectedItemIndex)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                {
                    // on the LARC exists, Item re-allocate in Edit popup and create another group on other menu.
                    if (_currentSyncAccount != null && profile.IsMultipleAccountSupport == true)
                    {
                        // With multiple accounts, the old index is restored only if that group
                        // belongs to the current account by name. Otherwise the selection is left
                        // as it is.
                        if (_currentSyncAccount.Name == Items[oldSelectedItemIndex]._item.SyncAccountName)
                        {
                            this.SelectedItem = this.Items[oldSelectedItemIndex];
                        }

                    }
                    else
                    {
                        this.SelectedItem = this.Items[oldSelectedItemIndex];
                    }

                    // This check runs inside the queued action only. When the main view's current
                    // account has type SyncAccountType.OUTLOOK_EMAIL, it raises
                    // IsAllTabGroupChanged after the selection is restored.
                    if (_plugin.MainView.DataContext is PhonebookMainViewModel && (_plugin.MainView.DataContext as PhonebookMainViewModel).CurrentSyncAccount != null)
                    {
                        if ((_plugin.MainView.DataContext as PhonebookMainViewModel).CurrentSyncAccount.AccountType == SyncAccountType.OUTLOOK_EMAIL)
                        {
                            IsAllTabGroupChanged = true;
                        }
                    }
                }));
            }
            else
            {
                this.SelectedItem = null;
            }

            // Assigned last, after the selection handling above, which raises its change
            // notification.
            this.SyncAccounts = syncAccounts;
            return true;
        }

        /// <summary>
        /// Returns the fallback group's model item, or null when Init or SetSyncAccount left no
        /// fallback view model.
        /// </summary>
        public PhoneBookGroupItem GetNotAssignedGroup()
        {
            if (_notAssignedGroupVM == null)
            {
                return null;
            }

            return _notAssignedGroupVM._item;
        }

        /// <summary>
        /// Searches every group in Items, including ones the filter hides, with a case-sensitive
        /// ordinal comparison. Returns the first match, or null.
        /// </summary>
        public PhonebookGroupViewModel GetGroupVMByName(string groupName)
        {
            foreach (PhonebookGroupViewModel group in Items)
            {
                if (group._item.GroupName.Equals(groupName))
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search over all of Items for the first group with this RecordID. Returns null
        /// when none matches.
        /// </summary>
        public PhonebookGroupViewModel GetGroupVMByRecordID(int recordId)
        {
            foreach (PhonebookGroupViewModel group in Items)
            {
                if (group._item.RecordID == recordId)
                {
                    return group;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches by reference, not by name or ID, so only the exact item instance held by a view
        /// model is found.
        /// </summary>
        private PhonebookGroupViewModel GetGroupVMByGroupItem(PhoneBookGroupItem group)
        {
            foreach (PhonebookGroupViewModel groupVM in Items)
            {
                if (groupVM._item == group)
                {
                    return groupVM;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true when the add or delete may go ahead. While a contact is being edited, the
        /// user is asked first. Yes also sets IsAddOrDeleteFromGroupViewWhenItemEditing, and No
        /// cancels.
        /// </summary>
        private bool CheckBeforeAddOrDelGroup()
        {
            if (IsItemEditing())
            {
                MessageBoxResult userAnswer = PhonebookPlugin.ShowMessageBox(Res.MSG_ExistWorkingTask + "\r\n" + Res.MSG_AskingGoOn, Res.MSG_MainTitle, MessageBoxButton.YesNo);
                if (userAnswer == MessageBoxResult.Yes)
                {
                    IsAddOrDeleteFromGroupViewWhenItemEditing = true;
                    return true;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Outcome of the delete-mode popup. Nothing stays chosen when no selected group has
        /// contacts, because then no popup is shown. The removal loop marks those groups with
        /// IsDeleteAllItems true, the same as DeleteGroupAndContactsBoth.
        /// </summary>
        private enum SelectedDeleteMethod
        {
            DeleteOnlyGroup = 0,
            DeleteGroupAndContactsBoth = 1,
            Nothing = 2,
        }

        /// <summary>
        /// Removes the selected groups after three checks, each of which stops with a message and
        /// removes nothing: an empty selection, a selection as large as Items, or any default,
        /// not-assigned, locked or read-only group in the selection. The groups then leave Items
        /// one by one, and the change handler removes each from the model and from the current
        /// account.
        /// </summary>
        private void DeleteGroupItem()
        {
            if (this.SelectedItems.Count == 0)
            {
                PhonebookPlugin.ShowMessageBox(Res.MSG_ThereIsNoSelectedItem, Res.MNU_Notice, MessageBoxButton.OK);
                return;
            }

            if (this.Items.Count == this.SelectedItems.Count)
            {
                PhonebookPlugin.ShowMessageBox(Res.MSG_NeedOneMoreGroupAtLeast, Res.MNU_Notice, MessageBoxButton.OK);
                return;
            }

            bool hasLinkedContacts = false;
            // The removal loop walks this copy instead of SelectedItems, so changes to the live
            // selection while groups leave Items do not change which groups are removed.
            List<PhonebookGroupViewModel> SelectedItemsCopy = new List<PhonebookGroupViewModel>();
            foreach (PhonebookGroupViewModel selectedGroup in this.SelectedItems)
            {
                if (selectedGroup._item.IsDefault || selectedGroup._item.IsNotAssigned || selectedGroup.IsLock || selectedGroup.IsReadOnly)
                {
                    PhonebookPlugin.ShowMessageBox(Res.MSG_CannotmodificateSpecificGroup, Res.MNU_Notice, MessageBoxButton.OK);
                    return;
                }

                SelectedItemsCopy.Add(selectedGroup);
                // Only groups holding contacts (Count above 0) bring up the delete-mode popup
                // below.
                if (selectedGroup.Count > 0)
                {
                    hasLinkedContacts = true;
                }
            }

            PhonebookGroupListViewModel.SelectedDeleteMethod chosenDeleteMethod = PhonebookGroupListViewModel.SelectedDeleteMethod.Nothing; ;

            if (hasLinkedContacts)
            {
                
               
                    // The popup lists the two delete modes with the first one preselected. Any
                    // result other than confirm returns before anything is removed. On confirm,
                    // the selected text is matched back to its resource string to choose the mode.
                    RadioButtonItemsCommonPopup addItemPopup = new RadioButtonItemsCommonPopup();
                    RadioButtonItemsCommonPopupVm itemPopupVM = new RadioButtonItemsCommonPopupVm();
                    itemPopupVM.MessageText = Res.MSG_SelectTheWayToDelete;
                    itemPopupVM.AddNewItem(Res.MSG_DeleteOnlyGroup);
                    itemPopupVM.AddNewItem(Res.MSG_DeleteGroupAndContactsBoth);
                    itemPopupVM.LeftButtonText = Res.MNU_Confirm;
                    itemPopupVM.RightButtonText = Res.MNU_Cancel;
                    itemPopupVM.SetFirstItemAsSelectedItem();

                    addItemPopup.DataContext = itemPopupVM;

                    PhonebookPlugin.ShowPopup(addItemPopup, Res.MNU_DeleteGroup, true);

                    if (addItemPopup.DialogResult == true)
                    {
                        if (itemPopupVM.SelectedItem.ItemText.Equals(Res.MSG_DeleteOnlyGroup))
                        {
                            chosenDeleteMethod = PhonebookGroupListViewModel.SelectedDeleteMethod.DeleteOnlyGroup;
                        }
                        else if (itemPopupVM.SelectedItem.ItemText.Equals(Res.MSG_DeleteGroupAndContactsBoth))
                        {
                            chosenDeleteMethod = PhonebookGroupListViewModel.SelectedDeleteMethod.DeleteGroupAndContactsBoth;
                        }
                    }
                    else
                    {
                        return;
                    }
                
           
            }

            // Captured before removal so that the selection can stay at the same position
            // afterwards.
            int oldIndex = SelectedIndex;

            List<PhonebookGroupViewModel > copy = new List<PhonebookGroupViewModel>(SelectedItemsCopy);
            int countSelectedItems = copy.Count;
            foreach (PhonebookGroupViewModel selectedItemViewModel in copy)
            {
                if (chosenDeleteMethod == PhonebookGroupListViewModel.SelectedDeleteMethod.DeleteOnlyGroup)
                {
                    selectedItemViewModel.IsDeleteAllItems = false;
                }
                else if (chosenDeleteMethod == PhonebookGroupListViewModel.SelectedDeleteMethod.DeleteGroupAndContactsBoth)
                {
                    selectedItemViewModel.IsDeleteAllItems = true;
                }
                else if (chosenDeleteMethod == PhonebookGroupListViewModel.SelectedDeleteMethod.Nothing)
                {
                    selectedItemViewModel.IsDeleteAllItems = true;
                }
                
                // Each removal raises a Remove event. The handler deletes the item from _groups
                // and from the current account's Groups, sets IsDataChanged and re-announces the
                // fallback group's Count.
                Items.Remove(selectedItemViewModel);
            }

            // A single group deleted in a mode other than group-only keeps the selection at its
            // old index, stepping back one place when the removed group was last. Example: with 5
            // items and oldIndex 4, 4 items remain, so index 3 is selected; with oldIndex 2, index
            // 2 is kept. Every other case selects the not-assigned fallback group.
            if (countSelectedItems == 1 && chosenDeleteMethod!=PhonebookGroupListViewModel.SelectedDeleteMethod.DeleteOnlyGroup)
            {
                if (Items.Count == oldIndex)
                {
                    if (oldIndex - 1 >= 0)
                        SelectedIndex = oldIndex - 1;
                    else
                        SelectedIndex = 0;
                }
                else
                {
                    SelectedIndex = oldIndex;
                }
            }
            else
            {
                SelectedItem = _notAssignedGroupVM;
            }

            // The history entry only names the action. UndoRedoEmptyCommand's delegates just
            // return true on undo or redo.
            _undoManager.AddHistory(new UndoRedoItem<object>("Delete Group", null, UndoRedoEmptyCommand as ISupportUndoCommand));
            // Re-raises Count on the fallback group so that bindings read it again.
            // _notAssignedGroupVM must be non-null here.
            _notAssignedGroupVM.OnPropertyChanged("Count");
        }
       

        public void ExcuteEmptyCommand_Execute(object parameter)
        {

        }

        /// <summary>
        /// Used as both the undo and the redo delegate of UndoRedoEmptyCommand. It ignores the
        /// parameter and reports success.
        /// </summary>
        public bool UnExcuteEmptyCommand_Execute(object parameter)
        {
            return true;
        }

        public override void RefreshAllProperties()
        {

        }

        /// <summary>
        /// Switches the list to another account. The fallback group follows the account's
        /// NotAssignedGroup when a view model holds that exact item. The profile becomes the
        /// account's own, or the Init profile when the account has none. RefreshView then re-runs
        /// the filter, and a null account only updates CurrentSyncAccount and the view.
        /// </summary>
        public void SetSyncAccount(PhonebookSyncAccountViewModel currentSyncAccount, bool needToSetDefaultGroupAsSelectedGroup)
        {
            this.CurrentSyncAccount = currentSyncAccount;

            if (currentSyncAccount != null)
            {
                PhonebookGroupViewModel groupVM = GetGroupVMByGroupItem(currentSyncAccount.NotAssignedGroup);
                if (groupVM != null && _notAssignedGroupVM != groupVM)
                {
                    _notAssignedGroupVM = groupVM;
                }

                _profile = (currentSyncAccount.Item.Profile == null) ? _defaultProfile : currentSyncAccount.Item.Profile;

            }

            this.RefreshView();

            // When requested, the fallback group is selected after the view refresh, whether or
            // not it changed above.
            if (needToSetDefaultGroupAsSelectedGroup)
            {
                SelectedItem = _notAssignedGroupVM;
            }
        }

        /// <summary>
        /// Selects the fallback not-assigned group. If there is none, SelectedItem is set to null.
        /// </summary>
        public void SetDefaultGroupSelected()
        {
            SelectedItem = _notAssignedGroupVM;
        }

        /// <summary>
        /// Empties all four message lines before the limitation popup fills in the ones it needs. A
        /// null view model is ignored.
        /// </summary>
        private void ClearLimitationMsgPopUpViewMessages(global::Phonebook.ViewModels.GroupViewPopupVM groupViewPopupVM)
        {
            if (groupViewPopupVM != null)
            {
                groupViewPopupVM.PopUpMsgLineOne = string.Empty;
                groupViewPopupVM.PopUpMsgLineOneTwo = string.Empty;
                groupViewPopupVM.PopUpLimitationMsgLineOne = string.Empty;
                groupViewPopupVM.PopUpLimitationMsgLineOneTwo = string.Empty;
            }
        }

        /// <summary>
        /// Shows the add or edit dialog and returns a new PhoneBookGroupItem holding the entered
        /// values, or null on cancel or when the group limit is reached. The item passed in is only
        /// read, never changed. selectedGroupItem null selects add mode. isForGroupAdd decides
        /// whether a RecordID is allocated and whether keeping the current name can end the
        /// duplicate loop.
        /// </summary>
        public PhoneBookGroupItem PopGroupAddOrEditPopUp(PhoneBookGroupItem selectedGroupItem, bool isForGroupAdd, bool needToShowOverFlowMessage )
        {
            PhoneBookGroupItem newItem = null;
            
            global::Phonebook.ViewModels.GroupViewPopupVM groupViewPopupVM = new global::Phonebook.ViewModels.GroupViewPopupVM();
            String popUpTitle = String.Empty;
            
            // The limit counts everything in Items, including groups of other accounts and the
            // default and not-assigned groups. Example: with GroupMaxCount 10 and 10 groups in
            // Items, the limitation message is shown and null is returned.
            if (needToShowOverFlowMessage && Items.Count >= _profile.GroupMaxCount)
            {
                // Limitation popup is exceded
                global::Phonebook.Popup.LimitationMsgPopUpView groupViewLimitMsgPopUp = new global::Phonebook.Popup.LimitationMsgPopUpView();
                groupViewLimitMsgPopUp.DataContext = groupViewPopupVM;
                ClearLimitationMsgPopUpViewMessages(groupViewPopupVM);
                groupViewPopupVM.PopUpMsgLineOne = Res.MSG_OverTheGroupMax;
                groupViewPopupVM.PopUpMsgLineOneTwo = Res.MSG_RetryAfterCheckingMaxGroupCount;
                groupViewPopupVM.PopUpLimitationMsgLineOne = string.Format(Res.MSG_MaxGroupCount_Multi, _profile.GroupMaxCount);
                PhonebookPlugin.ShowPopup(groupViewLimitMsgPopUp, Res.MNU_Notice, true);
                return null;
            }

            global::Phonebook.Popup.AddGroup addGroupPopup = new global::Phonebook.Popup.AddGroup();
            

            // The dialog's limits come from the current profile, so they follow whichever account
            // SetSyncAccount chose last.
            groupViewPopupVM.CodePage = _profile.CodePage;
            groupViewPopupVM.GroupNameMaxLimit = _profile.GroupMaxByte;
            groupViewPopupVM.IsPhotoSupported = _profile.IsSupportPhotoGroup;


            if (selectedGroupItem == null)
            {
                popUpTitle = Res.MNU_AddGroup;
                groupViewPopupVM.AddGroupPopUpMessage = Res.MSG_NewGroupName;
            }
            else
            {
                popUpTitle = Res.MNU_Edit;
                // Edit mode pre-fills the current name and uses a fixed literal prompt instead of
                // a resource string.
                groupViewPopupVM.AddGroupPopUpMessage = "수정될 그룹이름을 입력해주세요.";
                groupViewPopupVM.GroupNameCandidate = selectedGroupItem.GroupName;

                // if album is supported. load photo profile.
                if (_profile.IsSupportPhotoGroup && !String.IsNullOrEmpty(selectedGroupItem.PhotoLocalPath))
                {
                    // photoIndex stays -1 unless Photo holds an integer. For example, "3" gives 3,
                    // while "abc" or an empty value gives -1; a failed TryParse writes 0, so it is
                    // reset here.
                    int photoIndex = -1;

                    if (!String.IsNullOrEmpty(selectedGroupItem.Photo) && !int.TryParse(selectedGroupItem.Photo, out photoIndex))
                    {
                        photoIndex = -1;
                    }

                    groupViewPopupVM.SelectedPhotoSetting(selectedGroupItem.PhotoType, selectedGroupItem.PhotoLocalPath, photoIndex);
                }
            }

            addGroupPopup.DataContext = groupViewPopupVM;
            PhonebookPlugin.ShowPopup(addGroupPopup, popUpTitle, true);

            if (addGroupPopup.DialogResult == true)
            {
                string newGroupName = groupViewPopupVM.GroupNameCandidate;
                // Duplication Popup
                while (IsDuplicatedGroupName(newGroupName))
                {
                    // Re-prompts until the name is free. When editing, keeping the group's own
                    // name ends the loop, since the duplicate check would otherwise match the
                    // group being edited. Cancelling the duplicate notice returns null without
                    // building an item.
                    if (!isForGroupAdd && selectedGroupItem != null && selectedGroupItem.GroupName.Equals(newGroupName))
                    {
                        break;
                    }

                    global::Phonebook.Popup.DuplicationGroupName duplicateMsgPopup = new global::Phonebook.Popup.DuplicationGroupName();
                    duplicateMsgPopup.DataContext = groupViewPopupVM;
                    PhonebookPlugin.ShowPopup(duplicateMsgPopup, Res.MNU_Notice, true);
                    if (duplicateMsgPopup.DialogResult == true)
                    {
                        newGroupName = groupViewPopupVM.GroupNameCandidate;
                    }
                    else
                    {
                        return null;
                    }
                }

                // The result is always a fresh item. Callers either insert it or copy fields from
                // it onto the existing group.
                newItem = new PhoneBookGroupItem();
                newItem.GroupName = newGroupName;
                // The account name is copied only when an account and its Item are present;
                // otherwise SyncAccountName keeps the new item's initial value.
                if (_currentSyncAccount != null && _currentSyncAccount != null && _currentSyncAccount.Item != null)
                {
                    newItem.SyncAccountName = _currentSyncAccount.Item.Name;
                }

                // on the top of allocation, when the group Item sorting. it occured to change RecordID!
                // this may concern to operate LARC module.
                // if new Item is created, allocate RecordID
                if (isForGroupAdd)
                {
                    // for removing replacement on the oldID when device server call DB Sync
                    newItem.RecordID = _groups.AllocateNewRecordID();
                }

                // for g83s and other album apply model
                if (_profile.IsSupportPhotoGroup)
                {
                    // On photo profiles the photo type and path are always copied, while the icon
                    // index string is set only for the IMAGE_ICON type.
                    newItem.PhotoType = groupViewPopupVM.SelectedPhotoInfo.PhotoType;
                    newItem.PhotoLocalPath = groupViewPopupVM.SelectedPhotoInfo.PhotoLocalPath;

                    if (newItem.PhotoType == "IMAGE_ICON")
                    {
                        newItem.Photo = groupViewPopupVM.SelectedPhotoInfo.PhotoIndex.ToString();
                    }
                }
            }


            return newItem;
        }

        /// <summary>
        /// Add-mode shortcut: no existing item is passed, a RecordID is allocated, and the group
        /// limit is checked only when needToShowOverFlowMessage is true.
        /// </summary>
        public PhoneBookGroupItem AddNewGroupItemPopUp(bool needToShowOverFlowMessage)
        {
            return PopGroupAddOrEditPopUp(null, true, needToShowOverFlowMessage);
        }


        /// <summary>
        /// Wraps the item in a view model and adds it to Items. The change handler copies it into
        /// _groups and the current account's Groups and sets IsDataChanged. The view is then
        /// re-sorted and an undo entry is recorded. Returns false only for a null item.
        /// </summary>
        public bool AddNewGroupItemToGroupVMList(PhoneBookGroupItem newGroup, bool isCalledFromEditView)
        {
            if (newGroup == null)
            {
                return false;
            }


            PhonebookGroupViewModel group = new PhonebookGroupViewModel(newGroup, CalculateCount);
            Items.Add(group);
            this.Sort();
            _undoManager.AddHistory(new UndoRedoItem<object>("AddNewGroup", null, UndoRedoEmptyCommand as ISupportUndoCommand));

            /// EditView에서 편집중이면 선택이 바뀌지 않고 유지되도록 하도록 수정.
            if (isCalledFromEditView == false)
            {
                SelectedItem = group;
            }
            else if (!IsItemEditing())
            {
                SelectedItem = group;
            }

            return true;
        }

        /// <summary>
        /// With no current account, or one whose Name is empty, the name is compared
        /// case-sensitively against every group in Items. Otherwise the account's own
        /// HasSameNameGroup decides.
        /// </summary>
        public bool IsDuplicatedGroupName(string newGroupName)
        {
            if (_currentSyncAccount == null || String.IsNullOrEmpty(_currentSyncAccount.Name))
            {
                foreach (PhonebookGroupViewModel groupVM in Items)
                {
                    if (groupVM.Name.Equals(newGroupName))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return _currentSyncAccount.HasSameNameGroup(newGroupName);
            }
        }

        /// <summary>
        /// Installs FilterCallback on the first call, and setting a filter on a collection view
        /// applies it at once. Later calls only refresh, which re-runs the filter against the
        /// current profile and account.
        /// </summary>
        public void RefreshView()
        {
            ICollectionView viewSource = CollectionViewSource.GetDefaultView(Items);
            if (viewSource == null)
            {
                return;
            }

            if (viewSource.Filter == null)
            {
                viewSource.Filter = FilterCallback;
            }
            else
            {
                viewSource.Refresh();
            }
        }

        /// <summary>
        /// Keeps the model in step with Items. ObservableCollection raises one Add event per
        /// inserted item, so only NewItems[0] is read. Move, Replace and Reset events are not
        /// handled, so the same-index Items.Move used after renames never reaches the model.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        PhonebookGroupViewModel group = e.NewItems[0] as PhonebookGroupViewModel;
                        // The item is stamped with the current two-phone mode before it enters the
                        // model.
                        group._item.TwoPhoneMode = CurrentTwophoneMode;
                        _groups.Add(group._item);
                        if(_currentSyncAccount != null && _currentSyncAccount.Item != null && _currentSyncAccount.Item.Groups != null)
                        {
                            _currentSyncAccount.Item.Groups.Add(group._item);
                        }
                        if (!group._item.IsDefault)
                        {
                            this.IsDataChanged = true;
                        }
                        break;
                    }
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (PhonebookGroupViewModel group in e.OldItems)
                        {
                            _groups.Remove(group._item);
                            if (_currentSyncAccount != null && _currentSyncAccount.Item != null && _currentSyncAccount.Item.Groups != null)
                            {
                                _currentSyncAccount.Item.Groups.Remove(group._item);
                            }
                        }

                        // Any removal counts as a data change, and the fallback group's Count is
                        // re-announced. _notAssignedGroupVM must be set whenever groups are
                        // removed.
                        this.IsDataChanged = true;
                        _notAssignedGroupVM.OnPropertyChanged("Count");
                        break;
                    }
            }
        }

        /// <summary>
        /// Visibility rule for the default view. Profiles without multiple-account support show
        /// everything. With per-account groups, only the current account's groups show. With shared
        /// groups, everything shows except other accounts' default groups; for example, with
        /// current account "A", the default group of "B" is hidden but ordinary groups of "B" stay
        /// visible. With no current account, nothing is hidden.
        /// </summary>
        private bool FilterCallback(object obj)
        {
            if (_profile.IsMultipleAccountSupport)
            {
                PhonebookGroupViewModel groupVM = obj as PhonebookGroupViewModel;
                if (groupVM != null)
                {
                    if (_profile.IsAccountGroupSeperated)
                    {
                        if (_currentSyncAccount != null && groupVM._item.SyncAccountName != _currentSyncAccount.Name)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        if (groupVM._item.IsDefault)
                        {
                            if (_currentSyncAccount != null && groupVM._item.SyncAccountName != _currentSyncAccount.Name)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces any sort descriptions on the default view with CustomGroupListComparer, which
        /// reorders only the view and not Items. The cast requires the default view to be a
        /// ListCollectionView. Exceptions thrown while setting the comparer or refreshing are
        /// swallowed.
        /// </summary>
        private void Sort()
        {
            ListCollectionView viewSource = (ListCollectionView)CollectionViewSource.GetDefaultView(Items);
            if (viewSource != null)
            {
                viewSource.SortDescriptions.Clear();
                try
                {
                    viewSource.CustomSort = new CustomGroupListComparer();
                    viewSource.Refresh();
                }
                catch (System.Exception)
                { 
                }
            }
        }
		/// <summary>
		/// Applies the same comparer to the default view of another group list, leaving that list's
		/// own order unchanged.
		/// </summary>
		public void Sort(PhonebookGroupViewModelListForEditView groups )
        {
            ListCollectionView viewSource = (ListCollectionView)CollectionViewSource.GetDefaultView(groups);
            if (viewSource != null)
            {
                viewSource.SortDescriptions.Clear();
                try
                {
                    viewSource.CustomSort = new CustomGroupListComparer();
                    viewSource.Refresh();
                }
                catch (System.Exception)
                {
                }
            }
        }

        #region Commands
        private RelayCommand _undoRedoEmptyCommand;
        /// <summary>
        /// Created lazily and used only as the command inside undo history entries. Both its undo
        /// and redo delegates call UnExcuteEmptyCommand_Execute, and it can always execute.
        /// </summary>
        public ICommand UndoRedoEmptyCommand
        {
            get
            {
                if (_undoRedoEmptyCommand == null)
                {
                    _undoRedoEmptyCommand = new SupportUndoRelayCommand(
                            param => UnExcuteEmptyCommand_Execute(param),
                            param => UnExcuteEmptyCommand_Execute(param),
                            param => true
                        );
                }
                return _undoRedoEmptyCommand;
            }
        }


        private RelayCommand _previewKeyDownOnListItemCommand;
        public ICommand PreviewKeyDownOnListItemCommand
        {
            get
            {
                if (_previewKeyDownOnListItemCommand == null)
                {
                    _previewKeyDownOnListItemCommand = new RelayCommand(
                        PreviewKeyDownOnListItemCommand_Execute,
                        canexecute =>
                        {
                            return true;
                        });
                }
                return _previewKeyDownOnListItemCommand;
            }
        }

        /// <summary>
        /// Handles keys pressed on the list. Delete goes straight to DeleteGroupItem, without the
        /// editing prompt the toolbar command shows. Up and Down move SelectedIndex within the
        /// filtered view's bounds and are marked handled, so the control does not move the
        /// selection a second time. Example: with 4 visible groups and index 3, Down leaves the
        /// index at 3.
        /// </summary>
        public void PreviewKeyDownOnListItemCommand_Execute(object sender)
        {
            KeyEventArgs args = sender as KeyEventArgs;

            if (args != null)
            {
                // do not delete group when it is in editing mode
                if (args.OriginalSource is LenTextBox)
                {
                    return;
                }

                if (args.Key == Key.Delete)
                {
                    DeleteGroupItem();
                }
                else if (args.Key == Key.Down)
                {
                    ListCollectionView viewSource = (ListCollectionView)CollectionViewSource.GetDefaultView(Items);
                    if (viewSource != null)
                    {
                        // do not move index if it is last item
                        if (viewSource.Count > SelectedIndex + 1)
                        {
                            SelectedIndex++;
                        }
                    }
                    args.Handled = true;
                }
                else if (args.Key == Key.Up)
                {
                    // do not move index if it is first item
                    if (SelectedIndex > 0)
                    {
                        SelectedIndex--;
                    }
                    args.Handled = true;
                }
            }
        }
    

        private RelayCommand _groupSelectedCommand;
        public ICommand GroupSelectedCommand
        {
            get
            {
                if (_groupSelectedCommand == null)
                {
                    _groupSelectedCommand = new RelayCommand(
                        GroupSelectedCommand_Execute,
                        canexecute =>
                        {
                            return true;
                        });
                }
                return _groupSelectedCommand;
            }
        }

        /// <summary>
        /// Runs on list selection changes but acts only while the group view is shown. It copies
        /// the ListBox's SelectedItems into SelectedItems and forwards them to OnSelectionChanged.
        /// It also warns with a fixed message when a locked group is selected, and asks the main
        /// content view model to re-read IsSelectAllCheckBoxEnabled.
        /// </summary>
        public void GroupSelectedCommand_Execute(object sender)
        {
            if (IsGroupViewSelected == true)
            {
                // While Init is rebuilding, selection events only clear the selection.
                if (blockGroupSelectionChangedEvent)
                {
                    SelectedItem = null;
                    return;
                }

                SelectionChangedEventArgs args = sender as SelectionChangedEventArgs;
                if (args != null)
                {
                    ListBox listBox = args.OriginalSource as ListBox;
                    if (listBox != null)
                    {
                        SelectedItems = listBox.SelectedItems;
                        if (listBox.SelectedItems.Count > 0 && OnSelectionChanged != null)
                        {
                            OnSelectionChanged(listBox.SelectedItems);
                        }

                        if (SelectedItem != null && SelectedItem._item != null && SelectedItem._item.IsLock == true)
                        {
                            PhonebookPlugin.ShowMessageBox("비밀그룹은 멤버를 열람할수 없습니다",
                                                                   Res.MNU_Notice, MessageBoxButton.OK);
                        }

                        // refresh icon bar button states.
                        if (_plugin != null && _plugin.MainView != null && _plugin.MainView.DataContext != null)
                        {
                            PhonebookMainViewModel mainViewModel = _plugin.MainView.DataContext as PhonebookMainViewModel;
                            if (mainViewModel != null && mainViewModel.ContentViewModel != null)
                            {
                                mainViewModel.ContentViewModel.OnPropertyChanged("IsSelectAllCheckBoxEnabled");
                            }
                        }
                    }
                }
            }
        }


        private RelayCommand _deleteGroupButtonClickCommand;
        public ICommand DeleteGroupButtonClickCommand
        {
            get
            {
                if (_deleteGroupButtonClickCommand == null)
                {
                    _deleteGroupButtonClickCommand = new RelayCommand(
                        DeleteGroupButtonClickCommand_Execute,
                        canexecute =>
                        {
                            // Can execute only when both the current account and the selected
                            // group are editable.
                            return DeleteButtonCanExecute;
                        });
                }
                return _deleteGroupButtonClickCommand;
            }
        }

        public bool DeleteButtonCanExecute
        {
            get
            {
                return this.IsCurrentAccountGroupEditable && this.IsSelectedGroupEditable;
            }
        }

        /// <summary>
        /// Asks for confirmation first when a contact is being edited, then runs the same deletion
        /// as the Delete key.
        /// </summary>
        public void DeleteGroupButtonClickCommand_Execute(object sender)
        {
            if (CheckBeforeAddOrDelGroup())
            {
                DeleteGroupItem();
            }
        }

        private RelayCommand _addNewGroupButtonClickCommand;
        public ICommand AddNewGroupButtonClickCommand
        {
            get
            {
                if (_addNewGroupButtonClickCommand == null)
                {
                    _addNewGroupButtonClickCommand = new RelayCommand(
                        AddNewGroupButtonClickCommand_Execute,
                        canexecute =>
                        {
                            return AddButtonCanExecute;
                        });
                }
                return _addNewGroupButtonClickCommand;
            }
        }

        public bool AddButtonCanExecute
        {
            get
            {
                return this.IsCurrentAccountGroupEditable;
            }
        }

        /// <summary>
        /// Set by CheckBeforeAddOrDelGroup when the user chooses to continue despite an edit in
        /// progress. This class never resets it.
        /// </summary>
        public bool IsAddOrDeleteFromGroupViewWhenItemEditing
        {
            get;
            set;
        }

        /// <summary>
        /// Adds with the group-limit check on. The new group is selected because the call does not
        /// come from the edit view.
        /// </summary>
        public void AddNewGroupButtonClickCommand_Execute(object sender)
        {
            if (CheckBeforeAddOrDelGroup())
            {
                PhoneBookGroupItem newItem = AddNewGroupItemPopUp(true);
                if (newItem != null)
                {
                    AddNewGroupItemToGroupVMList(newItem, false);
                }
            }
        }

        private RelayCommand _editGroupNameButtonClickCommand;
        public ICommand EditGroupNameButtonClickCommand
        {
            get
            {
                if (_editGroupNameButtonClickCommand == null)
                {
                    _editGroupNameButtonClickCommand = new RelayCommand(
                        execute =>
                        {
                            EditGroupNameButtonClickCommand_Execute();
                        },
                        canexecute =>
                        {
                            return EditButtonCanExecute;
                        });
                }
                return _editGroupNameButtonClickCommand;
            }
        }

        /// <summary>
        /// Needs editTarget, which only the right-click handler sets, so the command does nothing
        /// until a right-click has found a group's EditableTextBlock. Photo profiles edit through
        /// the dialog. Other profiles switch the text block into edit mode, and
        /// EditableTextChangedCommand_Execute completes the rename.
        /// </summary>
        public void EditGroupNameButtonClickCommand_Execute()
        {
            if (editTarget != null)
            {
                // phonebook g83s popup
                if (_profile.IsSupportPhotoGroup)
                {
                    PhonebookGroupViewModel selectedGroupVM = SelectedItem;
                    if (selectedGroupVM == null || selectedGroupVM._item == null)
                    {
                        return;
                    }

                    if (selectedGroupVM._item.IsDefault)
                    {
                        return;
                    }

                    // Edit mode without the limit check. Default groups have already returned
                    // above, before any dialog is shown.
                    PhoneBookGroupItem newItem = PopGroupAddOrEditPopUp(selectedGroupVM._item, false, false);
                    if (newItem == null)
                    {
                        return;
                    }

                    // check group name is changed.
                    if (!selectedGroupVM.Name.Equals(newItem.GroupName))
                    {
                        selectedGroupVM.Name = newItem.GroupName;
                        this.Sort();

                        if (_undoManager != null)
                        {
                            _undoManager.AddHistory(new UndoRedoItem<object>("EditGroupName", null, UndoRedoEmptyCommand as ISupportUndoCommand));
                        }

                        // Moving an item to its own index keeps the order but raises a Move
                        // notification, which Items_CollectionChanged ignores. The group is then
                        // selected again.
                        int selectedIndex = Items.IndexOf(selectedGroupVM);
                        if (selectedIndex != -1)
                        {
                            Items.Move(selectedIndex, selectedIndex);
                            this.SelectedItem = selectedGroupVM;
                        }

                        selectedGroupVM._item.bItemChanged = true;
                        this.IsDataChanged = true;
                    }

                    // The photo is copied only when the dialog returned both a type and a path,
                    // and the old type or path was set and differs. Example: a group with no old
                    // photo type and no old path never takes a new photo here, because neither old
                    // value is set.
                    bool isValidNewItemPhoto = (!string.IsNullOrEmpty(newItem.PhotoType) && !string.IsNullOrEmpty(newItem.PhotoLocalPath));
                    bool isPhotoTypeChanged = ((!string.IsNullOrEmpty(selectedGroupVM._item.PhotoType) && !selectedGroupVM._item.PhotoType.Equals(newItem.PhotoType)) ||
                        (!string.IsNullOrEmpty(selectedGroupVM._item.PhotoLocalPath) && !selectedGroupVM._item.PhotoLocalPath.Equals(newItem.PhotoLocalPath))
                        );

                    if (isValidNewItemPhoto && isPhotoTypeChanged)
                    {
                        selectedGroupVM._item.PhotoType = newItem.PhotoType;
                        selectedGroupVM._item.PhotoLocalPath = newItem.PhotoLocalPath;

                        if (selectedGroupVM._item.PhotoType == "IMAGE_ICON")
                        {
                            selectedGroupVM._item.Photo = newItem.Photo;
                        }

                        selectedGroupVM._item.bItemChanged = true;
                        this.IsDataChanged = true;
                    }
                }
                // for normal phonebook.
                else
                {
                    editTarget.IsInEditMode = true;
                }
            }
        }

        /// <summary>
        /// Also requires exactly one selected group, in addition to both editability checks.
        /// </summary>
        public bool EditButtonCanExecute
        {
            get
            {
                return this.IsCurrentAccountGroupEditable && this.IsSelectedGroupEditable && this.SelectedItems.Count == 1;
            }
        }

        private RelayCommand _editableTextChangingCommand;
        public ICommand EditableTextChangingCommand
        {
            get
            {
                if (_editableTextChangingCommand == null)
                {
                    _editableTextChangingCommand = new RelayCommand(
                        EditableTextChangingCommand_Execute,
                        canexecute =>
                        {
                            return true;
                        });
                }
                return _editableTextChangingCommand;
            }
        }

        /// <summary>
        /// Called with the text block being edited. If the selected group is marked non-editable,
        /// for example a group Init marked for a non-editable account, the block leaves edit mode
        /// and a message is shown.
        /// </summary>
        public void EditableTextChangingCommand_Execute(object sender)
        {
            EditableTextBlock editableTextBlock = sender as EditableTextBlock;
            if (editableTextBlock == null)
            {
                return;
            }

            string targetText = editableTextBlock.Text;

            PhonebookGroupViewModel selectedGroupVM = SelectedItem;
            if (selectedGroupVM == null || selectedGroupVM._item == null)
            {
                return;
            }

            if (selectedGroupVM.IsEditable == false)
            {
                editableTextBlock.IsInEditMode = false;
                PhonebookPlugin.ShowMessageBox(Res.MSG_CannotmodificateSpecificGroup,
                                                       Res.MNU_Notice, MessageBoxButton.OK);
            }
        }

        private RelayCommand _editableTextChangedCommand;
        public ICommand EditableTextChangedCommand
        {
            get
            {
                if (_editableTextChangedCommand == null)
                {
                    _editableTextChangedCommand = new RelayCommand(
                        EditableTextChangedCommand_Execute,
                        canexecute =>
                        {
                            return true;
                        });
                }
                return _editableTextChangedCommand;
            }
        }

        /// <summary>
        /// Text block of the group that was right-clicked last, or null. It is reset on every
        /// right-click and read by EditGroupNameButtonClickCommand_Execute.
        /// </summary>
        private EditableTextBlock editTarget;

        /// <summary>
        /// Commits an inline rename of the selected group. A default group is left alone. An empty
        /// name and a name already in use both show a message and put the old name back. A valid
        /// name updates the view model, flags the item as changed, re-sorts, raises IsDataChanged
        /// and records an undo entry.
        /// </summary>
        public void EditableTextChangedCommand_Execute(object sender)
        {
            EditableTextBlock editableTextBlock = sender as EditableTextBlock;
            if (editableTextBlock == null)
            {
                return;
            }

            string targetText = editableTextBlock.Text;

            PhonebookGroupViewModel selectedGroupVM = SelectedItem;
            if (selectedGroupVM == null || selectedGroupVM._item == null)
            {
                return;
            }

            // 현재 그룹과 포커스 잃을때 이름이 같을 때는 메시지 팝업 스킵
            if(targetText == selectedGroupVM.Name)
            {
                return;
            }

            if (selectedGroupVM._item.IsDefault)
            {
                return;
            }

            if (string.IsNullOrEmpty(editableTextBlock.Text))
            {
                PhonebookPlugin.ShowMessageBox(Res.MSG_PodcastGroupNameNull, Res.MNU_Notice, MessageBoxButton.OK);
                editableTextBlock.Text = selectedGroupVM.Name;
                return;
            }

            if (!IsDuplicatedGroupName(targetText))
            {
                selectedGroupVM.Name = targetText;
                selectedGroupVM._item.bItemChanged = true;

                this.Sort();
                this.IsDataChanged = true;

                _undoManager.AddHistory(new UndoRedoItem<object>("EditGroupName", null, UndoRedoEmptyCommand as ISupportUndoCommand));
                // A same-index move raises only a Move notification. After the re-sort, the group
                // is selected again.
                int selectedIndex = Items.IndexOf(selectedGroupVM);
                if (selectedIndex != -1)
                {
                    Items.Move(selectedIndex, selectedIndex);
                    this.SelectedItem = selectedGroupVM;
                }
            }
            else
            {
                PhonebookPlugin.ShowMessageBox(Res.MSG_UseGroupNameImage, Res.MNU_Notice, MessageBoxButton.OK);
                editableTextBlock.Text = selectedGroupVM.Name;
            }
        }

        private RelayCommand _previewMouseRightButtonUpOnGroupItemCommand;
        public ICommand PreviewMouseRightButtonUpOnGroupItemCommand
        {
            get
            {
                if (_previewMouseRightButtonUpOnGroupItemCommand == null)
                {
                    _previewMouseRightButtonUpOnGroupItemCommand = new RelayCommand(
                        PreviewMouseRightButtonUpOnGroupItemCommand_Execute,
                        canexecute =>
                        {
                            // Uses the same rule as adding a group.
                            return AddButtonCanExecute;
                        });
                }
                return _previewMouseRightButtonUpOnGroupItemCommand;
            }
        }

        /// <summary>
        /// Locates the clicked group's EditableTextBlock for a later rename. A click on a Border
        /// searches below that Border. Any other element climbs to its nearest DockPanel ancestor
        /// and searches below that.
        /// </summary>
        public void PreviewMouseRightButtonUpOnGroupItemCommand_Execute(object sender)
        {
            editTarget = null;
            MouseButtonEventArgs args = sender as MouseButtonEventArgs;
            if (args != null)
            {
                Border border = args.OriginalSource as Border;
                if (border != null)
                {
                    EditableTextBlock editableTextBlock = VisualTreeSearch.GetDescendantByType(border, typeof(EditableTextBlock)) as EditableTextBlock;
                    if (editableTextBlock != null)
                    {
                        editTarget = editableTextBlock;
                    }
                }
                else
                {
                    UIElement element = args.OriginalSource as UIElement;
                    if (element != null)
                    {
                        DockPanel dockPanel = VisualTreeSearch.FindByParentType(element, typeof(DockPanel)) as DockPanel;
                        if (dockPanel != null)
                        {
                            EditableTextBlock editableTextBlock = VisualTreeSearch.GetDescendantByType(dockPanel, typeof(EditableTextBlock)) as EditableTextBlock;
                            if (editableTextBlock != null)
                            {
                                editTarget = editableTextBlock;
                            }
                        }

                        if (element is ScrollViewer) // for multi selection. if null item is selected, cancel multi selection
                        {
                            SelectedItem = null;
                            SelectedItems.Clear();
                        }
                    }
                }
            }
        }
        #endregion Commands



        #region IHasContextMenu
        /// <summary>
        /// Builds a fresh set of WPF menu items on every call. The delete item shows "Delete" as
        /// its gesture text, matching the Delete key handling in
        /// PreviewKeyDownOnListItemCommand_Execute.
        /// </summary>
        private ObservableCollection<object> GetGroupContextMenu()
        {
            ObservableCollection<object> contextMenuSource = new ObservableCollection<object>();

            MenuItem modifyGroupNameItem = new MenuItem();
            modifyGroupNameItem.Header = Res.MNU_EditGroupNames;
            modifyGroupNameItem.Command = EditGroupNameButtonClickCommand;

            MenuItem addGroupItem = new MenuItem();
            addGroupItem.Header = Res.MNU_AddGroup;
            addGroupItem.Command = AddNewGroupButtonClickCommand;

            MenuItem deleteGroupItem = new MenuItem();
            deleteGroupItem.Header = Res.MNU_DeleteGroup;
            deleteGroupItem.Command = DeleteGroupButtonClickCommand;
            deleteGroupItem.InputGestureText = "Delete";

            contextMenuSource.Add(modifyGroupNameItem);
            contextMenuSource.Add(addGroupItem);
            contextMenuSource.Add(new Separator());
            contextMenuSource.Add(deleteGroupItem);

            return contextMenuSource;
        }

        /// <summary>
        /// Never returns null, because an empty collection is created on the first read.
        /// </summary>
        public ObservableCollection<object> GroupItemContextMenuSource
        {
            get
            {
                if (_groupItemContextMenuSource == null)
                {
                    _groupItemContextMenuSource = new ObservableCollection<object>();
                }

                return _groupItemContextMenuSource;
            }
            set
            {
                _groupItemContextMenuSource = value;
                OnPropertyChanged("GroupItemContextMenuSource");
            }
        }

        public bool GroupItemContextMenuIsOpen
        {
            get
            {
                return _groupItemContextMenuIsOpen;

            }
            // Every set, whether opening or closing, rebuilds the menu items before announcing the
            // change.
            set
            {
                _groupItemContextMenuIsOpen = value;
                GroupItemContextMenuSource = GetGroupContextMenu();
                OnPropertyChanged("GroupItemContextMenuIsOpen");
            }
        }

        private ObservableCollection<object> _groupItemContextMenuSource;
        private bool _groupItemContextMenuIsOpen;

        private MenuItemViewModelList _contextMenuVMs;
        /// <summary>
        /// Built once on the first read, so the edit label chosen from _profile at that moment is
        /// kept even if SetSyncAccount later switches to a profile with different photo support.
        /// The third entry has true as its first argument, an empty label and no command, in the
        /// position of the separator in GetGroupContextMenu.
        /// </summary>
        public MenuItemViewModelList ContextMenuVMs
        {
            get
            {
                if (_contextMenuVMs == null)
                {
                    string editGroupMenuName;
                    if (_profile.IsSupportPhotoGroup)
                    {
                        editGroupMenuName = "그룹정보 수정";
                    }
                    else
                    {
                        editGroupMenuName = Res.MNU_EditGroupNames;
                    }

                    _contextMenuVMs = new MenuItemViewModelList();
                    _contextMenuVMs.Add(new MenuItemViewModel(false, editGroupMenuName, EditGroupNameButtonClickCommand, false));
                    _contextMenuVMs.Add(new MenuItemViewModel(false, Res.MNU_AddGroup, AddNewGroupButtonClickCommand, false));
                    _contextMenuVMs.Add(new MenuItemViewModel(true, "", null, false));
                    _contextMenuVMs.Add(new MenuItemViewModel(false, Res.MNU_DeleteGroup, DeleteGroupButtonClickCommand, false));
                }

                return _contextMenuVMs;
            }
        }

        private MenuItemViewModelList _emptyAreacontextMenuVMs;
        /// <summary>
        /// Menu for empty list space, which offers only adding a group.
        /// </summary>
        public MenuItemViewModelList EmptyAreaContextMenuVMs
        {
            get
            {
                if (_emptyAreacontextMenuVMs == null)
                {
                    _emptyAreacontextMenuVMs = new MenuItemViewModelList();
                    _emptyAreacontextMenuVMs.Add(new MenuItemViewModel(false, Res.MNU_AddGroup, AddNewGroupButtonClickCommand, false));
                }

                return _emptyAreacontextMenuVMs;
            }
        }
        #endregion




        #region Droped, IDropTarget

        /// <summary>
        /// Invoked by Drop with the target group's model item and the dragged source items.
        /// </summary>
        public Droped OnDroped;

        public delegate void Droped(PhoneBookGroupItem dstGroup, IList srcItems);

        internal delegate bool IsEditing();

        internal delegate void SelectionChanged(object selectedItems);

        /// <summary>
        /// Sets a copy effect first, then lets the plugin host's helper decide through the callback
        /// whether to accept. The callback accepts only lists whose first element is a contact view
        /// model. Under an OUTLOOK_EMAIL current account it refuses a PhoneBookGroupItem target
        /// from another account, for example a contact of account "A" dragged over a group of
        /// account "B".
        /// </summary>
        public void DragOver(DropInfo dropInfo)
        {
            dropInfo.Effects = DragDropEffects.Copy;

            _plugin.PluginHost.DragDropHelper.OnDataDragOver<IList>(dropInfo, (obj) =>
            {
                if (obj != null && obj.Count > 0 && obj[0] is PhonebookDetailViewModel)
                {
                    // Drag & Drop, Copy (Add to): Duplicated Contacts Move on Select Group.
                    if (dropInfo != null && dropInfo.DragInfo != null && dropInfo.TargetItem!=null && (_plugin.MainView.DataContext as PhonebookMainViewModel).CurrentSyncAccount.AccountType == SyncAccountType.OUTLOOK_EMAIL && dropInfo.TargetItem is PhoneBookGroupItem && (obj[0] as PhonebookDetailViewModel).SyncAccountName != (dropInfo.TargetItem as PhoneBookGroupItem).SyncAccountName)
                    {
                        return false;
                    }
                    // Drag & Drop, Copy (Add to): Duplicated Contacts Move on Select Group.
                    return true;
                }


                return false;
            });
        }

        /// <summary>
        /// Passes a drop onto a group to OnDroped. Under an OUTLOOK_EMAIL current account, a target
        /// that is a raw PhoneBookGroupItem is swapped for the view model with the same RecordID.
        /// Any target that is still not a group view model is ignored.
        /// </summary>
        public void Drop(DropInfo dropInfo)
        {
            if (dropInfo == null || dropInfo.DragInfo == null || dropInfo.TargetItem == null)
                return;

            object dragItem = dropInfo.TargetItem;

            // Drag & Drop, Copy (Add to): Duplicated Contacts Move on Select Group.
            if((_plugin.MainView.DataContext as PhonebookMainViewModel).CurrentSyncAccount.AccountType == SyncAccountType.OUTLOOK_EMAIL && dragItem is PhoneBookGroupItem)
            {
                foreach (PhonebookGroupViewModel groupVM in this.Items)
                {
                    if (groupVM.RecordID == (dragItem as PhoneBookGroupItem).RecordID)
                    {
                        dragItem = groupVM;
                        break;
                    }
                }
            }
            // Drag & Drop, Copy (Add to): Duplicated Contacts Move on Select Group.

            if (!(dragItem is PhonebookGroupViewModel))
                return;

            // A single dragged contact is wrapped in a new collection. Otherwise the source items
            // are used only if they are an ObservableCollection<object>, and for any other list
            // type null is passed on.
            ObservableCollection<object> sourceItems = null;

            if (!(dropInfo.DragInfo.SourceItems is IList) && dropInfo.DragInfo.SourceItem is PhonebookDetailViewModel)
            {
                sourceItems = new ObservableCollection<object>();
                sourceItems.Add(dropInfo.DragInfo.SourceItem as PhonebookDetailViewModel);

            }
            else
            {
                sourceItems = dropInfo.DragInfo.SourceItems as ObservableCollection<object>;

            }

            if (OnDroped != null)
            {
                PhonebookGroupViewModel dstGroupVM = dragItem as PhonebookGroupViewModel;
                if (dstGroupVM != null)
                {
                    OnDroped(dstGroupVM._item, sourceItems);
                    // Clears IsDragOver on the target once the handler has run.
                    dstGroupVM.IsDragOver = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Detaches the change handler so that later changes to Items stop reaching the model, and
        /// drops the selection. SelectedItems is left null, and LoadPlugin re-attaches only the
        /// handler.
        /// </summary>
        internal void UnLoadPlugin()
        {
            Items.CollectionChanged -= Items_CollectionChanged;
            if (this.SelectedItems != null)
            {
                this.SelectedItems.Clear();
                this.SelectedItems = null;
            }

            this.SelectedItem = null;
        }
    }
}
