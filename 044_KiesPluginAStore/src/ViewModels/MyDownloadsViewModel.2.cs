using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Models.CommonResource;
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Views;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.ViewModels
{
  public sealed class MyDownloadsViewModel : ManagedViewModelBase
  {
    private bool _needReload = true;

    public bool NeedReload
    {
      get
      {
        return _needReload;
      }
      set
      {
        _needReload = value;
      }
    }

    public ICommand DeleteCommand
    {
      get { return deleteCommand ?? (deleteCommand = new RelayCommand(param => OnDeleteClick(param))); }
    }

    public ICommand PropertiesCommand
    {
      get { return propertiesCommand ?? (propertiesCommand = new RelayCommand(param => OnPropertiesClick(param))); }
    }

    public ICommand GotoPurchaseClickCommand
    {
      get { return gotoPurchaseClickCommand ?? (gotoPurchaseClickCommand = new RelayCommand(param => OnGotoPurchaseClicked())); }
    }

    public ICommand SortByChangedCommand
    {
      get { return sortByChangedCommand ?? (sortByChangedCommand = new RelayCommand(param => OnSortByChanged(param))); }
    }

    public ICommand DownloadCancelClickCommand
    {
      get { return downloadCancelClickCommand ?? (downloadCancelClickCommand = new RelayCommand(param => OnDownloadCancelClicked(param))); }
    }

    public ICommand ErrorDescClickCommand
    {
      get { return errorDescClickCommand ?? (errorDescClickCommand = new RelayCommand(param => OnErrorDescClicked(param))); }
    }

    public ICommand InstallClickCommand
    {
      get { return installClickCommand ?? (installClickCommand = new RelayCommand(param => OnInstallClicked(param))); }
    }
    public ICommand CloseMyDownloadCommand
    {
      get { return _closeMyDownloadCommand ?? (_closeMyDownloadCommand = new RelayCommand(param => OnCloseMyDownloadView())); }
    }
    public ICommand UpdateAllCommand
    {
      get { return _updateAllCommand ?? (_updateAllCommand = new RelayCommand(param => OnUpdateAll(param))); }
    }
    public ICommand CheckedItemInstallCommand
    {
      get { return _checkedItemInstallCommand ?? (_checkedItemInstallCommand = new RelayCommand(param => OnCheckedItemInstall(param))); }
    }
    public SelectedPhoneStatus SelectedPhoneStatus
    {
      get { return selectedPhoneStatus; }
      set
      {
        selectedPhoneStatus = value;
        OnPropertyChanged("SelectedPhoneStatus");
      }
    }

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

    public double TotalSize
    {
      get { return totalSize; }
      // The stored value is rounded to 2 decimals with banker's rounding, so 2.345 becomes 2.34
      // and 2.355 becomes 2.36.
      set
      {
        totalSize = value;
        totalSize = Math.Round(totalSize, 2, MidpointRounding.ToEven);
        OnPropertyChanged("TotalSize");
      }
    }
    public int TotalCount
    {
      get { return totalCount; }
      set
      {
        totalCount = value;
        OnPropertyChanged("TotalCount");
      }
    }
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
    /// The three filter flags act as a radio group: setting one to true runs its filter and clears
    /// the other two. The helpers run only on true, so clearing a flag never starts a filter.
    /// </summary>
    public bool IsAll
    {
      get { return isAll; }
      set
      {
        // The filter job is queued before the backing field changes, so the filter is requested
        // even if the flag was already true.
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
    public ObservableCollection<DownloadStatusItem> DisplayMyDownloadItems
    {
      get
      {
        return displayDownloadItems ?? (displayDownloadItems = new ObservableCollection<DownloadStatusItem>());
      }
      set
      {
        displayDownloadItems = value;
      }
    }

    public string UpdateItemCount
    {
      get { return _updateItemCount; }
      set
      {
        _updateItemCount = value;
        OnPropertyChanged("UpdateItemCount");
      }
    }

    public string NotInstalledItemCount
    {
      get { return _notInstalledItemCount; }
      set
      {
        _notInstalledItemCount = value;
        OnPropertyChanged("NotInstalledItemCount");
      }
    }

    #region Constructor
    public MyDownloadsViewModel()
    {
      displayDownloadItems = new ObservableCollection<DownloadStatusItem>();
      // The initial visibility follows the current sign-in state. Later changes arrive through
      // LoginStateChanged.
      if (Manager.CurrentUserLoginState == AStoreUserLoginState.Login)
      {
        ChangeVisibility(true);
      }
      else
      {
        ChangeVisibility(false);
      }
      Manager.LoginStateChanged += Manager_LoginStateChanged;
      Manager.SelectedPhoneChanged += Manager_SelectedPhoneChanged;
      IsLoading = true;
    }



    private void Manager_LoginStateChanged(object sender, LoginStateArgs e)
    {
      if (e.LoginState == AStoreUserLoginState.Login)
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
      SelectedPhoneStatus = e.SelectType;
    }
    #endregion Constructor

    #region Override Methods
    protected override void OnModelLoaded(object sender, ModelLoadedEventArgs e)
    {
      if (e.ServiceType == AStoreServiceRequest.localDonwloadData)
      {
        if (e.Model != null && e.Model is DownloadStatusItems)
        {
          var items = ((object)e.Model) as DownloadStatusItems;
          if (items != null)
          {
            // The loaded collection replaces the list object, so a change notification is raised
            // for views bound to the old one.
            DisplayMyDownloadItems = items.Downloads;
            NeedReload = false;
            OnPropertyChanged("DisplayMyDownloadItems");
            RefreshTotalSizeCount();
            UpdateItemCount = items.UpdateCount.ToString();
            NotInstalledItemCount = items.NotInstalledCount.ToString();
          }
        }
        // Loading ends for every local-download-data result, even when the model is missing or has
        // the wrong type.
        IsLoading = false;
        base.OnModelLoaded(sender, e);
      }
    }
    #endregion Override Methods

    #region Event Method

    private void OnCloseMyDownloadView()
    {
      Manager.ChangeTab(TabTypes.ApplicationStore);
    }

    private void OnUpdateAll(object param)
    {
    }

    /// <summary>
    /// The flag blocks a second run while this one is running. Every path that leaves the method
    /// resets it.
    /// </summary>
    private void OnCheckedItemInstall(object param)
    {
      if (_isPushedInstallAllBtn)
        return;
      _isPushedInstallAllBtn = true;
      var items = new List<DownloadStatusItem>();
      if (SelectedItems != null)
      {
        foreach (var item in SelectedItems)
        {
          // Items that are already active or are dimmed are skipped, so only idle, enabled
          // selections are installed.
          if (AStoreUtil.IsActiveItem(item.Status) == false && item.IsDimmed == false)
          {
            items.Add(item);
          }
        }
      }
      // When nothing is left to install, an error popup is shown and no job is started.
      if (items == null || items.Count <= 0)
      {
        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.CAppDoesnotExist + "\r\n" + StringResource.CNoSelectedApp));
        _isPushedInstallAllBtn = false;
        return;
      }
      DoJob(AStoreManagerJob.InstallApp, new AStoreObjectArgs(items));
      _isPushedInstallAllBtn = false;
    }

    private void AllChecked()
    {
      var filterType = AStoreMyDownFilter.All;
      IsLoading = true;
      // The filter job is queued on the current dispatcher so the busy state set just above can
      // show before the job runs.
      Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
      {
        DoJob(AStoreManagerJob.FilterMyDownApp, new AStoreObjectArgs(filterType));
      }));
    }

    private void ReadytoUpdateChecked()
    {
      var filterType = AStoreMyDownFilter.ReadToUpdate;
      IsLoading = true;
      Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
      {
        DoJob(AStoreManagerJob.FilterMyDownApp, new AStoreObjectArgs(filterType));
      }));
    }

    private void NotInstalledChecked()
    {
      var filterType = AStoreMyDownFilter.NotInstalled;
      IsLoading = true;
      Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
      {
        DoJob(AStoreManagerJob.FilterMyDownApp, new AStoreObjectArgs(filterType));
      }));
    }
    
    private void OnGotoPurchaseClicked()
    {
      if(Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
      {
        OpenLayerPopup(LayerPopupName.SignIn, new AStoreSignInNextJobArgs(AStoreSignInNextJobType.PurchaseHistory, new AStorePurchaseHistoryListRequestArgs()));
      }
      else
      {
        Navigate(PageName.PurchaseHistoryList, new AStorePurchaseHistoryListRequestArgs());  
      }
    }

    /// <summary>
    /// SortBy ComboBox
    /// </summary>
    private void OnSortByChanged(object o)
    {
      var sortType = AStoreMyDownSort.RecentlyDownloaded;
      int index = 0;

      #region Checking SortType
      
      if (o is ComboBox)
      {
        index = ((ComboBox)o).SelectedIndex;
      }
      else
      {
        // A value that is not a ComboBox is read as an integer index from its text, and text that
        // is not a number throws here.
        index = Int32.Parse(o.ToString());
      }

      // Index 0, 1 and 2 match the order of the sort choices. Any other index leaves the current
      // sort unchanged and does not show the busy state.
      switch (index)
      {
        case 0:
          sortType = AStoreMyDownSort.RecentlyDownloaded;
          break;
        case 1:
          sortType = AStoreMyDownSort.Alphabetical;
          break;
        case 2:
          sortType = AStoreMyDownSort.RecentlyUpdated;
          break;
        default:
          return;
      }

      #endregion

      IsLoading = true;
      Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
      {
        DoJob(AStoreManagerJob.SortMyDownApp, new AStoreObjectArgs(sortType));
      }));
    }

    private void OnDownloadCancelClicked(object sender)
    {
      DownloadStatusItem model = (DownloadStatusItem)sender;
      // Cancel is ignored once an item's progress is above 90, so a download that is nearly done
      // cannot be cancelled from this list.
      if (model.DownloadValue > 90)
      {
        return;
      }
      // An item started from My Downloads that is not yet ready to install ignores cancel while
      // its progress is below 3.
      if (model.IsFromMyDownloads && !model.IsReadyToInstall && model.DownloadValue < 3)
      {
        return;
      }
      // An item not started from My Downloads ignores cancel only while its progress is strictly
      // between 50 and 53.
      if (!model.IsFromMyDownloads && model.DownloadValue > 50 && model.DownloadValue < 53)
      {
        return;
      }

      // An item that is sideloading and ready to install is cancelled on this side only: it is
      // marked with the cancel message and dropped from the install queue, and the device sideload
      // is not stopped.
      if (model.Status == SideLoadingStatus.Sideloading && model.IsReadyToInstall)
      {
        DownloadManager.UpdateErrorMessage(model.Key, StringResource.AQuavilorApps126);
        Manager.RemoveInstallItemFromKey(model.Key);
        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError);
        return;
      }

      // A running sideload is stopped through the manager. The download record is kept and no
      // popup is shown here.
      if (model.Status == SideLoadingStatus.Sideloading)
      {
        AStoreLogger.Information(String.Format("[MyDownloadsViewModel] {0} is canceled by user!",model.ProductName));
        Manager.DoSideloadingCancel();
      }
      else if (model.Status == SideLoadingStatus.Download)
      {
        // A download still in progress is removed from the My Downloads record first. It is then
        // marked with the cancel message, dropped from the install queue, and its package transfer
        // is stopped.
        DownloadManager.RemoveDownloadItem(model.Key, DownloadManagerType.MyDownloads);
        DownloadManager.UpdateErrorMessage(model.Key, StringResource.AQuavilorApps126);
        Manager.RemoveInstallItemFromKey(model.Key);
        Manager.CancelDownloadPackage(model.Key);
        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.UserCancelError);
      }
    }

    private void OnInstallClicked(object param)
    {
      if(_isPushedInstallBtn)
        return;
      _isPushedInstallBtn = true;
      var items = new List<DownloadStatusItem>();

      // A single item comes from a row button, and a ListBox comes from a multi-select action. Any
      // other parameter installs nothing.
      if (param is DownloadStatusItem)
      {
        var item = param as DownloadStatusItem;
        if (item != null)
        {
          if (AStoreUtil.IsActiveItem(item.Status) || item.IsDimmed)
          {
            _isPushedInstallBtn = false;
            return;
          }
          items.Add(item);
        }
      }
      else if (param is ListBox)
      {

        // Windows Mobile devices cannot take a multi-app install, so the ListBox path stops there
        // and shows a popup.
        if (AStoreDeviceEngineUtil.IsWindowsMobileDevice())
        {
          AStoreLogger.Error("[MyDownloadsViewModel] Failed to install apps because Windows Mobile device cannot install multiple apps!");
          OpenMessageLayerPopup(AStoreMessageBoxNormal.WinMobileMultiInstall);
          _isPushedInstallBtn = false;
          return;
        }
        
        var listbox = param as ListBox;
        if (listbox != null)
          foreach (var item in listbox.SelectedItems)
          {
            var preItem = item as DownloadStatusItem;
            if(preItem != null && AStoreUtil.IsActiveItem(preItem.Status) == false && preItem.IsDimmed == false)
            {
              items.Add(preItem);
            }
          }
      }

      if (items != null && items.Count != 0)
      {
        DoJob(AStoreManagerJob.InstallApp, new AStoreObjectArgs(items));
      }
      _isPushedInstallBtn = false;
    }

    private void OnErrorDescClicked(object sender)
    {
      var item = sender as DownloadStatusItem;
      if (item != null)
      {
        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(item.ErrorMsg));
        // Closing the error view returns the item to its last settled state. It becomes Installed
        // if an install date is recorded and NotInstalled otherwise, and its entry in the download
        // status list is removed.
        if (String.IsNullOrEmpty(item.InstallDate))
        {
          DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled, DownloadManagerType.MyDownloads);
        }
        else
        {
          DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed, DownloadManagerType.MyDownloads);
        }
        // Progress is reset so the row no longer shows a partial download.
        item.DownloadValue = 0;
        DownloadManager.RemoveDownloadItem(item.Key, DownloadManagerType.DownloadStatus);
      }
    }
    private void OnDeleteClick(object param)
    {
      if(_isPushedDeleteBtn)
        return;
      _isPushedDeleteBtn = true;
      var items = new List<DownloadStatusItem>();
      var listbox = (ListBox)param;
      foreach (var selection in listbox.SelectedItems)
      {
        var item = (DownloadStatusItem)selection;
        // If any selected item is active, nothing is deleted.
        if (AStoreUtil.IsActiveItem(item.Status))
        {
          _isPushedDeleteBtn = false;
          return;
        }
        items.Add(item);
      }
      if (items == null && items.Count == 0)
      {
        return;
      }
      DoJob(AStoreManagerJob.DeleteApp, new AStoreMyDownDeleteArgs(items));
      _isPushedDeleteBtn = false;
    }

    private void OnPropertiesClick(object param)
    {
      var item = param as DownloadStatusItem;

      if (item != null)
      {
        // The properties job is deferred to the dispatcher queue and does not run inside the click
        // handler.
        Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                                                 DoJob(
                                                   AStoreManagerJob.PropertyMyDownApp,
                                                   new AStoreMyDownPropArgs(item))));
      }
    }
    #endregion Event Method

    #region Changing Visible of last 2 tabs according to login status
    /// <summary>
    /// When the user is signed out, the update-related controls are hidden. The sort is reset to
    /// the first entry and the filter to All, because the hidden views need sign-in.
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
        ComboBoxSelectedIndex = 0;
        IsAll = true;
      }
    }
    #endregion

    #region TotalSize , Total Count refresh
    /// <summary>
    /// Size counts only items in the Installed, NotInstalled, Install or Sideloading states, but
    /// the count includes every item. FileSize is in bytes and is divided by 1048576 to give MB.
    /// For example, "5242880" adds 5.0.
    /// </summary>
    private void RefreshTotalSizeCount()
    {
      double size = 0;
      int cnt = 0;
      TotalSize = 0;
      TotalCount = 1;
      foreach (var item in DisplayMyDownloadItems)
      {
        if (item.Status == SideLoadingStatus.Installed || item.Status == SideLoadingStatus.NotInstalled || item.Status == SideLoadingStatus.Install || item.Status == SideLoadingStatus.Sideloading)
        {
          try
          {
            // The size is parsed with the invariant culture so the decimal point does not depend
            // on the user's locale. A size that cannot be parsed adds nothing.
            size = size + double.Parse(item.FileSize, System.Globalization.CultureInfo.InvariantCulture) / 1048576;
          }
          catch
          {
            size = size + 0;
          }
        }
        cnt++;
      }
      TotalSize = size;
      TotalCount = cnt;
    }
    #endregion

    #region New&&Not Installed Counts Refresh
    public void RefreshUpdateNotInstalledCount()
    {
      int update = 0;
      int notInstall = 0;
      foreach (var item in DisplayMyDownloadItems)
      {
        if (item.UpdateYn)
        {
          update++;
        }
        // Download and Ready items count as not installed as well as NotInstalled ones.
        if (item.Status == SideLoadingStatus.NotInstalled || item.Status == SideLoadingStatus.Download || item.Status == SideLoadingStatus.Ready)
        {
          notInstall++;
        }
      }
      UpdateItemCount = update.ToString();
      NotInstalledItemCount = notInstall.ToString();
    }

    #endregion

    #region MyDownloads Log / actions
    /// <summary>
    /// The model is reloaded only until a local-download-data load succeeds and clears NeedReload.
    /// </summary>
    public void ReloadModel()
    {
      if (NeedReload)
      {
        DoJob(AStoreManagerJob.LoadModel);
      }
    }
    public void AddItem(DownloadStatusItem item)
    {
      // New items are inserted at the top so the most recent download shows first.
      DisplayMyDownloadItems.Insert(0, item);
      RefreshTotalSizeCount();
    }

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
    public void ChangeStatusToUpdated(string orderId)
    {
      foreach (DownloadStatusItem t in DisplayMyDownloadItems)
      {
        t.UpdateYn = false;
        if (t.OrderID.Equals(orderId))
        {
          t.UpdateYn = true;
          OnPropertyChanged("DisplayMyDownloadItems");
          break;
        }
      }
    }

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
            // An item is removed when forced, while it is Ready or downloading, when it is in
            // error with no app path, or when its app path does not end in ".app". A null AppPath
            // on a path that reaches EndsWith throws, and the catch logs it and moves on to the
            // next item.
            if (isForced || t.Status == SideLoadingStatus.Ready || t.Status == SideLoadingStatus.Download ||
                (t.Status == SideLoadingStatus.Error && String.IsNullOrEmpty(t.AppPath)) || !t.AppPath.EndsWith(".app"))
            {
              AStoreLogger.Information(String.Format("[MyDownloadsViewModel] {0} is removed from My Downloads.", t.ProductName));
              // The loop breaks right after Remove, because changing the collection while
              // enumerating it would throw.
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

    public void RemoveDownloadItemFromDeletePopup(string key)
    {
      foreach (DownloadStatusItem t in DisplayMyDownloadItems)
      {
        if (t.Key.Equals(key))
        {
          AStoreLogger.Information(String.Format("[MyDownloadsViewModel] {0} is removed from My Downloads.", t.ProductName));
          // The totals are adjusted here and then fully recomputed by RefreshTotalSizeCount. The
          // size is parsed with NumberStyles.Any under the current culture, so text that cannot be
          // parsed throws before the item is removed.
          TotalSize = TotalSize - (Double.Parse(t.FileSize, System.Globalization.NumberStyles.Any) / 1048576);
          if(TotalSize < 0)
          {
            TotalSize = 0;
          }
          TotalCount = TotalCount - 1;
          if(TotalCount < 0)
          {
            TotalCount = 0;
          }
          DisplayMyDownloadItems.Remove(t);
          RefreshTotalSizeCount();
          break;
        }
      }
      // An empty list always shows a count of zero.
      if (DisplayMyDownloadItems.Count == 0)
      {
        TotalCount = 0;
      }
    }
    public void UpdateItemStatusToInstalled(DownloadStatusItem item)
    {
      foreach (var t in DisplayMyDownloadItems)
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

    public void RefreshMyDownloadsItem(DownloadStatusItem t)
    {
      for (int cnt = 0; cnt < DisplayMyDownloadItems.Count; cnt++)
      {
        if (DisplayMyDownloadItems[cnt].Key.Equals(t.Key))
        {
          AStoreLogger.Information(String.Format("[MyDownloadsViewModel] refresh {0}.", DisplayMyDownloadItems[cnt].ProductName));
          DisplayMyDownloadItems[cnt].ProductName = t.ProductName;
          DisplayMyDownloadItems[cnt].FileSize = t.FileSize;
          DisplayMyDownloadItems[cnt].IsDimmed = t.IsDimmed;
          DisplayMyDownloadItems[cnt].UpdateYn = t.UpdateYn;
          DisplayMyDownloadItems[cnt].AppPath = t.AppPath;
          DisplayMyDownloadItems[cnt].Version = t.Version;
          DisplayMyDownloadItems[cnt].AppVersion = t.AppVersion;
          DisplayMyDownloadItems[cnt].EMailID = t.EMailID;
          DisplayMyDownloadItems[cnt].IsHacked = t.IsHacked;
          RefreshTotalSizeCount();
          int update;
          int notInstall;
          // The update and not-installed counts come from the manager rather than being recounted
          // from this list.
          Manager.RefreshUpdateNotInstalledCount(out update, out notInstall);
          UpdateItemCount = update.ToString();
          NotInstalledItemCount = notInstall.ToString();
          break;
        }
      }
    }

    public void DownloadComplete(string key)
    {
      foreach (var t in DisplayMyDownloadItems)
      {
        if (t.Key == key)
        {
          // On completion, a download becomes NotInstalled, an install or sideload becomes
          // Installed, and an Error also becomes Installed. Any other status stays unchanged.
          if (t.Status == SideLoadingStatus.NotInstalled || t.Status == SideLoadingStatus.Download)
          {
            UpdateDownloadStatus(t.Key, SideLoadingStatus.NotInstalled);
          }
          else if (t.Status == SideLoadingStatus.Sideloading || t.Status == SideLoadingStatus.Install)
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

    public DownloadStatusItem GetItemFromOrderId(string orderId, string productId)
    {
      foreach (DownloadStatusItem t in DisplayMyDownloadItems)
      {
        if (t.OrderID == orderId && t.ProductId == productId)
        {
          return t;
        }
      }
      return null;
    }

    public DownloadStatusItem GetItemFromProductId(string productId)
    {
      foreach (DownloadStatusItem t in DisplayMyDownloadItems)
      {
        if (t.ProductId == productId)
        {
          if (t.Status == SideLoadingStatus.Installed || t.Status == SideLoadingStatus.NotInstalled)
          {
            return t;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// This matches on the product ID only and updates the first item found. The install date comes
    /// from the order date with its dashes removed, and it is set only when the purchase carries an
    /// IMEI.
    /// </summary>
    public DownloadStatusItem SetSingleItemForReDownload(PurchaseProduct product)
    {
      foreach (DownloadStatusItem t in DisplayMyDownloadItems)
      {
        if (product.ProductID == t.ProductId)
        {
          t.OrderID = product.OrderID;
          // Boolean.Parse throws unless UpdateYN is "True" or "False", ignoring case.
          t.UpdateYn = Boolean.Parse(product.UpdateYN);
          t.IsReDownload = true;
          if (!String.IsNullOrEmpty(product.Imei))
          {
            t.Imei = product.Imei;
            t.InstallDate = product.OrderDate.Replace("-","");
          }
          t.EMailID = Manager.CurrentEMailID;
          OnPropertyChanged("DownloadStatusItems");
          return t;
        }
      }
      return null;
    }
    #endregion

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

    private int comboBoxSelectedIndex;
    private string _updateItemCount;
    private string _notInstalledItemCount;
    private Visibility readyButtonVisibility;
    private Visibility recentUpdateItemVisibility;
    private SelectedPhoneStatus selectedPhoneStatus;
    private ObservableCollection<DownloadStatusItem> displayDownloadItems;

    private double totalSize;
    private int totalCount;
    private RelayCommand gotoPurchaseClickCommand;
    private RelayCommand sortByChangedCommand;
    private RelayCommand downloadCancelClickCommand;
    private RelayCommand errorDescClickCommand;
    private RelayCommand installClickCommand;
    private RelayCommand deleteCommand;
    private RelayCommand propertiesCommand;
    private RelayCommand _closeMyDownloadCommand;
    private RelayCommand _updateAllCommand;
    private RelayCommand _checkedItemInstallCommand;
    private bool isAll;
    private bool isReadytoUpdate;
    private bool isNotInstalled;
    private bool _isPushedDeleteBtn = false;
    private bool _isPushedInstallBtn = false;
    private bool _isPushedInstallAllBtn = false;
  }
}
