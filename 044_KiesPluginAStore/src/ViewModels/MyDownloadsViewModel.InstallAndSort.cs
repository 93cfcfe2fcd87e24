/*
 * Handles two user actions on the My Downloads list, installing the checked items and re-sorting
 * the list, and finds or updates items in DisplayMyDownloadItems by order id. Both actions turn
 * the request into a job and argument passed to DoJob. The commands are created lazily and cached
 * in the fields at the end.
 */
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
using Kies.Plugin.AStore.Models;
using Kies.Plugin.AStore.Views;
using Kies.Plugin.AStore.Controllers.Commons;

namespace Kies.Plugin.AStore.ViewModels
{
  using static Kies.Plugin.AStore.Models.CommonResource;
  public sealed partial class MyDownloadsViewModel
  {

    public ICommand SortByChangedCommand
    {
      // Built on first access and cached, so bindings always get the same command instance.
      get { return sortByChangedCommand ?? (sortByChangedCommand = new RelayCommand(param => OnSortByChanged(param))); }
    }
    /// <summary>
    /// The items checked in the My Downloads list, which CheckedItemInstallCommand installs.
    /// </summary>
    public ObservableCollection<DownloadStatusItem> SelectedItems { get; set; }

    public ICommand CheckedItemInstallCommand
    {
      get { return _checkedItemInstallCommand ?? (_checkedItemInstallCommand = new RelayCommand(param => OnCheckedItemInstall(param))); }
    }

#region Constructor
#endregion Constructor
#region Override Methods
#endregion Override Methods
#region Event Method

    private void OnCheckedItemInstall(object param)
    {
      // Blocks a second install request while one is being built; the flag is cleared on both the
      // empty-selection path and the normal path.
      if (_isPushedInstallAllBtn)
        return;
      _isPushedInstallAllBtn = true;
      var items = new List<DownloadStatusItem>();
      if (SelectedItems != null)
      {
        foreach (var item in SelectedItems)
        {
          // Only selected items that AStoreUtil does not report as active and that are not dimmed
          // are sent to install.
          if (AStoreUtil.IsActiveItem(item.Status) == false && item.IsDimmed == false)
          {
            items.Add(item);
          }
        }
      }
      // The list is never null here; the count test covers both no selection and every selected
      // item being filtered out.
      if (items == null || items.Count <= 0)
      {
        Manager.OpenMessageLayerPopup(AStoreMessageBoxNormal.ErrorMessage, new AStoreSimpleArgs(StringResource.CAppDoesnotExist + "\r\n" + StringResource.CNoSelectedApp));
        _isPushedInstallAllBtn = false;
        return;
      }
      DoJob(AStoreManagerJob.InstallApp, new AStoreObjectArgs(items));
      _isPushedInstallAllBtn = false;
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
        // A non-ComboBox parameter is read as an index from its text, so "2" selects
        // RecentlyUpdated.
        index = Int32.Parse(o.ToString());
      }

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
        // Any other index, such as -1 from a ComboBox with no selection, leaves the list unsorted
        // and IsLoading unchanged.
        default:
          return;
      }

      #endregion

      IsLoading = true;
      // The sort is queued on the current dispatcher, so it runs after this handler returns.
      Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
      {
        DoJob(AStoreManagerJob.SortMyDownApp, new AStoreObjectArgs(sortType));
      }));
    }

#endregion Event Method
#region Changing Visible of last 2 tabs according to login status
#endregion
#region TotalSize , Total Count refresh
#endregion
#region New&&Not Installed Counts Refresh
#endregion
#region MyDownloads Log / actions
    public void ChangeStatusToUpdated(string orderId)
    {
      foreach (DownloadStatusItem t in DisplayMyDownloadItems)
      {
        // Only the first item with this order id is marked, and the change is raised for the whole
        // collection.
        if (t.OrderID.Equals(orderId))
        {
          t.UpdateYn = true;
          OnPropertyChanged("DisplayMyDownloadItems");
          break;
        }
      }
    }

    public DownloadStatusItem GetItemFromOrderId(string orderId, string productId)
    {
      foreach (DownloadStatusItem t in DisplayMyDownloadItems)
      {
        // Both ids must match; null is returned when no item matches.
        if (t.OrderID == orderId && t.ProductId == productId)
        {
          return t;
        }
      }
      return null;
    }

#endregion
    private RelayCommand sortByChangedCommand;
    private RelayCommand _checkedItemInstallCommand;
  }
}
