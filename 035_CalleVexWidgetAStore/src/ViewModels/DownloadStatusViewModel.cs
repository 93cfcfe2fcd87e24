/*
 * Keeps the list of download and sideload items shown in a status panel, newest first, and exposes
 * lazily built commands that the view binds to. Callers find items by their string Key, or by a
 * HashCode assigned later, and update progress, status, error text and install details. Each
 * update raises a change notification for DownloadStatusItems. Lookups scan the list in order, act
 * on the first match only and ignore unknown keys. The cancel and error handlers call Manager and
 * DownloadManager to stop transfers, show message boxes and copy final statuses into
 * MyDownloadsViewModel.
 */
using CalleVex.Widget.AStore.Controllers;
using CalleVex.Widget.AStore.Controllers.Commons;
using CalleVex.Widget.AStore.Controllers.Utils;
using CalleVex.Widget.AStore.Models;
using static CalleVex.Widget.AStore.Models.CommonResource;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace CalleVex.Widget.AStore.ViewModels {
    public sealed class DownloadStatusViewModel : ManagedViewModelBase {
        /// <summary>
        /// Backing flag that NonConnectedDeviceDownloadCompleted flips on each completed download,
        /// so bindings get a change event every time rather than a fixed true.
        /// </summary>
        private bool isDownloadCompleted;
        private DownloadStatusItem downloadStatusItem;
        /// <summary>
        /// Holds the last item handled by NonConnectedDeviceDownloadCompleted, for bindings on
        /// DownloadedModel.
        /// </summary>
        private DownloadStatusItem downloadedModel;
        private ObservableCollection<DownloadStatusItem> downloadStatusItems;
        private UI.Common.RelayCommand gotoMyDownloadsClickCommand;
        private UI.Common.RelayCommand downloadCancelClickCommand;
        private UI.Common.RelayCommand downloadCompleteDeleteClickCommand;
        private UI.Common.RelayCommand errorCancelClickCommand;
        private UI.Common.RelayCommand errorDescClickCommand;
        public DownloadStatusViewModel() {
            this.downloadStatusItems = new ObservableCollection<DownloadStatusItem>();
        }
        public bool IsDownloadCompleted {
            get { return this.isDownloadCompleted; }
            set {
                this.isDownloadCompleted = value;
                this.OnPropertyChanged("IsDownloadCompleted");
            }
        }
        /// <summary>
        /// The setter raises no notification, so after assigning, callers must call OnModelChanged
        /// for bound views to refresh.
        /// </summary>
        public DownloadStatusItem DownloadedModel {
            get { return this.downloadedModel; }
            set { this.downloadedModel = value; }
        }
        /// <summary>
        /// A single item created on first read and kept; it is never added to DownloadStatusItems.
        /// </summary>
        public DownloadStatusItem DownloadStatusItem {
            get {
                if (this.downloadStatusItem == null) {
                    this.downloadStatusItem = new DownloadStatusItem();
                }
                return this.downloadStatusItem;
            }
        }

        /// <summary>
        /// If the setter stores null, the next read replaces it with a new empty collection. The
        /// setter itself raises no notification.
        /// </summary>
        public ObservableCollection<DownloadStatusItem> DownloadStatusItems {
            get {
                if (this.downloadStatusItems == null) {
                    return this.downloadStatusItems = new ObservableCollection<DownloadStatusItem>();
                }
                return this.downloadStatusItems;
            }
            set { this.downloadStatusItems = value; }
        }
        /// <summary>
        /// Each command is created on first read and cached. The handlers receive the command
        /// parameter from the view, which is expected to be the DownloadStatusItem of the clicked
        /// row.
        /// </summary>
        public ICommand GotoMyDownloadsClickCommand {
            get {
                if (this.gotoMyDownloadsClickCommand == null)
                    this.gotoMyDownloadsClickCommand = new UI.Common.RelayCommand(param => this.OnGotoMyDownloadsClicked());
                return this.gotoMyDownloadsClickCommand;
            }
        }
        public ICommand DownloadCompleteDeleteClickCommand {
            get {
                if (this.downloadCompleteDeleteClickCommand == null)
                    this.downloadCompleteDeleteClickCommand = new UI.Common.RelayCommand(param => this.OnDownloadCompleteDeleteClicked(param));
                return this.downloadCompleteDeleteClickCommand;
            }
        }
        public ICommand DownloadCancelClickCommand {
            get {
                if (this.downloadCancelClickCommand == null)
                    this.downloadCancelClickCommand = new UI.Common.RelayCommand(param => this.OnDownloadCancelClicked(param));
                return this.downloadCancelClickCommand;
            }
        }
        public ICommand ErrorCancelClickCommand {
            get {
                if (this.errorCancelClickCommand == null)
                    this.errorCancelClickCommand = new UI.Common.RelayCommand(param => this.OnErrorCancelClicked(param));
                return this.errorCancelClickCommand;
            }
        }
        public ICommand ErrorDescClickCommand {
            get {
                if (this.errorDescClickCommand == null)
                    this.errorDescClickCommand = new UI.Common.RelayCommand(param => this.OnErrorDescClicked(param));
                return this.errorDescClickCommand;
            }
        }
        /// <summary>
        /// Inserting at index 0 puts the newest item first. Keys are not checked for duplicates, so
        /// with two items under one key, every key lookup finds the newer one.
        /// </summary>
        public void AddItem(DownloadStatusItem item) {
            this.DownloadStatusItems.Insert(0, item);
            this.OnPropertyChanged("DownloadStatusItems");
        }
        /// <summary>
        /// The first progress value also moves a Ready item to Download. For example, an item in
        /// Ready that gets 12.5 ends as Download with DownloadValue 12.5. Later calls only change
        /// the value.
        /// </summary>
        public void UpdateDownloadValue(string key, double value) {
            foreach (DownloadStatusItem item in this.DownloadStatusItems) {
                if (item.Key == key) {
                    if (item.Status == SideLoadingStatus.Ready) {
                        item.Status = SideLoadingStatus.Download;
                    }
                    item.DownloadValue = value;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }
        /// <summary>
        /// Sets the status as given, with no check on transitions. Other methods here route their
        /// status changes through this one.
        /// </summary>
        public void UpdateDownloadStatus(string key, SideLoadingStatus status) {
            foreach (DownloadStatusItem item in this.DownloadStatusItems) {
                if (item.Key == key) {
                    item.Status = status;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }
        public void UpdateErrorMessage(string key, string message) {
            foreach (DownloadStatusItem item in this.DownloadStatusItems) {
                if (item.Key == key) {
                    item.ErrorMsg = message;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }
        /// <summary>
        /// The break right after Remove is needed: continuing the foreach over a changed
        /// ObservableCollection would throw InvalidOperationException.
        /// </summary>
        public void RemoveDownloadItem(string key) {
            foreach (DownloadStatusItem item in this.DownloadStatusItems) {
                if (item.Key == key) {
                    AStoreLogger.Information(string.Format("[AStoreCore] {0} is removed from Download Status.", item.ProductName));
                    this.DownloadStatusItems.Remove(item);
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }

        /// <summary>
        /// Matches on the HashCode stored by InsertHashCodeToDownloadItem and returns null when no
        /// item has it.
        /// </summary>
        public DownloadStatusItem GetItemFromHashCode(int hashCode) {
            foreach (DownloadStatusItem item in this.DownloadStatusItems) {
                if (item.HashCode == hashCode) {
                    return item;
                }
            }
            return null;
        }

        public void InsertHashCodeToDownloadItem(string key, int hashCode) {
            foreach (DownloadStatusItem item in this.DownloadStatusItems) {
                if (item.Key.Equals(key)) {
                    item.HashCode = hashCode;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the first item whose Key equals the argument, or null.
        /// </summary>
        public DownloadStatusItem GetItemFromKey(string key) {
            foreach (DownloadStatusItem item in this.DownloadStatusItems) {
                if (item.Key.Equals(key)) {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Copies only InstallDate and Imei from the given item onto the stored item with the same
        /// Key. Status and progress stay as they are.
        /// </summary>
        public void UpdateItemStatusToInstalled(DownloadStatusItem item) {
            foreach (DownloadStatusItem current in this.DownloadStatusItems) {
                if (current.Key == item.Key) {
                    current.InstallDate = item.InstallDate;
                    current.Imei = item.Imei;
                    this.OnPropertyChanged("DownloadStatusItems");
                    break;
                }
            }
        }
        /// <summary>
        /// Maps the current status to a final one. Download becomes NotInstalled and flips
        /// IsDownloadCompleted. Sideloading becomes NotInstalled when Imei matches the fixed zero
        /// string and Installed otherwise. Install and Error become Installed, and NotInstalled is
        /// set again. Any other status stays. In every matched case the item becomes
        /// DownloadedModel.
        /// </summary>
        public void NonConnectedDeviceDownloadCompleted(string key) {
            foreach (DownloadStatusItem item in this.DownloadStatusItems) {
                if (item.Key == key) {
                    if (item.Status == SideLoadingStatus.Download) {
                        this.UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled);
                        if (this.IsDownloadCompleted) this.IsDownloadCompleted = false;
                        else this.IsDownloadCompleted = true;
                    } else if (item.Status == SideLoadingStatus.Sideloading) {
                        if (item.Imei.Equals("000000000000000")) {
                            this.UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled);
                        } else {
                            this.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed);
                        }
                    } else if (item.Status == SideLoadingStatus.Install) {
                        this.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed);
                    } else if (item.Status == SideLoadingStatus.NotInstalled) {
                        this.UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled);
                    } else if (item.Status == SideLoadingStatus.Error) {
                        this.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed);
                    }
                    this.OnPropertyChanged("DownloadStatusItems");
                    this.DownloadedModel = item;
                    break;
                }
            }
        }
        public void OnModelChanged() {
            this.OnPropertyChanged("DownloadedModel");
        }
        /// <summary>
        /// Builds a new list of the items whose status equals the argument, in panel order. It is
        /// empty when none match.
        /// </summary>
        public List<DownloadStatusItem> GetStatusItemList(SideLoadingStatus status) {
            var result = new List<DownloadStatusItem>();
            foreach (DownloadStatusItem item in this.DownloadStatusItems) {
                if (item.Status == status) result.Add(item);
            }
            return result;
        }
        /// <summary>
        /// A Sideloading item that is ready to install gets the error text, is dropped from the
        /// install items and shows the user-cancel message. Then any Sideloading item is cancelled
        /// through Manager, and unless its status became Error it gets the same error text, removal
        /// and message. A Download item is removed from MyDownloads, gets the error text and is
        /// dropped from the install items before its download is cancelled. Other statuses do
        /// nothing.
        /// </summary>
        public void CancelDownloadItem(DownloadStatusItem item) {
            if (item.Status == SideLoadingStatus.Sideloading && item.IsReadyToInstall) {
                DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.AQuavilorApps126);
                Manager.RemoveInstallItem(item.Key);
                Manager.MessageBoxPopup(AStoreMessageBoxNormal.UserCancelError);
            }
            if (item.Status == SideLoadingStatus.Sideloading) {
                AStoreLogger.Information(string.Format("[DownloadStatusViewMode] {0} is canceld by user!", item.ProductName));
                Manager.DoSideloadingCancel();
                if (item.Status != SideLoadingStatus.Error) {
                    DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.AQuavilorApps126);
                    Manager.RemoveInstallItem(item.Key);
                    Manager.MessageBoxPopup(AStoreMessageBoxNormal.UserCancelError);
                }
            } else if (item.Status == SideLoadingStatus.Download) {
                DownloadManager.MyDownloadsViewModel.RemoveDownloadItem(item.Key);
                DownloadManager.UpdateErrorMessage(item.Key, CommonResource.StringResource.AQuavilorApps126);
                Manager.RemoveInstallItem(item.Key);
                Manager.DoDownloadCancel(item.Key);
            }
        }
        private void OnGotoMyDownloadsClicked() {
            ChangeTab(TabTypes.MyDownloads);
        }
        /// <summary>
        /// The direct cast throws InvalidCastException if the parameter is not a
        /// DownloadStatusItem. The same holds in the error-cancel and delete handlers.
        /// </summary>
        private void OnDownloadCancelClicked(object sender) {
            var item = (DownloadStatusItem)sender;
            this.CancelDownloadItem(item);
        }

        /// <summary>
        /// Acts only on Error items. An empty InstallDate marks the entry NotInstalled in
        /// MyDownloads, any other value marks it Installed, and then the item leaves this panel.
        /// </summary>
        private void OnErrorCancelClicked(object sender) {
            var item = (DownloadStatusItem)sender;
            if (item.Status == SideLoadingStatus.Error) {
                if (string.IsNullOrEmpty(item.InstallDate)) {
                    DownloadManager.MyDownloadsViewModel.UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled);
                } else {
                    DownloadManager.MyDownloadsViewModel.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed);
                }
                this.RemoveDownloadItem(item.Key);
            }
        }

        private void OnDownloadCompleteDeleteClicked(object sender) {
            var item = (DownloadStatusItem)sender;
            this.RemoveDownloadItem(item.Key);
        }
        /// <summary>
        /// Uses as, so a parameter that is not a DownloadStatusItem is ignored. It shows the stored
        /// error text before removing the item through DownloadManager. For Error items,
        /// MyDownloads gets NotInstalled only when both InstallDate and Imei match their fixed zero
        /// strings, and Installed otherwise.
        /// </summary>
        private void OnErrorDescClicked(object sender) {
            var item = sender as DownloadStatusItem;
            if (item != null) {
                Manager.MessageBoxPopup(AStoreMessageBoxNormal.ErrorMessage, item.ErrorMsg);
                DownloadManager.RemoveDownloadItem(item.Key);

                if (item.Status == SideLoadingStatus.Error) {
                    if (item.InstallDate.Equals("00000000000000") && item.Imei.Equals("000000000000000")) {
                        DownloadManager.MyDownloadsViewModel.UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled);
                    } else {
                        DownloadManager.MyDownloadsViewModel.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed);
                    }
                }
            }
        }
    }
}
