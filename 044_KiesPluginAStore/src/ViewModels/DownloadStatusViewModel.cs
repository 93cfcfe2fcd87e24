/*
 * Keeps the list of download and install status items, newest first, and updates entries by key as
 * progress, status, errors, hash codes and install data arrive from outside. Items that arrive as
 * single Ready downloads are also put on a short-lived alert list. A one-second DispatcherTimer
 * drains that list, removing the oldest entry every second tick. The view's commands cancel a
 * download, delete a finished entry, acknowledge an error or open the product detail page. Most
 * updates also raise a change for the whole DownloadStatusItems property.
 */
namespace Kies.Plugin.AStore.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using Kies.MVVM;
    using Kies.Plugin.AStore.Controllers;
    using Kies.Plugin.AStore.Controllers.Commons;
    using Kies.Plugin.AStore.Controllers.Utils;
    using Kies.Plugin.AStore.Models;

    public sealed partial class DownloadStatusViewModel : ManagedViewModelBase
    {
        #region Field & Property & Event

        /// <summary>
        /// AddItem starts the timer when the alert list goes from empty to non-empty, and
        /// Timer_Tick stops it once the list is empty.
        /// </summary>
        private DispatcherTimer timer;
        /// <summary>
        /// Ticks since the last alert removal; it goes back to 0 after each removal, so an alert
        /// stays about two seconds.
        /// </summary>
        private int tickCount;
        private bool isDownloadCompleted;
        private DownloadStatusItem downloadStatusItem;
        /// <summary>
        /// Set by NonConnectedDeviceDownloadCompleted to the item it last handled.
        /// </summary>
        private DownloadStatusItem downloadedModel;
        private ObservableCollection<DownloadStatusItem> downloadStatusItems;
        private ObservableCollection<DownloadStatusItem> downloadStatusAlertItems;

        private RelayCommand gotoDetailCommand;
        private RelayCommand downloadCancelClickCommand;
        private RelayCommand downloadCompleteDeleteClickCommand;
        private RelayCommand errorDescClickCommand;

        public bool IsDownloadCompleted
        {
            get
            {
                return this.isDownloadCompleted;
            }

            set
            {
                this.isDownloadCompleted = value;
                this.OnPropertyChanged("IsDownloadCompleted");
            }
        }

        public DownloadStatusItem DownloadedModel
        {
            get
            {
                return this.downloadedModel;
            }

            set
            {
                this.downloadedModel = value;
            }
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
                {
                    return this.downloadStatusItems = new ObservableCollection<DownloadStatusItem>();
                }

                return this.downloadStatusItems;
            }

            set
            {
                this.downloadStatusItems = value;
            }
        }

        public ObservableCollection<DownloadStatusItem> DownloadStatusAlertItems
        {
            get
            {
                if (this.downloadStatusAlertItems == null)
                {
                    return this.downloadStatusAlertItems = new ObservableCollection<DownloadStatusItem>();
                }

                return this.downloadStatusAlertItems;
            }

            set
            {
                this.downloadStatusAlertItems = value;
            }
        }

        #endregion

        #region Command Binding Property
        public ICommand GotoDetailCommand
        {
            get
            {
                return this.gotoDetailCommand ?? (this.gotoDetailCommand = new RelayCommand(param => this.GoToDetailView(param)));
            }
        }

        public ICommand DownloadCompleteDeleteClickCommand
        {
            get
            {
                return this.downloadCompleteDeleteClickCommand ?? (this.downloadCompleteDeleteClickCommand = new RelayCommand(param => this.OnDownloadCompleteDeleteClicked(param)));
            }
        }

        public ICommand DownloadCancelClickCommand
        {
            get
            {
                return this.downloadCancelClickCommand ?? (this.downloadCancelClickCommand = new RelayCommand(param => this.OnDownloadCancelClicked(param)));
            }
        }

        public ICommand ErrorDescClickCommand
        {
            get
            {
                return this.errorDescClickCommand ?? (this.errorDescClickCommand = new RelayCommand(param => this.OnErrorDescClicked(param)));
            }
        }
        #endregion

        #region Public Method
        public void AddItem(DownloadStatusItem item)
        {
            // Inserting at index 0 keeps the newest item first. A property-level notification is
            // raised as well as the collection's own.
            this.DownloadStatusItems.Insert(0, item);         
            this.OnPropertyChanged("DownloadStatusItems");
            
            // Only non-bulk items arriving in Ready status become alerts. The timer is started
            // only when the list was empty, so a running timer keeps its rhythm.
            if (item.Status == SideLoadingStatus.Ready && item.IsBulkDownload == false)
            {
               if (this.DownloadStatusAlertItems.Count == 0)
               {
                    this.timer.Start();
               }

               this.DownloadStatusAlertItems.Insert(0, item);
               this.OnPropertyChanged("DownloadStatusAlertItems");
            }
        }

        /// <summary>
        /// Only the first item with the key is touched. Its first progress report moves it from
        /// Ready to Download, and later reports change only the value.
        /// </summary>
        public void UpdateDownloadValue(string key, double value)
        {
            foreach (var item in this.DownloadStatusItems)
            {
                if (item.Key == key)
                {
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

        /// <summary>
        /// Sets the thumbnail of each item that has a restricted age. Under GALSAREN "450" with the
        /// adult check passing, the real image needs a name-authenticated user whose real age is at
        /// least the parsed limit; otherwise the adult placeholder is shown. For example, a parsed
        /// limit of 19 and a real age of 18 give the placeholder. Items with a null RestrictedAge
        /// keep their image.
        /// </summary>
        public void RefreshDownloadStatusItems()
        {
            foreach (var item in this.DownloadStatusItems)
            {
                if (item.RestrictedAge != null)
                {
                    if (ManagedViewModelBase.Manager.CurrentGALSAREN == "450" && AStoreUtil.CheckAdultCertification(item.RestrictedAge))
                    {
                        if (ManagedViewModelBase.Manager.UserNameAuthYn)
                        {
                            if (AStoreUtil.ParseAgeLimit(item.RestrictedAge) <= ManagedViewModelBase.Manager.UserRealAge)
                            {
                                item.ContentImgSmall = item.TempContentImage;
                            }
                            else
                            {
                                item.ContentImgSmall = "pack://application:,,,/AStorePlugin;component/Images/adult_thumb_icon_36x36.png";
                            }
                        }
                        else
                        {
                            item.ContentImgSmall = "pack://application:,,,/AStorePlugin;component/Images/adult_thumb_icon_36x36.png";
                        }
                    }
                    else
                    {
                        item.ContentImgSmall = item.TempContentImage;
                    }

                    this.OnPropertyChanged("DownloadStatusItems");
                }
            }
        }

        /// <summary>
        /// Only the first item with the key changes; an unknown key does nothing.
        /// </summary>
        public void UpdateDownloadStatus(string key, SideLoadingStatus status)
        {
            foreach (var item in this.DownloadStatusItems)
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
            foreach (var item in this.DownloadStatusItems)
            {
                if (item.Key == key)
                {
                    item.ErrorMsg = message;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }

        /// <summary>
        /// The break right after Remove is required, because the enumerator of a modified
        /// ObservableCollection throws on its next step.
        /// </summary>
        public void RemoveDownloadItem(string key)
        {
            foreach (var item in this.DownloadStatusItems)
            {
                if (item.Key == key)
                {
                    AStoreLogger.Information(string.Format("[AStoreCore] {0} is removed from Download Status.", item.ProductName));
                    this.DownloadStatusItems.Remove(item);
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }

        /// <summary>
        /// Tolerates a null list and null entries, and returns the first match or null.
        /// </summary>
        public DownloadStatusItem GetItemFromHashCode(int hashCode)
        {
            if (this.DownloadStatusItems != null)
            {
                foreach (var item in this.DownloadStatusItems)
                {
                    if (item != null && item.HashCode == hashCode)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        public DownloadStatusItem GetItemFromProductId(string productId)
        {
            foreach (var item in this.DownloadStatusItems)
            {
                if (item.ProductId == productId)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Unlike the == lookups, Equals is called on each item's Key, so items here must have a
        /// non-null Key.
        /// </summary>
        public void InsertHashCodeToDownloadItem(string key, int hashCode)
        {
            foreach (var item in this.DownloadStatusItems)
            {
                if (item.Key.Equals(key))
                {
                    item.HashCode = hashCode;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }

        public DownloadStatusItem GetItemFromKey(string key)
        {
            foreach (var item in this.DownloadStatusItems)
            {
                if (item.Key.Equals(key))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Copies only the install date and IMEI onto the stored item with the same key; its status
        /// is left as it is.
        /// </summary>
        public void UpdateItemStatusToInstalled(DownloadStatusItem item)
        {
            foreach (var model in this.DownloadStatusItems)
            {
                if (model.Key == item.Key)
                {
                    model.InstallDate = item.InstallDate;
                    model.Imei = item.Imei;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }

        /// <summary>
        /// Marks the stored item with the same product id for re-download and returns it, or null.
        /// bool.Parse accepts only "True" or "False" in any letter case for UpdateYN and throws a
        /// FormatException otherwise. Install data is copied only when the product has an IMEI, and
        /// the install date is the order date with every dash removed.
        /// </summary>
        public DownloadStatusItem SetSingleItemForReDownload(PurchaseProduct product)
        {
            if (product != null && this.DownloadStatusItems != null)
            {
                foreach (var item in this.DownloadStatusItems)
                {
                    if (product.ProductID == item.ProductId)
                    {
                        item.OrderID = product.OrderID;
                        item.UpdateYn = bool.Parse(product.UpdateYN);
                        item.IsReDownload = true;
                        if (string.IsNullOrEmpty(product.Imei) == false)
                        {
                            item.Imei = product.Imei;
                            item.InstallDate = product.OrderDate.Replace("-", string.Empty);
                        }

                        item.EMailID = ManagedViewModelBase.Manager.CurrentEMailID;
                        this.OnPropertyChanged("DownloadStatusItems");
                        return item;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Maps the finished item's status: NotInstalled or Download become NotInstalled, while
        /// Sideloading, Install and Error become Installed. Any other status is left as it is, and
        /// the item is still recorded as DownloadedModel.
        /// </summary>
        public void NonConnectedDeviceDownloadCompleted(string key)
        {
            foreach (var item in this.DownloadStatusItems)
            {
                if (item.Key == key)
                {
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

        /// <summary>
        /// Returns a new list, so callers may change it without touching the stored collection.
        /// </summary>
        public List<DownloadStatusItem> GetStatusItemList(SideLoadingStatus status)
        {
            var itemList = new List<DownloadStatusItem>();
            foreach (var item in this.DownloadStatusItems)
            {
                if (item.Status == status)
                {
                    itemList.Add(item);
                }
            }

            return itemList;
        }

        /// <summary>
        /// Compares keys with ==, so a null key matches an item whose Key is null.
        /// </summary>
        public bool IsItemExists(string key)
        {
            foreach (var item in this.DownloadStatusItems)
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
            // Past 90 percent the download can no longer be cancelled, so the request is ignored.
            if (item.DownloadValue > 90)
            {
                return;
            }

            // Reject cancel in case of Prepare step - ready to install
            if (item.IsFromMyDownloads && item.IsReadyToInstall == false 
                && item.DownloadValue < 3)
            {
                return;
            }

            // Reject cancel in case of 50% download status, because Prepare step is 50 - 53% - ready to install
            if (item.IsFromMyDownloads && item.DownloadValue > 50
                && item.DownloadValue < 53)
            {
                return;
            }

            // With sideloading already ready to install, the item is marked with an error message,
            // its install entry is removed and a user-cancel pop-up appears. Plain sideloading is
            // cancelled through the manager. A running download is removed from My Downloads,
            // marked, cancelled and reported. Any other status does nothing.
            if (item.Status == SideLoadingStatus.Sideloading && item.IsReadyToInstall)
            {
                DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.AQuavilorApps126);
                ManagedViewModelBase.Manager.RemoveInstallItemFromKey(item.Key);
                ManagedViewModelBase.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError);
            }
            else if (item.Status == SideLoadingStatus.Sideloading)
            {
                AStoreLogger.Information(string.Format("[DownloadStatusViewMode] {0} is canceled by user!", item.ProductName));
                ManagedViewModelBase.Manager.DoSideloadingCancel();
            }
            else if (item.Status == SideLoadingStatus.Download)
            {
                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.MyDownloads, false);
                DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.AQuavilorApps126);
                ManagedViewModelBase.Manager.CancelDownloadPackage(item.Key);
                ManagedViewModelBase.Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError);
            }
        }
        #endregion

        public DownloadStatusViewModel()
        {
            // Creating both collections here means the lazy getters normally find them already
            // made.
            this.downloadStatusItems = new ObservableCollection<DownloadStatusItem>();
            this.downloadStatusAlertItems = new ObservableCollection<DownloadStatusItem>();
            this.timer = new DispatcherTimer();
            this.timer.Interval = TimeSpan.FromSeconds(1);
            this.timer.Tick += this.Timer_Tick;
        }

        #region Override Method
        protected override void GoToDetailView(object param)
        {
            if (param != null)
            {
                var model = param as DownloadStatusItem;
                if (ManagedViewModelBase.Manager != null && model != null)
                {
                    // The image url is left empty and the IMEI of the connected device is passed
                    // along.
                    var args = new AStoreProductDetailRequestArgs(
                    model.ProductId,
                    model.ProductName,
                    string.Empty,     // Image url
                    model.CategoryName,
                    model.RestrictedAge,
                    AStoreDeviceEngineUtil.GetConnectedDeviceIMEI());

                    // Adult-restricted items under GALSAREN "450" never navigate from here. A
                    // logged-out user gets the sign-in pop-up with the detail page as the
                    // follow-up job.
                    if (ManagedViewModelBase.Manager.CurrentGALSAREN == "450" && AStoreUtil.CheckAdultCertification(model.RestrictedAge))
                    {
                        if (ManagedViewModelBase.Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
                        {
                            this.OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.ProductDetail, args));
                        }
                    }
                    else
                    {
                        // In the normal path, items that cannot be downloaded are skipped
                        // silently. A GALSAREN mismatch, or a selected phone whose group id is
                        // missing from AvailableDevice, shows an error instead of navigating.
                        if (model.Status == SideLoadingStatus.NotAvailableToDownload)
                        {
                            return;
                        }

                        if (model.GALSAREN != ManagedViewModelBase.Manager.CurrentGALSAREN)
                        {
                            this.OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(CommonResource.StringResource.AQuavilorApps452));
                            return;
                        }
                        else if (ManagedViewModelBase.Manager.CurrentSelectPhoneStatus != SelectedPhoneStatus.NoSelectedPhone &&
                                 model.AvailableDevice.Contains(ManagedViewModelBase.Manager.CurrentSelectedDeviceGrpID) == false)
                        {
                            this.OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(CommonResource.StringResource.AQuavilorApps453));
                            return;
                        }

                        this.Navigate(PageName.DirectProductDetail, args);
                    }
                }
            }
        }
        #endregion

        #region UI Command Event Handler
        private void OnDownloadCancelClicked(object sender)
        {
            // The click handlers ignore any parameter that is not a DownloadStatusItem.
            var item = sender as DownloadStatusItem;
            if (item != null)
            {
                this.CancelDownloadItem(item);
            }
        }

        private void OnDownloadCompleteDeleteClicked(object sender)
        {
            var item = sender as DownloadStatusItem;
            if (item != null)
            {
                this.RemoveDownloadItem(item.Key);
            }
        }

        private void OnErrorDescClicked(object sender)
        {
            var item = sender as DownloadStatusItem;
            if (item != null)
            {
                // An errored item goes back to Installed in My Downloads when it has a real
                // install date or clipped IMEI, meaning non-empty and not all zeros. Otherwise it
                // goes back to NotInstalled.
                if (item.Status == SideLoadingStatus.Error)
                {
                    var clippedIMEI = AStoreDeviceEngineUtil.GetClippedIMEI(item.Imei);            
                    if ((string.IsNullOrEmpty(item.InstallDate) == false && item.InstallDate != "00000000000000") ||
                        (string.IsNullOrEmpty(clippedIMEI) == false && clippedIMEI != "000000000000000"))
                    {
                        DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed, DownloadManagerType.MyDownloads);
                    }
                    else
                    {
                        DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled, DownloadManagerType.MyDownloads);
                    }
                }

                // Every clicked item, errored or not, has its progress reset and is removed from
                // the download status list.
                item.DownloadValue = 0;
                DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.DownloadStatus, false);
            }
        }

        /// <summary>
        /// Alerts are inserted at index 0, so RemoveAt on the last index drops the oldest one. An
        /// item added before a tick is counted once on the first tick and removed on the second.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (this.DownloadStatusAlertItems.Count == 0)
            {
                this.timer.Stop();
            }

            if (this.tickCount == 1)
            {
                DownloadStatusAlertItems.RemoveAt(DownloadStatusAlertItems.Count - 1);
                tickCount = 0;
            }
            else
            {
                this.tickCount++;
            }
        }
        #endregion
    }
}
