/*
 * Loads a local phonebook file for preview and exposes its contacts and sync accounts to the popup
 * view. The constructor only records the path and flags any extension other than .SPB as
 * unsupported. init then creates the local service, checks the file password and requests loading.
 * The service's state callback passes the loaded PhoneBookData to RefreshContent, which selects
 * the first sync account and wraps each entry in a PimsLocalViewModel. Changing CurrentSyncAccount
 * refreshes the list's default view, whose custom filter hides lock-group members and, for
 * multi-account profiles, entries from other accounts. On a load error a notice is shown and the
 * popup closes with a false result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using Kies.UI.Dialogs;
using Kies.UI.Controls;

using Kies.Common.DeviceServiceLib.DeviceDataService.Data;
using Kies.Common.DeviceServiceLib.DeviceDataService;

using Kies.MVVM;
using System.Windows.Controls;
using Kies.Common.DeviceServiceLib.DeviceDataService.Phonebook;

namespace Kies.Plugin.DeviceHost.Popup
{
    /// <summary>
    /// ViewModel
    /// </summary>
    class PreviewLocalFileVM : MVVM.ViewModelBase
    {
        #region Properties
        ObservableCollection<PimsLocalViewModel> _pimsLocalVM = null;                
        public PreviewLocalFile PopUpView { set; get; }
        public ObservableCollection<PimsLocalViewModel> PimsLocalVM
        {
            get
            {
                // Created on first read, so bindings and RefreshContent always get a collection;
                // only the setter raises PropertyChanged.
                if (_pimsLocalVM == null) _pimsLocalVM = new ObservableCollection<PimsLocalViewModel>();
                return _pimsLocalVM;
            }
            set
            {
                _pimsLocalVM = value;
                OnPropertyChanged("PimsLocalVM");   
            }
        }

        ObservableCollection<IService> _services = null;
        /// <summary>
        /// Built on first read and holds the value of _phonebookLocalService at that moment, so it
        /// should first be read after init has created the service; later reads return the same
        /// collection.
        /// </summary>
        public ObservableCollection<IService> Services
        {
            get
            {
                if (_services == null)
                {
                    _services = new ObservableCollection<IService>();
                    _services.Add(_phonebookLocalService);
                }
                return _services;
            }
        }

        IService _phonebookLocalService = null;

        /// <summary>
        /// Set in the constructor: true for any file extension other than .SPB.
        /// </summary>
        public bool NotSupport
        {
            set;
            get;
        }

        public delegate bool filterCallback(object obj);

        #region PreviewListCustomFilterCallBack
        /// <summary>
        /// Hides entries that belong to a locked group. For non-SIM profiles with multiple-account
        /// support and more than one sync account, it also hides entries whose account label
        /// differs from the selected account. Example: accounts [local, X] with X selected hide
        /// every entry labelled with the local account's text.
        /// </summary>
        private bool PreviewListCustomFilterCallBack(object obj)
        {
            PimsLocalViewModel pimsPhonebook = obj as PimsLocalViewModel;
            if (pimsPhonebook != null)
            {
                // for filter. locking group member
                if (pimsPhonebook.PhonebookItem != null && pimsPhonebook.PhonebookItem.IsLockGroupMember)
                    return false;

                if (!this.IsSIMType)
                {
                    if (this.Services != null && this._phonebookLocalService != null &&
                        this._phonebookLocalService.PIMSProfile is PhonebookProfile &&
                        (this._phonebookLocalService.PIMSProfile as PhonebookProfile).IsMultipleAccountSupport &&
                        this.SyncAccounts != null && this.SyncAccounts.Count > 1)
                    {
                        // Matching compares display strings, so it relies on GetDisplayText in
                        // PimsLocalViewModel and CurrentSyncAccount.ToString producing the same
                        // text for the same account.
                        if (!pimsPhonebook.CurrentSyncAccountName.Equals(this.CurrentSyncAccount.ToString()))
                            return false;
                    }
                }
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Each read wraps the private filter method in a new delegate.
        /// </summary>
        public MultiFilterSupportedListView.filterCallback CustomFilterCallBack
        {
            get
            {
                return new MultiFilterSupportedListView.filterCallback(PreviewListCustomFilterCallBack);
            }
        }

        /// <summary>
        /// Stays null until the first Data state delivers loaded content; SyncAccounts and the
        /// properties built on it depend on it.
        /// </summary>
        private PhoneBookData PhoneBookLocalData;

        public string ServiceName
        {
            get
            {
                if (this._phonebookLocalService != null)
                {
                    return this._phonebookLocalService.ToString();
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Null until RefreshContent stores the loaded data; callers check this before indexing.
        /// </summary>
        public SyncAccountInfos SyncAccounts
        {
            get
            {
                if (this.PhoneBookLocalData != null)
                {
                    return this.PhoneBookLocalData.syncAccountList;
                }

                return null;
            }
        }

        SyncAccountInfo _currentSyncAccount = null;
        public SyncAccountInfo CurrentSyncAccount
        {
            get
            {
                return this._currentSyncAccount;
            }
            // Every assignment raises the change and refreshes the view, even when the value is
            // unchanged, so the filter re-runs against the new account.
            set
            {
                this._currentSyncAccount = value;
                this.OnPropertyChanged("CurrentSyncAccount");
                this.RefreshView();
            }
        }

        public bool IsSIMType
        {
            get
            {
                if (this.Services != null && this.Services.Count > 0)
                {
                    PhonebookProfile profile = this.Services[0].PIMSProfile as PhonebookProfile;
                    if (profile != null)
                    {
                        // SIM detection depends on the first service's profile having a
                        // GuiTemplate of exactly "SIM".
                        if (profile.GuiTemplate == "SIM")
                            return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Visible only for non-SIM profiles with multiple-account support and enough accounts.
        /// When the first account is local, a second one is needed; otherwise one is enough.
        /// Examples: [local] gives Collapsed, [local, X] gives Visible, [X] gives Visible.
        /// </summary>
        public Visibility SyncAccountVisibility
        {
            get
            {
                if (!this.IsSIMType && this.Services != null && this._phonebookLocalService != null)
                {
                    if (this._phonebookLocalService.PIMSProfile is PhonebookProfile && (this._phonebookLocalService.PIMSProfile as PhonebookProfile).IsMultipleAccountSupport)
                    {
                        if (this.SyncAccounts != null && this.SyncAccounts.Count > 0)
                        {
                            SyncAccountInfo firstInfo = this.SyncAccounts[0];
                            if (firstInfo != null)
                            {
                                if (firstInfo.IsLocal)
                                {
                                    if (this.SyncAccounts.Count > 1)
                                    {
                                        return Visibility.Visible;
                                    }
                                }
                                else
                                {
                                    if (this.SyncAccounts.Count > 0)
                                    {
                                        return Visibility.Visible;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// True when exactly one non-local account follows a leading local one, or when the only
        /// account is non-local. Examples: [local, X] and [X] give true; [local] and [X, Y] give
        /// false.
        /// </summary>
        public bool HasOnlyOneSyncAccount
        {
            get
            {
                if (this.SyncAccounts != null && this.SyncAccounts.Count > 0)
                {
                    SyncAccountInfo firstInfo = this.SyncAccounts[0];
                    if (firstInfo != null)
                    {
                        if (firstInfo.IsLocal)
                        {
                            if (this.SyncAccounts.Count == 2)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            if (this.SyncAccounts.Count == 1)
                            {
                                return true;
                            }
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Collapsed only when an account list exists and none of its entries is local; before data
        /// loads, with no list, the tab is Visible.
        /// </summary>
        public Visibility PhonebookTabVisibility
        {
            get
            {
                if (this.SyncAccounts != null)
                {
                    bool notExist = true;
                    foreach (SyncAccountInfo info in this.SyncAccounts)
                    {
                        if (info.IsLocal)
                        {
                            notExist = false;
                            break;
                        }
                    }

                    if (notExist)
                        return Visibility.Collapsed;
                    else
                        return Visibility.Visible;
                }
                return Visibility.Visible;
            }
        }

        /// <summary>
        /// With the account selector hidden, shows the plain phonebook label. Otherwise it shows
        /// the selected account, or, when nothing or the local account is selected, the first
        /// non-local account's text; it is empty if there is none.
        /// </summary>
        public string PhonebookTabText
        {
            get
            {
                if (this.SyncAccountVisibility != Visibility.Visible)
                    return Locale.Resources.Res.MSG_Phonebook;
                else
                {
                    if (this.CurrentSyncAccount == null || this.CurrentSyncAccount.IsLocal)
                    {
                        if (this.SyncAccounts != null)
                        {
                            foreach (SyncAccountInfo info in this.SyncAccounts)
                            {
                                if (!info.IsLocal)
                                {
                                    return info.ToString();
                                }
                            }
                        }

                        return string.Empty;
                    }

                    else
                        return this.CurrentSyncAccount.ToString();
                }
            }
        }
        bool _isLoading = false;
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                // Raises PropertyChanged only on an actual change.
                if (_isLoading != value)
                {
                    _isLoading = value;
                    OnPropertyChanged("IsLoading");
                }
            }
        }

        string _filePath;

        public string FileName
        {
            get
            {
                // File name without its directory, taken from the path given to the constructor.
                return System.IO.Path.GetFileName(_filePath);
            }
        }

        #endregion
        #region Constructor
        public PreviewLocalFileVM(string fileName)
        {
            _filePath = fileName;

            // The extension is compared in upper case, so "a.spb" and "a.SPB" are both accepted; a
            // path with no extension gives "" and is marked unsupported.
            NotSupport = (System.IO.Path.GetExtension(_filePath).ToUpper().Equals(".SPB") == false);
        }
        #endregion
        #region PopUp여부
        /// <summary>
        /// Does nothing when no view has been assigned to PopUpView.
        /// </summary>
        private void ClosePopup(bool dialogResult)
        {
            if (PopUpView != null)
            {
                this.PopUpView.DialogResult = dialogResult;
                PopUpView.Close();
            }
        }
        #endregion
        #region ContactRecoveryAgent init
        /// <summary>
        /// Returns false without requesting a load for unsupported files or a failed password
        /// check. True only means loading was requested; the data arrives later through
        /// OnStateChangedHandler.
        /// </summary>
        public bool init()
        {
            if (NotSupport)
            {
                return false;
            }
            _phonebookLocalService = PhonebookLocalService.GetPhonebookLocalService(_filePath, OnStateChangedHandler, "");
            _phonebookLocalService.IsStandAlone = true;

            if (!PimsWorkspaceViewModel.CheckLocalFilePassword(_phonebookLocalService))
            {
                return false;
            }

            _phonebookLocalService.RequestLoadData();
            return true;
        }
        #endregion

        #region Method
        /// <summary>
        /// PhoneBookLocalData is stored first because SyncAccounts reads it. Selecting the first
        /// account calls RefreshView, which does nothing on a first load because the list is still
        /// empty. New entries are appended to whatever PimsLocalVM already holds.
        /// </summary>
        private void RefreshContent(object data)
        {
            PhoneBookLocalData = data as PhoneBookData;

            if (this.SyncAccounts != null && this.SyncAccounts.Count > 0)
            {
                this.CurrentSyncAccount = this.SyncAccounts[0];
            }

            if (PhoneBookLocalData.dataList.Count > 0)
            {
                foreach (PhonebookItem item in PhoneBookLocalData.dataList)
                {
                    PimsLocalVM.Add(new PimsLocalViewModel(item, _phonebookLocalService.PIMSProfile as PhonebookProfile));
                }
            }

            // These computed properties all derive from the new data and raise nothing themselves,
            // so the view is told to re-read them here.
            this.OnPropertyChanged("SyncAccounts");
            this.OnPropertyChanged("SyncAccountVisibility");
            this.OnPropertyChanged("HasOnlyOneSyncAccount");
            this.OnPropertyChanged("PhonebookTabText");
            this.OnPropertyChanged("PhonebookTabVisibility");
        }

        /// <summary>
        /// Re-runs the default view's filter after the selected account changes; an empty list is
        /// skipped.
        /// </summary>
        private void RefreshView()
        {
            if (this.PimsLocalVM != null && this.PimsLocalVM.Count > 0)
            {
                ICollectionView collectionView =
                            CollectionViewSource.GetDefaultView(PimsLocalVM);

                if (collectionView != null)
                    collectionView.Refresh();
            }
        }

        #endregion
        #region 프리뷰 List 상태 핸들러

        /// <summary>
        /// Loading sets IsLoading. Canceling and any other unhandled state are ignored. Data fills
        /// the list before IsLoading is cleared. Error shows a notice and closes the popup with
        /// false.
        /// </summary>
        public void OnStateChangedHandler(IService service, ServiceState state, EventArgs e)
        {
            if (state == ServiceState.Loading)
            {
                IsLoading = true;
            }
            else if (state == ServiceState.Canceling)
            {
            }
            else if (state == ServiceState.Data)
            {
                RefreshContent(service.GetItems());
                IsLoading = false;
            }
            else if (state == ServiceState.Error)
            {
                ServiceEventArgs serviceEvent = e as ServiceEventArgs;               

                if (serviceEvent != null
                    && serviceEvent.err == SerivceErrorReason.GeneralException && serviceEvent.errExcetion != null)
                {
                    // Every error path shows the same message; the branches differ only in the
                    // trace text written.
                    if (serviceEvent.errExcetion is System.IO.InvalidDataException
                        || serviceEvent.errExcetion is System.InvalidOperationException
                        || serviceEvent.errExcetion is System.NullReferenceException
                        || serviceEvent.errExcetion is System.IndexOutOfRangeException) 
                    {
                        System.Diagnostics.Trace.WriteLine(String.Format("{0} : 미리보기 중, 정상적인 형식의 파일이 아닙니다.", service.FileName));
                        KiesMessageBox.Show(System.Windows.Application.Current.MainWindow, Kies.Locale.Resources.Res.MSG_NormalTypeFile, Kies.Locale.Resources.Res.MNU_Notice);
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine("파일 미리 보기 중 알수없는 오류 발생");
                        KiesMessageBox.Show(System.Windows.Application.Current.MainWindow, Kies.Locale.Resources.Res.MSG_NormalTypeFile, Kies.Locale.Resources.Res.MNU_Notice);
                    }
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("파일 미리 보기 중 알수없는 오류 발생");
                    KiesMessageBox.Show(System.Windows.Application.Current.MainWindow, Kies.Locale.Resources.Res.MSG_NormalTypeFile, Kies.Locale.Resources.Res.MNU_Notice);
                }
                // Any error closes the popup with a false result after the notice.
                ClosePopup(false);
            }
        }
        #endregion

        #region Phonebook Control Commands - SyncAccountCBOpenCommand

        RelayCommand _syncAccountCBOpenCommand = null;
        public RelayCommand SyncAccountCBOpenCommand
        {
            get
            {
                // Created on first read; it can always execute, and its handler does nothing.
                if (_syncAccountCBOpenCommand == null)
                    _syncAccountCBOpenCommand = new RelayCommand((execute) => { OnSyncAccountCBOpenCommandExecute(); }, (canExecute) => { return true; });

                return _syncAccountCBOpenCommand;
            }
        }

        void OnSyncAccountCBOpenCommandExecute()
        {
        }  
        #endregion

        #region Phonebook Control Commands - PhoneTabMouseDownCommand

        RelayCommand _PhoneTabMouseDownCommand = null;

        public RelayCommand PhoneTabMouseDownCommand
        {
            get
            {
                if (_PhoneTabMouseDownCommand == null)
                    _PhoneTabMouseDownCommand = new RelayCommand(new Action<object>(OnPhoneTabMouseDownCommandExecute), (canExecute) => { return true; });
                return _PhoneTabMouseDownCommand;
            }
        }

        /// <summary>
        /// The "SingleAccountTabClicked" parameter selects the second of exactly two accounts. Any
        /// other parameter selects the first local account. Example: with [local, X], the
        /// single-account tab selects X and the other tab selects local.
        /// </summary>
        private void OnPhoneTabMouseDownCommandExecute(object sender)
        {
            if (sender is string && ((string)sender).Equals("SingleAccountTabClicked"))
            {
                if (this.SyncAccounts != null && (this.SyncAccounts.Count == 2) &&
                    this.CurrentSyncAccount != this.SyncAccounts[1])
                {
                    this.CurrentSyncAccount = this.SyncAccounts[1];
                }
            }
            else
            {
                if (this.SyncAccounts != null)
                {
                    foreach(SyncAccountInfo info in this.SyncAccounts)
                    {
                        if (info != null && info.IsLocal)
                        {
                            // The loop stops without assigning when the local account is already
                            // selected, since the setter would otherwise refresh the view again.
                            if (CurrentSyncAccount == info)
                                break;

                            this.CurrentSyncAccount = info;
                            break;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
