/*
 * Backs a downloads screen with an observable list of download entries, three mutually exclusive
 * filter flags, a sort choice and size and count totals. The list is filled by asking for a
 * LoadModel job through ReloadModel; the result arrives in OnModelLoaded, which replaces the
 * collection and stops later reloads. The public update methods find an entry by its key, change
 * one or more of its fields and raise a change notice for the whole list. Adds, removals, loads,
 * refreshes and completions recompute the totals through RefreshTotalSizeCount. Login-state and
 * selected-phone events from Manager drive the button visibility and the phone status.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Threading;
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;
using Common = CalleVex.UI.Common;
using System.Windows.Controls;
using System;
using System.Windows;
using System.Globalization;
using System.Collections.Generic;

namespace CalleVex.Widget.AStore.ViewModels
{
    /// <summary>
    /// Every setter raises PropertyChanged with its own property name, except NeedReload and
    /// DisplayMyDownloadItems, whose setters notify nothing.
    /// </summary>
    public sealed class MyDownloadsViewModel : ManagedViewModelBase
    {
        private int comboBoxSelectedIndex;
        private Visibility readyButtonVisibility;
        private Visibility recentUpdateItemVisibility;
        private SelectedPhoneStatus selectedPhoneStatus;
        private ObservableCollection<DownloadStatusItem> displayDownloadItems;
        private double totalSize;
        private int totalCount;

        private UI.Common.RelayCommand gotoPurchaseClickCommand;
        private UI.Common.RelayCommand sortByChangedCommand;
        private UI.Common.RelayCommand downloadCancelClickCommand;
        private UI.Common.RelayCommand errorDescClickCommand;
        private UI.Common.RelayCommand installClickCommand;
        private UI.Common.RelayCommand deleteCommand;
        private UI.Common.RelayCommand propertiesCommand;
        /// <summary>
        /// Starts true so the first ReloadModel call issues a load; OnModelLoaded sets it to false
        /// after the list arrives.
        /// </summary>
        private bool _needReload = true;
        private bool isAll;
        private bool isReadytoUpdate;
        private bool isNotInstalled;

        public bool NeedReload { get { return _needReload; } set { _needReload = value; } }
        /// <summary>
        /// Each command is built on its first get and cached in its field, so every later get
        /// returns the same instance.
        /// </summary>
        public ICommand DeleteCommand { get { return deleteCommand ?? (deleteCommand = new CalleVex.UI.Common.RelayCommand((param) => this.OnDeleteClick(param))); } }
        public ICommand PropertiesCommand { get { return propertiesCommand ?? (propertiesCommand = new CalleVex.UI.Common.RelayCommand((param) => this.OnPropertiesClick(param))); } }
        public ICommand GotoPurchaseClickCommand { get { return gotoPurchaseClickCommand ?? (gotoPurchaseClickCommand = new CalleVex.UI.Common.RelayCommand((param) => this.OnGotoPurchaseClicked())); } }
        public ICommand SortByChangedCommand { get { return sortByChangedCommand ?? (sortByChangedCommand = new CalleVex.UI.Common.RelayCommand((param) => this.OnSortByChanged(param))); } }
        public ICommand DownloadCancelClickCommand { get { return downloadCancelClickCommand ?? (downloadCancelClickCommand = new CalleVex.UI.Common.RelayCommand((param) => this.OnDownloadCancelClicked(param))); } }
        public ICommand ErrorDescClickCommand { get { return errorDescClickCommand ?? (errorDescClickCommand = new CalleVex.UI.Common.RelayCommand((param) => this.OnErrorDescClicked(param))); } }
        public ICommand InstallClickCommand { get { return installClickCommand ?? (installClickCommand = new CalleVex.UI.Common.RelayCommand((param) => this.OnInstallClicked(param))); } }
        public SelectedPhoneStatus SelectedPhoneStatus
        {
            get
            {
                return selectedPhoneStatus;
            }
            set
            {
                selectedPhoneStatus = value;
                OnPropertyChanged("SelectedPhoneStatus");
            }
        }

        #region control status
        public Visibility ReadyButtonVisibility
        {
            get { return readyButtonVisibility; }
            set
            {
                readyButtonVisibility = value;
                OnPropertyChanged("ReadyButtonVisibility");
            }
        }

        public Visibility RecentUpdateItemVisibility
        {
            get { return recentUpdateItemVisibility; }
            set
            {
                recentUpdateItemVisibility = value;
                OnPropertyChanged("RecentUpdateItemVisibility");
            }
        }
        #endregion

        public double TotalSize
        {
            get { return totalSize; }
            // The stored value is rounded to two decimals with banker's rounding, so 2.125 is
            // stored as 2.12 and 2.375 as 2.38.
            set { totalSize = value; totalSize = Math.Round(totalSize, 2, MidpointRounding.ToEven); OnPropertyChanged("TotalSize"); }
        }

        public int TotalCount
        {
            get { return totalCount; }
            set { totalCount = value; OnPropertyChanged("TotalCount"); }
        }

        public int ComboBoxSelectedIndex
        {
            get { return comboBoxSelectedIndex; }
            set { comboBoxSelectedIndex = value; OnPropertyChanged("ComboBoxSelectedIndex"); }
        }

        /// <summary>
        /// The three filter flags behave like radio buttons: setting one to true runs its filter
        /// job and sets the other two to false.
        /// </summary>
        public bool IsAll
        {
            get { return isAll; }
            set
            {
                // Only a true value runs a job, and the job runs before the flag is stored.
                // Setting false just stores and notifies, so the sibling setters can clear each
                // other without recursion. Setting true again repeats the filter job.
                if (value == true)
                {
                    this.AllChecked();
                    this.IsNotInstalled = false;
                    this.IsReadytoUpdate = false;
                }
                this.isAll = value;
                this.OnPropertyChanged("IsAll");
            }
        }

        public bool IsReadytoUpdate
        {
            get { return isReadytoUpdate; }
            set
            {
                if (value == true)
                {
                    this.ReadytoUpdateChecked();
                    this.IsNotInstalled = false;
                    this.IsAll = false;
                }
                this.isReadytoUpdate = value;
                this.OnPropertyChanged("IsReadytoUpdate");
            }
        }

        public bool IsNotInstalled
        {
            get { return isNotInstalled; }
            set
            {
                if (value == true)
                {
                    this.NotInstalledChecked();
                    this.IsAll = false;
                    this.IsReadytoUpdate = false;
                }
                this.isNotInstalled = value;
                this.OnPropertyChanged("IsNotInstalled");
            }
        }

        public ObservableCollection<DownloadStatusItem> DisplayMyDownloadItems
        {
            get
            {
                // Creates an empty collection on demand when the field is null, for example after
                // a null was assigned, so readers never get null.
                if (displayDownloadItems == null)
                {
                    return displayDownloadItems = new ObservableCollection<DownloadStatusItem>();
                }
                return displayDownloadItems;
            }
            // Assigning here raises no change notice, so code that swaps the collection must raise
            // it itself, as OnModelLoaded does.
            set { displayDownloadItems = value; }
        }

        public MyDownloadsViewModel()
        {
            // Starts with an empty list so that bindings and the update methods can search it
            // before the first load arrives.
            this.displayDownloadItems = new ObservableCollection<DownloadStatusItem>();

            if (Manager.CurrentDeviceInfo != null)
            {
            }

            // A logged-out state shows the ready button and the recent-update items. Any other
            // state hides them, resets the sort index and sets IsAll, which already sends the All
            // filter job during construction.
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                ChangeVisibility(true);
            }
            else
            {
                ChangeVisibility(false);
            }

            // The visibility is set from the current state first; these handlers then keep it and
            // the phone status in step with later changes.
            Manager.LoginStateChanged += this.Manager_LoginStateChanged;
            Manager.SelectedPhoneChanged += this.Manager_SelectedPhoneChanged;
        }

        private void Manager_LoginStateChanged(object sender, LoginStateArgs e)
        {
            if (e.LoginState == AStoreUserLoginState.Logout)
            {
                ChangeVisibility(true);
            }
            else
            {
                ChangeVisibility(false);
            }
        }

        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            // Goes through the property setter so that the view gets a change notice.
            this.SelectedPhoneStatus = e.SelectType;
        }

        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            // Only a local download-data result that carries a DownloadStatusItems model is
            // handled; any other result is ignored and the base handler is not called for it.
            if (e.ServiceType == AStoreServiceRequest.localDonwloadData && e.Model is DownloadStatusItems)
            {
                // The list is replaced by the model's Downloads collection, not merged into it, so
                // entries added before this point are dropped.
                this.DisplayMyDownloadItems = (e.Model as DownloadStatusItems).Downloads;
                base.OnModelLoaded(sender, e);
                // Once set to false, later ReloadModel calls issue no LoadModel job until
                // something sets NeedReload back to true.
                NeedReload = false;

                // Needed because the DisplayMyDownloadItems setter raises no notice of its own.
                this.OnPropertyChanged("DisplayMyDownloadItems");
                RefreshTotalSizeCount();
            }
        }

        /// <summary>
        /// Sends a LoadModel job only while NeedReload is true; the result comes back through
        /// OnModelLoaded.
        /// </summary>
        public void ReloadModel()
        {

            if (this.NeedReload == true)
            {
                this.DoJob(AStoreManagerJob.LoadModel);
            }

        }
        #region control event

        /// <summary>
        /// Each of the three helpers maps its flag to one filter value and sends the same
        /// FilterMyDownApp job.
        /// </summary>
        private void AllChecked()
        {
            AStoreMyDownFilter serverOption = AStoreMyDownFilter.All;
            this.DoJob(AStoreManagerJob.FilterMyDownApp, new AStoreObjectArgs(serverOption));

        }
        private void ReadytoUpdateChecked()
        {
            AStoreMyDownFilter serverOption = AStoreMyDownFilter.ReadToUpdate;
            this.DoJob(AStoreManagerJob.FilterMyDownApp, new AStoreObjectArgs(serverOption));

        }
        private void NotInstalledChecked()
        {
            AStoreMyDownFilter serverOption = AStoreMyDownFilter.NotInstalled;
            this.DoJob(AStoreManagerJob.FilterMyDownApp, new AStoreObjectArgs(serverOption));
        }

        private void OnGotoPurchaseClicked()
        {
            // A null or empty user ID opens the sign-in popup and hands it the purchase-history
            // job with its request args; otherwise the history list page opens at once.
            if (String.IsNullOrEmpty(Manager.CurrentUserID))
            {
                Manager.Popup(PopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.PurchaseHistory, new AStorePurchaseHistoryListRequestArgs()));
            }
            else
            {
                this.Navigate(PageName.PurchaseHistoryList, new AStorePurchaseHistoryListRequestArgs());
            }
        }

        private void OnSortByChanged(object o)
        {
            AStoreMyDownSort sortOption = AStoreMyDownSort.RecentlyDownloaded;

            int index;
            // A ComboBox sender gives its selected index; any other value is read through its
            // string form, so a non-numeric value makes int.Parse throw.
            if (o is ComboBox)
            {
                index = (o as ComboBox).SelectedIndex;
            }
            else
            {
                index = int.Parse(o.ToString());
            }
            // Index 0 maps to recently downloaded, 1 to alphabetical and 2 to recently updated. An
            // index of 2 sends a SortMyDownApp job with RecentlyUpdated.
            switch (index)
            {
                case 0:
                    sortOption = AStoreMyDownSort.RecentlyDownloaded;
                    break;
                case 1:
                    sortOption = AStoreMyDownSort.Alphabetical;
                    break;
                case 2:
                    sortOption = AStoreMyDownSort.RecentlyUpdated;
                    break;
                // Any other index, including -1 when the ComboBox has nothing selected, returns
                // without sending a sort job.
                default:
                    return;
            }

            this.DoJob(AStoreManagerJob.SortMyDownApp, new AStoreObjectArgs(sortOption));
        }

        private void OnDownloadCancelClicked(object sender)
        {
            // Uses a direct cast, so a parameter that is not a DownloadStatusItem throws
            // InvalidCastException.
            DownloadStatusItem downloadStatusItem = (DownloadStatusItem)sender;

            // A sideloading entry that is ready to install gets the cancel error message, is
            // removed from the install items and shows the cancel popup, with no call to
            // DoSideloadingCancel.
            if (downloadStatusItem.Status == SideLoadingStatus.Sideloading && downloadStatusItem.IsReadyToInstall)
            {
                Controllers.Commons.DownloadManager.UpdateErrorMessage(downloadStatusItem.Key,
                    CommonResource.StringResource.AQuavilorApps126);
                Manager.RemoveInstallItem(downloadStatusItem.Key);
                Manager.MessageBoxPopup(AStoreMessageBoxNormal.UserCancelError);
                return;

            }
            // An entry that is still sideloading has its sideload cancelled. A downloading entry
            // is dropped from the download manager's list, given the cancel message, removed from
            // the install items and has its download cancelled. Entries in any other status are
            // left as they are.
            if (downloadStatusItem.Status == SideLoadingStatus.Sideloading)
            {
                Manager.DoSideloadingCancel();
                // The status is read again after the cancel call. The message, removal and popup
                // happen only when the entry did not end in Error.
                if (downloadStatusItem.Status != SideLoadingStatus.Error)
                {
                    Controllers.Commons.DownloadManager.UpdateErrorMessage(downloadStatusItem.Key,
                        CommonResource.StringResource.AQuavilorApps126);
                    Manager.RemoveInstallItem(downloadStatusItem.Key);
                    Manager.MessageBoxPopup(AStoreMessageBoxNormal.UserCancelError);
                }
            }
            else if (downloadStatusItem.Status == SideLoadingStatus.Download)
            {
                // 다운로드 취소
                Controllers.Commons.DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(downloadStatusItem.Key);
                Controllers.Commons.DownloadManager.UpdateErrorMessage(downloadStatusItem.Key, CommonResource.StringResource.AQuavilorApps126);
                Manager.RemoveInstallItem(downloadStatusItem.Key);
                Manager.DoDownloadCancel(downloadStatusItem.Key);
            }
        }

        private void OnInstallClicked(object sender)
        {
            // Uses a safe cast, so a parameter that is not a DownloadStatusItem is ignored.
            var item = sender as DownloadStatusItem;
            if (item != null)
            {
                this.DoJob(AStoreManagerJob.InstallApp, new AStoreObjectArgs(item));
            }
        }

        private void OnErrorDescClicked(object sender)
        {
            // The error text is shown first; the entry's status is reset only afterwards, and only
            // when it is Error.
            var item = sender as DownloadStatusItem;
            if (item != null)
            {
                Manager.MessageBoxPopup(AStoreMessageBoxNormal.ErrorMessage, item.ErrorMsg);
                Controllers.Commons.DownloadManager.RemoveDownloadItem(item.Key);

                //Reverts to the original state after the error check is done
                if (item.Status == SideLoadingStatus.Error)
                {
                    // The status goes back to NotInstalled only when both InstallDate and Imei
                    // equal the all-zero literals compared here; otherwise it goes to Installed.
                    if (item.InstallDate.Equals("00000000000000") && item.Imei.Equals("000000000000000"))
                    {
                        // set to downloaded and not installed state
                        Controllers.Commons.DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled);
                    }
                    else
                    {
                        // set to installed state
                        Controllers.Commons.DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed);
                    }
                }
            }
        }

        /// <summary>
        /// Guards against re-entry while one delete is being prepared; it is cleared before each
        /// early return and after the job is sent.
        /// </summary>
        private bool _isPushedDeleteBtn;
        private void OnDeleteClick(object param)
        {
            if (_isPushedDeleteBtn)
            {
                return;
            }
            _isPushedDeleteBtn = true;

            // The delete is all-or-nothing: any selected entry in Install, Download, Sideloading
            // or Ready status stops it, and no job is sent.
            List<DownloadStatusItem> selectedItems = new List<DownloadStatusItem>();
            // 만약 install상태나 downloading 상태라면 지우기 못하게 막기
            var list = param as ListBox;
            // The parameter is expected to be the ListBox whose selected entries are the ones to
            // delete.
            foreach (var itm in list.SelectedItems)
            {
                DownloadStatusItem item = itm as DownloadStatusItem;
                if (item.Status == SideLoadingStatus.Install || item.Status == SideLoadingStatus.Download
                    || item.Status == SideLoadingStatus.Sideloading || item.Status == SideLoadingStatus.Ready)
                {
                    _isPushedDeleteBtn = false;
                    return;
                }
                selectedItems.Add(item);
            }
            if (!(selectedItems != null || selectedItems.Count != 0))
            {
                return;
            }
            // The collected entries travel to the DeleteApp job in one argument object.
            var serverOption = new AStoreMyDownDeleteArgs(selectedItems);
            this.DoJob(AStoreManagerJob.DeleteApp, serverOption);

            _isPushedDeleteBtn = false;
        }

        private void OnPropertiesClick(object param)
        {
            var item = param as DownloadStatusItem;
            if (item != null)
            {
                // Queues the job on the current thread's dispatcher, so it runs after the click
                // handler returns instead of inside it.
                Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                    this.DoJob(AStoreManagerJob.PropertyMyDownApp, new AStoreMyDownPropArgs(item))));
            }
        }
        #endregion

        public void AddItem(DownloadStatusItem item)
        {
            // Inserting at index 0 puts the newest entry at the top of the list.
            DisplayMyDownloadItems.Insert(0, item);
            RefreshTotalSizeCount();
        }

        public void UpdateDownloadValue(string key, double value)
        {
            // Like the other update methods below, it changes only the first entry whose key
            // matches. An unknown key changes nothing and raises no notice.
            foreach (DownloadStatusItem item in this.DisplayMyDownloadItems)
            {
                if (item.Key == key)
                {
                    item.DownloadValue = value;
                    // The notice names the whole list, not the changed field, so any binding to
                    // the collection property is refreshed.
                    OnPropertyChanged("DisplayMyDownloadItems");
                    break;
                }
            }
        }

        public void UpdateDownloadStatus(string key, SideLoadingStatus status)
        {
            foreach (DownloadStatusItem item in this.DisplayMyDownloadItems)
            {
                if (item.Key == key)
                {
                    // Sets the status without recomputing the totals, although the totals count
                    // size only for some statuses; DownloadComplete recomputes them after calling
                    // this method.
                    item.Status = status;
                    OnPropertyChanged("DisplayMyDownloadItems");
                    break;
                }
            }
        }

        public void UpdateErrorMessage(string key, string message)
        {
            foreach (DownloadStatusItem item in this.DisplayMyDownloadItems)
            {
                if (item.Key == key)
                {
                    item.ErrorMsg = message;
                    OnPropertyChanged("DisplayMyDownloadItems");
                    break;
                }
            }
        }

        /// <summary>
        /// Sets UpdateYn on the item with the matching order ID; the other items keep their value.
        /// </summary>
        public void ChangeStatusToUpdated(string orderId)
        {
            // Compares with Equals on the entry's OrderID and stops at the first match.
            foreach (DownloadStatusItem item in this.DisplayMyDownloadItems)
            {
                if (item.OrderID.Equals(orderId))
                {
                    item.UpdateYn = true;
                    OnPropertyChanged("DisplayMyDownloadItems");
                    break;
                }
            }
        }

        public void ChangeStatusToDimmed(string key)
        {
            // Marks only the first entry whose key matches as dimmed.
            foreach (DownloadStatusItem item in this.DisplayMyDownloadItems)
            {
                if (item.Key.Equals(key))
                {
                    item.IsDimmed = true;
                    OnPropertyChanged("DisplayMyDownloadItems");
                    break;
                }
            }
        }

        public void RemoveDownloadItem(string key)
        {
            foreach (var item in this.DisplayMyDownloadItems)
            {
                // Only an entry that is still Ready or Downloading is removed; an entry with the
                // same key in any other status stays in the list.
                if (item.Key == key && (item.Status == SideLoadingStatus.Ready || item.Status == SideLoadingStatus.Download))
                {
                    AStoreLogger.Information(string.Format("[MyDownloadsViewModel] {0} is removed from My Downloads.", item.ProductName));
                    // 설치가 완료되지 않은 것만 삭제
                    DisplayMyDownloadItems.Remove(item);
                    // The totals are recomputed at once, so the removed entry's size and count
                    // drop out of them.
                    RefreshTotalSizeCount();
                    // Leaving the loop right after Remove is required, because the next step of a
                    // foreach over a changed ObservableCollection throws
                    // InvalidOperationException.
                    break;
                }
            }
        }

        public void RemoveDownloadItemFromDeletePopup(string key)
        {
            // Unlike RemoveDownloadItem, this removes the matching entry whatever its status.
            foreach (var item in this.DisplayMyDownloadItems)
            {
                if (item.Key.Equals(key))
                {
                    AStoreLogger.Information(string.Format("[MyDownloadsViewModel] {0} is removed from My Downloads.", item.ProductName));
                    // Parses with NumberStyles.Any under the current culture, so "1,234.5" reads
                    // as 1234.5 under en-US. Nothing catches errors here, so a size that cannot be
                    // parsed throws.
                    TotalSize -= double.Parse(item.FileSize, NumberStyles.Any);
                    // The clamps keep the reduced totals at zero or above. RefreshTotalSizeCount
                    // then replaces both totals with a fresh recount.
                    if (TotalSize < 0)
                    {
                        TotalSize = 0;
                    }
                    TotalCount--;
                    if (TotalCount < 0)
                    {
                        TotalCount = 0;
                    }
                    DisplayMyDownloadItems.Remove(item);
                    RefreshTotalSizeCount();
                    // Exiting here avoids continuing the foreach after Remove has changed the
                    // collection.
                    break;
                }
            }
            // With an empty list the count is forced to zero, even when no key matched.
            if (DisplayMyDownloadItems.Count == 0)
            {
                TotalCount = 0;
            }
        }

        /// <summary>
        /// Copies only InstallDate and Imei and leaves Status alone. OnErrorDescClicked and
        /// DownloadComplete later read these fields to choose between NotInstalled and Installed.
        /// </summary>
        public void UpdateItemStatusToInstalled(DownloadStatusItem item)
        {
            foreach (var itm in this.DisplayMyDownloadItems)
            {
                if (itm.Key == item.Key)
                {
                    itm.InstallDate = item.InstallDate;
                    itm.Imei = item.Imei;
                    OnPropertyChanged("DisplayMyDownloadItems");
                    break;
                }
            }
        }

        public void RefreshMyDownloadsItem(DownloadStatusItem t)
        {
            // An indexed loop finds the first entry with the same key and copies seven display
            // fields from the given item. Key, Status, OrderID, InstallDate and Imei are kept.
            for (int i = 0; i < this.DisplayMyDownloadItems.Count; i++)
            {
                if (this.DisplayMyDownloadItems[i].Key.Equals(t.Key))
                {
                    AStoreLogger.Information(string.Format("[MyDownloadsViewModel] refresh {0}.", this.DisplayMyDownloadItems[i].ProductName));
                    this.DisplayMyDownloadItems[i].ProductName = t.ProductName;
                    this.DisplayMyDownloadItems[i].FileSize = t.FileSize;
                    this.DisplayMyDownloadItems[i].IsDimmed = t.IsDimmed;
                    this.DisplayMyDownloadItems[i].UpdateYn = t.UpdateYn;
                    this.DisplayMyDownloadItems[i].AppPath = t.AppPath;
                    this.DisplayMyDownloadItems[i].UserID = t.UserID;
                    this.DisplayMyDownloadItems[i].IsHacked = t.IsHacked;
                    // The recount is needed because FileSize may have changed.
                    RefreshTotalSizeCount();
                    break;
                }
            }
        }

        /// <summary>
        /// Moves the matching entry to its end state. Download and NotInstalled become
        /// NotInstalled; Install and Error become Installed; any other status is left unchanged.
        /// </summary>
        public void DownloadComplete(string key)
        {
            foreach (var item in this.DisplayMyDownloadItems)
            {
                if (item.Key == key)
                {
                    if (item.Status == SideLoadingStatus.Download ||
                        item.Status == SideLoadingStatus.NotInstalled)
                    {
                        // UpdateDownloadStatus searches the list again inside this loop. That
                        // works because it changes an entry's field, not the collection.
                        UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled);
                    }
                    else if (item.Status == SideLoadingStatus.Sideloading)
                    {
                        // A sideloaded entry whose Imei equals the all-zero literal becomes
                        // NotInstalled; any other Imei makes it Installed.
                        if (item.Imei.Equals("000000000000000"))
                        {
                            UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled);
                        }
                        else
                        {
                            UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed);
                        }
                    }
                    else if (item.Status == SideLoadingStatus.Install)
                    {
                        UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed);
                    }
                    else if (item.Status == SideLoadingStatus.Error)
                    {
                        UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed);
                    }
                    // The totals are recomputed after the change, because NotInstalled and
                    // Installed entries add their file size while Download entries do not.
                    RefreshTotalSizeCount();
                    break;
                }
            }
        }

        /// <summary>
        /// The parameter is true when the user is logged out, as both callers pass a comparison
        /// with Logout.
        /// </summary>
        private void ChangeVisibility(bool loginStatus)
        {
            if (loginStatus)
            {
                ReadyButtonVisibility = Visibility.Visible;
                RecentUpdateItemVisibility = Visibility.Visible;
            }
            else
            {
                ReadyButtonVisibility = Visibility.Collapsed;
                RecentUpdateItemVisibility = Visibility.Collapsed;
                // Setting the index directly only notifies the view; it sends no sort job itself.
                ComboBoxSelectedIndex = 0;
                // Setting IsAll runs the All filter job and clears the other two flags.
                IsAll = true;
            }
        }

        /// <summary>
        /// Rebuilds both totals from the current list instead of adjusting them, so they stay
        /// correct after any mix of adds, removes and status changes.
        /// </summary>
        private void RefreshTotalSizeCount()
        {
            double totalsize = 0;
            int totalCount = 0;
            TotalSize = 0;
            TotalCount = 1;

            //recount again
            foreach (var item in this.DisplayMyDownloadItems)
            {
                // File size counts only for Installed, Install and NotInstalled entries.
                if (item.Status == SideLoadingStatus.Installed ||
                    item.Status == SideLoadingStatus.Install ||
                    item.Status == SideLoadingStatus.NotInstalled)
                {
                    try
                    {
                        totalsize += double.Parse(item.FileSize, NumberStyles.Any);
                    }
                    catch
                    {
                        // A FileSize that cannot be parsed adds nothing instead of stopping the
                        // recount.
                        totalsize += 0;
                    }

                }
                // Every entry adds to the count, whatever its status. For example, an Installed
                // entry of "10.5", a Download entry of "4" and a NotInstalled entry of "abc" give
                // a size of 10.5 and a count of 3.
                totalCount++;
            }
            // Assigning through the properties rounds the size to two decimals and notifies the
            // view of both totals.
            TotalSize = totalsize;
            TotalCount = totalCount;
        }
    }
}
