/*
 * Presents the user's downloaded apps as a bindable list and drives downloading, installing,
 * updating, cancelling and deleting them through the Manager, the DownloadManager and the DoJob
 * calls of the base view model. Views bind to lazily created commands, which forward to private
 * handlers that pick the eligible DownloadStatusItem objects and issue InstallApp, DeleteApp or
 * FilterMyDownApp jobs. Loaded data arrives in OnModelLoaded, which replaces the list, recomputes
 * the size and count totals and the update and not-installed counters, and enables the Update or
 * Install button for the current filter. Progress and status changes for single items come in
 * through key-based Update and Remove methods, most of which stop at the first item whose Key
 * matches. Manager events wired in the constructor keep login visibility, the selected phone and
 * the install-in-progress state current, and a thirty-minute timer runs while the user is logged
 * in.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using Kies.MVVM;

using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Controllers.Commons;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Threading;
using System.Windows.Threading;
using System.Globalization;

namespace Kies.Plugin.AStore.ViewModels
{
    using static Kies.Plugin.AStore.Models.CommonResource;
    public sealed partial class MyDownloadsViewModel : ManagedViewModelBase
    {
        #region Property

        /// <summary>
        /// Starts true so the first ReloadModel call loads the list. OnModelLoaded sets it false
        /// after a load, so later calls do nothing until something sets it back.
        /// </summary>
        bool _needReload = true;
        public bool NeedReload
        {
            get { return _needReload; }
            set { _needReload = value; }
        }

        #region DownloadItem Command
        /// <summary>
        /// Each command is built once on first access and then reused, and the parameter from the
        /// view is passed through unchanged. DeleteCommand expects the ListBox whose selected items
        /// are to be deleted.
        /// </summary>
        RelayCommand deleteCommand;
        public ICommand DeleteCommand
        {
            get
            {
                if (deleteCommand == null)
                {
                    deleteCommand = new RelayCommand((param) =>
                        {
                            OnDeleteClick(param);
                        });
                }
                return deleteCommand;
            }
        }

        /// <summary>
        /// Expects the DownloadStatusItem itself. Any other parameter opens nothing.
        /// </summary>
        RelayCommand propertiesCommand;
        public ICommand PropertiesCommand
        {
            get
            {
                if (propertiesCommand == null)
                {
                    propertiesCommand = new RelayCommand((param) =>
                        {
                            OnPropertiesClick(param);
                        }); 
                }
                return propertiesCommand;
            }
        }



        /// <summary>
        /// The parameter is ignored, and the handler decides between the sign-in popup and the
        /// purchase history page.
        /// </summary>
        RelayCommand gotoPurchaseClickCommand;
        public ICommand GotoPurchaseClickCommand
        {
            get
            {
                if (gotoPurchaseClickCommand == null)
                {
                    gotoPurchaseClickCommand = new RelayCommand((param) =>
                    {
                        OnGotoPurchaseClicked();
                    });
                }
                return gotoPurchaseClickCommand;
            }
        }

        /// <summary>
        /// Expects the DownloadStatusItem whose transfer is to be cancelled.
        /// </summary>
        RelayCommand downloadCancelClickCommand;
        public ICommand DownloadCancelClickCommand
        {
            get
            {
                if (downloadCancelClickCommand == null)
                {
                    downloadCancelClickCommand = new RelayCommand((param) =>
                    {
                        OnDownloadCancelClicked(param);
                    });
                }
                return downloadCancelClickCommand;
            }
        }

        /// <summary>
        /// Expects the DownloadStatusItem whose error is being dismissed.
        /// </summary>
        RelayCommand errorDescClickCommand;
        public ICommand ErrorDescClickCommand
        {
            get
            {
                if (errorDescClickCommand == null)
                {
                    errorDescClickCommand = new RelayCommand((param) =>
                    {
                        OnErrorDescClicked(param);
                    });
                }
                return errorDescClickCommand;
            }
        }

        /// <summary>
        /// Accepts either a single DownloadStatusItem or a ListBox whose SelectedItems are
        /// installed together.
        /// </summary>
        RelayCommand installClickCommand;
        public ICommand InstallClickCommand
        {
            get
            {
                if (installClickCommand == null)
                {
                    installClickCommand = new RelayCommand((param) =>
                    {
                        OnInstallClicked(param);
                    });
                }
                return installClickCommand;
            }
        }
        #endregion

        #region Common Command
        /// <summary>
        /// Leaves this view by switching the Manager to the application store tab.
        /// </summary>
        RelayCommand _closeMyDownloadCommand;
        public ICommand CloseMyDownloadCommand
        {
            get
            {
                if (_closeMyDownloadCommand == null)
                {
                    _closeMyDownloadCommand = new RelayCommand((param) =>
                    {
                        OnCloseMyDownloadView();
                    });
                }
                return _closeMyDownloadCommand;
            }
        }

        /// <summary>
        /// UpdateAll and InstallAll ignore their parameter and work on the whole displayed list.
        /// </summary>
        RelayCommand _updateAllCommand;
        public ICommand UpdateAllCommand
        {
            get 
            {
                if (_updateAllCommand == null)
                {
                    _updateAllCommand = new RelayCommand((param)=>
                    {
                        OnUpdateAll(param);
                    });
                }
                return _updateAllCommand; 
            }
        }

        RelayCommand _installAllCommand;
        public ICommand InstallAllCommand
        {
            get
            {
                if (_installAllCommand == null)
                {
                    _installAllCommand = new RelayCommand((param)=>
                    {
                        OnInstallAll(param);
                    });
                }
                return _installAllCommand;
            }
        }

        RelayCommand _howToInstallCommand;
        public ICommand HowToInstallCommand
        {
            get
            {
                if (_howToInstallCommand == null)
                {
                    _howToInstallCommand = new RelayCommand((param) =>
                    {
                        OnHowToInstall(param);
                    });
                }
                return _howToInstallCommand;
            }
        }
        #endregion

        /// <summary>
        /// Set from the Manager's SelectedPhoneChanged event.
        /// </summary>
        SelectedPhoneStatus selectedPhoneStatus;
        public SelectedPhoneStatus SelectedPhoneStatus
        {
            get { return selectedPhoneStatus; }
            set
            {
                selectedPhoneStatus = value;
                OnPropertyChanged("SelectedPhoneStatus");
            }
        }

        /// <summary>
        /// Both visibilities follow the login state through ChangeVisibility: Visible when logged
        /// in, Collapsed otherwise.
        /// </summary>
        Visibility readyButtonVisibility;
        public Visibility ReadyButtonVisibility
        {
            get { return readyButtonVisibility; }
            set
            {
                readyButtonVisibility = value;
                OnPropertyChanged("ReadyButtonVisibility");
            }
        }

        Visibility recentUpdateItemVisibility;
        public Visibility RecentUpdateItemVisibility
        {
            get { return recentUpdateItemVisibility; }
            set
            {
                recentUpdateItemVisibility = value;
                OnPropertyChanged("RecentUpdateItemVisibility");
            }
        }


        #region List

        /// <summary>
        /// Backing list shown by the view. It is also read and written through
        /// DisplayMyDownloadItems, which creates it on first read if it is still null.
        /// </summary>
        ObservableCollection<DownloadStatusItem> displayDownloadItems;

        double totalSize = 0;
        /// <summary>
        /// Holds the total in the units RefreshTotalSizeCount produces, file size divided by
        /// 1024×1024. The setter rounds to two decimals with banker's rounding, so 2.125 is stored
        /// as 2.12.
        /// </summary>
        public double TotalSize
        {
            get { return totalSize; }
            set
            {
                totalSize = value;
                totalSize = Math.Round(totalSize, 2, MidpointRounding.ToEven);
                OnPropertyChanged("TotalSize");
                 
            }
        }

        /// <summary>
        /// Counts every item in the displayed list, whatever its status, as RefreshTotalSizeCount
        /// tallies it.
        /// </summary>
        int totalCount = 0;
        public int TotalCount
        {
            get { return totalCount; }
            set
            {
                totalCount = value;
                OnPropertyChanged("TotalCount");
            }
        }


        /// <summary>
        /// ChangeVisibility resets this to the first entry on logout.
        /// </summary>
        int comboBoxSelectedIndex = 0;
        public int ComboBoxSelectedIndex
        {
            get { return comboBoxSelectedIndex; }
            set
            {
                comboBoxSelectedIndex = value;
                OnPropertyChanged("ComboBoxSelectedIndex");
            }
        }

        /// <summary>
        /// IsAll, IsReadytoUpdate and IsNotInstalled act as one radio group. Setting one to true
        /// starts its filter job and then clears the other two. The clearing goes through their
        /// setters with false, which skips the filter branch, so the setters do not call each other
        /// in a loop. Setting a flag to false on its own changes no filter.
        /// </summary>
        bool isAll;
        public bool IsAll
        {
            get { return isAll; }
            set
            {
                if (value)
                {
                    AllChecked();
                    IsNotInstalled = false;
                    IsReadytoUpdate = false;
                }
                isAll = value;
                OnPropertyChanged("IsAll");

            }
        }

        /// <summary>
        /// Same pattern as IsAll, for the ready-to-update filter.
        /// </summary>
        bool isReadytoUpdate;
        public bool IsReadytoUpdate
        {
            get { return isReadytoUpdate; }
            set
            {
                if (value)
                {
                    ReadytoUpdateChecked();
                    IsNotInstalled = false;
                    IsAll = false;
                }
                isReadytoUpdate = value;
                OnPropertyChanged("IsReadytoUpdate");
            }
        }

        /// <summary>
        /// Same pattern as IsAll, for the not-installed filter.
        /// </summary>
        bool isNotInstalled;
        public bool IsNotInstalled
        {
            get { return isNotInstalled; }
            set
            {
                if (value)
                {
                    NotInstalledChecked();
                    IsAll = false;
                    IsReadytoUpdate = false;
                }
                isNotInstalled = value;
                OnPropertyChanged("IsNotInstalled");
            }
        }
        #endregion

        #region Toggle button
        /// <summary>
        /// Enables the Update All button. ToggleUpdateInstallButton turns it on only under the
        /// ReadToUpdate filter.
        /// </summary>
        private bool _enabledUpdate;
        public bool EnabledUpdate
        {
            get { return _enabledUpdate; }
            set
            {
                _enabledUpdate = value;
                OnPropertyChanged("EnabledUpdate");
            }
        }

        /// <summary>
        /// Enables the Install All button. ToggleUpdateInstallButton turns it on only under the
        /// NotInstalled filter.
        /// </summary>
        private bool _enabledInstall;
        public bool EnabledInstall
        {
            get { return _enabledInstall; }
            set
            {
                _enabledInstall = value;
                OnPropertyChanged("EnabledInstall");
            }
        }
        #endregion

        /// <summary>
        /// New items go to the top of the list. The totals are recomputed and Sortupdate is set, as
        /// OnModelLoaded also does after a load.
        /// </summary>
        public void AddItem(DownloadStatusItem item)
        {
            DisplayMyDownloadItems.Insert(0, item);
            RefreshTotalSizeCount();
            Sortupdate = true;
        }

        /// <summary>
        /// Sets the progress value of the first item with this key and raises a change for the
        /// whole list. An unknown key changes nothing.
        /// </summary>
        public void UpdateDownloadValue(string key, double value)
        {
            foreach (DownloadStatusItem t in DisplayMyDownloadItems)
            {
                if (t.Key == key)
                {
                    t.DownloadValue = value;
                    OnPropertyChanged("DisplayMyDownloadItems");
                    break;
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as UpdateDownloadValue. DownloadComplete calls this from inside its
        /// own loop, which works because the status is changed in place and the collection itself
        /// is not modified.
        /// </summary>
        public void UpdateDownloadStatus(string key, SideLoadingStatus status)
        {
            foreach (DownloadStatusItem t in DisplayMyDownloadItems)
            {
                if (t.Key == key)
                {
                    t.Status = status;
                    OnPropertyChanged("DisplayMyDownloadItems");
                    break;
                }
            }
        }

        public void UpdateErrorMessage(string key, string message)
        {
            foreach (DownloadStatusItem t in DisplayMyDownloadItems)
            {
                if (t.Key == key)
                {
                    t.ErrorMsg = message;
                    OnPropertyChanged("DisplayMyDownloadItems");
                    break;
                }
            }
        }

        /// <summary>
        /// Dimmed items are skipped by OnUpdateAll, OnInstallAll and OnInstallClicked.
        /// </summary>
        public void ChangeStatusToDimmed(string key)
        {
            foreach (DownloadStatusItem t in DisplayMyDownloadItems)
            {
                if (t.Key.Equals(key))
                {
                    t.IsDimmed = true;
                    OnPropertyChanged("DisplayMyDownloadItems");
                    break;
                }
            }
        }

        /// <summary>
        /// Non-forced removal, subject to the status checks of the overload below.
        /// </summary>
        public void RemoveDownloadItem(string key)
        {
            RemoveDownloadItem(key, false);
        }
        public void RemoveDownloadItem(string key, bool isForced)
        {
            foreach (DownloadStatusItem t in DisplayMyDownloadItems)
            {
                if (t.Key == key)
                {
                    try
                    {
                        // Removes the item when forced, when it is Ready or still downloading,
                        // when it is in Error with no AppPath, or when its AppPath does not end in
                        // ".app". For example, an Installed item with AppPath "x.apk" is removed,
                        // while an Installed item with AppPath "x.app" stays. A null AppPath that
                        // reaches the EndsWith test throws, the catch below logs it, and the item
                        // stays.
                        if (isForced == true ||
                            t.Status == SideLoadingStatus.Ready ||
                            t.Status == SideLoadingStatus.Download ||
                            ((t.Status == SideLoadingStatus.Error) && String.IsNullOrEmpty(t.AppPath)) || !t.AppPath.EndsWith(".app"))
                        {

                            AStoreLogger.Information(String.Format("[MyDownloadsViewModel] {0} is removed from My Downloads.", t.ProductName));
                            // The break right after Remove is required, because continuing the
                            // foreach over a collection that was just modified would throw
                            // InvalidOperationException.
                            DisplayMyDownloadItems.Remove(t);

                            RefreshTotalSizeCount();
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        AStoreLogger.Error("[MyDownloadsViewModel] An exception has occurred while remove item!", ex);
                    }
                }
            }
        }
        /// <summary>
        /// Removes the first item with this key without any status check.
        /// </summary>
        public void RemoveDownloadItemFromDeletePopup(string key)
        {
            foreach (DownloadStatusItem t in DisplayMyDownloadItems)
            {
                if (t.Key.Equals(key))
                {
                    AStoreLogger.Information(String.Format("[MyDownloadsViewModel] {0} is removed from My Downloads.", t.ProductName));

                    // Parses FileSize with NumberStyles.Any in the current culture, unlike the
                    // invariant parse in RefreshTotalSizeCount. A value that does not parse throws
                    // out of this method before the item is removed. Both totals are clamped at
                    // zero.
                    TotalSize = TotalSize - (double.Parse(t.FileSize, NumberStyles.Any)/1048576.0);
                    if (TotalSize < 0)
                    {
                        TotalSize = 0;
                    }
                    TotalCount = TotalCount - 1;
                    if (TotalCount < 0)
                    {
                        TotalCount = 0;
                    }

                    DisplayMyDownloadItems.Remove(t);
                    // The recompute that follows replaces both totals with values counted from the
                    // remaining items.
                    RefreshTotalSizeCount();
                    break;
                }
            }
            // Sets the count to zero once the list is empty.
            if (DisplayMyDownloadItems.Count == 0)
            {
                TotalCount = 0;
            }
        }

        /// <summary>
        /// Copies only the install date and IMEI from the given item. The matched item's Status is
        /// left as it is.
        /// </summary>
        public void UpdateItemStatusToInstalled(DownloadStatusItem item)
        {
            foreach (DownloadStatusItem t in DisplayMyDownloadItems)
            {
                if (t.Key == item.Key)
                {
                    t.InstallDate = item.InstallDate;
                    t.Imei = item.Imei;
                    OnPropertyChanged("DisplayMyDownloadItems");
                    break;
                }
            }
        }

        /// <summary>
        /// Copies the listed fields from t onto the item with the same key, keeping the existing
        /// object along with its Status, progress and error message. The totals are then
        /// recomputed, and the update and not-installed counters come from the Manager rather than
        /// being counted here.
        /// </summary>
        public void RefreshMyDownloadsItem(DownloadStatusItem t)
        {
            int updateCount = 0;
            int notInstalledCount = 0;

            for (int i = 0; i < DisplayMyDownloadItems.Count; i++)
            {
                if (DisplayMyDownloadItems[i].Key.Equals(t.Key))
                {
                    AStoreLogger.Information(String.Format("[MyDownloadsViewModel] refresh {0}.", DisplayMyDownloadItems[i].ProductName));
                    DisplayMyDownloadItems[i].ProductName = t.ProductName;
                    DisplayMyDownloadItems[i].FileSize = t.FileSize;
                    DisplayMyDownloadItems[i].IsDimmed = t.IsDimmed;
                    DisplayMyDownloadItems[i].UpdateYn = t.UpdateYn;
                    DisplayMyDownloadItems[i].AppPath = t.AppPath;
                    DisplayMyDownloadItems[i].Version = t.Version;
                    DisplayMyDownloadItems[i].AppVersion = t.AppVersion;
                    DisplayMyDownloadItems[i].EMailID = t.EMailID;
                    DisplayMyDownloadItems[i].IsHacked = t.IsHacked;

                    RefreshTotalSizeCount();

                    Manager.RefreshUpdateNotInstalledCount(out updateCount, out notInstalledCount);
                    UpdateItemCount = updateCount.ToString();
                    NotInstalledItemCount = notInstalledCount.ToString();
                    break;
                }
            }
        }

        /// <summary>
        /// Moves a finished item to its next state: NotInstalled or Download becomes NotInstalled,
        /// while Sideloading, Install and Error become Installed. Any other status, such as Ready,
        /// stays as it is, though the totals are still recomputed.
        /// </summary>
        public void DownloadComplete(string key)
        {
            foreach (DownloadStatusItem t in DisplayMyDownloadItems)
            {
                if (t.Key == key)
                {
                    if (t.Status == SideLoadingStatus.NotInstalled ||
                        t.Status == SideLoadingStatus.Download)
                    {
                        UpdateDownloadStatus(t.Key, SideLoadingStatus.NotInstalled);
                    }
                    else if (t.Status == SideLoadingStatus.Sideloading ||
                            t.Status == SideLoadingStatus.Install)
                    {
                        UpdateDownloadStatus(t.Key, SideLoadingStatus.Installed);
                    }
                    else if (t.Status == SideLoadingStatus.Error)
                    {
                        UpdateDownloadStatus(t.Key, SideLoadingStatus.Installed);
                    }
                    RefreshTotalSizeCount();
                    break;
                }
            }
        }

        /// <summary>
        /// Counts locally: every item with UpdateYn set adds to the update count, and every
        /// NotInstalled, Download or Ready item adds to the not-installed count, so one item can
        /// add to both. The counters are stored as strings for display.
        /// </summary>
        public void RefreshUpdateNotInstalledCount()
        {
            int updateCount = 0;
            int notInstalledCount = 0;

            foreach (DownloadStatusItem t in DisplayMyDownloadItems)
            {
                if (t.UpdateYn == true)
                {
                    updateCount++;
                }
                if (t.Status == SideLoadingStatus.NotInstalled ||
                    t.Status == SideLoadingStatus.Download ||
                    t.Status == SideLoadingStatus.Ready)
                {
                    notInstalledCount++;
                }
            }
            UpdateItemCount = updateCount.ToString();
            NotInstalledItemCount = notInstalledCount.ToString();
        }

        /// <summary>
        /// Returns the first item with this product id whose status is Installed or NotInstalled.
        /// Items with the same id in other states are passed over, and null means none qualified.
        /// </summary>
        public DownloadStatusItem GetItemFromProductId(string productId)
        {
            foreach (DownloadStatusItem t in DisplayMyDownloadItems)
            {
                if (t.ProductId == productId)
                {
                    if (t.Status == SideLoadingStatus.Installed ||
                        t.Status == SideLoadingStatus.NotInstalled)
                    {
                        return t;

                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Marks the first item with the product's id for re-download from the purchase record,
        /// copying in the order id, the update flag and the current account's email. bool.Parse
        /// accepts only "True" or "False" in any letter case and throws otherwise. IMEI and install
        /// date are copied only when the record has an IMEI, and the date loses its dashes, so
        /// "YYYY-MM-DD" becomes "YYYYMMDD". Returns null when no item matches.
        /// </summary>
        public DownloadStatusItem SetSingleItemForReDownload(PurchaseProduct product)
        {
            foreach (DownloadStatusItem t in DisplayMyDownloadItems)
            {
                if (product.ProductID == t.ProductId)
                {
                    t.OrderID = product.OrderID;
                    t.UpdateYn = bool.Parse(product.UpdateYN);
                    t.IsReDownload = true;
                    if (!string.IsNullOrEmpty(product.Imei))
                    {
                        t.Imei = product.Imei;
                        t.InstallDate = product.OrderDate.Replace("-", "");
                    }
                    t.EMailID = Manager.CurrentEMailID;
                    OnPropertyChanged("DownloadStatusItems");
                    return t;
                }
            }
            return null;
        }

        public bool IsItemExists(string key)
        {
            foreach (DownloadStatusItem t in DisplayMyDownloadItems)
            {
                if (t.Key == key)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The setter raises no change notification, so OnModelLoaded raises it itself after
        /// assigning a new list.
        /// </summary>
        public ObservableCollection<DownloadStatusItem> DisplayMyDownloadItems
        {
            get
            {
                if (displayDownloadItems == null)
                {
                    return displayDownloadItems = new ObservableCollection<DownloadStatusItem>();
                }
                return displayDownloadItems;
            }

            set
            {
                displayDownloadItems = value;
            }
        }

        /// <summary>
        /// Counters are kept as strings for display. OnModelLoaded, RefreshUpdateNotInstalledCount
        /// and RefreshMyDownloadsItem each set them.
        /// </summary>
        string _updateItemCount;
        public string UpdateItemCount
        {
            get { return _updateItemCount; }
            set
            {
                _updateItemCount = value;
                OnPropertyChanged("UpdateItemCount");
            }
        }

        string _notInstalledItemCount;
        public string NotInstalledItemCount
        {
            get { return _notInstalledItemCount; }
            set
            {
                _notInstalledItemCount = value;
                OnPropertyChanged("NotInstalledItemCount");
            }
        }
        #endregion PROPERTY

        /// <summary>
        /// Set to true after AddItem and after each list load in OnModelLoaded.
        /// </summary>
        bool _sortupdate;
        public bool Sortupdate
        {
            get { return _sortupdate; }
            set { _sortupdate = value; OnPropertyChanged("Sortupdate"); }
        }


        /// <summary>
        /// True when AStoreDeviceEngineUtil reports Android as the connected platform. It is
        /// refreshed on phone changes and on each model load.
        /// </summary>
        bool _isConnectedAndroid;
        public bool IsConnectedAndroid
        {
            get { return _isConnectedAndroid; }
            set { _isConnectedAndroid = value; OnPropertyChanged("IsConnectedAndroid"); }
        }

        /// <summary>
        /// Started at login and stopped at logout. Each tick asks the Manager to refresh the
        /// limited My Downloads data.
        /// </summary>
        private DispatcherTimer _limitTimer = new DispatcherTimer();

        #region Constructor/Destructor
        /// <summary>
        /// Sets everything up only when Manager exists. Without it, the view model keeps its field
        /// defaults and subscribes to nothing.
        /// </summary>
        public MyDownloadsViewModel()
        {
            if (Manager != null)
            {
                displayDownloadItems = new ObservableCollection<DownloadStatusItem>();

                // InitTimer enables the timer, so the login check right after it must stop the
                // timer again for a logged-out user.
                InitTimer();

                if (Manager.CurrentUserLoginState == AStoreUserLoginState.Login)
                {
                    ChangeVisibility(true);
                    _limitTimer.Start();
                }
                else
                {
                    ChangeVisibility(false);
                    _limitTimer.Stop();
                }

                //Download Item
                Manager.LoginStateChanged += new EventHandler<LoginStateArgs>(Manager_LoginStateChanged);
                Manager.SelectedPhoneChanged += new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
                Manager.InstallCompleted += new EventHandler<EventArgs>(Manager_InstallCompleted);

                EnabledUpdate = false;
                EnabledInstall = false;
                // IsLoading stays true until OnModelLoaded clears it.
                IsLoading = true;
            }
        }

        /// <summary>
        /// Set when an install starts. While it is true, ToggleUpdateInstallButton keeps both
        /// buttons disabled, and only Manager_InstallCompleted clears it, after finding no active
        /// item.
        /// </summary>
        bool _isInstallInProgress = false;



        /// <summary>
        /// Removal with new delegate instances works because delegates are compared by target and
        /// method, which match the ones added in the constructor.
        /// </summary>
        ~MyDownloadsViewModel()
        {
            if (Manager != null)
            {
                Manager.LoginStateChanged -= new EventHandler<LoginStateArgs>(Manager_LoginStateChanged);
                Manager.SelectedPhoneChanged -= new EventHandler<SelectedPhoneChangedArgs>(Manager_SelectedPhoneChanged);
                Manager.InstallCompleted -= new EventHandler<EventArgs>(Manager_InstallCompleted);
            }
        }
        #endregion

        #region ReloadModel
        /// <summary>
        /// Requests a load only while NeedReload is true. The result comes back through
        /// OnModelLoaded.
        /// </summary>
        public void ReloadModel()
        {
            if (NeedReload)
            {
                DoJob(AStoreManagerJob.LoadModel);
            }
        }
        #endregion


        #region tick timer
        private void InitTimer()
        {
            //*Tick Timer
            _limitTimer.Tick += new EventHandler(_limitTimer_Tick);
            // Uses a thirty-minute interval, and setting IsEnabled also starts the timer.
            _limitTimer.Interval = new TimeSpan(0, 30, 0);
            _limitTimer.IsEnabled = true;
        }
        #endregion

        #region Event
        /// <summary>
        /// Mirrors the constructor. Logging in shows the login-only controls and starts the timer.
        /// Any other state hides them, resets the filter to All and stops the timer.
        /// </summary>
        private void Manager_LoginStateChanged(object sender, LoginStateArgs e)
        {
            if (e.LoginState == AStoreUserLoginState.Login)
            {
                ChangeVisibility(true);
                _limitTimer.Start();
            }
            else
            {
                ChangeVisibility(false);
                _limitTimer.Stop();
            }
        }
        /// <summary>
        /// Stores the new phone selection and re-reads whether the connected device is Android.
        /// </summary>
        private void Manager_SelectedPhoneChanged(object sender, SelectedPhoneChangedArgs e)
        {
            SelectedPhoneStatus = e.SelectType;
            IsConnectedAndroid = (AStoreDeviceEngineUtil.GetConnectedDevicePlatform() == AStorePlatformType.Android);
        }

        /// <summary>
        /// Checks the DownloadManager's download status list, not the displayed list. Any active
        /// item keeps both buttons disabled and the in-progress flag set. Only when no item is
        /// active is the flag cleared and the buttons recomputed for the current filter.
        /// </summary>
        void Manager_InstallCompleted(object sender, EventArgs e)
        {
            ObservableCollection<DownloadStatusItem> ds = DownloadManager.GetAllItemList(DownloadManagerType.DownloadStatus);

            foreach (DownloadStatusItem dsItem in ds)
            {
                if (AStoreUtil.IsActiveItem(dsItem.Status))
                {
                    _isInstallInProgress = true;
                    EnabledInstall = false;
                    EnabledUpdate = false;

                    return;
                }
            }
            _isInstallInProgress = false;
            ToggleUpdateInstallButton();
        }

        private void OnCloseMyDownloadView()
        {
            if (Manager != null)
            {
                Manager.ChangeTab(AStoreTabTypes.ApplicationStore);
            }
        }


        /// <summary>
        /// Runs on the dispatcher thread every thirty minutes while logged in.
        /// </summary>
        void _limitTimer_Tick(object sender, EventArgs e)
        {
            Manager.RefreshMyDownloadsForLimited();
        }
        #endregion

#region private Methods
        /// <summary>
        /// Guard flags make a handler return at once if it is entered again before its previous run
        /// has finished, and each is cleared on every return path. OnUpdateAll and OnInstallAll
        /// share one flag, so neither can start while the other is running.
        /// </summary>
        bool _isPushedDeleteBtn = false;
        bool _isPushedInstallBtn = false;
        bool _isPushedInstallAllBtn = false;
        /// <summary>
        /// Collects displayed items that are not active, are flagged for update and are not dimmed,
        /// and sends them as one InstallApp job. With no such item, nothing is sent. Afterwards,
        /// only the Update button is disabled.
        /// </summary>
        private void OnUpdateAll(object param)
        {
            if (_isPushedInstallAllBtn)
            {
                return;
            }
            _isPushedInstallAllBtn = true;

            List<DownloadStatusItem> items = new List<DownloadStatusItem>();
            foreach (DownloadStatusItem dsItem in DisplayMyDownloadItems)
            {
                if (!AStoreUtil.IsActiveItem(dsItem.Status) &&
                    dsItem.UpdateYn == true &&
                    dsItem.IsDimmed == false)
                {
                    items.Add(dsItem);
                }
            }
            if (items == null || items.Count < 1)
            {
                _isPushedInstallAllBtn = false;
                return;
            }

            DoJob(AStoreManagerJob.InstallApp, new AStoreObjectArgs(items));
            _isPushedInstallAllBtn = false;
            EnabledUpdate = false;
        }

        /// <summary>
        /// Same pattern as OnUpdateAll, but it picks NotInstalled, non-dimmed items and disables
        /// only the Install button.
        /// </summary>
        private void OnInstallAll(object param)
        {
            if (_isPushedInstallAllBtn)
            {
                return;
            }
            _isPushedInstallAllBtn = true;

            List<DownloadStatusItem> items = new List<DownloadStatusItem>();
            foreach (DownloadStatusItem dsItem in DisplayMyDownloadItems)
            {
                if (dsItem.Status == SideLoadingStatus.NotInstalled &&
                     dsItem.IsDimmed == false)
                {
                    items.Add(dsItem);
                }
            }
            if (items == null || items.Count < 1)
            {
                _isPushedInstallAllBtn = false;
                return;
            }

            DoJob(AStoreManagerJob.InstallApp, new AStoreObjectArgs(items));
            _isPushedInstallAllBtn = false;
            EnabledInstall = false;
        }

        /// <summary>
        /// Opens the Android guide popup, marked as opened at the user's request.
        /// </summary>
        private void OnHowToInstall(object param)
        {
            OpenLayerPopup(LayerPopupName.AboutAndroidPhone, new AStoreObjectArgs(AndroidGuidPopupType.USER_SELECTED));
        }


        /// <summary>
        /// Stores the filter at once, so OnModelLoaded, RemoveActiveItems and
        /// ToggleUpdateInstallButton see it when the data arrives. It then shows the loading state
        /// and queues the FilterMyDownApp job on the current thread's dispatcher. The job therefore
        /// runs after the calling setter has finished, including its clearing of the other two
        /// filter flags.
        /// </summary>
        private void AllChecked()
        {
            AStoreMyDownFilter filterType = AStoreMyDownFilter.All;
            _currentFilterType = filterType;
            IsLoading = true;
            Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                {
                    DoJob(AStoreManagerJob.FilterMyDownApp, new AStoreObjectArgs(filterType));
                }));
        }

        /// <summary>
        /// Same as AllChecked, with the ReadToUpdate filter.
        /// </summary>
        private void ReadytoUpdateChecked()
        {
            AStoreMyDownFilter filterType = AStoreMyDownFilter.ReadToUpdate;
            _currentFilterType = filterType;
            IsLoading = true;
            Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                {
                    DoJob(AStoreManagerJob.FilterMyDownApp, new AStoreObjectArgs(filterType));
                }));
        }

        /// <summary>
        /// Same as AllChecked, with the NotInstalled filter.
        /// </summary>
        private void NotInstalledChecked()
        {
            AStoreMyDownFilter filterType = AStoreMyDownFilter.NotInstalled;
            _currentFilterType = filterType;
            IsLoading = true;
            Dispatcher.CurrentDispatcher.BeginInvoke((Action)(() =>
                {
                    DoJob(AStoreManagerJob.FilterMyDownApp, new AStoreObjectArgs(filterType));
                }));
        }


        /// <summary>
        /// Logged-out users get the sign-in popup, which carries a purchase history request as the
        /// job to run after sign-in. Logged-in users are sent to the purchase history list. If that
        /// list is already the current page, the click switches to the application store tab
        /// instead.
        /// </summary>
        private void OnGotoPurchaseClicked()
        {
            if (Manager != null)
            {
                if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
                {
                    OpenLayerPopup(LayerPopupName.SignIn,
                                new AStoreSignInNextJobArgs(AStoreSignInNextJobType.PurchaseHistory, new AStorePurchaseHistoryListRequestArgs()));
                }
                else
                {
                    if (Manager.GetCurrentPageVM() is PurchaseHistoryListViewModel)
                    {
                        Manager.ChangeTab(AStoreTabTypes.ApplicationStore);
                        return;
                    }

                    AStorePurchaseHistoryListRequestArgs arg = new AStorePurchaseHistoryListRequestArgs();
                    Navigate(PageName.PurchaseHistoryList, arg);
                }


            }
        }


        /// <summary>
        /// Refuses the cancel in several progress windows: above 90 for any item, below 3 for a My
        /// Downloads item not yet ready to install, and strictly between 50 and 53 for other items.
        /// For example, an item not from My Downloads at 51.5 is left alone, while the same item at
        /// 40 goes on to the status checks.
        /// </summary>
        private void OnDownloadCancelClicked(object sender)
        {
            DownloadStatusItem dsItem = sender as DownloadStatusItem;
            if (Manager != null && dsItem != null)
            {
                if (dsItem.DownloadValue > 90.0)
                {
                    return;
                }

                if (dsItem.IsFromMyDownloads && !dsItem.IsReadyToInstall && dsItem.DownloadValue < 3)
                {
                    return;
                }
                else if (!dsItem.IsFromMyDownloads && dsItem.DownloadValue > 50 && dsItem.DownloadValue < 53) //installing
                {
                    return;
                }

                // A sideloading item still ready to install is only given the cancel message,
                // dropped from the Manager's install items and reported to the user. A sideloading
                // item past that point is cancelled through the Manager instead. A Download item
                // is also removed from the My Downloads list and its package download is
                // cancelled. Other statuses are ignored.
                if (dsItem.Status == SideLoadingStatus.Sideloading && dsItem.IsReadyToInstall == true)
                {
                    //Cancelled by user befor transfer file (file was in PC) 
                    DownloadManager.UpdateErrorMessage(dsItem.Key, StringResource.AQuavilorApps126);
                    Manager.RemoveInstallItemFromKey(dsItem.Key);
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError, null);
                }
                else if (dsItem.Status == SideLoadingStatus.Sideloading)
                {
                    AStoreLogger.Information(String.Format("[MyDownloadsViewModel] {0} is canceled by user!", dsItem.ProductName));
                    Manager.DoSideloadingCancel();
                }
                else if (dsItem.Status == SideLoadingStatus.Download)
                {
                    //Cancelled by user befor transfer file (file was in Server) 
                    DownloadManager.RemoveDownloadItem(dsItem.Key, DownloadManagerType.MyDownloads, false);
                    DownloadManager.UpdateErrorMessage(dsItem.Key, StringResource.AQuavilorApps126);
                    Manager.RemoveInstallItemFromKey(dsItem.Key);
                    Manager.CancelDownloadPackage(dsItem.Key);
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError, null);
                }
            }

        }

        /// <summary>
        /// Refuses items that are active or dimmed. A single item that fails this check aborts the
        /// click, while such items in a ListBox selection are just skipped.
        /// </summary>
        private void OnInstallClicked(object param)
        {
            if (_isPushedInstallBtn)
            {
                return;
            }
            _isPushedInstallBtn = true;

            List<DownloadStatusItem> items = new List<DownloadStatusItem>();
            if (param is DownloadStatusItem)
            {
                DownloadStatusItem dsItem = param as DownloadStatusItem;
                if (dsItem != null)
                {
                    if (AStoreUtil.IsActiveItem(dsItem.Status)||
                    dsItem.IsDimmed == true)
                    {
                        _isPushedInstallBtn = false;
                        return;
                    }
                    items.Add(dsItem);
                }
            }
            else if (param is ListBox)
            {
                ListBox _lb = param as ListBox;
                if (_lb != null)
                {
                    foreach (DownloadStatusItem ds in _lb.SelectedItems)
                    {
                        if (!AStoreUtil.IsActiveItem(ds.Status) &&
                            ds.IsDimmed == false)
                        {
                            items.Add(ds);
                        }
                    }
                }
            }

            // Sets the in-progress state and disabled buttons even when no ListBox item qualified
            // and no job is sent. Only Manager_InstallCompleted clears them.
            _isInstallInProgress = true;
            EnabledInstall = false;
            EnabledUpdate = false;

            if (items != null && items.Count > 0)
            {
                DoJob(AStoreManagerJob.InstallApp, new AStoreObjectArgs(items));
            }

            _isPushedInstallBtn = false;
        }

        /// <summary>
        /// Dismissing an error puts the item back to Installed in the My Downloads list if it has
        /// an install date, or NotInstalled otherwise. It also zeroes the progress and removes the
        /// item from the download status list.
        /// </summary>
        private void OnErrorDescClicked(object sender)
        {
            DownloadStatusItem dsItem = sender as DownloadStatusItem;
            if (dsItem != null)
            {
                if (String.IsNullOrEmpty(dsItem.InstallDate))
                {
                    DownloadManager.UpdateDownloadStatus(dsItem.Key, SideLoadingStatus.NotInstalled, DownloadManagerType.MyDownloads);
                }
                else
                {
                    DownloadManager.UpdateDownloadStatus(dsItem.Key, SideLoadingStatus.Installed, DownloadManagerType.MyDownloads);
                }

                dsItem.DownloadValue = 0;
                DownloadManager.RemoveDownloadItem(dsItem.Key, DownloadManagerType.DownloadStatus, false);
            }
        }

        /// <summary>
        /// Abandons the whole delete if any selected item is active, not only that item.
        /// </summary>
        private void OnDeleteClick(object param)
        {
            if (_isPushedDeleteBtn)
            {
                return;
            }
            _isPushedDeleteBtn = true;

            List<DownloadStatusItem> Items = new List<DownloadStatusItem>();
            ListBox lb = param as ListBox;

            if (lb != null)
            {
                foreach (DownloadStatusItem ds in lb.SelectedItems)
                {
                    if (AStoreUtil.IsActiveItem(ds.Status))
                    {
                        _isPushedDeleteBtn = false;
                        return;
                    }
                    Items.Add(ds);
                }

                if (Items != null || Items.Count != 0)
                {
                    DoJob(AStoreManagerJob.DeleteApp, new AStoreMyDownDeleteArgs(Items));
                }
            }
            _isPushedDeleteBtn = false;
        }

        /// <summary>
        /// Opens the properties popup only when given a DownloadStatusItem.
        /// </summary>
        private void OnPropertiesClick(object param)
        {
            DownloadStatusItem item = param as DownloadStatusItem;
            if (item != null)
            {
                OpenLayerPopup(LayerPopupName.PropertiesWindow, new AStoreMyDownPropArgs(item));
            }
        }

        /// <summary>
        /// Holds the filter last chosen. It is read by OnModelLoaded, ToggleUpdateInstallButton and
        /// RemoveActiveItems, and is set before the filter job runs.
        /// </summary>
        AStoreMyDownFilter _currentFilterType = AStoreMyDownFilter.All;

        /// <summary>
        /// Acts only on local download data. Other service types are ignored here and are not
        /// passed to the base class either.
        /// </summary>
        protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
        {
            if (e.ServiceType == AStoreServiceRequest.localDonwloadData)
            {
                if ((e.Model != null) && (e.Model is DownloadStatusItems))
                {
                    // Disables both buttons first, because ToggleUpdateInstallButton leaves them
                    // unchanged when no device is connected or no item is idle.
                    EnabledUpdate = false;
                    EnabledInstall = false;
                    DownloadStatusItems tempContainer = e.Model as DownloadStatusItems;
                    if (tempContainer != null)
                    {

                        // Under the All filter, the loaded collection instance itself is
                        // displayed. Under other filters, a copy without active items is
                        // displayed.
                        DisplayMyDownloadItems = RemoveActiveItems(tempContainer.Downloads);

                        NeedReload = false;

                        ToggleUpdateInstallButton();

                        OnPropertyChanged("DisplayMyDownloadItems");

                        RefreshTotalSizeCount();

                        // Under All, the container's counters are reduced for active items: each
                        // active item with UpdateYn lowers the update count, and each with the
                        // all-zero install date lowers the not-installed count. For example,
                        // UpdateCount 5 with two active update-flagged items shows "3".
                        if (_currentFilterType == AStoreMyDownFilter.All)
                        {
                            int updateCount = tempContainer.UpdateCount;
                            int notInstalledCount = tempContainer.NotInstalledCount;
                            foreach (DownloadStatusItem t in tempContainer.Downloads)
                            {
                                if (AStoreUtil.IsActiveItem(t.Status))
                                {
                                    if (t.UpdateYn == true)
                                    {
                                        updateCount--;
                                    }
                                    if (t.InstallDate == "00000000000000")
                                    {
                                        notInstalledCount--;
                                    }
                                }
                            }
                            UpdateItemCount = updateCount.ToString();
                            NotInstalledItemCount = notInstalledCount.ToString();
                        }
                        else if (_currentFilterType == AStoreMyDownFilter.ReadToUpdate)
                        {
                            // Under ReadToUpdate, the displayed list's size becomes the update
                            // count, and the not-installed count is taken from the container
                            // unchanged.
                            UpdateItemCount = DisplayMyDownloadItems.Count.ToString();
                            NotInstalledItemCount = tempContainer.NotInstalledCount.ToString();
                        }
                        else
                        {
                            // Under NotInstalled it is the reverse: the displayed list's size is
                            // the not-installed count.
                            UpdateItemCount = tempContainer.UpdateCount.ToString();
                            NotInstalledItemCount = DisplayMyDownloadItems.Count.ToString();
                        }

                        Sortupdate = true;
                    }
                }


                // Runs even when the model was missing or of another type, so the loading state is
                // cleared for every load of this service type.
                IsConnectedAndroid = (AStoreDeviceEngineUtil.GetConnectedDevicePlatform() == AStorePlatformType.Android);

                IsLoading = false;

                base.OnModelLoaded(sender, e);
            }
        }

        /// <summary>
        /// Opens the product detail page only for items bought under the current account. When a
        /// phone is selected, the item must also list that phone's device group, otherwise an error
        /// popup is shown instead. The detail request passes an empty string as its third argument.
        /// </summary>
        protected override void GoToDetailView(object param)
        {
            DownloadStatusItem item = param as DownloadStatusItem;
            if (Manager != null && item != null)
            {
                if (item.EMailID != Manager.CurrentEMailID)
                {
                    OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps452), null);
                    return;
                }
                if (Manager.CurrentSelectPhoneStatus != SelectedPhoneStatus.NoSelectedPhone)
                {
                    if (!item.AvailableDevice.Contains(Manager.CurrentSelectedDeviceGrpID))
                    {
                        OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.AQuavilorApps453), null);
                        return;
                    }
                }
                AStoreProductDetailRequestArgs arg = new AStoreProductDetailRequestArgs(item.ProductId, item.ProductName, String.Empty, item.CategoryName, item.RestrictedAge);

                Navigate(PageName.DirectProductDetail, arg);
            }
        }
#endregion

#region utils
        /// <summary>
        /// On logout, the filter combo is reset to the first entry and IsAll is set, which queues
        /// an All filter job.
        /// </summary>
        void ChangeVisibility(bool loginStatus)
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
                ComboBoxSelectedIndex = 0;
                IsAll = true;
            }
        }

        /// <summary>
        /// Recomputes both totals from the displayed list. Every item adds to the count, but only
        /// Installed, NotInstalled, Install and Sideloading items add their FileSize, parsed
        /// invariantly and divided by 1024×1024, and a size that fails to parse adds nothing. For
        /// example, items Installed "1048576", Download "5242880" and NotInstalled "abc" give size
        /// 1.0 and count 3.
        /// </summary>
        void RefreshTotalSizeCount()
        {
            double totalSize = 0;
            int totalCount = 0;
            // Resets the totals before the loop. The assignments after the loop overwrite these
            // values.
            TotalSize = 0;
            TotalCount = 1;

            foreach (DownloadStatusItem ds in DisplayMyDownloadItems)
            {
                if (ds.Status == SideLoadingStatus.Installed ||
                    ds.Status == SideLoadingStatus.NotInstalled ||
                    ds.Status == SideLoadingStatus.Install ||
                    ds.Status == SideLoadingStatus.Sideloading)
                {
                    try
                    {
                        totalSize += Double.Parse(ds.FileSize, CultureInfo.InvariantCulture) / 1048576.0;
                    }
                    catch
                    {
                        totalSize += 0;
                    }
                }
                totalCount++;
            }

            TotalSize = totalSize;
            TotalCount = totalCount;
        }

        /// <summary>
        /// An install in progress disables both buttons. Otherwise, with at least one idle item and
        /// a connected device, the current filter decides: ReadToUpdate enables only Update,
        /// NotInstalled enables only Install, and All enables neither. When no item is idle or no
        /// device is connected, both buttons keep their previous values.
        /// </summary>
        private void ToggleUpdateInstallButton()
        {
            ObservableCollection<DownloadStatusItem> readyActiveItems = new ObservableCollection<DownloadStatusItem>();
            foreach (DownloadStatusItem dsItem in DisplayMyDownloadItems)
            {
                if (!AStoreUtil.IsActiveItem(dsItem.Status))
                {
                    readyActiveItems.Add(dsItem);
                }
            }

            if (_isInstallInProgress)//all(download,readytoupdate(update), notinstalled(install)
            {
                EnabledUpdate = false;
                EnabledInstall = false;
            }
            else if (readyActiveItems.Count > 0 && Manager.IsDeviceConnected())
            {
                switch (_currentFilterType)
                {
                    case AStoreMyDownFilter.ReadToUpdate:
                        EnabledUpdate = true;
                        EnabledInstall = false;
                        break;
                    case AStoreMyDownFilter.NotInstalled:
                        EnabledInstall = true;
                        EnabledUpdate = false;
                        break;
                    default:
                        EnabledInstall = false;
                        EnabledUpdate = false;
                        break;
                }
            }

            readyActiveItems.Clear();
        }

        /// <summary>
        /// Under a specific filter, returns a new collection without active items. Under All,
        /// returns the same instance it was given, so later changes to that collection show up in
        /// the display as well.
        /// </summary>
        private ObservableCollection<DownloadStatusItem> RemoveActiveItems(ObservableCollection<DownloadStatusItem> originItems)
        {
            ObservableCollection<DownloadStatusItem> newInstallDisplayItems = new ObservableCollection<DownloadStatusItem>();
            if (this._currentFilterType != AStoreMyDownFilter.All)
            {
                foreach (DownloadStatusItem DSItem in originItems)
                {
                    if (!AStoreUtil.IsActiveItem(DSItem.Status))
                    {
                        newInstallDisplayItems.Add(DSItem);
                    }
                }
            }
            else
            {
                newInstallDisplayItems = originItems;
            }

            return newInstallDisplayItems;
        }
#endregion
    }
}
