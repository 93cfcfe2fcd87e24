using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;
using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Locale.Resources;
using Kies.MVVM;

namespace Kies.Plugin.Phonebook
{
    /// <summary>
    /// The contacts of the phone book list: those of the current sync account, or only its
    /// favourites.
    /// </summary>
    public class PhonebookListViewModel : MultiDragListViewModelBase<PhonebookDetailViewModel>
    {
        private PhonebookMainViewModel _mainViewModel;
        private bool _isFavoriteOnly;
        private bool _isMergeItemsView;
        private bool _isEditMode;
        private RelayCommand _doubleClickAddMemberDataOrEditCommand;

        public PhonebookListViewModel(PhonebookMainViewModel mainViewModel)
        {
            _mainViewModel = mainViewModel;

            // The list's columns (each one's width and visibility are kept in the settings under
            // its cell template key); the header menu shows and hides the columns that are not
            // default.
            ColumnHeaderList = new ColumnHeaderViewModelList("cxt_ListHeaderContextMenu", null);
            ColumnHeaderList.Add(new ColumnHeaderViewModel(string.Empty, null, true, ColumnHeaderType.CheckboxHeader, 30, 30, 30, "dtp_CheckCell"), true, false);
            ColumnHeaderList.Add(new ColumnHeaderViewModel(Res.MNU_DisplayName, "DisplayName", true, true, ColumnHeaderType.Normal, 160, 60, 400, "dtp_NameCell"), true, true);
            ColumnHeaderList.Add(new ColumnHeaderViewModel(Res.MNU_Number, null, true, ColumnHeaderType.PhoneNumberHeader, 120, 60, 300, "dtp_NumberCell"), true, true);
            ColumnHeaderList.Add(new ColumnHeaderViewModel(Res.MNU_Email, null, false, ColumnHeaderType.Normal, 160, 60, 400, "dtp_EmailCell"), true, true);
            ColumnHeaderList.Add(new ColumnHeaderViewModel(Res.MNU_Group, "GroupNames", false, ColumnHeaderType.Normal, 120, 60, 300, "dtp_GroupCell"), true, true);

            // The merge view's columns: the contacts of each name found twice.
            MergeColumnHeaderList = new MergeListColumnHeaderViewModelList("cxt_MergeListHeaderContextMenu", null);
            MergeColumnHeaderList.Add(new ColumnHeaderViewModelBase(string.Empty, null, true, ColumnHeaderType.MergeListCheckBoxHeader, 30, 30, 30, "dtp_CheckCell"), true, false);
            MergeColumnHeaderList.Add(new ColumnHeaderViewModelBase(Res.MNU_DisplayName, "DisplayName", true, ColumnHeaderType.Normal, 160, 60, 400, "dtp_NameCell"), true, true);
            MergeColumnHeaderList.Add(new ColumnHeaderViewModelBase(Res.MNU_Number, null, true, ColumnHeaderType.PhoneNumberHeader, 120, 60, 300, "dtp_NumberCell"), true, true);
        }

        public ColumnHeaderViewModelList ColumnHeaderList { get; private set; }

        public MergeListColumnHeaderViewModelList MergeColumnHeaderList { get; private set; }

        public bool IsFavoriteOnly
        {
            get { return _isFavoriteOnly; }
            set
            {
                _isFavoriteOnly = value;
                OnPropertyChanged("IsFavoriteOnly");
                RefreshView();
            }
        }

        /// <summary>
        /// The list shows the merge view (contacts grouped by name) instead of the plain list.
        /// </summary>
        public bool IsMergeItemsView
        {
            get { return _isMergeItemsView; }
            set
            {
                _isMergeItemsView = value;
                OnPropertyChanged("IsMergeItemsView");
            }
        }

        public bool IsSelectAllCheckBoxEnabled
        {
            get { return Items != null && Items.Count > 0; }
        }

        /// <summary>
        /// A new contact starts a new entry in the edit view; this asks the view to reset its
        /// date pickers.
        /// </summary>
        public bool IsNewSoResetCalendar { get; set; }

        /// <summary>
        /// A double-click on the list edits the selected contact, or adds a contact when none is
        /// selected.
        /// </summary>
        public ICommand DoubleClickAddMemberDataOrEditCommand
        {
            get
            {
                if (_doubleClickAddMemberDataOrEditCommand == null)
                {
                    _doubleClickAddMemberDataOrEditCommand = new RelayCommand(param => DoubleClickAddMemberDataOrEdit());
                }
                return _doubleClickAddMemberDataOrEditCommand;
            }
        }

        private void DoubleClickAddMemberDataOrEdit()
        {
            if (SelectedItem == null)
            {
                SelectedItem = _mainViewModel.AddNewContact();
                IsNewSoResetCalendar = true;
                OnPropertyChanged("IsNewSoResetCalendar");
            }
            IsEditMode = true;
        }

        /// <summary>
        /// The selected contact is shown in the edit view rather than the detail view.
        /// </summary>
        public bool IsEditMode
        {
            get { return _isEditMode; }
            set
            {
                _isEditMode = value;
                OnPropertyChanged("IsEditMode");
            }
        }

        /// <summary>
        /// Shows the contacts given, under the filter of the current account and favourites.
        /// </summary>
        public void SetItems(ObservableCollection<PhonebookDetailViewModel> items)
        {
            Items = items;
            SelectedItem = null;
            RefreshView();
            OnPropertyChanged("IsSelectAllCheckBoxEnabled");
        }

        public void RefreshView()
        {
            if (Items == null)
            {
                return;
            }
            ICollectionView view = CollectionViewSource.GetDefaultView(Items);
            if (view == null)
            {
                return;
            }
            if (view.Filter == null)
            {
                view.Filter = item => IsShown(item as PhonebookDetailViewModel);
            }
            else
            {
                view.Refresh();
            }
        }

        /// <summary>
        /// A contact is listed when it belongs to the current account (any account when there is
        /// none) and, in the favourites list, is a favourite.
        /// </summary>
        public bool IsShown(PhonebookDetailViewModel item)
        {
            if (item == null)
            {
                return false;
            }
            PhonebookSyncAccountViewModel account = _mainViewModel.CurrentSyncAccount;
            if (account != null && !SyncAccountInfo.IsSameSyncAccountName(item.SyncAccountName, account.Name))
            {
                return false;
            }
            return !IsFavoriteOnly || item.Favorite;
        }
    }
}
