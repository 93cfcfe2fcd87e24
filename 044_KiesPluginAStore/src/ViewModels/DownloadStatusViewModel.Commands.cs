/*
 * Supplies the download status view model's commands and the handlers they call. Each command is
 * created on its first read and then reused. Both "my downloads" commands open the sign-in popup
 * when the user is logged out, and otherwise switch to the My Downloads tab. The error-cancel
 * command puts a failed download back to its earlier install status, then drops it from the status
 * list.
 */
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
    public sealed partial class DownloadStatusViewModel
    {

#region private fields

        private RelayCommand gotoMyDownloadsClickCommand;
        private RelayCommand errorCancelClickCommand;
        private RelayCommand _openMyDownloadCommand;

#endregion
#region Main
        #endregion

        public ICommand OpenMyDownloadCommand
        {
            get
            {
                // Creation waits until Manager is set, so a read made before that returns null and
                // a later read tries again.
                if (_openMyDownloadCommand == null && Manager != null)
                {
                    // The can-execute check runs each time it is queried, so the command stays
                    // disabled until the store state is StoreInitialized.
                    _openMyDownloadCommand = new RelayCommand(param => OnOpenMyDownloadView(), param => Manager.CurrentStoreState == StoreState.StoreInitialized);
                }
                return _openMyDownloadCommand;
            }
        }

#region Properties

        public ICommand GotoMyDownloadsClickCommand
        {
            get { return gotoMyDownloadsClickCommand ?? (gotoMyDownloadsClickCommand = new RelayCommand(param => OnGotoMyDownloadsClicked())); }
        }

        public ICommand ErrorCancelClickCommand
        {
            get { return errorCancelClickCommand ?? (errorCancelClickCommand = new RelayCommand(param => OnErrorCancelClicked(param))); }
        }

#endregion
#region Method

        public void DelItem()
        {
            // Removes the last alert item, which assumes at least one is present, since an empty
            // list gives index -1.
            this.DownloadStatusAlertItems.RemoveAt(this.DownloadStatusAlertItems.Count - 1);
        }

        public DownloadStatusItem GetItemFromOrderId(string orderId, string productId)
        {
            // This is a linear scan that returns the first item whose order ID and product ID both
            // match, and null if none do.
            foreach (DownloadStatusItem item in this.DownloadStatusItems)
            {
                if (item.OrderID == orderId && item.ProductId == productId)
                {
                    return item;
                }
            }
            return null;
        }

        public void OnModelChanged()
        {
            // Raises the change notification for DownloadedModel so that bindings read it again.
            OnPropertyChanged("DownloadedModel");
        }
        #endregion

        private void OnOpenMyDownloadView()
        {
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                OpenLayerPopup(LayerPopupName.SignIn, null);
            }
            else
            {
                Manager.ChangeTab(AStoreTabTypes.MyDownloads);
            }
        }

        #region Event Handler
        private void OnGotoMyDownloadsClicked()
        {
            if (Manager.CurrentUserLoginState == AStoreUserLoginState.Logout)
            {
                OpenLayerPopup(LayerPopupName.SignIn, null);
            }
            else
            {
                // Unlike OnOpenMyDownloadView, this switches tabs through this view model's
                // ChangeTab instead of Manager.ChangeTab.
                this.ChangeTab(AStoreTabTypes.MyDownloads);
            }
        }

        private void OnErrorCancelClicked(object sender)
        {
            // The command parameter must be a DownloadStatusItem, because the direct cast throws
            // for any other type.
            DownloadStatusItem item = (DownloadStatusItem)sender;
            // Items in any status other than Error are left untouched.
            if (item.Status == SideLoadingStatus.Error)
            {
                // The install date decides the restored status: an item with an InstallDate goes
                // back to Installed, and one with a null or empty date goes back to NotInstalled.
                if (String.IsNullOrEmpty(item.InstallDate))
                {
                    Controllers.Commons.DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.NotInstalled, DownloadManagerType.MyDownloads);
                }
                else
                {
                    Controllers.Commons.DownloadManager.UpdateDownloadStatus(item.Key, SideLoadingStatus.Installed, DownloadManagerType.MyDownloads);
                }
                // Progress is reset to zero before the item is removed by its key.
                item.DownloadValue = 0.0d;
                this.RemoveDownloadItem(item.Key);
            }
        }

#endregion
#region EventHandler

        #endregion
    }
}
