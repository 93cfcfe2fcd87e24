using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Kies.Plugin.AStore.ViewModels
{
    public sealed class DownloadStatusViewModel : ManagedViewModelBase
    {
        #region private fields
        private DispatcherTimer timer;
        private int tickCount = 0;
        private bool isDownloadCompleted = false;

        private DownloadStatusItem downloadStatusItem;
        private DownloadStatusItem downloadedModel;

        private ObservableCollection<DownloadStatusItem> downloadStatusItems;
        private ObservableCollection<DownloadStatusItem> downloadStatusAlertItems;

        private RelayCommand gotoMyDownloadsClickCommand;
        private RelayCommand downloadCancelClickCommand;
        private RelayCommand downloadCompleteDeleteClickCommand;
        private RelayCommand errorCancelClickCommand;
        private RelayCommand errorDescClickCommand;
        private RelayCommand _openMyDownloadCommand;
        #endregion

        #region Main
        public DownloadStatusViewModel()
        {
            this.downloadStatusItems = new ObservableCollection<DownloadStatusItem>();
            this.downloadStatusAlertItems = new ObservableCollection<DownloadStatusItem>();

            this.timer = new DispatcherTimer();
            this.timer.Interval = TimeSpan.FromSeconds(1);
            this.timer.Tick += new EventHandler(this.Timer_Tick);
        }
        #endregion

        public ICommand OpenMyDownloadCommand
        {
            get
            {
                // The command is created only once a Manager exists, so until then this returns
                // null. It can execute only after the store is initialized.
                if (_openMyDownloadCommand == null && this.Manager != null)
                {
                    _openMyDownloadCommand = new RelayCommand(param => OnOpenMyDownloadView(), param => this.Manager.CurrentStoreState == StoreState.StoreInitialized);
                }
                return _openMyDownloadCommand;
            }
        }
        #region Properties
        public bool IsDownloadCompleted
        {
            get { return isDownloadCompleted; }
            set
            {
                isDownloadCompleted = value;
                this.OnPropertyChanged("IsDownloadCompleted");
            }
        }

        public DownloadStatusItem DownloadedModel
        {
            get { return this.downloadedModel; }
            set { this.downloadedModel = value; }
        }

        public DownloadStatusItem DownloadStatusItem
        {
            get
            {
                if (this.downloadStatusItem == null)
                {
                    this.downloadStatusItem = new DownloadStatusItem();
                }
                return this.downloadStatusItem;
            }
        }

        public ObservableCollection<DownloadStatusItem> DownloadStatusItems
        {
            get
            {
                if (this.downloadStatusItems == null)
                    return this.downloadStatusItems = new ObservableCollection<DownloadStatusItem>();
                else
                    return this.downloadStatusItems;
            }
            set { this.downloadStatusItems = value; }
        }

        public ObservableCollection<DownloadStatusItem> DownloadStatusAlertItems
        {
            get
            {
                if (this.downloadStatusAlertItems == null)
                    return this.downloadStatusAlertItems = new ObservableCollection<DownloadStatusItem>();
                else
                    return this.downloadStatusAlertItems;
            }
            set { this.downloadStatusAlertItems = value; }
        }

        public ICommand GotoMyDownloadsClickCommand
        {
            get { return gotoMyDownloadsClickCommand ?? (gotoMyDownloadsClickCommand = new RelayCommand(param => OnGotoMyDownloadsClicked())); }
        }

        public ICommand DownloadCompleteDeleteClickCommand
        {
            get { return downloadCompleteDeleteClickCommand ?? (downloadCompleteDeleteClickCommand = new RelayCommand(param => OnDownloadCompleteDeleteClicked(param))); }
        }

        public ICommand DownloadCancelClickCommand
        {
            get { return downloadCancelClickCommand ?? (downloadCancelClickCommand = new RelayCommand(param => OnDownloadCancelClicked(param))); }
        }

        public ICommand ErrorCancelClickCommand
        {
            get { return errorCancelClickCommand ?? (errorCancelClickCommand = new RelayCommand(param => OnErrorCancelClicked(param))); }
        }

        public ICommand ErrorDescClickCommand
        {
            get { return errorDescClickCommand ?? (errorDescClickCommand = new RelayCommand(param => OnErrorDescClicked(param))); }
        }
        #endregion

        #region Method

        public void AddItem(DownloadStatusItem item)
        {
            // Newest items go to the front, so the list shows the most recent download first.
            this.DownloadStatusItems.Insert(0, item);      // Added for body link to my downloads.
            this.OnPropertyChanged("DownloadStatusItems");

            // Only items that arrive in Ready status become alerts.
            if (item.Status == SideLoadingStatus.Ready)
            {
                // The timer starts only when the alert list goes from empty to non-empty, so a
                // running timer is never restarted.
                if (this.DownloadStatusAlertItems.Count == 0)
                {
                    this.timer.Start();
                }
                this.DownloadStatusAlertItems.Insert(0, item);
                this.OnPropertyChanged("DownloadStatusAlertItems");
            }
        }

        public void DelItem()
        {
            // Items are inserted at index 0, so the last element is the oldest alert and it is
            // removed first.
            this.DownloadStatusAlertItems.RemoveAt(this.DownloadStatusAlertItems.Count - 1);
        }

        public void UpdateDownloadValue(string key, double value)
        {
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.Key == key)
                {
                    // The first progress report moves a Ready item into Download.
                    if (item.Status == SideLoadingStatus.Ready)
                    {
                        item.Status = SideLoadingStatus.Download;
                    }

                    item.DownloadValue = value;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }

        public void UpdateDownloadStatus(string key, SideLoadingStatus status)
        {
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.Key == key)
                {
                    item.Status = status;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }

        public void UpdateErrorMessage(string key, string message)
        {
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.Key == key)
                {
                    item.ErrorMsg = message;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }

        public void RemoveDownloadItem(string key)
        {
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.Key == key)
                {
                    AStoreLogger.Information(String.Format("[AStoreCore] {0} is removed from Download Status.", item.ProductName));
                    // Leaving the loop right after Remove is required, because changing the
                    // collection invalidates the foreach enumerator.
                    this.DownloadStatusItems.Remove(item);
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }

        /// <summary>
        /// Linear search; the first match wins if several items share the hash code.
        /// </summary>
        public DownloadStatusItem GetItemFromHashCode(int hashCode)
        {
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.HashCode == hashCode)
                    return item;
            }
            return null;
        }

        public DownloadStatusItem GetItemFromProductId(string productId)
        {
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.ProductId == productId)
                    return item;
            }
            return null;
        }

        public void InsertHashCodeToDownloadItem(string key, int hashCode)
        {
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.Key.Equals(key))
                {
                    item.HashCode = hashCode;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }

        // f-common-2406, An item removed by IDL
        public DownloadStatusItem GetItemFromKey(string key)
        {
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.Key.Equals(key))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Both the order id and the product id must match.
        /// </summary>
        public DownloadStatusItem GetItemFromOrderId(string orderId, string productId)
        {
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.OrderID == orderId && item.ProductId == productId)
                {
                    return item;
                }
            }
            return null;
        }

        public void UpdateItemStatusToInstalled(DownloadStatusItem item)
        {
            foreach (DownloadStatusItem absItem in this.DownloadStatusItems)
            {
                // Only the install date and IMEI are copied. The status is not changed here.
                if (absItem.Key == item.Key)
                {
                    absItem.InstallDate = item.InstallDate;
                    absItem.Imei = item.Imei;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }

        // f-stx-2760-61259, This is working for single I/L. Setting data property of corresponding model item which was clicked for delete and reinstall from taskbar menu.
        public DownloadStatusItem SetSingleItemForReDownload(PurchaseProduct product)
        {
            DownloadStatusItem result = null;
            foreach(DownloadStatusItem item in this.DownloadStatusItems)
            {
                if(product.ProductID == item.ProductId)
                {
                    item.OrderID = product.OrderID;
                    // Boolean.Parse accepts only "true" or "false" in any letter case. Any other
                    // value throws FormatException.
                    item.UpdateYn = Boolean.Parse(product.UpdateYN);
                    item.IsReDownload = true;

                    if(!String.IsNullOrEmpty(product.Imei))
                    {
                        item.Imei = product.Imei;
                        // Install date and IMEI are set only when the product has an IMEI. The
                        // order date loses its dashes, so "YYYY-MM-DD" becomes "YYYYMMDD".
                        item.InstallDate = product.OrderDate.Replace("-", "");
                    }

                    // The current account's email is stamped on the item for the re-download.
                    item.EMailID = Manager.CurrentEMailID;

                    this.OnPropertyChanged("DownloadStatusItems");
                    result = item;
                    break;
                }
            }
            return result;
        }

        public void NonConnectedDeviceDownloadCompleted(string key)
        {
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.Key == key)
                {
                    // NotInstalled or Download become NotInstalled. Sideloading, Install and Error
                    // become Installed. Any other status is left unchanged, but the item still
                    // becomes DownloadedModel.
                    if (item.Status == SideLoadingStatus.NotInstalled || item.Status == SideLoadingStatus.Download)
                    {
                        this.UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled);
                    }
                    else if (item.Status == SideLoadingStatus.Sideloading || item.Status == SideLoadingStatus.Install)
                    {
                        this.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed);
                    }
                    else if (item.Status == SideLoadingStatus.Error)
                    {
                        this.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed);
                    }
                    this.OnPropertyChanged("DownloadStatusItems");
                    this.DownloadedModel = item;
                    break;
                }
            }
        }

        public void OnModelChanged()
        {
            // DownloadedModel has no notifying setter, so callers raise the change here after
            // setting it.
            OnPropertyChanged("DownloadedModel");
        }

        public List<DownloadStatusItem> GetStatusItemList(SideLoadingStatus status)
        {
            List<DownloadStatusItem> list = new List<DownloadStatusItem>();
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.Status == status)
                {
                    list.Add(item);
                }
            }

            return list;
        }

        public bool IsItemExists(string key)
        {
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.Key == key)
                {
                    return true;
                }
            }
            return false;
        }

        public void CancelDownloadItem(DownloadStatusItem item)
        {
            // Cancel is ignored when progress is above 90%.
            if (item.DownloadValue > 90.0d)
                return;

            // For items from My Downloads, cancel is also ignored below 3% while the item is not
            // ready to install, and between 50% and 53%.
            if (item.IsFromMyDownloads && !item.IsReadyToInstall && item.DownloadValue < 3.0d)
                return;
            else if (item.IsFromMyDownloads && (item.DownloadValue > 50.0d && item.DownloadValue < 53.0d))
                return;

            // The error message is set before the install entry is removed and the popup is shown,
            // so the popup and the list show the cancel reason.
            if (item.Status == SideLoadingStatus.Sideloading && (item.IsReadyToInstall))
            {
                Controllers.Commons.DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.AQuavilorApps126);   // F-STX-1336, STX requirement in Common scenario.
                Manager.RemoveInstallItemFromKey(item.Key);
                Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError,(Action<MessageBoxResult>)null);         // F-STX-1336.

            }
            else if (item.Status == SideLoadingStatus.Sideloading)
            {
                AStoreLogger.Information(String.Format("[DownloadStatusViewMode] {0} is canceled by user!", item.ProductName));
                Manager.DoSideloadingCancel();
            }
            else if (item.Status == SideLoadingStatus.Download)
            {
                // The item is dropped from My Downloads before the package download is cancelled.
                Controllers.Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, false);
                Controllers.Commons.DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.AQuavilorApps126);         // F-STX-1336, STX requirement in Common scenario.
                Manager.CancelDownloadPackage(item.Key);
                Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError, (Action<MessageBoxResult>)null);                       // F-STX-1336.
            }
        }
        #endregion

        private void OnOpenMyDownloadView()
        {
            if (this.Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                OpenLayerPopup(LayerPopupName.SignIn, null);
            }
            else
            {
                Manager.ChangeTab(TabTypes.MyDownloads);
            }
        }

        #region Event Handler
        private void OnGotoMyDownloadsClicked()
        {
            if (this.Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                OpenLayerPopup(LayerPopupName.SignIn, null);
            }
            else
            {
                this.ChangeTab(TabTypes.MyDownloads);
            }
        }

        private void OnDownloadCancelClicked(object sender)
        {
            // This is a direct cast, so a parameter that is not a DownloadStatusItem throws
            // InvalidCastException. OnErrorDescClicked uses "as" and ignores such a parameter
            // instead.
            DownloadStatusItem item = (DownloadStatusItem)sender;
            this.CancelDownloadItem(item);
        }

        private void OnErrorCancelClicked(object sender)
        {
            DownloadStatusItem item = (DownloadStatusItem)sender;
            if (item.Status == SideLoadingStatus.Error)
            {
                // Without an install date the item goes back to NotInstalled, otherwise to
                // Installed. Then its progress is reset and it leaves this list.
                if (String.IsNullOrEmpty(item.InstallDate))
                {
                    Controllers.Commons.DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled, DownloadManagerType.MyDownloads);
                }
                else
                {
                    Controllers.Commons.DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed, DownloadManagerType.MyDownloads);
                }
                item.DownloadValue = 0.0d;
                this.RemoveDownloadItem(item.Key);
            }
        }

        private void OnDownloadCompleteDeleteClicked(object sender)
        {
            DownloadStatusItem item = (DownloadStatusItem)sender;
            this.RemoveDownloadItem(item.Key);
        }

        private void OnErrorDescClicked(object sender)
        {
            DownloadStatusItem item = sender as DownloadStatusItem;
            if (item != null)
            {
                // The error popup is shown for any item. The status is rewritten only for items in
                // Error.
                Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(item.ErrorMsg), (Action<MessageBoxResult>)null);
                if (item.Status == SideLoadingStatus.Error)
                {
                    string clippedIMEI = AStoreDeviceEngineUtil.GetClippedIMEI(item.Imei);                //OEM-152
                    // An install date of fourteen zeros counts the same as having no install date.
                    if (string.IsNullOrEmpty(item.InstallDate) || item.InstallDate == "00000000000000") // IM particular   // OEM-152, OEM-162 changed to 14 zeros
                    {
                        // An empty or all-zero clipped IMEI means the app was never installed. Any
                        // other IMEI means it counts as installed.
                        if (string.IsNullOrEmpty(clippedIMEI) || clippedIMEI == "000000000000000")       // IM particular
                        {
                            Controllers.Commons.DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled, DownloadManagerType.MyDownloads);
                        }
                        else
                        {
                            Controllers.Commons.DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed, DownloadManagerType.MyDownloads);
                        }
                    }
                    else
                    {
                        Controllers.Commons.DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed, DownloadManagerType.MyDownloads);
                    }
                }
                item.DownloadValue = 0.0d;
                // Removal goes through DownloadManager for the DownloadStatus list rather than
                // through RemoveDownloadItem here.
                Controllers.Commons.DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.DownloadStatus,false);
            }
        }
        #endregion

        #region EventHandler
        private void Timer_Tick(object sender, EventArgs e)
        {
            // The timer stops once no alerts remain. The removal step below still runs on that
            // tick.
            if (this.DownloadStatusAlertItems.Count == 0)
            {
                this.timer.Stop();
            }

            // With a 1 s interval, every second tick removes one alert. For example, three alerts
            // disappear after about 2, 4 and 6 seconds.
            if(this.tickCount == 1) // Interval 2s
            {
                this.DelItem();
                this.tickCount = 0;
            }
            else
            {
                this.tickCount++;
            }
        }

        #endregion
    }
}
