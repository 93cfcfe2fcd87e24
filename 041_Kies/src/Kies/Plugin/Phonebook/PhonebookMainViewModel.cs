using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Kies.Common.DeviceServiceLib.DeviceDataService;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Interface.Device;
using Kies.Interface.Framework;
using Kies.Locale.Resources;
using Kies.MVVM;
using Kies.Plugin.DeviceHost;
using Phonebook.Popup;
using Phonebook.ViewModels;

namespace Kies.Plugin.Phonebook
{
    /// <summary>
    /// The phone book screen: the PIMS workspace of the device's contacts (its services, load
    /// tasks and loading messages are PimsWorkspaceViewModel's), that service's sync accounts
    /// grouped by kind, the group list and the contact list.
    /// </summary>
    public class PhonebookMainViewModel : PimsWorkspaceViewModel
    {
        private PhoneBookData _data;
        private PhonebookSyncAccountListViewModel _syncAccounts;
        private ICollectionView _syncAccountsGroup;
        private bool _isCurrentServiceChanged;
        private bool _isTabRefresh;
        private UndoManager<object> _undoManager = new UndoManager<object>();
        private SIMCurrentDataCountCheck _simCurrentDataCountCheck = new SIMCurrentDataCountCheck();
        private RelayCommand _mergeContactsCommand;

        /// <summary>
        /// The workspace of the phone book category on the plug-in's device, as the device host's
        /// own contacts workspace is built.
        /// </summary>
        public PhonebookMainViewModel(IPlugin plugin, IDeviceHost deviceHost)
            : base(deviceHost, deviceHost.DeviceHelper, PROFILECATEGORY_DEVICE.PHONEBOOK, Res.MNU_Contact, deviceHost.DeviceHelper.DeviceName)
        {
            GroupListViewModel = new PhonebookGroupListViewModel(_undoManager, plugin);
            ContentViewModel = new PhonebookListViewModel(this);
        }

        public PhonebookGroupListViewModel GroupListViewModel { get; private set; }

        public PhonebookListViewModel ContentViewModel { get; private set; }

        /// <summary>
        /// The service of the selected tab; the view sets it. Its contacts are shown once it has
        /// loaded them.
        /// </summary>
        public override IService CurrentService
        {
            get { return base.CurrentService; }
            set
            {
                if (base.CurrentService == value)
                {
                    return;
                }
                base.CurrentService = value;
                if (base.CurrentService != value)
                {
                    return;
                }
                IsCurrentServiceChanged = true;
                if (value != null && (value.State == ServiceState.Loaded || value.State == ServiceState.Saved))
                {
                    RefreshContent(value.GetItems());
                }
            }
        }

        /// <summary>
        /// The loaded contacts of the current service are shown (the workspace calls this when the
        /// service has loaded).
        /// </summary>
        public override bool RefreshContent(object data, bool reset)
        {
            SetData(data as PhoneBookData);
            return true;
        }

        public bool IsCurrentServiceChanged
        {
            get { return _isCurrentServiceChanged; }
            set
            {
                _isCurrentServiceChanged = value;
                OnPropertyChanged("IsCurrentServiceChanged");
            }
        }

        /// <summary>
        /// Set when the service tabs were rebuilt; the view selects the first account group then.
        /// </summary>
        public bool IsTabRefresh
        {
            get { return _isTabRefresh; }
            set
            {
                _isTabRefresh = value;
                OnPropertyChanged("IsTabRefresh");
            }
        }

        public PhonebookSyncAccountListViewModel SyncAccounts
        {
            get { return _syncAccounts; }
        }

        /// <summary>
        /// The sync accounts grouped by kind; each group is one combo box of the account bar.
        /// </summary>
        public ICollectionView SyncAccountsGroup
        {
            get { return _syncAccountsGroup; }
        }

        public PhonebookSyncAccountViewModel CurrentSyncAccount
        {
            get { return _syncAccounts == null ? null : _syncAccounts.SelectedItem; }
            set
            {
                if (_syncAccounts == null)
                {
                    return;
                }
                _syncAccounts.SelectedItem = value;
                OnPropertyChanged("CurrentSyncAccount");
                GroupListViewModel.SetSyncAccount(value, true);
                ContentViewModel.RefreshView();
            }
        }

        /// <summary>
        /// Shows the contacts, accounts and groups of the loaded phone book.
        /// </summary>
        public void SetData(PhoneBookData data)
        {
            _data = data;
            if (data == null)
            {
                return;
            }

            _syncAccounts = new PhonebookSyncAccountListViewModel(data.syncAccountList);
            _syncAccountsGroup = new ListCollectionView(_syncAccounts);
            _syncAccountsGroup.GroupDescriptions.Add(new PropertyGroupDescription("AccountType"));

            // The group list takes the profile before the views see the new accounts.
            GroupListViewModel.CurrentTwophoneMode = data.CurrentTwophoneMode;
            GroupListViewModel.Init(data.groupList, _syncAccounts, data.Profile, -1);

            OnPropertyChanged("SyncAccounts");
            OnPropertyChanged("SyncAccountsGroup");
            OnPropertyChanged("CurrentSyncAccount");

            ObservableCollection<PhonebookDetailViewModel> items = new ObservableCollection<PhonebookDetailViewModel>();
            foreach (PhonebookItem item in data.dataList)
            {
                items.Add(CreateDetailViewModel(item));
            }
            ContentViewModel.SetItems(items);
        }

        /// <summary>
        /// Adds an empty contact to the current account and the list.
        /// </summary>
        public PhonebookDetailViewModel AddNewContact()
        {
            PhonebookItem item = new PhonebookItem();
            if (CurrentSyncAccount != null)
            {
                item.SyncAccountName = CurrentSyncAccount.Name;
            }
            if (_data != null)
            {
                _data.dataList.Add(item);
            }
            PhonebookDetailViewModel vm = CreateDetailViewModel(item);
            if (ContentViewModel.Items != null)
            {
                ContentViewModel.Items.Add(vm);
            }
            return vm;
        }

        private PhonebookDetailViewModel CreateDetailViewModel(PhonebookItem item)
        {
            return new PhonebookDetailViewModel(_data == null ? null : _data.Profile, item, GroupListViewModel, _data == null ? null : _data.ShortcutList,
                _undoManager, ref _simCurrentDataCountCheck, null);
        }

        /// <summary>
        /// The merge buttons: the duplicates among the listed contacts are shown in the merge
        /// popup, and each set is merged once the user confirms it.
        /// </summary>
        public ICommand MergeContactsCommand
        {
            get
            {
                if (_mergeContactsCommand == null)
                {
                    _mergeContactsCommand = new RelayCommand(param => MergeContacts());
                }
                return _mergeContactsCommand;
            }
        }

        private void MergeContacts()
        {
            if (_data == null || ContentViewModel.Items == null)
            {
                return;
            }

            MergeContactsVM mergeVM = new MergeContactsVM(ContentViewModel.Items.ToList(), _data, CurrentSyncAccount, _data.Profile, GroupListViewModel);
            if (mergeVM.DuplicatedCount == 0)
            {
                PhonebookPlugin.ShowMessageBox(Res.MSG_DuplicateContactNotExists, Res.MNU_MergeDuplicate, MessageBoxButton.OK);
                return;
            }

            MergePopup popup = new MergePopup();
            popup.DataContext = mergeVM;
            PhonebookPlugin.ShowPopup(popup, Res.MNU_MergeDuplicate, true);
            if (popup.DialogResult)
            {
                ApplyMerge(mergeVM.DuplicatedData);
            }
        }

        /// <summary>
        /// Each set of duplicates gives way to its merged contact, which keeps the shortcut the
        /// user chose for its first number.
        /// </summary>
        private void ApplyMerge(DuplicatedInfos rows)
        {
            foreach (DuplicatedInfo original in rows.DeleteDicList.Values)
            {
                _data.dataList.Remove(original.Item);
                ContentViewModel.Items.Remove(original.ViewModel);
            }
            foreach (DuplicatedInfo row in rows)
            {
                if (row.SelectedShortcut != -1 && row.Item.TelNum.Count > 0)
                {
                    row.Item.TelNum[0].TelShortCut = row.SelectedShortcut;
                }
                _data.dataList.Add(row.Item);
                ContentViewModel.Items.Add(row.ViewModel);
            }
        }

        /// <summary>
        /// Switches the list between all contacts and the favourites.
        /// </summary>
        public void FavoriteListTypeChange(bool isFavoriteOnly)
        {
            ContentViewModel.IsFavoriteOnly = isFavoriteOnly;
        }
    }
}
